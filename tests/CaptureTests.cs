namespace SnipSnip.Tests
{
    using System.Drawing;
    using System.Reflection;
    using System.Windows.Forms;
    using SnipSnip.Forms;
    using Xunit;

    public class CaptureTests
    {
        /// <summary>Chooses the ribbon command as a user does and waits for it to run.</summary>
        internal static void Execute(MainWindow window, string command, int wait = 600)
        {
            Ui.Run(() => StartTests.Item(window, command).PerformClick());
            Ui.Pump(wait);
        }

        [Fact]
        public void CaptureAllTakesTheScreenWithoutTheMainWindow()
        {
            Ui.Background(Color.FromArgb(0, 200, 0));
            Form red = Ui.ColourWindow(Color.FromArgb(200, 0, 0), new Rectangle(100, 100, 200, 150));
            MainWindow window = Ui.NewMainWindow();
            Point location = window.Location;
            Execute(window, "ButtonCaptureAll");
            Ui.Run(() =>
            {
                Bitmap image = window.ActiveCapture.Image;
                Assert.Equal(Screen.PrimaryScreen.Bounds.Size, image.Size);
                Assert.Equal(Color.FromArgb(200, 0, 0).ToArgb(), image.GetPixel(150, 150).ToArgb());
                Assert.Equal(Color.FromArgb(0, 200, 0).ToArgb(), image.GetPixel(700, 600).ToArgb());
                Assert.Equal(location, window.Location);
                Assert.StartsWith("* Untitled", window.Text);
                window.Close();
                red.Close();
            });
        }
    }
}
