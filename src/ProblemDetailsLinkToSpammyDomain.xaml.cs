using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using MahApps.Metro.Controls;


namespace spam_finder
{
    /// <summary>
    /// Interaction logic for ProblemDetailsLinkToSpammyDomain.xaml
    /// </summary>
    public partial class ProblemDetailsLinkToSpammyDomain : MetroWindow
    {
        string URLtoOpen = "";
        /// <summary>
        /// The window opens modally from inside the constructor, so the constructor only returns
        /// after the user closes it. The owner has to be set before ShowDialog for CenterOwner to
        /// have any effect.
        /// </summary>
        public ProblemDetailsLinkToSpammyDomain(dynamic mainWindow, SpamProblem SpamProblemClicked){
            URLtoOpen = SpamProblemClicked.URLAddress;
            InitializeComponent();
                   
            URLToShow.Content = SpamProblemClicked.URLAddress;
            ProblemDetailsTextLabel.Text = SpamProblemClicked.DetailsText;

            Owner = Window.GetWindow(mainWindow);
            this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner; //Center based on parent
            this.ShowDialog();

        }

        private void button_Click_1(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// This opens the label's text with the shell default handler. A value that is not an
        /// absolute URI throws inside the try and does nothing.
        /// </summary>
        private void URLToShow_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Label thisLabel = (Label)sender;
                ProcessStartInfo psi = new ProcessStartInfo(new Uri((string)thisLabel.Content).ToString());
                psi.UseShellExecute = true;

                Process.Start(psi);
            }
            catch (Exception){ }
        }
    }
}
