namespace SnipSnip.Helpers
{
    using System;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using SnipSnip.ExternalAPIs;

    /// <summary>
    /// Frames the window that is about to be captured
    /// </summary>
    internal static class HighlightHelper
    {
        private const int FrameWidth = 3;

        /// <summary>
        /// RedrawWindow flags: invalidate the window with its frame and children and repaint it now.
        /// </summary>
        private const uint RedrawFlags = 0x0001 | 0x0080 | 0x0100 | 0x0400;

        /// <summary>
        /// Draws a frame in HighlightColor inside the window's edges
        /// </summary>
        internal static void Highlight(IntPtr windowHandle)
        {
            var rectangle = new User32Api.Rect();
            if (windowHandle == IntPtr.Zero || !User32Api.GetWindowRect(windowHandle, ref rectangle))
            {
                return;
            }

            using (Graphics graphics = Graphics.FromHwnd(windowHandle))
            using (var pen = new Pen(Properties.Settings.Default.HighlightColor, FrameWidth))
            {
                pen.Alignment = System.Drawing.Drawing2D.PenAlignment.Inset;
                graphics.DrawRectangle(pen, 0, 0, rectangle.Right - rectangle.Left, rectangle.Bottom - rectangle.Top);
            }
        }

        /// <summary>
        /// Removes the frame by having the window paint itself again
        /// </summary>
        internal static void Refresh(IntPtr windowHandle)
        {
            if (windowHandle != IntPtr.Zero)
            {
                RedrawWindow(windowHandle, IntPtr.Zero, IntPtr.Zero, RedrawFlags);
            }
        }

        [DllImport("user32.dll", EntryPoint = "RedrawWindow")]
        private static extern bool RedrawWindow(IntPtr windowHandle, IntPtr updateRectangle, IntPtr updateRegion, uint flags);
    }
}
