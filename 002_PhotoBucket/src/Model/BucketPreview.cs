using System.Collections.ObjectModel;

namespace PhotoBucket.Model
{
    /// <summary>
    /// Title must equal a menu item's Text or its bucket's Title, because OpenFlipView passes it
    /// to GoTo.
    /// </summary>
    public class BucketPreview
    {
        public string Title { get; set; }
        public ObservableCollection<string> PreviewItems { get; set; }

    }
}
