/*
 * A dialog that lets the operator name another pallet, by scanning or typing it, and submit it
 * with a chosen packaging type to the EAN web service. On load it calls BHT_Vyskl3_EAN_V2 with the
 * code 31 to fetch the packaging types that fill the combo box. A scan, Enter in the text box or
 * OK then calls the same method with the code 32, passing the new and old pallet joined by an
 * asterisk. A zero error code stores the returned document number and closes the dialog with OK; a
 * nonzero code beeps, shows the error text and clears the entry. The scanner event is subscribed
 * in the constructor and removed when the form closes.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevTerminal.Library;
using CallWebServicesProject;
using Scanner.InterfaceDevice;

namespace TalteFen
{
    public class FrmJinaPaletaNew : System.Windows.Forms.Form
    {

        private string m_szHeslo;
        private string m_szUser;
        private int m_nIDUser;
        private int m_nIDBht;
        private int m_nIDTask;
        private int m_nTyp;
        private string m_szSluzba;
        private string m_szIPAdresa;
        private string m_szBox_In;
        private int m_lTypCall;
        private string m_szPaleta;
        /// <summary>
        /// Sent as an input to every submit call and overwritten with the returned document number
        /// on success; the caller reads it back through nIDLoto.
        /// </summary>
        private int m_nIDLotot;
        /// <summary>
        /// Appended after the asterisk in the submitted pallet string; if it is never set, string
        /// concatenation treats null as empty, so "P100" is sent as "P100*".
        /// </summary>
        private string m_szOldPaleta;
        /// <summary>
        /// Created in the constructor and again on every load; its GetErrText supplies the message
        /// shown for a nonzero service error code.
        /// </summary>
        private CisChyba m_cisChyba;
        /// <summary>
        /// Holds the last scanned or typed code; the scan handler copies it into m_szPaleta before
        /// submitting.
        /// </summary>
        private string m_szCodeScanner;
        private Button btnStorno;
        private Button btnOk;
        private TextBox txtPaleta;
        private Label label1;
        private EANKusWebService eanKusWS;
        private Label label2;
        private ComboBox cbCisBaleni;
        private IScanner _scanner;
        /// <summary>
        /// Result of the load call; its first table becomes the combo box data source, with display
        /// column szNazev and value column lIDCisBaleni.
        /// </summary>
        private DataSet _dsBaleni;
        private System.Globalization.CultureInfo m_cultureInfo;
        /// <summary>
        /// Subscribes to the scanner's Done event before the controls are built; the subscription
        /// stays until FrmJinaPaletaNew_Closed removes it.
        /// </summary>
        public FrmJinaPaletaNew(IScanner scanner, EANKusWebService eanKusWebService)
        {
            _scanner = scanner;
            RegisterEventScanner();
            eanKusWS = eanKusWebService;
            // The task id stays zero for the load call unless the caller sets nIDTask before the
            // form loads.
            m_nIDTask= 0;
            m_cisChyba = new CisChyba();
            InitializeComponent();
        }

        /// <summary> Clean up any resources being used. </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
        /// <summary>
        /// These properties feed the backing fields that the load and submit calls read directly,
        /// so the caller has to set them before the form loads.
        /// </summary>
        public string szBox_In
        {
            get { return this.m_szBox_In; }
            set { this.m_szBox_In = value; }
        }
        public string szSluzba
        {
            get { return m_szSluzba; }
            set { m_szSluzba = value; }
        }
        public string szUser
        {
            get { return m_szUser; }
            set { m_szUser = value; }
        }

        public int nIDUser
        {
            get { return m_nIDUser; }
            set { m_nIDUser = value; }
        }
        public int nIDBht
        {
            get { return m_nIDBht; }
            set { m_nIDBht = value; }
        }
        public int nTyp
        {
            get { return m_nTyp; }
            set { m_nTyp = value; }
        }
        public string szHeslo
        {
            get { return m_szHeslo; }
            set { m_szHeslo = value; }
        }
        public int nIDTask
        {
            get { return m_nIDTask; }
            set { m_nIDTask = value; }
        }
        public string szPaleta
        {
            get { return m_szPaleta; }
            set { m_szPaleta = value; }
        }
        public string szOldPaleta
        {
            get { return m_szOldPaleta; }
            set { m_szOldPaleta = value; }
        }
        public CisChyba cisChyba
        {
            get { return m_cisChyba; }
        }
        /// <summary>
        /// Input to each submit call and, after a successful submit, the document number returned
        /// by the service.
        /// </summary>
        public int nIDLoto
        {
            get { return m_nIDLotot; }
            set { m_nIDLotot = value; }
        }
        public int lTypCall
        {
            get { return m_lTypCall; }
            set { m_lTypCall = value; }
        }
        public global::System.Globalization.CultureInfo CultureInfo { get => m_cultureInfo; set => m_cultureInfo = value; }
        #region Code Vygenerovaný programem Visual Studio(vizuální komponenty)
        /// <summary> Required method for Designer support - do not modify
        /// the contents of this method with the code editor. </summary>
        private void InitializeComponent()
        {
            this.btnStorno = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.txtPaleta = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cbCisBaleni = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();

            this.btnStorno.Location = new System.Drawing.Point(145, 212);
            this.btnStorno.Name = "btnStorno";
            this.btnStorno.Size = new System.Drawing.Size(82, 30);
            this.btnStorno.TabIndex = 0;
            this.btnStorno.Text = "Storno";
            this.btnStorno.Click += new System.EventHandler(this.btnStorno_Click);

            this.btnOk.Location = new System.Drawing.Point(17, 212);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(82, 30);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "OK";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);

            this.txtPaleta.Location = new System.Drawing.Point(71, 14);
            this.txtPaleta.Name = "txtPaleta";
            this.txtPaleta.Size = new System.Drawing.Size(146, 23);
            this.txtPaleta.TabIndex = 2;
            this.txtPaleta.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPaleta_KeyPress);

            this.label1.Location = new System.Drawing.Point(9, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(52, 20);
            this.label1.Text = "Paleta ";

            this.label2.Location = new System.Drawing.Point(9, 52);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(58, 20);
            this.label2.Text = "Typ";

            this.cbCisBaleni.Location = new System.Drawing.Point(71, 52);
            this.cbCisBaleni.Name = "cbCisBaleni";
            this.cbCisBaleni.Size = new System.Drawing.Size(89, 23);
            this.cbCisBaleni.TabIndex = 22;

            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(236, 257);
            this.ControlBox = false;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cbCisBaleni);
            this.Controls.Add(this.btnStorno);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.txtPaleta);
            this.Controls.Add(this.label1);
            this.Name = "FrmJinaPaletaNew";
            this.Text = "Jiná paleta";
            this.Load += new System.EventHandler(this.FrmJinaPaletaNew_Load);
            this.Closed += new System.EventHandler(this.FrmJinaPaletaNew_Closed);
            this.ResumeLayout(false);

        }


        #endregion

        /// <summary>
        /// Sizes the form, makes sure the scan bar is enabled, then calls the service with the code
        /// 31 and empty box, lot and pallet arguments to get the packaging types.
        /// </summary>
        private void FrmJinaPaletaNew_Load(object sender, System.EventArgs e)
        {
            NastavVelikostFormulare();
            int Chyba;
            string szTradeCod, szCheckNumber, szZvlBal, szAlias, szLabel;
            double rWeight;
            string szUpperLotNumber;
            int nDocNumber;
            int cMhd;
            string szLoto;
            if(!_scanner.IsOpenBar())
                _scanner.EnableBar();
            m_cisChyba = new CisChyba();
            txtPaleta.Focus();
            // Every ref argument must be definitely assigned before the call; Chyba is seeded with
            // 999 so that only a zero written back by the service counts as success.
            Chyba = 999;
            szTradeCod = "";
            szCheckNumber = "";
            szZvlBal = "";
            szAlias = "";
            szLabel = "";
            rWeight = 0;
            szUpperLotNumber = "";
            nDocNumber = 0;
            cMhd = 0;
            szLoto = "";
            try
            {
                _dsBaleni = eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(m_nIDUser, m_nIDBht, m_nIDTask, "", 0, "", 0, 31, 1, ref szTradeCod, ref nDocNumber, ref szAlias, ref szUpperLotNumber, ref szCheckNumber, ref szLoto, ref szZvlBal, ref szLabel, ref rWeight, ref cMhd, ref Chyba);
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
                MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                // After an exception the combo box stays unbound, so its SelectedValue stays null
                // and later submits convert it to 0.
                return;
            }
            if (Chyba!=0)
            {
                _scanner.ErrorBeep();
                MessageBox.Show(cisChyba.GetErrText(Chyba));
                txtPaleta.Text = "";
                txtPaleta.Focus();
                this.m_szPaleta = "";
            }
            else
            {
                // The data source is bound only when the service returned a data set; a null
                // result leaves the combo empty without any message.
                if (_dsBaleni != null)
                {
                    cbCisBaleni.DataSource = _dsBaleni.Tables[0].DefaultView;
                    cbCisBaleni.DisplayMember = "szNazev";
                    cbCisBaleni.ValueMember = "lIDCisBaleni";
                }
            }
        }
        private void NastavVelikostFormulare()
        {                    
            // Switches the form to full screen, then takes 20 pixels off whatever height results;
            // for example a 240 by 320 form becomes 240 by 300.
            ELLEMEX.WindowsCE.Interop.FullScreen.StartFullScreen(this);
            Size s = new Size(this.Size.Width, this.Size.Height - 20);
            this.Size = s;
        }

        #region UDALOSTI SCANNERU
        /// <summary>
        /// The bar is disabled while a scan is handled and re-enabled in the finally block, even
        /// when the service call throws. A scan is acted on only while the pallet text box has
        /// focus; otherwise the code is just stored in m_szCodeScanner.
        /// </summary>
        private void _scanner_Done(object sender, ActionReadScannerCodeEventArgs e)
        {
            _scanner.DisableBar();
            try
            {
                DialogResult dialogResult;
                int Chyba;
                string szTradeCod, szCheckNumber, szZvlBal, szAlias, szLabel;
                double rWeight;
                string szUpperLotNumber;
                int nDocNumber;
                int cMhd;
                string szLoto;
                MessageBoxButtons messageBoxButtons;


                try
                {

                    m_szCodeScanner = e.ScannerCode;
                    if (this.txtPaleta.Focused == true)
                    {
                        Chyba = 999;
                        szTradeCod = "";
                        szCheckNumber = "";
                        szZvlBal = "";
                        szAlias = "";
                        szLabel = "";
                        rWeight = 0;
                        szUpperLotNumber = "";
                        nDocNumber = 0;
                        cMhd = 0;
                        szLoto = "";
                        // Convert.ToInt32 turns a null SelectedValue into 0, so with no packaging
                        // type selected the service receives 0.
                        int lIDTypBalKus = System.Convert.ToInt32(cbCisBaleni.SelectedValue);
                        m_szPaleta = m_szCodeScanner;
                        // New and old pallet joined by an asterisk, for example "P100" and "P050"
                        // give "P100*P050".
                        string szAutoskladHromad = m_szPaleta + "*" + m_szOldPaleta;
                        // The submit uses the code 32 with the box and lot fields; its returned
                        // data set is not kept, only the ref outputs are read.
                        eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(m_nIDUser, m_nIDBht, m_nIDTask, m_szBox_In, m_nIDLotot, szAutoskladHromad, lIDTypBalKus, 32, 1, ref szTradeCod, ref nDocNumber, ref szAlias, ref szUpperLotNumber, ref szCheckNumber, ref szLoto, ref szZvlBal, ref szLabel, ref rWeight, ref cMhd, ref Chyba);
                        if (Chyba != 0)
                        {
                            _scanner.ErrorBeep();
                            MessageBox.Show(cisChyba.GetErrText(Chyba));
                            txtPaleta.Text = "";
                            txtPaleta.Focus();
                            this.m_szPaleta = "";
                        }
                        else
                        {
                            // Setting DialogResult on a dialog shown with ShowDialog closes it,
                            // after which the caller can read nIDLoto and szPaleta.
                            this.m_nIDLotot = nDocNumber;
                            this.DialogResult = DialogResult.OK;

                        }
                    }

                }
                catch (Exception exc)
                {
                    
                    // Any exception here, including a failed conversion of SelectedValue, shows
                    // its own message and then the connection warning, and the dialog stays open.
                    MessageBox.Show(exc.Message);
                    messageBoxButtons = MessageBoxButtons.OK;
                    dialogResult = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", messageBoxButtons, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                }
            }
            finally
            {
                _scanner.EnableBar();
            }


        }
        #endregion

        /// <summary>
        /// Same submission as the scan handler, but the pallet comes from the text box and there is
        /// no check for empty text, so an empty box sends just "*" followed by the old pallet.
        /// </summary>
        private void btnOk_Click(object sender, System.EventArgs e)
        {
            try
            {
                int Chyba;
                string szTradeCod, szCheckNumber, szZvlBal, szAlias, szLabel;
                double rWeight;
                string szUpperLotNumber;
                int nDocNumber;
                int cMhd;
                string szLoto;
                Chyba = 999;
                szTradeCod = "";
                szCheckNumber = "";
                szZvlBal = "";
                szAlias = "";
                szLabel = "";
                rWeight = 0;
                szUpperLotNumber = "";
                nDocNumber = 0;
                cMhd = 0;
                szLoto = "";
                int lIDTypBalKus = System.Convert.ToInt32(cbCisBaleni.SelectedValue);
                m_szPaleta = this.txtPaleta.Text;
                string szAutoskladHromad = m_szPaleta + "*" + m_szOldPaleta;
                eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(m_nIDUser, m_nIDBht, m_nIDTask, this.szBox_In, m_nIDLotot, szAutoskladHromad, lIDTypBalKus, 32, 1, ref szTradeCod, ref nDocNumber, ref szAlias, ref szUpperLotNumber, ref szCheckNumber, ref szLoto, ref szZvlBal, ref szLabel, ref rWeight, ref cMhd, ref Chyba);
                if (Chyba != 0)
                {
                    _scanner.ErrorBeep();
                    MessageBox.Show(cisChyba.GetErrText(Chyba));
                    txtPaleta.Text = "";
                    txtPaleta.Focus();
                    this.m_szPaleta = "";
                }
                else
                {
                    // The returned document number replaces the lot id that was sent, so the
                    // caller sees the new value through nIDLoto.
                    this.m_nIDLotot = nDocNumber;
                    this.DialogResult = DialogResult.OK;
                }
            }
            catch (Exception exc)
            {
                // The exception text is shown first, then the generic connection warning; the
                // entry is left as typed so OK can be pressed again.
                MessageBox.Show(exc.Message);
                DialogResult dialogResult;
                MessageBoxButtons messageBoxButtons = MessageBoxButtons.OK;
                dialogResult = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", messageBoxButtons, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }
        }
        /// <summary>
        /// Closes the dialog with Cancel without calling the service; the Closed handler still
        /// disables the bar and releases the scanner event.
        /// </summary>
        private void btnStorno_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void RegisterEventScanner()
        {
            _scanner.Done += new ActionReadScannerCodeHandler(_scanner_Done);
        }
        private void UnRegisterEventScanner()
        {
            // Removal works with a new delegate instance because delegate removal matches on
            // target and method, not on the instance.
            _scanner.Done -= new ActionReadScannerCodeHandler(_scanner_Done);
        }

        /// <summary>
        /// Disables the bar only if it is open, then unsubscribes so a later scan no longer reaches
        /// this closed form.
        /// </summary>
        private void FrmJinaPaletaNew_Closed(object sender, System.EventArgs e)
        {
            if (_scanner.IsOpenBar())
                _scanner.DisableBar();
            UnRegisterEventScanner();
        }

        private void txtPaleta_KeyPress(object sender, KeyPressEventArgs e)
        {
            #region KeyPress
            // Submits only on Enter, character 13, and only when the box holds text; every other
            // key passes through to the text box.
            if (e.KeyChar == (char)(13) && String.IsNullOrEmpty(((TextBox)sender).Text)==false)
            {
                m_szCodeScanner = ((TextBox)sender).Text;
                int Chyba;
                string szTradeCod, szCheckNumber, szZvlBal, szAlias, szLabel;
                double rWeight;
                string szUpperLotNumber;
                int nDocNumber;
                int cMhd;
                string szLoto;
                Chyba = 999;
                szTradeCod = "";
                szCheckNumber = "";
                szZvlBal = "";
                szAlias = "";
                szLabel = "";
                rWeight = 0;
                szUpperLotNumber = "";
                nDocNumber = 0;
                cMhd = 0;
                szLoto = "";
                // As in the other submit paths, no selected packaging type is sent as 0.
                int lIDTypBalKus = System.Convert.ToInt32(cbCisBaleni.SelectedValue);
                m_szPaleta = this.txtPaleta.Text;
                string szAutoskladHromad = m_szPaleta + "*" + m_szOldPaleta;
                // A service or connection exception is reported as a connection error and the
                // key handler returns.
                try
                {
                    eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(m_nIDUser, m_nIDBht, m_nIDTask, this.szBox_In, m_nIDLotot, szAutoskladHromad, lIDTypBalKus, 32, 1, ref szTradeCod, ref nDocNumber, ref szAlias, ref szUpperLotNumber, ref szCheckNumber, ref szLoto, ref szZvlBal, ref szLabel, ref rWeight, ref cMhd, ref Chyba);
                }
                catch (Exception exc)
                {
                    MessageBox.Show(exc.Message);
                    MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                    return;
                }
                // On error the box is cleared and refocused for another try; m_szPaleta still
                // holds the rejected value until the next submit overwrites it.
                if (Chyba != 0)
                {
                    _scanner.ErrorBeep();
                    MessageBox.Show(cisChyba.GetErrText(Chyba));
                    txtPaleta.Text = String.Empty;
                    txtPaleta.Focus();
                }
                else
                {
                    this.m_nIDLotot = nDocNumber;
                    this.DialogResult = DialogResult.OK;
                }
            }
            #endregion
        }
    }
}
