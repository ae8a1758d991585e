/*
 * Covariant tree node that exposes its value, its child subtrees and a CacheChildren switch.
 */
using System.Collections.Generic;

namespace Vallalia.Core.UI.Entities
{
    public interface IGenericTree<out T>
    {
        bool CacheChildren { get; set; }

        IEnumerable<IGenericTree<T>> Children { get; }

        T Node { get; }
    }
}
