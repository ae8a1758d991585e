/*
 * Loads depreciation data through managers obtained from a ManagerPool: depreciation laws with
 * their AfaArt assignments, validity entries and EStG/HGB calculations, depreciation bookings
 * (general and EStG) and IAB assets. Most pool-based methods first fetch record ids with a
 * SqlStatementManager query on the pool's connection, then load the objects in one LoadList call,
 * and optionally load related objects in a fixed top-down order. The overloads that take a drive
 * path, with or without a connection, create their own ManagerPool in a using block and delegate
 * to the pool overload, so that pool is disposed when the call returns. Members marked Obsolete
 * with true cannot be called from compiled code.
 */
using System;
using System.Collections.Generic;
using DrariRia;
using Vallalia.DALC.ORBS;
using Vallalia.DALC;
using Vallalia.Data;
using Vallalia.Rechnungswesen;
using Vallalia.Kanzlei.Gui;
using Vallalia.Interfaces;
using Vallalia.BasisLib.Gui;
using Vallalia.Common.Gui;

namespace Vallalia.Anlag.Lib
{
	/// <summary>
	/// Holds no fields, so the methods share no state with each other; all data comes from the pool
	/// or connection passed in.
	/// </summary>
	public static class AfaLoader
	{
		/// <summary>
		/// Builds a pool from the drive path alone, loads through the pool overload and disposes
		/// the pool before returning the list.
		/// </summary>
		public static List<AfaGesetz> LoadAfaGesetze(string laufwerk)
		{
			// The empty list is replaced by the delegated call's result; it is only returned as is
			// if that assignment is never reached.
			List<AfaGesetz> liste = new List<AfaGesetz>();
			using (ManagerPool pool = new ManagerPool(laufwerk))
			{
				liste = LoadAfaGesetze(pool);
			}

			return liste;
		}

		/// <summary>
		/// Same as the drive-only overload, but the temporary pool is built on the caller's
		/// connection.
		/// </summary>
		public static List<AfaGesetz> LoadAfaGesetze(string laufwerk, VallaliaDbConnection con)
		{
			using (ManagerPool pool = new ManagerPool(laufwerk, con))
			{
				return LoadAfaGesetze(pool);
			}
		}

		/// <summary>
		/// Loads top-down: law, then its AfaArt assignments and country, then each AfaArt's
		/// validity entries, then each entry's EStG and HGB calculation, then the cycles of each
		/// calculation. The order matters because each loop reads the collection or property filled
		/// by the load call just before it. Laws with Geloescht set are neither filled in nor
		/// returned.
		/// </summary>
		public static List<AfaGesetz> LoadAfaGesetze(ManagerPool pool)
		{
			if (pool == null)
			{
				throw new ArgumentNullException("pool");
			}

			List<AfaGesetz> liste = new List<AfaGesetz>();
			// The country manager fetched below is never used in this method.
			AfaGesetzManager afaGsMng = pool.GetManager<AfaGesetzManager>();
			AfaArtManager afaArtMng = pool.GetManager<AfaArtManager>();
			AfaArtGueltigkeitManager afaArtGueltMng = pool.GetManager<AfaArtGueltigkeitManager>();
			AfaBerechnungEStGManager afaBerMng = pool.GetManager<AfaBerechnungEStGManager>();
			AfaBerechnungHGBManager afaBerHGBMng = pool.GetManager<AfaBerechnungHGBManager>();
			LandManager landMng = pool.GetManager<LandManager>();

			// The laws come back keyed by id, and the loop below walks that dictionary's values.
			Dictionary<long, AfaGesetz> gesetze = afaGsMng.LoadList(new long[0]);
			foreach (AfaGesetz gesetz in gesetze.Values)
			{
				if (!gesetz.Geloescht)
				{                    
                    afaGsMng.LoadGesetzAfaArten(gesetz, true);
                    afaGsMng.LoadAfaGesetzLand(gesetz, true);

					// An empty collection would skip the loop anyway, so this check only avoids
					// starting an empty foreach.
					if(gesetz.GesetzAfaArten.Count > 0)
					{
						foreach(StichtagZuordnung<AfaArt> sz in gesetz.GesetzAfaArten)
						{
							afaArtMng.LoadGueltigkeiten(sz.Eigenschaft, true);

							if(sz.Eigenschaft.Gueltigkeiten.Count > 0)
							{
								foreach(StichtagZuordnung<AfaArtGueltigkeit> szGueltigkeit in sz.Eigenschaft.Gueltigkeiten)
								{
									afaArtGueltMng.LoadBerechnungEStG(szGueltigkeit.Eigenschaft, true);

									// A validity entry may have no EStG calculation; cycles are
									// loaded only when one exists, so null stays null rather than
									// failing.
									if (szGueltigkeit.Eigenschaft.BerechnungEStG != null)
									{
										afaBerMng.LoadZyklen(szGueltigkeit.Eigenschaft.BerechnungEStG, true);
									}

									afaArtGueltMng.LoadBerechnungHGB(szGueltigkeit.Eigenschaft, true);

									// The HGB calculation is handled like the EStG one: load it
									// first, then its cycles only if it is present.
									if(szGueltigkeit.Eigenschaft.BerechnungHGB != null)
									{
										afaBerHGBMng.LoadZyklen(szGueltigkeit.Eigenschaft.BerechnungHGB, true);
									}
								}
							}
						}
					}

					// Only non-deleted laws reach the list, in the order the dictionary yields
					// them.
					liste.Add(gesetz);
				}
			}
			return liste;
		}

		/// <summary>
		/// Same loading chain as LoadAfaGesetze, but the whole dictionary is returned, so deleted
		/// laws stay in it under their ids without their assignments, country or calculations
		/// loaded. There is no null check, so a null pool fails at the first GetManager call.
		/// </summary>
		public static Dictionary<long, AfaGesetz> LoadAfaGesetzeDict(ManagerPool pool)
		{
			Dictionary<long, AfaGesetz> gesetze = null;

			AfaGesetzManager afaGsMng = pool.GetManager<AfaGesetzManager>();
			AfaArtManager afaArtMng = pool.GetManager<AfaArtManager>();
			AfaArtGueltigkeitManager afaArtGueltMng = pool.GetManager<AfaArtGueltigkeitManager>();
			AfaBerechnungEStGManager afaBerMng = pool.GetManager<AfaBerechnungEStGManager>();
			AfaBerechnungHGBManager afaBerHGBMng = pool.GetManager<AfaBerechnungHGBManager>();
			LandManager landMng = pool.GetManager<LandManager>();

			gesetze = afaGsMng.LoadList(new long[0]);
			foreach (AfaGesetz gesetz in gesetze.Values)
			{
				if (!gesetz.Geloescht)
				{
					afaGsMng.LoadGesetzAfaArten(gesetz, true);
                    afaGsMng.LoadAfaGesetzLand(gesetz, true);

					if (gesetz.GesetzAfaArten.Count > 0)
					{
						foreach (StichtagZuordnung<AfaArt> sz in gesetz.GesetzAfaArten)
						{
							afaArtMng.LoadGueltigkeiten(sz.Eigenschaft, true);

							if (sz.Eigenschaft.Gueltigkeiten.Count > 0)
							{
								foreach (StichtagZuordnung<AfaArtGueltigkeit> szGueltigkeit in sz.Eigenschaft.Gueltigkeiten)
								{
									afaArtGueltMng.LoadBerechnungEStG(szGueltigkeit.Eigenschaft, true);

									if (szGueltigkeit.Eigenschaft.BerechnungEStG != null)
									{
										afaBerMng.LoadZyklen(szGueltigkeit.Eigenschaft.BerechnungEStG, true);
									}

									afaArtGueltMng.LoadBerechnungHGB(szGueltigkeit.Eigenschaft, true);

									if (szGueltigkeit.Eigenschaft.BerechnungHGB != null)
									{
										afaBerHGBMng.LoadZyklen(szGueltigkeit.Eigenschaft.BerechnungHGB, true);
									}
								}
							}
						}
					}
				}
			}
			return gesetze;
		}

		/// <summary>
		/// Throws on a null pool, then resolves booking ids for the asset wgId and loads them in
		/// one call. When no id is found it returns an empty dictionary rather than null, so
		/// callers can simply test Count.
		/// </summary>
		public static Dictionary<long, AfaBuchung> LoadAfaBuchungen(
			ManagerPool pool,
			long wgId)
		{
			if (pool == null)
			{
				throw new ArgumentNullException("pool");
			}

			Dictionary<long, AfaBuchung> bkDict = new Dictionary<long, AfaBuchung>();
			List<long> bkIds = SqlStatementManager.GetAfaBuchungenIds(
				pool.Connection,
				wgId);
			// Skips the manager entirely when the query found no ids.
			if (bkIds.Count > 0)
			{
				bkDict = pool.GetManager<AfaBuchungManager>().LoadList(bkIds);
			}
			return bkDict;
		}
        
        /// <summary>
        /// Wraps the pool overload in a temporary pool built on the given connection.
        /// </summary>
        public static Dictionary<long, AfaBuchung> LoadAfaBuchungen(
			string laufwerk,
			VallaliaDbConnection con,
			long wgId)
		{
			using (ManagerPool pool = new ManagerPool(laufwerk, con))
			{
				return LoadAfaBuchungen(pool, wgId);
			}
		}

		/// <summary>
		/// Selects bookings by a single period number instead of an asset; unlike the asset variant
		/// it has no null check on the pool.
		/// </summary>
		public static Dictionary<long, AfaBuchung> LoadZeitraumAfaBuchungen(
			ManagerPool pool,
			int zrNr)
		{
			Dictionary<long, AfaBuchung> bkDict = new Dictionary<long, AfaBuchung>();
			List<long> bkIds = SqlStatementManager.GetZeitraumAfaBuchungenIds(
				pool.Connection,
				zrNr);
			if (bkIds.Count > 0)
			{
				bkDict = pool.GetManager<AfaBuchungManager>().LoadList(bkIds);
			}
			return bkDict;
		}
		
		public static Dictionary<long, AfaBuchung> LoadZeitraumAfaBuchungen(
			string laufwerk,
			VallaliaDbConnection con,
			int zrNr)
		{
			using (ManagerPool pool = new ManagerPool(laufwerk, con))
			{
				return LoadZeitraumAfaBuchungen(pool, zrNr);
			}
		}

		/// <summary>
		/// Selects bookings for a list of period numbers and a client number. When loadWgDaten is
		/// set it also loads, for each booking, the asset, its AfaArt, the AfaArt's validity
		/// entries and both calculations of each entry, but not the calculation cycles that the law
		/// loaders fetch.
		/// </summary>
		public static Dictionary<long, AfaBuchung> LoadZeitraumAfaBuchungen(
			ManagerPool pool,
			List<uint> zrNr,
			long mandNr,
			bool loadWgDaten)
		{
			Dictionary<long, AfaBuchung> bkDict = new Dictionary<long, AfaBuchung>();
			List<long> bkIds = SqlStatementManager.GetAfaBuchungenIds(
				pool.Connection,
				zrNr,
				mandNr);
			if (bkIds.Count > 0)
			{
				AfaBuchungManager bkMng = pool.GetManager<AfaBuchungManager>();
				bkDict = bkMng.LoadList(bkIds);

				if (loadWgDaten)
				{
					// The current local time is passed as the reference date, so the assets
					// attached can depend on when the call is made.
					bkMng.LoadWirtschaftsgut(bkDict.Values, DateTime.Now);
					AfaArtManager afaMng = pool.GetManager<AfaArtManager>();
					WirtschaftsgutManager wgMng = pool.GetManager<WirtschaftsgutManager>();
					AfaArtGueltigkeitManager afaGlMng = pool.GetManager<AfaArtGueltigkeitManager>();
					foreach (AfaBuchung bk in bkDict.Values)
					{
						// Each booking's Wirtschaftsgut, and then its AfaArt, is dereferenced
						// without a null check, so the preceding loads must have set them.
						wgMng.LoadAfaArt(bk.Wirtschaftsgut, true);
						afaMng.LoadGueltigkeiten(bk.Wirtschaftsgut.AfaArt, true);

						if (bk.Wirtschaftsgut.AfaArt.Gueltigkeiten.Count > 0)
						{
							foreach (StichtagZuordnung<AfaArtGueltigkeit> gl in bk.Wirtschaftsgut.AfaArt.Gueltigkeiten)
							{
								afaGlMng.LoadBerechnungEStG(gl.Eigenschaft, true);
								afaGlMng.LoadBerechnungHGB(gl.Eigenschaft, true);
							}
						}
					}
				}
			}
			return bkDict;
		}

		/// <summary>
		/// Marked obsolete as a warning only, so existing callers still compile; it matches
		/// bookings by client id instead of client number and otherwise loads the same way as the
		/// method above.
		/// </summary>
		[Obsolete("Nicht mehr benötigt", false)]
		public static Dictionary<long, AfaBuchung> LoadZeitraumAfaBuchungenPerMandantId(
			ManagerPool pool,
			List<uint> zrNr,
			long mandId,
			bool loadWgDaten)
		{
			Dictionary<long, AfaBuchung> bkDict = new Dictionary<long, AfaBuchung>();
			List<long> bkIds = SqlStatementManager.GetAfaBuchungenIdsPerMandantId(
				pool.Connection,
				zrNr,
				mandId);
			if (bkIds.Count > 0)
			{
				AfaBuchungManager bkMng = pool.GetManager<AfaBuchungManager>();
				bkDict = bkMng.LoadList(bkIds);

				if (loadWgDaten)
				{
					bkMng.LoadWirtschaftsgut(bkDict.Values, DateTime.Now);
					AfaArtManager afaMng = pool.GetManager<AfaArtManager>();
					WirtschaftsgutManager wgMng = pool.GetManager<WirtschaftsgutManager>();
					AfaArtGueltigkeitManager afaGlMng = pool.GetManager<AfaArtGueltigkeitManager>();
					foreach (AfaBuchung bk in bkDict.Values)
					{
						wgMng.LoadAfaArt(bk.Wirtschaftsgut, true);
						afaMng.LoadGueltigkeiten(bk.Wirtschaftsgut.AfaArt, true);

						if (bk.Wirtschaftsgut.AfaArt.Gueltigkeiten.Count > 0)
						{
							foreach (StichtagZuordnung<AfaArtGueltigkeit> gl in bk.Wirtschaftsgut.AfaArt.Gueltigkeiten)
							{
								afaGlMng.LoadBerechnungEStG(gl.Eigenschaft, true);
								afaGlMng.LoadBerechnungHGB(gl.Eigenschaft, true);
							}
						}
					}
				}
			}
			return bkDict;
		}
		
		/// <summary>
		/// Obsolete as an error, so no compiled caller can use it; it would only wrap the
		/// pool-based id variant in a temporary pool.
		/// </summary>
		[Obsolete("Nicht mehr verwenden, fehlerhaft", true)] 
		public static Dictionary<long, AfaBuchung> LoadZeitraumAfaBuchungenPerMandantId(
			string laufwerk,
			VallaliaDbConnection con,
			List<uint> zrNr,
			long mandId,
			bool loadWgDaten)
		{
			Dictionary<long, AfaBuchung> bkDict = new Dictionary<long,AfaBuchung>();
			using (ManagerPool pool = new ManagerPool(laufwerk, con))
			{
				bkDict = LoadZeitraumAfaBuchungenPerMandantId(pool, zrNr, mandId, loadWgDaten);
			}
			return bkDict;
		}

		/// <summary>
		/// Obsolete as an error. It resolves one booking id from entry number, period and client
		/// number, then loads it with a manager created directly rather than from a pool.
		/// </summary>
		[Obsolete("Wird nicht benötigt", true)] 
		public static AfaBuchung LoadAfaBuchung(
			string laufwerk,
			VallaliaDbConnection con,
			long erfNr,
			uint zrNr,
			long mandNr)
        {
            AfaBuchung bk = null;
			long bkId = SqlStatementManager.GetAfaBuchungId(
				con,
				erfNr,
				(int)zrNr,
				mandNr);
			// An id of zero or below is taken as not found, and null is returned.
			if (bkId > 0)
			{
				using (AfaBuchungManager bkMan = new AfaBuchungManager(laufwerk))
				{
					bk = bkMan.LoadFull<AfaBuchung>(bkId);
					bkMan.LoadWirtschaftsgut(bk, true);
				}
			}
            return bk;
        }
		
		/// <summary>
		/// Loads one EStG booking by entry number, period, client id and booking type, together
		/// with its asset. It throws before any query if laufwerk is null or empty or pool is null,
		/// and returns null when the id lookup yields no positive id.
		/// </summary>
		public static AfaBuchungEStG LoadAfaBuchungSbPerMandId(
			string laufwerk,
			ManagerPool pool,
			long erfNr,
			uint zrNr,
			long mandId,
			Buchungsarten buchungsart)
		{
			if (string.IsNullOrEmpty(laufwerk))
			{
				throw new ArgumentException("laufwerk");
			}
			if (pool == null)
			{
				throw new ArgumentNullException("pool");
			}

			AfaBuchungEStG bkSb = null;
			// The period is cast from uint to int; with the default unchecked arithmetic a value
			// above int.MaxValue would become negative.
			long bkId = SqlStatementManager.GetAfaBuchungSbIdPerMandId(
				pool.Connection,
				erfNr,
				(int)zrNr,
				mandId,
				buchungsart);
			if (bkId > 0)
			{
				AfaBuchungEStGManager bkMng = pool.GetManager<AfaBuchungEStGManager>();
				bkSb = bkMng.LoadFull<AfaBuchungEStG>(bkId);
				bkMng.LoadWirtschaftsgut(bkSb, true);
			}
			return bkSb;
		}

		/// <summary>
		/// Obsolete as an error; the pool-based overload above does the same work on a shared pool.
		/// </summary>
		[Obsolete("LoadAfaBuchungSbPerMandId mit ManagerPool verwenden", true)]
		public static AfaBuchungEStG LoadAfaBuchungSbPerMandId(
			string laufwerk,
			VallaliaDbConnection con,
			long erfNr,
			uint zrNr,
			long mandId,
			Buchungsarten buchungsart)
		{
			AfaBuchungEStG bkSb = null;
			long bkId = SqlStatementManager.GetAfaBuchungSbIdPerMandId(
				con,
				erfNr,
				(int)zrNr,
				mandId,
				buchungsart);
			if (bkId > 0)
			{
				using (AfaBuchungEStGManager bkMan = new AfaBuchungEStGManager(laufwerk, con))
				{
					bkSb = bkMan.LoadFull<AfaBuchungEStG>(bkId);
					bkMan.LoadWirtschaftsgut(bkSb, true);
				}
			}
			return bkSb;
		}

		/// <summary>
		/// Returns the first non-deleted booking of the asset whose type is one of the five listed
		/// kinds, or null when there are no bookings or none matches. With several matches the
		/// result depends on the dictionary's enumeration order, and the bookings are loaded
		/// through a temporary pool.
		/// </summary>
		public static AfaBuchung LoadAfaAnschaffungsbuchung(
			string laufwerk,
			VallaliaDbConnection con,
			long wgId)
		{
			AfaBuchung ansbuch = null;
			Dictionary<long, AfaBuchung> afaBuchungen = LoadAfaBuchungen(laufwerk, con, wgId);
			if (afaBuchungen == null || afaBuchungen.Count == 0)
			{
				return ansbuch;
			}

			foreach (AfaBuchung buchung in afaBuchungen.Values)
			{
				if (buchung.Geloescht)
				{
					continue;
				}

				// Deleted bookings are already skipped above, so this only tests the booking type.
				if (buchung.AfaBuchungsart == AfaWgBuchungsart.EndKonto_StartKonto ||
					buchung.AfaBuchungsart == AfaWgBuchungsart.Wertaufholung ||
					buchung.AfaBuchungsart == AfaWgBuchungsart.AfaRichtigstellung ||
					buchung.AfaBuchungsart == AfaWgBuchungsart.AfaVerstoss ||
					buchung.AfaBuchungsart == AfaWgBuchungsart.Sonstiges)
				{
					ansbuch = buchung;
					break;
				}
			}
			return ansbuch;
		}

		/// <summary>
		/// Loads the EStG bookings of one asset in one call, returning an empty dictionary when
		/// none exist; there is no null check on the pool.
		/// </summary>
		public static Dictionary<long, AfaBuchungEStG> LoadAfaBuchungenSB(
			ManagerPool pool,
			long wgId)
		{
			Dictionary<long, AfaBuchungEStG> bkDict = new Dictionary<long, AfaBuchungEStG>();
			List<long> bkIds = SqlStatementManager.GetAfaBuchungenSBIds(
				pool.Connection,
				wgId);
			if (bkIds.Count > 0)
			{
				AfaBuchungEStGManager bkMng = pool.GetManager<AfaBuchungEStGManager>();
				bkDict = bkMng.LoadList(bkIds);
			}
			return bkDict;
		}
		
		/// <summary>
		/// Obsolete as an error; it runs no query and returns an empty dictionary.
		/// </summary>
		[Obsolete("Wird nicht mehr benötigt", true)]
		public static Dictionary<long, AfaBuchungEStG> LoadAfaBuchungenSB(
			string laufwerk,
			VallaliaDbConnection con,
			long wgId)
		{
			return new Dictionary<long, AfaBuchungEStG>();
		}

		/// <summary>
		/// EStG counterpart of the general period loader: ids by period list and client number,
		/// then optionally asset, AfaArt, validity entries and both calculations for each booking.
		/// A null pool throws before any query.
		/// </summary>
		public static Dictionary<long, AfaBuchungEStG> LoadZeitraumAfaBuchungenSB(
			ManagerPool pool,
			List<uint> zrNr,
			long mandNr,
			bool loadWgDaten)
		{
			if (pool == null)
			{
				throw new ArgumentNullException("pool");
			}

			Dictionary<long, AfaBuchungEStG> bkDict = new Dictionary<long, AfaBuchungEStG>();
			List<long> bkIds = SqlStatementManager.GetAfaBuchungenSBIds(
				pool.Connection,
				zrNr,
				mandNr);
			if (bkIds.Count > 0)
			{
				AfaBuchungEStGManager bkMng = pool.GetManager<AfaBuchungEStGManager>();
				bkDict = bkMng.LoadList(bkIds);

				if (loadWgDaten)
				{
					// As in the general variant, the current time is the reference date for the
					// assets, and each booking's asset and AfaArt are used without null checks.
					bkMng.LoadWirtschaftsgut(bkDict.Values, DateTime.Now);
					AfaArtManager afaMng = pool.GetManager<AfaArtManager>();
					WirtschaftsgutManager wgMng = pool.GetManager<WirtschaftsgutManager>();
					AfaArtGueltigkeitManager afaGlMng = pool.GetManager<AfaArtGueltigkeitManager>();
					foreach (AfaBuchungEStG bk in bkDict.Values)
					{
						wgMng.LoadAfaArt(bk.Wirtschaftsgut, true);
						afaMng.LoadGueltigkeiten(bk.Wirtschaftsgut.AfaArt, true);

						if (bk.Wirtschaftsgut.AfaArt.Gueltigkeiten.Count > 0)
						{
							foreach (StichtagZuordnung<AfaArtGueltigkeit> gl in bk.Wirtschaftsgut.AfaArt.Gueltigkeiten)
							{
								afaGlMng.LoadBerechnungEStG(gl.Eigenschaft, true);
								afaGlMng.LoadBerechnungHGB(gl.Eigenschaft, true);
							}
						}
					}
				}
			}
			return bkDict;
		}
		
		/// <summary>
		/// Wraps the pool overload in a temporary pool built on the given connection.
		/// </summary>
		public static Dictionary<long, AfaBuchungEStG> LoadZeitraumAfaBuchungenSB(
			string laufwerk,
			VallaliaDbConnection con,
			List<uint> zrNr,
			long mandNr,
			bool loadWgDaten)
		{
			using (ManagerPool pool = new ManagerPool(laufwerk, con))
			{
				return LoadZeitraumAfaBuchungenSB(pool, zrNr, mandNr, loadWgDaten);
			}
		}

		/// <summary>
		/// Same as LoadZeitraumAfaBuchungenSB, but the bookings are selected by client id rather
		/// than client number.
		/// </summary>
		public static Dictionary<long, AfaBuchungEStG> LoadZeitraumAfaBuchungenSBPerMandantId(
			ManagerPool pool,
			List<uint> zrNr,
			long mandId,
			bool loadWgDaten)
		{
			if (pool == null)
			{
				throw new ArgumentNullException("pool");
			}

			Dictionary<long, AfaBuchungEStG> bkDict = new Dictionary<long, AfaBuchungEStG>();
			List<long> bkIds = SqlStatementManager.GetAfaBuchungenSBIdsPerMandantId(
				pool.Connection,
				zrNr,
				mandId);
			if (bkIds.Count > 0)
			{
				AfaBuchungEStGManager bkMng = pool.GetManager<AfaBuchungEStGManager>();
				bkDict = bkMng.LoadList(bkIds);

				if (loadWgDaten)
				{
					bkMng.LoadWirtschaftsgut(bkDict.Values, DateTime.Now);
					AfaArtManager afaMng = pool.GetManager<AfaArtManager>();
					WirtschaftsgutManager wgMng = pool.GetManager<WirtschaftsgutManager>();
					AfaArtGueltigkeitManager afaGlMng = pool.GetManager<AfaArtGueltigkeitManager>();
					foreach (AfaBuchungEStG bk in bkDict.Values)
					{
						wgMng.LoadAfaArt(bk.Wirtschaftsgut, true);
						afaMng.LoadGueltigkeiten(bk.Wirtschaftsgut.AfaArt, true);

						if (bk.Wirtschaftsgut.AfaArt.Gueltigkeiten.Count > 0)
						{
							foreach (StichtagZuordnung<AfaArtGueltigkeit> gl in bk.Wirtschaftsgut.AfaArt.Gueltigkeiten)
							{
								afaGlMng.LoadBerechnungEStG(gl.Eigenschaft, true);
								afaGlMng.LoadBerechnungHGB(gl.Eigenschaft, true);
							}
						}
					}
				}
			}
			return bkDict;
		}

		/// <summary>
		/// Delegates to the pool overload inside a temporary pool; the result is held in a local so
		/// it can be returned after the pool is disposed.
		/// </summary>
		public static Dictionary<long, AfaBuchungEStG> LoadZeitraumAfaBuchungenSBPerMandantId(
			string laufwerk,
			VallaliaDbConnection con,
			List<uint> zrNr,
			long mandId,
			bool loadWgDaten)
		{
			Dictionary<long, AfaBuchungEStG> bkDict = new Dictionary<long, AfaBuchungEStG>();
			using (ManagerPool pool = new ManagerPool(laufwerk, con))
			{
				bkDict = LoadZeitraumAfaBuchungenSBPerMandantId(pool, zrNr, mandId, loadWgDaten);
			}
			return bkDict;
		}

		/// <summary>
		/// Obsolete as an error; it picks the first matching EStG booking from LoadAfaBuchungenSB.
		/// </summary>
		[Obsolete("Wird nicht mehr benötigt", true)]
		public static AfaBuchungEStG LoadAfaAnschaffungsbuchungSB(
			string laufwerk,
			VallaliaDbConnection con,
			long wgId)
		{
			AfaBuchungEStG ansbuch = null;
			Dictionary<long, AfaBuchungEStG> afaBuchungen = LoadAfaBuchungenSB(laufwerk, con, wgId);
			if (afaBuchungen == null || afaBuchungen.Count == 0)
			{
				return ansbuch;
			}

			foreach (AfaBuchungEStG buchung in afaBuchungen.Values)
			{
				if ((!buchung.Geloescht && buchung.AfaBuchungsart == AfaWgBuchungsart.EndKonto_StartKonto) ||
					buchung.AfaBuchungsart == AfaWgBuchungsart.Zuschreibung ||
					buchung.AfaBuchungsart == AfaWgBuchungsart.AfaRichtigstellung ||
					buchung.AfaBuchungsart == AfaWgBuchungsart.AfaVerstoss ||
					buchung.AfaBuchungsart == AfaWgBuchungsart.Sonstiges)
				{
					ansbuch = buchung;
					break;
				}
			}
			return ansbuch;
		}

		/// <summary>
		/// Loads the IAB assets of a client number. Unlike the booking loaders it passes the id
		/// list to LoadList even when it is empty, and there is no null check on the pool.
		/// </summary>
		public static Dictionary<long, Wirtschaftsgut> LoadIABWgs(
			ManagerPool pool,
			uint mandNr)
		{
			List<long> wgIds = SqlStatementManager.GetMandIABWgIds(
				pool.Connection,
				mandNr);
			Dictionary<long, Wirtschaftsgut> wgDict = new Dictionary<long, Wirtschaftsgut>();
			wgDict = pool.GetManager<WirtschaftsgutManager>().LoadList(wgIds);

			return wgDict;
		}

		/// <summary>
		/// Builds a pool from the drive path alone and delegates to the pool overload.
		/// </summary>
		public static Dictionary<long, Wirtschaftsgut> LoadIABWgs(
			string laufwerk,
			uint mandNr)
		{
			using (ManagerPool pool = new ManagerPool(laufwerk))
			{
				return LoadIABWgs(pool, mandNr);
			}
		}

		/// <summary>
		/// Same as the drive-only overload, but the temporary pool uses the caller's connection.
		/// </summary>
		public static Dictionary<long, Wirtschaftsgut> LoadIABWgs(
			string laufwerk,
			VallaliaDbConnection con,
			uint mandNr)
		{
			using (ManagerPool pool = new ManagerPool(laufwerk, con))
			{
				return LoadIABWgs(pool, mandNr);
			}
		}

		/// <summary>
		/// Loads IAB assets by client id; a null pool throws before the id query runs.
		/// </summary>
		public static Dictionary<long, Wirtschaftsgut> LoadIABWgsPerMandantId(
			ManagerPool pool,
			long mandId)
		{
			if (pool == null)
			{
				throw new ArgumentNullException("pool");
			}

			List<long> wgIds = SqlStatementManager.GetMandIABWgIdsPerMandangId(
				pool.Connection,
				mandId);
			Dictionary<long, Wirtschaftsgut> wgDict = new Dictionary<long, Wirtschaftsgut>();
			wgDict = pool.GetManager<WirtschaftsgutManager>().LoadList(wgIds);

			return wgDict;
		}

		/// <summary>
		/// Opens a temporary pool on the given connection and returns what the pool overload loads
		/// for the client id.
		/// </summary>
		public static Dictionary<long, Wirtschaftsgut> LoadIABWgsPerMandantId(
			string laufwerk,
			VallaliaDbConnection con,
			long mandId)
		{
			using (ManagerPool pool = new ManagerPool(laufwerk, con))
			{
				SqlStatementManager.GetMandIABWgIdsPerMandangId(
					pool.Connection,
					mandId);
				return LoadIABWgsPerMandantId(pool, mandId);
			}
		}
	}
}
