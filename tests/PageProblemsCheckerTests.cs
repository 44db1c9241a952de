using System.Collections.Generic;
using Xunit;

namespace spam_finder.Tests
{
    public class PageProblemsCheckerTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts with two adult words,
        /// one spam word, 5 percent limits and nothing ignored.
        /// </summary>
        public PageProblemsCheckerTests()
        {
            DataHolder.AdultWords = new List<string> { "porn", "xxx" };
            DataHolder.SpamWords = new List<string> { "casino" };
            Properties.Settings.Default.AdultHitPercentage = 5;
            Properties.Settings.Default.SpamyHitPercentage = 5;
            Properties.Settings.Default.IgnoreText = "";
        }

        [Fact]
        public void WordPercentagesAreOfAllWordsCounted()
        {
            // Ten counted words: five adult, one spammy, four plain.
            SpammyContentCheckResult result = PageProblemsChecker.IsItAdultOrSpammy(
                "<html><body><p>porn xxx porn xxx porn casino one two three four</p></body></html>");

            Assert.True(result.Hit);
            Assert.Equal(50, result.AdultPercentage);
            Assert.Equal(10, result.SpamPercentage);
            // Each matched word is listed once, even though porn and xxx each occur several times.
            Assert.Equal(new[] { "porn", "xxx", "casino" }, result.Reasons);
        }

        [Fact]
        public void IgnoredAndRareWordsGiveNoHit()
        {
            // With casino ignored, porn is one word in over thirty, about 3 percent. That is under
            // the 5 percent limit, yet porn is still listed as a reason.
            Properties.Settings.Default.IgnoreText = "casino";
            SpammyContentCheckResult result = PageProblemsChecker.IsItAdultOrSpammy(
                "<html><body><p>casino casino porn " + string.Concat(System.Linq.Enumerable.Repeat("word ", 30)) + "</p></body></html>");

            Assert.False(result.Hit);
            Assert.Equal(new[] { "porn" }, result.Reasons);
        }
    }
}
