namespace SnipSnip.Helpers
{
    /// <summary>
    /// Class for cropping functionality
    /// </summary>
    internal static class CropHelper
    {
        /// <summary>
        /// Crops the image
        /// </summary>
        /// <param name="imageToCrop">The image to crop</param>
        /// <param name="newCroppedSize">New cropped image size</param>
        /// <returns>The cropped image</returns>
        internal static System.Drawing.Bitmap CropImage(System.Drawing.Bitmap imageToCrop, System.Drawing.Rectangle newCroppedSize)
        {
            // Bounds of the source image, used to clip the requested crop area.
            System.Drawing.Rectangle r = new System.Drawing.Rectangle(0, 0, imageToCrop.Width, imageToCrop.Height);

            // Sets up an intersection between the current crop area and the image size so the crop doesn't take
            // place outside the sides of the picture box
            newCroppedSize.Intersect(r);

            // Bitmap.Clone throws when the rectangle is empty after the intersection, for example
            // for a selection wholly outside the image.
            using (System.Drawing.Bitmap part = imageToCrop.Clone(newCroppedSize, imageToCrop.PixelFormat))
            using (System.Drawing.Bitmap i = new System.Drawing.Bitmap(part))
            {
                // Only the local parameter is reassigned; the caller's bitmap is not changed or
                // disposed.
                imageToCrop = (System.Drawing.Bitmap)i.Clone();

                return imageToCrop;
            }
        }
    }
}
