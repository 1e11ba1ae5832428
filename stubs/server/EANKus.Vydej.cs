using System.Data;
using System.Globalization;

namespace TalteFen.Server
{
    /// <summary>
    /// Issue check: BHT_Kont_Vyd2_EAN_V2 and BHT_Kont_Vyd2_EAN (nTyp 31 and 38, serial numbers on
    /// issue), BHT_Kont_Vyd4_EAN (nTyp 34) and BHT_Kont_Vyd3_EAN (issue slip).
    /// The three methods share one call shape (VolaniVydeje, outputs by position #11–#21) and the
    /// document modes: 4 open, 30 list, 5 remaining lines, 6/3 save (99 while a line is not fully
    /// checked), 3/3 forced save, 0/2 interrupt. Mode 1 looks an item up and gives a reading line
    /// (reused until its quantity is confirmed), mode 2 confirms the quantity of that line.
    /// The serial-number modes 7–10 and 47–50 work on any reading line (NovaCtecka): its Zbozi,
    /// Mnozstvi (the most serials it takes) and SerCisla; 47–50 are the same as 7–10.
    /// </summary>
    public partial class EANKus
    {
        private DataSet Vyd2V2(Vyd2V2 v)
        {
            var k = new VolaniVydeje { szDruh = DruhDokladu.Kontrola, nIDBht = v.nIDBht, nIDTask = v.nIDTask, szKod = v.szKod, fPocet = v.fPocet, nRezim = v.nRezim, nOperace = v.nOperace, szKontrola = v.szKontrola, nIDCtecka = v.nIDCteckaVydejKont, szSerCislo = v.szSerCislo };
            DataSet ds = KontrolaVydeje(k);
            v.szInfo = k.szInfo;
            v.szZbozi = k.szZbozi;
            v.szNazev = k.szNazev;
            v.szSarze = k.sz14;
            v.szJednotka = k.szJednotka;
            v.nIDSarze = k.n16;
            v.fMaxPocet = k.f17;
            v.szPozice = k.sz18;
            v.nIDCteckaVydejKontOut = k.n19;
            v.nTypScanu = k.n20;
            v.nError = k.nError;
            return ds;
        }

        private DataSet Vyd2(Vyd2 v)
        {
            var k = new VolaniVydeje { szDruh = DruhDokladu.Kontrola, nIDBht = v.nIDBht, nIDTask = v.nIDTask, szKod = v.szKod, fPocet = v.fPocet, nRezim = v.nRezim, nOperace = v.nOperace, szKontrola = v.szKontrola, nIDCtecka = v.nIDCteckaVydejKont, szSerCislo = v.szSerCislo,
                szInfo = v.szInfo, szZbozi = v.szZbozi, szNazev = v.szNazev, sz14 = v.szSarze, szJednotka = v.szJednotka, n16 = v.nIDSarze, f17 = v.nInt17, sz18 = v.szPozice, n19 = v.nTyp19, n20 = v.nPocet20 };
            DataSet ds = KontrolaVydeje(k);
            v.szInfo = k.szInfo;
            v.szZbozi = k.szZbozi;
            v.szNazev = k.szNazev;
            v.szSarze = k.sz14;
            v.szJednotka = k.szJednotka;
            v.nIDSarze = k.n16;
            v.nInt17 = (int)k.f17;
            v.szPozice = k.sz18;
            v.nTyp19 = k.n19;
            v.nPocet20 = k.n20;
            v.nError = k.nError;
            return ds;
        }

        /// <summary>Outputs: #11 info, #12 goods, #13 name, #14 EAN, #15 unit, #16 task id (4, 30), #18 batch, #19 line id, #20 scan type.</summary>
        private DataSet Vyd4(Vyd4 v)
        {
            var k = new VolaniVydeje { szDruh = DruhDokladu.Beldevik, bPoKusech = true, nIDBht = v.nIDBht, nIDTask = v.nIDTask, szKod = v.szKod, fPocet = v.nPocetKusu, nRezim = v.nRezim, nOperace = v.nOperace, szKontrola = v.szRezerva, nIDCtecka = v.nIDCteckaVydejKont, szSerCislo = v.szRezerva2,
                szInfo = v.szInfo, szZbozi = v.szZbozi, szNazev = v.szNazev, sz14 = v.szEAN, szJednotka = v.szJednotka, n16 = v.nTypRady, f17 = v.nExpirace, sz18 = v.szSarze, n19 = v.nIDCteckaVydejKontOut, n20 = v.nTypScanu };
            DataSet ds = KontrolaVydeje(k);
            v.szInfo = k.szInfo;
            v.szZbozi = k.szZbozi;
            v.szNazev = k.szNazev;
            v.szEAN = k.sz14;
            v.szJednotka = k.szJednotka;
            v.nTypRady = k.n16;
            v.nExpirace = (int)k.f17;
            v.szSarze = k.sz18;
            v.nIDCteckaVydejKontOut = k.n19;
            v.nTypScanu = k.n20;
            v.nError = k.nError;
            return ds;
        }

        /// <summary>Mode 4/1 opens the issue slip #4 as a task: #16 task id, #19 slip id (both the document id).</summary>
        private DataSet Vyd3(Vyd3 v)
        {
            if (v.nRezim != 4)
            {
                v.nError = Chyba.NepodporovanaOperace;
                return null;
            }
            v.nError = m_sklad.OtevriDoklad(v.szCarKod, DruhDokladu.Vydejka, v.nIDBht, out Doklad doklad);
            if (v.nError == Chyba.OK)
            {
                v.nIDTaskOut = doklad.Id;
                v.nIDVydejka = doklad.Id;
            }
            return null;
        }

        private DataSet KontrolaVydeje(VolaniVydeje k)
        {
            k.nError = Chyba.OK;
            switch (k.nRezim)
            {
                case 4:
                    return OtevriVydej(k);
                case 30:
                    DataSet ds = m_sklad.SeznamDokladu(k.szDruh);
                    Doklad naskenovany = m_sklad.Doklady.FirstOrDefault(d => d.Cislo == k.szKod && d.Druh == k.szDruh);
                    k.n19 = naskenovany != null ? naskenovany.Varianta : 0;
                    return ds;
                case 1:
                    return NactiZboziVydeje(k);
                case 2:
                    PotvrdRadekVydeje(k);
                    return null;
                case 5:
                    return ZbyvaVydej(k);
                case 6:
                case 3:
                    UlozVydej(k, k.nRezim == 3);
                    return null;
                case 0:
                    PrerusVydej(k);
                    return null;
            }
            if (!k.bPoKusech && (k.nRezim >= 7 && k.nRezim <= 10 || k.nRezim >= 47 && k.nRezim <= 50))
                return SerioveCislaVydeje(k);
            k.nError = Chyba.NepodporovanaOperace;
            return null;
        }

        private DataSet OtevriVydej(VolaniVydeje k)
        {
            k.nError = m_sklad.OtevriDoklad(k.szKod, k.szDruh, k.nIDBht, out Doklad doklad);
            if (k.nError == Chyba.OK)
            {
                k.szInfo = doklad.Cislo;
                k.n16 = doklad.Id;
                k.n19 = doklad.Varianta;
            }
            return null;
        }

        /// <summary>The open task of a call (#3, else the document number, else the last one of the terminal), or null with the error set.</summary>
        private Doklad UkolVydeje(VolaniVydeje k, string szDoklad)
        {
            Doklad doklad = m_sklad.NajdiUkol(k.nIDTask, szDoklad, k.nIDBht);
            if (doklad == null)
                k.nError = Chyba.UkolNenalezen;
            else if (doklad.Stav == StavDokladu.Ukonceno)
                k.nError = Chyba.DokladUzavren;
            return k.nError == Chyba.OK ? doklad : null;
        }

        /// <summary>
        /// Mode 1/1: the item #4 on the task's document. Vyd2: #17 the quantity still to check (the
        /// most the worker may confirm), #18 the position (the "relace" in Kompletace), the packaging
        /// catalogue as the result. Vyd4: #5 is the count typed first; it may not exceed what is left.
        /// </summary>
        private DataSet NactiZboziVydeje(VolaniVydeje k)
        {
            Doklad doklad = UkolVydeje(k, null);
            if (doklad == null)
                return null;
            Zbozi zbozi = m_sklad.NajdiZbozi(k.szKod);
            List<RadekDokladu> radky = zbozi == null ? new List<RadekDokladu>() : doklad.Radky.Where(r => r.Zbozi == zbozi.Cislo).ToList();
            RadekDokladu radek = radky.FirstOrDefault(r => r.Zpracovano < r.Mnozstvi);
            if (radek == null)
            {
                k.nError = radky.Count == 0 ? Chyba.ZboziNenalezeno : Chyba.PrekrocenoMnozstvi;
                return null;
            }
            double fZbyva = radek.Mnozstvi - radek.Zpracovano;
            if (k.bPoKusech && (k.fPocet <= 0 || k.fPocet > fZbyva))
            {
                k.nError = k.fPocet <= 0 ? Chyba.ChybnyParametr : Chyba.PrekrocenoMnozstvi;
                return null;
            }
            Ctecka ctecka = m_sklad.Ctecky.Values.LastOrDefault(c => c.VydejRadek == radek && c.VydejPotvrzeno == 0) ?? m_sklad.NovaCtecka(doklad, zbozi);
            ctecka.VydejRadek = radek;
            ctecka.Mnozstvi = k.bPoKusech ? k.fPocet : fZbyva;
            k.szInfo = "Zkontrolováno " + Cislo(radek.Zpracovano) + " z " + Cislo(radek.Mnozstvi) + " " + zbozi.Jednotka;
            k.szZbozi = zbozi.Cislo;
            k.szNazev = zbozi.Nazev;
            k.szJednotka = zbozi.Jednotka;
            k.n16 = 0;
            k.n19 = ctecka.Id;
            k.n20 = zbozi.TypSkenuVydej;
            if (k.bPoKusech)
            {
                k.sz14 = zbozi.Ean.FirstOrDefault() ?? "";
                k.sz18 = radek.Sarze;
                return null;
            }
            k.sz14 = radek.Sarze;
            k.f17 = fZbyva;
            k.sz18 = radek.Pozice;
            return m_sklad.KatalogBaleni();
        }

        /// <summary>
        /// Mode 2/1: confirms quantity #5 of reading line #9 on its document line. Vyd2: #8 is the
        /// package the goods go into (required), #10 the packaging id as text ("" in DRAVARIO).
        /// </summary>
        private void PotvrdRadekVydeje(VolaniVydeje k)
        {
            Ctecka ctecka = m_sklad.NajdiCtecku(k.nIDCtecka);
            RadekDokladu radek = ctecka?.VydejRadek;
            Doklad doklad = ctecka == null ? null : m_sklad.Doklady.FirstOrDefault(d => d.Id == ctecka.DokladId);
            string szObal = (k.szKontrola ?? "").Trim();
            // DRAVARIO sends the scanned position as the check code while its package stays filled.
            if (radek != null && doklad.Varianta == 51 && radek.Pozice.Length > 0 && szObal == radek.Pozice)
                szObal = doklad.VydejObal;
            if (radek == null || ctecka.VydejPotvrzeno > 0)
                k.nError = Chyba.NeznamyKod;
            else if (doklad.Stav == StavDokladu.Ukonceno)
                k.nError = Chyba.DokladUzavren;
            else if (!k.bPoKusech && szObal.Length == 0)
                k.nError = Chyba.SpatnyObal;
            else if (k.fPocet <= 0)
                k.nError = Chyba.ChybnyParametr;
            else if (k.fPocet > radek.Mnozstvi - radek.Zpracovano)
                k.nError = Chyba.PrekrocenoMnozstvi;
            if (k.nError != Chyba.OK)
                return;
            radek.Zpracovano += k.fPocet;
            ctecka.VydejPotvrzeno = k.fPocet;
            ctecka.VydejObal = doklad.VydejObal = szObal;
            ctecka.VydejBaleni = int.TryParse(k.szSerCislo, out int nBaleni) ? nBaleni : 0;
            k.szInfo = ctecka.Zbozi.Cislo + ": " + Cislo(radek.Zpracovano) + " z " + Cislo(radek.Mnozstvi) + " " + ctecka.Zbozi.Jednotka + (szObal.Length > 0 ? ", obal " + szObal : "");
            k.n19 = ctecka.Id;
        }

        /// <summary>Mode 5/1: the lines not fully checked (FormInfo 31: id, Číslo, Název, Načteno).</summary>
        private DataSet ZbyvaVydej(VolaniVydeje k)
        {
            Doklad doklad = UkolVydeje(k, k.szKod);
            if (doklad == null)
                return null;
            DataSet ds = Sklad.Tabulka("lID", "Číslo", "Název", "Načteno");
            foreach (RadekDokladu r in doklad.Radky.Where(r => r.Zpracovano < r.Mnozstvi))
                ds.Tables[0].Rows.Add(r.Id, r.Zbozi, m_sklad.NajdiZbozi(r.Zbozi).Nazev, Cislo(r.Zpracovano) + "/" + Cislo(r.Mnozstvi));
            return ds;
        }

        /// <summary>Mode 6/3 finishes the document when every line is checked, else 99; 3/3 finishes it anyway.</summary>
        private void UlozVydej(VolaniVydeje k, bool bVynutit)
        {
            Doklad doklad = UkolVydeje(k, null);
            if (doklad == null)
                return;
            if (k.nOperace != 3)
            {
                k.nError = Chyba.NepodporovanaOperace;
                return;
            }
            if (!bVynutit && doklad.Radky.Any(r => r.Zpracovano < r.Mnozstvi))
            {
                k.nError = Chyba.NezkontrolovanoVse;
                return;
            }
            doklad.Stav = StavDokladu.Ukonceno;
            VyprazdniVystup(k, "Doklad " + doklad.Cislo + " je uložen.");
        }

        /// <summary>Mode 0/2: the document stays with what was checked, to be continued later.</summary>
        private void PrerusVydej(VolaniVydeje k)
        {
            Doklad doklad = UkolVydeje(k, k.szKod);
            if (doklad == null)
                return;
            if (k.nOperace != 2)
            {
                k.nError = Chyba.NepodporovanaOperace;
                return;
            }
            doklad.Stav = StavDokladu.Preruseno;
            VyprazdniVystup(k, "Doklad " + doklad.Cislo + " je přerušen.");
        }

        private static void VyprazdniVystup(VolaniVydeje k, string szInfo)
        {
            k.szInfo = szInfo;
            k.szZbozi = k.szNazev = k.szJednotka = k.sz18 = "";
        }

        /// <summary>
        /// Serial numbers of reading line #9 (or, with #8 "NAJDIID", the task's last line of goods #4):
        /// 7|47/2 and /0 the count read (#20), /1 adds serial #10, 7/7 takes a code for a scan type
        /// other than serials (#17 the quantity of the line); 8|48/1 removes serial #10, /2 lists,
        /// /3 removes the row id #10, /4 removes all (#20 the count left); 9|49/1 ends the reading
        /// (adds #10 if new) and 10|50/1 adds the range of #5 serials from #10, both with #17 the count.
        /// </summary>
        private DataSet SerioveCislaVydeje(VolaniVydeje k)
        {
            Ctecka ctecka = m_sklad.NajdiCtecku(k.nIDCtecka);
            if (k.szKontrola == "NAJDIID")
            {
                Zbozi zbozi = m_sklad.NajdiZbozi(k.szKod);
                Doklad doklad = m_sklad.NajdiUkol(k.nIDTask, null, k.nIDBht);
                ctecka = m_sklad.Ctecky.Values.LastOrDefault(c => doklad != null && c.DokladId == doklad.Id && c.Zbozi == zbozi);
            }
            if (ctecka == null)
            {
                k.nError = Chyba.NeznamyKod;
                return null;
            }
            string szSerCislo = (k.szSerCislo ?? "").Trim();
            int nRezim = k.nRezim % 40;
            DataSet ds = null;
            switch (nRezim * 10 + k.nOperace)
            {
                case 70:
                case 72:
                    break;
                case 71:
                    k.nError = PridejSerCisla(ctecka, new[] { szSerCislo });
                    break;
                case 77:
                    if (szSerCislo.Length == 0)
                        k.nError = Chyba.NeznamyKod;
                    else
                        ctecka.VydejKod = szSerCislo;
                    break;
                case 81:
                    SerioveCislo sc = ctecka.SerCisla.FirstOrDefault(s => s.Cislo == szSerCislo);
                    if (sc == null)
                        k.nError = Chyba.SerCisloNenalezeno;
                    else
                        ctecka.SerCisla.Remove(sc);
                    break;
                case 82:
                case 83:
                case 84:
                    if (k.nOperace == 4)
                        ctecka.SerCisla.Clear();
                    else if (k.nOperace == 3 && ctecka.SerCisla.RemoveAll(s => s.Id.ToString() == szSerCislo) == 0)
                        k.nError = Chyba.SerCisloNenalezeno;
                    ds = Sklad.Tabulka("lIDSerCislo", "Seriové číslo");
                    foreach (SerioveCislo s in ctecka.SerCisla)
                        ds.Tables[0].Rows.Add(s.Id, s.Cislo);
                    break;
                case 91:
                    if (szSerCislo.Length > 0 && !ctecka.SerCisla.Any(s => s.Cislo == szSerCislo))
                        k.nError = PridejSerCisla(ctecka, new[] { szSerCislo });
                    break;
                case 101:
                    List<string> rada = RadaSerCisel(szSerCislo, (int)k.fPocet);
                    k.nError = rada == null ? Chyba.ChybnyParametr : PridejSerCisla(ctecka, rada.Where(c => !ctecka.SerCisla.Any(s => s.Cislo == c)).ToList());
                    break;
                default:
                    k.nError = Chyba.NepodporovanaOperace;
                    break;
            }
            if (k.nError != Chyba.OK)
                return null;
            k.szInfo = "Sériová čísla: " + ctecka.SerCisla.Count + " z " + Cislo(ctecka.Mnozstvi);
            k.n20 = ctecka.SerCisla.Count;
            k.f17 = nRezim == 7 && k.nOperace == 7 ? ctecka.Mnozstvi : ctecka.SerCisla.Count;
            return ds;
        }

        /// <summary>Adds serials to a line: none may be empty or read on a line of the same goods, and the line takes at most Mnozstvi.</summary>
        private int PridejSerCisla(Ctecka ctecka, IList<string> cisla)
        {
            if (cisla.Any(c => c.Length == 0))
                return Chyba.NeznamyKod;
            if (cisla.Any(c => m_sklad.Ctecky.Values.Any(l => l.Zbozi == ctecka.Zbozi && l.SerCisla.Any(s => s.Cislo == c))))
                return Chyba.SerCisloNacteno;
            if (ctecka.SerCisla.Count + cisla.Count > ctecka.Mnozstvi)
                return Chyba.PrekrocenoMnozstvi;
            foreach (string c in cisla)
                ctecka.SerCisla.Add(new SerioveCislo { Id = m_sklad.NoveId(), Cislo = c });
            return Chyba.OK;
        }

        /// <summary>nPocet serials from szPrvni up, counting in its trailing digits (SN0098 → SN0099, SN0100), or null.</summary>
        private static List<string> RadaSerCisel(string szPrvni, int nPocet)
        {
            int nCislice = szPrvni.Length - szPrvni.TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9').Length;
            if (nCislice == 0 || nPocet <= 0)
                return null;
            string szZaklad = szPrvni.Substring(0, szPrvni.Length - nCislice);
            long nPrvni = long.Parse(szPrvni.Substring(szZaklad.Length));
            return Enumerable.Range(0, nPocet).Select(i => szZaklad + (nPrvni + i).ToString().PadLeft(nCislice, '0')).ToList();
        }

        private static string Cislo(double f)
        {
            return f.ToString("0.###", CultureInfo.InvariantCulture);
        }

        /// <summary>One call of Vyd2_EAN_V2, Vyd2_EAN or Vyd4_EAN: its inputs and its outputs #11–#21 by position.</summary>
        private class VolaniVydeje
        {
            public string szDruh;
            public bool bPoKusech;
            public int nIDBht, nIDTask, nRezim, nOperace, nIDCtecka;
            public string szKod, szKontrola, szSerCislo;
            public double fPocet;
            public string szInfo = "", szZbozi = "", szNazev = "", sz14 = "", szJednotka = "", sz18 = "";
            public int n16, n19, n20, nError;
            public double f17;
        }
    }

    public partial class Doklad
    {
        /// <summary>The package the last confirmed issue-check line went into.</summary>
        public string VydejObal { get; set; } = "";
    }

    /// <summary>What the issue check keeps on a reading line.</summary>
    public partial class Ctecka
    {
        /// <summary>The document line an issue-check line checks.</summary>
        public RadekDokladu VydejRadek { get; set; }
        /// <summary>Quantity confirmed by mode 2 (0 while the line is still open).</summary>
        public double VydejPotvrzeno { get; set; }
        /// <summary>The package the goods went into, and the packaging id.</summary>
        public string VydejObal { get; set; } = "";
        public int VydejBaleni { get; set; }
        /// <summary>The code taken by serial mode 7/7 (scan type other than serial numbers, e.g. 800).</summary>
        public string VydejKod { get; set; } = "";
    }
}
