using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SnipSnip.ExternalAPIs;
using SnipSnip.Helpers;
using SnipSnip.Properties;

namespace SnipSnip.Forms
{
    /// <summary>
    ///     The object helper class.
    /// </summary>
    public class CaptureFormObjectHelper : Form
    {
        #region Constants

        /// <summary>
        /// Timer period in milliseconds. It is also the divisor that turns the capture delay into a
        /// tick count.
        /// </summary>
        private const int UpdateInterval = 50;
        /// <summary>
        /// Ids passed to RegisterHotKey and returned in WParam of WM_HOTKEY, so the two must
        /// differ.
        /// </summary>
        private const int CaptureHotKey = 0;
        private const int CancelHotKey = 1;

        #endregion Constants

        #region Fields

        /// <summary>
        ///     The delay.
        /// </summary>
        private readonly bool delay;

        /// <summary>
        ///     The parent.
        /// </summary>
        private readonly bool parent;

        /// <summary>
        ///     The windowHandle.
        /// </summary>
        private IntPtr windowHandle;

        /// <summary>
        ///     The prevWindowHandle.
        /// </summary>
        private IntPtr previousWindowHandle;

        /// <summary>
        ///     The windowRectangle.
        /// </summary>
        private User32Api.Rect windowRectangle;

        /// <summary>
        ///     The cursorPoint.
        /// </summary>
        private User32Api.POINT cursorPoint;

        /// <summary>
        ///     The ticks counted while the delay runs.
        /// </summary>
        private int elapsedTicks;

        /// <summary>
        ///     private Timer timer.
        /// </summary>
        private readonly Timer updateTimer = new Timer();

        /// <summary>
        ///     Required designer variable.
        /// </summary>
        private IContainer components;
        private Label LabelWindowName;
        private Label LabelInstructions;

        #endregion Fields

        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="CaptureFormObjectHelper" /> class.
        /// </summary>
        /// <param name="delay">
        ///     The delay.
        /// </param>
        /// <param name="parent">
        ///     The parent.
        /// </param>
        public CaptureFormObjectHelper(bool delay, bool parent)
        {
            InitializeComponent();
            // FindX and FindY read the MonitorHelper bounds, so they are set up before the timer's
            // first tick.
            MonitorHelper.FindBounds();
            this.delay = delay;
            this.parent = parent;

            updateTimer.Interval = UpdateInterval;
            updateTimer.Tick += Update_Tick;
            updateTimer.Start();

            // Reading Handle creates the window handle, and the hotkey is bound to it so WM_HOTKEY
            // reaches WndProc. The cancel key is registered in both modes, so it is given back on
            // closing in both.
            User32Api.RegisterHotKey(Handle, CancelHotKey, GetModifierKeys(Settings.Default.ShortcutCancelWindowCapture), GetRegularKeys(Settings.Default.ShortcutCancelWindowCapture));
            FormClosing += CaptureFormObjectHelper_FormClosing;

            var mod = GetModifierKeys(Settings.Default.ShortcutCaptureWindowOrObject);
            var key = GetRegularKeys(Settings.Default.ShortcutCaptureWindowOrObject);

            // Without delay, capture waits for the hotkey. With delay, Update_Tick ends it once
            // the countdown runs out.
            if (!this.delay)
            {
                LabelInstructions.Text = string.Format(System.Globalization.CultureInfo.InvariantCulture, Const.HIGHLIGHT_WINDOW_TEXT, GetModifierKeysString(mod), key);
                User32Api.RegisterHotKey(Handle, CaptureHotKey, mod, key);
            }
            else
            {
                LabelInstructions.Text = string.Format(System.Globalization.CultureInfo.InvariantCulture, Const.HIGHLIGHT_WINDOW_TEXT_DELAY);
            }
        }

        #endregion Constructors

        /// <summary>
        ///     Prevents a default instance of the <see cref="CaptureFormObjectHelper" /> class from being created.
        /// </summary>
        private CaptureFormObjectHelper()
        {
        }

        #region Methods

        /// <summary>
        ///     Find hotkeys and process them (starting the capture, and closing down the
        ///     region capture when the escape key has been pressed.
        /// </summary>
        /// <param name="message">
        ///     The message.
        /// </param>
        protected override void WndProc(ref Message message)
        {
            const int wmHotkey = 0x0312;
            if (message.Msg == wmHotkey)
            {
                // WParam holds the id given at registration. The message still goes on to the base
                // handler.
                if (message.WParam.ToInt32() == CaptureHotKey)
                {
                    EndCapture(true);
                }
            }

            if (message.Msg == wmHotkey)
            {
                if (message.WParam.ToInt32() == CancelHotKey)
                {
                    EndCapture(false);
                }
            }

            base.WndProc(ref message);
        }

        /// <summary>
        ///     get the keys without modifiers
        /// </summary>
        /// <param name="key">
        ///     The keyboard shortcut
        /// </param>
        /// <returns>
        ///     key without modifiers
        /// </returns>
        private static Keys GetRegularKeys(Keys key)
        {
            // Keys.KeyCode masks off the modifier bits, so Ctrl+Space yields Space.
            return key & Keys.KeyCode;
        }

        /// <summary>
        ///     get the modifier keys as int
        /// </summary>
        /// <param name="key">
        ///     The full keyboard shortcut
        /// </param>
        /// <returns>
        ///     int representation of modifier keys
        /// </returns>
        private static int GetModifierKeys(Keys key)
        {
            // Builds the flag set RegisterHotKey expects: Alt 1, Control 2, Shift 4. For example,
            // Ctrl+Shift gives 6. Other modifiers are dropped.
            var value = 0;
            if ((key & Keys.Alt) == Keys.Alt)
            {
                value |= 0x0001;
            }

            if ((key & Keys.Control) == Keys.Control)
            {
                value |= 0x0002;
            }

            if ((key & Keys.Shift) == Keys.Shift)
            {
                value |= 0x0004;
            }

            return value;
        }

        /// <summary>
        /// Return the modifier kets based on an int
        /// </summary>
        /// <param name="mod">
        /// The int.
        /// </param>
        /// <returns>
        /// The string representation of the keys.
        /// </returns>
        private static string GetModifierKeysString(int mod)
        {
            // The text always lists Ctrl, Alt, Shift in that order, whatever the bit order. No
            // modifiers gives an empty string.
            var modstring = string.Empty;

            if ((mod & 2) > 0)
            {
                modstring += Const.HIGHLIGHT_MODKEY_CTRL;
            }

            if ((mod & 1) > 0)
            {
                modstring += Const.HIGHLIGHT_MODKEY_ALT;
            }

            if ((mod & 4) > 0)
            {
                modstring += Const.HIGHLIGHT_MODKEY_SHIFT;
            }

            return modstring;
        }

        /// <summary>
        ///     Unregister hotkeys on closing
        /// </summary>
        /// <param name="sender">
        ///     The sender.
        /// </param>
        /// <param name="e">
        ///     The Form closing Event Args.
        /// </param>
        private void CaptureFormObjectHelper_FormClosing(object sender, FormClosingEventArgs e)
        {
            User32Api.UnregisterHotKey(Handle, CaptureHotKey);
            User32Api.UnregisterHotKey(Handle, CancelHotKey);
        }

        /// <summary>
        ///     Update updateTimer for window updates
        /// </summary>
        /// <param name="sender">
        ///     The sender.
        /// </param>
        /// <param name="e">
        ///     The EventArgs.
        /// </param>
        private void Update_Tick(object sender, EventArgs e)
        {
            // Reset on each tick, so a failed GetWindowRect leaves an empty rectangle rather than
            // the previous window's.
            windowRectangle = new User32Api.Rect();

            // If the cursor position cannot be read, nothing moves and the delay counter does not
            // advance on this tick.
            if (User32Api.GetCursorPos(out cursorPoint))
            {
                windowHandle = User32Api.WindowFromPoint(cursorPoint);

                if (parent)
                {
                    // Flag 3 asks for the root owner, so a child control under the cursor resolves
                    // to its top-level window.
                    windowHandle = User32Api.GetAncestor(windowHandle, 3);
                }

                User32Api.GetWindowRect(windowHandle, ref windowRectangle);

                // The old highlight is cleared only when the cursor has moved to another window
                // that is not this overlay. A window kept under the cursor is therefore not
                // redrawn on every tick.
                if (previousWindowHandle != IntPtr.Zero && previousWindowHandle != windowHandle && windowHandle != Handle)
                {
                    HighlightHelper.Refresh(previousWindowHandle);
                }

                // The cursor over the overlay itself is ignored, so the overlay never highlights
                // or describes itself.
                if (windowHandle != Handle)
                {
                    previousWindowHandle = windowHandle;

                    HighlightHelper.Highlight(windowHandle);

                    LabelWindowName.Text = User32Api.GetClassName(windowHandle) + " " + User32Api.GetWindowText(windowHandle);

                    var textSize = TextRenderer.MeasureText(LabelWindowName.Text, LabelWindowName.Font);
                    var addition = LabelWindowName.Padding.Left + LabelWindowName.Padding.Left + (LabelWindowName.Location.X * 2);
                    var windownameWidth = textSize.Width + addition;

                    var instrSize = TextRenderer.MeasureText(LabelInstructions.Text, LabelInstructions.Font);
                    var instructionsWidth = instrSize.Width + LabelInstructions.Padding.Left + LabelInstructions.Padding.Right + (LabelInstructions.Location.X * 2);

                    // The overlay takes the width of the wider label plus its padding and equal
                    // left and right margins. For example, text 200 wide with padding 5+5 and X
                    // offset 12 gives 234.
                    Width = windownameWidth > instructionsWidth ? windownameWidth : instructionsWidth;
                    Location = new Point(FindX(windowRectangle), FindY(windowRectangle));
                }

                if (delay)
                {
                    elapsedTicks++;
                }
            }

            // Convert seconds to ticks
            var ticks = ((int)Settings.Default.CaptureTimeDelay * 1000) / UpdateInterval;

            // The delay in seconds becomes ticks by integer division, e.g. 3 seconds at 50 ms
            // gives 60 ticks. The counter rises by one per tick, so equality is met once, and
            // EndCapture then stops the timer.
            if (elapsedTicks == ticks)
            {
                EndCapture(true);
            }
        }

        /// <summary>
        ///     Find X coordinate
        /// </summary>
        /// <param name="windowRect">
        ///     The window rect.
        /// </param>
        /// <returns>
        ///     X coordinate.
        /// </returns>
        private int FindX(User32Api.Rect windowRect)
        {
            // Keeps the left edge aligned with the window while the whole overlay fits between the
            // monitor bounds. Otherwise the overlay is pinned to the right bound, or to the left
            // bound.
            int x;

            // If left side is visible on screen
            if (windowRect.Left > MonitorHelper.Left && windowRect.Left + Width < MonitorHelper.Right)
            {
                x = windowRect.Left;
            }
            else
            {
                // If right side is visible on screen
                if (windowRect.Left + Width > MonitorHelper.Right)
                {
                    x = MonitorHelper.Right - Width;
                }
                else
                {
                    // No side is visible on screen - align with left
                    x = MonitorHelper.Left;
                }
            }

            return x;
        }

        /// <summary>
        ///     Find Y coordinate
        /// </summary>
        /// <param name="windowRect">
        ///     The window rect.
        /// </param>
        /// <returns>
        ///     Y coordinate.
        /// </returns>
        private int FindY(User32Api.Rect windowRect)
        {
            // Prefers a spot above the window, then just below it. When neither fits, the overlay
            // sits over the window's top edge.
            int y;

            // If need to place above window
            if (windowRect.Top - Height > MonitorHelper.Top)
            {
                y = windowRect.Top - Height;
            }
            else
            {
                // If need to place below window
                if (windowRect.Bottom + Height < MonitorHelper.Bottom)
                {
                    y = windowRect.Bottom;
                }
                else
                {
                    // If cannot place below or above window - order on top
                    y = windowRect.Top;
                }
            }

            return y;
        }

        /// <summary>
        ///     End capture
        /// </summary>
        /// <param name="success">
        ///     The success.
        /// </param>
        private void EndCapture(bool success)
        {
            // The timer is stopped first so no later tick re-highlights a window. The highlight is
            // then removed in both outcomes.
            if (success)
            {
                updateTimer.Stop();
                HighlightHelper.Refresh(previousWindowHandle);

                // The handle and bounds from the last tick are handed over before closing.
                // DialogResult is set before Close so the caller of ShowDialog sees OK.
                CaptureHelper.SetWindowHandle(windowHandle);
                CaptureHelper.CaptureBounds = windowRectangle.ToRectangle();

                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                updateTimer.Stop();
                HighlightHelper.Refresh(previousWindowHandle);

                // Cancel leaves CaptureHelper untouched.
                DialogResult = DialogResult.Cancel;
                Close();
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
            if (disposing && components != null)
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
            LabelWindowName = new Label();
            LabelInstructions = new Label();
            SuspendLayout();
            // 
            // LabelWindowName
            // 
            LabelWindowName.AutoSize = true;
            LabelWindowName.BackColor = Settings.Default.HighlightColor;
            LabelWindowName.DataBindings.Add(new Binding("BackColor", Settings.Default, "HighlightColor", true, DataSourceUpdateMode.OnPropertyChanged));
            LabelWindowName.ForeColor = Color.White;
            LabelWindowName.Location = new Point(12, 9);
            LabelWindowName.Name = "LabelWindowName";
            LabelWindowName.Padding = new Padding(5);
            LabelWindowName.Size = new Size(87, 23);
            LabelWindowName.TabIndex = 0;
            LabelWindowName.Text = "Window Name";
            // 
            // LabelInstructions
            // 
            LabelInstructions.AutoSize = true;
            LabelInstructions.BackColor = Settings.Default.HighlightColor;
            LabelInstructions.DataBindings.Add(new Binding("BackColor", Settings.Default, "HighlightColor", true, DataSourceUpdateMode.OnPropertyChanged));
            LabelInstructions.ForeColor = Color.White;
            LabelInstructions.Location = new Point(12, 32);
            LabelInstructions.Name = "LabelInstructions";
            LabelInstructions.Padding = new Padding(5);
            LabelInstructions.Size = new Size(164, 23);
            LabelInstructions.TabIndex = 1;
            LabelInstructions.Text = "Press Ctrl + Space to capture...";
            // 
            // CaptureFormObjectHelper
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Settings.Default.TransparencyKey;
            ClientSize = new Size(217, 63);
            ControlBox = false;
            Controls.Add(LabelInstructions);
            Controls.Add(LabelWindowName);
            DoubleBuffered = true;
            FormBorderStyle = FormBorderStyle.None;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "CaptureFormObjectHelper";
            ShowIcon = false;
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            Text = "ObjectCapture";
            TopMost = true;
            TransparencyKey = Settings.Default.TransparencyKey;
            ResumeLayout(false);
            PerformLayout();

        }

        #endregion Methods
    }
}
