/*
 * Collects the fixed strings the program shows or builds with: status bar formats, dialog
 * messages, save-dialog filters, highlight prompts, option errors and update texts.
 */
namespace SnipSnip.Properties
{
    /// <summary>
    /// The program's texts. Format strings take exactly the arguments their callers pass.
    /// </summary>
    internal static class Const
    {
        /// <summary>
        /// Both status bar formats take two numbers. With 1920 and 1080, the first reads "1920 x
        /// 1080" and the second "1920, 1080".
        /// </summary>
        internal const string STATUSBAR_RESOLUTION_BY = "{0} x {1}";
        internal const string STATUSBAR_CURSOR_POSITION = "{0}, {1}";
        internal const string STATUSBAR_NOTOOL_TEXT = "No tool selected";

        internal const string DIALOG_ERROR_NOIMAGE_TEXT = "There is no image to work on. Capture or paste an image first.";
        /// <summary>
        /// {0}{1} sit back to back between the two sentences, so whatever is passed there is the
        /// only break between them. OPTIONS_RESETDEFAULTS_WARNING_TEXT_LINE is built the same way.
        /// </summary>
        internal const string DIALOG_ERROR_NOWINDOW_TEXT = "No window could be captured.{0}{1}Point at a window that is on the screen and try again.";
        internal const string DIALOG_ERROR_UPDATE_CHECK = "The check for updates failed: ";
        internal const string DIALOG_NOTICE_INVALIDCOLOR_TEXT = "This colour is the transparency key and cannot be used. Please choose another colour.";
        internal const string DIALOG_PROMPTSAVE_TEXT = "The capture has not been saved. Do you want to save it?";
        internal const string DIALOG_SAVEERROR_TEXT = "The image could not be saved.";
        internal const string DIALOG_SAVE_CAPTION = "Save capture as";

        // The filters are in the order of SaveHelper's imageFormats.
        internal const string FORMAT_1 = "Bitmap (*.bmp)|*.bmp";
        internal const string FORMAT_2 = "GIF (*.gif)|*.gif";
        internal const string FORMAT_3 = "JPEG (*.jpg)|*.jpg";
        internal const string FORMAT_4 = "PNG (*.png)|*.png";
        internal const string FORMAT_5 = "TIFF (*.tif)|*.tif";
        /// <summary>
        /// The same character that splits each FORMAT_ entry into its description half and its
        /// pattern half.
        /// </summary>
        internal const string FORMAT_SEPARATOR = "|";

        /// <summary>
        /// Each modifier text ends in " + ", so several can be joined in front of a key name.
        /// </summary>
        internal const string HIGHLIGHT_MODKEY_CTRL = "Ctrl + ";
        internal const string HIGHLIGHT_MODKEY_ALT = "Alt + ";
        internal const string HIGHLIGHT_MODKEY_SHIFT = "Shift + ";
        /// <summary>
        /// With {0} = "Ctrl + " and {1} = "Space", it reads "Press Ctrl + Space to capture...".
        /// </summary>
        internal const string HIGHLIGHT_WINDOW_TEXT = "Press {0}{1} to capture...";
        internal const string HIGHLIGHT_WINDOW_TEXT_DELAY = "Point at what to capture before the delay runs out...";

        internal const string OPTIONS_DIRECTORYNOTEXIST_ERROR_TEXT = "The default save location does not exist: ";
        /// <summary>
        /// In the literal, the escaped quote and backslash each display as one character, giving
        /// nine forbidden characters in all.
        /// </summary>
        internal const string OPTIONS_FILEPATTERN_ERROR_TEXT = "The name pattern may not contain any of these characters: < > : \" / \\ | ? *";
        internal const string OPTIONS_RESETDEFAULTS_WARNING_TEXT_LINE = "Every option will be set back to its default.{0}{1}Do you want to continue?";

        internal const string UPDATE_CHECK_URL = "http://www.softwaresite.example/version.txt";
        internal const string UPDATE_CHECK_MESSAGE = "Version {0} is available. Do you want to open its download page?";
        internal const string UPGRADE_NO_NEW_VERSION = "You have the latest version.";

        // The setting whose earlier value tells that settings of an earlier version exist.
        internal const string UPGRADE_SETTINGCHECK = "FirstRun";

        // The folder separator of the system the program runs on: a backslash on Windows.
        internal static readonly string TEXT_BACKSLASH = System.IO.Path.DirectorySeparatorChar.ToString();
        internal const string TEXT_DOT = ".";
    }
}
