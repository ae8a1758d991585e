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
    #region Klasse AfaAfaBuchErfassungManager

    /// <summary>
    /// Verwaltungsklasse für HB-Erfassungsdaten zu AfA-Buchungen.
    /// </summary>
    public class AfaAfaBuchErfassungManager : AfaBuchErfassungManager
    {
        #region Konstruktoren
        public AfaAfaBuchErfassungManager(string laufwerk)
            : base(laufwerk)
        {

        }

        public AfaAfaBuchErfassungManager(ManagerPool pool)
            : base(pool)
        {
        }
        #endregion

        /// <summary>
        /// Loads the entry data of one booking (deleted ones left out), as AfaCalculator and AfaBuchungBilanzFibuManager call it.
        /// </summary>
        public IEnumerable<T> LoadBuchungsHbErfassung<T>(long buchId) where T : AfaAfaBuchErfassung, new()
        {
            return LoadBuchungsHbErfassung<T>(new[] { buchId }, false);
        }

        #region public IEnumerable<T> LoadBuchungsHbErfassung<T>(IEnumerable<long> buchIds, bool includeDeleted) where T : AfaAfaBuchErfassung, new()

        /// <summary>
        /// Zusätzliche HB-Erfassungsdaten im Detail zu ausgewählten Buchungen laden
        /// </summary>
        public IEnumerable<T> LoadBuchungsHbErfassung<T>(IEnumerable<long> buchIds, bool includeDeleted = false) where T : AfaAfaBuchErfassung, new()
        {
            // Standard field and table lists of the base manager, so LoadFromReader finds the
            // columns at offset 0.
            string fieldList = AfaBuchErfassungManager.StandardFieldList;
            string fromList = AfaBuchErfassungManager.StandardFromList;

            string sql;

            if (includeDeleted)
            {
                // The IDs are placed straight into the IN list with PostgreSQL formatting; an empty ID
                // list gives an empty IN clause.
                sql = "SELECT " + fieldList + " FROM " + fromList + " WHERE AfaBuchungId in ( " + VallaliaDbUtils.JoinCollection(buchIds, ServerTypes.PostgreSQL) + ")";
            }
            else
            {
                // Without includeDeleted, rows marked deleted are filtered out.
                sql = "SELECT " + fieldList + " FROM " + fromList + " WHERE AfaBuchungId in ( " + VallaliaDbUtils.JoinCollection(buchIds, ServerTypes.PostgreSQL) + ") AND geloescht = false";
            }

            // Lazy iterator: the query runs only while the caller enumerates, and the reader stays
            // open until enumeration ends or is disposed.
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(this.Connection, CommandBehavior.SingleResult, sql))
            {
                while (reader.Read())
                {
                    T info = new T();

                    // Loading between BeginInit and EndInit keeps the filled values from counting
                    // as user changes.
                    info.BeginInit();
                    AfaBuchErfassungManager.LoadFromReader(reader, info, 0);
                    info.EndInit();

                    yield return info;
                }
            }
        }

        #endregion

        #region public void RemoveBuchungsHbErfassung(IEnumerable<AfaAfaBuchErfassung> buchungen)

        /// <summary>
        /// Die gegebenen HB-Erfassungsdaten in der Datenbank löschen
        /// </summary>
        public void RemoveBuchungsHbErfassung(IEnumerable<AfaAfaBuchErfassung> buchungen)
        {
            // Deletes one by one, with no shared transaction; an error leaves earlier deletions in
            // place.
            foreach (AfaAfaBuchErfassung buchung in buchungen)
            {
                this.RemoveExisting(buchung);
            }
        }
        #endregion
    }
    #endregion
}
