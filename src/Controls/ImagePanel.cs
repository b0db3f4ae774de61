using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;

namespace SnipSnip.Controls
{
    /// <summary>
    /// This control slightly mimics Windows' PictureBox control but subtly differs from it due to certain new features implemented within it for handling Image Objects. It is essentially a panel that could be used for image editing and user interface.
    /// </summary>
    public sealed class ImagePanel : ScrollableControl
    {
        #region Public Fields
        /// <summary>
        /// The point where the mouse is clicked on the image.
        /// </summary>
        public Point CursorPosition = Point.Empty;
        #endregion

        #region Instance Fields
        private Bitmap image;
        private float zoom = 1.0f;
        private PictureBoxSizeMode sizeMode;
        private BorderStyle borderStyle;
        private InterpolationMode interpolationMode;
        #endregion

        /// <summary>
        /// Creates a new instance of the image panel control.
        /// </summary>
        public ImagePanel()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

            AutoScroll = true;
            SizeMode = PictureBoxSizeMode.Normal;
        }

        #region Events
        /// <summary>
        /// Occurs when the image is loaded/changed in the control.
        /// </summary>
        public event EventHandler ImageChanged;

        /// <summary>
        /// Occurs when the image is zoomed (the level changes).
        /// </summary>
        public event EventHandler ZoomedChanged;
        #endregion

        #region Properties

        #region Appearance
        /// <summary>
        /// Gets or sets the image to be displayed in the control.
        /// </summary>
        [Category("Appearance"), Description("The image to be displayed")]
        public Bitmap Image
        {
            get
            {
                return image;
            }
            set
            {
                image = value;

                // The scroll area is refreshed before listeners are notified, so handlers see
                // scroll sizes that match the new picture.
                UpdateScaleFactor();
                Invalidate();

                if (ImageChanged != null)
                    ImageChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Gets or sets the zoom factor.
        /// </summary>
        [Category("Appearance"), Description("The zoom factor. Less than 1 to reduce. More than 1 to magnify.")]
        public float Zoom
        {
            get
            {
                return zoom;
            }
            set
            {
                // The zoom is held at a small positive floor so the scale matrix stays invertible
                // and the divisions by Zoom in MouseCoordinates never divide by zero.
                if (value < 0 || value < 0.00001)
                    value = 0.00001f;

                zoom = value;

                UpdateScaleFactor();
                Invalidate();

                if (ZoomedChanged != null)
                    ZoomedChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Gets or sets the border style of the control.
        /// </summary>
        [Category("Appearance"), Description("The border type of the control")]
        public BorderStyle BorderStyle
        {
            get
            {
                return borderStyle;
            }
            set
            {
                borderStyle = value;
            }
        }

        /// <summary>
        /// Gets or sets the size mode of the image acceptable to the control and the image control is already containing.
        /// </summary>
        [Category("Appearance"), Description("The mode to display the image in")]
        public PictureBoxSizeMode SizeMode
        {
            get
            {
                return sizeMode;
            }
            set
            {
                sizeMode = value;
            }
        }

        /// <summary>
        /// Gets the zoomed size of the image based on the zoom level.
        /// </summary>
        [Browsable(false)]
        public SizeF ZoomedSize
        {
            get
            {
                if (Image != null)
                    return new SizeF(Image.Width * zoom, Image.Height * zoom);

                return new SizeF(0, 0);
            }
        }

        /// <summary>
        /// Gets or sets the interpolation mode for the image display.
        /// </summary>
        [Category("Appearance"), Description("The interpolation mode used to smooth the drawing")]
        public InterpolationMode InterpolationMode
        {
            get
            {
                return interpolationMode;
            }
            set
            {
                interpolationMode = value;
            }
        }
        #endregion
        #endregion

        #region Overriden Properties
        /// <summary>
        /// Gets the window creation parameters. This property change was required to draw a border around the panel.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                var createParams = base.CreateParams;

                switch (borderStyle)
                {
                    case BorderStyle.FixedSingle:
                        // The border is a window style, so changing BorderStyle only takes effect
                        // when the window handle is created.
                        createParams.Style |= 0x00800000; // WS_BORDER

                        return createParams;

                    case BorderStyle.Fixed3D:
                        createParams.ExStyle |= 0x200; // WS_EX_CLIENTEDGE

                        return createParams;
                }

                return createParams;
            }
        }
        #endregion

        #region Functions
        /// <summary>
        /// Gets the coordinates of the point over the image on the panel for the given coordinates.
        /// </summary>
        /// <param name="coordinates">The mouse position relative to the control.</param>
        internal Point MouseCoordinates(Point coordinates)
        {
            if (SizeMode == PictureBoxSizeMode.Zoom)
            {
                int zoomWidth = Width - (int) ZoomedSize.Width;
                int zoomHeight = Height - (int) ZoomedSize.Height;

                // A negative margin means the picture is wider than the panel; Paint draws it at 0
                // in that case, so the margin is clamped to match.
                if (zoomWidth < 0)
                    zoomWidth = 0;
                else
                    zoomWidth /= 2;

                if (zoomHeight < 0)
                    zoomHeight = 0;
                else
                    zoomHeight /= 2;

                PointF pointZoom = coordinates;

                // This undoes the paint transform: remove the scroll offset and the centring
                // margin, then divide by zoom. At zoom 2, margin 0 and scroll offset -50, a
                // control X of 30 maps to picture X 40.
                pointZoom.X = (pointZoom.X - AutoScrollPosition.X - zoomWidth) / Zoom;
                pointZoom.Y = (pointZoom.Y - AutoScrollPosition.Y - zoomHeight) / Zoom;

                coordinates.X = (int) pointZoom.X;
                coordinates.Y = (int) pointZoom.Y;

                return coordinates;
            }
            if (SizeMode == PictureBoxSizeMode.CenterImage)
            {
                int zoomWidth = Width - (int) ZoomedSize.Width;
                int zoomHeight = Height - (int) ZoomedSize.Height;

                // This branch does not allow for the scroll offset, because CenterImage is only
                // set when the picture fits on both axes and so there is nothing to scroll.
                zoomWidth /= 2;
                zoomHeight /= 2;

                coordinates.X -= zoomWidth;
                coordinates.Y -= zoomHeight;

                coordinates.X = (int) (coordinates.X/Zoom);
                coordinates.Y = (int) (coordinates.Y/Zoom);

                return coordinates;
            }

            // Any other size mode yields Point.Empty, so callers cannot tell it apart from the
            // picture's top-left pixel.
            return Point.Empty;
        }

        /// <summary>
        /// Performs the actual zooming on the image out.
        /// </summary>
        internal void ZoomOut()
        {
            // The zoom only steps down while above 0.11, so repeated zooming out stops near 0.1
            // instead of reaching the floor. The margin allows for float error in the repeated 0.1
            // steps.
            if (Zoom > 0.11f)
                Zoom -= 0.1f;
        }

        /// <summary>
        /// Performs the actual zooming of the image in.
        /// </summary>
        internal void ZoomIn()
        {
            Zoom += 0.1f;
        }

        /// <summary>
        /// Resets zoom of the image to the default size.
        /// </summary>
        internal void ZoomReset()
        {
            Zoom = 1f;
        }
        #endregion

        #region OnPaint Event and MouseScroll Event
        /// <summary>
        /// Paints the Main Image
        /// </summary>
        /// <param name="e">PaintEventArgs</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (image == null)
            {
                // With no picture, only the background is painted and the size mode is left as it
                // was.
                OnPaintBackground(e);
                return;
            }

            float x, y;

            // Small pictures are centred by the leftover space halved on each axis; a 400 px wide
            // picture at zoom 1.5 is 600 px, so in an 800 px panel x is 100. When the picture
            // fills or overflows an axis, that axis starts at 0 and scrolling takes over.
            x = ZoomedSize.Width < Width ? (Width - ZoomedSize.Width)/2f : 0;
            y = ZoomedSize.Height < Height ? (Height - ZoomedSize.Height)/2f : 0;

            // Paint also sets the size mode, so MouseCoordinates follows whatever layout was last
            // drawn. CenterImage is chosen only when both axes have spare room; otherwise the
            // field is written directly.
            if (x > 0 && y > 0)
                SizeMode = PictureBoxSizeMode.CenterImage;
            else
                sizeMode = PictureBoxSizeMode.Zoom;

            // The Drawing
            var trans = new Matrix(zoom, 0, 0, zoom, (int) x, (int) y);
            // The offset is divided by zoom because Translate acts before the scale in this
            // matrix, so after scaling it becomes the plain scroll offset in screen pixels.
            trans.Translate(AutoScrollPosition.X/zoom, AutoScrollPosition.Y/zoom);

            e.Graphics.Transform = trans;
            trans.Dispose();
            e.Graphics.InterpolationMode = interpolationMode;

            e.Graphics.DrawImage(image, new Rectangle(0, 0, image.Width, image.Height), 0, 0, image.Width, image.Height,
                GraphicsUnit.Pixel);

            base.OnPaint(e);
        }

        /// <summary>
        /// Raises the zooming event when the mouse wheel is scrolled.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // The wheel zooms only while Control alone is held; with any other modifier, or none,
            // it falls back to normal scrolling.
            if (ModifierKeys == Keys.Control)
            {
                if (e.Delta > 0)
                    ZoomIn();
                else
                    ZoomOut();
            }
            else
            {
                base.OnMouseWheel(e);
            }
        }
        #endregion

        /// <summary>
        /// Updates the scaled size factor after an image is loaded.
        /// </summary>
        private void UpdateScaleFactor()
        {
            if (image == null)
            {
                AutoScrollMinSize = Size.Empty;
                return;
            }

            // The scroll area is the zoomed picture size rounded to the nearest pixel, so the
            // scroll bars cover the whole picture at the current zoom. With no picture it is
            // cleared, which removes the scroll bars.
            AutoScrollMinSize = new Size((int) (image.Width*zoom + .5f), (int) (image.Height*zoom + .5f));
        }
    }
}
