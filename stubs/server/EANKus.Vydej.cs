using System.Data;

namespace TalteFen.Server
{
    /// <summary>
    /// Issue check: BHT_Kont_Vyd2_EAN_V2 and BHT_Kont_Vyd2_EAN (nTyp 31 and 38, serial numbers on
    /// issue), BHT_Kont_Vyd4_EAN (nTyp 34) and BHT_Kont_Vyd3_EAN (issue slip).
    /// </summary>
    public partial class EANKus
    {
        private DataSet Vyd2V2(Vyd2V2 v)
        {
            v.nError = Chyba.NepodporovanaOperace;
            return null;
        }

        private DataSet Vyd2(Vyd2 v)
        {
            v.nError = Chyba.NepodporovanaOperace;
            return null;
        }

        private DataSet Vyd4(Vyd4 v)
        {
            v.nError = Chyba.NepodporovanaOperace;
            return null;
        }

        private DataSet Vyd3(Vyd3 v)
        {
            v.nError = Chyba.NepodporovanaOperace;
            return null;
        }
    }
}
