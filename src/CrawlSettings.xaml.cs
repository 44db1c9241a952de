/*
 * Modal dialog for four numeric crawl settings: request delay, concurrent task count, and the
 * adult and spam hit percentages. The constructor fills the text boxes from the stored settings
 * and then opens itself, so building the window blocks until it closes. Save parses and persists
 * the fields in order, and the first bad field stops the rest.
 */
using MahApps.Metro.Controls;
using System;
using System.Collections.Generic;
using System.Windows;

namespace spam_finder
{

    public partial class CrawlSettings : MetroWindow
    {
        public MainWindow _mainWindow;
        public CrawlSettings(MainWindow mainWindow)
        {
            InitializeComponent();
            _mainWindow = mainWindow;
            RequestDelayTextbox.Text = Properties.Settings.Default.RequestDelayCount.ToString();
            ConcurrentRequestTasksTextbox.Text = Properties.Settings.Default.ConcurrentRequestTaskCount.ToString();
            PercertageOfAdultWordsToFlagAsHitLabelTextBox.Text = Properties.Settings.Default.AdultHitPercentage.ToString();
            PercertageOfspammyWordsToFlagAsHitLabelTextBox.Text = Properties.Settings.Default.SpamyHitPercentage.ToString();
            Owner = Window.GetWindow(mainWindow);
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // ShowDialog runs inside the constructor, so the caller's `new CrawlSettings(...)`
            // does not return until Save or Cancel closes the window.
            ShowDialog();
        }

        /// <summary>
        /// Each field is parsed and saved on its own before the next. If the third box holds "abc",
        /// the first two values are already saved, while the third and fourth keep their old
        /// values.
        /// </summary>
        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            // Every failure path returns right after adding its message, so this list never holds
            // more than one entry when it is shown.
            var errors = new List<string>();
            try
            {
                // int.Parse rejects decimals and blank text, and nothing here checks the range, so
                // negatives pass.
                Properties.Settings.Default.RequestDelayCount = int.Parse(RequestDelayTextbox.Text);
                Properties.Settings.Default.Save();
            }
            catch (Exception)
            {
                errors.Add("Please enter a valid number for the delay between requests");
                new ShowErrors(this, errors);
                return;
            }

            try
            {
                Properties.Settings.Default.ConcurrentRequestTaskCount = int.Parse(ConcurrentRequestTasksTextbox.Text);
                Properties.Settings.Default.Save();
            }
            catch (Exception)
            {
                errors.Add("Please enter a valid number for number of concurrent crawl tasks ro run");
                new ShowErrors(this, errors);
                return;
            }
            try
            {
                Properties.Settings.Default.AdultHitPercentage = int.Parse(PercertageOfAdultWordsToFlagAsHitLabelTextBox.Text);
                Properties.Settings.Default.Save();
            }
            catch (Exception)
            {
                errors.Add("Please enter a valid percentage number for number of adult hit sensitivity");
                new ShowErrors(this, errors);
                return;
            }

            try
            {
                Properties.Settings.Default.SpamyHitPercentage = int.Parse(PercertageOfspammyWordsToFlagAsHitLabelTextBox.Text);
                Properties.Settings.Default.Save();
            }
            catch (Exception )
            {
                errors.Add("Please enter a valid percentage number for number of spam hit sensitivity");
                new ShowErrors(this, errors);
                return;
            }
            // This is reached only when all four parses succeed.
            Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
