using System.Data;
using System.Text.RegularExpressions;

namespace TalteFen.Server
{
    /// <summary>
    /// BHT_Kont_Param_EAN_V2: parameters of one reading line (#8). Modes 1/2/3 come from the receipt,
    /// 11/12/13 from picking: 1|11 stores a value, 2|12 confirms (all mandatory ones filled), 3|13
    /// abandons the entry and clears the values.
    /// </summary>
    public partial class EANKus
    {
        private DataSet ParamV2(ParamV2 v)
        {
            Ctecka ctecka = m_sklad.NajdiCtecku(v.nIDCtecka);
            bool bVyskladneni = v.nRezim > 10;
            if (ctecka == null)
            {
                v.nErrValue = Chyba.NeznamyKod;
                return null;
            }
            switch (v.nRezim % 10)
            {
                case 1:
                    ParametrZbozi parametr = ctecka.Zbozi.Parametry.FirstOrDefault(p => p.Id == v.nIDCisParametru);
                    string szHodnota = (v.szHodnota ?? "").Trim();
                    if (parametr == null || szHodnota.Length == 0 || (parametr.Vzor != null && !Regex.IsMatch(szHodnota, "^(" + parametr.Vzor + ")$")))
                    {
                        v.nErrValue = Chyba.ChybnyParametr;
                        return null;
                    }
                    ctecka.Parametry[parametr.Id] = szHodnota;
                    v.nErrValue = Chyba.OK;
                    return TabulkaParametru(ctecka, bVyskladneni);
                case 2:
                    bool bVyplneno = ctecka.Zbozi.Parametry.All(p => !p.Povinny || ctecka.Parametry.ContainsKey(p.Id));
                    v.nErrValue = bVyplneno ? Chyba.OK : Chyba.PovinneParametry;
                    return null;
                case 3:
                    ctecka.Parametry.Clear();
                    v.nErrValue = Chyba.OK;
                    return null;
            }
            v.nErrValue = Chyba.NepodporovanaOperace;
            return null;
        }

        /// <summary>
        /// The parameter table of a reading line (§10.3 of the web-service notes), or null when its
        /// goods has no parameters. Column 4 is the mandatory flag on receipt and "OK" for a filled
        /// value on picking.
        /// </summary>
        public DataSet TabulkaParametru(Ctecka ctecka, bool bVyskladneni)
        {
            if (ctecka.Zbozi.Parametry.Count == 0)
                return null;
            DataSet ds = Sklad.Tabulka("lIDCteckaParam", "Parametr", "Hodnota", "IDCisParam", "Pov.");
            foreach (ParametrZbozi p in ctecka.Zbozi.Parametry)
            {
                string szHodnota = ctecka.Parametry.TryGetValue(p.Id, out string h) ? h : "";
                string szStav = bVyskladneni ? (szHodnota.Length > 0 ? "OK" : "") : (p.Povinny ? "Ano" : "Ne");
                ds.Tables[0].Rows.Add(ctecka.Id * 100 + p.Id, p.Nazev, szHodnota, p.Id.ToString(), szStav);
            }
            return ds;
        }
    }

    public partial class ParametrZbozi
    {
        /// <summary>Regular expression a value must match, or null for any non-empty text.</summary>
        public string Vzor { get; set; }
    }
}
