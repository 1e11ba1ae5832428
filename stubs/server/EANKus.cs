/*
 * Methods with ref outputs seed the call object with the caller's incoming values, so any output
 * that a handler leaves unset goes back unchanged. The two methods with out outputs,
 * BHT_Kont_Vyd2_EAN_V2 and BHT_Kont_Prij2_EAN, start instead from the field defaults: empty
 * strings and zeros. The lock comes from the Sklad given to the constructor and is held only while
 * the handler runs. Outputs are copied back after it is released, from the call object that only
 * this call holds.
 */
using System.Data;

namespace TalteFen.Server
{
    /// <summary>
    /// EANKus.asmx: each web method copies its arguments into a call object, runs the handler of that
    /// method under the warehouse lock and copies the outputs back. The handlers (one file per method
    /// family) switch on the mode and set the result code; a mode no job reaches answers
    /// Chyba.NepodporovanaOperace.
    /// </summary>
    public partial class EANKus : IEANKus
    {
        private readonly Sklad m_sklad;

        public EANKus(Sklad sklad)
        {
            m_sklad = sklad;
        }

        public DataSet BHT_Kont_Prij2_EAN_V2(int nIDUser, int nIDBht, int nIDTask, string szCarKod, double fPocet, double fMnozstvi, string szSarze, string szPaleta, string szSarzeRezim, string szCislo, double fRezerva, int nRezim, int nTyp, int nIDCteckaPrijemKont, string szSerCislo, int nIDCisBaleni,
            ref string szInfo, ref string szCisloOut, ref string szText2, ref string szNazev, ref int nTypSkenu, ref string szJednotka, ref double fPocetBaleni, ref string szBalJednotka, ref double fPocetJednotek, ref int nScanZbozi, ref int nIDCisBaleniOut, ref int nIDCteckaPrijemKontOut, ref int nStatus)
        {
            var v = new Prij2V2 { nIDUser = nIDUser, nIDBht = nIDBht, nIDTask = nIDTask, szCarKod = szCarKod, fPocet = fPocet, fMnozstvi = fMnozstvi, szSarze = szSarze, szPaleta = szPaleta, szSarzeRezim = szSarzeRezim, szCislo = szCislo, fRezerva = fRezerva, nRezim = nRezim, nTyp = nTyp, nIDCteckaPrijemKont = nIDCteckaPrijemKont, szSerCislo = szSerCislo, nIDCisBaleni = nIDCisBaleni,
                szInfo = szInfo, szCisloOut = szCisloOut, szText2 = szText2, szNazev = szNazev, nTypSkenu = nTypSkenu, szJednotka = szJednotka, fPocetBaleni = fPocetBaleni, szBalJednotka = szBalJednotka, fPocetJednotek = fPocetJednotek, nScanZbozi = nScanZbozi, nIDCisBaleniOut = nIDCisBaleniOut, nIDCteckaPrijemKontOut = nIDCteckaPrijemKontOut, nStatus = nStatus };
            DataSet ds;
            lock (m_sklad.Zamek)
                ds = Prij2V2(v);
            szInfo = v.szInfo;
            szCisloOut = v.szCisloOut;
            szText2 = v.szText2;
            szNazev = v.szNazev;
            nTypSkenu = v.nTypSkenu;
            szJednotka = v.szJednotka;
            fPocetBaleni = v.fPocetBaleni;
            szBalJednotka = v.szBalJednotka;
            fPocetJednotek = v.fPocetJednotek;
            nScanZbozi = v.nScanZbozi;
            nIDCisBaleniOut = v.nIDCisBaleniOut;
            nIDCteckaPrijemKontOut = v.nIDCteckaPrijemKontOut;
            nStatus = v.nStatus;
            return ds;
        }

        public DataSet BHT_Kont_Vyd2_EAN_V2(int nIDUser, int nIDBht, int nIDTask, string szKod, double fPocet, int nRezim, int nOperace, string szKontrola, int nIDCteckaVydejKont, string szSerCislo,
            out string szInfo, out string szZbozi, out string szNazev, out string szSarze, out string szJednotka, out int nIDSarze, out double fMaxPocet, out string szPozice, out int nIDCteckaVydejKontOut, out int nTypScanu, out int nError)
        {
            var v = new Vyd2V2 { nIDUser = nIDUser, nIDBht = nIDBht, nIDTask = nIDTask, szKod = szKod, fPocet = fPocet, nRezim = nRezim, nOperace = nOperace, szKontrola = szKontrola, nIDCteckaVydejKont = nIDCteckaVydejKont, szSerCislo = szSerCislo };
            DataSet ds;
            lock (m_sklad.Zamek)
                ds = Vyd2V2(v);
            szInfo = v.szInfo;
            szZbozi = v.szZbozi;
            szNazev = v.szNazev;
            szSarze = v.szSarze;
            szJednotka = v.szJednotka;
            nIDSarze = v.nIDSarze;
            fMaxPocet = v.fMaxPocet;
            szPozice = v.szPozice;
            nIDCteckaVydejKontOut = v.nIDCteckaVydejKontOut;
            nTypScanu = v.nTypScanu;
            nError = v.nError;
            return ds;
        }

        public DataSet BHT_Vyskl3_EAN_V2(int nIDUser, int nIDBht, int nIDTask, string szBox, int nID, string szKod, double fPocet, int nRezim, int nTyp,
            ref string szInfo, ref int nID11, ref string szPaleta, ref string szPozice, ref string szZbozi, ref string szNazev, ref string szEAN, ref string szJednotka, ref double fMaxPocet, ref int nIDCteckaVydej, ref int nErr)
        {
            var v = new Vyskl3V2 { nIDUser = nIDUser, nIDBht = nIDBht, nIDTask = nIDTask, szBox = szBox, nID = nID, szKod = szKod, fPocet = fPocet, nRezim = nRezim, nTyp = nTyp,
                szInfo = szInfo, nID11 = nID11, szPaleta = szPaleta, szPozice = szPozice, szZbozi = szZbozi, szNazev = szNazev, szEAN = szEAN, szJednotka = szJednotka, fMaxPocet = fMaxPocet, nIDCteckaVydej = nIDCteckaVydej, nErr = nErr };
            DataSet ds;
            lock (m_sklad.Zamek)
                ds = Vyskl3V2(v);
            szInfo = v.szInfo;
            nID11 = v.nID11;
            szPaleta = v.szPaleta;
            szPozice = v.szPozice;
            szZbozi = v.szZbozi;
            szNazev = v.szNazev;
            szEAN = v.szEAN;
            szJednotka = v.szJednotka;
            fMaxPocet = v.fMaxPocet;
            nIDCteckaVydej = v.nIDCteckaVydej;
            nErr = v.nErr;
            return ds;
        }

        public DataSet BHT_Vyskl2_EAN_V2(int nIDUser, int nIDBht, int nIDTask, int nIDLoto, string szKod, double fPocet, int nRezim, int nTyp,
            ref string szInfo, ref int nIDLotoOut, ref string szPaleta, ref string szPozice, ref string szZbozi, ref string szNazev, ref string szText15, ref string szJednotka, ref double fMaxPocet, ref int nIDCteckaVydej, ref int nErr)
        {
            var v = new Vyskl2V2 { nIDUser = nIDUser, nIDBht = nIDBht, nIDTask = nIDTask, nIDLoto = nIDLoto, szKod = szKod, fPocet = fPocet, nRezim = nRezim, nTyp = nTyp,
                szInfo = szInfo, nIDLotoOut = nIDLotoOut, szPaleta = szPaleta, szPozice = szPozice, szZbozi = szZbozi, szNazev = szNazev, szText15 = szText15, szJednotka = szJednotka, fMaxPocet = fMaxPocet, nIDCteckaVydej = nIDCteckaVydej, nErr = nErr };
            DataSet ds;
            lock (m_sklad.Zamek)
                ds = Vyskl2V2(v);
            szInfo = v.szInfo;
            nIDLotoOut = v.nIDLotoOut;
            szPaleta = v.szPaleta;
            szPozice = v.szPozice;
            szZbozi = v.szZbozi;
            szNazev = v.szNazev;
            szText15 = v.szText15;
            szJednotka = v.szJednotka;
            fMaxPocet = v.fMaxPocet;
            nIDCteckaVydej = v.nIDCteckaVydej;
            nErr = v.nErr;
            return ds;
        }

        public DataSet BHT_Kont_Vyd2_EAN(int nIDUser, int nIDBht, int nIDTask, string szKod, double fPocet, int nRezim, int nOperace, string szKontrola, int nIDCteckaVydejKont, string szSerCislo,
            ref string szInfo, ref string szZbozi, ref string szNazev, ref string szSarze, ref string szJednotka, ref int nIDSarze, ref int nInt17, ref string szPozice, ref int nTyp19, ref int nPocet20, ref int nError)
        {
            var v = new Vyd2 { nIDUser = nIDUser, nIDBht = nIDBht, nIDTask = nIDTask, szKod = szKod, fPocet = fPocet, nRezim = nRezim, nOperace = nOperace, szKontrola = szKontrola, nIDCteckaVydejKont = nIDCteckaVydejKont, szSerCislo = szSerCislo,
                szInfo = szInfo, szZbozi = szZbozi, szNazev = szNazev, szSarze = szSarze, szJednotka = szJednotka, nIDSarze = nIDSarze, nInt17 = nInt17, szPozice = szPozice, nTyp19 = nTyp19, nPocet20 = nPocet20, nError = nError };
            DataSet ds;
            lock (m_sklad.Zamek)
                ds = Vyd2(v);
            szInfo = v.szInfo;
            szZbozi = v.szZbozi;
            szNazev = v.szNazev;
            szSarze = v.szSarze;
            szJednotka = v.szJednotka;
            nIDSarze = v.nIDSarze;
            nInt17 = v.nInt17;
            szPozice = v.szPozice;
            nTyp19 = v.nTyp19;
            nPocet20 = v.nPocet20;
            nError = v.nError;
            return ds;
        }

        public DataSet BHT_Kont_Vyd4_EAN(int nIDUser, int nIDBht, int nIDTask, string szKod, int nPocetKusu, int nRezim, int nOperace, string szRezerva, int nIDCteckaVydejKont, string szRezerva2,
            ref string szInfo, ref string szZbozi, ref string szNazev, ref string szEAN, ref string szJednotka, ref int nTypRady, ref int nExpirace, ref string szSarze, ref int nIDCteckaVydejKontOut, ref int nTypScanu, ref int nError)
        {
            var v = new Vyd4 { nIDUser = nIDUser, nIDBht = nIDBht, nIDTask = nIDTask, szKod = szKod, nPocetKusu = nPocetKusu, nRezim = nRezim, nOperace = nOperace, szRezerva = szRezerva, nIDCteckaVydejKont = nIDCteckaVydejKont, szRezerva2 = szRezerva2,
                szInfo = szInfo, szZbozi = szZbozi, szNazev = szNazev, szEAN = szEAN, szJednotka = szJednotka, nTypRady = nTypRady, nExpirace = nExpirace, szSarze = szSarze, nIDCteckaVydejKontOut = nIDCteckaVydejKontOut, nTypScanu = nTypScanu, nError = nError };
            DataSet ds;
            lock (m_sklad.Zamek)
                ds = Vyd4(v);
            szInfo = v.szInfo;
            szZbozi = v.szZbozi;
            szNazev = v.szNazev;
            szEAN = v.szEAN;
            szJednotka = v.szJednotka;
            nTypRady = v.nTypRady;
            nExpirace = v.nExpirace;
            szSarze = v.szSarze;
            nIDCteckaVydejKontOut = v.nIDCteckaVydejKontOut;
            nTypScanu = v.nTypScanu;
            nError = v.nError;
            return ds;
        }

        public DataSet BHT_Kont_Param_EAN_V2(int nIDUser, int nIDBht, int nIDTask, string szHodnota, int nIDCisParametru, string szRezerva1, string szRezerva2, int nIDCtecka, int nRezim, int nTyp, int nRezerva,
            ref string sMess, ref string sNazevSkladu, ref int? nIDLok, ref string sNazevZbozi, ref string sMJ, ref double? fObjMnoz, ref int? nCisObj, ref int? nErrValue)
        {
            var v = new ParamV2 { nIDUser = nIDUser, nIDBht = nIDBht, nIDTask = nIDTask, szHodnota = szHodnota, nIDCisParametru = nIDCisParametru, szRezerva1 = szRezerva1, szRezerva2 = szRezerva2, nIDCtecka = nIDCtecka, nRezim = nRezim, nTyp = nTyp, nRezerva = nRezerva,
                sMess = sMess, sNazevSkladu = sNazevSkladu, nIDLok = nIDLok, sNazevZbozi = sNazevZbozi, sMJ = sMJ, fObjMnoz = fObjMnoz, nCisObj = nCisObj, nErrValue = nErrValue };
            DataSet ds;
            lock (m_sklad.Zamek)
                ds = ParamV2(v);
            sMess = v.sMess;
            sNazevSkladu = v.sNazevSkladu;
            nIDLok = v.nIDLok;
            sNazevZbozi = v.sNazevZbozi;
            sMJ = v.sMJ;
            fObjMnoz = v.fObjMnoz;
            nCisObj = v.nCisObj;
            nErrValue = v.nErrValue;
            return ds;
        }

        public DataSet BHT_Kont_Prij2_EAN(int nIDUser, int nIDBht, int nIDTask, string szCarKod, double fPocet, double fMnozstvi, string szSarze, string szPaleta, string szSarzeRezim, string szCislo, double fRezerva, int nRezim, int nTyp, int nIDCteckaPrijemKont, string szSerCislo, int nIDCisBaleni,
            out string szInfo, out string szText1, out string szText2, out string szText3, out int nInt1, out string szText4, out double fNum1, out string szText5, out int nInt2, out int nInt3, out int nInt4, out int nStatus)
        {
            var v = new Prij2 { nIDUser = nIDUser, nIDBht = nIDBht, nIDTask = nIDTask, szCarKod = szCarKod, fPocet = fPocet, fMnozstvi = fMnozstvi, szSarze = szSarze, szPaleta = szPaleta, szSarzeRezim = szSarzeRezim, szCislo = szCislo, fRezerva = fRezerva, nRezim = nRezim, nTyp = nTyp, nIDCteckaPrijemKont = nIDCteckaPrijemKont, szSerCislo = szSerCislo, nIDCisBaleni = nIDCisBaleni };
            DataSet ds;
            lock (m_sklad.Zamek)
                ds = Prij2(v);
            szInfo = v.szInfo;
            szText1 = v.szText1;
            szText2 = v.szText2;
            szText3 = v.szText3;
            nInt1 = v.nInt1;
            szText4 = v.szText4;
            fNum1 = v.fNum1;
            szText5 = v.szText5;
            nInt2 = v.nInt2;
            nInt3 = v.nInt3;
            nInt4 = v.nInt4;
            nStatus = v.nStatus;
            return ds;
        }

        public DataSet BHT_Kont_Vyd3_EAN(int nIDUser, int nIDBht, int nIDTask, string szCarKod, int fPocet, int nRezim, int nOperace, string szRezerva, int nIDCtecka, string szRezerva2,
            ref string szText1, ref string szText2, ref string szText3, ref string szText4, ref string szText5, ref int nIDTaskOut, ref int nInt17, ref string szText6, ref int nIDVydejka, ref int nInt20, ref int nError)
        {
            var v = new Vyd3 { nIDUser = nIDUser, nIDBht = nIDBht, nIDTask = nIDTask, szCarKod = szCarKod, fPocet = fPocet, nRezim = nRezim, nOperace = nOperace, szRezerva = szRezerva, nIDCtecka = nIDCtecka, szRezerva2 = szRezerva2,
                szText1 = szText1, szText2 = szText2, szText3 = szText3, szText4 = szText4, szText5 = szText5, nIDTaskOut = nIDTaskOut, nInt17 = nInt17, szText6 = szText6, nIDVydejka = nIDVydejka, nInt20 = nInt20, nError = nError };
            DataSet ds;
            lock (m_sklad.Zamek)
                ds = Vyd3(v);
            szText1 = v.szText1;
            szText2 = v.szText2;
            szText3 = v.szText3;
            szText4 = v.szText4;
            szText5 = v.szText5;
            nIDTaskOut = v.nIDTaskOut;
            nInt17 = v.nInt17;
            szText6 = v.szText6;
            nIDVydejka = v.nIDVydejka;
            nInt20 = v.nInt20;
            nError = v.nError;
            return ds;
        }
    }

    /// <summary>Arguments and outputs of one BHT_Kont_Prij2_EAN_V2 call.</summary>
    public class Prij2V2
    {
        public int nIDUser;
        public int nIDBht;
        public int nIDTask;
        public string szCarKod;
        public double fPocet;
        public double fMnozstvi;
        public string szSarze;
        public string szPaleta;
        public string szSarzeRezim;
        public string szCislo;
        public double fRezerva;
        public int nRezim;
        public int nTyp;
        public int nIDCteckaPrijemKont;
        public string szSerCislo;
        public int nIDCisBaleni;
        public string szInfo = "";
        public string szCisloOut = "";
        public string szText2 = "";
        public string szNazev = "";
        public int nTypSkenu;
        public string szJednotka = "";
        public double fPocetBaleni;
        public string szBalJednotka = "";
        public double fPocetJednotek;
        public int nScanZbozi;
        public int nIDCisBaleniOut;
        public int nIDCteckaPrijemKontOut;
        public int nStatus;
    }

    /// <summary>Arguments and outputs of one BHT_Kont_Vyd2_EAN_V2 call.</summary>
    public class Vyd2V2
    {
        public int nIDUser;
        public int nIDBht;
        public int nIDTask;
        public string szKod;
        public double fPocet;
        public int nRezim;
        public int nOperace;
        public string szKontrola;
        public int nIDCteckaVydejKont;
        public string szSerCislo;
        public string szInfo = "";
        public string szZbozi = "";
        public string szNazev = "";
        public string szSarze = "";
        public string szJednotka = "";
        public int nIDSarze;
        public double fMaxPocet;
        public string szPozice = "";
        public int nIDCteckaVydejKontOut;
        public int nTypScanu;
        public int nError;
    }

    /// <summary>Arguments and outputs of one BHT_Vyskl3_EAN_V2 call.</summary>
    public class Vyskl3V2
    {
        public int nIDUser;
        public int nIDBht;
        public int nIDTask;
        public string szBox;
        public int nID;
        public string szKod;
        public double fPocet;
        public int nRezim;
        public int nTyp;
        public string szInfo = "";
        public int nID11;
        public string szPaleta = "";
        public string szPozice = "";
        public string szZbozi = "";
        public string szNazev = "";
        public string szEAN = "";
        public string szJednotka = "";
        public double fMaxPocet;
        public int nIDCteckaVydej;
        public int nErr;
    }

    /// <summary>Arguments and outputs of one BHT_Vyskl2_EAN_V2 call.</summary>
    public class Vyskl2V2
    {
        public int nIDUser;
        public int nIDBht;
        public int nIDTask;
        public int nIDLoto;
        public string szKod;
        public double fPocet;
        public int nRezim;
        public int nTyp;
        public string szInfo = "";
        public int nIDLotoOut;
        public string szPaleta = "";
        public string szPozice = "";
        public string szZbozi = "";
        public string szNazev = "";
        public string szText15 = "";
        public string szJednotka = "";
        public double fMaxPocet;
        public int nIDCteckaVydej;
        public int nErr;
    }

    /// <summary>Arguments and outputs of one BHT_Kont_Vyd2_EAN call.</summary>
    public class Vyd2
    {
        public int nIDUser;
        public int nIDBht;
        public int nIDTask;
        public string szKod;
        public double fPocet;
        public int nRezim;
        public int nOperace;
        public string szKontrola;
        public int nIDCteckaVydejKont;
        public string szSerCislo;
        public string szInfo = "";
        public string szZbozi = "";
        public string szNazev = "";
        public string szSarze = "";
        public string szJednotka = "";
        public int nIDSarze;
        public int nInt17;
        public string szPozice = "";
        public int nTyp19;
        public int nPocet20;
        public int nError;
    }

    /// <summary>Arguments and outputs of one BHT_Kont_Vyd4_EAN call.</summary>
    public class Vyd4
    {
        public int nIDUser;
        public int nIDBht;
        public int nIDTask;
        public string szKod;
        public int nPocetKusu;
        public int nRezim;
        public int nOperace;
        public string szRezerva;
        public int nIDCteckaVydejKont;
        public string szRezerva2;
        public string szInfo = "";
        public string szZbozi = "";
        public string szNazev = "";
        public string szEAN = "";
        public string szJednotka = "";
        public int nTypRady;
        public int nExpirace;
        public string szSarze = "";
        public int nIDCteckaVydejKontOut;
        public int nTypScanu;
        public int nError;
    }

    /// <summary>Arguments and outputs of one BHT_Kont_Param_EAN_V2 call.</summary>
    public class ParamV2
    {
        public int nIDUser;
        public int nIDBht;
        public int nIDTask;
        public string szHodnota;
        public int nIDCisParametru;
        public string szRezerva1;
        public string szRezerva2;
        public int nIDCtecka;
        public int nRezim;
        public int nTyp;
        public int nRezerva;
        public string sMess = "";
        public string sNazevSkladu = "";
        public int? nIDLok;
        public string sNazevZbozi = "";
        public string sMJ = "";
        public double? fObjMnoz;
        public int? nCisObj;
        public int? nErrValue;
    }

    /// <summary>Arguments and outputs of one BHT_Kont_Prij2_EAN call.</summary>
    public class Prij2
    {
        public int nIDUser;
        public int nIDBht;
        public int nIDTask;
        public string szCarKod;
        public double fPocet;
        public double fMnozstvi;
        public string szSarze;
        public string szPaleta;
        public string szSarzeRezim;
        public string szCislo;
        public double fRezerva;
        public int nRezim;
        public int nTyp;
        public int nIDCteckaPrijemKont;
        public string szSerCislo;
        public int nIDCisBaleni;
        public string szInfo = "";
        public string szText1 = "";
        public string szText2 = "";
        public string szText3 = "";
        public int nInt1;
        public string szText4 = "";
        public double fNum1;
        public string szText5 = "";
        public int nInt2;
        public int nInt3;
        public int nInt4;
        public int nStatus;
    }

    /// <summary>Arguments and outputs of one BHT_Kont_Vyd3_EAN call.</summary>
    public class Vyd3
    {
        public int nIDUser;
        public int nIDBht;
        public int nIDTask;
        public string szCarKod;
        public int fPocet;
        public int nRezim;
        public int nOperace;
        public string szRezerva;
        public int nIDCtecka;
        public string szRezerva2;
        public string szText1 = "";
        public string szText2 = "";
        public string szText3 = "";
        public string szText4 = "";
        public string szText5 = "";
        public int nIDTaskOut;
        public int nInt17;
        public string szText6 = "";
        public int nIDVydejka;
        public int nInt20;
        public int nError;
    }
}
