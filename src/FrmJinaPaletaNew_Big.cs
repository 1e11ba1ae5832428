/*
 * Shows a full-screen dialog for switching to another pallet. On load it fetches a list from the
 * EAN web service into the Typ combo box. The user then types or scans a new pallet code, and the
 * change is sent to the server together with the old pallet and the selected lIDCisBaleni. The
 * same request is sent from three places: the scanner's Done event while the pallet box has focus,
 * the OK button, and Enter in the pallet box. Each path builds a "new*old" parameter string and,
 * on a zero error code, stores the returned ID in nIDLoto and closes with OK. The caller supplies
 * the scanner, whose Done handler is attached in the constructor and detached when the form
 * closes.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using System.Globalization;
using DevTerminal.Library;
using Scanner.InterfaceDevice;
using CallWebServicesProject;
using NERO.WindowsCE.Interop;

namespace TalteFen
{
    public class FrmJinaPaletaNew_Big : Form
    {
        #region Definice promenne

        #region Promenne pripojeni

        #region Heslo

        private System.String m_szHeslo;

        #endregion

        #region User

        private System.String m_szUser;
        
        #endregion

        #region ID User
        private int m_nIDUser;
        #endregion

        #region ID BHT
        private int m_nIDBht;
        #endregion

        #region ID Task
        private int m_nIDTask;
        #endregion

        #region Typ
        private int m_nTyp;
        #endregion

        #region Sluzba
        private string m_szSluzba;
        #endregion

        #region Adresa
        private string m_szIPAdresa;
        #endregion
        #endregion

        /// <summary>
        /// Value set by the caller through szBox_In and sent as the fourth argument of each
        /// pallet-change call.
        /// </summary>
        private System.String m_szBox_In;
        private System.Int32 m_lTypCall;

        /// <summary>
        /// New pallet code, taken from the scan or the text box before each request. It is cleared
        /// again when a scan or OK request is rejected.
        /// </summary>
        private string m_szPaleta;
        /// <summary>
        /// Sent as nIDLoto in each request and replaced by the lIDZbo value the server returns on
        /// success, so the caller reads the new ID back through nIDLoto after OK.
        /// </summary>
        private int m_nIDLotot;
        /// <summary>
        /// Previous pallet code set by the caller through szOldPaleta; it is appended after '*' in
        /// the request parameters.
        /// </summary>
        private string m_szOldPaleta;

        /// <summary>
        /// Lookup from error code to text. It is created in the constructor and created again on
        /// Load.
        /// </summary>
        private CisChyba m_cisChyba;

        /// <summary>
        /// Last code taken from the scanner or from Enter in the pallet box; the scan path uses it
        /// as the new pallet.
        /// </summary>
        string m_szCodeScanner;

        private Button btnStorno;
        private Button btnOk;
        private TextBox txtPaleta;
        private Label label1;

        /// <summary>
        /// Web service wrapper supplied by the caller and used for both the list request on Load
        /// and the pallet change.
        /// </summary>
        private EANKusWebService eanKusWS;
        private Label label2;
        private ComboBox cbCisBaleni;
    
        #endregion
        /// <summary>
        /// Scanner supplied by the caller. The form never disposes it; it only subscribes to it and
        /// enables or disables its bar.
        /// </summary>
        private Scanner.InterfaceDevice.IScanner _scanner;

        /// <summary>
        /// Attaches the scan handler, sets the task ID to 0 until the caller sets nIDTask, and
        /// creates the error lookup before the controls are built.
        /// </summary>
        public FrmJinaPaletaNew_Big(Scanner.InterfaceDevice.IScanner scanner, EANKusWebService eanKusWebService)
        {
            // setting
            _scanner = scanner;
            RegisterEventScanner();

            this.eanKusWS = eanKusWebService;
            m_nIDTask = 0;

            m_cisChyba = new CisChyba();
            
            InitializeComponent();
        }

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #endregion

        #region Vlastnosti

        public System.String szBox_In
        {
          get
          {
              return m_szBox_In;
          }
          set
          {
              m_szBox_In = value;
          }
        }

        #region Typ
        public string szSluzba
        {
            get { return m_szSluzba; }
            set { m_szSluzba = value; }
        }
        #endregion

        #region User
        /// <summary>
        /// Vraci anebo nastavuje hodnotu user
        /// </summary>
        public System.String szUser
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
        #endregion // User

        #region ID User
        /// <summary>
        /// Vraci anebo nastavuje hodnotu IDUser
        /// </summary>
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
        #endregion // ID User

        #region ID BHT
        /// <summary>
        /// Vraci anebo nastavuje hodnotu BHT
        /// </summary>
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
        #endregion // ID BHT

        #region Typ
        /// <summary>
        /// Vraci anebo nastavuje hodnotu Typ
        /// </summary>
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
        #endregion // Typ

        #region Heslo
        /// <summary>
        /// Vraci anebo nastavuje hodnotu Heslo
        /// </summary>
        public System.String szHeslo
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
        #endregion // Heslo

        #region ID Task
        /// <summary>
        /// Vraci anebo nastavuje hodnotu ID Task
        /// </summary>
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
        #endregion // ID Task

        #region Paleta
        /// <summary>
        /// Vraci anebo nastavuje hodnotu palety
        /// </summary>
        public string szPaleta
        {
            get
            {
                return m_szPaleta;
            }
            set
            {
                m_szPaleta = value;
            }
        }
        #endregion // Paleta

        #region OldPaleta
        /// <summary>
        /// Vraci anebo nastavuje hodnotu palety
        /// </summary>
        public string szOldPaleta
        {
            get
            {
                return m_szOldPaleta;
            }
            set
            {
                m_szOldPaleta = value;
            }
        }
        #endregion // OldPaleta

        #region CisChyba
        /// <summary>
        /// Read-only; returns whichever lookup is current, which is the one created on Load once
        /// the form has loaded.
        /// </summary>
        public CisChyba cisChyba
        {
            get
            {
                return m_cisChyba;
            }
        }
        #endregion // CisChyba

        #region nIDLoto
        /// <summary>
        /// Vraci anebo nastavuje hodnotu palety
        /// </summary>
        public int nIDLoto
        {
            get
            {
                return m_nIDLotot;
            }
            set
            {
                m_nIDLotot = value;
            }
        }
        #endregion // nIDLoto

        #region TypCall
        public System.Int32 lTypCall
        {
            get { return m_lTypCall; }
            set { m_lTypCall = value; }
        }
        #endregion

        #region CultureInfo

        public CultureInfo CultureInfo
        {
            get
            {
                return m_cultureInfo;
            }
            set
            {
                m_cultureInfo = value;
            }
        }

        #endregion

        #endregion // Vlastnosti

        #region InitializeComponent

        /// <summary>
        /// DataSet returned by the list request on Load; the DefaultView of its first table is the
        /// combo box's data source.
        /// </summary>
        private DataSet _dsBaleni;

        /// <summary>
        /// Places the pallet box, Typ combo and two buttons on a 638 x 425 client area and hooks
        /// Load and Closed. ControlBox is false, so the title bar offers no close button and the
        /// dialog ends through Storno or an accepted request.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnStorno = new Button();
            this.btnOk = new Button();
            this.txtPaleta = new TextBox();
            this.label1 = new Label();
            this.label2 = new Label();
            this.cbCisBaleni = new ComboBox();
            this.SuspendLayout();
            // 
            // btnStorno
            // 
            this.btnStorno.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.btnStorno.Location = new System.Drawing.Point(474, 357);
            this.btnStorno.Name = "btnStorno";
            this.btnStorno.Size = new System.Drawing.Size(149, 55);
            this.btnStorno.TabIndex = 0;
            this.btnStorno.Text = "Storno";
            this.btnStorno.Click += new System.EventHandler(this.btnStorno_Click);
            // 
            // btnOk
            // 
            this.btnOk.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.btnOk.Location = new System.Drawing.Point(13, 357);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(149, 55);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "OK";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // txtPaleta
            // 
            this.txtPaleta.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtPaleta.Location = new System.Drawing.Point(133, 167);
            this.txtPaleta.Name = "txtPaleta";
            this.txtPaleta.Size = new System.Drawing.Size(436, 31);
            this.txtPaleta.TabIndex = 2;
            this.txtPaleta.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPaleta_KeyPress);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.label1.Location = new System.Drawing.Point(54, 167);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(84, 31);
            this.label1.Text = "Paleta ";
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.label2.Location = new System.Drawing.Point(54, 223);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(67, 23);
            this.label2.Text = "Typ";
            // 
            // cbCisBaleni
            // 
            this.cbCisBaleni.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.cbCisBaleni.Location = new System.Drawing.Point(133, 223);
            this.cbCisBaleni.Name = "cbCisBaleni";
            this.cbCisBaleni.Size = new System.Drawing.Size(189, 31);
            this.cbCisBaleni.TabIndex = 24;
            // 
            // FrmJinaPaletaNew_Big
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(638, 425);
            this.ControlBox = false;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cbCisBaleni);
            this.Controls.Add(this.btnStorno);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.txtPaleta);
            this.Controls.Add(this.label1);
            this.Name = "FrmJinaPaletaNew_Big";
            this.Text = "Jiná paleta";
            this.Load += new System.EventHandler(this.FrmJinaPaletaNew_Load);
            this.Closed += new System.EventHandler(this.FrmJinaPaletaNew_Big_Closed);
            this.ResumeLayout(false);

        }

        #endregion


        #region ucese

        CultureInfo m_cultureInfo;

        #region Load

        /// <summary>
        /// Goes full screen, makes sure the scanner bar is enabled and puts focus in the pallet
        /// box. It then fetches the Typ list with the TypVykChybCisBal request type and binds it to
        /// the combo box.
        /// </summary>
        private void FrmJinaPaletaNew_Load(object sender, EventArgs e)
        {
            NastavVelikostFormulare();

            // zkontroluj zda je zapnuty cteni ctecky
            if (_scanner.IsOpenBar() == false)
                _scanner.EnableBar();

            // Replaces the lookup created in the constructor.
            m_cisChyba = new CisChyba();

            txtPaleta.Focus();


            // Starts non-zero, so the list is bound only if the call writes 0 back.
            Int32 iErrCode = 999;
            String szDatum = "";
            String szTxt1 = "";
            String szTxt2 = "";
            String szTxt3 = "";
            String szTxt4 = "";
            String szTxt5 = "";
            Double fCena = 0;
            String szMat = "";
            Int32 lIDZbo = 0;
            Int32 lMnoz = 0;
            
            try
            {
            // Only the returned DataSet and iErrCode are used. The empty strings and zeros fill
            // the slots that the pallet-change calls fill with szBox_In, nIDLoto, the parameters
            // and lIDCisBaleni.
            _dsBaleni = eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(nIDUser, nIDBht, m_nIDTask,
                                                                   "", 0, "", 0,
                                                                   (Int32)EnumTypVykouzleni.TypVykChybCisBal, 
                                                                   (Int32)EnumTypBHT.BHT_CASIO_30,
                                                                   ref szDatum,
                                                                   ref lIDZbo, ref szTxt3, ref szMat, ref szTxt1, ref szTxt5, ref szTxt2,
                                                                   ref szTxt4, ref fCena, ref lMnoz, ref iErrCode);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", MessageBoxButtons.OK,
                                MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
                return;
            }

            // On a server error the scanner beeps, the error text is shown and the pallet box is
            // cleared, and the combo box stays unbound.
            if (iErrCode != 0)
            {
                _scanner.ErrorBeep();

                MessageBox.Show(this.cisChyba.GetErrText(iErrCode));

                txtPaleta.Text = "";
                txtPaleta.Focus();
                m_szPaleta = "";
            }
            else
            {
                // A null DataSet with a zero error code also leaves the combo box unbound.
                if (_dsBaleni != null)
                {
                    // The combo box shows each row's szNazev and returns that row's lIDCisBaleni
                    // as SelectedValue.
                    cbCisBaleni.DataSource = _dsBaleni.Tables[0].DefaultView;
                    cbCisBaleni.DisplayMember = "szNazev";
                    cbCisBaleni.ValueMember = "lIDCisBaleni";
                }
            }
        }

        #endregion

        #region NastavVelikostFormulare

        /// <summary>
        /// Same sizing as in the count dialog: full screen, then 20 pixels less height.
        /// </summary>
        private void NastavVelikostFormulare()
        {
            // F U L L   S C R E E N
            FullScreen.StartFullScreen(this);
            Size test = new Size();
            test.Width = this.Size.Width;
            test.Height = this.Size.Height - 20;
            this.Size = test;
        }

        #endregion

        #region scanner
        /// <summary>
        /// Handles a code from the shared scanner. The bar is disabled for the whole request and
        /// re-enabled in finally, whether the request is accepted, rejected or throws.
        /// </summary>
        void _scanner_Done(object sender, ActionReadScannerCodeEventArgs e)
        {
            _scanner.DisableBar();
            try
            {
                #region Definice promenne
                Int32 lIDCisBaleni;
                String szParams; DialogResult d; MessageBoxButtons b;
                #endregion

                try
                {
                    this.m_szCodeScanner = e.ScannerCode;

                    // A scan is sent only while the pallet box has focus. A scan that arrives
                    // while the combo box or a button has focus is only stored in m_szCodeScanner.
                    if (txtPaleta.Focused)
                    {
                        #region Definice promenne
                        Int32 iErrCode1 = 999;
                        String szDatum1 = "";
                        String szTxt11 = "";
                        String szTxt21 = "";
                        String szTxt31 = "";
                        String szTxt41 = "";
                        String szTxt51 = "";
                        Double fCena1 = 0;
                        String szMat1 = "";
                        Int32 lIDZbo1 = 0;
                        Int32 lMnoz1 = 0;
                        #endregion

                        // Convert.ToInt32 turns a null SelectedValue into 0, so an unbound combo
                        // box sends 0.
                        lIDCisBaleni = Convert.ToInt32(cbCisBaleni.SelectedValue);

                        // The scanned code becomes the new pallet, not the text box contents.
                        m_szPaleta = this.m_szCodeScanner;

                        // New and old pallet are joined with '*'. For example, new "P2" and old
                        // "P1" give "P2*P1".
                        szParams = m_szPaleta + "*" + m_szOldPaleta;

                        // ZmenaPaletyNoveZmen selects the pallet change; szBox_In, nIDLoto, the
                        // parameters and lIDCisBaleni go in, and only lIDZbo1 and iErrCode1 are
                        // read back.
                        eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(nIDUser, nIDBht, m_nIDTask,
                                                                   szBox_In, nIDLoto, szParams,
                                                                   lIDCisBaleni, (Int32)EnumTypVykouzleni.ZmenaPaletyNoveZmen, (Int32)EnumTypBHT.BHT_CASIO_30,
                                                                   ref szDatum1,
                                                                   ref lIDZbo1, ref szTxt31, ref szMat1, ref szTxt11, ref szTxt51, ref szTxt21,
                                                                   ref szTxt41, ref fCena1, ref lMnoz1, ref iErrCode1);

                        #region iErrCode
                        // A rejection beeps, shows the server's text and clears both the box and
                        // m_szPaleta so the user can scan again; the form stays open.
                        if (iErrCode1 != 0)
                        {
                            _scanner.ErrorBeep();

                            MessageBox.Show(this.cisChyba.GetErrText(iErrCode1));

                            txtPaleta.Text = "";
                            txtPaleta.Focus();
                            m_szPaleta = "";
                        }
                        else
                        {
                            // The returned lIDZbo1 becomes the nIDLoto value the caller reads
                            // after OK.
                            this.m_nIDLotot = lIDZbo1;
                            this.DialogResult = DialogResult.OK;
                        }
                        #endregion
                    }
                }
                catch (Exception ex)
                {
                    // Any exception, from the call or from converting the selection, shows its
                    // message and then the connection-error box, and finally still re-enables the
                    // bar.
                    MessageBox.Show(ex.Message);
                    b = MessageBoxButtons.OK;
                    d = MessageBox.Show("Není signál. Nelze zpracovat požadavek.",
                                                        "CHYBA SPOJENÍ", b, MessageBoxIcon.Exclamation,
                                                        MessageBoxDefaultButton.Button2);
                }
            }
            finally
            {
                _scanner.EnableBar();
            }
        }

        #endregion

        #region Button Action

        /// <summary>
        /// Sends the text typed in the pallet box with the same parameters and the same success and
        /// error handling as the scan path, but does not touch the scanner bar.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                #region Definice promenne
                Int32 iErrCode1 = 999;
                String szDatum1 = "";
                String szTxt11 = "";
                String szTxt21 = "";
                String szTxt31 = "";
                String szTxt41 = "";
                String szTxt51 = "";
                Double fCena1 = 0;
                String szMat1 = "";
                Int32 lIDZbo1 = 0;
                Int32 lMnoz1 = 0;
                #endregion

                String szParams;

                Int32 lIDCisBaleni = Convert.ToInt32(cbCisBaleni.SelectedValue);

                // The text is sent as it is, so an empty box with old pallet "P1" gives the
                // parameters "*P1".
                m_szPaleta = txtPaleta.Text;

                szParams = m_szPaleta + "*" + m_szOldPaleta;

                eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(nIDUser, nIDBht, m_nIDTask,
                                                               szBox_In, nIDLoto, szParams,
                                                               lIDCisBaleni, (Int32)EnumTypVykouzleni.ZmenaPaletyNoveZmen, (Int32)EnumTypBHT.BHT_CASIO_30,
                                                               ref szDatum1,
                                                               ref lIDZbo1, ref szTxt31, ref szMat1, ref szTxt11, ref szTxt51, ref szTxt21,
                                                               ref szTxt41, ref fCena1, ref lMnoz1, ref iErrCode1);

                #region iErrCode
                if (iErrCode1 != 0)
                {
                    _scanner.ErrorBeep();

                    MessageBox.Show(this.cisChyba.GetErrText(iErrCode1));

                    txtPaleta.Text = "";
                    txtPaleta.Focus();
                    m_szPaleta = "";
                }
                else
                {
                    this.m_nIDLotot = lIDZbo1;
                    this.DialogResult = DialogResult.OK;
                }
                #endregion
            }
            catch (Exception ex)
            {
                // An exception shows its message and the connection-error box, and the dialog
                // stays open for another try.
                MessageBox.Show(ex.Message);

                MessageBoxButtons b = MessageBoxButtons.OK;
                DialogResult d = MessageBox.Show("Není signál. Nelze zpracovat požadavek.",
                                                    "CHYBA SPOJENÍ", b, MessageBoxIcon.Exclamation,
                                                    MessageBoxDefaultButton.Button2);
            }
        }

        /// <summary>
        /// Closes with Cancel without any request, so nIDLoto keeps the caller's value.
        /// </summary>
        private void btnStorno_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        #endregion
        #endregion
        #region FullScreen

        #region Register/Unregister

        /// <summary>
        /// Attaches _scanner_Done. It is called once from the constructor, so each form instance
        /// adds one handler to the shared scanner.
        /// </summary>
        private void RegisterEventScanner()
        {
            _scanner.Done += new ActionReadScannerCodeHandler(_scanner_Done);
        }

        /// <summary>
        /// Removal with a new delegate instance works because delegates with the same target and
        /// method compare equal.
        /// </summary>
        private void UnRegisterEventScanner()
        {
            _scanner.Done -= new ActionReadScannerCodeHandler(_scanner_Done);
        }

        #endregion




        #endregion

        /// <summary>
        /// Disables the bar if it is open and detaches the handler, so later scans on the shared
        /// scanner no longer reach this closed form.
        /// </summary>
        private void FrmJinaPaletaNew_Big_Closed(object sender, EventArgs e)
        {
            if (_scanner.IsOpenBar())
                _scanner.DisableBar();
            UnRegisterEventScanner();
        }

        /// <summary>
        /// Enter in a non-empty pallet box sends the typed text with the same request as the OK
        /// button. Other keys pass through untouched, and Enter in an empty box does nothing.
        /// </summary>
        private void txtPaleta_KeyPress(object sender, KeyPressEventArgs e)
        {
            #region Definice promenne
            Int32 iErrCode = 999;
            String szDatum = "";
            String szTxt1 = "";
            String szTxt2 = "";
            String szTxt3 = "";
            String szTxt4 = "";
            String szTxt5 = "";
            Double fCena = 0;
            String szMat = "";
            Int32 lIDZbo = 0;
            Int32 lMnoz = 0;
            Int32 lIDCisBaleni;
            String szParams;
            #endregion
            try
            {
            if (e.KeyChar == '\r' && !String.IsNullOrEmpty(((TextBox)sender).Text))
            {
                // The typed text is also kept as the last code, just like a scan.
                this.m_szCodeScanner = ((TextBox)sender).Text; ;

                lIDCisBaleni = Convert.ToInt32(cbCisBaleni.SelectedValue);

                m_szPaleta = txtPaleta.Text;

                szParams = m_szPaleta + "*" + m_szOldPaleta;

                eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(nIDUser, nIDBht, m_nIDTask,
                                                               szBox_In, nIDLoto, szParams,
                                                               lIDCisBaleni, (Int32)EnumTypVykouzleni.ZmenaPaletyNoveZmen, (Int32)EnumTypBHT.BHT_CASIO_30,
                                                               ref szDatum,
                                                               ref lIDZbo, ref szTxt3, ref szMat, ref szTxt1, ref szTxt5, ref szTxt2,
                                                               ref szTxt4, ref fCena, ref lMnoz, ref iErrCode);

                #region iErrCode
                // On rejection the box is cleared and refocused, but unlike the scan and OK paths,
                // m_szPaleta keeps the rejected text.
                if (iErrCode != 0)
                {
                    _scanner.ErrorBeep();

                    MessageBox.Show(this.cisChyba.GetErrText(iErrCode));

                    txtPaleta.Text = string.Empty;
                    txtPaleta.Focus();
                }
                else
                {
                    this.m_nIDLotot = lIDZbo;
                    this.DialogResult = DialogResult.OK;
                }
                #endregion
            }
            }
            catch (Exception ex)
            {
                // An exception shows its message and the connection-error box; the dialog stays
                // open.
                MessageBox.Show(ex.Message);
                MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", MessageBoxButtons.OK,
                                MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            }
        }

    }
}
