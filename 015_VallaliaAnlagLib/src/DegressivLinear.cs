/*
 * Computes one depreciation amount per booking for an asset on the declining-balance method that
 * may switch to straight-line. It comes in two mirrored versions: the Hb methods work on
 * AfaBuchung and hgb for the commercial balance, and the Sb methods work on AfaBuchungEStG and est
 * for the tax balance. A simpler yearly variant covers income tax. Each full run follows the same
 * steps. It settles a base value from the asset's bookings inside von..bis, counts the months to
 * depreciate, and has the Set…Deg and Set…Lin helpers fill period amounts and yearly plans through
 * ref parameters. It then picks one method, sets artAfa, caps the amount by the unbooked plan,
 * rounds it through Glaetten and applies the residual memo value. The shorter overloads only
 * supply defaults, and the full methods also write RestbuchwertBeginnWj into the new booking.
 */
using Vallalia.Rechnungswesen;
using System;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
	/// Berechnung der Abschreibung
	/// im Modus: "Beginn am Kalendermonat, Abschreibung auf angefangene Monate"
	/// Dabei wird auf die Restnutzungsdauer zurückgegriffen
	/// Der progressiv-degressive Wechsel wird einberechnet
	///
	/// Siehe auch:
	/// Steuerrichtlinie, Fazit f) S.15 (Kapitel 6.2)
	/// BMF 26.11.1982
	/// </summary>

    internal class DegressivLinear
    {
        // Berechnung der Abschreibung für Handelsbilanz
        internal static decimal GetAbschreibung(AfaBuchung basisBuchung, AfaBuchung neueBuchung, AfaWirtschaftsgut wg,
            AfaBerechnungHGB hgb, DateTime von, DateTime bis, AfaZeitraum anschaffungZr,
            ref ArtenAfa artAfa, ref int abgeschriebeneMonate)
        {
            // This overload is for callers that need neither the yearly plan nor the bases. The
            // plan goes into a local that is dropped, and monthly mode is off.
            decimal planJahresAbschreibung = 0;

            return GetAbschreibung(basisBuchung, neueBuchung, wg, hgb, von, bis, anschaffungZr,
                ref artAfa, ref abgeschriebeneMonate, ref planJahresAbschreibung, false);
        }

        // Berechnung der Abschreibung für Handelsbilanz
        internal static decimal GetAbschreibung(AfaBuchung basisBuchung, AfaBuchung neueBuchung, AfaWirtschaftsgut wg,
            AfaBerechnungHGB hgb, DateTime von, DateTime bis, AfaZeitraum anschaffungZr,
            ref ArtenAfa artAfa, ref int abgeschriebeneMonate, ref decimal basis, ref decimal basisLin)
        {
            // Works like the overload above but hands the final basis and basisLin back to the
            // caller. The yearly plan is still dropped, and monthly mode is off.
            decimal planJahresAbschreibung = 0;

            return GetAbschreibung(basisBuchung, neueBuchung, wg, hgb, von, bis, anschaffungZr,
                ref artAfa, ref abgeschriebeneMonate, ref planJahresAbschreibung, false, ref basis, ref basisLin);
        }

        // Berechnung der Abschreibung für Handelsbilanz
        internal static decimal GetAbschreibung(AfaBuchung basisBuchung, AfaBuchung neueBuchung, AfaWirtschaftsgut wg,
            AfaBerechnungHGB hgb, DateTime von, DateTime bis, AfaZeitraum anschaffungZr,
            ref ArtenAfa artAfa, ref int abgeschriebeneMonate, ref decimal planJahresAbschreibung, bool monatlich)
        {
            // Lets the caller choose monthly mode and receive the yearly plan. The two bases start
            // at zero here, but the full method resets them anyway before it uses them.
            decimal basis = 0;
            decimal basisLin = 0;

            return GetAbschreibung(basisBuchung, neueBuchung, wg, hgb, von, bis, anschaffungZr,
                ref artAfa, ref abgeschriebeneMonate, ref planJahresAbschreibung, monatlich, ref basis, ref basisLin);
        }

        /// <summary>
        /// Berechnung der Abschreibung
        /// im Modus taggenau im Anschaffungsjahr, wird hier aber auch in den Folgejahren verwendet
        /// Dabei wird als Basis für den Lin.-Anteil der Restbuchwert herangezogen
        /// </summary>
        internal static decimal GetAbschreibung(AfaBuchung basisBuchung, AfaBuchung neueBuchung, AfaWirtschaftsgut wg,
            AfaBerechnungHGB hgb, DateTime von, DateTime bis, AfaZeitraum anschaffungZr, ref ArtenAfa artAfa,
            ref int abgeschriebeneMonate, ref decimal planJahresAbschreibung, bool monatlich, ref decimal basis,
            ref decimal basisLin)
        {
            // The bases are cleared before any early return, so a caller always reads 0 in basis
            // and basisLin when the method bails out below. On those early returns artAfa and
            // abgeschriebeneMonate keep whatever the caller passed in, because they are only
            // assigned much further down.
            basis = 0;
            basisLin = 0;
            decimal abschrWertDeg = 0;
            decimal abschrWertLin = 0;
            decimal planJahresAbschreibungDeg = 0;
            int abzuschreibendeMonate = 0;

            // The remaining useful life in months starts from the reference booking. Further down,
            // the counted months are clamped to it, and the difference between the two marks the
            // last stretch of the asset's life.
            int rmNutzungMonate = basisBuchung.MonateRestnutzung;

            // When the change lookup returns a tuple, its Item2 replaces the remaining months
            // taken from basisBuchung. A null result keeps the booking's own value.
            var tmpChanges = AfaWirtschaftsgutChanges.SetValidWirtschaftsgutChangesHb(wg, bis, basisBuchung, neueBuchung);

            if (tmpChanges != null)
            {
                rmNutzungMonate = tmpChanges.Item2;

                var tmpChange = tmpChanges.Item1;
            }

            // With no remaining life there is nothing to spread. Returning here also keeps the
            // later divisions by the remaining months, in the linear helper, away from zero.
            if (rmNutzungMonate == 0)
            {
                return 0;
            }

			// When wg uses its own depreciation start and the new booking is dated before that
			// start, the booking carries no depreciation.
			if (wg.UseBeginnAbschreibungHb && neueBuchung.Buchungsdatum < wg.BeginnAbschreibung)
			{
				return 0;
			}

			// The asset's own settings win. The hgb parameters only fill in when the asset leaves
			// the residual memo value or the first-year rule as Unbekannt, or leaves its
			// depreciation months at 0.
			AfaErinnerungswert erinnerungswert = wg.ErinnerungswertHGB == AfaErinnerungswert.Unbekannt ? hgb.LetztesJahr : wg.ErinnerungswertHGB;
            AfaErstesJahr erstesJahr = wg.ErstesJahrHGB == AfaErstesJahr.Unbekannt ? hgb.ErstesJahr : wg.ErstesJahrHGB;
            int afaMonate = wg.AfaMonateHGB == 0 ? hgb.Abschreibungsdauer : wg.AfaMonateHGB;

            // afaMonate is the divisor of the declining-rate formula further down, computed as 100
            // / (afaMonate / 12). A zero value from both the asset and hgb would make that
            // division fail, so the method returns 0 instead.
            if (afaMonate == 0)
            {
                return 0;
            }

            if (wg.StammMandant != null && wg.StammMandant.ZeitraumCollection.GetZeitraumByDate(bis) == null)
            {
                AfaZeitraum tmpZeitraum = wg.StammMandant.TempZeitraumCollection.GetZeitraumByDate(bis);
            }

            // Grundlage zur Berechnung für den Deg.-Anteil für den aktuell beobachteten Zeitraum (geprüften)
            if (wg.AfaArtHGB.GebaeudeAfa)
            {
                // A building always takes the reference booking's acquisition cost as basis and
                // leaves basisLin at 0. Buildings also skip both Set helpers later, so the amount
                // stays 0 until the residual-value adjustments at the very end.
                basis = basisBuchung.AHK;
            }
            else if (basisBuchung.BuchwertAktuell > 0)
            {
                // When the book value is positive, the starting value depends on the period.
                // Inside the acquisition period it is the acquisition booking's book value, which
                // is also stored as the new booking's year-start residual. In later periods it is
                // the year-start residual itself. The booking loop below then adjusts this start
                // value.
                if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum))
                {
                    // Eigener Zugang --> einmalig?
                    basis = wg.AnschaffungsbuchungHb.BuchwertAktuell;
                    // This writes into the caller's booking object, so computing the amount
                    // changes neueBuchung.RestbuchwertBeginnWj as a side effect.
                    neueBuchung.RestbuchwertBeginnWj = basis;
                    basisLin = basis;
                }
                else
                {
                    // Basis ist bereits der Stand wenn der Mandant in ein neues Wirtschaftsjahr geht
                    // ist es ein Erstmaliger Übernahmezeitraum für die FiMe,
                    // kann auf den Wert der Buchung des Buchungsdatums zurückgegriffen werden.
                    if (wg.IsFimenuebergabeWgTransferImZeitraumHb(von, bis))
                    {
                        // In a transfer period the year-start residual is copied from the
                        // reference booking into neueBuchung, again writing into the caller's
                        // object, before it becomes the basis.
                        neueBuchung.RestbuchwertBeginnWj = basisBuchung.RestbuchwertBeginnWj;
                    }

                    basis = neueBuchung.RestbuchwertBeginnWj;
                    basisLin = basis;
                }

                // Folds every commercial booking dated within von..bis, both ends inclusive, into
                // the two bases: basis feeds the declining part and basisLin the linear part. Each
                // capital change also sets basisLin back to basis, so the collection's order
                // matters. An Abschreibung subtracted from basisLin is lost if a Zugang follows
                // it. Example: start 10000, an Abschreibung of 500, then a Zugang of 2000 gives
                // 12000 for both bases, not 11500 for basisLin.
                foreach (AfaBuchung tmp in wg.BuchungHbCollection)
                {
                    if (von <= tmp.Buchungsdatum && bis >= tmp.Buchungsdatum)
                    {
                        if (wg.IsUnterjaehrigerAltbestandHb && tmp.AfaBuchungsart == AfaWgBuchungsart.UnterjaehrigerAltbestand)
                        {
                            // For an intra-year legacy asset, the running depreciation of that
                            // booking is added to basis only and leaves basisLin untouched.
                            basis += tmp.AfaLaufend;
                        }

                        if (tmp.AfaBuchungsart == AfaWgBuchungsart.Zugang || tmp.AfaBuchungsart == AfaWgBuchungsart.ZugangFiMeErsteErfassung)
                        {
                            basis += tmp.Zugang;
                            basisLin = basis;
                        }

                        if (tmp.AfaBuchungsart == AfaWgBuchungsart.HGBZuschreibung)
                        {
                            basis += tmp.ZuschreibungenWj;
                            basisLin = basis;
                        }

                        if (tmp.AfaBuchungsart == AfaWgBuchungsart.HGBAbschreibungMhk4 || tmp.AfaBuchungsart == AfaWgBuchungsart.HGBAbschreibungMhk5)
                        {
                            // For these two booking kinds, AHKAbzugsbetrag lowers both bases.
                            basis -= tmp.AHKAbzugsbetrag;
                            basisLin = basis;
                        }

                        // Only depreciation booked strictly before the new booking's calendar day
                        // reduces basisLin. basis keeps its start-of-period value, so the
                        // declining rate is applied to that value and not to the running book
                        // value.
                        if (tmp.Buchungsdatum.Date < neueBuchung.Buchungsdatum.Date)
                        {
                            if (tmp.AfaBuchungsart == AfaWgBuchungsart.Abschreibung || tmp.AfaBuchungsart == AfaWgBuchungsart.RestwertAfa ||
                                tmp.AfaBuchungsart == AfaWgBuchungsart.Teilwertabschreibung)
                            {
                                basisLin -= tmp.AfaLaufend;
                            }
                        }

                        if (tmp.AfaBuchungsart == AfaWgBuchungsart.TeilwertAfa)
                        {
                            // A partial-value write-down replaces both bases with its resulting
                            // book value. This overrides everything the loop accumulated before
                            // it.
                            basis = tmp.BuchwertAktuell;
                            basisLin = basis;
                        }

                        if (tmp.AfaBuchungsart == AfaWgBuchungsart.Umbuchung)
                        {
                            // A transfer adds its Umbuchung amount to both bases.
                            basis += tmp.Umbuchung;
                            basisLin = basis;
                        }
                    }
                }
            }
            else if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Anschaffung || neueBuchung.AfaBuchungsart == AfaWgBuchungsart.ZuschreibungAnschaffung ||
                     basisBuchung.AfaBuchungsart == AfaWgBuchungsart.AltbestandVollAfa || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.AltbestandDegressivToLinearMonatlich)
            {
                // Without a positive book value, the basis falls back to acquisition cost or to
                // the year-end residual, and basisLin stays 0 on all of these paths. The linear
                // amount therefore cannot be positive here. Outside monthly mode it comes from
                // basisLin, which is 0. In monthly mode it comes from the reference book value,
                // which is at most 0. So the declining part decides.
                basis = neueBuchung.AHK;
            }
            else if (wg.AfaArtHGB.GebaeudeAfa)
            {
                basis = neueBuchung.AHK;
            }
            else if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum))
            {
                basis = neueBuchung.AHK;
            }
            else
            {
                basis = neueBuchung.RestbuchwertEndeW;
            }

            #region Berechnung der abzusch. Monate
            // The month count depends on where the booking falls. Inside the acquisition period,
            // the start point depends on both booking kinds and can be the reference booking, the
            // depreciation start or the last depreciation-relevant booking. Outside it, the
            // reference booking's kind picks the start. A plain "+ 1" also counts the booking's
            // own month. "+ (TeilwertAktMonat ? 1 : 0)" counts that month only when the write-down
            // covers its current month.
            if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum))
            {
                // The first-year special path applies in four cases: depreciation starts in
                // another month than the acquisition period under the pro-rata first-year rule;
                // assets are transferred in this period; the acquisition period is day-exact; or
                // the asset is an intra-year legacy asset.
                if ((wg.BeginnAbschreibung.Month != anschaffungZr.Beginn.Month && hgb.ErstesJahr == AfaErstesJahr.Zeitanteilig) ||
                    wg.IsFimenuebergabeWgTransferImZeitraumHb(von, bis) || anschaffungZr.AfaTaggenau || wg.IsUnterjaehrigerAltbestandHb)
                {
                    if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung ||
                        basisBuchung.AfaBuchungsart == AfaWgBuchungsart.RestwertAfa ||
                        basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Teilwertabschreibung)
                    {
                        // No month is added here, so the reference booking's month is not counted
                        // again. A reference booking in March and a new booking in June give 6 - 3
                        // = 3.
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum);
                    }
                    else if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.TeilwertAfa)
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
                    }
                    else if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.AltbestandVollAfa)
                    {
                        // After a legacy full-depreciation booking, its month is included: January
                        // to April gives 3 + 1 = 4.
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum) + 1;
                    }
                    else
                    {
                        // Counting otherwise starts at the latest acquisition-type or
                        // depreciation-type booking before the new one. If none is found, the
                        // acquisition booking is used when it has a positive Id. If there is still
                        // nothing, abzuschreibendeMonate stays 0.
                        AfaBuchung letzteBuchung = GetLetzteAbschreibungsbuchung(neueBuchung, wg.BuchungHbCollection);

                        if (letzteBuchung == null && wg.AnschaffungsbuchungHb != null && wg.AnschaffungsbuchungHb.Id > 0)
                        {
                            letzteBuchung = wg.AnschaffungsbuchungHb;
                        }

                        if (letzteBuchung != null)
                        {
                            // Partial-value, special and later write-downs count from the
                            // reference booking when the base is a legacy one, and from the
                            // depreciation start otherwise. The current month is added only when
                            // TeilwertAktMonat is set.
                            if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.TeilwertAfa ||
                                neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Sonderabschreibung ||
                                neueBuchung.AfaBuchungsart == AfaWgBuchungsart.TeilwertabschreibungNachträglich)
                            {
                                if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.UnterjaehrigerAltbestand ||
                                    basisBuchung.AfaBuchungsart == AfaWgBuchungsart.AltbestandVollAfa)
                                {
                                    abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
                                }
                                else
                                {
                                    abzuschreibendeMonate = GetAbzuschreibendeMonate(wg.BeginnAbschreibung, neueBuchung.Buchungsdatum) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
                                }
                            }
                            else if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung ||
                                neueBuchung.AfaBuchungsart == AfaWgBuchungsart.RestwertAfa ||
                                neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Teilwertabschreibung)
                            {
                                // Ordinary depreciation counts inclusively. It starts at the
                                // asset's depreciation start when one is used, and at the last
                                // relevant booking otherwise.
                                if (wg.UseBeginnAbschreibungHb)
                                {
                                    abzuschreibendeMonate = GetAbzuschreibendeMonate(wg.BeginnAbschreibung, neueBuchung.Buchungsdatum) + 1;
                                }
                                else
                                {
                                    abzuschreibendeMonate = GetAbzuschreibendeMonate(letzteBuchung.Buchungsdatum, neueBuchung.Buchungsdatum) + 1;
                                }
                            }
                            else
                            {
                                // Any other kind of new booking counts from the last relevant
                                // booking through the end of the acquisition period, inclusive, so
                                // it receives the rest of the first year at once.
                                abzuschreibendeMonate = GetAbzuschreibendeMonate(letzteBuchung.Buchungsdatum, anschaffungZr.Ende) + 1;
                            }
                        }
                    }
                }
                else // Abschreibungsbeginn entspricht dem Beginn des Anschaffungszeitraums bzw. Abschreibungsbeginn im Februar (dann auch abschreibung von februar auf das jahr verteilen)
                {
                    // On this path depreciation-type reference bookings count from their own
                    // month, exclusively. Other bases count from von, adding the booking month
                    // except for write-downs without TeilwertAktMonat. Example: von in January and
                    // a new ordinary booking in March give 2 + 1 = 3.
                    if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung ||
                        basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Teilwertabschreibung ||
                        basisBuchung.AfaBuchungsart == AfaWgBuchungsart.RestwertAfa)
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum);
                    }
                    else if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.TeilwertAfa ||
                            basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Sonderabschreibung ||
                            basisBuchung.AfaBuchungsart == AfaWgBuchungsart.TeilwertabschreibungNachträglich)
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
                    }
                    else if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.TeilwertAfa ||
                             neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Sonderabschreibung ||
                             neueBuchung.AfaBuchungsart == AfaWgBuchungsart.TeilwertabschreibungNachträglich)
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(von, neueBuchung.Buchungsdatum) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
                    }
                    else
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(von, neueBuchung.Buchungsdatum) + 1;
                    }
                }
            }
            else if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung ||
                     basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Teilwertabschreibung ||
                     basisBuchung.AfaBuchungsart == AfaWgBuchungsart.RestwertAfa)
            {
                // This covers a depreciation-type reference booking from before von, outside the
                // acquisition period. Write-downs count from von. An asset whose depreciation
                // start lies after the reference booking counts inclusively from that start.
                // Anything else counts from the reference booking without its own month.
                if (basisBuchung.Buchungsdatum < von)
                {
                    if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.TeilwertAfa ||
                        neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Sonderabschreibung ||
                        neueBuchung.AfaBuchungsart == AfaWgBuchungsart.TeilwertabschreibungNachträglich)
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(von, neueBuchung.Buchungsdatum) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
                    }
                    else if (wg.UseBeginnAbschreibungSb && basisBuchung.Buchungsdatum < wg.BeginnAbschreibung)
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(wg.BeginnAbschreibung, neueBuchung.Buchungsdatum) + 1;
                    }
                    else
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum);
                    }
                }
                else
                {
                    // A reference booking dated on or after von counts exclusively from its own
                    // month.
                    abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum);
                }
            }
            else if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.TeilwertAfa)
            {
                // Here the flag is read from the reference write-down, and its month is added only
                // when that write-down did not cover it. A write-down in May without the flag and
                // a new booking in August give 3 + 1 = 4.
                abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum) + (basisBuchung.TeilwertAktMonat ? 0 : 1);
            }
            else if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.AltbestandVollAfa)
            {
				// A legacy full-depreciation reference outside the acquisition period counts
				// inclusively, from the asset's depreciation start when one is used and from the
				// reference booking otherwise.
				if (wg.UseBeginnAbschreibungHb)
				{
					abzuschreibendeMonate = GetAbzuschreibendeMonate(wg.BeginnAbschreibung, neueBuchung.Buchungsdatum) + 1;
				}
				else
				{
					abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum) + 1;
				}
			}
            else
            {
                // For all remaining reference kinds, a last relevant booking must exist. Without
                // one, the method returns 0 and leaves artAfa and abgeschriebeneMonate as the
                // caller passed them.
                AfaBuchung letzteBuchung = GetLetzteAbschreibungsbuchung(neueBuchung, wg.BuchungHbCollection);

                if (letzteBuchung == null)
                {
                    return 0;
                }

                if (letzteBuchung.AfaBuchungsart == AfaWgBuchungsart.TeilwertAfa)
                {
                    // After a partial-value write-down, the count drops by one unless that
                    // write-down covered its own month. July to October without the flag gives 3 -
                    // 1 = 2.
                    abzuschreibendeMonate = GetAbzuschreibendeMonate(letzteBuchung.Buchungsdatum, neueBuchung.Buchungsdatum) - (letzteBuchung.TeilwertAktMonat ? 0 : 1);
                }
                else if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.ZugangFiMeErsteErfassung || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.HGBZuschreibung)
                {
                    // An addition or write-up that follows an acquisition-type or legacy booking
                    // counts inclusively from the depreciation start when one is used, and
                    // exclusively from that booking otherwise.
                    if (letzteBuchung.AfaBuchungsart == AfaWgBuchungsart.Anschaffung || letzteBuchung.AfaBuchungsart == AfaWgBuchungsart.ZuschreibungAnschaffung ||
                        letzteBuchung.AfaBuchungsart == AfaWgBuchungsart.AltbestandVollAfa || letzteBuchung.AfaBuchungsart == AfaWgBuchungsart.UnterjaehrigerAltbestand ||
                        letzteBuchung.AfaBuchungsart == AfaWgBuchungsart.AltbestandDegressivToLinearMonatlich)
                    {
						if (wg.UseBeginnAbschreibungHb)
						{
							abzuschreibendeMonate = GetAbzuschreibendeMonate(wg.BeginnAbschreibung, neueBuchung.Buchungsdatum) + 1;
						}
						else
						{
							abzuschreibendeMonate = GetAbzuschreibendeMonate(letzteBuchung.Buchungsdatum, neueBuchung.Buchungsdatum);
						}
                    }
                    else
                    {
						abzuschreibendeMonate = GetAbzuschreibendeMonate(letzteBuchung.Buchungsdatum, neueBuchung.Buchungsdatum);
					}

                    // An addition or write-up in the same month as the last relevant booking still
                    // gets one month, so it is never spread over zero months.
                    if (abzuschreibendeMonate == 0)
                    {
                        abzuschreibendeMonate++;
                    }
                }
                else if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Anschaffung || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.ZuschreibungAnschaffung ||
                    basisBuchung.AfaBuchungsart == AfaWgBuchungsart.AltbestandVollAfa || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.AltbestandDegressivToLinearMonatlich)
                {
					if (wg.UseBeginnAbschreibungHb)
					{
						abzuschreibendeMonate = GetAbzuschreibendeMonate(wg.BeginnAbschreibung, neueBuchung.Buchungsdatum) + 1;
					}
					else
					{
						abzuschreibendeMonate = GetAbzuschreibendeMonate(letzteBuchung.Buchungsdatum, neueBuchung.Buchungsdatum);
					}
				}
                else
                {
                    abzuschreibendeMonate = GetAbzuschreibendeMonate(letzteBuchung.Buchungsdatum, neueBuchung.Buchungsdatum);
                }
            }
            #endregion
            #region negatives Abzuschreibendes Jahr auf angeschafft gesetzt
            // A booking dated before its start point yields a negative count. It is tagged
            // NachgeholteAfa and returns 0 without setting abgeschriebeneMonate.
            if (abzuschreibendeMonate < 0)
            {
                artAfa = ArtenAfa.NachgeholteAfa;

                return 0;
            }
            #endregion

            decimal abschrWertLinFull = 0;
            decimal abschrWertDegFull = 0;
            // Counts the months of von..bis inclusively. January to December gives 11 + 1 = 12,
            // and a short year from July to December gives 5 + 1 = 6. Both helpers scale the
            // yearly plans with this value.
            int monateWj = GetAbzuschreibendeMonate(von, bis) + 1;

            // From here on, the count never exceeds the remaining life. A difference of exactly 0
            // between the two is the last-stretch case that the helpers and the residual-value
            // step test for.
            if (abzuschreibendeMonate > rmNutzungMonate)
            {
                abzuschreibendeMonate = rmNutzungMonate;
            }

            // The caller receives the clamped count, which can be smaller than the calendar
            // distance between the bookings.
            abgeschriebeneMonate = abzuschreibendeMonate;

            if (!wg.AfaArtHGB.GebaeudeAfa)
            {
                // Computes the declining percentage per year as 100 divided by the useful life in
                // years, times hgb.Satz. Example: afaMonate 120 means 10 years, so 100 / 10 = 10,
                // and a Satz of 2.5 gives 25. SetDegAbschreibungHb caps this rate at
                // hgb.DegAfaMaxProzent.
                planJahresAbschreibungDeg = 100 / ((decimal)afaMonate / (decimal)12) * hgb.Satz;

                // Both helpers get the same month counts. The declining one fills abschrWertDeg
                // and the plan abschrWertDegFull, and the linear one fills abschrWertLin and
                // abschrWertLinFull. Buildings skip both calls, so all four stay 0.
                SetDegAbschreibungHb(basisBuchung, neueBuchung, wg, hgb, von, anschaffungZr, basis, planJahresAbschreibungDeg, ref abschrWertDeg,
                    abzuschreibendeMonate, rmNutzungMonate, ref abschrWertDegFull, monateWj);

                SetLinAbschreibungHb(basisBuchung, neueBuchung, wg, hgb, von, bis, anschaffungZr, basisLin, basis,
                    ref abschrWertLin, abzuschreibendeMonate, rmNutzungMonate, ref abschrWertLinFull, monateWj, monatlich);
            }

            // afaKum is what wg.AbschreibungsBetragHb reports from von up to the day before the
            // booking. Further down, it is subtracted from the chosen yearly plan to cap the
            // amount at the part of that plan not booked yet.
            decimal afaKum = wg.AbschreibungsBetragHb(von, neueBuchung.Buchungsdatum.AddDays(-1));
            decimal summe = 0;
            decimal diff = 0;

            // For an intra-year legacy asset in its acquisition period, the acquisition booking's
            // running depreciation also counts as already booked.
            if (wg.IsUnterjaehrigerAltbestandHb && AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum))
            {
                afaKum += wg.AnschaffungsbuchungHb.AfaLaufend;
            }

            bool diffLin = false;

            // diffLin is set only in monthly mode. It applies when the reference is a depreciation
            // or residual booking tagged NachgeholteAfa, which is the tag the declining branch
            // below sets, and the new booking lies after the last day of von's month. Such a
            // booking is kept off the linear branch.
            if (monatlich)
            {
                if ((basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.RestwertAfa) &&
                    neueBuchung.Buchungsdatum.Date > new DateTime(von.Date.Year, von.Date.Month, DateTime.DaysInMonth(von.Date.Year, von.Date.Month)) &&
                    basisBuchung.Abschreibungsart == ArtenAfa.NachgeholteAfa)
                {
                    diffLin = true;
                }
            }

            bool diffLinTeilwert = false;

            // diffLinTeilwert is set when the reference depreciation lies strictly between von and
            // bis and was tagged NormaleAfa. In that case the linear branch is taken even when the
            // declining amount is larger.
            if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.RestwertAfa)
            {
                if (basisBuchung.Buchungsdatum > von && basisBuchung.Buchungsdatum < bis && basisBuchung.Abschreibungsart == ArtenAfa.NormaleAfa)
                {
                    diffLinTeilwert = true;
                }
            }

            // Straight-line wins when it is positive and either at least as large as the declining
            // amount or forced by diffLinTeilwert, unless diffLin blocks it. Example: linear 1300
            // against declining 1250 picks linear, while 600 against 1250 picks declining. When
            // neither amount is positive, artAfa keeps its incoming value and summe stays 0.
            if (abschrWertLin > decimal.Zero &&
                (abschrWertLin >= abschrWertDeg || diffLinTeilwert) &&
                !diffLin)
            {
                // A positive linear amount below one unit is raised to exactly 1.
                if (abschrWertLin < 1 && abschrWertLin > decimal.Zero)
                {
                    abschrWertLin = decimal.One;
                }

                summe = abschrWertLin;
                artAfa = ArtenAfa.NormaleAfa;

                // Caps the amount by the unbooked rest of the linear yearly plan: a plan of 1200
                // with 1000 already booked leaves a diff of 200, so a computed 300 becomes 200.
                // The plan itself goes back to the caller through planJahresAbschreibung.
                diff = abschrWertLinFull - afaKum;

                if (diff < summe)
                {
                    summe = diff;
                }

                planJahresAbschreibung = abschrWertLinFull;
            }
            else if (abschrWertDeg > 0)
            {
                // On the declining branch the result is tagged NachgeholteAfa. While life remains,
                // the yearly plan is first rounded through Glaetten and the amount is capped by
                // the plan's unbooked rest. The rounded plan is also handed back to the caller.
                summe = abschrWertDeg;
                artAfa = ArtenAfa.NachgeholteAfa;

                if (rmNutzungMonate - abzuschreibendeMonate > 0)
                {
                    abschrWertDegFull = Glaetten(basis, abschrWertDegFull, basisBuchung.AfaKum, neueBuchung.BuchwertAktuell);

                    diff = abschrWertDegFull - afaKum;

                    if (diff < summe)
                    {
                        summe = diff;
                    }
                }
                else
                {
                    summe = abschrWertDegFull;
                }

                planJahresAbschreibung = abschrWertDegFull;
            }

            // Every result goes through Glaetten, which rounds up to whole units and then adds the
            // fractional part of the new booking's book value. A zero amount, including the case
            // where neither branch applied, stays 0.
            summe = Glaetten(basis, summe, basisBuchung.AfaKum, neueBuchung.BuchwertAktuell);

            // In a full acquisition year, a booking in the month flagged IsEndeMonat is raised to
            // the unbooked plan rest when that rest is larger. On the linear branch, the fraction
            // of the rounded amount is added back on top. Example: summe 1251.60 and diff 1300
            // give 1300 + 0.60 = 1300.60.
            if (!anschaffungZr.IsRumpfWirtschaftsgjahr && AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum))
            {
                decimal nachkommastellen = summe - (Int32)summe;

                AfaMonat afaMonat = anschaffungZr.AfaMonate.Find(neueBuchung.Buchungsdatum);

                if (afaMonat != null && afaMonat.IsEndeMonat && diff > summe)
                {
                    summe = diff;

                    if (artAfa == ArtenAfa.NormaleAfa)
                        summe += nachkommastellen;
                }
            }

            // In the last stretch of the useful life, the residual memo value is kept on the books
            // by booking less.
            if (rmNutzungMonate - abzuschreibendeMonate == 0)
            {
                if (erinnerungswert == AfaErinnerungswert.man1Eur)
                {
                    // man1Eur keeps one unit on the books by booking one less.
                    summe = summe - decimal.One;
                }

                if (erinnerungswert == AfaErinnerungswert.Manuell)
                {
                    // Manuell keeps the asset's manual residual value. When that leaves exactly 0,
                    // the method returns -1 instead of 0.
                    summe -= wg.ManuellerRestbuchwertHB;

                    if (summe == 0)
                    {
                        summe = -1;
                    }
                }
            }
            else if (erinnerungswert == AfaErinnerungswert.Manuell)
            {
                // Before the last stretch, an amount that would take the reference book value to
                // or below the manual residual is cut to the gap. Book value 500, residual 100 and
                // amount 450 give 500 - 100 - 450 = -50, so 400 is returned. An exact gap of 0
                // again becomes -1.
                if (basisBuchung.BuchwertAktuell - wg.ManuellerRestbuchwertHB - summe <= 0)
                {
                    summe = basisBuchung.BuchwertAktuell - wg.ManuellerRestbuchwertHB;

                    if (summe == 0)
                    {
                        summe = -1;
                    }
                }
            }

            return summe;
        }

        /// <summary>
        /// Berechnung des Abschreibungsbetrags für den lin. Anteil der Abschreibung
        /// Handelsbilanz
        /// </summary>
        private static void SetLinAbschreibungHb(
            AfaBuchung basisBuchung, AfaBuchung neueBuchung, AfaWirtschaftsgut wg, AfaBerechnungHGB hgb, DateTime von, DateTime bis, AfaZeitraum anschaffungZr,
            decimal basisLin, decimal basisBeginnWj, ref decimal abschrWertLin, int abzuschreibendeMonate, int monateRestnutzung, ref decimal planJahresabschreibungLin, int monateWJ, bool monatlich)
        {
            decimal bereinigteBasis;
            decimal basisZurAbschreibungLin;

            int monateNutzungWirtschsfj = 0;

            // bereinigteBasis is the declining basis handed in as basisBeginnWj. It only feeds the
            // yearly plan, while the period amount below uses basisZurAbschreibungLin.
            bereinigteBasis = basisBeginnWj;

            // Monthly mode divides the reference booking's current book value. Otherwise the
            // adjusted linear basis from the booking loop of the caller is used.
            if (monatlich)
            {
                basisZurAbschreibungLin = basisBuchung.BuchwertAktuell;
            }
            else
            {
                basisZurAbschreibungLin = basisLin;
            }

            // The useful-life months of the current fiscal year divide the plan further down. They
            // come from the acquisition booking when it is the reference, or when the booking
            // falls in the acquisition period. For a reference with Id 0, they are the remaining
            // months, plus the months since von in monthly mode. Otherwise the depreciation
            // booking found for the day before von is used.
            if (basisBuchung.Id == wg.AnschaffungsbuchungHb.Id)
            {
                if (wg.AnschaffungsbuchungHb.MonateRestnutzung == 0)
                {
                    monateNutzungWirtschsfj = monateRestnutzung;
                }
                else
                {
                    monateNutzungWirtschsfj = wg.AnschaffungsbuchungHb.MonateRestnutzung;
                }
            }
            else if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum))
            {
                monateNutzungWirtschsfj = wg.AnschaffungsbuchungHb.MonateRestnutzung;
            }
            else if (basisBuchung.Id == 0)
            {
                if (!monatlich)
                {
                    monateNutzungWirtschsfj = monateRestnutzung;
                }
                else
                {
                    monateNutzungWirtschsfj = GetAbzuschreibendeMonate(von, neueBuchung.Buchungsdatum) + monateRestnutzung;
                }
            }
            else
            {
                //Nutzungsdauer gilt immer für das aktuelle Wirtschaftsjahr
                AfaBuchung ab = wg.AbschreibungHb(von.AddDays(-1));

                // When no booking is found before von, the months already elapsed since von are
                // added back to the remaining months to recover the year's figure.
                if (ab != null)
                {
                    monateNutzungWirtschsfj = ab.MonateRestnutzung;
                }
                else
                {
                    monateNutzungWirtschsfj = (GetAbzuschreibendeMonate(von, neueBuchung.Buchungsdatum) + monateRestnutzung);
                }
            }

            // lin. Abzuschreibender Betrag im Zeitraum (z.B. Monat)
            abschrWertLin = Math.Round(basisZurAbschreibungLin * ((decimal)abzuschreibendeMonate / (decimal)monateRestnutzung), 6);

            // The period amount above is basisZurAbschreibungLin times the counted months over the
            // remaining months, rounded to 6 places: 9000 with 6 of 90 months gives 600. The
            // caller returns early on zero remaining life, so that divisor is never 0 there. The
            // code below sets the yearly plan: while life remains it depends on a recorded change
            // of remaining life and on write-downs in the period, and in the last stretch the plan
            // is the whole basis.
            if (monateRestnutzung - abzuschreibendeMonate > 0)
            {
                wg.LetzteBuchungHb(von);

                AfaWirtschaftsgutChanges tmpChange = wg.LastChange;

                if (tmpChange != null)
                {
                    // When a change of the remaining useful life takes effect by the booking date,
                    // the plan is twelve months of the new book value over its remaining months.
                    // If the new booking has none, the reference booking's months are used. 9000
                    // over 90 months gives 1200.
                    if (tmpChange.ChangedTyp.HasFlag(AfaWgChangedTyp.RndHb) && tmpChange.GeaendertAb <= neueBuchung.Buchungsdatum)
                    {
                        if (neueBuchung.MonateRestnutzung > 0)
                        {
                            planJahresabschreibungLin = (neueBuchung.BuchwertAktuell / neueBuchung.MonateRestnutzung) * 12;
                        }
                        else
                        {
                            planJahresabschreibungLin = (neueBuchung.BuchwertAktuell / basisBuchung.MonateRestnutzung) * 12;
                        }
                    }
                    else
                    {
                        // With a partial-value write-down between von and the booking, the plan is
                        // the post-write-down rate for the counted months plus what was booked
                        // from von up to the reference booking.
                        if (wg.CheckHasBuchung(von, neueBuchung.Buchungsdatum, AfaWgBuchungsart.TeilwertAfa))
                        {
                            planJahresabschreibungLin = (basisBuchung.BuchwertAktuell / basisBuchung.MonateRestnutzung) * abzuschreibendeMonate;
                            planJahresabschreibungLin += wg.AbschreibungsBetragHb(von, basisBuchung.Buchungsdatum);
                        }
                        else
                        {
                            if (monateNutzungWirtschsfj > 0)
                            {
                                // Otherwise the plan is the year-start basis spread over the
                                // year's useful-life months, times the months of the year, rounded
                                // up. 9000 / 90 * 12 = 1200, and 10000 / 90 * 12 = 1333.33…
                                // becomes 1334. With no useful-life months the plan keeps its
                                // incoming value.
                                planJahresabschreibungLin = Math.Ceiling((bereinigteBasis / monateNutzungWirtschsfj) * monateWJ);
                            }
                        }
                    }
                }
                else
                {
                    // Without any recorded change, the same two cases apply: the write-down
                    // formula, or the rounded-up share of the year-start basis.
                    if (wg.CheckHasBuchung(von, neueBuchung.Buchungsdatum, AfaWgBuchungsart.TeilwertAfa))
                    {
                        planJahresabschreibungLin = (basisBuchung.BuchwertAktuell / basisBuchung.MonateRestnutzung) * abzuschreibendeMonate;
                        planJahresabschreibungLin += wg.AbschreibungsBetragHb(von, basisBuchung.Buchungsdatum);
                    }
                    else
                    {
                        if (monateNutzungWirtschsfj > 0)
                        {
                            planJahresabschreibungLin = Math.Ceiling((bereinigteBasis / monateNutzungWirtschsfj) * monateWJ);
                        }
                    }
                }
            }
            else
            {
                // In the last stretch the plan is the whole year-start basis.
                planJahresabschreibungLin = bereinigteBasis;
            }

            // Special and later write-downs shrink the plan to the months up to the booking. The
            // result is ceiling(plan * monate / monateWJ): a plan of 1200 with 4 of 12 months
            // gives 400.
            if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Sonderabschreibung || neueBuchung.AfaBuchungsart == AfaWgBuchungsart.TeilwertabschreibungNachträglich)
            {
                int monate = 0;

                if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum))
                {
                    // In the acquisition period, an acquisition booking with less than twelve
                    // remaining months shortens the year to the months from von through the
                    // booking month.
                    if (wg.AnschaffungsbuchungHb.MonateRestnutzung < 12)
                    {
                        monateWJ = GetAbzuschreibendeMonate(von, neueBuchung.Buchungsdatum) + 1;
                    }

					if (wg.UseBeginnAbschreibungHb)
					{
						monate = GetAbzuschreibendeMonate(wg.BeginnAbschreibung.Date, neueBuchung.Buchungsdatum) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
					}
					else
					{
						monate = GetAbzuschreibendeMonate(wg.AnschaffungsbuchungHb.Buchungsdatum, neueBuchung.Buchungsdatum) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
					}
				}
                else
                {
                    AfaBuchung ab = null;

                    // Outside the acquisition period, the depreciation booking at the end of the
                    // period before the current one supplies the year length when its remaining
                    // life is under twelve months.
                    AfaZeitraum azr = wg.StammMandant.ZeitraumCollection.GetPreviousZeitraum(wg.StammMandant.AktuellerAfaZeitraum);

                    if (azr != null)
                    {
                        ab = wg.AbschreibungHb(azr.Ende);
                    }

                    if (ab != null && ab.MonateRestnutzung < 12)
                    {
                        monateWJ = ab.MonateRestnutzung;
                    }

                    monate = GetAbzuschreibendeMonate(von, neueBuchung.Buchungsdatum) + (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum) ? 1 : 0) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
                }

                planJahresabschreibungLin = Math.Ceiling(planJahresabschreibungLin * ((decimal)monate / monateWJ));
            }
            else
            {
                // This is the first-year proration for a pro-rata start in another month than the
                // period start, with no partial-value write-down in von..bis. The count runs
                // inclusively from the depreciation start to the booking, over monateWJ, rounded
                // up. April to December in a 12-month year gives ceiling(1200 * 9 / 12) = 900.
                if (!wg.CheckHasBuchung(von, bis, AfaWgBuchungsart.TeilwertAfa) &&
                    neueBuchung.Buchungsdatum.Date >= anschaffungZr.Beginn.Date && neueBuchung.Buchungsdatum.Date <= anschaffungZr.Ende.Date &&
                    wg.AnschaffungsbuchungHb.Buchungsdatum.Month != anschaffungZr.Beginn.Month && hgb.ErstesJahr == AfaErstesJahr.Zeitanteilig)
                {
                    int monate = GetAbzuschreibendeMonate(wg.BeginnAbschreibung, neueBuchung.Buchungsdatum) + 1;

                    planJahresabschreibungLin = Math.Ceiling(planJahresabschreibungLin * ((decimal)monate / monateWJ));
                }
            }
        }

        /// <summary>
        /// Berechnung des Abschreibungsbetrags für den degressiven Teil der Deg.-/Lin.- Methode
        /// Handelsbilanz
        /// </summary>
        private static void SetDegAbschreibungHb(AfaBuchung basisBuchung, AfaBuchung neueBuchung, AfaWirtschaftsgut wg,
            AfaBerechnungHGB hgb, DateTime von, AfaZeitraum anschaffungZr, decimal basis, decimal prozDeg,
            ref decimal abschrWertDeg, int abzuschreibendeMonate, int monateRestnutzung, ref decimal planJahresabschreibungDeg, int monateWJ)
        {
            // While life remains, the period amount is basis times the capped rate times months
            // over twelve, and the plan is one full year at that rate.
            if (monateRestnutzung - abzuschreibendeMonate > 0)
            {
                if (prozDeg <= hgb.DegAfaMaxProzent)
                {
                    // Example: basis 10000 at 25 percent for 6 months gives 10000 / 100 * 25 * 6 /
                    // 12 = 1250, with a yearly plan of 2500. Neither value is rounded here.
                    abschrWertDeg = basis / new decimal(100) * prozDeg * (new decimal(abzuschreibendeMonate) / new decimal(12));

                    if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.TeilwertAfa)
                    {
                        // After a partial-value reference booking, the plan uses that booking's
                        // year-start residual, while the period amount still uses basis.
                        planJahresabschreibungDeg = basisBuchung.RestbuchwertBeginnWj / new decimal(100) * prozDeg;
                    }
                    else
                    {
                        planJahresabschreibungDeg = basis / new decimal(100) * prozDeg;
                    }
                }
                else
                {
                    // A rate above hgb.DegAfaMaxProzent is replaced by that maximum, both for the
                    // amount and for the plan: basis 10000 with a maximum of 20 gives a plan of
                    // 2000.
                    abschrWertDeg = basis / new decimal(100) * hgb.DegAfaMaxProzent * (new decimal(abzuschreibendeMonate) / new decimal(12));
                    planJahresabschreibungDeg = basis / new decimal(100) * hgb.DegAfaMaxProzent;
                }

                // Special and later write-downs prorate the plan to the months up to the booking
                // and round it up. The year length is shortened as in the linear helper.
                if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Sonderabschreibung || neueBuchung.AfaBuchungsart == AfaWgBuchungsart.TeilwertabschreibungNachträglich)
                {
                    int monate = 0;

                    if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum))
                    {
                        if (wg.AnschaffungsbuchungHb.MonateRestnutzung < 12)
                        {
                            monateWJ = GetAbzuschreibendeMonate(von, neueBuchung.Buchungsdatum) + 1;
                        }

                        if (wg.UseBeginnAbschreibungHb)
                        {
                            monate = GetAbzuschreibendeMonate(wg.BeginnAbschreibung.Date, neueBuchung.Buchungsdatum) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
                        }
                        else
                        {
                            monate = GetAbzuschreibendeMonate(wg.AnschaffungsbuchungHb.Buchungsdatum, neueBuchung.Buchungsdatum) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
                        }
                    }
                    else
                    {
                        AfaBuchung ab = null;

                        AfaZeitraum azr = wg.StammMandant.ZeitraumCollection.GetPreviousZeitraum(wg.StammMandant.AktuellerAfaZeitraum);

                        if (azr != null)
                        {
                            ab = wg.AbschreibungHb(azr.Ende);
                        }

                        if (ab != null && ab.MonateRestnutzung < 12)
                        {
                            monateWJ = ab.MonateRestnutzung;
                        }

                        monate = GetAbzuschreibendeMonate(von, neueBuchung.Buchungsdatum) + (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum) ? 1 : 0) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
                    }

                    planJahresabschreibungDeg = Math.Ceiling(planJahresabschreibungDeg * ((decimal)monate / monateWJ));
                }
                else
                {
                    if (neueBuchung.Buchungsdatum.Date >= anschaffungZr.Beginn.Date && neueBuchung.Buchungsdatum.Date <= anschaffungZr.Ende.Date &&
                        wg.BeginnAbschreibung.Month != anschaffungZr.Beginn.Month && hgb.ErstesJahr == AfaErstesJahr.Zeitanteilig)
                    {
                        // For an intra-year legacy asset in its pro-rata first year, the plan
                        // stays at the full-year value and the method leaves at once.
                        if (wg.IsUnterjaehrigerAltbestandHb)
                        {
                            return;
                        }

                        int monate = 0;

						if (wg.UseBeginnAbschreibungSb)
						{
							monate = GetAbzuschreibendeMonate(wg.BeginnAbschreibung.Date, neueBuchung.Buchungsdatum) + 1;
						}
						else
						{
							monate = GetAbzuschreibendeMonate(wg.AnschaffungsbuchungHb.Buchungsdatum, neueBuchung.Buchungsdatum) + 1;
						}

                        // A pro-rata first year scales the plan by the months from the
                        // depreciation start through the booking, inclusive, without rounding. A
                        // start in April and a December booking in a 12-month year give 8 + 1 = 9,
                        // so 2500 becomes 1875.
                        planJahresabschreibungDeg *= (decimal)monate / monateWJ;
                    }
                }

                return;
            }
            else
            {
                // In the last stretch the declining amount is the reference booking's whole
                // current book value. The plan is left as the caller passed it.
                abschrWertDeg = basisBuchung.BuchwertAktuell;
            }
        }

        /// <summary>
        /// Finds the latest booking that counting can start from. Acquisition-type bookings may
        /// share the new booking's date, while depreciation-type bookings must lie strictly before
        /// it. Because the test is &gt;=, on equal dates the one enumerated last wins. Returns null
        /// when none qualifies.
        /// </summary>
        private static AfaBuchung GetLetzteAbschreibungsbuchung(AfaBuchung neueBuchung, AfaBuchungHbCollection buchungen)
        {
            AfaBuchung letzteBuchung = null;

            DateTime datum = DateTime.MinValue;

            foreach (AfaBuchung tmp in buchungen)
            {
                if (((tmp.AfaBuchungsart == AfaWgBuchungsart.Anschaffung || tmp.AfaBuchungsart == AfaWgBuchungsart.ZuschreibungAnschaffung ||
                     tmp.AfaBuchungsart == AfaWgBuchungsart.AltbestandDegressivToLinearMonatlich) && (tmp.Buchungsdatum >= datum && tmp.Buchungsdatum <= neueBuchung.Buchungsdatum))
                    ||
                    ((tmp.AfaBuchungsart == AfaWgBuchungsart.Abschreibung || tmp.AfaBuchungsart == AfaWgBuchungsart.TeilwertAfa || tmp.AfaBuchungsart == AfaWgBuchungsart.AltbestandVollAfa || tmp.AfaBuchungsart == AfaWgBuchungsart.Teilwertabschreibung ||
                    tmp.AfaBuchungsart == AfaWgBuchungsart.RestwertAfa || tmp.AfaBuchungsart == AfaWgBuchungsart.UnterjaehrigerAltbestand) && (tmp.Buchungsdatum >= datum && tmp.Buchungsdatum < neueBuchung.Buchungsdatum)))
                {
                    datum = tmp.Buchungsdatum;

                    letzteBuchung = tmp;
                }
            }

            return letzteBuchung;
        }

        #region Steuerlich

        /// <summary>
        /// Defaults for tax-balance callers: the yearly plan and both bases are dropped, and
        /// monthly mode is off.
        /// </summary>
        internal static decimal GetAbschreibungSB(AfaBuchungEStG basisBuchung, AfaBuchungEStG neueBuchung, AfaWirtschaftsgut wg,
            AfaBerechnungEStG est, DateTime von, DateTime bis, AfaZeitraum anschaffungZr, ref ArtenAfa artAfa, ref int abgeschriebeneMonate)
        {
            decimal basis = 0;
            decimal basisLin = 0;

            return GetAbschreibungSB(basisBuchung, neueBuchung, wg, est, von, bis, anschaffungZr,
                ref artAfa, ref abgeschriebeneMonate, ref basis, ref basisLin);
        }

        /// <summary>
        /// Tax-balance overload that hands back basis and basisLin. Monthly mode is off and the
        /// plan is dropped.
        /// </summary>
        internal static decimal GetAbschreibungSB(AfaBuchungEStG basisBuchung, AfaBuchungEStG neueBuchung, AfaWirtschaftsgut wg,
            AfaBerechnungEStG est, DateTime von, DateTime bis, AfaZeitraum anschaffungZr, ref ArtenAfa artAfa,
            ref int abgeschriebeneMonate, ref decimal basis, ref decimal basisLin)
        {
            decimal planJahresAbschreibung = 0;

            return GetAbschreibungSB(basisBuchung, neueBuchung, wg, est, von, bis, anschaffungZr,
            ref artAfa, ref abgeschriebeneMonate, ref planJahresAbschreibung, false, ref basis, ref basisLin);
        }

        /// <summary>
        /// Tax-balance overload that lets the caller choose monthly mode and receive the plan. The
        /// bases are dropped.
        /// </summary>
        internal static decimal GetAbschreibungSB(AfaBuchungEStG basisBuchung, AfaBuchungEStG neueBuchung, AfaWirtschaftsgut wg,
            AfaBerechnungEStG est, DateTime von, DateTime bis, AfaZeitraum anschaffungZr, ref ArtenAfa artAfa,
            ref int abgeschriebeneMonate, ref decimal planJahresAbschreibung, bool monatlich)
        {
            decimal basis = 0;
            decimal basisLin = 0;

            return GetAbschreibungSB(basisBuchung, neueBuchung, wg, est, von, bis, anschaffungZr,
            ref artAfa, ref abgeschriebeneMonate, ref planJahresAbschreibung, monatlich, ref basis, ref basisLin);
        }

        /// <summary>
        /// Tax-balance counterpart of the full commercial method, with the same steps and figures.
        /// It reads the Sb bookings and settings of wg and est instead of hgb. It matches the
        /// acquisition period by ZeitraumEst for income-tax assets, treats currency-converter
        /// legacy bookings specially, and switches to monthly mode when exactly one month is
        /// counted.
        /// </summary>
        internal static decimal GetAbschreibungSB(AfaBuchungEStG basisBuchung, AfaBuchungEStG neueBuchung, AfaWirtschaftsgut wg,
            AfaBerechnungEStG est, DateTime von, DateTime bis, AfaZeitraum anschaffungZr, ref ArtenAfa artAfa,
            ref int abgeschriebeneMonate, ref decimal planJahresAbschreibung, bool monatlich, ref decimal basis,
            ref decimal basisLin)
        {
            basis = 0;
            basisLin = 0;
            decimal abschrWertDeg = 0;
            decimal abschrWertLin = 0;
            decimal planJahresAbschreibungDeg = 0;
            int abzuschreibendeMonate = 0;

            int rmNutzungMonate = basisBuchung.MonateRestnutzung;

            // The tax change lookup can override the remaining months through Item2, as in the
            // commercial version.
            var tmpChanges = AfaWirtschaftsgutChanges.SetValidWirtschaftsgutChangesSb(wg, bis, basisBuchung, neueBuchung);

            if (tmpChanges != null)
            {
                rmNutzungMonate = tmpChanges.Item2;

                var tmpChange = tmpChanges.Item1;
            }

            if (rmNutzungMonate == 0)
            {
                return 0;
            }

			if (wg.UseBeginnAbschreibungSb && neueBuchung.Buchungsdatum < wg.BeginnAbschreibung)
			{
				return 0;
			}

			// The asset's tax settings win, and est fills in only when they are Unbekannt or 0. A
			// zero afaMonate from both makes the method return 0 just below.
			AfaErinnerungswert erinnerungswert = wg.Erinnerungswert == AfaErinnerungswert.Unbekannt ? est.LetztesJahr : wg.Erinnerungswert;
            AfaErstesJahr erstesJahr = wg.ErstesJahr == AfaErstesJahr.Unbekannt ? est.ErstesJahr : wg.ErstesJahr;
            int afaMonate = wg.AfaMonate == 0 ? est.Abschreibungsdauer : wg.AfaMonate;

            if (afaMonate == 0)
            {
                return 0;
            }

            if (wg.StammMandant != null && wg.StammMandant.ZeitraumCollection.GetZeitraumByDate(bis) == null)
            {
                AfaZeitraum tmpZeitraum = wg.StammMandant.TempZeitraumCollection.GetZeitraumByDate(bis);
            }

            // Grundlage zur Berechnung für den Deg.-Anteil für den aktuell beobachteten Zeitraum (geprüften)
            if (wg.AktuelleAfaArtSb.GebaeudeAfa)
            {
                basis = basisBuchung.AHK;
            }
            else if (basisBuchung.BuchwertAktuell > 0)
            {
                // For a positive book value in the acquisition period, the tax acquisition
                // booking's book value becomes the basis and is written into
                // neueBuchung.RestbuchwertBeginnWj.
                if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum))
                {
                    // Eigener Zugang --> einmalig?
                    basis = wg.AnschaffungsbuchungSb.BuchwertAktuell;
                    neueBuchung.RestbuchwertBeginnWj = basis;
                    basisLin = basis;
                }
                else
                {
                    // Basis ist bereits der Stand wenn der Mandant in ein neues Wirtschaftsjahr geht
                    // ist es ein Erstmaliger Übernahmezeitraum für die FiMe,
                    // kann auf den Wert der Buchung des Buchungsdatums zurückgegriffen werden.
                    if (wg.IsFimenuebergabeWgTransferImZeitraumSb(von, bis))
                    {
                        neueBuchung.RestbuchwertBeginnWj = basisBuchung.RestbuchwertBeginnWj;
                    }

                    basis = neueBuchung.RestbuchwertBeginnWj;
                    basisLin = basis;
                }

                // Walks the tax bookings in von..bis with the same rules as the commercial loop.
                // Every capital change resets basisLin to basis, so the order of the collection
                // matters here too.
                foreach (AfaBuchungEStG tmp in wg.BuchungSbCollection)
                {
                    if (von <= tmp.Buchungsdatum && bis >= tmp.Buchungsdatum)
                    {
                        if (wg.IsUnterjaehrigerAltbestandSb && tmp.AfaBuchungsart == AfaWgBuchungsart.UnterjaehrigerAltbestand)
                        {
                            basis += tmp.AfaLaufend;
                        }

                        if (tmp.AfaBuchungsart == AfaWgBuchungsart.Zugang || tmp.AfaBuchungsart == AfaWgBuchungsart.ZugangFiMeErsteErfassung)
                        {
                            basis += tmp.Zugang;
                            basisLin = basis;
                        }

                        if (tmp.AfaBuchungsart == AfaWgBuchungsart.HGBZuschreibung)
                        {
                            basis += tmp.ZuschreibungenWj;
                            basisLin = basis;
                        }

                        if (tmp.AfaBuchungsart == AfaWgBuchungsart.HGBAbschreibungMhk4 || tmp.AfaBuchungsart == AfaWgBuchungsart.HGBAbschreibungMhk5)
                        {
                            basis -= tmp.AHKAbzugsbetrag;
                            basisLin = basis;
                        }

                        if (tmp.Buchungsdatum.Date < neueBuchung.Buchungsdatum.Date)
                        {
                            if (tmp.AfaBuchungsart == AfaWgBuchungsart.Abschreibung || tmp.AfaBuchungsart == AfaWgBuchungsart.RestwertAfa ||
                                tmp.AfaBuchungsart == AfaWgBuchungsart.Teilwertabschreibung)
                            {
                                basisLin -= tmp.AfaLaufend;
                            }
                        }

                        if (tmp.AfaBuchungsart == AfaWgBuchungsart.TeilwertAfa)
                        {
                            basis = tmp.BuchwertAktuell;
                            basisLin = basis;
                        }

                        if (tmp.AfaBuchungsart == AfaWgBuchungsart.Umbuchung)
                        {
                            basis += tmp.Umbuchung;
                            basisLin = basis;
                        }
                    }
                }
            }
            else if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Anschaffung || neueBuchung.AfaBuchungsart == AfaWgBuchungsart.ZuschreibungAnschaffung ||
                     basisBuchung.AfaBuchungsart == AfaWgBuchungsart.AltbestandVollAfa || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.AltbestandDegressivToLinearMonatlich)
            {
                basis = neueBuchung.AHK;
            }
            else if (wg.AktuelleAfaArtSb.GebaeudeAfa)
            {
                basis = neueBuchung.AHK;
            }
            else if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum))
            {
                basis = neueBuchung.AHK;
            }
            else
            {
                basis = neueBuchung.RestbuchwertEndeW;
            }

            #region Berechnung der abzusch. Monate
            // For income-tax assets the acquisition period is matched by comparing ZeitraumEst
            // with the period's Veranlagungsjahr, while other assets are matched by the booking
            // date.
            if ((!wg.IsEinkommensteuer && AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum)) || (wg.IsEinkommensteuer && neueBuchung.ZeitraumEst == anschaffungZr.Veranlagungsjahr))
            {
                // && binds before ||, so this test groups like the parenthesised commercial one: a
                // pro-rata start in another month, a transfer in the period, a day-exact period,
                // or an intra-year legacy asset.
                if (wg.BeginnAbschreibung.Month != anschaffungZr.Beginn.Month && est.ErstesJahr == AfaErstesJahr.Zeitanteilig || wg.IsFimenuebergabeWgTransferImZeitraumSb(von, bis) || anschaffungZr.AfaTaggenau || wg.IsUnterjaehrigerAltbestandSb)
                {
                    if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung ||
                        basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Teilwertabschreibung ||
                        basisBuchung.AfaBuchungsart == AfaWgBuchungsart.RestwertAfa)
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum);
                    }
                    else if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.TeilwertAfa)
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
                    }
                    else if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.AltbestandVollAfa)
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum) + 1;
                    }
                    else
                    {
                        AfaBuchungEStG letzteBuchung = GetLetzteAbschreibungsbuchungSB(neueBuchung, wg.BuchungSbCollection);

                        if (letzteBuchung == null && wg.AnschaffungsbuchungSb != null && wg.AnschaffungsbuchungSb.Id > 0)
                        {
                            letzteBuchung = wg.AnschaffungsbuchungSb;
                        }

                        if (letzteBuchung != null)
                        {
                            if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.TeilwertAfa ||
                                neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Sonderabschreibung ||
                                neueBuchung.AfaBuchungsart == AfaWgBuchungsart.TeilwertabschreibungNachträglich)
                            {
                                if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.UnterjaehrigerAltbestand ||
                                    basisBuchung.AfaBuchungsart == AfaWgBuchungsart.AltbestandVollAfa)
                                {
                                    abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
                                }
                                else
                                {
                                    abzuschreibendeMonate = GetAbzuschreibendeMonate(wg.BeginnAbschreibung, neueBuchung.Buchungsdatum) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
                                }
                            }
                            else if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung ||
                                neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Teilwertabschreibung ||
                                neueBuchung.AfaBuchungsart == AfaWgBuchungsart.RestwertAfa)
                            {
                                if (wg.UseBeginnAbschreibungSb)
                                {
                                    abzuschreibendeMonate = GetAbzuschreibendeMonate(wg.BeginnAbschreibung, neueBuchung.Buchungsdatum) + 1;
                                }
                                else
                                {
                                    abzuschreibendeMonate = GetAbzuschreibendeMonate(letzteBuchung.Buchungsdatum, neueBuchung.Buchungsdatum) + 1;
                                }
                            }
                            else
                            {
                                abzuschreibendeMonate = GetAbzuschreibendeMonate(letzteBuchung.Buchungsdatum, anschaffungZr.Ende) + 1;
                            }
                        }
                    }
                }
                else // Abschreibungsbeginn entspricht dem Beginn des Anschaffungszeitraums bzw. Abschreibungsbeginn im Februar (dann auch abschreibung von februar auf das jahr verteilen)
                {
                    if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung ||
                        basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Teilwertabschreibung ||
                        basisBuchung.AfaBuchungsart == AfaWgBuchungsart.RestwertAfa)
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum);
                    }
                    else if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.TeilwertAfa ||
                            basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Sonderabschreibung ||
                            neueBuchung.AfaBuchungsart == AfaWgBuchungsart.TeilwertabschreibungNachträglich)
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
                    }
                    else if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.TeilwertAfa ||
                             neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Sonderabschreibung ||
                             neueBuchung.AfaBuchungsart == AfaWgBuchungsart.TeilwertabschreibungNachträglich)
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(von, neueBuchung.Buchungsdatum) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
                    }
                    else
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(von, neueBuchung.Buchungsdatum) + 1;
                    }
                }
            }
            else if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung ||
                     basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Teilwertabschreibung ||
                     basisBuchung.AfaBuchungsart == AfaWgBuchungsart.RestwertAfa)
            {
                if (basisBuchung.Buchungsdatum < von)
                {
                    if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.TeilwertAfa ||
                        neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Sonderabschreibung ||
                        neueBuchung.AfaBuchungsart == AfaWgBuchungsart.TeilwertabschreibungNachträglich)
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(von, neueBuchung.Buchungsdatum) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
                    }
                    else if (wg.UseBeginnAbschreibungSb && basisBuchung.Buchungsdatum < wg.BeginnAbschreibung)
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(wg.BeginnAbschreibung, neueBuchung.Buchungsdatum) + 1;
                    }
                    else
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum);
                    }
                }
                else
                {
                    abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum);
                }
            }
            else if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.TeilwertAfa)
            {
                abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum) + (basisBuchung.TeilwertAktMonat ? 0 : 1);
            }
            else if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.AltbestandVollAfa)
            {
				if (wg.UseBeginnAbschreibungSb)
				{
					abzuschreibendeMonate = GetAbzuschreibendeMonate(wg.BeginnAbschreibung, neueBuchung.Buchungsdatum) + 1;
				}
				else
				{
					abzuschreibendeMonate = GetAbzuschreibendeMonate(basisBuchung.Buchungsdatum, neueBuchung.Buchungsdatum) + 1;
				}
			}
            else
            {
                AfaBuchungEStG letzteBuchung = GetLetzteAbschreibungsbuchungSB(neueBuchung, wg.BuchungSbCollection);

                if (letzteBuchung == null)
                {
                    return 0;
                }

                if (letzteBuchung.AfaBuchungsart == AfaWgBuchungsart.TeilwertAfa)
                {
                    abzuschreibendeMonate = GetAbzuschreibendeMonate(letzteBuchung.Buchungsdatum, neueBuchung.Buchungsdatum) - (letzteBuchung.TeilwertAktMonat ? 0 : 1);
                }
                else if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.ZugangFiMeErsteErfassung || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.HGBZuschreibung)
                {
                    if (letzteBuchung.AfaBuchungsart == AfaWgBuchungsart.Anschaffung || letzteBuchung.AfaBuchungsart == AfaWgBuchungsart.ZuschreibungAnschaffung ||
                        letzteBuchung.AfaBuchungsart == AfaWgBuchungsart.AltbestandVollAfa || letzteBuchung.AfaBuchungsart == AfaWgBuchungsart.UnterjaehrigerAltbestand ||
                        letzteBuchung.AfaBuchungsart == AfaWgBuchungsart.AltbestandDegressivToLinearMonatlich)
                    {
                        if (wg.UseBeginnAbschreibungSb)
                        {
                            abzuschreibendeMonate = GetAbzuschreibendeMonate(wg.BeginnAbschreibung, neueBuchung.Buchungsdatum) + 1;
                        }
                        else
                        {
                            abzuschreibendeMonate = GetAbzuschreibendeMonate(letzteBuchung.Buchungsdatum, neueBuchung.Buchungsdatum);
                        }
                    }
                    else
                    {
                        abzuschreibendeMonate = GetAbzuschreibendeMonate(letzteBuchung.Buchungsdatum, neueBuchung.Buchungsdatum);
                    }

                    if (abzuschreibendeMonate == 0)
                    {
                        abzuschreibendeMonate++;
                    }
                }
                else if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Anschaffung || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.ZuschreibungAnschaffung ||
                    basisBuchung.AfaBuchungsart == AfaWgBuchungsart.AltbestandVollAfa || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.AltbestandDegressivToLinearMonatlich)
                {
					if (wg.UseBeginnAbschreibungSb)
					{
						abzuschreibendeMonate = GetAbzuschreibendeMonate(wg.BeginnAbschreibung, neueBuchung.Buchungsdatum) + 1;
					}
					else
					{
						abzuschreibendeMonate = GetAbzuschreibendeMonate(letzteBuchung.Buchungsdatum, neueBuchung.Buchungsdatum);
					}
				}
                else
                {
                    abzuschreibendeMonate = GetAbzuschreibendeMonate(letzteBuchung.Buchungsdatum, neueBuchung.Buchungsdatum);
                }
            }
            #endregion

			// For a currency-converter legacy reference booking, the counted months are first
			// added to the remaining life. The clamp below then leaves the count as it is while
			// that life is positive, and the caller is told that 0 months were depreciated.
			if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.AltbestandAfaWaehrungsrechner)
			{
				rmNutzungMonate = rmNutzungMonate + abzuschreibendeMonate;
			}

			decimal abschrWertLinFull = 0;
            decimal abschrWertDegFull = 0;
            // The year length, counted inclusively from von to bis, scales the yearly plans as in
            // the commercial version.
            int monateWj = GetAbzuschreibendeMonate(von, bis) + 1;

            if (abzuschreibendeMonate > rmNutzungMonate)
            {
                abzuschreibendeMonate = rmNutzungMonate;
            }

			if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.AltbestandAfaWaehrungsrechner)
			{
				abgeschriebeneMonate = 0;
			}
			else
			{
				abgeschriebeneMonate = abzuschreibendeMonate;
			}

			if (!wg.AktuelleAfaArtSb.GebaeudeAfa)
            {
                // Same rate formula as the commercial one, with est.Satz: 120 months and a Satz of
                // 2 give 100 / 10 * 2 = 20 percent before the cap.
                planJahresAbschreibungDeg = 100 / ((decimal)afaMonate / (decimal)12) * est.Satz;

                SetDegAbschreibungSb(basisBuchung, neueBuchung, wg, est, von, anschaffungZr, basis, planJahresAbschreibungDeg, ref abschrWertDeg,
                    abzuschreibendeMonate, rmNutzungMonate, ref abschrWertDegFull, monateWj);

				// A count of exactly one month switches monatlich on after the declining helper
				// has run. The linear helper then divides the reference book value, and the
				// diffLin test below also sees monthly mode.
				if (!monatlich && abzuschreibendeMonate == 1)
				{
					monatlich = true;
				}

                SetLinAbschreibungSb(basisBuchung, neueBuchung, wg, est, von, bis, anschaffungZr, basisLin, basis, ref abschrWertLin,
                    abzuschreibendeMonate, rmNutzungMonate, ref abschrWertLinFull, monateWj, monatlich);
            }

            // Tax depreciation already booked from von to the day before the booking. It caps the
            // amount at the unbooked rest of the chosen yearly plan.
            decimal afaKum = wg.AbschreibungsBetragSb(von, neueBuchung.Buchungsdatum.AddDays(-1));
            decimal summe = 0;
            decimal diff = 0;

            if (wg.IsUnterjaehrigerAltbestandSb && AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum))
            {
                afaKum += wg.AnschaffungsbuchungSb.AfaLaufend;
            }

            bool diffLin = false;

            if (monatlich)
            {
                if ((basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.RestwertAfa) &&
                    neueBuchung.Buchungsdatum.Date > new DateTime(von.Date.Year, von.Date.Month, DateTime.DaysInMonth(von.Date.Year, von.Date.Month)) &&
                    basisBuchung.Abschreibungsart == ArtenAfa.NachgeholteAfa)
                {
                    diffLin = true;
                }
            }

            bool diffLinTeilwert = false;

            if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung || basisBuchung.AfaBuchungsart == AfaWgBuchungsart.RestwertAfa)
            {
                if (basisBuchung.Buchungsdatum > von && basisBuchung.Buchungsdatum < bis && basisBuchung.Abschreibungsart == ArtenAfa.NormaleAfa)
                {
                    diffLinTeilwert = true;
                }
            }

            // The choice between methods, the minimum of one unit for the linear amount and the
            // plan caps follow the commercial rules. The plan of the chosen method is returned
            // through planJahresAbschreibung.
            if (abschrWertLin > decimal.Zero &&
                (abschrWertLin >= abschrWertDeg || diffLinTeilwert) &&
                !diffLin)
            {
                if (abschrWertLin < 1 && abschrWertLin > decimal.Zero)
                {
                    abschrWertLin = decimal.One;
                }

                summe = abschrWertLin;
                artAfa = ArtenAfa.NormaleAfa;

                diff = abschrWertLinFull - afaKum;

                if (diff < summe)
                {
                    summe = diff;
                }

                planJahresAbschreibung = abschrWertLinFull;
            }
            else if (abschrWertDeg > 0)
            {
                summe = abschrWertDeg;
                artAfa = ArtenAfa.NachgeholteAfa;

                if (rmNutzungMonate - abzuschreibendeMonate > 0)
                {
                    abschrWertDegFull = Glaetten(basis, abschrWertDegFull, basisBuchung.AfaKum, neueBuchung.BuchwertAktuell);

                    diff = abschrWertDegFull - afaKum;

                    if (diff < summe)
                    {
                        summe = diff;
                    }
                }
                else
                {
                    summe = abschrWertDegFull;
                }

                planJahresAbschreibung = abschrWertDegFull;
            }

            // Rounding up plus the book value's fraction, as in the commercial version. A zero
            // amount stays 0.
            summe = Glaetten(basis, summe, basisBuchung.AfaKum, neueBuchung.BuchwertAktuell);

            if (!anschaffungZr.IsRumpfWirtschaftsgjahr && AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum))
            {
                decimal nachkommastellen = summe - (Int32)summe;

                AfaMonat afaMonat = anschaffungZr.AfaMonate.Find(neueBuchung.Buchungsdatum);

                if (afaMonat != null && afaMonat.IsEndeMonat && diff > summe)
                {
                    summe = diff;

                    if (artAfa == ArtenAfa.NormaleAfa)
                        summe += nachkommastellen;
                }
            }

            // The residual memo handling uses ManuellerRestbuchwertSB. An exact result of 0 after
            // subtracting it becomes -1.
            if (rmNutzungMonate - abzuschreibendeMonate == 0)
            {
                if (erinnerungswert == AfaErinnerungswert.man1Eur)
                {
                    summe = summe - decimal.One;
                }

                if (erinnerungswert == AfaErinnerungswert.Manuell)
                {
                    summe -= wg.ManuellerRestbuchwertSB;

                    if (summe == 0)
                    {
                        summe = -1;
                    }
                }
            }
            else if (erinnerungswert == AfaErinnerungswert.Manuell)
            {
                if (basisBuchung.BuchwertAktuell - wg.ManuellerRestbuchwertSB - summe <= 0)
                {
                    summe = basisBuchung.BuchwertAktuell - wg.ManuellerRestbuchwertSB;

                    if (summe == 0)
                    {
                        summe = -1;
                    }
                }
            }

            return summe;
        }

        /// <summary>
        /// Berechnung des Abschreibungsbetrags für den lin. Anteil der Abschreibung
        /// Steuerbilanz
        /// </summary>
        private static void SetLinAbschreibungSb(
            AfaBuchungEStG basisBuchung, AfaBuchungEStG neueBuchung, AfaWirtschaftsgut wg, AfaBerechnungEStG est, DateTime von, DateTime bis, AfaZeitraum anschaffungZr,
            decimal basisLin, decimal basisBeginnWj, ref decimal abschrWertLin, int abzuschreibendeMonate, int monateRestnutzung, ref decimal planJahresabschreibungLin, int monateWJ, bool monatlich)
        {
            decimal bereinigteBasis;
            decimal basisZurAbschreibungLin;

            int monateNutzungWirtschsfj = 0;

            // As in the commercial helper, the year-start basis feeds only the plan. The period
            // amount uses basisLin, or the reference book value in monthly mode.
            bereinigteBasis = basisBeginnWj;

            if (monatlich)
            {
                basisZurAbschreibungLin = basisBuchung.BuchwertAktuell;
            }
            else
            {
                basisZurAbschreibungLin = basisLin;
            }

            // The fiscal-year useful-life months come from the tax acquisition booking or from the
            // depreciation booking before von. When neither applies, the elapsed months since von
            // are added back to the remaining months.
            if (basisBuchung.Id == wg.AnschaffungsbuchungSb.Id)
            {
                if (wg.AnschaffungsbuchungSb.MonateRestnutzung == 0)
                {
                    monateNutzungWirtschsfj = monateRestnutzung;
                }
                else
                {
                    monateNutzungWirtschsfj = wg.AnschaffungsbuchungSb.MonateRestnutzung;
                }
            }
            else if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum))
            {
                monateNutzungWirtschsfj = wg.AnschaffungsbuchungSb.MonateRestnutzung;
            }
            else if (basisBuchung.Id == 0)
            {
                if (!monatlich)
                {
                    monateNutzungWirtschsfj = monateRestnutzung;
                }
                else
                {
                    monateNutzungWirtschsfj = GetAbzuschreibendeMonate(von, neueBuchung.Buchungsdatum) + monateRestnutzung;
                }
            }
            else
            {
                AfaBuchungEStG ab = wg.AbschreibungSb(von.AddDays(-1));

                if (ab != null)
                {
                    monateNutzungWirtschsfj = ab.MonateRestnutzung;
                }
                else
                {
                    monateNutzungWirtschsfj = (GetAbzuschreibendeMonate(von, neueBuchung.Buchungsdatum)) + monateRestnutzung;
                }
            }

            // lin. Abzuschreibender Betrag im Zeitraum (z.B. Monat)
            abschrWertLin = Math.Round(basisZurAbschreibungLin * ((decimal)abzuschreibendeMonate / (decimal)monateRestnutzung), 6);

            // While life remains, the plan follows a change of tax remaining life, a partial-value
            // write-down or the rounded-up year share of the basis. In the last stretch it is the
            // whole basis.
            if (monateRestnutzung - abzuschreibendeMonate > 0)
            {
                wg.LetzteBuchungSb(von);

                AfaWirtschaftsgutChanges tmpChange = wg.LastChange;

                if (tmpChange != null)
                {
                    if (tmpChange.ChangedTyp.HasFlag(AfaWgChangedTyp.RndSb) && tmpChange.GeaendertAb <= neueBuchung.Buchungsdatum)
                    {
                        if (neueBuchung.MonateRestnutzung > 0)
                        {
                            planJahresabschreibungLin = (neueBuchung.BuchwertAktuell / neueBuchung.MonateRestnutzung) * 12;
                        }
                        else
                        {
                            planJahresabschreibungLin = (neueBuchung.BuchwertAktuell / basisBuchung.MonateRestnutzung) * 12;
                        }
                    }
                    else
                    {
                        if (wg.CheckHasBuchung(von, neueBuchung.Buchungsdatum, AfaWgBuchungsart.TeilwertAfa))
                        {
                            planJahresabschreibungLin = (basisBuchung.BuchwertAktuell / basisBuchung.MonateRestnutzung) * abzuschreibendeMonate;
                            planJahresabschreibungLin += wg.AbschreibungsBetragSb(von, basisBuchung.Buchungsdatum);
                        }
                        else
                        {
                            if (monateNutzungWirtschsfj > 0)
                            {
                                // Example: year-start basis 6000 over 60 useful-life months for a
                                // 12-month year gives ceiling(6000 / 60 * 12) = 1200.
                                planJahresabschreibungLin = Math.Ceiling((bereinigteBasis / monateNutzungWirtschsfj) * monateWJ);
                            }
                        }
                    }
                }
                else
                {
                    if (wg.CheckHasBuchung(von, neueBuchung.Buchungsdatum, AfaWgBuchungsart.TeilwertAfa))
                    {
                        planJahresabschreibungLin = (basisBuchung.BuchwertAktuell / basisBuchung.MonateRestnutzung) * abzuschreibendeMonate;
                        planJahresabschreibungLin += wg.AbschreibungsBetragSb(von, basisBuchung.Buchungsdatum);
                    }
                    else
                    {
                        if (monateNutzungWirtschsfj > 0)
                        {
                            planJahresabschreibungLin = Math.Ceiling((bereinigteBasis / monateNutzungWirtschsfj) * monateWJ);
                        }
                    }
                }
            }
            else
            {
                planJahresabschreibungLin = bereinigteBasis;
            }

            // Special and later write-downs prorate the linear tax plan to the months up to the
            // booking, rounded up.
            if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Sonderabschreibung || neueBuchung.AfaBuchungsart == AfaWgBuchungsart.TeilwertabschreibungNachträglich)
            {
                int monate = 0;

                if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum))
                {
                    if (wg.AnschaffungsbuchungSb.MonateRestnutzung < 12)
                    {
                        monateWJ = GetAbzuschreibendeMonate(von, neueBuchung.Buchungsdatum) + 1;
                    }

					if (wg.UseBeginnAbschreibungSb)
					{
						monate = GetAbzuschreibendeMonate(wg.BeginnAbschreibung.Date, neueBuchung.Buchungsdatum) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
					}
					else
					{
						monate = GetAbzuschreibendeMonate(wg.AnschaffungsbuchungSb.Buchungsdatum, neueBuchung.Buchungsdatum) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
					}
				}
                else
                {
                    AfaBuchung ab = null;

                    AfaZeitraum azr = wg.StammMandant.ZeitraumCollection.GetPreviousZeitraum(wg.StammMandant.AktuellerAfaZeitraum);

                    if (azr != null)
                    {
                        ab = wg.AbschreibungHb(azr.Ende);
                    }

                    if (ab != null && ab.MonateRestnutzung < 12)
                    {
                        monateWJ = ab.MonateRestnutzung;
                    }

                    monate = GetAbzuschreibendeMonate(von, neueBuchung.Buchungsdatum) + (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum) ? 1 : 0) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
                }

                planJahresabschreibungLin = Math.Ceiling(planJahresabschreibungLin * ((decimal)monate / monateWJ));
            }
            else
            {
                if (!wg.CheckHasBuchung(von, bis, AfaWgBuchungsart.TeilwertAfa) &&
                    neueBuchung.Buchungsdatum.Date >= anschaffungZr.Beginn.Date && neueBuchung.Buchungsdatum.Date <= anschaffungZr.Ende.Date &&
                    wg.AnschaffungsbuchungSb.Buchungsdatum.Month != anschaffungZr.Beginn.Month && est.ErstesJahr == AfaErstesJahr.Zeitanteilig)
                {
                    // First-year proration counts from the depreciation start through the booking
                    // month and divides by 12, rounded up. A start in April and a December booking
                    // give ceiling(1200 * 9 / 12) = 900.
                    int monate = GetAbzuschreibendeMonate(wg.BeginnAbschreibung, neueBuchung.Buchungsdatum) + 1;

                    planJahresabschreibungLin = Math.Ceiling(planJahresabschreibungLin * ((decimal)monate / 12));
                }
            }
        }

        /// <summary>
        /// Berechnung des Abschreibungsbetrags für den degressiven Teil der Deg.-/Lin.- Methode
        /// Steuerbilanz
        /// </summary>
        private static void SetDegAbschreibungSb(AfaBuchungEStG basisBuchung, AfaBuchungEStG neueBuchung, AfaWirtschaftsgut wg,
            AfaBerechnungEStG est, DateTime von, AfaZeitraum anschaffungZr, decimal basis, decimal prozDeg,
            ref decimal abschrWertDeg, int abzuschreibendeMonate, int monateRestnutzung, ref decimal planJahresabschreibungDeg, int monateWJ)
        {
            // Same declining rules as the commercial helper, with est.DegAfaMaxProzent as the cap
            // and the tax bookings for year length and start dates.
            if (monateRestnutzung - abzuschreibendeMonate > 0)
            {
                if (prozDeg <= est.DegAfaMaxProzent)
                {
                    abschrWertDeg = basis / new decimal(100) * prozDeg * (new decimal(abzuschreibendeMonate) / new decimal(12));

                    if (basisBuchung.AfaBuchungsart == AfaWgBuchungsart.TeilwertAfa)
                    {
                        planJahresabschreibungDeg = basisBuchung.RestbuchwertBeginnWj / new decimal(100) * prozDeg;
                    }
                    else
                    {
                        planJahresabschreibungDeg = basis / new decimal(100) * prozDeg;
                    }
                }
                else
                {
                    abschrWertDeg = basis / new decimal(100) * est.DegAfaMaxProzent * (new decimal(abzuschreibendeMonate) / new decimal(12));
                    planJahresabschreibungDeg = basis / new decimal(100) * est.DegAfaMaxProzent;
                }

                if (neueBuchung.AfaBuchungsart == AfaWgBuchungsart.Sonderabschreibung || neueBuchung.AfaBuchungsart == AfaWgBuchungsart.TeilwertabschreibungNachträglich)
                {
                    int monate = 0;

                    if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum))
                    {
                        if (wg.AnschaffungsbuchungSb.MonateRestnutzung < 12)
                        {
                            monateWJ = GetAbzuschreibendeMonate(von, neueBuchung.Buchungsdatum) + 1;
                        }

                        if (wg.UseBeginnAbschreibungSb)
                        {
                            monate = GetAbzuschreibendeMonate(wg.BeginnAbschreibung.Date, neueBuchung.Buchungsdatum) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
                        }
                        else
                        {
                            monate = GetAbzuschreibendeMonate(wg.AnschaffungsbuchungSb.Buchungsdatum, neueBuchung.Buchungsdatum) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
                        }
                    }
                    else
                    {
                        AfaBuchungEStG ab = null;

                        AfaZeitraum azr = wg.StammMandant.ZeitraumCollection.GetPreviousZeitraum(wg.StammMandant.AktuellerAfaZeitraum);

                        if (azr != null)
                        {
                            ab = wg.AbschreibungSb(azr.Ende);
                        }

                        if (ab != null && ab.MonateRestnutzung < 12)
                        {
                            monateWJ = ab.MonateRestnutzung;
                        }

                        monate = GetAbzuschreibendeMonate(von, neueBuchung.Buchungsdatum) + (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, neueBuchung.Buchungsdatum) ? 1 : 0) + (neueBuchung.TeilwertAktMonat ? 1 : 0);
                    }

                    // Example: a plan of 2000 with 3 counted months in a 12-month year gives
                    // ceiling(2000 * 3 / 12) = 500.
                    planJahresabschreibungDeg = Math.Ceiling(planJahresabschreibungDeg * ((decimal)monate / monateWJ));
                }
                else
                {
                    if (neueBuchung.Buchungsdatum.Date >= anschaffungZr.Beginn.Date && neueBuchung.Buchungsdatum.Date <= anschaffungZr.Ende.Date &&
                        wg.BeginnAbschreibung.Month != anschaffungZr.Beginn.Month && est.ErstesJahr == AfaErstesJahr.Zeitanteilig)
                    {
                        if (wg.IsUnterjaehrigerAltbestandSb)
                        {
                            return;
                        }

                        int monate = 0;

                        if (wg.UseBeginnAbschreibungSb)
                        {
                            monate = GetAbzuschreibendeMonate(wg.BeginnAbschreibung.Date, neueBuchung.Buchungsdatum) + 1;
                        }
                        else
                        {
                            monate = GetAbzuschreibendeMonate(wg.AnschaffungsbuchungSb.Buchungsdatum, neueBuchung.Buchungsdatum) + 1;
                        }
                        // The pro-rata first year scales the plan without rounding: 2000 with 9 of
                        // 12 months gives 1500.
                        planJahresabschreibungDeg = planJahresabschreibungDeg * ((decimal)monate / monateWJ);
                    }
                }

                return;
            }
            else
            {
                // In the last stretch the declining amount is the whole current book value of the
                // tax reference booking.
                abschrWertDeg = basisBuchung.BuchwertAktuell;
            }
        }

        /// <summary>
        /// Tax counterpart of the search for the last relevant booking. It uses the same booking
        /// kinds, inclusive or exclusive date bounds and tie rule. Returns null when none
        /// qualifies.
        /// </summary>
        private static AfaBuchungEStG GetLetzteAbschreibungsbuchungSB(AfaBuchungEStG neueBuchung, AfaBuchungSbCollection buchungen)
        {
            AfaBuchungEStG letzteBuchung = null;

            DateTime datum = DateTime.MinValue;

            foreach (AfaBuchungEStG tmp in buchungen)
            {
                if (((tmp.AfaBuchungsart == AfaWgBuchungsart.Anschaffung || tmp.AfaBuchungsart == AfaWgBuchungsart.ZuschreibungAnschaffung ||
                     tmp.AfaBuchungsart == AfaWgBuchungsart.AltbestandDegressivToLinearMonatlich) && (tmp.Buchungsdatum >= datum && tmp.Buchungsdatum <= neueBuchung.Buchungsdatum))
                    ||
                    ((tmp.AfaBuchungsart == AfaWgBuchungsart.Abschreibung || tmp.AfaBuchungsart == AfaWgBuchungsart.TeilwertAfa || tmp.AfaBuchungsart == AfaWgBuchungsart.AltbestandVollAfa || tmp.AfaBuchungsart == AfaWgBuchungsart.Teilwertabschreibung ||
                    tmp.AfaBuchungsart == AfaWgBuchungsart.RestwertAfa || tmp.AfaBuchungsart == AfaWgBuchungsart.UnterjaehrigerAltbestand) && (tmp.Buchungsdatum >= datum && tmp.Buchungsdatum < neueBuchung.Buchungsdatum)))
                {
                    datum = tmp.Buchungsdatum;

                    letzteBuchung = tmp;
                }
            }

            return letzteBuchung;
        }
        #endregion

        /// <summary>
        /// Whole-month difference based on year and month only, ignoring days. A day in November to
        /// any day in the following February gives 12 + 2 - 11 = 3. The same month gives 0, and an
        /// earlier bis gives a negative number. Callers add 1 where both end months count.
        /// </summary>
        private static int GetAbzuschreibendeMonate(DateTime von, DateTime bis)
        {
            return ((bis.Year - von.Year) * 12) + bis.Month - von.Month;
        }

        #region Einkommensteuer

        /// <summary>
        /// Computes a yearly income-tax amount from a single booking, without walking other
        /// bookings. It compares a full-year linear amount with a declining amount, prorates the
        /// first and last years, and smooths the winner through Glaetten.
        /// </summary>
        internal static decimal GetAbschreibungEinkommensteuer(AfaBuchungEStG afaBuchung, Wirtschaftsgut wg, AfaBerechnungEStG estg, DateTime zrEnde, int anschaffungsZrNummer, ref ArtenAfa artAfa)
		{
			// No remaining months means no amount. This check also keeps the division by
			// MonateRestnutzung below away from zero.
			if (afaBuchung.MonateRestnutzung == 0)
            {
                return decimal.Zero;
            }

            decimal abschr = 0;
            decimal abschrWertLin = 0;
            decimal abschrWertDeg = 0;
            decimal prozentDeg = 0;
            decimal afaMonate = 0;

            int rmMonateAbwAbschrzeitraum = 0;

            AfaErinnerungswert erinnerungswert = wg.Erinnerungswert == AfaErinnerungswert.Unbekannt ? estg.LetztesJahr : wg.Erinnerungswert;
            AfaErstesJahr erstesJahr = wg.ErstesJahr == AfaErstesJahr.Unbekannt ? estg.ErstesJahr : wg.ErstesJahr;

            decimal basis = 0;

            // Acquisition-type bookings use acquisition cost. Other bookings use acquisition cost
            // only in the acquisition period, matched by ZeitraumEst for income-tax assets and by
            // ZeitraumNummer otherwise, and the year-end residual after that.
            if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Anschaffung ||
                afaBuchung.AfaBuchungsart == AfaWgBuchungsart.ZuschreibungAnschaffung ||
                afaBuchung.AfaBuchungsart == AfaWgBuchungsart.AltbestandDegressivToLinearMonatlich)
            {
                basis = afaBuchung.AHK;
            }
            else
            {
                if (wg.IsEinkommensteuer)
                {
                    if (afaBuchung.ZeitraumEst == anschaffungsZrNummer)
                    {
                        // Steuer -> Basis --> AHK
                        basis = afaBuchung.AHK;
                    }
                    else
                    {
                        basis = afaBuchung.RestbuchwertEndeW;
                    }
                }
                else
                {
                    if (afaBuchung.ZeitraumNummer == anschaffungsZrNummer)
                    {
                        // Steuer -> Basis --> AHK
                        basis = afaBuchung.AHK;
                    }
                    else
                    {
                        basis = afaBuchung.RestbuchwertEndeW;
                    }
                }
            }

            afaMonate = wg.AfaMonate == 0 ? estg.Abschreibungsdauer : wg.AfaMonate;

            // Percentage as in the period methods, but computed in decimal here: 60 months and a
            // Satz of 2 give 100 / 5 * 2 = 40.
            prozentDeg = (100 / (afaMonate / 12)) * estg.Satz;

            // A full year of straight-line depreciation: basis 12000 over 60 remaining months
            // gives 12000 / 60 * 12 = 2400.
            abschrWertLin = (basis / afaBuchung.MonateRestnutzung) * 12;

            // At a 40 percent rate with a cap of 25, the declining amount for basis 12000 is 3000.
            if (prozentDeg <= estg.DegAfaMaxProzent)
            {
                abschrWertDeg = basis / new decimal(100) * prozentDeg;
            }
            else
            {
                abschrWertDeg = basis / new decimal(100) * estg.DegAfaMaxProzent;
            }

            // Only the acquisition period is prorated here. Note that this test compares
            // ZeitraumNummer even for income-tax assets.
            if (afaBuchung.ZeitraumNummer == anschaffungsZrNummer)
            {
                // Abschreibung für den ersten Zeitraum ist nur anteilig
                if (erstesJahr == AfaErstesJahr.Zeitanteilig)
                {
                    // Pro-rata months run from the acquisition month through the period's end
                    // month, inclusive. Acquisition in September with a December end gives 4, so
                    // 2400 becomes 800 and 3000 becomes 1000. afaMonate then holds the other 8
                    // months of the year.
                    rmMonateAbwAbschrzeitraum = zrEnde.Month - wg.Anschaffungsdatum.Month + 1;
                    afaMonate = 12 - rmMonateAbwAbschrzeitraum;

                    abschrWertLin = (abschrWertLin / 12) * rmMonateAbwAbschrzeitraum;
                    abschrWertDeg = (abschrWertDeg / 12) * rmMonateAbwAbschrzeitraum;
                }
                else if (erstesJahr == AfaErstesJahr.Vereinfachung)
                {
                    // Under the simplification rule, an acquisition after June gets half a year
                    // (2400 becomes 1200), while an earlier acquisition keeps the full year.
                    if (wg.Anschaffungsdatum.Month > 6)
                    {
                        rmMonateAbwAbschrzeitraum = 6;
                        afaMonate = 12 - rmMonateAbwAbschrzeitraum;

                        abschrWertLin = (abschrWertLin / 12) * rmMonateAbwAbschrzeitraum;
                        abschrWertDeg = (abschrWertDeg / 12) * rmMonateAbwAbschrzeitraum;
                    }
                }
            }

            // With less than a year of life left, the last year is prorated according to the
            // first-year rule.
            if (afaBuchung.MonateRestnutzung < 12 && afaBuchung.MonateRestnutzung > 0)
            {
                // Folgezeitraum -> Restnutzungsdauer < 12 --> Restnutzungsdauer greift
                if (erstesJahr == AfaErstesJahr.Unbekannt)
                {
                    // With the first-year rule Unbekannt, both amounts shrink to the remaining
                    // months and are capped at the year-end residual. 2400 with 5 months left
                    // gives 1000.
                    abschrWertLin = (abschrWertLin / 12) * afaBuchung.MonateRestnutzung;
                    abschrWertDeg = (abschrWertDeg / 12) * afaBuchung.MonateRestnutzung;

                    if (abschrWertLin > afaBuchung.RestbuchwertEndeW)
                    {
                        abschrWertLin = afaBuchung.RestbuchwertEndeW;
                    }

                    if (abschrWertDeg > afaBuchung.RestbuchwertEndeW)
                    {
                        abschrWertDeg = afaBuchung.RestbuchwertEndeW;
                    }

                    // Evtl. im letzten Jahr noch einen Euro berücksichtigen und beachten, dass der Erinnerungswert erreicht wird
                    if (erinnerungswert == AfaErinnerungswert.man1Eur)
                    {
                        // man1Eur books one less in this last year so that one unit stays on the
                        // books.
                        abschrWertLin = abschrWertLin - decimal.One;
                        abschrWertDeg = abschrWertDeg - decimal.One;
                    }

                    // Sets the booking's MonateRestnutzung to zero. A further call with the same
                    // booking object therefore returns 0 at the first check.
                    afaBuchung.MonateRestnutzung = afaBuchung.MonateRestnutzung - afaBuchung.MonateRestnutzung;
                }
                else if (erstesJahr == AfaErstesJahr.Zeitanteilig)
                {
                    // A pro-rata final year takes the months the first year left out: acquisition
                    // in September with a December end gives 12 - 4 = 8, so 2400 becomes 1600,
                    // capped at the year-end residual.
                    rmMonateAbwAbschrzeitraum = zrEnde.Month - wg.Anschaffungsdatum.Month + 1;
                    afaMonate = 12 - rmMonateAbwAbschrzeitraum;

                    abschrWertLin = (abschrWertLin / 12) * afaMonate;
                    abschrWertDeg = (abschrWertDeg / 12) * afaMonate;

                    if (abschrWertLin > afaBuchung.RestbuchwertEndeW)
                    {
                        abschrWertLin = afaBuchung.RestbuchwertEndeW;
                    }

                    if (abschrWertDeg > afaBuchung.RestbuchwertEndeW)
                    {
                        abschrWertDeg = afaBuchung.RestbuchwertEndeW;
                    }

                    if (abschrWertLin > decimal.Zero && erinnerungswert == AfaErinnerungswert.man1Eur)
                    {
                        abschrWertLin = abschrWertLin - decimal.One;
                    }

                    if (abschrWertDeg > decimal.Zero && erinnerungswert == AfaErinnerungswert.man1Eur)
                    {
                        abschrWertDeg = abschrWertDeg - decimal.One;
                    }
                }
                else if (erstesJahr == AfaErstesJahr.Vereinfachung)
                {
                    // Under the simplification rule, an acquisition before July keeps the full
                    // amount less one unit for man1Eur. A later acquisition takes the remaining 6
                    // months, so 2400 becomes 1200.
                    if (wg.Anschaffungsdatum.Month < 7)
                    {
                        if (erinnerungswert == AfaErinnerungswert.man1Eur)
                        {
                            abschrWertLin = abschrWertLin - decimal.One;
                            abschrWertDeg = abschrWertDeg - decimal.One;
                        }
                    }
                    else
                    {
                        rmMonateAbwAbschrzeitraum = 6;
                        afaMonate = 12 - rmMonateAbwAbschrzeitraum;

                        abschrWertLin = (abschrWertLin / 12) * afaMonate;
                        abschrWertDeg = (abschrWertDeg / 12) * afaMonate;

                        // Evtl. im letzten Jahr noch einen Euro berücksichtigen und beachten, dass der Erinnerungswert erreicht wird
                        if (erinnerungswert == AfaErinnerungswert.man1Eur)
                        {
                            abschrWertLin = abschrWertLin - decimal.One;
                            abschrWertDeg = abschrWertDeg - decimal.One;
                        }
                    }
                }
            }

            // Ties go to straight-line, tagged NormaleAfa. A larger declining amount is tagged
            // NachgeholteAfa.
            if (abschrWertLin >= abschrWertDeg)
            {
                abschr = abschrWertLin;
                artAfa = ArtenAfa.NormaleAfa;
            }
            else
            {
                abschr = abschrWertDeg;
                artAfa = ArtenAfa.NachgeholteAfa;
            }

            abschr = Glaetten(basis, abschr, afaBuchung.AfaKum, afaBuchung.BuchwertAktuell);

            return abschr;
        }

        /// <summary>
        /// Glättung des Abschreibungsbetrags auf volle Euro unter Berücksichtigung der Nachkommastellen des Buchwerts
        /// </summary>        
        private static decimal Glaetten(decimal basis, decimal abschreibung, decimal kumAfa, decimal buchwertAktuell)
        {
            // A zero amount returns 0 straight away, before any rounding.
            decimal betrag = 0;

            if (abschreibung == decimal.Zero)
            {
                return betrag;
            }

            decimal nachkommastellen = 0;
            decimal deciCentWertAP = 0;
            decimal bwNachkommastellen = 0;

            // (Int32) truncates toward zero, so these lines give the fractional parts: 1250.40
            // gives 0.40. A value outside the Int32 range makes the cast throw an
            // OverflowException.
            nachkommastellen = basis - (Int32)basis;
            deciCentWertAP = abschreibung - (Int32)abschreibung;
            bwNachkommastellen = buchwertAktuell - (Int32)buchwertAktuell;

            // The fraction added at the end comes from the book value, and it is 0 when the book
            // value is whole.
            if (bwNachkommastellen == decimal.Zero)
            {
                nachkommastellen = 0;
            }
            else
            {
                nachkommastellen = bwNachkommastellen;
            }

            if (nachkommastellen > decimal.Zero && deciCentWertAP > nachkommastellen)
            {
                betrag = Math.Ceiling(abschreibung) + nachkommastellen;
            }

            // The result is the amount rounded up to whole units, plus the book value's fraction.
            // An amount of 1250.40 with a book value of 8749.60 gives 1251 + 0.60 = 1251.60, and
            // with a whole book value it gives 1251.
            if (nachkommastellen == decimal.Zero)
            {
                betrag = Math.Ceiling(abschreibung);
            }
            else
            {
                betrag = Math.Ceiling(abschreibung);
                betrag += nachkommastellen;
            }

            return betrag;
        }
        #endregion

    }
}
