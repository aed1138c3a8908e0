/*
 * Holds one cloud bucket's items for a detail page. A background load fills LoadedItems with every
 * item, while Items, the bound list, shows a page of 25, a search result, or the pages
 * LoadMoreItems adds. The load runs on a thread-pool task and hands UI work to the dispatcher.
 * Code that reads LoadedItems from another thread goes through LoadedItemsSnapshot, which copies
 * the set under its lock. Reset empties both lists, so the next load starts over.
 */
using System.ComponentModel;
using System.Collections.Generic;
using PhotoBucket.Cloud;
using System.Collections.ObjectModel;
using Google.Cloud.Storage.V1;
using System.Linq;
using System.Windows;
using System.Threading.Tasks;

namespace PhotoBucket.Model
{
    public class BucketInfo : NotifiedBase
    {
        /// <summary>
        /// Every item fetched so far. Take the lock on this set before changing or copying it.
        /// </summary>
        public readonly HashSet<BucketItem> LoadedItems = new HashSet<BucketItem>();
        public ObservableCollection<BucketItem> Items { get; set; } = new ObservableCollection<BucketItem>();
        /// <summary>
        /// Bucket name passed to CloudManager and ItemMetadataManager. Header is only the heading
        /// text.
        /// </summary>
        public string Title { get; set; }
        public string Header { get; set; }

        public BackgroundWorker backgroundWorker = new BackgroundWorker();

        public BucketInfo()
        {
            // Added once, so each Initialize runs one load.
            backgroundWorker.DoWork += backgroundWorker_DoWork;
        }

        private string _searchText;
        public string SearchText
        {
            get
            {
                return _searchText;
            }

            set
            {
                _searchText = value;
                // Search runs before the change notice, so Items is already refiltered when
                // bindings hear of it.
                Search();
                OnPropertyChanged(nameof(SearchText));
            }
        }
        internal async Task Initialize()
        {
            try
            {

                // RunWorkerAsync throws while an earlier run is still busy, and that lands in the
                // catch and shows the error box.
                backgroundWorker.RunWorkerAsync();
            }
            catch
            {
                MessageBox.Show("Please check your internet connection..!", "Something went wrong ! Please try again...");
            }
        }
        private async void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // A bucket whose Items already holds entries is not fetched again. Only Reset
                // clears it for a fresh load.
                if (Items.Any()) return;
                var firstLoad = false;
                await Task.Run(() =>
                {
                    StorageClient storageClient = CloudManager.GetClient();
                    foreach (var itemId in CloudManager.CreateThumbnailQueue(this.Title))
                    {
                        var item = CloudManager.GetItem(storageClient, this.Title, itemId);
                        // The UI thread copies LoadedItems meanwhile, so the set is changed and
                        // copied only under its lock.
                        lock (LoadedItems)
                        {
                            LoadedItems.Add(item);
                        }
                        // When the 25th item arrives, the first page goes to the UI while the rest
                        // keeps loading. With 40 ids, items 1 to 25 show early and items 26 to 40
                        // only join LoadedItems.
                        if (LoadedItems.Count == 25)
                        {
                            firstLoad = true;
                            Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                            {
                                foreach (var x in LoadedItemsSnapshot().Take(25))
                                {
                                    x.IsLiked = ItemMetadataManager.Contains(this.Title, x.Title);
                                    this.Items.Add(x);
                                }
                            }));
                        }
                    }
                });
                // Buckets with fewer than 25 items never reach that point, so their page is added
                // here, on the UI thread as well.
                if (!firstLoad)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        foreach (var item in LoadedItems.Take(25))
                        {

                            this.Items.Add(item);
                        }
                    });
                }
                // Flags for the first page were set in the dispatch. This pass sets them on every
                // loaded item, so pages added later by LoadMoreItems or Search carry them too.
                foreach (var item in LoadedItemsSnapshot())
                {
                    item.IsLiked = ItemMetadataManager.Contains(Title, item.Title);
                }
                
                // Text typed during the load filtered only a partial set, so the search runs again
                // over the full one, on the UI thread that owns Items.
                if (!string.IsNullOrEmpty(SearchText))
                    Application.Current.Dispatcher.Invoke(Search);
            }
            catch
            {
                MessageBox.Show("Please check your internet connection..!", "Something went wrong ! Please try again...");
            }
        }

        public void Search()
        {
            Items?.Clear();
            // Empty text restores the first page of 25. Other text is matched case-insensitively
            // against each item's Url, not its Title, and every match is shown with no page limit.
            // For example, "CAT" matches a Url ending in cat_01.png.
            if (string.IsNullOrEmpty(SearchText))
            {
                foreach (var item in LoadedItemsSnapshot().Take(25))
                {
                    this.Items.Add(item);
                }
                return;
            }
            foreach (var item in LoadedItemsSnapshot())
            {
                if (item.Url.ToLowerInvariant().Contains(SearchText.ToLowerInvariant()))
                    this.Items.Add(item);
            }
        }

        /// <summary>
        /// After Reset, Items is empty, so the next load gets past its Items.Any check and fetches
        /// again.
        /// </summary>
        public void Reset()
        {
            lock (LoadedItems)
            {
                this.LoadedItems.Clear();
            }
            this.Items.Clear();
        }

        public void LoadMoreItems() 
        {
            // Skips as many items as Items already shows and appends up to 25 more. With 25 shown
            // it adds items 26 to 50, and it adds none once everything is shown.
            foreach(var item in LoadedItemsSnapshot().Skip(Items.Count).Take(25))
            {
                this.Items.Add(item);
            }
        }

        /// <summary>
        /// A copy of LoadedItems taken under its lock, safe while the load is adding to it.
        /// </summary>
        public BucketItem[] LoadedItemsSnapshot()
        {
            lock (LoadedItems)
            {
                return LoadedItems.ToArray();
            }
        }
    }
}
