/*
 * Names the crawl identity: "Google" when ScanAsGoogle is set, otherwise "users".
 */
namespace spam_finder
{
    public static class Helpers
    {
        public static string getCrawlingAs()
        {
            if (Properties.Settings.Default.ScanAsGoogle)
            { return "Google"; }
            return "users";
        }
    }
}
