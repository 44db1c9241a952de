/*
 * Static fields that hold counters, a page cache keyed by string pairs, and word lists shared
 * across the program for the whole process.
 */
using System.Collections.Generic;

namespace spam_finder
{
    public class DataHolder
    {
        public static int SpamProblemsFound = 0;
        public static bool CheckedForMalware = false;
        public static int ExternalLinksChecked = 0;
        public static List<KeyValuePair<string, string>> WebpageDownloadCache = new List<KeyValuePair<string, string>>();
        public static List<string> AdultWords = new List<string>();
        public static List<string> SpamWords = new List<string>();
    }
}
