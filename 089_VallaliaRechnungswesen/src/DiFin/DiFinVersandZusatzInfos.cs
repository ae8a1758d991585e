using System;
using System.Collections.Generic;
using Vallalia.Rechnungswesen.Xbrl;

namespace Vallalia.Rechnungswesen.DiFin
{
    /// <summary>
    /// Beshreibt die Informationen die den Fall 500 im DiFin eindeutig machen sollen.
    /// </summary>
    [Serializable]
    public sealed class DiFinVersandZusatzInfos
    {
        #region Datenbereich

        /// <summary>
        /// Stored as Tuple, with the named tuples from the constructor converted on the way in and
        /// back out in the getters.
        /// </summary>
        private readonly Dictionary<XbrlKeyGcd, Tuple<string, string>> valuesGcd;

        private readonly Dictionary<XbrlKeyIntern, Tuple<string, string>> valuesIntern;

        #endregion

        #region Konstruktor

        /// <summary>
        /// Initialisiert eine neue Instanz der DiFinVersandZusatzInfos Klasse.
        /// </summary>
        /// <param name="gcdWerte">Die GCD Informationen.</param>
        /// <param name="internWerte">Die Interne Informationen.</param>
        public DiFinVersandZusatzInfos(Dictionary<XbrlKeyGcd, (string Lang, string De)> gcdWerte,
                                       Dictionary<XbrlKeyIntern, (string Lang, string De)> internWerte)
        {
            if (gcdWerte == null)
            {
                throw new ArgumentNullException(nameof(gcdWerte));
            }

            if (internWerte == null)
            {
                throw new ArgumentNullException(nameof(internWerte));
            }

            // The copy is taken at construction, so later changes to the passed dictionaries are
            // not seen.
            valuesGcd = new Dictionary<XbrlKeyGcd, Tuple<string, string>>(gcdWerte.Count);
            foreach (var key in gcdWerte.Keys)
            {
                valuesGcd.Add(key, new Tuple<string, string>(gcdWerte[key].Lang, gcdWerte[key].De));
            }

            // Sized from gcdWerte.Count; this is only a starting capacity and the dictionary still
            // grows to hold every entry from internWerte.
            valuesIntern = new Dictionary<XbrlKeyIntern, Tuple<string, string>>(gcdWerte.Count);
            foreach (var key in internWerte.Keys)
            {
                valuesIntern.Add(key, new Tuple<string, string>(internWerte[key].Lang, internWerte[key].De));
            }
        }

        #endregion

        #region Methoden

        /// <summary>
        /// Holt den Wert für den Schlüssel.
        /// </summary>
        /// <param name="key">Der Schlüssel.</param>
        /// <param name="wert">Der Wert, wenn es einen gibt.</param>
        /// <returns>True, wenn es einen Wert gibt oder False, wenn es keinen gibt.</returns>
        public bool GetValueGcd(XbrlKeyGcd key, out (string Lang, string De) wert)
        {
            Tuple<string, string> val;
            if (valuesGcd.TryGetValue(key, out val))
            {
                wert = (val.Item1, val.Item2);
                return true;
            }
            // On a miss both parts are null, so check the return value before using wert.
            wert = (null, null);
            return false;
        }

        /// <summary>
        /// Holt den Wert für den Schlüssel.
        /// </summary>
        /// <param name="key">Der Schlüssel.</param>
        /// <param name="wert">Der Wert, wenn es einen gibt.</param>
        /// <returns>True, wenn es einen Wert gibt oder False, wenn es keinen gibt.</returns>
        public bool GetValueIntern(XbrlKeyIntern key, out (string Lang, string De) wert)
        {
            Tuple<string, string> val;
            if (valuesIntern.TryGetValue(key, out val))
            {
                wert = (val.Item1, val.Item2);
                return true;
            }
            // Same miss behaviour as GetValueGcd: both parts are null and the method returns
            // false.
            wert = (null, null);
            return false;
        }

        #endregion
    }
}
