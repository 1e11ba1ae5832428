/*
 * Runs a goods-check loop on a scanner terminal. A scanned code, or text sent from the form's
 * KeyPress handler, goes through SendKod, which keeps only allowed characters and passes the
 * result to ReadZbozi. ReadZbozi calls the web service BHT_Kont_Vyd4_EAN first with mode value 1
 * and then with 2 for the same code. When the service returns a nonzero nTypScanu,
 * FrmVydejSerCislo is opened between those two calls. The field m_nIDCteckaVydejKont is reset on
 * Load, filled through ref by the first call, and passed back into every later call. The buttons
 * call the same service with other argument values and end the dialog with OK or Cancel. The
 * scanner handler is subscribed in the constructor, removed while the child dialog is open, and
 * removed again on Closed.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using NERO.WindowsCE.Interop;
using CallWebServicesProject;
using Scanner.InterfaceDevice;
using System.Globalization;
using System.Text.RegularExpressions;
using DevTerminal.Library;


namespace TalteFen
{
    public class FrmKontVydEANHrBeldevik : System.Windows.Forms.Form
    {
        // private member
        private string m_szDoklad;
        /// <summary>
        /// Set to 1 on Load and refreshed from txtPocet after a successful first service call in
        /// ReadZbozi. It keeps the unrounded count: it goes to FrmVydejSerCislo as fPocetKusu and
        /// is written back into txtPocet after a successful save or interrupt.
        /// </summary>
        private double m_fMaxPocet;
        /// <summary>
        /// Load sets this to 0. The first ReadZbozi call writes it through ref, and every later
        /// call sends it back as an input. The button handlers pass a local pllo as the ref output,
        /// so they never overwrite it.
        /// </summary>
        private int m_nIDCteckaVydejKont;
        private string m_szHeslo;
        private string m_szUser;
        private int m_nIDUser;
        private int m_nIDBht;
        private int m_nIDTask;
        private int m_nTyp;
        private string m_szSluzba;
        private string m_szIPAdresa;
        private string m_szInfo;
        private string m_szScan_String;
        /// <summary>
        /// Created once in the constructor. GetErrText(ret) turns each nonzero service return code
        /// into the text shown in the message boxes.
        /// </summary>
        private DevTerminal.Library.CisChyba m_cisChyba;
        private CallWebServicesProject.TerminalWebService terminalWS;
        private CallWebServicesProject.EANKusWebService eanKusWS;
        /// <summary>
        /// Shared with FrmVydejSerCislo, which receives this same instance while its dialog is
        /// open.
        /// </summary>
        private Scanner.InterfaceDevice.IScanner _scanner;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtSarze;
        private System.Windows.Forms.TextBox txtNazev;
        private System.Windows.Forms.TextBox txtZbozi;
        private System.Windows.Forms.TextBox txtPocet;
        private System.Windows.Forms.Button butUlozit;
        private System.Windows.Forms.Button butZbyva;
        private System.Windows.Forms.Button butStorno;
        private System.Windows.Forms.Button butPrerusit;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtJednotka;

        #region public member
        public string szSluzba
        {
            get { return this.m_szSluzba; }
            set { this.m_szSluzba = value; }
        }

        public string szUser
        {
            get { return this.m_szUser; }
            set { this.m_szUser = value; }
        }

        public int nIDUser
        {
            get { return this.m_nIDUser; }
            set { this.m_nIDUser = value; }
        }

        public int nIDBht
        {
            get { return this.m_nIDBht; }
            set { this.m_nIDBht = value; }
        }

        public int nTyp
        {
            get { return this.m_nTyp; }
            set { this.m_nTyp = value; }
        }

        public string szHeslo
        {
            get { return this.m_szHeslo; }
            set { this.m_szHeslo = value; }
        }

        public int nIDTask
        {
            get { return this.m_nIDTask; }
            set { this.m_nIDTask = value; }
        }

        /// <summary>
        /// Read-only, so callers see the instance made in the constructor.
        /// </summary>
        public CisChyba cisChyba
        {
            get { return this.m_cisChyba; }
        }

        public string szInfo
        {
            get { return this.m_szInfo; }
            set { this.m_szInfo = value; }
        }

        /// <summary>
        /// Holds the code that butPrerusit_Click and butZbyva_Click send to the service in place of
        /// the txtZbozi text.
        /// </summary>
        public string szDoklad
        {
            get { return this.m_szDoklad; }
            set { this.m_szDoklad = value; }
        }

        private CultureInfo m_cultureInfo;
        public CultureInfo CultureInfo { get => m_cultureInfo; set => m_cultureInfo = value; } 

        #endregion

        /// <summary>
        /// Konstruktor formuláře.
        /// </summary>
        public FrmKontVydEANHrBeldevik(Scanner.InterfaceDevice.IScanner scanner, EANKusWebService eanKusWebService, TerminalWebService terminalWebService)
        {
            // Stays 0 until a caller sets nIDTask, and every service call sends that value.
            m_nIDTask = 0;
            m_szDoklad = "";

            _scanner = scanner;
            eanKusWS = eanKusWebService;
            terminalWS = terminalWebService;
            m_cisChyba = new CisChyba();
            //
            // Zde je požadována volaní metody Windows Form Designer support
            //
            InitializeComponent();

            // The scanner handler is attached before the form is shown, so scans can arrive as
            // soon as the bar is enabled. Each Register must be matched by one UnRegister, or the
            // handler runs twice per scan.
            RegisterEventScanner();
        }

        /// <summary>
        ///Uvolněte všechny používané prostředky.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the controls. It wires the KeyPress filter on txtPocet, the four button clicks,
        /// and the form's Load, Closed and KeyPress handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblInfo = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.txtSarze = new System.Windows.Forms.TextBox();
            this.txtNazev = new System.Windows.Forms.TextBox();
            this.txtZbozi = new System.Windows.Forms.TextBox();
            this.txtPocet = new System.Windows.Forms.TextBox();
            this.butUlozit = new System.Windows.Forms.Button();
            this.butZbyva = new System.Windows.Forms.Button();
            this.butStorno = new System.Windows.Forms.Button();
            this.butPrerusit = new System.Windows.Forms.Button();
            this.txtJednotka = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new System.Drawing.Point(4, 110);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(230, 72);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(7, 10);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(41, 16);
            this.label6.Text = "Zboží";
            // 
            // txtSarze
            // 
            this.txtSarze.AcceptsTab = true;
            this.txtSarze.Location = new System.Drawing.Point(60, 54);
            this.txtSarze.Name = "txtSarze";
            this.txtSarze.ReadOnly = true;
            this.txtSarze.Size = new System.Drawing.Size(160, 23);
            this.txtSarze.TabIndex = 3;
            // 
            // txtNazev
            // 
            this.txtNazev.AcceptsTab = true;
            this.txtNazev.Enabled = false;
            this.txtNazev.Location = new System.Drawing.Point(60, 30);
            this.txtNazev.Name = "txtNazev";
            this.txtNazev.ReadOnly = true;
            this.txtNazev.Size = new System.Drawing.Size(160, 23);
            this.txtNazev.TabIndex = 4;
            // 
            // txtZbozi
            // 
            this.txtZbozi.AcceptsTab = true;
            this.txtZbozi.Location = new System.Drawing.Point(60, 6);
            this.txtZbozi.Name = "txtZbozi";
            this.txtZbozi.ReadOnly = true;
            this.txtZbozi.Size = new System.Drawing.Size(160, 23);
            this.txtZbozi.TabIndex = 5;
            // 
            // txtPocet
            // 
            this.txtPocet.AcceptsTab = true;
            this.txtPocet.Location = new System.Drawing.Point(60, 78);
            this.txtPocet.Name = "txtPocet";
            this.txtPocet.Size = new System.Drawing.Size(120, 23);
            this.txtPocet.TabIndex = 6;
            this.txtPocet.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPocet_KeyPress);
            // 
            // butUlozit
            // 
            this.butUlozit.Location = new System.Drawing.Point(146, 188);
            this.butUlozit.Name = "butUlozit";
            this.butUlozit.Size = new System.Drawing.Size(80, 28);
            this.butUlozit.TabIndex = 7;
            this.butUlozit.Text = "&2 Uložit";
            this.butUlozit.Click += new System.EventHandler(this.butUlozit_Click);
            // 
            // butZbyva
            // 
            this.butZbyva.Location = new System.Drawing.Point(6, 188);
            this.butZbyva.Name = "butZbyva";
            this.butZbyva.Size = new System.Drawing.Size(80, 28);
            this.butZbyva.TabIndex = 8;
            this.butZbyva.Text = "&3 Seznam";
            this.butZbyva.Click += new System.EventHandler(this.butZbyva_Click);
            // 
            // butStorno
            // 
            this.butStorno.Location = new System.Drawing.Point(146, 226);
            this.butStorno.Name = "butStorno";
            this.butStorno.Size = new System.Drawing.Size(80, 28);
            this.butStorno.TabIndex = 9;
            this.butStorno.Text = "&0 Storno";
            this.butStorno.Click += new System.EventHandler(this.butStorno_Click);
            // 
            // butPrerusit
            // 
            this.butPrerusit.Location = new System.Drawing.Point(6, 226);
            this.butPrerusit.Name = "butPrerusit";
            this.butPrerusit.Size = new System.Drawing.Size(80, 28);
            this.butPrerusit.TabIndex = 10;
            this.butPrerusit.Text = "&1 Přeruš";
            this.butPrerusit.Click += new System.EventHandler(this.butPrerusit_Click);
            // 
            // txtJednotka
            // 
            this.txtJednotka.Enabled = false;
            this.txtJednotka.Location = new System.Drawing.Point(192, 78);
            this.txtJednotka.Name = "txtJednotka";
            this.txtJednotka.ReadOnly = true;
            this.txtJednotka.Size = new System.Drawing.Size(28, 23);
            this.txtJednotka.TabIndex = 11;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(10, 80);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(38, 16);
            this.label4.Text = "Počet";
            // 
            // FrmKontVydEANHrBeldevik
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(236, 257);
            this.ControlBox = false;
            this.Controls.Add(this.label4);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.txtSarze);
            this.Controls.Add(this.txtNazev);
            this.Controls.Add(this.txtZbozi);
            this.Controls.Add(this.txtPocet);
            this.Controls.Add(this.butUlozit);
            this.Controls.Add(this.butZbyva);
            this.Controls.Add(this.butStorno);
            this.Controls.Add(this.butPrerusit);
            this.Controls.Add(this.txtJednotka);
            this.Name = "FrmKontVydEANHrBeldevik";
            this.Text = "Kontrola na výdeji";
            this.Load += new System.EventHandler(this.FrmKontVydEANHrBeldevik_Load);
            this.Closed += new System.EventHandler(this.FrmKontVydEANHrBeldevik_Closed);
            this.KeyPress += new KeyPressEventHandler(this.FrmKontVydEANHrBeldevik_KeyPress);
            this.ResumeLayout(false);
        }

        #region private methods
        /// <summary>
        /// Leaves txtSarze and lblInfo as they are. Callers set txtPocet back to "1" right after,
        /// because clearing empties it and ReadZbozi rejects an empty count.
        /// </summary>
        private void ClearForm()
        {
            this.txtZbozi.Text = "";
            this.txtNazev.Text = "";
            this.txtPocet.Text = "";
            this.txtJednotka.Text = "";
        }

        #region event methods

        private void FrmKontVydEANHrBeldevik_Load(object sender, EventArgs e)
        {
            NastavVelikostFormulare();
            // Starting at 0 means the first service call of the session sends no reader id and
            // takes a new one back through ref.
            this.m_nIDCteckaVydejKont = 0;

            // The bar is enabled only when it is not already open.
            if (!this._scanner.IsOpenBar()) _scanner.EnableBar();

            this.txtZbozi.Focus();
            this.txtPocet.Text = "1";
            m_fMaxPocet = 1;
        }

        /// <summary>
        /// Nastaví velikost formuláře
        /// </summary>
        void NastavVelikostFormulare()
        {
            // Switches to full screen first, then shrinks the height by 20 pixels from the
            // resulting size.
            FullScreen.StartFullScreen(this);
            System.Drawing.Size size = new System.Drawing.Size(this.Size.Width, this.Size.Height - 20);
            this.Size = size; 
        }

        /// <summary>
        /// Načte Zboží.
        /// </summary>
        private void ReadZbozi(string szZbozi)
        {
            // Only a starting value. Every branch reads ret after the service has written it back
            // through ref.
            int ret = 999;
            string szKod = "", szRetZbozi = "", szRetNazev = "", szRetRada = "", szRetSarze = "", szRetEAN = "";
            int nExpirace = 0, nTypScanu = 0;
            int nTypRady = 0, nPocetKusu = 0;
            string szRetJedn = "";

            try
            {
                // An empty count stops the scan before any service call. The form is cleared and
                // focus goes to txtPocet so the count can be typed.
                if (this.txtPocet.Text.Length == 0)
                {
                    _scanner.ErrorBeep();
                    System.Windows.Forms.MessageBox.Show("Počet kusů musí být zadáno.");

                    this.ClearForm();
                    this.txtPocet.Focus();

                    return;
                }

                this.txtZbozi.Text = szZbozi;
                // Read as a double first, because txtPocet_KeyPress lets '.' through, then rounded
                // to the whole count the service takes.
                nPocetKusu = System.Convert.ToInt32(System.Convert.ToDouble(this.txtPocet.Text));

                // First call: count nPocetKusu with argument values 1 and 1 and reader id 0. The
                // service returns the display fields, nTypScanu and, through ref, the reader id
                // that the second call needs.
                this.eanKusWS.WebServicesEAN.BHT_Kont_Vyd4_EAN(this.nIDUser, this.nIDBht, this.m_nIDTask, szZbozi, nPocetKusu, 1, 1, "", 0, "", ref szKod, ref szRetZbozi, ref szRetNazev, ref szRetEAN, ref szRetJedn, ref nTypRady, ref nExpirace, ref szRetSarze, ref this.m_nIDCteckaVydejKont, ref nTypScanu, ref ret);

                // On a nonzero code the scan is dropped and the form is reset for the next scan,
                // with no second call.
                if (ret != 0)
                {
                    _scanner.ErrorBeep();
                    System.Windows.Forms.MessageBox.Show(this.cisChyba.GetErrText(ret));

                    this.ClearForm();
                    this.txtPocet.Text = "1";
                    this.txtZbozi.Focus();
                }
                else
                {
                    this.lblInfo.Text = szKod;
                    this.txtZbozi.Text = szRetZbozi;
                    this.txtNazev.Text = szRetNazev;
                    // Reads txtPocet again without rounding. For "2.6" the service got 3, while
                    // m_fMaxPocet keeps 2.6 for the child dialog.
                    m_fMaxPocet = System.Convert.ToDouble(this.txtPocet.Text);
                    this.txtJednotka.Text = szRetJedn;

                    // A nonzero nTypScanu opens FrmVydejSerCislo. This form's scanner handler is
                    // detached so scans reach only the child, and it is attached again right after
                    // ShowDialog returns.
                    if (nTypScanu != 0)
                    {
                        this.UnRegisterEventScanner();

                        FrmVydejSerCislo frmVydejSerCislo = new FrmVydejSerCislo(this._scanner, this.eanKusWS);
                        frmVydejSerCislo.szUser = szUser;
                        frmVydejSerCislo.szSluzba = szSluzba;
                        frmVydejSerCislo.szHeslo = szHeslo;
                        frmVydejSerCislo.nIDUser = nIDUser;
                        frmVydejSerCislo.nTyp = nTyp;
                        frmVydejSerCislo.nIDBht = nIDBht;
                        frmVydejSerCislo.nIDTask = m_nIDTask;
                        frmVydejSerCislo.szInfo = szKod;
                        frmVydejSerCislo.nTyp_Scanu = nTypScanu;
                        frmVydejSerCislo.nIDCteckaVydejKont = m_nIDCteckaVydejKont;
                        frmVydejSerCislo.fPocetKusu = m_fMaxPocet;

                        DialogResult result = frmVydejSerCislo.ShowDialog();
                        this.RegisterEventScanner();

                        // Cancel in the child skips the second service call, so only the first
                        // call was made for this code.
                        if (result == DialogResult.Cancel)
                        {
                            this.ClearForm();
                            this.txtPocet.Text = "1";
                            this.txtZbozi.Focus();
                        }
                        else
                        {
                            // The count for the second call comes from the child dialog, not from
                            // txtPocet. Convert.ToInt32 rounds the double it returns.
                            int nPocetKusuSpr = System.Convert.ToInt32(frmVydejSerCislo.fScanPocetKusu);

                            // Second call: argument value 2 with the reader id from the first
                            // call. On success or failure the form ends up reset with count "1",
                            // ready for the next scan.
                            this.eanKusWS.WebServicesEAN.BHT_Kont_Vyd4_EAN(this.nIDUser, this.nIDBht, this.m_nIDTask, szZbozi, nPocetKusuSpr, 2, 1, "", this.m_nIDCteckaVydejKont, "", ref szKod, ref szRetZbozi, ref szRetNazev, ref szRetEAN, ref szRetJedn, ref nTypRady, ref nExpirace, ref szRetSarze, ref this.m_nIDCteckaVydejKont, ref nTypScanu, ref ret);

                            if (ret != 0)
                            {
                                _scanner.ErrorBeep();
                                System.Windows.Forms.MessageBox.Show(this.cisChyba.GetErrText(ret));

                                this.ClearForm();
                                this.txtPocet.Text = "1";
                                this.txtZbozi.Focus();
                            }
                            else
                            {
                                this.ClearForm();
                                this.txtPocet.Text = "1";
                                this.txtZbozi.Focus();
                            }
                        }
                    }
                    else
                    {
                        // With no child dialog, the second call uses the count rounded from
                        // txtPocet.
                        this.eanKusWS.WebServicesEAN.BHT_Kont_Vyd4_EAN(this.nIDUser, this.nIDBht, this.m_nIDTask, szZbozi, nPocetKusu, 2, 1, "", this.m_nIDCteckaVydejKont, "", ref szKod, ref szRetZbozi, ref szRetNazev, ref szRetEAN, ref szRetJedn, ref nTypRady, ref nExpirace, ref szRetSarze, ref this.m_nIDCteckaVydejKont, ref nTypScanu, ref ret);

                        if (ret != 0)
                        {
                            _scanner.ErrorBeep();
                            System.Windows.Forms.MessageBox.Show(this.cisChyba.GetErrText(ret));

                            this.ClearForm();
                            this.txtPocet.Text = "1";
                            this.txtZbozi.Focus();
                        }
                        else
                        {
                            this.ClearForm();
                            this.txtPocet.Text = "1";
                            this.txtZbozi.Focus();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception shows its own message followed by the fixed connection message.
                // This includes a FormatException from converting a txtPocet text such as "." and
                // any service failure. The form is not cleared here.
                System.Windows.Forms.MessageBox.Show(e.Message);

                MessageBoxButtons buttons1 = MessageBoxButtons.OK;
                DialogResult result = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", buttons1, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            }
        }

        /// <summary>
        /// testuje znak zda je cislo
        /// </summary>
        internal static bool IsNumeric(string numberString)
        {
            // Returns true for an empty string. Char.IsNumber also accepts Unicode numeric
            // characters beyond 0 to 9.
            char[] charArray = numberString.ToCharArray();

            for (int i = 0; i < charArray.Length; i++)
            {
                if (!Char.IsNumber(charArray[i]))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// testuje znak zda je znak
        /// </summary>
        internal static bool IsAlpha(string numberString)
        {
            // Returns true for an empty string. Any Unicode letter passes.
            char[] charArray = numberString.ToCharArray();

            for (int i = 0; i < charArray.Length; i++)
            {
                if (!Char.IsLetter(charArray[i]))
                    return false;
            }

            return true;
        }
        #endregion

        #region control methods

        /// <summary>
        /// Načtení čárového kódu, který je zpracován.
        /// </summary>
        void _scanner_Done(object sender, ActionReadScannerCodeEventArgs e)
        {
            try
            {
                // The bar stays disabled while the code is processed, including any child dialog.
                // The finally block enables it again even when SendKod throws.
                this._scanner.DisableBar();
                SendKod(e.ScannerCode);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Zachycena chyba: " + ex.Message, "!!! Chyba !!!");
            }
            finally
            {
                this._scanner.EnableBar();
            }
        }

        private void SendKod(string kod)
        {
            // A code is processed only while txtZbozi has focus. Scans that arrive while another
            // control has focus are dropped.
            if (this.txtZbozi.Focused)
            {
                string Kod_U = "", s = kod;
                // Keeps each character that JeCislo accepts, one at a time. For example, "AB-12#"
                // becomes "AB-12", because '#' is not in the allowed class.
                for (int i = 0; i < s.Length; i++)
                    if (JeCislo(s.Substring(i, 1))) Kod_U += s.Substring(i, 1);

                ReadZbozi(Kod_U);
            }
        }
        public static Boolean JeCislo(String szRetezec)
        {
            // The pattern is one character class of ASCII letters, digits, underscore, backslash,
            // plus, minus, space, dot, slash, percent, parentheses and comma. IsMatch is true if
            // any character matches, so with one-character input it acts as a per-character test.
            Regex Reg = new Regex(@"[a-zA-Z_0-9\\\+\-\ \.\/\%\(\)\,]");
            return (Reg.IsMatch(szRetezec));
        }

        /// <summary>
        /// Uloží data kontroly.
        /// </summary>
        private void butUlozit_Click(object sender, EventArgs e)
        {
            try
            {
                MessageBoxButtons buttonsYN = MessageBoxButtons.YesNo;
                // The second button (No) is the default, so the save runs only on an explicit Yes.
                if (MessageBox.Show("Opravdu uložit data?", "Uložit", buttonsYN, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    string szKod = "";
                    int ret = 999;
                    string szRetZbozi = "", szRetNazev = "", szRetEAN = "", szRetJedn = "", szRetSarze = "";
                    int nTypRady = 0, nExpirace = 0, pllo = 0, nTypScanu = 0;

                    // Sends the txtZbozi text with count 0 and argument values 6 and 3. The
                    // returned reader id goes into pllo, leaving m_nIDCteckaVydejKont unchanged.
                    this.eanKusWS.WebServicesEAN.BHT_Kont_Vyd4_EAN(this.nIDUser, this.nIDBht, this.m_nIDTask, this.txtZbozi.Text, 0, 6, 3, "", this.m_nIDCteckaVydejKont, "", ref szKod, ref szRetZbozi, ref szRetNazev, ref szRetEAN, ref szRetJedn, ref nTypRady, ref nExpirace, ref szRetSarze, ref pllo, ref nTypScanu, ref ret);

                    if (ret != 0)
                    {
                        // Return code 99 is shown as a Yes/No question. Yes repeats the call with
                        // 3 in place of 6, and success there ends the dialog with OK. Every other
                        // nonzero code only shows its text.
                        if (ret == 99)
                        {
                            _scanner.ErrorBeep();
                            MessageBoxButtons buttons = MessageBoxButtons.YesNo;
                            if (MessageBox.Show(this.cisChyba.GetErrText(ret), "Uložit", buttons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                            {
                                this.eanKusWS.WebServicesEAN.BHT_Kont_Vyd4_EAN(this.nIDUser, this.nIDBht, this.m_nIDTask, this.txtZbozi.Text, 0, 3, 3, "", this.m_nIDCteckaVydejKont, "", ref szKod, ref szRetZbozi, ref szRetNazev, ref szRetEAN, ref szRetJedn, ref nTypRady, ref nExpirace, ref szRetSarze, ref pllo, ref nTypScanu, ref ret);

                                if (ret != 0)
                                {
                                    _scanner.ErrorBeep();
                                    System.Windows.Forms.MessageBox.Show(this.cisChyba.GetErrText(ret));
                                }
                                else
                                {
                                    DialogResult = DialogResult.OK;
                                }
                            }
                            this.butUlozit.Focus();
                        }
                        else
                        {
                            _scanner.ErrorBeep();
                            System.Windows.Forms.MessageBox.Show(this.cisChyba.GetErrText(ret));
                            this.butUlozit.Focus();
                        }
                    }
                    else
                    {
                        this.lblInfo.Text = szKod;
                        this.txtZbozi.Text = szRetZbozi;
                        this.txtNazev.Text = szRetNazev;
                        this.txtPocet.Text = this.m_fMaxPocet.ToString();
                        this.txtJednotka.Text = szRetJedn;

                        // Setting DialogResult on a modal form closes it, and the caller receives
                        // OK.
                        DialogResult = DialogResult.OK;
                    }
                }
                else this.txtZbozi.Focus();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);

                MessageBoxButtons buttons1 = MessageBoxButtons.OK;
                DialogResult result = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", buttons1, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            }
        }

        /// <summary>
        /// Reset formuláře.
        /// </summary>
        private void butStorno_Click(object sender, EventArgs e)
        {
            // Resets only the screen fields, with no service call, so the reader id and the
            // session stay as they are.
            this.ClearForm();
            this.txtPocet.Text = "1";
            this.txtZbozi.Focus();
        }

        /// <summary>
        /// Přeruší kontrolu.
        /// </summary>
        private void butPrerusit_Click(object sender, EventArgs e)
        {
            int ret = 999;
            string szKod = "", szRetZbozi = "", szRetNazev = "", szRetEAN = "", szRetJedn = "", szRetSarze = "";
            int nzbyvaKont = 0, nzbyvaVyd = 0, pllo = 0, nTypScanu = 0;

            try
            {
                // Sends szDoklad with count 0 and argument values 0 and 2. The two integer outputs
                // land in nzbyvaVyd and nzbyvaKont and are not read afterwards.
                this.eanKusWS.WebServicesEAN.BHT_Kont_Vyd4_EAN(this.nIDUser, this.nIDBht, this.m_nIDTask, this.m_szDoklad, 0, 0, 2, "", this.m_nIDCteckaVydejKont, "", ref szKod, ref szRetZbozi, ref szRetNazev, ref szRetEAN, ref szRetJedn, ref nzbyvaVyd, ref nzbyvaKont, ref szRetSarze, ref pllo, ref nTypScanu, ref ret);

                if (ret != 0)
                {
                    _scanner.ErrorBeep();
                    System.Windows.Forms.MessageBox.Show(this.cisChyba.GetErrText(ret));
                }
                else
                {
                    this.lblInfo.Text = szKod;
                    this.txtZbozi.Text = szRetZbozi;
                    this.txtNazev.Text = szRetNazev;
                    this.txtPocet.Text = m_fMaxPocet.ToString();
                    this.txtJednotka.Text = szRetJedn;
                }

                // This runs after both the error and the success branch, so the form closes with
                // Cancel even after an error message.
                DialogResult = DialogResult.Cancel;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);

                MessageBoxButtons buttons1 = MessageBoxButtons.YesNo;
                // In this handler the connection message asks Yes/No, and Yes closes the form.
                DialogResult result = MessageBox.Show("Není signál. Nelze zpracovat požadavek. Chcete program ukončit?", "CHYBA SPOJENÍ", buttons1, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
                if (result == DialogResult.Yes)
                {
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Načtení záznamu přehledu.
        /// </summary>
        private void butZbyva_Click(object sender, EventArgs e)
        {
            try
            {
                // Created before the call so that Close can run on both the success and the error
                // path.
                FormInfo objFormInfo = new FormInfo(31);
                int ret = 999;
                string szRetZbozi = "", szRetNazev = "", szRetEAN = "", szRetJedn = "", szRetSarze = "", szKod = "";
                int nTypRady = 0, nExpirace = 0, pllo = 0, nTypScanu = 0;

                System.Data.DataSet ds = null;
                // This is the only call in the form whose returned DataSet is used. It passes
                // szDoklad with argument values 5 and 1, and the rows are handed to FormInfo on
                // success.
                ds = this.eanKusWS.WebServicesEAN.BHT_Kont_Vyd4_EAN(this.nIDUser, this.nIDBht, this.m_nIDTask, this.m_szDoklad, 0, 5, 1, "", this.m_nIDCteckaVydejKont, "", ref szKod, ref szRetZbozi, ref szRetNazev, ref szRetEAN, ref szRetJedn, ref nTypRady, ref nExpirace, ref szRetSarze, ref pllo, ref nTypScanu, ref ret);

                if (ret != 0)
                {
                    _scanner.ErrorBeep();
                    System.Windows.Forms.MessageBox.Show(this.cisChyba.GetErrText(ret));
                }
                else
                {
                    objFormInfo.dsCteckaVydej = ds;
                    objFormInfo.ShowDialog();
                }
                objFormInfo.Close();
                this.txtZbozi.Focus();

            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);

                MessageBoxButtons buttons1 = MessageBoxButtons.OK;
                DialogResult result = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", buttons1, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);

            }
        }

        /// <summary>
        /// Registrace eventů při načteni kodu a zobrazeni formulare
        /// </summary>
        void RegisterEventScanner()
        {
            // Adds one more handler on each call. Repeated calls without UnRegisterEventScanner
            // would process each scan more than once.
            this._scanner.Done += new ActionReadScannerCodeHandler(_scanner_Done);
        }

        /// <summary>
        /// Odregistrace eventů
        /// </summary>
        void UnRegisterEventScanner()
        {
            // Removing with a new delegate works because delegates for the same target and method
            // compare equal, so one matching subscription is removed.
            this._scanner.Done -= new ActionReadScannerCodeHandler(_scanner_Done);
        }

        private void FrmKontVydEANHrBeldevik_Closed(object sender, EventArgs e)
        {
            // The bar is disabled before the handler is detached.
            if (_scanner.IsOpenBar()) _scanner.DisableBar();
            this.UnRegisterEventScanner();
        }

        private void FrmKontVydEANHrBeldevik_KeyPress(object sender, KeyPressEventArgs e)
        {
            char pressedChar = e.KeyChar;
            // Enter in the goods field sends the typed text down the same path as a scan. When
            // sender is not a text box, textBox is null and nothing is sent.
            if (pressedChar == (char)13)
            {
                var textBox = sender as TextBox;
                if (textBox == this.txtZbozi)
                {
                    e.Handled = true;

                    this.SendKod(this.txtZbozi.Text);
                }
            }
        }

        private void txtPocet_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter passes through so the Enter handling can see it. Only digits and '.' are
            // allowed otherwise, so more than one dot can be typed. Every other character,
            // backspace included, is marked handled and dropped.
            if (e.KeyChar != (char)13)
            {
                if (!(Char.IsDigit(e.KeyChar) || e.KeyChar == '.'))
                {
                    e.Handled = true;
                }
            }
        }
        #endregion
        #endregion
    }
}
