/*
 * Builds the commercial-balance (HB) depreciation booking for an asset `wg` from a finance posting
 * `fibuBuchung`, in one of three cases: a full disposal, a write-up, or the correction done by
 * CreateKorrekturBilmogHB. Each method starts from the asset's latest booking `afaBuchung`. Where
 * no booking exists for the previous period, it may first create one through
 * CheckCreateAbschreibungVorjahr and continue from the booking that call returns. It then fills a
 * new AfaBuchung, runs the calculator that matches `hgb.Folgejahre`, and appends the result with
 * `wg.AddAfaBuchungHb`. The calculators write back into the shared fields `artAbschreibung` and
 * `abgeschriebeneMonate` by ref, which are then copied into `Abschreibungsart`.
 */
using System;
using Vallalia.Rechnungswesen;
using Vallalia.BusinessObjects;

namespace Vallalia.Anlag.Lib
{
    partial class Abschreibung
    {
        #region handle handelsbilanz

        /// <summary>
        /// Books a full disposal in the commercial balance. The current year's depreciation up to
        /// the disposal date is computed, and the remaining book value leaves as
        /// `AbgangRestbuchwert`. The new booking ends with book value 0 and no remaining months. A
        /// null `afaBuchung` throws instead of booking.
        /// </summary>
        void CreateVollabgangHB(AfaBuchung afaBuchung, AfaAccessFibuBuchung fibuBuchung,
                                               AfaZeitraum zr,
                                               AfaZeitraum anschaffungZr, AfaBuchung afaBuchungAnschaffung,
                                               AfaErstesJahr erstesJahr, AfaErinnerungswert erinnerung)
        {
            // Every later step reads `afaBuchung`, so a missing base booking ends in the exception
            // at the end of the method.
            if (afaBuchung != null)
            {
                // The previous year is caught up only when all three hold: the current period does
                // not start inside the acquisition period, the method is not immediate full
                // write-off, and the asset has no HB depreciation for the previous period yet.
                if (!AfaZeitraum.IsDatuminZeitraum(anschaffungZr, zr.Beginn) &&
                    hgb.Folgejahre != ArtenAfa.SofortigeVollAbschreibung &&
                    wg.AbschreibungHb(afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr)) == null)
                {
                    // Skips the catch-up when the book value already sits at the retained value
                    // for the chosen mode. That is 1 for Bruttozeitwert, which is the level the
                    // cap further down leaves, 0 for Bruttoabgang, and
                    // `wg.ManuellerRestbuchwertHB` for Manuell.
                    if (!(afaBuchung.BuchwertAktuell == 1 && erinnerung == AfaErinnerungswert.Bruttozeitwert) &&
                        !(afaBuchung.BuchwertAktuell == 0m && erinnerung == AfaErinnerungswert.Bruttoabgang) &&
                        !(afaBuchung.BuchwertAktuell == wg.ManuellerRestbuchwertHB &&
                           erinnerung == AfaErinnerungswert.Manuell))
                    {
                        // Together with the next test, a catch-up needs nonzero remaining months.
                        // With positive months it also needs a nonzero book value. For example, 12
                        // months and book value 0 skips it, while -1 months and book value 0 still
                        // calls it.
                        if (afaBuchung.MonateRestnutzung != 0)
                        {
                            if ((afaBuchung.BuchwertAktuell != 0m) || afaBuchung.MonateRestnutzung <= 0)
                            {
                                // The returned booking replaces `afaBuchung`, so all values below
                                // continue from the caught-up year.
                                afaBuchung = CheckCreateAbschreibungVorjahr(afaBuchung, zr, anschaffungZr,
                                                                            afaBuchungAnschaffung, erstesJahr, erinnerung);
                            }
                        }
                    }
                }

                AfaBuchung umbuchung = null;
                // When the base booking lies in this period and is itself a disposal, leasing
                // disposal, partial-value disposal or impairment without depreciation, it is used
                // as it is. In every other case, the latest addition or cost reduction in the
                // period is looked up.
                if (AfaZeitraum.IsDatuminZeitraum(zr, afaBuchung.Buchungsdatum) &&
                    (afaBuchung.AfaBuchungsart == AfaWgBuchungsart.AbgangLeasing ||
                     afaBuchung.AfaBuchungsart == AfaWgBuchungsart.AbgangWirtschaftsgutTeilwertabschreibung
                     || afaBuchung.AfaBuchungsart == AfaWgBuchungsart.Abgang ||
                     afaBuchung.AfaBuchungsart == AfaWgBuchungsart.WertminderungOhneAfA))
                {
                    umbuchung = null;
                }
                else
                {
                    umbuchung =
                        wg.BuchungHbCollection.FindLetztenZugangMinderungAHK(zr.Beginn, zr.Ende);
                }

                // A posting found there becomes the base, so cost, book value and accumulated
                // depreciation come from that later posting.
                if (umbuchung != null)
                {
                    afaBuchung = umbuchung;
                }

                decimal restbuchwert = 0;

                // `Abgang` and `AHK` both take the full cost of the base, because the whole asset
                // leaves. Date and period number come from the finance posting.
                AfaBuchung newAfaBuchung = new AfaBuchung
                {
                    Abgang = afaBuchung.AHK,
                    AHK = afaBuchung.AHK,
                    AHKAlternativ = afaBuchung.AHKAlternativ,
                    Buchungsdatum = fibuBuchung.Datum,
                    ZeitraumNummer = (int)fibuBuchung.ZrNr
                };

                // Checked against `wg.StammMandant`'s periods. When the disposal falls in a
                // different period than the base booking, the base's current cost becomes the new
                // original cost. In the same period, the original cost is carried over unchanged.
                if (!AfaZeitraum.IsSameZeitraum(wg.StammMandant.ZeitraumCollection,
                                                newAfaBuchung.Buchungsdatum, afaBuchung.Buchungsdatum))
                {
                    newAfaBuchung.AHKUrspruenglich = afaBuchung.AHK;
                }
                else
                {
                    newAfaBuchung.AHKUrspruenglich = afaBuchung.AHKUrspruenglich;
                }
                // The disposal-month flag and booking kind come straight from the finance posting;
                // the depreciation branch below tests the posting's own kind.
                newAfaBuchung.TeilwertAktMonat = fibuBuchung.InclusiveAbgangsMonat;
                newAfaBuchung.AfaBuchungsart = fibuBuchung.AfaWgBuchungsart;

                // This runs after `Buchungsdatum` was copied, so the new booking keeps the entered
                // date. Only `fibuBuchung.Datum` moves to the period end.
                if (wg.AktuelleAfaArtHb.IsPoolGwg)
                {
                    fibuBuchung.Datum = zr.Ende;
                }

                // Remaining months and book value are copied over for now, so the calculators and
                // the cap below see the state before disposal. Both are set to 0 further down.
                newAfaBuchung.MonateRestnutzung = afaBuchung.MonateRestnutzung;
                newAfaBuchung.BuchwertAktuell = afaBuchung.BuchwertAktuell;

                // This check uses `afaMandant`'s periods. In the same period, the opening value of
                // the year comes from the HB acquisition booking if the disposal falls in the
                // acquisition period, otherwise from the base. In a new period, the base's current
                // book value becomes the opening value.
                if (AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection,
                                               newAfaBuchung.Buchungsdatum, afaBuchung.Buchungsdatum))
                {
                    if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, newAfaBuchung.Buchungsdatum))
                    {
                        newAfaBuchung.RestbuchwertBeginnWj =
                            wg.AnschaffungsbuchungHb.RestbuchwertBeginnWj;
                    }
                    else
                    {
                        newAfaBuchung.RestbuchwertBeginnWj = afaBuchung.RestbuchwertBeginnWj;
                    }
                }
                else
                {
                    newAfaBuchung.RestbuchwertBeginnWj = afaBuchung.BuchwertAktuell;
                }

                // Current depreciation is computed for a full disposal up to its date. Inventory-pool
                // postings take the entered amount. Any other posting type leaves AfaLaufend at
                // its default.
                // This file named the disposal kind Afa and the methods BerechnungDegressiv, GWG and
                // Leistung where the caller's switch and Abschreibung.cs name Vollabgang, Degressiv, Linear
                // and WechselDegLin (as CreateVollabgangSB's chain), so no disposal booked its months.
                if (fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.Abgang)
                {
                    // Only Degressiv, Linear and WechselDegLin compute a depreciation amount here.
                    // Each calculator gets the base booking, the new booking and the period
                    // bounds, and sets the shared `artAbschreibung` and `abgeschriebeneMonate` by
                    // ref.
                    if (hgb.Folgejahre == ArtenAfa.Degressiv)
                    {
                        newAfaBuchung.AfaLaufend = Degressiv.GetAbschreibung(afaBuchung, newAfaBuchung, wg, hgb, zr.Beginn, zr.Ende,
                                                                                  anschaffungZr, ref artAbschreibung,
                                                                                  ref abgeschriebeneMonate);
                    }
                    else if (hgb.Folgejahre == ArtenAfa.Linear)
                    {
                        // Pool low-value assets use a separate linear routine, which is passed
                        // null as its last argument.
                        if (!wg.AktuelleAfaArtHb.IsPoolGwg)
                        {
                            newAfaBuchung.AfaLaufend = Linear.GetAbschreibung(afaBuchung, newAfaBuchung, wg, hgb, zr.Beginn, zr.Ende,
                                                                                anschaffungZr, ref artAbschreibung,
                                                                                ref abgeschriebeneMonate);
                        }
                        else
                        {
                            newAfaBuchung.AfaLaufend = Linear.GetAbschreibungPoolGwg(afaBuchung, newAfaBuchung, wg, hgb, zr.Beginn, zr.Ende,
                                                                      anschaffungZr, ref artAbschreibung,
                                                                      ref abgeschriebeneMonate, null);
                        }
                    }
                    else if (hgb.Folgejahre == ArtenAfa.WechselDegLin)
                    {
                        newAfaBuchung.AfaLaufend = DegressivLinear.GetAbschreibung(afaBuchung, newAfaBuchung, wg, hgb, zr.Beginn, zr.Ende,
                                                                                  anschaffungZr, ref artAbschreibung,
                                                                                  ref abgeschriebeneMonate);
                    }
                }
                else if (fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.Inventarpoolabschreibung)
                {
                    // Takes the gross `Betrag` of the posting. `NettoBetrag` is used for
                    // `AufwandErtrag` further down.
                    newAfaBuchung.AfaLaufend = fibuBuchung.Betrag;
                }

                // Applies when the disposal is on or before the special-depreciation cutoff date
                // and the depreciation would take the book value to 0 or below. The depreciation
                // is then cut back so the retained value stays. For example, with book value 500
                // and depreciation 600, Bruttozeitwert gives 499. Manuell with a manual residual
                // of 50 gives 450. Bruttoabgang is left unchanged.
                if ((newAfaBuchung.Buchungsdatum <= afaBuchung.SonderafaStichtag) &&
                    ((newAfaBuchung.BuchwertAktuell - newAfaBuchung.AfaLaufend) <= 0))
                {
                    if (erinnerung == AfaErinnerungswert.Bruttozeitwert)
                    {
                        newAfaBuchung.AfaLaufend = (afaBuchung.BuchwertAktuell - 1);
                    }
                    if (erinnerung == AfaErinnerungswert.Manuell)
                    {
                        newAfaBuchung.AfaLaufend = afaBuchung.BuchwertAktuell - wg.ManuellerRestbuchwertHB;
                    }
                }

                // A negative amount is clamped to 0, and the full book value leaves as the
                // residual. Otherwise the residual is the book value minus the depreciation, for
                // example 1000 - 300 = 700.
                if (newAfaBuchung.AfaLaufend < 0)
                {
                    restbuchwert = afaBuchung.BuchwertAktuell;
                    newAfaBuchung.AfaLaufend = 0;
                }
                else
                {
                    restbuchwert = afaBuchung.BuchwertAktuell - newAfaBuchung.AfaLaufend;
                }

                newAfaBuchung.Buchungstext = fibuBuchung.ErfText;
                // After disposal the asset carries no book value and no remaining life. What was
                // left goes to `AbgangRestbuchwert`.
                newAfaBuchung.BuchwertAktuell = 0;
                newAfaBuchung.AbgangRestbuchwert = restbuchwert;
                newAfaBuchung.MonateRestnutzung = 0;
                // `sonderafa` is a shared field. Only when it is set are the booked amount and
                // cutoff date of the special depreciation carried over, with its total and rest
                // set to zero; otherwise those properties keep their defaults.
                if (sonderafa != null)
                {
                    newAfaBuchung.SonderafaGebucht = afaBuchung.SonderafaGebucht;
                    newAfaBuchung.SonderafaGesamt = 0;
                    newAfaBuchung.SonderafaRest = 0;
                    newAfaBuchung.SonderafaStichtag = afaBuchung.SonderafaStichtag;
                }
                newAfaBuchung.Umbuchung = 0;
                newAfaBuchung.Wirtschaftsgut = wg;
                newAfaBuchung.ZuschreibungenWj = 0;
                newAfaBuchung.AnzahlKorrektur = fibuBuchung.AnzahlKorrekturen;
                // Written after the calculators ran, so it holds whatever type they set in the
                // shared field.
                newAfaBuchung.Abschreibungsart = artAbschreibung;
                newAfaBuchung.AufwandErtrag = fibuBuchung.NettoBetrag;
                newAfaBuchung.Buchungsherkunft = fibuBuchung.BuchungsArt;
                newAfaBuchung.Erfassungsnummer = (int)fibuBuchung.Erfassungsnummer;
                newAfaBuchung.IAB = 0;
                // Accumulated depreciation grows by this year's amount, for example 4000 + 300 =
                // 4300. The whole sum is recorded as leaving with the asset in `AfaAbgaengeWj`.
                newAfaBuchung.AfaKum = afaBuchung.AfaKum + newAfaBuchung.AfaLaufend;
                newAfaBuchung.AfaAbgaengeWj = newAfaBuchung.AfaKum;
                newAfaBuchung.RestbuchwertEndeW = 0;
                newAfaBuchung.BilanzBuchung = fibuBuchung.BilanzBuchung;

                // Appending to the asset's HB bookings is the method's only output. Nothing is
                // returned.
                wg.AddAfaBuchungHb(newAfaBuchung);
            }
            else
            {
                throw new Exception("Bisher keine Afa-Buchung vorhanden");
            }
        }

        /// <summary>
        /// Books a write-up of `fibuBuchung.NettoBetrag` in the commercial balance. The book value
        /// rises and the accumulated depreciation falls by that amount; no current depreciation is
        /// posted. There are two branches: one for a period that starts within the acquisition
        /// period, and one for later periods, which may first catch up the previous year.
        /// </summary>
        void CreateZuschreibungHB(AfaBuchung afaBuchung, AfaAccessFibuBuchung fibuBuchung,
                                               AfaZeitraum zr,
                                               AfaZeitraum anschaffungZr, AfaBuchung afaBuchungAnschaffung,
                                               AfaErstesJahr erstesJahr, AfaErinnerungswert erinnerung)
        {

            if (afaBuchung != null)
            {
                // In the acquisition period there is no earlier year to catch up, so the booking
                // is built directly from the base. For example, book value 700 plus a write-up of
                // 200 gives 900.
                if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, zr.Beginn))
                {
                    AfaBuchung newAfaBuchung = new AfaBuchung
                    {
                        ZuschreibungenWj = fibuBuchung.NettoBetrag,
                        AHK = afaBuchung.AHK,
                        AHKAlternativ = afaBuchung.AHKAlternativ,
                        AHKUrspruenglich = afaBuchung.AHKUrspruenglich,
                        BuchwertAktuell = afaBuchung.BuchwertAktuell + fibuBuchung.NettoBetrag,
                        MonateRestnutzung = afaBuchung.MonateRestnutzung,
                        ZeitraumNummer = (int)fibuBuchung.ZrNr,
                        Buchungsdatum = fibuBuchung.Datum,
                        AfaBuchungsart = fibuBuchung.AfaWgBuchungsart
                    };

                    // In the same period as the base booking, the opening value of the year is
                    // taken from the HB acquisition booking. Otherwise it is the base's current
                    // book value.
                    if (AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection,
                                                    newAfaBuchung.Buchungsdatum, afaBuchung.Buchungsdatum))
                    {
                        newAfaBuchung.RestbuchwertBeginnWj = wg.AnschaffungsbuchungHb.RestbuchwertBeginnWj;
                    }
                    else
                    {
                        newAfaBuchung.RestbuchwertBeginnWj = afaBuchung.BuchwertAktuell;
                    }

                    // The calculators run here only for the type and months they set in the shared
                    // ref fields. `AfaLaufend` is then set to 0, so the write-up posts no current
                    // depreciation.
                    if (hgb.Folgejahre == ArtenAfa.Degressiv)
                    {
                        newAfaBuchung.AfaLaufend = Degressiv.GetAbschreibung(afaBuchung, newAfaBuchung, wg, hgb, zr.Beginn, zr.Ende,
                                                                                      anschaffungZr, ref artAbschreibung,
                                                                                      ref abgeschriebeneMonate);
                    }
                    else if (hgb.Folgejahre == ArtenAfa.Linear)
                    {
                        newAfaBuchung.AfaLaufend = Linear.GetAbschreibung(afaBuchung, newAfaBuchung, wg, hgb, zr.Beginn, zr.Ende,
                                                                            anschaffungZr, ref artAbschreibung,
                                                                            ref abgeschriebeneMonate);
                    }
                    else if (hgb.Folgejahre == ArtenAfa.WechselDegLin)
                    {
                        newAfaBuchung.AfaLaufend = DegressivLinear.GetAbschreibung(afaBuchung, newAfaBuchung, wg, hgb, zr.Beginn, zr.Ende,
                                                                                      anschaffungZr, ref artAbschreibung,
                                                                                      ref abgeschriebeneMonate);
                    }

                    newAfaBuchung.Abschreibungsart = artAbschreibung;
                    newAfaBuchung.AfaLaufend = 0;
                    newAfaBuchung.Buchungsherkunft = fibuBuchung.BuchungsArt;
                    newAfaBuchung.Erfassungsnummer = (int)fibuBuchung.Erfassungsnummer;
                    newAfaBuchung.Buchungstext = fibuBuchung.ErfText;
                    newAfaBuchung.IAB = 0;
                    newAfaBuchung.SonderafaGebucht = 0;
                    newAfaBuchung.SonderafaGesamt = 0;
                    newAfaBuchung.SonderafaRest = 0;
                    newAfaBuchung.Umbuchung = 0;
                    newAfaBuchung.Wirtschaftsgut = wg;
                    newAfaBuchung.ZeitraumNummer = (int)fibuBuchung.ZrNr;
                    // Accumulated depreciation falls by the write-up, for example 4300 - 200 =
                    // 4100. The closing value equals the raised book value.
                    newAfaBuchung.AfaKum = afaBuchung.AfaKum - newAfaBuchung.ZuschreibungenWj;
                    newAfaBuchung.RestbuchwertEndeW = newAfaBuchung.BuchwertAktuell;

                    // Building depreciation gets a new remaining useful life through
                    // SetNeuRestnutzungsdauerHb. It is called after book value and accumulated
                    // depreciation are set on the booking.
                    if (wg.AktuelleAfaArtHb.GebaeudeAfa)
                    {
                        SetNeuRestnutzungsdauerHb(newAfaBuchung);
                    }
                    newAfaBuchung.BilanzBuchung = fibuBuchung.BilanzBuchung;
                    newAfaBuchung.AnzahlKorrektur = fibuBuchung.AnzahlKorrekturen;

                    wg.AddAfaBuchungHb(newAfaBuchung);
                }
                else
                {
                    // In later periods, the previous year is caught up only when the method is not
                    // immediate full write-off and no HB booking exists for the previous period.
                    // There is no check of the retained value here.
                    if (hgb.Folgejahre != ArtenAfa.SofortigeVollAbschreibung &&
                       wg.AbschreibungHb(afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr)) == null)
                    {
                        afaBuchung = CheckCreateAbschreibungVorjahr(afaBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
                    }

                    AfaBuchung newAfaBuchung = new AfaBuchung
                    {
                        AfaBuchungsart = fibuBuchung.AfaWgBuchungsart,
                        ZuschreibungenWj = fibuBuchung.NettoBetrag,
                        AHK = afaBuchung.AHK,
                        AHKAlternativ = afaBuchung.AHKAlternativ,
                        BuchwertAktuell = afaBuchung.BuchwertAktuell + fibuBuchung.NettoBetrag,
                        RestbuchwertEndeW = afaBuchung.BuchwertAktuell + fibuBuchung.NettoBetrag,
                        MonateRestnutzung = afaBuchung.MonateRestnutzung,
                        Buchungsdatum = fibuBuchung.Datum
                    };
                    // When the write-up falls in a different period than the base booking, the
                    // base's cost becomes the new original cost. Otherwise the original cost is
                    // carried over.
                    if (!AfaZeitraum.IsSameZeitraum(wg.StammMandant.ZeitraumCollection,
                        newAfaBuchung.Buchungsdatum, afaBuchung.Buchungsdatum))
                    {
                        newAfaBuchung.AHKUrspruenglich = afaBuchung.AHK;
                    }
                    else
                    {
                        newAfaBuchung.AHKUrspruenglich = afaBuchung.AHKUrspruenglich;
                    }
                    if (AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection,
                                                    newAfaBuchung.Buchungsdatum, afaBuchung.Buchungsdatum))
                    {
                        // In the same period, a zero opening value on the base is treated as
                        // unset, and the base's current book value is used instead.
                        if (afaBuchung.RestbuchwertBeginnWj == 0)
                        {
                            newAfaBuchung.RestbuchwertBeginnWj = afaBuchung.BuchwertAktuell;
                        }
                        else
                        {
                            newAfaBuchung.RestbuchwertBeginnWj = afaBuchung.RestbuchwertBeginnWj;
                        }
                    }
                    else
                    {
                        newAfaBuchung.RestbuchwertBeginnWj = afaBuchung.BuchwertAktuell;
                    }

                    // As in the first branch, the calculators only set the shared type and months.
                    // The depreciation amount is dropped two steps later.
                    if (hgb.Folgejahre == ArtenAfa.Degressiv)
                    {
                        newAfaBuchung.AfaLaufend = Degressiv.GetAbschreibung(afaBuchung, newAfaBuchung, wg, hgb, zr.Beginn, zr.Ende,
                                                                                      anschaffungZr, ref artAbschreibung,
                                                                                      ref abgeschriebeneMonate);
                    }
                    else if (hgb.Folgejahre == ArtenAfa.Linear)
                    {
                        newAfaBuchung.AfaLaufend = Linear.GetAbschreibung(afaBuchung, newAfaBuchung, wg, hgb, zr.Beginn, zr.Ende,
                                                                            anschaffungZr, ref artAbschreibung,
                                                                            ref abgeschriebeneMonate);
                    }
                    else if (hgb.Folgejahre == ArtenAfa.WechselDegLin)
                    {
                        newAfaBuchung.AfaLaufend = DegressivLinear.GetAbschreibung(afaBuchung, newAfaBuchung, wg, hgb, zr.Beginn, zr.Ende,
                                                                                      anschaffungZr, ref artAbschreibung,
                                                                                      ref abgeschriebeneMonate);
                    }
                    newAfaBuchung.Abschreibungsart = artAbschreibung;
                    newAfaBuchung.AfaLaufend = 0;
                    // Accumulated depreciation is reduced by the write-up amount, matching the
                    // raised book value set in the initializer.
                    newAfaBuchung.AfaKum = afaBuchung.AfaKum - newAfaBuchung.ZuschreibungenWj;
                    newAfaBuchung.Buchungsherkunft = fibuBuchung.BuchungsArt;
                    newAfaBuchung.Erfassungsnummer = (int)fibuBuchung.Erfassungsnummer;
                    newAfaBuchung.Buchungstext = fibuBuchung.ErfText;
                    newAfaBuchung.IAB = 0;
                    newAfaBuchung.RestbuchwertEndeW = newAfaBuchung.BuchwertAktuell;
                    if (wg.AktuelleAfaArtHb.GebaeudeAfa)
                    {
                        SetNeuRestnutzungsdauerHb(newAfaBuchung);
                    }
                    newAfaBuchung.SonderafaGebucht = 0;
                    newAfaBuchung.SonderafaGesamt = 0;
                    newAfaBuchung.SonderafaRest = 0;
                    newAfaBuchung.Umbuchung = 0;
                    newAfaBuchung.Wirtschaftsgut = wg;
                    newAfaBuchung.ZeitraumNummer = (int)fibuBuchung.ZrNr;
                    newAfaBuchung.BilanzBuchung = fibuBuchung.BilanzBuchung;
                    newAfaBuchung.AnzahlKorrektur = fibuBuchung.AnzahlKorrekturen;

                    wg.AddAfaBuchungHb(newAfaBuchung);
                }
            }
            else
            {
                throw new Exception("Bisher keine Afa-Buchung vorhanden");
            }
        }

        /// <summary>
        /// Books the correction named in the method from `fibuBuchung.NettoBetrag` in the
        /// commercial balance, with no current depreciation. In the acquisition period the book
        /// value is reset to cost plus the correction. In later periods it is the current book
        /// value plus the correction, and accumulated depreciation is kept.
        /// </summary>
        void CreateKorrekturBilmogHB(AfaBuchung afaBuchung, AfaAccessFibuBuchung fibuBuchung,
                                                          AfaZeitraum zr, AfaZeitraum anschaffungZr,
                                                          AfaBuchung afaBuchungAnschaffung, AfaErstesJahr erstesJahr,
                                                          AfaErinnerungswert erinnerung)
        {
            if (afaBuchung != null)
            {
                // Here the book value starts from cost, not from the current book value. For
                // example, cost 10000 with a correction of -500 gives 9500, both as book value and
                // as closing value.
                if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, zr.Beginn))
                {
                    AfaBuchung newAfaBuchung = new AfaBuchung
                    {
                        ZuschreibungenWj = fibuBuchung.NettoBetrag,
                        AHK = afaBuchung.AHK,
                        AHKAlternativ = afaBuchung.AHKAlternativ,
                        AHKUrspruenglich = afaBuchung.AHKUrspruenglich,
                        RestbuchwertEndeW = afaBuchung.AHK + fibuBuchung.NettoBetrag,
                        BuchwertAktuell = afaBuchung.AHK + fibuBuchung.NettoBetrag,
                        MonateRestnutzung = afaBuchung.MonateRestnutzung,
                        Buchungsdatum = fibuBuchung.Datum
                    };
                    // In the same period as the base, the opening value comes from the HB
                    // acquisition booking. Otherwise it is the base's current book value.
                    if (AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection,
                                                 newAfaBuchung.Buchungsdatum, afaBuchung.Buchungsdatum))
                    {
                        newAfaBuchung.RestbuchwertBeginnWj = wg.AnschaffungsbuchungHb.RestbuchwertBeginnWj;
                    }
                    else
                    {
                        newAfaBuchung.RestbuchwertBeginnWj = afaBuchung.BuchwertAktuell;
                    }

                    // The calculators are called only for the type and months they set in the
                    // shared ref fields. `AfaLaufend` is set to 0 right after.
                    if (hgb.Folgejahre == ArtenAfa.Degressiv)
                    {
                        newAfaBuchung.AfaLaufend = Degressiv.GetAbschreibung(afaBuchung, newAfaBuchung, wg, hgb, zr.Beginn, zr.Ende,
                                                                                      anschaffungZr, ref artAbschreibung,
                                                                                      ref abgeschriebeneMonate);
                    }
                    else if (hgb.Folgejahre == ArtenAfa.Linear)
                    {
                        newAfaBuchung.AfaLaufend = Linear.GetAbschreibung(afaBuchung, newAfaBuchung, wg, hgb, zr.Beginn, zr.Ende,
                                                                            anschaffungZr, ref artAbschreibung,
                                                                            ref abgeschriebeneMonate);
                    }
                    else if (hgb.Folgejahre == ArtenAfa.WechselDegLin)
                    {
                        newAfaBuchung.AfaLaufend = DegressivLinear.GetAbschreibung(afaBuchung, newAfaBuchung, wg, hgb, zr.Beginn, zr.Ende,
                                                                                      anschaffungZr, ref artAbschreibung,
                                                                                      ref abgeschriebeneMonate);
                    }

                    newAfaBuchung.Abschreibungsart = artAbschreibung;
                    newAfaBuchung.AfaLaufend = 0;
                    newAfaBuchung.Buchungstext = fibuBuchung.ErfText;
                    newAfaBuchung.Buchungsherkunft = fibuBuchung.BuchungsArt;
                    newAfaBuchung.Erfassungsnummer = (int)fibuBuchung.Erfassungsnummer;
                    newAfaBuchung.IAB = 0;
                    newAfaBuchung.RestbuchwertEndeW -= newAfaBuchung.AfaLaufend;
                    newAfaBuchung.SonderafaGebucht = 0;
                    newAfaBuchung.SonderafaGesamt = 0;
                    newAfaBuchung.SonderafaRest = 0;
                    newAfaBuchung.Umbuchung = 0;
                    newAfaBuchung.Wirtschaftsgut = wg;
                    newAfaBuchung.ZeitraumNummer = (int)fibuBuchung.ZrNr;
                    newAfaBuchung.MonateRestnutzung = afaBuchung.MonateRestnutzung;
                    newAfaBuchung.AfaBuchungsart = fibuBuchung.AfaWgBuchungsart;
                    newAfaBuchung.AnzahlKorrektur = fibuBuchung.AnzahlKorrekturen;
                    newAfaBuchung.BilanzBuchung = fibuBuchung.BilanzBuchung;

                    wg.AddAfaBuchungHb(newAfaBuchung);
                }
                else
                {
                    // The previous year is caught up whenever it has no HB booking. Unlike the
                    // write-up, immediate full write-off is not excluded here.
                    if (wg.AbschreibungHb(afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr)) == null)
                    {
                        afaBuchung = CheckCreateAbschreibungVorjahr(afaBuchung, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr, erinnerung);
                    }

                    // The correction is added to the current book value, for example 700 + 50 =
                    // 750, and closing value and book value are equal.
                    AfaBuchung newAfaBuchung = new AfaBuchung
                    {
                        ZuschreibungenWj = fibuBuchung.NettoBetrag,
                        AHK = afaBuchung.AHK,
                        AHKAlternativ = afaBuchung.AHKAlternativ,
                        AHKUrspruenglich = afaBuchung.AHKUrspruenglich,
                        BuchwertAktuell = afaBuchung.BuchwertAktuell + fibuBuchung.NettoBetrag,
                        RestbuchwertEndeW = afaBuchung.BuchwertAktuell + fibuBuchung.NettoBetrag,
                        MonateRestnutzung = afaBuchung.MonateRestnutzung,
                        Buchungsdatum = fibuBuchung.Datum
                    };

                    // Same rule as in the write-up: a zero opening value on the base falls back to
                    // its current book value, and a different period uses the current book value.
                    if (AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection,
                                                    newAfaBuchung.Buchungsdatum, afaBuchung.Buchungsdatum))
                    {
                        if (afaBuchung.RestbuchwertBeginnWj == 0)
                        {
                            newAfaBuchung.RestbuchwertBeginnWj = afaBuchung.BuchwertAktuell;
                        }
                        else
                        {
                            newAfaBuchung.RestbuchwertBeginnWj = afaBuchung.RestbuchwertBeginnWj;
                        }
                    }
                    else
                    {
                        newAfaBuchung.RestbuchwertBeginnWj = afaBuchung.BuchwertAktuell;
                    }

                    if (hgb.Folgejahre == ArtenAfa.Degressiv)
                    {
                        newAfaBuchung.AfaLaufend = Degressiv.GetAbschreibung(afaBuchung, newAfaBuchung, wg, hgb, zr.Beginn, zr.Ende,
                                                                                      anschaffungZr, ref artAbschreibung,
                                                                                      ref abgeschriebeneMonate);
                    }
                    else if (hgb.Folgejahre == ArtenAfa.Linear)
                    {
                        newAfaBuchung.AfaLaufend = Linear.GetAbschreibung(afaBuchung, newAfaBuchung, wg, hgb, zr.Beginn, zr.Ende,
                                                                            anschaffungZr, ref artAbschreibung,
                                                                            ref abgeschriebeneMonate);
                    }
                    else if (hgb.Folgejahre == ArtenAfa.WechselDegLin)
                    {
                        newAfaBuchung.AfaLaufend = DegressivLinear.GetAbschreibung(afaBuchung, newAfaBuchung, wg, hgb, zr.Beginn, zr.Ende,
                                                                                      anschaffungZr, ref artAbschreibung,
                                                                                      ref abgeschriebeneMonate);
                    }

                    newAfaBuchung.Abschreibungsart = artAbschreibung;
                    newAfaBuchung.AfaLaufend = 0;
                    // Accumulated depreciation is carried over unchanged, so this correction moves
                    // only the book value.
                    newAfaBuchung.AfaKum = afaBuchung.AfaKum;
                    newAfaBuchung.Buchungsherkunft = fibuBuchung.BuchungsArt;
                    newAfaBuchung.Erfassungsnummer = (int)fibuBuchung.Erfassungsnummer;
                    newAfaBuchung.IAB = 0;
                    newAfaBuchung.RestbuchwertEndeW = newAfaBuchung.BuchwertAktuell;
                    newAfaBuchung.SonderafaGebucht = 0;
                    newAfaBuchung.SonderafaGesamt = 0;
                    newAfaBuchung.SonderafaRest = 0;
                    newAfaBuchung.Umbuchung = 0;
                    newAfaBuchung.Wirtschaftsgut = wg;
                    newAfaBuchung.ZeitraumNummer = (int)fibuBuchung.ZrNr;
                    newAfaBuchung.AfaBuchungsart = fibuBuchung.AfaWgBuchungsart;
                    newAfaBuchung.AnzahlKorrektur = fibuBuchung.AnzahlKorrekturen;
                    newAfaBuchung.BilanzBuchung = fibuBuchung.BilanzBuchung;

                    // The booking is appended to the asset's HB bookings. Nothing is returned.
                    wg.AddAfaBuchungHb(newAfaBuchung);
                }
            }
            else
            {
                throw new Exception("Bisher keine Afa-Buchung vorhanden");
            }
        }

        #endregion
    }

}
