/*
 * Drives the main window's capture commands the way a user would: it clicks ribbon items, presses
 * shortcut keys and moves the real pointer with xdotool. It then checks the captured bitmap's size
 * and sampled pixel colours against a coloured window placed at known screen coordinates. Execute
 * and NewImage are the shared path: a command is clicked, then NewImage polls until ActiveCapture
 * holds a different Bitmap object. Where a command opens an overlay, helper or message box,
 * Ui.Answer is called with that form's name before the command runs. Each test closes the main
 * window and kills the coloured window's process at its end, and EditTests reuses both helpers.
 */
namespace SnipSnip.Tests
{
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;
    using SnipSnip.Forms;
    using Xunit;

    public class CaptureTests
    {
        /// <summary>
        /// Colours are compared through ToArgb, so a pixel matches only when alpha and all three
        /// channels agree exactly.
        /// </summary>
        private static readonly Color Red = Color.FromArgb(200, 0, 0);
        private static readonly Color Green = Color.FromArgb(0, 200, 0);

        /// <summary>Chooses the ribbon command as a user does and waits for it to run.</summary>
        internal static void Execute(MainWindow window, string command, int wait = 600)
        {
            // PerformClick only runs the item's click handler, and the ribbon in this document
            // queues the command from that handler with BeginInvoke, so the command has not yet
            // run when PerformClick returns. The wait, 600 ms unless given, covers that, and
            // commands that open a dialog or overlay pass a longer one.
            Ui.Run(() => StartTests.Item(window, command).PerformClick());
            Ui.Pump(wait);
        }

        /// <summary>Waits until the window shows another image than the given one.</summary>
        internal static Bitmap NewImage(MainWindow window, Bitmap old, int seconds = 10)
        {
            Bitmap image = old;
            // Bitmaps are compared by reference, so only a new Bitmap object ends the wait, not
            // pixels changed in place. With 50 ms per round, the default 10 seconds allows 200
            // polls. On timeout the old image comes back, which is null when old is null, so
            // callers that use the result then fail.
            for (int i = 0; i < seconds * 20 && image == old; i++)
            {
                Ui.Pump(50);
                Ui.Run(() => image = window.ActiveCapture.Image);
            }

            return image;
        }

        private static void AssertAll(Bitmap image, Color colour)
        {
            // Samples every seventh pixel in both directions rather than all of them. For a 200 by
            // 150 image that is x 0 to 196 and y 0 to 147, 29 by 22 checks.
            for (int x = 0; x < image.Width; x += 7)
            {
                for (int y = 0; y < image.Height; y += 7)
                {
                    Assert.Equal(colour.ToArgb(), image.GetPixel(x, y).ToArgb());
                }
            }
        }

        [Fact]
        public void CaptureAllTakesTheScreenWithoutTheMainWindow()
        {
            Ui.Background(Green);
            // The red window covers screen x 100 to 299 and y 100 to 249, the same in every test
            // here.
            Process red = Ui.ColourWindow(Red, new Rectangle(100, 100, 200, 150));
            MainWindow window = Ui.NewMainWindow();
            Point location = window.Location;
            Execute(window, "ButtonCaptureAll");
            Ui.Run(() =>
            {
                Bitmap image = window.ActiveCapture.Image;
                // A full-screen capture has the primary screen's size, and screen (150, 150) lies
                // inside the red window.
                Assert.Equal(Screen.PrimaryScreen.Bounds.Size, image.Size);
                Assert.Equal(Red.ToArgb(), image.GetPixel(150, 150).ToArgb());
                // Image pixels map one to one onto screen pixels, so 100 pixels right of and below
                // the main window's corner must show the green background, which shows the main
                // window was not captured. The window must also be back where it was.
                Assert.Equal(Green.ToArgb(), image.GetPixel(location.X + 100, location.Y + 100).ToArgb());
                Assert.Equal(location, window.Location);
                // The new capture is unsaved: the title carries an asterisk, both save commands
                // are enabled, and so is the pen tool now that there is an image.
                Assert.Equal("* Untitled - SnipSnip", window.Text);
                Assert.True(window.SaveEnabled && window.SaveAsEnabled);
                Assert.True(StartTests.Item(window, "ToggleButtonPen").Enabled);
                window.Close();
                red.Kill();
            });
        }

        [Fact]
        public void DelayedCaptureAllWaitsForTheDelayFromItsShortcut()
        {
            MainWindow window = Ui.NewMainWindow();
            var watch = Stopwatch.StartNew();
            // The shift+F2 shortcut must start the delayed full-screen capture. An elapsed time
            // between 1 and 8 seconds shows that it waited, and the mode must be stored as the
            // quick-snip mode.
            Ui.Key(window, "shift+F2");
            Bitmap image = NewImage(window, null);
            Assert.NotNull(image);
            Assert.InRange(watch.ElapsedMilliseconds, 1000, 8000);
            Ui.Run(() => Assert.Equal("CaptureAllDelay", Properties.Settings.Default.QuickSnipMode));
            Ui.Run(window.Close);
        }

        [Fact]
        public void CaptureAreaTakesExactlyTheDraggedRectangle()
        {
            Ui.Background(Green);
            Process red = Ui.ColourWindow(Red, new Rectangle(100, 100, 200, 150));
            MainWindow window = Ui.NewMainWindow();
            // The drag runs from screen (250, 200) through (300, 250) to (350, 300), so the area
            // is 100 by 100 with its origin at (250, 200).
            Ui.Answer("CaptureFormOverlay", overlay => Ui.Xdotool("mousemove 250 200 mousedown 1 mousemove 300 250 mousemove 350 300 mouseup 1"));
            Execute(window, "ButtonCaptureArea");
            Bitmap image = NewImage(window, null);
            Ui.Run(() =>
            {
                Assert.Equal(new Size(100, 100), image.Size);
                // Image (49, 49) is screen (299, 249), the red window's last pixel in both
                // directions. One step right (300) or down (250) leaves the window, so these
                // checks fail if the rectangle is off by one. Image (0, 0) is screen (250, 200),
                // inside the red window.
                Assert.Equal(Red.ToArgb(), image.GetPixel(49, 49).ToArgb());
                Assert.Equal(Green.ToArgb(), image.GetPixel(50, 49).ToArgb());
                Assert.Equal(Green.ToArgb(), image.GetPixel(49, 50).ToArgb());
                Assert.Equal(Red.ToArgb(), image.GetPixel(0, 0).ToArgb());
                window.Close();
                red.Kill();
            });
        }

        [Fact]
        public void CaptureWindowTakesTheWindowUnderTheCursorOnTheHotKey()
        {
            Process red = Ui.ColourWindow(Red, new Rectangle(100, 100, 200, 150));
            MainWindow window = Ui.NewMainWindow();
            // The pointer stays off the diagonal on which mono places each new overlay, which
            // ignores the pointer on itself.
            Ui.Answer("CaptureFormObjectHelper", overlay => Ui.Xdotool("mousemove 120 240 sleep 0.3 key ctrl+space"));
            Execute(window, "ButtonCaptureWindow");
            Bitmap image = NewImage(window, null);
            Ui.Run(() =>
            {
                // The pointer at (120, 240) is inside the red window, so the hot key must capture
                // exactly that 200 by 150 window and nothing around it, and the main window must
                // end in its normal state.
                Assert.Equal(new Size(200, 150), image.Size);
                AssertAll(image, Red);
                Assert.Equal(FormWindowState.Normal, window.WindowState);
                window.Close();
                red.Kill();
            });
        }

        [Fact]
        public void DelayedCaptureObjectTakesWhatIsUnderTheCursorWhenTheDelayRunsOut()
        {
            Process red = Ui.ColourWindow(Red, new Rectangle(100, 100, 200, 150));
            MainWindow window = Ui.NewMainWindow();
            // The pointer is placed on the red window before the command starts, and no answer
            // moves it or presses a key, so only the end of the delay can finish this capture.
            Ui.Xdotool("mousemove 120 240");
            Execute(window, "ButtonCaptureObjectDelay");
            Bitmap image = NewImage(window, null);
            Ui.Run(() =>
            {
                Assert.Equal(new Size(200, 150), image.Size);
                AssertAll(image, Red);
                Assert.Equal("CaptureObjectDelay", Properties.Settings.Default.QuickSnipMode);
                window.Close();
                red.Kill();
            });
        }

        [Fact]
        public void TheCancelKeyEndsAWindowCaptureAndKeepsTheImage()
        {
            MainWindow window = Ui.NewMainWindow();
            Execute(window, "ButtonCaptureAll");
            // A full-screen capture first, so there is an image that Escape must leave in place.
            Bitmap before = NewImage(window, null);
            Ui.Answer("CaptureFormObjectHelper", overlay => Ui.Xdotool("key Escape"));
            // The longer wait gives the helper time to open and receive Escape.
            Execute(window, "ButtonCaptureObject", 1500);
            Ui.Run(() =>
            {
                // Assert.Same needs the very same Bitmap object, so even an equal copy would fail.
                // No CaptureFormObjectHelper may be left open.
                Assert.Same(before, window.ActiveCapture.Image);
                Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is CaptureFormObjectHelper);
                window.Close();
            });
        }

        [Fact]
        public void EscapeOnTheAreaOverlayCapturesNothing()
        {
            MainWindow window = Ui.NewMainWindow();
            Point location = window.Location;
            string title = null;
            Ui.Run(() => title = window.Text);
            // Registers the overlay's answer and starts an area capture together, so both runs
            // below do the same. windowfocus --sync on the overlay's handle makes the Escape go to
            // the overlay rather than the main window.
            Action escape = () =>
            {
                Ui.Answer("CaptureFormOverlay", overlay => Ui.Xdotool("sleep 0.3 windowfocus --sync " + overlay.Handle.ToInt64() + " sleep 0.3 key Escape"));
                Execute(window, "ButtonCaptureArea", 2000);
            };
            escape();
            // With no image yet, Escape must leave image, title and location as they were. The
            // three values are compared as one array, so any single difference fails.
            Ui.Run(() => Assert.Equal(new object[] { null, title, location }, new object[] { window.ActiveCapture.Image, window.Text, window.Location }));

            Execute(window, "ButtonCaptureAll");
            Bitmap before = NewImage(window, null);
            // The capture is saved into a fresh folder, and the title read after the save must
            // survive the second Escape unchanged.
            Ui.Run(() => Properties.Settings.Default.DefaultSaveLocation = FileTests.NewFolder());
            Ui.Key(window, "ctrl+s");
            Ui.Run(() => title = window.Text);
            escape();
            Ui.Run(() =>
            {
                // The second Escape must keep the same Bitmap and add no undo step.
                Assert.Same(before, window.ActiveCapture.Image);
                Assert.Equal(title, window.Text);
                Assert.False(window.UndoEnabled);
                window.Close();
            });
        }

        [Fact]
        public void ThePointerOnTheWindowOverlayLeavesItDescribingTheWindowBelow()
        {
            Process red = Ui.ColourWindow(Red, new Rectangle(100, 100, 200, 150));
            MainWindow window = Ui.NewMainWindow();
            string name = null;
            Rectangle bounds = Rectangle.Empty;
            // The label's text and the overlay's bounds are read in FormClosing, while the overlay
            // still exists, and are checked only after it has gone.
            Ui.Answer("CaptureFormObjectHelper", overlay =>
            {
                overlay.FormClosing += (sender, e) =>
                {
                    name = Ui.Find<Label>(overlay, "LabelWindowName").Text;
                    bounds = overlay.Bounds;
                };
                // The pointer first rests on the red window, then moves to x 110 and half the
                // overlay's height above y 100, the red window's top edge, before Escape ends the
                // capture.
                Ui.Xdotool("mousemove 120 240 sleep 1 mousemove 110 " + (100 - (overlay.Height / 2)) + " sleep 1 key Escape");
            });
            Execute(window, "ButtonCaptureWindow", 3000);
            Ui.Run(() =>
            {
                // The label must name the display rather than the red window. The overlay's
                // bottom-left corner must sit on the red window's top-left corner, (100, 100).
                Assert.StartsWith("Display ", name);
                Assert.Equal(new Point(100, 100), new Point(bounds.Left, bounds.Bottom));
                window.Close();
                red.Kill();
            });
        }

        [Fact]
        public void QuickCaptureRepeatsTheLastCaptureMode()
        {
            Process red = Ui.ColourWindow(Red, new Rectangle(100, 100, 200, 150));
            MainWindow window = Ui.NewMainWindow();
            // With QuickSnipMode set to CaptureObject, F5 must repeat an object capture, and the
            // 200 by 150 size shows that the red window under the pointer was taken.
            Ui.Run(() => Properties.Settings.Default.QuickSnipMode = "CaptureObject");
            Ui.Answer("CaptureFormObjectHelper", overlay => Ui.Xdotool("mousemove 120 240 sleep 0.3 key ctrl+space"));
            Ui.Key(window, "F5");
            Bitmap image = NewImage(window, null);
            Ui.Run(() =>
            {
                Assert.Equal(new Size(200, 150), image.Size);
                window.Close();
                red.Kill();
            });
        }

        [Fact]
        public void TheCursorIsDrawnOnlyWhenAskedAndNeverIntoAnArea()
        {
            Process red = Ui.ColourWindow(Red, new Rectangle(100, 100, 200, 150));
            MainWindow window = Ui.NewMainWindow();
            Ui.Xdotool("mousemove 150 150");
            Ui.Pump(300);
            // Looks at a 40 by 40 block starting 10 pixels above and left of the pointer, and any
            // pixel that is not red counts as the cursor. With the pointer at (150, 150) the block
            // spans x and y 140 to 179, all inside the red window.
            Func<Bitmap, Point, bool> cursorShown = (image, pointer) => Enumerable.Range(pointer.X - 10, 40).Any(x => Enumerable.Range(pointer.Y - 10, 40).Any(y => image.GetPixel(x, y).ToArgb() != Red.ToArgb()));

            Execute(window, "ButtonCaptureAll");
            // This capture is taken before the cursor check box is executed, so its block must
            // stay all red.
            Bitmap plain = NewImage(window, null);
            Ui.Run(() => Assert.False(cursorShown(plain, new Point(150, 150))));

            Execute(window, "CheckboxCursor");
            Ui.Run(() => Assert.True(Properties.Settings.Default.CaptureMouseCursor));
            Execute(window, "ButtonCaptureAll");
            // NewImage is given the previous image so that it waits for this capture's new Bitmap.
            Bitmap withCursor = NewImage(window, plain);
            Ui.Run(() => Assert.True(cursorShown(withCursor, new Point(150, 150))));

            // The area runs from screen (100, 100) to (300, 250), so the pointer's final (150,
            // 150) falls at image (50, 50). Its block, 40 to 79, lies inside the 200 by 150 image
            // and must still be all red although the cursor option is on.
            Ui.Answer("CaptureFormOverlay", overlay => Ui.Xdotool("mousemove 100 100 mousedown 1 mousemove 200 200 mousemove 300 250 mouseup 1 mousemove 150 150"));
            Execute(window, "ButtonCaptureAreaDelay");
            Bitmap area = NewImage(window, withCursor);
            Ui.Run(() =>
            {
                Assert.False(cursorShown(area, new Point(50, 50)));
                window.Close();
                red.Kill();
            });
        }

        [Fact]
        public void AnEmptyWindowRectangleGivesTheNoWindowMessage()
        {
            MainWindow window = Ui.NewMainWindow();
            string message = null;
            Ui.Answer("CaptureFormObjectHelper", overlay =>
            {
                var helper = typeof(CaptureFormObjectHelper);
                // Reflection sets the private windowRectangle to a default Rect and calls
                // EndCapture(true) directly, so the capture ends with an empty rectangle and no
                // pointer moves.
                helper.GetField("windowRectangle", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(overlay, new ExternalAPIs.User32Api.Rect());
                helper.GetMethod("EndCapture", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(overlay, new object[] { true });
            });
            Ui.Answer("MessageBoxForm", box => { message = box.Text; box.Close(); });
            Execute(window, "ButtonCaptureWindow", 1500);
            Ui.Run(() =>
            {
                // A message box captioned SnipSnip must appear, and no image may be set.
                Assert.Equal("SnipSnip", message);
                Assert.Null(window.ActiveCapture.Image);
                window.Close();
            });
        }
    }
}
