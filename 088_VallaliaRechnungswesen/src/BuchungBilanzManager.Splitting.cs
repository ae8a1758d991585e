/*
 * Finds split groups of balance bookings, meaning a main booking id and the ids of the split
 * bookings under it, and loads corrections. The id-based IsSplittVerbund runs one SQL query over
 * non-deleted buchungbilanzbase rows of the same client, fiscal year, type and amount type. It
 * groups the returned rows by main id and then maps each requested id to the group it belongs to.
 * Both object overloads pass a single saved booking through that query and then turn the ids into
 * objects. LoadKorrekturen calls LoadKorrekturenPg and then passes the resulting values to
 * LoadKorrekturenVb.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Vallalia.Data;
using Vallalia.ComponentModel;
using Vallalia.DALC;
using Vallalia.BusinessObjects;
using Vallalia.Hgb;
using Vallalia.Rechnungswesen.ExchangedEV;
using Vallalia.Rechnungswesen.Plausibilitaet;
  
 
namespace Vallalia.Rechnungswesen
{
	public partial class BuchungBilanzManager : BuchungBilanzBaseManager, INotifyStatusChanged
	{
		#region Splitting

		/// <summary>
		/// Returns, for each requested id that is a main or split booking, a pair of main id and
		/// split ids; ids in no group are left out of the result.
		/// </summary>
		public Dictionary<long, KeyValuePair<long, List<long>>> IsSplittVerbund(long mandantId, long wirtschaftsjahrId, BuchungBilanzTypen typ, BuchungswertKennzeichen betragTyp, IEnumerable<long> buchungIds)
		{
			// Null or empty input returns an empty dictionary without querying.
			if (buchungIds == null || buchungIds.Count() == 0) {
				return new Dictionary<long, KeyValuePair<long, List<long>>>();
			}

			Dictionary<long, List<long>> splitts = new Dictionary<long, List<long>>();
			List<long> resultIds = buchungIds.Distinct().ToList();

			int[] betragTypen = new int[] { (int)betragTyp };

			// Steuerlatent and Erfassungshilfe are matched together, so passing either one
			// searches rows of both amount types.
			if (betragTyp == BuchungswertKennzeichen.Steuerlatent || betragTyp == BuchungswertKennzeichen.Erfassungshilfe) {
				betragTypen = new int[] { (int)BuchungswertKennzeichen.Steuerlatent, (int)BuchungswertKennzeichen.Erfassungshilfe };
			}

			// The subquery collects the main split ids of rows whose hauptbuchungsplittid is a
			// requested id, or which are requested split rows themselves. The outer query returns
			// every row of those groups, skipping rows whose hauptbuchungsplittid equals their
			// hauptbuchungid.
			string sql = string.Format
			(@"SELECT bGet.hauptbuchungsplittid, bGet.id FROM buchungbilanzbase AS bGet
INNER JOIN buchungbilanzbase AS bCheck ON bCheck.geloescht = FALSE AND bCheck.id = bGet.id
INNER JOIN
(
	SELECT hauptbuchungsplittid AS hauptid FROM buchungbilanzbase AS bCheck WHERE bCheck.geloescht = FALSE
	AND bCheck.mandantid = {0} AND bCheck.wirtschaftsjahrid = {1} AND bCheck.typ = {2} AND bCheck.betragtyp IN({3}) 
	AND 
	(
		bCheck.hauptbuchungsplittid IN({4}) OR
		(bCheck.hauptbuchungsplittid IS NOT NULL AND bCheck.id IN({5}))
	)
	GROUP BY hauptbuchungsplittid
) AS haupt ON haupt.hauptid = bGet.hauptbuchungsplittid
WHERE bGet.geloescht = FALSE 
AND (bGet.hauptbuchungid IS NULL OR bGet.hauptbuchungsplittid <> bGet.hauptbuchungid) {6}
AND bGet.mandantid = {7} AND bGet.wirtschaftsjahrid = {8} AND bGet.typ = {9} AND bGet.betragtyp IN({10})  "
			, mandantId
			, wirtschaftsjahrId
			, (int)typ
			, VallaliaDbUtils.JoinCollection(betragTypen)
			, VallaliaDbUtils.JoinCollection(resultIds)
			, VallaliaDbUtils.JoinCollection(resultIds)
			, ""
			, mandantId
			, wirtschaftsjahrId
			, (int)typ
			, VallaliaDbUtils.JoinCollection(betragTypen));

			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, sql)) {
				while (reader.Read()) {
					long hauptbuchungId = VallaliaSQLValues.GetLong(reader, 0);
					long splittbuchungId = VallaliaSQLValues.GetLong(reader, 1);

					// Each row lands in the list for its main id, and repeated split ids are added
					// once.
					if (!splitts.TryGetValue(hauptbuchungId, out List<long> splittbuchungIds)) {
						splitts.Add(hauptbuchungId, splittbuchungIds = new List<long>());
					}

					if (!splittbuchungIds.Contains(splittbuchungId)) {
						splittbuchungIds.Add(splittbuchungId);
					}
				}
			}

			Dictionary<long, KeyValuePair<long, List<long>>> result = new Dictionary<long, KeyValuePair<long, List<long>>>();

			// A requested id that appears twice is resolved only once, because of the ContainsKey
			// check.
			foreach (long bbId in buchungIds) {
				if (!result.ContainsKey(bbId)) {
					// FirstOrDefault yields a default pair with Key 0 when no group matches, hence
					// the Key > 0 test. Example: with groups {10: [11, 12]} and input [12, 99], 12
					// maps to (10, [11, 12]) and 99 is absent.
					KeyValuePair<long, List<long>> splittVerbund = splitts.FirstOrDefault(x => x.Key == bbId || x.Value.Contains(bbId));

					if (splittVerbund.Key > 0) {
						// Each entry gets its own copy of the list, so callers that remove ids
						// from it do not change other entries.
						result.Add(bbId, new KeyValuePair<long, List<long>>(splittVerbund.Key, splittVerbund.Value.ToList()));
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Resolves the group of a saved part booking using only the objects in
		/// buchung.HauptBuchung.Teilbuchungen, without loading anything. It throws on null or Id 0.
		/// </summary>
		public bool IsSplittVerbund(BuchungBilanzTeil buchung, out BuchungBilanzTeil hauptbuchung, out List<BuchungBilanzTeil> splittBuchungen)
		{
			if (buchung == null) {
				throw new ArgumentNullException("buchung");
			}

			if (buchung.Id == 0) {
				throw new ArgumentException("Die Buchung wurde noch garnicht gespeichert.", "buchung");
			}

			if (!IsSplittVerbund(buchung.MandantId, buchung.WirtschaftsjahrId, buchung.Typ, buchung.BetragTyp, new long[] { buchung.Id }).TryGetValue(buchung.Id, out KeyValuePair<long, List<long>> splittVerbund)) {
				hauptbuchung = null;
				splittBuchungen = new List<BuchungBilanzTeil>();

				return false;
			}

			long hauptbuchungId = splittVerbund.Key;
			List<long> splittbuchungIds = splittVerbund.Value;
			List<BuchungBilanzTeil> teilbuchungen = new List<BuchungBilanzTeil>(buchung.HauptBuchung.Teilbuchungen);

			if (buchung.Id == hauptbuchungId) {
				hauptbuchung = buchung;
				splittBuchungen = teilbuchungen.FindAll(x => splittbuchungIds.Contains(x.Id));
			}
			else {
				hauptbuchung = teilbuchungen.Find(x => x.Id == hauptbuchungId);
				splittbuchungIds.Remove(buchung.Id);
				splittBuchungen = new List<BuchungBilanzTeil>();

				if (splittbuchungIds.Count > 0) {
					splittBuchungen.AddRange(teilbuchungen.FindAll(x => splittbuchungIds.Contains(x.Id)));
				}

				splittBuchungen.Add(buchung);
			}

			// Returns false if the main id is not found among the part bookings.
			return hauptbuchung != null && splittBuchungen.Count > 0;
		}
		
		/// <summary>
		/// Same resolution for whole bookings, except that the main booking and the other splits
		/// are loaded from the database.
		/// </summary>
		public bool IsSplittVerbund(BuchungBilanz buchung, out BuchungBilanz hauptbuchung, out List<BuchungBilanz> splittBuchungen)
		{
			if (buchung == null)
				throw new ArgumentNullException("buchung");

			if (buchung.Id == 0)
				throw new ArgumentException("Die Buchung wurde noch garnciht gespeichert.", "buchung");

			if (!IsSplittVerbund(buchung.MandantId, buchung.WirtschaftsjahrId, buchung.Typ, buchung.BetragTyp, new long[] { buchung.Id }).TryGetValue(buchung.Id, out KeyValuePair<long, List<long>> splittVerbund))
			{
				hauptbuchung = null;
				splittBuchungen = new List<BuchungBilanz>();

				return false;
			}

			long hauptbuchungId = splittVerbund.Key;
			List<long> splittbuchungIds = splittVerbund.Value;

			if (buchung.Id == hauptbuchungId) {
				hauptbuchung = buchung;
				splittBuchungen = new List<BuchungBilanz>(LoadBuchungenBilanz<BuchungBilanz>(splittbuchungIds).Values);
			}
			else
			{
				hauptbuchung = LoadBuchungBilanz(hauptbuchungId);
				splittbuchungIds.Remove(buchung.Id);
				splittBuchungen = new List<BuchungBilanz>();

				if (splittbuchungIds.Count > 0) {
					splittBuchungen.AddRange(LoadBuchungenBilanz<BuchungBilanz>(splittbuchungIds).Values);
				}

				splittBuchungen.Add(buchung);
			}
				
			return hauptbuchung != null && splittBuchungen.Count > 0;
		}

		#endregion

		/// <summary>
		/// Throws on null ids; LoadKorrekturenVb receives the values of the dictionary that is
		/// returned.
		/// </summary>
		public Dictionary<long, T> LoadKorrekturen<T>(long mandantId, BuchungBilanzTypen typ, IEnumerable<long> buchIds, bool mitTeilbuchungen) where T : BuchungKorrektur, new()
		{
			if (buchIds == null) {
				throw new ArgumentNullException("buchIds");
			}

			Dictionary<long, T> korrekturen = LoadKorrekturenPg<T>(mandantId, typ, buchIds, mitTeilbuchungen);
			LoadKorrekturenVb<T>(mandantId, typ, korrekturen.Values);

			return korrekturen;
		}
	}
}
