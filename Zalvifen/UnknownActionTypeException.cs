namespace Zalvifen {
	public class UnknownActionTypeException: FormattedException3 {
		/// <summary>
		/// The action type is formatted into the message text.
		/// </summary>
		public UnknownActionTypeException( string actionType) : base( "unknown action type {0}", actionType){
			// call to base type constructor.
		}
	}
}
