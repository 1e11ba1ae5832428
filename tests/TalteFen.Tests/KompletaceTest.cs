/*
 * Drives the Kompletace check screen at both screen sizes. A document is opened by scan, and the
 * first goods scan must fill relace C-38-01 with count 1. A scan of another relace is refused with
 * a message. Three pieces are then sent, and after saving, the server's mode-4 open of the
 * document must return 7. The xUnit collection "UI" keeps these tests from running in parallel
 * with the other UI tests.
 */
using System.Windows.Forms;
using Xunit;

namespace TalteFen.Tests
{
    /// <summary>Kompletace, nTyp 38 ("3 Kompletace"): the issue check screen with a "relace" and one piece per scan.</summary>
    [Collection("UI")]
    public class KompletaceTest
    {
        /// <summary>
        /// Each screen size gets its own document, so the two runs never work on the same one.
        /// </summary>
        [Theory]
        [InlineData(false, "KO38-001")]
        [InlineData(true, "KO38-002")]
        public void KusyNaRelaciASpatnaRelace(bool bVelke, string szDoklad)
        {
            using (var t = new Obsluha(bVelke))
            {
                t.Klikni("3 Kompletace");
                Assert.Equal("Kompletace", t.CekejNa<Form>().Text);
                t.Skenuj(szDoklad);
                t.CekejNa(bVelke ? "FrmKontVydEANHromad_Big" : "FrmKontVydEANHromad");
                Assert.Equal("Relace", t.Text("labelPozice"));

                t.Skenuj("8590310003101");
                t.Cekej(() => t.Text("txtPozice") == "C-38-01", "relace C-38-01");
                Assert.Equal("1", t.Text("txtPocet"));
                t.Skenuj("C-38-02");
                Assert.Equal("Špatné číslo relace!", t.Odpovez());
                // PoslatKus scans the goods only when the goods field is empty. While the goods
                // from the first scan is still shown, this call sends just the relace and the
                // package.
                PoslatKus(t, "8590310003101", "C-38-01");
                PoslatKus(t, "8590310003101", "C-38-01");
                PoslatKus(t, "8590310003102", "C-38-02");

                t.Klikni("butUlozit");
                t.Odpovez(DialogResult.Yes);
                t.CekejNa<FormHlavni>();
                Assert.Equal(7, KontrolaVydejeTest.OtevriDoklad(szDoklad));
            }
        }

        /// <summary>
        /// Sends one piece. It waits for the expected relace before scanning it, and returns only
        /// after goods and info fields are both cleared, so the next call starts from an empty
        /// screen.
        /// </summary>
        private static void PoslatKus(Obsluha t, string szZbozi, string szRelace)
        {
            if (t.Text("txtZbozi") == "")
                t.Skenuj(szZbozi);
            t.Cekej(() => t.Text("txtPozice") == szRelace, "relace " + szRelace);
            t.Skenuj(szRelace);
            t.Skenuj("OB31038");
            t.Cekej(() => t.Text("txtZbozi") == "" && t.Text("lblInfo") == "", "odeslaný kus");
        }
    }
}
