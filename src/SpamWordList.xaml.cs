using MahApps.Metro.Controls;
using System;
using System.IO;
using System.Linq;
using System.Windows;

namespace spam_finder
{
    public partial class SpamWordList : MetroWindow
    {
        public SpamWordList(MainWindow mainWindow)
        {
            InitializeComponent();
            WordsTextbox.Text = string.Join(Environment.NewLine, DataHolder.SpamWords);
            Owner = Window.GetWindow(mainWindow);
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            ShowDialog();
        }

        /// <summary>
        /// Writes the list to SpamWords.txt, the file read at start-up, and uses it from the next
        /// page checked on.
        /// </summary>
        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            var words = WordsTextbox.Text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).ToList();
            File.WriteAllLines("SpamWords.txt", words);
            DataHolder.SpamWords = words;
            Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
