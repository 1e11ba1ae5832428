/*
 * Looks up goods, storage positions or pallets on a handheld terminal from a scanned or typed code
 * and lists what a web service returns. The caller sets the connection and user properties; Load
 * then points both service clients at them, runs a version check, switches to goods-barcode mode
 * and enables the reader. Each mode button stores a lookup type in m_lTypScanu and rebuilds the
 * list columns. SendKod sends the filtered code with that type to the EAN service, and ReadZbozi
 * fills the list from the first returned table. Codes arrive from the scanner's Done event or from
 * Enter in the code box.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Text.RegularExpressions;
using System.Reflection;
using System.Runtime.Remoting;
using System.Globalization;
using CallWebServicesProject;
using DevTerminal.Library;

namespace TalteFen
{
    public class FrmTestSklZbozi : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label lblZbozi;
        private System.Windows.Forms.TextBox txtEanZbozi;
        private System.Windows.Forms.ListView lstZbozi;
        private System.Windows.Forms.ColumnHeader NazevZb;
        private System.Windows.Forms.ColumnHeader Firma;
        private System.Windows.Forms.ColumnHeader CisloZb;
        private System.Windows.Forms.Button btnKonec;
        private System.Windows.Forms.Button btnPozice;
        private System.Windows.Forms.Button btnEAN;

        /// <summary>
        /// Both clients get the same IP address and service name in Load and are unusable before
        /// InitializeWebService runs there.
        /// </summary>
        private TerminalWebService terminalWS = new TerminalWebService();
        private EANKusWebService eanKusWS = new EANKusWebService();
        private string m_szHeslo;
        private string m_szUser;
        private int m_nIDUser;
        private int m_nIDBht;
        private int m_nIDTask;
        private int m_nTyp;
        private string m_szSluzba;
        private string m_szIPAdresa;
        private CisChyba m_cisChyba;
        /// <summary>
        /// Holds the integer from column 0 of each returned row, in the same order as the list
        /// items, so index N here matches list item N.
        /// </summary>
        private ArrayList _lstZbozi = new ArrayList();
        /// <summary>
        /// Lookup type passed to the service: 1 goods, 2 position, 3 pallet in stock, 4 pallet at
        /// dispatch. Only the four mode buttons set it, and Load calls the goods button, so it is 1
        /// before the first lookup.
        /// </summary>
        private int m_lTypScanu;
        private Scanner.InterfaceDevice.IScanner _scanner;

        private ValidVersion m_ValidVersion;
        private System.Windows.Forms.Button btnPalSkl;
        private System.Windows.Forms.Button btnPalVyd;
        private System.Globalization.CultureInfo m_cultureInfo;

        public FrmTestSklZbozi()
        {
            m_cisChyba = new CisChyba();
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // The scanner is created and its Done event hooked here, but the reader itself is
            // enabled only at the end of a successful Load.
            _scanner = Scanner.InterfaceDevice.Scanner.CreateScanner();
            _scanner.RegisteredEventScanner();
            RegisterEventScanner();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblZbozi = new System.Windows.Forms.Label();
            this.txtEanZbozi = new System.Windows.Forms.TextBox();
            this.lstZbozi = new System.Windows.Forms.ListView();
            this.CisloZb = new System.Windows.Forms.ColumnHeader();
            this.NazevZb = new System.Windows.Forms.ColumnHeader();
            this.Firma = new System.Windows.Forms.ColumnHeader();
            this.btnKonec = new System.Windows.Forms.Button();
            this.btnPozice = new System.Windows.Forms.Button();
            this.btnEAN = new System.Windows.Forms.Button();
            this.btnPalSkl = new System.Windows.Forms.Button();
            this.btnPalVyd = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblZbozi
            // 
            this.lblZbozi.Location = new System.Drawing.Point(8, 12);
            this.lblZbozi.Name = "lblZbozi";
            this.lblZbozi.Size = new System.Drawing.Size(40, 16);
            this.lblZbozi.Text = "Zboží";
            // 
            // txtEanZbozi
            // 
            this.txtEanZbozi.Location = new System.Drawing.Point(48, 8);
            this.txtEanZbozi.Name = "txtEanZbozi";
            this.txtEanZbozi.Size = new System.Drawing.Size(176, 23);
            this.txtEanZbozi.TabIndex = 6;
            // 
            // lstZbozi
            // 
            this.lstZbozi.Columns.Add(this.CisloZb);
            this.lstZbozi.Columns.Add(this.NazevZb);
            this.lstZbozi.Columns.Add(this.Firma);
            this.lstZbozi.FullRowSelect = true;
            this.lstZbozi.Location = new System.Drawing.Point(0, 36);
            this.lstZbozi.Name = "lstZbozi";
            this.lstZbozi.Size = new System.Drawing.Size(240, 120);
            this.lstZbozi.TabIndex = 5;
            this.lstZbozi.View = System.Windows.Forms.View.Details;
            // 
            // CisloZb
            // 
            this.CisloZb.Text = "Číslo zb.";
            this.CisloZb.Width = 90;
            // 
            // NazevZb
            // 
            this.NazevZb.Text = "Název zb.";
            this.NazevZb.Width = 70;
            // 
            // Firma
            // 
            this.Firma.Text = "Firma";
            this.Firma.Width = 80;
            // 
            // btnKonec
            // 
            this.btnKonec.Location = new System.Drawing.Point(136, 228);
            this.btnKonec.Name = "btnKonec";
            this.btnKonec.Size = new System.Drawing.Size(96, 24);
            this.btnKonec.TabIndex = 4;
            this.btnKonec.Text = "Konec";
            this.btnKonec.Click += new System.EventHandler(this.btnKonec_Click);
            // 
            // btnPozice
            // 
            this.btnPozice.Location = new System.Drawing.Point(4, 196);
            this.btnPozice.Name = "btnPozice";
            this.btnPozice.Size = new System.Drawing.Size(100, 24);
            this.btnPozice.TabIndex = 3;
            this.btnPozice.Text = "Pozice";
            this.btnPozice.Click += new System.EventHandler(this.btnPozice_Click);
            // 
            // btnEAN
            // 
            this.btnEAN.Location = new System.Drawing.Point(4, 164);
            this.btnEAN.Name = "btnEAN";
            this.btnEAN.Size = new System.Drawing.Size(100, 24);
            this.btnEAN.TabIndex = 2;
            this.btnEAN.Text = "EAN";
            this.btnEAN.Click += new System.EventHandler(this.btnEAN_Click);
            // 
            // btnPalSkl
            // 
            this.btnPalSkl.Location = new System.Drawing.Point(120, 164);
            this.btnPalSkl.Name = "btnPalSkl";
            this.btnPalSkl.Size = new System.Drawing.Size(100, 24);
            this.btnPalSkl.TabIndex = 1;
            this.btnPalSkl.Text = "Paleta na skl.";
            this.btnPalSkl.Click += new System.EventHandler(this.btnPalSkl_Click);
            // 
            // btnPalVyd
            // 
            this.btnPalVyd.Location = new System.Drawing.Point(120, 196);
            this.btnPalVyd.Name = "btnPalVyd";
            this.btnPalVyd.Size = new System.Drawing.Size(100, 24);
            this.btnPalVyd.TabIndex = 0;
            this.btnPalVyd.Text = "Paleta na vyd.";
            this.btnPalVyd.Click += new System.EventHandler(this.btnPalVyd_Click);
            // 
            // FrmTestSklZbozi
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(236, 257);
            this.ControlBox = false;
            this.Controls.Add(this.btnPalVyd);
            this.Controls.Add(this.btnPalSkl);
            this.Controls.Add(this.btnEAN);
            this.Controls.Add(this.btnPozice);
            this.Controls.Add(this.btnKonec);
            this.Controls.Add(this.lstZbozi);
            this.Controls.Add(this.txtEanZbozi);
            this.Controls.Add(this.lblZbozi);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmTestSklZbozi";
            this.Text = "Skladové zboží";
            this.Load += new System.EventHandler(this.FrmTestSklZbozi_Load);
            this.Closed += new System.EventHandler(this.FrmTestSklZbozi_Closed);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FrmTestSklZbozi_KeyPress);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Must be set before the form is shown, because Load reads szIPAdresa and szSluzba, and
        /// every lookup sends nIDUser, nIDBht and the task id.
        /// </summary>
        public string szSluzba { get { return m_szSluzba; } set { m_szSluzba = value; } }
        public string szUser { get { return m_szUser; } set { m_szUser = value; } }
        public int nIDUser { get { return m_nIDUser; } set { m_nIDUser = value; } }
        public int nIDBht { get { return m_nIDBht; } set { m_nIDBht = value; } }
        public int nTyp { get { return m_nTyp; } set { m_nTyp = value; } }
        public string szHeslo { get { return m_szHeslo; } set { m_szHeslo = value; } }
        public string szIPAdresa { get { return m_szIPAdresa; } set { m_szIPAdresa = value; } }
        public int nIDTask { get { return m_nIDTask; } set { m_nIDTask = value; } }

        public CisChyba cisChyba { get { return m_cisChyba; } }

        /// <summary>
        /// Only stores the value; nothing in this form reads it.
        /// </summary>
        public System.Globalization.CultureInfo CultureInfo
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

        private void FrmTestSklZbozi_Load(object sender, System.EventArgs e)
        {
            try
            {
                NastavVelikostFormulare();
                terminalWS.IPAdress = m_szIPAdresa;
                terminalWS.ServiceName = m_szSluzba;
                terminalWS.InitializeWebService();
                eanKusWS.IPAdress = m_szIPAdresa;
                eanKusWS.ServiceName = m_szSluzba;
                eanKusWS.InitializeWebService();
                m_ValidVersion = new ValidVersion(terminalWS);
                Assembly AktAssembly = Assembly.GetExecutingAssembly();
                int r = m_ValidVersion.CheckVersion(AktAssembly);
                // Version check results 0 and 3 let setup continue; any other value cancels the
                // dialog and closes before the scanner is enabled.
                switch (r)
                {
                    case 0:
                        break;
                    case 3:
                        break;
                    default:
                        this.DialogResult = DialogResult.Cancel;
                        this.Close();
                        return;
                }
                // Goods barcode is the starting mode, set up through its button handler so the
                // list gets all of its columns. The reader is enabled only after the services and
                // the version check succeeded.
                txtEanZbozi.Focus();
                btnEAN_Click(this, EventArgs.Empty);
                _scanner.EnableBar();
            }
            catch (Exception ex)
            {
                // Any exception during setup, for example while initialising a service client,
                // shows its message, then a connection warning, and closes the form without
                // enabling the reader.
                MessageBox.Show(ex.Message);
                DialogResult dlgR;
                MessageBoxButtons msgBtns = MessageBoxButtons.OK;
                dlgR = MessageBox.Show("Nelze otevřít dialog, protože není signál!!", "CHYBA SPOJENÍ", msgBtns, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                Close();
            }
        }

        /// <summary>
        /// Switches to full screen first and then takes 20 pixels off the resulting height; a
        /// 320-pixel-high form becomes 300.
        /// </summary>
        private void NastavVelikostFormulare()
        {
            NERO.WindowsCE.Interop.FullScreen.StartFullScreen(this);
            Size size = new Size(this.Size.Width, this.Size.Height - 20);
            this.Size = size;
        }

        /// <summary>
        /// The reader is disabled while the lookup runs so no second scan is delivered mid-call;
        /// finally re-enables it even when the lookup throws, and errors are shown instead of
        /// propagating.
        /// </summary>
        private void _scanner_Done(object sender, Scanner.InterfaceDevice.ActionReadScannerCodeEventArgs e)
        {
            try
            {
                this._scanner.DisableBar();
                SendKod(e.ScannerCode);
            }
            catch (Exception ex) { MessageBox.Show("Zachycena chyba: " + ex.Message, "!!! tmrRead_Tick !!!"); }
            finally { this._scanner.EnableBar(); }
        }

        /// <summary>
        /// Keeps only characters that JeCislo accepts, one at a time: "12#34" plus a trailing
        /// carriage return becomes "1234". Letters, space and some punctuation also pass, so the
        /// result is not limited to digits.
        /// </summary>
        private void SendKod(string kod)
        {
            string szEan = "";
            for (int i = 0; kod.Length > i; i++)
            {
                if (JeCislo(kod.Substring(i, 1)) == true)
                    szEan += kod.Substring(i, 1);
            }
            txtEanZbozi.Text = szEan;
            int nStatus = 999;
            string szNazev = "";
            string szJedn = "";
            string szSkup = "";
            string szFirma = "";
            string szDatSpo = "";
            int nPocZas = 0;
            double nZakl = 0;
            string szIDLoto = "";
            double nLoto = 0;
            int nPalID = 0;
            int nDoZod = 0;
            int nInt1 = 0;
            DataSet dsZbozi = null;
            // Sends user, terminal and task ids, the cleaned code and the current lookup type; the
            // many ref outputs are filled by the call, but only nStatus and the returned DataSet
            // are used here.
            dsZbozi = eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask, szEan, 0, 1, "", "", "", "", 0, 16, m_lTypScanu, 0, "", 0, ref szNazev, ref szJedn, ref szSkup, ref szFirma, ref nPocZas, ref szDatSpo, ref nZakl, ref szIDLoto, ref nLoto, ref nInt1, ref nPalID, ref nDoZod, ref nStatus);
            // A nonzero status beeps, shows the text cisChyba maps it to, and empties the list;
            // removal runs from the last item down so each RemoveAt index is still valid.
            if (nStatus != 0)
            {
                _scanner.ErrorBeep();
                MessageBox.Show(cisChyba.GetErrText(nStatus));
                if (lstZbozi.Items.Count > 0)
                {
                    for (int i = lstZbozi.Items.Count; i > 0; i--)
                    {
                        lstZbozi.Items.RemoveAt(i - 1);
                    }
                }
            }
            else
            {
                // Status 0 with a null DataSet leaves the previous list contents on screen.
                if (dsZbozi != null)
                    ReadZbozi(dsZbozi);
            }
        }

        /// <summary>
        /// Column 0 of each row goes to _lstZbozi, column 1 becomes the item text and every later
        /// column a subitem in order, so the table's column order must match the headers of the
        /// current mode. Returns true after filling, false after an error.
        /// </summary>
        private bool ReadZbozi(DataSet dsZbozi)
        {
            try
            {
                // Both collections are cleared before the loop, so an exception part way through
                // leaves the rows added so far in the list.
                lstZbozi.Items.Clear();
                _lstZbozi.Clear();
                Cursor.Current = Cursors.WaitCursor;
                if (dsZbozi.Tables.Count > 0)
                {
                    DataTable dt = dsZbozi.Tables[0];
                    foreach (DataRow dr in dt.Rows)
                    {
                        int nIDx = dr.ItemArray.Length;
                        System.Windows.Forms.ListViewItem li = new System.Windows.Forms.ListViewItem();
                        for (int i = 0; i < nIDx; i++)
                        {
                            // A database null comes back as DBNull.Value, not null, so it shows as
                            // an empty string in text columns but makes Convert.ToInt32 throw in
                            // column 0, which lands in the catch.
                            object o = dr[i];
                            if (i == 0)
                                _lstZbozi.Add(Convert.ToInt32(o));
                            else
                            {
                                if (i == 1)
                                {
                                    if (o != null)
                                        li.Text = o.ToString();
                                    else
                                        li.Text = "";
                                }
                                else
                                {
                                    if (o != null)
                                        li.SubItems.Add(o.ToString());
                                    else
                                        li.SubItems.Add("");
                                }
                            }
                        }
                        lstZbozi.Items.Add(li);
                    }
                    // Selects and focuses the first row only when at least one row came back.
                    if (lstZbozi.Items.Count > 0)
                    {
                        lstZbozi.Focus();
                        lstZbozi.Items[0].Selected = true;
                        lstZbozi.Items[0].Focused = true;
                    }                    
                }
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Chybný parametr. " + ex.Message, "!!! Chyba !!!");
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            // Reached only when the catch ran.
            return false;
        }

        /// <summary>
        /// True when the string contains at least one letter, digit, underscore, backslash, plus,
        /// minus, space, dot, slash, percent, parenthesis or comma. SendKod passes single
        /// characters, so it acts as a per-character filter there.
        /// </summary>
        public static bool JeCislo(string szRetezec)
        {
            Regex rg = new Regex(@"[a-zA-Z_0-9\\+\-\ \.\/\%\(\)\,]");
            return rg.IsMatch(szRetezec);
        }
      
        /// <summary>
        /// Setting DialogResult closes the form when it was shown modally; the Closed handler then
        /// releases the scanner.
        /// </summary>
        private void btnKonec_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Position mode, type 2. Columns are removed from the last index down and replaced by four
        /// headers for the rows this mode returns.
        /// </summary>
        private void btnPozice_Click(object sender, System.EventArgs e)
        {
            m_lTypScanu = 2;
            this.Text = "Zadejte pozici";
            lblZbozi.Text = "Pozice";
            txtEanZbozi.Text = "";
            lstZbozi.Items.Clear();
            int nColsCount = lstZbozi.Columns.Count;
            for (int i = nColsCount - 1; i >= 0; i--)
            {
                lstZbozi.Columns.RemoveAt(i);
            }
            System.Windows.Forms.ColumnHeader chPaleta = new System.Windows.Forms.ColumnHeader();
            chPaleta.Text = "Paleta";
            chPaleta.Width = 80;
            lstZbozi.Columns.Add(chPaleta);
            System.Windows.Forms.ColumnHeader chZbozi = new System.Windows.Forms.ColumnHeader();
            chZbozi.Text = "Číslo";
            chZbozi.Width = 70;
            lstZbozi.Columns.Add(chZbozi);
            System.Windows.Forms.ColumnHeader chKod = new System.Windows.Forms.ColumnHeader();
            chKod.Text = "Kod";
            chKod.Width = 80;
            lstZbozi.Columns.Add(chKod);
            System.Windows.Forms.ColumnHeader chPocet = new System.Windows.Forms.ColumnHeader();
            chPocet.Text = "Počet";
            chPocet.Width = 50;
            lstZbozi.Columns.Add(chPocet);
        }

        /// <summary>
        /// Goods mode, type 1, with six headers; Load calls this directly to set the starting mode.
        /// </summary>
        private void btnEAN_Click(object sender, System.EventArgs e)
        {
            m_lTypScanu = 1;
            this.Text = "Skladové zboží";
            lblZbozi.Text = "Zboží";
            txtEanZbozi.Text = "";
            lstZbozi.Items.Clear();
            int nColsCount = lstZbozi.Columns.Count;
            for (int i = nColsCount - 1; i >= 0; i--)
            {
                lstZbozi.Columns.RemoveAt(i);
            }
            System.Windows.Forms.ColumnHeader chCisloZb = new System.Windows.Forms.ColumnHeader();
            chCisloZb.Text = "Číslo zb.";
            chCisloZb.Width = 70;
            lstZbozi.Columns.Add(chCisloZb);
            System.Windows.Forms.ColumnHeader chNazev = new System.Windows.Forms.ColumnHeader();
            chNazev.Text = "Název";
            chNazev.Width = 80;
            lstZbozi.Columns.Add(chNazev);
            System.Windows.Forms.ColumnHeader chFirma = new System.Windows.Forms.ColumnHeader();
            chFirma.Text = "Firma";
            chFirma.Width = 70;
            lstZbozi.Columns.Add(chFirma);
            System.Windows.Forms.ColumnHeader chZust = new System.Windows.Forms.ColumnHeader();
            chZust.Text = "Zůstatek";
            chZust.Width = 40;
            lstZbozi.Columns.Add(chZust);
            System.Windows.Forms.ColumnHeader chLotID = new System.Windows.Forms.ColumnHeader();
            chLotID.Text = "Loto";
            chLotID.Width = 60;
            lstZbozi.Columns.Add(chLotID);
            System.Windows.Forms.ColumnHeader chPozice = new System.Windows.Forms.ColumnHeader();
            chPozice.Text = "Pozice";
            chPozice.Width = 60;
            lstZbozi.Columns.Add(chPozice);
        }

        /// <summary>
        /// Pallet-in-stock mode, type 3, with four headers.
        /// </summary>
        private void btnPalSkl_Click(object sender, System.EventArgs e)
        {
            m_lTypScanu = 3;
            this.Text = "Paleta na skladě";
            lblZbozi.Text = "Paleta";
            txtEanZbozi.Text = "";
            lstZbozi.Items.Clear();
            int nColsCount = lstZbozi.Columns.Count;
            for (int i = nColsCount - 1; i >= 0; i--)
            {
                lstZbozi.Columns.RemoveAt(i);
            }
            System.Windows.Forms.ColumnHeader chPozice = new System.Windows.Forms.ColumnHeader();
            chPozice.Text = "Pozice";
            chPozice.Width = 80;
            lstZbozi.Columns.Add(chPozice);
            System.Windows.Forms.ColumnHeader chCislo = new System.Windows.Forms.ColumnHeader();
            chCislo.Text = "Číslo";
            chCislo.Width = 70;
            lstZbozi.Columns.Add(chCislo);
            System.Windows.Forms.ColumnHeader chNazev = new System.Windows.Forms.ColumnHeader();
            chNazev.Text = "Název";
            chNazev.Width = 80;
            lstZbozi.Columns.Add(chNazev);
            System.Windows.Forms.ColumnHeader chPocet = new System.Windows.Forms.ColumnHeader();
            chPocet.Text = "Počet";
            chPocet.Width = 50;
            lstZbozi.Columns.Add(chPocet);
        }

        /// <summary>
        /// Pallet-at-dispatch mode, type 4, with three headers.
        /// </summary>
        private void btnPalVyd_Click(object sender, System.EventArgs e)
        {
            m_lTypScanu = 4;
            this.Text = "Paleta na výdeji";
            lblZbozi.Text = "Paleta";
            txtEanZbozi.Text = "";
            lstZbozi.Items.Clear();
            int nColsCount = lstZbozi.Columns.Count;
            for (int i = nColsCount - 1; i >= 0; i--)
            {
                lstZbozi.Columns.RemoveAt(i);
            }
            System.Windows.Forms.ColumnHeader chCislo = new System.Windows.Forms.ColumnHeader();
            chCislo.Text = "Číslo";
            chCislo.Width = 70;
            lstZbozi.Columns.Add(chCislo);
            System.Windows.Forms.ColumnHeader chNazev = new System.Windows.Forms.ColumnHeader();
            chNazev.Text = "Název";
            chNazev.Width = 80;
            lstZbozi.Columns.Add(chNazev);
            System.Windows.Forms.ColumnHeader chPocet = new System.Windows.Forms.ColumnHeader();
            chPocet.Text = "Počet ks";
            chPocet.Width = 50;
            lstZbozi.Columns.Add(chPocet);
        }

        private void RegisterEventScanner()
        {
            _scanner.Done += new Scanner.InterfaceDevice.ActionReadScannerCodeHandler(_scanner_Done);
        }

        private void UnRegisterEventScanner()
        {
            // Removing with a new delegate works because delegates for the same target and method
            // compare equal.
            _scanner.Done -= new Scanner.InterfaceDevice.ActionReadScannerCodeHandler(_scanner_Done);
        }

        /// <summary>
        /// Stops the reader, releases the device's event registration and then detaches this form's
        /// Done handler, the reverse of the constructor's order.
        /// </summary>
        private void FrmTestSklZbozi_Closed(object sender, System.EventArgs e)
        {
            _scanner.DisableBar();
            this._scanner.UnRegisteredEventScanner();
            this.UnRegisterEventScanner();
        }

        private void FrmTestSklZbozi_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            char c = e.KeyChar;
            //ENTER
            if (c == 13)
            {
                // Only Enter typed while the code box is the sender or has focus starts a lookup.
                // Marking the key handled keeps the Enter from being processed further.
                System.Windows.Forms.TextBox txt = sender as System.Windows.Forms.TextBox;
                if (txt == this.txtEanZbozi || this.txtEanZbozi.Focused)
                {
                    e.Handled = true;
                    // Typed text goes through the same character filter and lookup as a scanned
                    // code.
                    SendKod(this.txtEanZbozi.Text);
                }
            }
        }
    }
}
