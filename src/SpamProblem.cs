namespace spam_finder
{
    /// <summary>
    /// One finding shown as a row of the results grid; DetailsText fills the details window.
    /// </summary>
    public class SpamProblem
    {
        public int URLID { get; set; }
        public string URLAddress { get; set; }
        public string Issue { get; set; }
        public string DetailsText { get; set; }
    }
}
