/*
 * Declares native GDI calls that work on device contexts: copying pixel blocks, setting a raster
 * draw mode, creating and selecting pens and stock objects, and drawing rectangles and ellipses.
 */
using System;
using System.Runtime.InteropServices;

namespace SnipSnip.ExternalAPIs
{
	/// <summary>
	/// This is a class for all Gdi32-based external API declarations.
	/// </summary>
	internal static class Gdi32Api
	{
		[DllImport("gdi32.dll", EntryPoint = "BitBlt")]
        internal static extern bool BitBlt(IntPtr destinationHandle, int destinationStartX, int destinationStartY, int destinationWidth, int destinationHeight, IntPtr sourceHandle, int sourceStartX, int sourceStartY, int rasterOperationCode);

		[DllImport("gdi32.dll", EntryPoint = "SetROP2")]
        internal static extern void SetROP2(IntPtr handleContext, int drawMode);

		/// <summary>
		/// Returns a new pen handle, which stays allocated until it is deselected and passed to
		/// DeleteObject.
		/// </summary>
		[DllImport("gdi32.dll", EntryPoint = "CreatePen")]
        internal static extern IntPtr CreatePen(PenStyles penStyle, int penWidth, int penColor);

		[DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
        internal static extern void DeleteObject(IntPtr handleObject);

		/// <summary>
		/// Returns the object that was selected into the context before, so callers can select it
		/// back to restore the context.
		/// </summary>
		[DllImport("gdi32.dll", EntryPoint = "SelectObject")]
        internal static extern IntPtr SelectObject(IntPtr handleContext, IntPtr handleObject);

		/// <summary>
		/// Rectangle and Ellipse take a bounding box and draw with whatever pen and brush are
		/// selected into the context.
		/// </summary>
		[DllImport("gdi32.dll", EntryPoint = "Rectangle")]
        internal static extern void Rectangle(IntPtr handleContext, int x1, int y1, int x2, int y2);

        [DllImport("gdi32.dll", EntryPoint = "Ellipse", ExactSpelling = true, SetLastError = true)]
        internal static extern bool Ellipse(IntPtr hdc, int nLeftRect, int nTopRect, int nRightRect, int nBottomRect);

        [DllImport("gdi32.dll", EntryPoint = "GetStockObject")]
        internal static extern IntPtr GetStockObject(int brushStyle);

        /// <summary>
        /// Values 0 to 4 follow the order of the GDI PS_ pen style constants, so each member can be
        /// passed straight to CreatePen.
        /// </summary>
        internal enum PenStyles
		{
			PS_SOLID,
			PS_DASH,
			PS_DOT,
			PS_DASHDOT,
			PS_DASHDOTDOT,
		}
	}
}
