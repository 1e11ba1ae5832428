namespace TalteFen
{
    partial class FrmKontVydEANHrBeldevik_Big
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblInfo = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.txtSarze = new System.Windows.Forms.TextBox();
            this.txtNazev = new System.Windows.Forms.TextBox();
            this.txtZbozi = new System.Windows.Forms.TextBox();
            this.txtPocet = new System.Windows.Forms.TextBox();
            this.butUlozit = new System.Windows.Forms.Button();
            this.butZbyva = new System.Windows.Forms.Button();
            this.butStorno = new System.Windows.Forms.Button();
            this.butPrerusit = new System.Windows.Forms.Button();
            this.txtJednotka = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblInfo
            // 
            this.lblInfo.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.lblInfo.Location = new System.Drawing.Point(3, 223);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(632, 82);
            // 
            // label6
            // 
            this.label6.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.label6.Location = new System.Drawing.Point(79, 63);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(75, 31);
            this.label6.Text = "Zboží";
            // 
            // txtSarze
            // 
            this.txtSarze.AcceptsTab = true;
            this.txtSarze.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtSarze.Location = new System.Drawing.Point(160, 137);
            this.txtSarze.Name = "txtSarze";
            this.txtSarze.ReadOnly = true;
            this.txtSarze.Size = new System.Drawing.Size(370, 31);
            this.txtSarze.TabIndex = 3;
            // 
            // txtNazev
            // 
            this.txtNazev.AcceptsTab = true;
            this.txtNazev.Enabled = false;
            this.txtNazev.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtNazev.Location = new System.Drawing.Point(160, 100);
            this.txtNazev.Name = "txtNazev";
            this.txtNazev.ReadOnly = true;
            this.txtNazev.Size = new System.Drawing.Size(370, 31);
            this.txtNazev.TabIndex = 4;
            // 
            // txtZbozi
            // 
            this.txtZbozi.AcceptsTab = true;
            this.txtZbozi.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtZbozi.Location = new System.Drawing.Point(160, 63);
            this.txtZbozi.Name = "txtZbozi";
            this.txtZbozi.ReadOnly = true;
            this.txtZbozi.Size = new System.Drawing.Size(370, 31);
            this.txtZbozi.TabIndex = 5;
            // 
            // txtPocet
            // 
            this.txtPocet.AcceptsTab = true;
            this.txtPocet.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtPocet.Location = new System.Drawing.Point(160, 174);
            this.txtPocet.Name = "txtPocet";
            this.txtPocet.Size = new System.Drawing.Size(267, 31);
            this.txtPocet.TabIndex = 6;
            this.txtPocet.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPocet_KeyPress);
            // 
            // butUlozit
            // 
            this.butUlozit.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.butUlozit.Location = new System.Drawing.Point(474, 308);
            this.butUlozit.Name = "butUlozit";
            this.butUlozit.Size = new System.Drawing.Size(149, 46);
            this.butUlozit.TabIndex = 7;
            this.butUlozit.Text = "&2 Uložit";
            this.butUlozit.Click += new System.EventHandler(this.butUlozit_Click);
            // 
            // butZbyva
            // 
            this.butZbyva.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.butZbyva.Location = new System.Drawing.Point(15, 308);
            this.butZbyva.Name = "butZbyva";
            this.butZbyva.Size = new System.Drawing.Size(149, 46);
            this.butZbyva.TabIndex = 8;
            this.butZbyva.Text = "&3 Seznam";
            this.butZbyva.Click += new System.EventHandler(this.butZbyva_Click);
            // 
            // butStorno
            // 
            this.butStorno.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.butStorno.Location = new System.Drawing.Point(474, 360);
            this.butStorno.Name = "butStorno";
            this.butStorno.Size = new System.Drawing.Size(149, 48);
            this.butStorno.TabIndex = 9;
            this.butStorno.Text = "&0 Storno";
            this.butStorno.Click += new System.EventHandler(this.butStorno_Click);
            // 
            // butPrerusit
            // 
            this.butPrerusit.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.butPrerusit.Location = new System.Drawing.Point(15, 360);
            this.butPrerusit.Name = "butPrerusit";
            this.butPrerusit.Size = new System.Drawing.Size(149, 48);
            this.butPrerusit.TabIndex = 10;
            this.butPrerusit.Text = "&1 Přeruš";
            this.butPrerusit.Click += new System.EventHandler(this.butPrerusit_Click);
            // 
            // txtJednotka
            // 
            this.txtJednotka.Enabled = false;
            this.txtJednotka.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtJednotka.Location = new System.Drawing.Point(450, 174);
            this.txtJednotka.Name = "txtJednotka";
            this.txtJednotka.ReadOnly = true;
            this.txtJednotka.Size = new System.Drawing.Size(80, 31);
            this.txtJednotka.TabIndex = 11;
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.label4.Location = new System.Drawing.Point(79, 174);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(59, 31);
            this.label4.Text = "Počet";
            // 
            // FrmKontVydEANHrBeldevik_Big
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(638, 425);
            this.ControlBox = false;
            this.Controls.Add(this.label4);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.txtSarze);
            this.Controls.Add(this.txtNazev);
            this.Controls.Add(this.txtZbozi);
            this.Controls.Add(this.txtPocet);
            this.Controls.Add(this.butUlozit);
            this.Controls.Add(this.butZbyva);
            this.Controls.Add(this.butStorno);
            this.Controls.Add(this.butPrerusit);
            this.Controls.Add(this.txtJednotka);
            this.Name = "FrmKontVydEANHrBeldevik_Big";
            this.Text = "Kontrola na výdeji";
            this.Load += new System.EventHandler(this.FrmKontVydEANHrBeldevik_Load);
            this.Closed += new System.EventHandler(FrmKontVydEANHrBeldevik_Big_Closed);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FrmKontVydEANHrBeldevik_KeyPress);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtSarze;
        private System.Windows.Forms.TextBox txtNazev;
        private System.Windows.Forms.TextBox txtZbozi;
        private System.Windows.Forms.TextBox txtPocet;
        private System.Windows.Forms.Button butUlozit;
        private System.Windows.Forms.Button butZbyva;
        private System.Windows.Forms.Button butStorno;
        private System.Windows.Forms.Button butPrerusit;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtJednotka;
    }
}
