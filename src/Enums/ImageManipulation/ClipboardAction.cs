namespace SnipSnip.Enums.ImageManipulation
{
    /// <summary>
    /// Defines all the clipboard actions that can take place.
    /// </summary>
    internal enum ClipboardAction
    {
        /// <summary>
        /// CheckClipboard takes the next value, 1.
        /// </summary>
        None = 0,
        CheckClipboard
    }
}
