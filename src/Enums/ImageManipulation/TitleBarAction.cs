namespace SnipSnip.Enums.ImageManipulation
{
	/// <summary>
	/// Defines all the title bar actions that can take place.
	/// </summary>
	internal enum TitleBarAction
	{
		/// <summary>
		/// Values are implicit: None is 0, UpdateTitleBar is 1.
		/// </summary>
		None,
		UpdateTitleBar
	}
}
