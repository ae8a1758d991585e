/*
 * Rebuilds an existing commercial-balance depreciation booking (buchungToChange) from a newer
 * reference booking (neueBuchung) for three events: a correction, an AHK change by a signed
 * Zugang, and a transfer out of the asset. Each update copies AHK values, sets the start-of-year
 * book value according to whether both bookings fall in the same period, and runs the configured
 * method in hgb.Folgejahre only to obtain the depreciation type in the shared artAbschreibung
 * field. It then zeroes AfaLaufend and carries over AfaKum. The AHK change and the transfer may
 * first call CheckCreateAbschreibungVorjahr to post a missing previous-period depreciation, and
 * they rebase on the booking that call returns. All methods read and write the class fields wg,
 * hgb, afaMandant, artAbschreibung and abgeschriebeneMonate.
 */
using Vallalia.Rechnungswesen;
using System;
using System.Data.SqlClient;

namespace Vallalia.Anlag.Lib
{
    internal partial class Abschreibung
    {
        private void UpdateKorrekturBilmogHB(AfaBuchung buchungToChange,
                                              AfaBuchung neueBuchung,
                                              AfaZeitraum zr,
                                              AfaZeitraum anschaffungZr,
                                              AfaBuchung afaBuchungAnschaffung,
                                              AfaErstesJahr erstesJahr,
                                              AfaErinnerungswert erinnerung)
        {
            // Values come straight from neueBuchung with no Zugang adjustment, unlike the two
            // update methods below.
            buchungToChange.AHK = neueBuchung.AHK;

            if (wg.HasAlternativeAhkHb)
                buchungToChange.AHKAlternativ = neueBuchung.AHKAlternativ;

            // This check runs after the copy above, so when both flags are set the alternative AHK
            // ends as 0.
            if (wg.AlternativeAhkRemovedHb)
                buchungToChange.AHKAlternativ = 0;

            buchungToChange.AHKUrspruenglich = neueBuchung.AHKUrspruenglich;

            // Write-ups of this year are added on top, e.g. neueBuchung.BuchwertAktuell 8000 with
            // ZuschreibungenWj 500 gives 8500, which also becomes the end value.
            buchungToChange.BuchwertAktuell = neueBuchung.BuchwertAktuell + buchungToChange.ZuschreibungenWj;
            buchungToChange.RestbuchwertEndeW = buchungToChange.BuchwertAktuell;
            buchungToChange.MonateRestnutzung = neueBuchung.MonateRestnutzung;
            // Periods are matched by number here, whereas the other two updates match them by
            // booking dates through IsSameZeitraum.
            if (buchungToChange.ZeitraumNummer == neueBuchung.ZeitraumNummer)
            {
                // A start value of 0 on the reference booking is taken as unset, and its current
                // book value is used instead.
                if (neueBuchung.RestbuchwertBeginnWj == 0M)
                {
                    buchungToChange.RestbuchwertBeginnWj = neueBuchung.BuchwertAktuell;
                }
                else
                {
                    buchungToChange.RestbuchwertBeginnWj = neueBuchung.RestbuchwertBeginnWj;
                }
            }
            else
            {
                buchungToChange.RestbuchwertBeginnWj = neueBuchung.BuchwertAktuell;
            }
            // If Folgejahre matches none of the three methods, artAbschreibung keeps whatever
            // value the field already holds.
            if (hgb.Folgejahre == ArtenAfa.linFolgeDegr)
            {
                buchungToChange.AfaLaufend = Degressiv.GetAbschreibung(neueBuchung, buchungToChange, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
            }
            else if (hgb.Folgejahre == ArtenAfa.linFolgeLin)
            {
                buchungToChange.AfaLaufend = Linear.GetAbschreibung(neueBuchung, buchungToChange, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
            }
            else if (hgb.Folgejahre == ArtenAfa.WechselDegLin)
            {
                buchungToChange.AfaLaufend = DegressivLinear.GetAbschreibung(neueBuchung, buchungToChange, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
            }
            // The method call above is kept for its ref outputs: artAbschreibung is stored here,
            // while its returned amount is overwritten on the next line.
            buchungToChange.Abschreibungsart = artAbschreibung;
            buchungToChange.AfaLaufend = 0M;
            buchungToChange.AfaKum = neueBuchung.AfaKum;
            buchungToChange.RestbuchwertEndeW = buchungToChange.BuchwertAktuell;

            // Special depreciation and transfer amounts are reset, so this booking carries none of
            // them.
            buchungToChange.SonderafaGebucht = 0M;
            buchungToChange.SonderafaGesamt = 0M;
            buchungToChange.SonderafaRest = 0M;
            buchungToChange.Umbuchung = 0M;
            buchungToChange.Wirtschaftsgut = wg;
        }

        private void UpdateAHKMinderungHB(AfaBuchung buchungToChange,
                                                AfaBuchung neueBuchung,
                                                AfaZeitraum zr,
                                                AfaZeitraum anschaffungZr,
                                                AfaBuchung afaBuchungAnschaffung,
                                                AfaErstesJahr erstesJahr,
                                                AfaErinnerungswert erinnerung)
        {
            // A previous-period depreciation is created only if this period has no HB
            // depreciation, a previous period exists, the method is not rest, the acquisition date
            // lies outside zr and the previous period has no HB depreciation either.
            if (wg.AbschreibungHb(zr) == null)
            {
                AfaZeitraum previousZeitraum = afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr);

                if (previousZeitraum != null)
                {
                    if ((hgb.Folgejahre != ArtenAfa.rest) &&(!AfaZeitraum.IsDatuminZeitraum(zr, wg.AnschaffungsbuchungHb.Buchungsdatum)) && (wg.AbschreibungHb(previousZeitraum) == null))
                    {
                        // The result replaces neueBuchung as the base for every value below; a
                        // null result leaves buchungToChange untouched.
                        neueBuchung = CheckCreateAbschreibungVorjahr(neueBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
                        if (neueBuchung == null)
                            return;
                    }
                }
            }

            // Zugang is added with its sign, e.g. AHK 10000 with Zugang -2000 gives 8000.
            buchungToChange.AHK = neueBuchung.AHK + buchungToChange.Zugang;

            if (wg.HasAlternativeAhkHb)
                buchungToChange.AHKAlternativ = neueBuchung.AHKAlternativ + buchungToChange.Zugang;

            if (wg.AlternativeAhkRemovedHb)
                buchungToChange.AHKAlternativ = 0;

            // A reference booking dated before this period supplies its AHK as the original value;
            // one inside the period passes on its own original value.
            if (neueBuchung.Buchungsdatum < zr.Beginn)
            {
                buchungToChange.AHKUrspruenglich = neueBuchung.AHK;
            }
            else
            {
                buchungToChange.AHKUrspruenglich = neueBuchung.AHKUrspruenglich;
            }

            buchungToChange.IAB = neueBuchung.IAB;
				// If both bookings fall in one period, the start value comes from the acquisition
				// booking when that period is the acquisition period, otherwise from the reference
				// booking; across periods the reference booking's current book value becomes the
				// start value.
				if (AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, buchungToChange.Buchungsdatum, neueBuchung.Buchungsdatum))
				{
					if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, buchungToChange.Buchungsdatum))
					{
						buchungToChange.RestbuchwertBeginnWj = wg.AnschaffungsbuchungHb.RestbuchwertBeginnWj;
					}
					else
					{
						buchungToChange.RestbuchwertBeginnWj = neueBuchung.RestbuchwertBeginnWj;
					}
				}
				else
				{
					buchungToChange.RestbuchwertBeginnWj = neueBuchung.BuchwertAktuell;
            }

            buchungToChange.MonateRestnutzung = neueBuchung.MonateRestnutzung;
            // The book value moves by the same signed Zugang as the AHK.
            buchungToChange.BuchwertAktuell = neueBuchung.BuchwertAktuell + buchungToChange.Zugang;

            // As in the correction, only artAbschreibung from this call is used, since AfaLaufend
            // is reset right after.
            if (hgb.Folgejahre == ArtenAfa.linFolgeDegr)
            {
                buchungToChange.AfaLaufend = Degressiv.GetAbschreibung(neueBuchung, buchungToChange, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
            }
            else if (hgb.Folgejahre == ArtenAfa.linFolgeLin)
            {
                buchungToChange.AfaLaufend = Linear.GetAbschreibung(neueBuchung, buchungToChange, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
            }
            else if (hgb.Folgejahre == ArtenAfa.WechselDegLin)
            {
                buchungToChange.AfaLaufend = DegressivLinear.GetAbschreibung(neueBuchung, buchungToChange, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
            }
            buchungToChange.AfaLaufend = 0M;    //Nachtragung ist Afa für aktuelles Jahr.  
            buchungToChange.Abschreibungsart = artAbschreibung;
            buchungToChange.AfaKum = neueBuchung.AfaKum;
            // With AfaLaufend at 0, the end-of-year value equals the current book value.
            buchungToChange.RestbuchwertEndeW = buchungToChange.BuchwertAktuell;
            buchungToChange.Wirtschaftsgut = wg;
        }

        private void UpdateUebertragWgHB(AfaBuchung buchungToChange,
                                          AfaBuchung neueBuchung,
                                          AfaZeitraum zr,
                                          AfaZeitraum anschaffungZr,
                                          AfaBuchung afaBuchungAnschaffung,
                                          AfaErstesJahr erstesJahr,
                                          AfaErinnerungswert erinnerung)
        {
            // A transfer needs an existing reference booking; without one the else branch throws.
            if (neueBuchung != null)
            {
                if (wg.AbschreibungHb(zr) == null)
                {
                    AfaZeitraum previousZeitraum = afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr);

                    if (previousZeitraum != null)
                    {
                        if ((hgb.Folgejahre != ArtenAfa.rest) && (!AfaZeitraum.IsDatuminZeitraum(zr, wg.AnschaffungsbuchungHb.Buchungsdatum)) && (wg.AbschreibungHb(previousZeitraum) == null))
                        {
                            neueBuchung = CheckCreateAbschreibungVorjahr(neueBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
                            if (neueBuchung == null)
                                return;
                        }
                    }
                }

                // Math.Abs makes the sign of Zugang irrelevant: AHK 10000 with Zugang 3000 or
                // -3000 both give 7000.
                buchungToChange.AHK = neueBuchung.AHK - Math.Abs(buchungToChange.Zugang);

                if (wg.HasAlternativeAhkHb)
                    buchungToChange.AHKAlternativ = neueBuchung.AHKAlternativ - Math.Abs(buchungToChange.Zugang);

                if (wg.AlternativeAhkRemovedHb)
                    buchungToChange.AHKAlternativ = 0;

                // The book value is reduced by AHKAbzugsbetrag rather than by Zugang, so both
                // fields must be filled for a transfer.
                buchungToChange.BuchwertAktuell = neueBuchung.BuchwertAktuell - Math.Abs(buchungToChange.AHKAbzugsbetrag);
               
                    buchungToChange.AHKUrspruenglich = neueBuchung.AHKUrspruenglich;
                

                // Same start-value rule as in UpdateAHKMinderungHB.
                if (AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, buchungToChange.Buchungsdatum, neueBuchung.Buchungsdatum))
                {
                    if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, buchungToChange.Buchungsdatum))
                    {
                        buchungToChange.RestbuchwertBeginnWj = wg.AnschaffungsbuchungHb.RestbuchwertBeginnWj;
                    }
                    else
                    {
                        buchungToChange.RestbuchwertBeginnWj = neueBuchung.RestbuchwertBeginnWj;
                    }
                }
                else
                {
                    buchungToChange.RestbuchwertBeginnWj = neueBuchung.BuchwertAktuell;
                }

                #region Abschreibung
                // Unlike the other two updates, performance-based depreciation (Leistung) is also
                // handled here.
                if (hgb.Folgejahre == ArtenAfa.linFolgeDegr)
                {
                    buchungToChange.AfaLaufend = Degressiv.GetAbschreibung(neueBuchung, buchungToChange, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                }
                else if (hgb.Folgejahre == ArtenAfa.linFolgeLin)
                {
                    buchungToChange.AfaLaufend = Linear.GetAbschreibung(neueBuchung, buchungToChange, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                }
                else if (hgb.Folgejahre == ArtenAfa.WechselDegLin)
                {
                    buchungToChange.AfaLaufend = DegressivLinear.GetAbschreibung(neueBuchung, buchungToChange, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                }
                else if (hgb.Folgejahre == ArtenAfa.Leistung)
                {
                    buchungToChange.AfaLaufend = Leistung.GetAbschreibung(neueBuchung, buchungToChange, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                }
                #endregion

                buchungToChange.AfaLaufend = 0M;
                buchungToChange.Abschreibungsart = artAbschreibung;
                buchungToChange.RestbuchwertEndeW = buchungToChange.BuchwertAktuell;
                // Unplanned depreciation of this booking is added to the carried cumulative
                // amount, e.g. 4000 plus 1000 gives 5000.
                buchungToChange.AfaKum = neueBuchung.AfaKum + buchungToChange.AusserPlanAfA;
            }
            else
            {
                throw new Exception("Bisher keine Afa-Buchung vorhanden");
            }
        }

        /// <summary>
        /// Posts an HB depreciation for the period before zr and returns it as the new reference
        /// booking. It returns the input unchanged if there is no previous period or the asset is
        /// not to be depreciated at that period's end. The posting is dated at the previous
        /// period's end. It is based on the latest HB booking up to that date whenever the given
        /// booking is dated later. The result is re-read from wg and may be null, which makes
        /// callers abort.
        /// </summary>
        private AfaBuchung CheckCreateAbschreibungVorjahr(AfaBuchung afaBuchung, AfaZeitraum zr, AfaZeitraum anschaffungZr, AfaBuchung afaBuchungAnschaffung, AfaErstesJahr erstesJahr, AfaErinnerungswert erinnerung)
        {
            AfaZeitraum previousZeitraum;
            previousZeitraum = afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr);

            if (previousZeitraum != null)
            {
                if (!wg.CheckIsAbzuschreibenHb(previousZeitraum.Ende))
                {
                    return afaBuchung;
                }

                AfaAccessFibuBuchung fibuBuchung = new AfaAccessFibuBuchung();
                fibuBuchung.AfaWgBuchungsart = AfaWgBuchungsart.Abschreibung;
                fibuBuchung.Datum = previousZeitraum.Ende.Date;
                fibuBuchung.ZrNr = previousZeitraum.Nummer;
                fibuBuchung.BuchungHbSb = BetrachtungBilanz.Handelsbilanz;

                if (afaBuchung.Buchungsdatum > previousZeitraum.Ende)
                {
                    // A reference booking dated after the previous period cannot serve as its
                    // base, so the last HB booking on or before that period's end is used instead.
                    afaBuchung = wg.LetzteBuchungHb(previousZeitraum.Ende);

                }

                // The base booking is marked unchanged before it is passed to
                // CreateAbschreibungHB.
                afaBuchung.Changed = false;

                CreateAbschreibungHB(afaBuchung, fibuBuchung, previousZeitraum, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);

                // The booking just created is fetched from wg, so the caller continues from the
                // previous period's figures.
                afaBuchung = wg.AbschreibungHb(previousZeitraum);
            }
            return afaBuchung;
        }
    }
}
