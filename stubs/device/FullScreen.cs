// Stand-in for the handheld OS's full-screen helpers (NERO and ELLEMEX WindowsCE.Interop): on a
// desktop the form keeps its own size, so StartFullScreen leaves it as it is.
using System.Windows.Forms;

namespace NERO.WindowsCE.Interop
{
    public static class FullScreen
    {
        public static void StartFullScreen(Form form) { }
    }
}

namespace ELLEMEX.WindowsCE.Interop
{
    public static class FullScreen
    {
        public static void StartFullScreen(Form form) { }
    }
}
