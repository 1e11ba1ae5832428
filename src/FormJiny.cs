namespace TalteFen
{
    #region

    using System;
    using System.Globalization;
    using System.Windows.Forms;

    using CallWebServicesProject;

    #endregion

    /// <summary>
    /// The form jiny.
    /// </summary>
    public class FormJiny : Form
    {
        #region Fields

        /// <summary>
        /// The m_ID bht.
        /// </summary>
        private int m_nIDBht;

        /// <summary>
        /// The m_ID task.
        /// </summary>
        private int m_nIDTask;

        /// <summary>
        /// The m_ID user.
        /// </summary>
        private int m_nIDUser;

        /// <summary>
        /// The m_f pocet.
        /// </summary>
        private double m_fPocet;

        /// <summary>
        /// The m_sz _ car kod.
        /// </summary>
        private string m_szCarKod;

        /// <summary>
        /// The m_sz cislo.
        /// </summary>
        private string m_szCislo;

        /// <summary>
        /// The m_sz paleta.
        /// </summary>
        private string m_szPaleta;

        /// <summary>
        /// The but OK.
        /// </summary>
        private Button butOK;

        /// <summary>
        /// The but storno.
        /// </summary>
        private Button butStorno;

        /// <summary>
        /// The txt pocet.
        /// </summary>
        private TextBox txtPocet;

        /// <summary>
        /// The label 5.
        /// </summary>
        private Label label5;

        /// <summary>
        /// The EAN kus web service.
        /// </summary>
        private EANKusWebService eanKusWS;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FormJiny"/> class.
        /// </summary>
        public FormJiny(EANKusWebService eanKusWebService)
        {
            // fPocet stays 0 until a count is accepted, so a caller that reads it after Cancel
            // gets 0.
            InitializeComponent();
            m_fPocet = 0;
            this.eanKusWS = eanKusWebService;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets m_ID bht.
        /// </summary>
        public int nIDBht
        {
            get { return this.m_nIDBht; }
            set { this.m_nIDBht = value; }
        }

        /// <summary>
        /// Gets or sets m_ID task.
        /// </summary>
        public int nIDTask
        {
            get { return this.m_nIDTask; }
            set { this.m_nIDTask = value; }
        }

        /// <summary>
        /// Gets or sets m_ID user.
        /// </summary>
        public int nIDUser
        {
            get { return this.m_nIDUser; }
            set { this.m_nIDUser = value; }
        }

        /// <summary>
        /// Gets or sets m_f pocet.
        /// </summary>
        public double fPocet
        {
            get { return this.m_fPocet; }
            set { this.m_fPocet = value; }
        }

        /// <summary>
        /// Gets or sets m_sz _ car kod.
        /// </summary>
        public string szCarKod
        {
            get { return this.m_szCarKod; }
            set { this.m_szCarKod = value; }
        }

        /// <summary>
        /// Gets or sets m_sz cislo.
        /// </summary>
        public string szCislo
        {
            get { return this.m_szCislo; }
            set { this.m_szCislo = value; }
        }

        /// <summary>
        /// Gets or sets m_sz paleta.
        /// </summary>
        public string szPaleta
        {
            get { return this.m_szPaleta; }
            set { this.m_szPaleta = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        /// The disposing.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtPocet = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.butOK = new System.Windows.Forms.Button();
            this.butStorno = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // txtPocet
            // 
            this.txtPocet.AcceptsReturn = true;
            this.txtPocet.AcceptsTab = true;
            this.txtPocet.Location = new System.Drawing.Point(136, 16);
            this.txtPocet.Name = "txtPocet";
            this.txtPocet.Size = new System.Drawing.Size(80, 23);
            this.txtPocet.TabIndex = 0;
            this.txtPocet.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPocet_KeyPress);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(16, 16);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(103, 23);
            this.label5.Text = "Počet jednotek";
            // 
            // butOK
            // 
            this.butOK.Location = new System.Drawing.Point(32, 48);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(87, 20);
            this.butOK.TabIndex = 1;
            this.butOK.Text = "OK";
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // butStorno
            // 
            this.butStorno.Location = new System.Drawing.Point(128, 48);
            this.butStorno.Name = "butStorno";
            this.butStorno.Size = new System.Drawing.Size(90, 20);
            this.butStorno.TabIndex = 2;
            this.butStorno.Text = " Storno";
            this.butStorno.Click += new System.EventHandler(this.butStorno_Click);
            // 
            // FormJiny
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(226, 96);
            this.Controls.Add(this.txtPocet);
            this.Controls.Add(this.butOK);
            this.Controls.Add(this.butStorno);
            this.Controls.Add(this.label5);
            this.Name = "FormJiny";
            this.Text = "Oprava počtu jednotek";
            this.Load += new System.EventHandler(this.FormJiny_Load);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The but o k_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void butOK_Click(object sender, EventArgs e)
        {
            try
            {
                // IsDouble only screens the characters. Parsing uses the invariant culture,
                // so "." is always read as the decimal separator.
                if (IsDouble(this.txtPocet.Text))
                    fPocet = System.Double.Parse(this.txtPocet.Text, NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
                else
                {
                    MessageBox.Show("Musíte zadat správně počet.");
                    return;
                }
            }
            catch (Exception) 
            {
                MessageBox.Show("Musíte zadat správně počet.");
                return;
            }

            // The service overwrites these by reference. They start as empty strings and zeros
            // because ref arguments must be assigned before the call.
            int nResult = 999;
            double fReceivedQuantityTotal;
            String szBOXType_out;
            String szProduct_out;
            String szInMove_out;
            String szErrText;
            int nPOLOZKA_ID;
            String szSSCC;
            double fHmotnost;
            String szReceiverOrder;
            int nIDReceiverOrderLine;
            int nIDOldReceiverOrderLine;
            int nIDTaskLine;

            szBOXType_out   = "";
            szProduct_out   = "";
            szInMove_out    = "";
            szErrText       = "";

            nPOLOZKA_ID             = 0;
            nIDReceiverOrderLine    = 0;
            nIDOldReceiverOrderLine = 0;
            nIDTaskLine             = 0;

            fHmotnost   = 0.0;
            fReceivedQuantityTotal = 0.0;

            szSSCC = "";
            szReceiverOrder = "";

            // Reports the corrected count for the scanned code against this task, pallet and
            // document number. The three mode constants select scan, reference check and
            // copy-to-text behaviour.
            try
            {
            eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(
                 m_nIDUser
                ,m_nIDBht
                ,m_nIDTask
                ,m_szCarKod
                ,fPocet
                ,0.0
                ,""
                ,m_szPaleta
                ,""
                ,m_szCislo
                ,0.0
                ,8 //Režim 8 – naskenování čárového kódu
                ,1 //Režim 1 – referenční kontrola naskenovaného kódu
                ,0 //Režim 0 – kopírovat do doplňujícího textu
                ,""
                ,0
                ,ref szErrText
                ,ref szProduct_out
                ,ref szInMove_out
                ,ref szBOXType_out
                ,ref nPOLOZKA_ID
                ,ref szSSCC
                ,ref fHmotnost
                ,ref szReceiverOrder
                ,ref fReceivedQuantityTotal
                ,ref nIDReceiverOrderLine
                ,ref nIDOldReceiverOrderLine
                ,ref nIDTaskLine
                ,ref nResult);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
                return;
            }

            if (nResult != 0)
            {
                fPocet = 0;
                MessageBox.Show(new DevTerminal.Library.CisChyba().GetErrText(nResult));
                return;
            }

            // Closing with OK lets the caller read the accepted count from fPocet.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// The but stornok_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void butStorno_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Handles the KeyPress event of the txtPocet control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.KeyPressEventArgs" /> instance containing the event data.</param>
        private void txtPocet_KeyPress(object sender, KeyPressEventArgs e)
        {

            // Only digits, "." and backspace (8) reach the box. Enter is handled separately and
            // submits like the OK button.
            if (e.KeyChar != '\r')
            {
                if (!Char.IsDigit(e.KeyChar) && e.KeyChar != '.' && e.KeyChar != 8){
                    e.Handled = true;
                    return;
                }
            }
            else
            {
                // Enter on an empty box does nothing, so the dialog stays open.
                if(e.KeyChar == '\r' && !String.IsNullOrEmpty(((TextBox)sender).Text))
                    RucniZadaniPoctuKusu();
            }
        }

        /// <summary>
        /// Handles the Load event of the FormJiny control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void FormJiny_Load(object sender, EventArgs e)
        {
            this.txtPocet.Focus();
        }
        /// <summary>
        /// The RucniZadaniPoctuKusu method.
        /// </summary>
        private void RucniZadaniPoctuKusu()
        {
            // Same steps as butOK_Click. Enter in the count box uses this path, so the two must
            // change together.
            try
            {
                if (IsDouble(this.txtPocet.Text))
                    fPocet = System.Double.Parse(this.txtPocet.Text, NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
                else
                {
                    MessageBox.Show("Musíte zadat správně počet.");
                    return;
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Musíte zadat správně počet.");
                return;
            }

            int nResult = 999;
            double fReceivedQuantityTotal;
            String szBOXType_out;
            String szProduct_out;
            String szInMove_out;
            String szErrText;
            int nPOLOZKA_ID;
            String szSSCC;
            double fHmotnost;
            String szReceiverOrder;
            int nIDReceiverOrderLine;
            int nIDOldReceiverOrderLine;
            int nIDTaskLine;

            szBOXType_out   = "";
            szProduct_out   = "";
            szInMove_out    = "";
            szErrText       = "";

            nPOLOZKA_ID             = 0;
            nIDReceiverOrderLine    = 0;
            nIDOldReceiverOrderLine = 0;
            nIDTaskLine             = 0;

            fHmotnost   = 0.0;
            fReceivedQuantityTotal = 0.0;

            szSSCC = "";
            szReceiverOrder = "";


            try
            {
            eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(
                m_nIDUser
                , m_nIDBht
                , m_nIDTask
                , m_szCarKod
                , fPocet
                , 0.0
                , ""
                , m_szPaleta
                ,""
                , m_szCislo
                , 0.0
                , 8       //Režim 8 – naskenování čárového kódu
                , 1       //Režim 1 – referenční kontrola naskenovaného kódu
                , 0       //Režim 0 – kopírovat do doplňujícího textu
                , ""
                , 0
                , ref szErrText
                , ref szProduct_out
                , ref szInMove_out
                , ref szBOXType_out
                , ref nPOLOZKA_ID
                , ref szSSCC
                , ref fHmotnost
                , ref szReceiverOrder
                , ref fReceivedQuantityTotal
                , ref nIDReceiverOrderLine
                , ref nIDOldReceiverOrderLine
                , ref nIDTaskLine
                , ref nResult);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
                return;
            }

            if (nResult != 0)
            {
                fPocet = 0;
                MessageBox.Show(new DevTerminal.Library.CisChyba().GetErrText(nResult));
                return;
            }

            DialogResult = DialogResult.OK;

        }

        /// <summary>
        /// Determines whether the specified number string is double.
        /// </summary>
        /// <param name="numberString">The number string.</param>
        /// <returns>
        ///   <c>true</c> if the specified number string is double; otherwise, <c>false</c>.
        /// </returns>
        internal static bool IsDouble(string numberString)
        {
            // Accepts only characters for which Char.IsNumber is true, plus ".". "3.5" gives true,
            // while "-1" and "1,5" give false. An empty string gives true because the loop never
            // runs. A null argument throws when ToCharArray is called.
            char[] chBadCharArr = numberString.ToCharArray();
            for (int i = 0; i < chBadCharArr.Length; i++)
            {
                if ((!Char.IsNumber(chBadCharArr[i]) && chBadCharArr[i] != '.') ) return false;
            }
            return true;
        }

        #endregion
    }
}
