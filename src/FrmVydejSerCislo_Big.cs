/*
 * Runs the serial-number step of a dispatch task on a handheld scanner form. The caller sets the
 * user, device, task and mode properties, then reads back fScanPocetKusu and the DialogResult once
 * the form closes. Load asks the EAN web service for the task's current state and fixes the upper
 * bound of serial numbers. Each scanner read, manual save, undo or interval entry then calls
 * BHT_Kont_Vyd2_EAN or its V2 form with an operation code picked by IsVyskladneniKomplet and
 * m_bDontKnowIDKont, and adjusts the local count only when nStatRet is 0. Mode 450 collects many
 * numbers until OK is pressed, while other modes close on the first accepted read.
 */
namespace TalteFen
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using CallWebServicesProject;
    using DevTerminal.Library;
    using Scanner.InterfaceDevice;
    using System.Globalization;
    using NERO.WindowsCE.Interop;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Attaches to the injected scanner's Done event in the constructor and detaches only in the
    /// Closed handler, so scanner reads are routed to _scanner_Done for exactly that span.
    /// </summary>
    public class FrmVydejSerCislo_Big : Form
    {
        private Button butStorno;
        /// <summary>
        /// Quantity supplied by the caller through fPocetKusu; Load uses it to set
        /// _fPocetSkutCelkem. Every V2 call in butOK_Click writes its out quantity straight into
        /// it, so after OK it holds the service's figure rather than the caller's.
        /// </summary>
        private double m_fPocetKusu;
        /// <summary>
        /// Running count of serial numbers already recorded. It is seeded from the service's
        /// nPotMnozstvi in Load and raised by one per accepted scan or manual save. It is lowered
        /// by one per confirmed undo, replaced by the list form's PocetSn, and on a successful OK
        /// in mode 450 set from m_fPocetKusu.
        /// </summary>
        private double m_fScanPocetKusu;
        private Label lblInfo;
        private int m_nIDTask;
        /// <summary>
        /// In the shown code it is written only when Storno closes a non-450 form, where it is
        /// emptied before the form returns Cancel.
        /// </summary>
        private string m_szString_out;
        /// <summary>
        /// Mode switch read in Load, the scanner handler, OK and Storno. 450 selects the
        /// multi-number flow, 800 relabels the form and hides manual save, and any other value
        /// takes the single-read path.
        /// </summary>
        private int m_nTyp_Scanu;
        /// <summary>
        /// False after Load and set true by btnInterval_Click. Nothing shown resets it, so once
        /// Interval is pressed, every later OK sends the count from txtPocet.
        /// </summary>
        private bool m_bInterval;
        private string m_szKodZbozi;
        private string m_szCodeScanner;
        private TextBox txtSerCislo;
        private Button butOK;
        /// <summary>
        /// Upper bound on recorded serial numbers, set only by a successful Load. If that call
        /// fails it stays 0, so every "&gt;=" check against it already counts as reached and mode
        /// 450 refuses all scans and manual saves.
        /// </summary>
        private double _fPocetSkutCelkem;
        /// <summary>
        /// Turns the nStatRet codes returned by the service into the message texts shown after an
        /// error beep.
        /// </summary>
        private CisChyba m_cisChyba;
        private Button btnRucne;
        private Label label_Popis;
        private TextBox txtPocet;
        private Label label1;
        private Button btnInterval;
        private EANKusWebService eanKusWS;
        private Button btnSeznam;
        private IScanner _scanner;
        /// <summary>
        /// When true, each task call passes m_szKodZbozi and the marker string NAJDIID instead of
        /// an empty article code and an empty marker.
        /// </summary>
        private bool m_bDontKnowIDKont = false;

        #region public Property

        /// <summary>
        /// Chooses the second code of each operation pair sent to the service: 47 instead of 7, 48
        /// instead of 8, 49 instead of 9 and 50 instead of 10. It is also handed on to the list
        /// form.
        /// </summary>
        public bool IsVyskladneniKomplet
        {
            get;
            set;
        }

        public string szSluzba { get; set; }
        public string szUser { get; set; }
        public int nIDUser { get; set; }
        public int nIDBht { get; set; }
        public int nTyp { get; set; }
        public string szIPAdresa { get; set; }
        public string szHeslo { get; set; }
        /// <summary>
        /// Passes straight through to lblInfo, so a value set before the form loads is replaced by
        /// szTypCist when Load's status call succeeds.
        /// </summary>
        public string szInfo
        {
            get { return this.lblInfo.Text; }
            set { lblInfo.Text = value; }
        }

        public int nIDTask
        {
            get { return m_nIDTask; }
            set { m_nIDTask = value; }
        }

        /// <summary>
        /// Passed as the reader argument in every service call and forwarded to the list form as
        /// IdCteckaVydejKont.
        /// </summary>
        public int nIDCteckaVydejKont { get; set; }

        public double fPocetKusu
        {
            get { return m_fPocetKusu; }
            set { m_fPocetKusu = value; }
        }

        public double fScanPocetKusu
        {
            get { return m_fScanPocetKusu; }
            set { m_fScanPocetKusu = value; }
        }

        public CisChyba cisChyba
        {
            get { return m_cisChyba; }
        }

        public string szString_out
        {
            get { return m_szString_out; }
            set { m_szString_out = value; }
        }

        public int nTyp_Scanu
        {
            get { return m_nTyp_Scanu; }
            set { m_nTyp_Scanu = value; }
        }

        public bool bDontKnowIDKont
        {
            get { return m_bDontKnowIDKont; }
            set { m_bDontKnowIDKont = value; }
        }

        public string KodZbozi
        {
            get { return m_szKodZbozi; }
            set { m_szKodZbozi = value; }
        }

        public CultureInfo CultureInfo { get; set; }
        #endregion

        /// <summary>
        /// Counters and flags are reset before the controls are built. Because the Done handler is
        /// attached after InitializeComponent, txtSerCislo and lblInfo already exist whenever
        /// _scanner_Done runs.
        /// </summary>
        public FrmVydejSerCislo_Big(IScanner scanner, EANKusWebService eanKusWebService)
        {
            _scanner = scanner;
            eanKusWS = eanKusWebService;
            m_nIDTask = 0;
            m_fScanPocetKusu = 0;
            this.m_cisChyba = new CisChyba();
            m_bDontKnowIDKont = false;
            IsVyskladneniKomplet = false;
            InitializeComponent();
            RegisterEventScanner();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the base call runs. Child controls sit in Controls, which the base disposal
            // handles, and the scanner handler is detached in the Closed handler instead of here.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wires but_KeyPress only to butStorno and txtSerCislo, and the form's own KeyPress to
        /// frm_KeyPress. Load and Closed go to the handlers that open and release the scanner bar,
        /// while butOK, btnRucne, btnInterval and btnSeznam respond to Click alone.
        /// </summary>
        private void InitializeComponent()
        {
            this.butStorno = new Button();
            this.label_Popis = new Label();
            this.txtSerCislo = new TextBox();
            this.lblInfo = new Label();
            this.butOK = new Button();
            this.btnRucne = new Button();
            this.txtPocet = new TextBox();
            this.label1 = new Label();
            this.btnInterval = new Button();
            this.btnSeznam = new Button();
            this.SuspendLayout();
            //
            // butStorno
            //
            this.butStorno.Font = new Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.butStorno.Location = new Point(242, 358);
            this.butStorno.Name = "butStorno";
            this.butStorno.Size = new Size(149, 55);
            this.butStorno.TabIndex = 8;
            this.butStorno.Text = "&0 Krok zpět";
            this.butStorno.Click += new EventHandler(this.butStorno_Click);
            this.butStorno.KeyPress += new KeyPressEventHandler(this.but_KeyPress);
            //
            // label_Popis
            //
            this.label_Popis.Font = new Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.label_Popis.Location = new Point(12, 76);
            this.label_Popis.Name = "label_Popis";
            this.label_Popis.Size = new Size(40, 16);
            //
            // txtSerCislo
            //
            this.txtSerCislo.AcceptsTab = true;
            this.txtSerCislo.Font = new Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtSerCislo.Location = new Point(85, 122);
            this.txtSerCislo.Name = "txtSerCislo";
            this.txtSerCislo.Size = new Size(337, 31);
            this.txtSerCislo.TabIndex = 6;
            this.txtSerCislo.TextChanged += new EventHandler(txtSerCislo_TextChanged);
            this.txtSerCislo.KeyPress += new KeyPressEventHandler(this.but_KeyPress);
            //
            // lblInfo
            //
            this.lblInfo.Font = new Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.lblInfo.Location = new Point(4, 8);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new Size(631, 93);
            //
            // butOK
            //
            this.butOK.Font = new Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.butOK.Location = new Point(12, 358);
            this.butOK.Name = "butOK";
            this.butOK.Size = new Size(149, 55);
            this.butOK.TabIndex = 7;
            this.butOK.Text = " &1 OK";
            this.butOK.Click += new EventHandler(this.butOK_Click);
            //
            // btnRucne
            //
            this.btnRucne.Font = new Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.btnRucne.Location = new Point(428, 109);
            this.btnRucne.Name = "btnRucne";
            this.btnRucne.Size = new System.Drawing.Size(149, 55);
            this.btnRucne.TabIndex = 3;
            this.btnRucne.Text = "Uložit ručně";
            this.btnRucne.Click += new System.EventHandler(this.btnRucne_Click);
            //
            // txtPocet
            //
            this.txtPocet.Font = new Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtPocet.Location = new Point(159, 197);
            this.txtPocet.Name = "txtPocet";
            this.txtPocet.Size = new Size(263, 31);
            this.txtPocet.TabIndex = 2;
            //
            // label1
            //
            this.label1.Font = new Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.label1.Location = new Point(85, 197);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(68, 31);
            this.label1.Text = "Počet";
            //
            // btnInterval
            //
            this.btnInterval.Font = new Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.btnInterval.Location = new Point(428, 183);
            this.btnInterval.Name = "btnInterval";
            this.btnInterval.Size = new Size(149, 55);
            this.btnInterval.TabIndex = 0;
            this.btnInterval.Text = "Interval";
            this.btnInterval.Click += new EventHandler(this.btnInterval_Click);
            // 
            // btnSeznam
            // 
            this.btnSeznam.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.btnSeznam.Location = new System.Drawing.Point(470, 358);
            this.btnSeznam.Name = "btnSeznam";
            this.btnSeznam.Size = new System.Drawing.Size(156, 55);
            this.btnSeznam.TabIndex = 10;
            this.btnSeznam.Text = "Seznam";
            this.btnSeznam.Click += new System.EventHandler(this.btnSeznam_Click);
            //
            // FrmVydejSerCislo_Big
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new Size(638, 425);
            this.ControlBox = false;
            this.Controls.Add(this.btnSeznam);
            this.Controls.Add(this.btnInterval);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtPocet);
            this.Controls.Add(this.btnRucne);
            this.Controls.Add(this.label_Popis);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.txtSerCislo);
            this.Controls.Add(this.butOK);
            this.Controls.Add(this.butStorno);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "FrmVydejSerCislo_Big";
            this.Text = "Sériové číslo na výdeji";
            this.Load += new EventHandler(this.FrmVydejSerCislo_Load);
            this.Closed += new EventHandler(this.FrmVydejSerCislo_Big_Closed);
            this.KeyPress += new KeyPressEventHandler(this.frm_KeyPress);
            this.ResumeLayout(false);

        }

        private void but_KeyPress(object sender, KeyPressEventArgs e)
        {
            char c = e.KeyChar;
            Button b;
            // Backspace (8) returns at once, so editing in the serial box never reaches SetKey.
            if (c == 8) return;

            // Enter on a button becomes that button's digit. Enter on butStorno turns into '0' and
            // runs the undo or cancel path through SetKey, while Enter on any other button keeps
            // 13, which SetKey ignores.
            if (c == 13 && sender.GetType() == typeof(Button))
            {
                b = (Button)sender;
                if (b == butStorno) c = '0';
                else
                    if (b == butOK) c = '1';

            }
            else
                if (sender.GetType() == typeof(TextBox))
                {
                    // Keys typed into a text box never reach SetKey, so a '0' inside a serial
                    // number is not taken as a shortcut. Only Enter in txtSerCislo is consumed,
                    // and it moves focus to butStorno.
                    if (c == 13)
                    {
                        TextBox t = (TextBox)sender;
                        if (t == txtSerCislo)
                        {
                            e.Handled = true;
                            butStorno.Focus();
                        }

                    }
                    return;
                }
            // Reached for any other key pressed on a button, for example '0' typed while butStorno
            // has focus.
            SetKey(c, e);

        }

        /// <summary>
        /// Obsluha stiknuté klávesy - funkční 
        /// </summary>
        /// <param name="cText">Text na klávese</param>
        public void SetKey(char cText, KeyPressEventArgs e)
        {
            // Only '0' is acted on: it focuses butStorno and runs butStorno_Click, which in mode
            // 450 offers to undo the last number and otherwise closes the form with Cancel.
            // Marking the event handled stops the character from going any further.
            switch (cText)
            {
                case '0':       // Tlačítko CANCEL nebo výstup z okna
                    {
                        butStorno.Focus();
                        butStorno_Click(butStorno, e);
                        e.Handled = true;
                    }
                    break;

            }
        }

        /// <summary>
        /// Forwards every key that reaches the form itself to SetKey, without the text-box filter
        /// that but_KeyPress applies.
        /// </summary>
        private void frm_KeyPress(object sender, KeyPressEventArgs e)
        {
            char c = e.KeyChar;

            SetKey(c, e);
        }

        private void FrmVydejSerCislo_Load(object sender, EventArgs e)
        {
            int nStatRet;
            string szTypCist;
            string szSkladpol;
            string szVstupTest;
            string szVypisChyby;
            string szInfo;
            string szOdberatel;
            int addMultiOrder;
            int nMnIDKmen;
            int nPotMnozstvi;
            int nSkladpolS;
            try
            {
                NastavVelikostFormulare();
                // Mode 800 relabels the form and hides the manual save button; the rest of Load
                // runs the same as in the other modes.
                if (this.m_nTyp_Scanu == 800)
                {
                    this.Text = "Zadejte obal";
                    label_Popis.Text = "Obal";
                    btnRucne.Visible = false;
                    butStorno.Text = "Storno";
                }
                nStatRet = 999;
                szTypCist = "";
                szSkladpol = "";
                szVstupTest = "";
                szVypisChyby = "";
                szInfo = "";
                szOdberatel = "";
                addMultiOrder = 0;
                nMnIDKmen = 0;
                nPotMnozstvi = 0;
                nSkladpolS = 0;

                // Asks the service for the task's current state with operation 7 or 47, the value
                // 2 and an empty serial number. nPotMnozstvi comes back as the count used to seed
                // the local counter.
                eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN(nIDUser, nIDBht, m_nIDTask, "", 0, !IsVyskladneniKomplet ? 7 : 47, 2, "", nIDCteckaVydejKont, string.Empty,
                    ref szTypCist, ref szVstupTest, ref szVypisChyby, ref szInfo, ref szOdberatel, ref addMultiOrder, ref nSkladpolS, ref szSkladpol,
                    ref nMnIDKmen, ref nPotMnozstvi, ref nStatRet);

                if (nStatRet != 0)
                {
                    _scanner.ErrorBeep();
                    MessageBox.Show(this.m_cisChyba.GetErrText(nStatRet));
                }
                else
                {
                    this.m_fScanPocetKusu = nPotMnozstvi;
                    this.lblInfo.Text = szTypCist;
                    // Since m_fScanPocetKusu was just set to nPotMnozstvi, this works out to
                    // m_fPocetKusu. For example, with fPocetKusu 10 and nPotMnozstvi 4 it is 4 +
                    // (10 - 4) = 10.
                    _fPocetSkutCelkem = m_fScanPocetKusu + (m_fPocetKusu - nPotMnozstvi);
                }

                // These steps run whether or not the status call succeeded, so the bar is opened
                // and the serial box focused even after an error message.
                if (!_scanner.IsOpenBar())
                    _scanner.EnableBar();
                txtPocet.Enabled = false;
                m_bInterval = false;
                txtSerCislo.Focus();

            }
            catch (Exception exp)
            {
                // Any exception is reported twice, first with its own message and then with the
                // fixed connection error box. The form stays open afterwards.
                MessageBox.Show(exp.Message);
                MessageBoxButtons dlgCfg = MessageBoxButtons.OK;
                DialogResult drRet = MessageBox.Show("Není signál. Nelze zpracovat požadavek.",
                                                        "CHYBA SPOJENÍ",
                                                        dlgCfg,
                                                        MessageBoxIcon.Exclamation,
                                                        MessageBoxDefaultButton.Button2);
            }
        }
        /// <summary>
        /// Switches to full screen through the interop helper, then takes 20 pixels off the
        /// resulting height.
        /// </summary>
        private void NastavVelikostFormulare()
        {
            NERO.WindowsCE.Interop.FullScreen.StartFullScreen(this);
            Size s = new Size(this.Size.Width, this.Size.Height - 20);
            this.Size = s;
        }
        private void _scanner_Done(object sender, ActionReadScannerCodeEventArgs e)
        {
            // The bar is switched off while one read is processed and switched back on in finally.
            // This keeps the scanner off during the service call and turns it on again afterwards,
            // even if the call throws.
            _scanner.DisableBar();
            try
            {

                #region delete
                string curString = "";
               
                // Keeps only the characters JeCislo accepts. For example, a read of "AB-12#"
                // followed by a carriage return becomes "AB-12".
                for (int i = 0; i < e.ScannerCode.Length; i++)
                {
                    if (JeCislo(e.ScannerCode.Substring(i, 1))) curString = curString + (e.ScannerCode.Substring(i, 1));
                }

                txtSerCislo.Text = curString;

                int nStatRet = 999;
                string szTypCist = "";
                string szVstupTest = "";
                string szVypisChyby = "";
                string szOdberatel = "";
                string szSkladpol = "";
                string szInfo = "";
                int addMultiOrder = 0;
                int nMnIDKmen = 0;
                int nPotMnozstvi = 0;
                int nSkladpolS = 0;


                // In mode 450 each read records one more number, provided the bound from Load has
                // not been reached.
                if (m_nTyp_Scanu == 450)
                {
                    // With a bound of 10 and 10 already recorded, the read is not sent and focus
                    // moves to OK.
                    if (m_fScanPocetKusu >= _fPocetSkutCelkem)
                    {
                        MessageBox.Show("Všechna sériová čísla byla již načtena!");
                        butOK.Focus();
                    }
                    else
                    {
                        if (!IsVyskladneniKomplet)
                        {
                            // Sends the filtered read with operation 7 and value 1. The
                            // m_bDontKnowIDKont variant also sends the article code and the
                            // NAJDIID marker.
                            if (!m_bDontKnowIDKont)
                                eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN(nIDUser, nIDBht, m_nIDTask, "", 0, 7, 1, "", nIDCteckaVydejKont, curString,
                                ref szTypCist, ref szVstupTest, ref szVypisChyby, ref szInfo, ref szOdberatel, ref addMultiOrder, ref nSkladpolS, ref szSkladpol,
                                ref nMnIDKmen, ref nPotMnozstvi, ref nStatRet);
                            else
                                eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN(nIDUser, nIDBht, m_nIDTask, m_szKodZbozi, 0, 7, 1, "NAJDIID", nIDCteckaVydejKont, curString,
                                ref szTypCist, ref szVstupTest, ref szVypisChyby, ref szInfo, ref szOdberatel, ref addMultiOrder, ref nSkladpolS, ref szSkladpol,
                                ref nMnIDKmen, ref nPotMnozstvi, ref nStatRet);
                            if (nStatRet != 0)
                            {
                                _scanner.ErrorBeep();
                                MessageBox.Show(this.m_cisChyba.GetErrText(nStatRet));
                            }
                            else
                            {
                                this.lblInfo.Text = szTypCist;
                                // The local count rises only on success. The service's own count
                                // is not read back here.
                                this.m_fScanPocetKusu++;
                            }
                            // Focusing and selecting the serial box lets the next typed entry
                            // overwrite the one just sent.
                            txtSerCislo.Focus();
                            txtSerCislo.SelectAll();
                        }
                        else
                        {
                            // Same as the branch above, but with operation 47.
                            if (!m_bDontKnowIDKont)
                                eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN(nIDUser, nIDBht, m_nIDTask, "", 0, 47, 1, "", nIDCteckaVydejKont, curString,
                                ref szTypCist, ref szVstupTest, ref szVypisChyby, ref szInfo, ref szOdberatel, ref addMultiOrder, ref nSkladpolS, ref szSkladpol,
                                ref nMnIDKmen, ref nPotMnozstvi, ref nStatRet);
                            else
                                eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN(nIDUser, nIDBht, m_nIDTask, m_szKodZbozi, 0, 47, 1, "NAJDIID", nIDCteckaVydejKont, curString,
                                ref szTypCist, ref szVstupTest, ref szVypisChyby, ref szInfo, ref szOdberatel, ref addMultiOrder, ref nSkladpolS, ref szSkladpol,
                                ref nMnIDKmen, ref nPotMnozstvi, ref nStatRet);
                            if (nStatRet != 0)
                            {
                                _scanner.ErrorBeep();
                                MessageBox.Show(this.m_cisChyba.GetErrText(nStatRet));
                            }
                            else
                            {
                                this.lblInfo.Text = szTypCist;
                                this.m_fScanPocetKusu++;
                            }
                            txtSerCislo.Focus();
                            txtSerCislo.SelectAll();
                        }
                    }
                }
                else
                {
                    // Outside mode 450, the read goes out with the pair 7 and 7 and the article
                    // code left empty, whatever m_bDontKnowIDKont says.
                    eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN(nIDUser, nIDBht, m_nIDTask, "", 0, 7, 7, "", nIDCteckaVydejKont, curString,
                                    ref szTypCist, ref szVstupTest, ref szVypisChyby, ref szInfo, ref szOdberatel, ref addMultiOrder, ref nSkladpolS, ref szSkladpol,
                                    ref nMnIDKmen, ref nPotMnozstvi, ref nStatRet);
                    if (nStatRet != 0)
                    {
                        _scanner.ErrorBeep();
                        MessageBox.Show(this.m_cisChyba.GetErrText(nStatRet));
                    }
                    else
                    {
                        // In non-450 modes a successful scan closes with OK, as does a successful
                        // OK press in the same mode.
                        DialogResult = DialogResult.OK;
                    }
                }
                #endregion
            }
            catch (Exception exp)
            {
                // Failures here are shown under the handler's own caption instead of the
                // connection error box that the button handlers use.
                MessageBox.Show("Zachycena chyba: " + exp.Message, "!!! scanner_OnDone !!!");
            }
            finally
            {
                _scanner.EnableBar();
            }
        }

        /// <summary>
        /// Empties the info label and the serial box and returns focus to the serial box.
        /// </summary>
        private void ClearForm()
        {
            lblInfo.Text = "";
            txtSerCislo.Text = "";
            txtSerCislo.Focus();
        }

        /// <summary>
        /// Sends the final request for the task and closes the form with OK when nStatRet is 0. In
        /// mode 450 the operation depends on whether Interval was pressed. On any error the form
        /// stays open with focus on the serial box.
        /// </summary>
        private void butOK_Click(object sender, EventArgs e)
        {
            try
            {
                int nStatRet;
                string szTypCist;
                string szVstupTest;
                string szVypisChyby;
                string szOdberatel;
                string szSkladpol;
                string szInfo;
                int addMultiOrder;
                int nMnIDKmen;
                int nPotMnozstvi;

                if (m_nTyp_Scanu != 450)
                {
                    nStatRet = 999;
                    szTypCist = "";
                    szSkladpol = "";
                    szVstupTest = "";
                    szVypisChyby = "";
                    szInfo = "";
                    szOdberatel = "";
                    addMultiOrder = 0;
                    nMnIDKmen = 0;
                    nPotMnozstvi = 0;

                    // Sends the typed serial with the same 7, 7 pair as a non-450 scanner read.
                    // Because the quantity is an out argument, the callee writes m_fPocetKusu on
                    // every normal return, even when nStatRet reports an error.
                    eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(nIDUser, nIDBht, m_nIDTask, "", 0, 7, 7, "", nIDCteckaVydejKont, txtSerCislo.Text,
                        out szTypCist, out szVstupTest, out szVypisChyby, out szInfo, out szOdberatel, out addMultiOrder, out m_fPocetKusu, out szSkladpol,
                        out nMnIDKmen, out nPotMnozstvi, out nStatRet);
                    if (nStatRet != 0)
                    {
                        _scanner.ErrorBeep();

                        MessageBox.Show(this.m_cisChyba.GetErrText(nStatRet));
                        txtSerCislo.Focus();
                    }
                    else
                    {
                        DialogResult = DialogResult.OK;
                    }
                }
                else
                {
                    // Without Interval, the typed serial is sent with operation 9, or 49 when
                    // IsVyskladneniKomplet is set.
                    if (!m_bInterval)
                    {
                        nStatRet = 999;
                        szTypCist = "";
                        szSkladpol = "";
                        szVstupTest = "";
                        szVypisChyby = "";
                        szInfo = "";
                        szOdberatel = "";
                        addMultiOrder = 0;
                        nMnIDKmen = 0;
                        nPotMnozstvi = 0;
                        if (!IsVyskladneniKomplet)
                        {
                            if (!m_bDontKnowIDKont)
                                eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(nIDUser, nIDBht, m_nIDTask, string.Empty, 0, 9, 1, "", nIDCteckaVydejKont, txtSerCislo.Text,
                                    out szTypCist, out szVstupTest, out szVypisChyby, out szInfo, out szOdberatel, out addMultiOrder, out m_fPocetKusu, out szSkladpol,
                                    out nMnIDKmen, out nPotMnozstvi, out nStatRet);
                            else
                                eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(nIDUser, nIDBht, m_nIDTask, m_szKodZbozi, 0, 9, 1, "NAJDIID", nIDCteckaVydejKont, txtSerCislo.Text,
                                    out szTypCist, out szVstupTest, out szVypisChyby, out szInfo, out szOdberatel, out addMultiOrder, out m_fPocetKusu, out szSkladpol,
                                    out nMnIDKmen, out nPotMnozstvi, out nStatRet);
                            if (nStatRet != 0)
                            {
                                _scanner.ErrorBeep();
                                MessageBox.Show(this.m_cisChyba.GetErrText(nStatRet));
                                txtSerCislo.Focus();
                            }
                            else
                            {
                                // On success, the quantity returned by the service becomes the
                                // recorded count that the caller reads through fScanPocetKusu.
                                m_fScanPocetKusu = m_fPocetKusu;
                                DialogResult = DialogResult.OK;
                            }
                        }
                        else
                        {
                            if (!m_bDontKnowIDKont)
                                eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(nIDUser, nIDBht, m_nIDTask, "", 0, 49, 1, "", nIDCteckaVydejKont, txtSerCislo.Text,
                                    out szTypCist, out szVstupTest, out szVypisChyby, out szInfo, out szOdberatel, out addMultiOrder, out m_fPocetKusu, out szSkladpol,
                                    out nMnIDKmen, out nPotMnozstvi, out nStatRet);
                            else
                                eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(nIDUser, nIDBht, m_nIDTask, m_szKodZbozi, 0, 49, 1, "NAJDIID", nIDCteckaVydejKont, txtSerCislo.Text,
                                    out szTypCist, out szVstupTest, out szVypisChyby, out szInfo, out szOdberatel, out addMultiOrder, out m_fPocetKusu, out szSkladpol,
                                    out nMnIDKmen, out nPotMnozstvi, out nStatRet);
                            if (nStatRet != 0)
                            {
                                _scanner.ErrorBeep();
                                MessageBox.Show(this.m_cisChyba.GetErrText(nStatRet));
                                txtSerCislo.Focus();
                            }
                            else
                            {
                                m_fScanPocetKusu = m_fPocetKusu;
                                DialogResult = DialogResult.OK;
                            }
                        }
                    }
                    else
                    {
                        nStatRet = 999;
                        szTypCist = "";
                        szSkladpol = "";
                        szVstupTest = "";
                        szVypisChyby = "";
                        szInfo = "";
                        szOdberatel = "";
                        addMultiOrder = 0;
                        nMnIDKmen = 0;
                        nPotMnozstvi = 0;
                        int nPocet = 0;

                        // An empty box counts as 0. Text that is not a whole number makes
                        // Convert.ToInt32 throw, which the catch below reports with both error
                        // boxes.
                        if (txtPocet.Text == "") nPocet = 0;
                        else nPocet = Convert.ToInt32(txtPocet.Text);

                        // One is added before both the bound check and the send. With
                        // _fPocetSkutCelkem at 10, an entry of 6 sends 7, while an entry of 10
                        // becomes 11 and is refused.
                        nPocet++;

                        // On refusal, txtPocet is refilled with m_fPocetKusu and the method
                        // returns without calling the service.
                        if (nPocet > _fPocetSkutCelkem)
                        {
                            MessageBox.Show("Snažíte se vyskladnit více kusů!");
                            txtPocet.Text = "";
                            txtPocet.Focus();
                            txtPocet.Text = Convert.ToString(m_fPocetKusu);
                            return;
                        }
                        // The interval count travels as the numeric argument with operation 10, or
                        // 50 when IsVyskladneniKomplet is set.
                        if (!IsVyskladneniKomplet)
                        {
                            if (!m_bDontKnowIDKont)
                                eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(nIDUser, nIDBht, m_nIDTask, "", nPocet, 10, 1, "", nIDCteckaVydejKont, txtSerCislo.Text,
                                    out szTypCist, out szVstupTest, out szVypisChyby, out szInfo, out szOdberatel, out addMultiOrder, out m_fPocetKusu, out szSkladpol,
                                    out nMnIDKmen, out nPotMnozstvi, out nStatRet);
                            else
                                eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(nIDUser, nIDBht, m_nIDTask, m_szKodZbozi, nPocet, 10, 1, "NAJDIID", nIDCteckaVydejKont, txtSerCislo.Text,
                                    out szTypCist, out szVstupTest, out szVypisChyby, out szInfo, out szOdberatel, out addMultiOrder, out m_fPocetKusu, out szSkladpol,
                                    out nMnIDKmen, out nPotMnozstvi, out nStatRet);
                            if (nStatRet != 0)
                            {
                                _scanner.ErrorBeep();
                                MessageBox.Show(this.m_cisChyba.GetErrText(nStatRet));
                                txtSerCislo.Focus();
                            }
                            else
                            {
                                m_fScanPocetKusu = m_fPocetKusu;
                                DialogResult = DialogResult.OK;
                            }
                        }
                        else
                        {
                            if (!m_bDontKnowIDKont)
                                eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(nIDUser, nIDBht, m_nIDTask, "", nPocet, 50, 1, "", nIDCteckaVydejKont, txtSerCislo.Text,
                                    out szTypCist, out szVstupTest, out szVypisChyby, out szInfo, out szOdberatel, out addMultiOrder, out m_fPocetKusu, out szSkladpol,
                                    out nMnIDKmen, out nPotMnozstvi, out nStatRet);
                            else
                                eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(nIDUser, nIDBht, m_nIDTask, m_szKodZbozi, nPocet, 50, 1, "NAJDIID", nIDCteckaVydejKont, txtSerCislo.Text,
                                    out szTypCist, out szVstupTest, out szVypisChyby, out szInfo, out szOdberatel, out addMultiOrder, out m_fPocetKusu, out szSkladpol,
                                    out nMnIDKmen, out nPotMnozstvi, out nStatRet);
                            if (nStatRet != 0)
                            {
                                _scanner.ErrorBeep();
                                MessageBox.Show(this.m_cisChyba.GetErrText(nStatRet));
                                txtSerCislo.Focus();
                            }
                            else
                            {
                                m_fScanPocetKusu = m_fPocetKusu;
                                DialogResult = DialogResult.OK;
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message);
                MessageBoxButtons dlgCfg = MessageBoxButtons.OK;
                DialogResult drRet = MessageBox.Show("Není signál. Nelze zpracovat požadavek.",
                                                        "CHYBA SPOJENÍ",
                                                        dlgCfg,
                                                        MessageBoxIcon.Exclamation,
                                                        MessageBoxDefaultButton.Button2);
            }
        }

        /// <summary>
        /// In mode 450 this button undoes the number still shown in the serial box after a Yes
        /// answer. In other modes it closes the form with Cancel.
        /// </summary>
        private void butStorno_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_nTyp_Scanu == 450)
                {
                    // With an empty serial box nothing happens, so in mode 450 this button never
                    // closes the form.
                    if (txtSerCislo.Text.Length != 0)
                    {
                        MessageBoxButtons dlgCfg = MessageBoxButtons.YesNo;

                        // Button2 makes No the default, so an accidental Enter does not undo
                        // anything.
                        if (MessageBox.Show("Chcete vymazat poslední načtené číslo", "Krok zpět", dlgCfg, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                        {
                            int nStatRet;
                            string szTypCist;
                            string szVstupTest;
                            string szVypisChyby;
                            string szInfo;
                            string szOdberatel;
                            string szSkladpol;
                            int addMultiOrder;
                            int nMnIDKmen;
                            int nPotMnozstvi;
                            double nSkutMnozstviVP;
                            nStatRet = 999;
                            szTypCist = "";
                            szVstupTest = "";
                            szVypisChyby = "";
                            szInfo = "";
                            szOdberatel = "";
                            szSkladpol = "";
                            addMultiOrder = 0;
                            nMnIDKmen = 0;
                            nPotMnozstvi = 0;
                            nSkutMnozstviVP = 0;

                            if (!IsVyskladneniKomplet)
                            {
                                // Undoes the shown number with operation 8. Here the first two out
                                // strings are bound in the opposite order to the other calls, and
                                // only nStatRet is read afterwards.
                                eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(nIDUser, nIDBht, m_nIDTask, "", 0, 8, 1, "", nIDCteckaVydejKont, txtSerCislo.Text,
                                    out szVypisChyby, out szTypCist, out szVstupTest, out szInfo, out szOdberatel, out addMultiOrder, out nSkutMnozstviVP, out szSkladpol,
                                    out nMnIDKmen, out nPotMnozstvi, out nStatRet);
                                if (nStatRet != 0)
                                {
                                    _scanner.ErrorBeep();
                                    MessageBox.Show(this.m_cisChyba.GetErrText(nStatRet));
                                }
                                else
                                {
                                    txtSerCislo.Text = "";
                                    // Clearing the box on success means a second press does
                                    // nothing until a new number appears, so one undo cannot lower
                                    // the count twice.
                                    m_fScanPocetKusu--;
                                }
                            }
                            else
                            {
                                // Same undo as above, but with operation 48.
                                eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(nIDUser, nIDBht, m_nIDTask, "", 0, 48, 1, "", nIDCteckaVydejKont, txtSerCislo.Text,
                                    out szVypisChyby, out szTypCist, out szVstupTest, out szInfo, out szOdberatel, out addMultiOrder, out nSkutMnozstviVP, out szSkladpol,
                                    out nMnIDKmen, out nPotMnozstvi, out nStatRet);
                                if (nStatRet != 0)
                                {
                                    _scanner.ErrorBeep();
                                    MessageBox.Show(this.m_cisChyba.GetErrText(nStatRet));
                                }
                                else
                                {
                                    txtSerCislo.Text = "";
                                    m_fScanPocetKusu--;
                                }
                            }
                            txtSerCislo.Focus();
                            txtSerCislo.SelectAll();
                        }
                    }
                }
                else
                {
                    // The output string is emptied before Cancel so the caller sees no value from
                    // this form.
                    m_szString_out = "";
                    DialogResult = DialogResult.Cancel;
                }
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message);
                MessageBoxButtons dlgCfg = MessageBoxButtons.OK;
                DialogResult drRet = MessageBox.Show("Není signál. Nelze zpracovat požadavek.",
                                                        "CHYBA SPOJENÍ",
                                                        dlgCfg,
                                                        MessageBoxIcon.Exclamation,
                                                        MessageBoxDefaultButton.Button2);
            }
        }

        /// <summary>
        /// Records the typed serial number as one more piece, the same way a mode 450 scanner read
        /// does, but without checking m_nTyp_Scanu.
        /// </summary>
        private void btnRucne_Click(object sender, EventArgs e)
        {
            try
            {
                int nStatRet = 999;
                string szTypCist = "";
                string szSkladpol = "";
                string szVstupTest = "";
                string szVypisChyby = "";
                string szInfo = "";
                string szOdberatel = "";
                int addMultiOrder = 0;
                int nMnIDKmen = 0;
                int nPotMnozstvi = 0;

                double nQtyTask = 0;

                // Uses the same bound check as a scanner read in mode 450.
                if (m_fScanPocetKusu >= _fPocetSkutCelkem)
                {
                    MessageBox.Show("Všechna sériová čísla byla již načtena!");
                    butOK.Focus();
                }
                else
                {
                    if (!IsVyskladneniKomplet)
                    {
                        // Sends operation 7 as a scanner read does, but the typed text skips the
                        // JeCislo filter and goes through the V2 call. The returned quantity lands
                        // in nQtyTask and is not used.
                        if (!m_bDontKnowIDKont)
                            eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(nIDUser, nIDBht, m_nIDTask, "", 0, 7, 1, "", nIDCteckaVydejKont, txtSerCislo.Text,
                                out szTypCist, out szVstupTest, out szVypisChyby, out szInfo, out szOdberatel, out addMultiOrder, out nQtyTask, out szSkladpol,
                                out nMnIDKmen, out nPotMnozstvi, out nStatRet);
                        else
                            eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(nIDUser, nIDBht, m_nIDTask, m_szKodZbozi, 0, 7, 1, "NAJDIID", nIDCteckaVydejKont, txtSerCislo.Text,
                                out szTypCist, out szVstupTest, out szVypisChyby, out szInfo, out szOdberatel, out addMultiOrder, out nQtyTask, out szSkladpol,
                                out nMnIDKmen, out nPotMnozstvi, out nStatRet);

                        if (nStatRet != 0)
                        {
                            _scanner.ErrorBeep();
                            MessageBox.Show(this.m_cisChyba.GetErrText(nStatRet));
                        }
                        else
                        {
                            this.lblInfo.Text = szTypCist;
                            this.m_fScanPocetKusu++;
                        }
                    }
                    else
                    {
                        // Same as the branch above, but with operation 47.
                        if (!m_bDontKnowIDKont)
                            eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(nIDUser, nIDBht, m_nIDTask, "", 0, 47, 1, "", nIDCteckaVydejKont, txtSerCislo.Text,
                                out szTypCist, out szVstupTest, out szVypisChyby, out szInfo, out szOdberatel, out addMultiOrder, out nQtyTask, out szSkladpol,
                                out nMnIDKmen, out nPotMnozstvi, out nStatRet);
                        else
                            eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(nIDUser, nIDBht, m_nIDTask, m_szKodZbozi, 0, 47, 1, "NAJDIID", nIDCteckaVydejKont, txtSerCislo.Text,
                                out szTypCist, out szVstupTest, out szVypisChyby, out szInfo, out szOdberatel, out addMultiOrder, out nQtyTask, out szSkladpol,
                                out nMnIDKmen, out nPotMnozstvi, out nStatRet);

                        if (nStatRet != 0)
                        {
                            _scanner.ErrorBeep();
                            MessageBox.Show(this.m_cisChyba.GetErrText(nStatRet));
                        }
                        else
                        {
                            this.lblInfo.Text = szTypCist;
                            this.m_fScanPocetKusu++;
                        }
                    }
                    txtSerCislo.Focus();
                    txtSerCislo.SelectAll();
                }
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message);
                MessageBoxButtons dlgCfg = MessageBoxButtons.OK;
                DialogResult drRet = MessageBox.Show("Není signál. Nelze zpracovat požadavek.",
                                                        "CHYBA SPOJENÍ",
                                                        dlgCfg,
                                                        MessageBoxIcon.Exclamation,
                                                        MessageBoxDefaultButton.Button2);
            }

        }

        /// <summary>
        /// Returns true when the string contains at least one letter, digit, underscore, backslash,
        /// plus, minus, space, dot, slash, percent sign, parenthesis or comma. Called with
        /// one-character strings it acts as a per-character filter, and an empty string gives
        /// false.
        /// </summary>
        public static bool JeCislo(string szRetezec)
        {
            Regex r = new Regex(@"[a-zA-Z_0-9\\+\-\ \.\/\%\(\)\,]");
            return r.IsMatch(szRetezec);
        }

        /// <summary>
        /// Switches OK to interval mode, but only while numbers remain below the bound.
        /// </summary>
        private void btnInterval_Click(object sender, EventArgs e)
        {
            if (m_fScanPocetKusu >= _fPocetSkutCelkem)
            {
                MessageBox.Show("Snažíte se vyskladnit více kusů!");
                txtPocet.Text = "";
                txtPocet.Focus();
                txtPocet.Text = "0";
            }
            else
            {
                txtPocet.Enabled = true;
                m_bInterval = true;
                txtPocet.Focus();
                // Prefills the remaining count, so a total of 10 with 4 recorded shows 6.
                // butOK_Click then adds one before sending.
                txtPocet.Text = Convert.ToString(_fPocetSkutCelkem - m_fScanPocetKusu);
            }
        }

        private void txtSerCislo_TextChanged(object sender, EventArgs e)
        {
        }

        private void RegisterEventScanner()
        {
            _scanner.Done += new ActionReadScannerCodeHandler(_scanner_Done);
        }

        private void UnRegisterEventScanner()
        {
            // A new delegate for the same target and method compares equal to the one added, so
            // this removes the subscription made in RegisterEventScanner.
            _scanner.Done -= new ActionReadScannerCodeHandler(_scanner_Done);
        }

        /// <summary>
        /// Turns the bar off and detaches the handler. Without detaching, the scanner's event would
        /// keep a reference to this closed form and still invoke _scanner_Done on later reads.
        /// </summary>
        private void FrmVydejSerCislo_Big_Closed(object sender, EventArgs e)
        {
            if (_scanner.IsOpenBar())
                _scanner.DisableBar();
            UnRegisterEventScanner();
        }

        /// <summary>
        /// Opens the list form with the same identifiers and the current count. When it closes,
        /// this method takes the count back and refreshes the info text from the service.
        /// </summary>
        private void btnSeznam_Click(object sender, EventArgs e)
        {
            try
            {
                FrmSeznamSerCiselVydej_Big frm = new FrmSeznamSerCiselVydej_Big(eanKusWS);
                frm.nIDBht = nIDBht;
                frm.nIDTask = nIDTask;
                frm.nIDUser = nIDUser;
                frm.nTyp = nTyp;
                frm.IsVyskladneniKomplet = IsVyskladneniKomplet;
                frm.IdCteckaVydejKont = nIDCteckaVydejKont;
                frm.PocetSn = m_fScanPocetKusu;
                frm.ShowDialog();
                txtSerCislo.Text = string.Empty;
                txtSerCislo.Focus();
                // The count that comes back from the list form replaces the local value, whatever
                // was done there.
                m_fScanPocetKusu = frm.PocetSn;

                // Zobrazím SN k výdeji, kterých zbývá naskenovat
                int nStatRet = 999;
                string szTypCist = "";
                string szVstupTest = "";
                string szVypisChyby = "";
                string szInfo = "";
                string szOdberatel = "";
                string szSkladpol = "";
                int addMultiOrder = 0;
                int nMnIDKmen = 0;
                int nPotMnozstvi = 0;
                int nSkladpolS = 0;


                // Passes 0 where Load passes 2. Only szTypCist is used; the returned quantity does
                // not touch the local count.
                eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN(nIDUser, nIDBht, m_nIDTask, "", 0, !IsVyskladneniKomplet ? 7 : 47, 0, "", nIDCteckaVydejKont, string.Empty,
                    ref szTypCist, ref szVstupTest, ref szVypisChyby, ref szInfo, ref szOdberatel, ref addMultiOrder, ref nSkladpolS, ref szSkladpol,
                    ref nMnIDKmen, ref nPotMnozstvi, ref nStatRet);

                if (nStatRet != 0)
                {
                    _scanner.ErrorBeep();
                    MessageBox.Show(this.m_cisChyba.GetErrText(nStatRet));
                }
                else
                {
                    this.lblInfo.Text = szTypCist;
                    
                }
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message);
                MessageBoxButtons dlgCfg = MessageBoxButtons.OK;
                DialogResult drRet = MessageBox.Show("Není signál. Nelze zpracovat požadavek.",
                                                        "CHYBA SPOJENÍ",
                                                        dlgCfg,
                                                        MessageBoxIcon.Exclamation,
                                                        MessageBoxDefaultButton.Button2);
            }
        }
    }
}
