using System;
using System.Runtime.CompilerServices;
using System.Threading;

namespace spam_finder
{
    public static class CrawlConnectionManager
    {
        public static DateTime LastConnectionTimeForCrawl;

        /// <summary>
        /// Blocks the calling thread at least 200 ms, then until RequestDelayCount seconds have
        /// passed since the last stamped request. Callers pass one at a time, so two workers
        /// cannot both see an expired delay.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static bool CanWeSendRequestYet()
        {
            do
            {
                Thread.Sleep(200);
            }
            // With a delay of 2 and a last request at 10:00:00, callers wait until 10:00:02 before
            // continuing.
            while (LastConnectionTimeForCrawl.AddSeconds(
                spam_finder.Properties.Settings.Default.RequestDelayCount) > DateTime.UtcNow);
            // Stamping here spaces the next caller from this one, not from when the request
            // finishes.
            LastConnectionTimeForCrawl = DateTime.UtcNow;
            return true;
        }
    }
}
