namespace Zalvifen
{
	/// <summary>
	/// Summary description for ToggleStates.
	/// </summary>
	public sealed class ToggleStates
	{
		public ToggleStates()
		{
		}
		/// <summary>
		/// Plain integer states rather than an enum, for comparison with stored ints.
		/// </summary>
		public const int Off = 0;
		public const int On = 1;
	}
}
