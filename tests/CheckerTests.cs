using System.Linq;
using Xunit;

namespace spam_finder.Tests
{
    public class CheckerTests
    {
        private static URLCheckResult Check(TestSite site, string path)
        {
            // The host is the address Root uses, so links and redirects to localhost count as
            // leaving the site.
            return new Checker().PerformCheckOnURL(new URLsToCheckObject { URLAddress = site.Root + path.TrimStart('/'), Host = "127.0.0.1" }, null);
        }

        [Fact]
        public void CrawlFindsTheSitesOwnPageLinksOnly()
        {
            using (TestSite site = new TestSite())
            {
                URLCheckResult result = Check(site, "/");

                // The home page has five links. Only /about and contact remain, with contact's
                // fragment dropped. The localhost, image and mailto links are left out.
                Assert.Equal(new[] { site.Root + "about", site.Root + "contact" },
                    result.NewListOFURLSToCheck.Select(link => link.destinationURL).ToArray());
            }
        }

        [Theory]
        [InlineData("/moved-offsite", true)]
        [InlineData("/moved-onsite", false)]
        public void ServerRedirectIsReportedOnlyWhenItLeavesTheSite(string path, bool reported)
        {
            // This setting is global and stays on after the test. Tests run one at a time, so no
            // other test sees it change mid-run.
            Properties.Settings.Default.CheckForOffsiteRedirects = true;
            using (TestSite site = new TestSite())
            {
                URLCheckResult result = Check(site, path);

                SpamProblem redirect = result.PageProblems.SingleOrDefault(problem => problem.Issue.StartsWith("Server Redirect"));
                Assert.Equal(reported, redirect != null);
                if (reported)
                {
                    Assert.Equal(site.Root + "moved-offsite", redirect.URLAddress);
                    // The problem's ID is expected to equal the running
                    // DataHolder.SpamProblemsFound count.
                    Assert.Equal(DataHolder.SpamProblemsFound, redirect.URLID);
                    Assert.Contains($"http://localhost:{site.Port}/landing", redirect.DetailsText);
                }
            }
        }

        [Fact]
        public void FailedDownloadGivesNoProblemsAndNoLinks()
        {
            using (TestSite site = new TestSite())
            {
                // The 404 page still carries a link, so this also shows that a failed page's body
                // is never crawled.
                URLCheckResult result = Check(site, "/missing");

                Assert.Empty(result.PageProblems);
                Assert.Empty(result.NewListOFURLSToCheck);
            }
        }

        [Fact]
        public void ExternalDownloadFailsWhenNothingAnswers()
        {
            // Nothing normally listens on port 1 of this machine, so the connection is refused.
            URLDownloadResult result = new Checker().downloadFullURLExternal("http://127.0.0.1:1/");

            Assert.True(result.error);
            Assert.Null(result.html);
        }

        [Theory]
        [InlineData(true, "Googlebot")]
        [InlineData(false, "Chrome")]
        public void PagesAreRequestedAsTheChosenVisitor(bool scanAsGoogle, string agent)
        {
            Properties.Settings.Default.ScanAsGoogle = scanAsGoogle;
            try
            {
                using (TestSite site = new TestSite())
                {
                    Assert.Contains(agent, new Checker().downloadFullURLExternal(site.Root + "user-agent").html);
                }
            }
            finally
            {
                // Reset so that later tests request pages as the default visitor.
                Properties.Settings.Default.ScanAsGoogle = false;
            }
        }

        [Theory]
        [InlineData("http://site.example/about", true)]
        [InlineData("http://site.example/index.html?page=2", true)]
        [InlineData("http://site.example/logo.PNG", false)]
        [InlineData("http://site.example/report.pdf?download=1", false)]
        public void OnlyPagesAreCrawled(string url, bool page)
        {
            // The extension is judged without the query string and regardless of case.
            Assert.Equal(page, new Checker().isItAHtmlFile(url));
        }
    }
}
