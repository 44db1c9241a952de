namespace spam_finder
{
    public class SpammyLink
    {
        public string URL { get; set; }
        public string AnchorText { get; set; }
        public string SpammyExplainer { get; set; }
    }
}
