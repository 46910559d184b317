// Stand-in for the MonkeyCache.FileStore package, which no registry serves: a cache kept in files,
// one a key, each with its expiry date, under the temp folder in a folder named by ApplicationId.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace MonkeyCache.FileStore
{
    public class Barrel
    {
        private static Barrel instance;

        /// <summary>
        /// Names the cache's folder; read once, when Current is first used.
        /// </summary>
        public static string ApplicationId { get; set; } = "MonkeyCache";

        public static Barrel Current => instance ?? (instance = new Barrel(Path.Combine(Path.GetTempPath(), ApplicationId, "MonkeyCache")));

        private readonly string cacheDirectory;
        private readonly object locker = new object();

        private Barrel(string cacheDirectory)
        {
            this.cacheDirectory = cacheDirectory;
            Directory.CreateDirectory(cacheDirectory);
        }

        /// <summary>
        /// True while the key holds data, expired or not.
        /// </summary>
        public bool Exists(string key)
        {
            lock (locker)
            {
                return File.Exists(PathOf(key));
            }
        }

        /// <summary>
        /// True when the key holds no data or its expiry date has passed.
        /// </summary>
        public bool IsExpired(string key)
        {
            var entry = Read(key);
            return entry == null || DateTime.UtcNow > entry.ExpirationDate;
        }

        /// <summary>
        /// The data kept under the key, expired or not; the type's default when there is none.
        /// </summary>
        public T Get<T>(string key)
        {
            var entry = Read(key);
            return entry == null ? default(T) : JsonConvert.DeserializeObject<T>(entry.Contents);
        }

        /// <summary>
        /// Keeps the data under the key, replacing what was there, until expireIn has passed.
        /// </summary>
        public void Add<T>(string key, T data, TimeSpan expireIn)
        {
            var entry = new Entry
            {
                ExpirationDate = DateTime.UtcNow.Add(expireIn),
                Contents = JsonConvert.SerializeObject(data)
            };
            lock (locker)
            {
                File.WriteAllText(PathOf(key), JsonConvert.SerializeObject(entry));
            }
        }

        /// <summary>
        /// Drops the data kept under the keys.
        /// </summary>
        public void Empty(params string[] key)
        {
            lock (locker)
            {
                foreach (var k in key)
                {
                    File.Delete(PathOf(k));
                }
            }
        }

        private Entry Read(string key)
        {
            lock (locker)
            {
                var path = PathOf(key);
                return File.Exists(path) ? JsonConvert.DeserializeObject<Entry>(File.ReadAllText(path)) : null;
            }
        }

        private string PathOf(string key)
        {
            using (var md5 = MD5.Create())
            {
                var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(key));
                return Path.Combine(cacheDirectory, BitConverter.ToString(hash).Replace("-", ""));
            }
        }

        private class Entry
        {
            public DateTime ExpirationDate { get; set; }
            public string Contents { get; set; }
        }
    }
}
