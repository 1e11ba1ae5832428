/*
 * UI tests for picking bulk documents: each one drives the picking forms through Obsluha by
 * clicking, scanning, typing and answering message boxes, then checks the result against the
 * server. Each test reads pallet quantities with NaPalete before it starts and reads them again at
 * the end, so it asserts on the amount taken rather than on absolute stock. Most tests open a
 * document through OtevriDoklad and pick lines with Vyskladni and ZadejPocet. After the main form
 * returns, StavDokladu checks that the document has left the picking list. Vyskl2 is the direct
 * server call behind StavDokladu, and it can also act as another terminal.
 */
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace TalteFen.Tests
{
    /// <summary>Picking of a bulk document (1 Vyskladnění, nTyp 30) and its DRAVARIO variant.</summary>
    [Collection("UI")]
    public class VyskladneniTest
    {
        /// <summary>
        /// The message every completed picking ends with; tests that finish a document assert it as
        /// the last box.
        /// </summary>
        private const string Konec = "Doklad je vyskladněn, není další položka.";

        /// <summary>
        /// Both variants run the same flow. bVelke is passed to Obsluha and also selects the _Big
        /// form names the test waits for, and each variant uses its own document.
        /// </summary>
        [Theory]
        [InlineData(false, "HD30-001")]
        [InlineData(true, "HD30-002")]
        public void DokladVyskladnenDoKonce(bool bVelke, string szDoklad)
        {
            using (var t = new Obsluha(bVelke))
            {
                // Read before any picking, so the final assertion expects 5, 3 and 2 less on the
                // three pallets.
                double fMouka = NaPalete("P3001", "Z3001"), fCukr = NaPalete("P3002", "Z3002"), fOlej = NaPalete("P3003", "Z3003");
                string szFormular = bVelke ? "FrmVyskladEANHromad_Big" : "FrmVyskladEANHromad";
                OtevriDoklad(t, szDoklad, szFormular);
                Vyskladni(t, "P3001", "8590300000011", "5");
                // After the first of three lines the info label is expected to read the document
                // number followed by 1/3.
                Assert.Equal(szDoklad + ": 1/3", t.Text("lblInfo"));
                Vyskladni(t, "P3002", "8590300000028", "3");
                // The second line is done, so the form now proposes the oil line at position
                // B-02-01 with 2 pieces.
                Assert.Equal(new[] { "B-02-01", "Z3003", "Olej slunečnicový 1 l", "2" }, new[] { t.Text("txtPozice"), t.Text("txtZbozi"), t.Text("txtNazev"), t.Text("txtPocet") });

                // the oil has a batch to collect before its count
                Vyskladni(t, "P3003", "8590300000035", null);
                // Because the count was skipped, the batch parameter form opens before the count
                // field can be used.
                t.CekejNa(bVelke ? "FrmParametrDataSet_Big" : "FrmParametrDataSet");
                t.Cekej(() => t.Text("lblParametr") == "Naskenujte parametr(Šarže)", "vybraná šarže");
                t.Skenuj("230115");
                // The first row's fifth column reads OK once the scanned batch has been accepted.
                t.Cekej(() => t.Radky("listParametry")[0][4] == "OK", "uložená šarže");
                t.Klikni("OK");
                t.CekejNa(szFormular);
                ZadejPocet(t, "2");
                Assert.Equal(Konec, t.Odpovez());
                t.CekejNa<FormHlavni>();
                // Each pallet has lost exactly the count that was confirmed for its line.
                Assert.Equal(new[] { fMouka - 5, fCukr - 3, fOlej - 2 }, new[] { NaPalete("P3001", "Z3001"), NaPalete("P3002", "Z3002"), NaPalete("P3003", "Z3003") });
                Assert.Null(StavDokladu(szDoklad));
            }
        }

        /// <summary>
        /// The line asks for 5 pieces of Z3001 on P3001, and the test uses the lot on P3004 to
        /// cover the shortfall.
        /// </summary>
        [Fact]
        public void SpatnaPaletaPrekrocenyPocetAJineLoto()
        {
            using (var t = new Obsluha())
            {
                double fP3001 = NaPalete("P3001", "Z3001"), fP3004 = NaPalete("P3004", "Z3001");
                OtevriDoklad(t, "HD30-004", "FrmVyskladEANHromad");
                t.SkenujDo("txtPaleta", "P3004");
                // P3004 is not the pallet of the current line, so the scan is rejected.
                Assert.Equal("Špatné číslo palety!", t.Odpovez());
                Vyskladni(t, "P3001", "8590300000011", "6");
                // 6 is more than the line's 5 pieces, so the count is refused.
                Assert.Equal("Překročen maximální počet kusů!", t.Odpovez());

                // 2 found on P3001, the other 3 from the lot on P3004
                t.Napis("txtPocet", "2", false);
                t.Klikni("Není");
                t.CekejNa("FormInfo");
                // FormInfo lists the single other lot. Its quantity is compared with fP3004
                // formatted in the current culture.
                Assert.Equal(new[] { "P3004", "B-03-01", "Z3001", "Mouka hladká 1 kg", fP3004.ToString() }, t.Radky("lstZbyva").Single());
                t.Klikni("Vyber loto");
                t.CekejNa("FrmVyskladEANHromad");
                // The form switches to P3004 and proposes the remaining 3, from 5 minus the 2
                // confirmed.
                t.Cekej(() => t.Text("txtPaleta") == "P3004" && t.Text("txtPocet") == "3", "zbytek z P3004");
                Vyskladni(t, "P3004", "8590300000011", "3");
                Assert.Equal(Konec, t.Odpovez());
                t.CekejNa<FormHlavni>();
                Assert.Equal(new[] { fP3001 - 2, fP3004 - 3 }, new[] { NaPalete("P3001", "Z3001"), NaPalete("P3004", "Z3001") });
            }
        }

        /// <summary>
        /// Tests taking over a line from another terminal, then switching pallet and position, and
        /// finally reporting it missing.
        /// </summary>
        [Fact]
        public void PrevzetiJinaPaletaJinaPoziceANeni()
        {
            using (var t = new Obsluha(true))
            {
                double fP3001 = NaPalete("P3001", "Z3001"), fP3004 = NaPalete("P3004", "Z3001");
                // another terminal holds the only line
                Assert.Equal(0, Vyskl2(2, 3005, "", 3).nErr);
                t.Klikni("1 Vyskladnění");
                t.CekejNa("FrmVysklEANCislo_Big");
                t.Skenuj("HD30-005");
                // Answering Yes takes the line over for this terminal.
                Assert.Equal("Chcete převzít poslední položku pro vyskladnění?", t.Odpovez(DialogResult.Yes));
                t.CekejNa("FrmVyskladEANHromad_Big");
                t.Cekej(() => t.Text("txtPaleta") == "P3001", "převzatá položka");

                t.Klikni("Jiná paleta");
                t.CekejNa("FrmJinaPaleta_Big");
                t.SkenujDo("txtPaleta", "P3004");
                t.CekejNa("FrmVyskladEANHromad_Big");
                Assert.Equal("P3004", t.Text("txtPaleta"));

                t.Klikni("Jiná pozice");
                t.CekejNa("FormInfo_Big");
                // On this list the position comes first and the pallet second, unlike the lot list
                // in the other test.
                Assert.Equal(new[] { "B-01-01", "P3001", "Mouka hladká 1 kg", fP3001.ToString() }, t.Radky("lstZbyva").Single());
                t.Klikni("Vyber pozici");
                t.CekejNa("FrmVyskladEANHromad_Big");
                t.Cekej(() => t.Text("txtPaleta") == "P3001", "položka z pozice B-01-01");

                t.Klikni("Není");
                t.CekejNa("FormInfo_Big");
                // Declining another lot while nothing has been picked ends the document, so the
                // stock at the end is unchanged.
                t.Klikni("Není loto");
                Assert.Equal(Konec, t.Odpovez());
                t.CekejNa<FormHlavni>();
                Assert.Equal(new[] { fP3001, fP3004 }, new[] { NaPalete("P3001", "Z3001"), NaPalete("P3004", "Z3001") });
                Assert.Null(StavDokladu("HD30-005"));
            }
        }

        /// <summary>
        /// Tests interrupting after one line, resuming from the document list, and then saving with
        /// a line still open.
        /// </summary>
        [Fact]
        public void PreruseniAPokracovaniZeSeznamu()
        {
            using (var t = new Obsluha())
            {
                double fP3001 = NaPalete("P3001", "Z3001"), fP3002 = NaPalete("P3002", "Z3002");
                OtevriDoklad(t, "HD30-003", "FrmVyskladEANHromad");
                Vyskladni(t, "P3001", "8590300000011", "2");
                t.Cekej(() => t.Text("txtPaleta") == "P3002", "druhá položka");
                t.Klikni("Přerušit");
                t.CekejNa<FormHlavni>();
                // While interrupted, the document stays in the picking list with this state.
                Assert.Equal("přerušený", StavDokladu("HD30-003"));

                t.Klikni("1 Vyskladnění");
                t.CekejNa("FrmVysklEANCislo");
                t.Klikni("Seznam dokladů");
                t.CekejNa("FrmSeznamHD");
                t.Vyber("lstHrDoklad", "HD30-003");
                t.Klikni("OK");
                t.CekejNa("FrmVyskladEANHromad");
                t.Cekej(() => t.Text("txtPaleta") == "P3002" && t.Text("txtPocet") == "4", "pokračování druhou položkou");

                t.Klikni("Seznam");
                t.CekejNa("FormInfo");
                // Only the unpicked second line remains, with its 4 pieces.
                Assert.Equal(new[] { "P3002", "B-01-02", "Z3002", "Cukr krupice 1 kg", "4" }, t.Radky("lstZbyva").Single());
                t.Klikni("butStorno");
                t.CekejNa("FrmVyskladEANHromad");

                t.Klikni("Ulož");
                Assert.Equal("Opravdu uložit data?", t.Odpovez(DialogResult.Yes));
                t.CekejNa<FormHlavni>();
                // Only the 2 picked pieces leave P3001. After saving, the document is gone from
                // the list even though P3002 was never picked.
                Assert.Equal(new[] { fP3001 - 2, fP3002 }, new[] { NaPalete("P3001", "Z3001"), NaPalete("P3002", "Z3002") });
                Assert.Null(StavDokladu("HD30-003"));
            }
        }

        /// <summary>
        /// The DRAVARIO form counts scanned labels up to a line total instead of taking a typed
        /// count.
        /// </summary>
        [Fact]
        public void DravarioPoEtiketach()
        {
            using (var t = new Obsluha())
            {
                double fPsi = NaPalete("P3005", "Z3004"), fKocky = NaPalete("P3006", "Z3005");
                OtevriDoklad(t, "HD30-006", "FrmVyskladEANHromadDRAVARIO");
                // The first line starts at 0 of 10 pieces.
                Assert.Equal(new[] { "0", "10", "ks" }, new[] { t.Text("txtPocet"), t.Text("txtPocetCelkem"), t.Text("txtJednotka") });
                t.SkenujDo("txtPaleta", "P3005");
                t.SkenujDo("txtZbozi", "E300401");
                t.Cekej(() => t.Text("txtPocet") == "5", "první etiketa");
                t.SkenujDo("txtZbozi", "E300402");
                // The second label brings the count to the full 10, so the form moves to the next
                // line with a total of 3.
                t.Cekej(() => t.Text("txtPaleta") == "P3006" && t.Text("txtPocetCelkem") == "3", "druhá položka");

                t.SkenujDo("txtPaleta", "P3006");
                t.SkenujDo("txtZbozi", "E300501");
                // The label E300501 would exceed the line total of 3, so it is refused and the
                // count is typed instead.
                Assert.Equal("Nesmíte zadat větší počet než celkový!", t.Odpovez());
                t.Napis("txtPocet", "3");
                Assert.Equal(Konec, t.Odpovez());
                t.CekejNa<FormHlavni>();
                Assert.Equal(new[] { fPsi - 10, fKocky - 3 }, new[] { NaPalete("P3005", "Z3004"), NaPalete("P3006", "Z3005") });
                Assert.Null(StavDokladu("HD30-006"));
            }
        }

        /// <summary>
        /// Waits for any form after the menu click, because the number-entry form's name differs
        /// between the variants. It then waits for the picking form the caller expects.
        /// </summary>
        private static void OtevriDoklad(Obsluha t, string szDoklad, string szFormular)
        {
            t.Klikni("1 Vyskladnění");
            t.CekejNa<Form>();
            t.Skenuj(szDoklad);
            t.CekejNa(szFormular);
        }

        /// <summary>One line: the pallet, the goods and (unless null) the count with Enter.</summary>
        internal static void Vyskladni(Obsluha t, string szPaleta, string szEan, string szPocet)
        {
            // Waiting until the form proposes this pallet keeps the scans from landing on an
            // earlier line.
            t.Cekej(() => t.Text("txtPaleta") == szPaleta, "položka na paletě " + szPaleta);
            t.SkenujDo("txtPaleta", szPaleta);
            t.SkenujDo("txtZbozi", szEan);
            if (szPocet != null)
                ZadejPocet(t, szPocet);
        }

        /// <summary>The count with Enter, once the goods has unlocked it.</summary>
        internal static void ZadejPocet(Obsluha t, string szPocet)
        {
            // The count box stays read-only until the goods scan is accepted, so typing earlier
            // would not take effect.
            var pocet = (TextBox)t.Prvek("txtPocet");
            t.Cekej(() => !pocet.ReadOnly, "odemčený počet");
            t.Napis("txtPocet", szPocet);
        }

        /// <summary>Quantity of the goods on a pallet in stock (stock inquiry, mode 16/3).</summary>
        private static double NaPalete(string szPaleta, string szZbozi)
        {
            // Adds up column 3 over all stock rows whose column 1 is the goods, parsed with the
            // invariant culture. The result is 0 when the pallet holds none of that goods.
            return Obsluha.StavSkladu(szPaleta, 3).Where(r => r[1] == szZbozi).Sum(r => double.Parse(r[3], CultureInfo.InvariantCulture));
        }

        /// <summary>The state of a picking document in the document list (mode 30); null when it is finished.</summary>
        private static string StavDokladu(string szDoklad)
        {
            // Column 1 of the mode-30 list holds the document number and column 2 its state.
            // SingleOrDefault gives null when the document is absent and throws if it is listed
            // twice.
            return Vyskl2(1, 0, "", 30).ds.Tables[0].Rows.Cast<DataRow>().Where(r => (string)r[1] == szDoklad).Select(r => (string)r[2]).SingleOrDefault();
        }

        /// <summary>
        /// Calls the server picking method with the other fixed arguments. It discards every ref
        /// output except nErr, which starts at 999 so a call that never sets it does not look like
        /// success.
        /// </summary>
        private static (DataSet ds, int nErr) Vyskl2(int nIDBht, int nIDTask, string szKod, int nRezim)
        {
            string s1 = "", s2 = "", s3 = "", s4 = "", s5 = "", s6 = "", s7 = "";
            int n1 = 0, n2 = 0, nErr = 999;
            double f1 = 0;
            DataSet ds = Obsluha.Server().BHT_Vyskl2_EAN_V2(1, nIDBht, nIDTask, 0, szKod, 0, nRezim, 1,
                ref s1, ref n1, ref s2, ref s3, ref s4, ref s5, ref s6, ref s7, ref f1, ref n2, ref nErr);
            return (ds, nErr);
        }
    }
}
