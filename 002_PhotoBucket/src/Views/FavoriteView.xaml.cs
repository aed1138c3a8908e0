/*
 * Lists the liked items. On load it snapshots the like list, builds a BucketItem for each entry
 * through the cloud manager and binds them to ItemsView as an observable collection. Unliking
 * removes an item from the view, and item updates go to the main window's view model.
 */
using PhotoBucket.Cloud;
using PhotoBucket.Model;
using PhotoBucket.ViewModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace PhotoBucket.Views
{
    /// <summary>
    /// Interaction logic for FavoriteView.xaml
    /// </summary>
    public partial class FavoriteView : UserControl
    {
        public FavoriteView()
        {
            InitializeComponent();
            Loaded += FavoriteView_Loaded;
        }

        private void FavoriteView_Loaded(object sender, RoutedEventArgs e)
        {
            var items = new ObservableCollection<BucketItem>();

            if (ItemsView != null)
            {
                
                ItemsView.RemoveItemOnUnlike = true;
                
                // Updates are passed to the view model that is the main window's DataContext.
                ItemsView.UpdateItem = (item) => {
                    var viewModel = Application.Current.MainWindow.DataContext as MainViewModel;
                    viewModel.UpdateItem((BucketItem) item);
                };

                foreach (var item in ItemMetadataManager.LikeList.ToArray())
                {
                    items.Add(CloudManager.GetBucketItem(item.Bucket, item.Title));
                }
                
                ItemsView.SetItemsSource(items);
            }
            ItemsView.pbar.IsIndeterminate = false;
        }

        public void RemoveItem(BucketItem item)
        {
            // The cast works because the load handler bound an ObservableCollection of BucketItem.
            var items = ItemsView.GetItemsSource() as ObservableCollection<BucketItem>;
            items.Remove(item);
        }

        private void ItemsView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Both branches turn the progress bar's indeterminate animation off.
            if (ItemsView.listView.Items.Count==0)
            {
                ItemsView.pbar.IsIndeterminate = false;
            }
            else
            {
                ItemsView.pbar.IsIndeterminate = false;
            }
            
            }
    }
}
