/*
 * Finds the earliest booking date of a mandant across two kinds of bookings. The three overloads
 * form a chain. The drive-path variant opens a ManagerPool for one call. The number variant
 * resolves the mandant number to an id through MandantManager. The id variant scans the bookings
 * of AfaAfaBuchungManager and AfaAfaBuchungEstManager. DateTime.MaxValue stands for "nothing
 * found".
 */
using System;

using Vallalia.Rechnungswesen;
using DrariRia;

namespace Vallalia.Anlag.Lib
{
    public static class AfaBerichtManager
    {
        #region Methods (3)

        // Public Methods (3) 

        public static DateTime AnlagGebuchtAb(string laufwerk, int mandNr)
        {
            if (string.IsNullOrEmpty(laufwerk))
                throw new ArgumentException("Es wurde kein zentrales Laufwerk angegeben");

            if (mandNr == 0)
                throw new ArgumentException("Es wurde keine Mandantennummer angegeben");

            // The using block disposes the pool after this single lookup; callers that already
            // hold an open pool should use the pool overloads instead.
            using (ManagerPool pool = new ManagerPool(laufwerk))
            {
                return AnlagGebuchtAb(pool, mandNr);
            }
        }

        public static DateTime AnlagGebuchtAb(ManagerPool pool, int mandNr)
        {
            if (pool == null)
                throw new ArgumentNullException("ManagerPool ist null");

            if (mandNr == 0)
                throw new ArgumentException("Es wurde keine Mandantennummer angegeben");

            long mandId = pool.GetManager<MandantManager>().FindMandant(mandNr);
            // An unknown mandant number returns the same DateTime.MaxValue as a mandant without
            // bookings rather than throwing.
            if (mandId == 0)
                return DateTime.MaxValue;

            return AnlagGebuchtAb(pool, mandId);          
        }


        public static DateTime AnlagGebuchtAb(ManagerPool pool, long mandId)
        {
            if (pool == null)
                throw new ArgumentNullException("ManagerPool ist null");

            if (mandId == 0)
                throw new ArgumentException("Es wurde keine MandantenId angegeben");

            DateTime neuAb = DateTime.MaxValue;
            var abManager = pool.GetManager<AfaAfaBuchungManager>();
            var eaBManager = pool.GetManager<AfaAfaBuchungEstManager>();

            foreach (var buchungVallalia in abManager.LoadBuchungen<AfaBuchung>(mandId))
            {
                // Only the date parts are compared, but the full Buchungsdatum including time is
                // kept; for equal dates the booking seen first wins.
                if (buchungVallalia.Buchungsdatum.Date < neuAb.Date)
                    neuAb = buchungVallalia.Buchungsdatum;
            }

            foreach (AfaBuchungEStG buchungEst in eaBManager.LoadBuchungen<AfaBuchungEStG>(mandId))
            {
                if (buchungEst.Buchungsdatum.Date < neuAb.Date)
                    neuAb = buchungEst.Buchungsdatum;
            }

            return neuAb;
        }

        #endregion Methods
    }
}
