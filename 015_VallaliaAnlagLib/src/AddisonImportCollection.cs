/*
 * Holds the imported Addison assets, with at most one entry per pair of asset number and balance
 * view. GDPdU bookings are attached to assets that are already in the list. Add checks Exists
 * before it appends, so a second asset with the same number and view is dropped without notice.
 * AddWirtschaftsgutGdpduBuchung uses Find to locate the target asset, so the assets must be added
 * before their bookings.
 */
using System.Collections;
using System.Collections.Generic;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Liste der importierten Addison-Daten
    /// </summary>
    public class AddisonImportCollection : IEnumerable<AddisonImportWg>
    {
        private readonly List<AddisonImportWg> lst;

        public AddisonImportCollection()
        {
            lst = new List<AddisonImportWg>();
        }

        public BetrachtungBilanz Betrachtung { get; set; }

        public int Count
        {
            get { return lst.Count; }
        }

        /// <summary>
        /// An asset counts as a duplicate only when both WgNr and Betrachtung match. The same
        /// number under another view is a separate entry.
        /// </summary>
        public bool Exists(AddisonImportWg wg)
        {
            return lst.Exists(delegate(AddisonImportWg find)
            {
                if (wg.WgNr == find.WgNr && find.Betrachtung == wg.Betrachtung)
                {
                    return true;
                }

                return false;
            });
        }

        public AddisonImportWg Find(long wgNr, BetrachtungBilanz betrachtung)
        {
            return lst.Find(delegate(AddisonImportWg find)
            {
                if (wgNr == find.WgNr && betrachtung == find.Betrachtung)
                {
                    return true;
                }

                return false;
            });
        }

        /// <summary>
        /// A duplicate is ignored without any error, and the entry already stored is kept.
        /// </summary>
        public void Add(AddisonImportWg wg)
        {
            if (!Exists(wg))
            {
                lst.Add(wg);
            }
        }

        /// <summary>
        /// Looks up the booking's asset under the tax-balance view first. Only if that fails does
        /// it try the combined commercial/tax view. For example, asset 42 stored under both views
        /// gets the booking on its Steuerbilanz entry only. If the asset is stored under neither
        /// view, the booking is discarded without notice.
        /// </summary>
        public void AddWirtschaftsgutGdpduBuchung(AddisonGdpduBuchung gdpduBuchung)
        {
            AddisonImportWg wg = Find(gdpduBuchung.WgNummer, BetrachtungBilanz.Steuerbilanz);
            if (wg == null)
            {
                wg = Find(gdpduBuchung.WgNummer, BetrachtungBilanz.HandelsSteueBilanz);
                if (wg == null)
                {
                    return;
                }
            }

            wg.GdpduBuchungCollection.Add(gdpduBuchung);
        }

        public IEnumerator<AddisonImportWg> GetEnumerator()
        {
            foreach (AddisonImportWg addisonImportWg in lst)
            {
                yield return addisonImportWg;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
