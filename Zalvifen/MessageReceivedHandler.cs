namespace Zalvifen {
	/// <summary>
	/// Carries a status message and its grade, in the shape of MainForm.ShowStatusMessage.
	/// </summary>
	public delegate void MessageReceivedHandler(object sender, Grade type, string statusText);
}
