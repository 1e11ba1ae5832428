/*
 * Shows a warehouse lookup screen for a handheld scanner: a scanned or typed code is filtered,
 * sent to a web service with the current scan mode, and the returned rows fill a list view. Four
 * buttons switch the mode (1 EAN, 2 position, 3 pallet in storage, 4 pallet at dispatch) and
 * rebuild the list columns. The caller must set the public connection and user properties before
 * the form loads, because Load uses them to connect both services and check the installed version.
 * Scanner reads and the Enter key both go through SendKod. Closing the form disables the scan bar
 * and detaches the scanner handlers.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.Reflection;
using System.Text.RegularExpressions;

namespace TalteFen
{
 public class FrmTestSklZbozi_Big : System.Windows.Forms.Form
 {
  // konstruktor formuláře
  public FrmTestSklZbozi_Big() {
   // Created before anything else so that SendKod can turn a service error number into text
   // through cisChyba.
   m_cisChyba = new DevTerminal.Library.CisChyba();
   //
   // Required for Windows Form Designer support
   //
   InitializeComponent();
   // načte metody pro práci se scannerem
   _scanner = Scanner.InterfaceDevice.Scanner.CreateScanner();
   // Registers at device level. The form's own Done handler is attached separately by
   // RegisterEventScanner, and both are undone in the Closed handler.
   _scanner.RegisteredEventScanner();
   // načte eventu pro práci se scannerem
   RegisterEventScanner();
  }

  protected override void Dispose(bool disposing)
  {
   base.Dispose(disposing);
  }

  #region Windows Form Designer generated code
  private void InitializeComponent()
  {
   this.lblZbozi = new System.Windows.Forms.Label();
   this.txtEanZbozi = new System.Windows.Forms.TextBox();
   this.lstZbozi = new System.Windows.Forms.ListView();
   this.CisloZb = new System.Windows.Forms.ColumnHeader();
   this.NazevZb = new System.Windows.Forms.ColumnHeader();
   this.Firma = new System.Windows.Forms.ColumnHeader();
   this.btnKonec = new System.Windows.Forms.Button();
   this.btnPozice = new System.Windows.Forms.Button();
   this.btnEAN = new System.Windows.Forms.Button();
   this.btnPalSkl = new System.Windows.Forms.Button();
   this.btnPalVyd = new System.Windows.Forms.Button();
   this.SuspendLayout();
   //
   // lblZbozi
   //
   this.lblZbozi.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
   this.lblZbozi.Location = new System.Drawing.Point(8, 12);
   this.lblZbozi.Name = "lblZbozi";
   this.lblZbozi.Size = new System.Drawing.Size(66, 27);
   this.lblZbozi.Text = "Zboží";
   //
   // txtEanZbozi
   //
   this.txtEanZbozi.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
   this.txtEanZbozi.Location = new System.Drawing.Point(80, 8);
   this.txtEanZbozi.Name = "txtEanZbozi";
   this.txtEanZbozi.Size = new System.Drawing.Size(444, 31);
   this.txtEanZbozi.TabIndex = 6;
   //
   // lstZbozi
   //
   this.lstZbozi.Columns.Add(this.CisloZb);
   this.lstZbozi.Columns.Add(this.NazevZb);
   this.lstZbozi.Columns.Add(this.Firma);
   this.lstZbozi.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
   this.lstZbozi.FullRowSelect = true;
   this.lstZbozi.Location = new System.Drawing.Point(0, 45);
   this.lstZbozi.Name = "lstZbozi";
   this.lstZbozi.Size = new System.Drawing.Size(635, 224);
   this.lstZbozi.TabIndex = 5;
   this.lstZbozi.View = System.Windows.Forms.View.Details;
   //
   // CisloZb
   //
   this.CisloZb.Text = "Číslo zb.";
   this.CisloZb.Width = 103;
   //
   // NazevZb
   //
   this.NazevZb.Text = "Název zb.";
   this.NazevZb.Width = 191;
   //
   // Firma
   //
   this.Firma.Text = "Firma";
   this.Firma.Width = 249;
   //
   // btnKonec
   //
   this.btnKonec.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
   this.btnKonec.Location = new System.Drawing.Point(486, 378);
   this.btnKonec.Name = "btnKonec";
   this.btnKonec.Size = new System.Drawing.Size(149, 44);
   this.btnKonec.TabIndex = 4;
   this.btnKonec.Text = "Konec";
   this.btnKonec.Click += new System.EventHandler(this.btnKonec_Click);
   //
   // btnPozice
   //
   this.btnPozice.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
   this.btnPozice.Location = new System.Drawing.Point(8, 347);
   this.btnPozice.Name = "btnPozice";
   this.btnPozice.Size = new System.Drawing.Size(149, 55);
   this.btnPozice.TabIndex = 3;
   this.btnPozice.Text = "Pozice";
   this.btnPozice.Click += new System.EventHandler(this.btnPozice_Click);
   //
   // btnEAN
   //
   this.btnEAN.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
   this.btnEAN.Location = new System.Drawing.Point(8, 275);
   this.btnEAN.Name = "btnEAN";
   this.btnEAN.Size = new System.Drawing.Size(149, 55);
   this.btnEAN.TabIndex = 2;
   this.btnEAN.Text = "EAN";
   this.btnEAN.Click += new System.EventHandler(this.btnEAN_Click);
   //
   // btnPalSkl
   //
   this.btnPalSkl.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
   this.btnPalSkl.Location = new System.Drawing.Point(486, 275);
   this.btnPalSkl.Name = "btnPalSkl";
   this.btnPalSkl.Size = new System.Drawing.Size(149, 46);
   this.btnPalSkl.TabIndex = 1;
   this.btnPalSkl.Text = "Paleta na skl.";
   this.btnPalSkl.Click += new System.EventHandler(this.btnPalSkl_Click);
   //
   // btnPalVyd
   //
   this.btnPalVyd.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
   this.btnPalVyd.Location = new System.Drawing.Point(486, 327);
   this.btnPalVyd.Name = "btnPalVyd";
   this.btnPalVyd.Size = new System.Drawing.Size(149, 45);
   this.btnPalVyd.TabIndex = 0;
   this.btnPalVyd.Text = "Paleta na vyd.";
   this.btnPalVyd.Click += new System.EventHandler(this.btnPalVyd_Click);
   //
   // FrmTestSklZbozi_Big
   //
   this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
   this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
   this.ClientSize = new System.Drawing.Size(638, 425);
   this.ControlBox = false;
   this.Controls.Add(this.btnPalVyd);
   this.Controls.Add(this.btnPalSkl);
   this.Controls.Add(this.btnEAN);
   this.Controls.Add(this.btnPozice);
   this.Controls.Add(this.btnKonec);
   this.Controls.Add(this.lstZbozi);
   this.Controls.Add(this.txtEanZbozi);
   this.Controls.Add(this.lblZbozi);
   this.MaximizeBox = false;
   this.MinimizeBox = false;
   this.Name = "FrmTestSklZbozi_Big";
   this.Text = "Skladové zboží";
   this.Load += new System.EventHandler(this.FrmTestSklZbozi_Load);
   this.Closed += new System.EventHandler(this.FrmTestSklZbozi_Big_Closed);
   this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FrmTestSklZbozi_KeyPress);
   this.ResumeLayout(false);
  }
  #endregion

  // devterm
  CallWebServicesProject.TerminalWebService terminalWS = new CallWebServicesProject.TerminalWebService();
  // eankus
  CallWebServicesProject.EANKusWebService eanKusWS = new CallWebServicesProject.EANKusWebService();

  // parametry předané při volání formuláře
  private string m_szHeslo;
  private string m_szUser;
  private int m_nIDUser;
  private int m_nIDBht;
  private int m_nIDTask;
  private int m_nTyp;
  private string m_szSluzba;
  private string m_szIPAdresa;

  // chybová hlášení
  private DevTerminal.Library.CisChyba m_cisChyba;

  // proměnná pro typ scanované položky
  // 1 - ean, 2 - poloha, 3 - paleta na skladu, 4 - paleta na vydeji
  private int m_lTypScanu;

  // přenos parametrů přes jndex do objektu LogiMAX
  public string szSluzba {
   get { return m_szSluzba; }
   set { m_szSluzba = value; }
  }

  public string szUser {
   get { return m_szUser; }
   set { m_szUser = value; }
  }

  public int nIDUser {
   get { return m_nIDUser; }
   set { m_nIDUser = value; }
  }

  public int nIDBht {
   get { return m_nIDBht; }
   set { m_nIDBht = value; }
  }

  public int nTyp {
   get { return m_nTyp; }
   set { m_nTyp = value; }
  }

  public string szHeslo {
   get { return m_szHeslo; }
   set { m_szHeslo = value; }
  }

  public string szIPAdresa {
   get { return m_szIPAdresa; }
   set { m_szIPAdresa = value; }
  }

  public int nIDTask {
   get { return m_nIDTask; }
   set { m_nIDTask = value; }
  }

  #region Zachytavání scanneru
  private Scanner.InterfaceDevice.IScanner _scanner;
  #endregion

  private DevTerminal.Library.ValidVersion m_ValidVersion;

  public DevTerminal.Library.CisChyba cisChyba {
   get { return m_cisChyba; }
  }

  private System.Windows.Forms.Label lblZbozi;
  private System.Windows.Forms.TextBox txtEanZbozi;
  private System.Windows.Forms.ListView lstZbozi;
  private System.Windows.Forms.ColumnHeader NazevZb;
  private System.Windows.Forms.ColumnHeader Firma;
  private System.Windows.Forms.ColumnHeader CisloZb;
  private System.Windows.Forms.Button btnKonec;
  private System.Windows.Forms.Button btnPozice;
  private System.Windows.Forms.Button btnEAN;
  private System.Windows.Forms.Button btnPalSkl;
  private System.Windows.Forms.Button btnPalVyd;

  System.Collections.ArrayList _lstZbozi = new ArrayList();

  private System.Globalization.CultureInfo m_cultureInfo;
  
  public System.Globalization.CultureInfo CultureInfo
  {
   get => m_cultureInfo;
   set => m_cultureInfo = value;
  }

#region Load na scanner
  /// <summary>
  /// Connects both services with the same IP and service name, so szIPAdresa and szSluzba must
  /// already be set. Any exception here, including a failed connection, shows the raw message and
  /// then a connection error, and closes the form.
  /// </summary>
  private void FrmTestSklZbozi_Load(object sender, System.EventArgs e)
  {
   try
   {
    NastavVelikostFormulare();

    // spojeni s terminalovou sluzbou
    this.terminalWS.IPAdress = m_szIPAdresa;
    this.terminalWS.ServiceName = m_szSluzba;
    this.terminalWS.InitializeWebService();

    // spojeni s eanKusWS - eankussluzba
    this.eanKusWS.IPAdress = m_szIPAdresa;
    this.eanKusWS.ServiceName = m_szSluzba;
    this.eanKusWS.InitializeWebService();

    // zkontroluje platnou verzi instaalovaneho programu vuci serveru
    m_ValidVersion = new DevTerminal.Library.ValidVersion(this.terminalWS);

    Assembly ass = System.Reflection.Assembly.GetExecutingAssembly();
    // kontrola verze
    int nVysledek = m_ValidVersion.CheckVersion(ass);
    // Any CheckVersion result other than 0 or 3 ends the form with Cancel before the scan bar is
    // ever enabled.
    if (nVysledek != 0 && nVysledek != 3)
    {
     this.DialogResult = DialogResult.Cancel;
     this.Close();
     return;
    }

    txtEanZbozi.Focus();
    // Mode 1 (EAN) is set up through its button handler so the list gets all of its columns.
    btnEAN_Click(this, EventArgs.Empty);

    // Enabled only after the mode is set up, so the first scan is sent with m_lTypScanu = 1.
    _scanner.EnableBar();

   }
   catch (Exception ex)
   {
    MessageBox.Show(ex.Message);
    DialogResult dlg = MessageBox.Show("Nelze otevřít dialog, protože není signál!!", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
    this.Close();
   }

  }
#endregion

  /// <summary>
  /// Switches to full screen and then shrinks the window height by 20 pixels (for example, a Size
  /// height of 445 becomes 425), keeping the width.
  /// </summary>
  private void NastavVelikostFormulare()
  {
   // skryti statusbaru
   NERO.WindowsCE.Interop.FullScreen.StartFullScreen(this);

   // zmena velikosti okna
   System.Drawing.Size size = new System.Drawing.Size(this.Size.Width, this.Size.Height - 20);
   this.Size = size;
  }

#region Konec na scanneru
  /// <summary>
  /// The bar is disabled while the code is processed, so no second read arrives during the service
  /// call. The finally block turns it back on even if SendKod throws, and the exception is only
  /// reported in a message box.
  /// </summary>
  private void _scanner_Done(object sender, Scanner.InterfaceDevice.ActionReadScannerCodeEventArgs e)
  {
   try
   {
    _scanner.DisableBar();
    SendKod(e.ScannerCode);
   }
   catch (Exception ex)
   {
    MessageBox.Show("Zachycena chyba: " + ex.Message, "!!! tmrRead_Tick !!!");
   }
   finally
   {
    _scanner.EnableBar();
   }
  }
#endregion

  private void btnKonec_Click(object sender, System.EventArgs e)
  {
        // When the form is shown with ShowDialog, setting DialogResult closes it and returns OK to
        // the caller.
        this.DialogResult = DialogResult.OK;
  }

  /// <summary>
  /// Mode 2. Like the other mode buttons, it clears the typed code and all rows, then removes the
  /// columns from the last index down to 0 so that each RemoveAt index stays valid. It then adds
  /// the headers for this mode.
  /// </summary>
  private void btnPozice_Click(object sender, System.EventArgs e)
  {
   m_lTypScanu = 2;    
   this.Text = "Zadejte pozici";
   lblZbozi.Text = "Pozice";
   txtEanZbozi.Text = "";
   
   // odstranění sloupců
   lstZbozi.Items.Clear();
   int nColumns = lstZbozi.Columns.Count;
   for (int i = nColumns - 1; i >= 0; i--)
   {
    lstZbozi.Columns.RemoveAt(i);
   }
   // pridani nadpisu sloupcu
   ColumnHeader Poloha = new ColumnHeader();
   Poloha.Text = "Paleta";
   Poloha.Width = 80;
   lstZbozi.Columns.Add(Poloha);
   ColumnHeader Cislo = new ColumnHeader();
   Cislo.Text = "Číslo";
   Cislo.Width = 70;
   lstZbozi.Columns.Add(Cislo);
   ColumnHeader Kod = new ColumnHeader();
   Kod.Text = "Kod";
   Kod.Width = 80;
   lstZbozi.Columns.Add(Kod);
   ColumnHeader Pocet = new ColumnHeader();
   Pocet.Text = "Počet";
   Pocet.Width = 50;
   lstZbozi.Columns.Add(Pocet);
  }

  private void btnEAN_Click(object sender, System.EventArgs e)
  {
   // The rows returned for a mode fill the columns added here in order, so the service's column
   // order for each mode must match these headers.
   m_lTypScanu = 1;
   this.Text = "Skladové zboží";
   lblZbozi.Text = "Zboží";
   txtEanZbozi.Text = "";
   
   // odstranění sloupců
   lstZbozi.Items.Clear();
   int nColumns = lstZbozi.Columns.Count;
   for (int i = nColumns - 1; i >= 0; i--)
   {
    lstZbozi.Columns.RemoveAt(i);
   }
   // pridani nadpisu sloupcu
   ColumnHeader CisloZbo = new ColumnHeader();
   CisloZbo.Text = "Číslo zb.";
   CisloZbo.Width = 70;
   lstZbozi.Columns.Add(CisloZbo);
   ColumnHeader Nazev = new ColumnHeader();
   Nazev.Text = "Název";
   Nazev.Width = 80;
   lstZbozi.Columns.Add(Nazev);
   ColumnHeader Firm = new ColumnHeader();
   Firm.Text = "Firma";
   Firm.Width = 70;
   lstZbozi.Columns.Add(Firm);
   ColumnHeader Zustatek = new ColumnHeader();
   Zustatek.Text = "Zůstatek";
   Zustatek.Width = 40;
   lstZbozi.Columns.Add(Zustatek);
   ColumnHeader Loto = new ColumnHeader();
   Loto.Text = "Loto";
   Loto.Width = 60;
   lstZbozi.Columns.Add(Loto);
   ColumnHeader Polo = new ColumnHeader();
   Polo.Text = "Pozice";
   Polo.Width = 60;
   lstZbozi.Columns.Add(Polo);
  }

  private void btnPalSkl_Click(object sender, System.EventArgs e)
  {
   m_lTypScanu = 3;
   this.Text = "Paleta na skladě";
   lblZbozi.Text = "Paleta";
   txtEanZbozi.Text = "";
   
   // odstranění sloupců
   lstZbozi.Items.Clear();
   int nColumns = lstZbozi.Columns.Count;
   for (int i = nColumns - 1; i >= 0; i--)
   {
    lstZbozi.Columns.RemoveAt(i);
   }
   // pridani nadpisu sloupcu
   ColumnHeader Poloha = new ColumnHeader();
   Poloha.Text = "Pozice";
   Poloha.Width = 80;
   lstZbozi.Columns.Add(Poloha);
   ColumnHeader Cislo = new ColumnHeader();
   Cislo.Text = "Číslo";
   Cislo.Width = 70;
   lstZbozi.Columns.Add(Cislo);
   ColumnHeader Name = new ColumnHeader();
   Name.Text = "Název";
   Name.Width = 80;
   lstZbozi.Columns.Add(Name);
   ColumnHeader Pocet = new ColumnHeader();
   Pocet.Text = "Počet";
   Pocet.Width = 50;
   lstZbozi.Columns.Add(Pocet);
  }

  private void btnPalVyd_Click(object sender, System.EventArgs e)
  {    
   m_lTypScanu = 4;
   this.Text = "Paleta na výdeji";
   lblZbozi.Text = "Paleta";
   txtEanZbozi.Text = "";

   // odstranění sloupců
   lstZbozi.Items.Clear();
   int nColumns = lstZbozi.Columns.Count;
   for (int i = nColumns - 1; i >= 0; i--)
   {
    lstZbozi.Columns.RemoveAt(i);
   }
   // pridani nadpisu sloupcu
   ColumnHeader Cislo = new ColumnHeader();
   Cislo.Text = "Číslo";
   Cislo.Width = 70;
   lstZbozi.Columns.Add(Cislo);
   ColumnHeader Name = new ColumnHeader();
   Name.Text = "Název";
   Name.Width = 80;
   lstZbozi.Columns.Add(Name);
   ColumnHeader Pocet = new ColumnHeader();
   Pocet.Text = "Počet ks";
   Pocet.Width = 50;
   lstZbozi.Columns.Add(Pocet);
  }

  
  /// <summary>
  /// The code passes through JeCislo one character at a time, and only characters that match are
  /// kept. For example, a leading control character or a '*' is dropped, while "ABC-12" is kept
  /// whole. The filtered code is shown in the text box and sent with the user, terminal, task and
  /// current mode.
  /// </summary>
  private void SendKod(string kod) 
  {
   int cisloChyby, nPocPoloZbo, nTypPoloha;
   string stZadaneMnozstvi;
   string skupZbo, cisOrg;
   string eanCode;

   string eanPom;
   eanPom = "";

   eanPom = kod;
   eanCode = "";
   for (int i = 0; i < kod.Length; i++)
   {
    if (JeCislo(eanPom.Substring(i, 1)) == true)
     eanCode = eanCode + kod.Substring(i, 1);
   }

   txtEanZbozi.Text = eanCode;

   // Preset to a non-zero value. The service's ref result alone decides whether the branch below
   // is taken.
   cisloChyby = 999;
   skupZbo = "";

   double fZbiraneMnoz;
   double fVychoziMnozstvi;
   string stPoznamka2;
   
   string stPoloha;
   string stKod;
   int nError;
   int nIDZbozi;

   stPoloha = ""; stKod = ""; nError = 0; skupZbo = ""; cisOrg = ""; fZbiraneMnoz = 0;
   stPoznamka2 = "";
   nIDZbozi = 0; nPocPoloZbo = 0; nTypPoloha = 0; stKod = ""; fVychoziMnozstvi = 0;

   stZadaneMnozstvi = "";

   DataSet dsDSmeny;
   dsDSmeny = eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask, eanCode, 0, 1, "", "", "", "", 0, 16, m_lTypScanu, 0, "", 0, ref skupZbo, ref cisOrg, ref stKod, ref stPoznamka2, ref nIDZbozi, ref stPoloha, ref fVychoziMnozstvi, ref stZadaneMnozstvi, ref fZbiraneMnoz, ref nTypPoloha, ref nPocPoloZbo, ref nError, ref cisloChyby);
   // On any non-zero error the terminal beeps, the error text is shown and the list is emptied
   // from the end, so old rows are not left next to a failed lookup.
   if (cisloChyby != 0)
   {
    _scanner.ErrorBeep();
    MessageBox.Show(this.cisChyba.GetErrText(cisloChyby));
    if (lstZbozi.Items.Count > 0)
    {
     for (int i = lstZbozi.Items.Count; i > 0; i--)
     {
      lstZbozi.Items.RemoveAt(i-1);
     }
    }
   }
   else
   {
    // The bool result of ReadZbozi is not used here. Its errors are reported inside ReadZbozi
    // itself.
    if (dsDSmeny != null)
     this.ReadZbozi(dsDSmeny);
   }

  }

  /// <summary>
  /// Rebuilds the list from the first table of the DataSet and returns true, even when there is no
  /// table or no row. Column 0 of each row is stored as an int in _lstZbozi at the same index as
  /// the row's list item and is not displayed. Column 1 becomes the item text, and every later
  /// column becomes a sub-item in order.
  /// </summary>
  private bool ReadZbozi(DataSet dsZbozi)
  {
   try
   {
    lstZbozi.Items.Clear();
    _lstZbozi.Clear();
    Cursor.Current = Cursors.WaitCursor;
    if (dsZbozi.Tables.Count!= 0)
    {
     DataTable dtData = dsZbozi.Tables[0];
     foreach (DataRow drData in dtData.Rows)
     {
      int nPocetPolozek = drData.ItemArray.Length;
      ListViewItem lviItem = new ListViewItem();
      for (int i = 0; i < nPocetPolozek; i++)
      {
       // DataRow returns DBNull.Value rather than null for empty cells, and its ToString gives an
       // empty string. Convert.ToInt32 on DBNull in column 0 throws instead, which lands in the
       // catch block and returns false.
       object obj = drData[i];
       if (i == 0)
        _lstZbozi.Add(Convert.ToInt32(obj));
       else
       {
        if (i == 1)
        {
         if (obj != null)
          lviItem.Text = obj.ToString();
         else
          lviItem.Text = "";
        }
        else
        {
         if (obj != null)
          lviItem.SubItems.Add(obj.ToString());
         else
          lviItem.SubItems.Add("");
        }
       }
      } //konec for i
      lstZbozi.Items.Add(lviItem);
     } // konec foreach    
     // Selects and focuses the first row so that the list, not the text box, holds focus after a
     // successful lookup.
     if (lstZbozi.Items.Count > 0)
     {
      lstZbozi.Focus();
      lstZbozi.Items[0].Selected = true;
      lstZbozi.Items[0].Focused = true;
     }
    }
    return true;
   }
   catch (Exception ex)
   {
    MessageBox.Show("Chybný parametr. " + ex.Message, "!!! Chyba !!!");

   }
   finally
   {
    // The wait cursor is reset here whether the load succeeded or threw.
    Cursor.Current = Cursors.Default;
   }
   return false;
  }

  /// <summary>
  /// Tests whether the string contains at least one character from the class: letters, digits,
  /// underscore, backslash, plus, minus, space, dot, slash, percent, parentheses and comma. SendKod
  /// calls it with one character at a time, so in practice it tests that single character.
  /// </summary>
  public static bool JeCislo(string szRetezec)
  {
   Regex RE = new Regex(@"[a-zA-Z_0-9\\+\-\ \.\/\%\(\)\,]");
   // celá hodnota
   return RE.IsMatch(szRetezec);
  }

  private void RegisterEventScanner()
  {
   this._scanner.Done += new Scanner.InterfaceDevice.ActionReadScannerCodeHandler(this._scanner_Done);
  }

  private void UnRegisterEventScanner()
  {
   this._scanner.Done -= new Scanner.InterfaceDevice.ActionReadScannerCodeHandler(this._scanner_Done);
  }

  private void FrmTestSklZbozi_Closed(object sender, System.EventArgs e)
  {
   _scanner.DisableBar();
   _scanner.UnRegisteredEventScanner();
   UnRegisterEventScanner();
  }

  /// <summary>
  /// Enter (character 13) resends whatever is in the text box, so a code typed by hand goes through
  /// the same path as a scan. When the event comes from the form, sender is not a TextBox, so the
  /// focus test decides the case. Handled is set so the Enter key is not processed further.
  /// </summary>
  private void FrmTestSklZbozi_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
  {
   char KeyAscii = e.KeyChar;
   //External Key Enter
   if (KeyAscii == 13) {
    TextBox txtBox = sender as TextBox;
    if (txtBox == this.txtEanZbozi || this.txtEanZbozi.Focused)
    {
     e.Handled = true;
     this.SendKod(this.txtEanZbozi.Text);
    }
   }
  }

  /// <summary>
  /// This is the handler attached to Closed. It turns off the bar first, then unregisters the
  /// device and removes Done, so no read can reach a closed form.
  /// </summary>
  private void FrmTestSklZbozi_Big_Closed(object sender, EventArgs e)
  {
   _scanner.DisableBar();
   _scanner.UnRegisteredEventScanner();
   UnRegisterEventScanner();
  }
 }
}
