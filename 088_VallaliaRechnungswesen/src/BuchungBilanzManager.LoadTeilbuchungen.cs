/*
 * Fills lazily loaded data onto BuchungBilanz postings that are already in memory, and onto their
 * Teilbuchungen: the latest OSS Sondermeldung, the UStVA correction periods, flags for documents
 * and comments, and the Teilbuchungen themselves. Each loader gathers the ids of the postings it
 * was given and runs batched queries that pass those ids as an Int64 array parameter. It then
 * writes the rows back onto the matching objects by looking each id up in a dictionary. Most
 * loaders clear the target property first, so postings without rows end up with an empty or null
 * value. A catch filter turns any exception thrown once cancellation has been requested into an
 * OperationCanceledException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Data;
using System.ComponentModel;
using System.Data.Common;
using Vallalia;
using Vallalia.Data;
using Vallalia.ComponentModel;
using Vallalia.BusinessObjects;

namespace Vallalia.Rechnungswesen
{
	#region BuchungBilanzMultiBuchungen

	public partial class BuchungBilanzManager : BuchungBilanzBaseManager, INotifyStatusChanged
	{
		/// <summary>
		/// Sets SondermeldungOSS on every given posting and on each of its Teilbuchungen, using one
		/// batched lookup for all their ids; postings with no hit get null but are still marked as
		/// loaded.
		/// </summary>
		public void LoadSondermeldungOSS<T>(IEnumerable<T> buchungen, CancellationToken cancellationToken) where T : BuchungBilanz {
			if (buchungen == null) {
				throw new ArgumentNullException(nameof(buchungen));
			}

			if (!buchungen.Any()) {
				return;
			}

			// Groups by Id rather than calling ToDictionary directly, so the same id appearing
			// more than once in the input is allowed and every instance with that id receives the
			// result.
			var buchungenDict = buchungen
				.Select(x => (new IBuchung[] { x }).Union(x.Teilbuchungen))
				.SelectMany(x => x)
				.GroupBy(
					x => x.Id, 
					x => x
				)
				.ToDictionary(
					x => x.Key, 
					x => x.ToList()
				);

			// Clears the flag and value before loading, so if the lookup throws, the postings stay
			// marked as not loaded instead of keeping stale data.
			foreach (var buchung in buchungenDict.Values.SelectMany(x => x)) {
				buchung.SondermeldungOSSLoaded = false;
				buchung.SondermeldungOSS = null;
			}

			var dict = this.GetManager<BuchungSondermeldungOSSManager>().LoadLastSondermeldungOSSSimple(buchungenDict.Keys, cancellationToken);
			foreach (var buchung in buchungenDict.Values.SelectMany(x => x)) {
				// TryGetValue leaves oss at null when the id has no entry, so the posting still
				// counts as loaded, with no Sondermeldung.
				dict.TryGetValue(buchung.Id, out var oss);
				buchung.SondermeldungOSSLoaded = true;
				buchung.SondermeldungOSS = oss;
			}
		}

		/// <summary>
		/// Convenience overload that cannot be cancelled.
		/// </summary>
		public void LoadUStVAKorrekturZeitraumKorrektur<T>(IEnumerable<T> buchungen) where T : BuchungBilanz {
			this.LoadUStVAKorrekturZeitraumKorrektur<T>(buchungen, CancellationToken.None);
		}

		/// <summary>
		/// For each group, collects the main postings and their Teilbuchungen into one id map and
		/// loads it through either the UStVASecond or the UStVAFirst path, depending on whether
		/// UStVASecond is active for that Mandant and year. Postings of other types are left
		/// untouched.
		/// </summary>
		public void LoadUStVAKorrekturZeitraumKorrektur<T>(IEnumerable<T> buchungen, CancellationToken cancellationToken) where T : BuchungBilanz {
			if (buchungen == null) {
				throw new ArgumentNullException(nameof(buchungen));
			}

			// Only the bookkeeping's postings are handled; they are grouped by Mandant, Wirtschaftsjahr and the
			// year of the UStVA value date, because that year decides which return procedure
			// applies.
			var dict = new Dictionary<(long, long, int), List<T>>();
			foreach (var buchung in buchungen) {
				if (buchung.Typ == BuchungBilanzTypen.Finanzbuchhaltung) {
					var datum = BuchungBilanz.GetDatumBuchungUStVAWert(buchung, out var hasBetrag);
					var year = datum.Year;
					if (!dict.TryGetValue((buchung.MandantId, buchung.WirtschaftsjahrId, year), out var items)) {
						dict.Add((buchung.MandantId, buchung.WirtschaftsjahrId, year), items = new List<T>());
					}
					items.Add(buchung);
				}
			}

			foreach (var kz in dict.Keys) {
				var mdId = kz.Item1;
				var wjId = kz.Item2;
				var year = kz.Item3;

				cancellationToken.ThrowIfCancellationRequested();

				// Ids must be unique across the main postings and Teilbuchungen of a group,
				// because Dictionary.Add throws ArgumentException on a repeated key.
				var ibbDict = new Dictionary<long, IBuchung>();
				foreach (var ibb in dict[(mdId, wjId, year)]) {
					ibbDict.Add(ibb.Id, ibb);
					foreach (var ibbTeil in ibb.Teilbuchungen) {
						ibbDict.Add(ibbTeil.Id, ibbTeil);
					}
				}

				// The year is cast to short for the check, so, for example, a UStVA value date in
				// 2024 asks whether UStVASecond is active for Mandant mdId in 2024.
				if (this.GetManager<UStVASecondManager>().IsActiveUStVASecond(mdId, (short)year)) {
					this.LoadUStVAKorrekturZeitraumKorrekturUStVASecond(mdId, wjId, ibbDict, cancellationToken);
				} else {
					this.LoadUStVAKorrekturZeitraumKorrekturUStVAFirst(mdId, wjId, ibbDict, cancellationToken);
				}
			}
		}

		/// <summary>
		/// Reads the non-zero ZeitraumKorrektur values from ustvakorrekturen into each posting's
		/// list. An empty map returns at once, without touching any posting.
		/// </summary>
		private void LoadUStVAKorrekturZeitraumKorrekturUStVAFirst(long mdId, long wjId, Dictionary<long, IBuchung> ibbDict, CancellationToken cancellationToken) {
			try {
				if (ibbDict == null) {
					throw new ArgumentNullException(nameof(ibbDict));
				}
				if (ibbDict.Count == 0) {
					return;
				}

				// GROUP BY on both columns yields each (buchungid, period) pair once, so a period
				// is never added twice to the same list.
				var sql = @"
SELECT ukorr.buchungid, ukorr.ZeitraumKorrektur AS ZrKorrektur FROM ustvakorrekturen AS ukorr
WHERE ukorr.geloescht = FALSE AND ukorr.ZeitraumKorrektur IS NOT NULL AND ukorr.ZeitraumKorrektur <> 0
AND ukorr.buchungid = ANY(@ids)
GROUP BY ukorr.buchungid, ukorr.ZeitraumKorrektur";
				// Resets to null first so that, after reading, null marks "no rows" and can be
				// told apart from a list already started.
				foreach (var ibb in ibbDict.Values) {
					ibb.UStVAKorrekturZeitraumKorrektur = null;
				}
				using (var cmd = this.CreateCommand(sql, cancellationToken)) {
					cmd.AddArrayParameter(DbType.Int64, "@ids", ParameterDirection.Input).Value = ibbDict.Keys.ToArray();
					using (var reader = cmd.ExecuteReader()) {
						while (reader.Read()) {
							long id = VallaliaSQLValues.GetLong(reader, 0);
							var zeitraum = VallaliaSQLValues.GetInt(reader, 1);
							if (ibbDict.TryGetValue(id, out var ibb)) {
								if (ibb.UStVAKorrekturZeitraumKorrektur == null) {
									ibb.UStVAKorrekturZeitraumKorrektur = new List<int>();
								}
								ibb.UStVAKorrekturZeitraumKorrektur.Add(zeitraum);
							}
						}
					}
				}
				// Every posting ends with a non-null list; lists with rows are sorted in
				// descending order, e.g. [3, 7, 5] becomes [7, 5, 3].
				foreach (var ibb in ibbDict.Values) {
					if (ibb.UStVAKorrekturZeitraumKorrektur == null) {
						ibb.UStVAKorrekturZeitraumKorrektur = new List<int>();
					} else {
						ibb.UStVAKorrekturZeitraumKorrektur.Sort((x, y) => y.CompareTo(x));
					}
				}
			} catch when (cancellationToken.IsCancellationRequested) {
				// The filter runs only when cancellation was requested, so other failures
				// propagate unchanged.
				throw new OperationCanceledException(cancellationToken);
			}
		}

		/// <summary>
		/// Same fill pattern as the UStVAFirst path, but the periods come from UStVASecond
		/// Meldungen linked to the posting. Each period is encoded as year*100+month of the
		/// Meldung's VAKlardatum, so November 2023 becomes 202311.
		/// </summary>
		private void LoadUStVAKorrekturZeitraumKorrekturUStVASecond(long mdId, long wjId, Dictionary<long, IBuchung> ibbDict, CancellationToken cancellationToken) {
			try {
				if (ibbDict == null) {
					throw new ArgumentNullException(nameof(ibbDict));
				}
				if (ibbDict.Count == 0) {
					return;
				}

				// mdId is formatted into the SQL text twice and meldeart is fixed to 1; only the
				// posting ids go in as a parameter. DISTINCT keeps a period from being repeated
				// when several Meldungen share a month.
				var sql = string.Format(@"
SELECT DISTINCT 
ub.buchungid AS buchungId, 
((date_part('year', meld.VAKlardatum) * 100) + date_part('month', meld.VAKlardatum)) AS ZrKorrektur 
FROM ustvasecondbuchung AS ub
INNER JOIN ustvasecondmeldungbuchung AS meldBuch ON meldBuch.geloescht = FALSE AND meldBuch.ustvabuchungid = ub.id
INNER JOIN ustvasecondmeldung AS meld ON meld.geloescht = FALSE AND meld.id = meldBuch.meldungid AND meld.mandantid = {0} AND meld.meldeart = {1}
WHERE ub.geloescht = FALSE AND ub.mandantid = {2}
AND ub.buchungid = ANY(@ids)
", mdId, 1, mdId);

				foreach (var ibb in ibbDict.Values) {
					ibb.UStVAKorrekturZeitraumKorrektur = null;
				}
				using (var cmd = this.CreateCommand(sql, cancellationToken)) {
					cmd.AddArrayParameter(DbType.Int64, "@ids", ParameterDirection.Input).Value = ibbDict.Keys.ToArray();
					using (var reader = cmd.ExecuteReader()) {
						while (reader.Read()) {
							long id = VallaliaSQLValues.GetLong(reader, 0);
							var zeitraum = VallaliaSQLValues.GetInt(reader, 1);
							if (ibbDict.TryGetValue(id, out var ibb)) {
								if (ibb.UStVAKorrekturZeitraumKorrektur == null) {
									ibb.UStVAKorrekturZeitraumKorrektur = new List<int>();
								}
								ibb.UStVAKorrekturZeitraumKorrektur.Add(zeitraum);
							}
						}
					}
				}
				foreach (var ibb in ibbDict.Values) {
					if (ibb.UStVAKorrekturZeitraumKorrektur == null) {
						ibb.UStVAKorrekturZeitraumKorrektur = new List<int>();
					} else {
						// Descending order puts the most recent year-month first, e.g. [202303,
						// 202311] becomes [202311, 202303].
						ibb.UStVAKorrekturZeitraumKorrektur.Sort((x, y) => y.CompareTo(x));
					}
				}

				// Only postings that already have at least one reported period are checked for a
				// later, unreported UStVA booking.
				var ibbAllUStVA = ibbDict.Values.Where(x => x.UStVAKorrekturZeitraumKorrektur.Count > 0);
				if (ibbAllUStVA.Any()) {
					var ustvaBuchungen = this.GetManager<UStVASecondBuchungManager>().LoadLastUStVABuchungen(ibbAllUStVA.Select(x => x.Id), cancellationToken);
					foreach (var ustvaBuchung in ustvaBuchungen.Values.Where(x => x.IstGemeldetUStVA == false)) {
						if (ibbDict.TryGetValue(ustvaBuchung.BuchungId, out var ibb)) {
							// Inserts 0 ahead of the descending periods, e.g. [202311, 202303]
							// becomes [0, 202311, 202303], for postings whose last UStVA booking
							// has IstGemeldetUStVA false.
							ibb.UStVAKorrekturZeitraumKorrektur.Insert(0, 0);
						}
					}
				}
			} catch when (cancellationToken.IsCancellationRequested) {
				throw new OperationCanceledException(cancellationToken);
			}
		}

		/// <summary>
		/// Returns the ids of the given main postings that have at least one non-deleted row in
		/// buchungbilanzdokument. Teilbuchungen are not queried here.
		/// </summary>
		private List<long> LoadHasDokumenteIds<T>(Dictionary<long, T> buchungen, CancellationToken cancellationToken) where T : BuchungBilanzBase {
			try {
				var rI = new List<long>();
				var dictB = new Dictionary<(long, long), List<T>>();
				foreach (var buchung in buchungen.Values) {
					if (!dictB.TryGetValue((buchung.MandantId, buchung.WirtschaftsjahrId), out var list)) {
						dictB.Add((buchung.MandantId, buchung.WirtschaftsjahrId), list = new List<T>());
					}
					list.Add(buchung);
				}
				// One query per Mandant and Wirtschaftsjahr pair; the SQL itself filters only by
				// posting id, and the pair serves just to split the batch.
				foreach (var kz in dictB) {
					var mdId = kz.Key.Item1;
					var wjId = kz.Key.Item2;

					cancellationToken.ThrowIfCancellationRequested();

					var list = kz.Value;
					var sql = @"
SELECT buchungbilanzdokument.buchungid FROM buchungbilanzdokument 
WHERE buchungbilanzdokument.geloescht = FALSE AND buchungbilanzdokument.buchungid = ANY(@ids)
GROUP BY buchungbilanzdokument.buchungid";
					using (var cmd = this.CreateCommand(sql, cancellationToken)) {
						cmd.AddArrayParameter(DbType.Int64, "@ids", ParameterDirection.Input).Value = list.Select(x => x.Id).ToArray();
						using (var reader = cmd.ExecuteReader()) {
							while (reader.Read()) {
								var nr = VallaliaSQLValues.GetLong(reader, 0);
								// Only ids present in the input are returned, and GROUP BY keeps
								// each id to a single entry.
								var exists = buchungen.TryGetValue(nr, out var ibb);
								if (exists) {
									rI.Add(nr);
								}
							}
						}
					}
				}

				return rI;
			} catch when (cancellationToken.IsCancellationRequested) {
				throw new OperationCanceledException(cancellationToken);
			}
		}

		/// <summary>
		/// Returns, for each main posting or Teilbuchung that has non-deleted comments with a
		/// Wirtschaftsjahr set, whether any of those comments is an info letter.
		/// </summary>
		private Dictionary<long, bool> LoadHasKommentareIds<T>(Dictionary<long, T> buchungen, CancellationToken cancellationToken) where T : BuchungBilanz {
			try {
				var dict = new Dictionary<long, bool>();
				var dictB = new Dictionary<(long, long), List<T>>();
				foreach (var buchung in buchungen.Values) {
					if (!dictB.TryGetValue((buchung.MandantId, buchung.WirtschaftsjahrId), out var list)) {
						dictB.Add((buchung.MandantId, buchung.WirtschaftsjahrId), list = new List<T>());
					}
					list.Add(buchung);
				}
				foreach (var kz in dictB.Keys) {
					var mdId = kz.Item1;
					var wjId = kz.Item2;

					cancellationToken.ThrowIfCancellationRequested();

					var list = dictB[(mdId, wjId)];
					// Teilbuchung ids are included so that comments attached to a Teilbuchung are
					// found as well.
					var ibbDict = new Dictionary<long, IBuchung>();
					foreach (var ibb in list) {
						ibbDict.Add(ibb.Id, ibb);
						foreach (var ibbTeil in ibb.Teilbuchungen) {
							ibbDict.Add(ibbTeil.Id, ibbTeil);
						}
					}

					var sql = @"
SELECT gliederungkontokommentar.buchungid, gliederungkontokommentar.infobrief FROM gliederungkontokommentar 
WHERE gliederungkontokommentar.geloescht = FALSE AND gliederungkontokommentar.buchungid = ANY(@ids) AND gliederungkontokommentar.wirtschaftsjahrid IS NOT NULL
GROUP BY gliederungkontokommentar.buchungid, gliederungkontokommentar.infobrief";
					using (var cmd = this.CreateCommand(sql, cancellationToken)) {
						cmd.AddArrayParameter(DbType.Int64, "@ids", ParameterDirection.Input).Value = ibbDict.Keys.ToArray();
						using (var reader = cmd.ExecuteReader()) {
							while (reader.Read()) {
								var nr = VallaliaSQLValues.GetLong(reader, 0);
								var infobrief = VallaliaSQLValues.GetBoolean(reader, 1);
								var exists = ibbDict.TryGetValue(nr, out var ibb);
								if (exists) {
									// A true value is never overwritten: rows (7, false) then (7,
									// true) give true, and rows (7, true) then (7, false) also
									// give true.
									var isValue = dict.TryGetValue(nr, out var curInfobrief);
									if (!isValue) {
										dict.Add(nr, infobrief);
									} else {
										if (curInfobrief == false) {
											dict[nr] = infobrief;
										}
									}
								}
							}
						}
					}
				}
				return dict;
			} catch when (cancellationToken.IsCancellationRequested) {
				throw new OperationCanceledException(cancellationToken);
			}
		}

		/// <summary>
		/// Only sets HasDokumente to true for ids that were found; it never resets the flag to
		/// false. It also marks each matching posting as unchanged.
		/// </summary>
		private void LoadHasDokumente<T>(Dictionary<long, T> buchungen, CancellationToken cancellationToken) where T : BuchungBilanz {
			var list = this.LoadHasDokumenteIds(buchungen, cancellationToken);
			foreach (var id in list) {
				if (buchungen.TryGetValue(id, out var ibb)) {
					ibb.HasDokumente = true;
					ibb.Changed = false;
				}
			}
		}

		/// <summary>
		/// The result keys can be Teilbuchung ids, so a lookup map covering the main postings and
		/// their Teilbuchungen is built before applying them.
		/// </summary>
		private void LoadHasKommentare<T>(Dictionary<long, T> buchungen, CancellationToken cancellationToken) where T : BuchungBilanz {
			var ibbDict = new Dictionary<long, IBuchung>();
			foreach (var ibb in buchungen.Values) {
				ibbDict.Add(ibb.Id, ibb);
				foreach (var ibbTeil in ibb.Teilbuchungen) {
					ibbDict.Add(ibbTeil.Id, ibbTeil);
				}
			}
			var dictIBBKo = this.LoadHasKommentareIds(buchungen, cancellationToken);
			foreach (var kz in dictIBBKo) {
				if (ibbDict.TryGetValue(kz.Key, out var ibb)) {
					// Changed is saved and restored around the two assignments, so setting the
					// flags leaves the posting's Changed state as it was. This requires every
					// entry to be a BuchungBilanzBase, or the cast throws.
					var changed = ((BuchungBilanzBase)ibb).Changed;
					ibb.HasKommentare = true;
					ibb.HasInfoBriefKommentare = kz.Value;
					((BuchungBilanzBase)ibb).Changed = changed;
				}
			}
		}

		/// <summary>
		/// Non-generic and generic convenience overloads that cannot be cancelled.
		/// </summary>
		public void LoadTeilbuchungen(IEnumerable<BuchungBilanz> umbuchungen, bool reload) {
			this.LoadTeilbuchungen<BuchungBilanz>(umbuchungen, reload, CancellationToken.None);
		}

		public void LoadTeilbuchungen<T>(IEnumerable<T> umbuchungen, bool reload) where T : BuchungBilanz {
			this.LoadTeilbuchungen(umbuchungen, reload, CancellationToken.None);
		}

		/// <summary>
		/// Loads the Teilbuchungen of the given main postings in one query, attaches each
		/// Teilbuchung to its Hauptbuchung, batch-loads any Zusatzbeträge, and finally replaces
		/// each posting's Teilbuchungen sorted by Nummer. Postings already loaded are skipped
		/// unless reload is true.
		/// </summary>
		public void LoadTeilbuchungen<T>(IEnumerable<T> umbuchungen, bool reload, CancellationToken cancellationToken) where T : BuchungBilanz {
			try {
				if (umbuchungen == null) {
					throw new ArgumentNullException("umbuchungen");
				}
				List<int> buchungTypen = new List<int>();
				List<long> mdIds = new List<long>();
				List<long> wjIds = new List<long>();
				var buchungenDict = new Dictionary<long, KeyValuePair<T, List<BuchungBilanzTeil>>>();
				foreach (var buchung in umbuchungen) {
					// A posting id repeated in the input makes Dictionary.Add throw
					// ArgumentException.
					if (reload == true || buchung.TeilbuchungenLoaded == false) {
						buchungenDict.Add(buchung.Id, new KeyValuePair<T, List<BuchungBilanzTeil>>(buchung, new List<BuchungBilanzTeil>()));
						if (!mdIds.Contains(buchung.MandantId)) {
							mdIds.Add(buchung.MandantId);
						}
						if (!wjIds.Contains(buchung.WirtschaftsjahrId)) {
							wjIds.Add(buchung.WirtschaftsjahrId);
						}
						if (!buchungTypen.Contains((int)buchung.Typ)) {
							buchungTypen.Add((int)buchung.Typ);
						}
					}
				}
				if (buchungenDict.Count == 0) {
					return;
				}
				// A single type uses equality, for example " AND buchungbilanzbase.typ = 1"; two
				// or more types switch to an IN list.
				var whereType = " AND buchungbilanzbase.typ = " + buchungTypen[0].ToString();
				if (buchungTypen.Count > 1) {
					whereType = " AND buchungbilanzbase.typ IN (" + VallaliaDbUtils.JoinCollection(buchungTypen) + ") ";
				}
				(string, long[], string)? whereId = null;
				// The id filter is added only for up to 5000 postings. Above that, the query
				// relies on the Mandant, Wirtschaftsjahr and type filters alone, and unrequested
				// rows are dropped when they are read.
				if (buchungenDict.Count > 0 && buchungenDict.Count <= 5000) {
					whereId = ("@ids", buchungenDict.Keys.ToArray(), " AND hauptbuchungid = ANY(@ids) ");
				}
				// Column 0 tells whether the Teilbuchung has any non-deleted Zusatzbeträge; the
				// standard fields follow from column 1. The IN lists form a cross product, so
				// Mandanten {1, 2} with Wirtschaftsjahre {10, 20} also match Mandant 1 in year 20.
				// Rows like that are discarded by the lookup below.
				string sql = @"
SELECT EXISTS(SELECT 1 FROM buchungbilanzzusatzbetr WHERE buchungbilanzzusatzbetr.geloescht = FALSE AND buchungbilanzzusatzbetr.buchungid = buchungbilanzbase.id) AS zusatz, 
" + StandardFieldList + @"
FROM " + StandardFromList + @"
WHERE geloescht = FALSE AND hauptbuchungid IS NOT NULL AND mandantid IN(" + VallaliaDbUtils.JoinCollection(mdIds) + ") AND wirtschaftsjahrid IN(" + VallaliaDbUtils.JoinCollection(wjIds) + @") 
" + (whereId?.Item3 ?? string.Empty) + @"
" + whereType + @"
AND hauptbuchungid IN 
(
    SELECT id 
    FROM buchungbilanzbase 
    WHERE geloescht = FALSE AND hauptbuchungid IS NULL AND mandantid IN(" + VallaliaDbUtils.JoinCollection(mdIds) + ") AND wirtschaftsjahrid IN(" + VallaliaDbUtils.JoinCollection(wjIds) + @") 
    " + whereType + @" 
)";

				var zuList = new List<BuchungBilanzZusatzBetraege>();
				using (var cmd = this.CreateCommand(sql, cancellationToken)) {
					if (whereId.HasValue) {
						cmd.AddArrayParameter(DbType.Int64, whereId.Value.Item1, ParameterDirection.Input).Value = whereId.Value.Item2;
					}
					using (var reader = cmd.ExecuteReader()) {
						while (reader.Read()) {
							BuchungBilanzTeil buchung = new BuchungBilanzTeil();
							((ISupportInitialize)buchung).BeginInit();
							// Offset 1 skips the zusatz column read separately on the next line.
							LoadFromReader(reader, buchung, 1);
							var hasZusatz = VallaliaSQLValues.GetBoolean(reader, 0);
							// Rows whose Hauptbuchung was not requested are built but discarded.
							if (buchungenDict.TryGetValue(buchung.HauptBuchungId, out var kp)) {
								buchung.HauptBuchung = kp.Key;
								buchung.Changed = false;
								// Teilbuchungen without Zusatzbeträge are marked as loaded at
								// once; the rest are queued so that a single batched call loads
								// them all.
								if (!hasZusatz) {
									buchung.ZusatzBetraege.Loaded = true;
								} else {
									zuList.Add(buchung.ZusatzBetraege);
								}
								kp.Value.Add(buchung);
							}
							((ISupportInitialize)buchung).EndInit();
						}
					}
				}
				if (zuList.Count > 0) {
					cancellationToken.ThrowIfCancellationRequested();
					this.LoadZusatzbetraege(
						fuerTeilbuchungen: true,
						collection: zuList,
						reload: false,
						cancellationToken: cancellationToken
					);
				}

				// Runs only after every read has succeeded. Each requested posting gets its list,
				// which is empty when no rows matched, and is marked as loaded.
				foreach (var buchung in buchungenDict.Values) {
					buchung.Key.SetTeilbuchungen(buchung.Value.OrderBy(x => x.Nummer));
					buchung.Key.TeilbuchungenLoaded = true;
				}
			} catch when (cancellationToken.IsCancellationRequested) {
				throw new OperationCanceledException(cancellationToken);
			}
		}

		/// <summary>
		/// Delegates with loadMandantAndKonten and loadSachkontoKtoNrZuord both false.
		/// </summary>
		public void LoadMultiBuchungVerrechnung(BuchungBilanz buchung) {
			this.LoadMultiBuchungVerrechnung(buchung, false, false);
		}

		/// <summary>
		/// Wraps the single posting in an array and passes it to the collection overload.
		/// </summary>
		public void LoadMultiBuchungVerrechnung(BuchungBilanz buchung, bool loadMandantAndKonten, bool loadSachkontoKtoNrZuord) {
			if (buchung == null) {
				throw new ArgumentNullException("buchung");
			}

			LoadMultiBuchungVerrechnung(new BuchungBilanz[] { buchung }, loadMandantAndKonten, loadSachkontoKtoNrZuord);
		}
		#endregion
	}
}
