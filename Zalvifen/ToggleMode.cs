namespace Zalvifen {
	/// <summary>
	/// Which way a header bar lies: On runs it down the left edge, Off across the top.
	/// </summary>
	public enum ToggleMode {
		Off,
		On
	}
}
