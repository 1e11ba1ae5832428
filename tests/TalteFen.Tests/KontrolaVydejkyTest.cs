/*
 * Drives the issue-slip check through the terminal's screens, in the small or _Big form size. An
 * unknown slip is rejected and its box cleared, and a known slip opens the EAN check. Two scanned
 * codes are then confirmed at their positions, and saving is confirmed with Yes. Finally the
 * server is asked directly for the slip's result code.
 */
using System.Windows.Forms;
using Xunit;

namespace TalteFen.Tests
{
    /// <summary>Check of one issue slip ("8 Kontrola výdejky"): FrmKontVydejka(_Big) → FrmKontVydEANHromad(_Big).</summary>
    [Collection("UI")]
    public class KontrolaVydejkyTest
    {
        [Theory]
        [InlineData(false, "VD-001")]
        [InlineData(true, "VD-002")]
        public void VydejkaZkontrolovanaANeznamaVydejka(bool bVelke, string szVydejka)
        {
            using (var t = new Obsluha(bVelke))
            {
                t.Klikni("8 Kontrola výdejky");
                t.CekejNa(bVelke ? "FrmKontVydejka_Big" : "FrmKontVydejka");
                // The message has to be answered here before the box can be checked, because
                // Skenuj and the form waits do not go on while a message box is on top.
                t.Skenuj("VD-999");
                Assert.Equal("Doklad nebyl nalezen.", t.Odpovez());
                t.Cekej(() => t.Text("tbxVydejka") == "", "smazané pole");

                t.Skenuj(szVydejka);
                t.CekejNa(bVelke ? "FrmKontVydEANHromad_Big" : "FrmKontVydEANHromad");
                t.Skenuj("8590310003101");
                // Waiting for txtPozice first makes sure the screen has moved to the line of the
                // scanned code before Zkontroluj reads it.
                t.Cekej(() => t.Text("txtPozice") == "C-04-01", "pozice C-04-01");
                KontrolaVydejeTest.Zkontroluj(t, "1", "C-04-01", "OB31061");
                t.Skenuj("8590310003104");
                t.Cekej(() => t.Text("txtPozice") == "C-04-02", "pozice C-04-02");
                KontrolaVydejeTest.Zkontroluj(t, "2", "C-04-02", "OB31061");
                // After the second scan the info label shows the whole line done: 2 of 2 pieces.
                Assert.Equal("Z3104: 2 z 2 ks, obal OB31061", t.Text("lblInfo"));

                t.Klikni("butUlozit");
                t.Odpovez(DialogResult.Yes);
                t.CekejNa<FormHlavni>();
                Assert.Equal(7, OtevriVydejku(szVydejka));
            }
        }

        /// <summary>Vyd3_EAN mode 4: the result code of opening the slip (7 once it is checked).</summary>
        private static int OtevriVydejku(string szVydejka)
        {
            string s = "";
            int n = 0, nChyba = 0;
            // Every ref output except nChyba shares the two dummies s and n, so only nChyba is
            // read back.
            Obsluha.Server().BHT_Kont_Vyd3_EAN(1, 99, 0, szVydejka, 0, 4, 1, "", 0, "", ref s, ref s, ref s, ref s, ref s, ref n, ref n, ref s, ref n, ref n, ref nChyba);
            return nChyba;
        }
    }
}
