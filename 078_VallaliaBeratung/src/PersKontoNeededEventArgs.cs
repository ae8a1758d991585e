/*
 * Collects account numbers from handlers, given as numbers, as strings, or as Belegnummern.
 * GetNummern merges the numeric and string forms into one set of strings with duplicates removed.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Beratung
{
    [Serializable()]
    public class PersKontoNeededEventArgs : EventArgs
    {
        IEnumerable<UInt64> nummern;
        IEnumerable<string> nummernAsString;
        IEnumerable<string> belegnummern;

        internal PersKontoNeededEventArgs()
        {
        }

        public IEnumerable<ulong> Nummern
        {
            get { return nummern; }
            set { nummern = value; }
        }

        public IEnumerable<string> NummernAsString
        {
            get { return nummernAsString; }
            set { nummernAsString = value; }
        }

        public IEnumerable<string> Belegnummern
        {
            get { return belegnummern; }
            set { belegnummern = value; }
        }

        internal IEnumerable<string> GetNummern()
        {
            // Keys compare case-insensitively, so "a1" and "A1" count once; the dictionary values
            // are unused.
            Dictionary<string, object> lst = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

            // Either source may be null and is then treated as empty.
            foreach (string nr in nummernAsString ?? new string[0])
                if (!lst.ContainsKey(nr))
                    lst.Add(nr, null);

            // Numbers are converted to decimal text, so 42 is skipped when the string "42" was
            // already added.
            foreach (UInt64 nr in nummern ?? new UInt64[0])
                if (!lst.ContainsKey(nr.ToString()))
                    lst.Add(nr.ToString(), null);

            return lst.Keys;
        }
    }
}
