/*
 * Drives one step-by-step picking screen on a Windows CE handheld, where each server step is a
 * call to the web method BHT_Vyskl3_EAN_V2 on eanKusWS. The step is chosen by the mode number in
 * the eighth argument and the action number in the ninth, and the returned texts are shown in the
 * form's fields. ReadVysklad loads the current item when the form loads and again after each
 * successful step. The operator confirms txtPaleta, which sets m_bIsReadingBox; only then is a
 * code from txtZbozi sent, and a quantity from txtPocet is saved through savePocetADalsiPolozka.
 * Scanner codes arrive through the scanner's Done event, Enter keys through the KeyPress handlers,
 * and both paths share the same state fields.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using System.Text.RegularExpressions;
using Scanner.InterfaceDevice;
using CallWebServicesProject;
using PocketData;

namespace TalteFen
{
	/// <summary>
	/// Summary description for FrmVyskladneniKomplet.
	/// </summary>
	public class FrmVyskladneniKomplet_Big : System.Windows.Forms.Form
	{
        //zbozi v docku
        private string m_szDoklad;
        //maximalni pocet kusu
        private double m_fMaxPocet;
        //ID_LOTO
        private int m_nIDLoto;
        //prihlaseny uzivatel
        private string m_szHeslo;
        /// <summary>
        /// Copied, together with the password, service and type fields, into the child dialogs
        /// opened from this form.
        /// </summary>
        private string m_szUser;
        private int m_nIDUser;
        //BHT a TASK
        private int m_nIDBht;
        /// <summary>
        /// The constructor starts it at 0. It is passed as the third argument of every server call
        /// and copied into each child dialog.
        /// </summary>
        private int m_nIDTask;
        private int m_nTyp;
        private string m_szSluzba;
        private string m_szIPAdresa;
        private string m_szInfo;
        /// <summary>
        /// Sent as the fourth argument of the goods, pallet-confirm, save and quantity calls.
        /// btnJinaPaleta_Click replaces it with the code returned by FrmJinaPaletaNew_Big, and
        /// lblInfo2 shows it.
        /// </summary>
        private string m_szBox_IN;
        /// <summary>
        /// Holds the last code handed to SendKod, compared against txtPaleta or filtered into the
        /// goods code.
        /// </summary>
        private string m_szCodeScanner;
        /// <summary>
        /// Sent as the fourth argument of ReadVysklad's first call. btnJinaPozice_Click sets it
        /// from the chosen position and resets it to "" when nothing is chosen.
        /// </summary>
        private string m_szStartPozice;
        /// <summary>
        /// ID ctecky z WS pro vydej Komplet
        /// </summary>
        private int _CteckaVydejID;
        /// <summary>
        /// aby podvolilo nacist z pistole (naskenovat) jen paletu a ne zbozi
        /// </summary>
        private bool _ScanOnlyPalette;

        /// <summary>
        /// DataSet returned by the goods call. When its first table has rows, the operator must
        /// complete FrmParametrDataSet_Big before entering a quantity.
        /// </summary>
        private DataSet _dsParametry;

        //promenna pro ovladani zobrazeni info chyb
        private DevTerminal.Library.CisChyba m_cisChyba;

        public DataSet m_dsCisSkoda;
        public struCisSkoda[] dataStoreCisSkoda;

        //EAN KOD
        private string m_szEANZbozi;
        //EAN web Service pro DavkoveLoto pro Hromady
        private CallWebServicesProject.EANKusWebService eanKusWS;

        /// <summary>
        /// Shared with the child forms. This form's ScannerDone handler is removed while
        /// FrmParametrDataSet_Big or FrmJinaPaletaNew_Big is open, so a scan then reaches only the
        /// child.
        /// </summary>
        private Scanner.InterfaceDevice.IScanner _scanner;
        /// <summary>
        /// Sent as the fifth argument of ReadVysklad's first call. As text, it is also the code
        /// argument of the quantity save in savePocetADalsiPolozka.
        /// </summary>
        public int BaleniTypID;

        private System.Globalization.CultureInfo m_cultureInfo;
        /// <summary>
        /// Gate for goods entry. It is set when txtPaleta is confirmed, and cleared by every
        /// ReadVysklad and by a successful mode-26 pallet call.
        /// </summary>
        private bool m_bIsReadingBox = false;

        #region Windows Form Designer generated code

        private System.Windows.Forms.Button btnJinaPaleta;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtPozice;
        private System.Windows.Forms.TextBox txtPaleta;
        private System.Windows.Forms.TextBox txtNazev;
        private System.Windows.Forms.TextBox txtZbozi;
        private System.Windows.Forms.TextBox txtPocet;
        private System.Windows.Forms.Button butUlozit;
        private System.Windows.Forms.Button butZbyva;
        private System.Windows.Forms.Button butNeni;
        private System.Windows.Forms.Button butPrerusit;
        private System.Windows.Forms.Label lblInfo2;
        private System.Windows.Forms.Button btnJinaPozice;
        private System.Windows.Forms.TextBox txtJednotka;

        /// <summary>
        /// The constructor only stores the scanner and web service and sets defaults. The caller
        /// must set the user, BHT, task, document and box properties before showing the form,
        /// because Load immediately calls ReadVysklad with them.
        /// </summary>
        public FrmVyskladneniKomplet_Big(Scanner.InterfaceDevice.IScanner scanner, CallWebServicesProject.EANKusWebService eanKusWebService)
		{
            _scanner = scanner;
            eanKusWS = eanKusWebService;
			//Required for Windows Form Designer support

			m_nIDTask = 0;
			m_szDoklad = "";
			m_cisChyba = new DevTerminal.Library.CisChyba();
			m_szEANZbozi = "";
			m_szStartPozice = "";
            BaleniTypID = 0;
			InitializeComponent();
        }

        public string szBox_IN
        {
            get { return m_szBox_IN; }
            set { m_szBox_IN = value; }
        }

        public string szSluzba
        {
            get{return m_szSluzba;}
            set{m_szSluzba = value;}
        }

		public string szUser
		{
			get
			{
				return m_szUser;	
			}
			set
			{
				m_szUser = value;
			}
		}

		public int nIDUser
		{
			get
			{
				return m_nIDUser;	
			}
			set
			{
				m_nIDUser = value;
			}
		}

		public int nIDBht
		{
			get
			{
				return m_nIDBht;
			}
			set
			{
				m_nIDBht = value;
			}
		}

		public int nTyp
		{
			get
			{
				return m_nTyp;
			}
			set
			{
				m_nTyp = value;
			}
		}

		public string szIPAdresa
		{
			get
			{
				return m_szIPAdresa;
			}
			set
			{
				m_szIPAdresa = value;
			}
		}

		public string szHeslo
		{
			get
			{
				return m_szHeslo;
			}
			set
			{
				m_szHeslo = value;
			}
		}

		public int nIDTask
		{
			get
			{
				return m_nIDTask;		
			}
			set
			{
				m_nIDTask = value;
			}
		}

		/// <summary>
		/// Read-only. Maps a nonzero server error code to the message text shown after each failed
		/// call.
		/// </summary>
		public DevTerminal.Library.CisChyba cisChyba
		{
			get
			{
				return m_cisChyba;
			}
		}

		public string szInfo
		{
			get
			{
				return m_szInfo;		
			}
			set
			{
				m_szInfo = value;
			}
		}

		public string szDoklad
		{
			get
			{
				return m_szDoklad;
			}
			set
			{
				m_szDoklad = value;
			}
		}

		/// <summary>
		/// Setting this before the form is shown picks the position the first ReadVysklad starts
		/// from.
		/// </summary>
		public string szStartPozice
		{
			get
			{
				return m_szStartPozice;
			}
			set
			{
				m_szStartPozice = value;
			}
		}

        public System.Globalization.CultureInfo CultureInfo
        {
            get { return m_cultureInfo; }
            set { m_cultureInfo = value; }
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.btnJinaPaleta = new System.Windows.Forms.Button();
            this.label8 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lblInfo = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.txtPozice = new System.Windows.Forms.TextBox();
            this.txtPaleta = new System.Windows.Forms.TextBox();
            this.txtNazev = new System.Windows.Forms.TextBox();
            this.txtZbozi = new System.Windows.Forms.TextBox();
            this.txtPocet = new System.Windows.Forms.TextBox();
            this.butUlozit = new System.Windows.Forms.Button();
            this.butZbyva = new System.Windows.Forms.Button();
            this.butNeni = new System.Windows.Forms.Button();
            this.butPrerusit = new System.Windows.Forms.Button();
            this.txtJednotka = new System.Windows.Forms.TextBox();
            this.lblInfo2 = new System.Windows.Forms.Label();
            this.btnJinaPozice = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnJinaPaleta
            // 
            this.btnJinaPaleta.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.btnJinaPaleta.Location = new System.Drawing.Point(5, 323);
            this.btnJinaPaleta.Name = "btnJinaPaleta";
            this.btnJinaPaleta.Size = new System.Drawing.Size(149, 45);
            this.btnJinaPaleta.TabIndex = 2;
            this.btnJinaPaleta.Text = "Nový obal";
            this.btnJinaPaleta.Click += new System.EventHandler(this.btnJinaPaleta_Click);
            // 
            // label8
            // 
            this.label8.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.label8.Location = new System.Drawing.Point(83, 121);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(69, 31);
            this.label8.Text = "Pozice";
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.label1.Location = new System.Drawing.Point(83, 158);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(69, 31);
            this.label1.Text = "Paleta";
            // 
            // lblInfo
            // 
            this.lblInfo.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.lblInfo.Location = new System.Drawing.Point(5, 1);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(630, 77);
            // 
            // label6
            // 
            this.label6.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.label6.Location = new System.Drawing.Point(83, 197);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(69, 29);
            this.label6.Text = "Zboží";
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.label4.Location = new System.Drawing.Point(84, 269);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(68, 31);
            this.label4.Text = "Počet";
            // 
            // txtPozice
            // 
            this.txtPozice.AcceptsTab = true;
            this.txtPozice.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtPozice.Location = new System.Drawing.Point(190, 121);
            this.txtPozice.Name = "txtPozice";
            this.txtPozice.ReadOnly = true;
            this.txtPozice.Size = new System.Drawing.Size(312, 31);
            this.txtPozice.TabIndex = 8;
            // 
            // txtPaleta
            // 
            this.txtPaleta.AcceptsTab = true;
            this.txtPaleta.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtPaleta.Location = new System.Drawing.Point(190, 158);
            this.txtPaleta.Name = "txtPaleta";
            this.txtPaleta.ReadOnly = true;
            this.txtPaleta.Size = new System.Drawing.Size(312, 31);
            this.txtPaleta.TabIndex = 9;
            this.txtPaleta.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPaleta_KeyPress);
            // 
            // txtNazev
            // 
            this.txtNazev.AcceptsTab = true;
            this.txtNazev.Enabled = false;
            this.txtNazev.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtNazev.Location = new System.Drawing.Point(190, 232);
            this.txtNazev.Name = "txtNazev";
            this.txtNazev.ReadOnly = true;
            this.txtNazev.Size = new System.Drawing.Size(312, 31);
            this.txtNazev.TabIndex = 10;
            // 
            // txtZbozi
            // 
            this.txtZbozi.AcceptsTab = true;
            this.txtZbozi.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtZbozi.Location = new System.Drawing.Point(190, 195);
            this.txtZbozi.Name = "txtZbozi";
            this.txtZbozi.ReadOnly = true;
            this.txtZbozi.Size = new System.Drawing.Size(312, 31);
            this.txtZbozi.TabIndex = 11;
            this.txtZbozi.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtZbozi_KeyPress);
            // 
            // txtPocet
            // 
            this.txtPocet.AcceptsTab = true;
            this.txtPocet.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtPocet.Location = new System.Drawing.Point(190, 269);
            this.txtPocet.Name = "txtPocet";
            this.txtPocet.Size = new System.Drawing.Size(312, 31);
            this.txtPocet.TabIndex = 12;
            this.txtPocet.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            this.txtPocet.LostFocus += new System.EventHandler(this.txtPocet_LostFocus);
            // 
            // butUlozit
            // 
            this.butUlozit.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.butUlozit.Location = new System.Drawing.Point(246, 367);
            this.butUlozit.Name = "butUlozit";
            this.butUlozit.Size = new System.Drawing.Size(149, 55);
            this.butUlozit.TabIndex = 13;
            this.butUlozit.Text = "&2 Ulož";
            this.butUlozit.Click += new System.EventHandler(this.butUlozit_Click);
            // 
            // butZbyva
            // 
            this.butZbyva.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.butZbyva.Location = new System.Drawing.Point(5, 374);
            this.butZbyva.Name = "butZbyva";
            this.butZbyva.Size = new System.Drawing.Size(149, 48);
            this.butZbyva.TabIndex = 14;
            this.butZbyva.Text = "&3 Seznam";
            this.butZbyva.Click += new System.EventHandler(this.butZbyva_Click);
            // 
            // butNeni
            // 
            this.butNeni.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.butNeni.Location = new System.Drawing.Point(486, 323);
            this.butNeni.Name = "butNeni";
            this.butNeni.Size = new System.Drawing.Size(149, 45);
            this.butNeni.TabIndex = 15;
            this.butNeni.Text = "&0 Není";
            this.butNeni.Click += new System.EventHandler(this.butNeni_Click);
            // 
            // butPrerusit
            // 
            this.butPrerusit.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.butPrerusit.Location = new System.Drawing.Point(486, 374);
            this.butPrerusit.Name = "butPrerusit";
            this.butPrerusit.Size = new System.Drawing.Size(149, 48);
            this.butPrerusit.TabIndex = 16;
            this.butPrerusit.Text = "&1 Přeruš";
            this.butPrerusit.Click += new System.EventHandler(this.butPrerusit_Click);
            //
            // txtJednotka
            // 
            this.txtJednotka.Enabled = false;
            this.txtJednotka.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtJednotka.Location = new System.Drawing.Point(508, 269);
            this.txtJednotka.Name = "txtJednotka";
            this.txtJednotka.ReadOnly = true;
            this.txtJednotka.Size = new System.Drawing.Size(60, 31);
            this.txtJednotka.TabIndex = 17;
            // 
            // lblInfo2
            // 
            this.lblInfo2.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.lblInfo2.Location = new System.Drawing.Point(5, 78);
            this.lblInfo2.Name = "lblInfo2";
            this.lblInfo2.Size = new System.Drawing.Size(630, 35);
            // 
            // btnJinaPozice
            // 
            this.btnJinaPozice.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.btnJinaPozice.Location = new System.Drawing.Point(508, 121);
            this.btnJinaPozice.Name = "btnJinaPozice";
            this.btnJinaPozice.Size = new System.Drawing.Size(117, 31);
            this.btnJinaPozice.TabIndex = 0;
            this.btnJinaPozice.Text = "Jiná pozice";
            this.btnJinaPozice.Click += new System.EventHandler(this.btnJinaPozice_Click);
            // 
            // FrmVyskladneniKomplet_Big
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(638, 425);
            this.ControlBox = false;
            this.Controls.Add(this.btnJinaPozice);
            this.Controls.Add(this.lblInfo2);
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
            this.Name = "FrmVyskladneniKomplet_Big";
            this.Text = "Vyskladnění";
            this.Closed += new System.EventHandler(this.FrmVyskladneniKomplet_Big_Closed);
            this.Load += new System.EventHandler(this.FrmVyskladneniKomplet_Load);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frm_KeyPress);
            this.ResumeLayout(false);

        }
        #endregion

        #region load form
        /// <summary>
        /// Resets the lot id and EAN, then loads the first item before enabling the scanner bar, so
        /// no scan can be processed before the fields are filled. The handler is registered here
        /// and removed in FrmVyskladneniKomplet_Big_Closed.
        /// </summary>
        private void FrmVyskladneniKomplet_Load(object sender, System.EventArgs e)
		{
            NastavVelikostFormulare();
            RegisterEventScanner();
			m_nIDLoto = 0;
			m_szEANZbozi = "";
			ReadVysklad();
            _scanner.EnableBar();
		}

        /// <summary>
        /// nastavi velikost formulare a znakl se systemovou listou
        /// </summary>
        private void NastavVelikostFormulare()
        {
            // Switches to full screen, then shrinks the form height by 20 pixels; for example, a
            // form 480 high becomes 460.
            NERO.WindowsCE.Interop.FullScreen.StartFullScreen(this);
            Size m_Velikost = new Size(this.Size.Width, this.Size.Height - 20);
            this.Size = m_Velikost;
        }

        #region ReadVysklad

        /// <summary>
        /// metoda pro nacteni vysklad
        /// </summary>
        private void ReadVysklad()
		{
			try
			{
                // Each reload makes txtPocet read-only and clears the gate, so the pallet has to
                // be confirmed again before the next goods code is accepted.
                txtPocet.ReadOnly = true;
                m_bIsReadingBox = false;
                int nError = 0;
                string szInfo = null;
                string szPaleta = null;
                string szPozice = null;
                string szZbozi = null;
                string szNazev = null;
                string szEAN = null;
                string sSgim = null;
                int nExpiration = 0;

                // Mode 3, action 1. The server fills m_nIDLoto through the eleventh reference slot
                // and m_fMaxPocet through the eighteenth. The value in the nineteenth slot,
                // nExpiration, becomes _CteckaVydejID.
                eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(nIDUser, nIDBht, m_nIDTask, this.m_szStartPozice, this.BaleniTypID, m_szDoklad, 0, 3, 1, ref szInfo, ref this.m_nIDLoto, ref szPaleta, ref szPozice, ref szZbozi, ref szNazev, ref szEAN, ref sSgim, ref this.m_fMaxPocet, ref nExpiration, ref nError);

				if(nError == 0)
				{
					this.lblInfo.Text = szInfo;
					this.lblInfo2.Text = "Paleta: " + m_szBox_IN;
					this.txtPaleta.Text = szPaleta;
					this.txtPozice.Text = szPozice;
					this.txtZbozi.Text = szZbozi;
					this.txtNazev.Text = szNazev;
					this.txtPocet.Text = this.m_fMaxPocet.ToString();
					this.txtJednotka.Text = sSgim;
					_CteckaVydejID = nExpiration;
					// A plain success lets the goods code be scanned after the pallet, unlike the
					// error-50 branch below.
					_ScanOnlyPalette = false; //viz. popis promennych
				}
				else
				{
					// Error 97 beeps, shows its text, clears the screen and closes the form with
					// OK.
					if(nError == 97)
					{
						_scanner.ErrorBeep();
						MessageBox.Show(this.cisChyba.GetErrText(nError));
						ClearForm();
						DialogResult = DialogResult.OK;
					}
					else
					{
						// On error 105 the operator is asked, with No as the default button. Yes
						// sends mode 24 with 0 in place of BaleniTypID; on success ReadVysklad
						// calls itself, which repeats the mode-3 request. No clears the screen and
						// closes the form with Cancel.
						if (nError == 105)
						{
							if(MessageBox.Show("Chcete převzít poslední položku pro vyskladnění?","Uložit" , MessageBoxButtons.YesNo , MessageBoxIcon.Exclamation , MessageBoxDefaultButton.Button2) == DialogResult.Yes)
							{
								eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(nIDUser, nIDBht, m_nIDTask, this.m_szStartPozice, 0, m_szDoklad, 0, 24, 1, ref szInfo, ref this.m_nIDLoto, ref szPaleta, ref szPozice, ref szZbozi, ref szNazev, ref szEAN, ref sSgim, ref this.m_fMaxPocet, ref nExpiration, ref nError);
								if(nError != 0)
								{
									_scanner.ErrorBeep();
									MessageBox.Show(this.cisChyba.GetErrText(nError));
									ClearForm();
								}
								else
								{
									ReadVysklad();
								}	

							}
							else
							{
								ClearForm();
								DialogResult = DialogResult.Cancel;
							}						
						}
						else
						{
							// Error 50 fills the screen the same way as success but sets
							// _ScanOnlyPalette, so the next pallet confirmation goes through mode
							// 26 instead of letting goods be scanned. Any other error code shows
							// its message and clears the screen.
							if (nError == 50)
							{
								this.lblInfo.Text = szInfo;
								this.lblInfo2.Text = "Paleta: " + m_szBox_IN;
								this.txtPaleta.Text = szPaleta;
								this.txtPozice.Text = szPozice;
								this.txtZbozi.Text = szZbozi;
								this.txtNazev.Text = szNazev;
								this.txtPocet.Text = this.m_fMaxPocet.ToString();
								this.txtJednotka.Text = sSgim;
								_CteckaVydejID = nExpiration;
								_ScanOnlyPalette = true; //viz. popis promennych
							}
							else
							{
								_scanner.ErrorBeep();
								MessageBox.Show(this.cisChyba.GetErrText(nError));
								ClearForm();
							}
						}
					}
				}

                // Runs after every branch, including those that have just set DialogResult, so the
                // pallet field is the one that receives the next scan or Enter.
                this.txtPaleta.Focus();
			}

			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
				MessageBoxButtons messageButton = MessageBoxButtons.OK;
				DialogResult dr;   
				dr = MessageBox.Show("Není signál. Nelze zpracovat požadavek." , "CHYBA SPOJENÍ" , messageButton , MessageBoxIcon.Exclamation , MessageBoxDefaultButton.Button2);
			}
		}

		#endregion

		/// <summary>
		/// smaze data z obrazovky
		/// </summary>
		private void ClearForm()
		{
			// Clears only the fields filled from the server. lblInfo2, the box code, the lot id
			// and the gate flags are kept.
			lblInfo.Text = "";
			txtPozice.Text = "";
			txtPaleta.Text = "";
			txtZbozi.Text = "";
			txtNazev.Text = "";
			txtPocet.Text = "";
			this.txtJednotka.Text = "";
		}
		#endregion

		#region scannerDone
        /// <summary>
        /// The bar is disabled while the code is processed and re-enabled in finally even if
        /// SendKod throws. SendKod disables and re-enables it again inside.
        /// </summary>
        private void ScannerDone(object sender, ActionReadScannerCodeEventArgs e)
		{
            try
            {
                _scanner.DisableBar();
                SendKod(e.ScannerCode);
            }
            catch (Exception oError)
            {
                MessageBox.Show("Zachycena chyba: " + oError.Message, "!!! scanner_OnDone !!!");
            }
            finally
            {
                _scanner.EnableBar();
            }
		}
		#endregion

		/// <summary>
		/// Routes a code by the control that has focus: txtPaleta is the pallet confirmation and
		/// txtZbozi the goods code. With focus anywhere else the code is ignored.
		/// </summary>
		private void SendKod(string kod)
		{
            string sInfo = null, sPaleta = null, sPozice = null, sZbozi = null, sNazev = null, sEAN = null, sSgim = null;
            int nexpiration = 0, nPocetDilku = 0;
            double dQuantity = 0;

            try
            {
                _scanner.DisableBar();

                m_szCodeScanner = kod;
                int nError = 0;
                //scan paletu
                bool bAktualizujPozici = false;
                if (txtPaleta.Focused)
                {
                    // The scanned code must equal the pallet text the server sent; a different
                    // code beeps and keeps focus on txtPaleta.
                    if (txtPaleta.Text == m_szCodeScanner)
                    {
                        // In scan-only-pallet mode, the pallet is confirmed on the server with
                        // mode 26, using m_szBox_IN and _CteckaVydejID. On success the next item
                        // is loaded, and on error focus moves to txtZbozi.
                        if (_ScanOnlyPalette)//proto aby sla jen paleta!!
                        {
                            eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(nIDUser, nIDBht, m_nIDTask, this.m_szBox_IN, _CteckaVydejID, m_szCodeScanner, 0, 26, 1, ref sInfo, ref nexpiration, ref sPaleta, ref sPozice, ref sZbozi, ref sNazev, ref sEAN, ref sSgim, ref dQuantity, ref nPocetDilku, ref nError);
                            if (nError != 0)
                            {
                                _scanner.ErrorBeep();
                                MessageBox.Show(this.cisChyba.GetErrText(nError));
                                txtZbozi.Focus();
                            }
                            else
                            {
                                m_bIsReadingBox = false;
                                bAktualizujPozici = false;

                                ReadVysklad();
                            }
                        }
                        else
                        {
                            // In normal mode the confirmation is local: the gate opens, and the
                            // flag below moves focus to txtZbozi.
                            m_bIsReadingBox = true;
                            bAktualizujPozici = true;
                        }
                    }
                    else
                    {
                        _scanner.ErrorBeep();
                        this.Refresh();
                        MessageBox.Show("Špatné číslo palety!");
                        txtPaleta.Focus();
                    }
                }

                //scan kod
                else if (txtZbozi.Focused)
                {
                    // Goods codes are refused until the pallet is confirmed, so the order is
                    // always pallet first, then goods.
                    if (m_bIsReadingBox == false)
                    {
                        _scanner.ErrorBeep();
                        MessageBox.Show("Musíte nejdříve naskenovat paletu!");
                        txtPaleta.Focus();
                    }
                    else
                    {
                        string szEAN = "";
                        // Keeps each character that JeCislo matches and drops the rest; for
                        // example, "ABC-123#" becomes "ABC-123" because '#' is not in its class.
                        for (int i = 0; i < m_szCodeScanner.Length; i++)
                        {
                            if (JeCislo(m_szCodeScanner.Substring(i, 1)))
                                szEAN += m_szCodeScanner.Substring(i, 1);
                        }

                        bool bEan = true;
                        
                        // Mode 1, action 1, with the box code and _CteckaVydejID. Here the
                        // eleventh reference slot is read into nexpiration, which later chooses
                        // the serial-number path and becomes IDLotoForVysklad.
                        _dsParametry = eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(nIDUser, nIDBht, m_nIDTask, this.m_szBox_IN, _CteckaVydejID, szEAN, 0, 1, 1, ref sInfo, ref nexpiration, ref sPaleta, ref sPozice, ref sZbozi, ref sNazev, ref sEAN, ref sSgim, ref dQuantity, ref nPocetDilku, ref nError);
                        if (nError != 0)
                        {
                            _scanner.ErrorBeep();
                            MessageBox.Show(this.cisChyba.GetErrText(nError));
                            txtZbozi.Focus();
                            bEan = false;
                        }

                        if (bEan == true)
                        {
                            // The parameter dialog opens only when the first returned table has
                            // rows. Cancel reloads the item and clears bEan, so neither the serial
                            // dialog nor quantity entry follows.
                            if (_dsParametry != null && _dsParametry.Tables.Count > 0 && _dsParametry.Tables[0].Rows.Count > 0)
                            {
                                UnRegisterEventScanner();
                                FrmParametrDataSet_Big f = new FrmParametrDataSet_Big(_scanner, eanKusWS, null);
                                f.nIDUser = this.nIDUser;
                                f.nTyp = this.nTyp;
                                f.nIDBht = this.nIDBht;
                                f.nIDTask = this.m_nIDTask;
                                f.ParametrDataset = _dsParametry;
                                f.IDCteckaPrijemKont = this._CteckaVydejID;
                                f.TypCallFrom = 2;
                                f.IDLotoForVysklad = nexpiration;
                                DialogResult dr = f.ShowDialog();
                                if (dr == DialogResult.OK)
                                {
                                    this.txtPocet.ReadOnly = false;
                                    this.txtPocet.Focus();
                                    this.txtPocet.SelectAll();
                                }
                                else
                                {
                                    ReadVysklad();
                                    bEan = false;
                                }
                                RegisterEventScanner();
                            }

                            #region serciziva cislar
                            //kdyz je zapnutej default count insted serial tka nedostane se k frmvydejSercislo kde naskeneje serial
                            if (nexpiration == 0 && bEan == true)
                            {
                                // When nexpiration is 0 and nothing was cancelled, the
                                // serial-number dialog starts from m_fMaxPocet. Its returned count
                                // is put into a read-only txtPocet whatever dialog result it gave,
                                // so the operator cannot type a different count.
                                FrmVydejSerCislo_Big f = new FrmVydejSerCislo_Big(_scanner, eanKusWS);
                                f.szUser = szUser;
                                f.szSluzba = szSluzba;
                                f.szHeslo = szHeslo;
                                f.nIDUser = nIDUser;
                                f.nTyp = nTyp;
                                f.nIDBht = nIDBht;
                                f.nIDTask = this.m_nIDTask;
                                f.szInfo = sInfo;
                                f.nTyp_Scanu = 450; // typ scanu - Vyskladneni komplet
                                f.fPocetKusu = this.m_fMaxPocet;
                                f.IsVyskladneniKomplet = true;// nastaveni na true - zmena v print servisu! 
                                f.nIDCteckaVydejKont = _CteckaVydejID;
                                DialogResult dr = f.ShowDialog();
                                
                                this.txtPocet.ReadOnly = true;
                                this.txtPocet.Text = f.fPocetKusu.ToString();
                                this.txtPocet.Focus();
                            }
                            else
                            {
                                // For any nonzero nexpiration, txtPocet is made editable with its
                                // text selected, so typing replaces the proposed count.
                                if (bEan == true)
                                {
                                    this.txtPocet.ReadOnly = false;
                                    this.txtPocet.Focus();
                                    this.txtPocet.SelectAll();
                                }
                            }
                            #endregion
                        }
                    }
                }

                // Set only by a locally accepted pallet. Focus moves after the whole branch, so
                // the next scan is treated as goods.
                if (bAktualizujPozici)
                {
                    txtZbozi.Focus();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                MessageBoxButtons messageButton = MessageBoxButtons.OK;
                DialogResult dr;
                dr = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", messageButton, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            }
            finally
            {
                _scanner.EnableBar();
            }
		}

		/// <summary>
		/// kontrola retezce, jeslti obsahuje jen cisla
		/// </summary>
		/// <param name="szRetezec">testovany retezec</param>
		/// <returns>true - cislo</returns>
		public static bool JeCislo(string szRetezec)
		{
			// Returns true if the string contains at least one character from the class (letters,
			// digits, underscore, backslash, plus, minus, space, dot, slash, percent, parentheses,
			// comma). Callers pass one character at a time, so it acts as a per-character filter.
			Regex rc = new Regex("[a-zA-Z_0-9\\\\+\\-\\ \\.\\/\\%\\(\\)\\,]");
			return rc.IsMatch(szRetezec);
		}

		#region btnJinaPaleta_Click
        /// <summary>
        /// vytvori novou paletu
        /// </summary>
        private void btnJinaPaleta_Click(object sender, System.EventArgs e)
        {
            // The bar stays disabled and this form's handler is removed while FrmJinaPaletaNew_Big
            // uses the shared scanner. The handler is registered again before the result is
            // checked.
            _scanner.DisableBar();
            try
            {
                UnRegisterEventScanner();
                FrmJinaPaletaNew_Big f = new FrmJinaPaletaNew_Big(_scanner, eanKusWS);
                f.szUser = this.szUser;
                f.szSluzba = this.szSluzba;
                f.szHeslo = this.szHeslo;
                f.nIDUser = this.nIDUser;
                f.nTyp = this.nTyp;
                f.nIDBht = this.nIDBht;
                f.nIDTask = this.nIDTask;
                f.nIDLoto = m_nIDLoto;
                f.szOldPaleta = this.txtPaleta.Text;
                f.szBox_In = this.szBox_IN;
                DialogResult dr = f.ShowDialog();
                RegisterEventScanner();
                if (dr == DialogResult.OK)
                {
                    // On OK the returned pallet becomes the box code sent with later calls.
                    // txtPaleta keeps the pallet the current item expects.
                    string sPaleta = f.szPaleta;
                    this.szBox_IN = sPaleta;
                    lblInfo2.Text = "Paleta: " + m_szBox_IN;
                    this.txtPaleta.Focus();
                }
                else
                {
                    this.txtPaleta.Focus();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                MessageBoxButtons messageButton = MessageBoxButtons.OK;
                DialogResult dr;
                dr = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", messageButton, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            }
            finally
            {
                _scanner.EnableBar();
            }
        }
		#endregion

		#region butZbyva_Click
        private void butZbyva_Click(object sender, System.EventArgs e)
        {
            try
            {


                // The list dialog is created before the call. It receives data and is shown only
                // when mode 5 succeeds, and it is closed on both paths.
                FormInfo_Big f = new FormInfo_Big(35);
                int nError = 999;
                //promenne do proceduru
                string szInfo = "";
                string szPaleta = "";
                string szPozice = "";
                string szZbozi = "";
                string szNazev = "";
                string szEAN = "";
                string szMJ = "";
                int nTypZbozi = 0;
                double fkolikrat = 0;
                int nexpiration = 0;
                System.Data.DataSet ds = null;
                ds = eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(nIDUser, nIDBht, m_nIDTask, "", m_nIDLoto, this.txtZbozi.Text, 0, 5, 1, ref szInfo, ref nexpiration, ref szPaleta, ref szPozice, ref szZbozi, ref szNazev, ref szEAN, ref szMJ, ref fkolikrat, ref nTypZbozi, ref nError);
                if (nError != 0)
                {
                    _scanner.ErrorBeep();
                    MessageBox.Show(this.cisChyba.GetErrText(nError));
                }
                else
                {
                    f.dsCteckaVydej = ds;
                    f.ShowDialog();
                }
                f.Close();
                this.txtPaleta.Focus();

            }

            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                MessageBoxButtons messageButton = MessageBoxButtons.OK;
                DialogResult dr2;
                dr2 = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", messageButton, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            }
        }
		#endregion
		
		#region butNeni_Click
        private void butNeni_Click(object sender, System.EventArgs e)
        {
            double fPocetKusu = 0;
            try
            {
                // IsDouble lets through only digits and dots. Empty text passes it, but
                // double.Parse then throws, so the catch shows the same message and returns.
                if (IsDouble(this.txtPocet.Text))
                {
                    fPocetKusu = double.Parse(this.txtPocet.Text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture.NumberFormat);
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

            try
            {
                // Mode 22 sends the entered quantity. The dialog is shown even after an error,
                // just without data, so the operator can still leave through it.
                FormInfo_Big f = new FormInfo_Big(34);

                int nError = 999;
                //promenne do proceduru
                string szInfo = "";
                string szPaleta = "";
                string szPozice = "";
                string szZbozi = "";
                string szNazev = "";
                string szEAN = "";
                string szMJ = "";
                int nexpiration = 0;
                double fkolikrat = 0;
                int nPocetDilku = 0;
                System.Data.DataSet ds = null;

                ds = eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(nIDUser, nIDBht, m_nIDTask, "", m_nIDLoto, this.txtZbozi.Text, fPocetKusu, 22, 1, ref szInfo, ref nPocetDilku, ref szPaleta, ref szPozice, ref szZbozi, ref szNazev, ref szEAN, ref szMJ, ref fkolikrat, ref nexpiration, ref nError);

                if (nError != 0)
                {
                    _scanner.ErrorBeep();
                    MessageBox.Show(this.cisChyba.GetErrText(nError));
                }
                else
                {
                    f.dsCteckaVydej = ds;
                }
                DialogResult drold = f.ShowDialog();
                if (drold == DialogResult.OK)
                {
                    // A nonzero lot that differs from m_nIDLoto is a lot change. Choosing the
                    // current lot again changes nothing and only closes the dialog.
                    if (f.nIDLotoReturn != 0)
                    {
                        //zmena lota
                        if (m_nIDLoto != f.nIDLotoReturn)
                        {
                            // The lot change is refused above the item's maximum; for example,
                            // with m_fMaxPocet 10 and 12 entered, nothing is sent and focus
                            // returns to txtPocet.
                            if (fPocetKusu > m_fMaxPocet)
                            {
                                _scanner.ErrorBeep();
                                MessageBox.Show("Překročen maximální počet kusů!");
                                MessageBox.Show("Změna lota nebude akceptována. Změnte počet kusů a opět vyberte loto ze seznamu!!", "Neakceptovaná změna");
                                this.txtPocet.Focus();
                                f.Close();
                                return;
                            }

                            // Mode 21, with the new lot id in the ninth (action) argument and the
                            // entered quantity. On success the next item is loaded; on error focus
                            // moves to the list button.
                            eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(nIDUser, nIDBht, m_nIDTask, this.txtPaleta.Text, m_nIDLoto, this.txtZbozi.Text, fPocetKusu, 21, f.nIDLotoReturn, ref szInfo, ref nPocetDilku, ref szPaleta, ref szPozice, ref szZbozi, ref szNazev, ref szEAN, ref szMJ, ref fkolikrat, ref nexpiration, ref nError);

                            if (nError != 0)
                            {
                                _scanner.ErrorBeep();
                                MessageBox.Show(this.cisChyba.GetErrText(nError));
                                MessageBox.Show("Změna lota nebude akceptována. Změnte počet kusů a opět vyberte loto ze seznamu!!", "Neakceptovaná změna");
                                this.butZbyva.Focus();
                            }
                            else
                            {
                                ReadVysklad();
                            }
                        }
                    }
                    else
                    {
                        // When the dialog reports no lot, mode 2 is sent with action 0 and
                        // quantity 0. ReadVysklad runs after it whether or not the call failed.
                        if (f.bIsNotLoto)
                        {
                            eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(nIDUser, nIDBht, m_nIDTask, this.txtPaleta.Text, m_nIDLoto, this.txtZbozi.Text, 0, 2, 0, ref szInfo, ref nPocetDilku, ref szPaleta, ref szPozice, ref szZbozi, ref szNazev, ref szEAN, ref szMJ, ref fkolikrat, ref nexpiration, ref nError);
                            if (nError != 0)
                            {
                                _scanner.ErrorBeep();
                                MessageBox.Show(this.cisChyba.GetErrText(nError));
                                MessageBox.Show("Změna lota nebude akceptována!!", "Neakceptovaná změna");
                                this.butZbyva.Focus();
                            }
                            ReadVysklad();
                        }
                        else
                        {
                            this.txtPaleta.Focus();
                        }
                    }
                }
                else
                {
                    this.txtPocet.Focus();
                }
                f.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                MessageBoxButtons messageButton = MessageBoxButtons.OK;
                DialogResult dr;
                dr = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", messageButton, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            }
        }
		#endregion

		#region butPrerusit_Click
        /// <summary>
        /// Mode 0, action 2, with the document code. On success the returned item is shown, but the
        /// form closes with Cancel in either case.
        /// </summary>
        private void butPrerusit_Click(object sender, System.EventArgs e)
        {
            try
            {
                int nError = 999;
                //promenne do proceduru
                string szInfo = "";
                string szPaleta = "";
                string szPozice = "";
                string szZbozi = "";
                string szNazev = "";
                string szEAN = "";
                string szMJ = "";
                int nexpiration = 0;
                int nPocetDilku = 0;
                double fkolikrat = 0;

                eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(nIDUser, nIDBht, m_nIDTask, "", m_nIDLoto, this.m_szDoklad, 0, 0, 2, ref szInfo, ref nexpiration, ref szPaleta, ref szPozice, ref szZbozi, ref szNazev, ref szEAN, ref szMJ, ref fkolikrat, ref nPocetDilku, ref nError);

                if (nError != 0)
                {
                    _scanner.ErrorBeep();
                    MessageBox.Show(this.cisChyba.GetErrText(nError));
                }
                else
                {
                    this.lblInfo.Text = szInfo;
                    this.txtPaleta.Text = szPaleta;
                    this.txtPozice.Text = szPozice;
                    this.txtZbozi.Text = szZbozi;
                    this.txtNazev.Text = szNazev;
                    this.txtPocet.Text = this.m_fMaxPocet.ToString();
                    this.txtJednotka.Text = szMJ;
                }
                this.DialogResult = DialogResult.Cancel;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                // A thrown call asks whether to close the form; No leaves it open without setting
                // a result.
                MessageBoxButtons messageButton = MessageBoxButtons.YesNo;
                DialogResult dr;
                dr = MessageBox.Show("Není signál. Nelze zpracovat požadavek. Chcete program ukončit?", "CHYBA SPOJENÍ", messageButton, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
                if (dr == DialogResult.Yes)
                {
                    this.Close();
                }
            }
        }
		#endregion

		#region butUlozit_Click
        private void butUlozit_Click(object sender, EventArgs e)
        {
            int nError = 999;
            //promenne do proceduru
            string szInfo = "";
            string szPaleta = "";
            string szPozice = "";
            string szZbozi = "";
            string szNazev = "";
            string szEAN = "";
            string szMJ = "";
            int nexpiration = 0;
            int nPocetDilku = 0;
            double fkolikrat = 0;


            // The confirmation defaults to No (Button2), so an accidental Enter does not save.
            if (MessageBox.Show("Opravdu uložit data?", "Uložit", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                try
                {
                    // Mode 0, action 3, with the current box code and lot. Only nError 0 closes
                    // the form with OK; an error keeps it open with focus on txtPocet.
                    eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(nIDUser, nIDBht, m_nIDTask, m_szBox_IN, m_nIDLoto, m_szDoklad, 0, 0, 3, ref szInfo, ref nPocetDilku, ref szPaleta, ref szPozice, ref szZbozi, ref szNazev, ref szEAN, ref szMJ, ref fkolikrat, ref nexpiration, ref nError);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
                    return;
                }

                if (nError != 0)
                {
                    _scanner.ErrorBeep();
                    MessageBox.Show(this.cisChyba.GetErrText(nError));
                    this.txtPocet.Focus();
                }
                else
                {
                    this.lblInfo.Text = szInfo;
                    this.txtPaleta.Text = szPaleta;
                    this.txtPozice.Text = szPozice;
                    this.txtZbozi.Text = szZbozi;
                    this.txtNazev.Text = szNazev;
                    this.txtPocet.Text = this.m_fMaxPocet.ToString();
                    this.txtJednotka.Text = szMJ;
                    this.DialogResult = DialogResult.OK;
                }
            }
            else
                this.txtZbozi.Focus();
        }
		#endregion

		#region but_KeyPress
		/// <summary>
		/// Attached to txtPocet. Backspace passes through untouched, Enter validates and saves the
		/// count, and any other key that is neither a digit nor a dot is suppressed.
		/// </summary>
		private void but_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			//vynecha backspace
			char cText = e.KeyChar;
			if (cText == 8)
				return;

			//dela u tecky na houstce -> Enter <-
			if(cText == '\r' && (sender.GetType() == typeof(System.Windows.Forms.Button)))
			{
				System.Windows.Forms.Button but;
				but = (System.Windows.Forms.Button)sender;
			}
			else if(sender.GetType() == typeof(System.Windows.Forms.TextBox))
			{
				//dela u tecky na houstce -> Enter <-
				if (cText == '\r')
				{
					System.Windows.Forms.TextBox txt;
					txt = (System.Windows.Forms.TextBox)sender;
					if (txt == txtPocet)
					{
						if (char.IsDigit(e.KeyChar) == false) 
						{
                            double fPocetKusu = 0;
                            try
                            {
                                if (IsDouble(this.txtPocet.Text))
                                {
                                    // Parsed with the current culture's number format after
                                    // IsDouble has let through only digits and dots.
                                    fPocetKusu = double.Parse(this.txtPocet.Text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture.NumberFormat);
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

							// The count may equal the maximum but not exceed it; for example, with
							// a maximum of 10, 10 is saved and 10.5 is refused.
							if(fPocetKusu > m_fMaxPocet)
							{
								MessageBox.Show("Špatný počet kusů");
								txtPocet.Focus();
							}
							else
							{
                                savePocetADalsiPolozka(fPocetKusu);
							}
						}
					}
				}
				else
				{
					System.Windows.Forms.TextBox txt;
					txt = (System.Windows.Forms.TextBox)sender;
					if (txt == txtPocet)
					{
						if (char.IsDigit(e.KeyChar) == false && e.KeyChar != '.')
						{
							e.Handled = true;
						}
					}
				}
				// Every TextBox sender returns here, so SetKey is reached only for other senders.
				return;
			}
			SetKey(cText, e);
		}
		#endregion

        #region SetKey
        /// <summary>
        /// nastavi klavesu na obrazovce v zavislosti na natisknute klavese na klavesnici
        /// </summary>
        /// <param name="cText">stisknuta klavesa</param>
        public void SetKey(char cText, System.Windows.Forms.KeyPressEventArgs e)
        {
        }
        #endregion

        #region frm_KeyPress
        /// <summary>
        /// Handles Enter for the form. The as-cast gives null for a sender that is not a TextBox,
        /// so only txtZbozi as sender resends its text through SendKod; SetKey runs for every key.
        /// </summary>
        private void frm_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			//testovani vstupniho textu
			char cText = e.KeyChar;
			//dela u tecky na houstce -> Enter <-
			if (cText == '\r')
			{
				System.Windows.Forms.TextBox txt;
				txt = sender as System.Windows.Forms.TextBox;
				if (txt == txtZbozi)
				{
                    e.Handled = true;
                    SendKod(this.txtZbozi.Text);
				}
			}
			SetKey(cText, e);
		}
		#endregion

        #region savePocetADalsiPolozka(double fPocetKusu)
        /// <summary>
        /// Mode 2, action 1. BaleniTypID is sent as text in the code slot, together with the count
        /// and the box code.
        /// </summary>
        private void savePocetADalsiPolozka(double fPocetKusu)
        {
            int nError = 999;
            //promenne do proceduru
            string szInfo = "";
            string szPaleta = "";
            string szPozice = "";
            string szZbozi = "";
            string szNazev = "";
            string szEAN = "";
            string szMJ = "";
            int nexpiration = 0;
            int nPocetDilku = 0;
            double fkolikrat = 0;

            eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(nIDUser, nIDBht, m_nIDTask, m_szBox_IN, m_nIDLoto, this.BaleniTypID.ToString(), fPocetKusu, 2, 1, ref szInfo, ref nexpiration, ref szPaleta, ref szPozice, ref szZbozi, ref szNazev, ref szEAN, ref szMJ, ref fkolikrat, ref nPocetDilku, ref nError);

            // Success loads the next item, which clears the gate and returns focus to txtPaleta.
            // An error shows its text without the beep and keeps focus on txtPocet.
            if (nError == 0)
            {
                ReadVysklad();
            }
            else
            {
                MessageBox.Show(this.cisChyba.GetErrText(nError));
                txtPocet.Focus();
            }
        }
        #endregion

        #region txtPocet_LostFocus
        private void txtPocet_LostFocus(object sender, System.EventArgs e)
		{
		}
		#endregion

		private void btnJinaPozice_Click(object sender, System.EventArgs e)
		{
			// Created before the call so that the exception path can close it. It opens with data
			// only when mode 23 succeeds.
			FormInfo_Big f = new FormInfo_Big(36);

			int nError = 999;
			//promenne do proceduru
			string szInfo = "";
			string szPaleta = "";
			string szPozice = "";
			string szZbozi = "";
			string szNazev = "";
			string szEAN = "";
			string szMJ = "";
			int nexpiration = 0;
            int nPocetDilku = 0;
            double fkolikrat = 0;
			System.Data.DataSet ds = null;

			try
			{
				ds = eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(nIDUser, nIDBht, m_nIDTask, "", m_nIDLoto, this.txtZbozi.Text, 0, 23, 1, ref szInfo, ref nPocetDilku, ref szPaleta, ref szPozice, ref szZbozi, ref szNazev, ref szEAN, ref szMJ, ref fkolikrat, ref nexpiration, ref nError);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
				f.Close();
				return;
			}


			if(nError != 0)
			{
                _scanner.ErrorBeep();
                MessageBox.Show(this.cisChyba.GetErrText(nError));
			}
			else
			{
				f.dsCteckaVydej = ds;
			}
			// The dialog is shown even after a server error. OK with a non-empty position restarts
			// reading from that position; OK with an empty one clears the start position.
			DialogResult drold = f.ShowDialog();
			if(drold == DialogResult.OK)
			{
				if(f.szPoziceReturn.Length != 0)
				{
					this.m_szStartPozice = f.szPoziceReturn;
					ReadVysklad();
				}
				else
				{
					m_szStartPozice = "";
					txtPaleta.Focus();
				}
			}
			else
				this.txtPaleta.Focus();

			f.Close();
        }

        #region Volání FrmParametrDataSet_Big
        /// <summary>
        /// ScannerDone is attached to the scanner shared with the child forms. Each registration
        /// must be matched by UnRegisterEventScanner, or a scan would run the handler once per
        /// extra registration.
        /// </summary>
        private void RegisterEventScanner()
        {
            _scanner.Done += new Scanner.InterfaceDevice.ActionReadScannerCodeHandler(ScannerDone);
        }

        private void UnRegisterEventScanner()
        {
            // Removal works with a new delegate instance because delegates to the same method on
            // the same object compare equal.
            _scanner.Done -= new Scanner.InterfaceDevice.ActionReadScannerCodeHandler(ScannerDone);
        }

        /// <summary>
        /// Typed Enter path for goods. It mirrors the goods branch of SendKod but reads txtZbozi's
        /// text, ignores Enter on empty text, and keeps the bar disabled while it runs.
        /// </summary>
        private void txtZbozi_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            string sInfo = null, sPaleta = null, sPozice = null, sZbozi = null, sNazev = null, sEAN = null, sMJ = null;
            int nexpiration = 0, nPocetDilku = 0, nError = 0;
            double fkolikrat = 0; 

            try
            {
                _scanner.DisableBar();

                if (e.KeyChar == '\r' && !string.IsNullOrEmpty(((TextBox)sender).Text))
                {
                    if (m_bIsReadingBox == false)
                    {
                        _scanner.ErrorBeep();
                        MessageBox.Show("Musíte nejdříve naskenovat paletu!");
                        txtPaleta.Focus();
                    }
                    else
                    {
                        string szEAN = "";
                        for (int i = 0; i < txtZbozi.Text.Length; i++)
                        {
                            if (JeCislo(txtZbozi.Text.Substring(i, 1)))
                                szEAN += txtZbozi.Text.Substring(i, 1);
                        }

                        bool bEan = true;

                        // Same mode-1 request as in SendKod, with the filtered text as the code.
                        // The eleventh reference slot again fills nexpiration.
                        _dsParametry = eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(nIDUser, nIDBht, m_nIDTask, this.m_szBox_IN, _CteckaVydejID, szEAN, 0, 1, 1, ref sInfo, ref nexpiration, ref sPaleta, ref sPozice, ref sZbozi, ref sNazev, ref sEAN, ref sMJ, ref fkolikrat, ref nPocetDilku, ref nError);
                        if (nError != 0)
                        {
                            _scanner.ErrorBeep();
                            MessageBox.Show(this.cisChyba.GetErrText(nError));
                            txtZbozi.Focus();
                            bEan = false;
                        }

                        if (bEan == true)
                        {
                            if (_dsParametry != null && _dsParametry.Tables.Count > 0 && _dsParametry.Tables[0].Rows.Count > 0)
                            {
                                UnRegisterEventScanner();
                                FrmParametrDataSet_Big f = new FrmParametrDataSet_Big(_scanner, eanKusWS, null);
                                f.nIDUser = this.nIDUser;
                                f.nTyp = this.nTyp;
                                f.nIDBht = this.nIDBht;
                                f.nIDTask = this.m_nIDTask;
                                f.ParametrDataset = _dsParametry;
                                f.IDCteckaPrijemKont = this._CteckaVydejID;
                                f.TypCallFrom = 2;
                                f.IDLotoForVysklad = nexpiration;
                                DialogResult dr = f.ShowDialog();
                                if (dr == DialogResult.OK)
                                {
                                    this.txtPocet.ReadOnly = false;
                                    this.txtPocet.Focus();
                                    this.txtPocet.SelectAll();
                                }
                                else
                                {
                                    ReadVysklad();
                                    bEan = false;
                                }
                                RegisterEventScanner();
                            }

                            #region serciziva cislar
                            //kdyz je zapnutej default count insted serial tka nedostane se k frmvydejSercislo kde naskeneje serial
                            if (nexpiration == 0 && bEan == true)
                            {
                                FrmVydejSerCislo_Big f = new FrmVydejSerCislo_Big(_scanner, eanKusWS);
                                f.szUser = szUser;
                                f.szSluzba = szSluzba;
                                f.szHeslo = szHeslo;
                                f.nIDUser = nIDUser;
                                f.nTyp = nTyp;
                                f.nIDBht = nIDBht;
                                f.nIDTask = this.m_nIDTask;
                                f.szInfo = sInfo;
                                f.nTyp_Scanu = 450; // typ scanu - Vyskladneni komplet
                                f.fPocetKusu = this.m_fMaxPocet;
                                f.IsVyskladneniKomplet = true;// nastaveni na true - zmena v print servisu! 
                                f.nIDCteckaVydejKont = _CteckaVydejID;
                                DialogResult dr = f.ShowDialog();

                                this.txtPocet.ReadOnly = true;
                                this.txtPocet.Text = f.fPocetKusu.ToString();
                                this.txtPocet.Focus();
                            }
                            else
                            {
                                if (bEan == true)
                                {
                                    this.txtPocet.ReadOnly = false;
                                    this.txtPocet.Focus();
                                    this.txtPocet.SelectAll();
                                }
                            }
                            #endregion
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                MessageBoxButtons messageButton = MessageBoxButtons.OK;
                DialogResult dr;
                dr = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", messageButton, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            }
            finally
            {
                _scanner.EnableBar();
            }
            
        }
        #endregion

        /// <summary>
        /// Accepts strings made only of char.IsNumber characters and dots. It neither counts dots
        /// nor rejects an empty string, so callers still wrap double.Parse in a catch.
        /// </summary>
        internal static bool IsDouble(string numberString)
        {
            char[] characters = numberString.ToCharArray();

            for (int i = 0; i < characters.Length; i++)
            {
                if (!(char.IsNumber(characters[i]) || characters[i] == '.')) return false;
            }
            return true;
        }

        /// <summary>
        /// Disables the bar if it is open and detaches ScannerDone, so the shared scanner no longer
        /// calls into this closed form.
        /// </summary>
        private void FrmVyskladneniKomplet_Big_Closed(object sender, EventArgs e)
        {
            if (_scanner.IsOpenBar()) _scanner.DisableBar();
            UnRegisterEventScanner();
        }

        /// <summary>
        /// rozlisuje cislo/string co bylo naskenovany, podle toho 
        /// TA aplikace pak jede podle typu
        /// metoda slouzi k tomu aby zabranila, pokud na paletu se naskeneuje primo kod zbozi (v pripade KOMPLETNIHO vydeje)
        /// </summary>
        private void txtPaleta_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter on a non-empty txtPaleta confirms the pallet shown there without comparing it
            // to a scanned code. In scan-only-pallet mode it sends mode 26 like SendKod; otherwise
            // it opens the goods gate and moves focus to txtZbozi.
            if (e.KeyChar == '\r' && !string.IsNullOrEmpty(((TextBox)sender).Text))
            {
                if (_ScanOnlyPalette)//proto aby sla jen paleta!!
                {
                    string sInfo = null, sPaleta = null, sPozice = null, sZbozi = null, sNazev = null, sEAN = null, sSgim = null;
                    int nexpiration = 0, nPocetDilku = 0, nError = 0;
                    double dQuantity = 0;
                    eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(nIDUser, nIDBht, m_nIDTask, this.m_szBox_IN, _CteckaVydejID, ((TextBox)sender).Text, 0, 26, 1, ref sInfo, ref nexpiration, ref sPaleta, ref sPozice, ref sZbozi, ref sNazev, ref sEAN, ref sSgim, ref dQuantity, ref nPocetDilku, ref nError);
                    if (nError != 0)
                    {
                        _scanner.ErrorBeep();
                        MessageBox.Show(this.cisChyba.GetErrText(nError));
                        txtZbozi.Focus();
                    }
                    else
                    {
                        // A successful confirmation loads the next item; the gate is cleared first
                        // and ReadVysklad clears it again.
                        m_bIsReadingBox = false;
                        ReadVysklad();
                    }                    
                }
                else
                {
                    m_bIsReadingBox = true;
                    txtZbozi.Focus();
                }
            }
        }
	}
}
