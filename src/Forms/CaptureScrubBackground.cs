using System.Drawing;
using System.Windows.Forms;

namespace SnipSnip.Forms
{
    /// <summary>
    /// The plain borderless window that a clean-background window capture puts behind the DWM
    /// thumbnail of the window.
    /// </summary>
    public class CaptureScrubBackground : Form
    {
        protected internal CaptureScrubBackground()
        {
            BackColor = Color.White;
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            TopMost = true;
        }
    }
}
