/*
 * Posts corrections to the external financial accounting (Fibu) when a fixed asset's remembrance
 * value or its depreciation start changes. It covers the commercial (Handelsbilanz) and tax
 * (Steuerbilanz) views. For each view the code asks AfaCalculator.BuchenAbschreibung to
 * recalculate, looks up the resulting booking, builds a key=value parameter string and hands it to
 * a BuchenExtern instance from BuchenInstanzCreator; error texts from Buchen become exceptions.
 * GetKorrekturBetrag supplies the amount for remembrance-value corrections. HandleBeginnAfaChanged
 * picks the counter account, dispatches to a per-view method and refreshes a running Fibu
 * afterwards, while HandleErinnerungwertChanged and HandleBeginnAfaChangedSb dispose their
 * BuchenExtern in a finally block.
 */
using System;
using System.Collections.Generic;
using Vallalia.AccessDataManagerLib;
using Vallalia.COM.ReflectionObjects;
using Vallalia.COM.ReflectionObjects.Access;
using Vallalia.Data;
using Vallalia.DataAccess;
using Vallalia.DataAccess.Global.Interfaces;
using Vallalia.Framework.BusinessObjects;
using Vallalia.Framework.Common.Interfaces;
using Vallalia.Interop.Fibu;
using Vallalia.Labo.Lib.Manager;
using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Dies ist die Klasse die alle Positionen, wie Afa, Vollabgang und Sonderabschreibungen handelt
    /// </summary>
    public partial class AfaPositionenManager : WgPositionManager
    {
        /// <summary>
        /// Behandelt eine Erinnerungswertänderung innerhalb des Dialoges 'bearbeiten'
        /// </summary>
        /// <param name="positionen">Die Positionen des WGs</param>
        /// <param name="wg">Das WG</param>
        /// <param name="k">Das WG-Konto</param>
        [ReadWriteDbAccess]
        void HandleErinnerungwertChanged(AfaWgPositionCollection positionen, AfaWirtschaftsgut wg, AfaWgKonto k)
        {
            // Working state shared by the HB and SB sections below. fehler starts as an empty
            // array, so its Length check is valid before any posting has filled it.
            string param = string.Empty;
            UInt64 gkNr = 0;
            string[] fehler = new string[0];
            int zrNr = 0;
            double betrag = 0;
            bool gebucht = false;
            // zIdx is passed by ref to CreateBuchenInstanz in both sections, so whatever value the
            // HB section leaves behind is what the SB section passes in.
            Int16 zIdx = 0;
            // Starts null and is filled through the ref argument of CreateBuchenInstanz; one
            // variable serves both sections.
            BuchenExtern buchenExtern = null;
            try
            {
#region Handelsbilanzbuchung
            // Declared once and reused by both sections; it is only read after the Access lookup
            // has assigned it.
            UInt64 kontoNr;
            // Only an asset whose HB remembrance value is flagged as changed, and that has no HB
            // disposal from its acquisition date onward, gets a correction. The open end
            // DateTime.MaxValue covers every later disposal.
            if (wg.ErinnerungsWertHbChanged && !wg.IsAbgang(wg.Anschaffungsdatum, DateTime.MaxValue, BetrachtungBilanz.Handelsbilanz))
            {
                // Access database of the asset's master client, opened only to read the Fibu
                // booking that carries the accounts. It is closed when the using block ends,
                // before the SB section opens its own.
                using (VallaliaDbConnection am = new VallaliaDbConnection(this.Pool.Laufwerk, VallaliaDbTypEnum.Access, (uint)wg.StammMandant.Nummer, false))
                {
                    //Erstmal die Buchung ermitteln, die zurückgenommen bzw. erneut gebucht werden soll
                    AfaBuchung abm = wg.LetzteBuchungHb(DateTime.MaxValue);
                    // Without any HB booking there is nothing to correct. The return leaves the
                    // whole method, so the Steuerbilanz section is not reached either; the finally
                    // block still runs.
                    if (abm == null)
                    {
                        return;
                    }

                    // The correction request copies date, period, booking type, origin and entry
                    // number of the last booking and sets IsKorrektur, so BuchenAbschreibung
                    // receives it as a correction of that booking.
                    AfaAccessFibuBuchung accessBuchung = new AfaAccessFibuBuchung();
                    accessBuchung.AfaWgBuchungsart = abm.AfaBuchungsart;
                    accessBuchung.Datum = abm.Buchungsdatum;
                    accessBuchung.ZrNr = (uint)abm.ZeitraumNummer;
                    accessBuchung.BuchungHbSb = BetrachtungBilanz.Handelsbilanz;
                    accessBuchung.BuchungsArt = abm.Buchungsherkunft;
                    accessBuchung.IsKorrektur = true;
                    accessBuchung.Erfassungsnummer = abm.Erfassungsnummer;

                    AfaCalculator.BuchenAbschreibung(this.Pool, wg.StammMandant, positionen, wg, accessBuchung);

                    // The recalculated booking is searched with its date as both start and end of
                    // the range and with the same booking type.
                    AfaBuchung newAbm = wg.FindBuchungHb(accessBuchung.Datum, accessBuchung.Datum, abm.AfaBuchungsart);
                    // The origin selects the index passed to the Access lookup and to
                    // CreateBuchenInstanz: AuthAP gives 1, AuthCP1 gives 3, GasCP2 gives 5, and
                    // any other origin keeps 0.
                    if (abm.Buchungsherkunft == Buchungsarten.AuthAP)
                    {
                        zIdx = 1;
                    }
                    else if (abm.Buchungsherkunft == Buchungsarten.AuthCP1)
                    {
                        zIdx = 3;
                    }
                    else if (abm.Buchungsherkunft == Buchungsarten.GasCP2)
                    {
                        zIdx = 5;
                    }

                    if (newAbm == null)
                    {
                        return;
                    }


                    // Reads the Fibu side of the recalculated booking by entry number, period
                    // number and index. Only its account and counter account are used below.
                    accessBuchung = AccessDataManager.GetAfaFibuBuchung(am, wg.StammMandant.AfaAccessMandant, (UInt64) newAbm.Erfassungsnummer, (uint) newAbm.ZeitraumNummer, zIdx);

                    if (newAbm != null && accessBuchung != null)
                    {
                        // The amount posted is not the recalculated booking's value but the
                        // difference between the old and new remembrance settings; for example a
                        // change from 1 EUR to 0 EUR gives 1.
                        betrag = GetKorrekturBetrag(wg, BetrachtungBilanz.Handelsbilanz);

                        kontoNr = (UInt64)accessBuchung.KontoNummer;
                        gkNr = (UInt64)accessBuchung.GegenKontoNummer;
                        if (wg.StammMandant.AfaAccessMandant.HasKostenstellen)
                        {
                            // Parameter string for Buchen as space-separated key=value pairs, with
                            // the text in single quotes and the amount formatted with two decimals
                            // in the current culture. sh is always H. The solmerex and ktr pairs
                            // appear only when the client uses cost centres. KeinSteuerbilanzWert
                            // is 1 when the current depreciation period is flagged IsBilmog,
                            // otherwise 0.
                            param = "betrag=" + betrag.ToString("0.00") + " sh=H" +
                            " sts=99" +
                            " konto=" + kontoNr+
                            " gegenkonto=" + gkNr +
                            " solmerex=" + wg.VbKostenstellenNr +
                            " ktr=" + wg.VbKostentraegerNr +
                            " datum=" + newAbm.Buchungsdatum.ToShortDateString() +
                            " text='" + ("AfA " + newAbm.Buchungsdatum.ToString("dd.MM.yyyy")) + "'" +
                            " KeinSteuerbilanzWert=" + (wg.StammMandant.AktuellerAfaZeitraum.IsBilmog ? 1 : 0) +
                            " ";
                        }
                        else
                        {
                            // Same string without the solmerex and ktr pairs.
                            param = "betrag=" + betrag.ToString("0.00") + " sh=H" +
                            " sts=99" +
                            " konto=" + kontoNr +
                            " gegenkonto=" + gkNr +
                            " datum=" + newAbm.Buchungsdatum.ToShortDateString() +
                            " text='" + ("AfA " + newAbm.Buchungsdatum.ToString("dd.MM.yyyy")) + "'" +
                            " KeinSteuerbilanzWert=" + (wg.StammMandant.AktuellerAfaZeitraum.IsBilmog ? 1 : 0) +
                            " ";
                        }

                        // zIdx, buchenExtern and zrNr go in by reference together with the origin,
                        // the period number and the client. The null check right after it is the
                        // only failure signal the code uses.
                        BuchenInstanzCreator.CreateBuchenInstanz(this.Pool, ref zIdx, ref buchenExtern, abm.Buchungsherkunft, newAbm.ZeitraumNummer, ref zrNr, wg.StammMandant);
                        if (buchenExtern == null)
                        {
                            throw new Exception("Es konnte keine Instanz von BuchenExtern erstellt werden");
                        }

                        // The return value of Buchen is not used here; the postings in
                        // HandleBeginnAfaChangedSb store it as the booking's entry number.
                        buchenExtern.Buchen(param, 90, ref fehler);

                        // Buchen can return an array of error texts that contains null entries.
                        // Only the non-null entries are joined, one per line, into the exception
                        // message. An empty array, or one whose entries are all null, counts as a
                        // successful posting.
                        if (fehler.Length > 0)
                        {
                            string strFehler = string.Empty;
                            for (int i = 0; i < fehler.Length; i++)
                            {
                                if (fehler[i] != null)
                                {
                                    strFehler += fehler[i].ToString() + Environment.NewLine;
                                }
                            }

                            if (!string.IsNullOrEmpty(strFehler))
                            {
                                throw new Exception(strFehler);
                            }
                        }

                        // Reached only when no error text was found. The flag is set just before
                        // it is checked, so the block always runs at this point.
                        gebucht = true;
                        if (gebucht)
                        {
                            // If a Fibu for this client and origin is running, its entry list is
                            // refreshed. IntPtr.Zero means no such handle was found.
                            var handle = AccessFibuKommuniktor.GetRunningFibuHandle((uint) wg.StammMandant.Nummer, abm.Buchungsherkunft);
                            if (handle != IntPtr.Zero)
                            {
                                AccessFibuKommuniktor.RefreshErfassungen(handle, wg.StammMandant.Nummer);
                            }
                           
                            // Clearing the flag after a posting without errors keeps the same
                            // change from being posted again. On any exception above it stays set.
                            wg.ErinnerungsWertHbChanged = false;
                        }
                    }
                }
            }
#endregion Handelsbilanzbuchung

#region Steuerbilanzbuchung
            // Same procedure for the tax view, with EStG bookings, the SB remembrance flag and a
            // disposal check in the Steuerbilanz view.
            if (wg.ErinnerungsWertSbChanged && !wg.IsAbgang(wg.Anschaffungsdatum, DateTime.MaxValue, BetrachtungBilanz.Steuerbilanz))
            {
                using (VallaliaDbConnection am = new VallaliaDbConnection(this.Pool.Laufwerk, VallaliaDbTypEnum.Access, (uint)wg.StammMandant.Nummer, false))
                {
                    //Erstmal die Buchung ermitteln, die zuruckgenommen bzw. erneut gebucht werden soll
                    AfaBuchungEStG abm = wg.LetzteBuchungSb(DateTime.MaxValue);
                    // Returning here skips the tax correction. The finally block still disposes a
                    // posting instance the HB section may have created.
                    if (abm == null)
                    {
                        return;
                    }

                    // Correction request built from the last SB booking exactly as in the HB
                    // section, with BuchungHbSb set to Steuerbilanz.
                    AfaAccessFibuBuchung accessBuchung = new AfaAccessFibuBuchung();
                    accessBuchung.AfaWgBuchungsart = abm.AfaBuchungsart;
                    accessBuchung.Datum = abm.Buchungsdatum;
                    accessBuchung.ZrNr = (uint)abm.ZeitraumNummer;
                    accessBuchung.BuchungHbSb = BetrachtungBilanz.Steuerbilanz;
                    accessBuchung.BuchungsArt = abm.Buchungsherkunft;
                    accessBuchung.IsKorrektur = true;
                    accessBuchung.Erfassungsnummer = abm.Erfassungsnummer;

                    AfaCalculator.BuchenAbschreibung(this.Pool, wg.StammMandant, positionen, wg, accessBuchung);

                    AfaBuchungEStG newAbm = wg.FindBuchungSb(accessBuchung.Datum, accessBuchung.Datum, abm.AfaBuchungsart);
                    // Chosen from the origin like zIdx above, but as Int32 and used only for the
                    // Access lookup. CreateBuchenInstanz below still receives zIdx.
                    Int32 zIdxSb = 0;
                    if (abm.Buchungsherkunft == Buchungsarten.AuthAP)
                    {
                        zIdxSb = 1;
                    }
                    else if (abm.Buchungsherkunft == Buchungsarten.AuthCP1)
                    {
                        zIdxSb = 3;
                    }
                    else if (abm.Buchungsherkunft == Buchungsarten.GasCP2)
                    {
                        zIdxSb = 5;
                    }

                    if (newAbm == null)
                    {
                        return;
                    }
                    
                    accessBuchung = AccessDataManager.GetAfaFibuBuchung(am, wg.StammMandant.AfaAccessMandant, (UInt64)newAbm.Erfassungsnummer, (uint)newAbm.ZeitraumNummer, zIdxSb);

                    if (newAbm != null && accessBuchung != null)
                    {
                        // Amount from the tax-view settings: the stored old SB value,
                        // Erinnerungswert and ManuellerRestbuchwertSB.
                        betrag = GetKorrekturBetrag(wg, BetrachtungBilanz.Steuerbilanz);

                        kontoNr = (UInt64)accessBuchung.KontoNummer;
                        gkNr = (UInt64)accessBuchung.GegenKontoNummer;
                        if (wg.StammMandant.AfaAccessMandant.HasKostenstellen)
                        {
                            param = "betrag=" + betrag.ToString("0.00") + " sh=H" +
                            " sts=99" +
                            " konto=" + kontoNr +
                            " gegenkonto=" + gkNr +
                            " solmerex=" + wg.VbKostenstellenNr +
                            " ktr=" + wg.VbKostentraegerNr +
                            " datum=" + newAbm.Buchungsdatum.ToShortDateString() +
                            " text='" + ("AfA " + newAbm.Buchungsdatum.ToString("dd.MM.yyyy")) + "'" +
                            " KeinSteuerbilanzWert=" + (wg.StammMandant.AktuellerAfaZeitraum.IsBilmog ? 1 : 0) +
                            " ";
                        }
                        else
                        {
                            param = "betrag=" + betrag.ToString("0.00") + " sh=H" +
                            " sts=99" +
                            " konto=" + kontoNr +
                            " gegenkonto=" + gkNr+
                            " datum=" + newAbm.Buchungsdatum.ToShortDateString() +
                            " text='" + ("AfA " + newAbm.Buchungsdatum.ToString("dd.MM.yyyy")) + "'" +
                            " KeinSteuerbilanzWert=" + (wg.StammMandant.AktuellerAfaZeitraum.IsBilmog ? 1 : 0) +
                            " ";
                        }

                        // buchenExtern may still hold the instance from the HB section when it is
                        // passed in here.
                        BuchenInstanzCreator.CreateBuchenInstanz(this.Pool, ref zIdx, ref buchenExtern, abm.Buchungsherkunft, newAbm.ZeitraumNummer, ref zrNr, wg.StammMandant);
                        if (buchenExtern == null)
                        {
                            throw new Exception("Es konnte keine Instanz von BuchenExtern erstellt werden");
                        }

                        buchenExtern.Buchen(param, 90, ref fehler);

                        // As in the HB section, non-null texts become one exception, and
                        // ErinnerungsWertSbChanged then stays set.
                        if (fehler.Length > 0)
                        {
                            string strFehler = string.Empty;
                            for (int i = 0; i < fehler.Length; i++)
                            {
                                if (fehler[i] != null)
                                {
                                    strFehler += fehler[i].ToString() + Environment.NewLine;
                                }
                            }

                            if (!string.IsNullOrEmpty(strFehler))
                            {
                                throw new Exception(strFehler);
                            }
                        }

                        gebucht = true;
                        if (gebucht)
                        {
                            // The running Fibu is looked up for the AuthAP origin here, whatever
                            // the origin of the corrected booking.
                            var handle = AccessFibuKommuniktor.GetRunningFibuHandle((uint) wg.StammMandant.Nummer, Buchungsarten.AuthAP);
                            if (handle != IntPtr.Zero)
                            {
                                AccessFibuKommuniktor.RefreshErfassungen(handle, wg.StammMandant.Nummer);
                            }

                            // Clears the tax flag only after a posting without error texts.
                            wg.ErinnerungsWertSbChanged = false;
                        }
                    }
                }
            }
#endregion Steuerbilanzbuchung
            }
            finally
            {
                // One posting instance serves both balance sheets, so it is disposed once at the
                // end of the method, also after an early return or an error.
                if (buchenExtern != null)
                {
                    buchenExtern.Dispose();
                }
            }
        }

        /// <summary>
        /// Ermittelt den Betrag der zu buchenden Korrektur
        /// </summary>
        /// <param name="wg">Das WG</param>
        /// <param name="betrachtungBilanz">Die Bilanz</param>
        /// <returns> Der Korrekturbetrag</returns>
        double GetKorrekturBetrag(AfaWirtschaftsgut wg, BetrachtungBilanz betrachtungBilanz)
        {
            // The result is the old remembrance value minus the new one. man1Eur counts 1, man0Eur
            // and a new Unbekannt count 0, and Manuell counts the manual residual value. It stays
            // 0 for an old Unbekannt, for a view other than HB or SB, and for pairs without a
            // case, such as an unchanged man1Eur or man0Eur.
            double betrag = 0;
            if (betrachtungBilanz == BetrachtungBilanz.Steuerbilanz)
            {
                // The old setting is the one stored before the SB change; it is compared with the
                // current Erinnerungswert.
                switch (wg.ErinnerungsWertAltBeforeChangingErinnerungsWertSb)
                {
                    case AfaErinnerungswert.Unbekannt:
                        break;
                    // Old 1 EUR: a change to 0 EUR or Unbekannt gives 1, and a change to a manual
                    // value x gives 1 - x.
                    case AfaErinnerungswert.man1Eur:
                        switch (wg.Erinnerungswert)
                        {
                            case AfaErinnerungswert.Unbekannt:
                            case AfaErinnerungswert.man0Eur:
                                betrag = 1;
                                break;
                            case AfaErinnerungswert.Manuell:
                                // betrag starts at 0, so -= x - 1 yields 1 - x; for example x = 5
                                // gives -4.
                                betrag -= (double)wg.ManuellerRestbuchwertSB - 1;
                                break;
                        }

                        break;
                    // Old 0 EUR: a change to 1 EUR gives -1, to Unbekannt 0, and to a manual value
                    // x gives -x.
                    case AfaErinnerungswert.man0Eur:
                        switch (wg.Erinnerungswert)
                        {
                            case AfaErinnerungswert.man1Eur:
                                betrag -= 1;
                                break;
                            case AfaErinnerungswert.Unbekannt:
                                betrag = 0;
                                break;
                            case AfaErinnerungswert.Manuell:
                                betrag -= (double)wg.ManuellerRestbuchwertSB;
                                break;
                        }

                        break;
                    // Old manual value: ManuellerRestbuchwertSB is read as the old amount here. A
                    // change to 1 EUR gives x - 1, and a change to 0 EUR or Unbekannt gives x; for
                    // example x = 5 gives 4 or 5.
                    case AfaErinnerungswert.Manuell:
                        switch (wg.Erinnerungswert)
                        {
                            case AfaErinnerungswert.man1Eur:
                                betrag = (double)wg.ManuellerRestbuchwertSB - 1;
                                break;
                            case AfaErinnerungswert.Unbekannt:
                            case AfaErinnerungswert.man0Eur:
                                betrag = (double)wg.ManuellerRestbuchwertSB;
                                break;
                            case AfaErinnerungswert.Manuell:
                                // Manual to manual uses the absolute old value stored before the
                                // change minus the current manual value; for example 10 and 4 give
                                // 6.
                                betrag = (double)(wg.ErinnerungsWertAbsolutAltBeforeChangingErinnerungsWertSb -
                                         wg.ManuellerRestbuchwertSB);
                                break;
                        }

                        break;
                }
            }
            else if (betrachtungBilanz == BetrachtungBilanz.Handelsbilanz)
            {
                // The HB branch mirrors the SB branch with ErinnerungswertHGB,
                // ManuellerRestbuchwertHB and the HB-side stored old values. betrag-- below has
                // the same effect as the -= 1 of the SB branch.
                switch (wg.ErinnerungsWertAltBeforeChangingErinnerungsWertHb)
                {
                    case AfaErinnerungswert.Unbekannt:
                        break;
                    case AfaErinnerungswert.man1Eur:
                        switch (wg.ErinnerungswertHGB)
                        {
                            case AfaErinnerungswert.Unbekannt:
                            case AfaErinnerungswert.man0Eur:
                                betrag = 1;
                                break;
                            case AfaErinnerungswert.Manuell:
                                betrag -= (double)wg.ManuellerRestbuchwertHB - 1;
                                break;
                        }

                        break;
                    case AfaErinnerungswert.man0Eur:
                        switch (wg.ErinnerungswertHGB)
                        {
                            case AfaErinnerungswert.man1Eur:
                                betrag--;
                                break;
                            case AfaErinnerungswert.Unbekannt:
                                betrag = 0;
                                break;
                            case AfaErinnerungswert.Manuell:
                                betrag -= (double)wg.ManuellerRestbuchwertHB;
                                break;
                        }

                        break;
                    case AfaErinnerungswert.Manuell:
                        switch (wg.ErinnerungswertHGB)
                        {
                            case AfaErinnerungswert.man1Eur:
                                betrag = (double)wg.ManuellerRestbuchwertHB - 1;
                                break;
                            case AfaErinnerungswert.Unbekannt:
                            case AfaErinnerungswert.man0Eur:
                                betrag = (double)wg.ManuellerRestbuchwertHB;
                                break;
                            case AfaErinnerungswert.Manuell:
                                betrag = (double)(wg.ErinnerungsWertAbsolutAltBeforeChangingErinnerungsWertHb -
                                         wg.ManuellerRestbuchwertHB);
                                break;
                        }

                        break;
                }
            }

            return betrag;
        }

        /// <summary>
        /// Behandelt eine Änderung des Anfang der Abschreibung
        /// </summary>
        /// <param name="positionen">Die Positionen</param>
        /// <param name="wg">Das WG</param>
        /// <param name="k">Das Wg-Konto</param>
        /// <param name="betrachtung">Die Sicht auf die Buchung (HB, SB-Bilanz)</param>
        [ReadWriteDbAccess]
        void HandleBeginnAfaChanged(AfaWgPositionCollection positionen, AfaWirtschaftsgut wg, AfaWgKonto k, BetrachtungBilanz betrachtung)
        {
            // Locals handed by ref to the per-view method; only gebucht is read back here.
            string param = string.Empty;
            UInt64 gkNr = 0;
            string[] fehler = new string[0];
            int zrNr = 0;
            double betrag = 0;
            bool gebucht = false;
            // The counter account defaults to the client's AfA account from the asset accounting
            // settings. A non-zero KontolfdAfa on the account's Sachkonto overrides it.
            gkNr = wg.StammMandant.AfaAccessMandant.Mand.Anlagenbuchhaltung.KontoAfA;
            if (k.Sachkonto != null && k.Sachkonto.KontolfdAfa != 0)
            {
                gkNr = k.Sachkonto.KontolfdAfa;
            }

            // Only HB and SB are dispatched. Any other view posts nothing and leaves gebucht
            // false.
            if (betrachtung == BetrachtungBilanz.Handelsbilanz)
            {
                this.HandleBeginnAfaChangedHb(positionen, wg, k, ref param, gkNr, ref fehler, ref zrNr, ref betrag, ref gebucht);
            }
            else if (betrachtung == BetrachtungBilanz.Steuerbilanz)
            {
                this.HandleBeginnAfaChangedSb(positionen, wg, k, ref param, gkNr, ref fehler, ref zrNr, ref betrag, ref gebucht);
            }

            // One refresh after all postings of the view, looked up for the AuthAP origin.
            if (gebucht)
            {
                var handle = AccessFibuKommuniktor.GetRunningFibuHandle((uint) wg.StammMandant.Nummer, Buchungsarten.AuthAP);
                if (handle != IntPtr.Zero)
                {
                    AccessFibuKommuniktor.RefreshErfassungen(handle, wg.StammMandant.Nummer);
                }
            }
        }

        /// <summary>
        /// Posts tax-view depreciation after the depreciation start changed. For a GWG month it
        /// books missing months of the period one by one; otherwise it books missing months forward
        /// from the new start. It then reverses bookings dated before the start and, unless months
        /// were booked forward, recalculates the later ones. gkNr is a value parameter, so kalk
        /// accounts chosen below never reach the caller; gebucht does, through ref.
        /// </summary>
        private void HandleBeginnAfaChangedSb(AfaWgPositionCollection positionen, AfaWirtschaftsgut wg, AfaWgKonto k, ref string param, UInt64 gkNr, ref string[] fehler, ref int zrNr, ref double betrag, ref bool gebucht)
        {
            // Used to save changed bookings and to remove reversed ones.
            AfaBuchungEStGManager bm = this.GetManager<AfaBuchungEStGManager>();
            // Filled before any new booking is made, so the loop at the end walks the bookings
            // that existed on entry.
            AfaBuchungSbCollection buchungenCopy = new AfaBuchungSbCollection(wg.StammMandant, wg);
            buchungenCopy.AddRange(wg.BuchungSbCollection);

#region Steuerbilanzbuchung
            BuchenExtern buchenExtern = null;
            try
            {
            // Starts at 1 and is passed by ref to every CreateBuchenInstanz call in this method.
            Int16 zIndex = 1;
            // Decides at the end whether existing bookings from the new start onward are
            // recalculated. Once months were booked forward, those corrections are skipped.
            bool hasBeginnAfaVorverlegt = false;
            // Default booking type and debit account. An existing kalk booking or the kalk
            // configuration switches both, together with gkNr, through SetKalkAfaKonten.
            AfaWgBuchungsart buchungsArt = AfaWgBuchungsart.AfaSb;
            UInt64 kontoNr = (UInt64)k.Kontonummer;
            int newErf = 0;
            // Last day of the month in which depreciation now begins; for example, a start on the
            // 10th of a 30-day month gives the 30th. Every month booking below is dated at month
            // end.
            DateTime datum = new DateTime(wg.BeginnAbschreibung.Year, wg.BeginnAbschreibung.Month, DateTime.DaysInMonth(wg.BeginnAbschreibung.Year, wg.BeginnAbschreibung.Month));

            // Without a period containing that month end there is nothing to book. The return
            // still passes through finally.
            AfaZeitraum zeitraum = wg.StammMandant.ZeitraumCollection.GetZeitraumByDate(datum);
            if (zeitraum == null)
            {
                return;
            }
                    
            // The period's annual booking is searched in this order: origin AuthAP, origin GasCP2,
            // a dummy annual booking, and for a GWG month an intra-year one from
            // UnterjaehreigeJahresAbschreibungSb.
            AfaBuchungEStG jahresAfA = wg.BuchungSbCollection.FindJahresAbschreibungsbuchung(zeitraum.Ende, Buchungsarten.AuthAP);
            if (jahresAfA == null)
            {
                jahresAfA = wg.BuchungSbCollection.FindJahresAbschreibungsbuchung(zeitraum.Ende, Buchungsarten.GasCP2);
            }

            if (jahresAfA == null)
            {
                jahresAfA = wg.BuchungSbCollection.FindDummyJahresAbschreibungsbuchung(zeitraum.Ende);
            }

            if (wg.CheckIsGwgMonat(BetrachtungBilanz.Steuerbilanz) && jahresAfA == null)
            {
                jahresAfA = wg.UnterjaehreigeJahresAbschreibungSb(zeitraum.Beginn, zeitraum.Ende, Buchungsarten.AuthAP);
            }

            // Only an annual booking of origin AuthAP leads to new postings. Otherwise the method
            // goes straight to the reversal section.
            if (jahresAfA != null && jahresAfA.Buchungsherkunft == Buchungsarten.AuthAP)
            {
                //Wenn es bereits ein Monat oder ganzes Jahr gibt
                AfaBuchungEStG buchung = wg.FindBuchungSb(datum, datum, AfaWgBuchungsart.AfaSb);
                // Booking type for the start month. An existing AfaSb keeps the default, and an
                // existing AfaSbKalk switches to kalk. Without either, ExportToFibuArtDirekt and
                // then ExportToFibuArtKalk decide; with neither set, AfaSb stays.
                if (buchung == null)
                {
                    buchung = wg.FindBuchungSb(datum, datum, AfaWgBuchungsart.AfaSbKalk);
                    if (buchung != null)
                    {
                        buchungsArt = AfaWgBuchungsart.AfaSbKalk;
                        SetKalkAfaKonten(wg, out gkNr, out kontoNr);
                    }
                    else if (wg.StammMandant.WerteSpeicherCollection.GetWertByType(AfaWerteSpeicherWerteTyp.ExportToFibuArtDirekt).WertBool) //Konfiguration: Direkte Methode
                    {
                        buchungsArt = AfaWgBuchungsart.AfaSb;
                    }
                    else if (wg.StammMandant.WerteSpeicherCollection.GetWertByType(AfaWerteSpeicherWerteTyp.ExportToFibuArtKalk).WertBool) //Konfiguration: Kalkulatorische Methode
                    {
                        buchungsArt = AfaWgBuchungsart.AfaSbKalk;
                        SetKalkAfaKonten(wg, out gkNr, out kontoNr);
                    }
                }

                // GWG case: every month of the period is checked. A booking type chosen for one
                // month carries over to the next unless that month changes it.
                if (wg.CheckIsGwgMonat(BetrachtungBilanz.Steuerbilanz))
                {
                    foreach (AfaMonat monat in zeitraum.AfaMonate)
                    {
                        buchung = wg.FindBuchungSb(monat.Ende, monat.Ende, AfaWgBuchungsart.AfaSb);
                        if (buchung == null)
                        {
                            buchung = wg.FindBuchungSb(monat.Ende, monat.Ende, AfaWgBuchungsart.AfaSbKalk);
                            if (buchung != null)
                            {
                                buchungsArt = AfaWgBuchungsart.AfaSbKalk;
                                SetKalkAfaKonten(wg, out gkNr, out kontoNr);
                            }
                            else if (wg.StammMandant.WerteSpeicherCollection.GetWertByType(AfaWerteSpeicherWerteTyp.ExportToFibuArtDirekt).WertBool) //Konfiguration: Direkte Methode
                            {
                                buchungsArt = AfaWgBuchungsart.AfaSb;
                            }
                            else if (wg.StammMandant.WerteSpeicherCollection.GetWertByType(AfaWerteSpeicherWerteTyp.ExportToFibuArtKalk).WertBool) //Konfiguration: Kalkulatorische Methode
                            {
                                buchungsArt = AfaWgBuchungsart.AfaSbKalk;
                                SetKalkAfaKonten(wg, out gkNr, out kontoNr);
                            }
                        }

                        // An existing month booking that should no longer be depreciated is marked
                        // deleted and saved; no Buchen call is made for it.
                        if (buchung != null)
                        {
                            if (!wg.CheckIsAbzuschreibenSb(monat.Ende))
                            {
                                //Löschen
                                buchung.Geloescht = true;
                                bm.UpdateExisting(buchung);
                            }
                        }
                        else if (wg.CheckIsAbzuschreibenSb(monat.Ende))
                        {
                            // True when the period has an intra-year annual AuthAP booking. The
                            // same flag later decides whether existing bookings are recalculated.
                            hasBeginnAfaVorverlegt = wg.BuchungSbCollection.FindUnterJaehrigeJahresAbschreibungsbuchung(zeitraum.Beginn, zeitraum.Ende, Buchungsarten.AuthAP, wg) != null;

                            // Request for a new AuthAP month booking at the month end, with the
                            // period number looked up from that date.
                            AfaAccessFibuBuchung accessBuchung = new AfaAccessFibuBuchung();
                            accessBuchung.AfaWgBuchungsart = buchungsArt;
                            accessBuchung.Datum = monat.Ende;
                            accessBuchung.ZrNr = wg.StammMandant.ZeitraumCollection.GetZrNrByDate(monat.Ende);
                            accessBuchung.BuchungHbSb = BetrachtungBilanz.Steuerbilanz;
                            accessBuchung.BuchungsArt = Buchungsarten.AuthAP;
                            accessBuchung.BeginnAbschreibungVorverlegt = hasBeginnAfaVorverlegt;

                            AfaCalculator.BuchenAbschreibung(this.Pool, wg.StammMandant, positionen, wg, accessBuchung);

                            // After BuchenAbschreibung the month booking is looked up by date and
                            // type. If it is missing nothing is posted, yet gebucht is still set
                            // below.
                            AfaBuchungEStG newBuchung = wg.FindBuchungSb(accessBuchung.Datum, accessBuchung.Datum, buchungsArt);

                            if (newBuchung != null)
                            {
                                if (wg.StammMandant.AfaAccessMandant.HasKostenstellen)
                                {
                                    // Same parameter layout as the remembrance-value postings,
                                    // with the month's AfaLaufend as amount and kontoNr and gkNr
                                    // as chosen above.
                                    param = "betrag=" + newBuchung.AfaLaufend.ToString("0.00") + " sh=H" +
                                        " sts=99" +
                                        " konto=" + kontoNr +
                                        " gegenkonto=" + gkNr+
                                        " solmerex=" + wg.VbKostenstellenNr +
                                        " ktr=" + wg.VbKostentraegerNr +
                                        " datum=" + newBuchung.Buchungsdatum.ToShortDateString() +
                                        " text='" + ("AfA " + newBuchung.Buchungsdatum.ToString("dd.MM.yyyy")) + "'" +
                                        " KeinSteuerbilanzWert=" + (wg.StammMandant.AktuellerAfaZeitraum.IsBilmog ? 1 : 0) +
                                        " ";
                                }
                                else
                                {
                                    param = "betrag=" + newBuchung.AfaLaufend.ToString("0.00") + " sh=H" +
                                         " sts=99" +
                                         " konto=" + kontoNr +
                                         " gegenkonto=" + gkNr +
                                         " datum=" + newBuchung.Buchungsdatum.ToShortDateString() +
                                         " text='" + ("AfA " + newBuchung.Buchungsdatum.ToString("dd.MM.yyyy")) + "'" +
                                         " KeinSteuerbilanzWert=" + (wg.StammMandant.AktuellerAfaZeitraum.IsBilmog ? 1 : 0) +
                                         " ";
                                }

                                BuchenInstanzCreator.CreateBuchenInstanz(this.Pool, ref zIndex, ref buchenExtern, Buchungsarten.AuthAP, newBuchung.ZeitraumNummer, ref zrNr, wg.StammMandant);
                                if (buchenExtern == null)
                                {
                                    throw new Exception("Es konnte keine Instanz von BuchenExtern erstellt werden");
                                }

                                // Buchen returns the new entry number. It is written to the
                                // booking and saved only when greater than 0.
                                newErf = buchenExtern.Buchen(param, 90, ref fehler);
                                if (fehler.Length > 0)
                                {
                                    string strFehler = string.Empty;
                                    for (int i = 0; i < fehler.Length; i++)
                                    {
                                        if (fehler[i] != null)
                                        {
                                            strFehler += fehler[i].ToString() + Environment.NewLine;
                                        }
                                    }

                                    if (!string.IsNullOrEmpty(strFehler))
                                    {
                                        throw new Exception(strFehler);
                                    }
                                }

                                if (newErf > 0)
                                {
                                    newBuchung.Erfassungsnummer = newErf;
                                    bm.UpdateExisting(newBuchung);
                                }
                            }

                            gebucht = true;

                        }
                    }
                }
                else
                {
                    // Non-GWG case: starting at the new start month, each month end without an
                    // AfaSb or AfaSbKalk booking is calculated and posted. The loop moves on until
                    // it meets a month that already has one. If the start moved two months
                    // earlier, those two months are booked and the loop stops at the first month
                    // booked before.
                    while (buchung == null)
                    {
                        // A full disposal or withdrawal before this month end stops the loop, so
                        // no months beyond it are booked.
                        if (wg.CheckIsVollabgangOderEntnahmeVorDatum(datum, BetrachtungBilanz.Steuerbilanz))
                        {
                            break;
                        }

                        // Being inside the loop means months were booked forward from the start,
                        // so the later recalculation of existing bookings is skipped.
                        hasBeginnAfaVorverlegt = true;

                        AfaAccessFibuBuchung accessBuchung = new AfaAccessFibuBuchung();
                        accessBuchung.AfaWgBuchungsart = buchungsArt;
                        accessBuchung.Datum = datum;
                        accessBuchung.ZrNr = wg.StammMandant.ZeitraumCollection.GetZrNrByDate(datum);
                        accessBuchung.BuchungHbSb = BetrachtungBilanz.Steuerbilanz;
                        accessBuchung.BuchungsArt = Buchungsarten.AuthAP;
                        accessBuchung.BeginnAbschreibungVorverlegt = true;

                        // Calculated as a new month booking flagged BeginnAbschreibungVorverlegt,
                        // then looked up by date and type like in the GWG branch.
                        AfaCalculator.BuchenAbschreibung(this.Pool, wg.StammMandant, positionen, wg, accessBuchung);

                        AfaBuchungEStG newBuchung = wg.FindBuchungSb(accessBuchung.Datum, accessBuchung.Datum, buchungsArt);

                        if (newBuchung != null)
                        {
                            if (wg.StammMandant.AfaAccessMandant.HasKostenstellen)
                            {
                                param = "betrag=" + newBuchung.AfaLaufend.ToString("0.00") + " sh=H" +
                                " sts=99" +
                                " konto=" + kontoNr +
                                " gegenkonto=" + gkNr +
                                " solmerex=" + wg.VbKostenstellenNr +
                                " ktr=" + wg.VbKostentraegerNr +
                                " datum=" + newBuchung.Buchungsdatum.ToShortDateString() +
                                " text='" + ("AfA " + newBuchung.Buchungsdatum.ToString("dd.MM.yyyy")) + "'" +
                                " KeinSteuerbilanzWert=" + (wg.StammMandant.AktuellerAfaZeitraum.IsBilmog ? 1 : 0) +
                                " ";
                            }
                            else
                            {
                                param = "betrag=" + newBuchung.AfaLaufend.ToString("0.00") + " sh=H" +
                                 " sts=99" +
                                 " konto=" + kontoNr +
                                 " gegenkonto=" + gkNr +
                                 " datum=" + newBuchung.Buchungsdatum.ToShortDateString() +
                                 " text='" + ("AfA " + newBuchung.Buchungsdatum.ToString("dd.MM.yyyy")) + "'" +
                                 " KeinSteuerbilanzWert=" + (wg.StammMandant.AktuellerAfaZeitraum.IsBilmog ? 1 : 0) +
                                 " ";
                            }

                            BuchenInstanzCreator.CreateBuchenInstanz(this.Pool, ref zIndex, ref buchenExtern, Buchungsarten.AuthAP, newBuchung.ZeitraumNummer, ref zrNr, wg.StammMandant);
                            if (buchenExtern == null)
                            {
                                throw new Exception("Es konnte keine Instanz von BuchenExtern erstellt werden");
                            }

                            // The entry number from Buchen is stored on the booking only when
                            // greater than 0, as in the GWG branch.
                            newErf = buchenExtern.Buchen(param, 90, ref fehler);

                            if (fehler.Length > 0)
                            {
                                string strFehler = string.Empty;
                                for (int i = 0; i < fehler.Length; i++)
                                {
                                    if (fehler[i] != null)
                                    {
                                        strFehler += fehler[i].ToString() + Environment.NewLine;
                                    }
                                }

                                if (!string.IsNullOrEmpty(strFehler))
                                {
                                    throw new Exception(strFehler);
                                }
                            }

                            if (newErf > 0)
                            {
                                newBuchung.Erfassungsnummer = newErf;
                                bm.UpdateExisting(newBuchung);
                            }
                        }

                        gebucht = true;
                        // AddMonths keeps the day, so from the end of a 30-day month it gives the
                        // 30th of the next. The rebuild moves it to that month's last day, for
                        // example the 31st.
                        datum = datum.AddMonths(1);
                        datum = new DateTime(datum.Year, datum.Month, DateTime.DaysInMonth(datum.Year, datum.Month));
                        // The next month is looked up first as AfaSb, then as AfaSbKalk; a hit
                        // ends the loop.
                        buchung = wg.FindBuchungSb(datum, datum, AfaWgBuchungsart.AfaSb);
                        if (buchung == null)
                        {
                            buchung = wg.FindBuchungSb(datum, datum, AfaWgBuchungsart.AfaSbKalk);
                        }
                    }
                }
            }
#endregion Steuerbilanzbuchung

#region Vorhandene Buchungen stornieren
            // Walks the snapshot; only AfaSb and AfaSbKalk bookings are touched.
            if (buchungenCopy.Count > 0)
            {
                foreach (AfaBuchungEStG item in buchungenCopy)
                {                 
                    if (item.AfaBuchungsart == AfaWgBuchungsart.AfaSb ||
                        item.AfaBuchungsart == AfaWgBuchungsart.AfaSbKalk)
                    {
                        // A booking dated before the new start is reversed in the Fibu and then
                        // removed.
                        if (item.Buchungsdatum < wg.BeginnAbschreibung)
                        {
                            // The reversal amount is AfaGebucht with its sign flipped: 120.50
                            // becomes -120.50, -30 becomes 30, and 0 stays 0.
                            betrag = (double)item.AfaGebucht;
                            if (betrag > 0)
                            {
                                betrag = 0 - betrag;
                            }
                            else
                            {
                                betrag = Math.Abs(betrag);
                            }

                            if (wg.StammMandant.AfaAccessMandant.HasKostenstellen)
                            {
                                // The reversal uses the account's own Kontonummer rather than
                                // kontoNr. Its text starts with Storno and names the asset.
                                param = "betrag=" + betrag.ToString("0.00") + " sh=H" +
                                            " sts=99" +
                                            " konto=" + k.Kontonummer +
                                            " gegenkonto=" + gkNr +
                                            " solmerex=" + wg.VbKostenstellenNr +
                                            " ktr=" + wg.VbKostentraegerNr +
                                            " datum=" + item.Buchungsdatum.ToShortDateString() +
                                            " text='" + ("Storno: " + wg.Bezeichnung + " AfA " + item.Buchungsdatum.ToString("dd.MM.yyyy")) + "'" +
                                            " KeinSteuerbilanzWert=" + (wg.StammMandant.AktuellerAfaZeitraum.IsBilmog ? 1 : 0) +
                                            " ";
                            }
                            else
                            {
                                param = "betrag=" + betrag.ToString("0.00") + " sh=H" +
                                             " sts=99" +
                                             " konto=" + k.Kontonummer +
                                             " gegenkonto=" + gkNr +
                                             " datum=" + item.Buchungsdatum.ToShortDateString() +
                                             " text='" + ("Storno: " + wg.Bezeichnung + " AfA " + item.Buchungsdatum.ToString("dd.MM.yyyy")) + "'" +
                                             " KeinSteuerbilanzWert=" + (wg.StammMandant.AktuellerAfaZeitraum.IsBilmog ? 1 : 0) +
                                             " ";
                            }

                            // Failure to get an instance throws ArgumentException here, while the
                            // other postings throw Exception.
                            BuchenInstanzCreator.CreateBuchenInstanz(this.Pool, ref zIndex, ref buchenExtern, Buchungsarten.AuthAP, item.ZeitraumNummer, ref zrNr, wg.StammMandant);
                            if (buchenExtern == null)
                            {
                                throw new ArgumentException("Es konnte keine Instanz von BuchenExtern erstellt werden");
                            }

                            buchenExtern.Buchen(param, 90, ref fehler);

                            if (fehler.Length > 0)
                            {
                                string strFehler = string.Empty;
                                for (int i = 0; i < fehler.Length; i++)
                                {
                                    if (fehler[i] != null)
                                    {
                                        strFehler += fehler[i].ToString() + Environment.NewLine;
                                    }
                                }

                                if (!string.IsNullOrEmpty(strFehler))
                                {
                                    throw new Exception(strFehler);
                                }
                            }

                            // The booking is removed only after a posting without error texts; an
                            // exception leaves it in place.
                            bm.RemoveExisting(item);
                            gebucht = true;
                        }
                        else
                        {
                            //Korrektur
                            if (!hasBeginnAfaVorverlegt && item.Buchungsdatum >= wg.BeginnAbschreibung)
                            {
                                AfaAccessFibuBuchung accessBuchung = new AfaAccessFibuBuchung();
                                accessBuchung.Erfassungsnummer = item.Erfassungsnummer;
                                accessBuchung.AfaWgBuchungsart = item.AfaBuchungsart;
                                accessBuchung.BuchungsArt = item.Buchungsherkunft;
                                accessBuchung.ZrNr = (uint)item.ZeitraumNummer;
                                accessBuchung.IsKorrektur = true;
                                accessBuchung.Datum = item.Buchungsdatum;
                                accessBuchung.BuchungHbSb = BetrachtungBilanz.Steuerbilanz;
                                AfaCalculator.BuchenAbschreibung(this.Pool, wg.StammMandant, positionen, wg, accessBuchung);
                                gebucht = true;
                            }

                        }
                    }
                }
            }
#endregion Vorhandene Buchungen stornieren
            }
            finally
            {
                // Disposes the one instance used by all postings of this method, also after the
                // early return or an exception.
                if (buchenExtern != null)
                {
                    buchenExtern.Dispose();
                }
            }
        }
    }
}
