/*
 * Immutable month span holding its start, end and owning OssJahr, all set once by the constructor,
 * which does not check that start precedes end.
 */
using System;
using System.Diagnostics;

namespace Vallalia.Data.Rechnungswesen.Models.Oss
{
    [Serializable]
    [DebuggerDisplay("{Beginn.ToShortDateString()} {Ende.ToShortDateString()}")]
    public class OssMonat
    {
        public OssMonat(DateTime start, DateTime ende, OssJahr jahr)
        {
            Jahr = jahr;
            Beginn = start;
            Ende = ende;
        }

        public OssJahr Jahr { get; }
        public DateTime Beginn { get; }
        public DateTime Ende { get; }
    }
}
