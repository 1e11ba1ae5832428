namespace TalteFen
{
    partial class FrmKontPrijEANHromad_Big
    {
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            this.label6 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.lblInfo = new System.Windows.Forms.Label();
            this.butPrerusit = new System.Windows.Forms.Button();
            this.butStorno = new System.Windows.Forms.Button();
            this.txtPocetBaleni = new System.Windows.Forms.TextBox();
            this.txtPaleta = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.lblJednBal = new System.Windows.Forms.Label();
            this.butUkoncit = new System.Windows.Forms.Button();
            this.butJiny = new System.Windows.Forms.Button();
            this.txtZbozi = new System.Windows.Forms.TextBox();
            this.txtCislo = new System.Windows.Forms.TextBox();
            this.txtNazev = new System.Windows.Forms.TextBox();
            this.lblJedn = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtPocetJednotek = new System.Windows.Forms.TextBox();
            this.butSeznam = new System.Windows.Forms.Button();
            this.butKrokZpet = new System.Windows.Forms.Button();
            this.cbCisBaleni = new System.Windows.Forms.ComboBox();
            this.btnSeznamZbozi = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label6
            // 
            this.label6.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.label6.Location = new System.Drawing.Point(48, 119);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(66, 27);
            this.label6.Text = "Zboží";
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.label4.Location = new System.Drawing.Point(48, 230);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(122, 37);
            this.label4.Text = "Počet balení";
            // 
            // lblInfo
            // 
            this.lblInfo.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.lblInfo.Location = new System.Drawing.Point(3, 0);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(631, 77);
            // 
            // butPrerusit
            // 
            this.butPrerusit.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.butPrerusit.Location = new System.Drawing.Point(5, 364);
            this.butPrerusit.Name = "butPrerusit";
            this.butPrerusit.Size = new System.Drawing.Size(149, 49);
            this.butPrerusit.TabIndex = 16;
            this.butPrerusit.Text = "Přerušit";
            this.butPrerusit.Click += new System.EventHandler(this.butPrerusit_Click);
            this.butPrerusit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // butStorno
            // 
            this.butStorno.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.butStorno.Location = new System.Drawing.Point(482, 364);
            this.butStorno.Name = "butStorno";
            this.butStorno.Size = new System.Drawing.Size(149, 49);
            this.butStorno.TabIndex = 18;
            this.butStorno.Text = "Storno";
            this.butStorno.Click += new System.EventHandler(this.butStorno_Click);
            this.butStorno.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // txtPocetBaleni
            // 
            this.txtPocetBaleni.AcceptsTab = true;
            this.txtPocetBaleni.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtPocetBaleni.Location = new System.Drawing.Point(253, 233);
            this.txtPocetBaleni.Name = "txtPocetBaleni";
            this.txtPocetBaleni.Size = new System.Drawing.Size(71, 31);
            this.txtPocetBaleni.TabIndex = 7;
            this.txtPocetBaleni.TextChanged += new System.EventHandler(this.txtPocetBaleni_TextChanged);
            this.txtPocetBaleni.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPocetBaleni_KeyPress);
            // 
            // txtPaleta
            // 
            this.txtPaleta.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtPaleta.Location = new System.Drawing.Point(253, 82);
            this.txtPaleta.Name = "txtPaleta";
            this.txtPaleta.ReadOnly = true;
            this.txtPaleta.Size = new System.Drawing.Size(305, 31);
            this.txtPaleta.TabIndex = 3;
            this.txtPaleta.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // label5
            // 
            this.label5.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.label5.Location = new System.Drawing.Point(48, 86);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(76, 23);
            this.label5.Text = "Paleta";
            // 
            // lblJednBal
            // 
            this.lblJednBal.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.lblJednBal.Location = new System.Drawing.Point(330, 230);
            this.lblJednBal.Name = "lblJednBal";
            this.lblJednBal.Size = new System.Drawing.Size(38, 31);
            // 
            // butUkoncit
            // 
            this.butUkoncit.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.butUkoncit.Location = new System.Drawing.Point(482, 311);
            this.butUkoncit.Name = "butUkoncit";
            this.butUkoncit.Size = new System.Drawing.Size(149, 47);
            this.butUkoncit.TabIndex = 15;
            this.butUkoncit.Text = "Ukončit";
            this.butUkoncit.Click += new System.EventHandler(this.butUkoncit_Click);
            this.butUkoncit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // butJiny
            // 
            this.butJiny.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.butJiny.Location = new System.Drawing.Point(243, 364);
            this.butJiny.Name = "butJiny";
            this.butJiny.Size = new System.Drawing.Size(149, 49);
            this.butJiny.TabIndex = 17;
            this.butJiny.Text = "Jiný počet";
            this.butJiny.Click += new System.EventHandler(this.butJiny_Click);
            this.butJiny.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // txtZbozi
            // 
            this.txtZbozi.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtZbozi.Location = new System.Drawing.Point(253, 119);
            this.txtZbozi.Name = "txtZbozi";
            this.txtZbozi.Size = new System.Drawing.Size(305, 31);
            this.txtZbozi.TabIndex = 4;
            this.txtZbozi.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtZbozi_KeyPress);
            // 
            // txtCislo
            // 
            this.txtCislo.AcceptsTab = true;
            this.txtCislo.Enabled = false;
            this.txtCislo.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtCislo.Location = new System.Drawing.Point(253, 156);
            this.txtCislo.Name = "txtCislo";
            this.txtCislo.ReadOnly = true;
            this.txtCislo.Size = new System.Drawing.Size(305, 31);
            this.txtCislo.TabIndex = 6;
            // 
            // txtNazev
            // 
            this.txtNazev.Enabled = false;
            this.txtNazev.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtNazev.Location = new System.Drawing.Point(253, 193);
            this.txtNazev.Name = "txtNazev";
            this.txtNazev.ReadOnly = true;
            this.txtNazev.Size = new System.Drawing.Size(305, 31);
            this.txtNazev.TabIndex = 5;
            // 
            // lblJedn
            // 
            this.lblJedn.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.lblJedn.Location = new System.Drawing.Point(330, 270);
            this.lblJedn.Name = "lblJedn";
            this.lblJedn.Size = new System.Drawing.Size(38, 31);
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.label2.Location = new System.Drawing.Point(48, 269);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(143, 39);
            this.label2.Text = "Počet jednotek";
            // 
            // txtPocetJednotek
            // 
            this.txtPocetJednotek.AcceptsTab = true;
            this.txtPocetJednotek.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtPocetJednotek.Location = new System.Drawing.Point(253, 270);
            this.txtPocetJednotek.Name = "txtPocetJednotek";
            this.txtPocetJednotek.ReadOnly = true;
            this.txtPocetJednotek.Size = new System.Drawing.Size(71, 31);
            this.txtPocetJednotek.TabIndex = 10;
            this.txtPocetJednotek.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPocetJednotek_KeyPress);
            // 
            // butSeznam
            // 
            this.butSeznam.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.butSeznam.Location = new System.Drawing.Point(243, 311);
            this.butSeznam.Name = "butSeznam";
            this.butSeznam.Size = new System.Drawing.Size(149, 47);
            this.butSeznam.TabIndex = 1;
            this.butSeznam.Text = "Zboží NO";
            this.butSeznam.Click += new System.EventHandler(this.butSeznam_Click);
            // 
            // butKrokZpet
            // 
            this.butKrokZpet.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.butKrokZpet.Location = new System.Drawing.Point(160, 366);
            this.butKrokZpet.Name = "butKrokZpet";
            this.butKrokZpet.Size = new System.Drawing.Size(149, 47);
            this.butKrokZpet.TabIndex = 0;
            this.butKrokZpet.Text = "Krok zpět";
            this.butKrokZpet.Visible = false;
            this.butKrokZpet.Click += new System.EventHandler(this.butKrokZpet_Click);
            // 
            // cbCisBaleni
            // 
            this.cbCisBaleni.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.cbCisBaleni.Location = new System.Drawing.Point(402, 230);
            this.cbCisBaleni.Name = "cbCisBaleni";
            this.cbCisBaleni.Size = new System.Drawing.Size(156, 31);
            this.cbCisBaleni.TabIndex = 19;
            this.cbCisBaleni.SelectedIndexChanged += new System.EventHandler(this.cbCisBaleni_SelectedIndexChanged);
            // 
            // btnSeznamZbozi
            // 
            this.btnSeznamZbozi.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.btnSeznamZbozi.Location = new System.Drawing.Point(5, 311);
            this.btnSeznamZbozi.Name = "btnSeznamZbozi";
            this.btnSeznamZbozi.Size = new System.Drawing.Size(149, 49);
            this.btnSeznamZbozi.TabIndex = 28;
            this.btnSeznamZbozi.Text = "Seznam zb.";
            this.btnSeznamZbozi.Click += new System.EventHandler(this.btnSeznamZbozi_Click);
            // 
            // FrmKontPrijEANHromad_Big
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(638, 425);
            this.ControlBox = false;
            this.Controls.Add(this.btnSeznamZbozi);
            this.Controls.Add(this.cbCisBaleni);
            this.Controls.Add(this.butKrokZpet);
            this.Controls.Add(this.butSeznam);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.txtPaleta);
            this.Controls.Add(this.txtZbozi);
            this.Controls.Add(this.txtNazev);
            this.Controls.Add(this.txtCislo);
            this.Controls.Add(this.txtPocetBaleni);
            this.Controls.Add(this.lblJednBal);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtPocetJednotek);
            this.Controls.Add(this.lblJedn);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.butUkoncit);
            this.Controls.Add(this.butPrerusit);
            this.Controls.Add(this.butJiny);
            this.Controls.Add(this.butStorno);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmKontPrijEANHromad_Big";
            this.Text = "Kontrola příjmu";
            this.Load += new System.EventHandler(this.FrmPrijemKos_Load);
            this.Closed += new System.EventHandler(this.FrmKontPrijEANHromad_Big_Closed);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frm_KeyPress);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button butStorno;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.Button butPrerusit;
        private System.Windows.Forms.Label label5;
        public System.Data.DataSet m_dsCisSkoda;
        private System.Windows.Forms.TextBox txtPaleta;
        private System.Windows.Forms.Button butUkoncit;
        private System.Windows.Forms.TextBox txtZbozi;
        private System.Windows.Forms.TextBox txtCislo;
        private System.Windows.Forms.TextBox txtNazev;
        private System.Windows.Forms.Label lblJednBal;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtPocetBaleni;
        private System.Windows.Forms.TextBox txtPocetJednotek;
        private System.Windows.Forms.Label lblJedn;
        private System.Windows.Forms.Button butJiny;
        private System.Windows.Forms.Button butSeznam;
        private System.Windows.Forms.Button butKrokZpet;
        private System.Windows.Forms.ComboBox cbCisBaleni;
        private System.Windows.Forms.Button btnSeznamZbozi;

    }
}
