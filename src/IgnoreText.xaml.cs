/*
 * Modal dialog for editing the IgnoreText setting. The constructor loads the stored text and
 * blocks in ShowDialog until the window closes.
 */
using MahApps.Metro.Controls;
using System.Windows;

namespace spam_finder
{
    public partial class IgnoreText : MetroWindow
    {
        public MainWindow _mainWindow;
        public IgnoreText(MainWindow mainWindow)
        {
            InitializeComponent();
            _mainWindow = mainWindow;
            IgnoreTextbox.Text = Properties.Settings.Default.IgnoreText;
            Owner = Window.GetWindow(mainWindow);
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            ShowDialog();
        }

        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            // The text is stored exactly as typed, with no trimming or checks. Cancel leaves the
            // saved value as it was.
            Properties.Settings.Default.IgnoreText = IgnoreTextbox.Text;
            Properties.Settings.Default.Save();
            Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
