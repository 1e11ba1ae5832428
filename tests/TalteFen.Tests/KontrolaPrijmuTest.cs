/*
 * Drives the handheld client's receipt-check screens through Obsluha, which clicks, scans, types
 * and answers message boxes, against the in-memory server. Each test opens a receipt document by
 * its number or from the list, books goods onto pallets with counts, serial numbers, parameters,
 * expiry dates or batches, and then ends or interrupts the task. After the Obsluha is disposed,
 * the test reads the resulting stock with Obsluha.StavSkladu, or the document state through a
 * direct service call. The xUnit collection "UI" keeps these tests from running in parallel with
 * other tests of that collection.
 */
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CallWebServicesProject;
using Xunit;

namespace TalteFen.Tests
{
    /// <summary>Receipt check (nTyp 33, small and _Big) and receipt check piece by piece (nTyp 39).</summary>
    [Collection("UI")]
    public class KontrolaPrijmuTest
    {
        /// <summary>
        /// Bulk receipt of document PR33-001 covers several cases in one task: a changed unit
        /// count, a lost connection, a decimal comma culture, a step back, serial numbers and
        /// parameters, all on pallets P33001 and P33002.
        /// </summary>
        [Fact]
        public void KontrolaPrijmu()
        {
            using (var t = new Obsluha())
            {
                // The menu item opens the document-number form, and scanning the number leads
                // straight to the bulk receipt form.
                t.Klikni("5 Kontrola příjmu");
                t.CekejNa<FrmVysklEANCislo>();
                t.Skenuj("PR33-001");
                t.CekejNa<FrmKontPrijEANHromad>();

                // goods with a corrected unit count, booked, stepped back and booked again
                t.Skenuj("P33001");
                t.Cekej(() => t.Text("lblInfo") == "Nová paleta P33001", "paleta");
                t.Skenuj("8590330003301");
                t.Cekej(() => t.Text("txtCislo") == "Z3301", "zboží");
                // Scanning the goods fills the defaults shown here: 2 packages of 12 units each,
                // packed as Karton.
                Assert.Equal(new[] { "2", "12", "Karton" }, new[] { t.Text("txtPocetBaleni"), t.Text("txtPocetJednotek"), t.Text("lblJednBal") });
                t.Klikni("Jiný počet");
                t.CekejNa<FormJiny>();
                t.Napis("txtPocet", "0", false);
                t.Klikni("OK");
                // A count of 0 is answered with this message, and the count dialog stays open for
                // a new value.
                Assert.Equal("Neznámý kód.", t.Odpovez());
                t.CekejNa<FormJiny>();
                // a lost connection is shown and the dialog stays (the address where no server listens)
                EANKus ws = t.Na(() => ((EANKusWebService)typeof(FormJiny).GetField("eanKusWS", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(t.Horni)).WebServicesEAN);
                string szUrl = ws.Url;
                // Replaces the configured server address with one where nothing listens, so the OK
                // below cannot reach the server.
                ws.Url = szUrl.Replace(Obsluha.Nastaveni["IPAdresa"], Obsluha.Nastaveni["IPAdresaBezSpojeni"]);
                t.Klikni("OK");
                // The first message box is dismissed unchecked. Only the second one is expected to
                // report the missing signal.
                t.Odpovez();
                Assert.Equal("Není signál. Nelze zpracovat požadavek.", t.Odpovez());
                t.CekejNa<FormJiny>();
                // Restores the real address. Without this step, every later call in this test
                // would fail too.
                ws.Url = szUrl;
                // a device culture with a decimal comma still reads the count with a dot (what the
                // test thread posts runs in its culture)
                CultureInfo kultura = Thread.CurrentThread.CurrentCulture;
                try
                {
                    // The culture change sits in try/finally so that later code and tests run in
                    // the culture the thread had before.
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("cs-CZ");
                    // "6.0" typed under cs-CZ is still read as six units per package, as the
                    // assertion after the finally block shows.
                    t.Napis("txtPocet", "6.0", false);
                    t.Klikni("OK");
                    t.CekejNa<FrmKontPrijEANHromad>();
                }
                finally
                {
                    Thread.CurrentThread.CurrentCulture = kultura;
                }
                Assert.Equal("6", t.Text("txtPocetJednotek"));
                t.Skenuj("8590330003301");
                // With 6 units per package, the 2 packages book 2 × 6 = 12 of the 24 on the
                // document.
                t.Cekej(() => t.Text("lblInfo") == "Přijato Z3301 12 ks na P33001, celkem 12 z 24", "přijato 12");
                Control krokZpet = t.Prvek("butKrokZpet");
                t.Na(() => krokZpet.Visible = true);   // the program never shows the button
                t.Klikni("Krok zpět");
                // The step back returns the 12 just booked. The goods are then scanned again from
                // the pallet.
                t.Cekej(() => t.Text("lblInfo") == "Vráceno: Z3301 12", "krok zpět");
                t.Skenuj("P33001");
                t.Skenuj("8590330003301");
                t.Cekej(() => t.Text("txtPocetBaleni") == "2", "zboží");
                t.Napis("txtPocetBaleni", "2");
                // Typing 2 packages now books 24, so the unit count is back at 12 per package (2 ×
                // 12), and the line is complete at 24 of 24.
                t.Cekej(() => t.Text("lblInfo") == "Přijato Z3301 24 ks na P33001, celkem 24 z 24", "přijato 24");

                // serial numbers
                t.Skenuj("P33001");
                // This goods opens the serial-number form. Each scanned serial raises the count in
                // lblInfo by one.
                t.Skenuj("8590330003302");
                t.CekejNa<FrmPrijSerCislo>();
                t.Skenuj("SN-A1001");
                t.Cekej(() => t.Text("lblInfo") == "Načteno 1 ks", "první sériové číslo");
                t.Skenuj("SN-A1002");
                t.Cekej(() => t.Text("lblInfo") == "Načteno 2 ks", "druhé sériové číslo");
                t.Klikni("butOK");
                t.CekejNa<FrmKontPrijEANHromad>();
                // The two serials read become the package count, and confirming that count books 2
                // of 2.
                Assert.Equal("2", t.Text("txtPocetBaleni"));
                t.Napis("txtPocetBaleni", "2");
                t.Cekej(() => t.Text("lblInfo") == "Přijato Z3302 2 ks na P33001, celkem 2 z 2", "přijata sériová čísla");

                // parameters
                t.Skenuj("P33002");
                // This goods opens the parameter form. "K" and the typed 240517 fill the value in
                // column 2 of the first parameter row.
                t.Skenuj("8590330003303");
                t.CekejNa<FrmParametrDataSet>();
                t.Klikni("K");
                t.Napis("txtCarKod", "240517");
                t.Cekej(() => t.Radky("listParametry")[0][2] == "240517", "hodnota parametru");
                t.Klikni("OK");
                t.CekejNa<FrmKontPrijEANHromad>();
                t.Napis("txtPocetBaleni", "5");
                t.Cekej(() => t.Text("lblInfo") == "Přijato Z3303 5 ks na P33002, celkem 5 z 5", "přijata barva");

                t.Klikni("Seznam zb.");
                t.CekejNa<FrmSeznamZbPrijem>();
                // The first row of the goods list, without its first column, shows pallet, goods
                // code, name and the received 24. The list holds three rows, one per goods booked.
                Assert.Equal(new[] { "P33001", "Z3301", "Šroub M6x40", "24" }, t.Radky("lstSeznamPr")[0].Skip(1));
                Assert.Equal(3, t.Radky("lstSeznamPr").Count);
                t.Klikni("Storno");
                t.CekejNa<FrmKontPrijEANHromad>();

                // Ending asks whether to save, and Yes returns to the main form.
                t.Klikni("Ukončit");
                Assert.Equal("Opravdu uložit data?", t.Odpovez(DialogResult.Yes));
                t.CekejNa<FormHlavni>();
            }
            // P33001 now carries both goods at position D-01-01: 24 of Z3301 and the 2
            // serial-numbered Z3302.
            Assert.Equal(new[] { new[] { "D-01-01", "Z3301", "Šroub M6x40", "24" }, new[] { "D-01-01", "Z3302", "Aku vrtačka 18 V", "2" } }, Obsluha.StavSkladu("P33001", 3));
            Assert.Equal("5", Obsluha.StavSkladu("P33002", 3).Single()[3]);
        }

        /// <summary>
        /// Return document VR33-002 chosen from the document list on the _Big forms. With true,
        /// Obsluha shows the _Big variants, as the awaited form types show.
        /// </summary>
        [Fact]
        public void VratkaZeSeznamuVelke()
        {
            using (var t = new Obsluha(true))
            {
                t.Klikni("5 Kontrola příjmu");
                t.CekejNa<FrmVysklEANCislo_Big>();
                t.Klikni("Seznam dokladů");
                t.CekejNa<FrmSeznamHD_Big>();
                int nRadek = t.Radky("lstHrDoklad").FindIndex(r => r[0] == "VR33-002");
                // The document's row in the list has "1" in column 2, and the opened form then
                // holds 1 in m_lVratka.
                Assert.Equal("1", t.Radky("lstHrDoklad")[nRadek][2]);
                t.Vyber("lstHrDoklad", "VR33-002");
                t.Klikni("OK");
                var frm = t.CekejNa<FrmKontPrijEANHromad_Big>();
                Assert.Equal(1, frm.m_lVratka);

                t.Skenuj("P33003");
                t.Skenuj("8590330003301");
                t.Cekej(() => t.Text("txtPocetBaleni") == "1", "zboží");
                t.Klikni("Zboží NO");
                t.CekejNa<FormInfo_Big>();
                // The list of goods still to receive starts with Z3301 at 0 of 12 and has three
                // rows before anything is booked.
                Assert.Equal(new[] { "Z3301", "Šroub M6x40", "0/12" }, t.Radky("lstZbyva")[0]);
                Assert.Equal(3, t.Radky("lstZbyva").Count);
                t.Klikni("Storno");
                t.CekejNa<FrmKontPrijEANHromad_Big>();
                t.Skenuj("8590330003301");
                t.Cekej(() => t.Text("lblInfo") == "Přijato Z3301 12 ks na P33003, celkem 12 z 12", "přijato 12");

                t.Skenuj("P33003");
                t.Skenuj("8590330003302");
                t.CekejNa<FrmPrijSerCislo_Big>();
                // The interval mode takes a first serial number and a count. Count 1 gives one
                // serial, and the package count becomes 1.
                t.Klikni("Interval");
                t.Napis("txtSerCislo", "SN-B2001", false);
                t.Napis("txtPocet", "1", false);
                t.Klikni("butOK");
                t.CekejNa<FrmKontPrijEANHromad_Big>();
                Assert.Equal("1", t.Text("txtPocetBaleni"));
                t.Skenuj("8590330003302");
                t.Cekej(() => t.Text("lblInfo") == "Přijato Z3302 1 ks na P33003, celkem 1 z 1", "přijata vrtačka");

                t.Skenuj("P33003");
                t.Skenuj("8590330003303");
                t.CekejNa<FrmParametrDataSet_Big>();
                // On the _Big parameter form, the value is scanned rather than typed.
                t.Skenuj("240601");
                t.Cekej(() => t.Radky("listParametry")[0][2] == "240601", "hodnota parametru");
                t.Klikni("OK");
                t.CekejNa<FrmKontPrijEANHromad_Big>();
                t.Skenuj("8590330003303");
                t.Cekej(() => t.Text("lblInfo") == "Přijato Z3303 2 ks na P33003, celkem 2 z 2", "přijata barva");

                t.Klikni("Ukončit");
                Assert.Equal("Opravdu uložit data?", t.Odpovez(DialogResult.Yes));
                t.CekejNa<FormHlavni>();
            }
            // Pallet P33003 ends with quantities 12, 1 and 2, in the order the goods were booked.
            Assert.Equal(new[] { "12", "1", "2" }, Obsluha.StavSkladu("P33003", 3).Select(r => r[3]));
        }

        /// <summary>
        /// Receipt piece by piece: each scan of the goods books exactly one piece.
        /// </summary>
        [Fact]
        public void PoKusech()
        {
            using (var t = new Obsluha())
            {
                t.Klikni("6 Kontrola příjmu po kusech");
                t.CekejNa<FrmVysklEANCislo>();
                t.Skenuj("PR33-003");
                t.CekejNa<FrmKontPrijJedenKS>();
                t.Skenuj("P3301");
                t.Cekej(() => t.Text("lblInfo") == "Paleta P3301 (D-01-02)", "paleta");
                // Three scans give running totals of 1, 2 and 3 of 3. The final stock of 9
                // includes these three pieces.
                for (int i = 1; i <= 3; i++)
                {
                    t.Skenuj("8590330003301");
                    t.Cekej(() => t.Text("lblInfo") == "Přijato Z3301 1 ks na P3301, celkem " + i + " z 3", i + ". kus");
                }
                t.Klikni("Ukončit");
                Assert.Equal("Opravdu uložit data?", t.Odpovez(DialogResult.Yes));
                t.CekejNa<FormHlavni>();
            }
            Assert.Equal(new[] { "D-01-02", "Z3301", "Šroub M6x40", "9" }, Obsluha.StavSkladu("P3301", 3).Single());
        }

        /// <summary>
        /// Goods not on the document, and ending with less than the document quantity.
        /// </summary>
        [Fact]
        public void ZboziMimoDokladARozdilPriUkonceni()
        {
            using (var t = new Obsluha())
            {
                t.Klikni("5 Kontrola příjmu");
                t.CekejNa<FrmVysklEANCislo>();
                t.Skenuj("PR33-004");
                t.CekejNa<FrmKontPrijEANHromad>();
                t.Skenuj("P33004");
                t.Skenuj("8590330003304");
                // Answering No leaves the goods field empty. The next scan asks the same question,
                // and Yes accepts the goods.
                string szOtazka = t.Odpovez(DialogResult.No);
                Assert.Equal("Zboží není na dokladu nebo je na jiné paletě. Chcete ho přesto přijmout?", szOtazka);
                Assert.Equal("", t.Text("txtCislo"));
                t.Skenuj("8590330003304");
                Assert.Equal(szOtazka, t.Odpovez(DialogResult.Yes));
                t.Cekej(() => t.Text("txtCislo") == "Z3304", "zboží po potvrzení");
                t.Skenuj("8590330003304");
                // The goods outside the document is booked at 100 ks against a document quantity
                // of 0.
                t.Cekej(() => t.Text("lblInfo") == "Přijato Z3304 100 ks na P33004, celkem 100 z 0", "přijato mimo doklad");

                t.Skenuj("P33004");
                t.Skenuj("8590330003301");
                t.Cekej(() => t.Text("txtCislo") == "Z3301", "zboží");
                t.Napis("txtPocetBaleni", "1");
                // One package of 12 leaves Z3301 at 12 of 24, which triggers the difference
                // question when the task ends.
                t.Cekej(() => t.Text("lblInfo") == "Přijato Z3301 12 ks na P33004, celkem 12 z 24", "přijata polovina");

                t.Klikni("Ukončit");
                t.Odpovez(DialogResult.Yes);
                // After the save question, the difference is asked about. No keeps the task open,
                // and the second attempt answers Yes to both questions.
                Assert.Equal("Načtené množství se liší od dokladu. Chcete přesto ukončit?", t.Odpovez(DialogResult.No));
                t.CekejNa<FrmKontPrijEANHromad>();
                t.Klikni("Ukončit");
                t.Odpovez(DialogResult.Yes);
                t.Odpovez(DialogResult.Yes);
                t.CekejNa<FormHlavni>();
            }
            // P33004 holds the 100 booked outside the document and the 12 booked on it.
            Assert.Equal(new[] { "100", "12" }, Obsluha.StavSkladu("P33004", 3).Select(r => r[3]));
        }

        [Fact]
        public void ChybnaPaletaNeznameZboziParametryAPreruseni()
        {
            using (var t = new Obsluha())
            {
                t.Klikni("5 Kontrola příjmu");
                t.CekejNa<FrmVysklEANCislo>();
                t.Skenuj("PR33-005");
                t.CekejNa<FrmKontPrijEANHromad>();
                // A goods code scanned before any pallet is answered with the wrong-pallet
                // message.
                t.Skenuj("8590330003303");
                Assert.Equal("Chybná paleta.", t.Odpovez());
                t.Skenuj("P33005");
                // An EAN that matches no goods is rejected before the parameter goods is tried.
                t.Skenuj("8590330009999");
                Assert.Equal("Zboží nebylo nalezeno.", t.Odpovez());

                t.Skenuj("8590330003303");
                t.CekejNa<FrmParametrDataSet>();
                // A value of 12AB is refused for this parameter.
                t.Napis("txtCarKod", "12AB");
                Assert.Equal("Chybná hodnota parametru.", t.Odpovez());
                t.Klikni("OK");
                // OK with a mandatory parameter left empty is refused.
                Assert.Equal("Nejsou vyplněny všechny povinné parametry.", t.Odpovez());
                t.Klikni("Konec");
                // Leaving the parameter form with Yes returns to the receipt form with both pallet
                // and goods cleared.
                t.Odpovez(DialogResult.Yes);
                t.CekejNa<FrmKontPrijEANHromad>();
                Assert.Equal(new[] { "", "" }, new[] { t.Text("txtPaleta"), t.Text("txtCislo") });

                t.Klikni("Přerušit");
                t.CekejNa<FormHlavni>();
            }
            // The direct mode-30 call lists the open documents with the state in column 2. An
            // interrupted document is still listed, because only ended ones are left out.
            Assert.Equal("přerušený", Prij2("", 30, 1).Tables[0].Select("Cislo = 'PR33-005'").Single()[2]);
        }

        [Fact]
        public void ExpiraceASarze()
        {
            using (var t = new Obsluha())
            {
                t.Klikni("5 Kontrola příjmu");
                t.CekejNa<FrmVysklEANCislo>();
                t.Skenuj("PR33-006");
                t.CekejNa<FrmKontPrijEANHromad>();
                t.Skenuj("P33006");
                t.Skenuj("8590330003305");
                t.CekejNa<FrmParametr>();
                // The expiry prompt shows the goods, the amount received so far (0 of 20) and the
                // RRMMDD format.
                Assert.Equal("Z3305: přijato 0 z 20 ks, zadejte datum expirace (RRMMDD)", t.Text("lblInfo"));
                // Read as RRMMDD, 261340 has month 13 and day 40, so it is refused and the form
                // waits for another value.
                t.Napis("txtSerCislo", "261340");
                Assert.Equal("Špatný fotmát datumu expirace. Zadejte znovu.", t.Odpovez());
                t.Napis("txtSerCislo", "261231");
                t.CekejNa<FrmKontPrijEANHromad>();
                t.Napis("txtPocetBaleni", "1");
                t.Cekej(() => t.Text("lblInfo") == "Přijato Z3305 10 ks na P33006, celkem 10 z 20", "první expirace");

                t.Skenuj("P33006");
                t.Skenuj("8590330003305");
                t.CekejNa<FrmParametr>();
                // A long scanned code is accepted in place of a typed date. The final stock check
                // expects this second lot to carry 270630.
                t.Skenuj("020859033000330515270630");
                t.CekejNa<FrmKontPrijEANHromad>();
                t.Napis("txtPocetBaleni", "1");
                // Two packages of 10 with different expiry dates together fill the 20 on the
                // document.
                t.Cekej(() => t.Text("lblInfo") == "Přijato Z3305 10 ks na P33006, celkem 20 z 20", "druhá expirace");

                t.Skenuj("P33006");
                t.Skenuj("8590330003306");
                t.CekejNa<FrmParametr>();
                // A typed "L" is answered that the batch must be filled. The scanned L2405-A is
                // then accepted.
                t.Napis("txtSerCislo", "L");
                Assert.Equal("Šarže musí být vyplněna.", t.Odpovez());
                t.Skenuj("L2405-A");
                t.CekejNa<FrmKontPrijEANHromad>();
                t.Napis("txtPocetBaleni", "5");
                t.Cekej(() => t.Text("lblInfo") == "Přijato Z3306 5 ks na P33006, celkem 5 z 5", "šarže");

                t.Klikni("Ukončit");
                t.Odpovez(DialogResult.Yes);
                t.CekejNa<FormHlavni>();
            }
            // Rows looked up by EAN give the quantity in column 3 and the expiry date or batch in
            // column 4. The two expiry dates stay as separate rows of 10.
            Assert.Equal(new[] { "10 261231", "10 270630" }, Obsluha.StavSkladu("8590330003305", 1).Select(r => r[3] + " " + r[4]));
            Assert.Equal("5 L2405-A", Obsluha.StavSkladu("8590330003306", 1).Select(r => r[3] + " " + r[4]).Single());
        }

        /// <summary>_Big: an expiry typed key by key keeps its zeros (a '0' from the box is no undo) and is booked.</summary>
        [Fact]
        public void ExpiraceSNulouVelke()
        {
            using (var t = new Obsluha(true))
            {
                t.Klikni("5 Kontrola příjmu");
                t.CekejNa<FrmVysklEANCislo_Big>();
                t.Skenuj("PR33-007");
                t.CekejNa<FrmKontPrijEANHromad_Big>();
                t.Skenuj("P33007");
                t.Skenuj("8590330003307");
                t.CekejNa<FrmParametr_Big>();
                // NapisKlavesami sends each character as a key, so the zeros in 270105 go through
                // the box's own key handling.
                t.NapisKlavesami("txtSerCislo", "270105");
                t.CekejNa<FrmKontPrijEANHromad_Big>();
                t.Napis("txtPocetBaleni", "1");
                t.Cekej(() => t.Text("lblInfo") == "Přijato Z3307 10 ks na P33007, celkem 10 z 10", "expirace");
                t.Klikni("Ukončit");
                t.Odpovez(DialogResult.Yes);
                t.CekejNa<FormHlavni>();
            }
            Assert.Equal("10 270105", Obsluha.StavSkladu("8590330003307", 1).Select(r => r[3] + " " + r[4]).Single());
        }

        /// <summary>A BHT_Kont_Prij2_EAN_V2 call of the test itself, which must succeed.</summary>
        private static DataSet Prij2(string szKod, int nRezim, int nTyp)
        {
            // Placeholders for the ref outputs, which the test does not read.
            string a = "", b = "", c = "", d = "", e = "", f = "";
            // nStatus starts at 999, so the assertion that it is 0 proves that the server set it.
            int g = 0, h = 0, i = 0, j = 0, nStatus = 999;
            double k = 0, l = 0;
            // Calls the server object directly, without the client. The code, mode and type sit at
            // the positions given by the parameter names.
            DataSet ds = Obsluha.Server().BHT_Kont_Prij2_EAN_V2(1, 1, 0, szKod, 0, 1, "", "", "", "", 0, nRezim, nTyp, 0, "", 0,
                ref a, ref b, ref c, ref d, ref g, ref e, ref k, ref f, ref l, ref h, ref i, ref j, ref nStatus);
            // A nonzero status fails the test here, before any caller uses the DataSet.
            Assert.Equal(0, nStatus);
            return ds;
        }
    }
}
