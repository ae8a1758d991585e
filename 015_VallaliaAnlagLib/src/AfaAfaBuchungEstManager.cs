/*
 * Loads tax depreciation bookings (AfaBuchungEStG and subtypes) from the database, renumbers their
 * Erfassungsnummer, and marks dummy bookings as deleted. Every loader builds SQL over
 * StandardFieldList/StandardFromList and reads each row into a new object between BeginInit and
 * EndInit. The cancellable asset-id loaders read eagerly, then call LoadBilanzBuchungen to attach
 * the linked balance bookings and their main bookings. The mandant-based loaders find assets
 * through the wgposition → wgpositionwgkonten → wgkontowgliste → wirtschaftsgut subquery chain and
 * yield rows lazily. The renumbering methods depend on those lazy loaders and on
 * AfaAfaBuchungManager and AfaAfaBuchEStgErfassungManager, so corresponding records in those
 * tables are renumbered too.
 */
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using Vallalia.UserContext;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Threading;

namespace Vallalia.Anlag.Lib
{
	/// <summary>
	///     Has methods to load/save/remove <see cref="BaseObject" />s related to atax specific tables
	/// </summary>
	public class AfaAfaBuchungEstManager : AfaBuchungEStGManager
	{
		/// <summary>
		///     Initializes a new instance of the <see cref="AfaAfaBuchungEstManager"/> class.
		/// </summary>
		/// <param name="laufwerk"> Das Connection Laufwerk </param>
		public AfaAfaBuchungEstManager(string laufwerk)
			: base(laufwerk)
		{
		}

		/// <summary>
		///     Initializes a new instance of the <see cref="AfaAfaBuchungEstManager"/> class.
		/// </summary>
		/// <param name="pool">    The <see cref="ManagerPool" /> responsible for the
		///     <see cref="DocumentManagerBase" /> instance being created. </param>
		public AfaAfaBuchungEstManager(ManagerPool pool)
			: base(pool)
		{
		}

		#region LoadOderSave

		/// <summary>
		/// Gets all <see cref="AfaBuchungEStG"/> that match a certain wgId and Zeitraum.
		/// </summary>
		/// <param name="wgIds">IDs of <see cref="AfaWirtschaftsgut">Wirtschaftsgüter</see> to load.</param>
		/// <param name="includeDeleted">Flag indicating whether bookings marked as deleted should also be returned</param>
		/// <returns>List of <see cref="AfaBuchungEStG"/> matching the specified criteria.</returns>
		public IEnumerable<T> LoadBuchungen<T>(IEnumerable<long> wgIds, bool includeDeleted = false)
			where T : AfaBuchungEStG, new()
		{
			return LoadBuchungen<T>(wgIds, includeDeleted, CancellationToken.None);
		}

		/// <summary>
		/// Gets all <see cref="AfaBuchungEStG"/> that match a certain wgId and Zeitraum.
		/// </summary>
		/// <param name="wgIds">IDs of <see cref="AfaWirtschaftsgut">Wirtschaftsgüter</see> to load.</param>
		/// <param name="includeDeleted">Flag indicating whether bookings marked as deleted should also be returned</param>
		/// <returns>List of <see cref="AfaBuchungEStG"/> matching the specified criteria.</returns>
		public IEnumerable<T> LoadBuchungen<T>(IEnumerable<long> wgIds, bool includeDeleted, CancellationToken cancellationToken)
			where T : AfaBuchungEStG, new()
		{
			try
			{
				// Rows are collected eagerly rather than yielded, so the reader is closed before
				// LoadBilanzBuchungen runs its own queries and before the caller sees the list.
				var result = new List<T>();

				// The asset ids are written directly into an IN list in the SQL text.
				var sql = "SELECT " + StandardFieldList + " FROM " + StandardFromList + " WHERE WirtschaftsgutId in ( " + VallaliaDbUtils.JoinCollection(wgIds) + ")";

				// Without this filter, bookings flagged geloescht are returned as well.
				if (!includeDeleted)
					sql += " AND geloescht = false";

				// The token goes to the command, so a cancellation can abort the running query.
				using (var cmd = CreateCommand(sql, cancellationToken))
				{
					using (var reader = cmd.ExecuteReader())
					{
						while (reader.Read())
						{
							// Each row becomes a new T; LoadFromReader fills it starting at column
							// 0 of the StandardFieldList columns.
							T current = new T();
							current.BeginInit();
							LoadFromReader(reader, current, 0);
							current.EndInit();
							result.Add(current);
						}
					}
				}

				// Attaches BilanzBuchung and its HauptBuchung to the loaded bookings; this runs
				// only after the reader above is disposed.
				LoadBilanzBuchungen(result, cancellationToken);

				return result;
			}
			catch when (cancellationToken.IsCancellationRequested)
			{
				// The filter catches any exception thrown after cancellation was requested,
				// including database errors caused by the abort, and rethrows it as an
				// OperationCanceledException.
				throw new OperationCanceledException(cancellationToken);
			}
		}

		/// <summary>
		/// Groups the results by WirtschaftsgutId; an asset id with no matching bookings gets no
		/// key in the dictionary.
		/// </summary>
		public Dictionary<long, List<AfaBuchungEStG>> LoadBuchungen(IEnumerable<long> wgIds, bool includeDeleted)
		{
			return LoadBuchungen(wgIds, includeDeleted, CancellationToken.None);
		}

		public Dictionary<long, List<AfaBuchungEStG>> LoadBuchungen(IEnumerable<long> wgIds, bool includeDeleted, CancellationToken cancellationToken)
		{
			var buchungen = new Dictionary<long, List<AfaBuchungEStG>>();

			// Within each list, bookings keep the order in which the reader returned them.
			foreach (var buchung in LoadBuchungen<AfaBuchungEStG>(wgIds, includeDeleted, cancellationToken))
			{
				List<AfaBuchungEStG> wgBuchungen;

				// The first booking seen for an asset creates that asset's list; later bookings
				// for it are appended.
				if (!buchungen.TryGetValue(buchung.WirtschaftsgutId, out wgBuchungen))
				{
					wgBuchungen = new List<AfaBuchungEStG>();
					buchungen.Add(buchung.WirtschaftsgutId, wgBuchungen);
				}

				wgBuchungen.Add(buchung);
			}

			return buchungen;
		}

		/// <summary>
		/// Resolves BilanzBuchungId on each booking to a BuchungBilanzBase object with a single
		/// UNION query, which also loads the referenced main bookings. The objects are linked in
		/// place, and nothing is returned.
		/// </summary>
		internal void LoadBilanzBuchungen<T>(IEnumerable<T> afas, CancellationToken cancellationToken)
			where T : AfaBuchungEStG
		{
			try
			{
				var ids = new List<long>();
				foreach (var wg in afas)
				{
					if (wg.BilanzBuchungId > 0)
					{
						ids.Add(wg.BilanzBuchungId);
					}
				}

				// Returns early when no booking references a balance booking, so ids[0] below is
				// never read from an empty list.
				if (ids.Count == 0)
				{
					return;
				}

				var bilbuchungen = new Dictionary<long, BuchungBilanzBase>();

				var wgIds = afas.Select(x => x.WirtschaftsgutId).Distinct().ToList();

				// The mandant is taken from the first referenced balance booking only, and both
				// UNION parts filter on it. Balance bookings of any other mandant are therefore
				// not loaded.
				var mandantId = VallaliaDataConnector.ExecuteScalarLong(this.Connection, "SELECT mandantid FROM buchungbilanzbase WHERE id = " + ids[0]);

				// The scalar lookup above is not given the token, so cancellation is checked here
				// before the larger query.
				cancellationToken.ThrowIfCancellationRequested();
				// The first UNION part selects the referenced balance bookings. The second part
				// selects their main bookings (alias hb) through buch.hauptbuchungid. The IN
				// filters are added only for short lists: under 100 asset ids and under 1000
				// booking ids. For example, with 150 assets the wirtschaftsgutid filter is
				// dropped, and every balance booking of the mandant joined to any depreciation
				// booking is read. Any extra rows cannot match the lookup below.
				var sql =
					String.Format(
					@"(
                     SELECT DISTINCT {0} 
                     FROM {1} AS buch, {2} AS afa 
                     WHERE buch.mandantid = {3} AND buch.id = afa.bilanzbuchungid  
                        {4}
                        {5}
                    )UNION(
                     SELECT DISTINCT {6} 
                     FROM {7} AS buch 
                     INNER JOIN {8} AS afa ON afa.bilanzbuchungid = buch.id
                     INNER JOIN buchungbilanzbase AS hb ON buch.mandantid = {9} AND hb.id = buch.hauptbuchungid AND buch.hauptbuchungid IS NOT NULL 
                     WHERE buch.mandantid = {10} AND buch.id = afa.bilanzbuchungid 
                        {11}
                        {12}
                    )",
						BuchungBilanzBaseManager.StandardFieldList.Replace(
							BuchungBilanzBaseManager.StandardFromList,
							"buch"),
						BuchungBilanzBaseManager.StandardFromList,
						AfaBuchungEStGManager.StandardFromList,
						mandantId,
						(wgIds.Count <
						 100
							 ? (" AND afa.wirtschaftsgutid IN( " +
								 VallaliaDbUtils.JoinCollection(wgIds) + " ) ")
							 : string.Empty),
						(ids.Count <
						 1000
							 ? (" AND buch.id IN( " +
								 VallaliaDbUtils.JoinCollection(ids) + " ) ")
							 : string.Empty),
						BuchungBilanzBaseManager.StandardFieldList.Replace(
							BuchungBilanzBaseManager.StandardFromList,
							"hb"),
						BuchungBilanzBaseManager.StandardFromList,
						AfaBuchungEStGManager.StandardFromList,
						mandantId,
						mandantId,
						(wgIds.Count <
						 100
							 ? (" AND afa.wirtschaftsgutid IN( " +
								 VallaliaDbUtils.JoinCollection(wgIds) + " ) ")
							 : string.Empty),
						(ids.Count <
						 1000
							 ? (" AND buch.id IN( " +
								 VallaliaDbUtils.JoinCollection(ids) + " ) ")
							 : string.Empty));

				// The Replace calls above swap the table name in StandardFieldList for the alias
				// buch or hb, so LoadFromReader sees the same column layout from both UNION parts.
				using (var cmd = CreateCommand(sql, cancellationToken))
				{
					using (var reader = cmd.ExecuteReader())
					{
						while (reader.Read())
						{
							BuchungBilanzBase current = new BuchungBilanzBase();
							current.BeginInit();
							BuchungBilanzBaseManager.LoadFromReader(reader, current, 0);
							current.EndInit();
							// Only the first row for each id is kept, so a repeated id cannot make
							// Add throw.
							if (!bilbuchungen.ContainsKey(current.Id))
							{
								bilbuchungen.Add(current.Id, current);
							}
						}
					}
				}

				foreach (var wg in afas)
				{
					var awg = wg;

					// Bookings whose balance booking was not returned keep BilanzBuchung unset and
					// their Changed flag as it was.
					if (awg.BilanzBuchungId > 0)
					{
						if (bilbuchungen.TryGetValue(awg.BilanzBuchungId, out var temp))
						{
							awg.BilanzBuchung = temp;

							// The main booking is linked only if the second UNION part loaded it
							// in this same query.
							if (awg.BilanzBuchung.HauptBuchungId > 0)
							{
								if (bilbuchungen.TryGetValue(awg.BilanzBuchung.HauptBuchungId, out var val))
								{
									awg.BilanzBuchung.HauptBuchung = val;
								}
							}

							// Changed is reset after the assignments, so attaching the loaded
							// objects is not counted as an edit of the booking.
							awg.Changed = false;
						}
					}
				}
			}
			catch when (cancellationToken.IsCancellationRequested)
			{
				throw new OperationCanceledException(cancellationToken);
			}
		}

		/// <summary>
		/// Gets all <see cref="AfaAfaBuchungEStG"/> that match a certain company and nummer Zeitraum.
		/// </summary>
		/// <param name="mandId">Id of <see cref="Mandant">company</see> in which to search.</param>
		/// <param name="buchungsart">Buchungsarten of <see cref="Mandant">company</see> in which to search.</param>
		/// <param name="zrNr">Number of <see cref="Zeitraum">Zeitraum</see> in which to search.</param>
		/// <returns>List of <see cref="AfaAfaBuchungEStG"/> matching the specified criteria.</returns>
		public IEnumerable<T> LoadBuchungen<T>(long mandId, Buchungsarten buchungsart, int zrNr)
			where T : AfaBuchungEStG, new()
		{
			string sql = "SELECT " + StandardFieldList + " FROM " + StandardFromList + " WHERE geloescht = false and buchungsherkunft = " + (int)buchungsart + " and zeitraumnummer= " + zrNr + " and " +
						 " WirtschaftsgutId in (select id from wirtschaftsgut where id in (select wglisteid from wgkontowgliste where wgkontoid in (select wgkontenid from wgpositionwgkonten where wgpositionid in (select id from wgposition where mandantid=" + mandId + "))))";
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, CommandBehavior.Default, sql))
				while (reader.Read())
				{
					// This is an iterator, so the query runs only when enumeration starts, and the
					// reader stays open until enumeration ends or is disposed. Callers that write
					// while iterating should copy the results first, as the renumbering methods
					// do.
					T current = new T();
					current.BeginInit();
					LoadFromReader(reader, current, 0);
					current.EndInit();
					yield return current;
				}
		}
		/// <summary>
		/// Same filters as the previous overload, plus afabuchungsart. This separates herkunft
		/// (Buchungsarten) from the booking kind (AfaWgBuchungsart).
		/// </summary>
		public IEnumerable<T> LoadBuchungen<T>(long mandId, Buchungsarten buchungsherkunft, AfaWgBuchungsart buchungsart, int zrNr)
where T : AfaBuchungEStG, new()
		{
			string sql = "SELECT " + StandardFieldList + " FROM " + StandardFromList + " WHERE geloescht = false AND buchungsherkunft = " + (int)buchungsherkunft + " AND zeitraumnummer= " + zrNr + " AND afabuchungsart = " + (int)buchungsart + " AND " +
						 " WirtschaftsgutId in (SELECT id FROM wirtschaftsgut WHERE id in (SELECT wglisteid from wgkontowgliste WHERE wgkontoid in (SELECT wgkontenid from wgpositionwgkonten WHERE wgpositionid in (SELECT id FROM wgposition WHERE mandantid=" + mandId + "))))";
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, CommandBehavior.Default, sql))
				while (reader.Read())
				{
					T current = new T();
					current.BeginInit();
					LoadFromReader(reader, current, 0);
					current.EndInit();
					yield return current;
				}
		}
		/// <summary>
		/// Marked Obsolete with error set to true, so any call to this overload fails to compile;
		/// the message points to the start/end overload.
		/// </summary>
		[Obsolete("Methode mit start und ende benutzen", true)]
		public IEnumerable<T> LoadBuchungen<T>(long mandId, Buchungsarten buchungsart, int zrNr, int erfnr) where T : AfaBuchungEStG, new()
		{
			string sql = "SELECT " + StandardFieldList + " FROM " + StandardFromList + " WHERE geloescht = false and buchungsherkunft = " + (int)buchungsart + " and zeitraumnummer= " + zrNr + " and Erfassungsnummer= " + erfnr + " and " +
						 " WirtschaftsgutId in (select id from wirtschaftsgut where id in (select wglisteid from wgkontowgliste where wgkontoid in (select wgkontenid from wgpositionwgkonten where wgpositionid in (select id from wgposition where mandantid=" + mandId + "))))";
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, CommandBehavior.Default, sql))
				while (reader.Read())
				{
					T current = new T();
					current.BeginInit();
					LoadFromReader(reader, current, 0);
					current.EndInit();
					yield return current;
				}
		}
		/// <summary>
		/// Values are passed to ExecuteReader in the order their placeholders appear: herkunft,
		/// start, ende, erfNr, mandId. Both date bounds are inclusive, and rows come back ordered
		/// by Id.
		/// </summary>
		public IEnumerable<T> LoadBuchungen<T>(long mandId, Buchungsarten buchungsart, DateTime start, DateTime ende, int erfnr) where T : AfaBuchungEStG, new()
		{
			string sql = "SELECT " + StandardFieldList + " FROM " + StandardFromList + " WHERE geloescht = false and buchungsherkunft = @herkunft and buchungsdatum >= @start and buchungsdatum <= @ende and Erfassungsnummer= @erfNr and " +
						 " WirtschaftsgutId in (select id from wirtschaftsgut where id in (select wglisteid from wgkontowgliste where wgkontoid in (select wgkontenid from wgpositionwgkonten where wgpositionid in (select id from wgposition where mandantid=@mandId)))) Order by Id";
			using (var reader = VallaliaDataConnector.ExecuteReader(Connection, CommandBehavior.Default, sql, (int)buchungsart, start, ende, erfnr, mandId))
				while (reader.Read())
				{
					var current = new T();
					current.BeginInit();
					LoadFromReader(reader, current, 0);
					current.EndInit();
					yield return current;
				}
		}
		/// <summary>
		/// Unlike the mandant loaders, this overload has no geloescht filter, so deleted bookings
		/// of the asset are included. wg.Id is read only when enumeration begins.
		/// </summary>
		public IEnumerable<T> LoadBuchungen<T>(AfaWirtschaftsgut wg, Buchungsarten buchungsart, int zrNr, int erfnr) where T : AfaBuchungEStG, new()
		{
			string sql = "SELECT " + StandardFieldList + " FROM " + StandardFromList + " WHERE buchungsherkunft = " + (int)buchungsart + " and zeitraumnummer= " + zrNr + " and Erfassungsnummer= " + erfnr + " and " +
						 " WirtschaftsgutId = " + wg.Id;
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, CommandBehavior.Default, sql))
				while (reader.Read())
				{
					T current = new T();
					current.BeginInit();
					LoadFromReader(reader, current, 0);
					current.EndInit();
					yield return current;
				}
		}
		/// <summary>
		/// Returns every non-deleted booking of the mandant across all periods and herkunft values.
		/// </summary>
		public IEnumerable<T> LoadBuchungen<T>(long mandId) where T : AfaBuchungEStG, new()
		{
			string sql = "SELECT " + StandardFieldList + " FROM " + StandardFromList + " WHERE geloescht = false and " +
						 " WirtschaftsgutId in (select id from wirtschaftsgut where id in (select wglisteid from wgkontowgliste where wgkontoid in (select wgkontenid from wgpositionwgkonten where wgpositionid in (select id from wgposition where mandantid=" + mandId + "))))";
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, CommandBehavior.Default, sql))
				while (reader.Read())
				{
					T current = new T();
					current.BeginInit();
					LoadFromReader(reader, current, 0);
					current.EndInit();
					yield return current;
				}
		}

		/// <summary>
		/// Closes the numbering gap after entry erfNr is removed. Each booking in the period
		/// numbered above erfNr moves down by one. For example, with erfNr 3, bookings 2, 4 and 5
		/// become 2, 3 and 4. The method always returns true.
		/// </summary>
		public bool UpdateSbErfassungsnummern(Buchungsarten buchungsarten, long mandId, int zrNr, int erfNr)
		{
			// The lazy results are copied into a list so the reader is closed before
			// UpdateExisting writes.
			foreach (var tempBuchung in new List<AfaBuchungEStG>(LoadBuchungen<AfaBuchungEStG>(mandId, buchungsarten, zrNr)))
			{
				if (tempBuchung.Erfassungsnummer <= erfNr)
					continue;
				tempBuchung.Erfassungsnummer--;
				UpdateExisting(tempBuchung);
			}
			return true;
		}

		/// <summary>
		/// erfNummern maps old numbers (Value) to new numbers (Key). Bookings of the given herkunft
		/// and period are renumbered first, then their HB depreciation counterparts when bilmog is
		/// false, and then the matching Erfassung records.
		/// </summary>
		public void RenummeriereSbErfassungsnummern(Buchungsarten buchungsarten, long mandId, int zrNr, List<KeyValuePair<long, long>> erfNummern, bool bilmog)
		{
			List<AfaBuchungEStG> anschaffungen = new List<AfaBuchungEStG>(LoadBuchungen<AfaBuchungEStG>(mandId, buchungsarten, zrNr));

			// abschreibungen stays null unless buchungsarten is Abschreibung or
			// AbschreibungSbvermoegen. In those cases it holds the other herkunft's Zuschreibung
			// bookings, whose ids are used only for the Erfassung lookup below.
			List<AfaBuchungEStG> abschreibungen = null;
			AfaAfaBuchungManager abchmg = Pool.GetManager<AfaAfaBuchungManager>();
			AfaBuchungHbCollection abschreibungenHB = new AfaBuchungHbCollection();
			if (!bilmog)
			{
				// With bilmog set, no HB bookings are loaded, the collection stays empty, and the
				// HB branch in the loop below is skipped.
				abschreibungenHB.AddRange(abchmg.LoadBuchungen<AfaBuchung>(mandId, buchungsarten, zrNr));
			}

			// Zuschreibung bookings always come from herkunft AnschaffungSbvermoegen, whatever
			// buchungsarten is. Only their ids are collected, and the bookings themselves are not
			// renumbered.
			List<AfaBuchungEStG> zuschreibungen = new List<AfaBuchungEStG>(LoadBuchungen<AfaBuchungEStG>(mandId, Buchungsarten.AnschaffungSbvermoegen, AfaWgBuchungsart.Zuschreibung, zrNr));

			if (buchungsarten == Buchungsarten.AbschreibungSbvermoegen)
			{
				abschreibungen = new List<AfaBuchungEStG>(LoadBuchungen<AfaBuchungEStG>(mandId, Buchungsarten.Abschreibung, AfaWgBuchungsart.Zuschreibung, zrNr));
			}
			if (buchungsarten == Buchungsarten.Abschreibung)
			{
				abschreibungen = new List<AfaBuchungEStG>(LoadBuchungen<AfaBuchungEStG>(mandId, Buchungsarten.AbschreibungSbvermoegen, AfaWgBuchungsart.Zuschreibung, zrNr));
			}
			// Collects the ids of every loaded booking, whether renumbered or not, to select the
			// Erfassung records updated at the end.
			List<long> bilientwids = new List<long>();
			foreach (AfaBuchungEStG anschaffung in anschaffungen)
			{
				bilientwids.Add(anschaffung.Id);
				foreach (KeyValuePair<long, long> tempnummer in erfNummern)
				{
					if (anschaffung.Erfassungsnummer != tempnummer.Value)
						continue;
					if (abschreibungenHB.Count > 0)
					{
						// The HB counterpart is looked up by the booking's old number and the
						// herkunft. It is renumbered only if its AfaBuchungsart matches the tax
						// booking's.
						AfaBuchung abchre = abschreibungenHB.FindAfaBuchung(anschaffung.Erfassungsnummer, buchungsarten);
						if (abchre != null && abchre.AfaBuchungsart == anschaffung.AfaBuchungsart)
						{
							abchre.Erfassungsnummer = (int)tempnummer.Key;
							abchmg.UpdateExisting(abchre);
						}
					}
					anschaffung.Erfassungsnummer = (int)tempnummer.Key;
					UpdateExisting(anschaffung);
					// Stops after the first matching pair, so one booking is renumbered once. With
					// pairs (5←4) and (6←5), a booking numbered 4 becomes 5 and is not then moved
					// on to 6.
					break;
				}
			}
			foreach (AfaBuchungEStG zuschreibung in zuschreibungen)
			{
				bilientwids.Add(zuschreibung.Id);
			}
			if (abschreibungen != null)
			{
				foreach (AfaBuchungEStG abschreibung in abschreibungen)
				{
					bilientwids.Add(abschreibung.Id);
				}
			}

			if (bilientwids.Count > 0)
			{
				// Erfassung records are loaded by the collected booking ids. The false argument
				// has the same form as the includeDeleted flag used by the loaders here.
				var manger = GetManager<AfaAfaBuchEStgErfassungManager>();
				foreach (AfaAfaBuchEStgErfassung bil in new List<AfaAfaBuchEStgErfassung>(manger.LoadBuchungsSbrfassung<AfaAfaBuchEStgErfassung>(bilientwids, false)))
				{
					// Erfassung records of another herkunft keep their number; the rest follow the
					// same first-match rule as the bookings.
					if (bil.Buchungsherkunft != buchungsarten)
						continue;
					foreach (KeyValuePair<long, long> pair in erfNummern)
					{
						if (bil.Erfassungsnummer != pair.Value)
							continue;
						bil.Erfassungsnummer = (int)pair.Key;
						manger.UpdateExisting(bil);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Returns the non-deleted bookings linked to one balance booking, lazily like the mandant
		/// loaders.
		/// </summary>
		public IEnumerable<T> LoadBuchungenAbchluss<T>(long buchungBilanzBaseId)
where T : AfaBuchungEStG, new()
		{
			string sql = "SELECT " + StandardFieldList + " FROM " + StandardFromList + " WHERE geloescht = false AND bilanzbuchungid = " + buchungBilanzBaseId;
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, CommandBehavior.Default, sql))
				while (reader.Read())
				{
					T current = new T();
					current.BeginInit();
					LoadFromReader(reader, current, 0);
					current.EndInit();
					yield return current;
				}
		}
		/// <summary>
		/// Multi-id variant: the ids are written into one IN list in the SQL text.
		/// </summary>
		public IEnumerable<T> LoadBuchungenAbchluss<T>(IEnumerable<long> buchungBilanzBaseIds)
where T : AfaBuchungEStG, new()
		{
			string sql = "SELECT " + StandardFieldList + " FROM " + StandardFromList + " WHERE geloescht = false AND bilanzbuchungid in (" + Vallalia.Data.VallaliaDbUtils.JoinCollection(buchungBilanzBaseIds) + ")";
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, CommandBehavior.Default, sql))
				while (reader.Read())
				{
					T current = new T();
					current.BeginInit();
					LoadFromReader(reader, current, 0);
					current.EndInit();
					yield return current;
				}
		}
		#endregion



		#region RemoveBuchungen

		/// <summary>
		/// Marks a <see cref="AfaBuchungEStG"/> which matches a certain company and nummer <see cref="Zeitraum"/>. as deleted.
		/// </summary>
		/// <param name="zr">nummer of <see cref="Zeitraum">Zeitraum</see> in which to search.</param>
		/// <param name="wg">number of <see cref="Wirtschaftsgut">Wirtschaftsgut</see> to search.</param>
		public void RemoveDummyAfaBuchung(AfaZeitraum zr, AfaWirtschaftsgut wg)
		{
			// This method is not an iterator, so the null checks run as soon as it is called.
			if (zr == null)
				throw new ArgumentNullException(nameof(zr));

			if (wg == null)
				throw new ArgumentNullException(nameof(wg));

			AfaBuchungEStG b = null;
			// Looks for the asset's dummy annual depreciation booking at the period end. If none
			// is found, nothing changes.
			b = wg.BuchungSbCollection.FindDummyJahresAbschreibungsbuchung(zr.Ende);

			if (b != null)
			{
				// Geloescht is set on the in-memory object before RemoveExisting is called with
				// it.
				b.Geloescht = true;
				RemoveExisting(b);
			}
		}

		internal void RemoveDummyVollabgangAbschreibung(AfaZeitraum zr, AfaWirtschaftsgut wg, Buchungsarten herkunft)
		{
			if (zr == null)
				throw new ArgumentNullException(nameof(zr));

			if (wg == null)
				throw new ArgumentNullException(nameof(wg));

			AfaBuchungEStG b = null;
			// Same as RemoveDummyAfaBuchung, but the dummy booking is also selected by herkunft.
			b = wg.BuchungSbCollection.FindDummyJahresAbschreibungsbuchung(zr.Ende, herkunft);

			if (b != null)
			{
				b.Geloescht = true;
				RemoveExisting(b);
			}
		}

		#endregion

		#region Update besonderes

		/// <summary>
		/// Clears the amount fields of the booking in memory and sets IABGrundRGM to Kein. Fields
		/// not listed here, such as Id, WirtschaftsgutId and Erfassungsnummer, are left unchanged.
		/// Nothing is saved here, so the caller has to persist the booking.
		/// </summary>
		internal void ResetBuchung(AfaBuchungEStG parentAnschaffung)
		{
			parentAnschaffung.AfaBeginnWj = 0.0M;
			parentAnschaffung.AfaEndeWj = 0.0M;
			parentAnschaffung.AfaGebucht = 0.0M;
			parentAnschaffung.AfaKum = 0.0M;
			parentAnschaffung.AfaLaufend = 0.0M;
			parentAnschaffung.AHK = 0.0M;
			parentAnschaffung.AHKAbzugsbetrag = 0.0M;
			parentAnschaffung.AHKAlternativ = 0.0M;
			parentAnschaffung.AHKUrspruenglich = 0.0M;
			parentAnschaffung.AusserPlanAfA = 0.0M;
			parentAnschaffung.BuchwertAktuell = 0.0M;
			parentAnschaffung.IAB = 0.0M;
			parentAnschaffung.IABBetragRGM = 0.0M;
			parentAnschaffung.IABGrundRGM = AfaIABGrundRGM.Kein;
			parentAnschaffung.Jahresleistung = 0.0M;
			parentAnschaffung.KorrekturBilMoG = 0.0M;
			parentAnschaffung.RestbuchwertBeginnWj = 0.0M;
			parentAnschaffung.RestbuchwertEndeW = 0.0M;
			parentAnschaffung.Restleistung = 0.0M;
			parentAnschaffung.Umbuchung = 0.0M;
			parentAnschaffung.Zugang = 0.0M;
			parentAnschaffung.ZuschreibungenWj = 0.0M;
		}

		#endregion
	}
}
