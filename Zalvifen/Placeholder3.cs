/*
 * Declares an empty class with no members, fields or behavior.
 */
namespace Zalvifen
{
	public class Placeholder3
	{
	}

}
