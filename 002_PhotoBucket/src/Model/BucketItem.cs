/*
 * A bucket item the views bind to. Setting IsLiked only updates the UI, while SetIsLiked also
 * records the like or unlike through ItemMetadataManager. The load code sets IsLiked directly, so
 * loading never writes metadata.
 */
using LiteDB;
using PhotoBucket.Cloud;

namespace PhotoBucket.Model
{
    public class BucketItem : NotifiedBase
    {
        private bool _isLiked;
        private BucketItemDetail _itemDetail;

        public string Title { get; set; }
        public string Url { get; set; }
        public string Bucket { get; set; }
        public bool IsLiked
        {
            get
            {
                return _isLiked;
            }
            set
            {
                _isLiked = value;
                OnPropertyChanged(nameof(IsLiked));
            }
        }

        public void SetIsLiked(bool value)
        {
            IsLiked = value;
            if (IsLiked)
            {
                ItemMetadataManager.Like(this);

            }
            else
            {
                ItemMetadataManager.Unlike(this);
            }
        }

        /// <summary>
        /// Fetched from CloudManager on first read and cached after that. BsonIgnore keeps it out
        /// of the LiteDB document.
        /// </summary>
        [BsonIgnore]
        public BucketItemDetail ItemDetail
        {
            get
            {
                return _itemDetail ?? (_itemDetail = CloudManager.GetBucketItemDetail(Bucket, Title));
            }
        }
    }
}
