namespace TalteFen.Server
{
    /// <summary>Result codes of the last output parameter; the client's CisChyba holds their texts.</summary>
    public static class Chyba
    {
        public const int OK = 0;
        public const int DokladNenalezen = 1;
        public const int ZboziNenalezeno = 2;
        public const int PotvrditZbozi = 3;          // question: goods not on the document / other pallet
        public const int PaletaNenalezena = 4;
        public const int PoziceNenalezena = 5;
        public const int NeznamyKod = 6;
        public const int DokladUzavren = 7;
        public const int PrekrocenoMnozstvi = 8;
        public const int SerCisloNacteno = 9;
        public const int SerCisloNenalezeno = 10;
        public const int ChybnyParametr = 11;
        public const int PovinneParametry = 12;
        public const int UkolNenalezen = 13;
        public const int SpatnaPozice = 14;
        public const int LotNenalezen = 15;
        public const int NepodporovanaOperace = 16;
        public const int SpatnyObal = 17;
        public const int ChybnaPaleta = 18;
        public const int BezSerCisel = 19;
        public const int NeniCoVratit = 20;
        public const int NeniDalsiPolozka = 48;      // Vyskl2 mode 3: nothing left to pick
        public const int SkladJenPaleta = 50;        // Vyskl3 mode 3: the whole pallet is picked
        public const int RozdilPrijem = 96;          // question: received quantities differ
        public const int KompletHotovo = 97;         // Vyskl3 mode 3: nothing left to pick
        public const int NezkontrolovanoVse = 99;    // question: lines not fully checked
        public const int PrevzitPosledni = 105;      // Vyskl2/3 mode 3: the last line can be taken over
    }
}
