using System;
using System.Collections.Generic;
using System.IO;
using LiteDB;

namespace PhotoBucket.Model
{
    /// <summary>
    /// Keeps the liked items in a LiteDB file beside the executable, one entry per bucket and title.
    /// </summary>
    static class ItemMetadataManager
    {
        private static readonly LiteDatabase Database = new LiteDatabase(Path.Combine(AppContext.BaseDirectory, "likes.db"));

        private static ILiteCollection<BucketItem> Likes => Database.GetCollection<BucketItem>("likes");

        /// <summary>
        /// The liked items, each with its Bucket and Title.
        /// </summary>
        public static IEnumerable<BucketItem> LikeList => Likes.FindAll();

        public static void Like(BucketItem item)
        {
            if (!Contains(item.Bucket, item.Title))
            {
                Likes.Insert(item);
            }
        }

        public static void Unlike(BucketItem item)
        {
            Likes.DeleteMany(x => x.Bucket == item.Bucket && x.Title == item.Title);
        }

        public static bool Contains(string bucket, string title)
        {
            return Likes.Exists(x => x.Bucket == bucket && x.Title == title);
        }
    }
}
