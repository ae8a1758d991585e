/*
 * Turns a sequence into a list, but returns null for both a null and an empty sequence, so callers
 * get null wherever there are no elements.
 */
using System.Collections.Generic;
using System.Linq;
using Vallalia.Common.OsTools.Annotations;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data
{
    [PublicAPI]
    public static class CollectionHelper
    {
        public static List<T> ToListOrNull<T>(this IEnumerable<T> enumerable)
        {
            var list = enumerable?.ToList();
            return list == null || !list.Any() ? null : list;
        }
    }
}
