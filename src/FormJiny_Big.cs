/*
 * Shows a full-screen dialog where the user corrects a unit count, sends that count to the EAN web
 * service and closes with OK only after the server accepts it. The caller passes the web service
 * to the constructor. Before showing the form it sets the user, nIDBht and task IDs plus the bar
 * code, pallet and number through the properties, and it reads the parsed count back from fPocet.
 * The count can be submitted with the OK button or by pressing Enter in the text box. Both paths
 * run the same parse, call and error-code check. Storno closes with Cancel without any call.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;
using DevTerminal.Library;
using CallWebServicesProject;
using NERO.WindowsCE.Interop;

namespace TalteFen
{
    public class FormJiny_Big : Form
    {
        #region Definice promenne

        /// <summary>
        /// Count parsed from txtPocet. It is reset to 0 in the constructor and overwritten only
        /// when parsing succeeds, so after a rejected entry it keeps the previous value.
        /// </summary>
        private System.Double m_fPocet;
        /// <summary>
        /// This field and the next two are set by the caller and passed unchanged to
        /// BHT_Kont_Prij2_EAN_V2 on every submit.
        /// </summary>
        private System.String m_szCislo;
        private System.String m_szCarKod;
        private System.String m_szPaleta;

        private System.Windows.Forms.Button butOK;
        private System.Windows.Forms.Button butStorno;
        private System.Windows.Forms.TextBox txtPocet;
        private System.Windows.Forms.Label label5;

        /// <summary>
        /// IDs set through nIDUser, nIDBht and nIDTask and passed as the first three arguments of
        /// the web service call.
        /// </summary>
        private int m_nIDUser;
        private int m_nIDBht;
        private int m_nIDTask;

        /// <summary>
        /// Web service wrapper supplied by the caller; both submit paths call through its
        /// WebServicesEAN member.
        /// </summary>
        private EANKusWebService eanKusWS;

        #endregion

        #region Constructor
        /// <summary>
        /// InitializeComponent must run first because it creates the controls and wires the Load,
        /// Click and KeyPress handlers.
        /// </summary>
        public FormJiny_Big(EANKusWebService eanKusWebService)
        {
            this.InitializeComponent();
            this.m_fPocet = 0;
            
            this.eanKusWS = eanKusWebService;
        }

        #endregion Constructor

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #endregion

        #region InitializeComponent

        /// <summary>
        /// Places the label, text box and two buttons at fixed positions on a 638 x 425 client area
        /// scaled against 96 DPI, and hooks the KeyPress, both Click handlers and Load.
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
            this.txtPocet.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtPocet.Location = new System.Drawing.Point(210, 159);
            this.txtPocet.Name = "txtPocet";
            this.txtPocet.Size = new System.Drawing.Size(361, 31);
            this.txtPocet.TabIndex = 0;
            this.txtPocet.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPocet_KeyPress);
            // 
            // label5
            // 
            this.label5.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.label5.Location = new System.Drawing.Point(51, 159);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(153, 31);
            this.label5.Text = "Počet jednotek";
            // 
            // butOK
            // 
            this.butOK.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.butOK.Location = new System.Drawing.Point(15, 357);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(149, 55);
            this.butOK.TabIndex = 1;
            this.butOK.Text = "OK";
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // butStorno
            // 
            this.butStorno.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.butStorno.Location = new System.Drawing.Point(473, 357);
            this.butStorno.Name = "butStorno";
            this.butStorno.Size = new System.Drawing.Size(149, 55);
            this.butStorno.TabIndex = 2;
            this.butStorno.Text = " Storno";
            this.butStorno.Click += new System.EventHandler(this.butStorno_Click);
            // 
            // FormJiny_Big
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(638, 425);
            this.Controls.Add(this.txtPocet);
            this.Controls.Add(this.butOK);
            this.Controls.Add(this.butStorno);
            this.Controls.Add(this.label5);
            this.Name = "FormJiny_Big";
            this.Text = "Oprava počtu jednotek";
            this.Load += new System.EventHandler(this.FormJiny_Load);
            this.ResumeLayout(false);

        }

        #endregion InitializeComponent

        #region Vlastnosti

        #region fPocet

        /// <summary>
        /// Vraci anebo nastavuje hodnotu fPocet
        /// </summary>
        public System.Double fPocet
        {
            get
            {
                return m_fPocet;
            }
            set
            {
                m_fPocet = value;
            }
        }

        #endregion 

        #region Cislo

        /// <summary>
        /// Vraci anebo nastavuje hodnotu Cislo
        /// </summary>
        public System.String szCislo
        {
            get
            {
                return m_szCislo;
            }
            set
            {
                m_szCislo = value;
            }
        }

        #endregion // Cislo

        #region Paleta

        /// <summary>
        /// Vraci anebo nastavuje hodnotu Paleta
        /// </summary>
        public System.String szPaleta
        {
            get
            {
                return m_szPaleta;
            }
            set
            {
                m_szPaleta = value;
            }
        }

        #endregion // Paleta

        #region CarKod

        /// <summary>
        /// Vraci anebo nastavuje hodnotu m_szCarKod
        /// </summary>
        public System.String szCarKod
        {
            get
            {
                return m_szCarKod;
            }
            set
            {
                m_szCarKod = value;
            }
        }

        #endregion // CarKod

        #region nIDUser
        public int nIDUser
        {
            get { return m_nIDUser; }
            set { m_nIDUser = value; }
        }
        #endregion

        #region nIDTask
        /// <summary>
        /// Vraci anebo nastavuje hodnotu nIDTask
        /// </summary>
        public int nIDTask
        {
            get
            {
                return m_nIDTask;
            }
            set
            {
                m_nIDTask = value;
            }
        }
        #endregion //nIDTask

        #region nIDBht
        /// <summary>
        /// Vraci anebo nastavuje hodnotu nIDBht
        /// </summary>
        public int nIDBht
        {
            get
            {
                return m_nIDBht;
            }
            set
            {
                m_nIDBht = value;
            }
        }
        #endregion //nIDBht
        #endregion

        #region Button Action

        /// <summary>
        /// Submits the count from the OK button. It validates and parses txtPocet, sends the count
        /// with the caller-set IDs and codes, and sets DialogResult to OK only on a zero error
        /// code, which closes the modal dialog. Every failure shows a message and returns with the
        /// dialog still open.
        /// </summary>
        private void butOK_Click(object sender, EventArgs e)
        {
            #region prevod retezce pocet kusu
            //Previd retezec do Double

            try
            {
                // IsDouble rejects any character other than a digit or '.', but it accepts an
                // empty string or "1.2.3". Double.Parse throws for those, and the catch below
                // shows the same message.
                if (!IsDouble(txtPocet.Text))
                {
                    MessageBox.Show("Musíte zadat správně počet.");
                    return;
                }
                else
                {
                    // NumberStyles.Any with the invariant culture, so "2.5" is read with '.' as
                    // the decimal separator whatever the device culture is.
                    this.fPocet = Double.Parse(txtPocet.Text, NumberStyles.Any,CultureInfo.InvariantCulture.NumberFormat);
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Musíte zadat správně počet.");
                return;
            }

            #endregion

            Int32 lPocet = 0;
            String szErrText = "";
            String szDatum = "";
            String szTxt1 = "";
            String szTxt2 = "";
            String szTxt3 = "";
            Int32 lIDZbo = 0;
            Double fCena = 0;
            String szMat = "";
            Double fMnoz = 0;
            Int32 lCislo = 0;
            Int32 lSarze = 0;
            // Starts non-zero, so the count is accepted only if the call writes 0 back into it.
            Int32 lErrCode = 999;
            // A non-zero error code from the server shows its error text and keeps the dialog
            // open, so it closes with OK only when the server accepts the count.
            try
            {
            // The count goes in as fPocet together with the bar code, pallet and number. The other
            // ref arguments receive the server's reply, of which only lErrCode is read here.
            eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(m_nIDUser, m_nIDBht, m_nIDTask, this.m_szCarKod, this.fPocet, 0,
                                                           "", this.m_szPaleta, "", this.m_szCislo, 0, 8, (Int32)EnumTypBHT.BHT_CASIO_30, 0, "",
                                                           0,
                                                           ref szErrText, ref szDatum, ref szTxt1, ref szTxt2, ref lIDZbo, ref szTxt3,
                                                           ref fCena, ref szMat, ref fMnoz, ref lPocet, ref lSarze, ref lCislo, ref lErrCode);
            }
            catch (Exception ex)
            {
                // Any exception from the call shows its own message and then a connection-error
                // box, and the dialog stays open so the user can try again.
                MessageBox.Show(ex.Message);
                MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
                return;
            }

            if (lErrCode != 0)
            {
                // CisChyba turns the numeric error code into the text shown to the user.
                MessageBox.Show(new CisChyba().GetErrText(lErrCode));
                return;
            }

            this.DialogResult = DialogResult.OK;
        }

        private void butStorno_Click(object sender, EventArgs e)
        {
            // Closes the dialog with Cancel without contacting the server; fPocet keeps whatever
            // value it had.
            this.DialogResult = DialogResult.Cancel;
        }

        #endregion Button Action

        #region Changed Action

        private void txtPocet_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Keys other than Enter are filtered: digits, '.' and backspace (8) pass, and anything
            // else is marked handled so it never reaches the box. For example, 'a' or ',' is
            // discarded.
            if (e.KeyChar != '\r')
            {
                // prevent entering of other char than numbers
                if (!(char.IsDigit(e.KeyChar) || e.KeyChar == '.') && e.KeyChar != 8)
                {
                    e.Handled = true;
                }
            }
            else
                if ((e.KeyChar == '\r' && !String.IsNullOrEmpty(((TextBox)sender).Text)))
                {
                    // Enter in an empty box is ignored; otherwise it runs the same submission as
                    // the OK button.
                    RucniZadaniPoctuKusu();
                }
        }

        #endregion

        #region Load

        /// <summary>
        /// Goes full screen and puts the cursor in the count box so the user can type straight
        /// away.
        /// </summary>
        private void FormJiny_Load(object sender, EventArgs e)
        {
            NastavVelikostFormulare();
            txtPocet.Focus();
        }

        #endregion

        #region NastavVelikostFormulare

        /// <summary>
        /// Switches the form to full screen, then keeps its width and makes it 20 pixels shorter.
        /// For example, 640 x 480 becomes 640 x 460.
        /// </summary>
        private void NastavVelikostFormulare()
        {
            // F U L L   S C R E E N
            FullScreen.StartFullScreen(this);
            Size test = new Size();
            test.Width = this.Size.Width;
            test.Height = this.Size.Height - 20;
            this.Size = test;
        }

        #endregion

        /// <summary>
        /// Enter-key counterpart of butOK_Click with the same parse, web service call and error
        /// handling. A change to one path needs the same change in the other.
        /// </summary>
        private void RucniZadaniPoctuKusu()
        {
            #region prevod retezce pocet kusu
            //Previd retezec do Double
            try
            {
                if (!IsDouble(txtPocet.Text))
                {
                    MessageBox.Show("Musíte zadat správně počet.");
                    return;
                }
                else
                {
                    // Same invariant-culture parse as the OK path, so '.' is the decimal
                    // separator.
                    this.fPocet = Double.Parse(txtPocet.Text, NumberStyles.Any,CultureInfo.InvariantCulture.NumberFormat);
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Musíte zadat správně počet.");
                return;
            }



            #endregion

            Int32 lPocet = 0;
            String szErrText = "";
            String szDatum = "";
            String szTxt1 = "";
            String szTxt2 = "";
            String szTxt3 = "";
            Int32 lIDZbo = 0;
            Double fCena = 0;
            String szMat = "";
            Double fMnoz = 0;
            Int32 lCislo = 0;
            Int32 lSarze = 0;
            Int32 lErrCode = 999;
            try
            {
            eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(m_nIDUser, m_nIDBht, m_nIDTask, this.m_szCarKod, this.fPocet, 0,
                                                           "", this.m_szPaleta, "", this.m_szCislo, 0, 8, (Int32)EnumTypBHT.BHT_CASIO_30, 0, "",
                                                           0,
                                                           ref szErrText, ref szDatum, ref szTxt1, ref szTxt2, ref lIDZbo, ref szTxt3,
                                                           ref fCena, ref szMat, ref fMnoz, ref lPocet, ref lSarze, ref lCislo, ref lErrCode);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
                return;
            }

            if (lErrCode != 0)
            {
                MessageBox.Show(new CisChyba().GetErrText(lErrCode));
                return;
            }

            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Returns false at the first character that is neither numeric nor '.'. It does not count
        /// dots or reject empty input, so "" and "1..2" both return true, and callers still rely on
        /// Double.Parse throwing.
        /// </summary>
        internal static Boolean IsDouble(String numberString)
        {
            char[] chars = numberString.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                if (!(Char.IsNumber(chars[i]) || chars[i] == '.')) return false;
            }
            return true;
        }
    }
}
