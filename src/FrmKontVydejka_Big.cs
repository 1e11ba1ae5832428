/*
 * Reads a scanned dispatch-slip barcode on a Windows CE terminal, checks it through the EAN web
 * service and, on success, opens a per-item check dialog. The constructor creates the scanner and
 * subscribes its Done event. Load configures both web services from the IP address and service
 * name, so callers must set those properties before showing the form; it then checks the assembly
 * version and enables the scan bar. Each scan either shows an error or hands the returned task to
 * the child dialog, which shares this form's scanner and services. Closing the form disables the
 * bar and detaches every scanner event.
 */
using System;
using NERO.WindowsCE.Interop;
using Microsoft.WindowsCE.Forms;
using System.Reflection;
using System.Windows.Forms;
using System.Drawing;
using Scanner.InterfaceDevice;

namespace TalteFen
{
	public class FrmKontVydejka_Big : System.Windows.Forms.Form
	{
		/// <summary>
		/// Last scanned code: it is sent to the lookup and later passed to the child dialog as its
		/// document.
		/// </summary>
		private string m_szCarKod;

		private string m_szHeslo;
		private string m_szUser;
		private int m_nIDUser;
		private int m_nIDBht;
		/// <summary>
		/// Set to 0 in the constructor and never changed here, so every lookup is sent with task id
		/// 0.
		/// </summary>
		private int m_nIDTask;
		private int m_nTyp;
		private string m_szSluzba;
		private string m_szIPAdresa;
		/// <summary>
		/// Filled by reference from the lookup call, then handed to the child dialog as its
		/// dispatch-slip id.
		/// </summary>
		private int m_lIDVydejka;


		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox tbxVydejka;
		private System.Windows.Forms.Button btnStorno;

		private DevTerminal.Library.CisChyba m_cisChyba;
		private CallWebServicesProject.TerminalWebService terminalWS = new CallWebServicesProject.TerminalWebService();
		private CallWebServicesProject.EANKusWebService eanKusWS = new CallWebServicesProject.EANKusWebService();
		private IScanner _scanner;
		private DevTerminal.Library.ValidVersion m_ValidVersion;
        private System.Globalization.CultureInfo m_cultureInfo;


		#region Constructor - Destructor

		/// <summary>
		/// The scanner is created and the Done handler attached here, once per instance, but
		/// scanning is only switched on by EnableBar in Load.
		/// </summary>
		public FrmKontVydejka_Big()
		{
			m_nIDTask = 0;
			m_szCarKod = "";
			m_cisChyba = new DevTerminal.Library.CisChyba();

			InitializeComponent();

			_scanner = Scanner.InterfaceDevice.Scanner.CreateScanner();
			_scanner.RegisteredEventScanner();

			RegisterEventScanner();
		}


		protected override void Dispose( bool disposing )
		{
			#region Without Comment
			base.Dispose( disposing );
			#endregion
		}


		#region Inicializace Formu
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.tbxVydejka = new System.Windows.Forms.TextBox();
			this.btnStorno = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
			this.label1.Location = new System.Drawing.Point(52, 169);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(94, 31);
			this.label1.Text = "Výdejka";
			// 
			// tbxVydejka
			// 
			this.tbxVydejka.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
			this.tbxVydejka.Location = new System.Drawing.Point(152, 169);
			this.tbxVydejka.Name = "tbxVydejka";
			this.tbxVydejka.ReadOnly = true;
			this.tbxVydejka.Size = new System.Drawing.Size(351, 31);
			this.tbxVydejka.TabIndex = 1;
			// 
			// btnStorno
			// 
			this.btnStorno.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
			this.btnStorno.Location = new System.Drawing.Point(473, 353);
			this.btnStorno.Name = "btnStorno";
			this.btnStorno.Size = new System.Drawing.Size(149, 55);
			this.btnStorno.TabIndex = 0;
			this.btnStorno.Text = "Storno";
			this.btnStorno.Click += new System.EventHandler(this.btnStorno_Click);
			// 
			// FrmKontVydejka
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(638, 425);
			this.ControlBox = false;
			this.Controls.Add(this.btnStorno);
			this.Controls.Add(this.tbxVydejka);
			this.Controls.Add(this.label1);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmKontVydejka_Big";
			this.Text = "Kontrola na výdeji";
			this.Load += new System.EventHandler(this.FrmKontVydejka_Load);
			this.Closed += new System.EventHandler(this.FrmKontVydejka_Big_Closed);
			this.ResumeLayout(false);

		}

		#endregion


		#region Get - Let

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


		public string szHeslo
		{
			get { return m_szHeslo; }
			set { m_szHeslo = value; }
		}


		public string szIPAdresa
		{
			get { return m_szIPAdresa; }
			set { m_szIPAdresa = value; }
		}


		public DevTerminal.Library.CisChyba cisChyba
		{
			get { return m_cisChyba; }
		}

        public System.Globalization.CultureInfo CultureInfo { get => m_cultureInfo; set => m_cultureInfo = value; }
        #endregion
		#endregion


		#region Ostre Udalosti Formu
		private void FrmKontVydejka_Load(object sender, System.EventArgs e)
		{
			try
			{
				this.NastavVelikostFormulare();

				terminalWS.IPAdress = m_szIPAdresa;
				terminalWS.ServiceName = m_szSluzba;
				terminalWS.InitializeWebService();

				eanKusWS.IPAdress = m_szIPAdresa;
				eanKusWS.ServiceName = m_szSluzba;
				eanKusWS.InitializeWebService();

				m_ValidVersion = new DevTerminal.Library.ValidVersion(terminalWS);
				Assembly assembly = Assembly.GetExecutingAssembly();
				int lResult = m_ValidVersion.CheckVersion(assembly);

				// Any result other than ValidVersion or DownloadedVersion ends the form with
				// Cancel, before the scan bar is ever enabled.
				if (lResult != (int)DevTerminal.Library.eValidVersion.ValidVersion && lResult != (int)DevTerminal.Library.eValidVersion.DownloadedVersion)
				{
					this.DialogResult = DialogResult.Cancel;
					this.Close();
					return;
				}

				this.tbxVydejka.Focus();
				this._scanner.EnableBar();
			}
			catch (Exception er)
			{
				MessageBox.Show(er.Message);
				MessageBoxButtons mesBoxButt = MessageBoxButtons.OK;
				DialogResult mesRes = MessageBox.Show("Nelze otevřít dialog, protože není signál!!", "CHYBA SPOJENÍ", mesBoxButt, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
				this.Close();
			}
		}


		private void NastavVelikostFormulare()
		{
			FullScreen.StartFullScreen(this);
			// Shrinks the full-screen height by 20 pixels, for example from 480 to 460.
			Size velikost = new Size(this.Size.Width, this.Size.Height - 20);
			this.Size = velikost;
		}


		private void _scanner_Done(object sender, ActionReadScannerCodeEventArgs e)
		{
			try
			{
				// The bar stays off while the blocking service call and any child dialog run, so a
				// second scan cannot re-enter this handler; finally turns it back on.
				this._scanner.DisableBar();

				this.tbxVydejka.Text = e.ScannerCode;
				this.m_szCarKod = e.ScannerCode;
				int lResult = 999;
				string szNazev_Kontaktu_Prod = "";
				string szNazev = "";
				string szPrijemce = "";
				string szSklad = "";
				string szMisto_Send = "";
				string szMisto_EAN = "";
				int nIDTaskOut = 0;
				int nIDDoklad = 0;
				int nIDPolozkuKontSklad = 0;

				
				// The nIDTaskOut value returned here, not nIDDoklad, is what becomes the task id of
				// the per-item check form opened on success.
				eanKusWS.WebServicesEAN.BHT_Kont_Vyd3_EAN(nIDUser, nIDBht, m_nIDTask, m_szCarKod, 0, 4, 1, "", 0, "",
					ref szNazev_Kontaktu_Prod, ref szNazev, ref szPrijemce, ref szSklad, ref szMisto_EAN, ref nIDTaskOut,
					ref nIDPolozkuKontSklad, ref szMisto_Send, ref this.m_lIDVydejka, ref nIDDoklad, ref lResult);
				// A non-zero result is an error code that cisChyba turns into text; the field is
				// cleared so the next scan starts fresh.
				if (lResult != 0)
				{
					MessageBox.Show(this.cisChyba.GetErrText(lResult));
					this.ClearForm();
					this.tbxVydejka.Focus();
				}
				else
				{
					this.tbxVydejka.Text = m_szCarKod;
					this.tbxVydejka.Focus();
					this.CallVyskladneni(nIDTaskOut);
				}
			}
			catch (Exception er)
			{
				MessageBox.Show(er.Message);
				MessageBoxButtons mesBoxButt = MessageBoxButtons.OK;
				DialogResult mesRes = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", mesBoxButt, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
			}
			finally
			{
				// Because the child dialog is modal, this runs only after it has closed.
				this._scanner.EnableBar();
			}
		}


		private void CallVyskladneni(int nIDTaskOut)
		{
			try
			{
				// The child gets this same scanner instance, so without detaching, its scans would
				// also start this form's lookup.
				this.UnRegisterEventScanner();
                FrmKontVydEANHromad_Big frm = new FrmKontVydEANHromad_Big(this._scanner, this.eanKusWS, this.terminalWS);
				frm.szUser = this.szUser;
				frm.szSluzba = this.szSluzba;
				frm.szHeslo = this.szHeslo;
				frm.nIDUser = this.nIDUser;
				frm.nTyp = this.nTyp;
				frm.nIDBht = this.nIDBht;
				frm.nIDTask = nIDTaskOut;
				frm.szInfo = "";
				frm.szDoklad = this.m_szCarKod;
				frm.nIDVydejka = this.m_lIDVydejka;

				DialogResult DResul = frm.ShowDialog();
				// Reattached both here and in the catch block, so the handler is active again
				// whether or not the dialog opened.
				this.RegisterEventScanner();
				// Either OK or Cancel from the child sets this modal form's result to OK, which
				// closes it; any other result keeps it open for another scan.
				if (DResul == DialogResult.OK || DResul == DialogResult.Cancel)
				{
					this.DialogResult = DialogResult.OK;
				}
			}
			catch (Exception er)
			{
				this.RegisterEventScanner();
				MessageBox.Show(er.Message);
				MessageBoxButtons mesBoxButt = MessageBoxButtons.OK;
				DialogResult mesRes = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", mesBoxButt, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
			}
		}


		private void ClearForm()
		{
			this.tbxVydejka.Text = "";
			this.tbxVydejka.Focus();
		}

		private void btnStorno_Click(object sender, System.EventArgs e)
		{
			// Storno returns OK, the same result as a finished check, so the caller cannot tell
			// the two apart.
			DialogResult = DialogResult.OK;
		}

		#endregion


		#region Event Scanneru
		private void RegisterEventScanner()
		{
			// Each call adds another subscription, so Register and UnRegister must stay paired or
			// one scan would run the handler twice.
			this._scanner.Done += new ActionReadScannerCodeHandler(this._scanner_Done);
		}


		private void UnRegisterEventScanner()
		{
			// Removal works with a new delegate because delegates with the same target and method
			// compare equal.
			this._scanner.Done -= new ActionReadScannerCodeHandler(this._scanner_Done);
		}
		#endregion

        private void FrmKontVydejka_Big_Closed(object sender, EventArgs e)
        {
            //Zrusit sken a zavrit eventy
            _scanner.DisableBar();
            // Detaches the device-level events first, then this form's Done handler.
            _scanner.UnRegisteredEventScanner();
            UnRegisterEventScanner();
        }
    }
}
