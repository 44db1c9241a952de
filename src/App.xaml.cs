using System.Windows;

namespace spam_finder
{
    public partial class App : Application
    {
    }
}
