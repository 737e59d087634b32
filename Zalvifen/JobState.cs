namespace Zalvifen {
	/// <summary>
	/// State of a search box: Idle until a search starts, Active while it runs, Closed once the box
	/// is shut.
	/// </summary>
	public enum JobState {
		Idle,
		Active,
		Closed
	}
}
