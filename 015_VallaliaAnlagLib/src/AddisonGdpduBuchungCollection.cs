/*
 * A serializable, append-only list of the GDPdU bookings for one imported asset. Add keeps
 * duplicates and keeps insertion order, and the enumerator yields the entries in that order. Find
 * returns the first booking of a given booking type.
 */
using System;
using Vallalia.Rechnungswesen;
using System.Collections;
using System.Collections.Generic;

namespace Vallalia.Anlag.Lib
{
    [Serializable]
    public class AddisonGdpduBuchungCollection : IEnumerable<AddisonGdpduBuchung>
    {
        private readonly List<AddisonGdpduBuchung> lst;

        public AddisonGdpduBuchungCollection()
        {
            lst = new List<AddisonGdpduBuchung>();
        }

        public int Count
        {
            get { return lst.Count; }
        }

        public void Add(AddisonGdpduBuchung buchung)
        {
            lst.Add(buchung);
        }

        /// <summary>
        /// Returns the first booking whose Buchungsart matches. List.Find returns null when none
        /// matches, so callers must check for null. Any later bookings of the same type are never
        /// returned.
        /// </summary>
        internal AddisonGdpduBuchung Find(AfaWgBuchungsart afaWgBuchungsart)
        {
            return lst.Find(delegate(AddisonGdpduBuchung find)
            {
                if (find.Buchungsart == afaWgBuchungsart)
                {
                    return true;
                }

                return false;
            });
        }

        /// <summary>
        /// Yields the entries one at a time from the internal list. Adding to the collection while
        /// this enumerator is in use makes List throw on the next step.
        /// </summary>
        public IEnumerator<AddisonGdpduBuchung> GetEnumerator()
        {
            foreach (AddisonGdpduBuchung wgbuch in lst)
            {
                yield return wgbuch;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
