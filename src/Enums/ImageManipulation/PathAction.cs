namespace SnipSnip.Enums.ImageManipulation
{
	/// <summary>
	/// Defines all the path actions that can take place.
	/// </summary>
	internal enum PathAction
	{
		/// <summary>
		/// Values are implicit: None is 0, EmptyImagePath is 1.
		/// </summary>
		None,
		EmptyImagePath
	}
}
