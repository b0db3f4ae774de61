namespace SnipSnip.Helpers
{
    using System;
    using System.Diagnostics;
    using System.Windows.Forms;

    /// <summary>
    /// Opens the program's help
    /// </summary>
    internal static class HelpHelper
    {
        private const string HelpPage = "http://www.softwaresite.example/help";

        /// <summary>
        /// Opens the help page in the desktop's browser
        /// </summary>
        /// <param name="form">The form asking for help</param>
        internal static void OpenHelp(Form form)
        {
            try
            {
                OpenAddress(HelpPage);
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                MessageBox.Show(form, ex.Message, AssemblyHelper.AssemblyTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Opens an address in the desktop's browser. Mono 6.8 on Linux gives up before it reaches
        /// xdg-open when it shell-executes an address, so there xdg-open is started directly.
        /// </summary>
        /// <param name="address">The address to open</param>
        internal static void OpenAddress(string address)
        {
            Process.Start(Environment.OSVersion.Platform == PlatformID.Unix
                ? new ProcessStartInfo("xdg-open", "\"" + address + "\"") { UseShellExecute = false }
                : new ProcessStartInfo(address) { UseShellExecute = true });
        }
    }
}
