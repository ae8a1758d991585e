/*
 * Supplies fixed limit values. The maximum deduction ignores its date and is always 200000. The
 * date limit is DateTime.MaxValue. The maximum percentage depends only on when the given period
 * ends.
 */
using System;

using System.Xml.Serialization;


namespace Vallalia.Anlag.Lib
{
    #region GesetzlicheGrundlagen
    public static class GesetzlicheGrundlagen
    {
        #region Members (3)

        public static decimal IabMaximalerAbzugsbetrag(DateTime dt)
        {
            return 200000.00M;
        }

        public static DateTime IabDatumsgrenzeAufstockung
        {
            get { return DateTime.MaxValue; }
        }

        public static decimal GetMaxIabProzente(AfaZeitraum gebildetInZeitrum)
        {
            if (gebildetInZeitrum == null)
                throw new ArgumentNullException("gebildetInZeitraum");

            // A period whose Ende lies exactly on the cutoff still gets 40; any later Ende gets
            // 50.
            if (gebildetInZeitrum.Ende > new DateTime(2019, 12, 31))
                return 50;

            return 40;
        }
        #endregion Members
    }
	#endregion
}
