/*
 * Modal dialog whose track bar, limited to 1 to 100, picks a JPEG quality. The label beside it
 * repeats the value as the bar scrolls, and Quality is read after the dialog closes.
 */
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using SnipSnip.Properties;

namespace SnipSnip.Forms
{
    /// <summary>
    /// Asks for the JPEG quality of one save, starting from the JpegQuality setting.
    /// </summary>
    public class DialogJpegQuality : Form
    {
        private TrackBar TrackbarJpegQuality;
        private Label LabelJpegQualityPercentage;
        private Button BttOk;
        private Button BttCancel;

        protected internal DialogJpegQuality()
        {
            InitializeComponent();
            // The setting must lie within the Minimum and Maximum set in InitializeComponent, or
            // assigning it to the track bar throws.
            TrackbarJpegQuality.Value = Settings.Default.JpegQuality;
            LabelJpegQualityPercentage.Text = TrackbarJpegQuality.Value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets the chosen quality, from 1 to 100
        /// </summary>
        internal long Quality
        {
            get { return TrackbarJpegQuality.Value; }
        }

        private void TrackbarJpegQuality_Scroll(object sender, System.EventArgs e)
        {
            LabelJpegQualityPercentage.Text = TrackbarJpegQuality.Value.ToString(CultureInfo.InvariantCulture);
        }

        private void InitializeComponent()
        {
            TrackbarJpegQuality = new TrackBar();
            LabelJpegQualityPercentage = new Label();
            BttOk = new Button();
            BttCancel = new Button();
            SuspendLayout();
            // 
            // TrackbarJpegQuality
            // 
            TrackbarJpegQuality.Location = new Point(12, 12);
            TrackbarJpegQuality.Maximum = 100;
            TrackbarJpegQuality.Minimum = 1;
            TrackbarJpegQuality.Name = "TrackbarJpegQuality";
            TrackbarJpegQuality.Size = new Size(220, 45);
            TrackbarJpegQuality.TickFrequency = 10;
            TrackbarJpegQuality.TabIndex = 0;
            TrackbarJpegQuality.Scroll += TrackbarJpegQuality_Scroll;
            // 
            // LabelJpegQualityPercentage
            // 
            LabelJpegQualityPercentage.AutoSize = true;
            LabelJpegQualityPercentage.Location = new Point(238, 16);
            LabelJpegQualityPercentage.Name = "LabelJpegQualityPercentage";
            LabelJpegQualityPercentage.Size = new Size(34, 13);
            // 
            // BttOk
            // 
            BttOk.DialogResult = DialogResult.OK;
            BttOk.Location = new Point(116, 63);
            BttOk.Name = "BttOk";
            BttOk.Size = new Size(75, 23);
            BttOk.TabIndex = 1;
            BttOk.Text = "OK";
            // 
            // BttCancel
            // 
            BttCancel.DialogResult = DialogResult.Cancel;
            BttCancel.Location = new Point(197, 63);
            BttCancel.Name = "BttCancel";
            BttCancel.Size = new Size(75, 23);
            BttCancel.TabIndex = 2;
            BttCancel.Text = "Cancel";
            // 
            // DialogJpegQuality
            // 
            AcceptButton = BttOk;
            CancelButton = BttCancel;
            ClientSize = new Size(284, 98);
            Controls.Add(TrackbarJpegQuality);
            Controls.Add(LabelJpegQualityPercentage);
            Controls.Add(BttOk);
            Controls.Add(BttCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DialogJpegQuality";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "JPEG quality";
            ResumeLayout(false);
        }
    }
}
