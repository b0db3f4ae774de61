/*
 * Serves the program's images as square bitmaps through static getters. AboutLogo is 64 by 64
 * pixels and every other image is 16 by 16.
 */
namespace SnipSnip.Properties
{
    using System.Drawing;

    /// <summary>
    /// The program's images. The art is missing, so each one is a blank placeholder of its size.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Each getter calls Placeholder again, so every read returns a new Bitmap that the caller
        /// owns and should dispose. Two reads never return the same object.
        /// </summary>
        internal static Bitmap AboutLogo { get { return Placeholder(64); } }

        internal static Bitmap CaptureAll { get { return Placeholder(16); } }

        internal static Bitmap CaptureAllTime { get { return Placeholder(16); } }

        internal static Bitmap CaptureArea { get { return Placeholder(16); } }

        internal static Bitmap CaptureAreaTime { get { return Placeholder(16); } }

        internal static Bitmap CaptureObject { get { return Placeholder(16); } }

        internal static Bitmap CaptureObjectTime { get { return Placeholder(16); } }

        internal static Bitmap CaptureSize { get { return Placeholder(16); } }

        internal static Bitmap CaptureWindow { get { return Placeholder(16); } }

        internal static Bitmap CaptureWindowTime { get { return Placeholder(16); } }

        internal static Bitmap Copy { get { return Placeholder(16); } }

        internal static Bitmap CursorPosition { get { return Placeholder(16); } }

        internal static Bitmap Paste { get { return Placeholder(16); } }

        internal static Bitmap Redo { get { return Placeholder(16); } }

        internal static Bitmap Undo { get { return Placeholder(16); } }

        internal static Bitmap ZoomDefault { get { return Placeholder(16); } }

        internal static Bitmap ZoomIn { get { return Placeholder(16); } }

        internal static Bitmap ZoomOut { get { return Placeholder(16); } }

        private static Bitmap Placeholder(int size)
        {
            // A Bitmap built from only a width and a height uses the 32-bit ARGB pixel format. A
            // size of zero or less makes the constructor throw ArgumentException.
            return new Bitmap(size, size);
        }
    }
}
