/*
 * Runs a handheld picking screen that goes through the items of one task against a single
 * web-service method, BHT_Vyskl2_EAN_V2, whose two integer mode arguments choose what each call
 * does. On load, ReadVysklad asks for the next item and fills position, pallet, goods, unit and
 * the running and total counts, keeping the lot id, the item id and the total in fields. The user
 * first scans a code equal to the shown pallet, then scans labels; each label's quantity is sent
 * and added until the running count equals the total, and then the next item is loaded. Buttons,
 * or digit keys passed to SetKey, trigger save, interrupt, the Není and list dialogs and the
 * other-pallet and other-position choices, and all of them read and change the same fields. The
 * scanner's Done event is hooked in the constructor, dropped while the other-pallet form is open
 * and removed when the form closes.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevTerminal.Library;
using Scanner.InterfaceDevice;
using CallWebServicesProject;
using System.Globalization;

namespace TalteFen
{
    public class FrmVyskladEANHromadDRAVARIO : Form
    {
        private Button btnJinaPozice;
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
        private Label label2;
        private TextBox txtPocetCelkem;

        /// <summary>
        /// Passed as the text argument of the save, interrupt, list and basic Není calls; the
        /// constructor sets it to empty and only szDoklad changes it.
        /// </summary>
        private string m_szDoklad;
        /// <summary>
        /// Total count for the current item, written straight into this field by ReadVysklad's
        /// service call; it is shown in txtPocetCelkem, and typed counts above it are refused.
        /// </summary>
        private double m_fMaxPocet;
        /// <summary>
        /// Reset to 0 on load, filled by ReadVysklad, and replaced when the Není list picks another
        /// lot or FrmJinaPaleta returns one.
        /// </summary>
        private int m_nIDLoto;                  //IDLoto	   
        private string m_szHeslo;
        private string m_szUser;                 //Uzivatel
        private int m_nIDUser;                   //Uzivatel
        private int m_nIDBht;                    //bht
        private int m_nIDTask;                   //int
        private int m_nTyp;                      //interní 
        private string m_szSluzba;
        private string m_szIPAdresa;
        private string m_szInfo;
        /// <summary>
        /// Takes nUkolVyskladneniPolozkaID from ReadVysklad and is sent by the label call in
        /// SendKod and by both savePocet methods that follow it; an error answer in ReadVysklad's
        /// first call sets it to 0.
        /// </summary>
        private Int32 _CteckaVydejID;            // Identifikátor načtené položky
        private string m_szCodeScanner;          //poslední načtený kód
        /// <summary>
        /// Turns each nonzero nRet from the service into the message text shown to the user.
        /// </summary>
        private CisChyba m_cisChyba;

        public DataSet m_dsCisSkoda;
        public struCisSkoda[] dataStoreCisSkoda;
        string m_szEANZbozi;

        TerminalWebService terminalWS;
        EANKusWebService eanKusWS;
        /// <summary>
        /// Supplied by the caller; the form beeps through it, switches its bar on and off and
        /// listens to its Done event.
        /// </summary>
        Scanner.InterfaceDevice.IScanner _scanner;
        private System.Globalization.CultureInfo m_cultureInfo;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and places the controls and wires their events: Click of the six buttons,
        /// KeyPress of the goods box to txtZbozi_KeyPress and of the count box to but_KeyPress, and
        /// the form's Load and Closed. The position, pallet and goods boxes are read-only, so their
        /// text only comes from code. ControlBox is off, so the window shows no close box.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnJinaPozice = new System.Windows.Forms.Button();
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
            this.label2 = new System.Windows.Forms.Label();
            this.txtPocetCelkem = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // btnJinaPozice
            // 
            this.btnJinaPozice.Location = new System.Drawing.Point(156, 97);
            this.btnJinaPozice.Name = "btnJinaPozice";
            this.btnJinaPozice.Size = new System.Drawing.Size(74, 20);
            this.btnJinaPozice.TabIndex = 17;
            this.btnJinaPozice.Text = "Jiná pozice";
            this.btnJinaPozice.Click += new System.EventHandler(this.btnJinaPozice_Click);
            // 
            // btnJinaPaleta
            // 
            this.btnJinaPaleta.Location = new System.Drawing.Point(2, 219);
            this.btnJinaPaleta.Name = "btnJinaPaleta";
            this.btnJinaPaleta.Size = new System.Drawing.Size(90, 20);
            this.btnJinaPaleta.TabIndex = 18;
            this.btnJinaPaleta.Text = "Jiná paleta";
            this.btnJinaPaleta.Click += new System.EventHandler(this.btnJinaPaleta_Click);
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(7, 99);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(47, 18);
            this.label8.Text = "Pozice";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(7, 123);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(47, 19);
            this.label1.Text = "Paleta";
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new System.Drawing.Point(4, 7);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(228, 80);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(7, 143);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(47, 21);
            this.label6.Text = "Zboží";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(7, 191);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(38, 16);
            this.label4.Text = "Počet";
            // 
            // txtPozice
            // 
            this.txtPozice.AcceptsTab = true;
            this.txtPozice.Location = new System.Drawing.Point(60, 95);
            this.txtPozice.Name = "txtPozice";
            this.txtPozice.ReadOnly = true;
            this.txtPozice.Size = new System.Drawing.Size(90, 23);
            this.txtPozice.TabIndex = 24;

            // 
            // txtPaleta
            // 
            this.txtPaleta.AcceptsTab = true;
            this.txtPaleta.Location = new System.Drawing.Point(60, 119);
            this.txtPaleta.Name = "txtPaleta";
            this.txtPaleta.ReadOnly = true;
            this.txtPaleta.Size = new System.Drawing.Size(170, 23);
            this.txtPaleta.TabIndex = 25;

            // 
            // txtNazev
            // 
            this.txtNazev.AcceptsTab = true;
            this.txtNazev.Enabled = false;
            this.txtNazev.Location = new System.Drawing.Point(60, 163);
            this.txtNazev.Name = "txtNazev";
            this.txtNazev.ReadOnly = true;
            this.txtNazev.Size = new System.Drawing.Size(170, 23);
            this.txtNazev.TabIndex = 26;

            // 
            // txtZbozi
            // 
            this.txtZbozi.AcceptsTab = true;
            this.txtZbozi.Location = new System.Drawing.Point(60, 141);
            this.txtZbozi.Name = "txtZbozi";
            this.txtZbozi.ReadOnly = true;
            this.txtZbozi.Size = new System.Drawing.Size(170, 23);
            this.txtZbozi.TabIndex = 27;
            this.txtZbozi.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtZbozi_KeyPress);
            // 
            // txtPocet
            // 
            this.txtPocet.AcceptsTab = true;
            this.txtPocet.Location = new System.Drawing.Point(60, 191);
            this.txtPocet.Name = "txtPocet";
            this.txtPocet.Size = new System.Drawing.Size(48, 23);
            this.txtPocet.TabIndex = 28;
            this.txtPocet.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // butUlozit
            // 
            this.butUlozit.Location = new System.Drawing.Point(94, 219);
            this.butUlozit.Name = "butUlozit";
            this.butUlozit.Size = new System.Drawing.Size(76, 42);
            this.butUlozit.TabIndex = 29;
            this.butUlozit.Text = "Ulož";
            this.butUlozit.Click += new System.EventHandler(this.butUlozit_Click);
            // 
            // butZbyva
            // 
            this.butZbyva.Location = new System.Drawing.Point(2, 241);
            this.butZbyva.Name = "butZbyva";
            this.butZbyva.Size = new System.Drawing.Size(90, 20);
            this.butZbyva.TabIndex = 30;
            this.butZbyva.Text = "Seznam";
            this.butZbyva.Click += new System.EventHandler(this.butZbyva_Click);
            // 
            // butNeni
            // 
            this.butNeni.Location = new System.Drawing.Point(174, 219);
            this.butNeni.Name = "butNeni";
            this.butNeni.Size = new System.Drawing.Size(58, 20);
            this.butNeni.TabIndex = 31;
            this.butNeni.Text = "Není";
            this.butNeni.Click += new System.EventHandler(this.butNeni_Click);
            // 
            // butPrerusit
            // 
            this.butPrerusit.Location = new System.Drawing.Point(174, 241);
            this.butPrerusit.Name = "butPrerusit";
            this.butPrerusit.Size = new System.Drawing.Size(58, 20);
            this.butPrerusit.TabIndex = 32;
            this.butPrerusit.Text = "Přerušit";
            this.butPrerusit.Click += new System.EventHandler(this.butPrerusit_Click);
            // 
            // txtJednotka
            // 
            this.txtJednotka.Enabled = false;
            this.txtJednotka.Location = new System.Drawing.Point(188, 191);
            this.txtJednotka.Name = "txtJednotka";
            this.txtJednotka.ReadOnly = true;
            this.txtJednotka.Size = new System.Drawing.Size(28, 23);
            this.txtJednotka.TabIndex = 33;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(113, 194);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(10, 20);
            this.label2.Text = "/";
            // 
            // txtPocetCelkem
            // 
            this.txtPocetCelkem.Location = new System.Drawing.Point(129, 191);
            this.txtPocetCelkem.Name = "txtPocetCelkem";
            this.txtPocetCelkem.ReadOnly = true;
            this.txtPocetCelkem.Size = new System.Drawing.Size(48, 23);
            this.txtPocetCelkem.TabIndex = 38;
            // 
            // FrmVyskladEANHromadDRAVARIO
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(234, 268);
            this.ControlBox = false;

            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtPocetCelkem);

            this.Controls.Add(this.btnJinaPozice);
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

            this.Name = "FrmVyskladEANHromadDRAVARIO";
            this.Text = "Vyskladnění";
            this.Load += new System.EventHandler(this.FrmVyskladEANHromadDRAVARIO_Load);
            this.Closed += new System.EventHandler(this.FrmVyskladEANHromadDRAVARIO_Closed);
            
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Becomes true only when a scan into the pallet box equals the shown pallet; label scans
        /// and manual goods entry are refused while it is false, and ReadVysklad sets it back to
        /// false, so every item needs a fresh pallet scan.
        /// </summary>
        private bool m_bIsReadingBox = false;

        /// <summary>
        /// Position chosen in the other-position dialog; every later ReadVysklad sends it, and it
        /// goes back to empty only when that dialog ends OK with no position.
        /// </summary>
        private string m_szStartPozice = "";

        /// <summary>
        /// Keeps the scanner and both web-service wrappers, zeroes the task id and document, builds
        /// the controls and only then hooks the scanner's Done event, so scans reach SendKod from
        /// here on until the form closes.
        /// </summary>
        public FrmVyskladEANHromadDRAVARIO(Scanner.InterfaceDevice.IScanner scanner, EANKusWebService eanKusWebService, TerminalWebService terminalWebService)
        {
            _scanner = scanner;
            eanKusWS = eanKusWebService;
            terminalWS = terminalWebService;
            m_nIDTask = 0;
            m_szDoklad = "";
            m_cisChyba = new CisChyba();
            m_szEANZbozi = "";
            InitializeComponent();
            RegisterEventScanner();
        }

        /// <summary>
        /// Key handler of the count box that also accepts Button senders. In a text box it moves
        /// the focus along pallet, goods and count on Enter, checks and sends the count on Enter in
        /// the count box, and filters other keys; button senders fall through to SetKey.
        /// </summary>
        private void but_KeyPress(object sender, KeyPressEventArgs e)
        {

            Char cText = e.KeyChar;
            // Backspace (8) returns before any handling, so the digit filter below never blocks
            // it.
            if (cText == 8)
                return;
            // Enter on a button is turned into that button's digit so SetKey below clicks it:
            // Seznam 3, Ulož 2, Přerušit 1, Není 0.
            if (cText == 13 && sender.GetType() == typeof(System.Windows.Forms.Button))
            {
                Button button = (Button)sender;
                if (button == butZbyva)
                    cText = '3';
                else if (button == butUlozit)
                    cText = '2';
                else if (button == butPrerusit)
                    cText = '1';
                else if (button == butNeni)
                    cText = '0';
            }
            else if (sender.GetType() == typeof(System.Windows.Forms.TextBox))
            {
                if (cText == 13)            // Enter
                {
                    TextBox tb = (TextBox)sender;
                    if (tb == txtPozice)
                    {
                        e.Handled = true;
                        txtPaleta.Focus();
                    }
                    if (tb == txtPaleta)
                    {
                        e.Handled = true;
                        txtZbozi.Focus();
                    }
                    else if (tb == txtZbozi)
                    {
                        e.Handled = true;
                        txtPocet.Focus();
                    }
                    //zadav kusy
                    else if (tb == txtPocet)
                    {
                        // On Enter, KeyChar is 13, which is not a digit, so this branch runs.
                        if (Char.IsDigit(e.KeyChar) == false)  // není to číslo
                        {
                            // A read-only count box only takes the focus back; nothing is sent.
                            if (txtPocet.ReadOnly == true)
                            {
                                txtPocet.Focus();
                            }
                            else
                            {
                                double fPocet = 0;

                                try
                                {
                                    // IsDouble lets through only digits and dots, and Parse then
                                    // throws on an empty or malformed text such as "1.2.3"; the
                                    // catch turns that into the same message.
                                    if (IsDouble(txtPocet.Text) == true)
                                    {
                                        // Inside this class CultureInfo.CurrentCulture still binds
                                        // to the static member of the type, so parsing uses the
                                        // thread's current culture, not the CultureInfo property.
                                        fPocet = Double.Parse(txtPocet.Text, System.Globalization.NumberStyles.Any, CultureInfo.CurrentCulture.NumberFormat);
                                    }
                                    else
                                    {
                                        MessageBox.Show("Musíte zadat správně počet.");
                                        return;
                                    }
                                }
                                catch (Exception )
                                {
                                    MessageBox.Show("Musíte zadat správně počet.");
                                    return;
                                }

                                // Example: with a total of 10, typing 12 beeps and keeps the focus
                                // here, while 8 is sent through savePocetAReadVysklad, which then
                                // reloads the item.
                                if (fPocet > m_fMaxPocet)
                                {
                                    _scanner.ErrorBeep();
                                    MessageBox.Show("Překročen maximální počet kusů!");
                                    txtPocet.Focus();
                                }
                                else
                                {
                                    e.Handled = true;
                                    savePocetAReadVysklad(fPocet);
                                }
                            }
                        }
                    }
                }
                else
                {
                    TextBox tb = (TextBox)sender;
                    // Other keys in the count box are dropped unless they are a digit or a dot;
                    // Backspace has already returned above.
                    if (tb == txtPocet)
                    {
                        //zadani cisla minimálně double 
                        if (Char.IsDigit(e.KeyChar) == false && e.KeyChar != '.')
                        {
                            e.Handled = true;
                        }
                    }
                }
                // Every key from a TextBox ends here, so digits typed into the count box never act
                // as button shortcuts.
                return;
            }
            // Only non-TextBox senders reach this call, with their own key or, for Enter on a
            // button, the mapped digit.
            SetKey(cText, e);
        }
        /// <summary>
        /// Maps the digits 0 to 3 to the Není, Přerušit, Ulož and Seznam handlers, focusing the
        /// button first and marking the key handled; any other character is ignored. The key event
        /// args are handed on as the click's EventArgs.
        /// </summary>
        public void SetKey(char cText, KeyPressEventArgs e)
        {
            switch (cText)
            {
                case '0':
                    butNeni.Focus();
                    butNeni_Click(butNeni, e);
                    e.Handled = true;
                    break;
                case '1':
                    butPrerusit.Focus();
                    butPrerusit_Click(butPrerusit, e);
                    e.Handled = true;
                    break;
                case '2':
                    butUlozit.Focus();
                    butUlozit_Click(butUlozit, e);
                    e.Handled = true;
                    break;
                case '3':
                    butZbyva.Focus();
                    butZbyva_Click(butZbyva, e);
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// Enter in the goods box sends its text through SendKod, the same path a scan takes, and
        /// the key then still goes to SetKey, where Enter matches no case. On Enter the sender is
        /// cast to TextBox, so it must be one.
        /// </summary>
        private void frm_KeyPress(object sender, KeyPressEventArgs e)
        {
            Char cText = e.KeyChar;
            if (cText == 13)        // Enter
            {
                TextBox tb = (TextBox)sender;
                //zadavani eanu zbozi
                if (tb == txtZbozi)
                {
                    e.Handled = true;
                    SendKod(txtZbozi.Text);
                }
            }
            SetKey(cText, e);
        }

        /// <summary>
        /// These session values feed every service call. nIDUser, nIDBht and nIDTask have to be set
        /// before the form loads, because Load calls ReadVysklad at once and the constructor leaves
        /// the task id at 0.
        /// </summary>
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
        public CultureInfo CultureInfo
        {
            get { return m_cultureInfo; }
            set { m_cultureInfo = value; }
        }

        /// <summary>
        /// Empties the info label and every entry box except txtPocetCelkem, which keeps the last
        /// total until ReadVysklad writes a new one; no fields are reset.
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

        /// <summary>
        /// Resizes the form, resets the lot id, makes sure the scanner bar is on and loads the
        /// first item; ReadVysklad makes the count box writable again as its first step.
        /// </summary>
        private void FrmVyskladEANHromadDRAVARIO_Load(object sender, EventArgs e)
        {
            NastavVelikostFormulare();
            m_nIDLoto = 0;
            m_szEANZbozi = "";
            if (!_scanner.IsOpenBar())
                _scanner.EnableBar();
            txtPocet.ReadOnly = true;
            ReadVysklad();
        }

        /// <summary>
        /// Switches the form to full screen through the Windows CE interop helper, then takes 20
        /// pixels off its height.
        /// </summary>
        private void NastavVelikostFormulare()
        {
            NERO.WindowsCE.Interop.FullScreen.StartFullScreen(this);
            Size s = new Size(this.Size.Width, this.Size.Height - 20);
            this.Size = s;            
        }

        /// <summary>
        /// Loads the next item of the task. It unlocks the count box, clears the pallet flag and
        /// asks the service with mode 3/1, passing the start position. nRet 0 fills the screen and
        /// keeps the lot, total and item id; 48 and 105 can close the form with OK; any other code
        /// clears the screen. It is the reload step after a label total is reached, after
        /// savePocetAReadVysklad, after lot and position changes, and it calls itself after a
        /// successful mode 24 call.
        /// </summary>
        private void ReadVysklad()
        {
            try
            {
                txtPocet.ReadOnly = false;
                m_bIsReadingBox = false;

                // nRet starts at 999, so a call that leaves it unchanged still takes the error
                // path.
                int nRet = 999;
                string szInfo = "";
                string szPaleta = "";
                string szPozice = "";
                string szZbozi = "";
                string szNazev = "";
                string szDummy = "";
                string szRetInfo = "";
                
                Int32 nUkolVyskladneniPolozkaID = 0;  

                // The ref arguments are matched by position, and across this form different locals
                // sit in the same slot: the third ref slot gets szPaleta here but szInfoRet in
                // SendKod. Here the lot id lands directly in m_nIDLoto and the total in
                // m_fMaxPocet.
                eanKusWS.WebServicesEAN.BHT_Vyskl2_EAN_V2(nIDUser, nIDBht, m_nIDTask, 0, m_szStartPozice, 0, 3, 1,                                                      
                        ref szInfo,
                        ref m_nIDLoto, ref szPaleta, ref szPozice, ref szZbozi, ref szNazev, ref szDummy, ref szRetInfo, ref m_fMaxPocet, ref nUkolVyskladneniPolozkaID,
                        ref nRet);
                if (nRet != 0)
                {
                    // After the message, setting DialogResult closes the modal form with OK.
                    if (nRet == 48)         // Není další položka
                    {
                        _scanner.ErrorBeep();
                        MessageBox.Show(cisChyba.GetErrText(nRet));
                        ClearForm();
                        this.DialogResult = DialogResult.OK;
                    }
                    else if (nRet == 105)         // Není další položka, ale něco jsem načetl
                    {
                        // For 105 the user is asked whether to take over the last item. Yes sends
                        // mode 24 and, on success, calls ReadVysklad again; if that again answers
                        // 105, the question repeats.
                        if( MessageBox.Show("Chcete převzít poslední položku pro vyskladnění?", "Uložit", System.Windows.Forms.MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Yes )
                        {
                            eanKusWS.WebServicesEAN.BHT_Vyskl2_EAN_V2(nIDUser, nIDBht, m_nIDTask, 0, m_szStartPozice, 0, 24, 1,                                                      
                                ref szInfo,
                                ref m_nIDLoto, ref szPaleta, ref szPozice, ref szZbozi, ref szNazev, ref szDummy, ref szRetInfo, ref m_fMaxPocet, ref nUkolVyskladneniPolozkaID,
                                ref nRet);
                            if (nRet != 0)
                            {
                                _scanner.ErrorBeep();
                                MessageBox.Show(cisChyba.GetErrText(nRet));
                                ClearForm();
                            }
                            else
                                ReadVysklad();
                        }
                        else
                        {
                            // No closes the form with OK, as for 48.
                            ClearForm();
                            this.DialogResult = DialogResult.OK;
                        }

                    }
                    else
                    {
                        // Other errors keep the form open with empty boxes and an item id of 0, so
                        // label scans after this send 0.
                        _scanner.ErrorBeep();
                        MessageBox.Show(cisChyba.GetErrText(nRet));
                        ClearForm();
                        _CteckaVydejID = 0;
                    }
                }
                else
                {
                    lblInfo.Text = szInfo;
                    txtPaleta.Text = szPaleta;
                    txtPozice.Text = szPozice;
                    txtZbozi.Text = szZbozi;
                    txtNazev.Text = szNazev;

                    String szRetInfoJednotka = String.Empty;
                    // szRetInfo carries unit and current count as unit|count, so "ks|3" gives unit
                    // "ks" and count "3". A text without '|' makes IndexOf return -1, Substring
                    // throws and the catch below reports it. When szRetInfo is empty, the count
                    // box keeps its previous text.
                    if ( !String.IsNullOrEmpty(szRetInfo))
                    {
                        String szRetInfoPocet = szRetInfo.Substring(szRetInfo.IndexOf("|", 0), szRetInfo.Length - szRetInfo.IndexOf("|", 0));
                        szRetInfoPocet = szRetInfoPocet.Replace("|", "");

                        szRetInfoJednotka = szRetInfo.Substring(0, szRetInfo.IndexOf("|", 0));

                        txtPocet.Text = szRetInfoPocet;
                    }

                    txtPocetCelkem.Text = m_fMaxPocet.ToString();
                    txtJednotka.Text = szRetInfoJednotka;
                    _CteckaVydejID = nUkolVyskladneniPolozkaID;
                }
                // The next scan has to be the pallet, so the focus goes there.
                txtPaleta.Focus();

            }
            catch (System.Exception ex)
            {
                // Any exception, including one from the service call itself, shows its own message
                // and then a connection-error box; the form stays open.
                System.Windows.Forms.MessageBox.Show(ex.Message);
                System.Windows.Forms.MessageBoxButtons mesBtn = System.Windows.Forms.MessageBoxButtons.OK;
                System.Windows.Forms.DialogResult dr = System.Windows.Forms.MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ",
                    mesBtn, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button2);
            }
        }

        /// <summary>
        /// Turns the bar off while a scan is handled, so no second code arrives during the message
        /// boxes; the finally turns it back on even after an exception from SendKod.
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
                MessageBox.Show("Zachycena chyba: " + ex.Message, "!!! Chyba !!!");
            }
            finally
            {
                _scanner.EnableBar();
            }
        }

        /// <summary>
        /// Handles one code, scanned or taken from the goods box, by which box has focus: in the
        /// pallet box it checks the pallet, and in the goods box it checks the label with the
        /// service and adds its quantity to the running count. Each refusal in this method beeps,
        /// shows a message and moves the focus to the box the next scan should fill.
        /// </summary>
        private void SendKod(string kod)
        {
            string szRetInfo="";
            int nUkolVyskladneniPolozkaID = 0;
            int nRet = 999;
            string szInfo = "";
            string szPaleta = "";
            string szPozice = "";
            string szZbozi = "";
            string szNazev = "";
            double fAktuMnozstvi = 0;
            string szInfoRet = "";
            int nIDLotoOld = 0;
            bool bGoItem = false;
            m_szCodeScanner = kod;

            // If neither the pallet box nor the goods box has focus, the code is only stored in
            // m_szCodeScanner.
            if (txtPaleta.Focused)      // načtení palety
            {
                // The pallet must match the displayed text exactly, including case.
                if( txtPaleta.Text == kod )
                {
                    m_bIsReadingBox = true;
                    txtZbozi.Focus();
                }
                else        // překlep , špatná paleta
                {
                    _scanner.ErrorBeep();
                    // The form is repainted before the modal message opens.
                    this.Refresh();
                    MessageBox.Show("Špatné číslo palety!");
                    txtPaleta.Focus();
                }
            }
            else if (txtZbozi.Focused)      // načtení zboží
            {
                if ( m_bIsReadingBox == false )
                {
                    _scanner.ErrorBeep();
                    MessageBox.Show("Musíte nejdříve naskenovat paletu!");
                    txtPaleta.Focus();
                }
                else if (Convert.ToDouble(txtPocet.Text) >= Convert.ToDouble(txtPocetCelkem.Text))
                    {
                    _scanner.ErrorBeep();
                    MessageBox.Show("Nesmíte zadat větší počet než celkový!");
                    txtZbozi.Focus();
                }
                else
                {
                    // Keeps only the characters JeCislo allows, so "12#34" becomes "1234".
                    String szCisloNalepky = "";

                    for (int i = 0; i < (m_szCodeScanner).Length; i++)
                    {
                        if (JeCislo((m_szCodeScanner).Substring(i, 1))) // Pokud je jedno z varianty
                        {
                            szCisloNalepky += (m_szCodeScanner).Substring(i, 1);
                        }                        
                    }

                    // Sends the label with the item id; on success the ninth ref slot,
                    // fAktuMnozstvi, holds the quantity for that label.
                    eanKusWS.WebServicesEAN.BHT_Vyskl2_EAN_V2(nIDUser, nIDBht, m_nIDTask, _CteckaVydejID, szCisloNalepky, 0, 1, 1,                                                      
                                ref szInfo,
                                ref nIDLotoOld, ref szInfoRet, ref szPaleta, ref szPozice, ref szZbozi, ref szNazev, ref szRetInfo,
                                ref fAktuMnozstvi, ref nUkolVyskladneniPolozkaID,
                                ref nRet);
                    if (nRet != 0)
                    {
                        _scanner.ErrorBeep();
                        MessageBox.Show(cisChyba.GetErrText(nRet));
                        txtZbozi.Focus();
                    } 
                    else
                    {
               
                        double fPocetAktualni = Convert.ToDouble(txtPocet.Text);
            
                        // Example: total 10 and count 4 on screen; a label of 3 gives 7 and is
                        // sent on, while a label of 7 gives 11 and is refused.
                        if (fPocetAktualni + fAktuMnozstvi > Convert.ToDouble(txtPocetCelkem.Text))
                        {
                            _scanner.ErrorBeep();
                            MessageBox.Show("Nesmíte zadat větší počet než celkový!");
                            txtZbozi.Focus();
                        }
                        else
                        {
                            // The new count comes back from the service. If it equals the total
                            // exactly, the next item is loaded; otherwise it is shown and the
                            // goods box waits for another label. With a total of 10, a returned 10
                            // runs ReadVysklad and a returned 7 shows 7.
                            double fPocetNew = savePocetADalsiPolozka(fAktuMnozstvi);

                            if (Convert.ToDouble(txtPocetCelkem.Text) == fPocetNew )
                                ReadVysklad();
                            else
                            {
                                txtPocet.Text = fPocetNew.ToString();
                                txtZbozi.Focus();
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Zjistí zda je znak povolený
        /// </summary>
        public static bool JeCislo(string szRetezec)
        {
            // The class allows letters, digits, underscore, backslash, plus, minus, space, dot,
            // slash, percent, parentheses and comma. Callers pass one character at a time, so the
            // result says whether that character is kept.
            System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex(@"[a-zA-Z_0-9\\+\-\ \.\/\%\(\)\,]");
            return re.IsMatch(szRetezec);
        }

        /// <summary>
        /// After a Yes, sends the save call with the lot id and the document. On success the
        /// returned fields are shown and DialogResult OK closes the form; No or an error answer
        /// keeps it open.
        /// </summary>
        private void butUlozit_Click(object sender, EventArgs e)
        {
            string szRetInfo = "";

            int nRet = 999;
            string szInfo = "";
            string szPaleta = "";
            string szPozice = "";
            string szZbozi = "";
            string szNazev = "";
            string szJednotka = "";

            int nDummy = 0;
            int nDummy1 = 0;
            double fDummy = 0;
    
            if (System.Windows.Forms.MessageBox.Show("Opravdu uložit data?","Uložit", System.Windows.Forms.MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                eanKusWS.WebServicesEAN.BHT_Vyskl2_EAN_V2(nIDUser, nIDBht, m_nIDTask, m_nIDLoto, m_szDoklad, 0, 0, 3,                                                      
                            ref szInfo,
                            ref nDummy1, ref szPaleta, ref szPozice, ref szZbozi, ref szNazev, ref szRetInfo, ref szJednotka,
                            ref fDummy, ref nDummy,
                            ref nRet);
                if (nRet != 0)
                {
                    _scanner.ErrorBeep();
                    MessageBox.Show(cisChyba.GetErrText(nRet));
                    txtPocet.Focus();
                }
                else
                {
                    lblInfo.Text = szInfo;
                    txtPaleta.Text = szPaleta;
                    txtPozice.Text = szPozice;
                    txtZbozi.Text = szZbozi;
                    txtNazev.Text = szNazev;
                    txtPocet.Text = m_fMaxPocet.ToString(); 
                    txtJednotka.Text = szJednotka;
                    txtPaleta.Focus();
                    this.DialogResult = DialogResult.OK;
                }
            }
            else
                txtZbozi.Focus();

        }

        /// <summary>
        /// Sends the interrupt call and then sets DialogResult Cancel whether nRet was 0 or not, so
        /// the form closes either way. Only an exception keeps it open, and then Yes in the second
        /// box closes it.
        /// </summary>
        private void butPrerusit_Click(object sender, EventArgs e)
        {
            try
            {
                int nRet = 999;
                string szInfo = "";
                string szPaleta = "";
                string szPozice = "";
                string szZbozi = "";
                string szNazev = "";
                string szRetInfo = "";
                string szJednotka = "";
                int nDummy = 0;
                int nDummy1 = 0;
                double fDummy = 0;

                
                eanKusWS.WebServicesEAN.BHT_Vyskl2_EAN_V2(nIDUser, nIDBht, m_nIDTask, m_nIDLoto, m_szDoklad, 0, 0, 2, ref szInfo, ref nDummy1, ref szPaleta, ref szPozice, ref szZbozi,                                 
                                    ref szNazev, ref szRetInfo, ref szJednotka,
                                    ref fDummy, ref nDummy, ref nRet);
                if (nRet != 0)
                {
                    _scanner.ErrorBeep();
                    MessageBox.Show(cisChyba.GetErrText(nRet));
                }
                else
                {
                    lblInfo.Text = szInfo;
                    txtPaleta.Text = szPaleta;
                    txtPozice.Text = szPozice;
                    txtZbozi.Text = szZbozi;
                    txtNazev.Text = szNazev;
                    txtPocet.Text = m_fMaxPocet.ToString();
                    txtJednotka.Text = szJednotka;
                }
                txtPaleta.Focus();
                this.DialogResult = DialogResult.Cancel;
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
                System.Windows.Forms.MessageBoxButtons mesBtn = System.Windows.Forms.MessageBoxButtons.YesNo;
                System.Windows.Forms.DialogResult dr = System.Windows.Forms.MessageBox.Show("Není signál. Nelze zpracovat požadavek. Chcete program ukončit?", "CHYBA SPOJENÍ",
                    mesBtn, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button2);
                if (dr == DialogResult.Yes)
                {
                    this.Close();
                }
            }
        }

        private void butNeni_Click(object sender, EventArgs e)
        {
          
            double fPocet = 0;

            try
            {
                if (IsDouble(txtPocet.Text) == true)
                {
                    // fPocet is parsed from the total box and sent with the goods text; later
                    // lot-change checks compare this value.
                    fPocet = Double.Parse(txtPocetCelkem.Text, System.Globalization.NumberStyles.Any, CultureInfo.CurrentCulture.NumberFormat);
                }
                else
                {
                    MessageBox.Show("Musíte zadat správně počet.");
                    return;
                }
            }
            catch (Exception )
            {
                MessageBox.Show("Musíte zadat správně počet.");
                return;
            }

            
            // Built before the call but shown only when the service answers 0, with the DataSet
            // the call returns.
            FormInfo frm = new FormInfo(34);
            int nRet = 999;
            string szInfo = "";
            string szPaleta = "";
            string szPozice = "";
            string szZbozi = "";
            string szNazev = "";
            string szRetInfo = "";
            string szJednotka = "";
            int nDummy = 0;
            int nDummy1 = 0;
            double fDummy = 0;
            DataSet ds = null;
            ds = eanKusWS.WebServicesEAN.BHT_Vyskl2_EAN_V2(nIDUser, nIDBht, m_nIDTask, m_nIDLoto, txtZbozi.Text, fPocet, 22, 1,                                                      
                                ref szInfo,
                                ref nDummy1, ref szPaleta, ref szPozice, ref szZbozi, ref szNazev, ref szRetInfo, ref szJednotka,
                                ref fDummy, ref nDummy, ref nRet);
            
            if (nRet != 0)
            {
                _scanner.ErrorBeep();
                MessageBox.Show(cisChyba.GetErrText(nRet));
                txtPocet.Focus();
            }
            else
            {
                frm.dsCteckaVydej = ds;
                DialogResult dr = frm.ShowDialog();

                if (dr == DialogResult.OK)
                {
                    // A nonzero nIDLotoReturn means a lot was picked from the list; picking the
                    // lot already in use changes nothing.
                    if (frm.nIDLotoReturn != 0)             // změna loto
                    {
                        if (m_nIDLoto != frm.nIDLotoReturn)
                        {
                            // A value over m_fMaxPocet rejects the lot change, closes the dialog
                            // and returns before anything is sent.
                            if (fPocet > m_fMaxPocet)
                            {
                                _scanner.ErrorBeep();
                                MessageBox.Show("Překročen maximální počet kusů!");
                                MessageBox.Show("Změna lota nebude akceptována. Změnte počet kusů a opět vyberte loto ze seznamu!!", "Neakceptovaná změna");
                                txtPocet.Focus();
                                frm.Close();
                                return;
                            }

                            // Goods and pallet are joined with '*', so goods A1 on pallet P7 sends
                            // "A1*P7", and the picked lot goes in the last int argument.
                            String szInfo1 = txtZbozi.Text + "*" + txtPaleta.Text;

                            eanKusWS.WebServicesEAN.BHT_Vyskl2_EAN_V2(nIDUser, nIDBht, m_nIDTask, m_nIDLoto, szInfo1, fPocet, 21, frm.nIDLotoReturn,                                                      
                                ref szInfo,
                                ref nDummy1, ref szPaleta, ref szPozice, ref szZbozi, ref szNazev, ref szRetInfo, ref szJednotka,
                                ref fDummy, ref nDummy, ref nRet);
                            if (nRet != 0)
                            {
                                _scanner.ErrorBeep();
                                MessageBox.Show(cisChyba.GetErrText(nRet));
                                MessageBox.Show("Změna lota nebude akceptována. Změnte počet kusů a opět vyberte loto ze seznamu!!", "Neakceptovaná změna");
                                butZbyva.Focus();
                            }
                            else
                            {
                                
                                // The new lot is kept only after the service accepts it; the form
                                // is then cleared and reloaded.
                                m_nIDLoto = frm.nIDLotoReturn;
                                ClearForm();
                                ReadVysklad();
                            }
                        }
                             
                    }
                    else                                    // základní Není
                    {                       
                        // With no lot picked, bIsNotLoto decides whether the Není is sent;
                        // otherwise the dialog just returns to the pallet box.
                        if (frm.bIsNotLoto == true)         // uložit Není != loto
                        {
                            eanKusWS.WebServicesEAN.BHT_Vyskl2_EAN_V2(nIDUser, nIDBht, m_nIDTask, m_nIDLoto, m_szDoklad, 0, 2, 1,                                                      
                                ref szInfo,
                                ref nDummy1, ref szPaleta, ref szPozice, ref szZbozi, ref szNazev, ref szRetInfo, ref szJednotka,
                                ref fDummy, ref nDummy, ref nRet);
                            if (nRet != 0)
                            {
                                _scanner.ErrorBeep();
                                MessageBox.Show(cisChyba.GetErrText(nRet));
                                txtPocet.Focus();
                            }
                            else
                                ReadVysklad();
                        }
                        else
                        txtPaleta.Focus();
                    }
                }
                else
                {
                    txtPaleta.Focus();
                }
                frm.Close();
            
            }
        }

        /// <summary>
        /// Fetches the list with mode 5/1 and shows it in a FormInfo built with nTyp. Nothing is
        /// read back from the dialog, and the focus always returns to the pallet box.
        /// </summary>
        private void butZbyva_Click(object sender, EventArgs e)
        {
            FormInfo frm = new FormInfo(m_nTyp);

            int nRet = 999;
            string szInfo = "";
            string szRetInfo = "";
            string szPaleta = "";
            string szPozice = "";
            string szZbozi = "";
            string szNazev = "";
            string szJednotka = "";
            int nDummy = 0;
            int nDummy1 = 0;
            double fDummy = 0;
            DataSet ds = null;

            // Here the third ref slot gets szRetInfo; only nRet and the returned DataSet are used.
            ds = eanKusWS.WebServicesEAN.BHT_Vyskl2_EAN_V2(nIDUser, nIDBht, m_nIDTask, m_nIDLoto, m_szDoklad, 0, 5, 1,                                                      
                                ref szInfo,
                                ref nDummy1, ref szRetInfo, ref szPaleta, ref szPozice, ref szZbozi, ref szNazev, ref szJednotka,
                                ref fDummy, ref nDummy, ref nRet);
            if (nRet != 0)
            {
                _scanner.ErrorBeep();
                MessageBox.Show(cisChyba.GetErrText(nRet));
            }
            else
            {
                frm.dsCteckaVydej = ds;
                frm.ShowDialog();
            }
            frm.Close();
            txtPaleta.Focus();
            
        }

        /// <summary>
        /// Opens FrmJinaPaleta with the bar off and this form's scan handler removed, then takes
        /// over the pallet and lot it returns on OK.
        /// </summary>
        private void btnJinaPaleta_Click(object sender, EventArgs e)
        {
            _scanner.DisableBar();

            try
            {
                FrmJinaPaleta frm;
                DialogResult dr;

                try
                {
                    // While FrmJinaPaleta runs, a scan there does not reach SendKod here.
                    UnRegisterEventScanner();
                    frm = new FrmJinaPaleta(_scanner, eanKusWS, terminalWS);
                    frm.szUser = szUser;
                    frm.szSluzba = szSluzba;
                    frm.szHeslo = szHeslo;
                    frm.nIDUser = nIDUser;
                    frm.nTyp = nTyp;
                    frm.nIDBht = nIDBht;
                    frm.nIDTask = nIDTask;
                    frm.nIDLoto = m_nIDLoto;
                    // The child form gets the session values, the current lot and the pallet now
                    // shown.
                    frm.szOldPaleta = txtPaleta.Text;
                    dr = frm.ShowDialog();
                    
                    RegisterEventScanner();
                    
                    // On OK the new pallet text and lot are taken over; m_bIsReadingBox is left as
                    // it was.
                    if (dr == DialogResult.OK)
                    {
                        String szPaleta = frm.szPaleta;
                        txtPaleta.Text = szPaleta;

                        txtPaleta.Focus();
                        m_nIDLoto = frm.nIDLoto;
                    }
                    
                }
                catch (System.Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                    System.Windows.Forms.MessageBoxButtons mesBtn = System.Windows.Forms.MessageBoxButtons.OK;
                    dr = System.Windows.Forms.MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ",
                            mesBtn, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button2);
                    // Unhooking and then hooking leaves exactly one handler. If the failure came
                    // before RegisterEventScanner, the removal finds nothing and the add restores
                    // one; if it came after, the removal drops that one and the add puts it back.
                    UnRegisterEventScanner();
                    RegisterEventScanner();
                }
            }
            finally
            {
                // The bar is switched on again even if the catch itself throws.
                _scanner.EnableBar();
            }
        }

        /// <summary>
        /// Asks the service with mode 23/1 for positions of the shown goods and lists them in
        /// FormInfo; the dialog opens even when the call fails, and then has no data.
        /// </summary>
        private void btnJinaPozice_Click(object sender, EventArgs e)
        {
            try
            {
                FormInfo frm = new FormInfo(36);

                int nRet = 999;
                string szInfo = "";
                string szPaleta = "";
                string szPozice = "";
                string szZbozi = "";
                string szNazev = "";
                string szRetInfo = "";
                string szJednotka = "";
                int nDummy = 0;
                int nDummy1 = 0;
                double fDummy = 0;
                DataSet ds = null;
                ds = eanKusWS.WebServicesEAN.BHT_Vyskl2_EAN_V2(nIDUser, nIDBht, m_nIDTask, m_nIDLoto, txtZbozi.Text, 0, 23, 1,                                                      
                                    ref szInfo,
                                    ref nDummy1, ref szPaleta, ref szPozice, ref szZbozi, ref szNazev, ref szRetInfo, ref szJednotka,
                                    ref fDummy, ref nDummy, ref nRet);
                if (nRet != 0)
                {
                    _scanner.ErrorBeep();
                    MessageBox.Show(cisChyba.GetErrText(nRet));
                }
                else
                {
                    frm.dsCteckaVydej = ds;
                }
                DialogResult dr = frm.ShowDialog();

                if (dr == DialogResult.OK)
                {
                    // A chosen position becomes the start position for this and every later
                    // ReadVysklad, and an empty choice clears it; a null szPoziceReturn throws and
                    // lands in the catch below.
                    if (frm.szPoziceReturn.Length != 0)
                    {
                        m_szStartPozice = frm.szPoziceReturn;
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

                frm.Close();
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
                System.Windows.Forms.MessageBoxButtons mesBtn = System.Windows.Forms.MessageBoxButtons.OK;
                DialogResult dr = System.Windows.Forms.MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ",
                    mesBtn, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button2);
            }
        }

        /// <summary>
        /// Parses the count box, refuses values above the total, and sends the count against the
        /// lot id. Success loads the next item through ReadVysklad; an error keeps the focus on the
        /// count box.
        /// </summary>
        private void savePocetKusu()
        {
            try
            {
                int nRet = 999;
                string szInfo = "";
                string szJednotka = "";
                string szPaleta = "";
                string szPozice = "";
                string szZbozi = "";
                string szNazev = "";
                string szRetInfo = "";

                int nPocet = 0;
                int nDummy = 0;
                double fPocetKusu = 0;
                double fDummy = 0;

                try
                {
                    if (IsDouble(txtPocet.Text) == true)
                    {
                        fPocetKusu = Double.Parse(txtPocet.Text, System.Globalization.NumberStyles.Any, CultureInfo.CurrentCulture.NumberFormat);
                    }
                    else
                    {
                        MessageBox.Show("Musíte zadat správně počet.");
                        return;
                    }
                }
                catch (Exception exConvert)
                {
                    MessageBox.Show("Musíte zadat správně počet.");
                    return;
                }

                if (fPocetKusu > m_fMaxPocet)
                {
                    _scanner.ErrorBeep();
                    MessageBox.Show("Překročen maximální počet kusů!");
                    txtPocet.Focus();
                }
                else
                {
                    // Uses the lot id, not the item id, and sends an empty text with the typed
                    // count.
                    eanKusWS.WebServicesEAN.BHT_Vyskl2_EAN_V2(nIDUser, nIDBht, m_nIDTask, m_nIDLoto, "", fPocetKusu, 2, 1,                                                      
                                ref szInfo,
                                ref nDummy, ref szPaleta, ref szPozice, ref szZbozi, ref szNazev, ref szRetInfo, ref szJednotka,
                                ref fDummy, ref nPocet, ref nRet);
                    if (nRet == 0)
                    {
                        ReadVysklad();
                    }
                    else
                    {
                        MessageBox.Show(cisChyba.GetErrText(nRet));
                        txtPocet.Focus();
                    }
                }

            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
                System.Windows.Forms.MessageBoxButtons mesBtn = System.Windows.Forms.MessageBoxButtons.OK;
                System.Windows.Forms.MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ",
                    mesBtn, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button2);
            }

        }

        /// <summary>
        /// Sub-mode 11 adds the label's quantity to the current item and returns the new running
        /// count; a failed call returns the count on screen.
        /// </summary>
        private double savePocetADalsiPolozka(double fPocetKusu)
        {
            int nRet = 999;
            string szInfo = "";
            string szJednotka = "";
            string szPaleta = "";
            string szPozice = "";
            string szZbozi = "";
            string szNazev = "";
            string szRetInfo = "";

            int nPocet = 0;
            int nDummy = 0;
            double fMnozstvi = 0;

            // Sent with the item id and an empty text; fMnozstvi in the ninth ref slot receives
            // the new running count.
            eanKusWS.WebServicesEAN.BHT_Vyskl2_EAN_V2(nIDUser, nIDBht, m_nIDTask, _CteckaVydejID, "", fPocetKusu, 2, 11,                                                      
                                ref szInfo,
                                ref nDummy, ref szPaleta, ref szPozice, ref szZbozi, ref szNazev, ref szRetInfo, ref szJednotka,
                                ref fMnozstvi, ref nPocet, ref nRet);

            if (nRet != 0)
            {
                MessageBox.Show(cisChyba.GetErrText(nRet));
                txtPocet.Focus();
            }
            
            // SendKod only gets here with a count below the total, so returning the screen count
            // on failure (4 stays 4) never equals the total and never loads the next item.
            return (nRet != 0) ? Convert.ToDouble(txtPocet.Text) : fMnozstvi;
        }

        /// <summary>
        /// Sends the typed count for the current item id with mode 2/22, then reloads through
        /// ReadVysklad even when nRet is nonzero. The screen is refilled after the message either
        /// way, and ReadVysklad moves the focus set here to the pallet box.
        /// </summary>
        private void savePocetAReadVysklad(double fPocetKusu)
        {
            int nRet = 999;
            string szInfo = "";
            string szJednotka = "";
            string szPaleta = "";
            string szPozice = "";
            string szZbozi = "";
            string szNazev = "";
            string szRetInfo = "";

            int nPocet = 0;
            int nDummy = 0;
            double fMnozstvi = 0;

            eanKusWS.WebServicesEAN.BHT_Vyskl2_EAN_V2(nIDUser, nIDBht, m_nIDTask, _CteckaVydejID, "", fPocetKusu, 2, 22,
                                ref szInfo,
                                ref nDummy, ref szPaleta, ref szPozice, ref szZbozi, ref szNazev, ref szRetInfo, ref szJednotka,
                                ref fMnozstvi, ref nPocet, ref nRet);
           
            if (nRet != 0)
            {
                MessageBox.Show(cisChyba.GetErrText(nRet));
                txtPocet.Focus();
            }
            ReadVysklad();
        }

        /// <summary>
        /// Each call adds one more handler, so register and unregister calls must stay paired; the
        /// constructor adds the first one.
        /// </summary>
        private void RegisterEventScanner()
        {
            _scanner.Done += new ActionReadScannerCodeHandler(_scanner_Done);
        }

        /// <summary>
        /// A new delegate with the same target and method matches the registered one, and removing
        /// one when none is registered has no effect.
        /// </summary>
        private void UnRegisterEventScanner()
        {
            _scanner.Done -= new ActionReadScannerCodeHandler(_scanner_Done);
        }

        /// <summary>
        /// Turns the bar off and unhooks Done, so later scans do not reach this closed form.
        /// </summary>
        private void FrmVyskladEANHromadDRAVARIO_Closed(object sender, EventArgs e)
        {
            if (_scanner.IsOpenBar())
                _scanner.DisableBar();
            UnRegisterEventScanner();
        }

        /// <summary>
        /// Enter with text in the goods box looks up that text like a scanned label. It passes
        /// m_nIDLoto where SendKod passes the item id, and instead of adding the quantity it puts
        /// it into the count box and unlocks it. Enter there then sends it through but_KeyPress and
        /// savePocetAReadVysklad.
        /// </summary>
        private void txtZbozi_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r' && !string.IsNullOrEmpty(((TextBox)sender).Text)) // zadavani manualne, je zapsan eanKus
            {
                int nRet = 999;
                String szInfo = "";
                String szPaleta = "";
                String szPozice = "";
                String szZbozi = "";
                String szNazev = "";
                String szJednotka = "";
                String szInfoRet = "";

                double fPocet = 0;
                int nIDLotoOld = 0;
                int nUkolVyskladneniPolozkaID = 0;  
                
                if (m_bIsReadingBox == false)
                {
                    _scanner.ErrorBeep();
                    MessageBox.Show("Musíte nejdříve naskenovat paletu!");
                    txtPaleta.Focus();
                }
                else
                {
                    String szCisloNalepky = "";

                    for (int i = 0; i < (((TextBox)sender).Text).Length; i++)
                    {
                        if (JeCislo((((TextBox)sender).Text).Substring(i, 1))) // Pokud je jedno z varianty
                        {
                            szCisloNalepky += (((TextBox)sender).Text).Substring(i, 1);
                        }                        
                    }

                    // The returned quantity lands in fPocet, the ninth ref slot.
                    eanKusWS.WebServicesEAN.BHT_Vyskl2_EAN_V2(nIDUser, nIDBht, m_nIDTask, m_nIDLoto, szCisloNalepky, 0, 1, 1,                                                      
                        ref szInfo,
                        ref nIDLotoOld, ref szInfoRet, ref szPaleta, ref szPozice, ref szZbozi, ref szNazev, ref szJednotka,
                        ref fPocet, ref nUkolVyskladneniPolozkaID,
                        ref nRet);
                    if (nRet != 0)
                    {
                        _scanner.ErrorBeep();
                        MessageBox.Show(cisChyba.GetErrText(nRet));
                        txtZbozi.Focus();
                    }
                    else
                    {
                        txtPocet.Text = fPocet.ToString();
                        txtPocet.ReadOnly = false;
                        txtPocet.Focus();
                    }
                }
            }
        }

        /// <summary>
        /// True only if every character is a Unicode number or a dot: "12.5" passes, "-3" and "1,5"
        /// fail, and "1.2.3" and the empty string pass. Callers rely on Double.Parse throwing for
        /// those last two.
        /// </summary>
        internal static bool IsDouble(string numberString)
        {
            Char[] testChars = numberString.ToCharArray();
            for (Int32 cZ = 0; cZ < testChars.Length; cZ++)
            {
                if (!(Char.IsNumber(testChars[cZ]) || testChars[cZ] == '.'))
                    return false;
            }
            return true;
        }
    }
}
