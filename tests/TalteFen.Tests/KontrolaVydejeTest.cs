using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace TalteFen.Tests
{
    /// <summary>Issue check, nTyp 31 ("2 Kontrola výdeje"): FrmVysklEANCislo → FrmKontVydEANHromad(_Big).</summary>
    [Collection("UI")]
    public class KontrolaVydejeTest
    {
        [Theory]
        [InlineData(false, "VY31-001")]
        [InlineData(true, "VY31-002")]
        public void DokladZkontrolovanACelyUlozen(bool bVelke, string szDoklad)
        {
            using (var t = new Obsluha(bVelke))
            {
                t.Klikni("2 Kontrola výdeje");
                t.Skenuj(szDoklad);
                CekejNaFormular(t, bVelke ? "FrmKontVydEANHromad_Big" : "FrmKontVydEANHromad");

                t.Skenuj("8590310003101");
                t.Cekej(() => t.Text("txtPocet") == "3", "počet 3 ke kontrole");
                Assert.Equal(new[] { "Z3101", "C-01-01" }, new[] { t.Text("txtZbozi"), t.Text("txtPozice") });
                Zkontroluj(t, "3", "C-01-01", "OB31001");
                Assert.Equal("Z3101: 3 z 3 ks, obal OB31001", t.Text("lblInfo"));

                t.Skenuj("8590310003102");
                t.Cekej(() => t.Text("txtSarze") == "S3102", "šarže S3102");
                Zkontroluj(t, "2", "C-01-02", "OB31001");

                t.Klikni("butZbyva");
                t.CekejNa<Form>();
                Assert.Empty(t.Radky("lstZbyva"));
                t.Klikni("butStorno");

                t.Klikni("butUlozit");
                Assert.Equal("Opravdu uložit data?", t.Odpovez(DialogResult.Yes));
                t.CekejNa<FormHlavni>();
                Assert.Equal(7, OtevriDoklad(szDoklad));
            }
        }

        /// <summary>Waits for the check screen (small or _Big) on top.</summary>
        internal static void CekejNaFormular(Obsluha t, string szTyp)
        {
            t.Cekej(() => t.Horni.GetType().Name == szTyp, szTyp);
        }

        /// <summary>Quantity, position and package of the item on the screen: the line is sent and the screen cleared.</summary>
        internal static void Zkontroluj(Obsluha t, string szPocet, string szPozice, string szObal)
        {
            t.Napis("txtPocet", szPocet);
            t.Skenuj(szPozice);
            t.Skenuj(szObal);
            t.Cekej(() => t.Text("txtZbozi") == "" && t.Text("txtObal") == "", "odeslaný řádek");
        }

        /// <summary>Vyd2_EAN_V2 mode 4: the result code of opening the document (7 once it is saved).</summary>
        internal static int OtevriDoklad(string szDoklad)
        {
            string s;
            int n, nChyba;
            double f;
            Obsluha.Server().BHT_Kont_Vyd2_EAN_V2(1, 99, 0, szDoklad, 0, 4, 1, "", 0, "", out s, out s, out s, out s, out s, out n, out f, out s, out n, out n, out nChyba);
            return nChyba;
        }
    }
}
