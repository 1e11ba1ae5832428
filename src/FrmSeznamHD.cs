/*
 * Shows the bulk documents from the first table of SeznamDH and returns the one the user picks.
 * ReadHrDoklad keeps column 0 of each row as an int ID in m_lstHrDoklad, at the same index as the
 * list item. It shows column 1 as item text and the remaining columns as subitems. OK copies the
 * first selected row's ID, type and number into the properties and closes with OK only for a
 * non-zero ID; Storno closes with Cancel.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

namespace TalteFen
{
	/// <summary>
	/// Seznam hromadnych dokladu.
	/// </summary>
	public class FrmSeznamHD : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnStorno;
		private System.Windows.Forms.ListView lstHrDoklad;
		private System.Windows.Forms.ColumnHeader HromadDokl;
        private System.Windows.Forms.ColumnHeader Stav;
        private System.Windows.Forms.ColumnHeader Typ;

        #region Atributy

        /// <summary>
        /// Input rows and the results read by the caller after the dialog closes: ID, type and
        /// document number of the chosen row.
        /// </summary>
        private DataSet m_dsSeznangDH;
        private int m_HromadnyDokladID;
        private int m_nTypFromHD;
        private string m_sCisloFromHD;

        #region Properties
        public DataSet SeznamDH
        {
            get { return m_dsSeznangDH; }
            set { m_dsSeznangDH = value; }
        }

        public int HromadnyDokladID
        {
            get { return m_HromadnyDokladID; }
            set { m_HromadnyDokladID = value; }
        }

        public int TypFromHD
        {
            get { return m_nTypFromHD; }
            set { m_nTypFromHD = value; }
        }

        public string CisloFromHD
        {
            get { return m_sCisloFromHD; }
            set { m_sCisloFromHD = value; }
        }
        #endregion

        /// <summary>
        /// IDs from column 0, in row order, so index i here matches item i of lstHrDoklad.
        /// </summary>
        private System.Collections.ArrayList m_lstHrDoklad = new System.Collections.ArrayList();
        #endregion

        private System.ComponentModel.IContainer components = null;


		public FrmSeznamHD()
		{
			InitializeComponent();
		}

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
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
            this.btnOK.Location = new System.Drawing.Point(3, 210);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(90, 50);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnStorno
            // 
            this.btnStorno.Location = new System.Drawing.Point(141, 210);
            this.btnStorno.Name = "btnStorno";
            this.btnStorno.Size = new System.Drawing.Size(90, 50);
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
            this.lstHrDoklad.Size = new System.Drawing.Size(234, 191);
            this.lstHrDoklad.TabIndex = 2;
            this.lstHrDoklad.View = System.Windows.Forms.View.Details;
            // 
            // HromadDokl
            // 
            this.HromadDokl.Text = "Hr. doklad";
            this.HromadDokl.Width = 110;
            // 
            // Stav
            // 
            this.Stav.Text = "Stav";
            this.Stav.Width = 120;
            // 
            // Typ
            // 
            this.Typ.Text = "Typ";
            this.Typ.Width = 60;
            // 
            // FrmSeznamHD
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(234, 263);
            this.ControlBox = false;
            this.Controls.Add(this.lstHrDoklad);
            this.Controls.Add(this.btnStorno);
            this.Controls.Add(this.btnOK);
            this.Name = "FrmSeznamHD";
            this.Text = "Seznam hromadných dokladů";
            this.Load += new System.EventHandler(this.FrmSeznamHD_Load);
            this.ResumeLayout(false);
        }
        #endregion

        #region Pomocné metody

        /// <summary>
        /// Metoda pro načtení hromadných dokladů
        /// </summary>
        private bool ReadHrDoklad(DataSet dsHrDoklad) {
            // Rebuilds both the list and the ID array from the first table. Returns false if any
            // row throws, leaving the rows read so far in place.
            bool isRead;

            try {
                lstHrDoklad.Items.Clear();
                m_lstHrDoklad.Clear();

                Cursor.Current = Cursors.WaitCursor;

                if (dsHrDoklad.Tables.Count > 0) {
                    DataTable dt = dsHrDoklad.Tables[0];

                    foreach (DataRow row in dt.Rows) {

                        object col;
                        int nCol = row.ItemArray.Length;

                        ListViewItem lvi = new ListViewItem();

                        for (int i = 0; i < nCol; i++) {

                            // Null cells come back as DBNull, whose text is empty. Convert.ToInt32
                            // of a DBNull ID throws and sends control to the catch.
                            col = row[i];
                            if (i == 0)
                                m_lstHrDoklad.Add(Convert.ToInt32(col));
                            else {
                                if (i == 1) {
                                    if (col != null)
                                        lvi.Text = col.ToString();
                                    else
                                        lvi.Text = "";
                                } else {
                                    if (col != null)
                                        lvi.SubItems.Add(col.ToString());
                                    else
                                        lvi.SubItems.Add("");
                                }

                            }
                        }

                        lstHrDoklad.Items.Add(lvi);
                    }
                    // Selects and focuses the first row so OK works without touching the list.
                    if (lstHrDoklad.Items.Count > 0) {
                        lstHrDoklad.Focus();
                        lstHrDoklad.Items[0].Selected = true;
                        lstHrDoklad.Items[0].Focused = true;
                    }
                }
                Cursor.Current = Cursors.Default;
                isRead = true;

            } catch (Exception ex) {
                // Shows the exception text and restores the cursor, which the success path does
                // after the loop.
                MessageBox.Show("Chybný parametr. " + ex.Message, "!!! Chyba !!!");
                #region error
                Cursor.Current = Cursors.Default;
                isRead = false;
                #endregion
            }

            return isRead;
        }
        #endregion

        #region Events
        /// <summary>
        /// Goes full screen, then fills the list only if SeznamDH was set before showing; otherwise
        /// the list stays empty.
        /// </summary>
        private void FrmSeznamHD_Load(object sender, System.EventArgs e)
        {
            NastavVelikostFormulare();
            
            if (SeznamDH != null)
                 ReadHrDoklad(SeznamDH);
        }
        #endregion

        #region Nastaveni vhodne velikosti formulare
        /// <summary>
        /// Nastavi vhodnou velikost formulare
        /// </summary>
        private void NastavVelikostFormulare()
        {
            // Full screen, then 20 pixels less height, as in the other forms.
            NERO.WindowsCE.Interop.FullScreen.StartFullScreen(this);
            this.Size = new Size(this.Size.Width, this.Size.Height - 20);
        }
        #endregion

        private void btnStorno_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }



        #region VYBER HROMADNEHO DOKLADU DO NOVEHO FORMA PRIJEM HD

        private void btnOK_Click(object sender, System.EventArgs e)
        {

          
			// Only the first selected index is used; the loop breaks after it.
			ListView.SelectedIndexCollection myIndices = lstHrDoklad.SelectedIndices;

			foreach(object ix in myIndices)
			{
                // Ulozeni vybraneho radku seznamu ///
				int index = (int)ix;
				// The item index doubles as the index into m_lstHrDoklad, which holds the ID not
				// shown in the list.
				HromadnyDokladID = (int)m_lstHrDoklad[index];
                // Text (SubItems[0]) and SubItems[2] hold row columns 1 and 3, since column 0
                // sits in m_lstHrDoklad. An empty type text counts as 0.
                string szTyp     = lstHrDoklad.Items[index].SubItems[2].Text;
                TypFromHD        = (szTyp.Length != 0) ? Convert.ToInt32(szTyp) : 0;
                // The item text is column 1 of the row.
                CisloFromHD      = lstHrDoklad.Items[index].Text;	
                
                break;
			}
                /// Kontrola ulozeni indexu ///
            if (HromadnyDokladID != 0)
            {
                // With no selection the ID keeps its prior value; if that is the default 0, the
                // dialog stays open.
                this.DialogResult = DialogResult.OK;
            }
        }
        #endregion

    }
		
}
