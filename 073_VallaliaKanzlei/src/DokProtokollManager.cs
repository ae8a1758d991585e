/*
 * Loads document protocol rows from the Mandant database and turns each row into a DokProtokoll
 * through FromReader. The overloads that take a drive and a Mandant number validate them, open a
 * Mandant connection for the length of the call and hand off to the overloads that take an open
 * connection. One path filters by kinds and statuses, and the other loads given IDs together with
 * their related rows. Both paths fold rows that share Konto, Zeitraum and Belegnummer and have
 * positive capture numbers into the first such protocol, by appending the capture number to its
 * Erfassungsnummern.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Text;
using Vallalia.Data;
using System.Runtime.InteropServices;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Stellt methoden zum Laden und Verwalten der Dokumenten-Protokolle bereit.
    /// </summary>
    public static class DokProtokollManager
    {
        private const string columns =
            @"DokProtokoll.[ID], DokProtokoll.Art, DokProtokoll.Stapel, DokProtokoll.BearbeitetAm, DokProtokoll.BearbeitetVon, DokProtokoll.[Status], DokProtokoll.Bild, DokProtokoll.Zr, DokProtokoll.Ba, DokProtokoll.ErfNr, DokProtokoll.Konto, DokProtokoll.Belegnummer, DokProtokoll.Belegdatum, DokProtokoll.StapelGeloescht, DokProtokoll.IDAnhang";

        /// <summary>
        /// Lädt Protokolle der angegebenen Art(en) und mit dem angegebenen Status.
        /// </summary>
        /// <param name="laufwerk"></param>
        /// <param name="mandant"></param>
        /// <param name="status"></param>
        /// <param name="art"></param>
        /// <returns></returns>
        [CLSCompliant(false)]
        public static List<DokProtokoll> LoadProtokolle(string laufwerk, uint mandant, IEnumerable<DokProtokoll.ProtokollArt> art, IEnumerable<DokProtokoll.ProtokollStatus> status)
        {
            ArgChecker.CheckLaufwerk(laufwerk, false);
            // The Mandant number is unsigned, so this check only rejects zero.
            if (mandant <= 0)
            {
                throw new ArgumentException("Keinen Mandanten angegeben.");
            }

            // The connection is disposed when the using block ends, after the delegated call has
            // built the complete list, so the caller never sees an open connection.
            using (VallaliaDbConnection mandCon = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Mandant, mandant, true))
            {
                return LoadProtokolle(mandCon, art, status);
            }
        }
		/// <summary>
		/// Lädt Protokolle der angegebenen Art(en) und mit dem angegebenen Status.
		/// </summary>
		/// <param name="mandCon"></param>
		/// <param name="art"></param>
		/// <param name="status"></param>
		/// <returns></returns>
		public static List<DokProtokoll> LoadProtokolle(VallaliaDbConnection mandCon, IEnumerable<DokProtokoll.ProtokollArt> art, IEnumerable<DokProtokoll.ProtokollStatus> status)
		{
			if (mandCon == null)
			{
				throw new ArgumentNullException("mandCon");
			}

			List<DokProtokoll.ProtokollArt> artListe = new List<DokProtokoll.ProtokollArt>();
			List<DokProtokoll.ProtokollStatus> statusListe = new List<DokProtokoll.ProtokollStatus>();
			// A null collection leaves that column unfiltered, while an empty collection throws
			// ArgumentOutOfRangeException instead of being treated like null.
			if (art != null)
			{
				artListe = new List<DokProtokoll.ProtokollArt>(art);
				if (artListe.Count == 0)
				{
					throw new ArgumentOutOfRangeException("art", "Es wurde eine leere Auflistung der möglichen Arten übergeben.");
				}
			}
			if (status != null)
			{
				statusListe = new List<DokProtokoll.ProtokollStatus>(status);
				if (statusListe.Count == 0)
				{
					throw new ArgumentOutOfRangeException("status", "Es wurde eine leere Auflistung der möglichen Statuse übergeben.");
				}
			}

			// Rows whose batch is marked deleted are always excluded; the optional IN clauses are
			// appended after this base condition.
			string q = @"SELECT DokProtokoll.[ID], DokProtokoll.Art, DokProtokoll.Stapel, DokProtokoll.BearbeitetAm, DokProtokoll.BearbeitetVon, DokProtokoll.[Status], DokProtokoll.Bild, DokProtokoll.Zr, DokProtokoll.Ba, DokProtokoll.ErfNr, DokProtokoll.Konto, DokProtokoll.Belegnummer, DokProtokoll.Belegdatum, DokProtokoll.StapelGeloescht, DokProtokoll.IDAnhang FROM DokProtokoll WHERE StapelGeloescht = FALSE ";
			// Enum members are cast to their integer values before VallaliaDbUtils.JoinCollection
			// builds the IN list, matching the integer casts FromReader applies when reading Art
			// and Status back.
			if (artListe.Count > 0)
			{
				q += " AND Art IN(" + VallaliaDbUtils.JoinCollection(Array.ConvertAll(artListe.ToArray(), delegate(DokProtokoll.ProtokollArt item) { return (int)item; })) + ")";
			}
			if (statusListe.Count > 0)
			{
				q += " AND Status IN( " + VallaliaDbUtils.JoinCollection(Array.ConvertAll(statusListe.ToArray(), delegate(DokProtokoll.ProtokollStatus item) { return (int)item; })) + ")";
			}

			List<DokProtokoll> protokolle = new List<DokProtokoll>();
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(mandCon, q))
			{
				while (reader.Read())
				{
					// Each row becomes a protocol with exactly one capture number; the Mandant
					// value passed along is the connection's MandantVorgangsNummer.
					DokProtokoll prot = FromReader(reader, mandCon.MandantVorgangsNummer);
					// This is a linear search for an earlier protocol of the same document: both
					// capture numbers must be positive, and Konto, Zeitraum and Belegnummer
					// (ordinal, case-sensitive) must match. Rows with capture number zero never
					// match and always stay separate protocols. For example, rows with ErfNr 4 and
					// 7 for the same Konto, Zeitraum and Belegnummer yield one protocol whose
					// Erfassungsnummern are 4 and 7, in reader order.
					DokProtokoll p = protokolle.Find(delegate (DokProtokoll item) { 
						return (
							prot.Erfassungsnummern[0] > 0 &&
							item.Erfassungsnummern[0] > 0 &&
							item.Konto == prot.Konto && 
							item.Zeitraum == prot.Zeitraum && 
							string.Equals(item.Belegnummer, prot.Belegnummer, StringComparison.Ordinal)
						);
					});
					if (p == null)
					{
						protokolle.Add(prot);
					}
					else
					{
						// Only the capture number of the later row is kept; its other fields,
						// including its ID and status, are dropped.
						p.Erfassungsnummern.Add(prot.Erfassungsnummern[0]);
					}
				}
			}
			return protokolle;
		}

		/// <summary>
		/// Lädt die angegebenen Protokolle
		/// </summary>
		/// <param name="laufwerk"></param>
		/// <param name="mandant"></param>
		/// <param name="protokollIds">IDs der zu ladenden Protokolle.</param>
		/// <returns></returns>
		[CLSCompliant(false)]
		public static List<DokProtokoll> LoadProtokoll(string laufwerk, uint mandant, IEnumerable<int> protokollIds)
		{
			ArgChecker.CheckLaufwerk(laufwerk, false);
			if (mandant <= 0)
			{
				throw new ArgumentException("Keinen Mandanten angegeben.");
			}
			if (protokollIds == null)
			{
				throw new ArgumentNullException("protokollIds");
			}

			using (VallaliaDbConnection mandCon = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Mandant, mandant, true))
			{
				return LoadProtokolle(mandCon, protokollIds);
			}
		}
		/// <summary>
		/// Lädt die angegebenen Protokolle.
		/// </summary>
		/// <param name="mandCon"></param>
		/// <param name="protokollIds">IDs der zu ladenden Protokolle.</param>
		/// <returns></returns>
		public static List<DokProtokoll> LoadProtokolle(VallaliaDbConnection mandCon, IEnumerable<int> protokollIds)
		{
			if (mandCon == null)
			{
				throw new ArgumentNullException("mandCon");
			}
			if (protokollIds == null)
			{
				throw new ArgumentNullException("protokollIds");
			}

			var result = new List<DokProtokoll>();
			// Holds the IDs already turned into protocols, because the join can return the same
			// row once for each requested ID in its group.
			var gelesen = new Dictionary<int, bool>();

			// This is a self-join in which alias a holds the requested rows. A row with a positive
			// capture number expands to every row with a positive capture number and the same
			// Konto, Zr and Belegnummer. A row with capture number zero maps only to itself.
			// Unlike the filter query, this one does not exclude rows whose batch is marked
			// deleted.
			string q = " SELECT DokProtokoll.[ID], DokProtokoll.Art, DokProtokoll.Stapel, DokProtokoll.BearbeitetAm, DokProtokoll.BearbeitetVon, DokProtokoll.[Status], DokProtokoll.Bild, DokProtokoll.Zr, DokProtokoll.Ba, DokProtokoll.ErfNr, DokProtokoll.Konto, DokProtokoll.Belegnummer, DokProtokoll.Belegdatum, DokProtokoll.StapelGeloescht, DokProtokoll.IDAnhang FROM DokProtokoll AS a INNER JOIN DokProtokoll ON "+
				" (a.ErfNr>0 AND DokProtokoll.ErfNr>0 AND DokProtokoll.Konto = a.Konto AND DokProtokoll.Zr = a.Zr AND DokProtokoll.Belegnummer = a.Belegnummer) OR " +
				" (DokProtokoll.ErfNr=0 AND DokProtokoll.[Id] = a.[Id]) " + 
				" WHERE a.[ID] IN(" + VallaliaDbUtils.JoinCollection(protokollIds) + ")";

			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(mandCon, q))
			{
				while (reader.Read())
				{
					int id = VallaliaSQLValues.GetInt(reader, "ID");
					// Skipping rows already read keeps the merge below from adding the same
					// capture number twice.
					if (gelesen.ContainsKey(id))
					{
						continue;
					}
					gelesen[id] = true;
					// Merging uses the same rule as the filter overload, so a requested ID can
					// come back folded into a protocol that carries a different ID.
					DokProtokoll prot = FromReader(reader, mandCon.MandantVorgangsNummer);
					DokProtokoll p = result.Find(delegate(DokProtokoll item) {
						return (
							prot.Erfassungsnummern[0] > 0 &&
							item.Erfassungsnummern[0] > 0 &&
							item.Konto == prot.Konto &&
							item.Zeitraum == prot.Zeitraum &&
							string.Equals(item.Belegnummer, prot.Belegnummer, StringComparison.Ordinal)
						);
					});
					if (p == null)
					{
						result.Add(prot);
					}
					else
					{
						p.Erfassungsnummern.Add(prot.Erfassungsnummern[0]);
					}
				}
			}

			return result;
		}
        
        /// <summary />
        static DokProtokoll FromReader(DbDataReader reader, uint mandant)
        {
            // An empty or missing Stapel value gives Guid.Empty; any other value must be a
            // parsable GUID string, or the Guid constructor throws FormatException.
            Guid guid = Guid.Empty;
            string guidstring = VallaliaSQLValues.GetString(reader, "Stapel");
            if (!string.IsNullOrEmpty(guidstring))
            {
                guid = new Guid(guidstring);
            }
            // ErfNr is wrapped in a one-element array; the loaders read index zero of
            // Erfassungsnummern and append further numbers to it when they merge rows.
            DokProtokoll prot = new DokProtokoll(
                mandant,
                VallaliaSQLValues.GetInt(reader, "ID"),
                (DokProtokoll.ProtokollArt)VallaliaSQLValues.GetInt(reader, "Art"),
                guid,
                VallaliaSQLValues.GetDateTime(reader, "BearbeitetAm"),
                VallaliaSQLValues.GetString(reader, "BearbeitetVon"),
                (DokProtokoll.ProtokollStatus)VallaliaSQLValues.GetInt(reader, "Status"),
                VallaliaSQLValues.GetString(reader, "Bild"),
                VallaliaSQLValues.GetInt(reader, "Zr"),
                VallaliaSQLValues.GetInt(reader, "Ba"),
                new int[] { VallaliaSQLValues.GetInt(reader, "ErfNr") },
                VallaliaSQLValues.GetInt(reader, "Konto"),
                VallaliaSQLValues.GetDateTime(reader, "Belegdatum"),
                VallaliaSQLValues.GetString(reader, "Belegnummer"),
                VallaliaSQLValues.GetBoolean(reader, "StapelGeloescht"),
                VallaliaSQLValues.GetInt(reader, "IDAnhang"));

            return prot;
        }
    }
}
