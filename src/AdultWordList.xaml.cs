using MahApps.Metro.Controls;
using System;
using System.IO;
using System.Linq;
using System.Windows;

namespace spam_finder
{
    public partial class AdultWordList : MetroWindow
    {
        public AdultWordList(MainWindow mainWindow)
        {
            InitializeComponent();
            WordsTextbox.Text = string.Join(Environment.NewLine, DataHolder.AdultWords);
            Owner = Window.GetWindow(mainWindow);
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // Constructing the window shows it modally, so the constructor returns only after the
            // dialog has closed.
            ShowDialog();
        }

        /// <summary>
        /// Writes the list to AdultWords.txt, the file read at start-up, and uses it from the next
        /// page checked on.
        /// </summary>
        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            // Both Windows and Unix line breaks split words, and blank lines and surrounding
            // spaces are dropped, so no empty word is saved.
            var words = WordsTextbox.Text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).ToList();
            File.WriteAllLines("AdultWords.txt", words);
            // The file is written first, so if the write throws, the list in memory is left
            // unchanged.
            DataHolder.AdultWords = words;
            Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
