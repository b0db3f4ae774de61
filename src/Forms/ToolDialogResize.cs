namespace SnipSnip.Forms
{
    /// <summary>
    /// Form to handle the ToolDialogResize
    /// </summary>
    public partial class ToolDialogResize : System.Windows.Forms.Form
    {
        /// <summary>
        /// Bitmap to be resized
        /// </summary>
        private readonly System.Drawing.Bitmap imageToBeResized;

        /// <summary>
        /// Aspect ratio of the image to be resized
        /// </summary>
        private double aspectRatio;

        /// <summary>
        /// Gets or sets ResizedImage
        /// </summary>
        /// <value>The resized image.</value>
        public System.Drawing.Bitmap ResizedImage { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolDialogResize"/> class.
        /// </summary>
        /// <param name="capture">Image capture</param>
        protected internal ToolDialogResize(System.Drawing.Bitmap capture)
        {
            // InitializeComponent must run before the controls below are touched, or they are
            // still null.
            this.InitializeComponent();

            this.imageToBeResized = capture;

            this.InitializeForm();
        }

        /// <summary>
        /// Sets up the size of the form objects and controls
        /// </summary>
        private void InitializeForm()
        {
            // Maximum is set before Value because NumericUpDown throws when Value exceeds Maximum.
            // The image size is the ceiling, so this dialog can only shrink the capture, never
            // enlarge it.
            this.NumericBoxWidth.Maximum = this.imageToBeResized.Width;
            this.NumericBoxWidth.Value = this.imageToBeResized.Width;

            this.NumericBoxHeight.Maximum = this.imageToBeResized.Height;
            this.NumericBoxHeight.Value = this.imageToBeResized.Height;

            // Checking the box raises CheckedChanged, which recomputes the height while
            // aspectRatio is still zero; the zero check in UpdateHeightBox keeps that from
            // dividing by zero, and the height keeps its original value.
            this.CboxMaintainRatio.Checked = true;
            // Example: a 1920 by 1080 capture gives a ratio of about 1.778. A zero-height image
            // would make this infinite or NaN.
            this.aspectRatio = (double)this.imageToBeResized.Width / this.imageToBeResized.Height;
        }

        /// <summary>
        /// Resize and set the image to the new size
        /// </summary>
        private void ResizeImage()
        {
            // The Bitmap(Image, width, height) constructor scales the source to the requested
            // size, at least one pixel each way, as a bitmap cannot be empty. The copy is cloned
            // out so that ResizedImage outlives the using block.
            using (System.Drawing.Bitmap resizedDrawing = new System.Drawing.Bitmap(this.imageToBeResized, System.Math.Max(1, System.Convert.ToInt32(this.NumericBoxWidth.Value)), System.Math.Max(1, System.Convert.ToInt32(this.NumericBoxHeight.Value))))
            {
                this.ResizedImage = (System.Drawing.Bitmap)resizedDrawing.Clone();
            }
        }

        /// <summary>
        /// Exits the form
        /// </summary>
        private void ExitForm()
        {
            // ResizedImage is only filled here, so a caller that cancels gets whatever value it
            // had before, normally null.
            this.ResizeImage();

            this.Close();
        }

        /// <summary>
        /// Updates the height box
        /// </summary>
        private void UpdateHeightBox()
        {
            if (this.CboxMaintainRatio.Checked && this.aspectRatio != 0)
            {
                // Example: a width of 960 at ratio 1.778 gives 540. Setting Value raises the
                // height box's ValueChanged, which sets the width back; this stops once the
                // rounded values agree, and a value outside the box's minimum or maximum throws.
                this.NumericBoxHeight.Value = System.Convert.ToInt32(this.NumericBoxWidth.Value / (decimal)this.aspectRatio);
            }
        }

        /// <summary>
        /// Updates the width box
        /// </summary>
        private void UpdateWidthBox()
        {
            if (this.CboxMaintainRatio.Checked)
            {
                // Unlike UpdateHeightBox, no zero check is made here; a zero ratio just sets the
                // width to 0. Example: a height of 540 at ratio 1.778 gives 960.
                this.NumericBoxWidth.Value = System.Convert.ToInt32(this.NumericBoxHeight.Value * (decimal)this.aspectRatio);
            }
        }

        /// <summary>
        /// Handles the Click event of the BttOk control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void BttOk_Click(object sender, System.EventArgs e)
        {
            this.ExitForm();
        }

        /// <summary>
        /// Handles the ValueChanged event of the NumericBoxWidth control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void NumericBoxWidth_ValueChanged(object sender, System.EventArgs e)
        {
            this.UpdateHeightBox();
        }

        /// <summary>
        /// Handles the ValueChanged event of the NumericBoxHeight control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void NumericBoxHeight_ValueChanged(object sender, System.EventArgs e)
        {
            this.UpdateWidthBox();
        }

        /// <summary>
        /// Handles the CheckedChanged event of the CboxMaintainRatio control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void CboxMaintainRatio_CheckedChanged(object sender, System.EventArgs e)
        {
            this.UpdateHeightBox();
        }

        /// <summary>
        /// Handles the Enter event of the NumericBoxWidth control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void NumericBoxWidth_Enter(object sender, System.EventArgs e)
        {
            // Selecting the whole number on focus lets typing replace it instead of appending
            // digits.
            this.NumericBoxWidth.Select(0, this.NumericBoxWidth.Value.ToString(System.Globalization.CultureInfo.InvariantCulture).Length);
        }

        /// <summary>
        /// Handles the Enter event of the NumericBoxHeight control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void NumericBoxHeight_Enter(object sender, System.EventArgs e)
        {
            this.NumericBoxHeight.Select(0, this.NumericBoxHeight.Value.ToString(System.Globalization.CultureInfo.InvariantCulture).Length);
        }
    }
}
