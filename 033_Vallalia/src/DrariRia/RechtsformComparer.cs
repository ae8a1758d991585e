/*
 * Orders Rechtsform objects by Bezeichnung, ignoring case and comparing ordinal character values.
 * The constructor is private, so the static Bezeichnung field is the only instance.
 */
using System;
using System.Collections.Generic;

namespace DrariRia
{
    public class RechtsformComparer : IComparer<Rechtsform>
    {
        private enum CompareMode
        {
            None,
            Bezeichnung
        }

        #region Fields
        /// <summary>
        /// Vergleicher für Bezeichnung.
        /// </summary>
        public static readonly RechtsformComparer Bezeichnung;
        
        readonly CompareMode mode;
        #endregion

        #region ctor
        /// <summary>
        /// Initialisiert den Vergleicher für die Bezeichnung.
        /// </summary>
        static RechtsformComparer()
        {
            Bezeichnung = new RechtsformComparer(CompareMode.Bezeichnung);
        }

        private RechtsformComparer(CompareMode mode)
        {
            this.mode = mode;
        }
        #endregion

        #region IComparer<Rechtsform> Members
        /// <summary>
        /// Explicit implementation, so the comparer can only be used through
        /// IComparer&lt;Rechtsform&gt;, for example when passed to a sort. Both arguments must be
        /// non-null. The None branch returns 0, and no instance uses it.
        /// </summary>
        int IComparer<Rechtsform>.Compare(Rechtsform x, Rechtsform y)
        {
            if (mode == CompareMode.Bezeichnung)
            {
                return string.Compare(x.Bezeichnung, y.Bezeichnung, StringComparison.OrdinalIgnoreCase);
            }
            return 0;
        }
        #endregion
    }
    
}
