namespace SnipSnip.Helpers
{
    using System.Drawing;
    using System.Windows.Forms;
    using SnipSnip.Forms;

    /// <summary>
    /// Shows the program's dialogs and hands their results on
    /// </summary>
    internal static class FormHelper
    {
        /// <summary>
        /// Shows the options, then applies them to the main window
        /// </summary>
        internal static void CallOptionsDialog(MainWindow form)
        {
            using (var dialog = ForMono(new DialogOptions()))
            {
                dialog.ShowDialog(form);
            }

            form.LoadOptions();
        }

        /// <summary>
        /// Mono draws no text in a right-aligned up-down box, so under mono they are left-aligned.
        /// Mono also leaves an up-down box's changing-text mark set when a value is shown again
        /// unchanged; the next keystroke then only clears it and is not read as an edit, so a
        /// one-digit entry was lost. The mark is cleared whenever the box is entered.
        /// </summary>
        private static T ForMono<T>(T dialog) where T : Form
        {
            if (System.Type.GetType("Mono.Runtime") != null)
            {
                ForEachControl(dialog, control =>
                {
                    var upDown = control as UpDownBase;
                    if (upDown != null)
                    {
                        upDown.TextAlign = HorizontalAlignment.Left;
                        upDown.Enter += (sender, e) => typeof(UpDownBase).GetProperty("ChangingText", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(sender, false);
                    }
                });
            }

            return dialog;
        }

        /// <summary>
        /// Runs the action on every control inside the parent, at any depth
        /// </summary>
        internal static void ForEachControl(Control parent, System.Action<Control> action)
        {
            foreach (Control control in parent.Controls)
            {
                action(control);
                ForEachControl(control, action);
            }
        }

        internal static void CallAboutBoxDialog()
        {
            using (var dialog = new DialogAbout())
            {
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Shows the resize dialog
        /// </summary>
        /// <returns>The resized image, the same image when nothing changed, or null when there is no image</returns>
        internal static Bitmap CallResizeDialog(Bitmap image)
        {
            if (image == null)
            {
                return null;
            }

            using (var dialog = ForMono(new ToolDialogResize(image)))
            {
                return dialog.ShowDialog() == DialogResult.OK ? dialog.ResizedImage : image;
            }
        }

        /// <summary>
        /// Shows the trim dialog
        /// </summary>
        /// <returns>The trimmed image, the same image when nothing changed, or null when there is no image</returns>
        internal static Bitmap CallTrimDialog(Bitmap image)
        {
            if (image == null)
            {
                return null;
            }

            using (var dialog = ForMono(new ToolDialogTrim(image)))
            {
                return dialog.ShowDialog() == DialogResult.OK ? dialog.TrimmedImage : image;
            }
        }

        /// <summary>
        /// Lets the user select an area of the screen, which becomes the capture bounds
        /// </summary>
        /// <returns><c>true</c> when an area was selected; <c>false</c> when cancelled</returns>
        internal static bool CallOverlayForm()
        {
            using (var overlay = new CaptureFormOverlay())
            {
                return overlay.ShowDialog() == DialogResult.OK;
            }
        }

        /// <summary>
        /// Lets the user point at a window or an object to capture
        /// </summary>
        /// <returns><c>true</c> when something was chosen; <c>false</c> when cancelled</returns>
        internal static bool CallObjectCapture(bool delay, bool window)
        {
            using (var objectCapture = new CaptureFormObjectHelper(delay, window))
            {
                return objectCapture.ShowDialog() == DialogResult.OK;
            }
        }

        /// <summary>
        /// Asks for the JPEG quality of the next save
        /// </summary>
        internal static void CallJpegQualityDialog()
        {
            using (var dialog = new DialogJpegQuality())
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    SaveHelper.Quality = dialog.Quality;
                }
            }
        }
    }
}
