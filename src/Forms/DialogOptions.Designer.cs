using System.Windows.Forms;
using SnipSnip.Managers;
using SnipSnip.Properties;
using System.Drawing.Imaging;
using System.Drawing;
using System;

namespace SnipSnip.Forms
{
    partial class DialogOptions
    {
        private System.ComponentModel.IContainer components = null;

        private Button BttCancel;
        private Button BttOk;
        private ColorDialog ColorDialogBackground;
        private Label LabelBackgroundColor;
        private Button BttBgColor;
        private Button BttOverlayColor;
        private Label LabelOverlayColor;
        private ColorDialog ColorDialogOverlay;
        private CheckBox CheckboxPromptToSave;
        private GroupBox GroupBoxApplication;
        private Label LabelHideWaitTime;
        private NumericUpDown NumericBoxFullScreenCaptureDelayTime;
        private NumericUpDown NumericBoxCaptureDelayTime;
        private Label LabelTimeDelayForCaptures;
        private TabControl TabsOptions;
        private TabPage TabGeneral;
        private TabPage TabShortcuts;
        private GroupBox GroupBoxDelay;
        private PropertyGrid GridShortcutKeys;
        private Button BttReset;
        private Label LabelUndoStates;
        private NumericUpDown NumericBoxUndoStates;
        private Label LabelCaptureWindowHighlightColor;
        private Button BttHighlightColor;
        private Label LabelJpegQuality;
        private TrackBar TrackbarJpegQuality;
        private Label LabelJpegQualityPercentage;
        private ColorDialog ColorDialogHighlight;
        private GroupBox GroupboxJpegSettings;
        private CheckBox CheckboxPromptForQuality;
        private GroupBox GroupboxFileSettings;
        private Button BttDefaultLocation;
        private Label LabelDefaultFormat;
        private ComboBox ComboboxDefaultFormat;
        private Label LabelNamePattern;
        private TextBox TextboxNamePattern;
        private TextBox TextboxDefaultLocation;
        private Label LabelDefaultLocation;
        private CheckBox CheckboxPromptForFileName;
        private FolderBrowserDialog DirectoryBrowserDefaultLocation;
        private TabPage TabOutput;
        private GroupBox GroupBoxColors;
        private ToolTip TooltipPattern;
        private CheckBox CheckBoxAutomaticUpdate;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            LabelOverlayColor = new Label();
            LabelBackgroundColor = new Label();
            BttCancel = new Button();
            BttOk = new Button();
            ColorDialogBackground = new ColorDialog();
            ColorDialogOverlay = new ColorDialog();
            GroupBoxApplication = new GroupBox();
            CheckBoxAutomaticUpdate = new CheckBox();
            LabelUndoStates = new Label();
            NumericBoxUndoStates = new NumericUpDown();
            LabelTimeDelayForCaptures = new Label();
            LabelHideWaitTime = new Label();
            TabsOptions = new TabControl();
            TabGeneral = new TabPage();
            GroupBoxDelay = new GroupBox();
            NumericBoxCaptureDelayTime = new NumericUpDown();
            NumericBoxFullScreenCaptureDelayTime = new NumericUpDown();
            GroupBoxColors = new GroupBox();
            BttHighlightColor = new Button();
            LabelCaptureWindowHighlightColor = new Label();
            BttOverlayColor = new Button();
            BttBgColor = new Button();
            TabOutput = new TabPage();
            GroupboxJpegSettings = new GroupBox();
            CheckboxPromptForQuality = new CheckBox();
            LabelJpegQuality = new Label();
            LabelJpegQualityPercentage = new Label();
            TrackbarJpegQuality = new TrackBar();
            GroupboxFileSettings = new GroupBox();
            CheckboxPromptForFileName = new CheckBox();
            BttDefaultLocation = new Button();
            LabelDefaultFormat = new Label();
            ComboboxDefaultFormat = new ComboBox();
            LabelNamePattern = new Label();
            TextboxNamePattern = new TextBox();
            TextboxDefaultLocation = new TextBox();
            LabelDefaultLocation = new Label();
            CheckboxPromptToSave = new CheckBox();
            TabShortcuts = new TabPage();
            GridShortcutKeys = new PropertyGrid();
            BttReset = new Button();
            ColorDialogHighlight = new ColorDialog();
            TooltipPattern = new ToolTip(components);
            DirectoryBrowserDefaultLocation = new FolderBrowserDialog();
            GroupBoxApplication.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(NumericBoxUndoStates)).BeginInit();
            TabsOptions.SuspendLayout();
            TabGeneral.SuspendLayout();
            GroupBoxDelay.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(NumericBoxCaptureDelayTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(NumericBoxFullScreenCaptureDelayTime)).BeginInit();
            GroupBoxColors.SuspendLayout();
            TabOutput.SuspendLayout();
            GroupboxJpegSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(TrackbarJpegQuality)).BeginInit();
            GroupboxFileSettings.SuspendLayout();
            TabShortcuts.SuspendLayout();
            SuspendLayout();
            //
            // LabelOverlayColor
            //
            LabelOverlayColor.AutoSize = true;
            LabelOverlayColor.Location = new System.Drawing.Point(3, 53);
            LabelOverlayColor.Name = "LabelOverlayColor";
            LabelOverlayColor.Size = new System.Drawing.Size(110, 13);
            LabelOverlayColor.TabIndex = 22;
            LabelOverlayColor.Text = "Capture &Overlay Color";
            //
            // LabelBackgroundColor
            //
            LabelBackgroundColor.AutoSize = true;
            LabelBackgroundColor.Location = new System.Drawing.Point(3, 24);
            LabelBackgroundColor.Name = "LabelBackgroundColor";
            LabelBackgroundColor.Size = new System.Drawing.Size(124, 13);
            LabelBackgroundColor.TabIndex = 20;
            LabelBackgroundColor.Text = "Image &Background Color";
            //
            // BttCancel
            //
            BttCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            BttCancel.DialogResult = DialogResult.Cancel;
            BttCancel.Location = new System.Drawing.Point(257, 356);
            BttCancel.Name = "BttCancel";
            BttCancel.Size = new System.Drawing.Size(75, 23);
            BttCancel.TabIndex = 32;
            BttCancel.Text = "Cancel";
            BttCancel.UseVisualStyleBackColor = true;
            //
            // BttOk
            //
            BttOk.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            BttOk.DialogResult = DialogResult.OK;
            BttOk.ImageAlign = ContentAlignment.BottomLeft;
            BttOk.Location = new System.Drawing.Point(176, 356);
            BttOk.Name = "BttOk";
            BttOk.Size = new System.Drawing.Size(75, 23);
            BttOk.TabIndex = 31;
            BttOk.Text = "OK";
            BttOk.UseVisualStyleBackColor = true;
            BttOk.Click += new System.EventHandler(this.BttOk_Click);
            //
            // GroupBoxApplication
            //
            GroupBoxApplication.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            GroupBoxApplication.Controls.Add(CheckBoxAutomaticUpdate);
            GroupBoxApplication.Controls.Add(LabelUndoStates);
            GroupBoxApplication.Controls.Add(NumericBoxUndoStates);
            GroupBoxApplication.Location = new System.Drawing.Point(3, 3);
            GroupBoxApplication.Name = "GroupBoxApplication";
            GroupBoxApplication.Size = new System.Drawing.Size(306, 63);
            GroupBoxApplication.TabIndex = 1;
            GroupBoxApplication.TabStop = false;
            GroupBoxApplication.Text = "Application";
            //
            // CheckBoxAutomaticUpdate
            //
            CheckBoxAutomaticUpdate.AutoSize = true;
            CheckBoxAutomaticUpdate.Checked = Settings.Default.AutomaticUpdate;
            CheckBoxAutomaticUpdate.CheckState = CheckState.Checked;
            CheckBoxAutomaticUpdate.DataBindings.Add(new Binding("Checked", Settings.Default, "AutomaticUpdate", true, DataSourceUpdateMode.OnPropertyChanged));
            CheckBoxAutomaticUpdate.Location = new System.Drawing.Point(6, 19);
            CheckBoxAutomaticUpdate.Name = "CheckBoxAutomaticUpdate";
            CheckBoxAutomaticUpdate.Size = new System.Drawing.Size(215, 17);
            CheckBoxAutomaticUpdate.TabIndex = 12;
            CheckBoxAutomaticUpdate.Text = "&Check for updates when SnipSnip starts";
            CheckBoxAutomaticUpdate.UseVisualStyleBackColor = true;
            //
            // LabelUndoStates
            //
            LabelUndoStates.AutoSize = true;
            LabelUndoStates.Location = new System.Drawing.Point(3, 39);
            LabelUndoStates.Name = "LabelUndoStates";
            LabelUndoStates.Size = new System.Drawing.Size(102, 13);
            LabelUndoStates.TabIndex = 10;
            LabelUndoStates.Text = "Size of &undo history:";
            //
            // NumericBoxUndoStates
            //
            NumericBoxUndoStates.DataBindings.Add(new Binding("Value", Settings.Default, "UndoHistory", true, DataSourceUpdateMode.OnPropertyChanged));
            NumericBoxUndoStates.Location = new System.Drawing.Point(247, 37);
            NumericBoxUndoStates.Maximum = 30;
            NumericBoxUndoStates.Minimum = 1;
            NumericBoxUndoStates.Name = "NumericBoxUndoStates";
            NumericBoxUndoStates.Size = new System.Drawing.Size(56, 20);
            NumericBoxUndoStates.TabIndex = 11;
            NumericBoxUndoStates.TextAlign = HorizontalAlignment.Right;
            NumericBoxUndoStates.Value = Settings.Default.UndoHistory;
            //
            // LabelTimeDelayForCaptures
            //
            LabelTimeDelayForCaptures.AutoSize = true;
            LabelTimeDelayForCaptures.Location = new System.Drawing.Point(3, 21);
            LabelTimeDelayForCaptures.Name = "LabelTimeDelayForCaptures";
            LabelTimeDelayForCaptures.Size = new System.Drawing.Size(142, 13);
            LabelTimeDelayForCaptures.TabIndex = 13;
            LabelTimeDelayForCaptures.Text = "&Delayed captures (seconds):";
            //
            // LabelHideWaitTime
            //
            LabelHideWaitTime.AutoSize = true;
            LabelHideWaitTime.Location = new System.Drawing.Point(3, 47);
            LabelHideWaitTime.Name = "LabelHideWaitTime";
            LabelHideWaitTime.Size = new System.Drawing.Size(124, 13);
            LabelHideWaitTime.TabIndex = 15;
            LabelHideWaitTime.Text = "&Anti-flicker (milliseconds):";
            //
            // TabsOptions
            //
            TabsOptions.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            TabsOptions.Controls.Add(TabGeneral);
            TabsOptions.Controls.Add(TabOutput);
            TabsOptions.Controls.Add(TabShortcuts);
            TabsOptions.Location = new System.Drawing.Point(12, 12);
            TabsOptions.Name = "TabsOptions";
            TabsOptions.SelectedIndex = 0;
            TabsOptions.Size = new System.Drawing.Size(320, 338);
            TabsOptions.TabIndex = 1;
            //
            // TabGeneral
            //
            TabGeneral.BackColor = System.Drawing.Color.Transparent;
            TabGeneral.Controls.Add(GroupBoxDelay);
            TabGeneral.Controls.Add(GroupBoxColors);
            TabGeneral.Controls.Add(GroupBoxApplication);
            TabGeneral.Location = new System.Drawing.Point(4, 22);
            TabGeneral.Name = "TabGeneral";
            TabGeneral.Padding = new Padding(3);
            TabGeneral.Size = new System.Drawing.Size(312, 312);
            TabGeneral.TabIndex = 0;
            TabGeneral.Text = "General";
            TabGeneral.UseVisualStyleBackColor = true;
            //
            // GroupBoxDelay
            //
            GroupBoxDelay.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            GroupBoxDelay.Controls.Add(LabelHideWaitTime);
            GroupBoxDelay.Controls.Add(LabelTimeDelayForCaptures);
            GroupBoxDelay.Controls.Add(NumericBoxCaptureDelayTime);
            GroupBoxDelay.Controls.Add(NumericBoxFullScreenCaptureDelayTime);
            GroupBoxDelay.Location = new System.Drawing.Point(3, 72);
            GroupBoxDelay.Name = "GroupBoxDelay";
            GroupBoxDelay.Size = new System.Drawing.Size(306, 71);
            GroupBoxDelay.TabIndex = 12;
            GroupBoxDelay.TabStop = false;
            GroupBoxDelay.Text = "Time delays";
            //
            // NumericBoxCaptureDelayTime
            //
            NumericBoxCaptureDelayTime.DataBindings.Add(new Binding("Value", Settings.Default, "CaptureTimeDelay", true, DataSourceUpdateMode.OnPropertyChanged));
            NumericBoxCaptureDelayTime.Location = new System.Drawing.Point(244, 19);
            NumericBoxCaptureDelayTime.Maximum = Settings.Default.CaptureTimeDelayMax;
            NumericBoxCaptureDelayTime.Name = "NumericBoxCaptureDelayTime";
            NumericBoxCaptureDelayTime.Size = new System.Drawing.Size(56, 20);
            NumericBoxCaptureDelayTime.TabIndex = 14;
            NumericBoxCaptureDelayTime.TextAlign = HorizontalAlignment.Right;
            NumericBoxCaptureDelayTime.Value = Settings.Default.CaptureTimeDelay;
            //
            // NumericBoxFullScreenCaptureDelayTime
            //
            NumericBoxFullScreenCaptureDelayTime.DataBindings.Add(new Binding("Value", Settings.Default, "AntiFlickerDelay", true, DataSourceUpdateMode.OnPropertyChanged));
            NumericBoxFullScreenCaptureDelayTime.Location = new System.Drawing.Point(244, 45);
            NumericBoxFullScreenCaptureDelayTime.Maximum = Settings.Default.AntiFlickerDelayMax;
            NumericBoxFullScreenCaptureDelayTime.Name = "NumericBoxFullScreenCaptureDelayTime";
            NumericBoxFullScreenCaptureDelayTime.Size = new System.Drawing.Size(56, 20);
            NumericBoxFullScreenCaptureDelayTime.TabIndex = 16;
            NumericBoxFullScreenCaptureDelayTime.TextAlign = HorizontalAlignment.Right;
            NumericBoxFullScreenCaptureDelayTime.Value = Settings.Default.AntiFlickerDelay;
            //
            // GroupBoxColors
            //
            GroupBoxColors.Controls.Add(LabelOverlayColor);
            GroupBoxColors.Controls.Add(BttHighlightColor);
            GroupBoxColors.Controls.Add(LabelCaptureWindowHighlightColor);
            GroupBoxColors.Controls.Add(BttOverlayColor);
            GroupBoxColors.Controls.Add(BttBgColor);
            GroupBoxColors.Controls.Add(LabelBackgroundColor);
            GroupBoxColors.Location = new System.Drawing.Point(3, 149);
            GroupBoxColors.Name = "GroupBoxColors";
            GroupBoxColors.Size = new System.Drawing.Size(306, 106);
            GroupBoxColors.TabIndex = 19;
            GroupBoxColors.TabStop = false;
            GroupBoxColors.Text = "Colors";
            //
            // BttHighlightColor
            //
            BttHighlightColor.BackColor = Settings.Default.HighlightColor;
            BttHighlightColor.DataBindings.Add(new Binding("BackColor", Settings.Default, "HighlightColor", true, DataSourceUpdateMode.OnPropertyChanged));
            BttHighlightColor.FlatAppearance.BorderColor = Color.Black;
            BttHighlightColor.FlatStyle = FlatStyle.Flat;
            BttHighlightColor.Location = new System.Drawing.Point(277, 77);
            BttHighlightColor.Name = "BttHighlightColor";
            BttHighlightColor.Size = new System.Drawing.Size(23, 23);
            BttHighlightColor.TabIndex = 25;
            BttHighlightColor.UseVisualStyleBackColor = false;
            BttHighlightColor.Click += new System.EventHandler(this.BttHighlightColor_Click);
            //
            // LabelCaptureWindowHighlightColor
            //
            LabelCaptureWindowHighlightColor.AutoSize = true;
            LabelCaptureWindowHighlightColor.Location = new System.Drawing.Point(3, 82);
            LabelCaptureWindowHighlightColor.Name = "LabelCaptureWindowHighlightColor";
            LabelCaptureWindowHighlightColor.Size = new System.Drawing.Size(193, 13);
            LabelCaptureWindowHighlightColor.TabIndex = 24;
            LabelCaptureWindowHighlightColor.Text = "Capture Object/&Window Highlight Color";
            //
            // BttOverlayColor
            //
            BttOverlayColor.BackColor = Settings.Default.OverlayColor;
            BttOverlayColor.DataBindings.Add(new Binding("BackColor", Settings.Default, "OverlayColor", true, DataSourceUpdateMode.OnPropertyChanged));
            BttOverlayColor.FlatAppearance.BorderColor = Color.Black;
            BttOverlayColor.FlatStyle = FlatStyle.Flat;
            BttOverlayColor.Location = new System.Drawing.Point(277, 48);
            BttOverlayColor.Name = "BttOverlayColor";
            BttOverlayColor.Size = new System.Drawing.Size(23, 23);
            BttOverlayColor.TabIndex = 23;
            BttOverlayColor.UseVisualStyleBackColor = false;
            BttOverlayColor.Click += new System.EventHandler(this.BttOverlayColor_Click);
            //
            // BttBgColor
            //
            BttBgColor.BackColor = Settings.Default.BackGroundColor;
            BttBgColor.DataBindings.Add(new Binding("BackColor", Settings.Default, "BackGroundColor", true, DataSourceUpdateMode.OnPropertyChanged));
            BttBgColor.FlatAppearance.BorderColor = Color.Black;
            BttBgColor.FlatStyle = FlatStyle.Flat;
            BttBgColor.Location = new System.Drawing.Point(277, 19);
            BttBgColor.Name = "BttBgColor";
            BttBgColor.Size = new System.Drawing.Size(23, 23);
            BttBgColor.TabIndex = 21;
            BttBgColor.UseVisualStyleBackColor = false;
            BttBgColor.Click += new System.EventHandler(this.BttBgColor_Click);
            //
            // TabOutput
            //
            TabOutput.BackColor = System.Drawing.Color.Transparent;
            TabOutput.Controls.Add(GroupboxJpegSettings);
            TabOutput.Controls.Add(GroupboxFileSettings);
            TabOutput.Location = new System.Drawing.Point(4, 22);
            TabOutput.Name = "TabOutput";
            TabOutput.Size = new System.Drawing.Size(312, 312);
            TabOutput.TabIndex = 4;
            TabOutput.Text = "Output";
            TabOutput.UseVisualStyleBackColor = true;
            //
            // GroupboxJpegSettings
            //
            GroupboxJpegSettings.Controls.Add(CheckboxPromptForQuality);
            GroupboxJpegSettings.Controls.Add(LabelJpegQuality);
            GroupboxJpegSettings.Controls.Add(LabelJpegQualityPercentage);
            GroupboxJpegSettings.Controls.Add(TrackbarJpegQuality);
            GroupboxJpegSettings.Location = new System.Drawing.Point(3, 192);
            GroupboxJpegSettings.Name = "GroupboxJpegSettings";
            GroupboxJpegSettings.Size = new System.Drawing.Size(306, 116);
            GroupboxJpegSettings.TabIndex = 20;
            GroupboxJpegSettings.TabStop = false;
            GroupboxJpegSettings.Text = "Jpeg Settings";
            //
            // CheckboxPromptForQuality
            //
            CheckboxPromptForQuality.AutoSize = true;
            CheckboxPromptForQuality.Checked = Settings.Default.PromptForJpegQuality;
            CheckboxPromptForQuality.CheckState = CheckState.Checked;
            CheckboxPromptForQuality.DataBindings.Add(new Binding("Checked", Settings.Default, "PromptForJpegQuality", true, DataSourceUpdateMode.OnPropertyChanged));
            CheckboxPromptForQuality.Location = new System.Drawing.Point(6, 93);
            CheckboxPromptForQuality.Name = "CheckboxPromptForQuality";
            CheckboxPromptForQuality.Size = new System.Drawing.Size(267, 17);
            CheckboxPromptForQuality.TabIndex = 24;
            CheckboxPromptForQuality.Text = "Al&ways prompt for quality when saving Jpeg images";
            CheckboxPromptForQuality.UseVisualStyleBackColor = true;
            //
            // LabelJpegQuality
            //
            LabelJpegQuality.AutoSize = true;
            LabelJpegQuality.Location = new System.Drawing.Point(3, 16);
            LabelJpegQuality.Name = "LabelJpegQuality";
            LabelJpegQuality.Size = new System.Drawing.Size(39, 13);
            LabelJpegQuality.TabIndex = 21;
            LabelJpegQuality.Text = "&Quality";
            //
            // LabelJpegQualityPercentage
            //
            LabelJpegQualityPercentage.AutoSize = true;
            LabelJpegQualityPercentage.Location = new System.Drawing.Point(144, 77);
            LabelJpegQualityPercentage.Name = "LabelJpegQualityPercentage";
            LabelJpegQualityPercentage.Size = new System.Drawing.Size(19, 13);
            LabelJpegQualityPercentage.TabIndex = 23;
            LabelJpegQualityPercentage.Text = "80";
            //
            // TrackbarJpegQuality
            //
            TrackbarJpegQuality.DataBindings.Add(new Binding("Value", Settings.Default, "JpegQuality", true, DataSourceUpdateMode.OnPropertyChanged));
            TrackbarJpegQuality.Location = new System.Drawing.Point(6, 32);
            TrackbarJpegQuality.Maximum = 100;
            TrackbarJpegQuality.Name = "TrackbarJpegQuality";
            TrackbarJpegQuality.Size = new System.Drawing.Size(294, 45);
            TrackbarJpegQuality.TabIndex = 22;
            TrackbarJpegQuality.TickFrequency = 10;
            TrackbarJpegQuality.Value = Settings.Default.JpegQuality;
            TrackbarJpegQuality.Scroll += new System.EventHandler(this.TrackbarJpegQuality_Scroll);
            //
            // GroupboxFileSettings
            //
            GroupboxFileSettings.Controls.Add(CheckboxPromptForFileName);
            GroupboxFileSettings.Controls.Add(BttDefaultLocation);
            GroupboxFileSettings.Controls.Add(LabelDefaultFormat);
            GroupboxFileSettings.Controls.Add(ComboboxDefaultFormat);
            GroupboxFileSettings.Controls.Add(LabelNamePattern);
            GroupboxFileSettings.Controls.Add(TextboxNamePattern);
            GroupboxFileSettings.Controls.Add(TextboxDefaultLocation);
            GroupboxFileSettings.Controls.Add(LabelDefaultLocation);
            GroupboxFileSettings.Controls.Add(CheckboxPromptToSave);
            GroupboxFileSettings.Location = new System.Drawing.Point(3, 3);
            GroupboxFileSettings.Name = "GroupboxFileSettings";
            GroupboxFileSettings.Size = new System.Drawing.Size(306, 183);
            GroupboxFileSettings.TabIndex = 1;
            GroupboxFileSettings.TabStop = false;
            GroupboxFileSettings.Text = "File settings";
            //
            // CheckboxPromptForFileName
            //
            CheckboxPromptForFileName.AutoSize = true;
            CheckboxPromptForFileName.Checked = Settings.Default.PromptForFileName;
            CheckboxPromptForFileName.CheckState = CheckState.Checked;
            CheckboxPromptForFileName.DataBindings.Add(new Binding("Checked", Settings.Default, "PromptForFileName", true, DataSourceUpdateMode.OnPropertyChanged));
            CheckboxPromptForFileName.Location = new System.Drawing.Point(6, 137);
            CheckboxPromptForFileName.Name = "CheckboxPromptForFileName";
            CheckboxPromptForFileName.Size = new System.Drawing.Size(284, 17);
            CheckboxPromptForFileName.TabIndex = 10;
            CheckboxPromptForFileName.Text = "&Always prompt for file name when saving new captures";
            CheckboxPromptForFileName.UseVisualStyleBackColor = true;
            //
            // BttDefaultLocation
            //
            BttDefaultLocation.Location = new System.Drawing.Point(225, 30);
            BttDefaultLocation.Name = "BttDefaultLocation";
            BttDefaultLocation.Size = new System.Drawing.Size(75, 23);
            BttDefaultLocation.TabIndex = 4;
            BttDefaultLocation.Text = "&Browse...";
            BttDefaultLocation.UseVisualStyleBackColor = true;
            BttDefaultLocation.Click += new System.EventHandler(this.BttDefaultLocation_Click);
            //
            // LabelDefaultFormat
            //
            LabelDefaultFormat.AutoSize = true;
            LabelDefaultFormat.Location = new System.Drawing.Point(3, 94);
            LabelDefaultFormat.Name = "LabelDefaultFormat";
            LabelDefaultFormat.Size = new System.Drawing.Size(76, 13);
            LabelDefaultFormat.TabIndex = 8;
            LabelDefaultFormat.Text = "D&efault format:";
            //
            // ComboboxDefaultFormat
            //
            ComboboxDefaultFormat.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            ComboboxDefaultFormat.AutoCompleteSource = AutoCompleteSource.ListItems;
            ComboboxDefaultFormat.FormattingEnabled = true;
            ComboboxDefaultFormat.Items.AddRange(new object[] 
            {
                ImageFormat.Png,
                ImageFormat.Jpeg,
                ImageFormat.Gif,
                ImageFormat.Bmp,
                ImageFormat.Tiff
            });
            ComboboxDefaultFormat.Location = new System.Drawing.Point(6, 110);
            ComboboxDefaultFormat.Name = "ComboboxDefaultFormat";
            ComboboxDefaultFormat.Size = new System.Drawing.Size(76, 21);
            ComboboxDefaultFormat.TabIndex = 9;
            ComboboxDefaultFormat.Text = "Png";
            ComboboxDefaultFormat.SelectedValueChanged += new System.EventHandler(this.ComboboxDefaultFormat_SelectedValueChanged);
            //
            // LabelNamePattern
            //
            LabelNamePattern.AutoSize = true;
            LabelNamePattern.Location = new System.Drawing.Point(3, 55);
            LabelNamePattern.Name = "LabelNamePattern";
            LabelNamePattern.Size = new System.Drawing.Size(74, 13);
            LabelNamePattern.TabIndex = 5;
            LabelNamePattern.Text = "&Name pattern:";
            //
            // TextboxNamePattern
            //
            TextboxNamePattern.DataBindings.Add(new Binding("Text", Settings.Default, "DefaultFilePattern", true, DataSourceUpdateMode.OnPropertyChanged));
            TextboxNamePattern.Location = new System.Drawing.Point(6, 71);
            TextboxNamePattern.Name = "TextboxNamePattern";
            TextboxNamePattern.Size = new System.Drawing.Size(294, 20);
            TextboxNamePattern.TabIndex = 6;
            TextboxNamePattern.Text = Settings.Default.DefaultFilePattern;
            //
            // TextboxDefaultLocation
            //
            TextboxDefaultLocation.DataBindings.Add(new Binding("Text", Settings.Default, "DefaultSaveLocation", true, DataSourceUpdateMode.OnPropertyChanged));
            TextboxDefaultLocation.Location = new System.Drawing.Point(6, 32);
            TextboxDefaultLocation.Name = "TextboxDefaultLocation";
            TextboxDefaultLocation.Size = new System.Drawing.Size(213, 20);
            TextboxDefaultLocation.TabIndex = 3;
            TextboxDefaultLocation.Text = Settings.Default.DefaultSaveLocation;
            //
            // LabelDefaultLocation
            //
            LabelDefaultLocation.AutoSize = true;
            LabelDefaultLocation.Location = new System.Drawing.Point(3, 16);
            LabelDefaultLocation.Name = "LabelDefaultLocation";
            LabelDefaultLocation.Size = new System.Drawing.Size(84, 13);
            LabelDefaultLocation.TabIndex = 2;
            LabelDefaultLocation.Text = "&Default location:";
            //
            // CheckboxPromptToSave
            //
            CheckboxPromptToSave.AutoSize = true;
            CheckboxPromptToSave.Checked = Settings.Default.PromptToSave;
            CheckboxPromptToSave.CheckState = CheckState.Checked;
            CheckboxPromptToSave.DataBindings.Add(new Binding("Checked", Settings.Default, "PromptToSave", true, DataSourceUpdateMode.OnPropertyChanged));
            CheckboxPromptToSave.Location = new System.Drawing.Point(6, 160);
            CheckboxPromptToSave.Name = "CheckboxPromptToSave";
            CheckboxPromptToSave.Size = new System.Drawing.Size(242, 17);
            CheckboxPromptToSave.TabIndex = 11;
            CheckboxPromptToSave.Text = "Always &prompt to save captures before exiting";
            CheckboxPromptToSave.UseVisualStyleBackColor = true;
            //
            // TabShortcuts
            //
            TabShortcuts.BackColor = System.Drawing.Color.Transparent;
            TabShortcuts.Controls.Add(GridShortcutKeys);
            TabShortcuts.Location = new System.Drawing.Point(4, 22);
            TabShortcuts.Name = "TabShortcuts";
            TabShortcuts.Size = new System.Drawing.Size(312, 312);
            TabShortcuts.TabIndex = 3;
            TabShortcuts.Text = "Shortcuts";
            TabShortcuts.UseVisualStyleBackColor = true;
            //
            // GridShortcutKeys
            //
            GridShortcutKeys.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)  
            | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            GridShortcutKeys.Location = new System.Drawing.Point(3, 3);
            GridShortcutKeys.Name = "GridShortcutKeys";
            GridShortcutKeys.Size = new System.Drawing.Size(306, 306);
            GridShortcutKeys.TabIndex = 1;
            GridShortcutKeys.ToolbarVisible = false;
            GridShortcutKeys.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(GridShortcutKeys_PropertyValueChanged);
            //
            // BttReset
            //
            BttReset.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            BttReset.Location = new System.Drawing.Point(55, 356);
            BttReset.Name = "BttReset";
            BttReset.Size = new System.Drawing.Size(115, 23);
            BttReset.TabIndex = 30;
            BttReset.Text = "&Reset to default";
            BttReset.UseVisualStyleBackColor = true;
            BttReset.Click += new System.EventHandler(this.BttReset_Click);
            //
            // DirectoryBrowserDefaultLocation
            //
            DirectoryBrowserDefaultLocation.SelectedPath = Properties.Settings.Default.DefaultSaveLocation;
            //
            // DialogOptions
            //
            AcceptButton = BttOk;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = BttCancel;
            ClientSize = new System.Drawing.Size(344, 391);
            Controls.Add(BttReset);
            Controls.Add(TabsOptions);
            Controls.Add(BttOk);
            Controls.Add(BttCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DialogOptions";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Options";
            TransparencyKey = Color.FromArgb(253, 1, 254);
            GroupBoxApplication.ResumeLayout(false);
            GroupBoxApplication.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(NumericBoxUndoStates)).EndInit();
            TabsOptions.ResumeLayout(false);
            TabGeneral.ResumeLayout(false);
            GroupBoxDelay.ResumeLayout(false);
            GroupBoxDelay.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(NumericBoxCaptureDelayTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(NumericBoxFullScreenCaptureDelayTime)).EndInit();
            GroupBoxColors.ResumeLayout(false);
            GroupBoxColors.PerformLayout();
            TabOutput.ResumeLayout(false);
            GroupboxJpegSettings.ResumeLayout(false);
            GroupboxJpegSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(TrackbarJpegQuality)).EndInit();
            GroupboxFileSettings.ResumeLayout(false);
            GroupboxFileSettings.PerformLayout();
            TabShortcuts.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
