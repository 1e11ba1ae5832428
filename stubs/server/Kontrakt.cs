// Contract of the EANKus.asmx web service as the client proxies call it (namespace http://tempuri.org/).
using System.Data;
using System.ServiceModel;
using System.Xml.Serialization;

namespace TalteFen.Server
{
    [ServiceContract(Namespace = "http://tempuri.org/")]
    public interface IEANKus
    {
        [OperationContract]
        [return: XmlElement("BHT_Kont_Prij2_EAN_V2Result")]
        DataSet BHT_Kont_Prij2_EAN_V2(int nIDUser, int nIDBht, int nIDTask, string szCarKod, double fPocet, double fMnozstvi, string szSarze, string szPaleta, string szSarzeRezim, string szCislo, double fRezerva, int nRezim, int nTyp, int nIDCteckaPrijemKont, string szSerCislo, int nIDCisBaleni,
            ref string szInfo, ref string szCisloOut, ref string szText2, ref string szNazev, ref int nTypSkenu, ref string szJednotka, ref double fPocetBaleni, ref string szBalJednotka, ref double fPocetJednotek, ref int nScanZbozi, ref int nIDCisBaleniOut, ref int nIDCteckaPrijemKontOut, ref int nStatus);

        [OperationContract]
        [return: XmlElement("BHT_Kont_Vyd2_EAN_V2Result")]
        DataSet BHT_Kont_Vyd2_EAN_V2(int nIDUser, int nIDBht, int nIDTask, string szKod, double fPocet, int nRezim, int nOperace, string szKontrola, int nIDCteckaVydejKont, string szSerCislo,
            out string szInfo, out string szZbozi, out string szNazev, out string szSarze, out string szJednotka, out int nIDSarze, out double fMaxPocet, out string szPozice, out int nIDCteckaVydejKontOut, out int nTypScanu, out int nError);

        [OperationContract]
        [return: XmlElement("BHT_Vyskl3_EAN_V2Result")]
        DataSet BHT_Vyskl3_EAN_V2(int nIDUser, int nIDBht, int nIDTask, string szBox, int nID, string szKod, double fPocet, int nRezim, int nTyp,
            ref string szInfo, ref int nID11, ref string szPaleta, ref string szPozice, ref string szZbozi, ref string szNazev, ref string szEAN, ref string szJednotka, ref double fMaxPocet, ref int nIDCteckaVydej, ref int nErr);

        [OperationContract]
        [return: XmlElement("BHT_Vyskl2_EAN_V2Result")]
        DataSet BHT_Vyskl2_EAN_V2(int nIDUser, int nIDBht, int nIDTask, int nIDLoto, string szKod, double fPocet, int nRezim, int nTyp,
            ref string szInfo, ref int nIDLotoOut, ref string szPaleta, ref string szPozice, ref string szZbozi, ref string szNazev, ref string szText15, ref string szJednotka, ref double fMaxPocet, ref int nIDCteckaVydej, ref int nErr);

        [OperationContract]
        [return: XmlElement("BHT_Kont_Vyd2_EANResult")]
        DataSet BHT_Kont_Vyd2_EAN(int nIDUser, int nIDBht, int nIDTask, string szKod, double fPocet, int nRezim, int nOperace, string szKontrola, int nIDCteckaVydejKont, string szSerCislo,
            ref string szInfo, ref string szZbozi, ref string szNazev, ref string szSarze, ref string szJednotka, ref int nIDSarze, ref int nInt17, ref string szPozice, ref int nTyp19, ref int nPocet20, ref int nError);

        [OperationContract]
        [return: XmlElement("BHT_Kont_Vyd4_EANResult")]
        DataSet BHT_Kont_Vyd4_EAN(int nIDUser, int nIDBht, int nIDTask, string szKod, int nPocetKusu, int nRezim, int nOperace, string szRezerva, int nIDCteckaVydejKont, string szRezerva2,
            ref string szInfo, ref string szZbozi, ref string szNazev, ref string szEAN, ref string szJednotka, ref int nTypRady, ref int nExpirace, ref string szSarze, ref int nIDCteckaVydejKontOut, ref int nTypScanu, ref int nError);

        [OperationContract]
        [return: XmlElement("BHT_Kont_Param_EAN_V2Result")]
        DataSet BHT_Kont_Param_EAN_V2(int nIDUser, int nIDBht, int nIDTask, string szHodnota, int nIDCisParametru, string szRezerva1, string szRezerva2, int nIDCtecka, int nRezim, int nTyp, int nRezerva,
            ref string sMess, ref string sNazevSkladu, ref int? nIDLok, ref string sNazevZbozi, ref string sMJ, ref double? fObjMnoz, ref int? nCisObj, ref int? nErrValue);

        [OperationContract]
        [return: XmlElement("BHT_Kont_Prij2_EANResult")]
        DataSet BHT_Kont_Prij2_EAN(int nIDUser, int nIDBht, int nIDTask, string szCarKod, double fPocet, double fMnozstvi, string szSarze, string szPaleta, string szSarzeRezim, string szCislo, double fRezerva, int nRezim, int nTyp, int nIDCteckaPrijemKont, string szSerCislo, int nIDCisBaleni,
            out string szInfo, out string szText1, out string szText2, out string szText3, out int nInt1, out string szText4, out double fNum1, out string szText5, out int nInt2, out int nInt3, out int nInt4, out int nStatus);

        [OperationContract]
        [return: XmlElement("BHT_Kont_Vyd3_EANResult")]
        DataSet BHT_Kont_Vyd3_EAN(int nIDUser, int nIDBht, int nIDTask, string szCarKod, int fPocet, int nRezim, int nOperace, string szRezerva, int nIDCtecka, string szRezerva2,
            ref string szText1, ref string szText2, ref string szText3, ref string szText4, ref string szText5, ref int nIDTaskOut, ref int nInt17, ref string szText6, ref int nIDVydejka, ref int nInt20, ref int nError);
    }

    [ServiceContract(Namespace = "http://tempuri.org/")]
    public interface ITerminal
    {
        [OperationContract]
        [return: XmlElement("BHT_VerzeResult")]
        string BHT_Verze();
    }
}
