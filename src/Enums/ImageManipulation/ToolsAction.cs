using System;

namespace SnipSnip.Enums.ImageManipulation
{
	/// <summary>
	/// Defines all the toolset actions that can take place.
	/// </summary>
	[Flags]
	internal enum ToolsAction
	{
        /// <summary>
        /// EnableAndUncheckTools is EnableTools OR UncheckTools, so both requests are tested
        /// separately.
        /// </summary>
        None                    =   0b000,
        EnableTools             =   0b001,
        DisableTools            =   0b010,
        UncheckTools            =   0b100,
        EnableAndUncheckTools   =   0b101
	}
}
