/*
 * Shows the rows of a DataSet supplied by the caller in a full-screen list and lets the user pick
 * one, declare that none applies, or cancel. The constructor's type code chooses the column
 * headers and which buttons are visible. The caller then assigns dsCteckaVydej before showing the
 * form, because the Load handler reads it into the list. Each row's first column is kept out of
 * sight in an ArrayList whose indices match the ListView items, so a selection can be turned back
 * into that integer id. After the dialog closes, the caller reads nIDLotoReturn, szPoziceReturn or
 * bIsNotLoto, depending on which button set DialogResult.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using SpecialScreen = NERO.WindowsCE.Interop;

namespace TalteFen
{
	public class FormInfo_Big : System.Windows.Forms.Form
	{
        private System.Windows.Forms.ColumnHeader Cislo;
        private System.Windows.Forms.ColumnHeader Nazev;
        private System.Windows.Forms.ColumnHeader Nacteno;
        private System.Windows.Forms.ColumnHeader lIDCteckaVydej;
        private System.Windows.Forms.ColumnHeader PoziceCtecka;
        private System.Windows.Forms.ColumnHeader Obal;
        private System.Windows.Forms.ColumnHeader ZboziCtecka;
        private System.Windows.Forms.ColumnHeader Kusu;
        private System.Windows.Forms.TextBox txtInfo;
        private System.Windows.Forms.ListView lstZbyva;
        private System.Windows.Forms.Button butStorno;
        private System.Windows.Forms.ColumnHeader Paleta;
        private System.Windows.Forms.ColumnHeader Pozice;
        private System.Windows.Forms.ColumnHeader Zbozi;
        private System.Windows.Forms.ColumnHeader Pocet;
        private System.Windows.Forms.ColumnHeader CisloZb;
        private System.Windows.Forms.Button btnSelLoto;
        private System.Windows.Forms.Button btnNeniLoto;
        private System.Data.DataSet _dsZbozi;
        
        /// <summary>
        /// Type code passed to the constructor. Load checks it for 33 to retitle the form, and
        /// btnSelLoto_Click checks it for 36 to return position text instead of an id.
        /// </summary>
        private int m_nTyp=0;
        private int m_nIDLotoReturn=0;
        private string m_szPoziceReturn = "";
        /// <summary>
        /// Ids from column 0 of each row, in the same order as lstZbyva.Items, so index i here
        /// belongs to list item i.
        /// </summary>
        private ArrayList _lstZbyva = new ArrayList();
        /// <summary>
        /// Set only by the Není loto button, and cleared in the constructor and again on Load.
        /// </summary>
        private bool m_bIsNotLoto = false;
		
        public FormInfo_Big(int lTyp)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            
            m_nTyp = lTyp;
            // Codes 31 and 33 replace the designer's five columns with three and hide both extra
            // buttons, leaving only Storno to close the dialog.
            if(lTyp==31)
            {
                //Cislo
                this.Cislo = new System.Windows.Forms.ColumnHeader();
                this.Cislo.Text = "Číslo";
                this.Cislo.Width = 80;
                //Nazev
                this.Nazev = new System.Windows.Forms.ColumnHeader();
                this.Nazev.Text = "Název";
                this.Nazev.Width = 100;
                //Nacteno
                this.Nacteno = new System.Windows.Forms.ColumnHeader();
                this.Nacteno.Text = "Načteno";
                this.Nacteno.Width = 50;
                // lstZbyva
                this.lstZbyva.Columns.Clear();
                this.lstZbyva.Columns.Add(this.Cislo);
                this.lstZbyva.Columns.Add(this.Nazev);
                this.lstZbyva.Columns.Add(this.Nacteno);

                btnSelLoto.Visible = false;
                btnNeniLoto.Visible = false;
            }
            else if (lTyp == 33)
            {
                //Cislo
                this.Cislo = new System.Windows.Forms.ColumnHeader();
                this.Cislo.Text = "Číslo";
                this.Cislo.Width = 80;
                //Nazev
                this.Nazev = new System.Windows.Forms.ColumnHeader();
                this.Nazev.Text = "Název";
                this.Nazev.Width = 100;
                //Nacteno
                this.Nacteno = new System.Windows.Forms.ColumnHeader();
                this.Nacteno.Text = "Načteno";
                this.Nacteno.Width = 50;
                // lstZbyva
                this.lstZbyva.Columns.Clear();
                this.lstZbyva.Columns.Add(this.Cislo);
                this.lstZbyva.Columns.Add(this.Nazev);
                this.lstZbyva.Columns.Add(this.Nacteno);
                
                btnSelLoto.Visible = false;
                btnNeniLoto.Visible = false;
            }
            else if (lTyp == 34)
            {
            }
            else if (lTyp == 35)
            {
                // Code 35 keeps the designer's columns but leaves only Storno.
                btnSelLoto.Visible = false;
                btnNeniLoto.Visible = false;
            }
            else if (lTyp == 36)
            {
                // Code 36 turns the select button into a position picker, so btnSelLoto_Click
                // returns the text of the first displayed column instead of an id.
                this.Text = "Výběr pozice";
                btnSelLoto.Text = "Vyber pozici";
                btnNeniLoto.Visible = false;
                
                //lIDCteckaVydej
                this.lIDCteckaVydej = new System.Windows.Forms.ColumnHeader();
                //PoziceCtecka
                this.PoziceCtecka = new System.Windows.Forms.ColumnHeader();
                //Obal
                this.Obal = new System.Windows.Forms.ColumnHeader();
                //ZboziCtecka
                this.ZboziCtecka = new System.Windows.Forms.ColumnHeader();
                //Kusu
                this.Kusu = new System.Windows.Forms.ColumnHeader();
                            
                this.lIDCteckaVydej.Text = "lID";
                this.lIDCteckaVydej.Width = 10;
                this.PoziceCtecka.Text = "Pozice";
                this.PoziceCtecka.Width = 50;
                this.Obal.Text = "Obal";
                this.Obal.Width = 100;
                this.ZboziCtecka.Text = "Zboží";
                this.ZboziCtecka.Width = 100;
                this.Kusu.Text = "Kusů";
                this.Kusu.Width = 50;
                
                // lstZbyva
                this.lstZbyva.Columns.Clear();
                // Only four headers are added, and row column 0 never reaches the list, so row
                // columns 1 to 4 land under Pozice, Obal, Zboží and Kusů in that order.
                this.lstZbyva.Columns.Add(this.PoziceCtecka);
                this.lstZbyva.Columns.Add(this.Obal);
                this.lstZbyva.Columns.Add(this.ZboziCtecka);
                this.lstZbyva.Columns.Add(this.Kusu);
            }
            m_bIsNotLoto = false;            
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
			base.Dispose (disposing);
		}

        /// <summary>
        /// Designer layout for a 638 by 425 client area. It holds the five default columns used by
        /// codes 34 and 35, a hidden read-only info box, and key handlers that route the '0' key to
        /// Storno. ControlBox is off, so closing goes through the buttons or that key.
        /// </summary>
        private void InitializeComponent()
        {
            this.butStorno = new System.Windows.Forms.Button();
            this.txtInfo = new System.Windows.Forms.TextBox();
            this.lstZbyva = new System.Windows.Forms.ListView();
            this.Paleta = new System.Windows.Forms.ColumnHeader();
            this.Pozice = new System.Windows.Forms.ColumnHeader();
            this.CisloZb = new System.Windows.Forms.ColumnHeader();
            this.Zbozi = new System.Windows.Forms.ColumnHeader();
            this.Pocet = new System.Windows.Forms.ColumnHeader();
            this.btnSelLoto = new System.Windows.Forms.Button();
            this.btnNeniLoto = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // butStorno
            // 
            this.butStorno.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.butStorno.Location = new System.Drawing.Point(484, 381);
            this.butStorno.Name = "butStorno";
            this.butStorno.Size = new System.Drawing.Size(149, 41);
            this.butStorno.TabIndex = 4;
            this.butStorno.Text = "Storno";
            this.butStorno.Click += new System.EventHandler(this.butStorno_Click);
            this.butStorno.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // txtInfo
            // 
            this.txtInfo.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtInfo.Location = new System.Drawing.Point(158, 336);
            this.txtInfo.Multiline = true;
            this.txtInfo.Name = "txtInfo";
            this.txtInfo.ReadOnly = true;
            this.txtInfo.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtInfo.Size = new System.Drawing.Size(142, 41);
            this.txtInfo.TabIndex = 3;
            this.txtInfo.Visible = false;
            this.txtInfo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtInfo_KeyPress);
            // 
            // lstZbyva
            // 
            this.lstZbyva.Columns.Add(this.Paleta);
            this.lstZbyva.Columns.Add(this.Pozice);
            this.lstZbyva.Columns.Add(this.CisloZb);
            this.lstZbyva.Columns.Add(this.Zbozi);
            this.lstZbyva.Columns.Add(this.Pocet);
            this.lstZbyva.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.lstZbyva.FullRowSelect = true;
            this.lstZbyva.Location = new System.Drawing.Point(4, 0);
            this.lstZbyva.Name = "lstZbyva";
            this.lstZbyva.Size = new System.Drawing.Size(629, 330);
            this.lstZbyva.TabIndex = 2;
            this.lstZbyva.View = System.Windows.Forms.View.Details;
            // 
            // Paleta
            // 
            this.Paleta.Text = "Paleta";
            this.Paleta.Width = 100;
            // 
            // Pozice
            // 
            this.Pozice.Text = "Pozice";
            this.Pozice.Width = 60;
            // 
            // CisloZb
            // 
            this.CisloZb.Text = "Číslo zb.";
            this.CisloZb.Width = 80;
            // 
            // Zbozi
            // 
            this.Zbozi.Text = "Zboží";
            this.Zbozi.Width = 90;
            // 
            // Pocet
            // 
            this.Pocet.Text = "Počet";
            this.Pocet.Width = 50;
            // 
            // btnSelLoto
            // 
            this.btnSelLoto.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.btnSelLoto.Location = new System.Drawing.Point(4, 336);
            this.btnSelLoto.Name = "btnSelLoto";
            this.btnSelLoto.Size = new System.Drawing.Size(148, 41);
            this.btnSelLoto.TabIndex = 1;
            this.btnSelLoto.Text = "Vyber loto";
            this.btnSelLoto.Click += new System.EventHandler(this.btnSelLoto_Click);
            // 
            // btnNeniLoto
            // 
            this.btnNeniLoto.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.btnNeniLoto.Location = new System.Drawing.Point(3, 383);
            this.btnNeniLoto.Name = "btnNeniLoto";
            this.btnNeniLoto.Size = new System.Drawing.Size(149, 39);
            this.btnNeniLoto.TabIndex = 0;
            this.btnNeniLoto.Text = "Není loto";
            this.btnNeniLoto.Click += new System.EventHandler(this.btnNeniLoto_Click);
            // 
            // FormInfo_Big
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(638, 425);
            this.ControlBox = false;
            this.Controls.Add(this.btnNeniLoto);
            this.Controls.Add(this.btnSelLoto);
            this.Controls.Add(this.lstZbyva);
            this.Controls.Add(this.txtInfo);
            this.Controls.Add(this.butStorno);
            this.MaximizeBox = false;
            this.Name = "FormInfo_Big";
            this.Text = "Zbývá";
            this.Load += new System.EventHandler(this.FormInfo_Load);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FormInfo_KeyPress);
            this.ResumeLayout(false);

        }
        
        /// <summary>
        /// Wired only to Storno's KeyPress. Backspace is ignored, and Enter on Storno is turned
        /// into '0' so that it cancels through SetKey just like the zero key.
        /// </summary>
        private void but_KeyPress(object sender, KeyPressEventArgs e)
        {
            char cText = e.KeyChar;
            if (cText==8)
                return;         // Backspace - nedelam nic

            // Kurzorove sipky - nemam je
            if (cText=='\r' && sender.GetType()==typeof(Button))
            {
                Button btn = (Button)sender;
                if( btn==this.butStorno)
                    cText = '0';
            }
            else if (sender.GetType()==typeof(TextBox))
            {
                if( cText=='0')
                {
                    TextBox txt = (TextBox)sender;
                    if (txt==txtInfo)
                    {
                        // A '0' typed into the info box is marked handled so it is not inserted;
                        // SetKey still cancels afterwards.
                        e.Handled=true;
                    }
                }
            }
            SetKey(cText, e);
        }

        /// <summary>
        /// Key dispatcher shared by the form, the info box and Storno. '0' cancels the dialog;
        /// every other character passes through with Handled left as the caller set it.
        /// </summary>
        public void SetKey(char cText, KeyPressEventArgs e)
        {
            switch(cText)
            {
                case '0':
                    butStorno.Focus();
                    butStorno_Click(butStorno, e);
                    // Marking the key handled keeps the '0' from reaching the control that had
                    // focus.
                    e.Handled=true;         // kdyz se sem pride
                    break;
            }
        }
        
        /// <summary>
        /// Result of btnSelLoto_Click for codes other than 36: the column 0 id of the chosen row,
        /// or 0 when nothing was chosen.
        /// </summary>
        public int nIDLotoReturn 
        {
            set {m_nIDLotoReturn=value;}
            get {return(m_nIDLotoReturn);}
        }
        
        /// <summary>
        /// Result for code 36: the chosen row's text from data column 1, or an empty string.
        /// </summary>
        public string szPoziceReturn 
        {
            set {m_szPoziceReturn=value;}
            get {return(m_szPoziceReturn);}
        }
        
        public string szInfo    // pro editbox
        {
            // Writes straight into the info box, which the designer leaves hidden.
            set {txtInfo.Text=value;}
            get {return(txtInfo.Text);}
        }
        
        /// <summary>
        /// Must be assigned before the form loads, since FormInfo_Load fills the list from it; only
        /// table 0 is read.
        /// </summary>
        public DataSet dsCteckaVydej //jen je vyber a do db se pak zapise ctecka
        {
            set {_dsZbozi=value;}
            get {return(_dsZbozi);}
        }
        public bool bIsNotLoto
        {
            set { m_bIsNotLoto = value; }
            get { return (m_bIsNotLoto); }
        }
       
        private void butStorno_Click(object sender, System.EventArgs e)
        {
            // Setting DialogResult closes a modal form; on Cancel the return properties keep
            // whatever they held before.
            this.DialogResult=DialogResult.Cancel;
        }
        
        private void FormInfo_KeyPress(object sender, KeyPressEventArgs e)
        {
            char cText = e.KeyChar;
            SetKey(cText, e);
        }
        private void txtInfo_KeyPress(object sender, KeyPressEventArgs e)
        {
            char cText = e.KeyChar;
            SetKey(cText, e);
        }
        
        private void FormInfo_Load(object sender, System.EventArgs e)
        {
            // The form is sized first, then filled, then retitled for code 33. The bool from
            // ReadZbozi is discarded, because a failed read has already shown its message box.
            NastavVelikostFormulare();
            ReadZbozi(dsCteckaVydej);

            if (m_nTyp == 33)
            {
                this.Text = "Neúplné zboží";
            }
            m_bIsNotLoto = false;
        }
        
        private void NastavVelikostFormulare()
        {
            SpecialScreen.FullScreen.StartFullScreen(this);
            // Whatever height the full-screen call leaves, it is cut by 20 pixels; the width
            // stays.
            Size sz = new Size(this.Size.Width, this.Size.Height-20);
            this.Size=sz;
        }

        /// <summary>
        /// Refills both the ListView and the id list from table 0, one item per row, so their
        /// indices stay aligned. Any exception, such as a null data set or a column 0 value
        /// Convert.ToInt32 cannot convert, shows an error box and returns false. A data set with no
        /// tables leaves the list empty and returns true.
        /// </summary>
        private bool ReadZbozi(DataSet dsZbozi)
        {
            try
            {
                lstZbyva.Items.Clear();
                // Clearing the id list together with the items keeps index i of each pointing at
                // the same row on reload.
                _lstZbyva.Clear();
                Cursor.Current = Cursors.WaitCursor;
                if (dsZbozi.Tables.Count>0)
                {
                    DataTable tbl = dsZbozi.Tables[0];
                    object obj;
                    ListViewItem lvi;
                    int n;
                    foreach(DataRow dr in tbl.Rows)
                    {
                        // Example: a row (17, "A1", "Box", "Item", 5) adds 17 to the id list and a
                        // list item with text "A1" and subitems "Box", "Item" and "5".
                        n = dr.ItemArray.Length;
                        lvi = new ListViewItem();
                        for(int i=0;i<n;i++)
                        {
                            obj = dr[i];
                            if (i==0)   //lstZbyva.Doplnek = lID v tabulce CteckaZbozi; _lstZbyva = koresponduje s ListView
                            {
                                _lstZbyva.Add(Convert.ToInt32(obj));
                            }
                            else if (i == 1)
                            {
                                // A database null arrives as DBNull, whose ToString is empty, so
                                // such cells show blank.
                                if (obj!=null)
                                    lvi.Text=obj.ToString();
                                else lvi.Text ="";
                            }
                            else
                            {
                                if (obj!=null)
                                    lvi.SubItems.Add(obj.ToString());
                                else lvi.SubItems.Add("");
                            }
                        }

                        lstZbyva.Items.Add(lvi);
                    }
                    // zavoleni na prvni zaznam, aby se zobrazil radek tabulky jako defaultni,neaktivni
                    if (lstZbyva.Items.Count > 0)
                    {
                        // Preselecting row 0 lets the select button work at once, since
                        // btnSelLoto_Click requires a focused, selected item.
                        lstZbyva.Focus();
                        lstZbyva.Items[0].Selected = true;
                        lstZbyva.Items[0].Focused = true;
                    }
                }
                return true;
            }
            catch(Exception ex)
            {
                MessageBox.Show("Chybný parametr. "+ex.Message,"!!! Chyba !!!");
            }
            finally
            {
                // Runs on success and on failure, so the wait cursor never stays.
                Cursor.Current = Cursors.Default;
            }
            return false;
        }

        /// <summary>
        /// Returns either an id (every code but 36) or a position text (36) for the selected row.
        /// It then closes with OK even when nothing was selected, so 0 or an empty string is how
        /// the caller sees no selection.
        /// </summary>
        private void btnSelLoto_Click(object sender, System.EventArgs e)
        {
            int index;
            int id;
            if (m_nTyp!=36) //neni cteckazbozi
            {
                if (lstZbyva.Items.Count>0 && lstZbyva.FocusedItem.Focused && lstZbyva.FocusedItem.Selected)
                {
                    // SelectedIndices[0] indexes both lists. For example, selecting the second of
                    // rows with ids 17 and 42 gives index 1 and returns 42.
                    index = lstZbyva.SelectedIndices[0];
                    id = Convert.ToInt32(_lstZbyva[index]);
                    m_nIDLotoReturn=id;
                }
                else
                {
                    // new int() is 0.
                    m_nIDLotoReturn = new int();
                }
            }
            else
            {
                if (lstZbyva.Items.Count > 0 && lstZbyva.FocusedItem.Focused && lstZbyva.FocusedItem.Selected)
                {
                    index = lstZbyva.SelectedIndices[0];
                    // The item text is data column 1 of the row.
                    m_szPoziceReturn = lstZbyva.Items[index].Text;
                }
                else
                {
                    m_szPoziceReturn ="";
                }
            }
            
            this.DialogResult=DialogResult.OK;
        }

        private void btnNeniLoto_Click(object sender, System.EventArgs e)
        {
            // Closes with OK like the select button; only this flag tells the caller it was the
            // "none" choice, and the other return values are left untouched.
            m_bIsNotLoto = true;
            this.DialogResult = DialogResult.OK;
        }
    }
}
