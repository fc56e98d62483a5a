using System;

namespace TelriTor.Common
{
    /// <summary>
    /// A cached value with its time to live in seconds, counted from creation. A ttl of 0 or
    /// less never expires.
    /// </summary>
    public class CacheItem<T>
    {
        readonly DateTime _created = DateTime.UtcNow;
        readonly int _ttl;

        public CacheItem(T item, int ttl)
        {
            Item = item;
            _ttl = ttl;
        }

        public T Item { get; private set; }

        public bool IsExpired
        {
            get { return _ttl > 0 && (DateTime.UtcNow - _created).TotalSeconds >= _ttl; }
        }
    }
}
