/*
 * Declares an empty marker class with no members or behaviour.
 */
namespace Zalvifen
{
	public class EmptyCommand
	{
	}
}
