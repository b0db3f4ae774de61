/*
 * Tests what a fresh main window shows and that settings survive a save. One test requires a
 * ribbon menu item for every RibbonMarkupCommands value and checks the empty-window title and
 * status text. The other saves a few settings and reads them back through a new Settings instance.
 * Menu and Item, which other tests can call, find the menu strip inside the control named ribbon
 * and search every nesting level through Flatten.
 */
namespace SnipSnip.Tests
{
    using System;
    using System.Linq;
    using System.Windows.Forms;
    using Xunit;

    public class StartTests
    {
        [Fact]
        public void MainWindowStartsWithEveryRibbonCommandAndNoImage()
        {
            var window = Ui.NewMainWindow();
            Ui.Run(() =>
            {
                // Flattening makes commands in drop-down submenus count too. Every enum value
                // needs an item with its exact name and non-empty text.
                var items = Menu(window).Items.Cast<ToolStripItem>().SelectMany(Flatten).ToList();
                foreach (RibbonMarkupCommands command in Enum.GetValues(typeof(RibbonMarkupCommands)))
                {
                    Assert.Contains(items, item => item.Name == command.ToString() && item.Text.Length > 0);
                }

                Assert.Equal("* Untitled - SnipSnip", window.Text);
                Assert.Equal("No image", Ui.Find<StatusStrip>(window, "StatusBarMainWindow").Items["StatusItemResolution"].Text);
                window.Close();
            });
        }

        [Fact]
        public void SettingsColoursIncludedSurviveASaveAndARestart()
        {
            Ui.Run(() =>
            {
                // Deleting the per-user config file starts from defaults, which the DarkOrange
                // check on HighlightColor relies on.
                System.IO.File.Delete(System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.PerUserRoamingAndLocal).FilePath);
                var settings = new Properties.Settings();
                Assert.Equal(System.Drawing.Color.DarkOrange.ToArgb(), settings.HighlightColor.ToArgb());
                settings.OverlayColor = System.Drawing.Color.Teal;
                settings.UndoHistory = 7;
                settings.ShortcutCopy = Keys.Control | Keys.Insert;
                settings.Save();

                // A second instance reads the saved file and acts as a restart. Values left
                // untouched keep their defaults, and Reset at the end returns them to defaults.
                var restarted = new Properties.Settings();
                Assert.Equal(System.Drawing.Color.Teal.ToArgb(), restarted.OverlayColor.ToArgb());
                Assert.Equal(7, restarted.UndoHistory);
                Assert.Equal(Keys.Control | Keys.Insert, restarted.ShortcutCopy);
                Assert.Equal(System.Drawing.Color.DarkOrange.ToArgb(), restarted.HighlightColor.ToArgb());
                Assert.Equal("Capture [yyyy]-[MM]-[dd] [i]", restarted.DefaultFilePattern);
                restarted.Reset();
            });
        }

        internal static MenuStrip Menu(Form window)
        {
            // Single throws unless exactly one control named ribbon, holding exactly one
            // MenuStrip, exists.
            return window.Controls.Find("ribbon", true).Single().Controls.OfType<MenuStrip>().Single();
        }

        internal static ToolStripItem Item(Form window, string name)
        {
            return Menu(window).Items.Cast<ToolStripItem>().SelectMany(Flatten).Single(item => item.Name == name);
        }

        private static System.Collections.Generic.IEnumerable<ToolStripItem> Flatten(ToolStripItem item)
        {
            var menuItem = item as ToolStripMenuItem;
            // Depth-first, with each parent before its children. Items that are not a
            // ToolStripMenuItem have no drop-down and yield only themselves.
            var children = menuItem == null ? Enumerable.Empty<ToolStripItem>() : menuItem.DropDownItems.Cast<ToolStripItem>().SelectMany(Flatten);
            return new[] { item }.Concat(children);
        }
    }
}
