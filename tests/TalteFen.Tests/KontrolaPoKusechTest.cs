/*
 * Drives the count-first issue check: a line is booked by typing a count and then scanning the
 * goods, and the server is also queried directly through Vyd4. The first test books both lines in
 * full at both screen sizes and saves. The second tries an over-count, a goods the document
 * refuses and a serial-tracked goods. It then interrupts the incomplete document, finds it as
 * interrupted in the mode-30 list, reopens it and forces the save.
 */
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace TalteFen.Tests
{
    /// <summary>Issue check by count, nTyp 34 ("4 Kontrola výdeje po kusech"): FrmKontVydEANHrBeldevik(_Big) on Vyd4_EAN.</summary>
    [Collection("UI")]
    public class KontrolaPoKusechTest
    {
        /// <summary>
        /// Each screen size gets its own document, so the two runs never share one.
        /// </summary>
        [Theory]
        [InlineData(false, "BE34-001")]
        [InlineData(true, "BE34-002")]
        public void PocetAPakSkenZapiseRadek(bool bVelke, string szDoklad)
        {
            using (var t = new Obsluha(bVelke))
            {
                Otevri(t, bVelke, szDoklad);
                Zapis(t, "3", "8590310003101");
                Assert.Equal("Zkontrolováno 0 z 3 ks", t.Text("lblInfo"));
                Zapis(t, "2", "8590310003102");

                t.Klikni("butZbyva");
                t.CekejNa(bVelke ? "FormInfo_Big" : "FormInfo");
                Assert.Empty(t.Radky("lstZbyva"));
                t.Klikni("butStorno");

                t.Klikni("butUlozit");
                t.Odpovez(DialogResult.Yes);
                t.CekejNa<FormHlavni>();
                Assert.Equal(7, Vyd4(4, szDoklad, 0).Item1);
            }
        }

        [Fact]
        public void NadpocetCiziZboziPreruseniAVynuceneUlozeni()
        {
            using (var t = new Obsluha())
            {
                Otevri(t, false, "BE34-003");
                Zapis(t, "4", "8590310003101");
                // Count 4 is more than the 3 on the line and is refused. Only the later count of 2
                // is booked, which the remaining list then shows as 2/3.
                Assert.Equal("Překročeno požadované množství.", t.Odpovez());
                Zapis(t, "1", "8590310003102");
                Assert.Equal("Zboží nebylo nalezeno.", t.Odpovez());
                Zapis(t, "2", "8590310003101");
                // Serial-tracked goods: the serial numbers read are the count booked.
                t.Napis("txtPocet", "1", false);
                t.Napis("txtZbozi", "", false);
                t.Skenuj("8590310003103");
                t.CekejNa<FrmVydejSerCislo>();
                t.Skenuj("SN3103021");
                t.Cekej(() => t.Text("lblInfo") == "Sériová čísla: 1 z 1", "načtené číslo");
                t.Klikni("OK");
                t.CekejNa<FrmKontVydEANHrBeldevik>();
                t.Cekej(() => t.Text("txtZbozi") == "", "zapsané sériové zboží");
                Assert.Equal(new[] { "SN3103021" }, KontrolaVydejeTest.SerioveCisla(3123, "Z3103"));

                t.Klikni("butZbyva");
                t.CekejNa<FormInfo>();
                Assert.Equal(new[] { "Z3101", "Šroubovák plochý 6 mm", "2/3" }, t.Radky("lstZbyva")[0]);
                Assert.Equal(new[] { "Z3104", "0/1" }, new[] { t.Radky("lstZbyva")[1][0], t.Radky("lstZbyva")[1][2] });
                // Only Z3101 and Z3104 remain: Z3103's single serial number already covered its
                // quantity of 1.
                Assert.Equal(2, t.Radky("lstZbyva").Count);
                t.Klikni("butStorno");

                t.Klikni("butUlozit");
                t.Odpovez(DialogResult.Yes);
                // The first answer confirms saving. Declining the incomplete-document question
                // keeps the screen open, so it can be interrupted instead.
                Assert.Equal("Doklad není zkontrolován celý. Chcete přesto uložit?", t.Odpovez(DialogResult.No));
                t.Klikni("butPrerusit");
                t.CekejNa<FormHlavni>();
                // Mode 30 returns the open documents; the row is picked by the number in column 1
                // and its state read from column 2.
                DataRow radek = Vyd4(30, "", 0).Item2.Tables[0].Rows.Cast<DataRow>().Single(r => (string)r[1] == "BE34-003");
                Assert.Equal("přerušený", radek[2]);

                Otevri(t, false, "BE34-003");
                t.Klikni("butUlozit");
                t.Odpovez(DialogResult.Yes);
                // The second Yes accepts saving while Z3101 and Z3104 are still short.
                t.Odpovez(DialogResult.Yes);
                t.CekejNa<FormHlavni>();
                Assert.Equal(7, Vyd4(4, "BE34-003", 0).Item1);
            }
        }

        private static void Otevri(Obsluha t, bool bVelke, string szDoklad)
        {
            t.Klikni("4 Kontrola výdeje po kusech");
            t.Skenuj(szDoklad);
            t.CekejNa(bVelke ? "FrmKontVydEANHrBeldevik_Big" : "FrmKontVydEANHrBeldevik");
        }

        /// <summary>The count first, then the scan of the goods (in the goods field) books the line.</summary>
        private static void Zapis(Obsluha t, string szPocet, string szZbozi)
        {
            KontrolaVydejeTest.CekejNaSkener(t);
            t.Napis("txtPocet", szPocet, false);
            t.Napis("txtZbozi", "", false);
            t.Skenuj(szZbozi);
            // The wait ends either when a message box is on top or when the booked line has reset
            // the count to 1 and cleared the goods field.
            t.Cekej(() => t.Horni.GetType().Name == "MessageBoxForm" || t.Text("txtPocet") == "1" && t.Text("txtZbozi") == "", "zapsaný řádek nebo zpráva");
        }

        /// <summary>A Vyd4_EAN call of the server: its result code and DataSet.</summary>
        private static System.Tuple<int, DataSet> Vyd4(int nRezim, string szKod, int nIDTask)
        {
            string s = "";
            int n = 0, nChyba = 0;
            // All string outputs share s and all int outputs share n, so they overwrite each
            // other. Only the DataSet and nChyba are used.
            DataSet ds = Obsluha.Server().BHT_Kont_Vyd4_EAN(1, 99, nIDTask, szKod, 0, nRezim, 1, "", 0, "", ref s, ref s, ref s, ref s, ref s, ref n, ref n, ref s, ref n, ref n, ref nChyba);
            return System.Tuple.Create(nChyba, ds);
        }
    }
}
