using System;
using System.Collections.Generic;
using Vallalia.Common.OsTools.Annotations;

namespace Vallalia.Common.OsTools.Collections
{
    /// <summary>
    /// A collection that holds its items only weakly: items the garbage collector took drop out.
    /// </summary>
    [PublicAPI]
    public interface IWeakCollection<T> : ICollection<T>, IDisposable where T : class
    {
        /// <summary>The living items (dead entries are purged on the way).</summary>
        IEnumerable<T> LiveList { get; }

        /// <summary>Every entry, null for the dead ones.</summary>
        IEnumerable<T> CompleteList { get; }

        IEnumerable<T> LiveListWithoutPurge { get; }

        int CompleteCount { get; }

        int DeadCount { get; }

        int LiveCount { get; }

        int LiveCountWithoutPurge { get; }

        /// <summary>Removes the dead entries.</summary>
        void Purge();
    }
}
