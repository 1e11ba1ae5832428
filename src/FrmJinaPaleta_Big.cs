/*
 * Lets the operator switch to another pallet, either by scanning a code while the pallet box has
 * focus or by typing one and pressing OK. Both paths join the new code and the previous pallet
 * with an asterisk. They send that string, together with the user, terminal, task and lot ids set
 * on the form beforehand, through the EAN web service. A zero error code stores the returned lot
 * id and closes the dialog with OK; any other code beeps, shows the CisChyba text and clears the
 * input for another try. The scan handler is attached in the constructor, the bar is enabled on
 * load, and both are undone when the form closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using NERO.WindowsCE.Interop;
using System.Globalization;
using Scanner.InterfaceDevice;
using CallWebServicesProject;
using DevTerminal.Library;

namespace TalteFen
{
    public class FrmJinaPaleta_Big : Form
    {
        private string m_szHeslo;
        private string m_szUser;
        private int m_nIDUser;
        private int m_nIDBht;
        private int m_nIDTask;
        private int m_nTyp;
        private string m_szSluzba;
        private string m_szIPAdresa;
        /// <summary>
        /// Holds the last submitted new pallet code; it is reset to empty when the service returns
        /// an error code.
        /// </summary>
        private string m_szPaleta;
        /// <summary>
        /// Lot id sent to the service and replaced by the lot id it returns on success, so callers
        /// read the updated value through nIDLoto after an OK result.
        /// </summary>
        private int m_nIDLotot;
        /// <summary>
        /// Previous pallet code, placed after the asterisk in the combined request string.
        /// </summary>
        private string m_szOldPaleta;
        private CisChyba m_cisChyba;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtPaleta;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnStorno;
        private TerminalWebService terminalWS;
        private EANKusWebService eanKusWS;
        private IScanner _scanner;

        public FrmJinaPaleta_Big(IScanner scanner, EANKusWebService eanKusWebService, TerminalWebService terminalWebService)
        {
            // Task id defaults to zero unless the caller sets nIDTask before showing the form.
            m_nIDTask = 0;
            _scanner = scanner;
            eanKusWS = eanKusWebService;
            terminalWS = terminalWebService;
            m_cisChyba = new CisChyba();
            InitializeComponent();
            // The Done handler is attached before the form loads and stays attached until the
            // Closed handler removes it.
            RegisterEventScanner();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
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
        
        public string szPaleta
        {
            get { return m_szPaleta; }
            set { m_szPaleta = value; }
        }

        public string szOldPaleta
        {
            get { return m_szOldPaleta; }
            set { m_szOldPaleta = value; }
        }

        /// <summary>
        /// Read-only: the form uses the CisChyba instance created in its own constructor to turn
        /// error codes into messages.
        /// </summary>
        public CisChyba cisChyba
        {
            get { return m_cisChyba; }
        }

        public int nIDLoto
        {
            get { return m_nIDLotot; }
            set { m_nIDLotot = value; }
        }

        private System.Globalization.CultureInfo m_cultureInfo;
        public System.Globalization.CultureInfo CultureInfo
        {
            get
            {
                return this.m_cultureInfo;
            }
            set
            {
                this.m_cultureInfo = value;
            }
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.txtPaleta = new System.Windows.Forms.TextBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnStorno = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.label1.Location = new System.Drawing.Point(63, 178);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(73, 31);
            this.label1.Text = "Paleta ";
            // 
            // txtPaleta
            // 
            this.txtPaleta.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtPaleta.Location = new System.Drawing.Point(161, 178);
            this.txtPaleta.Name = "txtPaleta";
            this.txtPaleta.Size = new System.Drawing.Size(400, 31);
            this.txtPaleta.TabIndex = 2;
            // 
            // btnOk
            // 
            this.btnOk.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.btnOk.Location = new System.Drawing.Point(12, 358);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(149, 55);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "OK";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnStorno
            // 
            this.btnStorno.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.btnStorno.Location = new System.Drawing.Point(475, 358);
            this.btnStorno.Name = "btnStorno";
            this.btnStorno.Size = new System.Drawing.Size(149, 55);
            this.btnStorno.TabIndex = 0;
            this.btnStorno.Text = "Storno";
            this.btnStorno.Click += new System.EventHandler(this.btnStorno_Click);
            // 
            // FrmJinaPaleta_Big
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(638, 425);
            this.ControlBox = false;
            this.Controls.Add(this.btnStorno);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.txtPaleta);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmJinaPaleta_Big";
            this.Text = "Jiná paleta";
            this.Load += new System.EventHandler(this.FrmJinaPaleta_Load);
            this.Closed += new System.EventHandler(this.FrmJinaPaleta_Big_Closed);
            this.ResumeLayout(false);

        }

        private void FrmJinaPaleta_Load(object sender, EventArgs e)
        {
            NastavVelikostFormulare();
            
            // Enables the scanner bar only when it is not already open.
            if (!_scanner.IsOpenBar())
                _scanner.EnableBar();

            txtPaleta.Focus();
        }

        private void NastavVelikostFormulare()
        {
            FullScreen.StartFullScreen(this);
            // Full-screen sizing is applied first and the height is then reduced by 20 pixels,
            // e.g. a 640x480 form becomes 640x460.
            Size size = new Size(this.Size.Width, this.Size.Height - 20);
            this.Size = size;
        }

        private void _scanner_Done(object sender, ActionReadScannerCodeEventArgs e)
        {
            // The bar is switched off while the request runs, and the finally block switches it
            // back on for every exit path, including the early return on error and the exception
            // path.
            _scanner.DisableBar();
            try
            {
                // Scans are handled only while the pallet text box has focus; otherwise nothing
                // happens apart from the bar being disabled and re-enabled.
                if (txtPaleta.Focused)
                {
                    int v_nError;
                    string vstrSkladTyp;
                    string vstrNazSkladTyp;
                    string vstrPoloha;
                    string vstrEAN;
                    string vstrADR;
                    double vnMnoVyskl;
                    int vnIDLoto;
                    string vstrADRSkut;
                    int vbolVyz;
                    string vstrGINCis;

                    // Starts at 999, so the request counts as failed unless the service writes
                    // zero back through the ref argument.
                    v_nError = 999;
                    vstrSkladTyp = "";
                    vstrNazSkladTyp = "";
                    vstrPoloha = "";
                    vstrEAN = "";
                    vstrADR = "";
                    vnMnoVyskl = 0;
                    vnIDLoto = 0;
                    vbolVyz = 0;
                    vstrADRSkut = "";
                    vstrGINCis = "";
                    // The scanned code is used directly and is not copied into txtPaleta.
                    m_szPaleta = e.ScannerCode;


                    // Example: scanning P2 with szOldPaleta set to P1 sends "P2*P1"; if
                    // szOldPaleta is null, concatenation yields "P2*".
                    string szTmp = m_szPaleta + "*" + m_szOldPaleta;

                    //aktivace paleta
                    eanKusWS.WebServicesEAN.BHT_Vyskl2_EAN_V2(m_nIDUser,
                                                            m_nIDBht,
                                                            m_nIDTask,
                                                            m_nIDLotot,
                                                            szTmp,
                                                            0,
                                                            6,
                                                            1,
                                                            ref vstrSkladTyp,
                                                            ref vnIDLoto,
                                                            ref vstrNazSkladTyp,
                                                            ref vstrPoloha,
                                                            ref vstrADR,
                                                            ref vstrGINCis,
                                                            ref vstrEAN,
                                                            ref vstrADRSkut,
                                                            ref vnMnoVyskl,
                                                            ref vbolVyz,
                                                            ref v_nError);


                    // Non-zero error: beep, show the text CisChyba gives for the code, clear the
                    // box and keep the dialog open so another pallet can be tried.
                    if (v_nError != 0)
                    {
                        _scanner.ErrorBeep();
                        MessageBox.Show(m_cisChyba.GetErrText(v_nError));
                        txtPaleta.Text = "";
                        txtPaleta.Focus();
                        m_szPaleta = "";
                        return;
                    }
                    else
                        m_nIDLotot = vnIDLoto;
                    // Setting DialogResult closes a form shown with ShowDialog; the caller can
                    // then read szPaleta and nIDLoto.
                    this.DialogResult = DialogResult.OK;
                }
            }
            catch (Exception ex)
            {
                // Any exception from the call first shows its own message and then a
                // connection-error box; the dialog stays open and m_nIDLotot keeps its previous
                // value.
                MessageBox.Show(ex.Message);
                DialogResult r =
                    MessageBox.Show("Není signál. Nelze zpracovat požadavek.",
                                                    "CHYBA SPOJENÍ",
                                                    MessageBoxButtons.OK,

                                                    MessageBoxIcon.Exclamation,

                                                    MessageBoxDefaultButton.Button2);
            }
            finally
            {
                _scanner.EnableBar();
            }
        }

        /// <summary>
        /// Sends the same request as the scan handler, but takes the pallet code from the typed
        /// text and does not toggle the scanner bar.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                int v_nError;
                string vstrSkladTyp;
                string vstrNazSkladTyp;
                string vstrPoloha;
                string vstrEAN;
                string vstrADR;
                double vnMnoVyskl;
                int vnIDLoto;
                string vstrADRSkut;
                int vbolVyz;
                string vstrGINCis;

                v_nError = 999;
                vstrSkladTyp = "";
                vstrNazSkladTyp = "";
                vstrPoloha = "";
                vstrEAN = "";
                vstrADR = "";
                vnMnoVyskl = 0;
                vnIDLoto = 0;
                vbolVyz = 0;
                vstrADRSkut = "";
                vstrGINCis = "";

                // With an empty box the request is just an asterisk followed by the old pallet,
                // e.g. "*P1".
                m_szPaleta = txtPaleta.Text;
                string szTmp = m_szPaleta + "*" + m_szOldPaleta;
                //aktivace paleta
                eanKusWS.WebServicesEAN.BHT_Vyskl2_EAN_V2(m_nIDUser,
                                                        m_nIDBht,
                                                        m_nIDTask,
                                                        m_nIDLotot,
                                                        szTmp,
                                                        0,
                                                        6,
                                                        1,
                                                        ref vstrSkladTyp,
                                                        ref vnIDLoto,
                                                        ref vstrNazSkladTyp,
                                                        ref vstrPoloha,
                                                        ref vstrADR,
                                                        ref vstrGINCis,
                                                        ref vstrEAN,
                                                        ref vstrADRSkut,
                                                        ref vnMnoVyskl,
                                                        ref vbolVyz,
                                                        ref v_nError);

                // Handles failure the same way as the scan path: the box is cleared and refocused
                // and the form stays open.
                if (v_nError != 0)
                {
                    _scanner.ErrorBeep();
                    MessageBox.Show(m_cisChyba.GetErrText(v_nError));
                    txtPaleta.Text = "";
                    txtPaleta.Focus();
                    m_szPaleta = "";
                    return;
                }
                else
                    m_nIDLotot = vnIDLoto;
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                DialogResult r =
                    MessageBox.Show("Není signál. Nelze zpracovat požadavek.",
                                                    "CHYBA SPOJENÍ",
                                                    MessageBoxButtons.OK,

                                                    MessageBoxIcon.Exclamation,

                                                    MessageBoxDefaultButton.Button2);
            }
        }

        private void btnStorno_Click(object sender, EventArgs e)
        {
            // Closes the dialog without calling the service, so nIDLoto keeps the value it had
            // before.
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Scanner event registration
        /// </summary>
        private void RegisterEventScanner()
        {
            // Must be matched by UnRegisterEventScanner. Removing with a new delegate instance
            // works because delegates are compared by target and method.
            _scanner.Done += new ActionReadScannerCodeHandler(_scanner_Done);
        }

        /// <summary>
        /// Scanner event unregistration
        /// </summary>
        private void UnRegisterEventScanner()
        {
            _scanner.Done -= new ActionReadScannerCodeHandler(_scanner_Done);
        }

        private void FrmJinaPaleta_Big_Closed(object sender, EventArgs e)
        {
            // Turns the bar off only if it is open, then detaches the handler so the closed form
            // no longer receives scans.
            if (_scanner.IsOpenBar())
                _scanner.DisableBar();
            UnRegisterEventScanner();
        }
    }
}
