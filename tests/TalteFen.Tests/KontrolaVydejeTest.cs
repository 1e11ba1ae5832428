/*
 * Drives the issue check opened from the main menu through the document-number screen, at both
 * screen sizes and in the DRAVARIO variant. Each test scans goods and lets the screen fill
 * quantity, position or batch, then confirms the line with position and package scans. At the end
 * it asks the server, through OtevriDoklad, for the result code of reopening the saved document
 * and expects 7. The cases cover a full check, a refused over-count and wrong position, an
 * interruption resumed from the document list, and serial numbers with a duplicate, a deletion and
 * an interval. They also cover a package-code scan type and several goods in one package. The
 * helpers at the end are shared with the other check tests.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace TalteFen.Tests
{
    /// <summary>Issue check, nTyp 31 ("2 Kontrola výdeje"): FrmVysklEANCislo → FrmKontVydEANHromad(_Big).</summary>
    [Collection("UI")]
    public class KontrolaVydejeTest
    {
        /// <summary>
        /// Each screen size gets its own document, so the two runs never share one.
        /// </summary>
        [Theory]
        [InlineData(false, "VY31-001")]
        [InlineData(true, "VY31-002")]
        public void DokladZkontrolovanACelyUlozen(bool bVelke, string szDoklad)
        {
            using (var t = new Obsluha(bVelke))
            {
                t.Klikni("2 Kontrola výdeje");
                t.Skenuj(szDoklad);
                t.CekejNa(bVelke ? "FrmKontVydEANHromad_Big" : "FrmKontVydEANHromad");

                t.Skenuj("8590310003101");
                t.Cekej(() => t.Text("txtPocet") == "3", "počet 3 ke kontrole");
                Assert.Equal(new[] { "Z3101", "C-01-01" }, new[] { t.Text("txtZbozi"), t.Text("txtPozice") });
                // After count, position and package, the info line sums what was sent: 3 of the 3
                // on the line, into package OB31001.
                Zkontroluj(t, "3", "C-01-01", "OB31001");
                Assert.Equal("Z3101: 3 z 3 ks, obal OB31001", t.Text("lblInfo"));

                t.Skenuj("8590310003102");
                t.Cekej(() => t.Text("txtSarze") == "S3102", "šarže S3102");
                // The second goods is sent into the same package OB31001 as the first.
                Zkontroluj(t, "2", "C-01-02", "OB31001");

                t.Klikni("butZbyva");
                t.CekejNa(bVelke ? "FormInfo_Big" : "FormInfo");
                Assert.Empty(t.Radky("lstZbyva"));
                t.Klikni("butStorno");

                t.Klikni("butUlozit");
                // Nothing remains unchecked here, so one Yes saves. With lines still short, a
                // second question follows, as in the next test.
                Assert.Equal("Opravdu uložit data?", t.Odpovez(DialogResult.Yes));
                t.CekejNa<FormHlavni>();
                Assert.Equal(7, OtevriDoklad(szDoklad));
            }
        }

        [Fact]
        public void SpatnaPoziceNadpocetPreruseniAUlozeniSChybejicimi()
        {
            using (var t = new Obsluha())
            {
                t.Klikni("2 Kontrola výdeje");
                t.CekejNa<FrmVysklEANCislo>();
                t.Napis("txtDoklad", "VY31-003");
                t.CekejNa("FrmKontVydEANHromad");

                t.Skenuj("8590310003101");
                t.Cekej(() => t.Text("txtPocet") == "5", "počet 5 ke kontrole");
                // 6 is more than the 5 the screen filled in.
                t.Napis("txtPocet", "6");
                // Leaving the quantity checks it against the maximum and sends the focus back.
                Control pozice = t.Prvek("txtPozice");
                Control pocet = t.Prvek("txtPocet");
                t.Proved(() => pozice.Focus());
                Assert.Equal("Překročen maximální počet kusů!", t.Odpovez());
                t.Cekej(() => pocet.Focused, "návrat do počtu");
                // The accepted count is 2, which leaves 3 of the 5 unchecked for the resume below.
                t.Napis("txtPocet", "2");
                t.Skenuj("C-02-02");
                // Only C-02-01 is then accepted as the position of this line.
                Assert.Equal("Špatné číslo pozice!", t.Odpovez());
                t.Skenuj("C-02-01");
                t.Skenuj("OB31003");
                t.Cekej(() => t.Text("lblInfo") == "Z3101: 2 z 5 ks, obal OB31003", "odeslané 2 kusy");

                t.Klikni("butZbyva");
                t.CekejNa<FormInfo>();
                Assert.Equal(new[] { "Z3101", "Šroubovák plochý 6 mm", "2/5" }, t.Radky("lstZbyva")[0]);
                Assert.Equal(new[] { "Z3104", "Svinovací metr 5 m", "0/1" }, t.Radky("lstZbyva")[1]);
                t.Klikni("butStorno");

                t.Klikni("butUlozit");
                t.Odpovez(DialogResult.Yes);
                Assert.Equal("Doklad není zkontrolován celý. Chcete přesto uložit?", t.Odpovez(DialogResult.No));
                // Declining the forced save keeps the screen, where butPrerusit interrupts the
                // document instead.
                t.Klikni("butPrerusit");
                t.CekejNa<FormHlavni>();

                // The interrupted document comes back through the list with what was checked.
                t.Klikni("2 Kontrola výdeje");
                t.CekejNa<FrmVysklEANCislo>();
                t.Klikni("Seznam dokladů");
                t.CekejNa<FrmSeznamHD>();
                var doklady = t.Radky("lstHrDoklad");
                // The row is found by its number, because its place depends on the other documents
                // in the list; column 1 holds the state.
                int i = doklady.FindIndex(r => r[0] == "VY31-003");
                Assert.Equal("přerušený", doklady[i][1]);
                var seznam = (ListView)t.Prvek("lstHrDoklad");
                // Clearing the selection first leaves only this row selected when OK is clicked.
                t.Na(() => { seznam.SelectedItems.Clear(); seznam.Items[i].Selected = true; return true; });
                t.Klikni("OK");
                t.CekejNa("FrmKontVydEANHromad");
                t.Skenuj("8590310003101");
                // The count offered now is the remainder: 5 on the line minus the 2 checked before
                // the interruption = 3.
                t.Cekej(() => t.Text("txtPocet") == "3", "zbývající 3 kusy");

                t.Klikni("butUlozit");
                t.Odpovez(DialogResult.Yes);
                // The second Yes saves with 3 pieces of Z3101 and the Z3104 line still unchecked.
                t.Odpovez(DialogResult.Yes);
                t.CekejNa<FormHlavni>();
                Assert.Equal(7, OtevriDoklad("VY31-003"));
            }
        }

        [Fact]
        public void SerioveCislaAObal()
        {
            using (var t = new Obsluha())
            {
                t.Klikni("2 Kontrola výdeje");
                t.Skenuj("VY31-004");
                t.CekejNa("FrmKontVydEANHromad");

                t.Skenuj("8590310003103");
                t.CekejNa<FrmVydejSerCislo>();
                // Z3103 needs 2 serial numbers on this document.
                Assert.Equal("Sériová čísla: 0 z 2", t.Text("lblInfo"));
                t.Skenuj("SN3103001");
                t.Skenuj("SN3103001");
                // A number already read is refused and not counted twice.
                Assert.Equal("Sériové číslo již bylo načteno.", t.Odpovez());
                t.Skenuj("SN3103009");
                t.Skenuj("SN3103010");
                // SN3103009 made it 2 of 2, so SN3103010 is refused.
                Assert.Equal("Všechna sériová čísla byla již načtena!", t.Odpovez());
                // Waits until the scan behind that message is fully handled before the next click.
                CekejNaSkener(t);

                t.Klikni("Seznam");
                t.CekejNa<FrmSeznamSerCiselVydej>();
                Assert.Equal(new[] { "SN3103001", "SN3103009" }, t.Radky("listSerioveC").Select(r => r[1]));
                var seznam = (ListView)t.Prvek("listSerioveC");
                t.Na(() => { seznam.SelectedItems.Clear(); seznam.Items[1].Selected = true; return true; });
                // Row 1 is SN3103009; once it is deleted, 1 of 2 numbers remain read.
                t.Klikni("Smazat vybraný");
                t.Cekej(() => t.Radky("listSerioveC").Count == 1, "smazané číslo");
                t.Klikni("Konec");
                t.CekejNa<FrmVydejSerCislo>();
                t.Cekej(() => t.Text("lblInfo") == "Sériová čísla: 1 z 2", "obnovený počet");

                // An interval from the number read: the typed count says how many follow it.
                t.Napis("txtSerCislo", "SN3103001", false);
                t.Klikni("Interval");
                // The interval count is 1. Starting from SN3103001, it adds SN3103002, which
                // brings the serials to 2 of 2, and that becomes the line's count.
                t.Cekej(() => t.Text("txtPocet") == "1", "počet intervalu");
                t.Klikni("OK");
                t.CekejNa("FrmKontVydEANHromad");
                t.Cekej(() => t.Text("txtPocet") == "2", "počet ze sériových čísel");
                t.Skenuj("C-03-01");
                t.Skenuj("OB31004");
                t.Cekej(() => t.Text("lblInfo") == "Z3103: 2 z 2 ks, obal OB31004", "odeslaná vrtačka");
                Assert.Equal(new[] { "SN3103001", "SN3103002" }, SerioveCisla(3104, "Z3103"));

                // Scan type 800: the dialog takes the code of the goods' package, the quantity is typed.
                t.Skenuj("8590310003105");
                t.CekejNa<FrmVydejSerCislo>();
                Assert.Equal("Zadejte obal", t.Horni.Text);
                t.Skenuj("OB3105");
                t.CekejNa("FrmKontVydEANHromad");
                // After the package code, the unit field reads 1. The quantity 4 is typed by hand
                // and matches the 4 on the line.
                t.Cekej(() => t.Text("txtJednotka") == "1", "jednotka 1 po obalu");
                t.Napis("txtPocet", "4");
                t.Skenuj("OB31004");
                t.Cekej(() => t.Text("lblInfo") == "Z3105: 4 z 4 ks, obal OB31004", "odeslané brýle");

                t.Klikni("butUlozit");
                t.Odpovez(DialogResult.Yes);
                t.CekejNa<FormHlavni>();
                Assert.Equal(7, OtevriDoklad("VY31-004"));
            }
        }

        [Fact]
        public void DravarioViceZboziDoJednohoObalu()
        {
            using (var t = new Obsluha())
            {
                t.Klikni("2 Kontrola výdeje");
                t.Skenuj("VY31-005");
                // VY31-005 opens the DRAVARIO screen instead of FrmKontVydEANHromad.
                t.CekejNa<FrmKontVydEANHromadDRAVARIO>();

                t.Skenuj("8590310003101");
                t.Cekej(() => t.Text("txtPocet") == "2", "počet 2");
                t.Napis("txtPocet", "2");
                // The package scan sends the line here, and the package stays in its field
                // afterwards.
                t.Skenuj("OB31051");
                t.Cekej(() => t.Text("lblInfo") == "Z3101: 2 z 2 ks, obal OB31051", "první zboží v obalu");
                Assert.Equal("OB31051", t.Text("txtObal"));
                // Nový obal is clicked before the next goods, and its package scan then starts
                // OB31052.
                t.Klikni("Nový obal");

                t.Skenuj("8590310003102");
                t.Cekej(() => t.Text("txtPocet") == "1", "počet 1");
                t.Napis("txtPocet", "1");
                t.Skenuj("OB31052");
                t.Cekej(() => t.Text("lblInfo") == "Z3102: 1 z 1 ks, obal OB31052", "zboží v novém obalu");
                // The package stays: the position scan sends the next goods into it.
                t.Skenuj("8590310003104");
                t.Cekej(() => t.Text("txtPozice") == "C-05-01", "pozice C-05-01");
                t.Napis("txtPocet", "1");
                t.Skenuj("C-05-01");
                t.Cekej(() => t.Text("lblInfo") == "Z3104: 1 z 1 ks, obal OB31052", "další zboží ve stejném obalu");

                t.Klikni("Uložit");
                t.Odpovez(DialogResult.Yes);
                t.CekejNa<FormHlavni>();
                Assert.Equal(7, OtevriDoklad("VY31-005"));
            }
        }

        /// <summary>Waits until the last scan is handled (the scan bar is on again), e.g. after a message it showed.</summary>
        internal static void CekejNaSkener(Obsluha t)
        {
            t.Cekej(() => Scanner.InterfaceDevice.Scanner.CreateScanner().IsOpenBar(), "dokončený sken");
        }

        /// <summary>Quantity, position and package of the item on the screen: the line is sent and the screen cleared.</summary>
        internal static void Zkontroluj(Obsluha t, string szPocet, string szPozice, string szObal)
        {
            t.Napis("txtPocet", szPocet);
            t.Skenuj(szPozice);
            t.Skenuj(szObal);
            // Empty goods and package fields are the sign that the line was sent. Waiting for them
            // keeps the next scan from landing on the old line.
            t.Cekej(() => t.Text("txtZbozi") == "" && t.Text("txtObal") == "", "odeslaný řádek");
        }

        /// <summary>The serial numbers the server keeps on the task's last line of the goods (Vyd2_EAN_V2 8/2, "NAJDIID").</summary>
        internal static string[] SerioveCisla(int nIDTask, string szZbozi)
        {
            string s;
            int n, nChyba;
            double f;
            // Mode 8, submode 2 with "NAJDIID" reads the serial numbers. A nonzero error code
            // fails the test first. Every other output shares one variable per type and is
            // discarded, and each number is taken from column 1 of the returned rows.
            var ds = Obsluha.Server().BHT_Kont_Vyd2_EAN_V2(1, 99, nIDTask, szZbozi, 0, 8, 2, "NAJDIID", 0, "", out s, out s, out s, out s, out s, out n, out f, out s, out n, out n, out nChyba);
            Assert.Equal(0, nChyba);
            return ds.Tables[0].Rows.Cast<System.Data.DataRow>().Select(r => (string)r[1]).ToArray();
        }

        /// <summary>Vyd2_EAN_V2 mode 4: the result code of opening the document (7 once it is saved).</summary>
        internal static int OtevriDoklad(string szDoklad)
        {
            string s;
            int n, nChyba;
            double f;
            // Only the error code is kept; all other outputs are discarded.
            Obsluha.Server().BHT_Kont_Vyd2_EAN_V2(1, 99, 0, szDoklad, 0, 4, 1, "", 0, "", out s, out s, out s, out s, out s, out n, out f, out s, out n, out n, out nChyba);
            return nChyba;
        }
    }
}
