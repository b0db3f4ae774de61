/*
 * Tests the editing tools on a known picture. WithImage captures a white window with a blue
 * top-left quarter as a 200 by 150 image; each test then runs tools through ribbon items,
 * shortcuts, dialogs and real pointer drags and checks pixels, sizes, undo state and status-bar
 * texts. Drags are given in image coordinates, and OnScreen turns them into screen points from the
 * panel's zoom, centring and scroll position, so they stay right at any zoom. Each dialog's answer
 * is registered with Ui.Answer before the command that opens it. Reflection reaches private fields
 * and handlers that the window does not expose.
 */
namespace SnipSnip.Tests
{
    using System;
    using System.Drawing;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;
    using SnipSnip.Forms;
    using Xunit;

    public class EditTests
    {
        private static readonly Color White = Color.FromArgb(255, 255, 255);

        /// <summary>
        /// A main window showing a 200 by 150 capture of a window that is white, with a blue
        /// top-left quarter.
        /// </summary>
        internal static MainWindow WithImage()
        {
            // The window spans screen x 100 to 299 and y 100 to 249, and the drag below covers
            // exactly that area. The window is killed once the capture is in, so later screen
            // contents do not matter.
            System.Diagnostics.Process shown = Ui.ColourWindow(White, new Rectangle(100, 100, 200, 150), Color.Blue);
            MainWindow window = Ui.NewMainWindow();
            Ui.Answer("CaptureFormOverlay", overlay => Ui.Xdotool("mousemove 100 100 mousedown 1 mousemove 200 200 mousemove 300 250 mouseup 1"));
            CaptureTests.Execute(window, "ButtonCaptureArea");
            CaptureTests.NewImage(window, null);
            shown.Kill();
            Ui.Run(() => Assert.Equal(new Size(200, 150), window.ActiveCapture.Image.Size));
            return window;
        }

        /// <summary>Where a pixel of the image is shown on the screen.</summary>
        internal static Point OnScreen(MainWindow window, int x, int y)
        {
            Point point = Point.Empty;
            Ui.Run(() =>
            {
                var panel = window.ActiveCapture;
                // When the zoomed image is smaller than the panel it is centred, so half the spare
                // width or height is added; otherwise the offset is 0 and the scroll position,
                // negative once scrolled, shifts the point. For example, a 500-pixel-wide panel at
                // 120% shows the 200-pixel image 240 wide, so left is 130 and image x 90 lands at
                // 130 + ceil(108) = 238 in the panel.
                int left = panel.ZoomedSize.Width < panel.Width ? (panel.Width - (int)panel.ZoomedSize.Width) / 2 : 0;
                int top = panel.ZoomedSize.Height < panel.Height ? (panel.Height - (int)panel.ZoomedSize.Height) / 2 : 0;
                // Math.Ceiling rounds the scaled coordinate up so the point falls inside the
                // wanted image pixel at fractional zooms. At 120%, pixel 1 spans 1.2 to 2.4 and
                // ceil gives 2, where rounding down would give 1, inside pixel 0.
                point = panel.PointToScreen(new Point(left + panel.AutoScrollPosition.X + (int)System.Math.Ceiling(x * panel.Zoom), top + panel.AutoScrollPosition.Y + (int)System.Math.Ceiling(y * panel.Zoom)));
            });
            return point;
        }

        internal static void Drag(MainWindow window, Point from, Point to)
        {
            Point start = OnScreen(window, from.X, from.Y), end = OnScreen(window, to.X, to.Y);
            // The pointer stops at the midpoint between start and end, with pauses between steps,
            // so the tool sees a move with the button down before the release. The drawing is then
            // given 1.5 seconds.
            Ui.Xdotool(string.Format("mousemove {0} {1} sleep 0.2 mousedown 1 sleep 0.2 mousemove {2} {3} sleep 0.2 mousemove {4} {5} sleep 0.2 mouseup 1", start.X, start.Y, (start.X + end.X) / 2, (start.Y + end.Y) / 2, end.X, end.Y));
            Ui.Pump(1500);
        }

        private static Color Pixel(MainWindow window, int x, int y)
        {
            Color colour = Color.Empty;
            Ui.Run(() => colour = window.ActiveCapture.Image.GetPixel(x, y));
            return colour;
        }

        private static string Status(MainWindow window, string item)
        {
            string text = null;
            Ui.Run(() => text = Ui.Find<StatusStrip>(window, "StatusBarMainWindow").Items[item].Text);
            return text;
        }

        [Fact]
        public void PenDrawsInThePickedColourAndUndoRedoStepThroughIt()
        {
            MainWindow window = WithImage();
            // The picker's Color is set through its private field. The colour dialog that the
            // stub's Execute opens is answered with OK, so the picker keeps Lime and raises
            // ExecuteEvent, and the window must store that colour as CustomColor.
            Ui.Run(() => ((RibbonLib.Controls.RibbonDropDownColorPicker)typeof(MainWindow).GetField("dropdownColorPicker", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window)).Color = Color.Lime);
            Ui.Answer("Color", dialog => dialog.Controls.OfType<Button>().Single(button => button.Text == "OK").PerformClick());
            CaptureTests.Execute(window, "DropdownColorPicker", 1500);
            Ui.Run(() => Assert.Equal(Color.Lime.ToArgb(), Properties.Settings.Default.CustomColor.ToArgb()));
            CaptureTests.Execute(window, "ToggleButtonPen");
            Assert.Equal("Pen", Status(window, "StatusItemSelectedTool"));
            // A horizontal drag along image row 100 from x 120 to 180 must colour pixel (150,
            // 100), halfway along.
            Drag(window, new Point(120, 100), new Point(180, 100));
            Assert.Equal(Color.Lime.ToArgb(), Pixel(window, 150, 100).ToArgb());
            Ui.Run(() => Assert.True(window.UndoEnabled && !window.RedoEnabled));

            // Undo must restore the white pixel and leave only a redo; redo draws the line again
            // and swaps the two states back.
            Ui.Key(window, "ctrl+z");
            Assert.Equal(White.ToArgb(), Pixel(window, 150, 100).ToArgb());
            Ui.Run(() => Assert.True(!window.UndoEnabled && window.RedoEnabled));
            Ui.Key(window, "ctrl+y");
            Assert.Equal(Color.Lime.ToArgb(), Pixel(window, 150, 100).ToArgb());
            Ui.Run(() => Assert.True(window.UndoEnabled && !window.RedoEnabled));
            Ui.Key(window, "Escape");
            Assert.Equal("No tool selected", Status(window, "StatusItemSelectedTool"));
            Ui.Run(window.Close);
        }

        [Fact]
        public void RectangleAndEllipseDrawTheirOutlineAndAClickDrawsNothing()
        {
            MainWindow window = WithImage();
            CaptureTests.Execute(window, "ToggleButtonRectangle");
            // The rectangle's corners are (110, 80) and (190, 140). Pixel (110, 110) lies on its
            // left edge and must be drawn in the default red, while (150, 110) is inside the
            // outline and stays white.
            Drag(window, new Point(110, 80), new Point(190, 140));
            Assert.Equal(Color.Red.ToArgb(), Pixel(window, 110, 110).ToArgb());
            Assert.Equal(White.ToArgb(), Pixel(window, 150, 110).ToArgb());

            CaptureTests.Execute(window, "ToggleButtonEllipse");
            // Choosing the ellipse must turn the rectangle's toggle off, read here through its
            // private field.
            Ui.Run(() => Assert.False(((RibbonLib.Controls.RibbonToggleButton)typeof(MainWindow).GetField("toggleButtonRectangle", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window)).BooleanValue));
            Drag(window, new Point(120, 90), new Point(180, 130));
            // The ellipse in the box (120, 90) to (180, 130) touches its top edge at (150, 90).
            // Pixel (122, 92) is inside the box's corner but outside the curve, so it stays white.
            Assert.Equal(Color.Red.ToArgb(), Pixel(window, 150, 90).ToArgb());
            Assert.Equal(White.ToArgb(), Pixel(window, 122, 92).ToArgb());

            Bitmap before = null;
            // The check compares against a copy, since comparing with the same Bitmap object would
            // always pass. A zero-length drag at (130, 100) must leave that pixel as it was.
            Ui.Run(() => before = (Bitmap)window.ActiveCapture.Image.Clone());
            Drag(window, new Point(130, 100), new Point(130, 100));
            Ui.Run(() => Assert.Equal(before.GetPixel(130, 100), window.ActiveCapture.Image.GetPixel(130, 100)));
            Ui.Run(window.Close);
        }

        [Fact]
        public void TextIsDrawnWhereClickedAndACancelledTextDrawsNothing()
        {
            MainWindow window = WithImage();
            CaptureTests.Execute(window, "ToggleButtonText");
            Point at = OnScreen(window, 110, 90);
            // The text dialog's answer enters HHH and sets OK. The click at image (110, 90) must
            // then leave some non-white pixel in the 30 by 20 block from there, and the tool must
            // end itself.
            Ui.Answer("ToolDialogText", dialog => { Ui.Find<TextBox>(dialog, "TextboxText").Text = "HHH"; dialog.DialogResult = DialogResult.OK; });
            Ui.Xdotool("mousemove " + at.X + " " + at.Y + " sleep 0.2 click 1");
            Ui.Pump(2000);
            Ui.Run(() =>
            {
                var image = window.ActiveCapture.Image;
                Assert.Contains(Enumerable.Range(110, 30), x => Enumerable.Range(90, 20).Any(y => image.GetPixel(x, y).ToArgb() != White.ToArgb()));
                Assert.Equal("No tool selected", Ui.Find<StatusStrip>(window, "StatusBarMainWindow").Items["StatusItemSelectedTool"].Text);
                window.Close();
            });
        }

        [Fact]
        public void CropKeepsTheDraggedRectangleWhenZoomedAndEndsTheTool()
        {
            MainWindow window = WithImage();
            CaptureTests.Execute(window, "ButtonZoomIn");
            CaptureTests.Execute(window, "ButtonZoomIn");
            // Each zoom-in adds 10 percent, so two take 100% to 120%.
            Assert.Equal("120%", Status(window, "StatusItemZoom"));
            CaptureTests.Execute(window, "ToggleButtonCrop");
            // The crop rectangle is (90, 60) to (130, 100), which is 40 by 40 image pixels.
            Drag(window, new Point(90, 60), new Point(130, 100));
            Ui.Run(() =>
            {
                var image = window.ActiveCapture.Image;
                // At 120% a screen pixel is five sixths of an image pixel, so the edges may round by one.
                Assert.InRange(image.Width, 39, 41);
                Assert.InRange(image.Height, 39, 41);
                // The blue quarter ends before x 100 and y 75. With the crop's origin at (90, 60),
                // image (8, 13) is original (98, 73), still blue, and (12, 17) is (102, 77), which
                // is white. Both lie two pixels from the edge, so rounding by one cannot flip
                // them.
                Assert.Equal(Color.Blue.ToArgb(), image.GetPixel(8, 13).ToArgb());
                Assert.Equal(White.ToArgb(), image.GetPixel(12, 17).ToArgb());
                Assert.Equal("No tool selected", Ui.Find<StatusStrip>(window, "StatusBarMainWindow").Items["StatusItemSelectedTool"].Text);
                // The resolution in the status bar must follow the cropped size, written as width
                // x height.
                Assert.Equal(image.Width + " x " + image.Height, Ui.Find<StatusStrip>(window, "StatusBarMainWindow").Items["StatusItemResolution"].Text);
            });

            // A rectangle reaching past the image keeps only its part inside the image.
            Size before = Size.Empty;
            Ui.Run(() => before = window.ActiveCapture.Image.Size);
            CaptureTests.Execute(window, "ToggleButtonCrop");
            // The drag runs from (20, 20) to 20 pixels past the bottom-right corner, so only width
            // - 20 by height - 20 may remain.
            Drag(window, new Point(20, 20), new Point(before.Width + 20, before.Height + 20));
            Ui.Run(() =>
            {
                Assert.Equal(new Size(before.Width - 20, before.Height - 20), window.ActiveCapture.Image.Size);
                window.Close();
            });
        }

        [Fact]
        public void RotateAndFlipTurnTheImage()
        {
            MainWindow window = WithImage();
            CaptureTests.Execute(window, "ButtonRotate90");
            // Rotating 90 degrees turns 200 by 150 into 150 by 200 and carries the blue top-left
            // corner to the top-right, (149, 0). Rotating 270 degrees turns it back, so blue is at
            // (0, 0) again.
            Ui.Run(() => Assert.Equal(new Size(150, 200), window.ActiveCapture.Image.Size));
            Assert.Equal(Color.Blue.ToArgb(), Pixel(window, 149, 0).ToArgb());
            CaptureTests.Execute(window, "ButtonRotate270");
            Assert.Equal(Color.Blue.ToArgb(), Pixel(window, 0, 0).ToArgb());
            // Flipping vertically moves blue to the bottom-left, (0, 149), and flipping
            // horizontally then moves it to the bottom-right, (199, 149).
            CaptureTests.Execute(window, "ButtonFlipVertically");
            Assert.Equal(Color.Blue.ToArgb(), Pixel(window, 0, 149).ToArgb());
            CaptureTests.Execute(window, "ButtonFlipHorizontally");
            Assert.Equal(Color.Blue.ToArgb(), Pixel(window, 199, 149).ToArgb());
            Ui.Run(window.Close);
        }

        [Fact]
        public void ResizeKeepsTheRatioOnlyWhenAsked()
        {
            MainWindow window = WithImage();
            Ui.Answer("ToolDialogResize", dialog =>
            {
                // With the ratio box unticked only the height changes, so 200 by 150 must become
                // 200 by 30.
                Ui.Find<CheckBox>(dialog, "CboxMaintainRatio").Checked = false;
                Ui.Find<NumericUpDown>(dialog, "NumericBoxHeight").Value = 30;
                Ui.Find<Button>(dialog, "BttOk").PerformClick();
            });
            Ui.Key(window, "ctrl+shift+r");
            Ui.Pump(1000);
            Ui.Run(() => Assert.Equal(new Size(200, 30), window.ActiveCapture.Image.Size));
            Ui.Answer("ToolDialogResize", dialog =>
            {
                // This time the ratio box is left as the dialog opens it, and the result needs the
                // ratio kept: width 100 of 200 halves the height, 30 to 15.
                Ui.Find<NumericUpDown>(dialog, "NumericBoxWidth").Value = 100;
                Ui.Find<Button>(dialog, "BttOk").PerformClick();
            });
            CaptureTests.Execute(window, "ButtonResize", 1500);
            Ui.Run(() => Assert.Equal(new Size(100, 15), window.ActiveCapture.Image.Size));

            // A width of nought, and the height the kept ratio gives it, still make a picture.
            Ui.Answer("ToolDialogResize", dialog =>
            {
                Ui.Find<NumericUpDown>(dialog, "NumericBoxWidth").Value = 0;
                Ui.Find<Button>(dialog, "BttOk").PerformClick();
            });
            CaptureTests.Execute(window, "ButtonResize", 1500);
            Ui.Run(() => Assert.Equal(new Size(1, 1), window.ActiveCapture.Image.Size));
            Ui.Run(window.Close);
        }

        [Fact]
        public void TrimCutsTheMarginsWithinTheirLimitsAndTakesATypedDigit()
        {
            MainWindow window = WithImage();
            Ui.Answer("ToolDialogTrim", dialog =>
            {
                Ui.Find<NumericUpDown>(dialog, "NumericBoxLeft").Value = 10;
                // With 10 taken off the left, 190 columns remain, so the right margin may be at
                // most 189, which leaves at least one.
                Assert.Equal(189, Ui.Find<NumericUpDown>(dialog, "NumericBoxRight").Maximum);
                // One digit typed over the top box's text, and Enter for OK.
                var top = Ui.Find<NumericUpDown>(dialog, "NumericBoxTop");
                top.Focus();
                top.Select(0, top.Text.Length);
                // The dialog's window is focused first so that the keys reach it. The 5 replaces
                // the selected text, and Return presses the dialog's OK.
                Ui.Xdotool("sleep 0.3 windowfocus " + dialog.Handle.ToInt64() + " sleep 0.3 key 5 sleep 0.3 key Return");
            });
            Bitmap before = null;
            Ui.Run(() => before = window.ActiveCapture.Image);
            CaptureTests.Execute(window, "ButtonTrim");
            // Cutting 10 on the left and 5 at the top turns 200 by 150 into 190 by 145. NewImage
            // waits for a Bitmap other than before.
            Assert.Equal(new Size(190, 145), CaptureTests.NewImage(window, before).Size);
            Ui.Run(window.Close);
        }

        [Fact]
        public void WithNoImageTheShortcutsSayThereIsNone()
        {
            MainWindow window = Ui.NewMainWindow();
            string caption = null;
            Ui.Answer("MessageBoxForm", box => { caption = box.Text; box.Close(); });
            // With no image, ctrl+shift+t must bring up a message box captioned SnipSnip, which
            // the answer closes.
            Ui.Key(window, "ctrl+shift+t");
            Ui.Pump(1000);
            Assert.Equal("SnipSnip", caption);
            // The drawing tools' shortcuts wait for an image, as their ribbon buttons do.
            Ui.Key(window, "ctrl+p");
            Ui.Key(window, "ctrl+shift+c");
            Ui.Run(window.Close);
        }

        [Fact]
        public void CopyThenPasteAsNewCaptureBringsTheImageBackUnnamedAndUndoable()
        {
            string folder = FileTests.NewFolder();
            MainWindow window = WithImage();
            // The paste item's Enabled is set in the private ContextMenu_Opening handler, so the
            // handler is invoked by reflection before the item is read.
            Func<bool> pasteEnabled = () =>
            {
                bool enabled = false;
                Ui.Run(() =>
                {
                    typeof(MainWindow).GetMethod("ContextMenu_Opening", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, new object[] { null, EventArgs.Empty });
                    enabled = window.ActiveCapture.ContextMenuStrip.Items["ContextItemCapturePanelPaste"].Enabled;
                });
                return enabled;
            };
            Ui.Run(() =>
            {
                Clipboard.Clear();
                Properties.Settings.Default.PasteAsNewCapture = true;
                Properties.Settings.Default.DefaultSaveLocation = folder;
            });
            // With the clipboard cleared, paste must be disabled, and ctrl+v must add no undo
            // step.
            Assert.False(pasteEnabled());
            Ui.Key(window, "ctrl+v");
            Ui.Run(() => Assert.False(window.UndoEnabled));
            Ui.Key(window, "ctrl+c");
            Assert.True(pasteEnabled());
            // Rotating and saving make the shown image differ from the copied one and give it a
            // saved title, so the paste below can be told apart.
            CaptureTests.Execute(window, "ButtonRotate90");
            Ui.Key(window, "ctrl+s");
            Ui.Run(() => window.ActiveCapture.ContextMenuStrip.Items["ContextItemCapturePanelPaste"].PerformClick());
            Ui.Pump(500);
            Ui.Run(() =>
            {
                // The pasted image must be the unrotated 200 by 150 copy with blue at (0, 0),
                // shown as a new, unnamed capture.
                Assert.Equal(new Size(200, 150), window.ActiveCapture.Image.Size);
                Assert.Equal(Color.Blue.ToArgb(), window.ActiveCapture.Image.GetPixel(0, 0).ToArgb());
                Assert.Equal("* Untitled - SnipSnip", window.Text);
            });
            // Undo must return to the rotated 150 by 200 image, and redo must bring the pasted one
            // back.
            Ui.Key(window, "ctrl+z");
            Ui.Run(() => Assert.Equal(new Size(150, 200), window.ActiveCapture.Image.Size));
            Ui.Key(window, "ctrl+y");
            Ui.Run(() => Assert.Equal(Color.Blue.ToArgb(), window.ActiveCapture.Image.GetPixel(0, 0).ToArgb()));

            // Data under an image's name that is no image is refused, and the picture stays.
            Ui.Run(() => Clipboard.SetData(typeof(Bitmap).FullName, "no image"));
            Ui.Answer("MessageBoxForm", box => box.Close());
            // The string stored under Bitmap's type name must be refused. The answer above closes
            // the resulting message box, and pixel (0, 0) must still be blue.
            Ui.Key(window, "ctrl+v");
            Ui.Pump(500);
            Ui.Run(() =>
            {
                Assert.Equal(Color.Blue.ToArgb(), window.ActiveCapture.Image.GetPixel(0, 0).ToArgb());
                window.Close();
            });
        }

        [Fact]
        public void UndoKeepsAtMostUndoHistoryStates()
        {
            MainWindow window = WithImage();
            // With a history of 2, three rotations (200 by 150 to 150 by 200, to 200 by 150, to
            // 150 by 200) leave only two undo steps. Two undos reach the state after the first
            // rotation, 150 by 200, and undo is then disabled.
            Ui.Run(() => Properties.Settings.Default.UndoHistory = 2);
            for (int i = 0; i < 3; i++)
            {
                CaptureTests.Execute(window, "ButtonRotate90");
            }

            Ui.Key(window, "ctrl+z");
            Ui.Key(window, "ctrl+z");
            Ui.Run(() =>
            {
                Assert.False(window.UndoEnabled);
                Assert.Equal(new Size(150, 200), window.ActiveCapture.Image.Size);
                window.Close();
            });
        }

        [Fact]
        public void ZoomAndCursorPositionShowInTheStatusBar()
        {
            MainWindow window = WithImage();
            CaptureTests.Execute(window, "ButtonZoomIn");
            // One zoom-in gives 110%, and reset gives 100% again.
            Assert.Equal("110%", Status(window, "StatusItemZoom"));
            CaptureTests.Execute(window, "ButtonZoomReset");
            Assert.Equal("100%", Status(window, "StatusItemZoom"));
            IntPtr handle = IntPtr.Zero;
            Ui.Run(() => handle = window.Handle);
            // The window is focused so that ctrl and the wheel reach it. Button 5 is wheel down,
            // and with ctrl held it zooms out from 100% to 90%.
            Ui.Xdotool("windowfocus " + handle.ToInt64());
            Ui.Pump(500);
            Point at = OnScreen(window, 40, 30);
            Ui.Xdotool("mousemove " + at.X + " " + at.Y + " keydown ctrl sleep 0.3 click 5 sleep 0.3 keyup ctrl");
            Ui.Pump(1500);
            Assert.Equal("90%", Status(window, "StatusItemZoom"));
            CaptureTests.Execute(window, "ButtonZoomReset");
            // After the reset to 100%, one screen pixel is one image pixel, so a move one pixel
            // right of image (40, 30) must report 41, 30.
            Ui.Xdotool("mousemove " + at.X + " " + at.Y + " sleep 0.2 mousemove " + (at.X + 1) + " " + at.Y);
            Ui.Pump(1000);
            Assert.Equal("41, 30", Status(window, "StatusItemCursorPosition"));
            Ui.Run(window.Close);
        }
    }
}
