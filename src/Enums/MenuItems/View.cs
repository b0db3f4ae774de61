namespace SnipSnip.Enums.MenuItems
{
	/// <summary>
	/// Defines all view based menu items.
	/// </summary>
	internal enum View
	{
		/// <summary>
		/// Values are implicit from 0 in this order.
		/// </summary>
		None,
		MenuBar,
		StatusBar,
		ToolsWindow,
		HistoryWindow,
		ZoomIn,
		ZoomOut,
		ZoomReset
	}
}
