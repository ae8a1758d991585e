/*
 * Builds AfaMandant objects for fixed-asset accounting from stored client data. There are two load
 * modes. The income-tax mode attaches assessment years as periods. The full mode builds periods
 * from fiscal years, picks a current period, then loads value stores, cost centres, partners,
 * logs, ledger accounts, sponsors and subsidiary businesses. Ledger accounts always go through
 * LoadMandantenSachkonten, which the archive import methods also call after copying accounts into
 * the client, so the in-memory list matches the database. Other managers come from the shared pool
 * on each call.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Threading;

using Vallalia.Data;
using Vallalia.Security;
using Vallalia.Rechnungswesen;
using DrariRia;

namespace Vallalia.Anlag.Lib
{
	public class AfaMandantManager : MandantManager
	{
		public AfaMandantManager(string laufwerk) : base(laufwerk) { }
		public AfaMandantManager(ManagerPool pool) : base(pool) { }
		
		/// <summary>
		/// Loads the client row by id and prepares it for income-tax mode. Each stored assessment
		/// year becomes an AfaZeitraum, plus the requested year if it is missing, and the requested
		/// year is made current. Throws ArgumentException for id 0.
		/// </summary>
		public AfaMandant LoadAfaMandantESt(long id, Steuerarten steuerart, Int32 veranlagungsjahr, bool gesperrt, Anlagen anlageAuswertung, Guid estBereichGuid, string estBereichBezeichnung)
		{
			if (id == 0)
			{
				throw new ArgumentException("Die Mandantenid darf nicht 0 sein", "id");
			}
			
			Dictionary<int, bool> veranlagungsjahre = null;
			
			string selectCommand = "SELECT " + StandardFieldList +
				" FROM " + StandardFromList +
				" WHERE Id = " + id.ToString();
			
			AfaMandant result = new AfaMandant();
			
			//grunddaten laden
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, CommandBehavior.SingleRow, selectCommand))
			{
				// If no row matches, result stays a default AfaMandant and is still returned with
				// periods and settings attached.
				while (reader.Read())
				{
					result.BeginInit();
					LoadFromReader(reader, result, 0);
					result.EndInit();
				}
			}
			
			veranlagungsjahre = SqlStatementManager.GetVeranlagungsjahre(Pool, id, steuerart);
			
			
			// Stored years keep their stored lock flag; gesperrt only applies to a newly added
			// year. Example: stored {2021:false}, request 2022 with true gives {2021:false,
			// 2022:true}. The current period is still set with the passed flag below.
			if (!veranlagungsjahre.ContainsKey(veranlagungsjahr)) veranlagungsjahre.Add(veranlagungsjahr, gesperrt);
			
			foreach (KeyValuePair<int, bool> kvp in veranlagungsjahre)
			{
				result.AddAfaZeitraum(new AfaZeitraum(kvp.Key, kvp.Value), false);
			}
			
			result.IsEStModus = true;
			result.SetAktuellerVeranlagungszeitraum(veranlagungsjahr, gesperrt);
			
			result.EStAnlage = anlageAuswertung;
			result.MandCockpitPositionGuid = estBereichGuid;
			result.MandEStBereichsbezeichnung = estBereichBezeichnung;
			result.Steuerart = steuerart;
			
			result.AddGueltigeObjekteVRange(SqlStatementManager.GetGueltigeVGuids(Pool, id));
			
			return result;
		}
		
		/// <summary>
		/// Passing DateTime.MinValue means no key date, and null accounts means the accounts are
		/// read from the database.
		/// </summary>
		public AfaMandant LoadAfaMandant(long id, AfaAccessMandant afaAccessMandant, uint zrNr, Guid prozessGuid, Guid positionsGuid)
		{
			return LoadAfaMandant(id, afaAccessMandant, zrNr, DateTime.MinValue, prozessGuid, positionsGuid, null);
		}
		
		public AfaMandant LoadAfaMandant(long id, AfaAccessMandant afaAccessMandant, uint zrNr, Guid prozessGuid, Guid positionsGuid, Sachkonten pgSachkonten)
		{
			return LoadAfaMandant(id, afaAccessMandant, zrNr, DateTime.MinValue, prozessGuid, positionsGuid, pgSachkonten);
		}
		
		public AfaMandant LoadAfaMandant(long id, AfaAccessMandant afaAccessMandant, uint zrNr, DateTime stichtag, Guid prozessGuid, Guid positionsGuid)
		{
			return LoadAfaMandant(id, afaAccessMandant, zrNr, stichtag, prozessGuid, positionsGuid, null);
		}
		
		/// <summary>
		/// Full load of one client. The base data comes from one of three sources chosen by
		/// AuthContext.Mode: MandantDB converts a single loaded Mandant, AuthDB looks the id up in
		/// a dictionary load, and any other mode reads the row by SQL. Returns null when AuthDB
		/// finds no entry or the conversion yields null. Throws ArgumentException for id 0. Calls
		/// itself for each subsidiary business.
		/// </summary>
		public AfaMandant LoadAfaMandant(long id, AfaAccessMandant afaAccessMandant, uint zrNr, DateTime stichtag, Guid prozessGuid, Guid positionsGuid, Sachkonten pkSachkonten)
		{
			System.Diagnostics.Stopwatch timer = new System.Diagnostics.Stopwatch();
			timer.Start();
			
			if (id == 0)
			{
				throw new ArgumentException("Die Mandantenid darf nicht 0 sein", "id");
			}
			
			AfaMandant result = new AfaMandant();
			
			// Stays empty unless the SQL branch runs; the check below uses this to decide whether
			// to read the row.
			string selectCommand = string.Empty;
			
			AfaAfaWerteSpeicherManager werteSpeicherManager = Pool.GetManager<AfaAfaWerteSpeicherManager>();
			AfaAfaLogManager afaAfaLogManager = Pool.GetManager<AfaAfaLogManager>();
			AfaBuchungBilanzBaseManager buchungManager = Pool.GetManager<AfaBuchungBilanzBaseManager>();
			WirtschaftsjahrManager wjManager = Pool.GetManager<WirtschaftsjahrManager>();
			AfaKostenstellenManager kostenstellenManager = Pool.GetManager<AfaKostenstellenManager>();
			
			//grunddaten laden
			if (AuthContext.Mode == AuthenticationMode.MandantDB)
			{
				DrariRia.Mandant baseMandant = LoadMandant<DrariRia.Mandant>(id);
				result = ConvertToAfaMandant(baseMandant);
				
				if (result == null) return null;
			}
			else if (AuthContext.Mode == AuthenticationMode.AuthDB)
			{
				DrariRia.Mandant baseMandant;
				
				if (!LoadMandantDict<DrariRia.Mandant>(new[] { id }).TryGetValue(id, out baseMandant)) return null;
				
				result = ConvertToAfaMandant(baseMandant);
				
				if (result == null) return null;
			}
			else
			{
				selectCommand = "SELECT " + StandardFieldList +
				" FROM " + StandardFromList +
				" WHERE Id = " + id.ToString();
			}
			
			if (!string.IsNullOrEmpty(selectCommand))
			{
				using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, CommandBehavior.SingleRow, selectCommand))
				{
					while (reader.Read())
					{
						result.BeginInit();
						LoadFromReader(reader, result, 0);
						result.EndInit();
					}
				}
			}
			
			// Fiscal years must be loaded before the loop below turns them into periods.
			LoadWirtschaftsjahre(result);
			
			//Zeitraume setzen
			
			if (!VallaliaFibuAktivChecker.IsActive(Pool, result.Id, stichtag) && afaAccessMandant == null && AuthContext.Mode != AuthenticationMode.AuthDB)
			{
				result.AfaAccessMandant = AccessDataManager.LoadAccessMandant(Laufwerk, (uint)result.Nummer, false);
			}
			else
			{
				result.AfaAccessMandant = afaAccessMandant;
			}
			
			result.AfaAccessMandantLoaded = true;
			
			foreach (Wirtschaftsjahr wj in result.Wirtschaftsjahre)
			{
				// Deleted fiscal years get no period. Lock flags are taken from a period already
				// in the collection that covers the year's end date, and default to false when
				// there is none.
				if (!wj.Geloescht)
				{
					wjManager.LoadKontenplan(wj, true);
					AfaZeitraum vbZeitraum = result.ZeitraumCollection.GetVbZeitraumByDate(wj.Endedatum);
					
					AfaZeitraum afaZeitraum = new AfaZeitraum(wj,
					                                          buchungManager.ExistsBilanzBuchungenBase(id, wj.Id),
					                                          wj.AbschlussBilanz.Length == 2, //Bilanzfähig,
					                                          (vbZeitraum != null) ? vbZeitraum.SperrKzFibu : false,
					                                          (vbZeitraum != null) ? vbZeitraum.SperrKzBilanz : false,
					                                          VallaliaFibuAktivChecker.IsActive(Pool, wj.Id)
					                                         );
					
					result.AddAfaZeitraum(afaZeitraum, false);
				}
			}
			
			// A client with neither fiscal years nor periods is returned here without value
			// stores, accounts, partners or subsidiaries.
			if (result.Wirtschaftsjahre.Count == 0 && result.ZeitraumCollection.Count == 0) return result;
			
			//WerteSpeicher laden
			result.WerteSpeicherCollection.AddAfaWerteSpeicherRange(werteSpeicherManager.LoadMandantenWerteSpeicher<AfaWerteSpeicher>(id, false));
			
			// When neither an Access client nor a key date is given, the key date becomes the end
			// of the active fiscal year. If there is no active year, it stays MinValue and the
			// period number zrNr selects the current period instead.
			if(afaAccessMandant == null && stichtag == DateTime.MinValue)
			{
				AfaZeitraum aktuellerWj = result.ZeitraumCollection.GetActiveWirtschaftsjahr();
				stichtag = aktuellerWj != null ? aktuellerWj.Ende : DateTime.MinValue;
			}
			
			if (stichtag != DateTime.MinValue)
			{
				result.SetAktuellesWirtschafsjahr(stichtag);
			}
			else
			{
				result.SetAktuellerVbZeitraum(zrNr);
			}
			
			// The exact-day short-year setting is applied only when a value for it is stored.
			if (result.WerteSpeicherCollection.Exists((Int16)AfaWerteSpeicherWerteTyp.RumpfWjTaggenau))
			{
				result.ZeitraumCollection.SetRumpfWjTaggenau(result.WerteSpeicherCollection.GetWertByType(AfaWerteSpeicherWerteTyp.RumpfWjTaggenau).WertBool);
			}
			
			//Kostenstellen/-träger laden
			result.AddKostenstelleTraegernRange(kostenstellenManager.LoadKostenstellenMandant(result.Id));
			result.AddKostenstelleTraegernRange(kostenstellenManager.LoadKostentraegerMandant(result.Id));
			
			//Gesellschafter laden
			LoadGesellschafter(result);
			
			// This needs a current fiscal year, so it must run after the current period has been
			// chosen above.
			if (result.AktuellesWirtschaftsjahr != null) result.SetSonderErgaenzungsNegativBilanzMandanten(result.AktuellesWirtschaftsjahr.Beginn, result.AktuellesWirtschaftsjahr.Ende);
			
			result.MandCockpitProzessGuid = prozessGuid;
			result.MandCockpitPositionGuid = positionsGuid;
			
			result.AddUebernahmeLogRange(afaAfaLogManager.LoadMandantenAfaLogs<AfaAfaLog>(id, false, false));
			
			// Accounts passed by the caller replace the client's list. In that case the database
			// load, the evaluation date, the load timestamp and the JvzKonten update are all
			// skipped.
			if (pkSachkonten == null)
			{
				LoadMandantenSachkonten(result);
			}
			else
			{
				result.Sachkonten.Clear();
				result.Sachkonten.AddRange(pkSachkonten);
			}
			
			//Förderer laden
			LoadFoerderer(result);
			
			//Betriebe laden.
			if (result.IsHauptbetrieb)
			{
				// Each subsidiary is loaded recursively with no Access client, no given accounts,
				// and the same zrNr and key date. The key date may have been derived above.
				foreach (Mandant betriebe in GetBetriebe(result))
				{
					result.AddBetrieb(LoadAfaMandant(betriebe.Id, null, zrNr, stichtag, prozessGuid, positionsGuid));
				}
			}
			
			// Elapsed time includes the subsidiary loads.
			Trace.TraceInformation("Mandant geladen in {0} ms.", timer.ElapsedMilliseconds);
			
			return result;
		}
		
		/// <summary>
		/// Copies the public instance properties of Mandant onto a new AfaMandant by reflection. A
		/// property is skipped when it is not both readable and writable, or when its type is
		/// BaseObject or a type BaseObject is assignable to, such as object. Null values are
		/// skipped so the target keeps its defaults.
		/// </summary>
		private AfaMandant ConvertToAfaMandant(Mandant mandant)
		{
			var props = typeof(Mandant).GetProperties(BindingFlags.Public | BindingFlags.Instance);
			var target = new AfaMandant();
			
			foreach (var prop in props)
			{
				if (!prop.CanRead || !prop.CanWrite || prop.PropertyType.IsAssignableFrom(typeof(BaseObject))) continue;
				
				var val = prop.GetValue(mandant, null);
				
				if (val == null) continue;
				
				prop.SetValue(target, val, null);
			}
			
			return target;
		}
		
		public AfaMandant LoadAfaMandant(DrariRia.Mandant basisMandant, AfaAccessMandant afaAccessMandant, uint zrNr, Guid prozessGuid, Guid positionsGuid)
		{
			return LoadAfaMandant(basisMandant, afaAccessMandant, zrNr, prozessGuid, positionsGuid, null);
		}
		
		public AfaMandant LoadAfaMandant(DrariRia.Mandant basisMandant, AfaAccessMandant afaAccessMandant, uint zrNr, Guid prozessGuid, Guid positionsGuid, Sachkonten pgSachkonten)
		{
			return LoadAfaMandant(basisMandant, afaAccessMandant, zrNr, prozessGuid, positionsGuid, pgSachkonten, DateTime.MinValue);
		}
		
		/// <summary>
		/// Throws ArgumentNullException for a null basisMandant, then delegates to the id-based
		/// full load with basisMandant.Id.
		/// </summary>
		public AfaMandant LoadAfaMandant(DrariRia.Mandant basisMandant, AfaAccessMandant afaAccessMandant, uint zrNr, Guid prozessGuid, Guid positionsGuid, Sachkonten pgSachkonten, DateTime stichtag)
		{
			if (basisMandant == null) throw new ArgumentNullException("basisMandant");
			
			AfaAfaWerteSpeicherManager werteSpeicherManager = Pool.GetManager<AfaAfaWerteSpeicherManager>();
			
			return LoadAfaMandant(basisMandant.Id, afaAccessMandant, zrNr, stichtag, prozessGuid, positionsGuid, pgSachkonten);
		}

		/// <summary>
		/// True when the in-memory accounts were last loaded before the latest create or change
		/// time the database reports for this client.
		/// </summary>
		public bool NeedReloadSachkonten(AfaMandant mandant)
		{
			return mandant.Sachkonten.KontenDate[KontenDatesTypes.DbLastload] < GetManager<SachkontenManager>().LoadMandantLastErstelltGeaendertAm(mandant.Id);
		}
		
		public void LoadMandantenSachkonten(AfaMandant mandant)
		{
			LoadMandantenSachkonten(mandant, CancellationToken.None);
		}
		
		/// <summary>
		/// Replaces the client's account list and sets its evaluation date to the current period
		/// end, if there is one. It then stamps DbLastload, which NeedReloadSachkonten compares
		/// against. Cancellation is checked once before the account assignments load.
		/// </summary>
		public void LoadMandantenSachkonten(AfaMandant mandant, CancellationToken cancellationToken)
		{
			SachkontenManager sachkontenManager = Pool.GetManager<SachkontenManager>();
			
			//Sachkonten laden;
			Sachkonten sachkonten = LoadSachkonten(mandant.Id, cancellationToken);
			
			mandant.Sachkonten.Clear();
			mandant.Sachkonten.AddRange(sachkonten);
			
			if (mandant.AktuellerAfaZeitraum != null)
			{
				mandant.Sachkonten.Auswertungsdatum = mandant.AktuellerAfaZeitraum.Ende;
			}
			
			// Local time from DateTime.Now; NeedReloadSachkonten compares this against the
			// database value.
			mandant.Sachkonten.KontenDate[KontenDatesTypes.DbLastload] = DateTime.Now;
			
			cancellationToken.ThrowIfCancellationRequested();
			sachkontenManager.LoadKontenzuordnungen(mandant.Sachkonten, false, cancellationToken);
			
			// Accounts with the AbgrenzungLiquiditaetVor function are added to JvzKonten by id.
			// Existing entries are never replaced or removed.
			var jvzKonten = mandant.Sachkonten.FindAll(x => x.Funktion == Kontenfunktionen.AbgrenzungLiquiditaetVor);
			
			foreach (var konto in jvzKonten)
			{
				if (!mandant.JvzKonten.ContainsKey(konto.Id))
				{
					mandant.JvzKonten.Add(konto.Id, konto);
				}
			}
		}
		
		/// <summary>
		/// Collects the account ids referenced by the bookings that are not yet known to the
		/// client, then loads them as personal accounts in one call. Both the account and the
		/// counter account count, and for a BuchungBilanz also every sub-booking. Zero ids are
		/// ignored, and ids already in Sachkonten or NecessaryPersonenkonten are skipped. The
		/// dictionary keys remove duplicates, so ids 5, 0, 5 with 5 unknown yield the single id 5.
		/// </summary>
		public void GetNecessaryPersonenkonten(AfaMandant mandant, Dictionary<long, BuchungBilanzBase> buchungen)
		{
			Dictionary<long, object> kontoIds = new Dictionary<long, object>();
			
			foreach (KeyValuePair<long, BuchungBilanzBase> kvp in buchungen)
			{
				BuchungBilanz b = kvp.Value as BuchungBilanz;
				
				if (b != null)
				{
					foreach (BuchungBilanzTeil bt in b.Teilbuchungen)
					{
						foreach (long konto in new[] { bt.KontoId, bt.GKontoId })
						{
							if (konto != 0 && mandant.Sachkonten.FindKontoById(konto) == null && mandant.NecessaryPersonenkonten.FindKontoById(konto) == null && !kontoIds.ContainsKey(konto))
							{
								kontoIds.Add(konto, null);
							}
						}
					}
				}
				
				foreach (long konto in new[] { kvp.Value.KontoId, kvp.Value.GKontoId })
				{
					if (konto != 0 && mandant.Sachkonten.FindKontoById(konto) == null && mandant.NecessaryPersonenkonten.FindKontoById(konto) == null && !kontoIds.ContainsKey(konto))
					{
						kontoIds.Add(konto, null);
					}
				}
			}
			
			// No query is made when every referenced account is already present.
			if (kontoIds.Count == 0) return;
			
			mandant.NecessaryPersonenkonten.AddRange(Pool.GetManager<PersonenkontenManager>().LoadPersonenkonten<Personenkonten<Personenkonto>, Personenkonto>(mandant.Id, ArchivKennzeichnen.MandantNurMandant, kontoIds.Keys));
		}
		
		/// <summary>
		/// Overridable loaders; the full load reaches the database for accounts only through
		/// LoadSachkonten.
		/// </summary>
		protected internal virtual Sachkonten LoadSachkonten(long mandantId, CancellationToken cancellationToken)
		{
			return Pool.GetManager<SachkontenManager>().LoadSachkontenMandant(mandantId, cancellationToken);
		}
		
		protected internal virtual Debitoren LoadDebitoren(long mandantId)
		{
			return Pool.GetManager<PersonenkontenManager>().LoadPersonenkonten<Debitoren, Debitor>(mandantId, ArchivKennzeichnen.MandantNurMandant, KontenTypen.Debitor);
		}
		
		protected internal virtual Kreditoren LoadKreditoren(long mandantId)
		{
			return Pool.GetManager<PersonenkontenManager>().LoadPersonenkonten<Kreditoren, Kreditor>(mandantId, ArchivKennzeichnen.MandantNurMandant, KontenTypen.Kreditor);
		}
		
		/// <summary>
		/// Looks the account number up in the chancellery archive plan (client id 0) and imports
		/// the match into the client. It then reloads the client's accounts and returns the account
		/// found by plan and number. Returns null, with an info log, when the archive has no such
		/// account.
		/// </summary>
		public Sachkonto ImportArchivkontoToMandant(AfaMandant mandant, Kontenplan kontenPlan, string kontoNummer)
		{
			if (mandant == null) throw new ArgumentNullException("mandant");
			
			if (kontenPlan == null) throw new ArgumentNullException("kontenPlan");
			
			List<string> konten = new List<string>();
			
			konten.Add(kontoNummer);
			
			Dictionary<string, long> kontoIds = null;
			SachkontenManager skManager = GetManager<SachkontenManager>();
			
			kontoIds = skManager.FindKontoIdWithKontonummer(0, kontenPlan.Nummer, ArchivKennzeichnen.Kanzlei, konten);
			
			if (kontoIds.Count == 0)
			{
				VallaliaAnlagLogger.LogInfo("AfaMandantManager.ImportArchivkontoToMandant: Das Konto mit der Nummer " + kontoNummer + " wurde nicht im Archiv gefunden.");
				return null;
			}
			
			//Sachkonto importieren.
			skManager.ImportSachkontenMandant(mandant.Id, kontoIds.Values);
			
			//Mandanten-Sachkonten neu laden.
			GetManager<AfaMandantManager>().LoadMandantenSachkonten(mandant);
			
			return mandant.Sachkonten.FindKontoByPlan(kontenPlan.Nummer, kontoNummer);
		}
		
		/// <summary>
		/// Gathers archive account ids for each function and throws if none are found at all. After
		/// importing them and reloading, it maps each function to the first matching account in the
		/// plan. Functions without a match are left out of the result. The kontofunktionen sequence
		/// is enumerated twice.
		/// </summary>
		public Dictionary<Kontenfunktionen, Sachkonto> ImportArchivkontenToMandanten(AfaMandant mandant, Kontenplan kontenPlan, IEnumerable<Kontenfunktionen> kontofunktionen)
		{
			if (mandant == null) throw new ArgumentNullException("mandant");
			
			if (kontenPlan == null) throw new ArgumentNullException("kontenPlan");
			
			Dictionary<Kontenfunktionen, Sachkonto> result = new Dictionary<Kontenfunktionen, Sachkonto>();
			List<long> kontoIds = new List<long>();
			SachkontenManager skManager = GetManager<SachkontenManager>();
			List<Sachkonto> kontenListe;
			
			foreach (Kontenfunktionen kF in kontofunktionen)
			{
				kontoIds.AddRange(skManager.FindKontoIdWithFunction(0, kF, kontenPlan.Nummer, ArchivKennzeichnen.Kanzlei));
			}
			
			if (kontoIds.Count == 0) throw new Exception("Keine Konten der gefunden");
			
			skManager.ImportSachkontenMandant(mandant.Id, kontoIds);
			GetManager<AfaMandantManager>().LoadMandantenSachkonten(mandant);
			kontenListe = new List<Sachkonto>();
			
			foreach (Kontenfunktionen kF in kontofunktionen)
			{
				kontenListe =  mandant.Sachkonten.FindKontenByFunktion(kF, kontenPlan.Nummer);
				
				if (kontenListe != null && kontenListe.Count > 0)
				{
					if (!result.ContainsKey(kF)) result.Add(kF, kontenListe[0]);
				}
			}
			
			return result;
		}
		
		/// <summary>
		/// Imports the archive accounts with the given numbers. An empty list returns without
		/// reloading, but the accounts are reloaded even when no archive match was found.
		/// </summary>
		public void ImportArchivkontenToMandanten(AfaMandant mandant, Kontenplan kontenPlan, List<string> kontoNummernToImport)
		{
			if (mandant == null) throw new ArgumentNullException("mandant");
			
			if (kontenPlan == null) throw new ArgumentNullException("kontenplan");
			
			if (kontoNummernToImport.Count == 0) return;
			
			SachkontenManager skManager = GetManager<SachkontenManager>();
			Dictionary<string, long> kontoIds = skManager.FindKontoIdWithKontonummer(0, kontenPlan.Nummer, ArchivKennzeichnen.Kanzlei, kontoNummernToImport);
			
			if (kontoIds.Count > 0)
			{
				skManager.ImportSachkontenMandant(mandant.Id, kontoIds.Values);
			}
			
			AfaPositionenManager pManager = GetManager<AfaPositionenManager>();
			
			LoadMandantenSachkonten(mandant);
		}
		
		/// <summary>
		/// Locks the base fiscal year behind the current fiscal year for fixed-asset accounting.
		/// The holder name comes from the ASP user in MandantDB mode and from the clerk otherwise.
		/// AktuellesWirtschaftsjahr must be set. Throws ArgumentNullException when it has no
		/// BasisWirtschaftsjahr.
		/// </summary>
		public ObjectLock GetLock(AfaMandant mandant, int buchungsart)
		{
			if (mandant == null) throw new ArgumentNullException("mandant");
			
			if (mandant.AktuellesWirtschaftsjahr.BasisWirtschaftsjahr == null) throw new ArgumentNullException("BasisWirtschaftsjahr");
			
			ObjectLockType olt = ObjectLockType.Anlagenbuchhaltung;
			
			//sperre setzen
			return ObjectLockController.GetLock(Pool,
			                                    mandant.AktuellesWirtschaftsjahr.BasisWirtschaftsjahr.Id,
			                                    olt,
			                                    AuthContext.Mode == AuthenticationMode.MandantDB ? Pool.LoggedInASPUser.Anzeigename : Pool.LoggedInSachbearbeiter.NameVorname,
			                                    false
			                                   );
		}
		
		/// <summary>
		/// Reloads fiscal years and updates the matching periods in place through AddOrRefresh,
		/// where the full load uses AddAfaZeitraum. It then resets the current fiscal year from the
		/// current period's end. Without a current period it falls back to the base client's
		/// current fiscal year end, and otherwise to the present time.
		/// </summary>
		public void RefreshWirtschaftsjahre(AfaMandant mandant)
		{
			WirtschaftsjahrManager wjManager = GetManager<WirtschaftsjahrManager>();
			AfaBuchungBilanzBaseManager buchungManager = Pool.GetManager<AfaBuchungBilanzBaseManager>();
			LoadWirtschaftsjahre(mandant);
			
			foreach (Wirtschaftsjahr wj in mandant.Wirtschaftsjahre)
			{
				if (!wj.Geloescht)
				{
					wjManager.LoadKontenplan(wj, true);
					AfaZeitraum vbZeitraum = mandant.ZeitraumCollection.GetVbZeitraumByDate(wj.Endedatum);
					
					AfaZeitraum afaZeitraum = new AfaZeitraum(wj,
					                                          buchungManager.ExistsBilanzBuchungenBase(mandant.Id, wj.Id),
					                                          wj.AbschlussBilanz.Length == 2, //Bilanzfähig,
					                                          (vbZeitraum != null) ? vbZeitraum.SperrKzFibu : false,
					                                          (vbZeitraum != null) ? vbZeitraum.SperrKzBilanz : false,
					                                          VallaliaFibuAktivChecker.IsActive(Pool, wj.Id)
					                                         );
					
					mandant.ZeitraumCollection.AddOrRefresh(afaZeitraum);
				}
			}
			
			if (mandant.AktuellerAfaZeitraum != null)
			{
				mandant.SetAktuellesWirtschafsjahr(mandant.AktuellerAfaZeitraum.Ende);
			}
			else
			{
				if (mandant.BasisMandant.AktuellesWirtschaftsjahr == null)
				{
					mandant.SetAktuellesWirtschafsjahr(DateTime.Now);
				}
				else
				{
					mandant.SetAktuellesWirtschafsjahr(mandant.BasisMandant.AktuellesWirtschaftsjahr.Endedatum);
				}
			}
		}
	}
}
