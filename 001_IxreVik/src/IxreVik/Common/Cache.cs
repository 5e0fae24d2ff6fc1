/*
 * Keeps values that expire a fixed time after they were set. Expiry is checked only when Get is
 * called. Get removes a stale entry and returns default(TValue), which is the same result as for a
 * key that was never set.
 */
using System;
using System.Collections.Generic;

namespace IxreVik.Common
{
    public class Cache<TKey, TValue>
    {
        private readonly Dictionary<TKey, CacheItem<TValue>> _cache =
     new Dictionary<TKey, CacheItem<TValue>>();

        public void Set(TKey key, TValue value, TimeSpan expiresAfter)
        {
            // Setting an existing key replaces its item, so the expiry clock for that key restarts
            // from now.
            _cache[key] = new CacheItem<TValue>(value, expiresAfter);
        }

        public TValue Get(TKey key)
        {
            if (!_cache.ContainsKey(key))
                return default(TValue);

            CacheItem<TValue> cacheItem = _cache[key];
            // The test is >=, so with a 5-minute lifetime a read at 4:59 returns the value, a read
            // at exactly 5:00 evicts it, and a zero lifetime expires at once.
            if (DateTimeOffset.Now - cacheItem.Created >= cacheItem.ExpiresAfter)
            {
                _cache.Remove(key);
                return default(TValue);
            }
            return cacheItem.Value;
        }
    }
    public class CacheItem<T>
    {
        public CacheItem(T value, TimeSpan expiresAfter)
        {
            Value = value;
            ExpiresAfter = expiresAfter;
        }

#pragma warning disable CA1822
        /// <summary>
        /// This is stamped when the item is built, which happens inside Set.
        /// </summary>
        internal DateTimeOffset Created { get; } = DateTimeOffset.Now;
#pragma warning restore CA1822

        public T Value { get; }

        internal TimeSpan ExpiresAfter { get; }
    }

}
