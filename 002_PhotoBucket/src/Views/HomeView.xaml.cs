/*
 * Code-behind for a home screen that fills a preview list gradually from CloudManager and passes
 * user actions to ParentViewModel, which must be set before any click. Each bucket preview is
 * added half a second after the last, and each item grid wires its preview control to the bucket's
 * items and to flip-view opening.
 */
using PhotoBucket.Cloud;
using PhotoBucket.Model;
using PhotoBucket.ViewModel;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PhotoBucket.Views
{
    public partial class HomeView : UserControl
    {
        public HomeView()
        {
            InitializeComponent();
            Loaded += HomeView_Loaded;
            SizeChanged += HomeView_SizeChanged;
        }

        private void HomeView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Keeps the scroll viewer 50 units shorter than the control, so a height of 600 gives
            // 550.
            MainScrollViewer.Height = ActualHeight - 50;
        }

        public MainViewModel ParentViewModel { get; set; }


        private async void HomeView_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing makes the fill run only once, even if the control is loaded again.
            Loaded -= HomeView_Loaded;

            var previews = new ObservableCollection<BucketPreview>();
            // Binding the empty collection first lets each later Add appear at once.
            PreviewList.ItemsSource = previews;

            var allPreviews = CloudManager.GetBucketPreviews();
            foreach (var item in allPreviews)
            {
                await System.Threading.Tasks.Task.Delay(500);
                previews.Add(item);
            }
        }

        private void OnSeeMoreClicked(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var preview = ((TextBlock)sender).Tag as BucketPreview;
            ParentViewModel.GoTo(preview.Title);
        }

        private void OnGridLoaded(object sender, RoutedEventArgs e)
        {
            var grid = sender as Grid;
            // Expects the preview control as the grid's third child; otherwise the cast yields
            // null and wiring is skipped.
            var itemsPreview = grid.Children[2] as Controls.ItemsPreview;

            if (itemsPreview != null)
            {
                itemsPreview.SetItemsSource(((BucketPreview)grid.Tag).PreviewItems);
                itemsPreview.Tag = grid.Tag;
                itemsPreview.OpenFlipView = (preview, url) => ParentViewModel.OpenFlipView(preview as BucketPreview, url);
            }
        }
    }
}
