/*
 * Collects text and a font for the text tool and hands both back through DrawingManager's static
 * InputText and InputFont when the form closes. Because the font is stored there, each opening
 * starts from the font chosen last time.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SnipSnip.Managers;

namespace SnipSnip.Forms
{
    /// <summary>
    /// The text tool's dialog: asks for the text and its font. Closing it sets
    /// DrawingManager.InputText, empty when cancelled, and DrawingManager.InputFont.
    /// </summary>
    public class ToolDialogText : Form
    {
        private TextBox TextboxText;
        private Button BttFont;
        private Button BttOk;
        private Button BttCancel;
        private FontDialog DialogFont;

        /// <param name="screenLocation">Where the text goes, in screen coordinates; the dialog opens there.</param>
        protected internal ToolDialogText(Point screenLocation)
        {
            InitializeComponent();
            // Falls back to the form's own font until some font has been stored in InputFont.
            DialogFont.Font = DrawingManager.InputFont ?? Font;
            Location = screenLocation;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Any close other than OK, including the title-bar close, yields an empty string. The
            // chosen font is stored either way.
            DrawingManager.InputText = DialogResult == DialogResult.OK ? TextboxText.Text : string.Empty;
            DrawingManager.InputFont = DialogFont.Font;
            base.OnFormClosed(e);
        }

        private void BttFont_Click(object sender, EventArgs e)
        {
            DialogFont.ShowDialog(this);
        }

        private void InitializeComponent()
        {
            TextboxText = new TextBox();
            BttFont = new Button();
            BttOk = new Button();
            BttCancel = new Button();
            DialogFont = new FontDialog();
            SuspendLayout();
            // 
            // TextboxText
            // 
            TextboxText.Location = new Point(12, 12);
            TextboxText.Multiline = true;
            TextboxText.Name = "TextboxText";
            TextboxText.Size = new Size(260, 60);
            TextboxText.TabIndex = 0;
            // 
            // BttFont
            // 
            BttFont.Location = new Point(12, 80);
            BttFont.Name = "BttFont";
            BttFont.Size = new Size(75, 23);
            BttFont.TabIndex = 1;
            BttFont.Text = "&Font...";
            BttFont.Click += BttFont_Click;
            // 
            // BttOk
            // 
            BttOk.DialogResult = DialogResult.OK;
            BttOk.Location = new Point(116, 80);
            BttOk.Name = "BttOk";
            BttOk.Size = new Size(75, 23);
            BttOk.TabIndex = 2;
            BttOk.Text = "OK";
            // 
            // BttCancel
            // 
            BttCancel.DialogResult = DialogResult.Cancel;
            BttCancel.Location = new Point(197, 80);
            BttCancel.Name = "BttCancel";
            BttCancel.Size = new Size(75, 23);
            BttCancel.TabIndex = 3;
            BttCancel.Text = "Cancel";
            // 
            // ToolDialogText
            // 
            AcceptButton = BttOk;
            CancelButton = BttCancel;
            ClientSize = new Size(284, 115);
            Controls.Add(TextboxText);
            Controls.Add(BttFont);
            Controls.Add(BttOk);
            Controls.Add(BttCancel);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Name = "ToolDialogText";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Text = "Text";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
