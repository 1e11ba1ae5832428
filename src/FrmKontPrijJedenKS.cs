/*
 * Runs a handheld-terminal screen for checking a receipt piece by piece. The user scans a pallet,
 * then goods codes, and each goods code is looked up and booked through BHT_Kont_Prij2_EAN_V2 on
 * the EAN web service. Scanner reads arrive through the Done event and go to SendKod, which uses
 * the focused text box to decide whether a code is a pallet or goods; Enter in txtZbozi runs the
 * same goods path for typed codes. Every server call uses one long signature with an integer mode
 * and an nErr result, and most callers show a nonzero nErr as text from cisChyba. Fields carry
 * state between calls: the pallet code, the receipt-line ID returned by the lookup and the batch
 * values from FrmParametr. While a child dialog that shares the scanner is open, this form's scan
 * handler is removed and re-added afterwards.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using System.Data;
using DevTerminal.Library;
using CallWebServicesProject;
using Scanner.InterfaceDevice;

namespace TalteFen
{
    /// <summary>
    /// nIDUser, nIDBht and nIDTask fill the first three arguments of every BHT_Kont_Prij2_EAN_V2
    /// call, so they must be set before Load makes its first call. The integer in the twelfth
    /// argument selects the mode: the Load call passes 20, pallet scans 2, goods lookups 1,
    /// bookings 3, and the buttons pass 15, 11, 4, 9 and 5.
    /// </summary>
    public class FrmKontPrijJedenKS : System.Windows.Forms.Form
    {
        /// <summary>
        /// UlozPoZadaniPoctuKusu uses this as the starting units count. It is also the count the
        /// typed package number must equal when _SberSeriovychCisel is set.
        /// </summary>
        private double m_nPocetScanKusu = 0;

        /// <summary>
        /// Batch text and type code that SberSarze copies back from FrmParametr. Both go into the
        /// mode 3 booking call, m_nSarze as a string, so 0 is sent as "0". A pallet scan resets
        /// both; ClearForm resets only m_nSarze, so m_szSarze keeps its last value until the next
        /// pallet scan or FrmParametr run.
        /// </summary>
        public string m_szSarze;
        public int m_nSarze;
        /// <summary>
        /// Pallet code from the last pallet scan. The goods lookup sends this field, while the
        /// booking calls send txtPaleta.Text. ClearForm empties it, and a successful
        /// UlozPoZadaniPoctuKusu does too.
        /// </summary>
        public string m_szPaleta;

        public string m_szCislo;

        private string m_szHeslo;
        private string m_szUser;
        private int m_nIDUser;
        private int m_nIDBht;
        private int m_nIDTask;
        private int m_nTyp;
        private string m_szSluzba;
        private string m_szIPAdresa;

        public int m_lVratka;
        /// <summary>
        /// Receipt-line ID returned by the goods lookup (nRetIDCteckaPrijemKont). It is passed to
        /// the retry after nErr 3, to FrmParametrDataSet and to every mode 3 booking. A pallet scan
        /// and a successful UlozPoZadaniPoctuKusu reset it to 0, and 0 there selects the validated
        /// units-parsing branch.
        /// </summary>
        private int m_IDCteckaPrijemKont = 0;
        /// <summary>
        /// Dataset returned by the goods lookup. When it has at least one table, FrmParametrDataSet
        /// is opened with it before the item is booked. It is overwritten on every lookup,
        /// including the retry after nErr 3.
        /// </summary>
        private System.Data.DataSet _dsParametry = null;
        /// <summary>
        /// Packaging list loaded once in Load (mode 20). Its first table backs cbCisBaleni, with
        /// szNazev shown and lIDCisBaleni used as the value sent as idCisBaleni.
        /// </summary>
        DataSet dsBaleni = null;

        private System.Globalization.CultureInfo m_CultureInfo;

        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.ComboBox cbCisBaleni;
        private System.Windows.Forms.Button butKrokZpet;
        private System.Windows.Forms.Button butSeznam;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.TextBox txtPaleta;
        private System.Windows.Forms.TextBox txtZbozi;
        private System.Windows.Forms.TextBox txtNazev;
        private System.Windows.Forms.TextBox txtCislo;
        private System.Windows.Forms.TextBox txtPocetBaleni;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtPocetJednotek;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button butUkoncit;
        private System.Windows.Forms.Button butPrerusit;
        private System.Windows.Forms.Button butJiny;
        private System.Windows.Forms.Button butStorno;
        private System.Windows.Forms.Label lblJednBal;
        private System.Windows.Forms.Label lblJedn;
        private System.Windows.Forms.Button btnNovyObal;

        public string szSluzba
        {
            set
            {
                m_szSluzba = value;
            }
            get
            {
                return m_szSluzba;
            }
        }

        public string szUser
        {
            set
            {
                m_szUser = value;
            }
            get
            {
                return m_szUser;
            }
        }

        public int nIDUser
        {
            set
            {
                m_nIDUser = value;
            }
            get
            {
                return m_nIDUser;
            }
        }

        public int nIDBht
        {
            set
            {
                m_nIDBht = value;
            }
            get
            {
                return m_nIDBht;
            }
        }

        public int nTyp
        {
            set
            {
                m_nTyp = value;
            }
            get
            {
                return m_nTyp;
            }
        }

        public string szIPAdresa
        {
            set
            {
                m_szIPAdresa = value;
            }
            get
            {
                return m_szIPAdresa;
            }
        }

        public string szHeslo
        {
            set
            {
                m_szHeslo = value;
            }
            get
            {
                return m_szHeslo;
            }
        }

        public int nIDTask
        {
            set
            {
                m_nIDTask = value;
            }
            get
            {
                return m_nIDTask;
            }
        }

        /// <summary>
        /// Created in the constructor and used only to turn a nonzero nErr from the web service
        /// into message text via GetErrText.
        /// </summary>
        private DevTerminal.Library.CisChyba m_cisChyba;

        public DevTerminal.Library.CisChyba cisChyba
        {
            get
            {
                return m_cisChyba;
            }
        }



        /// <summary>
        /// Reads and writes lblInfo directly, so a value set before Load is visible at once and is
        /// later overwritten by szRetBuf from the next server call.
        /// </summary>
        public string szInfo
        {
            set
            {
                lblInfo.Text = value;
            }
            get
            {
                return lblInfo.Text;
            }
        }

        public System.Globalization.CultureInfo CultureInfo
        {
            set
            {
                m_CultureInfo = value;
            }
            get
            {
                return m_CultureInfo;
            }
        }

        public System.Data.DataSet m_dsCisSkoda;
        private CallWebServicesProject.EANKusWebService eanKusWS;
        private CallWebServicesProject.TerminalWebService terminalWS;
        private bool _bZboziIsScan = false;

        /// <summary>
        /// Shared scanner device. This form subscribes to its Done event in the constructor. The
        /// child forms FrmParametr and FrmParametrDataSet get the same instance, so the
        /// subscription is dropped around their ShowDialog calls.
        /// </summary>
        private Scanner.InterfaceDevice.IScanner _scanner;
        /// <summary>
        /// Decides the branch in UlozPoZadaniPoctuKusu when a receipt line is open: if true, the
        /// typed package count must equal m_nPocetScanKusu; if false, the units field is parsed.
        /// ClearForm sets it back to false.
        /// </summary>
        bool _SberSeriovychCisel = false;

        /// <summary>
        /// The scanner handler is attached before InitializeComponent creates the controls, and it
        /// is only removed again in the Closed handler. cisChyba must exist before any server
        /// result is shown, so it is created here rather than in Load.
        /// </summary>
        public FrmKontPrijJedenKS(Scanner.InterfaceDevice.IScanner scanner, CallWebServicesProject.EANKusWebService eanKusWebService,
                                  CallWebServicesProject.TerminalWebService terminalWebService)
        {
            m_nIDTask = 0;
            m_szPaleta = "";
            m_szSarze = "";
            m_szCislo = "";
            _scanner = scanner;
            RegisterEventScanner();
            eanKusWS = eanKusWebService;
            terminalWS = terminalWebService;
            m_cisChyba = new CisChyba();
            InitializeComponent();
        }
        /// <summary>
        /// Fits the form to the screen and makes sure the scanner bar is on. It then loads the
        /// packaging list into cbCisBaleni with a mode 20 call that sends no goods or pallet data.
        /// Focus ends on txtPaleta, so the first scan takes the pallet branch of SendKod.
        /// </summary>
        private void FrmKontPrijJedenKS_Load(object sender, System.EventArgs e)
        {
            int nErr = 0;
            string szRetBuf = "", szRetBuf1 = "", szRetBuf2 = "", szRetBuf3 = "", szRetBuf4 = "";
            int nRetIDTask = 0;
            double fRetMnozstvi = 0;
            string szRetSarze = "";
            double fRetMnozstviVBaleni = 0;
            int nRetIDCisBaleni = 0, nRetIDCteckaPrijemKont = 0, nRetIDPaletaPol = 0;

            try
            {
                NastavVelikostFormulare();
                bool bActiveBar = _scanner.IsOpenBar();
                if (bActiveBar == false)
                    _scanner.EnableBar();


                txtPocetBaleni.Text = "";

                m_szPaleta = "";

                // Only the returned DataSet and nErr are used; the ref buffers are filled but
                // ignored here. The task argument is m_nIDTask, which is still 0 unless nIDTask
                // was set before Load.
                dsBaleni = eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask, "",
                                                  0, 0, "", "", "", "", 0,
                                                  20, 1, 0, "", 0,
                                                  ref szRetBuf, ref szRetBuf1, ref szRetBuf2, ref szRetBuf3, ref nRetIDTask, ref szRetBuf4, ref fRetMnozstvi, ref szRetSarze, ref fRetMnozstviVBaleni,
                                                  ref nRetIDPaletaPol, ref nRetIDCisBaleni, ref nRetIDCteckaPrijemKont, ref nErr);
                if (nErr != 0)
                {
                    MessageBox.Show(cisChyba.GetErrText(nErr));
                    ClearForm();
                    txtPaleta.Focus();
                }
                else
                {
                    // DataSource is set before DisplayMember and ValueMember. A null result leaves
                    // the combo empty, and the later Convert.ToInt32 of a null SelectedValue then
                    // yields 0 as idCisBaleni.
                    if (dsBaleni != null)
                    {
                        cbCisBaleni.DataSource = dsBaleni.Tables[0].DefaultView;
                        cbCisBaleni.DisplayMember = "szNazev";
                        cbCisBaleni.ValueMember = "lIDCisBaleni";
                    }
                }
                txtPaleta.Focus();
            }
            catch (System.Exception ex)
            {
                // Any exception, including a network failure inside the web call, shows its own
                // message first and then a fixed "no signal" warning. The form stays open with
                // whatever state it had.
                MessageBox.Show(ex.Message);
                MessageBoxButtons myButtons = MessageBoxButtons.OK;
                System.Windows.Forms.DialogResult myResult = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", myButtons,
                                           MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }
        }

        /// <summary>
        /// Switches the form to full screen and then takes 20 pixels off whatever height that
        /// produced. For example, a 320-high form becomes 300 high.
        /// </summary>
        private void NastavVelikostFormulare()
        {
            NERO.WindowsCE.Interop.FullScreen.StartFullScreen(this);
            System.Drawing.Size siz = new Size(this.Size.Width, this.Size.Height - 20);
            this.Size = siz;
        }

        /// <summary>
        /// Resets the goods-side fields and flags for the next item but keeps txtPaleta.Text,
        /// m_IDCteckaPrijemKont and m_szSarze. Callers that want a new pallet also clear
        /// txtPaleta.Text themselves, as butStorno and btnNovyObal do.
        /// </summary>
        private void ClearForm()
        {
            txtZbozi.Text = "";
            txtPocetBaleni.Text = "";
            txtPocetJednotek.Text = "";
            txtCislo.Text = "";
            txtNazev.Text = "";
            lblJedn.Text = "";
            lblJednBal.Text = "";
            m_szPaleta = "";
            m_nSarze = 0;
            _bZboziIsScan = false;
            _SberSeriovychCisel = false;
            txtPaleta.Focus();
        }

        /// <summary>
        /// Pairs with UnRegisterEventScanner. Removing a new delegate instance works because
        /// delegates compare equal when they point to the same method on the same object. Calling
        /// Register twice without Unregister would make SendKod run twice per scan.
        /// </summary>
        private void RegisterEventScanner()
        {
            _scanner.Done += new ActionReadScannerCodeHandler(_scanner_Done);
        }

        private void UnRegisterEventScanner()
        {
            _scanner.Done -= new ActionReadScannerCodeHandler(_scanner_Done);
        }

        /// <summary>
        /// Zboží s expirací (200) nebo se šarží (300): FrmParametr ji načte a příjem (režim 3) ji
        /// pošle v m_szSarze a m_nSarze.
        /// </summary>
        private void SberSarze(int nTypSkenu)
        {
            if (nTypSkenu != 200 && nTypSkenu != 300)
                return;
            // The handler is removed before FrmParametr opens so that scans read while the dialog
            // is up go only to that dialog, not also to SendKod here. It is re-added right after
            // ShowDialog returns.
            UnRegisterEventScanner();
            FrmParametr frmParametr = new FrmParametr(_scanner, eanKusWS, terminalWS);
            frmParametr.nIDUser = nIDUser;
            frmParametr.nIDBht = nIDBht;
            frmParametr.nIDTask = m_nIDTask;
            frmParametr.szInfo = lblInfo.Text;
            frmParametr.nSarze = nTypSkenu;
            frmParametr.szCarKod = txtZbozi.Text;
            frmParametr.szPaleta = txtPaleta.Text;
            frmParametr.szCislo = txtCislo.Text;
            frmParametr.ShowDialog();
            RegisterEventScanner();
            // The values are read back whatever result the dialog closed with. nSarze is passed in
            // as nTypSkenu (200 or 300) and copied back from the dialog into m_nSarze.
            m_szSarze = frmParametr.szSarze;
            m_nSarze = frmParametr.nSarze;
        }

        /// <summary>
        /// Turns the bar off only if it is open, then drops the scan handler, so a later scan no
        /// longer reaches this disposed form.
        /// </summary>
        private void FrmKontPrijJedenKS_Closed(object sender, System.EventArgs e)
        {
            if (_scanner.IsOpenBar()) _scanner.DisableBar();
            UnRegisterEventScanner();
        }

        /// <summary>
        /// Turns the bar off while a code is processed, so no new read arrives during the web calls
        /// and dialogs in SendKod. The finally block turns it back on even after an exception.
        /// </summary>
        private void _scanner_Done(object sender, ActionReadScannerCodeEventArgs e)
        {
            _scanner.DisableBar();
            try
            {
                SendKod(e.ScannerCode);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Zachycena chyba: " + ex.Message, "!!! tmrRead_Tick !!!");
            }
            finally
            {
                _scanner.EnableBar();
            }
        }

        /// <summary>
        /// Routes a scanned code by focus. If txtPaleta is focused, the code is a pallet. If
        /// txtZbozi is focused and a pallet is set, the code is goods: it is looked up, any
        /// parameter and batch dialogs are shown, and one piece is booked at once with quantities 1
        /// and 1. Any other focus clears the form and asks for a pallet scan.
        /// </summary>
        private void SendKod(string kod)
        {
            double nMnozstvi = 1;
            double nMnozstviVBaleni = 1;
            int nErr = 999;
            string szRetBuf = "", szRetBuf1 = "", szRetBuf2 = "", szRetBuf3 = "", szRetBuf4 = "";
            int nRetIDTask = 0;
            double fRetMnozstvi = 0;
            string szRetSarze = "";
            double fRetMnozstviVBaleni = 0;
            int nRetIDCisBaleni = 0, nRetIDCteckaPrijemKont = 0, nRetIDPaletaPol = 0;
            try
            {
                // A new pallet starts a fresh receipt context. The line ID and batch values from
                // the previous pallet are cleared before the mode 2 call.
                if (txtPaleta.Focused)
                {
                    _bZboziIsScan = false;
                    m_IDCteckaPrijemKont = 0;
                    m_nSarze = 0;
                    m_szSarze = "";

                    txtPaleta.Text = m_szPaleta = kod;
                    // Convert.ToInt32 of a null SelectedValue gives 0, so an empty or unbound
                    // combo sends 0 as the packaging ID.
                    int idCisBaleni = System.Convert.ToInt32(cbCisBaleni.SelectedValue);

                    eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask, "",
                 0, 0, "", m_szPaleta, "", "", 0,
                 2, 1, 0, "", idCisBaleni,
                 ref szRetBuf, ref szRetBuf1, ref szRetBuf2, ref szRetBuf3, ref nRetIDTask, ref szRetBuf4, ref fRetMnozstvi, ref szRetSarze, ref fRetMnozstviVBaleni,
                 ref nRetIDPaletaPol, ref nRetIDCisBaleni, ref nRetIDCteckaPrijemKont, ref nErr);

                    lblInfo.Text = szRetBuf;

                    txtZbozi.Text = "";
                    txtCislo.Text = "";
                    txtNazev.Text = "";
                    txtPocetBaleni.Text = "";
                    txtPocetJednotek.Text = "";
                    lblJednBal.Text = "";
                    lblJedn.Text = "";

                    //vyhľadaj identifikátor baleného výrobku v ComboBoxu a nastav jeho zobrazenie
                    cbCisBaleni.SelectedValue = nRetIDCisBaleni;

                    // Setting SelectedValue just above can raise cbCisBaleni_SelectedIndexChanged,
                    // which moves focus to txtZbozi. An error must therefore put focus back on
                    // txtPaleta explicitly, and it also empties txtPaleta so the next scan is
                    // taken as a pallet again.
                    if (nErr != 0)
                    {
                        MessageBox.Show(cisChyba.GetErrText(nErr));
                        ClearForm();
                        txtPaleta.Text = string.Empty;
                        txtPaleta.Focus();
                    }
                    else
                    {
                        txtZbozi.Focus();
                    }

                    // This runs whether or not the pallet call failed. The packaging combo stays
                    // locked until butStorno or btnNovyObal re-enables it.
                    txtZbozi.Enabled = true;
                    cbCisBaleni.Enabled = false;
                }
                else if (txtZbozi.Focused && !string.IsNullOrEmpty(txtPaleta.Text))
                {
                    // Keeps only characters that JeCislo accepts: letters, digits and the listed
                    // punctuation. For example, the scanned "AB-12\r" becomes "AB-12", because the
                    // carriage return is dropped.
                    string newKod = "";

                    foreach (Char c in kod)
                    {
                        if (JeCislo(c.ToString())) newKod += c;
                    }

                    txtZbozi.Text = newKod;

                    // Lookup with mode 1 and 1 in the next slot. It returns the parameter dataset
                    // and fills szRetBuf1 (number), szRetBuf3 (name), szRetBuf4 and szRetSarze
                    // (unit labels), nRetIDTask (later passed to SberSarze) and the receipt-line
                    // and packaging IDs.
                    _dsParametry = eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask, txtZbozi.Text, 0, 0, "",
                                                                             m_szPaleta, "", txtCislo.Text, 0, 1, 1, 0, "", 0,
                                                                             ref szRetBuf, ref szRetBuf1, ref szRetBuf2, ref szRetBuf3, ref nRetIDTask, ref szRetBuf4,
                                                                             ref fRetMnozstvi, ref szRetSarze, ref fRetMnozstviVBaleni, ref nRetIDPaletaPol,
                                                                             ref nRetIDCisBaleni, ref nRetIDCteckaPrijemKont, ref nErr);

                    lblInfo.Text = szRetBuf;
                    DialogResult pressBtn = DialogResult.Abort;
                    if (nErr != 0)
                    {
                        // nErr 3 is the only error that offers to continue. Yes repeats the lookup
                        // with 2 in the slot after the mode and with the current
                        // m_IDCteckaPrijemKont. Any other error empties txtZbozi and waits for the
                        // next goods scan.
                        if (nErr == 3)
                        {
                            MessageBoxButtons YesNoMyButtons = MessageBoxButtons.YesNo;
                            pressBtn = MessageBox.Show(cisChyba.GetErrText(nErr), "Kontrola příjmu", YesNoMyButtons, MessageBoxIcon.Exclamation,
                                                        MessageBoxDefaultButton.Button2);
                            if (pressBtn == DialogResult.Yes)
                            {
                                // The retry overwrites nErr. If it fails, the form is cleared, but
                                // the line ID and packaging are still copied below. The test after
                                // this block checks the retry's nErr.
                                _dsParametry = eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask, txtZbozi.Text, 0, 0, "",
                                                                                             m_szPaleta, "", txtCislo.Text, 0, 1, 2, m_IDCteckaPrijemKont, "", 0,
                                                                                             ref szRetBuf, ref szRetBuf1, ref szRetBuf2, ref szRetBuf3, ref nRetIDTask, ref szRetBuf4,
                                                                                             ref fRetMnozstvi, ref szRetSarze, ref fRetMnozstviVBaleni, ref nRetIDPaletaPol,
                                                                                             ref nRetIDCisBaleni, ref nRetIDCteckaPrijemKont, ref nErr);
                                if (nErr != 0)
                                {
                                    MessageBox.Show(cisChyba.GetErrText(nErr));
                                    ClearForm();
                                    txtPaleta.Focus();
                                }

                                m_IDCteckaPrijemKont = nRetIDCteckaPrijemKont;
                                cbCisBaleni.SelectedValue = nRetIDCisBaleni;
                            }
                        }
                        else
                        {
                            MessageBox.Show(cisChyba.GetErrText(nErr));
                            txtZbozi.Text = "";
                            txtZbozi.Focus();
                            cbCisBaleni.Enabled = false;
                        }
                    }

                    // Proceeds when the first lookup succeeded, or when the user answered Yes to
                    // nErr 3 and the retry also returned 3. A retry that returned 0 does not pass
                    // this test.
                    if ((nErr == 0) || ((nErr == 3) && (pressBtn == DialogResult.Yes)))
                    {
                        m_IDCteckaPrijemKont = nRetIDCteckaPrijemKont;
                        txtCislo.Text = szRetBuf1;
                        txtNazev.Text = szRetBuf3;
                        lblJedn.Text = szRetBuf4;
                        lblJednBal.Text = szRetSarze;
                        // The box fields are preset to 1 for display only. The booking call below
                        // sends the local nMnozstvi and nMnozstviVBaleni, which are also 1.
                        txtPocetBaleni.Text = 1.ToString();
                        txtPocetJednotek.Text = 1.ToString();
                        int idCisBaleni = System.Convert.ToInt32(cbCisBaleni.SelectedValue);


                        // Only a dataset with at least one table opens FrmParametrDataSet. The
                        // scanner handler is removed for its duration, and the dialog result only
                        // decides where focus goes.
                        if (_dsParametry != null && _dsParametry.Tables.Count > 0)
                        {
                            UnRegisterEventScanner();
                            FrmParametrDataSet paramDataset = new FrmParametrDataSet(_scanner, eanKusWS, terminalWS);
                            paramDataset.nIDUser = nIDUser;
                            paramDataset.nTyp = this.nTyp;
                            paramDataset.nIDBht = nIDBht;
                            paramDataset.nIDTask = m_nIDTask;
                            paramDataset.ParametrDataset = _dsParametry;
                            paramDataset.IDCteckaPrijemKont = m_IDCteckaPrijemKont;
                            paramDataset.TypCallFrom = 1;
                            pressBtn = paramDataset.ShowDialog();
                            if (pressBtn == DialogResult.OK)
                            {
                                txtZbozi.Focus();
                            }
                            RegisterEventScanner();
                        }

                        // nRetIDTask from the lookup is used as the scan type. Only 200 or 300
                        // opens FrmParametr; any other value keeps the previous m_szSarze and
                        // m_nSarze.
                        SberSarze(nRetIDTask);

                        // Mode 3 books one piece. The packaging ID comes from idCisBaleni, which
                        // was read before the dialogs, and the receipt-line ID from
                        // m_IDCteckaPrijemKont. On success the form is cleared but the pallet is
                        // kept, ready for the next goods scan.
                        eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask, txtZbozi.Text, nMnozstvi, nMnozstviVBaleni, m_szSarze,
                        txtPaleta.Text, m_nSarze.ToString(), txtCislo.Text, 0, 3, 1, m_IDCteckaPrijemKont, "", idCisBaleni,
                        ref szRetBuf, ref szRetBuf1, ref szRetBuf2, ref szRetBuf3, ref nRetIDTask, ref szRetBuf4, ref fRetMnozstvi, ref szRetSarze,
                        ref fRetMnozstviVBaleni, ref nRetIDPaletaPol, ref nRetIDCisBaleni, ref nRetIDCteckaPrijemKont, ref nErr);
                        lblInfo.Text = szRetBuf;

                        if (nErr == 0)
                        {
                            ClearForm();
                            txtZbozi.Focus();
                        }
                    }
                }
                else
                {
                    // Reached when a scan arrives and txtPaleta is not focused, and either
                    // txtZbozi is not focused or no pallet is set. That includes focus on the
                    // count box or on a button.
                    ClearForm();
                    System.Windows.Forms.MessageBox.Show("Musíte naskenovat paletu.");
                    txtPaleta.Focus();
                }

            }
            catch (Exception myEx)
            {
                System.Windows.Forms.MessageBox.Show(myEx.Message);
                MessageBoxButtons myButtons = MessageBoxButtons.OK;
                System.Windows.Forms.DialogResult myResult = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", myButtons,
                                           MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }
        }

        /// <summary>
        /// Sends mode 15 with the typed counts. An empty box counts as 0 and a non-numeric one
        /// aborts with a message. On success the goods fields are emptied and the button hides
        /// itself again.
        /// </summary>
        private void butKrokZpet_Click(object sender, System.EventArgs e)
        {
            double nMnozstvi = 0, nMnozstviVBaleni = 0;
            try
            {
                if (!string.IsNullOrEmpty(txtPocetBaleni.Text))
                    try
                    {
                        // IsDouble lets through only digits and '.'. Double.Parse then uses the
                        // current culture, so whether "1.5" parses depends on that culture; a
                        // parse failure lands in the catch and shows the same message.
                        if (IsDouble(txtPocetBaleni.Text))
                        {
                            nMnozstvi = Double.Parse(txtPocetBaleni.Text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture.NumberFormat);
                        }
                        else
                        {
                            MessageBox.Show("Musíte zadat správně počet.");
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        System.Windows.Forms.MessageBox.Show("Musíte zadat správně počet.");
                        return;
                    }

                if (!string.IsNullOrEmpty(txtPocetJednotek.Text))
                    try
                    {
                        if (IsDouble(txtPocetJednotek.Text))
                        {
                            nMnozstviVBaleni = Double.Parse(txtPocetJednotek.Text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture.NumberFormat);
                        }
                        else
                        {
                            MessageBox.Show("Musíte zadat správně počet.");
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        System.Windows.Forms.MessageBox.Show("Musíte zadat správně počet.");
                        return;
                    }


                int nErr = 999;
                string szRetBuf = "", szRetBuf1 = "", szRetBuf2 = "", szRetBuf3 = "", szRetBuf4 = "";
                int nRetIDTask = 0;
                double fRetMnozstvi = 0;
                string szRetSarze = "";
                double fRetMnozstviVBaleni = 0;
                int nRetIDCteckaPrijemKont = 0, nRetIDCisBaleni = 0, nRetIDPaletaPol = 0;
                // The units value (txtPocetJednotek) is passed before the package value
                // (txtPocetBaleni). butUkoncit and UlozPoZadaniPoctuKusu use the same order.
                eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask, txtZbozi.Text, nMnozstviVBaleni, nMnozstvi, "",
                                                          "", "", "", 0, 15, 0, 0, "", 0,
                                                          ref szRetBuf, ref szRetBuf1, ref szRetBuf2, ref szRetBuf3, ref nRetIDTask, ref szRetBuf4, ref fRetMnozstvi, ref szRetSarze, ref fRetMnozstviVBaleni,
                                                          ref nRetIDPaletaPol, ref nRetIDCisBaleni, ref nRetIDCteckaPrijemKont, ref nErr);
                lblInfo.Text = szRetBuf;
                if (nErr != 0)
                {
                    MessageBox.Show(cisChyba.GetErrText(nErr));
                }
                else
                {
                    txtZbozi.Text = "";
                    txtCislo.Text = "";
                    txtNazev.Text = "";
                    txtPocetBaleni.Text = "";
                    txtPocetJednotek.Text = "";
                    lblJednBal.Text = "";
                    lblJedn.Text = "";
                    butKrokZpet.Visible = false;
                }
                txtZbozi.Focus();
            }
            catch (Exception myEx)
            {
                MessageBox.Show(myEx.Message);
                MessageBoxButtons myButtons = MessageBoxButtons.OK;
                System.Windows.Forms.DialogResult myResult = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", myButtons,
                                           MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }
        }

        /// <summary>
        /// Fetches the list for the current pallet and goods with mode 11. The goods code is sent
        /// in both the code and the batch slots. The list is shown in FormInfo(33) only when nErr
        /// is 0.
        /// </summary>
        private void butSeznam_Click(object sender, System.EventArgs e)
        {
            FormInfo formSeznam;
            try
            {
                formSeznam = new FormInfo(33);

                int nErr = 999;
                string szRetBuf = "", szRetBuf1 = "", szRetBuf2 = "", szRetBuf3 = "", szRetBuf4 = "";
                int nRetIDTask = 0;
                double fRetMnozstvi = 0;
                string szRetSarze = "";
                double fRetMnozstviVBaleni = 0;
                int nRetIDCteckaPrijemKont = 0, nRetIDCisBaleni = 0, nRetIDPaletaPol = 0;
                DataSet dsCteckaExped = null;
                dsCteckaExped = eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask, txtZbozi.Text, 0, 0, 
                                                          txtZbozi.Text, txtPaleta.Text, "", txtCislo.Text, 0,
                                                          11, 1, 0, "", 0,
                                                          ref szRetBuf, ref szRetBuf1, ref szRetBuf2, ref szRetBuf3,
                                                          ref nRetIDTask, ref szRetBuf4, ref fRetMnozstvi, ref szRetSarze, ref fRetMnozstviVBaleni,
                                                          ref nRetIDPaletaPol, ref nRetIDCisBaleni, ref nRetIDCteckaPrijemKont, ref nErr);
                if (nErr != 0)
                {
                    MessageBox.Show(cisChyba.GetErrText(nErr));
                }
                else
                {
                    formSeznam.dsCteckaVydej = dsCteckaExped;                    
                    formSeznam.ShowDialog();
                }
             }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                MessageBoxButtons myButtons = MessageBoxButtons.OK;
                System.Windows.Forms.DialogResult myResult = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", myButtons,
                                           MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }

        }

        /// <summary>
        /// Finishes the task after a Yes confirmation. The typed counts go with mode 4, and nErr 96
        /// asks a second question and, on Yes, sends mode 9. Only nErr 0 sets DialogResult to OK,
        /// which closes the form when it was opened with ShowDialog.
        /// </summary>
        private void butUkoncit_Click(object sender, System.EventArgs e)
        {
            double nMnozstvi = 0, nMnozstviVBaleni = 0;
            try
            {
                if (!string.IsNullOrEmpty(txtPocetBaleni.Text))
                    try
                    {
                        if (IsDouble(txtPocetBaleni.Text))
                        {
                            nMnozstvi = Double.Parse(txtPocetBaleni.Text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture.NumberFormat);
                        }
                        else
                        {
                            MessageBox.Show("Musíte zadat správně počet.");
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        System.Windows.Forms.MessageBox.Show("Musíte zadat správně počet.");
                        return;
                    }

                if (!string.IsNullOrEmpty(txtPocetJednotek.Text))
                    try
                    {
                        if (IsDouble(txtPocetJednotek.Text))
                        {
                            nMnozstviVBaleni = Double.Parse(txtPocetJednotek.Text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture.NumberFormat);
                        }
                        else
                        {
                            MessageBox.Show("Musíte zadat správně počet.");
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        System.Windows.Forms.MessageBox.Show("Musíte zadat správně počet.");
                        return;
                    }

                int nErr = 999;
                string szRetBuf = "", szRetBuf1 = "", szRetBuf2 = "", szRetBuf3 = "", szRetBuf4 = "";
                int nRetIDTask = 0;
                double fRetMnozstvi = 0;
                string szRetSarze = "";
                double fRetMnozstviVBaleni = 0;
                int nRetIDCteckaPrijemKont = 0, nRetIDCisBaleni = 0, nRetIDPaletaPol = 0;
                MessageBoxButtons YesNoMyButtons = MessageBoxButtons.YesNo;
                if (MessageBox.Show("Opravdu uložit data?", "Uložit", YesNoMyButtons, MessageBoxIcon.Exclamation,
                         MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask, txtZbozi.Text, nMnozstviVBaleni, nMnozstvi, "",
                                                                  "", "", "", 0, 4, 3, 0, "", 0,
                                                                  ref szRetBuf, ref szRetBuf1, ref szRetBuf2, ref szRetBuf3, ref nRetIDTask, ref szRetBuf4,
                                                                  ref fRetMnozstvi, ref szRetSarze, ref fRetMnozstviVBaleni, ref nRetIDPaletaPol,
                                                                  ref nRetIDCisBaleni, ref nRetIDCteckaPrijemKont, ref nErr);
                    lblInfo.Text = szRetBuf;

                    // nErr 96 is not shown as an error. Its text becomes a Yes/No question, and No
                    // simply returns focus to txtZbozi without another call.
                    if (nErr == 96)
                    {
                        YesNoMyButtons = MessageBoxButtons.YesNo;
                        if (MessageBox.Show(cisChyba.GetErrText(nErr), "Uložit", YesNoMyButtons, MessageBoxIcon.Exclamation,
                         MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                        {
                            eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask, "", 0, 0, "",
                            "", "", "", 0, 9, 3, 0, "", 0,
                            ref szRetBuf, ref szRetBuf1, ref szRetBuf2, ref szRetBuf3, ref nRetIDTask, ref szRetBuf4, ref fRetMnozstvi, ref szRetSarze,
                            ref fRetMnozstviVBaleni, ref nRetIDPaletaPol, ref nRetIDCisBaleni, ref nRetIDCteckaPrijemKont, ref nErr);

                            lblInfo.Text = szRetBuf;

                            if (nErr == 0) DialogResult = DialogResult.OK;
                            else
                            {
                                MessageBox.Show(cisChyba.GetErrText(nErr));
                                txtZbozi.Focus();
                            }
                        }
                        else txtZbozi.Focus();
                    }
                    else
                    {
                        if (nErr == 0) DialogResult = DialogResult.OK;
                        else
                        {
                            MessageBox.Show(cisChyba.GetErrText(nErr));
                            txtZbozi.Focus();
                        }
                    }

                }
                else txtZbozi.Focus();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                MessageBoxButtons myButtons = MessageBoxButtons.OK;
                System.Windows.Forms.DialogResult myResult = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", myButtons,
                                           MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }
        }

        /// <summary>
        /// Sends mode 5 with 2 in the next slot and closes with OK on nErr 0. Unlike the other
        /// handlers, a failed call offers to close the form.
        /// </summary>
        private void butPrerusit_Click(object sender, System.EventArgs e)
        {

            try
            {
                int nErr = 999;
                string szRetBuf = "", szRetBuf1 = "", szRetBuf2 = "", szRetBuf3 = "", szRetBuf4 = "";
                int nRetIDTask = 0;
                double fRetMnozstvi = 0;
                string szRetSarze = "";
                double fRetMnozstviVBaleni = 0;
                int nRetIDCteckaPrijemKont = 0, nRetIDCisBaleni = 0, nRetIDPaletaPol = 0;
                eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask, txtZbozi.Text, 0, 0, "",
                                                         "", "", "", 0, 5, 2, 0, "", 0,
                                                         ref szRetBuf, ref szRetBuf1, ref szRetBuf2, ref szRetBuf3, ref nRetIDTask, ref szRetBuf4, ref fRetMnozstvi, ref szRetSarze, ref fRetMnozstviVBaleni,
                                                         ref nRetIDPaletaPol, ref nRetIDCisBaleni, ref nRetIDCteckaPrijemKont, ref nErr);
                lblInfo.Text = szRetBuf;
                if (nErr == 0)
                {
                    DialogResult = DialogResult.OK;
                }
                else
                {
                    MessageBox.Show(cisChyba.GetErrText(nErr));
                    txtZbozi.Focus();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                MessageBoxButtons OkCancelButtons = MessageBoxButtons.YesNo;
                System.Windows.Forms.DialogResult myResult = MessageBox.Show("Není signál. Nelze zpracovat požadavek. Chcete program ukončit?", "CHYBA SPOJENÍ", OkCancelButtons,
                                           MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                if (myResult == DialogResult.Yes)
                {
                    Close();
                }
            }
        }

        /// <summary>
        /// Needs a number and a package count on screen. FormJiny gets the IDs and codes and
        /// returns fPocet, which is written into the read-only txtPocetJednotek. Cancel leaves the
        /// count unchanged.
        /// </summary>
        private void butJiny_Click(object sender, System.EventArgs e)
        {
            FormJiny form;
            try
            {
                if (txtCislo.Text.Length != 0 && txtPocetBaleni.Text.Length != 0)
                {
                    m_szCislo = txtCislo.Text;
                    form = new FormJiny(eanKusWS);

                    form.nIDUser = this.nIDUser;
                    form.nIDBht = this.nIDBht;
                    form.nIDTask = this.nIDTask;
                    form.szCislo = txtCislo.Text;
                    form.szCarKod = txtZbozi.Text;
                    form.szPaleta = txtPaleta.Text;

                    if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        string pocet = form.fPocet.ToString();
                        txtPocetJednotek.Text = pocet;
                        txtZbozi.Focus();
                    }
                    else butJiny.Focus();
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Není zadáno zboží!");
                    butJiny.Focus();
                }

            }
            catch (Exception myEx)
            {
                System.Windows.Forms.MessageBox.Show(myEx.Message);
                MessageBoxButtons myButtons = MessageBoxButtons.OK;
                System.Windows.Forms.DialogResult myResult = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", myButtons,
                                           MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }
        }

        /// <summary>
        /// Same steps as btnNovyObal: empties the goods fields and the pallet, focuses txtPaleta so
        /// the next scan is a pallet, and unlocks the packaging combo.
        /// </summary>
        private void butStorno_Click(object sender, System.EventArgs e)
        {
            ClearForm();
            txtPaleta.Text = string.Empty;
            txtPaleta.Focus();
            cbCisBaleni.Enabled = true;
        }

        /// <summary>
        /// The regex is one unanchored character class (letters, digits, underscore, backslash, +,
        /// -, space, dot, slash, %, parentheses, comma). For a one-character string it tests
        /// membership, so "A" gives true and "\r" false. For longer strings it is true if any
        /// character matches.
        /// </summary>
        public static bool JeCislo(string szRetezec)
        {
            System.Text.RegularExpressions.Regex rgxCislo;

            rgxCislo = new System.Text.RegularExpressions.Regex("[a-zA-Z_0-9\\\\+\\-\\ \\.\\/\\%\\(\\)\\,]");

            return rgxCislo.IsMatch(szRetezec);
        }

        /// <summary>
        /// Books the typed counts as mode 3 when Enter is pressed in txtPocetBaleni. It returns
        /// false on invalid input or a zero package count. A nonzero nErr only shows szRetBuf and
        /// still reaches the final return true; the caller ignores the result.
        /// </summary>
        private bool UlozPoZadaniPoctuKusu()
        {
            int nErr = 999;
            string szRetBuf = "", szRetBuf1 = "", szRetBuf2 = "", szRetBuf3 = "", szRetBuf4 = "";
            int nRetIDTask = 0;
            double fRetMnozstvi = 0;
            string szRetSarze = "";
            double fRetMnozstviVBaleni = 0;
            int nRetIDCteckaPrijemKont = 0, nRetIDCisBaleni = 0, nRetIDPaletaPol = 0;
            try
            {
                int idCisBaleni = System.Convert.ToInt32(cbCisBaleni.SelectedValue);
                double pocetBaleni = 0;
                // This default is replaced by the parsed units value in every branch except the
                // serial-number check.
                double pocetJednotek = m_nPocetScanKusu;

                try
                {
                    if (IsDouble(txtPocetBaleni.Text))
                    {
                        pocetBaleni = Double.Parse(txtPocetBaleni.Text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture.NumberFormat);
                    }
                    else
                    {
                        MessageBox.Show("Musíte zadat správně počet.");
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show("Musíte zadat správně počet.");
                    return false;
                }

                // With an open receipt line and no serial collection, the units text is parsed
                // without IsDouble, so bad input throws and is reported through the outer catch
                // with the "no signal" message.
                if (m_IDCteckaPrijemKont != 0)
                {
                    if (_SberSeriovychCisel == true)
                    {
                        // The typed package count must equal the scanned pieces. For example, 3
                        // typed against 2 scanned resets the box to "2" and returns false.
                        if (pocetBaleni != m_nPocetScanKusu)
                        {
                            System.Windows.Forms.MessageBox.Show("Počet kusů musí odpovídat naskenovaným kusům.");
                            txtPocetBaleni.Text = m_nPocetScanKusu.ToString();
                            txtPocetBaleni.Focus();
                            return false;
                        }
                    }
                    else {
                        pocetJednotek = Double.Parse(txtPocetJednotek.Text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture.NumberFormat);
                    }
                }
                else
                    try
                    {
                        if (IsDouble(txtPocetJednotek.Text))
                        {
                            pocetJednotek = Double.Parse(txtPocetJednotek.Text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture.NumberFormat);
                        }
                        else
                        {
                            MessageBox.Show("Musíte zadat správně počet.");
                            return false;
                        }
                    }
                    catch (Exception ex)
                    {
                        System.Windows.Forms.MessageBox.Show("Musíte zadat správně počet.");
                        return false;
                    }


                // A package count of 0 sends nothing and reselects the box for correction. For
                // example, typing "0" and Enter only selects the text.
                if (pocetBaleni != 0)
                {
                    eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask, txtZbozi.Text, pocetJednotek, pocetBaleni,
                    m_szSarze, txtPaleta.Text, m_nSarze.ToString(), txtCislo.Text, 0, 3, 1, m_IDCteckaPrijemKont, "", idCisBaleni,
                    ref szRetBuf, ref szRetBuf1, ref szRetBuf2, ref szRetBuf3, ref nRetIDTask, ref szRetBuf4, ref fRetMnozstvi, ref szRetSarze,
                    ref fRetMnozstviVBaleni, ref nRetIDPaletaPol, ref nRetIDCisBaleni, ref nRetIDCteckaPrijemKont, ref nErr);

                    lblInfo.Text = szRetBuf;

                    // After a successful booking the next step is a new pallet: m_szPaleta and the
                    // line ID are cleared, txtPocetBaleni is locked and focus goes to txtPaleta.
                    // txtPaleta.Text itself is not cleared.
                    if (nErr == 0)
                    {
                        m_szPaleta = "";
                        txtPocetBaleni.Enabled = false;
                        m_IDCteckaPrijemKont = 0;
                        txtPaleta.Focus();
                        return true;
                    }
                }
                else
                {
                    txtPocetBaleni.Focus();
                    txtPocetBaleni.SelectAll();
                    return false;
                }

                return true;

            }
            catch (Exception myEx)
            {
                MessageBox.Show(myEx.Message);
                MessageBoxButtons myButtons = MessageBoxButtons.OK;
                System.Windows.Forms.DialogResult myResult = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", myButtons,
                                           MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                return false;
            }
        }

        /// <summary>
        /// Enter in txtZbozi runs the goods lookup, dialogs and one-piece booking like the scanner
        /// path. Differences: the typed text is not filtered, a pallet is not required, and the
        /// packaging combo is locked when nRetIDPaletaPol is 1.
        /// </summary>
        private void txtZbozi_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            int nErr = 999;
            string szRetBuf = "", szRetBuf1 = "", szRetBuf2 = "", szRetBuf3 = "", szRetBuf4 = "";
            int nRetIDTask = 0;
            double fRetMnozstvi = 0;
            string szRetSarze = "";
            double fRetMnozstviVBaleni = 0;
            int nRetIDCteckaPrijemKont = 0, nRetIDCisBaleni = 0, nRetIDPaletaPol = 0;
            try
            {
                // Only Enter with non-empty text triggers the server calls; any other key types
                // normally. The Enter key is not marked handled.
                if ((e.KeyChar == '\r') && !string.IsNullOrEmpty(((TextBox)sender).Text))
                {
                    // The bar is off for the whole call chain and is turned back on in finally,
                    // even when the key leads to no booking.
                    _scanner.DisableBar();

                    double nMnozstvi = 1;
                    double nMnozstviVBaleni = 1;

                    _dsParametry = eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask, txtZbozi.Text, 0, 0, "",
                                                                             m_szPaleta, "", txtCislo.Text, 0, 1, 1, 0, "", 0,
                                                                             ref szRetBuf, ref szRetBuf1, ref szRetBuf2, ref szRetBuf3, ref nRetIDTask, ref szRetBuf4,
                                                                             ref fRetMnozstvi, ref szRetSarze, ref fRetMnozstviVBaleni, ref nRetIDPaletaPol,
                                                                             ref nRetIDCisBaleni, ref nRetIDCteckaPrijemKont, ref nErr);

                    lblInfo.Text = szRetBuf;
                    DialogResult pressBtn = DialogResult.Abort;
                    if (nErr != 0)
                    {
                        if (nErr == 3)
                        {
                            MessageBoxButtons YesNoMyButtons = MessageBoxButtons.YesNo;
                            pressBtn = MessageBox.Show(cisChyba.GetErrText(nErr), "Kontrola příjmu", YesNoMyButtons, MessageBoxIcon.Exclamation,
                                                       MessageBoxDefaultButton.Button2);
                            if (pressBtn == DialogResult.Yes)
                            {
                                _dsParametry = eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask, txtZbozi.Text, 0, 0, "",
                                                                                             m_szPaleta, "", txtCislo.Text, 0, 1, 2, m_IDCteckaPrijemKont, "", 0,
                                                                                             ref szRetBuf, ref szRetBuf1, ref szRetBuf2, ref szRetBuf3, ref nRetIDTask, ref szRetBuf4,
                                                                                             ref fRetMnozstvi, ref szRetSarze, ref fRetMnozstviVBaleni, ref nRetIDPaletaPol,
                                                                                             ref nRetIDCisBaleni, ref nRetIDCteckaPrijemKont, ref nErr);
                                if (nErr != 0)
                                {
                                    MessageBox.Show(cisChyba.GetErrText(nErr));
                                    ClearForm();
                                    txtPaleta.Focus();
                                }
                                m_IDCteckaPrijemKont = nRetIDCteckaPrijemKont;
                                cbCisBaleni.SelectedValue = nRetIDCisBaleni;
                                // nRetIDPaletaPol 1 locks the packaging chosen by the server. Any
                                // other value leaves the combo's enabled state as it was.
                                if (nRetIDPaletaPol == 1)
                                    cbCisBaleni.Enabled = false;
                            }
                        }
                        else
                        {
                            MessageBox.Show(cisChyba.GetErrText(nErr));
                            txtZbozi.Text = "";
                            txtZbozi.Focus();
                            cbCisBaleni.Enabled = false;
                        }
                    }

                    if ((nErr == 0) || ((nErr == 3) && (pressBtn == DialogResult.Yes)))
                    {
                        m_IDCteckaPrijemKont = nRetIDCteckaPrijemKont;
                        cbCisBaleni.SelectedValue = nRetIDCisBaleni;
                        if (nRetIDPaletaPol == 1)
                            cbCisBaleni.Enabled = false;
                        txtCislo.Text = szRetBuf1;
                        txtNazev.Text = szRetBuf3;
                        lblJedn.Text = szRetBuf4;
                        lblJednBal.Text = szRetSarze;
                        txtPocetBaleni.Text = 1.ToString();
                        txtPocetJednotek.Text = 1.ToString();
                        int idCisBaleni = System.Convert.ToInt32(cbCisBaleni.SelectedValue);

                        if (_dsParametry != null && _dsParametry.Tables.Count > 0)
                        {
                            UnRegisterEventScanner();
                            FrmParametrDataSet paramDataset = new FrmParametrDataSet(_scanner, eanKusWS, terminalWS);
                            paramDataset.nIDUser = nIDUser;
                            paramDataset.nTyp = this.nTyp;
                            paramDataset.nIDBht = nIDBht;
                            paramDataset.nIDTask = m_nIDTask;
                            paramDataset.ParametrDataset = _dsParametry;
                            paramDataset.IDCteckaPrijemKont = m_IDCteckaPrijemKont;
                            paramDataset.TypCallFrom = 1;
                            pressBtn = paramDataset.ShowDialog();
                            if (pressBtn == DialogResult.OK)
                            {
                                txtZbozi.Focus();
                            }
                            RegisterEventScanner();
                        }

                        // As in SendKod, nRetIDTask from the last lookup picks whether FrmParametr
                        // asks for a batch (200 or 300) before the one-piece mode 3 booking.
                        SberSarze(nRetIDTask);
                        eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask, txtZbozi.Text, nMnozstvi, nMnozstviVBaleni,
                            m_szSarze, txtPaleta.Text, m_nSarze.ToString(), txtCislo.Text, 0, 3, 1, m_IDCteckaPrijemKont, "", idCisBaleni,
                            ref szRetBuf, ref szRetBuf1, ref szRetBuf2, ref szRetBuf3, ref nRetIDTask, ref szRetBuf4, ref fRetMnozstvi, ref szRetSarze,
                            ref fRetMnozstviVBaleni, ref nRetIDPaletaPol, ref nRetIDCisBaleni, ref nRetIDCteckaPrijemKont, ref nErr);
                        lblInfo.Text = szRetBuf;

                        if (nErr == 0)
                        {
                            ClearForm();
                            txtZbozi.Focus();
                        }
                    }
                }
            }
            catch (Exception myEx)
            {
                System.Windows.Forms.MessageBox.Show(myEx.Message);
                System.Windows.Forms.MessageBox.Show("Není signál. Nelze zpracovat naskenovaný kód.", "CHYBA SPOJENÍ", MessageBoxButtons.OK,
                                                     MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                System.Windows.Forms.MessageBox.Show("Zachycena chyba: " + myEx.Message, "!!! scanner_OnDone !!!");
            }
            finally
            {
                // Runs after every key press, not only Enter, so the bar is turned on even when it
                // was never turned off here.
                _scanner.EnableBar();
            }
        }

        /// <summary>
        /// Returns true only if every character is a Unicode number or '.'. That makes "" true,
        /// "12.5" true, "1,5" and "-1" false, and "1.2.3" true, in which case the later
        /// Double.Parse throws.
        /// </summary>
        internal static bool IsDouble(string numberString)
        {
            bool _return = true;
            char[] charArray = numberString.ToCharArray();
            for (int idx = 0; idx < charArray.Length; idx++)
                if (!(Char.IsNumber(charArray[idx]) | (charArray[idx] == '.')))
                    return false;
            return _return;
        }


        /// <summary>
        /// Blocks every key except digits, '.' and Backspace. Enter with text triggers
        /// UlozPoZadaniPoctuKusu; Enter on an empty box does nothing.
        /// </summary>
        private void txtPocetBaleni_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (e.KeyChar != '\r')
            {
                if (!(char.IsDigit(e.KeyChar) || e.KeyChar == '.' || e.KeyChar == (char)Keys.Back))
                {
                    e.Handled = true;
                }
            }
            else
            {
                if (e.KeyChar == '\r' && !string.IsNullOrEmpty(((TextBox)sender).Text))
                {
                    UlozPoZadaniPoctuKusu();
                }
            }
        }

        /// <summary>
        /// Same key filter as txtPocetBaleni but without Enter handling. The box is read-only, so
        /// its value normally comes from the lookup or FormJiny.
        /// </summary>
        private void txtPocetJednotek_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (e.KeyChar != '\r')
            {
                if (!(char.IsDigit(e.KeyChar) || e.KeyChar == '.' || e.KeyChar == (char)Keys.Back))
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Also raised by the SelectedValue assignments in SendKod and txtZbozi_KeyPress, so
        /// setting the packaging moves focus. Because SendKod picks its branch by focus, this
        /// decides how the next scan is read.
        /// </summary>
        private void cbCisBaleni_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(txtPaleta.Text))
                txtZbozi.Focus();
            else
                txtPaleta.Focus();
        }

        /// <summary>
        /// Same steps as butStorno: clears goods and pallet, focuses txtPaleta and unlocks the
        /// packaging combo for a new package.
        /// </summary>
        private void btnNovyObal_Click(object sender, EventArgs e)
        {
            ClearForm();
            txtPaleta.Text = string.Empty;
            txtPaleta.Focus();
            cbCisBaleni.Enabled = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// txtPaleta and txtPocetJednotek are read-only, so the pallet comes only from scans and
        /// the units only from the lookup or FormJiny. butKrokZpet and butJiny start hidden. The
        /// Load and Closed handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.cbCisBaleni = new System.Windows.Forms.ComboBox();
            this.butKrokZpet = new System.Windows.Forms.Button();
            this.butSeznam = new System.Windows.Forms.Button();
            this.lblInfo = new System.Windows.Forms.Label();
            this.txtPaleta = new System.Windows.Forms.TextBox();
            this.txtZbozi = new System.Windows.Forms.TextBox();
            this.txtNazev = new System.Windows.Forms.TextBox();
            this.txtCislo = new System.Windows.Forms.TextBox();
            this.txtPocetBaleni = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtPocetJednotek = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.butUkoncit = new System.Windows.Forms.Button();
            this.butPrerusit = new System.Windows.Forms.Button();
            this.butJiny = new System.Windows.Forms.Button();
            this.butStorno = new System.Windows.Forms.Button();
            this.lblJednBal = new System.Windows.Forms.Label();
            this.lblJedn = new System.Windows.Forms.Label();
            this.btnNovyObal = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // cbCisBaleni
            // 
            this.cbCisBaleni.Location = new System.Drawing.Point(143, 151);
            this.cbCisBaleni.Name = "cbCisBaleni";
            this.cbCisBaleni.Size = new System.Drawing.Size(89, 23);
            this.cbCisBaleni.TabIndex = 37;
            this.cbCisBaleni.SelectedIndexChanged += new System.EventHandler(this.cbCisBaleni_SelectedIndexChanged);
            // 
            // butKrokZpet
            // 
            this.butKrokZpet.Location = new System.Drawing.Point(6, 233);
            this.butKrokZpet.Name = "butKrokZpet";
            this.butKrokZpet.Size = new System.Drawing.Size(76, 20);
            this.butKrokZpet.TabIndex = 25;
            this.butKrokZpet.Text = "Krok zpět";
            this.butKrokZpet.Visible = false;
            this.butKrokZpet.Click += new System.EventHandler(this.butKrokZpet_Click);
            // 
            // butSeznam
            // 
            this.butSeznam.Location = new System.Drawing.Point(85, 219);
            this.butSeznam.Name = "butSeznam";
            this.butSeznam.Size = new System.Drawing.Size(72, 20);
            this.butSeznam.TabIndex = 26;
            this.butSeznam.Text = "Seznam";
            this.butSeznam.Click += new System.EventHandler(this.butSeznam_Click);
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new System.Drawing.Point(5, 0);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(228, 52);
            // 
            // txtPaleta
            // 
            this.txtPaleta.Location = new System.Drawing.Point(66, 55);
            this.txtPaleta.Name = "txtPaleta";
            this.txtPaleta.ReadOnly = true;
            this.txtPaleta.Size = new System.Drawing.Size(132, 23);
            this.txtPaleta.TabIndex = 27;
            // 
            // txtZbozi
            // 
            this.txtZbozi.Location = new System.Drawing.Point(66, 79);
            this.txtZbozi.Name = "txtZbozi";
            this.txtZbozi.Size = new System.Drawing.Size(132, 23);
            this.txtZbozi.TabIndex = 28;
            this.txtZbozi.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtZbozi_KeyPress);
            // 
            // txtNazev
            // 
            this.txtNazev.Enabled = false;
            this.txtNazev.Location = new System.Drawing.Point(66, 127);
            this.txtNazev.Name = "txtNazev";
            this.txtNazev.ReadOnly = true;
            this.txtNazev.Size = new System.Drawing.Size(166, 23);
            this.txtNazev.TabIndex = 29;
            // 
            // txtCislo
            // 
            this.txtCislo.AcceptsTab = true;
            this.txtCislo.Enabled = false;
            this.txtCislo.Location = new System.Drawing.Point(66, 103);
            this.txtCislo.Name = "txtCislo";
            this.txtCislo.ReadOnly = true;
            this.txtCislo.Size = new System.Drawing.Size(166, 23);
            this.txtCislo.TabIndex = 30;
            // 
            // txtPocetBaleni
            // 
            this.txtPocetBaleni.AcceptsTab = true;
            this.txtPocetBaleni.Location = new System.Drawing.Point(66, 151);
            this.txtPocetBaleni.Name = "txtPocetBaleni";
            this.txtPocetBaleni.Size = new System.Drawing.Size(41, 23);
            this.txtPocetBaleni.TabIndex = 31;
            this.txtPocetBaleni.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPocetBaleni_KeyPress);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(6, 177);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(60, 39);
            this.label2.Text = "Počet jednotek";
            // 
            // txtPocetJednotek
            // 
            this.txtPocetJednotek.AcceptsTab = true;
            this.txtPocetJednotek.Location = new System.Drawing.Point(66, 179);
            this.txtPocetJednotek.Name = "txtPocetJednotek";
            this.txtPocetJednotek.ReadOnly = true;
            this.txtPocetJednotek.Size = new System.Drawing.Size(41, 23);
            this.txtPocetJednotek.TabIndex = 32;
            this.txtPocetJednotek.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPocetJednotek_KeyPress);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(5, 83);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(53, 19);
            this.label6.Text = "Zboží";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(5, 145);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(53, 34);
            this.label4.Text = "Počet balení";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(5, 55);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(55, 23);
            this.label5.Text = "Paleta";
            // 
            // butUkoncit
            // 
            this.butUkoncit.Location = new System.Drawing.Point(161, 219);
            this.butUkoncit.Name = "butUkoncit";
            this.butUkoncit.Size = new System.Drawing.Size(72, 20);
            this.butUkoncit.TabIndex = 33;
            this.butUkoncit.Text = "Ukončit";
            this.butUkoncit.Click += new System.EventHandler(this.butUkoncit_Click);
            // 
            // butPrerusit
            // 
            this.butPrerusit.Location = new System.Drawing.Point(85, 243);
            this.butPrerusit.Name = "butPrerusit";
            this.butPrerusit.Size = new System.Drawing.Size(72, 20);
            this.butPrerusit.TabIndex = 34;
            this.butPrerusit.Text = "Přerušit";
            this.butPrerusit.Click += new System.EventHandler(this.butPrerusit_Click);
            // 
            // butJiny
            // 
            this.butJiny.Location = new System.Drawing.Point(7, 243);
            this.butJiny.Name = "butJiny";
            this.butJiny.Size = new System.Drawing.Size(72, 20);
            this.butJiny.TabIndex = 35;
            this.butJiny.Text = "Jiný počet";
            this.butJiny.Visible = false;
            this.butJiny.Click += new System.EventHandler(this.butJiny_Click);
            // 
            // butStorno
            // 
            this.butStorno.Location = new System.Drawing.Point(161, 243);
            this.butStorno.Name = "butStorno";
            this.butStorno.Size = new System.Drawing.Size(72, 20);
            this.butStorno.TabIndex = 36;
            this.butStorno.Text = "Storno";
            this.butStorno.Click += new System.EventHandler(this.butStorno_Click);
            // 
            // lblJednBal
            // 
            this.lblJednBal.Location = new System.Drawing.Point(113, 153);
            this.lblJednBal.Name = "lblJednBal";
            this.lblJednBal.Size = new System.Drawing.Size(24, 16);
            // 
            // lblJedn
            // 
            this.lblJedn.Location = new System.Drawing.Point(113, 186);
            this.lblJedn.Name = "lblJedn";
            this.lblJedn.Size = new System.Drawing.Size(24, 16);
            // 
            // btnNovyObal
            // 
            this.btnNovyObal.Location = new System.Drawing.Point(6, 219);
            this.btnNovyObal.Name = "btnNovyObal";
            this.btnNovyObal.Size = new System.Drawing.Size(72, 20);
            this.btnNovyObal.TabIndex = 43;
            this.btnNovyObal.Text = "Nový obal";
            this.btnNovyObal.Click += new System.EventHandler(this.btnNovyObal_Click);
            // 
            // FrmKontPrijJedenKS
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(238, 296);
            this.ControlBox = false;
            this.Controls.Add(this.btnNovyObal);
            this.Controls.Add(this.lblJednBal);
            this.Controls.Add(this.lblJedn);
            this.Controls.Add(this.cbCisBaleni);
            this.Controls.Add(this.butKrokZpet);
            this.Controls.Add(this.butSeznam);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.txtPaleta);
            this.Controls.Add(this.txtZbozi);
            this.Controls.Add(this.txtNazev);
            this.Controls.Add(this.txtCislo);
            this.Controls.Add(this.txtPocetBaleni);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtPocetJednotek);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.butUkoncit);
            this.Controls.Add(this.butPrerusit);
            this.Controls.Add(this.butJiny);
            this.Controls.Add(this.butStorno);
            this.Name = "FrmKontPrijJedenKS";
            this.Text = "Kontrola příjmu";
            this.Load += new System.EventHandler(this.FrmKontPrijJedenKS_Load);
            this.Closed += new System.EventHandler(this.FrmKontPrijJedenKS_Closed);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
