/*
 * A handheld-terminal form for checking goods issued against a task, backed by the EAN web
 * service. The user scans or types a goods code. ReadZbozi then fetches the item's name, batch,
 * unit, expected position and maximum count. The user confirms the count, scans the expected
 * position and then a package code, which is sent to the service as one line. Scanner reads arrive
 * through _scanner_Done and SendKod, which route them by the focused text box; keyboard Enter
 * handlers follow the same steps, and keys '0' to '3' run the four buttons through SetKey. The
 * maximum count and the line id returned by the first lookup are kept in fields and reused by
 * every later call, until the next lookup replaces them.
 */
namespace TalteFen
{
  using System;
  using System.Drawing;
  using System.Windows.Forms;
  using CallWebServicesProject;
  using System.Data;
  using Scanner.InterfaceDevice;
  using DevTerminal.Library;
  using System.Globalization;
  using System.Text.RegularExpressions;



  /// <summary>
  /// Meant to be shown modally: the caller sets the session properties first, and afterwards reads
  /// DialogResult, which is OK after a successful save and Cancel after an interrupt.
  /// </summary>
  public class FrmKontVydEANHromad : System.Windows.Forms.Form
  {
    #region Promenne
    /// <summary>
    /// Sent as the code argument of the package, interrupt and list calls; starts empty and changes
    /// only through szDoklad.
    /// </summary>
    private string m_szDoklad;
    /// <summary>
    /// Upper bound for the entered count, filled by the lookup in ReadZbozi through an out
    /// parameter and compared each time the count text is parsed.
    /// </summary>
    private double m_fMaxPocet;
    /// <summary>
    /// Line id returned by the goods lookup and passed back in the later calls for that line; reset
    /// to 0 when the form loads.
    /// </summary>
    private int m_nIDCteckaVydejKont;
    private string m_szHeslo;
    private string m_szUser;
    private int m_nIDUser;
    private int m_nIDBht;
    private int m_nIDTask;
    private int m_nTyp;
    private string m_szSluzba;
    private string m_szInfo;
    private string m_szScan_String;
    /// <summary>
    /// Turns service error numbers into the message text shown to the user.
    /// </summary>
    private CisChyba m_cisChyba;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Button butUlozit;
    private System.Windows.Forms.Button butPrerusit;
    private System.Windows.Forms.TextBox txtPocet;
    public DataSet m_dsCisSkoda;
    private System.Windows.Forms.Label labelPozice;
    private System.Windows.Forms.TextBox txtZbozi;
    public struCisSkoda[] dataStoreCisSkoda;
    private System.Windows.Forms.TextBox txtNazev;
    private System.Windows.Forms.TextBox txtJednotka;
    private System.Windows.Forms.Label lblInfo;
    private System.Windows.Forms.Button butZbyva;
    private System.Windows.Forms.TextBox txtSarze;
    private System.Windows.Forms.Button butStorno;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.TextBox txtPozice;
    private System.Windows.Forms.TextBox txtObal;
    /// <summary>
    /// Shared scanner device; this form reacts to its Done event only while the handler is
    /// attached.
    /// </summary>
    private IScanner _scanner;
    private TerminalWebService terminalWS;
    /// <summary>
    /// Packaging choices bound in ReadZbozi; its selected value is sent as the packaging id with
    /// each package.
    /// </summary>
    private System.Windows.Forms.ComboBox cbBaleni;
    private EANKusWebService eanKusWS;
    private CultureInfo m_cultureInfo;
    #endregion

    #region Konstruktory

    /// <summary>
    /// Stores the scanner and services, creates the error-text source, builds the controls and
    /// attaches the scan handler, which stays attached until the form closes or ReadZbozi opens its
    /// child dialog.
    /// </summary>
    public FrmKontVydEANHromad(IScanner scanner,
                               EANKusWebService eanKusWebService,
        TerminalWebService terminalWebService)
    {
      //
      // Required for Windows Form Designer support
      //
      m_nIDTask = 0;
      m_szDoklad = "";
      _scanner = scanner;
      eanKusWS = eanKusWebService;
      terminalWS = terminalWebService;
      m_cisChyba = new CisChyba();
      // Controls must exist before the scan handler is attached, because a scan runs SendKod,
      // which reads their Focused state.
      InitializeComponent();
      RegisterEventScanner();
    }
    #endregion

    #region Dispose
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      base.Dispose(disposing);
    }

    #endregion

    #region Windows Form Designer generated code

    /// <summary>
    /// Besides layout, this wires the events. Buttons get their Click handler plus but_KeyPress.
    /// txtZbozi and txtObal get their own KeyPress handlers. The count box gets but_KeyPress and
    /// LostFocus. The form gets Load, Closed and KeyPress. ControlBox is off, so the form has no
    /// caption close button.
    /// </summary>
    private void InitializeComponent()
    {
      this.butUlozit = new System.Windows.Forms.Button();
      this.txtZbozi = new System.Windows.Forms.TextBox();
      this.label6 = new System.Windows.Forms.Label();
      this.label4 = new System.Windows.Forms.Label();
      this.butPrerusit = new System.Windows.Forms.Button();
      this.txtPocet = new System.Windows.Forms.TextBox();
      this.txtSarze = new System.Windows.Forms.TextBox();
      this.lblInfo = new System.Windows.Forms.Label();
      this.txtPozice = new System.Windows.Forms.TextBox();
      this.labelPozice = new System.Windows.Forms.Label();
      this.txtNazev = new System.Windows.Forms.TextBox();
      this.txtJednotka = new System.Windows.Forms.TextBox();
      this.butStorno = new System.Windows.Forms.Button();
      this.butZbyva = new System.Windows.Forms.Button();
      this.label1 = new System.Windows.Forms.Label();
      this.txtObal = new System.Windows.Forms.TextBox();
      this.cbBaleni = new System.Windows.Forms.ComboBox();
      this.SuspendLayout();
      // 
      // butUlozit
      // 
      this.butUlozit.Location = new System.Drawing.Point(149, 223);
      this.butUlozit.Name = "butUlozit";
      this.butUlozit.Size = new System.Drawing.Size(76, 20);
      this.butUlozit.TabIndex = 11;
      this.butUlozit.Text = "Uložit";
      this.butUlozit.Click += new System.EventHandler(this.butUlozit_Click);
      this.butUlozit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
      // 
      // txtZbozi
      // 
      this.txtZbozi.AcceptsTab = true;
      this.txtZbozi.Location = new System.Drawing.Point(44, 76);
      this.txtZbozi.Name = "txtZbozi";
      this.txtZbozi.Size = new System.Drawing.Size(181, 23);
      this.txtZbozi.TabIndex = 9;
      this.txtZbozi.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtZbozi_KeyPress);
      // 
      // label6
      // 
      this.label6.Location = new System.Drawing.Point(1, 80);
      this.label6.Name = "label6";
      this.label6.Size = new System.Drawing.Size(41, 19);
      this.label6.Text = "Zboží";
      // 
      // label4
      // 
      this.label4.Location = new System.Drawing.Point(1, 150);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(38, 16);
      this.label4.Text = "Počet";
      // 
      // butPrerusit
      // 
      this.butPrerusit.Location = new System.Drawing.Point(44, 249);
      this.butPrerusit.Name = "butPrerusit";
      this.butPrerusit.Size = new System.Drawing.Size(72, 20);
      this.butPrerusit.TabIndex = 14;
      this.butPrerusit.Text = "Přerušit";
      this.butPrerusit.Click += new System.EventHandler(this.butPrerusit_Click);
      this.butPrerusit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
      // 
      // txtPocet
      // 
      this.txtPocet.AcceptsTab = true;
      this.txtPocet.Location = new System.Drawing.Point(44, 148);
      this.txtPocet.Name = "txtPocet";
      this.txtPocet.Size = new System.Drawing.Size(120, 23);
      this.txtPocet.TabIndex = 10;
      this.txtPocet.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
      this.txtPocet.LostFocus += new System.EventHandler(this.txtPocet_LostFocus);
      // 
      // txtSarze
      // 
      this.txtSarze.AcceptsTab = true;
      this.txtSarze.Location = new System.Drawing.Point(44, 124);
      this.txtSarze.Name = "txtSarze";
      this.txtSarze.ReadOnly = true;
      this.txtSarze.Size = new System.Drawing.Size(181, 23);
      this.txtSarze.TabIndex = 7;
      this.txtSarze.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
      // 
      // lblInfo
      // 
      this.lblInfo.Location = new System.Drawing.Point(4, 0);
      this.lblInfo.Name = "lblInfo";
      this.lblInfo.Size = new System.Drawing.Size(228, 72);
      // 
      // txtPozice
      // 
      this.txtPozice.AcceptsTab = true;
      this.txtPozice.Location = new System.Drawing.Point(44, 172);
      this.txtPozice.Name = "txtPozice";
      this.txtPozice.ReadOnly = true;
      this.txtPozice.Size = new System.Drawing.Size(181, 23);
      this.txtPozice.TabIndex = 6;
      // 
      // labelPozice
      // 
      this.labelPozice.Location = new System.Drawing.Point(1, 174);
      this.labelPozice.Name = "labelPozice";
      this.labelPozice.Size = new System.Drawing.Size(43, 20);
      this.labelPozice.Text = "Pozice";
      // 
      // txtNazev
      // 
      this.txtNazev.AcceptsTab = true;
      this.txtNazev.Enabled = false;
      this.txtNazev.Location = new System.Drawing.Point(44, 100);
      this.txtNazev.Name = "txtNazev";
      this.txtNazev.ReadOnly = true;
      this.txtNazev.Size = new System.Drawing.Size(181, 23);
      this.txtNazev.TabIndex = 8;
      // 
      // txtJednotka
      // 
      this.txtJednotka.Enabled = false;
      this.txtJednotka.Location = new System.Drawing.Point(176, 148);
      this.txtJednotka.Name = "txtJednotka";
      this.txtJednotka.ReadOnly = true;
      this.txtJednotka.Size = new System.Drawing.Size(49, 23);
      this.txtJednotka.TabIndex = 15;
      // 
      // butStorno
      // 
      this.butStorno.Location = new System.Drawing.Point(149, 249);
      this.butStorno.Name = "butStorno";
      this.butStorno.Size = new System.Drawing.Size(76, 20);
      this.butStorno.TabIndex = 13;
      this.butStorno.Text = "Storno";
      this.butStorno.Click += new System.EventHandler(this.butStorno_Click);
      this.butStorno.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
      // 
      // butZbyva
      // 
      this.butZbyva.Location = new System.Drawing.Point(44, 223);
      this.butZbyva.Name = "butZbyva";
      this.butZbyva.Size = new System.Drawing.Size(72, 20);
      this.butZbyva.TabIndex = 12;
      this.butZbyva.Text = "Seznam";
      this.butZbyva.Click += new System.EventHandler(this.butZbyva_Click);
      this.butZbyva.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
      // 
      // label1
      // 
      this.label1.Location = new System.Drawing.Point(1, 198);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(41, 16);
      this.label1.Text = "Obal";
      // 
      // txtObal
      // 
      this.txtObal.AcceptsTab = true;
      this.txtObal.Location = new System.Drawing.Point(44, 196);
      this.txtObal.Name = "txtObal";
      this.txtObal.Size = new System.Drawing.Size(102, 23);
      this.txtObal.TabIndex = 1;
      this.txtObal.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtObal_KeyPress);
      // 
      // cbBaleni
      // 
      this.cbBaleni.Location = new System.Drawing.Point(152, 196);
      this.cbBaleni.Name = "cbBaleni";
      this.cbBaleni.Size = new System.Drawing.Size(73, 23);
      this.cbBaleni.TabIndex = 18;
      // 
      // FrmKontVydEANHromad
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.ClientSize = new System.Drawing.Size(234, 272);
      this.ControlBox = false;
      this.Controls.Add(this.cbBaleni);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.txtObal);
      this.Controls.Add(this.labelPozice);
      this.Controls.Add(this.lblInfo);
      this.Controls.Add(this.label6);
      this.Controls.Add(this.label4);
      this.Controls.Add(this.txtPozice);
      this.Controls.Add(this.txtSarze);
      this.Controls.Add(this.txtNazev);
      this.Controls.Add(this.txtZbozi);
      this.Controls.Add(this.txtPocet);
      this.Controls.Add(this.butUlozit);
      this.Controls.Add(this.butZbyva);
      this.Controls.Add(this.butStorno);
      this.Controls.Add(this.butPrerusit);
      this.Controls.Add(this.txtJednotka);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
      this.Name = "FrmKontVydEANHromad";
      this.Text = "Kontrola výdej";
      this.Load += new System.EventHandler(this.FrmVyskladKos_Load);
      this.Closed += new System.EventHandler(this.FrmKontVydEANHromad_Closed);
      this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frm_KeyPress);
      this.ResumeLayout(false);
    }
    #endregion

    #region Keypress
    /// <summary>
    /// Shared key handler for the buttons and some text boxes. It either moves focus between boxes,
    /// filters count input, or turns the key into an action character for SetKey.
    /// </summary>
    private void but_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
    {
      char ch = e.KeyChar;
      // Backspace returns at once, so it edits text boxes normally and never reaches SetKey.
      if (ch == (char)System.Windows.Forms.Keys.Back) return;
      // Enter on a button becomes that button's digit ('3' Seznam, '2' Uložit, '1' Přerušit, '0'
      // Storno), so Enter and the digit key run the same action.
      if (ch == (char)System.Windows.Forms.Keys.Enter && sender.GetType() == typeof(Button))
      {
        Button but = (Button)sender;
        if (but == butZbyva)
          ch = (char)0x33;
        else if (but == butUlozit)
          ch = (char)0x32;
        else if (but == butPrerusit)
          ch = (char)0x31;
        else if (but == butStorno)
          ch = (char)0x30;
      }
      else if (sender.GetType() == typeof(TextBox))
      {
        if (ch == (char)System.Windows.Forms.Keys.Enter)
        {
          TextBox txt = (TextBox)sender;
          if (txt == this.txtZbozi)
          {
            e.Handled = true;
            txtNazev.Focus();
          }
          if (txt == this.txtNazev)
          {
            e.Handled = true;
            txtSarze.Focus();
          }
          else if (txt == this.txtSarze)
          {
            e.Handled = true;
            txtPozice.Focus();
          }
          else if (txt == this.txtPocet)
          {
            // The key here is Enter, which is never a digit, so the count is always validated at
            // this point.
            if (!Char.IsDigit(e.KeyChar))
            {
              double DecB = 0;
              try
              {
                // IsDouble allows only digits and '.', so the text is parsed with '.' as the
                // decimal separator whatever the device culture is.
                if (IsDouble(this.txtPocet.Text))
                {
                  DecB = Double.Parse(this.txtPocet.Text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                }
                else
                {
                  MessageBox.Show("Musíte zadat správně počet.");
                  return;
                }
              }
              catch (Exception)
              {
                MessageBox.Show("Musíte zadat správně počet.");
                return;
              }
              // A count above the maximum keeps focus in the count box without a message. Example:
              // with a maximum of 10, "12" stays put, while "8" moves on and locks the box.
              if (DecB > m_fMaxPocet)
              {
                this.txtPocet.Focus();

              }
              else
              {
                e.Handled = true;
                // An empty expected position leaves nothing to scan, so focus skips straight to
                // the package box.
                if (txtPozice.Text.Length == 0) txtObal.Focus();
                else txtPozice.Focus();
                // Locking the accepted count prevents edits until a new lookup unlocks it.
                this.txtPocet.ReadOnly = true;
              }
            }
          }
          else if (txt == this.txtObal)
          {
            e.Handled = true;
            butUlozit.Focus();
          }
        }
        else
        {
          TextBox txt = (TextBox)sender;
          if (txt == this.txtPocet)
          {
            // Only digits and '.' can be typed into the count. A comma is rejected, which keeps
            // the text acceptable to IsDouble and the invariant parse.
            if (!Char.IsDigit(e.KeyChar) && e.KeyChar != '.')
            {
              e.Handled = true;
            }
          }
        }

        // Text boxes return here and never reach SetKey, so digits typed into them don't fire
        // button actions.
        return;
      }

      // Other keys on a button arrive unchanged, so pressing '2' while any button has focus also
      // runs the save.
      SetKey(ch, e);
    }

    /// <summary>
    /// Maps '0' to '3' onto Storno, Přerušit, Uložit and Seznam. For each, it focuses the button,
    /// calls its click handler directly and marks the key handled. Any other character is ignored
    /// and leaves e.Handled as it was.
    /// </summary>
    public void SetKey(char cText, System.Windows.Forms.KeyPressEventArgs e)
    {
      switch (cText)
      {
        case '0':
          this.butStorno.Focus();
          this.butStorno_Click(this.butStorno, e);
          e.Handled = true;
          break;

        case '1':
          this.butPrerusit.Focus();
          this.butPrerusit_Click(this.butPrerusit, e);
          e.Handled = true;
          break;

        case '2':
          this.butUlozit.Focus();
          this.butUlozit_Click(this.butUlozit, e);
          e.Handled = true;
          break;

        case '3':
          this.butZbyva.Focus();
          this.butZbyva_Click(this.butZbyva, e);

          e.Handled = true;
          break;

      }
    }


    /// <summary>
    /// Form-level key handler. On Enter with txtZbozi as the sender it sends the goods text, and
    /// every key then goes to SetKey, so '0' to '3' run the matching action.
    /// </summary>
    private void frm_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
    {
      char ch = e.KeyChar;
      if (ch == (char)System.Windows.Forms.Keys.Enter)
      {
        TextBox txt = sender as TextBox;
        if (txt == this.txtZbozi)
        {
          e.Handled = true;
          SendKod(this.txtZbozi.Text);
        }
      }

      SetKey(ch, e);
    }

    #endregion

    #region properties

    /// <summary>
    /// Session values set by the caller before the form is shown; they feed the service calls and
    /// are copied to FrmVydejSerCislo.
    /// </summary>
    public string szSluzba
    {
      get { return m_szSluzba; }
      set { m_szSluzba = value; }
    }
    public string szUser
    {
      get { return m_szUser; }
      set { m_szUser = value; }
    }

    public int nIDUser
    {
      get { return m_nIDUser; }
      set { m_nIDUser = value; }
    }
    public int nIDBht
    {
      get { return m_nIDBht; }
      set { m_nIDBht = value; }
    }

    public int nTyp
    {
      get { return m_nTyp; }
      set { m_nTyp = value; }
    }
    public string szHeslo
    {
      get { return m_szHeslo; }
      set { m_szHeslo = value; }
    }
    /// <summary>
    /// Task id sent as int with every service call; the constructor sets it to 0.
    /// </summary>
    public int nIDTask
    {
      get { return m_nIDTask; }
      set { m_nIDTask = value; }
    }
    // Výdejka, kterou otevřela kontrola výdejky (FrmKontVydejka).
    public int nIDVydejka { get; set; }
    /// <summary>
    /// Read-only; the single error-text source used by all error messages here.
    /// </summary>
    public CisChyba cisChyba
    {
      get { return m_cisChyba; }
    }
    public string szInfo
    {
      get { return m_szInfo; }
      set { m_szInfo = value; }
    }
    /// <summary>
    /// Sets the code argument used by the package, interrupt and list calls.
    /// </summary>
    public string szDoklad
    {
      get { return m_szDoklad; }
      set { m_szDoklad = value; }
    }
    public CultureInfo CultureInfo { get => m_cultureInfo; set => m_cultureInfo = value; }

    #endregion

    #region Metody

    /// <summary>
    /// Empties every text box. It leaves lblInfo, the packaging list, m_fMaxPocet and the line id
    /// untouched, so callers set the info text and focus themselves.
    /// </summary>
    private void ClearForm()
    {
      txtZbozi.Text = "";
      txtPozice.Text = "";
      txtSarze.Text = "";
      txtNazev.Text = "";
      txtPocet.Text = "";
      txtJednotka.Text = "";
      txtObal.Text = "";
    }

    #endregion

    #region Udalosti uživatelského rozhraní

    /// <summary>
    /// Goes full screen and clears the line id. It enables the scanner bar if it is not open,
    /// focuses the goods box and locks the count until a lookup unlocks it. When nTyp is 38 the
    /// position label reads Relace instead.
    /// </summary>
    private void FrmVyskladKos_Load(object sender, System.EventArgs e)
    {
      NastavVelikostFormulare();

      m_nIDCteckaVydejKont = 0;
      bool otevreno = _scanner.IsOpenBar();
      if (!otevreno)
        _scanner.EnableBar();
      this.txtZbozi.Focus();
      this.txtPocet.ReadOnly = true;
      if (this.nTyp == 38)
      {
        this.labelPozice.Text = "Relace";
      }
    }

    /// <summary>
    /// StartFullScreen runs first, so the 20-pixel cut is taken from the full-screen height.
    /// </summary>
    private void NastavVelikostFormulare()
    {
      //set the full screen mode
      NERO.WindowsCE.Interop.FullScreen.StartFullScreen(this);

      //set off the task bar at the bottom of the page
      Size newSize = new Size(Size.Width, Size.Height - 20);
      Size = newSize;
    }

    /// <summary>
    /// Looks up one goods code and fills the form from the reply. Depending on the scan type and
    /// nTyp, it then opens the serial-number dialog, unlocks the count, or goes to the position
    /// check.
    /// </summary>
    private void ReadZbozi(string szZbozi)
    {
      int nError = 999;
      string szInfo = String.Empty;
      string szPozice = String.Empty;
      string szZbozo = String.Empty;
      string szNazev = String.Empty;
      string szSarze = String.Empty;
      string szJednotka = String.Empty;
      int nSarzeID = 0;
      int nTypScanu = 0;
      DataSet dsSkupiny;

      try
      {
        // The code is shown before the call, so it stays visible if the call throws.
        this.txtZbozi.Text = szZbozi;
        // The arguments 0, 1, 1 with an empty package request the goods data. m_fMaxPocet and
        // m_nIDCteckaVydejKont are written directly by the out parameters and reused by the later
        // package, save and interrupt calls.
        dsSkupiny = eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(nIDUser, nIDBht, (int)m_nIDTask,
                                                                 szZbozi, 0, 1, 1, "", 0, "",
                                                                 out szInfo, out szZbozo, out szNazev,
                                                                 out szSarze, out szJednotka, out nSarzeID,
                                                                 out m_fMaxPocet, out szPozice,
                                                                 out m_nIDCteckaVydejKont, out nTypScanu, out nError);
        // On a service error the text boxes are cleared, but m_fMaxPocet and the line id keep
        // whatever the call returned.
        if (nError != 0)
        {
          _scanner.ErrorBeep();
          System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(nError));
          ClearForm();
          txtZbozi.Focus();
        }
        else
        {
          if (dsSkupiny != null)
          {
            // The first table feeds the packaging list: szNazev is shown and lIDCisBaleni becomes
            // SelectedValue, which is read when a package is sent.
            this.cbBaleni.DataSource = dsSkupiny.Tables[0].DefaultView;
            this.cbBaleni.DisplayMember = "szNazev";
            this.cbBaleni.ValueMember = "lIDCisBaleni";

          }


          lblInfo.Text = szInfo;
          this.txtZbozi.Text = szZbozo;
          this.txtNazev.Text = szNazev;
          this.txtSarze.Text = szSarze;
          // With nTyp 38 the count is fixed at 1 and locked; other types prefill it with the
          // maximum.
          if (this.nTyp == 38)
          {
            this.txtPocet.Text = "1";
            this.txtPocet.ReadOnly = true;
            this.txtPozice.Text = szPozice;
          }
          else
          {
            // Invariant formatting writes '.' as the decimal separator (12.5 becomes "12.5"), so
            // IsDouble and the invariant parse accept the text back on any device culture.
            this.txtPocet.Text = this.m_fMaxPocet.ToString(CultureInfo.InvariantCulture);
            this.txtPozice.Text = szPozice;
          }

          this.txtJednotka.Text = szJednotka;
          // Zobrazit dotaz na výdej skladové karty
          if (nTypScanu != 0)
          {
            // A non-zero scan type opens FrmVydejSerCislo. The Done handler is detached first so
            // scans during that modal dialog don't also run SendKod here, and it is re-attached
            // when the dialog closes.
            UnRegisterEventScanner();
            this.txtPocet.ReadOnly = true;
            FrmVydejSerCislo frmVydejSerCislo = new FrmVydejSerCislo(_scanner, eanKusWS);
            frmVydejSerCislo.szUser = this.szUser;
            frmVydejSerCislo.szSluzba = this.szSluzba;
            frmVydejSerCislo.szHeslo = this.szHeslo;
            frmVydejSerCislo.nIDUser = this.nIDUser;
            frmVydejSerCislo.nTyp = this.nTyp;
            frmVydejSerCislo.nIDBht = this.nIDBht;
            frmVydejSerCislo.nIDTask = this.m_nIDTask;
            frmVydejSerCislo.szInfo = szInfo;
            frmVydejSerCislo.nTyp_Scanu = nTypScanu;
            frmVydejSerCislo.nIDCteckaVydejKont = m_nIDCteckaVydejKont;
            frmVydejSerCislo.fPocetKusu = m_fMaxPocet;
            frmVydejSerCislo.IsVyskladneniKomplet = false;
            System.Windows.Forms.DialogResult result;
            result = frmVydejSerCislo.ShowDialog();
            RegisterEventScanner();
            // For serial-number scanning the count is unlocked and focus goes to the package box.
            // For other scan types the count is taken from the dialog's fPocetKusu and stays
            // locked.
            if (nTypScanu == (int)enumTypScanu.eanSerCislo)
            {
              m_szScan_String = "";
              this.txtPocet.ReadOnly = false;
              this.txtJednotka.Text = "1";
              this.txtObal.Focus();
            }
            else
            {
              this.txtPocet.ReadOnly = true;
              this.txtPocet.Text = frmVydejSerCislo.fPocetKusu.ToString(CultureInfo.InvariantCulture);
              if (txtPozice.Text.Length == 0)
              {
                txtObal.Focus();
              }
              else
              {
                this.txtPozice.Focus();
              }
            }
          }
          else
          {
            // Without a dialog, nTyp 38 goes straight to the position scan, while other types let
            // the user edit the prefilled count first.
            if (this.nTyp == 38)
            {
              txtPozice.Focus();
            }
            else
            {
              this.txtPocet.ReadOnly = false;
              this.txtPocet.Focus();

            }
          }

        }
      }
      catch (System.Exception E)
      {
        // Any exception, including a failed service call, shows its own message and then a
        // connection-error box; the form is left as it was.
        MessageBox.Show(E.Message);
        MessageBoxButtons btn = MessageBoxButtons.OK;
        DialogResult result = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ",
          btn, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
      }
    }

    /// <summary>
    /// True when every character satisfies char.IsNumber; an empty string returns true.
    /// </summary>
    internal static bool IsNumeric(string numberString)
    {
      char[] array = numberString.ToCharArray();

      for (int i = 0; i < array.Length; i++)
      {
        if (!char.IsNumber(array[i]))
          return false;
      }

      return true;
    }

    /// <summary>
    /// True when every character is a letter; an empty string returns true.
    /// </summary>
    internal static bool IsAlpha(string numberString)
    {
      char[] array = numberString.ToCharArray();

      for (int i = 0; i < array.Length; i++)
      {
        if (!char.IsLetter(array[i]))
          return false;
      }

      return true;
    }

    #endregion

    #region Ctecky čárových kódů

    #region CtecKodu

    /// <summary>
    /// The bar is disabled while a scan is processed, so no new read starts, and re-enabled in
    /// finally even when SendKod throws.
    /// </summary>
    private void _scanner_Done(object sender, ActionReadScannerCodeEventArgs e)
    {
      try
      {
        _scanner.DisableBar();
        SendKod(e.ScannerCode);
      }
      catch (Exception ex)
      {
        MessageBox.Show("Zachycena chyba: " + ex.Message, "!!! Chyba !!!");
      }
      finally
      {
        _scanner.EnableBar();
      }
    }

    #endregion

    /// <summary>
    /// Routes one scanned code by the focused box. The goods box gets a filtered lookup. The
    /// position box gets a count check and a comparison with the expected position. The package box
    /// gets a count check and the package is sent. With none of these focused, the code is dropped.
    /// </summary>
    private void SendKod(string kod)
    {
      int nError = 999;
      string szInfo = String.Empty;
      string szPozice = String.Empty;
      string szZbozo = String.Empty;
      string szNazev = String.Empty;
      string szSarze = String.Empty;
      string szJednotka = String.Empty;
      int nSarzeID = 0;
      int nTypScanu = 0;
      double fMnozstvi = 0;
      int nCisloBaleni;

      try
      {
        // Example: the scan "859 123\r" is filtered one character at a time with JeCislo; the
        // carriage return is dropped and "859 123" goes to ReadZbozi.
        if (this.txtZbozi.Focused)
        {
          string temp = "";
          string zbozi = kod;
          for (int i = 0; i < zbozi.Length; i++)
          {
            if (JeCislo(zbozi.Substring(i, 1)))
              temp = temp + zbozi.Substring(i, 1);

          }

          ReadZbozi(temp);
        }
        else if (this.txtPozice.Focused)
        {
          double DecB = 0;
          try
          {
            // Same validation as the Enter handler: only digits and '.', then an invariant parse.
            // "1.2.3" passes IsDouble but Parse throws, and both paths show the same message.
            if (IsDouble(this.txtPocet.Text))
            {
              DecB = Double.Parse(this.txtPocet.Text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
            }
            else
            {
              MessageBox.Show("Musíte zadat správně počet.");
              return;
            }
          }
          catch (Exception e)
          {
            MessageBox.Show("Musíte zadat správně počet.");
            return;
          }
          // Above the maximum: beep, message and back to the count box, without checking the
          // position.
          if (DecB > m_fMaxPocet)
          {
            _scanner.ErrorBeep();
            MessageBox.Show("Špatný počet kusů");

            this.txtPocet.Focus();
            return;
          }

          // With no expected position there is nothing to compare, so any scan here just moves on
          // to the package box.
          if (txtPozice.Text.Length == 0)
          {
            txtObal.Focus();
          }
          else if (kod != txtPozice.Text)
          {
            // The test above is an exact ordinal comparison, so "A12" does not match "a12". The
            // message mentions a relation instead of a position when nTyp is 38.
            _scanner.ErrorBeep();

            if (nTyp != 38)
              MessageBox.Show("Špatné číslo pozice!");
            else
              MessageBox.Show("Špatné číslo relace!");

            this.txtPozice.Focus();
            return;
          }
          else
            this.txtObal.Focus();
        }
        else if (this.txtObal.Focused)
        {
          double DecB = 0;
          try
          {
            if (IsDouble(this.txtPocet.Text))
            {
              DecB = Double.Parse(this.txtPocet.Text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
            }
            else
            {
              MessageBox.Show("Musíte zadat správně počet.");
              return;
            }
          }
          catch (Exception e)
          {
            MessageBox.Show("Musíte zadat správně počet.");
            return;
          }
          // The scanned code itself is sent as the package number.
          string szCisBaleni = kod;
          // Convert.ToInt32 turns a null SelectedValue into 0, so with no packaging selected the
          // id sent is "0".
          int nCisBaleniID = System.Convert.ToInt32(this.cbBaleni.SelectedValue);

          // Both branches make the same call with arguments 2, 1 and the count. They differ only
          // in what lblInfo shows afterwards: the returned info, or nothing for nTyp 38.
          if (nTyp != 38)
          {
            eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(nIDUser, nIDBht, (int)m_nIDTask,
                                                         m_szDoklad, DecB, 2, 1, szCisBaleni,
                                                         m_nIDCteckaVydejKont, nCisBaleniID.ToString(),
                                                         out szInfo, out szZbozo, out szNazev,
                                                         out szSarze, out szJednotka, out nSarzeID,
                                                         out fMnozstvi, out szPozice,
                                                         out nTypScanu, out nCisloBaleni, out nError);

            // On error focus stays on the package box so the next scan retries, and the entered
            // data is kept.
            if (nError != 0)
            {
              _scanner.ErrorBeep();
              System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(nError));
              txtObal.Focus();
            }
            else
            {
              // On success the line is finished: the form is cleared and focus returns to the
              // goods box for the next item.
              this.ClearForm();
              lblInfo.Text = szInfo;
              txtZbozi.Focus();
            }
          }
          else
          {
            eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(nIDUser, nIDBht, (int)m_nIDTask,
                                                         m_szDoklad, DecB, 2, 1, szCisBaleni,
                                                         m_nIDCteckaVydejKont, nCisBaleniID.ToString(),
                                                         out szInfo, out szZbozo, out szNazev,
                                                         out szSarze, out szJednotka, out nSarzeID,
                                                         out fMnozstvi, out szPozice,
                                                         out nTypScanu, out nCisloBaleni, out nError);

            if (nError != 0)
            {
              _scanner.ErrorBeep();
              System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(nError));
              txtObal.Focus();
            }
            else
            {
              this.ClearForm();
              this.lblInfo.Text = string.Empty;
              txtZbozi.Focus();
            }

          }
        }

      }
      catch (System.Exception E)
      {
        MessageBox.Show(E.Message);
        MessageBoxButtons btn = MessageBoxButtons.OK;
        DialogResult result = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ",
          btn, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
      }
    }

    /// <summary>
    /// Asks for confirmation, then sends a save request with arguments 6, 3 and the goods text.
    /// Error 99 brings a Yes/No question with its text, and Yes repeats the call with 3, 3. A
    /// successful save sets DialogResult OK, which closes a modally shown form. Answering No to the
    /// first question only refocuses the goods box.
    /// </summary>
    private void butUlozit_Click(object sender, System.EventArgs e)
    {
      int nError = 999;
      string szInfo = "";
      string szPozice = "";
      string szZbozo = "";
      string szNazev = "";
      string szSarze = "";
      string szJednotka = "";
      int nSarzeID = 0;
      int nTypScanu = 0;
      int nCisloBaleni = 0;
      int nCisloBaleniID = 0;

      MessageBoxButtons btn;
      DialogResult result;
      try
      {
        if (MessageBox.Show("Opravdu uložit data?", "Uložit", MessageBoxButtons.YesNo,
                      MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
        {
          eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN(nIDUser, nIDBht, (int)m_nIDTask,
                                                             txtZbozi.Text, 0, 6, 3, "", m_nIDCteckaVydejKont, "",
                                                             ref szInfo, ref szZbozo, ref szNazev,
                                                             ref szSarze, ref szJednotka, ref nSarzeID,
                                                             ref nCisloBaleniID, ref szPozice, ref nTypScanu, ref nCisloBaleni, ref nError);
          if (nError != 0)
          {
            if (nError == 99)
            {
              _scanner.ErrorBeep();
              btn = MessageBoxButtons.YesNo;
              result = MessageBox.Show(cisChyba.GetErrText(nError), "Uložit",
            btn, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
              if (result == DialogResult.Yes)
              {
                eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN(nIDUser, nIDBht, (int)m_nIDTask,
                                                             txtZbozi.Text, 0, 3, 3, "", m_nIDCteckaVydejKont, "",
                                                             ref szInfo, ref szZbozo, ref szNazev,
                                                             ref szSarze, ref szJednotka, ref nSarzeID,
                                                             ref nCisloBaleniID, ref szPozice, ref nTypScanu, ref nCisloBaleni, ref nError);
                if (nError != 0)
                {
                  _scanner.ErrorBeep();
                  MessageBox.Show(cisChyba.GetErrText(nError));

                }
                else
                  this.DialogResult = DialogResult.OK;
              }
              butUlozit.Focus();
            }
            else
            {
              _scanner.ErrorBeep();
              MessageBox.Show(cisChyba.GetErrText(nError));
              butUlozit.Focus();
            }
          }
          else
          {
            // The returned fields are written into the form just before it closes.
            lblInfo.Text = szInfo;
            this.txtPozice.Text = szPozice;
            this.txtZbozi.Text = szZbozo;
            this.txtNazev.Text = szNazev;
            this.txtPocet.Text = this.m_fMaxPocet.ToString(CultureInfo.InvariantCulture);
            this.txtJednotka.Text = szJednotka;
            this.DialogResult = DialogResult.OK;
          }
        }
        else
          txtZbozi.Focus();
      }
      catch (System.Exception E)
      {
        MessageBox.Show(E.Message);
        btn = MessageBoxButtons.OK;
        result = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ",
          btn, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
      }

    }

    /// <summary>
    /// Sends the interrupt request (arguments 0, 2), then sets DialogResult Cancel whether or not
    /// the service reported an error; an error only adds a beep and a message. After an exception
    /// the user is offered to close the form instead.
    /// </summary>
    private void butPrerusit_Click(object sender, System.EventArgs e)
    {
      int nError = 999;
      string szInfo = "";
      string szPozice = "";
      string szZbozo = "";
      string szNazev = "";
      string szSarze = "";
      string szJednotka = "";
      int nSarzeID = 0;
      int nTypScanu = 0;
      int nCisloBaleni = 0;
      int nCisloBaleniID = 0;

      try
      {
        eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN(nIDUser, nIDBht, (int)m_nIDTask,
          m_szDoklad, 0, 0, 2, "", m_nIDCteckaVydejKont, "",
                                                     ref szInfo, ref szZbozo, ref szNazev,
                                                     ref szSarze, ref szJednotka, ref nSarzeID,
                                                     ref nCisloBaleniID, ref szPozice, ref nTypScanu, ref nCisloBaleni, ref nError);
        if (nError != 0)
        {
          _scanner.ErrorBeep();
          System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(nError));
        }
        else
        {
          lblInfo.Text = szInfo;
          this.txtPozice.Text = szPozice;
          this.txtZbozi.Text = szZbozo;
          this.txtNazev.Text = szNazev;
          this.txtPocet.Text = this.m_fMaxPocet.ToString(CultureInfo.InvariantCulture);
          this.txtJednotka.Text = szJednotka;
        }
        this.txtObal.Focus();
        this.DialogResult = DialogResult.Cancel;

      }
      catch (System.Exception E)
      {
        MessageBox.Show(E.Message);
        MessageBoxButtons btn = MessageBoxButtons.YesNo;
        DialogResult result = MessageBox.Show("Není signál. Nelze zpracovat požadavek. Chcete program ukončit?", "CHYBA SPOJENÍ",
          btn, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
        if (result == DialogResult.Yes)
        {
          this.Close();
        }
      }

    }


    /// <summary>
    /// Discards the current line on the device only: no service call is made, and the line id and
    /// maximum stay until the next lookup replaces them.
    /// </summary>
    private void butStorno_Click(object sender, System.EventArgs e)
    {
      this.ClearForm();
      this.txtZbozi.Focus();
    }

    /// <summary>
    /// Fetches the list for the current document (arguments 5, 1) and shows the returned DataSet in
    /// FormInfo. On an error code only the message appears. In both cases frmInfo is closed
    /// afterwards and focus returns to the goods box.
    /// </summary>
    private void butZbyva_Click(object sender, System.EventArgs e)
    {
      try
      {
        FormInfo frmInfo = new FormInfo(31);

        int nError = 999;
        string szZbozo = "";
        string szNazev = "";
        string szSarze = "";
        string szJednotka = "";
        string szInfo = "";
        string szObal = "";
        int nSarzeID = 0;
        int nObalID = 0;
        int nTypScanu = 0;
        int nCisloBaleni = 0;
        DataSet ds = null;

        ds = eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN(nIDUser, nIDBht, m_nIDTask, m_szDoklad,
                                                              0, 5, 1, "", m_nIDCteckaVydejKont, "",
                                                              ref szZbozo, ref szNazev, ref szSarze,
                                                              ref szJednotka, ref szObal, ref nSarzeID,
                                                              ref nObalID, ref szInfo, ref nTypScanu, ref nCisloBaleni,
                                                              ref nError);
        if (nError != 0)
        {
          System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(nError));
        }
        else
        {
          frmInfo.dsCteckaVydej = ds;
          frmInfo.ShowDialog();
        }
        frmInfo.Close();
        this.txtZbozi.Focus();

      }
      catch (System.Exception E)
      {
        MessageBox.Show(E.Message);
        MessageBoxButtons btn = MessageBoxButtons.OK;
        DialogResult result = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ",
          btn, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);

      }
    }

    /// <summary>
    /// Matches when the string contains any letter, digit, underscore, backslash, plus, minus,
    /// space, dot, slash, percent, parenthesis or comma. Callers pass one character at a time, so
    /// it filters out every other character, such as control characters from the scanner.
    /// </summary>
    public static bool JeCislo(string szRetezec)
    {
      Regex oReg = new Regex("[a-zA-Z_0-9\\\\+\\-\\ \\.\\/\\%\\(\\)\\,]");
      return oReg.IsMatch(szRetezec);
    }

    /// <summary>
    /// Repeats the Enter validation when focus leaves the count box, so a value typed without Enter
    /// is still checked; an empty box is skipped. Example: with a maximum of 5, "6" shows a message
    /// and pulls focus back, while "4" moves on and locks the box.
    /// </summary>
    private void txtPocet_LostFocus(object sender, System.EventArgs e)
    {
      if (txtPocet.Text.Length > 0)
      {
        double DecB = 0;
        try
        {
          if (IsDouble(this.txtPocet.Text))
          {
            DecB = Double.Parse(this.txtPocet.Text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
          }
          else
          {
            MessageBox.Show("Musíte zadat správně počet.");
            return;
          }
        }
        catch (Exception ex)
        {
          MessageBox.Show("Musíte zadat správně počet.");
          return;
        }

        if (DecB > m_fMaxPocet)
        {
          MessageBox.Show("Překročen maximální počet kusů!");
          this.txtPocet.Focus();
        }
        else
        {
          if (txtPozice.Text.Length == 0) txtObal.Focus();
          else txtPozice.Focus();
          this.txtPocet.ReadOnly = true;

        }
      }

    }
    #endregion

    #region Methods
    /// <summary>
    /// Attaches _scanner_Done to the scanner's Done event; attaching twice without removal would
    /// run SendKod twice per scan.
    /// </summary>
    private void RegisterEventScanner()
    {
      _scanner.Done += new ActionReadScannerCodeHandler(_scanner_Done);
    }
    /// <summary>
    /// Removal works with a new delegate because delegates with the same target and method compare
    /// equal.
    /// </summary>
    private void UnRegisterEventScanner()
    {
      _scanner.Done -= new ActionReadScannerCodeHandler(_scanner_Done);
    }
    #endregion

    /// <summary>
    /// Turns off the bar if it is open and detaches the handler, so the shared scanner stops
    /// calling into this closed form.
    /// </summary>
    private void FrmKontVydEANHromad_Closed(object sender, EventArgs e)
    {
      if (_scanner.IsOpenBar()) _scanner.DisableBar();
      UnRegisterEventScanner();
    }

    /// <summary>
    /// Accepts only digits and '.', with any number of dots. An empty string returns true, and the
    /// following Double.Parse then throws, landing in the callers' catch with the same message.
    /// </summary>
    internal static bool IsDouble(string numberString)
    {
      char[] array = numberString.ToCharArray();

      for (int i = 0; i < array.Length; i++)
      {
        if (!char.IsNumber(array[i]) &&
          array[i] != '.')
          return false;
      }

      return true;
    }

    /// <summary>
    /// Enter in a non-empty goods box filters the text through JeCislo and looks it up; other keys
    /// reach the box normally.
    /// </summary>
    private void txtZbozi_KeyPress(object sender, KeyPressEventArgs e)
    {
      try
      {
        if (e.KeyChar == (char)System.Windows.Forms.Keys.Enter && !string.IsNullOrEmpty(((TextBox)sender).Text))
        {
          string zbozi = ((TextBox)sender).Text;
          string temp = "";

          for (int i = 0; i < zbozi.Length; i++)
          {
            if (JeCislo(zbozi.Substring(i, 1)))
              temp = temp + zbozi.Substring(i, 1);

          }

          ReadZbozi(temp);
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message);
        MessageBoxButtons btn = MessageBoxButtons.OK;
        DialogResult result = MessageBox.Show("Není signál. Nelze zpracovat naskenovaný kód.", "CHYBA SPOJENÍ",
          btn, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
      }
    }

    /// <summary>
    /// Keyboard path for sending a package: the same steps as the package branch of SendKod, but
    /// the box's own text is the package number. Enter on an empty box does nothing.
    /// </summary>
    private void txtObal_KeyPress(object sender, KeyPressEventArgs e)
    {
      int nError = 999;
      string szInfo = string.Empty;
      string szPozice = string.Empty;
      string szZbozo = string.Empty;
      string szNazev = string.Empty;
      string szSarze = string.Empty;
      string szJednotka = string.Empty;
      int nSarzeID = 0;
      int nTypScanu = 0;
      double fMnozstvi = 0;
      int nCisloBaleni;

      try
      {
        if (e.KeyChar == (char)System.Windows.Forms.Keys.Enter && !string.IsNullOrEmpty(((TextBox)sender).Text))
        {
          double DecB = 0;
          try
          {
            if (IsDouble(this.txtPocet.Text))
            {
              DecB = Double.Parse(this.txtPocet.Text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
            }
            else
            {
              MessageBox.Show("Musíte zadat správně počet.");
              return;
            }
          }
          catch (Exception ex)
          {
            MessageBox.Show("Musíte zadat správně počet.");
            return;
          }
          string szCisBaleni = ((TextBox)sender).Text;
          int nCisBaleniID = System.Convert.ToInt32(this.cbBaleni.SelectedValue);
          if (nTyp != 38)
          {
            eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(nIDUser, nIDBht, (int)m_nIDTask,
                                                     m_szDoklad, DecB, 2, 1, szCisBaleni,
                                                     m_nIDCteckaVydejKont, nCisBaleniID.ToString(),
                                                     out szInfo, out szZbozo, out szNazev,
                                                     out szSarze, out szJednotka, out nSarzeID,
                                                     out fMnozstvi, out szPozice,
                                                     out nTypScanu, out nCisloBaleni, out nError);

            if (nError != 0)
            {
              _scanner.ErrorBeep();
              System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(nError));
              txtObal.Focus();
            }
            else
            {
              this.ClearForm();
              lblInfo.Text = szInfo;
              txtZbozi.Focus();
            }
          }
          else
          {
            eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(nIDUser, nIDBht, (int)m_nIDTask,
                                                     m_szDoklad, DecB, 2, 1, szCisBaleni,
                                                     m_nIDCteckaVydejKont, nCisBaleniID.ToString(),
                                                     out szInfo, out szZbozo, out szNazev,
                                                     out szSarze, out szJednotka, out nSarzeID,
                                                     out fMnozstvi, out szPozice,
                                                     out nTypScanu, out nCisloBaleni, out nError);

            if (nError != 0)
            {
              _scanner.ErrorBeep();
              System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(nError));
              txtObal.Focus();
            }
            else
            {
              this.ClearForm();
              this.lblInfo.Text = string.Empty;
              txtZbozi.Focus();
            }

          }
        }
      }
      catch (Exception ex)
      {
        // Exceptions end here with the connection-error box, including one from Convert.ToInt32
        // when SelectedValue is not numeric.
        MessageBox.Show(ex.Message);
        MessageBoxButtons btn = MessageBoxButtons.OK;
        DialogResult result = MessageBox.Show("Není signál. Nelze zpracovat naskenovaný kód.", "CHYBA SPOJENÍ",
          btn, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
      }
    }
  }
}
