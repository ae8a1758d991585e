using System;
using System.Collections;
using System.Collections.Generic;

namespace Vallalia.Archiv.Kontenzuordnung
{
    /// <summary>
    /// Kollektion der Kontenzuordnungen nach XPath (Zeitraum).
    /// </summary>
    [Serializable]
    public class KontenzuordnungenXpath : KontenzuordnungenBase, IEnumerable
    {
        private readonly KontenzuordnungenPropertiesProgramm propProg;
        private readonly KontenzuordnungenProperties propKtz;
        /// <summary>
        /// Keyed by XPath ignoring case, as the manager groups the rows it reads.
        /// </summary>
        private readonly Dictionary<string, KontenzuordnungXpath> table;

        internal KontenzuordnungenXpath(KontenzuordnungProgrammArtEnum Programm, KontenzuordnungenProperties KtzProperties)
        {
            propProg = new KontenzuordnungenPropertiesProgramm(Programm);
            propKtz = KtzProperties;
            table = new Dictionary<string, KontenzuordnungXpath>(StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Kontenzuordnung zu einem XPath abfragen; NULL wenn nicht vorhanden.
        /// </summary>
        public KontenzuordnungXpath this[string xpath]
        {
            get
            {
                KontenzuordnungXpath ktz;
                return xpath != null && table.TryGetValue(xpath, out ktz) ? ktz : null;
            }
        }

        public override KontenzuordnungenPropertiesProgramm ProgrammProperties
        {
            get { return propProg; }
        }

        public override KontenzuordnungenProperties Properties
        {
            get { return propKtz; }
        }

        /// <summary>
        /// Kontenzuordnung hinzufügen; eine vorhandene zum selben XPath wird ersetzt.
        /// </summary>
        public void Add(KontenzuordnungXpath zuordnung)
        {
            if (zuordnung == null)
                throw new ArgumentException("KontenzuordnungenXpath.Add:zuordnung darf nicht NULL sein!", "zuordnung");
            table[zuordnung.Key] = zuordnung;
        }

        public IEnumerator GetEnumerator()
        {
            return table.Values.GetEnumerator();
        }
    }
}
