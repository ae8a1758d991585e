/*
 * Builds one condensed report booking (AfaBerichtsBuchung) for a depreciable asset over a date
 * range, from its Sb booking collection and the depreciation rows produced by AfaCalculator.
 * GetVerdichungSb first fetches the condensed booking for the range. It then adjusts that booking
 * in a fixed order: monthly additions and disposals, forecast rows, remaining special
 * depreciation, disposal and gain fields, summed AHK reductions, clearing of fields without a
 * matching booking type, the rounding of the running-depreciation share, and finally prior-year
 * values through SetVorjahresWerteSb. The Fuer display is handed off before any adjustment, while
 * opening-balance and start-of-year requests are handed off after all of them. Prior-year values
 * and the AHK change to the prior year come from calling GetVerdichungSb again for the preceding
 * period, so one request can recurse back through earlier periods.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib
{
    public partial class AfaWirtschaftsgut : Rechnungswesen.Wirtschaftsgut, INotifyPropertyChanged
    {
        /// <summary>
        /// Returns null in two cases: when the acquisition booking lies after ende outside the Fuer
        /// special case, or when the collection has no condensed booking for the range. Otherwise
        /// it returns the booking fetched from buchungenSbCol, changed in place, unless a special
        /// evaluation type hands it to another builder. A non-null excludingbuchungen switches the
        /// row source, and then prognose, the monthly type and showAllGwg2Buchungen steer only the
        /// later steps, not the rows themselves.
        /// </summary>
        private AfaBerichtsBuchung GetVerdichungSb(DateTime start, DateTime ende, bool prognose, AuswertungMonatlichEnum typMonatlicheAuswertung, bool showAllGwg2Buchungen, List<Rechnungswesen.AfaBuchungEStG> excludingbuchungen)
        {
            // These rows feed the forecast merge, the check for existing depreciation and the
            // running-depreciation share for additions; with an exclusion list none of the three
            // flags reaches the calculator.
            var afaZeilenListe = excludingbuchungen == null ? AfaCalculator.GetAfaEstG(this.stammMand, this, prognose, typMonatlicheAuswertung != AuswertungMonatlichEnum.NichtMonatlich, showAllGwg2Buchungen) : AfaCalculator.GetAfaEstgExcludingBuchungen(this.stammMand, this, excludingbuchungen);
            var afaCollection = new AfaAbschreibungsZeileEStGCollection();
            afaCollection.AddRange(afaZeilenListe);
            var isEroeffnungsbilanz = typMonatlicheAuswertung == AuswertungMonatlichEnum.Eroeffnungsbilanz;
            // start equal to ende counts as the start of the financial year unless an opening
            // balance was asked for. For example, typ Bis with start and ende on the same day
            // gives isBeginnWj true and isMonatlicheAuswertung false, so the monthly addition
            // logic below is skipped.
            var isBeginnWj = !isEroeffnungsbilanz && start == ende;
            var isMonatlicheAuswertung = typMonatlicheAuswertung != AuswertungMonatlichEnum.NichtMonatlich && !isEroeffnungsbilanz && !isBeginnWj;
            var realEnde = ende;
            var isMonatAnzeige = typMonatlicheAuswertung == AuswertungMonatlichEnum.Fuer;
            var isUnterjaehrigerEntnahmeWgKeineSonderabschreibung = false;
            // Applies only when the acquisition booking is not a saldo type, depreciation begins
            // before that booking, and the booking lies after ende. realEnde then moves forward to
            // the booking date so the condensed booking can still be fetched.
            if (this.AnschaffungsbuchungSb != null && this.AnschaffungsbuchungSb.AfaBuchungsart != AfaWgBuchungsart.Saldo
                && this.AnschaffungsbuchungSb.AfaBuchungsart != AfaWgBuchungsart.SaldoOhneBemGrl && this.BeginnAbschreibung < this.AnschaffungsbuchungSb.Buchungsdatum
                && this.AnschaffungsbuchungSb.Buchungsdatum > ende)
            {
                realEnde = this.AnschaffungsbuchungSb.Buchungsdatum;
                // For the Fuer display, with depreciation beginning inside the acquisition period
                // and before the moved end, the request is kept instead of dropped.
                if (isMonatAnzeige && AfaZeitraum.IsDatuminZeitraum(Anschaffungszeitraum, BeginnAbschreibung) && this.BeginnAbschreibung < realEnde)
                {
                    isUnterjaehrigerEntnahmeWgKeineSonderabschreibung = true;
                }
            }

            // realEnde exceeds ende only when the branch above moved it, so an acquisition booked
            // after the range gives null unless the Fuer case was recognised.
            if (realEnde > ende && !isUnterjaehrigerEntnahmeWgKeineSonderabschreibung)
            {
                return null;
            }

            // Filled only by the second monthly loop, when stored adjusted values are in use, and
            // later subtracted from the book value in the forecast step.
            decimal summeZugaengeUnterjaehrigImZeitraum = default(decimal);
            // Stays null unless the forecast block runs; it then holds the last row of the whole
            // collection, not the last matching one.
            AfaAbschreibungsZeileEStG letzteZeile = null;
            // Fetched up to realEnde, so it can include an acquisition booking dated after ende in
            // the case recognised above.
            var verdichteteBuchung = this.buchungenSbCol.GetVerdichteteBuchung(start, realEnde, this);
            if (isMonatAnzeige)
            {
                // The Fuer display starts from an empty booking and returns before every
                // adjustment below. The booking fetched above is not used on this path, and the
                // null check after it does not apply.
                verdichteteBuchung = new AfaBerichtsBuchung(null, new Rechnungswesen.AfaBuchungEStG());
                return this.GetFuerMonatBerechungSb(start, ende, afaZeilenListe, verdichteteBuchung);
            }

            if (verdichteteBuchung == null)
            {
                return null;
            }

            verdichteteBuchung.EStAnteilProzent = this.EstAnteil;
            // Defaults to true when no value store exists. With a store, it is false only when a
            // BereinigteMonatlicheAnzeige value exists and its WertBool is false. It picks which
            // monthly loop runs and whether Zugang is cleared later.
            var hasAenderungenInAltberechnungenWerte = true;
            if (this.stammMand.WerteSpeicherCollection != null)
            {
                var aenderungWertByType = this.stammMand.WerteSpeicherCollection.GetWertByType(AfaWerteSpeicherWerteTyp.BereinigteMonatlicheAnzeige);
                hasAenderungenInAltberechnungenWerte = aenderungWertByType == null || aenderungWertByType.WertBool;
            }

            // Period containing start. Its end bounds the later additions gathered by the monthly
            // loops, and the prior-year steps and SetSafaRest start from it.
            var zrVor = this.stammMand.ZeitraumCollection.GetZeitraumByDate(start);

            // zugänge
            if (isMonatlicheAuswertung)
            {
                // A condensed booking dated before start carries running depreciation of an
                // earlier period, so a monthly evaluation clears it.
                if (start.Date > verdichteteBuchung.Buchungsdatum.Date)
                {
                    verdichteteBuchung.AfaLaufend = decimal.Zero;
                }

                // An inventory shortfall, a full or partial disposal or an ERWEITERUNG in the
                // range also clears running depreciation. The loops below may then add back
                // amounts from NachtraeglichePersistenz or Sonderabgang bookings.
                if (this.CheckHasBuchung(start, ende, AfaWgBuchungsart.FehlmengeInventur) || this.CheckHasBuchung(start, ende, AfaWgBuchungsart.AbgangTeilweise) || this.CheckHasBuchung(start, ende, AfaWgBuchungsart.Abgang)
                    || this.CheckHasBuchung(start, ende, AfaWgBuchungsart.ERWEITERUNG))
                {
                    verdichteteBuchung.AfaLaufend = decimal.Zero;
                }

                // Without stored adjusted values, additions booked after ende but still inside the
                // period of start are folded directly into Zugang and the current book value.
                if (!hasAenderungenInAltberechnungenWerte)
                {
                    foreach (var tuBuch in this.buchungenSbCol)
                    {
                        // Skips the condensed booking itself; only bookings after ende and up to
                        // the end of the period containing start count.
                        if (verdichteteBuchung.Id != tuBuch.Id && tuBuch.Buchungsdatum > ende && tuBuch.Buchungsdatum <= zrVor.Ende.Date)
                        {
                            if (tuBuch.AfaBuchungsart == AfaWgBuchungsart.ZugangKeineAfaMehr || tuBuch.AfaBuchungsart == AfaWgBuchungsart.SonderzugangKeineAfaMehr)
                            {
                                verdichteteBuchung.Zugang += tuBuch.Zugang;
                                // The book value is raised unless the condensed booking is itself
                                // a NachtraeglichePersistenz or Sonderabgang dated on or after
                                // start.
                                if ((verdichteteBuchung.AfaBuchungsart != AfaWgBuchungsart.NachtraeglichePersistenz && verdichteteBuchung.AfaBuchungsart != AfaWgBuchungsart.Sonderabgang) || verdichteteBuchung.Buchungsdatum < start)
                                {
                                    verdichteteBuchung.BuchwertAktuell += tuBuch.Zugang;
                                }
                            }
                        }

                        // Inside the range, running depreciation of NachtraeglichePersistenz and
                        // Sonderabgang bookings is added back whenever a shortfall or disposal
                        // exists in the range, restoring part of what was cleared above.
                        if (tuBuch.Buchungsdatum >= start && tuBuch.Buchungsdatum <= ende && (this.CheckHasBuchung(start, ende, AfaWgBuchungsart.FehlmengeInventur) || this.CheckHasBuchung(start, ende, AfaWgBuchungsart.Abgang)
                                                                                                                                              || this.CheckHasBuchung(start, ende, AfaWgBuchungsart.AbgangTeilweise)) && (tuBuch.AfaBuchungsart == AfaWgBuchungsart.NachtraeglichePersistenz || tuBuch.AfaBuchungsart == AfaWgBuchungsart.Sonderabgang))
                        {
                            verdichteteBuchung.AfaLaufend += tuBuch.AfaLaufend;
                        }
                    }
                }
                else
                {
                    foreach (var tuBuch in this.buchungenSbCol)
                    {
                        // Same window as the other loop, but additions are only summed, and only
                        // while the condensed booking is not dated before the start of
                        // depreciation.
                        if (verdichteteBuchung.Id != tuBuch.Id && tuBuch.Buchungsdatum > ende && tuBuch.Buchungsdatum <= zrVor.Ende.Date && verdichteteBuchung.Buchungsdatum >= this.BeginnAbschreibung)
                        {
                            if (tuBuch.AfaBuchungsart == AfaWgBuchungsart.ZugangKeineAfaMehr || tuBuch.AfaBuchungsart == AfaWgBuchungsart.SonderzugangKeineAfaMehr)
                            {
                                summeZugaengeUnterjaehrigImZeitraum += tuBuch.Zugang;
                            }
                        }

                        // Unlike the other loop, a partial disposal alone does not trigger adding
                        // back running depreciation here.
                        if (tuBuch.Buchungsdatum >= start && tuBuch.Buchungsdatum <= ende && (this.CheckHasBuchung(start, ende, AfaWgBuchungsart.FehlmengeInventur) || this.CheckHasBuchung(start, ende, AfaWgBuchungsart.Abgang))
                            && (tuBuch.AfaBuchungsart == AfaWgBuchungsart.NachtraeglichePersistenz || tuBuch.AfaBuchungsart == AfaWgBuchungsart.Sonderabgang))
                        {
                            verdichteteBuchung.AfaLaufend += tuBuch.AfaLaufend;
                        }
                    }
                }
            }

            // Year-end AHK is captured before AHK may be cleared in the next step; placed later,
            // it would be zero for assets acquired in the range.
            verdichteteBuchung.AhkEndeWj = verdichteteBuchung.AHK;

            // An asset acquired inside the range, unless IsFimenuebergabeWgTransferImZeitraumSb
            // holds, has no opening book value and no prior AHK.
            if (!this.IsFimenuebergabeWgTransferImZeitraumSb(start, ende) && start <= this.Anschaffungsdatum && ende >= this.Anschaffungsdatum)
            {
                verdichteteBuchung.RestbuchwertBeginnWj = decimal.Zero;
                verdichteteBuchung.AHK = decimal.Zero;
                verdichteteBuchung.AHKUrspruenglich = decimal.Zero;
            }

            // Repeated after the forecast block, because that block can set the opening book value
            // again.
            if (this.IsAltbestandUnterjaehrigImZeitraumSb(start, ende))
            {
                verdichteteBuchung.RestbuchwertBeginnWj = decimal.Zero;
            }

            // Running special depreciation is cleared when the booking predates the range.
            if (start > verdichteteBuchung.Buchungsdatum)
            {
                verdichteteBuchung.SAfaLfd = decimal.Zero;
            }

            if (prognose)
            {
                // Runs for any booking dated up to ende, and for a later booking only when it is
                // not NachtraeglichePersistenz.
                if (verdichteteBuchung.Buchungsdatum <= ende || verdichteteBuchung.AfaBuchungsart != AfaWgBuchungsart.NachtraeglichePersistenz)
                {
                    // Records whether any forecast row matched; SetVerdichteteBuchungswerteSb
                    // receives it.
                    var esExistPregnose = false;
                    foreach (var sonderafaZeile in afaCollection)
                    {
                        // Only NachtraeglichePersistenz rows dated inside the range are merged.
                        // When several match, assigned fields take the last row's values while
                        // added fields accumulate.
                        if (start <= sonderafaZeile.Buchungsdatum && ende >= sonderafaZeile.Buchungsdatum && sonderafaZeile.AfaBuchungsart == AfaWgBuchungsart.NachtraeglichePersistenz)
                        {
                            verdichteteBuchung.EStAnteilBetrag = sonderafaZeile.EStAnteilValue;

                            if (sonderafaZeile.IsPrognose)
                            {
                                esExistPregnose = true;

                                // Prognosen -> Wert in die Buchung
                                // im selben Zeitraum die max. Abschreibung
                                if (stammMand.IsDatumImGleichenZeitraum(verdichteteBuchung.Buchungsdatum, sonderafaZeile.Buchungsdatum))
                                {
                                    // The row's running depreciation is added only when no annual
                                    // depreciation booking is found for ende or that booking
                                    // differs from the condensed booking.
                                    var jahresAfa = this.BuchungSbCollection.FindJahresAbschreibung(ende);
                                    if (jahresAfa == null || jahresAfa.Id != verdichteteBuchung.Id)
                                    {
                                        verdichteteBuchung.AfaLaufend += sonderafaZeile.AfaLfd;
                                    }

                                    verdichteteBuchung.EStAnteilBetrag = sonderafaZeile.EStAnteilValue;
                                    verdichteteBuchung.Umbuchung += sonderafaZeile.UmbuchungWj;
                                    verdichteteBuchung.MonateRestnutzung = sonderafaZeile.MonateRestnutzung;
                                }
                                else if (isMonatlicheAuswertung)
                                {
                                    // For a monthly evaluation in another period, running
                                    // depreciation accumulates across matching rows and Umbuchung
                                    // stays unchanged.
                                    verdichteteBuchung.AfaLaufend += sonderafaZeile.AfaLfd;
                                    verdichteteBuchung.MonateRestnutzung = sonderafaZeile.MonateRestnutzung;
                                }
                                else
                                {
                                    // A yearly evaluation in another period replaces the values
                                    // with those of the row instead of adding them.
                                    verdichteteBuchung.AfaLaufend = sonderafaZeile.AfaLfd;
                                    verdichteteBuchung.Umbuchung = sonderafaZeile.UmbuchungWj;
                                    verdichteteBuchung.EStAnteilBetrag = sonderafaZeile.EStAnteilValue;
                                    verdichteteBuchung.MonateRestnutzung = sonderafaZeile.MonateRestnutzung;
                                }

                                // These five fields come from the row whichever branch ran above.
                                verdichteteBuchung.Bemessungsgrundlage = sonderafaZeile.Bemessungsgrundlage;
                                verdichteteBuchung.AbzuschreibendeMonate = sonderafaZeile.AbzuschreibendeMonate;
                                verdichteteBuchung.AfaKum = sonderafaZeile.AfaKumuliert;
                                verdichteteBuchung.BuchwertAktuell = sonderafaZeile.RestbuchwertAktuell;
                                verdichteteBuchung.AHKUrspruenglich = sonderafaZeile.AHKUrspruenglich;

                                // In a yearly view, an addition dated before the range is not
                                // counted as an addition of this range.
                                if (!isMonatlicheAuswertung && start > verdichteteBuchung.Buchungsdatum)
                                {
                                    verdichteteBuchung.Zugang = decimal.Zero;
                                }

                                // Vortragsbuchung
                                if (typMonatlicheAuswertung == AuswertungMonatlichEnum.Bis)
                                {
                                    // For Bis with the acquisition booking in the current period,
                                    // a plain addition, value transfer or full addition opens at
                                    // zero, while saldo starts open with the acquisition booking's
                                    // book value.
                                    if (AfaZeitraum.IsDatuminZeitraum(aktuellerZeitraum, this.AnschaffungsbuchungSb.Buchungsdatum))
                                    {
                                        if (this.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.Zugang || this.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.UmbuchungAnschaffungswert
                                                                                                                 || this.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.ZugangVollstaendig)
                                        {
                                            verdichteteBuchung.RestbuchwertBeginnWj = decimal.Zero;
                                        }
                                        else if (this.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.SaldoOhneBemGrl ||
                                                 this.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.Saldo && !this.IsUnterjaehrigerAltbestandSb)
                                        {
                                            // && binds before ||, so SaldoOhneBemGrl qualifies
                                            // without the IsUnterjaehrigerAltbestandSb check that
                                            // applies to Saldo.
                                            verdichteteBuchung.RestbuchwertBeginnWj = this.AnschaffungsbuchungSb.BuchwertAktuell;
                                        }
                                    }
                                    else
                                    {
                                        // Outside that period, the row's opening value is taken
                                        // only when the row falls in the month the current period
                                        // begins and no ausserplanmAfaTeilabgang is booked in the
                                        // range.
                                        if (sonderafaZeile.Buchungsdatum.Month == this.aktuellerZeitraum.Beginn.Month && !this.CheckHasBuchung(start, ende, AfaWgBuchungsart.ausserplanmAfaTeilabgang, BetrachtungBilanz.Steuerbilanz))
                                        {
                                            verdichteteBuchung.RestbuchwertBeginnWj = sonderafaZeile.RestbuchwertBeginnWj;

                                            // Special depreciation of type
                                            // sonderAbschreibungFoerdergebiete booked between
                                            // start and the booking date is added on top of the
                                            // opening value.
                                            if (this.CheckHasBuchung(start, verdichteteBuchung.Buchungsdatum, AfaWgBuchungsart.sonderAbschreibungFoerdergebiete))
                                            {
                                                verdichteteBuchung.RestbuchwertBeginnWj += sonderafaZeile.SonderAfaGebucht;
                                            }
                                        }
                                    }
                                }
                                else if (start <= this.Anschaffungsdatum && ende >= this.Anschaffungsdatum)
                                {
                                    // For other evaluation types, an asset acquired inside the
                                    // range opens at zero; otherwise it opens with the row's
                                    // value.
                                    verdichteteBuchung.RestbuchwertBeginnWj = decimal.Zero;
                                }
                                else
                                {
                                    verdichteteBuchung.RestbuchwertBeginnWj = sonderafaZeile.RestbuchwertBeginnWj;
                                }
                            }
                        }

                        // Assigned for every row, whether it matched or not.
                        letzteZeile = sonderafaZeile;
                    }

                    // For a monthly non-GWG evaluation, the summed later additions are removed;
                    // after the first monthly loop this sum is zero. A negative result falls back
                    // to the opening value: for example, 200 minus additions of 300 gives -100,
                    // which is replaced.
                    if (typMonatlicheAuswertung != AuswertungMonatlichEnum.NichtMonatlich && AfaArtKurzSb != ArtenAfa.GWG)
                    {
                        verdichteteBuchung.BuchwertAktuell -= summeZugaengeUnterjaehrigImZeitraum;

                        if (hasAenderungenInAltberechnungenWerte && verdichteteBuchung.BuchwertAktuell < decimal.Zero)
                        {
                            verdichteteBuchung.BuchwertAktuell = verdichteteBuchung.RestbuchwertBeginnWj;
                        }
                    }

                    this.SetVerdichteteBuchungswerteSb(start, ende, letzteZeile, verdichteteBuchung, esExistPregnose);

                    // When the last row predates the range, no remaining useful life is shown.
                    if (letzteZeile != null && letzteZeile.Buchungsdatum < start)
                    {
                        verdichteteBuchung.MonateRestnutzung = 0;
                    }
                }
            }

            if (this.IsAltbestandUnterjaehrigImZeitraumSb(start, ende))
            {
                verdichteteBuchung.RestbuchwertBeginnWj = decimal.Zero;
            }

            // Runs after the forecast merge so that letzteZeile and the remaining months are
            // already set.
            this.SetSafaRest(start, letzteZeile, verdichteteBuchung, zrVor);

            // Berechnungsgrundlage  RestnutzungsdauerAfterZugang vor Abschreibung
            this.SetBerechnungsgrundlageSb(verdichteteBuchung, start, ende);

            // Abgangsdatum
            if (verdichteteBuchung.Buchungsdatum.Date < start.Date && AfaArtKurzSb == ArtenAfa.GWG)
            {
                // letzte Abjahr in differnzierten gwg
                if (verdichteteBuchung.Abschreibungsart == ArtenAfa.GWG || verdichteteBuchung.Abschreibungsart == ArtenAfa.Undefiniert)
                {
                    // In the last year of a GWG item with no months left, the opening value and
                    // original AHK are taken from the current book value and AHK.
                    if (verdichteteBuchung.MonateRestnutzung == 0)
                    {
                        verdichteteBuchung.RestbuchwertBeginnWj = verdichteteBuchung.BuchwertAktuell;
                        verdichteteBuchung.AHKUrspruenglich = verdichteteBuchung.AHK;
                    }
                }
            }

            // Repeats the zeroing of original AHK for an asset acquired in the range, because the
            // forecast merge and the GWG step can set it again.
            if (!this.IsFimenuebergabeWgTransferImZeitraumSb(start, ende) && start <= this.Anschaffungsdatum && ende >= this.Anschaffungsdatum)
            {
                verdichteteBuchung.AHKUrspruenglich = decimal.Zero;
            }

            // mit buchungen arbeiten wird benötigt damit man diese mit dem soll ist vergleich kann
            // im Berichtsausdruck AnlKategorie
            var minderungBuchungSb = this.FindBuchungSb(start, ende, AfaWgBuchungsart.FehlmengeInventur);
            // Together with the shortfall lookup above, these decide below which disposal fields
            // survive and how the book value is reduced.
            var minderungZuBuchSb = this.FindBuchungSb(start, ende, AfaWgBuchungsart.Abgang);
            var syncRestbuchwert = this.FindBuchungSb(start, ende, AfaWgBuchungsart.ZuschussZuschreibung);
            // Abgang
            if (!this.CheckHasBuchung(start, ende, AfaWgBuchungsart.AbgangTeilweise) && minderungBuchungSb == null && minderungZuBuchSb == null && syncRestbuchwert == null)
            {
                // With no disposal-type booking in the range, all disposal figures are cleared, so
                // the gain or loss below becomes zero.
                verdichteteBuchung.AbgangRestbuchwert = decimal.Zero;
                verdichteteBuchung.AufwandErloes = decimal.Zero;
                verdichteteBuchung.Abgang = decimal.Zero;
            }

            // A shortfall's residual value is deducted only while the book value is positive; a
            // disposal can then be deducted as well.
            if (minderungBuchungSb != null && verdichteteBuchung.BuchwertAktuell > decimal.Zero)
            {
                verdichteteBuchung.BuchwertAktuell -= minderungBuchungSb.AbgangRestbuchwert;
            }

            if (minderungZuBuchSb != null && verdichteteBuchung.BuchwertAktuell > decimal.Zero)
            {
                verdichteteBuchung.BuchwertAktuell -= minderungZuBuchSb.AbgangRestbuchwert;
            }

            // Looks at the asset's last booking at any date. A partial disposal before the range
            // makes the original AHK equal to the current AHK.
            var lastBuchung = this.buchungenSbCol.FindLetzeBuchung(DateTime.MaxValue);
            if (lastBuchung.AfaBuchungsart == AfaWgBuchungsart.AbgangTeilweise && lastBuchung.Buchungsdatum < start)
            {
                // AHK Restnutzung
                verdichteteBuchung.AHKUrspruenglich = verdichteteBuchung.AHK;
            }

            // Minderung AHK Zuschüsse ffd
            var sumAHKAbzugsbetrag = default(decimal);
            // Each ZuschussZuschreibung in the range overwrites the two transferred-asset AHK
            // fields, so the last one wins, while every deduction is summed and its reason
            // recorded.
            foreach (var ahkMinderung in this.FindBuchungenSb(start, ende, AfaWgBuchungsart.ZuschussZuschreibung))
            {
                verdichteteBuchung.GeminderteAhkUebertragWg = ahkMinderung.AHK - ahkMinderung.AHKAbzugsbetrag;
                verdichteteBuchung.MinderungAhkAusUebertragWg = ahkMinderung.AHKAbzugsbetrag;

                sumAHKAbzugsbetrag += ahkMinderung.AHKAbzugsbetrag;
                verdichteteBuchung.AddGrundAhkAbzugsbetrag(ahkMinderung.GrundAhkAbzug);
            }

            // Only reductions dated up to ende count. Their order matters because an
            // ausserplanmAfaTeilabgang resets the running sum.
            foreach (var ahkMinderung in this.AHKMinderungen)
            {
                if (ahkMinderung.Buchungsdatum <= ende)
                {
                    if (ahkMinderung.AfaBuchungsart == AfaWgBuchungsart.Sonderzugang)
                    {
                        sumAHKAbzugsbetrag += ahkMinderung.AHKAbzugsbetrag;

                        // For a Sonderzugang, a reason of Kein is recorded as InvestZulage.
                        if (ahkMinderung.GrundAhkAbzug == AfaGrundAhkAbzug.Kein)
                        {
                            verdichteteBuchung.AddGrundAhkAbzugsbetrag(AfaGrundAhkAbzug.InvestZulage);
                        }
                        else
                        {
                            verdichteteBuchung.AddGrundAhkAbzugsbetrag(ahkMinderung.GrundAhkAbzug);
                        }
                    }
                    else if (ahkMinderung.AfaBuchungsart == AfaWgBuchungsart.ausserplanmAfaTeilabgang && ahkMinderung.Buchungsdatum < ende)
                    {
                        // Discards everything summed so far, including the ZuschussZuschreibung
                        // amounts above, and the recorded reasons. For example, 30 summed earlier
                        // followed by a write-down of 50 leaves 50, to which later entries are
                        // added.
                        verdichteteBuchung.ClearGruendeAhkAbzugsbetrag();
                        sumAHKAbzugsbetrag = ahkMinderung.AHKAbzugsbetrag;
                        verdichteteBuchung.AddGrundAhkAbzugsbetrag(ahkMinderung.GrundAhkAbzug);
                    }
                    else if (ahkMinderung.AfaBuchungsart == AfaWgBuchungsart.SaldoOhneBemGrl || ahkMinderung.AfaBuchungsart == AfaWgBuchungsart.Saldo)
                    {
                        // For saldo bookings, a reason of Kein goes to ReplaceGrundAhkAbzugsbetrag
                        // with InvestZulage instead of being added.
                        if (ahkMinderung.GrundAhkAbzug == AfaGrundAhkAbzug.Kein)
                        {
                            verdichteteBuchung.ReplaceGrundAhkAbzugsbetrag(AfaGrundAhkAbzug.Kein, AfaGrundAhkAbzug.InvestZulage);
                        }
                        else
                        {
                            verdichteteBuchung.AddGrundAhkAbzugsbetrag(ahkMinderung.GrundAhkAbzug);
                        }

                        sumAHKAbzugsbetrag += ahkMinderung.AHKAbzugsbetrag;
                    }
                    else if (ahkMinderung.AfaBuchungsart == AfaWgBuchungsart.AbgangTeilweise)
                    {
                        sumAHKAbzugsbetrag += ahkMinderung.AHKAbzugsbetrag;
                        verdichteteBuchung.AhkAbgangKorrekturDurchTeilabgang += ahkMinderung.AHKAbzugsbetrag;
                        // Each partial disposal's own correction is added to year-end AHK. With
                        // two partial disposals of 10 and 20, AhkEndeWj rises by 10 and then by
                        // 20.
                        verdichteteBuchung.AhkEndeWj += ahkMinderung.AHKAbzugsbetrag;
                        // Abgang and the year's disposal depreciation drop by the same deduction;
                        // for example, a deduction of 10 takes Abgang from 100 to 90.
                        verdichteteBuchung.Abgang -= ahkMinderung.AHKAbzugsbetrag;
                        verdichteteBuchung.AfaAbgaengeWj -= ahkMinderung.AHKAbzugsbetrag;
                    }
                    else if (ahkMinderung.AfaBuchungsart == AfaWgBuchungsart.ZuschussZuschreibung && ahkMinderung.GrundAhkAbzug == AfaGrundAhkAbzug.Zuschuss)
                    {
                        // Grants dated up to ende go into the grant total, and those before start
                        // also into the prior-years total. They do not enter sumAHKAbzugsbetrag.
                        if (ahkMinderung.Buchungsdatum <= ende)
                        {
                            verdichteteBuchung.GeminderteAhkSummeZuschuesse += ahkMinderung.AHKAbzugsbetrag;
                        }

                        if (ahkMinderung.Buchungsdatum < start)
                        {
                            verdichteteBuchung.GeminderteAhkSummeZuschuesseVorjahre += ahkMinderung.AHKAbzugsbetrag;
                        }
                    }
                }
            }

            // Additional reductions are added without any date filter.
            foreach (var ahkBuchungSb in this.ZusaetzlicheAhkMinderungen.AhkMinderungenSb)
            {
                verdichteteBuchung.AddGrundAhkAbzugsbetrag(ahkBuchungSb.GrundAhkAbzug);
                sumAHKAbzugsbetrag += ahkBuchungSb.Betrag;
            }

            // Reduced AHK is set only when there is something to deduct; otherwise it keeps the
            // value the condensed booking carried.
            if (sumAHKAbzugsbetrag > decimal.Zero)
            {
                // When the range lies within the acquisition period and the asset did not start
                // from a saldo, reduced AHK is based on this range's addition. For example, Zugang
                // 1000 with deductions of 200 gives 800, before any Umbuchung amounts are added.
                if (this.Anschaffungszeitraum.Beginn <= start && this.Anschaffungszeitraum.Ende >= ende && this.AnschaffungsbuchungSb.AfaBuchungsart != AfaWgBuchungsart.SaldoOhneBemGrl &&
                    this.AnschaffungsbuchungSb.AfaBuchungsart != AfaWgBuchungsart.Saldo)
                {
                    verdichteteBuchung.GeminderteAhkSumme = verdichteteBuchung.Zugang - sumAHKAbzugsbetrag;

                    if (this.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.UmbuchungAnschaffungswert)
                    {
                        verdichteteBuchung.GeminderteAhkSumme += verdichteteBuchung.Umbuchung;
                    }

                    var nachtraeglicheAhk = this.FindBuchungSb(start, ende, AfaWgBuchungsart.ERWEITERUNG);
                    if (nachtraeglicheAhk != null)
                    {
                        verdichteteBuchung.GeminderteAhkSumme += nachtraeglicheAhk.Umbuchung;
                    }
                }
                else
                {
                    // Otherwise the deductions are taken from the full AHK.
                    verdichteteBuchung.GeminderteAhkSumme = verdichteteBuchung.AHK - sumAHKAbzugsbetrag;
                }
            }

            verdichteteBuchung.SummeAHKMinderungen = sumAHKAbzugsbetrag;

            // erlös/Verlust
            if (minderungZuBuchSb == null)
            {
                // Gain or loss is proceeds minus residual value: 500 minus 300 gives 200. With an
                // Abgang booking in the range, the value stays as carried.
                verdichteteBuchung.GewinnVerlust = verdichteteBuchung.AufwandErloes - verdichteteBuchung.AbgangRestbuchwert;
            }

            // entferen falsch eingetragener ausserplanm AFA
            if (!CheckHasBuchung(start, ende, AfaWgBuchungsart.SonderzugangKeineAfaMehr) && !CheckHasBuchung(start, ende, AfaWgBuchungsart.Sonderzugang) && !CheckHasBuchung(start, ende, AfaWgBuchungsart.ZuschussZuschreibung))
            {
                // Deduction amounts remain only when a special addition or ZuschussZuschreibung is
                // booked in the range.
                verdichteteBuchung.AHKAbzugsbetrag = decimal.Zero;
                verdichteteBuchung.AHKAbzugsbetragZuschuss = decimal.Zero;
            }

            if (!CheckHasBuchung(start, ende, AfaWgBuchungsart.ZusaetzlichAfA))
            {
                // This check and the next two clear unplanned depreciation, Umbuchung and
                // write-ups when their booking types are absent from the range.
                verdichteteBuchung.AusserPlanAfA = decimal.Zero;
            }

            if (!CheckHasBuchung(start, ende, AfaWgBuchungsart.ERWEITERUNG) && !CheckHasBuchung(start, ende, AfaWgBuchungsart.UmbuchungAnschaffungswert))
            {
                verdichteteBuchung.Umbuchung = decimal.Zero;
            }

            if (!CheckHasBuchung(start, ende, AfaWgBuchungsart.ZuschreibungZumAnschaffungswert) && !CheckHasBuchung(start, ende, AfaWgBuchungsart.ZuerkennungZusaetzlZuschreibung))
            {
                verdichteteBuchung.ZuschreibungenWj = decimal.Zero;
            }

            // Zugang
            if (!CheckHasBuchung(start, ende, AfaWgBuchungsart.ZugangKeineAfaMehr) && !CheckHasBuchung(start, ende, AfaWgBuchungsart.SonderzugangKeineAfaMehr) && !AfaZeitraum.IsDatuminZeitraum(Anschaffungszeitraum, start) && !AfaZeitraum.IsDatuminZeitraum(Anschaffungszeitraum, ende))
            {
                // Outside the acquisition period and without addition bookings in the range,
                // Zugang is cleared in yearly views. In monthly views it is cleared only when
                // stored adjusted values are in use; otherwise the total from the first monthly
                // loop stays.
                if (!isMonatlicheAuswertung)
                {
                    verdichteteBuchung.Zugang = decimal.Zero;
                }
                else
                {
                    if (hasAenderungenInAltberechnungenWerte) // Jahreswerte anzeigen
                    {
                        verdichteteBuchung.Zugang = decimal.Zero;
                    }
                }
            }

            // AfaLfd
            if (!afaCollection.ExistAbschreibung(start, realEnde) && minderungBuchungSb == null && !CheckHasBuchung(start, ende, AfaWgBuchungsart.AbgangTeilweise) && !IsVollUmbuchung(start, ende, BetrachtungBilanz.Steuerbilanz))
            {
                // Running depreciation is cleared only when no depreciation row exists up to
                // realEnde and no shortfall, partial disposal or full transfer applies.
                verdichteteBuchung.AfaLaufend = decimal.Zero;
            }

            if (!CheckHasBuchung(start, ende, AfaWgBuchungsart.UmbuchungAnschaffungswert) && !this.IsVollUmbuchung(start, ende, BetrachtungBilanz.Steuerbilanz))
            {
                // AfaKumUmbuchung survives only with a value transfer or full transfer in the
                // range.
                verdichteteBuchung.AfaKumUmbuchung = decimal.Zero;
            }

            if (IsVollUmbuchung(start, ende, BetrachtungBilanz.Steuerbilanz))
            {
                // A full transfer moves the net AHK to the historical disposal. AHK 1000 with
                // AfaKumUmbuchung of -400 gives 600, since the absolute value is used.
                verdichteteBuchung.AhkHistAbgang = verdichteteBuchung.AHK - Math.Abs(verdichteteBuchung.AfaKumUmbuchung);
                verdichteteBuchung.AhkEndeWj = decimal.Zero;
            }

            if (minderungBuchungSb != null)
            {
                // Runs after the full-transfer step, so a shortfall overrides it and moves the
                // whole AHK.
                verdichteteBuchung.AhkHistAbgang = verdichteteBuchung.AHK;
                verdichteteBuchung.AhkEndeWj = decimal.Zero;
            }

            // With an ausserplanmAfaTeilabgang in the range, the change to prior-year AHK comes
            // from a recursive non-monthly evaluation of the preceding period, with
            // showAllGwg2Buchungen true and no exclusions.
            if (CheckHasBuchung(start, ende, AfaWgBuchungsart.ausserplanmAfaTeilabgang, BetrachtungBilanz.Steuerbilanz) && zrVor != null)
            {
                // zeitraum vorher
                var vorZr = this.stammMand.ZeitraumCollection.GetPreviousZeitraum(zrVor);
                if (vorZr != null)
                {
                    var vorBuchung = this.GetVerdichungSb(vorZr.Beginn, vorZr.Ende, prognose, AuswertungMonatlichEnum.NichtMonatlich, true, null);
                    if (vorBuchung != null)
                    {
                        // If the preceding period ends inside the acquisition period, that
                        // evaluation's AhkImAnschaffungsjahr is compared instead of its AHK.
                        if (AfaZeitraum.IsDatuminZeitraum(Anschaffungszeitraum, vorZr.Ende))
                        {
                            verdichteteBuchung.SonstAenderungenAhkZumVorjahr = vorBuchung.AhkImAnschaffungsjahr - verdichteteBuchung.AHK;
                        }
                        else
                        {
                            verdichteteBuchung.SonstAenderungenAhkZumVorjahr = vorBuchung.AHK - verdichteteBuchung.AHK;
                        }
                    }
                }
            }

            // Verbleibende AfA
            var uNutzunsEndeSb = this.FindBuchungSb(ende, ende, AfaWgBuchungsart.VerbleibendeNutzungsdauer);
            // A VerbleibendeNutzungsdauer booking dated exactly on ende overrides book value and
            // cumulative depreciation.
            if (uNutzunsEndeSb != null)
            {
                verdichteteBuchung.BuchwertAktuell = uNutzunsEndeSb.BuchwertAktuell;
                verdichteteBuchung.AfaKum = uNutzunsEndeSb.AfaKum;
            }

            verdichteteBuchung.LfdAfaAnteilZugaenge = afaCollection.GetSummeLfdAfaZugaenge(start, ende);

            // The smoothing difference is added only when the additions' share is positive, so a
            // zero share stays zero before the rounding step.
            if (verdichteteBuchung.LfdAfaAnteilZugaenge > 0)
            {
                verdichteteBuchung.LfdAfaAnteilZugaenge += this.GetGlaettungsdifferenzSb(start, ende, verdichteteBuchung);
            }

            // Rundungsdifferenz ausgleichen
            var rundungsdifferenz = verdichteteBuchung.AfaLaufend - verdichteteBuchung.LfdAfaAnteilZugaenge;
            // A difference smaller than 0.8 in either direction is treated as rounding and added
            // with its sign. For example, 100.30 against 100.00 makes the share 100.30, and
            // 99.70 against 100.00 makes it 99.70.
            if (rundungsdifferenz < 0.8m && rundungsdifferenz > -0.8m)
            {
                verdichteteBuchung.LfdAfaAnteilZugaenge += rundungsdifferenz;
            }

            // AFA Vorjahr um alle Buchungen erhöhen/verringern
            // die nach dem Vorjahr liegen und in der Reichweite sind
            // bei Zeitraum wird vorher bis Datum anlegen
            SetVorjahresWerteSb(start, ende, prognose, typMonatlicheAuswertung, showAllGwg2Buchungen, excludingbuchungen, verdichteteBuchung, zrVor, minderungBuchungSb);

            // Opening-balance and start-of-year requests are handed over only after every
            // adjustment above.
            if (isEroeffnungsbilanz)
            {
                return this.GetEroeffungsbilanzBerechungSb(start, ende, afaZeilenListe, verdichteteBuchung);
            }

            if (isBeginnWj)
            {
                return this.GetBeginnWjBerechungSb(start, ende, afaZeilenListe, verdichteteBuchung);
            }

            return verdichteteBuchung;
        }

        /// <summary>
        /// Sets prior-year cumulative depreciation and book value on bu. With a saldo booking in
        /// the range, both come from the acquisition booking. When the acquisition period ended
        /// before start, they come from an ausserplanmAfaTeilabgang in the range or from a
        /// recursive evaluation of the preceding period, or are derived from bu when no preceding
        /// period exists. In any other case bu is unchanged.
        /// </summary>
        private void SetVorjahresWerteSb(DateTime start, DateTime ende, bool prognose, AuswertungMonatlichEnum typMonatlicheAuswertung, bool showAllGwg2Buchungen, List<Rechnungswesen.AfaBuchungEStG> excludingbuchungen, AfaBerichtsBuchung bu, AfaZeitraum zr, Rechnungswesen.AfaBuchungEStG vollabgang)
        {
            decimal summeAbzBetrag;
            summeAbzBetrag = default(decimal);
            if (this.CheckHasBuchung(start, ende, AfaWgBuchungsart.Saldo) || this.CheckHasBuchung(start, ende, AfaWgBuchungsart.SaldoOhneBemGrl))
            {
                // Reductions are summed only for assets acquired before start. An
                // ausserplanmAfaTeilabgang before ende resets the sum to its own amount, and every
                // other entry is added regardless of date.
                if (this.Anschaffungsdatum < start)
                {
                    foreach (var ahkMinderung in this.AHKMinderungen)
                    {
                        if (ahkMinderung.AfaBuchungsart == AfaWgBuchungsart.ausserplanmAfaTeilabgang && ahkMinderung.Buchungsdatum < ende)
                        {
                            summeAbzBetrag = ahkMinderung.AHKAbzugsbetrag;
                        }
                        else
                        {
                            summeAbzBetrag += ahkMinderung.AHKAbzugsbetrag;
                        }
                    }

                    foreach (var ahkBuchungSb in this.ZusaetzlicheAhkMinderungen.AhkMinderungenSb)
                    {
                        summeAbzBetrag += ahkBuchungSb.Betrag;
                    }
                }

                // Both branches set the same prior-year values from the acquisition booking; only
                // the other branch clears the deduction amounts first.
                if (IsFimenuebergabeWgTransferImZeitraumSb(start, ende))
                {
                    bu.AfaKumVorjahr = this.AnschaffungsbuchungSb.AfaKum + this.AnschaffungsbuchungSb.AusserPlanAfA;
                    bu.BuchwertEndeVorjahr = this.AnschaffungsbuchungSb.BuchwertAktuell;
                    // For example, AfaKum 300, AusserPlanAfA 50 and AHKAbzugsbetrag 100, with no
                    // special or additional amounts, give 450.
                    bu.AfaKumVorjahr += (this.AnschaffungsbuchungSb.AHKAbzugsbetrag + this.AnschaffungsbuchungSb.SonderafaGebucht + this.ZusaetzlicheAhkMinderungen.SummeZusaetzlicheAhkMinderungenBetragSb);
                }
                else
                {
                    // bei keinem Zeitraumsvorher dann seehen Minderungen hier als vorhanden an da die Zeitraüme überschieden
                    bu.AHKAbzugsbetrag = decimal.Zero;
                    bu.AHKAbzugsbetragZuschuss = decimal.Zero;

                    bu.AfaKumVorjahr = this.AnschaffungsbuchungSb.AfaKum + this.AnschaffungsbuchungSb.AusserPlanAfA;
                    bu.BuchwertEndeVorjahr = this.AnschaffungsbuchungSb.BuchwertAktuell;

                    bu.AfaKumVorjahr += (this.AnschaffungsbuchungSb.AHKAbzugsbetrag + this.AnschaffungsbuchungSb.SonderafaGebucht + this.ZusaetzlicheAhkMinderungen.SummeZusaetzlicheAhkMinderungenBetragSb);
                }

                // vollabgang is the caller's inventory-shortfall booking. When one exists, the
                // summed reductions and bu's booked special depreciation join the year's disposal
                // depreciation.
                if (vollabgang != null)
                {
                    bu.AfaAbgaengeWj += (summeAbzBetrag + bu.SonderafaGebucht);
                }
            }

            // ** tätigkeiten laufenden Zeitraum

            // z.B. Erweiterungen Vorjahr
            else if (Anschaffungszeitraum.Ende < start)
            {
                if (this.Anschaffungsdatum < start)
                {
                    foreach (var ahkMinderung in this.AHKMinderungen)
                    {
                        // Besides the resetting write-down, only reductions dated before start are
                        // summed here.
                        if (ahkMinderung.AfaBuchungsart == AfaWgBuchungsart.ausserplanmAfaTeilabgang && ahkMinderung.Buchungsdatum < ende)
                        {
                            summeAbzBetrag = ahkMinderung.AHKAbzugsbetrag;
                        }
                        else if (ahkMinderung.Buchungsdatum < start)
                        {
                            summeAbzBetrag += ahkMinderung.AHKAbzugsbetrag;
                        }
                    }

                    foreach (var ahkBuchungSb in this.ZusaetzlicheAhkMinderungen.AhkMinderungenSb)
                    {
                        summeAbzBetrag += ahkBuchungSb.Betrag;
                    }
                }

                // zr is the period containing start, so vorZr is the one before it.
                var vorZr = this.stammMand.ZeitraumCollection.GetPreviousZeitraum(zr);
                if (vorZr != null)
                {
                    // An ausserplanmAfaTeilabgang in the range supplies the prior-year values and
                    // also AHK and original AHK directly.
                    var sonderBuchung = this.FindBuchungSb(start, ende, AfaWgBuchungsart.ausserplanmAfaTeilabgang);
                    if (sonderBuchung != null)
                    {
                        // For IsWgXiab, reductions up to the prior period's end come from
                        // IabXwgCollection instead of the local sum.
                        if (IsWgXiab)
                        {
                            bu.AfaKumVorjahr = sonderBuchung.AfaKum + sonderBuchung.SonderafaGebucht + IabXwgCollection.GetSummeMinderungssbetragImZeitraum(DateTime.MinValue, vorZr.Ende);
                        }
                        else
                        {
                            bu.AfaKumVorjahr = sonderBuchung.AfaKum + sonderBuchung.SonderafaGebucht + summeAbzBetrag;
                        }

                        bu.BuchwertEndeVorjahr = sonderBuchung.BuchwertAktuell;

                        bu.AHK = sonderBuchung.AHK;
                        bu.AHKUrspruenglich = sonderBuchung.AHKUrspruenglich;
                    }
                    else
                    {
                        // Same parameters, one period back. It recurses further only while the
                        // acquisition period ended before that period's start, and a null result
                        // leaves the prior-year values unset.
                        var vorBuchung = this.GetVerdichungSb(vorZr.Beginn, vorZr.Ende, prognose, typMonatlicheAuswertung, showAllGwg2Buchungen, excludingbuchungen);
                        if (vorBuchung != null)
                        {
                            if (IsWgXiab)
                            {
                                bu.AfaKumVorjahr = vorBuchung.AfaKum + vorBuchung.SonderafaGebucht + IabXwgCollection.GetSummeMinderungssbetragImZeitraum(DateTime.MinValue, vorZr.Ende);
                            }
                            else
                            {
                                bu.AfaKumVorjahr = vorBuchung.AfaKum + vorBuchung.SonderafaGebucht + summeAbzBetrag;
                            }

                            bu.BuchwertEndeVorjahr = vorBuchung.BuchwertAktuell;
                        }
                    }

                    // wenn Vortragsbuchung
                    if (AfaZeitraum.CompareZeitraeume(this.Anschaffungszeitraum, vorZr) && typMonatlicheAuswertung == AuswertungMonatlichEnum.Bis
                                                                                        && bu.RestbuchwertBeginnWj == decimal.Zero)
                    {
                        // For Bis, when the preceding period is the acquisition period, a zero
                        // opening value is filled from the prior-year book value.
                        bu.RestbuchwertBeginnWj = bu.BuchwertEndeVorjahr;
                    }
                }
                else
                {
                    // Without a preceding period, the prior-year figure is backed out of the
                    // current one: AfaKum 500 with running depreciation 100 and nothing else gives
                    // 400. A partial disposal also adds back the year's disposal depreciation.
                    bu.AfaKumVorjahr = (bu.AfaKum + bu.SonderafaGebucht - bu.SAfaLfd - bu.AfaLaufend - bu.AusserPlanAfA + bu.ZuschreibungenWj);

                    if (this.CheckHasBuchung(start, ende, AfaWgBuchungsart.AbgangTeilweise, BetrachtungBilanz.Steuerbilanz))
                    {
                        bu.AfaKumVorjahr += bu.AfaAbgaengeWj;
                    }
                }

                // vollständige Abschreibungen im Vorjahr
                if (vollabgang != null)
                {
                    bu.AfaAbgaengeWj += (summeAbzBetrag + bu.SonderafaGebucht);
                }
            }
        }

        /// <summary>
        /// Clears the remaining special depreciation in three independent cases and never sets it
        /// otherwise; a null booking is ignored.
        /// </summary>
        private void SetSafaRest(DateTime start, AfaAbschreibungsZeileEStG letzteZeile, AfaBerichtsBuchung bu, AfaZeitraum zr)
        {
            if (bu == null)
            {
                return;
            }

            // && binds before ||. The rest is cleared when the booking predates start with no
            // months left, when no special depreciation type is active, or when start lies after
            // the cut-off date.
            if (bu.MonateRestnutzung == 0 && bu.Buchungsdatum < start || this.AktuelleAfaArtSonder == null || start > bu.SonderafaStichtag)
            {
                bu.SonderafaRest = decimal.Zero;
            }

            // Also cleared when the last row lies in zr and its book value is below its remaining
            // special depreciation, for example 100 against 150.
            if (letzteZeile != null && zr != null && AfaZeitraum.IsDatuminZeitraum(zr, letzteZeile.Buchungsdatum)
                && letzteZeile.RestbuchwertAktuell - letzteZeile.SonderAfaRest < decimal.Zero)
            {
                bu.SonderafaRest = decimal.Zero;
            }

            // A SaldoOhneBemGrl acquisition with negative booked special depreciation keeps no
            // remaining special depreciation.
            if (this.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.SaldoOhneBemGrl && bu.SonderafaGebucht < decimal.Zero)
            {
                bu.SonderafaRest = decimal.Zero;
            }
        }
    }
}
