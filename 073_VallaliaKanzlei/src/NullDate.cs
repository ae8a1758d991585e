/*
 * Exposes the DateTime for OLE Automation date zero as one shared value.
 */
using System;

namespace Vallalia.Kanzlei
{
    internal static class NullDate
    {
        public readonly static DateTime Value = DateTime.FromOADate(0.0);
    }
}
