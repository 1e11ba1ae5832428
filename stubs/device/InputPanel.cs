// Stand-in for Microsoft.WindowsCE.Forms.InputPanel, the handheld's soft keyboard: a desktop has a
// keyboard, so the panel only remembers whether it was switched on.
using System.ComponentModel;

namespace Microsoft.WindowsCE.Forms
{
    public class InputPanel : Component
    {
        public bool Enabled { get; set; }
    }
}
