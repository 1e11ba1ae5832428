using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;

namespace TalteFen.Server
{
    /// <summary>
    /// BHT_Kont_Prij2_EAN_V2 (receipt check, serial numbers on receipt, stock inquiry) and the legacy
    /// BHT_Kont_Prij2_EAN. The receipt check (nTyp 33 and 39) opens a document (10, or the list 30),
    /// registers a pallet (2), looks the goods up on it (1, a reading line), books the counted
    /// quantity (3) and finishes (4, 9 after 96) or interrupts (5). The bookings stay with the document
    /// until it is finished; then they become stock lots on their pallets.
    /// </summary>
    public partial class EANKus
    {
        private DataSet Prij2V2(Prij2V2 v)
        {
            switch (v.nRezim)
            {
                case 16:
                    return StavSkladu(v);
                case 20:
                    v.nStatus = Chyba.OK;
                    return m_sklad.KatalogBaleni();
                case 30:
                    v.nStatus = Chyba.OK;
                    return m_sklad.SeznamDokladu(DruhDokladu.Prijem);
                case 10:
                    v.nStatus = m_sklad.OtevriDoklad(v.szCarKod, DruhDokladu.Prijem, v.nIDBht, out Doklad otevreny);
                    if (v.nStatus == Chyba.OK)
                    {
                        v.szInfo = (otevreny.Vratka ? "Vratka " : "Příjem ") + otevreny.Cislo;
                        v.szText2 = otevreny.Vratka ? "VRATKA" : "";
                        v.nScanZbozi = otevreny.Id;
                    }
                    return null;
                case 7:
                case 17:
                case 18:
                    v.nStatus = PrijemSerCislo(v);
                    return null;
            }
            Doklad doklad = m_sklad.NajdiUkol(v.nIDTask, null, v.nIDBht);
            if (doklad == null || doklad.Druh != DruhDokladu.Prijem)
                return PrijemChyba(v, Chyba.UkolNenalezen);
            if (doklad.Stav == StavDokladu.Ukonceno)
                return PrijemChyba(v, Chyba.DokladUzavren);
            switch (v.nRezim)
            {
                case 2:
                    return PrijemChyba(v, PrijemPaleta(v, doklad));
                case 1:
                    return PrijemVyhledej(v, doklad);
                case 3:
                    return PrijemChyba(v, PrijemZauctuj(v, doklad));
                case 8:
                    Zbozi zbozi = m_sklad.NajdiZbozi(v.szCarKod);
                    Ctecka radek = m_sklad.Ctecky.Values.Where(c => c.DokladId == doklad.Id && c.Zbozi == zbozi).MaxBy(c => c.Id);
                    if (radek == null || v.fPocet <= 0)
                        return PrijemChyba(v, Chyba.NeznamyKod);
                    radek.PrijemOpravenyPocet = v.fPocet;
                    v.szInfo = "Počet jednotek " + zbozi.Cislo + ": " + v.fPocet;
                    return PrijemChyba(v, Chyba.OK);
                case 15:
                    PrijemRadek posledni = doklad.Prijmy.LastOrDefault(p => string.IsNullOrEmpty(v.szCarKod) || p.Zbozi == m_sklad.NajdiZbozi(v.szCarKod)?.Cislo);
                    if (posledni == null)
                        return PrijemChyba(v, Chyba.NeniCoVratit);
                    doklad.Prijmy.Remove(posledni);
                    PrijemPrepocti(doklad);
                    v.szInfo = "Vráceno: " + posledni.Zbozi + " " + posledni.Mnozstvi;
                    return PrijemChyba(v, Chyba.OK);
                case 11:
                    DataSet dsNeuplne = Sklad.Tabulka("lID", "Číslo", "Název", "Načteno");
                    foreach (RadekDokladu r in doklad.Radky.Where(r => r.Zpracovano < r.Mnozstvi))
                        dsNeuplne.Tables[0].Rows.Add(r.Id, r.Zbozi, m_sklad.NajdiZbozi(r.Zbozi).Nazev, r.Zpracovano + "/" + r.Mnozstvi);
                    v.nStatus = Chyba.OK;
                    return dsNeuplne;
                case 31:
                    DataSet dsPrijato = Sklad.Tabulka("lID", "Paleta", "Číslo zboží", "Název zboží", "Počet");
                    foreach (var g in doklad.Prijmy.GroupBy(p => (p.Paleta, p.Zbozi)))
                        dsPrijato.Tables[0].Rows.Add(g.First().Id, g.Key.Paleta, g.Key.Zbozi, m_sklad.NajdiZbozi(g.Key.Zbozi).Nazev, g.Sum(p => p.Mnozstvi).ToString());
                    v.nStatus = Chyba.OK;
                    return dsPrijato;
                case 5:
                    doklad.Stav = StavDokladu.Preruseno;
                    v.szInfo = "Doklad " + doklad.Cislo + " přerušen";
                    return PrijemChyba(v, Chyba.OK);
                case 4:
                    bool bRozdil = doklad.Radky.Any(r => r.Zpracovano != r.Mnozstvi) || doklad.Prijmy.Any(p => !doklad.Radky.Any(r => r.Zbozi == p.Zbozi));
                    if (bRozdil)
                    {
                        v.szInfo = "Načtené množství se liší od dokladu " + doklad.Cislo;
                        return PrijemChyba(v, Chyba.RozdilPrijem);
                    }
                    return PrijemChyba(v, PrijemUkonci(v, doklad));
                case 9:
                    return PrijemChyba(v, PrijemUkonci(v, doklad));
            }
            return PrijemChyba(v, Chyba.NepodporovanaOperace);
        }

        private DataSet Prij2(Prij2 v)
        {
            v.nStatus = Chyba.NepodporovanaOperace;
            return null;
        }

        private static DataSet PrijemChyba(Prij2V2 v, int nChyba)
        {
            v.nStatus = nChyba;
            return null;
        }

        /// <summary>Mode 2: the pallet the next goods go on; a code not known yet is a new pallet.</summary>
        private int PrijemPaleta(Prij2V2 v, Doklad doklad)
        {
            string szKod = (v.szPaleta ?? "").Trim();
            Paleta paleta = m_sklad.NajdiPaletu(szKod);
            if (szKod.Length == 0 || m_sklad.NajdiZbozi(szKod) != null || m_sklad.Palety.Any(p => p.Pozice == szKod) || (paleta != null && paleta.NaVydeji))
                return Chyba.ChybnaPaleta;
            doklad.Stav = StavDokladu.Otevreno;
            v.szInfo = paleta != null ? "Paleta " + szKod + " (" + paleta.Pozice + ")" : "Nová paleta " + szKod;
            return Chyba.OK;
        }

        /// <summary>
        /// Mode 1: a new reading line for the goods on this pallet. Goods that are not on the document
        /// answer 3 (sub 1); after the worker's Yes (sub 2) they are taken all the same.
        /// </summary>
        private DataSet PrijemVyhledej(Prij2V2 v, Doklad doklad)
        {
            Zbozi zbozi = m_sklad.NajdiZbozi(v.szCarKod);
            if (zbozi == null)
                return PrijemChyba(v, Chyba.ZboziNenalezeno);
            RadekDokladu radek = doklad.Radky.FirstOrDefault(r => r.Zbozi == zbozi.Cislo);
            if (radek == null && v.nTyp != 2)
            {
                v.szInfo = zbozi.Cislo + " není na dokladu " + doklad.Cislo;
                return PrijemChyba(v, Chyba.PotvrditZbozi);
            }
            Ctecka ctecka = m_sklad.NovaCtecka(doklad, zbozi);
            ctecka.PrijemPaleta = v.szPaleta ?? "";
            ctecka.Mnozstvi = radek?.Mnozstvi ?? 0;
            double fZbyva = Math.Max(0, ctecka.Mnozstvi - (radek?.Zpracovano ?? 0));
            v.szInfo = zbozi.Cislo + ": přijato " + (radek?.Zpracovano ?? 0) + " z " + ctecka.Mnozstvi + " " + zbozi.Jednotka
                + (zbozi.TypSkenuPrijem == 200 ? ", zadejte datum expirace (RRMMDD)" : zbozi.TypSkenuPrijem == 300 ? ", zadejte šarži" : "");
            v.szCisloOut = zbozi.Cislo;
            v.szNazev = zbozi.Nazev;
            v.nTypSkenu = zbozi.TypSkenuPrijem;
            v.szJednotka = zbozi.Jednotka;
            v.fPocetBaleni = Math.Max(1, Math.Ceiling(fZbyva / zbozi.PrijemVBaleni));
            v.szBalJednotka = m_sklad.Baleni.FirstOrDefault(b => b.Id == zbozi.PrijemBaleni)?.Nazev ?? "";
            v.fPocetJednotek = zbozi.PrijemVBaleni;
            v.nScanZbozi = zbozi.PrijemBaleniPevne ? 1 : 0;
            v.nIDCisBaleniOut = zbozi.PrijemBaleni;
            v.nIDCteckaPrijemKontOut = ctecka.Id;
            v.nStatus = Chyba.OK;
            return TabulkaParametru(ctecka, false);
        }

        /// <summary>
        /// Mode 3: books the quantity of a reading line on its pallet: units per package (#5) times
        /// packages (#6), or the serial numbers read and not booked yet. The batch or expiry date (#7, kind in #9) is kept
        /// with it. A refusal is told in #17, the only thing the client shows.
        /// </summary>
        private int PrijemZauctuj(Prij2V2 v, Doklad doklad)
        {
            Ctecka ctecka = m_sklad.NajdiCtecku(v.nIDCteckaPrijemKont);
            string szPaleta = (v.szPaleta ?? "").Trim();
            string szSarze = (v.szSarze ?? "").Trim();
            if (ctecka == null || ctecka.DokladId != doklad.Id)
            {
                v.szInfo = "Zboží není načteno.";
                return Chyba.NeznamyKod;
            }
            Zbozi zbozi = ctecka.Zbozi;
            double fMnozstvi = zbozi.TypSkenuPrijem != 400 ? v.fPocet * v.fMnozstvi
                : ctecka.SerCisla.Count - doklad.Prijmy.Where(p => p.CteckaId == ctecka.Id).Sum(p => p.Mnozstvi);
            if (szPaleta.Length == 0)
            {
                v.szInfo = "Není zadána paleta.";
                return Chyba.ChybnaPaleta;
            }
            if (fMnozstvi <= 0)
            {
                v.szInfo = "Chybné množství.";
                return Chyba.PrekrocenoMnozstvi;
            }
            if (zbozi.Parametry.Any(p => p.Povinny && !ctecka.Parametry.ContainsKey(p.Id)))
            {
                v.szInfo = "Nejsou vyplněny všechny povinné parametry.";
                return Chyba.PovinneParametry;
            }
            if (zbozi.TypSkenuPrijem == 200 && (v.szSarzeRezim != "200" || !DateTime.TryParseExact(szSarze, "yyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out _)))
            {
                v.szInfo = "Chybí datum expirace.";
                return Chyba.ChybnyParametr;
            }
            if (zbozi.TypSkenuPrijem == 300 && (v.szSarzeRezim != "300" || szSarze.Length < 2))
            {
                v.szInfo = "Chybí šarže.";
                return Chyba.ChybnyParametr;
            }
            if (zbozi.TypSkenuPrijem != 200 && zbozi.TypSkenuPrijem != 300)
                szSarze = "";
            ctecka.PrijemPaleta = szPaleta;
            doklad.Prijmy.Add(new PrijemRadek { Id = m_sklad.NoveId(), CteckaId = ctecka.Id, Paleta = szPaleta, Zbozi = zbozi.Cislo, Sarze = szSarze, Mnozstvi = fMnozstvi });
            PrijemPrepocti(doklad);
            v.szInfo = "Přijato " + zbozi.Cislo + " " + fMnozstvi + " " + zbozi.Jednotka + " na " + szPaleta + ", celkem "
                + doklad.Prijmy.Where(p => p.Zbozi == zbozi.Cislo).Sum(p => p.Mnozstvi) + " z " + ctecka.Mnozstvi;
            return Chyba.OK;
        }

        private static void PrijemPrepocti(Doklad doklad)
        {
            foreach (RadekDokladu r in doklad.Radky)
                r.Zpracovano = doklad.Prijmy.Where(p => p.Zbozi == r.Zbozi).Sum(p => p.Mnozstvi);
        }

        /// <summary>Modes 4 and 9: the bookings become stock lots on their pallets, the document is finished.</summary>
        private int PrijemUkonci(Prij2V2 v, Doklad doklad)
        {
            foreach (PrijemRadek p in doklad.Prijmy)
            {
                if (m_sklad.NajdiPaletu(p.Paleta) == null)
                    m_sklad.Palety.Add(new Paleta { Kod = p.Paleta, Pozice = doklad.PrijemPozice });
                Lot lot = m_sklad.Loty.FirstOrDefault(l => l.Paleta == p.Paleta && l.Zbozi == p.Zbozi && l.Sarze == p.Sarze);
                if (lot == null)
                    m_sklad.Loty.Add(lot = new Lot { Id = m_sklad.NoveId(), Paleta = p.Paleta, Zbozi = p.Zbozi, Sarze = p.Sarze });
                lot.Mnozstvi += p.Mnozstvi;
            }
            doklad.Stav = StavDokladu.Ukonceno;
            v.szInfo = "Doklad " + doklad.Cislo + " ukončen";
            return Chyba.OK;
        }

        /// <summary>
        /// Modes 7 (one serial number, scanned or typed), 17 (approve what was read) and 18 (an
        /// interval: #5 numbers from #15 on) of the reading line #14; 18 answers the line's count in #25.
        /// </summary>
        private int PrijemSerCislo(Prij2V2 v)
        {
            Ctecka ctecka = m_sklad.NajdiCtecku(v.nIDCteckaPrijemKont);
            string szCislo = (v.szSerCislo ?? "").Trim();
            if (ctecka == null)
                return Chyba.NeznamyKod;
            if (ctecka.Zbozi.TypSkenuPrijem != 400)
                return Chyba.BezSerCisel;
            if (v.nRezim == 17)
            {
                v.szInfo = "Načteno " + ctecka.SerCisla.Count + " ks";
                return ctecka.SerCisla.Count > 0 ? Chyba.OK : Chyba.BezSerCisel;
            }
            var nova = new List<string> { szCislo };
            if (v.nRezim == 18)
            {
                Match m = Regex.Match(szCislo, "^(.*?)([0-9]+)$");
                if (!m.Success || v.fPocet < 1)
                    return Chyba.NeznamyKod;
                long nPrvni = long.Parse(m.Groups[2].Value);
                nova = Enumerable.Range(0, (int)v.fPocet).Select(i => m.Groups[1].Value + (nPrvni + i).ToString().PadLeft(m.Groups[2].Length, '0')).ToList();
            }
            if (szCislo.Length == 0 || ctecka.Zbozi.Ean.Contains(szCislo))
                return Chyba.NeznamyKod;
            var prijate = m_sklad.Doklady.SelectMany(d => d.Prijmy).Select(p => p.CteckaId).Append(ctecka.Id).ToHashSet();
            if (m_sklad.Ctecky.Values.Any(c => prijate.Contains(c.Id) && c.Zbozi == ctecka.Zbozi && c.SerCisla.Any(s => nova.Contains(s.Cislo))))
                return Chyba.SerCisloNacteno;
            foreach (string s in nova)
                ctecka.SerCisla.Add(new SerioveCislo { Id = m_sklad.NoveId(), Cislo = s });
            v.szInfo = "Načteno " + ctecka.SerCisla.Count + " ks";
            v.fPocetJednotek = ctecka.SerCisla.Count;
            return Chyba.OK;
        }
    }

    /// <summary>One booking of a receipt check (mode 3): a quantity of goods on a pallet, with its batch.</summary>
    public class PrijemRadek
    {
        public int Id { get; set; }
        public int CteckaId { get; set; }
        public string Paleta { get; set; }
        public string Zbozi { get; set; }
        public string Sarze { get; set; } = "";
        public double Mnozstvi { get; set; }
    }

    public partial class Doklad
    {
        /// <summary>Receipt: the position where new pallets of this document are put.</summary>
        public string PrijemPozice { get; set; } = "";
        /// <summary>Receipt: the bookings so far, in order (the last one is undone by mode 15).</summary>
        public List<PrijemRadek> Prijmy { get; } = new();
    }

    public partial class Zbozi
    {
        /// <summary>Receipt: units in one package, the packaging id and whether the packaging is fixed.</summary>
        public double PrijemVBaleni { get; set; } = 1;
        public int PrijemBaleni { get; set; }
        public bool PrijemBaleniPevne { get; set; }
    }

    public partial class Ctecka
    {
        /// <summary>Receipt: the pallet of the line and the unit count corrected by "Jiný počet" (mode 8, last line of the goods).</summary>
        public string PrijemPaleta { get; set; } = "";
        public double PrijemOpravenyPocet { get; set; }
    }
}
