/*
 * Builds the side menu of fixed views and cloud buckets. Each item's command goes through Execute,
 * which picks a cached view or a new DetailView by the item's Text. GoTo and TryAddMenu let other
 * views jump to a bucket by name, adding a menu entry and refreshing the main window's menu when
 * the bucket is new. UpdateItem copies like changes back into a bucket's loaded items.
 * OpenFlipView opens a bucket and waits for a clicked preview's item to load before showing it.
 * CreateMenu must run before GoTo, TryAddMenu or UpdateItem, because they all read the list it
 * creates.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.IconPacks;
using PhotoBucket.Controls;
using PhotoBucket.Model;
using PhotoBucket.Views;

namespace PhotoBucket.ViewModel
{
    /// <summary>
    /// Holds the side menu and the view shown beside it. The Home, Favorites, Upload and About
    /// views are built once and reused. Every bucket selection builds a new DetailView.
    /// </summary>
    public class MainViewModel : NotifiedBase
    {
        private bool _isLoadingMenu;
        private readonly HomeView _homeView = new HomeView();
        private readonly FavoriteView _favoriteView = new FavoriteView();
        private readonly UploadView _uploadView = new UploadView();
        private readonly About _aboutView = new About();
        public UserControl _currentView;
        /// <summary>
        /// Each menuN field reads every line of a text file in the test folder beside the
        /// application's base directory, and all of them load when the view model is constructed.
        /// GetDirectoryName drops the trailing separator of BaseDirectory, so the result is that
        /// directory itself. If any file or the folder is missing, File.ReadAllLines throws and
        /// construction fails.
        /// </summary>
        public IEnumerable<string> menu1 = File.ReadAllLines(Path.Combine(Path.GetDirectoryName(AppContext.BaseDirectory), @"test\sd1sds.txt"));
        public IEnumerable<string> menu2 = File.ReadAllLines(Path.Combine(Path.GetDirectoryName(AppContext.BaseDirectory), @"test\jn2gb.txt"));
        public IEnumerable<string> menu3 = File.ReadAllLines(Path.Combine(Path.GetDirectoryName(AppContext.BaseDirectory), @"test\tgtv3v.txt"));
        public IEnumerable<string> menu4 = File.ReadAllLines(Path.Combine(Path.GetDirectoryName(AppContext.BaseDirectory), @"test\junj4br.txt"));
        public IEnumerable<string> menu5 = File.ReadAllLines(Path.Combine(Path.GetDirectoryName(AppContext.BaseDirectory), @"test\ger5cfc.txt"));
        public IEnumerable<string> menu6 = File.ReadAllLines(Path.Combine(Path.GetDirectoryName(AppContext.BaseDirectory), @"test\hh6ffv.txt"));
        public IEnumerable<string> menu7 = File.ReadAllLines(Path.Combine(Path.GetDirectoryName(AppContext.BaseDirectory), @"test\gt7vfv.txt"));
        public IEnumerable<string> menu8 = File.ReadAllLines(Path.Combine(Path.GetDirectoryName(AppContext.BaseDirectory), @"test\tgt8rr.txt"));
        public IEnumerable<string> menu9 = File.ReadAllLines(Path.Combine(Path.GetDirectoryName(AppContext.BaseDirectory), @"test\bv9bgf.txt"));
        public IEnumerable<string> menu10 = File.ReadAllLines(Path.Combine(Path.GetDirectoryName(AppContext.BaseDirectory), @"test\r1gfvv0.txt"));
        public IEnumerable<string> menu11 = File.ReadAllLines(Path.Combine(Path.GetDirectoryName(AppContext.BaseDirectory), @"test\dd1cfg1.txt"));
        public IEnumerable<string> menu12 = File.ReadAllLines(Path.Combine(Path.GetDirectoryName(AppContext.BaseDirectory), @"test\xcd1ds2.txt"));
        public IEnumerable<string> menu13 = File.ReadAllLines(Path.Combine(Path.GetDirectoryName(AppContext.BaseDirectory), @"test\fr1rb3dc.txt"));
        public IEnumerable<string> menu14 = File.ReadAllLines(Path.Combine(Path.GetDirectoryName(AppContext.BaseDirectory), @"test\rf1bgb4.txt"));
        public IEnumerable<string> menu15 = File.ReadAllLines(Path.Combine(Path.GetDirectoryName(AppContext.BaseDirectory), @"test\hb1w5v.txt"));
        public IEnumerable<string> menu16 = File.ReadAllLines(Path.Combine(Path.GetDirectoryName(AppContext.BaseDirectory), @"test\mn1ee6.txt"));
        public IEnumerable<string> menu17 = File.ReadAllLines(Path.Combine(Path.GetDirectoryName(AppContext.BaseDirectory), @"test\1dccdc7.txt"));
        public IEnumerable<string> menu18 = File.ReadAllLines(Path.Combine(Path.GetDirectoryName(AppContext.BaseDirectory), @"test\q1esd8.txt"));
        public IEnumerable<string> menu19 = File.ReadAllLines(Path.Combine(Path.GetDirectoryName(AppContext.BaseDirectory), @"test\q1hh9bv.txt"));
        public IEnumerable<string> menu20 = File.ReadAllLines(Path.Combine(Path.GetDirectoryName(AppContext.BaseDirectory), @"test\qs2btgr0.txt"));
        public IEnumerable<string> suggestlist;

        public MainViewModel()
        {
            // Home and Upload receive this view model as ParentViewModel; Favorites and About
            // receive none.
            _homeView.ParentViewModel = this;
            _uploadView.ParentViewModel = this;
        }
        /// <summary>
        /// The menu in display order, created by CreateMenu. GoTo, UpdateItem and TryAddMenu search
        /// it or insert into it, and they throw while it is still null.
        /// </summary>
        private List<HamburgerMenuItem> _items;
        public UserControl CurrentView
        {
            get
            {
                return _currentView;
            }
            set
            {
                _currentView = value;
                OnPropertyChanged(nameof(CurrentView));
            }
        }
        public bool IsLoadingMenu
        {
            get
            {
                return _isLoadingMenu;
            }
            set
            {
                _isLoadingMenu = value;
                OnPropertyChanged(nameof(IsLoadingMenu));
            }
        }
        /// <summary>
        /// Builds the menu on the calling thread and returns it as an already completed task. The
        /// order is Favorites, then 24 bucket items, then Home, Upload and About. Each call makes a
        /// new list with new BucketInfo objects, so anything loaded under the old ones is left
        /// behind, and each call ends by showing Designs.
        /// </summary>
        internal Task<List<HamburgerMenuItem>> CreateMenu()
        {
           
            HamburgerMenuItem fav = new HamburgerMenuItem()
            {
                Text = "Favorites",
                Icon = PackIconMaterialKind.Star
            };
            // Each command captures its own local variable, so selecting an item passes that same
            // item to Execute.
            fav.SelectionCommand = new RelayCommand(_ => Execute(fav));
            _items = new List<HamburgerMenuItem>()
            {
                fav,
            };
            // Tag.Title is the bucket name handed to CloudManager, and Header is the heading text.
            // Text must not be Home, Favorites, Upload or About, because Execute picks fixed views
            // by Text before it looks at Tag.
            HamburgerMenuItem open1 = new HamburgerMenuItem()
            {
                Text = "Designs",
                Icon = PackIconMaterialKind.BasketFill,
                Tag = new BucketInfo()
                {
                    Header = "Designs",
                    Title = "propen1"
                }
            };
            open1.SelectionCommand = new RelayCommand(_ => Execute(open1));
            _items.Add(open1);

            HamburgerMenuItem open2 = new HamburgerMenuItem()
            {
                Text = "Shapes",
                Icon = PackIconMaterialKind.ShapePolygonPlus,
                Tag = new BucketInfo()
                {
                    Header = "Shapes",
                    Title = "propen2"
                }
            };
            open2.SelectionCommand = new RelayCommand(_ => Execute(open2));
            _items.Add(open2);

            HamburgerMenuItem txt = new HamburgerMenuItem()
            {
                Text = "MonoTone Shapes",
                Icon = PackIconMaterialKind.Shape,
                Tag = new BucketInfo()
                {
                    Header = "MonoTone Shapes",
                    Title = "cdstxt"
                }
            };
            txt.SelectionCommand = new RelayCommand(_ => Execute(txt));
            _items.Add(txt);

            HamburgerMenuItem emoji = new HamburgerMenuItem()
            {
                Text = "Emojis",
                Icon = PackIconMaterialKind.EmoticonHappy,
                Tag = new BucketInfo()
                {
                    Header = "Emojis",
                    Title = "cdsemojis"
                }
            };
            emoji.SelectionCommand = new RelayCommand(_ => Execute(emoji));
            _items.Add(emoji);

            HamburgerMenuItem item18 = new HamburgerMenuItem()
            {
                Text = "Phrases",
                Icon = PackIconMaterialKind.FormatQuoteClose,
                Tag = new BucketInfo()
                {
                    Header = "Phrases",
                    Title = "18rawcds"
                }
            };
            item18.SelectionCommand = new RelayCommand(_ => Execute(item18));
            _items.Add(item18);

            HamburgerMenuItem item19 = new HamburgerMenuItem()
            {
                Text = "Captions",
                Icon = PackIconMaterialKind.ClosedCaption,
                Tag = new BucketInfo()
                {
                    Header = "Captions",
                    Title = "19rawcds"
                }
            };
            item19.SelectionCommand = new RelayCommand(_ => Execute(item19));
            _items.Add(item19);

            HamburgerMenuItem item20 = new HamburgerMenuItem()
            {
                Text = "Recreation",
                Icon = PackIconMaterialKind.Bike,
                Tag = new BucketInfo()
                {
                    Header = "Recreation",
                    Title = "20rawcds"
                }
            };
            item20.SelectionCommand = new RelayCommand(_ => Execute(item20));
            _items.Add(item20);

            HamburgerMenuItem item1 = new HamburgerMenuItem()
            {
                Text = "Animals & Wildlife",
                Icon = PackIconMaterialKind.Paw,
                Tag = new BucketInfo()
                {
                    Header = "Animals & Wildlife",
                    Title = "1rawcds"
                }
            };
            item1.SelectionCommand = new RelayCommand(_ => Execute(item1));
            _items.Add(item1);

            HamburgerMenuItem item2 = new HamburgerMenuItem()
            {
                Text = "Arts & Entertainment",
                Icon = PackIconMaterialKind.Palette,
                Tag = new BucketInfo()
                {
                    Header = "Arts & Entertainment",
                    Title = "2rawcds"
                }
            };
            item2.SelectionCommand = new RelayCommand(_ => Execute(item2));
            _items.Add(item2);

            HamburgerMenuItem item3 = new HamburgerMenuItem()
            {
                Text = "Children",
                Icon = PackIconMaterialKind.HumanChild,
                Tag = new BucketInfo()
                {
                    Header = "Children",
                    Title = "3rawcds"
                }
            };
            item3.SelectionCommand = new RelayCommand(_ => Execute(item3));
            _items.Add(item3);

            // Variable names and bucket Titles do not follow one numbering: item4, shown as Food,
            // reads bucket 14rawcds. GoTo finds it by either "Food" or "14rawcds".
            HamburgerMenuItem item4 = new HamburgerMenuItem()
            {
                Text = "Food",
                Icon = PackIconMaterialKind.Food,
                Tag = new BucketInfo()
                {
                    Header = "Food",
                    Title = "14rawcds"
                }
            };
            item4.SelectionCommand = new RelayCommand(_ => Execute(item4));
            _items.Add(item4);

            HamburgerMenuItem item5 = new HamburgerMenuItem()
            {
                Text = "Fitness",
                Icon = PackIconMaterialKind.Dumbbell,
                Tag = new BucketInfo()
                {
                    Header = "Fitness",
                    Title = "15rawcds"
                }
            };
            item5.SelectionCommand = new RelayCommand(_ => Execute(item5));
            _items.Add(item5);

            HamburgerMenuItem item6 = new HamburgerMenuItem()
            {
                Text = "Education",
                Icon = PackIconMaterialKind.School,
                Tag = new BucketInfo()
                {
                    Header = "Education",
                    Title = "13rawcds"
                }
            };
            item6.SelectionCommand = new RelayCommand(_ => Execute(item6));
            _items.Add(item6);

            HamburgerMenuItem item7 = new HamburgerMenuItem()
            {
                Text = "Decorative Elements",
                Icon = PackIconMaterialKind.Flower,
                Tag = new BucketInfo()
                {
                    Header = "Decorative Elements",
                    Title = "4rawcds"
                }
            };
            item7.SelectionCommand = new RelayCommand(_ => Execute(item7));
            _items.Add(item7);

            HamburgerMenuItem item8 = new HamburgerMenuItem()
            {
                Text = "Kitchen",
                Icon = PackIconMaterialKind.Silverware,
                Tag = new BucketInfo()
                {
                    Header = "Kitchen",
                    Title = "5rawcds"
                }
            };
            item8.SelectionCommand = new RelayCommand(_ => Execute(item8));
            _items.Add(item8);

            HamburgerMenuItem item9 = new HamburgerMenuItem()
            {
                Text = "Lifestyle",
                Icon = PackIconMaterialKind.Coffee,
                Tag = new BucketInfo()
                {
                    Header = "Lifestyle",
                    Title = "6rawcds"
                }
            };
            item9.SelectionCommand = new RelayCommand(_ => Execute(item9));
            _items.Add(item9);

            HamburgerMenuItem item10 = new HamburgerMenuItem()
            {
                Text = "Fantasy",
                Icon = PackIconMaterialKind.AutoFix,
                Tag = new BucketInfo()
                {
                    Header = "Fantasy",
                    Title = "7rawcds"
                }
            };
            item10.SelectionCommand = new RelayCommand(_ => Execute(item10));
            _items.Add(item10);

            HamburgerMenuItem item11 = new HamburgerMenuItem()
            {
                Text = "Nature & Seasons",
                Icon = PackIconMaterialKind.Leaf,
                Tag = new BucketInfo()
                {
                    Header = "Nature & Seasons",
                    Title = "8rawcds"
                }
            };
            item11.SelectionCommand = new RelayCommand(_ => Execute(item11));
            _items.Add(item11);

            HamburgerMenuItem item12 = new HamburgerMenuItem()
            {
                Text = "Chill & Events",
                Icon = PackIconMaterialKind.PartyPopper,
                Tag = new BucketInfo()
                {
                    Header = "Chill & Events",
                    Title = "9rawcds"
                }
            };
            item12.SelectionCommand = new RelayCommand(_ => Execute(item12));
            _items.Add(item12);

            HamburgerMenuItem item13 = new HamburgerMenuItem()
            {
                Text = "People",
                Icon = PackIconMaterialKind.AccountGroup,
                Tag = new BucketInfo()
                {
                    Header = "People",
                    Title = "10rawcds"
                }
            };
            item13.SelectionCommand = new RelayCommand(_ => Execute(item13));
            _items.Add(item13);

            HamburgerMenuItem item14 = new HamburgerMenuItem()
            {
                Text = "Sports",
                Icon = PackIconMaterialKind.Soccer,
                Tag = new BucketInfo()
                {
                    Header = "Sports",
                    Title = "11rawcds"
                }
            };
            item14.SelectionCommand = new RelayCommand(_ => Execute(item14));
            _items.Add(item14);

            HamburgerMenuItem item15 = new HamburgerMenuItem()
            {
                Text = "Halloween & Others",
                Icon = PackIconMaterialKind.Halloween,
                Tag = new BucketInfo()
                {
                    Header = "Halloween & Others",
                    Title = "12rawcds"
                }
            };
            item15.SelectionCommand = new RelayCommand(_ => Execute(item15));
            _items.Add(item15);

            HamburgerMenuItem item16 = new HamburgerMenuItem()
            {
                Text = "Beauty & More",
                Icon = PackIconMaterialKind.Lipstick,
                Tag = new BucketInfo()
                {
                    Header = "Beauty & More",
                    Title = "16rawcds"
                }
            };
            item16.SelectionCommand = new RelayCommand(_ => Execute(item16));
            _items.Add(item16);

            HamburgerMenuItem item17 = new HamburgerMenuItem()
            {
                Text = "Parties",
                Icon = PackIconMaterialKind.Balloon,
                Tag = new BucketInfo()
                {
                    Header = "Parties",
                    Title = "17rawcds"
                }
            };
            item17.SelectionCommand = new RelayCommand(_ => Execute(item17));
            _items.Add(item17);

            // Home follows the buckets. TryAddMenu relies on Upload and About staying the last two
            // entries.
            HamburgerMenuItem home = new HamburgerMenuItem()
            {
                Text = "Home",
                Icon = PackIconMaterialKind.Home,
            };
            home.SelectionCommand = new RelayCommand(_ => Execute(home));
            _items.Add(home);

            HamburgerMenuItem upload = new HamburgerMenuItem()
            {
                Text = "Upload",
                Icon = PackIconMaterialKind.Upload,
            };
            upload.SelectionCommand = new RelayCommand(_ => Execute(upload));
            _items.Add(upload);

            // Home, Upload and About carry no Tag. Only their cases in Execute keep them away from
            // the BucketInfo cast.
            HamburgerMenuItem about = new HamburgerMenuItem()
            {
                Text = "About",
                Icon = PackIconMaterialKind.InformationVariant,
            };
            about.SelectionCommand = new RelayCommand(_ => Execute(about));
            _items.Add(about);

            // Shows Designs, the second item, at start.
            Execute(open1);

            // Execute has already set CurrentView before the caller receives the list.
            return Task.FromResult<List<HamburgerMenuItem>>(_items);
            
        }
        /// <summary>
        /// Routes a menu item to its view by Text, not by reference. Any item whose Text is
        /// Home, Favorites, Upload or About opens that fixed view.
        /// </summary>
        public void Execute(object args)
        {
            // The cast throws unless args is a HamburgerMenuItem. Every command built in this
            // class passes its own item.
            var selectedItem = (HamburgerMenuItem)args;
            // Texts are compared exactly, including case. A bucket added as "home" would take the
            // default branch, while "Home" opens HomeView.
            switch (selectedItem.Text)
            {
                // Each fixed case clears CurrentView before setting the cached view. This makes
                // the bound content change even when the same view is chosen twice in a row.
                case "Home":
                    // Display **HomeView**.
                    CurrentView = null;
                    CurrentView = _homeView;
                    break;

                case "Upload":
                    // Display **UploadView**.
                    CurrentView = null;
                    CurrentView = _uploadView;
                    break;

                case "Favorites":
                    // Display **FavoriteView**.
                    CurrentView = null;
                    CurrentView = _favoriteView;
                    break;

                case "About":
                    // Display **About**.
                    CurrentView = null;
                    CurrentView = _aboutView;
                    break;
                // Any other Text is treated as a bucket. The Tag cast throws if Tag holds
                // something other than a BucketInfo, and a null Tag reaches DetailView as null.
                default:
                    //Display detail page
                    OpenBucketDetailsPage((BucketInfo)selectedItem.Tag);
                    break;
            }
        }

        /// <summary>
        /// The BucketInfo is the one held in the menu item's Tag, so its LoadedItems and Items
        /// carry over between openings. Only the view object is new each time.
        /// </summary>
        private void OpenBucketDetailsPage(BucketInfo bucket)
        {
            CurrentView = null;
            CurrentView = new DetailView(bucket);
        }

        /// <summary>
        /// Looks up by display Text or by bucket Title. A bucket the menu lacks, such as one an
        /// upload made in an earlier run, joins it first through TryAddMenu. Selecting that item
        /// moves the menu highlight, and a new DetailView is opened for its bucket.
        /// </summary>
        public BucketInfo GoTo(string title)
        {
            // After this call a match is certain. TryAddMenu adds an item exactly when no Text or
            // bucket Title equals title, which is the same test FirstOrDefault uses below.
            TryAddMenu(title);
            // "Food" matches by Text and "14rawcds" matches by bucket Title, and both return the
            // same item.
            var item = this._items.FirstOrDefault(x => x.Text == title || (x.Tag as BucketInfo)?.Title == title);
            item.IsSelected = true;
            var bucket = item.Tag as BucketInfo;
            OpenBucketDetailsPage(bucket);
            // Returns the menu's BucketInfo, the same object the new DetailView shows, so callers
            // can poll its LoadedItems.
            return bucket;
        }
        /// <summary>
        /// Syncs a like change back to the bucket the item came from, where that bucket is in the
        /// menu and has the item loaded. It then drops the item from the favorites page, whatever
        /// the new IsLiked value.
        /// </summary>
        public void UpdateItem(BucketItem item)
        {
            // Finds the menu bucket whose Title equals item.Bucket. With no such bucket,
            // bucketInfo and loadedItem stay null and only the favorites removal runs.
            BucketInfo bucketInfo = this._items.FirstOrDefault(x => (x.Tag as BucketInfo)?.Title == item.Bucket)?.Tag as BucketInfo;
            // Matching by Title lets the passed item be a different object from the one in
            // LoadedItems.
            var loadedItem = bucketInfo?.LoadedItemsSnapshot().FirstOrDefault(x => x.Title == item.Title);
            if (loadedItem != null) loadedItem.IsLiked = item.IsLiked;
            _favoriteView.RemoveItem(item);
        }

        public void TryAddMenu(string bucket)
        {
            // Inserts two places from the end, ahead of Upload and About. With the 28 fixed
            // items, the new one goes to index 26.
            var insertPlace = _items.Count - 2;
            // A bucket whose name equals any existing menu Text, including Favorites or About, or
            // the Title of a menu item's bucket, is not added. The new BucketInfo's Header is its
            // name.
            if (_items.All(x => x.Text != bucket && (x.Tag as BucketInfo)?.Title != bucket))
            {
                // A bucket added here uses its name as Text, Header and Title, so later GoTo calls
                // match it by that name either way.
                var item = new HamburgerMenuItem()
                {
                    Text = bucket,
                    Icon = PackIconMaterialKind.VectorLink,
                    Tag = new BucketInfo()
                    {
                        Header = bucket,
                        Title = bucket
                    },
                };
                // The lambda captures this item, so its command always passes the new entry to
                // Execute.
                item.SelectionCommand = new RelayCommand(_ => Execute(item));
                // After one insert the list holds 29 items, so a second new bucket goes to index
                // 27, after the first one and still ahead of Upload and About.
                _items.Insert(insertPlace, item);
                (Application.Current.MainWindow as MainWindow).RefreshMenu(_items);
            }
        }

        /// <summary>
        /// This is async void, so callers cannot await it or catch its exceptions; it returns to
        /// them at the first Delay.
        /// </summary>
        public async void OpenFlipView(BucketPreview preview, string url)
        {
            // GoTo may add preview.Title to the menu and always opens a new DetailView. The
            // BucketInfo it returns is what the loop below polls.
            var detail = GoTo(preview.Title);
            // This reads the DetailView that GoTo just set, before any await.
            var detailView = this.CurrentView as DetailView;
            // Keeps everything before the first '?', so a/b.png?t=1 becomes a/b.png. A URL
            // without '?' is kept whole.
            url = System.Text.RegularExpressions.Regex.Match(url, @"^[^?]*").Value;
            // Compares against a snapshot because the load task may still be adding to
            // LoadedItems. Polls every 2 seconds until the background load has brought in the
            // clicked item.
            BucketItem item;
            // Each item's Url is trimmed the same way, so only the parts before '?' have to agree:
            // a/b.png?t=2 matches a clicked a/b.png?t=1.
            while ((item = detail.LoadedItemsSnapshot().FirstOrDefault(x => System.Text.RegularExpressions.Regex.Match(x.Url, @"^[^?]*").Value == url)) == null)
            {
                await Task.Delay(2000);
            }
            // Uses the DetailView captured before polling, not whatever CurrentView holds after
            // the wait.
            detailView.OpenFlipView(item);
        }
    }
}
