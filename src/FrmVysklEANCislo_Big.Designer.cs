namespace TalteFen
{
    partial class FrmVysklEANCislo_Big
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
            this.btnSeznamHD = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.txtDoklad = new System.Windows.Forms.TextBox();
            this.butStorno = new System.Windows.Forms.Button();
            this.lblInfo = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnSeznamHD
            // 
            this.btnSeznamHD.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.btnSeznamHD.Location = new System.Drawing.Point(40, 326);
            this.btnSeznamHD.Name = "btnSeznamHD";
            this.btnSeznamHD.Size = new System.Drawing.Size(149, 55);
            this.btnSeznamHD.TabIndex = 8;
            this.btnSeznamHD.Text = "Seznam dokladů";
            this.btnSeznamHD.Click += new System.EventHandler(this.btnSeznamHD_Click);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.label1.Location = new System.Drawing.Point(40, 123);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(186, 29);
            this.label1.Text = "Číslo dokladu";
            // 
            // txtDoklad
            // 
            this.txtDoklad.AcceptsTab = true;
            this.txtDoklad.Font = new System.Drawing.Font("Tahoma", 20F, System.Drawing.FontStyle.Regular);
            this.txtDoklad.Location = new System.Drawing.Point(40, 155);
            this.txtDoklad.Name = "txtDoklad";
            this.txtDoklad.ReadOnly = true;
            this.txtDoklad.Size = new System.Drawing.Size(544, 39);
            this.txtDoklad.TabIndex = 6;
            this.txtDoklad.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtDoklad_KeyPress);
            // 
            // butStorno
            // 
            this.butStorno.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.butStorno.Location = new System.Drawing.Point(435, 326);
            this.butStorno.Name = "butStorno";
            this.butStorno.Size = new System.Drawing.Size(149, 55);
            this.butStorno.TabIndex = 7;
            this.butStorno.Text = "Konec";
            this.butStorno.Click += new System.EventHandler(this.butStorno_Click);
            // 
            // lblInfo
            // 
            this.lblInfo.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.lblInfo.Location = new System.Drawing.Point(40, 0);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(544, 112);
            // 
            // FrmVysklEANCislo_Big
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(638, 425);
            this.ControlBox = false;
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.btnSeznamHD);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtDoklad);
            this.Controls.Add(this.butStorno);
            this.Name = "FrmVysklEANCislo_Big";
            this.Text = "Číslo";
            this.Load += new System.EventHandler(this.FrmVysklEANCislo_Big_Load);
            this.Closed += new System.EventHandler(this.FrmVysklEANCislo_Big_Closed);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Button btnSeznamHD;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtDoklad;
        private System.Windows.Forms.Button butStorno;
        private System.Windows.Forms.Label lblInfo;
    }
}
