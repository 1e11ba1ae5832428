/*
 * Records issued quantities of scanned products against a document through a web service on a
 * handheld terminal, driven by barcode scans and key presses. A scan arrives through the shared
 * scanner's Done event, and SendKod routes it by whichever box has focus: the product box looks
 * the item up through ReadZbozi, while the position and package boxes submit the entered quantity
 * together with the scanned code. ReadZbozi has to run first, because it stores the reader task id
 * and the maximum quantity that later submissions, saving and interrupting reuse. The focus set
 * after each reply decides how the next scan is treated, and each service call reports failure
 * through an error code that CisChyba turns into text. The caller assigns the public properties
 * after construction and before the user starts scanning.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using NERO.WindowsCE.Interop;
using System.Xml.Serialization;
using CallWebServicesProject;
using DevTerminal.Library;
using System.Globalization;

using Scanner.InterfaceDevice;

namespace TalteFen
{
	public class FrmKontVydEANHromadDRAVARIO : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtObal;
		private System.Windows.Forms.Label labelPozice;
		private System.Windows.Forms.Label lblInfo;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox txtPozice;
		private System.Windows.Forms.TextBox txtSarze;
		private System.Windows.Forms.TextBox txtNazev;
		private System.Windows.Forms.TextBox txtZbozi;
		private System.Windows.Forms.TextBox txtPocet;
		private System.Windows.Forms.Button butUlozit;
		private System.Windows.Forms.Button butZbyva;
		private System.Windows.Forms.Button butStorno;
		private System.Windows.Forms.Button butPrerusit;
		private System.Windows.Forms.TextBox txtJednotka;
		private System.Windows.Forms.Button btnNovyObal;
		private System.ComponentModel.IContainer components = null;
		#region Proměnné
		/// <summary>
		/// Document code sent in the first code slot of the submit, list and interrupt calls; it
		/// starts empty and changes only through szDoklad.
		/// </summary>
		private string m_szDoklad;
		/// <summary>
		/// Quantity returned by the mode 1 lookup in ReadZbozi. It becomes the proposed quantity
		/// there, and after a successful save or interrupt it is written back into txtPocet, so it
		/// holds the last looked-up product's value until the next lookup.
		/// </summary>
		private double m_fMaxPocet;
		/// <summary>
		/// Reader task id returned by ReadZbozi and sent as the task id of every later submission,
		/// list, save and interrupt call; Load resets it to 0 so nothing from an earlier product is
		/// reused before a new lookup.
		/// </summary>
		private int m_nIDCteckaVydejKont;
		private string m_szHeslo;
		private string m_szUser;
		private int m_nIDUser;
		private int m_nIDBht;
		/// <summary>
		/// Task id from the caller, passed unchanged to every service call and to FrmVydejSerCislo.
		/// </summary>
		private int m_nIDTask;
		private int m_nTyp;
		private string m_szSluzba;
		private string m_szInfo;
		private string m_szScan_String;
		public DataSet m_dsCisSkoda;
		public struCisSkoda[] dataStoreCisSkoda;

        /// <summary>
        /// Turns the numeric error codes returned by the service calls into the message texts this
        /// form shows.
        /// </summary>
        private DevTerminal.Library.CisChyba m_cisChyba;

        /// <summary>
        /// Scanner shared with the caller and with FrmVydejSerCislo; ReadZbozi removes this form's
        /// Done handler while the child form is open so a scan is handled by one form only.
        /// </summary>
        private IScanner _scanner;

        private TerminalWebService terminalWS;
        /// <summary>
        /// All service work goes through its WebServicesEAN calls: ReadZbozi sends mode 1, the scan
        /// and Enter submissions send mode 2, butZbyva_Click sends mode 5, butUlozit_Click sends
        /// mode 6 and then 3, and butPrerusit_Click sends mode 0.
        /// </summary>
        private EANKusWebService eanKusWS;
        
        #endregion

        /// <summary>
        /// The form subscribes to the scanner at once. FrmKontVydEANHromadDRAVARIO_Closed removes
        /// the subscription, so every path that closes the form must raise Closed or the shared
        /// scanner keeps calling into a dead form.
        /// </summary>
        public FrmKontVydEANHromadDRAVARIO(IScanner scanner, EANKusWebService eanKusWebService, TerminalWebService terminalWebService)
		{
			// Defaults that stay in place until the caller assigns nIDTask and szDoklad after
			// construction.
			m_nIDTask = 0;
			m_szDoklad = "";
			_scanner = scanner;
            eanKusWS = eanKusWebService;
            terminalWS = terminalWebService;

            m_cisChyba = new CisChyba();
			
            //
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // Subscribing here rather than in Load means SendKod can receive a scan as soon as the
            // form exists.
            RegisterEventScanner();
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.txtObal = new System.Windows.Forms.TextBox();
			this.labelPozice = new System.Windows.Forms.Label();
			this.lblInfo = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.txtPozice = new System.Windows.Forms.TextBox();
			this.txtSarze = new System.Windows.Forms.TextBox();
			this.txtNazev = new System.Windows.Forms.TextBox();
			this.txtZbozi = new System.Windows.Forms.TextBox();
			this.txtPocet = new System.Windows.Forms.TextBox();
			this.butUlozit = new System.Windows.Forms.Button();
			this.butZbyva = new System.Windows.Forms.Button();
			this.butStorno = new System.Windows.Forms.Button();
			this.butPrerusit = new System.Windows.Forms.Button();
			this.txtJednotka = new System.Windows.Forms.TextBox();
			this.btnNovyObal = new Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(6, 204);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(41, 16);
			this.label1.Text = "Obal";
			// 
			// txtObal
			// 
			this.txtObal.AcceptsTab = true;
			this.txtObal.Location = new System.Drawing.Point(59, 200);
			this.txtObal.Name = "txtObal";
			this.txtObal.ReadOnly = true;
			this.txtObal.Size = new System.Drawing.Size(160, 23);
			this.txtObal.TabIndex = 17;
			// 
			// labelPozice
			// 
			this.labelPozice.Location = new System.Drawing.Point(6, 177);
			this.labelPozice.Name = "labelPozice";
			this.labelPozice.Size = new System.Drawing.Size(47, 20);
			this.labelPozice.Text = "Pozice";
			// 
			// lblInfo
			// 
			this.lblInfo.Location = new System.Drawing.Point(3, 4);
			this.lblInfo.Name = "lblInfo";
			this.lblInfo.Size = new System.Drawing.Size(228, 72);
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(6, 84);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(41, 19);
			this.label6.Text = "Zboží";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(6, 160);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(38, 16);
			this.label4.Text = "Počet";
			// 
			// txtPozice
			// 
			this.txtPozice.AcceptsTab = true;
			this.txtPozice.Location = new System.Drawing.Point(59, 176);
			this.txtPozice.Name = "txtPozice";
			this.txtPozice.ReadOnly = true;
			this.txtPozice.Size = new System.Drawing.Size(160, 23);
			this.txtPozice.TabIndex = 22;
			// 
			// txtSarze
			// 
			this.txtSarze.AcceptsTab = true;
			this.txtSarze.Location = new System.Drawing.Point(59, 128);
			this.txtSarze.Name = "txtSarze";
			this.txtSarze.ReadOnly = true;
			this.txtSarze.Size = new System.Drawing.Size(160, 23);
			this.txtSarze.TabIndex = 23;
			// 
			// txtNazev
			// 
			this.txtNazev.AcceptsTab = true;
			this.txtNazev.Enabled = false;
			this.txtNazev.Location = new System.Drawing.Point(59, 104);
			this.txtNazev.Name = "txtNazev";
			this.txtNazev.ReadOnly = true;
			this.txtNazev.Size = new System.Drawing.Size(160, 23);
			this.txtNazev.TabIndex = 24;
			// 
			// txtZbozi
			// 
			this.txtZbozi.AcceptsTab = true;
			this.txtZbozi.Location = new System.Drawing.Point(59, 80);
			this.txtZbozi.Name = "txtZbozi";
			this.txtZbozi.Size = new System.Drawing.Size(160, 23);
			this.txtZbozi.TabIndex = 25;
			// 
			// txtPocet
			// 
			this.txtPocet.AcceptsTab = true;
			this.txtPocet.Location = new System.Drawing.Point(59, 152);
			this.txtPocet.Name = "txtPocet";
			this.txtPocet.Size = new System.Drawing.Size(120, 23);
			this.txtPocet.TabIndex = 26;
			this.txtPocet.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPocet_KeyPress);
			// 
			// butUlozit
			// 
			this.butUlozit.Location = new System.Drawing.Point(154, 224);
			this.butUlozit.Name = "butUlozit";
			this.butUlozit.Size = new System.Drawing.Size(76, 20);
			this.butUlozit.TabIndex = 27;
			this.butUlozit.Text = "Uložit";
			this.butUlozit.Click += new System.EventHandler(this.butUlozit_Click);
			// 
			// butZbyva
			// 
			this.butZbyva.Location = new System.Drawing.Point(76, 224);
			this.butZbyva.Name = "butZbyva";
			this.butZbyva.Size = new System.Drawing.Size(72, 20);
			this.butZbyva.TabIndex = 28;
			this.butZbyva.Text = "Seznam";
			this.butZbyva.Click += new System.EventHandler(this.butZbyva_Click);
			// 
			// butStorno
			// 
			this.butStorno.Location = new System.Drawing.Point(154, 248);
			this.butStorno.Name = "butStorno";
			this.butStorno.Size = new System.Drawing.Size(76, 20);
			this.butStorno.TabIndex = 29;
			this.butStorno.Text = "Storno";
			this.butStorno.Click += new System.EventHandler(this.butStorno_Click);
			// 
			// butPrerusit
			// 
			this.butPrerusit.Location = new System.Drawing.Point(76, 248);
			this.butPrerusit.Name = "butPrerusit";
			this.butPrerusit.Size = new System.Drawing.Size(72, 20);
			this.butPrerusit.TabIndex = 30;
			this.butPrerusit.Text = "Přerušit";
			this.butPrerusit.Click += new System.EventHandler(this.butPrerusit_Click);
			// 
			// txtJednotka
			// 
			this.txtJednotka.Enabled = false;
			this.txtJednotka.Location = new System.Drawing.Point(191, 152);
			this.txtJednotka.Name = "txtJednotka";
			this.txtJednotka.ReadOnly = true;
			this.txtJednotka.Size = new System.Drawing.Size(28, 23);
			this.txtJednotka.TabIndex = 31;
			// 
			// btnNovyObal
			// 
			this.btnNovyObal.Location = new System.Drawing.Point(0, 224);
			this.btnNovyObal.Name = "btnNovyObal";
            this.btnNovyObal.Size = new System.Drawing.Size(72, 20);
            this.btnNovyObal.TabIndex = 32;
            this.btnNovyObal.Text = "Nový obal";
			this.btnNovyObal.Click += new EventHandler(btnNovyObal_Click);
			// 
			// FrmKontVydEANHromadDRAVARIO
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(234, 272);
			this.ControlBox = false;
            this.Controls.Add(this.btnNovyObal);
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
			this.Name = "FrmKontVydEANHromadDRAVARIO";
			this.Text = " ";
			this.Load += new EventHandler(this.FrmKontVydEANHromadDRAVARIO_Load);
			this.Closed += new EventHandler(this.FrmKontVydEANHromadDRAVARIO_Closed);
			this.ResumeLayout(false);

		}
		#endregion

		private void but_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			char cText = e.KeyChar;
			//Kontrola na zadání čísla
			if (cText == (System.Char)System.Windows.Forms.Keys.Back) return;
			if(cText == '\r' && sender.GetType() == typeof(System.Windows.Forms.Button))
			{
				Button button = (Button)sender;
				if(button == butZbyva)
					cText = '3';
				else
					if(button == butUlozit)
					cText = '2';
				else
					if(button == butPrerusit)
					cText = '1';
				else
					if(button == butStorno)
					cText = '0';
			}
			else
				if(sender.GetType() == typeof(System.Windows.Forms.TextBox))
			{
				if (cText == '\r')
				{
					TextBox txt = (TextBox)sender;
					if(txt == txtZbozi)
					{
						e.Handled = true;
						txtNazev.Focus();
					}
					if(txt == txtNazev)
					{
						e.Handled = true;
						txtSarze.Focus();
					}
					else
						if(txt == txtSarze)
					{
						e.Handled = true;
						txtPozice.Focus();
					}
					else
						if(txt == txtPocet)
					{
                        if (!char.IsDigit(e.KeyChar))
						{
							double dPocet = 0;
							try
							{
								if(IsDouble(txtPocet.Text))
									dPocet = Double.Parse(txtPocet.Text, System.Globalization.NumberStyles.Any, NumberFormatInfo.InvariantInfo);
								else
								{
									System.Windows.Forms.MessageBox.Show("Musíte zadat správně počet.");
									return;
								}
							}
							catch (Exception)
							{
                                System.Windows.Forms.MessageBox.Show("Musíte zadat správně počet.");
                                return;
                            }
							e.Handled = true;
							if(txtPozice.Text.Length == 0)
								txtObal.Focus();
							else
								txtPozice.Focus();
							txtPocet.ReadOnly = true;
						}
					}
					else
						if(txt == txtObal)
					{
						e.Handled = true;
						butUlozit.Focus();
					}
				}
                else
                {
                    TextBox txt = (TextBox)sender;

                    if (txt == txtPocet)
					{
						// Povolit jenom číslice a '.'
                        if (!(char.IsDigit(e.KeyChar) || (e.KeyChar == '.')))
							e.Handled = true;
					}

				}
				return;
			}
			SetKey(cText,e);
		}
		/// <summary>
		/// Runs a button's click handler for a digit key, focusing the button first and passing the
		/// key event in as EventArgs. The key is marked handled so the digit is not typed into a
		/// box; any other character leaves e untouched.
		/// </summary>
		public void SetKey(char cText, System.Windows.Forms.KeyPressEventArgs e)
		{
			switch(cText)
			{
				case '0': //Storno
					butStorno.Focus();
					butStorno_Click(butStorno,e);
					e.Handled = true;
					break;
				case '1': //Přerušit
					butPrerusit.Focus();
					butPrerusit_Click(butPrerusit,e);
					e.Handled = true;
					break;
				case '2': //Uložit
					butUlozit.Focus();
					butUlozit_Click(butUlozit,e);
					e.Handled = true;
					break;
				case '3': //Seznam
					butZbyva.Focus();
					butZbyva_Click(butZbyva,e);
					e.Handled = true;
					break;
			}
		}

		private void frm_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			char cText = e.KeyChar;
			if(cText == '\r')
			{
				System.Windows.Forms.TextBox txt = (System.Windows.Forms.TextBox)sender;
				if(txt == txtZbozi)
				{
					e.Handled = true;
					SendKod(txtZbozi.Text);
				}
			}
			SetKey(cText,e);
		}
		//Hodnoty předané z předchozího formuláře
		public string szSluzba
		{
			get{return m_szSluzba;}
			set{m_szSluzba = value;}
		}
		public string szUser
		{
			get{return m_szUser;}
			set{m_szUser = value;}
		}
		/// <summary>
		/// Sent as the first argument of every service call together with nIDBht, and copied to
		/// FrmVydejSerCislo.
		/// </summary>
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
		/// <summary>
		/// When this is 38, Load hides the position row, ReadZbozi fixes the quantity at 1 and
		/// leaves the position empty, and the user goes straight from the product to the package
		/// box.
		/// </summary>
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
		public int nIDTask	
		{
            get { return m_nIDTask; }
            set { m_nIDTask = value; }
        }
        public CisChyba cisChyba          //Interface
        {
            get { return m_cisChyba; }
        }
        public string szInfo
		{
			get{return m_szInfo;}
			set{m_szInfo = value;}
		}

		/// <summary>
		/// Read afresh on each submit, list and interrupt call, so a new value takes effect on the
		/// next call.
		/// </summary>
		public string szDoklad
		{
			get{return m_szDoklad;}
			set{m_szDoklad = value;}
		}

        #region CultureInfo

        CultureInfo _cultureInfo;

        public CultureInfo CultureInfo
        {
            get
            {
                return _cultureInfo;
            }

            set
            {
                _cultureInfo = value;
            }
        }

        #endregion
        /// <summary>
        /// Clears the form.
        /// </summary>
        private void ClearForm()
		{
			// Empties every entry box including the package; lblInfo keeps its last text and
			// txtPocet keeps its ReadOnly state.
			this.txtZbozi.Text = "";
			this.txtPozice.Text = "";
			this.txtSarze.Text = "";
			this.txtNazev.Text = "";
			this.txtPocet.Text = "";
			this.txtJednotka.Text = "";
			this.txtObal.Text = "";
            
        }
        /// <summary>
        /// Same as ClearForm but keeps txtObal, so after a submission from the package box the next
        /// product goes into the same package without scanning it again.
        /// </summary>
        private void ClearFormNotObal()
        {
            this.txtZbozi.Text = "";
            this.txtPozice.Text = "";
            this.txtSarze.Text = "";
            this.txtNazev.Text = "";
            this.txtPocet.Text = "";
            this.txtJednotka.Text = "";
        }

        #region Events

        private void FrmKontVydEANHromadDRAVARIO_Load(object sender, EventArgs e)
		{
			// The height is adjusted before anything else so the layout below is final when focus
			// is set.
			NastavVelikostFormulare();
							
			// No product has been read yet, so calls made before ReadZbozi succeeds carry reader
			// task id 0.
			m_nIDCteckaVydejKont = 0;
			
			bool bBarOpen = _scanner.IsOpenBar();	
			if(!bBarOpen) _scanner.EnableBar();					
			
			txtZbozi.Focus();			
			// The quantity stays locked until ReadZbozi has a product and decides whether the user
			// may edit it.
			txtPocet.ReadOnly = true;
				
			// bBarOpen is reused here as a plain flag for nTyp 38; from here on it says nothing
			// about the scanner.
			bBarOpen = (nTyp == 38);
			if(bBarOpen)
			{
				txtPozice.Visible = false;
				labelPozice.Visible = false;
			}
		}

        private void RegisterEventScanner()
        {
            // Each call adds another handler, so every Register must be matched by one UnRegister;
            // ReadZbozi and the Closed handler keep that pairing.
            _scanner.Done += new ActionReadScannerCodeHandler(_scanner_Done);
        }

        private void UnRegisterEventScanner()
        {
            _scanner.Done -= new ActionReadScannerCodeHandler(_scanner_Done);
        }

        private void NastavVelikostFormulare()
        {
            // StartFullScreen sizes the form first, and 20 pixels are then taken off the height it
            // produced; the reduction is relative to the current Size, so swapping the two steps
            // would lose it.
            FullScreen.StartFullScreen(this);
            Size sVelikost = new Size(this.Size.Width, (this.Size.Height - 20));
            this.Size = sVelikost;
        }

        /// <summary>
        /// Reads the zbozi.
        /// </summary>
        /// <param name="szZbozi">The sz zbozi.</param>
		private void ReadZbozi(string szZbozi)
		{
			// Looks up a scanned product with mode 1, fills the form from the reply, then either
			// opens FrmVydejSerCislo or moves focus to the next box the user must fill. An
			// exception of any kind, including parse or UI errors, ends in the same pair of
			// message boxes.
			try
			{
				int nChyba = 999;
				string szInfo,szPozice,szZboziPoz,szNazev,szJednotka,szSarze;
				szInfo=szPozice=szZboziPoz=szNazev=szSarze=szJednotka="";

				int nMinPocet,nTypScanu;
				nMinPocet=nTypScanu=0;
				// The raw scan is shown first; on success it is replaced by the product code the
				// service returns.
				txtZbozi.Text = szZbozi;
                // The scanned code goes in the document-code slot with quantity 0. m_fMaxPocet and
                // m_nIDCteckaVydejKont are out arguments written straight into the fields, so they
                // are overwritten even when nChyba reports failure.
                eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(nIDUser, nIDBht, m_nIDTask, szZbozi, //Document code
                    0,         //Quantity
                    1,          //Mode
                    1,          //Operace
                    "",         //Scan code
                    0,          //Task ID
                    "",         //next Loc
                    out szInfo, //Info
                    out szZboziPoz, //Product code
                    out szNazev,    //Product name
                    out szSarze,    //Serial Numb
                    out szJednotka, //Product Unit
                    out nMinPocet, //Min Qty
                    out m_fMaxPocet, //Max Qty
                    out szPozice, //Src WM Pos
                    out m_nIDCteckaVydejKont, //Task ID
                    out nTypScanu, //Type
                    out nChyba);
				// On failure the package code stays, so the user can retry the product without
				// scanning the package again.
				if(nChyba != 0)
				{
                    _scanner.ErrorBeep();
                    System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(nChyba));
                    ClearFormNotObal();
					txtZbozi.Focus();
				}
				else
				{
					lblInfo.Text = szInfo;
					txtZbozi.Text = szZboziPoz;
					txtNazev.Text = szNazev;
					txtSarze.Text = szSarze;
					// With nTyp 38 the quantity is always 1 and locked; otherwise the returned
					// maximum is proposed, written with the invariant culture so IsDouble and the
					// invariant parse accept it later. Example: 2.5 becomes "2.5", never "2,5".
					if(nTyp == 38)
					{	
						txtPocet.Text = "1";
						txtPocet.ReadOnly = true;
					}
					else
					{
						txtPocet.Text = m_fMaxPocet.ToString(CultureInfo.InvariantCulture);
						txtPozice.Text = szPozice;
					}
					txtJednotka.Text = szJednotka;

					// A nonzero scan type hands over to FrmVydejSerCislo. This form's handler is
					// removed first so scans taken inside the child do not reach SendKod here, and
					// it is added back once ShowDialog returns; the dialog result is not checked.
					if(nTypScanu != 0)
					{
						UnRegisterEventScanner();

						txtPocet.ReadOnly = true;
						FrmVydejSerCislo tmpForm = new FrmVydejSerCislo(_scanner, eanKusWS);
						tmpForm.szUser = szUser;
						tmpForm.szSluzba = szSluzba;
						tmpForm.szHeslo = szHeslo;
						tmpForm.nIDUser = nIDUser;
						tmpForm.nTyp = nTyp;
						tmpForm.nIDBht = nIDBht;
                        tmpForm.nIDTask = m_nIDTask;
                        tmpForm.szInfo = szInfo;
						tmpForm.nTyp_Scanu = nTypScanu;
						tmpForm.nIDCteckaVydejKont = m_nIDCteckaVydejKont;
						tmpForm.fPocetKusu = m_fMaxPocet;
						DialogResult dlgResult = tmpForm.ShowDialog();

                        RegisterEventScanner();

						// For scan type 800 the user types the quantity, the unit box is set to
						// "1" and focus goes to the package box; for any other type the count from
						// the child form becomes the quantity and stays locked.
						if(nTypScanu == 800)
						{
							m_szScan_String = "";
							txtPocet.ReadOnly = false;
							txtJednotka.Text = "1";

							txtObal.Focus();
						}
						else
						{
							txtPocet.ReadOnly = true;
							txtPocet.Text = tmpForm.fPocetKusu.ToString(CultureInfo.InvariantCulture);
						
							// An empty position, as with nTyp 38 or when the service returns none,
							// sends focus to the package box, and SendKod then treats the next
							// scan as the package code.
							if(txtPozice.Text.Length == 0)
								txtObal.Focus();
							else
								txtPozice.Focus();
						}
					}
					else
					{
						// Without a serial-number step the user confirms or edits the proposed
						// quantity; SelectAll lets the first keystroke replace it.
						if(nTyp == 38)
							txtObal.Focus();
						else
						{
							txtPocet.ReadOnly = false;
							txtPocet.Focus();
							txtPocet.SelectAll();
						}
					}
				}
			} 
			catch(Exception exc) 
			{
				// The exception's own text is shown first, then the fixed connection-failure box;
				// the form stays open with whatever the boxes held when the failure happened.
				System.Windows.Forms.MessageBox.Show(exc.Message);
				System.Windows.Forms.DialogResult result;
				System.Windows.Forms.MessageBoxButtons buttons = System.Windows.Forms.MessageBoxButtons.OK;
				result = System.Windows.Forms.MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ",buttons,
					System.Windows.Forms.MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
			}

		}

        /// <summary>
        /// Determines whether the specified number string is numeric.
        /// </summary>
        /// <param name="numberString">The number string.</param>
        /// <returns>
        /// 	<c>true</c> if the specified number string is numeric;
        /// otherwise, <c>false</c>.
        /// </returns>
        internal static bool IsNumeric(string numberString)
        {
            // Empty input returns true because the loop never runs; char.IsNumber also accepts
            // non-ASCII numeric characters such as superscript digits, so true does not mean
            // int.Parse will succeed.
            char[] chars = numberString.ToCharArray();

            for (int x = 0; x < chars.Length; x++)
            {
                // Is it a number?
                bool isNumber = char.IsNumber(chars[x]);
                if (isNumber == false) return false;
            }
            return true;
        }

        /// <summary>
        /// Determines whether the specified number string is alpha.
        /// </summary>
        /// <param name="numberString">The number string.</param>
        /// <returns>
        /// 	<c>true</c> if the specified number string is alpha;
        /// otherwise, <c>false</c>.
        /// </returns>
        internal static bool IsAlpha(string numberString)
        {
            // Empty input returns true because the loop never runs; char.IsLetter accepts letters
            // from any script, accented ones included.
            char[] chars = numberString.ToCharArray();

            for (int x = 0; x < chars.Length; x++)
            {
                // Is it a alpha?
                bool isAlpha = char.IsLetter(chars[x]);
                if (isAlpha == false) return false;
            }
            return true;
        }

        /// <summary>
        /// Determines whether the specified number string is double.
        /// </summary>
        /// <param name="numberString">The number string.</param>
        /// <returns>
        /// 	<c>true</c> if the specified number string is double;
        /// otherwise, <c>false</c>.
        /// </returns>
        internal static bool IsDouble(string numberString)
        {
            // Accepts only digits and dots without checking their count or order. "1.5.2" and "."
            // pass here and are then rejected by double.Parse, whose exception every caller turns
            // into the same quantity message; an empty string also passes because the loop never
            // runs.
            char[] chars = numberString.ToCharArray();

            for (int x = 0; x < chars.Length; x++)
            {
                bool isDouble = (char.IsNumber(chars[x]) || (chars[x] == '.'));

                if (isDouble == false) return false;
            }
            return true;
        }
        /// <summary>
        /// Je cislo.
        /// </summary>
        /// <param name="szRetezec">The sz retezec.</param>
        /// <returns></returns>
        public static bool JeCislo(string szRetezec)
        {
            // SendKod calls this with one character at a time, and a match means that character is
            // a letter, digit, underscore, parenthesis, plus, minus, backslash, comma, slash,
            // space, dot or percent. On a longer string it returns true if any single character
            // matches. Example: filtering "A#1" keeps "A1".
            System.Text.RegularExpressions.Regex regEx
                        = new System.Text.RegularExpressions.Regex(@"[a-zA-Z_0-9\(\)\+\-\\\,\/ \.\%]");
            return regEx.IsMatch(szRetezec);
        }
        #endregion


        /// <summary>
        /// The reader is switched off while SendKod runs and switched back on in finally, even if
        /// SendKod throws; an exception is shown in a message box instead of escaping to the
        /// scanner's caller.
        /// </summary>
        private void _scanner_Done(object sender, ActionReadScannerCodeEventArgs e)
        {
            try
            {
                // zakáže čtečku
                _scanner.DisableBar();

                // ...zapracujeme do aplikace načtenou hodnotu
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
        /// Routes a scan by focus: the product box reads the product, the position box checks the
        /// scan against the expected position, and the package box takes the scan as the package
        /// code. When none of the three has focus, the scan is ignored.
        /// </summary>
        private void SendKod(string kod)
        {          
            int nChyba;
            string szText, szPozice, szZbozi, szNazev, szJednotka, szSarze;
            nChyba = 999;
            szText = szPozice = szZbozi = szNazev = szJednotka = szSarze = "";
            int nMinNaVys, nIDCtecka, nTypSkladu;
            nMinNaVys = nIDCtecka = nTypSkladu = 0;
            double fCelkemHmotnost = 0;

            // Before the lookup, the scan is filtered character by character through JeCislo,
            // which drops anything outside its set, such as control characters.
            if (txtZbozi.Focused == true)
            {
                string szKod = "";
                for (int i = 0; i < kod.Length; i++)
                    if (JeCislo(kod.Substring(i, 1))) szKod += kod.Substring(i, 1);

                ReadZbozi(szKod);
            }
            else
            {
                if (txtPozice.Focused == true)
                {
                    // The quantity is checked before the position is compared, so a bad quantity
                    // stops the scan even when the position would match.
                    double fNaVys = 0;
                    try
                    {
                        if (IsDouble(txtPocet.Text))
                        {
                            // NumberStyles.Any with invariant number info reads "3.5" as 3.5
                            // whatever the device culture is.
                            fNaVys = double.Parse(txtPocet.Text, System.Globalization.NumberStyles.Any, NumberFormatInfo.InvariantInfo);
                        }
                        else
                        {
                            System.Windows.Forms.MessageBox.Show("Musíte zadat správně počet.");
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        System.Windows.Forms.MessageBox.Show("Musíte zadat správně počet.");
                        return;
                    }
                    // With no expected position, the scan is submitted only when a package is
                    // already set; without one, focus moves to the package box and the scan is
                    // dropped.
                    if (txtPozice.Text.Length == 0)
                    {
                        if (txtObal.Text.Length != 0)
                        {
                            try
                            {
                                if (IsDouble(txtPocet.Text))
                                {
                                    fNaVys = double.Parse(txtPocet.Text, System.Globalization.NumberStyles.Any, NumberFormatInfo.InvariantInfo);
                                }
                                else
                                {
                                    System.Windows.Forms.MessageBox.Show("Musíte zadat správně počet.");
                                    return;
                                }
                            }
                            catch (Exception ex)
                            {
                                System.Windows.Forms.MessageBox.Show("Musíte zadat správně počet.");
                                return;
                            }

                            // In this branch the scanned code itself is sent as the check code,
                            // not the contents of txtObal.
                            string szKontrola = kod;
                            if (nTyp != 38)
                            {
                                // Mode 2 submits fNaVys for the current reader task; of the
                                // outputs only szText and nChyba are used here.
                                eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(nIDUser, nIDBht, m_nIDTask, m_szDoklad, //Document code
                                    fNaVys,    //Quantity
                                    2,         //Mode
                                    1,          //Operace
                                    szKontrola, //Scan code
                                    m_nIDCteckaVydejKont, //Task ID
                                    "",         //next Loc
                                    out szText, //Info
                                    out szZbozi, //Product code
                                    out szNazev, //Product name
                                    out szSarze, //Serial Numb
                                    out szJednotka, //Product Unit
                                    out nMinNaVys, //Min Qty
                                    out fCelkemHmotnost, //Max Qty
                                    out szPozice, //Src WM Pos
                                    out nIDCtecka, //Task ID
                                    out nTypSkladu, //Type
                                    out nChyba);
                                // Failure keeps every box and points at the package box; success
                                // clears everything, the package included, so the next item starts
                                // with a new package.
                                if (nChyba != 0)
                                {
                                    _scanner.ErrorBeep();
                                    System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(nChyba));
                                    txtObal.Focus();
                                }
                                else
                                {
                                    ClearForm();
                                    lblInfo.Text = szText;
                                    txtZbozi.Focus();
                                }

                            }
                            else
                            {
                                eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(nIDUser, nIDBht, m_nIDTask, m_szDoklad, //Document code
                                    fNaVys,    //Quantity
                                    2,         //Mode
                                    1,          //Operace
                                    szKontrola, //Scan code
                                    m_nIDCteckaVydejKont, //Task ID
                                    "",         //next Loc
                                    out szText, //Info
                                    out szZbozi, //Product code
                                    out szNazev, //Product name
                                    out szSarze, //Serial Numb
                                    out szJednotka, //Product Unit
                                    out nMinNaVys, //Min Qty
                                    out fCelkemHmotnost, //Max Qty
                                    out szPozice, //Src WM Pos
                                    out nIDCtecka, //Task ID
                                    out nTypSkladu, //Type
                                    out nChyba);
                                if (nChyba != 0)
                                {
                                    _scanner.ErrorBeep();
                                    System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(nChyba));
                                    txtObal.Focus();
                                }
                                else
                                {
                                    ClearForm();
                                    lblInfo.Text = szText;
                                    txtZbozi.Focus();
                                }
                            }
                        }
                        else
                            txtObal.Focus();
                    }
                    else
                    {
                        // An exact string comparison of the unfiltered scan with the position
                        // returned by ReadZbozi, with no trimming or case folding.
                        if (kod != txtPozice.Text)
                        {
                            _scanner.ErrorBeep();
                            System.Windows.Forms.MessageBox.Show("Špatné číslo pozice!");
                            txtPozice.Focus();
                        }
                        else
                        {
                            // The position matched; a set package allows the submission, which on
                            // success clears the whole form just like the branch without a
                            // position.
                            if (txtObal.Text.Length != 0)
                            {
                                try
                                {
                                    if (IsDouble(txtPocet.Text))
                                    {
                                        fNaVys = double.Parse(txtPocet.Text, System.Globalization.NumberStyles.Any, NumberFormatInfo.InvariantInfo);
                                    }
                                    else
                                    {
                                        System.Windows.Forms.MessageBox.Show("Musíte zadat správně počet.");
                                        return;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    System.Windows.Forms.MessageBox.Show("Musíte zadat správně počet.");
                                    return;
                                }

                                string szKontrola = kod;
                                if (nTyp != 38)
                                {
                                    eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(nIDUser, nIDBht, m_nIDTask, m_szDoklad, //Document code
                                        fNaVys,    //Quantity
                                        2,         //Mode
                                        1,          //Operace
                                        szKontrola, //Scan code
                                        m_nIDCteckaVydejKont, //Task ID
                                        "",         //next Loc
                                        out szText, //Info
                                        out szZbozi, //Product code
                                        out szNazev, //Product name
                                        out szSarze, //Serial Numb
                                        out szJednotka, //Product Unit
                                        out nMinNaVys, //Min Qty
                                        out fCelkemHmotnost, //Max Qty
                                        out szPozice, //Src WM Pos
                                        out nIDCtecka, //Task ID
                                        out nTypSkladu, //Type
                                        out nChyba);
                                    if (nChyba != 0)
                                    {
                                        _scanner.ErrorBeep();
                                        System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(nChyba));
                                        txtObal.Focus();
                                    }
                                    else
                                    {
                                        ClearForm();
                                        lblInfo.Text = szText;
                                        txtZbozi.Focus();
                                    }
                                }
                                else
                                {
                                    eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(nIDUser, nIDBht, m_nIDTask, m_szDoklad, //Document code
                                        fNaVys,    //Quantity
                                        2,         //Mode
                                        1,          //Operace
                                        szKontrola, //Scan code
                                        m_nIDCteckaVydejKont, //Task ID
                                        "",         //next Loc
                                        out szText, //Info
                                        out szZbozi, //Product code
                                        out szNazev, //Product name
                                        out szSarze, //Serial Numb
                                        out szJednotka, //Product Unit
                                        out nMinNaVys, //Min Qty
                                        out fCelkemHmotnost, //Max Qty
                                        out szPozice, //Src WM Pos
                                        out nIDCtecka, //Task ID
                                        out nTypSkladu, //Type
                                        out nChyba);
                                    if (nChyba != 0)
                                    {
                                        _scanner.ErrorBeep();
                                        System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(nChyba));
                                        txtObal.Focus();
                                    }
                                    else
                                    {
                                        ClearForm();
                                        lblInfo.Text = szText;
                                        txtZbozi.Focus();
                                    }
                                }
                            }
                            else
                                txtObal.Focus();
                        }
                    }
                }
                else
                {
                    // The scan becomes the package code and is kept even if the submission fails,
                    // so Enter in the quantity box can resubmit with the same package.
                    if (txtObal.Focused == true)
                    {
                        txtObal.Text = kod;

                        double fNaVys = 0;
                        try
                        {
                            if (IsDouble(txtPocet.Text))
                            {
                                // Example: "12" is sent as quantity 12, while "" passes IsDouble,
                                // fails in double.Parse and drops the scan with the quantity
                                // message, with txtObal already holding the scan.
                                fNaVys = double.Parse(txtPocet.Text, System.Globalization.NumberStyles.Any, NumberFormatInfo.InvariantInfo);
                            }
                            else
                            {
                                System.Windows.Forms.MessageBox.Show("Musíte zadat správně počet.");
                                return;
                            }
                        }
                        catch (Exception ex)
                        {
                            System.Windows.Forms.MessageBox.Show("Musíte zadat správně počet.");
                            return;
                        }
                        string szKontrola = kod;
                        if (nTyp != 38)
                        {
                            eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(nIDUser, nIDBht, m_nIDTask, m_szDoklad, //Document code
                                fNaVys,    //Quantity
                                2,         //Mode
                                1,          //Operace
                                szKontrola, //Scan code
                                m_nIDCteckaVydejKont, //Task ID
                                "",         //next Loc
                                out szText, //Info
                                out szZbozi, //Product code
                                out szNazev, //Product name
                                out szSarze, //Serial Numb
                                out szJednotka, //Product Unit
                                out nMinNaVys, //Min Qty
                                out fCelkemHmotnost, //Max Qty
                                out szPozice, //Src WM Pos
                                out nIDCtecka, //Task ID
                                out nTypSkladu, //Type
                                out nChyba);
                            // On failure the quantity box is unlocked and selected so a corrected
                            // count can be confirmed with Enter, which resubmits through
                            // txtPocet_KeyPress when no position is set.
                            if (nChyba != 0)
                            {
                                _scanner.ErrorBeep();
                                System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(nChyba));
                                txtPocet.Focus();
                                txtPocet.ReadOnly = false;
                                txtPocet.SelectAll();
                            }
                            else
                            {
                                // Success keeps the package for the next product and shows the
                                // service text in lblInfo.
                                ClearFormNotObal();
                                lblInfo.Text = szText;
                                txtZbozi.Focus();
                            }

                        }
                        else
                        {
                            eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(nIDUser, nIDBht, m_nIDTask, m_szDoklad, //Document code
                                fNaVys,    //Quantity
                                2,         //Mode
                                1,          //Operace
                                szKontrola, //Scan code
                                m_nIDCteckaVydejKont, //Task ID
                                "",         //next Loc
                                out szText, //Info
                                out szZbozi, //Product code
                                out szNazev, //Product name
                                out szSarze, //Serial Numb
                                out szJednotka, //Product Unit
                                out nMinNaVys, //Min Qty
                                out fCelkemHmotnost, //Max Qty
                                out szPozice, //Src WM Pos
                                out nIDCtecka, //Task ID
                                out nTypSkladu, //Type
                                out nChyba);
                            if (nChyba != 0)
                            {
                                _scanner.ErrorBeep();
                                System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(nChyba));
                                txtPocet.Focus();
                                txtPocet.ReadOnly = false;
                                txtPocet.SelectAll();
                            }
                            else
                            {
                                ClearFormNotObal();
                                lblInfo.Text = szText;
                                txtZbozi.Focus();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles the Closed event of the FrmKontVydEANHromadDRAVARIO control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void FrmKontVydEANHromadDRAVARIO_Closed(object sender, EventArgs e)
        {
            // pokud je čtečka zapnuta, tak ji vypneme
            if (_scanner.IsOpenBar() == true) _scanner.DisableBar();

            UnRegisterEventScanner();
        }

        private void butZbyva_Click(object sender, System.EventArgs e)
        {
            try
            {
                // FormInfo is created before the call and closed afterwards in both outcomes, but
                // it is shown only when the call succeeds.
                FormInfo frmInfo = new FormInfo(31);

                int nChyba = 999;
                string szPozice, szZbozi, szNazev, szInfo, szSarze, szHmotnost;
                szPozice = szZbozi = szNazev = szInfo = szSarze = szHmotnost = "";
                int nMinNaVys, nTypSkladu, nIDLinky, nIDVysZakazky;
                nMinNaVys = nTypSkladu = nIDLinky = nIDVysZakazky = 0;
                DataSet ds = null;
                // Mode 5 returns a DataSet for FormInfo; the ref arguments go in empty and their
                // returned values are not used.
                ds = eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN(nIDUser, nIDBht, m_nIDTask, m_szDoklad, 0, 5, 1, ""
                                                        , m_nIDCteckaVydejKont, ""
                                                        , ref szPozice, ref szZbozi, ref szNazev, ref szSarze, ref szHmotnost
                                                        , ref nTypSkladu, ref nIDVysZakazky, ref szInfo, ref nMinNaVys, ref nIDLinky, ref nChyba);
                if (nChyba != 0)
                {
                    System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(nChyba));
                }
                else
                {
                    frmInfo.dsCteckaVydej = ds;
                    frmInfo.ShowDialog();
                }
                frmInfo.Close();
                txtZbozi.Focus();
            }
            catch (Exception exc)
            {
                System.Windows.Forms.MessageBox.Show(exc.Message);
                System.Windows.Forms.DialogResult result;
                System.Windows.Forms.MessageBoxButtons buttons = System.Windows.Forms.MessageBoxButtons.OK;
                result = System.Windows.Forms.MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", buttons,
                    System.Windows.Forms.MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            }
        }

        private void butUlozit_Click(object sender, System.EventArgs e)
        {
            try
            {
                int nChyba = 999;
                string szInfo, szPozice, szZbozi, szNazev, szSarze, szJednotka;
                szInfo = szPozice = szZbozi = szNazev = szSarze = szJednotka = "";
                int nHmotnost, nMinPocet, nTypScanu, nIDCtecka;
                nHmotnost = nMinPocet = nTypScanu = nIDCtecka = 0;

                // The confirmation defaults to No, so Enter alone does not save.
                if (System.Windows.Forms.MessageBox.Show("Opravdu uložit data?", "Uložit", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Exclamation,
                    MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Yes)
                {
                    // Saves with mode 6 and operation 3, passing the product box text in the first
                    // code slot instead of the document code.
                    eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN(nIDUser, nIDBht, m_nIDTask, txtZbozi.Text, 0, 6, 3, ""
                                                , m_nIDCteckaVydejKont, ""
                                                , ref szInfo, ref szZbozi, ref szNazev, ref szSarze, ref szJednotka, ref nMinPocet, ref nHmotnost, ref szPozice
                                                , ref nTypScanu, ref nIDCtecka, ref nChyba);
                    if (nChyba != 0)
                    {
                        // Code 99 is the only failure answered with a second question; if the user
                        // agrees, the call repeats with mode 3 and success sets DialogResult OK.
                        // Any other code only beeps and shows its text.
                        if (nChyba == 99)
                        {
                            _scanner.ErrorBeep();
                            if (MessageBox.Show(cisChyba.GetErrText(nChyba), "Uložit"
                               , MessageBoxButtons.YesNo,
                               MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Yes)
                            {
                                eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN(nIDUser, nIDBht, m_nIDTask, txtZbozi.Text, 0, 3, 3, ""
                                                            , m_nIDCteckaVydejKont, ""
                                                            , ref szInfo, ref szZbozi, ref szNazev, ref szSarze, ref szJednotka, ref nMinPocet, ref nHmotnost, ref szPozice
                                                            , ref nTypScanu, ref nIDCtecka, ref nChyba);
                                if (nChyba != 0)
                                {
                                    _scanner.ErrorBeep();
                                    MessageBox.Show(cisChyba.GetErrText(nChyba));
                                }
                                else
                                {
                                    // Setting DialogResult ends a modal ShowDialog with that
                                    // result.
                                    DialogResult = DialogResult.OK;
                                }
                            }

                            // Focus returns to Save whatever the user chose in the retry question.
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
                        // The reply fills the boxes just before DialogResult is set, and the
                        // quantity goes back to the last looked-up maximum rather than what was
                        // typed.
                        lblInfo.Text = szInfo;
                        txtPozice.Text = szPozice;
                        txtZbozi.Text = szZbozi;
                        txtNazev.Text = szNazev;
                        txtPocet.Text = m_fMaxPocet.ToString(CultureInfo.InvariantCulture);
                        txtJednotka.Text = szJednotka;
                        DialogResult = DialogResult.OK;
                    }

                }
                else
                    txtZbozi.Focus();
            }
            catch (Exception exc)
            {
                System.Windows.Forms.MessageBox.Show(exc.Message);
                System.Windows.Forms.DialogResult result;
                System.Windows.Forms.MessageBoxButtons buttons = System.Windows.Forms.MessageBoxButtons.OK;
                result = System.Windows.Forms.MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", buttons,
                    System.Windows.Forms.MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            }
        }

        private void butPrerusit_Click(object sender, System.EventArgs e)
        {
            try
            {
                int nChyba = 999;
                string szInfo, szPozice, szZbozi, szNazev, szSarze, szJednotka;
                szInfo = szPozice = szZbozi = szNazev = szSarze = szJednotka = "";
                int nHmotnost, nMinPocet, nTypScanu, nIDCtecka;
                nHmotnost = nMinPocet = nTypScanu = nIDCtecka = 0;

                // Interrupt sends mode 0 and operation 2 with the document code; unless an
                // exception is thrown, the form returns Cancel whether or not the call succeeded.
                eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN(nIDUser, nIDBht, m_nIDTask, m_szDoklad, 0, 0, 2, "", m_nIDCteckaVydejKont, ""
                                                    , ref szInfo, ref szZbozi, ref szNazev, ref szSarze, ref szJednotka, ref nMinPocet, ref nHmotnost, ref szPozice
                                                    , ref nTypScanu, ref nIDCtecka, ref nChyba);
                if (nChyba != 0)
                {
                    _scanner.ErrorBeep();
                    MessageBox.Show(cisChyba.GetErrText(nChyba));
                }
                else
                {
                    lblInfo.Text = szInfo;
                    txtPozice.Text = szPozice;
                    txtZbozi.Text = szZbozi;
                    txtNazev.Text = szNazev;
                    txtPocet.Text = m_fMaxPocet.ToString(CultureInfo.InvariantCulture);
                    txtJednotka.Text = szJednotka;
                }
                // Focus goes to the package box before the result is set, both after success and
                // after a reported error.
                txtObal.Focus();
                DialogResult = DialogResult.Cancel;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
                MessageBoxButtons buttons = MessageBoxButtons.YesNo;
                // Unlike the other handlers, a failure here asks whether to close the form; Close
                // raises Closed, which removes the scanner handler.
                DialogResult result = MessageBox.Show("Není signál. Nelze zpracovat požadavek. Chcete program ukončit?", "CHYBA SPOJENÍ",buttons,
                    MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
                if (result == DialogResult.Yes)
                {
                    Close();
                }
            }
        }

        private void butStorno_Click(object sender, System.EventArgs e)
        {
            // Storno only clears the form locally; nothing is sent to the service.
            ClearForm();
            txtZbozi.Focus();
        }

        private void btnNovyObal_Click(object sender, EventArgs e)
        {
            // Starts a new package by clearing every box, so the next submission needs a fresh
            // package scan.
            ClearForm();
            txtObal.Text = string.Empty;
            txtZbozi.Focus();
        }

        private void txtPocet_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Typing is filtered: digits, dot and backspace (8) pass and every other key is
            // swallowed. Enter is acted on below only when the box is not empty.
            if (e.KeyChar != '\r')
            {
                if (!(Char.IsDigit(e.KeyChar) || e.KeyChar == '.' || e.KeyChar == 8))
                {
                    e.Handled = true;
                    return;
                }
            }
            else
                if (e.KeyChar == '\r' && !string.IsNullOrEmpty(((TextBox)sender).Text))
                {
                    // Example: "0.5" parses to 0.5, while "." passes IsDouble, fails to parse and
                    // shows the quantity message without sending anything.
                    double fNaVys = 0;
                    try
                    {
                        if (IsDouble(txtPocet.Text))
                        {
                            fNaVys = double.Parse(txtPocet.Text, System.Globalization.NumberStyles.Any, NumberFormatInfo.InvariantInfo);
                        }
                        else
                        {
                            System.Windows.Forms.MessageBox.Show("Musíte zadat správně počet.");
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        System.Windows.Forms.MessageBox.Show("Musíte zadat správně počet.");
                        return;
                    }
                    // With no expected position and a package already scanned, Enter submits
                    // directly.
                    if (txtPozice.Text.Length == 0 && txtObal.Text.Length > 0)
                    {
                        int nChyba = 999;
                        string szInfo, szPozice, szZbozi, szNazev, szJednotka, szSarze;
                        szInfo = szPozice = szZbozi = szNazev = szJednotka = szSarze = "";
                        int nMinNaVys, nIDCtecka, nTypSkladu;
                        nMinNaVys = nIDCtecka = nTypSkladu = 0;
                        double fCelkemHmotnost = 0;

                        // The check code comes from txtObal here, the same value the package-scan
                        // branch of SendKod sent.
                        string szKontrola = txtObal.Text;
                        if (nTyp != 38)
                        {
                            eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(nIDUser, nIDBht, m_nIDTask, m_szDoklad, //Document code
                                fNaVys,    //Quantity
                                2,         //Mode
                                1,          //Operace
                                szKontrola, //Scan code
                                m_nIDCteckaVydejKont, //Task ID
                                "",         //next Loc
                                out szInfo, //Info
                                out szZbozi, //Product code
                                out szNazev, //Product name
                                out szSarze, //Serial Numb
                                out szJednotka, //Product Unit
                                out nMinNaVys, //Min Qty
                                out fCelkemHmotnost, //Max Qty
                                out szPozice, //Src WM Pos
                                out nIDCtecka, //Task ID
                                out nTypSkladu, //Type
                                out nChyba);
                            if (nChyba != 0)
                            {
                                _scanner.ErrorBeep();
                                System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(nChyba));
                                txtPocet.Focus();
                                txtPocet.SelectAll();
                                txtPocet.ReadOnly = false;
                            }
                            else
                            {
                                // Success locks the quantity again until the next product is read,
                                // and keeps the package for it.
                                ClearFormNotObal();
                                lblInfo.Text = szInfo;
                                txtZbozi.Focus();
                                txtPocet.ReadOnly = true;
                            }

                        }
                        else
                        {
                            eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(nIDUser, nIDBht, m_nIDTask, m_szDoklad, //Document code
                                fNaVys,    //Quantity
                                2,         //Mode
                                1,          //Operace
                                szKontrola, //Scan code
                                m_nIDCteckaVydejKont, //Task ID
                                "",         //next Loc
                                out szInfo, //Info
                                out szZbozi, //Product code
                                out szNazev, //Product name
                                out szSarze, //Serial Numb
                                out szJednotka, //Product Unit
                                out nMinNaVys, //Min Qty
                                out fCelkemHmotnost, //Max Qty
                                out szPozice, //Src WM Pos
                                out nIDCtecka, //Task ID
                                out nTypSkladu, //Type
                                out nChyba);
                            if (nChyba != 0)
                            {
                                _scanner.ErrorBeep();
                                System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(nChyba));
                                txtPocet.Focus();
                                txtPocet.SelectAll();
                                txtPocet.ReadOnly = false;
                            }
                            else
                            {
                                ClearFormNotObal();
                                lblInfo.Text = szInfo;
                                txtZbozi.Focus();
                                txtPocet.ReadOnly = true;
                            }
                        }
                    }
                    else
                    {
                        // Otherwise Enter only locks the quantity and moves on: to the package box
                        // when neither position nor package is set, or to the position box when a
                        // position is expected, whether or not a package is set.
                        if (txtPozice.Text.Length == 0 && txtObal.Text.Length == 0)
                        {
                            txtObal.Focus();
                            txtPocet.ReadOnly = true;
                        }
                        else if (txtPozice.Text.Length > 0)
                        {
                            txtPozice.Focus();
                            txtPocet.ReadOnly = true;
                        }

                    }
                }
        }
    }
}
