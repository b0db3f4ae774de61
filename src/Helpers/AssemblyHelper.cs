namespace SnipSnip.Helpers
{
    using System.Reflection;

    /// <summary>
    /// Reads the program's own assembly attributes
    /// </summary>
    internal static class AssemblyHelper
    {
        /// <summary>
        /// Gets the assembly title
        /// </summary>
        internal static string AssemblyTitle
        {
            get { return Attribute<AssemblyTitleAttribute>().Title; }
        }

        /// <summary>
        /// Gets the assembly version in four parts, for example 1.0.0.0
        /// </summary>
        internal static string AssemblyVersion
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }

        /// <summary>
        /// Gets the assembly copyright
        /// </summary>
        internal static string AssemblyCopyright
        {
            get { return Attribute<AssemblyCopyrightAttribute>().Copyright; }
        }

        private static T Attribute<T>() where T : System.Attribute
        {
            return (T)System.Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(T));
        }
    }
}
