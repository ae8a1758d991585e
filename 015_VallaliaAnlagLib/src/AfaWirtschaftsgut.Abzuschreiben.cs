/*
 * Decides for an asset, separately for the commercial balance (Hb) and the tax balance (Sb),
 * whether depreciation is due on a given day and whether a pool asset is still active or fully
 * written off. It also derives flags from the acquisition bookings: year-change origin, exemption
 * of old stock, old stock without AHK, and deletability. It finds the acquisition period and
 * checks whether an acquisition, disposal, withdrawal or full transfer falls in a date range. Most
 * methods come in Hb/Sb pairs that read separate acquisition bookings and booking collections but
 * apply the same rules. They share the mandate's current fiscal year or AfA period from stammMand,
 * the cached BerichtsBuchungHb/Sb and the altbestand field.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Vallalia.BusinessObjects;
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Extern;
using Vallalia.Rechnungswesen.ServiceAgents;

namespace Vallalia.Anlag.Lib
{
    public partial class AfaWirtschaftsgut : Wirtschaftsgut, INotifyPropertyChanged
    {
        /// <summary>
        /// prüft ob Nutzung{Hb} bei allen Wirtschaftsgütern an diesem Tag 0 ist und ob das WG abgeschrieben wurde per Zweijahresvereinfachung.
        /// </summary>
        /// <param name="ba">BilanzArt Handelsbilanz oder Steuerbilanz</param>
        /// <param name="start">Startdatum des Zeitraum</param>
        /// <param name="ende">Endedatum des Zeitraums</param>
        public GwgPoolStatus CheckIsPoolAktiv(BetrachtungBilanz ba, DateTime start, DateTime ende)
        {
            // Order of checks: not a pool GWG gives Kein; a non-parent must have an acquisition
            // booking of type UebertragungAltbestand or EinlageUebertragung, else Kein. Then a
            // condensed report booking for start..ende decides between PoolAbgeschrieben and
            // PoolAktiv.
            if (ba == BetrachtungBilanz.Handelsbilanz)
            {
                if (!CheckIsPoolGwg(BetrachtungBilanz.Handelsbilanz))
                {
                    return GwgPoolStatus.Kein;
                }

                if (!IsParent)
                {
                    if (AnschaffungsbuchungHb != null)
                    {
                        if (AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.UebertragungAltbestand || AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.EinlageUebertragung)
                        {
                            // altbestand is a field, not a local, and this method only ever sets
                            // it to true. A true value left by an earlier call, including one from
                            // the Sb branch, therefore still lets a non-parent through.
                            altbestand = true;
                        }
                    }

                    if (!altbestand)
                    {
                        return GwgPoolStatus.Kein;
                    }
                }

                // The report booking is cached and only built when null, so a booking built
                // earlier is reused even if it was built for another start/ende.
                if (BerichtsBuchungHb == null)
                {
                    BerichtsBuchungHb = GetVerdichteteBuchung(start, ende, BetrachtungBilanz.Handelsbilanz, true, AuswertungMonatlichEnum.NichtMonatlich);
                }

                if (BerichtsBuchungHb == null)
                {
                    // No condensed booking for the range means nothing is left for the pool, so it
                    // counts as written off.
                    return GwgPoolStatus.PoolAbgeschrieben;
                }

                // Example: zero remaining months and zero book value at the end of the prior year,
                // with ende in a later period than acquisition, gives PoolAbgeschrieben. If ende
                // lies in the acquisition period, the pool stays PoolAktiv despite the zero
                // values.
                if (BerichtsBuchungHb.MonateRestnutzung == 0 && BerichtsBuchungHb.BuchwertEndeVorjahr == 0 && !AfaZeitraum.IsDatuminZeitraum(Anschaffungszeitraum, ende))
                {
                    return GwgPoolStatus.PoolAbgeschrieben;
                }

                return GwgPoolStatus.PoolAktiv;
            }

            // Same sequence as the Hb branch, but using the Sb acquisition booking, the
            // BerichtsBuchungSb cache and Steuerbilanz bookings.
            if (ba == BetrachtungBilanz.Steuerbilanz)
            {
                if (!CheckIsPoolGwg(BetrachtungBilanz.Steuerbilanz))
                {
                    return GwgPoolStatus.Kein;
                }

                if (!IsParent)
                {
                    if (AnschaffungsbuchungSb != null)
                    {
                        if (AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.UebertragungAltbestand || AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.EinlageUebertragung)
                        {
                            altbestand = true;
                        }
                    }

                    if (!altbestand)
                    {
                        return GwgPoolStatus.Kein;
                    }
                }

                if (BerichtsBuchungSb == null)
                {
                    BerichtsBuchungSb = GetVerdichteteBuchung(start, ende, BetrachtungBilanz.Steuerbilanz, true, AuswertungMonatlichEnum.NichtMonatlich);
                }

                if (BerichtsBuchungSb == null)
                {
                    return GwgPoolStatus.PoolAbgeschrieben;
                }

                if (BerichtsBuchungSb.MonateRestnutzung == 0 && BerichtsBuchungSb.BuchwertEndeVorjahr == 0 && !AfaZeitraum.IsDatuminZeitraum(Anschaffungszeitraum, ende))
                {
                    return GwgPoolStatus.PoolAbgeschrieben;
                }

                return GwgPoolStatus.PoolAktiv;
            }

            // Any other BetrachtungBilanz value, such as the combined view, is never treated as a
            // pool.
            return GwgPoolStatus.Kein;
        }

        /// <summary>
        /// prüft ob GWG HB Einzelabschreibung (im ersten Jahr)
        /// </summary>
        /// <param name="hgbBerechnung">Die Handelsbilanz-Berechnung (GWG) aus AfaArt</param>
        public bool CheckIsGwgJahrHb(AfaBerechnungHGB hgbBerechnung)
        {
            // A calculation spanning exactly 12 months counts as one-year single write-off; null
            // or any other duration gives false.
            if (hgbBerechnung != null && hgbBerechnung.Abschreibungsdauer == 12)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// prüft ob GWG Sb Einzelabschreibung (im ersten Jahr)
        /// </summary>
        /// <param name="estgBerechnung">Die Steuerbilanz-Berechnung (GWG) aus AfaArt</param>
        public bool CheckIsGwgJahrSb(AfaBerechnungEStG estgBerechnung)
        {
            // Same rule for the tax calculation: duration 12 means one-year write-off, null gives
            // false.
            if (estgBerechnung != null && estgBerechnung.Abschreibungsdauer == 12)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// prüft ob GWG HB Einzelabschreibung (monatsg.)
        /// </summary>
        /// <param name="hgbBerechnung">Die Handelsbilanz-Berechnung (GWG) aus AfaArt</param>
        public bool CheckIsGwgMonatHb(AfaBerechnungHGB hgbBerechnung)
        {
            // A duration of exactly 1 month marks a monthly single write-off, as opposed to the
            // 12-month case above.
            if (hgbBerechnung != null && hgbBerechnung.Abschreibungsdauer == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// prüft ob GWG Sb Einzelabschreibung (monatsg.)
        /// </summary>
        /// <param name="estgBerechnung">Die Steuerbilanz-Berechnung (GWG) aus AfaArt</param>
        public bool CheckIsGwgMonatSb(AfaBerechnungEStG estgBerechnung)
        {
            // Tax counterpart of the monthly check: duration 1 gives true, null or other values
            // give false.
            if (estgBerechnung != null && estgBerechnung.Abschreibungsdauer == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Soll in der Handelsbilanz für diesen Tag abgeschrieben werden?
        /// </summary>
        /// <param name="zeitpunkt">Zeitpunkt, für den geprüft werden muss</param>
        /// <returns>wahr wenn abzuschreiben ist</returns>
        public bool CheckIsAbzuschreibenHb(DateTime zeitpunkt)
        {
            // A child whose pool parent uses Methode2 is never depreciated on its own.
            if (HasParent && parentWg.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode2)
            {
                return false;
            }

            // Nothing is due before the depreciation begins or before the acquisition date.
            if (BeginnAbschreibung > zeitpunkt || Anschaffungsdatum > zeitpunkt)
            {
                return false;
            }

            // Assets transferred by company handover, or taken over as old stock, are skipped
            // until their acquisition booking date has been reached.
            if ((IsFirmenUebergabeWgTransfer && AnschaffungsbuchungHb.Buchungsdatum > zeitpunkt) || (AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.UebertragungAltbestand && AnschaffungsbuchungHb.Buchungsdatum > zeitpunkt))
            {
                return false;
            }

            // Temporary assets and assets without a current Hb depreciation type are never
            // depreciated.
            if (IsTemporaeresWg)
            {
                return false;
            }

            if (AktuelleAfaArtHb == null)
            {
                return false;
            }

            //Prüfung AfaArt bzw. Gültigkeit-Zeitraum in dem das WG angeschafft wurde.
            if (AktuelleAfaArtHb.Gueltigkeiten.Find(find => find.Eigenschaft.AfaArtGueltigVon.Date <= Anschaffungsdatum.Date && find.Eigenschaft.AfaArtGueltigBis.Date >= Anschaffungsdatum.Date) == null)
            {
                return false;
            }

            // Uses the same predicate as the check above, so Find returns an entry here. The first
            // validity whose Von..Bis range contains the acquisition date supplies the calculation
            // rules.
            AfaArtGueltigkeit afaArtGueltigkeit = AktuelleAfaArtHb.Gueltigkeiten.Find(find => find.Eigenschaft.AfaArtGueltigVon.Date <= Anschaffungsdatum.Date && find.Eigenschaft.AfaArtGueltigBis.Date >= Anschaffungsdatum.Date).Eigenschaft;

            //Mindestnutzung dann abschreiben
            if (BeginnAbschreibung > zeitpunkt.Date)
            {
                // With the Mindestabschreibung first-year rule, nothing is booked while the
                // depreciation begin still lies after the start of that day.
                if (afaArtGueltigkeit.BerechnungHGB != null && afaArtGueltigkeit.BerechnungHGB.ErstesJahr == AfaErstesJahr.Mindestabschreibung)
                {
                    return false;
                }
            }

            // The last Hb booking up to zeitpunkt decides whether the asset is already used up.
            AfaBuchung lb = LetzteBuchungHb(zeitpunkt);
            if (lb != null)
            {
                // Dummy bookings, checked against the end of the current fiscal year, and disposal
                // or withdrawal bookings are not used for the used-up test.
                if (!IsDummyBuchungHb(lb, stammMand.AktuellesWirtschaftsjahr.Ende) && lb.AfaBuchungsart != AfaWgBuchungsart.Abgang && lb.AfaBuchungsart != AfaWgBuchungsart.Entnahme)
                {
                    // Only a booking whose running depreciation equals the booked depreciation
                    // counts as settled.
                    if (lb.AfaLaufend == lb.AfaGebucht)
                    {
                        // Used up means no remaining months, a book value of zero or less, or a
                        // book value that is only the memo value (Erinnerungswert). Any of these
                        // makes the method return false below.
                        if (lb.MonateRestnutzung == 0 || lb.BuchwertAktuell <= 0 || (lb.MonateRestnutzung > 0 && IsBuchwertErinnerungswert(Buchungsarten.BuchungsProg, lb.BuchwertAktuell)))
                        {
                            // The result is false either way. Only when the current fiscal year
                            // already has an Abschreibung booking is IsExisting called for the
                            // single day zeitpunkt before returning.
                            if (FindBuchungHb(stammMand.AktuellesWirtschaftsjahr.Beginn, stammMand.AktuellesWirtschaftsjahr.Ende, AfaWgBuchungsart.Abschreibung) == null)
                            {
                                return false;
                            }
                            IsExisting(zeitpunkt, zeitpunkt, BetrachtungBilanz.Handelsbilanz);
                            return false;
                        }
                    }
                }
            }

            bool existsBuchungBeginn = false;

            // Without any Hb bookings there is nothing to base depreciation on, so false.
            if (BuchungenHb == null || BuchungenHbCount == 0)
            {
                return false;
            }

            // The bookings are copied into a List so that List.Exists can be used on them.
            List<AfaBuchung> buchungen = new List<AfaBuchung>();
            foreach (AfaBuchung buchung in BuchungenHb)
            {
                buchungen.Add(buchung);
            }

            // A settled write-up or withdrawal reversal (ZuschreibungAusGgw, EntnahmeRueckgl,
            // ZuschreibungPlanmaes) on the same calendar day counts as an existing booking. It
            // must have an Erfassungsnummer, or a linked BilanzBuchung that is not deleted.
            existsBuchungBeginn = buchungen.Exists(item => (((item.AfaBuchungsart == AfaWgBuchungsart.ZuschreibungAusGgw || item.AfaBuchungsart == AfaWgBuchungsart.EntnahmeRueckgl || item.AfaBuchungsart == AfaWgBuchungsart.ZuschreibungPlanmaes) && item.Buchungsdatum.Date == zeitpunkt.Date && item.AfaLaufend == item.AfaGebucht) && (item.Erfassungsnummer != 0 || (item.BilanzBuchungId > 0 && item.BilanzBuchung != null && !item.BilanzBuchung.Geloescht))));

            if (!existsBuchungBeginn)
            {
                // First looks for an existing program-generated depreciation on zeitpunkt itself.
                existsBuchungBeginn = AbschreibungHb(zeitpunkt, Buchungsarten.BuchungsProg) != null;

                // With a fiscal year set, a depreciation at the year end also counts, provided
                // zeitpunkt is not after that end. Without a fiscal year, the current AfA period
                // is used in the same way.
                if (stammMand.AktuellesWirtschaftsjahr != null)
                {
                    if (!existsBuchungBeginn)
                    {
                        if (zeitpunkt.Date <= stammMand.AktuellesWirtschaftsjahr.Ende.Date)
                        {
                            existsBuchungBeginn = AbschreibungHb(stammMand.AktuellesWirtschaftsjahr.Ende, Buchungsarten.BuchungsProg) != null;
                        }
                    }

                    // A full disposal or withdrawal before the period begins stops depreciation,
                    // even when no depreciation booking was found.
                    if (CheckIsVollabgangOderEntnahmeVorDatum(stammMand.AktuellesWirtschaftsjahr.Beginn, BetrachtungBilanz.Handelsbilanz))
                    {
                        return false;
                    }
                }
                else
                {
                    if (!existsBuchungBeginn)
                    {
                        if (zeitpunkt.Date <= stammMand.AktuellerAfaZeitraum.Ende.Date)
                        {
                            existsBuchungBeginn = AbschreibungHb(stammMand.AktuellerAfaZeitraum.Ende, Buchungsarten.BuchungsProg) != null;
                        }
                    }

                    if (CheckIsVollabgangOderEntnahmeVorDatum(stammMand.AktuellerAfaZeitraum.Beginn, BetrachtungBilanz.Handelsbilanz))
                    {
                        return false;
                    }
                }
            }
            else
            {
                // In this branch existsBuchungBeginn is already true, so setting it again changes
                // nothing. The method ends with false whatever IsExisting answers for the fiscal
                // year or AfA period.
                if (stammMand.AktuellesWirtschaftsjahr != null)
                {
                    if (!IsExisting(stammMand.AktuellesWirtschaftsjahr.Beginn, stammMand.AktuellesWirtschaftsjahr.Ende, BetrachtungBilanz.Handelsbilanz))
                    {
                        existsBuchungBeginn = true;
                    }
                }
                else if (!IsExisting(stammMand.AktuellerAfaZeitraum.Beginn, stammMand.AktuellerAfaZeitraum.Ende, BetrachtungBilanz.Handelsbilanz))
                {
                    existsBuchungBeginn = true;
                }
            }

            // True only when no depreciation or same-day write-up booking exists, so a day is
            // never depreciated twice.
            if (!existsBuchungBeginn)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Soll in der Steuerbilanz für diesen Tag abgeschrieben werden?
        /// </summary>
        /// <param name="zeitpunkt">Zeitpunkt, für den geprüft werden muss</param>
        /// <returns>wahr wenn abzuschreiben ist</returns>
        public bool CheckIsAbzuschreibenSb(DateTime zeitpunkt)
        {
            // Mirrors CheckIsAbzuschreibenHb step by step, but uses the Sb acquisition booking, Sb
            // depreciation type, EStG calculation and Sb bookings.
            if (HasParent && parentWg.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode2)
            {
                return false;
            }

            if (BeginnAbschreibung > zeitpunkt || Anschaffungsdatum > zeitpunkt)
            {
                return false;
            }

            if ((IsFirmenUebergabeWgTransfer && AnschaffungsbuchungSb.Buchungsdatum > zeitpunkt) || (AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.UebertragungAltbestand && AnschaffungsbuchungSb.Buchungsdatum > zeitpunkt))
            {
                return false;
            }

            if (IsTemporaeresWg)
            {
                return false;
            }

            if (AktuelleAfaArtSb == null)
            {
                return false;
            }

            if (AktuelleAfaArtSb.Gueltigkeiten.Find(find => find.Eigenschaft.AfaArtGueltigVon.Date <= Anschaffungsdatum.Date && find.Eigenschaft.AfaArtGueltigBis.Date >= Anschaffungsdatum.Date) == null)
            {
                return false;
            }

            // The first validity whose range contains the acquisition date; the earlier Find check
            // guarantees one exists.
            AfaArtGueltigkeit afaArtGueltigkeit = AktuelleAfaArtSb.Gueltigkeiten.Find(find => find.Eigenschaft.AfaArtGueltigVon.Date <= Anschaffungsdatum.Date && find.Eigenschaft.AfaArtGueltigBis.Date >= Anschaffungsdatum.Date).Eigenschaft;

            //Mindestnutzung dann abschreiben
            if (BeginnAbschreibung > zeitpunkt.Date)
            {
                if (afaArtGueltigkeit != null && afaArtGueltigkeit.BerechnungEStG != null && afaArtGueltigkeit.BerechnungEStG.ErstesJahr == AfaErstesJahr.Mindestabschreibung)
                {
                    return false;
                }
            }

            // Unlike the Hb path, the period for the dummy test and for FindBuchungSb comes from
            // the AfA period when stammMand.IsEStModus is set, and from the fiscal year otherwise.
            AfaBuchungEStG lb = LetzteBuchungSb(zeitpunkt);
            if (lb != null)
            {
                if (!IsDummyBuchungSb(lb, stammMand.IsEStModus ? stammMand.AktuellerAfaZeitraum.Ende : stammMand.AktuellesWirtschaftsjahr.Ende) && lb.AfaBuchungsart != AfaWgBuchungsart.Abgang && lb.AfaBuchungsart != AfaWgBuchungsart.Entnahme)
                {
                    if (lb.AfaLaufend == lb.AfaGebucht)
                    {
                        // Used up when no months remain, the book value is zero or below, or it
                        // has fallen to the memo value under BuchungsProgSb; the method then
                        // returns false.
                        if (lb.MonateRestnutzung == 0 || lb.BuchwertAktuell <= 0 || (lb.MonateRestnutzung > 0 && IsBuchwertErinnerungswert(Buchungsarten.BuchungsProgSb, lb.BuchwertAktuell)))
                        {
                            if (FindBuchungSb(stammMand.IsEStModus ? stammMand.AktuellerAfaZeitraum.Beginn : stammMand.AktuellesWirtschaftsjahr.Beginn, stammMand.IsEStModus ? stammMand.AktuellerAfaZeitraum.Ende : stammMand.AktuellesWirtschaftsjahr.Ende, AfaWgBuchungsart.Abschreibung) == null)
                            {
                                return false;
                            }
                            IsExisting(zeitpunkt, zeitpunkt, BetrachtungBilanz.Steuerbilanz);
                            return false;
                        }
                    }
                }
            }

            bool existsBuchungBeginn = false;

            if (BuchungenSb == null || BuchungenSbCount == 0)
            {
                return false;
            }

            List<AfaBuchungEStG> buchungen = new List<AfaBuchungEStG>();
            foreach (AfaBuchungEStG buchung in BuchungenSb)
            {
                buchungen.Add(buchung);
            }

            // Same-day settled write-ups or withdrawal reversals with an Erfassungsnummer or a
            // live BilanzBuchung count as existing, exactly as for Hb.
            existsBuchungBeginn = buchungen.Exists(item => (((item.AfaBuchungsart == AfaWgBuchungsart.ZuschreibungAusGgw || item.AfaBuchungsart == AfaWgBuchungsart.EntnahmeRueckgl || item.AfaBuchungsart == AfaWgBuchungsart.ZuschreibungPlanmaes) && item.Buchungsdatum.Date == zeitpunkt.Date && item.AfaLaufend == item.AfaGebucht) && (item.Erfassungsnummer != 0 || (item.BilanzBuchungId > 0 && item.BilanzBuchung != null && !item.BilanzBuchung.Geloescht))));

            if (!existsBuchungBeginn)
            {
                existsBuchungBeginn = AbschreibungSb(zeitpunkt, Buchungsarten.BuchungsProgSb) != null;

                // This part chooses fiscal year versus AfA period by whether
                // AktuellesWirtschaftsjahr is set, not by IsEStModus.
                if (stammMand.AktuellesWirtschaftsjahr != null)
                {
                    if (!existsBuchungBeginn)
                    {
                        if (zeitpunkt.Date <= stammMand.AktuellesWirtschaftsjahr.Ende.Date)
                        {
                            existsBuchungBeginn = AbschreibungSb(stammMand.AktuellesWirtschaftsjahr.Ende, Buchungsarten.BuchungsProgSb) != null;
                        }
                    }

                    if (CheckIsVollabgangOderEntnahmeVorDatum(stammMand.AktuellesWirtschaftsjahr.Beginn, BetrachtungBilanz.Steuerbilanz))
                    {
                        return false;
                    }
                }
                else
                {
                    if (!existsBuchungBeginn)
                    {
                        if (zeitpunkt.Date <= stammMand.AktuellerAfaZeitraum.Ende.Date)
                        {
                            existsBuchungBeginn = AbschreibungSb(stammMand.AktuellerAfaZeitraum.Ende, Buchungsarten.BuchungsProgSb) != null;
                        }
                    }

                    if (CheckIsVollabgangOderEntnahmeVorDatum(stammMand.AktuellerAfaZeitraum.Beginn, BetrachtungBilanz.Steuerbilanz))
                    {
                        return false;
                    }
                }
            }
            else
            {
                // existsBuchungBeginn is already true here, so the method returns false whatever
                // IsExisting reports.
                if (stammMand.AktuellesWirtschaftsjahr != null)
                {
                    if (!IsExisting(stammMand.AktuellesWirtschaftsjahr.Beginn, stammMand.AktuellesWirtschaftsjahr.Ende, BetrachtungBilanz.Steuerbilanz))
                    {
                        existsBuchungBeginn = true;
                    }
                }
                else if (!IsExisting(stammMand.AktuellerAfaZeitraum.Beginn, stammMand.AktuellerAfaZeitraum.Ende, BetrachtungBilanz.Steuerbilanz))
                {
                    existsBuchungBeginn = true;
                }
            }

            if (!existsBuchungBeginn)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Bool ob WG gelöscht werden kann
        /// </summary>
        [Obsolete("Läuft aus.")]
        public bool IsDeleteable
        {
            get
            {
                // A temporary asset with IABErfNr 0 is deletable at once; every other asset goes
                // through the period checks below.
                bool result = IsTemporaeresWg && IABErfNr == 0;

                if (!result)
                {
                    // The Anschaffungszeitraum getter returns null only for a temporary IAB asset,
                    // so such assets end up not deletable.
                    if (Anschaffungszeitraum == null)
                    {
                        return false;
                    }

                    // Only deletable when an acquisition booking (Hb or Sb) falls in the current
                    // period.
                    if ((AnschaffungsbuchungHb != null && AfaZeitraum.IsDatuminZeitraum(aktuellerZeitraum, AnschaffungsbuchungHb.Buchungsdatum)) || (AnschaffungsbuchungSb != null && AfaZeitraum.IsDatuminZeitraum(aktuellerZeitraum, AnschaffungsbuchungSb.Buchungsdatum)))
                    {
                        // A period locked for Fibu (SperrKzFibu) blocks deletion.
                        if (Anschaffungszeitraum.SperrKzFibu)
                        {
                            return false;
                        }

                        if (HasParent && parentWg.GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode2)
                        {
                            // Children of a Methode2 pool take the answer from the parent:
                            // deletable only if the parent has nothing but its acquisition
                            // booking.
                            return parentWg.OnlyAnschaffungsBuchung;
                        }

                        return OnlyAnschaffungsBuchung;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Indikator ob Anschaffungsbuchung per Jahreswechsel
        /// </summary>
        public bool IsJVZ
        {
            // A saved Hb acquisition booking decides first, then a saved Sb one. Only without
            // either does the current Fibu booking's type count.
            get
            {
                //Mittlerweile setzen die FiWa-Schnittstellen das Herkunftskennzeichen mit
                if (AnschaffungsbuchungHb != null && AnschaffungsbuchungHb.Id > 0)
                {
                    return AnschaffungsbuchungHb.Buchungsherkunft == Buchungsarten.Jahreswechsel;
                }
                if (AnschaffungsbuchungSb != null && AnschaffungsbuchungSb.Id > 0)
                {
                    return AnschaffungsbuchungSb.Buchungsherkunft == Buchungsarten.Jahreswechsel;
                }
                if (AktuelleFibuBuchung != null && AktuelleFibuBuchung.BuchungsArt == Buchungsarten.Jahreswechsel)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        ///  Indikator ob vorgegebenes Datum in der Anschaffung bzw. Monat liegt.
        /// </summary>
        public bool HasValidAnschaffungsbuchungVor(DateTime zeitpunkt)
        {
            // Only a saved booking (Id > 0) counts, and Hb wins over Sb. If the Hb booking lies
            // after zeitpunkt, the result is false even when the Sb booking lies before it.
            if (AnschaffungsbuchungHb != null && AnschaffungsbuchungHb.Id > 0)
            {
                return AnschaffungsbuchungHb.Buchungsdatum <= zeitpunkt;
            }
            if (AnschaffungsbuchungSb != null && AnschaffungsbuchungSb.Id > 0)
            {
                return AnschaffungsbuchungSb.Buchungsdatum <= zeitpunkt;
            }

            return false;
        }

        /// <summary>
        /// Indikator ob Mandant den Gebäudealtbestand freistellt
        /// </summary>
        public bool IsFreigestellt
        {
            get
            {
                // Order matters: temporary assets, income-tax assets and saved year-change assets
                // are never exempt. A missing mandate or missing current AfA period throws instead
                // of returning.
                if (IsTemporaeresWg)
                {
                    return false;
                }

                if (stammMand == null)
                {
                    throw new Exception("AfAMandant ist null");
                }

                if (IsEinkommensteuer)
                {
                    return false;
                }

                if (Id > 0 && IsJVZ)
                {
                    return false;
                }

                if (stammMand.AktuellerAfaZeitraum == null)
                {
                    throw new Exception("Es konnte kein aktiver Fibu-Zeitraum gefunden werden");
                }

                //BilMoG-Pool in HB Verboten
                if ((AktuelleAfaArtHb != null && AktuelleAfaArtHb.IsPoolGwg && IsParent) || (AktuelleAfaArtSb != null && AktuelleAfaArtSb.IsPoolGwg && IsParent))
                {
                    return false;
                }

                // In a BilMoG period, either acquisition booking can make the asset exempt. It
                // must be a Zugang, Anschaffung or ZugangIndividuelleAbschr that is saved, has no
                // Erfassungsnummer and has AHK 0.
                if (stammMand.AktuellerAfaZeitraum.IsBilmog)
                {
                    if (AnschaffungsbuchungHb != null && (AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.Zugang || AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.Anschaffung || AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.ZugangIndividuelleAbschr) && AnschaffungsbuchungHb.Erfassungsnummer == 0 && AnschaffungsbuchungHb.Id > 0 && AnschaffungsbuchungHb.AHK == 0)
                    {
                        return true;
                    }

                    if (AnschaffungsbuchungSb != null && (AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.Zugang || AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.Anschaffung || AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.ZugangIndividuelleAbschr) && (AnschaffungsbuchungSb.Erfassungsnummer == 0 && AnschaffungsbuchungSb.Id > 0 && AnschaffungsbuchungSb.AHK == 0))
                    {
                        return true;
                    }
                }
                else if (AnschaffungsbuchungSb != null)
                {
                    if (AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.Zugang || AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.Anschaffung || AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.ZugangIndividuelleAbschr)
                    {
                        if (AnschaffungsbuchungSb.Erfassungsnummer == 0 && AnschaffungsbuchungSb.Id > 0 && AnschaffungsbuchungSb.AHK == 0)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Steuer Buchung ? Prüfung auf Altbestand
        /// </summary>
        public bool AltbestandOhneAhkSb
        {
            get
            {
                // True only for an Sb acquisition booking of type UebertragungAltbestand carrying
                // zero AHK; a missing booking gives false.
                return AnschaffungsbuchungSb != null && AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.UebertragungAltbestand && AnschaffungsbuchungSb.AHK == 0;
            }
        }

        /// <summary>
        /// Handels Buchung ? Prüfung auf Altbestand
        /// </summary>
        public bool AltbestandOhneAhkHb
        {
            get
            {
                // Hb counterpart: an UebertragungAltbestand acquisition booking with zero AHK.
                return AnschaffungsbuchungHb != null && AnschaffungsbuchungHb.AfaBuchungsart == AfaWgBuchungsart.UebertragungAltbestand && AnschaffungsbuchungHb.AHK == 0;
            }
        }

        /// <summary>
        /// gibt den ersten Zeitraum der HB/SB Buchungen zurück
        /// </summary>
        /// <value>
        /// The anschaffungszeitraum.
        /// </value>
        public AfaZeitraum Anschaffungszeitraum
        {
            get
            {
                AfaZeitraum result = null;

                // An unsaved asset (Id 0) takes the current period.
                if (Id == 0)
                {
                    result = aktuellerZeitraum;
                }

                // A temporary IAB asset has no acquisition period, even when unsaved, because this
                // check comes after the Id test.
                if (IAB && IsTemporaeresWg)
                {
                    return null;
                }

                // DateTime.MinValue marks an unset booking date. The Sb date is used only when the
                // Hb date is unset. Example: Hb unset and Sb set gives the Sb period; both set
                // gives the Hb period.
                if (result == null)
                {
                    if (AnschaffungsbuchungHb.Buchungsdatum == DateTime.MinValue && AnschaffungsbuchungSb.Buchungsdatum != DateTime.MinValue)
                    {
                        result = stammMand.ZeitraumCollection.GetZeitraumByDate(AnschaffungsbuchungSb.Buchungsdatum);
                    }
                }
                if (result == null)
                {
                    if (AnschaffungsbuchungHb.Buchungsdatum != DateTime.MinValue && AnschaffungsbuchungSb.Buchungsdatum == DateTime.MinValue)
                    {
                        result = stammMand.ZeitraumCollection.GetZeitraumByDate(AnschaffungsbuchungHb.Buchungsdatum);
                    }
                }
                if (result == null)
                {
                    if (AnschaffungsbuchungHb.Buchungsdatum != DateTime.MinValue && AnschaffungsbuchungSb.Buchungsdatum != DateTime.MinValue)
                    {
                        result = stammMand.ZeitraumCollection.GetZeitraumByDate(AnschaffungsbuchungHb.Buchungsdatum);
                    }
                }
                // If no period matched a booking date, the asset's Anschaffungsdatum is tried
                // last; failing that, the getter throws instead of returning null.
                if (result == null)
                {
                    result = stammMand.ZeitraumCollection.GetZeitraumByDate(Anschaffungsdatum);
                }

                if (result == null)
                {
                    throw new Exception(string.Format("Für Wirtschaftsgut {0}, {1} ID: {2} konnte kein gültiger Anschaffungszeitraum gefunden werden!", Nummer, Bezeichnung, Id));
                }

                return result;
            }
        }

        /// <summary>
        /// Gab es im gewählten Zeitraum einen Zugang?
        /// </summary>
        public bool IsZugang(DateTime von, DateTime bis, BetrachtungBilanz betrachtung)
        {
            // Both bounds are inclusive and compared by date only, so times of day are ignored.
            // Anschaffung, ZugangIndividuelleAbschr and Zugang bookings count as an acquisition.
            if (betrachtung == BetrachtungBilanz.Handelsbilanz)
            {
                foreach (AfaBuchung buchung in this.buchungenHbCol)
                {
                    if (buchung.Buchungsdatum.Date >= von.Date)
                    {
                        if (buchung.Buchungsdatum.Date <= bis.Date)
                        {
                            if (buchung.AfaBuchungsart == AfaWgBuchungsart.Anschaffung || buchung.AfaBuchungsart == AfaWgBuchungsart.ZugangIndividuelleAbschr || buchung.AfaBuchungsart == AfaWgBuchungsart.Zugang)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            if (betrachtung == BetrachtungBilanz.Steuerbilanz)
            {
                // For a pool parent, an Anschaffungsdatum inside von..bis already counts. This
                // test compares the full DateTime values, not just dates.
                if (IsParent)
                {
                    if (von <= Anschaffungsdatum && Anschaffungsdatum <= bis)
                    {
                        return true;
                    }
                }

                foreach (AfaBuchungEStG buchung in this.buchungenSbCol)
                {
                    if (buchung.Buchungsdatum.Date >= von.Date)
                    {
                        if (buchung.Buchungsdatum.Date <= bis.Date)
                        {
                            if (buchung.AfaBuchungsart == AfaWgBuchungsart.Anschaffung || buchung.AfaBuchungsart == AfaWgBuchungsart.ZugangIndividuelleAbschr || buchung.AfaBuchungsart == AfaWgBuchungsart.Zugang)
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            // Other views, such as the combined balance, fall through and give false.
            return false;
        }

        /// <summary>
        /// Gab es im gewählten Zeitraum einen Abgang?
        /// </summary>
        public bool IsAbgang(DateTime von, DateTime bis, BetrachtungBilanz betrachtung)
        {
            // Scans Hb bookings for an Abgang dated within von..bis inclusive, by date only; Sb
            // works the same with Sb bookings.
            if (betrachtung == BetrachtungBilanz.Handelsbilanz)
            {
                foreach (AfaBuchung buchung in this.buchungenHbCol)
                {
                    if (buchung.Buchungsdatum.Date >= von.Date)
                    {
                        if (buchung.Buchungsdatum.Date <= bis.Date && buchung.AfaBuchungsart == AfaWgBuchungsart.Abgang)
                        {
                            return true;
                        }
                    }
                }
            }

            if (betrachtung == BetrachtungBilanz.Steuerbilanz)
            {
                foreach (AfaBuchungEStG buchung in this.buchungenSbCol)
                {
                    if (buchung.Buchungsdatum.Date >= von.Date)
                    {
                        if (buchung.Buchungsdatum.Date <= bis.Date && buchung.AfaBuchungsart == AfaWgBuchungsart.Abgang)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Gab es im gewählten Zeitraum eine Entnahme?
        /// </summary>
        public bool IsEntnahme(DateTime von, DateTime bis, BetrachtungBilanz betrachtung)
        {
            // Same scan as IsAbgang, but for Entnahme bookings.
            if (betrachtung == BetrachtungBilanz.Handelsbilanz)
            {
                foreach (AfaBuchung buchung in this.buchungenHbCol)
                {
                    if (buchung.Buchungsdatum.Date >= von.Date)
                    {
                        if (buchung.Buchungsdatum.Date <= bis.Date && buchung.AfaBuchungsart == AfaWgBuchungsart.Entnahme)
                        {
                            return true;
                        }
                    }
                }
            }

            if (betrachtung == BetrachtungBilanz.Steuerbilanz)
            {
                foreach (AfaBuchungEStG buchung in this.buchungenSbCol)
                {
                    if (buchung.Buchungsdatum.Date >= von.Date)
                    {
                        if (buchung.Buchungsdatum.Date <= bis.Date && buchung.AfaBuchungsart == AfaWgBuchungsart.Entnahme)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Gab es im gewählten Zeitraum eine Vollumbuchung?
        /// </summary>
        public bool IsVollUmbuchung(DateTime von, DateTime bis, BetrachtungBilanz betrachtung)
        {
            // A full transfer is an Umbuchung with a negative transfer amount that leaves the book
            // value at exactly 0. A side whose depreciation type is Keine is never checked.
            if (betrachtung == BetrachtungBilanz.Handelsbilanz)
            {
                if (AfaArtKurzHb == ArtenAfa.Keine)
                {
                    return false;
                }

                foreach (AfaBuchung buchung in this.buchungenHbCol)
                {
                    if (buchung.Buchungsdatum.Date >= von.Date)
                    {
                        if (buchung.Buchungsdatum.Date <= bis.Date && buchung.AfaBuchungsart == AfaWgBuchungsart.Umbuchung && buchung.Umbuchung < 0 && buchung.BuchwertAktuell == 0)
                        {
                            return true;
                        }
                    }
                }
            }

            if (betrachtung == BetrachtungBilanz.Steuerbilanz)
            {
                if (AfaArtKurzSb == ArtenAfa.Keine)
                {
                    return false;
                }

                foreach (AfaBuchungEStG buchung in this.buchungenSbCol)
                {
                    if (buchung.Buchungsdatum.Date >= von.Date)
                    {
                        if (buchung.Buchungsdatum.Date <= bis.Date && buchung.AfaBuchungsart == AfaWgBuchungsart.Umbuchung && buchung.Umbuchung < 0 && buchung.BuchwertAktuell == 0)
                        {
                            return true;
                        }
                    }
                }
            }

            // For the combined view, a full transfer on either side is enough, skipping any side
            // whose depreciation type is Keine.
            if (betrachtung == BetrachtungBilanz.HandelsSteueBilanz)
            {
                bool hb = true;
                bool sb = true;

                if (AfaArtKurzHb == ArtenAfa.Keine)
                {
                    hb = false;
                }

                if (hb)
                {
                    foreach (AfaBuchung buchung in this.buchungenHbCol)
                    {
                        if (buchung.Buchungsdatum.Date >= von.Date)
                        {
                            if (buchung.Buchungsdatum.Date <= bis.Date && buchung.AfaBuchungsart == AfaWgBuchungsart.Umbuchung && buchung.Umbuchung < 0 && buchung.BuchwertAktuell == 0)
                            {
                                return true;
                            }
                        }
                    }
                }

                if (AfaArtKurzSb == ArtenAfa.Keine)
                {
                    sb = false;
                }
                if (sb)
                {
                    foreach (AfaBuchungEStG buchung in this.buchungenSbCol)
                    {
                        if (buchung.Buchungsdatum.Date >= von.Date)
                        {
                            if (buchung.Buchungsdatum.Date <= bis.Date && buchung.AfaBuchungsart == AfaWgBuchungsart.Umbuchung && buchung.Umbuchung < 0 && buchung.BuchwertAktuell == 0)
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }
    }
}
