namespace SnipSnip.Managers
{
    using System;
    using System.Drawing;
    using SnipSnip.ExternalAPIs;

    /// <summary>
    /// Draws the rubber band of the rectangle, ellipse and crop tools in XOR mode, so drawing the
    /// same band a second time erases it.
    /// </summary>
    internal class RubberBandManager
    {
        /// <summary>
        /// R2_NOT: every pixel under the pen is inverted.
        /// </summary>
        private const int DrawModeInvert = 6;

        /// <summary>
        /// NULL_BRUSH: the shapes are not filled.
        /// </summary>
        private const int NullBrush = 5;

        internal void DrawXorRectangle(Graphics graphics, int x1, int y1, int x2, int y2)
        {
            this.Draw(graphics, handle => Gdi32Api.Rectangle(handle, x1, y1, x2, y2));
        }

        internal void DrawXorEllipse(Graphics graphics, int x1, int y1, int x2, int y2)
        {
            this.Draw(graphics, handle => Gdi32Api.Ellipse(handle, x1, y1, x2, y2));
        }

        private void Draw(Graphics graphics, Action<IntPtr> shape)
        {
            IntPtr handle = graphics.GetHdc();
            try
            {
                Gdi32Api.SetROP2(handle, DrawModeInvert);
                IntPtr pen = Gdi32Api.CreatePen(Gdi32Api.PenStyles.PS_DOT, 1, 0);
                IntPtr oldPen = Gdi32Api.SelectObject(handle, pen);
                IntPtr oldBrush = Gdi32Api.SelectObject(handle, Gdi32Api.GetStockObject(NullBrush));
                shape(handle);
                Gdi32Api.SelectObject(handle, oldBrush);
                Gdi32Api.SelectObject(handle, oldPen);
                Gdi32Api.DeleteObject(pen);
            }
            finally
            {
                graphics.ReleaseHdc(handle);
            }
        }
    }
}
