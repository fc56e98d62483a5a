/*
 * Keeps values of T in a concurrent string-keyed dictionary and drops an entry when a read finds
 * it expired. Each value is wrapped in a CacheItem with a time-to-live. GetItem or AddOrUpdate
 * creates the dictionary on first use, so every other member first checks it for null and treats a
 * null dictionary as an empty cache. Lookups go through DataHelper.GetSafe with a null fallback.
 * The safe flag on reads and removals decides whether a missing entry is ignored or raises an
 * exception.
 */
using System;
using System.Collections.Concurrent;
using TelriTor.Common.Data;

namespace TelriTor.Common
{
    public class CacheManager<T>
    {
        /// <summary>
        /// AddOrUpdate uses this whenever it is passed a ttl of 0; it stays 0 when the
        /// parameterless constructor is used.
        /// </summary>
        private int _defaultTtl;
        /// <summary>
        /// Null until the first GetItem or AddOrUpdate call creates it.
        /// </summary>
        private ConcurrentDictionary<string, CacheItem> _caches;

        public CacheManager()
        {
        }
        public CacheManager(int defaultTtl)
        {
            _defaultTtl = defaultTtl;
        }
        public void Clear()
        {
            if (_caches == null) return;
            _caches.Clear();
        }

        /// <summary>
        /// With safe true a missing key is silently ignored; with safe false an exception is thrown
        /// when TryRemove finds nothing, for example because another thread removed the key first.
        /// </summary>
        public void RemoveItem(string cacheKey, bool safe = true)
        {
            if (_caches == null) return;
            if (safe)
            {
                CacheItem item;
                var isRemoved = _caches.TryRemove(cacheKey, out item);
                return;
            }

            {
                CacheItem item;
                var isRemoved = _caches.TryRemove(cacheKey, out item);
                if (item == null) throw new Exception("Cache is removed by another active thread. Key: " + cacheKey);
            }
        }

        public bool ContainsKey(string cacheKey)
        {
            return _caches != null && DataHelper.GetSafe(_caches, cacheKey, (CacheItem)null) != null;
        }

        public bool ContainsValidKey(string cacheKey)
        {
            if (_caches == null) return false;
            var cache = DataHelper.GetSafe(_caches, cacheKey, (CacheItem)null);
            if (cache != null) return !cache.IsExpired;
            return false;
        }

        /// <summary>
        /// On a fresh cache the first call only creates the dictionary and returns default(T). An
        /// expired entry is removed and treated as missing, so with safe false both a missing and
        /// an expired key throw, while with safe true both give default(T).
        /// </summary>
        public T GetItem(string cacheKey, bool safe = true)
        {
            if (_caches == null)
            {
                _caches = new ConcurrentDictionary<string, CacheItem>();
                return default(T);
            }


            {
                CacheItem cache = DataHelper.GetSafe(_caches, cacheKey, (CacheItem)null);
                if (cache != null)
                {
                    if (cache.IsExpired)
                    {
                        CacheItem item;
                        _caches.TryRemove(cacheKey, out item);
                        cache = null;
                    }

                    else
                    {
                        return (T)cache.Item;
                    }
                }

                if (!safe && cache == null)
                    throw new Exception("Cache is removed by another active thread. Key: " + cacheKey);
            }
            return default(T);
        }

        public void AddOrUpdate(string cacheKey, T data,int ttl = 0)
        {
            // For example, new CacheManager<T>(60) followed by AddOrUpdate(key, data) stores the
            // item with ttl 60; any nonzero ttl, negative ones included, is kept unchanged.
            if (ttl==0) { ttl = _defaultTtl; }
            if (_caches == null) _caches = new ConcurrentDictionary<string, CacheItem>();
            DataHelper.AddOrUpdate(_caches, cacheKey, new CacheItem(data,ttl));
        }

        #region Nested Classes

        /// <summary>
        /// Closes the generic base over this cache's T, so the dictionary's value type needs no
        /// second type argument.
        /// </summary>
        private class CacheItem : CacheItem<T>
        {
            public CacheItem(T item, int ttl) : base(item, ttl)
            {
            }
        }

        #endregion
    }
}
