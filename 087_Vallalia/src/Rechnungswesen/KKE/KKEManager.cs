/*
 * Computes, for a partnership client at a reference date, each partner's development of equity and
 * debt capital accounts, and stores the values users have edited. The public Calculate checks
 * permission and loads the fiscal year, chart of accounts, legal form, partners and ledger
 * accounts into a new KKEMandant. The private Calculate then sorts the account kinds, fills the
 * client's undistributed part, and builds each partner's accounts from their assigned ledger
 * accounts. Stored user edits from the database are laid over the computed values. SaveValues
 * writes those edits back, and AddKonten/RemoveKonten change a capital item's accounts and persist
 * the partner-account links, all through the one ManagerPool.
 */
namespace Vallalia.Rechnungswesen.KKE
{
	using Vallalia.Common;
	using Vallalia.Data;
	using Vallalia.Rechnungswesen;
	using Vallalia.Security;
	using DrariRia;
	using System;
	using System.Collections.Generic;
	using System.Data.Common;
	using System.Linq;
	using System.Reflection;

	/// <summary>
	/// Stellt Funktionen zur Berechnung der Kapitalkontenentwicklung für einen Mandanten zu einem Stichtag bereit.
	/// </summary>
	public class KKEManager : IDisposable
	{
		#region Felder

		/// <summary>
		/// Manger-Pool.
		/// </summary>
		private ManagerPool managerPool;
		/// <summary>
		/// True only when the constructor built the pool from a drive path; Dispose then disposes
		/// it, while a pool passed in by the caller is left open.
		/// </summary>
		private bool ownManagerPool;

		#endregion

		#region Konstruktor

		/// <summary>
		/// Erstellt einen neuen <see cref="Vallalia.Rechnungswesen.KKE.KKEManager"/>.
		/// </summary>
		/// <param name="laufwerk"></param>
		public KKEManager(string laufwerk)
		{
			// An empty path is rejected here, before a pool is created that could not reach the
			// central drive.
			if (string.IsNullOrEmpty(laufwerk))
				throw new ArgumentException("Kein Zentrallaufwerk angegeben.", nameof(laufwerk));
			// The pool is created here and owned by this instance, so it is released in Dispose.
			this.managerPool = new ManagerPool(laufwerk);
			this.ownManagerPool = true;
		}

		/// <summary>
		/// Erstellt einen neuen <see cref="Vallalia.Rechnungswesen.KKE.KKEManager"/>.
		/// </summary>
		/// <param name="managerPool">Manager-Pool.</param>
		public KKEManager(ManagerPool managerPool)
		{
			// A shared pool is only borrowed: ownManagerPool stays false and Dispose leaves the
			// pool itself alive.
			this.managerPool = managerPool ?? throw new ArgumentNullException(nameof(managerPool));
			this.ownManagerPool = false;
		}

		#endregion

		#region Eigenschaften

		/// <summary>
		/// Manger-Pool.
		/// </summary>
		public ManagerPool Pool => this.managerPool;

		#endregion

		#region Methoden

		/// <summary>
		/// Berechnet das Kapitalkonto für einen Mandanten zu einem Stichtag.
		/// </summary>
		/// <param name="mandant">Mandant.</param>
		/// <param name="stichtag">Stichtag für die Berechnung.</param>
		/// <param name="typ">Bilanzart.</param>
		/// <returns>Kapitalkonto.</returns>
		public KKEMandant Calculate(Mandant mandant, DateTime stichtag, BuchungBilanzTypen typ)
		{
			// The checks run before any data access, so bad input never reaches the permission
			// check or the managers.
			if (mandant == null)
				throw new ArgumentNullException(nameof(mandant));
			// DateTime.MinValue, the default of an unset DateTime, is taken to mean that no
			// reference date was given.
			if (stichtag == DateTime.MinValue)
				throw new ArgumentException("Keinen Stichtag angegeben.", nameof(stichtag));
			// Only trade and tax balance sheets are accepted here, although LoadKontenwerte also
			// maps the informational type.
			if (typ != BuchungBilanzTypen.Handelsbilanz && typ != BuchungBilanzTypen.Steuerbilanz)
				throw new ArgumentException("Typ nicht Handels- oder Steuerbilanz", nameof(typ));
			
			// The permission check runs before any client data is loaded for the report.
			AuthContext.CheckPermission(this.Pool.Laufwerk, MandantPrivilege.AbschlussKapitalkontenentwicklung, mandant.Id, true);

			// Wirtschaftsjahre und Kontenpläne laden
			if (!mandant.WirtschaftsjahreLoaded)
				this.Pool.GetManager<MandantManager>().LoadWirtschaftsjahre(mandant);
			// Charts of accounts are loaded only when the client has fiscal years, because
			// FindWirtschaftsjahr and the Kontenplan check below depend on them.
			if (mandant.Wirtschaftsjahre.Count > 0)
				this.Pool.GetManager<WirtschaftsjahrManager>().LoadKontenplaene(mandant.Wirtschaftsjahre, false);
			// The fiscal year that contains the reference date fixes the period start, the
			// E-balance version for the account kinds and the chart number for the old account
			// lookup.
			Wirtschaftsjahr wj = mandant.FindWirtschaftsjahr(stichtag);
			if (wj == null)
				throw new ArgumentException($"Zum angegebenen Stichtag {stichtag:dd.MM.yyyy} konnte beim Mandanten kein Wirtschaftsjahr ermittelt werden.", nameof(stichtag));
			if (wj.Kontenplan == null)
				throw new ArgumentException($"Für das Wirtschaftsjahr zum Stichtag {stichtag:dd.MM.yyyy} wurde kein Kontenplan hinterlegt.", nameof(stichtag));

			// Rechtsformliste laden und prüfen, ob der Mandant eine Personengesellschaft ist.
			if (!mandant.MandantRechtsformLoaded)
				this.Pool.GetManager<MandantManager>().LoadRechtsform(mandant);
			// The legal form is chosen by the reference date; a client without one, or one that is
			// not a partnership, gets null back rather than an exception.
			MandantRechtsform mandRf = mandant.FindRechtsform(stichtag);
			if (mandRf == null || mandRf.Rechtsform.Art != RechtsformArten.Personengesellschaft)
				return null;

			// Gesellschafterliste laden
			if (!mandant.GesellschafterLoaded || (mandant.Gesellschafter.Count > 0 && !(mandant.Gesellschafter[0].Eigenschaft is Gesellschafter)))
				this.Pool.GetManager<MandantManager>().LoadGesellschafter(mandant);

			// Sachkonten laden
			Sachkonten sachkonten = this.LoadSachkonten(mandant.Id, stichtag);
			// Account assignments are only requested when the client has ledger accounts at all.
			if (sachkonten.Count > 0)
				this.Pool.GetManager<SachkontenManager>().LoadKontenzuordnungen(sachkonten, false);

			// Mandant anlegen
			KKEMandant ret = new KKEMandant(mandant, wj, stichtag, typ);

			// Gesellschafter
			List<Gesellschafter> gesellschafter = mandant.GetGesellschafter(wj.Beginndatum, stichtag, true);
			// Only liable partners whose liability kind is Teilhafter or Vollhafter are kept;
			// every other partner is left out of the result entirely.
			gesellschafter.RemoveAll(x => !x.Haftend || (x.HaftendArt != GesellschafterHaftungsart.Teilhafter && x.HaftendArt != GesellschafterHaftungsart.Vollhafter));
			if (gesellschafter.Count > 0)
			{
				// Sorting by Nummer fixes the order in which partners are added, and so the order
				// of the result.
				gesellschafter.Sort((x, y) => x.Nummer.CompareTo(y.Nummer));
				// Partner-account links are loaded before the loop because GetKonten later reads
				// ges.Konten to find each partner's ledger accounts.
				this.Pool.GetManager<GesellschafterManager>().LoadGesellschafterKonten(gesellschafter, false);
				foreach (Gesellschafter ges in gesellschafter)
				{
					// A person record is loaded only when an ID is set but the object is still
					// missing, so persons already loaded are not read again.
					if (ges.PersonId > 0 && ges.Person == null)
						this.Pool.GetManager<GesellschafterManager>().LoadPerson(ges, true);
					ret.AddGesellschafter(ges);
				}
			}
			
			// Kapitalkonten berechnen
			Calculate(ret, sachkonten);
			ret.CalculateSummeEigenkapital();
			return ret;
		}

		/// <summary>
		/// Berechnet das Kapitalkonto für einen Mandanten zu einem Stichtag.
		/// </summary>
		/// <param name="mandant">Mandant.</param>
		/// <param name="sachkonten">Sachkonten.</param>
		private void Calculate(KKEMandant mandant, Sachkonten sachkonten)
		{
			// Sachkonten laden
			if (sachkonten == null)
				sachkonten = this.Pool.GetManager<SachkontenManager>().LoadSachkontenMandant(mandant.Mandant.Id);
			// Assignments are loaded here as well, so the method also works when it had to load
			// the ledger accounts itself.
			this.Pool.GetManager<SachkontenManager>().LoadKontenzuordnungen(sachkonten, false);
			
			// Kontenwerte laden
			var kontenwerte = this.LoadKontenwerte(mandant, Array.Empty<long>());

			// Kontenarten ermitteln
			var kontenartenAll = new List<KKEKontenarten>();
			// Equity kinds per liability kind; a kind that lists both Teilhafter and Vollhafter is
			// put into both lists.
			var kontenartenGesellschafter = new Dictionary<GesellschafterHaftungsart, List<KKEKontenarten>>
			{
				{ GesellschafterHaftungsart.Teilhafter, new List<KKEKontenarten>() },
				{ GesellschafterHaftungsart.Vollhafter, new List<KKEKontenarten>() }
			};
			// Debt-capital kinds, grouped in the same way as kontenartenGesellschafter.
			var kontenartenAndere = new Dictionary<GesellschafterHaftungsart, List<KKEKontenarten>>
			{
				{ GesellschafterHaftungsart.Teilhafter, new List<KKEKontenarten>() },
				{ GesellschafterHaftungsart.Vollhafter, new List<KKEKontenarten>() }
			};
			// The set of kinds depends on the fiscal year's E-balance version, so two years can
			// yield different capital items.
			foreach (KKEKontenarten ka in KKEKontenarten.GetKontenarten(mandant.Wirtschaftsjahr.EBilanzVersion))
			{
				// kontenartenAll keeps every kind whatever its liability kinds, for the
				// undistributed part and for applying stored values.
				kontenartenAll.Add(ka);
				// Each kind goes either to the debt-capital dictionary or to the equity
				// dictionary, never to both.
				if (ka.IsFremdkapital)
				{
					if (ka.Haftungsart.Contains(GesellschafterHaftungsart.Teilhafter))
						kontenartenAndere[GesellschafterHaftungsart.Teilhafter].Add(ka);
					if (ka.Haftungsart.Contains(GesellschafterHaftungsart.Vollhafter))
						kontenartenAndere[GesellschafterHaftungsart.Vollhafter].Add(ka);
				}
				else
				{
					if (ka.Haftungsart.Contains(GesellschafterHaftungsart.Teilhafter))
						kontenartenGesellschafter[GesellschafterHaftungsart.Teilhafter].Add(ka);
					if (ka.Haftungsart.Contains(GesellschafterHaftungsart.Vollhafter))
						kontenartenGesellschafter[GesellschafterHaftungsart.Vollhafter].Add(ka);
				}
			}

			// Unverteilte Bestandteile
			this.CalculateUnverteilt(mandant, kontenartenAll, sachkonten, kontenwerte);

			// DB-Werte laden
			var gespValues = this.LoadDbValues(mandant, false);
			
			// Per partner, the order matters: first accounts computed from the ledger, then
			// undistributed amounts added, then stored user edits laid over them, and totals last.
			foreach (KKEWertContainerGesellschafter ges in mandant.Gesellschafter)
			{
				// Eigenkapital berechnen
				if (kontenartenGesellschafter.ContainsKey(ges.Gesellschafter.HaftendArt))
					CalculateEigenkapital(mandant, ges, kontenartenGesellschafter[ges.Gesellschafter.HaftendArt],
						sachkonten, kontenwerte);

				// Fremdkapital berechnen
				if (kontenartenAndere.ContainsKey(ges.Gesellschafter.HaftendArt))
					CalculateFremdkapital(mandant, ges, kontenartenAndere[ges.Gesellschafter.HaftendArt],
						sachkonten, kontenwerte);

				// DB-Werte zuordnen
				if (!gespValues.TryGetValue(ges.Gesellschafter.Id, out var gwerte))
					gwerte = new Dictionary<KKEKontenarten, KKEWerteGesellschafter>();
				// For this partner, each kind gets a development record and its share of the
				// undistributed amounts; stored values are applied to any kind the partner already
				// has.
				foreach (KKEKontenarten key in kontenartenAll)
				{
					if (!key.IsFremdkapital)
					{
						// Eigenkapital
						if (key.Haftungsart.Contains(ges.Gesellschafter.HaftendArt))
						{
							// Bestand anlegen + unverteilte Sachkonten zuordnen
							if (ges.GetEntwicklungEigenkapital(key) == null)
								ges.CreateEntwicklungEigenkapital(key).IsEditable = true;
							// Buchungen aus unverteiltem Konto aufsummieren
							if (mandant.Unverteilt.GetEntwicklungEigenkapital(key) != null)
								mandant.Unverteilt.AddUnverteilt(ges.GetEntwicklungEigenkapital(key));
						}
						// Gesellschafterwerte zuordnen
						if (ges.GetEntwicklungEigenkapital(key) != null &&
							gwerte.TryGetValue(key, out KKEWerteGesellschafter collValues))
							AssignValues(ges.GetEntwicklungEigenkapital(key), collValues, false);
					}
					else
					{
						// Fremdkapital
						if (key.Haftungsart.Contains(ges.Gesellschafter.HaftendArt))
						{
							// Bestand anlegen + unverteilte Sachkonten zuordnen
							if (ges.GetEntwicklungFremdkapital(key) == null)
								ges.CreateEntwicklungFremdkapital(key).IsEditable = true;
							// Buchungen aus unverteiltem Konto aufsummieren
							if (mandant.Unverteilt.GetEntwicklungFremdkapital(key) != null)
								mandant.Unverteilt.AddUnverteilt(ges.GetEntwicklungFremdkapital(key));
						}
						// Gesellschafterwerte zuordnen
						if (ges.GetEntwicklungFremdkapital(key) != null &&
							gwerte.TryGetValue(key, out KKEWerteGesellschafter collValues))
							AssignValues(ges.GetEntwicklungFremdkapital(key), collValues, false);
					}
				}

				// Gibt es für einen Gesellscahfter kein einziges Kapitalkonto?
				// Dann lege ein Gesellschafter-Kapitalkonto an.
				if (ges.Quote == 0)
				{
					// A partner with a zero share and no equity item holding values gets an
					// editable Kommanditkapital item, so the partner still shows a capital
					// account.
					if (!ges.AllEntwicklungEigenkapital().Any(x => x.HasValues()))
					{
						// The opening balance is set to 0 explicitly, while UserChanges is saved
						// before and restored after, so that this assignment is not counted as a
						// user edit that SaveValues would store.
						KKEKontenarten kapitalArt = KKEKontenarten.Kommanditkapital;
						if (ges.GetEntwicklungEigenkapital(kapitalArt) == null)
							ges.CreateEntwicklungEigenkapital(kapitalArt).IsEditable = true;
						// oldUe holds the edit mask from before the opening balance is set to 0.
						KKEEntwicklungsarten oldUe = ges.GetEntwicklungEigenkapital(kapitalArt).UserChanges;
						ges.GetEntwicklungEigenkapital(kapitalArt).Anfangsbestand = 0;
						ges.GetEntwicklungEigenkapital(kapitalArt).UserChanges = oldUe;
					}
				}
				
				// Summen berechnen
				ges.CalculateSummeEigenkapital();
				// Debt-capital totals are computed per partner, just as equity totals are.
				ges.CalculateSummeFremdkapital();
			}
		}

		/// <summary>
		/// Berechnet das Eigenkapital einer Gesellschafterin oder eines Gesellschafters.
		/// </summary>
		/// <param name="mandant">Kapitalkontenentwicklung Mandant.</param>
		/// <param name="ges">Gesellschafter, für den das Kapital berechnet wird.</param>
		/// <param name="kontenartenEigenkapitel">Liste mit in Frage kommenden Kontenklassen.</param>
		/// <param name="sachkonten">Liste mit allen Sachkonten des Mandanten.</param>
		/// <param name="kontenwerte">Kontenwerte.</param>
		private static void CalculateEigenkapital(KKEMandant mandant, KKEWertContainerGesellschafter ges,
			List<KKEKontenarten> kontenartenEigenkapitel, Sachkonten sachkonten, Dictionary<long, Kontowert> kontenwerte)
		{
			// konten maps each kind to the partner's ledger accounts keyed by ID; a kind without
			// accounts gets no development item here.
			var konten = GetKonten(mandant, ges, kontenartenEigenkapitel, sachkonten);
			foreach (var keys in konten.Keys)
			{
				var kontenSoll = konten[keys];
				foreach (var key in kontenSoll.Keys)
				{
					// When an account has no value for the period, wert keeps its default and
					// AddKonto gets that default.
					kontenwerte.TryGetValue(key, out Kontowert wert);
					var bestand = ges.GetEntwicklungEigenkapital(keys);
					if (bestand == null)
						bestand = ges.CreateEntwicklungEigenkapital(keys);
					// Change events stay off while an account is added and are switched back on
					// afterwards, so listeners see no partial state.
					if (bestand != null)
					{
						bestand.RaisePropertyChangedEvent = false;
						bestand.IsEditable = true;
						bestand.AddKonto(kontenSoll[key], wert, true);
						bestand.RaisePropertyChangedEvent = true;
					}
				}
			}
		}

		/// <summary>
		/// Berechnet das Fremdkapital einer Gesellschafterin oder eines Gesellschafters.
		/// </summary>
		/// <param name="mandant">Kapitalkontenentwicklung Summe.</param>
		/// <param name="ges">Gesellschafter, für den das Kapital berechnet wird.</param>
		/// <param name="kontenartenFremdkapitel">Liste mit in Frage kommenden Kontenklassen.</param>
		/// <param name="sachkonten">Liste mit allen Sachkonten des Mandanten.</param>
		/// <param name="kontenwerte">Kontenwerte.</param>
		private static void CalculateFremdkapital(KKEMandant mandant, KKEWertContainerGesellschafter ges,
			List<KKEKontenarten> kontenartenFremdkapitel, Sachkonten sachkonten, Dictionary<long, Kontowert> kontenwerte)
		{
			// Same steps as CalculateEigenkapital, but for the debt-capital items of the partner.
			var konten = GetKonten(mandant, ges, kontenartenFremdkapitel, sachkonten);
			foreach (var keys in konten.Keys)
			{
				var kontenSoll = konten[keys];
				foreach (var key in kontenSoll.Keys)
				{
					// A missing account value leaves wert at its default.
					kontenwerte.TryGetValue(key, out Kontowert wert);
					var bestand = ges.GetEntwicklungFremdkapital(keys);
					if (bestand == null)
						bestand = ges.CreateEntwicklungFremdkapital(keys);
					if (bestand != null)
					{
						// Change events are paused for the add, as for the equity items.
						bestand.RaisePropertyChangedEvent = false;
						bestand.IsEditable = true;
						bestand.AddKonto(kontenSoll[key], wert, true);
						bestand.RaisePropertyChangedEvent = true;
					}
				}
			}
		}

		/// <summary>
		/// Berechnet die unverteilten Bestandteile.
		/// </summary>
		/// <param name="mandant">Kapitalkontenentwicklung Summe.</param>
		/// <param name="kontenartenAll">Kontenarten.</param>
		/// <param name="sachkonten">Sachkonten.</param>
		/// <param name="kontenwerte">Kontenwerte.</param>
		private void CalculateUnverteilt(KKEMandant mandant, List<KKEKontenarten> kontenartenAll,
			Sachkonten sachkonten, Dictionary<long, Kontowert> kontenwerte)
		{
			// Konten den Zuordnungen der Kontenart zuordnen
			Dictionary<MandantKontozuordnungen, List<long>> kontozuord = this.Pool.GetManager<MandantKontozuordnungManager>().LoadKontenzuordnungenDict(mandant.Wirtschaftsjahr.Id);
			// Kinds without client assignments have no undistributed part and are skipped.
			foreach (KKEKontenarten art in kontenartenAll)
			{
				if (art.MandantKonten.Count == 0)
					continue;
				// Collects the distinct account IDs of every assignment of the kind; for example
				// assignments A→[10,11] and B→[11,12] give [10,11,12].
				var kontenliste = new List<long>();
				foreach (MandantKontozuordnungen zuord in art.MandantKonten)
				{
					if (kontozuord.TryGetValue(zuord, out List<long> lstk))
					{
						foreach (long konto in lstk)
						{
							if (!kontenliste.Contains(konto))
								kontenliste.Add(konto);
						}
					}
				}
				if (kontenliste.Count == 0)
					continue;
				// An account is added only if it has a value for the period and is found among the
				// client's ledger accounts.
				foreach (long konto in kontenliste)
				{
					if (kontenwerte.TryGetValue(konto, out Kontowert kw))
					{
						Sachkonto sk = sachkonten.FindKontoById(konto);
						if (sk != null)
						{
							if (art.IsFremdkapital)
							{
								// Fremdkapital
								var fremdkap = mandant.Unverteilt.GetEntwicklungFremdkapital(art);
								if (fremdkap == null)
									fremdkap = mandant.Unverteilt.CreateEntwicklungFremdkapital(art);
								if (fremdkap != null)
								{
									// Undistributed items are not editable; only partner items
									// take user edits.
									fremdkap.IsEditable = false;
									// An empty property name raises a single change for the item
									// once an account was really added.
									if (fremdkap.AddKonto(sk, kw, true))
										fremdkap.OnPropertyChanged(string.Empty);
								}
							}
							else
							{
								// Eigenkapital
								var eigenkap = mandant.Unverteilt.GetEntwicklungEigenkapital(art);
								if (eigenkap == null)
									eigenkap = mandant.Unverteilt.CreateEntwicklungEigenkapital(art);
								if (eigenkap != null)
								{
									// Same handling as for debt capital: read-only, and one change
									// notice per account added.
									eigenkap.IsEditable = false;
									if (eigenkap.AddKonto(sk, kw, true))
										eigenkap.OnPropertyChanged(string.Empty);
								}
							}
						}
					}
				}
			}
			// Werte schützen
			mandant.Unverteilt.ProtectValues();
		}

		/// <summary>
		/// Ruft die Sachkonten ab.
		/// </summary>
		/// <param name="mandantid">Mandant.</param>
		/// <param name="stichtag">Stichtag.</param>
		/// <returns>Sachkonten.</returns>
		protected virtual Sachkonten LoadSachkonten(long mandantid, DateTime stichtag)
		{
			// Virtual, so a subclass can supply the accounts another way; the reference date
			// becomes the evaluation date of the list.
			Sachkonten sachkonten = this.Pool.GetManager<SachkontenManager>().LoadSachkontenMandant(mandantid);
			sachkonten.Auswertungsdatum = stichtag;
			return sachkonten;
		}

		/// <summary>
		/// Lädt die gespeicherten Werte.
		/// </summary>
		/// <param name="mandant">Mandant.</param>
		/// <param name="includeDeleted">Gelöschte einbeziehen?</param>
		/// <returns>Liste mit Gesellschafterwerten. Key = GespId, Value = Wertart => Sachkonto.</returns>
		private Dictionary<long, Dictionary<KKEKontenarten, KKEWerteGesellschafter>> LoadDbValues(KKEMandant mandant, bool includeDeleted)
		{
			// The query picks rows of this client, fiscal year and balance type; the type is
			// stored as its integer value.
			string sqlSelect = "SELECT " + KKEWerteGesellschafterManager.StandardFieldList;
			sqlSelect += " FROM " + KKEWerteGesellschafterManager.StandardFromList;
			sqlSelect += " WHERE mandantid = " + mandant.Mandant.Id +
				" AND wirtschaftsjahrid = " + mandant.Wirtschaftsjahr.Id +
				" AND wertart = " + (int)mandant.Typ;
			// With deleted rows included, ordering by geloescht puts active rows (FALSE) first, so
			// the first-wins check below keeps an active row over a deleted one for the same kind.
			if (!includeDeleted)
				sqlSelect += " AND geloescht = FALSE";
			else
				sqlSelect += " ORDER BY geloescht ASC";

			Dictionary<long, Dictionary<KKEKontenarten, KKEWerteGesellschafter>> ret = new Dictionary<long, Dictionary<KKEKontenarten, KKEWerteGesellschafter>>();
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(this.Pool.Connection, sqlSelect))
			{
				while (reader.Read())
				{
					KKEWerteGesellschafter obj = new KKEWerteGesellschafter();
					obj.BeginInit();
					KKEWerteGesellschafterManager.LoadFromReader(reader, obj, 0);
					obj.EndInit();
					// The stored kind number is resolved against the fiscal year's E-balance
					// version; numbers not valid for that version are dropped.
					KKEKontenarten kontenart = KKEKontenarten.GetKontoart(mandant.Wirtschaftsjahr.EBilanzVersion, obj.Kontenart);
					if (kontenart.IsValid)
					{
						// The result is grouped by partner ID, then by kind.
						if (!ret.TryGetValue(obj.GesellschafterId, out Dictionary<KKEKontenarten, KKEWerteGesellschafter> coll))
						{
							coll = new Dictionary<KKEKontenarten, KKEWerteGesellschafter>();
							ret.Add(obj.GesellschafterId, coll);
						}
						// Only the first row per partner and kind is kept; later duplicates are
						// ignored.
						if (!coll.ContainsKey(kontenart))
							coll.Add(kontenart, obj);
					}
				}
			}
			return ret;
		}
		
		/// <summary>
		/// Speichert die Werte.
		/// </summary>
		/// <param name="mandant">Mandant.</param>
		public void SaveValues(KKEMandant mandant)
		{
			if (mandant == null)
				throw new ArgumentNullException(nameof(mandant));
			// Deleted rows are loaded too, so an old deleted row can be switched back on instead
			// of being inserted again.
			var ges = this.LoadDbValues(mandant, true);
			var changes = new List<KKEWerteGesellschafter>();
			foreach (KKEWertContainerGesellschafter kweg in mandant.Gesellschafter)
			{
				if (!ges.TryGetValue(kweg.Gesellschafter.Id, out Dictionary<KKEKontenarten, KKEWerteGesellschafter> coll))
					coll = new Dictionary<KKEKontenarten, KKEWerteGesellschafter>();

				// Änderungen
				foreach (KKEKontenarten art in KKEKontenarten.GetKontenarten(mandant.Wirtschaftsjahr.EBilanzVersion))
                {
					// Which partner item is read depends on whether the kind is debt capital.
					KKEWertKapitalBase wert = null;
					if (!art.IsFremdkapital)
						wert = kweg.GetEntwicklungEigenkapital(art);
                    else
						wert = kweg.GetEntwicklungFremdkapital(art);
					if (wert != null)
					{
						// With no stored row yet, a new unsaved row (Id 0) is built with the keys
						// of client, fiscal year, partner, kind and balance type.
						if (!coll.TryGetValue(art, out KKEWerteGesellschafter dbWert))
						{
							dbWert = new KKEWerteGesellschafter();
							dbWert.MandantId = mandant.Mandant.Id;
							dbWert.WirtschaftsjahrId = mandant.Wirtschaftsjahr.Id;
							dbWert.GesellschafterId = kweg.Gesellschafter.Id;
							dbWert.Kontenart = art.Nummer;
							dbWert.WertArt = mandant.Typ;
						}
						// A row is handled when the item has user edits or an active stored row
						// exists; a new row without edits, or a deleted row without edits, is left
						// alone.
						if (wert.UserChanges != KKEEntwicklungsarten.None || (dbWert.Id != 0 && !dbWert.Geloescht))
						{
							// Geloescht is reset first, so the check below marks a row deleted
							// exactly when the item carries no user edits.
							dbWert.Geloescht = false;
							AssignValues(wert, dbWert, true);
							// Example: an active stored row whose item now has no edits becomes
							// Geloescht and is removed below; a deleted row whose item has edits
							// again is updated.
							if (wert.UserChanges == KKEEntwicklungsarten.None && !dbWert.Geloescht)
								dbWert.Geloescht = true;
							changes.Add(dbWert);
						}
					}
				}
			}
			// Änderungen schreiben
			if (changes.Count == 0)
				return;
			// All writes run in one transaction: removed rows need a stored Id, new rows have Id
			// 0, and existing rows are updated only if Changed.
			KKEWerteGesellschafterManager man = this.Pool.GetManager<KKEWerteGesellschafterManager>();
			using (var tran = this.Pool.StartTransaction())
			{
				foreach (var change in changes)
				{
					if (change.Geloescht)
                    {
						if (change.Id > 0)
							man.RemoveExisting(change);
					}
					else if (change.Id == 0)
						man.InsertNew(change);
					else if (change.Changed)
						man.UpdateExisting(change);
				}
				// StartTransaction may return null here; the writes then run without a
				// transaction. If an exception is thrown before Commit, the transaction is
				// disposed without committing.
				tran?.Commit();
			}
		}

		/// <summary>
		/// Weist einer Kontenentwicklung Werte aus einer Datenbankentwicklung zu.
		/// </summary>
		/// <param name="kke">Kontenentwicklung.</param>
		/// <param name="db">Datenbankentwicklung.</param>
		/// <param name="setDb">Richtung des Zuweisens: Wenn <c>true</c>, wird die Datenbankentwicklung den Werten der KKE zugewiesen, ansonsten umgekehrt.</param>
		private static void AssignValues(KKEWertKapitalBase kke, KKEWerteGesellschafter db, bool setDb)
		{
			// Both flags are raised for the duration so the setters accept user-edit values, and
			// the finally block puts them back even if a setter throws.
			bool oldChange = kke.ChangeUserChanges;
			kke.ChangeUserChanges = true;
			bool oldEdit = kke.IsEditable;
			kke.IsEditable = true;

			// Items that are neither equity nor debt capital are left unchanged.
			try
			{
				// Eigenkapital
				if (kke is KKEWertEigenkapital ekKke)
				{
					// Loading from the database: a field is copied only when its bit is set in
					// UserEdit, so other fields keep their computed values. Example: UserEdit =
					// Anfangsbestand|Ergebnisanteil copies just those two fields.
					if (!setDb)
					{
						if ((db.UserEdit & KKEEntwicklungsarten.Anfangsbestand) != 0)
							ekKke.Anfangsbestand = db.Anfangsbestand;
						if ((db.UserEdit & KKEEntwicklungsarten.EinlagenErhoehung) != 0)
							ekKke.Einlagen = db.EinlagenErhoehung;
						if ((db.UserEdit & KKEEntwicklungsarten.EntnahmenVerminderung) != 0)
							ekKke.Entnahmen = db.EntnahmenVerminderung;
						if ((db.UserEdit & KKEEntwicklungsarten.KapitalAenderungUebertragungPara6bEStGRuecklage) != 0)
							ekKke.KapitalAenderungUebertragungPara6bEStGRuecklage = db.KapAendUeberPara6b;
						if ((db.UserEdit & KKEEntwicklungsarten.Ergebnisanteil) != 0)
							ekKke.Ergebnisanteil = db.Ergebnisanteil;
						if ((db.UserEdit & KKEEntwicklungsarten.UmbuchungenAufAndereKapitalkonten) != 0)
							ekKke.UmbuchungenAufAndereKapitalkonten = db.UmbAufAndereKapKto;
						if ((db.UserEdit & KKEEntwicklungsarten.AndereKapitalkontenanpassungen) != 0)
							ekKke.AndereKapitalkontenanpassungen = db.AndereKapAnp;
						// The edit mask is taken from the stored row after the values, so it
						// matches the stored row.
						ekKke.UserChanges = db.UserEdit;
						ekKke.BetraegeAusStammdaten = db.BetraegeAusStammdaten;
					}
					else
					{
						// Saving: every field is written, and null amounts are stored as 0.
						db.Anfangsbestand = ekKke.Anfangsbestand.GetValueOrDefault(0);
						db.EinlagenErhoehung = ekKke.Einlagen.GetValueOrDefault(0);
						db.EntnahmenVerminderung = ekKke.Entnahmen.GetValueOrDefault(0);
						db.KapAendUeberPara6b = ekKke.KapitalAenderungUebertragungPara6bEStGRuecklage.GetValueOrDefault(0);
						db.Ergebnisanteil = ekKke.Ergebnisanteil.GetValueOrDefault(0);
						db.UmbAufAndereKapKto = ekKke.UmbuchungenAufAndereKapitalkonten.GetValueOrDefault(0);
						db.AndereKapAnp = ekKke.AndereKapitalkontenanpassungen.GetValueOrDefault(0);
						db.UserEdit = ekKke.UserChanges;
						db.BetraegeAusStammdaten = ekKke.BetraegeAusStammdaten;
					}
				}
				// Fremdkapital
				else if (kke is KKEWertFremdkapital fkKke)
				{
					// Debt capital shares the database columns: EinlagenErhoehung holds the
					// increase and EntnahmenVerminderung the decrease.
					if (!setDb)
					{
						if ((db.UserEdit & KKEEntwicklungsarten.Anfangsbestand) != 0)
							fkKke.Anfangsbestand = db.Anfangsbestand;
						if ((db.UserEdit & KKEEntwicklungsarten.EinlagenErhoehung) != 0)
							fkKke.Erhoehung = db.EinlagenErhoehung;
						if ((db.UserEdit & KKEEntwicklungsarten.EntnahmenVerminderung) != 0)
							fkKke.Verminderung = db.EntnahmenVerminderung;
						fkKke.UserChanges = db.UserEdit;
						fkKke.BetraegeAusStammdaten = db.BetraegeAusStammdaten;
					}
					else
					{
						// As for equity, null amounts are stored as 0.
						db.Anfangsbestand = fkKke.Anfangsbestand.GetValueOrDefault(0);
						db.EinlagenErhoehung = fkKke.Erhoehung.GetValueOrDefault(0);
						db.EntnahmenVerminderung = fkKke.Verminderung.GetValueOrDefault(0);
						db.UserEdit = fkKke.UserChanges;
						db.BetraegeAusStammdaten = fkKke.BetraegeAusStammdaten;
					}
				}
			}
			finally
			{
				// The previous flag values are restored whatever happened above.
				kke.ChangeUserChanges = oldChange;
				kke.IsEditable = oldEdit;
			}
		}

		/// <summary>
		/// Fügt der Konten-Sammlung Konten hinzu und prüft Eigenschaften.
		/// </summary>
		/// <param name="kapital">Kapital-Objekt.</param>
		/// <param name="konten">Sachkonten.</param>
		/// <returns>Sind Konten neu hinzugefügt worden?</returns>
		public bool AddKonten(KKEWertKapitalBase kapital, List<Sachkonto> konten)
		{
			if (kapital == null)
				throw new ArgumentNullException(nameof(kapital));
			if (konten == null)
				throw new ArgumentNullException(nameof(konten));
			// Returns false without side effects when there is nothing to add, the item does not
			// allow it, or the item does not belong to a partner.
			if (konten.Count == 0)
				return false;
			// Gesellschafter holen
			if (!kapital.CanAddRemoveKonten)
				return false;
			if (!(kapital.Container is KKEWertContainerGesellschafter ges))
				return false;
			var mand = kapital.Container.Mandant;

			// Values are loaded only for the accounts being added, not for the whole client.
			long[] ids = Array.ConvertAll(konten.ToArray(), x => x.Id);
			var kontenwerte = this.LoadKontenwerte(mand, ids);
			// Konten hinzufügen
			var neu = new List<Sachkonto>();
			foreach (Sachkonto sk in konten)
			{
				kontenwerte.TryGetValue(sk.Id, out Kontowert jzw);
				// AddKonto reports whether the account was really new; only those count for the
				// result.
				if (kapital.AddKonto(sk, jzw, true))
					neu.Add(sk);
			}

			// Partner-account links are stored only when at least one account was added.
			if (neu.Count == 0)
				return false;

			// Gesellschafter-Sachkonto-Zuordnungen speziell behandeln
			this.AssignGesellschafterDbKonten(ges, kapital);

			return true;
		}

		/// <summary>
		/// Entfernt die genannten Konten aus der Konten-Sammlung.
		/// </summary>
		/// <param name="kapital">Kapital-Objekt.</param>
		/// <param name="kontenIds">Sachkonten-IDs.</param>
		/// <returns>Haben sich Konten geändert?</returns>
		public bool RemoveKonten(KKEWertKapitalBase kapital, List<long> kontenIds)
		{
			if (kapital == null)
				throw new ArgumentNullException(nameof(kapital));
			if (kontenIds == null)
				throw new ArgumentNullException(nameof(kontenIds));
			// Same guards as AddKonten; nothing happens unless the item allows removal and belongs
			// to a partner.
			if (kontenIds.Count == 0)
				return false;
			// Gesellschafter holen
			if (!kapital.CanAddRemoveKonten)
				return false;
			if (!(kapital.Container is KKEWertContainerGesellschafter ges))
				return false;

			// chg becomes true if at least one ID was really removed from the item.
			bool chg = false;
			// Konten entfernen
			foreach (long id in kontenIds)
			{
				if (kapital.RemoveKonto(id, true))
					chg = true;
			}

			// Gesellschafter-Sachkonto-Zuordnungen speziell behandeln
			if (chg)
				this.AssignGesellschafterDbKonten(ges, kapital);

			return chg;
		}

		/// <summary>
		/// Weist die Kontenzuordnungen langfristig einem Gesellschafter zu.
		/// </summary>
		/// <param name="ges">Gesellschafter.</param>
		/// <param name="kapital">Kapitalkontenentwicklung.</param>
		private void AssignGesellschafterDbKonten(KKEWertContainerGesellschafter ges, KKEWertKapitalBase kapital)
		{
			// Two modes: kinds with partner account kinds keep links in the partner's account
			// list, other kinds with an index pair store the account numbers in a partner
			// property.
			var mand = kapital.Container.Mandant;
			var kontoArt = kapital.Kontenart;
			// Wenn der Kontenart GesellschafterKonten hinterlegt sind, dann gelten diese
			if (kontoArt.GesellschafterKonten.Count > 0)
			{
				// Erste Kontoart als Standard verwenden
				var ga = kapital.Kontenart.GesellschafterKonten[0];
				// Filled only for kinds that take both surplus and deficit accounts, so each
				// ledger account can get its own account kind instead of the default.
				Dictionary<long, GesellschafterKontoart> jvzCombined = null;
				// Für Ergebnisvortrags-Konten werden Gewinn- und Verlustvorträge einzeln zugeordnet, absolut und nicht als Saldo
				if (kapital.Kontenart.GesellschafterKonten.Contains(GesellschafterKontoart.Jahresueberschuss)
					&& kapital.Kontenart.GesellschafterKonten.Contains(GesellschafterKontoart.Jahresfehlbetrag))
				{
					jvzCombined = new Dictionary<long, GesellschafterKontoart>();
					// Surplus and deficit accounts are loaded on demand, only when not loaded yet.
					if (!mand.Mandant.JahresueberschusskontenLoaded)
						this.Pool.GetManager<MandantManager>().LoadJahresueberschusskonten(mand.Mandant);
					if (!mand.Mandant.JahresfehlbetragkontenLoaded)
						this.Pool.GetManager<MandantManager>().LoadJahresfehlbetragkonten(mand.Mandant);
					// Surplus accounts are added first, so an account on both lists keeps
					// Jahresueberschuss.
					foreach (var konto in mand.Mandant.Jahresueberschusskonten)
					{
						if (!jvzCombined.ContainsKey(konto.KontoId))
							jvzCombined.Add(konto.KontoId, GesellschafterKontoart.Jahresueberschuss);
					}
					foreach (var konto in mand.Mandant.Jahresfehlbetragkonten)
					{
						if (!jvzCombined.ContainsKey(konto.KontoId))
							jvzCombined.Add(konto.KontoId, GesellschafterKontoart.Jahresfehlbetrag);
					}
				}
				// IDs aller Konten der Kontenart merken
				var lstKonten = new List<long>();
				// lstKonten holds the IDs of every account the item holds now, for the check
				// below.
				foreach (var para in kapital.Konten)
					lstKonten.Add(para.Key.Id);
				// Existierende Zuordnungen löschen, wenn die Sachkonten nicht mehr vorhanden sind
				foreach (var gk in ges.Gesellschafter.Konten)
				{
					// Active links of this kind whose account is no longer held by the item are
					// soft-deleted, not removed.
					if (gk.Geloescht)
						continue;
					if (kapital.Kontenart.GesellschafterKonten.Contains(gk.Kontoart) && !lstKonten.Contains(gk.SachkontoId))
						gk.Geloescht = true;
				}
				// Für alle Konten des Kapitals die Gesellschafter-Konto-Zuordnungen anlegen/neu aktivieren
				foreach (var parakv in kapital.Konten)
				{
					var Sk = parakv.Key;
					// A link counts only if its account kind belongs to this capital kind; a
					// deleted one is switched back on instead of being duplicated.
					var gesk = ges.Gesellschafter.Konten.Find(x => x.SachkontoId == Sk.Id && kapital.Kontenart.GesellschafterKonten.Contains(x.Kontoart));
					if (gesk == null || gesk.Geloescht)
					{
						if (gesk != null)
							gesk.Geloescht = false;
						else
						{
							// New links take the first account kind of the capital kind, unless
							// the surplus/deficit map names the account.
							var skArt = ga;
							if (jvzCombined != null && jvzCombined.ContainsKey(Sk.Id))
								skArt = jvzCombined[Sk.Id];
							gesk = new GesellschafterKonto
							{
								Gesellschafter = ges.Gesellschafter,
								Kontoart = skArt,
								Sachkonto = Sk
							};
							// The new link is added to the partner's list and is written by the
							// save below.
							ges.Gesellschafter.Konten.Add(gesk);
						}
					}
				}
				// GespKonten in der DB speichern
				this.Pool.GetManager<GesellschafterManager>().SaveGesellschafterKonten(ges.Gesellschafter.Konten);
			}
			// Wenn nicht, dann wird die alte Methode via Ktonr und Index verwendet
			else if (kontoArt.GesellschafterKontenindizes.HasValue)
			{
				// The account numbers are joined with semicolons, the format the index-mode
				// GetKonten splits again.
				string konten = string.Empty;
				foreach (var pair in kapital.Konten)
					konten = Strings.AppendText(konten, ";") + pair.Key.Nummer;

				var ty = typeof(GesellschafterBase);
				// The property name comes from the index pair's key; with no name or no such
				// public property, nothing is written.
				var pr = string.IsNullOrEmpty(kontoArt.GesellschafterKontenindizes.Value.Key) ? null : ty.GetProperty(kontoArt.GesellschafterKontenindizes.Value.Key, BindingFlags.Instance | BindingFlags.Public);
				pr?.SetValue(ges.Gesellschafter, konten, null);

                // The partner is only written when setting the property changed it, and the flag
                // is reset after the update.
                if (ges.Gesellschafter.Changed)
				{
					this.Pool.GetManager<GesellschafterManager>().UpdateExisting(ges.Gesellschafter);
					ges.Gesellschafter.Changed = false;
				}
			}
		}
		#endregion

		#region statische Methoden

		/// <summary>
		/// Ruft die Kontenwerte für einen Mandaten ab.
		/// </summary>
		/// <param name="mand">Mandant.</param>
		/// <param name="kontenIds">Sachkonten-IDs.</param>
		/// <returns>Kontenwerte je Sachkonto-ID.</returns>
		private Dictionary<long, Kontowert> LoadKontenwerte(KKEMandant mand, IEnumerable<long> kontenIds)
		{
			if (mand == null)
				throw new ArgumentNullException(nameof(mand));
			if (kontenIds == null)
				throw new ArgumentNullException(nameof(kontenIds));

			Dictionary<long, Kontowert> ret = new Dictionary<long, Kontowert>();
			// Handelsbilanz maps to Bilanz, Steuerbilanz to BilanzST and Informativ to
			// Zentralbilanz; any other type keeps Bilanz.
			KontenwertArt ktoArt = KontenwertArt.Bilanz;
			switch (mand.Typ)
			{
				case BuchungBilanzTypen.Handelsbilanz:
					ktoArt = KontenwertArt.Bilanz;
					break;
				case BuchungBilanzTypen.Steuerbilanz:
					ktoArt = KontenwertArt.BilanzST;
					break;
				case BuchungBilanzTypen.Informativ:
					ktoArt = KontenwertArt.Zentralbilanz;
					break;
			}
			// Wenn der Stichtag das Ende des Wirtschaftsjahres oder ein Monatsende ist, direkt die Kontenwerte laden,
			// ansonsten werden die Werte aus den Buchungen der Bilanz ermittelt
			if (mand.Stichtag.Date == mand.Wirtschaftsjahr.Endedatum.Date ||
				mand.Stichtag.Day == DateTime.DaysInMonth(mand.Stichtag.Year, mand.Stichtag.Month))
			{
				// The manager is disposed right after the call through using.
				using (KontenwertManager man = new KontenwertManager(this.Pool))
					ret = man.LoadKontenwerte(kontenIds, mand.Mandant.Id, mand.Wirtschaftsjahr.Beginndatum, mand.Stichtag, ktoArt);
			}
			else
			{
				Dictionary<long, BuchungBilanzKontenwert> tmp = new Dictionary<long, BuchungBilanzKontenwert>();
				// This path passes the balance type itself, not the mapped KontenwertArt.
				using (BuchungBilanzManager man = new BuchungBilanzManager(this.Pool))
					tmp = man.LoadKontenwerte(kontenIds, mand.Mandant.Id, mand.Wirtschaftsjahr.Beginndatum, mand.Stichtag, mand.Typ);
				foreach (BuchungBilanzKontenwert bbk in tmp.Values)
				{
					// Only the opening balance and the debit/credit sums of period and adjustment
					// bookings are carried over into the common Kontowert shape.
					Kontowert kw = new Kontowert
					{
						KontoId = bbk.KontoId,
						EB = bbk.EB,
						JvzHaben = bbk.JvzHaben,
						JvzSoll = bbk.JvzSoll,
						UmbHaben = bbk.UmbHaben,
						UmbSoll = bbk.UmbSoll
					};
					ret.Add(kw.KontoId, kw);
				}
			}
			return ret;
		}
		
		/// <summary>
		/// Ruft die in der Kontenart hinterlegten Sachkonten ab, die zu der/dem Gesellschafterin/Gesellschafter gehören.
		/// </summary>
		/// <param name="mandant">Mandant-Objekt, für den die Kontenliste geabrufen wird.</param>
		/// <param name="ges">Gesellschafterin/Gesellschafter, für den die Kontenliste geabrufen wird.</param>
		/// <param name="kontenarten">Gewünschte Kontenarten.</param>
		/// <param name="sachkonten">Alle Sachkonten.</param>
		/// <returns>Liste KontenartBeschriftung - Sachkontenliste.</returns>
		private static Dictionary<KKEKontenarten, Dictionary<long, Sachkonto>> GetKonten(KKEMandant mandant, KKEWertContainerGesellschafter ges,
			List<KKEKontenarten> kontenarten, Sachkonten sachkonten)
		{
			// Kinds that match neither mode get no entry, so the callers create no item for them.
			var ret = new Dictionary<KKEKontenarten, Dictionary<long, Sachkonto>>();
			foreach (var art in kontenarten)
			{
				// Wenn der Kontenart GesellschafterKonten hinterlegt sind, dann gelten diese
				if (art.GesellschafterKonten.Count > 0)
					ret.Add(art, GetKonten(sachkonten, ges.Gesellschafter, art.GesellschafterKonten));
				// Wenn nicht, dann wird die alte Methode via Ktonr und Index verwendet
				else if (art.GesellschafterKontenindizes.HasValue)
				{
					// The chart number is used only by the old single-account lookup.
					long ktonr = mandant.Wirtschaftsjahr.Kontenplan.Nummer;
					var ty = typeof(GesellschafterBase);
					// The index pair names two partner properties: the key holds the semicolon
					// list of indices, the value the old account number.
					var pr = string.IsNullOrEmpty(art.GesellschafterKontenindizes.Value.Key) ? null : ty.GetProperty(art.GesellschafterKontenindizes.Value.Key, BindingFlags.Instance | BindingFlags.Public);
					var pr2 = string.IsNullOrEmpty(art.GesellschafterKontenindizes.Value.Value) ? null : ty.GetProperty(art.GesellschafterKontenindizes.Value.Value, BindingFlags.Instance | BindingFlags.Public);
					// Both properties must exist, and must be string and int, or the casts below
					// throw; if either is missing, the kind is skipped.
					if (pr != null && pr2 != null)
						ret.Add(art, GetKonten(sachkonten, ktonr, (string)pr.GetValue(ges.Gesellschafter, null), (int)pr2.GetValue(ges.Gesellschafter, null)));
				}
			}
			return ret;
		}

		/// <summary>
		/// Ruft eine Liste mit Sachkonten ab.
		/// </summary>
		/// <param name="sachkonten">Gesamte Liste von Sachkonten.</param>
		/// <param name="kontenplanNr">Nummer des Kontenplans.</param>
		/// <param name="indizesKonten">MA-Kunde-Sachkontennummern, mit Semikolon getrennt.</param>
		/// <param name="oldKtoNrKonto">Altes Sachkonto, falls noch keine MA-Kunde-Konten hinterlegt.</param>
		/// <returns>Sachkonten.</returns>
		private static Dictionary<long, Sachkonto> GetKonten(Sachkonten sachkonten, long kontenplanNr, string indizesKonten, int oldKtoNrKonto)
		{
			var ret = new Dictionary<long, Sachkonto>();
			// Fall, es sind noch keine neuen Konten hinterlegt: Nach alter Kontennummer suchen
			if (string.IsNullOrEmpty(indizesKonten) && oldKtoNrKonto > 0)
			{
				// The old number is looked up as text in the given chart of accounts.
				var konto = sachkonten.FindKontoByPlan(kontenplanNr, oldKtoNrKonto.ToString());
				if (konto != null)
					ret.Add(konto.Id, konto);
			}
			// Fall, es sind neue Konten hinterlegt
			else if (!string.IsNullOrEmpty(indizesKonten))
            {
				// Empty entries and blanks around them are dropped and duplicates kept once; for
				// example "x; y;;x" gives the accounts for x and y.
				string[] lsIndizes = indizesKonten.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
				foreach (string ind in lsIndizes)
                {
					string cl = ind.Trim();
					if (string.IsNullOrEmpty(cl))
						continue;
					var konto = sachkonten.FindKontoByIdxNr(cl);
					if (konto != null && !ret.ContainsKey(konto.Id))
						ret.Add(konto.Id, konto);
				}
			}
			return ret;
		}

		/// <summary>
		/// Ruft eine Liste mit Sachkonten ab.
		/// </summary>
		/// <param name="sachkonten">Gesamte Liste von Sachkonten.</param>
		/// <param name="ges">Gesellschafter.</param>
		/// <param name="kontoArten">Kontoarten (Zugehörigkeiten der Gesellschafterkonten).</param>
		/// <returns>Sachkonten</returns>
		private static Dictionary<long, Sachkonto> GetKonten(Sachkonten sachkonten, Gesellschafter ges, IEnumerable<GesellschafterKontoart> kontoArten)
		{
			// Copies the kinds into a list so that Contains can be used for every link.
			List<GesellschafterKontoart> lstArten = new List<GesellschafterKontoart>(kontoArten);
			var ret = new Dictionary<long, Sachkonto>();
			foreach (GesellschafterKonto gk in ges.Konten)
			{
				// Deleted links are skipped; each active link with a listed kind adds its ledger
				// account once.
				if (gk.Geloescht)
					continue;
				if (lstArten.Contains(gk.Kontoart))
				{
					Sachkonto sk = sachkonten.FindKontoById(gk.SachkontoId);
					if (sk != null && !ret.ContainsKey(sk.Id))
						ret.Add(sk.Id, sk);
				}
			}
			return ret;
		}

		#endregion

		#region Dispose

		/// <summary>
		/// Standard dispose pattern; there is no finalizer, and SuppressFinalize is called as the
		/// pattern requires.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Only a pool built by this instance is disposed; the flag is reset so a second
				// Dispose does nothing more.
				if (this.ownManagerPool && this.managerPool != null)
				{
					this.managerPool.Dispose();
					this.ownManagerPool = false;
				}
				// The reference is cleared in both cases, so after disposal Pool returns null and
				// the methods that use it will fail.
				this.managerPool = null;
			}
		}

		#endregion
	}
}
