/*
 * Rewrites StrassenAnschrift entries of a person and of everyone reachable from it. When an
 * entry's Hausnummer is empty, ConvertedStrasse parses its Strasse value and splits it into
 * Strasse, Hausnummer and HausnummerZusatz. ConvertPerson resets the per-run state, then
 * ConvertPersonAnschriften loads each person's data and address slots through managers of one
 * ManagerPool, converts the slots, and recurses into the Ehegatte and Kinder of a
 * NatuerlichePerson. Converted entries collect in a dictionary and visited person ids in a list,
 * both shared across the recursion. Save then writes the collected entries in one transaction
 * after the whole walk.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Vallalia;
using Vallalia.BusinessObjects;
using Vallalia.BusinessObjects.Collections;

namespace DrariRia
{
	/// <summary>
	/// Holds the state of one conversion run at a time; an instance can be reused, since each
	/// ConvertPerson call resets both caches.
	/// </summary>
	internal class StrassenConvertManager
	{
		/// <summary>
		/// Passed to the ManagerPool that the single-argument ConvertPerson opens; it is not used
		/// when a caller supplies its own pool.
		/// </summary>
		private readonly string laufwerk;

		/// <summary>
		/// Entries converted in the current run, keyed by the EigenschaftId of their slot; it stops
		/// an entry reached through several slots or persons from being converted and added twice,
		/// and it is what Save writes.
		/// </summary>
		private readonly Dictionary<long, StrassenAnschrift> strassenAnschriftenCache;
		/// <summary>
		/// Ids of persons already handled in the current run; the check against it ends the
		/// recursion when an Ehegatte or child links back to a person already visited.
		/// </summary>
		private readonly List<long> personenCache;

		/// <summary>
		/// Only stores laufwerk; no pool is opened and no data is read until ConvertPerson.
		/// </summary>
		internal StrassenConvertManager(string laufwerk)
		{
			this.laufwerk = laufwerk;

			this.strassenAnschriftenCache = new Dictionary<long, StrassenAnschrift>();
			this.personenCache = new List<long>();
		}

		/// <summary>
		/// Opens its own ManagerPool for the run and disposes it once Save has committed or thrown.
		/// </summary>
		internal void ConvertPerson(Person person)
		{
			if (person == null)
				throw new ArgumentNullException("person");

			using (ManagerPool pool = new ManagerPool(laufwerk))
			{
				this.ConvertPerson(pool, person);
			}
		}

		/// <summary>
		/// For a caller that already owns a pool; the pool is not disposed here.
		/// </summary>
		internal void ConvertPerson(ManagerPool pool, Person person)
		{
			if (pool == null)
				throw new ArgumentNullException("pool");
			if (person == null)
				throw new ArgumentNullException("person");
			// Reset before the walk, so persons and entries from an earlier run are neither
			// skipped nor saved again.
			this.strassenAnschriftenCache.Clear();
			this.personenCache.Clear();

			this.ConvertPersonAnschriften(pool, person);

			// Runs only after the full recursive walk, so every conversion of the graph goes into
			// one transaction.
			Save(pool);
		}

		/// <summary>
		/// Writes the collected entries through StrassenAnschriftManager.UpdateExisting; an
		/// exception from any update skips Commit, and the transaction is disposed uncommitted.
		/// </summary>
		private void Save(ManagerPool pool)
		{
			using (System.Data.Common.DbTransaction transaction = pool.StartTransaction())
			{
				StrassenAnschriftManager manager =
					pool.GetManager<StrassenAnschriftManager>();

				foreach (StrassenAnschrift strassenanschrift in
					this.strassenAnschriftenCache.Values)
				{
					// Only entries whose Changed flag is set are written; an entry reaches the
					// cache only after Convert returned true.
					if (strassenanschrift.Changed)
					{
						manager.UpdateExisting(strassenanschrift);
					}
				}

				transaction.Commit();
			}
		}

		/// <summary>
		/// Returns at once for an id already visited, or for a person that is neither
		/// NatuerlichePerson nor JuristischePerson, which is then not recorded.
		/// </summary>
		private void ConvertPersonAnschriften(ManagerPool pool, Person person)
		{
			if (pool == null)
				throw new ArgumentNullException("pool");
			if (person == null)
				throw new ArgumentNullException("person");
			if (this.personenCache.Contains(person.Id))
				return;

			NatuerlichePerson personNatuerlich = person as NatuerlichePerson;
			JuristischePerson personJuristisch = person as JuristischePerson;
			// Each branch loads the missing data and address slots first, because the Convert
			// methods only read what is already loaded.
			if (personNatuerlich != null)
			{
				this.LoadNatPersonendaten(pool, personNatuerlich);

				this.ConvertNatPersonAnschriften(pool, personNatuerlich);
			}
			else if (personJuristisch != null)
			{
				this.LoadJurPersondaten(pool, personJuristisch);

				this.ConvertJurPersonAnschriften(pool, personJuristisch);
			}
			else
				return;

			// Recorded before the recursion into Ehegatte and Kinder, so a relative that leads
			// back to this person stops at the check above.
			this.personenCache.Add(person.Id);
			if (personNatuerlich != null && personNatuerlich.Ehegatte != null)
				this.ConvertPersonAnschriften(pool, personNatuerlich.Ehegatte);
			// Kinder are loaded on demand, and each child's Person as well; an assignment is
			// followed only when neither the StichtagZuordnung nor its Kind has Geloescht set.
			if (personNatuerlich != null)
			{
				if (!personNatuerlich.KinderLoaded)
					pool.GetManager<NatuerlichePersonManager>().LoadKinder(
						personNatuerlich, false);
				if (personNatuerlich.Kinder != null)
				{
					foreach (StichtagZuordnung<Kind> stichtagZuordnungKind in
						personNatuerlich.Kinder)
					{
						if (stichtagZuordnungKind.Eigenschaft != null)
						{
							if (!stichtagZuordnungKind.Eigenschaft.PersonLoaded)
								pool.GetManager<KindManager>().LoadPerson(
									stichtagZuordnungKind.Eigenschaft, false);
							if (!(stichtagZuordnungKind.Geloescht ||
								stichtagZuordnungKind.Eigenschaft.Geloescht))
							{
								this.ConvertPersonAnschriften(pool,
									stichtagZuordnungKind.Eigenschaft.Person);
							}
						}
					}
				}
			}

			ConvertMandantAnschriften(pool, person.Id);
		}

		private void ConvertMandantAnschriften(ManagerPool pool, long personId)
		{
		}

		private void ConvertNatPersonAnschriften(ManagerPool pool,
			NatuerlichePerson personNatuerlich)
		{
			// The && chain relies on short-circuiting: Convert modifies the entry, so it runs
			// last, and only for a non-null entry not yet cached whose Hausnummer is empty. The
			// ContainsKey guard also keeps Dictionary.Add from throwing on a duplicate key. An
			// entry that Convert rejects is not cached and is tried again if reached through
			// another person.
			if (personNatuerlich.AnschriftWohnort != null &&
				personNatuerlich.AnschriftWohnort.Eigenschaft != null &&
				!this.strassenAnschriftenCache.ContainsKey(
				personNatuerlich.AnschriftWohnort.EigenschaftId) &&
				string.IsNullOrEmpty(
				personNatuerlich.AnschriftWohnort.Eigenschaft.Hausnummer) &&
				StrassenConvertManager.Convert(
				personNatuerlich.AnschriftWohnort.Eigenschaft))
			{
				this.strassenAnschriftenCache.Add(
					personNatuerlich.AnschriftWohnort.EigenschaftId,
					personNatuerlich.AnschriftWohnort.Eigenschaft);
			}
			if (personNatuerlich.AnschriftAbholung != null &&
				personNatuerlich.AnschriftAbholung.Eigenschaft != null &&
				!this.strassenAnschriftenCache.ContainsKey(
				personNatuerlich.AnschriftAbholung.EigenschaftId) &&
				string.IsNullOrEmpty(
				personNatuerlich.AnschriftAbholung.Eigenschaft.Hausnummer) &&
				StrassenConvertManager.Convert(
				personNatuerlich.AnschriftAbholung.Eigenschaft))
			{
				this.strassenAnschriftenCache.Add(
					personNatuerlich.AnschriftAbholung.EigenschaftId,
					personNatuerlich.AnschriftAbholung.Eigenschaft);
			}
			if (personNatuerlich.AnschriftLieferung != null &&
				personNatuerlich.AnschriftLieferung.Eigenschaft != null &&
				!this.strassenAnschriftenCache.ContainsKey(
				personNatuerlich.AnschriftLieferung.EigenschaftId) &&
				string.IsNullOrEmpty(
				personNatuerlich.AnschriftLieferung.Eigenschaft.Hausnummer) &&
				StrassenConvertManager.Convert(
				personNatuerlich.AnschriftLieferung.Eigenschaft))
			{
				this.strassenAnschriftenCache.Add(
					personNatuerlich.AnschriftLieferung.EigenschaftId,
					personNatuerlich.AnschriftLieferung.Eigenschaft);
			}
			// For this slot the value is tested with is before each cast, so a value that is not a
			// StrassenAnschrift is skipped instead of being cast.
			if (personNatuerlich.AnschriftRechnung != null &&
				personNatuerlich.AnschriftRechnung.Eigenschaft != null &&
				!this.strassenAnschriftenCache.ContainsKey(
				personNatuerlich.AnschriftRechnung.EigenschaftId) &&
				(personNatuerlich.AnschriftRechnung.Eigenschaft is
				StrassenAnschrift) &&
				string.IsNullOrEmpty(((StrassenAnschrift)
				personNatuerlich.AnschriftRechnung.Eigenschaft).Hausnummer) &&
				StrassenConvertManager.Convert((StrassenAnschrift)
				personNatuerlich.AnschriftRechnung.Eigenschaft))
			{
				this.strassenAnschriftenCache.Add(
					personNatuerlich.AnschriftRechnung.EigenschaftId,
					(StrassenAnschrift)
					personNatuerlich.AnschriftRechnung.Eigenschaft);
			}
			if (personNatuerlich.AnschriftZustelllung != null &&
				personNatuerlich.AnschriftZustelllung.Eigenschaft != null &&
				!this.strassenAnschriftenCache.ContainsKey(
				personNatuerlich.AnschriftZustelllung.EigenschaftId) &&
				(personNatuerlich.AnschriftZustelllung.Eigenschaft is
				StrassenAnschrift) &&
				string.IsNullOrEmpty(((StrassenAnschrift)
				personNatuerlich.AnschriftZustelllung.Eigenschaft).Hausnummer) &&
				StrassenConvertManager.Convert((StrassenAnschrift)
				personNatuerlich.AnschriftZustelllung.Eigenschaft))
			{
				this.strassenAnschriftenCache.Add(
					personNatuerlich.AnschriftZustelllung.EigenschaftId,
					(StrassenAnschrift)
					personNatuerlich.AnschriftZustelllung.Eigenschaft);
			}
		}

		/// <summary>
		/// Fills in only what is not loaded yet, each step guarded by its Loaded flag, so a later
		/// visit to the same person issues no further loads.
		/// </summary>
		private void LoadNatPersonendaten(ManagerPool pool,
			NatuerlichePerson personNatuerlich)
		{
			if (personNatuerlich == null)
				throw new ArgumentNullException("personNatuerlich");

			NatuerlichePersonManager manager =
				pool.GetManager<NatuerlichePersonManager>();

			if (!personNatuerlich.DatenLoaded)
				manager.LoadDaten(personNatuerlich, false);

			// The Ehegatte is loaded onto Daten only when Daten and its Eigenschaft exist, it is
			// not loaded yet and EigenschaftId is above zero.
			if (personNatuerlich.Daten != null &&
				personNatuerlich.Daten.Eigenschaft != null &&
				!personNatuerlich.Daten.Eigenschaft.EhegatteLoaded &&
				personNatuerlich.Daten.EigenschaftId > 0)
				pool.GetManager<NatPersDatenManager>().LoadEhegatte(
					personNatuerlich.Daten.Eigenschaft, false);

			if (!personNatuerlich.AnschriftWohnortLoaded)
				manager.LoadAnschriftWohnort(personNatuerlich, false);

			if (!personNatuerlich.AnschriftAbholungLoaded)
				manager.LoadAnschriftAbholung(personNatuerlich, false);

			if (!personNatuerlich.AnschriftLieferungLoaded)
				manager.LoadAnschriftLieferung(personNatuerlich, false);

			if (!personNatuerlich.AnschriftRechnungLoaded)
				manager.LoadAnschriftRechnung(personNatuerlich, false);

			if (!personNatuerlich.AnschriftUrlaubLoaded)
				manager.LoadAnschriftUrlaub(personNatuerlich, false);

			if (!personNatuerlich.AnschriftZustelllungLoaded)
				manager.LoadAnschriftZustelllung(personNatuerlich, false);
		}

		/// <summary>
		/// Same pattern as ConvertNatPersonAnschriften for the Untern, Abholung, Lieferung,
		/// Rechnung and Zustelllung slots; Untern, Rechnung and Zustelllung are type-tested before
		/// the cast.
		/// </summary>
		private void ConvertJurPersonAnschriften(ManagerPool pool,
			JuristischePerson personJuristisch)
		{
			if (personJuristisch.AnschriftUntern != null &&
				personJuristisch.AnschriftUntern.Eigenschaft != null &&
				!this.strassenAnschriftenCache.ContainsKey(
				personJuristisch.AnschriftUntern.EigenschaftId) &&
				(personJuristisch.AnschriftUntern.Eigenschaft is
				StrassenAnschrift) &&
				string.IsNullOrEmpty(((StrassenAnschrift)
				personJuristisch.AnschriftUntern.Eigenschaft).Hausnummer) &&
				StrassenConvertManager.Convert((StrassenAnschrift)
				personJuristisch.AnschriftUntern.Eigenschaft))
			{
				this.strassenAnschriftenCache.Add(
					personJuristisch.AnschriftUntern.EigenschaftId,
					(StrassenAnschrift)
					personJuristisch.AnschriftUntern.Eigenschaft);
			}
			if (personJuristisch.AnschriftAbholung != null &&
				personJuristisch.AnschriftAbholung.Eigenschaft != null &&
				!this.strassenAnschriftenCache.ContainsKey(
				personJuristisch.AnschriftAbholung.EigenschaftId) &&
				personJuristisch.AnschriftAbholung.Eigenschaft != null &&
				string.IsNullOrEmpty(
				personJuristisch.AnschriftAbholung.Eigenschaft.Hausnummer) &&
				StrassenConvertManager.Convert(
				personJuristisch.AnschriftAbholung.Eigenschaft))
			{
				this.strassenAnschriftenCache.Add(
					personJuristisch.AnschriftAbholung.EigenschaftId,
					personJuristisch.AnschriftAbholung.Eigenschaft);
			}
			if (personJuristisch.AnschriftLieferung != null &&
				personJuristisch.AnschriftLieferung.Eigenschaft != null &&
				!this.strassenAnschriftenCache.ContainsKey(
				personJuristisch.AnschriftLieferung.EigenschaftId) &&
				personJuristisch.AnschriftLieferung.Eigenschaft != null &&
				string.IsNullOrEmpty(
				personJuristisch.AnschriftLieferung.Eigenschaft.Hausnummer) &&
				StrassenConvertManager.Convert(
				personJuristisch.AnschriftLieferung.Eigenschaft))
			{
				this.strassenAnschriftenCache.Add(
					personJuristisch.AnschriftLieferung.EigenschaftId,
					personJuristisch.AnschriftLieferung.Eigenschaft);
			}
			if (personJuristisch.AnschriftRechnung != null &&
				personJuristisch.AnschriftRechnung.Eigenschaft != null &&
				!this.strassenAnschriftenCache.ContainsKey(
				personJuristisch.AnschriftRechnung.EigenschaftId) &&
				(personJuristisch.AnschriftRechnung.Eigenschaft is
				StrassenAnschrift) &&
				string.IsNullOrEmpty(((StrassenAnschrift)
				personJuristisch.AnschriftRechnung.Eigenschaft).Hausnummer) &&
				StrassenConvertManager.Convert((StrassenAnschrift)
				personJuristisch.AnschriftRechnung.Eigenschaft))
			{
				this.strassenAnschriftenCache.Add(
					personJuristisch.AnschriftRechnung.EigenschaftId,
					(StrassenAnschrift)
					personJuristisch.AnschriftRechnung.Eigenschaft);
			}
			if (personJuristisch.AnschriftZustelllung != null &&
				personJuristisch.AnschriftZustelllung.Eigenschaft != null &&
				!this.strassenAnschriftenCache.ContainsKey(
				personJuristisch.AnschriftZustelllung.EigenschaftId) &&
				(personJuristisch.AnschriftZustelllung.Eigenschaft is
				StrassenAnschrift) &&
				string.IsNullOrEmpty(((StrassenAnschrift)
				personJuristisch.AnschriftZustelllung.Eigenschaft).
				Hausnummer) &&
				StrassenConvertManager.Convert((StrassenAnschrift)
				personJuristisch.AnschriftZustelllung.Eigenschaft))
			{
				this.strassenAnschriftenCache.Add(
					personJuristisch.AnschriftZustelllung.EigenschaftId,
					(StrassenAnschrift)
					personJuristisch.AnschriftZustelllung.Eigenschaft);
			}
		}

		/// <summary>
		/// Loads Daten only when it is not loaded and its EigenschaftId is positive, then each
		/// address slot that ConvertJurPersonAnschriften reads and that is not loaded yet.
		/// </summary>
		private void LoadJurPersondaten(ManagerPool pool,
			JuristischePerson personJuristisch)
		{
			if (personJuristisch == null)
				throw new ArgumentNullException("personJuristisch");

			JuristischePersonManager manager =
				pool.GetManager<JuristischePersonManager>();

			if (!personJuristisch.DatenLoaded &&
				personJuristisch.Daten.EigenschaftId > 0)
				manager.LoadDaten(personJuristisch, false);

			if (!personJuristisch.AnschriftUnternLoaded)
				manager.LoadAnschriftUntern(personJuristisch, false);

			if (!personJuristisch.AnschriftAbholungLoaded)
				manager.LoadAnschriftAbholung(personJuristisch, false);

			if (!personJuristisch.AnschriftLieferungLoaded)
				manager.LoadAnschriftLieferung(personJuristisch, false);

			if (!personJuristisch.AnschriftRechnungLoaded)
				manager.LoadAnschriftRechnung(personJuristisch, false);

			if (!personJuristisch.AnschriftZustelllungLoaded)
				manager.LoadAnschriftZustelllung(personJuristisch, false);
		}

		/// <summary>
		/// Returns true only after writing the parsed parts back. It returns false and leaves the
		/// entry untouched when Hausnummer is already set, Strasse is empty, or ConvertedStrasse
		/// reports the parse as invalid. A null argument throws NullReferenceException at the first
		/// property access.
		/// </summary>
		internal static bool Convert(StrassenAnschrift strassenanschrift)
		{
			if (String.IsNullOrEmpty(strassenanschrift.Hausnummer) &&
				!String.IsNullOrEmpty(strassenanschrift.Strasse))
			{
				Vallalia.ComponentModel.ConvertedStrasse convertedStrasse =
					Vallalia.ComponentModel.ConvertedStrasse.Convert(
					strassenanschrift.Strasse);

				// All three fields are overwritten together, HausnummerZusatz included even if it
				// held a value before.
				if (convertedStrasse.IsValid)
				{
					strassenanschrift.Strasse = convertedStrasse.Strasse;
					strassenanschrift.Hausnummer = convertedStrasse.Hausnummer;
					strassenanschrift.HausnummerZusatz =
						convertedStrasse.Hausnummerzusatz;
					return true;
				}
			}
			return false;
		}
	}
}
