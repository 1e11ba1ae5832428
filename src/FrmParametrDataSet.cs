/*
 * Shows a list of parameters taken from a DataSet, lets the operator pick one and scan or type its
 * value, and sends each value to BHT_Kont_Param_EAN_V2 on the EAN web service. A successful call
 * returns a new DataSet, and the list is rebuilt from it. TypCallFrom (1 or 2) picks which integer
 * codes go to the service and which column marks a row as still open. The caller sets the ID
 * properties, TypCallFrom and optionally ParametrDataset before showing the form. Load hooks the
 * scanner's Done event and enables the bar, and Closed undoes both. OK and Konec make a final
 * service call and close the dialog only when the returned error code is zero.
 */
using System;
using System.Windows.Forms;
using System.Globalization;
using System.Data;

using CallWebServicesProject;
using DevTerminal.Library;
using Scanner.InterfaceDevice;

namespace TalteFen
{
    public class FrmParametrDataSet : Form
    {
        private int m_nIDUser;
        private int m_nIDBht;
        private int m_nIDTask = 0;

        private int m_nTyp;

        /// <summary>
        /// Only the values 1 and 2 have branches. With any other value, scan, Enter, OK and Konec
        /// send nothing, and the list selection falls back to _IndexList.
        /// </summary>
        private int _TypCallFrom;

        private int _IDCteckaPrijemKont;
        /// <summary>
        /// Filled by the caller through ParametrDataset, then replaced by the return value of every
        /// scan or Enter call. Only its first table is read.
        /// </summary>
        private System.Data.DataSet _ParametrDataset;

        private int _IDLotoForVysklad;

        private string _NazevParametr;
        private int _IDCteckaParametru;
        private string _HodnotaParametru;
        /// <summary>
        /// Comes from the fourth list column of the selected row and is sent along with each
        /// scanned or typed value. It stays 0 until a row has been selected.
        /// </summary>
        private int _IDCisParametru;
        /// <summary>
        /// Holds the last selected row index; -1 means none yet. ReadParametrDataset uses it to
        /// reselect a row after a reload when no open row is found.
        /// </summary>
        private int _IndexList = -1;

        /// <summary>
        /// Turns a nonzero nErrValue from the service into the text shown to the operator.
        /// </summary>
        private CisChyba m_cisChyba = new CisChyba();

        private EANKusWebService eanKusWS;
        private TerminalWebService terminalWS;

        /// <summary>
        /// Supplied by the caller. Its Done event is handled only between Load and Closed, and the
        /// bar is disabled around each service call so a second scan cannot arrive mid-request.
        /// </summary>
        private IScanner _scanner;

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

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Only stores the dependencies. The scanner hookup and the first list fill wait for Load,
        /// so properties set after construction but before showing still take effect.
        /// </summary>
        public FrmParametrDataSet(IScanner scanner, EANKusWebService eanKusWebService, TerminalWebService terminalWebService)
        {
            InitializeComponent();

            _scanner = scanner;

            eanKusWS = eanKusWebService;
            terminalWS = terminalWebService;
        }

        public int nIDUser
        {
            set
            {
                m_nIDUser = value;
            }
            get
            {
                return m_nIDUser;
            }
        }

        public int nIDBht
        {
            set
            {
                m_nIDBht = value;
            }
            get
            {
                return m_nIDBht;
            }
        }

        public int nIDTask
        {
            set
            {
                m_nIDTask = value;
            }
            get
            {
                return m_nIDTask;
            }
        }

        public int nTyp
        {
            set
            {
                m_nTyp = value;
            }
            get
            {
                return m_nTyp;
            }
        }

        public int IDCteckaPrijemKont
        {
            set
            {
                _IDCteckaPrijemKont = value;
            }
            get
            {
                return _IDCteckaPrijemKont;
            }
        }

        /// <summary>
        /// Read after the dialog closes, it returns the last DataSet received from a scan or Enter
        /// call. The OK and Konec calls do not replace it.
        /// </summary>
        public DataSet ParametrDataset
        {
            set
            {
                _ParametrDataset = value;
            }
            get
            {
                return _ParametrDataset;
            }
        }

        public int TypCallFrom
        {
            set
            {
                _TypCallFrom = value;
            }

            get
            {
                return _TypCallFrom;
            }
        }

        public int IDLotoForVysklad
        {
            set
            {
                _IDLotoForVysklad = value;
            }

            get
            {
                return _IDLotoForVysklad;
            }
        }

        public CultureInfo CultureInfo { get; set; }

        /// <summary>
        /// Called once from Load. A second call would add the handler twice, and each scan would
        /// then hit the service twice.
        /// </summary>
        private void RegisterEventScanner()
        {
            _scanner.Done += new ActionReadScannerCodeHandler(_scanner_Done);
        }

        /// <summary>
        /// Removal works with a new delegate because delegates compare equal when target and method
        /// match.
        /// </summary>
        private void UnRegisterEventScanner()
        {
            _scanner.Done -= new ActionReadScannerCodeHandler(_scanner_Done);
        }

        /// <summary>
        /// Naètení formuláøe pøi zaèátku
        /// </summary>
        private void FrmParametrDataSet_Load(object sender, System.EventArgs e)
        {
            // Order matters: the handler is attached and the list filled before the bar is
            // enabled, so no scan is read before the form is ready. The list is only filled when
            // the caller supplied a DataSet.
            try
            {
                NastavVelikostFormulare();

                RegisterEventScanner();
                // Starts with the soft keyboard hidden; btnKeyboard toggles it.
                klavesnice.Enabled = false;

                if (_ParametrDataset != null)
                    ReadParametrDataset();

                // Enables the bar only if it is not already open, so it is not opened twice.
                if (!_scanner.IsOpenBar())
                    _scanner.EnableBar();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);

                System.Windows.Forms.MessageBoxButtons MsgBoxButton;
                MsgBoxButton = System.Windows.Forms.MessageBoxButtons.OK;
                DialogResult DosResult;
                DosResult = MessageBox.Show("Nelze otevřít dialog, protože není signál!!",
                                            "CHYBA SPOJENÍ",
                                            MsgBoxButton,
                                            MessageBoxIcon.Exclamation,
                                            MessageBoxDefaultButton.Button2);

                // Closing here still raises Closed, which disables the bar and detaches the
                // handler even if Load failed partway.
                Close();
            }
        }

        private void NastavVelikostFormulare()
        {
            // After switching to full screen, the height is cut by 20 pixels; for example, a
            // 320-pixel-tall form becomes 300.
            NERO.WindowsCE.Interop.FullScreen.StartFullScreen(this);
            System.Drawing.Size windowsSize = new System.Drawing.Size(this.Size.Width, this.Size.Height - 20);
            this.Size = windowsSize;
        }

        private void FrmParametrDataSet_Closed(object sender, System.EventArgs e)
        {
            // The input panel is disposed here, because Dispose(bool) below only disposes the
            // components container.
            klavesnice.Enabled = false;
            klavesnice.Dispose();

            if (_scanner.IsOpenBar())
                _scanner.DisableBar();

            UnRegisterEventScanner();
        }

        /// <summary>
        /// Puts the scanned code into the textbox and sends it with the selected parameter's
        /// _IDCisParametru. The finally block re-enables the bar on success, on service error and
        /// on exception.
        /// </summary>
        private void _scanner_Done(object sender, ActionReadScannerCodeEventArgs e)
        {
            try
            {
                _scanner.DisableBar();

                txtCarKod.Text = e.ScannerCode;

                if (TypCallFrom == 1)
                {
                    string mess = String.Empty;
                    string MNazevSkladu = String.Empty;
                    int? MIDLok = 0;
                    string NazevZbozi = String.Empty;
                    string MJEmne = String.Empty;
                    double? ObjMnoz = 0;
                    int? NCisObj = 0;
                    int? nErrValue = 0;
     
                    // The returned DataSet is assigned before nErrValue is checked, and the list
                    // is only rebuilt when the code is zero. The other ref outputs are not used.
                    _ParametrDataset = eanKusWS.WebServicesEAN.BHT_Kont_Param_EAN_V2(m_nIDUser, m_nIDBht, m_nIDTask, e.ScannerCode,
                                                                                     _IDCisParametru, String.Empty, String.Empty,
                                                                                     _IDCteckaPrijemKont, 1, 1, 0, ref mess,
                                                                                     ref MNazevSkladu, ref MIDLok, ref NazevZbozi,
                                                                                     ref MJEmne, ref ObjMnoz, ref NCisObj, ref nErrValue);

                    // nErrValue is int?, so a null result fails this test. Convert.ToInt32 on a
                    // boxed null then yields 0 for the error-text lookup.
                    if (nErrValue == 0)
                        ReadParametrDataset();
                    else
                    {
                        _scanner.ErrorBeep();
                        MessageBox.Show(m_cisChyba.GetErrText(Convert.ToInt32(nErrValue)));

                        txtCarKod.Focus();
                        // Selecting the rejected text lets the next typed input replace it at
                        // once.
                        txtCarKod.SelectAll();
                    }
                }
                else if (TypCallFrom == 2)
                {
                    string mess = String.Empty;
                    string MNazevSkladu = String.Empty;
                    int? MIDLok = 0;
                    string NazevZbozi = String.Empty;
                    string MJEmne = String.Empty;
                    double? ObjMnoz = 0;
                    int? NCisObj = 0;
                    int? nErrValue = 0;

                    // Same request as the TypCallFrom 1 branch, but with 11 in place of 1 as the
                    // first of the three trailing integer codes.
                    _ParametrDataset = eanKusWS.WebServicesEAN.BHT_Kont_Param_EAN_V2(m_nIDUser, m_nIDBht, m_nIDTask, e.ScannerCode,
                                                                                         _IDCisParametru, string.Empty, string.Empty,
                                                                                             _IDCteckaPrijemKont, 11, 1, 0, ref mess,
                                                                                     ref MNazevSkladu, ref MIDLok, ref NazevZbozi,
                                                                                     ref MJEmne, ref ObjMnoz, ref NCisObj, ref nErrValue);

                    if (nErrValue == 0)
                        ReadParametrDataset();
                    else
                    {
                        _scanner.ErrorBeep();
                        MessageBox.Show(m_cisChyba.GetErrText(Convert.ToInt32(nErrValue)));

                        txtCarKod.Focus();
                        txtCarKod.SelectAll();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as a failed connection, shows its raw message and then a
                // fixed connection-error box. The list keeps its previous rows.
                MessageBox.Show(ex.Message);

                MessageBox.Show("Není signál. Nelze zpracovat naskenovaný kód.",
                                "CHYBA SPOJENÍ",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Exclamation,
                                MessageBoxDefaultButton.Button2);
            }
            finally
            {
                _scanner.EnableBar();
            }
        }

        /// <summary>
        /// Asks for confirmation with No as the default (Button2). On Yes it sends an empty code
        /// and parameter 0, passing 3 (or 13 for TypCallFrom 2). The returned DataSet is discarded.
        /// </summary>
        private void btnKonec_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (TypCallFrom == 1)
                {
                    MessageBoxButtons MsgBoxButton;
                    MsgBoxButton = MessageBoxButtons.YesNo;

                    if (MessageBox.Show("Opravdu ukončit zpracovávání daného zboží?",
                                        "Ukončit",
                                        MsgBoxButton,
                                        MessageBoxIcon.Exclamation,
                                        MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                    {
                        string Mess = String.Empty;
                        string MNazevSkladu = String.Empty;
                        int? MIDLok = 0;
                        string NazevZbozi = String.Empty;
                        string MJEmne = String.Empty;
                        double? ObjMnoz = 0;
                        int? NCisObj = 0;
                        int? nErrValue = 0;

                        eanKusWS.WebServicesEAN.BHT_Kont_Param_EAN_V2(m_nIDUser, m_nIDBht, m_nIDTask, String.Empty, 0,
                                                                      String.Empty, String.Empty, _IDCteckaPrijemKont, 3, 0, 0, ref Mess,
                                                                      ref MNazevSkladu, ref MIDLok, ref NazevZbozi, ref MJEmne,
                                                                      ref ObjMnoz, ref NCisObj, ref nErrValue);

                        // Setting DialogResult closes the modal form. On a nonzero code the form
                        // stays open for another try.
                        if (nErrValue == 0)
                            DialogResult = DialogResult.Cancel;
                        else
                        {
                            _scanner.ErrorBeep();
                            MessageBox.Show(m_cisChyba.GetErrText(Convert.ToInt32(nErrValue)));

                            txtCarKod.Focus();
                        }
                    }
                }
                else if (TypCallFrom == 2)
                {
                    MessageBoxButtons MsgBoxButton;
                    MsgBoxButton = MessageBoxButtons.YesNo;

                    if (MessageBox.Show("Opravdu ukončit zpracovávání daného zboží?",
                                        "Ukončit",
                                        MsgBoxButton,
                                        MessageBoxIcon.Exclamation,
                                        MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                    {
                        string Mess = String.Empty;
                        string MNazevSkladu = String.Empty;
                        int? MIDLok = 0;
                        string NazevZbozi = String.Empty;
                        string MJEmne = String.Empty;
                        double? ObjMnoz = 0;
                        int? NCisObj = 0;
                        int? nErrValue = 0;

                        eanKusWS.WebServicesEAN.BHT_Kont_Param_EAN_V2(m_nIDUser, m_nIDBht, m_nIDTask, String.Empty, 0, String.Empty, String.Empty,
                                                                      _IDCteckaPrijemKont, 13, 0, 0, ref Mess, ref MNazevSkladu, ref MIDLok, ref NazevZbozi,
                                                                      ref MJEmne, ref ObjMnoz, ref NCisObj, ref nErrValue);

                        if (nErrValue == 0)
                            DialogResult = DialogResult.Cancel;
                        else
                        {
                            _scanner.ErrorBeep();
                            MessageBox.Show(m_cisChyba.GetErrText(Convert.ToInt32(nErrValue)));

                            txtCarKod.Focus();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);

                MessageBox.Show("Není signál. Nelze zpracovat naskenovaný kód.",
                                "CHYBA SPOJENÍ", MessageBoxButtons.OK,
                                MessageBoxIcon.Exclamation,
                                MessageBoxDefaultButton.Button2);
            }
        }

        /// <summary>
        /// Aktivye metodu, ktorá prejde DataSet s názvami parametrov a ich hodnotami, ktoré prídu s Dataset-om a
        /// zobrazy to na liste Items/SubItems
        /// </summary>
        private bool ReadParametrDataset()
        {
            // Builds one ListViewItem per row of the first table: column 0 becomes the item text
            // and each later column a subitem, in the same order as the list headers. It then
            // selects the first row still needing a value, or else the last selected row. It
            // returns false only after showing an exception message.
            try
            {
                // Clearing first keeps rows from earlier calls out of the rebuilt list.
                listParametry.Items.Clear();
                int balicekIdx = -1;
                int idx = 0;
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                // A DataSet with no tables leaves the list empty and only resets the cursor.
                if (_ParametrDataset.Tables.Count > 0)
                {
                    DataTable tabDataTable = _ParametrDataset.Tables[0];
                    foreach (DataRow dr in tabDataTable.Rows)
                    {
                        int countOfItems = dr.ItemArray.Length;
                        ListViewItem lstItem = new ListViewItem();

                        for (int j = 0; j < countOfItems; j++)
                        {
                            // A DBNull cell turns into an empty string through ToString, so it
                            // counts as a missing value in the checks below.
                            object obj = dr[j];

                            if (j == 0)
                                lstItem.Text = obj.ToString();
                            else
                            {
                                ListViewItem.ListViewSubItem lstSubItem = new ListViewItem.ListViewSubItem();
                                lstSubItem.Text = obj.ToString();

                                if (TypCallFrom == 1)
                                {
                                    // Example: if column 2 holds "A", "", "" across three rows,
                                    // balicekIdx becomes 1, the first empty row.
                                    if (j == 2)      // Hodnota naskenuju
                                    {
                                        if (string.IsNullOrEmpty(lstSubItem.Text))
                                        {
                                            if (balicekIdx == -1)
                                                balicekIdx = idx;
                                        }
                                    }
                                }
                                else if (TypCallFrom == 2)
                                {
                                    if (j == 4)
                                    {
                                        // The comparison is exact and case-sensitive, so any text
                                        // other than "OK", even "ok" or empty, marks the row as
                                        // open.
                                        if (lstSubItem.Text != "OK")
                                        {
                                            if (balicekIdx == -1)
                                                balicekIdx = idx;
                                        }
                                    }
                                }

                                lstItem.SubItems.Add(lstSubItem);
                            }
                        }

                        listParametry.Items.Add(lstItem);

                        // idx tracks the index of the item just added, so balicekIdx lines up with
                        // listParametry.Items.
                        idx += 1;
                    }

                    if (listParametry.Items.Count > 0)
                    {
                        listParametry.Focus();

                        // Setting Selected raises SelectedIndexChanged, which loads that row's
                        // values into the fields, label and textbox.
                        if (balicekIdx < listParametry.Items.Count && balicekIdx != -1)
                        {
                            listParametry.Items[balicekIdx].Selected = true;
                            listParametry.Items[balicekIdx].Focused = true;
                        }
                        else
                        {
                            // With no open row, the last selected index is reused, and 0 is used
                            // when nothing was ever selected.
                            if (_IndexList == -1)
                                _IndexList = 0;

                            if (listParametry.Items.Count > 0)
                            {
                                listParametry.Items[_IndexList].Selected = true;
                                listParametry.Items[_IndexList].Focused = true;
                            }
                        }
                    }
                }
                // The cursor is reset on both the success and the exception path.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Chybný parametr. " + ex.Message, "!!! Chyba !!!");

                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

                return false;
            }
        }

        /// <summary>
        /// Metoda vracia z Item-u Id Parametru, ktorý sme vybrali v liste
        /// </summary>		
        private void listParametry_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Only the first selected index is used (see break). When the selection is cleared,
            // the loop body does not run and the fields keep their previous values.
            foreach (int indice in listParametry.SelectedIndices)
            {
                _IndexList = indice;

                // SubItems[0] is the item's own text, column 0. Columns 0 and 3 must hold numeric
                // text for these conversions to work.
                _IDCteckaParametru = Convert.ToInt32(listParametry.Items[_IndexList].SubItems[0].Text);
                _NazevParametr = Convert.ToString(listParametry.Items[_IndexList].SubItems[1].Text);
                _HodnotaParametru = Convert.ToString(listParametry.Items[_IndexList].SubItems[2].Text);
                // Copies the current value into the textbox, with null shown as empty, so Enter
                // can resend or edit it.
                txtCarKod.Text = !string.IsNullOrEmpty(_HodnotaParametru) ? _HodnotaParametru : string.Empty;
                _IDCisParametru = Convert.ToInt32(listParametry.Items[_IndexList].SubItems[3].Text);

                // The prompt names the selected parameter, so the operator knows what the next
                // scan is for.
                lblParametr.Text = "Naskenujte parametr(" + _NazevParametr + ")";
                txtCarKod.Focus();

                break;
            }
        }

        /// <summary>
        /// Runs on every key press but only acts on Enter (char 13) with non-empty text. It sends
        /// the typed text with _IDCisParametru, like a scan. The finally block calls EnableBar
        /// after each key press, not only after Enter.
        /// </summary>
        private void txtCarKod_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                if ((e.KeyChar == 13) && (((TextBox)sender).Text != ""))
                {
                    _scanner.DisableBar();

                    if (TypCallFrom == 1)
                    {
                        string Mess = String.Empty;
                        string MNazevSkladu = String.Empty;
                        int? MIDLok = 0;
                        string NazevZbozi = String.Empty;
                        string MJEmne = String.Empty;
                        double? ObjMnoz = 0;
                        int? NCisObj = 0;
                        int? nErrValue = 0;

                        // Differs from the scan path only in passing 2 instead of 1 as the second
                        // trailing integer code.
                        _ParametrDataset = eanKusWS.WebServicesEAN.BHT_Kont_Param_EAN_V2(m_nIDUser, m_nIDBht, m_nIDTask, ((TextBox)sender).Text, _IDCisParametru,
                                                                                         String.Empty, String.Empty, _IDCteckaPrijemKont, 1, 2, 0, ref Mess,
                                                                                         ref MNazevSkladu, ref MIDLok, ref NazevZbozi, ref MJEmne, ref ObjMnoz,
                                                                                         ref NCisObj, ref nErrValue);

                        if (nErrValue == 0)
                            ReadParametrDataset();
                        else
                        {
                            _scanner.ErrorBeep();
                            MessageBox.Show(m_cisChyba.GetErrText(Convert.ToInt32(nErrValue)));

                            // Unlike the scan path, the text is not selected, so the operator can
                            // edit the rejected value.
                            txtCarKod.Focus();
                        }
                    }
                    else if (TypCallFrom == 2)
                    {
                        string Mess = String.Empty;
                        string MNazevSkladu = String.Empty;
                        int? MIDLok = 0;
                        string NazevZbozi = String.Empty;
                        string MJEmne = String.Empty;
                        double? ObjMnoz = 0;
                        int? NCisObj = 0;
                        int? nErrValue = 0;

                        _ParametrDataset = eanKusWS.WebServicesEAN.BHT_Kont_Param_EAN_V2(m_nIDUser, m_nIDBht, m_nIDTask, ((TextBox)sender).Text, _IDCisParametru,
                                                                         String.Empty, String.Empty, _IDCteckaPrijemKont, 11, 2, 0, ref Mess,
                                                                                         ref MNazevSkladu, ref MIDLok, ref NazevZbozi, ref MJEmne, ref ObjMnoz,
                                                                                         ref NCisObj, ref nErrValue);

                        if (nErrValue == 0)
                            ReadParametrDataset();
                        else
                        {
                            _scanner.ErrorBeep();
                            MessageBox.Show(m_cisChyba.GetErrText(Convert.ToInt32(nErrValue)));

                            txtCarKod.Focus();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                MessageBox.Show("Není signál. Nelze zpracovat naskenovaný kód.", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            }
            finally
            {
                _scanner.EnableBar();
            }
        }

        /// <summary>
        /// Metoda na ukonèení form.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // No confirmation is asked. It sends an empty code and parameter 0 with 2 (or 12 for
            // TypCallFrom 2) and closes with DialogResult.OK only on a zero error code.
            try
            {
                if (TypCallFrom == 1)
                {
                    string Mess = String.Empty;
                    string MNazevSkladu = String.Empty;
                    int? MIDLok = 0;
                    string NazevZbozi = String.Empty;
                    string MJEmne = String.Empty;
                    double? ObjMnoz = 0;
                    int? NCisObj = 0;
                    int? nErrValue = 0;

                    eanKusWS.WebServicesEAN.BHT_Kont_Param_EAN_V2(m_nIDUser, m_nIDBht, m_nIDTask, String.Empty, 0,
                                                                  String.Empty, String.Empty, _IDCteckaPrijemKont, 2, 0, 0, ref Mess,
                                                                  ref MNazevSkladu, ref MIDLok, ref NazevZbozi, ref MJEmne,
                                                                  ref ObjMnoz, ref NCisObj, ref nErrValue);

                    if (nErrValue == 0)
                        DialogResult = DialogResult.OK;
                    else
                    {
                        _scanner.ErrorBeep();
                        MessageBox.Show(m_cisChyba.GetErrText(Convert.ToInt32(nErrValue)));

                        txtCarKod.Focus();
                    }
                }
                else if (TypCallFrom == 2)
                {
                    string Mess = String.Empty;
                    string MNazevSkladu = String.Empty;
                    int? MIDLok = 0;
                    string NazevZbozi = String.Empty;
                    string MJEmne = String.Empty;
                    double? ObjMnoz = 0;
                    int? NCisObj = 0;
                    int? nErrValue = 0;

                    eanKusWS.WebServicesEAN.BHT_Kont_Param_EAN_V2(m_nIDUser, m_nIDBht, m_nIDTask, String.Empty, 0, String.Empty, String.Empty,
                                                                  _IDCteckaPrijemKont, 12, 0, 0, ref Mess, ref MNazevSkladu, ref MIDLok, ref NazevZbozi,
                                                                  ref MJEmne, ref ObjMnoz, ref NCisObj, ref nErrValue);

                    if (nErrValue == 0)
                        DialogResult = DialogResult.OK;
                    else
                    {
                        _scanner.ErrorBeep();
                        MessageBox.Show(m_cisChyba.GetErrText(Convert.ToInt32(nErrValue)));

                        txtCarKod.Focus();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);

                MessageBox.Show("Není signál. Nelze zpracovat naskenovaný kód.", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            }
        }

        #region KLAVESNICE
        /// <summary>
        /// Toggles the soft input panel and refocuses the textbox, so keyboard input goes to the
        /// code field.
        /// </summary>
        private void btnKeyboard_Click(object sender, System.EventArgs e)
        {
            klavesnice.Enabled = !klavesnice.Enabled;
            txtCarKod.Focus();
        }
        #endregion

        /// <summary>
        /// Disposes only the designer container. The input panel is disposed in the Closed handler
        /// instead.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Columns 0 and 3 have width 0, which hides the IDs that the selection handler reads from
        /// them. ControlBox is false, so OK and Konec are the only ways to close the form. Load and
        /// Closed are wired to their handlers at the end.
        /// </summary>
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
            this.btnKonec.Location = new System.Drawing.Point(148, 228);
            this.btnKonec.Name = "btnKonec";
            this.btnKonec.Size = new System.Drawing.Size(83, 32);
            this.btnKonec.TabIndex = 0;
            this.btnKonec.Text = "Konec";
            this.btnKonec.Click += new System.EventHandler(this.btnKonec_Click);
            // 
            // lblParametr
            // 
            this.lblParametr.Location = new System.Drawing.Point(3, 126);
            this.lblParametr.Name = "lblParametr";
            this.lblParametr.Size = new System.Drawing.Size(228, 37);
            this.lblParametr.Text = "Naskenujte parametr (Vybraný parametr)";
            // 
            // txtCarKod
            // 
            this.txtCarKod.Location = new System.Drawing.Point(3, 166);
            this.txtCarKod.Name = "txtCarKod";
            this.txtCarKod.Size = new System.Drawing.Size(228, 23);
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
            this.listParametry.FullRowSelect = true;
            this.listParametry.Location = new System.Drawing.Point(3, 3);
            this.listParametry.Name = "listParametry";
            this.listParametry.Size = new System.Drawing.Size(228, 120);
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
            this.Parametr.Width = 70;
            // 
            // Hodnota
            // 
            this.Hodnota.Text = "Hodnota";
            this.Hodnota.Width = 120;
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
            this.btnOK.Location = new System.Drawing.Point(3, 228);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(83, 32);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnKeyboard
            // 
            this.btnKeyboard.Location = new System.Drawing.Point(3, 195);
            this.btnKeyboard.Name = "btnKeyboard";
            this.btnKeyboard.Size = new System.Drawing.Size(38, 27);
            this.btnKeyboard.TabIndex = 7;
            this.btnKeyboard.Text = "K";
            this.btnKeyboard.Click += new System.EventHandler(this.btnKeyboard_Click);
            // 
            // FrmParametrDataSet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(234, 263);
            this.ControlBox = false;
            this.Controls.Add(this.btnKeyboard);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.listParametry);
            this.Controls.Add(this.txtCarKod);
            this.Controls.Add(this.lblParametr);
            this.Controls.Add(this.btnKonec);
            this.Name = "FrmParametrDataSet";
            this.Text = "Sběr parametrů";
            this.Load += new System.EventHandler(this.FrmParametrDataSet_Load);
            this.Closed += new System.EventHandler(this.FrmParametrDataSet_Closed);
            this.ResumeLayout(false);
        }
    }
}
