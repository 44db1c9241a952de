/*
 * Switches the main window between its running and idle states. Both methods run their UI changes
 * through Dispatcher.Invoke, so worker threads can call them, and the caller waits until the UI
 * thread has applied the changes.
 */
using System.Windows;

namespace spam_finder
{
    public static class GUIManager
    {
        public static object LockGUI = new object();

        public static void DisableUnusedGUIForRun()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                    var window = Application.Current.MainWindow as MainWindow;
                    window.MainMenu.IsEnabled = false;
                    window.StartButton.IsEnabled = false;
                    window.StopCheckButton.IsEnabled = true;
                    window.WebsiteURLTextBox.IsEnabled = false;
                    window.PagesCrawled.Content = "Pages crawled: 0";
                    window.RunDuration.Content = "Run Duration: 0";
                    // The logger must be turned on before the next line, because AddToActivityLog
                    // returns at once while LoggerOn is false.
                    Logger.LoggerOn = true;
                    Logger.AddToActivityLog("Starting checks...");
            }
            );

        }

        /// <summary>
        /// This only restores the enabled states and leaves the counter labels and LoggerOn as they
        /// are.
        /// </summary>
        public static void EnableGUIForRun()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                    var window = Application.Current.MainWindow as MainWindow;
                    window.MainMenu.IsEnabled = true;
                    window.StartButton.IsEnabled = true;
                    window.StopCheckButton.IsEnabled = false;
                    window.WebsiteURLTextBox.IsEnabled = true;
            }
            );
        }
    }
}
