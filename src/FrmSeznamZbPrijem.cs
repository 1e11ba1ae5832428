/*
 * Shows the rows of the first table of DsSeznam in a list and closes with OK when its only button,
 * labelled Storno, is pressed. ReadSeznam puts column 0 both into m_lstSeznam as an int and into
 * the item text, which sits under the zero-width lID column. Every other column becomes a subitem
 * in order. Loading runs once from the Load event and only when DsSeznam is set.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Data;

using CallWebServicesProject;

namespace TalteFen
{
	/// <summary>
	/// Descript : Vypse seznam prene nactenych dat WS do DataSetu ve fomatu ID polje1
	/// </summary>
	public class FrmSeznamZbPrijem : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListView lstSeznamPr;
		private System.Windows.Forms.ColumnHeader lID;
		private System.Windows.Forms.ColumnHeader Paleta;
		private System.Windows.Forms.ColumnHeader Zbozi;
		private System.Windows.Forms.ColumnHeader NazevZb;
		private System.Windows.Forms.ColumnHeader Pocet;
		private System.Windows.Forms.Button btnOK;

        #region Atributy

        private DataSet m_dsSeznam;

        #region Properties
  
        public DataSet DsSeznam
        {
            get { return m_dsSeznam; }
            set { m_dsSeznam = value; }
        }
        
        #endregion

        /// <summary>
        /// Column 0 of each row as an int, in row order, matching item indexes in lstSeznamPr.
        /// </summary>
        private System.Collections.ArrayList m_lstSeznam = new System.Collections.ArrayList();
        #endregion

		private System.ComponentModel.IContainer components = null;

		public FrmSeznamZbPrijem()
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
            this.lstSeznamPr = new System.Windows.Forms.ListView();
            this.lID = new System.Windows.Forms.ColumnHeader();
            this.Paleta = new System.Windows.Forms.ColumnHeader();
            this.Zbozi = new System.Windows.Forms.ColumnHeader();
            this.NazevZb = new System.Windows.Forms.ColumnHeader();
            this.Pocet = new System.Windows.Forms.ColumnHeader();
            this.btnOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lstSeznamPr
            // 
            this.lstSeznamPr.Columns.Add(this.lID);
            this.lstSeznamPr.Columns.Add(this.Paleta);
            this.lstSeznamPr.Columns.Add(this.Zbozi);
            this.lstSeznamPr.Columns.Add(this.NazevZb);
            this.lstSeznamPr.Columns.Add(this.Pocet);
            this.lstSeznamPr.FullRowSelect = true;
            this.lstSeznamPr.Location = new System.Drawing.Point(0, 3);
            this.lstSeznamPr.Name = "lstSeznamPr";
            this.lstSeznamPr.Size = new System.Drawing.Size(234, 191);
            this.lstSeznamPr.TabIndex = 10;
            this.lstSeznamPr.View = System.Windows.Forms.View.Details;
            // 
            // lID
            // 
            this.lID.Text = "lID";
            this.lID.Width = 0;
            // 
            // Paleta
            // 
            this.Paleta.Text = "Paleta";
            this.Paleta.Width = 50;
            // 
            // Zbozi
            // 
            this.Zbozi.Text = "Číslo zb.";
            this.Zbozi.Width = 60;
            // 
            // NazevZb
            // 
            this.NazevZb.Text = "Název zb.";
            this.NazevZb.Width = 65;
            // 
            // Pocet
            // 
            this.Pocet.Text = "Počet";
            this.Pocet.Width = 55;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(141, 210);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(90, 50);
            this.btnOK.TabIndex = 9;
            this.btnOK.Text = "Storno";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // FrmSeznamZbPrijem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(234, 263);
            this.ControlBox = false;
            this.Controls.Add(this.lstSeznamPr);
            this.Controls.Add(this.btnOK);
            this.Name = "FrmSeznamZbPrijem";
            this.Text = "Seznam zboží";
            this.Load += new System.EventHandler(this.FrmSeznamZbPrijem_Load);
            this.ResumeLayout(false);
        }
        #endregion


        #region Pomocné metody

        /// <summary>
        /// Metoda pro načtení seznamu zboží
        /// </summary>
        private bool ReadSeznam()
        {
            // Clears and refills the list from the first table. Returns false and shows the
            // exception text if any row fails.
            bool isRead;

            try
            {
                if(lstSeznamPr != null)  lstSeznamPr.Items.Clear();
                m_lstSeznam.Clear();

                Cursor.Current = Cursors.WaitCursor;

                // A DataSet without tables leaves the list empty and still returns true.
                if (DsSeznam.Tables.Count > 0)
                {
                    DataTable dt = DsSeznam.Tables[0];

                    foreach (DataRow row in dt.Rows)
                    {

                        object col;
                        int nCol = row.ItemArray.Length;

                        ListViewItem lvi = new ListViewItem();

                        for (int i = 0; i < nCol; i++)
                        {

                            col = row[i];
                            if (i == 0)
                            {
                                // Converts before the null check, so a DBNull or non-numeric ID
                                // throws here and ends the read in the catch.
                                m_lstSeznam.Add(Convert.ToInt32(col));
                                if (col != null)
                                    lvi.Text = col.ToString();
                                else
                                    lvi.Text = "";
                            }
                            else
                            {
                                if (col != null)
                                    lvi.SubItems.Add(col.ToString());
                                else
                                    lvi.SubItems.Add("");
                            }
                           
                                
                        }

                        // Adds the item only after all of its columns are processed.
                        if (lstSeznamPr != null) lstSeznamPr.Items.Add(lvi);
                    }
                    if (lstSeznamPr != null)
                    {
                        // Selects and focuses the first row when any row was added.
                        if (lstSeznamPr.Items.Count > 0)
                        {
                            lstSeznamPr.Focus();
                            lstSeznamPr.Items[0].Selected = true;
                            lstSeznamPr.Items[0].Focused = true;
                        }
                    }
                }
                Cursor.Current = Cursors.Default;
                isRead = true;

            }
            catch (Exception ex)
            {
                MessageBox.Show("Chybný parametr. " + ex.Message, "!!! Chyba !!!");
                Cursor.Current = Cursors.Default;
                isRead = false;
            }

            return isRead;
        }
        #endregion

        #region Events
        private void FrmSeznamZbPrijem_Load(object sender, System.EventArgs e)
        {
            NastavVelikostFormulare();
            
            // Goes full screen, then reads the list only when the caller has assigned the DataSet.
            if (DsSeznam != null)  ReadSeznam();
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

        #region Storno

        /// <summary>
        /// The button is labelled Storno but the dialog result is OK.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        #endregion
		
		
	}
}
