/*
 * Runs the first step of a task on a scanning device. The user scans or types a document code, the
 * form sends it to a web service, and on success it opens a child form for the task type held in
 * m_nTyp. Load sets up both web service clients from szIPAdresa and szSluzba, checks the program
 * version and enables the scan bar. A scan (through _scanner_Done) and Enter in txtDoklad both run
 * the same per-type service call. The list button instead fetches a DataSet of documents, lets the
 * user pick one and opens the same child form with the picked ID. While a child form is open, this
 * form's scan handler is detached and the bar disabled, so only the child reacts to scans.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using NERO.WindowsCE.Interop;
using CallWebServicesProject;
using DevTerminal.Library;
 

namespace TalteFen
{
    public partial class FrmVysklEANCislo_Big : Form
    {
        /// <summary>
        /// Document code last taken from a scan or from Enter in txtDoklad. It is the code sent in
        /// every service call and handed to child forms as szDoklad. It starts as an empty string,
        /// so pressing the list button before any scan sends an empty code.
        /// </summary>
        string m_szCarKod;

        string m_szHeslo;
        string m_szUser;
        int m_nIDUser;
        int m_nIDBht;
        /// <summary>
        /// Task ID sent in every service call. The constructor sets it to 0, and only a pick in the
        /// document list changes it. After a pick, later scans and list requests send the picked ID
        /// instead of 0.
        /// </summary>
        int m_nIDTask;
        /// <summary>
        /// Task type that chooses the branch in Load (title), SendKod, the Enter handler, the list
        /// button and its dispatch. The handled values are 30, 31, 33, 34 and 38. Any other value
        /// leaves the title unchanged, and a scan then only fills txtDoklad and m_szCarKod, with no
        /// service call.
        /// </summary>
        int m_nTyp;
        /// <summary>
        /// Service name and address copied into both web service clients in Load. They must be set
        /// through the properties before the form is shown, because Load reads them once.
        /// </summary>
        string m_szSluzba;
        string m_szIPAdresa;
        /// <summary>
        /// Turns the numeric error codes returned by the services into message text through
        /// GetErrText. It is created once in the constructor and exposed read-only through
        /// cisChyba.
        /// </summary>
        DevTerminal.Library.CisChyba m_cisChyba;
        /// <summary>
        /// Version checker created in each Load on top of terminalWS, after that client has been
        /// initialized.
        /// </summary>
        private DevTerminal.Library.ValidVersion m_ValidVersion;
        /// <summary>
        /// Scanner device created in the constructor. The same instance is passed to each child
        /// form through ScannerDevice, which is why this form detaches its Done handler while a
        /// child is open.
        /// </summary>
        private Scanner.InterfaceDevice.IScanner _scanner;

        /// <summary>
        /// Both clients are created with the form and passed to each child form's constructor, so a
        /// child works against the address and service name set here in Load.
        /// </summary>
        private CallWebServicesProject.TerminalWebService terminalWS = new CallWebServicesProject.TerminalWebService();
        private CallWebServicesProject.EANKusWebService eanKusWS = new CallWebServicesProject.EANKusWebService();
        private System.Globalization.CultureInfo m_cultureInfo;

        /// <summary>
        /// Standardní konstruktor
        /// </summary>
        public FrmVysklEANCislo_Big()
        {
            // Creates the error text table and the scanner, turns on the device-level scanner
            // events and attaches _scanner_Done, all before InitializeComponent builds the
            // controls.
            try
            {
                // The task ID starts at 0 and the code empty. Later, scans and Enter change the
                // code, and a list pick changes the ID.
                this.m_nIDTask = 0;
                this.m_szCarKod = "";

                this.m_cisChyba = new CisChyba();   //inicializace objektu
                 
                // RegisteredEventScanner is undone by UnRegisteredEventScanner in
                // FrmVysklEANCislo_Big_Closed when the form closes.
                _scanner = Scanner.InterfaceDevice.Scanner.CreateScanner();
                _scanner.RegisteredEventScanner();

                // zaregistrace události na skener

                RegisterEventScanner();

                InitializeComponent();

            }
            catch (Exception)
            {
            }
        }

        #region Vlastnosti
        /// <summary>
        /// Jméno serveru
        /// </summary>
        public string szSluzba
        {
            get
            {
                return this.m_szSluzba;
            }
            set
            {
                this.m_szSluzba = value;
            }
        }

        /// <summary>
        /// Jméno uživatele
        /// </summary>
        public string szUser
        {
            get
            {
                return this.m_szUser;
            }
            set
            {
                this.m_szUser = value;
            }
        }

        /// <summary>
        /// ID uživatele
        /// </summary>
        public int nIDUser
        {
            get
            {
                // Sent as the first argument of every service call and forwarded unchanged to each
                // child form.
                return this.m_nIDUser;
            }
            set
            {
                this.m_nIDUser = value;
            }
        }

        /// <summary>
        /// ID zařízení
        /// </summary>
        public int nIDBht
        {
            get
            {
                // Sent as the second argument of every service call and forwarded unchanged to
                // each child form.
                return this.m_nIDBht;
            }
            set
            {
                this.m_nIDBht = value;
            }
        }

        /// <summary>
        /// Číslo činnosti
        /// </summary>
        public int nTyp
        {
            get
            {
                // Forwarded unchanged to every child form, so the child sees the same task type
                // that chose the branch here.
                return this.m_nTyp;
            }
            set
            {
                this.m_nTyp = value;
            }
        }

        /// <summary>
        /// IP adresa
        /// </summary>
        public string szIPAdresa
        {
            get
            {
                // Used in Load for both web clients. Among the child forms, only the receipt child
                // opened by CallPrijem receives it.
                return this.m_szIPAdresa;
            }
            set
            {
                this.m_szIPAdresa = value;
            }
        }

        /// <summary>
        /// Heslo
        /// </summary>
        public string szHeslo
        { 
            get
            {
                // The password is only forwarded to each child form. Nothing else in this form
                // reads it.
                return this.m_szHeslo;
            }
            set
            {
                this.m_szHeslo = value;
            }
        }
        #endregion

        /// <summary>
        /// Hlášení chyby
        /// </summary>
        public DevTerminal.Library.CisChyba cisChyba
        {
            get
            {
                return m_cisChyba;
            }
        }

        public Scanner.InterfaceDevice.IScanner ScannerDevice
        {
            // Replacing the scanner here does not move the Done handler attached in the
            // constructor. Later RegisterEventScanner, UnRegisterEventScanner and Closed calls act
            // on whichever instance is current.
            get { return _scanner; }
            set { _scanner = value; }
        }

        public System.Globalization.CultureInfo CultureInfo
        {
            get => m_cultureInfo;
            set => m_cultureInfo = value;
        }

        /// <summary>
        /// Načtení okna
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmVysklEANCislo_Big_Load(object sender, EventArgs e)
        {
            // CheckVersion below inspects this executing assembly. cisChyb starts at -1 and holds
            // a server answer only once CheckVersion returns.
            System.Reflection.Assembly Asem = System.Reflection.Assembly.GetExecutingAssembly();
            int cisChyb = -1;
            try
            {
                // Sizes the window first. An exception from the interop call lands in the catch
                // below and closes the form just like a connection failure.
                NastavVelikostFormulare();

                // Address and service name are set on each client before its InitializeWebService
                // call. Both clients get the same pair.
                this.terminalWS.IPAdress = m_szIPAdresa;
                this.terminalWS.ServiceName = m_szSluzba;

                this.terminalWS.InitializeWebService();

                this.eanKusWS.IPAdress = m_szIPAdresa;
                this.eanKusWS.ServiceName = m_szSluzba;

                this.eanKusWS.InitializeWebService();

                // The checker is built on terminalWS, so it is created only after that client has
                // been initialized above.
                m_ValidVersion = new DevTerminal.Library.ValidVersion(this.terminalWS);

                cisChyb = m_ValidVersion.CheckVersion(Asem);
                // Only results 0 and 3 let setup continue. Any other value, for example 1, sets
                // DialogResult to Cancel and closes the form before the title changes or the scan
                // bar is enabled.
                if (!(cisChyb == 0 || cisChyb == 3))
                {
                    DialogResult = DialogResult.Cancel;

                    this.Close();
                    return;
                }

                // The title starts as Číslo from the designer. For example, type 30 gives Číslo
                // vyskladnění, and type 34 reuses the suffix of type 31. Type 38 replaces the
                // whole title with Kompletace, and any other type keeps Číslo.
                if (m_nTyp == 30)       // VYSKLADNĚNÍ
                    this.Text = this.Text + " vyskladnění";
                else if (m_nTyp == 31)       // KONTROLA VÝDEJE
                    this.Text = this.Text + " kontroly výdeje";
                else if (m_nTyp == 33)      // KONTROLA PŘÍJMU
                    this.Text = this.Text + " kontroly příjmu";
                else if (m_nTyp == 34)      // VYSKLADNĚNÍ BELDEVIK
                    this.Text = this.Text + " kontroly výdeje";
                else if (m_nTyp == 38)      // KOMPLETACE
                    this.Text = "Kompletace";
                // The scan bar is enabled only when every earlier step succeeded, so a failed
                // setup leaves scanning off.
                this.txtDoklad.Focus();
                _scanner.EnableBar();
            }
            catch (Exception ex)
            {
                // Any exception during setup is shown as raw text, then reported as a missing
                // signal, and the form closes.
                System.Windows.Forms.MessageBox.Show(ex.Message);

                MessageBoxButtons messageButtons = MessageBoxButtons.OK;
                DialogResult dialogResult = MessageBox.Show("Nelze otevřít dialog, protože není signál!!",
                                                            "CHYBA SPOJENÍ",
                                                            messageButtons,
                                                            MessageBoxIcon.Exclamation,
                                                            MessageBoxDefaultButton.Button2);
                 
                // Closing here runs FrmVysklEANCislo_Big_Closed, which disables the bar and
                // detaches the scan handler attached in the constructor.
                this.Close();
            }

        }

        /// <summary>
        /// Runs for each scan while this form's handler is attached. The bar stays disabled while
        /// SendKod calls the service and possibly opens a child form. The finally block enables it
        /// again even when SendKod throws, after the Call method's own finally has already enabled
        /// it.
        /// </summary>
        private void _scanner_Done(object sender, Scanner.InterfaceDevice.ActionReadScannerCodeEventArgs e)
        {
            try
            {
                _scanner.DisableBar();
                SendKod(e.ScannerCode);
            }

            catch (Exception Ex)
            {
                // Exceptions from SendKod, such as a failed service call, are not caught inside
                // SendKod and surface here as a message box.
                System.Windows.Forms.MessageBox.Show("Zachycena chyba: " + Ex.Message, "!!! tmrRead_Tick !!!");
            }
            finally
            {
                _scanner.EnableBar();
            }
        }



        /// <summary>
        /// Runs the per-type service call for a scanned code and, on success, opens the matching
        /// child form with the task ID the server returned. The code is written to txtDoklad and
        /// m_szCarKod before the call. On a non-zero error code, ClearForm empties the field and
        /// lblInfo but leaves m_szCarKod. A type outside the five handled values ends right after
        /// those two assignments.
        /// </summary>
        private void SendKod(string kod)
        {
            txtDoklad.Text = kod;
            this.m_szCarKod = kod;
            if (m_nTyp == 30)       // VYSKLADNĚNÍ
            {
                int cisChyb = 999;        // číslo chyby
                string szText = "";
                string szUkol = "";
                string szCas = "";
                string szTyp = "";
                string szKarta = "";
                string szNazev = "";
                string szMJ = "";
                double fMnozstvi = 0;
                int lRada = 0;
                int nIDTaskOut = 0;

                // The type 30 call passes 0 before the code and 4 after it. The list button makes
                // the same call with 30 in place of 4 and reads the returned DataSet instead of
                // opening a child. On success, nIDTaskOut is the ID the child works with.
                eanKusWS.WebServicesEAN.BHT_Vyskl2_EAN_V2(m_nIDUser, m_nIDBht, m_nIDTask, 0, m_szCarKod,
                                                0, 4, 1, ref szText,
                                                ref lRada, ref szUkol, ref szCas,
                                                ref szTyp, ref szKarta, ref szNazev,
                                                ref szMJ, ref fMnozstvi,
                                                ref nIDTaskOut,
                                                ref cisChyb);


                // A non-zero code means the server rejected the scan. GetErrText gives the text
                // shown, and the form returns to an empty field ready for the next scan.
                if (cisChyb != 0)
                {
                    System.Windows.Forms.MessageBox.Show(this.cisChyba.GetErrText(cisChyb));
                    ClearForm();
                    txtDoklad.Focus();
                }
                else
                {
                    // The field was already set at the top of SendKod. It is set again so that it
                    // shows the accepted code while the child form is open.
                    txtDoklad.Text = this.m_szCarKod;
                    txtDoklad.Focus();
                    this.CallVyskladneni(nIDTaskOut);
                }
            }
            else if (this.m_nTyp == 31)     // KONTROLA VÝDEJE
            {
                int cisChyb = 999;        // číslo chyby
                string szTxt = "";
                string szMJ = "";
                string szStandardText = "";
                string szVyrobniOznaceni = "";
                string szBarKody = "";
                string szPozadovanaPoloha = "";

                int nIDTaskOut = 0;
                int nRadaBarKodu = 0;
                double fMnozstvi = 0;
                int nUkol = 0;
                // Types 31 and 38 make this same call with the same arguments. They differ only in
                // the follow-up method, CallVydej or CallVydejProdes.
                eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(m_nIDUser, m_nIDBht, m_nIDTask, m_szCarKod,
                                                       0, 4, 1, "",
                                                       0, "",
                                                       out szTxt,
                                                       out szMJ,
                                                       out szStandardText,
                                                       out szVyrobniOznaceni,
                                                       out szBarKody,
                                                       out nIDTaskOut,
                                                       out fMnozstvi,
                                                       out szPozadovanaPoloha,
                                                       out nRadaBarKodu,
                                                       out nUkol,
                                                       out cisChyb);


                if (cisChyb != 0)
                {
                    _scanner.ErrorBeep();
                    System.Windows.Forms.MessageBox.Show(this.cisChyba.GetErrText(cisChyb));
                    ClearForm();
                    txtDoklad.Focus();
                }
                else
                {
                    txtDoklad.Text = this.m_szCarKod;
                    txtDoklad.Focus();
                    this.CallVydej(nIDTaskOut);
                }
            }
            else if (this.m_nTyp == 33)     // KONTROLA PŘÍJMU
            {
                int cisChyb = 999;        // číslo chyby
                string szText = "";
                string mskstr = "";
                string szMJ = "";
                string szSkladka = "";
                int mzk = 0;
                double mn = 0;
                string bc = "";
                double vaha = 0;
                int nIDTaskOut = 0;
                int nID_DokladPolozka = 0;
                int Cnt = 0;

                // The receipt check passes 10 in the place where the other types pass 4. Of its
                // outputs, szText and szSkladka are used below, along with nIDTaskOut.
                eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(m_nIDUser, m_nIDBht, m_nIDTask, m_szCarKod,
                                                0, 0, "", "", "", "",
                                                 0,
                                                10, 1, 0, "", 0,
                                                ref szText,
                                                ref mskstr,
                                                ref szSkladka,
                                                ref szMJ,
                                                ref mzk,
                                                ref szMJ,
                                                ref mn,
                                                ref bc,
                                                ref vaha,
                                                ref nIDTaskOut,
                                                ref nID_DokladPolozka,
                                                ref Cnt,
                                                ref cisChyb);

                if (cisChyb != 0)
                {
                    _scanner.ErrorBeep();
                    System.Windows.Forms.MessageBox.Show(this.cisChyba.GetErrText(cisChyb));
                    ClearForm();
                    txtDoklad.Focus();
                }
                else
                {
                    txtDoklad.Text = this.m_szCarKod;
                    txtDoklad.Focus();
                    // Only the receipt branch writes lblInfo, showing the server text here.
                    // CallPrijem still passes an empty szInfo to its child.
                    this.lblInfo.Text = szText;
                    int VratkaZakaznik = 0;

                    // The comparison is exact: a storage name of VRATKA sets the flag to 1, while
                    // any other value, such as vratka or an empty string, leaves 0. CallPrijem
                    // hands the flag to the child as m_lVratka.
                    if (szSkladka == "VRATKA")
                        VratkaZakaznik = 1;

                    this.CallPrijem(nIDTaskOut, VratkaZakaznik);
                }

            }
            else if (this.m_nTyp == 34)     // KONTROLA VÝDEJE BELDEVIK
            {
                int cisChyb = 999;        // číslo chyby
                string szTxt = "";
                string mskstr = "";
                string szMJ = "";
                string szStandardText = "";
                string szVyrobniOznaceni = "";
                string szBarKody = "";

                int nIDTaskOut = 0;
                int nRadaBarKodu = 0;
                int nPoradi = 0;
                int Cnt = 0;

                // Type 34 uses a different call, BHT_Kont_Vyd4_EAN with ref arguments, and opens
                // its child through CallVyskladneniBeldevik.
                eanKusWS.WebServicesEAN.BHT_Kont_Vyd4_EAN(m_nIDUser, m_nIDBht, m_nIDTask, m_szCarKod,
                                                        0, 4, 1, "",
                                                        0, "",
                                                        ref szTxt,
                                                        ref mskstr,
                                                        ref szMJ,
                                                        ref szStandardText,
                                                        ref szVyrobniOznaceni,
                                                        ref nIDTaskOut,
                                                        ref nPoradi,
                                                        ref szBarKody,
                                                        ref nRadaBarKodu,
                                                        ref Cnt,
                                                        ref cisChyb);
                // The Beldevik branch shows the error without ErrorBeep, like task 30, while tasks
                // 31, 33 and 38 beep.
                if (cisChyb != 0)
                {
                    System.Windows.Forms.MessageBox.Show(this.cisChyba.GetErrText(cisChyb));
                    ClearForm();
                    txtDoklad.Focus();
                }
                else
                {
                    txtDoklad.Text = this.m_szCarKod;
                    txtDoklad.Focus();
                    this.CallVyskladneniBeldevik(nIDTaskOut);
                }
            }
            else if (this.m_nTyp == 38)     // KOMPLETACE
            {
                int cisChyb = 999;        // číslo chyby
                string szTxt = "";
                string szMJ = "";
                string szStandardText = "";
                string szVyrobniOznaceni = "";
                string szBarKody = "";
                string szPozadovanaPoloha = "";

                int nIDTaskOut = 0;
                int nRadaBarKodu = 0;
                double fMnozstvi = 0;
                int nUkol = 0;
                eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(m_nIDUser, m_nIDBht, m_nIDTask, m_szCarKod,
                                                        0, 4, 1, "",
                                                        0, "",
                                                        out szTxt,
                                                        out szMJ,
                                                        out szStandardText,
                                                        out szVyrobniOznaceni,
                                                        out szBarKody,
                                                        out nIDTaskOut,
                                                        out fMnozstvi,
                                                        out szPozadovanaPoloha,
                                                        out nRadaBarKodu,
                                                        out nUkol,
                                                        out cisChyb);


                if (cisChyb != 0)
                {
                    _scanner.ErrorBeep();
                    System.Windows.Forms.MessageBox.Show(this.cisChyba.GetErrText(cisChyb));
                    ClearForm();
                    txtDoklad.Focus();
                }
                else
                {
                    txtDoklad.Text = this.m_szCarKod;
                    txtDoklad.Focus();
                    this.CallVydejProdes(nIDTaskOut);
                }
            }
        }

        /// <summary>
        /// Opens the type 30 child form modally for a task ID. The bar is disabled and this form's
        /// Done handler detached first, so scans during the child reach only the child through the
        /// shared ScannerDevice. When the child returns OK or Cancel, the handler is attached again
        /// and DialogResult becomes OK, which also ends this form if it was opened with ShowDialog.
        /// Any other result leaves the handler detached. The finally block enables the bar in every
        /// case.
        /// </summary>
        private void CallVyskladneni(int nIDTaskOut)
        {
            _scanner.DisableBar();
            try
            {
                try
                {
                    UnRegisterEventScanner();

                    // The child gets the same scanner and both web clients that Load already
                    // configured.
                    FrmVyskladEANHromad_Big frmNext = new FrmVyskladEANHromad_Big(this.ScannerDevice, this.eanKusWS, this.terminalWS);

                    frmNext.szUser = this.szUser;
                    frmNext.szSluzba = this.szSluzba;
                    frmNext.szHeslo = this.szHeslo;
                    frmNext.nIDUser = this.nIDUser;
                    frmNext.nTyp = this.nTyp;
                    frmNext.nIDBht = this.nIDBht;
                    // The child receives the task ID passed in: the server-returned nIDTaskOut
                    // after a scan, or the picked ID after a list choice.
                    frmNext.nIDTask = nIDTaskOut;
                    frmNext.szInfo = "";
                    // After a list pick, this is the code from the last scan or Enter, or an empty
                    // string if there was none.
                    frmNext.szDoklad = m_szCarKod;

                    DialogResult DR = frmNext.ShowDialog();


                    if (DR == DialogResult.OK || DR == DialogResult.Cancel)
                    {
                        RegisterEventScanner();
                        DialogResult = DialogResult.OK;
                    }
                }
                catch (Exception ex)
                {
                    // An exception while opening or running the child is reported as a missing
                    // signal, and the handler is attached again in that case.
                    RegisterEventScanner();
                    System.Windows.Forms.MessageBox.Show(ex.Message);

                    MessageBoxButtons messageButtons = MessageBoxButtons.OK;
                    DialogResult dialogResult = MessageBox.Show("Není signál. Nelze zpracovat požadavek.",
                                                            "CHYBA SPOJENÍ",
                                                            messageButtons,
                                                            MessageBoxIcon.Exclamation,
                                                            MessageBoxDefaultButton.Button2);
                }
            }
            finally
            {
                _scanner.EnableBar();
            }
        }

        /// <summary>
        /// Same steps as CallVyskladneni, but for type 34 it opens FrmKontVydEANHrBeldevik_Big, and
        /// szInfo comes from lblInfo.
        /// </summary>
        private void CallVyskladneniBeldevik(int nIDTaskOut)
        {
            _scanner.DisableBar();
            try
            {
                try
                {
                    UnRegisterEventScanner();

                    FrmKontVydEANHrBeldevik_Big frmNext = new FrmKontVydEANHrBeldevik_Big(this.ScannerDevice, this.eanKusWS, this.terminalWS);

                    frmNext.szUser = this.szUser;
                    frmNext.szSluzba = this.szSluzba;
                    frmNext.szHeslo = this.szHeslo;
                    frmNext.nIDUser = this.nIDUser;
                    frmNext.nTyp = this.nTyp;
                    frmNext.nIDBht = this.nIDBht;
                    frmNext.nIDTask = nIDTaskOut;
                    // Beldevik, Vydej and Kompletace pass lblInfo.Text to the child; it holds server
                    // text only after a receipt check and is otherwise empty or cleared.
                    frmNext.szInfo = lblInfo.Text;

                    frmNext.szDoklad = m_szCarKod;

                    DialogResult DR = frmNext.ShowDialog();


                    if (DR == DialogResult.OK || DR == DialogResult.Cancel)
                    {
                        RegisterEventScanner();
                        DialogResult = DialogResult.OK;
                    }
                }
                catch (Exception ex)
                {
                    RegisterEventScanner();
                    System.Windows.Forms.MessageBox.Show(ex.Message);

                    MessageBoxButtons messageButtons = MessageBoxButtons.OK;
                    DialogResult dialogResult = MessageBox.Show("Není signál. Nelze zpracovat požadavek.",
                                                            "CHYBA SPOJENÍ",
                                                            messageButtons,
                                                            MessageBoxIcon.Exclamation,
                                                            MessageBoxDefaultButton.Button2);
                }
            }
            finally
            {
                _scanner.EnableBar();
            }
        }

        /// <summary>
        /// Opens FrmKontVydEANHromad_Big for type 31, with the same detach, show, reattach and
        /// enable steps as CallVyskladneni.
        /// </summary>
        private void CallVydej(int nIDTaskOut)
        {
            _scanner.DisableBar();
            try
            {
                try
                {
                    UnRegisterEventScanner();

                    FrmKontVydEANHromad_Big frmNext = new FrmKontVydEANHromad_Big(this.ScannerDevice, this.eanKusWS, this.terminalWS);

                    frmNext.szUser = this.szUser;
                    frmNext.szSluzba = this.szSluzba;
                    frmNext.szHeslo = this.szHeslo;
                    frmNext.nIDUser = this.nIDUser;
                    frmNext.nTyp = this.nTyp;
                    frmNext.nIDBht = this.nIDBht;
                    frmNext.nIDTask = nIDTaskOut;
                    frmNext.szInfo = lblInfo.Text;

                    frmNext.szDoklad = m_szCarKod;

                    DialogResult DR = frmNext.ShowDialog();


                    if (DR == DialogResult.OK || DR == DialogResult.Cancel)
                    {
                        RegisterEventScanner();
                        DialogResult = DialogResult.OK;
                    }
                }
                catch (Exception ex)
                {
                    RegisterEventScanner();
                    System.Windows.Forms.MessageBox.Show(ex.Message);

                    MessageBoxButtons messageButtons = MessageBoxButtons.OK;
                    DialogResult dialogResult = MessageBox.Show("Není signál. Nelze zpracovat požadavek.",
                                                            "CHYBA SPOJENÍ",
                                                            messageButtons,
                                                            MessageBoxIcon.Exclamation,
                                                            MessageBoxDefaultButton.Button2);
                }
            }
            finally
            {
                _scanner.EnableBar();
            }
        }

        /// <summary>
        /// Used for type 38. Its body matches CallVydej step for step, so the same child form
        /// opens, and the only difference it receives is nTyp, 38 instead of 31.
        /// </summary>
        private void CallVydejProdes(int nIDTaskOut)
        {
            _scanner.DisableBar();
            try
            {
                try
                {
                    UnRegisterEventScanner();

                    FrmKontVydEANHromad_Big frmNext = new FrmKontVydEANHromad_Big(this.ScannerDevice, this.eanKusWS, this.terminalWS);

                    frmNext.szUser = this.szUser;
                    frmNext.szSluzba = this.szSluzba;
                    frmNext.szHeslo = this.szHeslo;
                    frmNext.nIDUser = this.nIDUser;
                    frmNext.nTyp = this.nTyp;
                    frmNext.nIDBht = this.nIDBht;
                    frmNext.nIDTask = nIDTaskOut;
                    frmNext.szInfo = lblInfo.Text;

                    frmNext.szDoklad = m_szCarKod;

                    DialogResult DR = frmNext.ShowDialog();


                    if (DR == DialogResult.OK || DR == DialogResult.Cancel)
                    {
                        RegisterEventScanner();
                        DialogResult = DialogResult.OK;
                    }
                }
                catch (Exception ex)
                {
                    RegisterEventScanner();
                    System.Windows.Forms.MessageBox.Show(ex.Message);

                    MessageBoxButtons messageButtons = MessageBoxButtons.OK;
                    DialogResult dialogResult = MessageBox.Show("Není signál. Nelze zpracovat požadavek.",
                                                            "CHYBA SPOJENÍ",
                                                            messageButtons,
                                                            MessageBoxIcon.Exclamation,
                                                            MessageBoxDefaultButton.Button2);
                }
            }
            finally
            {
                _scanner.EnableBar();
            }
        }

        /// <summary>
        /// Opens the receipt child for type 33 with the same detach, show, reattach and enable
        /// steps as the other Call methods. Unlike them, it also forwards szIPAdresa, passes the
        /// lVratka flag as m_lVratka, always sends an empty szInfo and sets no szDoklad.
        /// </summary>
        private void CallPrijem(int nIDTaskOut, int lVratka)
        {
            _scanner.DisableBar();
            try
            {
                try
                {
                    UnRegisterEventScanner();

                    FrmKontPrijEANHromad_Big frmNext = new FrmKontPrijEANHromad_Big(this.ScannerDevice, this.eanKusWS, this.terminalWS);

                    frmNext.szUser = this.szUser;
                    frmNext.szSluzba = this.szSluzba;
                    frmNext.szHeslo = this.szHeslo;
                    frmNext.szIPAdresa = this.szIPAdresa;

                    frmNext.nIDUser = this.nIDUser;
                    frmNext.nTyp = this.nTyp;
                    frmNext.nIDBht = this.nIDBht;
                    frmNext.nIDTask = nIDTaskOut;
                    frmNext.szInfo = "";

                    // lVratka is 1 or 0 from the VRATKA test after a scan, or the picked
                    // document's TypFromHD after a list choice.
                    frmNext.m_lVratka = lVratka;

                    DialogResult DR = frmNext.ShowDialog();


                    if (DR == DialogResult.OK || DR == DialogResult.Cancel)
                    {
                        RegisterEventScanner();
                        DialogResult = DialogResult.OK;
                    }
                }
                catch (Exception ex)
                {
                    RegisterEventScanner();
                    System.Windows.Forms.MessageBox.Show(ex.Message);

                    MessageBoxButtons messageButtons = MessageBoxButtons.OK;
                    DialogResult dialogResult = MessageBox.Show("Není signál. Nelze zpracovat požadavek.",
                                                            "CHYBA SPOJENÍ",
                                                            messageButtons,
                                                            MessageBoxIcon.Exclamation,
                                                            MessageBoxDefaultButton.Button2);
                }
            }
            finally
            {
                _scanner.EnableBar();
            }
        }

        /// <summary>
        /// Resets the field and info label after a rejected code. m_szCarKod is left as it was, so
        /// a following list request still sends the rejected code.
        /// </summary>
        private void ClearForm()
        {
            this.lblInfo.Text = "";
            txtDoklad.Text = "";
            txtDoklad.Focus();
        }

        /// <summary>
        /// Closing runs FrmVysklEANCislo_Big_Closed, which releases the scanner events for this
        /// form.
        /// </summary>
        private void butStorno_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void FrmVysklEANCislo_Closed(object sender, EventArgs e)
        {
            _scanner.UnRegisteredEventScanner();
            _scanner.DisableBar();
            UnRegisterEventScanner();
        }

        /// <summary>
        /// Handles Enter in txtDoklad with the same per-type service calls as SendKod, taking the
        /// code from the box text instead of the scanner. Only a carriage return with non-empty
        /// text triggers anything; other keys are left unhandled. Unlike the scan path, it does not
        /// disable the bar around the call, and it catches exceptions itself. The designer makes
        /// the box read-only.
        /// </summary>
        private void txtDoklad_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                if (e.KeyChar == '\r' && !string.IsNullOrEmpty(((TextBox)sender).Text))
                {
                    // The code is stored before the type branches, so even an unhandled type
                    // updates m_szCarKod.
                    this.m_szCarKod = ((TextBox)sender).Text;
                    if (m_nTyp == 30)       // VYSKLADNĚNÍ
                    {
                        int cisChyb = 999;        // číslo chyby
                        string szText = "";
                        string szUkol = "";
                        string szCas = "";
                        string szTyp = "";
                        string szKarta = "";
                        string szNazev = "";
                        string szMJ = "";
                        double fMnozstvi = 0;
                        int lRada = 0;
                        int nIDTaskOut = 0;

                        eanKusWS.WebServicesEAN.BHT_Vyskl2_EAN_V2(m_nIDUser, m_nIDBht, m_nIDTask, 0, m_szCarKod,
                                                        0, 4, 1, ref szText,
                                                        ref lRada, ref szUkol, ref szCas,
                                                        ref szTyp, ref szKarta, ref szNazev,
                                                        ref szMJ, ref fMnozstvi,
                                                        ref nIDTaskOut,
                                                        ref cisChyb);


                        if (cisChyb != 0)
                        {
                            System.Windows.Forms.MessageBox.Show(this.cisChyba.GetErrText(cisChyb));
                            ClearForm();
                            txtDoklad.Focus();
                        }
                        else
                        {
                            txtDoklad.Text = this.m_szCarKod;
                            txtDoklad.Focus();
                            this.CallVyskladneni(nIDTaskOut);
                        }
                    }
                    else if (m_nTyp == 31)      // KONTROLA VÝDEJE
                    {
                        int cisChyb = 999;        // číslo chyby
                        string szTxt = "";
                        string szMJ = "";
                        string szStandardText = "";
                        string szVyrobniOznaceni = "";
                        string szBarKody = "";
                        string szPozadovanaPoloha = "";
                        int nIDTaskOut = 0;
                        int nRadaBarKodu = 0;
                        int nPoradi = 0;
                        int nUkol = 0;

                        // On this path, type 31 calls BHT_Kont_Vyd2_EAN with ref arguments and an
                        // int nPoradi, while SendKod calls BHT_Kont_Vyd2_EAN_V2 with out
                        // arguments. The follow-up through CallVydej is the same.
                        eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN(m_nIDUser, m_nIDBht, m_nIDTask, m_szCarKod,
                                                                0, 4, 1, "",
                                                                0, "",
                                                                ref szTxt,
                                                                ref szMJ,
                                                                ref szStandardText,
                                                                ref szVyrobniOznaceni,
                                                                ref szBarKody,
                                                                ref nIDTaskOut,
                                                                ref nPoradi,
                                                                ref szPozadovanaPoloha,
                                                                ref nRadaBarKodu,
                                                                ref nUkol,
                                                                ref cisChyb);

                        if (cisChyb != 0)
                        {
                            _scanner.ErrorBeep();
                            System.Windows.Forms.MessageBox.Show(this.cisChyba.GetErrText(cisChyb));
                            ClearForm();
                            txtDoklad.Focus();
                        }
                        else
                        {
                            txtDoklad.Text = this.m_szCarKod;
                            txtDoklad.Focus();
                            this.CallVydej(nIDTaskOut);
                        }
                    }
                    else if (m_nTyp == 33)      // KONTROLA PŘÍJMU
                    {
                        int cisChyb = 999;        // číslo chyby
                        string szText = "";
                        string mskstr = "";
                        string szMJ = "";
                        string szSkladka = "";
                        int mzk = 0;
                        double mn = 0;
                        string bc = "";
                        double vaha = 0;
                        int nIDTaskOut = 0;
                        int nID_DokladPolozka = 0;
                        int Cnt = 0;
                        eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(m_nIDUser, m_nIDBht, m_nIDTask, m_szCarKod,
                                                        0, 0, "", "", "", "",
                                                         0,
                                                        10, 1, 0, "", 0,   ref szText,
                                                        ref mskstr,
                                                        ref szSkladka,
                                                        ref szMJ,
                                                        ref mzk,
                                                        ref szMJ,
                                                        ref mn,
                                                        ref bc,
                                                        ref vaha,

                                                        ref nIDTaskOut,
                                                        ref nID_DokladPolozka,
                                                        ref Cnt,
                                                        ref cisChyb);

                        if (cisChyb != 0)
                        {
                            _scanner.ErrorBeep();
                            System.Windows.Forms.MessageBox.Show(this.cisChyba.GetErrText(cisChyb));
                            ClearForm();
                            txtDoklad.Focus();
                        }
                        else
                        {
                            txtDoklad.Text = this.m_szCarKod;
                            txtDoklad.Focus();
                            // As in SendKod, the receipt text goes to lblInfo before the child
                            // opens.
                            this.lblInfo.Text = szText;
                            int VratkaZakaznik = 0;

                            if (szSkladka == "VRATKA")
                                VratkaZakaznik = 1;

                            this.CallPrijem(nIDTaskOut, VratkaZakaznik);
                        }
                    }
                    else if (m_nTyp == 34)      // KONTROLA VÝDEJE BELDEVIK
                    {

                        int cisChyb = 999;        // číslo chyby
                        string szText = "";
                        string mskstr = "";
                        string szMJ = "";
                        string szStandardText = "";
                        string szVyrobniOznaceni = "";
                        string szBarKody = "";
                        int Cnt = 0;

                        int nIDTaskOut = 0;
                        int nRadaBarKodu = 0;
                        int nPoradi = 0;

                        eanKusWS.WebServicesEAN.BHT_Kont_Vyd4_EAN(m_nIDUser, m_nIDBht, m_nIDTask, m_szCarKod,
                                                                0, 4, 1, "",
                                                                0, "",
                                                                ref szText,
                                                                ref mskstr,
                                                                ref szMJ,
                                                                ref szStandardText,
                                                                ref szVyrobniOznaceni,
                                                                ref nIDTaskOut,
                                                                ref nPoradi,
                                                                ref szBarKody,
                                                                ref nRadaBarKodu,
                                                                ref Cnt,
                                                                ref cisChyb);
                        if (cisChyb != 0)
                        {
                            System.Windows.Forms.MessageBox.Show(this.cisChyba.GetErrText(cisChyb));
                            ClearForm();
                            txtDoklad.Focus();
                        }
                        else
                        {
                            txtDoklad.Text = this.m_szCarKod;
                            txtDoklad.Focus();
                            this.CallVyskladneniBeldevik(nIDTaskOut);
                        }
                    }
                    else if (m_nTyp == 38)      // KOMPLETACE
                    {
                        int cisChyb = 999;        // číslo chyby
                        string szTxt = "";
                        string szMJ = "";
                        string szStandardText = "";
                        string szVyrobniOznaceni = "";
                        string szBarKody = "";
                        string szPozadovanaPoloha = "";

                        int nIDTaskOut = 0;
                        int nRadaBarKodu = 0;
                        double fMnozstvi = 0;
                        int nUkol = 0;
                        eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(m_nIDUser, m_nIDBht, m_nIDTask, m_szCarKod,
                                                                0, 4, 1, "",
                                                                0, "",
                                                                out szTxt,
                                                                out szMJ,
                                                                out szStandardText,
                                                                out szVyrobniOznaceni,
                                                                out szBarKody,
                                                                out nIDTaskOut,
                                                                out fMnozstvi,
                                                                out szPozadovanaPoloha,
                                                                out nRadaBarKodu,
                                                                out nUkol,
                                                                out cisChyb);


                        if (cisChyb != 0)
                        {
                            _scanner.ErrorBeep();
                            System.Windows.Forms.MessageBox.Show(this.cisChyba.GetErrText(cisChyb));
                            ClearForm();
                            txtDoklad.Focus();
                        }
                        else
                        {
                            txtDoklad.Text = this.m_szCarKod;
                            txtDoklad.Focus();
                            this.CallVydejProdes(nIDTaskOut);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failed service call ends here and shows three message boxes in a row: the raw
                // exception, the missing-signal notice, then the exception again.
                System.Windows.Forms.MessageBox.Show(ex.Message);

                System.Windows.Forms.MessageBox.Show("Není signál. Nelze zpracovat naskenovaný kód.",
                                                     "CHYBA SPOJENÍ",
                                                     MessageBoxButtons.OK,
                                                     MessageBoxIcon.Exclamation,
                                                     MessageBoxDefaultButton.Button2);

                System.Windows.Forms.MessageBox.Show("Zachycena chyba: " + ex.Message, "!!! scanner_OnDone !!!");
            }
        }

        /// <summary>
        /// Fetches a list of documents for the current type so the user can pick one. Each branch
        /// makes the same service call as a scan, but passes 30 where a scan passes 4 (or 10 for
        /// receipts), and keeps the returned DataSet. FrmSeznamHD_Big then opens in every case,
        /// even after an error message. On OK, the picked HromadnyDokladID becomes m_nIDTask and
        /// the matching Call method opens the child form.
        /// </summary>
        private void btnSeznamHD_Click(object sender, EventArgs e)
        {
            try
            {
                DataSet SeznamDH = null;
                if (m_nTyp == 30)       // VYSKLADNĚNÍ
                {
                    int cisChyb = 999;        // číslo chyby
                    string szText = "";
                    string szUkol = "";
                    string szCas = "";
                    string szTyp = "";
                    string szKarta = "";
                    string szNazev = "";
                    string szMJ = "";
                    double fMnozstvi = 0;
                    int lRada = 0;
                    int nIDTaskOut = 0;

                    // The returned DataSet is the list shown below. m_szCarKod is sent as it
                    // stands, which is empty before any scan.
                    SeznamDH = eanKusWS.WebServicesEAN.BHT_Vyskl2_EAN_V2(m_nIDUser, m_nIDBht, m_nIDTask, 0, m_szCarKod,
                                                                        0, 30, 1, ref szText,
                                                                         ref lRada, ref szUkol, ref szCas,
                                                                         ref szTyp, ref szKarta, ref szNazev,
                                                                         ref szMJ, ref fMnozstvi,
                                                                         ref nIDTaskOut,
                                                                         ref cisChyb);


                    // An error shows its text and clears the field, but control still continues to
                    // the list form with whatever SeznamDH holds.
                    if (cisChyb != 0)
                    {
                        System.Windows.Forms.MessageBox.Show(this.cisChyba.GetErrText(cisChyb));
                        ClearForm();
                        txtDoklad.Focus();
                    }
                }

                else if (this.m_nTyp == 31)     // KONTROLA VÝDEJE
                {
                    int cisChyb = 999;        // číslo chyby
                    string szText = "";
                    string szMJ = "";
                    string szStandardText = "";
                    string szVyrobniOznaceni = "";
                    string szBarKody = "";
                    string szPozadovanaPoloha = "";
                    int Cnt = 0;
                    int nIDTaskOut = 0;
                    int nRadaBarKodu = 0;
                    double fMnozstvi = 0;

                    SeznamDH = eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(m_nIDUser, m_nIDBht, m_nIDTask, m_szCarKod,
                                                            0, 30, 1, "",
                                                            0, "",
                                                            out szText,
                                                            out szMJ,
                                                            out szStandardText,
                                                            out szVyrobniOznaceni,
                                                            out szBarKody,
                                                            out nIDTaskOut,
                                                            out fMnozstvi,
                                                            out szPozadovanaPoloha,
                                                            out nRadaBarKodu,
                                                            out Cnt,
                                                            out cisChyb);

                    if (cisChyb != 0)
                    {
                        _scanner.ErrorBeep();
                        System.Windows.Forms.MessageBox.Show(this.cisChyba.GetErrText(cisChyb));
                        ClearForm();
                        txtDoklad.Focus();
                    }

                }
                else if (m_nTyp == 33)      // KONTROLA PŘÍJMU
                {
                    int cisChyb = 999;        // číslo chyby
                    string szText = "";
                    string mskstr = "";
                    string szMJ = "";
                    string szSkladka = "";
                    int mzk = 0;
                    double mn = 0;
                    string bc = "";
                    double vaha = 0;
                    int nIDTaskOut = 0;
                    int nID_DokladPolozka = 0;
                    int Cnt = 0;
                    // The receipt list passes 30 in the place where the scan call passes 10.
                    SeznamDH = eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(m_nIDUser, m_nIDBht, m_nIDTask, m_szCarKod,
                                                    0, 0, "", "", "", "",
                                                     0,
                                                    30, 1, 0, "", 0, ref szText,
                                                    ref mskstr,
                                                    ref szSkladka,
                                                    ref szMJ,
                                                    ref mzk,
                                                    ref szMJ,
                                                    ref mn,
                                                    ref bc,
                                                    ref vaha,

                                                    ref nIDTaskOut,
                                                    ref nID_DokladPolozka,
                                                    ref Cnt,
                                                    ref cisChyb);

                    if (cisChyb != 0)
                    {
                        _scanner.ErrorBeep();
                        System.Windows.Forms.MessageBox.Show(this.cisChyba.GetErrText(cisChyb));
                        ClearForm();
                        txtDoklad.Focus();
                    }
                }
                else if (this.m_nTyp == 34)     // KONTROLA VÝDEJE BELDEVIK
                {
                    int cisChyb = 999;        // číslo chyby
                    string szText = "";
                    string mskstr = "";
                    string szMJ = "";
                    string szStandardText = "";
                    string szVyrobniOznaceni = "";
                    string szBarKody = "";
                    int Cnt = 0;

                    int nIDTaskOut = 0;
                    int nRadaBarKodu = 0;
                    int nPoradi = 0;

                    SeznamDH = eanKusWS.WebServicesEAN.BHT_Kont_Vyd4_EAN(m_nIDUser, m_nIDBht, m_nIDTask, m_szCarKod,
                                                            0, 30, 1, "",
                                                            0, "",
                                                            ref szText,
                                                            ref mskstr,
                                                            ref szMJ,
                                                            ref szStandardText,
                                                            ref szVyrobniOznaceni,
                                                            ref nIDTaskOut,
                                                            ref nPoradi,
                                                            ref szBarKody,
                                                            ref nRadaBarKodu,
                                                            ref Cnt,
                                                            ref cisChyb);
                    if (cisChyb != 0)
                    {
                        System.Windows.Forms.MessageBox.Show(this.cisChyba.GetErrText(cisChyb));
                        ClearForm();
                        txtDoklad.Focus();
                    }
                }
                else if (this.m_nTyp == 38)      // KOMPLETACE
                {
                    int cisChyb = 999;        // číslo chyby
                    string szTxt = "";
                    string szMJ = "";
                    string szStandardText = "";
                    string szVyrobniOznaceni = "";
                    string szBarKody = "";
                    string szPozadovanaPoloha = "";

                    int nIDTaskOut = 0;
                    int nRadaBarKodu = 0;
                    double fMnozstvi = 0;
                    int nUkol = 0;

                    SeznamDH = eanKusWS.WebServicesEAN.BHT_Kont_Vyd2_EAN_V2(m_nIDUser, m_nIDBht, m_nIDTask, m_szCarKod,
                                                            0, 30, 1, "",
                                                            0, "",
                                                            out szTxt,
                                                            out szMJ,
                                                            out szStandardText,
                                                            out szVyrobniOznaceni,
                                                            out szBarKody,
                                                            out nIDTaskOut,
                                                            out fMnozstvi,
                                                            out szPozadovanaPoloha,
                                                            out nRadaBarKodu,
                                                            out nUkol,
                                                            out cisChyb);


                    if (cisChyb != 0)
                    {
                        _scanner.ErrorBeep();
                        System.Windows.Forms.MessageBox.Show(this.cisChyba.GetErrText(cisChyb));
                        ClearForm();
                        txtDoklad.Focus();
                    }
                }

                // For a type outside the five handled values, SeznamDH is still null here.
                FrmSeznamHD_Big frmSHD = new FrmSeznamHD_Big();
                frmSHD.SeznamDH = SeznamDH;
                if (frmSHD.ShowDialog() == DialogResult.OK)
                {
                    // The pick overwrites m_nIDTask, so every later scan or list request sends
                    // this document ID instead of 0.
                    this.m_nIDTask = frmSHD.HromadnyDokladID;
                    // TypFromHD is used only in the type 33 branch below, as the flag for
                    // CallPrijem.
                    int VratkaZakaznik = frmSHD.TypFromHD;

                    // Dispatches by type like SendKod, but with the picked ID rather than one
                    // returned from a scan call.
                    if (m_nTyp == 30)       // VYSKLADNĚNÍ
                        CallVyskladneni(this.m_nIDTask);
                    else if (m_nTyp == 31)      // KONTROLA VÝDEJE
                        CallVydej(this.m_nIDTask);
                    else if (m_nTyp == 33)      // KONTROLA PŘÍJMU
                        CallPrijem(this.m_nIDTask, VratkaZakaznik);
                    else if (m_nTyp == 34)      // VYSKLADNĚNÍ BELDEVIK
                        this.CallVyskladneniBeldevik(this.m_nIDTask);
                    else if (m_nTyp == 38)      // KOMPLETACE
                        this.CallVydejProdes(this.m_nIDTask);
                }
                else
                    txtDoklad.Focus();

            }
            catch (Exception ex)
            {
                // Exceptions from the list call or from the list form are reported as a missing
                // signal. The Call methods report exceptions from their own child forms
                // themselves.
                System.Windows.Forms.MessageBox.Show(ex.Message);

                MessageBoxButtons messageButtons = MessageBoxButtons.OK;
                DialogResult dialogResult = MessageBox.Show("Není signál. Nelze zpracovat požadavek.",
                                                        "CHYBA SPOJENÍ",
                                                        messageButtons,
                                                        MessageBoxIcon.Exclamation,
                                                        MessageBoxDefaultButton.Button2);
            }
        }

        /// <summary>
        /// Attaches _scanner_Done to the current _scanner. Calls must alternate with
        /// UnRegisterEventScanner: for a standard event, a second attach without a detach in
        /// between would run SendKod twice per scan.
        /// </summary>
        private void RegisterEventScanner()
        {
            _scanner.Done += new Scanner.InterfaceDevice.ActionReadScannerCodeHandler(_scanner_Done);
        }

        /// <summary>
        /// The new delegate has the same method and target as the one added, so removing it
        /// detaches the handler. For a standard event, removing when nothing is attached does
        /// nothing.
        /// </summary>
        private void UnRegisterEventScanner()
        {
            _scanner.Done -= new Scanner.InterfaceDevice.ActionReadScannerCodeHandler(_scanner_Done);
        }

        /// <summary>
        /// Wired to the form's Closed event in the designer. It disables the bar, ends device-level
        /// scanner events and detaches this form's handler, so a later scan on the shared scanner
        /// does not reach a closed form.
        /// </summary>
        private void FrmVysklEANCislo_Big_Closed(object sender, EventArgs e)
        {
            _scanner.DisableBar();
            _scanner.UnRegisteredEventScanner();
            UnRegisterEventScanner();
        }

        /// <summary>
        /// Switches the form to full screen through the interop helper, then keeps the width and
        /// takes 20 pixels off the height. For example, a 240×320 result becomes 240×300.
        /// </summary>
        private void NastavVelikostFormulare()
        {
            NERO.WindowsCE.Interop.FullScreen.StartFullScreen(this);

            Size velikostFormu = new Size(this.Size.Width, this.Size.Height - 20);
            this.Size = velikostFormu;
        }
    }
}
