using System;
using System.Diagnostics;
using Xunit;

namespace spam_finder.Tests
{
    public class CrawlConnectionManagerTests
    {
        [Fact]
        public void RequestsAreSpacedByTheDelay()
        {
            Properties.Settings.Default.RequestDelayCount = 1;
            // Marking a request as just sent forces a full one-second wait. The second check
            // expects the timestamp to be renewed when the method returns.
            CrawlConnectionManager.LastConnectionTimeForCrawl = DateTime.UtcNow;
            Stopwatch timer = Stopwatch.StartNew();

            CrawlConnectionManager.CanWeSendRequestYet();

            Assert.InRange(timer.Elapsed.TotalSeconds, 0.95, 2.5);
            Assert.InRange((DateTime.UtcNow - CrawlConnectionManager.LastConnectionTimeForCrawl).TotalSeconds, 0, 0.2);
        }
    }
}
