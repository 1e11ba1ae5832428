using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace TalteFen.Tests
{
    /// <summary>Receipt check (nTyp 33, small and _Big) and receipt check piece by piece (nTyp 39).</summary>
    [Collection("UI")]
    public class KontrolaPrijmuTest
    {
        [Fact]
        public void KontrolaPrijmu()
        {
            using (var t = new Obsluha())
            {
                t.Klikni("5 Kontrola příjmu");
                t.CekejNa<FrmVysklEANCislo>();
                t.Skenuj("PR33-001");
                t.CekejNa<FrmKontPrijEANHromad>();

                // goods with a corrected unit count, booked, stepped back and booked again
                t.Skenuj("P33001");
                t.Cekej(() => t.Text("lblInfo") == "Nová paleta P33001", "paleta");
                t.Skenuj("8590330003301");
                t.Cekej(() => t.Text("txtCislo") == "Z3301", "zboží");
                Assert.Equal(new[] { "2", "12", "Karton" }, new[] { t.Text("txtPocetBaleni"), t.Text("txtPocetJednotek"), t.Text("lblJednBal") });
                t.Klikni("Jiný počet");
                t.CekejNa<FormJiny>();
                t.Napis("txtPocet", "6", false);
                t.Klikni("OK");
                t.CekejNa<FrmKontPrijEANHromad>();
                Assert.Equal("6", t.Text("txtPocetJednotek"));
                t.Skenuj("8590330003301");
                t.Cekej(() => t.Text("lblInfo") == "Přijato Z3301 12 ks na P33001", "přijato 12");
                Control krokZpet = t.Prvek("butKrokZpet");
                t.Na(() => krokZpet.Visible = true);   // the program never shows the button
                t.Klikni("Krok zpět");
                t.Cekej(() => t.Text("lblInfo") == "Vráceno: Z3301 12", "krok zpět");
                t.Skenuj("P33001");
                t.Skenuj("8590330003301");
                t.Cekej(() => t.Text("txtPocetBaleni") == "2", "zboží");
                t.Napis("txtPocetBaleni", "2");
                t.Cekej(() => t.Text("lblInfo") == "Přijato Z3301 24 ks na P33001", "přijato 24");

                // serial numbers
                t.Skenuj("P33001");
                t.Skenuj("8590330003302");
                t.CekejNa<FrmPrijSerCislo>();
                t.Skenuj("SN-A1001");
                t.Cekej(() => t.Text("lblInfo") == "Načteno 1 ks", "první sériové číslo");
                t.Skenuj("SN-A1002");
                t.Cekej(() => t.Text("lblInfo") == "Načteno 2 ks", "druhé sériové číslo");
                t.Klikni("butOK");
                t.CekejNa<FrmKontPrijEANHromad>();
                Assert.Equal("2", t.Text("txtPocetBaleni"));
                t.Napis("txtPocetBaleni", "2");
                t.Cekej(() => t.Text("lblInfo") == "Přijato Z3302 2 ks na P33001", "přijata sériová čísla");

                // parameters
                t.Skenuj("P33002");
                t.Skenuj("8590330003303");
                t.CekejNa<FrmParametrDataSet>();
                t.Klikni("K");
                t.Napis("txtCarKod", "240517");
                t.Cekej(() => t.Radky("listParametry")[0][2] == "240517", "hodnota parametru");
                t.Klikni("OK");
                t.CekejNa<FrmKontPrijEANHromad>();
                t.Napis("txtPocetBaleni", "5");
                t.Cekej(() => t.Text("lblInfo") == "Přijato Z3303 5 ks na P33002", "přijata barva");

                t.Klikni("Seznam zb.");
                t.CekejNa<FrmSeznamZbPrijem>();
                Assert.Equal(new[] { "P33001", "Z3301", "Šroub M6x40", "24" }, t.Radky("lstSeznamPr")[0].Skip(1));
                Assert.Equal(3, t.Radky("lstSeznamPr").Count);
                t.Klikni("Storno");
                t.CekejNa<FrmKontPrijEANHromad>();

                t.Klikni("Ukončit");
                Assert.Equal("Opravdu uložit data?", t.Odpovez(DialogResult.Yes));
                t.CekejNa<FormHlavni>();
            }
            Assert.Equal(new[] { new[] { "D-01-01", "Z3301", "Šroub M6x40", "24" }, new[] { "D-01-01", "Z3302", "Aku vrtačka 18 V", "2" } }, Sklad("P33001", 3));
            Assert.Equal("5", Sklad("P33002", 3).Single()[3]);
        }

        /// <summary>Stock inquiry (mode 16): the rows of a code without their hidden id.</summary>
        internal static List<string[]> Sklad(string szKod, int nTyp)
        {
            string a = "", b = "", c = "", d = "", e = "", f = "";
            int g = 0, h = 0, i = 0, j = 0, nStatus = 999;
            double k = 0, l = 0;
            DataSet ds = Obsluha.Server().BHT_Kont_Prij2_EAN_V2(1, 1, 0, szKod, 0, 1, "", "", "", "", 0, 16, nTyp, 0, "", 0,
                ref a, ref b, ref c, ref d, ref g, ref e, ref k, ref f, ref l, ref h, ref i, ref j, ref nStatus);
            Assert.Equal(0, nStatus);
            return ds.Tables[0].Rows.Cast<DataRow>().Select(r => r.ItemArray.Skip(1).Select(x => x.ToString()).ToArray()).ToList();
        }
    }
}
