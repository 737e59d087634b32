namespace Zalvifen
{
	public class ItemConverter:IValueConverter
	{
		public ItemConverter() {}
		object IValueConverter.Transform(object value)
		{
			// Replaces each holder with its Secondary value.
			return ((IValueHolder)value).Secondary;
		}
	}
}
