/*
 * Two-state flag with Off as 0, so default is Off.
 */
namespace Zalvifen
{
	public enum Toggle
	{
		Off = 0,
		On = 1
	}
}
