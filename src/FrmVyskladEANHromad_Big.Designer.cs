using System;

namespace TalteFen
{
    public class FrmVyskladEANHromad_Big : System.Windows.Forms.Form
    {
        private string m_szDoklad;
        private double m_fMaxPocet;
        private Int32 m_nIDLoto;
        private string m_szHeslo;
        private string m_szUser;
        private Int32 m_nIDUser;
        private Int32 m_nIDBht;
        private Int32 m_nIDTask;
        private Int32 m_nTyp;
        private string m_szSluzba;
        private string m_szIPAdresa;
        private string m_szInfo;
        private Int32 _cteckaVydejId;
        private System.Data.DataSet _dsParametry;
        private DevTerminal.Library.CisChyba m_cisChyba;
        private bool m_bIsReadingBox = false;

        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button butUlozit;
        private System.Windows.Forms.Button butPrerusit;
        private System.Windows.Forms.TextBox txtPocet;
        public System.Data.DataSet m_dsCisSkoda;
        private System.Windows.Forms.TextBox txtPozice;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txtZbozi;
        public struCisSkoda[] dataStoreCisSkoda;
        private System.Windows.Forms.TextBox txtNazev;
        private System.Windows.Forms.TextBox txtJednotka;
        private System.Windows.Forms.Button butNeni;
        private string m_szEANZbozi;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.TextBox txtPaleta;
        private System.Windows.Forms.Button butZbyva;
        private System.Windows.Forms.Button btnJinaPaleta;
        private System.Windows.Forms.Button btnJinaPozice;
        private string m_szStartPozice = "";
        private DevTerminal.Library.ValidVersion m_ValidVersion;
        private CallWebServicesProject.TerminalWebService terminalWS;
        private CallWebServicesProject.EANKusWebService eanKusWS;
        private Scanner.InterfaceDevice.IScanner _scanner;
        private System.Globalization.CultureInfo m_cultureInfo;

        public FrmVyskladEANHromad_Big(Scanner.InterfaceDevice.IScanner scanner, CallWebServicesProject.EANKusWebService eanKusWebService, CallWebServicesProject.TerminalWebService terminalWebService)
        {
            _scanner = scanner;
            eanKusWS = eanKusWebService;
            terminalWS = terminalWebService;
            m_nIDTask = 0;
            m_szDoklad = "";
            m_cisChyba = new DevTerminal.Library.CisChyba();
            m_szEANZbozi = "";
            InitializeComponent();
            RegisterEventScanner();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.butUlozit = new System.Windows.Forms.Button();
            this.txtZbozi = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.butPrerusit = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.txtPocet = new System.Windows.Forms.TextBox();
            this.txtPaleta = new System.Windows.Forms.TextBox();
            this.lblInfo = new System.Windows.Forms.Label();
            this.txtPozice = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.txtNazev = new System.Windows.Forms.TextBox();
            this.txtJednotka = new System.Windows.Forms.TextBox();
            this.butNeni = new System.Windows.Forms.Button();
            this.butZbyva = new System.Windows.Forms.Button();
            this.btnJinaPaleta = new System.Windows.Forms.Button();
            this.btnJinaPozice = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // butUlozit
            // 
            this.butUlozit.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.butUlozit.Location = new System.Drawing.Point(225, 363);
            this.butUlozit.Name = "butUlozit";
            this.butUlozit.Size = new System.Drawing.Size(149, 44);
            this.butUlozit.TabIndex = 12;
            this.butUlozit.Text = "Ulož";
            this.butUlozit.Click += new System.EventHandler(this.butUlozit_Click);
            this.butUlozit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // txtZbozi
            // 
            this.txtZbozi.AcceptsTab = true;
            this.txtZbozi.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtZbozi.Location = new System.Drawing.Point(153, 192);
            this.txtZbozi.Name = "txtZbozi";
            this.txtZbozi.ReadOnly = true;
            this.txtZbozi.Size = new System.Drawing.Size(312, 31);
            this.txtZbozi.TabIndex = 10;
            this.txtZbozi.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtZbozi_KeyPress);
            // 
            // label6
            // 
            this.label6.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.label6.Location = new System.Drawing.Point(64, 192);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(62, 31);
            this.label6.Text = "Zboží";
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.label4.Location = new System.Drawing.Point(64, 266);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(74, 31);
            this.label4.Text = "Počet";
            // 
            // butPrerusit
            // 
            this.butPrerusit.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.butPrerusit.Location = new System.Drawing.Point(482, 363);
            this.butPrerusit.Name = "butPrerusit";
            this.butPrerusit.Size = new System.Drawing.Size(149, 44);
            this.butPrerusit.TabIndex = 15;
            this.butPrerusit.Text = "Přerušit";
            this.butPrerusit.Click += new System.EventHandler(this.butPrerusit_Click);
            this.butPrerusit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.label1.Location = new System.Drawing.Point(64, 155);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(62, 31);
            this.label1.Text = "Paleta";
            // 
            // txtPocet
            // 
            this.txtPocet.AcceptsTab = true;
            this.txtPocet.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtPocet.Location = new System.Drawing.Point(153, 266);
            this.txtPocet.Name = "txtPocet";
            this.txtPocet.Size = new System.Drawing.Size(312, 31);
            this.txtPocet.TabIndex = 11;
            this.txtPocet.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // txtPaleta
            // 
            this.txtPaleta.AcceptsTab = true;
            this.txtPaleta.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtPaleta.Location = new System.Drawing.Point(153, 155);
            this.txtPaleta.Name = "txtPaleta";
            this.txtPaleta.ReadOnly = true;
            this.txtPaleta.Size = new System.Drawing.Size(312, 31);
            this.txtPaleta.TabIndex = 8;
            this.txtPaleta.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPaleta_KeyPress);
            // 
            // lblInfo
            // 
            this.lblInfo.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.lblInfo.Location = new System.Drawing.Point(0, 0);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(635, 105);
            // 
            // txtPozice
            // 
            this.txtPozice.AcceptsTab = true;
            this.txtPozice.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtPozice.Location = new System.Drawing.Point(153, 118);
            this.txtPozice.Name = "txtPozice";
            this.txtPozice.ReadOnly = true;
            this.txtPozice.Size = new System.Drawing.Size(312, 31);
            this.txtPozice.TabIndex = 7;
            // 
            // label8
            // 
            this.label8.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.label8.Location = new System.Drawing.Point(64, 118);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(74, 31);
            this.label8.Text = "Pozice";
            // 
            // txtNazev
            // 
            this.txtNazev.AcceptsTab = true;
            this.txtNazev.Enabled = false;
            this.txtNazev.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtNazev.Location = new System.Drawing.Point(153, 229);
            this.txtNazev.Name = "txtNazev";
            this.txtNazev.ReadOnly = true;
            this.txtNazev.Size = new System.Drawing.Size(312, 31);
            this.txtNazev.TabIndex = 9;
            // 
            // txtJednotka
            // 
            this.txtJednotka.Enabled = false;
            this.txtJednotka.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtJednotka.Location = new System.Drawing.Point(471, 266);
            this.txtJednotka.Name = "txtJednotka";
            this.txtJednotka.ReadOnly = true;
            this.txtJednotka.Size = new System.Drawing.Size(60, 31);
            this.txtJednotka.TabIndex = 16;
            // 
            // butNeni
            // 
            this.butNeni.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.butNeni.Location = new System.Drawing.Point(482, 313);
            this.butNeni.Name = "butNeni";
            this.butNeni.Size = new System.Drawing.Size(149, 44);
            this.butNeni.TabIndex = 14;
            this.butNeni.Text = "Není";
            this.butNeni.Click += new System.EventHandler(this.butNeni_Click);
            this.butNeni.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // butZbyva
            // 
            this.butZbyva.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.butZbyva.Location = new System.Drawing.Point(7, 363);
            this.butZbyva.Name = "butZbyva";
            this.butZbyva.Size = new System.Drawing.Size(149, 44);
            this.butZbyva.TabIndex = 13;
            this.butZbyva.Text = "Seznam";
            this.butZbyva.Click += new System.EventHandler(this.butZbyva_Click);
            this.butZbyva.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // btnJinaPaleta
            // 
            this.btnJinaPaleta.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.btnJinaPaleta.Location = new System.Drawing.Point(7, 313);
            this.btnJinaPaleta.Name = "btnJinaPaleta";
            this.btnJinaPaleta.Size = new System.Drawing.Size(149, 44);
            this.btnJinaPaleta.TabIndex = 1;
            this.btnJinaPaleta.Text = "Jiná paleta";
            this.btnJinaPaleta.Click += new System.EventHandler(this.btnJinaPaleta_Click);
            // 
            // btnJinaPozice
            // 
            this.btnJinaPozice.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.btnJinaPozice.Location = new System.Drawing.Point(482, 118);
            this.btnJinaPozice.Name = "btnJinaPozice";
            this.btnJinaPozice.Size = new System.Drawing.Size(149, 31);
            this.btnJinaPozice.TabIndex = 0;
            this.btnJinaPozice.Text = "Jiná pozice";
            this.btnJinaPozice.Click += new System.EventHandler(this.btnJinaPozice_Click);
            // 
            // FrmVyskladEANHromad_Big
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(638, 425);
            this.ControlBox = false;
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
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "FrmVyskladEANHromad_Big";
            this.Text = "Vyskladnění";
            this.Load += new System.EventHandler(this.FrmVyskladKos_Load);
            this.Closed += new System.EventHandler(this.FrmVyskladEANHromad_Big_Closed);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frm_KeyPress);
            this.ResumeLayout(false);
        }
        private void but_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            char cText = e.KeyChar;

            if (cText == (char)8)//BACK SPACE
                return;

            if (cText == (char)13 && sender.GetType() == typeof(System.Windows.Forms.Button))
            {
                System.Windows.Forms.Button button = (System.Windows.Forms.Button)sender;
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
                if (cText == (char)13)// ENTER
                {
                    System.Windows.Forms.TextBox box = (System.Windows.Forms.TextBox)sender;
                    if (box == txtPozice)
                    {
                        e.Handled = true;
                        txtPaleta.Focus();
                    }
                    if (box == txtPaleta)
                    {
                        e.Handled = true;
                        txtZbozi.Focus();
                    }
                    else if (box == txtZbozi)
                    {
                        e.Handled = true;
                        txtPocet.Focus();
                    }
                    else if (box == txtPocet)
                    {
                        if (!char.IsDigit(e.KeyChar))
                        {
                            if (txtPocet.ReadOnly)
                            {
                                txtPocet.Focus();

                            }
                            else
                            {
                                double dPocet = 0;
                                try
                                {
                                    if (IsDouble(txtPocet.Text))
                                    {
                                        dPocet = double.Parse(txtPocet.Text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture.NumberFormat);
                                    }
                                    else
                                    {
                                        System.Windows.Forms.MessageBox.Show("Musíte zadat správně počet.");
                                        return;
                                    }
                                }
                                catch (Exception)
                                {
                                    System.Windows.Forms.MessageBox.Show("Musíte zadat správně počet.");
                                    return;
                                }

                                if (dPocet > m_fMaxPocet)
                                {
                                    _scanner.ErrorBeep();
                                    System.Windows.Forms.MessageBox.Show("Překročen maximální počet kusů!");
                                    txtPocet.Focus();
                                }
                                else
                                {
                                    e.Handled = true;
                                    savePocetKusu();
                                }
                            }
                        }

                    }
                }
                else if ((System.Windows.Forms.TextBox)sender == txtPocet)
                {
                    if (!char.IsDigit(e.KeyChar) && e.KeyChar != '.')
                    {
                        e.Handled = true;
                    }
                }
                return;
            }

            SetKey(cText, e);
        }

        public void SetKey(char cText, System.Windows.Forms.KeyPressEventArgs e)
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

        private void frm_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            char cText = e.KeyChar;
            if (cText == (char)13)// ENTER
            {
                System.Windows.Forms.TextBox box = sender as System.Windows.Forms.TextBox;
                if (box == txtZbozi)
                {
                    e.Handled = true;
                    SendKod(txtZbozi.Text);
                }
            }           
            SetKey(cText, e);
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
        public DevTerminal.Library.CisChyba cisChyba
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

        public System.Globalization.CultureInfo CultureInfo
        {
            get { return m_cultureInfo; }
            set { m_cultureInfo = value; }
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

        private void FrmVyskladKos_Load(object sender, System.EventArgs e)
        {
            NastavVelikostFormulare();
            m_nIDLoto = 0;
            m_szEANZbozi = "";
            if (!_scanner.IsOpenBar()) _scanner.EnableBar();
            txtPocet.ReadOnly = true;
            ReadVysklad();
        }

        private void NastavVelikostFormulare()
        {
            NERO.WindowsCE.Interop.FullScreen.StartFullScreen(this);
            System.Drawing.Size sAdjust = new System.Drawing.Size(Size.Width, this.Size.Height - 20);
            this.Size = sAdjust;
        }

        private void ReadVysklad()
        {
            Int32 nChyba;
            string szInfo, szPaleta, szPozice, szZbozi, szNazev, szPoziceSrc, szJednotka;
            Int32 nCheckIdVydej;
            try
            {
                txtPocet.ReadOnly = true;
                m_bIsReadingBox = false;
                nChyba = 999;
                szInfo = "";
                szPaleta = "";
                szPozice = "";
                szZbozi = "";
                szNazev = "";
                szPoziceSrc = "";
                szJednotka = "";
                nCheckIdVydej = 0;
                eanKusWS.WebServicesEAN.BHT_Vyskl2_EAN_V2(nIDUser, nIDBht, m_nIDTask, 0, m_szStartPozice, 0, 3, 1, ref szInfo, ref m_nIDLoto, ref szPaleta, ref szPozice, ref szZbozi, ref szNazev, ref szPoziceSrc, ref szJednotka, ref m_fMaxPocet, ref nCheckIdVydej, ref nChyba);
                if (nChyba != 0)
                {
                    if (nChyba == 48)
                    {
                        _scanner.ErrorBeep();
                        System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(nChyba));
                        ClearForm();
                        this.DialogResult = System.Windows.Forms.DialogResult.OK;
                    }
                    else if (nChyba == 105)
                    {
                        System.Windows.Forms.MessageBoxButtons buttons = System.Windows.Forms.MessageBoxButtons.YesNo;
                        if (System.Windows.Forms.MessageBox.Show("Chcete převzít poslední položku pro vyskladnění?", "Uložit", buttons,
                            System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Yes)
                        {
                            eanKusWS.WebServicesEAN.BHT_Vyskl2_EAN_V2(nIDUser, nIDBht, m_nIDTask, 0, m_szStartPozice, 0, 24, 1, ref szInfo, ref m_nIDLoto, ref szPaleta, ref szPozice, ref szZbozi, ref szNazev, ref szPoziceSrc, ref szJednotka, ref m_fMaxPocet, ref nCheckIdVydej, ref nChyba);
                            if (nChyba != 0)
                            {
                                _scanner.ErrorBeep();
                                System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(nChyba));
                                ClearForm();
                            }
                            else
                            {
                                ReadVysklad();
                            }
                        }
                        else
                        {
                            ClearForm();
                            this.DialogResult = System.Windows.Forms.DialogResult.OK;
                        }
                    }
                    else
                    {
                        _scanner.ErrorBeep();
                        System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(nChyba));
                        ClearForm();
                        _cteckaVydejId = 0;
                    }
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
                    _cteckaVydejId = nCheckIdVydej;
                }
                txtPaleta.Focus();
            }
            catch (Exception er)
            {
                System.Windows.Forms.MessageBox.Show(er.Message);
                System.Windows.Forms.MessageBoxButtons buttons = System.Windows.Forms.MessageBoxButtons.OK;

                System.Windows.Forms.DialogResult dr =
                  System.Windows.Forms.MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ",
                  buttons, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button2);
            }
        }

        void _scanner_Done(object sender, Scanner.InterfaceDevice.ActionReadScannerCodeEventArgs e)
        {
            try
            {
                _scanner.DisableBar();
                SendKod(e.ScannerCode);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Zachycena chyba: " + ex.Message, "!!! Chyba !!!");
            }
            finally
            {
                _scanner.EnableBar();
            }
        }

        private void SendKod(string kod)
        {
            Int32 chyba = 999;
            string szInfo = "";
            string szPaleta = "";
            string szPozice = "";
            string szZbozi = "";
            string szNazev = "";
            string szJednotka = "";
            string szJednotka2 = "";
            Int32 nCheckIdVydej = 0;
            double dAlfa = 0;
            Int32 idLoto = 0;

            if(txtPaleta.Focused)
            {
                if (txtPaleta.Text == kod)
                {
                    this.m_bIsReadingBox = true;
                    txtZbozi.Focus();
                }
                else
                {
                    _scanner.ErrorBeep();
                    this.Refresh();
                    System.Windows.Forms.MessageBox.Show("Špatné číslo palety!");
                    txtPaleta.Focus();
                }
            }
            else if (txtZbozi.Focused)
            {
                if (!m_bIsReadingBox)
                {
                    _scanner.ErrorBeep();
                    System.Windows.Forms.MessageBox.Show("Musíte nejdříve naskenovat paletu!");
                    txtPaleta.Focus();
                }
                else
                {
                    string kodZbozi = "";
                    var input = kod;
                    for (int x = 0; x < input.Length; x++)
                    {
                        if (JeCislo(input.Substring(x, 1)))
                            kodZbozi = kodZbozi + input.Substring(x, 1);
                    }

                    _dsParametry = eanKusWS.WebServicesEAN.BHT_Vyskl2_EAN_V2(nIDUser, nIDBht, m_nIDTask, _cteckaVydejId, kodZbozi, 0, 1, 1, ref szInfo, ref idLoto, ref szPaleta, ref szPozice, ref szZbozi, ref szNazev, ref szJednotka, ref szJednotka2, ref dAlfa, ref nCheckIdVydej, ref chyba);
                    if (chyba != 0)
                    {
                        _scanner.ErrorBeep();
                        System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(chyba));
                        txtZbozi.Focus();
                    }
                    else if (_dsParametry != null && _dsParametry.Tables.Count > 0 && _dsParametry.Tables[0].Rows.Count > 0)
                    {
                        UnRegisterEventScanner();
                        FrmParametrDataSet_Big f = new FrmParametrDataSet_Big(_scanner, eanKusWS, null);
                        f.nIDUser = this.nIDUser;
                        f.nTyp = nTyp;
                        f.nIDBht = nIDBht;
                        f.nIDTask = this.m_nIDTask;
                        f.ParametrDataset = this._dsParametry;
                        f.IDCteckaPrijemKont = this._cteckaVydejId;
                        f.TypCallFrom = 2;
                        f.IDLotoForVysklad = idLoto;
                        System.Windows.Forms.DialogResult ret = f.ShowDialog();
                        if (ret == System.Windows.Forms.DialogResult.OK)
                        {
                                txtPocet.ReadOnly = false;
                                txtPocet.Focus();
                                txtPocet.SelectAll();
                        }
                        else
                        {
                            ReadVysklad();
                        }
                        RegisterEventScanner();
                    }
                    else
                    {
                        txtPocet.ReadOnly = false;
                        txtPocet.Focus();
                    }

                }
            }
        }

        private void butUlozit_Click(object sender, System.EventArgs e)
        {
            Int32 chyba = 999;
            string szInfo = "";
            string szPaleta = "";
            string szPozice = "";
            string szZbozi = "";
            string szNazev = "";
            string szJednotka = "";
            string szPoziceSrc = "";
            Int32 nCheckIdVydej = 0;
            Int32 id = 0;

            double dAlfa = 0;

            System.Windows.Forms.MessageBoxButtons buttons = System.Windows.Forms.MessageBoxButtons.YesNo;
            if (
                 System.Windows.Forms.MessageBox.Show("Opravdu uložit data?",
                "Uložit", buttons, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button2) ==
                System.Windows.Forms.DialogResult.Yes)
            {
                try
                {
                    eanKusWS.WebServicesEAN.BHT_Vyskl2_EAN_V2(nIDUser, nIDBht, m_nIDTask, m_nIDLoto, m_szDoklad, 0, 0, 3, ref szInfo, ref id, ref szPaleta, ref szPozice, ref szZbozi, ref szNazev, ref szPoziceSrc, ref szJednotka, ref dAlfa, ref nCheckIdVydej, ref chyba);
                }
                catch (Exception er)
                {
                    System.Windows.Forms.MessageBox.Show(er.Message);
                    System.Windows.Forms.MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ",
                      System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button2);
                    txtPocet.Focus();
                    return;
                }

                if (chyba != 0)
                {
                    _scanner.ErrorBeep();
                    System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(chyba));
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
                    this.DialogResult = System.Windows.Forms.DialogResult.OK;
                }
            }
            else
                txtZbozi.Focus();

        }

        private void butPrerusit_Click(object sender, System.EventArgs e)
        {
            try
            {
                Int32 nChyba = 999;
                string szInfo = "";
                string szPaleta = "";
                string szPozice = "";
                string szZbozi = "";
                string szNazev = "";
                string szJednotka = "";
                string szPoziceSrc = "";
                Int32 nCheckIdVydej = 0;
                Int32 id = 0;

                double dAlfa = 0;

                eanKusWS.WebServicesEAN.BHT_Vyskl2_EAN_V2(nIDUser, nIDBht, m_nIDTask, m_nIDLoto, m_szDoklad, 0, 0, 2, ref szInfo, ref id, ref szPaleta, ref szPozice, ref szZbozi, ref szNazev, ref szPoziceSrc, ref szJednotka, ref dAlfa, ref nCheckIdVydej, ref nChyba);
                if (nChyba != 0)
                {
                    _scanner.ErrorBeep();
                    System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(nChyba));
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
                this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            }
            catch (Exception er)
            {
                System.Windows.Forms.MessageBox.Show(er.Message);
                System.Windows.Forms.MessageBoxButtons buttons = System.Windows.Forms.MessageBoxButtons.YesNo;

                System.Windows.Forms.DialogResult dr =
                  System.Windows.Forms.MessageBox.Show("Není signál. Nelze zpracovat požadavek. Chcete program ukončit?", "CHYBA SPOJENÍ",
                  buttons, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button2);
                if (dr == System.Windows.Forms.DialogResult.Yes)
                {
                    Close();
                }
            }
        }

        private void butNeni_Click(object sender, System.EventArgs e)
        {
            double dPocet = 0;
            try
            {
                if (IsDouble(txtPocet.Text))
                {
                    dPocet = double.Parse(txtPocet.Text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture.NumberFormat);
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Musíte zadat správně počet.");
                    return;
                }
            }
            catch (Exception)
            {
                System.Windows.Forms.MessageBox.Show("Musíte zadat správně počet.");
                return;
            }

            FormInfo_Big f = new FormInfo_Big(34);

            Int32 chyba = 999;
            string szInfo = "";
            string szPaleta = "";
            string szPozice = "";
            string szZbozi = "";
            string szNazev = "";
            string szJednotka = "";
            string szJednotka2 = "";
            Int32 nCheckIdVydej = 0;
            double alfa = 0;
            Int32 idLoto = 0;
            System.Data.DataSet ds = null;

            ds = eanKusWS.WebServicesEAN.BHT_Vyskl2_EAN_V2(nIDUser, nIDBht, m_nIDTask, m_nIDLoto, txtZbozi.Text, dPocet, 22, 1, ref szInfo, ref idLoto, ref szPaleta, ref szPozice, ref szZbozi, ref szNazev, ref szJednotka, ref szJednotka2, ref alfa, ref nCheckIdVydej, ref chyba);
            if (chyba != 0)
            {
                _scanner.ErrorBeep();
                System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(chyba));
                txtPocet.Focus();
            }
            else
            {
                f.dsCteckaVydej = ds;
            }

            System.Windows.Forms.DialogResult ret;
            ret = f.ShowDialog();
            if (ret == System.Windows.Forms.DialogResult.OK)
            {
                if (f.nIDLotoReturn != 0)
                {
                    if (m_nIDLoto != f.nIDLotoReturn)
                    {
                        if (dPocet > m_fMaxPocet)
                        {
                            _scanner.ErrorBeep();
                            System.Windows.Forms.MessageBox.Show("Překročen maximální počet kusů!");
                            System.Windows.Forms.MessageBox.Show("Změna lota nebude akceptována. Změnte počet kusů a opět vyberte loto ze seznamu!!", "Neakceptovaná změna");
                            txtPocet.Focus();
                            f.Close();
                            return;
                        }
                        string kodLoto = txtZbozi.Text + "*" + txtPaleta.Text;
                        eanKusWS.WebServicesEAN.BHT_Vyskl2_EAN_V2(nIDUser, nIDBht, m_nIDTask, m_nIDLoto, kodLoto, dPocet, 21, f.nIDLotoReturn, ref szInfo, ref idLoto, ref szPaleta, ref szPozice, ref szZbozi, ref szNazev, ref szJednotka, ref szJednotka2, ref alfa, ref nCheckIdVydej, ref chyba);
                        if (chyba != 0)
                        {
                            _scanner.ErrorBeep();
                            System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(chyba));
                            System.Windows.Forms.MessageBox.Show("Změna lota nebude akceptována. Změnte počet kusů a opět vyberte loto ze seznamu!!", "Neakceptovaná změna");
                            butZbyva.Focus();
                        }
                        else
                        {
                            m_nIDLoto = f.nIDLotoReturn;
                            ClearForm();
                            ReadVysklad();
                        }
                    }
                }
                else
                {
                    if (f.bIsNotLoto)
                    {
                        eanKusWS.WebServicesEAN.BHT_Vyskl2_EAN_V2(nIDUser, nIDBht, m_nIDTask, m_nIDLoto, m_szDoklad, 0, 2, 1, ref szInfo, ref idLoto, ref szPaleta, ref szPozice, ref szZbozi, ref szNazev, ref szJednotka, ref szJednotka2, ref alfa, ref nCheckIdVydej, ref chyba);
                        if (chyba != 0)
                        {
                            _scanner.ErrorBeep();
                            System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(chyba));
                            txtPocet.Focus();
                        }
                        else
                        {
                            ReadVysklad();
                        }
                    }
                    else
                        txtPaleta.Focus();
                }
            }
            else
            {
                txtPaleta.Focus();
            }
            f.Close();
        }

        private void butZbyva_Click(object sender, System.EventArgs e)
        {
            FormInfo_Big f = new FormInfo_Big(nTyp);

            Int32 chyba = 999;
            string szInfo = "";
            string szPaleta = "";
            string szPozice = "";
            string szZbozi = "";
            string szNazev = "";
            string szJednotka = "";
            string szJednotka2 = "";
            Int32 nCheckIdVydej = 0;
            double alfa = 0;
            Int32 idLoto = 0;
            System.Data.DataSet ds = null;

            ds = eanKusWS.WebServicesEAN.BHT_Vyskl2_EAN_V2(nIDUser, nIDBht, m_nIDTask, m_nIDLoto, m_szDoklad, 0, 5, 1, ref szInfo, ref idLoto, ref szPaleta, ref szPozice, ref szZbozi, ref szNazev, ref szJednotka, ref szJednotka2, ref alfa, ref nCheckIdVydej, ref chyba);
            if (chyba != 0)
            {
                _scanner.ErrorBeep();
                System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(chyba));
            }
            else
            {
                f.dsCteckaVydej = ds;
                System.Windows.Forms.DialogResult ret;
                ret = f.ShowDialog();
            }
            f.Close();
            txtPaleta.Focus();
        }

        public static bool JeCislo(string szRetezec)
        {
            System.Text.RegularExpressions.Regex oRegex = new System.Text.RegularExpressions.Regex(@"[a-zA-Z_0-9\\+\-\ \.\/\%\(\)\,]");
            return oRegex.IsMatch(szRetezec);
        }

        private void btnJinaPaleta_Click(object sender, EventArgs e)
        {
            _scanner.DisableBar();
            try
            {
                FrmJinaPaleta_Big f;
                System.Windows.Forms.DialogResult ret;
                try
                {
                    UnRegisterEventScanner();
                    f = new FrmJinaPaleta_Big(_scanner, eanKusWS, terminalWS);
                    f.szUser = szUser;
                    f.szSluzba = szSluzba;
                    f.szHeslo = szHeslo;
                    f.nIDUser = nIDUser;
                    f.nTyp = nTyp;
                    f.nIDBht = nIDBht;
                    f.nIDTask = this.nIDTask;
                    f.nIDLoto = this.m_nIDLoto;
                    f.szOldPaleta = txtPaleta.Text;
                    ret = f.ShowDialog();
                    RegisterEventScanner();
                    if (ret == System.Windows.Forms.DialogResult.OK)
                    {
                        string paleta = f.szPaleta;
                        txtPaleta.Text = paleta;
                        txtPaleta.Focus();
                        m_nIDLoto = f.nIDLoto;
                    }
                }
                catch (Exception er)
                {
                    UnRegisterEventScanner();
                    RegisterEventScanner();
                    System.Windows.Forms.MessageBox.Show(er.Message);
                    System.Windows.Forms.MessageBoxButtons buttons = System.Windows.Forms.MessageBoxButtons.OK;
                    ret = System.Windows.Forms.MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ",
                      buttons, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button2);
                }
            }
            finally
            {
                _scanner.EnableBar();
            }
        }

        private void savePocetKusu()
        {
            try
            {
                Int32 chyba = 999;
                string szInfo = "";
                string szPaleta = "";
                string szPozice = "";
                string szZbozi = "";
                string szNazev = "";
                string szJednotka = "";
                string szJednotka2 = "";
                Int32 nCheckIdVydej = 0;
                Int32 idLoto = 0;
                double dAlfa = 0;
                double dPocet = 0;
                try
                {
                    if (IsDouble(txtPocet.Text))
                    {
                        dPocet = double.Parse(txtPocet.Text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture.NumberFormat);
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("Musíte zadat správně počet.");
                        return;
                    }
                }
                catch (Exception)
                {
                    System.Windows.Forms.MessageBox.Show("Musíte zadat správně počet.");
                    return;
                }

                //Kontrola zmeny poctu kusu
                if (dPocet > m_fMaxPocet)
                {
                    _scanner.ErrorBeep();
                    System.Windows.Forms.MessageBox.Show("Překročen maximální počet kusů!");
                    txtPocet.Focus();
                }
                else
                {
                    eanKusWS.WebServicesEAN.BHT_Vyskl2_EAN_V2(nIDUser, nIDBht, m_nIDTask, m_nIDLoto, "", dPocet, 2, 1, ref szInfo, ref idLoto, ref szPaleta, ref szPozice, ref szZbozi, ref szNazev, ref szJednotka, ref szJednotka2, ref dAlfa, ref nCheckIdVydej, ref chyba);
                    if (chyba == 0)
                    {
                        ReadVysklad();
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(chyba));
                        txtPocet.Focus();
                    }
                }
            }
            catch (Exception er)
            {
                System.Windows.Forms.MessageBox.Show(er.Message);
                System.Windows.Forms.MessageBoxButtons buttons = System.Windows.Forms.MessageBoxButtons.OK;
                System.Windows.Forms.DialogResult dr =
                  System.Windows.Forms.MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ",
                  buttons, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button2);
            }
        }

        private void btnJinaPozice_Click(object sender, System.EventArgs e)
        {
            try
            {
                FormInfo_Big f = new FormInfo_Big(36);

                Int32 chyba = 999;
                string szInfo = "";
                string szPaleta = "";
                string szPozice = "";
                string szZbozi = "";
                string szNazev = "";
                string szJednotka = "";
                string szJednotka2 = "";
                Int32 nCheckIdVydej = 0;
                double alfa = 0;
                Int32 idLoto = 0;
                System.Data.DataSet ds = null;

                ds = eanKusWS.WebServicesEAN.BHT_Vyskl2_EAN_V2(nIDUser, nIDBht, m_nIDTask, m_nIDLoto, txtZbozi.Text, 0, 23, 1, ref szInfo, ref idLoto, ref szPaleta, ref szPozice, ref szZbozi, ref szNazev, ref szJednotka, ref szJednotka2, ref alfa, ref nCheckIdVydej, ref chyba);
                if (chyba != 0)
                {
                    _scanner.ErrorBeep();
                    System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(chyba));
                }
                else
                {
                    f.dsCteckaVydej = ds;
                }
                System.Windows.Forms.DialogResult ret = f.ShowDialog();
                if (ret == System.Windows.Forms.DialogResult.OK)
                {
                    if (f.szPoziceReturn.Length != 0)
                    {
                        m_szStartPozice = f.szPoziceReturn;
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
                f.Close();
            }
            catch (Exception er)
            {
                System.Windows.Forms.MessageBox.Show(er.Message);
                System.Windows.Forms.MessageBoxButtons buttons = System.Windows.Forms.MessageBoxButtons.OK;
                System.Windows.Forms.DialogResult dr =
                  System.Windows.Forms.MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ",
                  buttons, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button2);
            }
        }

        private void RegisterEventScanner()
        {
            _scanner.Done += new Scanner.InterfaceDevice.ActionReadScannerCodeHandler(_scanner_Done);
        }

        private void UnRegisterEventScanner()
        {
            _scanner.Done -= new Scanner.InterfaceDevice.ActionReadScannerCodeHandler(_scanner_Done);
        }

        private void FrmVyskladEANHromad_Closed(object sender, EventArgs e)
        {
        }

        private void txtZbozi_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)13 && !string.IsNullOrEmpty(((System.Windows.Forms.TextBox)sender).Text))
            {      
                if (!m_bIsReadingBox)
                {
                    _scanner.ErrorBeep();
                    System.Windows.Forms.MessageBox.Show("Musíte nejdříve naskenovat paletu!");
                    txtPaleta.Focus();
                }
                else
                {
                    Int32 chyba = 999;
                    string szInfo = "";
                    string szPaleta = "";
                    string szPozice = "";
                    string szZbozi = "";
                    string szNazev = "";
                    string szJednotka = "";
                    string szJednotka2 = "";
                    Int32 nCheckIdVydej = 0;
                    double dAlfa = 0;
                    Int32 idLoto = 0;

                    string kodZbozi = "";
                    var input = ((System.Windows.Forms.TextBox)sender).Text;
                    for (int x = 0; x < input.Length; x++)
                    {
                        if (JeCislo(input.Substring(x, 1)))
                            kodZbozi = kodZbozi + input.Substring(x, 1);
                    }

                    try
                    {
                        _dsParametry = eanKusWS.WebServicesEAN.BHT_Vyskl2_EAN_V2(nIDUser, nIDBht, m_nIDTask, _cteckaVydejId, kodZbozi, 0, 1, 1, ref szInfo, ref idLoto, ref szPaleta, ref szPozice, ref szZbozi, ref szNazev, ref szJednotka, ref szJednotka2, ref dAlfa, ref nCheckIdVydej, ref chyba);
                    }
                    catch (Exception er)
                    {
                        System.Windows.Forms.MessageBox.Show(er.Message);
                        System.Windows.Forms.MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ",
                          System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button2);
                        txtZbozi.Focus();
                        return;
                    }
                    if (chyba != 0)
                    {
                        _scanner.ErrorBeep();
                        System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(chyba));
                        txtZbozi.Focus();
                    }
                    else if (_dsParametry != null && _dsParametry.Tables.Count > 0 && _dsParametry.Tables[0].Rows.Count > 0)
                    {
                        UnRegisterEventScanner();
                        FrmParametrDataSet_Big f = new FrmParametrDataSet_Big(_scanner, eanKusWS, null);
                        f.nIDUser = this.nIDUser;
                        f.nTyp = nTyp;
                        f.nIDBht = nIDBht;
                        f.nIDTask = this.m_nIDTask;
                        f.ParametrDataset = this._dsParametry;
                        f.IDCteckaPrijemKont = this._cteckaVydejId;
                        f.TypCallFrom = 2;
                        f.IDLotoForVysklad = idLoto;
                        System.Windows.Forms.DialogResult ret = f.ShowDialog();
                        if (ret == System.Windows.Forms.DialogResult.OK)
                        {
                            txtPocet.ReadOnly = false;
                            txtPocet.Focus();
                            txtPocet.SelectAll();
                        }
                        else
                        {
                            ReadVysklad();
                        }
                        RegisterEventScanner();
                    }
                    else
                    {
                        txtPocet.ReadOnly = false;
                        txtPocet.Focus();
                    }

                }

            }
        }

        internal static bool IsDouble(string numberString)
        {
            var data = numberString.ToCharArray();
            for (int i = 0; i < data.Length; i++)
            {
                if (!Char.IsNumber(data[i]) && data[i] != '.')
                    return false;
            }
            return true;
        }

        private void FrmVyskladEANHromad_Big_Closed(object sender, EventArgs e)
        {
            if (_scanner.IsOpenBar()) _scanner.DisableBar();
            UnRegisterEventScanner();
        }

        private void txtPaleta_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)13 && !string.IsNullOrEmpty(((System.Windows.Forms.TextBox)sender).Text))
            {
                this.m_bIsReadingBox = true;
                txtZbozi.Focus();                
            }                
        }
    }
}
