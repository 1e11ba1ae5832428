/*
 * Tests the stock-goods inquiry screen in both sizes. An EAN lookup lists lots with their
 * positions, a position lookup lists the lots stored there, and an unknown EAN gives a message and
 * leaves the list empty. A second test opens the form directly against the address under the
 * setting IPAdresaJinaVerze and expects it to close itself with Cancel.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace TalteFen.Tests
{
    [Collection("UI")]
    public class SkladoveZboziTest
    {
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void EanPoziceANeznamyKod(bool bVelke)
        {
            using (var t = new Obsluha(bVelke))
            {
                t.Klikni("9 Skladové zboží");
                // CekejNa<Form> accepts any non-message form on top, so the type name is checked
                // separately to tell the small and _Big variants apart.
                Form frm = t.CekejNa<Form>();
                Assert.Equal(bVelke ? "FrmTestSklZbozi_Big" : "FrmTestSklZbozi", frm.GetType().Name);

                t.Skenuj("8590001000011");
                // Rows are polled until both lots have arrived, since the list fills after the
                // scan is handled.
                t.Cekej(() => t.Radky("lstZbozi").Count == 2, "dvě loty vody");
                var radky = t.Radky("lstZbozi");
                Assert.Equal(new[] { "Z1001", "Minerální voda 1,5 l", "Aqua s.r.o.", "120", "101", "A-01-01" }, radky[0]);
                Assert.Equal("A-02-01", radky[1][5]);
                var seznam = (ListView)t.Prvek("lstZbozi");
                Assert.Equal(new[] { "Číslo zb.", "Název", "Firma", "Zůstatek", "Loto", "Pozice" }, t.Na(() => seznam.Columns.Cast<ColumnHeader>().Select(c => c.Text).ToArray()));

                // In position mode the rows have another shape: the first column is the pallet,
                // and the EAN and count follow.
                t.Klikni("Pozice");
                t.Skenuj("A-02-01");
                t.Cekej(() => t.Radky("lstZbozi").Count == 3, "tři loty na pozici");
                Assert.Equal(new[] { "P0003", "Z1004", "8590001000042", "40" }, t.Radky("lstZbozi")[0]);

                t.Klikni("EAN");
                t.Skenuj("0000000000000");
                Assert.Equal("Zboží nebylo nalezeno.", t.Odpovez());
                // After the unknown-code message the list holds no rows from the earlier lookups.
                Assert.Empty(t.Radky("lstZbozi"));

                t.Klikni("Konec");
                t.CekejNa<FormHlavni>();
            }
        }

        [Fact]
        public void JinaVerzeKlientaZavreFormular()
        {
            using (var t = new Obsluha())
            {
                // The form is built on the UI thread. Its fields and ShowDialog go through Proved,
                // because the modal loop would block a waiting Na until the form closes.
                var frm = t.Na(() => new FrmTestSklZbozi());
                DialogResult vysledek = DialogResult.None;
                t.Proved(() =>
                {
                    frm.szIPAdresa = Obsluha.Nastaveni["IPAdresaJinaVerze"];
                    frm.szSluzba = Obsluha.Nastaveni["Sluzba"];
                    frm.nIDUser = 1;
                    frm.nIDBht = 1;
                    vysledek = frm.ShowDialog();
                });
                // vysledek is written on the UI thread once ShowDialog returns, and Cekej reads it
                // there through Na.
                t.Cekej(() => vysledek != DialogResult.None, "zavření formuláře");
                Assert.Equal(DialogResult.Cancel, vysledek);
            }
        }
    }
}
