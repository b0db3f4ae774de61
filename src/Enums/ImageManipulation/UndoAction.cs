using System;

namespace SnipSnip.Enums.ImageManipulation
{
	/// <summary>
	/// Defines all the undo actions that can take place.
	/// </summary>
	[Flags]
	internal enum UndoAction
	{
        /// <summary>
        /// AddUndoAndUpdateStatus sets both bits, so each request can be checked on its own.
        /// </summary>
        None					= 0b00,
		AddUndo					= 0b01,
		UpdateStatus			= 0b10,
		AddUndoAndUpdateStatus	= 0b11
	}
}
