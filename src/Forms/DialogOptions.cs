/*
 * The options dialog edits Settings.Default directly through the designer's bindings and the
 * handlers below, then either saves or discards those edits when the form closes. OK only marks
 * the dialog as accepted. OnClosing then checks the file name pattern and the save directory, and
 * refuses the close if either check fails. Color pickers, reset and the Jpeg trackbar change
 * settings in code and then make the bound controls re-read them. Edits in the shortcut grid are
 * checked for duplicates across every category and reverted when a clash is found.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using SnipSnip.Helpers;
using SnipSnip.Managers;
using SnipSnip.Properties;
using System.Globalization;

namespace SnipSnip.Forms
{
    public partial class DialogOptions : Form
    {
        /// <summary>
        /// Set by BttOk_Click and cleared at the start of each accepted close attempt, so one OK
        /// never carries over to a later close.
        /// </summary>
        private bool acceptedDialog;
        /// <summary>
        /// Settings is a class, so this is the same object as Settings.Default. Calling Reload on
        /// it drops every unsaved edit the bindings made.
        /// </summary>
        private readonly Settings initialSettings;
        /// <summary>
        /// Last result of a color dialog, shared by the three color pickers.
        /// </summary>
        private DialogResult result;
        /// <summary>
        /// Value of the grid item when it was selected or after its last change. It is the fallback
        /// used to revert a duplicate shortcut.
        /// </summary>
        private object shortcutBeforeChange;

        protected internal DialogOptions()
        {
            InitializeComponent();
            var shortcuts = new ShortcutManager();
            // Null when the new selection is null, which gives the revert in the grid handler
            // nothing to restore.
            GridShortcutKeys.SelectedGridItemChanged += (sender, e) => shortcutBeforeChange = e.NewSelection?.Value;
            GridShortcutKeys.SelectedObject = shortcuts;
            acceptedDialog = false;
            // Fills the label once at start, for example 80 becomes "80". After that the Scroll
            // handler keeps it current.
            LabelJpegQualityPercentage.Text = Settings.Default.JpegQuality.ToString(CultureInfo.InvariantCulture);
            initialSettings = Settings.Default;
            if (TabOutput.BackColor != TrackbarJpegQuality.BackColor)
            {
                TrackbarJpegQuality.BackColor = Color.White;
            }
            // The format box has no binding. Setting it here raises SelectedValueChanged, which
            // writes the same format back to the settings.
            ComboboxDefaultFormat.SelectedItem = Settings.Default.DefaultSaveFormat;
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Mono closes the dialog as soon as the OK button sets DialogResult, before the
            // button's Click handler runs, so the dialog result counts as accepting too.
            if (acceptedDialog || DialogResult == DialogResult.OK)
            {
                // An OK counts for this close only: once refused, a later close box cancels.
                acceptedDialog = false;
                // The pattern is checked first, then the directory, so each refused close shows
                // only one message.
                if (HasIllegalCharacters(TextboxNamePattern.Text))
                {
                    MessageBox.Show(this, Const.OPTIONS_FILEPATTERN_ERROR_TEXT,
                                    AssemblyHelper.AssemblyTitle, MessageBoxButtons.OK,
                                    MessageBoxIcon.Hand);
                    e.Cancel = true;
                }
                else if(!Directory.Exists(Settings.Default.DefaultSaveLocation))
                {
                  MessageBox.Show(this, Const.OPTIONS_DIRECTORYNOTEXIST_ERROR_TEXT + TextboxDefaultLocation.Text,
                                    AssemblyHelper.AssemblyTitle, MessageBoxButtons.OK,
                                    MessageBoxIcon.Hand);
                  e.Cancel = true;
                }
                else
                {
                    // This is the only path that persists the edited settings.
                    SaveSettings();
                }
            }
            else
            {
                // Cancel, Escape or the close box restore the stored values, undoing every change
                // made while the dialog was open.
                initialSettings.Reload();
            }
            base.OnClosing(e);
        }

        private static bool HasIllegalCharacters(string pattern)
        {
            var hasIllegalCharacters = false;
            // Any of the nine listed characters fails the check, so "shot-1" passes and "a:b"
            // fails. An empty pattern passes.
            if (pattern.Contains("<") || pattern.Contains(">") || pattern.Contains(":") || pattern.Contains("\"") || pattern.Contains("/") || pattern.Contains("\\") || pattern.Contains("|") || pattern.Contains("?") || pattern.Contains("*"))
            {
                hasIllegalCharacters = true;
            }
            return hasIllegalCharacters;
        }

        private static void SaveSettings()
        {
            Settings.Default.Save();
        }

        private void SelectBackgroundColor()
        {
            result = ColorDialogBackground.ShowDialog();
            if (result == DialogResult.OK)
            {
                // The button's BackColor binding shows the new color only after ReadBoundValues
                // runs.
                Settings.Default.BackGroundColor = ColorDialogBackground.Color;
                ReadBoundValues();
            }
        }

        private void SelectOverlayColor()
        {
            result = ColorDialogOverlay.ShowDialog();
            if (result == DialogResult.OK)
            {
                // A color equal to the transparency key is refused with a notice, and the overlay
                // keeps its old value.
                if (ColorDialogOverlay.Color != Settings.Default.TransparencyKey)
                {
                    Settings.Default.OverlayColor = ColorDialogOverlay.Color;
                    ReadBoundValues();
                }
                else
                {
                    MessageBox.Show(this, Const.DIALOG_NOTICE_INVALIDCOLOR_TEXT,
                                    AssemblyHelper.AssemblyTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        private void SelectHighlightColor()
        {
            result = ColorDialogHighlight.ShowDialog();
            if (result == DialogResult.OK)
            {
                // Same rule as the overlay: the transparency key color cannot become the highlight
                // color.
                if (ColorDialogHighlight.Color != Settings.Default.TransparencyKey)
                {
                    Settings.Default.HighlightColor = ColorDialogHighlight.Color;
                    ReadBoundValues();
                }
                else
                {
                    MessageBox.Show(this, Const.DIALOG_NOTICE_INVALIDCOLOR_TEXT,
                                    AssemblyHelper.AssemblyTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        private void BttOk_Click(object sender, EventArgs e)
        {
            // This only marks the dialog as accepted. The button's DialogResult then closes the
            // form, and validation runs in OnClosing. Mono runs this after OnClosing, and after
            // a refused close has set DialogResult back to None, when it accepts nothing.
            acceptedDialog = DialogResult == DialogResult.OK;
        }

        private void BttReset_Click(object sender, EventArgs e)
        {
            var dialogResult = MessageBox.Show(this,
                                               string.Format(CultureInfo.InvariantCulture,
                                                             Const.OPTIONS_RESETDEFAULTS_WARNING_TEXT_LINE,
                                                             Environment.NewLine, Environment.NewLine),
                                               AssemblyHelper.AssemblyTitle, MessageBoxButtons.YesNo,
                                               MessageBoxIcon.Exclamation,
                                               MessageBoxDefaultButton.Button2);

            if (dialogResult == DialogResult.Yes)
            {
                // The settings are reset first, and then two values are set in code: the first-run
                // flag is cleared and the save location becomes the user's Personal folder.
                Settings.Default.Reset();
                Settings.Default.FirstRun = false;
                Settings.Default.DefaultSaveLocation = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                // Refresh makes the grid show the restored shortcut values.
                GridShortcutKeys.Refresh();
                ReadBoundValues();
                // The format box has no binding, so it is set to the restored format here.
                ComboboxDefaultFormat.SelectedItem = Settings.Default.DefaultSaveFormat;
            }
        }

        /// <summary>
        /// Mono's bindings follow only "...Changed" events, not the settings' PropertyChanged, so
        /// each bound control reads its value again after the settings are changed in code.
        /// </summary>
        private void ReadBoundValues()
        {
            // For each control that FormHelper passes in, every binding re-reads its value from
            // its source.
            FormHelper.ForEachControl(this, control =>
            {
                foreach (Binding binding in control.DataBindings)
                {
                    binding.ReadValue();
                }
            });
        }

        private void BttBgColor_Click(object sender, EventArgs e)
        {
            SelectBackgroundColor();
        }

        private void BttOverlayColor_Click(object sender, EventArgs e)
        {
            SelectOverlayColor();
        }

        private void BttHighlightColor_Click(object sender, EventArgs e)
        {
            SelectHighlightColor();
        }

        private void BttDefaultLocation_Click(object sender, EventArgs e)
        {

            // The chosen path goes into the text box, and its binding carries it on to
            // DefaultSaveLocation.
            var result = DirectoryBrowserDefaultLocation.ShowDialog();
            if (result == DialogResult.OK)
            {
                TextboxDefaultLocation.Text = DirectoryBrowserDefaultLocation.SelectedPath;
            }
        }

        private void GridShortcutKeys_PropertyValueChanged(object s, PropertyValueChangedEventArgs e) {
            // The changed item's parent is its category, and that category's parent holds all the
            // categories. The count below therefore covers every shortcut.
            GridItemCollection categories = GridShortcutKeys.SelectedGridItem.Parent.Parent.GridItems;
            int count = 0;
            for (int i = 0; i < categories.Count; i++) {
                GridItemCollection currGrid = categories[i].GridItems;
                foreach (GridItem currItem in currGrid) {
                    // The changed item counts itself, so a count of 2 or more means another
                    // shortcut already has the same key text.
                    if (currItem.Value.ToString() == e.ChangedItem.Value.ToString()) {
                        count++;
                    }
                }
            }
            if (count > 1) {
                // Mono raises the event with OldValue already equal to the new value, so the value
                // the item had when it was selected, or after its last change, is used instead.
                Settings.Default["Shortcut" + e.ChangedItem.PropertyDescriptor.Name] = (Keys)(Equals(e.OldValue, e.ChangedItem.Value) ? shortcutBeforeChange : e.OldValue);
                GridShortcutKeys.Refresh();
            }

            // This runs after any revert, so the next change compares against this value.
            shortcutBeforeChange = e.ChangedItem.Value;
        }

        private void TrackbarJpegQuality_Scroll(object sender, EventArgs e)
        {
            LabelJpegQualityPercentage.Text = TrackbarJpegQuality.Value.ToString(CultureInfo.InvariantCulture);
            // The trackbar is also bound. Writing here and updating the label makes both change
            // during the drag.
            Settings.Default.JpegQuality = TrackbarJpegQuality.Value;
        }

        private void ComboboxDefaultFormat_SelectedValueChanged(object sender, EventArgs e)
        {
            // The list holds only ImageFormat objects, so the selected item casts directly. A
            // typed text that matches no item leaves the selection null.
            Settings.Default.DefaultSaveFormat = (ImageFormat)ComboboxDefaultFormat.SelectedItem;
        }
    }
}
