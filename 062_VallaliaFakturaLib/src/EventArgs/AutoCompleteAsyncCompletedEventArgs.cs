using System;
using System.Collections.Generic;
using System.ComponentModel;
using Vallalia.FakturaLib.Component.AutoComplete;

namespace Vallalia.FakturaLib.EventArgs
{
    /// <summary>End of an auto-complete search: the error, if any, and the entries found (a copy, as the loader
    /// reuses its list for the next search).</summary>
    public class AutoCompleteAsyncCompletedEventArgs : AsyncCompletedEventArgs
    {
        public AutoCompleteAsyncCompletedEventArgs(Exception error, IEnumerable<AutoCompleteEntry> entries)
            : base(error, false, null)
        {
            Entries = new List<AutoCompleteEntry>(entries).ToArray();
        }

        public AutoCompleteEntry[] Entries { get; }
    }
}
