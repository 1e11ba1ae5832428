using System.Data;

namespace TalteFen.Server
{
    /// <summary>BHT_Vyskl3_EAN_V2: dispatch into pallets and boxes (FrmVysklAKontrola), with DRAVARIO.</summary>
    public partial class EANKus
    {
        private DataSet Vyskl3V2(Vyskl3V2 v)
        {
            v.nErr = Chyba.NepodporovanaOperace;
            return null;
        }
    }
}
