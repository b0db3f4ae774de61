/*
 * Saves the captured image to disk and keeps the current file's folder, name, format and saved
 * flag in static fields that every call shares. CheckIfSaved chooses between an in-place save, a
 * quiet save under a generated name, and the Save As dialog. SavePanelImageAs fills the fields
 * from the dialog, and both paths end in SavePanelImage, which writes the file. Names come from a
 * date pattern through ConvertFilePattern, and IncrementFileName turns an [i] placeholder into the
 * first unused number. After each successful save the folder and format are remembered, so the
 * next new image starts from them.
 */
using System;
using System.Globalization;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using SnipSnip.Forms;
using SnipSnip.Properties;

namespace SnipSnip.Helpers
{
    internal static class SaveHelper
    {
        private static string currentFilePath = string.Empty;
        private static string currentFileName = string.Empty;
        /// <summary>
        /// Set true only after a successful write and false when a write fails; other code can also
        /// change it through ImageIsSaved.
        /// </summary>
        private static bool imageIsSaved	  = false;
        private static ImageFormat currentFileFormat;
        /// <summary>
        /// Null until the first successful save, so until then the ?? fallbacks use the settings
        /// defaults.
        /// </summary>
        private static string previousFilePath;
        private static ImageFormat previousFileFormat;
        private static SaveFileDialog saveFileDialog;
		/// <summary>
		/// Reloaded from settings at the start of each save, before the optional JPEG quality
		/// prompt.
		/// </summary>
		private static long quality;

        internal static bool ImageIsSaved
        {
            get { return imageIsSaved; }
            set { imageIsSaved = value; }
        }

	    internal static string FullSavedImagePath
	    {
			get 
			{
			    string fileName = "Untitled";
			
				// With a name set, the result is folder, separator, name, dot and the format's
				// text, for example Png for ImageFormat.Png.
				if (!string.IsNullOrEmpty(currentFileName))
                    fileName = currentFilePath + Const.TEXT_BACKSLASH + currentFileName + Const.TEXT_DOT + currentFileFormat;
				
				return fileName;
			}
	    }

		internal static long Quality 
		{
			  get { return quality; }
			  set { quality = value; }
		}

		// Checks if image is saved
		internal static void CheckIfSaved(MainWindow form)
        {
            // A saved flag without a file name matches none of the first three branches and falls
            // through to the Save As dialog.
            if (imageIsSaved && !string.IsNullOrEmpty(currentFileName))
            {
                // Do nothing
            }
            else if (!imageIsSaved && !string.IsNullOrEmpty(currentFileName))
            {
                SavePanelImage(form);
            }
            else if (!imageIsSaved && string.IsNullOrEmpty(currentFileName) && !Settings.Default.PromptForFileName)
            {
                // For a fresh image with prompting turned off, the name comes from the pattern,
                // and the folder and format come from the last save or the defaults.
                currentFileName   = ConvertFilePattern(Settings.Default.DefaultFilePattern);
                currentFilePath   = previousFilePath   ?? Settings.Default.DefaultSaveLocation;

                currentFileFormat = previousFileFormat ?? Settings.Default.DefaultSaveFormat;

                SavePanelImage(form);
            }
            else
            {
                SavePanelImageAs(form);
            }
        }

        // Opens a dialog and saves image
        internal static void SavePanelImageAs(MainWindow form)
        {
            // Records that defaults were filled in here, so a cancelled dialog can clear them
            // again.
            bool emptyProperty = false;

            if (string.IsNullOrEmpty(currentFileName))
            {
                currentFileName   = ConvertFilePattern(Settings.Default.DefaultFilePattern);
                currentFilePath   = previousFilePath   ?? Settings.Default.DefaultSaveLocation;

                currentFileFormat = previousFileFormat ?? Settings.Default.DefaultSaveFormat;

                emptyProperty = true;
            }

            // Slot 0 is empty because FilterIndex counts from 1; the other slots must follow the
            // order of the five FORMAT constants in the filter.
            ImageFormat[] imageFormats =
            {
                null,
                ImageFormat.Bmp,
                ImageFormat.Gif,
                ImageFormat.Jpeg,
                ImageFormat.Png,
                ImageFormat.Tiff
            };

            // Stays 0 when the current format is not in the list.
            int index = 0;
            for (int i = 1; i < imageFormats.Length; i++)
            {
                if (imageFormats[i] == currentFileFormat)
                    index = i;
            }

            if (form.ActiveCapture.Image != null)
            {
                // Expands an [i] placeholder before the dialog opens, so the suggested name does
                // not match a file already in the folder.
                currentFileName = IncrementFileName(currentFileName, currentFilePath, currentFileFormat);

                saveFileDialog				 = new SaveFileDialog();
                saveFileDialog.Filter		 = Const.FORMAT_1 + Const.FORMAT_SEPARATOR + Const.FORMAT_2 + Const.FORMAT_SEPARATOR + Const.FORMAT_3 + Const.FORMAT_SEPARATOR + Const.FORMAT_4 + Const.FORMAT_SEPARATOR + Const.FORMAT_5;
                saveFileDialog.FilterIndex	 = index;
                saveFileDialog.InitialDirectory = currentFilePath;
                saveFileDialog.FileName		 = currentFileName;
                saveFileDialog.Title			 = Const.DIALOG_SAVE_CAPTION;

                DialogResult result = saveFileDialog.ShowDialog();

                if (result == DialogResult.OK)
                {
                    // The filter chosen in the dialog, not the extension the user typed, decides
                    // the format.
                    currentFileFormat = imageFormats[saveFileDialog.FilterIndex];
                    currentFilePath   = saveFileDialog.FileName.Substring(0, saveFileDialog.FileName.LastIndexOf(Const.TEXT_BACKSLASH, StringComparison.Ordinal));

                    // Length is necessary to retrieve filename which might contain backslashes
                    currentFileName   = saveFileDialog.FileName.Substring(currentFilePath.Length, saveFileDialog.FileName.Length - currentFilePath.Length);
                    currentFileName   = currentFileName.Replace(Const.TEXT_BACKSLASH, string.Empty);

                    // Example: for a chosen file made of dir, a separator and shot.png, the path
                    // becomes dir. The remainder loses its leading separator, and this step cuts
                    // it at the last dot to give shot.
                    currentFileName   = currentFileName.Substring(0, currentFileName.LastIndexOf(Const.TEXT_DOT));

                    SavePanelImage(form);
                }
                else if(emptyProperty)
                {
                    // If the user cancels after defaults were set here, they are cleared again, so
                    // the image still counts as having no file name.
                    EmptyCurrentFileProperties();
                }
            }
            else
            {
                MessageBox.Show(form, Const.DIALOG_ERROR_NOIMAGE_TEXT, AssemblyHelper.AssemblyTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Returns whether image has been saved before closing the application
        internal static bool CheckIfSavedBeforeQuit(MainWindow form)
        {
            DialogResult result;
            // Returns true when quitting may go on: the user chose No, no prompt was needed, or
            // Yes led to a successful save. Cancel, or a save that failed or was cancelled,
            // returns false.
            bool	    save = false;

            if (!imageIsSaved && form.ActiveCapture.Image != null && Settings.Default.PromptToSave)
            {
                // Button3 makes Cancel the default answer.
                result = MessageBox.Show(form, Const.DIALOG_PROMPTSAVE_TEXT, AssemblyHelper.AssemblyTitle, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button3);
            }
            else
            {
                result = DialogResult.No;
            }

            if (result == DialogResult.Yes)
            {
                // Yes runs the normal save choice, which may open the dialog; imageIsSaved
                // afterwards shows whether the save worked.
                CheckIfSaved(form);

                if (imageIsSaved)
                    save = true;
            }
            else if (result == DialogResult.No)
            {
                save = true;
            }

            return save;
        }

        internal static void EmptyCurrentFileProperties()
        {
            // Only the current fields are cleared; the previous folder and format remain for the
            // next new image.
            currentFilePath = null;
            currentFileName = null;
            currentFileFormat = null;
        }

        private static void SavePanelImage(MainWindow form)
        {
            try
            {
                try
                {
                    // A name that was already expanded has no [i] left and passes through
                    // unchanged.
                    currentFileName = IncrementFileName(currentFileName, currentFilePath, currentFileFormat);

                    quality = Settings.Default.JpegQuality;

                    // The quality prompt appears only for JPEG and only when the setting asks for
                    // it, and it runs after quality has been reset from settings.
                    if (Settings.Default.PromptForJpegQuality && currentFileFormat == ImageFormat.Jpeg)
					    FormHelper.CallJpegQualityDialog();
	  
	                if (currentFileFormat == ImageFormat.Jpeg)
	                {
				       // JPEG is written with the codec found by GetEncoderInfo and a single
				       // Quality parameter.
				       System.Drawing.Imaging.Encoder myEncoder = System.Drawing.Imaging.Encoder.Quality;

		               EncoderParameters myEncoderParameters	   = new EncoderParameters(1);
		               EncoderParameter  myEncoderParameter	   = new EncoderParameter(myEncoder, quality);

		               myEncoderParameters.Param[0] = myEncoderParameter;

		               form.ActiveCapture.Image.Save(currentFilePath + Const.TEXT_BACKSLASH + currentFileName + Const.TEXT_DOT + currentFileFormat, GetEncoderInfo(currentFileFormat), myEncoderParameters);

		               myEncoderParameter.Dispose();
		               myEncoderParameters.Dispose();
	                }
	                else
	                {
                        // Other formats use the encoder chosen by the format alone.
                        form.ActiveCapture.Image.Save(currentFilePath + Const.TEXT_BACKSLASH + currentFileName + Const.TEXT_DOT + currentFileFormat, currentFileFormat);
	                }
                }
                catch (ArgumentException formatException)
                {
                    // Format Exception: nothing was written, so it is shown as a save error too.
                    throw new ArgumentException(Const.DIALOG_SAVEERROR_TEXT, formatException);
                }
                catch (Exception ex)
                {
                    // Any other failure is also turned into an ArgumentException with the save
                    // error text, carrying the caught exception's InnerException.
                    throw new ArgumentException(Const.DIALOG_SAVEERROR_TEXT, ex.InnerException);
                }

                // Reached only when the inner try ends without a rethrow, so the image is then
                // marked saved only once it was written.
                previousFilePath   = currentFilePath;
                previousFileFormat = currentFileFormat;

                // A successful save disables the Save command and refreshes the window title.
                imageIsSaved = true;
                form.SaveEnabled = false;
                form.Text    = MainWindow.GetTitleBarText();
            }
            catch (ArgumentException ex)
            {
                // A failed write leaves the image unsaved, keeps the previous folder and format,
                // and shows the wrapped message.
                imageIsSaved = false;
                MessageBox.Show(form, ex.Message, AssemblyHelper.AssemblyTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Replaces the [i] placeholder with the first number whose file does not exist. Example:
        /// shot[i] gives index 4 and an empty suffix, then tries shot1, then shot2 if shot1 with
        /// that format's extension exists, and so on.
        /// </summary>
        private static string IncrementFileName(string fileName, string filePath, ImageFormat fileFormat)
        {
            if (fileName.Contains("[i]"))
            {
                int index = fileName.IndexOf("[i]", StringComparison.Ordinal);
                // Text after the first placeholder, kept so the name can be rebuilt for each new
                // number.
                string suffix = fileName.Substring(index + 3);

                int number = 1;
                fileName = fileName.Replace("[i]", number.ToString(CultureInfo.InvariantCulture));

                while (File.Exists(filePath + Const.TEXT_BACKSLASH + fileName + Const.TEXT_DOT + fileFormat))
                {
                    number++;
                    fileName = fileName.Substring(0, index) + number + suffix;
                }
            }

            return fileName;
        } 

        /// <summary>
        /// Finds the installed encoder whose FormatID equals the format's Guid, and returns null
        /// when none matches.
        /// </summary>
        private static ImageCodecInfo GetEncoderInfo(ImageFormat imageFormat)
        {

            ImageCodecInfo[] encoders = ImageCodecInfo.GetImageEncoders();

            for (int j = 0; j < encoders.Length; j++)
                if (encoders[j].FormatID == imageFormat.Guid)
                    return encoders[j];

            return null;
        }
        
        /// <summary>
        /// Expands bracketed date and time tokens from a single reading of DateTime.Now, so every
        /// token shows the same instant; any other text is left as it is.
        /// </summary>
        private static string ConvertFilePattern(string pattern)
        {
            DateTime date = DateTime.Now;

            // The % prefix makes a single letter a custom format rather than a standard one. The
            // brackets keep tokens apart, so [y] never matches inside [yy].
            pattern = pattern.Replace("[y]", date.ToString("%y", CultureInfo.InvariantCulture));
            pattern = pattern.Replace("[yy]", date.ToString("yy", CultureInfo.InvariantCulture));
            pattern = pattern.Replace("[yyyy]", date.ToString("yyyy", CultureInfo.InvariantCulture));

            pattern = pattern.Replace("[M]", date.ToString("%M", CultureInfo.InvariantCulture));
            pattern = pattern.Replace("[MM]", date.ToString("MM", CultureInfo.InvariantCulture));
            // Invariant culture gives month and day names in English whatever the system language.
            pattern = pattern.Replace("[MMM]", date.ToString("MMM", CultureInfo.InvariantCulture));
            pattern = pattern.Replace("[MMMM]", date.ToString("MMMM", CultureInfo.InvariantCulture));

            pattern = pattern.Replace("[d]", date.ToString("%d", CultureInfo.InvariantCulture));
            pattern = pattern.Replace("[dd]", date.ToString("dd", CultureInfo.InvariantCulture));
            pattern = pattern.Replace("[ddd]", date.ToString("ddd", CultureInfo.InvariantCulture));
            pattern = pattern.Replace("[dddd]", date.ToString("dddd", CultureInfo.InvariantCulture));

            // [h] and [hh] use the 12-hour clock, while [H] and [HH] use the 24-hour clock; at
            // 14:05, for example, [h] gives 2 and [HH] gives 14.
            pattern = pattern.Replace("[h]", date.ToString("%h", CultureInfo.InvariantCulture));
            pattern = pattern.Replace("[hh]", date.ToString("hh", CultureInfo.InvariantCulture));

            pattern = pattern.Replace("[H]", date.ToString("%H", CultureInfo.InvariantCulture));
            pattern = pattern.Replace("[HH]", date.ToString("HH", CultureInfo.InvariantCulture));

            // Lowercase m means minutes here, unlike M for months; at 14:05, for example, [m]
            // gives 5 and [mm] gives 05.
            pattern = pattern.Replace("[m]", date.ToString("%m", CultureInfo.InvariantCulture));
            pattern = pattern.Replace("[mm]", date.ToString("mm", CultureInfo.InvariantCulture));
            pattern = pattern.Replace("[s]", date.ToString("%s", CultureInfo.InvariantCulture));
            pattern = pattern.Replace("[ss]", date.ToString("ss", CultureInfo.InvariantCulture));

            // [t] gives the first letter of the AM/PM designator and [tt] gives the whole
            // designator.
            pattern = pattern.Replace("[t]", date.ToString("%t", CultureInfo.InvariantCulture));
            pattern = pattern.Replace("[tt]", date.ToString("tt", CultureInfo.InvariantCulture));

            return pattern;
        }

    }
}
