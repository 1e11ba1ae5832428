/*
 * Dialog with a 638 by 425 client area and Tahoma 15 fonts that lists the serial numbers returned
 * by the web service method BHT_Kont_Vyd2_EAN_V2 and lets the operator remove one or all of them.
 * The constructor stores the EANKusWebService. The caller then sets the identifier properties and
 * IsVyskladneniKomplet before showing the form, since Load uses them at once. Load, the removal
 * handlers and ViewDatasetToList share _dataSetSn: each service call replaces it and the list is
 * redrawn from its first table. With the control box hidden, the dialog is left through Konec,
 * which returns OK; PocetSn carries the last count reported by a successful removal.
 */
using System;
using System.Windows.Forms;
using System.Data;

namespace TalteFen
{
    /// <summary>
    /// Seznam seriových čísel vydaných
    /// </summary>
    public class FrmSeznamSerCiselVydej_Big : Form
    {
        #region DEKLARACE FORMULARE //*******************************************
        private Button btnDeleteSelect;
        private Button btnDeleteAll;
        private Button btnClose;
        /// <summary>
        /// Its first column is zero width and holds the row ID from the service, which the removal
        /// handler reads back from the item text. Its second column shows the serial number.
        /// </summary>
        private ListView listSerioveC;
        private ColumnHeader lIDSerCislo;
        private ColumnHeader SerioveCislo;
        /// <summary>
        /// This and the two identifiers below go, in order, as the first three arguments of every
        /// service call.
        /// </summary>
        private int m_nIDUser;

        public int nIDUser
        {
            set { m_nIDUser = value; }
            get { return m_nIDUser; }
        }

        private int m_nIDBht;

        public int nIDBht
        {
            set { m_nIDBht = value; }
            get { return m_nIDBht; }
        }

        /// <summary>
        /// The constructor sets this to 0, and the calls read the field rather than the property.
        /// </summary>
        private int m_nIDTask;

        public int nIDTask
        {
            set { m_nIDTask = value; }
            get { return m_nIDTask; }
        }

        private int m_nTyp;

        public int nTyp
        {
            set { m_nTyp = value; }
            get { return m_nTyp; }
        }

        /// <summary>
        /// Replaced by every service call, even one that returns a nonzero error code; only
        /// Tables[0] is displayed.
        /// </summary>
        private DataSet _dataSetSn;
        /// <summary>
        /// Row index taken from the selection, read only inside btnDeleteSelect_Click.
        /// </summary>
        private int _indexList;

        /// <summary>
        /// Selects 48 (true) or 8 (false) as the sixth argument of every service call.
        /// </summary>
        private bool isVyskladneniKomplet;

        public bool IsVyskladneniKomplet
        {
            get { return isVyskladneniKomplet; }
            set { isVyskladneniKomplet = value; }
        }
        /// <summary>
        /// Maps the service's nonzero error codes to display text.
        /// </summary>
        DevTerminal.Library.CisChyba m_cisChyba;
        private CallWebServicesProject.EANKusWebService eanKusWS;
        /// <summary>
        /// Ninth argument of every service call.
        /// </summary>
        private int idCteckaVydejkont;

        public int IdCteckaVydejKont
        {
            get { return idCteckaVydejkont; }
            set { idCteckaVydejkont = value; }
        }
        /// <summary>
        /// Updated from the nBalic output after a successful removal, so the caller can read it
        /// when the dialog returns.
        /// </summary>
        private double pocetSn;

        public double PocetSn
        {
            get { return pocetSn; }
            set { pocetSn = value; }
        }
        private System.Globalization.CultureInfo m_cultureInfo;

        public System.Globalization.CultureInfo CultureInfo
        {
            get { return m_cultureInfo; }
            set { m_cultureInfo = value; }
        }


        //*************************** DEKLARACE A INICIALIZACE lOKÁLNÍCH PROMĚNNÝCH ****************                
        #endregion
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The service wrapper is kept for Load and the button handlers. A null wrapper makes Load
        /// throw, which ends in the connection-error box and Close.
        /// </summary>
        public FrmSeznamSerCiselVydej_Big(CallWebServicesProject.EANKusWebService eanKusWebService)
        {
            this.m_nIDTask = 0;
            this.m_cisChyba = new DevTerminal.Library.CisChyba();
            InitializeComponent();
            eanKusWS = eanKusWebService;
        }
       


        #region UDALOSTI //******************************************************
        /// <summary>
        /// událost formulare startuje po spouštění přidání jednotek
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmSeznamSerCiselVydej_Big_Load(object sender, EventArgs e)
        {
            try
            {
                this.NastavVelikostFormulare();
                int nChyba;
                string popis, dekrZC, ZC, AC, cenJed, kategZC;
                int kod, pocet, nbalic;
                double celkCena;
                // naplní se hodntami One data
                this._dataSetSn = this.eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(nIDUser, nIDBht, m_nIDTask, string.Empty, 0, IsVyskladneniKomplet ? 48 : 8, 2, string.Empty, IdCteckaVydejKont, string.Empty,
                                                                            out popis, out ZC, out AC, out cenJed, out kategZC, out kod,
                                                                            out celkCena, out dekrZC, out pocet, out nbalic, out nChyba);

                // Mode 2 with empty ID strings requests the current list. A nonzero code shows
                // mapped text and leaves the list empty; zero draws the list. The other out values
                // are not used.
                if (nChyba != 0)
                {
                    MessageBox.Show(m_cisChyba.GetErrText(nChyba));
                }
                else
                {
                    this.ViewDatasetToList();
                }
            }
            catch (Exception ex)
            {
                // Catches exceptions from the resize and from the service call. The exception text
                // appears first, then a fixed connection-error message, and the form closes
                // without an OK result.
                MessageBox.Show(ex.Message);
                DialogResult results;
                MessageBoxButtons mesBut = MessageBoxButtons.OK;
                results = MessageBox.Show("Nelze otevřít dialog, protože není signál!!",
                  "CHYBA SPOJENÍ", mesBut, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
                this.Close();
            }
        }
        //******************************************************************************
        /// <summary>
        /// Nastaví velikost a rozměr formuláře
        /// </summary>
        private void NastavVelikostFormulare()
        {
            NERO.WindowsCE.Interop.FullScreen.StartFullScreen(this);
            // Keeps the full-screen width and trims 20 pixels from the height. For example, a 640
            // by 480 form becomes 640 by 460.
            System.Drawing.Size novaVelikost = new System.Drawing.Size(this.Size.Width, this.Size.Height - 20);
            this.Size = novaVelikost;

        }
        //****************************************************************************
        /// <summary>
        /// Metoda zobrazí sériové čísla v dataSetu na formuláři ve ListView
        /// </summary>
        private void ViewDatasetToList()
        {
            try
            {
                // Clearing first means the list mirrors only the new DataSet. With zero tables,
                // nothing is added.
                listSerioveC.Items.Clear();
                int kontrola = -1;
                int pocetZaznamu = 0;
                Cursor.Current = Cursors.WaitCursor;
                if (_dataSetSn.Tables.Count != 0)
                {
                    
                    // Column 0 of each row becomes the item text and each later column a subitem.
                    // For example, a row (42, "A123") gives text "42", hidden by the zero-width
                    // column, and "A123" under Seriové číslo.
                    foreach (DataRow dRow in _dataSetSn.Tables[0].Rows)
                    {
                        int pocetSloupcu = dRow.ItemArray.Length;

                        ListViewItem lvi = new ListViewItem();
                        for (int j = 0; j < pocetSloupcu; j++)
                        {
                            object polozkaSloupce = dRow[j];
                            if (j == 0)
                                lvi.Text = polozkaSloupce.ToString();
                            else
                            {
                                ListViewItem.ListViewSubItem lvsi = new ListViewItem.ListViewSubItem();
                                lvsi.Text = polozkaSloupce.ToString();
                                lvi.SubItems.Add(lvsi);
                            }
                        }
                        listSerioveC.Items.Add(lvi);
                        pocetZaznamu = pocetZaznamu + 1;
                    }
                    if (listSerioveC.Items.Count > 0)
                    {
                        // Focus moves to the list only when rows were added.
                        this.listSerioveC.Focus();
                    }
                }
                Cursor.Current = Cursors.Default;
            }
            catch (Exception e)
            {
                // Catches failures such as a null _dataSetSn. The cursor is restored here too, so
                // the wait cursor is never left showing.
                MessageBox.Show("Chybný parametr. " + e.Message, "!!! Chyba !!!");
                Cursor.Current = Cursors.Default;
            }
        }
        //****************************************************************************
        private void btnDeleteSelect_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.ListView.SelectedIndexCollection PolHWcol = listSerioveC.SelectedIndices;

            // With no selection, nothing happens. Otherwise only the first selected index is
            // processed, because the loop returns after one pass.
            foreach (object tmp in PolHWcol)
            {
                _indexList = (int)tmp;
                if (_indexList >= 0)
                {
                    // SubItems[0] is the item text, holding the hidden ID. It must parse as an
                    // integer, and it is sent as a string in the tenth argument with mode 3.
                    int idCteckaSN = Convert.ToInt32(listSerioveC.Items[_indexList].SubItems[0].Text);
                    int nChyba;
                    string popis, dekrZC, ZC, AC, cenJed, kategZC;
                    int kod, pocet, nBalic;
                    double celkCena;
                    try
                    {
                        this._dataSetSn = this.eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(nIDUser, nIDBht, m_nIDTask, string.Empty, 0, IsVyskladneniKomplet ? 48 : 8, 3, string.Empty, IdCteckaVydejKont, idCteckaSN.ToString(),
                                                                            out popis, out ZC, out AC, out cenJed, out kategZC, out kod,
                                                                            out celkCena, out dekrZC, out pocet, out nBalic, out nChyba);
                    }
                    catch (Exception ex)
                    {
                        // An exception leaves the DataSet and the list as they were and stops the
                        // handler.
                        MessageBox.Show(ex.Message);
                        return;
                    }
                    // On a nonzero code the new DataSet has already been stored, but the list is
                    // not redrawn. On zero, PocetSn takes nBalic and the list is rebuilt from it.
                    if (nChyba != 0)
                    {
                        MessageBox.Show(m_cisChyba.GetErrText(nChyba));
                    }
                    else
                    {
                        this.PocetSn = nBalic;
                        this.ViewDatasetToList();
                    }

                }
                return;
            }
            
        }
        //**************************************************************************************
        //**************************************************************************************
        //**************************************************************************************
        private void btnDeleteAll_Click(object sender, EventArgs e)
        {
            int nChyba;
            string popis, dekrZC, ZC, AC, cenJed, kategZC;
            int kod, pocet, nBalic;
            double celkCena;
            try
            {
                // Mode 4 with an empty ID string applies to every entry. Errors and success are
                // handled as for a single removal.
                this._dataSetSn = this.eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(nIDUser, nIDBht, m_nIDTask, string.Empty, 0, IsVyskladneniKomplet ? 48 : 8, 4, string.Empty, IdCteckaVydejKont, string.Empty,
                                                                            out popis, out ZC, out AC, out cenJed, out kategZC, out kod,
                                                                            out celkCena, out dekrZC, out pocet, out nBalic, out nChyba);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }

            if (nChyba != 0)
            {
                MessageBox.Show(m_cisChyba.GetErrText(nChyba));
            }
            else
            {
                this.PocetSn = nBalic;
                this.ViewDatasetToList();
            }
        }
        //*************************************************************************************
        private void btnClose_Click(object sender, EventArgs e)
        {
            // Assigning DialogResult closes the modal form and returns OK.
            DialogResult = DialogResult.OK;
        }
        //**************************************************************************************
        //**************************************************************************************
        //**************************************************************************************
        /// <summary>
        /// Uvolní instance objektů ze zásoubníku paměti
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Only an existing components container is disposed, and only when disposing is true;
            // base.Dispose runs in every case.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        //**************************************DEKLACE FORMULAŘE GUI************************************************        
        #region Kod vygenerovaný pomocí Návrháře předmětu
        /// <summary>
        /// Povinná metoda pro podporu Návrháře – neupravovejte
        /// obsah této metody v editoru kódu.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnDeleteSelect = new System.Windows.Forms.Button();
            this.btnDeleteAll = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.listSerioveC = new System.Windows.Forms.ListView();
            this.lIDSerCislo = new System.Windows.Forms.ColumnHeader();
            this.SerioveCislo = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // btnDeleteSelect
            // 
            this.btnDeleteSelect.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.btnDeleteSelect.Location = new System.Drawing.Point(3, 281);
            this.btnDeleteSelect.Name = "btnDeleteSelect";
            this.btnDeleteSelect.Size = new System.Drawing.Size(185, 66);
            this.btnDeleteSelect.TabIndex = 11;
            this.btnDeleteSelect.Text = "Smazat vybraný";
            this.btnDeleteSelect.Click += new System.EventHandler(this.btnDeleteSelect_Click);
            // 
            // btnDeleteAll
            // 
            this.btnDeleteAll.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.btnDeleteAll.Location = new System.Drawing.Point(3, 353);
            this.btnDeleteAll.Name = "btnDeleteAll";
            this.btnDeleteAll.Size = new System.Drawing.Size(185, 69);
            this.btnDeleteAll.TabIndex = 10;
            this.btnDeleteAll.Text = "Smazat všechny";
            this.btnDeleteAll.Click += new System.EventHandler(this.btnDeleteAll_Click);
            // 
            // btnClose
            // 
            this.btnClose.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.btnClose.Location = new System.Drawing.Point(483, 353);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(152, 69);
            this.btnClose.TabIndex = 9;
            this.btnClose.Text = "Konec";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // listSerioveC
            // 
            this.listSerioveC.Columns.Add(this.lIDSerCislo);
            this.listSerioveC.Columns.Add(this.SerioveCislo);
            this.listSerioveC.Dock = System.Windows.Forms.DockStyle.Top;
            this.listSerioveC.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.listSerioveC.FullRowSelect = true;
            this.listSerioveC.Location = new System.Drawing.Point(0, 0);
            this.listSerioveC.Name = "listSerioveC";
            this.listSerioveC.Size = new System.Drawing.Size(638, 275);
            this.listSerioveC.TabIndex = 8;
            this.listSerioveC.View = System.Windows.Forms.View.Details;
            // 
            // lIDSerCislo
            // 
            this.lIDSerCislo.Text = "lIDSerCislo";
            this.lIDSerCislo.Width = 0;
            // 
            // SerioveCislo
            // 
            this.SerioveCislo.Text = "Seriové číslo";
            this.SerioveCislo.Width = 630;
            // 
            // FrmSeznamSerCiselVydej_Big
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(638, 425);
            this.ControlBox = false;
            this.Controls.Add(this.btnDeleteSelect);
            this.Controls.Add(this.btnDeleteAll);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.listSerioveC);
            this.Name = "FrmSeznamSerCiselVydej_Big";
            this.Text = "Seznam seriových čísel";
            this.Load += new System.EventHandler(this.FrmSeznamSerCiselVydej_Big_Load);
            this.ResumeLayout(false);

        }

        #endregion
        #endregion
    }
}
