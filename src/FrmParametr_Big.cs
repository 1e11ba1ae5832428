/*
 * Collects one parameter value on a handheld terminal, either typed into the text box or read by
 * the barcode scanner, and nSarze chooses how that value is handled. With 400, each value is sent
 * to BHT_Kont_Prij2_EAN with action 13 and counted, and the step-back button sends the text box
 * value with action 14 and uncounts it. With 200 the value must be a valid YYMMDD expiry date,
 * with 300 a scanned code may be cut down, and any other mode accepts the value as entered. The
 * caller sets the public properties before showing the form and reads szSarze and nPocetScanKusu
 * after it closes with DialogResult.OK. The constructor subscribes to the scanner's Done event,
 * Load enables the scanner bar, and Closed disables it and unsubscribes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CallWebServicesProject;
using DevTerminal.Library;
using Scanner.InterfaceDevice;
using NERO.WindowsCE.Interop;
using System.Text.RegularExpressions;

namespace TalteFen
{
	/// <summary>
	/// Form for scanning barcodes
	/// </summary>
	public class FrmParametr_Big : Form
	{
        /// <summary>
        /// Expected piece count, only stored and returned through nPocetKusu.
        /// </summary>
        private int m_nPocetKusu;
        /// <summary>
        /// Values the server accepted in mode 400: raised after each action 13 success and lowered
        /// after each action 14 success. The constructor starts it at 0.
        /// </summary>
        private int m_nScanPocetKusu;
        /// <summary>
        /// Mode selector read by Load, the scanner handler and butOK_Click: 400, 200, 300 or
        /// anything else. It is also sent to the server as text.
        /// </summary>
        private int m_nSarze;
        /// <summary>
        /// The collected value that the caller reads through szSarze; in mode 400 it holds the last
        /// value sent.
        /// </summary>
        private string m_szSarze;
        private string m_szCislo;
        private string m_szCarKod;
        private string m_szPaleta;
        private string m_szHeslo;
        private string m_szUser;
        private int m_nIDUser;
        private int m_nIDBht;
        private int m_nIDTask;
        private int m_nTyp;
        private string m_szSluzba;
        private int _IDCteckaPrijemKont;

        /// <summary>
        /// Turns nonzero server return codes into message text.
        /// </summary>
        private DevTerminal.Library.CisChyba m_cisChyba;

        #region controls
        private System.Windows.Forms.Button butStorno;
        /// <summary>
        /// Its WebServicesEAN member makes every server call in this form.
        /// </summary>
        private EANKusWebService eanKusWS;
        private TerminalWebService terminalWS;
        /// <summary>
        /// Supplies scanned codes through its Done event, and the error beep.
        /// </summary>
        private IScanner _scanner;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.TextBox txtSerCislo;
        private System.Windows.Forms.Button butOK;
        private System.Windows.Forms.Label lblEdit;
        private System.Windows.Forms.Button btnKonec;
        private System.Globalization.CultureInfo m_cultureInfo;
        #endregion

        /// <summary>
        /// The Done subscription made here is removed only in FrmParametr_Big_Closed, not in
        /// Dispose.
        /// </summary>
        public FrmParametr_Big(IScanner scanner, EANKusWebService eanKusWebService, TerminalWebService terminalWebService)
        {

            m_nIDTask = 0;
            m_nScanPocetKusu = 0;
            m_cisChyba = new DevTerminal.Library.CisChyba();
            InitializeComponent();
            _scanner = scanner;
            eanKusWS = eanKusWebService;
            terminalWS = terminalWebService;
            RegisterEventScanner();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// </summary>
        private void InitializeComponent()
        {
            this.butStorno = new System.Windows.Forms.Button();
            this.lblEdit = new System.Windows.Forms.Label();
            this.txtSerCislo = new System.Windows.Forms.TextBox();
            this.lblInfo = new System.Windows.Forms.Label();
            this.butOK = new System.Windows.Forms.Button();
            this.btnKonec = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // butStorno
            // 
            this.butStorno.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.butStorno.Location = new System.Drawing.Point(464, 283);
            this.butStorno.Name = "butStorno";
            this.butStorno.Size = new System.Drawing.Size(149, 55);
            this.butStorno.TabIndex = 5;
            this.butStorno.Text = "&0 Krok zpět";
            this.butStorno.Click += new System.EventHandler(this.butStorno_Click);
            this.butStorno.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // lblEdit
            // 
            this.lblEdit.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.lblEdit.Location = new System.Drawing.Point(66, 112);
            this.lblEdit.Name = "lblEdit";
            this.lblEdit.Size = new System.Drawing.Size(105, 31);
            // 
            // txtSerCislo
            // 
            this.txtSerCislo.AcceptsTab = true;
            this.txtSerCislo.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtSerCislo.Location = new System.Drawing.Point(66, 146);
            this.txtSerCislo.Name = "txtSerCislo";
            this.txtSerCislo.Size = new System.Drawing.Size(502, 31);
            this.txtSerCislo.TabIndex = 3;
            this.txtSerCislo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // lblInfo
            // 
            this.lblInfo.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.lblInfo.Location = new System.Drawing.Point(3, 9);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(631, 93);
            // 
            // butOK
            // 
            this.butOK.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.butOK.Location = new System.Drawing.Point(22, 283);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(149, 55);
            this.butOK.TabIndex = 4;
            this.butOK.Text = " &1 OK";
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // btnKonec
            // 
            this.btnKonec.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.btnKonec.Location = new System.Drawing.Point(22, 356);
            this.btnKonec.Name = "btnKonec";
            this.btnKonec.Size = new System.Drawing.Size(149, 55);
            this.btnKonec.TabIndex = 0;
            this.btnKonec.Text = "Konec";
            this.btnKonec.Click += new System.EventHandler(this.btnKonec_Click);
            // 
            // FrmParametr_Big
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(638, 425);
            this.ControlBox = false;
            this.Controls.Add(this.btnKonec);
            this.Controls.Add(this.lblEdit);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.txtSerCislo);
            this.Controls.Add(this.butOK);
            this.Controls.Add(this.butStorno);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "FrmParametr_Big";
            this.Text = "Sběr parametrů";
            this.Load += new System.EventHandler(this.FrmVydejSerCislo_Load);
            this.Closed += new System.EventHandler(this.FrmParametr_Big_Closed);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frm_KeyPress);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Shared KeyPress handler of butStorno and txtSerCislo. On butStorno, Enter becomes '0'
        /// and any other key passes to SetKey unchanged, so both Enter and '0' run the step back.
        /// </summary>
        private void but_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            char KeyChar = e.KeyChar;

            // Backspace leaves before the text box branch without setting Handled, so it still
            // edits the text.
            if (KeyChar == 8) return; // BackSpace

            if (KeyChar == 13 && sender.GetType() == typeof(Button)) // pokud se jedná o buttony tak potlačím další zpracování Enteru
            {
                Button but = (Button)sender;

                if (but == this.butStorno) KeyChar = '0';
                else if (but == this.butOK) KeyChar = '1';
            }
            else if (sender.GetType() == typeof(TextBox)) // pokud psal do textboxu a stisknul Enter tak odešlu
            {
                // Every key typed in the text box returns below without reaching SetKey, so typing
                // '0' there enters a digit instead of stepping back.
                if (KeyChar == 13)
                {
                    TextBox butT = (TextBox)sender;
                    if (butT == this.txtSerCislo)
                    {
                        e.Handled = true; // potlačím ťouknutí do textboxu a vyvolám akci butOk_Click
                        this.butOK_Click(this, e);
                    } // if (butT ==....)
                } // if (KeyChar == 13)
                return;
            }

            SetKey(KeyChar, e);
        }
        /// <summary>
        /// żiju zde proceduru pro stistknuti klavesy a to napříč všemi stisky klaves...
        /// </summary>
        /// <param name="cText"></param>
        public void SetKey(char cText, KeyPressEventArgs e)
        {
            char KeyChar = cText;

            // Only '0' has an effect: it focuses butStorno, runs its click logic and marks the key
            // handled so the character is not inserted. The method is public, so it can also be
            // called from outside the form.
            if (KeyChar == '0')
            {
                butStorno.Focus();
                butStorno_Click(butStorno, e);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Form-level handler that passes every key straight to SetKey.
        /// </summary>
        private void frm_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            char KeyChar = e.KeyChar;

            SetKey(KeyChar, e);
        }
        #endregion

        #region properties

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
        /// Reads and writes the top label directly rather than a field.
        /// </summary>
        public string szInfo
        {
            get { return lblInfo.Text; }
            set { lblInfo.Text = value; } 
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
        /// <summary>
        /// Read-only; the instance is created in the constructor.
        /// </summary>
        public DevTerminal.Library.CisChyba cisChyba
        {
            get { return m_cisChyba; }
        }
        public int IDCteckaPrijemKont
        {
            get { return _IDCteckaPrijemKont; }
            set { _IDCteckaPrijemKont = value; }
        }
        #endregion

        public System.Globalization.CultureInfo CultureInfo
        {
            get => m_cultureInfo;
            set => m_cultureInfo = value;
        }

        /// <summary>
        /// Opens the scanner bar if it is not open yet. Step back is enabled only in mode 400, the
        /// one mode that counts values on the server.
        /// </summary>
        private void FrmVydejSerCislo_Load(object sender, System.EventArgs e)
        {
            this.NastavVelikostFormulare();            

            if (!_scanner.IsOpenBar()) _scanner.EnableBar();

            this.txtSerCislo.Focus();
            if(nSarze == 400)
                this.butStorno.Enabled = true;
            else
                butStorno.Enabled = false;             
        }

        /// <summary>
        /// Goes full screen, then removes 20 pixels of height; a 640x480 screen, for example, ends
        /// up 640x460.
        /// </summary>
        private void NastavVelikostFormulare()
        {
            FullScreen.StartFullScreen(this);
            System.Drawing.Size size = new System.Drawing.Size(this.Size.Width, this.Size.Height - 20);
            this.Size = size;
        }



        /// <summary>
        /// Handles a scanned code. Characters are filtered one by one through JeCislo, and the
        /// result becomes both the text box content and m_szSarze before the mode branch. Any
        /// exception, from the web call or from backExpirace's Substring calls, is shown in a
        /// message box and the form stays open.
        /// </summary>
        private void _scanner_Done(object sender, ActionReadScannerCodeEventArgs e)
        {
            try
            {
                string szText = "";
                string s = e.ScannerCode;

                // Characters that fail JeCislo, such as control characters inside a code, are
                // dropped. Letters, digits and the listed punctuation are kept in their order.
                for (int i = 0; i < s.Length; i++)
                {
                    if (JeCislo(s.Substring(i, 1)))
                    { szText += s.Substring(i, 1); continue; }
                }
                m_szSarze = txtSerCislo.Text = szText;

                var return_ = "";
                var return2 = "";
                var return3 = "";
                var return4 = "";
                int return5 = 0;
                double return6 = 0;
                var return10 = "";
                int return7, return8, return9 = 0;

                if (m_nSarze == 400)
                {
                    int iRetValue = 999;
                    // Action 13 with the filtered scan. A nonzero code beeps and shows its text;
                    // zero shows the returned info and counts the piece. Unlike butOK_Click, the
                    // text box is not cleared here, so the scanned value stays available for Krok
                    // zpět.
                    eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN(nIDUser, nIDBht, m_nIDTask, m_szCarKod, 0, 1, m_szSarze, m_szPaleta, nSarze.ToString(), m_szCislo, 0, 13, 1, 0, "", 0, out string info, out return_, out return2, out return3, out return5, out return4, out return6, out return10, out return7, out return9, out return8, out iRetValue);
                    if (iRetValue != 0)
                    {
                        this._scanner.ErrorBeep();
                        MessageBox.Show(this.m_cisChyba.GetErrText(iRetValue));
                    }
                    else
                    {
                        lblInfo.Text = info;
                        m_nScanPocetKusu++;
                    }
                    this.txtSerCislo.Focus();
                }
                else if (m_nSarze == 200)
                {
                    backExpirace(m_szSarze);
                }
                else if (m_nSarze == 300)
                {
                    // A code of 28 or more characters with "13" at indexes 20 and 21 is cut to the
                    // six characters at indexes 22 to 27. Shorter codes, or codes without that
                    // marker, are kept whole.
                    if (m_szSarze.Length >= 28)
                    {
                        string tmpTyp = m_szSarze.Substring(20, 2);

                        if (tmpTyp == "13")
                            m_szSarze = m_szSarze.Substring(22, 6);

                    }

                    // Setting DialogResult on a form shown with ShowDialog closes it, so the
                    // caller gets m_szSarze at once.
                    DialogResult = DialogResult.OK;
                }
                else
                {
                    DialogResult = DialogResult.OK;// tady se nastaví DialogResult.OK v případě, že není sarze a scanuje se z panele paletového místa.
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Zachycena chyba: " + ex.Message, "!!! tmrRead_Tick !!!");
            }
            finally
            {
            }
        }

        /// <summary>
        /// Empties the info label and the text box and puts focus back on the input.
        /// </summary>
        private void ClearForm()
        {
            lblInfo.Text = "";
            txtSerCislo.Text = "";
            txtSerCislo.Focus();
        }

        /// <summary>
        /// Runs for the OK button and for Enter in the text box, and handles the typed value by
        /// mode.
        /// </summary>
        private void butOK_Click(object sender, System.EventArgs e)
        {
            if (m_nSarze == 400)
            {
                m_szSarze = txtSerCislo.Text;
                int iRetValue = 999;
                var return_ = "";
                var return2 = "";
                var return3 = "";
                var return4 = "";
                int return5 = 0;
                double return6 = 0;
                var return10 = "";
                int return7, return8, return9 = 0;

                // Same call as the scanner path, using the typed text. On success the text box is
                // cleared, so Krok zpět has nothing to undo until another value is entered.
                eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN(nIDUser, nIDBht, m_nIDTask, m_szCarKod, 0, 1, m_szSarze, m_szPaleta, nSarze.ToString(), m_szCislo, 0, 13, 1, 0, "", 0, out string info, out return_, out return2, out return3, out return5, out return4, out return6, out return10, out return7, out return9, out return8, out iRetValue);
                if (iRetValue != 0)
                {
                    this._scanner.ErrorBeep();
                    MessageBox.Show(this.m_cisChyba.GetErrText(iRetValue));
                }
                else
                {
                    lblInfo.Text = info;
                    txtSerCislo.Text = "";
                    m_nScanPocetKusu++;
                }
                this.txtSerCislo.Focus();
            }
            else if (m_nSarze == 200)
            {
                string sText = txtSerCislo.Text;

                // Exactly six digits, read as YYMMDD.
                if (sText.Length != 6 || !Regex.IsMatch(sText, "^[0-9]{6}$"))
                {
                    MessageBox.Show("Špatný fotmát datumu expirace. Zadejte znovu.");
                    txtSerCislo.Text = "";
                    txtSerCislo.Focus();
                }
                else
                {
                    string sYear = sText.Substring(0, 2);
                    sYear = "20" + sYear;
                    // Non-digit input never gets here; the check above sends it to the format
                    // message.
                    int iYear = Convert.ToInt32(sYear);
                    string sMonth = sText.Substring(2, 2);
                    string sDay = sText.Substring(4, 2);
                    // Worked example: "250631" gives year 2025, month 6 and day 31. The month
                    // passes the 1 to 12 test, but DateTime rejects 31 June, so the catch shows
                    // the format message.
                    int iMonth = Convert.ToInt32(sMonth);
                    int iDaySubstr = Convert.ToInt32(sDay);

                    if (iMonth > 0 && iMonth < 13)
                    {
                        try
                        {
                            // The DateTime is built only to check that the day exists in that
                            // month and year, including leap years: "240229" passes and "250229"
                            // fails.
                            System.DateTime date = new System.DateTime(iYear, iMonth, iDaySubstr);
                            // Stores the six typed characters, not a formatted date.
                            m_szSarze = txtSerCislo.Text;
                            DialogResult = DialogResult.OK;
                        }
                        catch
                        {
                            MessageBox.Show("Špatný fotmát datumu expirace. Zadejte znovu.");
                            txtSerCislo.Text = "";
                            txtSerCislo.Focus();
                        }
                    }
                    else
                    {
                        MessageBox.Show("Špatný fotmát datumu expirace. Zadejte znovu.");
                        txtSerCislo.Text = "";
                        txtSerCislo.Focus();
                    }
                }
            }
            else
            {
                string tmpSarze = txtSerCislo.Text;
                tmpSarze = tmpSarze.Trim();

                // The trimmed length must be at least 2. For example, " A " trims to "A" and is
                // rejected, while "AB" passes.
                if (tmpSarze.Length <= 1)
                {
                    MessageBox.Show("Šarže musí být vyplněna.");
                    txtSerCislo.Text = "";
                    txtSerCislo.Focus();
                }
                else
                {
                    // Stores the untrimmed text, so any surrounding spaces stay in szSarze.
                    m_szSarze = txtSerCislo.Text;
                    DialogResult = DialogResult.OK;
                }
            }
        }

        /// <summary>
        /// Offered only when the text box has text, with No as the default button. It sends the
        /// current text with action 14 instead of 13; on success it clears the text and lowers the
        /// counter.
        /// </summary>
        private void butStorno_Click(object sender, System.EventArgs e)
        {
            if (txtSerCislo.Text.Length != 0)
            {
                MessageBoxButtons buttons = MessageBoxButtons.YesNo;
                if (MessageBox.Show("Chcete vymazat poslední načtené číslo", "Krok zpět", buttons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    int iRetValue = 999;
                    var return_ = "";
                    var return2 = "";
                    var return3 = "";
                    var return4 = "";
                    int return5 = 0;
                    double return6 = 0;
                    var return10 = "";
                    int return7, return8, return9 = 0;

                    eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN(nIDUser, nIDBht, m_nIDTask, m_szCarKod, 0, 1, txtSerCislo.Text, m_szPaleta, nSarze.ToString(), m_szCislo, 0, 14, 1, 0, "", 0, out string info, out return_, out return2, out return3, out return5, out return4, out return6, out return10, out return7, out return9, out return8, out iRetValue);
                    if (iRetValue != 0)
                    {
                        this._scanner.ErrorBeep();
                        MessageBox.Show(this.m_cisChyba.GetErrText(iRetValue));
                    }
                    else
                    {
                        txtSerCislo.Text = "";
                        m_nScanPocetKusu--;
                    }
                    this.txtSerCislo.Focus();
                }
            }
        }

        /// <summary>
        /// Closes with OK in every mode and leaves m_szSarze as it is. In mode 400 the caller gets
        /// the count collected so far.
        /// </summary>
        private void btnKonec_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Extracts an expiry date from a scanned code longer than 8 characters. A code starting
        /// "15" gives the six characters after the prefix, and one starting "02" gives six
        /// characters from index 18. Either is checked as YYMMDD the same way as in butOK_Click,
        /// and on success only those six characters are stored. Other prefixes, and codes of 8 or
        /// fewer characters, leave the form open with no message.
        /// </summary>
        private void backExpirace(string szText)
        {
            if (szText != null && szText.Length > 8)
            {
                if (szText.Substring(0, 2) == "15" ||
                    szText.Substring(0, 2) == "02")
                {
                    if (szText.Substring(0, 2) == "15")
                    {
                        // For example, "15250115..." gives "250115", which is 15 January 2025.
                        string S = szText.Substring(2, 6);

                        if (S.Length != 6)
                        {
                            MessageBox.Show("Špatný fotmát datumu expirace. Zadejte znovu.");
                            txtSerCislo.Text = "";
                            txtSerCislo.Focus();
                            return;
                        }

                        string sYear = S.Substring(0, 2);
                        sYear = "20" + sYear;
                        int iYear = Convert.ToInt32(sYear);
                        string sMonth = S.Substring(2, 2);
                        string sDay = S.Substring(4, 2);
                        int iMonth = Convert.ToInt32(sMonth);
                        int iDaySubstr = Convert.ToInt32(sDay);

                        if (iMonth > 0 && iMonth < 13)
                        {
                            try
                            {
                                System.DateTime date = new System.DateTime(iYear, iMonth, iDaySubstr);
                                m_szSarze = S;
                                DialogResult = DialogResult.OK;
                            }
                            catch
                            {
                                MessageBox.Show("Špatný fotmát datumu expirace. Zadejte znovu.");
                                txtSerCislo.Text = "";
                                txtSerCislo.Focus();
                                return;
                            }
                        }
                        else
                        {
                            MessageBox.Show("Špatný fotmát datumu expirace. Zadejte znovu.");
                            txtSerCislo.Text = "";
                            txtSerCislo.Focus();
                            return;
                        }
                    }
                    else if (szText.Substring(0, 2) == "02")
                    {
                        // Needs at least 24 characters. A shorter "02" code makes Substring throw,
                        // and the message then comes from the catch in _scanner_Done.
                        string S = szText.Substring(18, 6);

                        if (S.Length != 6)
                        {
                            MessageBox.Show("Špatný fotmát datumu expirace. Zadejte znovu.");
                            txtSerCislo.Text = "";
                            txtSerCislo.Focus();
                            return;
                        }

                        string sYear = S.Substring(0, 2);
                        sYear = "20" + sYear;
                        int iYear = Convert.ToInt32(sYear);
                        string sMonth = S.Substring(2, 2);
                        string sDay = S.Substring(4, 2);
                        int iMonth = Convert.ToInt32(sMonth);
                        int iDaySubstr = Convert.ToInt32(sDay);

                        if (iMonth > 0 && iMonth < 13)
                        {
                            try
                            {
                                System.DateTime date = new System.DateTime(iYear, iMonth, iDaySubstr);
                                m_szSarze = S;
                                DialogResult = DialogResult.OK;
                            }
                            catch
                            {
                                MessageBox.Show("Špatný fotmát datumu expirace. Zadejte znovu.");
                                txtSerCislo.Text = "";
                                txtSerCislo.Focus();
                                return;
                            }
                        }
                        else
                        {
                            MessageBox.Show("Špatný fotmát datumu expirace. Zadejte znovu.");
                            txtSerCislo.Text = "";
                            txtSerCislo.Focus();
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Tests a string against one character class: ASCII letters, digits, underscore,
        /// backslash, plus, minus, space, dot, slash, percent, parentheses and comma. IsMatch finds
        /// a match anywhere, so in a longer string one matching character is enough. A new Regex is
        /// built on each call, which means once per character of a scan.
        /// </summary>
        public static bool JeCislo(string szRetezec)
        {
            string m_cString = @"[a-zA-Z_0-9\\+\-\ \.\/\%\(\)\,]";
            var m_cRegex = new Regex(m_cString);
            return m_cRegex.IsMatch(szRetezec);
        }

        private void RegisterEventScanner()
        {
            _scanner.Done += new ActionReadScannerCodeHandler(_scanner_Done);
        }

        private void UnRegisterEventScanner()
        {
            // Removing with a new delegate works because delegate equality compares the target and
            // the method.
            _scanner.Done -= new ActionReadScannerCodeHandler(_scanner_Done);
        }

        /// <summary>
        /// Turns the scanner bar off and detaches the handler, so later scans no longer reach this
        /// closed form.
        /// </summary>
        private void FrmParametr_Big_Closed(object sender, System.EventArgs e)
        {
            if (_scanner.IsOpenBar()) _scanner.DisableBar();
            UnRegisterEventScanner();
        }
    }
}
