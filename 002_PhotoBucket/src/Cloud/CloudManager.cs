/*
 * Wraps Google Cloud Storage for the app. It lists the project's buckets and objects, builds
 * bucket and item models whose image links are GET URLs signed for five hours, uploads a local
 * folder's files and creates buckets. Every operation builds its own StorageClient through
 * GetClient and reads the credential from SettingsManager.SettingsFile, so no client or credential
 * is kept between calls. Objects whose names end in "1thumb.png" are treated as thumbnails, and
 * the detail view collects the other objects that share a thumbnail's name prefix. The enumerating
 * methods use yield, so their service calls run only when the caller iterates.
 */
using Google.Api.Gax;
using Google.Apis.Auth.OAuth2;
using Google.Cloud.Storage.V1;
using PhotoBucket.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace PhotoBucket.Cloud
{
    class CloudManager
    {
        /// <summary>
        /// Yields the names of thumbnail objects in the bucket, and nothing is requested from the
        /// service until the caller starts enumerating.
        /// </summary>
        public static IEnumerable<string> CreateThumbnailQueue(string bucket)
        {
            string projectId = SettingsManager.GetSettings().ProjectId;
            var storage = GetClient();
            var buckets = storage.ListBuckets(projectId);
            var storageObjects = storage.ListObjects(bucket).Where(x => x.Name.EndsWith("1thumb.png"));

            foreach (var storageObject in storageObjects)
            {
                yield return storageObject.Name;
            }

        }

        /// <summary>
        /// Returns an item whose Url is signed with the settings-file credential. IsLiked keeps its
        /// default here, whereas GetBucketItem fills it in.
        /// </summary>
        public static BucketItem GetItem(StorageClient storage, string bucket, string item)
        {
            GoogleCredential cred = GoogleCredential.FromFile(SettingsManager.SettingsFile);
            UrlSigner urlSigner = UrlSigner.FromCredential(cred);
            // The signature expires five hours after signing, so a link made at 10:00 stops
            // working at 15:00.
            string url = urlSigner.Sign(bucket, item, TimeSpan.FromHours(5), HttpMethod.Get);
            return new BucketItem() { Title = item, Url = url, Bucket = bucket };
        }
        /// <summary>
        /// Builds a new client each time it is called, reading the credential file again on every
        /// call.
        /// </summary>
        public static StorageClient GetClient()
        {
            GoogleCredential cred = GoogleCredential.FromFile(SettingsManager.SettingsFile);
            // STORAGE_EMULATOR_HOST, where it is set, points the client at a Cloud Storage
            // emulator on this machine; elsewhere it goes to Google's service.
            StorageClient storage = new StorageClientBuilder
            {
                Credential = cred,
                EmulatorDetection = EmulatorDetection.EmulatorOrProduction
            }.Build();
            return storage;
        }

        /// <summary>
        /// Creates the directory only when it is missing, so calling it for an existing path does
        /// nothing.
        /// </summary>
        private static void EnsureDirectoryCreated(string path)
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
        }

        /// <summary>
        /// Yields one BucketInfo per bucket in the configured project, carrying only the bucket
        /// name.
        /// </summary>
        public static IEnumerable<BucketInfo> GetAllBuckets()
        {
            var storage = GetClient();
            var buckets = storage.ListBuckets(SettingsManager.GetSettings().ProjectId);

            foreach (var bucket in buckets)
            {
                yield return new BucketInfo() { Title = bucket.Name };
            }
        }

        /// <summary>
        /// Gets bucket item from the specified bucket
        /// </summary>
        public static BucketItem GetBucketItem(string bucket, string title)
        {
            // Signs the URL the same way as GetItem and also sets IsLiked from
            // ItemMetadataManager.Contains for this bucket and title pair.
            GoogleCredential cred = GoogleCredential.FromFile(SettingsManager.SettingsFile);
            UrlSigner urlSigner = UrlSigner.FromCredential(cred);
            string url = urlSigner.Sign(bucket, title, TimeSpan.FromHours(5), HttpMethod.Get);

            return new BucketItem()
            {
                Title = title,
                Url = url,
                IsLiked = ItemMetadataManager.Contains(bucket, title),
                Bucket = bucket
            };
        }

        /// <summary>
        /// Yields one preview per bucket. The objects of each bucket are listed only as the caller
        /// advances, and a bucket without thumbnails gets an empty PreviewItems collection.
        /// </summary>
        public static IEnumerable<BucketPreview> GetBucketPreviews()
        {
            var storage = GetClient();
            var buckets = storage.ListBuckets(SettingsManager.GetSettings().ProjectId);

            foreach (var bucket in buckets)
            {
                List<string> items = new List<string>();
                // Filtering runs before Take(8), so at most the first eight thumbnails in listing
                // order are kept.
                var storageObjects = storage.ListObjects(bucket.Name).AsQueryable().Where(x => x.Name.EndsWith("1thumb.png")).Take(8).ToArray();

                foreach (var storageObject in storageObjects)
                {
                    GoogleCredential cred = GoogleCredential.FromFile(SettingsManager.SettingsFile);
                    UrlSigner urlSigner = UrlSigner.FromCredential(cred);
                    string url = urlSigner.Sign(bucket.Name, storageObject.Name, TimeSpan.FromHours(5), HttpMethod.Get);
                    items.Add(url);
                }

                yield return new BucketPreview() { Title = bucket.Name, PreviewItems = new ObservableCollection<string>(items) };
            }
        }

        public static BucketItemDetail GetBucketItemDetail(string bucket, string title)
        {
            StorageClient storage = GetClient();
            ListObjectsOptions options = new ListObjectsOptions()
            {
                Delimiter = "/",
            };

            // A title such as "cat/1thumb.png" becomes the prefix "cat/" and the detail title
            // "cat". With the "/" delimiter, only objects directly under that prefix are returned,
            // not those in deeper levels.
            var titleTrim = title.Replace("1thumb.png", string.Empty);
            var storageObjects = storage.ListObjects(bucket, titleTrim, options);

            BucketItemDetail detail = new BucketItemDetail() { Title = titleTrim.Replace("/", string.Empty), BucketId = bucket };

            try
            {
                foreach (var storageObject in storageObjects)
                {
                    // Thumbnails go into Previews only.
                    if (storageObject.Name.EndsWith("1thumb.png"))
                    {
                        GoogleCredential cred = GoogleCredential.FromFile(SettingsManager.SettingsFile);
                        UrlSigner urlSigner = UrlSigner.FromCredential(cred);
                        string url = urlSigner.Sign(bucket, storageObject.Name, TimeSpan.FromHours(5), HttpMethod.Get);
                        detail.Previews.Add(url);
                    }

                    else if (storageObject.Name.EndsWith(".png") && !storageObject.Name.Contains("thumb.png"))
                    {
                        // Other .png files, meaning those whose names don't contain "thumb.png",
                        // go into both Large and Items. Their Id is the upper-cased extension, so
                        // "cat/full.png" gives "PNG".
                        GoogleCredential cred = GoogleCredential.FromFile(SettingsManager.SettingsFile);
                        UrlSigner urlSigner = UrlSigner.FromCredential(cred);
                        string url = urlSigner.Sign(bucket, storageObject.Name, TimeSpan.FromHours(5), HttpMethod.Get);
                        detail.Large.Add(url);
                        detail.Items.Add(new BucketItemId() { Id = Path.GetExtension(storageObject.Name).Replace(".", string.Empty).ToUpper(), Url = url });
                    }

                    else if (storageObject.Name.EndsWith(".jpg"))
                    { 
                        // .jpg objects go into Items only, with the Id "JPG".
                        GoogleCredential cred = GoogleCredential.FromFile(SettingsManager.SettingsFile);
                        UrlSigner urlSigner = UrlSigner.FromCredential(cred);
                        string url = urlSigner.Sign(bucket, storageObject.Name, TimeSpan.FromHours(5), HttpMethod.Get);
                        detail.Items.Add(new BucketItemId() { Id = Path.GetExtension(storageObject.Name).Replace(".", string.Empty).ToUpper(), Url = url });
                    }

                    else
                    {
                        // Every remaining object goes into Items, including names that contain
                        // "thumb.png" without ending in "1thumb.png". An object name with no
                        // extension gets an empty Id.
                        GoogleCredential cred = GoogleCredential.FromFile(SettingsManager.SettingsFile);
                        UrlSigner urlSigner = UrlSigner.FromCredential(cred);
                        string url = urlSigner.Sign(bucket, storageObject.Name, TimeSpan.FromHours(5), HttpMethod.Get);
                        detail.Items.Add(new BucketItemId() { Id = Path.GetExtension(storageObject.Name).Replace(".", string.Empty).ToUpper(), Url = url });
                    }

                }
            }
            catch
            {

            }
            
            // An exception thrown while enumerating ends the loop, and the detail is returned with
            // whatever was added before that point.
            return detail;
        }

        public static async Task UploadFilesAsync(string bucket, string folder)
        {
            StorageClient storage = GetClient();

            foreach (var file in Directory.GetFiles(folder))
            {
                string fileName = Path.GetFileName(folder) + "/" + Path.GetFileName(file);
                using (var ms = File.OpenRead(file))
                {
                    await storage.UploadObjectAsync(bucket, fileName, null, ms);
                }
            }
        }


        /// <summary>
        /// Creates the bucket in the configured project and returns true when the returned bucket
        /// name equals the requested one.
        /// </summary>
        public static async Task<bool> CreateNewBucket(string bucket)
        {
            string projectId = SettingsManager.GetSettings().ProjectId;
            var storage = GetClient();
            var response = await storage.CreateBucketAsync(projectId, bucket);
            return response.Name == bucket;
        }
    }
}
