using System;

namespace TalteFen
{
    public static class Enums
    {
        /// <summary>Režimy BHT_Kont_Prij2_EAN_V2 pro sériová čísla na příjmu.</summary>
        public enum EANPrijKontCommandType
        {
            prcKodeBlinkPrvniVolba = 7,
            prcSchvalit = 17,
            prcFixInterval = 18
        }

        /// <summary>Jak bylo sériové číslo zadáno: ručně nebo skenerem.</summary>
        public enum TypEAN
        {
            SerCislo = 1,
            SerCisloScan = 7
        }
    }

    /// <summary>Typ skenování na výdeji.</summary>
    public enum enumTypScanu
    {
        eanSerCislo = 800
    }

    /// <summary>Typ terminálu.</summary>
    public enum EnumTypBHT
    {
        BHT_CASIO_30 = 1
    }

    /// <summary>Režimy BHT_Vyskl3_EAN_V2 pro nový obal.</summary>
    public enum EnumTypVykouzleni
    {
        TypVykChybCisBal = 31,
        ZmenaPaletyNoveZmen = 32
    }

    /// <summary>Režim BHT_Vyskl3_EAN_V2 bez uvedené akce; operaci určuje EANoperace.</summary>
    public enum EANak
    {
        E_NEUVEDENO = 0
    }

    /// <summary>Operace BHT_Vyskl3_EAN_V2: paleta na výdej, konec (přerušení).</summary>
    public enum EANoperace
    {
        EANOP_PALETA_V = 1,
        EANOP_KONEC = 2
    }
}
