/*
 * String constants naming the five actions: create, update, delete, call and stop.
 */
namespace Zalvifen {
	public class ActionNames {
		public const string Create = "create";
		public const string Update = "update";
		public const string Delete = "delete";
		public const string Call = "call";
		public const string Stop = "stop";

		public ActionNames(){}
	}
}
