using System.Data;

namespace TalteFen.Server
{
    /// <summary>
    /// BHT_Vyskl3_EAN_V2: dispatch into pallets and boxes (FrmVysklAKontrola), with DRAVARIO (variant
    /// 51). The picking itself is done by the picking operations of Sklad (EANKus.Vyskladneni.cs); what
    /// differs is added here: the task's target box into which the picked goods go as stock lots at
    /// dispatch, 97 when nothing is left, 50 for a line that takes a whole pallet (confirmed by 26),
    /// the document variant in mode 4 and the serial flag of mode 1. The box is kept with the task:
    /// mode 4 clears it, 20 (FrmPaleta) and 32 ("Nový obal") set it, and picking (2/x, 21) puts the
    /// goods into it, also where #4 carries the source pallet (21) or nothing yet (variants 50, 51).
    /// </summary>
    public partial class EANKus
    {
        private DataSet Vyskl3V2(Vyskl3V2 v)
        {
            int nRezim = v.nRezim == 0 && v.nTyp == 1 ? 20 : v.nRezim;   // FrmPaleta_Big: EANak.E_NEUVEDENO / EANOP_PALETA_V
            switch (nRezim)
            {
                case 4:
                    return Vyskl3Otevri(v);
                case 30:
                    v.nErr = Chyba.OK;
                    return m_sklad.SeznamDokladu(DruhDokladu.Komplet);
                case 31:
                    v.nErr = Chyba.OK;
                    return m_sklad.KatalogBaleni();
            }
            Doklad doklad = m_sklad.NajdiUkol(v.nIDTask, nRezim == 0 || nRezim == 3 || nRezim == 24 ? v.szKod : null, v.nIDBht);
            if (doklad == null || doklad.Druh != DruhDokladu.Komplet)
            {
                v.nErr = Chyba.UkolNenalezen;
                return null;
            }
            Paleta obal = m_sklad.NajdiPaletu(doklad.Obal ?? "");
            RadekDokladu radek = m_sklad.AktualniRadek(doklad, v.nIDBht);
            switch (nRezim)
            {
                case 0:
                    v.nErr = v.nTyp == 3 ? m_sklad.UlozVyskladneni(doklad) : m_sklad.PrerusVyskladneni(doklad, v.nIDBht);
                    v.szInfo = m_sklad.InfoVyskladneni(doklad);
                    return null;
                case 20:
                    v.nErr = m_sklad.ZvolObal(doklad, v.szBox, v.nID);
                    return null;
                case 32:
                    string szKod = v.szKod ?? "";
                    v.nErr = m_sklad.ZvolObal(doklad, szKod.Contains('*') ? szKod.Substring(0, szKod.IndexOf('*')) : szKod, (int)v.fPocet);
                    v.nID11 = v.nID;
                    return null;
                case 3:
                case 24:
                    v.nErr = m_sklad.DalsiRadek(doklad, v.nIDBht, v.szBox, nRezim == 24, out radek);
                    if (v.nErr == Chyba.NeniDalsiPolozka)
                        v.nErr = Chyba.KompletHotovo;
                    if (v.nErr == Chyba.OK)
                    {
                        Vyskl3Radek(v, doklad, radek);
                        if (m_sklad.CelaPaleta(doklad, radek))
                            v.nErr = Chyba.SkladJenPaleta;
                    }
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
                    return nRezim == 22 ? m_sklad.JineLoty(zbozi, v.nID) : m_sklad.JinePozice(zbozi, v.nID);
            }
            // Modes 1, 26, 2/11 and 2/22 name the line by its reading line (#5); 2/0, 2/1 and 21 work
            // on the line this terminal holds.
            if (nRezim == 1 || nRezim == 26 || (nRezim == 2 && v.nTyp > 10))
                radek = m_sklad.RadekCtecky(doklad, v.nID, v.nIDBht);
            if (radek == null)
            {
                v.nErr = Chyba.UkolNenalezen;
                return null;
            }
            switch (nRezim)
            {
                case 1:
                    double fKusu = 0;
                    v.nErr = obal == null ? Chyba.SpatnyObal : m_sklad.NactiZbozi(radek, v.szKod, out fKusu);
                    if (v.nErr != Chyba.OK)
                        return null;
                    // #11 = 0: the serial numbers are read (FrmVydejSerCislo, type 450) against the reading line
                    Ctecka ctecka = m_sklad.NajdiCtecku(radek.IdCteckyVydej);
                    ctecka.Mnozstvi = KVyskladneni(radek);
                    v.nID11 = ctecka.Zbozi.TypSkenuVydej == 450 ? 0 : radek.Lot;
                    v.fMaxPocet = fKusu;
                    return TabulkaParametru(ctecka, true);
                case 26:
                    v.nErr = m_sklad.VyskladniPaletu(doklad, radek, v.szKod);
                    return null;
                case 2:
                case 21:
                    if (v.fPocet > 0 && obal == null)
                        v.nErr = Chyba.SpatnyObal;
                    else if (nRezim == 21)
                        v.nErr = m_sklad.ZmenLot(radek, v.nTyp, v.fPocet);
                    else
                        v.nErr = v.nTyp > 10 ? m_sklad.PridejPocet(radek, v.fPocet) : m_sklad.UlozPocet(radek, v.fPocet);
                    if (v.nErr == Chyba.OK)
                        m_sklad.DoObalu(obal, radek.Zbozi, v.fPocet);
                    v.fMaxPocet = radek.Zpracovano;
                    return null;
            }
            v.nErr = Chyba.NepodporovanaOperace;
            return null;
        }

        /// <summary>Mode 4: opens the document chosen from the list (#3) or scanned (#6); #11 variant, #19 task.</summary>
        private DataSet Vyskl3Otevri(Vyskl3V2 v)
        {
            v.nErr = m_sklad.OtevriDoklad(v.nIDTask, v.szKod, DruhDokladu.Komplet, v.nIDBht, out Doklad doklad);
            if (v.nErr != Chyba.OK)
                return null;
            doklad.Obal = null;
            v.szInfo = doklad.Cislo;
            v.nID11 = doklad.Varianta;
            v.nIDCteckaVydej = doklad.Id;
            return m_sklad.KatalogBaleni();
        }

        /// <summary>Outputs of modes 3/24: the line to pick. DRAVARIO gets "unit|picked" and the whole quantity.</summary>
        private void Vyskl3Radek(Vyskl3V2 v, Doklad doklad, RadekDokladu radek)
        {
            Lot lot = m_sklad.NajdiLot(radek.Lot);
            Zbozi zbozi = m_sklad.NajdiZbozi(radek.Zbozi);
            bool bDravario = doklad.Varianta == 51;
            v.szInfo = m_sklad.InfoVyskladneni(doklad);
            v.nID11 = lot.Id;
            v.szPaleta = lot.Paleta;
            v.szPozice = m_sklad.NajdiPaletu(lot.Paleta).Pozice;
            v.szZbozi = zbozi.Cislo;
            v.szNazev = zbozi.Nazev;
            v.szEAN = zbozi.Ean.FirstOrDefault() ?? "";
            v.szJednotka = bDravario ? zbozi.Jednotka + "|" + Sklad.Cislo(radek.Zpracovano) : zbozi.Jednotka;
            v.fMaxPocet = bDravario ? radek.Mnozstvi : KVyskladneni(radek);
            v.nIDCteckaVydej = radek.IdCteckyVydej;
        }

        /// <summary>What is left to pick on the line from its lot.</summary>
        private double KVyskladneni(RadekDokladu radek)
        {
            return Math.Min(radek.Mnozstvi - radek.Zpracovano, m_sklad.NajdiLot(radek.Lot).Mnozstvi);
        }
    }

    /// <summary>Dispatch operations of BHT_Vyskl3_EAN_V2: target boxes and whole pallets.</summary>
    public partial class Sklad
    {
        /// <summary>
        /// Modes 20 and 32: the box or pallet the task's goods go into. A new code makes a new box at
        /// dispatch; an existing one must be a box of this document. Returns a result code.
        /// </summary>
        public int ZvolObal(Doklad doklad, string szKod, int nTypBaleni)
        {
            if (string.IsNullOrEmpty(szKod))
                return Chyba.PaletaNenalezena;
            Paleta obal = NajdiPaletu(szKod);
            if (obal == null)
            {
                obal = new Paleta { Kod = szKod, NaVydeji = true, DokladObalu = doklad.Id, TypBaleni = nTypBaleni };
                Palety.Add(obal);
            }
            else if (!obal.NaVydeji || obal.DokladObalu != doklad.Id)
                return Chyba.ChybnaPaleta;
            doklad.Obal = obal.Kod;
            return Chyba.OK;
        }

        /// <summary>The picked quantity of a goods goes into the box as a stock lot at dispatch.</summary>
        public void DoObalu(Paleta obal, string szZbozi, double fPocet)
        {
            if (fPocet <= 0)
                return;
            Lot lot = Loty.FirstOrDefault(l => l.Paleta == obal.Kod && l.Zbozi == szZbozi);
            if (lot == null)
            {
                lot = new Lot { Id = NoveId(), Paleta = obal.Kod, Zbozi = szZbozi };
                Loty.Add(lot);
            }
            lot.Mnozstvi += fPocet;
        }

        /// <summary>
        /// Mode 3 answers 50 when the line takes the whole pallet: its lot is all the pallet holds and
        /// no more than the line still needs (never for DRAVARIO).
        /// </summary>
        public bool CelaPaleta(Doklad doklad, RadekDokladu radek)
        {
            Lot lot = NajdiLot(radek.Lot);
            return doklad.Varianta != 51 && lot.Mnozstvi > 0 && lot.Mnozstvi <= radek.Mnozstvi - radek.Zpracovano
                && !NajdiPaletu(lot.Paleta).NaVydeji && !Loty.Any(l => l.Paleta == lot.Paleta && l.Id != lot.Id && l.Mnozstvi > 0);
        }

        /// <summary>Mode 26: the scanned pallet of a whole-pallet line goes to dispatch as it is.</summary>
        public int VyskladniPaletu(Doklad doklad, RadekDokladu radek, string szPaleta)
        {
            Lot lot = NajdiLot(radek.Lot);
            if (lot.Paleta != szPaleta || !CelaPaleta(doklad, radek))
                return Chyba.ChybnaPaleta;
            Paleta paleta = NajdiPaletu(szPaleta);
            paleta.NaVydeji = true;
            paleta.Pozice = "";
            paleta.DokladObalu = doklad.Id;
            radek.Zpracovano += lot.Mnozstvi;
            Dokonci(radek);
            return Chyba.OK;
        }
    }

    public partial class Doklad
    {
        /// <summary>Dispatch: the box or pallet the picked goods go into now (20, 32); none when opened.</summary>
        public string Obal { get; set; }
    }

    public partial class Paleta
    {
        /// <summary>Dispatch: the document whose goods this box or pallet holds.</summary>
        public int DokladObalu { get; set; }
        /// <summary>Dispatch: the packaging type of the box (číselník balení).</summary>
        public int TypBaleni { get; set; }
    }
}
