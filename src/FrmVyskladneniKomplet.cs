/*
 * Runs one picking step on a Windows CE terminal. The form shows the current item from the server,
 * and the user must scan the displayed pallet, then a goods code, then confirm a count before the
 * next item loads. ReadVysklad fetches and displays the item. Scans arrive through the scanner's
 * Done event into SendKod, which branches on whether txtPaleta or txtZbozi has focus. Pressing
 * Enter in txtPocet saves the count through savePocetADalsiPolozka, which reloads the next item.
 * Every server exchange uses the one web method BHT_Vyskl3_EAN_V2 with a numeric mode argument and
 * ref outputs; nErr 0 is treated as success and other codes are shown through CisChyba. The item
 * state returned by the last ReadVysklad (m_nIDLoto, m_fMaxPocet, _CteckaVydejID) is shared by the
 * scan, count, list and save handlers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using NERO.WindowsCE.Interop;
using DevTerminal.Library;
using System.Globalization;
using System.Data;
using CallWebServicesProject;
using Scanner.InterfaceDevice;


namespace TalteFen
{
    /// <summary>
    /// Popis k FrmVyskladenikomplet.
    /// </summary>
    public class FrmVyskladneniKomplet : System.Windows.Forms.Form
    {
        /// <summary>
        /// Gate for goods scans. It becomes true only after a matching pallet scan while
        /// _ScanOnlyPalette is false, and ReadVysklad resets it for every new item. Both the
        /// scanner path and the Enter path in txtZbozi refuse goods codes while it is false.
        /// </summary>
        bool m_bIsReadingBox = false;
        string m_szDoklad;
        /// <summary>
        /// Count limit from the last ReadVysklad. It is shown as the default count, enforced when
        /// Enter is pressed in txtPocet and in the lot change of butNeni, and passed to
        /// FrmVydejSerCislo as the starting count.
        /// </summary>
        double m_fMaxPocet;
        /// <summary>
        /// Filled as a ref output by ReadVysklad and reset to 0 in Load before the first read. It
        /// is sent as the fifth argument of the list, count, save and interrupt calls and handed to
        /// FrmJinaPaletaNew.
        /// </summary>
        int m_nIDLoto;
        string m_szHeslo;
        string m_szUser;
        int m_nIDUser;
        int m_nIDBht;
        int m_nIDTask;
        int m_nTyp;
        string m_szSluzba;
        string m_szIPAdresa;
        string m_szInfo;
        /// <summary>
        /// Target box or pallet, shown in lblInfo2 after "Paleta: ". It is sent as the fourth
        /// argument of the pallet-confirm, goods-scan, count and save calls. btnJinaPaleta replaces
        /// it with the pallet the dialog returns.
        /// </summary>
        string m_szBox_IN;
        /// <summary>
        /// Last code handed to SendKod, compared with txtPaleta.Text and sent as the code in the
        /// pallet-confirm call.
        /// </summary>
        string m_szCodeScanner;
        /// <summary>
        /// Position sent to the server by ReadVysklad. btnJinaPozice sets it from the position
        /// chosen in FormInfo, or empties it.
        /// </summary>
        string m_szStartPozice = "";

        /// <summary>
        /// Reader-issue id returned by the last ReadVysklad. It is passed to the pallet-confirm and
        /// goods-scan calls and to FrmParametrDataSet and FrmVydejSerCislo.
        /// </summary>
        int _CteckaVydejID;
        /// <summary>
        /// Set when ReadVysklad receives code 50. While it is true, a matching pallet scan confirms
        /// the pallet with the server and reloads the item instead of unlocking goods scanning.
        /// </summary>
        bool _ScanOnlyPalette;
        /// <summary>
        /// DataSet returned by the goods-scan call. A non-empty first table makes the form open
        /// FrmParametrDataSet before the count is entered.
        /// </summary>
        DataSet _dsParametry;

        /// <summary>
        /// Turns nErr codes into the message text shown after failed calls; created in the
        /// constructor and exposed read-only through cisChyba.
        /// </summary>
        private CisChyba m_cisChyba = null;

        public DataSet m_dsCisSkoda;
        public struCisSkoda[] dataStoreCisSkoda;

        /// <summary>
        /// Popis k txtEAN_Zbozi
        /// </summary>
        /// 
        private string m_szEANZbozi;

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
        private Label lblInfo2;
        private Button btnJinaPozice;
        private TextBox txtJednotka;
        /// <summary>
        /// Web service wrapper supplied by the caller; each server call in this form goes through
        /// its WebServicesEAN.BHT_Vyskl3_EAN_V2.
        /// </summary>
        private EANKusWebService eanKusWS;
        /// <summary>
        /// Scanner shared with the child dialogs. The form hooks its Done event and switches the
        /// bar off and on around processing.
        /// </summary>
        private IScanner _scanner;
        /// <summary>
        /// Sent as the fifth argument of the first call in ReadVysklad (the retry after code 105
        /// sends 0 instead) and, as a string, as the sixth argument when a count is saved.
        /// </summary>
        public int BaleniTypID;

        /// <summary>
        /// ReadVysklad resets both flags. Once _isScanPaleta is true, the LostFocus handler on
        /// txtPaleta no longer pulls focus back to it.
        /// </summary>
        bool _isScanPaleta = false, _isScanZbozi = false;

        /// <summary>
        /// Only stores the injected scanner and service and resets state. The Done handler is
        /// hooked in Load, so no scan reaches SendKod before the form loads.
        /// </summary>
        public FrmVyskladneniKomplet(IScanner scanner, EANKusWebService eanKusWebService)
        {
            _scanner = scanner;
            eanKusWS = eanKusWebService;
            m_nIDTask = 0;
            m_szDoklad = "";
            m_cisChyba = new CisChyba();
            m_szEANZbozi = "";
            m_szStartPozice = "";
            BaleniTypID = 0;
            _isScanPaleta = false;
            _isScanZbozi = false;
            // Runs last, so the field defaults above are in place before any control exists.
            InitializeComponent();
        }

        /// <summary>
        /// Setting this before the form loads matters, because ReadVysklad writes it into lblInfo2
        /// on the first read.
        /// </summary>
        public String szBox_IN
        {
            get { return m_szBox_IN; }
            set { m_szBox_IN = value; }
        }

        public String szSluzba
        {
            get { return m_szSluzba; }
            set { m_szSluzba = value; }
        }

        public String szUser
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

        public String szIPAdresa
        {
            get { return m_szIPAdresa; }
            set { m_szIPAdresa = value; }
        }

        public String szHeslo
        {
            get { return m_szHeslo; }
            set { m_szHeslo = value; }
        }

        /// <summary>
        /// Task id sent as the third argument of every web call in this form and passed on to the
        /// child dialogs.
        /// </summary>
        public int nIDTask
        {
            get { return m_nIDTask; }
            set { m_nIDTask = value; }
        }

        public CisChyba cisChyba
        {
            get { return m_cisChyba; }
        }

        public String szInfo
        {
            get { return m_szInfo; }
            set { m_szInfo = value; }
        }

        public String szDoklad
        {
            get { return m_szDoklad; }
            set { m_szDoklad = value; }
        }

        /// <summary>
        /// Lets the caller preset the position that the first ReadVysklad sends.
        /// </summary>
        public String szStartPozice
        {
            get { return m_szStartPozice; }
            set { m_szStartPozice = value; }
        }

        private CultureInfo m_cultureInfo;

        /// <summary>
        /// The count parsing in this class calls the static CultureInfo.CurrentCulture, so the
        /// value stored here does not take part in it.
        /// </summary>
        public CultureInfo CultureInfo
        {
            get { return m_cultureInfo; }
            set { m_cultureInfo = value; }
        }

        /// <summary>
        /// Adds nothing beyond the base implementation; the scanner is detached in the Closed
        /// handler instead.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed 236x257 layout. It wires txtPocet keys to but_KeyPress, txtZbozi keys
        /// to txtZbozi_KeyPress, and form keys to frm_KeyPress. Position, pallet and goods boxes
        /// are read-only, so their text comes from the server or from scans, and pressing Enter in
        /// txtZbozi submits the goods code ReadVysklad put there.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnJinaPaleta = new Button();
            this.label8 = new Label();
            this.label1 = new Label();
            this.lblInfo = new Label();
            this.label6 = new Label();
            this.label4 = new Label();
            this.txtPozice = new TextBox();
            this.txtPaleta = new TextBox();
            this.txtNazev = new TextBox();
            this.txtZbozi = new TextBox();
            this.txtPocet = new TextBox();
            this.butUlozit = new Button();
            this.butZbyva = new Button();
            this.butNeni = new Button();
            this.butPrerusit = new Button();
            this.txtJednotka = new TextBox();
            this.lblInfo2 = new Label();
            this.btnJinaPozice = new Button();
            this.SuspendLayout();
            // 
            // btnJinaPaleta
            // 
            this.btnJinaPaleta.Location = new System.Drawing.Point(3, 213);
            this.btnJinaPaleta.Name = "btnJinaPaleta";
            this.btnJinaPaleta.Size = new System.Drawing.Size(90, 20);
            this.btnJinaPaleta.TabIndex = 2;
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
            this.txtPozice.TabIndex = 8;
            // 
            // txtPaleta
            // 
            this.txtPaleta.AcceptsTab = true;
            this.txtPaleta.Location = new System.Drawing.Point(61, 113);
            this.txtPaleta.Name = "txtPaleta";
            this.txtPaleta.ReadOnly = true;
            this.txtPaleta.Size = new System.Drawing.Size(167, 23);
            this.txtPaleta.TabIndex = 9;
            this.txtPaleta.KeyPress += new KeyPressEventHandler(this.txtPaleta_KeyPress);
            // 
            // txtNazev
            // 
            this.txtNazev.AcceptsTab = true;
            this.txtNazev.Enabled = false;
            this.txtNazev.Location = new System.Drawing.Point(61, 157);
            this.txtNazev.Name = "txtNazev";
            this.txtNazev.ReadOnly = true;
            this.txtNazev.Size = new System.Drawing.Size(167, 23);
            this.txtNazev.TabIndex = 10;
            // 
            // txtZbozi
            // 
            this.txtZbozi.AcceptsTab = true;
            this.txtZbozi.Location = new System.Drawing.Point(61, 134);
            this.txtZbozi.Name = "txtZbozi";
            this.txtZbozi.ReadOnly = true;
            this.txtZbozi.Size = new System.Drawing.Size(167, 23);
            this.txtZbozi.TabIndex = 11;
            this.txtZbozi.KeyPress += new KeyPressEventHandler(this.txtZbozi_KeyPress);
            // 
            // txtPocet
            // 
            this.txtPocet.AcceptsTab = true;
            this.txtPocet.Location = new System.Drawing.Point(61, 185);
            this.txtPocet.Name = "txtPocet";
            this.txtPocet.Size = new System.Drawing.Size(120, 23);
            this.txtPocet.TabIndex = 12;
            this.txtPocet.KeyPress += new KeyPressEventHandler(this.but_KeyPress);
            this.txtPocet.LostFocus += new EventHandler(this.txtPocet_LostFocus);
            // 
            // butUlozit
            // 
            this.butUlozit.Location = new System.Drawing.Point(95, 213);
            this.butUlozit.Name = "butUlozit";
            this.butUlozit.Size = new System.Drawing.Size(76, 42);
            this.butUlozit.TabIndex = 13;
            this.butUlozit.Text = "&2 Ulož";
            this.butUlozit.Click += new EventHandler(this.butUlozit_Click);
            // 
            // butZbyva
            // 
            this.butZbyva.Location = new System.Drawing.Point(3, 235);
            this.butZbyva.Name = "butZbyva";
            this.butZbyva.Size = new System.Drawing.Size(90, 20);
            this.butZbyva.TabIndex = 14;
            this.butZbyva.Text = "&3 Seznam";
            this.butZbyva.Click += new EventHandler(this.butZbyva_Click);
            // 
            // butNeni
            // 
            this.butNeni.Location = new System.Drawing.Point(175, 213);
            this.butNeni.Name = "butNeni";
            this.butNeni.Size = new System.Drawing.Size(58, 20);
            this.butNeni.TabIndex = 15;
            this.butNeni.Text = "&0 Není";
            this.butNeni.Click += new EventHandler(this.butNeni_Click);
            // 
            // butPrerusit
            // 
            this.butPrerusit.Location = new System.Drawing.Point(175, 235);
            this.butPrerusit.Name = "butPrerusit";
            this.butPrerusit.Size = new System.Drawing.Size(58, 20);
            this.butPrerusit.TabIndex = 16;
            this.butPrerusit.Text = "&1 Přeruš";
            this.butPrerusit.Click += new EventHandler(this.butPrerusit_Click);
            // 
            // txtJednotka
            // 
            this.txtJednotka.Enabled = false;
            this.txtJednotka.Location = new System.Drawing.Point(189, 185);
            this.txtJednotka.Name = "txtJednotka";
            this.txtJednotka.ReadOnly = true;
            this.txtJednotka.Size = new System.Drawing.Size(28, 23);
            this.txtJednotka.TabIndex = 17;
            // 
            // lblInfo2
            // 
            this.lblInfo2.Location = new System.Drawing.Point(5, 64);
            this.lblInfo2.Name = "lblInfo2";
            this.lblInfo2.Size = new System.Drawing.Size(227, 20);
            // 
            // btnJinaPozice
            // 
            this.btnJinaPozice.Location = new System.Drawing.Point(156, 90);
            this.btnJinaPozice.Name = "btnJinaPozice";
            this.btnJinaPozice.Size = new System.Drawing.Size(77, 20);
            this.btnJinaPozice.TabIndex = 0;
            this.btnJinaPozice.Text = "Jiná pozice";
            this.btnJinaPozice.Click += new System.EventHandler(this.btnJinaPozice_Click);
            // 
            // FrmVyskladneniKomplet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(236, 257);
            this.ControlBox = false;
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
            this.Name = "FrmVyskladneniKomplet";
            this.Text = "Vyskladnění";
            this.Load += new System.EventHandler(this.FrmVyskladneniKomplet_Load);
            this.Closed += new System.EventHandler(FrmVyskladneniKomplet_Closed);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frm_KeyPress);
            this.ResumeLayout(false);

        }

        #region Eventy
        /// <summary>
        /// The order matters: size the form, hook the scanner, reset the lot, attach the focus
        /// guard, load the first item, and only then enable the bar. Scans therefore start only
        /// after an item is displayed. ReadVysklad may already set DialogResult here, for example
        /// on code 97.
        /// </summary>
        private void FrmVyskladneniKomplet_Load(object sender, EventArgs e)
        {
            NastavVelikostFormulare();
            RegisterEventScanner();

            m_nIDLoto = 0;
            m_szEANZbozi = "";


            // Keeps focus on txtPaleta until a matching pallet has been scanned. It lets focus go
            // to the listed buttons, because pulling focus back from them would stop their clicks
            // from working.
            txtPaleta.LostFocus += (s, ev) => {
                if (!_isScanPaleta &&
                !butPrerusit.Focused &&
                !btnJinaPaleta.Focused &&
                !butZbyva.Focused &&
                !butNeni.Focused &&
                !butUlozit.Focused
                )
                    txtPaleta.Focus();
            };
            ReadVysklad();
            _scanner.EnableBar();
        }

        /// <summary>
        /// Goes full screen and then takes 20 pixels off the height; with a 320-high screen the
        /// form ends up 300 high.
        /// </summary>
        private void NastavVelikostFormulare()
        {
            FullScreen.StartFullScreen(this);
            Size sz = new Size(this.Size.Width, this.Size.Height - 20);
            this.Size = sz;
        }

        /// <summary>
        /// Loads the current item with mode 3 and fills the fields. It first makes txtPocet
        /// read-only and clears the pallet and goods flags, so each new item restarts at the pallet
        /// scan. Results come back through ref outputs, and m_nIDLoto, m_fMaxPocet and
        /// _CteckaVydejID are replaced by the server's values.
        /// </summary>
        private void ReadVysklad()
        {
            // Starts at a non-zero value so that a call which never writes nErr counts as a
            // failure.
            int nErr = 999;
            try
            {
                string szMsg = "";
                string szPaleta = "";
                string szPozice = "";
                string szZbozi = "";
                string szNazev = "";
                string szEAN_Zbozi = "";
                string szJedn = "";
                int m_nIDCteckaVydej = 0;
                txtPocet.ReadOnly = true;
                m_bIsReadingBox = false;
                _isScanPaleta = false;
                _isScanZbozi = false;
                eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(
                nIDUser,
                nIDBht,
                m_nIDTask,
                this.m_szStartPozice,
                this.BaleniTypID,
                m_szDoklad,
                0,
                3,
                1,
                ref szMsg, ref m_nIDLoto, ref szPaleta, ref szPozice, ref szZbozi, ref szNazev, ref szEAN_Zbozi, ref
                szJedn, ref m_fMaxPocet, ref m_nIDCteckaVydej, ref nErr);
                // Codes 97, 105 and 50 are handled specially. Any other non-zero code shows the
                // message and clears the fields, and focus still moves to txtPaleta.
                if (nErr != 0)
                {
                    // Beeps, shows the text, clears the fields and ends the dialog with OK.
                    if (nErr == 97)
                    {
                        _scanner.ErrorBeep();
                        MessageBox.Show(cisChyba.GetErrText(nErr));
                        ClearForm();
                        DialogResult = DialogResult.OK;
                    }
                    else if (nErr == 105)
                    {
                        // Asks whether to take over the last item. On Yes it calls mode 24 with 0
                        // as the fifth argument and, on success, re-enters ReadVysklad to show the
                        // item; if that read answers 105 again, the question repeats. On No the
                        // form ends with Cancel.
                        MessageBoxButtons buttons = MessageBoxButtons.YesNo;
                        if (MessageBox.Show("Chcete převzít poslední položku pro vyskladnění?", "Uložit",
                                       buttons, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                        {
                            eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(
                            nIDUser,
                            nIDBht,
                            m_nIDTask,
                            this.m_szStartPozice,
                            0,
                            m_szDoklad,
                            0,
                            24,
                            1,
                            ref szMsg, ref m_nIDLoto, ref szPaleta, ref szPozice, ref szZbozi, ref szNazev, ref szEAN_Zbozi, ref
                            szJedn, ref m_fMaxPocet, ref m_nIDCteckaVydej, ref nErr);
                            if (nErr != 0)
                            {
                                _scanner.ErrorBeep();
                                MessageBox.Show(cisChyba.GetErrText(nErr));
                                ClearForm();
                            }
                            else ReadVysklad();


                        }
                        else
                        {
                            ClearForm();
                            DialogResult = DialogResult.Cancel;
                        }
                    }
                    else if (nErr == 50)
                    {
                        // Shows the item exactly as on success but switches to pallet-only
                        // confirmation through _ScanOnlyPalette.
                        lblInfo.Text = szMsg;
                        lblInfo2.Text = "Paleta: " + m_szBox_IN;
                        txtPaleta.Text = szPaleta;
                        txtPozice.Text = szPozice;
                        txtZbozi.Text = szZbozi;
                        txtNazev.Text = szNazev;
                        txtPocet.Text = m_fMaxPocet.ToString();
                        txtJednotka.Text = szJedn;
                        _CteckaVydejID = m_nIDCteckaVydej;

                        _ScanOnlyPalette = true;
                    }
                    else
                    {
                        // Any other code beeps, shows the mapped text and empties the fields,
                        // leaving the form open.
                        _scanner.ErrorBeep();
                        MessageBox.Show(cisChyba.GetErrText(nErr));
                        ClearForm();
                    }
                }
                else
                {
                    // Success path: the outputs replace every displayed value, and the count box
                    // shows m_fMaxPocet as the proposed quantity.
                    lblInfo.Text = szMsg;
                    lblInfo2.Text = "Paleta: " + m_szBox_IN;
                    txtPaleta.Text = szPaleta;
                    txtPozice.Text = szPozice;
                    txtZbozi.Text = szZbozi;
                    txtNazev.Text = szNazev;
                    txtPocet.Text = m_fMaxPocet.ToString();
                    txtJednotka.Text = szJedn;
                    _CteckaVydejID = m_nIDCteckaVydej;
                    _ScanOnlyPalette = false;
                }
                // Reached after every outcome that didn't throw, so the next scan is aimed at the
                // pallet box.
                txtPaleta.Focus();

            }
            catch (Exception ex)
            {
                // Any exception, including a failed web call, shows the exception text and then a
                // connection warning; fields and flags keep whatever state they reached.
                MessageBox.Show(ex.Message);
                System.Windows.Forms.MessageBoxButtons buttons = System.Windows.Forms.MessageBoxButtons.OK;
                DialogResult result = System.Windows.Forms.MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", buttons,
                                          System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button2);
            }
        }

        /// <summary>
        /// Empties only the item fields. lblInfo2, the flags and the stored ids are left as they
        /// are.
        /// </summary>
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

        #endregion

        #region EventyScanner

        /// <summary>
        /// Registered on the scanner's Done event and forwards the code to SendKod; anything that
        /// escapes is reported in a message box instead of reaching the scanner's event source.
        /// </summary>
        void _scanner_Done(object sender, ActionReadScannerCodeEventArgs e)
        {
            try
            {
                SendKod(e.ScannerCode);
            }
            catch (Exception err)
            {
                System.Windows.Forms.MessageBox.Show("Zachycena chyba: " + err.Message, "!!! scanner_OnDone !!!");
            }
            finally
            {
            }
        }

        /// <summary>
        /// Handles one scanned code according to which box has focus: a pallet check for txtPaleta,
        /// a goods lookup for txtZbozi, and nothing for other controls. The bar is disabled first
        /// and re-enabled in finally, which also runs on the early returns inside the try block.
        /// </summary>
        private void SendKod(string kod)
        {
            try
            {
                _scanner.DisableBar();
                m_szCodeScanner = kod;
                bool RefreshData = false;
                int num, nPocet = 0, nIDCteckaVydej = 0;
                string szBarKod;
                string szPaleta = "";
                string szPozice = "";
                string szZbozi = "";
                string szNazev = "";
                string szEAN_Zbozi = "";
                string szJedn = "";
                double pocet = 0;
                string szMessage = "";
                int nErr = 999;
                //paleta
                if (txtPaleta.Focused == true)
                {
                    // The scan must equal the displayed pallet exactly, as an ordinal comparison
                    // with case preserved; for example "PAL001" does not match "pal001".
                    if (txtPaleta.Text == m_szCodeScanner)
                    {
                        _isScanPaleta = true;
                        // In pallet-only mode the server confirms the scan with mode 26. An error
                        // keeps the current item and moves focus to txtZbozi, while success
                        // reloads the next item through ReadVysklad.
                        if (_ScanOnlyPalette)
                        {
                            eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(
                            nIDUser,
                            nIDBht,
                            m_nIDTask,
                            m_szBox_IN,
                            _CteckaVydejID,
                            m_szCodeScanner,
                            0,
                            26,
                            1,
                            ref szMessage, ref nPocet, ref szPaleta, ref szPozice, ref szZbozi, ref
                            szNazev, ref szEAN_Zbozi, ref szJedn, ref pocet, ref nIDCteckaVydej, ref nErr);

                            if(nErr != 0)
                            {
                                _scanner.ErrorBeep();
                                MessageBox.Show(cisChyba.GetErrText(nErr));
                                txtZbozi.Focus();
                                return;
                            }
                            m_bIsReadingBox = false;
                            RefreshData = false;
                            ReadVysklad();
                        }
                        else
                        {
                            // Normal mode unlocks goods scanning; RefreshData moves focus to
                            // txtZbozi at the end of the method.
                            m_bIsReadingBox = true;
                            RefreshData = true;
                        }
                    }
                    else
                    {
                        // A wrong pallet leaves the flags untouched and puts focus back on
                        // txtPaleta for another try.
                        _scanner.ErrorBeep();
                        this.Refresh();
                        MessageBox.Show("Špatné číslo palety!");
                        txtPaleta.Focus();
                    }
                }
                //zbozi
                else if (txtZbozi.Focused == true)
                {
                    // A goods scan before a matching pallet is rejected and focus goes back to
                    // txtPaleta.
                    if (!m_bIsReadingBox)
                    {
                        _scanner.ErrorBeep();
                        MessageBox.Show("Musíte nejdříve naskenovat paletu!");
                        txtPaleta.Focus();
                        return;
                    }
                    else
                    {

                        // Keeps only the characters that JeCislo accepts. For example "ABC-12\r"
                        // becomes "ABC-12", because the carriage return isn't in the accepted set.
                        szBarKod = "";
                        String vstup = m_szCodeScanner;
                        for (num = 0; num < vstup.Length; num++)
                        {
                            if (JeCislo(vstup.Substring(num, 1)))
                                szBarKod = szBarKod + vstup.Substring(num, 1);
                        }

                        bool isDataLoad = true;

                        // Mode 1 lookup of the filtered code. nPocet receives an integer output
                        // that later goes to FrmParametrDataSet and decides whether the
                        // serial-number dialog opens.
                        _dsParametry = eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(
                            nIDUser,
                            nIDBht,
                            m_nIDTask,
                            m_szBox_IN,
                            _CteckaVydejID,
                            szBarKod,
                            0,
                            1,
                            1,
                            ref szMessage,
                            ref nPocet, 
                            ref szPaleta, 
                            ref szPozice, 
                            ref szZbozi, 
                            ref szNazev, 
                            ref szEAN_Zbozi, 
                            ref szJedn, 
                            ref pocet, 
                            ref nIDCteckaVydej,
                            ref nErr
                            );

                        if (nErr != 0)
                        {
                            _scanner.ErrorBeep();
                            MessageBox.Show(cisChyba.GetErrText(nErr));
                            txtZbozi.Focus();
                            isDataLoad = false;
                        }

                        if (isDataLoad)
                        {
                            // The form unhooks its scanner handler while FrmParametrDataSet is
                            // open, so scans made in that dialog don't also run SendKod here. The
                            // handler is hooked again after the dialog closes.
                            if ( _dsParametry != null && _dsParametry.Tables.Count != 0 && _dsParametry.Tables[0].Rows.Count > 0)
                            {
                                UnRegisterEventScanner();
                                var frmParam = new FrmParametrDataSet(_scanner, eanKusWS, null);
                                frmParam.nIDUser = nIDUser;
                                frmParam.nTyp = nTyp;
                                frmParam.nIDBht = nIDBht;
                                frmParam.nIDTask = m_nIDTask;
                                frmParam.ParametrDataset = _dsParametry;
                                frmParam.IDCteckaPrijemKont = _CteckaVydejID;
                                frmParam.TypCallFrom = 2;
                                frmParam.IDLotoForVysklad = nPocet;
                                DialogResult frmParamDialogResult = frmParam.ShowDialog();

                                // OK opens the count box for editing. Any other result reloads the
                                // item and clears isDataLoad so the count steps below are skipped.
                                if (frmParamDialogResult == DialogResult.OK)
                                {
                                    txtPocet.ReadOnly = false;
                                    txtPocet.Focus();
                                    txtPocet.SelectAll();
                                    _isScanZbozi = true;
                                }
                                else
                                {
                                    ReadVysklad();
                                    isDataLoad = false;
                                }

                                RegisterEventScanner();

                            }

                            // When the lookup returns 0 in nPocet, FrmVydejSerCislo collects the
                            // pieces starting from m_fMaxPocet. Its resulting count is written
                            // into txtPocet, which stays read-only, so Enter there saves that
                            // count.
                            if (nPocet == 0&& isDataLoad)
                            {
                                var frmVydejSerCislo = new FrmVydejSerCislo(_scanner, eanKusWS);
                                frmVydejSerCislo.szUser = szUser;
                                frmVydejSerCislo.szSluzba = szSluzba;
                                frmVydejSerCislo.szHeslo = szHeslo;
                                frmVydejSerCislo.nIDUser = nIDUser;
                                frmVydejSerCislo.nTyp = nTyp;
                                frmVydejSerCislo.nIDBht = nIDBht;
                                frmVydejSerCislo.nIDTask = m_nIDTask;
                                frmVydejSerCislo.szInfo = szMessage;
                                frmVydejSerCislo.nTyp_Scanu = 450;
                                frmVydejSerCislo.fPocetKusu = m_fMaxPocet;
                                frmVydejSerCislo.IsVyskladneniKomplet = true;
                                frmVydejSerCislo.nIDCteckaVydejKont = _CteckaVydejID;
                                DialogResult dialogResult = frmVydejSerCislo.ShowDialog();
                                txtPocet.ReadOnly = true;
                                txtPocet.Text = frmVydejSerCislo.fPocetKusu.ToString();
                                txtPocet.Focus();
                                _isScanZbozi = true;
                            }
                            else
                            {
                                // Otherwise the user types the count, and pressing Enter in
                                // txtPocet saves it.
                                if (isDataLoad)
                                {
                                    txtPocet.ReadOnly = false;
                                    txtPocet.Focus();
                                    txtPocet.SelectAll();
                                    _isScanZbozi = true;
                                }
                            }
                        }
                    }
                }

                if (RefreshData)
                {
                    txtZbozi.Focus();
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as a failed call, ends with the connection warning; the
                // finally block still re-enables the bar.
                MessageBox.Show(ex.Message);
                System.Windows.Forms.MessageBoxButtons buttons = System.Windows.Forms.MessageBoxButtons.OK;
                DialogResult result = System.Windows.Forms.MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", buttons,
                                          System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button2);
            }
            finally
            {
                _scanner.EnableBar();
            }
        }

        #endregion

        #region Metody
        // Název metody: JeCislo
        // Vstup: szRetezec
        // Výstup: -
        public static Boolean JeCislo(String szRetezec)
        {
            // Tests for at least one character from letters, digits, underscore, backslash, plus,
            // minus, space, dot, slash, percent, parentheses and comma. The callers pass single
            // characters, so "7" and "A" are kept and a tab or carriage return is dropped.
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"[a-zA-Z_0-9\\+\-\ \.\/\%\(\)\,]");
            return regex.IsMatch(szRetezec);

        }


        #endregion

        #region Interakce
        /// <summary>
        /// Changes the target pallet in FrmJinaPaletaNew. The bar is off and the Done handler
        /// unhooked while the dialog owns the scanner; the handler is hooked again as soon as the
        /// dialog returns, and the bar comes back on in finally.
        /// </summary>
        private void btnJinaPaleta_Click(object sender, EventArgs e)
        {
            _scanner.DisableBar();
            try
            {
                UnRegisterEventScanner();
                FrmJinaPaletaNew frm = new FrmJinaPaletaNew(_scanner, eanKusWS);
                frm.szUser = szUser;
                frm.szSluzba = szSluzba;
                frm.szHeslo = szHeslo;
                frm.nIDUser = nIDUser;
                frm.nTyp = nTyp;
                frm.nIDBht = nIDBht;
                frm.nIDTask = nIDTask;
                frm.nIDLoto = m_nIDLoto;
                frm.szOldPaleta = txtPaleta.Text;
                frm.szBox_In = szBox_IN;
                DialogResult dialogResult = frm.ShowDialog();
                RegisterEventScanner();
                if (dialogResult == DialogResult.OK)
                {
                    // Only OK replaces szBox_IN and the "Paleta: " label; both outcomes return
                    // focus to txtPaleta.
                    String pal = frm.szPaleta;
                    this.szBox_IN = pal;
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
                System.Windows.Forms.MessageBoxButtons buttons = System.Windows.Forms.MessageBoxButtons.OK;
                DialogResult result = System.Windows.Forms.MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", buttons,
                                          System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button2);
            }
            finally
            {
                _scanner.EnableBar();
            }
        }

        /// <summary>
        /// Fetches a list with mode 5 for the current lot and goods code and shows the returned
        /// DataSet in FormInfo. On an error code the list isn't shown, and focus returns to
        /// txtPaleta either way.
        /// </summary>
        private void butZbyva_Click(object sender, EventArgs e)
        {
            try
            {
                FormInfo fi = new FormInfo(35);
                int nErr = 999;
                String szMessage = "";
                String szPaleta = "";
                String szPozice = "";
                String szZbozi = "";
                String szNazev = "";
                String szJedn = "";
                int nPocet = 0;
                double pocet = 0;
                int m_nIDCteckaVydej = 0;
                DataSet dsRes = null;
                dsRes = eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(
                   nIDUser,
                   nIDBht,
                   m_nIDTask,
                   "",
                   m_nIDLoto,
                   txtZbozi.Text,
                   0,
                   5,
                   1,
                   ref szMessage,
                   ref m_nIDCteckaVydej, 
                   ref szPaleta, 
                   ref szPozice, 
                   ref szZbozi, 
                   ref szNazev, 
                   ref szJedn, 
                   ref szMessage,
                   ref pocet, 
                   ref nPocet, 
                   ref nErr);

                if (nErr != 0)
                {
                    _scanner.ErrorBeep();
                    MessageBox.Show(cisChyba.GetErrText(nErr));
                }
                else
                {
                    fi.dsCteckaVydej = dsRes;
                    fi.ShowDialog();
                }
                fi.Close();
                txtPaleta.Focus();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                System.Windows.Forms.MessageBoxButtons buttons = System.Windows.Forms.MessageBoxButtons.OK;
                DialogResult result = System.Windows.Forms.MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", buttons,
                                          System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button2);
            }
        }

        /// <summary>
        /// Parses the count first, then fetches a list with mode 22 and shows FormInfo, which opens
        /// even on a server error, just without data. The choice made in that dialog decides what
        /// follows: a different lot, an item marked as not present, or nothing.
        /// </summary>
        private void butNeni_Click(object sender, EventArgs e)
        {
            double pocet = 0;
            try
            {
                // An empty box passes IsDouble, and double.Parse then throws, so the catch shows
                // the same message.
                if (IsDouble(txtPocet.Text))
                    pocet = double.Parse(this.txtPocet.Text, System.Globalization.NumberStyles.Any, CultureInfo.CurrentCulture.NumberFormat);
                else
                {
                    MessageBox.Show("Musíte zadat správně počet.");
                    return;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Musíte zadat správně počet.");
                return;
            }

            try
            {
                FormInfo fi = new FormInfo(34);
                int nErr = 999;
                String szMessage = "";
                String szPaleta = "";
                String szPozice = "";
                String szZbozi = "";
                String szNazev = "";
                String szJedn = "";
                String szEAN_Zbozi = "";
                int ErrLoto = 0;
                double KolIngrLotaAktualni = 0;
                int nIDCteckaVydej = 0;
                DataSet dsRes = null;
                // The count is the seventh argument; the ninth argument stays 1 for this call.
                dsRes = eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(
               nIDUser,
               nIDBht,
               m_nIDTask,
               "",
               m_nIDLoto,
               txtZbozi.Text,
               pocet,
               22,
               1,
               ref szMessage,
               ref nIDCteckaVydej, 
               ref szPaleta, 
               ref szPozice, 
               ref szZbozi,
               ref szNazev, 
               ref szJedn, 
               ref szEAN_Zbozi, 
               ref KolIngrLotaAktualni, 
               ref ErrLoto, 
               ref nErr);

                if (nErr != 0)
                {
                    _scanner.ErrorBeep();
                    MessageBox.Show(cisChyba.GetErrText(nErr));
                }
                else
                {
                    fi.dsCteckaVydej = dsRes;
                }
                DialogResult fiRes = fi.ShowDialog();
                // Only an OK result acts on the choice; any other result just returns focus to
                // txtPaleta.
                if (fiRes == DialogResult.OK)
                {
                    //pokud zmenil lota
                    if (fi.nIDLotoReturn != 0)
                    {
                        //mozna zmenil lot - provest update
                        if (m_nIDLoto != fi.nIDLotoReturn)
                        {
                            //kontrola jestli nebyl prekrocen maximalni pocet kusu na predchozim lotu
                            if (pocet > m_fMaxPocet)
                            {
                                // For example, with m_fMaxPocet 10 and a typed 12 the lot change
                                // is refused and the dialog is closed here before returning.
                                _scanner.ErrorBeep();
                                MessageBox.Show("Překročen maximální počet kusů!");
                                MessageBox.Show("Změna lota nebude akceptována. Změnte počet kusů a opět vyberte loto ze seznamu!!", "Neakceptovaná změna");
                                txtPocet.Focus();
                                fi.Close();
                                return;
                            }
                            //provest zapis
                            eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(
                                     nIDUser,
                                     nIDBht,
                                     m_nIDTask,
                                     txtPaleta.Text,
                                     m_nIDLoto,
                                     txtZbozi.Text,
                                     pocet,
                                     21,
                                     fi.nIDLotoReturn,
                                     ref szMessage,
                                     ref nIDCteckaVydej, 
                                     ref szPaleta, 
                                     ref szPozice, 
                                     ref szZbozi, 
                                     ref szNazev, 
                                     ref szJedn, 
                                     ref szEAN_Zbozi, 
                                     ref KolIngrLotaAktualni, 
                                     ref ErrLoto, 
                                     ref nErr
                            );
                            // Mode 21 carries the newly chosen lot as its ninth argument. Success
                            // reloads the item, and failure keeps the old lot and moves focus to
                            // butZbyva.
                            if (nErr != 0)
                            {
                                _scanner.ErrorBeep();
                                MessageBox.Show(cisChyba.GetErrText(nErr));
                                MessageBox.Show("Změna lota nebude akceptována. Změnte počet kusů a opět vyberte loto ze seznamu!!", "Neakceptovaná změna");
                                butZbyva.Focus();
                            }
                            else
                                ReadVysklad();
                        }
                    }
                    else
                    {
                        // Without a new lot, bIsNotLoto makes the form send mode 2 with a count of
                        // 0 and 0 as the ninth argument. ReadVysklad then runs whether or not that
                        // call failed.
                        if (fi.bIsNotLoto)
                        {
                            eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(
                            nIDUser,
                            nIDBht,
                            m_nIDTask,
                            txtPaleta.Text,
                            m_nIDLoto,
                            txtZbozi.Text,
                            0,
                            2,
                            0,
                            ref szMessage,
                            ref nIDCteckaVydej, 
                            ref szPaleta, 
                            ref szPozice, 
                            ref szZbozi, 
                            ref szNazev, 
                            ref szJedn, 
                            ref szEAN_Zbozi, 
                            ref KolIngrLotaAktualni, 
                            ref ErrLoto, 
                            ref nErr);

                            if (nErr != 0)
                            {
                                _scanner.ErrorBeep();
                                MessageBox.Show(cisChyba.GetErrText(nErr));
                                MessageBox.Show("Změna lota nebude akceptována!!", "Neakceptovaná změna");
                                butZbyva.Focus();
                            }
                            ReadVysklad();

                        }
                        else
                            txtPaleta.Focus();
                    }
                }
                else
                    txtPaleta.Focus();

                // Closes FormInfo on every path that didn't return early or throw.
                fi.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                System.Windows.Forms.MessageBoxButtons buttons = System.Windows.Forms.MessageBoxButtons.OK;
                DialogResult result = System.Windows.Forms.MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", buttons,
                                          System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button2);
            }
        }

        /// <summary>
        /// Interrupts the task with mode 0 and 2 as the ninth argument, sending m_szDoklad as the
        /// code. A successful reply refreshes the fields. The form then ends with Cancel whatever
        /// nErr was, and only an exception keeps it open and asks whether to close.
        /// </summary>
        private void butPrerusit_Click(object sender, EventArgs e)
        {

            int nErr = 999;
            String szMessage = "";
            String szPaleta = "";
            String szPozice = "";
            String szZbozi = "";
            String szNazev = "";
            String szJedn = "";
            String szEAN_Zbozi = "";
            int nPocet = 0;
            int nIDCteckaVydej = 0;
            double pocet = 0;
            try
            {

                //pokud vyplnen  cislo dokl a neni na prvni pozici
                //_BHT_Mode = 0 => vratit prvni polozku
                eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(
                nIDUser,
                nIDBht,
                m_nIDTask,
                "",
                m_nIDLoto,
                m_szDoklad,
                0,
                0,
                2,
                ref szMessage,
                ref nIDCteckaVydej, 
                ref szPaleta, 
                ref szPozice, 
                ref szZbozi, 
                ref szNazev, 
                ref szEAN_Zbozi, 
                ref szJedn, 
                ref pocet, 
                ref nPocet, 
                ref nErr);

                if (nErr != 0)
                {
                    _scanner.ErrorBeep();
                    MessageBox.Show(cisChyba.GetErrText(nErr));
                }
                else
                {
                    lblInfo.Text = szMessage;
                    txtPaleta.Text = szPaleta;
                    txtPozice.Text = szPozice;
                    txtZbozi.Text = szZbozi;
                    txtNazev.Text = szNazev;
                    txtPocet.Text = m_fMaxPocet.ToString();
                    txtJednotka.Text = szJedn;
                }
                DialogResult = DialogResult.Cancel;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                System.Windows.Forms.MessageBoxButtons buttons = System.Windows.Forms.MessageBoxButtons.YesNo;
                DialogResult result = System.Windows.Forms.MessageBox.Show("Není signál. Nelze zpracovat požadavek. Chcete program ukončit?", "CHYBA SPOJENÍ", buttons,
                                          System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button2);
                if (result == DialogResult.Yes)
                {
                    Close();
                }
            }
        }

        /// <summary>
        /// After a Yes confirmation, saves the document with mode 0 and 3 as the ninth argument,
        /// using the box, the lot and m_szDoklad. Success ends the form with OK, and an error code
        /// keeps it open with focus on txtPocet. Answering No sends focus back to txtZbozi.
        /// </summary>
        private void butUlozit_Click(object sender, EventArgs e)
        {
            int nErr = 999;
            String szMessage = "";
            String szPaleta = "";
            String szPozice = "";
            String szZbozi = "";
            String szNazev = "";
            String szJedn = "";
            String szEAN_Zbozi = "";
            int m_nIDCteckaVydej = 0;
            int nIDCteckaVydej = 0;
            double pocet = 0;

            System.Windows.Forms.MessageBoxButtons buttons = System.Windows.Forms.MessageBoxButtons.YesNo;
            if (MessageBox.Show("Opravdu uložit data?", "Uložit",
                                buttons, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
              try
              {
                eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(
                nIDUser,
                nIDBht,
                m_nIDTask,
                m_szBox_IN,
                m_nIDLoto,
                m_szDoklad,
                0,
                0,
                3,
                ref szMessage,
                ref m_nIDCteckaVydej, 
                ref szPaleta, 
                ref szPozice, 
                ref szZbozi, 
                ref szNazev, 
                ref szEAN_Zbozi, 
                ref szJedn, 
                ref pocet, 
                ref nIDCteckaVydej, 
                ref nErr);

                if (nErr != 0)
                {
                    _scanner.ErrorBeep();
                    MessageBox.Show(cisChyba.GetErrText(nErr));
                    txtPocet.Focus();
                }
                else
                {
                    lblInfo.Text = szMessage;
                    txtPaleta.Text = szPaleta;
                    txtPozice.Text = szPozice;
                    txtZbozi.Text = szZbozi;
                    txtNazev.Text = szNazev;
                    txtPocet.Text = m_fMaxPocet.ToString();
                    txtJednotka.Text = szJedn;
                    DialogResult = DialogResult.OK;
                }
              }
              catch (Exception ex)
              {
                MessageBox.Show(ex.Message);
                System.Windows.Forms.MessageBoxButtons okButtons = System.Windows.Forms.MessageBoxButtons.OK;
                DialogResult result = System.Windows.Forms.MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", okButtons,
                                          System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button2);
              }
            }
            else txtZbozi.Focus();
        }

        /// <summary>
        /// Key filter for txtPocet. Backspace always passes, and other keys are limited to digits
        /// and '.'. Enter parses the text, checks it against m_fMaxPocet and saves it. For example,
        /// with a limit of 5, entering "6" shows "Špatný počet kusů" and nothing is sent, while "4"
        /// is saved and the next item loads.
        /// </summary>
        private void but_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            Char cKeyAscii = e.KeyChar;
            if (cKeyAscii == 8)
                return;

            // A button sender with Enter does nothing in this branch and falls through to SetKey.
            if (cKeyAscii == 13 && sender.GetType() == typeof(System.Windows.Forms.Button))
            {
                System.Windows.Forms.Button pButton = (System.Windows.Forms.Button)sender;
            }
            else if (sender.GetType() == typeof(System.Windows.Forms.TextBox))
            {
                if (cKeyAscii == 13)
                {
                    System.Windows.Forms.TextBox pText = (System.Windows.Forms.TextBox)sender;
                    if (pText == txtPocet)
                    {
                        if (!char.IsDigit(e.KeyChar))
                        {
                            double pocet = 0;
                            try
                            {
                                if (IsDouble(txtPocet.Text))
                                    pocet = double.Parse(this.txtPocet.Text, System.Globalization.NumberStyles.Any, CultureInfo.CurrentCulture.NumberFormat);
                                else
                                {
                                    MessageBox.Show("Musíte zadat správně počet.");
                                    return;
                                }
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show("Musíte zadat správně počet.");
                                return;
                            }

                            if (pocet > m_fMaxPocet)
                            {
                                MessageBox.Show("Špatný počet kusů");
                                txtPocet.Focus();
                                return;
                            }
                            savePocetADalsiPolozka(pocet);

                        }
                    }
                }
                else
                {
                    System.Windows.Forms.TextBox pText = (System.Windows.Forms.TextBox)sender;
                    if (pText == txtPocet)
                    {
                        // Setting Handled drops the key, so letters, commas and minus signs never
                        // reach the box.
                        if (!char.IsDigit(e.KeyChar) && e.KeyChar != '.')
                        {
                            e.Handled = true;
                        }
                    }
                }
                // Text box input never reaches SetKey.
                return;
            }
            SetKey(cKeyAscii, e);
        }

        public void SetKey(char cText, System.Windows.Forms.KeyPressEventArgs e)
        {
        }

        /// <summary>
        /// Form-level key handler. Enter sends txtZbozi's text to SendKod only when the sender is
        /// that box, and any other Enter returns at once. Other keys go to SetKey.
        /// </summary>
        private void frm_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            Char cKeyAscii = e.KeyChar;
            if (cKeyAscii == 13)
            {
                System.Windows.Forms.TextBox pText = sender as System.Windows.Forms.TextBox;
                if (pText == txtZbozi)
                {
                    e.Handled = true;
                    SendKod(txtZbozi.Text);
                }
                else return;
            }

            SetKey(cKeyAscii, e);
            return;
        }

        /// <summary>
        /// Sends the count with mode 2 and 1 as the ninth argument, with BaleniTypID as a string in
        /// the code argument. Success loads the next item through ReadVysklad, which re-locks the
        /// count and restarts at the pallet. Failure shows the text without a beep and keeps focus
        /// on the count. Exceptions aren't caught here.
        /// </summary>
        private void savePocetADalsiPolozka(double fPocetKusu)
        {
            int nErr = 999;
            String szMessage = "";
            String szPaleta = "";
            String szPozice = "";
            String szZbozi = "";
            String szNazev = "";
            String szJedn = "";
            int nPocet = 0;
            int nIDCteckaVydej = 0;
            double pocet = 0;
            eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(
             nIDUser,
             nIDBht,
             m_nIDTask,
             m_szBox_IN,
             m_nIDLoto,
             this.BaleniTypID.ToString(),
             fPocetKusu,
             2,
             1,
             ref szMessage,
             ref nIDCteckaVydej, 
             ref szPaleta, 
             ref szPozice, 
             ref szZbozi, 
             ref szNazev, 
             ref szJedn, 
             ref szMessage,
             ref pocet, 
             ref nPocet, 
             ref nErr);

            if (nErr == 0)
            {
                ReadVysklad();
            }
            else
            {
                MessageBox.Show(cisChyba.GetErrText(nErr));
                txtPocet.Focus();
            }
        }

        private void txtPocet_LostFocus(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Fetches alternative positions with mode 23 and shows them in FormInfo. OK with a
        /// position stores it as m_szStartPozice and reloads the item from there. OK with an empty
        /// choice clears the start position without reloading, and any other result leaves it
        /// unchanged.
        /// </summary>
        private void btnJinaPozice_Click(object sender, EventArgs e)
        {
            FormInfo fi = new FormInfo(36);
            int nErr = 999;
            String szMessage = "";
            String szPaleta = "";
            String szPozice = "";
            String szZbozi = "";
            String szNazev = "";
            String szJedn = "";
            int nPocet = 0;
            int nIDCteckaVydej = 0;
            double KolIngrLotaAktualni = 0;
            DataSet dsRes = null;
            try
            {
            dsRes = eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(
                nIDUser,
                nIDBht,
                m_nIDTask,
                "",
                m_nIDLoto,
                txtZbozi.Text,
                0,
                23,
                1,
                ref szMessage,
                ref nIDCteckaVydej, 
                ref szPaleta, 
                ref szPozice, 
                ref szZbozi, 
                ref szNazev, 
                ref szJedn, 
                ref szMessage,
                ref KolIngrLotaAktualni, 
                ref nPocet, 
                ref nErr);
            }
            catch (Exception ex)
            {
                // A failed call closes FormInfo unshown and leaves the current item and start
                // position as they were.
                MessageBox.Show(ex.Message);
                MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
                fi.Close();
                return;
            }

            if (nErr != 0)
            {
                _scanner.ErrorBeep();
                MessageBox.Show(cisChyba.GetErrText(nErr));
            }
            else
            {
                fi.dsCteckaVydej = dsRes;
            }
            DialogResult fiRes = fi.ShowDialog();
            if (fiRes == DialogResult.OK)
            {
                // A zero-length choice counts as no position.
                if (fi.szPoziceReturn.Length > 0)
                {
                    m_szStartPozice = fi.szPoziceReturn;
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

            fi.Close();
        }
        #endregion

        #region Metody
        //Metoda pro zaregistrování eventu pro scanner
        private void RegisterEventScanner()
        {
            // Each call adds another handler, so every call must be paired with
            // UnRegisterEventScanner; otherwise one scan would run SendKod more than once.
            _scanner.Done += new ActionReadScannerCodeHandler(_scanner_Done);
        }

        //Metoda pro odregistrování eventu pro scanner
        private void UnRegisterEventScanner()
        {
            // Removing with a new delegate works, because delegates compare equal when their
            // target and method match.
            _scanner.Done -= new ActionReadScannerCodeHandler(_scanner_Done);
        }
        #endregion

        #region Events

        //Event pro odrigstrování eventu scanneru pri uzavření formuláře
        private void FrmVyskladneniKomplet_Closed(object sender, EventArgs e)
        {
            // Switches the bar off only if it is open and detaches the handler, so later scans
            // don't reach this closed form.
            if (_scanner.IsOpenBar()) _scanner.DisableBar();
            UnRegisterEventScanner();
        }

        private void txtPaleta_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        /// <summary>
        /// Enter with non-empty text runs the same goods lookup and follow-up dialogs as the
        /// txtZbozi branch of SendKod, using the box's own text instead of a scanned code. The bar
        /// is switched off for every key pressed here and back on in finally.
        /// </summary>
        private void txtZbozi_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                _scanner.DisableBar();

                int num, nPocet = 0, nIDCteckaVydej = 0;
                if (e.KeyChar == (char)Keys.Enter && !string.IsNullOrEmpty(((TextBox)sender).Text))
                {
                    if (!m_bIsReadingBox)
                    {
                        _scanner.ErrorBeep();
                        MessageBox.Show("Musíte nejdříve naskenovat paletu!");
                        txtPaleta.Focus();
                        return;
                    }
                    else
                    {
                        // Same character filter as in SendKod, applied to the displayed goods
                        // code.
                        string szBarKod = "";
                        String vstup = txtZbozi.Text;
                        for (num = 0; num < vstup.Length; num++)
                        {
                            if (JeCislo(vstup.Substring(num, 1)))
                                szBarKod = szBarKod + vstup.Substring(num, 1);
                        }
                        bool isDataLoad = true;

                        int nErr = 999;
                        String szMessage = "";
                        String szPaleta = "";
                        String szPozice = "";
                        String szZbozi = "";
                        String szNazev = "";
                        String szEAN_Zbozi = "";
                        String szJedn = "";
                        double pocet = 0;
                        _dsParametry = eanKusWS.WebServicesEAN.BHT_Vyskl3_EAN_V2(
                            nIDUser,
                            nIDBht,
                            m_nIDTask,
                            m_szBox_IN,
                            _CteckaVydejID,
                            szBarKod,
                            0,
                            1,
                            1,
                            ref szMessage,
                            ref nPocet, 
                            ref szPaleta, 
                            ref szPozice, 
                            ref szZbozi, 
                            ref szNazev, 
                            ref szEAN_Zbozi, 
                            ref szJedn, 
                            ref pocet, 
                            ref nIDCteckaVydej, 
                            ref nErr);

                        if (nErr != 0)
                        {
                            _scanner.ErrorBeep();
                            MessageBox.Show(cisChyba.GetErrText(nErr));
                            txtZbozi.Focus();
                            isDataLoad = false;
                        }

                        if (isDataLoad)
                        {
                            // Unhooks the scanner handler while the parameter dialog runs, the
                            // same as the scanner path.
                            if (_dsParametry != null && _dsParametry.Tables.Count != 0 && _dsParametry.Tables[0].Rows.Count > 0)
                            {
                                UnRegisterEventScanner();
                                var frmParam = new FrmParametrDataSet(_scanner, eanKusWS, null);
                                frmParam.nIDUser = nIDUser;
                                frmParam.nTyp = nTyp;
                                frmParam.nIDBht = nIDBht;
                                frmParam.nIDTask = m_nIDTask;
                                frmParam.ParametrDataset = _dsParametry;
                                frmParam.IDCteckaPrijemKont = _CteckaVydejID;
                                frmParam.TypCallFrom = 2;
                                frmParam.IDLotoForVysklad = nPocet;
                                DialogResult frmParamDialogResult = frmParam.ShowDialog();

                                if (frmParamDialogResult == DialogResult.OK)
                                {
                                    txtPocet.ReadOnly = false;
                                    txtPocet.Focus();
                                    txtPocet.SelectAll();
                                    _isScanZbozi = true;
                                }
                                else
                                {
                                    ReadVysklad();
                                    isDataLoad = false;
                                }

                                RegisterEventScanner();

                            }


                            // A 0 in nPocet opens the serial-number dialog; the txtPocet box it
                            // fills stays read-only.
                            if (nPocet == 0 && isDataLoad)
                            {
                                var frmVydejSerCislo = new FrmVydejSerCislo(_scanner, eanKusWS);
                                frmVydejSerCislo.szUser = szUser;
                                frmVydejSerCislo.szSluzba = szSluzba;
                                frmVydejSerCislo.szHeslo = szHeslo;
                                frmVydejSerCislo.nIDUser = nIDUser;
                                frmVydejSerCislo.nTyp = nTyp;
                                frmVydejSerCislo.nIDBht = nIDBht;
                                frmVydejSerCislo.nIDTask = m_nIDTask;
                                frmVydejSerCislo.szInfo = szMessage;
                                frmVydejSerCislo.nTyp_Scanu = 450;
                                frmVydejSerCislo.fPocetKusu = m_fMaxPocet;
                                frmVydejSerCislo.IsVyskladneniKomplet = true;
                                frmVydejSerCislo.nIDCteckaVydejKont = _CteckaVydejID;
                                DialogResult dialogResult = frmVydejSerCislo.ShowDialog();
                                txtPocet.ReadOnly = true;
                                txtPocet.Text = frmVydejSerCislo.fPocetKusu.ToString();
                                txtPocet.Focus();
                                _isScanZbozi = true;
                            }
                            else
                            {                                
                                if (isDataLoad)
                                {
                                    txtPocet.ReadOnly = false;
                                    txtPocet.Focus();
                                    txtPocet.SelectAll();
                                    _isScanZbozi = true;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                System.Windows.Forms.MessageBoxButtons buttons = System.Windows.Forms.MessageBoxButtons.OK;
                DialogResult result = System.Windows.Forms.MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", buttons,
                                          System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button2);
            }
            finally
            {
                _scanner.EnableBar();
            }
        }

        /// <summary>
        /// Checks that every character is numeric by char.IsNumber or is a '.'. A sign, comma or
        /// space fails. "12.5" and "007" pass, while "-1" and "1,5" don't. An empty string and
        /// "1.2.3" also pass, and double.Parse then throws, which the callers catch.
        /// </summary>
        internal static bool IsDouble(String numberString)
        {
            char[] chars = numberString.ToCharArray();
            for (int x = 0; x < chars.Length; x++)
            {

                if (!char.IsNumber(chars[x]) && chars[x] != '.')
                    return false;
            }

            return true;
        }

        #endregion
    }

}
