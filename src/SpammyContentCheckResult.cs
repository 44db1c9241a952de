using System.Collections.Generic;

namespace spam_finder
{
    public class SpammyContentCheckResult
    {
        public bool Hit { get; set; }
        /// <summary>
        /// Percent of all counted words: 5 adult words out of 10 give 50.
        /// </summary>
        public double AdultPercentage { get; set; }
        public double SpamPercentage { get; set; }
        public List<string> Reasons { get; set; } = new List<string>();
    }
}
