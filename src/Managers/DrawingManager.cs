namespace SnipSnip.Managers
{
    using System;
    using System.Drawing;

    /// <summary>
    /// Object to manage the drawing and state
    /// </summary>
    internal class DrawingManager : IDisposable
    {
        /// <summary>
        /// Reference to the graphics object for Drawing
        /// By releasing the reference at any point and calling dispose
        /// will allow the main Graphics object to Dispose
        /// </summary>
        private Graphics drawGraphics;

        /// <summary>
        /// Track whether Dispose has been called.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="DrawingManager"/> class.
        /// Saves a copy of the reference to the Graphics object in the constructor, but also sets the state
        /// of the control mouse events.
        /// </summary>
        /// <param name="graphicsObject">The graphics object.</param>
        protected internal DrawingManager(Graphics graphicsObject)
        {
            // The manager keeps the Graphics it is given and disposes it in Dispose, so the caller
            // must not dispose it as well.
            this.MouseDown = false;
            this.MouseMoving = false;
            this.disposed = false;
            this.drawGraphics = graphicsObject;
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="DrawingManager" /> class.
        /// </summary>
        ~DrawingManager()
        {
            // A finalizer must not touch other managed objects, so false is passed and the
            // Graphics is left alone.
            this.Dispose(false);
        }

        /// <summary>
        /// Gets or sets PenColor
        /// </summary>
        /// <value>The color of the pen.</value>
        protected internal static Color PenColor { private get; set; }

        /// <summary>
        /// Sets PenSize
        /// </summary>
        /// <value>The size of the pen.</value>
        protected internal static int PenSize { private get; set; }

        /// <value>
        /// Gets or sets InputText
        /// </value>
        protected internal static string InputText { get; set; }

        /// <value>
        /// Gets or sets InputFont
        /// </value>
        protected internal static Font InputFont { get; set; }

        /// <value>
        /// Gets or sets ClickCoordsRubberband
        /// </value>
        protected internal Point ClickCoordsRubberband { get; set; }

        /// <summary>
        /// Sets UnClickCoordsRubberband
        /// </summary>
        /// <value>The un click coords rubber band.</value>
        protected internal Point UnClickCoordsRubberband { private get; set; }

        /// <value>
        /// Gets or sets ClickCoordsDrawing
        /// </value>
        protected internal Point ClickCoordsDrawing { get; set; }

        /// <value>
        /// Gets or sets a value indicating whether AddUndoState
        /// </value>
        protected internal bool AddUndoState { get; set; }

        /// <value>
        /// Gets or sets a value indicating whether MouseDown
        /// </value>
        protected internal bool MouseDown { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [mouse moving].
        /// </summary>
        /// <value><c>true</c> if [mouse moving]; otherwise, <c>false</c>.</value>
        protected internal bool MouseMoving { private get; set; }

        /// <summary>
        /// Gets or sets the last pen drawing location
        /// </summary>
        /// <value>The last pen drawing.</value>
        protected internal Point LastPenDrawingPoint { private get; set; }

        /// <summary>
        /// Dispose the object
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Method to get the rectangle dimensions, good for other functions as well that require
        /// a rectangle in Cartesian coordinates.
        /// </summary>
        /// <param name="start">Starting posision</param>
        /// <param name="end">Ending position</param>
        /// <returns>Returns a copy of the populated Rectangle</returns>
        protected internal static Rectangle CalculateRectangle(Point start, Point end)
        {
            // Check if coordinates are pointed to the left, if so
            // switch the two around
            if (end.X - start.X < 0)
            {
                // Swapping per axis normalises a drag in any direction to a positive width and
                // height. Example: a drag from 50,80 to 10,20 gives the rectangle at 10,20 with
                // size 40 by 60.
                int t = start.X;
                start.X = end.X;
                end.X = t;
            }

            // Check if coordinates are pointed to north, if so
            // switch the two around
            if (end.Y - start.Y < 0)
            {
                int t = start.Y;
                start.Y = end.Y;
                end.Y = t;
            }

            return new Rectangle(start, new Size(end.X - start.X, end.Y - start.Y));
        }

        /// <summary>
        /// Draws the pen path.
        /// </summary>
        /// <param name="coords">The coordinates.</param>
        protected internal void DrawPen(Point coords)
        {
            // Pen
            if (this.MouseDown)
            {
                // Get the size in a variable since it will be used serveral times
                int penSize = PenSize;

                // A new pen and brush are made on every mouse move so that colour and size changes
                // apply at once.
                Pen drawingPen = new Pen(PenColor, penSize);

                Brush brush = new SolidBrush(PenColor);

                // If the last pen point is empty, this happens when a draw mode is changed to pen
                // and the draw event is triggered.
                if (this.LastPenDrawingPoint.IsEmpty)
                {
                    // Point.Empty is 0,0, so a real stroke ending at the image's top-left corner
                    // is also treated as "no last point".
                    this.LastPenDrawingPoint = coords;
                }

                // Draw the line in between the positions to make sure there is no blanks in drawing
                this.drawGraphics.DrawLine(drawingPen, this.LastPenDrawingPoint, coords);

                // This must be set after DrawLine, because the line runs from the previous point
                // to this one.
                this.LastPenDrawingPoint = coords;

                // Draw an ellipse at the position
                this.drawGraphics.FillEllipse(brush, coords.X - (penSize / 2), coords.Y - (penSize / 2), penSize, penSize);

                // Free up memory
                drawingPen.Dispose();
                brush.Dispose();
            }
        }

        /// <summary>
        /// Draws the rectangle.
        /// </summary>
        /// <param name="endCoords">The end coordinates.</param>
        protected internal void DrawRectangle(Point endCoords)
        {
            // Determine the upper left and lower right hand coordinates
            var rect = CalculateRectangle(this.ClickCoordsDrawing, endCoords);

            // Utilizes the using() statement which allows decent memory freeing up
            using (Pen rectanglePen = new Pen(PenColor, PenSize))
            {
                this.drawGraphics.DrawRectangle(rectanglePen, new Rectangle(rect.Location, rect.Size));
            }
        }

        /// <summary>
        /// Draws the ellipse.
        /// </summary>
        /// <param name="endCoords">The end coordinates.</param>
        protected internal void DrawEllipse(Point endCoords)
        {
            // Determine the upper left and lower right hand coordinates
            var rect = CalculateRectangle(this.ClickCoordsDrawing, endCoords);

            // Utilizes the using() statement which allows decent memory freeing up
            using (Pen circlePen = new Pen(PenColor, PenSize))
            {
                this.drawGraphics.DrawEllipse(circlePen, new Rectangle(rect.Location, rect.Size));
            }
        }

        /// <summary>
        /// Draws the text.
        /// </summary>
        /// <param name="coords">The coordinates.</param>
        /// <param name="text">The text.</param>
        /// <param name="font">The font.</param>
        protected internal void DrawText(Point coords, string text, Font font)
        {
            using (SolidBrush fontBrush = new SolidBrush(Properties.Settings.Default.TextColor))
            {
                // Draw the inputted text into the image
                this.drawGraphics.DrawString(text, font, fontBrush, coords);
            }
        }

        /// <summary>
        /// Draws the rubber band.
        /// </summary>
        /// <param name="g">The display graphics.</param>
        /// <param name="coords">The coordinates.</param>
        protected internal void DrawXorRectangle(Graphics g, Point coords)
        {
            if (this.MouseDown)
            {
                // Point.Empty stands for "no previous end point", so the first move starts the
                // band at the current point.
                if (this.UnClickCoordsRubberband == Point.Empty)
                {
                    this.UnClickCoordsRubberband = coords;
                }

                // Do not execute when the program first draws a rectangle as it will
                // overlap
                if (this.MouseMoving)
                {
                   // Drawing in XOR mode a second time at the old end point erases the previous
                   // band; on the first move there is nothing to erase.
                   RubberRectangle(g, this.ClickCoordsRubberband, this.UnClickCoordsRubberband);
                }

                RubberRectangle(g, this.ClickCoordsRubberband, coords);

                this.MouseMoving = true;

                // The end point is stored so the next move can erase exactly this band.
                this.UnClickCoordsRubberband = coords;
            }
        }

        /// <summary>
        /// Draws the ellipse rubber band.
        /// </summary>
        /// <param name="g">The display graphics.</param>
        /// <param name="coords">The coordinates.</param>
        protected internal void DrawXorEllipse(Graphics g, Point coords)
        {
            if (this.MouseDown)
            {
                if (this.UnClickCoordsRubberband == Point.Empty)
                {
                    this.UnClickCoordsRubberband = coords;
                }

                // Do not execute when the program first draws a circle as it will
                // overlap
                if (this.MouseMoving)
                {
                    // The XOR redraw erases the previous ellipse before the new one is drawn.
                    RubberEllipse(g, this.ClickCoordsRubberband, this.UnClickCoordsRubberband);
                }

                RubberEllipse(g, this.ClickCoordsRubberband, coords);

                this.MouseMoving = true;

                this.UnClickCoordsRubberband = coords;
            }
        }

        /// <summary>
        /// Draws the rubber rectangle.
        /// </summary>
        /// <param name="g">The graphics object.</param>
        /// <param name="start">The start point.</param>
        /// <param name="end">The ending point.</param>
        private static void RubberRectangle(Graphics g, Point start, Point end)
        {
            RubberBandManager rubberRectangle = new RubberBandManager();

            rubberRectangle.DrawXorRectangle(g, start.X, start.Y, end.X, end.Y);
        }

        /// <summary>
        /// Draws the rubber ellipse.
        /// </summary>
        /// <param name="g">The graphics object.</param>
        /// <param name="start">The start point.</param>
        /// <param name="end">The ending point.</param>
        private static void RubberEllipse(Graphics g, Point start, Point end)
        {
            RubberBandManager rubberEllipse = new RubberBandManager();

            rubberEllipse.DrawXorEllipse(g, start.X, start.Y, end.X, end.Y);
        }

        /// <summary>
        /// Private dispose method, which allows the Dispose() method to use a finalizing method
        /// that the GC can clean up when the program exits.
        /// </summary>
        /// <param name="disposing">Object is currently being disposed?</param>
        private void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                // Only the managed Graphics is disposed, and only on an explicit Dispose; the
                // field is cleared so that a second call does nothing.
                if (disposing && this.drawGraphics != null)
                {
                    this.drawGraphics.Dispose();
                    this.drawGraphics = null;
                }

                this.disposed = true;
            }
        }
    }
}
