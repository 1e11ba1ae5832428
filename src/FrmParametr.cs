/*
 * A modal form that collects one parameter value by scan or typing, with its behaviour chosen by
 * nSarze. In mode 400 each value is sent to BHT_Kont_Prij2_EAN and counted, and the form stays
 * open for more. In that mode, Krok zpět sends the current text back through the same call to
 * remove it. Mode 200 accepts only a valid six-digit year-month-day value. The other modes capture
 * a single value and close, and mode 300 may cut a scanned code down to six characters. The caller
 * supplies the scanner and the service clients, and the captured value ends up in szSarze.
 */
using System;
using System.Text.RegularExpressions; 
using System.Drawing;
using System.Windows.Forms;
using DevTerminal.Library;
using CallWebServicesProject;
using Scanner.InterfaceDevice;
using System.Globalization;
using NERO.WindowsCE.Interop;
using TalteFen;


namespace TalteFen
{
    public class FrmParametr : Form
    {
        #region Atributy
        private int m_nPocetKusu;                   // pocet kusu na doklade
        private int m_nScanPocetKusu = 0;            // pocet kusu oscanovano
        /// <summary>
        /// Mode selector that every handler branches on; the caller sets it through nSarze before
        /// showing the form.
        /// </summary>
        private int m_nSarze;
        /// <summary>
        /// The captured value, read back through szSarze; in mode 400 it holds the last value sent
        /// to the service.
        /// </summary>
        private string m_szSarze;
        /// <summary>
        /// m_szCislo, m_szCarKod and m_szPaleta are set through properties and passed unchanged
        /// into each BHT_Kont_Prij2_EAN call.
        /// </summary>
        private string m_szCislo;
        private string m_szCarKod;
        private string m_szPaleta;
        private string m_szHeslo;
        private string m_szUser;
        private int m_nIDUser;
        private int m_nIDBht;
        private int m_nIDTask = 0;
        private int m_nTyp;
        private string m_szSluzba;
        private int _IDCteckaPrijemKont;

        private CisChyba m_cisChyba = new CisChyba();

        #endregion

        #region Objekty
        private Button butStorno;
        private EANKusWebService eanKusWS;
        private TerminalWebService terminalWS;
        private IScanner _scanner;
        private Label lblInfo;
        private TextBox txtSerCislo;
        private Button butOK;
        private Label lblEdit;
        private Button btnKonec;
        
        #endregion

        /// <summary>
        /// Reuses the caller's scanner and service clients rather than creating new ones, and
        /// attaches the Done handler immediately, before Load runs.
        /// </summary>
        public FrmParametr(IScanner scanner, EANKusWebService eanKusWebService, TerminalWebService terminalWebService)
        {
            InitializeComponent();
            _scanner = scanner;
            eanKusWS = eanKusWebService;
            terminalWS = terminalWebService;
            RegisterEventScanner();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #region nastaveni form  

        private void InitializeComponent()
        {
            butStorno = new Button();
            lblEdit = new Label();
            txtSerCislo = new TextBox();
            lblInfo = new Label();
            butOK = new Button();
            btnKonec = new Button();
            SuspendLayout();
            //
            // butStorno
            //
            butStorno.Location = new System.Drawing.Point(96, 200);
            butStorno.Name = "butStorno";
            butStorno.Size = new Size(80, 20);
            butStorno.TabIndex = 5;
            butStorno.Text = "&0 Krok zpět";
            butStorno.Click += new System.EventHandler(butStorno_Click);
            butStorno.KeyPress += new KeyPressEventHandler(but_KeyPress);
            //
            // lblEdit
            //
            lblEdit.Location = new System.Drawing.Point(12, 108);
            lblEdit.Name = "lblEdit";
            lblEdit.Size = new System.Drawing.Size(76, 16);
            //
            // txtSerCislo
            //
            txtSerCislo.AcceptsTab = true;
            txtSerCislo.Location = new System.Drawing.Point(8, 128);
            txtSerCislo.Name = "txtSerCislo";
            txtSerCislo.Size = new Size(216, 23);
            txtSerCislo.TabIndex = 3;
            txtSerCislo.KeyPress += new KeyPressEventHandler(but_KeyPress);
            //
            // lblInfo
            //
            lblInfo.Location = new System.Drawing.Point(4, 8);
            lblInfo.Name = "lblInfo";
            lblInfo.Size = new Size(228, 60);
            //
            // butOK
            //
            butOK.Location = new System.Drawing.Point(8, 200);
            butOK.Name = "butOK";
            butOK.Size = new Size(64, 20);
            butOK.TabIndex = 4;
            butOK.Text = " &1 OK";
            butOK.Click += new System.EventHandler(butOK_Click);
            //
            // btnKonec
            //
            this.btnKonec.Location = new System.Drawing.Point(8, 232);
            this.btnKonec.Name = "btnKonec";
            this.btnKonec.Size = new System.Drawing.Size(64, 20);
            this.btnKonec.TabIndex = 0;
            this.btnKonec.Text = "Konec";
            this.btnKonec.Click += new System.EventHandler(this.btnKonec_Click);
            // 
            // FrmParametr
            //
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new System.Drawing.Size(234, 263);
            ControlBox = false;
            Controls.Add(btnKonec);
            Controls.Add(lblEdit);
            Controls.Add(lblInfo);
            Controls.Add(txtSerCislo);
            Controls.Add(butOK);
            Controls.Add(butStorno);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            Name = "FrmParametr";
            Text = "Sběr parametrů";
            Load += new System.EventHandler(FrmVydejSerCislo_Load);
            Closed += new EventHandler(FrmParametr_Closed);
            KeyPress += new KeyPressEventHandler(frm_KeyPress);
            ResumeLayout(false);
        }

        /// <summary>
        /// Enter on a button becomes that button's hotkey digit before SetKey runs; Backspace (8)
        /// is excluded from this translation. Any key in a text box returns early, so typed digits
        /// never reach SetKey, and Enter in txtSerCislo runs butOK_Click instead.
        /// </summary>
        private void but_KeyPress(Object sender, KeyPressEventArgs e)
        {
            char cText = e.KeyChar;
            if (cText != 8 && ((cText == (char)13 && sender.GetType() == typeof(Button))))
            {
                Button but = (Button)sender;
                if (but == butStorno) cText = '0';
                else if (but == butOK) cText = '1';
            }
            else if (sender.GetType() == typeof(TextBox))
            {
                if (cText == (char)13)
                {
                    TextBox txt = (TextBox)sender;
                    if (txt == txtSerCislo)
                    {
                        e.Handled = true;
                        butOK_Click(this, e);
                    }
                }
                return;
            }
            SetKey(cText, e);
        }

        /// <summary>
        /// Only '0' has a case: it focuses Krok zpět, runs its click handler and marks the key
        /// handled; every other character passes through untouched.
        /// </summary>
        public void SetKey(char cText, KeyPressEventArgs e)
        {
            switch (cText)
            {
                case '0': butStorno.Focus(); butStorno_Click(butStorno, e); e.Handled = true; break;
            }
        }

        /// <summary>
        /// Form-level key presses go through the same mapping, so '0' triggers Krok zpět here too.
        /// </summary>
        private void frm_KeyPress(Object sender, KeyPressEventArgs e)
        {
            char cText = e.KeyChar;
            SetKey(cText, e);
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
        public int nSarze
        {
            get { return m_nSarze; }
            set { m_nSarze = value; }
        }

        public string szHeslo
        {
            get { return m_szHeslo; }
            set { m_szHeslo = value; }
        }

        /// <summary>
        /// Maps straight onto lblInfo, which mode 400 later overwrites with the status text the
        /// service returns.
        /// </summary>
        public string szInfo
        {
            get { return this.lblInfo.Text; }
            set { this.lblInfo.Text = value; }
        }

        public int nIDTask
        {
            get { return m_nIDTask; }
            set { m_nIDTask = value; }
        }                    

        public int nPocetKusu
        {
            get { return m_nPocetKusu; }
            set { m_nPocetKusu = value; }
        }

        /// <summary>
        /// Raised by each successful mode-400 send, whether scanned or typed, and lowered by each
        /// successful Krok zpět.
        /// </summary>
        public int nPocetScanKusu
        {
            get { return m_nScanPocetKusu; }
            set { m_nScanPocetKusu = value; }
        }

        public string szSarze
        {
            get { return m_szSarze; }
            set { m_szSarze = value; }
        }

        public string szCislo
        {
            get { return m_szCislo; }
            set { m_szCislo = value; }
        }

        public string szPaleta
        {
            get { return m_szPaleta; }
            set { m_szPaleta = value; }
        }

        public string szCarKod
        {
            get { return m_szCarKod; }
            set { m_szCarKod = value; }
        }

        public CisChyba cisChyba
        {
            get { return m_cisChyba; }
        }

        public int IDCteckaPrijemKont
        {
            get { return _IDCteckaPrijemKont; }
            set { _IDCteckaPrijemKont = value; }
        }
        #endregion

        CultureInfo m_cultureInfo;
        public CultureInfo CultureInfo
        {
            get { return m_cultureInfo; }
            set { m_cultureInfo = value; }
        }

        #region Udalosti
     
        private void FrmVydejSerCislo_Load(object sender, EventArgs e)
        {
            this.NastavVelikostFormulare();
            // The bar is enabled only if the shared scanner does not already have it open.
            if (!_scanner.IsOpenBar()) _scanner.EnableBar();
            txtSerCislo.Focus();

            // The Krok zpět button is enabled only in mode 400.
            if (nSarze == 400) butStorno.Enabled = true;
            else butStorno.Enabled = false;
        }

        private void NastavVelikostFormulare()
        {
            FullScreen.StartFullScreen(this);
            this.Size = new Size(this.Size.Width, (this.Size.Height - 20));
        }

        #endregion

        #region Scanner

        private void _scanner_Done(object sender, ActionReadScannerCodeEventArgs e)
        {
            try
            {
                string sevftext = "";
                string c = e.ScannerCode;
                // Keeps each character that JeCislo accepts and drops the rest; for example,
                // "AB#12" becomes "AB12" because '#' is not in its character class.
                for (int i = 0; i < c.Length; i++)
                {
                    if (JeCislo(c.Substring(i, 1))) sevftext += c.Substring(i, 1);
                }
                // The filtered code goes into both the text box and m_szSarze, so every mode
                // starts from the same value.
                m_szSarze = txtSerCislo.Text = sevftext;
                string szserial = "";
                string szserial2 = "";
                string szSoucast = "";
                string szSerCislo = "";
                int nIDSklad = 0;
                int nIDSklMisto = 0;

                double nMnozstvi = 0;
                string szUDI = "";
                int nUDILen = 0;
                int nPOZNAM_ID = 0;
                
                if (m_nSarze == 400)
                {
                    int eSerErr = 999;
                    string szSerStav = "";
                    // This is the same call butOK_Click makes, with the filtered scan as the
                    // value. On success the box keeps the scanned text, so a following Krok zpět
                    // would send that text.
                    eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN(nIDUser, nIDBht, m_nIDTask, m_szCarKod, 0, 1, m_szSarze, m_szPaleta, m_nSarze.ToString(),m_szCislo, 0, 13, 1, 0, "", 0, out szSerStav, out szserial, out szSoucast, out szSerCislo, out nIDSklad, out szserial2, out nMnozstvi, out szUDI, out nIDSklMisto, out nUDILen, out nPOZNAM_ID, out eSerErr);
                    if (eSerErr != 0)
                    {
                        _scanner.ErrorBeep();
                        System.Windows.Forms.MessageBox.Show(m_cisChyba.GetErrText(eSerErr));
                    }
                    else
                    {
                        lblInfo.Text = szSerStav;
                        m_nScanPocetKusu++;
                    }
                    txtSerCislo.Focus();
                }
                else if (m_nSarze == 200)
                {
                    // backExpirace decides whether the form closes; an unrecognised code leaves it
                    // open with no message.
                    backExpirace(m_szSarze);
                }
                else
                {
                    if (m_nSarze == 300)
                    {
                        // For example, a filtered code of 28 characters with "13" at positions 20
                        // and 21 keeps only the six characters from position 22 in m_szSarze. The
                        // text box still shows the whole code, and shorter codes or other pairs
                        // are kept whole.
                        if (m_szSarze.Length >= 28)
                        {
                            string szID_file = m_szSarze.Substring(20, 2);
                            if (szID_file == "13")
                            {
                                m_szSarze = m_szSarze.Substring(22, 6);
                            }
                        }
                    }
                    // Every mode other than 400 and 200 closes after a single scan, without the
                    // length check that butOK_Click applies.
                    DialogResult = DialogResult.OK;
                }
            
            }
            catch (Exception ex)
            {
                // This also catches the conversion and substring exceptions that backExpirace can
                // raise for malformed scans.
                System.Windows.Forms.MessageBox.Show("Zachycena chyba: " + ex.Message, "!!! tmrRead_Tick !!!");
            }
        }

        #endregion

        #region  Funkce
        private void ClearForm()
        {
            lblInfo.Text = "";
            txtSerCislo.Text = "";
            txtSerCislo.Focus();
        }
        #endregion

        #region Udalsti objektu

        private void butOK_Click(object sender, EventArgs e)
        {
            if (m_nSarze == 400)
            {
                // The typed text replaces m_szSarze and is sent with the same arguments as the
                // scan path.
                m_szSarze = txtSerCislo.Text;

                int nET = 999;
                string szEstr = "";
                string szserial = "";
                string szSoucast = "";
                string szSerCislo = "";
                string szMistoX = "";
                int nIDSklad = 0;
                int nIDSklMisto = 0;
                double nMnozstvi = 0;
                string szUDI = "";
                int nUDILen = 0;
                int nPOZNAM_ID = 0;


                eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN(nIDUser, nIDBht, m_nIDTask, m_szCarKod, 0, 1, m_szSarze, m_szPaleta, m_nSarze.ToString(), m_szCislo, 0, 13, 1, 0, "", 0, out szEstr, out szserial, out szSoucast, out szSerCislo, out nIDSklad, out szMistoX, out nMnozstvi, out szUDI, out nIDSklMisto, out nUDILen, out nPOZNAM_ID, out nET);
                if (nET != 0)
                {
                    _scanner.ErrorBeep();
                    System.Windows.Forms.MessageBox.Show(m_cisChyba.GetErrText(nET));
                }
                else
                {
                    lblInfo.Text = szEstr;
                    // Clearing the box here means Krok zpět has nothing to send until another
                    // value is typed or scanned.
                    txtSerCislo.Text = "";
                    m_nScanPocetKusu++;
                }
                txtSerCislo.Focus();
            }
            else if (m_nSarze == 200)
            {
                string szT = txtSerCislo.Text;
                // Exactly six digits are required, so "2512" and "25AB31" both get the format
                // message.
                if (szT.Length != 6 || !Regex.IsMatch(szT, "^[0-9]{6}$"))
                {
                    System.Windows.Forms.MessageBox.Show("Špatný fotmát datumu expirace. Zadejte znovu.");
                    txtSerCislo.Text = "";
                    txtSerCislo.Focus();
                }
                else
                {
                    string szR = szT.Substring(0, 2);
                    szR = "20" + szR;
                    // Convert.ToInt32 throws on non-digits; the check above already sends a
                    // value like "25AB31" to the format message.
                    int nR = Convert.ToInt32(szR);

                    string szRR = szT.Substring(2, 2);
                    string szRRR = szT.Substring(4, 2);
                    int nRR = Convert.ToInt32(szRR);
                    int nRRR = Convert.ToInt32(szRRR);
                    // The month must be 1 to 12; the day is checked by the DateTime constructor,
                    // which throws on day 00 or a day past the month's end, such as 31 with month
                    // 04.
                    if (nRR > 0 && nRR < 13)
                    {
                        try
                        {
                            // date is built only as a check; the stored value is the six raw
                            // digits from the box.
                            DateTime date = new DateTime(nR, nRR, nRRR);
                            m_szSarze = txtSerCislo.Text;
                            DialogResult = DialogResult.OK;
                        }
                        catch
                        {
                            System.Windows.Forms.MessageBox.Show("Špatný fotmát datumu expirace. Zadejte znovu.");
                            txtSerCislo.Text = "";
                            txtSerCislo.Focus();
                        }
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("Špatný fotmát datumu expirace. Zadejte znovu.");
                        txtSerCislo.Text = "";
                        txtSerCislo.Focus();
                    }
                }
            }
            else
            {
                string szfNazev = txtSerCislo.Text;
                szfNazev = szfNazev.Trim();
                // Blank input or a single character after trimming is refused, for example "  A ";
                // the untrimmed text is what gets stored.
                if (szfNazev.Length <= 1)
                {
                    System.Windows.Forms.MessageBox.Show("Šarže musí být vyplněna.");
                    txtSerCislo.Text = "";
                    txtSerCislo.Focus();
                }
                else
                {
                    m_szSarze = txtSerCislo.Text;
                    DialogResult = DialogResult.OK;
                }
            }
        }

        private void butStorno_Click(object sender, EventArgs e)
        {
            // Does nothing when the box is empty; otherwise it asks first, with No as the default
            // button.
            if (txtSerCislo.Text.Length != 0)
            {
                MessageBoxButtons but = MessageBoxButtons.YesNo;
                if (System.Windows.Forms.MessageBox.Show("Chcete vymazat poslední načtené číslo",
                                "Krok zpět", but, MessageBoxIcon.Exclamation,
                                MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    int nET = 999;
                    string szEstr = "";
                    string szserial = "";
                    string szSoucast = "";
                    string szSerCislo = "";
                    string szMistoX = "";
                    int nIDSklad = 0;
                    int nIDSklMisto = 0;
                    double nMnozstvi = 0;
                    string szUDI = "";
                    int nUDILen = 0;
                    int nPOZNAM_ID = 0;

                    // Operation 14 removes the number; it sends the mode value as the store call.
                    eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN(nIDUser, nIDBht, m_nIDTask, m_szCarKod, 0, 1, txtSerCislo.Text, m_szPaleta, m_nSarze.ToString(), m_szCislo, 0, 14, 1, 0, "", 0, out szEstr, out szserial, out szSoucast, out szSerCislo, out nIDSklad, out szMistoX, out nMnozstvi, out szUDI, out nIDSklMisto, out nUDILen, out nPOZNAM_ID, out nET);
                    if (nET != 0)
                    {
                        _scanner.ErrorBeep();
                        System.Windows.Forms.MessageBox.Show(m_cisChyba.GetErrText(nET));
                    }
                    else
                    {
                        txtSerCislo.Text = "";
                        // Only a successful service call lowers the count and clears the box.
                        m_nScanPocetKusu--;
                    }
                    txtSerCislo.Focus();
                }
            }
        }

        private void btnKonec_Click(object sender, EventArgs e)
        {
            // Closes with OK in any mode and leaves m_szSarze as it is.
            DialogResult = DialogResult.OK;
        }
        #endregion

        /// <summary>
        /// Acts only on text longer than 8 characters that starts with "15" or "02"; anything else
        /// returns silently and the form stays open.
        /// </summary>
        private void backExpirace(string szText)
        {
            if((szText != null) && szText.Length > 8)
            {
                if ((szText.Substring(0, 2) == "15") || (szText.Substring(0, 2) == "02"))
                {
                    if (szText.Substring(0, 2) == "15")
                    {
                        // With prefix "15", the date digits are positions 2 to 7, read as year
                        // 20YY, then month, then day.
                        string szT = szText.Substring(2, 6);
                        if (szT.Length != 6)
                        {
                            System.Windows.Forms.MessageBox.Show("Špatný fotmát datumu expirace. Zadejte znovu.");
                            txtSerCislo.Text = "";
                            txtSerCislo.Focus();
                            return;
                        }
                        else
                        {
                            string szR = szT.Substring(0, 2);
                            szR = "20" + szR;
                            // Non-digit characters make Convert.ToInt32 throw; that exception is
                            // not caught here and reaches _scanner_Done's handler.
                            int nR = Convert.ToInt32(szR);

                            string szRR = szT.Substring(2, 2);
                            string szRRR = szT.Substring(4, 2);
                            int nRR = Convert.ToInt32(szRR);
                            int nRRR = Convert.ToInt32(szRRR);
                            if (nRR > 0 && nRR < 13)
                            {
                                try
                                {
                                    DateTime date = new DateTime(nR, nRR, nRRR);
                                    // Stores only the six date digits, not the whole scanned code.
                                    m_szSarze = szT;
                                    DialogResult = DialogResult.OK;
                                }
                                catch
                                {
                                    System.Windows.Forms.MessageBox.Show("Špatný fotmát datumu expirace. Zadejte znovu.");
                                    txtSerCislo.Text = "";
                                    txtSerCislo.Focus();
                                    return;
                                }
                            }
                            else
                            {
                                System.Windows.Forms.MessageBox.Show("Špatný fotmát datumu expirace. Zadejte znovu.");
                                txtSerCislo.Text = "";
                                txtSerCislo.Focus();
                                return;
                            }
                        }
                    }
                    if (szText.Substring(0, 2) == "02")
                    {
                        // With prefix "02", the date digits are positions 18 to 23. A text of 9 to
                        // 23 characters throws in Substring, and that exception is also handled in
                        // _scanner_Done.
                        string szT = szText.Substring(18, 6);
                        if (szT.Length != 6)
                        {
                            System.Windows.Forms.MessageBox.Show("Špatný fotmát datumu expirace. Zadejte znovu.");
                            txtSerCislo.Text = "";
                            txtSerCislo.Focus();
                            return;
                        }
                        else
                        {
                            string szR = szT.Substring(0, 2);
                            szR = "20" + szR;
                            int nR = Convert.ToInt32(szR);

                            string szRR = szT.Substring(2, 2);
                            string szRRR = szT.Substring(4, 2);
                            int nRR = Convert.ToInt32(szRR);
                            int nRRR = Convert.ToInt32(szRRR);
                            if (nRR > 0 && nRR < 13)
                            {
                                try
                                {
                                    DateTime date = new DateTime(nR, nRR, nRRR);
                                    m_szSarze = szT;
                                    DialogResult = DialogResult.OK;
                                }
                                catch
                                {
                                    System.Windows.Forms.MessageBox.Show("Špatný fotmát datumu expirace. Zadejte znovu.");
                                    txtSerCislo.Text = "";
                                    txtSerCislo.Focus();
                                    return;
                                }
                            }
                            else
                            {
                                System.Windows.Forms.MessageBox.Show("Špatný fotmát datumu expirace. Zadejte znovu.");
                                txtSerCislo.Text = "";
                                txtSerCislo.Focus();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the string contains at least one letter, digit, underscore, space,
        /// backslash, or one of + - . / % ( ) ,; callers pass one character at a time.
        /// </summary>
        public static bool JeCislo(string szRetezec)
        {
                Regex re1 = new Regex(@"[a-zA-Z_0-9\\+\-\ \.\/\%\(\)\,]");
                return re1.IsMatch(szRetezec);
        }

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

        private void FrmParametr_Closed(object sender, EventArgs e)
        {
            // Because the scanner was passed in, this detaches only this form's handler and leaves
            // the device registration alone.
            if (_scanner.IsOpenBar()) _scanner.DisableBar();
            UnRegisterEventScanner();
        }
    }
}
