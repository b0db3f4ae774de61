using System;

namespace SnipSnip.Enums.ImageManipulation
{
	/// <summary>
	/// Defines all the panel actions that can take place.
	/// </summary>
	[Flags]
	internal enum PanelAction
	{
        /// <summary>
        /// InvalidateAndCheckSize is the OR of the two single bits, so HasFlag is true for either
        /// one.
        /// </summary>
        None                = 0b000000,
        InvalidatePanel     = 0b000001,
        CheckPanelSize      = 0b000010,
        InvalidateAndCheckSize = 0b000011

    }
}
