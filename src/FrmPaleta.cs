/*
 * Windows CE dialog that takes a pallet code and checks it through the EANKus web service call
 * BHT_Vyskl3_EAN_V2, together with the packaging type chosen in the combo box. The code can come
 * from a scanner read or from text typed into the pallet box and confirmed with Enter. Before
 * showing the form, the caller sets the user, terminal, task and document properties and may fill
 * DsBaleni. Load then binds the combo, creates the error catalogue and enables the scanner. When
 * the service returns error number 0, the form detaches its scan handler and opens
 * FrmVyskladneniKomplet with the accepted code, then closes with OK once that dialog returns OK or
 * Cancel. The interrupt button sends a second variant of the same call and closes the form with
 * OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Globalization;

using Scanner.InterfaceDevice;
using Microsoft.WindowsCE.Forms;
using NERO.WindowsCE.Interop;
using DevTerminal.Library;

namespace TalteFen
{
    /// <summary>
    /// Formulář Zadejte paletu.
    /// </summary>
    public class FrmPaleta : System.Windows.Forms.Form
    {
        #region Atributy, členy

        /// <summary>
        /// Heslo pro přístup k webové službě.
        /// </summary>
        private System.String m_szHeslo;
        /// <summary>
        /// Jméno uživatele.
        /// </summary>
        private System.String m_szUser;
        /// <summary>
        /// ID uživatele.
        /// </summary>
        private System.Int32 m_nIDUser;
        /// <summary>
        /// ID BHT.
        /// </summary>
        private System.Int32 m_nIDBht;
        /// <summary>
        /// ID tasku.
        /// </summary>
        private System.Int32 m_nIDTask;
        /// <summary>
        /// Typ
        /// </summary>
        private System.Int32 m_nTyp;
        /// <summary>
        /// Název služby.
        /// </summary>
        private System.String m_szSluzba;
        /// <summary>
        /// IP adresa webové služby.
        /// </summary>
        private System.String m_szIPAdresa;
        /// <summary>
        /// Řetězec informace.
        /// </summary>
        private System.String m_szInfo;
        /// <summary>
        /// Paleta
        /// </summary>
        private System.String m_szPaleta;
        /// <summary>
        /// Skladový doklad.
        /// </summary>
        private System.String m_szDoklad;
        /// <summary>
        /// Chyby
        /// </summary>
        private DevTerminal.Library.CisChyba m_cisChyba;
        /// <summary>
        /// Sken
        /// </summary>
        private string m_szCodeScanner;

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtPaleta;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.Button btnPrerusit;
        /// <summary>
        /// Web Service EANKus.
        /// </summary>
        private CallWebServicesProject.EANKusWebService eanKusWS;
        /// <summary>
        /// Terminal webova sluzba.
        /// </summary>
        private CallWebServicesProject.TerminalWebService terminalWS;
        /// <summary>
        /// Packaging-type selector. Its SelectedValue is converted to Int32 and sent both to the
        /// service and to the follow-up form. When DsBaleni was not supplied, SelectedValue is null
        /// and Convert.ToInt32 yields 0.
        /// </summary>
        private System.Windows.Forms.ComboBox cbCisBaleni;
        private System.Windows.Forms.Label label2;
        //Promenna pro praci se skenerem
        private Scanner.InterfaceDevice.IScanner _scanner;
        /// <summary>
        /// Packaging types the caller sets before the form loads. Load binds the default view of
        /// table 0, showing column szNazev and using lIDCisBaleni as the value. If left null, the
        /// combo stays empty.
        /// </summary>
        public System.Data.DataSet DsBaleni;
        /// <summary>
        /// Služba.
        /// </summary>
        public System.String szSluzba
        {
            get
            {
                return this.m_szSluzba;
            }
            set
            {
                this.m_szSluzba = value;
            }
        }
        /// <summary>
        /// Jméno uživatele.
        /// </summary>
        public System.String szUser
        {
            get
            {
                return this.m_szUser;
            }
            set
            {
                this.m_szUser = value;
            }
        }
        /// <summary>
        /// ID uživatele.
        /// </summary>
        public System.Int32 nIDUser
        {
            get
            {
                return this.m_nIDUser;
            }
            set
            {
                this.m_nIDUser = value;
            }
        }
        /// <summary>
        /// ID BHT.
        /// </summary>
        public System.Int32 nIDBht
        {
            get
            {
                return this.m_nIDBht;
            }
            set
            {
                this.m_nIDBht = value;
            }
        }
        /// <summary>
        /// Typ.
        /// </summary>
        public System.Int32 nTyp
        {
            get
            {
                return this.m_nTyp;
            }
            set
            {
                this.m_nTyp = value;
            }
        }
        /// <summary>
        /// Info.
        /// </summary>
        public System.String szInfo
        {
            get
            {
                return this.m_szInfo;
            }
            set
            {
                this.m_szInfo = value;
            }
        }
        /// <summary>
        /// IP adresa.
        /// </summary>
        public System.String szIPAdresa
        {
            get
            {
                return this.m_szIPAdresa;
            }
            set
            {
                this.m_szIPAdresa = value;
            }
        }
        /// <summary>
        /// Heslo.
        /// </summary>
        public System.String szHeslo
        {
            get
            {
                return this.m_szHeslo;
            }
            set
            {
                this.m_szHeslo = value;
            }
        }
        /// <summary>
        /// ID tasku.
        /// </summary>
        public System.Int32 nIDTask
        {
            get
            {
                return this.m_nIDTask;
            }
            set
            {
                this.m_nIDTask = value;
            }
        }
        /// <summary>
        /// Paleta.
        /// </summary>
        public System.String szPaleta
        {
            get
            {
                return this.m_szPaleta;
            }
            set
            {
                this.m_szPaleta = value;
            }
        }
        /// <summary>
        /// Chyby
        /// </summary>
        public DevTerminal.Library.CisChyba cisChyba
        {
            // Read-only. The instance is created in FrmPaleta_Load, so it is null until the form
            // has loaded, and every error path that calls GetErrText depends on Load having run
            // first.
            get
            {
                return this.m_cisChyba;
            }
        }
        /// <summary>
        /// Skladový doklad.
        /// </summary>
        public System.String szDoklad
        {
            get
            {
                return this.m_szDoklad;
            }
            set
            {
                this.m_szDoklad = value;
            }
        }
        /// <summary>
        /// Objekt definující regionální specifika.
        /// </summary>
        private System.Globalization.CultureInfo m_cultureInfo;
        /// <summary>
        /// Objekt definující regionální specifika.
        /// </summary>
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




        #endregion

        #region Konstruktor, destruktor

        /// <summary>
        /// Konstruktor výdajky EAN.
        /// </summary>
        public FrmPaleta(Scanner.InterfaceDevice.IScanner scanner, CallWebServicesProject.EANKusWebService eanKusWebService, CallWebServicesProject.TerminalWebService terminalWebService)
        {
            // The scanner and both web service wrappers come from the caller and are shared with
            // it, so scanner state changes made here are seen by the calling code too.
            _scanner = scanner;
            //
            // Požadováno pro podporu Windows Form Designer
            //
            eanKusWS = eanKusWebService;
            terminalWS = terminalWebService;
            InitializeComponent();
            // Subscribes _scanner_Done at construction, before the form is shown. The handler is
            // removed in CallKompletVyskl while the child form runs, and again in
            // FrmPaleta_Closed.
            RegisterEventScanner();
        }

        /// <summary>
        /// Vyčištění zdrojů.
        /// </summary>
        /// <param name="disposing">Při hodnotě true by se měly spravované prostředky odstranit, není-li hodnota true, 
        /// provede se jejich vyprázdnění.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the base disposal runs; the scanner handler is detached in FrmPaleta_Closed
            // instead.
            base.Dispose(disposing);
        }

        #endregion

        #region Součásti
        /// <summary>
        /// Inicializace komponent.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.txtPaleta = new System.Windows.Forms.TextBox();
            this.btnPrerusit = new System.Windows.Forms.Button();
            this.lblInfo = new System.Windows.Forms.Label();
            this.cbCisBaleni = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(4, 60);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(48, 20);
            this.label1.Text = "Paleta";
            // 
            // txtPaleta
            // 
            this.txtPaleta.Location = new System.Drawing.Point(64, 60);
            this.txtPaleta.Name = "txtPaleta";
            this.txtPaleta.Size = new System.Drawing.Size(152, 23);
            this.txtPaleta.TabIndex = 2;
            this.txtPaleta.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPaleta_KeyPress);
            // 
            // btnPrerusit
            // 
            this.btnPrerusit.Location = new System.Drawing.Point(128, 208);
            this.btnPrerusit.Name = "btnPrerusit";
            this.btnPrerusit.Size = new System.Drawing.Size(100, 36);
            this.btnPrerusit.TabIndex = 1;
            this.btnPrerusit.Text = "Přerušit";
            this.btnPrerusit.Click += new System.EventHandler(this.btnPrerusit_Click);
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new System.Drawing.Point(4, 4);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(228, 48);
            // 
            // cbCisBaleni
            // 
            this.cbCisBaleni.Location = new System.Drawing.Point(64, 98);
            this.cbCisBaleni.Name = "cbCisBaleni";
            this.cbCisBaleni.Size = new System.Drawing.Size(89, 23);
            this.cbCisBaleni.TabIndex = 20;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(4, 101);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(58, 20);
            this.label2.Text = "Typ";
            // 
            // FrmPaleta
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(236, 257);
            this.ControlBox = false;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cbCisBaleni);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.btnPrerusit);
            this.Controls.Add(this.txtPaleta);
            this.Controls.Add(this.label1);
            this.Name = "FrmPaleta";
            this.Text = "Zadejte paletu";
            this.Load += new System.EventHandler(this.FrmPaleta_Load);
            this.Closed += new System.EventHandler(this.FrmPaleta_Closed);
            this.ResumeLayout(false);
        }

        #endregion

        #region Metody FrmPaleta
        /// <summary>
        /// Přijetí signálu o načteném čárovém kódu.
        /// </summary>
        /// <param name="sender">Objekt událost vyvolal.</param>
        /// <param name="e">Parametry události.</param>
        void _scanner_Done(object sender, ActionReadScannerCodeEventArgs e)
        {
            // Turns the scanner bar off while the service call and any message box run, so no
            // further reads arrive mid-processing. The finally block turns it back on for every
            // path, including exceptions.
            _scanner.DisableBar();
            try
            {
                // Kept in a field because CallKompletVyskl later hands it to the follow-up form as
                // szBox_IN.
                m_szCodeScanner = e.ScannerCode;

                //Pokud byl pípnut po zadání čísla palety
                if (this.txtPaleta.Focused == true)
                {
                    int pErrorNum; string pErrorMes; string pBarKod; string pCisDokumentu; string pPozice; string pAlfaCislo;
                    string pskladm; string pPohyb; double pMnozstvi; int pTypPilne; int pStav;
                    // Starts at 999, so a nonzero value remains unless the service writes 0 back
                    // through the ref parameter.
                    pErrorNum = 999;
                    pErrorMes = ""; pBarKod = ""; pCisDokumentu = ""; pPozice = ""; pAlfaCislo = ""; pskladm = ""; pPohyb = "";
                    pMnozstvi = 0; pTypPilne = 0; pStav = 0;
                    // A null SelectedValue (no DsBaleni bound) converts to 0 here.
                    int typBaleni = Convert.ToInt32(this.cbCisBaleni.SelectedValue);

                    // Sends the user, terminal and task IDs, the scanned code and the packaging
                    // type, plus the fixed arguments empty string, 0, 20 and 1. Results come back
                    // only through the ref parameters, and of those this handler inspects just
                    // pErrorNum.
                    eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(this.nIDUser, this.nIDBht, this.m_nIDTask, m_szCodeScanner, typBaleni, "", 0, 20, 1,
                                                              ref pErrorMes, ref pTypPilne, ref pBarKod, ref pCisDokumentu,
                                                              ref pPozice, ref pAlfaCislo, ref pskladm, ref pPohyb,
                                                              ref pMnozstvi, ref pStav, ref pErrorNum);
                    // Any nonzero error number rejects the code: error beep, the catalogue text
                    // for that number, an emptied box and focus back on it for another attempt.
                    if (pErrorNum != 0)
                    {
                        this._scanner.ErrorBeep();
                        MessageBox.Show(cisChyba.GetErrText(pErrorNum));
                        this.ClearForm();
                        this.txtPaleta.Focus();
                    }
                    else
                    {
                        // The accepted code is put into the box before the follow-up form opens,
                        // so it is visible behind that dialog.
                        this.txtPaleta.Text = m_szCodeScanner;
                        this.txtPaleta.Focus();

                        CallKompletVyskl();
                    }
                }
            }
            catch (System.Exception err)
            {
                // Any exception, such as a failed web call, first shows the exception text and
                // then a fixed connection-error notice. The form stays open.
                System.Windows.Forms.MessageBox.Show(err.Message);
                MessageBoxButtons buttons = MessageBoxButtons.OK;
                DialogResult result;
                // Zobrazení zprávy okna MessageBox.
                result = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ",
                                          buttons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            }
            finally
            {
                _scanner.EnableBar();
            }
        }
        /// <summary>
        /// Smaže data
        /// </summary>
        private void ClearForm()
        {
            // Only the pallet text is cleared; the packaging selection stays as chosen.
            this.txtPaleta.Text = "";
        }

        /// <summary>
        /// Při zobrazení dialogového okna.
        /// </summary>
        /// <param name="sender">Objekt který spustil událost.</param>
        /// <param name="e">Parametry události.</param>
        private void FrmPaleta_Load(object sender, System.EventArgs e)
        {
            // Resizes to full screen first, then enables the scanner, creates the error catalogue
            // and focuses the pallet box so that the first read is accepted.
            NastavVelikostFormulare();
            // Spuštění skeneru
            this._scanner.EnableBar();
            // Must exist before any scan or Enter key reaches GetErrText.
            this.m_cisChyba = new CisChyba();
            txtPaleta.Focus();

            // Shows the document number that the caller put into szDoklad.
            this.lblInfo.Text = "Hromadný doklad: " + this.m_szDoklad;

            if (this.DsBaleni != null)
            {
                // The combo's value column lIDCisBaleni is what both the service call and the
                // child form receive as the packaging type.
                this.cbCisBaleni.DataSource = this.DsBaleni.Tables[0].DefaultView;
                this.cbCisBaleni.DisplayMember = "szNazev";
                this.cbCisBaleni.ValueMember = "lIDCisBaleni";
            }
        }
        /// <summary>
        /// Nastaví velikost formuláře podle typu terminálu.
        /// </summary>
        private void NastavVelikostFormulare()
        {
            // Switches the form to full screen through the interop helper, then makes it 20 pixels
            // shorter than the size that results; for example, a height of 320 becomes 300.
            NERO.WindowsCE.Interop.FullScreen.StartFullScreen(this);
            System.Drawing.Size size = new Size(Size.Width, (Size.Height - 20));
            Size = size;
        }

        /// <summary>
        /// Přerušení zadávání a návraty do volajícího formuláře.
        /// </summary>
        /// <param name="sender">Objekt který spustil událost.</param>
        /// <param name="e">Parametry události.</param>
        private void btnPrerusit_Click(object sender, EventArgs e)
        {
            string pErrorMes; string pBarKod; string pCisDokumentu; string pPozice; string pAlfaCislo;
            string pskladm; string pPohyb; double pMnozstvi; int pTypPilne; int pStav;
            // Same ref-parameter set as the scan path, again with pErrorNum starting at 999.
            int pErrorNum = 999;
            pErrorMes = ""; pBarKod = ""; pCisDokumentu = ""; pPozice = ""; pAlfaCislo = ""; pskladm = ""; pPohyb = "";
            pMnozstvi = 0; pTypPilne = 0; pStav = 0;
            try
            {
            // Interrupt variant of the service call: empty code and packaging type 0, with the
            // fixed arguments empty string, 0, 0 and 2 instead of the scan path's 20 and 1. Only
            // pErrorNum is examined afterward.
            this.eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(this.nIDUser, this.nIDBht, this.m_nIDTask, string.Empty, 0, "", 0, 0, 2, 
                ref pErrorMes, ref pTypPilne, ref pBarKod, ref pCisDokumentu, ref pPozice, ref pAlfaCislo, ref pskladm, ref pPohyb, ref pMnozstvi, ref pStav, ref pErrorNum);
            // A nonzero error is reported and the box cleared, but the form still closes below.
            if (pErrorNum != 0)
            {
                this._scanner.ErrorBeep();
                MessageBox.Show(cisChyba.GetErrText(pErrorNum));
                this.ClearForm();
                this.txtPaleta.Focus();
            }
            
            }
            catch (System.Exception err)
            {
                System.Windows.Forms.MessageBox.Show(err.Message);
                MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ",
                                MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            }

            // Set after the try/catch, so the form returns OK whether the call succeeded, reported
            // an error or threw.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Hands the accepted pallet to FrmVyskladneniKomplet as a modal child. The child receives
        /// the same scanner and EANKus service along with this form's user, service, password,
        /// address, IDs, type, document and packaging values.
        /// </summary>
        private void CallKompletVyskl()
        {
            try
            {
                // Detaches this form's handler before the child shares the same scanner, so reads
                // made during the child dialog are not also processed here.
                UnRegisterEventScanner();
                TalteFen.FrmVyskladneniKomplet pFrmVyskladneniKomplet =
                    new TalteFen.FrmVyskladneniKomplet(this._scanner, eanKusWS);

                pFrmVyskladneniKomplet.szUser = szUser;
                pFrmVyskladneniKomplet.szSluzba = szSluzba;
                pFrmVyskladneniKomplet.szHeslo = m_szHeslo;
                pFrmVyskladneniKomplet.szIPAdresa = szIPAdresa;
                pFrmVyskladneniKomplet.nIDUser = nIDUser;
                pFrmVyskladneniKomplet.nTyp = nTyp;
                pFrmVyskladneniKomplet.nIDBht = m_nIDBht;
                pFrmVyskladneniKomplet.nIDTask = m_nIDTask;
                // The child gets an empty info text rather than this form's szInfo.
                pFrmVyskladneniKomplet.szInfo = "";
                pFrmVyskladneniKomplet.szDoklad = m_szDoklad;
                // The code accepted by the service, whether scanned or typed, becomes the child's
                // szBox_IN.
                pFrmVyskladneniKomplet.szBox_IN = m_szCodeScanner;
                pFrmVyskladneniKomplet.BaleniTypID = Convert.ToInt32(this.cbCisBaleni.SelectedValue);
                DialogResult popDialogResult = pFrmVyskladneniKomplet.ShowDialog();

                // For OK or Cancel, the handler is re-attached and this form closes with OK. For
                // any other result, the form stays open and its handler is not re-attached.
                if (popDialogResult == DialogResult.OK || popDialogResult == DialogResult.Cancel)
                {
                    RegisterEventScanner();
                    this.DialogResult = DialogResult.OK;
                }
            }
            catch (System.Exception err)
            {
                // Failures while building or showing the child form end here with the same two
                // messages as the scan path.
                System.Windows.Forms.MessageBox.Show(err.Message);
                MessageBoxButtons buttons = MessageBoxButtons.OK;
                DialogResult result;
                // Zobrazení zprávy okna MessageBox.
                result = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ",
                                          buttons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            }
        }
        /// <summary>
        /// Subscribes _scanner_Done to the scanner's Done event. Calling this twice without
        /// unregistering would deliver each read to the handler twice.
        /// </summary>
        private void RegisterEventScanner()
        {
            _scanner.Done += new ActionReadScannerCodeHandler(_scanner_Done);
        }

        private void UnRegisterEventScanner()
        {
            // Removal works with a fresh delegate instance because delegates compare equal by
            // target object and method.
            _scanner.Done -= new ActionReadScannerCodeHandler(_scanner_Done);
        }

        private void FrmPaleta_Closed(object sender, EventArgs e)
        {
            // On close, the scanner bar is turned off and the handler detached, so the shared
            // scanner no longer calls into this form after it is gone.
            _scanner.DisableBar();
            this.UnRegisterEventScanner();
        }

        private void txtPaleta_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter in a nonempty pallet box runs the same check as a scan, using the typed text
            // as the code. Other keys and an empty box pass through without a call.
            if (e.KeyChar == (char)Keys.Enter && !string.IsNullOrEmpty(((TextBox)sender).Text))
            {
                // Stored in the same field that a scan uses, so the child form receives typed and
                // scanned codes alike.
                m_szCodeScanner = ((TextBox)sender).Text;
                try
                {

                int pErrorNum; string pErrorMes; string pBarKod; string pCisDokumentu; string pPozice; string pAlfaCislo;
                string pskladm; string pPohyb; double pMnozstvi; int pTypPilne; int pStav;
                pErrorNum = 999;
                pErrorMes = ""; pBarKod = ""; pCisDokumentu = ""; pPozice = ""; pAlfaCislo = ""; pskladm = ""; pPohyb = "";
                pMnozstvi = 0; pTypPilne = 0; pStav = 0;
                int typBaleni = Convert.ToInt32(this.cbCisBaleni.SelectedValue);

                // Same arguments as the scanner path, with the typed text in place of the scanned
                // code.
                eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(this.nIDUser, this.nIDBht, this.m_nIDTask, m_szCodeScanner, typBaleni, "", 0, 20, 1,
                                                          ref pErrorMes, ref pTypPilne, ref pBarKod, ref pCisDokumentu,
                                                          ref pPozice, ref pAlfaCislo, ref pskladm, ref pPohyb,
                                                          ref pMnozstvi, ref pStav, ref pErrorNum);
                // Rejection handling matches the scan path: beep, catalogue message, cleared box,
                // focus restored.
                if (pErrorNum != 0)
                {
                    this._scanner.ErrorBeep();
                    MessageBox.Show(cisChyba.GetErrText(pErrorNum));
                    this.ClearForm();
                    this.txtPaleta.Focus();
                }
                else
                {
                    this.txtPaleta.Text = m_szCodeScanner;
                    this.txtPaleta.Focus();

                    CallKompletVyskl();
                }
                }
                catch (System.Exception err)
                {
                    // Exceptions show the exception text and then the connection notice, and the
                    // form stays open.
                    System.Windows.Forms.MessageBox.Show(err.Message);
                    MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ",
                                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
                }
            }
        }
        #endregion
    }
}
