/*
 * Records activity messages. Each accepted message updates the main window's current-activity
 * label on the UI thread and is then appended, with a UTC time, to a thread-safe collection.
 */
using System;
using System.Collections.Concurrent;
using System.Windows;

namespace spam_finder
{
    public static class Logger
    {
        public static BlockingCollection<LoggerEntry> ActivityLogList = new BlockingCollection<LoggerEntry>();
        public static bool LoggerOn = true;

        public static void AddToActivityLog(string MessageToAddToLog)
        {
            if (!LoggerOn)
            { return; }

            Application.Current.Dispatcher.Invoke(() =>
            {
                    MainWindow window = (MainWindow)Application.Current.MainWindow;
                    // After cancellation only the label update is skipped, and the entry below is
                    // still added.
                    if (window.ct.IsCancellationRequested)
                    { return; }
                    window.CurrentActionLabel.Content = "Current activity: " + MessageToAddToLog;
            });
            // This runs after the synchronous Invoke, so the label is updated before the entry is
            // queued.
            ActivityLogList.Add(new LoggerEntry { 
                EventTime = DateTime.UtcNow.ToLongTimeString(), EventMessage = MessageToAddToLog});
        }
    }

    public class LoggerEntry
    { 
        public string EventTime { get; set; }
        public string EventMessage { get; set; }
    }
}
