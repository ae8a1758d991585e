/*
 * Moves an asset's commercial-law (HB) bookings onto a target asset account. For each HB booking,
 * MoveHandelsrecht loads the linked balance postings and finds the side whose account has an
 * asset-account function. It points that side at the target account's PgSachkonto, recalculates,
 * saves, and relinks the HB booking. Which balance postings are reached depends on the booking
 * type. For acquisition and special write-down bookings, SetAbhaengigkeitenHb first adds the
 * dependent captures. For depreciation and write-up bookings, CheckPgKontoArt decides whether the
 * booking is touched at all. SetAbhaengigkeitenSb does the same dependency expansion as
 * SetAbhaengigkeitenHb for tax-law (EStG) captures.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib
{
    public partial class AfaBuchungBilanzManager : BuchungBilanzManager
    {
        /// <summary>
        /// Each booking in wgToMove.BuchungenHb is persisted through buchHbMgr.UpdateExisting
        /// exactly once. That happens either in an else branch right before a continue of the outer
        /// loop, or at the end of the loop body. A balance posting is saved only if Berechnung,
        /// checked against the end of the client's current fiscal year, returns None and the
        /// posting reports Changed.
        /// </summary>
        private void MoveHandelsrecht(AfaWirtschaftsgut wgToMove, AfaWgKonto zielKonto, AfaWgKonto quellKonto, AfaMandant afaMandant, AfaBuchungManager buchHbMgr, AfaAfaBuchErfassungManager erfMgr)
        {
            BuchungBilanzManager bilanzBuchManager = Pool.GetManager<BuchungBilanzManager>();

            // Shared by all three branches and reassigned from LoadBuchungBilanz before each use,
            // so a value from an earlier booking is never read.
            BuchungBilanz bilanzBuchung = null;
            List<AfaAfaBuchErfassung> erfbucheintragungen;

            #region Handelsrecht

            foreach (AfaBuchung hbBuch in wgToMove.BuchungenHb)
            {
                // Acquisition and special write-down bookings go through their capture entries,
                // including dependent ones, and not through the booking's own balance posting.
                if (hbBuch.AfaBuchungsart == AfaWgBuchungsart.Anschaffungsaufwand
                    || hbBuch.AfaBuchungsart == AfaWgBuchungsart.AufwandSondWertminderung)
                {
                    erfbucheintragungen = new List<AfaAfaBuchErfassung>();
                    erfbucheintragungen.AddRange(erfMgr.LoadBuchungsHbErfassung<AfaAfaBuchErfassung>(new long[] { hbBuch.Id }, false));
                    // Appends the dependent captures to the same list, so the loop below also
                    // redirects their balance postings.
                    SetAbhaengigkeitenHb(wgToMove, erfbucheintragungen, erfMgr);

                    foreach (AfaBuchErfassung erfbuch in erfbucheintragungen)
                    {
                        // A BilanzBuchungId of 0 means the capture's booking has no balance
                        // posting, so the capture is skipped.
                        if (erfbuch.AfaBuchung.BilanzBuchungId != 0)
                        {
                            bilanzBuchung = bilanzBuchManager.LoadBuchungBilanz(erfbuch.AfaBuchung.BilanzBuchungId);

                            // The account functions are read from the client's chart of accounts
                            // via the navigation property's ids. The edit is then made on the
                            // freshly loaded bilanzBuchung.
                            Sachkonto schKonto = afaMandant.Sachkonten.FindKontoById(erfbuch.AfaBuchung.BilanzBuchung.KontoId);
                            Sachkonto schGKonto = afaMandant.Sachkonten.FindKontoById(erfbuch.AfaBuchung.BilanzBuchung.GKontoId);

                            // The offset account is checked first. If both sides are asset
                            // accounts, only the offset side is moved to the target.
                            if (schGKonto != null && (schGKonto.Funktion == Kontenfunktionen.Anlagevermoegen ||
                                 schGKonto.Funktion == Kontenfunktionen.Anlagenkonto_Ohne_USt))
                            {
                                // The account is assigned only when the id differs, so a posting
                                // already on the target account is not marked Changed by this
                                // step.
                                if (bilanzBuchung.GKontoId != zielKonto.PgSachkonto.Id)
                                    bilanzBuchung.GKonto = zielKonto.PgSachkonto;
                            }
                            else if (schKonto != null && (schKonto.Funktion == Kontenfunktionen.Anlagevermoegen ||
                                schKonto.Funktion == Kontenfunktionen.Anlagenkonto_Ohne_USt))
                            {
                                if (bilanzBuchung.KontoId != zielKonto.PgSachkonto.Id)
                                    bilanzBuchung.Konto = zielKonto.PgSachkonto;
                            }
                            else
                            {
                                // Neither side is an asset account, so this capture's posting is
                                // left untouched and the next capture is processed. The HB booking
                                // is still updated at the end of the outer loop.
                                continue;
                            }

                            // Berechnung runs before Changed is tested, so it is evaluated even
                            // for postings that this method did not alter.
                            if (bilanzBuchManager.Berechnung(bilanzBuchung, afaMandant.AktuellesWirtschaftsjahr.Ende) ==
                                BuchungBilanzManager.BerechnungResults.None && bilanzBuchung.Changed)
                            {
                                bilanzBuchManager.SaveBuchungBilanz(bilanzBuchung);
                                //  Herkunftsbuchung ändern
                                hbBuch.BilanzBuchung = bilanzBuchung;
                            }
                        }
                    }
                }
                else if (hbBuch.AfaBuchungsart == AfaWgBuchungsart.BuchgewinnKonto
                     || hbBuch.AfaBuchungsart == AfaWgBuchungsart.BuchgewinnKonto2
                      || hbBuch.AfaBuchungsart == AfaWgBuchungsart.BuchverlustabgangKonto)
                {
                    // Book-gain and book-loss bookings carry their own balance posting, which is
                    // loaded directly without going through captures.
                    bilanzBuchung = bilanzBuchManager.LoadBuchungBilanz(hbBuch.BilanzBuchungId);  // auf diese Konten werden die Bilanzbuchungen gebucht
                    Sachkonto schKonto = afaMandant.Sachkonten.FindKontoById(hbBuch.BilanzBuchung.KontoId);
                    Sachkonto schGKonto = afaMandant.Sachkonten.FindKontoById(hbBuch.BilanzBuchung.GKontoId);

                    if (schGKonto != null && (schGKonto.Funktion == Kontenfunktionen.Anlagevermoegen ||
                     schGKonto.Funktion == Kontenfunktionen.Anlagenkonto_Ohne_USt))
                    {
                        if (bilanzBuchung.GKontoId != zielKonto.PgSachkonto.Id)
                            bilanzBuchung.GKonto = zielKonto.PgSachkonto;
                    }
                    else if (schKonto != null && (schKonto.Funktion == Kontenfunktionen.Anlagevermoegen ||
                        schKonto.Funktion == Kontenfunktionen.Anlagenkonto_Ohne_USt))
                    {
                        if (bilanzBuchung.KontoId != zielKonto.PgSachkonto.Id)
                            bilanzBuchung.Konto = zielKonto.PgSachkonto;
                    }
                    else
                    {
                        // No asset-account side exists. The booking is saved here, and the
                        // continue skips the outer loop's final UpdateExisting, so it is not saved
                        // twice.
                        buchHbMgr.UpdateExisting(hbBuch);
                        continue;
                    }

                    if (bilanzBuchManager.Berechnung(bilanzBuchung, afaMandant.AktuellesWirtschaftsjahr.Ende) ==
                        BuchungBilanzManager.BerechnungResults.None && bilanzBuchung.Changed)
                    {
                        bilanzBuchManager.SaveBuchungBilanz(bilanzBuchung);

                        hbBuch.BilanzBuchung = bilanzBuchung;
                    }
                }
                else if (hbBuch.AfaBuchungsart == AfaWgBuchungsart.Abschreibung401
                     || hbBuch.AfaBuchungsart == AfaWgBuchungsart.Abschreibung410
                     || hbBuch.AfaBuchungsart == AfaWgBuchungsart.Abschreibung411
                      || hbBuch.AfaBuchungsart == AfaWgBuchungsart.Abschreibung
                      || hbBuch.AfaBuchungsart == AfaWgBuchungsart.Abschreibung424
                       || hbBuch.AfaBuchungsart == AfaWgBuchungsart.Abschreibung406
                        || hbBuch.AfaBuchungsart == AfaWgBuchungsart.Zuschreibung
                       || hbBuch.AfaBuchungsart == AfaWgBuchungsart.Abschreibung425
                       || hbBuch.AfaBuchungsart == AfaWgBuchungsart.Zuschreibung434)
                {
                    // A depreciation or write-up booking is processed only if its own posting's
                    // Konto or GKonto is an asset account. Otherwise only the final UpdateExisting
                    // applies.
                    if (CheckPgKontoArt(hbBuch.BilanzBuchung))
                    {
                        erfbucheintragungen = new List<AfaAfaBuchErfassung>();
                        erfbucheintragungen.AddRange(erfMgr.LoadBuchungsHbErfassung<AfaAfaBuchErfassung>(new long[] { hbBuch.Id }, false));

                        foreach (AfaBuchErfassung erfbuch in erfbucheintragungen)
                        {
                            // Unlike the acquisition branch, this branch tests the loaded
                            // navigation property rather than the id. Dependent captures are not
                            // added here.
                            if (erfbuch.AfaBuchung.BilanzBuchung != null)
                            {
                                bilanzBuchung = bilanzBuchManager.LoadBuchungBilanz(erfbuch.AfaBuchung.BilanzBuchungId);

                                Sachkonto schKonto = afaMandant.Sachkonten.FindKontoById(erfbuch.AfaBuchung.BilanzBuchung.KontoId);
                                Sachkonto schGKonto = afaMandant.Sachkonten.FindKontoById(erfbuch.AfaBuchung.BilanzBuchung.GKontoId);

                                if (schGKonto != null && (schGKonto.Funktion == Kontenfunktionen.Anlagevermoegen ||
                                schGKonto.Funktion == Kontenfunktionen.Anlagenkonto_Ohne_USt))
                                {
                                    if (bilanzBuchung.GKontoId != zielKonto.PgSachkonto.Id)
                                        bilanzBuchung.GKonto = zielKonto.PgSachkonto;
                                }
                                else if (schKonto != null && (schKonto.Funktion == Kontenfunktionen.Anlagevermoegen ||
                                    schKonto.Funktion == Kontenfunktionen.Anlagenkonto_Ohne_USt))
                                {
                                    if (bilanzBuchung.KontoId != zielKonto.PgSachkonto.Id)
                                        bilanzBuchung.Konto = zielKonto.PgSachkonto;
                                }
                                else
                                {
                                    // Skips only this capture. The booking's own posting is still
                                    // handled after the loop.
                                    continue;
                                }

                                if (bilanzBuchManager.Berechnung(bilanzBuchung, afaMandant.AktuellesWirtschaftsjahr.Ende) ==
                                BuchungBilanzManager.BerechnungResults.None && bilanzBuchung.Changed)
                                {
                                    bilanzBuchManager.SaveBuchungBilanz(bilanzBuchung);
                                    //  Herkunftsbuchung ändern
                                    hbBuch.BilanzBuchung = bilanzBuchung;
                                }
                            }
                        }
                        //  Hier Abschreibungsbuchung HB selbst ändern (wg wenn in ESt Auflösung alter Anschaffungswert nicht vorhanden)
                        bilanzBuchung = bilanzBuchManager.LoadBuchungBilanz(hbBuch.BilanzBuchungId);

                        // After the captures, the HB booking's own posting gets the same side
                        // selection, so it moves even when no capture referenced it.
                        Sachkonto schKonto1 = afaMandant.Sachkonten.FindKontoById(hbBuch.BilanzBuchung.KontoId);
                        Sachkonto schGKonto1 = afaMandant.Sachkonten.FindKontoById(hbBuch.BilanzBuchung.GKontoId);

                        if (schGKonto1 != null && (schGKonto1.Funktion == Kontenfunktionen.Anlagevermoegen ||
                            schGKonto1.Funktion == Kontenfunktionen.Anlagenkonto_Ohne_USt))
                        {
                            if (bilanzBuchung.GKontoId != zielKonto.PgSachkonto.Id)
                                bilanzBuchung.GKonto = zielKonto.PgSachkonto;
                        }
                        else if (schKonto1 != null && (schKonto1.Funktion == Kontenfunktionen.Anlagevermoegen ||
                         schKonto1.Funktion == Kontenfunktionen.Anlagenkonto_Ohne_USt))
                        {
                            if (bilanzBuchung.KontoId != zielKonto.PgSachkonto.Id)
                                bilanzBuchung.Konto = zielKonto.PgSachkonto;
                        }
                        else
                        {
                            // Saves the booking and then continues the outer loop, bypassing the
                            // shared UpdateExisting below.
                            buchHbMgr.UpdateExisting(hbBuch);
                            continue;
                        }

                        if (bilanzBuchManager.Berechnung(bilanzBuchung, afaMandant.AktuellesWirtschaftsjahr.Ende) ==
                        BuchungBilanzManager.BerechnungResults.None && bilanzBuchung.Changed)
                        {
                            bilanzBuchManager.SaveBuchungBilanz(bilanzBuchung);
                            //  Herkunftsbuchung ändern
                            hbBuch.BilanzBuchung = bilanzBuchung;
                        }
                    }
                }
                // Reached by every booking type not ended by an earlier continue, including types
                // that match none of the branches.
                buchHbMgr.UpdateExisting(hbBuch);
            }

            #endregion
        }

        /// <summary>
        /// Returns true when either side is a Sachkonto whose function is Anlagevermoegen or
        /// Anlagenkonto_Ohne_USt. For example, Konto with Anlagevermoegen and GKonto null gives
        /// true. A side that is null or not a Sachkonto never matches. Because &amp;&amp; binds
        /// tighter than ||, the haben test reads as a single "kontohaben != null &amp;&amp;
        /// function" term.
        /// </summary>
        private bool CheckPgKontoArt(BuchungBilanzBase bilanzbuchung)
        {
            Sachkonto kontosoll = bilanzbuchung.Konto as Sachkonto;
            Sachkonto kontohaben = bilanzbuchung.GKonto as Sachkonto;

            if ((kontosoll != null && (kontosoll.Funktion == Kontenfunktionen.Anlagevermoegen ||
                kontosoll.Funktion == Kontenfunktionen.Anlagenkonto_Ohne_USt))
                || kontohaben != null && (kontohaben.Funktion == Kontenfunktionen.Anlagevermoegen ||
                kontohaben.Funktion == Kontenfunktionen.Anlagenkonto_Ohne_USt))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adds to buchungsErfassungenHb the captures of every booking that LoadBuchungen finds for
        /// each capture's origin, period number and capture number on the asset.
        /// </summary>
        private void SetAbhaengigkeitenHb(AfaWirtschaftsgut wg, List<AfaAfaBuchErfassung> buchungsErfassungenHb, AfaAfaBuchErfassungManager buchErfMgr)
        {
            // Created lazily and shared by all captures in the loop, not reset per capture. Each
            // load request therefore covers every id gathered up to that capture.
            List<long> erfIdsToLoad = null;
            AfaAfaBuchungManager afaBuchMgr = GetManager<AfaAfaBuchungManager>();

            List<AfaAfaBuchErfassung> depenErfHerBuchungenHb = new List<AfaAfaBuchErfassung>();
            foreach (AfaAfaBuchErfassung abh in buchungsErfassungenHb)
            {
                foreach (AfaBuchung nBuch in new List<AfaBuchung>
                    (afaBuchMgr.LoadBuchungen<AfaBuchung>(wg,
                     abh.Buchungsherkunft, abh.Zeitraumnummer, (int)abh.Erfassungsnummer)))
                {
                    if (erfIdsToLoad == null)
                        erfIdsToLoad = new List<long>();

                    // Contains keeps each booking id once within the shared list.
                    if (!erfIdsToLoad.Contains(nBuch.Id))
                        erfIdsToLoad.Add(nBuch.Id);
                }

                // The load is skipped while no id has been gathered, for example when the first
                // captures find no bookings.
                if (erfIdsToLoad != null && erfIdsToLoad.Count > 0)
                {
                    depenErfHerBuchungenHb.AddRange(buchErfMgr.LoadBuchungsHbErfassung<AfaAfaBuchErfassung>(
                        erfIdsToLoad, false));
                }
            }
            // Added after the loop because adding to buchungsErfassungenHb while the foreach
            // enumerates it would throw InvalidOperationException. The added captures are not
            // expanded again.
            buchungsErfassungenHb.AddRange(depenErfHerBuchungenHb);
        }

        /// <summary>
        /// Mirrors SetAbhaengigkeitenHb for EStG captures, using AfaAfaBuchungEstManager to find
        /// the bookings and LoadBuchungsSbrfassung to load their captures. It has the same shared
        /// id list and the same append after the loop.
        /// </summary>
        private void SetAbhaengigkeitenSb(AfaWirtschaftsgut wg, List<AfaAfaBuchEStgErfassung> buchungsErfassungenHb, AfaAfaBuchEStgErfassungManager buchErfMgr)
        {
            List<long> erfIdsToLoad = null;
            AfaAfaBuchungEstManager afaBuchMgr = Pool.GetManager<AfaAfaBuchungEstManager>();

            List<AfaAfaBuchEStgErfassung> depenErfHerBuchungenHb = new List<AfaAfaBuchEStgErfassung>();
            foreach (AfaAfaBuchEStgErfassung abh in buchungsErfassungenHb)
            {
                foreach (AfaBuchungEStG nBuch in new List<AfaBuchungEStG>
                    (afaBuchMgr.LoadBuchungen<AfaBuchungEStG>(wg,
                     abh.Buchungsherkunft, abh.Zeitraumnummer, (int)abh.Erfassungsnummer)))
                {
                    if (erfIdsToLoad == null)
                        erfIdsToLoad = new List<long>();

                    if (!erfIdsToLoad.Contains(nBuch.Id))
                        erfIdsToLoad.Add(nBuch.Id);
                }

                if (erfIdsToLoad != null && erfIdsToLoad.Count > 0)
                {
                    depenErfHerBuchungenHb.AddRange(buchErfMgr.LoadBuchungsSbrfassung<AfaAfaBuchEStgErfassung>(
                        erfIdsToLoad, false));
                }
            }
            // Appended after enumeration ends, for the same reason as in SetAbhaengigkeitenHb.
            buchungsErfassungenHb.AddRange(depenErfHerBuchungenHb);
        }
    }
}
