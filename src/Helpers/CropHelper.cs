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
        /// <param name="cropArea">The area to crop to</param>
        /// <returns>The cropped image</returns>
        internal static System.Drawing.Bitmap CropImage(System.Drawing.Bitmap imageToCrop, System.Drawing.Rectangle cropArea)
        {
            // Bounds of the source image, used to clip the requested crop area.
            System.Drawing.Rectangle imageBounds = new System.Drawing.Rectangle(0, 0, imageToCrop.Width, imageToCrop.Height);

            // Sets up an intersection between the current crop area and the image size so the crop doesn't take
            // place outside the sides of the picture box
            cropArea.Intersect(imageBounds);

            // Bitmap.Clone throws when the rectangle is empty after the intersection, for example
            // for a selection wholly outside the image.
            using (System.Drawing.Bitmap part = imageToCrop.Clone(cropArea, imageToCrop.PixelFormat))
            using (System.Drawing.Bitmap croppedImage = new System.Drawing.Bitmap(part))
            {
                // The caller's bitmap is not changed or disposed.
                return (System.Drawing.Bitmap)croppedImage.Clone();
            }
        }
    }
}
