/*
 * Declares number codes for the File, Options, Help and Tools menu entries. Each enum starts at
 * None = 0 and counts up by one, so its values are separate codes, not bit flags to combine.
 */
namespace SnipSnip.Enums.MenuItems
{
    enum File
    {
        None = 0,
        NewCapture = 1,
        QuickCapture = 2,
        Save = 3,
        SaveAs = 4,
        Exit = 5
    }

    enum Options
    {
        None = 0,
        IncludeMouseCursor = 1,
        IncludeLayeredWindows = 2,
        CleanBackground = 3,
        Options = 4
    }

    enum Help
    {
        None = 0,
        About = 1,
        Help = 2
    }

    enum Tools
    {
        None = 0,
        Highlighter = 1,
        Pen = 2,
        Line = 3,
        Arrow = 4,
        Rectangle = 5,
        Ellipse = 6,
        Color = 7,
        Text = 8,
        Resize = 9,
        Crop = 10,
        Trim = 11
    }
}
