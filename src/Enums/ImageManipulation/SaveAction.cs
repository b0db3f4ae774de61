using System;

namespace SnipSnip.Enums.ImageManipulation
{
	/// <summary>
	/// Defines all the save actions that can take place.
	/// </summary>
	[Flags]
	internal enum SaveAction
	{
        /// <summary>
        /// Enable and disable are separate bits, so a value can ask for both; the combined members
        /// are ORs of the single bits.
        /// </summary>
        None                    =   0b000000,
        EnableSave              =   0b000001,
		DisableSave             =   0b000010,
		EnableSaveAs            =   0b000100,
		DisableSaveAs           =   0b001000,
		EnableSaveAndSaveAs     =   0b000101,
		DisableSaveAndSaveAs    =   0b001010
	}
}
