/*
 * Reads and deletes the EStG entry rows of AfA bookings, building on the base manager's standard
 * field and table lists, its row loader and RemoveExisting. Loading builds one SQL statement with
 * the booking IDs in an IN list and runs it on the manager's connection. It then streams one newly
 * created object per row.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

using Vallalia.Common;
using Vallalia.Common.Data;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using Vallalia.Rechnungswesen.Controls;

namespace Vallalia.Anlag.Lib
{
    #region Klasse AfaAfaBuchEStgErfassungManager

    /// <summary>
    /// Verwaltungsklasse für StB-Erfassungsdaten zu AfA-Buchungen.
    /// </summary>
    public class AfaAfaBuchEStgErfassungManager : AfaBuchEStGErfassungManager
    {
        #region Konstruktoren
        public AfaAfaBuchEStgErfassungManager(string laufwerk)
            : base(laufwerk)
        {

        }

        public AfaAfaBuchEStgErfassungManager(ManagerPool pool)
            : base(pool)
        {
        }
        #endregion

        /// <summary>
        /// Loads the entry data of one booking (deleted ones left out), as AfaCalculator and AfaBuchungBilanzFibuManager call it.
        /// </summary>
        public IEnumerable<T> LoadBuchungsSbrfassung<T>(long buchId) where T : AfaAfaBuchEStgErfassung, new()
        {
            // Wraps the single ID in a one-element array, so both overloads share one query path
            // with deleted rows left out.
            return LoadBuchungsSbrfassung<T>(new[] { buchId }, false);
        }

        #region public IEnumerable<T> LoadBuchungsSbrfassung<T>(IEnumerable<long> buchIds, bool includeDeleted) where T : AfaAfaBuchEStgErfassung, new()

        /// <summary>
        /// Zusätzliche StB-Erfassungsdaten im Detail zu ausgewählten Buchungen laden
        /// </summary>
        public IEnumerable<T> LoadBuchungsSbrfassung<T>(IEnumerable<long> buchIds, bool includeDeleted = false) where T : AfaAfaBuchEStgErfassung, new()
        {
            string fieldList = AfaBuchEStGErfassungManager.StandardFieldList;
            string fromList = AfaBuchEStGErfassungManager.StandardFromList;

            string sql;

            // With includeDeleted the geloescht filter is dropped, so rows flagged as deleted come
            // back too; otherwise only rows where geloescht is false are read.
            if (includeDeleted)
            {
                sql = "SELECT " + fieldList + " FROM " + fromList + " WHERE AfaBuchungEStGId in ( " + VallaliaDbUtils.JoinCollection(buchIds, ServerTypes.PostgreSQL) + ")";
            }
            else
            {
                sql = "SELECT " + fieldList + " FROM " + fromList + " WHERE AfaBuchungEStGId in ( " + VallaliaDbUtils.JoinCollection(buchIds, ServerTypes.PostgreSQL) + ") AND geloescht = false";
            }

            // Because the method is an iterator, the query runs only when enumeration starts. The
            // reader then stays open until the loop ends or the enumerator is disposed.
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(this.Connection, CommandBehavior.SingleResult, sql))
            {
                while (reader.Read())
                {
                    T info = new T();

                    // Each row fills a fresh instance between BeginInit and EndInit, so no object
                    // is shared between the yielded results.
                    info.BeginInit();
                    AfaBuchEStGErfassungManager.LoadFromReader(reader, info, 0);
                    info.EndInit();

                    yield return info;
                }
            }
        }

        #endregion

        #region public void RemoveBuchungsSbErfassung(IEnumerable<AfaAfaBuchEStgErfassung> buchungen)

        /// <summary>
        /// Die gegebenen StB-Erfassungsdaten in der Datenbank löschen
        /// </summary>
        public void RemoveBuchungsSbErfassung(IEnumerable<AfaAfaBuchEStgErfassung> buchungen)
        {
            // Entries are removed one by one through RemoveExisting. An exception on one item
            // stops the loop, and the items before it have already been processed.
            foreach (AfaAfaBuchEStgErfassung buchung in buchungen)
            {
                this.RemoveExisting(buchung);
            }
        }
        #endregion
    }
    #endregion
}
