namespace SnipSnip.Helpers
{
    /// <summary>
    /// Helper class for OS version
    /// </summary>
    internal static class OsVersionHelper
    {
        /// <summary>
        /// Determines whether the current OS is Windows 7 or newer
        /// </summary>
        /// <returns><c>true</c> if the current OS is Windows 7 or newer; otherwise, <c>false</c>.</returns>
        internal static bool IsWindows7OrNewer()
        {
            // assign the current version of the OS into a variable
            var current = System.Environment.OSVersion.Version;

            // return the value of comparison is greater than or equal to
            // Microsoft Windows 7 (major version 6, minor version 1)
            return current >= new System.Version(6, 1);
        }
    }
}
