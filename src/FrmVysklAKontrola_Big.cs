/*
 * Takes an outbound document code, either scanned or chosen from a list, and looks it up through
 * the EAN web service in mode 4. The returned nJednotekVBaleni picks the next dialog: 50 opens
 * FrmVyskladneniKomplet_Big, 51 opens FrmVyskladneniKompletDRAVARIO, and any other value opens
 * FrmPaleta_Big with the returned task ID and package DataSet. On Load, both web service wrappers
 * are pointed at szIPAdresa and szSluzba, the assembly version is checked, and the scanner bar is
 * enabled, so callers must set those properties and the user and BHT IDs before the form is shown.
 * The scanner's Done handler is attached in the constructor, detached before each child dialog,
 * and attached again afterwards, so SendKod does not run while a child is open.
 */
namespace TalteFen
{
    using System;
    using System.Data;
    using System.Windows.Forms;
    using NERO.WindowsCE.Interop;
    using System.Drawing;
    using DevTerminal.Library;
    using Scanner.InterfaceDevice;
    using System.Globalization;
    using System.Reflection;

    using CallWebServicesProject;
    public class FrmVysklAKontrola_Big : Form
    {
        /// <summary>
        /// Task ID sent in every web service call; starts at 0 and is replaced by the ID picked in
        /// the document list.
        /// </summary>
        private int m_nIDTask;
        /// <summary>
        /// Last code handed to SendKod or picked in the list; it is sent as the document string in
        /// each web call and passed to child forms as szDoklad.
        /// </summary>
        private String m_szCodeScanner;
        private String m_szHeslo;
        private String m_szUser;
        private Int32 m_nIDUser;
        private Int32 m_nIDBht; 
        private Int32 m_nTyp;
        private String m_szSluzba;
        private String m_szIPAdresa;
        private System.Globalization.CultureInfo m_cultureInfo;

        public String szSluzba
        {
            get { return this.m_szSluzba; }
            set { this.m_szSluzba = value; }
        }


        public String szUser
        {
            get { return this.m_szUser; }
            set { this.m_szUser = value; }
        }

        public Int32 nIDUser
        {
            get { return this.m_nIDUser; }
            set { this.m_nIDUser = value; }
        }

        public Int32 nIDBht
        {
            get { return this.m_nIDBht; }
            set { this.m_nIDBht = value; }
        }

        public Int32 nIDTask
        {
            get { return this.m_nIDTask; }
            set { this.m_nIDTask = value; }
        }

        public Int32 nTyp
        {
            get { return this.m_nTyp; }
            set { this.m_nTyp = value; }
        }

        public String szIPAdresa
        {
            get { return this.m_szIPAdresa; }
            set { this.m_szIPAdresa = value; }
        }


        public String szHeslo
        {
            get { return this.m_szHeslo; }
            set { this.m_szHeslo = value; }
        }
        
        /// <summary>
        /// Created in the constructor and used to turn every nonzero result code from the web
        /// service into message text.
        /// </summary>
        private CisChyba m_cisChyba;
        public CisChyba cisChyba
        {
            get { return m_cisChyba; }
        }

        public System.Globalization.CultureInfo CultureInfo
        {
            get { return this.m_cultureInfo; }
            set { this.m_cultureInfo = value; }
        }

        System.Windows.Forms.Label label1;
        System.Windows.Forms.TextBox txtDoklad;

        System.Windows.Forms.Button btnKonec;
        System.Windows.Forms.Button btnSeznamHD;
        private ValidVersion m_ValidVersion;
        private IScanner _scanner;
        /// <summary>
        /// Created here but usable only after Load sets its address and service name and calls
        /// InitializeWebService.
        /// </summary>
        private TerminalWebService terminalWS = new TerminalWebService();
        /// <summary>
        /// Shared with every child form, so the children use the address and service configured in
        /// Load.
        /// </summary>
        private EANKusWebService eanKusWS = new EANKusWebService();
        /// <summary>
        /// Package DataSet from the latest mode-4 call; it is assigned before the result is checked
        /// and handed to the pallet form as DsBaleni.
        /// </summary>
        private DataSet _dsBaleni ;

        /// <summary>
        /// m_cisChyba must exist before any scan arrives. The scanner is created and registers its
        /// own events first, and only then is this form's Done handler attached. The bar itself is
        /// enabled later, in Load.
        /// </summary>
        public FrmVysklAKontrola_Big()
        {
            m_nIDTask = 0;
            m_szCodeScanner = "";

            m_cisChyba = new CisChyba();
            InitializeComponent();

            _scanner = Scanner.CreateScanner();
            _scanner.RegisteredEventScanner();
            RegisterEventScanner();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
        /// <summary>
        /// txtDoklad is read-only, so its text is filled in by SendKod rather than typed; its
        /// KeyPress goes to but_KeyPress, and the form's KeyPress goes to
        /// FrmVysklAKontrola_KeyPress.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnKonec = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.txtDoklad = new System.Windows.Forms.TextBox();
            this.btnSeznamHD = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnKonec
            // 
            this.btnKonec.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right;
            this.btnKonec.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.btnKonec.Location = new System.Drawing.Point(473, 350);
            this.btnKonec.Name = "btnKonec";
            this.btnKonec.Size = new System.Drawing.Size(149, 55);
            this.btnKonec.TabIndex = 2;
            this.btnKonec.Text = "Konec";
            this.btnKonec.Click += new System.EventHandler(this.btnKonec_Click);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);

            this.label1.Location = new System.Drawing.Point(65, 166);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(131, 31);
            this.label1.Text = "Číslo dokladu";
            // 
            // txtDoklad
            // 
            this.txtDoklad.AcceptsTab = true;
            this.txtDoklad.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtDoklad.Location = new System.Drawing.Point(202, 166);
            this.txtDoklad.Name = "txtDoklad";
            this.txtDoklad.ReadOnly = true;
            this.txtDoklad.Size = new System.Drawing.Size(358, 31);
            this.txtDoklad.TabIndex = 1;
            this.txtDoklad.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // btnSeznamHD
            // 
            this.btnSeznamHD.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right;
            this.btnSeznamHD.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.btnSeznamHD.Location = new System.Drawing.Point(18, 350);
            this.btnSeznamHD.Name = "btnSeznamHD";
            this.btnSeznamHD.Size = new System.Drawing.Size(149, 55);
            this.btnSeznamHD.TabIndex = 3;
            this.btnSeznamHD.Text = "Seznam dokladů";
            this.btnSeznamHD.Click += new System.EventHandler(this.btnSeznamHD_Click);
            // 
            // FrmVysklAKontrola_Big
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(638, 425);
            this.ControlBox = false;
            this.Controls.Add(this.btnSeznamHD);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtDoklad);
            this.Controls.Add(this.btnKonec);
            this.Name = "FrmVysklAKontrola_Big";
            this.Text = "Vyskladnění";
            this.Load += new System.EventHandler(this.FrmVysklAKontrola_Load);
            this.Closed += new System.EventHandler(this.FrmVysklAKontrola_Big_Closed);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FrmVysklAKontrola_KeyPress);
            this.ResumeLayout(false);

        }

        #region Event Buton

        /// <summary>
        /// Setting DialogResult on a modally shown form closes it.
        /// </summary>
        private void btnKonec_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Backspace (8) is ignored outright. Enter on a Button is mapped to '0' only for btnKonec
        /// and then passed to SetKey. Any key from a TextBox returns before SetKey; for Enter on
        /// txtDoklad the key is marked handled and focus stays there. So typing '0' into txtDoklad
        /// does not close the form, while Enter on btnKonec does.
        /// </summary>
        private void but_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            Char chKeyChar = e.KeyChar;
            if (chKeyChar == 8)
                return; // back
            if (chKeyChar == 13 && sender.GetType() == typeof(System.Windows.Forms.Button))
            {
                System.Windows.Forms.Button button = (System.Windows.Forms.Button)sender;
                if (button == btnKonec) chKeyChar = '0';
            }
            else
                if (sender.GetType() == typeof(System.Windows.Forms.TextBox))
                {
                    if (chKeyChar == 13)
                    {
                        System.Windows.Forms.TextBox txtBox = (System.Windows.Forms.TextBox)sender;
                        if (txtBox == txtDoklad)
                        {
                            e.Handled = true;
                            txtDoklad.Focus();
                        }
                    }
                    return;
                }

            SetKey(chKeyChar, e);
        }

        /// <summary>
        /// Only '0' acts: it focuses btnKonec, runs its click so the form closes with OK, and marks
        /// the key handled. Every other character passes through untouched.
        /// </summary>
        public void SetKey(Char cText, System.Windows.Forms.KeyPressEventArgs e)
        {
            switch (cText)
            {
                case '0':
                    btnKonec.Focus();
                    btnKonec_Click(btnKonec, e);
                    e.Handled = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Sends every key straight to SetKey with no sender check, so a '0' routed here closes the
        /// form.
        /// </summary>
        private void frm_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            Char chKeyChar = e.KeyChar;
            SetKey(chKeyChar, e);
        }

        #endregion

        #region Event Form
        /// <summary>
        /// The web services must be configured before ValidVersion is built, because it checks the
        /// version through terminalWS.
        /// </summary>
        private void FrmVysklAKontrola_Load(object sender, EventArgs e)
        {
            try
            {
                NastavVelikostFormulare();

                terminalWS.IPAdress = m_szIPAdresa;
                terminalWS.ServiceName = m_szSluzba;
                terminalWS.InitializeWebService();

                eanKusWS.IPAdress = m_szIPAdresa;
                eanKusWS.ServiceName = m_szSluzba;
                eanKusWS.InitializeWebService();

                m_ValidVersion = new ValidVersion(terminalWS);
                Assembly AssemblyInfo = System.Reflection.Assembly.GetExecutingAssembly();
                
                int _valid = m_ValidVersion.CheckVersion(AssemblyInfo);
                
                // CheckVersion results 0 and 3 let the form open; any other value closes it with
                // Cancel before the scanner bar is enabled.
                if (_valid != 0 && _valid != 3)
                {
                    DialogResult = DialogResult.Cancel;
                    Close();
                    return;
                }

                txtDoklad.Focus();

                _scanner.EnableBar();
            }
            catch (Exception exEx)
            {
                MessageBox.Show(exEx.Message);
                DialogResult dlgDialog;
                MessageBoxButtons buttons = MessageBoxButtons.OK;
                dlgDialog = MessageBox.Show("Nelze otevřít dialog, protože není signál!!", "CHYBA SPOJENÍ", buttons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);

                Close();
            }
        }

        /// <summary>
        /// Switches to full screen and then trims 20 pixels from the height, e.g. a 480-pixel-high
        /// form becomes 460.
        /// </summary>
        private void NastavVelikostFormulare()
        {
            FullScreen.StartFullScreen(this);
            Size size = new Size(this.Size.Width, this.Size.Height - 20);
            this.Size = size;

        }

        #endregion

        #region Event Scanner

        /// <summary>
        /// SendKod has no try block of its own, so a web service failure during a scan surfaces
        /// here as a message instead of escaping the scanner callback.
        /// </summary>
        private void _scanner_Done(object sender, ActionReadScannerCodeEventArgs e)
        {
            try
            {
                SendKod(e.ScannerCode);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Zachycena chyba: " + ex.Message, "!!! scanner_OnDone !!!");
            }
        }

        #endregion Event Scanner

        #region Call Form
        /// <summary>
        /// nIDTaskOut is the task ID returned by the server for the document, not m_nIDTask. The
        /// handler is detached first so scans during the child dialog do not reach SendKod.
        /// </summary>
        private void CallZadejPaletu(int nIDTaskOut)
        {
            try
            {
                UnRegisterEventScanner();
                FrmPaleta_Big FrmPaleta = new FrmPaleta_Big(_scanner, eanKusWS, terminalWS);

                FrmPaleta.szUser = this.szUser;
                FrmPaleta.szSluzba = this.szSluzba;
                FrmPaleta.szHeslo = this.szHeslo;
                FrmPaleta.szIPAdresa = this.szIPAdresa;
                FrmPaleta.nIDUser = this.nIDUser;
                FrmPaleta.nTyp = this.nTyp;
                FrmPaleta.nIDBht = this.nIDBht;
                FrmPaleta.nIDTask = nIDTaskOut;
                FrmPaleta.szInfo = "";
                FrmPaleta.szDoklad = m_szCodeScanner;
                FrmPaleta.DsBaleni = _dsBaleni;

                DialogResult dlgResult = FrmPaleta.ShowDialog();

                // An OK or Cancel from the child closes this form as well.
                if (dlgResult == DialogResult.OK || dlgResult == DialogResult.Cancel)
                {
                    DialogResult = DialogResult.OK;
                }

                // Runs after the child closes with any result, unlike CallKompletVyskl, which
                // reattaches only on OK or Cancel.
                RegisterEventScanner();
            }
            catch (Exception exEx)
            {
                MessageBox.Show(exEx.Message);
                DialogResult dlgDialog;
                MessageBoxButtons buttons = MessageBoxButtons.OK;
                dlgDialog = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", buttons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            }
        }        
        #endregion Call Form

        #region Metody

        private void ClearForm()
        {
            txtDoklad.Text = "";
        }

        /// <summary>
        /// Each call adds another subscription, so calling it twice without UnRegisterEventScanner
        /// in between would run SendKod twice per scan.
        /// </summary>
        private void RegisterEventScanner()
        {
            _scanner.Done += new ActionReadScannerCodeHandler(_scanner_Done);
        }

        /// <summary>
        /// Removes the handler added by RegisterEventScanner, since a delegate with the same target
        /// and method compares equal.
        /// </summary>
        private void UnRegisterEventScanner()
        {
            _scanner.Done -= new ActionReadScannerCodeHandler(_scanner_Done);
        }

        /// <summary>
        /// An Enter whose sender is txtDoklad sends the box's current text through SendKod; other
        /// senders and keys are ignored.
        /// </summary>
        private void FrmVysklAKontrola_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (sender.GetType() == typeof(System.Windows.Forms.TextBox))
            {
                if (e.KeyChar == 13)
                {
                    System.Windows.Forms.TextBox txtBox = (System.Windows.Forms.TextBox)sender;
                    if (txtBox == txtDoklad)
                    {
                        e.Handled = true;
                        SendKod(txtDoklad.Text);
                    }
                }
            }
        }

        /// <summary>
        /// The code is stored before the focus test, so a scan made while focus is elsewhere still
        /// replaces m_szCodeScanner but calls no service.
        /// </summary>
        private void SendKod(String kod)
        {
            m_szCodeScanner = kod;

            if (txtDoklad.Focused)
            {
                int nResult = 999;

                String szCurrencyRate;
                String szNewClosingDoc;
                String szOldClosingDoc;
                String szConfirmingPerson;
                String szClosder;
                String szSupplier;
                String szTextMessage;
                int nJednotekVBaleni;
                double fMnozstvi;
                int nIDTaskOut;

                szCurrencyRate = "";
                szNewClosingDoc = "";
                szOldClosingDoc = "";
                szConfirmingPerson = "";
                szClosder = "";
                szSupplier = "";
                szTextMessage = "";

                nJednotekVBaleni = 0;
                fMnozstvi = 0.0;
                nIDTaskOut = 0;


                // Returns the package DataSet; the ref arguments come back filled, and
                // nJednotekVBaleni and nIDTaskOut decide where to go next.
                _dsBaleni = eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(
                    nIDUser
                    , nIDBht
                    , m_nIDTask
                    ,""
                    , 0
                    , m_szCodeScanner
                    , 0.0
                    , 4     //Režim 4 – propojení s HD výskladňovacím dokladem 
                    , 1     //počet parametrů v textovém poli
                    , ref szCurrencyRate
                    , ref nJednotekVBaleni
                    , ref szNewClosingDoc
                    , ref szOldClosingDoc
                    , ref szConfirmingPerson
                    , ref szClosder
                    , ref szSupplier
                    , ref szTextMessage
                    , ref fMnozstvi
                    , ref nIDTaskOut
                    , ref nResult);

                // On failure the scanner beeps, the error text is shown, txtDoklad is emptied and
                // refocused, and the next scan can be tried.
                if (nResult != 0)
                {
                    _scanner.ErrorBeep();
                    MessageBox.Show(m_cisChyba.GetErrText(nResult));
                    ClearForm();
                    txtDoklad.Focus();

                    return;
                }
                else
                {
                    txtDoklad.Text = m_szCodeScanner;
                    txtDoklad.Focus();

                    // Example: a result of 50 opens the complete outbound form, 51 opens the
                    // DRAVARIO variant, and a result of 1 opens the pallet form with nIDTaskOut.
                    if (nJednotekVBaleni == 50)
                    {
                        CallKompletVyskl();
                    }
                    else
                        if (nJednotekVBaleni == 51)
                        {
                            CallKompletVysklDRAVARIO();
                        }
                        else
                        {
                            CallZadejPaletu(nIDTaskOut);
                        }
                }

                
            }
        }

        #endregion Metody

        #region Btn seznam HD

        /// <summary>
        /// Mode 30 searches for existing documents using the current m_szCodeScanner, which is an
        /// empty string until a first scan or pick. The result is a DataSet shown as a list.
        /// </summary>
        private void btnSeznamHD_Click(object sender, EventArgs e)
        {
            DataSet dsSeznamHD = null;
            int nResult = 999;

            String szInfo;

            String szNewClosingDoc;
            String szOldClosingDoc;
            String szConfirmingPerson;
            String szClosder;
            String szSupplier;
            String szTextMessage;
            int nJednotekVBaleni;
            double fMnozstvi;
            int nIDTaskOut;

            szInfo = "";

            szNewClosingDoc = "";
            szOldClosingDoc = "";
            szConfirmingPerson = "";
            szClosder = "";
            szSupplier = "";
            szTextMessage = "";

            nJednotekVBaleni = 0;
            fMnozstvi = 0.0;
            nIDTaskOut = 0;


            try
            {
            dsSeznamHD = eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(
                    nIDUser
                    , nIDBht
                    , m_nIDTask
                    , ""
                    , 0
                    , m_szCodeScanner
                    , 0.0
                    , 30    //Režim 30 – uprav existující výskladňovací doklad, nejprve vyhledej existující HD výskladňovací doklad na základě řetězce ve WMS
                    , 1     //počet parametrů v textovém poli
                    , ref szInfo
                    , ref nJednotekVBaleni
                    , ref szNewClosingDoc
                    , ref szOldClosingDoc
                    , ref szConfirmingPerson
                    , ref szClosder
                    , ref szSupplier
                    , ref szTextMessage
                    , ref fMnozstvi
                    , ref nIDTaskOut
                    , ref nResult);


            // A nonzero result shows the error but does not return, so the list still opens if a
            // DataSet came back.
            if (nResult != 0)
            {
                _scanner.ErrorBeep();
                MessageBox.Show(m_cisChyba.GetErrText(nResult));
                ClearForm();
                txtDoklad.Focus();
            }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
                return;
            }

            // A null DataSet skips the list, and the form stays as it was.
            if (dsSeznamHD != null)
            {
                FrmSeznamHD SeznamHD = new FrmSeznamHD();

                SeznamHD.SeznamDH = dsSeznamHD;
                
                if (SeznamHD.ShowDialog() == DialogResult.OK)
                {
                    // The picked ID and number replace the current task and code, so the mode-4
                    // call below and any child form use them.
                    m_nIDTask = SeznamHD.HromadnyDokladID;
                    m_szCodeScanner = SeznamHD.CisloFromHD;

					// Reuses the ref variables from the mode-30 call; nResult and nJednotekVBaleni
					// are overwritten by this call.
					_dsBaleni = eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(
                        nIDUser
                        , nIDBht
                        , m_nIDTask
                        , ""
                        , 0
                        , m_szCodeScanner
                        , 0.0
                        , 4           //Režim 4 – propojení s HD výskladňovací doklad 
                        , 1           //počet parametrů v textovém poli
                        , ref szInfo
                        , ref nJednotekVBaleni
                        , ref szNewClosingDoc
                        , ref szOldClosingDoc
                        , ref szConfirmingPerson
                        , ref szClosder
                        , ref szSupplier
                        , ref szTextMessage
                        , ref fMnozstvi
                        , ref nIDTaskOut
                        , ref nResult);

                    if (nResult != 0)
                    {
                        _scanner.ErrorBeep();
                        MessageBox.Show(m_cisChyba.GetErrText(nResult));
                        ClearForm();
                        txtDoklad.Focus();
                    }
                    else
                    {
                        if (nJednotekVBaleni == 50)
                        {
                            CallKompletVyskl();
                        }
                        else
                            if (nJednotekVBaleni == 51)
                            {
                                CallKompletVysklDRAVARIO();
                            }
                            else
                            {
                                // Passes m_nIDTask, the ID just picked from the list, whereas
                                // SendKod passes the server-returned nIDTaskOut.
                                CallZadejPaletu(m_nIDTask);
                            }
                    }
                }
                else
                {
                    // Cancelling the list keeps the current task and code and returns focus to
                    // txtDoklad.
                    txtDoklad.Focus();
                }
                
            }


        }
        #endregion

        /// <summary>
        /// Disables the bar, lets the scanner drop its own event registration, and then removes
        /// this form's Done handler.
        /// </summary>
        private void FrmVysklAKontrola_Big_Closed(object sender, EventArgs e)
        {
            _scanner.DisableBar();
            _scanner.UnRegisteredEventScanner();
            UnRegisterEventScanner();
        }

        /// <summary>
        /// Passes this.nIDTask, i.e. m_nIDTask, and an empty szBox_IN. Only an OK or Cancel from
        /// the child reattaches the handler and closes this form with OK; any other result leaves
        /// the handler detached and the form open.
        /// </summary>
        private void CallKompletVyskl()
        {
            try
            {
                UnRegisterEventScanner();
                FrmVyskladneniKomplet_Big FrmVysklKomp = new FrmVyskladneniKomplet_Big(_scanner, eanKusWS);

                FrmVysklKomp.szUser = this.szUser;
                FrmVysklKomp.szSluzba = this.szSluzba;
                FrmVysklKomp.szHeslo = this.szHeslo;
                FrmVysklKomp.szIPAdresa = this.szIPAdresa;
                FrmVysklKomp.nIDUser = this.nIDUser;
                FrmVysklKomp.nTyp = this.nTyp;
                FrmVysklKomp.nIDBht = this.nIDBht;
                FrmVysklKomp.nIDTask = this.nIDTask;
                FrmVysklKomp.szInfo = "";
                FrmVysklKomp.szDoklad = m_szCodeScanner;

                FrmVysklKomp.szBox_IN = String.Empty;

                DialogResult dlgResult = FrmVysklKomp.ShowDialog();

                if (dlgResult == DialogResult.OK || dlgResult == DialogResult.Cancel)
                {
                    RegisterEventScanner();
                    DialogResult = DialogResult.OK;
                }
            }
            catch (Exception exEx)
            {
                MessageBox.Show(exEx.Message);
                DialogResult dlgDialog;
                MessageBoxButtons buttons = MessageBoxButtons.OK;
                dlgDialog = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", buttons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            }
        }

        /// <summary>
        /// Works like CallKompletVyskl with the same inputs and the same result handling, but opens
        /// FrmVyskladneniKompletDRAVARIO, the form used when the lookup returns 51.
        /// </summary>
        private void CallKompletVysklDRAVARIO(){
            try
            {
                UnRegisterEventScanner();
                FrmVyskladneniKompletDRAVARIO FrmVysklKomp = new FrmVyskladneniKompletDRAVARIO(_scanner, eanKusWS);

                FrmVysklKomp.szUser = this.szUser;
                FrmVysklKomp.szSluzba = this.szSluzba;
                FrmVysklKomp.szHeslo = this.szHeslo;
                FrmVysklKomp.szIPAdresa = this.szIPAdresa;
                FrmVysklKomp.nIDUser = this.nIDUser;
                FrmVysklKomp.nTyp = this.nTyp;
                FrmVysklKomp.nIDBht = this.nIDBht;
                FrmVysklKomp.nIDTask = this.nIDTask;
                FrmVysklKomp.szInfo = "";
                FrmVysklKomp.szDoklad = m_szCodeScanner;

                FrmVysklKomp.szBox_IN = String.Empty;

                DialogResult dlgResult = FrmVysklKomp.ShowDialog();

                if (dlgResult == DialogResult.OK || dlgResult == DialogResult.Cancel)
                {
                    RegisterEventScanner();
                    DialogResult = DialogResult.OK;
                }
            }
            catch (Exception exEx)
            {
                MessageBox.Show(exEx.Message);
                DialogResult dlgDialog;
                MessageBoxButtons buttons = MessageBoxButtons.OK;
                dlgDialog = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", buttons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            }
        }

    }
}
