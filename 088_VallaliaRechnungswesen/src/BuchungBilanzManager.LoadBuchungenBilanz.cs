/*
 * Loads balance bookings (BuchungBilanz) from the database by booking number, by id, by a set of
 * ids, or by client with one fiscal year or a date range. The id-based core loads the base records
 * through LoadList and groups them by MandantId and WirtschaftsjahrId. It then raises
 * OnBeforeLoadBuchungswerte once, so handlers can set which optional data to load. For each group
 * it loads Teilbuchungen, the enabled optional data and the Zusatzbeträge. The range overloads
 * check their input, turn the dates into fiscal year ids via the WirtschaftsjahrManager and pass
 * those to the generic overload that takes year ids and dates.
 */
using System;
using System.Collections.Generic;
using Vallalia.Data;
using Vallalia.Exceptions;
using Vallalia.BusinessObjects.Appelle;
using Vallalia.BusinessObjects.Wirtschaftsguter;
using System.Data.Common;
using Vallalia.DALC;
using Vallalia.Buchen.BusinessObjects;
using Vallalia.BusinessObjects.ANLAGE_R;
using Vallalia.BusinessObjects.Steuern;
using DrariRia.Connector;
using static Vallalia.Data.VallaliaSQLValues;
using Vallalia.ComponentModel;
using System.Collections;
using Vallalia.Exceptions.ANLAGE_R;
using Vallalia.Rechnungswesen.UStVA.UStKorrektur;
using System.Threading;
using Vallalia.BusinessObjects.AktiveDokumente;
using Vallalia.BusinessObjects.Buchhaltung.Verbuchung;
using Vallalia.Rechnungswesen.BusinessLogic;
using Vallalia.Rechnungswesen.BusinessLogic.BuchungBilanz;
using Vallalia.Portal.Communicator.Ocr;
using four_eye;
using Vallalia.Rechnungswesen.Billing;

namespace Vallalia.Rechnungswesen
{
    public partial class BuchungBilanzManager : BuchungBilanzBaseManager, Vallalia.ComponentModel.INotifyStatusChanged
    {
        /// <summary>
        /// Lädt eine Buchung anhand der angegeben Nummer, für das angegeben Wirtschaftjahr, Mandant und Typ(DEB, HB, SB) der Buchung.
        /// </summary>
        /// <param name="mandantId">Id des zu ladenden Mandanten</param>
        /// <param name="wirtschaftsjahrId">Id des Wirtschaftjahrs, für was geladen werden soll.</param>
        /// <param name="nr">Die Buchungsnummer der zu ladenden Buchung</param>
        /// <param name="typ">Angabe der Buchungsart / Typ, für welches die Buchung zum laden gesucht werden soll.</param>
        /// <param name="art">Die Buchungswertart because bei Wirtschaftsgut relevant</param>
        /// <returns>Buchung oder null sollte die Buchung nicht vorhanden sein.</returns>
        public BuchungBilanz LoadBuchungBilanzByNr(long mandantId, long wirtschaftsjahrId, long nr, Vallalia.BuchungBilanzTypen typ, BuchungswertKennzeichen art)
        {
            String artSql;
            // AFA and AK are matched as one group: asking for either finds rows with either
            // betragtyp, so art = AK also finds an AFA row with the same number. Every other art
            // matches only its own integer value.
            if (art == BuchungswertKennzeichen.AFA || art == BuchungswertKennzeichen.AK)
            {
                artSql = String.Format(" AND betragtyp IN( {0}, {1} ) ", (int)BuchungswertKennzeichen.AFA, (int)BuchungswertKennzeichen.AK);
            }
            else
            {
                artSql = String.Format(" AND betragtyp IN( {0} ) ", (int)art);
            }

            long rv = 0;
            // Only rows that are not deleted and have no hauptbuchungid are searched, so bookings
            // that belong to a main booking are never found by number. All values are longs or
            // enum integers formatted straight into the SQL text.
            using (DbDataReader r = VallaliaDataConnector.ExecuteReader(Connection, String.Format("SELECT id FROM buchungbilanzbase WHERE geloescht = FALSE AND hauptbuchungid IS NULL AND nummer = {0} AND mandantid = {1} AND wirtschaftsjahrid = {2} AND typ = {3} {4}", nr, mandantId, wirtschaftsjahrId, (int)typ, artSql)))
            {
                // Only the first returned row is read, and the query has no ORDER BY.
                if (r.Read()) { rv = r.GetLong(0); }
            }

            // rv stays 0 when no row matched, which makes the method return null.
            if (rv > 0)
            {
                // Goes through the id-based loader, so the booking comes back with its
                // Teilbuchungen and Zusatzbeträge, as in LoadBuchungenBilanz<T>.
                return LoadBuchungBilanz(rv);
            }

            return null;
        }

        /// <summary>
        /// Lädt die angegebene Buchung, sollte die Buchung nicht existieren wird null übergeben.
        /// </summary>
        /// <param name="id">Die Id der zu ladenden Buchung.</param>
        /// <returns>BuchungBilanz Objekt oder null.</returns>
        public BuchungBilanz LoadBuchungBilanz(long id)
        {
            // Wraps the single id in an array. TryGetValue leaves rv null when the id was not
            // loaded, which gives the null result.
            LoadBuchungenBilanz<BuchungBilanz>(new long[] { id }).TryGetValue(id, out BuchungBilanz rv);
            return rv;
        }

        public Dictionary<long, T> LoadBuchungenBilanz<T>(IEnumerable<long> ids)
             where T : BuchungBilanz, new()
        {
            // Same as the overload below, but it can't be cancelled.
            return LoadBuchungenBilanz<T>(ids, CancellationToken.None);
        }

        public Dictionary<long, T> LoadBuchungenBilanz<T>(IEnumerable<long> ids, CancellationToken cancellationToken)
            where T : BuchungBilanz, new()
        {
            // A null sequence is treated as empty, so both null and an empty sequence raise
            // ArgumentException before any database access.
            List<long> idList = new List<long>(ids ?? Array.Empty<long>());
            if (idList.Count == 0)
            {
                throw new ArgumentException("Keine Ids zum laden angegeben.", nameof(ids));
            }

            // Basis laden
            Dictionary<long, T> rv = LoadList<T>(ids, null, cancellationToken: cancellationToken);

            // Nested map from client to fiscal year to (booking id to booking), so each dependent
            // loader runs once per client/year group rather than once per booking. Example: two
            // bookings of client 5 in year 10 and one in year 11 give two groups, so every loader
            // runs twice.
            Dictionary<long, Dictionary<long, Dictionary<long, T>>> mandantJahrId = new Dictionary<long, Dictionary<long, Dictionary<long, T>>>();

            foreach (T buchung in rv.Values)
            {
                if (!mandantJahrId.TryGetValue(buchung.MandantId, out Dictionary<long, Dictionary<long, T>> value))
                {
                    value = new Dictionary<long, Dictionary<long, T>>();
                    mandantJahrId.Add(buchung.MandantId, value);
                }

                if (!value.TryGetValue(buchung.WirtschaftsjahrId, out Dictionary<long, T> buchungen))
                {
                    buchungen = new Dictionary<long, T>();
                    value.Add(buchung.WirtschaftsjahrId, buchungen);
                }

                buchungen.Add(buchung.Id, buchung);
            }

            // The placeholder values (-1, Undefiniert, DateTime.MinValue) are used because this
            // path is not bound to one client or period. Only the Load* flags that handlers set on
            // these args are read afterwards.
            BeforeLoadBuchungswerteEventArgs e = new BeforeLoadBuchungswerteEventArgs(-1, BuchungBilanzTypen.Undefiniert, null, DateTime.MinValue, DateTime.MinValue, null);
            // The event must be raised before the loop, because the flags it sets decide which
            // optional loaders run for every group.
            OnBeforeLoadBuchungswerte(e);

            // Alles nun durchgehen
            foreach (long mandantId in mandantJahrId.Keys)
            {
                foreach (long wirtschaftsjahrId in mandantJahrId[mandantId].Keys)
                {
                    // Laden basis für alle gleich
                    Dictionary<long, T> loadedBuchungen = mandantJahrId[mandantId][wirtschaftsjahrId];

                    // Teilbuchungen laden
                    cancellationToken.ThrowIfCancellationRequested();
                    // Teilbuchungen are loaded for every group whatever the event flags say. The
                    // optional loads below are gated by the flags.
                    LoadTeilbuchungen(loadedBuchungen.Values, true, cancellationToken: cancellationToken);

                    if (e.LoadHasDokumente)
                    {
                        // The token is checked before each loading step, so cancellation takes
                        // effect between steps and throws OperationCanceledException, discarding
                        // the partly filled result.
                        cancellationToken.ThrowIfCancellationRequested();
                        LoadHasDokumente(loadedBuchungen, cancellationToken);
                    }

                    // Each flag enables one bulk loader for the whole group. The flags are
                    // independent of each other, and the loaders run in the listed order.
                    if (e.LoadWirtschaftsgutIds)
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        LoadWirtschaftsguerterIds(loadedBuchungen, cancellationToken: cancellationToken);
                    }

                    if (e.LoadMultiBuchungVerrechnungIds)
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        LoadMultiBuchungVerrechnungIds(loadedBuchungen, cancellationToken: cancellationToken);
                    }

                    if (e.LoadHasKommentare)
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        LoadHasKommentare(loadedBuchungen, cancellationToken);
                    }

                    if (e.LoadUStVAMinderungen)
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        LoadUStVAMinderungen(loadedBuchungen.Values, cancellationToken);
                    }

                    if (e.LoadSondermeldungOSS)
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        LoadSondermeldungOSS(loadedBuchungen.Values, cancellationToken);
                    }
                    
                    if (e.LoadUStVAKorrekturZeitraumKorrektur)
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        LoadUStVAKorrekturZeitraumKorrektur(loadedBuchungen.Values, cancellationToken);
                    }

                    if (e.LoadVorprogrammKorrekturZaehler)
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        LoadVorprogrammKorrekturZaehler(loadedBuchungen.Values, cancellationToken);
                    }

                    // Zusatzbeträge nach Buchung / UVA aufteilen
                    Dictionary<bool, List<BuchungBilanzZusatzBetraege>> uvaZusatz = new Dictionary<bool, List<BuchungBilanzZusatzBetraege>>() { { true, new List<BuchungBilanzZusatzBetraege>() }, { false, new List<BuchungBilanzZusatzBetraege>() } };
                    // Both keys are seeded up front, so indexing by true or false below never
                    // throws.
                    foreach (T objekt in loadedBuchungen.Values)
                    {
                        BuchungBilanz buchungBilanz = objekt;
                        // The key is true when HauptBuchungId is non-zero, meaning the booking
                        // belongs to a main booking, and false for top-level bookings. Example:
                        // HauptBuchungId 42 puts its ZusatzBetraege into the true list.
                        uvaZusatz[buchungBilanz.HauptBuchungId != 0].Add(buchungBilanz.ZusatzBetraege);
                    }

                    // Splittbuchungen für UVA laden
                    if (uvaZusatz[true].Count > 0)
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        // The first argument tells LoadZusatzbetraege which of the two groups it
                        // gets. Each group is loaded in one call and skipped when empty.
                        LoadZusatzbetraege(true, uvaZusatz[true], false, cancellationToken);
                    }

                    if (uvaZusatz[false].Count > 0)
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        LoadZusatzbetraege(false, uvaZusatz[false], false, cancellationToken);
                    }
                }
            }

            // The group dictionaries hold the same object references as rv (T is a class), so
            // everything the loaders filled in shows up in the returned dictionary.
            return rv;
        }

        public Dictionary<long, BuchungBilanz> LoadBuchungenBilanz(long mandantId, long wirtschaftsjahrId, Vallalia.BuchungBilanzTypen typ, IEnumerable<BuchungswertKennzeichen> buchungsarten, bool loadTeilbuchungen, bool loadWithFibuToHbOrHbToSb)
        {
            // Passes null for kontenIds.
            return LoadBuchungenBilanz(mandantId, wirtschaftsjahrId, typ, buchungsarten, loadTeilbuchungen, loadWithFibuToHbOrHbToSb, null);
        }

        /// <summary>
        /// Lädt die angegebenen Buchungen.
        /// </summary>
        /// <param name="buchungsarten">Liste der zu ladenden Buchungsarten</param>
        /// <param name="loadTeilbuchungen">Bestimmt, ob die Teilbuchungen dazu geladen werden sollen</param>
        /// <returns>Buchung - Liste nach Id</returns>
        public Dictionary<long, BuchungBilanz> LoadBuchungenBilanz(long mandantId, long wirtschaftsjahrId, Vallalia.BuchungBilanzTypen typ, IEnumerable<BuchungswertKennzeichen> buchungsarten, bool loadTeilbuchungen, bool loadWithFibuToHbOrHbToSb, IEnumerable<long> kontenIds)
        {
            // The single year is wrapped in an array, and DateTime.MinValue is passed for both
            // dates. The date-range overloads below reject DateTime.MinValue.
            return LoadBuchungenBilanz<BuchungBilanz>(mandantId, new long[] { wirtschaftsjahrId }, DateTime.MinValue, DateTime.MinValue, typ, buchungsarten, loadTeilbuchungen, loadWithFibuToHbOrHbToSb, kontenIds, CancellationToken.None);
        }

        public Dictionary<long, BuchungBilanz> LoadBuchungenBilanz(long mandantId, long wirtschaftsjahrId, Vallalia.BuchungBilanzTypen typ, IEnumerable<BuchungswertKennzeichen> buchungsarten, bool loadTeilbuchungen, bool loadWithFibuToHbOrHbToSb, IEnumerable<long> kontenIds, CancellationToken cancellationToken)
        {
            // Same as above, with the caller's cancellation token.
            return LoadBuchungenBilanz<BuchungBilanz>(mandantId, new long[] { wirtschaftsjahrId }, DateTime.MinValue, DateTime.MinValue, typ, buchungsarten, loadTeilbuchungen, loadWithFibuToHbOrHbToSb, kontenIds, cancellationToken);
        }

        public Dictionary<long, BuchungBilanz> LoadBuchungenBilanz(long mandantId, DateTime beginn, DateTime ende, Vallalia.BuchungBilanzTypen typ, IEnumerable<BuchungswertKennzeichen> buchungsarten, bool loadTeilbuchungen, bool loadWithFibuToHbOrHbToSb)
        {
            // Delegates with null kontenIds and no cancellation.
            return LoadBuchungenBilanz(mandantId, beginn, ende, typ, buchungsarten, loadTeilbuchungen, loadWithFibuToHbOrHbToSb, null, CancellationToken.None);
        }

        public Dictionary<long, BuchungBilanz> LoadBuchungenBilanz(long mandantId, DateTime beginn, DateTime ende, Vallalia.BuchungBilanzTypen typ, IEnumerable<BuchungswertKennzeichen> buchungsarten, bool loadTeilbuchungen, bool loadWithFibuToHbOrHbToSb, IEnumerable<long> kontenIds)
        {
            // Delegates with no cancellation.
            return LoadBuchungenBilanz(mandantId, beginn, ende, typ, buchungsarten, loadTeilbuchungen, loadWithFibuToHbOrHbToSb, kontenIds, CancellationToken.None);
        }
        /// <summary>
        /// Lädt die angegebenen Buchungen.
        /// </summary>
        /// <param name="buchungsarten">Liste der zu ladenden Buchungsarten</param>
        /// <param name="loadTeilbuchungen">Bestimmt, ob die Teilbuchungen dazu geladen werden sollen</param>
        /// <returns>Buchung - Liste nach Id</returns>
        public Dictionary<long, BuchungBilanz> LoadBuchungenBilanz(long mandantId, DateTime beginn, DateTime ende, Vallalia.BuchungBilanzTypen typ, IEnumerable<BuchungswertKennzeichen> buchungsarten, bool loadTeilbuchungen, bool loadWithFibuToHbOrHbToSb, IEnumerable<long> kontenIds, CancellationToken cancellationToken)
        {
            // Checks run in a fixed order: a positive client id, both dates set (DateTime.MinValue
            // means not given), then ende not before beginn. ende equal to beginn is allowed, so a
            // single-day range is valid.
            if (mandantId <= 0)
            {
                throw new ArgumentException("Ungültige Mandanten-Id angegeben.", nameof(mandantId));
            }

            if (beginn == DateTime.MinValue)
            {
                throw new ArgumentException("Kein Beginndatum angegeben.", nameof(beginn));
            }

            if (ende == DateTime.MinValue)
            {
                throw new ArgumentException("Kein Endedatum angegeben.", nameof(ende));
            }

            if (ende < beginn)
            {
                throw new ArgumentException("Endedatum kann nicht kleiner Beginndatum sein.", nameof(ende));
            }
            
            // Wirtschaftsjahr ermitteln
            List<long> wirtschaftsjahrId = GetManager<DrariRia.WirtschaftsjahrManager>().LoadWirtschaftsjahrIds(mandantId, beginn, ende, cancellationToken);
            // If no fiscal year id is found for the range, an empty dictionary is returned without
            // loading any bookings.
            if (wirtschaftsjahrId.Count == 0)
            {
                return new Dictionary<long, BuchungBilanz>();
            }
            // Aufruf der zentralen Ladung
            return LoadBuchungenBilanz<BuchungBilanz>(mandantId, wirtschaftsjahrId, beginn, ende, typ, buchungsarten, loadTeilbuchungen, loadWithFibuToHbOrHbToSb, kontenIds, cancellationToken);
        }
    }
}
