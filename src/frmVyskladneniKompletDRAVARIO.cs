/*
 * Runs a handheld-terminal screen that steps through a document's lines of goods, each with a
 * position, pallet, item code, counted quantity and total, and makes every server request through
 * the single web method BHT_Vyskl3_EAN_V2 with different argument combinations. ReadVysklad loads
 * the current line into the controls and keeps the ids and total (m_nIDLoto, _CteckaVydejID,
 * m_fMaxPocet) that later calls send back. Scans arrive through the scanner's Done event into
 * SendKod, which acts on whichever field has focus: a matching pallet scan must come first, then
 * each item code is looked up and its quantity added until the line total is reached, which loads
 * the next line. Buttons open FormInfo or FrmJinaPaletaNew dialogs, and butUlozit or butPrerusit
 * end the modal form through DialogResult. The scanner handler is registered at Load, removed on
 * Closed, and also removed while the btnJinaPaleta dialog is open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using NERO.WindowsCE.Interop;
using DevTerminal.Library;
using CallWebServicesProject;
using System.Globalization;
using Scanner.InterfaceDevice;
using System.Text.RegularExpressions;

namespace TalteFen
{
	public class FrmVyskladneniKompletDRAVARIO : Form
	{
		/// <summary>
		/// Sent as the sixth argument by ReadVysklad, butPrerusit_Click and butUlozit_Click; the
		/// caller sets it through szDoklad.
		/// </summary>
		private string m_szDoklad;
		/// <summary>
		/// Total quantity for the current line, filled by reference in ReadVysklad and shown in
		/// txtPocetCelkem; but_KeyPress and butNeni_Click use it as the upper bound for a typed
		/// count.
		/// </summary>
		private double m_fMaxPocet;
		/// <summary>
		/// Filled by reference in ReadVysklad and reset to 0 in Load before the first read; passed
		/// to the pallet dialog and to the list, position, missing-stock and save calls.
		/// </summary>
		private int m_nIDLoto;
		private string m_szHeslo;
		private string m_szUser;
		private int m_nIDUser;
		private int m_nIDBht;
		private int m_nIDTask;
		private int m_nTyp;
		private string m_szSluzba;
		private string m_szIPAdresa;
		private string m_szInfo;
		private string m_szBox_IN;
		private string m_szCodeScanner;
		private string m_szStartPozice;
		/// <summary>
		/// Copied from the nIDPreno value returned by ReadVysklad, and sent back with pallet scans,
		/// item scans, count saves and the interrupt call for the same line.
		/// </summary>
		private int _CteckaVydejID;
		/// <summary>
		/// True only after ReadVysklad gets error code 50; a matching pallet scan then ends with a
		/// server call and a reload instead of enabling item scans.
		/// </summary>
		private bool _ScanOnlyPalette;
		private DataSet _dsParametry;
		/// <summary>
		/// Gate for item entry: a matching pallet scan sets it, and every ReadVysklad call clears
		/// it, so each newly loaded line needs its pallet scanned again.
		/// </summary>
		private bool m_bIsReadingBox = false;

		private CisChyba m_cisChyba;
		public DataSet m_dsCisSkoda;
		public struCisSkoda[] dataStoreCisSkoda;
		private string m_szEANZbozi;
		private EANKusWebService eanKusWS;

		private IScanner _scanner;
		private Button btnJinaPozice;
		private Label lblInfo2;
		private Button btnJinaPaleta;
		private Label label8;
		private Label label1;
		private Label lblInfo;
		private Label label6;
		private Label label4;
		private TextBox txtPozice;
		private TextBox txtPaleta;
		private TextBox txtNazev;
		private TextBox txtZbozi;
		private TextBox txtPocet;
		private Button butUlozit;
		private Button butZbyva;
		private Button butNeni;
		private Button butPrerusit;
		private TextBox txtJednotka;
		private TextBox txtPocetCelkem;
		private Label label2;

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// The scanner and the service wrapper are only stored here; the server is not contacted
		/// until Load, so the caller can still set the properties below after construction.
		/// </summary>
		public FrmVyskladneniKompletDRAVARIO(IScanner scanner, EANKusWebService eanKusWebService)
		{
			this._scanner = scanner;
			this.eanKusWS = eanKusWebService;

			m_nIDTask = 0;

			m_szDoklad = "";
			m_cisChyba = new CisChyba();

			m_szEANZbozi = "";
			m_szStartPozice = "";

			InitializeComponent();
		}

		/// <summary>
		/// These accessors must be filled before the form is shown, because Load at once calls
		/// ReadVysklad with the user, terminal, task, document and box values.
		/// </summary>
		public string szBox_IN
		{
			get { return m_szBox_IN; }
			set { m_szBox_IN = value; }
		}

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

		public Int32 nIDUser
		{
			get { return m_nIDUser; }
			set { m_nIDUser = value; }
		}

		public Int32 nIDBht
		{
			get { return m_nIDBht; }
			set { m_nIDBht = value; }
		}

		public Int32 nTyp
		{
			get { return m_nTyp; }
			set { m_nTyp = value; }
		}

		public string szIPAdresa
		{
			get { return m_szIPAdresa; }
			set { m_szIPAdresa = value; }
		}

		public string szHeslo
		{
			get { return m_szHeslo; }
			set { m_szHeslo = value; }
		}

		public Int32 nIDTask
		{
			get { return m_nIDTask; }
			set { m_nIDTask = value; }
		}

		public CisChyba cisChyba
		{
			get { return m_cisChyba; }
		}

		public string szInfo
		{
			get { return m_szInfo; }
			set { m_szInfo = value; }
		}

		public string szDoklad
		{
			get { return m_szDoklad; }
			set { m_szDoklad = value; }
		}

		public string szStartPozice
		{
			get { return m_szStartPozice; }
			set { m_szStartPozice = value; }
		}

		public CultureInfo CultureInfo { get => m_cultureInfo; set => m_cultureInfo = value; }

		private CultureInfo m_cultureInfo;

		/// <summary>
		/// Registers the scan handler before the first read and enables the scanner bar only after
		/// the form holds data, so a scan cannot reach SendKod with empty fields.
		/// </summary>
		private void FrmVyskladneniKompletDRAVARIO_Load(object sender, EventArgs e)
		{
			NastavVelikostFormulare();
			RegisterEventScanner();
			m_nIDLoto = 0;
			m_szEANZbozi = "";
			ReadVysklad();

			_scanner.EnableBar();
		}

		/// <summary>
		/// Takes the full-screen size and then shrinks the height by 20 pixels, for example from
		/// 320 to 300.
		/// </summary>
		private void NastavVelikostFormulare()
		{
			FullScreen.StartFullScreen(this);

			Size velikost = new Size(this.Size.Width, this.Size.Height - 20);
			this.Size = velikost;
		}

		/// <summary>
		/// Asks the server for the line to work on and branches on the returned error code: 0 and
		/// 50 fill the form, 97 and 105 can end the dialog, and any other code beeps, shows the
		/// error text and clears the fields.
		/// </summary>
		private void ReadVysklad()
		{
			int nIDChyba = 0;

			MessageBoxButtons messButton = MessageBoxButtons.OK;

			string szInfo = null;
			string szPaleta = null;
			string szPozice = null;
			string szZbozi = null;
			string szText = null;
			string szCislo = null;
			string szJednotka = null;
			int nIDPreno = 0;

			try
			{
				txtPocet.ReadOnly = false;
				m_bIsReadingBox = false;
				// The fourth argument is m_szStartPozice, which stays empty until
				// btnJinaPozice_Click sets it, and m_nIDLoto and m_fMaxPocet are written straight
				// into the fields.
				eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(m_nIDUser, m_nIDBht, m_nIDTask, m_szStartPozice, 0, m_szDoklad, 0, 3, 1, ref szInfo, ref m_nIDLoto, ref szPaleta,
					ref szPozice, ref szZbozi, ref szText, ref szCislo, ref szJednotka, ref m_fMaxPocet, ref nIDPreno, ref nIDChyba);
				if (nIDChyba == 0)
				{
					lblInfo.Text = szInfo;
					lblInfo2.Text = "Paleta: " + m_szBox_IN;
					txtPaleta.Text = szPaleta;
					txtPozice.Text = szPozice;
					txtZbozi.Text = szZbozi;
					txtNazev.Text = szText;

					string jednotky = string.Empty;
					// szJednotka carries a unit and a count split by '|': for "ks|5" IndexOf gives
					// 2, Substring(2, 2) is "|5" and becomes "5" for txtPocet, while Substring(0,
					// 2) gives "ks" for txtJednotka.
					if (!string.IsNullOrEmpty(szJednotka))
					{
						string szPocetScan = szJednotka.Substring(szJednotka.IndexOf("|", 0), szJednotka.Length - szJednotka.IndexOf("|", 0));
						szPocetScan = szPocetScan.Replace("|", "");
						jednotky = szJednotka.Substring(0, szJednotka.Length - szJednotka.IndexOf("|", 0));

						txtPocet.Text = szPocetScan;
					}

					txtPocetCelkem.Text = m_fMaxPocet.ToString();
					txtJednotka.Text = jednotky;
					_CteckaVydejID = nIDPreno;

					_ScanOnlyPalette = false;
				}
				else if (nIDChyba == 97)
				{
					// Code 97 shows its text, clears the fields and sets DialogResult to OK, which
					// closes the modal form.
					_scanner.ErrorBeep();
					MessageBox.Show(m_cisChyba.GetErrText(nIDChyba));
					ClearForm();

					DialogResult = DialogResult.OK;
				}
				else if (nIDChyba == 105)
				{
					// Code 105 asks a yes/no question with No as the default; on Yes the call is
					// repeated with 24 as the eighth argument and ReadVysklad runs again on
					// success, while on No the form is cleared and closed with Cancel.
					MessageBoxButtons button = MessageBoxButtons.YesNo;
					if (MessageBox.Show("Chcete převzít poslední položku pro vyskladnění?", "Uložit", button, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
					{
						eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(m_nIDUser, m_nIDBht, m_nIDTask, m_szStartPozice, 0, m_szDoklad, 0, 24, 1, ref szInfo, ref m_nIDLoto, ref szPaleta,
							ref szPozice, ref szZbozi, ref szText, ref szCislo, ref szJednotka, ref m_fMaxPocet, ref nIDPreno, ref nIDChyba);
						if (nIDChyba != 0)
						{
							_scanner.ErrorBeep();
							MessageBox.Show(m_cisChyba.GetErrText(nIDChyba));
							ClearForm();
						}
						else
							ReadVysklad();
					}
					else
					{
						ClearForm();

						DialogResult = DialogResult.Cancel;
					}
				}
				else if (nIDChyba == 50)
				{
					// Code 50 fills the controls in the same way as success, but without the
					// empty-text check on szJednotka, and marks the line as pallet-only.
					lblInfo.Text = szInfo;
					lblInfo2.Text = "Paleta: " + m_szBox_IN;
					txtPaleta.Text = szPaleta;
					txtPozice.Text = szPozice;
					txtZbozi.Text = szZbozi;
					txtNazev.Text = szText;

					string szPocetScan = szJednotka.Substring(szJednotka.IndexOf("|", 0), szJednotka.Length - szJednotka.IndexOf("|", 0));
					szPocetScan = szPocetScan.Replace("|", "");
					string jednotky = szJednotka.Substring(0, szJednotka.Length - szJednotka.IndexOf("|", 0));

					txtPocet.Text = szPocetScan;
					txtPocetCelkem.Text = m_fMaxPocet.ToString();
					txtJednotka.Text = jednotky;
					_CteckaVydejID = nIDPreno;

					_ScanOnlyPalette = true;
				}
				else
				{
					// For any other code the fields are cleared but the dialog stays open.
					_scanner.ErrorBeep();
					MessageBox.Show(m_cisChyba.GetErrText(nIDChyba));
					ClearForm();
				}
				// Focus goes back to the pallet field on every path, so the next scan is read as a
				// pallet code.
				txtPaleta.Focus();
			}
			catch (Exception ex)
			{
				// Shows the exception text and then a fixed message box; the form keeps whatever
				// it showed before.
				MessageBox.Show(ex.Message);
				MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", messButton, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
			}
		}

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
		/// Turns the scanner bar off while SendKod runs, so a second scan cannot arrive in the
		/// middle, and turns it back on in finally even when SendKod throws.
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
				MessageBox.Show("Zachycena chyba: " + ex.Message, "!!! scanner_OnDone !!!");
			}
			finally
			{
				_scanner.EnableBar();
			}
		}

		/// <summary>
		/// Acts on the scanned or typed code according to which text box has focus; when neither
		/// the pallet field nor the item field has focus, the code is stored in m_szCodeScanner and
		/// nothing else happens.
		/// </summary>
		private void SendKod(string kod)
		{
			string szHodnotaJednotky = null;
			int nIDPreno = 0;
			string szPaleta = null;
			Int32 nIDLoto = 0, nIDChyba = 0;
			string szPozice = null, szZbozi = null, szText = null, szCislo = null, szJednotka = null;
			double fPocetKusu = 0;

			m_szCodeScanner = kod;

			bool enableFocusTxtZbozi = false;

			if (txtPaleta.Focused)
			{
				// The scan must equal the pallet number that ReadVysklad displayed, compared as an
				// exact string.
				if (txtPaleta.Text == m_szCodeScanner)
				{
					// Pallet-only line: the call with 26 as the eighth argument sends the current
					// box and the line id, and a successful reply loads the next line.
					if (_ScanOnlyPalette)
					{
						eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(m_nIDUser, m_nIDBht, m_nIDTask, m_szBox_IN, _CteckaVydejID, m_szCodeScanner, 0, 26, 1,
							ref szHodnotaJednotky, ref nIDLoto, ref szPaleta, ref szPozice, ref szZbozi, ref szText, ref szCislo, ref szJednotka, ref fPocetKusu,
							ref nIDPreno, ref nIDChyba);
						if (nIDChyba != 0)
						{
							_scanner.ErrorBeep();
							MessageBox.Show(m_cisChyba.GetErrText(nIDChyba));
							txtZbozi.Focus();
						}
						else
						{
							m_bIsReadingBox = false;
							enableFocusTxtZbozi = false;
							ReadVysklad();
						}
					}
					else
					{
						// A normal line now accepts item scans, and focus moves to txtZbozi at the
						// end of the method.
						m_bIsReadingBox = true;
						enableFocusTxtZbozi = true;
					}
				}
				else
				{
					// Refresh repaints the form before the modal message box appears.
					_scanner.ErrorBeep();
					this.Refresh();
					MessageBox.Show("Špatné číslo palety!");
					txtPaleta.Focus();
				}
			}
			else if (txtZbozi.Focused)
			{
				// An item scan arriving before a matching pallet scan is rejected.
				if (!m_bIsReadingBox)
				{
					_scanner.ErrorBeep();
					MessageBox.Show("Musíte nejdříve naskenovat paletu!");
					txtPaleta.Focus();
				}
				else
				{
					// Rejects an item scan once the count has reached the total; with count "10"
					// and total "10" the scan is refused, because the test uses >=.
					if (Convert.ToDouble(txtPocet.Text) >= Convert.ToDouble(txtPocetCelkem.Text))
					{
						_scanner.ErrorBeep();
						MessageBox.Show("Nesmíte zadat větší počet než celkový!");
						txtZbozi.Focus();
					}
					else
					{
						// Keeps only the characters that JeCislo accepts, so "AB-12" followed by a
						// tab gives "AB-12" and the tab is dropped.
						string szNumber = "";
						for (int i = 0; i < m_szCodeScanner.Length; i++)
						{
							if (JeCislo(m_szCodeScanner.Substring(i, 1)) == true)
								szNumber += m_szCodeScanner.Substring(i, 1);
						}
						// The reply gives, in fPocetKusu, the quantity that this code adds to the
						// line.
						_dsParametry = eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(m_nIDUser, m_nIDBht, m_nIDTask, m_szBox_IN, _CteckaVydejID, szNumber, 0, 1, 1,
							ref szHodnotaJednotky, ref nIDLoto, ref szPaleta, ref szPozice, ref szZbozi, ref szText, ref szCislo, ref szJednotka, ref fPocetKusu,
							ref nIDPreno, ref nIDChyba);
						if (nIDChyba != 0)
						{
							_scanner.ErrorBeep();
							MessageBox.Show(m_cisChyba.GetErrText(nIDChyba));
							txtZbozi.Focus();
						}
						else
						{
							// Checks the new total before saving: with count 4, total 10 and a
							// scan worth 3, the sum is 7 and the save goes ahead; a scan worth 7
							// would give 11 and is refused.
							double posledniZnamy = Convert.ToDouble(txtPocet.Text);

							if (posledniZnamy + fPocetKusu > Convert.ToDouble(txtPocetCelkem.Text))
							{
								_scanner.ErrorBeep();
								MessageBox.Show("Nesmíte zadat větší počet než celkový!");
								txtZbozi.Focus();
							}
							else
							{
								// The server's figure after saving replaces the count shown; when
								// it equals the line total, ReadVysklad loads the next line, and
								// otherwise the operator scans more items.
								double pocetNaPalete = savePocetADalsiPolozka(fPocetKusu);
								if (pocetNaPalete == Convert.ToDouble(txtPocetCelkem.Text))
								{
									ReadVysklad();
								}
								else
								{
									txtPocet.Text = pocetNaPalete.ToString();
									txtZbozi.Focus();
								}
							}
						}
					}

				}
			}

			// Focus moves only after the pallet branch has finished, so the next scan goes to the
			// item field.
			if (enableFocusTxtZbozi)
			{
				txtZbozi.Focus();
			}
		}

		/// <summary>
		/// Tests a single character against a set of letters, digits, underscore, backslash, plus,
		/// minus, space, dot, slash, percent, parentheses and comma; a string of any length is true
		/// if at least one character matches.
		/// </summary>
		public static bool JeCislo(string szRetezec)
		{
			Regex rExpr = new Regex(@"[a-zA-Z_0-9\\\+\-\ \.\/\%\(\)\,]");
			return rExpr.IsMatch(szRetezec);
		}

		/// <summary>
		/// Both methods create the delegate from the same method on this instance, so the removal
		/// in UnRegisterEventScanner matches the handler added here.
		/// </summary>
		private void RegisterEventScanner()
		{
			_scanner.Done += new ActionReadScannerCodeHandler(_scanner_Done);
		}

		private void UnRegisterEventScanner()
		{
			_scanner.Done -= new ActionReadScannerCodeHandler(_scanner_Done);
		}

		/// <summary>
		/// Only digits and '.' pass, so "1.5" is true while "1,5" and "-1" are false; an empty
		/// string gives true, and the later Double.Parse then throws, which the callers catch.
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
		/// Opens FrmJinaPaletaNew with the current session values and pallet; on OK the returned
		/// pallet becomes m_szBox_IN, which the scan and save calls send from then on.
		/// </summary>
		private void btnJinaPaleta_Click(object sender, System.EventArgs e)
		{
			_scanner.DisableBar();
			try
			{
				FrmJinaPaletaNew frmJinaPaleta;
				DialogResult dialog;

				try
				{
					// Removes this form's handler while the child form is open, so a scan reaches
					// only the child form.
					UnRegisterEventScanner();

					frmJinaPaleta = new FrmJinaPaletaNew(_scanner, eanKusWS);

					frmJinaPaleta.szUser = this.szUser;
					frmJinaPaleta.szSluzba = this.szSluzba;
					frmJinaPaleta.szHeslo = this.szHeslo;
					frmJinaPaleta.nIDUser = this.nIDUser;
					frmJinaPaleta.nTyp = this.nTyp;
					frmJinaPaleta.nIDBht = this.nIDBht;
					frmJinaPaleta.nIDTask = this.nIDTask;
					frmJinaPaleta.nIDLoto = m_nIDLoto;
					frmJinaPaleta.szOldPaleta = txtPaleta.Text;
					frmJinaPaleta.szBox_In = this.szBox_IN;
					dialog = frmJinaPaleta.ShowDialog();

					RegisterEventScanner();

					if (dialog == DialogResult.OK)
					{
						// Only m_szBox_IN and lblInfo2 change; the line shown and the need to scan
						// its pallet stay as they were.
						string szPaleta = frmJinaPaleta.szPaleta;

						szBox_IN = szPaleta;
						lblInfo2.Text = "Paleta: " + m_szBox_IN;

						txtPaleta.Focus();
					}
					else
					{
						txtPaleta.Focus();
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message);
					MessageBoxButtons button = MessageBoxButtons.OK;

					dialog = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", button, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
				}
			}
			finally
			{
				// Turns the scanner bar back on whether the dialog succeeded or failed.
				_scanner.EnableBar();
			}
		}

		/// <summary>
		/// Requests a DataSet with 5 as the eighth argument for the current item code and lot, and
		/// shows it in FormInfo(35) only when the reply has no error.
		/// </summary>
		private void butZbyva_Click(object sender, System.EventArgs e)
		{
			try
			{
				FormInfo formInfo;
				formInfo = new FormInfo(35);

				int nIDChyba = 999;
				string szInfo = "";
				string szPaleta = "";
				string szPozice = "";

				string szZbozi = "";
				string szText = "";
				string szCislo = "";
				string szJednotka = "";

				int nIDPreno = 0;
				double fMaxPocet = 0;
				int nIDLoto = 0;

				DataSet dsCteckaVydej = null;

				dsCteckaVydej = eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(m_nIDUser, m_nIDBht, m_nIDTask, "", m_nIDLoto, txtZbozi.Text, 0, 5, 1,
					ref szInfo, ref nIDLoto, ref szPaleta, ref szPozice, ref szZbozi, ref szText, ref szCislo, ref szJednotka, ref fMaxPocet, ref nIDPreno, ref nIDChyba);
				if (nIDChyba != 0)
				{
					_scanner.ErrorBeep();
					MessageBox.Show(m_cisChyba.GetErrText(nIDChyba));
				}
				else
				{
					formInfo.dsCteckaVydej = dsCteckaVydej;
					formInfo.ShowDialog();
				}
				// The form is closed here on both the error and the success path.
				formInfo.Close();
				txtPaleta.Focus();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				MessageBoxButtons button = MessageBoxButtons.OK;
				DialogResult result;
				result = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", button, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
			}
		}

		/// <summary>
		/// Checks the typed count, sends it with 22 as the eighth argument, and lets the operator
		/// choose in FormInfo(34); the choice then sets a different lot, marks the item with 2 as
		/// the eighth argument, or does nothing.
		/// </summary>
		private void butNeni_Click(object sender, System.EventArgs e)
		{
			try
			{
				butNeni.Enabled = false;
				System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

				Double fvalue = 0;
				try
				{
					// A count that fails IsDouble or Double.Parse stops the method here, and
					// finally still re-enables the button and resets the cursor.
					if (IsDouble(txtPocet.Text))
					{
						fvalue = Double.Parse(txtPocet.Text, NumberStyles.Any, CultureInfo.CurrentCulture.NumberFormat);
					}
					else
					{
						MessageBox.Show("Musíte zadat správně počet.");
						return;
					}
				}
				catch (Exception)
				{
					MessageBox.Show("Musíte zadat správně počet.");
					return;
				}

				FormInfo formInfo;
				formInfo = new FormInfo(34);

				int nIDChyba = 999;
				string szInfo = "";
				string szPaleta = "";
				string szPozice = "";

				string szZbozi = "";
				string szText = "";
				string szCislo = "";
				string szJednotka = "";

				int nIDPreno = 0;
				double fMaxPocet = 0;
				int nIDLoto = 0;

				DataSet dsCteckaVydej = null;

				// In this call the nIDPreno and nIDLoto variables are passed in each other's
				// positions compared with ReadVysklad; only the DataSet and nIDChyba are read
				// afterwards.
				dsCteckaVydej = eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(m_nIDUser, m_nIDBht, m_nIDTask, "", m_nIDLoto, txtZbozi.Text, fvalue, 22, 1,
					ref szInfo, ref nIDPreno, ref szPaleta, ref szPozice, ref szZbozi, ref szText, ref szCislo, ref szJednotka, ref fMaxPocet,
					ref nIDLoto, ref nIDChyba);
				if (nIDChyba != 0)
				{
					_scanner.ErrorBeep();
					MessageBox.Show(m_cisChyba.GetErrText(nIDChyba));
				}
				else
				{
					formInfo.dsCteckaVydej = dsCteckaVydej;
				}

				// FormInfo is shown even after a server error, and in that case it has no DataSet.
				System.Windows.Forms.Cursor.Current = Cursors.Default;
				DialogResult dialogResult = formInfo.ShowDialog();
				if (dialogResult == DialogResult.OK)
				{
					System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
					// A nonzero nIDLotoReturn that differs from m_nIDLoto is a new lot choice;
					// choosing the current lot again does nothing.
					if (formInfo.nIDLotoReturn != 0)
					{
						if (m_nIDLoto != formInfo.nIDLotoReturn)
						{
							//ak je počet kusů väčší ako maximálny
							if (fvalue > m_fMaxPocet)
							{
								_scanner.ErrorBeep();
								MessageBox.Show("Překročen maximální počet kusů!");
								MessageBox.Show("Změna lota nebude akceptována. Změnte počet kusů a opět vyberte loto ze seznamu!!", "Neakceptovaná změna");
								txtPocet.Focus();
								formInfo.Close();
								return;
							}

							// The chosen lot goes in as the ninth argument with 21 as the eighth;
							// on success ReadVysklad loads the line again with the new lot.
							eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(m_nIDUser, m_nIDBht, m_nIDTask, txtPaleta.Text, m_nIDLoto, txtZbozi.Text, fvalue, 21, formInfo.nIDLotoReturn,
								ref szInfo, ref nIDPreno, ref szPaleta, ref szPozice, ref szZbozi, ref szText, ref szCislo, ref szJednotka,
								ref fMaxPocet, ref nIDLoto, ref nIDChyba);
							if (nIDChyba != 0)
							{
								_scanner.ErrorBeep();
								MessageBox.Show(m_cisChyba.GetErrText(nIDChyba));
								MessageBox.Show("Změna lota nebude akceptována. Změnte počet kusů a opět vyberte loto ze seznamu!!", "Neakceptovaná změna");
								butZbyva.Focus();
							}
							else
							{
								//vyhľadám iný loto, aby som zobrazil v náhľade na BHT ten nový loto
								ReadVysklad();
							}
						}
					}
					else
					{
						// When no lot is returned but bIsNotLoto is set, the call with 2 as the
						// eighth argument is made and ReadVysklad runs afterwards even if that
						// call reported an error.
						if (formInfo.bIsNotLoto)
						{
							eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(m_nIDUser, m_nIDBht, m_nIDTask, txtPaleta.Text, m_nIDLoto, txtZbozi.Text, 0, 2, 1,
								ref szInfo, ref nIDPreno, ref szPaleta, ref szPozice, ref szZbozi, ref szText, ref szCislo, ref szJednotka, ref fMaxPocet,
								ref nIDLoto, ref nIDChyba);
							if (nIDChyba != 0)
							{
								_scanner.ErrorBeep();
								MessageBox.Show(m_cisChyba.GetErrText(nIDChyba));
								MessageBox.Show("Změna lota nebude akceptována!!", "Neakceptovaná změna");
								butZbyva.Focus();
							}
							ReadVysklad();
						}
						else
						{
							txtPaleta.Focus();
						}
					}
				}
				else
				{
					txtPocet.Focus();
				}
				formInfo.Close();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				MessageBoxButtons button = MessageBoxButtons.OK;
				DialogResult result;
				result = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", button, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
			}
			finally
			{
				// Runs on every exit, including the early returns, so the button never stays
				// disabled.
				this.butNeni.Enabled = true;
				System.Windows.Forms.Cursor.Current = Cursors.Default;
			}

		}

		/// <summary>
		/// Sends 2 as the ninth argument with the line id and document, then sets DialogResult to
		/// Cancel, which closes the modal form whether or not the server reported an error.
		/// </summary>
		private void butPrerusit_Click(object sender, System.EventArgs e)
		{
			int nIDChyba;

			try
			{
				//vynulovat data pro hledani
				nIDChyba = 999;

				string szInfo = "";
				string szPaleta = "";
				string szPozice = "";

				string szZbozi = "";
				string szText = "";
				string szCislo = "";
				string szJednotka = "";

				int nIDPreno = 0;
				int nIDLoto = 0;
				double fMaxPocet = 0;

				eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(m_nIDUser, m_nIDBht, m_nIDTask, "", _CteckaVydejID, m_szDoklad, 0, 0, 2,
					ref szInfo, ref nIDPreno, ref szPaleta, ref szPozice, ref szZbozi, ref szText, ref szCislo, ref szJednotka, ref fMaxPocet,
					ref nIDLoto, ref nIDChyba);
				if (nIDChyba != 0)
				{
					_scanner.ErrorBeep();
					MessageBox.Show(m_cisChyba.GetErrText(nIDChyba));
				}
				else
				{
					lblInfo.Text = szInfo;
					txtPaleta.Text = szPaleta;
					txtPozice.Text = szPozice;
					txtZbozi.Text = szZbozi;
					txtNazev.Text = szText;

					// The count box is filled from the field m_fMaxPocet, not from the fMaxPocet
					// this call just returned.
					txtPocet.Text = m_fMaxPocet.ToString();
					txtJednotka.Text = szJednotka;
				}

				this.DialogResult = DialogResult.Cancel;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				MessageBoxButtons button = MessageBoxButtons.YesNo;
				DialogResult result;
				// After a failed request the operator can choose to close the form; No leaves it
				// open.
				result = MessageBox.Show("Není signál. Nelze zpracovat požadavek. Chcete program ukončit?", "CHYBA SPOJENÍ", button, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
				if (result == DialogResult.Yes)
				{
					this.Close();
				}
			}
		}

		/// <summary>
		/// Asks for confirmation with No as the default and then sends 3 as the ninth argument with
		/// the current box, lot and document.
		/// </summary>
		private void butUlozit_Click(object sender, System.EventArgs e)
		{
			string szInfo = "";
			string szPaleta = "";
			string szPozice = "";
			int nIDChyba = 999;

			string szZbozi = "";
			string szText = "";
			string szCislo = "";
			string szJednotka = "";

			int nIDPreno = 0;
			int nIDLoto = 0;
			double fMaxPocet = 0;

			MessageBoxButtons button = MessageBoxButtons.YesNo;

			if (MessageBox.Show("Opravdu uložit data?", "Uložit", button, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
			{
				try
				{
				// Returns at once after an exception, so nIDChyba still holds 999 only on paths
				// that never reach the check below.
				eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(m_nIDUser, m_nIDBht, m_nIDTask, m_szBox_IN, m_nIDLoto, m_szDoklad, 0, 0, 3,
					ref szInfo, ref nIDLoto, ref szPaleta, ref szPozice, ref szZbozi, ref szText, ref szCislo, ref szJednotka, ref fMaxPocet,
					ref nIDPreno, ref nIDChyba);
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message);
					MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
					return;
				}
				if (nIDChyba != 0)
				{
					_scanner.ErrorBeep();
					MessageBox.Show(m_cisChyba.GetErrText(nIDChyba));
					txtPocet.Focus();
				}
				else
				{
					lblInfo.Text = szInfo;
					txtPaleta.Text = szPaleta;
					txtPozice.Text = szPozice;
					txtZbozi.Text = szZbozi;
					txtNazev.Text = szText;

					txtPocet.Text = m_fMaxPocet.ToString();
					txtJednotka.Text = szJednotka;

					// Only a successful save closes the form with OK; an error keeps it open with
					// focus on the count.
					this.DialogResult = DialogResult.OK;
				}
			}
            else
                txtZbozi.Focus();
            
		}

		/// <summary>
		/// Asks for positions with 23 as the eighth argument, and a position picked in FormInfo(36)
		/// becomes the start position that ReadVysklad sends when it loads again.
		/// </summary>
		private void btnJinaPozice_Click(object sender, System.EventArgs e)
		{
			FormInfo formInfo;
			formInfo = new FormInfo(36);

			int nIDChyba = 999;
			string szInfo = "";
			string szPaleta = "";
			string szPozice = "";

			string szZbozi = "";
			string szText = "";
			string szCislo = "";
			string szJednotka = "";

			int nIDPreno = 0;
			double fMaxPocet = 0;
			int nIDLoto = 0;

			DataSet dsCteckaVydej = null;

			try
			{
			dsCteckaVydej = eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(m_nIDUser, m_nIDBht, m_nIDTask, "", m_nIDLoto, txtZbozi.Text, 0, 23, 1,
				ref szInfo, ref nIDLoto, ref szPaleta, ref szPozice, ref szZbozi, ref szText, ref szCislo, ref szJednotka, ref fMaxPocet,
				ref nIDPreno, ref nIDChyba);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
				formInfo.Close();
				return;
			}
			if (nIDChyba != 0)
			{
				_scanner.ErrorBeep();
				MessageBox.Show(m_cisChyba.GetErrText(nIDChyba));
			}
			else
			{
				formInfo.dsCteckaVydej = dsCteckaVydej;
			}

			DialogResult dialogResult = formInfo.ShowDialog();
			if (dialogResult == DialogResult.OK)
			{
				// An empty return clears m_szStartPozice, so the next ReadVysklad call sends an
				// empty position.
				if (formInfo.szPoziceReturn.Length != 0)
				{
					m_szStartPozice = formInfo.szPoziceReturn;
					ReadVysklad();
				}
				else
				{
					m_szStartPozice = "";
					txtPaleta.Focus();
				}
			}
			else
				txtPaleta.Focus();
			formInfo.Close();
		}

		/// <summary>
		/// Key handler for txtPocet: Enter checks and saves the typed count, and any other key that
		/// is not a digit or '.' is swallowed.
		/// </summary>
		private void but_KeyPress(object sender, KeyPressEventArgs e)
		{
			char cText = e.KeyChar;
			// Backspace (8) returns before any check, so editing the count always works.
			if (cText == 8) return;

			if (cText == 13 && sender.GetType() == typeof(Button))
			{
				Button but = (Button)sender;
			}
			else if (sender.GetType() == typeof(TextBox))
			{
				// Enter on a read-only count only refocuses it; otherwise the text must parse and
				// be no more than m_fMaxPocet, for example 12 against 10 is refused.
				if (cText == 13)
				{
					TextBox txtPocet = (TextBox)sender;
					if (txtPocet == this.txtPocet)
					{
						if (!Char.IsDigit(e.KeyChar))
						{
							if (this.txtPocet.ReadOnly)
							{
								this.txtPocet.Focus();
							}
							else
							{
								Double fvalue = 0;
								try
								{
									if (IsDouble(this.txtPocet.Text))
									{
										fvalue = Double.Parse(this.txtPocet.Text, NumberStyles.Any, CultureInfo.CurrentCulture.NumberFormat);
									}
									else
									{
										MessageBox.Show("Musíte zadat správně počet.");
										return;
									}
								}
								catch (Exception)
								{
									MessageBox.Show("Musíte zadat správně počet.");
									return;
								}

								if (fvalue > this.m_fMaxPocet)
								{
									MessageBox.Show("Špatný počet kusů");
									txtPocet.Focus();
								}
								else
								{
									// A valid count is saved and the line is loaded again through
									// savePocetAReadVysklad.
									savePocetAReadVysklad(fvalue);
								}
							}
						}
					}
				}
				else
				{
					TextBox txtPocet = (TextBox)sender;
					if (txtPocet == this.txtPocet)
					{
						// Setting Handled stops the text box from taking the key, so only digits
						// and '.' reach the text.
						if (Char.IsDigit(e.KeyChar) || e.KeyChar == '.')
						{
						}
						else
						{
							e.Handled = true;
						}
					}
				}
				return;
			}
			SetKey(cText, e);
		}

		public void SetKey(char cText, KeyPressEventArgs e)
		{

		}

		/// <summary>
		/// Enter in txtZbozi takes the same path as a scan by passing the typed text to SendKod.
		/// </summary>
		private void frm_KeyPress(object sender, KeyPressEventArgs e)
		{
			char cText = e.KeyChar;

			if (cText == 13)
			{
				TextBox tempTxt = (TextBox)sender;
				if (tempTxt == this.txtZbozi)
				{
					e.Handled = true;
					SendKod(this.txtZbozi.Text);
				}
			}
			SetKey(cText, e);
		}

		/// <summary>
		/// Saves a scanned quantity with 2 as the eighth argument and 11 as the ninth, and returns
		/// the figure the server gives back in fMaxPocet, which SendKod treats as the new count for
		/// the pallet.
		/// </summary>
		private double savePocetADalsiPolozka(double fPocetKusu)
		{
			string szInfo = "";
			string szPaleta = "";
			string szPozice = "";
			int nIDChyba = 999;

			string szZbozi = "";
			string szText = "";
			string szCislo = "";
			string szJednotka = "";

			int nIDPreno = 0;
			int nIDLoto = 0;
			double fMaxPocet = 0;

			eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(m_nIDUser, m_nIDBht, m_nIDTask, m_szBox_IN, _CteckaVydejID, "", fPocetKusu, 2, 11,
				ref szInfo, ref nIDLoto, ref szPaleta, ref szPozice, ref szZbozi, ref szText, ref szCislo, ref szJednotka, ref fMaxPocet,
				ref nIDPreno, ref nIDChyba);
			if (nIDChyba != 0)
			{
				MessageBox.Show(m_cisChyba.GetErrText(nIDChyba));
				txtPocet.Focus();
			}
			// After an error the value returned is whatever fMaxPocet holds, 0 unless the server
			// changed it, so the caller shows that figure.
			return fMaxPocet;
		}

		/// <summary>
		/// Saves a typed count with 2 as the eighth argument and 22 as the ninth.
		/// </summary>
		private void savePocetAReadVysklad(double fPocetKusu)
		{
			string szInfo = "";
			string szPaleta = "";
			string szPozice = "";

			int nIDChyba = 999;

			string szZbozi = "";
			string szText = "";
			string szCislo = "";
			string szJednotka = "";

			int nIDPreno = 0;
			double fMaxPocet = 0;
			int nIDLoto = 0;

			eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(m_nIDUser, m_nIDBht, m_nIDTask, m_szBox_IN, _CteckaVydejID, "", fPocetKusu, 2, 22,
				ref szInfo, ref nIDPreno, ref szPaleta, ref szPozice, ref szZbozi, ref szText, ref szCislo, ref szJednotka, ref fMaxPocet,
				ref nIDLoto, ref nIDChyba);
			if (nIDChyba != 0)
			{
				MessageBox.Show(m_cisChyba.GetErrText(nIDChyba));
				txtPocet.Focus();
			}

			// The line is loaded again even after an error, which also clears m_bIsReadingBox.
			ReadVysklad();
		}

		/// <summary>
		/// Turns off the bar only if it is open and then removes the handler, so the shared scanner
		/// no longer calls into this closed form.
		/// </summary>
		private void FrmVyskladneniKompletDRAVARIO_Closed(object sender, EventArgs e)
		{
			if (_scanner.IsOpenBar()) _scanner.DisableBar();
			UnRegisterEventScanner();
		}

		/// <summary>
		/// Enter with text in the item field filters the code through JeCislo, looks it up with 1
		/// as the eighth argument, puts the returned quantity into txtPocet and moves focus there,
		/// even when the lookup reported an error.
		/// </summary>
		private void txtZbozi_KeyPress(object sender, KeyPressEventArgs e)
		{
			int nIDChyba = 0;
			string szHodnotaJednotky = null;
			int nIDPreno = 0;
			string szPaleta = null;
			Int32 nIDLoto = 0;
			string szPozice = null, szZbozi = null, szText = null, szCislo = null, szJednotka = null;
			double fMaxPocet = 0;

			if (e.KeyChar == '\r' && !string.IsNullOrEmpty(((TextBox)sender).Text))
			{
				if (!m_bIsReadingBox)
				{
					_scanner.ErrorBeep();
					MessageBox.Show("Musíte nejdříve naskenovat paletu!");
					txtPaleta.Focus();
				}
				else
				{
					string pom = "";
					string szText2 = txtZbozi.Text;
					for (int i = 0; i < szText2.Length; i++)
					{
						if (JeCislo(szText2.Substring(i, 1)) == true)
							pom += szText2.Substring(i, 1);
					}
					_dsParametry = eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(m_nIDUser, m_nIDBht, m_nIDTask, m_szBox_IN, _CteckaVydejID,
					pom, 0, 1, 1,
					ref szHodnotaJednotky, ref nIDLoto, ref szPaleta, ref szPozice, ref szZbozi, ref szText, ref szCislo, ref szJednotka, ref fMaxPocet,
					ref nIDPreno, ref nIDChyba);
					if (nIDChyba != 0)
					{
						_scanner.ErrorBeep();
						MessageBox.Show(m_cisChyba.GetErrText(nIDChyba));
						txtZbozi.Focus();
					}
					txtPocet.Text = fMaxPocet.ToString();
					txtPocet.Focus();
				}


			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// components holds only designer-made components; the controls are disposed by
			// base.Dispose.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnJinaPozice = new System.Windows.Forms.Button();
			this.lblInfo2 = new System.Windows.Forms.Label();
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
			this.txtPocetCelkem = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// btnJinaPozice
			// 
			this.btnJinaPozice.Location = new System.Drawing.Point(156, 90);
			this.btnJinaPozice.Name = "btnJinaPozice";
			this.btnJinaPozice.Size = new System.Drawing.Size(77, 20);
			this.btnJinaPozice.TabIndex = 18;
			this.btnJinaPozice.Text = "Jiná pozice";
			this.btnJinaPozice.Click += new System.EventHandler(this.btnJinaPozice_Click);
			// 
			// lblInfo2
			// 
			this.lblInfo2.Location = new System.Drawing.Point(5, 64);
			this.lblInfo2.Name = "lblInfo2";
			this.lblInfo2.Size = new System.Drawing.Size(227, 20);
			// 
			// btnJinaPaleta
			// 
			this.btnJinaPaleta.Location = new System.Drawing.Point(3, 213);
			this.btnJinaPaleta.Name = "btnJinaPaleta";
			this.btnJinaPaleta.Size = new System.Drawing.Size(90, 20);
			this.btnJinaPaleta.TabIndex = 20;
			this.btnJinaPaleta.Text = "Nový obal";
			this.btnJinaPaleta.Click += new System.EventHandler(this.btnJinaPaleta_Click);
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(8, 93);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(47, 17);
			this.label8.Text = "Pozice";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 114);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(36, 16);
			this.label1.Text = "Paleta";
			// 
			// lblInfo
			// 
			this.lblInfo.Location = new System.Drawing.Point(5, 1);
			this.lblInfo.Name = "lblInfo";
			this.lblInfo.Size = new System.Drawing.Size(228, 61);
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(8, 137);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(47, 20);
			this.label6.Text = "Zboží";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(8, 185);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(38, 16);
			this.label4.Text = "Počet";
			// 
			// txtPozice
			// 
			this.txtPozice.AcceptsTab = true;
			this.txtPozice.Location = new System.Drawing.Point(61, 89);
			this.txtPozice.Name = "txtPozice";
			this.txtPozice.ReadOnly = true;
			this.txtPozice.Size = new System.Drawing.Size(91, 23);
			this.txtPozice.TabIndex = 26;
			// 
			// txtPaleta
			// 
			this.txtPaleta.AcceptsTab = true;
			this.txtPaleta.Location = new System.Drawing.Point(61, 113);
			this.txtPaleta.Name = "txtPaleta";
			this.txtPaleta.ReadOnly = true;
			this.txtPaleta.Size = new System.Drawing.Size(167, 23);
			this.txtPaleta.TabIndex = 27;
			// 
			// txtNazev
			// 
			this.txtNazev.AcceptsTab = true;
			this.txtNazev.Enabled = false;
			this.txtNazev.Location = new System.Drawing.Point(61, 157);
			this.txtNazev.Name = "txtNazev";
			this.txtNazev.ReadOnly = true;
			this.txtNazev.Size = new System.Drawing.Size(167, 23);
			this.txtNazev.TabIndex = 28;
			// 
			// txtZbozi
			// 
			this.txtZbozi.AcceptsTab = true;
			this.txtZbozi.Location = new System.Drawing.Point(61, 134);
			this.txtZbozi.Name = "txtZbozi";
			this.txtZbozi.ReadOnly = true;
			this.txtZbozi.Size = new System.Drawing.Size(167, 23);
			this.txtZbozi.TabIndex = 29;
			this.txtZbozi.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtZbozi_KeyPress);
			// 
			// txtPocet
			// 
			this.txtPocet.AcceptsTab = true;
			this.txtPocet.Location = new System.Drawing.Point(61, 185);
			this.txtPocet.Name = "txtPocet";
			this.txtPocet.Size = new System.Drawing.Size(54, 23);
			this.txtPocet.TabIndex = 30;
			this.txtPocet.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
			// 
			// butUlozit
			// 
			this.butUlozit.Location = new System.Drawing.Point(95, 213);
			this.butUlozit.Name = "butUlozit";
			this.butUlozit.Size = new System.Drawing.Size(76, 42);
			this.butUlozit.TabIndex = 31;
			this.butUlozit.Text = "Ulož";
			this.butUlozit.Click += new System.EventHandler(this.butUlozit_Click);
			// 
			// butZbyva
			// 
			this.butZbyva.Location = new System.Drawing.Point(3, 235);
			this.butZbyva.Name = "butZbyva";
			this.butZbyva.Size = new System.Drawing.Size(90, 20);
			this.butZbyva.TabIndex = 32;
			this.butZbyva.Text = "Seznam";
			this.butZbyva.Click += new System.EventHandler(this.butZbyva_Click);
			// 
			// butNeni
			// 
			this.butNeni.Location = new System.Drawing.Point(175, 213);
			this.butNeni.Name = "butNeni";
			this.butNeni.Size = new System.Drawing.Size(58, 20);
			this.butNeni.TabIndex = 33;
			this.butNeni.Text = "Není";
			this.butNeni.Click += new System.EventHandler(this.butNeni_Click);
			// 
			// butPrerusit
			// 
			this.butPrerusit.Location = new System.Drawing.Point(175, 235);
			this.butPrerusit.Name = "butPrerusit";
			this.butPrerusit.Size = new System.Drawing.Size(58, 20);
			this.butPrerusit.TabIndex = 34;
			this.butPrerusit.Text = "Přerušit";
			this.butPrerusit.Click += new System.EventHandler(this.butPrerusit_Click);
			// 
			// txtJednotka
			// 
			this.txtJednotka.Enabled = false;
			this.txtJednotka.Location = new System.Drawing.Point(200, 185);
			this.txtJednotka.Name = "txtJednotka";
			this.txtJednotka.ReadOnly = true;
			this.txtJednotka.Size = new System.Drawing.Size(28, 23);
			this.txtJednotka.TabIndex = 35;
			// 
			// txtPocetCelkem
			// 
			this.txtPocetCelkem.Location = new System.Drawing.Point(137, 184);
			this.txtPocetCelkem.Name = "txtPocetCelkem";
			this.txtPocetCelkem.ReadOnly = true;
			this.txtPocetCelkem.Size = new System.Drawing.Size(54, 23);
			this.txtPocetCelkem.TabIndex = 36;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(121, 187);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(10, 20);
			this.label2.Text = "/";
			// 
			// FrmVyskladneniKompletDRAVARIO
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(236, 257);
			this.ControlBox = false;
			this.Controls.Add(this.label2);
			this.Controls.Add(this.txtPocetCelkem);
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
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmVyskladneniKompletDRAVARIO";
			this.Text = "Vyskladnění";
			this.Load += new System.EventHandler(this.FrmVyskladneniKompletDRAVARIO_Load);
			this.Closed += new System.EventHandler(this.FrmVyskladneniKompletDRAVARIO_Closed);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
