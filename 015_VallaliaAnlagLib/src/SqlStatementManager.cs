/*
 * Static helpers that read ids from a PostgreSQL database for a client's assets (wirtschaftsgut),
 * depreciation postings, settings and tax years. Most methods check their arguments, run one SQL
 * query through VallaliaDataConnector and collect the first column of each row into a list. A
 * client's asset ids are found by walking from wgposition rows, matched by mandantennummer or
 * MandantId, through link tables to the asset lists. Many posting lookups first call GetMandWgIds
 * or GetMandWgIdsPerMandId and then write those ids into an IN list. The caller owns the
 * connection everywhere except the first CheckExistingWgNummer overload, which opens and disposes
 * its own.
 */
namespace Vallalia.Anlag.Lib
{
    using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Data.Common;

	using Vallalia.AuthLib;
	using Vallalia.Data;
	using Vallalia.Rechnungswesen;
	using Vallalia.Data.Manager;
	using Vallalia.Data.Messages;	
	using Vallalia.DataService;
	using Vallalia.ErrorService;

	using Vallalia.KanzleiLib.Acl;
	using Vallalia.KanzleiLib.RaSet;

	/// <summary>
	/// Has no fields, so nothing is shared between calls; every method works only on the connection
	/// or pool it receives or, in one case, opens.
	/// </summary>
	public static class SqlStatementManager
	{
		/// <summary>
		/// Opens a connection from MainManager for wmDrive, hands it to the overload below and
		/// disposes it when the overload returns or throws. The same argument checks run here
		/// first, so bad input fails before any connection is opened.
		/// </summary>
		public static bool CheckExistingWgNummer(string wmDrive, long mandNr, long wgNummer, bool einkommensteuer)
		{
			if (string.IsNullOrEmpty(wmDrive))
			{
				throw new ArgumentNullException("laufwerk");
			}
			if (mandNr == 0)
			{
				throw new ArgumentNullException("mandNr");
			}
			if (wgNummer == 0)
			{
				throw new ArgumentNullException("wgNummer");
			}
            using (VallaliaDbConnection con = MainManager.GetConnection(wmDrive))
            {
                return CheckExistingWgNummer(wmDrive, con, mandNr, wgNummer, einkommensteuer);
            }				
		}

        /// <summary>
        /// Reports whether the client has a non-deleted asset with number wgNummer under a
        /// non-deleted position. The einkommensteuer flag picks the link path: false walks
        /// wgpositionwgkonten to wgkontowgliste, true walks wgpositionwgestbereiche to
        /// wgestbereichwgestliste. Both paths check geloescht on wgposition and wirtschaftsgut
        /// only, not on the link tables.
        /// </summary>
        public static bool CheckExistingWgNummer(string wmDrive, VallaliaDbConnection con, long mandNr, long wgNummer, bool einkommensteuer)
        {
            if (string.IsNullOrEmpty(wmDrive))
            {
                throw new ArgumentNullException("laufwerk");
            }
            if (mandNr == 0)
            {
                throw new ArgumentNullException("mandNr");
            }
            if (wgNummer == 0)
            {
                throw new ArgumentNullException("wgNummer");
            }
            if (con == null)
            {
                throw new ArgumentNullException("con");
            }

            long ret = 0;
            // The query selects the number itself, so a match returns wgNummer. Because wgNummer
            // was checked to be nonzero, a match always makes the comparison with 0 below come out
            // true.
            if (!einkommensteuer)
            {
                ret = VallaliaDataConnector.ExecuteScalarLong(con, "Select nummer from wirtschaftsgut where id in (Select wglisteid from wgkontowgliste where wgkontoid in (Select wgkontenid from wgpositionwgkonten where wgpositionid in (Select id from wgposition where mandantennummer=@mandNr and geloescht = false))) and nummer = @Nummer and geloescht = false", mandNr, wgNummer);
            }
            else
            {
                ret = VallaliaDataConnector.ExecuteScalarLong(con, "Select nummer from wirtschaftsgut where id in  (Select wgestlisteid from wgestbereichwgestliste where wgestbereichid in (Select wgestbereicheid from wgpositionwgestbereiche where wgpositionid in (Select id from wgposition where mandantennummer=@mandNr and geloescht = false))) and nummer =@Nummer and geloescht = false", mandNr, wgNummer);
            }
            return ret != 0;
        }
				
		public static List<long> GetMandWgIds(VallaliaDbConnection con, long mandNr)
		{
			if (con == null)
			{
				throw new ArgumentNullException("con");
			}
			if (mandNr == 0)
			{
				throw new ArgumentNullException("mandNr");
			}
			List<long> wgListIds = new List<long>();
            using (DbDataReader wgListIdsReader = VallaliaDataConnector.ExecuteReader(con, "Select wglisteid from wgkontowgliste where wgkontoid in (Select wgkontenid from wgpositionwgkonten where wgpositionid in (Select id from wgposition where mandantennummer=@mandantennummer and geloescht = false) and geloescht = false)and geloescht = false Union Select wgestlisteid from wgestbereichwgestliste where wgestbereichid in (Select wgestbereicheid from wgpositionwgestbereiche where wgpositionid in (Select id from wgposition where mandantennummer=@mandantennummer and geloescht = false) and geloescht = false)and geloescht = false", mandNr, mandNr))
            {
                while (wgListIdsReader.Read())
                {
                    wgListIds.Add(VallaliaSQLValues.GetLong(wgListIdsReader, 0));
                }
            }
			return wgListIds;
		}

        /// <summary>
        /// Same two-path lookup as GetMandWgIds, but it matches wgposition.MandantId instead of
        /// mandantennummer. Every method named PerMandId or PerMandantId that needs asset ids calls
        /// this one.
        /// </summary>
        public static List<long> GetMandWgIdsPerMandId(VallaliaDbConnection con, long mandId)
        {
            if (con == null)
            {
                throw new ArgumentNullException("con");
            }
            if (mandId == 0)
            {
                throw new ArgumentNullException("mandNr");
            }
            List<long> wgListIds = new List<long>();
            using (DbDataReader wgListIdsReader = VallaliaDataConnector.ExecuteReader(con, "Select wglisteid from wgkontowgliste where wgkontoid in (Select wgkontenid from wgpositionwgkonten where wgpositionid in (Select id from wgposition where MandantId=@MandantId and geloescht = false) and geloescht = false)and geloescht = false Union Select wgestlisteid from wgestbereichwgestliste where wgestbereichid in (Select wgestbereicheid from wgpositionwgestbereiche where wgpositionid in (Select id from wgposition where MandantId=@MandantId and geloescht = false) and geloescht = false)and geloescht = false", mandId, mandId))
            {
                while (wgListIdsReader.Read())
                {
                    wgListIds.Add(VallaliaSQLValues.GetLong(wgListIdsReader, 0));
                }
            }
            return wgListIds;
        }

		/// <summary>
		/// Like GetMandWgIds, but it selects from wirtschaftsgut and keeps only rows with IAB =
		/// true. Only the IAB flag is tested on the wirtschaftsgut row itself. The link chain keeps
		/// its geloescht checks.
		/// </summary>
		public static List<long> GetMandIABWgIds(VallaliaDbConnection con, long mandNr)
		{
			if (con == null)
			{
				throw new ArgumentNullException("con");
			}
			if (mandNr == 0)
			{
				throw new ArgumentNullException("mandNr");
			}
			List<long> wgIds = new List<long>();
            using (DbDataReader wgListIdsReader = VallaliaDataConnector.ExecuteReader(con, "Select id from wirtschaftsgut where id in (Select wglisteid from wgkontowgliste where wgkontoid in (Select wgkontenid from wgpositionwgkonten where wgpositionid in (Select id from wgposition where mandantennummer=@mandantennummer and geloescht = false) and geloescht = false)and geloescht = false) and IAB = true Union Select id from wirtschaftsgut where id in (Select wgestlisteid from wgestbereichwgestliste where wgestbereichid in (Select wgestbereicheid from wgpositionwgestbereiche where wgpositionid in (Select id from wgposition where mandantennummer=@mandantennummer and geloescht = false) and geloescht = false)and geloescht = false) and IAB = true ", mandNr, mandNr))
            {
                while (wgListIdsReader.Read())
                {
                    wgIds.Add(VallaliaSQLValues.GetLong(wgListIdsReader, 0));
                }
            }
			return wgIds;
		}

        /// <summary>
        /// MandantId counterpart of GetMandIABWgIds, with the same IAB filter and UNION over both
        /// paths.
        /// </summary>
        public static List<long> GetMandIABWgIdsPerMandangId(VallaliaDbConnection con, long mandID)
        {
            if (con == null)
            {
                throw new ArgumentNullException("con");
            }
            if (mandID == 0)
            {
                throw new ArgumentNullException("mandNr");
            }
            List<long> wgIds = new List<long>();
            using (DbDataReader wgListIdsReader = VallaliaDataConnector.ExecuteReader(con, "Select id from wirtschaftsgut where id in (Select wglisteid from wgkontowgliste where wgkontoid in (Select wgkontenid from wgpositionwgkonten where wgpositionid in (Select id from wgposition where MandantId=@MandantId and geloescht = false) and geloescht = false)and geloescht = false) and IAB = true Union Select id from wirtschaftsgut where id in (Select wgestlisteid from wgestbereichwgestliste where wgestbereichid in (Select wgestbereicheid from wgpositionwgestbereiche where wgpositionid in (Select id from wgposition where MandantId=@MandantId and geloescht = false) and geloescht = false)and geloescht = false) and IAB = true ", mandID, mandID))
            {
                while (wgListIdsReader.Read())
                {
                    wgIds.Add(VallaliaSQLValues.GetLong(wgListIdsReader, 0));
                }
            }
            return wgIds;
        }

		/// <summary>
		/// Works in two steps. AfaWirtschaftsgutPositionManager supplies the client's position ids,
		/// and then the distinct non-deleted wgkontenid values linked to them are read. Only the
		/// account path is covered, not the income tax path.
		/// </summary>
		public static List<long> GetMandKontenIds(VallaliaDbConnection con, long mandNr)
		{
			if (con == null)
			{
				throw new ArgumentNullException("con");
			}
			if (mandNr == 0)
			{
				throw new ArgumentNullException("mandNr");
			}
			List<long> kontenIds = new List<long>();
			List<long> mandPosIds = AfaWirtschaftsgutPositionManager.LoadMandantenPositionenIds(con, mandNr);
			// Skips the query when the client has no positions. This avoids an empty IN (), which
			// PostgreSQL rejects, and returns an empty list.
			if (mandPosIds.Count > 0)
			{
                // The position ids are written into the SQL text as a PostgreSQL list by
                // JoinCollection rather than bound as parameters.
                using (DbDataReader mandKontoIdsReader = VallaliaDataConnector.ExecuteReader(con, "SELECT DISTINCT wgkontenid FROM wgpositionwgkonten WHERE geloescht=FALSE AND wgpositionid in (" + VallaliaDbUtils.JoinCollection(mandPosIds, ServerTypes.PostgreSQL) + ")"))
                {
                    while (mandKontoIdsReader.Read())
                    {
                        kontenIds.Add(VallaliaSQLValues.GetLong(mandKontoIdsReader, 0));
                    }
                }
			}
			return kontenIds;
		}

		/// <summary>
		/// Takes a single account id and returns the ids of that account's non-deleted
		/// wgkontoafaart rows. To cover all of a client's accounts, feed it each id from
		/// GetMandKontenIds.
		/// </summary>
		public static List<long> GetMandKontenAfaArtIds(VallaliaDbConnection con, long kontoId)
		{
			if (con == null)
			{
				throw new ArgumentNullException("con");
			}
			if (kontoId == 0)
			{
				throw new ArgumentNullException("kontoId");
			}
			List<long> kontenIds = new List<long>();
			
            using (DbDataReader mandKontoIdsReader = VallaliaDataConnector.ExecuteReader(con, "SELECT DISTINCT id FROM wgkontoafaart WHERE geloescht=FALSE AND kontoid =@kontoId", kontoId))
            {
                while (mandKontoIdsReader.Read())
                {
                    kontenIds.Add(VallaliaSQLValues.GetLong(mandKontoIdsReader, 0));
                }
            }
			return kontenIds;
		}

		/// <summary>
		/// Reads the afagesetzid linked to an AfA type id through the afagesetzgesetzafaarten link
		/// table. The int from ExecuteScalarInt is widened to long on return.
		/// </summary>
		public static long GetAfaGesetzId(VallaliaDbConnection con, long afaArtId)
		{
			if (con == null)
			{
				throw new ArgumentNullException("con");
			}
			if (afaArtId == 0)
			{
				throw new ArgumentNullException("afaArtId");
			}
			return VallaliaDataConnector.ExecuteScalarInt(con, "Select afagesetzid from afagesetzgesetzafaarten where gesetzafaartenid =@id", afaArtId);
		}

		/// <summary>
		/// Returns the distinct non-deleted afabuchung ids for one asset, with no period filter.
		/// </summary>
		public static List<long> GetAfaBuchungenIds(VallaliaDbConnection con, long wirtschaftsgutId)
		{
			if (con == null)
			{
				throw new ArgumentNullException("con");
			}
			if (wirtschaftsgutId == 0)
			{
				throw new ArgumentNullException("wirtschaftsgutId");
			}
			List<long> labIds = new List<long>();
            using (DbDataReader labIdsReader = VallaliaDataConnector.ExecuteReader(con, "SELECT DISTINCT id FROM afabuchung WHERE geloescht=FALSE AND wirtschaftsgutid =@wirtschaftsgutid", wirtschaftsgutId))
			{
				while (labIdsReader.Read())
				{
					labIds.Add(VallaliaSQLValues.GetLong(labIdsReader, 0));
				}
			}
			return labIds;
		}

		/// <summary>
		/// Returns non-deleted afabuchung ids for period number zrNr. There is no asset or client
		/// filter, so the result covers every client's postings in that period.
		/// </summary>
		public static List<long> GetZeitraumAfaBuchungenIds(VallaliaDbConnection con, int zrNr)
		{
			List<long> labIds = new List<long>();
            using (DbDataReader labIdsReader = VallaliaDataConnector.ExecuteReader(con, "SELECT DISTINCT id FROM afabuchung WHERE geloescht=FALSE AND zeitraumnummer =@zeitraumnummer", zrNr))
			{
				while (labIdsReader.Read())
				{
					labIds.Add(VallaliaSQLValues.GetLong(labIdsReader, 0));
				}
			}
			return labIds;
		}

		/// <summary>
		/// Counterpart of the single-asset GetAfaBuchungenIds that reads afabuchungestg instead of
		/// afabuchung.
		/// </summary>
		public static List<long> GetAfaBuchungenSBIds(VallaliaDbConnection con, long wirtschaftsgutId)
		{
			if (con == null)
			{
				throw new ArgumentNullException("con");
			}
			if (wirtschaftsgutId == 0)
			{
				throw new ArgumentNullException("wirtschaftsgutId");
			}
			List<long> labIds = new List<long>();
            using (DbDataReader labIdsReader = VallaliaDataConnector.ExecuteReader(con, "SELECT DISTINCT id FROM afabuchungestg WHERE geloescht=FALSE AND wirtschaftsgutid =@wirtschaftsgutid", wirtschaftsgutId))
            {
                while (labIdsReader.Read())
                {
                    labIds.Add(VallaliaSQLValues.GetLong(labIdsReader, 0));
                }
            }
			return labIds;
		}

	
		/// <summary>
		/// Returns non-deleted afabuchung ids that fall in any of the given period numbers and
		/// belong to the client's assets. The client's asset ids are fetched first, so the posting
		/// query can be limited to them.
		/// </summary>
		public static List<long> GetAfaBuchungenIds(VallaliaDbConnection con, List<uint> zrNr, long mandNr)
		{
			if (con == null)
			{
				throw new ArgumentNullException("con");
			}
			if (zrNr == null || zrNr.Count == 0)
			{
				throw new ArgumentNullException("zrNr");
			}
			if (mandNr == 0)
			{
				throw new ArgumentNullException("mandNr");
			}
			string strSql = "";
			List<long> mandWgIds = GetMandWgIds(con, mandNr);
		
			// For a client with no linked assets, strSql stays empty, the query below is skipped
			// and an empty list is returned instead of running SQL with an empty IN ().
			if (mandWgIds != null && mandWgIds.Count > 0)
			{
				// Both id lists are written into the SQL text by JoinCollection. zrNr was checked
				// to be non-empty, so this IN list always has at least one element.
				strSql = "SELECT DISTINCT id FROM afabuchung WHERE geloescht=FALSE AND zeitraumnummer in (" + VallaliaDbUtils.JoinCollection(zrNr, ServerTypes.PostgreSQL) + ") AND wirtschaftsgutid in (" + VallaliaDbUtils.JoinCollection(mandWgIds, ServerTypes.PostgreSQL) + ")";				
			}

			List<long> labIds = new List<long>();
			// An empty strSql is the marker for no assets.
			if (!String.IsNullOrEmpty(strSql))
			{
				using (DbDataReader labIdsReader = VallaliaDataConnector.ExecuteReader(con, strSql))
				{
					while (labIdsReader.Read())
					{
						labIds.Add(VallaliaSQLValues.GetLong(labIdsReader, 0));
					}
				}
			}
			return labIds;
		}

        /// <summary>
        /// MandantId counterpart of the method above: it gets asset ids from GetMandWgIdsPerMandId
        /// and behaves the same when the client has no assets.
        /// </summary>
        public static List<long> GetAfaBuchungenIdsPerMandantId(VallaliaDbConnection con, List<uint> zrNr, long mandId)
        {
            if (con == null)
            {
                throw new ArgumentNullException("con");
            }
            if (zrNr == null || zrNr.Count == 0)
            {
                throw new ArgumentNullException("zrNr");
            }
            if (mandId == 0)
            {
                throw new ArgumentNullException("mandNr");
            }
            string strSql = "";
            List<long> mandWgIds = GetMandWgIdsPerMandId(con, mandId);

            if (mandWgIds != null && mandWgIds.Count > 0)
            {
                strSql = "SELECT DISTINCT id FROM afabuchung WHERE geloescht=FALSE AND zeitraumnummer in (" + VallaliaDbUtils.JoinCollection(zrNr, ServerTypes.PostgreSQL) + ") AND wirtschaftsgutid in (" + VallaliaDbUtils.JoinCollection(mandWgIds, ServerTypes.PostgreSQL) + ")";
            }

            List<long> labIds = new List<long>();
            if (!String.IsNullOrEmpty(strSql))
            {
                using (DbDataReader labIdsReader = VallaliaDataConnector.ExecuteReader(con, strSql))
                {
                    while (labIdsReader.Read())
                    {
                        labIds.Add(VallaliaSQLValues.GetLong(labIdsReader, 0));
                    }
                }
            }
            return labIds;
        }

		/// <summary>
		/// Same period and asset filter as GetAfaBuchungenIds with a period list, but on
		/// afabuchungestg. The period column is still zeitraumnummer here, unlike the
		/// Einkommensteuer methods, which use zeitraumest.
		/// </summary>
		public static List<long> GetAfaBuchungenSBIds(VallaliaDbConnection con, List<uint> zrNr, long mandNr)
		{
			if (con == null)
			{
				throw new ArgumentNullException("con");
			}
			if (zrNr == null || zrNr.Count == 0)
			{
				throw new ArgumentNullException("zrNr");
			}
			if (mandNr == 0)
			{
				throw new ArgumentNullException("mandNr");
			}
			string strSql = "";
			List<long> mandWgIds = GetMandWgIds(con, mandNr);

			if (mandWgIds != null && mandWgIds.Count > 0)
			{
				strSql = "SELECT DISTINCT id FROM afabuchungestg WHERE geloescht=FALSE AND zeitraumnummer in (" + VallaliaDbUtils.JoinCollection(zrNr, ServerTypes.PostgreSQL) + ") AND wirtschaftsgutid in (" + VallaliaDbUtils.JoinCollection(mandWgIds, ServerTypes.PostgreSQL) + ")";
			}

			List<long> labIds = new List<long>();
			if (!String.IsNullOrEmpty(strSql))
			{
				using (DbDataReader labIdsReader = VallaliaDataConnector.ExecuteReader(con, strSql))
				{
					while (labIdsReader.Read())
					{
						labIds.Add(VallaliaSQLValues.GetLong(labIdsReader, 0));
					}
				}
			}
			return labIds;
		}

        /// <summary>
        /// MandantId counterpart of the afabuchungestg lookup by period list, with the same
        /// empty-asset behaviour.
        /// </summary>
        public static List<long> GetAfaBuchungenSBIdsPerMandantId(VallaliaDbConnection con, List<uint> zrNr, long mandId)
        {
            if (con == null)
            {
                throw new ArgumentNullException("con");
            }
            if (zrNr == null || zrNr.Count == 0)
            {
                throw new ArgumentNullException("zrNr");
            }
            if (mandId == 0)
            {
                throw new ArgumentNullException("mandNr");
            }
            string strSql = "";
            List<long> mandWgIds = GetMandWgIdsPerMandId(con, mandId);

            if (mandWgIds != null && mandWgIds.Count > 0)
            {
                strSql = "SELECT DISTINCT id FROM afabuchungestg WHERE geloescht=FALSE AND zeitraumnummer in (" + VallaliaDbUtils.JoinCollection(zrNr, ServerTypes.PostgreSQL) + ") AND wirtschaftsgutid in (" + VallaliaDbUtils.JoinCollection(mandWgIds, ServerTypes.PostgreSQL) + ")";
            }

            List<long> labIds = new List<long>();
            if (!String.IsNullOrEmpty(strSql))
            {
                using (DbDataReader labIdsReader = VallaliaDataConnector.ExecuteReader(con, strSql))
                {
                    while (labIdsReader.Read())
                    {
                        labIds.Add(VallaliaSQLValues.GetLong(labIdsReader, 0));
                    }
                }
            }
            return labIds;
        }

		/// <summary>
		/// Adds a posting-type filter. Unlike the sibling overloads, a client with no linked assets
		/// is an error here rather than an empty result. buchungsart is cast to Int32 so it binds
		/// as an integer against the afabuchungsart column.
		/// </summary>
		public static List<long> GetAfaBuchungenIds(VallaliaDbConnection con, List<uint> zrNr, long mandNr, AfaWgBuchungsart buchungsart)
		{
			if (con == null)
			{
				throw new ArgumentNullException("con");
			}
			if (zrNr == null || zrNr.Count == 0)
			{
				throw new ArgumentNullException("zrNr");
			}
			if (mandNr == 0)
			{
				throw new ArgumentNullException("mandNr");
			}
			List<long> mandWgIds = GetMandWgIds(con, mandNr);
			if (mandWgIds == null || mandWgIds.Count == 0)
			{
				// The German message names the client number that had no assets.
				throw new Exception(string.Format("Für den Mandanten {0} konnten keine Wirtschaftsgüter gefunden werden", mandNr));
			}
			List<long> labIds = new List<long>();
			using (DbDataReader labIdsReader = VallaliaDataConnector.ExecuteReader(con, "SELECT DISTINCT id FROM afabuchung WHERE geloescht=FALSE AND zeitraumnummer in (" + VallaliaDbUtils.JoinCollection(zrNr, ServerTypes.PostgreSQL) + ") AND wirtschaftsgutid in (" + VallaliaDbUtils.JoinCollection(mandWgIds, ServerTypes.PostgreSQL) + ") And afabuchungsart = @afabuchungsart", (Int32)buchungsart))
			{
				while (labIdsReader.Read())
				{
					labIds.Add(VallaliaSQLValues.GetLong(labIdsReader, 0));
				}
			}
			return labIds;
		}

		/// <summary>
		/// Finds one posting id by capture number (erfassungsnummer) and period within the client's
		/// assets. It returns 0 when the client has no assets, when no row matches, or when the
		/// scalar cannot be parsed as a long.
		/// </summary>
		public static long GetAfaBuchungId(VallaliaDbConnection con, long erfNr, int zrNr, long mandNr)
		{
			if (con == null)
			{
				throw new ArgumentNullException("con");
			}
			if (erfNr == 0)
			{
				throw new ArgumentNullException("erfNr");
			}
			if (zrNr == 0)
			{
				throw new ArgumentNullException("zrNr");
			}
			if (mandNr == 0)
			{
				throw new ArgumentNullException("mandNr");
			}
			List<long> mandWgIds = GetMandWgIds(con, mandNr);
			long lAbId = 0;
			if (mandWgIds != null && mandWgIds.Count > 0)
			{
				object oLabId = VallaliaDataConnector.ExecuteScalar(con, "SELECT DISTINCT id FROM afabuchung WHERE geloescht=FALSE AND wirtschaftsgutid in (" + VallaliaDbUtils.JoinCollection(mandWgIds, ServerTypes.PostgreSQL) + ") AND erfassungsnummer=@erfassungsnummer AND zeitraumnummer =@zeitraumnummer", erfNr, zrNr);
				// A null scalar leaves lAbId at 0. A DBNull has an empty ToString, so TryParse
				// fails and also sets 0.
				if (oLabId != null)
				{
					// Going through ToString lets any numeric type the provider boxes be read as a
					// long.
					long.TryParse(oLabId.ToString(), out lAbId);
				}
			}
			return lAbId;
		}

        /// <summary>
        /// MandantId version of GetAfaBuchungId that also matches buchungsherkunft. Buchungsarten
        /// is converted with Convert.ToInt32 so it binds as an integer. It returns 0 in the same
        /// cases as GetAfaBuchungId.
        /// </summary>
        public static long GetAfaBuchungIdPerMandId(VallaliaDbConnection con, long erfNr, int zrNr, long mandId, Buchungsarten buchungsart)
        {
            if (con == null)
            {
                throw new ArgumentNullException("con");
            }
            if (erfNr == 0)
            {
                throw new ArgumentNullException("erfNr");
            }
            if (zrNr == 0)
            {
                throw new ArgumentNullException("zrNr");
            }
            if (mandId == 0)
            {
                throw new ArgumentNullException("mandNr");
            }
            List<long> mandWgIds = GetMandWgIdsPerMandId(con, mandId);
            long lAbId = 0;
            if (mandWgIds != null && mandWgIds.Count > 0)
            {
                object oLabId = VallaliaDataConnector.ExecuteScalar(con, "SELECT DISTINCT id FROM afabuchung WHERE geloescht=FALSE AND wirtschaftsgutid in (" + VallaliaDbUtils.JoinCollection(mandWgIds, ServerTypes.PostgreSQL) + ") AND erfassungsnummer=@erfassungsnummer AND zeitraumnummer =@zeitraumnummer AND buchungsherkunft =@buchart", erfNr, zrNr, Convert.ToInt32(buchungsart));
                if (oLabId != null)
                {
                    long.TryParse(oLabId.ToString(), out lAbId);
                }
            }
            return lAbId;
        }

		/// <summary>
		/// Same lookup as GetAfaBuchungIdPerMandId, but on the income tax posting table. PostgreSQL
		/// folds the unquoted afabuchungEstg to lower case, so it names afabuchungestg.
		/// </summary>
		public static long GetAfaBuchungSbIdPerMandId(VallaliaDbConnection con, long erfNr, int zrNr, long mandId, Buchungsarten buchungsart)
		{
			if (con == null)
			{
				throw new ArgumentNullException("con");
			}
			if (erfNr == 0)
			{
				throw new ArgumentNullException("erfNr");
			}
			if (zrNr == 0)
			{
				throw new ArgumentNullException("zrNr");
			}
			if (mandId == 0)
			{
				throw new ArgumentNullException("mandNr");
			}
			List<long> mandWgIds = GetMandWgIdsPerMandId(con, mandId);
			long lSbId = 0;
			if (mandWgIds != null && mandWgIds.Count > 0)
			{
				object oSbId = VallaliaDataConnector.ExecuteScalar(con, "SELECT DISTINCT id FROM afabuchungEstg WHERE geloescht=FALSE AND wirtschaftsgutid in (" + VallaliaDbUtils.JoinCollection(mandWgIds, ServerTypes.PostgreSQL) + ") AND erfassungsnummer=@erfassungsnummer AND zeitraumnummer =@zeitraumnummer  AND buchungsherkunft =@buchart", erfNr, zrNr, Convert.ToInt32(buchungsart));
				if (oSbId != null)
				{
					long.TryParse(oSbId.ToString(), out lSbId);
				}
			}
			return lSbId;
		}

		/// <summary>
		/// Returns non-deleted afabuchungestg ids for the client's assets. Here the period list is
		/// matched against zeitraumest, not zeitraumnummer.
		/// </summary>
		public static List<long> GetAfaBuchungenEinkommensteuerIds(VallaliaDbConnection con, List<uint> zrNr, long mandNr)
		{
			if (con == null)
			{
				throw new ArgumentNullException("con");
			}
			if (zrNr == null || zrNr.Count == 0)
			{
				throw new ArgumentNullException("zrNr");
			}
			if (mandNr == 0)
			{
				throw new ArgumentNullException("mandNr");
			}
			string strSql = "";
			List<long> mandWgIds = GetMandWgIds(con, mandNr);
		
			// When the client has no assets, an empty list is returned and no query is sent, as in
			// the sibling methods.
			if (mandWgIds == null || mandWgIds.Count == 0)
			{
				return new List<long>();
			}
			else
			{
				strSql = "SELECT DISTINCT id FROM afabuchungestg WHERE geloescht=FALSE AND zeitraumest in (" + VallaliaDbUtils.JoinCollection(zrNr, ServerTypes.PostgreSQL) + ") AND wirtschaftsgutid in (" + VallaliaDbUtils.JoinCollection(mandWgIds, ServerTypes.PostgreSQL) + ")";				
			}

			List<long> labIds = new List<long>();
			using (DbDataReader labIdsReader = VallaliaDataConnector.ExecuteReader(con, strSql))
			{
				while (labIdsReader.Read())
				{
					labIds.Add(VallaliaSQLValues.GetLong(labIdsReader, 0));
				}
			}
			return labIds;
		}

		/// <summary>
		/// MandantId counterpart of GetAfaBuchungenEinkommensteuerIds. It also filters on
		/// zeitraumest and reports a zero id under the argument name mandId.
		/// </summary>
		public static List<long> GetAfaBuchungenEinkommensteuerIdsPerMandId(VallaliaDbConnection con, List<uint> zrNr, long mandId)
		{
			if (con == null)
			{
				throw new ArgumentNullException("con");
			}
			if (zrNr == null || zrNr.Count == 0)
			{
				throw new ArgumentNullException("zrNr");
			}
			if (mandId == 0)
			{
				throw new ArgumentNullException("mandId");
			}
			string strSql = "";
			List<long> mandWgIds = GetMandWgIdsPerMandId(con, mandId);

			// As in the mandNr variant, an empty asset list returns an empty list without a query.
			if (mandWgIds == null || mandWgIds.Count == 0)
			{
				return new List<long>();
			}
			else
			{
				strSql = "SELECT DISTINCT id FROM afabuchungestg WHERE geloescht=FALSE AND zeitraumest in (" + VallaliaDbUtils.JoinCollection(zrNr, ServerTypes.PostgreSQL) + ") AND wirtschaftsgutid in (" + VallaliaDbUtils.JoinCollection(mandWgIds, ServerTypes.PostgreSQL) + ")";
			}

			List<long> labIds = new List<long>();
			using (DbDataReader labIdsReader = VallaliaDataConnector.ExecuteReader(con, strSql))
			{
				while (labIdsReader.Read())
				{
					labIds.Add(VallaliaSQLValues.GetLong(labIdsReader, 0));
				}
			}
			return labIds;
		}

		/// <summary>
		/// Returns the non-deleted afasettings ids for one client number that were created by the
		/// given firm id. Only mandNr is checked. firmaid is passed through as given, including 0.
		/// </summary>
		public static List<long> GetMandantenSettingsId(VallaliaDbConnection con, long mandNr, long firmaid)
		{
			if (con == null)
			{
				throw new ArgumentNullException("con");
			}
			if (mandNr==0)
			{
				throw new ArgumentException("Mandantennummer darf nicht 0 sein", "mandNr");
			}
			
			List<long> labIds = new List<long>();
			using (DbDataReader labIdsReader = VallaliaDataConnector.ExecuteReader(con, "SELECT DISTINCT id FROM afasettings WHERE mandantennr=@mandNr AND erstelltvonfirmaid=@firmaId AND geloescht=FALSE", mandNr, firmaid))
			{
				while (labIdsReader.Read())
				{
					labIds.Add(VallaliaSQLValues.GetLong(labIdsReader, 0));
				}
			}
			return labIds;
		}

		/// <summary>
		/// Maps each tax year of the client (matched as steuerpflichtigerid) to its lock flag, from
		/// calculations whose steuerberechnung row is not deleted. If a year has several
		/// calculations, it counts as locked when any of them is locked.
		/// </summary>
		public static Dictionary<int, bool> GetVeranlagungsjahre(ManagerPool pool, long mandId, Steuerarten steuerart)
		{
			if (pool == null)
            {
                throw new ArgumentNullException("pool");
            }
            if (mandId==0)
            {
                throw new ArgumentException("mandId==0");
            }
            string tablename = string.Empty;
            // ESt1C returns (limited tax liability) keep their yearly calculations in est1cberechnung. Every other
            // tax type reads estberechnung. Both are joined to steuerberechnung by shared id.
            if (steuerart == Steuerarten.EinkommensteuerBeschraenkt)
            {
                tablename = "est1cberechnung";
            }
            else
            {
                tablename = "estberechnung";
            }
            
            // All rows are read into this list first, so the reader is closed before the rows are
            // merged into the dictionary.
            List<Tuple<int, Boolean>> jahre = new List<Tuple<int, bool>>();
            Dictionary<int, Boolean> retValue = new Dictionary<int, bool>();
			
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(pool.Connection, "select jahr, sperre from " + tablename + " inner join steuerberechnung on " + tablename + ".id = steuerberechnung.id where steuerpflichtigerid = @MandantId and steuerberechnung.geloescht = false", mandId))
            {
                while (reader.Read())
                {
                    jahre.Add(new Tuple<int, bool>(VallaliaSQLValues.GetInt(reader, 0), VallaliaSQLValues.GetBoolean(reader, 1)));
                }
            }
            // The first row for a year sets its entry. Later rows can only raise it to true.
            // Example: rows (2020,false), (2020,true), (2020,false) give 2020 → true; rows
            // (2021,false), (2021,false) give 2021 → false.
            foreach (Tuple<int, Boolean> t in jahre)
            {
                if (!retValue.ContainsKey(t.Item1))
                {
                    retValue.Add(t.Item1, t.Item2);
				}
                else
                {
                    if (t.Item2)
                    {
                        retValue[t.Item1] = t.Item2;
                    }
                }
            }
            return retValue;
        }

        /// <summary>
        /// Groups afakennung GUIDs by year from the client's non-deleted steuerpositiondata rows
        /// for one fixed positionguid whose posindex is not -1. Example: rows (2021,A), (2021,B),
        /// (2022,C) give {2021: [A, B], 2022: [C]}. GUIDs keep the order the reader returns them,
        /// and duplicates are kept.
        /// </summary>
        public static Dictionary<int, List<Guid>> GetGueltigeVGuids(ManagerPool pool, long mandId)
        {
			if (pool == null)
			{
				throw new ArgumentNullException("pool");
			}
			if (mandId == 0)
			{
				throw new ArgumentException("mandId==0");
			}
			
			Dictionary<int, List<Guid>> yearAfaKennungList = new Dictionary<int, List<Guid>>();

			int iTemp = 0;
			List<Guid> tempAfaKennungList = null;
			// The positionguid is a fixed literal in the SQL text; only mandantid is bound as a
			// parameter.
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(pool.Connection, "select jahr,afakennung from steuerpositiondata where positionguid = '218b4cf3-7116-4bb7-800e-38062d44e20a' and mandantid =@mandantId and posindex <> -1 and geloescht = false", mandId))
			{
				while (reader.Read())
				{
					iTemp = VallaliaSQLValues.GetInt(reader, 0);
					// The first row for a year creates that year's list with its GUID.
					if (!yearAfaKennungList.ContainsKey(iTemp))
					{
						tempAfaKennungList = new List<Guid>();
						tempAfaKennungList.Add(VallaliaSQLValues.GetGuid(reader, 1));

						yearAfaKennungList.Add(iTemp, tempAfaKennungList);
					}
					else
					{
						// Later rows for the same year append to the list already stored, which
						// the dictionary holds by reference.
						if (yearAfaKennungList.TryGetValue(iTemp, out tempAfaKennungList))
						{
							tempAfaKennungList.Add(VallaliaSQLValues.GetGuid(reader, 1));
						}										
					}
				}
			}
			return yearAfaKennungList;
		}
	}
}
