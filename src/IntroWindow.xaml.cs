/*
 * Intro screen whose Closed handler shows the application's main window, whether the button or the
 * window frame closed it.
 */
using System;
using System.Windows;

namespace spam_finder
{

    public partial class IntroWindow : System.Windows.Window
    {
        public IntroWindow()
        {
            InitializeComponent();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            Application.Current.MainWindow.Show();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
