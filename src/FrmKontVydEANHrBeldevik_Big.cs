/*
 * Runs a checking workflow on a scanner terminal, in which each scanned goods code is sent to the
 * EAN web service together with a piece count. Codes arrive through the scanner's Done event or
 * through Enter on the goods field, pass through a character filter in SendKod, and then reach
 * ReadZbozi. ReadZbozi calls BHT_Kont_Vyd4_EAN once with 1 as the sixth argument, may open a
 * serial-number dialog, and then calls it again with 2. The save, interrupt and list buttons call
 * the same service with other argument values and reuse the reader-place id that the earlier calls
 * wrote back by ref. The scanner handler is attached in the constructor, detached around the child
 * dialog, and detached for good in Closed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


//Cisteni vstupu
using System.Text.RegularExpressions;



//pro praci s DataSetem
using System.Data;

using NERO.WindowsCE.Interop;
using CallWebServicesProject;
using DevTerminal.Library;
using Scanner.InterfaceDevice;
using System.Globalization;

namespace TalteFen
{
    public partial class FrmKontVydEANHrBeldevik_Big : Form
    {
               
        /// <summary>
        /// Document value passed to the web service by the interrupt and list buttons instead of
        /// the goods field. It stays "" unless the szDoklad property sets it before those buttons
        /// are used.
        /// </summary>
        string m_szDoklad;
        /// <summary>
        /// Count confirmed by the last successful first-step read. It is handed to the
        /// serial-number dialog and written back into txtPocet after save or interrupt. Load starts
        /// it at 1.
        /// </summary>
        double m_fMaxPocet;

        /// <summary>
        /// Reader-place id that every BHT_Kont_Vyd4_EAN call receives by ref, so the service can
        /// update it. Later calls for save, interrupt and list send the value an earlier call left
        /// here. Load resets it to 0 for each showing of the form.
        /// </summary>
        int m_nIDCteckaVydejKont;
        string m_szHeslo;
        string m_szUser;
        int m_nIDUser;
        int m_nIDBht;
        int m_nIDTask;
        int m_nTyp;
        string m_szSluzba;
        string m_szIPAdresa;
        string m_szInfo;
        string m_szScan_String;

        // Vyjimka číslo chyby při chybě. Text chyby se pak získá ze souboru csv
        CisChyba m_cisChyba;
        // Proxy server
        TerminalWebService terminalWS;

        // Proxy server
        EANKusWebService eanKusWS;
        ValidVersion m_ValidVersion;

        CultureInfo m_cultureInfo;

        // Objekt starající se o snímání čárového kódu
        private IScanner _scanner;

        /// <summary>
        /// The scanner and both services are supplied by the caller and are not created here. The
        /// handler is registered after InitializeComponent, so scans are handled even before Load
        /// runs. Closed detaches it again.
        /// </summary>
        public FrmKontVydEANHrBeldevik_Big(IScanner scanner, EANKusWebService eanKusWebService, TerminalWebService terminalWebService)
        {
            // Task id starts at 0 until the caller sets nIDTask. It is sent unchanged with every
            // web-service call and passed on to the serial-number dialog.
            m_nIDTask = 0;
            m_szDoklad = "";

            _scanner = scanner;
            eanKusWS = eanKusWebService;
            terminalWS = terminalWebService;
            // Creates the error lookup that every nChyba != 0 branch uses to turn the returned
            // number into message text.
            m_cisChyba = new CisChyba();

            //Standardni inicializace
            InitializeComponent();
            // Each call adds another copy of the handler, so register and unregister must stay
            // paired. Otherwise one scan would be processed twice.
            RegisterEventScanner();

        }

        /// <summary>
        /// SLUZBA
        /// </summary>
        public String szSluzba
        {
            get { return m_szSluzba; }
            set { m_szSluzba = value; }
        }

        /// <summary>
        /// UŽIVATEL
        /// </summary>
        public String szUser
        {
            get { return m_szUser; }
            set { m_szUser = value; }
        }

        /// <summary>
        /// ID UŽIVATELE
        /// </summary>
        public int nIDUser
        {
            get { return m_nIDUser; }
            set { m_nIDUser = value; }

        }
        /// <summary>
        /// ID TERMINALU
        /// </summary>
        public int nIDBht
        {
            get { return m_nIDBht; }
            set { m_nIDBht = value; }

        }
        /// <summary>
        /// TYP
        /// </summary>
        public int nTyp
        {
            get { return m_nTyp; }
            set { m_nTyp = value; }

        }

        /// <summary>
        /// HESLO
        /// </summary>
        public String szHeslo
        {
            get { return m_szHeslo; }
            set { m_szHeslo = value; }
        }

        public int nIDTask
        {
            get { return m_nIDTask; }
            set
            {
                m_nIDTask = value;

            }
        }

        /// <summary>
        /// Read-only; the instance is fixed in the constructor and shared by all error branches of
        /// this form.
        /// </summary>
        public CisChyba cisChyba
        {
            get { return m_cisChyba; }
        }

        public String szInfo
        {
            get { return m_szInfo; }
            set { m_szInfo = value; }
        }

        public string szDoklad
        {
            get { return m_szDoklad; }
            set { m_szDoklad = value; }
        }

        public CultureInfo CultureInfo
        {
            get { return m_cultureInfo; }
            set { m_cultureInfo = value; }
        }





        #region ClearForm
        /// <summary>
        /// PROCEDURA PRO VYMAZANI VSTUPNICH HODNOT
        /// </summary>
        private void ClearForm()
        {
            // Clears only goods, name, count and unit. lblInfo and txtSarze keep their text, so
            // callers that want a fresh count set txtPocet to "1" right after.
            txtZbozi.Text = "";
            txtNazev.Text = "";
            txtPocet.Text = "";
            txtJednotka.Text = "";
        }
        #endregion

        // Nacteni Formulare
        private void FrmKontVydEANHrBeldevik_Load(object sender, System.EventArgs e)
        {
            // Runs before the field defaults below, so the resized form is what the user first
            // sees.
            NastavVelikostFormulare();

            m_nIDCteckaVydejKont = 0;
            // Povolime cteni ciraoveho kodu
            if (!_scanner.IsOpenBar())
                _scanner.EnableBar();

            txtZbozi.Focus();
            // Default count of one piece. Every reset path in ReadZbozi and butStorno_Click
            // restores the same "1".
            txtPocet.Text = "1";
            m_fMaxPocet = 1;
        }

        private void NastavVelikostFormulare()
        {
            // Zajistí aby formulář nezasahoval i do oblasti zobrazení stavu Hodin v dolní části zařízení
            FullScreen.StartFullScreen(this);
            // Shrinks the form by 20 pixels after going full screen. For example, a 320-pixel-high
            // form becomes 300.
            Size size = new System.Drawing.Size(this.Size.Width, this.Size.Height - 20);
            this.Size = size;
        }

        #region ReadZbozi
        /// <summary>
        /// Nacteni zbozi
        /// </summary>
        /// <param name="szZbozi">Kod zbozi</param>
        private void ReadZbozi(string szZbozi)
        {
            try
            {
                #region Deklarace proměnných
                // Starts at a nonzero value, so if the service never writes it back, the result is
                // handled as an error rather than a success.
                int nChyba = 999;

                string szInfo = "";
                string szZbozi2 = "";
                string szNazev = "";
                string szSarze = "";
                string szJednotka = "";
                int nIDMJEvidence = 0;
                int nIDZboZnacka = 0;
                string szZboZnacka = "";
                int nTypScanu = 0;
                int nKusu = 0;
                #endregion Deklarace proměnných

                #region pocitani
                // An empty count ends the read before any web call. Only the count fields are
                // reset here, and focus moves to the count box instead of the goods field.
                if (txtPocet.Text.Length == 0)
                {
                    _scanner.ErrorBeep();
                    MessageBox.Show("Počet kusů musí být zadáno.");
                    ClearForm();
                    txtPocet.Focus();
                    return;
                }
                #endregion pocitani

                #region cteni webu
                // The raw filtered code is shown at once. On success it is later replaced by the
                // code the service returns in szZbozi2.
                txtZbozi.Text = szZbozi;

                // Informace o zbozi
                nKusu = Convert.ToInt32(Convert.ToDouble(txtPocet.Text));

                // First call: the scanned code and count go out with 1 and 1 in the sixth and
                // seventh places. Name, unit, scan type, error number and the reader-place id come
                // back through the ref arguments.
                eanKusWS.WebServicesEAN.BHT_Kont_Vyd4_EAN(nIDUser, nIDBht, m_nIDTask, szZbozi, nKusu, 1, 1,
                    "", 0, "", ref szInfo, ref szZbozi2, ref szNazev, ref szSarze,
                    ref szJednotka, ref nIDMJEvidence, ref nIDZboZnacka, ref szZboZnacka, ref m_nIDCteckaVydejKont, ref nTypScanu, ref nChyba);

                //Chyba webové služby???
                if (!(nChyba == 0))
                {
                    _scanner.ErrorBeep();
                    MessageBox.Show(cisChyba.GetErrText(nChyba));
                    ClearForm();
                    txtPocet.Text = "1";
                    txtZbozi.Focus();
                }
                else
                {
                    //Načteni zbozi proběhlo v pořádku
                    lblInfo.Text = szInfo;
                    txtZbozi.Text = szZbozi2;
                    txtNazev.Text = szNazev;
                    // Records the count that the service accepted, for the serial-number dialog
                    // and for later redisplay by save and interrupt.
                    m_fMaxPocet = Convert.ToDouble(txtPocet.Text);
                    txtJednotka.Text = szJednotka;

                    #region SCANOVANI (z webu)
                    // A nonzero scan type returned by the service routes the item through
                    // FrmVydejSerCislo_Big before the second call. A zero scan type goes straight
                    // to the second call with the typed count.
                    if (nTypScanu != 0)
                    {
                        // Detaches this form's handler while the child dialog is open, so scans
                        // read there are not also handled here. It is re-attached right after
                        // ShowDialog returns, whatever the result.
                        UnRegisterEventScanner();
                        FrmVydejSerCislo_Big frm = new FrmVydejSerCislo_Big(_scanner, eanKusWS);
                        frm.szUser = szUser;
                        frm.szSluzba = szSluzba;
                        frm.szHeslo = szHeslo;
                        frm.nIDUser = nIDUser;
                        frm.nTyp = nTyp;
                        frm.nIDBht = nIDBht;
                        frm.nIDTask = m_nIDTask;
                        frm.szInfo = szInfo;
                        frm.nTyp_Scanu = nTypScanu;
                        frm.nIDCteckaVydejKont = m_nIDCteckaVydejKont;
                        frm.fPocetKusu = m_fMaxPocet;

                        System.Windows.Forms.DialogResult result = frm.ShowDialog();
                        RegisterEventScanner();

                        // Cancel in the child dialog skips the second call entirely and only
                        // resets the form.
                        if (result == DialogResult.Cancel)
                        {
                            ClearForm();
                            txtPocet.Text = "1";
                            txtZbozi.Focus();
                        }
                        else
                        {
                            //Kolik se namapuje na dane cteci misto?
                            nKusu = Convert.ToInt32(frm.fScanPocetKusu);

                            //Provedeme namapovani
                            eanKusWS.WebServicesEAN.BHT_Kont_Vyd4_EAN(nIDUser, nIDBht, m_nIDTask, szZbozi, nKusu, 2, 1, "", m_nIDCteckaVydejKont, "", ref szInfo,
                       ref szZbozi2, ref szNazev, ref szSarze, ref szJednotka, ref nIDMJEvidence, ref nIDZboZnacka, ref szZboZnacka, ref m_nIDCteckaVydejKont,
                       ref nTypScanu, ref nChyba);

                            //Chyba webové služby???
                            if (!(nChyba == 0))
                            {
                                _scanner.ErrorBeep();
                                MessageBox.Show(cisChyba.GetErrText(nChyba));
                                ClearForm();
                                txtPocet.Text = "1";
                                txtZbozi.Focus();
                            }
                            else
                            {//Namapovani proběhlo v pořádku

                                // The success and error branches both end in the same reset. The
                                // only difference is the error beep and message.
                                ClearForm();
                                txtPocet.Text = "1";
                                txtZbozi.Focus();
                            }

                        }
                    }
                    else
                    {//Pokud je zbozi na cteckach namapovano, provedeme naskladneni

                        //Provedeme namapovani
                        eanKusWS.WebServicesEAN.BHT_Kont_Vyd4_EAN(nIDUser, nIDBht, m_nIDTask, szZbozi, nKusu, 2, 1, "", m_nIDCteckaVydejKont, "", ref szInfo,
                   ref szZbozi2, ref szNazev, ref szSarze, ref szJednotka, ref nIDMJEvidence, ref nIDZboZnacka, ref szZboZnacka, ref m_nIDCteckaVydejKont,
                   ref nTypScanu, ref nChyba);

                        //Chyba webové služby???
                        if (!(nChyba == 0))
                        {
                            _scanner.ErrorBeep();
                            MessageBox.Show(cisChyba.GetErrText(nChyba));
                            ClearForm();
                            txtPocet.Text = "1";
                            txtZbozi.Focus();
                        }
                        else
                        {//Namapovani proběhlo v pořádku

                            ClearForm();
                            txtPocet.Text = "1";
                            txtZbozi.Focus();
                        }
                    }

                    
                    #endregion SCANOVANI (z webu)
                }
                #endregion cteni webu
            }
            catch (Exception ex)
            {
                // Any exception in ReadZbozi lands here, including a parse failure of the count.
                // The raw message is shown first, followed by the fixed connection-error message.
                MessageBox.Show(ex.Message);

                //Kończíme, co s tím?
                MessageBoxButtons messBoxButt = MessageBoxButtons.OK;
                System.Windows.Forms.DialogResult dialResult;
                dialResult = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", messBoxButt, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            }




        }
        #endregion ReadZbozi

        #region IsNumeric
        /// <summary>
        /// Vraci zda je dany vstup ciselny
        /// </summary>
        /// <param name="numberString"></param>
        /// <returns></returns>
        internal static bool IsNumeric(string numberString)
        {
            // An empty string has no characters to reject and returns true. Char.IsNumber also
            // accepts Unicode numerals beyond 0–9.
            char[] characters = numberString.ToCharArray();
            for (int i = 0; i < characters.Length; i++)
            {
                if (!Char.IsNumber(characters[i])) return false;
            }
            return true;
        }
        #endregion IsNumeric

        #region IsAlpha
        /// <summary>
        /// Vraci zda je dany vstup Alpha
        /// </summary>
        /// <param name="numberString"></param>
        /// <returns></returns>
        internal static bool IsAlpha(string numberString)
        {
            // Same pattern with Char.IsLetter: an empty string returns true, and any non-letter
            // returns false.
            char[] characters = numberString.ToCharArray();
            for (int i = 0; i < characters.Length; i++)
            {
                if (!Char.IsLetter(characters[i])) return false;
            }
            return true;
        }
        #endregion IsAlpha

        #region _scanner_Done
        /// <summary>
        /// Obsluha scanovani cárového kódu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _scanner_Done(object sender, ActionReadScannerCodeEventArgs e)
        {
            try
            {
                // The scanner is disabled while the code is processed, so a second read cannot
                // arrive in the middle of a web call. The finally block re-enables it even if
                // SendKod throws.
                _scanner.DisableBar();

                SendKod(e.ScannerCode);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Zachycena chyba: " + ex.Message, "!!! Chyba !!!");
            }
            finally
            {
                _scanner.EnableBar();
            }
        }
        #endregion _scanner_Done

        /// <summary>
        /// Codes are processed only while the goods field has focus. Scans arriving with focus
        /// elsewhere, for example in the count box, are dropped silently.
        /// </summary>
        private void SendKod(string kod)
        {
            //Kontrola jestli je focus na textovem poli
            if (txtZbozi.Focused)
            {
                //focus je na textovem poli
                string km = "";
                // Keeps each character that JeCislo accepts and drops the rest, so "AB-12#3"
                // becomes "AB-123". A code with no accepted characters still reaches ReadZbozi as
                // "".
                string text = kod;

                //sledujeme jestli je cislo
                for (int i = 0; i < text.Length; i++)
                {
                    // Kontrola, zda se jedná o celé číslo
                    if (JeCislo(text.Substring(i, 1)) == true)
                    {
                        km += text.Substring(i, 1);
                    }
                }

                ReadZbozi(km);
            }
        }



        #region JeCislo
        /// <summary>
        /// funkce vraci zda je dany retezec cislem
        /// </summary>
        /// <param name="szRetezec">retezec na kontrolu</param>
        /// <returns> true pokud je szRetezec cislo, jinak false</returns>
        public static bool JeCislo(String szRetezec)
        {
            // The class matches ASCII letters, digits, underscore, backslash, plus, minus, space,
            // period, slash, percent, parentheses and comma. It is not limited to digits. IsMatch
            // succeeds if any character of the input matches, and SendKod relies on this by
            // testing one character at a time.
            Regex numberPattern = new Regex("[a-zA-Z_0-9\\\\+\\-\\ \\.\\/\\%\\(\\)\\,]");
            return (numberPattern.IsMatch(szRetezec));
        }
        #endregion JeCislo

        /// <summary>
        /// Asks for confirmation first; answering No only returns focus to the goods field.
        /// </summary>
        private void butUlozit_Click(object sender, EventArgs e)
        {
            try
            {
                MessageBoxButtons messBoxButt = MessageBoxButtons.YesNo;

                if (MessageBox.Show("Opravdu uložit data?", "Uložit", messBoxButt, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2)
                         == DialogResult.Yes)
                {
                    string szPoz = "";
                    // The ref variables only receive the service's outputs. On success they fill
                    // the same fields that ReadZbozi fills.
                    int nChyba = 999;
                    string szPoz6 = "";
                    string szPoz2 = "";
                    string szPoz3 = "";
                    string szPoz4 = "";
                    string szPoz5 = "";
                    int nPoz8 = 0;
                    int nPoz10 = 0;
                    int nPoz11 = 0;
                    int nPoz9 = 0;

                    // Save request with count 0 and 6 in the sixth place, for the goods code
                    // currently shown and the reader place from the last read.
                    eanKusWS.WebServicesEAN.BHT_Kont_Vyd4_EAN(nIDUser, nIDBht, m_nIDTask, txtZbozi.Text, 0, 6,
                        3, "", m_nIDCteckaVydejKont, "", ref szPoz, ref szPoz2, ref szPoz3, ref szPoz4, ref szPoz5, ref nPoz8,
                        ref nPoz9, ref szPoz6, ref nPoz10, ref nPoz11, ref nChyba);

                    if (!(nChyba == 0))
                    {
                        //Není to jen předatovaná šarže?
                        if (nChyba == 99)
                        {
                            _scanner.ErrorBeep();
                            MessageBoxButtons butt = MessageBoxButtons.YesNo;

                            if (MessageBox.Show(cisChyba.GetErrText(nChyba), "Uložit", butt, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2)
                                     == DialogResult.Yes)
                            {
                                //Tak uložíme
                                eanKusWS.WebServicesEAN.BHT_Kont_Vyd4_EAN(nIDUser, nIDBht, m_nIDTask, txtZbozi.Text, 0, 3,
                                     3, "", m_nIDCteckaVydejKont, "", ref szPoz, ref szPoz2, ref szPoz3, ref szPoz4, ref szPoz5, ref nPoz8,
                                     ref nPoz9, ref szPoz6, ref nPoz10, ref nPoz11, ref nChyba);

                                //Chyba webové služby???
                                if (!(nChyba == 0))
                                {
                                    _scanner.ErrorBeep();
                                    MessageBox.Show(cisChyba.GetErrText(nChyba));
                                }
                                else
                                {
                                    //Uložení proběhlo v pořádku
                                    DialogResult = DialogResult.OK;
                                }
                            }

                            // Reached after the 99 question whatever the answer or outcome. The
                            // form stays open unless DialogResult was set to OK above.
                            butUlozit.Focus();
                        }
                        else
                        {
                            _scanner.ErrorBeep();
                            MessageBox.Show(cisChyba.GetErrText(nChyba));
                            butUlozit.Focus();
                        }
                    }
                    else
                    {
                        //Načteni zbozi proběhlo v pořádku
                        lblInfo.Text = szPoz;
                        txtZbozi.Text = szPoz2;
                        txtNazev.Text = szPoz3;
                        txtPocet.Text = m_fMaxPocet.ToString();
                        txtJednotka.Text = szPoz5;
                        // Setting DialogResult to OK closes the form when it was shown modally and
                        // tells the caller that the save succeeded.
                        DialogResult = DialogResult.OK;
                    }
                }
                else
                    txtZbozi.Focus();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);

                //Kończíme, co s tím?
                MessageBoxButtons messBoxButt = MessageBoxButtons.OK;
                System.Windows.Forms.DialogResult dialResult;
                dialResult = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", messBoxButt, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            }
        }

        /// <summary>
        /// Resets the fields locally only; no web call is made and the reader-place id is kept.
        /// </summary>
        private void butStorno_Click(object sender, EventArgs e)
        {
            ClearForm();
            txtPocet.Text = "1";
            txtZbozi.Focus();
        }






        /// <summary>
        /// Sends m_szDoklad with count 0 and 0 and 2 in the sixth and seventh places. Unlike save,
        /// the form closes with Cancel whether or not the service reports an error.
        /// </summary>
        private void butPrerusit_Click(object sender, EventArgs e)
        {            
            try
            {
                int nChyba = 999;
                string szPoz = "";
                string szPoz6 = "";
                string szPoz2 = "";
                string szPoz3 = "";
                string szPoz4 = "";
                string szPoz5 = "";
                int nPoz7 = 0;
                int nPoz9 = 0;
                int nPoz10 = 0;
                int nPoz8 = 0;

                //Chceme přerušit danou položku

                eanKusWS.WebServicesEAN.BHT_Kont_Vyd4_EAN(nIDUser,
                                 nIDBht,
                                 m_nIDTask,
                                 m_szDoklad,
                                 0,
                                 0,
                                 2, "", m_nIDCteckaVydejKont, "", ref szPoz, ref szPoz2, ref szPoz3, ref szPoz4, ref szPoz5,
                                 ref nPoz7, ref nPoz8, ref szPoz6, ref nPoz9, ref nPoz10, ref nChyba);

                //Chyba webové služby???
                if (!(nChyba == 0))
                {
                    _scanner.ErrorBeep();
                    MessageBox.Show(cisChyba.GetErrText(nChyba));
                }
                else
                {
                    //Načteni zbozi proběhlo v pořádku
                    lblInfo.Text = szPoz;
                    txtZbozi.Text = szPoz2;
                    txtNazev.Text = szPoz3;
                    txtPocet.Text = m_fMaxPocet.ToString();
                    txtJednotka.Text = szPoz5;
                }
                   
                // Pokud dojde k chybě nebo hlášení započet je editačný příznak Cancel - v obou případech
                // se dialog zavře
                DialogResult = DialogResult.Cancel;

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);

                //Kończíme, co s tím?
                MessageBoxButtons messBoxButt = MessageBoxButtons.YesNo;
                System.Windows.Forms.DialogResult dialResult;
                dialResult = MessageBox.Show("Není signál. Nelze zpracovat požadavek. Chcete program ukončit?"

                       , "CHYBA SPOJENÍ", messBoxButt, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);

                //Skončíme?
                if (dialResult == DialogResult.Yes)
                {
                    // Close is reached only from this exception path, and only when the user
                    // answers Yes.
                    Close();
                }
            }
        }

        private void butZbyva_Click(object sender, EventArgs e)
        {
            // Zobrazi celkovy prehled zbyvajiciho mnozstvi u vsechn doslych polozek
            try
            {
                // The info dialog is created before the web call and closed afterwards in both
                // branches, so it is disposed even when an error prevents it from being shown.
                FormInfo_Big dlg = new FormInfo_Big(31);

                int nChyba = 999;
                string szPoz = "";
                string szPoz6 = "";
                string szPoz2 = "";
                string szPoz3 = "";
                string szPoz4 = "";
                string szPoz5 = "";
                int nPoz7 = 0;
                int nPoz9 = 0;
                int nPoz10 = 0;
                int nPoz8 = 0;
                DataSet ds = null;

                // This variant's return value is used: the DataSet returned for 5 in the sixth
                // place is handed to the info dialog for display.
                ds = eanKusWS.WebServicesEAN.BHT_Kont_Vyd4_EAN(nIDUser,
                                 nIDBht,
                                 m_nIDTask,
                                 m_szDoklad,
                                 0,
                                 5,
                                 1, "", m_nIDCteckaVydejKont, "", ref szPoz, ref szPoz2, ref szPoz3, ref szPoz4, ref szPoz5,
                                 ref nPoz7, ref nPoz8, ref szPoz6, ref nPoz9, ref nPoz10, ref nChyba);

                if (!(nChyba == 0))
                {
                    _scanner.ErrorBeep();
                    MessageBox.Show(cisChyba.GetErrText(nChyba));
                }
                else
                {
                    dlg.dsCteckaVydej = ds;
                    dlg.ShowDialog();
                }

                dlg.Close();

                txtZbozi.Focus();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);

                //Kończíme, co s tím?
                MessageBoxButtons messBoxButt = MessageBoxButtons.OK;
                System.Windows.Forms.DialogResult dialResult;
                dialResult = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", messBoxButt, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            }
        }

        private void RegisterEventScanner()
        {
            // Delegates compare equal by target and method, so the new instance created in
            // UnRegisterEventScanner removes this subscription.
            _scanner.Done += new ActionReadScannerCodeHandler(_scanner_Done);
        }

        private void UnRegisterEventScanner()
        {
            // Removing a handler that is not attached does nothing, so calling this twice is
            // harmless.
            _scanner.Done -= new ActionReadScannerCodeHandler(_scanner_Done);
        }

        private void FrmKontVydEANHrBeldevik_KeyPress(object sender, KeyPressEventArgs e)
        {
            char cZnak = e.KeyChar;

            // Pokud stisknu klavesu Enter na poli se zbozim, odesle se nacteny kod
            if (cZnak == (char)Keys.Enter)
            {                
                // The code is sent only when the sender is the goods text box. For any other
                // sender the cast gives null and Enter is left alone.
                TextBox box = sender as TextBox;
                
                // Snimam kod
                if (box == txtZbozi)
                {
                    // Marks Enter handled before sending, so the key is not processed further by
                    // the control.
                    e.Handled = true;
                    SendKod(txtZbozi.Text);
                }
            }
        }

        private void txtPocet_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Povoluje zadavat pouze cisla
            // Pokud se nejedna o cislo a stisknul ince nejaky jiny znak jako tecku nebo Enter - prepdevsim proto aby bylo mozne zadat desetinnou tecku a udelalo to propcet
            if (e.KeyChar != 13)
            {
                // Only digits and '.' pass, besides Enter (13). Comma, minus and all other
                // characters are swallowed. Several dots can still be typed, and such text later
                // fails to parse in ReadZbozi.
                if (!Char.IsDigit(e.KeyChar) && e.KeyChar != '.')
                {
                    e.Handled = true;
                }
            }
        }

        private void FrmKontVydEANHrBeldevik_Big_Closed(object sender, EventArgs e)
        {
            // Turns the scanner off only if it is open, then detaches the handler. After this,
            // scans no longer reach this form.
            if (_scanner.IsOpenBar())
                _scanner.DisableBar();

            UnRegisterEventScanner();
        }

    }
}
