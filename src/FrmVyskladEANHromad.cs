/*
 * Runs a handheld dispatch screen that handles one item at a time. A web-service call fills in the
 * position, pallet, goods, unit and maximum count; the user scans the shown pallet, then the goods
 * code, then confirms a count, which is sent back before the next item is loaded. Every server
 * exchange in the form goes through BHT_Vyskl2_EAN_V2: numeric mode arguments select the
 * operation, and an error code comes back by reference; non-zero codes are beeped and shown
 * through CisChyba. Scanner reads arrive through the Done event and typed Enter keys through the
 * KeyPress handlers, and both are routed by which text box has focus. The current lot id, maximum
 * count, reader id, start position and pallet-scanned flags are shared by all handlers and are
 * reset by ReadVysklad, which several actions call after a successful change.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using NERO.WindowsCE.Interop;
using Scanner.InterfaceDevice;

namespace TalteFen
{
	public class FrmVyskladEANHromad : System.Windows.Forms.Form
	{
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button butUlozit;
        private System.Windows.Forms.Button butPrerusit;
        private System.Windows.Forms.TextBox txtPocet;
        public DataSet m_dsCisSkoda;
        private System.Windows.Forms.TextBox txtPozice;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txtZbozi;
        public struCisSkoda[] dataStoreCisSkoda;
        private System.Windows.Forms.TextBox txtNazev;
        private System.Windows.Forms.TextBox txtJednotka;
        private System.Windows.Forms.Button butNeni;

        /// <summary>
        /// Document value passed as the text argument of the save, interrupt, list and "not a lot"
        /// calls; it is set only through the szDoklad property.
        /// </summary>
        private string m_szDoklad;
        /// <summary>
        /// Upper limit for the entered count, filled by reference in ReadVysklad; the Enter
        /// handler, savePocetKusu and the lot change in butNeni all reject a count above it.
        /// </summary>
        private double m_fMaxPocet;
        /// <summary>
        /// Lot id of the item on screen. ReadVysklad fills it by reference, and it is replaced when
        /// another pallet or lot is chosen; the save, interrupt and list calls send it back.
        /// </summary>
        private int m_nIDLoto;
        private string m_szHeslo;
        private string m_szUser;
        private int m_nIDUser;
        private int m_nIDBht;
        /// <summary>
        /// Zeroed in the constructor, so the caller must set nIDTask before the form loads, because
        /// every server call sends it.
        /// </summary>
        private int m_nIDTask;
        private int m_nTyp;
        private string m_szSluzba;
        private string m_szIPAdresa;
        private string m_szInfo;

        private string m_szEANZbozi = "";
        /// <summary>
        /// Reader id returned with the loaded item; it is sent as the lot-id argument of the goods
        /// lookup in SendKod and txtZbozi_KeyPress, and passed to the parameter picker.
        /// </summary>
        private int _cteckaVydejId = 0;
        /// <summary>
        /// Last DataSet returned by the goods lookup; a non-empty first table means parameters must
        /// be chosen in FrmParametrDataSet before a count can be entered.
        /// </summary>
        private System.Data.DataSet _dsParametry = null;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.TextBox txtPaleta;
        private System.Windows.Forms.Button butZbyva;
        private System.Windows.Forms.Button btnJinaPaleta;
        private System.Windows.Forms.Button btnJinaPozice;

        private DevTerminal.Library.CisChyba m_cisChyba = new DevTerminal.Library.CisChyba();
        private DevTerminal.Library.ValidVersion m_ValidVersion;
        private CallWebServicesProject.TerminalWebService terminalWS;
        private CallWebServicesProject.EANKusWebService eanKusWS;
        /// <summary>
        /// Scanner shared with the child forms that receive it; this form's Done handler must be
        /// unhooked while such a child is open, so a scan is handled only once.
        /// </summary>
        private IScanner _scanner;
        private System.Globalization.CultureInfo m_cultureInfo;

        //Je nactena paleta?
        private bool m_bIsReadingBox = false;
        //podrizeni pozice
        private string m_szStartPozice = string.Empty;
        //true pokud je naskenovana paleta a nasleduje uloz zboží
        private bool _isScanPaleta = false;

		public FrmVyskladEANHromad(IScanner scanner, CallWebServicesProject.EANKusWebService eanKusWebService, CallWebServicesProject.TerminalWebService terminalWebService)			            
		{
            // The scanner handler is hooked here, before Load runs, and stays hooked until
            // FrmVyskladEANHromad_Closed removes it.
            _scanner = scanner;
            eanKusWS = eanKusWebService;
            terminalWS = terminalWebService;
			m_nIDTask = 0;
			m_szDoklad ="";
			
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            RegisterEventScanner();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// No component container is released here; scanner cleanup happens in the Closed
			// handler.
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
            this.label1 = new System.Windows.Forms.Label();
            this.txtPocet = new System.Windows.Forms.TextBox();
            this.txtPaleta = new System.Windows.Forms.TextBox();
            this.lblInfo = new System.Windows.Forms.Label();
            this.txtPozice = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.txtNazev = new System.Windows.Forms.TextBox();
            this.txtJednotka = new System.Windows.Forms.TextBox();
            this.butNeni = new System.Windows.Forms.Button();
            this.butZbyva = new System.Windows.Forms.Button();
            this.btnJinaPaleta = new System.Windows.Forms.Button();
            this.btnJinaPozice = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // butUlozit
            // 
            this.butUlozit.Location = new System.Drawing.Point(94, 220);
            this.butUlozit.Name = "butUlozit";
            this.butUlozit.Size = new System.Drawing.Size(76, 42);
            this.butUlozit.TabIndex = 12;
            this.butUlozit.Text = "Ulož";
            this.butUlozit.Click += new System.EventHandler(this.butUlozit_Click);
            this.butUlozit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // txtZbozi
            // 
            this.txtZbozi.AcceptsTab = true;
            this.txtZbozi.Location = new System.Drawing.Point(60, 142);
            this.txtZbozi.Name = "txtZbozi";
            this.txtZbozi.ReadOnly = true;
            this.txtZbozi.Size = new System.Drawing.Size(170, 23);
            this.txtZbozi.TabIndex = 10;            
            this.txtZbozi.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtZbozi_KeyPress);           
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(7, 144);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(47, 21);
            this.label6.Text = "Zboží";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(7, 192);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(38, 16);
            this.label4.Text = "Počet";
            // 
            // butPrerusit
            // 
            this.butPrerusit.Location = new System.Drawing.Point(174, 242);
            this.butPrerusit.Name = "butPrerusit";
            this.butPrerusit.Size = new System.Drawing.Size(58, 20);
            this.butPrerusit.TabIndex = 15;
            this.butPrerusit.Text = "Přerušit";
            this.butPrerusit.Click += new System.EventHandler(this.butPrerusit_Click);
            this.butPrerusit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(7, 124);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(47, 19);
            this.label1.Text = "Paleta";
            // 
            // txtPocet
            // 
            this.txtPocet.AcceptsTab = true;
            this.txtPocet.Location = new System.Drawing.Point(60, 192);
            this.txtPocet.Name = "txtPocet";
            this.txtPocet.Size = new System.Drawing.Size(120, 23);
            this.txtPocet.TabIndex = 11;
            this.txtPocet.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // txtPaleta
            // 
            this.txtPaleta.AcceptsTab = true;
            this.txtPaleta.Location = new System.Drawing.Point(60, 120);
            this.txtPaleta.Name = "txtPaleta";
            this.txtPaleta.ReadOnly = true;
            this.txtPaleta.Size = new System.Drawing.Size(170, 23);
            this.txtPaleta.TabIndex = 8;            
            this.txtPaleta.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPaleta_KeyPress);
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new System.Drawing.Point(4, 8);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(228, 80);
            // 
            // txtPozice
            // 
            this.txtPozice.AcceptsTab = true;
            this.txtPozice.Location = new System.Drawing.Point(60, 96);
            this.txtPozice.Name = "txtPozice";
            this.txtPozice.ReadOnly = true;
            this.txtPozice.Size = new System.Drawing.Size(90, 23);
            this.txtPozice.TabIndex = 7;            
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(7, 100);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(47, 18);
            this.label8.Text = "Pozice";
            // 
            // txtNazev
            // 
            this.txtNazev.AcceptsTab = true;
            this.txtNazev.Enabled = false;
            this.txtNazev.Location = new System.Drawing.Point(60, 164);
            this.txtNazev.Name = "txtNazev";
            this.txtNazev.ReadOnly = true;
            this.txtNazev.Size = new System.Drawing.Size(170, 23);
            this.txtNazev.TabIndex = 9;
            // 
            // txtJednotka
            // 
            this.txtJednotka.Enabled = false;
            this.txtJednotka.Location = new System.Drawing.Point(188, 192);
            this.txtJednotka.Name = "txtJednotka";
            this.txtJednotka.ReadOnly = true;
            this.txtJednotka.Size = new System.Drawing.Size(28, 23);
            this.txtJednotka.TabIndex = 16;
            // 
            // butNeni
            // 
            this.butNeni.Location = new System.Drawing.Point(174, 220);
            this.butNeni.Name = "butNeni";
            this.butNeni.Size = new System.Drawing.Size(58, 20);
            this.butNeni.TabIndex = 14;
            this.butNeni.Text = "Není";
            this.butNeni.Click += new System.EventHandler(this.butNeni_Click);
            this.butNeni.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // butZbyva
            // 
            this.butZbyva.Location = new System.Drawing.Point(2, 242);
            this.butZbyva.Name = "butZbyva";
            this.butZbyva.Size = new System.Drawing.Size(90, 20);
            this.butZbyva.TabIndex = 13;
            this.butZbyva.Text = "Seznam";
            this.butZbyva.Click += new System.EventHandler(this.butZbyva_Click);
            this.butZbyva.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // btnJinaPaleta
            // 
            this.btnJinaPaleta.Enabled = false;
            this.btnJinaPaleta.Location = new System.Drawing.Point(2, 220);
            this.btnJinaPaleta.Name = "btnJinaPaleta";
            this.btnJinaPaleta.Size = new System.Drawing.Size(90, 20);
            this.btnJinaPaleta.TabIndex = 1;
            this.btnJinaPaleta.Text = "Jiná paleta";
            this.btnJinaPaleta.Click += new System.EventHandler(this.btnJinaPaleta_Click);
            // 
            // btnJinaPozice
            // 
            this.btnJinaPozice.Location = new System.Drawing.Point(156, 98);
            this.btnJinaPozice.Name = "btnJinaPozice";
            this.btnJinaPozice.Size = new System.Drawing.Size(74, 20);
            this.btnJinaPozice.TabIndex = 0;
            this.btnJinaPozice.Text = "Jiná pozice";
            this.btnJinaPozice.Click += new System.EventHandler(this.btnJinaPozice_Click);
            // 
            // FrmVyskladEANHromad
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(234, 268);
            this.ControlBox = false;
            this.Controls.Add(this.btnJinaPozice);
            this.Controls.Add(this.btnJinaPaleta);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txtPozice);
            this.Controls.Add(this.txtPaleta);
            this.Controls.Add(this.txtNazev);
            this.Controls.Add(this.txtZbozi);
            this.Controls.Add(this.txtPocet);
            this.Controls.Add(this.butUlozit);
            this.Controls.Add(this.butZbyva);
            this.Controls.Add(this.butNeni);
            this.Controls.Add(this.butPrerusit);
            this.Controls.Add(this.txtJednotka);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "FrmVyskladEANHromad";
            this.Text = "Vyskladnění";
            this.Load += new System.EventHandler(this.FrmVyskladKos_Load);
            this.Closed += new System.EventHandler(this.FrmVyskladEANHromad_Closed);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frm_KeyPress);
            this.ResumeLayout(false);
        }
		#endregion
		/// <summary>
		/// Shared KeyPress handler for the action buttons and the count box. Backspace passes
		/// through untouched. Enter on a button is turned into that button's digit so SetKey can
		/// run it. In a text box, Enter moves focus along the input chain or submits the count, and
		/// other keys are only filtered. The text-box path returns early, so only button keys reach
		/// SetKey.
		/// </summary>
		private void but_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{						
			char cText = e.KeyChar;
			
			// Char 8 is Backspace; returning leaves it unhandled so the text box can still delete
			// characters.
			if(cText == 8) return;
			//Stisknuty enter v ovladacim prvku TextBox vyvola take udalost keyPress pro predka
			//toto osetrime a zde prevedeme na cislo
			if(cText == (char)13 && sender.GetType() == typeof(System.Windows.Forms.Button))
			{
				System.Windows.Forms.Button button = (System.Windows.Forms.Button) sender;
				// Enter on a button is mapped to the same digit as its hotkey: Seznam 3, Ulož 2,
				// Přerušit 1, Není 0. Other keys pressed on a button keep their own char, so
				// typing '2' while any button has focus also saves.
				if(button == butZbyva) cText = '3';
				else if(button == butUlozit) cText = '2';
				else if(button == butPrerusit) cText = '1';
				else if(button == butNeni) cText = '0';				
			}
			else if(sender.GetType() == typeof(System.Windows.Forms.TextBox))
			{				
				//osetrime pouze Enter
				if(cText == (char)13)
				{				
					TextBox textBox = (TextBox) sender;
					// The pallet check is a separate if, not part of the else-if chain, so after
					// focus moves on from txtPozice the remaining branches are still tested but
					// none of them match.
					if(textBox == txtPozice)
					{
						e.Handled = true;
						//prejdeme nasledujici textbox						
						
						txtPaleta.Focus();
					}
					if (textBox == txtPaleta)
					{
						e.Handled = true;

						txtZbozi.Focus();
					}
					else if(textBox == txtZbozi)
					{
						e.Handled = true;
						
						txtPocet.Focus();
					}
					//osetrime konverzi txtPocet do cisla a takze do celeho dilu								
					else if(textBox == txtPocet)
					{
						// Always true for Enter (char 13), so every Enter in the count box reaches
						// the validation below.
						if(!char.IsDigit(e.KeyChar))
						{
                            // While the count box is read-only (no goods confirmed yet), Enter
                            // only keeps focus there and nothing is saved.
                            if (txtPocet.ReadOnly)
                            {
                                txtPocet.Focus();
                                return;
                            }
							// The count is parsed twice: once here to check it against the
							// maximum, and again inside savePocetKusu, which repeats both checks
							// before calling the server.
							double fPocet= 0;
							try
							{
								if (IsDouble(txtPocet.Text))
								{
									fPocet = System.Double.Parse(txtPocet.Text,System.Globalization.NumberStyles.Any,System.Globalization.CultureInfo.CurrentCulture.NumberFormat);
								} 
								else
								{
									System.Windows.Forms.MessageBox.Show("Musíte zadat správně počet.");
									return;
								}
							}
							catch(System.Exception)
							{
								System.Windows.Forms.MessageBox.Show("Musíte zadat správně počet.");
								return;
							}

							// Example: with m_fMaxPocet 12, typing 15 beeps and refuses, while 12
							// or 7.5 goes on to savePocetKusu.
							if(fPocet > m_fMaxPocet)
							{
                                _scanner.ErrorBeep();
								System.Windows.Forms.MessageBox.Show("Překročen maximální počet kusů!");
								txtPocet.Focus();
							}
							else
							{
								e.Handled = true;						
								savePocetKusu();
							}
						}
					}					
				}
				else if (sender == txtPocet)
				{
					//Povolime jenom cisla a konverzi na cislo a konec txtBox-u
					if(!char.IsDigit(e.KeyChar) && e.KeyChar != '.')
					{
						e.Handled = true;
					}
				}
				return;
			}

            SetKey(cText, e);
		}

		public void SetKey(char cText, KeyPressEventArgs e)
		{
			// Digits 0–3 act as hotkeys for the four main buttons, whether typed or mapped from
			// Enter on a button. Focus is moved to the button first, so any focus change made
			// inside the click handler wins. Any other char falls through without setting
			// e.Handled.
			switch(cText)
			{
				//Neni
				case '0': 
					butNeni.Focus();
					butNeni_Click(butNeni,e);
					e.Handled = true;				
					break;
				//Preruseni
				case '1':
					butPrerusit.Focus();
					butPrerusit_Click(butPrerusit,e);
					e.Handled = true;				
					break;	
				//Ulozeni
				case '2':
					butUlozit.Focus();
					butUlozit_Click(butUlozit,e);
					e.Handled = true;				
					break;	
				//Zbytek
				case '3':
					butZbyva.Focus();
					butZbyva_Click(butZbyva,e);
					e.Handled = true;				
					break;		
			}
		}

		private void frm_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{						
			// Form-level key handler. Enter arriving from the goods box is treated like a scan of
			// its text. Every key is then passed to SetKey, which ignores Enter, so the goods
			// submit is not followed by a second action.
			char cText = e.KeyChar;			
			//Stisknuty enter v ovladacim prvku TextBox vyvola take udalost keyPress pro predka
			//toto osetrime a zde prevedeme na cislo
			if(cText == (char)13 && sender.GetType() == typeof(System.Windows.Forms.TextBox))
			{
				System.Windows.Forms.TextBox textCtl = (System.Windows.Forms.TextBox) sender;
				if(textCtl == txtZbozi)
				{
					e.Handled = true;					
					SendKod(txtZbozi.Text);
				}
			}

			SetKey(cText,e);			
		}
		//Seznam parametru
		public string szSluzba
		{
			// Session values (service, user, device, type, password, task) are set by the opening
			// code through these properties and passed unchanged to the web service and to child
			// forms.
			get{return m_szSluzba;}
			set{m_szSluzba = value;}
		}
		public string szUser
		{
			get{return m_szUser;}
			set{m_szUser = value;}
		}
		public int nIDUser
		{
			get{return m_nIDUser;}
			set{m_nIDUser = value;}
		}
		public int nIDBht
		{
			get{return m_nIDBht;}
			set{m_nIDBht = value;}
		}
		public int nTyp
		{
			get{return m_nTyp;}
			set{m_nTyp = value;}
		}
		public string szHeslo
		{
			get{return m_szHeslo;}
			set{m_szHeslo = value;}
		}
		public int  nIDTask
		{
			get{return m_nIDTask;}
			set{m_nIDTask = value;}
		}		
		public DevTerminal.Library.CisChyba cisChyba
		{
			// Read-only; every error code returned by the server is turned into message text
			// through GetErrText.
			get{return m_cisChyba;}
		}
		public string szInfo
		{
			get{return m_szInfo;}
			set{m_szInfo = value;}
		}
		public string szDoklad
		{
			get{return m_szDoklad;}
			set{m_szDoklad = value;}
		}
		public System.Globalization.CultureInfo CultureInfo
		{
			get{return m_cultureInfo;}
			set{m_cultureInfo = value;}
		}
		#region akce
        /// <summary>
        /// Blanks every displayed field, including the info label, but does not touch the lot id,
        /// maximum count or scan flags; ReadVysklad resets the flags.
        /// </summary>
        private void ClearForm()
        {
            lblInfo.Text = "";            
            txtPozice.Text = "";
            txtPaleta.Text = "";
            txtZbozi.Text = "";
            txtNazev.Text = "";
            txtPocet.Text = "";
            txtJednotka.Text = "";
        }

        /// <summary>
        /// Runs once when the form is shown: sizes it, clears the lot, hooks the pallet focus
        /// guard, makes sure the scanner bar is on and loads the first item.
        /// </summary>
        private void FrmVyskladKos_Load(object sender, System.EventArgs e)
        {
            NastavVelikostFormulare();
            m_nIDLoto = 0;
            m_szEANZbozi = "";                       
            
            // Focus guard: until the pallet has been scanned, leaving the pallet box for anything
            // other than the five listed buttons pulls focus straight back. This keeps the next
            // scan routed to the pallet branch of SendKod. The handler is added in Load, so it is
            // attached once.
            txtPaleta.LostFocus += (s, ev) => { if (!_isScanPaleta && !butPrerusit.Focused && !btnJinaPaleta.Focused && !butZbyva.Focused && !butNeni.Focused && !butUlozit.Focused) txtPaleta.Focus(); };
            
            if (!_scanner.IsOpenBar())
                _scanner.EnableBar();

            // Count entry stays locked until a goods code is accepted in SendKod or
            // txtZbozi_KeyPress.
            txtPocet.ReadOnly = true;
            ReadVysklad();            
        }

        private void NastavVelikostFormulare()
        {
            // After switching to full screen, the height is cut by 20 pixels; for example a
            // 320-pixel form ends at 300.
            FullScreen.StartFullScreen(this);
            Size s = new Size(this.Size.Width, this.Size.Height - 20);
            this.Size = s;
        }

        /// <summary>
        /// Loads the next item to dispatch and resets the scan sequence. The server fills the lot
        /// id and maximum count directly into the fields by reference, and the displayed text into
        /// locals. If m_szStartPozice is set by btnJinaPozice, it is sent so the item list starts
        /// from that position.
        /// </summary>
        private void ReadVysklad()
        {
            int nErr = 999;
            string szDokladList =  "";
            string szPaleta =  "";
            string szPozice = "";
            string szEANZbozi = "";
            string szZbozi = "";
            string szPocet = "";
            string szJMK = "";
            int nIDCteckaVydej2 = 0;
            
            try
            {
                txtPocet.ReadOnly = true;
                // Resetting both flags means a new pallet scan is needed for every item loaded,
                // even when the pallet number is unchanged.
                m_bIsReadingBox = false;
                _isScanPaleta = false;
                //Přesunoli USER paletu, pak pro tuto kombinace ZBOŽÍ,pozice a VÝDEJKA vrať její čtečku
                eanKusWS.WebServicesEAN.BHT_Vyskl2_EAN_V2(nIDUser,nIDBht,m_nIDTask,0,m_szStartPozice,0,3, 1, ref szDokladList, ref m_nIDLoto, ref szPaleta, ref szPozice, ref szZbozi, ref szEANZbozi, ref szPocet, ref szJMK, ref m_fMaxPocet, ref nIDCteckaVydej2, ref nErr);

                if (nErr != 0)
                {
                    // Code 48 is reported and then ends the form with OK; code 105 asks a question
                    // first; any other code is reported, and the form stays open with empty
                    // fields.
                    if (nErr == 48)
                    {
                        _scanner.ErrorBeep();
                        MessageBox.Show(cisChyba.GetErrText(nErr));
                        ClearForm();
                        DialogResult = DialogResult.OK;
                    }                    
                    else if (nErr == 105)
                    {                        
                            // No is the default button. Yes sends the mode-24 request and, if it
                            // succeeds, calls ReadVysklad again to load the item that was taken
                            // over; No closes the form with OK.
                            MessageBoxButtons buttons = MessageBoxButtons.YesNo;
                            if (MessageBox.Show("Chcete převzít poslední položku pro vyskladnění?", "Uložit", buttons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                            {
                                eanKusWS.WebServicesEAN.BHT_Vyskl2_EAN_V2(nIDUser, nIDBht, m_nIDTask, 0, m_szStartPozice, 0, 24, 1, ref szDokladList, ref m_nIDLoto, ref szPaleta, ref szPozice, ref szZbozi, ref szEANZbozi, ref szPocet, ref szJMK, ref m_fMaxPocet, ref nIDCteckaVydej2, ref nErr);
                                if (nErr != 0)
                                {
                                    _scanner.ErrorBeep();
                                    MessageBox.Show(cisChyba.GetErrText(nErr));
                                    ClearForm();
                                }
                                else
                                {
                                    // Recursive reload; it only repeats while the server keeps
                                    // returning 105 and the user keeps answering Yes.
                                    ReadVysklad();
                                }
                            }
                            else
                            {
                                ClearForm();
                                DialogResult = DialogResult.OK;
                            }                       
                    }                    
                    else
                    {
                        _scanner.ErrorBeep();
                        MessageBox.Show(cisChyba.GetErrText(nErr));
                        ClearForm();
                    }
                }
                else
                {
                    lblInfo.Text = szDokladList;
                    txtPaleta.Text = szPaleta;
                    txtPozice.Text = szPozice;
                    txtZbozi.Text = szZbozi;
                    // The goods text box shows szZbozi, and the name box shows the value returned
                    // in the szEANZbozi slot.
                    txtNazev.Text = szEANZbozi;
                    // The count is pre-filled with the maximum, so confirming without editing
                    // dispatches the full quantity.
                    txtPocet.Text = m_fMaxPocet.ToString();
                    txtJednotka.Text = szJMK;
                    _cteckaVydejId = nIDCteckaVydej2;
                }
                // Focus goes to the pallet box in every non-exception path, ready for the pallet
                // scan.
                txtPaleta.Focus();
            }
            catch(System.Exception eek)
            {
                // Any exception from the call, such as a lost connection, is shown twice: first
                // the raw message, then a fixed no-signal notice. The form is left as it was.
                MessageBox.Show(eek.Message);
                MessageBoxButtons buttons = MessageBoxButtons.OK;
                DialogResult result;    
                result = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", buttons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            }   
        }
	

        #endregion

        #region events
        #region scanner events
        /// <summary>
        /// The bar is turned off while the code is processed, so a second read cannot arrive during
        /// message boxes or server calls; the finally turns it back on even if SendKod throws.
        /// </summary>
        private void _scanner_Done(object sender, ActionReadScannerCodeEventArgs e)
        {
            try
            {
                _scanner.DisableBar();
                SendKod(e.ScannerCode);                
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Zachycena chyba: " + ex.Message, "!!! Chyba !!!");
            }
            finally
            {
                _scanner.EnableBar();
            }
        }
        #endregion

        /// <summary>
        /// Saves the work on the current document after a Yes/No confirmation whose default is No.
        /// On success it refreshes the fields and sets DialogResult to OK, which ends a modal
        /// ShowDialog; on a server error it beeps, reports and leaves the form open at the count
        /// box.
        /// </summary>
        private void butUlozit_Click(object sender, System.EventArgs e)
        {
            int nErr = 999;
            string szDokladList = "";
            string szPaleta = "";
            string szPozice = "";
            string szZbozi = "";
            string szEANZbozi = "";
            string szPocet = "";
            string szJMK = ""; 
            int nIDLoto2 = 0;
            int nIDCteckaVydej2 = 0;
            double fPocPol = 0;

            MessageBoxButtons buttons = MessageBoxButtons.YesNo;
            if (MessageBox.Show("Opravdu uložit data?", "Uložit", buttons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                eanKusWS.WebServicesEAN.BHT_Vyskl2_EAN_V2(nIDUser, nIDBht, m_nIDTask, m_nIDLoto, m_szDoklad, 0, 0, 3, ref szDokladList, ref nIDCteckaVydej2, ref szPaleta, ref szPozice, ref szZbozi, ref szEANZbozi, ref szPocet, ref szJMK, ref fPocPol, ref nIDLoto2, ref nErr);

                if (nErr != 0)
                {
                    _scanner.ErrorBeep();
                    MessageBox.Show(cisChyba.GetErrText(nErr));
                    txtPocet.Focus();
                }
                else
                {
                    lblInfo.Text = szDokladList;
                    txtPaleta.Text = szPaleta;
                    txtPozice.Text = szPozice;
                    txtZbozi.Text = szZbozi;
                    txtNazev.Text = szEANZbozi;
                    txtPocet.Text = m_fMaxPocet.ToString();
                    txtJednotka.Text = szJMK;                                        
                    txtPaleta.Focus();                    
                    DialogResult = DialogResult.OK;
                }
            }
            else
                txtZbozi.Focus();
        }

        /// <summary>
        /// Interrupts the document: sends the mode-2 request with the current lot and document,
        /// shows any error, then sets DialogResult to Cancel even when the server returned an error
        /// code. Only an exception keeps the form open, and then the user may choose to close it.
        /// </summary>
        private void butPrerusit_Click(object sender, System.EventArgs e)
        {
            try
            {
                int nErr = 999;
                string szDokladList = "";
                string szPaleta = "";
                string szPozice =  "";
                string szZbozi =  "";
                string szEANZbozi = "";
                string szPocet = "";
                string szJMK = "";
                int nIDCteckaVydej2 = 0;
                int nIDLoto2 = 0;
                double fPocPol = 0;

                eanKusWS.WebServicesEAN.BHT_Vyskl2_EAN_V2(nIDUser, nIDBht, m_nIDTask, m_nIDLoto, m_szDoklad, 0, 0, 2, ref szDokladList, ref nIDCteckaVydej2, ref szPaleta, ref szPozice, ref szZbozi, ref szEANZbozi, ref szPocet, ref szJMK, ref fPocPol, ref nIDLoto2,ref nErr);
                if (nErr != 0)
                {
                    _scanner.ErrorBeep();
                    MessageBox.Show(cisChyba.GetErrText(nErr));
                }
                else
                {
                    lblInfo.Text = szDokladList;
                    txtPaleta.Text = szPaleta;
                    txtPozice.Text = szPozice;
                    txtZbozi.Text = szZbozi;
                    txtNazev.Text = szEANZbozi;
                    txtPocet.Text = m_fMaxPocet.ToString();
                    txtJednotka.Text = szJMK;
                }
                txtPaleta.Focus();
                DialogResult = DialogResult.Cancel;
            }
            catch(System.Exception eek)
            {
                MessageBox.Show(eek.Message);
                MessageBoxButtons buttons = MessageBoxButtons.YesNo;
                DialogResult result;    
                // No is the default, so the form closes only when the user explicitly answers Yes.
                result = MessageBox.Show("Není signál. Nelze zpracovat požadavek. Chcete program ukončit?", "CHYBA SPOJENÍ", buttons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
                if (result == DialogResult.Yes)
                {
                    Close();
                }
            }   
        }

        /// <summary>
        /// Offers a lot list for the current goods. The typed count is validated first, because a
        /// lot change sends that count to the server. After the list closes with OK, a non-zero lot
        /// id different from the current one triggers a lot change; a zero lot id with bIsNotLoto
        /// set sends the mode-2 request instead.
        /// </summary>
        private void butNeni_Click(object sender, System.EventArgs e)
        {
            double fPocetPol = 0;
            try
            {
                // IsDouble returns true for an empty string, so an empty box reaches Parse, which
                // throws; the catch then shows the same message as an invalid entry.
                if (IsDouble(txtPocet.Text))
                {
                    fPocetPol = System.Double.Parse(txtPocet.Text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture.NumberFormat);
                }
                else
                {
                    MessageBox.Show("Musíte zadat správně počet.");
                    return;
                }
            }
            catch (System.Exception)
            {
                MessageBox.Show("Musíte zadat správně počet.");
                return;
            }

            FormInfo frmInfo = new FormInfo(34);
            int nErr = 999;
            string szDokladList = "";
            string szPaleta = "";
            string szPozice = "";
            string szPartie = "";
            string szCislo = "";
            string szChyba = "";
            string szJMK = "";
            int nIDCteckaVydej2 = 0;
            double fPocPol = 0;
            int nIDLoto2 = 0;
            DataSet dsCteckaVydej = null;
            // The list request returns its rows as a DataSet; it is handed to the info form only
            // when nErr is 0, but the form is shown either way.
            dsCteckaVydej = eanKusWS.WebServicesEAN.BHT_Vyskl2_EAN_V2(nIDUser, nIDBht, m_nIDTask, m_nIDLoto, txtZbozi.Text, fPocetPol, 22, 1, ref szDokladList, ref nIDLoto2, ref szPaleta, ref szPozice, ref szPartie, ref szCislo, ref szChyba, ref szJMK, ref fPocPol, ref nIDCteckaVydej2, ref nErr);
            if (nErr != 0)
            {
                _scanner.ErrorBeep();
                MessageBox.Show(cisChyba.GetErrText(nErr));
                txtPocet.Focus();
            }
            else
            {                
                frmInfo.dsCteckaVydej = dsCteckaVydej;
            }
            DialogResult result = frmInfo.ShowDialog();

            if (result == DialogResult.OK)
            {                
                if (frmInfo.nIDLotoReturn != 0)
                {
                    // Choosing the lot already on screen changes nothing; the dialog is simply
                    // closed at the end.
                    if (m_nIDLoto != frmInfo.nIDLotoReturn)
                    {
                        if (fPocetPol > m_fMaxPocet)
                        {
                            _scanner.ErrorBeep();
                            MessageBox.Show("Překročen maximální počet kusů!");
                            MessageBox.Show("Změna lota nebude akceptována. Změnte počet kusů a opět vyberte loto ze seznamu!!", "Neakceptovaná změna");                            
                            txtPocet.Focus();
                            frmInfo.Close();
                            return;
                        }
                        string sMojeZbozi;
                        // Goods and pallet are sent joined by '*'; for example goods "ABC123" on
                        // pallet "P7" become "ABC123*P7", and the chosen lot id goes in the
                        // following argument.
                        sMojeZbozi = txtZbozi.Text + "*" + txtPaleta.Text;
                        eanKusWS.WebServicesEAN.BHT_Vyskl2_EAN_V2(nIDUser, nIDBht, m_nIDTask, m_nIDLoto, sMojeZbozi, fPocetPol, 21, frmInfo.nIDLotoReturn, ref szDokladList, ref nIDLoto2, ref szPaleta, ref szPozice, ref szPartie, ref szCislo, ref szChyba, ref szJMK, ref fPocPol, ref nIDCteckaVydej2, ref nErr);
                        if (nErr != 0)
                        {
                            _scanner.ErrorBeep();
                            MessageBox.Show(cisChyba.GetErrText(nErr));
                            MessageBox.Show("Změna lota nebude akceptována. Změnte počet kusů a opět vyberte loto ze seznamu!!", "Neakceptovaná změna");
                            butZbyva.Focus();
                        }
                        else
                        {                            
                            // The new lot is adopted only after the server accepts the change; the
                            // screen is then reloaded from the server.
                            m_nIDLoto = frmInfo.nIDLotoReturn;
                            ClearForm();
                            ReadVysklad();
                        }
                    }
                }
                else
                {
                    if (frmInfo.bIsNotLoto)
                    {
                        // The mode-2 request here sends a count of 0 and the document value
                        // instead of the typed count; a successful reply reloads the next item.
                        eanKusWS.WebServicesEAN.BHT_Vyskl2_EAN_V2(nIDUser, nIDBht, m_nIDTask, m_nIDLoto, m_szDoklad, 0, 2, 1, ref szDokladList, ref nIDLoto2, ref szPaleta, ref szPozice, ref szPartie, ref szCislo, ref szChyba, ref szJMK, ref fPocPol, ref nIDCteckaVydej2, ref nErr);
                        if (nErr != 0)
                        {
                            _scanner.ErrorBeep();
                            MessageBox.Show(cisChyba.GetErrText(nErr));
                            txtPocet.Focus();
                        }
                        else
                        {                            
                            ReadVysklad();
                        }
                    }
                    else
                        txtPaleta.Focus();
                }
            }
            else
            {
                txtPaleta.Focus();
            }
            // The early return for an excessive count closes the dialog itself, so every path
            // closes frmInfo exactly once.
            frmInfo.Close();
        }

        /// <summary>
        /// Shows the list of remaining items for the document (mode 5) in FormInfo, created with
        /// the session type; on a server error the list is not shown. Nothing on this form changes
        /// except focus.
        /// </summary>
        private void butZbyva_Click(object sender, System.EventArgs e)
        {
            FormInfo frmInfo = new FormInfo(nTyp);
            int nErr = 999;
            string szDokladList = "";
            string szPaleta = "";
            string szPozice = "";
            string szPartie = "";
            string szCislo = "";
            string szChyba = "";
            string szJMK = "";
            int nIDCteckaVydej2 = 0;
            double fPocPol = 0;
            int nIDLoto2 = 0;
            DataSet dsCteckaVydej = null;
            dsCteckaVydej = eanKusWS.WebServicesEAN.BHT_Vyskl2_EAN_V2(nIDUser, nIDBht, m_nIDTask, m_nIDLoto, m_szDoklad, 0, 5, 1, ref szDokladList, ref nIDLoto2, ref szPaleta, ref szPozice, ref szPartie, ref szCislo, ref szChyba, ref szJMK, ref fPocPol, ref nIDCteckaVydej2, ref nErr);
            if (nErr != 0)
            {
                _scanner.ErrorBeep();
                MessageBox.Show(cisChyba.GetErrText(nErr));
            }
            else
            {               
                frmInfo.dsCteckaVydej = dsCteckaVydej;
                frmInfo.ShowDialog();
            }
            frmInfo.Close();
            txtPaleta.Focus();
        }

        /// <summary>
        /// Returns true when the string contains at least one character from the set: letters,
        /// digits, '_', '\', '+', '-', space, '.', '/', '%', '(', ')' or ','. Callers pass one
        /// character at a time to filter scanned codes; for example "AB-1\r" keeps "AB-1".
        /// </summary>
        public static Boolean JeCislo(string szRetezec)
        {
            System.Text.RegularExpressions.Regex oRegExp = new System.Text.RegularExpressions.Regex(@"[a-zA-Z_0-9\\+\-\ \.\/\%\(\)\,]");
            return oRegExp.IsMatch(szRetezec);
        }

        #region jina paleta a pozice
        /// <summary>
        /// Opens FrmJinaPaleta with the session values, current lot and shown pallet; on OK it
        /// takes the new pallet number and lot id. The scanner bar is off for the whole operation,
        /// and the finally turns it back on.
        /// </summary>
        private void btnJinaPaleta_Click(object sender, System.EventArgs e)
        {
            _scanner.DisableBar();
            try
            {
                FrmJinaPaleta frm;
                DialogResult res;

                try
                {
                    // This form's scan handler is removed while the child form, which receives the
                    // same scanner, is open; otherwise the same scan would also run SendKod here.
                    UnRegisterEventScanner();
                    frm = new FrmJinaPaleta(_scanner, eanKusWS, terminalWS);
                    frm.szUser = szUser;
                    frm.szSluzba = szSluzba;
                    frm.szHeslo = szHeslo;
                    frm.nIDUser = nIDUser;
                    frm.nTyp = nTyp;
                    frm.nIDBht = nIDBht;
                    frm.nIDTask = nIDTask;
                    frm.nIDLoto = m_nIDLoto;
                    frm.szOldPaleta = txtPaleta.Text;
                    res = frm.ShowDialog();
                    RegisterEventScanner();

                    // Only the pallet text and lot change; the scan flags stay as they were, so
                    // the new pallet still has to be scanned.
                    if (res == DialogResult.OK)
                    {
                        string szPal = frm.szPaleta;
                        txtPaleta.Text = szPal;
                        txtPaleta.Focus();
                        m_nIDLoto = frm.nIDLoto;
                    }
                }
                catch (System.Exception ek)
                {
                    // Removing then adding leaves exactly one subscription, whether the exception
                    // happened before or after the handler was re-added.
                    UnRegisterEventScanner();
                    RegisterEventScanner();
                    MessageBox.Show(ek.Message);
                    MessageBoxButtons buttons = MessageBoxButtons.OK;
                    res = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", buttons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
                }
            }
            finally
            {
                _scanner.EnableBar();
            }
        }
        #endregion

        /// <summary>
        /// Sends the confirmed count for the current lot (mode 2, empty text) after repeating the
        /// number and maximum checks, then loads the next item with ReadVysklad. A server error is
        /// reported without a beep, and focus stays on the count box.
        /// </summary>
        private void savePocetKusu()
        {//'Uložení počtu kusů která odstraneben Enter na txtPocet    
            int nErr = 999;
            string szDokladList = "";
            string szPaleta = "";
            string szPozice = "";
            string szPartie = "";
            string szCislo = "";
            string szChyba = "";
            string szJMK = "";
            int nIDCteckaVydej2 = 0;
            int nIDLoto2 = 0;
            double fPocetPol = 0;
            double fPocPol = 0;            

            try
            {
                if (IsDouble(txtPocet.Text))
                {
                    fPocetPol = System.Double.Parse(txtPocet.Text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture.NumberFormat);
                }
                else
                {
                    MessageBox.Show("Musíte zadat správně počet.");
                    return;
                }
            }            
            catch (System.Exception)
            {
                MessageBox.Show("Musíte zadat správně počet.");
                return;
            }

            // Example: maximum 10 and typed 10.5 is refused; typed 10 is sent.
            if (fPocetPol > m_fMaxPocet)
            {
                _scanner.ErrorBeep();
                MessageBox.Show("Překročen maximální počet kusů!");
                txtPocet.Focus();
                return;
            }
            
            try
            {  
                eanKusWS.WebServicesEAN.BHT_Vyskl2_EAN_V2(nIDUser,nIDBht,m_nIDTask, m_nIDLoto, "", fPocetPol, 2, 1,  ref szDokladList, ref nIDLoto2, ref szPaleta, ref szPozice, ref szPartie, ref szCislo, ref szChyba, ref szJMK, ref fPocPol, ref nIDCteckaVydej2, ref nErr);                
                if (nErr != 0)
                {
                    MessageBox.Show(cisChyba.GetErrText(nErr));
                    txtPocet.Focus();
                }
                else
                {
                    ReadVysklad();
                }                
            }
            catch(System.Exception eek)
            {
                MessageBox.Show(eek.Message);
                MessageBoxButtons buttons = MessageBoxButtons.OK;
                DialogResult result;    
                result = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", buttons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);                
            }   
        }

        /// <summary>
        /// Lists alternative positions for the shown goods (mode 23). A non-empty position returned
        /// from the list becomes m_szStartPozice and the item is reloaded from there. An empty
        /// return clears the start position, but the current item stays on screen until the next
        /// reload.
        /// </summary>
        private void btnJinaPozice_Click(object sender, EventArgs e)
        {
            FormInfo frmInfo = new FormInfo(36);
            int nErr = 999;
            string szDokladList = "";
            string szPaleta = "";
            string szPozice = "";
            string szPartie = "";
            string szCislo = "";
            string szChyba = "";
            string szJMK = "";
            int nIDCteckaVydej2 = 0;
            double fPocPol = 0;
            int nIDLoto2 = 0;
            DataSet dsCteckaVydej = null;

            try
            {
                dsCteckaVydej = eanKusWS.WebServicesEAN.BHT_Vyskl2_EAN_V2(nIDUser, nIDBht, m_nIDTask, m_nIDLoto, txtZbozi.Text, 0, 23, 1, ref szDokladList, ref nIDLoto2, ref szPaleta, ref szPozice, ref szPartie, ref szCislo, ref szChyba, ref szJMK, ref fPocPol, ref nIDCteckaVydej2, ref nErr);
                if (nErr != 0)
                {
                    _scanner.ErrorBeep();
                    MessageBox.Show(cisChyba.GetErrText(nErr));
                }
                else
                {                               
                    frmInfo.dsCteckaVydej = dsCteckaVydej;
                }
                DialogResult result = frmInfo.ShowDialog();

                if (result == DialogResult.OK)
                {
                    // The start position persists across later ReadVysklad calls until a new
                    // choice is made here.
                    if (frmInfo.szPoziceReturn.Length > 0)
                    {
                        m_szStartPozice = frmInfo.szPoziceReturn;
                        ReadVysklad();
                    }
                    else
                    {
                        m_szStartPozice = string.Empty;
                        txtPaleta.Focus();
                    }                    
                }
                else
                txtPaleta.Focus();
                frmInfo.Close();
            }
            catch (System.Exception eek)
            {
                MessageBox.Show(eek.Message);
                MessageBoxButtons buttons = MessageBoxButtons.OK;
                DialogResult result;
                result = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", buttons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            }
        }

        #region Register and Unregister Scanner
        private void RegisterEventScanner()
        {
            // Adds and removes use a new delegate each time; delegate equality is by target and
            // method, so -= removes the handler added here.
            _scanner.Done += new ActionReadScannerCodeHandler(_scanner_Done);
        }
        private void UnRegisterEventScanner()
        {
            _scanner.Done -= new ActionReadScannerCodeHandler(_scanner_Done);
        }
        #endregion
        #endregion
        #region vstupni pole
        /// <summary>
        /// The bar is turned off and the handler removed, so the shared scanner no longer calls
        /// into this closed form.
        /// </summary>
        private void FrmVyskladEANHromad_Closed(object sender, EventArgs e)
        {
            if (_scanner.IsOpenBar())
                _scanner.DisableBar();
            UnRegisterEventScanner();
        }

        #region nacitani kodu ze scanneru

        /// <summary>
        /// Routes a scanned code by focus. In the pallet box the code must equal the displayed
        /// pallet number exactly. In the goods box a pallet must already have been scanned; the
        /// code is filtered through JeCislo and looked up. When neither box has focus, the scan is
        /// ignored.
        /// </summary>
        private void SendKod(string kod)
        {
            #region txtPaleta
            if (txtPaleta.Focused)
            {
                // A match sets both flags: the first lets the goods branch accept a code, the
                // second lets the focus guard in Load release the pallet box.
                if (txtPaleta.Text == kod)
                {
                    //nactena paleta
                    m_bIsReadingBox = true;
                    _isScanPaleta = true;
                    txtZbozi.Focus();
                }
                else
                {
                    _scanner.ErrorBeep();
                    // Repaints the form before the modal message box is shown.
                    this.Refresh();
                    MessageBox.Show("Špatné číslo palety!");
                    txtPaleta.Focus();
                    return;
                }  
            }
            #endregion
            #region txtZbozi
            else if(txtZbozi.Focused)
            {
                // A goods scan made before the pallet scan is rejected; focus goes back to the
                // pallet box.
                if (m_bIsReadingBox == false)
                {
                    _scanner.ErrorBeep();
                    MessageBox.Show("Musíte nejdříve naskenovat paletu!");
                    txtPaleta.Focus();
                    return;
                }

                string sZbozi = "";

                for (int i = 0; i < kod.Length; i++)
                {
                    if (JeCislo(kod.Substring(i, 1))) sZbozi = sZbozi + kod.Substring(i, 1);
                }

                int nErr = 999;
                int nIDCteckaVydej2 = 0;
                int nIDLoto2 = 0;
                
                string szDokladList = "";
                string szPaleta = "";
                string szPozice = "";
                string szZbozi = "";
                string szEANZbozi = "";
                string szPocet = "";
                string szJMK = "";
                double fPocPol = 0;               
                //Vstup EAN Kus Hromadne vydej
                //funkce 1) ješte se teda nevyskladnuje do zadaného počtu
                //               Pri ■ontroldigit, se overi EAN ; naplni se m_EANKus a předvyplní počet
                //            2) Pri už načtené palete a ročné předvyplněném počtu kusů provede odpovídající vyskladnění...naslední fce 
                _dsParametry = eanKusWS.WebServicesEAN.BHT_Vyskl2_EAN_V2(nIDUser, nIDBht, m_nIDTask, _cteckaVydejId, sZbozi, 0, 1, 1, ref szDokladList, ref nIDLoto2, ref szPaleta, ref szPozice, ref szZbozi, ref szEANZbozi, ref szPocet, ref szJMK, ref fPocPol, ref nIDCteckaVydej2, ref nErr);                
                
                if (nErr != 0)
                {
                    _scanner.ErrorBeep();
                    MessageBox.Show(cisChyba.GetErrText(nErr));
                    txtZbozi.Focus();
                }
                else
                {                   
                    //tady nutno udelat vybirak paramtru EAN kusu, je-li
                    if (_dsParametry != null && _dsParametry.Tables.Count > 0 && _dsParametry.Tables[0].Rows.Count > 0)
                    {
                        // The picker receives the same scanner, so this form's handler is removed
                        // until it returns.
                        UnRegisterEventScanner();
                        FrmParametrDataSet frm = new FrmParametrDataSet(_scanner, eanKusWS, null);
                        frm.nIDUser = nIDUser;
                        frm.nTyp = nTyp;
                        frm.nIDBht = nIDBht;
                        frm.nIDTask = m_nIDTask;
                        frm.ParametrDataset = _dsParametry;
                        frm.IDCteckaPrijemKont = _cteckaVydejId;
                        frm.TypCallFrom = 2;
                        frm.IDLotoForVysklad = nIDLoto2;
                        DialogResult res = frm.ShowDialog();
                        if (res == DialogResult.OK)
                        {
                            txtPocet.ReadOnly = false;
                            txtPocet.Focus();
                            txtPocet.SelectAll();
                        }
                        else
                        {
                            ReadVysklad();
                        }
                        RegisterEventScanner();
                    }
                    else
                    {
                        txtPocet.ReadOnly = false;
                        txtPocet.Focus();
                    }
                }
            }
            #endregion
        }

        #endregion
        /// <summary>
        /// Typed counterpart of the goods branch of SendKod: Enter with non-empty text in the goods
        /// box runs the same pallet check, character filter, lookup and parameter dialog on the
        /// box's own text.
        /// </summary>
        private void txtZbozi_KeyPress(object sender, KeyPressEventArgs e)
        {
            int nErr = default;
            string szDokladList = default, szPaleta = default, szPozice = default, szZbozi = default, szEANZbozi = default, szPocet = default, szJMK = default;

            int nIDCteckaVydej2 = default;
            double fPocPol = default;
            int nMozneIDLoto = default;
            // Keys other than Enter, and Enter on an empty box, do nothing here.
            if (e.KeyChar == (char)13 && !string.IsNullOrEmpty(((TextBox)sender).Text))
            {
                #region txtZbozi
                if (!m_bIsReadingBox)
                {
                    _scanner.ErrorBeep();
                    MessageBox.Show("Musíte nejdříve naskenovat paletu!");
                    txtPaleta.Focus();
                    return;
                }

                string sZbozi = "";

                for (int i = 0; i < ((TextBox)sender).Text.Length; i++)
                {
                    if (JeCislo(((TextBox)sender).Text.Substring(i, 1))) sZbozi = sZbozi + ((TextBox)sender).Text.Substring(i, 1);
                }
                
                //Vstup EAN Kus Hromadne vydej
                //funkce 1) ješte se teda nevyskladnuje do zadaného počtu
                //               Pri ■ontroldigit, se overi EAN ; naplni se m_EANKus a předvyplní počet
                //            2) Pri už načtené palete a ročné předvyplněném počtu kusů provede odpovídající vyskladnění...naslední fce 
                _dsParametry = eanKusWS.WebServicesEAN.BHT_Vyskl2_EAN_V2(nIDUser, nIDBht, m_nIDTask, _cteckaVydejId, sZbozi, 0, 1, 1, ref szDokladList, ref nMozneIDLoto, ref szPaleta, ref szPozice, ref szZbozi, ref szEANZbozi, ref szPocet, ref szJMK, ref fPocPol, ref nIDCteckaVydej2, ref nErr);

                if (nErr != 0)
                {
                    _scanner.ErrorBeep();
                    MessageBox.Show(cisChyba.GetErrText(nErr));
                    txtZbozi.Focus();
                }
                else
                {
                    //tady nutno udelat vybirak paramtru EAN kusu, je-li
                    if (_dsParametry != null && _dsParametry.Tables.Count > 0 && _dsParametry.Tables[0].Rows.Count > 0)
                    {
                        UnRegisterEventScanner();
                        FrmParametrDataSet frm = new FrmParametrDataSet(_scanner, eanKusWS, null);
                        frm.nIDUser = nIDUser;
                        frm.nTyp = nTyp;
                        frm.nIDBht = nIDBht;
                        frm.nIDTask = m_nIDTask;
                        frm.ParametrDataset = _dsParametry;
                        frm.IDCteckaPrijemKont = _cteckaVydejId;
                        frm.TypCallFrom = 2;
                        // The possible lot id comes back from the lookup in nMozneIDLoto, the
                        // counterpart of nIDLoto2 in SendKod.
                        frm.IDLotoForVysklad = nMozneIDLoto;
                        DialogResult dialogResult = frm.ShowDialog();
                        if (dialogResult == DialogResult.OK)
                        {
                            txtPocet.ReadOnly = false;
                            txtPocet.Focus();
                            txtPocet.SelectAll();
                        }
                        else
                        {
                            ReadVysklad();
                        }
                        RegisterEventScanner();
                    }
                    else
                    {
                        txtPocet.ReadOnly = false;
                        txtPocet.Focus();
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// Accepts only characters for which Char.IsNumber is true, and '.'. "12.5" passes and
        /// "12,5" fails. An empty string passes because the loop never runs, so callers also wrap
        /// Double.Parse in a try.
        /// </summary>
        internal static bool IsDouble(string numberString)
        {
            char[] c = numberString.ToCharArray();
            for (int i = 0; i < c.Length; i++)
            {
                if (!Char.IsNumber(c[i]) && c[i] != '.') return false;
            }

            return true;
        }
        #endregion
        /// <summary>
        /// Subscribed in InitializeComponent but does nothing; pallet input is handled through
        /// SendKod.
        /// </summary>
        private void txtPaleta_KeyPress(object sender, KeyPressEventArgs e)
        {
        }
	}
}
