/*
 * Shows a borderless, half-transparent, always-on-top window that spans every monitor, and turns a
 * left-button drag on it into the rectangle to capture. OnMouseDown fixes the anchor in
 * startPoint. OnMouseMove rebuilds selection from that anchor and repaints, and OnPaint outlines
 * it. OnMouseUp turns a selection with some area into screen coordinates for CaptureHelper and
 * sets DialogResult to OK. Setting DialogResult is what ends the form when it is shown with
 * ShowDialog.
 */
using System.Drawing;
using System.Windows.Forms;
using SnipSnip.Helpers;
using SnipSnip.Managers;
using SnipSnip.Properties;

namespace SnipSnip.Forms
{
    /// <summary>
    /// Covers the whole desktop in the overlay colour and lets the user drag the area to capture.
    /// Releasing the mouse sets CaptureHelper.CaptureBounds in screen coordinates; Escape closes
    /// it without a selection.
    /// </summary>
    public class CaptureFormOverlay : Form
    {
        /// <summary>
        /// Anchor of the drag in client coordinates. It stays fixed while the mouse moves, so the
        /// current point may lie above or to the left of it.
        /// </summary>
        private Point startPoint;
        private Rectangle selection;

        protected internal CaptureFormOverlay()
        {
            // FindBounds has to run before Left, Top, FullWidth and FullHeight are read for Bounds
            // below.
            MonitorHelper.FindBounds();
            BackColor = Settings.Default.OverlayColor;
            Bounds = new Rectangle(MonitorHelper.Left, MonitorHelper.Top, MonitorHelper.FullWidth, MonitorHelper.FullHeight);
            Cursor = Cursors.Cross;
            // Double buffering keeps the repaint that follows every mouse move from flickering.
            DoubleBuffered = true;
            FormBorderStyle = FormBorderStyle.None;
            KeyPreview = true;
            Opacity = 0.5;
            ShowInTaskbar = false;
            // Manual placement keeps the Bounds set above, so Windows does not move the form.
            StartPosition = FormStartPosition.Manual;
            TopMost = true;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                DialogResult = DialogResult.Cancel;
            }

            base.OnKeyDown(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            startPoint = e.Location;
            selection = new Rectangle(e.Location, Size.Empty);
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Only a left-button drag changes the rectangle. CalculateRectangle always gets the
            // fixed anchor and the current point.
            if (e.Button == MouseButtons.Left)
            {
                selection = DrawingManager.CalculateRectangle(startPoint, e.Location);
                Invalidate();
            }

            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            selection = DrawingManager.CalculateRectangle(startPoint, e.Location);
            // A result without positive width and height, such as a plain click, is ignored and
            // the form stays open for another drag.
            if (selection.Width > 0 && selection.Height > 0)
            {
                // RectangleToScreen adds the form's screen origin. If the leftmost monitor starts
                // at x = -1920, a selection at client x 100 becomes screen x -1820.
                CaptureHelper.CaptureBounds = RectangleToScreen(selection);
                DialogResult = DialogResult.OK;
            }

            base.OnMouseUp(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            using (var pen = new Pen(Settings.Default.HighlightColor, 2))
            {
                // Before the first mouse-down, selection is the empty rectangle at the origin.
                // Every paint draws it over the overlay fill.
                e.Graphics.DrawRectangle(pen, selection);
            }

            base.OnPaint(e);
        }
    }
}
