namespace Zalvifen
{
	/// summary
	/// raised for a named association.
	/// /summary
	public class NamedAssociation : FormattedException3
	{
		/// <summary>
		/// Passes no format arguments, so the name is used as the message text.
		/// </summary>
		public NamedAssociation(string associateName) : base(associateName, new object[0])
		{
		}
	}
}
