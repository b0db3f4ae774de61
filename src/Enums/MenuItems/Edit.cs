namespace SnipSnip.Enums.MenuItems
{
	/// <summary>
	/// Defines all edit based menu items.
	/// </summary>
	internal enum Edit
	{
		/// <summary>
		/// Values are implicit from 0 in this order.
		/// </summary>
		None,
		Undo,
		Redo,
		Copy,
		Paste
	}
}
