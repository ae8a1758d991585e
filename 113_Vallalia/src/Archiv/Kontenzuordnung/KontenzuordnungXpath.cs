using System;

namespace Vallalia.Archiv.Kontenzuordnung
{
    ///<summary>
    /// Kontenzuordnung für einen XPath
    ///</summary>
    [Serializable]
    public class KontenzuordnungXpath : KontenzuordnungBase
    {
        private readonly string key;

        internal KontenzuordnungXpath(string xpath)
        {
            key = xpath;
        }

        /// <summary>
        /// XPath der Zuordnung.
        /// </summary>
        public string Key
        {
            get { return key; }
        }
    }
}
