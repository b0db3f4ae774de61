namespace SnipSnip.Enums.ImageManipulation
{
	/// <summary>
	/// Defines all the image actions that can take place.
	/// </summary>
	internal enum ImageAction
	{
		/// <summary>
		/// Values are implicit from 0 in this order.
		/// </summary>
		None,
		MarkImageAsSaved,
		MarkImageAsNotSaved
	}
}
