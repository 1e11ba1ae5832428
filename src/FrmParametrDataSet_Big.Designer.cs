namespace TalteFen
{
    partial class FrmParametrDataSet_Big
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnKonec = new System.Windows.Forms.Button();
            this.lblParametr = new System.Windows.Forms.Label();
            this.txtCarKod = new System.Windows.Forms.TextBox();
            this.listParametry = new System.Windows.Forms.ListView();
            this.lIDCteckaParam = new System.Windows.Forms.ColumnHeader();
            this.Parametr = new System.Windows.Forms.ColumnHeader();
            this.Hodnota = new System.Windows.Forms.ColumnHeader();
            this.IDCisParam = new System.Windows.Forms.ColumnHeader();
            this.Povinost = new System.Windows.Forms.ColumnHeader();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnKeyboard = new System.Windows.Forms.Button();
            this.klavesnice = new Microsoft.WindowsCE.Forms.InputPanel();
            this.SuspendLayout();
            // 
            // btnKonec
            // 
            this.btnKonec.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.btnKonec.Location = new System.Drawing.Point(483, 370);
            this.btnKonec.Name = "btnKonec";
            this.btnKonec.Size = new System.Drawing.Size(149, 52);
            this.btnKonec.TabIndex = 0;
            this.btnKonec.Text = "Konec";
            this.btnKonec.Click += new System.EventHandler(this.btnKonec_Click);
            // 
            // lblParametr
            // 
            this.lblParametr.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.lblParametr.Location = new System.Drawing.Point(67, 289);
            this.lblParametr.Name = "lblParametr";
            this.lblParametr.Size = new System.Drawing.Size(513, 35);
            this.lblParametr.Text = "Naskenujte parametr (Vybraný parametr)";
            this.lblParametr.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // txtCarKod
            // 
            this.txtCarKod.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtCarKod.Location = new System.Drawing.Point(98, 327);
            this.txtCarKod.Name = "txtCarKod";
            this.txtCarKod.Size = new System.Drawing.Size(457, 31);
            this.txtCarKod.TabIndex = 2;
            this.txtCarKod.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtCarKod_KeyPress);
            // 
            // listParametry
            // 
            this.listParametry.Columns.Add(this.lIDCteckaParam);
            this.listParametry.Columns.Add(this.Parametr);
            this.listParametry.Columns.Add(this.Hodnota);
            this.listParametry.Columns.Add(this.IDCisParam);
            this.listParametry.Columns.Add(this.Povinost);
            this.listParametry.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.listParametry.FullRowSelect = true;
            this.listParametry.Location = new System.Drawing.Point(0, 3);
            this.listParametry.Name = "listParametry";
            this.listParametry.Size = new System.Drawing.Size(632, 283);
            this.listParametry.TabIndex = 3;
            this.listParametry.View = System.Windows.Forms.View.Details;
            this.listParametry.SelectedIndexChanged += new System.EventHandler(this.listParametry_SelectedIndexChanged);
            // 
            // lIDCteckaParam
            // 
            this.lIDCteckaParam.Text = "lIDCteckaParam";
            this.lIDCteckaParam.Width = 0;
            // 
            // Parametr
            // 
            this.Parametr.Text = "Parametr";
            this.Parametr.Width = 174;
            // 
            // Hodnota
            // 
            this.Hodnota.Text = "Hodnota";
            this.Hodnota.Width = 184;
            // 
            // IDCisParam
            // 
            this.IDCisParam.Text = "IDCisParam";
            this.IDCisParam.Width = 0;
            // 
            // Povinost
            // 
            this.Povinost.Text = "Pov.";
            this.Povinost.Width = 35;
            // 
            // btnOK
            // 
            this.btnOK.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.btnOK.Location = new System.Drawing.Point(5, 370);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(149, 52);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnKeyboard
            // 
            this.btnKeyboard.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.btnKeyboard.Location = new System.Drawing.Point(5, 308);
            this.btnKeyboard.Name = "btnKeyboard";
            this.btnKeyboard.Size = new System.Drawing.Size(72, 50);
            this.btnKeyboard.TabIndex = 7;
            this.btnKeyboard.Text = "K";
            this.btnKeyboard.Click += new System.EventHandler(this.btnKeyboard_Click);
            // 
            // FrmParametrDataSet_Big
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(638, 425);
            this.ControlBox = false;
            this.Controls.Add(this.btnKeyboard);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.listParametry);
            this.Controls.Add(this.txtCarKod);
            this.Controls.Add(this.lblParametr);
            this.Controls.Add(this.btnKonec);
            this.Name = "FrmParametrDataSet_Big";
            this.Text = "Sběr parametrů";
            this.Load += new System.EventHandler(this.FrmParametrDataSet_Load);
            this.Closed += new System.EventHandler(this.FrmParametrDataSet_Big_Closed);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Button btnKonec;
        private System.Windows.Forms.Label lblParametr;
        private System.Windows.Forms.TextBox txtCarKod;
        private System.Windows.Forms.ListView listParametry;
        private System.Windows.Forms.ColumnHeader lIDCteckaParam;
        private System.Windows.Forms.ColumnHeader Parametr;
        private System.Windows.Forms.ColumnHeader Hodnota;
        private System.Windows.Forms.ColumnHeader IDCisParam;
        private System.Windows.Forms.ColumnHeader Povinost;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnKeyboard;
        private Microsoft.WindowsCE.Forms.InputPanel klavesnice;
    }
}
