/*
 * Full-screen dialog that lists bulk documents from a DataSet the caller assigns to SeznamDH
 * before showing it, and hands back the chosen document's ID, type and number through properties.
 * On Load, ReadHrDoklad copies each row of the first table into the list view. Row column 0 goes
 * into a parallel ArrayList of IDs, column 1 becomes the item text and later columns become
 * subitems, so a list index and its ArrayList index refer to the same row. OK reads the first
 * selected index back from both and closes with OK when the ID is nonzero; Storno closes with
 * Cancel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

namespace TalteFen
{
    /// <summary>
    /// Formulář Seznam hromadných dokladů.
    /// </summary>
    public class FrmSeznamHD_Big : System.Windows.Forms.Form
    {
        #region Atributy, členy

        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnStorno;
        /// <summary>
        /// Seznam hromadných dokladů
        /// </summary>
        private System.Windows.Forms.ListView lstHrDoklad;
        /// <summary>
        /// The three columns show row columns 1, 2 and 3 in that order; row column 0, the ID, is
        /// not displayed.
        /// </summary>
        private System.Windows.Forms.ColumnHeader HromadDokl;
        private System.Windows.Forms.ColumnHeader Stav;
        private System.Windows.Forms.ColumnHeader Typ;
        /// <summary>
        /// Stahovany seznam hromadnych dokladu.
        /// </summary>
        private System.Data.DataSet m_dsSeznamDH;
        /// <summary>
        /// Vybrany hrom. doklad
        /// </summary>
        private int m_nHromadnyDokladID;
        /// <summary>
        /// Vybrany typ
        /// </summary>
        private int m_nTypFromHD;
        /// <summary>
        /// Číslo hromadného dokladu
        /// </summary>
        private string m_szCisloFromHD;
        /// <summary>
        /// Vyčištění zdrojů.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container when one exists, then the base form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Inicializace komponent.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnOK = new System.Windows.Forms.Button();
            this.btnStorno = new System.Windows.Forms.Button();
            this.lstHrDoklad = new System.Windows.Forms.ListView();
            this.HromadDokl = new System.Windows.Forms.ColumnHeader();
            this.Stav = new System.Windows.Forms.ColumnHeader();
            this.Typ = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.btnOK.Location = new System.Drawing.Point(17, 352);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(149, 55);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnStorno
            // 
            this.btnStorno.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.btnStorno.Location = new System.Drawing.Point(470, 352);
            this.btnStorno.Name = "btnStorno";
            this.btnStorno.Size = new System.Drawing.Size(149, 55);
            this.btnStorno.TabIndex = 1;
            this.btnStorno.Text = "Storno";
            this.btnStorno.Click += new System.EventHandler(this.btnStorno_Click);
            // 
            // lstHrDoklad
            // 
            this.lstHrDoklad.Columns.Add(this.HromadDokl);
            this.lstHrDoklad.Columns.Add(this.Stav);
            this.lstHrDoklad.Columns.Add(this.Typ);
            this.lstHrDoklad.FullRowSelect = true;
            this.lstHrDoklad.Location = new System.Drawing.Point(0, 3);
            this.lstHrDoklad.Name = "lstHrDoklad";
            this.lstHrDoklad.Size = new System.Drawing.Size(635, 298);
            this.lstHrDoklad.TabIndex = 2;
            this.lstHrDoklad.View = System.Windows.Forms.View.Details;
            // 
            // HromadDokl
            // 
            this.HromadDokl.Text = "Hr. doklad";
            this.HromadDokl.Width = 221;
            // 
            // Stav
            // 
            this.Stav.Text = "Stav";
            this.Stav.Width = 279;
            // 
            // Typ
            // 
            this.Typ.Text = "Typ";
            this.Typ.Width = 60;
            // 
            // FrmSeznamHD_Big
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(638, 425);
            this.ControlBox = false;
            this.Controls.Add(this.lstHrDoklad);
            this.Controls.Add(this.btnStorno);
            this.Controls.Add(this.btnOK);
            this.Name = "FrmSeznamHD_Big";
            this.Text = "Seznam hromadných dokladů";
            this.Load += new System.EventHandler(this.FrmSeznamHD_Load);
            this.ResumeLayout(false);
        }
        /// <summary>
        /// Stahovany seznam hromadnych dokladu.
        /// </summary>
        public System.Data.DataSet SeznamDH
        {
            get
            {
                return this.m_dsSeznamDH;
            }
            set
            {
                this.m_dsSeznamDH = value;
            }
        }
         /// <summary>
        /// Vybrany hrom. doklad
        /// </summary>
        public int HromadnyDokladID
        {
            get
            {
                // Remains 0 unless OK finds a selection. A nonzero value set by the caller in
                // advance also lets OK close the dialog.
                return this.m_nHromadnyDokladID;
            }
            set
            {
                this.m_nHromadnyDokladID = value;
            }
        }        
        /// <summary>
        /// Vybrany typ
        /// </summary>
        public int TypFromHD
        {
            get
            {
                return this.m_nTypFromHD;
            }
            set
            {
                this.m_nTypFromHD = value;
            }
        }
        /// <summary>
        /// Číslo hromadného dokladu
        /// </summary>
        public string CisloFromHD
        {
            get
            {
                return this.m_szCisloFromHD;
            }
            set
            {
                this.m_szCisloFromHD = value;
            }
        }
        /// <summary>
        /// Kolekce objektů používaných v rámci přidružených prvků.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Kolekce ID hromadných dokladů v ListView
        /// </summary>
        private System.Collections.ArrayList m_lstHrDoklad = new System.Collections.ArrayList();
        #endregion


        #region Konstruktor - public FrmSeznamHD_Big()

        /// <summary>
        /// Konstruktor.
        /// </summary>
        public FrmSeznamHD_Big()
        {
            //
            // Požadováno pro podporu Windows Form Designer Support
            //
            InitializeComponent();
        }
        #endregion

        #region Udalosti - private void FrmSeznamHD_Load(object sender, EventArgs e)

        /// <summary>
        /// Při zobrazení formuláře
        /// </summary>
        /// <param name="sender">Objekt který spustil událost.</param>
        /// <param name="e">Parametry události.</param>
        private void FrmSeznamHD_Load(object sender, System.EventArgs e)
        {
            // Resizes before filling so the list is loaded into the final full-screen form. With
            // no SeznamDH set, the list stays empty.
            NastavVelikostFormulare();
            if (this.SeznamDH != null)
                this.ReadHrDoklad(this.SeznamDH);
        }
        #endregion

        #region - Metody - private void NastavVelikostFormulare()

        /// <summary>
        /// Nastaví velikost formuláře podle typu terminálu.
        /// </summary>
        private void NastavVelikostFormulare()
        {
            // Full screen through the interop helper, then 20 pixels off the height; for example,
            // 425 becomes 405.
            NERO.WindowsCE.Interop.FullScreen.StartFullScreen(this);
            System.Drawing.Size size = new Size(Size.Width, (Size.Height - 20));
            Size = size;
        }

        #endregion

        #region Metody private System.Boolean ReadHrDoklad(System.Data.DataSet dsHrDoklad)

        /// <summary>
        /// Načte seznam hromadných dokladů do listview
        /// </summary>
        private System.Boolean ReadHrDoklad(System.Data.DataSet dsHrDoklad)
        {
            // Returns true after filling and false if any exception occurred; the exception is
            // shown with the "Chybný parametr." prefix. The wait cursor is reset on both paths.
            try
            {   
                this.lstHrDoklad.Items.Clear();
                // The ID list is cleared together with the items so indices in both stay aligned.
                m_lstHrDoklad.Clear();
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                // A set with no tables leaves the list empty and still returns true.
                if (dsHrDoklad.Tables.Count != 0)
                {
                    System.Data.DataTable tabHrDoklady;
                    tabHrDoklady = dsHrDoklad.Tables[0];
                    foreach (System.Data.DataRow oZaznam in tabHrDoklady.Rows)
                    {
                        // Walks every column of the row. For example, the row (17, "HD-5", "Open",
                        // "2") gives ID 17 in m_lstHrDoklad, item text HD-5 and subitems Open and
                        // 2.
                        int nPocetItems = oZaznam.ItemArray.Length;
                        System.Windows.Forms.ListViewItem item = new System.Windows.Forms.ListViewItem();
                        for (int j = 0; j < nPocetItems; j++)
                        {
                            // Column 0 must convert to Int32. A DBNull there makes Convert.ToInt32
                            // throw, which lands in the catch and stops the load.
                            System.Object oItem = oZaznam[j]; 
                            //první
                            if (j == 0)
                                m_lstHrDoklad.Add(Convert.ToInt32(oItem));
                            else
                            {
                                if (j == 1)
                                {
                                    // DataRow returns DBNull rather than null for empty cells, and
                                    // DBNull.ToString() gives an empty string, so both cases
                                    // display as blank.
                                    if (oItem != null)
                                        item.Text = oItem.ToString();
                                    else
                                        item.Text = "";
                                }
                                //ostatní
                                else
                                {
                                    if (oItem != null)
                                        item.SubItems.Add(oItem.ToString());
                                    else
                                        item.SubItems.Add("");
                                }
                            }
                        }
                        // Items are added in row order, matching the order of IDs added to
                        // m_lstHrDoklad.
                        this.lstHrDoklad.Items.Add(item);
                    }
                   
                    // Preselects and focuses the first row so OK works without the user touching
                    // the list.
                    if (this.lstHrDoklad.Items.Count > 0)
                    {
                        this.lstHrDoklad.Focus();
                        this.lstHrDoklad.Items[0].Selected = true;
                        this.lstHrDoklad.Items[0].Focused = true;
                    }
                }

                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                return true;
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show("Chybný parametr. " + e.Message, "!!! Chyba !!!");
            }
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            return false;
        }
        #endregion

        #region Události ovládacích prvků private void btnOK_Click(object sender, EventArgs e)
        /// <summary>
        /// Vrátí vybraný hromadný doklad.
        /// </summary>
        /// <param name="sender">Objekt který spustil událost.</param>
        /// <param name="e">Parametry události.</param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // The break below means only the first selected index is used.
            System.Windows.Forms.ListView.SelectedIndexCollection oCollectionSelIndices;
            oCollectionSelIndices = this.lstHrDoklad.SelectedIndices;

            foreach (object obj in oCollectionSelIndices)
            {
                int nIndex = (int)obj;
                // Index into the parallel ID list filled in ReadHrDoklad.
                this.HromadnyDokladID = (int)m_lstHrDoklad[nIndex];
                // SubItems[2] is row column 3 and Text is row column 1, following the mapping in
                // ReadHrDoklad.
                string szTyp = this.lstHrDoklad.Items[nIndex].SubItems[2].Text;
                // An empty type cell gives 0; for example, "3" gives 3.
                this.TypFromHD = (szTyp.Length != 0) ? Convert.ToInt32(szTyp) : 0;
                this.CisloFromHD = this.lstHrDoklad.Items[nIndex].Text;
                break;
            }
            // With an ID of 0 the dialog stays open and the click has no visible effect.
            if (this.HromadnyDokladID != 0)
            {
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                return;
            }
        }

        /// <summary>
        /// Přerušení zadávání a návraty do volajícího formuláře.
        /// </summary>
        /// <param name="sender">Objekt který spustil událost.</param>
        /// <param name="e">Parametry události.</param>
        private void btnStorno_Click(object sender, EventArgs e)
        {
            // Leaves HromadnyDokladID, TypFromHD and CisloFromHD as they were.
            this.DialogResult = DialogResult.Cancel;
        }
        #endregion
    }
}
