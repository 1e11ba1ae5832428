/*
 * Shows the serial numbers that the web service method BHT_Kont_Vyd2_EAN_V2 returns for the
 * current user, device and task, and lets the operator remove one of them or all of them. The
 * caller builds the form with an EANKusWebService, then sets nIDUser, nIDBht, nIDTask,
 * IsVyskladneniKomplet and IdCteckaVydejKont before showing it, because Load reads those values
 * when the form opens. Every service call returns a new DataSet that replaces _dataSetSn, and
 * ViewDatasetToList rebuilds the ListView from that DataSet's first table. The control box is
 * hidden, so the operator leaves through Konec; after a successful removal PocetSn holds the count
 * the service reported.
 */
using System;
using System.Windows.Forms;
using System.Data;

namespace TalteFen
{
    /// <summary>
    /// Seznam seriových čísel vydaných
    /// </summary>
    public class FrmSeznamSerCiselVydej : Form
    {
        #region DEKLARACE FORMULARE //*******************************************
        /// <summary>
        /// Details list with two columns. The first column has zero width and holds each row's ID
        /// from the service; the second column shows the serial number. The item text of a row is
        /// the ID that btnDeleteSelect_Click sends back to the service.
        /// </summary>
        private ListView listSerioveC;
        private ColumnHeader lIDSerCislo;
        private ColumnHeader SerioveCislo;
        private Button btnClose;
        private Button btnDeleteAll;
        private Button btnDeleteSelect;
        /// <summary>
        /// Caller-supplied identifier. Every service call passes nIDUser, nIDBht and m_nIDTask as
        /// its first three arguments, in that order.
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
        /// The constructor resets this to 0. The service calls read the field directly rather than
        /// the nIDTask property.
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
        /// Holds the last DataSet the service returned. Each call overwrites it before its error
        /// code is checked, and ViewDatasetToList reads only Tables[0].
        /// </summary>
        private DataSet _dataSetSn;
        /// <summary>
        /// Holds the selected row index being processed; it is read only inside
        /// btnDeleteSelect_Click.
        /// </summary>
        private int _indexList;

        /// <summary>
        /// Chooses the sixth service argument: true sends 48 and false sends 8. The same choice
        /// applies to the load call and to both removal calls.
        /// </summary>
        private bool isVyskladneniKomplet;

        public bool IsVyskladneniKomplet
        {
            get { return isVyskladneniKomplet; }
            set { isVyskladneniKomplet = value; }
        }
        /// <summary>
        /// Converts a nonzero nChyba code from the service into the message shown to the operator.
        /// </summary>
        DevTerminal.Library.CisChyba m_cisChyba;
        private CallWebServicesProject.EANKusWebService eanKusWS;
        private CallWebServicesProject.TerminalWebService terminalWS;
        /// <summary>
        /// Passed unchanged as the ninth service argument in every call.
        /// </summary>
        private int idCteckaVydejkont;

        public int IdCteckaVydejKont
        {
            get { return idCteckaVydejkont; }
            set { idCteckaVydejkont = value; }
        }
        /// <summary>
        /// Set from the nBalic output after each successful removal, so the caller can read it once
        /// the dialog returns; Load leaves it untouched.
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

        protected override void Dispose(bool disposing)
        {
            // The components container is released only when disposing is true and a container
            // exists; the base class is disposed either way.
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
            this.listSerioveC = new System.Windows.Forms.ListView();
            this.lIDSerCislo = new System.Windows.Forms.ColumnHeader();
            this.SerioveCislo = new System.Windows.Forms.ColumnHeader();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnDeleteAll = new System.Windows.Forms.Button();
            this.btnDeleteSelect = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listSerioveC
            // 
            this.listSerioveC.Columns.Add(this.lIDSerCislo);
            this.listSerioveC.Columns.Add(this.SerioveCislo);
            this.listSerioveC.Dock = System.Windows.Forms.DockStyle.Top;
            this.listSerioveC.FullRowSelect = true;
            this.listSerioveC.Location = new System.Drawing.Point(0, 0);
            this.listSerioveC.Name = "listSerioveC";
            this.listSerioveC.Size = new System.Drawing.Size(234, 181);
            this.listSerioveC.TabIndex = 4;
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
            this.SerioveCislo.Width = 230;
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(155, 230);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(76, 37);
            this.btnClose.TabIndex = 5;
            this.btnClose.Text = "Konec";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnDeleteAll
            // 
            this.btnDeleteAll.Location = new System.Drawing.Point(3, 230);
            this.btnDeleteAll.Name = "btnDeleteAll";
            this.btnDeleteAll.Size = new System.Drawing.Size(108, 37);
            this.btnDeleteAll.TabIndex = 6;
            this.btnDeleteAll.Text = "Smazat všechny";
            this.btnDeleteAll.Click += new System.EventHandler(this.btnDeleteAll_Click);
            // 
            // btnDeleteSelect
            // 
            this.btnDeleteSelect.Location = new System.Drawing.Point(3, 187);
            this.btnDeleteSelect.Name = "btnDeleteSelect";
            this.btnDeleteSelect.Size = new System.Drawing.Size(108, 37);
            this.btnDeleteSelect.TabIndex = 7;
            this.btnDeleteSelect.Text = "Smazat vybraný";
            this.btnDeleteSelect.Click += new System.EventHandler(this.btnDeleteSelect_Click);
            // 
            // FrmSeznamSerCiselVydej
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(234, 270);
            this.ControlBox = false;
            this.Controls.Add(this.btnDeleteSelect);
            this.Controls.Add(this.btnDeleteAll);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.listSerioveC);
            this.Name = "FrmSeznamSerCiselVydej";
            this.Text = "Seznam seriových čísel";
            this.Load += new System.EventHandler(this.FrmSeznamSerCiselVydej_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Stores the service wrapper that every later call goes through; no call is made until
        /// Load. If the wrapper is null, Load throws, shows the connection-error box and closes the
        /// form.
        /// </summary>
        public FrmSeznamSerCiselVydej(CallWebServicesProject.EANKusWebService eanKusWebService)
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
        private void FrmSeznamSerCiselVydej_Load(object sender, EventArgs e)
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

                // Mode 2, with empty ID strings, asks the service for the current list. A nonzero
                // nChyba shows the mapped text and leaves the list empty. Zero fills the list from
                // the returned DataSet. The other out values are received but not used.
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
                // Exceptions from the resize or from the service call land here; list-filling
                // errors are caught inside ViewDatasetToList instead. The raw message is shown
                // first, then a fixed connection-error box, and then the form closes without
                // DialogResult being set to OK.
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
            // Keeps the width and takes 20 pixels off the height after the full-screen call. For
            // example, a 240 by 320 form becomes 240 by 300.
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
                // Clearing first makes a refresh after a removal show exactly the rows of the new
                // DataSet. If the DataSet has no tables, the list stays empty.
                listSerioveC.Items.Clear();
                int kontrola = -1;
                int pocetZaznamu = 0;
                Cursor.Current = Cursors.WaitCursor;
                if (_dataSetSn.Tables.Count != 0)
                {
                    
                    // Each row becomes one item: column 0 becomes the item text and later columns
                    // become subitems in order. For example, a row (17, "SN-001") gives item text
                    // "17", hidden by the zero-width column, and shows "SN-001" under Seriové
                    // číslo.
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
                       // Focus moves to the list only when it holds at least one row.
                       this.listSerioveC.Focus();
                    }
                }
                Cursor.Current = Cursors.Default;
            }
            catch (Exception e)
            {
                // A null _dataSetSn or any other failure while filling the list ends here. The
                // cursor is reset on both paths, so the wait cursor is never left showing.
                MessageBox.Show("Chybný parametr. " + e.Message, "!!! Chyba !!!");
                Cursor.Current = Cursors.Default;
            }
        }
        //****************************************************************************
        /// <summary>
        /// Událost proběhne po stisknutí tlačítka na formuláři tlačítko Konec
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClose_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes the modal form and returns OK to the caller, whether or
            // not anything was removed.
            DialogResult = DialogResult.OK;
        }
        //**************************************************************************************
        /// <summary>
        /// Událost proběhne po stisknutí tlačítka na formuláři tlačítko Delete
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDeleteSelect_Click(object sender, EventArgs e)
        {
            // Only the first selected index is handled, because the loop returns at the end of its
            // first pass. With nothing selected, the body never runs and no call is made.
            System.Windows.Forms.ListView.SelectedIndexCollection PolHWcol = listSerioveC.SelectedIndices;

            foreach (object tmp in PolHWcol)
            {
                _indexList = (int)tmp;
                if (_indexList >= 0)
                {
                    // SubItems[0] is the item text, which is the hidden ID from column 0. It must
                    // parse as an integer, and it is sent back as a string in the tenth argument.
                    int idCteckaSN = Convert.ToInt32(listSerioveC.Items[_indexList].SubItems[0].Text);
                    int nChyba;
                    string popis, dekrZC, ZC, AC, cenJed, kategZC;
                    int kod, pocet, nBalic;
                    double celkCena;
                    try
                    {
                        // Mode 3 carries the selected row's ID; all other arguments match the load
                        // call.
                        this._dataSetSn = this.eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(nIDUser, nIDBht, m_nIDTask, string.Empty, 0, IsVyskladneniKomplet ? 48 : 8, 3, string.Empty, IdCteckaVydejKont, idCteckaSN.ToString(),
                                                                            out popis, out ZC, out AC, out cenJed, out kategZC, out kod,
                                                                            out celkCena, out dekrZC, out pocet, out nBalic, out nChyba);
                    }
                    catch (Exception ex)
                    {
                        // A failed call leaves both _dataSetSn and the list unchanged and ends the
                        // handler.
                        MessageBox.Show(ex.Message);
                        return;
                    }
                    // On a nonzero code the new DataSet is already stored, but the list is not
                    // redrawn. On success PocetSn takes nBalic and the list is rebuilt.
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
        /// <summary>
        /// Událost proběhne po stisknutí tlačítka na formuláři tlačítko DeleteAll
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDeleteAll_Click(object sender, EventArgs e)
        {
            int nChyba;
            string popis, dekrZC, ZC, AC, cenJed, kategZC;
            int kod, pocet, nBalic;
            double celkCena;
            try
            {
                // Mode 4 with an empty ID string covers every entry. Failures are handled as for a
                // single removal: an exception shows its message and stops, a nonzero code shows
                // the mapped text, and zero updates PocetSn and redraws the list.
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
        #endregion                  
    }
}
