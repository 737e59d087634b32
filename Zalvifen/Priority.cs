/*
 * Three ascending levels: Normal 0, Elevated 1, Urgent 2.
 */
namespace Zalvifen
{
	public enum Priority
	{
		Normal = 0,
		Elevated = 1,
		Urgent = 2
	}
}
