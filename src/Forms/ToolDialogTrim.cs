/*
 * Lets the user shave pixels off each edge of a captured bitmap and returns the remaining area as
 * a new bitmap. Each edge box's Maximum is tied to the opposite box's value, so at least one pixel
 * row and column stays; the four ValueChanged handlers keep this true as values change. OK clones
 * the remaining rectangle into TrimmedImage and closes; Cancel leaves TrimmedImage unset.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace SnipSnip.Forms
{
    public partial class ToolDialogTrim : Form
    {
        private readonly Bitmap imageToBeCropped;
        internal Bitmap TrimmedImage { get; set; }

        protected internal ToolDialogTrim(Bitmap capture)
        {
            InitializeComponent();

            imageToBeCropped = capture;

            // Seeds the four maxima from the starting values, e.g. height 100 with top 0 gives
            // bottom a maximum of 99.
            NumericBoxBottom.Maximum = imageToBeCropped.Height - NumericBoxTop.Value - 1;
            NumericBoxTop.Maximum = imageToBeCropped.Height - NumericBoxBottom.Value - 1;

            NumericBoxRight.Maximum = imageToBeCropped.Width - NumericBoxLeft.Value - 1;
            NumericBoxLeft.Maximum = imageToBeCropped.Width - NumericBoxRight.Value - 1;
        }

        private void BttOk_Click(object sender, EventArgs e)
        {
            // The kept area starts at (left, top) and spans what the four edges leave.
            Point cropLocation = new Point(Convert.ToInt32(NumericBoxLeft.Value), Convert.ToInt32(NumericBoxTop.Value));
            // Example: a 200-pixel width with left 10 and right 20 gives width 170; the maxima
            // keep this at 1 or more.
            Size cropSize = new Size(imageToBeCropped.Width - Convert.ToInt32(NumericBoxRight.Value) - Convert.ToInt32(NumericBoxLeft.Value), imageToBeCropped.Height - Convert.ToInt32(NumericBoxTop.Value) - Convert.ToInt32(NumericBoxBottom.Value));
            Rectangle cropRectangle = new Rectangle(cropLocation, cropSize);

            TrimmedImage = imageToBeCropped.Clone(cropRectangle, imageToBeCropped.PixelFormat);
            Close();
        }

        /// <summary>
        /// Each handler updates only the opposite edge's maximum, leaving one pixel between the two
        /// trims.
        /// </summary>
        private void NumericBoxTop_ValueChanged(object sender, EventArgs e)
        {
            NumericBoxBottom.Maximum = imageToBeCropped.Height - NumericBoxTop.Value - 1;
        }

        private void NumericBoxLeft_ValueChanged(object sender, EventArgs e)
        {
            NumericBoxRight.Maximum = imageToBeCropped.Width - NumericBoxLeft.Value - 1;
        }

        private void NumericBoxRight_ValueChanged(object sender, EventArgs e)
        {
            NumericBoxLeft.Maximum = imageToBeCropped.Width - NumericBoxRight.Value - 1;
        }

        private void NumericBoxBottom_ValueChanged(object sender, EventArgs e)
        {
            NumericBoxTop.Maximum = imageToBeCropped.Height - NumericBoxBottom.Value - 1;
        }

        private void NumericBoxTop_Enter(object sender, EventArgs e)
        {
            // Selects the whole number on entry so typed digits replace it rather than append.
            NumericBoxTop.Select(0, NumericBoxTop.Value.ToString(CultureInfo.InvariantCulture).Length);
        }

        private void NumericBoxLeft_Enter(object sender, EventArgs e)
        {
            NumericBoxLeft.Select(0, NumericBoxLeft.Value.ToString(CultureInfo.InvariantCulture).Length);
        }

        private void NumericBoxRight_Enter(object sender, EventArgs e)
        {
            NumericBoxRight.Select(0, NumericBoxRight.Value.ToString(CultureInfo.InvariantCulture).Length);
        }

        private void NumericBoxBottom_Enter(object sender, EventArgs e)
        {
            NumericBoxBottom.Select(0, NumericBoxBottom.Value.ToString(CultureInfo.InvariantCulture).Length);
        }
    }
}
