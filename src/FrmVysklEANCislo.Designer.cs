using System;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using DevTerminal.Library;
using System.Data;
using ELLEMEX.WindowsCE.Interop;

namespace TalteFen
{
  public class FrmVysklEANCislo : System.Windows.Forms.Form
  {
	  private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Button butStorno;
    private System.Windows.Forms.Label lblInfo;
    private System.Windows.Forms.TextBox txtDoklad;
    private CallWebServicesProject.TerminalWebService terminalWS = new CallWebServicesProject.TerminalWebService();
    private CallWebServicesProject.EANKusWebService eanKusWS = new CallWebServicesProject.EANKusWebService();
    private string m_szCarKod;
    private string m_szHeslo;
    private string m_szUser;
    private int m_nIDUser;
    private int m_nIDBht;
    private int m_nIDTask;
    private int m_nTyp;
    private string m_szSluzba;
    private string m_szIPAdresa;
    private DevTerminal.Library.CisChyba m_cisChyba;
    private DevTerminal.Library.ValidVersion m_ValidVersion;
	private System.Windows.Forms.Button btnSeznamHD;
	private Scanner.InterfaceDevice.IScanner _scanner;
	
	public FrmVysklEANCislo()
	{
	  try
	  {
	    m_nIDTask = 0;
	    m_szCarKod = "";
	    m_cisChyba = new DevTerminal.Library.CisChyba();
	    // instanciace scanneru
	    _scanner = Scanner.InterfaceDevice.Scanner.CreateScanner();
      _scanner.RegisteredEventScanner();
	    RegisterEventScanner();
	    InitializeComponent();
	  }
	  catch (Exception)
	  {
	  }
	}

    // Method is called when the scanner completes a read.
    void _scanner_Done(object sender, Scanner.InterfaceDevice.ActionReadScannerCodeEventArgs e)
    {
      try
      {
        // Task je nutné zastavit, protože metoda se pak posílala do nekonečna
        _scanner.DisableBar(); //Task
        SendKod(e.ScannerCode);
      }
      catch (Exception ex)
      {
        System.Windows.Forms.MessageBox.Show("Zachycena chyba: " + ex.Message, "!!! tmrRead_Tick !!!");
      }
      finally
      {
        // Start Task
        _scanner.EnableBar(); //Task
      }
    }
	
    protected override void Dispose(bool disposing)
    {
      base.Dispose(disposing);
    }
	
    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
	  this.butStorno = new System.Windows.Forms.Button();
      this.label1 = new System.Windows.Forms.Label();
      this.txtDoklad = new System.Windows.Forms.TextBox();
      this.lblInfo = new System.Windows.Forms.Label();
      this.btnSeznamHD = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // butStorno
      // 
      this.butStorno.Location = new System.Drawing.Point(148, 242);
      this.butStorno.Name = "butStorno";
      this.butStorno.Size = new System.Drawing.Size(84, 28);
      this.butStorno.TabIndex = 3;
      this.butStorno.Text = "Konec";
      this.butStorno.Click += new System.EventHandler(this.butStorno_Click);
      this.butStorno.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
      // 
      // label1
      // 
      this.label1.Location = new System.Drawing.Point(4, 81);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(99, 16);
      this.label1.Text = "Číslo dokladu";
      // 
      // txtDoklad
      // 
      this.txtDoklad.AcceptsTab = true;
      this.txtDoklad.Location = new System.Drawing.Point(4, 100);
      this.txtDoklad.Name = "txtDoklad";
      this.txtDoklad.ReadOnly = true;
      this.txtDoklad.Size = new System.Drawing.Size(228, 23);
      this.txtDoklad.TabIndex = 2;
      this.txtDoklad.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtDoklad_KeyPress);
      // 
      // lblInfo
      // 
      this.lblInfo.Location = new System.Drawing.Point(4, 8);
      this.lblInfo.Name = "lblInfo";
      this.lblInfo.Size = new System.Drawing.Size(228, 60);
      // 
      // btnSeznamHD
      // 
      this.btnSeznamHD.Location = new System.Drawing.Point(3, 242);
      this.btnSeznamHD.Name = "btnSeznamHD";
      this.btnSeznamHD.Size = new System.Drawing.Size(111, 28);
      this.btnSeznamHD.TabIndex = 4;
      this.btnSeznamHD.Text = "Seznam dokladů";
      this.btnSeznamHD.Click += new System.EventHandler(this.btnSeznamHD_Click);
      // 
      // FrmVysklEANCislo
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.ClientSize = new System.Drawing.Size(238, 296);
      this.ControlBox = false;
      this.Controls.Add(this.btnSeznamHD);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.lblInfo);
      this.Controls.Add(this.txtDoklad);
      this.Controls.Add(this.butStorno);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
      this.Name = "FrmVysklEANCislo";
      this.Text = "Číslo ";
      this.Load += new System.EventHandler(this.FrmVydejKosKont_Load);
      this.Closed += new System.EventHandler(this.FrmVysklEANCislo_Closed);
      this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frm_KeyPress);
      this.ResumeLayout(false);
	}
    #endregion

	private void but_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
	{
	  char cKey = e.KeyChar;
	  
	  if (cKey == '\b')
	    return;
				
	  if ((cKey == '\r') && (sender.GetType() == typeof(System.Windows.Forms.Button)))
	  {
	    System.Windows.Forms.Button btn = (System.Windows.Forms.Button) sender;
	    if (btn == this.butStorno)
	      cKey = '0';
	  }
	  SetKey(cKey, e);
	}
			
    /// <summary>
    /// posílání naskenovaného kódu na server
    /// </summary>
    /// <param name="kod"></param>
    private void SendKod(string kod)
    {
      int err, lTyp;
      string szCislo, szTerminalInfo, szVozik, szZakaznik, szIDDISPNAZEV, szInfo, szDatum;
      double fDilu;
      double nPocetDilu;

      int nIDTaskOut;
      int lVratka;
      string szKosIn;
      string szStrediskoIn;
      double fCastkaIn;
      string szZamestnanecIn;
      double fPocetPaletIn;

      int nPocetKsPrij, nDilu, nTiskZvlastDokla, nPocFoliiZbozi;
      string szCisloNazev;
      
      txtDoklad.Text = kod;

      m_szCarKod = kod;

      if (m_nTyp == 30)
      {
        err = 999;
        szCislo = "";
        szTerminalInfo = "";
        szVozik = "";
        szZakaznik = "";
        szIDDISPNAZEV = "";
        szDatum = "";
        szInfo = "";
        fDilu = 0;
        lTyp = 0;
        nIDTaskOut = 0;

        eanKusWS.WebServicesEAN.BHT_Vyskl2_EAN_V2(nIDUser, nIDBht, m_nIDTask, 0,
          m_szCarKod, 0, 4, 1,
          ref szCislo, ref lTyp, ref szInfo, ref szTerminalInfo,
          ref szVozik, ref szZakaznik, ref szIDDISPNAZEV, ref szDatum,
          ref fDilu, ref nIDTaskOut, ref err);

        if (err != 0)
        {
          MessageBox.Show(m_cisChyba.GetErrText(err));
          ClearForm();
          txtDoklad.Focus();
          return;
        }

        txtDoklad.Text = m_szCarKod;
        txtDoklad.Focus();

        if (lTyp == 51)
          CallVyskladneniDravario(nIDTaskOut);
        else
          CallVyskladneni(nIDTaskOut);

      }
      else if (m_nTyp == 31)
      {
        err = 999;
        szCislo = "";
        szTerminalInfo = "";
        szZakaznik = "";
        szIDDISPNAZEV = "";
        szDatum = "";
        nPocetDilu = 0;
        szInfo = "";
        lTyp = 0;
        nIDTaskOut = 0;
        nPocetKsPrij = 0;

        eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(nIDUser, nIDBht, m_nIDTask,
          m_szCarKod, 0, 4, 1, "", 0, "",
          out szCislo, out szInfo, out szZakaznik, out szIDDISPNAZEV, out szDatum,
          out nIDTaskOut, out nPocetDilu, out szTerminalInfo, out lTyp, out nPocetKsPrij, out err);

        if (err != 0)
        {
          _scanner.ErrorBeep();
          MessageBox.Show(m_cisChyba.GetErrText(err));
          ClearForm();
          txtDoklad.Focus();
          return;
        }

        txtDoklad.Text = m_szCarKod;
        txtDoklad.Focus();

        if (lTyp == 51)
          CallVydejDravario(nIDTaskOut);
        else
          CallVydej(nIDTaskOut);

      }
      else if (m_nTyp == 33)
      {
        err = 999;
        szCislo = "";
        szZamestnanecIn = "";
        szKosIn = "";
        szStrediskoIn = "";
        szCisloNazev = "";
        fCastkaIn = 0;
        szInfo = "";
        fPocetPaletIn = 0;
        nPocetKsPrij = 0;
        lVratka = 0;
        nTiskZvlastDokla = 0;
        nPocFoliiZbozi = 0;
        nIDTaskOut = 0;

        eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask,
          m_szCarKod, 0, 0, "", "", "", "", 0, 10, 1, 0, "", 0,
          ref szInfo, ref szCislo, ref szCisloNazev, ref szZamestnanecIn,
          ref nPocetKsPrij, ref szKosIn, ref fCastkaIn, ref szStrediskoIn,
          ref fPocetPaletIn, ref nIDTaskOut, ref nTiskZvlastDokla,
          ref nPocFoliiZbozi, ref err);

        if (err != 0)
        {
          _scanner.ErrorBeep();
          MessageBox.Show(m_cisChyba.GetErrText(err));
          ClearForm();
          txtDoklad.Focus();
          return;
        }

        txtDoklad.Text = m_szCarKod;
        txtDoklad.Focus();
        lblInfo.Text = szInfo;
        lVratka = 0;
        if (szCisloNazev == "VRATKA")
          lVratka = 1;
        
        CallPrijem(nIDTaskOut, lVratka);
      }
      else if (m_nTyp == 34)
      {
        err = 999;
        szCislo = "";
        szInfo = "";
        szTerminalInfo = "";
        szVozik = "";
        szZakaznik = "";
        szIDDISPNAZEV = "";
        szDatum = "";
        nDilu = 0;
        lTyp = 0;
        nIDTaskOut = 0;
        nPocetKsPrij = 0;

        eanKusWS.WebServicesEAN.BHT_Kont_Vyd4_EAN(nIDUser, nIDBht, m_nIDTask,
          m_szCarKod, 0, 4, 1, "", 0, "",
          ref szCislo, ref szInfo, ref szZakaznik, ref szIDDISPNAZEV, ref szDatum,
          ref nIDTaskOut, ref nDilu, ref szTerminalInfo, ref lTyp, ref nPocetKsPrij, ref err);

        if (err != 0)
        {
          MessageBox.Show(m_cisChyba.GetErrText(err));
          ClearForm();
          txtDoklad.Focus();
          return;
        }

        txtDoklad.Text = m_szCarKod;
        txtDoklad.Focus();

        CallVyskladneniBeldevik(nIDTaskOut);
        
      }
      else if (m_nTyp == 38)
      {
        err = 999;
        szCislo = "";
        szTerminalInfo = "";
        szZakaznik = "";
        szIDDISPNAZEV = "";
        szDatum = "";
        nPocetDilu = 0;
        szInfo = "";
        lTyp = 0;
        nIDTaskOut = 0;
        nPocetKsPrij = 0;

        eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(nIDUser, nIDBht, m_nIDTask,
          m_szCarKod, 0, 4, 1, "", 0, "",
          out szCislo, out szInfo, out szZakaznik, out szIDDISPNAZEV, out szDatum,
          out nIDTaskOut, out nPocetDilu, out szTerminalInfo, out lTyp, out nPocetKsPrij, out err);

        if (err != 0)
        {
          _scanner.ErrorBeep();
          MessageBox.Show(m_cisChyba.GetErrText(err));
          ClearForm();
          txtDoklad.Focus();
          return;
        }

        txtDoklad.Text = m_szCarKod;
        txtDoklad.Focus();

        CallVydejPridelio(nIDTaskOut);

      }
      else if (m_nTyp == 39)
      {
        err = 999;
        szCislo = "";
        szZamestnanecIn = "";
        szKosIn = "";
        szStrediskoIn = "";
        szCisloNazev = "";
        fCastkaIn = 0;
        szInfo = "";
        fPocetPaletIn = 0;
        nPocetKsPrij = 0;
        lVratka = 0;
        nTiskZvlastDokla = 0;
        nPocFoliiZbozi = 0;
        nIDTaskOut = 0;

        eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask,
          m_szCarKod, 0, 0, "", "", "", "", 0, 10, 1, 0, "", 0,
          ref szInfo, ref szCislo, ref szCisloNazev, ref szZamestnanecIn,
          ref nPocetKsPrij, ref szKosIn, ref fCastkaIn, ref szStrediskoIn,
          ref fPocetPaletIn, ref nIDTaskOut, ref nTiskZvlastDokla,
          ref nPocFoliiZbozi, ref err);

        if (err != 0)
        {
          _scanner.ErrorBeep();
          MessageBox.Show(m_cisChyba.GetErrText(err));
          ClearForm();
          txtDoklad.Focus();
          return;
        }

        txtDoklad.Text = m_szCarKod;
        txtDoklad.Focus();
        lblInfo.Text = szInfo;
        lVratka = 0;
        if (szCisloNazev == "VRATKA")
          lVratka = 1;

        CallPrijemKS(nIDTaskOut, lVratka);
      }
	}

    /// <summary>
    /// metoda ošetřuje některé klávesnicové vstupy
    /// </summary>
    /// <param name="cText"></param>
    /// <param name="e"></param>
	public void SetKey(char cText, System.Windows.Forms.KeyPressEventArgs e)
	{
      switch (cText)
      {
        case '0':
          butStorno.Focus();
          butStorno_Click(butStorno, e);
          e.Handled = true;
          break;
      }
	}
	
    /// <summary>
    /// spoléhá na význam sender. KeyPress se provede na objektu a tak jej i odchytávám
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
	private void frm_KeyPress(object sender, KeyPressEventArgs e)
	{
      char cKey = e.KeyChar;
			
	    if (sender.GetType() == typeof(System.Windows.Forms.TextBox))
	    {
	      if (cKey == '\r')
	      {
	        System.Windows.Forms.TextBox txt = (System.Windows.Forms.TextBox) sender;
	        if (txt == txtDoklad)
	        {
			  SendKod(txtDoklad.Text);
	        }
	      }
	    }
	    else
	      SetKey(cKey, e);
	}
	/// <summary>
	/// služba
	/// </summary>
	public string szSluzba
	    {
	      get { return m_szSluzba; }
	      set { m_szSluzba = value; }
	    }
	/// <summary>
	/// uživatelské jméno
	/// </summary>
    public string szUser
    {
      get { return m_szUser; }
      set { m_szUser = value; }
    }
	/// <summary>
	/// ID uživatele
	/// </summary>
    public int nIDUser
    {
      get { return m_nIDUser; }
      set { m_nIDUser = value; }
    }
	/// <summary>
	/// ID terminálu
	/// </summary>
    public int nIDBht
    {
      get { return m_nIDBht; }
      set { m_nIDBht = value; }
    }
	/// <summary>
	/// typ dokumentu
	/// </summary>
    public int nTyp
    {
      get { return m_nTyp; }
      set { m_nTyp = value; }
    }
	/// <summary>
	/// IP adresa
	/// </summary>
    public string szIPAdresa
    {
      get { return m_szIPAdresa; }
      set { m_szIPAdresa = value; }
    }
	/// <summary>
	/// hesllo
	/// </summary>
    public string szHeslo
    {
      get { return m_szHeslo; }
      set { m_szHeslo = value; }
    }
	/// <summary>
	/// číselník chyb
	/// </summary>
    public DevTerminal.Library.CisChyba cisChyba
    {
      get { return m_cisChyba; }
    }

    /// <summary>
    /// scanner
    /// </summary>
    public Scanner.InterfaceDevice.IScanner ScannerDevice
    {
      get
      {
        return _scanner;
      }
      set
      {
        _scanner = value;
      }
    }

    /// <summary>
    /// nastavení kultury
    /// </summary>
    private CultureInfo m_cultureInfo;
    public CultureInfo CultureInfo
    {
      get { return m_cultureInfo; }
      set { m_cultureInfo = value; }
    }

	/// <summary>
	/// načtení formu
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
    private void FrmVydejKosKont_Load(object sender, EventArgs e)
    {
      System.Reflection.Assembly asm;
      int retVal;
      DialogResult result;
      MessageBoxButtons messageBoxButtons;
      try
      {
        NastavVelikostFormulare();

    	terminalWS.IPAdress = m_szIPAdresa;
      terminalWS.ServiceName = m_szSluzba;
      terminalWS.InitializeWebService();
    	
        // voláním se musí udat IP adresa a služba
      eanKusWS.IPAdress = m_szIPAdresa;
      eanKusWS.ServiceName = m_szSluzba;
    	eanKusWS.InitializeWebService();
    	
      m_ValidVersion = new DevTerminal.Library.ValidVersion(terminalWS);
      asm = System.Reflection.Assembly.GetExecutingAssembly();
      retVal = m_ValidVersion.CheckVersion(asm);
      if (retVal != 0 && retVal != 3) 
      {
        this.DialogResult = DialogResult.Cancel;
        this.Close();
        return;
      }

		if (m_nTyp == 30)
		  this.Text += " vyskladnění";
	    else if (m_nTyp == 31)
		  this.Text += " kontroly výdeje";
	    else if (m_nTyp == 33)
  		  this.Text += " kontroly příjmu";
  	    else if (m_nTyp == 34)
		  this.Text += " kontroly výdeje";
	    else if (m_nTyp == 38)
		  this.Text = "Kompletace";
        else if (m_nTyp == 39)
  		  this.Text += " kontroly příjmu";

		txtDoklad.Focus();
		
		_scanner.EnableBar(); //Task
      }
      catch (Exception ex) 
      {
        System.Windows.Forms.MessageBox.Show(ex.Message);
        messageBoxButtons = MessageBoxButtons.OK;
		result = MessageBox.Show("Nelze otevřít dialog, protože není signál!!",
          "CHYBA SPOJENÍ", messageBoxButtons, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
        this.Close();
      }
    }
	
	/// <summary>
	/// vyskladnen
	/// </summary>
	/// <param name="nIDTaskOut"></param>
    private void CallVyskladneni(int nIDTaskOut)
    {
      _scanner.DisableBar(); //Task
  	    
      DialogResult result;
      MessageBoxButtons messageBoxButtons;
  	    
      FrmVyskladEANHromad obal = null;
	    try
	    {
      UnRegisterEventScanner();
	  	
	    obal = new FrmVyskladEANHromad(_scanner, eanKusWS, terminalWS);
      obal.szUser = this.szUser;
      obal.szSluzba = this.szSluzba;
      obal.szHeslo = this.szHeslo;
      obal.nIDUser = this.nIDUser;
      obal.nTyp = this.nTyp;
      obal.nIDBht = this.nIDBht;
      obal.nIDTask = nIDTaskOut;
      obal.szInfo = "";
      obal.szDoklad = m_szCarKod;
      result = obal.ShowDialog();

      if (result == DialogResult.OK || result == DialogResult.Cancel)
      {
		// po návratu z formu se spustí metoda RegisterEventScanner
		RegisterEventScanner();
        this.DialogResult = System.Windows.Forms.DialogResult.OK;
      }
      }
      catch (Exception ex)
      {
        RegisterEventScanner();
        System.Windows.Forms.MessageBox.Show(ex.Message);
        messageBoxButtons = MessageBoxButtons.OK;
		result = MessageBox.Show("Není signál. Nelze zpracovat požadavek.",
          "CHYBA SPOJENÍ", messageBoxButtons, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
      }
    }

    private void CallVyskladneniDravario(int nIdTaskOut)
    {
      _scanner.DisableBar(); //Task

      DialogResult result;
      MessageBoxButtons messageBoxButtons;

      FrmVyskladEANHromadDRAVARIO obal = null;
      try
      {
        UnRegisterEventScanner();

        obal = new FrmVyskladEANHromadDRAVARIO(_scanner, eanKusWS, terminalWS);
        obal.szUser = this.szUser;
        obal.szSluzba = this.szSluzba;
        obal.szHeslo = this.szHeslo;
        obal.nIDUser = this.nIDUser;
        obal.nTyp = this.nTyp;
        obal.nIDBht = this.nIDBht;
        obal.nIDTask = nIdTaskOut;
        obal.szInfo = "";
        obal.szDoklad = m_szCarKod;

        result = obal.ShowDialog();

        if (result == DialogResult.OK || result == DialogResult.Cancel)
        {
          // po návratu z formu se spustí metoda RegisterEventScanner
          RegisterEventScanner();
          this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }
      }
      catch (Exception ex)
      {
        RegisterEventScanner();
        System.Windows.Forms.MessageBox.Show(ex.Message);
        messageBoxButtons = MessageBoxButtons.OK;
        result = MessageBox.Show("Není signál. Nelze zpracovat požadavek.",
          "CHYBA SPOJENÍ", messageBoxButtons, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
      }
    }

	/// <summary>
	/// kontrola vyskladnění
	/// </summary>
	/// <param name="nIDTaskOut"></param>
    private void CallVyskladneniBeldevik(int nIDTaskOut)
    {
      _scanner.DisableBar(); //Task
  	    
      DialogResult result;
      MessageBoxButtons messageBoxButtons;
  	    
      FrmKontVydEANHrBeldevik obal = null;
	    try
	    {
      UnRegisterEventScanner();

      obal = new FrmKontVydEANHrBeldevik(_scanner, eanKusWS, terminalWS);
      obal.szUser = this.szUser;
      obal.szSluzba = this.szSluzba;
      obal.szHeslo = this.szHeslo;
      obal.nIDUser = this.nIDUser;
      obal.nTyp = this.nTyp;
      obal.nIDBht = this.nIDBht;
      obal.nIDTask = nIDTaskOut;
      obal.szInfo = lblInfo.Text;
      obal.szDoklad = m_szCarKod;
      result = obal.ShowDialog();

      if (result == DialogResult.OK || result == DialogResult.Cancel)
      {
		RegisterEventScanner();
        this.DialogResult = System.Windows.Forms.DialogResult.OK;
      }
		}
		catch (Exception ex)
		{
		  RegisterEventScanner();
		  System.Windows.Forms.MessageBox.Show(ex.Message);
		  messageBoxButtons = MessageBoxButtons.OK;
		  result = MessageBox.Show("Není signál. Nelze zpracovat požadavek.",
		                           "CHYBA SPOJENÍ", messageBoxButtons, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
		}
    }

	/// <summary>
	/// kontrola vydeje
	/// </summary>
	/// <param name="nIDTaskOut"></param>
    private void CallVydej(int nIDTaskOut)
    {
      _scanner.DisableBar(); //Task

      DialogResult result;
      MessageBoxButtons messageBoxButtons;

      FrmKontVydEANHromad obal = null;
	    try
	    {
      UnRegisterEventScanner();

      obal = new FrmKontVydEANHromad(_scanner, eanKusWS, terminalWS);
      obal.szUser = this.szUser;
      obal.szSluzba = this.szSluzba;
      obal.szHeslo = this.szHeslo;
      obal.nIDUser = this.nIDUser;
      obal.nTyp = this.nTyp;
      obal.nIDBht = this.nIDBht;
      obal.nIDTask = nIDTaskOut;
      obal.szInfo = lblInfo.Text;
      obal.szDoklad = m_szCarKod;
      result = obal.ShowDialog();
	    
      if (result == DialogResult.OK || result == DialogResult.Cancel)
      {
		RegisterEventScanner();
        this.DialogResult = System.Windows.Forms.DialogResult.OK;
      }
		}
		catch (Exception ex)
		{
		  RegisterEventScanner();
		  System.Windows.Forms.MessageBox.Show(ex.Message);
		  messageBoxButtons = MessageBoxButtons.OK;
		  result = MessageBox.Show("Není signál. Nelze zpracovat požadavek.",
		                           "CHYBA SPOJENÍ", messageBoxButtons, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
		}
    }

    private void CallVydejDravario(int nIDTaskOut)
    {
      _scanner.DisableBar();

      DialogResult result;
      MessageBoxButtons messageBoxButtons;

      FrmKontVydEANHromadDRAVARIO obal = null;
      try
      {
        UnRegisterEventScanner();

        obal = new FrmKontVydEANHromadDRAVARIO(_scanner, eanKusWS, terminalWS);
        obal.szUser = this.szUser;
        obal.szSluzba = this.szSluzba;
        obal.szHeslo = this.szHeslo;
        obal.nIDUser = this.nIDUser;
        obal.nTyp = this.nTyp;
        obal.nIDBht = this.nIDBht;
        obal.nIDTask = nIDTaskOut;
        obal.szInfo = lblInfo.Text;
        obal.szDoklad = m_szCarKod;

        result = obal.ShowDialog();

        if (result == DialogResult.OK || result == DialogResult.Cancel)
        {
          RegisterEventScanner();
          this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }
      }
      catch (Exception ex)
      {
        RegisterEventScanner();
        System.Windows.Forms.MessageBox.Show(ex.Message);
        messageBoxButtons = MessageBoxButtons.OK;
        result = MessageBox.Show("Není signál. Nelze zpracovat požadavek.",
          "CHYBA SPOJENÍ", messageBoxButtons, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
      }
    }
	
	/// <summary>
	/// kontrola výdeje - kompletace
	/// </summary>
	/// <param name="nIDTaskOut"></param>
    private void CallVydejPridelio(int nIDTaskOut)
    {
      _scanner.DisableBar(); //Task

      DialogResult result;
      MessageBoxButtons messageBoxButtons;

      FrmKontVydEANHromad obal = null;
	    try
	    {
      UnRegisterEventScanner();

      obal = new FrmKontVydEANHromad(_scanner, eanKusWS, terminalWS);
      obal.szUser = this.szUser;
      obal.szSluzba = this.szSluzba;
      obal.szHeslo = this.szHeslo;
      obal.nIDUser = this.nIDUser;
      obal.nTyp = this.nTyp;
      obal.nIDBht = this.nIDBht;
      obal.nIDTask = nIDTaskOut;
      obal.szInfo = lblInfo.Text;
      obal.szDoklad = m_szCarKod;
      result = obal.ShowDialog();

      if (result == DialogResult.OK || result == DialogResult.Cancel)
      {
		RegisterEventScanner();
        this.DialogResult = System.Windows.Forms.DialogResult.OK;
      }
		}
		catch (Exception ex)
		{
		  RegisterEventScanner();
		  System.Windows.Forms.MessageBox.Show(ex.Message);
		  messageBoxButtons = MessageBoxButtons.OK;
		  result = MessageBox.Show("Není signál. Nelze zpracovat požadavek.",
		                           "CHYBA SPOJENÍ", messageBoxButtons, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
		}
    }
	
	/// <summary>
	/// kontrola příjmu
	/// </summary>
	/// <param name="nIDTaskOut"></param>
	/// <param name="lVratka"></param>
    private void CallPrijem(int nIDTaskOut, int lVratka)
    {
      _scanner.DisableBar();

      DialogResult result;
      MessageBoxButtons messageBoxButtons;

      FrmKontPrijEANHromad obal = null;
      try
      {
      UnRegisterEventScanner();

      obal = new FrmKontPrijEANHromad(_scanner, eanKusWS, terminalWS);
      obal.szUser = this.szUser;
      obal.szSluzba = this.szSluzba;
      obal.szHeslo = this.szHeslo;
      obal.szIPAdresa = this.szIPAdresa;
      obal.nIDUser = this.nIDUser;
      obal.nTyp = this.nTyp;
      obal.nIDBht = this.nIDBht;
      obal.nIDTask = nIDTaskOut;
      obal.szInfo = "";
      obal.m_lVratka = lVratka;
      result = obal.ShowDialog();

      if (result == DialogResult.OK || result == DialogResult.Cancel)
      {
		RegisterEventScanner();
        this.DialogResult = System.Windows.Forms.DialogResult.OK;
      }
	}
	catch (Exception ex)
	{
	  RegisterEventScanner();
	  System.Windows.Forms.MessageBox.Show(ex.Message);
	  messageBoxButtons = MessageBoxButtons.OK;
	  result = MessageBox.Show("Není signál. Nelze zpracovat požadavek.",
	                           "CHYBA SPOJENÍ", messageBoxButtons, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
	}
    }

	/// <summary>
	/// kontrola příjmu pro jeden paket KS
	/// </summary>
	/// <param name="nIDTaskOut"></param>
	/// <param name="lVratka"></param>
    private void CallPrijemKS(int nIDTaskOut, int lVratka)
    {
      _scanner.DisableBar(); //Task

      DialogResult result;
      MessageBoxButtons messageBoxButtons;

      FrmKontPrijJedenKS obal = null;
      try
      {
        UnRegisterEventScanner();

      obal = new FrmKontPrijJedenKS(_scanner, eanKusWS, terminalWS);
        obal.szUser = this.szUser;
        obal.szSluzba = this.szSluzba;
        obal.szHeslo = this.szHeslo;
        obal.szIPAdresa = this.szIPAdresa;
        obal.nIDUser = this.nIDUser;
        obal.nTyp = this.nTyp;
        obal.nIDBht = this.nIDBht;
        obal.nIDTask = nIDTaskOut;
        obal.szInfo = "";
        obal.m_lVratka = lVratka;
        result = obal.ShowDialog();

        if (result == DialogResult.OK || result == DialogResult.Cancel)
        {
        RegisterEventScanner();
          this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }
      }
      catch (Exception ex)
      {
        RegisterEventScanner();
        System.Windows.Forms.MessageBox.Show(ex.Message);
        messageBoxButtons = MessageBoxButtons.OK;
        result = MessageBox.Show("Není signál. Nelze zpracovat požadavek.",
          "CHYBA SPOJENÍ", messageBoxButtons, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
      }
    }
    
    /// <summary>
    /// vymazání dat
    /// </summary>
    private void ClearForm()
    {
      lblInfo.Text = "";
      txtDoklad.Text = "";
      txtDoklad.Focus();
    }
    
	/// <summary>
	/// stisknutí tlačítka storno
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	private void butStorno_Click(object sender, EventArgs e)
	{
	  this.Close();
	}
	
	private void FrmVysklEANCislo_Closed(object sender, EventArgs e)
	{
      _scanner.UnRegisteredEventScanner(); //Task
	  _scanner.DisableBar();
	  UnRegisterEventScanner();
	}
	
	private void txtDoklad_KeyPress(object sender, KeyPressEventArgs e)
	{
	  int err;
      string szCislo, szTerminalInfo, szVozik, szZakaznik, szIDDISPNAZEV, szInfo, szDatum;
      double fDilu;
      double nPocetDilu;

      int nIDTaskOut;
      int lTyp;
      int lVratka;
      string szKosIn;
      string szStrediskoIn;
      double fCastkaIn;
      string szZamestnanecIn;
      double fPocetPaletIn;

      int nPocetKsPrij, nDilu, nTiskZvlastDokla, nPocFoliiZbozi;
      string szCisloNazev;

	  try
	  {
	    if ((e.KeyChar == '\r') && !string.IsNullOrEmpty(((System.Windows.Forms.TextBox) sender).Text))
	    {
	      m_szCarKod = ((System.Windows.Forms.TextBox) sender).Text;
	      if (m_nTyp == 30)
	      {
	        err = 999;
          szCislo = "";
          szTerminalInfo = "";
          szVozik = "";
          szZakaznik = "";
          szIDDISPNAZEV = "";
          szDatum = "";
          szInfo = "";
          fDilu = 0;
          lTyp = 0;
          nIDTaskOut = 0;

          eanKusWS.WebServicesEAN.BHT_Vyskl2_EAN_V2(nIDUser, nIDBht, m_nIDTask, 0,
            m_szCarKod, 0, 4, 1,
            ref szCislo, ref lTyp, ref szInfo, ref szTerminalInfo,
            ref szVozik, ref szZakaznik, ref szIDDISPNAZEV, ref szDatum,
            ref fDilu, ref nIDTaskOut, ref err);
			
          if (err != 0)
          {
            MessageBox.Show(m_cisChyba.GetErrText(err));
            ClearForm();
            txtDoklad.Focus();
            return;
          }

          txtDoklad.Text = m_szCarKod;
          txtDoklad.Focus();

          if (lTyp == 51)
            CallVyskladneniDravario(nIDTaskOut);
          else
            CallVyskladneni(nIDTaskOut);

	      }
	      else if (m_nTyp == 31)
	      {
	        err = 999;
          szCislo = "";
          szTerminalInfo = "";
          szZakaznik = "";
          szIDDISPNAZEV = "";
          szDatum = "";
          nDilu = 0;
          szInfo = "";
          lTyp = 0;
          nIDTaskOut = 0;
          nPocetKsPrij = 0;

	        eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN(nIDUser, nIDBht, m_nIDTask,
	          m_szCarKod, 0, 4, 1, "", 0, "",
	          ref szCislo, ref szInfo, ref szZakaznik, ref szIDDISPNAZEV, ref szDatum,
	          ref nIDTaskOut, ref nDilu, ref szTerminalInfo, ref lTyp, ref nPocetKsPrij, ref err);
			
	        if (err != 0)
	        {
	          _scanner.ErrorBeep();
	          MessageBox.Show(m_cisChyba.GetErrText(err));
	          ClearForm();
	          txtDoklad.Focus();
	          return;
	        }

          txtDoklad.Text = m_szCarKod;
          txtDoklad.Focus();

          if (lTyp == 51)
            CallVydejDravario(nIDTaskOut);
          else
            CallVydej(nIDTaskOut);

	      }
	      else if (m_nTyp == 33)
	      {
	        err = 999;
          szCislo = "";
          szZamestnanecIn = "";
          szKosIn = "";
          szStrediskoIn = "";
          szCisloNazev = "";
          fCastkaIn = 0;
          szInfo = "";
          fPocetPaletIn = 0;
          nPocetKsPrij = 0;
          lVratka = 0;
          nTiskZvlastDokla = 0;
          nPocFoliiZbozi = 0;
          nIDTaskOut = 0;

	        eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask,
	          m_szCarKod, 0, 0, "", "", "", "", 0, 10, 1, 0, "", 0,
	          ref szInfo, ref szCislo, ref szCisloNazev, ref szZamestnanecIn,
	          ref nPocetKsPrij, ref szKosIn, ref fCastkaIn, ref szStrediskoIn,
	          ref fPocetPaletIn, ref nIDTaskOut, ref nTiskZvlastDokla,
	          ref nPocFoliiZbozi, ref err);
			
	        if (err != 0)
	        {
	          _scanner.ErrorBeep();
	          MessageBox.Show(m_cisChyba.GetErrText(err));
	          ClearForm();
	          txtDoklad.Focus();
	          return;
	        }

          txtDoklad.Text = m_szCarKod;
          txtDoklad.Focus();
          lblInfo.Text = szInfo;
          lVratka = 0;
          if (szCisloNazev == "VRATKA")
            lVratka = 1;

          CallPrijem(nIDTaskOut, lVratka);
	      }
	      else if (m_nTyp == 34)
	      {
	        err = 999;
          szCislo = "";
          szInfo = "";
          szTerminalInfo = "";
          szVozik = "";
          szZakaznik = "";
          szIDDISPNAZEV = "";
          szDatum = "";
          nDilu = 0;
          lTyp = 0;
          nIDTaskOut = 0;
          nPocetKsPrij = 0;

	        eanKusWS.WebServicesEAN.BHT_Kont_Vyd4_EAN(nIDUser, nIDBht, m_nIDTask,
	          m_szCarKod, 0, 4, 1, "", 0, "",
	          ref szCislo, ref szInfo, ref szZakaznik, ref szIDDISPNAZEV, ref szDatum,
	          ref nIDTaskOut, ref nDilu, ref szTerminalInfo, ref lTyp, ref nPocetKsPrij, ref err);
			
	        if (err != 0)
	        {
	          MessageBox.Show(m_cisChyba.GetErrText(err));
			  ClearForm();
	          txtDoklad.Focus();
	          return;
	        }

          txtDoklad.Text = m_szCarKod;
          txtDoklad.Focus();

          CallVyskladneniBeldevik(nIDTaskOut);
	      }
	      else if (m_nTyp == 38)
	      {
	        err = 999;
          szCislo = "";
          szTerminalInfo = "";
          szZakaznik = "";
          szIDDISPNAZEV = "";
          szDatum = "";
          nPocetDilu = 0;
          szInfo = "";
          lTyp = 0;
          nIDTaskOut = 0;
          nPocetKsPrij = 0;

	        eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(nIDUser, nIDBht, m_nIDTask,
	          m_szCarKod, 0, 4, 1, "", 0, "",
	          out szCislo, out szInfo, out szZakaznik, out szIDDISPNAZEV, out szDatum,
	          out nIDTaskOut, out nPocetDilu, out szTerminalInfo, out lTyp, out nPocetKsPrij, out err);
			
	        if (err != 0)
	        {
	          _scanner.ErrorBeep();
	          MessageBox.Show(m_cisChyba.GetErrText(err));
	          ClearForm();
	          txtDoklad.Focus();
	          return;
	        }
 
          txtDoklad.Text = m_szCarKod;
          txtDoklad.Focus();

          CallVydejPridelio(nIDTaskOut);

	      }
	      else if (m_nTyp == 39)
	      {
	        err = 999;
          szCislo = "";
          szZamestnanecIn = "";
          szKosIn = "";
          szStrediskoIn = "";
          szCisloNazev = "";
          fCastkaIn = 0;
          szInfo = "";
          fPocetPaletIn = 0;
          nPocetKsPrij = 0;
          lVratka = 0;
          nTiskZvlastDokla = 0;
          nPocFoliiZbozi = 0;
          nIDTaskOut = 0;

	        eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask,
	          m_szCarKod, 0, 0, "", "", "", "", 0, 10, 1, 0, "", 0,
	          ref szInfo, ref szCislo, ref szCisloNazev, ref szZamestnanecIn,
	          ref nPocetKsPrij, ref szKosIn, ref fCastkaIn, ref szStrediskoIn,
	          ref fPocetPaletIn, ref nIDTaskOut, ref nTiskZvlastDokla,
	          ref nPocFoliiZbozi, ref err);
			
	        if (err != 0)
	        {
	          _scanner.ErrorBeep();
	          MessageBox.Show(m_cisChyba.GetErrText(err));
	          ClearForm();
	          txtDoklad.Focus();
	          return;
	        }

          txtDoklad.Text = m_szCarKod;
          txtDoklad.Focus();
          lblInfo.Text = szInfo;
          lVratka = 0;
          if (szCisloNazev == "VRATKA")
            lVratka = 1;

          CallPrijemKS(nIDTaskOut, lVratka);
	      }
	    }
	  }
	  catch (Exception ex)
	  {
	    System.Windows.Forms.MessageBox.Show(ex.Message);
	    System.Windows.Forms.MessageBox.Show("Není signál. Nelze zpracovat naskenovaný kód.",
                            "CHYBA SPOJENÍ", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning,
                            System.Windows.Forms.MessageBoxDefaultButton.Button2);
				               
		System.Windows.Forms.MessageBox.Show("Zachycena chyba: " + ex.Message, "!!! scanner_OnDone !!!");
	  }
	}
	
	/// <summary>
	/// seznam dokladů
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	private void btnSeznamHD_Click(object sender, EventArgs e)
	{
	  DataSet seznamDoklad;
      int nPocetVyd, err;
      string szCislo, szTerminalInfo, szVozik, szZakaznik, szIDDISPNAZEV, szInfo, szDatum;
      double fDilu;
      double nPocetDilu;

      int nIDTaskOut;
      int lTyp;
      int lVratka;
      string szKosIn;
      string szStrediskoIn;
      double fCastkaIn;
      string szZamestnanecIn;
      double fPocetPaletIn;

      int nPocetKsPrij, nDilu, nTiskZvlastDokla, nPocFoliiZbozi;
      string szCisloNazev;
	  
	  try
	  {
	    seznamDoklad = null;
	    nPocetVyd = 0;
	    if (m_nTyp == 30)
	    {
	      err = 999;
          szCislo = "";
          szTerminalInfo = "";
          szVozik = "";
          szZakaznik = "";
          szIDDISPNAZEV = "";
          szDatum = "";
          szInfo = "";
          fDilu = 0;
          lTyp = 0;
          nIDTaskOut = 0;

          seznamDoklad = eanKusWS.WebServicesEAN.BHT_Vyskl2_EAN_V2(nIDUser, nIDBht, m_nIDTask, 0,
            m_szCarKod, 0, 30, 1,
            ref szCislo, ref lTyp, ref szInfo, ref szTerminalInfo,
            ref szVozik, ref szZakaznik, ref szIDDISPNAZEV, ref szDatum,
            ref fDilu, ref nIDTaskOut, ref err);
			
          if (err != 0)
          {
            MessageBox.Show(m_cisChyba.GetErrText(err));
            ClearForm();
            txtDoklad.Focus();
          }
	    }
	    else if (m_nTyp == 31)
	    {
	      err = 999;
          szCislo = "";
          szTerminalInfo = "";
          szZakaznik = "";
          szIDDISPNAZEV = "";
          szDatum = "";
          nPocetDilu = 0;
          szInfo = "";
          nIDTaskOut = 0;
          nPocetKsPrij = 0;

	      seznamDoklad = eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(nIDUser, nIDBht, m_nIDTask,
	        m_szCarKod, 0, 30, 1, "", 0, "",
	        out szCislo, out szInfo, out szZakaznik, out szIDDISPNAZEV, out szDatum,
	        out nIDTaskOut, out nPocetDilu, out szTerminalInfo, out nPocetVyd, out nPocetKsPrij, out err);
			
	      if (err != 0)
	      {
	        _scanner.ErrorBeep();
	        MessageBox.Show(m_cisChyba.GetErrText(err));
	        ClearForm();
			txtDoklad.Focus();
	      }
	    }
	    else if (m_nTyp == 33)
	    {
	      err = 999;
          szCislo = "";
          szZamestnanecIn = "";
          szKosIn = "";
          szStrediskoIn = "";
          szCisloNazev = "";
          fCastkaIn = 0;
          szInfo = "";
          fPocetPaletIn = 0;
          nPocetKsPrij = 0;
          nTiskZvlastDokla = 0;
          nPocFoliiZbozi = 0;
          nIDTaskOut = 0;
	      
	      seznamDoklad = eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask,
	        m_szCarKod, 0, 0, "", "", "", "", 0, 30, 1, 0, "", 0,
	        ref szInfo, ref szCislo, ref szCisloNazev, ref szZamestnanecIn,
	        ref nPocetKsPrij, ref szKosIn, ref fCastkaIn, ref szStrediskoIn,
	        ref fPocetPaletIn, ref nIDTaskOut, ref nTiskZvlastDokla,
	        ref nPocFoliiZbozi, ref err);
			
	      if (err != 0)
	      {
	        _scanner.ErrorBeep();
	        MessageBox.Show(m_cisChyba.GetErrText(err));
            ClearForm();
            txtDoklad.Focus();
	      }
	    }
	    else if (m_nTyp == 34)
	    {
	      err = 999;
          szCislo = "";
          szInfo = "";
          szTerminalInfo = "";
          szVozik = "";
          szZakaznik = "";
          szIDDISPNAZEV = "";
          szDatum = "";
          nDilu = 0;
          lTyp = 0;
          nIDTaskOut = 0;
          nPocetKsPrij = 0;
          nPocetVyd = 0;

	      seznamDoklad = eanKusWS.WebServicesEAN.BHT_Kont_Vyd4_EAN(nIDUser, nIDBht, m_nIDTask,
	        m_szCarKod, 0, 30, 1, "", 0, "",
	        ref szCislo, ref szInfo, ref szZakaznik, ref szIDDISPNAZEV, ref szDatum,
	        ref nIDTaskOut, ref nDilu, ref szTerminalInfo, ref nPocetVyd, ref nPocetKsPrij, ref err);
			
	      if (err != 0)
	      {
	        MessageBox.Show(m_cisChyba.GetErrText(err));
            ClearForm();
            txtDoklad.Focus();
	      }
	    }
	    else if (m_nTyp == 38)
	    {
	      err = 999;
          szCislo = "";
          szTerminalInfo = "";
          szZakaznik = "";
          szIDDISPNAZEV = "";
          szDatum = "";
          nPocetDilu = 0;
          szInfo = "";
          nPocetVyd = 0;
          nIDTaskOut = 0;
          nPocetKsPrij = 0;

          seznamDoklad = eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(nIDUser, nIDBht, m_nIDTask,
	        m_szCarKod, 0, 30, 1, "", 0, "",
	        out szCislo, out szInfo, out szZakaznik, out szIDDISPNAZEV, out szDatum,
	        out nIDTaskOut, out nPocetDilu, out szTerminalInfo, out nPocetVyd, out nPocetKsPrij, out err);
			
	      if (err != 0)
	      {
	        _scanner.ErrorBeep();
	        MessageBox.Show(m_cisChyba.GetErrText(err));
	        ClearForm();
	        txtDoklad.Focus();
	      }
	    }
	    else if (m_nTyp == 39)
	    {
	      err = 999;
          szCislo = "";
          szZamestnanecIn = "";
          szKosIn = "";
          szStrediskoIn = "";
          szCisloNazev = "";
          fCastkaIn = 0;
          szInfo = "";
          fPocetPaletIn = 0;
          nPocetKsPrij = 0;
          nTiskZvlastDokla = 0;
          nPocFoliiZbozi = 0;
          nIDTaskOut = 0;
          
          seznamDoklad = eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask,
            m_szCarKod, 0, 0, "", "", "", "", 0, 30, 1, 0, "", 0,
            ref szInfo, ref szCislo, ref szCisloNazev, ref szZamestnanecIn,
            ref nPocetKsPrij, ref szKosIn, ref fCastkaIn, ref szStrediskoIn,
            ref fPocetPaletIn, ref nIDTaskOut, ref nTiskZvlastDokla,
            ref nPocFoliiZbozi, ref err);
			
	      if (err != 0)
	      {
	        _scanner.ErrorBeep();
	        MessageBox.Show(m_cisChyba.GetErrText(err));
            ClearForm();
            txtDoklad.Focus();
	      }
	    }
	    
	    FrmSeznamHD obal = new FrmSeznamHD();
	    
	    obal.SeznamDH = seznamDoklad;
	    
	    if (obal.ShowDialog() == System.Windows.Forms.DialogResult.OK)
	    {
	      m_nIDTask = obal.HromadnyDokladID;
	      int typFromHD = obal.TypFromHD;
	      if (m_nTyp == 30)
		  {
	        err = 999;
            szCislo = "";
            szTerminalInfo = "";
            szVozik = "";
            szZakaznik = "";
            szIDDISPNAZEV = "";
            szDatum = "";
            szInfo = "";
            fDilu = 0;
            lTyp = 0;
            nIDTaskOut = 0;

            eanKusWS.WebServicesEAN.BHT_Vyskl2_EAN_V2(nIDUser, nIDBht, m_nIDTask, 0,
              m_szCarKod, 0, 4, 1,
              ref szCislo, ref lTyp, ref szInfo, ref szTerminalInfo,
              ref szVozik, ref szZakaznik, ref szIDDISPNAZEV, ref szDatum,
              ref fDilu, ref nIDTaskOut, ref err);
			
            if (err != 0)
            {
              MessageBox.Show(m_cisChyba.GetErrText(err));
              ClearForm();
              txtDoklad.Focus();
            }
            else
            {
              txtDoklad.Text = m_szCarKod;
              txtDoklad.Focus();
              
              if (lTyp == 51)
                CallVyskladneniDravario(nIDTaskOut);
              else
                CallVyskladneni(nIDTaskOut);
            }

		  }
		  if (m_nTyp == 31)
		  {
            if (nPocetVyd == 51)
              CallVydejDravario(m_nIDTask);
            else
	          CallVydej(m_nIDTask);
		  }
		  if (m_nTyp == 33)
	        CallPrijem(m_nIDTask, typFromHD);
		  if (m_nTyp == 34)
	        CallVyskladneniBeldevik(m_nIDTask);
		  if (m_nTyp == 38)
	        CallVydejPridelio(m_nIDTask);
		  if (m_nTyp == 39)
	        CallPrijemKS(m_nIDTask, typFromHD);
	    }
	    else
	      txtDoklad.Focus();
	  }
	  catch (Exception ex)
	  {
	    System.Windows.Forms.MessageBox.Show(ex.Message);
	    MessageBoxButtons messageBoxButtons = MessageBoxButtons.OK;
	    DialogResult result;
        result = MessageBox.Show("Není signál. Nelze zpracovat požadavek.",
                                 "CHYBA SPOJENÍ", messageBoxButtons, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
	  }
	}

    void RegisterEventScanner()
    {
      this._scanner.Done += new Scanner.InterfaceDevice.ActionReadScannerCodeHandler(this._scanner_Done);
    }

    void UnRegisterEventScanner()
    {
      this._scanner.Done -= new Scanner.InterfaceDevice.ActionReadScannerCodeHandler(this._scanner_Done);
    }
    
    /// <summary>
    /// Velikost formuláře
    /// </summary>
    private void NastavVelikostFormulare()
    {
        FullScreen.StartFullScreen(this);
        // musí se udělat rozdíl z datové části obrazovky
        System.Drawing.Size size = new System.Drawing.Size(this.Size.Width, this.Size.Height - 20);
        this.Size = size;
    }
  }
}
