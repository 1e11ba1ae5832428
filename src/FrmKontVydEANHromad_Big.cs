/*
 * Drives a handheld-terminal screen that checks goods being issued against a task, one scanned
 * item at a time, through an EAN web service. A goods code arrives from the scanner's Done event
 * or from Enter in the goods box, and SendKod or txtZbozi_KeyPress strips it and calls ReadZbozi.
 * ReadZbozi stores the maximum count and a reader ID in fields that every later service call
 * reuses. The scanned position must then match, and a package code or Enter in the package box
 * sends the line with the entered count. Digit keys 0 to 3 act as the four buttons; Save ends the
 * dialog with OK and Interrupt with Cancel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using NERO.WindowsCE.Interop;

using DevTerminal.Library;
using System.Globalization;

using Scanner.InterfaceDevice;


using CallWebServicesProject;

namespace TalteFen
{
	public class FrmKontVydEANHromad_Big : System.Windows.Forms.Form
	{
        private string m_szSluzba;
        /// <summary>
        /// Sent as the fourth service argument when a line is sent or when Interrupt or the list is
        /// used. It starts empty and changes only through szDoklad; Save sends txtZbozi.Text in
        /// that slot instead.
        /// </summary>
        private string m_szDoklad;
        private string m_szUser;
        private string m_szHeslo;				
        /// <summary>
        /// Upper bound for the entered count, written as an out value by the lookup call in
        /// ReadZbozi. Every count check compares against it, so before the first lookup it is 0 and
        /// any positive count is rejected.
        /// </summary>
        private double m_fMaxPocet;
        private int m_nIDUser;
		private int m_nIDBht;		
		private int m_nIDTask;
        /// <summary>
        /// Reset to 0 on Load, then filled by ReadZbozi's lookup and passed to every later service
        /// call and to the serial-number form.
        /// </summary>
        private int m_nIDCteckaVydejKont;
        /// <summary>
        /// Value 38 switches the form to the behaviour marked "Presun" and "relace": the position
        /// label reads "Relace", the count is fixed at 1 and the info label is cleared after a
        /// send.
        /// </summary>
        private int m_nTyp;		        
                
		/// <summary>
		/// Turns non-zero service return codes into the text shown in every error message box.
		/// </summary>
		private CisChyba m_cisChyba;

        private string m_szInfo;
        private string m_szScan_String;
		
		// labels       
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label4;
            
        private System.Windows.Forms.Button butUlozit;
        private System.Windows.Forms.Button butPrerusit;

		private System.Windows.Forms.TextBox txtPocet;
        public System.Data.DataSet m_dsCisSkoda;
        private System.Windows.Forms.Label labelPozice;
        private System.Windows.Forms.TextBox txtZbozi;
        public struCisSkoda[] dataStoreCisSkoda;
        private TextBox txtNazev;
        private TextBox txtJednotka;
        private Label lblInfo;
        private Button butZbyva;
        private TextBox txtSarze;
        private Button butStorno;
        private Label label1;
        private TextBox txtPozice;
        private TextBox txtObal;

       
        /// <summary>
        /// Its Done event is subscribed for the form's lifetime except while the serial-number
        /// dialog is open, and it is unsubscribed when the form closes.
        /// </summary>
        private IScanner _scanner;

        CallWebServicesProject.TerminalWebService terminalWS = null;
        CallWebServicesProject.EANKusWebService eanKusWS = null;
        /// <summary>
        /// Bound by ReadZbozi to the first table the lookup returns; its SelectedValue is converted
        /// to int and sent as text with each line.
        /// </summary>
        private ComboBox cbBaleni;
        private CultureInfo m_cultInfo;

        /// <summary>
        /// The handler is registered after InitializeComponent, so the text boxes it uses already
        /// exist when a scan arrives.
        /// </summary>
        public FrmKontVydEANHromad_Big(IScanner scanner, CallWebServicesProject.EANKusWebService eanKusWebService, CallWebServicesProject.TerminalWebService terminalWebService)
		{
			m_nIDTask = 0;		
			m_szDoklad = "";
            _scanner = scanner;
            eanKusWS = eanKusWebService;
            terminalWS = terminalWebService;

			m_cisChyba = new CisChyba();

			//Required for Windows Form Designer support
			InitializeComponent();
            RegisterEventScanner();
        }	
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// 
		protected override void Dispose( bool disposing )
		{			
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.butUlozit = new System.Windows.Forms.Button();
            this.txtZbozi = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.butPrerusit = new System.Windows.Forms.Button();
            this.txtPocet = new System.Windows.Forms.TextBox();
            this.txtSarze = new System.Windows.Forms.TextBox();
            this.lblInfo = new System.Windows.Forms.Label();
            this.txtPozice = new System.Windows.Forms.TextBox();
            this.labelPozice = new System.Windows.Forms.Label();
            this.txtNazev = new System.Windows.Forms.TextBox();
            this.txtJednotka = new System.Windows.Forms.TextBox();
            this.butStorno = new System.Windows.Forms.Button();
            this.butZbyva = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.txtObal = new System.Windows.Forms.TextBox();
            this.cbBaleni = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // butUlozit
            // 
            this.butUlozit.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.butUlozit.Location = new System.Drawing.Point(403, 336);
            this.butUlozit.Name = "butUlozit";
            this.butUlozit.Size = new System.Drawing.Size(149, 41);
            this.butUlozit.TabIndex = 11;
            this.butUlozit.Text = "&2 Uložit";
            this.butUlozit.Click += new System.EventHandler(this.butUlozit_Click);
            this.butUlozit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // txtZbozi
            // 
            this.txtZbozi.AcceptsTab = true;
            this.txtZbozi.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtZbozi.Location = new System.Drawing.Point(151, 98);
            this.txtZbozi.Name = "txtZbozi";
            this.txtZbozi.Size = new System.Drawing.Size(401, 31);
            this.txtZbozi.TabIndex = 9;
            this.txtZbozi.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtZbozi_KeyPress);
            // 
            // label6
            // 
            this.label6.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.label6.Location = new System.Drawing.Point(71, 98);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(57, 31);
            this.label6.Text = "Zboží";
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.label4.Location = new System.Drawing.Point(71, 209);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(57, 31);
            this.label4.Text = "Počet";
            // 
            // butPrerusit
            // 
            this.butPrerusit.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.butPrerusit.Location = new System.Drawing.Point(71, 383);
            this.butPrerusit.Name = "butPrerusit";
            this.butPrerusit.Size = new System.Drawing.Size(149, 39);
            this.butPrerusit.TabIndex = 14;
            this.butPrerusit.Text = "&1 Přeruš";
            this.butPrerusit.Click += new System.EventHandler(this.butPrerusit_Click);
            this.butPrerusit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // txtPocet
            // 
            this.txtPocet.AcceptsTab = true;
            this.txtPocet.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtPocet.Location = new System.Drawing.Point(151, 209);
            this.txtPocet.Name = "txtPocet";
            this.txtPocet.Size = new System.Drawing.Size(257, 31);
            this.txtPocet.TabIndex = 10;
            this.txtPocet.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            this.txtPocet.LostFocus += new System.EventHandler(this.txtPocet_LostFocus);
            // 
            // txtSarze
            // 
            this.txtSarze.AcceptsTab = true;
            this.txtSarze.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtSarze.Location = new System.Drawing.Point(151, 172);
            this.txtSarze.Name = "txtSarze";
            this.txtSarze.ReadOnly = true;
            this.txtSarze.Size = new System.Drawing.Size(401, 31);
            this.txtSarze.TabIndex = 7;
            this.txtSarze.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // lblInfo
            // 
            this.lblInfo.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.lblInfo.Location = new System.Drawing.Point(3, 0);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(632, 84);
            // 
            // txtPozice
            // 
            this.txtPozice.AcceptsTab = true;
            this.txtPozice.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtPozice.Location = new System.Drawing.Point(151, 246);
            this.txtPozice.Name = "txtPozice";
            this.txtPozice.ReadOnly = true;
            this.txtPozice.Size = new System.Drawing.Size(401, 31);
            this.txtPozice.TabIndex = 6;
            // 
            // labelPozice
            // 
            this.labelPozice.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.labelPozice.Location = new System.Drawing.Point(71, 247);
            this.labelPozice.Name = "labelPozice";
            this.labelPozice.Size = new System.Drawing.Size(66, 30);
            this.labelPozice.Text = "Pozice";
            // 
            // txtNazev
            // 
            this.txtNazev.AcceptsTab = true;
            this.txtNazev.Enabled = false;
            this.txtNazev.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtNazev.Location = new System.Drawing.Point(151, 135);
            this.txtNazev.Name = "txtNazev";
            this.txtNazev.ReadOnly = true;
            this.txtNazev.Size = new System.Drawing.Size(401, 31);
            this.txtNazev.TabIndex = 8;
            // 
            // txtJednotka
            // 
            this.txtJednotka.Enabled = false;
            this.txtJednotka.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtJednotka.Location = new System.Drawing.Point(428, 209);
            this.txtJednotka.Name = "txtJednotka";
            this.txtJednotka.ReadOnly = true;
            this.txtJednotka.Size = new System.Drawing.Size(124, 31);
            this.txtJednotka.TabIndex = 15;
            // 
            // butStorno
            // 
            this.butStorno.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.butStorno.Location = new System.Drawing.Point(403, 383);
            this.butStorno.Name = "butStorno";
            this.butStorno.Size = new System.Drawing.Size(149, 39);
            this.butStorno.TabIndex = 13;
            this.butStorno.Text = "&0 Storno";
            this.butStorno.Click += new System.EventHandler(this.butStorno_Click);
            this.butStorno.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // butZbyva
            // 
            this.butZbyva.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.butZbyva.Location = new System.Drawing.Point(71, 336);
            this.butZbyva.Name = "butZbyva";
            this.butZbyva.Size = new System.Drawing.Size(149, 41);
            this.butZbyva.TabIndex = 12;
            this.butZbyva.Text = "&3 Seznam";
            this.butZbyva.Click += new System.EventHandler(this.butZbyva_Click);
            this.butZbyva.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.label1.Location = new System.Drawing.Point(71, 283);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(60, 31);
            this.label1.Text = "Obal";
            // 
            // txtObal
            // 
            this.txtObal.AcceptsTab = true;
            this.txtObal.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtObal.Location = new System.Drawing.Point(151, 283);
            this.txtObal.Name = "txtObal";
            this.txtObal.ReadOnly = true;
            this.txtObal.Size = new System.Drawing.Size(257, 31);
            this.txtObal.TabIndex = 1;
            this.txtObal.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtObal_KeyPress);
            // 
            // cbBaleni
            // 
            this.cbBaleni.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.cbBaleni.Location = new System.Drawing.Point(428, 283);
            this.cbBaleni.Name = "cbBaleni";
            this.cbBaleni.Size = new System.Drawing.Size(124, 31);
            this.cbBaleni.TabIndex = 19;
            // 
            // FrmKontVydEANHromad_Big
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(638, 425);
            this.ControlBox = false;
            this.Controls.Add(this.cbBaleni);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtObal);
            this.Controls.Add(this.labelPozice);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txtPozice);
            this.Controls.Add(this.txtSarze);
            this.Controls.Add(this.txtNazev);
            this.Controls.Add(this.txtZbozi);
            this.Controls.Add(this.txtPocet);
            this.Controls.Add(this.butUlozit);
            this.Controls.Add(this.butZbyva);
            this.Controls.Add(this.butStorno);
            this.Controls.Add(this.butPrerusit);
            this.Controls.Add(this.txtJednotka);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "FrmKontVydEANHromad_Big";
            this.Text = "Kontrola výdej";
            this.Load += new System.EventHandler(this.FrmVyskladKos_Load);
            this.Closed += new System.EventHandler(this.FrmKontVydEANHromad_Big_Closed);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frm_KeyPress);
            this.ResumeLayout(false);

		}

        #region Scanner Event Register/UnRegistr

        /// <summary>
        /// Paired with UnRegisterEventScanner around the modal serial-number dialog and on close,
        /// so one subscription is active while this form should take scans.
        /// </summary>
        private void RegisterEventScanner()
        {
            _scanner.Done += new ActionReadScannerCodeHandler(_scanner_Done);
        }

        private void UnRegisterEventScanner()
        {
            // A new delegate instance still removes the earlier one, because delegates are equal
            // when their target and method match.
            _scanner.Done -= new ActionReadScannerCodeHandler(_scanner_Done);
        }

        #endregion

        #endregion

		/// <summary>
		/// Shared KeyPress handler for the buttons and for txtPocet and txtSarze. Enter on a button
		/// becomes that button's digit, which SetKey then acts on. Text box keys never reach
		/// SetKey, so digits typed into a field stay text.
		/// </summary>
		private void but_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{            
			char c = e.KeyChar;

			// Backspace returns before any filter, so it still edits txtPocet even though that box
			// otherwise accepts only digits and '.'.
			if (c == (char)Keys.Back ) return;

			// Example: Enter while butUlozit has focus becomes '2', and SetKey then runs Save
			// exactly as the "2" hotkey does.
			if (c == (char)Keys.Enter && sender.GetType() ==  typeof (System.Windows.Forms.Button))
			{
				System.Windows.Forms.Button b = (System.Windows.Forms.Button) sender;                

				if ( b == butZbyva ) c = (char) Keys.D3;
				else if ( b == butUlozit) c = (char) Keys.D2;
				else if ( b == butPrerusit) c = (char) Keys.D1;
				else if ( b == butStorno) c = (char) Keys.D0;
			}
			else if(sender.GetType() ==  typeof (System.Windows.Forms.TextBox))
			{
				if (c == (char)Keys.Enter)
				{
					TextBox txtBox = (TextBox)sender;
					if (txtBox == txtZbozi) 
					{
						e.Handled = true;
                        txtNazev.Focus();
					}
                    if (txtBox == txtNazev)
                    {                        
                        e.Handled = true;
                        txtSarze.Focus();
                    }
                    if (txtBox == txtSarze)
                    {
                        e.Handled = true;
                        txtPozice.Focus();
                    }
					// Enter in the count box validates the count before focus moves on. A count
					// above m_fMaxPocet keeps focus here without a message, and e.Handled stays
					// false.
					if (txtBox == txtPocet)
					{
						if (!char.IsDigit(e.KeyChar)) 
						{
							double pocet = 0;
							
							try 
							{
                                // IsDouble lets through text such as "1.2.3", which then makes
                                // Double.Parse throw; the catch below shows the same message for
                                // that case.
                                if (IsDouble(txtPocet.Text))
                                {
                                    pocet = Double.Parse(txtPocet.Text, NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                                }
                                else
                                {
                                    MessageBox.Show("Musíte zadat správně počet.");
                                    return;
                                }
							} 
							catch (Exception ex)
							{
								MessageBox.Show("Musíte zadat správně počet.");
								return;
							}
                            if (pocet > m_fMaxPocet)
                            {                                
                                txtPocet.Focus();
                                return;
                            }
							
                            e.Handled = true;

                            // An empty position means there is nothing to verify, so focus skips
                            // straight to the package field.
                            if (txtPozice.Text.Length == 0) txtObal.Focus();
                            else txtPozice.Focus();
                            // The count is locked once accepted. ReadZbozi unlocks it again for
                            // the next item when the item allows it.
                            txtPocet.ReadOnly = true;
						}
					}
					else if (txtBox == txtObal) 
					{
						e.Handled = true;
                        butUlozit.Focus();                          
					}
				}
                else
                {
                    TextBox txtBox = (TextBox)sender;
                    if (txtBox == txtPocet)
                    {
                        // Only digits and '.' are accepted in the count, which matches the
                        // invariant-culture parse used everywhere. Example: ',' is swallowed, so
                        // "2,5" can't be typed.
                        if (!char.IsDigit(e.KeyChar) && e.KeyChar != '.' )
                        {
                            e.Handled = true;
                            return;
                        }                        
                    }
                }
                // Text box keys stop here, so SetKey never runs for them.
                return;
			}
                
			SetKey(c,e);
		}

        /// <summary>
        /// (char)Keys.D0..D3 are the characters '0'..'3', so those digits fire Storno, Interrupt,
        /// Save and the list. Each call also moves focus to the button, and any other character is
        /// ignored.
        /// </summary>
        public void SetKey(char cText, KeyPressEventArgs e)
        {
            switch (cText)
            {
                case (char)Keys.D0: //0 STORNO
                    butStorno.Focus();
                    butStorno_Click(butStorno, e);
                    e.Handled = true;
                    break;

                case (char)Keys.D1: //1 Prerus                    
                    butPrerusit.Focus();
                    butPrerusit_Click(butPrerusit, e);
                    e.Handled = true;
                    break;

                case (char)Keys.D2: //2 ULOZIT
                    butUlozit.Focus();
                    butUlozit_Click(butUlozit, e);
                    e.Handled = true;
                    break;

                case (char)Keys.D3: //3 ZBYVA				
                    butZbyva.Focus();
                    butZbyva_Click(butZbyva, e);
                    e.Handled = true;
                    break;
            }
        }

		/// <summary>
		/// Form-level KeyPress: every key, Enter included, is also offered to SetKey, so the digits
		/// 0 to 3 act as hotkeys from here.
		/// </summary>
		private void frm_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			char c = e.KeyChar;

			if (c == (char)Keys.Enter)
			{				
				TextBox txtBox = sender as TextBox;				
				if(txtBox == txtZbozi) 
				{
					e.Handled = true;
                    
                    SendKod(txtZbozi.Text);
				}
			}
			
			SetKey(c,e);
		}

		public string szSluzba
		{
			get
			{
				return m_szSluzba;
			}
			set
			{
				m_szSluzba = value;
			}
		}
		public string szUser
		{
			get 
			{ return m_szUser; }
			set 
			{ m_szUser = value; }
		}
		public int nIDUser
		{
			get 
			{ return m_nIDUser; }
			set 
			{ m_nIDUser = value;}
		}
		public int nIDBht
		{
			get
			{ return m_nIDBht; }
			set
			{ m_nIDBht = value; }
		}
		public int nTyp
		{
			get
			{ return m_nTyp;}
			set 
			{ m_nTyp = value;}
		}
		public string szHeslo
		{
			get
			{ return m_szHeslo;}
			set
			{ m_szHeslo = value;}
		}        
		public int nIDTask
		{
			get { return m_nIDTask;}
			set { m_nIDTask = value;}
		}
		// Výdejka, kterou otevřela kontrola výdejky (FrmKontVydejka).
		public int nIDVydejka { get; set; }		

		public CisChyba cisChyba 
		{
			get 
			{ return m_cisChyba; }
		}
		public string szInfo
		{
			get {return m_szInfo; }
			set {m_szInfo = value; }
		}
		public string szDoklad
		{
			get { return m_szDoklad; }
			set { m_szDoklad = value; }
        }

        public CultureInfo CultureInfo
        {
            get
            {
                return m_cultInfo;
            }
            set
            {
                m_cultInfo = value;
            }
        }
        
        #region private functions  				
        /// <summary>
        /// Clears only the item text boxes; lblInfo, the packaging list, m_fMaxPocet and the reader
        /// ID keep their values until the next lookup overwrites them.
        /// </summary>
        private void ClearForm()
		{
			txtZbozi.Text = "";
            txtPozice.Text = "";
            txtSarze.Text = "";
            txtNazev.Text = "";
            txtPocet.Text = "";
            txtJednotka.Text = "";     
            txtObal.Text = "";
		}
		/// <summary>
		/// Resets the reader ID, and opens the scanner bar only if it is not already open, so an
		/// open bar is left as it is.
		/// </summary>
		private void FrmVyskladKos_Load(object sender, System.EventArgs e) 
		{
            
            NastavVelikostFormulare();
            m_nIDCteckaVydejKont = 0;

            bool bScan = _scanner.IsOpenBar();
            if (!bScan) _scanner.EnableBar();

            txtZbozi.Focus();
            txtPocet.ReadOnly = true;
            // Only the label changes for type 38; the field still holds the location value
            // returned by the lookup.
            if (nTyp == 38)
            {
                labelPozice.Text = "Relace";
            }
        }
        
        /// <summary>
        /// The form is made full screen and then its height is reduced by 20 pixels. Example: a
        /// 640×480 full-screen form ends up 640×460.
        /// </summary>
        private void NastavVelikostFormulare()
        {            
            FullScreen.StartFullScreen(this);

            Size newSize = new Size(this.Size.Width, this.Size.Height - 20);

            this.Size = newSize;
        }

		/// <summary>
		/// Looks the scanned goods code up through the service and fills the form from the out
		/// values. It also writes m_fMaxPocet and m_nIDCteckaVydejKont, which every later check and
		/// call depends on. It then opens the serial-number form when the service reports a scan
		/// type, or otherwise sends focus to the count or the position.
		/// </summary>
		private void ReadZbozi(string szZbozi)
		{
			try 
			{
                int nRet = -999;
                string szInfo = "";
                string szLokace = "";
                string szSarze = "";
                string szNazev = "";                
                string szZbozi_EAN = "";
                string szJMN = "";
                int nIDSarze = 0;
                int nTypScanu = 0;                

                txtZbozi.Text = szZbozi;

                // Out values go directly into the fields m_fMaxPocet and m_nIDCteckaVydejKont, so
                // a failed lookup can still overwrite them before nRet is checked.
                DataSet dsBaleni = eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(nIDUser, nIDBht, m_nIDTask, szZbozi, 0, 1, 1, "", 0, "", out szInfo, out szZbozi_EAN, out szNazev, out szSarze, out szJMN, out nIDSarze, out m_fMaxPocet, out szLokace, out m_nIDCteckaVydejKont, out nTypScanu, out nRet);
                // Any non-zero return code beeps, shows the mapped text and clears the form for a
                // new scan.
                if (nRet != 0)
				{
                    _scanner.ErrorBeep();
                    MessageBox.Show(cisChyba.GetErrText(nRet));
                    ClearForm();
                    txtZbozi.Focus();
				}
				else
				{
                    if (dsBaleni != null)
                    {                        
                        // DisplayMember and ValueMember name columns of the returned table, and
                        // SelectedValue is later converted to int. The list keeps its previous
                        // binding when the service returns no DataSet.
                        cbBaleni.DataSource = dsBaleni.Tables[0].DefaultView;
                        cbBaleni.DisplayMember = "szNazev";
                        cbBaleni.ValueMember = "lIDCisBaleni";                      
                    }

                    lblInfo.Text = szInfo;
                    txtZbozi.Text = szZbozi_EAN;
                    txtNazev.Text = szNazev;
                    txtSarze.Text = szSarze;
                    // In type 38 the count is forced to 1 and locked. Other types prefill it with
                    // the maximum in invariant format, for example 2.5 becomes "2.5".
                    if (nTyp == 38) // Presun
                    {
                        txtPocet.Text = "1";
                        txtPocet.ReadOnly = true;
                        txtPozice.Text = szLokace;
                    }
                    else
                    {
					    txtPocet.Text = m_fMaxPocet.ToString(CultureInfo.InvariantCulture);
					    txtPozice.Text = szLokace;
                    }
                    txtJednotka.Text = szJMN;

                    // A non-zero scan type opens the serial-number dialog modally. This form's
                    // scanner handler is detached first so scans during the dialog are not handled
                    // here as well.
                    if (nTypScanu != 0)
                    {
                        UnRegisterEventScanner();
                        txtPocet.ReadOnly = true;                        
                        FrmVydejSerCislo_Big frmVydejSarze = new FrmVydejSerCislo_Big(_scanner, eanKusWS);
                        frmVydejSarze.szUser = szUser;
                        frmVydejSarze.szSluzba = szSluzba;
                        frmVydejSarze.szHeslo = szHeslo;
                        frmVydejSarze.nIDUser = nIDUser;
                        frmVydejSarze.nTyp = nTyp;
                        frmVydejSarze.nIDBht = nIDBht;
                        frmVydejSarze.nIDTask = m_nIDTask;
                        frmVydejSarze.szInfo = szInfo;
                        frmVydejSarze.nTyp_Scanu = nTypScanu;
                        frmVydejSarze.nIDCteckaVydejKont = m_nIDCteckaVydejKont;
                        frmVydejSarze.fPocetKusu = m_fMaxPocet;
                        frmVydejSarze.IsVyskladneniKomplet = false;

                        DialogResult result = frmVydejSarze.ShowDialog();

                        // Re-attached after the dialog closes, whatever result it returned.
                        RegisterEventScanner();
                        // For scan type 800 the count is left editable, the unit box is set to "1"
                        // and focus moves to the package field. Any other scan type takes the
                        // count the dialog reports and locks it.
                        if (nTypScanu == 800)
                        {
                            m_szScan_String = "";
                            txtPocet.ReadOnly = false;
                            txtJednotka.Text = "1";
                            txtObal.Focus();
                        }
                        else
                        {
                            txtPocet.ReadOnly = true;                            
                            txtPocet.Text = frmVydejSarze.fPocetKusu.ToString(CultureInfo.InvariantCulture);

                            if (txtPozice.Text.Length == 0)
                            {
                                txtObal.Focus();
                            }
                            else
                            {
                                txtPozice.Focus();
                            }
                        }
                    }
                    else
                    {
                        // Without serial numbers, type 38 goes straight to the position check with
                        // its fixed count of 1. Other types let the user edit the count.
                        if (nTyp == 38) //presun
                        {
                            txtPozice.Focus();
                        }
                        else
                        {
                            txtPocet.ReadOnly = false;
                            txtPocet.Focus();
                        }
                    }
				}
			}
			catch (Exception ex)
			{
                // Any exception, including a service failure, shows its message first and then the
                // generic connection warning; the form is left as it was.
                MessageBox.Show(ex.Message);
				MessageBoxButtons buttons = MessageBoxButtons.OK;				
				System.Windows.Forms.DialogResult result;                
				result = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", buttons, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
			}
		}

		/// <summary>
		/// Returns true for an empty string, because the loop never runs.
		/// </summary>
		internal static bool IsNumeric(string numberString)
		{
			char[] chars = numberString.ToCharArray();

			for ( int x = 0; x < chars.Length; x ++ )
			{
				if (!System.Char.IsNumber(chars[x])) return false;
			}
			return true;
		}
        /// <summary>
        /// Also returns true for an empty string.
        /// </summary>
        internal static bool IsAlpha(string numberString)
        {
            char[] chars = numberString.ToCharArray();

            for (int x = 0; x < chars.Length; x++)
            {
                if (!System.Char.IsLetter(chars[x])) return false;
            }
            return true;
        }

        /// <summary>
        /// The bar is disabled while the code is processed, so any dialogs this opens run without
        /// further reads. The finally block turns it back on even after an exception.
        /// </summary>
        private void _scanner_Done(object sender, ActionReadScannerCodeEventArgs e)
        {
            try
            {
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

        /// <summary>
        /// Routes a scanned code by which field has focus: goods lookup, position check, or sending
        /// the line with the package code. If none of these fields has focus, the scan is ignored.
        /// </summary>
        private void SendKod(string kod)
        {
            int nRet = -999;
            string szInfo = "";
            string szLokace = "";
            string szZbozi = "";
            string szNazev = "";            
            string szSarze = "";
            string szJMN = "";
            int nIDSarze = 0;
            int nTypScanu = 0;
            int nIDDokladPol = 0;
            double fPocet = 0;

            if (txtZbozi.Focused)
            {
                string szTemp = "";

                // Keeps only the characters JeCislo accepts. Example: "12#34" becomes "1234",
                // because '#' is not in its set.
                for (int i = 0; i < kod.Length; i++)
                    if (JeCislo(kod.Substring(i, 1))) szTemp += kod.Substring(i, 1);

                ReadZbozi(szTemp);
            }
            else if (txtPozice.Focused)
            {
                fPocet = 0;
                try
                {
                    if (IsDouble(txtPocet.Text))
                    {
                        fPocet = Double.Parse(txtPocet.Text, NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                    }
                    else
                    {
                        MessageBox.Show("Musíte zadat správně počet.");
                        return;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Musíte zadat správně počet.");
                    return;
                }
                // A count above the maximum is rejected before the position is checked. Example:
                // maximum 3, count "4" gives a beep and the count box is refocused.
                if (fPocet > m_fMaxPocet)
                {
                    _scanner.ErrorBeep();
                    MessageBox.Show("Špatný počet kusů");
                    txtPocet.Focus();
                }
                else
                {
                    // An item with no position skips the comparison, and the scan that arrived is
                    // not used.
                    if (txtPozice.Text.Length == 0)
                    {
                        txtObal.Focus();
                        return;
                    }
                    // The scanned code must equal the displayed position exactly, case and
                    // whitespace included. The message differs only in the word "pozice" or
                    // "relace".
                    if (kod != txtPozice.Text)
                    {
                        _scanner.ErrorBeep();
                        if (nTyp != 38)
                            MessageBox.Show("Špatné číslo pozice!");
                        else
                            MessageBox.Show("Špatné číslo relace!");
                        txtPozice.Focus();
                        return;
                    }
                    // A matching position moves on to the package field, where the next scan sends
                    // the line.
                    txtObal.Focus();
                }
            }
            else if (txtObal.Focused)
            {
                fPocet = 0;
                try
                {
                    if (IsDouble(txtPocet.Text))
                    {
                        fPocet = Double.Parse(txtPocet.Text, NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                    }
                    else
                    {
                        MessageBox.Show("Musíte zadat správně počet.");
                        return;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Musíte zadat správně počet.");
                    return;
                }

                string szRadek = kod;
                // Convert.ToInt32 of the selected value; with nothing selected the value is null
                // and the result is 0.
                int baleni = Convert.ToInt32(cbBaleni.SelectedValue);

                // Vydej na relaci
                if (nTyp == 38)
                {
                    // Both branches make the same service call with the package code as the row
                    // argument. On success, type 38 clears the info label and other types show the
                    // service's info text.
                    eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(nIDUser, nIDBht, m_nIDTask, m_szDoklad, fPocet, 2, 1, szRadek, m_nIDCteckaVydejKont, baleni.ToString(), out szInfo, out szLokace, out szZbozi, out szNazev, out szSarze, out nIDSarze, out fPocet, out szJMN, out nTypScanu, out nIDDokladPol, out nRet);

                    if (nRet != 0)
                    {
                        _scanner.ErrorBeep();
                        MessageBox.Show(cisChyba.GetErrText(nRet));
                        txtObal.Focus();
                    }
                    else
                    {
                        ClearForm();
                        lblInfo.Text = string.Empty;
                        txtZbozi.Focus();
                    }
                }
                else // vydej dle fronty
                {
                    eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(nIDUser, nIDBht, m_nIDTask, m_szDoklad, fPocet, 2, 1, szRadek, m_nIDCteckaVydejKont, baleni.ToString(), out szInfo, out szLokace, out szZbozi, out szNazev, out szSarze, out nIDSarze, out fPocet, out szJMN, out nTypScanu, out nIDDokladPol, out nRet);

                    if (nRet != 0)
                    {
                        _scanner.ErrorBeep();
                        MessageBox.Show(cisChyba.GetErrText(nRet));
                        txtObal.Focus();
                    }
                    else
                    {
                        ClearForm();
                        lblInfo.Text = szInfo;
                        txtZbozi.Focus();
                    }
                }
            }
        }

        /// <summary>
        /// After a YES/NO confirmation, sends the task completion with the goods code. Success
        /// fills the fields and sets DialogResult to OK, which closes the modal form. Return code
        /// 99 asks a second question and repeats the call with a different mode argument.
        /// </summary>
        private void butUlozit_Click(object sender, System.EventArgs e)
		{
			try 
			{                               
                int nRet = 999;
                string szInfo = "";
                string szLokace = "";
                string szZbozi = "";
                string szNazev = "";
                string szSarze = "";
                string szJMN = "";
                int nIDSarze = 0;
                int nTypScanu = 0;
                int nIDDokladPol = 0;
                int nIDPol = 0;

				MessageBoxButtons buttons = MessageBoxButtons.YesNo;				
				System.Windows.Forms.DialogResult result;
                result = MessageBox.Show("Opravdu uložit data?", "Uložit", buttons, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                
				if (result == DialogResult.Yes) 
				{                    
                    // The ref variables start empty and are filled by the service; nRet starts at
                    // 999, so a call that leaves it unchanged counts as an error.
                    eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN(nIDUser, nIDBht, m_nIDTask, txtZbozi.Text, 0, 6, 3, "", m_nIDCteckaVydejKont, "", ref szInfo, ref szZbozi, ref szNazev, ref szSarze, ref szJMN, ref nIDSarze, ref nIDPol, ref szLokace, ref nTypScanu, ref nIDDokladPol, ref nRet);

                    if (nRet != 0)
					{
						// Code 99 shows its error text as a YES/NO question. YES repeats the call
						// with 3 in place of 6 in the sixth argument, and only that call's success
						// closes the form with OK.
						if (nRet == 99)
						{
                            _scanner.ErrorBeep();                            
							MessageBoxButtons buttons2 = MessageBoxButtons.YesNo;				
							System.Windows.Forms.DialogResult result2;								
                            result2 = MessageBox.Show(cisChyba.GetErrText(nRet), "Uložit", buttons2, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);

							if (result2 == DialogResult.Yes)
							{
                                eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN(nIDUser, nIDBht, m_nIDTask, txtZbozi.Text, 0, 3, 3, "", m_nIDCteckaVydejKont, "", ref szInfo, ref szZbozi, ref szNazev, ref szSarze, ref szJMN, ref nIDSarze, ref nIDPol, ref szLokace, ref nTypScanu, ref nIDDokladPol, ref nRet);
								
								if (nRet != 0)
								{									
                                    _scanner.ErrorBeep();                                    
									MessageBox.Show(cisChyba.GetErrText(nRet));
								}
								else
								{
                                    DialogResult = DialogResult.OK;
								}
							}
                            butUlozit.Focus();
						}
						else
						{
                            _scanner.ErrorBeep();
							MessageBox.Show(cisChyba.GetErrText(nRet));
                            butUlozit.Focus();
						}
					}
					else
					{
                        // On success the fields are refreshed, but setting DialogResult to OK
                        // closes the form right after.
                        lblInfo.Text = szInfo;
                        txtPozice.Text = szLokace;
                        txtZbozi.Text = szZbozi;
                        txtNazev.Text = szNazev;
						txtPocet.Text = m_fMaxPocet.ToString(CultureInfo.InvariantCulture);
						txtJednotka.Text = szJMN;                        
						
                        DialogResult = DialogResult.OK;                        
					}
				}
				else
					txtZbozi.Focus();
				
			}
			catch (Exception ex)
			{
                MessageBox.Show(ex.Message);
				MessageBoxButtons buttons = MessageBoxButtons.OK;				
				System.Windows.Forms.DialogResult result;
				result = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", buttons, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
			}			
		}

		/// <summary>
		/// Sends the interrupt call with m_szDoklad and then sets DialogResult to Cancel whether
		/// the service returned an error or not. Only an exception keeps the form open.
		/// </summary>
		private void butPrerusit_Click(object sender, System.EventArgs e)
		{
			try
			{            
                int nRet = 999;
                string szInfo = "";
                string szLokace = "";
                string szZbozi = "";
                string szNazev = "";
                string szSarze = "";
                string szJMN = "";
                int nIDSarze = 0;
                int nTypScanu = 0;
                int nIDDokladPol = 0;
                int nIDPol = 0;

                eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN(nIDUser, nIDBht, m_nIDTask, m_szDoklad, 0, 0, 2, "", m_nIDCteckaVydejKont, "", ref szInfo, ref szZbozi, ref szNazev, ref szSarze, ref szJMN, ref nIDSarze, ref nIDPol, ref szLokace, ref nTypScanu, ref nIDDokladPol, ref nRet);

                if (nRet != 0)
				{
                    _scanner.ErrorBeep();
					MessageBox.Show(cisChyba.GetErrText(nRet));					
				}
				else
				{
                    lblInfo.Text = szInfo;
                    txtPozice.Text = szLokace;
                    txtZbozi.Text = szZbozi;
                    txtNazev.Text = szNazev;
                    txtPocet.Text = m_fMaxPocet.ToString(CultureInfo.InvariantCulture);
					txtJednotka.Text = szJMN;
				}
                txtObal.Focus();
				DialogResult = DialogResult.Cancel;
			}
			catch (Exception ex)
			{
                MessageBox.Show(ex.Message);
				MessageBoxButtons buttons = MessageBoxButtons.YesNo;				
				System.Windows.Forms.DialogResult result;
				result = MessageBox.Show("Není signál. Nelze zpracovat požadavek. Chcete program ukončit?", "CHYBA SPOJENÍ", buttons, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
				// After a connection failure the user may close the form; otherwise it stays open
				// with its data.
				if (result == DialogResult.Yes) 
				{                    
					Close();
				}
			}
		}

		/// <summary>
		/// Only clears the screen; no service call is made and the reader ID and maximum count keep
		/// their values.
		/// </summary>
		private void butStorno_Click(object sender, System.EventArgs e)
		{
			ClearForm();
			txtZbozi.Focus();
		}

		/// <summary>
		/// Fetches a DataSet from the service and shows it in a modal info form, then returns focus
		/// to the goods field.
		/// </summary>
		private void butZbyva_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Created before the service call, so it exists on the error path too; Close is
				// then called in both the error and success paths.
				FormInfo_Big frmInfo = new FormInfo_Big(31);								
				
				int nRet = 999;
                string szLokace = "";
                string szZbozi = "";
                string szNazev = "";
                string szSarze = "";
                string szEAN = "";
                string szJMN = "";
                int nIDSarze = 0;
                int nTypScanu = 0;
                int nIDDokladPol = 0;
                int nIDPol = 0;

				DataSet ds= null;

                ds = eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN(nIDUser, nIDBht, m_nIDTask, m_szDoklad, 0, 5, 1, "", m_nIDCteckaVydejKont, "", ref szLokace, ref szNazev, ref szSarze, ref szEAN, ref szJMN, ref nIDSarze, ref nIDPol, ref szZbozi, ref nTypScanu, ref nIDDokladPol, ref nRet);

                if (nRet != 0)
				{
					MessageBox.Show(cisChyba.GetErrText(nRet));					
				}
				else
				{
					frmInfo.dsCteckaVydej = ds;
					frmInfo.ShowDialog();
				}
				frmInfo.Close();
				txtZbozi.Focus();
			} 
			catch (Exception ex)
			{				
				MessageBox.Show(ex.Message);
				MessageBoxButtons buttons = MessageBoxButtons.OK;				
				System.Windows.Forms.DialogResult result;
				result = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", buttons, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
			}
		}

        /// <summary>
        /// Tests whether a string contains at least one allowed character: letters, digits,
        /// underscore, backslash, plus, minus, space, dot, slash, percent, parentheses or comma.
        /// Callers pass one character at a time, so it works as a per-character filter.
        /// </summary>
        public static bool JeCislo(string szRetezec)
        {
            System.Text.RegularExpressions.Regex rx = new System.Text.RegularExpressions.Regex(@"[a-zA-Z_0-9\\+\- \.\/\%\(\)\,]");

            return rx.IsMatch(szRetezec);
        }

        /// <summary>
        /// Runs whenever the count box loses focus, including when focus is moved away by code. An
        /// empty box is not checked at all.
        /// </summary>
        private void txtPocet_LostFocus(object sender, System.EventArgs e)
        {
            double fPocet;
            if (txtPocet.Text.Length > 0)
            {
                fPocet = 0;
                
                #region Overeni pocet

                try
                {
                    if (IsDouble(txtPocet.Text))
                    {
                        fPocet = Double.Parse(txtPocet.Text, NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                    }
                    else
                    {
                        MessageBox.Show("Musíte zadat správně počet.");
                        return;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Musíte zadat správně počet.");
                    return;
                }

                #endregion Overeni pocet


                // Too large a count shows a message and takes focus back, so the user cannot leave
                // the box until the value is within the maximum.
                if (fPocet > m_fMaxPocet)
                {
                    MessageBox.Show("Překročen maximální počet kusů!");
                    txtPocet.Focus();
                }
                else
                {
                    if (txtPozice.Text.Length == 0) txtObal.Focus();
                    else txtPozice.Focus();
                    // A valid count is locked, the same as when Enter is pressed in the box.
                    txtPocet.ReadOnly = true;
                }
            }
        }

        /// <summary>
        /// An empty string and a value like "1.2.3" both pass this check, so the Double.Parse that
        /// follows can still throw. Every caller catches that exception and shows the count
        /// message. The parse reads '.' as the decimal separator whatever the device culture is.
        /// </summary>
        internal static bool IsDouble(string numberString)
        {
            char[] chars = numberString.ToCharArray();
            for (int x = 0; x < chars.Length; x++)
            {
                if (!System.Char.IsNumber(chars[x]) && chars[x] != '.') return false;
            }
            return true;
        }

        /// <summary>
        /// Closes the scanner bar if it is open and detaches the handler, so later scans do not
        /// reach a closed form.
        /// </summary>
        private void FrmKontVydEANHromad_Big_Closed(object sender, EventArgs e)
        {
            if (_scanner.IsOpenBar()) _scanner.DisableBar();
            UnRegisterEventScanner();
        }

        private void txtZbozi_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                // Only Enter with non-empty text starts a lookup. The text is filtered through
                // JeCislo the same way a scanned code is.
                if (e.KeyChar == (char)Keys.Enter && !string.IsNullOrEmpty(((TextBox)sender).Text))
                {
                    string szTemp = "";
                    string szText = ((TextBox)sender).Text;
                    for (int i = 0; i < szText.Length; i++)
                        if (JeCislo(szText.Substring(i, 1))) szTemp += szText.Substring(i, 1);

                    ReadZbozi(szTemp);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                MessageBox.Show("Není signál. Nelze zpracovat naskenovaný kód.", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }
        }

        /// <summary>
        /// Keyboard path for the package field, matching SendKod's package branch. Enter with
        /// non-empty text validates the count and sends the line.
        /// </summary>
        private void txtObal_KeyPress(object sender, KeyPressEventArgs e)
        {
            int nRet = -999;
            string szInfo = "";
            string szLokace = "";
            string szZbozi = "";
            string szNazev = "";
            string szSarze = "";
            string szJMN = "";
            int nIDSarze = 0;
            int nTypScanu = 0;
            int nIDDokladPol = 0;
            double fPocet = 0;

            try
            {
                if (e.KeyChar == (char)Keys.Enter && !string.IsNullOrEmpty(((TextBox)sender).Text))
                {
                    #region Overeni pocet

                    fPocet = 0;
                    try
                    {
                        if (IsDouble(txtPocet.Text))
                        {
                            fPocet = Double.Parse(txtPocet.Text, NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                        }
                        else
                        {
                            MessageBox.Show("Musíte zadat správně počet.");
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Musíte zadat správně počet.");
                        return;
                    }

                    #endregion Overeni pocet


                    string szRadek = ((TextBox)sender).Text;
                    // As in SendKod, no selection converts to 0.
                    int baleni = Convert.ToInt32(cbBaleni.SelectedValue);

                    // Both branches make the same service call. On success, types other than 38
                    // show the returned info text and type 38 clears the label.
                    if (nTyp != 38)
                    {
                        eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(nIDUser, nIDBht, m_nIDTask, m_szDoklad, fPocet, 2, 1, szRadek, m_nIDCteckaVydejKont, baleni.ToString(), out szInfo, out szLokace, out szZbozi, out szNazev, out szSarze, out nIDSarze, out fPocet, out szJMN, out nTypScanu, out nIDDokladPol, out nRet);

                        if (nRet != 0)
                        {
                            _scanner.ErrorBeep();
                            MessageBox.Show(cisChyba.GetErrText(nRet));
                            txtObal.Focus();
                        }
                        else
                        {
                            ClearForm();
                            lblInfo.Text = szInfo;
                            txtZbozi.Focus();
                        }
                    }
                    else
                    {
                        eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(nIDUser, nIDBht, m_nIDTask, m_szDoklad, fPocet, 2, 1, szRadek, m_nIDCteckaVydejKont, baleni.ToString(), out szInfo, out szLokace, out szZbozi, out szNazev, out szSarze, out nIDSarze, out fPocet, out szJMN, out nTypScanu, out nIDDokladPol, out nRet);

                        if (nRet != 0)
                        {
                            _scanner.ErrorBeep();
                            MessageBox.Show(cisChyba.GetErrText(nRet));
                            txtObal.Focus();
                        }
                        else
                        {
                            ClearForm();
                            lblInfo.Text = string.Empty;
                            txtZbozi.Focus();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                MessageBox.Show("Není signál. Nelze zpracovat naskenovaný kód.", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }
        }

        #endregion
    }
}
