namespace Zalvifen
{
	/// <summary>
	/// KeySelector is an 'extractor' class 
	/// in the sense that it extracts the primary key
	/// from an item.
	/// </summary>
	public class KeySelector : IValueConverter
	{
		#region Implementing IValueConverter

		object IValueConverter.Transform(object item)
		{
			// Items must implement IValueHolder, or the cast throws.
			return ((IValueHolder)item).Primary;
		}

		#endregion
	}
}
