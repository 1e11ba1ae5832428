using System.Data;

namespace TalteFen.Server
{
    /// <summary>BHT_Vyskl2_EAN_V2: picking of a bulk document (nTyp 30), with its DRAVARIO variant.</summary>
    public partial class EANKus
    {
        private DataSet Vyskl2V2(Vyskl2V2 v)
        {
            v.nErr = Chyba.NepodporovanaOperace;
            return null;
        }
    }
}
