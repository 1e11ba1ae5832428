/*
 * Lets a handheld terminal user fill in a list of parameters by scanning or typing one value per
 * selected parameter, sending each entry to a web service. The caller sets the IDs, TypCallFrom
 * and optionally ParametrDataset before showing the form; Load then fills the list, and every
 * successful web service call replaces ParametrDataset with the returned set and rebuilds the list
 * through ReadParametrDataset. Selecting a row stores that row's hidden IDs in fields, which the
 * next scan or Enter key sends. OK and Konec each make one closing call and, on success, set
 * DialogResult, after which the Closed handler releases the scanner and input panel.
 */
using System;
using System.Windows.Forms;
using System.Data;
using Microsoft.WindowsCE.Forms;
using NERO.WindowsCE.Interop;
using BHT = DevTerminal.Library;
using Scanner;
namespace TalteFen
{
    public partial class FrmParametrDataSet_Big : Form
    {
        /// <summary>
        /// The user, terminal and task IDs are the first three arguments of every web service call
        /// in this form.
        /// </summary>
        private int m_nIDUser;
        private int m_nIDBht;
        private int m_nIDTask = 0;
        private int m_nTyp;
        /// <summary>
        /// Chooses which set of operation codes the handlers send: 1, 2, 3 when it is 1 and 11, 12,
        /// 13 when it is 2; any other value leaves every handler without a web service call.
        /// </summary>
        private int _TypCallFrom;
        /// <summary>
        /// Sent as the eighth argument of every web service call.
        /// </summary>
        private int _IDCteckaPrijemKont;
        /// <summary>
        /// Holds the latest parameter set; its first table becomes the list rows, column for
        /// column.
        /// </summary>
        private DataSet _ParametrDataset;
        private int _IDLotoForVysklad;
        private string _NazevParametr;
        /// <summary>
        /// The fields from here to _IDCisParametru are copied from the selected row by
        /// listParametry_SelectedIndexChanged.
        /// </summary>
        private int _IDCteckaParametru;
        private string _HodnotaParametru;
        /// <summary>
        /// ID of the selected parameter, taken from the hidden fourth list column; scans and Enter
        /// send it as the fifth web service argument, while OK and Konec send 0 there instead.
        /// </summary>
        private int _IDCisParametru;
        /// <summary>
        /// Turns the nonzero status code returned in nOut4 into the message shown to the user.
        /// </summary>
        private BHT.CisChyba m_cisChyba = new BHT.CisChyba();
        /// <summary>
        /// Index of the last selected row, or -1 before any selection; ReadParametrDataset falls
        /// back to it when no row still needs a value.
        /// </summary>
        private int _IndexList = -1;
        private CallWebServicesProject.EANKusWebService eanKusWS;
        private CallWebServicesProject.TerminalWebService terminalWS;
        private Scanner.InterfaceDevice.IScanner _scanner;
        
        /// <summary>
        /// The scanner and both web service wrappers are supplied by the caller and are not
        /// disposed here.
        /// </summary>
        public FrmParametrDataSet_Big(Scanner.InterfaceDevice.IScanner scanner, CallWebServicesProject.EANKusWebService eanKusWebService, 
            CallWebServicesProject.TerminalWebService terminalWebService)
        {
            InitializeComponent();
            _scanner = scanner;
            eanKusWS = eanKusWebService;
            terminalWS = terminalWebService;
        }

        public int nIDUser
        {
            get
            {
                return m_nIDUser;
            }
            set
            {
                m_nIDUser = value;
            }
        }

        public int nIDBht
        {
            get
            {
                return m_nIDBht;
            }
            set
            {
                m_nIDBht = value;
            }
        }

        public int nIDTask
        {
            get
            {
                return m_nIDTask;
            }
            set
            {
                m_nIDTask = value;
            }
        }

        public int nTyp
        {
            get
            {
                return m_nTyp;
            }
            set
            {
                m_nTyp = value;
            }
        }

        public int IDCteckaPrijemKont
        {
            get
            {
                return _IDCteckaPrijemKont;
            }
            set
            {
                _IDCteckaPrijemKont = value;
            }
        }

        /// <summary>
        /// Setting this before the form is shown makes Load fill the list; after the form closes it
        /// holds the set returned by the last successful scan or Enter call.
        /// </summary>
        public DataSet ParametrDataset
        {
            get
            {
                return _ParametrDataset;
            }
            set
            {
                _ParametrDataset = value;
            }
        }

        /// <summary>
        /// Must be 1 or 2 before the form loads, since every handler and the row choice in
        /// ReadParametrDataset branch on it.
        /// </summary>
        public int TypCallFrom
        {
            get
            {
                return _TypCallFrom;
            }
            set
            {
                _TypCallFrom = value;
            }
        }

        public int IDLotoForVysklad
        {
            get
            {
                return _IDLotoForVysklad;
            }
            set
            {
                _IDLotoForVysklad = value;
            }
        }
        private System.Globalization.CultureInfo m_cultureInfo;
        public System.Globalization.CultureInfo CultureInfo
        {
            set { m_cultureInfo = value; }
            get { return m_cultureInfo; }
        }
        private void RegisterEventScanner()
        {
            // Subscribed in Load and removed in the Closed handler so scans reach this form only
            // while it is open.
            _scanner.Done += new Scanner.InterfaceDevice.ActionReadScannerCodeHandler(_scanner_Done);
        }
        private void UnRegisterEventScanner()
        {
            // A new delegate for the same instance and method compares equal to the one added, so
            // this removes the earlier subscription.
            _scanner.Done -= new Scanner.InterfaceDevice.ActionReadScannerCodeHandler(_scanner_Done);
        }
        /// <summary>
        /// Load order: resize, subscribe to scans, hide the input panel, fill the list, then turn
        /// the scanner on last so no scan can arrive before the list exists.
        /// </summary>
        private void FrmParametrDataSet_Load(object sender, EventArgs e)
        {
            try
            {
                NastavVelikostFormulare();

                RegisterEventScanner();

                klavesnice.Enabled = false;

                if (_ParametrDataset != null)
                    ReadParametrDataset();

                if (!_scanner.IsOpenBar())
                    _scanner.EnableBar();
            }
            catch (System.Exception ex)
            {
                // Any failure shows the exception text, then a connection error, and closes the
                // form before the user can work with it.
                System.Windows.Forms.MessageBox.Show(ex.Message);
                DialogResult dlgRes = MessageBox.Show("Nelze otevřít dialog, protože není signál!!", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
                this.Close();
            }
        }

        private void NastavVelikostFormulare()
        {           
            NERO.WindowsCE.Interop.FullScreen.StartFullScreen(this);
            // After the full-screen call, the height is reduced by 20 pixels while the width is
            // kept.
            this.Size = new System.Drawing.Size(this.Size.Width, this.Size.Height - 20);
        }

        /// <summary>
        /// Runs for every scanned code: the code is shown in the text box and sent together with
        /// the currently selected parameter ID, and a success reloads the list from the returned
        /// set.
        /// </summary>
        private void _scanner_Done(object sender, Scanner.InterfaceDevice.ActionReadScannerCodeEventArgs e)
        {
            try
            {
                // The scanner stays off while the web service call runs, so a second scan cannot
                // start a call before this one ends; the finally block turns it back on on every
                // path.
                _scanner.DisableBar();

                txtCarKod.Text = e.ScannerCode;

                string sOut1 = string.Empty;
                string sOut2 = string.Empty;
                Int32? nOut1 = 0;
                string sOut3 = string.Empty;
                string sOut4 = string.Empty;
                Double? dOut1 = 0;
                Int32? nOut3 = 0;
                Int32? nOut4 = 0;

                // Operation code 1 or 11 with 1 as the next argument marks a scanned entry;
                // txtCarKod_KeyPress sends the same codes with 2 for typed entries.
                if (this.TypCallFrom == 1)
                {
                    _ParametrDataset = eanKusWS.WebServicesEAN.BHT_Kont_Param_EAN_V2(nIDUser, nIDBht, nIDTask, e.ScannerCode, _IDCisParametru, 
                        string.Empty, string.Empty, _IDCteckaPrijemKont, 1, 1, 0,
                        ref sOut1, ref sOut2, ref nOut1, ref sOut3, ref sOut4, ref dOut1, ref nOut3, ref nOut4);

                    // A zero status in nOut4 means success, so the returned set is shown and the
                    // next unfilled row gets selected.
                    if (nOut4 == 0)
                        ReadParametrDataset();
                    else
                    {
                        // On failure the list keeps its rows and the code stays selected in the
                        // text box, so the user can rescan or retype over it.
                        _scanner.ErrorBeep();
                        MessageBox.Show(m_cisChyba.GetErrText(Convert.ToInt32(nOut4)));
                        txtCarKod.Focus();
                        txtCarKod.SelectAll();
                    }
                }
                else if (this.TypCallFrom == 2)
                {
                    _ParametrDataset = eanKusWS.WebServicesEAN.BHT_Kont_Param_EAN_V2(nIDUser, nIDBht, nIDTask, e.ScannerCode, _IDCisParametru,
                        string.Empty, string.Empty, _IDCteckaPrijemKont, 11, 1, 0,
                        ref sOut1, ref sOut2, ref nOut1, ref sOut3, ref sOut4, ref dOut1, ref nOut3, ref nOut4);

                    if (nOut4 == 0)
                        ReadParametrDataset();
                    else
                    {
                        _scanner.ErrorBeep();
                        MessageBox.Show(m_cisChyba.GetErrText(Convert.ToInt32(nOut4)));
                        txtCarKod.Focus();
                        txtCarKod.SelectAll();
                    }
                }

            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
                MessageBox.Show("Není signál. Nelze zpracovat naskenovaný kód.", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            }
            finally
            {
                _scanner.EnableBar();
            }
        }

        /// <summary>
        /// Asks for confirmation, then sends operation code 3 or 13 with no code or parameter ID;
        /// only a zero status closes the form with Cancel.
        /// </summary>
        private void btnKonec_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.TypCallFrom == 1)
                {
                    MessageBoxButtons btnM = System.Windows.Forms.MessageBoxButtons.YesNo;

                    string sOut1 = string.Empty;
                    string sOut2 = string.Empty;
                    Int32? nOut1 = 0;
                    string sOut3 = string.Empty;
                    string sOut4 = string.Empty;
                    Double? dOut1 = 0;
                    Int32? nOut3 = 0;
                    Int32? nOut4 = 0;

                    if (MessageBox.Show("Opravdu ukončit zpracovávání daného zboží?", "Ukončit", btnM,
                    MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                    {
                        eanKusWS.WebServicesEAN.BHT_Kont_Param_EAN_V2(nIDUser, nIDBht, nIDTask, string.Empty, 0, string.Empty, string.Empty, _IDCteckaPrijemKont, 3,
                        0, 0,
                        ref sOut1, ref sOut2, ref nOut1, ref sOut3, ref sOut4, ref dOut1, ref nOut3, ref nOut4);

                        // Setting DialogResult on a modally shown form closes it; on failure the
                        // form stays open with the error shown.
                        if (nOut4 == 0)
                            this.DialogResult = DialogResult.Cancel;
                        else
                        {
                            _scanner.ErrorBeep();
                            MessageBox.Show(m_cisChyba.GetErrText(Convert.ToInt32(nOut4)));
                            txtCarKod.Focus();
                        }
                    }
                }
                else if (this.TypCallFrom == 2)
                {
                    MessageBoxButtons btnM = System.Windows.Forms.MessageBoxButtons.YesNo;

                    string sOut1 = string.Empty;
                    string sOut2 = string.Empty;
                    Int32? nOut1 = 0;
                    string sOut3 = string.Empty;
                    string sOut4 = string.Empty;
                    Double? dOut1 = 0;
                    Int32? nOut3 = 0;
                    Int32? nOut4 = 0;

                    if (MessageBox.Show("Opravdu ukončit zpracovávání daného zboží?", "Ukončit", btnM,
                   MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                    {
                        eanKusWS.WebServicesEAN.BHT_Kont_Param_EAN_V2(nIDUser, nIDBht, nIDTask, string.Empty, 0, string.Empty, string.Empty, _IDCteckaPrijemKont, 13,
                        0, 0,
                        ref sOut1, ref sOut2, ref nOut1, ref sOut3, ref sOut4, ref dOut1, ref nOut3, ref nOut4);

                        if (nOut4 == 0)
                            this.DialogResult = DialogResult.Cancel;
                        else
                        {
                            _scanner.ErrorBeep();
                            MessageBox.Show(m_cisChyba.GetErrText(Convert.ToInt32(nOut4)));
                            txtCarKod.Focus();
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Network or service exceptions leave the form open, so the user can try to end
                // again.
                System.Windows.Forms.MessageBox.Show(ex.Message);
                MessageBox.Show("Není signál. Nelze zpracovat naskenovaný kód.", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            }
        }

        /// <summary>
        /// Rebuilds the list from the first table of _ParametrDataset and selects a row, which
        /// through SelectedIndexChanged also loads that row's IDs and value into the fields;
        /// returns false after showing an error if reading fails.
        /// </summary>
        private bool ReadParametrDataset()
        {
            try
            {
                listParametry.Items.Clear();
                // Index of the first row that still needs a value, or -1 if every row is filled.
                int nIndexVyplneny = -1;
                // Counts rows already added, so it equals the list index of the row being read.
                int nareadRow = 0;
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                if (_ParametrDataset.Tables.Count > 0)
                {
                    DataTable dtParametrs = _ParametrDataset.Tables[0];
                    foreach (DataRow dataRow in dtParametrs.Rows)
                    {
                        int nPocPolozek = dataRow.ItemArray.Length;
                        System.Windows.Forms.ListViewItem newLisview = new System.Windows.Forms.ListViewItem();

                        // Column 0 becomes the item text and each later column a subitem, so
                        // SubItems[j] holds dataRow[j]; SelectedIndexChanged relies on this,
                        // reading the IDs from SubItems 0 and 3.
                        for (int j = 0; j < nPocPolozek; j++)
                        {
                            object objItem = dataRow[j];

                            if (j == 0)
                                newLisview.Text = objItem.ToString();
                            else
                            {
                                System.Windows.Forms.ListViewItem.ListViewSubItem sub = new System.Windows.Forms.ListViewItem.ListViewSubItem();
                                sub.Text = objItem.ToString();
                                if (this.TypCallFrom == 1)
                                {
                                    // When TypCallFrom is 1, a row needs a value when its third
                                    // column is empty; for example, if values are "A", "", "" then
                                    // row 1 is picked.
                                    if (j == 2 && string.IsNullOrEmpty(sub.Text) && nIndexVyplneny == -1)
                                        nIndexVyplneny = nareadRow;
                                }
                                else if (this.TypCallFrom == 2)
                                {
                                    // When TypCallFrom is 2, a row needs a value when its fifth
                                    // column is anything but the exact text "OK".
                                    if (j == 4 && sub.Text != "OK" && nIndexVyplneny == -1)
                                        nIndexVyplneny = nareadRow;
                                }
                                newLisview.SubItems.Add(sub);
                            }
                        }
                        listParametry.Items.Add(newLisview);
                        nareadRow++;
                    }

                    if (listParametry.Items.Count > 0)
                    {
                        // The list gets focus first, so the selected row is highlighted and the
                        // text box focus set by SelectedIndexChanged follows after it.
                        listParametry.Focus();

                        // The first row still needing a value wins, so after each successful entry
                        // the selection moves on to the next open parameter.
                        if (nIndexVyplneny < listParametry.Items.Count && nIndexVyplneny != -1)
                        {
                            listParametry.Items[nIndexVyplneny].Selected = true;
                            listParametry.Items[nIndexVyplneny].Focused = true;
                        }
                        else
                        {
                            // With every row filled, the previously selected row is kept, or the
                            // first row if none was selected yet.
                            if(_IndexList == -1)
                                _IndexList = 0;

                            if (listParametry.Items.Count > 0)
                            {
                                listParametry.Items[_IndexList].Selected = true;
                                listParametry.Items[_IndexList].Focused = true;
                            }
                        }
                    }
                }
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                return true;
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Chybný parametr. " + ex.Message, "!!! Chyba !!!");
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                return false;
            }
        }

        /// <summary>
        /// Copies the first selected row into the fields used by the next scan or Enter, shows its
        /// current value for editing and names the parameter in the label; a change that leaves
        /// nothing selected keeps the previous values.
        /// </summary>
        private void listParametry_SelectedIndexChanged(object sender, EventArgs e)
        {
            foreach (object indx in listParametry.SelectedIndices)
            {
                _IndexList = (int)indx;
                _IDCteckaParametru = Convert.ToInt32(listParametry.Items[_IndexList].SubItems[0].Text);
                _NazevParametr = Convert.ToString(listParametry.Items[_IndexList].SubItems[1].Text);
                _HodnotaParametru = Convert.ToString(listParametry.Items[_IndexList].SubItems[2].Text);
                // An empty value clears the text box, so a previous row's entry is not sent for
                // this parameter.
                txtCarKod.Text = !string.IsNullOrEmpty(_HodnotaParametru) ? _HodnotaParametru : string.Empty;
                _IDCisParametru = Convert.ToInt32(listParametry.Items[_IndexList].SubItems[3].Text);
                lblParametr.Text = "Naskenujte parametr(" + _NazevParametr + ")";
                txtCarKod.Focus();

                // Single selection is assumed; only the first selected index is used.
                break;
            }
        }

        /// <summary>
        /// Enter with a non-empty text box sends the typed text like a scan, but with 2 instead of
        /// 1 as the sixth argument; other keys are passed on untouched.
        /// </summary>
        private void txtCarKod_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                // An empty box is ignored, so pressing Enter without text sends nothing.
                if (e.KeyChar == '\r' && !string.IsNullOrEmpty(((TextBox)sender).Text))
                {
                    _scanner.DisableBar();

                    string sOut1 = string.Empty;
                    string sOut2 = string.Empty;
                    Int32? nOut1 = 0;
                    string sOut3 = string.Empty;
                    string sOut4 = string.Empty;
                    Double? dOut1 = 0;
                    Int32? nOut3 = 0;
                    Int32? nOut4 = 0;

                    if (this.TypCallFrom == 1)
                    {
                        _ParametrDataset = eanKusWS.WebServicesEAN.BHT_Kont_Param_EAN_V2(nIDUser, nIDBht, nIDTask, ((TextBox)sender).Text, _IDCisParametru, string.Empty, string.Empty, 
                            _IDCteckaPrijemKont,
                        1, 2, 0, ref sOut1, ref sOut2, ref nOut1, ref sOut3, ref sOut4, ref dOut1, ref nOut3, ref nOut4);

                        if (nOut4 == 0)
                            ReadParametrDataset();
                        else
                        {
                            _scanner.ErrorBeep();
                            MessageBox.Show(m_cisChyba.GetErrText(Convert.ToInt32(nOut4)));
                            txtCarKod.Focus();
                        }
                    }
                    else if (this.TypCallFrom == 2)
                    {
                        _ParametrDataset = eanKusWS.WebServicesEAN.BHT_Kont_Param_EAN_V2(nIDUser, nIDBht, nIDTask, ((TextBox)sender).Text, _IDCisParametru, string.Empty, string.Empty, 
                            _IDCteckaPrijemKont,
                        11, 2, 0, ref sOut1, ref sOut2, ref nOut1, ref sOut3, ref sOut4, ref dOut1, ref nOut3, ref nOut4);

                        if (nOut4 == 0)
                            ReadParametrDataset();
                        else
                        {
                            _scanner.ErrorBeep();
                            MessageBox.Show(m_cisChyba.GetErrText(Convert.ToInt32(nOut4)));
                            txtCarKod.Focus();
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
                MessageBox.Show("Není signál. Nelze zpracovat naskenovaný kód.", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            }
            finally
            {
                // This finally block runs for every key press, not only for Enter, so each key
                // press reaches EnableBar.
                _scanner.EnableBar();
            }
        }

        /// <summary>
        /// Sends operation code 2 or 12 to finish the entry, with no code or parameter ID; only a
        /// zero status closes the form with OK, otherwise it stays open with the error shown.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.TypCallFrom == 1)
                {
                    string sOut1 = string.Empty;
                    string sOut2 = string.Empty;
                    Int32? nOut1 = 0;
                    string sOut3 = string.Empty;
                    string sOut4 = string.Empty;
                    Double? dOut1 = 0;
                    Int32? nOut3 = 0;
                    Int32? nOut4 = 0;

                    eanKusWS.WebServicesEAN.BHT_Kont_Param_EAN_V2(nIDUser, nIDBht, nIDTask, string.Empty, 0, string.Empty, string.Empty, _IDCteckaPrijemKont, 
                        2, 0, 0,
                        ref sOut1, ref sOut2, ref nOut1, ref sOut3, ref sOut4, ref dOut1, ref nOut3, ref nOut4);

                    if (nOut4 == 0)
                        this.DialogResult = DialogResult.OK;
                    else
                    {
                        _scanner.ErrorBeep();
                        MessageBox.Show(m_cisChyba.GetErrText(Convert.ToInt32(nOut4)));
                        txtCarKod.Focus();
                    }
                }
                else if (this.TypCallFrom == 2)
                {
                    string sOut1 = string.Empty;
                    string sOut2 = string.Empty;
                    Int32? nOut1 = 0;
                    string sOut3 = string.Empty;
                    string sOut4 = string.Empty;
                    Double? dOut1 = 0;
                    Int32? nOut3 = 0;
                    Int32? nOut4 = 0;

                    eanKusWS.WebServicesEAN.BHT_Kont_Param_EAN_V2(nIDUser, nIDBht, nIDTask, string.Empty, 0, string.Empty, string.Empty, _IDCteckaPrijemKont, 
                        12, 0, 0,
                        ref sOut1, ref sOut2, ref nOut1, ref sOut3, ref sOut4, ref dOut1, ref nOut3, ref nOut4);

                    if (nOut4 == 0)
                        this.DialogResult = DialogResult.OK;
                    else
                    {
                        _scanner.ErrorBeep();
                        MessageBox.Show(m_cisChyba.GetErrText(Convert.ToInt32(nOut4)));
                        txtCarKod.Focus();
                    }
                }
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
                MessageBox.Show("Není signál. Nelze zpracovat naskenovaný kód.", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            }
        }

        /// <summary>
        /// Runs after any close, whether through OK, Konec or the Load failure, and undoes the
        /// setup from Load: hides and disposes the input panel, turns the scanner off if it is on
        /// and removes the scan handler.
        /// </summary>
        private void FrmParametrDataSet_Big_Closed(object sender, EventArgs e)
        {
            klavesnice.Enabled = false;
            klavesnice.Dispose();

            if (_scanner.IsOpenBar())
                _scanner.DisableBar();

            UnRegisterEventScanner();
        }

        /// <summary>
        /// Shows or hides the on-screen input panel and returns focus to the text box so typed keys
        /// go to it and Enter sends them.
        /// </summary>
        private void btnKeyboard_Click(object sender, EventArgs e)
        {
            klavesnice.Enabled = !klavesnice.Enabled;
            txtCarKod.Focus();
        }
    }
}
