/*
 * Tests saving, closing, the options dialog, the about box, help and the update check by driving
 * the main window. Each test builds a window, writes the settings it relies on and sends keys or
 * clicks. It then checks files on disk, the window title, the stored settings and the addresses
 * read back from the log named by XDG_OPEN_LOG. Settings.Default is shared by every test, so each
 * test sets what it depends on before acting, and most point the save location at a fresh folder
 * from NewFolder. Each Ui.Answer call comes before the step that opens its dialog.
 */
namespace SnipSnip.Tests
{
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Windows.Forms;
    using SnipSnip.Forms;
    using SnipSnip.Properties;
    using Xunit;

    public class FileTests
    {
        /// <summary>
        /// Returns a new, empty folder under the temp path. The GUID in N form (32 hex digits, no
        /// dashes) keeps folders from different tests and runs apart, so a directory listing sees
        /// only what the test wrote.
        /// </summary>
        internal static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "snipsnip-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void SaveNumbersPastExistingFilesThenSavesInPlace()
        {
            string folder = NewFolder();
            // The pattern below uses [yyyy]-[M], a month without a leading zero (3, not 03), so
            // the expected stamp is formatted the same way with the invariant culture.
            string stamp = DateTime.Now.ToString("yyyy-M", System.Globalization.CultureInfo.InvariantCulture);
            // A file already numbered 1 must make [i] move on to 2. The expected names on the
            // following lines spell the extension as .Png.
            File.WriteAllText(Path.Combine(folder, "shot " + stamp + " 1.Png"), string.Empty);
            MainWindow window = EditTests.WithImage();
            Ui.Run(() =>
            {
                Settings.Default.DefaultSaveLocation = folder;
                Settings.Default.DefaultFilePattern = "shot [yyyy]-[M] [i]";
            });
            Ui.Key(window, "ctrl+s");
            // The expected name is the first free number after the existing 1.
            string saved = Path.Combine(folder, "shot " + stamp + " 2.Png");
            Ui.Run(() =>
            {
                using (var image = Image.FromFile(saved))
                {
                    // The file must hold real PNG data at the image's 200x150 size.
                    Assert.Equal(ImageFormat.Png.Guid, image.RawFormat.Guid);
                    Assert.Equal(new Size(200, 150), image.Size);
                }

                // After a save, the title is the full path without the leading '* ' that marks
                // unsaved work, and saving stays disabled until something changes.
                Assert.Equal(saved + " - SnipSnip", window.Text);
                Assert.False(window.SaveEnabled);
            });
            // Rotating changes the image, so the next ctrl+s must overwrite the same file rather
            // than number a third one.
            CaptureTests.Execute(window, "ButtonRotate90");
            Ui.Key(window, "ctrl+s");
            Ui.Run(() =>
            {
                using (var image = Image.FromFile(saved))
                {
                    // Width and height swap after the 90 degree turn.
                    Assert.Equal(new Size(150, 200), image.Size);
                }

                // Only the seeded file and the one saved file may exist. Sorting makes the
                // comparison independent of the order GetFiles returns.
                Assert.Equal(new[] { "shot " + stamp + " 1.Png", "shot " + stamp + " 2.Png" }, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(name => name));
                window.Close();
            });
        }

        [Fact]
        public void SaveAsWritesTheFormatOfTheChosenFilterAtTheAskedQualityAndACancelLeavesTheImageUnnamed()
        {
            string folder = NewFolder();
            MainWindow window = EditTests.WithImage();
            Ui.Run(() =>
            {
                // With PromptForFileName on and the image still unnamed after the cancel, even the
                // plain ctrl+s further down goes through the Save capture as dialog and then the
                // quality dialog.
                Settings.Default.PromptForFileName = true;
                Settings.Default.PromptForJpegQuality = true;
            });
            Ui.Answer("Save capture as", dialog => Ui.Click(dialog, "Cancel"));
            Ui.Key(window, "ctrl+shift+s");
            Ui.Pump(1000);
            // A cancelled Save As must leave the image untitled and still marked unsaved.
            Ui.Run(() => Assert.Equal("* Untitled - SnipSnip", window.Text));

            Ui.Answer("Save capture as", dialog =>
            {
                // Only exact ComboBox instances count, not subclasses. The one whose text shows a
                // '*.' filter is the type list, and the other is the file name box.
                var boxes = dialog.Controls.OfType<ComboBox>().Where(box => box.GetType() == typeof(ComboBox)).ToList();
                boxes.Single(box => box.Text.Contains("*.")).SelectedIndex = 2;
                // The typed name ends in .jpg, yet the expected file ends in .Jpeg. This shows the
                // extension comes from the filter chosen at index 2, not from the typed text.
                boxes.Single(box => !box.Text.Contains("*.")).Text = Path.Combine(folder, "picture.jpg");
                Ui.Click(dialog, "Save");
            });
            Ui.Answer("DialogJpegQuality", dialog =>
            {
                // Quality 5 is set on the trackbar; the length check below proves it reached the
                // encoder.
                Ui.Find<TrackBar>(dialog, "TrackbarJpegQuality").Value = 5;
                Ui.Click(dialog, "OK");
            });
            Ui.Key(window, "ctrl+s");
            Ui.Pump(1500);
            string saved = Path.Combine(folder, "picture.Jpeg");
            Ui.Run(() =>
            {
                using (var image = Image.FromFile(saved))
                using (var atFive = new MemoryStream())
                {
                    Assert.Equal(ImageFormat.Jpeg.Guid, image.RawFormat.Guid);
                    // Encoding the same image with the JPEG codec at quality 5 must give exactly
                    // the saved file's length, which ties the file to the chosen quality rather
                    // than a default.
                    var parameters = new EncoderParameters(1);
                    parameters.Param[0] = new EncoderParameter(Encoder.Quality, 5L);
                    window.ActiveCapture.Image.Save(atFive, ImageCodecInfo.GetImageEncoders().First(codec => codec.FormatID == ImageFormat.Jpeg.Guid), parameters);
                    Assert.Equal(atFive.Length, new FileInfo(saved).Length);
                }

                Assert.Equal(saved + " - SnipSnip", window.Text);
                window.Close();
            });
        }

        [Fact]
        public void ClosingAnUnsavedImageAsksCancelKeepsTheWindowYesSavesAndThePlaceComesBackOnScreen()
        {
            string folder = NewFolder();
            MainWindow window = EditTests.WithImage();
            Ui.Run(() =>
            {
                // PromptToSave makes closing an unsaved image ask first. The fresh folder is where
                // a Yes answer must save.
                Settings.Default.PromptToSave = true;
                Settings.Default.DefaultSaveLocation = folder;
            });
            string question = null;
            Ui.Answer("MessageBoxForm", box => { question = Ui.MessageText(box); Ui.Click(box, "Cancel"); });
            Ui.Run(window.Close);
            Ui.Pump(500);
            // Cancel must abort the close: the window stays visible, and the question asked is the
            // prompt-save text.
            Ui.Run(() => Assert.True(window.Visible));
            Assert.Equal(Const.DIALOG_PROMPTSAVE_TEXT, question);

            Ui.Answer("MessageBoxForm", box => Ui.Click(box, "Yes"));
            Rectangle bounds = Rectangle.Empty;
            Ui.Run(() =>
            {
                // Known bounds are set just before the accepted close, so a new window can be
                // compared against them.
                window.Bounds = bounds = new Rectangle(300, 200, 500, 400);
                window.Close();
            });
            Ui.Pump(500);
            Ui.Run(() =>
            {
                Assert.False(window.Visible);
                // Yes saved exactly one file into the folder before the window went away.
                Assert.Single(Directory.GetFiles(folder));
                // Reload rereads the stored values, so the new window's bounds come from what the
                // close persisted, not from memory.
                Settings.Default.Reload();
                using (var restarted = new MainWindow())
                {
                    restarted.Show();
                    Assert.Equal(bounds, restarted.Bounds);
                }

                // A stored left edge of 5000 lies past the primary screen's right edge. The window
                // keeps its size and top but is moved so its right edge meets the screen's; on a
                // 1920-wide screen, X becomes 1420.
                Settings.Default.LocationAndSize = new Rectangle(5000, 200, 500, 400);
                using (var restarted = new MainWindow())
                {
                    restarted.Show();
                    Assert.Equal(new Rectangle(Screen.PrimaryScreen.Bounds.Right - 500, 200, 500, 400), restarted.Bounds);
                }
            });
        }

        [Fact]
        public void ShortcutsTakenByAnotherAreRefusedInTheGrid()
        {
            MainWindow window = Ui.NewMainWindow();
            Ui.Run(() => Settings.Default.DefaultSaveLocation = NewFolder());
            Ui.Answer("DialogOptions", dialog =>
            {
                var grid = Ui.Find<PropertyGrid>(dialog, "GridShortcutKeys");
                // Climbs from the selected item to the grid's root so that every category can be
                // searched.
                GridItem root = grid.SelectedGridItem;
                while (root.Parent != null)
                {
                    root = root.Parent;
                }

                // A user's edit commits the value through the grid item, which raises the grid's event.
                GridItem copy = root.GridItems.Cast<GridItem>().SelectMany(category => category.GridItems.Cast<GridItem>()).Single(item => item.Label == "Copy");
                grid.SelectedGridItem = copy;
                // Finds the grid item's SetValue overload that takes an object and a by-reference
                // string; null is passed for that string.
                System.Reflection.MethodInfo edit = copy.GetType().GetMethod("SetValue", new[] { typeof(object), typeof(string).MakeByRefType() });
                edit.Invoke(copy, new object[] { Keys.F11, null });
                // Ctrl+V belongs to Paste, as the final assertions show, so this second edit must
                // be refused and Copy keeps F11.
                edit.Invoke(copy, new object[] { Keys.Control | Keys.V, null });
                Ui.Click(dialog, "OK");
            });
            CaptureTests.Execute(window, "ButtonSettings", 2500);
            Ui.Run(() =>
            {
                Assert.Equal(Keys.F11, Settings.Default.ShortcutCopy);
                Assert.Equal(Keys.Control | Keys.V, Settings.Default.ShortcutPaste);
                window.Close();
            });
        }

        [Fact]
        public void OptionsOkSavesCancelDiscardsAndTheBackgroundShowsInThePanel()
        {
            string folder = NewFolder();
            MainWindow window = Ui.NewMainWindow();
            Ui.Answer("DialogOptions", dialog =>
            {
                Ui.Find<TabControl>(dialog, "TabsOptions").SelectedIndex = 1;
                Ui.Find<TextBox>(dialog, "TextboxNamePattern").Text = "pic[i]";
                Ui.Find<TextBox>(dialog, "TextboxDefaultLocation").Text = folder;
                // The colour is written straight to Settings.Default. The final check expects the
                // capture's BackColor to show it.
                Settings.Default.BackGroundColor = Color.Teal;
                Ui.Click(dialog, "OK");
            });
            CaptureTests.Execute(window, "ButtonSettings", 2000);
            Ui.Answer("DialogOptions", dialog =>
            {
                // Cancel must drop this edit: after Reload the pattern is still pic[i].
                Ui.Find<TextBox>(dialog, "TextboxNamePattern").Text = "other";
                Ui.Click(dialog, "Cancel");
            });
            CaptureTests.Execute(window, "ButtonSettings", 2000);

            // After a refused OK, the close box discards as Cancel does.
            int refusals = 0;
            Action answerRefusal = null;
            // The handler calls answerRefusal again, so every message box that appears is clicked
            // and counted. The assertion later requires exactly one.
            answerRefusal = () => Ui.Answer("MessageBoxForm", box => { refusals++; Ui.Click(box, "OK"); answerRefusal(); });
            Ui.Answer("DialogOptions", dialog =>
            {
                // A '?' is refused in the file pattern, so OK brings up one message and the
                // settings stay as they were.
                Ui.Find<TextBox>(dialog, "TextboxNamePattern").Text = "a?b";
                answerRefusal();
                Ui.Click(dialog, "OK");
                dialog.Close();
            });
            CaptureTests.Execute(window, "ButtonSettings", 2500);
            Ui.Run(() =>
            {
                Assert.Equal(1, refusals);
                // No DialogOptions may remain open after the refused OK and the close.
                Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), form => form is DialogOptions);
                // Reload rereads the persisted values; only the first OK's pattern and folder may
                // have been stored.
                Settings.Default.Reload();
                Assert.Equal("pic[i]", Settings.Default.DefaultFilePattern);
                Assert.Equal(folder, Settings.Default.DefaultSaveLocation);
                Assert.Equal(Color.Teal.ToArgb(), window.ActiveCapture.BackColor.ToArgb());
                window.Close();
            });
        }

        [Fact]
        public void OptionsRefuseAnIllegalPatternAMissingFolderAndTheTransparencyKeyShowAChosenColourThenResetToDefaults()
        {
            Ui.NewMainWindow();
            var shown = new System.Collections.Generic.List<string>();
            // Each call prepares the answer for one message box: it records the box's text in
            // shown and clicks the given button.
            Action<string> answer = button => Ui.Answer("MessageBoxForm", box =>
            {
                shown.Add(Ui.MessageText(box));
                Ui.Click(box, button);
            });
            DialogOptions options = null;
            Ui.Run(() =>
            {
                // Shown with Show rather than ShowDialog, so the test can keep working with the
                // dialog between steps.
                options = new DialogOptions();
                options.Show();
                Ui.Find<TabControl>(options, "TabsOptions").SelectedIndex = 1;
                Ui.Find<TextBox>(options, "TextboxNamePattern").Text = "a?b";
            });
            answer("OK");
            Ui.Run(() => Ui.Click(options, "OK"));
            Ui.Run(options.Close);
            Ui.Pump(500);
            Ui.Run(() =>
            {
                // After the refused OK and a Close, the dialog must still be visible.
                Assert.True(options.Visible);
                Ui.Find<TextBox>(options, "TextboxNamePattern").Text = "ab";
                // A path that does not exist must be refused with the missing-folder message,
                // which ends with the path itself.
                Ui.Find<TextBox>(options, "TextboxDefaultLocation").Text = "/no/such/folder";
            });
            answer("OK");
            Ui.Run(() => Ui.Click(options, "OK"));
            Ui.Run(options.Close);
            Ui.Pump(500);

            // The private overlay colour dialog is set to the TransparencyKey colour. Choosing it
            // must bring up the invalid-colour notice and leave OverlayColor unchanged.
            Ui.Run(() => ((ColorDialog)typeof(DialogOptions).GetField("ColorDialogOverlay", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(options)).Color = Settings.Default.TransparencyKey);
            Ui.Answer("Color", dialog => Ui.Click(dialog, "OK"));
            answer("OK");
            Color overlay = Settings.Default.OverlayColor;
            Ui.Run(() =>
            {
                Ui.Find<TabControl>(options, "TabsOptions").SelectedIndex = 0;
                Ui.Find<Button>(options, "BttOverlayColor").PerformClick();
            });
            Ui.Pump(500);
            Ui.Run(() => Assert.Equal(overlay, Settings.Default.OverlayColor));

            // A colour accepted from the background dialog must show at once as the BttBgColor
            // button's BackColor.
            Ui.Run(() => ((ColorDialog)typeof(DialogOptions).GetField("ColorDialogBackground", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(options)).Color = Color.Teal);
            Ui.Answer("Color", dialog => Ui.Click(dialog, "OK"));
            Ui.Run(() => Ui.Find<Button>(options, "BttBgColor").PerformClick());
            Ui.Pump(500);
            Ui.Run(() => Assert.Equal(Color.Teal.ToArgb(), Ui.Find<Button>(options, "BttBgColor").BackColor.ToArgb()));

            // The reset is confirmed with Yes.
            answer("Yes");
            Ui.Run(() =>
            {
                // Setting 11 and Gif just before the reset lets the checks below show that the
                // controls themselves return to 10 and Png, not only the settings.
                Ui.Find<NumericUpDown>(options, "NumericBoxUndoStates").Value = 11;
                Ui.Find<ComboBox>(options, "ComboboxDefaultFormat").SelectedItem = ImageFormat.Gif;
                Ui.Find<Button>(options, "BttReset").PerformClick();
            });
            Ui.Pump(500);
            Ui.Run(() =>
            {
                // Only the first three messages are compared, in order: pattern error, missing
                // folder with its path appended, then invalid colour.
                Assert.Equal(new[] { Const.OPTIONS_FILEPATTERN_ERROR_TEXT, Const.OPTIONS_DIRECTORYNOTEXIST_ERROR_TEXT + "/no/such/folder", Const.DIALOG_NOTICE_INVALIDCOLOR_TEXT }, shown.Take(3));
                Assert.Equal("Capture [yyyy]-[MM]-[dd] [i]", Settings.Default.DefaultFilePattern);
                Assert.Equal(Settings.Default.DefaultFilePattern, Ui.Find<TextBox>(options, "TextboxNamePattern").Text);
                Assert.Equal(10, Ui.Find<NumericUpDown>(options, "NumericBoxUndoStates").Value);
                Assert.Equal(ImageFormat.Png, Ui.Find<ComboBox>(options, "ComboboxDefaultFormat").SelectedItem);
                Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.Personal), Settings.Default.DefaultSaveLocation);
                options.Dispose();
            });
        }

        [Fact]
        public void AboutShowsTheVersionAndLinksTheSite()
        {
            MainWindow window = Ui.NewMainWindow();
            // Calling Opened here empties the log, so later reads see only this test's addresses.
            Opened();
            string version = null;
            Ui.Answer("DialogAbout", about =>
            {
                version = Ui.Find<Label>(about, "VersionLabel").Text;
                LinkLabel link = Ui.Find<LinkLabel>(about, "LabelSnipSnipSite");
                // The click target is 5 pixels in from the link's left edge at half its height, in
                // screen coordinates.
                Point at = link.PointToScreen(new Point(5, link.Height / 2));
                Ui.Xdotool("mousemove " + at.X + " " + at.Y + " click 1");
                // The pause and DoEvents let pending window messages be processed before the
                // dialog closes.
                System.Threading.Thread.Sleep(800);
                Application.DoEvents();
                about.Close();
            });
            CaptureTests.Execute(window, "ButtonAbout", 2000);
            // The label joins the short version with the full build number.
            Assert.Equal("Version 1.0 (Build 1.0.0.0)", version);
            Assert.Equal(new[] { "http://www.softwaresite.example" }, Opened());
            Ui.Run(window.Close);
        }

        [Fact]
        public void HelpOpensTheHelpPageFromTheRibbonAndItsShortcut()
        {
            MainWindow window = Ui.NewMainWindow();
            Opened();
            // Any message box shown during help is simply closed.
            Ui.Answer("MessageBoxForm", box => box.Close());
            CaptureTests.Execute(window, "ButtonHelp");
            // The ribbon button and F1 must each open the help address once; the Opened calls
            // clear the log in between.
            Assert.Equal(new[] { "http://www.softwaresite.example/help" }, Opened());
            Ui.Key(window, "F1");
            Assert.Equal(new[] { "http://www.softwaresite.example/help" }, Opened());
            Ui.Run(window.Close);
        }

        /// <summary>The addresses the browser stand-in was asked to open since the last call.</summary>
        private static string[] Opened()
        {
            // The pause gives recent actions time to reach the log before it is read.
            System.Threading.Thread.Sleep(800);
            string log = Environment.GetEnvironmentVariable("XDG_OPEN_LOG");
            string[] addresses = File.Exists(log) ? File.ReadAllLines(log) : new string[0];
            // Deleting the log makes the next call return only newer entries; when no log exists,
            // the result is empty.
            File.Delete(log);
            return addresses;
        }

        [Theory]
        [InlineData("1.0.0.0\nhttp://www.softwaresite.example/download\n", "You have the latest version.")]
        [InlineData("not a version\n", "The check for updates failed: ")]
        [InlineData("1.0.0.10\nhttp://www.softwaresite.example/download\n", "Version 1.0.0.10 is available.")]
        public void TheUpdateCheckComparesTheServersVersion(string answer, string expected)
        {
            Opened();
            string file = Path.GetTempFileName();
            File.WriteAllText(file, answer);
            // A random port from 18000 to 18999 makes a clash with a port still held by an earlier
            // run less likely.
            int port = 18000 + new Random().Next(1000);
            // The update-server script under SNIPSNIP_ROOT is started with the port and the answer
            // file; the pause lets it come up before the check.
            Process server = Process.Start("python3", Path.Combine(Environment.GetEnvironmentVariable("SNIPSNIP_ROOT"), "stubs/update-server.py") + " " + port + " " + file);
            System.Threading.Thread.Sleep(800);
            string shown = null;
            // Requests made through the default proxy now reach the local server on that port.
            Ui.Run(() => WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port));
            Ui.Answer("MessageBoxForm", box =>
            {
                shown = Ui.MessageText(box);
                // Clicks Yes when the box offers it, otherwise OK. The final check expects the
                // download address to be opened only in the newer-version case.
                Ui.Click(box, box.Controls.OfType<Button>().Any(button => button.Text.Contains("Yes")) ? "Yes" : "OK");
            });
            Ui.Run(() =>
            {
                using (var about = new DialogAbout())
                {
                    about.CheckForUpdate(false);
                }
            });
            // The server is killed before asserting, so a failing assertion does not leave it
            // running.
            server.Kill();
            Assert.StartsWith(expected, shown);
            Assert.Equal(expected.StartsWith("Version") ? new[] { "http://www.softwaresite.example/download" } : new string[0], Opened());
        }
    }
}
