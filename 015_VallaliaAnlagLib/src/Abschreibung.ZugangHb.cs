/*
 * Builds commercial-balance (Hb) depreciation bookings for the asset held in the instance field wg
 * from incoming Fibu bookings: additions, subsidy transfers that reduce the book value,
 * balance-sheet value changes and manual adjustments, and it recalculates remaining useful life.
 * Each Create method picks a predecessor booking (the passed booking, an earlier addition or
 * transfer, or the previous period's depreciation), and some first backfill a missing prior-period
 * depreciation through CheckCreateAbschreibungVorjahr. It then copies AHK, cumulative depreciation
 * and book values forward into a new AfaBuchung and appends it with wg.AddAfaBuchungHb. Where
 * hgb.Folgejahre names a method, the matching GetAbschreibung strategy is called, which updates
 * the shared fields artAbschreibung and abgeschriebeneMonate by reference. The tax-side twin
 * SetNeuRestnutzungsdauerSb works on estg instead of hgb.
 */
namespace Vallalia.Anlag.Lib;

using System;

using Vallalia.Core;
using Vallalia.DALC;
using Vallalia.Rechnungswesen;


/// <summary>
/// Erstellt Abschreibungen reiner D-Mandant
/// </summary>
internal partial class Abschreibung
{
    /// <summary>
    /// Records an addition to the asset and throws when no predecessor booking is passed. The new
    /// AHK is the base booking's AHK plus the net amount, and the book value rises by the same
    /// amount. For example, a base AHK of 10000 and a Zugang of 2000 give AHK 12000, and a base
    /// book value of 7000 becomes 9000. The branch depends on whether the period start lies inside
    /// the acquisition period.
    /// </summary>
    private void CreateZugangHB(AfaBuchung afaBuchung, AfaAccessFibuBuchung fibuBuchung, AfaZeitraum zr, AfaZeitraum anschaffungZr,
        AfaBuchung afaBuchungAnschaffung, AfaErstesJahr erstesJahr, AfaErinnerungswert erinnerung)
    {
        if (afaBuchung is not null)
        {
            AfaBuchung lastZugang;
            AfaBuchung afaBuchungNew;
            // Acquisition-period branch. The base is an earlier addition found for this period,
            // else the last transfer in the period, else the acquisition booking itself.
            if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, zr.Beginn))
            {
                // Queried with the period start and the Fibu booking date. A hit becomes the
                // source of every carried-forward value below.
                lastZugang = wg.GetLastZugangHbMinderungAHK(zr.Beginn, fibuBuchung.Datum);
                if (lastZugang is null)
                {
                    // This fallback searches the whole period from zr.Beginn to zr.Ende, not only
                    // up to the booking date.
                    lastZugang = lastZugang = wg.BuchungHbCollection.FindLetztenUebertragWg(zr.Beginn, zr.Ende);
                }

                afaBuchungNew = new AfaBuchung
                {
                    Wirtschaftsgut = wg,
                    Zugang = fibuBuchung.NettoBetrag,
                    ZeitraumNummer = (int)fibuBuchung.ZrNr,
                    Buchungsdatum = fibuBuchung.Datum
                };
                // With no earlier addition, the values come from the acquisition booking, but the
                // opening book value comes from the passed afaBuchung.
                if (lastZugang is null)
                {
                    afaBuchungNew.AHK = wg.AnschaffungsbuchungHb.AHK + afaBuchungNew.Zugang;
                    // The alternative AHK is only carried when the asset uses one. Otherwise it
                    // keeps the default of the new object.
                    if (wg.HasAlternativeAhkHb)
                    {
                        afaBuchungNew.AHKAlternativ = wg.AnschaffungsbuchungHb.AHKAlternativ + afaBuchungNew.Zugang;
                    }

                    afaBuchungNew.Restleistung = wg.AnschaffungsbuchungHb.Restleistung;
                    afaBuchungNew.Gesamtleistung = wg.AnschaffungsbuchungHb.Gesamtleistung;
                    afaBuchungNew.MonateRestnutzung = wg.AnschaffungsbuchungHb.MonateRestnutzung;
                    afaBuchungNew.RestbuchwertBeginnWj = afaBuchung.RestbuchwertBeginnWj;
                }
                else
                {
                    afaBuchungNew.AHK = lastZugang.AHK + afaBuchungNew.Zugang;
                    if (wg.HasAlternativeAhkHb)
                    {
                        afaBuchungNew.AHKAlternativ = lastZugang.AHKAlternativ + afaBuchungNew.Zugang;
                    }

                    afaBuchungNew.Restleistung = lastZugang.Restleistung;
                    afaBuchungNew.Gesamtleistung = lastZugang.Gesamtleistung;
                    afaBuchungNew.MonateRestnutzung = lastZugang.MonateRestnutzung;
                    afaBuchungNew.RestbuchwertBeginnWj = lastZugang.RestbuchwertBeginnWj;
                }

                // If the new booking and the passed booking fall in different periods, the passed
                // booking's current AHK becomes the original AHK. Within one period the earlier
                // original value is kept, so all additions in that period refer to the same
                // figure. Example: AHK 10000 booked last year, then an addition this year gives an
                // AHKUrspruenglich of 10000.
                if (!AfaZeitraum.IsSameZeitraum(wg.StammMandant.ZeitraumCollection, afaBuchungNew.Buchungsdatum, afaBuchung.Buchungsdatum))
                {
                    afaBuchungNew.AHKUrspruenglich = afaBuchung.AHK;
                }
                else
                {
                    afaBuchungNew.AHKUrspruenglich = afaBuchung.AHKUrspruenglich;
                }

                // The end value starts at the full new AHK and is later reduced by AfaLaufend.
                // Because AfaLaufend is set to 0 before that subtraction, it stays equal to AHK.
                afaBuchungNew.RestbuchwertEndeW = afaBuchungNew.AHK;
                afaBuchungNew.Buchungsherkunft = fibuBuchung.BuchungsArt;
                afaBuchungNew.Erfassungsnummer = (int)fibuBuchung.Erfassungsnummer;
                afaBuchungNew.Buchungstext = fibuBuchung.ErfText;
                afaBuchungNew.IAB = Decimal.Zero;
                afaBuchungNew.ZeitraumNummer = (int)fibuBuchung.ZrNr;
                afaBuchungNew.ZuschreibungenWj = Decimal.Zero;
                afaBuchungNew.AfaBuchungsart = fibuBuchung.AfaWgBuchungsart;
                afaBuchungNew.AnzahlKorrektur = fibuBuchung.AnzahlKorrekturen;

                if (sonderafa is not null)
                {
                    afaBuchungNew.SonderafaGebucht = afaBuchung.SonderafaGebucht;
                    // The special depreciation total is recomputed on the increased AHK. The Int32
                    // cast truncates toward zero and throws OverflowException when out of range.
                    // Example: (12000 − 1000) × 20 / 100 = 2200, and a result of 2200.75 would
                    // become 2200.
                    afaBuchungNew.SonderafaGesamt = (Decimal)((Int32)((afaBuchungNew.AHK - wg.GetAbzugsbetrag(zr.Beginn)) * sonderafa.DegAfaMaxProzent / 100));
                    afaBuchungNew.SonderafaRest = afaBuchungNew.SonderafaGesamt - afaBuchungNew.SonderafaGebucht;
                    afaBuchungNew.SonderafaStichtag = afaBuchung.SonderafaStichtag;
                }

                // Chooses the strategy by hgb.Folgejahre, using the acquisition booking as base in
                // this branch. For any other value, including Keine, no strategy is called and
                // artAbschreibung keeps its previous value.
                if (hgb.Folgejahre == ArtenAfa.Degressiv)
                {
                    afaBuchungNew.AfaLaufend = Degressiv.GetAbschreibung(wg.AnschaffungsbuchungHb, afaBuchungNew, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref this.artAbschreibung, ref this.abgeschriebeneMonate);
                }
                else if (hgb.Folgejahre == ArtenAfa.Linear)
                {
                    afaBuchungNew.AfaLaufend = Linear.GetAbschreibung(wg.AnschaffungsbuchungHb, afaBuchungNew, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref this.artAbschreibung, ref this.abgeschriebeneMonate);
                }
                else if (hgb.Folgejahre == ArtenAfa.WechselDegLin)
                {
                    afaBuchungNew.AfaLaufend = DegressivLinear.GetAbschreibung(wg.AnschaffungsbuchungHb, afaBuchungNew, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref this.artAbschreibung, ref this.abgeschriebeneMonate);
                }
                else if (hgb.Folgejahre == ArtenAfa.Leistung)
                {
                    afaBuchungNew.AfaLaufend = Leistung.GetAbschreibung(wg.AnschaffungsbuchungHb, afaBuchungNew, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref this.artAbschreibung, ref this.abgeschriebeneMonate);
                }

                // The strategy's return value is overwritten here. The ref updates to
                // artAbschreibung and abgeschriebeneMonate remain and are stored into
                // Abschreibungsart below.
                afaBuchungNew.AfaLaufend = 0;
                // An addition adds no depreciation, so the cumulative depreciation is copied
                // unchanged from the base booking.
                if (lastZugang is not null)
                {
                    afaBuchungNew.AfaKum = lastZugang.AfaKum;
                }
                else
                {
                    afaBuchungNew.AfaKum = wg.AnschaffungsbuchungHb.AfaKum;
                }

                afaBuchungNew.Abschreibungsart = artAbschreibung;
                afaBuchungNew.BilanzBuchung = fibuBuchung.BilanzBuchung;
                if (lastZugang is null)
                {
                    afaBuchungNew.BuchwertAktuell = wg.AnschaffungsbuchungHb.BuchwertAktuell + afaBuchungNew.Zugang;
                }
                else
                {
                    afaBuchungNew.BuchwertAktuell = lastZugang.BuchwertAktuell + afaBuchungNew.Zugang;
                }

                // Runs after BuchwertAktuell is set, because the recalculation reads
                // BuchwertAktuell when no alternative AHK exists. Only building depreciation
                // triggers it.
                if (wg.AktuelleAfaArtHb.GebaeudeAfa)
                {
                    this.SetNeuRestnutzungsdauerHb(afaBuchungNew);
                }
                afaBuchungNew.RestbuchwertEndeW -= afaBuchungNew.AfaLaufend;

                wg.AddAfaBuchungHb(afaBuchungNew);
                // Zugang außerhalb Anschaffung
            }
            else
            {
                // Branch for a later period. The previous period must carry a depreciation booking
                // before the addition can build on it.
                AfaZeitraum previousZr = afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr);
                // check ob für Vorperiode abgeschrieben wurde, wenn nicht dann muss etzt die Vorperiode abgeschieben werden.
                if (previousZr is not null && hgb.Folgejahre != ArtenAfa.Keine && wg.AbschreibungHb(previousZr) is null)
                {
                    // The backfilled prior-period booking replaces afaBuchung as the predecessor.
                    afaBuchung = this.CheckCreateAbschreibungVorjahr(afaBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
                }

                lastZugang = wg.GetLastZugangHbMinderungAHK(zr.Beginn, fibuBuchung.Datum);
                // Without an earlier addition, the previous period's depreciation becomes the
                // base. It is then overridden by a special depreciation booking and after that by
                // a depreciation-on-disposal booking, so the last match wins. Any of these lookups
                // may leave afaBuchung null.
                if (lastZugang is null && previousZr is not null)
                {
                    afaBuchung = wg.AbschreibungHb(previousZr);
                    if (wg.CheckHasBuchung(previousZr.Beginn, previousZr.Ende, AfaWgBuchungsart.SonderAfaAbschreibung, BetrachtungBilanz.Handelsbilanz))
                    {
                        afaBuchung = wg.FindBuchungHb(previousZr.Beginn, previousZr.Ende, AfaWgBuchungsart.SonderAfaAbschreibung);
                    }

                    if (wg.CheckHasBuchung(previousZr.Beginn, previousZr.Ende, AfaWgBuchungsart.AbschreibungAufgrundAbgang, BetrachtungBilanz.Handelsbilanz))
                    {
                        afaBuchung = wg.FindBuchungHb(previousZr.Beginn, previousZr.Ende, AfaWgBuchungsart.AbschreibungAufgrundAbgang);
                    }
                }

                if (afaBuchung is null)
                {
                    // Falls back to the last booking before the period start when there is no
                    // follow-up depreciation or when depreciation begins at or after this period.
                    if (hgb.Folgejahre == ArtenAfa.Keine || wg.BeginnAbschreibung >= zr.Beginn)
                    {
                        afaBuchung = wg.LetzteBuchungHb(zr.Beginn);
                    }
                }

                // Any other null case uses the same fallback, so afaBuchung holds whatever
                // LetzteBuchungHb returns from here on.
                if (afaBuchung is null)
                {
                    afaBuchung = wg.LetzteBuchungHb(zr.Beginn);
                }

                afaBuchungNew = new Vallalia.Rechnungswesen.AfaBuchung
                {
                    Wirtschaftsgut = wg,
                    ZeitraumNummer = (int)fibuBuchung.ZrNr,
                    Zugang = fibuBuchung.NettoBetrag,
                    Buchungsdatum = fibuBuchung.Datum
                };

                if (lastZugang is null)
                {
                    afaBuchungNew.AHK = afaBuchung.AHK + afaBuchungNew.Zugang;
                    if (wg.HasAlternativeAhkHb)
                    {
                        afaBuchungNew.AHKAlternativ = afaBuchung.AHKAlternativ + afaBuchungNew.Zugang;
                    }

                    afaBuchungNew.AfaKum = afaBuchung.AfaKum;
                    afaBuchungNew.Restleistung = afaBuchung.Restleistung;
                    afaBuchungNew.Gesamtleistung = afaBuchung.Gesamtleistung;
                    afaBuchungNew.MonateRestnutzung = afaBuchung.MonateRestnutzung;

                    // A takeover or company-formation booking dated in this period, with
                    // depreciation starting at or after the period start, keeps its own opening
                    // value.
                    if (afaBuchung is not null && wg.BeginnAbschreibung >= zr.Beginn
                        && (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Uebernahme || afaBuchung.AfaBuchungsart == AfaWgBuchungsart.GruendungKapitalgesellschaft)
                        && AfaZeitraum.IsDatuminZeitraum(zr, afaBuchung.Buchungsdatum))
                    {
                        afaBuchungNew.RestbuchwertBeginnWj = afaBuchung.RestbuchwertBeginnWj;
                    }
                    else
                    {
                        // Otherwise the opening value is the previous period's closing book value.
                        // Because of the else-if chain, special depreciation takes precedence over
                        // disposal depreciation, which takes precedence over regular depreciation.
                        if (previousZr != null)
                        {
                            AfaBuchung afaBuchungRestwert = null;
                            if (wg.CheckHasBuchung(previousZr.Beginn, previousZr.Ende, AfaWgBuchungsart.SonderAfaAbschreibung, BetrachtungBilanz.Handelsbilanz))
                            {
                                afaBuchungRestwert = wg.FindBuchungHb(previousZr.Beginn, previousZr.Ende, AfaWgBuchungsart.SonderAfaAbschreibung);
                            }
                            else if (wg.CheckHasBuchung(previousZr.Beginn, previousZr.Ende, AfaWgBuchungsart.AbschreibungAufgrundAbgang, BetrachtungBilanz.Handelsbilanz))
                            {
                                afaBuchungRestwert = wg.FindBuchungHb(previousZr.Beginn, previousZr.Ende, AfaWgBuchungsart.AbschreibungAufgrundAbgang);
                            }
                            else
                            {
                                afaBuchungRestwert = wg.AbschreibungHb(previousZr);
                            }

                            if (afaBuchungRestwert is not null)
                            {
                                afaBuchungNew.RestbuchwertBeginnWj = afaBuchungRestwert.BuchwertAktuell;
                            }
                            else
                            {
                                // No booking was found in the previous period, so the
                                // predecessor's current book value is used.
                                afaBuchungNew.RestbuchwertBeginnWj = afaBuchung.BuchwertAktuell;
                            }
                        }
                        else
                        {
                            // With no previous period, the predecessor's current book value serves
                            // as the opening value.
                            afaBuchungNew.RestbuchwertBeginnWj = afaBuchung.BuchwertAktuell;
                        }
                    }
                }
                else
                {
                    // An earlier addition in this period is the base, and its opening value passes
                    // through unchanged.
                    afaBuchungNew.AHK = lastZugang.AHK + afaBuchungNew.Zugang;
                    if (wg.HasAlternativeAhkHb)
                    {
                        afaBuchungNew.AHKAlternativ = lastZugang.AHKAlternativ + afaBuchungNew.Zugang;
                    }

                    afaBuchungNew.AfaKum = lastZugang.AfaKum;
                    afaBuchungNew.Restleistung = lastZugang.Restleistung;
                    afaBuchungNew.Gesamtleistung = lastZugang.Gesamtleistung;
                    afaBuchungNew.MonateRestnutzung = lastZugang.MonateRestnutzung;
                    afaBuchungNew.RestbuchwertBeginnWj = lastZugang.RestbuchwertBeginnWj;
                }

                // Uses the same original-AHK rule as the acquisition branch, compared against the
                // possibly replaced predecessor.
                if (!AfaZeitraum.IsSameZeitraum(wg.StammMandant.ZeitraumCollection, afaBuchungNew.Buchungsdatum, afaBuchung.Buchungsdatum))
                {
                    afaBuchungNew.AHKUrspruenglich = afaBuchung.AHK;
                }
                else
                {
                    afaBuchungNew.AHKUrspruenglich = afaBuchung.AHKUrspruenglich;
                }

                afaBuchungNew.RestbuchwertEndeW = afaBuchungNew.AHK;
                afaBuchungNew.Buchungsherkunft = fibuBuchung.BuchungsArt;
                afaBuchungNew.Erfassungsnummer = (int)fibuBuchung.Erfassungsnummer;
                afaBuchungNew.Buchungstext = fibuBuchung.ErfText;
                afaBuchungNew.IAB = Decimal.Zero;
                afaBuchungNew.ZuschreibungenWj = Decimal.Zero;
                afaBuchungNew.AfaBuchungsart = fibuBuchung.AfaWgBuchungsart;
                afaBuchungNew.AnzahlKorrektur = fibuBuchung.AnzahlKorrekturen;
                if (sonderafa is not null)
                {
                    afaBuchungNew.SonderafaGebucht = afaBuchung.SonderafaGebucht;
                    afaBuchungNew.SonderafaGesamt = (Decimal)((Int32)((afaBuchungNew.AHK - wg.GetAbzugsbetrag(zr.Beginn)) * sonderafa.DegAfaMaxProzent / 100));
                    afaBuchungNew.SonderafaRest = afaBuchungNew.SonderafaGesamt - afaBuchungNew.SonderafaGebucht;
                    afaBuchungNew.SonderafaStichtag = afaBuchung.SonderafaStichtag;
                }

                // Here the predecessor afaBuchung, not the acquisition booking, is handed to the
                // strategy as base.
                if (hgb.Folgejahre == ArtenAfa.Degressiv)
                {
                    afaBuchungNew.AfaLaufend = Degressiv.GetAbschreibung(afaBuchung, afaBuchungNew, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref this.artAbschreibung, ref this.abgeschriebeneMonate);
                }
                else if (hgb.Folgejahre == ArtenAfa.Linear)
                {
                    afaBuchungNew.AfaLaufend = Linear.GetAbschreibung(afaBuchung, afaBuchungNew, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref this.artAbschreibung, ref this.abgeschriebeneMonate);
                }
                else if (hgb.Folgejahre == ArtenAfa.WechselDegLin)
                {
                    afaBuchungNew.AfaLaufend = DegressivLinear.GetAbschreibung(afaBuchung, afaBuchungNew, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref this.artAbschreibung, ref this.abgeschriebeneMonate);
                }
                else if (hgb.Folgejahre == ArtenAfa.Leistung)
                {
                    afaBuchungNew.AfaLaufend = Leistung.GetAbschreibung(afaBuchung, afaBuchungNew, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref this.artAbschreibung, ref this.abgeschriebeneMonate);
                }

                // As in the acquisition branch, only the ref side effects of the strategy call
                // survive.
                afaBuchungNew.AfaLaufend = 0;

                afaBuchungNew.Abschreibungsart = artAbschreibung;
                afaBuchungNew.BilanzBuchung = fibuBuchung.BilanzBuchung;
                if (lastZugang is null)
                {
                    afaBuchungNew.BuchwertAktuell = afaBuchung.BuchwertAktuell + afaBuchungNew.Zugang;
                }
                else
                {
                    afaBuchungNew.BuchwertAktuell = lastZugang.BuchwertAktuell + afaBuchungNew.Zugang;
                }

                if (wg.AktuelleAfaArtHb.GebaeudeAfa)
                {
                    this.SetNeuRestnutzungsdauerHb(afaBuchungNew);
                }
                afaBuchungNew.RestbuchwertEndeW -= afaBuchungNew.AfaLaufend;
                wg.AddAfaBuchungHb(afaBuchungNew);
            }
        }
        else
        {
            throw new Exception("Bisher keine Afa-Buchung vorhanden");
        }
    }

    /// <summary>
    /// Books a subsidy transfer that lowers the book value and throws unless the reason is
    /// Zuschuss. AHK stays unchanged, and the absolute net amount is stored as AHKAbzugsbetrag.
    /// Example: a book value of 8000 and a net amount of −1500 give a book value of 6500 and an
    /// AHKAbzugsbetrag of 1500.
    /// </summary>
    private void CreateUebertragAufWgHB(AfaBuchung afaBuchung, AfaAccessFibuBuchung fibuBuchung, AfaZeitraum zr, AfaZeitraum anschaffungZr,
        AfaBuchung afaBuchungAnschaffung, AfaErstesJahr erstesJahr, AfaErinnerungswert erinnerung)
    {
        if (afaBuchung is not null)
        {
            if (fibuBuchung.GrundAhkAbzug != AfaGrundAhkAbzug.Zuschuss)
            {
                // nur der Grund Zuschuss (R 6.5 (2) S.3 EStR) darf verbucht werde
                throw new Exception("Im Handelsrecht darf nur der Grund Zuschuss (R 6.5 (2) S. 3 EStR) verbucht werden");
            }

            // Queried with the period start and the booking date. A hit chains consecutive
            // transfers, so each one reduces the book value left by the previous one.
            AfaBuchung lastUebertag = wg.BuchungHbCollection.FindLetztenUebertragWg(zr.Beginn, fibuBuchung.Datum);
            // Outside the acquisition period, a missing prior-period depreciation is backfilled
            // first, provided a previous period exists.
            if (!AfaZeitraum.IsDatuminZeitraum(anschaffungZr, zr.Beginn))
            {
                AfaZeitraum previousZr = afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr);
                if (previousZr != null)
                {
                    AfaBuchung abweichenderBetragVorperiode = wg.AbschreibungHb(previousZr);
                    if (hgb.Folgejahre != ArtenAfa.Keine && abweichenderBetragVorperiode is null)
                    {
                        afaBuchung = this.CheckCreateAbschreibungVorjahr(afaBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
                    }
                }
            }

            Vallalia.Rechnungswesen.AfaBuchung afaBuchungNew = new Vallalia.Rechnungswesen.AfaBuchung();
            if (lastUebertag is null)
            {
                // Math.Abs makes the sign of the Fibu amount irrelevant, so the amount always
                // reduces the book value.
                afaBuchungNew.BuchwertAktuell = afaBuchung.BuchwertAktuell - Math.Abs(fibuBuchung.NettoBetrag);
            }
            else
            {
                afaBuchungNew.BuchwertAktuell = lastUebertag.BuchwertAktuell - Math.Abs(fibuBuchung.NettoBetrag);
            }

            afaBuchungNew.AHKAbzugsbetrag = Math.Abs(fibuBuchung.NettoBetrag);
            afaBuchungNew.AHK = afaBuchung.AHK;
            afaBuchungNew.AHKAlternativ = afaBuchung.AHKAlternativ;
            afaBuchungNew.ZeitraumNummer = (int)fibuBuchung.ZrNr;
            afaBuchungNew.AfaBuchungsart = fibuBuchung.AfaWgBuchungsart;
            afaBuchungNew.AnzahlKorrektur = fibuBuchung.AnzahlKorrekturen;
            afaBuchungNew.Buchungsdatum = fibuBuchung.Datum;
            if (!AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, afaBuchungNew.Buchungsdatum, afaBuchung.Buchungsdatum))
            {
                afaBuchungNew.AHKUrspruenglich = afaBuchung.AHK;
            }
            else
            {
                afaBuchungNew.AHKUrspruenglich = afaBuchung.AHKUrspruenglich;
            }

            // In the same period, the opening value comes from the acquisition booking when the
            // date lies in the acquisition period, and otherwise from the predecessor. Across
            // periods, the predecessor's current book value becomes the opening value.
            if (AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, afaBuchungNew.Buchungsdatum, afaBuchung.Buchungsdatum))
            {
                if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, afaBuchungNew.Buchungsdatum))
                {
                    afaBuchungNew.RestbuchwertBeginnWj = wg.AnschaffungsbuchungHb.RestbuchwertBeginnWj;
                }
                else
                {
                    afaBuchungNew.RestbuchwertBeginnWj = afaBuchung.RestbuchwertBeginnWj;
                }
            }
            else
            {
                afaBuchungNew.RestbuchwertBeginnWj = afaBuchung.BuchwertAktuell;
            }

            afaBuchungNew.RestbuchwertEndeW = afaBuchungNew.AHK;
            afaBuchungNew.MonateRestnutzung = afaBuchung.MonateRestnutzung;
            afaBuchungNew.Wirtschaftsgut = wg;
            afaBuchungNew.GrundAhkAbzug = fibuBuchung.GrundAhkAbzug;
            // This chain has no Leistung case. For that method, and for Keine, no strategy is
            // called and AfaLaufend stays at its default.
            if (hgb.Folgejahre == ArtenAfa.Degressiv)
            {
                afaBuchungNew.AfaLaufend = Degressiv.GetAbschreibung(afaBuchung, afaBuchungNew, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref this.artAbschreibung, ref this.abgeschriebeneMonate);
            }
            else if (hgb.Folgejahre == ArtenAfa.Linear)
            {
                afaBuchungNew.AfaLaufend = Linear.GetAbschreibung(afaBuchung, afaBuchungNew, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref this.artAbschreibung, ref this.abgeschriebeneMonate);
            }
            else if (hgb.Folgejahre == ArtenAfa.WechselDegLin)
            {
                afaBuchungNew.AfaLaufend = DegressivLinear.GetAbschreibung(afaBuchung, afaBuchungNew, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref this.artAbschreibung, ref this.abgeschriebeneMonate);
            }

            // Here the subtraction comes before AfaLaufend is reset, so the end value is AHK minus
            // the computed depreciation.
            afaBuchungNew.RestbuchwertEndeW -= afaBuchungNew.AfaLaufend;
            afaBuchungNew.AfaLaufend = 0;
            afaBuchungNew.Abschreibungsart = artAbschreibung;
            afaBuchungNew.Buchungsherkunft = fibuBuchung.BuchungsArt;
            afaBuchungNew.Erfassungsnummer = (int)fibuBuchung.Erfassungsnummer;
            // Cumulative depreciation is taken from afaBuchung, which may be the backfilled
            // prior-period booking.
            afaBuchungNew.AfaKum = afaBuchung.AfaKum;
            afaBuchungNew.BilanzBuchung = fibuBuchung.BilanzBuchung;
            wg.AddAfaBuchungHb(afaBuchungNew);
        }
        else
        {
            throw new Exception("Bisher keine Afa-Buchung vorhanden");
        }
    }

    /// <summary>
    /// Books a balance-sheet value change whose figures come directly from the Fibu booking and are
    /// dated at the period start. With no follow-up method, the last booking up to the Fibu date
    /// serves as predecessor. Otherwise the method returns without booking when the previous period
    /// has no depreciation.
    /// </summary>
    private void CreateAenderungBpHB(AfaBuchung afaBuchung, AfaAccessFibuBuchung fibuBuchung, AfaZeitraum zr)
    {
        // Does nothing when the commercial depreciation settings are missing.
        if (hgb is null)
        {
            return;
        }

        if (hgb.Folgejahre == ArtenAfa.Keine)
        {
            if (afaBuchung is null)
            {
                afaBuchung = wg.LetzteBuchungHb(fibuBuchung.Datum);
            }
        }
        else
        {
            if (wg.AbschreibungHb(afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr)) is null)
            {
                return;
            }
        }

        // Reached with a null predecessor only when the Keine path found no booking either.
        if (afaBuchung is null)
        {
            throw new Exception("Bisher keine Afa-Buchung vorhanden");
        }

        // Opening value, current book value and end value all take the Fibu Restbuchwert. Only the
        // alternative AHK and the depreciation type come from the predecessor.
        AfaBuchung afaBuchungNew = new AfaBuchung
        {
            AHK = fibuBuchung.Betrag,
            AHKAbzugsbetrag = fibuBuchung.AhkAbzugsbetrag,
            AHKUrspruenglich = fibuBuchung.Betrag,
            AfaKum = fibuBuchung.AfaKumuliert,
            SonderafaGebucht = fibuBuchung.SonderAfaKumuliert,
            BuchwertAktuell = fibuBuchung.Restbuchwert,
            AHKAlternativ = afaBuchung.AHKAlternativ,
            RestbuchwertBeginnWj = fibuBuchung.Restbuchwert,
            MonateRestnutzung = fibuBuchung.Restnutzungsdauer,
            Buchungsdatum = zr.Beginn,
            Abschreibungsart = afaBuchung.Abschreibungsart,
            AfaLaufend = 0,
            Buchungsherkunft = fibuBuchung.BuchungsArt,
            RestbuchwertEndeW = fibuBuchung.Restbuchwert
        };
        if (sonderafa is not null)
        {
            afaBuchungNew.SonderafaGebucht = fibuBuchung.SonderAfaKumuliert;
            // The special depreciation total is recalculated from the new AHK, with the same Int32
            // truncation as in the other methods.
            afaBuchungNew.SonderafaGesamt = (Decimal)((Int32)((afaBuchungNew.AHK - wg.GetAbzugsbetrag(zr.Beginn)) * sonderafa.DegAfaMaxProzent / 100));
            afaBuchungNew.SonderafaRest = afaBuchungNew.SonderafaGesamt - afaBuchungNew.SonderafaGebucht;
            afaBuchungNew.SonderafaStichtag = afaBuchung.SonderafaStichtag;
        }

        afaBuchungNew.Wirtschaftsgut = wg;
        afaBuchungNew.ZeitraumNummer = (int)fibuBuchung.ZrNr;
        afaBuchungNew.AfaBuchungsart = fibuBuchung.AfaWgBuchungsart;
        afaBuchungNew.AnzahlKorrektur = fibuBuchung.AnzahlKorrekturen;
        afaBuchungNew.BilanzBuchung = fibuBuchung.BilanzBuchung;
        afaBuchungNew.GrundAhkAbzug = fibuBuchung.GrundAhkAbzug;
        // A master-data change is attached only when its Grunddaten flag is set and it takes
        // effect on or before the booking date. Here that date is the period start.
        AfaWirtschaftsgutChanges change = wg.GetChangeAtZeitpunkt(zr.Beginn, zr.Ende);
        if (change is not null && change.ChangedTyp.HasFlag(AfaWgChangedTyp.Grunddaten))
        {
            if (afaBuchungNew.Buchungsdatum >= change.GeaendertAb)
            {
                afaBuchungNew.WirtschaftsgutChange = change;
            }
        }

        wg.AddAfaBuchungHb(afaBuchungNew);

    }

    /// <summary>
    /// Books a manual adjustment from the Fibu values and throws without a predecessor. Unlike the
    /// other methods, the correction amount LfdAfaKorrektur stays in AfaLaufend, and the origin is
    /// forced to Manuell.
    /// </summary>
    private void CreateManuelleAfaAnpassungHB(AfaBuchung afaBuchung, AfaAccessFibuBuchung fibuBuchung, AfaZeitraum zr, AfaZeitraum anschaffungZr,
        AfaBuchung afaBuchungAnschaffung, AfaErstesJahr erstesJahr, AfaErinnerungswert erinnerung)
    {
        if (afaBuchung is null)
        {
            throw new Exception("Bisher keine Afa-Buchung vorhanden");
        }

        AfaZeitraum previousZr = afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr);
        if (previousZr != null)
        {
            // The backfill is skipped when the acquisition booking lies in the current period,
            // because no prior-period depreciation is expected then.
            if (hgb.Folgejahre != ArtenAfa.Keine && !AfaZeitraum.IsDatuminZeitraum(zr, wg.AnschaffungsbuchungHb.Buchungsdatum))
            {
                if (wg.AbschreibungHb(previousZr) is null)
                {
                    afaBuchung = this.CheckCreateAbschreibungVorjahr(afaBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
                }
            }
        }

        AfaBuchung afaBuchungNew = new AfaBuchung
        {
            AHK = fibuBuchung.Betrag,
            AHKAbzugsbetrag = fibuBuchung.AhkAbzugsbetrag,
            AHKUrspruenglich = afaBuchung.AHKUrspruenglich,
            AfaKum = fibuBuchung.AfaKumuliert,
            SonderafaGebucht = fibuBuchung.SonderAfaKumuliert,
            BuchwertAktuell = fibuBuchung.Restbuchwert,
            RestbuchwertBeginnWj = fibuBuchung.BuchwertBeginn,
            MonateRestnutzung = fibuBuchung.Restnutzungsdauer,
            Buchungsdatum = fibuBuchung.Datum,
            Abschreibungsart = afaBuchung.Abschreibungsart,
            AfaLaufend = fibuBuchung.LfdAfaKorrektur,
            Buchungsherkunft = Buchungsarten.Manuell,
            RestbuchwertEndeW = fibuBuchung.Restbuchwert,
            Buchungstext = fibuBuchung.ErfText
        };
        if (sonderafa is not null)
        {
            afaBuchungNew.SonderafaGebucht = fibuBuchung.SonderAfaKumuliert;
            afaBuchungNew.SonderafaGesamt = (Decimal)((Int32)((afaBuchungNew.AHK - wg.GetAbzugsbetrag(zr.Beginn)) * sonderafa.DegAfaMaxProzent / 100));
            afaBuchungNew.SonderafaRest = afaBuchungNew.SonderafaGesamt - afaBuchungNew.SonderafaGebucht;
            afaBuchungNew.SonderafaStichtag = afaBuchung.SonderafaStichtag;
        }

        afaBuchungNew.Wirtschaftsgut = wg;
        // The period number is derived from the booking date rather than taken from
        // fibuBuchung.ZrNr.
        afaBuchungNew.ZeitraumNummer = (int)wg.StammMandant.ZeitraumCollection.GetZrNrByDate(afaBuchungNew.Buchungsdatum);
        afaBuchungNew.AfaBuchungsart = fibuBuchung.AfaWgBuchungsart;
        afaBuchungNew.AnzahlKorrektur = fibuBuchung.AnzahlKorrekturen;
        afaBuchungNew.BilanzBuchung = fibuBuchung.BilanzBuchung;
        afaBuchungNew.GrundAhkAbzug = fibuBuchung.GrundAhkAbzug;
        // The change is compared against the Fibu booking date, so a change taking effect later in
        // the period is not attached.
        AfaWirtschaftsgutChanges change = wg.GetChangeAtZeitpunkt(zr.Beginn, zr.Ende);
        if (change is not null && change.ChangedTyp.HasFlag(AfaWgChangedTyp.Grunddaten))
        {
            if (afaBuchungNew.Buchungsdatum >= change.GeaendertAb)
            {
                afaBuchungNew.WirtschaftsgutChange = change;
            }
        }

        wg.AddAfaBuchungHb(afaBuchungNew);
    }

    /// <summary>
    /// Berechnet die Restnutzungsdauer der Buchung neu, wenn Folgejahre = Linear ist
    /// </summary>
    private void SetNeuRestnutzungsdauerHb(AfaBuchung buch)
    {
        Decimal abschreibungsbetrag = 0.0M;
        Decimal variabel = 0.0M;
        int restnutzung = 0;

        // A zero rate returns early, which avoids the division by abschreibungsbetrag below.
        if (hgb.DegAfaMaxProzent == 0)
        {
            return;
        }

        if (hgb.Folgejahre == ArtenAfa.Linear)
        {
            if (buch.AfaBuchungsart == AfaWgBuchungsart.Zuschreibung)
            {
                // The ternary binds weaker than the addition, so ZuschreibungenWj is only added
                // when the alternative AHK is 0.
                abschreibungsbetrag = ((buch.AHKAlternativ != 0.0M) ? buch.AHKAlternativ : buch.AHK + buch.ZuschreibungenWj) * (hgb.DegAfaMaxProzent / 100.0M);
            }
            else if (buch.AfaBuchungsart == AfaWgBuchungsart.AbschreibungAufgrundAbgang)
            {
                abschreibungsbetrag = ((buch.AHKAlternativ != 0.0M) ? buch.AHKAlternativ : buch.AHK - buch.AusserPlanAfA) * (hgb.DegAfaMaxProzent / 100.0M);
            }
            else if (buch.AfaBuchungsart == AfaWgBuchungsart.Zugang)
            {
                abschreibungsbetrag = ((buch.AHKAlternativ != 0.0M) ? buch.AHKAlternativ : buch.AHK) * (hgb.DegAfaMaxProzent / 100.0M);
            }
            else
            {
                abschreibungsbetrag = ((buch.AHKAlternativ != 0.0M) ? buch.AHKAlternativ : buch.AHK) * (hgb.DegAfaMaxProzent / 100.0M);
            }

            // Months = value / annual amount × 12. Example: AHK 10000 at 10% gives 1000 per year,
            // and a book value of 7550 gives 7550 / 1000 × 12 = 90.6 months.
            if (abschreibungsbetrag > 0.0M)
            {
                if (buch.AHKAlternativ != 0.0M)
                {
                    variabel = buch.AHKAlternativ / abschreibungsbetrag * 12.0M;
                }
                else
                {
                    variabel = buch.BuchwertAktuell / abschreibungsbetrag * 12.0M;
                }
            }

            // The ceiling rounds partial months up, so 90.6 becomes 91. If parsing fails,
            // restnutzung stays 0, and only a positive result overwrites MonateRestnutzung.
            int.TryParse(Math.Ceiling(variabel).ToString(), out restnutzung);
            if (restnutzung > 0)
            {
                buch.MonateRestnutzung = restnutzung;
            }
        }
    }

    /// <summary>
    /// Tax-side twin of SetNeuRestnutzungsdauerHb, applying the same month formula with the estg
    /// settings to an AfaBuchungEStG.
    /// </summary>
    private void SetNeuRestnutzungsdauerSb(AfaBuchungEStG buch)
    {
        Decimal abschreibungsbetrag = 0.0M;
        Decimal variabel = 0.0M;
        int restnutzung = 0;

        if (estg.DegAfaMaxProzent == 0)
        {
            return;
        }

        if (estg.Folgejahre == ArtenAfa.Linear)
        {
            if (buch.AfaBuchungsart == AfaWgBuchungsart.Zuschreibung)
            {
                abschreibungsbetrag = ((buch.AHKAlternativ != 0.0M) ? buch.AHKAlternativ : buch.AHK + buch.ZuschreibungenWj) * (estg.DegAfaMaxProzent / 100.0M);
            }
            else if (buch.AfaBuchungsart == AfaWgBuchungsart.AbschreibungAufgrundAbgang)
            {
                abschreibungsbetrag = ((buch.AHKAlternativ != 0.0M) ? buch.AHKAlternativ : buch.AHK - buch.AusserPlanAfA) * (estg.DegAfaMaxProzent / 100.0M);
            }
            else if (buch.AfaBuchungsart == AfaWgBuchungsart.Zugang)
            {
                abschreibungsbetrag = ((buch.AHKAlternativ != 0.0M) ? buch.AHKAlternativ : buch.AHK) * (estg.DegAfaMaxProzent / 100.0M);
            }
            else
            {
                abschreibungsbetrag = ((buch.AHKAlternativ != 0.0M) ? buch.AHKAlternativ : buch.AHK) * (estg.DegAfaMaxProzent / 100.0M);
            }

            if (abschreibungsbetrag > 0.0M)
            {
                if (buch.AHKAlternativ != 0.0M)
                {
                    variabel = buch.AHKAlternativ / abschreibungsbetrag * 12.0M;
                }
                else
                {
                    variabel = buch.BuchwertAktuell / abschreibungsbetrag * 12.0M;
                }
            }

            // As on the Hb side, a zero or unparsable result leaves MonateRestnutzung unchanged.
            int.TryParse(Math.Ceiling(variabel).ToString(), out restnutzung);
            if (restnutzung > 0)
            {
                buch.MonateRestnutzung = restnutzung;
            }
        }
    }
}
