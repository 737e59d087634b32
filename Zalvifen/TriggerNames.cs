/*
 * String constants for trigger names; the class holds no state.
 */
namespace Zalvifen
{
    public class TriggerNames
    {
		public const string Trigger = "trigger";
		public const string Nmi = "nmi";
		//parameters-----
		//constructor----
		public TriggerNames()
		{
			
		}
	} 
}
