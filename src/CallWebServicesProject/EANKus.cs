/*
 * Client for the EANKus SOAP service used by warehouse terminals. Each public method makes one
 * synchronous document/literal call through the inherited Invoke and turns the reply into a
 * DataSet plus its output values. Invoke gets an array of request values in parameter order: ref
 * methods include the caller's current ref values, while out methods send only the inputs. The
 * reply array puts the returned DataSet at index 0 and the out or ref values from index 1 in
 * declared order, so every method copies them back by position. Url must be set before the first
 * call, as EANKusWebService.InitializeWebService does. SOAP faults and transport errors surface as
 * exceptions from Invoke.
 */
using System;
using System.Data;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace CallWebServicesProject
{
    /// <summary>
    /// SOAP proxy webové služby EANKus.asmx (metody BHT_* pro terminály).
    /// </summary>
    [WebServiceBinding(Name = "EANKusSoap", Namespace = Ns)]
    public class EANKus : SoapHttpClientProtocol
    {
        /// <summary>
        /// Shared by the binding, every SOAP action and every request and response wrapper, so it
        /// has to equal the namespace the server uses, or the server will not recognise the call.
        /// </summary>
        private const string Ns = "http://tempuri.org/";

        /// <summary>
        /// The SOAPAction header becomes the namespace plus the method name. With Wrapped
        /// parameters the request body is one element of that name, holding each argument as a
        /// child element.
        /// </summary>
        [SoapDocumentMethod(Ns + "BHT_Kont_Prij2_EAN_V2", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public DataSet BHT_Kont_Prij2_EAN_V2(int nIDUser, int nIDBht, int nIDTask, string szCarKod, double fPocet, double fMnozstvi, string szSarze, string szPaleta, string szSarzeRezim, string szCislo, double fRezerva, int nRezim, int nTyp, int nIDCteckaPrijemKont, string szSerCislo, int nIDCisBaleni,
            ref string szInfo, ref string szCisloOut, ref string szText2, ref string szNazev, ref int nTypSkenu, ref string szJednotka, ref double fPocetBaleni, ref string szBalJednotka, ref double fPocetJednotek, ref int nScanZbozi, ref int nIDCisBaleniOut, ref int nIDCteckaPrijemKontOut, ref int nStatus)
        {
            // The array holds the 16 inputs followed by the 13 ref values, 29 in all. The reply
            // brings back 14 entries: the DataSet, then the 13 ref values, so nStatus ends up at
            // index 13.
            object[] results = Invoke("BHT_Kont_Prij2_EAN_V2", new object[] { nIDUser, nIDBht, nIDTask, szCarKod, fPocet, fMnozstvi, szSarze, szPaleta, szSarzeRezim, szCislo, fRezerva, nRezim, nTyp, nIDCteckaPrijemKont, szSerCislo, nIDCisBaleni, szInfo, szCisloOut, szText2, szNazev, nTypSkenu, szJednotka, fPocetBaleni, szBalJednotka, fPocetJednotek, nScanZbozi, nIDCisBaleniOut, nIDCteckaPrijemKontOut, nStatus });
            // From index 1 the values follow the order of the ref parameters, so reordering
            // parameters without changing these indexes mixes up the values. Each cast expects
            // exactly the element type the signature declares.
            szInfo = (string)results[1];
            szCisloOut = (string)results[2];
            szText2 = (string)results[3];
            szNazev = (string)results[4];
            nTypSkenu = (int)results[5];
            szJednotka = (string)results[6];
            fPocetBaleni = (double)results[7];
            szBalJednotka = (string)results[8];
            fPocetJednotek = (double)results[9];
            nScanZbozi = (int)results[10];
            nIDCisBaleniOut = (int)results[11];
            nIDCteckaPrijemKontOut = (int)results[12];
            nStatus = (int)results[13];
            // Read last, but it sits at index 0 because Invoke puts the method's return value
            // before the ref values.
            return (DataSet)results[0];
        }

        /// <summary>
        /// Uses out parameters, so no output values are sent; the caller gets whatever the server
        /// returns for each of the 11 outputs.
        /// </summary>
        [SoapDocumentMethod(Ns + "BHT_Kont_Vyd2_EAN_V2", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public DataSet BHT_Kont_Vyd2_EAN_V2(int nIDUser, int nIDBht, int nIDTask, string szKod, double fPocet, int nRezim, int nOperace, string szKontrola, int nIDCteckaVydejKont, string szSerCislo,
            out string szInfo, out string szZbozi, out string szNazev, out string szSarze, out string szJednotka, out int nIDSarze, out double fMaxPocet, out string szPozice, out int nIDCteckaVydejKontOut, out int nTypScanu, out int nError)
        {
            // Only the 10 inputs go in the request; the 11 outputs come back at indexes 1 to 11,
            // after the DataSet.
            object[] results = Invoke("BHT_Kont_Vyd2_EAN_V2", new object[] { nIDUser, nIDBht, nIDTask, szKod, fPocet, nRezim, nOperace, szKontrola, nIDCteckaVydejKont, szSerCislo });
            szInfo = (string)results[1];
            szZbozi = (string)results[2];
            szNazev = (string)results[3];
            szSarze = (string)results[4];
            szJednotka = (string)results[5];
            nIDSarze = (int)results[6];
            fMaxPocet = (double)results[7];
            szPozice = (string)results[8];
            nIDCteckaVydejKontOut = (int)results[9];
            nTypScanu = (int)results[10];
            nError = (int)results[11];
            return (DataSet)results[0];
        }

        [SoapDocumentMethod(Ns + "BHT_Vyskl3_EAN_V2", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public DataSet BHT_Vyskl3_EAN_V2(int nIDUser, int nIDBht, int nIDTask, string szBox, int nID, string szKod, double fPocet, int nRezim, int nTyp,
            ref string szInfo, ref int nID11, ref string szPaleta, ref string szPozice, ref string szZbozi, ref string szNazev, ref string szEAN, ref string szJednotka, ref double fMaxPocet, ref int nIDCteckaVydej, ref int nErr)
        {
            // Sends 9 inputs and the 11 current ref values. The reply's indexes 1 to 11 overwrite
            // those ref variables in the same order, ending with nErr.
            object[] results = Invoke("BHT_Vyskl3_EAN_V2", new object[] { nIDUser, nIDBht, nIDTask, szBox, nID, szKod, fPocet, nRezim, nTyp, szInfo, nID11, szPaleta, szPozice, szZbozi, szNazev, szEAN, szJednotka, fMaxPocet, nIDCteckaVydej, nErr });
            szInfo = (string)results[1];
            nID11 = (int)results[2];
            szPaleta = (string)results[3];
            szPozice = (string)results[4];
            szZbozi = (string)results[5];
            szNazev = (string)results[6];
            szEAN = (string)results[7];
            szJednotka = (string)results[8];
            fMaxPocet = (double)results[9];
            nIDCteckaVydej = (int)results[10];
            nErr = (int)results[11];
            return (DataSet)results[0];
        }

        [SoapDocumentMethod(Ns + "BHT_Vyskl2_EAN_V2", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public DataSet BHT_Vyskl2_EAN_V2(int nIDUser, int nIDBht, int nIDTask, int nIDLoto, string szKod, double fPocet, int nRezim, int nTyp,
            ref string szInfo, ref int nIDLotoOut, ref string szPaleta, ref string szPozice, ref string szZbozi, ref string szNazev, ref string szText15, ref string szJednotka, ref double fMaxPocet, ref int nIDCteckaVydej, ref int nErr)
        {
            // Takes a numeric nIDLoto where BHT_Vyskl3_EAN_V2 takes szBox and nID, so 8 inputs are
            // sent. The 11 ref values return in the same slots and with the same types as in that
            // method.
            object[] results = Invoke("BHT_Vyskl2_EAN_V2", new object[] { nIDUser, nIDBht, nIDTask, nIDLoto, szKod, fPocet, nRezim, nTyp, szInfo, nIDLotoOut, szPaleta, szPozice, szZbozi, szNazev, szText15, szJednotka, fMaxPocet, nIDCteckaVydej, nErr });
            szInfo = (string)results[1];
            nIDLotoOut = (int)results[2];
            szPaleta = (string)results[3];
            szPozice = (string)results[4];
            szZbozi = (string)results[5];
            szNazev = (string)results[6];
            szText15 = (string)results[7];
            szJednotka = (string)results[8];
            fMaxPocet = (double)results[9];
            nIDCteckaVydej = (int)results[10];
            nErr = (int)results[11];
            return (DataSet)results[0];
        }

        [SoapDocumentMethod(Ns + "BHT_Kont_Vyd2_EAN", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public DataSet BHT_Kont_Vyd2_EAN(int nIDUser, int nIDBht, int nIDTask, string szKod, double fPocet, int nRezim, int nOperace, string szKontrola, int nIDCteckaVydejKont, string szSerCislo,
            ref string szInfo, ref string szZbozi, ref string szNazev, ref string szSarze, ref string szJednotka, ref int nIDSarze, ref int nInt17, ref string szPozice, ref int nTyp19, ref int nPocet20, ref int nError)
        {
            // Sends the same inputs as BHT_Kont_Vyd2_EAN_V2 but also sends the ref values. It
            // reads index 7 as an int where that method reads a double, so each signature fits
            // only its own server operation.
            object[] results = Invoke("BHT_Kont_Vyd2_EAN", new object[] { nIDUser, nIDBht, nIDTask, szKod, fPocet, nRezim, nOperace, szKontrola, nIDCteckaVydejKont, szSerCislo, szInfo, szZbozi, szNazev, szSarze, szJednotka, nIDSarze, nInt17, szPozice, nTyp19, nPocet20, nError });
            szInfo = (string)results[1];
            szZbozi = (string)results[2];
            szNazev = (string)results[3];
            szSarze = (string)results[4];
            szJednotka = (string)results[5];
            nIDSarze = (int)results[6];
            nInt17 = (int)results[7];
            szPozice = (string)results[8];
            nTyp19 = (int)results[9];
            nPocet20 = (int)results[10];
            nError = (int)results[11];
            return (DataSet)results[0];
        }

        [SoapDocumentMethod(Ns + "BHT_Kont_Vyd4_EAN", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public DataSet BHT_Kont_Vyd4_EAN(int nIDUser, int nIDBht, int nIDTask, string szKod, int nPocetKusu, int nRezim, int nOperace, string szRezerva, int nIDCteckaVydejKont, string szRezerva2,
            ref string szInfo, ref string szZbozi, ref string szNazev, ref string szEAN, ref string szJednotka, ref int nTypRady, ref int nExpirace, ref string szSarze, ref int nIDCteckaVydejKontOut, ref int nTypScanu, ref int nError)
        {
            // The count goes out as an int number of pieces, nPocetKusu. The 11 ref values come
            // back at indexes 1 to 11, with nError last.
            object[] results = Invoke("BHT_Kont_Vyd4_EAN", new object[] { nIDUser, nIDBht, nIDTask, szKod, nPocetKusu, nRezim, nOperace, szRezerva, nIDCteckaVydejKont, szRezerva2, szInfo, szZbozi, szNazev, szEAN, szJednotka, nTypRady, nExpirace, szSarze, nIDCteckaVydejKontOut, nTypScanu, nError });
            szInfo = (string)results[1];
            szZbozi = (string)results[2];
            szNazev = (string)results[3];
            szEAN = (string)results[4];
            szJednotka = (string)results[5];
            nTypRady = (int)results[6];
            nExpirace = (int)results[7];
            szSarze = (string)results[8];
            nIDCteckaVydejKontOut = (int)results[9];
            nTypScanu = (int)results[10];
            nError = (int)results[11];
            return (DataSet)results[0];
        }

        /// <summary>
        /// The nullable ref values carry XmlElement(IsNullable = true), so a null is written and
        /// read as an xsi:nil element instead of the element being left out.
        /// </summary>
        [SoapDocumentMethod(Ns + "BHT_Kont_Param_EAN_V2", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public DataSet BHT_Kont_Param_EAN_V2(int nIDUser, int nIDBht, int nIDTask, string szHodnota, int nIDCisParametru, string szRezerva1, string szRezerva2, int nIDCtecka, int nRezim, int nTyp, int nRezerva,
            ref string sMess, ref string sNazevSkladu, [XmlElement(IsNullable = true)] ref int? nIDLok, ref string sNazevZbozi, ref string sMJ, [XmlElement(IsNullable = true)] ref double? fObjMnoz, [XmlElement(IsNullable = true)] ref int? nCisObj, [XmlElement(IsNullable = true)] ref int? nErrValue)
        {
            object[] results = Invoke("BHT_Kont_Param_EAN_V2", new object[] { nIDUser, nIDBht, nIDTask, szHodnota, nIDCisParametru, szRezerva1, szRezerva2, nIDCtecka, nRezim, nTyp, nRezerva, sMess, sNazevSkladu, nIDLok, sNazevZbozi, sMJ, fObjMnoz, nCisObj, nErrValue });
            sMess = (string)results[1];
            sNazevSkladu = (string)results[2];
            // Casting the boxed reply value to int? gives null for a nil element and the number
            // otherwise. Callers must check HasValue before using nIDLok, fObjMnoz, nCisObj or
            // nErrValue.
            nIDLok = (int?)results[3];
            sNazevZbozi = (string)results[4];
            sMJ = (string)results[5];
            fObjMnoz = (double?)results[6];
            nCisObj = (int?)results[7];
            nErrValue = (int?)results[8];
            return (DataSet)results[0];
        }

        [SoapDocumentMethod(Ns + "BHT_Kont_Prij2_EAN", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public DataSet BHT_Kont_Prij2_EAN(int nIDUser, int nIDBht, int nIDTask, string szCarKod, double fPocet, double fMnozstvi, string szSarze, string szPaleta, string szSarzeRezim, string szCislo, double fRezerva, int nRezim, int nTyp, int nIDCteckaPrijemKont, string szSerCislo, int nIDCisBaleni,
            out string szInfo, out string szText1, out string szText2, out string szText3, out int nInt1, out string szText4, out double fNum1, out string szText5, out int nInt2, out int nInt3, out int nInt4, out int nStatus)
        {
            // Sends the same 16 inputs as BHT_Kont_Prij2_EAN_V2 but expects one output fewer, so
            // nStatus is read from index 12 rather than 13.
            object[] results = Invoke("BHT_Kont_Prij2_EAN", new object[] { nIDUser, nIDBht, nIDTask, szCarKod, fPocet, fMnozstvi, szSarze, szPaleta, szSarzeRezim, szCislo, fRezerva, nRezim, nTyp, nIDCteckaPrijemKont, szSerCislo, nIDCisBaleni });
            szInfo = (string)results[1];
            szText1 = (string)results[2];
            szText2 = (string)results[3];
            szText3 = (string)results[4];
            nInt1 = (int)results[5];
            szText4 = (string)results[6];
            fNum1 = (double)results[7];
            szText5 = (string)results[8];
            nInt2 = (int)results[9];
            nInt3 = (int)results[10];
            nInt4 = (int)results[11];
            nStatus = (int)results[12];
            return (DataSet)results[0];
        }

        [SoapDocumentMethod(Ns + "BHT_Kont_Vyd3_EAN", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public DataSet BHT_Kont_Vyd3_EAN(int nIDUser, int nIDBht, int nIDTask, string szCarKod, int fPocet, int nRezim, int nOperace, string szRezerva, int nIDCtecka, string szRezerva2,
            ref string szText1, ref string szText2, ref string szText3, ref string szText4, ref string szText5, ref int nIDTaskOut, ref int nInt17, ref string szText6, ref int nIDVydejka, ref int nInt20, ref int nError)
        {
            // fPocet is declared int here, so it goes out as an integer element, unlike the double
            // count of BHT_Kont_Vyd2_EAN.
            object[] results = Invoke("BHT_Kont_Vyd3_EAN", new object[] { nIDUser, nIDBht, nIDTask, szCarKod, fPocet, nRezim, nOperace, szRezerva, nIDCtecka, szRezerva2, szText1, szText2, szText3, szText4, szText5, nIDTaskOut, nInt17, szText6, nIDVydejka, nInt20, nError });
            szText1 = (string)results[1];
            szText2 = (string)results[2];
            szText3 = (string)results[3];
            szText4 = (string)results[4];
            szText5 = (string)results[5];
            nIDTaskOut = (int)results[6];
            nInt17 = (int)results[7];
            szText6 = (string)results[8];
            nIDVydejka = (int)results[9];
            nInt20 = (int)results[10];
            nError = (int)results[11];
            return (DataSet)results[0];
        }
    }
}
