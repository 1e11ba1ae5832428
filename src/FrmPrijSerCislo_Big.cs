/*
 * A dialog that records serial numbers against one receiving task on a handheld terminal. Each
 * code, whether scanned or typed, goes to the EAN web service's BHT_Kont_Prij2_EAN_V2 call. The
 * numeric code pair and the count passed with it depend on the path: 7/7 for a scanner read, 7/1
 * for "Uložit ručně", 17/1 for OK, and 18/1 for OK in interval mode. The caller sets the user,
 * terminal, task and reader IDs through properties before codes arrive. It reads nScanPocetKusu
 * afterwards. The scanner bar is enabled on Load, and on Closed it is disabled and its Done
 * handler removed.
 */
using System;
using System.Drawing;
using System.Data.SqlClient;
using System.Drawing.Imaging;
using System.Globalization;
using System.Windows.Forms;
using NERO.WindowsCE.Interop;

using DevTerminal;
using DevTerminal.Library;

using System.Text.RegularExpressions;

using CallWebServicesProject;
using Scanner.InterfaceDevice;

namespace TalteFen
{
	/// <summary>
	/// Every web-service call takes m_nIDUser, m_nIDBht, m_nIDTask and nIDCteckaPrijemKont from
	/// this instance, so they must be set before any scan or button press.
	/// </summary>
	public class FrmPrijSerCislo_Big : System.Windows.Forms.Form
	{
		/// <summary>
		/// Each successful scan or manual save adds one to this count. A successful interval save
		/// overwrites it with a value returned by the service.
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

		private CisChyba m_cisChyba;
		private ValidVersion m_ValidVersion;

        private Button btnInterval;
        private Label label1;

        private TextBox txtPocet;

        private Button btnRucne;

        private Label label_Popis;
        private Label lblInfo;

        private TextBox txtSerCislo;
        private Button butOK;

        private Button butStorno;

        /// <summary>
        /// Set only by btnInterval_Click and reset only in Load; butOK_Click uses it to choose
        /// between a single save and an interval save.
        /// </summary>
        private bool m_bInterval;

        private EANKusWebService eanKusWS;
        private TerminalWebService terminalWS;
        private IScanner _scanner;

        private System.Globalization.CultureInfo m_cultureInfo;

		#region Konstruktor + Dispose
		/// <summary>
		/// The scanner Done handler is subscribed here, before Load runs. A read can therefore
		/// reach _scanner_Done as soon as the form exists.
		/// </summary>
		public FrmPrijSerCislo_Big(IScanner scanner, EANKusWebService eanKusWebService, TerminalWebService terminalWebService)
		{
			// Required for Windows Form Designer support
			m_nIDTask = 0;
			m_nScanPocetKusu = 0;
			m_cisChyba = new CisChyba();
			InitializeComponent();

            _scanner = scanner;
            eanKusWS = eanKusWebService;
            terminalWS = terminalWebService;

            RegisterEventScanner();
		}

		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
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
			this.btnInterval.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
			this.btnInterval.Location = new System.Drawing.Point(486, 167);
			this.btnInterval.Name = "btnInterval";
			this.btnInterval.Size = new System.Drawing.Size(149, 31);
			this.btnInterval.TabIndex = 0;
			this.btnInterval.Text = "Interval";
			this.btnInterval.Click += new System.EventHandler(this.btnInterval_Click);
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
			this.label1.Location = new System.Drawing.Point(86, 167);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(65, 31);
			this.label1.Text = "Počet";
			// 
			// txtPocet
			// 
			this.txtPocet.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
			this.txtPocet.Location = new System.Drawing.Point(209, 167);
			this.txtPocet.Name = "txtPocet";
			this.txtPocet.Size = new System.Drawing.Size(271, 31);
			this.txtPocet.TabIndex = 2;
			// 
			// btnRucne
			// 
			this.btnRucne.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
			this.btnRucne.Location = new System.Drawing.Point(486, 81);
			this.btnRucne.Name = "btnRucne";
			this.btnRucne.Size = new System.Drawing.Size(149, 31);
			this.btnRucne.TabIndex = 3;
			this.btnRucne.Text = "Uložit ručně";
			this.btnRucne.Click += new System.EventHandler(this.btnRucne_Click);
			// 
			// label_Popis
			// 
			this.label_Popis.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
			this.label_Popis.Location = new System.Drawing.Point(4, 81);
			this.label_Popis.Name = "label_Popis";
			this.label_Popis.Size = new System.Drawing.Size(76, 31);
			// 
			// lblInfo
			// 
			this.lblInfo.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
			this.lblInfo.Location = new System.Drawing.Point(4, 2);
			this.lblInfo.Name = "lblInfo";
			this.lblInfo.Size = new System.Drawing.Size(631, 76);
			// 
			// txtSerCislo
			// 
			this.txtSerCislo.AcceptsTab = true;
			this.txtSerCislo.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
			this.txtSerCislo.Location = new System.Drawing.Point(86, 81);
			this.txtSerCislo.Name = "txtSerCislo";
			this.txtSerCislo.Size = new System.Drawing.Size(394, 31);
			this.txtSerCislo.TabIndex = 6;
			// 
			// butOK
			// 
			this.butOK.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
			this.butOK.Location = new System.Drawing.Point(15, 356);
			this.butOK.Name = "butOK";
			this.butOK.Size = new System.Drawing.Size(149, 55);
			this.butOK.TabIndex = 7;
			this.butOK.Text = " &1 OK";
			this.butOK.Click += new System.EventHandler(this.butOK_Click);
			// 
			// butStorno
			// 
			this.butStorno.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
			this.butStorno.Location = new System.Drawing.Point(471, 356);
			this.butStorno.Name = "butStorno";
			this.butStorno.Size = new System.Drawing.Size(149, 55);
			this.butStorno.TabIndex = 8;
			this.butStorno.Text = "&0 Krok zpět";
			this.butStorno.Click += new System.EventHandler(this.butStorno_Click);
			// 
			// FrmPrijSerCislo_Big
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(638, 425);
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
			this.Name = "FrmPrijSerCislo_Big";
			this.Text = "Sériové číslo";
			this.Load += new System.EventHandler(this.FrmPrijSerCislo_Load);
			this.Closed += new System.EventHandler(this.FrmPrijSerCislo_Big_Closed);
			this.ResumeLayout(false);
		}
		#endregion

		#region Propertys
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

		/// <summary>
		/// Reads and writes lblInfo directly, so a value set before the form is shown is what the
		/// user sees first.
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

		public int nIDCteckaPrijemKont
		{
			get
			{
				return m_nIDCteckaPrijemKont;
			}
			set
			{
				m_nIDCteckaPrijemKont = value;
			}
		}

		public int nScanPocetKusu
		{
			get
			{
				return m_nScanPocetKusu;
			}
			set
			{
				m_nScanPocetKusu = value;
			}
		}

		public CisChyba cisChyba
		{
			get
			{
				return m_cisChyba;
			}
		}

		public string szString_out
		{
			get
			{
				return m_szString_out;
			}
			set
			{
				m_szString_out = value;
			}
		}

		public int nTyp_Scanu
		{
			get
			{
				return m_nTyp_Scanu;
			}
			set
			{
				m_nTyp_Scanu = value;
			}
		}

		public System.Globalization.CultureInfo CultureInfo
		{
            get { return this.m_cultureInfo; }
            set { this.m_cultureInfo = value; }
        }
        #endregion

		#region KeyPress

		// Chytne uplne vsechny udalosti
		private void but_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			char c_text = e.KeyChar;

			if (c_text == (char)(char)Keys.Back)
			{
				return;
			}

			if (c_text == (char)(char)Keys.Enter && sender.GetType() == typeof(Button))
			{
				System.Windows.Forms.Button btn_Sender;
				btn_Sender = (System.Windows.Forms.Button)sender;

				if (btn_Sender == butStorno)
					c_text = '0';
				else
				{
					if (btn_Sender == butOK)
						c_text = '1';
				}
			}
			else
			{
				if (sender.GetType() == typeof(System.Windows.Forms.TextBox))
				{
					if (e.KeyChar == 13)
					{
						TextBox txt_Sender;
						txt_Sender = (System.Windows.Forms.TextBox)sender;

						if (txt_Sender == txtSerCislo)
						{
							e.Handled = true;
							butStorno.Focus();
						}
					}
					return;
				}
			}
			SetKey(c_text, e);
		}

		/// <summary>
		/// Only '0' has an effect: it runs the storno path, which closes the dialog, and marks the
		/// key handled. Other characters, including the '1' produced above, leave e.Handled
		/// unchanged.
		/// </summary>
		public void SetKey(char cText, System.Windows.Forms.KeyPressEventArgs e)
		{
			char c_text;
			c_text = cText;
			switch (c_text)
			{
				case '0' :

					butStorno.Focus();
					this.butStorno_Click(butStorno, e);
					e.Handled = true;
					break;
			}
		}

		private void frm_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			char c_text = e.KeyChar;
			SetKey(c_text, e);
		}
		#endregion

		#region Form
		/// <summary>
		/// Interval mode always starts off with the count box disabled. The bar is enabled only if
		/// it is not already open.
		/// </summary>
		private void FrmPrijSerCislo_Load(object sender, System.EventArgs e)
		{
			NastavVelikostFormulare();
			txtPocet.Enabled = false;
			m_bInterval = false;
            if (_scanner.IsOpenBar() == false) _scanner.EnableBar();
			txtSerCislo.Focus();
		}

		/// <summary>
		/// After switching to full screen the height is reduced by 20 pixels; for example a height
		/// of 425 becomes 405.
		/// </summary>
		private void NastavVelikostFormulare()
		{
			NERO.WindowsCE.Interop.FullScreen.StartFullScreen(this);

			// Odecte k vyskce hlavniho formulare
			Size velikost = new
			Size(this.Size.Width, this.Size.Height - 20);
			this.Size = velikost;
		}
        #endregion

        #region Scanner

		/// <summary>
		/// The bar is disabled first so no second read arrives during the service call. The finally
		/// block re-enables it after success, a service error or an exception.
		/// </summary>
		private void _scanner_Done(object sender, ActionReadScannerCodeEventArgs e)
		{
			try
			{
                _scanner.DisableBar();

				String ScanCode = "";
				String zprava_s = e.ScannerCode;

				// Keeps only characters JeCislo accepts, so a read of "AB-12#" becomes "AB-12".
				for (int i= 0; i < zprava_s.Length ; i++)
				{
					if (JeCislo(zprava_s.Substring(i,1)) == true) 
						ScanCode += zprava_s.Substring(i,1);
				}

				txtSerCislo.Text = ScanCode;

				// Preset to a non-zero value so the error branch runs unless the service writes 0
				// back.
				int ii_Error = 999;

				String sz_Len = "";
				String sz_Ean = "";
				String sz_Popis = "";
				String sz_Karta = "";
				String sz_Misto_out = "";

				int ii_Pocet = 0;
				double dd_Mnozstvi = 0;
				String sz_KontCislo = "";
				double dbl_SklCena = 0;
                int nTypDokl = 0;
                int nTypHl = 0;
                int nTypDokl2 = 0;
                int nTypHl2 = 0;
                int nPozice = 0;


				// Uloz SeriovyKod
				eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(
					m_nIDUser, m_nIDBht, m_nIDTask, 
					"", 0,0, "", "", "", "",0,
					7,
					7,
					nIDCteckaPrijemKont,
					ScanCode,
					0,
					ref sz_Len,
					ref sz_Ean,
					ref sz_Popis,
					ref sz_Karta,
					ref ii_Pocet,
					ref sz_Misto_out,
					ref dd_Mnozstvi,
					ref sz_KontCislo,
					ref dbl_SklCena,
					ref nTypHl,
					ref nTypDokl,
					ref nTypDokl2,
					ref ii_Error);
				// On success the service's sz_Len is shown and the count increases; on failure the
				// text for the code comes from CisChyba.
				if (ii_Error != 0)
				{
					MessageBox.Show(m_cisChyba.GetErrText(ii_Error));
				}
				else
				{
					lblInfo.Text = sz_Len;
					m_nScanPocetKusu++;
				}
			}
			catch(Exception e_r)
			{
				MessageBox.Show("Zachycena chyba: " + e_r.Message, "!!! tmrRead_Tick !!!");
			}
			finally
			{
                _scanner.EnableBar();
			}
		}

		private void ClearForm()
		{
			lblInfo.Text = "";
			txtSerCislo.Text = "";

			txtSerCislo.Focus();
		}

		/// <summary>
		/// The class allows ASCII letters, digits, underscore, backslash, plus, minus, space, dot,
		/// slash, percent, parentheses and comma. IsMatch is true if any one character matches, so
		/// a single-character argument tests exactly that character. Accented letters such as "č"
		/// do not match.
		/// </summary>
		public static bool JeCislo(string szRetezec)
		{
			Regex chceckCislo = new Regex(@"[a-zA-Z_0-9\\+\-\ \.\/\%\(\)\,]");
			return chceckCislo.IsMatch(szRetezec);
		}
        #endregion

        #region Buttons

		private void butOK_Click(object sender, System.EventArgs e)
		{
			if (m_bInterval == false)
			{
				int ii_Error = 999;

				String sz_Len = "";
				String sz_Ean = "";
				String sz_Popis = "";
				String sz_Karta = "";
				String sz_Misto = "";

				int ii_Pocet = 0;
				double dd_Mnozstvi = 0;
				String sz_KontCislo = "";
				double dbl_SklCena = 0;
                int nTypDokl = 0;
                int nTypHl = 0;
                int nTypDokl2 = 0;
                int nTypHl2 = 0;
				int nPozice = 0;

				// Sends txtSerCislo.Text as typed, without the character filter used for scanner
				// reads.
				eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(
					m_nIDUser, m_nIDBht, m_nIDTask, 
					"", 0,0, "", "", "", "",0,
					17,
					1,
					nIDCteckaPrijemKont,
					txtSerCislo.Text,
					0,
					ref sz_Len,
					ref sz_Ean,
					ref sz_Popis,
					ref sz_Karta,
					ref ii_Pocet,
					ref sz_Misto,
					ref dd_Mnozstvi,
					ref sz_KontCislo,
					ref dbl_SklCena,
					ref nTypHl,
					ref nTypDokl,
					ref nPozice,
					ref ii_Error);
				if (ii_Error != 0)
				{
					MessageBox.Show(m_cisChyba.GetErrText(ii_Error));
					txtSerCislo.Focus();
				}
				else
				{
					// Success sets Cancel, the same result butStorno_Click sets. A caller tells
					// the outcomes apart by other state such as nScanPocetKusu.
					DialogResult = System.Windows.Forms.DialogResult.Cancel;

				}
			}
			else
			{
				int ii_Error = 999;

				String sz_Len = "";
				String sz_Ean = "";
				String sz_Popis = "";
				String sz_Karta = "";
				String sz_Misto = "";

				int ii_Pocet = 0;
				double dd_Mnozstvi = 0;
				String sz_KontCislo = "";
				double dbl_SklCena = 0;
                int nTypDokl = 0;
                int nTypHl = 0;
                int nTypDokl2 = 0;
                int nTypHl2 = 0;
                int nPozice = 0;

				// An empty or non-numeric count becomes 0 and is refused below. Only
				// FormatException is caught, so a value outside the int range raises
				// OverflowException. A negative number such as "-3" is non-zero and is sent.
				int nPocet;
				if (txtPocet.Text == "")
					nPocet = 0;
				else
				{
					try
					{
						nPocet = Convert.ToInt32(txtPocet.Text);
					}
					catch (FormatException)
					{
						nPocet = 0;
					}
				}

				if (nPocet == 0)
				{
					MessageBox.Show("Musíte zadat interval.");
					txtPocet.Focus();
				}
				else
				{
	                // The count goes in the fifth argument, which the other calls pass as 0.
	                eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(
	                    m_nIDUser, m_nIDBht, m_nIDTask, 
						"", nPocet,0, "", "", "", "",0,
						18,
						1,
						nIDCteckaPrijemKont,
						txtSerCislo.Text,
						0,
						ref sz_Len,
						ref sz_Ean,
						ref sz_Popis,
						ref sz_Karta,
						ref ii_Pocet,
						ref sz_Misto,
						ref dd_Mnozstvi,
						ref sz_KontCislo,
						ref dbl_SklCena,
						ref nTypHl,
						ref nTypDokl,
						ref nPozice,
						ref ii_Error);
					if (ii_Error != 0)
					{
						_scanner.ErrorBeep();
						MessageBox.Show(m_cisChyba.GetErrText(ii_Error));
						txtSerCislo.Focus();
					}
					else
					{
						// Convert.ToInt32 rounds half to even, so a returned 2.5 becomes 2 and 3.5
						// becomes 4.
						m_nScanPocetKusu = Convert.ToInt32(dbl_SklCena);
						DialogResult = System.Windows.Forms.DialogResult.Cancel;
					}
				}
			}
		}

		/// <summary>
		/// The only way into interval mode; the form offers no way back until it is loaded again.
		/// </summary>
		private void btnInterval_Click(object sender, System.EventArgs e)
		{
			txtPocet.Enabled = true;
			m_bInterval = true;
			txtPocet.Focus();
		}

		/// <summary>
		/// The field is cleared and refocused whether the save succeeded or failed, so a failed
		/// code must be typed again.
		/// </summary>
		private void btnRucne_Click(object sender, System.EventArgs e)
		{
			int ii_Error = 999;

			String sz_Len = "";
			String sz_Ean = "";
			String sz_Popis = "";
			String sz_Karta = "";
			String sz_Misto = "";

			int ii_Pocet = 0;
			double dd_Mnozstvi = 0;
			String sz_KontCislo = "";
			double dbl_SklCena = 0;
            int nTypDokl = 0;
            int nTypHl = 0;
            int nTypDokl2 = 0;
            int nTypHl2 = 0;
            int nPozice = 0;

			//uloz
			eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(
				m_nIDUser, m_nIDBht, m_nIDTask, 
				"", 0,0, "", "", "", "",0,
				7,
				1,
				nIDCteckaPrijemKont,
				txtSerCislo.Text,
				0,
				ref sz_Len,
				ref sz_Ean,
				ref sz_Popis,
				ref sz_Karta,
				ref ii_Pocet,
				ref sz_Misto,
				ref dd_Mnozstvi,
				ref sz_KontCislo,
				ref dbl_SklCena,
				ref nTypHl,
				ref nTypDokl,
				ref nPozice,
				ref ii_Error);
			if (ii_Error != 0)
			{
				_scanner.ErrorBeep();
				MessageBox.Show(m_cisChyba.GetErrText(ii_Error));
			}
			else
			{
				lblInfo.Text = sz_Len;
				m_nScanPocetKusu++;
			}
			txtSerCislo.Text = "";
			txtSerCislo.Focus();
		}

		/// <summary>
		/// Clears the output string before closing so a caller reading szString_out gets an empty
		/// value after storno.
		/// </summary>
		private void butStorno_Click(object sender, System.EventArgs e)
		{
			m_szString_out = "";
			DialogResult = System.Windows.Forms.DialogResult.Cancel;
		}
		#endregion

        #region UdalostiScanneru
        private void RegisterEventScanner()
        {
            _scanner.Done += new ActionReadScannerCodeHandler(_scanner_Done);
        }

        private void UnRegisterEventScanner()
        {
            // Removing with a new delegate works because delegates compare equal by target and
            // method.
            _scanner.Done -= new ActionReadScannerCodeHandler(_scanner_Done);
        }

        #endregion

        /// <summary>
        /// The bar is disabled before the handler is removed. No read can arrive while the handler
        /// is gone and the bar is still on.
        /// </summary>
        private void FrmPrijSerCislo_Big_Closed(object sender, EventArgs e)
        {
            if (_scanner.IsOpenBar() == true) _scanner.DisableBar();
            UnRegisterEventScanner();
        }

    }
}
