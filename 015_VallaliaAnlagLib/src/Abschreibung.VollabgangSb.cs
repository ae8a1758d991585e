/*
 * Builds the depreciation records (AfaBuchungEStG) for the single asset in field wg from an
 * incoming ledger posting: a full disposal, a manual adjustment, an AHK deduction (transfer), and
 * a change of acquisition values, plus recalculation of an existing appreciation record. Most
 * methods first check whether the previous period lacks a depreciation record; if so they call
 * CheckCreateAbschreibungVorjahr and continue from the record it returns, stopping where it
 * returns null. They then fill a new record from the prior record and the posting, let Degressiv,
 * Linear or DegressivLinear compute running depreciation according to estg.Folgejahre, and append
 * the record with wg.AddAfaBuchungSb. The calculators update the shared fields artAbschreibung and
 * abgeschriebeneMonate by ref, and the record's Abschreibungsart is read from artAbschreibung only
 * after that call, so this order must be kept.
 */
using Vallalia.Rechnungswesen;
using System;


namespace Vallalia.Anlag.Lib
{
    internal partial class Abschreibung
    {
        /// <summary>
        /// Appends one record that closes the asset: depreciation up to the disposal, the residual
        /// book value that leaves, and book value and remaining months set to zero. A null
        /// afaBuchung throws at the end of the method.
        /// </summary>
        private void CreateVollabgangSB(AfaBuchungEStG afaBuchung, AfaAccessFibuBuchung fibuBuchung,
                                AfaZeitraum zr, AfaZeitraum anschaffungZr, AfaBuchungEStG afaBuchungAnschaffung,
                                AfaErstesJahr erstesJahr, AfaErinnerungswert erinnerung)
        {

            if (afaBuchung != null)
            {
                // Assessment-year periods are compared by Veranlagungsjahr; other periods are
                // compared by dates, in the else branch.
                if (zr.IsVeranlagungsjahr)
                {

                    //hol quick und dirty den vorjahreswert der abschreibungsberechnung
                    if (estg.Folgejahre != ArtenAfa.tatsandschAbschreibung)
                    {

                        //Die vorher leer gebliebene Jahresabschreibung (7.9.01) wird nachgetragen
                        if (zr.Veranlagungsjahr != wg.AnschaffungsbuchungSb.ZeitraumEst) //nur vom Folgejahr ausgehen
                        {
                            // A missing record in the previous period is backfilled first, so the
                            // disposal starts from an up-to-date book value; a null result means
                            // nothing is posted.
                            if (wg.AbschreibungSb(afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr)) == null)
                            {
                                afaBuchung = CheckCreateAbschreibungVorjahr(afaBuchung, zr,
                                                                            anschaffungZr,
                                                                            afaBuchungAnschaffung, erstesJahr,
                                                                            erinnerung);
                                if (afaBuchung == null)
                                    return;
                            }
                        }
                    }
                }
                else
                {                        //geschätzten Jahresabschreibung (7.9.01) wird nachgetragen
                    // Backfill only outside the acquisition period; in the acquisition period
                    // there is no earlier year to fill in.
                    if (!AfaZeitraum.IsDatuminZeitraum(anschaffungZr, zr.Beginn))
                    {
                        // For the first period there is no previous period, prevZr is null and no
                        // backfill happens.
                        var prevZr = afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr);
                        if (prevZr != null)
                        {
                            if (estg.Folgejahre != ArtenAfa.tatsandschAbschreibung)
                            {
                                // Backfill is skipped when the asset already sits at its memo
                                // value, e.g. book value 1 with man1Eur, 0 with man0Eur, or the
                                // manual residual with Manuell, and also when no remaining months
                                // are left.
                                if (wg.AbschreibungSb(prevZr) == null
                                    && !(afaBuchung.BuchwertAktuell == 1 && erinnerung == AfaErinnerungswert.man1Eur)
                                    && !(afaBuchung.BuchwertAktuell == 0 && erinnerung == AfaErinnerungswert.man0Eur)
                                    && !(afaBuchung.BuchwertAktuell == wg.ManuellerRestbuchwertSB && erinnerung == AfaErinnerungswert.Manuell)
                                    && afaBuchung.MonateRestnutzung != 0
                                    //bei sofortabgaengen wird zuweilen quatsch erzeugt
                                     && !(afaBuchung.BuchwertAktuell == 0 && afaBuchung.MonateRestnutzung > 0)
                                    )
                                {

                                    afaBuchung = CheckCreateAbschreibungVorjahr(afaBuchung, zr,
                                                                                anschaffungZr,
                                                                                afaBuchungAnschaffung, erstesJahr,
                                                                                erinnerung);
                                    if (afaBuchung == null)
                                        return;
                                }
                            }
                        }
                    }
                }

                AfaBuchungEStG letzteBuchung = null;

                // If the base record lies outside this period, or is not itself a disposal kind,
                // the latest addition or AHK reduction inside the period becomes the base so that
                // its values are used.
                if (!AfaZeitraum.IsDatuminZeitraum(zr, afaBuchung.Buchungsdatum)
                    || (afaBuchung.AfaBuchungsart != AfaWgBuchungsart.klAbgangohneZugang
                    && afaBuchung.AfaBuchungsart != AfaWgBuchungsart.AbgangUmbuchung
                    && afaBuchung.AfaBuchungsart != AfaWgBuchungsart.AbgangGebucht
                    && afaBuchung.AfaBuchungsart != AfaWgBuchungsart.AbgangGegenKonto))
                    letzteBuchung = wg.BuchungSbCollection.FindLetztenZugangMinderungAHK(zr.Beginn, zr.Ende);

                if (letzteBuchung != null)
                    afaBuchung = letzteBuchung;


                // Holds the book value that leaves with the asset; it is set in both branches
                // further down.
                decimal pAbgangRestbuchwert = 0;

                var rec = new AfaBuchungEStG();
                // Abgang and AHK are both the full base AHK, because the whole asset leaves.
                rec.Abgang = afaBuchung.AHK;
                rec.AHK = afaBuchung.AHK;
                rec.ZeitraumNummer = (int)fibuBuchung.ZrNr;

                // Non-assessment periods store 0 as the assessment year.
                rec.ZeitraumEst = zr.IsVeranlagungsjahr ? zr.Veranlagungsjahr : 0;
                rec.Buchungsdatum = fibuBuchung.Datum;
                // If the posting and the base record fall in different periods, the base's current
                // AHK becomes the original AHK for the new period; inside one period the existing
                // original value is carried on.
                if (!AfaZeitraum.IsSameZeitraum(wg.StammMandant.ZeitraumCollection, rec.Buchungsdatum, afaBuchung.Buchungsdatum))
                    rec.AHKUrspruenglich = afaBuchung.AHK;
                else
                    rec.AHKUrspruenglich = afaBuchung.AHKUrspruenglich;

                rec.TeilwertAktMonat = fibuBuchung.InclusiveAbgangsMonat;
                rec.AfaBuchungsart = fibuBuchung.AfaWgBuchungsart;
                // For pool assets this moves the caller's posting date to period end;
                // rec.Buchungsdatum was already copied above and keeps the posting date.
                if (wg.AktuelleAfaArtSb.IsPoolGwg)
                    fibuBuchung.Datum = zr.Ende;

                // Remaining months and book value are set on rec before the calculators run,
                // because they read rec as well as afaBuchung.
                rec.MonateRestnutzung = afaBuchung.MonateRestnutzung;

                rec.BuchwertAktuell = afaBuchung.BuchwertAktuell;

                // In the base record's period (or its assessment year) the start-of-year value is
                // kept, taken from the acquisition record when the disposal falls in the
                // acquisition period; otherwise the base predates the period and its current book
                // value is the start value. The first else binds to the inner if and the second to
                // the outer one.
                if (AfaZeitraum.IsDatuminZeitraum(zr, afaBuchung.Buchungsdatum) ||
                    zr.IsVeranlagungsjahr && rec.ZeitraumEst == afaBuchung.ZeitraumEst)
                    if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, rec.Buchungsdatum))
                        rec.RestbuchwertBeginnWj = wg.AnschaffungsbuchungSb.RestbuchwertBeginnWj;
                    else
                        rec.RestbuchwertBeginnWj = afaBuchung.RestbuchwertBeginnWj;
                else
                    rec.RestbuchwertBeginnWj = afaBuchung.BuchwertAktuell;

                // Current depreciation is computed for a full disposal up to its date, by the chosen
                // method (Abgang is the full disposal's kind, as the switch hands it in). A
                // write-off in the acquisition year takes the posted amount. Any other disposal type
                // leaves AfaLaufend at 0.
                if (fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.Abgang)
                {
                    // Each calculator may also update artAbschreibung and abgeschriebeneMonate by
                    // ref; pool assets use their own linear method. Any Folgejahre value other
                    // than these three leaves AfaLaufend at 0.
                    if (estg.Folgejahre == ArtenAfa.Degressiv)
                        rec.AfaLaufend = Degressiv.GetAbschreibungSB(afaBuchung, rec, wg, estg, zr.Beginn,
                                                                     zr.Ende,
                                                                     anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                    else if (estg.Folgejahre == ArtenAfa.Linear)
                    {
                        if (!wg.AktuelleAfaArtSb.IsPoolGwg)
                            rec.AfaLaufend = Linear.GetAbschreibungSB(afaBuchung, rec, wg, estg, zr.Beginn,
                                                                      zr.Ende,
                                                                      anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                        else
                            rec.AfaLaufend = Linear.GetAbschreibungSbPoolGwg(afaBuchung, rec, wg, estg, zr.Beginn,
                                                                      zr.Ende,
                                                                      anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate, null);
                    }
                    else if (estg.Folgejahre == ArtenAfa.WechselDegLin)
                        rec.AfaLaufend = DegressivLinear.GetAbschreibungSB(afaBuchung, rec, wg, estg, zr.Beginn,
                                                                           zr.Ende,
                                                                           anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
                }
                else if (fibuBuchung.AfaWgBuchungsart == AfaWgBuchungsart.sofortabgaengeinJahrAnschaff)
                    rec.AfaLaufend = fibuBuchung.Betrag;


                // On or before the special-depreciation cutoff, depreciation that would take the
                // book value to 0 or below is capped to keep the memo value: book value 500 with
                // man1Eur gives AfaLaufend 499. Any other memo setting keeps the computed amount.
                if (rec.Buchungsdatum <= afaBuchung.SonderafaStichtag && rec.BuchwertAktuell - rec.AfaLaufend <= 0)
                {
                    if (erinnerung == AfaErinnerungswert.man1Eur)
                        rec.AfaLaufend = afaBuchung.BuchwertAktuell - 1;

                    if (erinnerung == AfaErinnerungswert.Manuell)
                        rec.AfaLaufend = afaBuchung.BuchwertAktuell - wg.ManuellerRestbuchwertSB;
                }


                // Negative depreciation is clipped to 0, so the whole book value leaves as
                // disposal residual.
                if (rec.AfaLaufend < 0)  //abgang
                {
                    pAbgangRestbuchwert = afaBuchung.BuchwertAktuell;
                    rec.AfaLaufend = 0;
                }
                else
                    pAbgangRestbuchwert = afaBuchung.BuchwertAktuell - rec.AfaLaufend;


                // The record closes the asset, so book value, remaining months and end-of-year
                // value are all zero.
                rec.BuchwertAktuell = 0;
                rec.Buchungstext = fibuBuchung.ErfText;

                rec.AbgangRestbuchwert = pAbgangRestbuchwert;
                rec.BuchwertAktuell = 0;
                rec.MonateRestnutzung = 0;
                // The posting's net amount is stored as the income or expense of the disposal.
                rec.AufwandErtrag = fibuBuchung.NettoBetrag;
                rec.SonderafaGebucht = afaBuchung.SonderafaGebucht;
                // Booked special depreciation is carried over while its total and rest are
                // cleared, since nothing remains to be taken.
                rec.SonderafaGesamt = 0;
                rec.SonderafaRest = 0;
                rec.SonderafaStichtag = afaBuchung.SonderafaStichtag;
                rec.Umbuchung = 0;
                rec.Wirtschaftsgut = wg;
                rec.ZuschreibungenWj = 0;
                rec.AnzahlKorrektur = fibuBuchung.AnzahlKorrekturen;
                rec.Abschreibungsart = artAbschreibung;
                rec.Buchungsherkunft = fibuBuchung.BuchungsArt;
                rec.Erfassungsnummer = (int)fibuBuchung.Erfassungsnummer;

                rec.IAB = 0;
                // Accumulated depreciation gains the current amount, e.g. 4,000 + 250 = 4,250, and
                // that total leaves with the asset as disposal depreciation of the year.
                rec.AfaKum = afaBuchung.AfaKum + rec.AfaLaufend;
                rec.AfaAbgaengeWj = rec.AfaKum;
                rec.RestbuchwertEndeW = 0;
                rec.BilanzBuchung = fibuBuchung.BilanzBuchung;

                // Only now is the record added to the asset; all fields above are set first.
                wg.AddAfaBuchungSb(rec);

            }
            else
                throw new Exception("Bisher keine Afa-Buchung vorhanden");
        }


        /// <summary>
        /// Appends a record whose values are taken directly from the posting (entered AHK,
        /// accumulated depreciation, residual book value, remaining life) instead of being
        /// computed. A null afaBuchung throws before any backfill.
        /// </summary>
        private void CreateManuelleAfaAnpassungSB(AfaBuchungEStG afaBuchung, AfaAccessFibuBuchung fibuBuchung,
                                             AfaZeitraum zr, AfaZeitraum anschaffungZr, AfaBuchungEStG afaBuchungAnschaffung,
                                             AfaErstesJahr erstesJahr, AfaErinnerungswert erinnerung)
        {

            if (afaBuchung == null)
                throw new Exception("Bisher keine Afa-Buchung vorhanden");


            // Same previous-period backfill as for disposals; in assessment years a null result
            // from it ends the method.
            if (zr.IsVeranlagungsjahr)
            {

                //hol quick und dirty den vorjahreswert der abschreibungsberechnung
                if (estg.Folgejahre != ArtenAfa.tatsandschAbschreibung)
                {

                    //Die vorher leer gebliebene Jahresabschreibung (7.9.01) wird nachgetragen
                    if (zr.Veranlagungsjahr != wg.AnschaffungsbuchungSb.ZeitraumEst) //nur vom Folgejahr ausgehen
                    {
                        if (wg.AbschreibungSb(afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr)) == null)
                        {
                            afaBuchung = CheckCreateAbschreibungVorjahr(afaBuchung, zr,
                                                                        anschaffungZr,
                                                                        afaBuchungAnschaffung, erstesJahr,
                                                                        erinnerung);
                            if (afaBuchung == null)
                                return;
                        }
                    }
                }
            }
            else                        //geschätzten Jahresabschreibung (7.9.01) wird nachgetragen
            {
                var prevZr = afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr);
                if (prevZr != null)
                {
                    if (estg.Folgejahre != ArtenAfa.tatsandschAbschreibung)
                    {
                        // Outside assessment years the backfill runs only when the acquisition
                        // lies outside this period and the previous period has no record.
                        if (!AfaZeitraum.IsDatuminZeitraum(zr, wg.AnschaffungsbuchungSb.Buchungsdatum)
                            && wg.AbschreibungSb(prevZr) == null)
                        {
                            afaBuchung = CheckCreateAbschreibungVorjahr(afaBuchung, zr,
                                                                        anschaffungZr,
                                                                        afaBuchungAnschaffung, erstesJahr,
                                                                        erinnerung);
                        }
                    }
                }
            }

            var rec = new AfaBuchungEStG();
            // AHK, deductions, accumulated values, residual and remaining life all come from the
            // posting; AfaLaufend takes the entered correction amount.
            rec.AHK = fibuBuchung.Betrag;
            rec.AHKAbzugsbetrag = fibuBuchung.AhkAbzugsbetrag;
            rec.AHKUrspruenglich = afaBuchung.AHKUrspruenglich;
            rec.AfaKum = fibuBuchung.AfaKumuliert;
            rec.SonderafaGebucht = fibuBuchung.SonderAfaKumuliert;
            rec.BuchwertAktuell = fibuBuchung.Restbuchwert;
            rec.RestbuchwertBeginnWj = fibuBuchung.BuchwertBeginn;
            rec.MonateRestnutzung = fibuBuchung.Restnutzungsdauer;
            rec.Buchungsdatum = fibuBuchung.Datum;
            rec.Abschreibungsart = afaBuchung.Abschreibungsart;
            rec.AfaLaufend = fibuBuchung.LfdAfaKorrektur;
            // The origin is fixed to buGabe rather than taken from the posting's BuchungsArt.
            rec.Buchungsherkunft = Buchungsarten.buGabe;

            // The end-of-year value equals the entered residual, since no further depreciation is
            // computed here.
            rec.RestbuchwertEndeW = rec.BuchwertAktuell;

            rec.MonateRestnutzung = fibuBuchung.Restnutzungsdauer;
            rec.Buchungstext = fibuBuchung.ErfText;

            // Special depreciation total = (AHK − deduction valid at period start) ×
            // DegAfaMaxProzent / 100, truncated by the int cast: (10,000 − 0) × 20 / 100 = 2,000,
            // and with 500 booked the rest is 1,500.
            if (sonderafa != null)
            {
                rec.SonderafaGebucht = fibuBuchung.SonderAfaKumuliert;
                rec.SonderafaGesamt = (int)((rec.AHK - wg.GetAbzugsbetrag(zr.Beginn)) * sonderafa.DegAfaMaxProzent / 100);
                rec.SonderafaRest = rec.SonderafaGesamt - rec.SonderafaGebucht;
                rec.SonderafaStichtag = afaBuchung.SonderafaStichtag;
            }

            rec.Wirtschaftsgut = wg;
            // The period number is derived from the record's date, not taken from the posting's
            // ZrNr.
            rec.ZeitraumNummer = (int)wg.StammMandant.ZeitraumCollection.GetZrNrByDate(rec.Buchungsdatum);
            rec.AfaBuchungsart = fibuBuchung.AfaWgBuchungsart;
            rec.AnzahlKorrektur = fibuBuchung.AnzahlKorrekturen;
            rec.BilanzBuchung = fibuBuchung.BilanzBuchung;

            rec.GrundAhkAbzug = fibuBuchung.GrundAhkAbzug;

            // A change of the asset in this period is linked only if it includes the AHK flag and
            // the record's date is on or after its GeaendertAb.
            var changesNeu = wg.GetChangeAtZeitpunkt(zr.Beginn, zr.Ende);

            if ((changesNeu != null) && ((changesNeu.ChangedTyp & AfaWgChangedTyp.AHK) == AfaWgChangedTyp.AHK)
                && rec.Buchungsdatum >= changesNeu.GeaendertAb)
                rec.WirtschaftsgutChange = changesNeu;

            wg.AddAfaBuchungSb(rec);
        }


        /// <summary>
        /// Appends a record for an AHK deduction: it lowers the book value by the posting's net
        /// amount, recalculates the special depreciation total, and folds running depreciation into
        /// the end-of-year value. A null afaBuchung or a missing deduction reason throws.
        /// </summary>
        private void CreateUebertragAufWgSB(AfaBuchungEStG afaBuchung, AfaAccessFibuBuchung fibuBuchung,
                                 AfaZeitraum zr, AfaZeitraum anschaffungZr, AfaBuchungEStG afaBuchungAnschaffung,
                                 AfaErstesJahr erstesJahr, AfaErinnerungswert erinnerung)
        {

            if (afaBuchung == null)
                throw new Exception("Bisher keine Afa-Buchung vorhanden");

            // A record in this period with unchanged AHK is used further down, both in the special
            // depreciation base and in the update after posting.
            var sonderabsetzung = wg.FindBuchungSb(zr.Beginn, zr.Ende, AfaWgBuchungsart.keineaenderunganhk);

            // The latest earlier transfer in this period up to the posting date becomes the base
            // book value, so several deductions in one period build on each other.
            AfaBuchungEStG pAhkAbzug = wg.BuchungSbCollection.FindLetztenUebertragWg(zr.Beginn, fibuBuchung.Datum);

            // A deduction reason is required; this throws before any record is added.
            if (fibuBuchung.GrundAhkAbzug == AfaGrundAhkAbzug.Kein)
                throw new Exception("Der Grund des AHK-Abzugs muss angegeben werden");


            if (zr.IsVeranlagungsjahr)
            {
                //hol quick und dirty den vorjahreswert der abschreibungsberechnung
                if (estg.Folgejahre != ArtenAfa.tatsandschAbschreibung)
                {

                    //Die vorher leer gebliebene Jahresabschreibung (7.9.01) wird nachgetragen
                    if (zr.Veranlagungsjahr != wg.AnschaffungsbuchungSb.ZeitraumEst) //nur vom Folgejahr ausgehen
                    {
                        if (wg.AbschreibungSb(afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr)) == null)
                        {
                            afaBuchung = CheckCreateAbschreibungVorjahr(afaBuchung, zr,
                                                                        anschaffungZr,
                                                                        afaBuchungAnschaffung, erstesJahr,
                                                                        erinnerung);
                            if (afaBuchung == null)
                                return;
                        }
                    }
                }
            }
            else if (!AfaZeitraum.IsDatuminZeitraum(anschaffungZr, zr.Beginn))   //geschätzten Jahresabschreibung (7.9.01) wird nachgetragen
            {
                var prevZr = afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr);
                if (prevZr != null)
                {
                    Vallalia.Rechnungswesen.AfaBuchungEStG pAbs = wg.AbschreibungSb(prevZr);

                    if (estg.Folgejahre != ArtenAfa.tatsandschAbschreibung)
                        if (pAbs == null)
                            afaBuchung = CheckCreateAbschreibungVorjahr(afaBuchung, zr,
                                                                        anschaffungZr,
                                                                        afaBuchungAnschaffung, erstesJahr,
                                                                        erinnerung);
                }
            }

            var rec = new AfaBuchungEStG();
            // The absolute net amount is used, so the sign of the posting does not matter: 8,000 −
            // |−1,500| = 6,500.
            if (pAhkAbzug == null)
                rec.BuchwertAktuell = afaBuchung.BuchwertAktuell - Math.Abs(fibuBuchung.NettoBetrag);
            else
                rec.BuchwertAktuell = pAhkAbzug.BuchwertAktuell - Math.Abs(fibuBuchung.NettoBetrag);

            rec.AHKAbzugsbetrag = Math.Abs(fibuBuchung.NettoBetrag);
            rec.AHK = afaBuchung.AHK;
            rec.AHKAlternativ = afaBuchung.AHKAlternativ;
            rec.ZeitraumNummer = (int)fibuBuchung.ZrNr;
            rec.Buchungsdatum = fibuBuchung.Datum;
            // Same rule for the original AHK as in disposals: a new period starts from the base's
            // current AHK.
            if (!AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, rec.Buchungsdatum, afaBuchung.Buchungsdatum))
                rec.AHKUrspruenglich = afaBuchung.AHK;
            else
                rec.AHKUrspruenglich = afaBuchung.AHKUrspruenglich;

            // Starts at the new book value and is reduced by the computed depreciation further
            // down.
            rec.RestbuchwertEndeW = rec.BuchwertAktuell;
            rec.MonateRestnutzung = afaBuchung.MonateRestnutzung;
            rec.Wirtschaftsgut = wg;
            rec.AfaBuchungsart = fibuBuchung.AfaWgBuchungsart;
            rec.AnzahlKorrektur = fibuBuchung.AnzahlKorrekturen;

            // Start-of-year value: in the base record's period it is carried on, or taken from the
            // acquisition record in the acquisition period; otherwise it is the base's current
            // book value.
            if (AfaZeitraum.IsSameZeitraum(afaMandant.ZeitraumCollection, rec.Buchungsdatum, afaBuchung.Buchungsdatum))
                if (AfaZeitraum.IsDatuminZeitraum(anschaffungZr, rec.Buchungsdatum))
                    rec.RestbuchwertBeginnWj = wg.AnschaffungsbuchungSb.RestbuchwertBeginnWj;
                else
                    rec.RestbuchwertBeginnWj = afaBuchung.RestbuchwertBeginnWj;
            else
                rec.RestbuchwertBeginnWj = afaBuchung.BuchwertAktuell;


            rec.GrundAhkAbzug = fibuBuchung.GrundAhkAbzug;

            // The special depreciation base subtracts every deduction of the period, e.g. AHK
            // 10,000 with earlier 0, this 1,500 and the other record's 500 gives (10,000 − 2,000)
            // × 20 / 100 = 1,600.
            if (sonderafa != null)
            {
                decimal ahkAbzBetrag = wg.GetAbzugsbetrag(zr.Beginn) + rec.AHKAbzugsbetrag;
                if (sonderabsetzung != null)
                    ahkAbzBetrag = ahkAbzBetrag + sonderabsetzung.AHKAbzugsbetrag;

                rec.SonderafaGebucht = afaBuchung.SonderafaGebucht;
                rec.SonderafaGesamt = (int)((rec.AHK - ahkAbzBetrag) * sonderafa.DegAfaMaxProzent / 100);
                rec.SonderafaRest = rec.SonderafaGesamt - rec.SonderafaGebucht;
                rec.SonderafaStichtag = afaBuchung.SonderafaStichtag;
            }

            // Depreciation is computed against rec only to update the end-of-year value and
            // artAbschreibung; other Folgejahre values leave AfaLaufend at 0.
            if (estg.Folgejahre == ArtenAfa.Degressiv)
                rec.AfaLaufend = Degressiv.GetAbschreibungSB(afaBuchung, rec, wg, estg, zr.Beginn, zr.Ende,
                                                         anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
            else if (estg.Folgejahre == ArtenAfa.Linear)
                rec.AfaLaufend = Linear.GetAbschreibungSB(afaBuchung, rec, wg, estg, zr.Beginn, zr.Ende,
                                                         anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);
            else if (estg.Folgejahre == ArtenAfa.WechselDegLin)
                rec.AfaLaufend = DegressivLinear.GetAbschreibungSB(afaBuchung, rec, wg, estg, zr.Beginn, zr.Ende,
                                                         anschaffungZr, ref artAbschreibung, ref abgeschriebeneMonate);


            // The computed amount goes into the end value, e.g. 6,500 − 300 = 6,200, and
            // AfaLaufend is then cleared, so the record itself carries no running depreciation.
            rec.RestbuchwertEndeW = rec.RestbuchwertEndeW - rec.AfaLaufend;
            rec.AfaLaufend = 0;
            rec.Abschreibungsart = artAbschreibung;
            rec.Buchungsherkunft = fibuBuchung.BuchungsArt;
            rec.Erfassungsnummer = (int)fibuBuchung.Erfassungsnummer;
            // Accumulated depreciation is unchanged, because the deduction lowers AHK and does not
            // depreciate.
            rec.AfaKum = afaBuchung.AfaKum;
            rec.BilanzBuchung = fibuBuchung.BilanzBuchung;
            wg.AddAfaBuchungSb(rec);

            // The special-depreciation record is updated only after the new record has been added,
            // so the update can rely on it.
            if (sonderabsetzung != null)
                //jetzt noch die Sonderafa mit berücksichtigen
                UpdateAHKMinderungIAB(sonderabsetzung, rec, zr, anschaffungZr, afaBuchungAnschaffung, erstesJahr,
                                      erinnerung, true);
        }

        /// <summary>
        /// Appends a record that takes over changed acquisition values from the posting, dated at
        /// period start. With no estg, or for non-actual methods when the previous period has no
        /// depreciation record, it returns without posting anything.
        /// </summary>
        private void CreateAenderungBpSB(AfaBuchungEStG afaBuchung, AfaAccessFibuBuchung fibuBuchung, AfaZeitraum zr)
        {
            if (estg == null)
                return;

            if (estg.Folgejahre == ArtenAfa.tatsandschAbschreibung)
            {

                // For actual depreciation a missing base is taken from the last record up to the
                // posting date; null still throws below.
                if (afaBuchung == null)
                    afaBuchung = wg.LetzteBuchungSb(fibuBuchung.Datum);
            }
            else
            {
                // Unlike the other methods, this one does not backfill; a missing previous-period
                // record simply ends it.
                if (wg.AbschreibungSb(afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr)) == null)
                {
                    return;
                }
            }

            if (afaBuchung == null)
                throw new Exception("Bisher keine Afa-Buchung vorhanden");


            var rec = new AfaBuchungEStG();
            // The posted amount becomes both current and original AHK, and the entered residual is
            // book value, start value and end value alike.
            rec.AHK = fibuBuchung.Betrag;
            rec.AHKAbzugsbetrag = fibuBuchung.AhkAbzugsbetrag;
            rec.AHKUrspruenglich = rec.AHK;
            rec.AfaKum = fibuBuchung.AfaKumuliert;
            rec.AHKAlternativ = afaBuchung.AHKAlternativ;
            rec.BuchwertAktuell = fibuBuchung.Restbuchwert;
            rec.RestbuchwertBeginnWj = fibuBuchung.Restbuchwert;
            rec.MonateRestnutzung = fibuBuchung.Restnutzungsdauer;
            // Dated at period start, not at the posting date.
            rec.Buchungsdatum = zr.Beginn;
            rec.Abschreibungsart = afaBuchung.Abschreibungsart;
            rec.AfaLaufend = 0;
            rec.Buchungsherkunft = fibuBuchung.BuchungsArt;
            rec.RestbuchwertEndeW = rec.BuchwertAktuell;
            rec.MonateRestnutzung = fibuBuchung.Restnutzungsdauer;

            if (sonderafa != null)
            {
                rec.SonderafaGebucht = fibuBuchung.SonderAfaKumuliert;
                // Here the special depreciation base uses the record's own deduction, e.g. (10,000
                // − 1,000) × 20 / 100 = 1,800.
                rec.SonderafaGesamt = (int)((rec.AHK - rec.AHKAbzugsbetrag) * sonderafa.DegAfaMaxProzent / 100);
                rec.SonderafaRest = rec.SonderafaGesamt - rec.SonderafaGebucht;
                rec.SonderafaStichtag = afaBuchung.SonderafaStichtag;
            }

            rec.Wirtschaftsgut = wg;
            rec.ZeitraumNummer = (int)fibuBuchung.ZrNr;
            rec.AfaBuchungsart = fibuBuchung.AfaWgBuchungsart;
            rec.AnzahlKorrektur = fibuBuchung.AnzahlKorrekturen;
            rec.BilanzBuchung = fibuBuchung.BilanzBuchung;

            rec.GrundAhkAbzug = fibuBuchung.GrundAhkAbzug;

            // Since the date is the period start, a change is linked only if its GeaendertAb is on
            // or before that start.
            var changesNeu = wg.GetChangeAtZeitpunkt(zr.Beginn, zr.Ende);

            if ((changesNeu != null) && ((changesNeu.ChangedTyp & AfaWgChangedTyp.AHK) == AfaWgChangedTyp.AHK)
                && rec.Buchungsdatum >= changesNeu.GeaendertAb)
                rec.WirtschaftsgutChange = changesNeu;


            wg.AddAfaBuchungSb(rec);
        }

        /// <summary>
        /// Recalculates an existing appreciation record in place from the base record; nothing new
        /// is added. A null afaBuchung throws.
        /// </summary>
        private void UpdateZuschreibungSB(AfaBuchungEStG buchungToChange, AfaBuchungEStG afaBuchung,
                                       AfaZeitraum zr, AfaZeitraum anschaffungZr, AfaBuchungEStG afaBuchungAnschaffung,
                                       AfaErstesJahr erstesJahr, AfaErinnerungswert erinnerung)
        {

            if (afaBuchung != null)
            {
                // Backfill is considered only when the current period has no depreciation record
                // yet.
                if (wg.AbschreibungSb(zr) == null)
                {
                    var prevZr = afaMandant.ZeitraumCollection.GetPreviousZeitraum(zr);

                    if (prevZr != null)
                    {
                        if (estg.Folgejahre != ArtenAfa.tatsandschAbschreibung)
                        {

                            // No backfill when the acquisition falls in this period or the
                            // previous period already has a record; a null result ends the method.
                            if (!AfaZeitraum.IsDatuminZeitraum(zr, wg.AnschaffungsbuchungSb.Buchungsdatum)
                                && wg.AbschreibungSb(prevZr) == null)
                            {
                                afaBuchung = CheckCreateAbschreibungVorjahr(afaBuchung, zr,
                                                                            anschaffungZr,
                                                                            afaBuchungAnschaffung, erstesJahr,
                                                                            erinnerung);

                                if (afaBuchung == null)
                                    return;
                            }
                        }
                    }
                }

                buchungToChange.AHK = afaBuchung.AHK;
                buchungToChange.AHKAlternativ = afaBuchung.AHKAlternativ;
                buchungToChange.AHKUrspruenglich = afaBuchung.AHKUrspruenglich;
                buchungToChange.RestbuchwertBeginnWj = afaBuchung.RestbuchwertBeginnWj;
                // End-of-year value = start value + appreciation of the year, e.g. 3,000 + 400 =
                // 3,400.
                buchungToChange.RestbuchwertEndeW = buchungToChange.RestbuchwertBeginnWj +
                                                    buchungToChange.ZuschreibungenWj;
                // The base book value is set before the calculation, because the calculators read
                // buchungToChange.
                buchungToChange.BuchwertAktuell = afaBuchung.BuchwertAktuell;

                buchungToChange.MonateRestnutzung = afaBuchung.MonateRestnutzung;

                // Unlike the other methods, this one also handles Leistung; any other method keeps
                // the existing AfaLaufend.
                if (estg.Folgejahre == ArtenAfa.Degressiv)
                    buchungToChange.AfaLaufend = Degressiv.GetAbschreibungSB(afaBuchung, buchungToChange, wg, estg,
                                                                             zr.Beginn, zr.Ende,
                                                                             anschaffungZr, ref artAbschreibung,
                                                                             ref abgeschriebeneMonate);
                else if (estg.Folgejahre == ArtenAfa.Linear)
                    buchungToChange.AfaLaufend = Linear.GetAbschreibungSB(afaBuchung, buchungToChange, wg, estg,
                                                                          zr.Beginn, zr.Ende,
                                                                          anschaffungZr, ref artAbschreibung,
                                                                          ref abgeschriebeneMonate);
                else if (estg.Folgejahre == ArtenAfa.WechselDegLin)
                    buchungToChange.AfaLaufend = DegressivLinear.GetAbschreibungSB(afaBuchung, buchungToChange, wg, estg,
                                                                                    zr.Beginn, zr.Ende,
                                                                                   anschaffungZr, ref artAbschreibung,
                                                                                   ref abgeschriebeneMonate);
                else if (estg.Folgejahre == ArtenAfa.Leistung)
                    buchungToChange.AfaLaufend = Leistung.GetAbschreibungSB(afaBuchung, buchungToChange, wg, estg,
                                                                            zr.Beginn, zr.Ende,
                                                                            anschaffungZr, ref artAbschreibung,
                                                                            ref abgeschriebeneMonate);


                // After the calculation the book value becomes base plus appreciation, e.g. 2,600
                // + 400 = 3,000.
                buchungToChange.BuchwertAktuell = afaBuchung.BuchwertAktuell + buchungToChange.ZuschreibungenWj;
                buchungToChange.Abschreibungsart = artAbschreibung;
                buchungToChange.Wirtschaftsgut = wg;
            }
            else
                throw new Exception("Bisher keine Afa-Buchung vorhanden");

            return;
        }
    }
}
