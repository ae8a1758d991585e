/*
 * Holds AfaMonat entries, each spanning Start to Ende, and answers date queries over them. Add
 * ignores a month whose Monat and Year already exist. The list keeps insertion order, so every
 * lookup that takes the first match depends on the order of adding. FindNext and FindPrevious
 * first locate the month containing a date with Find(DateTime), then step to a neighbour.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Vallalia.Anlag.Lib
{
	[Serializable]
	public class AfaMonatCollection : IEnumerable<AfaMonat>
	{
		#region Construktor

		public AfaMonatCollection()
		{
			list = new List<AfaMonat>();
		}

		#endregion

		#region Inherited Interface Methods

		public IEnumerator<AfaMonat> GetEnumerator()
		{
			foreach(AfaMonat monat in list)
				yield return monat;
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion
    
        #region Methods (10) 

        // Public Methods (10) 

        /// <summary>
        /// Gibt alle AfA-Monate zurück, die nach dem angegebenen Datum enden.
        /// </summary>
        public List<AfaMonat> GetMonateListeAb(DateTime dt)
        {
            List<AfaMonat> ret = new List<AfaMonat>();
            foreach (AfaMonat monat in this)
            {
                // A month counts only when its Ende lies strictly after dt, so a dt equal to a
                // month's Ende excludes that month; GetMonateListeBis selects exactly the
                // complementary set.
                if(monat.Ende > dt)
                    ret.Add(monat);
            }
            return ret;
        }

        public List<AfaMonat> GetMonateListeBis(DateTime dt)
        {
            List<AfaMonat> ret = new List<AfaMonat>();
            foreach (AfaMonat monat in this)
            {
                if( monat.Ende <= dt)
                    ret.Add(monat);
            }
            return ret;
        }

        public decimal GetAbzuschreibendeTageAb(DateTime dt)
        {
            decimal tage =0;
            foreach (AfaMonat monat in this)
            {
                // Sums ActualDaysInAfaMonat over the months GetMonateListeAb would return; for
                // example, remaining months of 31, 30 and 31 days give 92.
                if (monat.Ende > dt)
                    tage += monat.ActualDaysInAfaMonat;
            }
            return tage;
        }

        public void Add(AfaMonat monat)
        {
            if(!Exist(monat))
                list.Add(monat);
        }

        public bool Exist(AfaMonat monat)
        {
            return list.Exists(delegate(AfaMonat f) { return f.Monat == monat.Monat && f.Year == monat.Year; });
        }
        public AfaMonat FindFirst()
        {
            DateTime minDt = DateTime.MaxValue;
            AfaMonat first = null;

            foreach (AfaMonat afaMonat in list)
            {
                // Strict comparison keeps the earlier-added month when two share a Start; an empty
                // collection returns null.
                if( minDt > afaMonat.Start)
                {
                    minDt = afaMonat.Start;
                    first = afaMonat;
                }
            }
            return first;
        }

        public AfaMonat FindNext(DateTime dt)
        {
            // zunaechst wird der AfA Monat zu diesem Datum gesucht
            AfaMonat dtMonat = Find(dt);
            if (dtMonat == null) 
                return null;

            // danach wird der erste Monat gesucht, der nach diesem Monat beginnt
            foreach (AfaMonat afaMonat in list)
            {
                // Returns the first month in list order that starts after the found month ends,
                // which is the nearest following month only if months were added in date order.
                if(dtMonat.Ende < afaMonat.Start)
                {
                    return afaMonat;
                }
            }
            return null;
        }

        public AfaMonat FindPrevious(DateTime dt)
        {
            // zunaechst wird der AfA Monat zu diesem Datum gesucht
            AfaMonat dtMonat = Find(dt);
            if (dtMonat == null)
                return null;

            // A date inside the month flagged IsBeginnMonat returns that month itself instead of
            // stepping back.
            if (dtMonat.IsBeginnMonat)
                return dtMonat;

            // der Vormonat ist der Monat, der den Tag vor dem Monatsbeginn enthält
            dt = dtMonat.Start.AddDays(-1);
            return Find(dt);
        }
        public AfaMonat Find(int monat)
		{
			// Matches on Monat alone, so across several years the first-added month with that
			// number is returned.
			return list.Find(delegate (AfaMonat f) {return f.Monat == monat;});
		}

		public AfaMonat Find(DateTime buchungsdatum)
		{
			return list.Find(delegate(AfaMonat f)
			{
                return (f.Start <= buchungsdatum && f.Ende >= buchungsdatum);
			});
		}

        #endregion Methods 
        
		#region Properties

        public List<AfaMonat> MonateListe
        {
            get { return list; }
        }

		#endregion
		
		#region Fields

		private readonly List<AfaMonat> list;
		#endregion

	}
}
