/*
 * Pairs an item's Id with its Url.
 */
namespace PhotoBucket.Model
{
    public class BucketItemId
    {
        public string Id { get; set; }
        public string Url { get; set; }
    }
}
