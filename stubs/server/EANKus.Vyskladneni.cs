using System.Data;
using System.Globalization;

namespace TalteFen.Server
{
    /// <summary>
    /// BHT_Vyskl2_EAN_V2: picking of a bulk document (nTyp 30), with its DRAVARIO variant (document
    /// variant 51, whose labels carry a quantity). The handler reads the call and fills its outputs; the
    /// picking itself is done by the operations of Sklad below, which take plain arguments, so that
    /// BHT_Vyskl3_EAN_V2 can share them (modes 3, 24, 22, 21, 5, 23, 0/2, 0/3, 2/x, 30).
    /// </summary>
    public partial class EANKus
    {
        private DataSet Vyskl2V2(Vyskl2V2 v)
        {
            switch (v.nRezim)
            {
                case 4:
                    return Vyskl2Otevri(v);
                case 30:
                    v.nErr = Chyba.OK;
                    return m_sklad.SeznamDokladu(DruhDokladu.Vyskladneni);
            }
            Doklad doklad = m_sklad.NajdiUkol(v.nIDTask, v.nRezim == 0 || v.nRezim == 5 ? v.szKod : null, v.nIDBht);
            if (doklad == null || doklad.Druh != DruhDokladu.Vyskladneni)
            {
                v.nErr = Chyba.UkolNenalezen;
                return null;
            }
            RadekDokladu radek = m_sklad.AktualniRadek(doklad, v.nIDBht);
            switch (v.nRezim)
            {
                case 0:
                    v.nErr = v.nTyp == 3 ? m_sklad.UlozVyskladneni(doklad) : m_sklad.PrerusVyskladneni(doklad, v.nIDBht);
                    v.szInfo = m_sklad.InfoVyskladneni(doklad);
                    return null;
                case 3:
                case 24:
                    v.nErr = m_sklad.DalsiRadek(doklad, v.nIDBht, v.szKod, v.nRezim == 24, out radek);
                    if (v.nErr == Chyba.OK)
                        Vyskl2Radek(v, doklad, radek);
                    return null;
                case 5:
                    v.nErr = Chyba.OK;
                    return m_sklad.ZbyvaVyskladnit(doklad);
                case 22:
                case 23:
                    Zbozi zbozi = m_sklad.NajdiZbozi(v.szKod);
                    v.nErr = zbozi == null ? Chyba.ZboziNenalezeno : Chyba.OK;
                    if (zbozi == null)
                        return null;
                    return v.nRezim == 22 ? m_sklad.JineLoty(zbozi, v.nIDLoto) : m_sklad.JinePozice(zbozi, v.nIDLoto);
            }
            // Modes 1, 2/11 and 2/22 name the line by its reading line (#4); 2/1, 21 and 6 work on the
            // line this terminal holds.
            if (v.nRezim == 1 || (v.nRezim == 2 && v.nTyp != 1))
                radek = m_sklad.RadekCtecky(doklad, v.nIDLoto, v.nIDBht);
            if (radek == null)
            {
                v.nErr = Chyba.UkolNenalezen;
                return null;
            }
            switch (v.nRezim)
            {
                case 1:
                    v.nErr = m_sklad.NactiZbozi(radek, v.szKod, out double fKusu);
                    if (v.nErr != Chyba.OK)
                        return null;
                    v.nIDLotoOut = radek.Lot;
                    v.fMaxPocet = fKusu;
                    return TabulkaParametru(m_sklad.NajdiCtecku(radek.IdCteckyVydej), true);
                case 2:
                    v.nErr = v.nTyp == 1 ? m_sklad.UlozPocet(radek, v.fPocet) : m_sklad.PridejPocet(radek, v.fPocet);
                    v.fMaxPocet = radek.Zpracovano;
                    return null;
                case 21:
                    v.nErr = m_sklad.ZmenLot(radek, v.nTyp, v.fPocet);
                    return null;
                case 6:
                    string szKod = v.szKod ?? "";
                    string szNova = szKod.Contains('*') ? szKod.Substring(0, szKod.IndexOf('*')) : szKod;
                    v.nErr = m_sklad.JinaPaleta(radek, szNova, out int nIDLoto);
                    v.nIDLotoOut = nIDLoto;
                    return null;
            }
            v.nErr = Chyba.NepodporovanaOperace;
            return null;
        }

        /// <summary>Mode 4: opens the document chosen from the list (#3) or scanned (#5); #10 variant, #18 task.</summary>
        private DataSet Vyskl2Otevri(Vyskl2V2 v)
        {
            v.nErr = m_sklad.OtevriDoklad(v.nIDTask, v.szKod, DruhDokladu.Vyskladneni, v.nIDBht, out Doklad doklad);
            if (v.nErr == Chyba.OK)
            {
                v.szInfo = doklad.Cislo;
                v.nIDLotoOut = doklad.Varianta;
                v.nIDCteckaVydej = doklad.Id;
            }
            return null;
        }

        /// <summary>Outputs of modes 3/24: the line to pick. DRAVARIO gets "unit|picked" and the whole quantity.</summary>
        private void Vyskl2Radek(Vyskl2V2 v, Doklad doklad, RadekDokladu radek)
        {
            Lot lot = m_sklad.NajdiLot(radek.Lot);
            Zbozi zbozi = m_sklad.NajdiZbozi(radek.Zbozi);
            bool bDravario = doklad.Varianta == 51;
            v.szInfo = m_sklad.InfoVyskladneni(doklad);
            v.nIDLotoOut = lot.Id;
            v.szPaleta = lot.Paleta;
            v.szPozice = m_sklad.NajdiPaletu(lot.Paleta).Pozice;
            v.szZbozi = zbozi.Cislo;
            v.szNazev = zbozi.Nazev;
            v.szText15 = "";
            v.szJednotka = bDravario ? zbozi.Jednotka + "|" + Sklad.Cislo(radek.Zpracovano) : zbozi.Jednotka;
            v.fMaxPocet = bDravario ? radek.Mnozstvi : Math.Min(radek.Mnozstvi - radek.Zpracovano, lot.Mnozstvi);
            v.nIDCteckaVydej = radek.IdCteckyVydej;
        }
    }

    /// <summary>
    /// Picking operations on a document and its lines, shared by BHT_Vyskl2_EAN_V2 and BHT_Vyskl3_EAN_V2.
    /// A line is held by the terminal that loaded it until it is done or the document is interrupted;
    /// picking takes the quantity off the line's lot. Each returns a result code (Chyba).
    /// </summary>
    public partial class Sklad
    {
        /// <summary>The line this terminal is picking, or null.</summary>
        public RadekDokladu AktualniRadek(Doklad doklad, int nIDBht)
        {
            return doklad.Radky.FirstOrDefault(r => !r.Vyskladneno && r.BhtVyskladneni == nIDBht);
        }

        /// <summary>The line of a picking reading line id, else the line this terminal is picking.</summary>
        public RadekDokladu RadekCtecky(Doklad doklad, int nIdCtecky, int nIDBht)
        {
            return doklad.Radky.FirstOrDefault(r => nIdCtecky != 0 && r.IdCteckyVydej == nIdCtecky) ?? AktualniRadek(doklad, nIDBht);
        }

        /// <summary>
        /// Modes 3 and 24: the line to pick next. The terminal keeps its line; otherwise it gets the first
        /// free line by position, from szStartPozice on. When none is free: 105 if another terminal holds
        /// one (mode 24 takes it over), else 48 and the document is finished. With szStartPozice, the line
        /// is taken from a lot of its goods on that position if there is one.
        /// </summary>
        public int DalsiRadek(Doklad doklad, int nIDBht, string szStartPozice, bool bPrevzit, out RadekDokladu radek)
        {
            szStartPozice = szStartPozice ?? "";
            radek = null;
            if (doklad.Stav == StavDokladu.Ukonceno)
                return Chyba.DokladUzavren;
            doklad.Stav = StavDokladu.Otevreno;
            radek = AktualniRadek(doklad, nIDBht);
            if (radek == null)
            {
                var volne = doklad.Radky.Where(r => !r.Vyskladneno && (r.BhtVyskladneni == 0 || bPrevzit))
                    .OrderBy(r => PoziceLotu(NajdiLot(r.Lot)), StringComparer.Ordinal).ToList();
                radek = volne.FirstOrDefault(r => string.CompareOrdinal(PoziceLotu(NajdiLot(r.Lot)), szStartPozice) >= 0) ?? volne.FirstOrDefault();
                if (radek == null)
                {
                    if (doklad.Radky.Any(r => !r.Vyskladneno))
                        return Chyba.PrevzitPosledni;
                    doklad.Stav = StavDokladu.Ukonceno;
                    return Chyba.NeniDalsiPolozka;
                }
                radek.BhtVyskladneni = nIDBht;
            }
            Lot naPozici = LotyNaSklade(radek.Zbozi, 0).FirstOrDefault(l => PoziceLotu(l) == szStartPozice);
            if (naPozici != null && PoziceLotu(NajdiLot(radek.Lot)) != szStartPozice)
                radek.Lot = naPozici.Id;
            if (NajdiCtecku(radek.IdCteckyVydej) == null)
            {
                Ctecka ctecka = NovaCtecka(doklad, NajdiZbozi(radek.Zbozi));
                ctecka.Mnozstvi = radek.Mnozstvi;
                radek.IdCteckyVydej = ctecka.Id;
            }
            return Chyba.OK;
        }

        /// <summary>Mode 1: the scanned code is the line's goods (one piece) or one of its labels (the label's quantity).</summary>
        public int NactiZbozi(RadekDokladu radek, string szKod, out double fKusu)
        {
            Zbozi zbozi = NajdiZbozi(radek.Zbozi);
            if (szKod != null && zbozi.Etikety.TryGetValue(szKod, out fKusu))
                return Chyba.OK;
            fKusu = 1;
            return NajdiZbozi(szKod) == zbozi ? Chyba.OK : Chyba.ZboziNenalezeno;
        }

        /// <summary>Mode 2/1 (2/0, 2/1 "not there" with 0): the counted quantity is picked and the line is done.</summary>
        public int UlozPocet(RadekDokladu radek, double fPocet)
        {
            int nChyba = Vyskladni(radek, fPocet);
            if (nChyba == Chyba.OK)
                Dokonci(radek);
            return nChyba;
        }

        /// <summary>DRAVARIO 2/11 and 2/22: adds a quantity to the line; it is done when it reaches the whole.</summary>
        public int PridejPocet(RadekDokladu radek, double fPocet)
        {
            int nChyba = Vyskladni(radek, fPocet);
            if (nChyba == Chyba.OK && radek.Zpracovano >= radek.Mnozstvi)
                Dokonci(radek);
            return nChyba;
        }

        /// <summary>Mode 21: picks fPocet from the old lot and takes the rest of the line from lot nIDLoto.</summary>
        public int ZmenLot(RadekDokladu radek, int nIDLoto, double fPocet)
        {
            Lot lot = NajdiLot(nIDLoto);
            if (lot == null || lot.Zbozi != radek.Zbozi)
                return Chyba.LotNenalezen;
            int nChyba = Vyskladni(radek, fPocet);
            if (nChyba != Chyba.OK)
                return nChyba;
            radek.Lot = lot.Id;
            if (radek.Zpracovano >= radek.Mnozstvi)
                Dokonci(radek);
            return Chyba.OK;
        }

        /// <summary>Mode 6: the line's goods is taken from another pallet; nIDLoto is its lot there.</summary>
        public int JinaPaleta(RadekDokladu radek, string szPaleta, out int nIDLoto)
        {
            nIDLoto = 0;
            Paleta paleta = NajdiPaletu(szPaleta);
            if (paleta == null || paleta.NaVydeji)
                return Chyba.PaletaNenalezena;
            Lot lot = LotyNaSklade(radek.Zbozi, 0).FirstOrDefault(l => l.Paleta == paleta.Kod);
            if (lot == null)
                return Chyba.ChybnaPaleta;
            radek.Lot = nIDLoto = lot.Id;
            return Chyba.OK;
        }

        /// <summary>Mode 0/3: the document is saved and finished with what has been picked.</summary>
        public int UlozVyskladneni(Doklad doklad)
        {
            if (doklad.Stav == StavDokladu.Ukonceno)
                return Chyba.DokladUzavren;
            doklad.Stav = StavDokladu.Ukonceno;
            foreach (RadekDokladu r in doklad.Radky)
                r.BhtVyskladneni = 0;
            return Chyba.OK;
        }

        /// <summary>Mode 0/2: the document is interrupted; the picked quantities stay, the terminal's line is freed.</summary>
        public int PrerusVyskladneni(Doklad doklad, int nIDBht)
        {
            if (doklad.Stav == StavDokladu.Ukonceno)
                return Chyba.DokladUzavren;
            doklad.Stav = StavDokladu.Preruseno;
            foreach (RadekDokladu r in doklad.Radky.Where(r => r.BhtVyskladneni == nIDBht))
                r.BhtVyskladneni = 0;
            return Chyba.OK;
        }

        /// <summary>Mode 22 (FormInfo 34): the other lots of the goods in stock.</summary>
        public DataSet JineLoty(Zbozi zbozi, int nIDLotoKrome)
        {
            DataSet ds = Tabulka("lIDLoto", "Paleta", "Pozice", "Číslo zb.", "Zboží", "Počet");
            foreach (Lot lot in LotyNaSklade(zbozi.Cislo, nIDLotoKrome))
                ds.Tables[0].Rows.Add(lot.Id, lot.Paleta, PoziceLotu(lot), zbozi.Cislo, zbozi.Nazev, Cislo(lot.Mnozstvi));
            return ds;
        }

        /// <summary>Mode 23 (FormInfo 36): the other positions of the goods; column 1 is the position.</summary>
        public DataSet JinePozice(Zbozi zbozi, int nIDLotoKrome)
        {
            DataSet ds = Tabulka("lIDLoto", "Pozice", "Obal", "Zboží", "Kusů");
            foreach (Lot lot in LotyNaSklade(zbozi.Cislo, nIDLotoKrome))
                ds.Tables[0].Rows.Add(lot.Id, PoziceLotu(lot), lot.Paleta, zbozi.Nazev, Cislo(lot.Mnozstvi));
            return ds;
        }

        /// <summary>Mode 5: the lines still to pick, with the quantity left.</summary>
        public DataSet ZbyvaVyskladnit(Doklad doklad)
        {
            DataSet ds = Tabulka("lIDRadek", "Paleta", "Pozice", "Číslo zb.", "Zboží", "Počet");
            foreach (RadekDokladu r in doklad.Radky.Where(r => !r.Vyskladneno))
            {
                Lot lot = NajdiLot(r.Lot);
                ds.Tables[0].Rows.Add(r.Id, lot.Paleta, PoziceLotu(lot), r.Zbozi, NajdiZbozi(r.Zbozi).Nazev, Cislo(r.Mnozstvi - r.Zpracovano));
            }
            return ds;
        }

        /// <summary>The info line of the picking screen: document, lines done of all.</summary>
        public string InfoVyskladneni(Doklad doklad)
        {
            return doklad.Cislo + ": " + doklad.Radky.Count(r => r.Vyskladneno) + "/" + doklad.Radky.Count;
        }

        public static string Cislo(double f)
        {
            return f.ToString(CultureInfo.InvariantCulture);
        }

        private int Vyskladni(RadekDokladu radek, double fPocet)
        {
            Lot lot = NajdiLot(radek.Lot);
            if (fPocet < 0 || fPocet > radek.Mnozstvi - radek.Zpracovano || fPocet > lot.Mnozstvi)
                return Chyba.PrekrocenoMnozstvi;
            lot.Mnozstvi -= fPocet;
            radek.Zpracovano += fPocet;
            return Chyba.OK;
        }

        private static void Dokonci(RadekDokladu radek)
        {
            radek.Vyskladneno = true;
            radek.BhtVyskladneni = 0;
        }

        private IEnumerable<Lot> LotyNaSklade(string szZbozi, int nIDLotoKrome)
        {
            return Loty.Where(l => l.Zbozi == szZbozi && l.Id != nIDLotoKrome && l.Mnozstvi > 0 && !NajdiPaletu(l.Paleta).NaVydeji);
        }

        private string PoziceLotu(Lot lot)
        {
            return NajdiPaletu(lot.Paleta).Pozice;
        }
    }

    public partial class RadekDokladu
    {
        /// <summary>Picking: the line is done (picked, or reported not there).</summary>
        public bool Vyskladneno { get; set; }
        /// <summary>Picking: the terminal that holds the line, 0 when free.</summary>
        public int BhtVyskladneni { get; set; }
        /// <summary>Picking: the line's reading line (Ctecka), made when the line is first loaded.</summary>
        public int IdCteckyVydej { get; set; }
    }
}
