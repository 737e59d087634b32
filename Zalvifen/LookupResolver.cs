namespace Zalvifen
{
	/// <summary>
	/// The "selfvalue" expression: the key of the object it is evaluated on.
	/// </summary>
	public class LookupResolver : IValueProvider
	{
		public LookupResolver()
		{
		}

		public string Label
		{
			get { return "lookup"; }
		}

		public object GetValue(DomainObject record)
		{
			return DomainObject.GetId(record);
		}
	}
}
