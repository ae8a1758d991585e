/*
 * Keeps the tax rates of a load in one dictionary, one entry per AGS plus year and month of the
 * valid-from date. AddHebesatz builds that composite key from the rate, while ContainsSatz and
 * GetHebesatz search the stored rates by the same three values instead of using the keys.
 */
using System;
using System.Collections.Generic;


namespace Vallalia.BankFinaGem.Loader
{
    [Serializable]
    public class GemeindeHebesaetze
    {
        // zusammengesetzter Schlüssel für die Hebesätze aus Gemeinde (nur AGS), Jahr und Monat
        private Dictionary<GemeindeHebesatzKey, GemeindeHebesatz> hebesaetze = null;
        
        public GemeindeHebesaetze()
        {
            hebesaetze = new Dictionary<GemeindeHebesatzKey, GemeindeHebesatz>();
        }


        // ---------------------------------------
        public bool AddHebesatz(GemeindeHebesatz satz)
        {
            bool erg = true;
            try
            {
                // The key takes Ags from the base class plus year and month of GueltigAbGet; the
                // day is dropped, so a rate valid from the 15th of month 7 is filed under month 7.
                Hebesaetze.Add(new GemeindeHebesatzKey(satz.Ags, (uint)satz.GueltigAbGet.Year, (uint)satz.GueltigAbGet.Month), satz);
            }
            catch
            {
                // Any exception, whether from reading satz or from Dictionary.Add, is swallowed
                // and reported only as false.
                erg = false;
            }
            return erg;
        }
        // ---------------------------------------
        public bool ContainsSatz(GemeindeHebesatz satz)
        {
            bool exists = false;
            // Linear scan over all stored rates that stops at the first one matching AGS, year and
            // month, so the cost grows with the number of rates.
            foreach (KeyValuePair<GemeindeHebesatzKey, GemeindeHebesatz> element in hebesaetze)
            {
                if (element.Value.Ags.Equals(satz.Ags))
                {
                    if (element.Value.GueltigAbGet.Year.Equals(satz.GueltigAbGet.Year))
                    {
                        if (element.Value.GueltigAbGet.Month.Equals(satz.GueltigAbGet.Month))
                        {
                            exists = true;
                            break;
                        }
                    }
                }
            }
            return exists;
        }
        // -----------------------------------------
        public GemeindeHebesatz GetHebesatz(GemeindeHebesatz satz)
        {
            // Same three-way match as ContainsSatz, but it returns the stored rate itself, or null
            // when none matches.
            foreach (KeyValuePair<GemeindeHebesatzKey, GemeindeHebesatz> element in hebesaetze)
            {
                if (element.Value.Ags.Equals(satz.Ags))
                {
                    if (element.Value.GueltigAbGet.Year.Equals(satz.GueltigAbGet.Year))
                    {
                        if (element.Value.GueltigAbGet.Month.Equals(satz.GueltigAbGet.Month))
                        {
                            return element.Value;
                        }
                    }
                }
            }
            return null;
        }

        #region P R O P E R T I E S
        // -----------------------------------------
        public Dictionary<GemeindeHebesatzKey, GemeindeHebesatz> Hebesaetze
        {
            get { return hebesaetze; }
            // Replaces the whole map; both lookup methods then scan whichever dictionary was set
            // here.
            set { hebesaetze = value; }
        }
        #endregion
    }
}
