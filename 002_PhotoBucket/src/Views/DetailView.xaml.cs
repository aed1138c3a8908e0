/*
 * Shows one bucket's items with a search box and a reload button. The constructor binds the bucket
 * and hooks Loaded. Loading binds the item list, clears any search, awaits the bucket's
 * Initialize, then picks the search box suggestions by bucket title. Each search handler rewrites
 * the typed text, runs the bucket's Search and rebinds ItemView to the bucket's Items. Reload
 * repeats the load steps after Reset.
 */
using MahApps.Metro.IconPacks;
using PhotoBucket.Controls;
using PhotoBucket.Model;
using PhotoBucket.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Wpf.Ui.Controls;

namespace PhotoBucket.Views
{
    /// <summary>
    /// Interaction logic for DetailView.xaml
    /// </summary>
    public partial class DetailView : UserControl
    {
        /// <summary>
        /// The constructor's bucket; every handler reads and searches this same instance.
        /// </summary>
        private readonly BucketInfo _bucket;
        /// <summary>
        /// The bucket is the DataContext, so the header text binds to its Header.
        /// </summary>
        public DetailView(BucketInfo bucket)
        {
            InitializeComponent();
            DataContext = bucket;
            _bucket = bucket;
            Loaded += DetailView_Loaded;
        }
        /// <summary>
        /// A view model created for this view alone; here it only supplies the numbered suggestion
        /// lists.
        /// </summary>
        MainViewModel _viewModel = new MainViewModel();
        private async void DetailView_Loaded(object sender, RoutedEventArgs e)
        {
            // The reload button stays disabled and the spinner runs until loading ends, so a
            // reload cannot be clicked during the first load.
            ReloadButton.IsEnabled = false;
            ReloadSpinner.Spin = true;
            try
            {
                ItemView.SetItemsSource(_bucket.Items);

                _bucket.SearchText = null;
                _bucket.Search();

                await _bucket.Initialize();
                // Chooses the suggestions on the dispatcher thread, only after Initialize has
                // completed.
                Dispatcher.Invoke(() => {
                    choosesuggestions();
            });
         
            }
            catch
            {
                // An exception from binding, searching or Initialize ends here instead of
                // propagating; the lines below still re-enable the button and stop the spinner.
                System.Windows.MessageBox.Show("Something has went wrong !...Please reload", "Error While loading Projects                ");

            }
            ReloadButton.IsEnabled = true;
            ReloadSpinner.Spin = false;
        }
        /// <summary>
        /// Sets the suggestion list whose number matches the bucket title, for example title
        /// "3rawcds" gives menu3. The titles are distinct, so at most one branch assigns; for any
        /// other title the box keeps its current OriginalItemsSource.
        /// </summary>
        private void choosesuggestions()
        {
            if (_bucket.Title == "1rawcds") { SearchText.OriginalItemsSource = _viewModel.menu1; }
            else if (_bucket.Title == "2rawcds") { SearchText.OriginalItemsSource = _viewModel.menu2; }
            if (_bucket.Title == "3rawcds") { SearchText.OriginalItemsSource = _viewModel.menu3; }
            else if (_bucket.Title == "4rawcds") { SearchText.OriginalItemsSource = _viewModel.menu4; }
            if (_bucket.Title == "5rawcds") { SearchText.OriginalItemsSource = _viewModel.menu5; }
            else if (_bucket.Title == "6rawcds") { SearchText.OriginalItemsSource = _viewModel.menu6; }
            if (_bucket.Title == "7rawcds") { SearchText.OriginalItemsSource = _viewModel.menu7; }
            else if (_bucket.Title == "8rawcds") { SearchText.OriginalItemsSource = _viewModel.menu8; }
            if (_bucket.Title == "9rawcds") { SearchText.OriginalItemsSource = _viewModel.menu9; }
            else if (_bucket.Title == "10rawcds") { SearchText.OriginalItemsSource = _viewModel.menu10; }
            if (_bucket.Title == "11rawcds") { SearchText.OriginalItemsSource = _viewModel.menu11; }
            else if (_bucket.Title == "12rawcds") { SearchText.OriginalItemsSource = _viewModel.menu12; }
            if (_bucket.Title == "13rawcds") { SearchText.OriginalItemsSource = _viewModel.menu13; }
            else if (_bucket.Title == "14rawcds") { SearchText.OriginalItemsSource = _viewModel.menu14; }
            if (_bucket.Title == "15rawcds") { SearchText.OriginalItemsSource = _viewModel.menu15; }
            else if (_bucket.Title == "16rawcds") { SearchText.OriginalItemsSource = _viewModel.menu16; }
            if (_bucket.Title == "17rawcds") { SearchText.OriginalItemsSource = _viewModel.menu17; }
            else if (_bucket.Title == "18rawcds") { SearchText.OriginalItemsSource = _viewModel.menu18; }
            if (_bucket.Title == "19rawcds") { SearchText.OriginalItemsSource = _viewModel.menu19; }
            else if (_bucket.Title == "20rawcds") { SearchText.OriginalItemsSource = _viewModel.menu20; }
            
        }

        /// <summary>
        /// Only Enter searches. Spaces become %20 and exclamation marks are dropped, so "red car!"
        /// becomes "red%20car"; after Search, ItemView is bound again to Items.
        /// </summary>
        private void SearchText_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                _bucket.SearchText = SearchText.Text.Replace(" ", "%20").Replace("!", "");
                _bucket.Search();

                ItemView.SetItemsSource(_bucket.Items);
            }
        }

        /// <summary>
        /// Same rewrite, search and rebind as the Enter key, run when a query is submitted.
        /// </summary>
        private void SearchText_QuerySubmitted(AutoSuggestBox sender, AutoSuggestBoxQuerySubmittedEventArgs args)
        {
            _bucket.SearchText = SearchText.Text.Replace(" ", "%20").Replace("!", "");
            _bucket.Search();
            ItemView.SetItemsSource(_bucket.Items);
        }

        /// <summary>
        /// Reads the box's Text when the event fires rather than the chosen suggestion in args,
        /// then rewrites, searches and rebinds.
        /// </summary>
        private void SearchText_SuggestionChosen(AutoSuggestBox sender, AutoSuggestBoxSuggestionChosenEventArgs args)
        {
            _bucket.SearchText = SearchText.Text.Replace(" ", "%20").Replace("!", "");
            _bucket.Search();

            ItemView.SetItemsSource(_bucket.Items);
        }

        /// <summary>
        /// Refreshes the list view, rebinds the items, then empties the bucket through Reset and
        /// repeats the load sequence with the search cleared, so the bucket is fetched again.
        /// </summary>
        private async void ReloadButton_OnClick(object sender, RoutedEventArgs e)
        {

            ItemView.listView.Items.Refresh();

            ItemView.SetItemsSource(_bucket.Items);

            _bucket.SearchText = null;
            _bucket.Search();
            _bucket.Reset();
            await _bucket.Initialize();

        }

        /// <summary>
        /// Does nothing while ItemView is null.
        /// </summary>
        public void OpenFlipView(BucketItem item)
        {
            if (ItemView != null)
            {
                ItemView.OpenFlipView(item);
            }
        }
    }
}
