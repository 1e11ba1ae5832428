using System.Data;
using System.Text.Json;

namespace TalteFen.Server
{
    /// <summary>
    /// The warehouse held in memory: reference data and documents from the seed file, plus the reading
    /// lines ("čtečky") that the jobs create while they run. Every web-service call holds Zamek.
    /// The classes are partial so that each job keeps its own state beside its handler.
    /// </summary>
    public partial class Sklad
    {
        public List<Baleni> Baleni { get; set; } = new();
        public List<Zbozi> Zbozi { get; set; } = new();
        public List<Paleta> Palety { get; set; } = new();
        public List<Lot> Loty { get; set; } = new();
        public List<Doklad> Doklady { get; set; } = new();

        public readonly object Zamek = new();
        public readonly Dictionary<int, Ctecka> Ctecky = new();
        private readonly Dictionary<int, int> m_posledniUkol = new();
        private int m_nPosledniId = 100000;

        public static Sklad Nacti(string szSoubor)
        {
            var volby = new JsonSerializerOptions { ReadCommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
            return JsonSerializer.Deserialize<Sklad>(File.ReadAllText(szSoubor), volby);
        }

        /// <summary>A new id for a reading line, lot, serial number or pallet content row.</summary>
        public int NoveId()
        {
            return ++m_nPosledniId;
        }

        public Zbozi NajdiZbozi(string szKod)
        {
            if (string.IsNullOrEmpty(szKod))
                return null;
            return Zbozi.FirstOrDefault(z => z.Ean.Contains(szKod)) ?? Zbozi.FirstOrDefault(z => z.Cislo == szKod);
        }

        public Paleta NajdiPaletu(string szKod)
        {
            return Palety.FirstOrDefault(p => p.Kod == szKod);
        }

        public Lot NajdiLot(int nId)
        {
            return Loty.FirstOrDefault(l => l.Id == nId);
        }

        public Ctecka NajdiCtecku(int nId)
        {
            return Ctecky.TryGetValue(nId, out Ctecka ctecka) ? ctecka : null;
        }

        public Ctecka NovaCtecka(Doklad doklad, Zbozi zbozi)
        {
            var ctecka = new Ctecka { Id = NoveId(), DokladId = doklad.Id, Zbozi = zbozi };
            Ctecky[ctecka.Id] = ctecka;
            return ctecka;
        }

        /// <summary>Open documents of one kind (mode 30 of every method): id, number, state, type.</summary>
        public DataSet SeznamDokladu(string szDruh)
        {
            var ds = Tabulka("HromadnyDokladID", "Cislo", "Stav", "Typ");
            foreach (Doklad d in Doklady.Where(d => d.Druh == szDruh && d.Stav != StavDokladu.Ukonceno))
                ds.Tables[0].Rows.Add(d.Id, d.Cislo, d.Stav, d.Vratka ? "1" : "0");
            return ds;
        }

        /// <summary>
        /// Opens the document with this number for a job of the given kind (the "open document" modes):
        /// the task id is the document id. Returns an error code, 0 when the task is open.
        /// </summary>
        public int OtevriDoklad(string szCislo, string szDruh, int nIDBht, out Doklad doklad)
        {
            return OtevriDoklad(0, szCislo, szDruh, nIDBht, out doklad);
        }

        /// <summary>The same for a document chosen from the list (#3 = its id), else the one with this number.</summary>
        public int OtevriDoklad(int nIDZeSeznamu, string szCislo, string szDruh, int nIDBht, out Doklad doklad)
        {
            doklad = Doklady.FirstOrDefault(d => d.Id == nIDZeSeznamu && d.Druh == szDruh)
                ?? Doklady.FirstOrDefault(d => d.Cislo == szCislo && d.Druh == szDruh);
            if (doklad == null)
                return Chyba.DokladNenalezen;
            if (doklad.Stav == StavDokladu.Ukonceno)
                return Chyba.DokladUzavren;
            doklad.Stav = StavDokladu.Otevreno;
            m_posledniUkol[nIDBht] = doklad.Id;
            return Chyba.OK;
        }

        /// <summary>
        /// The task a call works on: #3 when it is a known document, else the document number sent in
        /// a string argument, else the last document this terminal opened.
        /// </summary>
        public Doklad NajdiUkol(int nIDTask, string szCislo, int nIDBht)
        {
            Doklad doklad = Doklady.FirstOrDefault(d => d.Id == nIDTask);
            if (doklad == null && !string.IsNullOrEmpty(szCislo))
                doklad = Doklady.FirstOrDefault(d => d.Cislo == szCislo);
            if (doklad == null && m_posledniUkol.TryGetValue(nIDBht, out int nId))
                doklad = Doklady.FirstOrDefault(d => d.Id == nId);
            if (doklad != null)
                m_posledniUkol[nIDBht] = doklad.Id;
            return doklad;
        }

        /// <summary>One table: column 0 is the Int32 id, the others are text.</summary>
        public static DataSet Tabulka(string szId, params string[] sloupce)
        {
            var ds = new DataSet("Data");
            DataTable tabulka = ds.Tables.Add("Tabulka");
            tabulka.Columns.Add(szId, typeof(int));
            foreach (string szSloupec in sloupce)
                tabulka.Columns.Add(szSloupec, typeof(string));
            return ds;
        }

        public DataSet KatalogBaleni()
        {
            var ds = Tabulka("lIDCisBaleni", "szNazev");
            foreach (Baleni b in Baleni)
                ds.Tables[0].Rows.Add(b.Id, b.Nazev);
            return ds;
        }
    }

    public static class DruhDokladu
    {
        public const string Vyskladneni = "vyskladneni";   // BHT_Vyskl2_EAN_V2, nTyp 30
        public const string Kontrola = "kontrola";         // BHT_Kont_Vyd2_EAN(_V2), nTyp 31 and 38
        public const string Beldevik = "beldevik";         // BHT_Kont_Vyd4_EAN, nTyp 34
        public const string Prijem = "prijem";             // BHT_Kont_Prij2_EAN_V2, nTyp 33 and 39
        public const string Komplet = "komplet";           // BHT_Vyskl3_EAN_V2, FrmVysklAKontrola
        public const string Vydejka = "vydejka";           // BHT_Kont_Vyd3_EAN, FrmKontVydejka
    }

    public static class StavDokladu
    {
        public const string Novy = "nový";
        public const string Otevreno = "otevřený";
        public const string Preruseno = "přerušený";
        public const string Ukonceno = "ukončený";
    }

    /// <summary>Packaging type (číselník balení).</summary>
    public partial class Baleni
    {
        public int Id { get; set; }
        public string Nazev { get; set; }
    }

    public partial class Zbozi
    {
        public string Cislo { get; set; }
        public string Nazev { get; set; }
        public string Firma { get; set; } = "";
        public string Jednotka { get; set; } = "ks";
        public List<string> Ean { get; set; } = new();
        /// <summary>Parameters to collect for each reading line of this goods (Param_EAN_V2).</summary>
        public List<ParametrZbozi> Parametry { get; set; } = new();
        /// <summary>Scan type on receipt (Prij2 mode 1 #21): 0 none, 200 expiry date, 300 batch, 400 serial numbers.</summary>
        public int TypSkenuPrijem { get; set; }
        /// <summary>Scan type on issue (Vyd #20): 0 quantity typed, 450 serial numbers, 800 package code.</summary>
        public int TypSkenuVydej { get; set; }
        /// <summary>DRAVARIO labels of this goods: label code and the quantity one label carries.</summary>
        public Dictionary<string, double> Etikety { get; set; } = new();
    }

    public partial class ParametrZbozi
    {
        public int Id { get; set; }
        public string Nazev { get; set; }
        public bool Povinny { get; set; } = true;
    }

    /// <summary>A pallet or box: in stock on a position, or at dispatch (NaVydeji).</summary>
    public partial class Paleta
    {
        public string Kod { get; set; }
        public string Pozice { get; set; } = "";
        public bool NaVydeji { get; set; }
    }

    /// <summary>A stock lot: one goods on one pallet, with its quantity.</summary>
    public partial class Lot
    {
        public int Id { get; set; }
        public string Paleta { get; set; }
        public string Zbozi { get; set; }
        public string Sarze { get; set; } = "";
        public double Mnozstvi { get; set; }
    }

    public partial class Doklad
    {
        public int Id { get; set; }
        public string Cislo { get; set; }
        public string Druh { get; set; }
        /// <summary>51 = DRAVARIO; for Komplet documents 50 opens the complete picking screen directly.</summary>
        public int Varianta { get; set; }
        public bool Vratka { get; set; }
        public string Stav { get; set; } = StavDokladu.Novy;
        public List<RadekDokladu> Radky { get; set; } = new();
    }

    public partial class RadekDokladu
    {
        public int Id { get; set; }
        public string Zbozi { get; set; }
        /// <summary>Quantity on the document.</summary>
        public double Mnozstvi { get; set; }
        /// <summary>Quantity processed so far (picked, checked, received).</summary>
        public double Zpracovano { get; set; }
        public int Lot { get; set; }
        public string Pozice { get; set; } = "";
        public string Sarze { get; set; } = "";
    }

    /// <summary>A reading line: one goods being processed in one task, with its parameters and serials.</summary>
    public partial class Ctecka
    {
        public int Id { get; set; }
        public int DokladId { get; set; }
        public Zbozi Zbozi { get; set; }
        /// <summary>The quantity this line is for (ordered, to pick or to check).</summary>
        public double Mnozstvi { get; set; }
        /// <summary>Parameter values by parameter id (Param_EAN_V2).</summary>
        public Dictionary<int, string> Parametry { get; } = new();
        /// <summary>Serial numbers read for this line, each with its own id.</summary>
        public List<SerioveCislo> SerCisla { get; } = new();
    }

    public class SerioveCislo
    {
        public int Id { get; set; }
        public string Cislo { get; set; }
    }
}
