using System.Collections.Generic;

namespace spam_finder
{
    /// <summary>
    /// What Checker.PerformCheckOnURL found on one page: its problems and the site's pages it
    /// links to.
    /// </summary>
    public class URLCheckResult
    {
        public int URLID { get; set; }
        public List<SpamProblem> PageProblems { get; set; } = new List<SpamProblem>();
        public List<FoundURLObject> NewListOFURLSToCheck { get; set; } = new List<FoundURLObject>();
    }
}
