/*
 * Derives the UStVA period of a booking as a year*100+month number. It uses the booking's own
 * stored period when one is set. Otherwise it takes the month of the document date and moves it to
 * the quarter's last month when the rhythm in force is quarterly. That rhythm comes from a map
 * keyed in the same year*100+month form.
 */
using System;
using System.Collections.Generic;
using Vallalia;

namespace Vallalia.Rechnungswesen.UStVA
{
    [Serializable()]
    public abstract class UStVAFirst_ContainerBase

    {
        internal UStVAFirst_ContainerBase()
        {
        }

        public static Int32 GetUStVAZeitraum(SortedDictionary<Int32, UStVARhythmus> ustvaRhytmusliste, BuchungBilanzBase buchung)
        {
            if (ustvaRhytmusliste == null)
                throw new ArgumentNullException(nameof(ustvaRhytmusliste));

            if (buchung == null)
                throw new ArgumentNullException(nameof(buchung));

            UStVARhythmus ustvaRhythmusAktuell = GetAktuellenUStVAZMRhytmus(ustvaRhytmusliste, buchung.Belegdatum.Month, buchung.Belegdatum.Year);


            Int32 zeitraum = 0;
            if (buchung.UStVAZeitraum != 0)
            {
                // A stored period may be negative, and its absolute value is returned unchanged.
                zeitraum = Math.Abs(buchung.UStVAZeitraum);
            }
            else
            {
                Int32 buefMonat = buchung.Belegdatum.Month;

                if (ustvaRhythmusAktuell == UStVARhythmus.Quartal)
                {
                    // With a quarterly rhythm, month 5 becomes 6, so a booking from month 5 of
                    // year Y yields Y*100+6.
                    buefMonat = (buefMonat >= 1 && buefMonat <= 3) ? 3 :
                        (buefMonat >= 4 && buefMonat <= 6) ? 6 :
                            (buefMonat >= 7 && buefMonat <= 9) ? 9 :
                                (buefMonat >= 10 && buefMonat <= 12) ? 12 :
                                    buefMonat;
                }

                zeitraum = buchung.Belegdatum.Year * 100 + buefMonat;
            }

            return zeitraum;
        }

        private static UStVARhythmus GetAktuellenUStVAZMRhytmus(SortedDictionary<Int32, UStVARhythmus> rhytmusListe, Int32 monat, Int32 jahr)
        {
            UStVARhythmus rhytmus = default(UStVARhythmus);

            if (monat < 1)
                monat = 1;
            else if (monat > 12)
                monat = 12;

            // SortedDictionary enumerates keys in ascending order, so the last key not after
            // jahrMonat wins. If every key is later, the enum default is returned.
            foreach (KeyValuePair<Int32, UStVARhythmus> kvp in rhytmusListe)
            {
                Int32 jahrMonat = jahr * 100 + monat;

                if (kvp.Key <= jahrMonat)
                {
                    rhytmus = kvp.Value;
                }
            }

            return rhytmus;
        }
    }
}
