namespace SnipSnip.Helpers
{
    using System;
    using SnipSnip.Enums.MenuItems;

    /// <summary>
    /// Conversions between enum values, their names and the capture flags
    /// </summary>
    internal static class EnumHelper
    {
        /// <summary>
        /// Determines whether the object, such as a menu item's Tag, names a value of the enum
        /// </summary>
        internal static bool ObjectIsEnum<T>(object value) where T : struct
        {
            return value != null && Enum.IsDefined(typeof(T), value.ToString());
        }

        /// <summary>
        /// Gets the enum value that the object names
        /// </summary>
        internal static T GetEnumFromObject<T>(object value) where T : struct
        {
            return (T)Enum.Parse(typeof(T), value.ToString());
        }

        /// <summary>
        /// Converts a capture menu item to the action of the same number
        /// </summary>
        internal static Enums.Action ConvertToActionEnum(Capture capture)
        {
            return (Enums.Action)(int)capture;
        }

        /// <summary>
        /// Determines whether every bit of the flag is set in the value
        /// </summary>
        internal static bool FlagIsSet(Capture value, Capture flag)
        {
            return (value & flag) == flag;
        }
    }
}
