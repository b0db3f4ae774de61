/*
 * Exposes each keyboard shortcut setting as a Keys property, with a Category and a Description for
 * a property grid. Editing a grid row writes straight into Settings.Default, with no copy kept in
 * between. The getters always return the current setting, and a change only lasts beyond the
 * session once Settings.Save runs. No property compares its value with the others, so two actions
 * can end up holding the same key.
 */
namespace SnipSnip.Managers
{
    using System.ComponentModel;
    using System.Windows.Forms;
    using SnipSnip.Properties;

    /// <summary>
    /// The keyboard shortcuts as the options dialog's grid shows them: one property for each
    /// Shortcut setting, named as the setting less "Shortcut", read from and written to the
    /// settings.
    /// </summary>
    internal class ShortcutManager
    {
        /// <summary>
        /// Category puts the row in the grid's Capture group, and Description is the help text
        /// shown for it. Every property below follows this same get and set pattern over its own
        /// setting.
        /// </summary>
        [Category("Capture"), Description("The key for capture all.")]
        public Keys CaptureAll
        {
            // A Keys value packs the modifiers and the key together, so F2 here and Shift+F2 for
            // DelayedCaptureAll are different shortcuts.
            get { return Settings.Default.ShortcutCaptureAll; }
            // Only changes the setting in memory. It reaches user.config when Settings.Save is
            // called.
            set { Settings.Default.ShortcutCaptureAll = value; }
        }

        [Category("Capture"), Description("The key for capture area.")]
        public Keys CaptureArea
        {
            get { return Settings.Default.ShortcutCaptureArea; }
            set { Settings.Default.ShortcutCaptureArea = value; }
        }

        [Category("Capture"), Description("The key for capture window.")]
        public Keys CaptureWindow
        {
            get { return Settings.Default.ShortcutCaptureWindow; }
            set { Settings.Default.ShortcutCaptureWindow = value; }
        }

        [Category("Capture"), Description("The key for capture object.")]
        public Keys CaptureObject
        {
            get { return Settings.Default.ShortcutCaptureObject; }
            set { Settings.Default.ShortcutCaptureObject = value; }
        }

        /// <summary>
        /// The four delayed captures default to Shift plus the key of the matching plain capture:
        /// F2, F3, F4 and F6.
        /// </summary>
        [Category("Capture"), Description("The key for delayed capture all.")]
        public Keys DelayedCaptureAll
        {
            get { return Settings.Default.ShortcutDelayedCaptureAll; }
            set { Settings.Default.ShortcutDelayedCaptureAll = value; }
        }

        [Category("Capture"), Description("The key for delayed capture area.")]
        public Keys DelayedCaptureArea
        {
            get { return Settings.Default.ShortcutDelayedCaptureArea; }
            set { Settings.Default.ShortcutDelayedCaptureArea = value; }
        }

        [Category("Capture"), Description("The key for delayed capture window.")]
        public Keys DelayedCaptureWindow
        {
            get { return Settings.Default.ShortcutDelayedCaptureWindow; }
            set { Settings.Default.ShortcutDelayedCaptureWindow = value; }
        }

        [Category("Capture"), Description("The key for delayed capture object.")]
        public Keys DelayedCaptureObject
        {
            get { return Settings.Default.ShortcutDelayedCaptureObject; }
            set { Settings.Default.ShortcutDelayedCaptureObject = value; }
        }

        /// <summary>
        /// With QuickCapture on F5, the default capture keys fill F2 to F6 without a gap.
        /// </summary>
        [Category("Capture"), Description("The key for quick capture.")]
        public Keys QuickCapture
        {
            get { return Settings.Default.ShortcutQuickCapture; }
            set { Settings.Default.ShortcutQuickCapture = value; }
        }

        /// <summary>
        /// Defaults to Ctrl+Space, the only Capture default that uses Ctrl.
        /// </summary>
        [Category("Capture"), Description("The key for capture window or object.")]
        public Keys CaptureWindowOrObject
        {
            get { return Settings.Default.ShortcutCaptureWindowOrObject; }
            set { Settings.Default.ShortcutCaptureWindowOrObject = value; }
        }

        /// <summary>
        /// Defaults to Escape, the same key that CaptureFormOverlay checks directly in OnKeyDown.
        /// Changing this setting does not change the key that form reacts to.
        /// </summary>
        [Category("Capture"), Description("The key for cancel window capture.")]
        public Keys CancelWindowCapture
        {
            get { return Settings.Default.ShortcutCancelWindowCapture; }
            set { Settings.Default.ShortcutCancelWindowCapture = value; }
        }

        /// <summary>
        /// Copy defaults to Ctrl+C and Crop to Ctrl+Shift+C. The two values differ only by the
        /// Shift flag.
        /// </summary>
        [Category("Edit"), Description("The key for copy.")]
        public Keys Copy
        {
            get { return Settings.Default.ShortcutCopy; }
            set { Settings.Default.ShortcutCopy = value; }
        }

        [Category("Edit"), Description("The key for paste.")]
        public Keys Paste
        {
            get { return Settings.Default.ShortcutPaste; }
            set { Settings.Default.ShortcutPaste = value; }
        }

        /// <summary>
        /// The setter accepts any Keys value, Keys.None included, and nothing here rejects it.
        /// </summary>
        [Category("Edit"), Description("The key for undo.")]
        public Keys Undo
        {
            get { return Settings.Default.ShortcutUndo; }
            set { Settings.Default.ShortcutUndo = value; }
        }

        [Category("Edit"), Description("The key for redo.")]
        public Keys Redo
        {
            get { return Settings.Default.ShortcutRedo; }
            set { Settings.Default.ShortcutRedo = value; }
        }

        /// <summary>
        /// Save defaults to Ctrl+S and SaveAs to Ctrl+Shift+S, which again differ only by Shift.
        /// </summary>
        [Category("File"), Description("The key for save.")]
        public Keys Save
        {
            get { return Settings.Default.ShortcutSave; }
            set { Settings.Default.ShortcutSave = value; }
        }

        [Category("File"), Description("The key for save as.")]
        public Keys SaveAs
        {
            get { return Settings.Default.ShortcutSaveAs; }
            set { Settings.Default.ShortcutSaveAs = value; }
        }

        /// <summary>
        /// Help appears in the File group of the grid, with F1 as its default.
        /// </summary>
        [Category("File"), Description("The key for help.")]
        public Keys Help
        {
            get { return Settings.Default.ShortcutHelp; }
            set { Settings.Default.ShortcutHelp = value; }
        }

        /// <summary>
        /// Every Tools default is Ctrl plus a letter, with Shift added for Crop, Resize and Trim.
        /// So Ctrl+R for Rectangle and Ctrl+Shift+R for Resize are different values.
        /// </summary>
        [Category("Tools"), Description("The key for pen.")]
        public Keys Pen
        {
            get { return Settings.Default.ShortcutPen; }
            set { Settings.Default.ShortcutPen = value; }
        }

        [Category("Tools"), Description("The key for rectangle.")]
        public Keys Rectangle
        {
            get { return Settings.Default.ShortcutRectangle; }
            set { Settings.Default.ShortcutRectangle = value; }
        }

        [Category("Tools"), Description("The key for ellipse.")]
        public Keys Ellipse
        {
            get { return Settings.Default.ShortcutEllipse; }
            set { Settings.Default.ShortcutEllipse = value; }
        }

        /// <summary>
        /// The property named Text holds the text tool's key, Ctrl+T by default, and is shown in
        /// the grid as a row named Text.
        /// </summary>
        [Category("Tools"), Description("The key for text.")]
        public Keys Text
        {
            get { return Settings.Default.ShortcutText; }
            set { Settings.Default.ShortcutText = value; }
        }

        [Category("Tools"), Description("The key for crop.")]
        public Keys Crop
        {
            get { return Settings.Default.ShortcutCrop; }
            set { Settings.Default.ShortcutCrop = value; }
        }

        [Category("Tools"), Description("The key for resize.")]
        public Keys Resize
        {
            get { return Settings.Default.ShortcutResize; }
            set { Settings.Default.ShortcutResize = value; }
        }

        [Category("Tools"), Description("The key for trim.")]
        public Keys Trim
        {
            get { return Settings.Default.ShortcutTrim; }
            set { Settings.Default.ShortcutTrim = value; }
        }
    }
}
