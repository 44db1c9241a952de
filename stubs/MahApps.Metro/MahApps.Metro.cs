// Stand-in for the MahApps.Metro package, which the package registry here does not serve. It holds
// only what spam_finder calls: a plain WPF Window as MetroWindow, and message dialogs shown as a
// MessageBox owned by the window. The colour scheme is kept but not drawn.
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Markup;
using MahApps.Metro.Controls.Dialogs;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]

namespace MahApps.Metro.Controls
{
    public class MetroWindow : Window
    {
        public MetroDialogSettings MetroDialogOptions { get; } = new MetroDialogSettings();
    }
}

namespace MahApps.Metro.Controls.Dialogs
{
    public enum MetroDialogColorScheme { Theme, Accented }

    public enum MessageDialogStyle { Affirmative }

    public class MetroDialogSettings
    {
        public MetroDialogColorScheme ColorScheme { get; set; }
    }

    public static class DialogManager
    {
        /// <summary>
        /// Shows the message over the window and completes once it is closed.
        /// </summary>
        public static Task ShowMessageAsync(MetroWindow window, string title, string message, MessageDialogStyle style, MetroDialogSettings settings)
        {
            MessageBox.Show(window, message, title, MessageBoxButton.OK);
            return Task.CompletedTask;
        }
    }
}
