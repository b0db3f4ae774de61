/*
 * Runs a new screen capture from a small dialog and stores the result as the main window's active
 * capture image. A click on the split button or on one of its menu items hides the dialog and
 * passes the button label and the delay checkbox to CaptureNow, which then closes the dialog. The
 * checkboxes are bound to application settings. The cursor and layered-window handlers also copy
 * their value onto the main window and save the settings at once.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SnipSnip.Controls;
using SnipSnip.Enums.MenuItems;
using SnipSnip.Helpers;
using SnipSnip.Properties;

namespace SnipSnip.Forms
{
    public class DialogNewCapture : Form
    {
        #region Class Initialization...

        /// <summary>
        /// Main window that receives the captured image and whose capture options the checkboxes
        /// change.
        /// </summary>
        readonly MainWindow form;

        protected internal DialogNewCapture(MainWindow form)
        {
            InitializeComponent();

            // The button starts with the first menu item's label, so a plain click before any menu
            // choice runs the full-screen capture.
            CaptureButton.Text = ContextMenuCaptureButton.Items[0].ToString();
            // The Checked value is loaded from settings before the CheckedChanged handler is
            // attached, so the handler never runs for it; it is run here for the icons and the
            // enabled state instead.
            CheckboxDelayCapture_CheckedChanged(this, EventArgs.Empty);
            
            this.form = form;
            // CenterParent is replaced by screen centering only when the main window is minimized.
            if (this.form.WindowState == FormWindowState.Minimized)
            {
                StartPosition = FormStartPosition.CenterScreen;
            }
        }

        /// <summary>
        /// With delay on and "Capture Area", the flags passed are Delay | CaptureArea; with delay
        /// off they are None | CaptureArea. Window and Object share CaptureObjectOrWindow and
        /// differ only by flag.
        /// </summary>
        static void CaptureNow(MainWindow form, string mode, bool delay)
        {
            const Capture delayMenuItem = SnipSnip.Enums.MenuItems.Capture.Delay;
            // Cases must match the menu item texts set in InitializeComponent exactly. Any other
            // text matches nothing and leaves ActiveCapture.Image unchanged.
            switch (mode)
            {
                case "Capture All":
                    form.ActiveCapture.Image = CaptureHelper.CaptureFullScreen(form, (delay ? delayMenuItem : SnipSnip.Enums.MenuItems.Capture.None) | SnipSnip.Enums.MenuItems.Capture.CaptureAll);
                    break;
                case "Capture Area":
                    form.ActiveCapture.Image = CaptureHelper.CaptureAreaScreen(form, (delay ? delayMenuItem : SnipSnip.Enums.MenuItems.Capture.None) | SnipSnip.Enums.MenuItems.Capture.CaptureArea);
                    break;
                case "Capture Window":
                    form.ActiveCapture.Image = CaptureHelper.CaptureObjectOrWindow(form, (delay ? delayMenuItem : SnipSnip.Enums.MenuItems.Capture.None) | SnipSnip.Enums.MenuItems.Capture.CaptureWindow);
                    break;
                case "Capture Object":
                    form.ActiveCapture.Image = CaptureHelper.CaptureObjectOrWindow(form, (delay ? delayMenuItem : SnipSnip.Enums.MenuItems.Capture.None) | SnipSnip.Enums.MenuItems.Capture.CaptureObject);
                    break;
            }
        }

        #endregion

        #region Controls...

        private void CaptureButton_Click(object sender, EventArgs e)
        {
            // The dialog is hidden before the capture runs, so it is off screen while the screen
            // is read. It closes only after CaptureNow returns.
            Hide();
            CaptureNow(form, CaptureButton.Text, CheckboxDelayCapture.Checked);
            Close();
        }

        private void ContextMenuCaptureButton_Click(object sender, EventArgs e)
        {
            // The clicked item's label becomes the mode text, so menu clicks take the same path as
            // the main button.
            CaptureButton.Text = ((ToolStripMenuItem)sender).Text;
            Hide();
            CaptureNow(form, CaptureButton.Text, CheckboxDelayCapture.Checked);
            Close();
        }

        /// <summary>
        /// Swaps all four menu icons to their timed variants while delay is on. The seconds box can
        /// be edited only then.
        /// </summary>
        private void CheckboxDelayCapture_CheckedChanged(object sender, EventArgs e)
        {
            if (CheckboxDelayCapture.Checked)
            {
                ContextItemCaptureAll.Image = Resources.CaptureAllTime;
                ContextItemCaptureArea.Image = Resources.CaptureAreaTime;
                ContextItemCaptureWindow.Image = Resources.CaptureWindowTime;
                ContextItemCaptureObject.Image = Resources.CaptureObjectTime;
            }
            else
            {
                ContextItemCaptureAll.Image = Resources.CaptureAll;
                ContextItemCaptureArea.Image = Resources.CaptureArea;
                ContextItemCaptureWindow.Image = Resources.CaptureWindow;
                ContextItemCaptureObject.Image = Resources.CaptureObject;
            }

            NumericBoxDelaySeconds.Enabled = CheckboxDelayCapture.Checked;
        }

        /// <summary>
        /// The value reaches the main window and is saved at once, so it stays even if the dialog
        /// is then cancelled.
        /// </summary>
        private void CheckboxCaptureLayeredWindows_CheckedChanged(object sender, EventArgs e)
        {
            form.CaptureLayeredWindows = CheckboxCaptureLayeredWindows.Checked;
            Settings.Default.CaptureLayeredWindows = CheckboxCaptureLayeredWindows.Checked;
            Settings.Default.Save();
        }

        private void CheckboxCaptureMouseCursor_CheckedChanged(object sender, EventArgs e)
        {
            form.CaptureMouseCursor = CheckboxCaptureMouseCursor.Checked;
            Settings.Default.CaptureMouseCursor = CheckboxCaptureMouseCursor.Checked;
            Settings.Default.Save();
        }

        #endregion

        #region Designer Code...

        /// <summary>
        /// The components container holds the context menu, so disposing it also frees the menu.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// NumericBoxDelaySeconds gets its Maximum before its Value, because NumericUpDown rejects
        /// a value above the current maximum. CancelButton makes Escape close the dialog without a
        /// capture.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ContextMenuCaptureButton = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ContextItemCaptureAll = new System.Windows.Forms.ToolStripMenuItem();
            this.ContextItemCaptureArea = new System.Windows.Forms.ToolStripMenuItem();
            this.ContextItemCaptureWindow = new System.Windows.Forms.ToolStripMenuItem();
            this.ContextItemCaptureObject = new System.Windows.Forms.ToolStripMenuItem();
            this.CancelCaptureButton = new System.Windows.Forms.Button();
            this.CheckboxDelayCapture = new System.Windows.Forms.CheckBox();
            this.NumericBoxDelaySeconds = new System.Windows.Forms.NumericUpDown();
            this.CheckboxCaptureLayeredWindows = new System.Windows.Forms.CheckBox();
            this.CheckboxCaptureMouseCursor = new System.Windows.Forms.CheckBox();
            this.CaptureButton = new SnipSnip.Controls.SplitButton();
            this.ContextMenuCaptureButton.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NumericBoxDelaySeconds)).BeginInit();
            this.SuspendLayout();
            //
            // ContextMenuCaptureButton
            //
            this.ContextMenuCaptureButton.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ContextItemCaptureAll,
            this.ContextItemCaptureArea,
            this.ContextItemCaptureWindow,
            this.ContextItemCaptureObject});
            this.ContextMenuCaptureButton.Name = "contextMenuStrip1";
            this.ContextMenuCaptureButton.Size = new System.Drawing.Size(166, 92);
            //
            // ContextItemCaptureAll
            //
            this.ContextItemCaptureAll.Image = global::SnipSnip.Properties.Resources.CaptureAll;
            this.ContextItemCaptureAll.Name = "ContextItemCaptureAll";
            this.ContextItemCaptureAll.Size = new System.Drawing.Size(165, 22);
            this.ContextItemCaptureAll.Text = "Capture All";
            this.ContextItemCaptureAll.Click += new System.EventHandler(this.ContextMenuCaptureButton_Click);
            //
            // ContextItemCaptureArea
            //
            this.ContextItemCaptureArea.Image = global::SnipSnip.Properties.Resources.CaptureArea;
            this.ContextItemCaptureArea.Name = "ContextItemCaptureArea";
            this.ContextItemCaptureArea.Size = new System.Drawing.Size(165, 22);
            this.ContextItemCaptureArea.Text = "Capture Area";
            this.ContextItemCaptureArea.Click += new System.EventHandler(this.ContextMenuCaptureButton_Click);
            //
            // ContextItemCaptureWindow
            //
            this.ContextItemCaptureWindow.Image = global::SnipSnip.Properties.Resources.CaptureWindow;
            this.ContextItemCaptureWindow.Name = "ContextItemCaptureWindow";
            this.ContextItemCaptureWindow.Size = new System.Drawing.Size(165, 22);
            this.ContextItemCaptureWindow.Text = "Capture Window";
            this.ContextItemCaptureWindow.Click += new System.EventHandler(this.ContextMenuCaptureButton_Click);
            //
            // ContextItemCaptureObject
            //
            this.ContextItemCaptureObject.Image = global::SnipSnip.Properties.Resources.CaptureObject;
            this.ContextItemCaptureObject.Name = "ContextItemCaptureObject";
            this.ContextItemCaptureObject.Size = new System.Drawing.Size(165, 22);
            this.ContextItemCaptureObject.Text = "Capture Object";
            this.ContextItemCaptureObject.Click += new System.EventHandler(this.ContextMenuCaptureButton_Click);
            //
            // CancelCaptureButton
            //
            this.CancelCaptureButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.CancelCaptureButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelCaptureButton.Location = new System.Drawing.Point(150, 83);
            this.CancelCaptureButton.Name = "CancelCaptureButton";
            this.CancelCaptureButton.Size = new System.Drawing.Size(75, 23);
            this.CancelCaptureButton.TabIndex = 11;
            this.CancelCaptureButton.Text = "Cancel";
            this.CancelCaptureButton.UseVisualStyleBackColor = true;
            //
            // CheckboxDelayCapture
            //
            this.CheckboxDelayCapture.AutoSize = true;
            this.CheckboxDelayCapture.Checked = global::SnipSnip.Properties.Settings.Default.QuickSnipDelay;
            this.CheckboxDelayCapture.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::SnipSnip.Properties.Settings.Default, "QuickSnipDelay", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.CheckboxDelayCapture.Location = new System.Drawing.Point(12, 58);
            this.CheckboxDelayCapture.Name = "CheckboxDelayCapture";
            this.CheckboxDelayCapture.Size = new System.Drawing.Size(145, 17);
            this.CheckboxDelayCapture.TabIndex = 3;
            this.CheckboxDelayCapture.Text = "Delay &Capture (seconds):";
            this.CheckboxDelayCapture.UseVisualStyleBackColor = true;
            this.CheckboxDelayCapture.CheckedChanged += new System.EventHandler(this.CheckboxDelayCapture_CheckedChanged);
            //
            // NumericBoxDelaySeconds
            //
            this.NumericBoxDelaySeconds.DataBindings.Add(new System.Windows.Forms.Binding("Value", global::SnipSnip.Properties.Settings.Default, "CaptureTimeDelay", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.NumericBoxDelaySeconds.Location = new System.Drawing.Point(166, 57);
            this.NumericBoxDelaySeconds.Maximum = global::SnipSnip.Properties.Settings.Default.CaptureTimeDelayMax;
            this.NumericBoxDelaySeconds.Name = "NumericBoxDelaySeconds";
            this.NumericBoxDelaySeconds.Size = new System.Drawing.Size(59, 20);
            this.NumericBoxDelaySeconds.TabIndex = 5;
            this.NumericBoxDelaySeconds.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.NumericBoxDelaySeconds.Value = global::SnipSnip.Properties.Settings.Default.CaptureTimeDelay;
            //
            // CheckboxCaptureLayeredWindows
            //
            this.CheckboxCaptureLayeredWindows.AutoSize = true;
            this.CheckboxCaptureLayeredWindows.Checked = global::SnipSnip.Properties.Settings.Default.CaptureLayeredWindows;
            this.CheckboxCaptureLayeredWindows.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::SnipSnip.Properties.Settings.Default, "CaptureLayeredWindows", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.CheckboxCaptureLayeredWindows.Location = new System.Drawing.Point(12, 35);
            this.CheckboxCaptureLayeredWindows.Name = "CheckboxCaptureLayeredWindows";
            this.CheckboxCaptureLayeredWindows.Size = new System.Drawing.Size(151, 17);
            this.CheckboxCaptureLayeredWindows.TabIndex = 2;
            this.CheckboxCaptureLayeredWindows.Text = "Capture &Layered Windows";
            this.CheckboxCaptureLayeredWindows.UseVisualStyleBackColor = true;
            this.CheckboxCaptureLayeredWindows.CheckedChanged += new System.EventHandler(this.CheckboxCaptureLayeredWindows_CheckedChanged);
            //
            // CheckboxCaptureMouseCursor
            //
            this.CheckboxCaptureMouseCursor.AutoSize = true;
            this.CheckboxCaptureMouseCursor.Checked = global::SnipSnip.Properties.Settings.Default.CaptureMouseCursor;
            this.CheckboxCaptureMouseCursor.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::SnipSnip.Properties.Settings.Default, "CaptureMouseCursor", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.CheckboxCaptureMouseCursor.Location = new System.Drawing.Point(12, 12);
            this.CheckboxCaptureMouseCursor.Name = "CheckboxCaptureMouseCursor";
            this.CheckboxCaptureMouseCursor.Size = new System.Drawing.Size(131, 17);
            this.CheckboxCaptureMouseCursor.TabIndex = 1;
            this.CheckboxCaptureMouseCursor.Text = "Capture &Mouse Cursor";
            this.CheckboxCaptureMouseCursor.UseVisualStyleBackColor = true;
            this.CheckboxCaptureMouseCursor.CheckedChanged += new System.EventHandler(this.CheckboxCaptureMouseCursor_CheckedChanged);
            //
            // CaptureButton
            //
            this.CaptureButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.CaptureButton.AutoSize = true;
            this.CaptureButton.ContextMenuStrip = this.ContextMenuCaptureButton;
            this.CaptureButton.Location = new System.Drawing.Point(44, 83);
            this.CaptureButton.Name = "CaptureButton";
            this.CaptureButton.Size = new System.Drawing.Size(100, 23);
            this.CaptureButton.SplitMenuStrip = this.ContextMenuCaptureButton;
            this.CaptureButton.TabIndex = 10;
            this.CaptureButton.Text = "Capture";
            this.CaptureButton.UseVisualStyleBackColor = true;
            this.CaptureButton.Click += new System.EventHandler(this.CaptureButton_Click);
            //
            // DialogNewCapture
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CancelCaptureButton;
            this.ClientSize = new System.Drawing.Size(237, 118);
            this.Controls.Add(this.CheckboxDelayCapture);
            this.Controls.Add(this.CheckboxCaptureLayeredWindows);
            this.Controls.Add(this.NumericBoxDelaySeconds);
            this.Controls.Add(this.CheckboxCaptureMouseCursor);
            this.Controls.Add(this.CaptureButton);
            this.Controls.Add(this.CancelCaptureButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DialogNewCapture";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "New capture";
            this.ContextMenuCaptureButton.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.NumericBoxDelaySeconds)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Its Text holds the chosen mode string that CaptureNow switches on.
        /// </summary>
        private SplitButton CaptureButton;
        private ContextMenuStrip ContextMenuCaptureButton;
        private ToolStripMenuItem ContextItemCaptureAll;
        private ToolStripMenuItem ContextItemCaptureArea;
        private ToolStripMenuItem ContextItemCaptureWindow;
        private ToolStripMenuItem ContextItemCaptureObject;
        private Button CancelCaptureButton;
        private CheckBox CheckboxCaptureMouseCursor;
        private CheckBox CheckboxCaptureLayeredWindows;
        private NumericUpDown NumericBoxDelaySeconds;
        private CheckBox CheckboxDelayCapture;
        #endregion
        
    }
}
