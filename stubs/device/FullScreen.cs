// Stand-in for the handheld OS's full-screen helpers (NERO and ELLEMEX WindowsCE.Interop): as on the
// handheld, StartFullScreen makes the form the whole screen, frameless at the screen's corner, with
// the handheld's screen size: 240 x 320 for the small forms, 640 x 480 for the _Big ones (the form's
// own width tells which). The screens then take their 20 px off that, as on the device.
using System.Drawing;
using System.Windows.Forms;

namespace NERO.WindowsCE.Interop
{
    public static class FullScreen
    {
        public static void StartFullScreen(Form form)
        {
            Size obrazovka = form.Width > 320 ? new Size(640, 480) : new Size(240, 320);
            form.FormBorderStyle = FormBorderStyle.None;
            form.StartPosition = FormStartPosition.Manual;
            form.Location = Point.Empty;
            form.Size = obrazovka;
        }
    }
}

namespace ELLEMEX.WindowsCE.Interop
{
    public static class FullScreen
    {
        public static void StartFullScreen(Form form) { NERO.WindowsCE.Interop.FullScreen.StartFullScreen(form); }
    }
}
