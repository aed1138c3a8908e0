/*
 * Code-behind for an overlay that pages through bucket items in a main flip view and a preview
 * flip view, and lets the user download the shown file, report its link or copy it. SetDataContext
 * fills the overlay, and the close handlers only hide it, so it can be filled again later. Most
 * handlers reach their targets by walking the visual tree with FindVisualChildren and matching
 * element names, and they change every match rather than only the first. OnSaveItem drives the
 * status panel, status text and progress bar through a download, and PreviewFlip_SelectionChanged
 * resets them on each page change. Saved downloads are counted in the user settings to decide when
 * to ask for a rating.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;
using MahApps.Metro.Controls;
using Microsoft.WindowsAPICodePack.Dialogs;
using Microsoft.WindowsAPICodePack.Taskbar;
using PhotoBucket.Model;
using Xceed.Wpf.Toolkit;

namespace PhotoBucket.Controls
{
    public partial class ItemFlipView : UserControl
    {
        /// <summary>
        /// Set when the preview flip view loads; the as-cast leaves it null if the sender is not a
        /// FlipView.
        /// </summary>
        private FlipView _previewFlip;
        /// <summary>
        /// Bucket of the item last passed to SetDataContext; PreviewFlip_SelectionChanged checks it
        /// to decide whether the source panel is shown.
        /// </summary>
        private string itemBucket;
        /// <summary>
        /// Set by each touch down and cleared once its move has advanced the preview.
        /// </summary>
        private Point? lastTouchDownPoint;

        public ItemFlipView()
        {
            this.InitializeComponent();
           

        }

        /// <summary>
        /// Asks for a rating in a Yes/No box whose default result is Cancel. Cancel sets both the
        /// clicks and saved counters back to zero, so the prompt returns only after more saves. No
        /// opens the store review page through the shell and sets rating, which stops OnSaveItem
        /// from counting or prompting again. Yes changes nothing, so the next counted save prompts
        /// again.
        /// </summary>
        private void rating()
        {


            var messageBoxResult = Xceed.Wpf.Toolkit.MessageBox.Show("*Please encourage us with your valuable ratings which helps us a lot !!",
            "Thank You for using Cricut Design Space Unlimited Projects", System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.None, MessageBoxResult.Cancel, (System.Windows.Style)Resources["MessageBoxStyle1"]);

            if ("Cancel" == messageBoxResult.ToString())
            {

                PhotoBucket.Properties.Settings.Default.clicks = 0;
                PhotoBucket.Properties.Settings.Default.Save();
                PhotoBucket.Properties.Settings.Default.saved = 0;
                PhotoBucket.Properties.Settings.Default.Save();

            }
            else if ("No" == messageBoxResult.ToString())
            {

                var s = "ms-windows-store://review/?ProductId=YOUR_PRODUCT_ID";

                ProcessStartInfo pi = new ProcessStartInfo { FileName = s, UseShellExecute = true };
                Process.Start(pi);


                PhotoBucket.Properties.Settings.Default.rating = true;
                PhotoBucket.Properties.Settings.Default.Save();


            }


        }

        private async void OnSaveItem(object sender, RoutedEventArgs e)
        {



            
                var button = (Button)sender;
               
                var id = button.Content?.ToString().ToLower();
                var url = button.Tag.ToString();
                // The lazy match runs up to and including the first '?', so trimmedUrl ends with
                // that '?' and the next line removes it.
                var trimmedUrl = Regex.Match(url, "^(.*?)\\?").Value;
                // The name is cut to its last segment again after decoding, so encoded separators
                // or parent-folder steps can't lead the file out of the chosen folder.
                var fileName = Path.GetFileName(WebUtility.UrlDecode(Path.GetFileName(trimmedUrl.Remove(trimmedUrl.Length - 1))));

           

                CommonOpenFileDialog dialog = new CommonOpenFileDialog();
                dialog.IsFolderPicker = true;
                dialog.Title = "Select folder to save";


               
                if (dialog.ShowDialog() == CommonFileDialogResult.Ok && dialog.FileName.Length > 0)
                {
                    try{
                        // The status panel, text and busy bar are shown before the request starts,
                        // so progress is visible while GetByteArrayAsync is awaited.
                        foreach (StackPanel panel in FindVisualChildren<StackPanel>(this))
                        {
                            if (panel.Name == "stackstatus")
                            {
                                panel.Visibility = Visibility.Visible;
                            }

                        }
                        foreach (TextBlock textBlock in FindVisualChildren<TextBlock>(this))
                        {
                            if (textBlock.Name == "status")
                            {
                                textBlock.Text = "Downloading....";
                            }

                        }



                        foreach (MetroProgressBar progressBar in FindVisualChildren<MetroProgressBar>(this))
                        {
                            if (progressBar.Name == "pbar")
                            {
                            
                            

                                progressBar.IsIndeterminate = true;
                            }

                        }

                        using HttpClient client = new HttpClient();

                        // The full URL is requested, query included, and the whole body is held in
                        // memory before anything is written.
                        var buffer = await client.GetByteArrayAsync(url);

                        // File.Create replaces any file of the same name in that folder, and the
                        // using block closes it once the bytes are written.
                        using (var stream = File.Create($"{dialog.FileName}\\{fileName}"))
                            await stream.WriteAsync(buffer, 0, buffer.Length);

                        // The green background marks this button as downloaded;
                        // PreviewFlip_SelectionChanged does not reset it.
                        button.Background = new SolidColorBrush(Colors.Green);

                        // Saves are counted only until a rating is given. The test saved > 10
                        // first holds on the eleventh counted save, and every later save prompts
                        // again until rating() resets or stops the count.
                        if (PhotoBucket.Properties.Settings.Default.rating == false)
                        {
                            PhotoBucket.Properties.Settings.Default.saved++;
                            PhotoBucket.Properties.Settings.Default.Save();

                            if (PhotoBucket.Properties.Settings.Default.saved > 10)
                            {

                                rating();
                            }
                        }



                        foreach (TextBlock textBlock in FindVisualChildren<TextBlock>(this))
                        {
                            if (textBlock.Name == "status")
                            {
                                textBlock.Text = "Download Completed";
                            }

                        }

                    

                        foreach (MetroProgressBar progressBar in FindVisualChildren<MetroProgressBar>(this))
                        {
                            if (progressBar.Name == "pbar")
                            {
                           
                                // The bar ends full and determinate; PreviewFlip_SelectionChanged
                                // makes it indeterminate again for the next download.
                                progressBar.Value = 100;

                                progressBar.IsIndeterminate = false;
                            }

                        }


                    }
                catch (Exception ex)
                    { 
                        // A failed download or write ends the busy bar and says so in the status.
                        foreach (TextBlock textBlock in FindVisualChildren<TextBlock>(this))
                        {
                            if (textBlock.Name == "status")
                            {
                                textBlock.Text = "Download Failed";
                            }

                        }

                        foreach (MetroProgressBar progressBar in FindVisualChildren<MetroProgressBar>(this))
                        {
                            if (progressBar.Name == "pbar")
                            {
                                progressBar.IsIndeterminate = false;
                            }

                        }
                        }









                
                }

            
        }

        /// <summary>
        /// Shows the item's detail through DataContext while the main flip view pages over the
        /// whole collection. ItemsSource is set before SelectedItem so that the item is already
        /// among the flip view's items when it is selected. The bucket is kept for the source-panel
        /// check on later page changes.
        /// </summary>
        public void SetDataContext(ObservableCollection<BucketItem> mainColl, BucketItem item)
        {

            DataContext = item.ItemDetail;
            MainFlip.ItemsSource = mainColl;
            MainFlip.SelectedItem = item;
            itemBucket = item.Bucket; 
        
        }

        /// <summary>
        /// Closing only hides the control and keeps its state; Button_Click does the same.
        /// </summary>
        private void OnClose(object sender, MouseButtonEventArgs e)
        {
            Visibility = Visibility.Hidden;
        }


        private void PreviewFlip_OnLoaded(object sender, RoutedEventArgs e)
        {
            _previewFlip = sender as FlipView;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Searches the visual tree below depObj depth-first, parents before children, and yields
        /// every descendant of type T. depObj itself is never yielded, and a null depObj yields
        /// nothing. Results are produced lazily, so each loop over them walks the tree again; for T
        /// = FrameworkElement, a StackPanel is yielded before a TextBlock inside it.
        /// </summary>
        public IEnumerable<T> FindVisualChildren<T>(DependencyObject depObj) where T : DependencyObject
        {
            if (depObj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                    // Matches are yielded and then searched as well, so a T nested inside another
                    // T is found too.
                    if (child != null && child is T)
                    {
                        yield return (T)child;
                    }

                    foreach (T childOfChild in FindVisualChildren<T>(child))
                    {
                        yield return childOfChild;
                    }
                }
            }
        }




        /// <summary>
        /// Shows the overlay image named tshirt with the shirt asset and sets the slider to 200.
        /// jarbtn, mugbtn and paperbtn do the same with their own asset, and cancelbtn undoes it.
        /// </summary>
        private void tshirtbtn_Click(object sender, RoutedEventArgs e)
        {
            foreach (Image image in FindVisualChildren<Image>(this))
            {
                if (image.Name == "tshirt")
                {
                    image.Visibility = Visibility.Visible;
                    // A relative pack URI into the PhotoBucket assembly's resources.
                    image.Source = new BitmapImage(new Uri("/PhotoBucket;component/Assets/shirt.png", UriKind.Relative));
                }

            }

            foreach (Slider slider in FindVisualChildren<Slider>(this))
            {
                if (slider.Name == "slider")
                {
                    slider.Value = 200;
                }

            }
        }
        private void jarbtn_Click(object sender, RoutedEventArgs e)
        {
            foreach (Image image in FindVisualChildren<Image>(this))
            {
                if (image.Name == "tshirt")
                {
                    image.Visibility = Visibility.Visible;
                    image.Source = new BitmapImage(new Uri("/PhotoBucket;component/Assets/jar.png", UriKind.Relative));
                }

            }

            foreach (Slider slider in FindVisualChildren<Slider>(this))
            {
                if (slider.Name == "slider")
                {
                    slider.Value = 200;
                }

            }
        }

        private void mugbtn_Click(object sender, RoutedEventArgs e)
        {
            foreach (Image image in FindVisualChildren<Image>(this))
            {
                if (image.Name == "tshirt")
                {
                    image.Visibility = Visibility.Visible;
                    image.Source = new BitmapImage(new Uri("/PhotoBucket;component/Assets/mug.png", UriKind.Relative));
                }

            }

            foreach (Slider slider in FindVisualChildren<Slider>(this))
            {
                if (slider.Name == "slider")
                {
                    slider.Value = 200;
                }

            }
        }
        private void paperbtn_Click(object sender, RoutedEventArgs e)
        {
            foreach (Image image in FindVisualChildren<Image>(this))
            {
                if (image.Name == "tshirt")
                {
                    image.Visibility = Visibility.Visible;
                    // This button loads cup.png into the same image.
                    image.Source = new BitmapImage(new Uri("/PhotoBucket;component/Assets/cup.png", UriKind.Relative));
                }

            }

            foreach (Slider slider in FindVisualChildren<Slider>(this))
            {
                if (slider.Name == "slider")
                {
                    slider.Value = 200;
                }

            }
        }

        /// <summary>
        /// Hides the overlay image and moves the slider to 460 instead of 200; the image source is
        /// left as it was.
        /// </summary>
        private void cancelbtn_Click(object sender, RoutedEventArgs e)
        {

            foreach (Image image in FindVisualChildren<Image>(this))
            {
                if (image.Name == "tshirt")
                {
                    image.Visibility = Visibility.Hidden;
                }

            }

            foreach (Slider slider in FindVisualChildren<Slider>(this))
            {
                if (slider.Name == "slider")
                {
                    slider.Value = 460;
                }

            }
        }

        /// <summary>
        /// Clears any earlier download status when the page changes. The source panel is shown only
        /// for buckets "propen1" and "propen2"; itemBucket is set once per SetDataContext, so every
        /// page gets the same result.
        /// </summary>
        private void PreviewFlip_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Hides the status panel and clears its text, so a finished or failed download from
            // the last page isn't shown on the new one.
            foreach (StackPanel panel in FindVisualChildren<StackPanel>(this))
            {
                if (panel.Name == "stackstatus")
                {
                    panel.Visibility = Visibility.Hidden;
                }

            }
            foreach (TextBlock textBlock in FindVisualChildren<TextBlock>(this))
            {
                if (textBlock.Name == "status")
                {
                    textBlock.Text = "";
                }

            }

            foreach (MetroProgressBar progressBar in FindVisualChildren<MetroProgressBar>(this))
            {
                if (progressBar.Name == "pbar")
                {
                   
                    // The bar is made indeterminate again, ready for the next OnSaveItem.
                    progressBar.IsIndeterminate = true;
                }

            }





            foreach (StackPanel panel in FindVisualChildren<StackPanel>(this))
            {
                if (panel.Name == "sourcepanel")
                {
                    if (itemBucket == "propen1" || itemBucket == "propen2")
                    {
                        panel.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        panel.Visibility = Visibility.Hidden;
                    }
                }
                    

            }
        }

        /// <summary>
        /// Any mouse button pressed on the main flip view moves the preview flip view one page
        /// ahead.
        /// </summary>
        private void MainFlip_MouseDown(object sender, MouseButtonEventArgs e)
        {
            foreach (FlipView flipView in FindVisualChildren<FlipView>(this))
            {
                if (flipView.Name == "PreviewFlip")
                {

                    flipView.SelectedIndex++;
                }
                   

            }
        }

        private void MainFlip_TouchDown(object sender, TouchEventArgs e)
        {
            // The position is taken relative to this control, the same reference TouchMove uses,
            // so the two points can be compared directly.
            lastTouchDownPoint = e.GetTouchPoint(this).Position;
        }

        private void MainFlip_TouchMove(object sender, TouchEventArgs e)
        {
            TouchPoint currentPoint = e.GetTouchPoint(this);
           
            // A null point means this touch has already advanced a page, or no touch down was
            // seen.
            if (lastTouchDownPoint == null) return;
                    
                Point position = currentPoint.Position;
             
                double deltaX = position.X - lastTouchDownPoint.Value.X;
                double deltaY = position.Y - lastTouchDownPoint.Value.Y;

                // Any nonzero movement from lastTouchDownPoint advances one page, once for each
                // touch.
                if (Math.Abs(deltaX) > 0 || Math.Abs(deltaY) > 0)
                {
                    foreach (FlipView flipView in FindVisualChildren<FlipView>(this))
                {
                    if (flipView.Name == "PreviewFlip")
                    {

                        flipView.SelectedIndex++;
                    }
                   
                }
                lastTouchDownPoint = null;

                }
            





        }

        private void reportbtn_Click(object sender, RoutedEventArgs e)
        {
            foreach (Button button in FindVisualChildren<Button>(this))
            {
                if (button.Name == "savebtn")
                {
                    var url = button.Tag.ToString();
                    var trimmedUrl = Regex.Match(url, "^(.*?)\\?").Value;


                    var firstLink = trimmedUrl.Remove(trimmedUrl.LastIndexOf("/"));
                    var secondLink = firstLink.Replace("googleapis", "apis").Replace("cds", "");

                    Process.Start(new ProcessStartInfo { FileName = "https://docs.google.com/forms/d/e/YOUR_FORM_ID/viewform?usp=pp_url&entry.2088009237="+secondLink, UseShellExecute = true });

                    // Only the first savebtn found is used.
                    break;
                }


            }
        }

        /// <summary>
        /// Builds the same link as reportbtn_Click but puts it on the clipboard instead of opening
        /// the form.
        /// </summary>
        private void copybtn_Click(object sender, RoutedEventArgs e)
        {
            foreach (Button button in FindVisualChildren<Button>(this))
            {
                if (button.Name == "savebtn")
                {
                    var url = button.Tag.ToString();
                    var trimmedUrl = Regex.Match(url, "^(.*?)\\?").Value;


                    var firstLink = trimmedUrl.Remove(trimmedUrl.LastIndexOf("/"));
                    var secondLink = firstLink.Replace("googleapis", "apis").Replace("cds", "");

                    Clipboard.SetText(secondLink);

                    break;
                }


            }
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
           // UseShellExecute lets the shell open the address in the default browser; without it,
           // Process.Start would try to run the address as a program.
           Process.Start(new ProcessStartInfo { FileName = e.Uri.ToString(), UseShellExecute = true });
        }
    }




}
