/*
 * Uploads local folders into a new or existing bucket and is its own DataContext, so the XAML
 * binds to Folders, Buckets and IsUploading. Loading fills Buckets from the cloud manager;
 * browsing replaces Folders with the picked folders. The upload handler checks the form, creates
 * the bucket if asked, uploads each folder in turn, then selects the bucket. It ends by passing
 * every bucket name to ParentViewModel.TryAddMenu, so ParentViewModel must be set first.
 */
using PhotoBucket.Cloud;
using PhotoBucket.Model;
using PhotoBucket.ViewModel;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace PhotoBucket.Views
{
    /// <summary>
    /// Interaction logic for UploadView.xaml
    /// </summary>
    public partial class UploadView : UserControl , INotifyPropertyChanged
    {
        private bool _isUploading;
      
        public ObservableCollection<string> Folders { get; }= new ObservableCollection<string>();
        public ObservableCollection<string> Buckets { get; }= new ObservableCollection<string>();

        public UploadView()
        {
            InitializeComponent();
            DataContext = this;
            Loaded += UploadView_Loaded;
        }

        private void UploadView_Loaded(object sender, RoutedEventArgs e)
        {
            // Cleared first so a repeated Loaded event does not list the buckets twice.
            Buckets.Clear();
            
            var buckets = CloudManager.GetAllBuckets();
            foreach (var bucket in buckets)
            {
                Buckets.Add(bucket.Title);
            }
        }

        private void BrowseButton_OnClick(object sender, RoutedEventArgs e)
        {
            var dialog = new CommonOpenFileDialog
            {
                IsFolderPicker = true,
                Multiselect = true,
            };

            using (dialog)
            {
                if (dialog.ShowDialog() == CommonFileDialogResult.Ok)
                {
                   
                    // A new pick replaces the earlier folders; a cancelled dialog leaves them
                    // unchanged.
                    Folders.Clear();
                    foreach (var folder in dialog.FileNames)
                    {
                        Folders.Add(folder);
                    }
                }
            }
        }

        private async void Upload_OnClick(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so == true treats an unset state as unchecked. Each
            // failed check shows a message and returns before anything is created or uploaded.
            if (NewBucketButton.IsChecked == true && string.IsNullOrEmpty(NewBucketText.Text))
            {
                MessageBox.Show("Please enter new bucket name.");
                return;
            }

            if (SelectBucketButton.IsChecked == true && BucketList.SelectedItem == null)
            {
                MessageBox.Show("Please select a bucket.");
                return;
            }

            if (!Folders.Any())
            {
                MessageBox.Show("Please select folders to upload.");
                return;
            }

            string bucket = null;

            if (NewBucketButton.IsChecked == true)
            {
                try
                {
                    // A false result and an exception both stop the upload with the same message.
                    if (!await CloudManager.CreateNewBucket(NewBucketText.Text))
                    {
                        MessageBox.Show("Cannot create a bucket with this name. Please try new name.");
                        return;
                    }

                    bucket = NewBucketText.Text;
                    // Adding the name to Buckets lets the list select it once the upload succeeds.
                    Buckets.Add(bucket);
                }
                catch (Exception exception)
                {
                    MessageBox.Show("Cannot create a bucket with this name. Please try new name.");
                    return; 
                }
            }
            else
            {
                bucket = BucketList.SelectedItem.ToString();
            }

            try
            {
                IsUploading = true;
                Upload.IsEnabled = false;

                // Folders upload one after another into the same bucket; the first failure skips
                // the rest.
                foreach (var folder in Folders)
                {
                    await CloudManager.UploadFilesAsync(bucket, folder);
                }

                // Checking this raises its Checked handler, which clears the new bucket name,
                // leaving the uploaded bucket selected in the list.
                SelectBucketButton.IsChecked = true;
                BucketList.SelectedItem = bucket;
                Folders.Clear();
            }
            catch (Exception exception)
            {
                MessageBox.Show("Upload failed. Please try again.");
                return;
            }
            finally
            {
                // Runs after success, failure or the catch's return, so the button is re-enabled
                // and menus are offered for every listed bucket.
                IsUploading = false;
                Upload.IsEnabled = true;

                foreach (var bucketName in Buckets)
                {
                    ParentViewModel.TryAddMenu(bucketName);
                }
            }
        }

        public bool IsUploading
        {
            // Raises PropertyChanged on every set, even when the value is unchanged.
            get => _isUploading;
            set
            {
                _isUploading = value;
                OnPropertyChanged(nameof(IsUploading));
            }
        }


        public MainViewModel ParentViewModel { get; set; }


        private void SelectBucketButton_OnChecked(object sender, RoutedEventArgs e)
        {
            // The text box may not exist yet if this handler fires while the XAML is still
            // loading.
            if (NewBucketText != null)
            {
                NewBucketText.Text = null;
            }
        }

        private void NewBucketButton_OnChecked(object sender, RoutedEventArgs e)
        {
            BucketList.SelectedItem = null;
        }
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        }
    }
}
