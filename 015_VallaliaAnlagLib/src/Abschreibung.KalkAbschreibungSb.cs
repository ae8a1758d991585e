/*
 * Builds one calculated depreciation booking of type AfaZw in the asset's SB ledger. It starts
 * from a Fibu booking and the basis ledger booking it refers to, and adds the result through
 * wg.AddAfaBuchungSb. Before calculating, it may first create a missing prior-period depreciation
 * through CheckCreateAbschreibungVorjahr, which can also replace the basis booking. It then copies
 * amounts from either the basis or the last acquisition-reducing booking of the period, and snaps
 * the booking date to a month or period end. The current depreciation comes from the Degressiv,
 * Linear, DegressivLinear or Leistung calculator, which update the shared fields artAbschreibung
 * and abgeschriebeneMonate by ref; cumulative depreciation, book value and remaining months are
 * derived from those results.
 */
using System;
using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib
{
    internal partial class Abschreibung
    {
        /// <summary>
        /// Adds the booking to wg only when afaBuchung is not null. If the prior-year check yields
        /// null, the method returns early and adds nothing.
        /// </summary>
        private void CreateKalkAbschreibungSB(AfaBuchungEStG afaBuchung,
                                                    AfaAccessFibuBuchung fibuBuchung,
                                                    AfaZeitraum zr, AfaZeitraum anschaffungZr,
                                                    AfaBuchungEStG afaBuchungAnschaffung,
                                                    AfaErstesJahr erstesJahr, AfaErinnerungswert erinnerung)
        {
            if (afaBuchung != null)
            {
                // Assessment years and accounting years test differently for a missing
                // prior-period depreciation: the first compares ZeitraumEst with the acquisition
                // booking, the second checks the acquisition date against the period.
                if (zr.IsVeranlagungsjahr)
                {
                    // A catch-up is needed only if follow-up years depreciate at all, this is not
                    // the acquisition's assessment year, and the previous period has no SB
                    // depreciation.
                    if (estg.Folgejahre != ArtenAfa.Keine &&
                        zr.Veranlagungsjahr != wg.AnschaffungsbuchungSb.ZeitraumEst &&
                        wg.AbschreibungSb(afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr)) == null)
                    {
                        afaBuchung = this.CheckCreateAbschreibungVorjahr(afaBuchung, zr,
                                        anschaffungZr, afaBuchungAnschaffung,
                                        erstesJahr, erinnerung);
                        if (afaBuchung == null)
                        {
                            return;
                        }
                    }
                }
                else // Rechnungsjahr
                {
                    // A previous period must exist. Neither a normal nor a calculated depreciation
                    // may exist at its end date, and the acquisition must fall outside zr.
                    AfaZeitraum afaZrVorjahr = this.afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr);
                    if (afaZrVorjahr != null &&
                        estg.Folgejahre != ArtenAfa.Keine &&
                        !(AfaZeitraum.IsDatuminZeitraum(zr, wg.AnschaffungsbuchungSb.Buchungsdatum)) &&
                        wg.AbschreibungSb(afaZrVorjahr) == null &&
                        wg.AbschreibungKalkSb(afaZrVorjahr.Ende, Buchungsarten.Abschreibung) == null)
                    {
                        afaBuchung = this.CheckCreateAbschreibungVorjahr(afaBuchung, zr,
                                    anschaffungZr, afaBuchungAnschaffung,
                                    erstesJahr, erinnerung);
                        if (afaBuchung == null)
                        {
                            return;
                        }
                    }
                }

                AfaBuchungEStG afaBuchungBefore = null;
                // For these booking types, a Fibu booking dated before the basis booking is
                // computed from the last SB booking on the day before the basis date instead.
                if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Zuschreibung_Ahk ||
                    afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Inbetriebnahme ||
                    afaBuchung.AfaBuchungsart == AfaWgBuchungsart.ZuschreibungVorItemAfA)
                {
                    if (fibuBuchung.Datum < afaBuchung.Buchungsdatum)
                    {
                        afaBuchung = wg.LetzteBuchungSb(afaBuchung.Buchungsdatum.AddDays(-1));
                    }
                }

                // A Zuschreibung basis dated on or before the Fibu date means amounts are copied
                // from the basis below, and no depreciation calculator is called.
                bool isBuchungAfterZuschreibung = false;
                if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Zuschreibung_Ahk ||
                    afaBuchung.AfaBuchungsart == AfaWgBuchungsart.ZuschreibungVorItemAfA)
                {
                    if (afaBuchung.Buchungsdatum <= fibuBuchung.Datum)
                    {
                        isBuchungAfterZuschreibung = true;
                    }
                }

                // afaBuchungBefore is looked up when any of these holds: the Fibu booking is an
                // Inbetriebnahme, the basis is an acquisition or transfer, or the Fibu date is the
                // last day of zr's first month. Example: zr begins 2023-03-01, so a Fibu date of
                // 2023-03-31 qualifies.
                if (!(fibuBuchung.AfaWgBuchungsart != AfaWgBuchungsart.Inbetriebnahme &&
                       afaBuchung.AfaBuchungsart != AfaWgBuchungsart.AnschaffungsKosten &&
                       afaBuchung.AfaBuchungsart != AfaWgBuchungsart.Umbuchung_Fibu &&
                       afaBuchung.AfaBuchungsart != AfaWgBuchungsart.Umbuchung_Anlage &&
                       (fibuBuchung.Datum.Date != new DateTime(zr.Beginn.Year, zr.Beginn.Month, DateTime.DaysInMonth(zr.Beginn.Year, zr.Beginn.Month)))))
                {
                    afaBuchungBefore = wg.GetLastZugangSbMinderungAHKMitIABMinderung(zr.Beginn, zr.Ende);
                }

                AfaBuchungEStG kalk = new AfaBuchungEStG();
                kalk.Abgang = decimal.Zero;
                kalk.AendBetriebsprueferAHK = decimal.Zero;
                kalk.AendBetriebsprueferRN = 0;
                kalk.AfaAbgaengeWj = decimal.Zero;
                kalk.AfaBeginnWj = afaBuchung.AfaBeginnWj;
                kalk.AfaBuchungsart = AfaWgBuchungsart.AfaZw;
                kalk.AfaEndeWj = afaBuchung.AfaEndeWj;
                kalk.Jahresleistung = fibuBuchung.Jahresleistung;
                // Cost, performance and book value come from the basis booking unless a later
                // acquisition-reducing booking was found; a ZuschreibungAhkAfa basis always wins.
                if (afaBuchungBefore == null ||
                    afaBuchung.AfaBuchungsart == AfaWgBuchungsart.ZuschreibungAhkAfa)
                {
                    kalk.AHK = afaBuchung.AHK + kalk.Zugang;
                    if (wg.HasAlternativeAhkSb)
                    {
                        kalk.AHKAlternativ = afaBuchung.AHKAlternativ + kalk.Zugang;
                    }
                    kalk.Restleistung = afaBuchung.Restleistung;
                    kalk.Gesamtleistung = afaBuchung.Gesamtleistung;
                    kalk.BuchwertAktuell = afaBuchung.BuchwertAktuell;
                }
                else
                {
                    kalk.AHK = afaBuchungBefore.AHK + kalk.Zugang;
                    if (wg.HasAlternativeAhkSb)
                    {
                        kalk.AHKAlternativ = afaBuchungBefore.AHKAlternativ + kalk.Zugang;
                    }
                    kalk.Restleistung = afaBuchungBefore.Restleistung;
                    kalk.Gesamtleistung = afaBuchungBefore.Gesamtleistung;
                    kalk.BuchwertAktuell = afaBuchungBefore.BuchwertAktuell;
                }
                kalk.RestbuchwertBeginnWj = kalk.BuchwertAktuell;
                // The period number is taken from the Fibu date, and the assessment year from zr.
                kalk.ZeitraumNummer = (int)wg.StammMandant.ZeitraumCollection.GetZrNrByDate(fibuBuchung.Datum);
                kalk.ZeitraumEst = zr.Veranlagungsjahr;

                // In a short fiscal year, a Fibu booking in the closing month is dated at zr.Ende
                // itself, which can fall before the calendar month end. Otherwise the date is the
                // end of the matching AfaMonat, or the calendar month end if none matches.
                // Example: Fibu date 2024-02-10 with no AfaMonat gives 2024-02-29.
                if (zr.IsRumpfWirtschaftsgjahr &&
                    fibuBuchung.Datum.Month == zr.Ende.Month)
                {
                    kalk.Buchungsdatum = zr.Ende;
                }
                else
                {
                    AfaMonat monat = zr.AfaMonate.Find(fibuBuchung.Datum);
                    if (monat == null)
                    {
                        kalk.Buchungsdatum = new DateTime(fibuBuchung.Datum.Year, fibuBuchung.Datum.Month, DateTime.DaysInMonth(fibuBuchung.Datum.Year, fibuBuchung.Datum.Month));
                    }
                    else
                    {
                        kalk.Buchungsdatum = monat.Ende;
                    }
                }

                
                // AHKUrspruenglich restarts from the basis AHK once the new booking lies in a
                // different period than the basis. In EStModus, periods are compared by assessment
                // year; otherwise they are compared by booking dates within the mandant's periods.
                if (!wg.StammMandant.IsEStModus)
                {
                    if (!AfaZeitraum.IsSameZeitraum(wg.StammMandant.ZeitraumCollection,
                        kalk.Buchungsdatum, afaBuchung.Buchungsdatum))
                    {
                        kalk.AHKUrspruenglich = afaBuchung.AHK;
                    }
                    else
                    {
                        kalk.AHKUrspruenglich = afaBuchung.AHKUrspruenglich;
                    }
                }
                else
                {
                    if (kalk.ZeitraumEst != afaBuchung.ZeitraumEst)
                    {
                        kalk.AHKUrspruenglich = afaBuchung.AHK;
                    }
                    else
                    {
                        kalk.AHKUrspruenglich = afaBuchung.AHKUrspruenglich;
                    }
                }
                kalk.AnzahlKorrektur = fibuBuchung.AnzahlKorrekturen;
                kalk.Erfassungsnummer = (int)fibuBuchung.Erfassungsnummer;
                kalk.Buchungsherkunft = fibuBuchung.BuchungsArt;
                kalk.Buchungstext = fibuBuchung.ErfText;
                kalk.IAB = afaBuchung.IAB;


                // Within the same period as the basis, the opening book value is kept. It comes
                // from the acquisition booking if the date lies in the acquisition period,
                // otherwise from the basis. In a later period, the basis's current book value
                // becomes the opening value.
                if (((!zr.IsVeranlagungsjahr &&
                       AfaZeitraum.IsSameZeitraum(this.afaMandant.ZeitraumCollection, kalk.Buchungsdatum, afaBuchung.Buchungsdatum)) ||
                    (zr.IsVeranlagungsjahr &&
                     kalk.ZeitraumEst == afaBuchung.ZeitraumEst)))
                {
                    if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, kalk.Buchungsdatum))
                    {
                        kalk.RestbuchwertBeginnWj = wg.AnschaffungsbuchungSb.RestbuchwertBeginnWj;
                    }
                    else
                    {
                        kalk.RestbuchwertBeginnWj = afaBuchung.RestbuchwertBeginnWj;
                    }
                }
                else
                {
                    kalk.RestbuchwertBeginnWj = afaBuchung.BuchwertAktuell;
                }

                kalk.MonateRestnutzung = afaBuchung.MonateRestnutzung;

                // After a Zuschreibung, the basis's running depreciation, cumulative value and
                // method are reused unchanged.
                if (isBuchungAfterZuschreibung)
                {
                    kalk.AfaGebucht = afaBuchung.AfaLaufend;
                    kalk.AfaLaufend = afaBuchung.AfaLaufend;
                    kalk.AfaKum = afaBuchung.AfaKum;
                    kalk.Abschreibungsart = afaBuchung.Abschreibungsart;
                }
                else
                {
                    // Dispatches on the follow-up method; Linear splits further for pool GWG
                    // assets. When Folgejahre matches none of these, no calculator runs.
                    if (estg.Folgejahre == ArtenAfa.Degressiv)
                    {
                        kalk.AfaLaufend = Degressiv.GetAbschreibungSB(afaBuchung, kalk, wg, estg, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                    }
                    else if (estg.Folgejahre == ArtenAfa.Linear)
                    {
                        if (!wg.AktuelleAfaArtSb.IsPoolGwg)
                        {
                            kalk.AfaLaufend = Linear.GetAbschreibungSB(afaBuchung, kalk, wg, estg, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                        }
                        else
                        {
                            kalk.AfaLaufend = Linear.GetAbschreibungSbPoolGwg(afaBuchung, kalk, wg, estg, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate, null);
                        }
                    }
                    else if (estg.Folgejahre == ArtenAfa.LinDegr)
                    {
                        kalk.AfaLaufend = DegressivLinear.GetAbschreibungSB(afaBuchung, kalk, wg, estg, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                    }
                    else if (estg.Folgejahre == ArtenAfa.Leistung)
                    {
                        kalk.AfaLaufend = Leistung.GetAbschreibungSB(afaBuchung, kalk, wg, estg, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                    }
                    

                    // An Inbetriebnahme with no months written off takes its running amount from
                    // every Inbetriebnahme booking in the calendar month of the basis date,
                    // summing their AfaLaufend.
                    if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Inbetriebnahme && abgeschriebeneMonate == 0)
                    {
                        kalk.AfaLaufend = decimal.Zero;
                        AfaBuchungSbCollection buchungen = wg.BuchungSbCollection;
                        foreach (AfaBuchungEStG buchung in buchungen.GetZeitraumsBuchungen(new DateTime(afaBuchung.Buchungsdatum.Year, afaBuchung.Buchungsdatum.Month, 1),
                                                                  new DateTime(afaBuchung.Buchungsdatum.Year, afaBuchung.Buchungsdatum.Month, DateTime.DaysInMonth(afaBuchung.Buchungsdatum.Year, afaBuchung.Buchungsdatum.Month))))
                        {
                            if (buchung.AfaBuchungsart == AfaWgBuchungsart.Inbetriebnahme)
                            {
                                kalk.AfaLaufend += buchung.AfaLaufend;
                                kalk.AfaGebucht += buchung.AfaLaufend;
                            }
                        }
                    }
                    else if (wg.AnschaffungsbuchungSb.AfaBuchungsart == AfaWgBuchungsart.Korrektur &&
                        fibuBuchung.IsKorrektur && fibuBuchung.AfaGebucht > 0)
                    {
                        kalk.AfaGebucht = fibuBuchung.AfaGebucht;
                    }
                    else
                    {
                        kalk.AfaGebucht = kalk.AfaLaufend;
                    }

                    kalk.Abschreibungsart = artAbschreibung;
                }

                // Default Fibu lines also carry the SB catch-up amount for zr's date range.
                if (kalk.Buchungsherkunft == Buchungsarten.VorgabeZeileFibu)
                {
                    kalk.AfaGebucht += wg.GetBuchungSbAufholbetrag(zr.Beginn, zr.Ende);
                }

                // Remaining useful life shrinks by the months written off, and is clamped to zero
                // further down.
                kalk.MonateRestnutzung -= abgeschriebeneMonate;
                // Under performance-based depreciation, the Fibu net amount is not taken as
                // unscheduled depreciation.
                if (estg.Folgejahre != ArtenAfa.Leistung)
                {
                    kalk.AusserPlanAfA = fibuBuchung.NettoBetrag;
                }

                if (!isBuchungAfterZuschreibung)
                {
                    // An Inbetriebnahme basis updates totals only when the new booking is dated at
                    // zr.Ende. Otherwise cumulative and book values are copied from the basis.
                    if ((afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Inbetriebnahme && kalk.Buchungsdatum == zr.Ende) ||
                        afaBuchung.AfaBuchungsart != AfaWgBuchungsart.Inbetriebnahme)
                    {
                        // For an Inbetriebnahme at Teilwert within zr's closing month, cumulative
                        // depreciation stays as in the basis, and only unscheduled depreciation
                        // lowers the book value.
                        if (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Inbetriebnahme && afaBuchung.TeilwertAktMonat &&
                            afaBuchung.Buchungsdatum >= new DateTime(zr.Ende.Year, zr.Ende.Month, 1) &&
                            afaBuchung.Buchungsdatum <= zr.Ende && kalk.Buchungsdatum == zr.Ende)
                        {
                            kalk.AfaKum = afaBuchung.AfaKum;
                            kalk.BuchwertAktuell = afaBuchung.BuchwertAktuell - kalk.AusserPlanAfA;
                        }
                        else
                        {
                            // Example: AfaKum 1000, AfaLaufend 200 and AusserPlanAfA 50 give 1250;
                            // a basis book value of 3000 becomes 2750.
                            kalk.AfaKum = afaBuchung.AfaKum + kalk.AfaLaufend + kalk.AusserPlanAfA;
                            if (afaBuchungBefore == null ||
                                afaBuchung.AfaBuchungsart == AfaWgBuchungsart.ZuschreibungAhkAfa ||
                                afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang_Ahk)
                            {
                                kalk.BuchwertAktuell = afaBuchung.BuchwertAktuell - kalk.AfaLaufend - kalk.AusserPlanAfA;
                            }
                            else
                            {
                                // When an acquisition-reducing booking was found, the book value
                                // starts from it and adds kalk.Zugang.
                                kalk.BuchwertAktuell = afaBuchungBefore.BuchwertAktuell - kalk.AfaLaufend - kalk.AusserPlanAfA + kalk.Zugang;
                            }

                            // A negative book value is replaced according to estg.LetztesJahr: 0,
                            // one unit, or the asset's manual residual value. Any other value
                            // leaves the computed amount.
                            if (kalk.BuchwertAktuell < decimal.Zero)
                            {
                                switch (estg.LetztesJahr)
                                {
                                    case AfaErinnerungswert.Gewoehnlich:
                                    case AfaErinnerungswert.KeinenWert:
                                        kalk.BuchwertAktuell = 0;
                                        break;
                                    case AfaErinnerungswert.man1Eur:
                                        kalk.BuchwertAktuell = Decimal.One;
                                        break;
                                    case AfaErinnerungswert.Manuell:
                                        kalk.BuchwertAktuell = wg.ManuellerRestbuchwertSB;
                                        break;
                                }
                            }

                            kalk.RestbuchwertEndeW = kalk.BuchwertAktuell;
                        }
                    }
                    else
                    {
                        kalk.AfaKum = afaBuchung.AfaKum;
                        kalk.BuchwertAktuell = afaBuchung.BuchwertAktuell;
                        kalk.RestbuchwertEndeW = afaBuchung.RestbuchwertEndeW;
                    }
                }

                // Special depreciation figures and Zugang pass through from the basis, while
                // transfer and write-up amounts for the year are zero.
                kalk.SonderafaGebucht = afaBuchung.SonderafaGebucht;
                kalk.SonderafaGesamt = afaBuchung.SonderafaGesamt;
                kalk.SonderafaRest = afaBuchung.SonderafaRest;
                kalk.SonderafaStichtag = afaBuchung.SonderafaStichtag;
                kalk.Umbuchung = decimal.Zero;
                kalk.Wirtschaftsgut = wg;
                kalk.Zugang = afaBuchung.Zugang;
                kalk.ZuschreibungenWj = decimal.Zero;
                kalk.BilanzBuchung = fibuBuchung.BilanzBuchung;

                if (kalk.MonateRestnutzung < 0)
                {
                    kalk.MonateRestnutzung = 0;
                }

                // The booking is stored only if its running depreciation is above minus one, or if
                // it follows a Zuschreibung. With AfaLaufend of -1 or less, nothing is added.
                if (kalk.AfaLaufend > decimal.MinusOne || isBuchungAfterZuschreibung)
                {
                    wg.AddAfaBuchungSb(kalk);
                }
            }
        }
    }
}
