namespace Zalvifen
{
	/// <summary>
	/// Predicate used by FilteredEnumerator to accept or skip an element.
	/// </summary>
	public interface IValidator
	{
		bool Validate(object item);
	}
}
