namespace SnipSnip.Helpers
{
    using System.Windows.Forms;

    /// <summary>
    /// The bounds of the whole desktop over all screens, found by FindBounds
    /// </summary>
    internal static class MonitorHelper
    {
        internal static int Left { get; private set; }

        internal static int Right { get; private set; }

        internal static int Top { get; private set; }

        internal static int Bottom { get; private set; }

        internal static int FullWidth
        {
            get { return Right - Left; }
        }

        internal static int FullHeight
        {
            get { return Bottom - Top; }
        }

        /// <summary>
        /// Finds the bounds of the desktop, the rectangle around every screen attached
        /// </summary>
        internal static void FindBounds()
        {
            System.Drawing.Rectangle desktop = SystemInformation.VirtualScreen;
            Left = desktop.Left;
            Top = desktop.Top;
            Right = desktop.Right;
            Bottom = desktop.Bottom;
        }
    }
}
