/*
 * Windows Forms dialog that records serial numbers, or a package code when nTyp_Scanu is 800, for
 * one issue task through the BHT_Kont_Vyd2_EAN web-service calls of the injected EANKusWebService.
 * The caller sets the public properties before showing it, because Load already sends them in its
 * first request. That request returns the info text and the already-scanned count, from which Load
 * derives the limits that later actions check. Each scan, manual save, step back or OK then sends
 * one request with two mode numbers and the serial text, and changes the local scanned counter
 * only when Vysledek is 0. The scanner's Done handler is attached in the constructor and detached
 * in Closed, and the result goes back through DialogResult, fScanPocetKusu and fPocetKusu.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CallWebServicesProject;
using DevTerminal.Library;
using System.Text.RegularExpressions;
using NERO.WindowsCE.Interop;

namespace TalteFen
{
  public class FrmVydejSerCislo : System.Windows.Forms.Form
  {
    #region Attributy
    /// <summary>
    /// Piece count set by the caller; Load uses it to compute both totals, and every OK path
    /// overwrites it with the count returned by the V2 call.
    /// </summary>
    private double m_fPocetKusu;
    /// <summary>
    /// Serials registered from this dialog. Load sets it from Ret9, each successful scan or manual
    /// save adds one, each step back subtracts one, the list form can replace it, and the 450 OK
    /// paths copy m_fPocetKusu into it.
    /// </summary>
    private double m_fScanPocetKusu;
    private int m_nIDTask;
    private string m_szString_out;
    /// <summary>
    /// Value 450 selects the counting flow in scan, OK and step back. Value 800 only relabels the
    /// form in Load. Any other value makes a scan or OK a single request that closes the dialog,
    /// and makes Storno cancel.
    /// </summary>
    private int m_nTyp_Scanu;
    /// <summary>
    /// Set by btnInterval_Click and reset only in Load; while true, OK in 450 mode sends the
    /// txtPocet count with mode 10 or 50 instead of 9 or 49.
    /// </summary>
    private bool m_bInterval;
    private string m_szKodZbozi;
    /// <summary>
    /// When true, requests send KodZbozi and "NAJDIID" in place of the two empty strings. The
    /// step-back and list-refresh calls ignore this flag.
    /// </summary>
    private bool m_bDontKnowIDKont = false;
    private string m_szCodeScanner;
    /// <summary>
    /// Upper limit for scans, manual saves and interval counts. In Load, with fPocetKusu 10 and
    /// Ret9 3, it is 3 + (10 - 3) = 10, so it ends up equal to fPocetKusu as set before Load.
    /// </summary>
    private double _fPocetSkutCelkem; //Pocet skutecne vydanych kusu
    /// <summary>
    /// Scanned count plus fPocetKusu at load time, for example 3 + 10 = 13. Only btnInterval_Click
    /// reads it, to prefill the remaining count.
    /// </summary>
    private double _fPocetSkutCelkemStatic;
    private CisChyba m_cisChyba;
    private Scanner.InterfaceDevice.IScanner _scanner;
    
    /// <summary>
    /// Selects the second set of mode numbers in every request: 47, 48, 49 and 50 instead of 7, 8,
    /// 9 and 10.
    /// </summary>
    bool _isVyskladneniKomplet;
    string _sluzba;
    string _user;
    int _IdUser;
    int _IdBht;
    int _typ;
    string _ipAdresa;
    string _heslo;
    int _IdCteckaVydejKont;
    System.Globalization.CultureInfo _cultureInfo;

    #endregion

    #region Windows
    private System.Windows.Forms.Button butStorno;
    private System.Windows.Forms.Label lblInfo;
    private System.Windows.Forms.TextBox txtSerCislo;
    private System.Windows.Forms.Button butOK;
    private System.Windows.Forms.Button btnRucne;
    private System.Windows.Forms.Label label_Popis;
    #endregion

    private System.Windows.Forms.TextBox txtPocet;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Button btnInterval;
    private System.Windows.Forms.Button btnSeznam;
    /// <summary>
    /// Passed on to FrmSeznamSerCiselVydej, so the list form talks to the same service object.
    /// </summary>
    private  EANKusWebService eanKusWS;

    #region Windows Form Designer generated code

    /// <summary>
    /// Scanner and service are stored before InitializeComponent. The Done handler attached here is
    /// removed only in FrmVydejSerCislo_Closed.
    /// </summary>
    public FrmVydejSerCislo(Scanner.InterfaceDevice.IScanner scanner,EANKusWebService eanKusWebService)
    {
      _scanner = scanner;
      eanKusWS = eanKusWebService;
      m_nIDTask = 0;
      m_fScanPocetKusu = 0;
      m_cisChyba = new CisChyba();
      m_bDontKnowIDKont = false;
      _isVyskladneniKomplet = false;
      _fPocetSkutCelkemStatic = 0;
      InitializeComponent();
      RegisterEventScanner();
    }
    /// <summary>
    /// Only forwards to the base class; the scanner handler is detached in the Closed handler
    /// instead.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      base.Dispose( disposing );
    }

    /// <summary>
    /// Designer layout. butStorno and txtSerCislo share but_KeyPress, butOK has only a Click
    /// handler, and the form's own KeyPress goes to frm_KeyPress.
    /// </summary>
    private void InitializeComponent()
    {
      this.butStorno = new System.Windows.Forms.Button();
      this.label_Popis = new System.Windows.Forms.Label();
      this.txtSerCislo = new System.Windows.Forms.TextBox();
      this.lblInfo = new System.Windows.Forms.Label();
      this.butOK = new System.Windows.Forms.Button();
      this.btnRucne = new System.Windows.Forms.Button();
      this.txtPocet = new System.Windows.Forms.TextBox();
      this.label1 = new System.Windows.Forms.Label();
      this.btnInterval = new System.Windows.Forms.Button();
      this.btnSeznam = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // butStorno
      // 
      this.butStorno.Location = new System.Drawing.Point(82, 224);
      this.butStorno.Name = "butStorno";
      this.butStorno.Size = new System.Drawing.Size(69, 36);
      this.butStorno.TabIndex = 8;
      this.butStorno.Text = "Krok zpět";
      this.butStorno.Click += new System.EventHandler(this.butStorno_Click);
      this.butStorno.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
      // 
      // label_Popis
      // 
      this.label_Popis.Location = new System.Drawing.Point(12, 76);
      this.label_Popis.Name = "label_Popis";
      this.label_Popis.Size = new System.Drawing.Size(40, 16);
      // 
      // txtSerCislo
      // 
      this.txtSerCislo.AcceptsTab = true;
      this.txtSerCislo.Location = new System.Drawing.Point(8, 96);
      this.txtSerCislo.Name = "txtSerCislo";
      this.txtSerCislo.Size = new System.Drawing.Size(136, 23);
      this.txtSerCislo.TabIndex = 6;
      this.txtSerCislo.TextChanged += new System.EventHandler(this.txtSerCislo_TextChanged);
      this.txtSerCislo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
      // 
      // lblInfo
      // 
      this.lblInfo.Location = new System.Drawing.Point(4, 8);
      this.lblInfo.Name = "lblInfo";
      this.lblInfo.Size = new System.Drawing.Size(228, 60);
      // 
      // butOK
      // 
      this.butOK.Location = new System.Drawing.Point(4, 224);
      this.butOK.Name = "butOK";
      this.butOK.Size = new System.Drawing.Size(69, 36);
      this.butOK.TabIndex = 7;
      this.butOK.Text = "OK";
      this.butOK.Click += new System.EventHandler(this.butOK_Click);
      // 
      // btnRucne
      // 
      this.btnRucne.Location = new System.Drawing.Point(150, 83);
      this.btnRucne.Name = "btnRucne";
      this.btnRucne.Size = new System.Drawing.Size(78, 36);
      this.btnRucne.TabIndex = 3;
      this.btnRucne.Text = "Uložit ručně";
      this.btnRucne.Click += new System.EventHandler(this.btnRucne_Click);
      // 
      // txtPocet
      // 
      this.txtPocet.Location = new System.Drawing.Point(84, 152);
      this.txtPocet.Name = "txtPocet";
      this.txtPocet.Size = new System.Drawing.Size(60, 23);
      this.txtPocet.TabIndex = 2;
      // 
      // label1
      // 
      this.label1.Location = new System.Drawing.Point(12, 156);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(40, 16);
      this.label1.Text = "Počet";
      // 
      // btnInterval
      // 
      this.btnInterval.Location = new System.Drawing.Point(152, 140);
      this.btnInterval.Name = "btnInterval";
      this.btnInterval.Size = new System.Drawing.Size(76, 36);
      this.btnInterval.TabIndex = 0;
      this.btnInterval.Text = "Interval";
      this.btnInterval.Click += new System.EventHandler(this.btnInterval_Click);
      // 
      // btnSeznam
      // 
      this.btnSeznam.Location = new System.Drawing.Point(159, 224);
      this.btnSeznam.Name = "btnSeznam";
      this.btnSeznam.Size = new System.Drawing.Size(69, 36);
      this.btnSeznam.TabIndex = 9;
      this.btnSeznam.Text = "Seznam";
      this.btnSeznam.Click += new System.EventHandler(this.btnSeznam_Click);
      // 
      // FrmVydejSerCislo
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.ClientSize = new System.Drawing.Size(234, 263);
      this.ControlBox = false;
      this.Controls.Add(this.btnSeznam);
      this.Controls.Add(this.btnInterval);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.txtPocet);
      this.Controls.Add(this.btnRucne);
      this.Controls.Add(this.label_Popis);
      this.Controls.Add(this.lblInfo);
      this.Controls.Add(this.txtSerCislo);
      this.Controls.Add(this.butOK);
      this.Controls.Add(this.butStorno);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
      this.Name = "FrmVydejSerCislo";
      this.Text = "Sériové číslo na výdeji";
      this.Load += new System.EventHandler(this.FrmVydejSerCislo_Load);
      this.Closed += new System.EventHandler(this.FrmVydejSerCislo_Closed);
      this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frm_KeyPress);
      this.ResumeLayout(false);

    }
    #endregion

    #region Metody
    /// <summary>
    /// Turns Enter on a button into '0' for butStorno or '1' for butOK, then hands the character to
    /// SetKey. Since SetKey reacts only to '0', Enter on OK has no effect here.
    /// </summary>
    private void but_KeyPress(object sender,System.Windows.Forms.KeyPressEventArgs e)
    {
      char c = e.KeyChar;

      // Backspace (code 8) is ignored, so it keeps its normal editing effect.
      if(c == (char)8)
        return;

      // Uses an exact type comparison, so only controls whose runtime type is Button or TextBox
      // take these branches.
      if(c == (char)13 && sender.GetType() == typeof(Button))
      {
        Button bt=(Button)sender;

        if(bt == butStorno)
          c = '0';
        else if(bt == butOK)
          c = '1';

      }
      else if(sender.GetType() == typeof(TextBox))
      {
        if(c == (char)13)
        {
          TextBox txb =(TextBox)sender;

          if(txb == txtSerCislo)
          {
            // Marks Enter as handled so the text box does not process it, then moves focus to the
            // step-back button.
            e.Handled = true;
            butStorno.Focus();
          }
        }

        // No text-box key reaches SetKey, so typing '0' into the serial or count box does not
        // trigger a step back.
        return;
      }

      // Non-Enter keys on a button pass through unchanged, so typing '0' while a button has focus
      // also runs the step back.
      SetKey(c,e);
    }

    /// <summary>
    /// Only '0' does anything. It focuses butStorno, calls its Click handler directly and marks the
    /// key handled. Every other character, including '1', falls through.
    /// </summary>
    public void SetKey(char cText,System.Windows.Forms.KeyPressEventArgs e)
    {
      char c = cText;

      switch(c)
      {
          case '0':  //Storno
            butStorno.Focus();
            butStorno_Click(butStorno,e);
            e.Handled = true;
            break;
      }
    }
    #endregion

    #region Properties
    /// <summary>
    /// Form-level keys go to SetKey without the text-box filter of but_KeyPress.
    /// </summary>
    private void frm_KeyPress(object sender,System.Windows.Forms.KeyPressEventArgs e)
    {
      char c = e.KeyChar;
      SetKey(c,e);
    }

    /// <summary>
    /// These values are sent with every request and must be set before the dialog is shown.
    /// </summary>
    public bool IsVyskladneniKomplet { get => _isVyskladneniKomplet; set => _isVyskladneniKomplet = value; }
    public string szSluzba { get => _sluzba; set => _sluzba = value; }
    public string szUser { get => _user; set => _user = value; }
    public int nIDUser { get => _IdUser; set => _IdUser = value; }
    public int nIDBht { get => _IdBht; set => _IdBht = value; }
    public int nTyp { get => _typ; set => _typ = value; }
    public string szIPAdresa { get => _ipAdresa; set => _ipAdresa = value; }
    public string szHeslo { get => _heslo; set => _heslo = value; }


    /// <summary>
    /// Reads and writes lblInfo directly; Load replaces the text whenever its request succeeds.
    /// </summary>
    public string szInfo
    {
      get{return lblInfo.Text;}
      set{lblInfo.Text = value;}
    }

    public int nIDTask
    {
      get{return m_nIDTask;}
      set{m_nIDTask = value;}
    }

    public int nIDCteckaVydejKont { get => _IdCteckaVydejKont; set => _IdCteckaVydejKont = value; }

    /// <summary>
    /// On input this is the piece count used by Load; after a successful OK it holds the count
    /// returned by the service.
    /// </summary>
    public double fPocetKusu
    {
      get{return m_fPocetKusu;}
      set{m_fPocetKusu = value;}
    }

    /// <summary>
    /// The caller reads the final scanned count here after the dialog closes.
    /// </summary>
    public double fScanPocetKusu
    {
      get{return m_fScanPocetKusu;}
      set{m_fScanPocetKusu = value;}
    }

    /// <summary>
    /// Created in the constructor; every handler uses it to turn a non-zero Vysledek into message
    /// text.
    /// </summary>
    public CisChyba cisChyba
    {
      get{return m_cisChyba;}
    }

    /// <summary>
    /// The only shown write is the clearing done by Storno outside 450 mode.
    /// </summary>
    public string szString_out
    {
      get{return m_szString_out;}
      set{m_szString_out = value;}
    }

    public int nTyp_Scanu
    {
      get {return m_nTyp_Scanu;}
      set{m_nTyp_Scanu = value;}
    }

    public  bool bDontKnowIDKont
    {
      get
      {
        return m_bDontKnowIDKont;
      }
      set
      {
        m_bDontKnowIDKont = value;
      }
    }

    /// <summary>
    /// Sent as the article argument only when bDontKnowIDKont is true.
    /// </summary>
    public string KodZbozi
    {
      get{return m_szKodZbozi;}
      set{m_szKodZbozi = value;}
    }

    public System.Globalization.CultureInfo CultureInfo { get => _cultureInfo; set => _cultureInfo = value; }

    #endregion
    #region  Metody UDALOSTI

    /// <summary>
    /// Order matters here. The form goes full screen, is relabelled for 800, and then sends its
    /// first request with mode 7 or 47, selector 2 and an empty serial. On success the totals are
    /// computed, and then the bar is enabled and the count box is locked. An exception skips
    /// everything after the failing step, including enabling the bar.
    /// </summary>
    private void FrmVydejSerCislo_Load(object sender, System.EventArgs e)
    {
     try
      {
        NastavVelikostFormulare();
        if(m_nTyp_Scanu == 800)
        {
          this.Text = "Zadejte obal";
          label_Popis.Text = "Obal";
          btnRucne.Visible = false;
          butStorno.Text = "Storno";
        }

        int Vysledek = 999;
        string Ret1 = "";
        string Ret2 = "";
        string Ret3 = "";
        string Ret4 = "";
        string Ret5 = "";
        string Ret6 = "";
        int Ret7 = 0;
        int Ret8 = 0;
        int Ret9 = 0;
        int Ret10 =0;

        // Of the returned values only Ret1, the info text, and Ret9, the scanned count, are read
        // afterwards.
        this.eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN( this.nIDUser, this.nIDBht, m_nIDTask, "", 0,(this._isVyskladneniKomplet == false)? 7:47, 2, "",this._IdCteckaVydejKont,string.Empty,  
                                        ref Ret1, ref Ret2, ref Ret3, ref Ret4, ref Ret5,ref Ret7,ref Ret10, ref Ret6, ref Ret8, ref Ret9, ref Vysledek);
        if(Vysledek != 0)
        {
          _scanner.ErrorBeep();
          MessageBox.Show(this.cisChyba.GetErrText(Vysledek));
        }
        else
        {
          m_fScanPocetKusu = Ret9;
          this.lblInfo.Text = Ret1;

          // Both limits depend on Ret9 and on fPocetKusu being set before the dialog is shown; a
          // failed request leaves both at their field defaults.
          _fPocetSkutCelkem = m_fScanPocetKusu + (m_fPocetKusu - Ret9);
          _fPocetSkutCelkemStatic = m_fScanPocetKusu + m_fPocetKusu;
        }
        // The bar is enabled even after a non-zero Vysledek, so scanning stays possible after an
        // error message.
        if(! _scanner.IsOpenBar())
          _scanner.EnableBar();

        // Interval mode starts off and the count box stays locked until the Interval button is
        // pressed.
        txtPocet.Enabled = false;
        m_bInterval = false;
        txtSerCislo.Focus();
      }
      catch (Exception ex)
      {
          // The exception text is shown first and then the fixed connection message; the dialog
          // stays open.
          MessageBox.Show(ex.Message);
          DialogResult res = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
      }
    }
    /// <summary>
    /// Metoda pro Nastaveni velikosti formu
    /// </summary>
    private void NastavVelikostFormulare()
    {
      // After full screen, the height is cut by 20 pixels.
      FullScreen.StartFullScreen(this);
      Size size = new Size(this.Size.Width,this.Size.Height - 20);
      this.Size = size;
    }

    /// <summary>
    /// The bar is disabled while the request runs, and the finally block re-enables it after
    /// success, error or exception.
    /// </summary>
    private void _scanner_Done(object sender, Scanner.InterfaceDevice.ActionReadScannerCodeEventArgs e) 
    {
      _scanner.DisableBar();
      try 
      {
        string s = "";
        string codeStr = e.ScannerCode;

        // Keeps each character that JeCislo accepts: letters, digits, underscore, backslash, plus,
        // minus, space, dot, slash, percent, parentheses and comma. For example, "AB-12\r" becomes
        // "AB-12".
        for (int i=0;i<codeStr.Length;i++)
        {
          if (JeCislo (codeStr.Substring(i,1)))
            s += codeStr.Substring(i,1);
        }

        // The filtered code goes into the box, so a later step back or manual save sends the same
        // text.
        txtSerCislo.Text = s; 

        int Vysledek = 999;
        string Ret1 = "";
        string Ret2 = "";
        string Ret3 = "";
        string Ret4 = "";
        string Ret5 = "";
        string Ret6 = "";
        int Ret7 = 0;
        int Ret8 = 0;
        int Ret9 = 0;
        int Ret10 = 0;
        {
          // In 450 mode each scan registers one serial with selector 1; any other type sends mode
          // 7 with selector 7 and closes the dialog on success.
          if(m_nTyp_Scanu == 450)
          {
            // Example: with 10 scanned and a limit of 10, the scan is refused and focus moves to
            // OK.
            if(m_fScanPocetKusu >= _fPocetSkutCelkem)
            {
              MessageBox.Show("Všechna sériová čísla byla již načtena!");
              butOK.Focus();
              
            }
            else
            {

              if(this._isVyskladneniKomplet == false)
              {
                if(m_bDontKnowIDKont == false)
                {
                // The ref arguments are not in Load's order: Ret2 is bound to the eighth output
                // here. Only Ret1 is read.
                this.eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN(this.nIDUser, this.nIDBht, m_nIDTask,"", 0, 7, 1, "",this._IdCteckaVydejKont,s,ref Ret1,ref Ret3,ref Ret4,ref Ret5,ref Ret6,ref Ret7, ref Ret10,ref Ret2,ref Ret8,ref Ret9,ref Vysledek);
                }
                else
                {
                this.eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN(this.nIDUser, this.nIDBht, m_nIDTask,m_szKodZbozi, 0, 7, 1, "NAJDIID",this._IdCteckaVydejKont,s,ref Ret1,ref Ret3,ref Ret4,ref Ret5,ref Ret6,ref Ret7, ref Ret10,ref Ret2,ref Ret8,ref Ret9,ref Vysledek);
                }

                  if( Vysledek != 0)
                  {
                    _scanner.ErrorBeep();
                    MessageBox.Show(this.cisChyba.GetErrText(Vysledek));
                  }
                  else
                  {
                    lblInfo.Text = Ret1;
                    // The local count grows only after the service accepts the serial.
                    m_fScanPocetKusu++;
                  }
                  // Focusing and selecting the box lets the next typed or scanned code replace the
                  // old one.
                  txtSerCislo.Focus();
                  txtSerCislo.SelectAll();

              }
              else
              {
                if(m_bDontKnowIDKont == false)
                {
                this.eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN(this.nIDUser, this.nIDBht, m_nIDTask,"", 0, 47, 1, "",this._IdCteckaVydejKont,s,ref Ret1,ref Ret3,ref Ret4,ref Ret5,ref Ret6,ref Ret7, ref Ret10,ref Ret2,ref Ret8,ref Ret9,ref Vysledek);
                }
                else
                {
                this.eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN(this.nIDUser, this.nIDBht, m_nIDTask,m_szKodZbozi, 0, 47, 1, "NAJDIID",this._IdCteckaVydejKont,s,ref Ret1,ref Ret3,ref Ret4,ref Ret5,ref Ret6,ref Ret7, ref Ret10,ref Ret2,ref Ret8,ref Ret9,ref Vysledek);
                }

                  if( Vysledek != 0)
                  {
                    _scanner.ErrorBeep();
                    MessageBox.Show(this.cisChyba.GetErrText(Vysledek));
                  }
                  else
                  {
                    lblInfo.Text = Ret1;
                    m_fScanPocetKusu++;
                  }
                  txtSerCislo.Focus();
                  txtSerCislo.SelectAll();
              }
            }
          }
          else
          {
            // Uses selector 7, unlike the 450 flow. On success, setting DialogResult closes the
            // modal dialog, and the finally block still re-enables the bar.
            this.eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN(this.nIDUser, this.nIDBht, m_nIDTask,"", 0, 7, 7, "",this._IdCteckaVydejKont,s,ref Ret1,ref Ret3,ref Ret4,ref Ret5,ref Ret6,ref Ret7, ref Ret10,ref Ret2,ref Ret8,ref Ret9,ref Vysledek);

            if(Vysledek != 0)
            {
              _scanner.ErrorBeep();
              MessageBox.Show(this.cisChyba.GetErrText(Vysledek));
            }
            else
            {
              DialogResult = DialogResult.OK;

            }
          }
        }
      }
      catch(Exception ex)
      {
        // Shows the exception in a box titled with the handler name; the bar is re-enabled by
        // finally.
        MessageBox.Show("Zachycena chyba: " + ex.Message,"!!! scanner_OnDone !!!");
      }
      finally
      {
          _scanner.EnableBar();
      }
    }

    /// <summary>
    /// Metoda pro vycisteni formulare
    /// </summary>
    private void ClearForm()
    {
      lblInfo.Text = "";
      txtSerCislo.Text = "";
      txtSerCislo.Focus();
    }

    /// <summary>
    /// Has three paths. Outside 450 mode it sends mode 7 with selector 7. In 450 mode it sends mode
    /// 9 or 49, or, once Interval was pressed, mode 10 or 50 with the count from txtPocet. Each
    /// closes the dialog with OK only when Vysledek is 0.
    /// </summary>
    private void butOK_Click(object sender, System.EventArgs e)
    {
      try
      {
        if(m_nTyp_Scanu != 450)
        {
          int Vysledek = 999;
          string Ret1 = "";
          string Ret2 = "";
          string Ret3 = "";
          string Ret4 = "";
          string Ret5 = "";
          string Ret6 = "";
          int Ret7 = 0;
          int Ret8 = 0;
          int Ret9 = 0;

          // The out count is written straight into m_fPocetKusu whatever Vysledek turns out to be.
          this.eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(this.nIDUser, this.nIDBht, m_nIDTask,"", 0, 7, 7, "", this._IdCteckaVydejKont, txtSerCislo.Text,out Ret1,out Ret3,out Ret4,out Ret5,out Ret6,out Ret7,out m_fPocetKusu,out Ret2,out Ret8,out Ret9,out Vysledek);

          if(Vysledek != 0)
          {
            _scanner.ErrorBeep();
            MessageBox.Show(this.cisChyba.GetErrText(Vysledek));
            txtSerCislo.Focus();
          }
          else
          {
            DialogResult = DialogResult.OK;
          }
        }
        else
        {
          if(m_bInterval == false)
          {
            int Vysledek = 999;
            string Ret1 = "";
            string Ret2 = "";
            string Ret3 = "";
            string Ret4 = "";
            string Ret5 = "";
            string Ret6 = "";
            int Ret7 = 0;
            int Ret8 = 0;
            int Ret9 = 0;

            if(this._isVyskladneniKomplet == false)
            {
              
              if(m_bDontKnowIDKont == false)
              {
                this.eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(this.nIDUser, this.nIDBht, m_nIDTask,string.Empty, 0, 9, 1, "",this._IdCteckaVydejKont, txtSerCislo.Text,out Ret1,out Ret3,out Ret4,out Ret5,out Ret6,out Ret7,out m_fPocetKusu,out Ret2,out Ret8,out Ret9,out Vysledek);
              }
              else
              {
                this.eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(this.nIDUser, this.nIDBht, m_nIDTask,m_szKodZbozi, 0, 9, 1, "NAJDIID",this._IdCteckaVydejKont, txtSerCislo.Text,out Ret1,out Ret3,out Ret4,out Ret5,out Ret6,out Ret7,out m_fPocetKusu,out Ret2,out Ret8,out Ret9,out Vysledek);
              }
              if(Vysledek != 0)
              {
                _scanner.ErrorBeep();
                MessageBox.Show(this.cisChyba.GetErrText(Vysledek));
                txtSerCislo.Focus();
              }
              else
              {
                m_fScanPocetKusu = m_fPocetKusu;//fakticky, aby se tam vratila hodnota skenu, co zadali, protoze WebServis vraci pocet kusu, co je k Vyskladneni 
                DialogResult = DialogResult.OK;
              }
            }
            else
            {
              if(m_bDontKnowIDKont ==false)
              {
                this.eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(this.nIDUser, this.nIDBht, m_nIDTask,string.Empty, 0, 49, 1, "",this._IdCteckaVydejKont, txtSerCislo.Text,out Ret1,out Ret3,out Ret4,out Ret5,out Ret6,out Ret7,out m_fPocetKusu,out Ret2,out Ret8,out Ret9,out Vysledek);
              }
              else
              {
                this.eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(this.nIDUser, this.nIDBht, m_nIDTask,m_szKodZbozi, 0, 49, 1, "NAJDIID",this._IdCteckaVydejKont, txtSerCislo.Text,out Ret1,out Ret3,out Ret4,out Ret5,out Ret6,out Ret7,out m_fPocetKusu,out Ret2,out Ret8,out Ret9,out Vysledek);
              }

              if(Vysledek != 0)
              {
                _scanner.ErrorBeep();
                MessageBox.Show(this.cisChyba.GetErrText(Vysledek));
                txtSerCislo.Focus();
              }
              else
              {
                
                m_fScanPocetKusu = m_fPocetKusu;//fakticky, aby se tam vratila hodnota skenu, co zadali, protoze WebServis vraci pocet kusu, co je k Vyskladneni 
                DialogResult = DialogResult.OK;
              }
            }
          }
          else
          {
            int Vysledek = 999;
            string Ret1 = "";
            string Ret2 = "";
            string Ret3 = "";
            string Ret4 = "";
            string Ret5 = "";
            string Ret6 = "";
            int Ret7 = 0;
            int Ret8 = 0;
            int Ret9 = 0;

            int Pocet;

            // An empty box counts as 0. Non-numeric text makes Convert.ToInt32 throw, and the
            // outer catch then shows the connection messages.
            if(txtPocet.Text == "")
              Pocet = 0;
            else
              Pocet = Convert.ToInt32(txtPocet.Text);

            // Example: "4" in the box gives Pocet 5; with a limit of 10 it is sent, while "10"
            // gives 11 and is refused.
            Pocet = Pocet + 1;

            if(Pocet > _fPocetSkutCelkem)
            {
              MessageBox.Show("Snažíte se vyskladnit více kusů!");
              // The box is cleared, focused and then refilled with m_fPocetKusu, so the user sees
              // that value after the warning.
              txtPocet.Text = "";
              txtPocet.Focus();
              txtPocet.Text = Convert.ToString(m_fPocetKusu);
            }
            else
            {
              if(this._isVyskladneniKomplet == false)
              {
                if(m_bDontKnowIDKont == false)
                {
                  // Pocet is the only request in this form that sends a non-zero count argument.
                  this.eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(this.nIDUser, this.nIDBht, m_nIDTask,string.Empty, Pocet, 10, 1, "",this._IdCteckaVydejKont,txtSerCislo.Text, out Ret1,out Ret3,out Ret4,out Ret5,out Ret6,out Ret7,out m_fPocetKusu,out Ret2,out Ret8,out Ret9,out Vysledek);
                }
                else
                {
                  this.eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(this.nIDUser, this.nIDBht, m_nIDTask,m_szKodZbozi, Pocet, 10, 1, "NAJDIID",this._IdCteckaVydejKont,txtSerCislo.Text, out Ret1,out Ret3,out Ret4,out Ret5,out Ret6,out Ret7,out m_fPocetKusu,out Ret2,out Ret8,out Ret9,out Vysledek);
                }

                if(Vysledek != 0)
                {
                  _scanner.ErrorBeep();
                  MessageBox.Show(this.cisChyba.GetErrText(Vysledek));
                  txtSerCislo.Focus();
                }
                else
                {
                  m_fScanPocetKusu = m_fPocetKusu;//fakticky, aby se tam vratila hodnota skenu, co zadali, protoze WebServis vraci pocet kusu, co je k Vyskladneni 
                  DialogResult = DialogResult.OK;
                }
              }
              else
              {
                if(m_bDontKnowIDKont == false)
                {
                  this.eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(this.nIDUser, this.nIDBht, m_nIDTask,string.Empty, Pocet, 50, 1, "",this._IdCteckaVydejKont,txtSerCislo.Text, out Ret1,out Ret3,out Ret4,out Ret5,out Ret6,out Ret7,out m_fPocetKusu,out Ret2,out Ret8,out Ret9,out Vysledek);
                }
                else
                {
                  this.eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(this.nIDUser, this.nIDBht, m_nIDTask,m_szKodZbozi, Pocet, 50, 1, "NAJDIID",this._IdCteckaVydejKont,txtSerCislo.Text, out Ret1,out Ret3,out Ret4,out Ret5,out Ret6,out Ret7,out m_fPocetKusu,out Ret2,out Ret8,out Ret9,out Vysledek);
                }

                if(Vysledek != 0)
                {
                  _scanner.ErrorBeep();
                  MessageBox.Show(this.cisChyba.GetErrText(Vysledek));
                  txtSerCislo.Focus();
                }
                else
                {
                  m_fScanPocetKusu = m_fPocetKusu;//fakticky, aby se tam vratila hodnota skenu, co zadali, protoze WebServis vraci pocet kusu, co je k Vyskladneni 
                  DialogResult = DialogResult.OK;
                }
              }
            }
          }
        }
      }
      catch(Exception ex)
      {
          MessageBox.Show(ex.Message);
          DialogResult res = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
      }
    }

    /// <summary>
    /// In 450 mode, after a Yes answer (the default button is No), the serial still in the box is
    /// sent with mode 8 or 48. On success the box is cleared and the count drops by one. In any
    /// other mode the dialog closes with Cancel.
    /// </summary>
    private void butStorno_Click(object sender, System.EventArgs e)
    {
      try
      {
        if(m_nTyp_Scanu == 450) 
        {
          // An empty box skips everything, so after one successful step back a number must be
          // scanned or typed before the next one.
          if(txtSerCislo.Text.Length != 0)
          {
            System.Windows.Forms.MessageBoxButtons buttons = System.Windows.Forms.MessageBoxButtons.YesNo;

            if(MessageBox.Show("Chcete vymazat poslední načtené číslo", "Krok zpět", buttons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Yes)
            {
              int Vysledek = 999;
              string Ret1 = "";
              string Ret3 = "";
              string Ret4 = "";
              string Ret5 = "";
              string Ret6 = "";
              string Ret7 = "";
              int Ret8 =0;
              int Ret9 =0;
              int Ret10 = 0;
              // Receives the returned count so that the field m_fPocetKusu keeps its value.
              double fPocetKusu = 0;
              
              if(this._isVyskladneniKomplet == false)
              {
                this.eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(this.nIDUser, this.nIDBht, m_nIDTask,"", 0, 8, 1, "", this._IdCteckaVydejKont,txtSerCislo.Text,out Ret1,out Ret3,out Ret4,out Ret5,out Ret6,out Ret8,out fPocetKusu,out Ret7,out Ret9,out Ret10,out Vysledek);
                if(Vysledek != 0)
                {
                  _scanner.ErrorBeep();
                  MessageBox.Show(this.cisChyba.GetErrText(Vysledek));
                }
                else
                {
                  txtSerCislo.Text = "";
                  m_fScanPocetKusu--;
                }
              }
              else
              {
                this.eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(this.nIDUser, this.nIDBht, m_nIDTask,"", 0, 48, 1, "", this._IdCteckaVydejKont,txtSerCislo.Text,out Ret1,out Ret3,out Ret4,out Ret5,out Ret6,out Ret8,out fPocetKusu,out Ret7,out Ret9,out Ret10,out Vysledek);
                if(Vysledek != 0)
                {
                  _scanner.ErrorBeep();
                  MessageBox.Show(this.cisChyba.GetErrText(Vysledek));
                }
                else
                {
                  txtSerCislo.Text = "";
                  m_fScanPocetKusu--;
                }

              }
              
                // Runs after the request whether or not it succeeded.
                txtSerCislo.Focus();
                txtSerCislo.SelectAll();
            }
          }
        }
        else
        {
          m_szString_out = "";
          DialogResult = DialogResult.Cancel;
        }
      }
      catch(Exception ex)
      {
          MessageBox.Show(ex.Message);
          DialogResult res = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
      }
    }

    /// <summary>
    /// Registers the text typed in the box as one serial, with the same modes and limit check as a
    /// scan in 450 mode. Unlike a scan, the text is not filtered through JeCislo. It does not check
    /// nTyp_Scanu; Load hides the button for 800.
    /// </summary>
    private void btnRucne_Click(object sender, System.EventArgs e)
    {
      try
      {
        int Vysledek = 999;
        string Ret1 = "";
        string Ret2 = "";
        string Ret3 = "";
        string Ret4 = "";
        string Ret5 = "";
        string Ret6 = "";
        int Ret7 = 0;
        int Ret8 = 0;
        int Ret9 = 0;
        // Receives the returned count locally, so m_fPocetKusu is not touched.
        double fPocetKusu = 0;

        if(m_fScanPocetKusu >= _fPocetSkutCelkem)
        {
          MessageBox.Show("Všechna sériová čísla byla již načtena!");
          butOK.Focus();
        }
        else
        {
          if(this._isVyskladneniKomplet == false)
          {
            if(m_bDontKnowIDKont == false)
            {
              this.eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(this.nIDUser, this.nIDBht, m_nIDTask,"", 0, 7, 1, "",this._IdCteckaVydejKont, txtSerCislo.Text,out Ret1,out Ret3,out Ret4,out Ret5,out Ret6,out Ret7,out fPocetKusu,out Ret2,out Ret8,out Ret9,out Vysledek);
            }
            else
            {
              this.eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(this.nIDUser, this.nIDBht, m_nIDTask,m_szKodZbozi, 0, 7, 1, "NAJDIID", this._IdCteckaVydejKont,txtSerCislo.Text, out Ret1,out Ret3,out Ret4,out Ret5,out Ret6,out Ret7,out fPocetKusu,out Ret2,out Ret8,out Ret9,out Vysledek);
            }

            if(Vysledek != 0)
            {
              _scanner.ErrorBeep();
              MessageBox.Show(this.cisChyba.GetErrText(Vysledek));
            }
            else
            {
              lblInfo.Text = Ret1;
              m_fScanPocetKusu++;
            }
          }
          else
          {
            if(m_bDontKnowIDKont == false)
            {
              this.eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(this.nIDUser, this.nIDBht, m_nIDTask,"", 0, 47, 1, "",this._IdCteckaVydejKont,txtSerCislo.Text, out Ret1,out Ret3,out Ret4,out Ret5,out Ret6,out Ret7,out fPocetKusu,out Ret2,out Ret8,out Ret9,out Vysledek);
            }
            else
            {
              this.eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(this.nIDUser, this.nIDBht, m_nIDTask,m_szKodZbozi, 0, 47, 1, "NAJDIID",this._IdCteckaVydejKont,txtSerCislo.Text, out Ret1,out Ret3,out Ret4,out Ret5,out Ret6,out Ret7,out fPocetKusu,out Ret2,out Ret8,out Ret9,out Vysledek);
            }
            if(Vysledek != 0)
            {
              _scanner.ErrorBeep();
              MessageBox.Show(this.cisChyba.GetErrText(Vysledek));
            }
            else
            {
              lblInfo.Text = Ret1;
              m_fScanPocetKusu++;
            }
          }
          txtSerCislo.Focus();
          txtSerCislo.SelectAll();
        }
      }
      catch(Exception ex)
      {
          MessageBox.Show(ex.Message);
          DialogResult res = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
      }
    }


    /// <summary>
    /// True when the string contains at least one character from the set. _scanner_Done calls it
    /// with single characters, so it acts as a per-character filter. A new Regex is built on each
    /// call.
    /// </summary>
    public static bool JeCislo(string szRetezec) 
    {   
      Regex r = new Regex("[a-zA-Z_0-9\\\\+\\-\\ \\.\\/\\%\\(\\)\\,]"); // Definuje povolene znaky   
      return r.IsMatch(szRetezec);  
    } 

    #endregion

    /// <summary>
    /// When the limit is reached, it warns and puts "0" in the count box. Otherwise it unlocks the
    /// box, turns on interval mode for the following OK and prefills the remaining count. Example:
    /// total 13 and 5 scanned gives "8".
    /// </summary>
    private void btnInterval_Click(object sender, System.EventArgs e)
    {
      if(m_fScanPocetKusu >= _fPocetSkutCelkem)
      {
        MessageBox.Show("Snažíte se vyskladnit více kusů!");
        txtPocet.Text = "";
        txtPocet.Focus();
        txtPocet.Text = "0";
      }
      else
      {
        txtPocet.Enabled = true;
        m_bInterval = true;
        txtPocet.Focus();
      
        txtPocet.Text = Convert.ToString(this._fPocetSkutCelkemStatic - m_fScanPocetKusu);
      }
    }

    private void txtSerCislo_TextChanged(object sender, System.EventArgs e)
    {
    
    }


    #region Udalost Scanneru
    /// <summary>
    /// Called once from the constructor.
    /// </summary>
    private void RegisterEventScanner()
    {
      _scanner.Done += new Scanner.InterfaceDevice.ActionReadScannerCodeHandler (this._scanner_Done);
    }
    /// <summary>
    /// Removing a new delegate instance works because delegates compare equal when their target and
    /// method match.
    /// </summary>
    private void UnRegisterEventScanner()
    {
      _scanner.Done -= new Scanner.InterfaceDevice.ActionReadScannerCodeHandler (this._scanner_Done);
    }
    #endregion

    /// <summary>
    /// The bar is disabled only if open, then the Done handler is removed so later scans no longer
    /// reach this form.
    /// </summary>
    private void FrmVydejSerCislo_Closed(object sender, System.EventArgs e)
    {
        if (_scanner.IsOpenBar())
            _scanner.DisableBar();
        UnRegisterEventScanner();
    }

    /// <summary>
    /// Opens the list form modally with the task context and the current count, and takes back its
    /// PocetSn after it closes. It then refreshes the info text with selector 0 and an empty
    /// serial. The limits computed in Load are not recalculated.
    /// </summary>
    private void btnSeznam_Click(object sender, EventArgs e)
    {
      try
      {
        FrmSeznamSerCiselVydej frm = new FrmSeznamSerCiselVydej(eanKusWS);
        frm.nIDBht = this.nIDBht;
        frm.nIDTask = this.nIDTask;
        frm.nIDUser = this.nIDUser;
        frm.nTyp = this.nTyp;
        frm.IsVyskladneniKomplet = this.IsVyskladneniKomplet;
        frm.IdCteckaVydejKont = this.nIDCteckaVydejKont;
        frm.PocetSn = m_fScanPocetKusu;
        frm.ShowDialog();
        txtSerCislo.Text = string.Empty;
        txtSerCislo.Focus();
        // From here on the local count is whatever the list form reports.
        m_fScanPocetKusu = frm.PocetSn;
        //Seznam serioi obnovim
        int Vysledek = 999;
        string Ret1 = "";
        string Ret2 = "";
        string Ret3 = "";
        string Ret4 = "";
        string Ret5 = "";
        string Ret6 = "";
        int Ret7 = 0;
        int Ret8 = 0;
        int Ret9 = 0;
        int Ret10 = 0;

        // Only Ret1 is used; the count returned here is not copied into m_fScanPocetKusu.
        this.eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN( this.nIDUser, this.nIDBht, m_nIDTask, "", 0,(this._isVyskladneniKomplet == false)? 7:47, 0, "",this._IdCteckaVydejKont,string.Empty,  
                                        ref Ret1, ref Ret3, ref Ret4, ref Ret5, ref Ret6,ref Ret7,ref Ret10, ref Ret2, ref Ret8, ref Ret9, ref Vysledek);
        if(Vysledek != 0)
        {
          _scanner.ErrorBeep();
          MessageBox.Show(this.cisChyba.GetErrText(Vysledek));
        }
        else
        {
          this.lblInfo.Text = Ret1;
        }

      }
      catch (Exception ex)
      {
          // On an exception after ShowDialog, the count may already have been replaced by the list
          // form's value.
          MessageBox.Show(ex.Message);
          DialogResult res = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
      }
    }
  }
}
