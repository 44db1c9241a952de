/*
 * Main window of a WPF site crawler that starts at one URL, runs each page through Checker and
 * lists the reported problems in a grid, newest first. The constructor restores saved options,
 * loads the word lists, starts a background connectivity probe, then shows an intro window and
 * hides itself. Start_Click validates the address, saves the options and starts two background
 * tasks: a coordinator that runs a pool of workers sharing a locked URL queue and a set of seen
 * URLs, and a ticker that refreshes the counters every half second. Both Stop handlers cancel the
 * shared token source, and every loop polls that token.
 */
using HtmlAgilityPack;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Win32;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;


namespace spam_finder
{
    public partial class MainWindow : MetroWindow
    {

        /// <summary>
        /// Token of the most recent run; Start_Click replaces it each time along with tokenSource.
        /// </summary>
        public CancellationToken ct;
        public CancellationTokenSource tokenSource = new CancellationTokenSource();
        /// <summary>
        /// Set by the coordinator task once every worker has finished or the run is cancelled; the
        /// ticker task polls it to know when to stop.
        /// </summary>
        public bool EndOfCheck = false;
        public bool EndOfSecondaryCheck = false;
        /// <summary>
        /// Gives each crawled page its ID through Interlocked.Increment from the workers, is read
        /// by the ticker for the label, and is reset to zero at each Start.
        /// </summary>
        public int PagesCrawledCounter = 0;
        /// <summary>
        /// The connectivity probe polls this and will not test the connection until it is true.
        /// </summary>
        public bool LoadedMainWindow = true;

        public MainWindow()
        {
            InitializeComponent();
            // Restores the checkboxes and last URL before anything else, so the intro window opens
            // over a form that is already filled in.
            LoadRemembers();
            CheckForInternetConnection();
            LoadData();

            IntroWindow intro = new IntroWindow();
            intro.IntroBrowser.Navigate("https://DalmeVia.example/free-software/intro-page?software=website-spam-finder");
            intro.Show();
            Application.Current.MainWindow.Hide();


        }
        #region Loading Settings

        /// <summary>
        /// Both paths are relative to the process working directory, and ReadAllLines throws if a
        /// file is missing, which would escape the constructor.
        /// </summary>
        private void LoadData()
        {
            DataHolder.AdultWords = File.ReadAllLines("AdultWords.txt").ToList<string>();
            DataHolder.SpamWords = File.ReadAllLines("SpamWords.txt").ToList<string>();
        }


        /// <summary>
        /// Each control reads the same settings key that Start_Click writes back, so the options
        /// survive between sessions.
        /// </summary>
        private void LoadRemembers()
        {

            WebsiteURLTextBox.Text = Properties.Settings.Default.LastWebsiteEntered;
            ScanAsNormalUserCheckbox.IsChecked = Properties.Settings.Default.ScanAsNormalUserCheckbox;
            ScanAsGoogleCheckbox.IsChecked = Properties.Settings.Default.ScanAsGoogle;
            CheckForOffsiteRedirectsCheckbox.IsChecked = Properties.Settings.Default.CheckForOffsiteRedirects;
            CheckForForeignContentCheckbox.IsChecked = Properties.Settings.Default.CheckForForeignContent;
            CheckForSpammyContentCheckbox.IsChecked = Properties.Settings.Default.CheckForSpammyContent;
            CheckForLinksToSpammyDomainsCheckbox.IsChecked = Properties.Settings.Default.CheckForLinksToSpammyDomains;
            CheckIfGoogleThinksDomainHasMalwareCheckbox.IsChecked = Properties.Settings.Default.CheckIfGoogleThinksDomainHasMalware;
            CheckForAppendedPrependedCodeCheckbox.IsChecked = Properties.Settings.Default.CheckForAppendedPrependedCode;

        }


        #endregion

        #region Check for internet connection
        public void CheckForInternetConnection()
        {

            // Runs off the UI thread so the download cannot freeze the window; the dialog itself
            // has to be marshalled back through the Dispatcher.
            Task.Run(() =>
            {

                // A do-while always sleeps at least once, so the probe starts about a second after
                // construction even when LoadedMainWindow is already true.
                do
                {
                    Thread.Sleep(1000);
                }
                while (!LoadedMainWindow);


                try
                {
                    // A non-empty response ends the task silently; an empty response also ends it
                    // with no dialog, since only exceptions reach the catch blocks.
                    using (var client = new System.Net.WebClient())
                        if (client.DownloadString("http://www.bing.com").Length > 0)
                            return;
                }
                catch (System.Net.WebException)
                {
                    // WebException covers DNS and HTTP failures; the general catch below shows the
                    // same message for anything else, so any failed probe gives one dialog.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        var metroWindow = Application.Current.MainWindow as MetroWindow;
                        metroWindow.MetroDialogOptions.ColorScheme = MetroDialogColorScheme.Accented;
                        DialogManager.ShowMessageAsync(metroWindow, "error", "Internet connection must be present", MessageDialogStyle.Affirmative, null);
                    });


                }
                catch (Exception)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        var metroWindow = Application.Current.MainWindow as MetroWindow;
                        metroWindow.MetroDialogOptions.ColorScheme = MetroDialogColorScheme.Accented;

                        DialogManager.ShowMessageAsync(metroWindow, "error", "Internet connection must be present", MessageDialogStyle.Affirmative, null);
                    });

                }
            });


        }
        #endregion


        /// <summary>
        /// Cancellation is cooperative: workers see it only at the top of their loop, so a page
        /// already being checked finishes first. Same body as StopCheckButton_Click.
        /// </summary>
        private void StopCheck(object sender, RoutedEventArgs e)
        {
            Logger.AddToActivityLog("Tasks stopped by user");
            Logger.LoggerOn = false;
            tokenSource.Cancel();
            GUIManager.EnableGUIForRun();

        }


        private void exitThis(object sender, RoutedEventArgs e)
        {
            this.Close();
        }


        #region work buttons
        /// <summary>
        /// Saves on every key release, so the last typed address is kept even if no scan is
        /// started.
        /// </summary>
        private void WebsiteURLTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            Properties.Settings.Default.LastWebsiteEntered = WebsiteURLTextBox.Text;
            Properties.Settings.Default.Save();
        }
        #endregion


        // Start into Results Grid

        #region MainGrid Actions

        private void Start_Click(object sender, RoutedEventArgs e)
        {

            // Shared by all workers as the record of URLs already queued; every check-then-add
            // happens under the UrlsToCrawl lock, because Contains on a bag is a linear scan and
            // not atomic with Add.
            ConcurrentBag<string> URLsWeKnowAbout = new ConcurrentBag<string>();


            // These resets run before the URL is validated, so a rejected address still leaves the
            // grid and counters cleared.
            EndOfCheck = false;

            ResultsGrid.Items.Clear();
            PagesCrawledCounter = 0;
            DataHolder.SpamProblemsFound = 0;
            DataHolder.CheckedForMalware = false;
            DataHolder.ExternalLinksChecked = 0;

            
            // Replaced with a new list each run so pages cached by the previous scan are not
            // reused.
            DataHolder.WebpageDownloadCache = new List<KeyValuePair<string, string>>();

            List<URLsToCheckObject> URlsToCrawl = new List<URLsToCheckObject>();

            tokenSource = new CancellationTokenSource();
            ct = tokenSource.Token;
            // The run's tasks keep their own token, so a later Start cannot hide this run's Stop.
            CancellationToken runToken = ct;

            String host = "";

            if (!WebsiteURLTextBox.Text.ToLower().StartsWith("http"))
            {
                WebsiteURLTextBox.Text = "http://" + WebsiteURLTextBox.Text;
            }

            try
            {
                // Uri throws on a malformed string; the catch reports it and returns before any
                // setting is saved or task is started.
                Uri myUri = new Uri(WebsiteURLTextBox.Text);
                host = myUri.Host;
            }
            catch
            {

                new ShowErrors(this, new List<String>() { "This does not look like a full valid URL", "For example http://www.test.com" });
                return;
            }

            try
            {
                // Only checks that the host resolves; the result is discarded. This blocks the UI
                // thread for the length of the lookup.
                System.Net.Dns.GetHostEntry(host);
            }
            catch (Exception )
            {
                new ShowErrors(this, new List<String>() { "DNS error - this does not appear to be a valid domain name", "For example http://www.test.com" });
                return;

            }
            

            // Options are saved only after both checks pass, so an invalid address is never
            // remembered by this path.
            Properties.Settings.Default.LastWebsiteEntered = WebsiteURLTextBox.Text;
            Properties.Settings.Default.ScanAsNormalUserCheckbox = ScanAsNormalUserCheckbox.IsChecked.Value;
            Properties.Settings.Default.ScanAsGoogle = ScanAsGoogleCheckbox.IsChecked.Value;
            Properties.Settings.Default.CheckForOffsiteRedirects = CheckForOffsiteRedirectsCheckbox.IsChecked.Value;
            Properties.Settings.Default.CheckForForeignContent = CheckForForeignContentCheckbox.IsChecked.Value;
            Properties.Settings.Default.CheckForSpammyContent = CheckForSpammyContentCheckbox.IsChecked.Value;
            Properties.Settings.Default.CheckForLinksToSpammyDomains = CheckForLinksToSpammyDomainsCheckbox.IsChecked.Value;
            Properties.Settings.Default.CheckIfGoogleThinksDomainHasMalware = CheckIfGoogleThinksDomainHasMalwareCheckbox.IsChecked.Value;
            Properties.Settings.Default.CheckForAppendedPrependedCode = CheckForAppendedPrependedCodeCheckbox.IsChecked.Value;
            Properties.Settings.Default.Save();




            // Disables the controls for the run; they are re-enabled by Stop, by the coordinator
            // at the end, or by a cancelled worker.
            GUIManager.DisableUnusedGUIForRun();

            URlsToCrawl.Add( new URLsToCheckObject() { URLAddress = WebsiteURLTextBox.Text, Host = host });
            if (WebsiteURLTextBox.Text.EndsWith("/"))
            {
                WebsiteURLTextBox.Text = WebsiteURLTextBox.Text.Substring(0, WebsiteURLTextBox.Text.Length - 1);
            }
            String websiteAddress = WebsiteURLTextBox.Text;
            URLsWeKnowAbout.Add(WebsiteURLTextBox.Text);
            URLsWeKnowAbout.Add(WebsiteURLTextBox.Text + "/");

            // Coordinator task. Because it receives the token, a Stop that arrives before it is
            // scheduled keeps it from running at all.
            Task.Run(() =>
            {

                // The queue actually consumed by the workers, seeded with the trimmed start
                // address; it also serves as the lock object for the queue and the seen set.
                List<URLsToCheckObject> UrlsToCrawl = new List<URLsToCheckObject>();

                UrlsToCrawl.Add(new URLsToCheckObject() { URLAddress = websiteAddress, Host = host });
                List<Task> tasksCrawlingURLs = new List<Task>();


               

                // Start workers
                for (int i = 0; i < Properties.Settings.Default.ConcurrentRequestTaskCount; i++)
                {

                    // One of ConcurrentRequestTaskCount workers, started 100 ms apart. LongRunning
                    // asks for a dedicated thread because each worker blocks in Sleep, Wait and
                    // synchronous page checks. The first worker takes the seed, and the others
                    // idle in the retry path until links arrive.
                    Task taskBeingCrawled = Task.Factory.StartNew(() =>
                        {

                            int retryCount = 0;

                            while (true)
                            {


                                // Each cancelled worker logs and re-enables the GUI on its own, so
                                // a run with N workers writes N stop lines.
                                if (runToken.IsCancellationRequested)
                                {
                                    Logger.AddToActivityLog("Tasks stopped by user.");
                                    GUIManager.EnableGUIForRun();
                                    Logger.LoggerOn = false;
                                    return;
                                }

                                Checker checker = new Checker();

                                URLsToCheckObject currentObject = null;

                                lock (UrlsToCrawl)
                                {
                                    try
                                    {
                                        // First() throws on an empty list; that exception is what
                                        // drives the retry branch below. A successful take resets
                                        // the retry budget.
                                        currentObject = UrlsToCrawl.First();
                                        UrlsToCrawl.RemoveAt(0);
                                        retryCount = 0;
                                    }
                                    catch
                                    {
                                        // An empty queue makes First() throw, which lands here. A
                                        // worker waits 500 ms with the queue unlocked up to 6 times
                                        // in a row, about 3 seconds, so other workers can queue
                                        // links from pages still in progress before it gives up.
                                        if (retryCount < 6)
                                        {
                                            retryCount++;
                                            // Wait releases the lock on UrlsToCrawl while it waits
                                            // and takes it back before continue, so producers can
                                            // add links during the pause.
                                            Monitor.Wait(UrlsToCrawl, 500);
                                            continue;
                                        }
                                        return;
                                    }
                                }

                                Logger.AddToActivityLog($"Checking {currentObject.URLAddress}....");

                                // The check runs outside the lock, so several pages are fetched in
                                // parallel; the result carries both the problems found and any
                                // links to follow.
                                var resultItem = checker.PerformCheckOnURL(currentObject, this);

                                // IDs follow completion order, not queue order: the first page to
                                // finish gets 1, even if it was dequeued second.
                                resultItem.URLID = Interlocked.Increment(ref PagesCrawledCounter);

                                if (resultItem.NewListOFURLSToCheck != null)
                                {
                                    foreach (var item in resultItem.NewListOFURLSToCheck)
                                    {

                                        var itemURL = item.destinationURL;
                                        if (itemURL.EndsWith("/"))
                                        {
                                            itemURL = itemURL.Substring(0, itemURL.Length - 1);
                                        }
                                        // only URLs not seen before are queued
                                        lock (UrlsToCrawl)
                                        {
                                            if (URLsWeKnowAbout.Contains(itemURL) == false)
                                            {
                                                URLsWeKnowAbout.Add(itemURL);
                                                // Every queued item carries the start host, not the
                                                // host of the link itself.
                                                UrlsToCrawl.Add(new URLsToCheckObject() { URLAddress = itemURL, Host = host });
                                            }

                                        }

                                    }
                                }


                                foreach (var ResultForGrid in resultItem.PageProblems)
                                {
                                    // Invoke is synchronous, so the worker waits for the UI
                                    // thread. Inserting at index 0 keeps the newest problem at the
                                    // top, and Refresh redraws after each row.
                                    Application.Current.Dispatcher.Invoke(() =>
                                    {                                      
                                        ResultsGrid.Items.Insert(0,ResultForGrid);
                                        ResultsGrid.Items.Refresh();
                                      
                                    });
                                }
                                // release the link list once it has been queued
                                resultItem.NewListOFURLSToCheck = null;


                                
                            }
                        }, TaskCreationOptions.LongRunning);

                    tasksCrawlingURLs.Add(taskBeingCrawled);
                    // Spaces out worker start-up by 100 ms, so the last one starts about 0.1 ×
                    // (count − 1) seconds after the first.
                    Thread.Sleep(100);
                }

                // Polls every 100 ms. The run ends when every worker has exited, which happens
                // after a worker finds the queue empty seven times in a row, or at once on
                // cancellation without waiting for the workers.
                while (EndOfCheck == false)
                {
                    Thread.Sleep(100);
                    Boolean allAreDone = true;
                    foreach (var item in tasksCrawlingURLs)
                    {
                        if (item.IsCompleted == false)
                        {
                            allAreDone = false;
                            break;
                        }
                    }

                    if (runToken.IsCancellationRequested)
                    {
                        allAreDone = true;
                    }

                    // Setting this also stops the ticker task below on its next tick.
                    EndOfCheck = allAreDone;

                }


                if (runToken.IsCancellationRequested)
                {
                    Logger.AddToActivityLog("Task stopped by user.");
                }
                else
                {
                    Logger.AddToActivityLog("Search complete.");

                }
                // Runs on both normal completion and cancellation, so the controls come back
                // either way.
                GUIManager.EnableGUIForRun();


            }, tokenSource.Token);





            // Ticker task: every 500 ms it updates the counters and elapsed time until the run is
            // cancelled or EndOfCheck is set.
            Task.Run(() =>
            {

                DateTime WhenStarted = DateTime.UtcNow;

                while (true)
                {

                    Thread.Sleep(500);

                    if (runToken.IsCancellationRequested)
                    {

                        Logger.AddToActivityLog("Tasks stopped by user.");
                        return;
                    }

                    if (EndOfCheck == true)
                    {
                        Logger.AddToActivityLog("Crawl complete.");
                        return;

                    }

                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        // Each part is padded to two digits: 1 h 5 min 9 s shows as "01:05:09".
                        // Hours is the TimeSpan component, so days are not counted and a 25-hour
                        // run shows "01".
                        TimeSpan timeRunning = DateTime.UtcNow - WhenStarted;
                        string hours = timeRunning.Hours.ToString();
                        string mins = timeRunning.Minutes.ToString();
                        string secs = timeRunning.Seconds.ToString();
                        if (hours.Length == 1)
                        {
                            hours = "0" + hours;
                        }

                        if (mins.Length == 1)
                        {
                            mins = "0" + mins;
                        }

                        if (secs.Length == 1)
                        {
                            secs = "0" + secs;
                        }


                        // These reads are not synchronised with the workers, so a label can lag
                        // one tick behind the counters.
                        PagesCrawled.Content = "Pages crawled: " + PagesCrawledCounter.ToString();
                        ExternalLinksCheckedLabel.Content = "External links checked: " + DataHolder.ExternalLinksChecked.ToString();
                        PossibleIssueFoundLabel.Content = "Possible issues found: " + DataHolder.SpamProblemsFound.ToString();
                        RunDuration.Content = $"Run duration: {hours}:{mins}:{secs}";
                    });
                }
            }, tokenSource.Token);


        }


        /// <summary>
        /// Clearing the selection and refreshing keeps a clicked row from staying highlighted.
        /// </summary>
        private void IdUnselect(object sender, RoutedEventArgs e)
        {
            ResultsGrid.UnselectAllCells();
            ResultsGrid.Items.Refresh();


        }

        private void Details(object sender, RoutedEventArgs e)
        {
            try
            {
                Button detailsButton = sender as Button;

                // The button sits in a grid row, so its DataContext is that row's SpamProblem.
                var clickedProblem = (SpamProblem)detailsButton.DataContext;
                ResultsGrid.UnselectAllCells();
                ResultsGrid.Items.Refresh();


                // The detail window is chosen by the text the issue starts with, tested in this
                // order; an issue matching no prefix opens nothing.
                if (clickedProblem.Issue.StartsWith("Meta redirect") || clickedProblem.Issue.StartsWith("Server Redirect"))
                {
                    new ProblemDetailsOffSiteRedirect(this, clickedProblem);

                }
                else if (clickedProblem.Issue.StartsWith("Spammy links"))
                {
                    new ProblemDetailsLinkToSpammyDomain(this, clickedProblem);

                }
                else if (clickedProblem.Issue.StartsWith("Spammy content"))
                {
                    new ProblemDetailsCheckForSpammyContent(this, clickedProblem);

                }
                else if (clickedProblem.Issue.StartsWith("Foreign content"))
                {
                    new ProblemDetailsForeignContent(this, clickedProblem);

                }
                else if (clickedProblem.Issue.StartsWith("Malware infection"))
                {
                    new ProblemDetailsGoogleMalware(this, clickedProblem);

                }
                else if (clickedProblem.Issue.StartsWith("Code") || clickedProblem.Issue.StartsWith("Two") )
                {
                    // Both the "Code" and "Two" prefixes open the injected-code window.
                    new ProblemDetailsInjectedCode(this, clickedProblem);

                }





            }
            catch
            {

            }
        }


        #endregion



        #region browser actions


        /// <summary>
        /// Opens the crawl settings window, which owns its own display.
        /// </summary>
        private void showCrawlSettings(object sender, RoutedEventArgs e)
        {
            new CrawlSettings(this);
        }

        private void showIgnoreText(object sender, RoutedEventArgs e)
        {
            new IgnoreText(this);
        }
        #endregion

        /// <summary>
        /// UseShellExecute hands the link's URI to the shell, which opens it with the system
        /// default handler.
        /// </summary>
        private void DG_Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Process.Start(new ProcessStartInfo(((Hyperlink)e.OriginalSource).NavigateUri.ToString()) { UseShellExecute = true });
                ResultsGrid.UnselectAllCells();
                ResultsGrid.Items.Refresh();
            }
            catch (Exception ignore)
            {

            }


        }

        /// <summary>
        /// Does the same as StopCheck: logs, turns the logger off and cancels; workers and tasks
        /// exit at their next check.
        /// </summary>
        private void StopCheckButton_Click(object sender, RoutedEventArgs e)
        {
            Logger.AddToActivityLog("Tasks stopped by user");
            Logger.LoggerOn = false;
            tokenSource.Cancel();
            GUIManager.EnableGUIForRun();

        }

        /// <summary>
        /// Writes the grid as CSV in grid order, which is newest first because rows are inserted at
        /// the top.
        /// </summary>
        private void ExportResults(object sender, RoutedEventArgs e)
        {
            if (ResultsGrid.Items.Count == 0)
            {
                new ShowErrors(this, new List<string>() { "There are no results to export" });
                return;
            }

            // Only the header cells are quoted; the row fields below are joined with plain commas.
            String ExportText = "\"ID\",\"Page URL\",\"Issue\"\r\n";

            foreach (SpamProblem item in ResultsGrid.Items)
            {
                // One row per problem: ID, page URL and issue text, with CRLF line endings to
                // match the header.
                ExportText = ExportText + item.URLID.ToString() + "," + item.URLAddress + "," + item.Issue + "\r\n";

            }

            // Configure save file dialog box
            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
            // The dialog adds the default ".csv" extension when the user types a name without one.
            dlg.FileName = "Results"; // Default file name
            dlg.DefaultExt = ".csv"; // Default file extension
            dlg.Filter = "Comma Separated Values (.csv)|*csv"; // Filter files by extension

            // Show save file dialog box
            bool? result = dlg.ShowDialog();

            // Process save file dialog box results
            if (result == true)
            {
                // Save document
                File.WriteAllText(dlg.FileName, ExportText);
            }

        }


        /// <summary>
        /// Opens the same ignore-text window as showIgnoreText.
        /// </summary>
        private void MenuItem_Click_1(object sender, RoutedEventArgs e)
        {
            new IgnoreText(this);

        }

        /// <summary>
        /// Opens the adult word list editor; LoadData reads this list from AdultWords.txt at
        /// startup.
        /// </summary>
        private void EditAdultWordList(object sender, RoutedEventArgs e)
        {
            new AdultWordList(this);
        }

        /// <summary>
        /// Opens the spam word list editor; LoadData reads this list from SpamWords.txt at startup.
        /// </summary>
        private void EditSpamWordList(object sender, RoutedEventArgs e)
        {
            new SpamWordList(this);
        }


    }
}
