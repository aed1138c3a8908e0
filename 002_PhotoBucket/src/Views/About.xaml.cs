/*
 * Code-behind for an about panel. Four click handlers each open a fixed URI through the Windows
 * shell. The load and unload handlers show and hide an image grid.
 */
using System.Windows;
using System.Windows.Controls;

namespace PhotoBucket.Views
{
    /// <summary>
    /// Interaction logic for About.xaml
    /// </summary>
    public partial class About : UserControl
    {
        public About()
        {
            InitializeComponent();
        }

        private void maillink_Click(object sender, RoutedEventArgs e)
        {
            string uri = "mailto:contact@samplepublisher.example";

            // UseShellExecute hands the mailto URI to the handler registered for that scheme.
            // Without it, Process.Start would treat the URI as an executable path and fail.
            var psi = new System.Diagnostics.ProcessStartInfo
            {
                FileName = uri,
                UseShellExecute = true
            };
            System.Diagnostics.Process.Start(psi);
        }

        private void moreappsbutton_Click(object sender, RoutedEventArgs e)
        {
            // The ms-windows-store scheme opens the Store app on the publisher's page, again
            // through the shell.
            string uri = "ms-windows-store://publisher/?name=samplepublisher";

            var psi = new System.Diagnostics.ProcessStartInfo
            {
                FileName = uri,
                UseShellExecute = true
            };
            System.Diagnostics.Process.Start(psi);
        }

        private void ratebutton_Click(object sender, RoutedEventArgs e)
        {
            // Opens the Store review page for the product ID in the query string.
            string uri = "ms-windows-store://review/?ProductId=YOUR_STORE_PRODUCT_ID";

            var psi = new System.Diagnostics.ProcessStartInfo
            {
                FileName = uri,
                UseShellExecute = true
            };
            System.Diagnostics.Process.Start(psi);
        }

        private void privacybutton_Click(object sender, RoutedEventArgs e)
        {
            // An https URI opened through the shell goes to the default browser.
            string uri = "https://samplepublisher.example/privacy";

            var psi = new System.Diagnostics.ProcessStartInfo
            {
                FileName = uri,
                UseShellExecute = true
            };
            System.Diagnostics.Process.Start(psi);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The grid is shown each time the control enters the visual tree.
            imagegrid.Visibility = Visibility.Visible;
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Collapsed hides the grid and also frees its layout space until the next load.
            imagegrid.Visibility = Visibility.Collapsed;
        }
    }
}
