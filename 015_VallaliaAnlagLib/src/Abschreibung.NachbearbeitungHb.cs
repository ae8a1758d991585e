/*
 * Brings depreciation postings of an asset's commercial-balance (Hb) bookings into the financial
 * accounting and keeps the stored booking chains consistent afterwards. The three private
 * Update…Hb methods are called for one triggering booking b. Each builds key=value posting strings
 * and sends them through the shared BuchenExtern instance that BuchenInstanzCreator supplies, then
 * saves or removes the affected AfaBuchung rows through the given managers. The follow-up after a
 * transfer or a full disposal also cancels later depreciation that was already posted and deletes
 * those bookings. UpdateAnlagBuchungen and UpdateAnlagBuchungenSb work without posting: they
 * insert or update one asset's Hb or Sb bookings and re-derive each booking that follows a new or
 * changed one from its predecessor.
 */
namespace Vallalia.Anlag.Lib
{
    using System;
    using System.Collections.Generic;
    using Vallalia.ApplicationServices;
    using Vallalia.BusinessObjects;
    using Vallalia.COM.Extensions;
    using Vallalia.Data;
    using Vallalia.Interop.Fibu;
    using Vallalia.Rechnungswesen;
    using Vallalia.Rechnungswesen.Buchen;

    internal partial class Abschreibung
    {
        // Aufruf von Abschreibung nach Abschreibung
        private bool UpdateNachAbschreibungHb(ManagerPool pool, AfaWirtschaftsgut wg, ref Int16 ba, ref Int32 zrNr,
            ref Vallalia.Interop.Fibu.BuchenExtern buchen, ref string[] fehler, UInt64 gkNr, AfaBuchungManager buchMgr, AfaWgKonto k, AfaBuchung b)
        {
            // Posts only the part of booking b that has not yet been transferred to the financial
            // accounting, that is AfaLaufend minus AfaGebucht, against counter-account gkNr. It
            // returns true only when a posting string was actually handed to Buchen.
            string pruef = string.Empty;
            bool result = false;
            ulong KK = 0;
            double value = 0;

            // A deleted booking, or one whose running amount already equals its booked amount, is
            // left alone and the method returns false without creating a posting instance.
            if (!b.Geloescht && b.AfaLaufend != b.AfaGebucht)
            {
                // ba, buchen and zrNr are passed by ref. Whatever instance CreateBuchenInstanz
                // leaves in buchen for this origin and period is the one used below and the one
                // the caller holds after return. A null result means nothing is posted and b stays
                // unchanged.
                BuchenInstanzCreator.CreateBuchenInstanz(pool, ref ba, ref buchen, b.Buchungsherkunft, b.ZeitraumNummer, ref zrNr, this.afaMandant);
                if (buchen != null)
                {
                    // The booking account is normally the asset's own account k.
                    KK = (ulong)k.Kontonummer;
                    // A withdrawal charged against hidden reserves is posted to the KontoKalkAV
                    // account from the client's Anlagenbuchhaltung settings instead of the asset
                    // account.
                    if (b.AfaBuchungsart == AfaWgBuchungsart.EntnahmezuLasteStiller)
                    {
                        KK = afaMandant.AfaAccessMandant.Mand.Anlagenbuchhaltung.KontoKalkAV;
                    }

                    // Example: AfaLaufend 1200 and AfaGebucht 1000 give 200, posted as
                    // "betrag=200.00". A negative difference is posted with its minus sign,
                    // because sh stays H in every case.
                    value = (double)(b.AfaLaufend - b.AfaGebucht);
                    if (value != 0)
                    {
                        // The "dd.MM.yyyy" pattern treats the dots as literal characters, so the
                        // text date is the same in every culture. The datum field uses
                        // ToShortDateString, which does follow the current culture.
                        string bez = string.Format("AfA {0} WG: {1}", b.Buchungsdatum.ToString("dd.MM.yyyy"), wg.Nummer);
                        // With cost centres, the posting string additionally carries solmerex and
                        // ktr. Without them, those two keys are left out entirely.
                        if (afaMandant.AfaAccessMandant.HasKostenstellen)
                        {
                            // With cost centres, solmerex and ktr come from the parent asset when wg
                            // has one, otherwise from wg itself.
                            int solmerex = wg.AfaParentWg != null ? wg.AfaParentWg.VbKostenstellenNr : wg.VbKostenstellenNr;
                            int ktr = wg.AfaParentWg != null ? wg.AfaParentWg.VbKostentraegerNr : wg.VbKostentraegerNr;

                            // The amount goes through ToString("0.00") under the current culture,
                            // so the decimal separator follows the thread culture. The text value
                            // is enclosed in single quotes.
                            pruef = "betrag=" + value.ToString("0.00") + " sh=H"
                                + " sts=99"
                                + " konto=" + KK.ToString()
                                + " gegenkonto=" + gkNr.ToString()
                                + " solmerex=" + solmerex.ToString()
                                + " ktr=" + ktr.ToString()
                                + " datum=" + b.Buchungsdatum.ToShortDateString()
                                + " text='" + bez + "' KeinSteuerbilanzWert=1 "
                                ;

                            // Errors reported by the posting call come back through fehler. The
                            // call's return value is not used in this method.
                            buchen.Buchen(pruef, 90, ref fehler);
                            result = true;
                        }
                        else
                        {
                            pruef = "betrag=" + value.ToString("0.00") + " sh=H"
                                + " sts=99"
                                + " konto=" + KK.ToString()
                                + " gegenkonto=" + gkNr.ToString()
                                + " datum=" + b.Buchungsdatum.ToShortDateString()
                                + " text='" + bez + "' KeinSteuerbilanzWert=1 "
                                ;

                            buchen.Buchen(pruef, 90, ref fehler);
                            result = true;
                        }

                        // Setting AfaGebucht to AfaLaufend and saving marks the booking as fully
                        // posted. Without this, a second call for the same booking would pass the
                        // check above and post the same difference again.
                        b.AfaGebucht = b.AfaLaufend;
                        buchMgr.UpdateExisting(b);
                    }
                }
            }
            return result;

        }

        /// <summary>
        /// Update details after afa
        /// Technik: 21.09.2017 WI 1191 -  Abschr  trotz Anlagenumb.
        /// Abschreib buchung aendern sich nicht nachdem Anlageumbuchung bereits zu Wg ist.
        /// Berecne nue Abschreibungsbeträge anhand gir nach inhalt der Umbuchung
        /// Update Buchungschluessle der umbuchungen
        /// Update Abschreibung mit neu berechnetem Betrag und BAbschlusel
        /// </summary>
        [ReadWriteDbAccess]
        private bool UpdateNachUmbuchungHb(ManagerPool pool, VallaliaDbConnection conMandWrite, AfaWgPositionCollection positionen,
    AfaWirtschaftsgut wg, ref Int16 ba, ref Int32 zrNr,
    ref Vallalia.Interop.Fibu.BuchenExtern buchen, ref string[] fehler, ref UInt64 gkNr, AfaBuchungManager buchMgr,
    AfaBuchErfassungManager erfBuchMgr, AfaWgKonto k, AfaBuchung b)
        {
            // Follow-up after an asset transfer dated at booking b. It walks every Hb booking
            // dated after b. Where a 10-percent or maximum-amount deduction booking exists in that
            // booking's month, it posts only the outstanding difference. Otherwise it reverses the
            // depreciation already posted, records the reversal against b, and removes the later
            // booking. It returns true once any posting has been made.
            bool result = false;
            int Nr = 0;
            string pruef = string.Empty;
            AfaAfaBuchErfassung afaBuchErf = null;
            ulong KK = 0;
            AfaZeitraum zeitraum;
            Buchungsarten buchungsArt = Buchungsarten.Abschreibung;
            double amount;

            var conMandRead = new VallaliaDbConnection(pool.Laufwerk, VallaliaDbTypEnum.Mand, true);
            using (conMandRead)
            {
                amount = 0;
                // Only bookings strictly later than b whose Buchungsherkunft is greater than zero
                // are considered. Earlier bookings and bookings with origin 0 are never touched
                // here.
                foreach (AfaBuchung bs in wg.BuchungHbCollection)
                {
                    if (bs.Buchungsdatum > b.Buchungsdatum && (int)bs.Buchungsherkunft > 0)
                    {
                        // Depreciation and withdrawal bookings are posted or reversed. A later
                        // booking of any other type goes straight to the removal check at the end
                        // of the loop body.
                        if (bs.AfaBuchungsart == AfaWgBuchungsart.Abschreibung || bs.AfaBuchungsart == AfaWgBuchungsart.EntnahmezuLasteStiller)
                        {
                            KK = (ulong)k.Kontonummer;
                            if (bs.AfaBuchungsart == AfaWgBuchungsart.EntnahmezuLasteStiller)
                            {
                                KK = afaMandant.AfaAccessMandant.Mand.Anlagenbuchhaltung.KontoKalkAV;
                            }

                            // The check covers the month of bs from its first day up to bs's own
                            // date. Example: for bs dated 15.03 it checks 01.03 to 15.03 for a
                            // deduction booking of that type.
                            if (wg.CheckHasBuchung(new DateTime(bs.Buchungsdatum.Year, bs.Buchungsdatum.Month, 1), bs.Buchungsdatum, AfaWgBuchungsart.Abzugeines10ProzentOderHoechstbetrages))
                            {
                                // Inside this branch the booking is kept and only its unposted
                                // difference is transferred, exactly as UpdateNachAbschreibungHb
                                // does for b. A zero difference skips the booking entirely,
                                // removal included.
                                amount = (double)(bs.AfaLaufend - bs.AfaGebucht);
                                if (amount == 0)
                                    continue;

                                string bez = string.Format("AfA {0} WG: {1}", bs.Buchungsdatum.ToString("dd.MM.yyyy"), wg.Nummer);
                                // A posting instance is requested for each booking because origin
                                // and period number can differ from one booking to the next.
                                BuchenInstanzCreator.CreateBuchenInstanz(pool, ref ba, ref buchen, bs.Buchungsherkunft, bs.ZeitraumNummer, ref zrNr, this.afaMandant);

                                if (buchen != null)
                                {
                                    // Unlike UpdateNachAbschreibungHb, the cost centre and cost
                                    // unit here always come from wg itself, not from a parent
                                    // asset.
                                    if (afaMandant.AfaAccessMandant.HasKostenstellen)
                                    {
                                        pruef = "betrag=" + amount.ToString("0.00") + " sh=H"
                                            + " sts=99"
                                            + " konto=" + KK.ToString()
                                            + " gegenkonto=" + gkNr.ToString()
                                            + " solmerex=" + wg.VbKostenstellenNr.ToString()
                                            + " ktr=" + wg.VbKostentraegerNr.ToString()
                                            + " datum=" + bs.Buchungsdatum.ToShortDateString()
                                            + " text='" + bez + "' KeinSteuerbilanzWert=1 "
                                            ;
                                        buchen.Buchen(pruef, 90, ref fehler);
                                        result = true;
                                    }
                                    else
                                    {
                                        pruef = "betrag=" + amount.ToString("0.00") + " sh=H"
                                            + " sts=99"
                                            + " konto=" + KK.ToString()
                                            + " gegenkonto=" + gkNr.ToString()
                                            + " datum=" + bs.Buchungsdatum.ToShortDateString()
                                            + " text='" + bez + "' KeinSteuerbilanzWert=1 "
                                            ;

                                        buchen.Buchen(pruef, 90, ref fehler);
                                        result = true;
                                    }
                                }

                                // Marking the booking as posted depends only on a posting instance
                                // existing, so a booking is not marked when no instance could be
                                // created.
                                if (buchen != null)
                                {
                                    bs.AfaGebucht = bs.AfaLaufend;
                                    buchMgr.UpdateExisting(bs);
                                }
                                // continue keeps this booking. When posted it was brought up to
                                // date and saved, and the removal step below is skipped for it.
                                continue;

                            }

                            //Wiherholete Buchlungen
                            buchungsArt = bs.Buchungsherkunft;
                            // The reversal amount is the already-posted amount with its sign
                            // flipped. Example: 300 becomes -300.00 and -50 becomes 50.00; 0 stays
                            // 0 and is skipped below. buchungsArt keeps bs's origin so the capture
                            // record can carry it.
                            amount = (double)bs.AfaGebucht;
                            if (amount > 0)
                                amount = -amount;
                            else
                                amount = Math.Abs(amount);

                            // Only a booking that has a capture number, meaning it reached the
                            // financial accounting before, and a nonzero posted amount gets a
                            // reversal.
                            if (bs.Erfassungsnummer > 0 && amount != 0)
                            {
                                // The period is looked up by bs's date. The reversal's
                                // KeinSteuerbilanzWert flag follows the period's IsBilmog setting,
                                // while forward postings always send 1.
                                zeitraum = afaMandant.ZeitraumCollection.GetZeitraumByDate(bs.Buchungsdatum);
                                if (afaMandant.AfaAccessMandant.HasKostenstellen)
                                {
                                    //Stornobuchung der  Afa; 
                                    pruef = "betrag=" + amount.ToString("0.00") + " sh=H"
                                        + " sts=99"
                                        + " konto=" + KK.ToString()
                                        + " gegenkonto=" + gkNr.ToString()
                                        + " solmerex=" + wg.VbKostenstellenNr.ToString()
                                        + " ktr=" + wg.VbKostentraegerNr.ToString()
                                        + " datum=" + bs.Buchungsdatum.ToShortDateString()
                                        + " text='" + ("Storno: " + wg.Bezeichnung + " AfA " + bs.Buchungsdatum.ToString("dd.MM.yyyy") + "'")
                                        + " KeinSteuerbilanzWert=" + (zeitraum.IsBilmog ? "1" : "0") + " "
                                        ;
                                }
                                else
                                {
                                    pruef = "betrag=" + amount.ToString("0.00") + " sh=H"
                                        + " sts=99"
                                        + " konto=" + KK.ToString()
                                        + " gegenkonto=" + gkNr.ToString()
                                        + " datum=" + bs.Buchungsdatum.ToShortDateString()
                                        + " text='" + ("Storno: " + wg.Bezeichnung + " AfA " + bs.Buchungsdatum.ToString("dd.MM.yyyy") + "'")
                                        + " KeinSteuerbilanzWert=" + (zeitraum.IsBilmog ? "1" : "0") + " "
                                        ;
                                }

                                // 07.06.2017: 1805 Steuerbilanz Fehlbuchungen nach Anlagenumbuchung
                                BuchenInstanzCreator.CreateBuchenInstanz(pool, ref ba, ref buchen, bs.Buchungsherkunft, bs.ZeitraumNummer, ref zrNr, this.afaMandant);

                                // The posting instance is requested only after the reversal text
                                // is built. If no instance is available, no reversal is posted and
                                // no capture record is written.
                                if (buchen != null)
                                {
                                    // The number returned by Buchen is stored as the capture
                                    // number of the new reversal entry.
                                    Nr = buchen.Buchen(pruef, 90, ref fehler);

                                    // The capture record is attached to the triggering booking b
                                    // and to b's period, not to bs, because bs itself is removed
                                    // just below.
                                    afaBuchErf = new AfaAfaBuchErfassung();
                                    afaBuchErf.AfaBuchung = b;
                                    afaBuchErf.Buchungsherkunft = buchungsArt;
                                    afaBuchErf.Erfassungsnummer = Nr;
                                    afaBuchErf.Zeitraumnummer = b.ZeitraumNummer;

                                    erfBuchMgr.InsertNew(afaBuchErf);
                                    result = true;
                                }
                            }

                        }

                        // result is never reset inside the loop. Once any posting has been made in
                        // this call, every later qualifying booking that reaches this point is
                        // removed, whatever its type, together with the Wg number stored for the
                        // acquisition booking's capture.
                        if (result)
                        {
                            // 20.09.2017 WI 1191 -  Abschr  trotz Anlagenumb.
                            AccessDataManager.RemoveWgNummer(conMandWrite, wg.AnschaffungsbuchungHb.ZeitraumNummer,
                                wg.AnschaffungsbuchungHb.Buchungsherkunft, wg.AnschaffungsbuchungHb.Erfassungsnummer);
                            buchMgr.RemoveExisting(bs);
                        }

                    }
                }

            }
            // False means nothing was posted, so no later booking was removed either.
            return result;
        }



        /// <summary>
        /// Update details after vollabgang
        /// </summary>
        [ReadWriteDbAccess]
        private bool UpdateNachVollabgangHb(ManagerPool pool, VallaliaDbConnection conMandWrite, AfaWgPositionCollection positionen,
            AfaWirtschaftsgut wg, ref Int16 ba, ref Int32 zrNr,
            ref BuchenExtern buchen, ref string[] fehler, ref UInt64 gkNr, AfaBuchungManager buchMgr, AfaBuchErfassungManager erfBuchMgr, AfaWgKonto k, AfaBuchung b)
        {
            // Follow-up after a full disposal dated at booking b. First it treats later Hb
            // bookings like UpdateNachUmbuchungHb does, except that catch-up posting applies to
            // months that contain a cost increase or a write-up and that reversals get no capture
            // record. Then it recomputes the counter-account and posts the remaining book value of
            // the disposal, unless an existing capture record already covers it.
            bool result = false;
            int Nr = 0;
            string pruef = string.Empty;
            AfaAfaBuchErfassung afaBuchErf = null;
            ulong KK = 0;
            AfaZeitraum zeitraum;
            AfaZeitraum vbZr = null;
            int zrNummer;
            Buchungsarten buchungsArt = Buchungsarten.Abschreibung;
            double amount;


            var conMandRead = new VallaliaDbConnection(pool.Laufwerk, VallaliaDbTypEnum.Mand, true);
            using (conMandRead)
            {
                amount = 0;

                // A booking only qualifies when it is dated after b and has a positive
                // Buchungsherkunft. Later bookings that do not match are neither posted nor
                // removed.
                foreach (AfaBuchung bs in wg.BuchungHbCollection)
                {
                    if (bs.Buchungsdatum > b.Buchungsdatum && (int)bs.Buchungsherkunft > 0)
                    {
                        if (bs.AfaBuchungsart == AfaWgBuchungsart.Abschreibung || bs.AfaBuchungsart == AfaWgBuchungsart.EntnahmezuLasteStiller)
                        {
                            KK = (ulong)k.Kontonummer;
                            if (bs.AfaBuchungsart == AfaWgBuchungsart.EntnahmezuLasteStiller)
                            {
                                KK = afaMandant.AfaAccessMandant.Mand.Anlagenbuchhaltung.KontoKalkAV;
                            }

                            // Catch-up applies when the month of bs, from its first day to bs's
                            // date, holds either an increase of the original acquisition or
                            // production cost or a write-up.
                            if (wg.CheckHasBuchung(new DateTime(bs.Buchungsdatum.Year, bs.Buchungsdatum.Month, 1), bs.Buchungsdatum, AfaWgBuchungsart.ErhhtUrsprAnschFoHerstKost)
                                || wg.CheckHasBuchung(new DateTime(bs.Buchungsdatum.Year, bs.Buchungsdatum.Month, 1), bs.Buchungsdatum, AfaWgBuchungsart.Zuschreibung))
                            {
                                // Only the unposted difference is sent. Example: AfaLaufend 500
                                // and AfaGebucht 450 post 50.00, after which AfaGebucht becomes
                                // 500.
                                amount = (double)(bs.AfaLaufend - bs.AfaGebucht);
                                if (amount == 0)
                                    continue;

                                string bez = string.Format("AfA {0} WG: {1}", bs.Buchungsdatum.ToString("dd.MM.yyyy"), wg.Nummer);
                                BuchenInstanzCreator.CreateBuchenInstanz(pool, ref ba, ref buchen, bs.Buchungsherkunft, bs.ZeitraumNummer, ref zrNr, this.afaMandant);

                                if (buchen != null)
                                {
                                    if (afaMandant.AfaAccessMandant.HasKostenstellen)
                                    {
                                        pruef = "betrag=" + amount.ToString("0.00") + " sh=H"
                                            + " sts=99"
                                            + " konto=" + KK.ToString()
                                            + " gegenkonto=" + gkNr.ToString()
                                            + " solmerex=" + wg.VbKostenstellenNr.ToString()
                                            + " ktr=" + wg.VbKostentraegerNr.ToString()
                                            + " datum=" + bs.Buchungsdatum.ToShortDateString()
                                            + " text='" + bez + "' KeinSteuerbilanzWert=1 "
                                            ;
                                        buchen.Buchen(pruef, 90, ref fehler);
                                        result = true;
                                    }
                                    else
                                    {
                                        pruef = "betrag=" + amount.ToString("0.00") + " sh=H"
                                            + " sts=99"
                                            + " konto=" + KK.ToString()
                                            + " gegenkonto=" + gkNr.ToString()
                                            + " datum=" + bs.Buchungsdatum.ToShortDateString()
                                            + " text='" + bez + "' KeinSteuerbilanzWert=1 "
                                            ;
                                        buchen.Buchen(pruef, 90, ref fehler);
                                        result = true;
                                    }
                                }

                                if (buchen != null)
                                {
                                    bs.AfaGebucht = bs.AfaLaufend;
                                    buchMgr.UpdateExisting(bs);
                                }
                                continue;
                            }

                            //Wiherholete Buchlungen
                            buchungsArt = bs.Buchungsherkunft;
                            // The already-posted amount is reversed with its sign flipped. A zero
                            // amount, or a booking without a capture number, produces no posting.
                            amount = (double)bs.AfaGebucht;
                            if (amount > 0)
                                amount = -amount;
                            else
                                amount = Math.Abs(amount);

                            if (bs.Erfassungsnummer > 0 && amount != 0)
                            {
                                zeitraum = afaMandant.ZeitraumCollection.GetZeitraumByDate(bs.Buchungsdatum);
                                if (afaMandant.AfaAccessMandant.HasKostenstellen)
                                {
                                    //Stornobuchung der  Afa; 
                                    pruef = "betrag=" + amount.ToString("0.00") + " sh=H"
                                        + " sts=99"
                                        + " konto=" + KK.ToString()
                                        + " gegenkonto=" + gkNr.ToString()
                                        + " solmerex=" + wg.VbKostenstellenNr.ToString()
                                        + " ktr=" + wg.VbKostentraegerNr.ToString()
                                        + " datum=" + bs.Buchungsdatum.ToShortDateString()
                                        + " text='" + ("Storno: " + wg.Bezeichnung + " AfA " + bs.Buchungsdatum.ToString("dd.MM.yyyy") + "'")
                                        + " KeinSteuerbilanzWert=" + (zeitraum.IsBilmog ? "1" : "0") + " "
                                        ;
                                }
                                else
                                {
                                    pruef = "betrag=" + amount.ToString("0.00") + " sh=H"
                                        + " sts=99"
                                        + " konto=" + KK.ToString()
                                        + " gegenkonto=" + gkNr.ToString()
                                        + " datum=" + bs.Buchungsdatum.ToShortDateString()
                                        + " text='" + ("Storno: " + wg.Bezeichnung + " AfA " + bs.Buchungsdatum.ToString("dd.MM.yyyy") + "'")
                                        + " KeinSteuerbilanzWert=" + (zeitraum.IsBilmog ? "1" : "0") + " "
                                        ;
                                }

                                BuchenInstanzCreator.CreateBuchenInstanz(pool, ref ba, ref buchen, bs.Buchungsherkunft, bs.ZeitraumNummer, ref zrNr, this.afaMandant);
                                if (buchen != null)
                                {
                                    // In this method the capture number of a reversal is not
                                    // recorded anywhere.
                                    Nr = buchen.Buchen(pruef, 90, ref fehler);
                                    result = true;
                                }
                            }
                        }

                        // As in the transfer follow-up, result is never reset inside the loop.
                        // After the first posting, each later qualifying booking is removed
                        // together with the Wg number of the acquisition booking's capture.
                        if (result)
                        {
                            // 20.09.2017 WI 1191 -  Abschr  trotz Anlagenumb.
                            AccessDataManager.RemoveWgNummer(conMandWrite, wg.AnschaffungsbuchungHb.ZeitraumNummer,
                                wg.AnschaffungsbuchungHb.Buchungsherkunft, wg.AnschaffungsbuchungHb.Erfassungsnummer);
                            buchMgr.RemoveExisting(bs);
                        }

                    }
                }

                //Ggeen Konto nachdem Anlagenumbuchungen Erfassungen wegarchiviert wurden
                gkNr = AfaCalculator.PruefenArchivUebernahme(pool.Laufwerk, this.afaMandant, positionen, conMandWrite, conMandRead, k, b.AufwandErtrag >= Math.Round(b.AbgangRestbuchwert, 2), wg);
            }

            // gkNr was just recomputed by PruefenArchivUebernahme, with a flag that is true when
            // b.AufwandErtrag is at least AbgangRestbuchwert rounded to two places. Because gkNr
            // is passed by ref, the new counter-account also reaches the caller and is used for
            // the residual-value posting below.
            Nr = 0;
            bool hasAk = false;

            // The period containing b's date drives both the withdrawal check and the fallback for
            // the period number.
            zeitraum = afaMandant.ZeitraumCollection.GetZeitraumByDate(b.Buchungsdatum);
            if (zeitraum != null)
            {
                // The check looks for a withdrawal-against-hidden-reserves booking anywhere in
                // that period, in the commercial balance only.
                hasAk = wg.CheckHasBuchung(zeitraum.Beginn, zeitraum.Ende, AfaWgBuchungsart.EntnahmezuLasteStiller, BetrachtungBilanz.Handelsbilanz);
            }

            if (hasAk)
            {
                // When such a withdrawal exists and b already has capture records, the residual
                // value counts as posted. The method returns true without posting it a second
                // time.
                var afaBuchErfCol = pool.GetManager<AfaAfaBuchErfassungManager>()
                                        .LoadBuchungsHbErfassung<AfaAfaBuchErfassung>(new long[] { b.Id }, false);

                if (new List<AfaAfaBuchErfassung>(afaBuchErfCol).Count > 0)
                    return true;
            }

            // b's own period number is used when set. If it is 0, the number falls back to the
            // period found by date if that is a Vb period, otherwise to the Vb period found by
            // date; if neither exists it stays 0.
            zrNummer = b.ZeitraumNummer;
            if (zrNummer == 0)
            {
                if (zeitraum == null || !zeitraum.IsVbZeitaum)
                {
                    vbZr = afaMandant.ZeitraumCollection.GetVbZeitraumByDate(b.Buchungsdatum);
                    if (vbZr != null)
                        zrNummer = (int)vbZr.Nummer;
                }
                else
                {
                    zrNummer = (int)zeitraum.Nummer;
                }
            }

            // buchungsArt is still Abschreibung unless the loop reached a reversal step, in which
            // case it holds the origin of the last booking processed there.
            BuchenInstanzCreator.CreateBuchenInstanz(pool, ref ba, ref buchen, buchungsArt, zrNummer, ref zrNr, this.afaMandant);
            if (buchen != null)
            {
                //Zubuchung des AbgangRestbetrags
                pruef = "betrag=" + b.AbgangRestbuchwert.ToString("0.00") + " sh=H"
                    + " sts=99"
                    + " konto=" + k.Kontonummer.ToString()
                    + " gegenkonto=" + gkNr.ToString()
                    + " solmerex=" + wg.VbKostenstellenNr.ToString()
                    + " ktr=" + wg.VbKostentraegerNr.ToString()
                    + " datum=" + b.Buchungsdatum.ToShortDateString()
                    + " text='" + ("Abgang RBW " + wg.Bezeichnung) + "' KeinSteuerbilanzWert=1 "
                    ;

                // This posting always includes solmerex and ktr from wg, whatever HasKostenstellen
                // says. It also uses the asset account k directly, never KontoKalkAV.
                Nr = buchen.Buchen(pruef, 90, ref fehler);

                // The capture record links b to the new posting number and to the period number
                // chosen above, so a later call can detect it through the hasAk check.
                afaBuchErf = new AfaAfaBuchErfassung();
                afaBuchErf.AfaBuchung = b;
                afaBuchErf.Buchungsherkunft = buchungsArt;
                afaBuchErf.Erfassungsnummer = Nr;
                afaBuchErf.Zeitraumnummer = zrNummer;
                erfBuchMgr.InsertNew(afaBuchErf);

                string f = string.Join(";", fehler);
                result = true;
            }

            // Every path out of this method returns true, including the one where no posting
            // instance could be created.
            return true;
        }


        /// <summary>
        /// Saves the asset's Hb bookings. Each booking without an Id is inserted first, and each
        /// new or changed booking gets the bookings returned by BuchungenHbReorga re-derived in
        /// order. Every re-derived booking then serves as the basis for the next one.
        /// </summary>
        internal void UpdateAnlagBuchungen(AfaWirtschaftsgut wg, AfaZeitraum zr, AfaZeitraum anschaffungZr, AfaBuchungManager buchMgr)
        {
            bool exc = false;
            // When enumeration throws InvalidOperationException, for example because a List
            // changed during a foreach, the whole pass starts again from the first booking. The
            // loop ends only after a pass completes without that exception.
            while (!exc)
            {
                try
                {
                    foreach (AfaBuchung afaBuch in wg.BuchungenHb)
                    {
                        if (!afaBuch.Geloescht)
                        {
                            List<AfaBuchung> bCol = null;
                            // A booking with Id 0 is inserted before reorganisation so that it has
                            // an Id. The Id > 0 checks in the chain below depend on this.
                            if (afaBuch.Id == 0)
                            {
                                buchMgr.InsertNew(afaBuch);

                                // Reorganisation uses the period zr, the new booking and the
                                // fibuBuchung field. A null result means no follow-on booking
                                // needs updating.
                                bCol = wg.BuchungenHbReorga(zr, afaBuch, fibuBuchung);
                                if (bCol != null)
                                {
                                    // 15.09.2017 1039: Bei "Buchen Dialog" sind die vorhergehenden Buchungen bereits geupdatet
                                    AfaBuchung inhalt = afaBuch;
                                    // In this branch, follow-on bookings without an Id are skipped
                                    // rather than inserted.
                                    foreach (AfaBuchung bw in bCol)
                                    {
                                        if (bw.Id > 0)
                                        {
                                            // Each booking is recalculated from inhalt, which
                                            // starts as the new booking and then becomes the
                                            // previously processed booking. This carries values
                                            // down the chain in list order.
                                            UpdateAfaBuchung(bw, inhalt, zr, anschaffungZr, wg.AnschaffungsbuchungHb);
                                            // A booking that is flagged deleted after
                                            // recalculation is removed from storage instead of
                                            // being saved.
                                            if (bw.Geloescht)
                                            {
                                                buchMgr.RemoveExisting(bw);
                                            }
                                            else if (bw.Changed)
                                            {
                                                buchMgr.UpdateExisting(bw);
                                                bw.Changed = false;
                                            }
                                            inhalt = bw;
                                        }
                                    }
                                }
                                // Clearing Changed after the insert keeps the check below from
                                // reorganising the same new booking a second time.
                                afaBuch.Changed = false;

                            }

                            // An existing booking with pending changes has its follow-on bookings
                            // re-derived the same way, and is itself saved afterwards.
                            if (afaBuch.Changed)
                            {
                                bCol = wg.BuchungenHbReorga(zr, afaBuch, fibuBuchung);
                                if (bCol != null)
                                {
                                    AfaBuchung inhalt = afaBuch;

                                    foreach (AfaBuchung bw in bCol)
                                    {
                                        // 15.09.2017 1039: Update der Buchungen während der Bearbeitung in CollectionMode.Edit
                                        if (bw.Id == 0)
                                        {
                                            // Inserting here gives the booking an Id, so it passes
                                            // the next check and is recalculated in the same pass.
                                            buchMgr.InsertNew(bw);
                                        }

                                        if (bw.Id > 0)
                                        {
                                            // When the reorganised list contains the starting
                                            // booking itself, its predecessor in the collection is
                                            // used as the basis instead, so a booking is never
                                            // recalculated from itself.
                                            if (bw.Id == inhalt.Id)
                                            {
                                                inhalt = wg.BuchungHbCollection.GetBuchungAtVorigemIndex(inhalt);
                                            }

                                            UpdateAfaBuchung(bw, inhalt, zr, anschaffungZr, wg.AnschaffungsbuchungHb);
                                            if (bw.Changed)
                                            {
                                                buchMgr.UpdateExisting(bw);
                                                bw.Changed = false;
                                            }
                                            inhalt = bw;
                                        }
                                    }
                                }
                                // The changed booking is saved, but its Changed flag is not
                                // cleared here.
                                buchMgr.UpdateExisting(afaBuch);

                            }
                        }
                    }
                    // Only a complete pass without an exception reaches this point and ends the
                    // retry loop.
                    exc = true;
                }
                catch (InvalidOperationException)
                {
                }
            }
        }
        /// <summary>
        /// Works like UpdateAnlagBuchungen on the asset's tax-balance (Sb) bookings, using the EStG
        /// booking manager and BuchungenSbReorga. One difference: for a reserve release dated after
        /// fibuBuchung, the chain starts from the booking returned by LetzteBuchungSbOhneBa for the
        /// period end. Deleted flags after recalculation do not lead to removal here.
        /// </summary>
        internal void UpdateAnlagBuchungenSb(AfaWirtschaftsgut wg, AfaZeitraum zr, AfaZeitraum anschaffungZr, AfaBuchungEStGManager buchMgr)
        {
            bool exc = false;
            // bCol is declared outside the retry loop, but it is reassigned before every use, so a
            // value left over from an aborted pass is never read.
            List<AfaBuchungEStG> bCol = null;

            // Retries the whole pass after an InvalidOperationException, in the same way as the Hb
            // variant.
            while (!exc)
            {
                try
                {
                    foreach (AfaBuchungEStG afaBuch in wg.BuchungSbCollection)
                    {
                        if (!afaBuch.Geloescht)
                        {
                            // New bookings are inserted first to obtain an Id. Follow-on bookings
                            // without an Id are then skipped in this branch.
                            if (afaBuch.Id == 0)
                            {
                                buchMgr.InsertNew(afaBuch);

                                bCol = wg.BuchungenSbReorga(zr, afaBuch, fibuBuchung);
                                if (bCol != null)
                                {
                                    // 20.12.2017: 1730: Ruecklageauflösung Zeitpunkt
                                    AfaBuchungEStG inhalt = afaBuch;
                                    // When the booking is a reserve release dated later than
                                    // fibuBuchung, the chain's basis is replaced by the result of
                                    // LetzteBuchungSbOhneBa for zr's end date and that booking
                                    // type.
                                    if (inhalt != null && inhalt.AfaBuchungsart == AfaWgBuchungsart.Ruecklageauflsung && fibuBuchung.Datum < inhalt.Buchungsdatum)
                                    {
                                        inhalt = wg.LetzteBuchungSbOhneBa(zr.Ende, AfaWgBuchungsart.Ruecklageauflsung);
                                    }

                                    foreach (AfaBuchungEStG bw in bCol)
                                    {
                                        if (bw.Id > 0)
                                        {
                                            // Each follow-on booking is recalculated from inhalt
                                            // against the Sb acquisition booking and saved only if
                                            // the recalculation marked it changed.
                                            UpdateAfaBuchungSB(bw, inhalt, zr, anschaffungZr, wg.AnschaffungsbuchungSb);
                                            if (bw.Changed)
                                            {
                                                buchMgr.UpdateExisting(bw);
                                                bw.Changed = false;
                                            }
                                            inhalt = bw;
                                        }
                                    }
                                }
                                // Clearing Changed after inserting keeps the changed-booking
                                // branch below from processing the same booking again in this
                                // pass.
                                afaBuch.Changed = false;

                            }

                            if (afaBuch.Changed)
                            {
                                // Existing changed bookings are reorganised with the same basis
                                // rule for reserve releases as new bookings.
                                bCol = wg.BuchungenSbReorga(zr, afaBuch, fibuBuchung);
                                if (bCol != null)
                                {
                                    // 20.12.2017: 1730: Ruecklageauflösung Zeitpunkt
                                    AfaBuchungEStG inhalt = afaBuch;
                                    if (inhalt != null && inhalt.AfaBuchungsart == AfaWgBuchungsart.Ruecklageauflsung && fibuBuchung.Datum < inhalt.Buchungsdatum)
                                    {
                                        inhalt = wg.LetzteBuchungSbOhneBa(zr.Ende, AfaWgBuchungsart.Ruecklageauflsung);
                                    }

                                    foreach (AfaBuchungEStG bw in bCol)
                                    {
                                        // Follow-on bookings without an Id are inserted in this
                                        // branch so the next check recalculates them in the same
                                        // pass.
                                        if (bw.Id == 0)
                                        {
                                            buchMgr.InsertNew(bw);
                                        }

                                        if (bw.Id > 0)
                                        {
                                            // When the starting booking appears in the list, its
                                            // predecessor in the Sb collection becomes the basis,
                                            // so no booking is recalculated from itself.
                                            if (bw.Id == inhalt.Id)
                                            {
                                                inhalt = wg.BuchungSbCollection.GetBuchungAtVorigemIndex(inhalt);
                                            }

                                            UpdateAfaBuchungSB(bw, inhalt, zr, anschaffungZr, wg.AnschaffungsbuchungSb);
                                            if (bw.Changed)
                                            {
                                                buchMgr.UpdateExisting(bw);
                                                bw.Changed = false;
                                            }
                                            inhalt = bw;
                                        }
                                    }
                                }

                                // The changed booking itself is saved after its follow-on
                                // bookings, and its Changed flag stays set.
                                buchMgr.UpdateExisting(afaBuch);
                            }
                        }
                    }
                    // Reached only after a full pass without an exception, which ends the retry
                    // loop.
                    exc = true;
                }
                catch (InvalidOperationException)
                {
                }
            }
        }

    }
}
