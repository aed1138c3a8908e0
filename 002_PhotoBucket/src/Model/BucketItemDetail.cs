/*
 * Detail of one bucket item. Its three collections are created once in the constructor and are
 * get-only, so callers fill them rather than replace them.
 */
using System.Collections.ObjectModel;

namespace PhotoBucket.Model
{
    public class BucketItemDetail : NotifiedBase
    {
        public BucketItemDetail()
        {
            Items = new ObservableCollection<BucketItemId>();
            Large = new ObservableCollection<string>();
            Previews = new ObservableCollection<string>();
        }
        public string BucketId { get; set; }
        public string Title { get; set; }
        public ObservableCollection<BucketItemId> Items { get; }
        public ObservableCollection<string> Large { get; }
        public ObservableCollection<string> Previews { get; }
    }
}
