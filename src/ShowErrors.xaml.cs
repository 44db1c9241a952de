using MahApps.Metro.Controls;
using System.Collections.Generic;
using System.Windows;

namespace spam_finder
{
    public partial class ShowErrors : MetroWindow
    {
        /// <summary>
        /// Lists each message, one a line, and blocks in ShowDialog until the window closes.
        /// </summary>
        public ShowErrors(Window owner, List<string> errors)
        {
            InitializeComponent();
            ErrorList.ItemsSource = errors;
            Owner = owner;
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            ShowDialog();
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
