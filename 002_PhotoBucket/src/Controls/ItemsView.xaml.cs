/*
 * A WPF control that shows a collection of bucket items in a scrolling list, with like and unlike
 * buttons on each item and a full-size viewer, ItemFlipView, layered over the list. The host
 * supplies the collection through SetItemsSource. Clicking an item, or calling OpenFlipView, hands
 * ItemFlipView that same collection plus the chosen item. Only the click path also fades the list
 * out, and it comes back when the viewer stops being visible. Scrolling near the bottom asks the
 * BucketInfo stored in the list's Tag for more items.
 */
namespace PhotoBucket.Controls
{
    using Model;
    using MahApps.Metro.Controls;
    using Microsoft.Win32;

    public partial class ItemsView : System.Windows.Controls.UserControl
    {
        public ItemsView()
        {
            InitializeComponent();
        }

        public bool RemoveItemOnUnlike { get; set; }
        /// <summary>
        /// Called only from the unlike handler, and only when RemoveItemOnUnlike is true, so it
        /// must be assigned in that case or invoking the null delegate throws.
        /// </summary>
        public System.Action<object> UpdateItem { get; set; }

        public void SetItemsSource(System.Collections.ObjectModel.ObservableCollection<BucketItem> coll)
        {
            listView.ItemsSource = coll;
        }
        public object GetItemsSource()
        {
            return listView.ItemsSource;
        }

        public void OpenFlipView(BucketItem bucketItem)
        {
            ItemFlipView.SetDataContext(listView.ItemsSource as System.Collections.ObjectModel.ObservableCollection<BucketItem>,
                                        bucketItem);
            ItemFlipView.Visibility = System.Windows.Visibility.Visible;
        }

        private void UnlikeButton_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // The dynamic context resolves SetIsLiked at run time, so a button whose DataContext
            // lacks that method throws a RuntimeBinderException.
            dynamic bucketItem = ((System.Windows.Controls.Button)sender).DataContext;
            bucketItem.SetIsLiked(false);
            if (RemoveItemOnUnlike)
            {
                UpdateItem(bucketItem);
            }
        }

        private void LikeButton_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            dynamic bucketItem = ((System.Windows.Controls.Button)sender).DataContext;
            bucketItem.SetIsLiked(true);
        }

        private void UIElement_OnPointerPressed(object sender, System.Windows.Input.MouseButtonEventArgs mouseButtonEventArgs)
        {
            var border = sender as System.Windows.Controls.Border;
            ItemFlipView.Visibility = System.Windows.Visibility.Visible;
            // Zero opacity hides the list without changing its layout;
            // ItemFlipView_IsVisibleChanged sets it back to 1.
            listscroll.Opacity = 0;
            dynamic bucketItem = border.DataContext;
            ItemFlipView.SetDataContext(listView.ItemsSource as System.Collections.ObjectModel.ObservableCollection<BucketItem>, bucketItem);
        }
        private void UIElement_OnPointerReleased(object sender, System.Windows.Input.MouseButtonEventArgs mouseButtonEventArgs)
        {

        }
        private void ListView_OnScroll(object sender, System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            var sc = e.OriginalSource as System.Windows.Controls.Primitives.ScrollBar;
            if (sc.Orientation == System.Windows.Controls.Orientation.Horizontal ) return;
            if (sc.Value + 50 >= sc.Maximum)
            {
            }
        }

        private void listscroll_ScrollChanged(object sender, System.Windows.Controls.ScrollChangedEventArgs e)
        {
            // Loads when under 600 units remain below the viewport, e.g. ScrollableHeight 2000 and
            // VerticalOffset 1500 leaves 500. A remainder of exactly 0, at the very bottom or when
            // nothing scrolls, loads nothing.
            if (listscroll.ScrollableHeight - listscroll.VerticalOffset < 600 && listscroll.ScrollableHeight - listscroll.VerticalOffset != 0)
            {
                // The list's Tag is this view's DataContext: the bucket in DetailView, so its
                // gallery pages; in Favorites it is not a BucketInfo, so scrolling there loads nothing.
                if(listView.Tag is BucketInfo bucketInfo)
                {
                    bucketInfo.LoadMoreItems();
                }
            }
        }

        private void ItemFlipView_IsVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // This handler runs on both showing and hiding, so the list comes back only once the
            // viewer is hidden or collapsed again.
            if (ItemFlipView.Visibility != System.Windows.Visibility.Visible)
            {
                listscroll.Opacity = 1;
            }
        }

        private void listView_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            // Resizing serves as the cue for content changes, so an empty list shows an
            // indeterminate bar as a loading sign.
            if (listView.Items.Count == 0)
            {
                pbar.IsIndeterminate = true;
                pbar.Visibility = System.Windows.Visibility.Visible;
            }
            else if (listView.Items.Count > 0)
            {
                pbar.IsIndeterminate = false;
                pbar.Visibility = System.Windows.Visibility.Collapsed;
            }
        }
    }
}
