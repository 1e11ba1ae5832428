/*
 * A modal dialog for a handheld terminal that records serial numbers for a receiving task through
 * the EAN web service. Each barcode read raises the scanner's Done event, and the "Uložit ručně"
 * button sends typed text; both increment the piece counter when the service returns status 0. The
 * OK button either approves the typed serial number or, after the Interval button has been
 * pressed, sends it with a piece count taken from txtPocet. The caller sets the user, terminal,
 * task and connection IDs before showing the form, and reads nScanPocetKusu back after it closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using NERO.WindowsCE.Interop;

namespace TalteFen
{//-------------------------------------------------------------------------------
	public class FrmPrijSerCislo : System.Windows.Forms.Form
	{//---------------------------------------------------------------------------
    private System.Windows.Forms.Button btnInterval;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.TextBox txtPocet;
    private System.Windows.Forms.Button btnRucne;
    private System.Windows.Forms.Label label_Popis;
    private System.Windows.Forms.Label lblInfo;
    private System.Windows.Forms.TextBox txtSerCislo;
    private System.Windows.Forms.Button butOK;
    private System.Windows.Forms.Button butStorno;
    /// <summary>
    /// Counts pieces accepted in this dialog: one per successful scan or manual save. A successful
    /// interval submission in butOK_Click overwrites it with the count the service returns.
    /// </summary>
    private int m_nScanPocetKusu;
    private string m_szHeslo;
    private string m_szUser;
    private int m_nIDUser;
    private int m_nIDBht;
    private int m_nIDTask;
    private int m_nIDCteckaPrijemKont;
    private int m_nTyp;
    private string m_szSluzba;
    private string m_szString_out;
    private int m_nTyp_Scanu;
    /// <summary>
    /// Interval mode flag. It is false after Load, and only btnInterval_Click sets it true, so OK
    /// stays in interval mode for the rest of the form's life once that button is pressed.
    /// </summary>
    private bool m_bInterval;
    /// <summary>
    /// Turns a nonzero status code from the web service into the message text shown to the user.
    /// </summary>
    private DevTerminal.Library.CisChyba m_cisChyba;
    private DevTerminal.Library.ValidVersion m_ValidVersion;
    private CallWebServicesProject.EANKusWebService eanKusWS;
    private CallWebServicesProject.TerminalWebService terminalWS;
		// The Scanner
    private Scanner.InterfaceDevice.IScanner _scanner = null;
    //
    private System.Globalization.CultureInfo m_oCultureInfo = null;
    //
    public FrmPrijSerCislo(Scanner.InterfaceDevice.IScanner scanner, CallWebServicesProject.EANKusWebService eanKusWebService, CallWebServicesProject.TerminalWebService terminalWebService)
		{//----------------------------------------
			m_nIDTask = 0;
			m_nScanPocetKusu = 0;
			m_cisChyba = new DevTerminal.Library.CisChyba();
			//
			InitializeComponent();
      //
      _scanner = scanner;
      // The scanner must be stored before RegisterEventScanner runs below, because subscribing to
      // Done dereferences it. From here until Closed, every barcode read reaches _scanner_Done.
      eanKusWS = eanKusWebService;
      terminalWS = terminalWebService;
			//
			RegisterEventScanner();
      //
		}
	
	protected override void Dispose( bool disposing )
	{//----------------------------------
		base.Dispose( disposing );
	}
	#region Windows Form Designer generated code
		private void InitializeComponent()
		{//------------------------------
            this.btnInterval = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.txtPocet = new System.Windows.Forms.TextBox();
            this.btnRucne = new System.Windows.Forms.Button();
            this.label_Popis = new System.Windows.Forms.Label();
            this.lblInfo = new System.Windows.Forms.Label();
            this.txtSerCislo = new System.Windows.Forms.TextBox();
            this.butOK = new System.Windows.Forms.Button();
            this.butStorno = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnInterval
            // 
            this.btnInterval.Location = new System.Drawing.Point(152, 134);
            this.btnInterval.Name = "btnInterval";
            this.btnInterval.TabIndex = 0;
            this.btnInterval.Size = new System.Drawing.Size(76, 36);
            this.btnInterval.Text = "Interval";
            this.btnInterval.Click += new System.EventHandler(this.btnInterval_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 150);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(40, 16);
            //
            // txtPocet
            // 
            this.txtPocet.Location = new System.Drawing.Point(84, 146);
            this.txtPocet.Name = "txtPocet";
            this.txtPocet.Size = new System.Drawing.Size(60, 23);
            this.txtPocet.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.Text = "Počet";
            //
            // btnRucne
            // 
            this.btnRucne.Location = new System.Drawing.Point(152, 74);
            this.btnRucne.Name = "btnRucne";
            this.btnRucne.TabIndex = 3;
            this.btnRucne.Size = new System.Drawing.Size(76, 36);
            this.btnRucne.Text = "Uložit ručně";
            this.btnRucne.Click += new System.EventHandler(this.btnRucne_Click);
            // 
            // label_Popis
            // 
            this.label_Popis.Location = new System.Drawing.Point(12, 70);
            this.label_Popis.Name = "label_Popis";
            this.label_Popis.Size = new System.Drawing.Size(40, 16);
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new System.Drawing.Point(4, 2);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(228, 60);
            // 
            // txtSerCislo
            // 
            this.txtSerCislo.AcceptsTab = true;
            this.txtSerCislo.Location = new System.Drawing.Point(8, 90);
            this.txtSerCislo.Name = "txtSerCislo";
            this.txtSerCislo.Size = new System.Drawing.Size(140, 23);
            this.txtSerCislo.TabIndex = 6;
            // 
            // butOK
            // 
            this.butOK.Location = new System.Drawing.Point(36, 218);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(76, 36);
            this.butOK.TabIndex = 7;
            this.butOK.Text = " &1 OK";
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // butStorno
            // 
            this.butStorno.Location = new System.Drawing.Point(152, 218);
            this.butStorno.Name = "butStorno";
            this.butStorno.Size = new System.Drawing.Size(80, 36);
            this.butStorno.TabIndex = 8;
            this.butStorno.Text = "&0 Krok zpět";
            this.butStorno.Click += new System.EventHandler(this.butStorno_Click);
            // 
            // FrmPrijSerCislo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(236, 257);
            this.ControlBox = false;
            this.Controls.Add(this.btnInterval);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtPocet);
            this.Controls.Add(this.btnRucne);
            this.Controls.Add(this.label_Popis);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.txtSerCislo);
            this.Controls.Add(this.butOK);
            this.Controls.Add(this.butStorno);
            this.Name = "FrmPrijSerCislo";
            this.Text = "Sériové číslo";
            this.Load += new System.EventHandler(this.FrmPrijSerCislo_Load);
            this.Closed += new System.EventHandler(this.FrmPrijSerCislo_Closed);
            this.ResumeLayout(false);
        }

    #endregion
    public string szSluzba
    {
        get { return m_szSluzba; }
        set { m_szSluzba = value; }
    }
    public string szUser //pøihlašovací jméno uživatele
    {
        get { return m_szUser; }
        set { m_szUser = value; }
    }
    /// <summary>
    /// nIDUser, nIDBht, nIDTask and nIDCteckaPrijemKont are passed as-is in every web service call,
    /// so they must be set before the form receives scans or clicks.
    /// </summary>
    public int nIDUser //IID_User uživatele
    {
        get { return m_nIDUser; }
        set { m_nIDUser= value;}
    }
    public int nIDBht //IID_Bht skeneru
    {
        get  { return m_nIDBht; }
        set { m_nIDBht= value;  }
    }
		public int nTyp
		{
			get { return m_nTyp;}
			set { m_nTyp= value;}
		}
		public string szHeslo //heslo uživatele
		{
			get { return m_szHeslo;}
			set { m_szHeslo= value;}
		}
		/// <summary>
		/// Reads and writes the label directly, so text set before the form is shown appears at
		/// once; a successful scan or manual save replaces it with the service's reply.
		/// </summary>
		public string szInfo
		{
			get { return lblInfo.Text; }
			set { lblInfo.Text = value; }
		}
		public int nIDTask
		{
			get { return m_nIDTask;}
			set { m_nIDTask= value;}
		}
    /// <summary>
    /// Pro systémové spojení = ID Control_Prijem_Kont
    /// </summary>
    public int nIDCteckaPrijemKont
    {
        get { return m_nIDCteckaPrijemKont; }
        set { m_nIDCteckaPrijemKont = value; }
    }
		/// <summary>
		/// The setter has no side effects; callers read this after the dialog closes to learn how
		/// many pieces were taken.
		/// </summary>
		public int nScanPocetKusu
		{
			get { return m_nScanPocetKusu;}
			set 
			{
				m_nScanPocetKusu= value;
			}
		}
		public DevTerminal.Library.CisChyba cisChyba
		{
			get { return m_cisChyba;}
		}
    public string szString_out
    {
        get { return m_szString_out; }
        set { m_szString_out = value; }
    }
    public int nTyp_Scanu
    {
        get { return m_nTyp_Scanu; }
        set { m_nTyp_Scanu = value; }
    }
    public System.Globalization.CultureInfo CultureInfo
    {
        get { return m_oCultureInfo; }
        set { m_oCultureInfo = value; }
    }
		#region Events
		/// <summary>
		/// Key routing for buttons and text boxes. Backspace (8) is ignored. Enter on a button
		/// becomes that button's hotkey digit. Other text box keys return without reaching SetKey,
		/// so typed digits are not taken as hotkeys.
		/// </summary>
		private void but_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) 
		{//------------------------------------------------------------------------------
			char c = e.KeyChar;
			//
			if(c == 8) return;
    //
    if (c == 13 && sender.GetType() == typeof(System.Windows.Forms.Button))
    {
        // The check uses exact type equality, so only a plain Button qualifies. Enter on OK maps
        // to '1', but SetKey acts only on '0', so that mapping has no effect there.
        Button b = (Button)sender;
        //
        if (b == butStorno) c = '0';
        else if (b == butOK) c = '1';
    }
    else if (sender.GetType() == typeof(System.Windows.Forms.TextBox))
    {//TEXTBOX
        // Enter in the serial-number box is swallowed and moves focus to the Storno button rather
        // than submitting.
        if (c == 13)
        {
            TextBox txt = (TextBox)sender;
            if (txt == txtSerCislo)
            {
                e.Handled = true;
                butStorno.Focus();
            }
            //
        }
        //
        return;
    }
    //
    SetKey(c, e);
		}
	/// <summary>
	/// Acts only on '0': it focuses Storno and runs its click handler, which closes the dialog with
	/// Cancel. Every other character is left unhandled.
	/// </summary>
	public void SetKey(char cText, System.Windows.Forms.KeyPressEventArgs e)
	{//----------------------------------------------------------------
			if (cText == '0') { 
				butStorno.Focus();
				butStorno_Click(butStorno, e);
          e.Handled = true; }
	}
	//---------------------------------------------------------------
	private void frm_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
	{//---------------------------------------------------------------
		// Form-level keys go straight to SetKey, so pressing '0' anywhere that reaches this
		// handler backs out of the dialog.
		char c = e.KeyChar;
		//
		SetKey(c, e);
	}
		#endregion Events
		#region Event Handlers
		/// <summary>
		/// Setup when the form is first shown: it starts in single-serial mode with the count box
		/// disabled, and the scan bar is enabled only if it is not already open.
		/// </summary>
		private void FrmPrijSerCislo_Load(object sender, System.EventArgs e)
		{//-----------------------------------------------------------------
            NastavVelikostFormulare();
            //
            txtPocet.Enabled = false;
            m_bInterval = false;
            //
            if (!_scanner.IsOpenBar()) _scanner.EnableBar();
            //
            txtSerCislo.Focus();
		}
        private void NastavVelikostFormulare()
        {//---------------------------------
            NERO.WindowsCE.Interop.FullScreen.StartFullScreen(this);
            // After going full screen, the height is reduced by 20 pixels; for example, a
            // 320-pixel-tall form becomes 300.
            System.Drawing.Size velkost_limit = new System.Drawing.Size(this.Size.Width, this.Size.Height-20);
            this.Size = velkost_limit;
        }

        /// <summary>
        /// Handles one barcode read: it keeps the allowed characters, shows them in the text box,
        /// and submits them as a scanned serial number.
        /// </summary>
        private void _scanner_Done(object sender, Scanner.InterfaceDevice.ActionReadScannerCodeEventArgs e)
        {//--------------------------------
            try
            {
                // The bar stays disabled while the web service call runs, so a second read cannot
                // arrive mid-call. The finally block re-enables it on every path, including
                // exceptions.
                _scanner.DisableBar();
                //
                string szCislo = "";
                string szKod = e.ScannerCode;
                //
                for (int i = 0; i < szKod.Length; i++)
                {//for
                    // Keeps each character that JeCislo accepts and drops the rest. For example,
                    // "AB-12\r" becomes "AB-12", because the carriage return is not in the allowed
                    // set.
                    if (JeCislo(szKod.Substring(i, 1)))
                        szCislo += szKod.Substring(i, 1);
                }
                //
                txtSerCislo.Text = szCislo;
                //
                int nStav_out = 999;
                string szText_out = "";
                string szCodeSupl_out = "";
                string szSluzba = "";
                string szUser = "";
                string szPopis_out = "";
                int nPocitadlo_out = 0;
                double nNasobMnozstvi = 0;
                string szProgram = "";
                double dPrichoziPocet = 0;
                int iMistoPrvni = 0;
                int nIDKontKontrola = 0;
                int nIDCfg = 0;
                //
                eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask, "", 0, 0, "", "", "", "", 0, (int)Enums.EANPrijKontCommandType.prcKodeBlinkPrvniVolba, (int)Enums.TypEAN.SerCisloScan, m_nIDCteckaPrijemKont, szCislo, 0, ref szText_out, ref szCodeSupl_out, ref szSluzba, ref szUser, ref nPocitadlo_out, ref szPopis_out, ref nNasobMnozstvi, ref szProgram, ref dPrichoziPocet, ref nIDKontKontrola, ref iMistoPrvni, ref nIDCfg, ref nStav_out);
                //
                if(nStav_out != 0)
                {
                    System.Windows.Forms.MessageBox.Show(m_cisChyba.GetErrText(nStav_out));
                }
                else
                {
                    lblInfo.Text = szText_out;
                    // Only the status code and the reply text are used from the many outputs of
                    // the call. A status of 0 means the piece was accepted.
                    nScanPocetKusu++;
                }
                //
            }//
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Zachycena chyba: " + ex.Message, "!!! tmrRead_Tick !!!");
            }
            finally
            {
                _scanner.EnableBar();
            }
        }
        /// <summary>
        /// Resets the info text and serial box and returns focus to the box ready for the next
        /// entry.
        /// </summary>
        private void ClearForm()
        {//--------------------
            lblInfo.Text = "";
            txtSerCislo.Text = "";
            txtSerCislo.Focus();
        }
        /// <summary>
        /// Tests a string for at least one character from the set: letters A–Z/a–z, digits,
        /// underscore, backslash, plus, minus, space, dot, slash, percent, parentheses and comma.
        /// Callers pass one character at a time, so this acts as a per-character whitelist; letters
        /// and symbols are accepted, not only digits.
        /// </summary>
        public static bool JeCislo(string szRetezec)
        {//----------------------------------------
		    System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex("[a-zA-Z_0-9\\\\+\\-\\ \\.\\/\\%\\(\\)\\,]");
		    return r.IsMatch(szRetezec);
        }

        /// <summary>
        /// OK submits the serial number in the text box. In single mode it uses the approve
        /// command; in interval mode it uses the fixed-interval command with a count. Success
        /// closes the dialog with DialogResult.Cancel in both modes, and failure keeps it open with
        /// focus on the serial box.
        /// </summary>
        private void butOK_Click(object sender, System.EventArgs e)
        {//--------------------------------------
            if (!m_bInterval)
            {//INTERVAL NEBYL ZADAN
                int nStav_out = 999;
                string szText_out = "";
                string szCodeSupl_out = "";
                string szSluzba = "";
                string szUser = "";
                string szPopis_out = "";
                int nPocitadlo_out = 0;
                double nNasobMnozstvi = 0;
                string szProgram = "";
                double dPrichoziPocet = 0;
                int iMistoPrvni = 0;
                int nIDKontKontrola = 0;
                int nIDCfg = 0;
                eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask, "", 0, 0, "", "", "", "", 0, (int)Enums.EANPrijKontCommandType.prcSchvalit, (int)Enums.TypEAN.SerCislo, m_nIDCteckaPrijemKont, txtSerCislo.Text, 0, ref szText_out, ref szCodeSupl_out, ref szSluzba, ref szUser, ref nPocitadlo_out, ref szPopis_out, ref nNasobMnozstvi, ref szProgram, ref dPrichoziPocet, ref nIDKontKontrola, ref iMistoPrvni, ref nIDCfg, ref nStav_out);
                if(nStav_out != 0)
                {
                    System.Windows.Forms.MessageBox.Show(m_cisChyba.GetErrText(nStav_out));
                    txtSerCislo.Focus();
                }
                else
                {
                    this.DialogResult = DialogResult.Cancel;
                }
            }
            else
            {
		        int nStav = 999;
                string szText_out = "";
                string szCodeSupl_out = "";
                string szSluzba = "";
                string szUser = "";
                string szPopis_out = "";
                int nPocitadlo_out = 0;
                double nNasobMnozstvi = 0;
                string szProgram = "";
                double dPrichoziPocet = 0;
                int iMistoPrvni = 0;
                int nIDKontKontrola = 0;
                int nIDCfg = 0;
				        int nPocet = 0;

                // An empty or non-integer count becomes 0. For example, "abc" gives 0, while "-5"
                // parses to -5 and passes the zero check below.
                if (txtPocet.Text == "") nPocet = 0;
                else if (!int.TryParse(txtPocet.Text, out nPocet)) nPocet = 0;

                // A zero count stops here with a prompt, and no service call is made.
                if (nPocet == 0)
                {
                    System.Windows.Forms.MessageBox.Show("Musíte zadat interval.");
                    txtPocet.Focus();
                    return;
                }

                // The count goes in the fifth argument, which the single-mode and manual calls
                // leave at 0.
                eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask, "", nPocet, 0, "", "", "", "", 0, (int)Enums.EANPrijKontCommandType.prcFixInterval, (int)Enums.TypEAN.SerCislo, m_nIDCteckaPrijemKont, txtSerCislo.Text, 0, ref szText_out, ref szCodeSupl_out, ref szSluzba, ref szUser, ref nPocitadlo_out, ref szPopis_out, ref nNasobMnozstvi, ref szProgram, ref dPrichoziPocet, ref nIDKontKontrola, ref iMistoPrvni, ref nIDCfg, ref nStav);
                if(nStav != 0)
                {
                    _scanner.ErrorBeep();
                    System.Windows.Forms.MessageBox.Show(m_cisChyba.GetErrText(nStav));
                    txtSerCislo.Focus();
                }
                else
                {
                    // Convert.ToInt32 rounds half to even, so a returned 2.5 gives 2 and 3.5 gives
                    // 4. This replaces, not adds to, the pieces counted by earlier scans.
                    nScanPocetKusu = Convert.ToInt32(dPrichoziPocet);
                    this.DialogResult = DialogResult.Cancel;
                }
            }
        }

        /// <summary>
        /// Switches OK into interval mode and enables the count box. Nothing shown switches it
        /// back.
        /// </summary>
        private void btnInterval_Click(object sender, System.EventArgs e)
        {//--------------------------------------------
            txtPocet.Enabled = true;
            m_bInterval = true;
            txtPocet.Focus();
        }

        /// <summary>
        /// Submits typed text unfiltered, unlike a scan, with the same command but the non-scan
        /// serial type. The box is cleared and refocused whether or not the service accepts it, and
        /// an error also sounds the scanner's error beep.
        /// </summary>
        private void btnRucne_Click(object sender, System.EventArgs e)
        {//--------------------------------------------
            int nStav_out = 999;
            string szText_out = "";
            string szCodeSupl_out = "";
            string szSluzba = "";
            string szUser = "";
            string szPopis_out = "";
            int nPocitadlo_out = 0;
            double nNasobMnozstvi = 0;
            string szProgram = "";
            double dPrichoziPocet = 0;
            int iMistoPrvni = 0;
            int nIDKontKontrola = 0;
            int nIDCfg = 0;
            eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask, "", 0, 0, "", "", "", "", 0, (int)Enums.EANPrijKontCommandType.prcKodeBlinkPrvniVolba, (int)Enums.TypEAN.SerCislo, m_nIDCteckaPrijemKont, txtSerCislo.Text, 0, ref szText_out, ref szCodeSupl_out, ref szSluzba, ref szUser, ref nPocitadlo_out, ref szPopis_out, ref nNasobMnozstvi, ref szProgram, ref dPrichoziPocet, ref nIDKontKontrola, ref iMistoPrvni, ref nIDCfg, ref nStav_out);
            //
            if(nStav_out != 0)
            {
                _scanner.ErrorBeep();
                System.Windows.Forms.MessageBox.Show(m_cisChyba.GetErrText(nStav_out));
            }
            else
            {
                lblInfo.Text = szText_out;
                nScanPocetKusu++;
            }
            //
            txtSerCislo.Text = "";
            txtSerCislo.Focus();
        }

        /// <summary>
        /// Backing out clears the output string and closes with Cancel; counts already taken stay
        /// in nScanPocetKusu.
        /// </summary>
        private void butStorno_Click(object sender, System.EventArgs e)
        {//-------------------------------------
            m_szString_out = "";
            this.DialogResult = DialogResult.Cancel;
        }
		#endregion Event Handlers
        #region "RegisterEventScanner"
        /// <summary>
        /// Zaregistruji se pro barcode
        /// </summary>
        private void RegisterEventScanner()
        {//-----------------------
            _scanner.Done += new Scanner.InterfaceDevice.ActionReadScannerCodeHandler(_scanner_Done);
        }
        #endregion
        #region "UnRegisterEventScanner"
        /// <summary>
        /// Odregistruji se pro barcode
        /// </summary>
        private void UnRegisterEventScanner()
        {//-----------------------
            // Removing a new delegate with the same target and method detaches the one added in
            // RegisterEventScanner.
            _scanner.Done -= new Scanner.InterfaceDevice.ActionReadScannerCodeHandler(_scanner_Done);
        }
        #endregion
        /// <summary>
        /// Disables the bar if open and detaches from Done, so scans after the dialog closes no
        /// longer reach this form.
        /// </summary>
        private void FrmPrijSerCislo_Closed(object sender, EventArgs e)
        {
            if(_scanner.IsOpenBar()) _scanner.DisableBar();
            //
            UnRegisterEventScanner();
        }
  }
}
