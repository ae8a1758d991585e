/*
 * Thread-safe cache keyed by the requested key type, result type and key value, with each entry
 * holding an expiry time and the cached object. GetObject returns a live entry or runs the creator
 * and stores its result, disposing an expired entry first; PurgeTimedOuts sweeps out and disposes
 * every expired entry. One lock guards the dictionary for both paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Common.OsTools.Annotations;

namespace Vallalia.Common.OsTools.Collections
{
    [PublicAPI]
    public sealed class TimespannedCache
    {
        // ReSharper disable once IdentifierTypo
        private readonly TimeSpan? _timespan;
        /// <summary>
        /// Monitor locks are reentrant, which lets GetObject call PurgeTimedOuts while already
        /// holding this lock.
        /// </summary>
        private readonly object _locker = new object();
        // ReSharper disable once IdentifierTypo
        private readonly Dictionary<Tuple<Type, Type, object>, Tuple<DateTime, object>> _cache = new Dictionary<Tuple<Type, Type, object>, Tuple<DateTime, object>>();

        public TimespannedCache(TimeSpan? timespan = null)
        {
            _timespan = timespan;
        }

        /// <summary>
        /// The keys of the cache MUST be immutable as long as the object is cached.
        /// </summary>
        /// <typeparam name="T1"></typeparam>
        /// <typeparam name="T2"></typeparam>
        /// <param name="key"></param>
        /// <param name="creator"></param>
        /// <param name="timespan"></param>
        /// <param name="autoPurge"></param>
        /// <returns></returns>
        public T2 GetObject<T1, T2>(T1 key, Func<T2> creator, TimeSpan? timespan = null, bool autoPurge = false)
        {
            lock (_locker)
            {
                if (autoPurge)
                {
                    PurgeTimedOuts();
                }
                // Including both type arguments keeps the same key value cached separately per
                // result type, which also makes the later cast to T2 match the stored object.
                var ky = new Tuple<Type, Type, object>(typeof(T1), typeof(T2), key);
                Tuple<DateTime, object> value;
                if (_cache.TryGetValue(ky, out value))
                {
                    // An entry counts as live only while its expiry is still in the future; at or
                    // after the expiry it is disposed and replaced.
                    if (value.Item1 > DateTime.Now)
                    {
                        return (T2)value.Item2;
                    }
                    ((value.Item2) as IDisposable)?.Dispose();
                    _cache.Remove(ky);
                }
                // The creator runs inside the lock, so other callers wait for it. If it throws,
                // the expired entry is already gone and nothing new is stored.
                var val = creator();
                // ReSharper disable once IdentifierTypo
                var span = timespan ?? _timespan ?? TimeSpan.FromSeconds(30);
                _cache[ky] = new Tuple<DateTime, object>(DateTime.Now + span, val);
                return val;
            }
        }

        public int PurgeTimedOuts()
        {
            lock (_locker)
            {
                // Keys are copied into a list first because removing from the dictionary while
                // enumerating it would break the enumeration; the return value is the number
                // removed.
                var purge = _cache.Where(kv => kv.Value.Item1 <= DateTime.Now).Select(kv => kv.Key).ToList();
                foreach (var purgeKey in purge)
                {
                    ((_cache[purgeKey].Item2) as IDisposable)?.Dispose();
                    _cache.Remove(purgeKey);
                }
                return purge.Count;
            }
        }
    }
}
