/*
 * Loads asset positions (WgPositionen) of one or more clients from the database and wraps
 * positions for a comparison view. Each query method builds a SELECT from the shared
 * StandardFieldList and StandardFromList, can leave out deleted rows, orders by the income-tax
 * flag and sort index, and yields one new T per row, filled by LoadFromReader between BeginInit
 * and EndInit. Because the methods are iterators, no query runs until the caller starts
 * enumerating. The reader is disposed when enumeration ends or the enumerator is disposed.
 * SelectablePosKtoWg adds a selection flag, a manually entered acquisition value and a book value
 * from an optional report booking, and raises PropertyChanged when either editable value actually
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using System.Data;


namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// Manager für die Pool- und StandAlonen-Wgs einer AfA-Tabelle.
    /// </summary>
    public partial class AfaPositionenManager : WgPositionManager
    {

        #region Methods

        /// <summary>
        /// Einkommensteuer-WgPositionen der angegebenen Mandanten-Id.
        /// </summary>
        public 
        IEnumerable<T> GetWgPositionen<T>(long mandId, bool includeDeleted) where T : AfaWgPosition, new()
        {
            // Unlike the other overloads, this one keeps only rows whose iseinkommensteuer flag is
            // TRUE, so positions without it never appear here, even with includeDeleted set.
            string sqlString = "SELECT " + StandardFieldList + " FROM " + StandardFromList +
                               " WHERE wgposition.mandantid= " + mandId.ToString() + " AND wgposition.iseinkommensteuer=TRUE ";
            // With includeDeleted false, rows with geloescht set are dropped; with true, no
            // deletion filter is added and deleted positions are returned along with the rest.
            if (!includeDeleted) sqlString += " AND geloescht = false";
            sqlString += " ORDER by wgposition.iseinkommensteuer,wgposition.sortierindex";
            // The reader is opened only when the caller first calls MoveNext, and it stays open
            // while the caller works through each yielded item.
            DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, CommandBehavior.Default, sqlString);
            try
            {
                while (reader.Read())
                {
                    // Each row gets a new instance because every yielded object is handed to the
                    // caller; LoadFromReader fills it from the current row between BeginInit and
                    // EndInit.
                    T afaWgPos = new T();
                    afaWgPos.BeginInit();
                    LoadFromReader(reader, afaWgPos, 0);
                    afaWgPos.EndInit();
                    yield return afaWgPos;
                }
            }
            finally
            {
                // The finally block runs when the loop finishes, when the caller stops early and
                // disposes the enumerator (for example by leaving a foreach), or when reading
                // throws.
                if (reader != null)
                    reader.Dispose();
            }
        }

        /// <summary>
        /// WgPositionen der angegebenen Mandanten-Id.
        /// </summary>
        public
        IEnumerable<T> GetWgPositionen2<T>(long mandId, bool includeDeleted) where T : AfaWgPosition, new()
        {
            // This builds the same query as the income-tax overload but without the
            // iseinkommensteuer filter, so all positions of the client are returned, grouped by
            // that flag through the ORDER BY.
            string sqlString = "SELECT " + StandardFieldList + " FROM " + StandardFromList +
                               " WHERE wgposition.mandantid= " + mandId.ToString();
            if (!includeDeleted) sqlString += " AND geloescht = false";
            sqlString += " ORDER by wgposition.iseinkommensteuer,wgposition.sortierindex";
            DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, CommandBehavior.Default, sqlString);
            try
            {
                while (reader.Read())
                {
                    T afaWgPos = new T();
                    afaWgPos.BeginInit();
                    LoadFromReader(reader, afaWgPos, 0);
                    afaWgPos.EndInit();
                    yield return afaWgPos;
                }
            }
            finally
            {
                if (reader != null)
                    reader.Dispose();
            }
        }


        /// <summary>
        /// WgPositionen der angegebenen Mandanten-Ids.
        /// </summary>
        public
        IEnumerable<T> GetWgPositionen2<T>(IEnumerable<long> mandantIds, bool includeDeleted) where T : AfaWgPosition, new()
        {
            // The ids are joined by VallaliaDbUtils.JoinCollection into the IN list, so one query
            // covers all given clients. Because the ORDER BY has no client column, rows of
            // different clients are interleaved.
            string sqlString = "SELECT " + StandardFieldList + " FROM " + StandardFromList +
                               " WHERE wgposition.mandantid in (" + 
                               VallaliaDbUtils.JoinCollection(mandantIds) + ")";

            if (!includeDeleted) sqlString += " AND geloescht = false";
            sqlString += " ORDER by wgposition.iseinkommensteuer,wgposition.sortierindex";
            DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, CommandBehavior.Default, sqlString);
            try
            {
                while (reader.Read())
                {
                    T afaWgPos = new T();
                    afaWgPos.BeginInit();
                    LoadFromReader(reader, afaWgPos, 0);
                    afaWgPos.EndInit();
                    yield return afaWgPos;
                }
            }
            finally
            {
                if (reader != null)
                    reader.Dispose();
            }
        }

        /// <summary>
        /// WgPositionen der angegebenen Mandantennr.
        /// </summary>
        public
        IEnumerable<T> GetWgPositionen<T>(int mandNr, bool includeDeleted) where T : AfaWgPosition, new()
        {
            // This filters on the mandantennummer column, the client number, instead of the
            // mandantid column used by the other overloads.
            string sqlString = "SELECT " + StandardFieldList + " FROM " + StandardFromList +
                               " WHERE wgposition.mandantennummer= " + mandNr.ToString();
            if (!includeDeleted) sqlString += " AND geloescht = false";
            sqlString += " ORDER by wgposition.iseinkommensteuer,wgposition.sortierindex";
            DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, CommandBehavior.Default, sqlString);
            try
            {
                while (reader.Read())
                {
                    T afaWgPos = new T();
                    afaWgPos.BeginInit();
                    LoadFromReader(reader, afaWgPos, 0);
                    afaWgPos.EndInit();
                    yield return afaWgPos;
                }
            }
            finally
            {
                if (reader != null)
                    reader.Dispose();
            }
        }

        #endregion Methods

    }

    /// <summary>
    /// PosKtoWg mit erweiterter Funktionalität für die Verwendung im AfaVergleich
    /// </summary>
    [Serializable]
    public class SelectablePosKtoWg : PosKtoWg, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// These backing fields change only through their property setters, which raise
        /// PropertyChanged.
        /// </summary>
        private bool selected;
        private decimal zugangsWertManuell = 0;

        /// <summary>
        /// The initial selection is stored without raising PropertyChanged; berichtsbuchung may be
        /// null, in which case BuchwertZumStichtag reports zero.
        /// </summary>
        public SelectablePosKtoWg(AfaWgPosition pos, AfaWgKonto konto, AfaWgEstBereich bereich, AfaWirtschaftsgut wirtschaftsgut, bool selected, AfaBerichtsBuchung berichtsbuchung)
            : base(pos, konto, bereich, wirtschaftsgut)
        {
            this.selected = selected;
            bu = berichtsbuchung;
        }

        public bool Selected
        {
            get { return selected; }
            set
            {
                // The equality check makes assigning the current value a no-op, so bound views are
                // not notified when nothing changed.
                if (selected != value)
                {
                    selected = value;
                    OnPropertyChanged("Selected");
                }
            }
        }

        public override string WgBezeichnung
        {
            get
            {
                // For an asset that has a parent, the child's own name is returned instead of the
                // base name; WgNummer below follows the same rule.
                if (Wirtschaftsgut.HasParent)
                    return ChildWgBezeichnung;
                return base.WgBezeichnung;
            }
        }
        public override long? WgNummer
        {
            get
            {
                if (Wirtschaftsgut.HasParent)
                    return ChildWgNummer;
                return base.WgNummer;
            }
        }

        /// <summary>
        /// Joins account number and account name with one space; for example, number 4800 and name
        /// Maschinen give "4800 Maschinen".
        /// </summary>
        public string KontoNrBezeichung
        {
            get { return WgKontoNummer.ToString() + " " + WgKontoBezeichnung; }
        }

        private AfaBerichtsBuchung bu;
        public decimal BuchwertZumStichtag
        {
            get
            {
                // Without a report booking there is no current book value, so zero is returned
                // instead of dereferencing null.
                if (bu == null) return decimal.Zero;
                return bu.BuchwertAktuell;
            }
        }

        /// <summary>
        /// This manually entered acquisition value starts at zero; unlike BuchwertZumStichtag, it
        /// is not taken from the booking.
        /// </summary>
        public decimal ZugangsWertManuell
        {
            get { return zugangsWertManuell; }
            set
            {
                if (zugangsWertManuell != value)
                {
                    zugangsWertManuell = value;
                    OnPropertyChanged("ZugangsWertManuell");
                }
            }
        }


        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            // The null check covers the case where no handler is subscribed.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }


    }
}
