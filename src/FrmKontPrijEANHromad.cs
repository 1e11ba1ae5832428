using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using CallWebServicesProject;
using Scanner.InterfaceDevice;
using System.Globalization;



namespace TalteFen
{
	/// <summary>
	/// The caller passes in the scanner and both web-service wrappers and sets the session
	/// properties (user, terminal, task) before showing the form. The form closes itself with
	/// DialogResult.OK when an interrupt or finish request succeeds.
	/// </summary>
	public class FrmKontPrijEANHromad : System.Windows.Forms.Form
	{
		/// <summary>
		/// Piece count returned by FrmPrijSerCislo for serial-numbered goods. While
		/// _SberSeriovychCisel is set, UlozPoZadaniPoctuKusu requires the typed count to equal this
		/// value, and it also uses it as the default for the fifth service argument.
		/// </summary>
		double m_nPocetScanKusu = 0;
		/// <summary>
		/// Batch text filled by SberSarze from FrmParametr and sent with every count save. The
		/// m_lVratka 0 pallet branch resets it to empty, and so does each new goods lookup.
		/// </summary>
		public string m_szSarze;		
		/// <summary>
		/// Numeric batch value from FrmParametr; saves send it as text through m_nSarze.ToString().
		/// A pallet scan and ClearForm reset it to 0.
		/// </summary>
		public int m_nSarze;
		/// <summary>
		/// The active pallet code. While it is empty, the next incoming code is treated as a
		/// pallet. A successful count save empties it again, so after each save the next scan
		/// starts a new pallet.
		/// </summary>
		public string m_szPaleta;
		/// <summary>
		/// Copied from txtCislo when the alternative-count dialog is opened.
		/// </summary>
		public string m_szCislo;
		string m_szHeslo;
		string m_szUser;
		int m_nIDUser;
		int m_nIDBht;
		int m_nIDTask;
        int m_nTyp;
        string m_szSluzba;
		string m_szIPAdresa;
		/// <summary>
		/// Chooses between the two branches in SendKod and txtZbozi_KeyPress. With any value other
		/// than 0 or 1, both methods parse the count boxes and then ignore the code.
		/// </summary>
		public int m_lVratka;
        /// <summary>
        /// Id returned by the service on a goods lookup. It is passed into saves and into the
        /// serial and parameter dialogs. It is reset to 0 by a pallet scan and after a successful
        /// save in UlozPoZadaniPoctuKusu, and when non-zero it decides how that method reads the
        /// unit count.
        /// </summary>
        int m_IDCteckaPrijemKont;
        /// <summary>
        /// DataSet returned by the goods lookup. When it has at least one table, FrmParametrDataSet
        /// is shown with it after the batch and serial steps.
        /// </summary>
        DataSet _dsParametry;
        /// <summary>
        /// Packaging list loaded once in FrmPrijemKos_Load and bound as the data source of
        /// cbCisBaleni.
        /// </summary>
        DataSet dsBaleni = null;
        /// <summary>
        /// Records which control should get focus next: 1 is the pallet box, 2 the goods box, 3 the
        /// package count box and 4 the alternative-count button. SetLastFocus and
        /// cbCisBaleni_SelectedIndexChanged read it after dialogs or list changes; 0, the value
        /// before Load, moves nothing.
        /// </summary>
        int _whereFocus;
        /// <summary>
        /// Set once a goods code stays in the goods box after a lookup. The save path of
        /// txtZbozi_KeyPress runs only while this is true and both count boxes have text.
        /// </summary>
        bool _bZboziIsScan = false;
        /// <summary>
        /// Set when the returned scan type is 400. It sends the goods through FrmPrijSerCislo and
        /// makes the typed count match m_nPocetScanKusu before a save.
        /// </summary>
        bool _SberSeriovychCisel = false;

        /// <summary>
        /// Turns a non-zero status from the service into the text shown in message boxes; the
        /// cisChyba property exposes it.
        /// </summary>
        private DevTerminal.Library.CisChyba m_cisChyba;
        private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Button butStorno;
		private System.Windows.Forms.Label lblInfo;
		
		
		
		/// <summary>
		/// Every server request in this form goes through the WebServicesEAN member of this
		/// wrapper.
		/// </summary>
		private CallWebServicesProject.EANKusWebService eanKusWS;
        private CallWebServicesProject.TerminalWebService terminalWS;
        /// <summary>
        /// Its Done event feeds SendKod. The same scanner object is handed to the child dialogs, so
        /// this form detaches its handler while they run.
        /// </summary>
        private IScanner _scanner;
        private System.Windows.Forms.Button butPrerusit;
		private System.Windows.Forms.Label label5;
  
		public DataSet m_dsCisSkoda;

        private System.Globalization.CultureInfo m_cultureInfo;

        private System.Windows.Forms.TextBox txtPaleta;
        private System.Windows.Forms.Button butUkoncit;
        private System.Windows.Forms.TextBox txtZbozi;
        private System.Windows.Forms.TextBox txtCislo;
        private System.Windows.Forms.TextBox txtNazev;
		private System.Windows.Forms.Label lblJednBal;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtPocetBaleni;
		private System.Windows.Forms.TextBox txtPocetJednotek;
		private System.Windows.Forms.Label lblJedn;
		private System.Windows.Forms.Button butJiny;
		private System.Windows.Forms.Button butSeznam;
		private System.Windows.Forms.Button butKrokZpet;
      
        private System.Windows.Forms.Button btnSeznamZbozi;
        /// <summary>
        /// Packaging choice. Its SelectedValue goes through Convert.ToInt32, so no selection sends
        /// 0. It is sent with pallet scans (m_lVratka 0) and saves, and after a lookup the
        /// service's last packaging id is written back into it.
        /// </summary>
        private System.Windows.Forms.ComboBox cbCisBaleni;

         
		/// <summary>
		/// The scan handler is attached here and stays attached for the form's lifetime, apart from
		/// the time child dialogs are open. FrmKontPrijEANHromad_Closed removes it.
		/// </summary>
		public FrmKontPrijEANHromad( IScanner scanner, CallWebServicesProject.EANKusWebService eanKusWebService , CallWebServicesProject.TerminalWebService  terminalWebService)
		{
			// The task id starts at 0 until the caller sets nIDTask. The pallet, batch and item
			// strings start empty, so the first code received is taken as a pallet.
			m_nIDTask = 0;
			m_szPaleta = "";
			m_szSarze = "";
			m_szCislo = "";
            _scanner = scanner;
            RegisterEventScanner();

            eanKusWS = eanKusWebService;
            terminalWS = terminalWebService;

			m_cisChyba = new DevTerminal.Library.CisChyba();

			// Required for Windows Form Designer support
			InitializeComponent();
		}

      
        /// <summary>
        /// Runs for every finished scan. The scanner bar is switched off while SendKod works, and
        /// the finally block switches it back on even when SendKod throws.
        /// </summary>
        private void _scanner_Done(object sender, ActionReadScannerCodeEventArgs e)
        {
            _scanner.DisableBar();
            try
            {
                // SendKod does the whole job of interpreting the code, service calls included, on
                // this thread.
                this.SendKod(e.ScannerCode);
            }
            catch (Exception ex)
            {
                // Any exception from SendKod is shown here instead of being passed back to the
                // scanner, including a failed service call or a DataSet problem.
                MessageBox.Show("Zachycena chyba: "
                  + ex.Message, "!!! tmrRead_Tick !!!");
            }
            finally
            {
                // Runs on every path, so a scan that fails still leaves the bar ready for the next
                // read.
                _scanner.EnableBar();
            }
        }

        /// <summary>
        /// Interprets one code. Both count boxes are parsed first, and a bad value stops
        /// everything. The code becomes the pallet if no pallet is active or the pallet box has
        /// focus. Otherwise it is a goods code: a repeat of the goods already shown saves the
        /// counts, an empty goods box starts a lookup, and a different code is rejected.
        /// </summary>
        private void SendKod(string kod)
        {
            // nJedn is read from txtPocetBaleni and nBal from txtPocetJednotek. Saves send nBal as
            // the fifth service argument and nJedn as the sixth, the same order
            // UlozPoZadaniPoctuKusu uses.
            double nJedn = 0, nBal = 0;
          
            // An empty box leaves the value at 0. Text that IsDouble rejects, or that double.Parse
            // cannot read, stops the scan with a message before any service call. Example: "3a"
            // fails IsDouble, while "1.2.3" passes IsDouble but makes Parse throw, so the catch
            // shows the same message.
            if (!string.IsNullOrEmpty(txtPocetBaleni.Text))
            {
                try
                {
                    if (IsDouble(txtPocetBaleni.Text))
                    {
                        // NumberStyles.Any with the current culture's NumberFormat decides whether
                        // '.' is read as a decimal point. A string the culture rejects throws into
                        // the catch below.
                        nJedn = double.Parse(txtPocetBaleni.Text, System.Globalization.NumberStyles.Any, CultureInfo.CurrentCulture.NumberFormat);
                    }
                    else
                    {
                        MessageBox.Show("Musíte zadat správně počet."); return;
                    }
                }
                catch (Exception ex)
                {
                    // The exception is swallowed; the operator only sees the count message and the
                    // scan is dropped.
                    MessageBox.Show("Musíte zadat správně počet."); return;
                }
            }

            // Same rules for the units box: empty gives 0, anything unreadable ends the scan.
            if (!string.IsNullOrEmpty(txtPocetJednotek.Text))
            {
                try
                {
                    if (IsDouble(txtPocetJednotek.Text))
                    {
                        nBal = double.Parse(txtPocetJednotek.Text, System.Globalization.NumberStyles.Any, CultureInfo.CurrentCulture.NumberFormat);
                    }
                    else
                    {
                        MessageBox.Show("Musíte zadat správně počet."); return;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Musíte zadat správně počet."); return;
                }
            }

            // Branch for m_lVratka 0. The m_lVratka 1 branch below follows the same steps with a
            // few differences noted there.
            if (m_lVratka == 0)
            {
                //++++++++++++++++++++++++++++++++++++
                int nStatus = 999;
                // These locals receive the service's ref outputs. Any output the service leaves
                // alone keeps these initial values, and nStatus starts at 999, so an untouched
                // status counts as a failure.
                string szInfo = "";
                string szCislo = "";
                string szNazev = "";
                string szJednotka = "";
                string szBalJednotka = "";
                int nTypSkenu = 0;
                double nBaleniPocJedn = 0;
                string szSarze = "";
                double nPocetBalMax = 0;
                int _nIDCteckaPrijemKont = 0;
                int _nLastIDCisBaleni = 0;
                int _nScanZbozi = 0;
                //++++++++++++++++++++++++++++++++++++

                if (m_szPaleta.Length == 0 || txtPaleta.Focused)
                {
                    // Entered when no pallet is active or the pallet box has focus, so putting
                    // focus back in the pallet box lets the operator switch pallets midway. The
                    // goods flag, reader-entry id and batch are cleared before the new pallet is
                    // sent.
                    _bZboziIsScan = false;
                    m_IDCteckaPrijemKont = 0;
                    m_nSarze = 0;
                    m_szSarze = "";
                    // The raw code becomes the pallet without the character filtering that goods
                    // codes get.
                    txtPaleta.Text = m_szPaleta = kod;

                    // Convert.ToInt32 of a null SelectedValue gives 0, so no packaging selection
                    // is sent as 0.
                    int ID_aktualnihoCisBaleni = Convert.ToInt32(cbCisBaleni.SelectedValue);
          
                    // Pallet request (twelfth argument 2). Only the pallet and packaging id are
                    // sent, with goods and counts empty. Item number, name, unit and package size
                    // from the reply are used below only when _nScanZbozi comes back as 50.
                    eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask, "", 0, 0, "", m_szPaleta, "", "", 0, 2, 1, 0, "", ID_aktualnihoCisBaleni,
                        ref szInfo, ref szCislo, ref szSarze, ref szNazev, ref nTypSkenu, ref szJednotka, ref nBaleniPocJedn, ref szBalJednotka, ref nPocetBalMax, ref _nScanZbozi, ref _nLastIDCisBaleni, ref _nIDCteckaPrijemKont,
                        ref nStatus);
                    // The goods fields are emptied whatever the status, so every pallet scan
                    // starts the goods part blank.
                    lblInfo.Text = szInfo;
                    txtZbozi.Text = "";
                    txtCislo.Text = "";
                    txtNazev.Text = "";
                    txtPocetBaleni.Text = "";
                    txtPocetJednotek.Text = "";
                    lblJednBal.Text = "";
                    lblJedn.Text = "";
                    txtPocetBaleni.Enabled = true;
                    // On failure, ClearForm also empties m_szPaleta, so the next code is taken as
                    // a pallet again.
                    if (nStatus != 0)
                    {
                        MessageBox.Show(cisChyba.GetErrText(nStatus));
                        ClearForm();
                        txtPaleta.Focus();
                        _whereFocus = 1;
                    }
                    else
                    {
                        txtZbozi.Focus();
                        _whereFocus = 2;
                    }

                    // When the service returns 50 in _nScanZbozi, the goods and count boxes are
                    // locked and filled from the pallet reply, and focus returns to the pallet
                    // box; any other value unlocks them. This check also runs after a failed
                    // status, after ClearForm has already run.
                    if (_nScanZbozi == 50)
                    {
                        txtZbozi.Enabled = false;
                        txtPocetBaleni.Enabled = false;
                        cbCisBaleni.Enabled = true;
                        lblInfo.Text = szInfo;
                        txtCislo.Text = szCislo;
                        txtNazev.Text = szNazev;
                        // The package size from the pallet reply is shown in the locked count box
                        // and picked up again by the next parse.
                        txtPocetBaleni.Text = nBaleniPocJedn.ToString();
                        lblJednBal.Text = szJednotka;
                        txtPaleta.Focus();
                        _whereFocus = 1;
                    }else
                    {
                        txtZbozi.Enabled = true;
                        txtPocetBaleni.Enabled = true;
                        cbCisBaleni.Enabled = true;
                    }
                }else
                if (m_szPaleta.Length != 0)
                {
                    // Goods branch. The code is filtered one character at a time through JeCislo.
                    // Example: "123*456" becomes "123456" because '*' is outside the accepted set,
                    // while "AB-12/3" is kept whole.
                    string szRetezecZbozi = "";
                    string szRetezec = kod;

                    for (int i = 0; i < szRetezec.Length; i++)
                    {
                        if (JeCislo(szRetezec.Substring(i, 1))) szRetezecZbozi += szRetezec.Substring(i, 1);
                    }
                    // A filtered code equal to the goods already shown is a second scan of the
                    // same goods. It counts as confirmation and leads to the save.
                    if (szRetezecZbozi == txtZbozi.Text)
                    {
                        int ID_aktualnihoCisBaleni = Convert.ToInt32(cbCisBaleni.SelectedValue);
                        // The save runs only with a non-zero package count; otherwise focus moves
                        // to the count box so the operator types one. Example: txtPocetBaleni
                        // empty or "0" gives nJedn 0, and no call is made.
                        if (nJedn != 0)
                        {
                            // Save request (twelfth argument 3). It sends both counts, the batch
                            // text and number from SberSarze, the pallet, the item number, the
                            // reader-entry id from the lookup and the chosen packaging.
                            eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask, txtZbozi.Text, nBal, nJedn, m_szSarze, txtPaleta.Text, m_nSarze.ToString(),
                                                                          txtCislo.Text, 0, 3, 1, m_IDCteckaPrijemKont, "", ID_aktualnihoCisBaleni,
                                                                    ref szInfo, ref szCislo, ref szSarze, ref szNazev, ref nTypSkenu, ref szJednotka, ref nBaleniPocJedn, ref szBalJednotka, ref nPocetBalMax,
                                                                    ref _nScanZbozi, ref _nLastIDCisBaleni, ref _nIDCteckaPrijemKont, ref nStatus
                                                                    );
                            this.lblInfo.Text = szInfo;

                            // After a successful save the pallet is forgotten, so the next code
                            // starts a new pallet. The count box stays locked until a lookup
                            // enables it again.
                            if (nStatus == 0)
                            {
                                m_szPaleta = "";
                                this.txtPocetBaleni.Enabled = false;
                                this.txtPaleta.Focus();
                                _whereFocus = 1;
                            }
                        }else
                        {
                            // With no package count, the operator is sent to type one. A later
                            // Enter in that box saves through UlozPoZadaniPoctuKusu.
                            this.txtPocetBaleni.Focus();
                            txtPocetBaleni.SelectAll();
                            _whereFocus = 3;
                        }
                        // The packaging combo is re-enabled after every repeat scan, saved or not.
                        cbCisBaleni.Enabled = true;
                    }else
                    {
                        // This test uses the raw kod, not the filtered one. Example: goods
                        // "123456" shown and "999" scanned gives the wrong-EAN message. An empty
                        // goods box, or a raw code equal to the box whose filtered form differs,
                        // goes on to a new lookup.
                        if (txtZbozi.Text.Length != 0 && kod != txtZbozi.Text)
                        {
                            MessageBox.Show("Špatný EAN!");
                            txtZbozi.Focus();
                        }else
                        {
                            // New goods lookup. The batch is cleared, Storno and the
                            // alternative-count button are enabled, and the filtered code is shown
                            // before the request is sent.
                            m_szSarze = "";
                            butStorno.Enabled = true;
                            butJiny.Enabled = true;
                            txtPocetBaleni.Enabled = true;
                            txtZbozi.Text = szRetezecZbozi;
                            // Lookup request (twelfth argument 1, thirteenth 1). The returned
                            // DataSet is kept in _dsParametry for the parameter dialog further
                            // down.
                            _dsParametry = eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask, txtZbozi.Text, 0, 0, "", m_szPaleta, "", txtCislo.Text, 0, 1, 1, 0, "", 0,
                                                                    ref szInfo, ref szCislo, ref szSarze, ref szNazev, ref nTypSkenu, ref szJednotka, ref nBaleniPocJedn, ref szBalJednotka, ref nPocetBalMax,
                                                                    ref _nScanZbozi, ref _nLastIDCisBaleni, ref _nIDCteckaPrijemKont, ref nStatus
                                                                    );
                            this.lblInfo.Text = szInfo;
                            // dlgRes starts as Abort, so the success test below can only take the
                            // status-3 route if the operator actually answered Yes.
                            DialogResult dlgRes = DialogResult.Abort;
                            if (nStatus != 0)
                            {
                                
                                // Status 3 gets a Yes/No prompt whose default is No. Yes repeats
                                // the lookup with 2 in the thirteenth argument and the current
                                // m_IDCteckaPrijemKont.
                                if (nStatus == 3)
                                {
                                    MessageBoxButtons butt = MessageBoxButtons.YesNo;
                                    dlgRes = MessageBox.Show(cisChyba.GetErrText(nStatus), "Kontrola příjmu", butt, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
                                    if (dlgRes == DialogResult.Yes)
                                    {
                                        // The repeat replaces _dsParametry and every output, so
                                        // the field filling below uses the repeat's values.
                                        _dsParametry = eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask, txtZbozi.Text, 0, 0, "", m_szPaleta, "", txtCislo.Text, 0, 1, 2, m_IDCteckaPrijemKont, "", 0,
                                                                    ref szInfo, ref szCislo, ref szSarze, ref szNazev, ref nTypSkenu, ref szJednotka, ref nBaleniPocJedn, ref szBalJednotka, ref nPocetBalMax,
                                                                    ref _nScanZbozi, ref _nLastIDCisBaleni, ref _nIDCteckaPrijemKont, ref nStatus
                                                                    );
                                        // A failing repeat clears the form, yet the reader-entry
                                        // id and packaging below are still copied from that
                                        // repeat's outputs.
                                        if (nStatus != 0)
                                        {
                                            MessageBox.Show(cisChyba.GetErrText(nStatus));
                                            ClearForm();
                                            txtPaleta.Focus();
                                            _whereFocus = 1;
                                        }

                                        // _nScanZbozi 1 locks the combo on the packaging the
                                        // service chose.
                                        this.m_IDCteckaPrijemKont = _nIDCteckaPrijemKont;
                                        this.cbCisBaleni.SelectedValue = _nLastIDCisBaleni;
                                        if (_nScanZbozi == 1)
                                            cbCisBaleni.Enabled = false;
                                    }
                                    else
                                    {
                                        // No: the goods box is emptied and the combo locked, and
                                        // focus returns to the goods box for another scan.
                                        txtZbozi.Text = "";
                                        txtZbozi.Focus();
                                        cbCisBaleni.Enabled = false;
                                        _whereFocus = 2;
                                    }
                                }
                                else
                                {
                                    // Any other non-zero status is shown, and the goods box is
                                    // emptied for a new scan.
                                    MessageBox.Show(cisChyba.GetErrText(nStatus));
                                    txtZbozi.Text = "";
                                    txtZbozi.Focus();
                                    cbCisBaleni.Enabled = false;
                                    _whereFocus = 2;
                                }
                            }

                            // The step-back button is hidden after every lookup attempt.
                            this.butKrokZpet.Visible = false;
              
                            // Success means status 0, or status 3 confirmed with Yes. If the
                            // repeat after Yes returned something else, only 0 or another 3 still
                            // passes. The outputs then fill the goods fields, the package size
                            // goes to txtPocetBaleni and nPocetBalMax to txtPocetJednotek.
                            if (nStatus == 0 || (nStatus == 3 && dlgRes == DialogResult.Yes))
                            {
                                this.m_IDCteckaPrijemKont = _nIDCteckaPrijemKont;
                                cbCisBaleni.SelectedValue = _nLastIDCisBaleni;
                                // Same packaging lock as above, applied to the successful first
                                // lookup as well.
                                if (_nScanZbozi == 1)
                                    cbCisBaleni.Enabled = false;

                                // The item number shown here goes back to the service as the tenth
                                // argument of later lookups and saves.
                                this.txtCislo.Text = szCislo;
                                this.txtNazev.Text = szNazev;
                                this.lblJedn.Text = szJednotka;
                                this.lblJednBal.Text = szBalJednotka;
                                this.txtPocetBaleni.Text = Convert.ToString(nBaleniPocJedn);
                                this.txtPocetJednotek.Text = Convert.ToString(nPocetBalMax);

                                // Scan type 400 marks serial collection. SberSarze handles 200 and
                                // 300 first, then the serial dialog runs, then the parameter
                                // dialog, in that fixed order.
                                if (nTypSkenu == 400)
                                    _SberSeriovychCisel = true;
                                else _SberSeriovychCisel = false;
                                // SberSarze returns at once for types other than 200 and 300,
                                // keeping the batch values cleared above.
                                SberSarze(nTypSkenu);

                                // Serial path: the alternative count is disabled, and the dialog
                                // gets the session data and reader-entry id. Its piece count
                                // becomes both the shown count and m_nPocetScanKusu, which the
                                // save later requires.
                                if (_SberSeriovychCisel)
                                {
                                    this.butJiny.Enabled = false;
                                    // The handler is detached before ShowDialog and attached again
                                    // after it, so codes scanned inside the child dialog don't
                                    // reach SendKod. Each detach has exactly one matching attach.
                                    UnRegisterEventScanner();
                                    FrmPrijSerCislo frmPsc = new FrmPrijSerCislo( this._scanner, eanKusWS , terminalWS);
                                    frmPsc.szUser = this.szUser;
                                    frmPsc.szSluzba = this.szSluzba;
                                    frmPsc.szHeslo = this.szHeslo;
                                    frmPsc.nIDUser = this.nIDUser;
                                    frmPsc.nTyp = this.nTyp;
                                    frmPsc.nIDBht = this.nIDBht;
                                    frmPsc.nIDTask = m_nIDTask;
                                    frmPsc.szInfo = szInfo;
                                    frmPsc.nTyp_Scanu = 0;
                                    frmPsc.nIDCteckaPrijemKont = m_IDCteckaPrijemKont;

                                    // The dialog result is not checked here; the piece count is
                                    // read whatever the outcome.
                                    dlgRes = frmPsc.ShowDialog();
                                    RegisterEventScanner();
                                    // Example: five serials scanned in the dialog put "5" into the
                                    // count box and 5 into m_nPocetScanKusu.
                                    this.txtPocetBaleni.Text = frmPsc.nScanPocetKusu.ToString();
                                    txtPocetBaleni.Enabled = true;
                                    this.txtPocetBaleni.Focus();
                                    this.m_nPocetScanKusu = frmPsc.nScanPocetKusu;
                                    _whereFocus = 3;
                                }

                                // The parameter dialog is shown only when the lookup DataSet has
                                // at least one table. OK keeps the goods and moves to the count
                                // box, and any other result runs ClearForm, which also drops the
                                // pallet.
                                if (_dsParametry != null && _dsParametry.Tables.Count > 0)
                                {
                                    UnRegisterEventScanner();
                                    FrmParametrDataSet frmP = new FrmParametrDataSet(_scanner, eanKusWS, terminalWS);
                                    frmP.nIDUser = this.nIDUser;
                                    frmP.nTyp = this.nTyp;
                                    frmP.nIDBht = this.nIDBht;
                                    frmP.nIDTask = m_nIDTask;
                                    // The dialog receives the same DataSet the lookup returned,
                                    // not a copy made here.
                                    frmP.ParametrDataset = _dsParametry;
                                    frmP.IDCteckaPrijemKont = this.m_IDCteckaPrijemKont;
                                    frmP.TypCallFrom = 1;
                                    // This overwrites dlgRes from the serial dialog; only this
                                    // result matters from here on.
                                    dlgRes = frmP.ShowDialog();
                                    if (dlgRes == DialogResult.OK)
                                    {
                                        this.txtPocetJednotek.Text = Convert.ToString(nPocetBalMax);
                                        this.txtPocetBaleni.Focus();
                                        this.txtPocetBaleni.SelectAll();
                                        _whereFocus = 3;
                                    }else
                                    {
                                        // Cancelling parameters clears everything, so the operator
                                        // starts again from a pallet scan.
                                        ClearForm();
                                    }
                                    RegisterEventScanner();
                                }else
                                {
                                    this.txtPocetJednotek.Text = Convert.ToString(nPocetBalMax);
                                    this.txtPocetBaleni.Focus();
                                    this.txtPocetBaleni.SelectAll();
                                    _whereFocus = 3;
                                }
                            }

                            // The flag follows whether the goods box has text. A failed lookup has
                            // emptied the box, so the flag ends false and txtZbozi_KeyPress won't
                            // save.
                            if (txtZbozi.Text != "")
                            {
                                _bZboziIsScan = true;
                            }else
                                _bZboziIsScan = false;
                        }//else
                    }//else
                }//if
            }
            else if (m_lVratka == 1)
            {
                //++++++++++++++++++++++++++++++++++++
                int nStatus = 999;
                // Branch for m_lVratka 1, which mirrors the branch above with these differences:
                // the pallet request always sends 0 as packaging id, does not reset _bZboziIsScan
                // or m_szSarze, and ignores _nScanZbozi 50; the wrong-EAN case also records
                // _whereFocus 2.
                string szInfo = "";
                string szCislo = "";
                string szNazev = "";
                string szJednotka = "";
                string szBalJednotka = "";
                int nTypSkenu = 0;
                double nBaleniPocJedn = 0;
                string szSarze = "";
                double nPocetBalMax = 0;
                int _nIDCteckaPrijemKont = 0;
                int _nLastIDCisBaleni = 0;
                int _nScanZbozi = 0;
                //++++++++++++++++++++++++++++++++++++

                if (m_szPaleta.Length == 0 || txtPaleta.Focused)
                {
                    // The pallet scan here keeps m_szSarze and _bZboziIsScan as they were.
                    m_IDCteckaPrijemKont = 0;
                    m_nSarze = 0;
                    txtPaleta.Text = m_szPaleta = kod;

                    // Same pallet request as the first branch, except the packaging id is fixed at
                    // 0 whatever the combo shows.
                    eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask, "", 0, 0, "", m_szPaleta, "", "", 0, 2, 1, 0, "", 0,
                        ref szInfo, ref szCislo, ref szSarze, ref szNazev, ref nTypSkenu, ref szJednotka, ref nBaleniPocJedn, ref szBalJednotka, ref nPocetBalMax, ref _nScanZbozi, ref _nLastIDCisBaleni, ref _nIDCteckaPrijemKont, 
                        ref nStatus);
                    // The goods fields are emptied after the reply, as in the first branch.
                    this.lblInfo.Text = szInfo;
                    txtZbozi.Text = "";
                    txtCislo.Text = "";
                    txtNazev.Text = "";
                    txtPocetBaleni.Text = "";
                    txtPocetJednotek.Text = "";
                    lblJednBal.Text = "";
                    lblJedn.Text = "";
                    txtPocetBaleni.Enabled = true;
                    if (nStatus != 0)
                    {
                        MessageBox.Show(cisChyba.GetErrText(nStatus));
                        ClearForm();
                        txtPaleta.Focus();
                        _whereFocus = 1;
                    }else
                    {
                        txtZbozi.Focus();
                        _whereFocus = 2;
                    }    
                }else
                {
                    // The goods part of this branch follows the first branch step for step: repeat
                    // scan saves, empty box looks up, a different code is rejected.
                    if (m_szPaleta.Length != 0)
                    {
                        // Same JeCislo filtering as above.
                        string szRetezecZbozi = "";
                        string szRetezec = kod;

                        for (int i = 0; i < szRetezec.Length; i++)
                        {
                            if (JeCislo(szRetezec.Substring(i, 1))) szRetezecZbozi += szRetezec.Substring(i, 1);
                        }
                        // A repeat of the goods shown leads to the save request when a package
                        // count is present.
                        if (szRetezecZbozi == txtZbozi.Text)
                        {
                            // Here the save does send the selected packaging, unlike the pallet
                            // request of this branch.
                            int ID_aktualnihoCisBaleni = Convert.ToInt32(cbCisBaleni.SelectedValue);
                            if (nJedn != 0)
                            {
                                // Same save request as the first branch; success empties
                                // m_szPaleta.
                                eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask, txtZbozi.Text, nBal, nJedn, m_szSarze, txtPaleta.Text, m_nSarze.ToString(),
                                    txtCislo.Text, 0, 3, 1, m_IDCteckaPrijemKont, "", ID_aktualnihoCisBaleni,
                                    ref szInfo, ref szCislo, ref szSarze, ref szNazev, ref nTypSkenu, ref szJednotka, ref nBaleniPocJedn, ref szBalJednotka, ref nPocetBalMax,
                                    ref _nScanZbozi, ref _nLastIDCisBaleni, ref _nIDCteckaPrijemKont, ref nStatus
                                    );
                                this.lblInfo.Text = szInfo;

                                if (nStatus == 0)
                                {
                                    m_szPaleta = "";
                                    this.txtPocetBaleni.Enabled = false;
                                    this.txtPaleta.Focus();
                                    _whereFocus = 1;
                                }
                            }else
                            {
                                this.txtPocetBaleni.Focus();
                                txtPocetBaleni.SelectAll();
                                _whereFocus = 3;
                            }
                            cbCisBaleni.Enabled = true;
                        }
                        else
                        {
                            // Raw code compared with the goods box; on a mismatch, focus is also
                            // recorded as the goods box.
                            if (txtZbozi.Text.Length != 0 && kod != txtZbozi.Text)
                            {
                                MessageBox.Show("Špatný EAN!");
                                txtZbozi.Focus();
                                // Recorded so SetLastFocus and the combo handler bring the
                                // operator back to the goods box.
                                _whereFocus = 2;
                            }
                            else
                            {
                                // New lookup for this branch, identical to the first branch's
                                // lookup request.
                                m_szSarze = "";
                                butStorno.Enabled = true;
                                butJiny.Enabled = true;
                                txtPocetBaleni.Enabled = true;
                                txtZbozi.Text = szRetezecZbozi;
                                // The returned DataSet again decides whether the parameter dialog
                                // appears.
                                _dsParametry = eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask, txtZbozi.Text, 0, 0, "", m_szPaleta, "", txtCislo.Text, 0, 1, 1, 0, "", 0,
                                    ref szInfo, ref szCislo, ref szSarze, ref szNazev, ref nTypSkenu, ref szJednotka, ref nBaleniPocJedn, ref szBalJednotka, ref nPocetBalMax,
                                    ref _nScanZbozi, ref _nLastIDCisBaleni, ref _nIDCteckaPrijemKont, ref nStatus
                                    );
                                this.lblInfo.Text = szInfo;
                                DialogResult dlgRes = DialogResult.Abort;
                                if (nStatus != 0)
                                {
                                    if (nStatus == 3)
                                    {
                                        MessageBoxButtons butt = MessageBoxButtons.YesNo;
                                        dlgRes = MessageBox.Show(cisChyba.GetErrText(nStatus), "Kontrola příjmu", butt, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
                                        if (dlgRes == DialogResult.Yes)
                                        {
                                            _dsParametry = eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask, txtZbozi.Text, 0, 0, "", m_szPaleta, "", txtCislo.Text, 0, 1, 2, m_IDCteckaPrijemKont, "", 0,
                                                                    ref szInfo, ref szCislo, ref szSarze, ref szNazev, ref nTypSkenu, ref szJednotka, ref nBaleniPocJedn, ref szBalJednotka, ref nPocetBalMax,
                                                                    ref _nScanZbozi, ref _nLastIDCisBaleni, ref _nIDCteckaPrijemKont, ref nStatus
                                                                    );
                                            if (nStatus != 0)
                                            {
                                                MessageBox.Show(cisChyba.GetErrText(nStatus));
                                                ClearForm();
                                                txtPaleta.Focus();
                                                _whereFocus = 1;
                                            }

                                            this.m_IDCteckaPrijemKont = _nIDCteckaPrijemKont;
                                            this.cbCisBaleni.SelectedValue = _nLastIDCisBaleni;
                                            if (_nScanZbozi == 1)
                                                cbCisBaleni.Enabled = false;
                                        }
                                        else
                                        {
                                            txtZbozi.Text = "";
                                            txtZbozi.Focus();
                                            cbCisBaleni.Enabled = false;
                                            _whereFocus = 2;
                                        }
                                    }else
                                    {
                                        MessageBox.Show(cisChyba.GetErrText(nStatus));
                                        txtZbozi.Text = "";
                                        txtZbozi.Focus();
                                        cbCisBaleni.Enabled = false;
                                        _whereFocus = 2;
                                    }
                                }

                                this.butKrokZpet.Visible = false;
                                // Same success test: status 0, or status 3 confirmed with Yes.
                                if (nStatus == 0 || (nStatus == 3 && dlgRes == DialogResult.Yes))
                                {
                                    this.m_IDCteckaPrijemKont = _nIDCteckaPrijemKont;
                                    cbCisBaleni.SelectedValue = _nLastIDCisBaleni;
                                    if (_nScanZbozi == 1)
                                        cbCisBaleni.Enabled = false;

                                    this.txtCislo.Text = szCislo;
                                    this.txtNazev.Text = szNazev;
                                    this.lblJedn.Text = szJednotka;
                                    this.lblJednBal.Text = szBalJednotka;
                                    this.txtPocetBaleni.Text = Convert.ToString(nBaleniPocJedn);
                                    this.txtPocetJednotek.Text = Convert.ToString(nPocetBalMax);

                                    // Serial, batch and parameter steps run in the same order as
                                    // in the first branch.
                                    if (nTypSkenu == 400)
                                        _SberSeriovychCisel = true;
                                    else _SberSeriovychCisel = false;
                                    SberSarze(nTypSkenu);

                                    if (_SberSeriovychCisel)
                                    {
                                        this.butJiny.Enabled = false;
                                        UnRegisterEventScanner();
                                        FrmPrijSerCislo frmPsc = new FrmPrijSerCislo(this._scanner, eanKusWS, terminalWS);
                                        frmPsc.szUser = this.szUser;
                                        frmPsc.szSluzba = this.szSluzba;
                                        frmPsc.szHeslo = this.szHeslo;
                                        frmPsc.nIDUser = this.nIDUser;
                                        frmPsc.nTyp = this.nTyp;
                                        frmPsc.nIDBht = this.nIDBht;
                                        frmPsc.nIDTask = m_nIDTask;
                                        frmPsc.szInfo = szInfo;
                                        frmPsc.nTyp_Scanu = 0;
                                        frmPsc.nIDCteckaPrijemKont = m_IDCteckaPrijemKont;

                                        dlgRes = frmPsc.ShowDialog();
                                        RegisterEventScanner();
                                        this.txtPocetBaleni.Text = frmPsc.nScanPocetKusu.ToString();
                                        txtPocetBaleni.Enabled = true;
                                        this.txtPocetBaleni.Focus();
                                        this.m_nPocetScanKusu = frmPsc.nScanPocetKusu;
                                        _whereFocus = 3;
                                    }

                                    // Parameter dialog with the same OK and cancel handling as
                                    // above.
                                    if (_dsParametry != null && _dsParametry.Tables.Count > 0)
                                    {
                                        UnRegisterEventScanner();
                                        FrmParametrDataSet frmP = new FrmParametrDataSet(_scanner, eanKusWS, terminalWS);
                                        frmP.nIDUser = this.nIDUser;
                                        frmP.nTyp = this.nTyp;
                                        frmP.nIDBht = this.nIDBht;
                                        frmP.nIDTask = m_nIDTask;
                                        frmP.ParametrDataset = _dsParametry;
                                        frmP.IDCteckaPrijemKont = this.m_IDCteckaPrijemKont;
                                        frmP.TypCallFrom = 1;
                                        dlgRes = frmP.ShowDialog();
                                        if (dlgRes == DialogResult.OK)
                                        {
                                            this.txtPocetJednotek.Text = Convert.ToString(nPocetBalMax);
                                            this.txtPocetBaleni.Focus();
                                            this.txtPocetBaleni.SelectAll();
                                            _whereFocus = 3;
                                        }else
                                        {
                                            ClearForm();
                                        }
                                        RegisterEventScanner();
                                    }else
                                    {
                                        this.txtPocetJednotek.Text = Convert.ToString(nPocetBalMax);
                                        this.txtPocetBaleni.Focus();
                                        this.txtPocetBaleni.SelectAll();
                                        _whereFocus = 3;
                                    }
                                }

                                // Flag set from the goods box text, as in the first branch.
                                if (txtZbozi.Text != "")
                                {
                                    _bZboziIsScan = true;
                                }else
                                    _bZboziIsScan = false;
                            } //else
                        }//else
                    }//if
                }
            }
        }
	
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the base disposal runs. The scanner and web-service objects belong to the
			// caller; the scan handler is removed in FrmKontPrijEANHromad_Closed.
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.label6 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.lblInfo = new System.Windows.Forms.Label();
            this.butPrerusit = new System.Windows.Forms.Button();
            this.butStorno = new System.Windows.Forms.Button();
            this.txtPocetBaleni = new System.Windows.Forms.TextBox();
            this.txtPaleta = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.lblJednBal = new System.Windows.Forms.Label();
            this.butUkoncit = new System.Windows.Forms.Button();
            this.butJiny = new System.Windows.Forms.Button();
            this.txtZbozi = new System.Windows.Forms.TextBox();
            this.txtCislo = new System.Windows.Forms.TextBox();
            this.txtNazev = new System.Windows.Forms.TextBox();
            this.lblJedn = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtPocetJednotek = new System.Windows.Forms.TextBox();
            this.butSeznam = new System.Windows.Forms.Button();
            this.butKrokZpet = new System.Windows.Forms.Button();
            this.cbCisBaleni = new System.Windows.Forms.ComboBox();
            this.btnSeznamZbozi = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(4, 88);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(53, 19);
            this.label6.Text = "Zboží";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(4, 150);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(53, 34);
            this.label4.Text = "Počet balení";
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new System.Drawing.Point(4, 3);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(228, 53);
            // 
            // butPrerusit
            // 
            this.butPrerusit.Location = new System.Drawing.Point(4, 248);
            this.butPrerusit.Name = "butPrerusit";
            this.butPrerusit.Size = new System.Drawing.Size(76, 20);
            this.butPrerusit.TabIndex = 16;
            this.butPrerusit.Text = "Přerušit";
            this.butPrerusit.Click += new System.EventHandler(this.butPrerusit_Click);
            this.butPrerusit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // butStorno
            // 
            this.butStorno.Location = new System.Drawing.Point(160, 248);
            this.butStorno.Name = "butStorno";
            this.butStorno.Size = new System.Drawing.Size(72, 20);
            this.butStorno.TabIndex = 18;
            this.butStorno.Text = "Storno";
            this.butStorno.Click += new System.EventHandler(this.butStorno_Click);
            this.butStorno.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // txtPocetBaleni
            // 
            this.txtPocetBaleni.AcceptsTab = true;
            this.txtPocetBaleni.Location = new System.Drawing.Point(65, 156);
            this.txtPocetBaleni.Name = "txtPocetBaleni";
            this.txtPocetBaleni.Size = new System.Drawing.Size(41, 23);
            this.txtPocetBaleni.TabIndex = 7;
            this.txtPocetBaleni.TextChanged += new System.EventHandler(this.txtPocetBaleni_TextChanged);
            this.txtPocetBaleni.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPocetBaleni_KeyPress);
            // 
            // txtPaleta
            // 
            this.txtPaleta.Location = new System.Drawing.Point(65, 60);
            this.txtPaleta.Name = "txtPaleta";
            this.txtPaleta.ReadOnly = true;
            this.txtPaleta.Size = new System.Drawing.Size(132, 23);
            this.txtPaleta.TabIndex = 3;
            this.txtPaleta.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(4, 60);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(55, 23);
            this.label5.Text = "Paleta";
            // 
            // lblJednBal
            // 
            this.lblJednBal.Location = new System.Drawing.Point(112, 158);
            this.lblJednBal.Name = "lblJednBal";
            this.lblJednBal.Size = new System.Drawing.Size(24, 16);
            // 
            // butUkoncit
            // 
            this.butUkoncit.Location = new System.Drawing.Point(160, 224);
            this.butUkoncit.Name = "butUkoncit";
            this.butUkoncit.Size = new System.Drawing.Size(72, 20);
            this.butUkoncit.TabIndex = 15;
            this.butUkoncit.Text = "Ukončit";
            this.butUkoncit.Click += new System.EventHandler(this.butUkoncit_Click);
            this.butUkoncit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // butJiny
            // 
            this.butJiny.Location = new System.Drawing.Point(84, 248);
            this.butJiny.Name = "butJiny";
            this.butJiny.Size = new System.Drawing.Size(72, 20);
            this.butJiny.TabIndex = 17;
            this.butJiny.Text = "Jiný počet";
            this.butJiny.Click += new System.EventHandler(this.butJiny_Click);
            this.butJiny.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // txtZbozi
            // 
            this.txtZbozi.Location = new System.Drawing.Point(65, 84);
            this.txtZbozi.Name = "txtZbozi";
            this.txtZbozi.Size = new System.Drawing.Size(132, 23);
            this.txtZbozi.TabIndex = 4;
            this.txtZbozi.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtZbozi_KeyPress);
            // 
            // txtCislo
            // 
            this.txtCislo.AcceptsTab = true;
            this.txtCislo.Enabled = false;
            this.txtCislo.Location = new System.Drawing.Point(65, 108);
            this.txtCislo.Name = "txtCislo";
            this.txtCislo.ReadOnly = true;
            this.txtCislo.Size = new System.Drawing.Size(166, 23);
            this.txtCislo.TabIndex = 6;
            // 
            // txtNazev
            // 
            this.txtNazev.Enabled = false;
            this.txtNazev.Location = new System.Drawing.Point(65, 132);
            this.txtNazev.Name = "txtNazev";
            this.txtNazev.ReadOnly = true;
            this.txtNazev.Size = new System.Drawing.Size(166, 23);
            this.txtNazev.TabIndex = 5;
            // 
            // lblJedn
            // 
            this.lblJedn.Location = new System.Drawing.Point(112, 191);
            this.lblJedn.Name = "lblJedn";
            this.lblJedn.Size = new System.Drawing.Size(24, 16);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(5, 182);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(60, 39);
            this.label2.Text = "Počet jednotek";
            // 
            // txtPocetJednotek
            // 
            this.txtPocetJednotek.AcceptsTab = true;
            this.txtPocetJednotek.Location = new System.Drawing.Point(65, 184);
            this.txtPocetJednotek.Name = "txtPocetJednotek";
            this.txtPocetJednotek.ReadOnly = true;
            this.txtPocetJednotek.Size = new System.Drawing.Size(41, 23);
            this.txtPocetJednotek.TabIndex = 10;
            this.txtPocetJednotek.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPocetJednotek_KeyPress);
            // 
            // butSeznam
            // 
            this.butSeznam.Location = new System.Drawing.Point(84, 224);
            this.butSeznam.Name = "butSeznam";
            this.butSeznam.Size = new System.Drawing.Size(72, 20);
            this.butSeznam.TabIndex = 1;
            this.butSeznam.Text = "Zboží NO";
            this.butSeznam.Click += new System.EventHandler(this.butSeznam_Click);
            // 
            // butKrokZpet
            // 
            this.butKrokZpet.Location = new System.Drawing.Point(159, 201);
            this.butKrokZpet.Name = "butKrokZpet";
            this.butKrokZpet.Size = new System.Drawing.Size(76, 20);
            this.butKrokZpet.TabIndex = 0;
            this.butKrokZpet.Text = "Krok zpět";
            this.butKrokZpet.Visible = false;
            this.butKrokZpet.Click += new System.EventHandler(this.butKrokZpet_Click);
            // 
            // cbCisBaleni
            // 
            this.cbCisBaleni.Location = new System.Drawing.Point(142, 156);
            this.cbCisBaleni.Name = "cbCisBaleni";
            this.cbCisBaleni.Size = new System.Drawing.Size(89, 23);
            this.cbCisBaleni.TabIndex = 19;
            this.cbCisBaleni.SelectedIndexChanged += new System.EventHandler(this.cbCisBaleni_SelectedIndexChanged);
            // 
            // btnSeznamZbozi
            // 
            this.btnSeznamZbozi.Location = new System.Drawing.Point(4, 224);
            this.btnSeznamZbozi.Name = "btnSeznamZbozi";
            this.btnSeznamZbozi.Size = new System.Drawing.Size(76, 20);
            this.btnSeznamZbozi.TabIndex = 27;
            this.btnSeznamZbozi.Text = "Seznam zb.";
            this.btnSeznamZbozi.Click += new System.EventHandler(this.btnSeznamZbozi_Click);
            // 
            // FrmKontPrijEANHromad
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(238, 296);
            this.ControlBox = false;
            this.Controls.Add(this.btnSeznamZbozi);
            this.Controls.Add(this.cbCisBaleni);
            this.Controls.Add(this.butKrokZpet);
            this.Controls.Add(this.butSeznam);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.txtPaleta);
            this.Controls.Add(this.txtZbozi);
            this.Controls.Add(this.txtNazev);
            this.Controls.Add(this.txtCislo);
            this.Controls.Add(this.txtPocetBaleni);
            this.Controls.Add(this.lblJednBal);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtPocetJednotek);
            this.Controls.Add(this.lblJedn);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.butUkoncit);
            this.Controls.Add(this.butPrerusit);
            this.Controls.Add(this.butJiny);
            this.Controls.Add(this.butStorno);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmKontPrijEANHromad";
            this.Text = "Kontrola příjmu";
            this.Load += new System.EventHandler(this.FrmPrijemKos_Load);
            this.Closed += new System.EventHandler(this.FrmKontPrijEANHromad_Closed);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frm_KeyPress);
            this.ResumeLayout(false);

		}
		#endregion

        #region KeyPress

        /// <summary>
        /// Wired to butPrerusit, butStorno, butUkoncit, butJiny and txtPaleta. Enter on a button
        /// becomes that button's digit, other keys on buttons pass to SetKey unchanged, so typing 0
        /// to 4 on any of these buttons fires the matching action.
        /// </summary>
        private void but_KeyPress(object sender, KeyPressEventArgs e)
        {
            char nChar = e.KeyChar;

            // Backspace (8) is ignored entirely.
            if (nChar == 8) return;
            // sender.GetType() is compared exactly, so only plain Button and TextBox instances
            // match these branches.
            if (nChar == '\r' && sender.GetType() == typeof(Button))
            {  //Enter
                Button but = (Button)sender;
                // Example: Enter on butUkoncit gives '3', and SetKey then calls butUkoncit_Click.
                // The second chain starts with a plain if, but a button equals only one field, so
                // each button still gets one digit.
                if (but == this.butSeznam) nChar = '4';
                else if (but == this.butUkoncit) nChar = '3';
                // For butSeznam or butUkoncit none of these comparisons match, so the digit set
                // just above is kept.
                if (but == this.butPrerusit) nChar = '2';
                else if (but == this.butJiny) nChar = '1';
                else if (but == this.butStorno) nChar = '0';
            }
            else if (sender.GetType() == typeof(TextBox))
            {
                // In a text box only Enter in txtPaleta does anything: it moves focus to the goods
                // box and marks the key handled.
                if (nChar == '\r')
                {
                    TextBox txt = (TextBox)sender;
                    if (txt == this.txtPaleta)
                    {
                        e.Handled = true;
                        txtZbozi.Focus();
                        txtZbozi.SelectAll();
                        _whereFocus = 2;
                    }
                }
                // Text-box keys never reach SetKey, so digits typed in the pallet box stay text.
                return;
            }
            // An Enter on a button not in the list stays '\r', and SetKey ignores it.
            this.SetKey(nChar, e);
        }

        /// <summary>
        /// Maps '0' to butStorno, '1' to butJiny, '2' to butPrerusit, '3' to butUkoncit and '4' to
        /// butSeznam. Each case focuses the button, calls its click handler with the key event as
        /// arguments, and marks the key handled so the digit is not inserted anywhere.
        /// </summary>
        public void SetKey(char cText, KeyPressEventArgs e)
        {
            // Characters outside '0' to '4' fall through with e.Handled left as it was.
            switch (cText)
            {
                case '0':
                    {
                        butStorno.Focus();
                        // The handler is called directly, so it runs even if the button is
                        // disabled.
                        this.butStorno_Click(butStorno, e);
                        e.Handled = true;
                        break;
                    }
                case '1':
                    {
                        this.butJiny.Focus();
                        this.butJiny_Click(butJiny, e);
                        e.Handled = true;
                        break;
                    }
                case '2':
                    {
                        //Přerušit
                        butPrerusit.Focus();
                        this.butPrerusit_Click(butPrerusit, e);
                        e.Handled = true;
                        break;
                    }
                case '3':
                    {
                        butUkoncit.Focus();
                        this.butUkoncit_Click(butUkoncit, e);
                        e.Handled = true;
                        break;
                    }
                case '4':
                    {
                        this.butSeznam.Focus();
                        this.butSeznam_Click(butSeznam, e);
                        e.Handled = true;
                        break;
                    }
            }
        }

        /// <summary>
        /// The form's own KeyPress. Enter coming from the goods box sends its text through SendKod
        /// like a scan, and SetKey then runs for every key, so 0 to 4 also work as shortcuts here.
        /// </summary>
        private void frm_KeyPress(object sender, KeyPressEventArgs e)
        {
            char nChar = e.KeyChar;

            if (nChar == '\r')
            {  //Enter
                TextBox txtBox = sender as TextBox;
                // The as cast gives null for a non-TextBox sender, so the comparison fails and
                // nothing is sent.
                if (txtBox == this.txtZbozi)
                {
                    e.Handled = true;
                    // Marked handled first, so the Enter is not processed further as a keystroke.
                    this.SendKod(txtZbozi.Text);
                }
            }
            // Runs for every key, including the Enter just handled; SetKey ignores '\r'.
            this.SetKey(nChar, e);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Session values the caller sets before showing the form. They are passed into every
        /// service call and copied into each child dialog.
        /// </summary>
        public string szSluzba
		{
			get{ return m_szSluzba; } 
			set{ m_szSluzba = value; }
		}
	
		public string szUser
		{
			get{ return m_szUser; } 
			set{ m_szUser = value; }
		}

		public int nIDUser
		{
			get{ return m_nIDUser; } 
			set{ m_nIDUser = value; }
		}

		public int nIDBht
		{
			get{ return m_nIDBht; } 
			set{ m_nIDBht = value; }
		}

		  public int nTyp
		{
			get{ return m_nTyp; } 
			set{ m_nTyp = value; }
		}

	  public string szIPAdresa
		{
			get{ return m_szIPAdresa; } 
			set{ m_szIPAdresa = value; }
		}

		public string szHeslo
		{
			get{ return m_szHeslo; } 
			set{ m_szHeslo = value; }
		}

		/// <summary>
		/// Read-write access to m_nIDTask, which the constructor sets to 0.
		/// </summary>
		public int nIDTask
		{
			get{ return m_nIDTask; } 
			set{ m_nIDTask = value; }
		}

		/// <summary>
		/// Read-only; the instance is created in the constructor.
		/// </summary>
		public DevTerminal.Library.CisChyba cisChyba
		{
			get{ return m_cisChyba; }
		}

		/// <summary>
		/// Reads and writes the info label directly. A value set before Load stays visible until
		/// the first service reply overwrites lblInfo.Text.
		/// </summary>
		public string szInfo
		{
			get{ return lblInfo.Text; } 
			set{ lblInfo.Text = value; }
		}

		public CultureInfo CultureInfo
		{
			get => m_cultureInfo;
            set => m_cultureInfo = value;
        }		
		#endregion

		/// <summary>
		/// Prepares the screen and loads the packaging list before the first scan. Failures are
		/// reported in the form and it stays open, so the operator can still work or leave.
		/// </summary>
		private void FrmPrijemKos_Load(object sender, System.EventArgs e)
		{
			int nStatus = 0;
			string szInfo = "";
			string szCislo = "";
			string szNazev = "";
			int nTypSkenu = 0;
            double nBaleniPocJedn = 0;
			string szJednotka = "";
		    string szBalJednotka = "";
			double nPocetBalMax = 0;
            int _nIDCteckaPrijemKont = 0;
            int _nLastIDCisBaleni = 0;
            int _nScanZbozi = 0;

			string szSarze = "";

            DialogResult dlgRes;
            MessageBoxButtons buts;

			try
			{
                // Must run first so the form takes its full-screen size before focus and data are
                // set.
                NastavVelikostFormulare();

                // The bar is enabled only if it is not already open; FrmKontPrijEANHromad_Closed
                // does the opposite check on close.
                if (!_scanner.IsOpenBar()) _scanner.EnableBar();

                txtPocetBaleni.Text = "";
             
				m_szPaleta = "";

                // Packaging-list request (twelfth argument 20) with no pallet or goods. It returns
                // the DataSet whose first table fills the combo.
                dsBaleni = eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask, "", 0, 0, "", "", "", "", 0, 20, 1, 0, "", 0,
                        ref szInfo, ref szCislo, ref szSarze, ref szNazev, ref nTypSkenu, ref szJednotka, ref nBaleniPocJedn, ref szBalJednotka, ref nPocetBalMax, ref _nScanZbozi, ref _nLastIDCisBaleni, ref _nIDCteckaPrijemKont,
                        ref nStatus);

				// On failure the combo stays unbound, so SelectedValue is null and every packaging
				// id sent later is 0.
				if (nStatus != 0)
				{
					MessageBox.Show(cisChyba.GetErrText(nStatus));
                    ClearForm();
                    txtPaleta.Focus();
                  
                }
                else 
                {
                    //Nastaveni paramteru cbCisBaleni
                    if (dsBaleni != null)
                    {
                        // The combo shows the szNazev column and returns the lIDCisBaleni column
                        // as SelectedValue, which Convert.ToInt32 turns into the packaging id
                        // elsewhere. A DataSet with no tables makes Tables[0] throw into the catch
                        // below.
                        cbCisBaleni.DataSource = dsBaleni.Tables[0].DefaultView;
                        cbCisBaleni.DisplayMember = "szNazev";
                        cbCisBaleni.ValueMember = "lIDCisBaleni";
                    }

                }

				// Focus always ends on the pallet box, because the first code must be a pallet.
				this.txtPaleta.Focus();
                _whereFocus = 1;
            }

			catch(System.Exception m)
			{
				// Two messages are shown: the exception text, then a fixed connection dialog.
				MessageBox.Show(m.Message);
				buts = MessageBoxButtons.OK;
				dlgRes = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", buts, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2); 
			}
		}


        /// <summary>
        /// Switches the form to full screen through the NERO interop helper, then shrinks its
        /// height by 20 pixels. Example: a 240 by 320 form becomes 240 by 300.
        /// </summary>
        private void NastavVelikostFormulare()
        {
            // Called from Load after the controls exist.
            NERO.WindowsCE.Interop.FullScreen.StartFullScreen(this);
            // Width is kept; only the height changes.
            Size size = new Size(this.Size.Width, this.Size.Height - 20);
            this.Size = size;
        }

        /// <summary>
        /// Empties the pallet and goods fields and the pallet code, so the next code is taken as a
        /// pallet. m_szSarze, m_IDCteckaPrijemKont, m_nPocetScanKusu, the info label and the combo
        /// are left as they are.
        /// </summary>
        private void ClearForm()
        {
            txtPaleta.Text = "";
            txtZbozi.Text = "";
            txtPocetBaleni.Text = "";
            txtPocetJednotek.Text = "";
            txtCislo.Text = "";
            txtNazev.Text = "";
            lblJedn.Text = "";
            lblJednBal.Text = "";
            // Emptying m_szPaleta is what makes SendKod and txtZbozi_KeyPress treat the next input
            // as a pallet.
            m_szPaleta = "";
            // Resets only the numeric batch; the batch text keeps its value until the next pallet
            // scan or lookup resets it.
            m_nSarze = 0;
            _bZboziIsScan = false;
            _SberSeriovychCisel = false;
            txtPaleta.Focus();
            _whereFocus = 1;
        }

        private bool TestFldIsEmpty()
        {
            return true;
        }
      
        /// <summary>
        /// Storno: ClearForm plus re-enabling the packaging combo that a lookup may have locked.
        /// </summary>
        private void butStorno_Click(object sender, System.EventArgs e)
		{
            ClearForm();
            txtPaleta.Focus();
            // Lookups and status-3 refusals can lock the combo; this is the way to free it.
            cbCisBaleni.Enabled = true;
            _whereFocus = 1;
        }

		/// <summary>
		/// Opens FormJiny to enter a different unit count for the goods shown. It needs both an
		/// item number and a package count on screen; OK writes the dialog's fPocet into
		/// txtPocetJednotek.
		/// </summary>
		private void butJiny_Click(object sender, System.EventArgs e)
		{
			FormJiny fJiny;
			string szPocet;
			DialogResult dlgRes;
            MessageBoxButtons buts;

            try
			{
             
				// Example: before any lookup txtCislo is empty, so the operator sees the no-goods
				// message and focus stays on the button.
				if(this.txtCislo.Text.Length != 0 && this.txtPocetBaleni.Text.Length != 0)
				{
					m_szCislo = this.txtCislo.Text;
					fJiny = new FormJiny(eanKusWS );
					fJiny.nIDUser = this.nIDUser;
					fJiny.nIDBht = this.nIDBht;
					fJiny.nIDTask = this.nIDTask;
					fJiny.szCislo = this.txtCislo.Text;
					fJiny.szCarKod = this.txtZbozi.Text;
					fJiny.szPaleta = this.txtPaleta.Text;

					// The dialog works with eanKusWS and the ids copied above.
					dlgRes = fJiny.ShowDialog();
					if(dlgRes == DialogResult.OK)
					{
						// Written as text, so the next parse of the units box reads it with the
						// current culture.
						szPocet = fJiny.fPocet.ToString();
						this.txtPocetJednotek.Text = szPocet;
                        this.txtZbozi.Focus();
                        _whereFocus = 2;
                    }
                    else
                    {
                        // Cancel keeps focus on this button and records 4 so SetLastFocus returns
                        // here.
                        butJiny.Focus();
                        _whereFocus = 4;
                    }
				}
				else 
				{
					MessageBox.Show("Není zadáno zboží!");
					this.butJiny.Focus();
                    _whereFocus = 4;
                }
			}
			catch(System.Exception m)
			{
				MessageBox.Show(m.Message);
				buts = MessageBoxButtons.OK;
				dlgRes = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", buts, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2); 
			}
        }

        /// <summary>
        /// Interrupt request (twelfth argument 5, thirteenth 2) carrying only the goods code.
        /// Status 0 ends the form with OK; on an exception the operator is asked whether to close
        /// it.
        /// </summary>
        private void butPrerusit_Click(object sender, System.EventArgs e)
		{
			int nStatus = 999;
			string szInfo = "";
			string szCislo = "";
			string szNazev = "";
			int nTypSkenu = 0;
			double nBaleniPocJedn = 0;
			string szJednotka = "";
          	string szBalJednotka = "";
			double nPocetBalMax = 0;
            int _nIDCteckaPrijemKont = 0;
            int _nLastIDCisBaleni = 0;
            int _nScanZbozi = 0;
            string szSarze = "";
			DialogResult dlgRes;
            MessageBoxButtons buts;

			try
			{
				// Counts, pallet and batch are not sent with this request.
				this.eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(this.nIDUser, this.nIDBht, m_nIDTask, this.txtZbozi.Text, 0, 0, "", "", "", "", 0, 5, 2, 0, "", 0,
                        ref szInfo, ref szCislo, ref szSarze, ref szNazev, ref nTypSkenu, ref szJednotka, ref nBaleniPocJedn, ref szBalJednotka, ref nPocetBalMax, ref _nScanZbozi, ref _nLastIDCisBaleni, ref _nIDCteckaPrijemKont,
                        ref nStatus);
                this.lblInfo.Text = szInfo;
				
				if (nStatus == 0)
				{
					// Setting DialogResult on a form shown with ShowDialog closes it and hands OK
					// to the caller.
					DialogResult = DialogResult.OK;
				}
				else 
				{
					MessageBox.Show(cisChyba.GetErrText(nStatus));
					this.txtZbozi.Focus();
                    _whereFocus = 2;
                }
			}
			catch(System.Exception m)
			{
				MessageBox.Show(m.Message);
				// Yes/No with No as default, so an accidental Enter keeps the form open.
				buts = MessageBoxButtons.YesNo;
				dlgRes = MessageBox.Show("Není signál. Nelze zpracovat požadavek. Chcete program ukončit?", "CHYBA SPOJENÍ", buts, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2); 
				
				if (dlgRes == DialogResult.Yes)
				{
					this.Close();
				}
                
			}
        }


        /// <summary>
        /// Finish. Counts are parsed as in SendKod, the operator confirms, and the finish request
        /// (twelfth argument 4, thirteenth 3) is sent. Status 96 asks a second question and, on
        /// Yes, sends a follow-up (9, 3) without goods. Status 0 from either call closes the form
        /// with OK.
        /// </summary>
        private void butUkoncit_Click(object sender, System.EventArgs e)
		{
            double nJedn = 0, nBal = 0;

            try
            {
                // The same parsing rules as SendKod: empty gives 0, unreadable text stops with a
                // message.
                if (!string.IsNullOrEmpty(txtPocetBaleni.Text))
                {
                    try
                    {
                        if (IsDouble(txtPocetBaleni.Text))
                        {
                            nJedn = double.Parse(txtPocetBaleni.Text, System.Globalization.NumberStyles.Any, CultureInfo.CurrentCulture.NumberFormat);
                        }
                        else
                        {
                            MessageBox.Show("Musíte zadat správně počet."); return;
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Musíte zadat správně počet."); return;
                    }
                }

                if (!string.IsNullOrEmpty(txtPocetJednotek.Text))
                {
                    try
                    {
                        if (IsDouble(txtPocetJednotek.Text))
                        {
                            nBal = double.Parse(txtPocetJednotek.Text, System.Globalization.NumberStyles.Any, CultureInfo.CurrentCulture.NumberFormat);
                        }
                        else
                        {
                            MessageBox.Show("Musíte zadat správně počet."); return;
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Musíte zadat správně počet."); return;
                    }
                }

                int nStatus = 999;
                string szInfo = "";
                string szCislo = "";
                string szNazev = "";
                int nTypSkenu = 0;
                double nBaleniPocJedn = 0;
                string szJednotka = "";
                string szBalJednotka = "";
                double nPocetBalMax = 0;
                int _nIDCteckaPrijemKont = 0;
                int _nLastIDCisBaleni = 0;
                int _nScanZbozi = 0;
                string szSarze = "";

                MessageBoxButtons buts = MessageBoxButtons.YesNo;

                // The confirmation defaults to No; No returns focus to the goods box without a
                // call.
                if (MessageBox.Show("Opravdu uložit data?", "Uložit", buts, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    // Sends the goods code and both counts, nBal fifth and nJedn sixth, with no
                    // pallet or batch.
                    this.eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(this.nIDUser, this.nIDBht, m_nIDTask, this.txtZbozi.Text, nBal, nJedn, "", "", "", "", 0, 4, 3, 0, "", 0,
                        ref szInfo, ref szCislo, ref szSarze, ref szNazev, ref nTypSkenu, ref szJednotka, ref nBaleniPocJedn, ref szBalJednotka, ref nPocetBalMax, 
                        ref _nScanZbozi, ref _nLastIDCisBaleni, ref _nIDCteckaPrijemKont, ref nStatus);
                    this.lblInfo.Text = szInfo;

                    // Only status 96 leads to the second prompt, which shows that status's error
                    // text as the question.
                    if (nStatus == 96)
                    {
                        buts = MessageBoxButtons.YesNo;
                        if (MessageBox.Show(cisChyba.GetErrText(nStatus), "Uložit", buts, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                        {
                            // The follow-up sends no goods or counts; its status alone decides
                            // whether the form closes.
                            this.eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(this.nIDUser, this.nIDBht, m_nIDTask, "", 0, 0, "", "", "", "", 0, 9, 3, 0, "", 0,
                                ref szInfo, ref szCislo, ref szSarze, ref szNazev, ref nTypSkenu, ref szJednotka, ref nBaleniPocJedn, ref szBalJednotka, ref nPocetBalMax, ref _nScanZbozi, ref _nLastIDCisBaleni, ref _nIDCteckaPrijemKont,
                                 ref nStatus);
                            this.lblInfo.Text = szInfo;

  
                            if (nStatus == 0)
                            {
                                DialogResult = DialogResult.OK;
                            }else
                            {
                                MessageBox.Show(cisChyba.GetErrText(nStatus));
                                this.txtZbozi.Focus();
                                _whereFocus = 2;
                            }
                        }
                        else
                        {
                            this.txtZbozi.Focus();
                            _whereFocus = 2;
                        }
                    }else
                    {
                        // Any status other than 96 or 0 is shown, and the form stays open on the
                        // goods box.
                        if (nStatus == 0)
                        {
                            DialogResult = DialogResult.OK;
                        }
                        else
                        {
                            MessageBox.Show(cisChyba.GetErrText(nStatus));
                            this.txtZbozi.Focus();
                            _whereFocus = 2;
                        }
                    }
                }else
                {
                    this.txtZbozi.Focus();
                    _whereFocus = 2;
                }
            }

            catch (System.Exception m)
            {
                MessageBox.Show(m.Message);
                MessageBoxButtons buts = MessageBoxButtons.OK;
                DialogResult dlgRes = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", buts, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            }
        }
		
		/// <summary>
		/// Asks the service for a list (twelfth argument 11) for the current goods, pallet and item
		/// number, and shows it in FormInfo. Focus is then put back through SetLastFocus.
		/// </summary>
		private void butSeznam_Click(object sender, System.EventArgs e)
		{
			FormInfo fInfo;
          
			int nStatus ;
			string szInfo;
			string szCislo;
			string szNazev ;
			int nTypSkenu;
			double nBaleniPocJedn;
			string szJednotka;
          	string szBalJednotka;
			double nPocetBalMax;
            int _nIDCteckaPrijemKont = 0;
            int _nLastIDCisBaleni = 0;
            int _nScanZbozi = 0;
            string szSarze = "";

            MessageBoxButtons buts;

            try
			{
				// The dialog is created before the request, but it is shown only when the status
				// is 0.
				fInfo = new FormInfo(33);
				
				nStatus = 999;
				
				szInfo = "";
				szCislo = "";
				szNazev = "";
				
				nTypSkenu = 0;
				nBaleniPocJedn = 0;
				szJednotka = "";
				szBalJednotka = "";
				nPocetBalMax = 0;
				
				
				
				DataSet dsCtecka = null;

				int ID_aktualnihoCisBaleni = 0;

				// The goods code is passed both as goods and as the seventh argument, and
				// packaging id 0 is sent.
				dsCtecka = this.eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(this.nIDUser, this.nIDBht, this.nIDTask, this.txtZbozi.Text, 0, 0, this.txtZbozi.Text, this.txtPaleta.Text, "", this.txtCislo.Text , 0, 11, 1, 0, "", ID_aktualnihoCisBaleni,
                                    ref szInfo, ref szCislo, ref szSarze, ref szNazev, ref nTypSkenu, ref szJednotka, ref nBaleniPocJedn, ref szBalJednotka, ref nPocetBalMax, 
                                    ref _nScanZbozi, ref _nLastIDCisBaleni, ref _nIDCteckaPrijemKont, ref nStatus);

				if (nStatus != 0)
				{
					MessageBox.Show(cisChyba.GetErrText(nStatus));
				}
				else 
				{
					// FormInfo gets the returned DataSet as its data.
					fInfo.dsCteckaVydej = dsCtecka;
                    fInfo.ShowDialog();
                    // Returns focus to whichever control _whereFocus names, so scanning resumes
                    // where it stopped.
                    SetLastFocus();

                }
			}
			catch(System.Exception m)
			{
				MessageBox.Show(m.Message);
				
				buts = MessageBoxButtons.OK;
				DialogResult dlgRes = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", buts, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2); 
                
            }
		}

        /// <summary>
        /// Step back. Counts are parsed as in SendKod, and a request with twelfth argument 15 and
        /// thirteenth 0 is sent with the goods and counts. On success the goods fields are emptied
        /// and the button hidden; focus always returns to the goods box.
        /// </summary>
        private void butKrokZpet_Click(object sender, System.EventArgs e)
		{
            double nJedn = 0, nBal = 0;

            try
            {
                if (!string.IsNullOrEmpty(txtPocetBaleni.Text))
                {
                    try
                    {
                        if (IsDouble(txtPocetBaleni.Text))
                        {
                            nJedn = double.Parse(txtPocetBaleni.Text, System.Globalization.NumberStyles.Any, CultureInfo.CurrentCulture.NumberFormat);
                        }
                        else
                        {
                            MessageBox.Show("Musíte zadat správně počet."); return;
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Musíte zadat správně počet."); return;
                    }
                }

                if (!string.IsNullOrEmpty(txtPocetJednotek.Text))
                {
                    try
                    {
                        if (IsDouble(txtPocetJednotek.Text))
                        {
                            nBal = double.Parse(txtPocetJednotek.Text, System.Globalization.NumberStyles.Any, CultureInfo.CurrentCulture.NumberFormat);
                        }
                        else
                        {
                            MessageBox.Show("Musíte zadat správně počet."); return;
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Musíte zadat správně počet."); return;
                    }
                }

                int nStatus = 999;
                string szInfo = "";
                string szCislo = "";
                string szNazev = "";
                int nTypSkenu = 0;
                double nBaleniPocJedn = 0;
                string szJednotka = "";
                string szBalJednotka = "";
                double nPocetBalMax = 0;
                int _nIDCteckaPrijemKont = 0;
                int _nLastIDCisBaleni = 0;
                int _nScanZbozi = 0;
                string szSarze = "";
                int ID_aktualnihoCisBaleni = 0;
                // No pallet, batch or packaging is sent with this request.
                this.eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(this.nIDUser, this.nIDBht, m_nIDTask, this.txtZbozi.Text, nBal, nJedn, "", "", "", "", 0, 15, 0, 0, "", ID_aktualnihoCisBaleni,
                                                                    ref szInfo, ref szCislo, ref szSarze, ref szNazev, ref nTypSkenu, ref szJednotka, ref nBaleniPocJedn, ref szBalJednotka, ref nPocetBalMax,
                                                                    ref _nScanZbozi, ref _nLastIDCisBaleni, ref _nIDCteckaPrijemKont, ref nStatus
                                                                    );

                this.lblInfo.Text = szInfo;
                if (nStatus != 0)
                {
                    MessageBox.Show(cisChyba.GetErrText(nStatus));
                }else
                {
                    // Only the goods part is cleared; the pallet stays active, so the next scan is
                    // read as goods.
                    this.txtZbozi.Text = "";
                    this.txtCislo.Text = "";
                    this.txtNazev.Text = "";
                    this.txtPocetBaleni.Text = "";
                    this.txtPocetJednotek.Text = "";
                    this.lblJednBal.Text = "";
                    this.lblJedn.Text = "";
                    this.butKrokZpet.Visible = false;
                }
                // Runs on both success and failure.
                this.txtZbozi.Focus();
                _whereFocus = 2;
            }

            catch (System.Exception m)
            {
                MessageBox.Show(m.Message);
                MessageBoxButtons buts = MessageBoxButtons.OK;
                DialogResult dlgRes = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", buts, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            }
        }

		/// <summary>
		/// Returns true when the string contains at least one character from the set: letters a to
		/// z and A to Z, digits, underscore, backslash, plus, minus, space, dot, slash, percent,
		/// parentheses and comma. Callers pass one character at a time, so it works as a
		/// per-character filter; a new Regex is built on every call.
		/// </summary>
		public static bool JeCislo ( string szRetezec ) 
		{ 

            //I have added this symbols []%(),. but in escape , and symbols are ok these symbols can be represent number 
			System.Text.RegularExpressions.Regex rx = new System.Text.RegularExpressions.Regex( @"[a-zA-Z_0-9\\+\-\ \.\/\%\(\)\,]" ); 
			// Example: "7", "-" and "(" give true; "*", "é", tab and '\r' give false.
			return rx.IsMatch (szRetezec); 
		}

        /// <summary>
        /// Saves the typed package count; it runs on Enter in txtPocetBaleni. The unit count comes
        /// from m_nPocetScanKusu for serial goods and from txtPocetJednotek otherwise. A non-zero
        /// package count leads to the save request; success forgets the pallet and the reader-entry
        /// id and returns true.
        /// </summary>
        private bool UlozPoZadaniPoctuKusu()
        {
            int nStatus = 999;
            string szInfo = "";
            string szCislo = "";
            string szNazev = "";
            int nTypSkenu = 0;
            double nBaleniPocJedn = 0;
            string szJednotka = "";
            string szBalJednotka = "";
            double nPocetBalMax = 0;
            int _nIDCteckaPrijemKont = 0;
            int _nLastIDCisBaleni = 0;
            int _nScanZbozi = 0;
            string szSarze = "";
            MessageBoxButtons buts;

            try
            {
                // No selection gives 0 through Convert.ToInt32.
                int ID_aktualnihoCisBaleni = Convert.ToInt32(cbCisBaleni.SelectedValue);
                double nPocetKusu = 0;
                // Default unit count for serial goods, where the units box is not read.
                double nJedn = m_nPocetScanKusu;
                try
                {
                    // The caller only calls this with non-empty text, so IsDouble's true for an
                    // empty string doesn't arise here.
                    if (IsDouble(txtPocetBaleni.Text))
                    {
                        nPocetKusu = double.Parse(txtPocetBaleni.Text, System.Globalization.NumberStyles.Any, CultureInfo.CurrentCulture.NumberFormat);
                    }
                    else
                    {
                        MessageBox.Show("Musíte zadat správně počet."); return false;
                    }

                }
                catch (Exception ex)
                {
                    MessageBox.Show("Musíte zadat správně počet."); return false;
                }

               // A non-zero reader-entry id means a lookup has succeeded for these goods.
               if(m_IDCteckaPrijemKont != 0)
                {
                    // Serial goods: the typed count must equal the scanned count. Example: 5
                    // scanned and 4 typed shows the message, resets the box to "5" and returns
                    // false without a call.
                    if (_SberSeriovychCisel)
                    {
                        // Exact comparison of doubles; both come from whole piece counts, for
                        // example 5 and 5.
                        if (nPocetKusu != m_nPocetScanKusu)
                        {
                            MessageBox.Show("Počet kusů musí odpovídat naskenovaným kusům.");
                            this.txtPocetBaleni.Text = m_nPocetScanKusu.ToString();
                            this.txtPocetBaleni.Focus();
                            _whereFocus = 3;
                            return false;
                        }
                    }
                    else
                    {
                        // Parsed without the IsDouble check; unreadable units text throws into the
                        // outer catch, which shows the connection message.
                        nJedn = double.Parse(this.txtPocetJednotek.Text, System.Globalization.NumberStyles.Any, CultureInfo.CurrentCulture.NumberFormat);
                    }
                }
                else
                {
                    // Without a reader-entry id the units box is checked with IsDouble first. An
                    // empty box passes IsDouble, then Parse throws and the inner catch shows the
                    // count message.
                    try
                    {
                        if (IsDouble(txtPocetJednotek.Text))
                        {
                            nJedn = double.Parse(txtPocetJednotek.Text, System.Globalization.NumberStyles.Any, CultureInfo.CurrentCulture.NumberFormat);
                        }
                        else
                        {
                            MessageBox.Show("Musíte zadat správně počet."); return false;
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Musíte zadat správně počet."); return false;
                    }
                }

                // Example: package count "0" sends nothing and sends the operator back to the
                // count box.
                if (nPocetKusu != 0)
                {
                    // The same save request as SendKod's (twelfth argument 3), with nJedn fifth
                    // and the package count sixth.
                    this.eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(this.nIDUser, this.nIDBht, m_nIDTask, this.txtZbozi.Text, nJedn,
                        nPocetKusu, m_szSarze, this.txtPaleta.Text, m_nSarze.ToString(), this.txtCislo.Text, 0, 3, 1, this.m_IDCteckaPrijemKont, "", ID_aktualnihoCisBaleni,
                                    ref szInfo, ref szCislo, ref szSarze, ref szNazev, ref nTypSkenu, ref szJednotka, ref nBaleniPocJedn, ref szBalJednotka, ref nPocetBalMax,
                                    ref _nScanZbozi, ref _nLastIDCisBaleni, ref _nIDCteckaPrijemKont, ref nStatus
                                    );
                    this.lblInfo.Text = szInfo;

                    if (nStatus == 0)
                    {
                        // Forgetting the pallet makes the next code a pallet.
                        m_szPaleta = "";
                        this.txtPocetBaleni.Enabled = false;
                        // Clearing the id also switches the next save of the same kind to the
                        // IsDouble-checked units path.
                        this.m_IDCteckaPrijemKont = 0;
                        this.txtPaleta.Focus();
                        _whereFocus = 1;

                        return true;
                    }
                }else
                {
                    // Selecting the text lets the operator type over the zero directly.
                    this.txtPocetBaleni.Focus();
                    txtPocetBaleni.SelectAll();
                    _whereFocus = 3;
                    return false;
                }

               

                return true;
            }

            catch (System.Exception m)
            {
                MessageBox.Show(m.Message);
                buts = MessageBoxButtons.OK;
                DialogResult dlgRes = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", buts, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
                return false;
            }
        }

		private void txtPocetBaleni_TextChanged(object sender, System.EventArgs e)
		{
		}	

        /// <summary>
        /// Each call adds one more subscription; a second call without a matching removal would run
        /// SendKod twice per scan.
        /// </summary>
        private void RegisterEventScanner()
        {
            _scanner.Done += new ActionReadScannerCodeHandler(_scanner_Done);
        }

        /// <summary>
        /// Removal works with a new delegate because delegates are compared by target and method.
        /// </summary>
        private void UnRegisterEventScanner()
        {
            _scanner.Done -= new ActionReadScannerCodeHandler(_scanner_Done);
        }

        #region Events FrmKontPrijEANHromad

        /// <summary>
        /// Mirrors Load: closes the bar if it is open and detaches the scan handler, so this form
        /// gets no scans after closing.
        /// </summary>
        private void FrmKontPrijEANHromad_Closed(object sender, System.EventArgs e)
        {
            // Checked first, so closing an already closed bar is avoided.
            if (_scanner.IsOpenBar()) _scanner.DisableBar();
            UnRegisterEventScanner();
        }

        /// <summary>
        /// Enter in the goods box. The code is typed or comes from the box, and the scanner bar is
        /// off while it is handled. With a count box empty the code is looked up; with both filled
        /// and the goods already confirmed, the counts are saved. The finally block turns the bar
        /// back on.
        /// </summary>
        private void txtZbozi_KeyPress(object sender, KeyPressEventArgs e)
        {
             int nStatus = 999;
            try
            {
                double nJedn, nBal;
                bool bBalNull;
                string szInfo = "";
                string szCislo = "";
                string szNazev = "";
                int nTypSkenu = 0;
                double nBaleniPocJedn = 0;
                string szJednotka = "";
                string szBalJednotka = "";
                double nPocetBalMax = 0;
                int _nIDCteckaPrijemKont = 0;
                int _nLastIDCisBaleni = 0;
                int _nScanZbozi = 0;
                string szSarze = "";

                DialogResult dlgRes = DialogResult.Abort;
                // Only Enter with non-empty text acts. Other keys still reach the finally block,
                // which calls EnableBar.
                if (e.KeyChar == '\r' && !string.IsNullOrEmpty(((System.Windows.Forms.TextBox)sender).Text))
                {
                    // Off while the service is called, so a scan can't start SendKod halfway
                    // through.
                    this._scanner.DisableBar();

                    nJedn = 0;
                    nBal = 0;
                    // Becomes true when either count box is empty. It picks the lookup path over
                    // the save path.
                    bBalNull = false;
                    // Example: package count "2" typed and units empty gives bBalNull true, so the
                    // code is looked up instead of saved.
                    if (!string.IsNullOrEmpty(txtPocetBaleni.Text))
                    {
                        try
                        {
                            if (IsDouble(txtPocetBaleni.Text))
                            {
                                nJedn = double.Parse(txtPocetBaleni.Text, System.Globalization.NumberStyles.Any, CultureInfo.CurrentCulture.NumberFormat);
                            }
                            else
                            {
                                MessageBox.Show("Musíte zadat správně počet."); return;
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show("Musíte zadat správně počet."); return;
                        }
                    }else
                        bBalNull = true;
                    // Same parsing for units; an empty box also sets bBalNull.
                    if (!string.IsNullOrEmpty(txtPocetJednotek.Text))
                    {
                        try
                        {
                            if (IsDouble(txtPocetJednotek.Text))
                            {
                                nBal = double.Parse(txtPocetJednotek.Text, System.Globalization.NumberStyles.Any, CultureInfo.CurrentCulture.NumberFormat);
                            }
                            else
                            {
                                MessageBox.Show("Musíte zadat správně počet."); return;
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show("Musíte zadat správně počet."); return;
                        }
                    }else
                        bBalNull = true;
                    string szRetezecZbozi = "";                    
                    string szRetezec = ((System.Windows.Forms.TextBox)sender).Text;                   

                    // Both m_lVratka branches need an active pallet; without one Enter does
                    // nothing besides parsing.
                    if (m_lVratka == 0)
                    {
                        if (m_szPaleta.Length != 0)
                        {
                            // Same JeCislo filtering as SendKod.
                            for (int i = 0; i < szRetezec.Length; i++)
                            {
                                if (JeCislo(szRetezec.Substring(i, 1))) szRetezecZbozi += szRetezec.Substring(i, 1);
                            }
                            // The lookup path matches SendKod's lookup, but the units box is not
                            // filled from nPocetBalMax; after the dialogs it is set to "1".
                            if (bBalNull)
                            {
                                m_szSarze = "";
                                butStorno.Enabled = true;
                                butJiny.Enabled = true;
                                txtPocetBaleni.Enabled = true;
                                txtZbozi.Text = szRetezecZbozi;
                                // Lookup request (twelfth argument 1, thirteenth 1); the DataSet
                                // is kept for the parameter dialog.
                                _dsParametry = eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask, txtZbozi.Text, 0, 0, "", m_szPaleta, "", txtCislo.Text, 0, 1, 1, 0, "", 0,
                                                                    ref szInfo, ref szCislo, ref szSarze, ref szNazev, ref nTypSkenu, ref szJednotka, ref nBaleniPocJedn, ref szBalJednotka, ref nPocetBalMax,
                                                                    ref _nScanZbozi, ref _nLastIDCisBaleni, ref _nIDCteckaPrijemKont, ref nStatus
                                                                    );
                                this.lblInfo.Text = szInfo;

                                if (nStatus != 0)
                                {
                                    // Status 3: Yes/No prompt with No as default, and a repeat
                                    // with 2 in the thirteenth argument on Yes, as in SendKod.
                                    if (nStatus == 3)
                                    {
                                        MessageBoxButtons butt = MessageBoxButtons.YesNo;
                                        dlgRes = MessageBox.Show(cisChyba.GetErrText(nStatus), "Kontrola příjmu", butt, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
                                        if (dlgRes == DialogResult.Yes)
                                        {
                                            _dsParametry = eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask, txtZbozi.Text, 0, 0, "", m_szPaleta, "", txtCislo.Text, 0, 1, 2, m_IDCteckaPrijemKont, "", 0,
                                                                    ref szInfo, ref szCislo, ref szSarze, ref szNazev, ref nTypSkenu, ref szJednotka, ref nBaleniPocJedn, ref szBalJednotka, ref nPocetBalMax,
                                                                    ref _nScanZbozi, ref _nLastIDCisBaleni, ref _nIDCteckaPrijemKont, ref nStatus
                                                                    );
                                            if (nStatus != 0)
                                            {
                                                MessageBox.Show(cisChyba.GetErrText(nStatus));
                                                ClearForm();
                                                txtPaleta.Focus();
                                                _whereFocus = 1;
                                            }

                                            this.m_IDCteckaPrijemKont = _nIDCteckaPrijemKont;
                                            this.cbCisBaleni.SelectedValue = _nLastIDCisBaleni;
                                            if (_nScanZbozi == 1)
                                                cbCisBaleni.Enabled = false;
                                        }
                                        else
                                        {
                                            txtZbozi.Text = "";
                                            txtZbozi.Focus();
                                            cbCisBaleni.Enabled = false;
                                            _whereFocus = 2;
                                        }
                                    }
                                    else
                                    {
                                        MessageBox.Show(cisChyba.GetErrText(nStatus));
                                        txtZbozi.Text = "";
                                        txtZbozi.Focus();
                                        cbCisBaleni.Enabled = false;
                                        _whereFocus = 2;
                                    }
                                }

                                this.butKrokZpet.Visible = false;
                                if (nStatus == 0 || (nStatus == 3 && dlgRes == DialogResult.Yes))
                                {
                                    this.m_IDCteckaPrijemKont = _nIDCteckaPrijemKont;
                                    cbCisBaleni.SelectedValue = _nLastIDCisBaleni;
                                    if (_nScanZbozi == 1)
                                        cbCisBaleni.Enabled = false;

                                    this.txtCislo.Text = szCislo;
                                    this.txtNazev.Text = szNazev;
                                    this.lblJedn.Text = szJednotka;
                                    this.lblJednBal.Text = szBalJednotka;
                                    // Only the package size is filled here; txtPocetJednotek keeps
                                    // its earlier text until the "1" below.
                                    this.txtPocetBaleni.Text = Convert.ToString(nBaleniPocJedn);

                                    if (nTypSkenu == 400)
                                        _SberSeriovychCisel = true;
                                    else _SberSeriovychCisel = false;
                                    SberSarze(nTypSkenu);

                                    if (_SberSeriovychCisel)
                                    {
                                        this.butJiny.Enabled = false;
                                        UnRegisterEventScanner();
                                        FrmPrijSerCislo frmPsc = new FrmPrijSerCislo(this._scanner, eanKusWS, terminalWS);
                                        frmPsc.szUser = this.szUser;
                                        frmPsc.szSluzba = this.szSluzba;
                                        frmPsc.szHeslo = this.szHeslo;
                                        frmPsc.nIDUser = this.nIDUser;
                                        frmPsc.nTyp = this.nTyp;
                                        frmPsc.nIDBht = this.nIDBht;
                                        frmPsc.nIDTask = m_nIDTask;
                                        frmPsc.szInfo = szInfo;
                                        frmPsc.nTyp_Scanu = 0;
                                        frmPsc.nIDCteckaPrijemKont = m_IDCteckaPrijemKont;

                                        dlgRes = frmPsc.ShowDialog();
                                        RegisterEventScanner();
                                        this.txtPocetBaleni.Text = frmPsc.nScanPocetKusu.ToString();
                                        txtPocetBaleni.Enabled = true;
                                        this.txtPocetBaleni.Focus();
                                        _whereFocus = 3;
                                        this.m_nPocetScanKusu = frmPsc.nScanPocetKusu;
                                    }

                                    if (_dsParametry != null && _dsParametry.Tables.Count > 0)
                                    {
                                        UnRegisterEventScanner();
                                        FrmParametrDataSet frmP = new FrmParametrDataSet(_scanner, eanKusWS, terminalWS);
                                        frmP.nIDUser = this.nIDUser;
                                        frmP.nTyp = this.nTyp;
                                        frmP.nIDBht = this.nIDBht;
                                        frmP.nIDTask = m_nIDTask;
                                        frmP.ParametrDataset = _dsParametry;
                                        frmP.IDCteckaPrijemKont = this.m_IDCteckaPrijemKont;
                                        frmP.TypCallFrom = 1;
                                        dlgRes = frmP.ShowDialog();
                                        if (dlgRes == DialogResult.OK)
                                        {
                                            // The unit count is fixed at "1" on this path, where
                                            // SendKod uses nPocetBalMax.
                                            this.txtPocetJednotek.Text = "1";
                                            this.txtPocetBaleni.Focus();
                                            _whereFocus = 3;
                                            this.txtPocetBaleni.SelectAll();
                                        }else
                                        {
                                            ClearForm();
                                        }
                                        RegisterEventScanner();
                                    }else
                                    {
                                        this.txtPocetJednotek.Text = "1";
                                        this.txtPocetBaleni.Focus();
                                        _whereFocus = 3;
                                        this.txtPocetBaleni.SelectAll();
                                    }
                                }
                            }else
                            {
                                // Both boxes filled: the save needs goods confirmed by an earlier
                                // lookup (_bZboziIsScan) and a filtered code equal to the box.
                                if (_bZboziIsScan)
                                {
                                    // The filtered code comes from the box itself, so they match
                                    // unless filtering dropped characters. Example: box "123456"
                                    // matches; box "123 456*" filters to "123 456" and does not.
                                    if (szRetezecZbozi == txtZbozi.Text)
                                    {
                                        int ID_aktualnihoCisBaleni = Convert.ToInt32(cbCisBaleni.SelectedValue);
                                        // A zero package count sends the operator to the count box
                                        // instead of saving.
                                        if (nJedn != 0)
                                        {
                                            eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask, txtZbozi.Text, nBal, nJedn, m_szSarze, txtPaleta.Text, m_nSarze.ToString(),
                                                                                          txtCislo.Text, 0, 3, 1, m_IDCteckaPrijemKont, "", ID_aktualnihoCisBaleni,
                                                                                    ref szInfo, ref szCislo, ref szSarze, ref szNazev, ref nTypSkenu, ref szJednotka, ref nBaleniPocJedn, ref szBalJednotka, ref nPocetBalMax,
                                                                                    ref _nScanZbozi, ref _nLastIDCisBaleni, ref _nIDCteckaPrijemKont, ref nStatus
                                                                                    );
                                            this.lblInfo.Text = szInfo;

                                            if (nStatus == 0)
                                            {
                                                m_szPaleta = "";
                                                this.txtPocetBaleni.Enabled = false;
                                                this.txtPaleta.Focus();
                                                // Here the goods flag is also cleared after a save,
                                                // so the next Enter needs a new lookup.
                                                _bZboziIsScan = false;
                                                _whereFocus = 1;
                                            }
                                        }
                                        else
                                        {
                                            this.txtPocetBaleni.Focus();
                                            txtPocetBaleni.SelectAll();
                                            _whereFocus = 3;
                                        }
                                        cbCisBaleni.Enabled = true;
                                    }
                                    else
                                    {
                                        if (txtZbozi.Text.Length != 0 && szRetezec != txtZbozi.Text)
                                        {
                                            MessageBox.Show("Špatný EAN!");
                                            txtZbozi.Focus();
                                        }
                                    }
                                }
                            }
                        }
                    }else
                        if(m_lVratka == 1)
                        {
                            // Branch for m_lVratka 1, the same as the branch above, step by step.
                            if (m_szPaleta.Length != 0)
                            {
                                for (int i = 0; i < szRetezec.Length; i++)
                                {
                                    if (JeCislo(szRetezec.Substring(i, 1))) szRetezecZbozi += szRetezec.Substring(i, 1);
                                }

                                // Lookup path with the same status-3 handling and dialog order.
                                if (bBalNull)
                                {
                                    m_szSarze = "";
                                    butStorno.Enabled = true;
                                    butJiny.Enabled = true;
                                    txtPocetBaleni.Enabled = true;
                                    txtZbozi.Text = szRetezecZbozi;
                                    // Same lookup request as the m_lVratka 0 branch.
                                    _dsParametry = eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask, txtZbozi.Text, 0, 0, "", m_szPaleta, "", txtCislo.Text, 0, 1, 1, 0, "", 0,
                                                                            ref szInfo, ref szCislo, ref szSarze, ref szNazev, ref nTypSkenu, ref szJednotka, ref nBaleniPocJedn, ref szBalJednotka, ref nPocetBalMax,
                                                                            ref _nScanZbozi, ref _nLastIDCisBaleni, ref _nIDCteckaPrijemKont, ref nStatus
                                                                            );
                                    this.lblInfo.Text = szInfo;

                                    if (nStatus != 0)
                                    {
                                        if (nStatus == 3)
                                        {
                                            MessageBoxButtons butt = MessageBoxButtons.YesNo;
                                            dlgRes = MessageBox.Show(cisChyba.GetErrText(nStatus), "Kontrola příjmu", butt, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
                                            if (dlgRes == DialogResult.Yes)
                                            {
                                                _dsParametry = eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask, txtZbozi.Text, 0, 0, "", m_szPaleta, "", txtCislo.Text, 0, 1, 2, m_IDCteckaPrijemKont, "", 0,
                                                                        ref szInfo, ref szCislo, ref szSarze, ref szNazev, ref nTypSkenu, ref szJednotka, ref nBaleniPocJedn, ref szBalJednotka, ref nPocetBalMax,
                                                                        ref _nScanZbozi, ref _nLastIDCisBaleni, ref _nIDCteckaPrijemKont, ref nStatus
                                                                        );
                                                if (nStatus != 0)
                                                {
                                                    MessageBox.Show(cisChyba.GetErrText(nStatus));
                                                    ClearForm();
                                                    txtPaleta.Focus();
                                                    _whereFocus = 1;
                                                }

                                                this.m_IDCteckaPrijemKont = _nIDCteckaPrijemKont;
                                                this.cbCisBaleni.SelectedValue = _nLastIDCisBaleni;
                                                if (_nScanZbozi == 1)
                                                    cbCisBaleni.Enabled = false;
                                            }
                                            else
                                            {
                                                txtZbozi.Text = "";
                                                txtZbozi.Focus();
                                                _whereFocus = 2;
                                                cbCisBaleni.Enabled = false;
                                            }
                                        }
                                        else
                                        {
                                            MessageBox.Show(cisChyba.GetErrText(nStatus));
                                            txtZbozi.Text = "";
                                            txtZbozi.Focus();
                                            _whereFocus = 2;
                                            cbCisBaleni.Enabled = false;
                                        }
                                    }

                                    this.butKrokZpet.Visible = false;
                                    if (nStatus == 0 || (nStatus == 3 && dlgRes == DialogResult.Yes))
                                    {
                                        this.m_IDCteckaPrijemKont = _nIDCteckaPrijemKont;
                                        cbCisBaleni.SelectedValue = _nLastIDCisBaleni;
                                        if (_nScanZbozi == 1)
                                            cbCisBaleni.Enabled = false;

                                        this.txtCislo.Text = szCislo;
                                        this.txtNazev.Text = szNazev;
                                        this.lblJedn.Text = szJednotka;
                                        this.lblJednBal.Text = szBalJednotka;
                                        this.txtPocetBaleni.Text = Convert.ToString(nBaleniPocJedn);

                                        if (nTypSkenu == 400)
                                            _SberSeriovychCisel = true;
                                        else _SberSeriovychCisel = false;
                                        SberSarze(nTypSkenu);

                                        if (_SberSeriovychCisel)
                                        {
                                            this.butJiny.Enabled = false;
                                            UnRegisterEventScanner();
                                            FrmPrijSerCislo frmPsc = new FrmPrijSerCislo(this._scanner, eanKusWS, terminalWS);
                                            frmPsc.szUser = this.szUser;
                                            frmPsc.szSluzba = this.szSluzba;
                                            frmPsc.szHeslo = this.szHeslo;
                                            frmPsc.nIDUser = this.nIDUser;
                                            frmPsc.nTyp = this.nTyp;
                                            frmPsc.nIDBht = this.nIDBht;
                                            frmPsc.nIDTask = m_nIDTask;
                                            frmPsc.szInfo = szInfo;
                                            frmPsc.nTyp_Scanu = 0;
                                            frmPsc.nIDCteckaPrijemKont = m_IDCteckaPrijemKont;

                                            dlgRes = frmPsc.ShowDialog();
                                            RegisterEventScanner();
                                            this.txtPocetBaleni.Text = frmPsc.nScanPocetKusu.ToString();
                                            txtPocetBaleni.Enabled = true;
                                            this.txtPocetBaleni.Focus();
                                            this.m_nPocetScanKusu = frmPsc.nScanPocetKusu;
                                            _whereFocus = 3;
                                        }

                                        if (_dsParametry != null && _dsParametry.Tables.Count > 0)
                                        {
                                            UnRegisterEventScanner();
                                            FrmParametrDataSet frmP = new FrmParametrDataSet(_scanner, eanKusWS, terminalWS);
                                            frmP.nIDUser = this.nIDUser;
                                            frmP.nTyp = this.nTyp;
                                            frmP.nIDBht = this.nIDBht;
                                            frmP.nIDTask = m_nIDTask;
                                            frmP.ParametrDataset = _dsParametry;
                                            frmP.IDCteckaPrijemKont = this.m_IDCteckaPrijemKont;
                                            frmP.TypCallFrom = 1;
                                            dlgRes = frmP.ShowDialog();
                                            if (dlgRes == DialogResult.OK)
                                            {
                                                // Units fixed at "1" after an accepted parameter
                                                // dialog, as above.
                                                this.txtPocetJednotek.Text = "1";
                                                this.txtPocetBaleni.Focus();
                                                _whereFocus = 3;
                                                this.txtPocetBaleni.SelectAll();
                                            }else
                                            {
                                                ClearForm();
                                            }
                                            RegisterEventScanner();
                                        }else
                                        {
                                            this.txtPocetJednotek.Text = "1";
                                            this.txtPocetBaleni.Focus();
                                            _whereFocus = 3;
                                            this.txtPocetBaleni.SelectAll();
                                        }
                                    }
                                }else
                                {
                                     // Save path: again needs the goods flag and a matching
                                     // filtered code.
                                     if (_bZboziIsScan)
                                     {
                                            if (szRetezecZbozi == txtZbozi.Text)
                                            {
                                                int ID_aktualnihoCisBaleni = Convert.ToInt32(cbCisBaleni.SelectedValue);

                                                if (nJedn != 0)
                                                {
                                                    eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask, txtZbozi.Text, nBal, nJedn, m_szSarze, txtPaleta.Text, m_nSarze.ToString(),
                                                                                                  txtCislo.Text, 0, 3, 1, m_IDCteckaPrijemKont, "", ID_aktualnihoCisBaleni,
                                                                                            ref szInfo, ref szCislo, ref szSarze, ref szNazev, ref nTypSkenu, ref szJednotka, ref nBaleniPocJedn, ref szBalJednotka, ref nPocetBalMax,
                                                                                            ref _nScanZbozi, ref _nLastIDCisBaleni, ref _nIDCteckaPrijemKont, ref nStatus
                                                                                            );
                                                    this.lblInfo.Text = szInfo;

                                                    if (nStatus == 0)
                                                    {
                                                        m_szPaleta = "";
                                                        this.txtPocetBaleni.Enabled = false;
                                                        this.txtPaleta.Focus();
                                                        _whereFocus = 1;
                                                        // The goods flag is cleared after a successful save.
                                                        _bZboziIsScan = false;
                                                    }
                                                }else
                                                {
                                                    this.txtPocetBaleni.Focus();
                                                    _whereFocus = 3;
                                                    this.txtPocetBaleni.SelectAll();
                                                }
                                                cbCisBaleni.Enabled = true;
                                            }
                                            else
                                            {
                                                if (txtZbozi.Text.Length != 0 && szRetezec != txtZbozi.Text)
                                                {
                                                    MessageBox.Show("Špatný EAN!");
                                                    txtZbozi.Focus();
                                                }
                                            }
                                    }
                                }
                            }
                        }
                    }
                }

            catch (Exception ex)
            {
                // Any exception produces three messages: the exception text, a connection dialog,
                // and the text again under a separate caption.
                MessageBox.Show(ex.Message);
                MessageBox.Show("Není signál. Nelze zpracovat naskenovaný kód.", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
                MessageBox.Show("Zachycena chyba: " + ex.Message, "!!! scanner_OnDone !!!");
            }
            finally
            {
            // Runs on every key press in the goods box, whether or not the bar was switched off.
            this._scanner.EnableBar();
            }
          }

             /// <summary>
             /// Accepts only digits, '.' and backspace; any other key is dropped. Enter with text
             /// saves through UlozPoZadaniPoctuKusu, whose result is not used here. A comma can't
             /// be typed, so decimals need '.', which the current culture must then accept.
             /// </summary>
             private void txtPocetBaleni_KeyPress(object sender, KeyPressEventArgs e)
            {
              
                // Enter itself is never marked handled here.
                if (e.KeyChar != '\r')
                {
                     // Example: "1a" can't be typed because 'a' is dropped; "1.5" can.
                     if (!(char.IsDigit(e.KeyChar) || e.KeyChar == '.' || e.KeyChar == 8))
                    {
                       e.Handled = true;
                     }
                }else
                if (!string.IsNullOrEmpty(((System.Windows.Forms.TextBox)sender).Text))
                {
                    // Saving from the count box runs without the repeat-scan check SendKod uses.
                    UlozPoZadaniPoctuKusu();
                }
            }


        #region IsDouble

        /// <summary>
        /// True when every character is Char.IsNumber or '.'. The empty string returns true because
        /// the loop never runs, so callers check for empty text first or rely on Parse throwing.
        /// Example: "12.5" true, "-1" false, "1,5" false, "1..2" true but rejected later by Parse.
        /// </summary>
        internal static bool IsDouble(string numberString)
        {
            // The string is walked as a character array with no trimming, so a space gives false.
            char[] chars = numberString.ToCharArray();

            for (int x = 0; x < chars.Length; x++)
            {
                // Char.IsNumber also accepts numeric characters beyond 0 to 9.
                if (!(Char.IsNumber(chars[x]) || chars[x] == '.'))
                    return false;
            } // for
            // No decision about decimal separators here; that is left to double.Parse with the
            // current culture.
            return true;
        } // bool isDouble(...)

        #endregion


        /// <summary>
        /// Same character filter as the package count box but with no action on Enter; the box is
        /// read-only, so text normally reaches it from code.
        /// </summary>
        private void txtPocetJednotek_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter passes through and is not handled here.
            if (e.KeyChar != '\r' && !(char.IsDigit(e.KeyChar) || e.KeyChar == '.' || e.KeyChar == 8))
                e.Handled = true;
        }


        /// <summary>
        /// Runs when the user picks packaging or when code sets SelectedValue after a lookup. Focus
        /// goes back to the control named by _whereFocus so the next scan or key lands there.
        /// </summary>
        private void cbCisBaleni_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same mapping as SetLastFocus; 0 or any unlisted value leaves focus alone.
            switch (_whereFocus)
            {
                case 1:
                    this.txtPaleta.Focus();
                    break;

                case 2:
                    this.txtZbozi.Focus();
                    break;

                case 3:
                    this.txtPocetBaleni.Focus();
                    break;

                case 4:
                    this.butJiny.Focus();
                    break;
            }
        }

      


        #endregion

        /// <summary>
        /// Like butSeznam, but asks for the list with twelfth argument 31 and shows it in
        /// FrmSeznamZbPrijem. The outputs start at their defaults, so the strings are null rather
        /// than empty.
        /// </summary>
        private void btnSeznamZbozi_Click(object sender, EventArgs e)
        {
            // default gives 0 for the numbers and null for the strings passed by ref below.
            int nStatus = default;
            string szInfo = default, szCislo = default, szSarze = default, szNazev = default, szJednotka = default, szBalJednotka = default;
            int nTypSkenu = default;
            double nBaleniPocJedn = default;
            double nPocetBalMax = default;
            int _nLastIDCisBaleni = default, _nIDCteckaPrijemKont = default, _nScanZbozi = default;
            try
            {
                int ID_aktualnihoCisBaleni = 0;

                DataSet dsCtecka = null;
                // Goods, pallet and item number are sent as in butSeznam, with packaging id 0.
                dsCtecka = this.eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(this.nIDUser, this.nIDBht, this.nIDTask, this.txtZbozi.Text, 0, 0, this.txtZbozi.Text, this.txtPaleta.Text, "", this.txtCislo.Text, 0, 
                    31, 1, 0, "", ID_aktualnihoCisBaleni,
                     ref szInfo, ref szCislo, ref szSarze, ref szNazev, ref nTypSkenu, ref szJednotka, ref nBaleniPocJedn, ref szBalJednotka, ref nPocetBalMax,
                     ref _nScanZbozi, ref _nLastIDCisBaleni, ref _nIDCteckaPrijemKont, ref nStatus);

                if (nStatus != 0)
                {
                    MessageBox.Show(cisChyba.GetErrText(nStatus));
                }
                else
                {
                    // The dialog is created only after a successful request and gets the returned
                    // DataSet.
                    FrmSeznamZbPrijem frmS = new FrmSeznamZbPrijem();
                    frmS.DsSeznam = dsCtecka;
                    frmS.ShowDialog();
                    
                    // Focus returns to the control recorded in _whereFocus.
                    SetLastFocus();
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);

                MessageBoxButtons buts = MessageBoxButtons.OK;
                DialogResult dlgRes = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", buts, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);

            }
        }

        /// <summary>
        /// Zboží s expirací (200) nebo se šarží (300): FrmParametr ji načte a příjem (režim 3) ji
        /// pošle v m_szSarze a m_nSarze.
        /// </summary>
        private void SberSarze(int nTypSkenu)
        {
            // Other scan types leave m_szSarze and m_nSarze untouched.
            if (nTypSkenu != 200 && nTypSkenu != 300)
                return;
            // Detached so a code scanned inside FrmParametr does not reach SendKod; it is attached
            // again right after ShowDialog.
            UnRegisterEventScanner();
            FrmParametr frmParametr = new FrmParametr(_scanner, eanKusWS, terminalWS);
            frmParametr.nIDUser = nIDUser;
            frmParametr.nIDBht = nIDBht;
            frmParametr.nIDTask = m_nIDTask;
            frmParametr.szInfo = lblInfo.Text;
            // The dialog gets the scan type through nSarze, together with the goods, pallet, item
            // number and current info text.
            frmParametr.nSarze = nTypSkenu;
            frmParametr.szCarKod = txtZbozi.Text;
            frmParametr.szPaleta = txtPaleta.Text;
            frmParametr.szCislo = txtCislo.Text;
            frmParametr.ShowDialog();
            RegisterEventScanner();
            // Both batch values are read back whatever the dialog result, replacing what the form
            // held before.
            m_szSarze = frmParametr.szSarze;
            m_nSarze = frmParametr.nSarze;
        }

        /// <summary>
        /// Puts focus back after a list dialog: 1 pallet box, 2 goods box, 3 package count box, 4
        /// alternative-count button; other values change nothing.
        /// </summary>
        private void SetLastFocus()
        {
            switch (_whereFocus)
            {
                case 1:
                    this.txtPaleta.Focus();
                    break;

                case 2:
                    this.txtZbozi.Focus();
                    break;

                case 3:
                    this.txtPocetBaleni.Focus();
                    break;

                case 4:
                    this.butJiny.Focus();
                    break;
            }
        }
    }
}
