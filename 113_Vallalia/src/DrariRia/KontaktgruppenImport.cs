/*
 * Moves address selections into contact groups (Kontaktgruppen) for the standard firm and records
 * the migrated firm ids in a config value. ImportCentral loads the selections and drops a fixed
 * list of system names. It creates a contact group for each selection that is used in some
 * assignment and has no same-named group yet. Then, in one transaction, it adds the matching group
 * ids to the persons linked to each address code. The config key holds firm ids joined by ';'. If
 * the standard firm id is already listed, the transaction is rolled back instead of committed, and
 * StandardFirmaMigrated reads the same key.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Vallalia.Data;
using Vallalia.Stamm;
using Vallalia;

namespace DrariRia
{
	public static class KontaktgruppenImport
	{
		/// <summary>
		/// Program, section and key of the config entry that stores already migrated firm ids as a
		/// ';'-separated list, shared by ImportCentral and StandardFirmaMigrated.
		/// </summary>
		private const string CfgProgramm = "vallalia.kontaktgruppen.import";
		private const string CfgAbschnitt = "Migrated";
		private const string CfgSchluessel = "Firms";

		/// <summary>
		/// Übernahme der Adressselektions in Kategorien auf Firmenebene.
		/// </summary>
		public static void ImportCentral(string laufwerk)
		{
			if (laufwerk == null) throw new ArgumentNullException(nameof(laufwerk));

			// The pool is disposed after the import, whether it commits, rolls back or throws.
			using (ManagerPool pool = new ManagerPool(laufwerk))
				ImportCentral(pool);
		}

		/// <summary>
		/// Übernahme der Adressselektions in Kategorien auf Firmenebene.
		/// </summary>
		public static void ImportCentral(ManagerPool pool)
		{
			if (pool == null) throw new ArgumentNullException(nameof(pool));

			// Selections with these names are skipped both when creating groups and when assigning
			// groups to persons below; List.Contains compares them case-sensitively.
			List<string> ignoreSelections = new List<string> { "Mandant", "Sachbearbeiter", "Finanzamt", "Geldinstitut", "Gemeinde", "Personenkonto" };
			List<AdressenSelektion> adressselektionen = AdressenSelektionManager.LoadSelektionen<AdressenSelektion>(pool.Laufwerk);
			adressselektionen.RemoveAll(x => ignoreSelections.Contains(x.Bezeichnung));

			using (VallaliaDbTransaction transaction = pool.StartTransaction())
			{
				// Alle vorhandenen Kategorien laden
				List<Kontaktgruppe> existingKontaktgruppen = pool.GetManager<KontaktgruppeManager>().Load().Values.ToList();
				// Alle benutzten Adressselektions laden
				Dictionary<string, List<string>> accessSelektionszuordnungen = AdressenSelektionManager.LoadSelektionszuordnungenBezeichnungen(pool.Laufwerk);
				// Distinct selection names that occur in at least one address assignment; only
				// these get a contact group, so unused selections create no empty groups.
				List<string> accessSelektionBezeichnungenInUse = CreateSelektionBezeichnungInUseList(accessSelektionszuordnungen);
				// Dictionary mit KontaktgruppeNr/ID
				Dictionary<string, long> kontaktgruppenNrToIds = new Dictionary<string, long>(StringComparer.OrdinalIgnoreCase);
				foreach (AdressenSelektion selektion in adressselektionen)
				{
					if (accessSelektionBezeichnungenInUse.Contains(selektion.Bezeichnung))
					{
						// Matching by name ignores case, like the name-to-id lookup below.
						Kontaktgruppe kontaktgruppe = existingKontaktgruppen.Find(x => string.Equals(x.Bezeichnung, selektion.Bezeichnung, StringComparison.OrdinalIgnoreCase));
						if (kontaktgruppe == null)
						{
							// New groups are marked AusVorprogramm and added to the local list, so
							// a later selection with the same name in any casing reuses this group
							// instead of inserting a duplicate.
							kontaktgruppe = new Kontaktgruppe() { Bezeichnung = selektion.Bezeichnung, AusVorprogramm = true };
							pool.GetManager<KontaktgruppeManager>().InsertNew(kontaktgruppe);
							existingKontaktgruppen.Add(kontaktgruppe);
						}

						if (selektion.Nummer > 0 && !kontaktgruppe.Geloescht) // Adresselektionen ohne Nr sowie Gelöschte sind nicht relevant
						{
							// The first selection with a given name wins; a later one with the
							// same name in any casing keeps the earlier id.
							if (!kontaktgruppenNrToIds.ContainsKey(selektion.Bezeichnung))
								kontaktgruppenNrToIds.Add(selektion.Bezeichnung, kontaktgruppe.Id);
						}
					}
				}

				// Alle AdresseToPersonen laden
				var existingAdressenToPersonen = new List<AdresseToPerson>(pool.GetManager<AdresseToPersonManager>().Load(pool.StandardFirmaId));
				// Includes the ids of groups inserted in the loop above.
				var kontaktgruppenIds = existingKontaktgruppen.Select(x => x.Id).ToList();
				// FindKontaktgruppenOf is skipped for an empty id list; any person missing from
				// its result is loaded on its own below.
				var persons = kontaktgruppenIds.Count > 0
					? pool.GetManager<PersonManager>().FindKontaktgruppenOf(kontaktgruppenIds, CancellationToken.None)
					: new Dictionary<long, Person>();

				foreach (AdresseToPerson adt in existingAdressenToPersonen)
				{
					// Deleted links and address codes without assigned selections are skipped.
					if (!adt.Geloescht && accessSelektionszuordnungen.TryGetValue(adt.Adresscode, out var selektionen))
					{
						if (!persons.TryGetValue(adt.PersonId, out var person))
							pool.GetManager<PersonManager>().LoadPersonen(new [] {adt.PersonId}, false, CancellationToken.None).TryGetValue(adt.PersonId, out person);
						// A person id that cannot be loaded only logs a warning, and its link is
						// skipped.
						if (person == null)
						{
							Trace.TraceWarning($"Id {adt.PersonId} existiert nicht.");
							continue;
						}

						foreach (string selektion in selektionen)
						{
							if (ignoreSelections.Contains(selektion)) continue;

							// A name without an entry leaves kontaktgruppeId at 0. This covers
							// selections with Nummer <= 0 and selections whose group is deleted,
							// since neither was added above; they are only logged.
							kontaktgruppenNrToIds.TryGetValue(selektion, out long kontaktgruppeId);
							if (kontaktgruppeId == 0)
							{
								Trace.TraceWarning($"Es existiert keine Kontaktgruppe zur Adressselektions-Bezeichnung {selektion}.");
								continue;
							}

							person.AddKontaktgruppeId(kontaktgruppeId);
						}

						// Only persons whose group set actually changed are written back.
						if (person.Changed)
							pool.GetManager<PersonManager>().UpdateExisting(person);
					}
				}

				// Null or empty means no firm has been migrated yet.
				string exportedFirmids = pool.GetManager<ConfigManager>().Read<string>(CfgProgramm, CfgAbschnitt, CfgSchluessel, null);
				List<string> exportedFirms;
				if (!string.IsNullOrEmpty(exportedFirmids))
				{
					exportedFirms = new List<string>(exportedFirmids.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries));
					// Example: stored "3;7" with StandardFirmaId 7 matches "7", so the run is
					// rolled back; with id 5 the value becomes "3;7;5".
					if (exportedFirms.Contains($"{pool.StandardFirmaId}"))
					{
						transaction?.Rollback();
						return;
					}
					else
						exportedFirms.Add($"{pool.StandardFirmaId}");
				}
				else
				{
					exportedFirms = new List<string>() { $"{pool.StandardFirmaId}" };
				}

				// Written inside the same transaction as the group inserts and person updates,
				// before the commit.
				pool.GetManager<ConfigManager>().Write(CfgProgramm, CfgAbschnitt, CfgSchluessel, string.Join(";", exportedFirms));

				transaction?.Commit();
			}
		}

		public static bool StandardFirmaMigrated(string laufwerk)
		{
			if (laufwerk == null) throw new ArgumentNullException(nameof(laufwerk));

			using (ManagerPool pool = new ManagerPool(laufwerk))
				return StandardFirmaMigrated(pool);
		}

		/// <summary>
		/// True only if the standard firm id is a whole entry after splitting on ';', so a stored
		/// "17" does not count as id 7.
		/// </summary>
		internal static bool StandardFirmaMigrated(ManagerPool pool)
		{
			var exportedFirms = pool.GetManager<ConfigManager>().Read<string>(CfgProgramm, CfgAbschnitt, CfgSchluessel, null);
			if (string.IsNullOrEmpty(exportedFirms))
				return false;

			var firmIds = new List<string>(exportedFirms.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries));
			if (firmIds.Contains($"{pool.StandardFirmaId}"))
				return true;

			return false;
		}

		/// <summary>
		/// Erstellt eine Liste aller in Adressselektionszuordnungen benutzten Adressselektions (ohne Mehrfachnennungen).
		/// </summary>
		private static List<string> CreateSelektionBezeichnungInUseList(Dictionary<string, List<string>> accessSelektionszuordnungen)
		{
			// Keeps the order of first occurrence; List.Contains removes case-sensitive duplicates
			// only, at quadratic cost.
			var result = new List<string>();
			foreach (var kvp in accessSelektionszuordnungen.Values)
			{
				foreach (var selektion in kvp)
				{
					if (!result.Contains(selektion))
						result.Add(selektion);
				}
			}
			return result;
		}
	}
}
