namespace Zalvifen {
	/// <summary>
	/// State of a collapsible pane. Multiple is the collapsed state and Single the expanded one;
	/// Collapsed and Expanded are the same values under the names the splitter uses.
	/// </summary>
	public enum ExpandState {
		Multiple,
		Single,
		Collapsed = Multiple,
		Expanded = Single
	}
}
