namespace SnipSnip.Helpers
{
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
                Process.Start(new ProcessStartInfo(HelpPage) { UseShellExecute = true });
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                MessageBox.Show(form, ex.Message, AssemblyHelper.AssemblyTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
