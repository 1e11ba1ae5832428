using System.Data;

namespace TalteFen.Server
{
    /// <summary>
    /// Stock inquiry, BHT_Kont_Prij2_EAN_V2 mode 16 (FrmTestSklZbozi): #13 says what #4 is. 1 goods
    /// (EAN or number): its lots; 2 position: the pallets on it; 3 pallet in stock and 4 pallet at
    /// dispatch: its content.
    /// </summary>
    public partial class EANKus
    {
        private DataSet StavSkladu(Prij2V2 v)
        {
            string szKod = v.szCarKod ?? "";
            DataSet ds;
            switch (v.nTyp)
            {
                case 1:
                    Zbozi zbozi = m_sklad.NajdiZbozi(szKod);
                    if (zbozi == null)
                        return StavChyba(v, Chyba.ZboziNenalezeno);
                    ds = Sklad.Tabulka("lID", "Číslo zb.", "Název", "Firma", "Zůstatek", "Loto", "Pozice");
                    foreach (Lot lot in NaSklade().Where(l => l.Zbozi == zbozi.Cislo))
                        ds.Tables[0].Rows.Add(lot.Id, zbozi.Cislo, zbozi.Nazev, zbozi.Firma, lot.Mnozstvi.ToString(), lot.Sarze.Length > 0 ? lot.Sarze : lot.Id.ToString(), m_sklad.NajdiPaletu(lot.Paleta).Pozice);
                    break;
                case 2:
                    if (!m_sklad.Palety.Any(p => p.Pozice == szKod && !p.NaVydeji))
                        return StavChyba(v, Chyba.PoziceNenalezena);
                    ds = Sklad.Tabulka("lID", "Paleta", "Číslo", "Kod", "Počet");
                    foreach (Lot lot in NaSklade().Where(l => m_sklad.NajdiPaletu(l.Paleta).Pozice == szKod))
                    {
                        Zbozi z = m_sklad.NajdiZbozi(lot.Zbozi);
                        ds.Tables[0].Rows.Add(lot.Id, lot.Paleta, z.Cislo, z.Ean.FirstOrDefault() ?? "", lot.Mnozstvi.ToString());
                    }
                    break;
                case 3:
                case 4:
                    Paleta paleta = m_sklad.NajdiPaletu(szKod);
                    if (paleta == null || paleta.NaVydeji != (v.nTyp == 4))
                        return StavChyba(v, Chyba.PaletaNenalezena);
                    ds = v.nTyp == 3 ? Sklad.Tabulka("lID", "Pozice", "Číslo", "Název", "Počet") : Sklad.Tabulka("lID", "Číslo", "Název", "Počet ks");
                    foreach (Lot lot in m_sklad.Loty.Where(l => l.Paleta == paleta.Kod && l.Mnozstvi > 0))
                    {
                        Zbozi z = m_sklad.NajdiZbozi(lot.Zbozi);
                        if (v.nTyp == 3)
                            ds.Tables[0].Rows.Add(lot.Id, paleta.Pozice, z.Cislo, z.Nazev, lot.Mnozstvi.ToString());
                        else
                            ds.Tables[0].Rows.Add(lot.Id, z.Cislo, z.Nazev, lot.Mnozstvi.ToString());
                    }
                    break;
                default:
                    return StavChyba(v, Chyba.NepodporovanaOperace);
            }
            v.nStatus = Chyba.OK;
            return ds;
        }

        private IEnumerable<Lot> NaSklade()
        {
            return m_sklad.Loty.Where(l => l.Mnozstvi > 0 && !m_sklad.NajdiPaletu(l.Paleta).NaVydeji);
        }

        private static DataSet StavChyba(Prij2V2 v, int nChyba)
        {
            v.nStatus = nChyba;
            return null;
        }
    }
}
