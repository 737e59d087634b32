/*
 * Process-wide static switches, with debug mode off and details shown by default. Each property
 * reads and writes its public field, so both routes share one value.
 */
namespace Zalvifen
{
    public class FeatureFlags
    {
        public FeatureFlags()
        {
        }
        public static bool DebugModeEnabled = false;

        public static bool DebugMode
        {
            get { return DebugModeEnabled; }
            set { DebugModeEnabled = value; }
        }

        public static bool ShowDetailsEnabled = true;
        public static bool ShowDetails
        {
            get { return ShowDetailsEnabled; }
            set { ShowDetailsEnabled = value; }

        }

    }

}
