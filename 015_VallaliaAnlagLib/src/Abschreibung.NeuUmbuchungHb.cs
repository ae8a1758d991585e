/*
 * Builds the pair of HB bookings for a transfer (Umbuchung) of an asset: a target booking on the
 * receiving asset `wg` and a counter booking on the source asset
 * `fibuBuchung.UmbuchungQuellWirtschaftsgut`. CreateNeuUmbuchungHB fills the target side, then
 * calls CreateUmbuchungQuellWirtschaftsgutHB. That call adds the source booking to the source
 * asset, and the two bookings are cross-linked through UmbuchungId. Only after that is the target
 * booking added to `wg`. Both methods read shared instance state of the partial class (`wg`,
 * `hgb`, `estg`, `afaMandant`, `sonderafa`, `sts99`, `artAbschreibung`, `abgeschriebeneMonate`).
 * Each method picks between two paths. The first serves sources that depreciate or account
 * transfers, and derives values from the source's condensed HB history. The second serves
 * non-depreciating sources, and derives values from the financial booking's net amount.
 */
using System;
using Vallalia.Anlag.Lib;
using Vallalia.BusinessObjects;
using Vallalia.BusinessObjects.ModulFactory;
using Vallalia.KanzleiLib.Bilanzinformationen;
using Vallalia.Komponenten;
using Vallalia.Rechnungswesen;
using Vallalia.Steuern;
using DrariRia.CommonTableClasses;
using DrariRia.Models;

namespace Vallalia.Anlag.Lib
{
    internal partial class Abschreibung
    {
        #region CreateNeuUmbuchungHB
        /// <summary>
        /// Fills the target-side HB booking for a transfer from the booking amounts and the source
        /// asset's history, links it to a freshly built or existing source booking, and appends it
        /// to `wg`; throws when the source asset, its HB validity or its HGB calculation is
        /// missing.
        /// </summary>
        private void CreateNeuUmbuchungHB(AfaBuchung buch, AfaAccessFibuBuchung fibuBuchung, AfaZeitraum zr, AfaZeitraum anschaffungZr, AfaBuchung afaBuchungAnschaffung, AfaErstesJahr erstesJahr, AfaErinnerungswert erinnerung)
        {
            // A passed-in booking is refilled in place; a null one is replaced, so the caller's
            // reference is not updated.
            if (buch == null)
                buch = new AfaBuchung();

            if (fibuBuchung.UmbuchungQuellWirtschaftsgut == null)
                throw new Exception("Kein Quellwirtschaftsgut vorhanden");

            AfaArtGueltigkeit alteGueltigHB = fibuBuchung.UmbuchungQuellWirtschaftsgut.GetGueltigkeitHB();

            if (alteGueltigHB == null)
                throw new Exception("Keine Gültigkeit der AfA des Quellwirtschaftsguts gefunden");

            AfaBerechnungHGB alteAfaBerechnungHGB = alteGueltigHB.BerechnungHGB;

            if (alteAfaBerechnungHGB == null)
                throw new Exception("Keine handelsbilanzielle Berechnung der AfA des Quellwirtschaftsguts gefunden");

            // History-based path: taken when the source depreciates in later years, or for any
            // account transfer even without depreciation; otherwise the transfer amount comes
            // straight from the financial booking.
            if (alteAfaBerechnungHGB.Folgejahre != ArtenAfa.Keine || fibuBuchung.IsKontoUmbuchung)
            {
                // Stays MinValue when the date lies in no period month and no earlier month
                // exists, so the condensed range below then ends before it starts.
                DateTime vonDatum = DateTime.MinValue;

                AfaMonat afaMonat = zr.AfaMonate.Find(fibuBuchung.Datum);
                // A transfer dated in a month flagged as a begin month takes history up to that
                // month's start; otherwise history runs to the end of the preceding month, so the
                // transfer month itself is excluded.
                if (afaMonat != null && afaMonat.IsBeginnMonat == true)
                {
                    vonDatum = afaMonat.Start;
                }
                else
                {
                    AfaMonat afaMonatVor = zr.AfaMonate.FindPrevious(fibuBuchung.Datum);
                    if (afaMonatVor != null)
                    {
                        vonDatum = afaMonatVor.Ende;
                    }
                }

                // Cumulative ("Bis") HB totals of the source from the period start up to vonDatum;
                // the CreateUmbuchungQuellWirtschaftsgutHB path uses the same range, so both sides
                // move the same book value.
                AfaBerichtsBuchung sumLetzeBuchung = fibuBuchung.UmbuchungQuellWirtschaftsgut.GetVerdichteteBuchung(zr.Beginn, vonDatum, BetrachtungBilanz.Handelsbilanz, true, AuswertungMonatlichEnum.Bis);
                if (sumLetzeBuchung != null)
                {
                    buch.Umbuchung = sumLetzeBuchung.BuchwertAktuell;
                    // Inside the target's acquisition period the AHK of the acquisition year is
                    // taken; in later periods the running AHK is taken; in both cases it also
                    // becomes the original AHK.
                    if (AfaZeitraum.IsDatuminZeitraum(wg.Anschaffungszeitraum, fibuBuchung.Datum))
                    {
                        buch.AHK = sumLetzeBuchung.AhkImAnschaffungsjahr;
                        buch.AHKUrspruenglich = buch.AHK;
                    }
                    else
                    {
                        buch.AHK = sumLetzeBuchung.AHK;
                        buch.AHKUrspruenglich = buch.AHK;
                    }
                    buch.BuchwertAktuell = buch.Umbuchung;
                    // Accumulated depreciation moved over is net of this year's disposals, e.g.
                    // AfaKum 400 and AfaAbgaengeWj 100 give 300.
                    buch.AfaKumUmbuchung = sumLetzeBuchung.AfaKum - sumLetzeBuchung.AfaAbgaengeWj;
                    buch.AfaKum = buch.AfaKumUmbuchung;
                }
                else
                {
                    // Without source history only amount and AHK are zeroed; BuchwertAktuell and
                    // AfaKum keep whatever the booking already held.
                    buch.Umbuchung = 0;
                    buch.AHK = 0;
                    buch.AHKUrspruenglich = 0;
                }
            }
            else
            {
                // Math.Abs makes the sign of the net amount irrelevant: -500 and 500 both yield a
                // transfer, AHK and book value of 500.
                buch.Umbuchung = Math.Abs(fibuBuchung.NettoBetrag);
                buch.AHK = buch.Umbuchung;
                buch.AHKUrspruenglich = buch.AHK;
                buch.BuchwertAktuell = buch.AHK;
            }

            buch.ZeitraumNummer = (int)fibuBuchung.ZrNr;
            buch.Gesamtleistung = fibuBuchung.Gesamtleistung;
            buch.Restleistung = buch.Gesamtleistung;
            buch.AfaBuchungsart = fibuBuchung.AfaWgBuchungsart;
            // An asset-level month count of 0 means none is set, so the HGB depreciation duration
            // is used instead.
            buch.MonateRestnutzung = wg.AfaMonateHGB == 0 ? hgb.Abschreibungsdauer : wg.AfaMonateHGB;
            buch.Buchungsdatum = fibuBuchung.Datum;

            // A single GWG item outside any pool with a duration above one month is written off
            // over the rest of the period only.
            if (wg.AktuelleAfaArtHb.IsGWG && hgb.Abschreibungsdauer > 1 && !fibuBuchung.IsGwgPool && !wg.AktuelleAfaArtHb.IsPoolGwg)
            {
                // Counts months inclusively from the booking month to the period end, e.g. booking
                // in March, period ending in December of the same year: 0*12 + 12 - 3 + 1 = 10.
                int months = (zr.Ende.Year - buch.Buchungsdatum.Year) * 12 + zr.Ende.Month - buch.Buchungsdatum.Month + 1;
                buch.MonateRestnutzung = months;
            }

            // The calculator is chosen by `estg.Folgejahre`, while the target booking, `hgb` and
            // the period bounds are passed in; every call also updates `artAbschreibung` and
            // `abgeschriebeneMonate` through ref.
            if (estg.Folgejahre == ArtenAfa.DegressivPercent)
            {
                buch.AfaLaufend = Degressiv.GetAbschreibung(buch, buch, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
            }
            else if (estg.Folgejahre == ArtenAfa.LinearPercent)
            {
                buch.AfaLaufend = Linear.GetAbschreibung(buch, buch, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
            }
            else if (estg.Folgejahre == ArtenAfa.WechselDegLin)
            {
                buch.AfaLaufend = DegressivLinear.GetAbschreibung(buch, buch, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
            }
            else if (estg.Folgejahre == ArtenAfa.Leistung)
            {
                buch.AfaLaufend = Leistung.GetAbschreibung(buch, buch, wg, hgb, zr.Beginn, zr.Ende, anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
            }

            // Whatever the calculator returned, the target booking carries no running
            // depreciation; `artAbschreibung` as set by ref above is kept below.
            buch.AfaLaufend = 0;
            buch.Abschreibungsart = artAbschreibung;
            buch.Buchungsherkunft = fibuBuchung.BuchungsArt;
            buch.Erfassungsnummer = (int)fibuBuchung.Erfassungsnummer;
            buch.IAB = 0;
            // With AfaLaufend zeroed just above, the end-of-year residual equals AHK.
            buch.RestbuchwertEndeW = buch.AHK - buch.AfaLaufend;
            buch.Wirtschaftsgut = wg;
            buch.AnzahlKorrektur = fibuBuchung.AnzahlKorrekturen;
            // Builds or reuses the source booking and stores the link; that call also sets this
            // booking's UmbuchungId, so both sides point at each other.
            buch.UmbuchungId = CreateUmbuchungQuellWirtschaftsgutHB(fibuBuchung, zr, buch);
            buch.BilanzBuchung = fibuBuchung.BilanzBuchung;
            // Added only after the source booking has been added to the source asset.
            wg.AddAfaBuchungHb(buch);
        }

        /// <summary>
        /// Builds the source-side counter booking for a transfer, adds it to the source asset and
        /// returns it; returns null when source asset, HB validity or HGB calculation is missing,
        /// and returns an already persisted source booking after only relinking it.
        /// </summary>
        private AfaBuchung CreateUmbuchungQuellWirtschaftsgutHB(AfaAccessFibuBuchung fibuBuchung, AfaZeitraum zr, AfaBuchung zielUmbuchung)
        {
            if (fibuBuchung.UmbuchungQuellWirtschaftsgut == null)
                return null;

            AfaArtGueltigkeit alteGueltigHb = fibuBuchung.UmbuchungQuellWirtschaftsgut.GetGueltigkeitHB();

            if (alteGueltigHb == null)
                return null;

            AfaBerechnungHGB berechnungHb = alteGueltigHb.BerechnungHGB;

            if (berechnungHb == null)
                return null;

            // Bei 0 steht im neuen Wirtschaftsgut die Form wie im alten Wirtschaftsgut.
            AfaErstesJahr erstesJahr = fibuBuchung.UmbuchungQuellWirtschaftsgut.ErstesJahrHGB == AfaErstesJahr.Unbekannt ?
                berechnungHb.ErstesJahr : fibuBuchung.UmbuchungQuellWirtschaftsgut.ErstesJahrHGB;

            // Bei 0 steht im neuen Wirtschaftsgut die Form wie im alten Wirtschaftsgut.
            AfaErinnerungswert erinnerung = fibuBuchung.UmbuchungQuellWirtschaftsgut.ErinnerungswertHGB == AfaErinnerungswert.Unbekannt ?
                berechnungHb.LetztesJahr : fibuBuchung.UmbuchungQuellWirtschaftsgut.ErinnerungswertHGB;

            // Wenn es bereits eine Buchung gibt in der quelle diese sonst New
            AfaBuchung quellBuchung = fibuBuchung.UmbuchungQuellbuchungHb != null ? fibuBuchung.UmbuchungQuellbuchungHb : new AfaBuchung();

            // A source booking with a positive Id already exists, so it is only cross-linked with
            // the target, and nothing is recomputed or added again.
            if (quellBuchung.Id > 0)
            {
                zielUmbuchung.UmbuchungId = fibuBuchung.UmbuchungQuellbuchungHb;
                quellBuchung.UmbuchungId = zielUmbuchung;
                return quellBuchung;
            }

            // Same split as in CreateNeuUmbuchungHB: history-based for depreciating sources or
            // account transfers, net-amount-based otherwise.
            if (berechnungHb.Folgejahre != ArtenAfa.Keine || fibuBuchung.IsKontoUmbuchung)
            {
                DateTime vonDatum = DateTime.MinValue;

                AfaMonat afaMonat = zr.AfaMonate.Find(fibuBuchung.Datum);
                if (afaMonat != null && afaMonat.IsBeginnMonat == true)
                {
                    vonDatum = afaMonat.Start;
                }
                else
                {
                    AfaMonat afaMonatVor = zr.AfaMonate.FindPrevious(fibuBuchung.Datum);
                    if (afaMonatVor != null)
                    {
                        vonDatum = afaMonatVor.Ende;
                    }
                }

                // sumLetzeBuchung supplies the amount transferred out; letzeBuchung supplies the
                // base values (AHK, book value, months, accumulated depreciation) the counter
                // booking continues from.
                AfaBerichtsBuchung sumLetzeBuchung = fibuBuchung.UmbuchungQuellWirtschaftsgut.GetVerdichteteBuchung(zr.Beginn, vonDatum, BetrachtungBilanz.Handelsbilanz, true, AuswertungMonatlichEnum.Bis);
                AfaBuchung letzeBuchung = fibuBuchung.UmbuchungQuellWirtschaftsgut.LetzteBuchungHb(fibuBuchung.Datum);

                // For ordinary transfers whose latest booking is not itself a subsidy or AHK
                // reduction, the booking from GetLastZugangHbMinderungAHK within the period takes
                // precedence when one exists.
                if (fibuBuchung.AfaWgBuchungsart != AfaWgBuchungsart.Uvergabe && fibuBuchung.AfaWgBuchungsart != AfaWgBuchungsart.Evergabe && fibuBuchung.AfaWgBuchungsart != AfaWgBuchungsart.Wechsel &&
                    letzeBuchung != null && letzeBuchung.AfaBuchungsart != AfaWgBuchungsart.Zuschuss && letzeBuchung.AfaBuchungsart != AfaWgBuchungsart.MinderungAHK)
                {
                    AfaBuchung letzeAhkMinderung = fibuBuchung.UmbuchungQuellWirtschaftsgut.GetLastZugangHbMinderungAHK(zr.Beginn, zr.Ende);
                    if (letzeAhkMinderung != null)
                    {
                        letzeBuchung = letzeAhkMinderung;
                    }
                }

                // Every later step can fall back to the acquisition booking, so its absence aborts
                // the transfer.
                if (fibuBuchung.UmbuchungQuellWirtschaftsgut.AnschaffungsbuchungHb == null)
                {
                    throw new Exception($"Wirtschaftsgut {fibuBuchung.UmbuchungQuellWirtschaftsgut.Nummer}: Keine Anschaffungsbuchung");
                }

                // Rejected only when acquisition booking, depreciation start and acquisition date
                // all lie after the transfer date; if any one of them is on or before it,
                // processing continues.
                if (fibuBuchung.UmbuchungQuellWirtschaftsgut.AnschaffungsbuchungHb.Buchungsdatum > fibuBuchung.Datum && fibuBuchung.UmbuchungQuellWirtschaftsgut.BeginnAbschreibung > fibuBuchung.Datum && fibuBuchung.UmbuchungQuellWirtschaftsgut.Anschaffungsdatum > fibuBuchung.Datum)
                {
                    throw new Exception($"Wirtschaftsgut {fibuBuchung.UmbuchungQuellWirtschaftsgut.Nummer}: Das Buchungsdatum darf nicht vor der Anschaffung liegen!");
                }

                if (letzeBuchung == null)
                {
                    // With a brought-forward depreciation start the lookup is retried and, failing
                    // that, the acquisition booking is used as base.
                    if (fibuBuchung.BeginnAbschreibungVorverlegt)
                    {
                        letzeBuchung = fibuBuchung.UmbuchungQuellWirtschaftsgut.LetzteBuchungHb(fibuBuchung.Datum);
                        if (letzeBuchung == null && fibuBuchung.BeginnAbschreibungVorverlegt)
                        {
                            letzeBuchung = fibuBuchung.UmbuchungQuellWirtschaftsgut.AnschaffungsbuchungHb;
                        }
                    }
                    else if (fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.Umbuchung || fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.MinderungAHKUmbuchung)
                    {
                        // For transfers and AHK-reduction transfers the receiving asset `wg` is
                        // searched first; a plain transfer within `wg`'s acquisition period falls
                        // back to the source's acquisition booking.
                        letzeBuchung = wg.LetzteBuchungHb(fibuBuchung.Datum);
                        if (letzeBuchung == null && fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.Umbuchung && AfaZeitraum.IsDatuminZeitraum(wg.Anschaffungszeitraum, fibuBuchung.Datum))
                        {
                            letzeBuchung = fibuBuchung.UmbuchungQuellWirtschaftsgut.AnschaffungsbuchungHb;
                        }
                        if (letzeBuchung != null && (letzeBuchung.AfaBuchungsart == AfaWgBuchungsart.Zuschuss || letzeBuchung.AfaBuchungsart == AfaWgBuchungsart.MinderungAHK))
                        {
                            // A subsidy or AHK reduction dated the same day as the transfer is
                            // skipped by looking up the source's last booking up to the previous
                            // day; the acquisition booking is the fallback only if it is dated
                            // exactly on the transfer date.
                            if (letzeBuchung.Buchungsdatum.Date == fibuBuchung.Datum.Date)
                            {
                                letzeBuchung = fibuBuchung.UmbuchungQuellWirtschaftsgut.LetzteBuchungHb(fibuBuchung.Datum.AddDays(-1));
                                if (letzeBuchung == null && fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.Umbuchung && fibuBuchung.UmbuchungQuellWirtschaftsgut.AnschaffungsbuchungHb.Buchungsdatum == fibuBuchung.Datum)
                                {
                                    letzeBuchung = fibuBuchung.UmbuchungQuellWirtschaftsgut.AnschaffungsbuchungHb;
                                }
                            }
                        }
                    }
                    else
                    {
                        // All other transfer types take the source's last booking up to the period
                        // end.
                        letzeBuchung = fibuBuchung.UmbuchungQuellWirtschaftsgut.LetzteBuchungHb(zr.Ende);
                    }
                }

                if (letzeBuchung == null)
                    throw new Exception($"Bisher keine Afa-Buchung vorhanden");

                // Stored as a negative amount, e.g. a condensed book value of 800 gives -800; with
                // no condensed history it is 0.
                quellBuchung.Umbuchung = 0 - (sumLetzeBuchung?.BuchwertAktuell ?? 0);

                // Only in a later year than the acquisition year, and only when the source
                // depreciates but has no depreciation booked for the previous period, is the
                // previous year's depreciation created before the transfer.
                if (!AfaZeitraum.IsDatuminZeitraum(fibuBuchung.UmbuchungQuellWirtschaftsgut.Anschaffungszeitraum, zr.Beginn))
                {
                    if (berechnungHb.Folgejahre != ArtenAfa.Keine && fibuBuchung.UmbuchungQuellWirtschaftsgut.AbschreibungHb(afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr)) == null)
                    {
                        // An asset already standing at its memory value (1 with man1Eur, 0 with
                        // man0Eur, or the manual residual with EigenReserved) is not written down
                        // further.
                        if (!(letzeBuchung.BuchwertAktuell == 1 && erinnerung == AfaErinnerungswert.man1Eur) &&  // keine Gewinnumkehr bei Wert 1
                        !(letzeBuchung.BuchwertAktuell == 0 && erinnerung == AfaErinnerungswert.man0Eur) &&     // keine Gewinnumkehr bei Wert 0
                        !(letzeBuchung.BuchwertAktuell == wg.ManuellerRestbuchwertHB && erinnerung == AfaErinnerungswert.EigenReserved) // keine Gewinnumkehr bei RBW
                        )
                        {
                            // Also skipped when no remaining months are left, or when the book
                            // value is already 0 while months remain.
                            if (letzeBuchung.MonateRestnutzung != 0 && !(letzeBuchung.BuchwertAktuell == 0 && letzeBuchung.MonateRestnutzung > 0))
                            {
                                // A separate Abschreibung on the source asset produces the
                                // previous-year booking, which then becomes the base for
                                // everything below.
                                Abschreibung abschreibung = new Abschreibung(afaMandant, fibuBuchung.UmbuchungQuellWirtschaftsgut, null, berechnungHb, null, fibuBuchung, sts99);
                                letzeBuchung = abschreibung.CheckCreateAbschreibungVorjahr(letzeBuchung, zr, fibuBuchung.UmbuchungQuellWirtschaftsgut.Anschaffungszeitraum, fibuBuchung.UmbuchungQuellWirtschaftsgut.AnschaffungsbuchungHb, erstesJahr, erinnerung);
                            }
                        }
                    }
                }

                // Umbuchung is negative, so this lowers AHK, e.g. base AHK 1000 and Umbuchung -800
                // give 200.
                quellBuchung.AHK = letzeBuchung.AHK + quellBuchung.Umbuchung;
                quellBuchung.Buchungsdatum = fibuBuchung.Datum;
                quellBuchung.ZeitraumNummer = (int)fibuBuchung.ZrNr;
                // In a new period the base's current AHK becomes the original AHK; within the same
                // period the base's original AHK is carried on.
                if (!AfaZeitraum.IsSameZeitraum(wg.StammMandant.ZeitraumCollection, quellBuchung.Buchungsdatum, letzeBuchung.Buchungsdatum))
                    quellBuchung.AHKUrspruenglich = letzeBuchung.AHK;
                else
                    quellBuchung.AHKUrspruenglich = letzeBuchung.AHKUrspruenglich;
                quellBuchung.AfaBuchungsart = AfaWgBuchungsart.Umbuchung;
                quellBuchung.MonateRestnutzung = letzeBuchung.MonateRestnutzung;
                // Intermediate value read only by the special-depreciation check below; it is set
                // to 0 before the booking is stored.
                quellBuchung.BuchwertAktuell = letzeBuchung.BuchwertAktuell - quellBuchung.Umbuchung;

                // In the same period as the base, the beginning-of-year value is carried over
                // (from the acquisition booking inside the acquisition period); across periods the
                // base's book value becomes it.
                if (AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, quellBuchung.Buchungsdatum, letzeBuchung.Buchungsdatum))
                {
                    if (AfaZeitraum.IsDatuminZeitraum(fibuBuchung.UmbuchungQuellWirtschaftsgut.Anschaffungszeitraum, quellBuchung.Buchungsdatum))
                    {
                        quellBuchung.RestbuchwertBeginnWj = fibuBuchung.UmbuchungQuellWirtschaftsgut.AnschaffungsbuchungHb.RestbuchwertBeginnWj;
                    }
                    else
                    {
                        quellBuchung.RestbuchwertBeginnWj = letzeBuchung.RestbuchwertBeginnWj;
                    }
                }
                else
                {
                    quellBuchung.RestbuchwertBeginnWj = letzeBuchung.BuchwertAktuell;
                }

                // Depreciation of the current period up to vonDatum minus the amount
                // AbschreibungsBetragHb reports for that range, so only the remainder travels with
                // the transfer; 0 without condensed history.
                quellBuchung.AfaLaufend = sumLetzeBuchung != null ? sumLetzeBuchung.AfaLaufend - fibuBuchung.UmbuchungQuellWirtschaftsgut.AbschreibungsBetragHb(zr.Beginn, vonDatum) : 0;

                // Up to the special-depreciation key date, a running amount that would leave
                // nothing is capped so that 1 remains (man1Eur) or the manual residual remains
                // (EigenReserved).
                if (quellBuchung.Buchungsdatum <= letzeBuchung.SonderafaStichtag && quellBuchung.BuchwertAktuell - quellBuchung.AfaLaufend <= 0)
                {
                    if (erinnerung == AfaErinnerungswert.man1Eur)
                    {
                        quellBuchung.AfaLaufend = letzeBuchung.BuchwertAktuell - 1;
                    }
                    if (erinnerung == AfaErinnerungswert.EigenReserved)
                    {
                        quellBuchung.AfaLaufend = letzeBuchung.BuchwertAktuell - wg.ManuellerRestbuchwertHB;
                    }
                }

                // Negative running depreciation is not booked, e.g. -20 becomes 0.
                if (quellBuchung.AfaLaufend < 0)
                {
                    quellBuchung.AfaLaufend = 0;
                }
                quellBuchung.Buchungstext = fibuBuchung.ErfText;
                // The source is emptied by the transfer: no book value, no disposal residual and
                // no remaining months.
                quellBuchung.BuchwertAktuell = 0;
                quellBuchung.AbgangRestbuchwert = 0;
                quellBuchung.MonateRestnutzung = 0;

                // With special depreciation present, the booked amount and key date are kept,
                // while total and rest are cleared because nothing remains on the source.
                if (sonderafa != null)
                {
                    quellBuchung.SonderafaGebucht = letzeBuchung.SonderafaGebucht;
                    quellBuchung.SonderafaGesamt = 0;
                    quellBuchung.SonderafaRest = 0;
                    quellBuchung.SonderafaStichtag = letzeBuchung.SonderafaStichtag;
                }
                quellBuchung.Wirtschaftsgut = fibuBuchung.UmbuchungQuellWirtschaftsgut;
                quellBuchung.ZuschreibungenWj = 0;
                quellBuchung.AnzahlKorrektur = fibuBuchung.AnzahlKorrekturen;
                quellBuchung.Abschreibungsart = letzeBuchung.Abschreibungsart;
                quellBuchung.Buchungsherkunft = fibuBuchung.BuchungsArt;
                quellBuchung.Erfassungsnummer = (int)fibuBuchung.Erfassungsnummer;
                // Accumulated depreciation is moved out in full, e.g. base AfaKum 300 and
                // AfaLaufend 50 give AfaKum 350 and AfaKumUmbuchung -350.
                decimal afaKum = letzeBuchung.AfaKum + quellBuchung.AfaLaufend;
                quellBuchung.AfaKumUmbuchung = 0 - afaKum;
                quellBuchung.AfaKum = afaKum;
                quellBuchung.RestbuchwertEndeW = 0;
                quellBuchung.UmbuchungId = zielUmbuchung;
                quellBuchung.BilanzBuchung = fibuBuchung.BilanzBuchung;
                fibuBuchung.UmbuchungQuellWirtschaftsgut.AddAfaBuchungHb(quellBuchung);
            }
            else
            {
                // Net-amount path: the last booking from GetLastZugangHbMinderungAHK up to the
                // period end, and the last earlier transfer up to the transfer date, decide which
                // booking the AHK is derived from.
                AfaBuchung buchung = fibuBuchung.UmbuchungQuellWirtschaftsgut.GetLastZugangHbMinderungAHK(DateTime.MinValue, zr.Ende);
                AfaBuchung letzeZuschreibung = fibuBuchung.UmbuchungQuellWirtschaftsgut.GetLastUmbuchungHb(DateTime.MinValue, fibuBuchung.Datum);

                // Always non-positive, -|NettoBetrag|: both 500 and -500 give -500.
                quellBuchung.Umbuchung = fibuBuchung.NettoBetrag < decimal.Zero ? fibuBuchung.NettoBetrag : decimal.Zero - fibuBuchung.NettoBetrag;
                quellBuchung.ZeitraumNummer = (int)fibuBuchung.ZrNr;
                quellBuchung.Buchungsdatum = fibuBuchung.Datum;

                // Condensed values of the whole period (not monthly); its AHKAbzugsbetragZuschuss
                // reduces the residual in each case below.
                AfaBerichtsBuchung sumLetzeBuchung = fibuBuchung.UmbuchungQuellWirtschaftsgut.GetVerdichteteBuchung(zr.Beginn, zr.Ende, BetrachtungBilanz.Handelsbilanz, true, AuswertungMonatlichEnum.NichtMonatlich);

                // Neither booking exists, so AHK comes from the acquisition booking, e.g.
                // acquisition AHK 1000 and transfer -300 give 700.
                if (buchung == null)
                {
                    if (letzeZuschreibung == null)
                    {
                        quellBuchung.AHK = fibuBuchung.UmbuchungQuellWirtschaftsgut.AnschaffungsbuchungHb.AHK - Math.Abs(quellBuchung.Umbuchung);
                        quellBuchung.AHKUrspruenglich = fibuBuchung.UmbuchungQuellWirtschaftsgut.AnschaffungsbuchungHb.AHKUrspruenglich;
                        quellBuchung.RestbuchwertEndeW = quellBuchung.AHK - sumLetzeBuchung.AHKAbzugsbetragZuschuss;
                        quellBuchung.BuchwertAktuell = quellBuchung.RestbuchwertEndeW;

                        if (AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, quellBuchung.Buchungsdatum, fibuBuchung.UmbuchungQuellWirtschaftsgut.AnschaffungsbuchungHb.Buchungsdatum))
                        {
                            quellBuchung.RestbuchwertBeginnWj = fibuBuchung.UmbuchungQuellWirtschaftsgut.AnschaffungsbuchungHb.BuchwertAktuell;
                        }
                        else
                        {
                            // Transfer in a later period than acquisition: the residual is
                            // recomputed from the previous period's deduction, and the beginning
                            // value is that period's book value; both use 0 when the previous
                            // period has no condensed booking.
                            AfaZeitraum vorZeitraum = afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr);
                            AfaBerichtsBuchung vorSumLetzeBuchung = fibuBuchung.UmbuchungQuellWirtschaftsgut.GetVerdichteteBuchung(vorZeitraum.Beginn, vorZeitraum.Ende, BetrachtungBilanz.Handelsbilanz, true, AuswertungMonatlichEnum.NichtMonatlich);
                            quellBuchung.RestbuchwertEndeW = quellBuchung.AHK - (vorSumLetzeBuchung?.AHKAbzugsbetrag ?? 0);
                            quellBuchung.BuchwertAktuell = quellBuchung.RestbuchwertEndeW;
                            quellBuchung.RestbuchwertBeginnWj = vorSumLetzeBuchung == null ? 0 : vorSumLetzeBuchung.BuchwertAktuell;
                        }
                    }
                    else
                    {
                        // An earlier transfer is the base; the beginning value is 0 in the
                        // acquisition period, that transfer's beginning value in its own period,
                        // and its book value otherwise.
                        quellBuchung.AHK = letzeZuschreibung.AHK - Math.Abs(quellBuchung.Umbuchung);
                        quellBuchung.AHKUrspruenglich = letzeZuschreibung.AHKUrspruenglich;
                        quellBuchung.RestbuchwertEndeW = quellBuchung.AHK - sumLetzeBuchung.AHKAbzugsbetragZuschuss;
                        quellBuchung.BuchwertAktuell = quellBuchung.RestbuchwertEndeW;

                        if (AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, quellBuchung.Buchungsdatum, fibuBuchung.UmbuchungQuellWirtschaftsgut.AnschaffungsbuchungHb.Buchungsdatum))
                        {
                            quellBuchung.RestbuchwertBeginnWj = 0;
                        }
                        else if (AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, quellBuchung.Buchungsdatum, letzeZuschreibung.Buchungsdatum))
                        {
                            quellBuchung.RestbuchwertBeginnWj = letzeZuschreibung.RestbuchwertBeginnWj;
                        }
                        else
                        {
                            quellBuchung.RestbuchwertBeginnWj = letzeZuschreibung.BuchwertAktuell;
                        }
                    }
                }
                else
                {
                    // An earlier transfer on or before the date and in the same period as the
                    // found booking is the base.
                    if (letzeZuschreibung != null && letzeZuschreibung.Buchungsdatum <= fibuBuchung.Datum && AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, buchung.Buchungsdatum, letzeZuschreibung.Buchungsdatum))
                    {
                        quellBuchung.AHK = letzeZuschreibung.AHK - System.Math.Abs(quellBuchung.Umbuchung);
                        quellBuchung.AHKUrspruenglich = letzeZuschreibung.AHKUrspruenglich;
                        quellBuchung.RestbuchwertEndeW = quellBuchung.AHK - sumLetzeBuchung.AHKAbzugsbetragZuschuss;
                        quellBuchung.BuchwertAktuell = quellBuchung.RestbuchwertEndeW;

                        if (AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, quellBuchung.Buchungsdatum, fibuBuchung.UmbuchungQuellWirtschaftsgut.AnschaffungsbuchungHb.Buchungsdatum))
                        {
                            quellBuchung.RestbuchwertBeginnWj = fibuBuchung.UmbuchungQuellWirtschaftsgut.AnschaffungsbuchungHb.BuchwertAktuell;
                        }
                        else if (AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, quellBuchung.Buchungsdatum, letzeZuschreibung.Buchungsdatum))
                        {
                            quellBuchung.RestbuchwertBeginnWj = letzeZuschreibung.RestbuchwertBeginnWj;
                        }
                        else
                        {
                            quellBuchung.RestbuchwertBeginnWj = letzeZuschreibung.BuchwertAktuell;
                        }
                    }
                    else if (letzeZuschreibung != null && letzeZuschreibung.Buchungsdatum > buchung.Buchungsdatum && !AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, letzeZuschreibung.Buchungsdatum, buchung.Buchungsdatum))
                    {
                        // An earlier transfer that is later than the found booking and lies in
                        // another period is also the base.
                        quellBuchung.AHK = letzeZuschreibung.AHK - Math.Abs(quellBuchung.Umbuchung);
                        quellBuchung.AHKUrspruenglich = letzeZuschreibung.AHKUrspruenglich;
                        quellBuchung.RestbuchwertEndeW = quellBuchung.AHK - sumLetzeBuchung.AHKAbzugsbetragZuschuss;
                        quellBuchung.BuchwertAktuell = quellBuchung.RestbuchwertEndeW;

                        if (AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, quellBuchung.Buchungsdatum, fibuBuchung.UmbuchungQuellWirtschaftsgut.AnschaffungsbuchungHb.Buchungsdatum))
                        {
                            quellBuchung.RestbuchwertBeginnWj = fibuBuchung.UmbuchungQuellWirtschaftsgut.AnschaffungsbuchungHb.BuchwertAktuell;
                        }
                        else if (AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, quellBuchung.Buchungsdatum, letzeZuschreibung.Buchungsdatum))
                        {
                            quellBuchung.RestbuchwertBeginnWj = letzeZuschreibung.RestbuchwertBeginnWj;
                        }
                        else
                        {
                            quellBuchung.RestbuchwertBeginnWj = letzeZuschreibung.BuchwertAktuell;
                        }
                    }
                    else
                    {
                        // Otherwise the found booking is the base; if it predates the current
                        // period, its AHK becomes the original AHK, else its original AHK is
                        // carried on.
                        quellBuchung.AHK = buchung.AHK - System.Math.Abs(quellBuchung.Umbuchung);
                        if (buchung.Buchungsdatum < zr.Beginn)
                            quellBuchung.AHKUrspruenglich = buchung.AHK;
                        else
                            quellBuchung.AHKUrspruenglich = buchung.AHKUrspruenglich;
                        quellBuchung.RestbuchwertEndeW = quellBuchung.AHK - sumLetzeBuchung.AHKAbzugsbetragZuschuss;
                        quellBuchung.BuchwertAktuell = quellBuchung.RestbuchwertEndeW;

                        if (AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, quellBuchung.Buchungsdatum, fibuBuchung.UmbuchungQuellWirtschaftsgut.AnschaffungsbuchungHb.Buchungsdatum))
                        {
                            quellBuchung.RestbuchwertBeginnWj = fibuBuchung.UmbuchungQuellWirtschaftsgut.AnschaffungsbuchungHb.BuchwertAktuell;
                        }
                        else if (AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, quellBuchung.Buchungsdatum, buchung.Buchungsdatum))
                        {
                            quellBuchung.RestbuchwertBeginnWj = buchung.RestbuchwertBeginnWj;
                        }
                        else
                        {
                            quellBuchung.RestbuchwertBeginnWj = buchung.BuchwertAktuell;
                        }
                    }
                }


                // Remaining months are taken from the financial booking only while book value
                // remains; a source reduced to 0 or below gets 0.
                if (quellBuchung.BuchwertAktuell > 0)
                    quellBuchung.MonateRestnutzung = fibuBuchung.UmbuchungQuellWirtschaftsgutMonateRestnutzungHb;
                else
                    quellBuchung.MonateRestnutzung = 0;

                quellBuchung.Buchungsdatum = fibuBuchung.Datum;
                quellBuchung.Buchungstext = fibuBuchung.ErfText;
                // A non-depreciating transfer books no depreciation type and no running
                // depreciation.
                quellBuchung.Abschreibungsart = ArtenAfa.Keine;
                quellBuchung.AfaLaufend = 0;
                quellBuchung.Buchungsherkunft = fibuBuchung.BuchungsArt;
                quellBuchung.Erfassungsnummer = (int)fibuBuchung.Erfassungsnummer;
                quellBuchung.UmbuchungId = zielUmbuchung;
                quellBuchung.Wirtschaftsgut = fibuBuchung.UmbuchungQuellWirtschaftsgut;
                quellBuchung.AfaBuchungsart = AfaWgBuchungsart.Umbuchung;
                quellBuchung.AnzahlKorrektur = fibuBuchung.AnzahlKorrekturen;
                quellBuchung.BilanzBuchung = fibuBuchung.BilanzBuchung;
                // Added to the source asset before the target booking is added to `wg` by the
                // caller.
                fibuBuchung.UmbuchungQuellWirtschaftsgut.AddAfaBuchungHb(quellBuchung);
            }
            // Either the freshly built booking or, on the history path, the one passed in through
            // UmbuchungQuellbuchungHb with Id 0, now refilled.
            return quellBuchung;

        }
        #endregion
    }
}
