/*
 * Shows the rows of a caller-supplied DataSet in a full-screen, large-font list. DsSeznam must be
 * set before the form loads, because Load fills the list only when it is non-null. Only the first
 * table is read: each row becomes a list item, and its first column is kept as an integer in a
 * side list and shown in a zero-width column. The single button, labelled "Storno", closes the
 * form with DialogResult.OK.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace TalteFen
{//-------------------------------------------------------------------------------
    public class FrmSeznamZbPrijem_Big : System.Windows.Forms.Form
    {//---------------------------------------------------------------------------
        private System.Windows.Forms.ListView lstSeznamPr;
        private System.Windows.Forms.ColumnHeader lID;
        private System.Windows.Forms.ColumnHeader Paleta;
        private System.Windows.Forms.ColumnHeader Zbozi;
        private System.Windows.Forms.ColumnHeader NazevZb;
        private System.Windows.Forms.ColumnHeader Pocet;
        private System.Windows.Forms.Button btnOK;
        private System.Data.DataSet v;
    /// <summary>
    /// Integer value of each displayed row's first column, added in the same order as the list
    /// items, so index i here matches list item i.
    /// </summary>
    private System.Collections.ArrayList m_lstSeznam = new System.Collections.ArrayList();
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		public FrmSeznamZbPrijem_Big()
		{//-------------------------
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			//
		}
    /// <summary>
    /// A plain accessor over the DataSet field. The form does not copy or modify the DataSet.
    /// </summary>
    public DataSet DsSeznam { get => v; set => v = value; }
    private void FrmSeznamZbPrijem_Big_Load(object sender, EventArgs e)
		{//------------------------------------------------------------
			NastavVelikostFormulare();
			//
			if(DsSeznam != null) ReadSeznam();
			//
		}
		private void NastavVelikostFormulare()
		{//---------------------------------
			NERO.WindowsCE.Interop.FullScreen.StartFullScreen(this);
			// The form goes full screen, then its height is reduced by 20 pixels.
			System.Drawing.Size velkost_limit = new System.Drawing.Size(this.Size.Width, this.Size.Height-20);
			this.Size = velkost_limit;
		}
		/// <summary>
		/// Rebuilds the list from scratch and returns true, or false after showing an error. The
		/// wait cursor is restored on both paths.
		/// </summary>
		private bool ReadSeznam()
		{//---------------------
			bool bRet;
			try 
			{//try...
				//
				if(lstSeznamPr != null) lstSeznamPr.Items.Clear();
				m_lstSeznam.Clear();
            //
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
				//
				if(DsSeznam.Tables.Count != 0)
				{
            // Columns map to list columns by position: column 0 goes to the hidden ID column, and
            // later columns become subitems in order.
            DataTable table = DsSeznam.Tables[0];
            foreach (DataRow row in table.Rows)
            {
                System.Windows.Forms.ListViewItem itm = new System.Windows.Forms.ListViewItem();
                int columnN = row.ItemArray.Length;
                //
                for (int i = 0; i < columnN; i++)
                {
                    object o = row[i];
                    if (i == 0)
                    {
                        // The first column must convert to Int32, so "15" or 15 work. A DBNull or
                        // non-numeric value throws, which ends the loop and leaves only earlier
                        // rows in the list.
                        m_lstSeznam.Add(System.Convert.ToInt32(o));
                        //
                        if (o != null)
                            itm.Text = o.ToString();
                        else
                            itm.Text = "";
                    }
                    else
                    {
                        // DBNull cells show as empty text because their ToString returns "".
                        if (o != null)
                            itm.SubItems.Add(o.ToString());
                        else
                            itm.SubItems.Add("");
                    }

                }

                //
                if (lstSeznamPr != null) lstSeznamPr.Items.Add(itm);
            }//
            //
            if (lstSeznamPr != null)
            {
                // Focuses the list and highlights the first row so the handheld's keys act on the
                // list straight away.
                if (lstSeznamPr.Items.Count > 0)
                {
                    lstSeznamPr.Focus();
                    lstSeznamPr.Items[0].Selected = true;
                    lstSeznamPr.Items[0].Focused = true;
                }
            }
        }
				//
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				//
				bRet = true;
			}
			catch(System.Exception e)
			{
				// Any exception during filling lands here; rows added before the failure remain
				// visible.
				System.Windows.Forms.MessageBox.Show("Chybný parametr. " + e.Message, "!!! Chyba !!!");
				//
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				//
				bRet = false;
			}
			//
			return bRet;
		}
		/// <summary>
		/// The button's text is "Storno", but it returns DialogResult.OK.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{//----------------------------------------------------------
			this.DialogResult = DialogResult.OK;
		}
	protected override void Dispose(bool disposing) 
	{//---------------------------------------------
      if (disposing && components != null) 
      {//disposing...
		  components.Dispose();
      }
      base.Dispose(disposing);
	}
	#region Windows Form Designer generated code
	/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{//-------------------------------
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
			this.lstSeznamPr.Dock = System.Windows.Forms.DockStyle.Top;
			this.lstSeznamPr.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
			this.lstSeznamPr.FullRowSelect = true;
			this.lstSeznamPr.Location = new System.Drawing.Point(0, 0);
			this.lstSeznamPr.Name = "lstSeznamPr";
			this.lstSeznamPr.Size = new System.Drawing.Size(638, 324);
			this.lstSeznamPr.TabIndex = 12;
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
			this.Paleta.Width = 150;
			// 
			// Zbozi
			// 
			this.Zbozi.Text = "Číslo zboží";
			this.Zbozi.Width = 180;
			// 
			// NazevZb
			// 
			this.NazevZb.Text = "Název zboží";
			this.NazevZb.Width = 200;
			// 
			// Pocet
			// 
			this.Pocet.Text = "Počet";
			this.Pocet.Width = 100;
			// 
			// btnOK
			// 
			this.btnOK.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
			this.btnOK.Location = new System.Drawing.Point(483, 353);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(152, 69);
			this.btnOK.TabIndex = 11;
			this.btnOK.Text = "Storno";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// FrmSeznamZbPrijem_Big
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(638, 425);
			this.ControlBox = false;
			this.Controls.Add(this.lstSeznamPr);
			this.Controls.Add(this.btnOK);
			this.Name = "FrmSeznamZbPrijem_Big";
			this.Text = "Seznam zboží";
			this.Load += new System.EventHandler(this.FrmSeznamZbPrijem_Big_Load);
			this.ResumeLayout(false);
		}
	#endregion
	}
}
