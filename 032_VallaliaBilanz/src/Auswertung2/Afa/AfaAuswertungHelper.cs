/*
 * Sums the fixed-asset values per account for the asset schedule. GetAfaKontenwerte reads the
 * current period of a balance evaluation and walks all of its positions. For each account id it
 * has not seen before, it adds up the condensed bookings of the distinct asset ledger accounts
 * behind that account's assets into one ExtendedAfaKontenwert. Addiere combines two such values
 * field by field.
 */
using Vallalia.Anlag.Lib;
using static Vallalia.Rechnungswesen.GliederungCalculator;
using Vallalia.StammDaten.BusinessObjects;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Bilanz.Auswertung2.Afa
{
    internal static class AfaAuswertungHelper
    {
        /// <summary>
        /// Returns a new object with the sum of each field, so neither argument is changed; both
        /// must be non-null because every field is read from each.
        /// </summary>
        internal static ExtendedAfaKontenwert Addiere(ExtendedAfaKontenwert wert1, ExtendedAfaKontenwert wert2)
        {
            return new ExtendedAfaKontenwert()
            {
                AbgangAHK = wert1.AbgangAHK + wert2.AbgangAHK,
                AbgangRBW = wert1.AbgangRBW + wert2.AbgangRBW,
                AfaKum = wert1.AfaKum + wert2.AfaKum,
                AfaLfd = wert1.AfaLfd + wert2.AfaLfd,
                AhkAlt = wert1.AhkAlt + wert2.AhkAlt,
                AhkNeu = wert1.AhkNeu + wert2.AhkNeu,
                RbwAlt = wert1.RbwAlt + wert2.RbwAlt,
                RbwNeu = wert1.RbwNeu + wert2.RbwNeu,
                SAfaKum = wert1.SAfaKum + wert2.SAfaKum,
                SAfaLfd = wert1.SAfaLfd + wert2.SAfaLfd,
                Umbuchung = wert1.Umbuchung + wert2.Umbuchung,
                Zugang = wert1.Zugang + wert2.Zugang,
                Zuschreibung = wert1.Zuschreibung + wert2.Zuschreibung,
                NegativeUmbuchungen = wert1.NegativeUmbuchungen + wert2.NegativeUmbuchungen,
                PositiveUmbuchungen = wert1.PositiveUmbuchungen + wert2.PositiveUmbuchungen,
            };
        }

        internal static Dictionary<long, ExtendedAfaKontenwert> GetAfaKontenwerte(AuswertungsEinstellungen einst, BilanzAuswertung bilAusw)
        {
            // Keyed by Konto.Id; an account gets an entry only when at least one of its asset
            // ledger accounts returned a condensed booking.
            Dictionary<long, ExtendedAfaKontenwert> kontenWerte = new Dictionary<long, ExtendedAfaKontenwert>();
            var zeitraum = bilAusw.GetAktuellZeitraum();

            // Without a valid current period no booking is read and the empty dictionary is
            // returned.
            if (!zeitraum.IsValid) { return kontenWerte; }

            // HandelsSteueBilanz is the default, so any value type other than the two handled in
            // the switch also reads this view.
            BetrachtungBilanz bet = BetrachtungBilanz.HandelsSteueBilanz;

            KontenwertArt type = einst.UseableWertArt();
            //Vorgeschlagene Umsetzung: Alle WG auf ein einziges AfaWgKonto eines Kontos zusammenfassen, dadurch wie eins zu behandeln
            //KontenWerte Sammlung muss also so gruppiert werden, dass man weiß welche AfaWgKonten zusammengenommen werden müssen

            switch (type)
            {
                case KontenwertArt.Abschreibungskonto:
                    bet = BetrachtungBilanz.HandelsSteueBilanz;
                    break;
                case KontenwertArt.UrsprungswertUebernommen:
                    // Only when original values are taken over are the bookings read from the
                    // UrsprungsWerte view.
                    bet = BetrachtungBilanz.UrsprungsWerte;
                    break;
            }

            foreach (Positionwert pw in bilAusw.Gliederungswerte.GetFlatPositions())
            {
                foreach (Positionkontenwert kw in pw.Konten)
                {
                    // An account that appears under several positions is summed only at its first
                    // occurrence, so its values are not counted twice.
                    if (!kontenWerte.ContainsKey(kw.Konto.Id))
                    {
                        ExtendedAfaKontenwert ekw = null;
                        // Distinct keeps an asset ledger account that several assets share from
                        // being added once per asset.
                        foreach (AfaWgKonto awk in kw.Wirtschaftsgueter.Select(x => x.AfaWgKonto).Distinct())
                        {
                            var awkBews = awk.GetVerdichteteKontoBuchung(zeitraum.Beginn, zeitraum.Ende, bet);
                            if (awkBews != null)
                            {
                                // Created only on the first non-null booking, so an account with
                                // no bookings at all gets no entry instead of a zero entry.
                                if (ekw == null)
                                {
                                    ekw = new ExtendedAfaKontenwert();
                                }
                                ekw.AbgangAHK += awkBews.Abgang;
                                ekw.AbgangRBW += awkBews.AbgangRestbuchwert;
                                ekw.AfaKum += awkBews.AfaKum;
                                ekw.AfaLfd += awkBews.AfaLaufend;
                                ekw.AhkAlt += awkBews.AHKUrspruenglich;
                                ekw.AhkNeu += awkBews.AHK;
                                // Transfers are split by sign: a transfer of -50 adds 50 to
                                // NegativeUmbuchungen, 0 to PositiveUmbuchungen and -50 to
                                // Umbuchung.
                                ekw.NegativeUmbuchungen += awkBews.Umbuchung < 0 ? awkBews.Umbuchung * -1 : 0;
                                ekw.PositiveUmbuchungen += awkBews.Umbuchung > 0 ? awkBews.Umbuchung : 0;
                                ekw.RbwAlt += awkBews.RestbuchwertBeginnWj;
                                ekw.RbwNeu += awkBews.BuchwertAktuell;
                                ekw.SAfaKum += awkBews.SAfaKum;
                                ekw.SAfaLfd += awkBews.SAfaLfd;
                                ekw.Umbuchung += awkBews.Umbuchung;
                                ekw.Zugang += awkBews.Zugang;
                                ekw.Zuschreibung += awkBews.ZuschreibungenWj;
                            }
                        }
                        if (ekw != null) { kontenWerte.Add(kw.Konto.Id, ekw); }
                    }
                }
            }
            return kontenWerte;
        }
    }
}
