/*
 * Turns one incoming AfaAccessFibuBuchung into an AfaBuchungEStG and appends it to the asset wg
 * through AddAfaBuchungSb. CreateSonderAfaSB continues from an earlier base booking and adds a
 * special-depreciation amount to it. Before doing so, it can create a missing previous-period
 * depreciation through CheckCreateAbschreibungVorjahr. CreateNeuSB, CreateEinlageSB and
 * CreateNeuUmbuchungSB instead open a booking from the fibu amounts, for a new acquisition, a
 * contribution and a transfer from a source asset. All methods share the class fields wg, estg,
 * afaMandant and sonderafa. The GetAbschreibungSB strategy calls write artAbschreibung and
 * abgeschriebeneMonate by ref, and the methods read those fields back afterwards.
 */
using Vallalia.Rechnungswesen;
using System;
using System.Collections.Generic;

namespace Vallalia.Anlag.Lib
{
    internal partial class Abschreibung
    {
        #region xxxMethoden

        /// <summary>
        /// Does nothing when afaBuchung is null. Otherwise it picks the base booking to continue
        /// from, builds a Sonderabschreibung booking on it and adds that booking to wg. It returns
        /// without a booking when CheckCreateAbschreibungVorjahr yields null. It throws when no
        /// base booking can be determined. The parameters afaBuchungAnschaffung, erstesJahr and
        /// erinnerung are only passed on to CheckCreateAbschreibungVorjahr.
        /// </summary>
        private void CreateSonderAfaSB(
            AfaBuchungEStG afaBuchung,
            AfaAccessFibuBuchung fibuBuchung,
            AfaZeitraum zr,
            AfaZeitraum anschaffungZr,
            AfaBuchungEStG afaBuchungAnschaffung,
            AfaErstesJahr erstesJahr,
            AfaErinnerungswert erinnerung)
        {
            if (afaBuchung != null)
            {
                // Assessment-year mode compares bookings by their ZeitraumEst year. The else
                // branch compares them by period, through the Zeitraum collection and the booking
                // dates.
                if (zr.IsVeranlagungsjahr)
                {
                    // A previous-year depreciation is needed only when all three hold: the asset
                    // depreciates in later years, the year is not the Sb acquisition year, and the
                    // preceding period has no Sb depreciation yet.
                    if (estg.Folgejahre != ArtenAfa.Keine && 
                        zr.Veranlagungsjahr != wg.AnschaffungsbuchungSb.ZeitraumEst &&
                        wg.AbschreibungSb(afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr)) == null)
                    {
                        // The returned booking replaces the base. A null result ends the method
                        // before any booking is added.
                        afaBuchung = CheckCreateAbschreibungVorjahr(
                            afaBuchung,
                            zr,
                            anschaffungZr,
                            afaBuchungAnschaffung,
                            erstesJahr,
                            erinnerung);
                        if (afaBuchung == null)
                        {
                            return;
                        }
                    }

                    // An acquisition booking from the same year is not used as the base. The last
                    // Sb booking up to the day before the fibu date is used instead. For a fibu
                    // date of the 15th, the search reaches up to the 14th.
                    if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Anschaffung &&
                        afaBuchung.ZeitraumEst == zr.Veranlagungsjahr)
                    {
                        afaBuchung = wg.LetzteBuchungSb(fibuBuchung.Datum.AddDays(-1));
                    }

                    // For a GWG booking of the same year, bookings that did not come from online
                    // entry are looked up in BuchungSbCollection. Online ones go through
                    // LetzteBuchungSb, with the same day-before cutoff.
                    if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Gwg &&
                        afaBuchung.ZeitraumEst == zr.Veranlagungsjahr)
                    {
                        if (afaBuchung.Buchungsherkunft != Buchungsarten.Online)
                        {
                            afaBuchung = wg.BuchungSbCollection.FindLetzeBuchung(fibuBuchung.Datum.AddDays(-1));
                        }
                        else
                        {
                            afaBuchung = wg.LetzteBuchungSb(fibuBuchung.Datum.AddDays(-1));
                        }
                    }
                }
                else
                {
                    // The previous-year check runs only when the period starts outside the
                    // acquisition period and a preceding period exists.
                    if (!AfaZeitraum.IsDatuminZeitraum(anschaffungZr, zr.Beginn))
                    {
                        var prevZeitraum = afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr);
                        if (prevZeitraum != null)
                        {
                            if (estg.Folgejahre != ArtenAfa.Keine && wg.AbschreibungSb(prevZeitraum) == null)
                            {
                                afaBuchung = CheckCreateAbschreibungVorjahr(
                                    afaBuchung,
                                    zr,
                                    anschaffungZr,
                                    afaBuchungAnschaffung,
                                    erstesJahr,
                                    erinnerung);
                                if (afaBuchung == null)
                                {
                                    return;
                                }
                            }
                        }
                    }

                    // An acquisition booking that falls into the same period as the fibu date is
                    // replaced by the last Sb booking before that date.
                    if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Anschaffung &&
                        AfaZeitraum.IsSameZeitraum(
                            afaMandant.ZeitraumCollection,
                            afaBuchung
                            .Buchungsdatum,
                            fibuBuchung.Datum))
                    {
                        afaBuchung = wg.LetzteBuchungSb(fibuBuchung.Datum.AddDays(-1));
                    }

                    // GWG and Sammelpost bases in the same period are replaced by a later lookup.
                    // There is a fallback when that lookup finds nothing.
                    if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Gwg ||
                        afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Sammelpost)
                    {
                        if (AfaZeitraum.IsSameZeitraum(
                            afaMandant.ZeitraumCollection,
                            afaBuchung.Buchungsdatum,
                            fibuBuchung.Datum))
                        {
                            if (afaBuchung.Buchungsherkunft != Buchungsarten.Online)
                            {
                                // The list position of the original base is saved before
                                // afaBuchung is overwritten, so that the fallback can still reach
                                // its neighbour.
                                int index = wg.BuchungSbCollection.List.IndexOf(afaBuchung);
                                afaBuchung = wg.BuchungSbCollection.FindLetzeBuchung(fibuBuchung.Datum.AddDays(-1));
                            
                                // The fallback applies only when the lookup returned null and the
                                // fibu date lies in the asset's acquisition period. It then takes
                                // the entry listed just before the original base. If the base sat
                                // at position 3, position 2 is used. If it sat at position 0 (or
                                // was not found), the bounds check fails, afaBuchung stays null,
                                // and the exception below is thrown.
                                if (afaBuchung == null &&
                                    AfaZeitraum.IsDatuminZeitraum(wg.Anschaffungszeitraum, fibuBuchung.Datum))
                                {
                                    index--;
                                    if (index >= 0 && index < wg.BuchungSbCollection.Count)
                                    {
                                        afaBuchung = wg.BuchungSbCollection.List[index];
                                    }
                                }
                            }
                            else
                            {
                                afaBuchung = wg.LetzteBuchungSb(fibuBuchung.Datum.AddDays(-1));
                            }
                        }
                    }
                }

                // Every path that reaches this point without a base booking ends here. The message
                // carries the asset number.
                if (afaBuchung == null)
                {
                    throw new Exception(
                        string.Format(
                            "Es konnte im Wirtschaftsgut {0} " +
                            "keine Basisbuchung ermittelt werden.",
                            wg.Nummer));
                }

                // The new booking starts with all change amounts at zero and copies its running
                // values from the base booking.
                var buch = new AfaBuchungEStG();
                buch.Abgang = 0m;
                buch.AendBetriebsprueferAHK = 0m;
                buch.AendBetriebsprueferRN = 0;
                buch.AfaAbgaengeWj = 0m;
                buch.AfaBeginnWj = afaBuchung.AfaBeginnWj;
                buch.AfaBuchungsart = AfaWgBuchungsart.Sonderabschreibung;
                buch.Buchungsherkunft = fibuBuchung.BuchungsArt;
                // The remaining performance is reduced by this year's performance. A base
                // Restleistung of 10000 and a Jahresleistung of 2500 give 7500.
                buch.Restleistung = afaBuchung.Restleistung - fibuBuchung.Jahresleistung;
                buch.Gesamtleistung = afaBuchung.Gesamtleistung;
                buch.Jahresleistung = fibuBuchung.Jahresleistung;
                buch.AHK = afaBuchung.AHK;
                // The alternative AHK is copied only for assets that keep one. Otherwise the
                // property keeps whatever the new object holds.
                if (wg.HasAlternativeAhkSb)
                {
                    buch.AHKAlternativ = afaBuchung.AHKAlternativ;
                }
                buch.ZeitraumNummer = (int) fibuBuchung.ZrNr;
                buch.ZeitraumEst = zr.Veranlagungsjahr;
                buch.Buchungsdatum = fibuBuchung.Datum;
                // When the new booking lies in a different period than the base, the base's AHK
                // becomes the original AHK; within the same period, the base's AHKUrspruenglich is
                // carried on. Outside ESt mode, "different period" is judged through the
                // StammMandant collection. In ESt mode it is judged by the ZeitraumEst year.
                if (!wg.StammMandant.IsEStModus)
                {
                    if (!AfaZeitraum.IsSameZeitraum(
                        wg.StammMandant.ZeitraumCollection,
                        buch.Buchungsdatum,
                        afaBuchung.Buchungsdatum))
                    {
                        buch.AHKUrspruenglich = afaBuchung.AHK;
                    }
                    else
                    {
                        buch.AHKUrspruenglich = afaBuchung.AHKUrspruenglich;
                    }
                }
                else if (buch.ZeitraumEst != afaBuchung.ZeitraumEst)
                {
                    buch.AHKUrspruenglich = afaBuchung.AHK;
                }
                else
                {
                    buch.AHKUrspruenglich = afaBuchung.AHKUrspruenglich;
                }
                buch.BuchwertAktuell = afaBuchung.BuchwertAktuell;
                buch.AnzahlKorrektur = afaBuchung.AnzahlKorrektur;
                buch.Erfassungsnummer = (int) fibuBuchung.Erfassungsnummer;
                buch.Buchungstext = fibuBuchung.ErfText;
                buch.IAB = afaBuchung.IAB;

                // Because && binds tighter than ||, this reads as (assessment year and same year)
                // or (not assessment year and same period). In that case the opening value comes
                // from the Sb acquisition booking inside the acquisition period, otherwise from
                // the base. In a later period, the base's current book value becomes the opening
                // value.
                if (zr.IsVeranlagungsjahr && buch.ZeitraumEst == afaBuchung.ZeitraumEst ||
                    !zr.IsVeranlagungsjahr &&
                    AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, buch.Buchungsdatum, afaBuchung.Buchungsdatum))
                {
                    if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, buch.Buchungsdatum))
                    {
                        buch.RestbuchwertBeginnWj = wg.AnschaffungsbuchungSb.RestbuchwertBeginnWj;
                    }
                    else
                    {
                        buch.RestbuchwertBeginnWj = afaBuchung.RestbuchwertBeginnWj;
                    }
                }
                else
                {
                    buch.RestbuchwertBeginnWj = afaBuchung.BuchwertAktuell;
                }
                buch.MonateRestnutzung = afaBuchung.MonateRestnutzung;

                // Only the ref outputs artAbschreibung and abgeschriebeneMonate are used further
                // on, because the amount is overwritten below. With Folgejahre Keine, no strategy
                // is called, and both fields keep the values they already held.
                if (estg.Folgejahre == ArtenAfa.Degressiv)
                {
                    buch.AfaLaufend = Degressiv.GetAbschreibungSB(afaBuchung, buch, wg, estg, zr.Beginn,
                        zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                }
                else if (estg.Folgejahre == ArtenAfa.Linear)
                {
                    buch.AfaLaufend = Linear.GetAbschreibungSB(afaBuchung, buch, wg, estg, zr.Beginn,
                        zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                }
                else if (estg.Folgejahre == ArtenAfa.WechselDegLin)
                {
                    buch.AfaLaufend = DegressivLinear.GetAbschreibungSB(afaBuchung, buch, wg, estg, zr.Beginn,
                        zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                }
                else if (estg.Folgejahre == ArtenAfa.Leistung)
                {
                    buch.AfaLaufend = Leistung.GetAbschreibungSB(afaBuchung, buch, wg, estg, zr.Beginn,
                        zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                }
                // The months reported by the strategy are taken off the remaining useful life. For
                // example, 60 remaining months minus 12 gives 48.
                buch.MonateRestnutzung -= abgeschriebeneMonate;

                // This booking carries no ordinary depreciation. Its current special amount is the
                // net amount of the fibu booking.
                buch.AfaLaufend = 0m;
                buch.SAfaLfd = fibuBuchung.NettoBetrag;
                // The base's cumulative special depreciation plus this amount is added to the new
                // object's value. A base of 2000 and a net amount of 1000 add 3000.
                buch.SAfaKum += afaBuchung.SAfaKum + fibuBuchung.NettoBetrag;
                buch.Abschreibungsart = artAbschreibung;
                buch.AfaKum = afaBuchung.AfaKum;
                // Both the year-end residual value and the current book value are the base's book
                // value minus the special amount. For example, 8000 minus 1000 gives 7000.
                buch.RestbuchwertEndeW = afaBuchung.BuchwertAktuell - buch.SAfaLfd;
                buch.BuchwertAktuell = afaBuchung.BuchwertAktuell - buch.SAfaLfd;
                // The booked total grows, the permitted total is carried over unchanged, and the
                // rest is the difference between them. With a total of 4000, 1000 already booked
                // and 1000 now, 2000 remain.
                buch.SonderafaGebucht = afaBuchung.SonderafaGebucht + buch.SAfaLfd;
                buch.SonderafaGesamt = afaBuchung.SonderafaGesamt;
                buch.SonderafaRest = buch.SonderafaGesamt - buch.SonderafaGebucht;
                buch.SonderafaStichtag = afaBuchung.SonderafaStichtag;
                // The special-depreciation base is recomputed from the asset over all dates up to
                // the booking date, since DateTime.MinValue is used as the lower bound.
                buch.SonderAfaBMG = wg.GetSafaBemessungsgrundlage(DateTime.MinValue, buch.Buchungsdatum);
                buch.Umbuchung = afaBuchung.Umbuchung;
                buch.Wirtschaftsgut = wg;
                buch.Zugang = 0m;
                buch.ZuschreibungenWj = 0m;
                wg.AddAfaBuchungSb(buch);
            }
        }

        /// <summary>
        /// Fills afaBuchung as the opening booking from the fibu amounts and adds it to wg. When a
        /// booking object is passed in, that same object is changed and added. One or two IAB
        /// reduction bookings may follow. afaBuchungAnschaffung is not read here.
        /// </summary>
        private void CreateNeuSB(
            AfaBuchungEStG afaBuchung,
            AfaAccessFibuBuchung fibuBuchung,
            AfaZeitraum zr,
            AfaZeitraum anschaffungZr,
            AfaBuchungEStG afaBuchungAnschaffung,
            AfaErstesJahr erstesJahr,
            AfaErinnerungswert erinnerung)
        {
            if (afaBuchung == null)
            {
                afaBuchung = new AfaBuchungEStG();
            }
            afaBuchung.AfaBuchungsart = fibuBuchung.AfaWgBuchungsart;
            afaBuchung.Abgang = 0m;
            afaBuchung.AendBetriebsprueferAHK = 0m;
            afaBuchung.AendBetriebsprueferRN = 0;
            afaBuchung.AfaAbgaengeWj = 0m;
            afaBuchung.AfaBeginnWj = 0m;
            afaBuchung.AfaEndeWj = 0m;
            afaBuchung.AHK = fibuBuchung.NettoBetrag;
            afaBuchung.AHKAlternativ = fibuBuchung.AlternativeBemessungsgrundlage;
            afaBuchung.SonderAfaBMG = fibuBuchung.AbweichendeBmgSonderafa;
            afaBuchung.AHKUrspruenglich = fibuBuchung.NettoBetrag;
            afaBuchung.ZeitraumNummer = (int) fibuBuchung.ZrNr;
            afaBuchung.ZeitraumEst = zr.Veranlagungsjahr;
            afaBuchung.Gesamtleistung = fibuBuchung.Gesamtleistung;
            afaBuchung.Restleistung = afaBuchung.Gesamtleistung;
            // An AfaMonate value of zero on the asset means the useful life in months comes from
            // the EStG calculation instead.
            afaBuchung.MonateRestnutzung = wg.AfaMonate == 0 ? estg.Abschreibungsdauer : wg.AfaMonate;
            afaBuchung.Buchungsdatum = fibuBuchung.Datum;

            // For a single GWG that is not pooled and has a depreciation duration above 1, the
            // remaining life is limited to the months of the acquisition fiscal year.
            if (wg.AktuelleAfaArtSb.IsGWG &&
                estg.Abschreibungsdauer > 1 &&
                !fibuBuchung.IsGwgPool &&
                !wg.AktuelleAfaArtSb.IsPoolGwg)
            {
                int monateRestnutzung = (anschaffungZr.MonateImWirtschaftsjahr);
                afaBuchung.MonateRestnutzung = monateRestnutzung;
            }

            // The same object is passed as both base and new booking, because there is no earlier
            // booking to continue from.
            if (estg.Folgejahre == ArtenAfa.Degressiv)
            {
                afaBuchung.AfaLaufend = Degressiv.GetAbschreibungSB(afaBuchung, afaBuchung, wg, estg, zr.Beginn,
                    zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
            }
            else if (estg.Folgejahre == ArtenAfa.Linear)
            {
                afaBuchung.AfaLaufend = Linear.GetAbschreibungSB(afaBuchung, afaBuchung, wg, estg, zr.Beginn,
                    zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
            }
            else if (estg.Folgejahre == ArtenAfa.WechselDegLin)
            {
                afaBuchung.AfaLaufend = DegressivLinear.GetAbschreibungSB(afaBuchung, afaBuchung, wg, estg, zr.Beginn,
                    zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);

                // When the mixed method reports no type, the booking is recorded as degressive.
                if (artAbschreibung == ArtenAfa.Keine)
                {
                    artAbschreibung = ArtenAfa.Degressiv;
                }
            }
            else if (estg.Folgejahre == ArtenAfa.Leistung)
            {
                afaBuchung.AfaLaufend = Leistung.GetAbschreibungSB(afaBuchung, afaBuchung, wg, estg, zr.Beginn,
                    zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
            }

            // The computed amount is replaced by zero. As a result, RestbuchwertEndeW and
            // BuchwertAktuell both equal AHK.
            afaBuchung.AfaLaufend = 0;
            afaBuchung.Abschreibungsart = artAbschreibung;
            afaBuchung.Buchungsherkunft = fibuBuchung.BuchungsArt;
            afaBuchung.Erfassungsnummer = (int) fibuBuchung.Erfassungsnummer;
            afaBuchung.IAB = decimal.Zero;
            afaBuchung.RestbuchwertEndeW = afaBuchung.AHK - afaBuchung.AfaLaufend;
            afaBuchung.BuchwertAktuell = afaBuchung.AHK;
            // Without sonderafa, the special-depreciation fields are left as they are. With it,
            // the permitted total is the base times DegAfaMaxProzent divided by 100, truncated to
            // a whole number by the int cast. For example, 12345.67 at 20 percent is 2469.134,
            // which becomes 2469. The base is the deviating BMG when the asset needs one,
            // otherwise AHK.
            if (sonderafa != null)
            {
                afaBuchung.SonderafaGebucht = 0;
                if (wg.NeedAbweichendeSAfaBmgSb)
                {
                    afaBuchung.SonderafaGesamt =
                        (int) (afaBuchung.SonderAfaBMG*sonderafa.DegAfaMaxProzent/100);
                }
                else
                {
                    afaBuchung.SonderafaGesamt =
                        (int) (afaBuchung.AHK*sonderafa.DegAfaMaxProzent/100);
                }
                afaBuchung.SonderafaRest = afaBuchung.SonderafaGesamt;
                // The deadline is the end of the acquisition period moved forward by SondAfaJahre
                // minus one years. With five years, that is four years after that period end.
                afaBuchung.SonderafaStichtag = anschaffungZr.Ende.AddYears(sonderafa.SondAfaJahre - 1);
            }
            afaBuchung.Umbuchung = decimal.Zero;
            afaBuchung.Wirtschaftsgut = wg;
            afaBuchung.Buchungstext = fibuBuchung.ErfText;
            afaBuchung.Zugang = afaBuchung.AHK;
            afaBuchung.ZuschreibungenWj = decimal.Zero;
            afaBuchung.AnzahlKorrektur = fibuBuchung.AnzahlKorrekturen;
            afaBuchung.BilanzBuchung = fibuBuchung.BilanzBuchung;
            // The opening booking is added first. Both IAB reductions below receive it as both
            // base and acquisition booking.
            wg.AddAfaBuchungSb(afaBuchung);

            // Assets with an IabWg get a reduction booking for the manually entered amount. It is
            // dated on the acquisition date and marked for the Steuerbilanz.
            if (wg.IabWg != null)
            {
                AfaAccessFibuBuchung fibuBuchungIab = new AfaAccessFibuBuchung();
                fibuBuchungIab.AfaWgBuchungsart = AfaWgBuchungsart.IABMinderung;
                fibuBuchungIab.Betrag = wg.IABMinderungsbetragManuell;
                fibuBuchungIab.Datum = wg.Anschaffungsdatum;
                fibuBuchungIab.BuchungHbSb = BetrachtungBilanz.Steuerbilanz;
                CreateAHKMinderungIABSB(
                    afaBuchung,
                    fibuBuchungIab,
                    zr,
                    anschaffungZr,
                    afaBuchung,
                    erstesJahr,
                    erinnerung);
            }

            // For Xiab assets, the reduction amount is the sum of the IabXwg reductions within the
            // period. It is created only when no IABMinderung Sb booking already exists in the
            // period.
            var currentbuchung =
                wg.FindBuchungSb(zr.Beginn, zr.Ende, AfaWgBuchungsart.IABMinderung);
            if (wg.IsWgXiab && currentbuchung == null)
            {
                AfaAccessFibuBuchung fibuBuchungIab = new AfaAccessFibuBuchung();
                fibuBuchungIab.AfaWgBuchungsart = AfaWgBuchungsart.IABMinderung;
                fibuBuchungIab.Betrag = wg.IabXwgCollection.GetSummeMinderungssbetragImZeitraum(
                    zr.Beginn,
                    zr.Ende);
                fibuBuchungIab.Datum = wg.Anschaffungsdatum;
                fibuBuchungIab.BuchungHbSb = BetrachtungBilanz.Steuerbilanz;
                CreateAHKMinderungIABSB(
                    afaBuchung,
                    fibuBuchungIab,
                    zr,
                    anschaffungZr,
                    afaBuchung,
                    erstesJahr,
                    erinnerung);
            }
        }

        /// <summary>
        /// Works like CreateNeuSB, with four differences. AHKAlternativ is set from the net amount
        /// only for assets with an alternative AHK. SonderAfaBMG is not set. The
        /// special-depreciation total always uses AHK. There is no Xiab reduction step.
        /// </summary>
        private void CreateEinlageSB(
            AfaBuchungEStG afaBuchung, 
            AfaAccessFibuBuchung fibuBuchung, 
            AfaZeitraum zr, 
            AfaZeitraum anschaffungZr, 
            AfaBuchungEStG afaBuchungAnschaffung, 
            AfaErstesJahr erstesJahr, 
            AfaErinnerungswert erinnerung)
        {
            if (afaBuchung == null)
            {
                afaBuchung = new AfaBuchungEStG();
            }
            afaBuchung.AfaBuchungsart = fibuBuchung.AfaWgBuchungsart;
            afaBuchung.Abgang = decimal.Zero;
            afaBuchung.AendBetriebsprueferAHK = decimal.Zero;
            afaBuchung.AendBetriebsprueferRN = 0;
            afaBuchung.AfaAbgaengeWj = decimal.Zero;
            afaBuchung.AfaBeginnWj = decimal.Zero;
            afaBuchung.AfaEndeWj = decimal.Zero;
            afaBuchung.AHK = fibuBuchung.NettoBetrag;
            afaBuchung.AHKUrspruenglich = fibuBuchung.NettoBetrag;
            if (wg.HasAlternativeAhkSb)
            {
                afaBuchung.AHKAlternativ = fibuBuchung.NettoBetrag;
            }
            afaBuchung.ZeitraumNummer = (int) fibuBuchung.ZrNr;
            afaBuchung.ZeitraumEst = zr.Veranlagungsjahr;
            afaBuchung.Gesamtleistung = fibuBuchung.Gesamtleistung;
            afaBuchung.Restleistung = afaBuchung.Gesamtleistung;
            afaBuchung.MonateRestnutzung = wg.AfaMonate == 0? estg.Abschreibungsdauer : wg.AfaMonate;
            afaBuchung.Buchungsdatum = fibuBuchung.Datum;

            // For a single, non-pooled GWG, the remaining months are counted from a start date up
            // to the period end, including both end months. The start is the period start under
            // ErstesJahr Mitte, else the asset's BeginnAbschreibung when that is in use, else the
            // booking date.
            if (wg.AktuelleAfaArtSb.IsGWG &&
                estg.Abschreibungsdauer > 1 &&
                !fibuBuchung.IsGwgPool &&
                !wg.AktuelleAfaArtSb.IsPoolGwg)
            {
                DateTime beginnAfa = DateTime.MinValue;
                if (estg.ErstesJahr == AfaErstesJahr.Mitte)
                {
                    beginnAfa = zr.Beginn;
                }
                else if (wg.UseBeginnAbschreibungSb)
                {
                    beginnAfa = wg.BeginnAbschreibung;
                }
                else
                {
                    beginnAfa = afaBuchung.Buchungsdatum;
                }

                // Whole years count 12 months each, plus the month difference, plus one. A start
                // in March with an end in December of the same year gives 10. A start in November
                // of the previous year with an end in December gives 12*1+12-11+1=14.
                int monateRestnutzung = 
                    12 * (zr.Ende.Year - beginnAfa.Year) + zr.Ende.Month - beginnAfa.Month + 1;
                afaBuchung.MonateRestnutzung = monateRestnutzung;
            }

            if (estg.Folgejahre == ArtenAfa.Degressiv)
            {
                afaBuchung.AfaLaufend = Degressiv.GetAbschreibungSB(afaBuchung, afaBuchung, wg, estg, zr.Beginn,
                    zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
            }
            else if (estg.Folgejahre == ArtenAfa.Linear)
            {
                afaBuchung.AfaLaufend = Linear.GetAbschreibungSB(afaBuchung, afaBuchung, wg, estg, zr.Beginn,
                    zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
            }
            else if (estg.Folgejahre == ArtenAfa.WechselDegLin)
            {
                afaBuchung.AfaLaufend = DegressivLinear.GetAbschreibungSB(afaBuchung, afaBuchung, wg, estg, zr.Beginn,
                    zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);

                if (artAbschreibung == ArtenAfa.Keine)
                {
                    artAbschreibung = ArtenAfa.Degressiv;
                }
            }
            else if (estg.Folgejahre == ArtenAfa.Leistung)
            {
                afaBuchung.AfaLaufend = Leistung.GetAbschreibungSB(afaBuchung, afaBuchung, wg, estg, zr.Beginn,
                    zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
            }

            // As in CreateNeuSB, only the ref outputs of the strategy call are kept, so book value
            // and year-end value equal AHK.
            afaBuchung.AfaLaufend = 0;
            afaBuchung.Abschreibungsart = artAbschreibung;
            afaBuchung.Buchungsherkunft = fibuBuchung.BuchungsArt;
            afaBuchung.Erfassungsnummer = (int) fibuBuchung.Erfassungsnummer;
            afaBuchung.IAB = decimal.Zero;
            afaBuchung.RestbuchwertEndeW = afaBuchung.AHK - afaBuchung.AfaLaufend;
            afaBuchung.BuchwertAktuell = afaBuchung.AHK;
            // The total is always computed on AHK, even for assets that need a deviating
            // special-depreciation base.
            if (sonderafa != null)
            {
                afaBuchung.SonderafaGebucht = decimal.Zero;
                afaBuchung.SonderafaGesamt = (int) (afaBuchung.AHK*sonderafa.DegAfaMaxProzent/100);
                afaBuchung.SonderafaRest = afaBuchung.SonderafaGesamt;
                afaBuchung.SonderafaStichtag = anschaffungZr.Ende.AddYears(sonderafa.SondAfaJahre - 1);
            }
            afaBuchung.Umbuchung = decimal.Zero;
            afaBuchung.Wirtschaftsgut = wg;
            afaBuchung.Buchungstext = fibuBuchung.ErfText;
            afaBuchung.Zugang = afaBuchung.AHK;
            afaBuchung.ZuschreibungenWj = decimal.Zero;
            afaBuchung.AnzahlKorrektur = fibuBuchung.AnzahlKorrekturen;
            afaBuchung.BilanzBuchung = fibuBuchung.BilanzBuchung;
            wg.AddAfaBuchungSb(afaBuchung);

            if (wg.IabWg != null)
            {
                AfaAccessFibuBuchung fibuBuchungIab = new AfaAccessFibuBuchung();
                fibuBuchungIab.AfaWgBuchungsart = AfaWgBuchungsart.IABMinderung;
                fibuBuchungIab.Betrag = wg.IABMinderungsbetragManuell;
                fibuBuchungIab.Datum = wg.Anschaffungsdatum;
                fibuBuchungIab.BuchungHbSb = BetrachtungBilanz.Steuerbilanz;
                CreateAHKMinderungIABSB(
                    afaBuchung,
                    fibuBuchungIab,
                    zr,
                    anschaffungZr,
                    afaBuchung,
                    erstesJahr,
                    erinnerung);
            }

        }

        /// <summary>
        /// Builds a transfer booking whose values come either from the source asset's condensed
        /// booking or from the net amount. The booking gets the id returned by
        /// CreateUmbuchungQuellWirtschaftsgutSB and is then added to wg. The method throws when the
        /// source asset, its validity or its EStG calculation is missing.
        /// </summary>
        private void CreateNeuUmbuchungSB(
            AfaBuchungEStG buch,
            AfaAccessFibuBuchung fibuBuchung,
            AfaZeitraum zr,
            AfaZeitraum anschaffungZr,
            AfaBuchungEStG afaBuchungAnschaffung,
            AfaErstesJahr erstesJahr,
            AfaErinnerungswert erinnerung)
        {
            if (buch == null)
            {
                buch = new AfaBuchungEStG();
            }

            if (fibuBuchung.UmbuchungQuellWirtschaftsgut == null)
            {
                throw new Exception("Kein Quellwirtschaftsgut vorhanden");
            }

            var gueltigkeit = fibuBuchung.UmbuchungQuellWirtschaftsgut.GetGueltigkeit();
            if (gueltigkeit == null)
            {
                throw new Exception("Keine Gültigkeit der AfA des Quellwirtschaftsguts gefunden");
            }

            AfaBerechnungEStG estgQuelle = gueltigkeit.BerechnungEStG;
            if (estgQuelle == null)
            {
                throw new Exception("Keine steuerrechtliche Berechnung der AfA des Quellwirtschaftsguts gefunden");
            }

            // The source's booked values are taken over when the source depreciates in later
            // years, or when the transfer is an account transfer. Otherwise, only the absolute net
            // amount is used.
            if (estgQuelle.Folgejahre != ArtenAfa.Keine || fibuBuchung.IsKontoUmbuchung)
            {
                // The cutoff for the source evaluation is the start of the fibu date's AfA month
                // when that month is a begin month, otherwise the end of the preceding AfA month.
                // When neither month is found, the cutoff stays DateTime.MinValue.
                DateTime beginnAktWj = DateTime.MinValue;
                AfaMonat curAfaMonat = zr.AfaMonate.Find(fibuBuchung.Datum);
                if (curAfaMonat != null && curAfaMonat.IsBeginnMonat)
                {
                    beginnAktWj = curAfaMonat.Start;
                }
                else
                {
                    AfaMonat prevAfaMonat = zr.AfaMonate.FindPrevious(fibuBuchung.Datum);
                    if (prevAfaMonat != null)
                    {
                        beginnAktWj = prevAfaMonat.Ende;
                    }
                }
                // The source asset's Steuerbilanz bookings are condensed from the period start up
                // to the cutoff in "Bis" mode.
                var buchungQuelle = 
                    fibuBuchung.UmbuchungQuellWirtschaftsgut.GetVerdichteteBuchung(
                    zr.Beginn, 
                    beginnAktWj, 
                    BetrachtungBilanz.Steuerbilanz, 
                    true,
                    AuswertungMonatlichEnum.Bis);
                if (buchungQuelle != null)
                {
                    buch.Umbuchung = buchungQuelle.BuchwertAktuell;
                    // Inside the target asset's acquisition period, the source's AHK of its
                    // acquisition year is used; outside it, the source's AHK is used. In both
                    // cases the original AHK equals AHK.
                    if (AfaZeitraum.IsDatuminZeitraum(wg.Anschaffungszeitraum, fibuBuchung.Datum))
                    {
                        buch.AHK = buchungQuelle.AhkImAnschaffungsjahr;
                        buch.AHKUrspruenglich = buch.AHK;
                    }
                    else
                    {
                        buch.AHK = buchungQuelle.AHK;
                        buch.AHKUrspruenglich = buch.AHK;
                    }

                    buch.BuchwertAktuell = buch.Umbuchung;
                    // Cumulative depreciation is taken over without the source's disposals of the
                    // year. For example, AfaKum 3000 with AfaAbgaengeWj 500 gives 2500.
                    buch.AfaKumUmbuchung = buchungQuelle.AfaKum - buchungQuelle.AfaAbgaengeWj;
                    buch.AfaKum = buch.AfaKumUmbuchung;
                }
                else
                {
                    // When the source has no condensed booking, the amounts are zero.
                    // BuchwertAktuell keeps whatever value buch already holds.
                    buch.Umbuchung = 0;
                    buch.AHK = 0;
                    buch.AHKUrspruenglich = 0;
                }
            }
            else
            {
                // A negative net amount is turned positive, so -5000 sets Umbuchung, AHK and the
                // book value all to 5000.
                buch.Umbuchung = Math.Abs(fibuBuchung.NettoBetrag);
                buch.AHK = buch.Umbuchung;
                buch.AHKUrspruenglich = buch.AHK;
                buch.BuchwertAktuell = buch.AHK;
            }
            buch.SonderAfaBMG = fibuBuchung.AbweichendeBmgSonderafa;
            buch.ZeitraumNummer = (int) fibuBuchung.ZrNr;
            buch.ZeitraumEst = zr.Veranlagungsjahr;
            buch.Gesamtleistung = fibuBuchung.Gesamtleistung;
            buch.Restleistung = buch.Gesamtleistung;
            buch.MonateRestnutzung = wg.AfaMonate == 0? estg.Abschreibungsdauer : wg.AfaMonate;
            buch.Buchungsdatum = fibuBuchung.Datum;
            if (wg.AktuelleAfaArtSb.IsGWG &&
                estg.Abschreibungsdauer > 1 &&
                !fibuBuchung.IsGwgPool &&
                !wg.AktuelleAfaArtSb.IsPoolGwg)
            {
                // For a single, non-pooled GWG, the months run from the booking month to the
                // period end, including both. A June booking with a December period end gives 7.
                int monateRestnutzung = 
                    12 * (zr.Ende.Year - buch.Buchungsdatum.Year) + zr.Ende.Month - buch.Buchungsdatum.Month + 1;
                buch.MonateRestnutzung = monateRestnutzung;
            }

            if (estg.Folgejahre == ArtenAfa.Degressiv)
            {
                buch.AfaLaufend = Degressiv.GetAbschreibungSB(buch, buch, wg, estg, zr.Beginn,
                    zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
            }
            else if (estg.Folgejahre == ArtenAfa.Linear)
            {
                buch.AfaLaufend = Linear.GetAbschreibungSB(buch, buch, wg, estg, zr.Beginn,
                    zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
            }
            else if (estg.Folgejahre == ArtenAfa.WechselDegLin)
            {
                buch.AfaLaufend = DegressivLinear.GetAbschreibungSB(buch, buch, wg, estg, zr.Beginn,
                    zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
            }
            else if (estg.Folgejahre == ArtenAfa.Leistung)
            {
                buch.AfaLaufend = Leistung.GetAbschreibungSB(buch, buch, wg, estg, zr.Beginn,
                    zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
            }
            // Only artAbschreibung and abgeschriebeneMonate are kept from the strategy call, so
            // RestbuchwertEndeW equals AHK.
            buch.AfaLaufend = 0;
            buch.Abschreibungsart = artAbschreibung;
            buch.Buchungsherkunft = fibuBuchung.BuchungsArt;
            buch.Erfassungsnummer = (int) fibuBuchung.Erfassungsnummer;
            buch.IAB = decimal.Zero;
            buch.RestbuchwertEndeW = buch.AHK - buch.AfaLaufend;
            if (sonderafa != null)
            {
                buch.SonderafaGebucht = 0;
                if (wg.NeedAbweichendeSAfaBmgSb)
                {
                    buch.SonderafaGesamt = (int) (buch.SonderAfaBMG*sonderafa.DegAfaMaxProzent/100);
                }
                else
                {
                    buch.SonderafaGesamt = (int) (buch.AHK*sonderafa.DegAfaMaxProzent/100);
                }
                buch.SonderafaRest = buch.SonderafaGesamt;
                buch.SonderafaStichtag = anschaffungZr.Ende.AddYears(sonderafa.SondAfaJahre - 1);
            }
            buch.Wirtschaftsgut = wg;
            buch.AfaBuchungsart = fibuBuchung.AfaWgBuchungsart;
            buch.AnzahlKorrektur = fibuBuchung.AnzahlKorrekturen;
            // The source side of the transfer is created from the filled booking before that
            // booking is added to wg, and its id links the two.
            buch.UmbuchungId = CreateUmbuchungQuellWirtschaftsgutSB(fibuBuchung, zr, buch);
            buch.BilanzBuchung = fibuBuchung.BilanzBuchung;
            wg.AddAfaBuchungSb(buch);
            // As with the other opening bookings, assets with an IabWg get a manual IAB reduction
            // booking dated on the acquisition date.
            if (wg.IabWg != null)
            {
                AfaAccessFibuBuchung fibuBuchungIab = new AfaAccessFibuBuchung();
                fibuBuchungIab.AfaWgBuchungsart = AfaWgBuchungsart.IABMinderung;
                fibuBuchungIab.Betrag = wg.IABMinderungsbetragManuell;
                fibuBuchungIab.Datum = wg.Anschaffungsdatum;
                fibuBuchungIab.BuchungHbSb = BetrachtungBilanz.Steuerbilanz;
                CreateAHKMinderungIABSB(
                    buch,
                    fibuBuchungIab,
                    zr,
                    anschaffungZr,
                    buch,
                    erstesJahr,
                    erinnerung);
            }
        }
        #endregion
    }
}
