using System.Drawing;
using System.Windows.Forms;

namespace SnipSnip.Controls
{
    /// <summary>
    /// A button with a drop-down menu: a click on its arrow part opens SplitMenuStrip below the
    /// button, a click elsewhere is a plain click.
    /// </summary>
    public class SplitButton : Button
    {
        private const int ArrowWidth = 18;

        /// <summary>
        /// Gets or sets the menu shown by the arrow part
        /// </summary>
        public ContextMenuStrip SplitMenuStrip { get; set; }

        public override Size GetPreferredSize(Size proposedSize)
        {
            Size size = base.GetPreferredSize(proposedSize);
            return new Size(size.Width + ArrowWidth, size.Height);
        }

        protected override void OnClick(System.EventArgs e)
        {
            Point cursor = PointToClient(Cursor.Position);
            if (SplitMenuStrip != null && cursor.X >= Width - ArrowWidth)
            {
                SplitMenuStrip.Show(this, new Point(0, Height));
                return;
            }

            base.OnClick(e);
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            int x = Width - ArrowWidth;
            int y = Height / 2 - 1;
            pevent.Graphics.DrawLine(SystemPens.ControlDark, x, 4, x, Height - 5);
            pevent.Graphics.FillPolygon(SystemBrushes.ControlText, new[] { new Point(x + 5, y), new Point(x + 12, y), new Point(x + 8, y + 4) });
        }
    }
}
