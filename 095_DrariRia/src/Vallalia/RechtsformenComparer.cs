using System;
using System.Collections.Generic;
using Vallalia.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// Sorts the legal-form enum by its display text (the Description, else the name), ignoring case, so a
    /// SortedDictionary of legal forms lists them alphabetically (caller: DavonPositionenForm's legal-form grid).
    /// </summary>
    public class RechtsformenComparer : IComparer<Rechtsformen>
    {
        private static readonly DescriptiveEnumConverter converter = new DescriptiveEnumConverter(typeof(Rechtsformen));

        public int Compare(Rechtsformen x, Rechtsformen y)
        {
            // guess: by display text, since the grid shows the texts; equal texts fall back to the number
            int result = string.Compare(converter.ConvertToString(x), converter.ConvertToString(y), StringComparison.OrdinalIgnoreCase);
            return result != 0 ? result : ((int)x).CompareTo((int)y);
        }
    }
}
