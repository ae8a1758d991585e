using System;
using System.Collections.Generic;

namespace Vallalia.Beratung
{
    /// <summary>
    /// The arguments of one placeholder, each under its name. The indexer by name gives the first
    /// argument of that name, or null when the placeholder was written without it.
    /// </summary>
    [Serializable()]
    public class ArgumentNameCollection : List<ArgumentName>
    {
        public ArgumentNameCollection()
        {
        }

        public ArgumentName this[ArgumentenNamen name]
        {
            get { return this.Find(item => item.Name == name); }
        }
    }
}
