/*
 * Shows the rows of the first table of a DataSet in a list and lets the user pick one, returning
 * either an ID, a position text, a "not loto" flag or a cancel. The constructor takes a
 * FormHlavni.ETypAkce value that decides the list columns and which buttons are visible. Load then
 * fills the list from dsCteckaVydej, so the caller must set that property before showing the form.
 * The caller reads nIDLotoReturn, szPoziceReturn or bIsNotLoto after the dialog closes. Pressing
 * '0' in the form, the text box or on Storno cancels the dialog.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

namespace TalteFen
{
	public class FormInfo : System.Windows.Forms.Form
	{
		#region DEKLARACE OBJEKTU FORMULARE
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
		#endregion DEKLARACE OBJEKTU FORMULARE

		private System.Windows.Forms.ColumnHeader Paleta;
		private System.Windows.Forms.ColumnHeader Pozice;
		private System.Windows.Forms.ColumnHeader Zbozi;
		private System.Windows.Forms.ColumnHeader Pocet;
		private System.Windows.Forms.ColumnHeader CisloZb;
		private System.Windows.Forms.Button btnSelLoto;
		private System.Windows.Forms.Button btnNeniLoto;
		private System.Data.DataSet _dsZbozi;
		/// <summary>
		/// Action type stored by the constructor; FormInfo_Load and btnSelLoto_Click compare it
		/// with FormHlavni.ETypAkce values to choose their behaviour.
		/// </summary>
		private int m_nTyp = 0;
		private int m_nIDLotoReturn = 0;
		private string m_szPoziceReturn = "";
		/// <summary>
		/// IDs taken from column 0 of each row, in the same order as the lstZbyva items, so a
		/// selected item index is also the index of its ID here.
		/// </summary>
		private ArrayList _lstZbyva = new ArrayList();
		/// <summary>
		/// Reset to false in the constructor and in Load; only btnNeniLoto_Click sets it to true.
		/// </summary>
		private bool m_bIsNotLoto = false;

		/// <summary>
		/// Konstruktor přejímá typ akce pro barevné rozlišení a požadované funkce
		/// </summary>
		/// <param name="lTyp">Typ</param>
		public FormInfo(int lTyp)
		{
			InitializeComponent();
			m_nTyp = lTyp;
			// Each branch either replaces the designer columns or hides buttons;
			// taKomisionalniPrijem and any unlisted value keep the designer's five columns and
			// both buttons.
			if (lTyp == (int) FormHlavni.ETypAkce.taPrijem)
			{
				// Tento skup zajistí chování k PŘÍJMU
				btnSelLoto.Visible = false;
				btnNeniLoto.Visible = false;
			}
			else if (lTyp == (int) FormHlavni.ETypAkce.taVydej)
			{
				// Column 0 of the data goes only into _lstZbyva, so these three headers label data
				// columns 1 to 3.
				Cislo = new System.Windows.Forms.ColumnHeader();
				Nazev = new System.Windows.Forms.ColumnHeader();
				Nacteno = new System.Windows.Forms.ColumnHeader();
				Cislo.Text = "Číslo";
				Cislo.Width = 80;
				Nazev.Text = "Název";
				Nazev.Width = 100;
				Nacteno.Text = "Načteno";
				Nacteno.Width = 50;
				lstZbyva.Columns.Clear();
				lstZbyva.Columns.Add(Cislo);
				lstZbyva.Columns.Add(Nazev);
				lstZbyva.Columns.Add(Nacteno);

				btnSelLoto.Visible = false;
				btnNeniLoto.Visible = false;
			}
			else if (lTyp == (int) FormHlavni.ETypAkce.taPoskozeno)
			{
				Cislo = new System.Windows.Forms.ColumnHeader();
				Nazev = new System.Windows.Forms.ColumnHeader();
				Nacteno = new System.Windows.Forms.ColumnHeader();
				Cislo.Text = "Číslo";
				Cislo.Width = 80;
				Nazev.Text = "Název";
				Nazev.Width = 100;
				Nacteno.Text = "Načteno";
				Nacteno.Width = 50;
				lstZbyva.Columns.Clear();
				lstZbyva.Columns.Add(Cislo);
				lstZbyva.Columns.Add(Nazev);
				lstZbyva.Columns.Add(Nacteno);

				btnSelLoto.Visible = false;
				btnNeniLoto.Visible = false;
			}
			else if (lTyp == (int) FormHlavni.ETypAkce.taKomisionalniPrijem)
			{
			}
			else if (lTyp == (int) FormHlavni.ETypAkce.taKomisionalniVydej)
			{
				// Tento skup zajistí chování k VÝDEJI
				btnSelLoto.Visible = false;
				btnNeniLoto.Visible = false;
			}
			else if (lTyp == (int) FormHlavni.ETypAkce.taVydejNeuplnySoubor)
			{
				// Tento skup zajistí chování aplikace z pohledu převodky
				Text = "Výběr pozice";
				btnSelLoto.Text = "Vyber pozici";
				btnNeniLoto.Visible = false;

				//Globální definice sloupců, u některých se on-the-Fly mění hlavička a šířka
				lIDCteckaVydej = new System.Windows.Forms.ColumnHeader();
				PoziceCtecka = new System.Windows.Forms.ColumnHeader();
				Obal = new System.Windows.Forms.ColumnHeader();
				ZboziCtecka = new System.Windows.Forms.ColumnHeader();
				Kusu = new System.Windows.Forms.ColumnHeader();
				lIDCteckaVydej.Text = "lID";
				lIDCteckaVydej.Width = 10;
				PoziceCtecka.Text = "Pozice";
				PoziceCtecka.Width = 50;
				Obal.Text = "Obal";
				Obal.Width = 100;
				ZboziCtecka.Text = "Zboží";
				ZboziCtecka.Width = 100;
				Kusu.Text = "Kusů";
				Kusu.Width = 50;
				lstZbyva.Columns.Clear();
				// Only four columns are added; the first one shows data column 1, which
				// btnSelLoto_Click returns as the position text in this mode.
				lstZbyva.Columns.Add(PoziceCtecka);
				lstZbyva.Columns.Add(Obal);
				lstZbyva.Columns.Add(ZboziCtecka);
				lstZbyva.Columns.Add(Kusu);
			}
			m_bIsNotLoto = false;
		}

		/// <summary> Clean up any resources being used.</summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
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
			this.butStorno.Location = new System.Drawing.Point(160, 224);
			this.butStorno.Name = "butStorno";
			this.butStorno.Size = new System.Drawing.Size(72, 32);
			this.butStorno.TabIndex = 4;
			this.butStorno.Text = "&0 Storno";
			this.butStorno.Click += new System.EventHandler(this.butStorno_Click);
			this.butStorno.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
			// 
			// txtInfo
			// 
			this.txtInfo.Location = new System.Drawing.Point(104, 200);
			this.txtInfo.Multiline = true;
			this.txtInfo.Name = "txtInfo";
			this.txtInfo.ReadOnly = true;
			this.txtInfo.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtInfo.Size = new System.Drawing.Size(48, 12);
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
			this.lstZbyva.FullRowSelect = true;
			this.lstZbyva.Location = new System.Drawing.Point(4, 0);
			this.lstZbyva.Name = "lstZbyva";
			this.lstZbyva.Size = new System.Drawing.Size(228, 176);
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
			this.btnSelLoto.Location = new System.Drawing.Point(4, 184);
			this.btnSelLoto.Name = "btnSelLoto";
			this.btnSelLoto.Size = new System.Drawing.Size(92, 32);
			this.btnSelLoto.TabIndex = 1;
			this.btnSelLoto.Text = "Vyber loto";
			this.btnSelLoto.Click += new System.EventHandler(this.btnSelLoto_Click);
			// 
			// btnNeniLoto
			// 
			this.btnNeniLoto.Location = new System.Drawing.Point(4, 224);
			this.btnNeniLoto.Name = "btnNeniLoto";
			this.btnNeniLoto.Size = new System.Drawing.Size(92, 32);
			this.btnNeniLoto.TabIndex = 0;
			this.btnNeniLoto.Text = "Není loto";
			this.btnNeniLoto.Click += new System.EventHandler(this.btnNeniLoto_Click);
			// 
			// FormInfo
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(236, 257);
			this.ControlBox = false;
			this.Controls.Add(this.btnNeniLoto);
			this.Controls.Add(this.btnSelLoto);
			this.Controls.Add(this.lstZbyva);
			this.Controls.Add(this.txtInfo);
			this.Controls.Add(this.butStorno);
			this.MaximizeBox = false;
			this.Name = "FormInfo";
			this.Text = "Zbývá";
			this.Load += new System.EventHandler(this.FormInfo_Load);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FormInfo_KeyPress);
			this.ResumeLayout(false);

		}
		#endregion Windows Form Designer generated code

		private void but_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Na backspace nejednej
			char cKey = e.KeyChar;
			if (cKey == 8) return;

			// Pokud pomocí enter poslal to form Submit, tak to vyřeš funkčně jako "0"
			if (cKey == '\r' && sender.GetType() == typeof(System.Windows.Forms.Button))
			{
				System.Windows.Forms.Button btn = (System.Windows.Forms.Button) sender;
				if (btn == butStorno) cKey = '0';
			}

			// Timto zajistim, aby se enter nedostal na textBox, ale nez se vypne.
			else if(sender.GetType() == typeof(System.Windows.Forms.TextBox))
			{
				if (cKey == '0')
				{
					System.Windows.Forms.TextBox txt = (System.Windows.Forms.TextBox) sender;
					if (txt == txtInfo)
					{
						//E je KeyPressEventArgs
						e.Handled = true;
					}
				}
			}
			// Poslu funkci, nez se Form vypne
			SetKey(cKey, e);
		}


		/// <summary>
		/// Shared by every key handler and public, so a caller can forward keys to it; only '0' has
		/// an effect. It runs the Storno click, which closes the dialog with Cancel, and marks the
		/// key handled so the character is not typed anywhere.
		/// </summary>
		public void SetKey(char cText, System.Windows.Forms.KeyPressEventArgs e)
		{
			char r = cText;
			// Storno = "0"
			if (r == '0')
			{
				butStorno.Focus();
				butStorno_Click(butStorno, e);
				e.Handled = true;
			}
		}

		/// <summary>
		/// ID vybrané dávky z komponenty lstZbyva
		/// </summary>
		public int nIDLotoReturn
		{
			// Set by btnSelLoto_Click in every mode except taVydejNeuplnySoubor; 0 means nothing
			// was selected.
			get { return m_nIDLotoReturn; }
			set { m_nIDLotoReturn = value; }
		}

		public string szPoziceReturn
		{
			// Set by btnSelLoto_Click only in taVydejNeuplnySoubor mode; an empty string means
			// nothing was selected.
			get { return m_szPoziceReturn; }
			set { m_szPoziceReturn = value; }
		}

		public string szInfo
		{
			get { return txtInfo.Text; }
			set { txtInfo.Text = value; }
		}

		public System.Data.DataSet dsCteckaVydej
		{
			// Read once by FormInfo_Load; if it is null, ReadZbozi throws inside its try block and
			// shows the error message instead of filling the list.
			get { return _dsZbozi; }
			set { _dsZbozi = value; }
		}

		/// <summary>
		/// Dodatecný odkaz, zda není vybrané loto, nebo se nevybereTZ
		/// </summary>
		public bool bIsNotLoto
		{
			get { return m_bIsNotLoto; }
			set { m_bIsNotLoto = value; }
		}

		private void butStorno_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult on a form shown with ShowDialog closes it and returns that
			// result.
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		}

		private void FormInfo_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			char cKey = e.KeyChar;
			SetKey(cKey, e);
		}

		private void txtInfo_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			char cKey = e.KeyChar;
			SetKey(cKey, e);
		}

		/// <summary>
		/// Funkce pro načítání formuláře
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void FormInfo_Load(object sender, System.EventArgs e)
		{
			// The size is set before the list is filled; the boolean result of ReadZbozi is
			// ignored here.
			NastavVelikostFormulare();

			// Načtou se předměty z _dsZbozi
			ReadZbozi(dsCteckaVydej);

			if (m_nTyp == (int) FormHlavni.ETypAkce.taPoskozeno)
			{
				this.Text = "Neúplné zboží";
			}
			m_bIsNotLoto = false;
		}
		private void NastavVelikostFormulare()
		{
			NERO.WindowsCE.Interop.FullScreen.StartFullScreen(this);
			// Shrinks the full-screen height by 20 pixels while keeping the width.
			System.Drawing.Size vel_formu = new System.Drawing.Size(this.Size.Width, this.Size.Height - 20);
			this.Size = vel_formu;
		}

		/// <summary>
		/// NAPLNĚNÍ COMPONENTY ZOBRAZENÍ DAT PRO UŽIVATELA LOTA
		/// </summary>
		/// <param name="dsZbozi"></param>
		/// <returns></returns>
		private bool ReadZbozi(System.Data.DataSet dsZbozi)
		{
			try
			{
				// Both lists are cleared together so their indices stay aligned.
				lstZbyva.Items.Clear();
				_lstZbyva.Clear();
				Cursor.Current = Cursors.WaitCursor;
				if (dsZbozi.Tables.Count > 0)
				{
					System.Data.DataTable dt = dsZbozi.Tables[0];
					foreach (DataRow rw in dt.Rows)
					{
						// Example: the row (17, "A-01", "Box", 5) adds 17 to _lstZbyva and an item
						// with text "A-01" and subitems "Box" and "5". A non-numeric value in
						// column 0 makes Convert.ToInt32 throw; rows added before that stay in the
						// list, and the method returns false.
						int len = rw.ItemArray.Length;
						System.Windows.Forms.ListViewItem item = new ListViewItem();

						for (int i = 0; i < len; i++)
						{
							object hlavicka = rw[i];//Hodnota konkrétního sloupce
							if (i == 0)
							{
								// První sloupec je vždy ID, předává se do collection _lstZbyva
								_lstZbyva.Add(Convert.ToInt32(hlavicka));
							}
							else if (i == 1)
							{
								// Druhý sloupec jde přímo do textu položky komponenty "lstZbyva"
								if(hlavicka != null)
									item.Text = hlavicka.ToString();
								else
									item.Text = "";
							}
							else
							{
								// Ostatní sloupce se pokládají za sebe do komponenty "lstZbyva"
								if(hlavicka != null)
									item.SubItems.Add(hlavicka.ToString());
								else
									item.SubItems.Add("");
							}
						}

						// Vše se přidá do komponenty "lstZbyva"
						lstZbyva.Items.Add(item);
					}

					// Focus na ListView 
					if(lstZbyva.Items.Count > 0)
					{
						// Preselects the first row, so pressing btnSelLoto without moving in the
						// list returns that row.
						lstZbyva.Focus();
						lstZbyva.Items[0].Selected = true;
						lstZbyva.Items[0].Focused = true;
					}
				} 
				return true;
			}
			catch (System.Exception ex)
			{
				// The exception is shown to the user instead of being rethrown, so Load always
				// continues.
				System.Windows.Forms.MessageBox.Show("Chybný parametr. "  + ex.Message, "!!! Chyba !!!");
			}
			finally
			{
				// Runs on both success and failure, so the wait cursor never stays on screen.
				Cursor.Current = Cursors.Default;
			}
			return false;
		}

		/// <summary>
		/// Uživatel se rozhodl vybrat loto k příhodě
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnSelLoto_Click(object sender, System.EventArgs e)
		{
			// Vyplnění ID
			int i;
			if(m_nTyp != (int) FormHlavni.ETypAkce.taVydejNeuplnySoubor)
			{

				// SelectedIndices[0] is used as the index into _lstZbyva, which relies on
				// ReadZbozi adding items and IDs in the same order. An empty list gives an ID of
				// 0.
				if (lstZbyva.Items.Count > 0 && lstZbyva.FocusedItem.Focused && lstZbyva.FocusedItem.Selected)
				{
					i = lstZbyva.SelectedIndices[0];
					object o = _lstZbyva[i];
					m_nIDLotoReturn = Convert.ToInt32(o);
				}
				else
					m_nIDLotoReturn = 0;
			}
			else
			{
				// Vyplnění pozice
				if (lstZbyva.Items.Count > 0 && lstZbyva.FocusedItem.Focused && lstZbyva.FocusedItem.Selected)
				{
					i = lstZbyva.SelectedIndices[0];
					// The item text is data column 1, which is shown under the "Pozice" header in
					// this mode.
					m_szPoziceReturn = lstZbyva.Items[i].Text;
				}
				else
					m_szPoziceReturn = "";
			}
			// Returns OK even when nothing was selected; the caller tells the two cases apart by
			// the 0 or empty return values.
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
		}

		private void btnNeniLoto_Click(object sender, System.EventArgs e)
		{
			// Leaves nIDLotoReturn and szPoziceReturn unchanged; only the flag tells the caller
			// which button closed the dialog.
			m_bIsNotLoto = true;
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
		}
	}
}
