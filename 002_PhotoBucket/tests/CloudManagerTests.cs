/*
 * Runs CloudManager against the local storage server that the "cloud" collection fixture starts.
 * Each test seeds buckets under its own names, because the server's folder, like likes.db, is
 * shared by the whole collection. Signed links are checked only by their form: host, bucket and
 * object path, the fixture's client email in X-Goog-Credential, and an X-Goog-Signature parameter;
 * the signature itself is not verified.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Google;
using PhotoBucket.Cloud;
using PhotoBucket.Model;
using Xunit;

namespace PhotoBucket.Tests
{
    [Collection("cloud")]
    public class CloudManagerTests
    {
        private readonly CloudFixture _cloud;

        public CloudManagerTests(CloudFixture cloud)
        {
            _cloud = cloud;
        }

        private static void AssertSigned(string url, string bucket, string name)
        {
            Assert.StartsWith($"https://storage.googleapis.com/{bucket}/{name}?", url);
            // In a query the '@' of the email is percent-encoded, for example
            // tests%40photobucket-tests..., so the escaped form is searched for.
            Assert.Contains("X-Goog-Credential=" + Uri.EscapeDataString(CloudFixture.ClientEmail), url);
            Assert.Contains("X-Goog-Signature=", url);
        }

        [Fact]
        public void GetSettingsReadsTheProjectIdOfTheKeyFile()
        {
            // Reads the settings.json the fixture wrote, so the project id has to be the
            // fixture's.
            Assert.Equal(CloudFixture.ProjectId, SettingsManager.GetSettings().ProjectId);
        }

        [Fact]
        public async Task CreateNewBucketListsTheBucketAndRefusesATakenName()
        {
            Assert.True(await CloudManager.CreateNewBucket("made-here"));

            Assert.Contains("made-here", CloudManager.GetAllBuckets().Select(x => x.Title));
            // The server answers a second creation with 409, and the test expects that to surface
            // as a GoogleApiException, not as a false result.
            var taken = await Assert.ThrowsAsync<GoogleApiException>(() => CloudManager.CreateNewBucket("made-here"));
            Assert.Equal(HttpStatusCode.Conflict, taken.HttpStatusCode);
        }

        [Fact]
        public async Task UploadFilesAsyncStoresTheFolderFilesButNotItsSubfolders()
        {
            // The folder's last segment, holiday, is expected as the object name prefix, giving
            // holiday/a.jpg and holiday/b.png.
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "holiday");
            Directory.CreateDirectory(Path.Combine(folder, "deeper"));
            File.WriteAllText(Path.Combine(folder, "a.jpg"), "a");
            File.WriteAllText(Path.Combine(folder, "b.png"), "bb");
            File.WriteAllText(Path.Combine(folder, "deeper", "c.png"), "ccc");
            // With no names, Seed only creates the empty bucket.
            _cloud.Seed("uploads");

            await CloudManager.UploadFilesAsync("uploads", folder);

            // Listing without a delimiter returns names from every depth, so a stored
            // holiday/deeper/c.png would show here; sizes 1 and 2 are the byte lengths of "a" and
            // "bb".
            var stored = CloudManager.GetClient().ListObjects("uploads").Select(x => (x.Name, x.Size)).ToArray();
            Assert.Equal(new[] { ("holiday/a.jpg", (ulong?)1), ("holiday/b.png", (ulong?)2) }, stored);
        }

        [Fact]
        public void CreateThumbnailQueueYieldsOnlyThumbnails()
        {
            // a/2thumb.png is seeded too but is not expected: only the 1thumb.png objects are
            // queued, in name order.
            _cloud.Seed("queue", "a/1thumb.png", "a/2thumb.png", "a/full.png", "b/1thumb.png", "b/photo.jpg");

            Assert.Equal(new[] { "a/1thumb.png", "b/1thumb.png" }, CloudManager.CreateThumbnailQueue("queue").ToArray());
        }

        [Fact]
        public void GetBucketPreviewsGivesAtMostEightSignedLinksABucket()
        {
            // Range(10, 10) gives item10 to item19; two-digit numbers keep ordinal name order
            // equal to numeric order, so the eight expected are item10 to item17.
            _cloud.Seed("previews-full", Enumerable.Range(10, 10).Select(i => $"item{i}/1thumb.png").ToArray());
            // A bucket without any thumbnail still has to appear, with an empty preview list.
            _cloud.Seed("previews-none", "item/full.png");

            var previews = CloudManager.GetBucketPreviews().ToDictionary(x => x.Title, x => x.PreviewItems.ToArray());

            Assert.Equal(8, previews["previews-full"].Length);
            for (var i = 0; i < 8; i++)
            {
                AssertSigned(previews["previews-full"][i], "previews-full", $"item{10 + i}/1thumb.png");
            }
            Assert.Empty(previews["previews-none"]);
        }

        [Fact]
        public void GetBucketItemDetailSortsTheFolderFilesByKind()
        {
            // trip/deeper/more.png is a PNG one level down; Single on Large shows it is not
            // counted among trip's files.
            _cloud.Seed("detail", "trip/1thumb.png", "trip/big.png", "trip/photo.jpg", "trip/cut.svg", "trip/deeper/more.png");

            var detail = CloudManager.GetBucketItemDetail("detail", "trip/1thumb.png");

            Assert.Equal("trip", detail.Title);
            AssertSigned(Assert.Single(detail.Previews), "detail", "trip/1thumb.png");
            AssertSigned(Assert.Single(detail.Large), "detail", "trip/big.png");
            // The kinds are expected as PNG, SVG, JPG, not in name order, each kind's Url pointing
            // at its file.
            Assert.Equal(new[] { "PNG", "SVG", "JPG" }, detail.Items.Select(x => x.Id).ToArray());
            AssertSigned(detail.Items[0].Url, "detail", "trip/big.png");
            AssertSigned(detail.Items[1].Url, "detail", "trip/cut.svg");
            AssertSigned(detail.Items[2].Url, "detail", "trip/photo.jpg");
        }

        [Fact]
        public void GetItemAndGetBucketItemSignTheObjectAndGetBucketItemReadsTheLikes()
        {
            _cloud.Seed("items", "liked/1thumb.png", "other/1thumb.png");
            // likes.db lives beside the test binaries and persists between runs; Like skips an
            // existing bucket and title, so a rerun still finds one entry.
            ItemMetadataManager.Like(new BucketItem { Bucket = "items", Title = "liked/1thumb.png" });

            AssertSigned(CloudManager.GetItem(CloudManager.GetClient(), "items", "other/1thumb.png").Url, "items", "other/1thumb.png");
            var liked = CloudManager.GetBucketItem("items", "liked/1thumb.png");
            var other = CloudManager.GetBucketItem("items", "other/1thumb.png");

            AssertSigned(liked.Url, "items", "liked/1thumb.png");
            Assert.True(liked.IsLiked);
            Assert.False(other.IsLiked);
        }
    }
}
