/*
 * Main menu of the terminal application. It reads the server address, service name, credentials
 * and IDs from appSettings when the form is constructed, and each menu button opens one input form
 * as a modal dialog. Settings reach the opened form through reflection, so every form passed in
 * must expose public settable properties with the names used in OtevriFormular. A digit key acts
 * as a shortcut for the button whose text starts with that digit after the ampersand.
 */
using System;
using System.Configuration;
using System.Reflection;
using System.Windows.Forms;

namespace TalteFen
{
    /// <summary>
    /// Hlavní nabídka terminálu: jedno tlačítko na každou činnost. Adresu serveru, službu, uživatele a
    /// terminál bere z appSettings (TalteFen.exe.config); VelkeFormulare volí formuláře _Big (640 px).
    /// </summary>
    public class FormHlavni : Form
    {
        /// <summary>Typ akce: stejná čísla jako nTyp a FormInfo(nTyp).</summary>
        public enum ETypAkce
        {
            taVydej = 31,
            taPrijem = 32,
            taPoskozeno = 33,
            taKomisionalniPrijem = 34,
            taKomisionalniVydej = 35,
            taVydejNeuplnySoubor = 36
        }

        #region Atributy
        /// <summary>
        /// Field initializers read these values once, when the form is constructed; a missing key
        /// leaves the string null.
        /// </summary>
        private string m_szIPAdresa = ConfigurationManager.AppSettings["IPAdresa"];
        private string m_szSluzba = ConfigurationManager.AppSettings["Sluzba"];
        private string m_szUser = ConfigurationManager.AppSettings["User"];
        private string m_szHeslo = ConfigurationManager.AppSettings["Heslo"];
        /// <summary>
        /// Convert.ToInt32 turns a missing key into 0. Non-numeric text throws FormatException, and
        /// the form is then not created.
        /// </summary>
        private int m_nIDUser = Convert.ToInt32(ConfigurationManager.AppSettings["IDUser"]);
        private int m_nIDBht = Convert.ToInt32(ConfigurationManager.AppSettings["IDBht"]);
        /// <summary>
        /// The comparison is exact and case-sensitive: only the text true selects the large forms,
        /// while True or 1 keeps the small ones.
        /// </summary>
        private bool m_bVelkeFormulare = ConfigurationManager.AppSettings["VelkeFormulare"] == "true";
        #endregion

        #region Objekty
        private System.Windows.Forms.Button btnVyskladneni;
        private System.Windows.Forms.Button btnKontrolaVydeje;
        private System.Windows.Forms.Button btnKompletace;
        private System.Windows.Forms.Button btnVydejPoKusech;
        private System.Windows.Forms.Button btnKontrolaPrijmu;
        private System.Windows.Forms.Button btnPrijemPoKusech;
        private System.Windows.Forms.Button btnVysklAKontrola;
        private System.Windows.Forms.Button btnKontrolaVydejky;
        private System.Windows.Forms.Button btnSkladoveZbozi;
        private System.Windows.Forms.Button btnKonec;
        #endregion

        public FormHlavni()
        {
            InitializeComponent();
        }

        #region nastaveni form
        private void InitializeComponent()
        {
            this.btnVyskladneni = new System.Windows.Forms.Button();
            this.btnKontrolaVydeje = new System.Windows.Forms.Button();
            this.btnKompletace = new System.Windows.Forms.Button();
            this.btnVydejPoKusech = new System.Windows.Forms.Button();
            this.btnKontrolaPrijmu = new System.Windows.Forms.Button();
            this.btnPrijemPoKusech = new System.Windows.Forms.Button();
            this.btnVysklAKontrola = new System.Windows.Forms.Button();
            this.btnKontrolaVydejky = new System.Windows.Forms.Button();
            this.btnSkladoveZbozi = new System.Windows.Forms.Button();
            this.btnKonec = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnVyskladneni
            // 
            this.btnVyskladneni.Location = new System.Drawing.Point(3, 3);
            this.btnVyskladneni.Name = "btnVyskladneni";
            this.btnVyskladneni.Size = new System.Drawing.Size(230, 26);
            this.btnVyskladneni.TabIndex = 0;
            this.btnVyskladneni.Text = "&1 Vyskladnění";
            this.btnVyskladneni.Click += new System.EventHandler(this.btnVyskladneni_Click);
            // 
            // btnKontrolaVydeje
            // 
            this.btnKontrolaVydeje.Location = new System.Drawing.Point(3, 32);
            this.btnKontrolaVydeje.Name = "btnKontrolaVydeje";
            this.btnKontrolaVydeje.Size = new System.Drawing.Size(230, 26);
            this.btnKontrolaVydeje.TabIndex = 1;
            this.btnKontrolaVydeje.Text = "&2 Kontrola výdeje";
            this.btnKontrolaVydeje.Click += new System.EventHandler(this.btnKontrolaVydeje_Click);
            // 
            // btnKompletace
            // 
            this.btnKompletace.Location = new System.Drawing.Point(3, 61);
            this.btnKompletace.Name = "btnKompletace";
            this.btnKompletace.Size = new System.Drawing.Size(230, 26);
            this.btnKompletace.TabIndex = 2;
            this.btnKompletace.Text = "&3 Kompletace";
            this.btnKompletace.Click += new System.EventHandler(this.btnKompletace_Click);
            // 
            // btnVydejPoKusech
            // 
            this.btnVydejPoKusech.Location = new System.Drawing.Point(3, 90);
            this.btnVydejPoKusech.Name = "btnVydejPoKusech";
            this.btnVydejPoKusech.Size = new System.Drawing.Size(230, 26);
            this.btnVydejPoKusech.TabIndex = 3;
            this.btnVydejPoKusech.Text = "&4 Kontrola výdeje po kusech";
            this.btnVydejPoKusech.Click += new System.EventHandler(this.btnVydejPoKusech_Click);
            // 
            // btnKontrolaPrijmu
            // 
            this.btnKontrolaPrijmu.Location = new System.Drawing.Point(3, 119);
            this.btnKontrolaPrijmu.Name = "btnKontrolaPrijmu";
            this.btnKontrolaPrijmu.Size = new System.Drawing.Size(230, 26);
            this.btnKontrolaPrijmu.TabIndex = 4;
            this.btnKontrolaPrijmu.Text = "&5 Kontrola příjmu";
            this.btnKontrolaPrijmu.Click += new System.EventHandler(this.btnKontrolaPrijmu_Click);
            // 
            // btnPrijemPoKusech
            // 
            this.btnPrijemPoKusech.Location = new System.Drawing.Point(3, 148);
            this.btnPrijemPoKusech.Name = "btnPrijemPoKusech";
            this.btnPrijemPoKusech.Size = new System.Drawing.Size(230, 26);
            this.btnPrijemPoKusech.TabIndex = 5;
            this.btnPrijemPoKusech.Text = "&6 Kontrola příjmu po kusech";
            this.btnPrijemPoKusech.Click += new System.EventHandler(this.btnPrijemPoKusech_Click);
            // 
            // btnVysklAKontrola
            // 
            this.btnVysklAKontrola.Location = new System.Drawing.Point(3, 177);
            this.btnVysklAKontrola.Name = "btnVysklAKontrola";
            this.btnVysklAKontrola.Size = new System.Drawing.Size(230, 26);
            this.btnVysklAKontrola.TabIndex = 6;
            this.btnVysklAKontrola.Text = "&7 Vyskladnění s kontrolou";
            this.btnVysklAKontrola.Click += new System.EventHandler(this.btnVysklAKontrola_Click);
            // 
            // btnKontrolaVydejky
            // 
            this.btnKontrolaVydejky.Location = new System.Drawing.Point(3, 206);
            this.btnKontrolaVydejky.Name = "btnKontrolaVydejky";
            this.btnKontrolaVydejky.Size = new System.Drawing.Size(230, 26);
            this.btnKontrolaVydejky.TabIndex = 7;
            this.btnKontrolaVydejky.Text = "&8 Kontrola výdejky";
            this.btnKontrolaVydejky.Click += new System.EventHandler(this.btnKontrolaVydejky_Click);
            // 
            // btnSkladoveZbozi
            // 
            this.btnSkladoveZbozi.Location = new System.Drawing.Point(3, 235);
            this.btnSkladoveZbozi.Name = "btnSkladoveZbozi";
            this.btnSkladoveZbozi.Size = new System.Drawing.Size(230, 26);
            this.btnSkladoveZbozi.TabIndex = 8;
            this.btnSkladoveZbozi.Text = "&9 Skladové zboží";
            this.btnSkladoveZbozi.Click += new System.EventHandler(this.btnSkladoveZbozi_Click);
            // 
            // btnKonec
            // 
            this.btnKonec.Location = new System.Drawing.Point(3, 264);
            this.btnKonec.Name = "btnKonec";
            this.btnKonec.Size = new System.Drawing.Size(230, 26);
            this.btnKonec.TabIndex = 9;
            this.btnKonec.Text = "&0 Konec";
            this.btnKonec.Click += new System.EventHandler(this.btnKonec_Click);
            // 
            // FormHlavni
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(236, 296);
            this.Controls.Add(this.btnKonec);
            this.Controls.Add(this.btnSkladoveZbozi);
            this.Controls.Add(this.btnKontrolaVydejky);
            this.Controls.Add(this.btnVysklAKontrola);
            this.Controls.Add(this.btnPrijemPoKusech);
            this.Controls.Add(this.btnKontrolaPrijmu);
            this.Controls.Add(this.btnVydejPoKusech);
            this.Controls.Add(this.btnKompletace);
            this.Controls.Add(this.btnKontrolaVydeje);
            this.Controls.Add(this.btnVyskladneni);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormHlavni";
            this.Text = "TalteFen";
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FormHlavni_KeyPress);
            this.ResumeLayout(false);

        }
        #endregion

        // Číslice na klávesnici terminálu stiskne tlačítko se stejným číslem.
        private void FormHlavni_KeyPress(object sender, KeyPressEventArgs e)
        {
            foreach (Control ctrl in Controls)
            {
                // The ampersand marks the mnemonic in the button text, so pressing 5 matches "&5
                // Kontrola příjmu". The single-digit prefixes are all different, so at most one
                // button matches.
                if (ctrl is Button && ctrl.Text.StartsWith("&" + e.KeyChar))
                {
                    // Marking the key as handled stops the character from being processed any
                    // further.
                    e.Handled = true;
                    ((Button)ctrl).PerformClick();
                    return;
                }
            }
        }

        /// <summary>
        /// Předá vstupnímu formuláři nastavení terminálu a typ činnosti a otevře ho.
        /// </summary>
        private void OtevriFormular(Form frm, int nTyp)
        {
            // The properties are set before ShowDialog, so the form already holds the settings
            // when it is shown.
            Nastav(frm, "szIPAdresa", m_szIPAdresa);
            Nastav(frm, "szSluzba", m_szSluzba);
            Nastav(frm, "szUser", m_szUser);
            Nastav(frm, "szHeslo", m_szHeslo);
            Nastav(frm, "nIDUser", m_nIDUser);
            Nastav(frm, "nIDBht", m_nIDBht);
            Nastav(frm, "nTyp", nTyp);
            // ShowDialog blocks until the user closes the form. The form is then disposed, so
            // every menu choice creates a fresh instance.
            frm.ShowDialog();
            frm.Dispose();
        }

        private static void Nastav(Form frm, string szVlastnost, object hodnota)
        {
            // GetProperty returns null when the form has no public property of that name, and the
            // call then fails with NullReferenceException. The value's type must also match the
            // property type, or SetValue throws.
            frm.GetType().GetProperty(szVlastnost).SetValue(frm, hodnota, null);
        }

        /// <summary>Číslo dokladu pro činnost nTyp; příjem po kusech (39) má jen malý formulář.</summary>
        private void OtevriDoklad(int nTyp)
        {
            // Example: with VelkeFormulare set, nTyp 33 opens FrmVysklEANCislo_Big, while nTyp 39
            // always opens FrmVysklEANCislo.
            if (m_bVelkeFormulare && nTyp != 39)
                OtevriFormular(new FrmVysklEANCislo_Big(), nTyp);
            else
                OtevriFormular(new FrmVysklEANCislo(), nTyp);
        }

        private void btnVyskladneni_Click(object sender, EventArgs e)
        {
            OtevriDoklad(30);
        }

        private void btnKontrolaVydeje_Click(object sender, EventArgs e)
        {
            OtevriDoklad(31);
        }

        private void btnKompletace_Click(object sender, EventArgs e)
        {
            OtevriDoklad(38);
        }

        private void btnVydejPoKusech_Click(object sender, EventArgs e)
        {
            OtevriDoklad(34);
        }

        private void btnKontrolaPrijmu_Click(object sender, EventArgs e)
        {
            OtevriDoklad(33);
        }

        private void btnPrijemPoKusech_Click(object sender, EventArgs e)
        {
            OtevriDoklad(39);
        }

        private void btnVysklAKontrola_Click(object sender, EventArgs e)
        {
            // These three forms are given nTyp 0 instead of a document number.
            OtevriFormular(m_bVelkeFormulare ? (Form)new FrmVysklAKontrola_Big() : new FrmVysklAKontrola(), 0);
        }

        private void btnKontrolaVydejky_Click(object sender, EventArgs e)
        {
            OtevriFormular(m_bVelkeFormulare ? (Form)new FrmKontVydejka_Big() : new FrmKontVydejka(), 0);
        }

        private void btnSkladoveZbozi_Click(object sender, EventArgs e)
        {
            OtevriFormular(m_bVelkeFormulare ? (Form)new FrmTestSklZbozi_Big() : new FrmTestSklZbozi(), 0);
        }

        private void btnKonec_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
