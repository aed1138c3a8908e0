/*
 * Hosts the main hamburger menu. The constructor binds a MainViewModel and fixes a light theme.
 * The first Loaded event runs a purchase check, then has the view model build the menu items while
 * a loading flag is raised. RefreshMenu lets other code swap in a new item list and select its
 * last entry. Closing this window ends the whole application.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using Wpf.Ui.Appearance;
using Wpf.Ui.Controls;
using Web = System.Net.Http;
using Colors = System.Windows.Media.Colors;
using SourceChord.FluentWPF;
using MahApps.Metro.IconPacks;
using System.Runtime.InteropServices;
using PhotoBucket.Controls;
using PhotoBucket.Views;
using PhotoBucket.ViewModel;
using applicense;

namespace PhotoBucket
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : FluentWindow
    {
        /// <summary>
        /// Becomes true only when the check's result contains "purchased".
        /// </summary>
        bool applic = false;

        [DllImport("applicense")]
        static extern string applicense(string storeID);
        private void licensecheck()
        {
            try
            {
                // Any result without the text "purchased" takes the else branch and ends the
                // application.
                var result = LicenseChecker.applicense("YOUR_STORE_PRODUCT_ID");
                if (result.Contains("purchased"))
                {
                    applic = true;
                }
                else
                {
                    applic = false;
                    Application.Current.Shutdown();
                }
            }
            catch (Exception)
            {
            }
        }


        private readonly MainViewModel _viewModel = new MainViewModel();

        public MainWindow()
        {
            InitializeComponent();

            DataContext = _viewModel;
            Loaded += OnLoaded;
            ApplicationThemeManager.Apply(ApplicationTheme.Light, WindowBackdropType.Tabbed, true, true);
            ResourceDictionaryEx.GlobalTheme = ElementTheme.Light;
        }

        private async void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing first makes this setup run once, even if the window raises Loaded
            // again.
            Loaded -= OnLoaded;

            // A copy that is not purchased shuts down here.
            licensecheck();

            _viewModel.IsLoadingMenu = true;

            // The loading flag is already true during this fixed 500 ms pause.
            await Task.Delay(500);

            try
            {
                var items = await _viewModel.CreateMenu();
                Menu.Content = items;
                // Selects the second entry of the built list.
                Menu.SelectedIndex = 1;
            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs whether the menu build succeeds or throws, so the loading flag is always
                // cleared.
                _viewModel.IsLoadingMenu = false;
            }
        }

        internal void RefreshMenu(List<HamburgerMenuItem> items)
        {
            // Clearing first means the control sees a change even when the same list instance is
            // passed again.
            Menu.Content = null;
            Menu.Content = items;
            // Selects the last item. For example, 4 items give index 3, and an empty list gives
            // -1, so nothing is selected.
            Menu.SelectedIndex = items.Count - 1;
        }

        private void window_Closed(object sender, EventArgs e)
        {
            // Ends the application even if other windows are still open.
            Application.Current.Shutdown();
        }

        private void FluentWindow_Loaded(object sender, RoutedEventArgs e)
        {
            window.WindowState = WindowState.Maximized;
        }

        private void FluentWindow_SourceInitialized(object sender, EventArgs e)
        {
        }
    }
}
