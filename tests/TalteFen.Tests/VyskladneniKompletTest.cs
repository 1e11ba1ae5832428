/*
 * Runs the dispatch-with-check flow end to end through the terminal screens, then checks the
 * server state directly. Box and pallet contents come from the stock inquiry, and whether a
 * document is still open comes from the open-document list. The tests cover picking into a box and
 * into a new box, a batch parameter, a whole pallet, DRAVARIO labels, interrupting and resuming
 * from the list, taking over from another terminal, another lot or position, and serial numbers.
 * OtevriDoklad starts each run from the main menu. ZpetNa restores focus after the new-box dialog.
 * Vyskl3 lets the test act as a second terminal on the server.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace TalteFen.Tests
{
    /// <summary>Dispatch into pallets and boxes (7 Vyskladnění s kontrolou), variants 50 and DRAVARIO (51).</summary>
    [Collection("UI")]
    public class VyskladneniKompletTest
    {
        /// <summary>
        /// Message shown when the last line is picked; each completed test answers it and then
        /// expects the main form.
        /// </summary>
        private const string Konec = "Doklad je vyskladněn, není další položka.";

        [Theory]
        [InlineData(false, "KP35-001", "B3501", "B3502")]
        [InlineData(true, "KP35-002", "B3511", "B3512")]
        public void DokladVyskladnenDoObalu(bool bVelke, string szDoklad, string szObal, string szNovyObal)
        {
            using (var t = new Obsluha(bVelke))
            {
                // The suffix picks the _Big form names when the large forms are on.
                string sz = bVelke ? "_Big" : "";
                OtevriDoklad(t, szDoklad, "FrmPaleta" + sz);
                Assert.Equal("Hromadný doklad: " + szDoklad, t.Text("lblInfo"));
                // SkenujDo waits for txtPaleta to have the focus, because the form routes a scan
                // by the focused box.
                t.SkenujDo("txtPaleta", szObal);
                t.CekejNa("FrmVyskladneniKomplet" + sz);
                Assert.Equal("Paleta: " + szObal, t.Text("lblInfo2"));
                VyskladneniTest.Vyskladni(t, "P3501", "8590350000011", "4");

                // the rest goes into a new box
                t.Klikni("Nový obal");
                t.CekejNa("FrmJinaPaletaNew" + sz);
                t.SkenujDo("txtPaleta", szNovyObal);
                // ZpetNa is used instead of CekejNa because the next scan into txtPaleta needs the
                // focus to stay there.
                ZpetNa(t, "FrmVyskladneniKomplet" + sz);
                Assert.Equal("Paleta: " + szNovyObal, t.Text("lblInfo2"));
                VyskladneniTest.Vyskladni(t, "P3502", "8590350000028", "3");

                // the glue has a batch to collect before its count
                VyskladneniTest.Vyskladni(t, "P3503", "8590350000035", null);
                t.CekejNa("FrmParametrDataSet" + sz);
                t.Cekej(() => t.Text("lblParametr") == "Naskenujte parametr(Šarže)", "vybraná šarže");
                t.Skenuj("240301");
                // The fifth column of the parameter row turns OK once the scanned batch is stored.
                t.Cekej(() => t.Radky("listParametry")[0][4] == "OK", "uložená šarže");
                t.Klikni("OK");
                t.CekejNa("FrmVyskladneniKomplet" + sz);
                // The glue count is entered only after coming back from the batch dialog; it is
                // the last line, so the end message follows.
                VyskladneniTest.ZadejPocet(t, "2");
                Assert.Equal(Konec, t.Odpovez());
                t.CekejNa<FormHlavni>();
                // Lines picked before "Nový obal" stay in the first box, and the later lines go to
                // the new one: 4 of Z3501 against 3 and 2.
                Assert.Equal(new[] { "Z3501 4" }, VObalu(szObal));
                Assert.Equal(new[] { "Z3502 3", "Z3503 2" }, VObalu(szNovyObal));
                Assert.False(Otevreny(szDoklad));
            }
        }

        /// <summary>Variant 50: picking opens at once, with no box until "Nový obal"; a line that takes a whole pallet (50, 26).</summary>
        [Theory]
        [InlineData(false, "KP35-003", "B3503", "P3504")]
        [InlineData(true, "KP35-004", "B3513", "P3505")]
        public void CelaPaletaANovyObal(bool bVelke, string szDoklad, string szObal, string szCelaPaleta)
        {
            using (var t = new Obsluha(bVelke))
            {
                string sz = bVelke ? "_Big" : "";
                // Variant 50 opens picking straight away, with no FrmPaleta step.
                OtevriDoklad(t, szDoklad, "FrmVyskladneniKomplet" + sz);
                VyskladneniTest.Vyskladni(t, "P3501", "8590350000011", null);
                // Picking before any box is set is refused, so the box is added through "Nový
                // obal" and the same line is picked again.
                Assert.Equal("Špatný obal.", t.Odpovez());
                t.Klikni("Nový obal");
                t.CekejNa("FrmJinaPaletaNew" + sz);
                t.SkenujDo("txtPaleta", szObal);
                ZpetNa(t, "FrmVyskladneniKomplet" + sz);
                VyskladneniTest.Vyskladni(t, "P3501", "8590350000011", "2");

                // The next line proposes the whole pallet with its count of 10. Scanning that
                // pallet itself as the box finishes the document, and its content is then reported
                // under the pallet's own code.
                t.Cekej(() => t.Text("txtPaleta") == szCelaPaleta && t.Text("txtPocet") == "10", "celá paleta");
                t.SkenujDo("txtPaleta", szCelaPaleta);
                Assert.Equal(Konec, t.Odpovez());
                t.CekejNa<FormHlavni>();
                Assert.Equal(new[] { "Z3501 2" }, VObalu(szObal));
                Assert.Equal(new[] { "Z3504 10" }, VObalu(szCelaPaleta));
                Assert.False(Otevreny(szDoklad));
            }
        }

        /// <summary>DRAVARIO (51): the small screen from both entry forms; labels add their quantity (2/11), a typed count (2/22).</summary>
        [Theory]
        [InlineData(false, "KP35-005", "B3505")]
        [InlineData(true, "KP35-006", "B3515")]
        public void DravarioPoEtiketach(bool bVelke, string szDoklad, string szObal)
        {
            using (var t = new Obsluha(bVelke))
            {
                // The same form name is expected whatever bVelke is.
                OtevriDoklad(t, szDoklad, "FrmVyskladneniKompletDRAVARIO");
                // Before any scan the screen proposes pallet P3507 with 0 of 8 pieces counted.
                Assert.Equal(new[] { "P3507", "0", "8", "ks" }, new[] { t.Text("txtPaleta"), t.Text("txtPocet"), t.Text("txtPocetCelkem"), t.Text("txtJednotka") });
                t.Klikni("Nový obal");
                t.CekejNa("FrmJinaPaletaNew");
                t.SkenujDo("txtPaleta", szObal);
                ZpetNa(t, "FrmVyskladneniKompletDRAVARIO");
                t.SkenujDo("txtPaleta", "P3507");
                t.SkenujDo("txtZbozi", "E350501");
                // The first label sets the count to 4. The second adds its own quantity, which
                // brings it to 8, the line total, so the screen moves on to P3508.
                t.Cekej(() => t.Text("txtPocet") == "4", "první etiketa");
                t.SkenujDo("txtZbozi", "E350502");
                t.Cekej(() => t.Text("txtPaleta") == "P3508" && t.Text("txtPocetCelkem") == "3", "druhá položka");

                t.SkenujDo("txtPaleta", "P3508");
                // Napis sets the count and presses Enter, and that completes the last line.
                t.Napis("txtPocet", "3");
                Assert.Equal(Konec, t.Odpovez());
                t.CekejNa<FormHlavni>();
                Assert.Equal(new[] { "Z3505 8", "Z3506 3" }, VObalu(szObal));
                Assert.False(Otevreny(szDoklad));
            }
        }

        /// <summary>A pallet in stock is no box; "Přerušit" on the pallet screen; the document again from the list, "Seznam" and "Ulož".</summary>
        [Fact]
        public void PreruseniAPokracovaniZeSeznamu()
        {
            using (var t = new Obsluha())
            {
                OtevriDoklad(t, "KP35-007", "FrmPaleta");
                // P3501 is a stock pallet, so it is rejected as a dispatch box.
                t.SkenujDo("txtPaleta", "P3501");
                Assert.Equal("Chybná paleta.", t.Odpovez());
                t.Klikni("Přerušit");
                t.CekejNa<FormHlavni>();
                // "Přerušit" leaves the document open on the server, which is what lets it be
                // picked from the list below.
                Assert.True(Otevreny("KP35-007"));

                t.Klikni("7 Vyskladnění s kontrolou");
                t.CekejNa("FrmVysklAKontrola");
                t.Klikni("Seznam dokladů");
                t.CekejNa("FrmSeznamHD");
                // Vyber marks only the row whose first column matches and clears every other
                // selection.
                t.Vyber("lstHrDoklad", "KP35-007");
                t.Klikni("OK");
                t.CekejNa("FrmPaleta");
                t.SkenujDo("txtPaleta", "B3507");
                t.CekejNa("FrmVyskladneniKomplet");
                VyskladneniTest.Vyskladni(t, "P3501", "8590350000011", "2");
                // After 2 of P3501 the next proposed line is P3502 with 5.
                t.Cekej(() => t.Text("txtPaleta") == "P3502" && t.Text("txtPocet") == "5", "druhá položka");

                t.Klikni("butZbyva");
                t.CekejNa("FormInfo");
                // The only line left is the P3502 one, with its 5 pieces.
                Assert.Equal(new[] { "P3502", "E-01-02", "Z3502", "Matice M8 (100 ks)", "5" }, t.Radky("lstZbyva").Single());
                t.Klikni("butStorno");
                t.CekejNa("FrmVyskladneniKomplet");
                // Saving with that line still unpicked closes the document anyway: only Z3501 2
                // ends in B3507, and the document is no longer open.
                t.Klikni("butUlozit");
                Assert.Equal("Opravdu uložit data?", t.Odpovez(DialogResult.Yes));
                t.CekejNa<FormHlavni>();
                Assert.Equal(new[] { "Z3501 2" }, VObalu("B3507"));
                Assert.False(Otevreny("KP35-007"));
            }
        }

        /// <summary>The last line taken over from another terminal (105, 24), part from another lot (22, 21), another position (23), the rest not there (2/0).</summary>
        [Fact]
        public void PrevzetiJineLotoAJinaPozice()
        {
            using (var t = new Obsluha(true))
            {
                // The pallet's stock is read first, so later checks use it minus the 2 picked
                // rather than a fixed number.
                double fP3501 = NaPalete("P3501");
                // Terminal 2 works the document on the server first. This is why terminal 1 is
                // then asked to take over its last line.
                Assert.Equal(0, Vyskl3(2, 3508, "KP35-008", 3));
                OtevriDoklad(t, "KP35-008", "FrmPaleta_Big");
                t.SkenujDo("txtPaleta", "B3508");
                Assert.Equal("Chcete převzít poslední položku pro vyskladnění?", t.Odpovez(DialogResult.Yes));
                t.CekejNa("FrmVyskladneniKomplet_Big");
                t.Cekej(() => t.Text("txtPaleta") == "P3501", "převzatá položka");

                // 2 found on P3501, the other 4 from the lot on P3506
                t.Napis("txtPocet", "2", false);
                t.Klikni("butNeni");
                t.CekejNa("FormInfo_Big");
                Assert.Equal(new[] { "P3506", "E-03-01", "Z3501", "Šroub M8x40 (100 ks)", "50" }, t.Radky("lstZbyva").Single());
                t.Klikni("Vyber loto");
                t.CekejNa("FrmVyskladneniKomplet_Big");
                // Choosing the lot moves the line to P3506 for the remaining 4.
                t.Cekej(() => t.Text("txtPaleta") == "P3506" && t.Text("txtPocet") == "4", "zbytek z P3506");

                t.Klikni("Jiná pozice");
                t.CekejNa("FormInfo_Big");
                // The other position offers P3501 with its stock less the 2 taken; for example,
                // with 100 before the test the row shows 98, formatted with the current culture.
                Assert.Equal(new[] { "E-01-01", "P3501", "Šroub M8x40 (100 ks)", (fP3501 - 2).ToString() }, t.Radky("lstZbyva").Single());
                t.Klikni("Vyber pozici");
                t.CekejNa("FrmVyskladneniKomplet_Big");
                t.Cekej(() => t.Text("txtPaleta") == "P3501", "položka z pozice E-01-01");
                t.Klikni("butNeni");
                t.CekejNa("FormInfo_Big");
                // "Není loto" leaves the rest unpicked and ends the document.
                t.Klikni("Není loto");
                Assert.Equal(Konec, t.Odpovez());
                t.CekejNa<FormHlavni>();
                Assert.Equal(new[] { "Z3501 2" }, VObalu("B3508"));
                // P3501 lost only the 2 picked and P3506 kept all 50, so nothing was taken from
                // the other lot or position.
                Assert.Equal(new[] { fP3501 - 2, 50 }, new[] { NaPalete("P3501"), NaPalete("P3506") });
                Assert.False(Otevreny("KP35-008"));
            }
        }

        /// <summary>Serial goods (#11 = 0): the serials are read on the picking line (Vyd2 47/49), their count is the quantity.</summary>
        [Theory]
        [InlineData(false, "KP35-009", 3509, "B3509")]
        [InlineData(true, "KP35-010", 3510, "B3519")]
        public void SerioveCislaDoObalu(bool bVelke, string szDoklad, int nIDDokladu, string szObal)
        {
            using (var t = new Obsluha(bVelke))
            {
                string sz = bVelke ? "_Big" : "";
                OtevriDoklad(t, szDoklad, "FrmPaleta" + sz);
                t.SkenujDo("txtPaleta", szObal);
                t.CekejNa("FrmVyskladneniKomplet" + sz);
                // No count is passed because the serial-number screen opens instead.
                VyskladneniTest.Vyskladni(t, "P3509", "8590350000073", null);
                t.CekejNa("FrmVydejSerCislo" + sz);
                Assert.Equal("Sériová čísla: 0 z 2", t.Text("lblInfo"));
                string szSn = "SN35070" + (bVelke ? "1" : "0");
                t.Skenuj(szSn + "1");
                // The same serial scanned twice is refused with a message, and the counter stays
                // at 1.
                t.Skenuj(szSn + "1");
                Assert.Equal("Sériové číslo již bylo načteno.", t.Odpovez());
                t.Skenuj(szSn + "2");
                t.Cekej(() => t.Text("lblInfo") == "Sériová čísla: 2 z 2", "načtená čísla");
                KontrolaVydejeTest.CekejNaSkener(t);
                t.Klikni("butOK");

                t.CekejNa("FrmVyskladneniKomplet" + sz);
                var pocet = (TextBox)t.Prvek("txtPocet");
                // The count comes from the 2 serials and is read-only; the condition runs on the
                // UI thread through Cekej.
                t.Cekej(() => pocet.Text == "2" && pocet.ReadOnly, "počet ze sériových čísel");
                // Enter is raised as a key press on the read-only box, since Napis would replace
                // its text.
                t.Proved(() => Obsluha.Stiskni(pocet, '\r'));
                Assert.Equal(Konec, t.Odpovez());
                t.CekejNa<FormHlavni>();
                Assert.Equal(new[] { "Z3507 2" }, VObalu(szObal));
                // The server holds both serials for the document and goods, in scan order.
                Assert.Equal(new[] { szSn + "1", szSn + "2" }, KontrolaVydejeTest.SerioveCisla(nIDDokladu, "Z3507"));
            }
        }

        /// <summary>
        /// Opens a document from the main menu. CekejNa&lt;Form&gt; waits for any non-message form
        /// after the click, and the scan then goes wherever the scan bar is on. szFormular is the
        /// first screen expected, which differs by variant.
        /// </summary>
        private static void OtevriDoklad(Obsluha t, string szDoklad, string szFormular)
        {
            t.Klikni("7 Vyskladnění s kontrolou");
            t.CekejNa<Form>();
            t.Skenuj(szDoklad);
            t.CekejNa(szFormular);
        }



        /// <summary>
        /// Back on the picking screen from "Nový obal": the screen puts the focus on txtPaleta as the
        /// dialog closes, but under Xvfb without a window manager the focus events of the closed
        /// window come later and can take it away again; wait until it stays there (set it again if
        /// it went).
        /// </summary>
        private static void ZpetNa(Obsluha t, string szFormular)
        {
            // After the new-box dialog closes, the focus may move away from txtPaleta when the
            // closed window's focus events arrive late.
            t.CekejNa(szFormular);
            Control pole = t.Prvek("txtPaleta");
            DateTime konec = DateTime.Now.AddSeconds(3);
            // The focus has to hold for 5 checks in a row, 50 ms apart. Whenever it is lost it is
            // set again and nStale restarts at -1, which the loop increment turns into 0. The loop
            // gives up after 3 s either way.
            for (int nStale = 0; nStale < 5 && DateTime.Now < konec; nStale++)
            {
                Thread.Sleep(50);
                if (t.Na(() => pole.Focused))
                    continue;
                t.Na(() => pole.Focus());
                nStale = -1;
            }
        }

        /// <summary>Content of a box or pallet at dispatch (stock inquiry, mode 16/4) as "goods quantity".</summary>
        private static List<string> VObalu(string szPaleta)
        {
            // StavSkladu rows lack the hidden id, so r[0] is the goods and r[2] the quantity.
            // Sorting makes the list independent of server order, for example "Z3502 3" before
            // "Z3503 2".
            return Obsluha.StavSkladu(szPaleta, 4).Select(r => r[0] + " " + r[2]).OrderBy(s => s).ToList();
        }

        /// <summary>Quantity on a pallet in stock (stock inquiry, mode 16/3).</summary>
        private static double NaPalete(string szPaleta)
        {
            // Column 3 is the quantity, parsed in the invariant culture and summed over all rows
            // of the pallet; a pallet with no rows gives 0.
            return Obsluha.StavSkladu(szPaleta, 3).Sum(r => double.Parse(r[3], CultureInfo.InvariantCulture));
        }

        /// <summary>Whether the document is still in the list of open dispatch documents (mode 30).</summary>
        private static bool Otevreny(string szDoklad)
        {
            string s1 = "", s2 = "", s3 = "", s4 = "", s5 = "", s6 = "", s7 = "";
            int n1 = 0, n2 = 0, nErr = 999;
            double f1 = 0;
            DataSet ds = Obsluha.Server().BHT_Vyskl3_EAN_V2(1, 1, 0, "", 0, "", 0, 30, 1,
                ref s1, ref n1, ref s2, ref s3, ref s4, ref s5, ref s6, ref s7, ref f1, ref n2, ref nErr);
            // Column 1 of each row holds the document code; the document counts as open when any
            // row matches.
            return ds.Tables[0].Rows.Cast<DataRow>().Any(r => (string)r[1] == szDoklad);
        }

        private static int Vyskl3(int nIDBht, int nIDTask, string szKod, int nRezim)
        {
            string s1 = "", s2 = "", s3 = "", s4 = "", s5 = "", s6 = "", s7 = "";
            int n1 = 0, n2 = 0, nErr = 999;
            double f1 = 0;
            // The error code is the only output read; nIDBht stands for the terminal doing the
            // call.
            Obsluha.Server().BHT_Vyskl3_EAN_V2(1, nIDBht, nIDTask, "", 0, szKod, 0, nRezim, 1,
                ref s1, ref n1, ref s2, ref s3, ref s4, ref s5, ref s6, ref s7, ref f1, ref n2, ref nErr);
            return nErr;
        }
    }
}
