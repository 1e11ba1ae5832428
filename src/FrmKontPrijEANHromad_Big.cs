/*
 * Drives a handheld receipt-check screen in which each scanned or typed code becomes either a
 * pallet code or a goods code, and every step goes to the BHT_Kont_Prij2_EAN_V2 web method with
 * its own mode number. Scanner reads pass through _scanner_Done into SendKod. Return in txtZbozi
 * goes through txtZbozi_KeyPress, and Return in txtPocetBaleni goes through UlozPoZadaniPoctuKusu;
 * both repeat the same lookup-then-save sequence for typed input. Shared fields carry the flow
 * between calls: m_szPaleta marks whether a pallet is open, m_IDCteckaPrijemKont keeps the record
 * id from a goods lookup for the later save, and _whereFocus tells SetLastFocus where to return
 * after a list dialog. Around each child dialog that receives the scanner, the scanner handler is
 * removed and then added back.
 */
using System;
using System.Windows.Forms;
using DevTerminal.Library;
using System.Drawing;
using System.Data;
using Scanner.InterfaceDevice;
using System.Globalization;
using NERO.WindowsCE.Interop;

namespace TalteFen
{
    public partial class FrmKontPrijEANHromad_Big : Form
    {
        #region Properties

        /// <summary>
        /// Batch text sent with each mode-3 save. It is cleared before each goods lookup in SendKod
        /// and txtZbozi_KeyPress and filled by SberSarze from FrmParametr_Big.
        /// </summary>
        public string m_szSarze;
        /// <summary>
        /// Sent as text (m_nSarze.ToString()) next to m_szSarze in the mode-3 saves. It is reset to
        /// 0 on a pallet scan and in ClearForm, and set by SberSarze.
        /// </summary>
        public int m_nSarze;
        /// <summary>
        /// Current pallet code. An empty value makes the next scan count as a pallet. It is set by
        /// a pallet scan and emptied after a successful mode-3 save or by ClearForm.
        /// </summary>
        public string m_szPaleta;
        /// <summary>
        /// This form only writes this field, copying txtCislo into it when butJiny_Click opens
        /// FormJiny_Big.
        /// </summary>
        public string m_szCislo;
        private string m_szHeslo;   // přihlašovací heslo do BHT
        private string m_szUser;    // jméno operátora
        private int m_nIDUser;      // ID operátora
        /// <summary>
        /// Backing field of nIDBht, passed as the device id in every BHT_Kont_Prij2_EAN_V2 call
        /// made here and to each child form that takes it.
        /// </summary>
        private int m_nIDBht;
        /// <summary>
        /// Task id sent in every web call. The constructor sets it to 0, and the nIDTask property
        /// lets the caller set it before the form is used.
        /// </summary>
        private int m_nIDTask;
        /// <summary>
        /// Backing field of nTyp, only handed on to the serial-number and parameter dialogs.
        /// </summary>
        private int m_nTyp;
        private string m_szSluzba;  // IP adresa pýslušné služby
        /// <summary>
        /// Backing field of szIPAdresa; apart from that property, nothing in this form reads it.
        /// </summary>
        private string m_szIPAdresa;
        /// <summary>
        /// Chooses the branch in SendKod and txtZbozi_KeyPress. Values 0 and 1 each have their own
        /// branch, and any other value makes both methods stop right after parsing the counts. It
        /// stays 0 unless the caller sets it.
        /// </summary>
        public int m_lVratka;
        /// <summary>
        /// Record id returned by a goods lookup in the nIDCteckaPrijemKont out value and sent back
        /// in the confirm retry and the mode-3 save. It becomes 0 on a pallet scan and after a
        /// successful UlozPoZadaniPoctuKusu, which uses nonzero to pick its count checks.
        /// </summary>
        private int m_IDCteckaPrijemKont;
        /// <summary>
        /// DataSet returned by the latest goods lookup. When it holds at least one table,
        /// FrmParametrDataSet_Big is shown with it before the count is entered.
        /// </summary>
        private DataSet _dsParametry;
        /// <summary>
        /// Control that SetLastFocus restores after a list dialog, using the values in the legend
        /// below; it is 0 until the form loads.
        /// </summary>
        private int _whereFocus;
                                            // 1 ... txtPaleta                               
                                            // 2 ... txtZbozi                                                    
                                            // 3 ... txtPocetBali                          
                                            // 4 ... butJiny

        private CisChyba m_cisChyba;

        /// <summary>
        /// Service whose WebServicesEAN.BHT_Kont_Prij2_EAN_V2 does all the server work of this
        /// form. The same instance is passed to the child forms whose constructors take it.
        /// </summary>
        private CallWebServicesProject.EANKusWebService eanKusWS;
        /// <summary>
        /// This form makes no call on it and only forwards it to child forms.
        /// </summary>
        private CallWebServicesProject.TerminalWebService terminalWS;
        /// <summary>
        /// Scanner shared with the child dialogs. Because they get the same object, this form
        /// removes its Done handler while they are open so it does not also act on their scans.
        /// </summary>
        private IScanner _scanner;
        /// <summary>
        /// Backing field of the CultureInfo property. The number parsing in this form uses the
        /// current thread culture, not this value.
        /// </summary>
        private CultureInfo m_cultureInfo;
        /// <summary>
        /// Piece count reported by FrmPrijSerCislo_Big. For serial items, UlozPoZadaniPoctuKusu
        /// requires the typed package count to equal it and sends it as the unit count.
        /// </summary>
        private double m_nPocetScanKusu = 0;
        /// <summary>
        /// Packaging list loaded at form load and bound to cbCisBaleni; its lIDCisBaleni column
        /// supplies SelectedValue.
        /// </summary>
        private DataSet dsBaleni = null;
        /// <summary>
        /// True once SendKod has left a goods code in txtZbozi. txtZbozi_KeyPress takes its
        /// confirm-and-save path only while this is set. It is cleared by a pallet scan in the
        /// m_lVratka 0 branch, by a successful save from txtZbozi_KeyPress and by ClearForm.
        /// </summary>
        private bool _bZboziIsScan = false;
        /// <summary>
        /// Set when a goods lookup returns 400 in nIDZbozi. The serial-number dialog then runs, and
        /// UlozPoZadaniPoctuKusu checks the package count against m_nPocetScanKusu.
        /// </summary>
        private bool _SberSeriovychCisel = false;
        #endregion

        #region Formular

        /// <summary>
        /// The scanner handler is attached here once, before InitializeComponent.
        /// FrmKontPrijEANHromad_Big_Closed balances this subscription, and each temporary removal
        /// further down is followed by a re-add, so one subscription stays active while the form is
        /// open.
        /// </summary>
        public FrmKontPrijEANHromad_Big(IScanner scanner, CallWebServicesProject.EANKusWebService eanKusWebService, CallWebServicesProject.TerminalWebService terminalWebService)
        {
            // m_nIDTask starts at 0; a caller sets the real task through the nIDTask property
            // after construction.
            m_nIDTask = 0;
            m_szPaleta = "";
            m_szSarze = "";
            m_szCislo = "";
            _scanner = scanner;
            RegisterEventScanner();
            eanKusWS = eanKusWebService;
            terminalWS = terminalWebService;
            // Error-text lookup reached both as m_cisChyba and through the read-only cisChyba
            // property; both names point to this one instance.
            m_cisChyba  = new CisChyba();
            InitializeComponent();
        }
        /// <summary>
        /// Překladový objekt
        /// </summary>
        public CultureInfo CultureInfo
        {
            get => m_cultureInfo;
            set => m_cultureInfo = value;
        }

        /// <summary>
        /// Runs for each completed read while the handler is subscribed. The bar is turned off for
        /// the whole SendKod call and back on in finally, so it is re-enabled even when SendKod
        /// returns early or throws. Exceptions, such as a failed web call, end in a message box
        /// instead of leaving the handler.
        /// </summary>
        private void _scanner_Done(object sender, ActionReadScannerCodeEventArgs e)
        {
            _scanner.DisableBar();
            try
            {
                SendKod(e.ScannerCode);
            }
            catch (Exception ex) { MessageBox.Show("Zachycena chyba: " + ex.Message, "!!! tmrRead_Tick !!!"); }
            finally
            {
                _scanner.EnableBar();
            }
        }

        /// <summary>
        /// Processes one code. First both count boxes are parsed: an empty box leaves its value at
        /// 0, and invalid text stops with a message. Then m_lVratka picks one of two near-identical
        /// branches. In each, a code with no open pallet, or one scanned while txtPaleta has focus,
        /// becomes the pallet. Otherwise the filtered code is compared with the goods shown, giving
        /// a save on a match, a wrong-EAN message when other goods are shown, or a new lookup.
        /// </summary>
        private void SendKod(string kod)
        {
            // fMnozstviSN receives the package count from txtPocetBaleni and fPocet the unit count
            // from txtPocetJednotek; each stays 0 when its box is empty.
            double fMnozstviSN = 0;
            double fPocet = 0;

            if (!string.IsNullOrEmpty(txtPocetBaleni.Text))
            {
                try
                {
                    // IsDouble lets through only digits and dots, so '12,5' or '-3' stop here.
                    // Text that IsDouble accepts but double.Parse rejects, such as '1.2.3',
                    // reaches the catch and gets the same message.
                    if (IsDouble(txtPocetBaleni.Text))
                    {
                        fMnozstviSN = double.Parse(txtPocetBaleni.Text, NumberStyles.Any,System.Globalization.CultureInfo.CurrentCulture.NumberFormat);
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
            }

            // Same validation for the unit count, with the same early return on bad input.
            if (!string.IsNullOrEmpty(txtPocetJednotek.Text))
            {
                try
                {
                    if (IsDouble(txtPocetJednotek.Text))
                    {
                        fPocet = double.Parse(txtPocetJednotek.Text, NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture.NumberFormat);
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
            }

            // Branch for m_lVratka 0. The else branch further down repeats most of it for
            // m_lVratka 1.
            if (m_lVratka == 0)
            {
                // These locals receive the ref outputs of BHT_Kont_Prij2_EAN_V2, and each call
                // overwrites them. Throughout, nErrorCode 0 counts as success.
                int nErrorCode = 999;
                string szInfo = "";
                string szText1 = "";
                string szText2 = "";
                string szText3 = "";
                string szText4 = "";
                int nIDZbozi = 0;
                double fMnzBalCislo = 0;
                string szJednAlt = "";
                double fMnozstviCteno = 0;
                int nIDCisBaleni = 0;
                int nIDCteckaPrijemKont = 0;
                int nEan128Controlled = 0;

                // A code counts as a pallet when none is open yet or when the pallet box has
                // focus. Moving focus to txtPaleta and scanning therefore replaces the current
                // pallet, even with an item half entered.
                if (m_szPaleta.Length == 0 || txtPaleta.Focused)
                {
                    // A new pallet drops the record id, batch and scan flag of the previous goods,
                    // so none of them is sent with the next save.
                    _bZboziIsScan = false;
                    m_IDCteckaPrijemKont = 0;
                    m_nSarze = 0;
                    m_szSarze = "";
                    // The pallet is written to the field and the read-only box before the call, so
                    // it stays visible while the reply is shown. On error, ClearForm below empties
                    // both again.
                    m_szPaleta = txtPaleta.Text = kod;
                    // Convert.ToInt32 turns a null SelectedValue into 0, and 0 is sent when the
                    // packaging list never loaded.
                    int CisBaleni = System.Convert.ToInt32(cbCisBaleni.SelectedValue);
                    // Mode 2 with the pallet code and the selected packaging. Only szInfo,
                    // nErrorCode, nEan128Controlled, szText1, szText3, szText4 and fMnzBalCislo
                    // are used from this reply.
                    eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask, "", 0, 0, "", m_szPaleta, "", "", 0, 2, 1, 0, "", CisBaleni, ref szInfo, ref szText1, ref szText2, ref szText3, ref nIDZbozi, ref szText4, ref fMnzBalCislo, ref szJednAlt, ref fMnozstviCteno, ref nEan128Controlled, ref nIDCisBaleni, ref nIDCteckaPrijemKont, ref nErrorCode);
                    lblInfo.Text = szInfo;
                    // All goods fields are cleared whatever the reply, so a new pallet never shows
                    // the previous item.
                    txtZbozi.Text = "";
                    txtCislo.Text = "";
                    txtNazev.Text = "";
                    txtPocetBaleni.Text = "";
                    txtPocetJednotek.Text = "";
                    lblJednBal.Text = "";
                    lblJedn.Text = "";
                    txtPocetBaleni.Enabled = true;
                    // On error the form is reset and focus returns to the pallet box; on success
                    // the cursor moves on to the goods box.
                    if (nErrorCode != 0)
                    {
                        MessageBox.Show(cisChyba.GetErrText(nErrorCode));
                        ClearForm();
                        txtPaleta.Focus();
                        _whereFocus = 1;
                    }
                    else 
                    { 
                        txtZbozi.Focus();
                        _whereFocus = 2;
                    }
                    // zruseni editace txtPocetBaleni
                    if (nEan128Controlled == 50)
                    {
                        txtZbozi.Enabled = false;
                        txtPocetBaleni.Enabled = false;
                        cbCisBaleni.Enabled = true;
                        lblInfo.Text = szInfo;
                        txtCislo.Text = szText1;
                        txtNazev.Text = szText3;
                        txtPocetBaleni.Text = fMnzBalCislo.ToString();
                        lblJednBal.Text = szText4;
                        txtPaleta.Focus();
                        _whereFocus = 1;
                    }
                    else 
                    {
                        // Any other reply re-enables the goods and count boxes that an earlier
                        // reply of 50 may have locked.
                        txtZbozi.Enabled = true;
                        txtPocetBaleni.Enabled = true;
                        cbCisBaleni.Enabled = true;
                    }
                }
                else
                {
                    // Always true here, because the outer test has already ruled out an empty
                    // m_szPaleta.
                    if (m_szPaleta.Length != 0)
                    {
                        // The code is rebuilt one character at a time, keeping only characters
                        // JeCislo accepts. For example, a code with a tab between 'AB' and '12'
                        // becomes 'AB12'.
                        string szNewCarKod = "";
                        string szKontrola = kod;

                        for (int i = 0; i < szKontrola.Length; i++)
                        {
                            if (JeCislo(szKontrola.Substring(i, 1))) szNewCarKod += szKontrola.Substring(i, 1);
                        }
                        // A filtered code equal to the goods already shown counts as confirmation
                        // of that item and leads to the save.
                        if (szNewCarKod == txtZbozi.Text)
                        {
                            int CisBaleni = System.Convert.ToInt32(cbCisBaleni.SelectedValue);
                            // A save needs a nonzero package count; with 0 the cursor goes to
                            // txtPocetBaleni instead. Mode 3 sends both counts, the batch values,
                            // the pallet, txtCislo, the record id from the lookup and the chosen
                            // packaging.
                            if (fMnozstviSN != 0)
                            {
                                eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask, txtZbozi.Text, fPocet, fMnozstviSN,
                                    m_szSarze, txtPaleta.Text, m_nSarze.ToString(), txtCislo.Text, 0, 3, 1, m_IDCteckaPrijemKont, "", CisBaleni, 
                                  ref szInfo, ref szText1,
                                  ref szText2, ref szText3, ref nIDZbozi, ref szText4, ref fMnzBalCislo, ref szJednAlt, ref fMnozstviCteno,
                                  ref nEan128Controlled, ref nIDCisBaleni, ref nIDCteckaPrijemKont, ref nErrorCode);
                                lblInfo.Text = szInfo;
                                // After a successful save the pallet is closed, so the next scan
                                // starts a new pallet.
                                if (nErrorCode == 0)
                                {
                                    m_szPaleta = "";
                                    txtPocetBaleni.Enabled = false;
                                    txtPaleta.Focus();
                                    _whereFocus = 1;
                                }
                            }
                            else
                            {
                                txtPocetBaleni.Focus();
                                txtPocetBaleni.SelectAll();
                                _whereFocus = 2;
                            }
                            // The packaging choice is re-enabled after each confirmation, undoing
                            // any lock set by a lookup reply.
                            cbCisBaleni.Enabled = true;
                        }
                        else
                        {
                            // With other goods already shown, a differing code is rejected. The
                            // raw kod is compared here, not the filtered szNewCarKod.
                            if (txtZbozi.Text.Length != 0 && kod != txtZbozi.Text)
                            {
                                MessageBox.Show("Špatný EAN!");
                                txtZbozi.Focus();
                            }
                            else
                            {
                                 // New goods: before the lookup, the batch is cleared and the
                                 // cancel button, the other-quantity button and the count box are
                                 // enabled.
                                 m_szSarze = "";
                                 butStorno.Enabled = true;
                                 butJiny.Enabled = true;
                                 txtPocetBaleni.Enabled = true;

                                 // The filtered code replaces the box text and is what the mode-1
                                 // lookup sends.
                                 txtZbozi.Text = szNewCarKod;
                                 // Mode-1 lookup with final flag 1 and packaging 0. Its DataSet is
                                 // kept in _dsParametry for the parameter dialog further down.
                                 _dsParametry = eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask, txtZbozi.Text, 0, 0, "", m_szPaleta, "", txtCislo.Text, 0, 1, 1, 0, "", 0, ref szInfo, ref szText1, ref szText2, ref szText3, ref nIDZbozi, ref szText4, ref fMnzBalCislo, ref szJednAlt, ref fMnozstviCteno, ref nEan128Controlled, ref nIDCisBaleni, ref nIDCteckaPrijemKont, ref nErrorCode);
                                 lblInfo.Text = szInfo;
     
                                 // key starts as Abort, so the later success test passes for error
                                 // 3 only when the user actually answered Yes.
                                 DialogResult key = DialogResult.Abort;
                                 if (nErrorCode != 0)
                                 {
                                      // Error 3 is the only error asked as a Yes/No question, with
                                      // No as the default. Yes repeats the lookup with 2 in place
                                      // of 1 and the current record id, and that reply overwrites
                                      // all out values, nErrorCode included.
                                      if (nErrorCode == 3)
                                      {
                                           MessageBoxButtons buttons = MessageBoxButtons.YesNo;
                                           key = MessageBox.Show(m_cisChyba.GetErrText(nErrorCode), "Kontrola příjmu", buttons, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                                           if (key == DialogResult.Yes)
                                           {
                                                _dsParametry = eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask, 
                                                    txtZbozi.Text, 0, 0, "", m_szPaleta, "", txtCislo.Text, 0, 1, 2, 
                                                    m_IDCteckaPrijemKont,  "", 0, ref szInfo, ref szText1,
                                                    ref szText2, ref szText3, ref nIDZbozi, ref szText4, ref fMnzBalCislo, ref szJednAlt, ref fMnozstviCteno,
                                                    ref nEan128Controlled, ref nIDCisBaleni, ref nIDCteckaPrijemKont, ref nErrorCode);
                                                if (nErrorCode != 0)
                                                {
                                                    MessageBox.Show(m_cisChyba.GetErrText(nErrorCode));
                                                    ClearForm();
                                                    txtPaleta.Focus();
                                                    _whereFocus = 1;
                                                }
                                                // The returned record id and packaging are taken
                                                // right away. Assigning SelectedValue raises
                                                // cbCisBaleni_SelectedIndexChanged when the index
                                                // changes, and that handler moves focus to
                                                // txtPaleta.
                                                m_IDCteckaPrijemKont = nIDCteckaPrijemKont;
                                                cbCisBaleni.SelectedValue = nIDCisBaleni;
                                                // A reply of 1 in nEan128Controlled locks the
                                                // packaging list on the value the server chose.
                                                if (nEan128Controlled == 1) cbCisBaleni.Enabled = false;
                                           }
                                           else
                                           {
                                               // No: the goods code is dropped, the cursor returns
                                               // to the goods box and the packaging list is locked.
                                               txtZbozi.Text = "";
                                               txtZbozi.Focus();
                                               cbCisBaleni.Enabled = false;
                                               _whereFocus = 2;
                                           }
                                      }
                                     else
                                      {
                                          // Any other error shows its text and clears the goods
                                          // code so the item can be scanned again.
                                          MessageBox.Show(m_cisChyba.GetErrText(nErrorCode));
                                          txtZbozi.Text = "";
                                          txtZbozi.Focus();
                                          cbCisBaleni.Enabled = false;
                                          _whereFocus = 2;
                                      }
                                 }
                                 butKrokZpet.Visible = false;
     
                                 // Continues on plain success, or on error 3 answered Yes.
                                 // nErrorCode now holds the result of the repeated call, so that
                                 // call must return 0 or 3 for this to pass.
                                 if (nErrorCode == 0 || (nErrorCode == 3 && key == DialogResult.Yes))
                                 {
                                     m_IDCteckaPrijemKont = nIDCteckaPrijemKont;
                                     cbCisBaleni.SelectedValue = nIDCisBaleni;
                                     if (nEan128Controlled == 1) cbCisBaleni.Enabled = false;
                                     txtCislo.Text = szText1;
                                     txtNazev.Text = szText3;
                                     lblJedn.Text = szText4;
                                     lblJednBal.Text = szJednAlt;
                                     // The package count box is prefilled from fMnzBalCislo and
                                     // the unit count from fMnozstviCteno; both go through
                                     // Convert.ToString.
                                     txtPocetBaleni.Text = Convert.ToString(fMnzBalCislo);
                                     txtPocetJednotek.Text = Convert.ToString(fMnozstviCteno);
                                     // The nIDZbozi reply is compared with 400 here and passed to
                                     // SberSarze, which acts only on 200 and 300. At most one of
                                     // the two dialogs therefore opens for a given reply.
                                     if (nIDZbozi == 400) _SberSeriovychCisel = true;
                                     else _SberSeriovychCisel = false;
                                     SberSarze(nIDZbozi);

                                     #region SCAN
                                     // Serial-number collection. The handler is removed so this
                                     // form does not act on scans meant for FrmPrijSerCislo_Big,
                                     // and it is restored as soon as ShowDialog returns. The
                                     // dialog's nScanPocetKusu becomes the package count and is
                                     // kept for the check in UlozPoZadaniPoctuKusu.
                                     if (_SberSeriovychCisel)
                                     {
                                         butJiny.Enabled = false;
                                         UnRegisterEventScanner();
                                         FrmPrijSerCislo_Big frmNewPrijem = new FrmPrijSerCislo_Big(_scanner, eanKusWS, terminalWS);
                                         frmNewPrijem.szUser = szUser;
                                         frmNewPrijem.szSluzba = szSluzba;
                                         frmNewPrijem.szHeslo = szHeslo;

                                         frmNewPrijem.nIDUser = nIDUser;
                                         frmNewPrijem.nTyp = nTyp;
                                         frmNewPrijem.nIDBht = nIDBht;
                                         frmNewPrijem.nIDTask = m_nIDTask;
                                         // szInfo here is the local service reply, which hides the
                                         // form's szInfo property inside this method.
                                         frmNewPrijem.szInfo = szInfo;
                                         frmNewPrijem.nTyp_Scanu = 0;
                                         frmNewPrijem.nIDCteckaPrijemKont = m_IDCteckaPrijemKont;
                                         key = frmNewPrijem.ShowDialog();
                                         RegisterEventScanner();
                                         txtPocetBaleni.Text = frmNewPrijem.nScanPocetKusu.ToString();
                                         txtPocetBaleni.Enabled = true;
                                         txtPocetBaleni.Focus();
                                         m_nPocetScanKusu = frmNewPrijem.nScanPocetKusu;
                                         _whereFocus = 3;
                                     }
                                    #endregion

                                     #region ParametrDataset
                                     // The parameter dialog runs when the lookup returned a
                                     // DataSet with at least one table. OK keeps the item and
                                     // moves to the count; any other result resets the whole form
                                     // through ClearForm.
                                     if (_dsParametry != null && _dsParametry.Tables.Count > 0)
                                     {
                                         UnRegisterEventScanner();
                                         FrmParametrDataSet_Big frmParametrDS = new FrmParametrDataSet_Big(_scanner, eanKusWS, terminalWS);
                                         frmParametrDS.nIDUser = nIDUser;
                                         frmParametrDS.nTyp = nTyp;
                                         frmParametrDS.nIDBht = nIDBht;
                                         frmParametrDS.nIDTask = m_nIDTask;
                                         frmParametrDS.ParametrDataset = _dsParametry;
                                         frmParametrDS.IDCteckaPrijemKont = m_IDCteckaPrijemKont;
                                         frmParametrDS.TypCallFrom = 1;
                                         key = frmParametrDS.ShowDialog();
                                         if (key == DialogResult.OK)
                                         {     
                                             txtPocetJednotek.Text = Convert.ToString(fMnozstviCteno);
                                             txtPocetBaleni.Focus();
                                             txtPocetBaleni.SelectAll();
                                             _whereFocus = 3;
                                         }
                                         else
                                         {
                                             ClearForm();
                                         }
                                         RegisterEventScanner();
                                     }
                                     else
                                     {
                                         // Without parameters the cursor goes straight to the
                                         // package count, with its text selected so typing
                                         // replaces it.
                                         txtPocetJednotek.Text = Convert.ToString(fMnozstviCteno);
                                         txtPocetBaleni.Focus();
                                         txtPocetBaleni.SelectAll();
                                         _whereFocus = 3;
                                     }
                                    #endregion
                                 }
                                 // Records whether a goods code remains in the box after all of
                                 // the above; txtZbozi_KeyPress only confirms when it is set.
                                 if (txtZbozi.Text != "")
                                 {   
                                     _bZboziIsScan = true;
                                 } else _bZboziIsScan = false;
                            }
                        }
                    }
                }
            }
            else
            {
                // Branch for m_lVratka 1. It matches the branch above, except that the pallet
                // lookup sends packaging 0, does not reset _bZboziIsScan or m_szSarze, and has no
                // handling for a reply of 50.
                if (m_lVratka == 1)
                {
                    int nErrorCode = 999;
                    string szInfo = "";
                    string szText1 = "";
                    string szText2 = "";
                    string szText3 = "";
                    string szText4 = "";
                    int nIDZbozi = 0;
                    double fMnzBalCislo = 0;
                    string szJednAlt = "";
                    double fMnozstviCteno = 0;
                    int nIDCisBaleni = 0;
                    int nIDCteckaPrijemKont = 0;
                    int nEan128Controlled = 0;

                    // Same pallet rule: no open pallet, or focus in txtPaleta, makes the code the
                    // new pallet.
                    if (m_szPaleta.Length == 0 || txtPaleta.Focused)
                    {   
                        m_IDCteckaPrijemKont = 0;
                        m_nSarze = 0;

                        m_szPaleta = txtPaleta.Text = kod;

                        // Mode 2 as above, but with packaging 0 whatever cbCisBaleni shows.
                        eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask, "", 0, 0, "", m_szPaleta, "", "", 0, 2, 1, 0, "", 0,
                          ref szInfo, ref szText1,
                          ref szText2, ref szText3, ref nIDZbozi, ref szText4, ref fMnzBalCislo, ref szJednAlt, ref fMnozstviCteno,
                          ref nEan128Controlled, ref nIDCisBaleni, ref nIDCteckaPrijemKont, ref nErrorCode);
                        lblInfo.Text = szInfo;
                        txtZbozi.Text = "";
                        txtCislo.Text = "";
                        txtNazev.Text = "";
                        txtPocetBaleni.Text = "";
                        txtPocetJednotek.Text = "";
                        lblJednBal.Text = "";
                        lblJedn.Text = "";
                        txtPocetBaleni.Enabled = true;
                        if (nErrorCode != 0)
                        {
                            MessageBox.Show(cisChyba.GetErrText(nErrorCode));
                            ClearForm();
                            txtPaleta.Focus();
                            _whereFocus = 1;
                        }
                        else
                        {
                            txtZbozi.Focus();
                            _whereFocus = 2;
                        }    
                    }
                    else
                    {
                        if (m_szPaleta.Length != 0) 
                        {
                            string szNewCarKod = "";
                            string szKontrola = kod;

                            // Same character filter through JeCislo as in the first branch.
                            for (int i = 0; i < szKontrola.Length; i++)
                            {
                                if (JeCislo(szKontrola.Substring(i, 1))) szNewCarKod += szKontrola.Substring(i, 1);
                            }

                            // A matching code confirms the item and saves with mode 3 when the
                            // package count is nonzero.
                            if (szNewCarKod == txtZbozi.Text)
                            {
                              int CisBaleni = System.Convert.ToInt32(cbCisBaleni.SelectedValue);
                              if (fMnozstviSN != 0)
                              {
                                eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask, txtZbozi.Text, fPocet, fMnozstviSN,
                                    m_szSarze, txtPaleta.Text, m_nSarze.ToString(), txtCislo.Text, 0, 3, 1, m_IDCteckaPrijemKont, "", CisBaleni,
                                  ref szInfo, ref szText1,
                                  ref szText2, ref szText3, ref nIDZbozi, ref szText4, ref fMnzBalCislo, ref szJednAlt, ref fMnozstviCteno,
                                  ref nEan128Controlled, ref nIDCisBaleni, ref nIDCteckaPrijemKont, ref nErrorCode);
                                lblInfo.Text = szInfo;
                                if (nErrorCode == 0)
                                {
                                    m_szPaleta = "";
                                    txtPocetBaleni.Enabled = false;
                                    txtPaleta.Focus();
                                    _whereFocus = 1;
                                }
                              }
                              else
                              {
                                  txtPocetBaleni.Focus();
                                  txtPocetBaleni.SelectAll();
                                  _whereFocus = 3;
                              }
                                cbCisBaleni.Enabled = true;
                            }
                            else
                            {
                                // Other goods shown and a differing raw code: the code is rejected
                                // and the cursor stays in the goods box.
                                if (txtZbozi.Text.Length != 0 && kod != txtZbozi.Text)
                                {
                                    MessageBox.Show("Špatný EAN!");
                                    txtZbozi.Focus();
                                    _whereFocus = 2;
                                }
                                else
                                {
                                   m_szSarze = "";
                                   butStorno.Enabled = true;
                                   butJiny.Enabled = true;
                                   txtPocetBaleni.Enabled = true;
                                   txtZbozi.Text = szNewCarKod;
                                   // Goods lookup as in the first branch. The error-3 question,
                                   // retry and success handling below follow the same rules.
                                   _dsParametry = eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask, txtZbozi.Text, 0, 0, "", m_szPaleta, "", txtCislo.Text, 0, 1, 1, 0, "", 0, ref szInfo, ref szText1, ref szText2, ref szText3, ref nIDZbozi, ref szText4, ref fMnzBalCislo, ref szJednAlt, ref fMnozstviCteno, ref nEan128Controlled, ref nIDCisBaleni, ref nIDCteckaPrijemKont, ref nErrorCode);
                                   lblInfo.Text = szInfo;
           
                                   DialogResult key = DialogResult.Abort;
                                   if (nErrorCode != 0)
                                   {
                                        if (nErrorCode == 3)
                                        {
                                             MessageBoxButtons buttons = MessageBoxButtons.YesNo;
                                             key = MessageBox.Show(m_cisChyba.GetErrText(nErrorCode), "Kontrola příjmu", buttons, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                                             if (key == DialogResult.Yes)
                                             {
                                                  _dsParametry = eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask,
                                                      txtZbozi.Text, 0, 0, "", m_szPaleta, "", txtCislo.Text, 0, 1, 2,
                                                      m_IDCteckaPrijemKont, "", 0, ref szInfo, ref szText1,
                                                      ref szText2, ref szText3, ref nIDZbozi, ref szText4, ref fMnzBalCislo, ref szJednAlt, ref fMnozstviCteno,
                                                      ref nEan128Controlled, ref nIDCisBaleni, ref nIDCteckaPrijemKont, ref nErrorCode);
                                                  if (nErrorCode != 0)
                                                  {
                                                      MessageBox.Show(m_cisChyba.GetErrText(nErrorCode));
                                                      ClearForm();
                                                      txtPaleta.Focus();
                                                      _whereFocus = 1;
                                                  }
                                                  m_IDCteckaPrijemKont = nIDCteckaPrijemKont;
                                                  cbCisBaleni.SelectedValue = nIDCisBaleni;
                                                  if (nEan128Controlled == 1) cbCisBaleni.Enabled = false;
                                             }
                                             else
                                             {
                                                 txtZbozi.Text = "";
                                                 txtZbozi.Focus();
                                                 cbCisBaleni.Enabled = false;
                                                 _whereFocus = 2;
                                             }
                                        }
                                       else
                                        {
                                            MessageBox.Show(m_cisChyba.GetErrText(nErrorCode));
                                            txtZbozi.Text = "";
                                            txtZbozi.Focus();
                                            cbCisBaleni.Enabled = false;
                                            _whereFocus = 2;
                                        }
                                   }
                                   butKrokZpet.Visible = false;
           
                                   // Same success test: plain success, or error 3 confirmed with
                                   // Yes and a retry that returned 0 or 3.
                                   if (nErrorCode == 0 || (nErrorCode == 3 && key == DialogResult.Yes))
                                   {
                                       m_IDCteckaPrijemKont = nIDCteckaPrijemKont;
                                       cbCisBaleni.SelectedValue = nIDCisBaleni;
                                       if (nEan128Controlled == 1) cbCisBaleni.Enabled = false;
                                       txtCislo.Text = szText1;
                                       txtNazev.Text = szText3;
                                       lblJedn.Text = szText4;
                                       lblJednBal.Text = szJednAlt;
                                       txtPocetBaleni.Text = Convert.ToString(fMnzBalCislo);
                                       txtPocetJednotek.Text = Convert.ToString(fMnozstviCteno);
                                       if (nIDZbozi == 400) _SberSeriovychCisel = true;
                                       else _SberSeriovychCisel = false;
                                       SberSarze(nIDZbozi);
                                       #region SCAN
                                       // Same serial-number step, with the scanner handler removed
                                       // while FrmPrijSerCislo_Big is open.
                                       if (_SberSeriovychCisel)
                                       {
                                           butJiny.Enabled = false;
                                           UnRegisterEventScanner();
                                           FrmPrijSerCislo_Big frmNewPrijem = new FrmPrijSerCislo_Big(_scanner, eanKusWS, terminalWS);
                                           frmNewPrijem.szUser = szUser;
                                           frmNewPrijem.szSluzba = szSluzba;
                                           frmNewPrijem.szHeslo = szHeslo;

                                           frmNewPrijem.nIDUser = nIDUser;
                                           frmNewPrijem.nTyp = nTyp;
                                           frmNewPrijem.nIDBht = nIDBht;
                                           frmNewPrijem.nIDTask = m_nIDTask;
                                           frmNewPrijem.szInfo = szInfo;
                                           frmNewPrijem.nTyp_Scanu = 0;
                                           frmNewPrijem.nIDCteckaPrijemKont = m_IDCteckaPrijemKont;
                                           key = frmNewPrijem.ShowDialog();
                                           RegisterEventScanner();
                                           txtPocetBaleni.Text = frmNewPrijem.nScanPocetKusu.ToString();
                                           txtPocetBaleni.Enabled = true;
                                           txtPocetBaleni.Focus();
                                           _whereFocus = 3;
                                           m_nPocetScanKusu = frmNewPrijem.nScanPocetKusu;
                                       }
                                      #endregion

                                       #region ParametrDataset
                                       // Same parameter step; any result other than OK resets the
                                       // form.
                                       if (_dsParametry != null && _dsParametry.Tables.Count > 0)
                                       {
                                           UnRegisterEventScanner();
                                           FrmParametrDataSet_Big frmParametrDS = new FrmParametrDataSet_Big(_scanner, eanKusWS, terminalWS);
                                           frmParametrDS.nIDUser = nIDUser;
                                           frmParametrDS.nTyp = nTyp;
                                           frmParametrDS.nIDBht = nIDBht;
                                           frmParametrDS.nIDTask = m_nIDTask;
                                           frmParametrDS.ParametrDataset = _dsParametry;
                                           frmParametrDS.IDCteckaPrijemKont = m_IDCteckaPrijemKont;
                                           frmParametrDS.TypCallFrom = 1;
                                           key = frmParametrDS.ShowDialog();
                                           if (key == DialogResult.OK)
                                           {
                                               txtPocetJednotek.Text = Convert.ToString(fMnozstviCteno);
                                               txtPocetBaleni.Focus();
                                               txtPocetBaleni.SelectAll();
                                               _whereFocus = 3;
                                           }
                                           else
                                           {
                                               ClearForm();
                                           }
                                           RegisterEventScanner();
                                       }
                                       else
                                       {
                                           txtPocetJednotek.Text = Convert.ToString(fMnozstviCteno);
                                           txtPocetBaleni.Focus();
                                           txtPocetBaleni.SelectAll();
                                           _whereFocus = 3;
                                       }
                                      #endregion
                                   }
                                   // Same flag update for txtZbozi_KeyPress as at the end of the
                                   // first branch.
                                   if (txtZbozi.Text != "")
                                   {
                                       _bZboziIsScan = true;
                                   } else _bZboziIsScan = false;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sepoření povolených Alfa - numerických znaků
        /// </summary>
        /// <param name="szRetezec"></param>
        /// <returns></returns>
        public static bool JeCislo(string szRetezec)
        {
            // A new Regex is built on each call and tested for at least one character from the
            // class: ASCII letters, digits, underscore, backslash, plus, hyphen, space, dot,
            // slash, percent, parentheses and comma. Callers pass one character at a time, so 'A'
            // and '/' pass while a tab, 'č' or '*' fail. For a longer string, one allowed
            // character is enough to return true.
            System.Text.RegularExpressions.Regex regAN = new System.Text.RegularExpressions.Regex(@"[a-zA-Z_0-9\\+\-\ \.\/\%\(\)\,]");
            return regAN.IsMatch(szRetezec);
        }
        #endregion

        /// <summary>
        /// Maps the digits 0 to 4 onto the five action buttons: 0 Storno, 1 Jiný počet, 2 Přerušit,
        /// 3 Ukončit, 4 Zboží NO. Each case focuses the button, runs its Click handler directly and
        /// marks the key handled so the digit is not typed. Other characters pass through
        /// untouched.
        /// </summary>
        public void SetKey(char cText, KeyPressEventArgs e)
        {
            switch (cText)
            {
                case '0':
                    butStorno.Focus();
                    butStorno_Click(butStorno, e);
                    e.Handled = true;
                    break;
                case '1':
                    butJiny.Focus();
                    butJiny_Click(butJiny, e);
                    e.Handled = true;
                    break;
                case '2':
                    butPrerusit.Focus();
                    butPrerusit_Click(butPrerusit, e);
                    e.Handled = true;
                    break;
                case '3':
                    butUkoncit.Focus();
                    butUkoncit_Click(butUkoncit, e);
                    e.Handled = true;
                    break;
                case '4':
                    butSeznam.Focus();
                    butSeznam_Click(butSeznam, e);
                    e.Handled = true;
                    break;
            }
        }
     
        /// <summary>
        /// Return from txtZbozi sends the box text through SendKod as if it had been scanned. Every
        /// key then goes on to SetKey, which acts only on the digits 0 to 4.
        /// </summary>
        private void frm_KeyPress(object sender, KeyPressEventArgs e)
        {
            char Key = e.KeyChar;

            if (Key == (char)Keys.Return && sender.GetType() == typeof(TextBox))
            {
                TextBox txt = (TextBox)sender;
                if (txt == txtZbozi)
                {
                    e.Handled = true;
                    SendKod(txtZbozi.Text);
                }
            }

            SetKey(Key, e);
        }
        /// <summary>
        /// Attached to four action buttons and txtPaleta. Backspace is ignored. Return on a button
        /// becomes that button's digit, so SetKey triggers it; for example, Return on butUkoncit
        /// becomes '3'. Digits typed while a button has focus reach SetKey unchanged. For a TextBox
        /// sender nothing reaches SetKey, and Return in txtPaleta only moves the cursor to
        /// txtZbozi.
        /// </summary>
        private void but_KeyPress(object sender, KeyPressEventArgs e)
        {
            char Key = e.KeyChar;
            if (Key == (char)Keys.Back)
            {
                return;
            }
            if (Key == (char)Keys.Return && sender.GetType() == typeof(Button))
            {
                Button but = (Button)sender;
                // Two separate if-chains. A button matched in the first keeps its digit, because
                // none of the buttons in the second chain can match it.
                if (but == butSeznam) Key = '4';
                else if (but == butUkoncit) Key = '3';

                if (but == butPrerusit) Key = '2';
                else if (but == butJiny) Key = '1';
                else if (but == butStorno) Key = '0';
            }
            else
            {
                if (sender.GetType() == typeof(TextBox))
                {
                    if (Key == (char)Keys.Return)
                    {
                        TextBox txt = (TextBox)sender;
                        if (txt == txtPaleta)
                        {

                            e.Handled = true;
                            txtZbozi.Focus();
                            txtZbozi.SelectAll();
                            _whereFocus = 2;
                        }
                    }
                    return;
                }
            }
            SetKey(Key, e);
        }
        /// <summary>
        /// Úprava vzhledu aplikace (formu a ovládacích prvků)
        /// </summary>
        private void NastavVelikostFormulare()
        {
            // After FullScreen.StartFullScreen the form is made 20 pixels shorter and keeps its
            // width; for example, a height of 320 becomes 300.
            FullScreen.StartFullScreen(this);
            Size size = new Size(this.Size.Width, this.Size.Height - 20);
            this.Size = size;
        }

        /// <summary>
        /// Enables the scanner bar if it is not open, resets the pallet state and loads the
        /// packaging list into cbCisBaleni with mode 20. A nonzero error shows its text and resets
        /// the form. Any exception, such as a failed web call, ends in the connection warning, and
        /// the combo may stay unbound.
        /// </summary>
        private void FrmPrijemKos_Load(object sender, EventArgs e)
        {
            try
            {
                NastavVelikostFormulare();
                if (!_scanner.IsOpenBar()) _scanner.EnableBar();
                txtPocetBaleni.Text = "";
                m_szPaleta = "";

                int nErrorCode = 0;
                string szInfo= "";
                string szText1= "";
                string szText2= "";
                string szText3= "";
                string szText4= "";
                int nIDZbozi= 0;
                double fMnzBalCislo= 0;
                string szJednAlt= "";
                double fMnozstviCteno= 0;
                int nIDCisBaleni= 0;
                int nIDCteckaPrijemKont= 0;
                int nEan128Controlled= 0;
                //  nacitani seznamu baleni
                dsBaleni = eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask, 
                    "", 0, 0, "", "", "", "", 0, 20, 1, 0, "", 0,
                    ref szInfo, ref szText1, ref szText2, ref szText3, ref nIDZbozi, ref szText4, ref fMnzBalCislo,
                    ref szJednAlt, ref fMnozstviCteno, ref nEan128Controlled, ref nIDCisBaleni, ref nIDCteckaPrijemKont, ref nErrorCode);
                if (nErrorCode != 0)
                {
                    MessageBox.Show(cisChyba.GetErrText(nErrorCode));
                    ClearForm();
                    txtPaleta.Focus();
                }
                else
                {
                    if (dsBaleni != null)
                    {
                        // Binding through DefaultView, with szNazev shown and lIDCisBaleni as the
                        // value, makes SelectedValue the packaging id that the save calls read.
                        // The returned DataSet must contain Tables[0].
                        cbCisBaleni.DataSource = dsBaleni.Tables[0].DefaultView;
                        cbCisBaleni.DisplayMember = "szNazev";
                        cbCisBaleni.ValueMember = "lIDCisBaleni";
                    }
                }
                // When no exception occurs, focus ends in the pallet box, so the first scan is
                // taken as a pallet.
                txtPaleta.Focus();
                _whereFocus = 1;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                MessageBoxButtons key3 = MessageBoxButtons.OK;
                DialogResult key4 = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", key3, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }
        }

        /// <summary>
        /// vynulovani textboxu
        /// </summary>
        private void ClearForm()
        {
            txtPaleta.Text = "";
            txtZbozi.Text = "";
            txtPocetBaleni.Text = "";
            txtPocetJednotek.Text = "";
            txtCislo.Text = "";
            txtNazev.Text = "";
            lblJedn.Text = "";
            lblJednBal.Text = "";

            // Besides the boxes, the pallet, the batch number and both flags are reset so the next
            // scan starts a new pallet. m_IDCteckaPrijemKont, m_szSarze and the packaging
            // selection keep their values.
            m_szPaleta = "";
            m_nSarze = 0;
            _bZboziIsScan = false;
            _SberSeriovychCisel = false;
            txtPaleta.Focus();
            _whereFocus = 1;
        }

        /// <summary>
        /// Testuje jestli nejsou vsechny fieldy prazdne
        /// </summary>
        /// <returns></returns>
        private bool TestFldIsEmpty()
        {
            return true;
        }

        /// <summary>
        /// Vynulovani formulare
        /// </summary>
        private void butStorno_Click(object sender, EventArgs e)
        {
            ClearForm();
            txtPaleta.Focus();
            // Also re-enables the packaging list, which a lookup reply or a refused lookup may
            // have locked.
            cbCisBaleni.Enabled = true;
            _whereFocus = 1;
        }

        private void butJiny_Click(object sender, EventArgs e)
        {
            try
            {
                // FormJiny_Big opens only when txtCislo and txtPocetBaleni both have text, which
                // holds after a successful goods lookup.
                if (txtCislo.Text.Length != 0 && txtPocetBaleni.Text.Length != 0)
                {

                    m_szCislo = txtCislo.Text;

                    FormJiny_Big f2 = new FormJiny_Big(eanKusWS);

                    f2.nIDUser = nIDUser;
                    f2.nIDBht = nIDBht;
                    // nIDTask here is the property, which returns m_nIDTask.
                    f2.nIDTask = nIDTask;
                    f2.szCislo = txtCislo.Text;
                    f2.szCarKod = txtZbozi.Text;
                    f2.szPaleta = txtPaleta.Text;


                    // An OK result replaces the unit count with the dialog's fPocet. The cursor
                    // then goes to txtZbozi, so the goods can be confirmed by scanning them again.
                    if (f2.ShowDialog() == DialogResult.OK)
                    {
                        string Pocet = f2.fPocet.ToString();
                        txtPocetJednotek.Text = Pocet;
                        txtZbozi.Focus();
                        _whereFocus = 2;
                    }
                    else
                    {
                        butJiny.Focus();
                        _whereFocus = 4;
                    }
                }
                else
                {
                    MessageBox.Show("Není zadáno zboží!");
                    butJiny.Focus();
                    _whereFocus = 4;
                }
            }
            catch (Exception Exc)
            {
                MessageBox.Show(Exc.Message);
                MessageBoxButtons key3 = MessageBoxButtons.OK;
                DialogResult key4 = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", key3, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }
        }

        private void butPrerusit_Click(object sender, EventArgs e)
        {
            try
            {
                int nErrorCode = 999;
                string szInfo = "";
                string szText1 = "";
                string szText2 = "";
                string szText3 = "";
                string szText4 = "";
                double fNula = 0;
                string szJednAlt = "";
                double fJednAlt = 0;
                int nIDZbozi = 0;
                int nIDCisBaleni = 0;
                int nIDCteckaPrijemKont = 0;
                int nEan128Controlled = 0;

                // Mode 5 with the goods code and final flag 2; only the error code and szInfo are
                // used from the reply.
                eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask, txtZbozi.Text, 0, 0, "", "", "", "", 0, 5, 2, 0, "", 0,
                      ref szInfo, ref szText1,
                      ref szText2, ref szText3, ref nIDZbozi, ref szText4, ref fNula, ref szJednAlt, ref fJednAlt,
                      ref nEan128Controlled, ref nIDCisBaleni, ref nIDCteckaPrijemKont, ref nErrorCode);
                lblInfo.Text = szInfo;

                // Setting DialogResult to OK ends ShowDialog with OK when this form is shown
                // modally.
                if (nErrorCode == 0) { DialogResult = DialogResult.OK; }
                else
                {
                    MessageBox.Show(cisChyba.GetErrText(nErrorCode));
                    txtZbozi.Focus();
                    _whereFocus = 2;
                }
            }
            catch (Exception Exc)
            {
                MessageBox.Show(Exc.Message);
                MessageBoxButtons key3 = MessageBoxButtons.YesNo;
                DialogResult key4 = MessageBox.Show("Není signál. Nelze zpracovat požadavek. Chcete program ukončit?", "CHYBA SPOJENÍ", key3, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                // After a failed call the user may close the form, which gives no OK result.
                if (key4 == DialogResult.Yes)
                {
                    Close();
                }
            }
        }

        /// <summary>
        /// Parses the counts as SendKod does, asks for confirmation with No as the default, then
        /// sends mode 4 with final flag 3. Error 96 brings a second Yes/No question whose Yes sends
        /// mode 9. The form closes with OK only when the last call made returns 0, and answering No
        /// at either question returns the cursor to txtZbozi.
        /// </summary>
        private void butUkoncit_Click(object sender, EventArgs e)
        {
            try
            {
                double fMnozstviSN=0;
                double fPocet=0;

                if (!string.IsNullOrEmpty(txtPocetBaleni.Text))
                {
                    try
                    {
                        if (IsDouble(txtPocetBaleni.Text))
                        {

                            fMnozstviSN = double.Parse(txtPocetBaleni.Text, NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture.NumberFormat);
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
                }

                if (!string.IsNullOrEmpty(txtPocetJednotek.Text))
                {
                    try
                    {
                        if (IsDouble(txtPocetJednotek.Text))
                        {
                            fPocet = double.Parse(txtPocetJednotek.Text, NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture.NumberFormat);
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
                }
                int nErrorCode = 999;
                string szInfo = "";
                string szText1 = "";
                string szText2 = "";
                string szText3 = "";
                string szText4 = "";
                int nIDZbozi = 0;
                double fMnzBalCislo = 0;
                string szJednAlt = "";
                double fMnozstviCteno = 0;
                int nIDCisBaleni = 0;
                int nIDCteckaPrijemKont = 0;
                int nEan128Controlled = 0;

                MessageBoxButtons key3 = MessageBoxButtons.YesNo;
                DialogResult key4 = MessageBox.Show("Opravdu uložit data?", "Uložit", key3, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                if (key4 == DialogResult.Yes)
                {
                    eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask, txtZbozi.Text, fPocet, fMnozstviSN, "",
                                     "", "", "", 0, 4, 3, 0, "", 0,
                      ref szInfo, ref szText1,
                      ref szText2, ref szText3, ref nIDZbozi, ref szText4, ref fMnzBalCislo, ref szJednAlt, ref fMnozstviCteno,
                      ref nEan128Controlled, ref nIDCisBaleni, ref nIDCteckaPrijemKont, ref nErrorCode);
                    lblInfo.Text = szInfo;

                    // Error 96 is the only reply to mode 4 that gets a follow-up question instead
                    // of just its error text.
                    if (nErrorCode == 96)
                    {
                        MessageBoxButtons key5 = MessageBoxButtons.YesNo;
                        DialogResult key6 = MessageBox.Show(m_cisChyba.GetErrText(nErrorCode), "Uložit", key5, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                        if (key6 == DialogResult.Yes)
                        {
                            // Mode 9 sends no goods, counts or pallet, only the user, device and
                            // task ids.
                            eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask, "", 0, 0, "", "", "", "", 0, 9, 3, 0, "", 0,
                             ref szInfo, ref szText1,
                             ref szText2, ref szText3, ref nIDZbozi, ref szText4, ref fMnzBalCislo, ref szJednAlt, ref fMnozstviCteno,
                             ref nEan128Controlled, ref nIDCisBaleni, ref nIDCteckaPrijemKont, ref nErrorCode);
                            lblInfo.Text = szInfo;

                            if (nErrorCode == 0) { DialogResult = DialogResult.OK; }
                            else
                            {
                                MessageBox.Show(cisChyba.GetErrText(nErrorCode));
                                txtZbozi.Focus();
                                _whereFocus = 2;
                            }
                        }
                        else
                        {
                            txtZbozi.Focus();
                            _whereFocus = 2;
                        }
                    }
                    else
                    {
                        if (nErrorCode == 0) { DialogResult = DialogResult.OK; }
                        else
                        {
                            MessageBox.Show(cisChyba.GetErrText(nErrorCode));
                            txtZbozi.Focus();
                            _whereFocus = 2;
                        }
                    }
                }
                else
                {
                    txtZbozi.Focus();
                    _whereFocus = 2;
                }
            }
            catch (Exception Exc)
            {
                MessageBox.Show(Exc.Message);
                MessageBoxButtons key3 = MessageBoxButtons.OK;
                DialogResult key4 = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", key3, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }
        }

        private void butSeznam_Click(object sender, EventArgs e)
        {
            try
            {
                // The FormInfo_Big instance is created before the call and shown only when the
                // call succeeds.
                FormInfo_Big frmInfo = new FormInfo_Big(33);

                int nErrorCode = 999;
                string szInfo = "";
                string szText1 = "";
                string szText2 = "";
                string szText3 = "";
                string szText4 = "";
                double fNula = 0;
                string szJednAlt = "";
                double fJednAlt = 0;
                int nIDZbozi = 0;
                int nIDCisBaleni = 0;
                int nIDCteckaPrijemKont = 0;
                int nEan128Controlled = 0;
                DataSet dsCteckaVydej = null;

                // Mode 11 returns the DataSet for the list. The goods code goes in twice: as goods
                // and in the position where the saves pass m_szSarze.
                dsCteckaVydej = eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask, 
                    txtZbozi.Text, 0, 0, txtZbozi.Text, txtPaleta.Text, "", txtCislo.Text, 0, 11, 1, 0, "", 0,
                  ref szInfo, ref szText1,
                  ref szText2, ref szText3, ref nIDZbozi, ref szText4, ref fNula, ref szJednAlt, ref fJednAlt,
                  ref nEan128Controlled, ref nIDCisBaleni, ref nIDCteckaPrijemKont, ref nErrorCode);


                    if (nErrorCode != 0)
                    {
                        MessageBox.Show(cisChyba.GetErrText(nErrorCode));
                    }
                    else
                    {
                        frmInfo.dsCteckaVydej = dsCteckaVydej;
                        // After the modal list closes, SetLastFocus puts the cursor back where the
                        // user was.
                        frmInfo.ShowDialog();
                        SetLastFocus();
                    }
            }
            catch (Exception Exc)
            {
                MessageBox.Show(Exc.Message);
                MessageBoxButtons key3 = MessageBoxButtons.OK;
                DialogResult key4 = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", key3, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }
        }

        /// <summary>
        /// Sends mode 15 with the counts and the goods code. On success only the goods fields are
        /// cleared, so the pallet stays open for another item. The cursor returns to txtZbozi
        /// whatever the result.
        /// </summary>
        private void butKrokZpet_Click(object sender, EventArgs e)
        {
            try
            {
                double fMnozstviSN = 0;
                double fPocet = 0;
                
                if (!string.IsNullOrEmpty(txtPocetBaleni.Text))
                {
                    try
                    {
                        if (IsDouble(txtPocetBaleni.Text))
                        {
                            fMnozstviSN = double.Parse(txtPocetBaleni.Text, NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture.NumberFormat);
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
                }

                if (!string.IsNullOrEmpty(txtPocetJednotek.Text))
                {
                    try
                    {
                        if (IsDouble(txtPocetJednotek.Text))
                        {
                            fPocet = double.Parse(txtPocetJednotek.Text, NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture.NumberFormat);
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
                }
                int nErrorCode = 999;
                string szInfo = "";
                string szText1 = "";
                string szText2 = "";
                string szText3 = "";
                string szText4 = "";
                int nIDZbozi = 0;
                double fMnzBalCislo = 0;
                string szJednAlt = "";
                double fMnozstviCteno = 0;
                int nIDCisBaleni = 0;
                int nIDCteckaPrijemKont = 0;
                int nEan128Controlled = 0;

                // Mode 15 sends empty pallet and batch values and final flag 0.
                eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask, txtZbozi.Text, fPocet, fMnozstviSN, "",
                                 "", "", "", 0, 15, 0, 0, "", 0,
                  ref szInfo, ref szText1,
                  ref szText2, ref szText3, ref nIDZbozi, ref szText4, ref fMnzBalCislo, ref szJednAlt, ref fMnozstviCteno,
                  ref nEan128Controlled, ref nIDCisBaleni, ref nIDCteckaPrijemKont, ref nErrorCode);
                lblInfo.Text = szInfo;
                if (nErrorCode != 0)
                {
                    MessageBox.Show(cisChyba.GetErrText(nErrorCode));
                }
                else
                {
                    txtZbozi.Text = "";
                    txtCislo.Text = "";
                    txtNazev.Text = "";
                    txtPocetBaleni.Text = "";
                    txtPocetJednotek.Text = "";
                    lblJednBal.Text = "";
                    lblJedn.Text = "";
                    butKrokZpet.Visible = false;
                }
                txtZbozi.Focus();
                _whereFocus = 2;
            }
            catch (Exception Exc)
            {
                MessageBox.Show(Exc.Message);
                MessageBoxButtons key3 = MessageBoxButtons.OK;
                DialogResult key4 = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", key3, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }
        }



        #region Public Members of FrmPrijemKos

        /// <summary>
        /// Property szSluzba
        /// </summary>
        public string szSluzba
        {
            get
            {
                return m_szSluzba;
            }
            set
            {
                m_szSluzba = value;
            }
        }

        /// <summary>
        /// Property szUser
        /// </summary>
        public string szUser
        {
            get
            {
                return m_szUser;
            }
            set
            {
                m_szUser = value;
            }
        }

        /// <summary>
        /// Property nIDUser
        /// </summary>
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

        /// <summary>
        /// Property nIDBht
        /// </summary>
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

        public string szIPAdresa
        {
            get
            {
                return m_szIPAdresa;
            }
            set
            {
                m_szIPAdresa = value;
            }
        }

        public string szHeslo
        {
            get
            {
                return m_szHeslo;
            }
            set
            {
                m_szHeslo = value;
            }
        }

        /// <summary>
        /// Property nIDTask
        /// </summary>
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

        /// <summary>
        /// Property cisChyba
        /// </summary>
        public CisChyba cisChyba
        {
            // Read-only; the instance is created in the constructor.
            get
            {
                return m_cisChyba;
            }
        }

        /// <summary>
        /// Property szInfo
        /// </summary>
        public string szInfo
        {
            // Reads and writes lblInfo directly, so it needs the controls created by
            // InitializeComponent in the constructor.
            get
            {
                return lblInfo.Text;
            }
            set
            {
                lblInfo.Text = value;
            }
        }



        #endregion

        #region HROMADNE PRIJEM

        /// <summary>
        /// Saves the current item once a count is typed and confirmed with Return in
        /// txtPocetBaleni. The package count is required. The unit count comes from the serial scan
        /// count, from txtPocetJednotek when a record id exists, or from txtPocetJednotek with
        /// format checks when none does. A nonzero package count sends mode 3. The method returns
        /// false when a count check stops the save or an exception is caught; the caller ignores
        /// the value.
        /// </summary>
        private bool UlozPoZadaniPoctuKusu()
        {
            try
            {
                int nErrorCode = 999;
                string szInfo = "";
                string szText1 = "";
                string szText2 = "";
                string szText3 = "";
                string szText4 = "";
                int nIDZbozi = 0;
                double fMnzBalCislo = 0;
                string szJednAlt = "";
                double fMnozstviCteno = 0;
                int nIDCisBaleni = 0;
                int nIDCteckaPrijemKont = 0;
                int nEan128Controlled = 0;
                // The packaging is read before the counts are checked; a missing selection sends
                // 0.
                int CisBaleni = System.Convert.ToInt32(cbCisBaleni.SelectedValue);

                double fMnozstviSN = 0;
                // Starts as the scanned piece count, which remains the unit count for serial
                // items.
                double fPocet = m_nPocetScanKusu;

                try
                {
                    // Unlike in SendKod, this check has no IsNullOrEmpty guard. An empty box
                    // passes IsDouble, fails in double.Parse and ends with the same message.
                    if (IsDouble(txtPocetBaleni.Text))
                    {
                        fMnozstviSN = double.Parse(txtPocetBaleni.Text, NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture.NumberFormat);
                    }
                    else
                    {
                        MessageBox.Show("Musíte zadat správně počet.");
                        return false;
                    }
                }
                catch (Exception)
                {
                    MessageBox.Show("Musíte zadat správně počet.");
                    return false;
                }

                if (m_IDCteckaPrijemKont != 0)
                {
                    if (_SberSeriovychCisel)
                    {
                        // With serial numbers collected, the typed package count must equal the
                        // scanned count. For example, with 5 pieces scanned and 4 typed, the
                        // message appears, the box is reset to 5 and nothing is saved.
                        if (fMnozstviSN != m_nPocetScanKusu)                        
                         {
                             MessageBox.Show("Počet kusů musí odpovídat naskenovaným kusům.");
                             txtPocetBaleni.Text = m_nPocetScanKusu.ToString();
                             txtPocetBaleni.Focus();
                             _whereFocus = 3;
                             return false;
                         }
                    }
                    else fPocet = double.Parse(txtPocetJednotek.Text, NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture.NumberFormat);
                }
                else
                {
                    // Without a record id, the unit count gets the same format checks as the
                    // package count.
                    try
                    {
                        if (IsDouble(txtPocetJednotek.Text))
                        {
                            fPocet = double.Parse(txtPocetJednotek.Text, NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture.NumberFormat);
                        }
                        else
                        {
                            MessageBox.Show("Musíte zadat správně počet.");
                            return false;
                        }
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("Musíte zadat správně počet.");
                        return false;
                    }
                }
                // A package count of 0 sends nothing and returns the cursor to txtPocetBaleni with
                // its text selected.
                if (fMnozstviSN != 0)
                {
                    eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask, txtZbozi.Text, fPocet, fMnozstviSN,
                        m_szSarze, txtPaleta.Text, m_nSarze.ToString(), txtCislo.Text, 0, 3, 1, m_IDCteckaPrijemKont, "", CisBaleni,
                      ref szInfo, ref szText1,
                      ref szText2, ref szText3, ref nIDZbozi, ref szText4, ref fMnzBalCislo, ref szJednAlt, ref fMnozstviCteno,
                      ref nEan128Controlled, ref nIDCisBaleni, ref nIDCteckaPrijemKont, ref nErrorCode);
                    lblInfo.Text = szInfo;
                    if (nErrorCode == 0)
                    {
                        m_szPaleta = "";
                        txtPocetBaleni.Enabled = false;
                        // Clearing the record id means a later save without a new lookup takes the
                        // branch that validates txtPocetJednotek.
                        m_IDCteckaPrijemKont = 0;
                        txtPaleta.Focus();
                        _whereFocus = 1;
                        return true;
                    }
                }
                else
                {
                    txtPocetBaleni.Focus();
                    txtPocetBaleni.SelectAll();
                    _whereFocus = 3;
                    return false;
                }
                return true;
            }
            catch (Exception Exc)
            {
                MessageBox.Show(Exc.Message);
                MessageBoxButtons key3 = MessageBoxButtons.OK;
                DialogResult key4 = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", key3, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                return false;
            }

        }
        #endregion

        private void txtPocetBaleni_TextChanged(object sender, EventArgs e)
        {

        }      

        /// <summary>
        /// Each call adds another subscription. Every RegisterEventScanner therefore needs exactly
        /// one matching UnRegisterEventScanner, or _scanner_Done would run more than once per scan.
        /// </summary>
        private void RegisterEventScanner()
        {
            _scanner.Done += new ActionReadScannerCodeHandler(_scanner_Done);
        }
       
        /// <summary>
        /// Delegate removal matches by target and method, so the fresh delegate created here
        /// removes one earlier subscription; when none exists, the call changes nothing.
        /// </summary>
        private void UnRegisterEventScanner()
        {
            _scanner.Done -= new ActionReadScannerCodeHandler(_scanner_Done);
        }    



        /// <summary>
        /// Handles Return in the goods box when it has text, mirroring SendKod for typed codes.
        /// bTest is set when either count box is empty, and then the goods are looked up. With both
        /// counts filled, the code counts as confirmation and is saved, but only when SendKod has
        /// flagged the goods through _bZboziIsScan. Nothing is sent without an open pallet, and
        /// finally re-enables the bar even after an early return.
        /// </summary>
        private void txtZbozi_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                if (e.KeyChar == (char)Keys.Return  && !string.IsNullOrEmpty(((TextBox)sender).Text))
                {
                    // The bar stays off while the typed code is processed; the finally block at
                    // the end turns it back on.
                    _scanner.DisableBar();

                    double fMnozstviSN = 0;
                    double fPocet = 0;

                    bool bTest = false;

                    if (!string.IsNullOrEmpty(txtPocetBaleni.Text))
                    {
                        try
                        {
                            if (IsDouble(txtPocetBaleni.Text))
                            {
                                fMnozstviSN = double.Parse(txtPocetBaleni.Text, NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture.NumberFormat);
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
                    }
                    else bTest = true;
   
                    if (!string.IsNullOrEmpty(txtPocetJednotek.Text))
                    {
                        try
                        {
                            if (IsDouble(txtPocetJednotek.Text))
                            {
                                fPocet = double.Parse(txtPocetJednotek.Text, NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture.NumberFormat);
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
                    }
                    else bTest = true;

                    // The sender is the goods box, so this is the raw typed text before JeCislo
                    // filtering.
                    string szCurrentCodeEan = ((TextBox)sender).Text;
                    int nErrorCode = 999;
                    string szInfo = "";
                    string szText1 = "";
                    string szText2 = "";
                    string szText3 = "";
                    string szText4 = "";
                    int nIDZbozi = 0;
                    double fMnzBalCislo = 0;
                    string szJednAlt = "";
                    double fMnozstviCteno = 0;
                    int nIDCisBaleni = 0;
                    int nIDCteckaPrijemKont = 0;
                    int nEan128Controlled = 0;

                    if (m_lVratka == 0)
                    {
                        if (m_szPaleta.Length != 0)
                        {
                            string szNewCarKod = "";
                            string szKontrola = szCurrentCodeEan;

                            for (int i = 0; i < szKontrola.Length; i++)
                            {
                                if (JeCislo(szKontrola.Substring(i, 1))) szNewCarKod += szKontrola.Substring(i, 1);
                            }
                            // Lookup path. It works as in SendKod, except that txtPocetJednotek is
                            // set to 1 instead of the returned fMnozstviCteno and _bZboziIsScan is
                            // not set afterwards.
                            if (bTest)
                            {   
                                m_szSarze = "";
                                butStorno.Enabled = true;
                                butJiny.Enabled = true;
                                txtPocetBaleni.Enabled = true;

                                txtZbozi.Text = szNewCarKod;
                                // Mode-1 lookup with the filtered code. The error-3 question and
                                // the retry with flag 2 follow the same rules as in SendKod.
                                _dsParametry = eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask, txtZbozi.Text, 0, 0, "", m_szPaleta, "", txtCislo.Text, 0, 1, 1, 0, "", 0, ref szInfo, ref szText1, ref szText2, ref szText3, ref nIDZbozi, ref szText4, ref fMnzBalCislo, ref szJednAlt, ref fMnozstviCteno, ref nEan128Controlled, ref nIDCisBaleni, ref nIDCteckaPrijemKont, ref nErrorCode);
                                lblInfo.Text = szInfo;

                                DialogResult key = DialogResult.Abort;
                                if (nErrorCode != 0)
                                {
                                     if (nErrorCode == 3)
                                     {
                                         MessageBoxButtons buttons = MessageBoxButtons.YesNo;
                                         key = MessageBox.Show(m_cisChyba.GetErrText(nErrorCode), "Kontrola příjmu", buttons, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                                         if (key == DialogResult.Yes)
                                         {
                                             _dsParametry = eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask, 
                                                 txtZbozi.Text, 0, 0, "", m_szPaleta, "", txtCislo.Text, 0, 1, 2,
                                                 m_IDCteckaPrijemKont,  "", 0, ref szInfo, ref szText1,
                                                 ref szText2, ref szText3, ref nIDZbozi, ref szText4, ref fMnzBalCislo, ref szJednAlt, ref fMnozstviCteno,
                                                 ref nEan128Controlled, ref nIDCisBaleni, ref nIDCteckaPrijemKont, ref nErrorCode);
                                             if (nErrorCode != 0)
                                             {
                                                 MessageBox.Show(m_cisChyba.GetErrText(nErrorCode));
                                                 ClearForm();
                                                 txtPaleta.Focus();
                                                 _whereFocus = 1;
                                             }
                                             m_IDCteckaPrijemKont = nIDCteckaPrijemKont;
                                             cbCisBaleni.SelectedValue = nIDCisBaleni;
                                             if (nEan128Controlled == 1) cbCisBaleni.Enabled = false;
                                         }
                                         else
                                         {
                                             txtZbozi.Text = "";
                                             txtZbozi.Focus();
                                             cbCisBaleni.Enabled = false;
                                             _whereFocus = 2;
                                         }
                                    }
                                     else
                                    {
                                        MessageBox.Show(m_cisChyba.GetErrText(nErrorCode));
                                        txtZbozi.Text = "";
                                        txtZbozi.Focus();
                                        cbCisBaleni.Enabled = false;
                                        _whereFocus = 2;
                                    }
                                }
                                butKrokZpet.Visible = false;

                                // Same success test as in SendKod: plain success, or error 3
                                // answered Yes and retried.
                                if (nErrorCode == 0 || (nErrorCode == 3 && key == DialogResult.Yes))
                                {   
                                    m_IDCteckaPrijemKont = nIDCteckaPrijemKont;
                                    cbCisBaleni.SelectedValue = nIDCisBaleni;
                                     if (nEan128Controlled == 1) cbCisBaleni.Enabled = false;
                                    txtCislo.Text = szText1;
                                    txtNazev.Text = szText3;
                                    lblJedn.Text = szText4;
                                    lblJednBal.Text = szJednAlt;
                                    txtPocetBaleni.Text = Convert.ToString(fMnzBalCislo);
                                     // Same 400 test and SberSarze call as in SendKod, so serial
                                     // or batch dialogs open for typed codes as well.
                                     if (nIDZbozi == 400) _SberSeriovychCisel = true;
                                     else _SberSeriovychCisel = false;
                                     SberSarze(nIDZbozi);

                                     #region SCAN
                                     if (_SberSeriovychCisel)
                                     {
                                         butJiny.Enabled = false;
                                         UnRegisterEventScanner();
                                         FrmPrijSerCislo_Big frmNewPrijem = new FrmPrijSerCislo_Big(_scanner, eanKusWS, terminalWS);
                                         frmNewPrijem.szUser = szUser;
                                         frmNewPrijem.szSluzba = szSluzba;
                                         frmNewPrijem.szHeslo = szHeslo;

                                         frmNewPrijem.nIDUser = nIDUser;
                                         frmNewPrijem.nTyp = nTyp;
                                         frmNewPrijem.nIDBht = nIDBht;
                                         frmNewPrijem.nIDTask = m_nIDTask;
                                         frmNewPrijem.szInfo = szInfo;
                                         frmNewPrijem.nTyp_Scanu = 0;
                                         frmNewPrijem.nIDCteckaPrijemKont = m_IDCteckaPrijemKont;
                                         key = frmNewPrijem.ShowDialog();
                                         RegisterEventScanner();
                                         txtPocetBaleni.Text = frmNewPrijem.nScanPocetKusu.ToString();
                                         txtPocetBaleni.Enabled = true;
                                         txtPocetBaleni.Focus();
                                         _whereFocus = 3;
                                         m_nPocetScanKusu = frmNewPrijem.nScanPocetKusu;
                                     }
                                    #endregion

                                     #region ParametrDataset
                                     if (_dsParametry != null && _dsParametry.Tables.Count > 0)
                                     {
                                         UnRegisterEventScanner();
                                         FrmParametrDataSet_Big frmParametrDS = new FrmParametrDataSet_Big(_scanner, eanKusWS, terminalWS);
                                         frmParametrDS.nIDUser = nIDUser;
                                         frmParametrDS.nTyp = nTyp;
                                         frmParametrDS.nIDBht = nIDBht;
                                         frmParametrDS.nIDTask = m_nIDTask;
                                         frmParametrDS.ParametrDataset = _dsParametry;
                                         frmParametrDS.IDCteckaPrijemKont = m_IDCteckaPrijemKont;
                                         frmParametrDS.TypCallFrom = 1;
                                         key = frmParametrDS.ShowDialog();
                                         if (key == DialogResult.OK)
                                         {
                                             // The unit count is fixed at 1 here rather than taken
                                             // from the reply.
                                             txtPocetJednotek.Text = "1";
                                             txtPocetBaleni.Focus();
                                             _whereFocus = 3;
                                             txtPocetBaleni.SelectAll();
                                         }
                                         else
                                         {
                                             ClearForm();
                                         }
                                         RegisterEventScanner();
                                     }
                                     else
                                     {
                                         txtPocetJednotek.Text = "1";
                                         txtPocetBaleni.Focus();
                                         _whereFocus = 3;
                                         txtPocetBaleni.SelectAll();
                                     }
                                    #endregion
                                }
                            }
                            else
                            {
                                // Confirm path. It needs _bZboziIsScan and a filtered code equal
                                // to the box text, which holds when every typed character passes
                                // JeCislo.
                                if (_bZboziIsScan)
                                {
                                    if (szNewCarKod == txtZbozi.Text)
                                    {
                                        int CisBaleni = System.Convert.ToInt32(cbCisBaleni.SelectedValue);

                                        // Same zero-count rule as in SendKod: with a package count
                                        // of 0 the cursor goes back to txtPocetBaleni.
                                        if (fMnozstviSN != 0)
                                        {
                                            eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask, txtZbozi.Text, fPocet, fMnozstviSN,
                                              m_szSarze, txtPaleta.Text, m_nSarze.ToString(), txtCislo.Text, 0, 3, 1, m_IDCteckaPrijemKont, "", CisBaleni,
                                              ref szInfo, ref szText1,
                                              ref szText2, ref szText3, ref nIDZbozi, ref szText4, ref fMnzBalCislo, ref szJednAlt, ref fMnozstviCteno,
                                              ref nEan128Controlled, ref nIDCisBaleni, ref nIDCteckaPrijemKont, ref nErrorCode);
                                            lblInfo.Text = szInfo;
                                            if (nErrorCode == 0)
                                            {
                                                m_szPaleta = "";
                                                txtPocetBaleni.Enabled = false;
                                                txtPaleta.Focus();
                                                // A successful save also clears _bZboziIsScan, so
                                                // Return in txtZbozi cannot save again until SendKod
                                                // flags a new lookup.
                                                _bZboziIsScan = false;
                                                _whereFocus = 1;
                                            }
                                        }
                                        else
                                        {
                                            txtPocetBaleni.Focus();
                                            txtPocetBaleni.SelectAll();
                                            _whereFocus = 3;
                                        }
                                        cbCisBaleni.Enabled = true;
                                    }
                                    else
                                    {
                                        if (txtZbozi.Text.Length != 0 && szCurrentCodeEan != txtZbozi.Text)
                                        {
                                            MessageBox.Show("Špatný EAN!");
                                            txtZbozi.Focus();
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // m_lVratka 1 branch with the same lookup and confirm logic as the branch
                        // above.
                        if (m_lVratka == 1)
                        {
                            if (m_szPaleta.Length != 0)
                            {
                                string szNewCarKod = "";
                                string szKontrola = szCurrentCodeEan;

                                for (int i = 0; i < szKontrola.Length; i++)
                                {
                                    if (JeCislo(szKontrola.Substring(i, 1))) szNewCarKod += szKontrola.Substring(i, 1);
                                }
                                if (bTest)
                                {   
                                    m_szSarze = "";
                                    butStorno.Enabled = true;
                                    butJiny.Enabled = true;
                                    txtPocetBaleni.Enabled = true;
                                    txtZbozi.Text = szNewCarKod;
                                    // Same mode-1 lookup; as in the branch above, its DataSet
                                    // decides whether the parameter dialog opens.
                                    _dsParametry = eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask, txtZbozi.Text, 0, 0, "", m_szPaleta, "", txtCislo.Text, 0, 1, 1, 0, "", 0, ref szInfo, ref szText1, ref szText2, ref szText3, ref nIDZbozi, ref szText4, ref fMnzBalCislo, ref szJednAlt, ref fMnozstviCteno, ref nEan128Controlled, ref nIDCisBaleni, ref nIDCteckaPrijemKont, ref nErrorCode);
                                    lblInfo.Text = szInfo;

                                    DialogResult key = DialogResult.Abort;
                                    if (nErrorCode != 0)
                                    {
                                        if (nErrorCode == 3)
                                        {
                                            MessageBoxButtons buttons = MessageBoxButtons.YesNo;
                                            key = MessageBox.Show(m_cisChyba.GetErrText(nErrorCode), "Kontrola příjmu", buttons, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                                            if (key == DialogResult.Yes)
                                            {
                                                _dsParametry = eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask,
                                                    txtZbozi.Text, 0, 0, "", m_szPaleta, "", txtCislo.Text, 0, 1, 2,
                                                    m_IDCteckaPrijemKont, "", 0, ref szInfo, ref szText1,
                                                    ref szText2, ref szText3, ref nIDZbozi, ref szText4, ref fMnzBalCislo, ref szJednAlt, ref fMnozstviCteno,
                                                    ref nEan128Controlled, ref nIDCisBaleni, ref nIDCteckaPrijemKont, ref nErrorCode);
                                                if (nErrorCode != 0)
                                                {
                                                    MessageBox.Show(m_cisChyba.GetErrText(nErrorCode));
                                                    ClearForm();
                                                    txtPaleta.Focus();
                                                    _whereFocus = 1;
                                                }
                                                m_IDCteckaPrijemKont = nIDCteckaPrijemKont;
                                                cbCisBaleni.SelectedValue = nIDCisBaleni;
                                                if (nEan128Controlled == 1) cbCisBaleni.Enabled = false;
                                            }
                                            else
                                            {
                                                txtZbozi.Text = "";
                                                txtZbozi.Focus();
                                                _whereFocus = 2;
                                                cbCisBaleni.Enabled = false;
                                            }
                                        }
                                        else
                                        {
                                            MessageBox.Show(m_cisChyba.GetErrText(nErrorCode));
                                            txtZbozi.Text = "";
                                            txtZbozi.Focus();
                                            _whereFocus = 2;
                                            cbCisBaleni.Enabled = false;
                                        }
                                    }
                                    butKrokZpet.Visible = false;

                                    if (nErrorCode == 0 || (nErrorCode == 3 && key == DialogResult.Yes))
                                    {
                                        m_IDCteckaPrijemKont = nIDCteckaPrijemKont;
                                        cbCisBaleni.SelectedValue = nIDCisBaleni;
                                        if (nEan128Controlled == 1) cbCisBaleni.Enabled = false;
                                        txtCislo.Text = szText1;
                                        txtNazev.Text = szText3;
                                        lblJedn.Text = szText4;
                                        lblJednBal.Text = szJednAlt;
                                        txtPocetBaleni.Text = Convert.ToString(fMnzBalCislo);
                                        // Same 400 test and SberSarze call as in the first branch.
                                        if (nIDZbozi == 400) _SberSeriovychCisel = true;
                                        else _SberSeriovychCisel = false;
                                        SberSarze(nIDZbozi);
                                        #region SCAN
                                        if (_SberSeriovychCisel)
                                        {
                                            butJiny.Enabled = false;
                                            UnRegisterEventScanner();
                                            FrmPrijSerCislo_Big frmNewPrijem = new FrmPrijSerCislo_Big(_scanner, eanKusWS, terminalWS);
                                            frmNewPrijem.szUser = szUser;
                                            frmNewPrijem.szSluzba = szSluzba;
                                            frmNewPrijem.szHeslo = szHeslo;

                                            frmNewPrijem.nIDUser = nIDUser;
                                            frmNewPrijem.nTyp = nTyp;
                                            frmNewPrijem.nIDBht = nIDBht;
                                            frmNewPrijem.nIDTask = m_nIDTask;
                                            frmNewPrijem.szInfo = szInfo;
                                            frmNewPrijem.nTyp_Scanu = 0;
                                            frmNewPrijem.nIDCteckaPrijemKont = m_IDCteckaPrijemKont;
                                            key = frmNewPrijem.ShowDialog();
                                            RegisterEventScanner();
                                            txtPocetBaleni.Text = frmNewPrijem.nScanPocetKusu.ToString();
                                            txtPocetBaleni.Enabled = true;
                                            txtPocetBaleni.Focus();
                                            _whereFocus = 3;
                                            m_nPocetScanKusu = frmNewPrijem.nScanPocetKusu;
                                        }

                                        #endregion

                                        #region ParametrDataset
                                        if (_dsParametry != null && _dsParametry.Tables.Count > 0)
                                        {
                                            UnRegisterEventScanner();
                                            FrmParametrDataSet_Big frmParametrDS = new FrmParametrDataSet_Big(_scanner, eanKusWS, terminalWS);
                                            frmParametrDS.nIDUser = nIDUser;
                                            frmParametrDS.nTyp = nTyp;
                                            frmParametrDS.nIDBht = nIDBht;
                                            frmParametrDS.nIDTask = m_nIDTask;
                                            frmParametrDS.ParametrDataset = _dsParametry;
                                            frmParametrDS.IDCteckaPrijemKont = m_IDCteckaPrijemKont;
                                            frmParametrDS.TypCallFrom = 1;
                                            key = frmParametrDS.ShowDialog();
                                            if (key == DialogResult.OK)
                                            {
                                                // Unit count fixed at 1, as in the m_lVratka 0
                                                // branch.
                                                txtPocetJednotek.Text = "1";
                                                txtPocetBaleni.Focus();
                                                _whereFocus = 3;
                                                txtPocetBaleni.SelectAll();
                                            }
                                            else
                                            {
                                                ClearForm();
                                            }
                                            RegisterEventScanner();
                                        }
                                        else
                                        {
                                            txtPocetJednotek.Text = "1";
                                            txtPocetBaleni.Focus();
                                            _whereFocus = 3;
                                            txtPocetBaleni.SelectAll();
                                        }
                                        #endregion
                                    }
                                }
                                else 
                                {
                                    if (_bZboziIsScan)
                                    {
                                        if (szNewCarKod == txtZbozi.Text)
                                        {
                                            int CisBaleni = System.Convert.ToInt32(cbCisBaleni.SelectedValue);

                                            if (fMnozstviSN != 0)
                                            {
                                                // Same mode-3 save as the other confirm paths, with
                                                // the lookup's record id and the selected packaging.
                                                eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask, txtZbozi.Text, fPocet, fMnozstviSN,
                                                    m_szSarze, txtPaleta.Text, m_nSarze.ToString(), txtCislo.Text, 0, 3, 1, m_IDCteckaPrijemKont, "", CisBaleni,
                                                  ref szInfo, ref szText1,
                                                  ref szText2, ref szText3, ref nIDZbozi, ref szText4, ref fMnzBalCislo, ref szJednAlt, ref fMnozstviCteno,
                                                  ref nEan128Controlled, ref nIDCisBaleni, ref nIDCteckaPrijemKont, ref nErrorCode);
                                                lblInfo.Text = szInfo;
                                                if (nErrorCode == 0)
                                                {
                                                    m_szPaleta = "";
                                                    txtPocetBaleni.Enabled = false;
                                                    txtPaleta.Focus();
                                                    _whereFocus = 1;
                                                    _bZboziIsScan = false;
                                                }
                                            }
                                            else
                                            {
                                                txtPocetBaleni.Focus();
                                                _whereFocus = 3;
                                                txtPocetBaleni.SelectAll();
                                            }
                                            cbCisBaleni.Enabled = true;
                                        }
                                        else
                                        {
                                            if (txtZbozi.Text.Length != 0 && szCurrentCodeEan != txtZbozi.Text)
                                            {
                                                MessageBox.Show("Špatný EAN!");
                                                txtZbozi.Focus();
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }                   
                }
            }
            catch (Exception exp)
            {
                // One exception produces three messages: the raw text, the connection warning, and
                // the text again with the handler name as the caption.
                MessageBox.Show(exp.Message);
                MessageBox.Show("Není signál. Nelze zpracovat naskenovaný kód.", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                MessageBox.Show("Zachycena chyba: " + exp.Message, "!!! scanner_OnDone !!!");
            }
            finally
            {
                _scanner.EnableBar();
            }
        }

        /// <summary>
        /// Only digits, dot and Backspace reach the box; any other character is swallowed. Return
        /// on a non-empty box saves through UlozPoZadaniPoctuKusu, and Return on an empty box does
        /// nothing.
        /// </summary>
        private void txtPocetBaleni_KeyPress(object sender, KeyPressEventArgs e)
        {
            /*options for the number only textboxes*/
            if (e.KeyChar != (char)Keys.Return)
            {
                if (char.IsDigit(e.KeyChar) || e.KeyChar == '.' || e.KeyChar == (char)Keys.Back)
                { }
                else
                {
                    e.Handled = true;
                }
            }
            else 
            {  
                if (e.KeyChar == (char)Keys.Return && !string.IsNullOrEmpty(((TextBox)sender).Text))
                {
                    UlozPoZadaniPoctuKusu();
                }
            }
        }

        /// <summary>
        /// Returns true when every character is a Unicode number or a dot, so '12.5' and '1.2.3'
        /// pass while '12,5' and '-1' fail. An empty string also returns true because the loop
        /// never runs; callers either test for empty text first or let double.Parse reject it.
        /// </summary>
        internal static bool IsDouble(string numberString)
        {
            char[] letters = numberString.ToCharArray();
            for (int i = 0; i < letters.Length; i++)
            {
                bool isSpecial = (char.IsNumber(letters[i]) || letters[i] == '.');
                if (!isSpecial)
                    return false;
            }
            return true;
        }
      
      
        /// <summary>
        /// Same key filter as for the package count, but Return has no action in this box.
        /// </summary>
        private void txtPocetJednotek_KeyPress(object sender, KeyPressEventArgs e)
        {
            /*options for the number only textboxes*/
            if (e.KeyChar != (char)Keys.Return)
            {
                if (char.IsDigit(e.KeyChar) || e.KeyChar == '.' || e.KeyChar == (char)Keys.Back)
                { }
                else
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Any change of packaging, including assignments to SelectedValue that change the index,
        /// sends the cursor back to the pallet box.
        /// </summary>
        private void cbCisBaleni_SelectedIndexChanged(object sender, EventArgs e)
        {
            txtPaleta.Focus();
            _whereFocus = 1;
        }

        private void FrmKontPrijEANHromad_Big_Closed(object sender, EventArgs e)
        {
            // The bar is turned off if it is open, and the constructor's subscription is dropped
            // so later scans no longer reach this form.
            if (_scanner.IsOpenBar()) _scanner.DisableBar();
            UnRegisterEventScanner();
        }

        /// <summary>
        /// Same pattern as butSeznam_Click, with mode 31 and FrmSeznamZbPrijem_Big as the list
        /// form. A nonzero error shows its text and leaves the form unchanged.
        /// </summary>
        private void btnSeznamZbozi_Click(object sender, EventArgs e)
        {
            try
            {
                    int nErrorCode = 0;
                    string szInfo = null;
                    string szText1 = null;
                    string szText2 = null;
                    string szText3 = null;
                    string szText4 = null;
                    int nIDZbozi = 0;
                    int nIDCisBaleni = 0;
                    int nIDCteckaPrijemKont = 0;
                    int nEan128Controlled = 0;
                    double fMnzBalCislo = 0;
                    string szJednAlt = null;
                    double fMnozstviCteno = 0;

                    DataSet dsCteckaVydej = null;

                    dsCteckaVydej = eanKusWS.WebServicesEAN.BHT_Kont_Prij2_EAN_V2(nIDUser, nIDBht, m_nIDTask, 
                        txtZbozi.Text, 0, 0, txtZbozi.Text, txtPaleta.Text, "", txtCislo.Text, 0, 
                      31, 1, 0, "", 0,
                      ref szInfo, ref szText1,
                      ref szText2, ref szText3, ref nIDZbozi, ref szText4, ref fMnzBalCislo, ref szJednAlt, ref fMnozstviCteno,
                      ref nEan128Controlled, ref nIDCisBaleni, ref nIDCteckaPrijemKont, ref nErrorCode);


                    if (nErrorCode != 0)
                    {
                        MessageBox.Show(cisChyba.GetErrText(nErrorCode));
                    }
                    else
                    {
                        FrmSeznamZbPrijem_Big frmNew = new FrmSeznamZbPrijem_Big();
                        frmNew.DsSeznam = dsCteckaVydej;
                        frmNew.ShowDialog();
                        SetLastFocus();
                    }
            }
            catch (Exception Exc)
            {
                MessageBox.Show(Exc.Message);
                MessageBoxButtons key3 = MessageBoxButtons.OK;
                DialogResult key4 = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", key3, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }
        }

        /// <summary>
        /// Zboží s expirací (200) nebo se šarží (300): FrmParametr_Big ji načte a příjem (režim 3) ji
        /// pošle v m_szSarze a m_nSarze.
        /// </summary>
        private void SberSarze(int nTypSkenu)
        {
            // Any other type returns at once, leaving m_szSarze and m_nSarze unchanged.
            if (nTypSkenu != 200 && nTypSkenu != 300)
                return;
            // The handler is off while FrmParametr_Big is open and is restored before its values
            // are read.
            UnRegisterEventScanner();
            FrmParametr_Big frmParametr = new FrmParametr_Big(_scanner, eanKusWS, terminalWS);
            frmParametr.nIDUser = nIDUser;
            frmParametr.nIDBht = nIDBht;
            frmParametr.nIDTask = m_nIDTask;
            frmParametr.szInfo = lblInfo.Text;
            // nSarze goes in as the type, and its value after the dialog closes is copied into
            // m_nSarze together with szSarze.
            frmParametr.nSarze = nTypSkenu;
            frmParametr.szCarKod = txtZbozi.Text;
            frmParametr.szPaleta = txtPaleta.Text;
            frmParametr.szCislo = txtCislo.Text;
            frmParametr.ShowDialog();
            RegisterEventScanner();
            m_szSarze = frmParametr.szSarze;
            m_nSarze = frmParametr.nSarze;
        }

        /// <summary>
        /// Restores focus from _whereFocus after a list dialog closes; a value outside 1 to 4, such
        /// as the initial 0, leaves focus where it is.
        /// </summary>
        private void SetLastFocus()
        {
            switch (_whereFocus)
            {
                case 1:
                    txtPaleta.Focus();
                    break;
                case 2:
                    txtZbozi.Focus();
                    break;
                case 3:
                    txtPocetBaleni.Focus();
                    break;
                case 4:
                    butJiny.Focus();
                    break;
            }
        }
        


    }
}
