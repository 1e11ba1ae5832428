using System.Data;

namespace TalteFen.Server
{
    /// <summary>
    /// BHT_Kont_Prij2_EAN_V2 (receipt check, serial numbers on receipt, stock inquiry) and the legacy
    /// BHT_Kont_Prij2_EAN.
    /// </summary>
    public partial class EANKus
    {
        private DataSet Prij2V2(Prij2V2 v)
        {
            switch (v.nRezim)
            {
                case 16:
                    return StavSkladu(v);
            }
            v.nStatus = Chyba.NepodporovanaOperace;
            return null;
        }

        private DataSet Prij2(Prij2 v)
        {
            v.nStatus = Chyba.NepodporovanaOperace;
            return null;
        }
    }
}
