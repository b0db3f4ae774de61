/*
 * Declares the user settings as typed properties over ApplicationSettingsBase's store, which is
 * keyed by name, and shares one instance through Default. Each getter casts what the indexer
 * returns under the property's own name, so the key string and the property name must stay
 * identical and the cast must match the declared type. Save, Reset and GetPreviousVersion replace
 * the base behaviour for Mono, as their comments explain. Reset ends by calling this Save, which
 * touches every value before the base writes them.
 */
namespace SnipSnip.Properties
{
    using System.Configuration;

    /// <summary>
    /// The user's settings. Every property is user scoped, so each user keeps their own values in
    /// user.config; the defaults are the DefaultSettingValue strings, read through each type's
    /// converter.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized marks the one shared instance for locked access and returns it typed as
        /// SettingsBase, hence the cast. The instance is built once, when the class is initialized.
        /// </summary>
        private static readonly Settings DefaultInstance = (Settings)Synchronized(new Settings());

        /// <summary>
        /// Every caller in these files goes through this property, so they all read and write the
        /// same values.
        /// </summary>
        public static Settings Default
        {
            get { return DefaultInstance; }
        }

        /// <summary>
        /// Saves the settings. Mono writes a value that was never set as empty, so every value is
        /// set first.
        /// </summary>
        public override void Save()
        {
            // Reading each setting through the indexer and writing the same value back marks it as
            // set, so base.Save writes it out. With no properties, the loop does nothing and only
            // the base save runs.
            foreach (SettingsProperty property in this.Properties)
            {
                this[property.Name] = this[property.Name];
            }

            // Has to come after the loop, or the save would run before every value had been set.
            base.Save();
        }

        /// <summary>
        /// Sets every setting back to its default and saves them. Mono's own Reset saves the
        /// values it was to drop, so each default is set here.
        /// </summary>
        public new void Reset()
        {
            // Covers every declared setting, so a new property is reset as long as it carries a
            // DefaultSettingValue. Because this method hides Reset rather than overriding it, a
            // call made through an ApplicationSettingsBase reference runs the base Reset instead.
            foreach (SettingsProperty property in this.Properties)
            {
                // Each default string is parsed by its type's converter in the invariant culture,
                // so commas separate the parts whatever the user's locale. "0, 0, 0, 0" becomes an
                // empty Rectangle, "Ctrl+Space" becomes Keys.Control | Keys.Space, and "Png"
                // becomes ImageFormat.Png. The cast needs DefaultValue to be a string, which the
                // DefaultSettingValue attributes supply.
                this[property.Name] = System.ComponentModel.TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString((string)property.DefaultValue);
            }

            // Calls this class's Save rather than the base one, so the defaults just set are all
            // marked and written.
            this.Save();
        }

        /// <summary>
        /// Gets the value the setting had in the earlier version, or null when there is none. Mono
        /// keeps no earlier versions and throws NotImplementedException, which means none.
        /// </summary>
        public new object GetPreviousVersion(string propertyName)
        {
            // Like Reset, this hides the base member, so only calls through a Settings reference
            // get the null fallback. Exceptions other than NotImplementedException still reach the
            // caller.
            try
            {
                // The earlier value comes back boxed as object, and callers must cast it to the
                // property's type.
                return base.GetPreviousVersion(propertyName);
            }
            catch (System.NotImplementedException)
            {
                return null;
            }
        }

        /// <summary>
        /// AntiFlickerDelay defaults to 250 and AntiFlickerDelayMax to 5000. They are separate
        /// settings, and nothing here keeps the first at or below the second.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("250")]
        public decimal AntiFlickerDelay
        {
            // The value is stored boxed as a decimal, so only a cast to decimal succeeds. Unboxing
            // it as int would throw.
            get { return (decimal)this["AntiFlickerDelay"]; }
            set { this["AntiFlickerDelay"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("5000")]
        public decimal AntiFlickerDelayMax
        {
            get { return (decimal)this["AntiFlickerDelayMax"]; }
            set { this["AntiFlickerDelayMax"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool AutomaticUpdate
        {
            get { return (bool)this["AutomaticUpdate"]; }
            set { this["AutomaticUpdate"] = value; }
        }

        /// <summary>
        /// ControlDark is a named system colour, so the converter yields the system colour rather
        /// than fixed red, green and blue values.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("ControlDark")]
        public System.Drawing.Color BackGroundColor
        {
            get { return (System.Drawing.Color)this["BackGroundColor"]; }
            set { this["BackGroundColor"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool CaptureLayeredWindows
        {
            get { return (bool)this["CaptureLayeredWindows"]; }
            set { this["CaptureLayeredWindows"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool CaptureMouseCursor
        {
            get { return (bool)this["CaptureMouseCursor"]; }
            set { this["CaptureMouseCursor"] = value; }
        }

        /// <summary>
        /// CaptureTimeDelay (3) and CaptureTimeDelayMax (60) are the same kind of value-and-limit
        /// pair, again with no check between them.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("3")]
        public decimal CaptureTimeDelay
        {
            get { return (decimal)this["CaptureTimeDelay"]; }
            set { this["CaptureTimeDelay"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("60")]
        public decimal CaptureTimeDelayMax
        {
            get { return (decimal)this["CaptureTimeDelayMax"]; }
            set { this["CaptureTimeDelayMax"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool CleanBackground
        {
            get { return (bool)this["CleanBackground"]; }
            set { this["CleanBackground"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Red")]
        public System.Drawing.Color CustomColor
        {
            get { return (System.Drawing.Color)this["CustomColor"]; }
            set { this["CustomColor"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("3")]
        public decimal CustomToolSize
        {
            get { return (decimal)this["CustomToolSize"]; }
            set { this["CustomToolSize"] = value; }
        }

        /// <summary>
        /// The default contains none of the characters listed in
        /// Const.OPTIONS_FILEPATTERN_ERROR_TEXT. Brackets, hyphens and spaces are all allowed.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("Capture [yyyy]-[MM]-[dd] [i]")]
        public string DefaultFilePattern
        {
            get { return (string)this["DefaultFilePattern"]; }
            set { this["DefaultFilePattern"] = value; }
        }

        /// <summary>
        /// Stored as an ImageFormat object. The string "Png" is turned into ImageFormat.Png by its
        /// converter, both when the default is first read and in Reset.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("Png")]
        public System.Drawing.Imaging.ImageFormat DefaultSaveFormat
        {
            get { return (System.Drawing.Imaging.ImageFormat)this["DefaultSaveFormat"]; }
            set { this["DefaultSaveFormat"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string DefaultSaveLocation
        {
            get { return (string)this["DefaultSaveLocation"]; }
            set { this["DefaultSaveLocation"] = value; }
        }

        /// <summary>
        /// Const.UPGRADE_SETTINGCHECK holds this property's name as a string, so renaming the
        /// property means changing that string too.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool FirstRun
        {
            get { return (bool)this["FirstRun"]; }
            set { this["FirstRun"] = value; }
        }

        /// <summary>
        /// CaptureFormOverlay draws this colour as the 2-pixel outline of the dragged area.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("DarkOrange")]
        public System.Drawing.Color HighlightColor
        {
            get { return (System.Drawing.Color)this["HighlightColor"]; }
            set { this["HighlightColor"] = value; }
        }

        /// <summary>
        /// Unlike the numeric counts, this is an int. DialogJpegQuality puts it straight into a
        /// track bar limited to 1 to 100, and the default of 90 lies within that range.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("90")]
        public int JpegQuality
        {
            get { return (int)this["JpegQuality"]; }
            set { this["JpegQuality"] = value; }
        }

        /// <summary>
        /// The invariant-culture converter reads "0, 0, 0, 0" as X, Y, Width and Height, so the
        /// default is a Rectangle with no size.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0, 0, 0, 0")]
        public System.Drawing.Rectangle LocationAndSize
        {
            get { return (System.Drawing.Rectangle)this["LocationAndSize"]; }
            set { this["LocationAndSize"] = value; }
        }

        /// <summary>
        /// CaptureFormOverlay uses this colour as its background, shown at 50% opacity over the
        /// desktop.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("SteelBlue")]
        public System.Drawing.Color OverlayColor
        {
            get { return (System.Drawing.Color)this["OverlayColor"]; }
            set { this["OverlayColor"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool PasteAsNewCapture
        {
            get { return (bool)this["PasteAsNewCapture"]; }
            set { this["PasteAsNewCapture"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool PromptForFileName
        {
            get { return (bool)this["PromptForFileName"]; }
            set { this["PromptForFileName"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool PromptForJpegQuality
        {
            get { return (bool)this["PromptForJpegQuality"]; }
            set { this["PromptForJpegQuality"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool PromptToSave
        {
            get { return (bool)this["PromptToSave"]; }
            set { this["PromptToSave"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool QuickSnipDelay
        {
            get { return (bool)this["QuickSnipDelay"]; }
            set { this["QuickSnipDelay"] = value; }
        }

        /// <summary>
        /// Held as a plain string, so any text is accepted. Its default matches the name of
        /// ShortcutManager's CaptureAll property.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("CaptureAll")]
        public string QuickSnipMode
        {
            get { return (string)this["QuickSnipMode"]; }
            set { this["QuickSnipMode"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Black")]
        public System.Drawing.Color TextColor
        {
            get { return (System.Drawing.Color)this["TextColor"]; }
            set { this["TextColor"] = value; }
        }

        /// <summary>
        /// Three comma-separated numbers, which the Color converter reads as red, green and blue
        /// with full alpha.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("253, 1, 254")]
        public System.Drawing.Color TransparencyKey
        {
            get { return (System.Drawing.Color)this["TransparencyKey"]; }
            set { this["TransparencyKey"] = value; }
        }

        /// <summary>
        /// Stored as a decimal, like the other numeric counts except JpegQuality.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("10")]
        public decimal UndoHistory
        {
            get { return (decimal)this["UndoHistory"]; }
            set { this["UndoHistory"] = value; }
        }

        /// <summary>
        /// Holds a FormWindowState. The converter maps the default string "Normal" to
        /// FormWindowState.Normal.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("Normal")]
        public System.Windows.Forms.FormWindowState WindowStateMaximized
        {
            get { return (System.Windows.Forms.FormWindowState)this["WindowStateMaximized"]; }
            set { this["WindowStateMaximized"] = value; }
        }

        /// <summary>
        /// Each shortcut default is a set of Keys names joined by '+', which the Keys converter
        /// combines, so "Shift+F2" becomes Keys.Shift | Keys.F2. These properties are in
        /// alphabetical order, and ShortcutManager reads and writes them one for one.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("Escape")]
        public System.Windows.Forms.Keys ShortcutCancelWindowCapture
        {
            get { return (System.Windows.Forms.Keys)this["ShortcutCancelWindowCapture"]; }
            set { this["ShortcutCancelWindowCapture"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("F2")]
        public System.Windows.Forms.Keys ShortcutCaptureAll
        {
            get { return (System.Windows.Forms.Keys)this["ShortcutCaptureAll"]; }
            set { this["ShortcutCaptureAll"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("F3")]
        public System.Windows.Forms.Keys ShortcutCaptureArea
        {
            get { return (System.Windows.Forms.Keys)this["ShortcutCaptureArea"]; }
            set { this["ShortcutCaptureArea"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("F6")]
        public System.Windows.Forms.Keys ShortcutCaptureObject
        {
            get { return (System.Windows.Forms.Keys)this["ShortcutCaptureObject"]; }
            set { this["ShortcutCaptureObject"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("F4")]
        public System.Windows.Forms.Keys ShortcutCaptureWindow
        {
            get { return (System.Windows.Forms.Keys)this["ShortcutCaptureWindow"]; }
            set { this["ShortcutCaptureWindow"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Ctrl+Space")]
        public System.Windows.Forms.Keys ShortcutCaptureWindowOrObject
        {
            get { return (System.Windows.Forms.Keys)this["ShortcutCaptureWindowOrObject"]; }
            set { this["ShortcutCaptureWindowOrObject"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Ctrl+C")]
        public System.Windows.Forms.Keys ShortcutCopy
        {
            get { return (System.Windows.Forms.Keys)this["ShortcutCopy"]; }
            set { this["ShortcutCopy"] = value; }
        }

        /// <summary>
        /// Ctrl+Shift+C differs from ShortcutCopy's Ctrl+C only by the Shift flag, so the two stay
        /// distinct values.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("Ctrl+Shift+C")]
        public System.Windows.Forms.Keys ShortcutCrop
        {
            get { return (System.Windows.Forms.Keys)this["ShortcutCrop"]; }
            set { this["ShortcutCrop"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Shift+F2")]
        public System.Windows.Forms.Keys ShortcutDelayedCaptureAll
        {
            get { return (System.Windows.Forms.Keys)this["ShortcutDelayedCaptureAll"]; }
            set { this["ShortcutDelayedCaptureAll"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Shift+F3")]
        public System.Windows.Forms.Keys ShortcutDelayedCaptureArea
        {
            get { return (System.Windows.Forms.Keys)this["ShortcutDelayedCaptureArea"]; }
            set { this["ShortcutDelayedCaptureArea"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Shift+F6")]
        public System.Windows.Forms.Keys ShortcutDelayedCaptureObject
        {
            get { return (System.Windows.Forms.Keys)this["ShortcutDelayedCaptureObject"]; }
            set { this["ShortcutDelayedCaptureObject"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Shift+F4")]
        public System.Windows.Forms.Keys ShortcutDelayedCaptureWindow
        {
            get { return (System.Windows.Forms.Keys)this["ShortcutDelayedCaptureWindow"]; }
            set { this["ShortcutDelayedCaptureWindow"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Ctrl+E")]
        public System.Windows.Forms.Keys ShortcutEllipse
        {
            get { return (System.Windows.Forms.Keys)this["ShortcutEllipse"]; }
            set { this["ShortcutEllipse"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("F1")]
        public System.Windows.Forms.Keys ShortcutHelp
        {
            get { return (System.Windows.Forms.Keys)this["ShortcutHelp"]; }
            set { this["ShortcutHelp"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Ctrl+V")]
        public System.Windows.Forms.Keys ShortcutPaste
        {
            get { return (System.Windows.Forms.Keys)this["ShortcutPaste"]; }
            set { this["ShortcutPaste"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Ctrl+P")]
        public System.Windows.Forms.Keys ShortcutPen
        {
            get { return (System.Windows.Forms.Keys)this["ShortcutPen"]; }
            set { this["ShortcutPen"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("F5")]
        public System.Windows.Forms.Keys ShortcutQuickCapture
        {
            get { return (System.Windows.Forms.Keys)this["ShortcutQuickCapture"]; }
            set { this["ShortcutQuickCapture"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Ctrl+R")]
        public System.Windows.Forms.Keys ShortcutRectangle
        {
            get { return (System.Windows.Forms.Keys)this["ShortcutRectangle"]; }
            set { this["ShortcutRectangle"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Ctrl+Y")]
        public System.Windows.Forms.Keys ShortcutRedo
        {
            get { return (System.Windows.Forms.Keys)this["ShortcutRedo"]; }
            set { this["ShortcutRedo"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Ctrl+Shift+R")]
        public System.Windows.Forms.Keys ShortcutResize
        {
            get { return (System.Windows.Forms.Keys)this["ShortcutResize"]; }
            set { this["ShortcutResize"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Ctrl+S")]
        public System.Windows.Forms.Keys ShortcutSave
        {
            get { return (System.Windows.Forms.Keys)this["ShortcutSave"]; }
            set { this["ShortcutSave"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Ctrl+Shift+S")]
        public System.Windows.Forms.Keys ShortcutSaveAs
        {
            get { return (System.Windows.Forms.Keys)this["ShortcutSaveAs"]; }
            set { this["ShortcutSaveAs"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Ctrl+T")]
        public System.Windows.Forms.Keys ShortcutText
        {
            get { return (System.Windows.Forms.Keys)this["ShortcutText"]; }
            set { this["ShortcutText"] = value; }
        }

        /// <summary>
        /// Ctrl+Shift+T for trim and ShortcutText's Ctrl+T share the letter and differ only by
        /// Shift.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("Ctrl+Shift+T")]
        public System.Windows.Forms.Keys ShortcutTrim
        {
            get { return (System.Windows.Forms.Keys)this["ShortcutTrim"]; }
            set { this["ShortcutTrim"] = value; }
        }

        /// <summary>
        /// Ctrl+Z pairs with ShortcutRedo's Ctrl+Y. Like every shortcut here, it can be set to any
        /// Keys value, including one already used elsewhere.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("Ctrl+Z")]
        public System.Windows.Forms.Keys ShortcutUndo
        {
            get { return (System.Windows.Forms.Keys)this["ShortcutUndo"]; }
            set { this["ShortcutUndo"] = value; }
        }
    }
}
