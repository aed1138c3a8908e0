/*
 * Tests BucketItem liking, which is stored through ItemMetadataManager in likes.db, and
 * BucketInfo's search and paging over LoadedItems. With no search text Items shows pages of 25;
 * with text it shows every match.
 */
using System;
using System.Linq;
using PhotoBucket.Model;
using Xunit;

namespace PhotoBucket.Tests
{
    public class ModelTests
    {
        private static BucketInfo Loaded(int count)
        {
            var bucket = new BucketInfo { Title = "gallery" };
            for (var i = 0; i < count; i++)
            {
                // Even i puts "Red" in the Url and odd i "blue", so 60 items give 30 Red ones;
                // titles never hold a colour, so the search has to match the Url.
                bucket.LoadedItems.Add(new BucketItem { Bucket = "gallery", Title = $"item{i:00}/1thumb.png", Url = $"https://x/gallery/{(i % 2 == 0 ? "Red" : "blue")}{i:00}/1thumb.png?sig" });
            }
            return bucket;
        }

        [Fact]
        public void SetIsLikedKeepsOneLikeABucketItemUntilUnliked()
        {
            // A GUID title keeps this test's entries apart from those earlier runs left in
            // likes.db.
            var title = Guid.NewGuid().ToString("N") + "/1thumb.png";
            var item = new BucketItem { Bucket = "likes", Title = title, Url = "https://x/likes/" + title };
            var twin = new BucketItem { Bucket = "likes", Title = title };

            item.SetIsLiked(true);
            // twin is a separate object with the same bucket and title, and liking it must not add
            // a second entry.
            twin.SetIsLiked(true);

            Assert.True(ItemMetadataManager.Contains("likes", title));
            Assert.False(ItemMetadataManager.Contains("other", title));
            Assert.Single(ItemMetadataManager.LikeList.Where(x => x.Bucket == "likes" && x.Title == title));

            // Unliking through item also clears twin's like, because entries are matched by bucket
            // and title.
            item.SetIsLiked(false);

            Assert.False(ItemMetadataManager.Contains("likes", title));
            Assert.DoesNotContain(ItemMetadataManager.LikeList, x => x.Title == title);
        }

        [Fact]
        public void SearchShowsTheFirstPageForNoTextAndEveryMatchIgnoringCaseForText()
        {
            var bucket = Loaded(60);

            bucket.SearchText = "";
            Assert.Equal(bucket.LoadedItems.Take(25), bucket.Items);

            bucket.SearchText = "RED";
            Assert.Equal(30, bucket.Items.Count);
            Assert.All(bucket.Items, x => Assert.Contains("/Red", x.Url));
        }

        [Fact]
        public void LoadMoreItemsAddsTheNextPageAfterThoseShown()
        {
            var bucket = Loaded(60);
            // A null search text shows the first page of 25, as empty text does; LoadMoreItems
            // then appends the next 25, giving the first 50.
            bucket.SearchText = null;

            bucket.LoadMoreItems();

            Assert.Equal(bucket.LoadedItems.Take(50), bucket.Items);
        }
    }
}
