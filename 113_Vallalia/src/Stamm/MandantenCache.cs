using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Timers;
using Vallalia.Data;

namespace Vallalia.Stamm
{
    public static class MandantenCache<T> where T: MandantBase, new()
    {
        private static readonly object syncRoot = new object();
        private static Dictionary<string, MandantCollection<T>> cache;
        private static Timer timer;
        private static int defaultTimeout;

        public static MandantCollection<T> GetMandanten(string laufwerk)
        {
            return GetMandanten(laufwerk, DefaultTimeOut);
        }

        public static MandantCollection<T> GetMandanten(string laufwerk, int keepAliveTime)
        {
            lock (syncRoot)
            {
                if (keepAliveTime < 0)
                {
                    throw new ArgumentOutOfRangeException(nameof(keepAliveTime), keepAliveTime, "Ablaufzeit kann nicht negativ sein.");
                }
                // When CreateCache has just built an empty cache it returns true, the TryGetValue
                // call is skipped, and the branch assigns uBer itself.
                if (CreateCache() || !cache.TryGetValue(laufwerk, out MandantCollection<T> uBer))
                {
                    using (var cn = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Org /* MandantenManager.GetMandanten reads the list through Org */, true))
                    {
                        uBer = new MandantCollection<T>(MandantenManager.LoadMandanten<T>(cn));
                    }
                    cache[laufwerk] = uBer;
                }
                // The single timer takes the keepAliveTime of the latest call for every drive; 0
                // removes the timer, so the cache stays until Clear is called.
                ReStartTimer(keepAliveTime);
                return uBer;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static MandantCollection<T> GetMandanten(string laufwerk, VallaliaDbConnection org, int keepAliveTime)
        {
            lock (syncRoot)
            {
                if (CreateCache() || !cache.TryGetValue(laufwerk, out MandantCollection<T> uBer))
                {
                    uBer = new MandantCollection<T>(MandantenManager.LoadMandanten<T>(org));
                    cache[laufwerk] = uBer;
                }
                ReStartTimer(keepAliveTime);
                return uBer;
            }
        }

        public static void Clear()
        {
            lock (syncRoot)
            {
                if (cache == null)
                {
                    return;
                }
                // Collections already handed out stay usable; only the cache drops its references,
                // and the next request loads them again.
                cache = null;
                GC.Collect();
                DestroyTimer();
            }
        }

        public static int DefaultTimeOut {
            get {
                // Computed once and not under the lock. A process in a session other than 0, such
                // as an interactive desktop, gets 60 seconds. Session 0, the one used by Windows
                // services, or a platform without session ids gets 300 seconds.
                if (defaultTimeout == 0)
                {
                    try
                    {
                        using (var proc = Process.GetCurrentProcess())
                        {
                            if (proc.SessionId > 0)
                            {
                                defaultTimeout = 60;
                            }
                            else
                            {
                                defaultTimeout = 300;
                            }
                        }
                    }
                    catch (PlatformNotSupportedException)
                    {
                        defaultTimeout = 300;
                    }

                }
                return defaultTimeout;
            }
        }

        [CLSCompliant(false)]
        public static T GetMandant(string laufwerk, uint nummer)
        {
            // Returns null if the drive's collection has no client with that number.
            return GetMandanten(laufwerk).GetMandant(nummer);
        }

        public static bool IsCached(string laufwerk)
        {
            lock(syncRoot)
            {
                return cache != null && cache.ContainsKey(laufwerk);
            }
        }

        private static bool CreateCache()
        {
            if (cache == null)
            {
                cache = new Dictionary<string, MandantCollection<T>>(StringComparer.OrdinalIgnoreCase);
                return true;
            }
            return false;
        }

        private static void ReStartTimer(int keepAliveTime)
        {
            if (keepAliveTime == 0)
            {
                DestroyTimer();
                return;
            }
            if (timer == null)
            {
                // Seconds are turned into milliseconds, so 60 gives 60000. With AutoReset false
                // the timer fires once per start.
                timer = new Timer((double)keepAliveTime * 1000) {
                    AutoReset = false
                };
                timer.Elapsed += Timer_Elapsed;
                timer.Start();
            }
            else
            {
                timer.Stop();
                timer.Interval = keepAliveTime * 1000;
                timer.Start();
            }
        }

        private static void DestroyTimer()
        {
            if (timer != null)
            {
                timer.Stop();
                timer.Dispose();
                timer = null;
            }
        }

        private static void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            lock (syncRoot)
            {
                // Ignores an event from a timer that has since been replaced or removed, or one
                // that was restarted after it fired. The call to Clear re-enters the lock this
                // thread already holds.
                if (!ReferenceEquals(sender, timer) || timer.Enabled)
                {
                    return;
                }
                Clear();
            }
        }
    }
}
