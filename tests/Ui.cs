namespace SnipSnip.Tests
{
    using System;
    using System.Drawing;
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;
    using SnipSnip.Forms;

    /// <summary>
    /// Runs the tests' WinForms code on one UI thread with a message loop, as the program runs,
    /// and answers the dialogs the program opens.
    /// </summary>
    internal static class Ui
    {
        private static readonly Form Marshaller = Start();
        private static readonly System.Collections.Generic.List<System.Windows.Forms.Timer> Answers = new System.Collections.Generic.List<System.Windows.Forms.Timer>();

        /// <summary>Runs the action on the UI thread and waits for it.</summary>
        internal static void Run(Action action)
        {
            Exception failure = null;
            Marshaller.Invoke((MethodInvoker)(() =>
            {
                try { action(); } catch (Exception e) { failure = e; }
            }));
            if (failure != null)
            {
                throw new Exception(failure.Message, failure);
            }
        }

        /// <summary>A shown main window, as Program builds it, with the settings set back to their defaults.</summary>
        internal static MainWindow NewMainWindow()
        {
            MainWindow window = null;
            Run(() =>
            {
                Answers.ForEach(answer => answer.Dispose());
                Answers.Clear();
                foreach (Form open in Application.OpenForms.Cast<Form>().Where(form => form != Marshaller).ToList())
                {
                    open.Dispose();
                }

                Properties.Settings.Default.Reset();
                Properties.Settings.Default.FirstRun = false;
                Properties.Settings.Default.AntiFlickerDelay = 100;
                Properties.Settings.Default.CaptureTimeDelay = 1;
                Properties.Settings.Default.PromptToSave = false;
                Helpers.SaveHelper.EmptyCurrentFileProperties();
                foreach (string name in new[] { "previousFilePath", "previousFileFormat" })
                {
                    typeof(Helpers.SaveHelper).GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
                }
                Helpers.SaveHelper.ImageIsSaved = false;
                window = new MainWindow();
                window.StartPosition = FormStartPosition.Manual;
                window.Location = new Point(600, 500);
                window.Show();
            });

            // Each test starts with the keyboard focus as X starts it: a window given the focus by
            // an earlier test can leave it at None when it goes, and then no key reaches anything.
            IntPtr display = XOpenDisplay(IntPtr.Zero);
            XSetInputFocus(display, (IntPtr)1, 1, IntPtr.Zero);
            XCloseDisplay(display);
            Pump(300);
            return window;
        }

        [System.Runtime.InteropServices.DllImport("libX11")]
        private static extern IntPtr XOpenDisplay(IntPtr name);

        [System.Runtime.InteropServices.DllImport("libX11")]
        private static extern int XSetInputFocus(IntPtr display, IntPtr window, int revertTo, IntPtr time);

        [System.Runtime.InteropServices.DllImport("libX11")]
        private static extern int XCloseDisplay(IntPtr display);

        /// <summary>Lets the UI thread handle its messages for a while.</summary>
        internal static void Pump(int milliseconds)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end)
            {
                Run(Application.DoEvents);
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Answers the next form opened whose type name is the given one, on the UI thread, once it
        /// is shown. Returns at once; the answer runs from a timer while the program's code waits in
        /// its dialog.
        /// </summary>
        internal static void Answer(string typeName, Action<Form> answer)
        {
            Run(() =>
            {
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                Answers.Add(timer);
                timer.Tick += (sender, e) =>
                {
                    Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => (f.GetType().Name == typeName || f.Text == typeName) && f.Visible);
                    if (form != null)
                    {
                        timer.Stop();
                        timer.Dispose();
                        answer(form);
                    }
                };
                timer.Start();
            });
        }

        /// <summary>The control of the form with the given name.</summary>
        internal static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// A window of one colour at a known place on the screen, shown by another program, as
        /// the windows a user captures are.
        /// </summary>
        internal static System.Diagnostics.Process ColourWindow(Color colour, Rectangle bounds, Color corner = default(Color))
        {
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "snipsnip-colour-" + colour.ToArgb() + "-" + corner.ToArgb() + ".png");
            using (var bitmap = new Bitmap(bounds.Width, bounds.Height))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            using (var brush = new SolidBrush(corner))
            {
                graphics.Clear(colour);
                graphics.FillRectangle(brush, 0, 0, bounds.Width / 2, bounds.Height / 2);
                bitmap.Save(file, System.Drawing.Imaging.ImageFormat.Png);
            }

            System.Diagnostics.Process display = null;
            Run(() => display = System.Diagnostics.Process.Start("display", "-borderwidth 0 -geometry +" + bounds.X + "+" + bounds.Y + " " + file));
            Thread.Sleep(1500);
            return display;
        }

        /// <summary>
        /// Paints the screen's background, which the X server itself repaints wherever a window
        /// leaves.
        /// </summary>
        internal static void Background(Color colour)
        {
            Run(() => System.Diagnostics.Process.Start("xsetroot", "-solid " + ColorTranslator.ToHtml(colour)).WaitForExit());
        }

        /// <summary>Runs xdotool on the display, as a user's mouse and keyboard.</summary>
        internal static void Xdotool(string arguments)
        {
            System.Diagnostics.Process.Start("xdotool", arguments);
        }

        /// <summary>
        /// Presses the keys, written as xdotool writes them (ctrl+shift+s), in the window's image
        /// panel, which hands them to the window's shortcuts.
        /// </summary>
        internal static void Key(MainWindow window, string keys)
        {
            Keys data = keys.Split('+').Select(key => key == "ctrl" ? Keys.Control : (Keys)Enum.Parse(typeof(Keys), key, true)).Aggregate((all, key) => all | key);
            Run(() => typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(window.ActiveCapture, new object[] { new KeyEventArgs(data) }));
            Pump(500);
        }

        /// <summary>The text of a message box.</summary>
        internal static string MessageText(Form box)
        {
            return (string)box.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(box);
        }

        /// <summary>Clicks the button of the form that has the text.</summary>
        internal static void Click(Form form, string text)
        {
            FindAll(form).OfType<Button>().First(button => button.Text.Replace("&", string.Empty) == text).PerformClick();
        }

        private static System.Collections.Generic.IEnumerable<Control> FindAll(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(FindAll(child)));
        }

        private static Form Start()
        {
            Form marshaller = null;
            var ready = new ManualResetEvent(false);
            var thread = new Thread(() =>
            {
                marshaller = new Form();
                IntPtr unused = marshaller.Handle;
                ready.Set();
                Application.Run();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            ready.WaitOne();
            return marshaller;
        }
    }
}
