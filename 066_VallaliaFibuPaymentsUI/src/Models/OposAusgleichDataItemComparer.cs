/*
 * Orders OPOS data items by due date first. When due dates are equal, it orders by document
 * number, comparing numerically when both numbers parse as long and as strings otherwise.
 */
#nullable disable
using System;
using System.Collections.Generic;

namespace Vallalia.Fibu.Payments.UI.Models
{
    internal class OposAusgleichDataItemComparer: IComparer<OposAusgleichDataItem>
    {
        /// <summary>
        /// Holds document numbers that parsed successfully, kept for the life of this comparer
        /// instance; numbers that fail to parse are not stored and are parsed again on every
        /// comparison.
        /// </summary>
        private readonly Dictionary<string, long> belegnummern;


        public OposAusgleichDataItemComparer()
        {
            belegnummern = new Dictionary<string, long>();
        }


        public int Compare (OposAusgleichDataItem x, OposAusgleichDataItem y)
        {
            DateTime myDueDate;

            if (x.Faelligkeitsdatum != y.Faelligkeitsdatum)
            {
                myDueDate = x.Faelligkeitsdatum;
                return myDueDate.CompareTo(y.Faelligkeitsdatum);
            }

            if (!belegnummern.TryGetValue(x.Belegnummer, out long x_belegnummer))
            {
                if (long.TryParse(x.Belegnummer, out x_belegnummer))
                {
                    belegnummern.Add(x.Belegnummer, x_belegnummer);
                }
            }

            if (!belegnummern.TryGetValue(y.Belegnummer, out long y_belegnummer))
            {
                if (long.TryParse(y.Belegnummer, out y_belegnummer))
                {
                    belegnummern.Add(y.Belegnummer, y_belegnummer);
                }
            }

            // A failed parse leaves the value at 0, and so does the text "0"; either way the raw
            // strings are compared. So "9" sorts before "10" numerically, while "A9" against "10"
            // uses string order.
            if (x_belegnummer == 0 || y_belegnummer == 0)
            {
                return (x.Belegnummer ?? string.Empty).CompareTo(y.Belegnummer);
            }

            return x_belegnummer.CompareTo(y_belegnummer);
        }
    }
}
