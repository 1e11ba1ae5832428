/*
 * Lets the user enter or scan a pallet code for dispatch under a bulk document, then hands off to
 * FrmVyskladneniKomplet_Big. A code arrives either from the scanner's Done event or by pressing
 * Enter in txtPaleta. The scanner path only acts while txtPaleta has focus. Both paths call
 * BHT_Vyskl3_EAN_V2 with the pallet operation and, when nErr is 0, open the complet form through
 * CallKompletVyskl. Session values and DsBaleni are read from properties set before the form is
 * shown. The Done handler is added in the constructor, removed while the child form runs, added
 * back afterwards and removed on Closed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;

using CallWebServicesProject;
using DevTerminal.Library;

using Scanner.InterfaceDevice;

namespace TalteFen
{
	/// <summary>
	/// Zadani palety pro vyskladneni.
	/// </summary>
	public class FrmPaleta_Big : System.Windows.Forms.Form
	{
        #region pomocné atributy
        /// <summary>
        /// Session values the caller sets through the properties below. CallKompletVyskl copies all
        /// of them except m_szInfo and m_szPaleta onto the child form.
        /// </summary>
        private string m_szHeslo;
        private string m_szUser;
        private int m_nIDUser;
        private int m_nIDBht;
        private int m_nIDTask;
        private int m_nTyp;
        private string m_szSluzba;
        private string m_szIPAdresa;
        private string m_szInfo;
        private string m_szPaleta;
        private string m_szDoklad;

        // Chyba s texty
        private CisChyba m_cisChyba;
        // Kontrola verze ean aplikace
        private ValidVersion m_ValidVersion;
        /// <summary>
        /// Last code read from the scanner or typed and confirmed with Enter. It is sent to the web
        /// service and becomes szBox_IN of the child form.
        /// </summary>
        private string m_szCodeScanner;

        #endregion


        private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtPaleta;

		private System.Windows.Forms.Label lblInfo;
		private System.Windows.Forms.Button btnPrerusit;
        
        #region WebServices
        private CallWebServicesProject.EANKusWebService eanKusWS = null;

        // call web services
        private CallWebServicesProject.TerminalWebService terminalWS = null;
        #endregion

        private System.Windows.Forms.Label label2;
        /// <summary>
        /// Its SelectedValue (the lIDCisBaleni column after Load binds DsBaleni) is the packaging
        /// type sent as nMJ and passed on as BaleniTypID.
        /// </summary>
        private System.Windows.Forms.ComboBox cbCisBaleni;

        #region Skener
        private Scanner.InterfaceDevice.IScanner _scanner;
        #endregion

        /// <summary>
        /// Only its first table is used, as the combo's data source. If it stays null the combo has
        /// no value, and Convert.ToInt32 of a null SelectedValue yields 0.
        /// </summary>
        public DataSet DsBaleni;
    
        #region Properties

        #region Nazev sluzby
        public string szSluzba
        {
            set { m_szSluzba = value; }
            get { return m_szSluzba; }
        }

        #endregion

        #region Prihlaseny uzivatel
        public string szUser
        {
            set { m_szUser = value; }
            get { return m_szUser; }
        }
        #endregion

        #region ID uzivatele
        public int nIDUser
        {
            set { m_nIDUser = value; }
            get { return m_nIDUser; }
        }
        #endregion

        #region ID BHT
        public int nIDBht
        {
            set { m_nIDBht = value; }
            get { return m_nIDBht; }
        }
        #endregion

        #region Typ aplikace
        public int nTyp
        {
            set { m_nTyp = value; }
            get { return m_nTyp; }
        }
        #endregion

        #region Text z predchoziho dialogu
        public string szInfo
        {
            set { m_szInfo = value; }
            get { return m_szInfo; }
        }
        #endregion

        #region IP adresa terminalu
        public string szIPAdresa
        {
            set { m_szIPAdresa = value; }
            get { return m_szIPAdresa; }
        }
        #endregion

        #region Heslo
        public string szHeslo
        {
            set { m_szHeslo = value; }
            get { return m_szHeslo; }
        }
        #endregion

        #region IDTask
        public int nIDTask
        {
            set { m_nIDTask = value; }
            get { return m_nIDTask; }
        }
        #endregion

        #region Cislo Palety
        public string szPaleta
        {
            set { m_szPaleta = value; }
            get { return m_szPaleta; }
        }
        #endregion

        #region Chyby s textem
        /// <summary>
        /// Stays null until FrmPaleta_Load creates it, so error texts are only available after the
        /// form has loaded.
        /// </summary>
        public CisChyba cisChyba
        {
            get { return m_cisChyba; }
        }
        #endregion

        #region Hromadny doklad
        public string szDoklad
        {
            get { return m_szDoklad; }
            set { m_szDoklad = value; }
        }
        #endregion

        #region CultureInfo - Prekladovy slovnik
        private System.Globalization.CultureInfo m_cultureInfo;

        public System.Globalization.CultureInfo CultureInfo
        {
            get { return m_cultureInfo; }
            set { m_cultureInfo = value; }
        }
        #endregion
        #endregion

        #region Konstruktor
        /// <summary>
        /// The scanner and both services are stored before InitializeComponent. The Done handler is
        /// registered here, so scans are handled from construction on, not just from Load.
        /// </summary>
        public FrmPaleta_Big(IScanner scanner, EANKusWebService eanKusWebService,TerminalWebService terminalWebService)
		{
            _scanner = scanner;
            
            this.eanKusWS = eanKusWebService;
            this.terminalWS = terminalWebService;
           
            InitializeComponent();

            RegisterEventScanner();
		}
        #endregion

		/// <summary>
		/// The scanner handler is not removed here. That happens in FrmPaleta_Big_Closed.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
        }

        #region Inicializace know
        #region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.label1 = new System.Windows.Forms.Label();
            this.txtPaleta = new System.Windows.Forms.TextBox();
            this.btnPrerusit = new System.Windows.Forms.Button();
            this.lblInfo = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cbCisBaleni = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.label1.Location = new System.Drawing.Point(77, 147);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(67, 31);
            this.label1.Text = "Paleta";
            // 
            // txtPaleta
            // 
            this.txtPaleta.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtPaleta.Location = new System.Drawing.Point(150, 147);
            this.txtPaleta.Name = "txtPaleta";
            this.txtPaleta.Size = new System.Drawing.Size(403, 31);
            this.txtPaleta.TabIndex = 2;
            this.txtPaleta.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPaleta_KeyPress);
            // 
            // btnPrerusit
            // 
            this.btnPrerusit.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.btnPrerusit.Location = new System.Drawing.Point(471, 354);
            this.btnPrerusit.Name = "btnPrerusit";
            this.btnPrerusit.Size = new System.Drawing.Size(149, 55);
            this.btnPrerusit.TabIndex = 1;
            this.btnPrerusit.Text = "Přerušit";
            this.btnPrerusit.Click += new System.EventHandler(this.btnPrerusit_Click);
            // 
            // lblInfo
            // 
            this.lblInfo.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.lblInfo.Location = new System.Drawing.Point(4, 4);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(631, 102);
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.label2.Location = new System.Drawing.Point(77, 211);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(67, 23);
            this.label2.Text = "Typ";
            // 
            // cbCisBaleni
            // 
            this.cbCisBaleni.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.cbCisBaleni.Location = new System.Drawing.Point(150, 211);
            this.cbCisBaleni.Name = "cbCisBaleni";
            this.cbCisBaleni.Size = new System.Drawing.Size(189, 31);
            this.cbCisBaleni.TabIndex = 22;
            // 
            // FrmPaleta_Big
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(638, 425);
            this.ControlBox = false;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cbCisBaleni);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.btnPrerusit);
            this.Controls.Add(this.txtPaleta);
            this.Controls.Add(this.label1);
            this.Name = "FrmPaleta_Big";
            this.Text = "Zadejte paletu";
            this.Load += new System.EventHandler(this.FrmPaleta_Load);
            this.Closed += new System.EventHandler(this.FrmPaleta_Big_Closed);
            this.ResumeLayout(false);

        }
		#endregion

        #region Skener

        #region Funkce aktivovana po ukonceni cteni na skeneru

        /// <summary>
        /// Reacts to a finished scan. The bar is disabled first and re-enabled in finally, so no
        /// further scan arrives while the web call or the child dialog is running, even if an
        /// exception occurs. Scans are ignored unless txtPaleta has focus.
        /// </summary>
        private void _scanner_Done(object sender, ActionReadScannerCodeEventArgs e)
        {
            // Vypnuti baru
            _scanner.DisableBar();
            try
            {
                
                // ulozi hodnotu do atributu
                m_szCodeScanner = e.ScannerCode;
                
                // Metoda pro aktualni polozku
                if (txtPaleta.Focused)
                {
                    // Ref outputs of the web call. Only nErr is read afterwards; the other values
                    // are discarded.
                    int nErr = 999;
                    string szErr = "";
                    string szSklad = "";
                    string szNazev = "";

                    string szSaratoACista = "";
                    string szCisStred = "";
                    string szCisCenik = "";
                    string szPozice = "";

                    double dbMnozstvi = 0;
                    int nPocetBaleni = 0;
                    int nIDZboziPol = 0;
                    // A null SelectedValue converts to 0; a value that is not numeric throws and
                    // lands in the catch below.
                    int nMJ = Convert.ToInt32(cbCisBaleni.SelectedValue);

                    // Asks the service whether the scanned pallet may be dispatched
                    // (EANOP_PALETA_V) in the current task, with an empty text, 0 and E_NEUVEDENO
                    // as the remaining arguments.
                    eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(nIDUser, nIDBht,
                                        m_nIDTask, m_szCodeScanner, nMJ, "", 0,
                                        (int)EANak.E_NEUVEDENO, (int)EANoperace.EANOP_PALETA_V,
                                        ref szErr, ref nIDZboziPol,
                                        ref szSklad,
                                        ref szSaratoACista, ref szCisStred,
                                        ref szCisCenik, ref szPozice,
                                        ref szNazev, ref dbMnozstvi, ref nPocetBaleni, ref nErr);

                    // Pokud lze palatu vysklasdnit -> vyvolej form vyskladneni
                    if (nErr == 0)
                    {
                        // aktualizuju pole
                        txtPaleta.Text = m_szCodeScanner;
                        // CallKompletVyskl then shows the child form modally and, on OK or Cancel,
                        // also closes this form.
                        txtPaleta.Focus();

                        // zavolani formu k vyskladneni
                        // Vola se vzdy okno Vyskl kompletu
        
                        //
                        // Volam komplet vyskl a pokud nebude error, pak se zavre
                        //
                        CallKompletVyskl();   
                    }
                    else
                    {
                        // zobrez chybu

                        _scanner.ErrorBeep();
                        // The error code is turned into text through m_cisChyba, which Load must
                        // already have created.
                        System.Windows.Forms.MessageBox.Show(m_cisChyba.GetErrText(nErr));
                        // vycisti pole
                        ClearForm();
                        // prejdi do pole
                        txtPaleta.Focus();
                    }
                }
            }

            catch (Exception ex)
            {
                // Any exception in the call or the branches above shows two boxes: first the
                // exception text, then a generic connection error.
                System.Windows.Forms.MessageBox.Show(ex.Message);
                System.Windows.Forms.MessageBoxButtons msgButton = System.Windows.Forms.MessageBoxButtons.OK;
                DialogResult dlgResult = System.Windows.Forms.MessageBox.Show("Není signál. "
                    + "Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", msgButton,
                    System.Windows.Forms.MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            }
            finally
            {
                // Zapnuti baru
                _scanner.EnableBar();
            }
        }

        #endregion

        #region Pomocne metody
        /// <summary>
        ///  Provede vycisteni obsazeni vsech polozek formu 
        /// </summary>
        private void ClearForm()
        {
            // Only the pallet text is emptied; the packaging type stays selected.
            txtPaleta.Text = "";
        }
        #endregion

        #region Events
        /// <summary>
        /// Load order matters: full screen first, then the bar is enabled and m_cisChyba is created
        /// before any scan or Enter can reach an error path that needs it.
        /// </summary>
        private void FrmPaleta_Load(object sender, System.EventArgs e)
        {

            NastavVelikostFormulare();
            _scanner.EnableBar();    
            m_cisChyba = new CisChyba();

            txtPaleta.Focus();
            // Shows the bulk document number; it reads "Hromadný doklad: " followed by nothing if
            // szDoklad was not set.
            this.lblInfo.Text = "Hromadný doklad: " + m_szDoklad;

            if (DsBaleni != null)
            {
                // Binds the first table's default view, displaying szNazev and returning
                // lIDCisBaleni as SelectedValue.
                this.cbCisBaleni.DataSource = DsBaleni.Tables[0].DefaultView;
                this.cbCisBaleni.DisplayMember = "szNazev";
                this.cbCisBaleni.ValueMember = "lIDCisBaleni";
            }
        }
        #endregion

        #region Nastaveni vhodne velikosti formulare
        /// <summary>
        /// Nastavi vhodnou velikost formulare
        /// </summary>
        private void NastavVelikostFormulare()
        {
            // Switches the form to full screen, then trims 20 pixels off the height; a
            // 320‑pixel‑high form becomes 300.
            NERO.WindowsCE.Interop.FullScreen.StartFullScreen(this);
            this.Size = new Size(this.Size.Width, this.Size.Height - 20);
        }
        #endregion

        #region Tlacitko Prerusit
          /// <summary>
		/// Tlacitko Prerusit vse vypne a zrusi
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnPrerusit_Click(object sender, System.EventArgs e)
		{
            
            // Ref outputs for the end call; only nErr is checked.
            int nErr = 999, nObsluhaKl = 0;
            string szErr = "", szSklad = "", szNazev = "";
            string szSaratoACista = "", szCisStred = "", szCisCenik = "", szPozice = "";

            double dbMnozstvi = 0;
            int nPocetBaleni = 0;
            int nIDZboziPol = 0;

            //spusteni webove sluzby
            try
            {
            // Sends EANOP_KONEC for the task with an empty code and packaging 0.
            eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(nIDUser, nIDBht,
                                m_nIDTask, String.Empty, 0, "", 0,
                                (int)EANak.E_NEUVEDENO, (int)EANoperace.EANOP_KONEC,
                                ref szErr, ref nIDZboziPol,
                                ref szSklad,
                                ref szSaratoACista, ref szCisStred,
                                ref szCisCenik, ref szPozice,
                                ref szNazev, ref dbMnozstvi, ref nPocetBaleni, ref nErr);
            }
            catch (Exception)
            {
                // On any exception a connection error is shown and the method returns, so the form
                // stays open.
                System.Windows.Forms.MessageBox.Show("Není signál. "
                    + "Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
                return;
            }

            // A non-zero nErr shows the error and clears the field.
            if (nErr != 0)
            {
                // vyhod chybu 
                _scanner.ErrorBeep();
                System.Windows.Forms.MessageBox.Show(m_cisChyba.GetErrText(nErr));
                // vycisti pole
                ClearForm();
                // prejdi do pole
                txtPaleta.Focus();
            }
            // Closes the dialog with OK whether nErr was 0 or not.
            DialogResult = DialogResult.OK;
        }
        #endregion

      
        #region Volani formularu k Vyskladneni kompletu IN/OUT
        /// <summary>
        /// Opens FrmVyskladneniKomplet_Big modally for the pallet in m_szCodeScanner. This form's
        /// Done handler is removed first, so a scan made in the child, which receives the same
        /// scanner, is not also handled here.
        /// </summary>
        private void CallKompletVyskl()
        {
            try
            {
                // Odregistruje udalost pro ctecku      
                UnRegisterEventScanner();

                // Only eanKusWS is passed; terminalWS is not given to the child form.
                FrmVyskladneniKomplet_Big form =
                    new FrmVyskladneniKomplet_Big(_scanner,eanKusWS);
                // Pass data to the second form
                form.szUser = this.szUser;
                form.szSluzba = this.szSluzba;
                form.szHeslo = this.szHeslo;
                form.szIPAdresa = this.szIPAdresa;
                form.nIDUser = this.nIDUser;
                form.nTyp = this.nTyp;
                form.nIDBht = this.nIDBht;
                form.nIDTask = this.nIDTask;

                // szInfo is sent empty rather than copied from this form.
                form.szInfo   = "";
                form.szDoklad = m_szDoklad;
                form.szBox_IN = m_szCodeScanner;
                
                // Converts the same way as nMJ in the callers: null gives 0.
                form.BaleniTypID = Convert.ToInt32(this.cbCisBaleni.SelectedValue);

                // Show the second form modally
                DialogResult result2 = form.ShowDialog();

                // After OK or Cancel from the child, the handler is restored and this form closes
                // with OK.
                if (result2 == DialogResult.OK || result2 == DialogResult.Cancel)
                {
                    // Registruj udalost pro ctecku      
                    RegisterEventScanner();
                    this.DialogResult = DialogResult.OK;    // aby se zavrel
                }

            }
            catch (Exception ex)
            {
                // Exceptions from building or showing the child form give the same two-box
                // sequence used by the scan handler.
                System.Windows.Forms.MessageBox.Show(ex.Message);
                System.Windows.Forms.MessageBoxButtons msgButton = System.Windows.Forms.MessageBoxButtons.OK;
                DialogResult dlgResult = System.Windows.Forms.MessageBox.Show("Není signál. "
                    + "Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", msgButton,
                    System.Windows.Forms.MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            }
        }
        #endregion
       
        #region Registrace a Odregistrace udalosti pro skener
        /// <summary>
		/// Zaregistruje udalost do skeneru
		/// </summary>
		private void RegisterEventScanner()
		{
            // Adding the handler twice would make each scan run twice, so calls must stay paired
            // with UnRegisterEventScanner.
            _scanner.Done += new ActionReadScannerCodeHandler(_scanner_Done);
        }

		/// <summary>
		/// Odregistruje udalost do skeneru 
		/// </summary>
		private void UnRegisterEventScanner()
		{
            // Removing uses a new delegate for the same method on this instance, which matches the
            // one added. Removing a handler that is not attached does nothing.
            _scanner.Done -= new ActionReadScannerCodeHandler(_scanner_Done);
        }
        #endregion

        #endregion

        #endregion
     
        /// <summary>
        /// Disables the bar only if it is open, then detaches the Done handler so the shared
        /// scanner no longer calls this closed form.
        /// </summary>
        private void FrmPaleta_Big_Closed(object sender, System.EventArgs e)
        {
            if (_scanner.IsOpenBar()) _scanner.DisableBar();
            UnRegisterEventScanner();            
        }
       
        /// <summary>
        /// Manual entry path: Enter (char 13) with a non-empty text triggers the same pallet check
        /// as a scan. Unlike the scan path, the bar is not toggled around the call and focus is not
        /// checked.
        /// </summary>
        private void txtPaleta_KeyPress(object sender, KeyPressEventArgs e)
        {
            if ((e.KeyChar == (char)13) && (!String.IsNullOrEmpty(((TextBox)sender).Text)))
            {
                // The typed text is stored as the code so CallKompletVyskl hands it to the child
                // form as szBox_IN.
                m_szCodeScanner = ((TextBox)sender).Text;

                int nErr = 999;
                string szErr = "";
                string szSklad = "";
                string szNazev = "";

                string szSaratoACista = "";
                string szCisStred = "";
                string szCisCenik = "";
                string szPozice = "";

                double dbMnozstvi = 0;
                int nPocetBaleni = 0;
                int nIDZboziPol = 0;
                // Conversion happens outside the try, so a non-numeric SelectedValue is not caught
                // here.
                int nMJ = Convert.ToInt32(cbCisBaleni.SelectedValue);

                try
                {
                // Same pallet check (EANOP_PALETA_V) as in _scanner_Done.
                eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(nIDUser, nIDBht,
                                    m_nIDTask, m_szCodeScanner, nMJ, "", 0,
                                    (int)EANak.E_NEUVEDENO, (int)EANoperace.EANOP_PALETA_V,
                                    ref szErr, ref nIDZboziPol,
                                    ref szSklad,
                                    ref szSaratoACista, ref szCisStred,
                                    ref szCisCenik, ref szPozice,
                                    ref szNazev, ref dbMnozstvi, ref nPocetBaleni, ref nErr);
                }
                catch (Exception ex)
                {
                    // On a failed call the exception text and a connection error are shown, and
                    // the entered text is kept.
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                    System.Windows.Forms.MessageBox.Show("Není signál. "
                        + "Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
                    return;
                }

                // Pokud lze palatu vysklasdnit -> vyvolej form vyskladneni
                if (nErr == 0)
                {
                    // aktualizuju pole
                    txtPaleta.Text = m_szCodeScanner;
                    // On success the field keeps the code and the child form opens.
                    txtPaleta.Focus();

                    // zavolani formu k vyskladneni
                    // Vola se vzdy okno Vyskl kompletu

                    //
                    // Volam komplet vyskl a pokud nebude error, pak se zavre
                    //
                    CallKompletVyskl();
                }
                else
                {
                    // zobrez chybu

                    _scanner.ErrorBeep();
                    // On a non-zero nErr its text is shown, the field is cleared and refocused for
                    // a new entry.
                    System.Windows.Forms.MessageBox.Show(m_cisChyba.GetErrText(nErr));
                    // vycisti pole
                    ClearForm();
                    // prejdi do pole
                    txtPaleta.Focus();
                }
            
            }
        }
    }
}
