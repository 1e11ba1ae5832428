/*
 * Lets the user replace a pallet with a new one. The new pallet code comes either from a barcode
 * scan while the text box has focus or from typed text confirmed with OK. Both paths join the new
 * code and the old pallet with "*" and send it to the EAN web service, together with the user,
 * terminal, task and lot IDs set through the properties. A nonzero error code beeps, shows the
 * error text and clears the input; zero stores the returned lot ID and closes the form with
 * DialogResult.OK. The scanner handler is attached in the constructor, the bar is enabled on Load,
 * and both are undone on Closed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevTerminal.Library;
using NERO.WindowsCE.Interop;
using System.Globalization;
using CallWebServicesProject;
using Scanner.InterfaceDevice;

namespace TalteFen
{
    /// <summary>
    /// Callers set the ID and pallet properties before showing the form and read nIDLoto and
    /// szPaleta after an OK result; on a service error the form stays open.
    /// </summary>
    public class FrmJinaPaleta : Form
    {
        private string m_szHeslo;
        private string m_szUser;
        private int m_nIDUser;
        private int m_nIDBht;
        private int m_nIDTask;
        private int m_nTyp;
        private string m_szSluzba;
        private string m_szIPAdresa;
        private String m_szPaleta;
        /// <summary>
        /// Holds the lot ID passed in through nIDLoto; after a successful service call it is
        /// overwritten with the lot ID the service returns.
        /// </summary>
        private int m_nIDLotot;
        /// <summary>
        /// The pallet being replaced; it forms the part after "*" in the string sent to the
        /// service.
        /// </summary>
        private string m_szOldPaleta;
        
        /// <summary>
        /// Translates service error codes into message text for both submit paths; exposed
        /// read-only through cisChyba.
        /// </summary>
        private CisChyba m_cisChyba;

        private Label label1;
        private TextBox txtPaleta;
        private Button btnOk;
        private Button btnStorno;

        private CallWebServicesProject.EANKusWebService eanKusWS;
        private CallWebServicesProject.TerminalWebService terminalWS;

        private IScanner _scanner;

        public FrmJinaPaleta(IScanner scanner, CallWebServicesProject.EANKusWebService eanKusWebService, CallWebServicesProject.TerminalWebService terminalWebService)
        {
            // The service receives task ID 0 unless the caller sets nIDTask.
            m_nIDTask = 0;
            _scanner = scanner;

            eanKusWS = eanKusWebService;
            terminalWS = terminalWebService;
            m_cisChyba = new CisChyba();
            InitializeComponent();
            // Registered after InitializeComponent because the scan handler reads
            // txtPaleta.Focused, so the controls must already exist when a scan arrives.
            RegisterEventScanner();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #region Public properties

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

        public int nIDTask
        {
            get { return m_nIDTask; }
            set { m_nIDTask = value; }
        }
        //Paleta
        public String szPaleta
        {
            get { return m_szPaleta; }
            set { m_szPaleta = value; }
        }

        public string szOldPaleta
        {
            get { return m_szOldPaleta; }
            set { m_szOldPaleta = value; }
        }

        public CisChyba cisChyba
        {
            get { return m_cisChyba; }
        }


        /// <summary>
        /// Works both ways: the value set here is sent to the service, and after an OK result it
        /// holds the lot ID the service returned.
        /// </summary>
        public int nIDLoto
        {
            get { return m_nIDLotot; }
            set { m_nIDLotot = value; }
        }
#endregion

        public System.Globalization.CultureInfo CultureInfo
        {
            get { return m_cultureInfo; }
            set { m_cultureInfo = value; }
        }
        CultureInfo m_cultureInfo;

        private void InitializeComponent()
        {
            label1 = new Label();
            txtPaleta = new TextBox();
            btnOk = new Button();
            btnStorno = new Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            label1.Location = new Point(6, 18);
            label1.Name = "label1";
            label1.Size = new Size(52, 20);
            label1.Text = "Paleta ";
            // 
            // txtPaleta
            // 
            txtPaleta.Location = new Point(68, 18);
            txtPaleta.Name = "txtPaleta";
            txtPaleta.Size = new Size(146, 23);
            txtPaleta.TabIndex = 2;
            // 
            // btnOk
            // 
            btnOk.Location = new Point(14, 216);
            btnOk.Name = "btnOk";
            btnOk.Size = new Size(82, 30);
            btnOk.TabIndex = 1;
            btnOk.Text = "OK";
            btnOk.Click += new EventHandler(btnOk_Click);
            // 
            // btnStorno
            // 
            btnStorno.Location = new Point(142, 216);
            btnStorno.Name = "btnStorno";
            btnStorno.Size = new Size(82, 30);
            btnStorno.TabIndex = 0;
            btnStorno.Text = "Storno";
            btnStorno.Click += new EventHandler(btnStorno_Click);
            // 
            // FrmJinaPaleta
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(236, 257);
            this.ControlBox = false;
            this.Controls.Add(btnStorno);
            this.Controls.Add(btnOk);
            this.Controls.Add(txtPaleta);
            this.Controls.Add(label1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmJinaPaleta";
            this.Text = "Jiná paleta";
            this.Load += new EventHandler(FrmJinaPaleta_Load);
            this.Closed += new EventHandler(FrmJinaPaleta_Closed);
            this.ResumeLayout(false);
        }

        #region Events

        private void FrmJinaPaleta_Load(object sender, EventArgs e)
        {
            NastavVelikostFormulare();
            // spuštění čtečky
            if (!_scanner.IsOpenBar())
                _scanner.EnableBar();
            // The focus is needed for scanning, because _scanner_Done ignores codes unless
            // txtPaleta has focus.
            txtPaleta.Focus();

        }
        #endregion

        #region Methods

        private void NastavVelikostFormulare()
        {
            FullScreen.StartFullScreen(this);

            // After switching to full screen, the height is reduced by 20 pixels.
            Size sizeFrm = new Size(this.Size.Width, this.Size.Height - 20);
            this.Size = sizeFrm;
        }
        #endregion

        #region Events
        /// <summary>
        /// The bar is disabled while the service call runs so no second scan is handled mid-call;
        /// the finally block re-enables it after success, error or exception.
        /// </summary>
        private void _scanner_Done(object sender, ActionReadScannerCodeEventArgs e)
        {
            _scanner.DisableBar();
            try
            {

                #region object
                Int32 ErrorVar;

                String szPwd;
                String szPriponac;
                String szRezim;
                String szPrip;
                String szKodZbozi;
                Double fScanCount;
                string szScanCode;
                Int32 nIDLoto;
                Int32 nIDTPProv;
                String szTPProv;
                DialogResult drChzbozi;
                #endregion

                #region catch
                try
                {
                    // A scan that arrives while a button has focus is dropped without any message.
                    if (txtPaleta.Focused == true)
                    {
                        // Every ref argument must be definitely assigned before the call, so all
                        // outputs start from a value; ErrorVar starts nonzero.
                        ErrorVar = 999;

                        szPwd = "";
                        szPriponac = "";
                        szRezim = "";
                        szPrip = "";
                        szKodZbozi = "";
                        fScanCount = 0;
                        szScanCode = "";
                        nIDLoto = 0;
                        nIDTPProv = 0;
                        szTPProv = "";


                        // The scanned code is stored directly and is not copied into txtPaleta.
                        m_szPaleta = e.ScannerCode;
                        // Example: new "P100" and old "P050" give "P100*P050"; if szOldPaleta was
                        // never set, the result is "P100*".
                        string szPaletas = m_szPaleta + "*" + m_szOldPaleta;


                        // The arguments are the same as in btnOk_Click, so a scan and a typed code
                        // are processed identically.
                        eanKusWS.WebServicesEAN.BHT_Vyskl2_EAN_V2(nIDUser, nIDBht, m_nIDTask, this.nIDLoto, szPaletas, 0, 6, 1, ref szScanCode, ref nIDLoto, ref szKodZbozi, ref szTPProv, ref szPwd, ref szPrip, ref szPriponac, ref szRezim, ref fScanCount, ref nIDTPProv, ref ErrorVar);


                        // Any nonzero code counts as failure, including the initial 999 if the
                        // service leaves ErrorVar unchanged.
                        if (ErrorVar != 0)
                        {
                            _scanner.ErrorBeep();
                            MessageBox.Show( cisChyba.GetErrText(ErrorVar));
                            txtPaleta.Text = "";
                            txtPaleta.Focus();
                            // Cleared so szPaleta does not report a code the service rejected.
                            m_szPaleta = "";
                        }

                        else
                        {
                            m_nIDLotot = nIDLoto;
                            // Setting DialogResult closes the modal form, and the caller can then
                            // read nIDLoto.
                            DialogResult = DialogResult.OK;
                        }
                    }

                }
                catch (Exception ec)
                {
                    // Any exception is shown first with its own message and then with a fixed
                    // connection warning; the form stays open and the input is kept.
                    MessageBox.Show(ec.Message);
                    MessageBoxButtons butons = new MessageBoxButtons();
                    butons = MessageBoxButtons.OK;
                    drChzbozi = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", butons, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                }
                #endregion

            }
            finally
            {
                _scanner.EnableBar();
            }
        }


        /// <summary>
        /// Repeats the scan path using the typed text. An empty box still calls the service with
        /// "*" followed by the old pallet.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {

                #region object
                Int32 ErrorVar = 999;
                String szPwd = "";
                String szPriponac = "";
                String szRezim = "";
                String szPrip = "";
                String szKodZbozi = "";
                Double fScanCount = 0;
                string szScanCode = "";
                Int32 nIDLoto = 0;
                Int32 nIDTPProv = 0;
                String szTPProv = "";
                #endregion
                m_szPaleta = txtPaleta.Text;
                string szPaletas = m_szPaleta + "*" + m_szOldPaleta;

                eanKusWS.WebServicesEAN.BHT_Vyskl2_EAN_V2(nIDUser, nIDBht, m_nIDTask, this.nIDLoto, szPaletas, 0, 6, 1, ref szScanCode, ref nIDLoto, ref szKodZbozi, ref szTPProv, ref szPwd, ref szPrip, ref szPriponac, ref szRezim, ref fScanCount, ref nIDTPProv, ref ErrorVar);
                if (ErrorVar != 0)
                {
                    _scanner.ErrorBeep();
                    MessageBox.Show(cisChyba.GetErrText(ErrorVar));
                    txtPaleta.Text = "";
                    txtPaleta.Focus();
                    m_szPaleta = "";
                }
                else
                {
                    m_nIDLotot = nIDLoto;
                    DialogResult = DialogResult.OK;
                }
            }

            catch (Exception ec)
            {
                MessageBox.Show(ec.Message);
                DialogResult drChzbozi;
                MessageBoxButtons butons = new MessageBoxButtons();
                butons = MessageBoxButtons.OK;
                drChzbozi = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", butons, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }
        }
        
        private void btnStorno_Click(object sender, EventArgs e)
        {
            // Leaves m_nIDLotot and szPaleta as they were.
            DialogResult = DialogResult.Cancel;
        }
        #endregion

       
        private void RegisterEventScanner()
        {
            _scanner.Done += new ActionReadScannerCodeHandler(_scanner_Done);
        }

        private void UnRegisterEventScanner()
        {
            _scanner.Done -= new ActionReadScannerCodeHandler(_scanner_Done);
        }

        /// <summary>
        /// The bar is disabled and the handler detached so the scanner no longer calls into this
        /// form after it closes.
        /// </summary>
        private void FrmJinaPaleta_Closed(object sender, EventArgs e)
        {
            if (_scanner.IsOpenBar())
                _scanner.DisableBar();
            UnRegisterEventScanner();
        }
    }
}
