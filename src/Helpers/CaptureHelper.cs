using SnipSnip.Enums.ImageManipulation;
using SnipSnip.Enums.MenuItems;

namespace SnipSnip.Helpers
{
    /// <summary>
    /// A class for all captures types
    /// </summary>
    internal static class CaptureHelper
    {
        /// <summary>
        /// Default destination coordinates for BitBlt
        /// </summary>
        private const int DefaultDestinationCoordinatesForBitBlt = 0;

        /// <summary>
        /// Standard PixelFormat
        /// </summary>
        private const System.Drawing.Imaging.PixelFormat DefaultPixelFormat = System.Drawing.Imaging.PixelFormat.Format32bppArgb;

        /// <summary>
        /// The capture bounds
        /// </summary>
        private static System.Drawing.Rectangle captureBounds;

        /// <summary>
        /// The handle for the window to be captured
        /// </summary>
        private static System.IntPtr windowHandle;

        /// <summary>
        /// The Desktop Window Manager thumbnail for capturing non-rectangular windows in Windows 7 or higher.
        /// </summary>
        private static System.IntPtr thumb;

        /// <summary>
        /// Sets the CaptureBounds
        /// </summary>
        /// <value>The capture bounds.</value>
        internal static System.Drawing.Rectangle CaptureBounds
        {
            set { captureBounds = value; }
        }

        /// <summary>
        /// Gets the raster operation
        /// </summary>
        /// <value>The raster operation.</value>
        internal static int RasterOperation
        {
            // CAPTUREBLT also copies windows layered above the target, such as drop shadows; the
            // setting is read on every call, so a change takes effect at the next capture.
            get
            {
                // If the CaptureLayeredWindows setting is true, the capture includes layered windows (drop shadow).
                // Otherwise, a plain source copy is used.
                return Properties.Settings.Default.CaptureLayeredWindows ? (int)(Enums.Gdi.TernaryRasterOperations.SRCCOPY | Enums.Gdi.TernaryRasterOperations.CAPTUREBLT) : (int)Enums.Gdi.TernaryRasterOperations.SRCCOPY;
            }
        }

        /// <summary>
        /// Gets the actual image bounds of the current monitor
        /// </summary>
        /// <param name="form">The instance of the main form</param>
        /// <param name="captureType">Type of the capture</param>
        /// <returns>Bitmap capture</returns>
        internal static System.Drawing.Bitmap CaptureFullScreen(Forms.MainWindow form, Capture captureType)
        {
            // The drawing tools are switched off before capturing so that no editing mode stays
            // active over the new image.
            form.ToggleOffRibbonDrawingTools();

            // Bounds are found once to place the form off screen and found again after the move,
            // because the second result sets the capture rectangle.
            MonitorHelper.FindBounds();

            // Get the current position of the form
            var originalLocation = form.Location;

            // Move the form away from the screen so screen shots can be taken
            form.Location = new System.Drawing.Point(MonitorHelper.Right * 2, MonitorHelper.FullHeight * 2);

            // Recalculate the grid
            MonitorHelper.FindBounds();

            // Initialise this variable as the full screen size
            CaptureBounds = new System.Drawing.Rectangle(MonitorHelper.Left, MonitorHelper.Top, MonitorHelper.FullWidth, MonitorHelper.FullHeight);

            // The form is moved back only after the capture finishes, so it never shows in the
            // image. The clone is returned because the using block disposes the original.
            using (var fullScreenshot = Capture(captureType))
            {
                // Reset the the position of the form
                form.Location = originalLocation;

                // Finish what was started after the if()
                form.ImageManipulated(
                    ImageAction.MarkImageAsNotSaved,
                    SaveAction.EnableSaveAndSaveAs,
                    UndoAction.AddUndoAndUpdateStatus,
                    EnumHelper.ConvertToActionEnum(captureType),
                    PanelAction.CheckPanelSize,
                    PathAction.EmptyImagePath,
                    ToolsAction.EnableTools,
                    TitleBarAction.UpdateTitleBar);

                return (System.Drawing.Bitmap)fullScreenshot.Clone();
            }
        }

        /// <summary>
        /// Gets the actual image bounds of the current monitor
        /// </summary>
        /// <param name="form">The instance of the main form</param>
        /// <param name="captureType">Type of the capture</param>
        /// <returns>Bitmap capture</returns>
        internal static System.Drawing.Bitmap CaptureAreaScreen(Forms.MainWindow form, Capture captureType)
        {
            // The same off-screen move as a full capture. Here the overlay form is expected to set
            // captureBounds from the user's selection before Capture reads it.
            form.ToggleOffRibbonDrawingTools();

            MonitorHelper.FindBounds();

            // Get the current position of the form
            var originalLocation = form.Location;

            // Move the form away from the screen so screen shots can be taken
            form.Location = new System.Drawing.Point(MonitorHelper.Right * 2, MonitorHelper.FullHeight * 2);

            // Show the overlay form; when it is cancelled nothing is captured and the image shown
            // is handed back, as a cancelled window capture does.
            if (!FormHelper.CallOverlayForm())
            {
                form.Location = originalLocation;
                return form.ActiveCapture.Image;
            }

            using (var screenshot = Capture(captureType))
            {
                // Reset the position of the form
                form.Location = originalLocation;

                // Finish what was started after the if()
                form.ImageManipulated(
                    ImageAction.MarkImageAsNotSaved,
                    SaveAction.EnableSaveAndSaveAs,
                    UndoAction.AddUndoAndUpdateStatus,
                    EnumHelper.ConvertToActionEnum(captureType),
                    PanelAction.CheckPanelSize,
                    PathAction.EmptyImagePath,
                    ToolsAction.EnableTools,
                    TitleBarAction.UpdateTitleBar);

                return (System.Drawing.Bitmap)screenshot.Clone();
            }
        }

        /// <summary>
        /// Capture an object or window
        /// </summary>
        /// <param name="form">The instance of the main form</param>
        /// <param name="captureType">Type of the capture</param>
        /// <returns>Bitmap capture</returns>
        internal static System.Drawing.Bitmap CaptureObjectOrWindow(Forms.MainWindow form, Capture captureType)
        {
            // Stays null when nothing was captured or the DWM thumbnail could not be registered;
            // the image shown is then handed back, so the caller keeps it.
            System.Drawing.Bitmap drawing = null;

            bool windowCapture = EnumHelper.FlagIsSet(captureType, Enums.MenuItems.Capture.CaptureWindow);

            form.ToggleOffRibbonDrawingTools();

            // The main window is minimised so it is not in the picture; it is restored at the end
            // on every path, including cancel.
            form.WindowState = System.Windows.Forms.FormWindowState.Minimized;

            bool objectWasCaptured = FormHelper.CallObjectCapture(EnumHelper.FlagIsSet(captureType, Enums.MenuItems.Capture.Delay), windowCapture);

            if (objectWasCaptured)
            {
                // An empty rectangle means no usable window was picked, so the error dialog is
                // shown instead.
                if (captureBounds.Width > 0 && captureBounds.Height > 0)
                {
                    // Determine if we will use DWM thumbnail capture for this operation or not.
                    // If the capture is a non-rectangular window with an alpha or should the window not have alpha information, we will need
                    // to take a thumbnail window: instead. This will allow proper rendering of non-rectangular windows.
                    if (windowCapture && ExternalAPIs.DwmApi.IsAeroEnabled() && Properties.Settings.Default.CleanBackground)
                    {
                        // Set the foreground window.
                        // If form does not go in front, the desktop handle is used instead of our window handle.
                        // Thus, delay the capture, show the form in front and then capture.
                        ExternalAPIs.User32Api.SetForegroundWindow(windowHandle);

                        // Get the bounds of the window and adjust to our window areas.
                        captureBounds = GetRectFromHandle(windowHandle);

                        using (var captureScrubber = new Forms.CaptureScrubBackground())
                        {
                            // A thumbnail left over from an earlier window capture is unregistered
                            // before a new one is registered into the same static field.
                            if (thumb != System.IntPtr.Zero)
                            {
                                ExternalAPIs.DwmApi.DwmUnregisterThumbnail(thumb);
                            }

                            // Resize the capture scrubber to the same size as the target window.
                            captureScrubber.Size = captureBounds.Size;

                            // Move the scrubber window to the same screen position as the target window.
                            captureScrubber.Show();
                            // Show comes before SetDesktopLocation so that the scrubber is placed
                            // after it is on screen, at the target window's corner.
                            captureScrubber.SetDesktopLocation(captureBounds.Location.X, captureBounds.Location.Y);

                            // Add the thumbnail to the scrubber.
                            ExternalAPIs.DwmApi.DwmRegisterThumbnail(captureScrubber.Handle, windowHandle, out thumb);

                            // Stays zero-filled when registration fails; the capture is then
                            // skipped and drawing remains null.
                            ExternalAPIs.DwmApi.PSIZE dwmThumbnailSourceSize = new ExternalAPIs.DwmApi.PSIZE();
                            if (thumb != System.IntPtr.Zero)
                            {
                                // Query the size of the source thumbnail image.
                                ExternalAPIs.DwmApi.DwmQueryThumbnailSourceSize(thumb, out dwmThumbnailSourceSize);

                                // Set the target window bounds to the size of the DWM thumbnail. This helps us get beyond the inner window area.
                                captureBounds.Width = dwmThumbnailSourceSize.x;
                                // The thumbnail source size can be larger than the clipped window
                                // rectangle, so the capture area grows to include the full window
                                // frame.
                                captureBounds.Height = dwmThumbnailSourceSize.y;

                                // Move the initial bounds to the position of the capture scrubber window.
                                captureBounds.Location = captureScrubber.Location;

                                // The destination rectangle equals the source size, so the
                                // thumbnail is drawn at 1:1 with no scaling.
                                ExternalAPIs.DwmApi.DWM_THUMBNAIL_PROPERTIES properties = new ExternalAPIs.DwmApi.DWM_THUMBNAIL_PROPERTIES
                                {
                                    fVisible = true,

                                    // Combine the options to actually show the preview and distinguish the size.
                                    // For opacity, specify 255 for the thumbnail to appear opaque and render where the capture scrubber window exists.
                                    dwFlags = ExternalAPIs.DwmApi.DWM_TNP_VISIBLE | ExternalAPIs.DwmApi.DWM_TNP_RECTDESTINATION | ExternalAPIs.DwmApi.DWM_TNP_OPACITY,
                                    opacity = 255,

                                    // Scale the thumbnail to the size of the source thumbnail. This means no scaling will occur.
                                    rcDestination = new ExternalAPIs.User32Api.Rect(0, 0, dwmThumbnailSourceSize.x, dwmThumbnailSourceSize.y)
                                };

                                // Resize our capture scrubber to the size of the thumbnail.
                                captureScrubber.Width = dwmThumbnailSourceSize.x;
                                // The scrubber is resized to the thumbnail so that the area being
                                // captured shows only the thumbnail on the scrubber's background.
                                captureScrubber.Height = dwmThumbnailSourceSize.y;

                                // Update the DWM thumbnail properties
                                ExternalAPIs.DwmApi.DwmUpdateThumbnailProperties(thumb, ref properties);

                                // Set the target window handle behind the capture scrubber window. SWP_NORENDER is necessary or the window will appear again.
                                ExternalAPIs.User32Api.SetBehindWindow(captureScrubber.Handle, windowHandle, captureBounds.Location.X, captureBounds.Location.Y, 0, 0);

                                // The capture is taken while the scrubber is still open; disposing
                                // it afterwards removes it from the screen.
                                drawing = Capture(captureType);
                            }
                        }
                    }
                    else
                    {
                        // Plain screen copy of captureBounds, used when DWM is off or the
                        // clean-background option is not set.
                        drawing = Capture(captureType);
                    }

                    // Finish what was started after the if()
                    form.ImageManipulated(
                        ImageAction.MarkImageAsNotSaved,
                        SaveAction.EnableSaveAndSaveAs,
                        UndoAction.AddUndoAndUpdateStatus,
                        EnumHelper.ConvertToActionEnum(captureType),
                        PanelAction.CheckPanelSize,
                        PathAction.EmptyImagePath,
                        ToolsAction.EnableTools,
                        TitleBarAction.UpdateTitleBar);
                }
                else
                {
                    // The two NewLine arguments fill placeholders in the message format string.
                    System.Windows.Forms.MessageBox.Show(form, string.Format(System.Globalization.CultureInfo.InvariantCulture, Properties.Const.DIALOG_ERROR_NOWINDOW_TEXT, System.Environment.NewLine, System.Environment.NewLine), Helpers.AssemblyHelper.AssemblyTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1, 0);
                }
            }

            form.WindowState = System.Windows.Forms.FormWindowState.Normal;

            return drawing ?? form.ActiveCapture.Image;
        }

        /// <summary>
        /// Sets the window handle
        /// </summary>
        /// <param name="handle">The pointer for the window</param>
        internal static void SetWindowHandle(System.IntPtr handle)
        {
            windowHandle = handle;
        }

        /// <summary>
        /// Capture a bitmap
        /// </summary>
        /// <param name="captureType">Type of the capture</param>
        /// <returns>The captured bitmap</returns>
        private static System.Drawing.Bitmap Capture(Capture captureType)
        {
            // The anti-flicker sleep gives the windows that were just moved or hidden time to
            // repaint before the pixels are copied.
            System.Threading.Thread.Sleep(System.Convert.ToInt32(Properties.Settings.Default.AntiFlickerDelay));

            // The user delay comes after the anti-flicker sleep, so the two add up when both
            // apply.
            Pause(EnumHelper.FlagIsSet(captureType, Enums.MenuItems.Capture.Delay));

            System.Drawing.Bitmap drawing = SaveFromCoordinates(captureBounds, DefaultPixelFormat);

            // Adds cursor image to the capture if selected to do so
            if (Properties.Settings.Default.CaptureMouseCursor && !EnumHelper.FlagIsSet(captureType, Enums.MenuItems.Capture.CaptureArea))
            {
                // The cursor is never drawn for area captures. The drawing passed in is disposed
                // there when a copy with the cursor replaces it.
                drawing = CaptureCursor(captureBounds, drawing);
            }

            // The last capture type is saved so that quick-snip can repeat it; this writes the
            // settings on every capture.
            Properties.Settings.Default.QuickSnipMode = captureType.ToString();

            Properties.Settings.Default.Save();

            return drawing;
        }

        /// <summary>
        /// Save the image at the given coordinates
        /// </summary>
        /// <param name="selectionRectangle">Rectangle for selection</param>
        /// <param name="format">Format of each pixel</param>
        /// <returns>Captured bitmap</returns>
        private static System.Drawing.Bitmap SaveFromCoordinates(System.Drawing.Rectangle selectionRectangle, System.Drawing.Imaging.PixelFormat format)
        {
            // Copies directly from the screen DC at the rectangle's origin, so X and Y are
            // virtual-desktop coordinates and may be negative on multi-monitor setups.
            using (System.Drawing.Bitmap drawing = new System.Drawing.Bitmap(selectionRectangle.Width, selectionRectangle.Height, format))
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(drawing))
            {
                System.IntPtr sourceDc = ExternalAPIs.User32Api.GetDC(System.IntPtr.Zero);
                System.IntPtr destinationDc = g.GetHdc();

                ExternalAPIs.Gdi32Api.BitBlt(destinationDc, DefaultDestinationCoordinatesForBitBlt, DefaultDestinationCoordinatesForBitBlt, drawing.Width, drawing.Height, sourceDc, selectionRectangle.X, selectionRectangle.Y, RasterOperation);

                // Both DCs must be released before the Graphics is disposed; a Graphics with an
                // outstanding HDC cannot be used.
                ExternalAPIs.User32Api.ReleaseDC(System.IntPtr.Zero, sourceDc);
                g.ReleaseHdc(destinationDc);
                g.Dispose();

                // The clone is returned because the using blocks dispose the original bitmap.
                return (System.Drawing.Bitmap)drawing.Clone();
            }
        }

        /// <summary>
        /// Gets the rect from a window handle
        /// </summary>
        /// <param name="handle">Handle for the window</param>
        /// <returns>The bounds of the rectangle</returns>
        private static System.Drawing.Rectangle GetRectFromHandle(System.IntPtr handle)
        {
            // The return value of GetWindowRect is not checked, so an invalid handle yields the
            // zero rectangle.
            ExternalAPIs.User32Api.Rect windowRectangle = new ExternalAPIs.User32Api.Rect();

            ExternalAPIs.User32Api.GetWindowRect(handle, ref windowRectangle);

            MonitorHelper.FindBounds();

            // Ensure we get the size of the rectangle within the screen bounds
            int left = windowRectangle.Left < MonitorHelper.Left ? MonitorHelper.Left : windowRectangle.Left;
            // Clipping to the desktop bounds keeps the BitBlt source on screen. A window wholly
            // off screen gives a zero or negative size, which the caller treats as "no window".
            int right = windowRectangle.Right > MonitorHelper.Right ? MonitorHelper.Right : windowRectangle.Right;
            int top = windowRectangle.Top < MonitorHelper.Top ? MonitorHelper.Top : windowRectangle.Top;
            int bottom = windowRectangle.Bottom > MonitorHelper.Bottom ? MonitorHelper.Bottom : windowRectangle.Bottom;

            return new System.Drawing.Rectangle(left, top, right - left, bottom - top);
        }

        /// <summary>
        /// Captures the cursor.
        /// </summary>
        /// <param name="size">The size the cursor image.</param>
        /// <param name="capture">The capture image.</param>
        /// <returns><see cref="System.Drawing.Bitmap"/></returns>
        private static System.Drawing.Bitmap CaptureCursor(System.Drawing.Rectangle size, System.Drawing.Bitmap capture)
        {
            // Stays 0,0 if the cursor info cannot be read; cursorBitmap then stays null and
            // nothing is drawn.
            int x = 0;
            int y = 0;

            System.Drawing.Bitmap cursorBitmap = null;

            // The Windows API CURSORINFO structure
            ExternalAPIs.User32Api.CURSORINFO ci = new ExternalAPIs.User32Api.CURSORINFO();

            // Get the type size of the <see cref="CURSORINFO"/>
            ci.Size = System.Runtime.InteropServices.Marshal.SizeOf(ci);

            if (ExternalAPIs.User32Api.GetCursorInfo(out ci))
            {
                // If the cursor is visible (CURSOR_SHOWING) then find out the size and position.
                if (ci.Flags == 1)
                {
                    // Find out the icon's size.
                    ExternalAPIs.User32Api.ICONINFO icInfo;
                    // CopyIcon gives this method its own handle, which it must destroy itself; the
                    // handle returned by GetCursorInfo is not owned here.
                    System.IntPtr icCur = ExternalAPIs.User32Api.CopyIcon(ci.CursorHandle);

                    if (ExternalAPIs.User32Api.GetIconInfo(icCur, out icInfo))
                    {
                        // Calculate the top left position of the cursor image.
                        x = ci.Position.X - icInfo.HotspotX;
                        // Subtracting the hotspot gives the top-left corner of the cursor image.
                        // Example: a pointer at 500,300 with a hotspot of 10,10 draws at 490,290.
                        y = ci.Position.Y - icInfo.HotspotY;

                        // Make the position relative to the capture area
                        x = x - size.X;
                        // Screen coordinates become image coordinates. Example: with the capture
                        // at 100,50, the point 490,290 becomes 390,240.
                        y = y - size.Y;

                        // Calculate a bitmap using the size of the icon.
                        System.Drawing.Icon icon = System.Drawing.Icon.FromHandle(icCur);
                        cursorBitmap = icon.ToBitmap();

                        // Free up memory
                        ExternalAPIs.Gdi32Api.DeleteObject(icInfo.HBitmapColor);
                        // GetIconInfo creates both bitmaps for the caller, so each must be deleted
                        // or it leaks GDI handles.
                        ExternalAPIs.Gdi32Api.DeleteObject(icInfo.HBitmapMask);

                        ExternalAPIs.User32Api.DestroyIcon(icCur);

                        icon.Dispose();
                    }
                }
            }

            if (capture != null && cursorBitmap != null)
            {
                // The cursor is drawn into a new bitmap built from the capture, and the result is
                // cloned out, so the capture is never drawn on; it is disposed once replaced.
                System.Drawing.Bitmap oldCapture = capture;
                System.Drawing.Bitmap drawing = new System.Drawing.Bitmap(oldCapture);
                System.Drawing.Rectangle mouseLocation = new System.Drawing.Rectangle(x, y, cursorBitmap.Width, cursorBitmap.Height);

                System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(drawing);

                g.DrawImage(cursorBitmap, mouseLocation);
                capture = (System.Drawing.Bitmap)drawing.Clone();

                g.Dispose();
                drawing.Dispose();
                oldCapture.Dispose();
            }

            if (cursorBitmap != null)
            {
                cursorBitmap.Dispose();
            }

            return capture;
        }

        /// <summary>
        /// Pauses for delay period
        /// </summary>
        /// <param name="pause"><c>true</c> to use delay, <c>false</c> otherwise</param>
        private static void Pause(bool pause)
        {
            // If pause is true, it must have the delay
            // property turned on
            if (pause)
            {
                // Convert seconds to milliseconds
                System.Threading.Thread.Sleep(System.Convert.ToInt32(Properties.Settings.Default.CaptureTimeDelay) * 1000);
            }
        }
    }
}
