/*
 * A scanning form that takes one document barcode per scan and opens a second checking form for
 * it. On load it points both web service clients at the configured address and service name, runs
 * a version check, and enables the scanner bar. Each scan goes to BHT_Kont_Vyd3_EAN. On success,
 * the returned table ID and document ID are handed to FrmKontVydEANHromad, which runs as a modal
 * child and shares this form's scanner and service clients. This form's Done handler is detached
 * while the child is open and reattached afterwards.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevTerminal.Library;
using CallWebServicesProject;
using Scanner.InterfaceDevice;
using System.Globalization;
using NERO.WindowsCE.Interop;
using System.Reflection;

namespace TalteFen
{
    public class FrmKontVydejka : Form
    {
        #region Atributy
        private string m_szCarKod;
        private string m_szHeslo;
        private string m_szUser;
        private int m_nIDUser;
        private int m_nIDBht;
        /// <summary>
        /// Stays 0 and is sent as the task argument of the scan lookup; the child form gets the
        /// table ID returned by that lookup instead.
        /// </summary>
        private int m_nIDTask = 0;
        private int m_nTyp;
        private string m_szSluzba;
        private string m_szIPAdresa;
        /// <summary>
        /// Filled through the ref argument of the scan lookup and passed to the child form as
        /// nIDVydejka.
        /// </summary>
        private int m_lIDVydejka;

        private CisChyba m_cisChyba = new CisChyba();

        #endregion

        #region Objekty
        private EANKusWebService eanKusWS = new EANKusWebService();
        private TerminalWebService terminalWS = new TerminalWebService();
        private IScanner _scanner;
        private Label label1;
        private TextBox tbxVydejka;
        private ValidVersion m_ValidVersion;
        private Button btnStorno;

        #endregion

        /// <summary>
        /// Creates this form's own scanner and registers both its device events and the Done
        /// handler before Load enables the bar; FrmKontVydejka_Closed undoes both.
        /// </summary>
        public FrmKontVydejka()
        {
            m_szCarKod = "";
            InitializeComponent();
            _scanner = Scanner.InterfaceDevice.Scanner.CreateScanner();
            _scanner.RegisteredEventScanner();
            RegisterEventScanner();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #region nastaveni form

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.tbxVydejka = new System.Windows.Forms.TextBox();
            this.btnStorno = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(3, 71);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(86, 20);
            this.label1.Text = "Výdejka";
            // 
            // tbxVydejka
            // 
            this.tbxVydejka.Location = new System.Drawing.Point(3, 94);
            this.tbxVydejka.Name = "tbxVydejka";
            this.tbxVydejka.ReadOnly = true;
            this.tbxVydejka.Size = new System.Drawing.Size(230, 23);
            this.tbxVydejka.TabIndex = 1;
            // 
            // btnStorno
            // 
            this.btnStorno.Location = new System.Drawing.Point(152, 223);
            this.btnStorno.Name = "btnStorno";
            this.btnStorno.Size = new System.Drawing.Size(81, 31);
            this.btnStorno.TabIndex = 0;
            this.btnStorno.Text = "Storno";
            this.btnStorno.Click += new System.EventHandler(this.btnStorno_Click);
            // 
            // FrmKontVydejka
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(236, 257);
            this.ControlBox = false;
            this.Controls.Add(this.btnStorno);
            this.Controls.Add(this.tbxVydejka);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmKontVydejka";
            this.Text = "Kontrola na výdeji";
            this.Load += new System.EventHandler(this.FrmKontVydejka_Load);
            this.Closed += new System.EventHandler(this.FrmKontVydejka_Closed);
            this.ResumeLayout(false);

        }
        #endregion

        #region Vlastnosti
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

        public string szIPAdresa
        {
            get { return m_szIPAdresa; }
            set { m_szIPAdresa = value; }
        }

        public CisChyba cisChyba
        {
            get { return m_cisChyba; }
        }
        #endregion

        CultureInfo m_cultureInfo;

        public CultureInfo CultureInfo
        {
            get { return m_cultureInfo; }
            set { m_cultureInfo = value; }
        }

        #region Udalosti

        private void FrmKontVydejka_Load(object sender, EventArgs e)
        {
            try
            {
                this.NastavVelikostFormulare();                                

                // Load reads szIPAdresa and szSluzba here, so the caller must set them before the
                // form is shown; each client is configured before InitializeWebService is called.
                terminalWS.IPAdress = m_szIPAdresa;
                terminalWS.ServiceName = m_szSluzba;
                terminalWS.InitializeWebService();
                eanKusWS.IPAdress = m_szIPAdresa;
                eanKusWS.ServiceName = m_szSluzba;
                eanKusWS.InitializeWebService();
                m_ValidVersion = new ValidVersion(terminalWS);

                Assembly ass = Assembly.GetExecutingAssembly();
                // Only results 0 and 3 let the form continue; any other value sets Cancel and
                // closes before the scanner bar is ever enabled.
                int result = m_ValidVersion.CheckVersion(ass);
                if (result != 0 && result != 3) { DialogResult = DialogResult.Cancel; Close(); return; }

                tbxVydejka.Focus();
                _scanner.EnableBar();
            }
            catch (Exception ex)
            {
                // A failure while configuring the services or checking the version shows the
                // exception text, then a connection message, and closes the form.
                MessageBox.Show(ex.Message);
                MessageBoxButtons but = MessageBoxButtons.OK;
                DialogResult dlg = MessageBox.Show("Nelze otevřít dialog, protože není signál!!",
                                              "CHYBA SPOJENÍ", but, MessageBoxIcon.Exclamation,
                                              MessageBoxDefaultButton.Button2);
                Close();
            }
        }

        private void NastavVelikostFormulare()
        {
            FullScreen.StartFullScreen(this);
            // Shrinks the height by 20 pixels after StartFullScreen has sized the form.
            this.Size = new Size(this.Size.Width, (this.Size.Height - 20));
        }

        #endregion

        #region Scanner

        private void _scanner_Done(object sender, ActionReadScannerCodeEventArgs e)
        {
            // The bar stays off for the whole lookup, including the modal child opened from
            // CallVyskladneni, because the finally block runs only after that dialog has closed.
            _scanner.DisableBar();
            try
            {
                tbxVydejka.Text = e.ScannerCode;
                m_szCarKod = e.ScannerCode;

                // nET starts at 999, so the result counts as an error unless the service writes 0
                // back through the ref argument.
                int nET = 999;
                string ptzFlag = "";
                string ptzNazev = "";
                string ptzDatumS = "";
                string ptzDatumP = "";
                string ptzDatumE = "";
                string ptzPoznamka = "";
                int ptnIDTable = 0;
                int ptnIDDoklad = 0;
                int ptnOK = 0;
                eanKusWS.WebServicesEAN.BHT_Kont_Vyd3_EAN(nIDUser, nIDBht, m_nIDTask, m_szCarKod, 0, 4, 1, "", 0, "", ref ptzFlag, ref ptzDatumS, ref ptzDatumP, ref ptzDatumE, ref ptzPoznamka, ref ptnIDTable, ref ptnOK, ref ptzNazev, ref m_lIDVydejka, ref ptnIDDoklad, ref nET);

                if (nET != 0)
                {
                    // On an error code, shows the CisChyba text, empties the box and waits for a
                    // new scan.
                    MessageBox.Show(m_cisChyba.GetErrText(nET));
                    ClearForm();
                    tbxVydejka.Focus();
                }
                else
                {
                    tbxVydejka.Text = m_szCarKod;
                    tbxVydejka.Focus();
                    // ptnIDTable returned by the lookup becomes the child form's nIDTask.
                    CallVyskladneni(ptnIDTable);
                }
            }

            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                MessageBoxButtons but = MessageBoxButtons.OK;
                DialogResult dlg = MessageBox.Show("Není signál. Nelze zpracovat požadavek.",
                                              "CHYBA SPOJENÍ", but, MessageBoxIcon.Exclamation,
                                              MessageBoxDefaultButton.Button2);
            }
            finally
            {
                _scanner.EnableBar();
            }
        }
        #endregion

        #region  Funkce

        private void CallVyskladneni(int nIDTaskOut)
        {
            try
            {
                // Detaching first keeps scans made in the child dialog, which uses the same
                // _scanner, from also reaching _scanner_Done here.
                UnRegisterEventScanner();

                FrmKontVydEANHromad frm = new FrmKontVydEANHromad(_scanner, eanKusWS, terminalWS);
                frm.szUser = szUser;
                frm.szSluzba = szSluzba;
                frm.szHeslo = szHeslo;
                frm.nIDUser = nIDUser;
                frm.nTyp = nTyp;
                frm.nIDBht = nIDBht;
                frm.nIDTask = nIDTaskOut;
                frm.szInfo = "";
                frm.szDoklad = m_szCarKod;
                frm.nIDVydejka = m_lIDVydejka;

                // ShowDialog blocks until the child closes. OK or Cancel from it sets this form's
                // result to OK, which ends a modally shown form. Any other result leaves it open
                // for another scan.
                DialogResult dlg = frm.ShowDialog();
                RegisterEventScanner();
                if (dlg == DialogResult.OK || dlg == DialogResult.Cancel)
                {
                    DialogResult = DialogResult.OK;
                }
            }

            catch (Exception ex)
            {
                // Reattaches the handler so that a failure opening the child still leaves this
                // form receiving scans.
                RegisterEventScanner();
                MessageBox.Show(ex.Message);
                MessageBoxButtons but = MessageBoxButtons.OK;
                DialogResult dlg = MessageBox.Show("Není signál. Nelze zpracovat požadavek.",
                                              "CHYBA SPOJENÍ", but, MessageBoxIcon.Exclamation,
                                              MessageBoxDefaultButton.Button2);
            }
        }
        private void ClearForm()
        {
            tbxVydejka.Text = "";
            tbxVydejka.Focus();
        }

        #endregion

        #region Udalsti objektu
                                
        private void btnStorno_Click(object sender, EventArgs e)
        {
            // Storno reports OK, the same as finishing the child form; Cancel is set explicitly
            // only by the failed version check in Load.
            DialogResult = DialogResult.OK;
        }


        #endregion

        #region Zpracovani udalosti scanneru
        private void RegisterEventScanner()
        {
            _scanner.Done += new ActionReadScannerCodeHandler(_scanner_Done);
        }

        private void UnRegisterEventScanner()
        {
            _scanner.Done -= new ActionReadScannerCodeHandler(_scanner_Done);
        }
        #endregion

        private void FrmKontVydejka_Closed(object sender, EventArgs e)
        {
            // Turns the bar off if it is still open, then removes the device registration made in
            // the constructor and this form's handler.
            if (_scanner.IsOpenBar()) _scanner.DisableBar();
            _scanner.UnRegisteredEventScanner();
            UnRegisterEventScanner();
        }
    }
}
