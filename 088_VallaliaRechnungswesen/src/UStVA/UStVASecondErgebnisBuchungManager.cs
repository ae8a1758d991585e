/*
 * Posts the result of a submitted VAT advance return (UStVA) or special prepayment (SVZ) as a
 * ledger entry, and reverses such entries. Each posting method loads the return by its ELSTER pool
 * id, checks the client's settings and accounts, and reads the result value from the stored ELSTER
 * lines. For a correction, it may first reverse the posting of a deleted earlier return for the
 * same period. It then builds the booking in CreateUStVAErgebnisBuchung, posts it through
 * ExternBuchungManager and saves the new posting id in the return's ErgebnisbuchungId.
 * StornoUStVAErgebnis later reads that id to post a negated copy, and ResetMeldungMitStornoBuchung
 * resets returns inside a transaction and reverses their postings.
 */
using Vallalia.Fibu.Voranmeldung.Models;
using Vallalia.Rechnungswesen;
using DrariRia;
using Vallalia.Steuern;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text.Json;
using System.Threading;

namespace Vallalia.Rechnungswesen.UStVA
{
    /// <summary>
    /// Stateless helpers: every method works only on the ManagerPool passed in, and nothing is
    /// cached between calls.
    /// </summary>
    public static class UStVASecondErgebnisBuchungManager
    {
        /// <summary>
        /// Bucht den Zahllast-Betrag (in der Regel neu berechnet) der UStVA als Ergebnisbuchung
        /// </summary>
        public static bool BuchenUStVAErgebnis(ManagerPool pool, long elsterPoolId, out List<string> fehler, CancellationToken cancellationToken = default)
        {
            if (pool == null)
                throw new ArgumentNullException(nameof(pool));


            // Only zero is rejected here; any other id goes on to the lookup below.
            if (elsterPoolId == 0)
                throw new ArgumentException("elsterPoolId darf nicht 0 sein", nameof(elsterPoolId));

            fehler = new List<string>();

            // The return is found through its ELSTER pool id, not its own Id, which is used
            // further down.
            var meldung = pool.GetManager<UStVASecondMeldungManager>().LoadMeldungPerElsterId(elsterPoolId);
            if (meldung == null)
            {
                fehler.Add($"Es konnte keine UStVASecondMeldung zur ElsterPoolId {elsterPoolId} gefunden werden.");
                return false;
            }

            // The dictionary is loaded for this single client id; if the key is missing, the
            // method reports an error and stops.
            if (!pool.GetManager<MandantManager>().LoadMandantDict<Mandant>(new[] { meldung.MandantId }).TryGetValue(meldung.MandantId, out var mand))
            {
                fehler.Add($"Es konnte keine Mandant mit der Id {meldung.MandantId} gefunden werden.");
                return false;
            }

            // UStVAVerbuchung is the client's opt-in for automatic result posting; without it
            // nothing is posted and false is returned.
            if (!mand.UStVAVerbuchung)
            {
                fehler.Add($"Für den Mandanten {mand.Nummer} wurde die autom. Ergebnisvebuchung nicht gewählt.");
                return false;
            }

            // The line definitions depend on the year, so the return's VAJahr picks the set
            // holding the Kennziffer numbers.
            var models = UStVaZeilen.GetUStVaZeilen((int)meldung.VAJahr);
            if (models == null)
            {
                fehler.Add($"Die UStVA-Zeilen für das Jahr {meldung.VAJahr} konnten nicht geladen werden.");
                return false;
            }

            // KzZahllast names the Kennziffer whose stored value is the payable amount.
            var elsterModell = models.KzZahllast;
            if (elsterModell == null)
            {
                fehler.Add($"Die Kennziffer für das Ergebnis (Zahllast) konnte nicht geladen werden.");
                return false;
            }

            // This header row groups the stored values for the pool id; its Id is the key for the
            // single lines read below.
            var ustva = pool.GetManager<ElsterWerteUstvaManager>().LoadElsterUstvaZeile(elsterPoolId);
            if (ustva == null)
            {
                fehler.Add($"ElsterWerteUstva konnte für die ElsterPoolId {elsterPoolId} nicht geladen werden.");
                return false;
            }

            var anmeldungErgebnis = 0.0m;

            // If no line exists for the payable Kennziffer, the result stays 0 instead of failing,
            // which differs from the SVZ path.
            var ergebnisZeile = pool.GetManager<ElsterWerteUstvaZeilenManager>().LoadElsterUstvaZeile((int)elsterModell.Kennziffer, ustva.Id);
            if (ergebnisZeile != null)
            {
                anmeldungErgebnis = ergebnisZeile.Wert;
            }

            // BearbeitbareKz holds a JSON list of the editable Kennziffern with their selection
            // state.
            var manuelleKenzziffern = JsonSerializer.Deserialize<List<UStVASecondMeldungManuelleKz>>(meldung.BearbeitbareKz);
            var manuelleErgebnisKzBerichtigte = manuelleKenzziffern.FirstOrDefault(x => x.Kz == models.KzBerichtigteAnmeldung.Kennziffer);
            // A selected entry for the corrected-return Kennziffer marks this return as a
            // correction of an earlier one for the same period.
            if (manuelleErgebnisKzBerichtigte.IsSelected)
            {
                // The earlier return must match client, year, type, rhythm and period, be flagged
                // Geloescht and differ from this return; the one with the latest Meldedatum wins.
                var vorgaengerMeldung = pool.GetManager<UStVASecondMeldungManager>()
                    .LoadListUebertrageneMeldungen(meldung.MandantId, (int)meldung.VAJahr, meldung.Meldeart, true)
                    .Where(x => x.VAJahr == meldung.VAJahr && x.VARhythmus == meldung.VARhythmus && x.VAZeitraum == meldung.VAZeitraum && x.Geloescht && x.Id != meldung.Id)
                    .OrderByDescending(x => x.Meldedatum).FirstOrDefault();

                // The previous posting is only reversed if that return has an ELSTER id and a
                // stored posting id. This reversal replaces the fehler list, and if it fails or
                // reports errors, nothing new is posted.
                if (vorgaengerMeldung != null && vorgaengerMeldung.ElsterPoolId > 0 && vorgaengerMeldung != null && vorgaengerMeldung.ErgebnisbuchungId > 0)
                {
                    if (!StornoUStVAErgebnis(pool, vorgaengerMeldung.ElsterPoolId, true, out fehler) || fehler.Count > 0)
                        return false;
                }
            }


            // The account set comes from the client; the checks below require the counter account
            // plus the account matching the sign of the result.
            var uStVAKonten = pool.GetManager<UStVAKontenManager>().GetUStVAKonten(mand);
            if (uStVAKonten.GegenkontoId == 0)
            {
                fehler.Add("UStVA-Gegenkonto nicht belegt.");
                return false;
            }

            // A positive result needs the liability account; zero or a negative result is checked
            // against the receivable account.
            if (anmeldungErgebnis > 0)
            {
                if (uStVAKonten.KontoVerbindlichkeitId == 0)
                {
                    fehler.Add("UStVA-Konto Verbindlichkeit nicht belegt.");
                    return false;
                }
            }
            else if (uStVAKonten.KontoForderungId == 0)
            {
                fehler.Add("UStVA-Konto Forderungen nicht belegt.");
                return false;
            }

            // No SVZ settings are passed, because the UStVA branch of the builder does not read
            // them.
            var body = CreateUStVAErgebnisBuchung(pool, uStVAKonten, anmeldungErgebnis, meldung, null, out var bodyFehler, cancellationToken);
            if (body == null)
            {
                // The builder reports a single message, which is added to the list.
                fehler.Add(bodyFehler);
                return false;
            }

            using (var manager = new ExternBuchungManager(pool))
            {
                // Typ and TypBetrag are set here rather than in the builder, marking the entry as
                // a normal posting.
                body.Typ = BuchungBilanzTypen.Buchung;
                body.TypBetrag = BuchungswertKennzeichen.Normal;
                // Buchen replaces fehler with its own list, so callers must read posting messages
                // from fehler; the method returns true from this point on.
                var rst = manager.Buchen(mand.Id, Buchungsquellen.UStVASecond_Ergebnisüberführung, body, false, out fehler);

                // Only the first created posting id is kept; 0 means nothing was posted, and
                // StornoUStVAErgebnis then treats the return as having nothing to reverse.
                meldung.ErgebnisbuchungId = rst.Any() ? rst.First().Id : 0;
            }

            // Saves ErgebnisbuchungId so that a later reversal can find the posting.
            pool.GetManager<UStVASecondMeldungManager>().UpdateExisting(meldung);

            return true;
        }

        /// <summary>
        /// Bucht den Zahllast-Betrag (in der Regel neu berechnet) der SVZ als Ergebnisbuchung
        /// </summary>
        public static bool BuchenSVZErgebnis(ManagerPool pool, long elsterPoolId, out List<string> fehler, CancellationToken cancellationToken = default)
        {
            if (pool == null)
                throw new ArgumentNullException(nameof(pool));

            if (elsterPoolId == 0)
                throw new ArgumentException("elsterPoolId darf nicht 0 sein", nameof(elsterPoolId));

            fehler = new List<string>();

            var meldung = pool.GetManager<UStVASecondMeldungManager>()
                .LoadMeldungPerElsterId(elsterPoolId);
            if (meldung == null)
            {
                fehler.Add($"Es konnte keine UStVASecondMeldung SVZ zur ElsterPoolId {elsterPoolId} gefunden werden.");
                return false;
            }

            if (!pool.GetManager<MandantManager>().LoadMandantDict<Mandant>(new[] {meldung.MandantId})
                .TryGetValue(meldung.MandantId, out var mand))
            {
                fehler.Add($"Es konnte keine Mandant mit der Id {meldung.MandantId} gefunden werden.");
                return false;
            }

            if (!mand.UStVAVerbuchung)
            {
                fehler.Add($"Für den Mandanten {mand.Nummer} wurde die autom. Ergebnisvebuchung nicht gewählt.");
                return false;
            }

            // The SVZ settings are keyed by the return's own Id and supply Berichtigung,
            // VAJahrZiel and VAJahrQuelle for the booking.
            var uStVASecond = pool.GetManager<UStVASecondSVZManager>().LoadUStVASecondSVZ(meldung.Id, cancellationToken);
            if (uStVASecond == null)
            {
                fehler.Add($"Es konnten keine UStVASecondSVZ-Einstellungen zur Meldung {meldung.Id} gefunden werden");
                return false;
            }

            var models = SVZZeilen.GetSVZZeilen((int)meldung.VAJahr);
            if (models == null)
            {
                fehler.Add($"Die SVZ-Zeilen für das Jahr {meldung.VAJahr} konnten nicht geladen werden.");
                return false;
            }

            // KzElftel names the Kennziffer holding the one-eleventh amount that becomes the
            // posting value.
            var elsterModell = models.KzElftel;
            if (elsterModell == null)
            {
                fehler.Add($"Die Kennziffer für das Ergebnis (1/11) konnte nicht geladen werden.");
                return false;
            }

            var ustva = pool.GetManager<ElsterWerteUstvaManager>().LoadElsterUstvaZeile(elsterPoolId);
            if (ustva == null)
            {
                fehler.Add($"ElsterWerteUstva konnte für die ElsterPoolId {elsterPoolId} nicht geladen werden.");
                return false;
            }

            var ergebnisZeile =
                pool.GetManager<ElsterWerteUstvaZeilenManager>().LoadElsterUstvaZeile((int)elsterModell.Kennziffer, ustva.Id);
            // Unlike the UStVA path, a missing result line here ends the method with an error.
            if (ergebnisZeile == null)
            {
                fehler.Add($"Es konnte keine Ergebniszeile zur Kennziffer {elsterModell.Kennziffer} gefunden werden.");
                return false;
            }


            // In this path a correction is flagged in the SVZ settings, not in the JSON list of
            // editable Kennziffern.
            if (uStVASecond.Berichtigung)
            {
                var vorgaengerMeldung = pool.GetManager<UStVASecondMeldungManager>()
                    .LoadListUebertrageneMeldungen(meldung.MandantId, (int)meldung.VAJahr, meldung.Meldeart, true)
                    .Where(x => x.VAJahr == meldung.VAJahr && x.VARhythmus == meldung.VARhythmus && x.VAZeitraum == meldung.VAZeitraum && x.Geloescht && x.Id != meldung.Id)
                    .OrderByDescending(x => x.Meldedatum).FirstOrDefault();

                if (vorgaengerMeldung != null && vorgaengerMeldung.ElsterPoolId > 0 && vorgaengerMeldung != null && vorgaengerMeldung.ErgebnisbuchungId > 0)
                {
                    // Reversal uses the same predecessor filter as the UStVA path; the fehler list
                    // it sets is replaced later by the one from Buchen.
                    StornoUStVAErgebnis(pool, vorgaengerMeldung.ElsterPoolId, true, out fehler);
                }
            }

            
            var uStVAKonten = pool.GetManager<UStVAKontenManager>().GetUStVAKonten(mand);
            // SVZ postings need their own counter account, GegenkontoSVZId, instead of
            // GegenkontoId.
            if (uStVAKonten.GegenkontoSVZId == 0)
            {
                fehler.Add("SVZ-Gegenkonto nicht belegt.");
                return false;
            }

            // Same sign rule as the UStVA path: a positive value needs the liability account,
            // otherwise the receivable account.
            if (ergebnisZeile.Wert > 0)
            {
                if (uStVAKonten.KontoVerbindlichkeitId == 0)
                {
                    fehler.Add("UStVA-Konto Verbindlichkeit nicht belegt.");
                    return false;
                }
            }
            else if (uStVAKonten.KontoForderungId == 0)
            {
                fehler.Add("UStVA-Konto Forderungen nicht belegt.");
                return false;
            }


            // The SVZ settings are passed because the builder takes the posting year and the
            // source fiscal year from them.
            var body = CreateUStVAErgebnisBuchung(pool, uStVAKonten, ergebnisZeile.Wert, meldung, uStVASecond, out var bodyFehler, cancellationToken);
            if (body == null)
            {
                fehler.Add(bodyFehler);
                return false;
            }

            using (var manager = new ExternBuchungManager(pool))
            {
                body.Typ = BuchungBilanzTypen.Buchung;
                body.TypBetrag = BuchungswertKennzeichen.Normal;
                var rst = manager.Buchen(mand.Id, Buchungsquellen.UStVASecond_Ergebnisüberführung, body, false, out fehler);

                meldung.ErgebnisbuchungId = rst.Any() ? rst.First().Id : 0;
            }

            pool.GetManager<UStVASecondMeldungManager>().UpdateExisting(meldung);

            return true;
        }

        
        /// <summary>
        /// Overload without a token, so it can be passed where this signature is expected; it
        /// forwards a default token.
        /// </summary>
        public static bool StornoUStVAErgebnis(ManagerPool pool, long elsterPoolId, bool korrektur, out List<string> fehler)
        {
            return StornoUStVAErgebnis(pool, elsterPoolId, korrektur, out fehler, default);
        }

        public static bool StornoUStVAErgebnis(ManagerPool pool, long elsterPoolId, bool korrektur,
            out List<string> fehler, CancellationToken cancellationToken = default)
        {
            if (pool == null)
                throw new ArgumentNullException(nameof(pool));


            if (elsterPoolId == 0)
                throw new ArgumentException("elsterPoolId darf nicht 0 sein", nameof(elsterPoolId));
       
            // Only exceptions thrown while cancellation is requested are turned into
            // OperationCanceledException; all others propagate unchanged.
            try
            {
                fehler = new List<string>();

                var meldung = pool.GetManager<UStVASecondMeldungManager>().LoadMeldungPerElsterId(elsterPoolId);
                if (meldung == null)
                {
                    fehler.Add($"Es konnte keine UStVASecondMelund zur ElsterPoolId {elsterPoolId} gefunden werden.");
                    return false;
                }

                // A return without a stored posting id counts as already reversed and reports
                // success.
                if (meldung.ErgebnisbuchungId == 0)
                    return true;
                cancellationToken.ThrowIfCancellationRequested(); // Can take a while. Check for cancellation request
                var ergebnisBuchung =
                    pool.GetManager<BuchungBilanzBaseManager>()
                        .LoadFull<BuchungBilanzBase>(meldung.ErgebnisbuchungId, cancellationToken);
                // The list is created again, so fehler is empty before the posting checks.
                fehler = new List<string>();
                if (ergebnisBuchung == null)
                {
                    fehler.Add($"Es wurde keine BuchungBilanz mit der Id {meldung.ErgebnisbuchungId} gefunden.");
                    return false;
                }

                // The reversal copies document date, number and both accounts from the original
                // entry and prefixes its text with "Storno".
                var body = new ExternBuchungArgs()
                {
                    Belegdatum = ergebnisBuchung.Belegdatum,
                    BelegNr = ergebnisBuchung.Belegnummer,
                    GKonto = ergebnisBuchung.GKonto,
                    Konto = ergebnisBuchung.Konto,
                    Text = $"Storno {ergebnisBuchung.Zusatztext}",
                };

                if (korrektur)
                {
                    // Corrections get a suffix so the reversal text shows that a new return
                    // replaced the old one.
                    body.Text += " wegen Korrekturmeldung";
                }

                body.Enhanced.Buchungscode = Buchungscodes.Buchungsart_10_UStVA_und_ZM;
                // The amount is negated while Soll/Haben stays the same, so an original 1500 on
                // Haben is reversed by -1500 on Haben.
                body.Betrag = decimal.Zero - ergebnisBuchung.Betrag;
                body.SollHaben = ergebnisBuchung.SollHaben;

                using (var manager = new ExternBuchungManager(pool))
                {
                    body.Typ = BuchungBilanzTypen.Buchung;
                    body.TypBetrag = BuchungswertKennzeichen.Normal;
                    // The posting goes to the return's MandantId; ErgebnisbuchungId on the return
                    // is not changed here.
                    manager.Buchen(meldung.MandantId, Buchungsquellen.UStVASecond_Ergebnisüberführung, body, false,
                        out fehler);
                }

                return true;
            }
            catch when (cancellationToken.IsCancellationRequested)
            {
                throw new OperationCanceledException(cancellationToken);
            }
        }

        /// <summary>
        /// Builds the booking arguments from the return type and the sign of the result; returns
        /// null with a message when the SVZ fiscal year can't be ensured or the type is unknown.
        /// </summary>
        private static ExternBuchungArgs CreateUStVAErgebnisBuchung(ManagerPool pool,
            UStVAKonten uStVAKonten, decimal ergebnis, UStVASecondMeldung meldung, UStVASecondSVZ uStVASecond,
            out string fehler, CancellationToken cancellationToken)
        {
            fehler = string.Empty;
            var body = new ExternBuchungArgs();
            // UStVA bookings are dated on VAKlardatum, and the document number uses its month and
            // two-digit year.
            if (meldung.Meldeart == UStVAFormularArt.UStVA)
            {
                body.Belegdatum = meldung.VAKlardatum;
                body.BelegNr = $"USTVA {meldung.VAKlardatum:MMyy}";
                // The loaded account object is used when present, otherwise only its id is set.
                if (uStVAKonten.Gegenkonto != null)
                    body.GKonto = (Konto)uStVAKonten.Gegenkonto;
                else
                    body.GKontoId = uStVAKonten.GegenkontoId;

                body.Enhanced.Buchungscode = Buchungscodes.Buchungsart_10_UStVA_und_ZM;

                // Zero counts as payable here, so a result of 0 becomes a Haben entry on the
                // liability account.
                if (ergebnis >= 0)
                {
                    body.Betrag = ergebnis;
                    body.SollHaben = SollHabenKennzeichen.Haben;

                    if (uStVAKonten.KontoVerbindlichkeit != null)
                        body.Konto = uStVAKonten.KontoVerbindlichkeit;
                    else
                        body.KontoId = uStVAKonten.KontoVerbindlichkeitId;

                    // Monthly returns show period/year, yearly returns show the year only, and
                    // other rhythms map VAZeitraum 1 to 4 to Roman quarter numbers; any other
                    // period leaves Text unset.
                    if (meldung.VARhythmus == UStVARhythmus.Monat)
                        body.Text = $"UStVA-Verbindlichkeit {meldung.VAZeitraum}/{meldung.VAJahr}";
                    else if (meldung.VARhythmus == UStVARhythmus.Jahr)
                        body.Text = $"UStVA-Verbindlichkeit {meldung.VAJahr}";
                    else
                    {
                        switch (meldung.VAZeitraum)
                        {
                            case 1:
                                body.Text = $"UStVA-Verbindlichkeit Quartal I/{meldung.VAJahr}";
                                break;
                            case 2:
                                body.Text = $"UStVA-Verbindlichkeit Quartal II/{meldung.VAJahr}";
                                break;
                            case 3:
                                body.Text = $"UStVA-Verbindlichkeit Quartal III/{meldung.VAJahr}";
                                break;
                            case 4:
                                body.Text = $"UStVA-Verbindlichkeit Quartal IV/{meldung.VAJahr}";
                                break;
                        }
                    }
                }
                else
                {
                    // A refund is posted as a positive amount on Soll: a result of -200 becomes
                    // 200 on the receivable account.
                    body.Betrag = 0 - ergebnis;
                    body.SollHaben = SollHabenKennzeichen.Soll;

                    if (uStVAKonten.KontoForderung != null)
                        body.Konto = uStVAKonten.KontoForderung;
                    else
                        body.KontoId = uStVAKonten.KontoForderungId;

                    if (meldung.VARhythmus == UStVARhythmus.Monat)
                        body.Text = $"UStVA-Forderung {meldung.VAZeitraum}/{meldung.VAJahr}";
                    else if (meldung.VARhythmus == UStVARhythmus.Jahr)
                        body.Text = $"UStVA-Forderung  {meldung.VAJahr}";
                    else
                    {
                        switch (meldung.VAZeitraum)
                        {
                            case 1:
                                body.Text = $"UStVA-Forderung Quartal I/{meldung.VAJahr}";
                                break;
                            case 2:
                                body.Text = $"UStVA-Forderung Quartal II/{meldung.VAJahr}";
                                break;
                            case 3:
                                body.Text = $"UStVA-Forderung Quartal III/{meldung.VAJahr}";
                                break;
                            case 4:
                                body.Text = $"UStVA-Forderung Quartal IV/{meldung.VAJahr}";
                                break;
                        }
                    }
                }
            }
            else if (meldung.Meldeart == UStVAFormularArt.Sondervorauszahlung)
            {
                // SVZ bookings are dated January 1 of the target year, so a fiscal year covering
                // that day must exist or be created from the source year.
                body.Belegdatum = new DateTime((int)uStVASecond.VAJahrZiel, 1, 1);
                if (!CheckCreateWirtschaftsjahr(pool, meldung.MandantId, uStVASecond.VAJahrQuelle, body.Belegdatum))
                {
                    fehler = $"Bei der Erstellung des Wirtschaftsjahres {body.Belegdatum.Year} ist ein Fehler aufgetreten.";
                    return null;
                }

                body.BelegNr = $"SVZ {uStVASecond.VAJahrZiel}";
                // The SVZ branch sets account objects directly, without the id fallback used for
                // UStVA, and always posts on Haben to the liability account.
                body.GKonto = (Konto)uStVAKonten.GegenkontoSVZ;
                body.Text = $"Sondervorauszahlung UStVA {uStVASecond.VAJahrZiel}";
                body.Enhanced.Buchungscode = Buchungscodes.Buchungsart_10_UStVA_und_ZM;
                body.Betrag = ergebnis;
                body.SollHaben = SollHabenKennzeichen.Haben;
                body.Konto = uStVAKonten.KontoVerbindlichkeit;
            }
            else
            {
                // Any other Meldeart stops the posting with a message and null.
                fehler = $"Meldeart {meldung.Meldeart} unbekannt.";
                return null;
            }

            return body;
        }

        /// <summary>
        /// Returns true if a fiscal year already covers the date; otherwise it tries to create the
        /// year after the one containing December 31 of quellJahr.
        /// </summary>
        private static bool CheckCreateWirtschaftsjahr(ManagerPool pool, long mandantid, int quellJahr, DateTime date)
        {
            var wjManager = pool.GetManager<WirtschaftsjahrManager>();

            var wjs = wjManager.LoadMandantWirtschaftsjahre(mandantid);

            var nextWj = wjs.Values.FirstOrDefault(x => x.Beginndatum <= date && x.Endedatum >= date);
            if (nextWj != null)
                return true;

            // Without a fiscal year covering the last day of the source year there is nothing to
            // copy, so the check fails.
            var quellWj = wjs.Values.FirstOrDefault(x => x.Beginndatum <= new DateTime(quellJahr, 12, 31) && x.Endedatum >= new DateTime(quellJahr, 12, 31));
            if (quellWj == null)
                return false;

            // The new year starts the day after the source year ends and runs twelve months; if
            // the source ended on a month's last day, the end moves to that month's last day, so a
            // source ending on February 28 ends on February 29 when the next February has 29 days.
            var startNew = quellWj.Endedatum.Date.AddDays(1);
            var endNew = quellWj.Endedatum.AddMonths(12);
            if (quellWj.Endedatum.Day == DateTime.DaysInMonth(quellWj.Endedatum.Year, quellWj.Endedatum.Month))
                endNew = new DateTime(endNew.Year, endNew.Month, DateTime.DaysInMonth(endNew.Year, endNew.Month));

            // The account assignments are loaded before the new year is built from quellWj.
            if (!quellWj.MandantKontenzuordnungenLoaded)
                wjManager.LoadMandantKontenzuordnungen(new[] {quellWj});

            nextWj = new Wirtschaftsjahr(quellWj)
            {
                Beginndatum = startNew,
                Endedatum = endNew,
            };

            // If the source year used Ist-Versteuerung, the new year gets Soll-Versteuerung with
            // VersteuerungAb set to DateTime.MinValue.
            if (quellWj.Versteuerungsart == Versteuerungsart.IstVersteuerung)
            {
                nextWj.Versteuerungsart = Versteuerungsart.SollVersteuerung;
                nextWj.VersteuerungAb = DateTime.MinValue;
            }

            //Prüfen, dass keine Überschneidungen mit bestehenden Wj entstehen
            if (wjs.Values.Any(x =>
                nextWj.Beginndatum <= x.Beginndatum && nextWj.Endedatum >= x.Beginndatum ||
                nextWj.Beginndatum <= x.Endedatum && nextWj.Endedatum >= x.Endedatum ||
                nextWj.Beginndatum >= x.Beginndatum && nextWj.Endedatum <= x.Endedatum ||
                x.Beginndatum >= nextWj.Beginndatum && x.Endedatum <= nextWj.Endedatum))
            {
                // The four conditions catch an existing year overlapping the new one at its start
                // or end, or either range lying inside the other; any overlap stops the creation.
                return false;
            }

            // The new fiscal year is saved only after the overlap check has passed.
            wjManager.SaveOrRemoveWirtschaftsjahr(nextWj);

            return true;
        }

        public static bool ResetMeldungMitStornoBuchung(ManagerPool pool, IEnumerable<long> meldungIds,
            out List<string> fehler)
        {
            // Default overload: the earlier return is reactivated when a return is reset.
            return ResetMeldungMitStornoBuchung(pool, meldungIds, true, out fehler);
        }

        public static bool ResetMeldungMitStornoBuchung(ManagerPool pool, IEnumerable<long> meldungIds, bool reactivateVorMeldung,
            out List<string> fehler)
        {
            if (pool == null)
                throw new ArgumentNullException(nameof(pool));

            if (meldungIds == null)
                throw new ArgumentNullException(nameof(meldungIds));

            fehler = new List<string>();

            // An empty id list succeeds at once, without starting a transaction.
            if (!meldungIds.Any())
                return true;

            // All resets and reversals run in one transaction; trans may be null, hence the
            // conditional Commit.
            using (var trans = pool.StartTransaction())
            {
                // Distinct makes sure a duplicate id is reset only once.
                foreach (var meldungId in meldungIds.Distinct())
                {
                    // A positive value from ResetMeldung is used as the ELSTER pool id whose
                    // result posting is reversed, without the correction suffix.
                    var storno = pool.GetManager<UStVASecondMeldungManager>().ResetMeldung(meldungId, false, reactivateVorMeldung);
                    if (storno > 0)
                    {
                        StornoUStVAErgebnis(pool, storno, false, out fehler);
                        // The first reversal that reports messages ends the loop with false before
                        // Commit is reached.
                        if (fehler.Count>0)
                        {
                            return false;
                        }
                    }
                }
                // Commit runs only after every distinct id was reset and reversed without
                // messages.
                trans?.Commit();
            }

            return true;
        }
    }
}
