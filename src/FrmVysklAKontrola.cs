/*
 * Takes a document number read by the barcode scanner, sends it to the EAN web service, and opens
 * one of three follow-up dialogs depending on a value the service returns. The caller sets the
 * user, terminal, service and address properties before showing the form, because Load uses them
 * to configure both web service clients and to run a version check. The scanner's Done handler is
 * attached in the constructor. It is detached while a child dialog is open, since that dialog
 * receives the same scanner instance, and attached again afterwards. The list button is a second
 * way in: the user picks a document from a server list, and the same lookup and dispatch follow.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Reflection;
using NERO.WindowsCE.Interop;
using CallWebServicesProject;
using Scanner.InterfaceDevice;

namespace TalteFen
{
	public class FrmVysklAKontrola : System.Windows.Forms.Form
	{
		/// <summary>
		/// Last scanned or chosen document number. SendKod, the list lookups and every child dialog
		/// (as szDoklad) all read it. It starts as "" from the constructor.
		/// </summary>
		private string m_szCodeScanner;
		private string m_szHeslo;
		private string m_szUser;
		private int m_nIDUser;
		private int m_nIDBht;
		/// <summary>
		/// Task id sent on every lookup. It is 0 unless the caller sets nIDTask or the user picks a
		/// document from the list. After a pick it keeps that value for later scans too.
		/// </summary>
		private int m_nIDTask;
		private int m_nTyp;
		private string m_szSluzba; 
		private string m_szIPAdresa;
		/// <summary>
		/// Turns the nErr codes returned by the web service into message text for the user.
		/// </summary>
		private DevTerminal.Library.CisChyba m_cisChyba;
		private DevTerminal.Library.ValidVersion m_ValidVersion;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtDoklad;
		private System.Windows.Forms.Button btnKonec;
		private System.Windows.Forms.Button btnSeznamHD;

		private IScanner _scanner;

		/// <summary>
		/// DataSet returned by the most recent successful lookup. Only the pallet dialog receives
		/// it.
		/// </summary>
		private DataSet _dsBaleni;
		private System.Globalization.CultureInfo m_cultureInfo;

		/// <summary>
		/// Load reads szSluzba and szIPAdresa, so they must be assigned before the form is shown.
		/// The remaining values are only passed on to child dialogs and to service calls.
		/// </summary>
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
		public DevTerminal.Library.CisChyba cisChyba
		{
			get
			{
				return m_cisChyba;
			}
		}
		public System.Globalization.CultureInfo CultureInfo
		{
			get { return m_cultureInfo; }
			set { m_cultureInfo = value; }
		}

		/// <summary>
		/// Both clients are configured in Load. The child dialogs receive these same instances
		/// rather than creating their own.
		/// </summary>
		TerminalWebService terminalWS = new TerminalWebService();
        EANKusWebService eanKusWS = new EANKusWebService();

		/// <summary>
		/// The order matters: controls are built first, then the scanner is created and registered
		/// at device level, and only then is _scanner_Done attached. The bar itself stays disabled
		/// until Load passes the version check.
		/// </summary>
		public FrmVysklAKontrola()
		{
			//
			// Required for Windows Form Designer support
			//
			m_nIDTask = 0;
            m_szCodeScanner = "";
			m_cisChyba= new DevTerminal.Library.CisChyba();

			InitializeComponent();
            _scanner = Scanner.InterfaceDevice.Scanner.CreateScanner();
            _scanner.RegisteredEventScanner();
            RegisterEventScanner();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
            this.btnKonec = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.txtDoklad = new System.Windows.Forms.TextBox();
            this.btnSeznamHD = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnKonec
            // 
            this.btnKonec.Location = new System.Drawing.Point(150, 244);
            this.btnKonec.Name = "btnKonec";
            this.btnKonec.Size = new System.Drawing.Size(84, 28);
            this.btnKonec.TabIndex = 2;
            this.btnKonec.Text = "Konec";
            this.btnKonec.Click += new System.EventHandler(this.btnKonec_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(3, 65);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 16);
            this.label1.Text = "Číslo dokladu";
            // 
            // txtDoklad
            // 
            this.txtDoklad.AcceptsTab = true;
            this.txtDoklad.Location = new System.Drawing.Point(3, 84);
            this.txtDoklad.Name = "txtDoklad";
            this.txtDoklad.ReadOnly = true;
            this.txtDoklad.Size = new System.Drawing.Size(231, 23);
            this.txtDoklad.TabIndex = 1;
            this.txtDoklad.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // btnSeznamHD
            // 
            this.btnSeznamHD.Location = new System.Drawing.Point(3, 244);
            this.btnSeznamHD.Name = "btnSeznamHD";
            this.btnSeznamHD.Size = new System.Drawing.Size(111, 28);
            this.btnSeznamHD.TabIndex = 3;
            this.btnSeznamHD.Text = "Seznam dokladů";
            this.btnSeznamHD.Click += new System.EventHandler(this.btnSeznamHD_Click);
            // 
            // FrmVysklAKontrola
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(238, 296);
            this.ControlBox = false;
            this.Controls.Add(this.btnSeznamHD);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtDoklad);
            this.Controls.Add(this.btnKonec);
            this.Name = "FrmVysklAKontrola";
            this.Text = "Vyskladnění";
            this.Load += new System.EventHandler(this.FrmVysklAKontrola_Load);
            this.Closed += new System.EventHandler(this.FrmVysklAKontrola_Closed);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FrmVysklAKontrola_KeyPress);
            this.ResumeLayout(false);

		}

        #endregion

		private void btnKonec_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult on a modally shown form closes it, so this is how the form ends
			// with OK.
			this.DialogResult = DialogResult.OK;
		}
		private void but_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			char cKey = e.KeyChar;
			// Backspace (char 8) is ignored and never reaches SetKey.
			if (cKey == (char)8) { return; }
			//trap ENTER Return Key
			if (cKey == 13 && sender.GetType() == typeof(Button))
			{
				Button b = (Button)sender;
				// Enter pressed on btnKonec is turned into '0', so SetKey treats it like the Konec
				// shortcut.
				if (b == btnKonec) cKey = '0';
			}
			else
			{
				// Every key pressed in a text box returns here without reaching SetKey. Enter in
				// txtDoklad is also marked handled, so focus stays in the field.
				if (sender.GetType() == typeof(TextBox))
				{
					if (cKey == 13)
					{
						TextBox txt = (TextBox)sender;
						if (txt == txtDoklad)
						{
							e.Handled = true;
							txtDoklad.Focus();
						}
					}
					return;
				}
			}
			//invoke code
			SetKey(cKey, e);
		}

		/// <summary>
		/// Only '0' has an action: it focuses Konec and closes the form with OK. Any other
		/// character leaves e untouched.
		/// </summary>
		public void SetKey(char cText, KeyPressEventArgs e)
		{
			switch (cText)
			{
				case '0':
					btnKonec.Focus();
					btnKonec_Click(btnKonec, e);
					e.Handled = true;
					break;
			}
		}
		private void frm_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Passes every key straight through, so a '0' typed anywhere it is wired would close
			// the form.
			char cKey = e.KeyChar;
			SetKey(cKey, e);
		}
		private void FrmVysklAKontrola_Load(object sender, System.EventArgs e)
		{
			try
			{
				NastavVelikostFormulare();

				// webova sluzba
                terminalWS.IPAdress = this.m_szIPAdresa;
                terminalWS.ServiceName = this.m_szSluzba;
                // Both clients must be initialised before ValidVersion is built, because it
                // receives terminalWS and calls the service through it.
                terminalWS.InitializeWebService();

                eanKusWS.IPAdress = m_szIPAdresa;
                eanKusWS.ServiceName = m_szSluzba;
                eanKusWS.InitializeWebService();

				// verze kontrola
                m_ValidVersion = new DevTerminal.Library.ValidVersion(terminalWS);
				Assembly assemblyToCheck = Assembly.GetExecutingAssembly();
				int nStatus = m_ValidVersion.CheckVersion(assemblyToCheck);

                // Only statuses 0 and 3 let the form continue. Any other value closes it with
                // Cancel before the scanner bar is ever enabled.
                if (nStatus != 0 && nStatus != 3)
                {
                    this.DialogResult = DialogResult.Cancel;
                    this.Close();
                    return;
                }

				txtDoklad.Focus();
                // Reached only after a successful version check, so scans cannot arrive before the
                // web services are ready.
                _scanner.EnableBar();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				DialogResult res;
				MessageBoxButtons btns = MessageBoxButtons.OK;
				// Any exception during setup, including a failed connection, shows the raw message
				// and then the connection error before closing the form.
				res = MessageBox.Show("Nelze otevřít dialog, protože není signál!!", "CHYBA SPOJENÍ", btns, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
				this.Close();
			}
		}
		private void NastavVelikostFormulare()
		{
			// zobrazit cely screen - nahore se zobrazi pasek - ne jako Maximized
			FullScreen.StartFullScreen(this);
			// zmenseni samotne plochy aplikace o tuto lisu
			Size sz = new Size(this.Size.Width, this.Size.Height - 20);
			// For example, a full-screen height of 320 becomes 300, leaving room for the strip
			// shown at the top.
			this.Size = sz;
		}
		private void _scanner_Done(object sender, ActionReadScannerCodeEventArgs e)
		{
			try
			{
				// The bar stays disabled for the whole of SendKod, including any child dialog it
				// opens. The finally block turns it back on even if SendKod throws.
				_scanner.DisableBar();
				SendKod(e.ScannerCode);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Zachycena chyba: " + ex.Message, "!!! scanner_OnDone !!!");
			}
			finally
			{
				_scanner.EnableBar();
			}
		}
		/// <summary>
		/// Opens pallet entry with the task id returned by the lookup rather than m_nIDTask, and
		/// passes along the lookup's DataSet.
		/// </summary>
		private void CallZadejPaletu(int nIDTaskOut)
		{
			FrmPaleta frmPaleta;
			DialogResult dlgRes;
			try
			{
				// Detached so that scans made in the child dialog, which shares this scanner, are
				// not also handled here.
				UnRegisterEventScanner();
                frmPaleta = new FrmPaleta(_scanner, eanKusWS, terminalWS);
                frmPaleta.szUser = this.szUser;
                frmPaleta.szSluzba = this.szSluzba;
                frmPaleta.szHeslo = this.szHeslo;
                frmPaleta.szIPAdresa = this.szIPAdresa;
                frmPaleta.nIDUser = this.nIDUser;
                frmPaleta.nTyp = this.nTyp;
                frmPaleta.nIDBht = this.nIDBht;
                frmPaleta.nIDTask = nIDTaskOut;
                frmPaleta.szInfo = "";
                frmPaleta.szDoklad = m_szCodeScanner;
				frmPaleta.DsBaleni = _dsBaleni;
				dlgRes = frmPaleta.ShowDialog ();
                // Both OK and Cancel from the child close this form with OK. Any other result
                // leaves it open for the next document.
                if (dlgRes == DialogResult.OK || dlgRes == DialogResult.Cancel)
				{
					DialogResult = DialogResult.OK;
				}
				// Runs after the dialog whatever its result. If an exception is thrown earlier in
				// the try block, this line is skipped.
				RegisterEventScanner();

			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				MessageBoxButtons btns = MessageBoxButtons.OK;
				dlgRes = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", btns, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);

			}
		}
        /// <summary>
        /// Opens the full dispatch dialog for the current document and the current m_nIDTask, with
        /// an empty szBox_IN.
        /// </summary>
        private void CallKompletVyskl()
        {
            FrmVyskladneniKomplet frmKompletVyskl;
            DialogResult dlgRes;
            try
            {
                UnRegisterEventScanner();
                frmKompletVyskl = new FrmVyskladneniKomplet(_scanner, eanKusWS);
                frmKompletVyskl.szUser = this.szUser;
                frmKompletVyskl.szSluzba = this.szSluzba;
                frmKompletVyskl.szHeslo = this.szHeslo;
                frmKompletVyskl.szIPAdresa = this.szIPAdresa;
                frmKompletVyskl.nIDUser = this.nIDUser;
                frmKompletVyskl.nTyp = this.nTyp;
                frmKompletVyskl.nIDBht = this.nIDBht;
                frmKompletVyskl.nIDTask = this.nIDTask;
                frmKompletVyskl.szInfo = "";
                frmKompletVyskl.szDoklad = m_szCodeScanner;
                frmKompletVyskl.szBox_IN = string.Empty;
				dlgRes = frmKompletVyskl.ShowDialog ();

                // Here the handler is attached again only when the child returns OK or Cancel, and
                // in that case this form also closes with OK.
                if (dlgRes == DialogResult.OK || dlgRes == DialogResult.Cancel)
                {
                    RegisterEventScanner();
                    this.DialogResult = DialogResult.OK;
                }


            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                MessageBoxButtons btns = MessageBoxButtons.OK;
                dlgRes = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", btns, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);

            }

        }

        /// <summary>
        /// Same flow as CallKompletVyskl, but using the DRAVARIO dispatch dialog with identical
        /// inputs.
        /// </summary>
        private void CallKompletVysklDRAVARIO()
        {
            FrmVyskladneniKompletDRAVARIO frmKompletVysklDRAVARIO;
            DialogResult dlgRes;
            try
            {
                UnRegisterEventScanner();
                frmKompletVysklDRAVARIO = new FrmVyskladneniKompletDRAVARIO(_scanner, eanKusWS);
                frmKompletVysklDRAVARIO.szUser = this.szUser;
                frmKompletVysklDRAVARIO.szSluzba = this.szSluzba;
                frmKompletVysklDRAVARIO.szHeslo = this.szHeslo;
                frmKompletVysklDRAVARIO.szIPAdresa = this.szIPAdresa;
                frmKompletVysklDRAVARIO.nIDUser = this.nIDUser;
                frmKompletVysklDRAVARIO.nTyp = this.nTyp;
                frmKompletVysklDRAVARIO.nIDBht = this.nIDBht;
                frmKompletVysklDRAVARIO.nIDTask = this.nIDTask;
                frmKompletVysklDRAVARIO.szInfo = "";
                frmKompletVysklDRAVARIO.szDoklad = m_szCodeScanner;
                frmKompletVysklDRAVARIO.szBox_IN = string.Empty;
				dlgRes = frmKompletVysklDRAVARIO.ShowDialog ();

                if (dlgRes == DialogResult.OK || dlgRes == DialogResult.Cancel)
                {
                    RegisterEventScanner();
                    this.DialogResult = DialogResult.OK;
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                MessageBoxButtons btns = MessageBoxButtons.OK;
                dlgRes = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", btns, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            }
        }

        private void ClearForm()
		{
			txtDoklad.Text = "";
		}

		private void RegisterEventScanner()
		{
			// Each call adds one more subscription, so callers keep it balanced with
			// UnRegisterEventScanner to avoid handling one scan twice.
			_scanner.Done += new ActionReadScannerCodeHandler(_scanner_Done);
		}
		private void UnRegisterEventScanner()
		{
			// Removing a new delegate instance works because delegates compare equal when they
			// have the same target and method.
			_scanner.Done -= new ActionReadScannerCodeHandler(_scanner_Done);
		}

        private void FrmVysklAKontrola_Closed(object sender, EventArgs e)
        {
            // Stops the bar and the device-level registration before detaching the form's own
            // handler.
            _scanner.DisableBar();
            _scanner.UnRegisteredEventScanner();
            UnRegisterEventScanner();
        }

		private void FrmVysklAKontrola_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			char cKey = e.KeyChar;
			// Acts only when the sender is txtDoklad itself and the key is Enter, sending the
			// field's current text as the code.
			if (sender.GetType() == typeof(TextBox) && cKey == 13)
			{
				TextBox txt = (TextBox)sender;
				if (txt == txtDoklad)
				{
					e.Handled = true;
					SendKod(txtDoklad.Text);
				}
			}
		}

		private void SendKod(string kod)
		{
            // The code is stored even when the field is not focused. In that case no lookup
            // happens and nothing else changes.
            m_szCodeScanner = kod;
            if (txtDoklad.Focused)
            {
                // Starts at 999 so that, if the service never sets it, the result still counts as
                // an error.
                int nErr = 999;

                string szInfo = "";
                string szSaveText = "";
                string szJmeno = "";
                string szZdroj = "";
                string szVarSym = "";
                string szPozn = "";
                string szRada = "";

				double nPocetMJ = 0;

				int nIDUserCountAssing = 0;

                int nIDTaskOut = 0;

				// Mode argument 4 requests the document lookup. The returned DataSet replaces
				// _dsBaleni even when nErr reports an error.
				_dsBaleni = eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(this.nIDUser, this.nIDBht, this.m_nIDTask, "", 0,
								this.m_szCodeScanner,0,4,1, ref szInfo, ref nIDUserCountAssing,
								ref szZdroj, ref szRada, ref szVarSym, ref szJmeno, ref szPozn, ref szSaveText, ref nPocetMJ, ref nIDTaskOut, ref nErr);

                // On error the user hears a beep, sees the code's text, and the field is cleared
                // and refocused for a new scan.
                if (nErr != 0)
                {
                    _scanner.ErrorBeep();
                    MessageBox.Show(cisChyba.GetErrText(nErr));
                    ClearForm();
                    txtDoklad.Focus();
                }
                else
                {
					// Shows the accepted code in the field before dispatching to the dialog chosen
					// below.
					this.txtDoklad.Text = this.m_szCodeScanner;
                    txtDoklad.Focus();
					// The service's nIDUserCountAssing picks the next screen: 50 opens full
					// dispatch, 51 the DRAVARIO variant, any other value pallet entry.
					if (nIDUserCountAssing == 50)
					{
						CallKompletVyskl();
					}
					else 
					{
						if (nIDUserCountAssing == 51)
						{
							CallKompletVysklDRAVARIO();
						}
						else
						{
							CallZadejPaletu(nIDTaskOut);
						}
					}
                }
            }


		}

        /// <summary>
        /// Lists documents using the current m_szCodeScanner. Picking one updates the task id and
        /// the code, then repeats the lookup and the dispatch.
        /// </summary>
        private void btnSeznamHD_Click(object sender, EventArgs e)
        {
            DataSet dsSeznamHD = null;
            int nErr = 999;
            string szInfo = "";
            string szJmeno = "";
            string szZdroj = "";
            string szVarSym = "";
            string szPozn = "";
            string szRada = "";
            string szSaveText = "";

            double nPocetMJ = 0;

            int nIDUserCountAssing = 0;

            int nIDTaskOut = 0;

			try
			{
			// The same service call with 30 in place of 4, its result used as the list of
			// documents.
			dsSeznamHD = eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2 (this.nIDUser, this.nIDBht, this.m_nIDTask, 
								"", 0,m_szCodeScanner
								,0,30,1, ref szInfo, ref nIDUserCountAssing, 
								ref szZdroj, ref szRada, ref szVarSym, ref szJmeno, ref szPozn, ref szSaveText, 
								ref nPocetMJ, ref nIDTaskOut, ref nErr);

            // An error here is reported, but the method does not return, so a non-null DataSet
            // still opens the list.
            if (nErr != 0)
            {
                _scanner.ErrorBeep();
                MessageBox.Show(cisChyba.GetErrText(nErr));
                ClearForm();
                txtDoklad.Focus();
            }

			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
				// Only a thrown exception stops the method before the list is shown.
				return;
			}

            if (dsSeznamHD != null)
            {
                FrmSeznamHD frmSeznamHD = new FrmSeznamHD();
                frmSeznamHD.SeznamDH = dsSeznamHD;
                if (frmSeznamHD.ShowDialog() == DialogResult.OK)
                {
                    // The chosen id becomes m_nIDTask. It is used for this lookup and stays in
                    // place for later scans and for the dispatch dialogs.
                    this.m_nIDTask = frmSeznamHD.HromadnyDokladID;
                    this.m_szCodeScanner = frmSeznamHD.CisloFromHD;
										// The follow-up lookup runs outside the try block, so an
										// exception from it leaves this click handler uncaught.
										_dsBaleni = eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2 (this.nIDUser, this.nIDBht, this.m_nIDTask, 
																	"", 0,m_szCodeScanner
																	,0,4,1, ref szInfo, ref nIDUserCountAssing, 
																	ref szZdroj, ref szRada, ref szVarSym, ref szJmeno, ref szPozn, ref szSaveText, 
																	ref nPocetMJ, ref nIDTaskOut, ref nErr);

										if (nErr != 0)
										{
											_scanner.ErrorBeep();
											MessageBox.Show(cisChyba.GetErrText(nErr));
											ClearForm();
											txtDoklad.Focus();
										}
										else
										{
											if (nIDUserCountAssing == 50)
											{
												CallKompletVyskl();
											}
											else 
											{
												if (nIDUserCountAssing == 51)
												{
													CallKompletVysklDRAVARIO();
												}
												else
												{
													// Unlike SendKod, the pallet dialog here gets the
													// chosen task id instead of the nIDTaskOut returned
													// by the service.
													CallZadejPaletu(this.m_nIDTask);
												}
											}
										}
                }
                else
                {
                    // Cancelling the list changes no state and only puts focus back in the
                    // document field.
                    this.txtDoklad.Focus();
                }
            }
            
        }
	}
}
