/*
 * Shows the about box and checks online for a newer release. The constructor fills the labels from
 * assembly attributes and points the link at its own text. CheckForUpdate reads a two-line text
 * resource: a version number, then an address. It compares that version with the running
 * assembly's and, on a newer one, offers to open the address. The quiet flag hides only the "no
 * new version" notice and network errors; any other failure is always shown.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using SnipSnip.Helpers;
using SnipSnip.Properties;

namespace SnipSnip.Forms
{
    /// <summary>
    ///     The dialog.about.
    /// </summary>
    public sealed class DialogAbout : Form
    {
        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="DialogAbout" /> class.
        /// </summary>
        internal DialogAbout()
        {
            InitializeComponent();

            // Starts from the full four-part assembly version and trims it down to a short display
            // form.
            var version = AssemblyHelper.AssemblyVersion;
            for (var i = 0; i < 2; i++)
            {
                version = version.Substring(0, version.LastIndexOf(".", StringComparison.Ordinal));
            }

            Text = string.Format(CultureInfo.InvariantCulture, "About {0}", AssemblyHelper.AssemblyTitle);
            AuthorLabel.Text = AssemblyHelper.AssemblyCopyright;
            SoftwareName.Text = string.Format(CultureInfo.InvariantCulture, "{0}", AssemblyHelper.AssemblyTitle);
            VersionLabel.Text = string.Format(CultureInfo.InvariantCulture, "Version {0} (Build {1})", version, AssemblyHelper.AssemblyVersion);
            IconImageBox.Image = Resources.AboutLogo;
            // The link opens the address it shows.
            LabelSnipSnipSite.Links[0].LinkData = LabelSnipSnipSite.Text;
        }

        /// <summary>
        ///     Open website.
        /// </summary>
        private void LinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The target comes from the clicked link's data and opens in the desktop's browser.
            HelpHelper.OpenAddress(e.Link.LinkData.ToString());
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        ///     Update button clicked event
        /// </summary>
        private void BttUpdate_Click(object sender, EventArgs e)
        {
            // The sender is BttUpdate, the only control wired to this handler in
            // InitializeComponent.
            var button = sender as Button;
            var oldtext = button.Text;
            button.Text = "Connecting...";
            button.Enabled = false;

            // The check runs synchronously on the UI thread, so the button stays disabled with its
            // "Connecting..." text until the request ends or times out. Passing false means every
            // outcome is reported to the user.
            CheckForUpdate(false);

            // Restores the caption saved before the check, so the button reads as it did before
            // the click.
            button.Text = oldtext;
            button.Enabled = true;
        }

        /// <summary>
        ///     Check for updates online
        /// </summary>
        internal void CheckForUpdate(bool quiet)
        {
            // Declared outside the try so the finally block can close the response whatever path
            // the check takes.
            WebResponse response = null;

            try
            {
                var request = WebRequest.Create(Const.UPDATE_CHECK_URL);
                // 30000 ms is 30 seconds. A timeout surfaces as a WebException and is reported
                // below only when the check is not quiet.
                request.Timeout = 30000;

                // Blocks until the server answers; a network failure or timeout throws
                // WebException.
                response = request.GetResponse();

                using (var stream = response.GetResponseStream())
                {
                    using (var reader = new StreamReader(stream))
                    {
                        // Read version and description
                        var newversion = reader.ReadLine();
                        // The second line is the download address offered when a newer version
                        // exists.
                        var updateurl = reader.ReadLine();

                        // Parsing throws on a missing or malformed first line. That exception is
                        // not a WebException, so the general catch reports it even in quiet mode.
                        var webversion = new Version(newversion);
                        var appversion = new Version(AssemblyHelper.AssemblyVersion);

                        if (webversion > appversion)
                        {
                            // New version available
                            var dr = MessageBox.Show(this, string.Format(Const.UPDATE_CHECK_MESSAGE, newversion),
                                            AssemblyHelper.AssemblyTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

                            Uri updateUri;
                            // After the user picks Yes, the address opens only if it parses as an
                            // absolute http or https URI. Anything else is ignored without a
                            // message.
                            if (dr == DialogResult.Yes
                                && Uri.TryCreate(updateurl, UriKind.Absolute, out updateUri)
                                && (updateUri.Scheme == Uri.UriSchemeHttp || updateUri.Scheme == Uri.UriSchemeHttps))
                            {
                                HelpHelper.OpenAddress(updateUri.AbsoluteUri);
                            }
                        }
                        else
                        {
                            // Notify
                            if (quiet == false)
                            {
                                MessageBox.Show(this, Const.UPGRADE_NO_NEW_VERSION, AssemblyHelper.AssemblyTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                            }
                        }
                    }
                }
            }
            catch (ThreadAbortException)
            {
                // Do nothing, caused by closing the dialog manually aborting the webrequest
            }
            catch (WebException ex)
            {
                // No internet connection: only a check the user asked for says so.
                if (quiet == false)
                {
                    MessageBox.Show(Const.DIALOG_ERROR_UPDATE_CHECK + ex.Message, AssemblyHelper.AssemblyTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                // Reached for any other failure, such as unparsable version text, regardless of
                // the quiet flag.
                MessageBox.Show(Const.DIALOG_ERROR_UPDATE_CHECK + ex.Message, AssemblyHelper.AssemblyTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // The response is closed here so the connection is released on success and on
                // every caught exception.
                if (response != null)
                {
                    response.Close();
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        /// True if managed resources should be disposed; otherwise, false.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // components is only set when the designer adds container-owned items; the base call
            // disposes the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            SoftwareName = new Label();
            AuthorLabel = new Label();
            BttOk = new Button();
            LabelSnipSnipSite = new LinkLabel();
            VersionLabel = new Label();
            panel1 = new Panel();
            IconImageBox = new PictureBox();
            BttUpdate = new Button();
            panel1.SuspendLayout();
            ((ISupportInitialize)IconImageBox).BeginInit();
            SuspendLayout();
            //
            // SoftwareName
            //
            SoftwareName.AutoSize = true;
            SoftwareName.BackColor = SystemColors.Window;
            SoftwareName.Location = new Point(90, 9);
            SoftwareName.Name = "SoftwareName";
            SoftwareName.Padding = new Padding(0, 5, 0, 0);
            SoftwareName.Size = new Size(33, 18);
            SoftwareName.TabIndex = 1;
            SoftwareName.Text = "blank";
            //
            // AuthorLabel
            //
            AuthorLabel.AutoSize = true;
            AuthorLabel.BackColor = SystemColors.Window;
            AuthorLabel.Location = new Point(90, 45);
            AuthorLabel.Name = "AuthorLabel";
            AuthorLabel.Padding = new Padding(0, 5, 0, 0);
            AuthorLabel.Size = new Size(33, 18);
            AuthorLabel.TabIndex = 2;
            AuthorLabel.Text = "blank";
            //
            // BttOk
            //
            BttOk.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            BttOk.DialogResult = DialogResult.Cancel;
            BttOk.Location = new Point(199, 104);
            BttOk.Name = "BttOk";
            BttOk.Size = new Size(75, 23);
            BttOk.TabIndex = 4;
            BttOk.Text = "&Close";
            BttOk.UseVisualStyleBackColor = true;
            //
            // LabelSnipSnipSite
            //
            LabelSnipSnipSite.AutoSize = true;
            LabelSnipSnipSite.BackColor = SystemColors.Window;
            LabelSnipSnipSite.Location = new Point(90, 63);
            LabelSnipSnipSite.Name = "LabelSnipSnipSite";
            LabelSnipSnipSite.Padding = new Padding(0, 5, 0, 0);
            LabelSnipSnipSite.Size = new Size(122, 18);
            LabelSnipSnipSite.TabIndex = 3;
            LabelSnipSnipSite.TabStop = true;
            LabelSnipSnipSite.Text = "http://www.softwaresite.example";
            LabelSnipSnipSite.LinkClicked += LinkLabel_LinkClicked;
            //
            // VersionLabel
            //
            VersionLabel.AutoSize = true;
            VersionLabel.BackColor = SystemColors.Window;
            VersionLabel.Location = new Point(90, 27);
            VersionLabel.Name = "VersionLabel";
            VersionLabel.Padding = new Padding(0, 5, 0, 0);
            VersionLabel.Size = new Size(33, 18);
            VersionLabel.TabIndex = 8;
            VersionLabel.Text = "blank";
            //
            // panel1
            //
            panel1.BackColor = SystemColors.Window;
            panel1.Controls.Add(IconImageBox);
            panel1.Dock = DockStyle.Top;
            panel1.Location = new Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new Size(286, 98);
            panel1.TabIndex = 9;
            //
            // IconImageBox
            //
            IconImageBox.BackColor = SystemColors.Window;
            IconImageBox.Location = new Point(12, 12);
            IconImageBox.Name = "IconImageBox";
            IconImageBox.Size = new Size(72, 72);
            IconImageBox.SizeMode = PictureBoxSizeMode.AutoSize;
            IconImageBox.TabIndex = 7;
            IconImageBox.TabStop = false;
            //
            // BttUpdate
            //
            BttUpdate.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            BttUpdate.Location = new Point(69, 104);
            BttUpdate.Name = "BttUpdate";
            BttUpdate.Size = new Size(124, 23);
            BttUpdate.TabIndex = 10;
            BttUpdate.Text = "Check for &Updates";
            BttUpdate.UseVisualStyleBackColor = true;
            BttUpdate.Click += BttUpdate_Click;
            //
            // DialogAbout
            //
            AcceptButton = BttOk;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = BttOk;
            ClientSize = new Size(286, 139);
            Controls.Add(BttUpdate);
            Controls.Add(VersionLabel);
            Controls.Add(LabelSnipSnipSite);
            Controls.Add(BttOk);
            Controls.Add(AuthorLabel);
            Controls.Add(SoftwareName);
            Controls.Add(panel1);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DialogAbout";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "AboutBox";
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ((ISupportInitialize)IconImageBox).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion Methods

        #region Fields

        /// <summary>
        ///     The components.
        /// </summary>
        private IContainer components;

        /// <summary>
        ///     The label software name.
        /// </summary>
        private Label SoftwareName;

        /// <summary>
        ///     The author label.
        /// </summary>
        private Label AuthorLabel;

        /// <summary>
        ///     The bttok.
        /// </summary>
        private Button BttOk;

        /// <summary>
        ///     The label snipsnip site.
        /// </summary>
        private LinkLabel LabelSnipSnipSite;

        /// <summary>
        ///     The logo.
        /// </summary>
        private PictureBox IconImageBox;

        /// <summary>
        ///     The version label.
        /// </summary>
        private Label VersionLabel;
        /// <summary>
        /// Holds the logo and is docked to the top with the window background colour.
        /// </summary>
        private Panel panel1;
        /// <summary>
        /// Starts a check that reports every outcome, including that no newer version exists.
        /// </summary>
        private Button BttUpdate;

        #endregion Fields
    }
}
