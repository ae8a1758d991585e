/*
 * Decides, for each financial-accounting posting offered to the asset ledger, whether it should
 * still be booked there. A constructor fixes the expected posting kind and the set of IAB assets.
 * `InitializeBuchungen` must run next: it gathers the HB and SB bookings that already exist in the
 * current depreciation period. Only after that does `CheckBuchung` accept calls. `CheckBuchung`
 * filters a posting by source flags and account types, then matches it against the gathered
 * bookings. Finally it consults the linked-booking status table before returning the verdict.
 */
using System;
using System.Collections.Generic;

using Vallalia.BusinessObjects;
using Vallalia.Common;
using Vallalia.General;
using Vallalia.Rechnungswesen;
using Vallalia.Util;

namespace Vallalia.Anlag.Lib
{
    public class AfaBuchungsChecker
    {
        /// <summary>
        /// Commercial-balance (HB) bookings of the current depreciation period, filled by
        /// `InitializeBuchungen` and searched by `CheckBuchung` for duplicates.
        /// </summary>
        private readonly AfaBuchungHbCollection existingBuchungen;
        /// <summary>
        /// Tax (SB/EStG) bookings of the current period, gathered together with the HB list and
        /// matched separately so each side can report its own hit.
        /// </summary>
        private readonly AfaBuchungSbCollection existingBuchungenEStG;

        /// <summary>
        /// Copied snapshot of the IAB assets taken at construction, compared by entry number,
        /// period number and correction count.
        /// </summary>
        private List<AfaWirtschaftsgut> iabWgs;

        private AfaAccessMandant accessMandant;
        private AfaMandant stammMandant;

        /// <summary>
        /// Zero disables the posting-kind filter in `CheckBuchung`; any other value restricts
        /// accepted postings to the kind stored in `ba`.
        /// </summary>
        private int buchungsherkunft;

        /// <summary>
        /// Expected posting kind derived from `buchungsherkunft` in the constructors, compared with
        /// each posting's `BuchungsArt`.
        /// </summary>
        private Buchungsarten ba;

        /// <summary>
        /// Status table of postings already linked to asset bookings, keyed per period and kind;
        /// may be null, in which case that last check is skipped.
        /// </summary>
        private readonly PsqlIdObjects verknuepfteBuchungen;
        /// <summary>
        /// Only the five-argument constructor sets this; otherwise it stays false and postings
        /// flagged `KeinAnlag` are always rejected.
        /// </summary>
        private readonly bool showHiddenAnlagBuchungen;
        /// <summary>
        /// Set only by the account constructor; when present, a posting whose asset-side account
        /// number differs from this account's number is rejected.
        /// </summary>
        private AfaWgKonto kontoToCheck;

        /// <summary>
        /// Guards `CheckBuchung`: stays false until `InitializeBuchungen` finishes a loop without
        /// being cancelled.
        /// </summary>
        private bool buchungenInitialized;

        /// <summary>
        /// Shared by all public constructors so the two booking lists exist even before
        /// initialization.
        /// </summary>
        private AfaBuchungsChecker()
        {
            this.existingBuchungen = new AfaBuchungHbCollection();
            this.existingBuchungenEStG = new AfaBuchungSbCollection();
        }

        /// <summary>
        /// Mapping of `buchungsherkunft` to `ba`: 0 and unlisted values give Anlag, 4 gives
        /// AnlagStEst, and 5 gives AbschlussStEst. A value of 3 gives Handelsbilanz when the
        /// current period is Bilmog, otherwise AbschlussStEst. For example, 3 in a non-Bilmog
        /// period yields AbschlussStEst.
        /// </summary>
        public AfaBuchungsChecker(AfaWgPositionCollection positionen, AfaMandant stammMandant, int buchungsherkunft, PsqlIdObjects verknuepfteBuchungen)
            : this()
        {
            this.iabWgs = new List<AfaWirtschaftsgut>(positionen.IabWirtschaftsgueter);
            this.accessMandant = stammMandant.AfaAccessMandant;
            this.stammMandant = stammMandant;

            this.buchungsherkunft = buchungsherkunft;
            this.verknuepfteBuchungen = verknuepfteBuchungen;

            ba = Buchungsarten.Anlag;
            if (buchungsherkunft != 0)
            {
                if (buchungsherkunft == 3)
                {
                    ba = Buchungsarten.Handelsbilanz;

                    if (!stammMandant.AktuellerAfaZeitraum.IsBilmog)
                    {
                        ba = Buchungsarten.AbschlussStEst;
                    }
                }

                if (buchungsherkunft == 5)
                {
                    ba = Buchungsarten.AbschlussStEst;
                }

                if (buchungsherkunft == 4)
                {
                    ba = Buchungsarten.AnlagStEst;
                }
            }
        }

        /// <summary>
        /// Same mapping as the first constructor, additionally letting the caller allow postings
        /// marked `KeinAnlag` through.
        /// </summary>
        public AfaBuchungsChecker(AfaWgPositionCollection positionen, AfaMandant stammMandant, int buchungsherkunft, PsqlIdObjects verknuepfteBuchungen, bool showHiddenAnlagBuchungen)
            : this()
        {
            this.iabWgs = new List<AfaWirtschaftsgut>(positionen.IabWirtschaftsgueter);
            this.accessMandant = stammMandant.AfaAccessMandant;
            this.stammMandant = stammMandant;

            this.buchungsherkunft = buchungsherkunft;
            this.verknuepfteBuchungen = verknuepfteBuchungen;
            this.showHiddenAnlagBuchungen = showHiddenAnlagBuchungen;

            ba = Buchungsarten.Anlag;
            if (buchungsherkunft != 0)
            {
                if (buchungsherkunft == 3)
                {
                    ba = Buchungsarten.Handelsbilanz;

                    if (!stammMandant.AktuellerAfaZeitraum.IsBilmog)
                    {
                        ba = Buchungsarten.AbschlussStEst;
                    }
                }

                if (buchungsherkunft == 5)
                {
                    ba = Buchungsarten.AbschlussStEst;
                }

                if (buchungsherkunft == 4)
                {
                    ba = Buchungsarten.AnlagStEst;
                }
            }
        }

        /// <summary>
        /// Variant for checking one asset account: besides taking the IAB assets from the account,
        /// it stores the account so `CheckBuchung` limits postings to its number. Unlike the other
        /// constructors, it rejects a null account or client up front.
        /// </summary>
        public AfaBuchungsChecker(AfaWgKonto konto, AfaMandant stammMandant, int buchungsherkunft, PsqlIdObjects verknuepfteBuchungen)
            : this()
        {
            if (konto == null)
            {
                throw new ArgumentNullException("Konto");
            }
            if (stammMandant == null)
            {
                throw new ArgumentNullException("stammMandant");
            }

            this.kontoToCheck = konto;
            this.iabWgs = new List<AfaWirtschaftsgut>(konto.IabWirtschaftsgueter);
            this.accessMandant = stammMandant.AfaAccessMandant;
            this.stammMandant = stammMandant;

            this.buchungsherkunft = buchungsherkunft;
            this.verknuepfteBuchungen = verknuepfteBuchungen;

            ba = Buchungsarten.Anlag;
            if (buchungsherkunft != 0)
            {
                if (buchungsherkunft == 3)
                {
                    ba = Buchungsarten.Handelsbilanz;

                    if (!stammMandant.AktuellerAfaZeitraum.IsBilmog)
                    {
                        ba = Buchungsarten.AbschlussStEst;
                    }
                }

                if (buchungsherkunft == 5)
                {
                    ba = Buchungsarten.AbschlussStEst;
                }

                if (buchungsherkunft == 4)
                {
                    ba = Buchungsarten.AnlagStEst;
                }
            }
        }

        /// <summary>
        /// Collects existing bookings from `positionen` if given, otherwise from `konto`. The
        /// period bounds come from the client's current depreciation period. The cancel delegate is
        /// polled before and during the loop; returning early leaves `buchungenInitialized` unset,
        /// so a later `CheckBuchung` throws.
        /// </summary>
        public void InitializeBuchungen(AfaWgPositionCollection positionen, AfaWgKonto konto, ProgressChangedDelegate ProgressChanged, CancelDelegate CancellationPending)
        {
            if (positionen == null && konto == null)
            {
                throw new ArgumentNullException("positionen und konto null. Initialisierung nicht erfolgreicht");
            }

            if (CancellationPending != null)
            {
                if (CancellationPending())
                {
                    return;
                }
            }

            int countWG = 0;
            int counter = 0;
            int percentage = 0;

            if (positionen != null)
            {
                // The count drives the progress percentage, e.g. asset 3 of 8 gives 3/8*100 =
                // 37.5, truncated to 37; the clamp caps it at 100 if more assets are iterated than
                // counted.
                countWG = positionen.WirtschaftgueterCount;
                foreach (AfaWirtschaftsgut wg in positionen.Wirtschaftsgueter)
                {
                    if (CancellationPending != null)
                    {
                        if (CancellationPending())
                        {
                            return;
                        }
                    }

                    counter++;
                    percentage = (int)((float)counter / (float)countWG * 100);
                    if (percentage > 100)
                    {
                        percentage = 100;
                    }
                    if (ProgressChanged != null)
                    {
                        ProgressChanged(string.Format("Buchungen des Wirtschaftsgutes {0} prüfen", wg.Nummer), percentage);
                    }

                    // Only bookings dated inside the current period's begin/end are kept, so
                    // duplicate detection works per period.
                    this.existingBuchungen.AddRange(wg.BuchungHbCollection.GetZeitraumsBuchungen(this.stammMandant.AktuellerAfaZeitraum.Beginn, this.stammMandant.AktuellerAfaZeitraum.Ende));
                    this.existingBuchungenEStG.AddRange(wg.BuchungSbCollection.GetZeitraumsBuchungen(this.stammMandant.AktuellerAfaZeitraum.Beginn, this.stammMandant.AktuellerAfaZeitraum.Ende));
                }

                this.buchungenInitialized = true;
            }
            else if (konto != null)
            {
                // Account path: same progress and collection logic as for positions, taken over
                // the account's assets.
                countWG = konto.CountWirtschaftsgueter;
                foreach (AfaWirtschaftsgut wg in konto.Wirtschaftsgueter)
                {
                    if (CancellationPending != null)
                    {
                        if (CancellationPending())
                        {
                            return;
                        }
                    }

                    counter++;
                    percentage = (int)((float)counter / (float)countWG * 100);
                    if (percentage > 100)
                    {
                        percentage = 100;
                    }
                    if (ProgressChanged != null)
                    {
                        ProgressChanged(string.Format("Buchungen des Wirtschaftsgutes {0} prüfen", wg.Nummer), percentage);
                    }

                    this.existingBuchungen.AddRange(wg.BuchungHbCollection.GetZeitraumsBuchungen(this.stammMandant.AktuellerAfaZeitraum.Beginn, this.stammMandant.AktuellerAfaZeitraum.Ende));
                    this.existingBuchungenEStG.AddRange(wg.BuchungSbCollection.GetZeitraumsBuchungen(this.stammMandant.AktuellerAfaZeitraum.Beginn, this.stammMandant.AktuellerAfaZeitraum.Ende));
                }

                this.buchungenInitialized = true;
            }
            else
            {
                this.buchungenInitialized = false;
            }
        }

        /// <summary>
        /// Returns true if the posting should be booked into the asset ledger. Requires
        /// `InitializeBuchungen` to have run, otherwise it throws. Early rejections return false at
        /// once. The remaining rules only clear the `buchen` flag, so the later existence and
        /// link-status steps can still override the result.
        /// </summary>
        public bool CheckBuchung(AfaAccessFibuBuchung buchungToCheck)
        {
            if (!this.buchungenInitialized)
            {
                throw new Exception("Buchungen wurden nicht initialisiert");
            }

            ulong wgIdAfa = 0;
            ulong wgIdSAfa = 0;

            bool buchen = true;

            if (buchungToCheck.IsIAB)
            {
                return false;
            }

            // A posting with neither account number set is not booked, but evaluation continues.
            if (buchungToCheck.KontoNummer == 0 && buchungToCheck.GegenKontoNummer == 0)
            {
                buchen = false;
            }

            // Postings with these source codes are never taken over.
            if (buchungToCheck.KzHerkunft == 90 ||
                buchungToCheck.KzHerkunft == 91 ||
                buchungToCheck.KzHerkunft == 99)
            {
                return false;
            }

            // The side that holds the asset account decides which account's depreciation settings
            // are read. When the flag is set the counter-account is the asset side, otherwise the
            // main account.
            if (buchungToCheck.AnlageKontoImGegenkonto)
            {
                //Kriterium Aufwandskonto
                if (buchungToCheck.BilanzBuchung == null)
                {
                    if (buchungToCheck.Gegenkonto != null)
                    {
                        if (buchungToCheck.Gegenkonto.Sachkonto != null)
                        {
                            if (kontoToCheck != null)
                            {
                                if (buchungToCheck.GegenKontoNummer != kontoToCheck.Kontonummer)
                                {
                                    return false;
                                }
                            }

                            wgIdAfa = buchungToCheck.Gegenkonto.Sachkonto.KontolfdAfa;
                            if (wgIdAfa == 0)
                            {
                                wgIdAfa = accessMandant.Mand.Anlagenbuchhaltung.KontoAfA;
                            }

                            wgIdSAfa = buchungToCheck.Gegenkonto.Sachkonto.KontoSonderAfa;
                            if (wgIdSAfa == 0)
                            {
                                wgIdSAfa = accessMandant.Mand.Anlagenbuchhaltung.KontoSAfA;
                            }

                            // A posting whose main account is the asset's depreciation or
                            // special-depreciation account is itself a depreciation posting and is
                            // not booked.
                            if (buchungToCheck.KontoNummer == (int)wgIdAfa || buchungToCheck.KontoNummer == (int)wgIdSAfa)
                            {
                                buchen = false;
                            }

                            // Postings against another fixed-asset account are transfers between
                            // assets, not additions, so they are not booked.
                            if (buchungToCheck.Konto.Sachkonto != null)
                            {
                                if (buchungToCheck.Konto.Sachkonto.KontoArt.Enum == Vallalia.Stamm.KontoArtEnum.Anlagevermoegen)
                                {
                                    buchen = false;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // With a balance posting, hidden postings are skipped unless hidden ones were
                    // requested. Account numbers come from the `PgSachkonto` current data by id
                    // lookup. Unlike the other branches, no client default is used when the lookup
                    // fails.
                    if (buchungToCheck.BilanzBuchung.KeinAnlag && !showHiddenAnlagBuchungen)
                    {
                        return false;
                    }

                    if (buchungToCheck.Gegenkonto != null)
                    {
                        if (buchungToCheck.Gegenkonto.PgSachkonto != null)
                        {
                            Sachkonto wgKonto = null;
                            if (buchungToCheck.Gegenkonto.PgSachkonto.CurrentDaten != null)
                            {
                                wgKonto = this.stammMandant.Sachkonten.FindKontoById(buchungToCheck.Gegenkonto.PgSachkonto.CurrentDaten.KontoLfdAfAId);
                            }

                            if (wgKonto != null)
                            {
                                // `TryParse` leaves the value 0 when the number is not numeric,
                                // which then matches no real account number.
                                ulong.TryParse(wgKonto.Nummer, out wgIdAfa);
                            }

                            Sachkonto wgKontoSAfa = null;
                            if (buchungToCheck.Gegenkonto.PgSachkonto.CurrentDaten != null)
                            {
                                wgKontoSAfa = this.stammMandant.Sachkonten.FindKontoById(buchungToCheck.Gegenkonto.PgSachkonto.CurrentDaten.KontoSonderAfAId);
                            }

                            if (wgKontoSAfa != null)
                            {
                                ulong.TryParse(wgKontoSAfa.Nummer, out wgIdSAfa);
                            }

                            // This compares the posting's account number with the parsed
                            // depreciation account numbers.
                            if (buchungToCheck.KontoNummer == (int)wgIdAfa || buchungToCheck.KontoNummer == (int)wgIdSAfa)
                            {
                                buchen = false;
                            }

                            if (buchungToCheck.Konto.PgSachkonto != null)
                            {
                                if (buchungToCheck.Konto.PgSachkonto.Funktion == Kontenfunktionen.Anlagevermoegen)
                                {
                                    buchen = false;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                //Kriterium Aufwandskonto
                if (buchungToCheck.BilanzBuchung == null)
                {
                    if (buchungToCheck.Konto != null)
                    {
                        if (buchungToCheck.Konto.Sachkonto != null)
                        {
                            if (kontoToCheck != null)
                            {
                                if (buchungToCheck.KontoNummer != kontoToCheck.Kontonummer)
                                {
                                    return false;
                                }
                            }

                            wgIdAfa = buchungToCheck.Konto.Sachkonto.KontolfdAfa;
                            if (wgIdAfa == 0)
                            {
                                wgIdAfa = accessMandant.Mand.Anlagenbuchhaltung.KontoAfA;
                            }

                            wgIdSAfa = buchungToCheck.Konto.Sachkonto.KontoSonderAfa;
                            if (wgIdSAfa == 0)
                            {
                                wgIdSAfa = accessMandant.Mand.Anlagenbuchhaltung.KontoSAfA;
                            }

                            // Rejects only when the counter-account is a depreciation account and
                            // the source code is 90.
                            if (buchungToCheck.GegenKontoNummer == (int)wgIdAfa && (buchungToCheck.KzHerkunft == 90) ||
                                buchungToCheck.GegenKontoNummer == (int)wgIdSAfa && (buchungToCheck.KzHerkunft == 90))
                            {
                                buchen = false;
                            }

                            // Counter-accounts that are fixed-asset or disposal accounts mark
                            // transfers or disposals, which are not booked as new postings.
                            if (buchungToCheck.Gegenkonto.Sachkonto != null)
                            {
                                if (buchungToCheck.Gegenkonto.Sachkonto.KontoArt.Enum == Vallalia.Stamm.KontoArtEnum.Anlagevermoegen)
                                {
                                    buchen = false;
                                }
                                if (buchungToCheck.Gegenkonto.Sachkonto.KontoArt.Enum == Vallalia.Stamm.KontoArtEnum.AbgangsKonto)
                                {
                                    buchen = false;
                                }
                            }

                        }
                    }
                }
                else
                {
                    if (buchungToCheck.BilanzBuchung.KeinAnlag && !showHiddenAnlagBuchungen)
                    {
                        return false;
                    }

                    if (buchungToCheck.Konto != null)
                    {
                        if (buchungToCheck.Konto.PgSachkonto != null)
                        {
                            Sachkonto wgKonto = null;
                            if (buchungToCheck.Konto.PgSachkonto.CurrentDaten != null)
                            {
                                wgKonto = this.stammMandant.Sachkonten.FindKontoById(buchungToCheck.Konto.PgSachkonto.CurrentDaten.KontoLfdAfAId);
                            }

                            if (wgKonto != null)
                            {
                                ulong.TryParse(wgKonto.Nummer, out wgIdAfa);
                            }

                            if (wgIdAfa == 0 && accessMandant != null)
                            {
                                wgIdAfa = accessMandant.Mand.Anlagenbuchhaltung.KontoAfA;
                            }

                            Sachkonto wgKontoSAfa = null;
                            if (buchungToCheck.Konto.PgSachkonto.CurrentDaten != null)
                            {
                                wgKontoSAfa = this.stammMandant.Sachkonten.FindKontoById(buchungToCheck.Konto.PgSachkonto.CurrentDaten.KontoSonderAfAId);
                            }

                            if (wgKontoSAfa != null)
                            {
                                ulong.TryParse(wgKontoSAfa.Nummer, out wgIdSAfa);
                            }

                            if (wgIdSAfa == 0 && accessMandant != null)
                            {
                                wgIdSAfa = accessMandant.Mand.Anlagenbuchhaltung.KontoSAfA;
                            }

                            // The posting's own account is compared here, so a posting made
                            // directly on a depreciation account is excluded.
                            if (buchungToCheck.KontoNummer == (int)wgIdAfa ||
                                buchungToCheck.KontoNummer == (int)wgIdSAfa)
                            {
                                buchen = false;
                            }

                            // Fixed-asset or disposal counter-accounts exclude the posting as in
                            // the non-balance branch.
                            if (buchungToCheck.Gegenkonto.PgSachkonto != null)
                            {
                                if (buchungToCheck.Gegenkonto.PgSachkonto.Funktion == Kontenfunktionen.Anlagevermoegen)
                                {
                                    buchen = false;
                                }
                                if (buchungToCheck.Gegenkonto.PgSachkonto.Funktion == Kontenfunktionen.Abgangskonto)
                                {
                                    buchen = false;
                                }
                            }
                        }
                    }
                }
            }

            if (buchen && buchungToCheck.IsIAB)
            {
                foreach (AfaWirtschaftsgut wirtschaftsgut in this.iabWgs)
                {
                    if (wirtschaftsgut.Geloescht)
                    {
                        continue;
                    }
                    if (buchungToCheck.Erfassungsnummer == wirtschaftsgut.IABErfNr
                        && wirtschaftsgut.IABZeitraumNr == buchungToCheck.ZrNr
                        && buchungToCheck.AnzahlKorrekturen == wirtschaftsgut.IABAnzahlKorrektur)
                    {
                        buchen = false;
                        break;
                    }
                }
            }

            // With a nonzero source setting, only postings of the kind chosen in the constructor
            // pass, e.g. setting 4 accepts only AnlagStEst postings.
            if (buchungsherkunft != 0)
            {
                if (this.ba != buchungToCheck.BuchungsArt)
                {
                    return false;
                }
            }

            // Searches the gathered bookings for an earlier import of the same posting.
            // Corrections, account changes and postings deleted in the ledger never count as
            // matches, so they are always treated as new. Bookings marked deleted are skipped so a
            // later live match can still be found.
            if (buchen)
            {
                bool existsHB = false;
                bool existsSB = false;

                // wenn BilanzBuchung dann immer eindeutig nach BilanzbuchId beurteilen
                if (buchungToCheck.BilanzBuchung != null)
                {
                    foreach (AfaBuchung hbBuchung in this.existingBuchungen)
                    {
                        if (hbBuchung.BilanzBuchung != null &&
                            hbBuchung.Buchungsherkunft == buchungToCheck.BuchungsArt &&
                            hbBuchung.BilanzBuchungId == buchungToCheck.BilanzBuchung.Id &&
                            hbBuchung.BilanzBuchung.WirtschaftsjahrId == buchungToCheck.BilanzBuchung.WirtschaftsjahrId &&
                            !buchungToCheck.IsKorrektur && !buchungToCheck.AnlagenKontoWechsel && !buchungToCheck.InFibuGeloescht)
                        {
                            if (hbBuchung.AfaBuchungsart == AfaWgBuchungsart.BuchGeloescht)
                            {
                                continue;
                            }

                            existsHB = true;

                            // In a non-Bilmog period the HB hit is only noted; the posting's
                            // `GebuchtHb` flag is set only in Bilmog periods.
                            if (!this.stammMandant.AktuellerAfaZeitraum.IsBilmog)
                            {
                                break;
                            }

                            buchungToCheck.GebuchtHb = true;
                            break;
                        }
                    }

                    foreach (AfaBuchungEStG sbBuchung in this.existingBuchungenEStG)
                    {
                        if (sbBuchung.BilanzBuchung != null &&
                            sbBuchung.Buchungsherkunft == buchungToCheck.BuchungsArt &&
                            sbBuchung.BilanzBuchungId == buchungToCheck.BilanzBuchung.Id &&
                            sbBuchung.BilanzBuchung.WirtschaftsjahrId == buchungToCheck.BilanzBuchung.WirtschaftsjahrId &&
                            !buchungToCheck.IsKorrektur && !buchungToCheck.AnlagenKontoWechsel && !buchungToCheck.InFibuGeloescht)
                        {
                            if (sbBuchung.AfaBuchungsart == AfaWgBuchungsart.BuchGeloescht)
                            {
                                continue;
                            }

                            existsSB = true;
                            buchungToCheck.GebuchtSb = true;
                            break;
                        }
                    }
                }
                else
                {
                    //nur nach Erfassungsnummer die existierenden Buchungen prüfen
                    foreach (AfaBuchung hbBuchung in this.existingBuchungen)
                    {
                        if (hbBuchung.Buchungsherkunft == buchungToCheck.BuchungsArt &&
                            hbBuchung.Erfassungsnummer == buchungToCheck.Erfassungsnummer &&
                            AfaZeitraum.IsSameZeitraum(this.stammMandant.ZeitraumCollection, hbBuchung.Buchungsdatum, buchungToCheck.Datum) &&
                            !buchungToCheck.IsKorrektur && !buchungToCheck.AnlagenKontoWechsel && !buchungToCheck.InFibuGeloescht)
                        {
                            if (hbBuchung.AfaBuchungsart == AfaWgBuchungsart.BuchGeloescht)
                            {
                                continue;
                            }

                            existsHB = true;

                            if (!this.stammMandant.AktuellerAfaZeitraum.IsBilmog)
                            {
                                break;
                            }

                            buchungToCheck.GebuchtHb = true;
                            break;
                        }
                    }

                    foreach (AfaBuchungEStG sbBuchung in this.existingBuchungenEStG)
                    {
                        Buchungsarten bu = sbBuchung.Buchungsherkunft;
                        // wenn Bilanzbuchung vorhanden dann auch nicht DB2 prüfen .
                        // urspünglich untersucht da bei Abschlussbuchungen das Flag entstehensgrundlage (Herkunft) falsch gesetzt war.
                        if (sbBuchung.BilanzBuchungId > 0 && this.stammMandant.AktuellerAfaZeitraum != null
                            && this.stammMandant.AktuellerAfaZeitraum.BasisWirtschaftsjahr != null
                            && bu == Buchungsarten.Handelsbilanz)
                        {
                            bu = (this.stammMandant.AktuellerAfaZeitraum.BasisWirtschaftsjahr.Gewinnermittlung ==
                            RechtsformGewinnermittlung.Undefiniert) ? Buchungsarten.AbschlussStEst : Buchungsarten.Handelsbilanz;
                        }

                        if (bu == buchungToCheck.BuchungsArt &&
                            sbBuchung.Erfassungsnummer == buchungToCheck.Erfassungsnummer &&
                            AfaZeitraum.IsSameZeitraum(this.stammMandant.ZeitraumCollection, sbBuchung.Buchungsdatum, buchungToCheck.Datum) &&
                            !buchungToCheck.IsKorrektur && !buchungToCheck.AnlagenKontoWechsel && !buchungToCheck.InFibuGeloescht)
                        {
                            if (sbBuchung.AfaBuchungsart == AfaWgBuchungsart.BuchGeloescht)
                            {
                                continue;
                            }

                            existsSB = true;
                            buchungToCheck.GebuchtSb = true;
                            break;
                        }
                    }
                }
                // Bilmog rule: a posting already present on both sides, or a closing posting
                // already present on the SB side, is not booked again; every other case books.
                if (this.stammMandant.AktuellerAfaZeitraum.IsBilmog)
                {
                    //BM wenn beides in einem Bewegungsjahr existiert ==> nicht buchen ansonsten buchen
                    if (existsHB && existsSB)
                    {
                        buchen = false;
                    }
                    else if (buchungToCheck.BuchungsArt == Buchungsarten.AbschlussStEst && existsSB)
                    {
                        buchen = false;
                    }
                    else
                    {
                        buchen = true;
                    }
                }
                else
                {
                    // Outside Bilmog only closing and asset postings are re-judged, by their SB
                    // presence; other kinds keep `buchen` as true.
                    if (buchungToCheck.BuchungsArt == Buchungsarten.AbschlussStEst ||
                        buchungToCheck.BuchungsArt == Buchungsarten.Anlag)
                    {
                        //EBM wenn die Buchung nicht in DB2 existiert dann buchen
                        buchen = !existsSB;
                    }
                }
            }

            if (buchen == true)
            {
                // This local `ba` hides the field: it picks which linked-booking table to query.
                // Closing postings use the forecast table outside Bilmog and the asset-forecast
                // table inside it, HB postings the forecast table, and all others the combined
                // table.
                PsqlIdObject pio;
                Util.Buchungsarten ba = Util.Buchungsarten.Alle;

                //Wenn es sich um Buchungen der Anlageverwaltung handelt
                //Dann sind diese für PROGNOSEN DB2 (auch in der EBM) zu verwenden (auch hinter einer Abschlussbuchung liegend)
                if (buchungToCheck.BuchungsArt == Buchungsarten.AbschlussStEst)
                {
                    if (!this.stammMandant.AktuellerAfaZeitraum.IsBilmog)
                    {
                        ba = Util.Buchungsarten.BuchProg;
                    }
                    else
                    {
                        ba = Util.Buchungsarten.AnlBuchPr;
                    }
                }
                else if (buchungToCheck.BuchungsArt == Buchungsarten.Handelsbilanz)
                {
                    ba = Util.Buchungsarten.BuchProg;
                }

                if (this.verknuepfteBuchungen != null)
                {
                    // The lookup key is the posting's period number and entry number cast to int.
                    // No entry leaves `buchen` unchanged.
                    if (this.verknuepfteBuchungen.GetVbGueltige(buchungToCheck.ZrNr, ba).TryGetValue((int)buchungToCheck.Erfassungsnummer, out pio))
                    {
                        switch (pio.Status)
                        {
                            // Deleted links do not block booking; a valid link books only while it
                            // has no id yet.
                            case PsqlIdStatus.Geloescht:
                                break;
                            case PsqlIdStatus.Gueltig:
                                buchen = pio.PsqlId == 0;
                                break;
                            case PsqlIdStatus.Gebucht:
                            case PsqlIdStatus.Geaendert:
                            // Already booked, changed or partial links allow re-booking only for
                            // postings that carry a balance posting; invalid links always block.
                            case PsqlIdStatus.Teilbestand:
                                buchen = buchungToCheck.BilanzBuchung != null;
                                break;
                            case PsqlIdStatus.Ungueltig:
                                buchen = false;
                                break;
                            default: //bei Initialisung der PsqlIdStatus für AfaBuchungHb
                                break;
                        }
                    }
                }
            }
            return buchen;
        }
    }
}
