/*
 * Migrates one Mandant's old UStVA data into UStVASecondBuchung records and expects the caller to
 * hold a transaction. MigrateMandant drives the run in a fixed order: manual corrections first,
 * then for each year the booking periods, then the deleted bookings, then the Meldungen, and
 * finally activation from abJahr onward. MigrateMandantJahr pages through the bookings and hands
 * each one to MigrateMandantJahrBuchungen, which builds either one record from the booking or
 * several from its corrections. Every step checks the shared cancellationToken. When CheckExisting
 * is set, records already in the new tables are skipped, so a repeated run adds no duplicates.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Vallalia.ComponentModel;
using Vallalia.Fibu.Voranmeldung.Models;
using DrariRia;

namespace Vallalia.Rechnungswesen.UStVA
{
	/// <summary>
	/// Handles the migration of the UStVA Buchungen from old to second.
	/// </summary>
	public partial class UStVASecondMigrationManager : IDisposable, INotifyStatusChanged
	{
		/// <summary>
		/// Migriert die Buchungen eines Mandanten.<para />
		/// Muss in einer Transaktion aufgerufen werden.
		/// </summary>
		/// <param name="m">Der Mandant.</param>
		/// <param name="abJahr">Das Jahr, ab dem migriert werden soll.</param>
		/// <param name="meldungen">Gibt die Meldungen zurück.</param>
		private void MigrateMandant(Mandant m, int abJahr, string statusTitleMd, out List<(UStVASecondMeldung, bool)> meldungen)
		{
			if (m == null)
			{
				throw new ArgumentNullException(nameof(m));
			}

			meldungen = new List<(UStVASecondMeldung, bool)>();
			this.cancellationToken.ThrowIfCancellationRequested();

			SetStatus(statusTitleMd + Environment.NewLine + "Manuelle UStVA-Korrekturen werden übernommen", true);

			string whyNot;
			// With onlyCheckIsPossible false, a correction whose account cannot be resolved throws
			// InvalidOperationException instead of returning false. The return value and whyNot
			// are therefore not needed here.
			this.MigrateMandantManuelleKorrekturen(m, abJahr, false, out whyNot);
			// The result is keyed by year, and each value is a list of (Wirtschaftsjahr, beginn,
			// ende) periods; the loops below walk the years in key order and the periods in list
			// order.
			var zeitraeume = this.GetZeitraeume(m, abJahr);
			foreach (int sj in zeitraeume.Keys)
			{
				foreach ((Wirtschaftsjahr wj, DateTime beginn, DateTime ende) in zeitraeume[sj])
				{
					this.cancellationToken.ThrowIfCancellationRequested();
					string statusTitleMdAndDates = statusTitleMd + Environment.NewLine
						+ string.Format("Zeitraum {0:dd.MM.yyyy} bis {1:dd.MM.yyyy}", beginn, ende);
					SetStatus(statusTitleMdAndDates, true);
					this.MigrateMandantJahr(m, wj, beginn, ende, statusTitleMdAndDates, abJahr);
				}

				this.cancellationToken.ThrowIfCancellationRequested();
				SetStatus(statusTitleMd + Environment.NewLine + string.Format("Gelöschte Buchungen für {0} werden übernommen", sj), true);
				// Deleted bookings of year sj are attached to the Wirtschaftsjahr of the last
				// period listed for that year. Last() throws if a year has no periods.
				this.MigrateMandantJahrGeloeschte(m, zeitraeume[sj].Select(x => x.Item1).Last(), sj, abJahr);
				
				this.cancellationToken.ThrowIfCancellationRequested();
				string statusTitleMdAndSj = statusTitleMd + Environment.NewLine + string.Format("Meldungen für {0} werden übernommen", sj);
				SetStatus(statusTitleMdAndSj, true);
				// The Meldungen of every year are gathered into the out list; whyNot is
				// overwritten here and not read.
				this.MigrateMandantJahrMeldungen(m, sj, statusTitleMdAndSj, false, out var meldungenJahr, out whyNot);
				meldungen.AddRange(meldungenJahr);
			}
			
			// Activation runs only after every year has been migrated without an exception, and
			// abJahr is narrowed to short for the call.
			Pool.GetManager<UStVASecondManager>().ActivateUStVASecond(m.Id, (short)abJahr, true);
		}

		/// <summary>
		/// Migriert die manuellen UStVA-Korrekturen eines Mandanten.<para />
		/// Muss in einer Transaktion aufgerufen werden.
		/// </summary>
		/// <param name="m">Der Mandant.</param>
		/// <param name="abJahr">Das Jahr, ab dem migriert werden soll.</param>
		/// <param name="onlyCheckIsPossible">Gibt an, ob nur überprüft werden soll, ob migriert werden kann.</param>
		/// <returns><see langword="true"/>, wenn migriert wurde, ansonsten <see langword="false"/>, wenn nicht migriert wurde.</returns>
		private bool MigrateMandantManuelleKorrekturen(Mandant m, int abJahr, bool onlyCheckIsPossible, out string whyNot)
		{
			if (m == null)
			{
				throw new ArgumentNullException(nameof(m));
			}

			this.cancellationToken.ThrowIfCancellationRequested();
			// Loads only the manual corrections from abJahr on. If there are none, the method
			// reports success with whyNot null and does nothing more.
			var correction = this.Pool.GetManager<UStVAKorrekturenManager>().LoadUStVAKorrekturenManuellAbJahr(m.Id, abJahr);
			if (correction.Count == 0)
			{
				whyNot = null;
				return true;
			}

			this.cancellationToken.ThrowIfCancellationRequested();
			// Holds (VAJahr, VAMonat) pairs that already have migrated manual corrections. It
			// stays empty when CheckExisting is off, so every correction is then written.
			HashSet<(short, short)> existing = new HashSet<(short, short)>();
			if (this.CheckExisting)
			{
				existing = this.Pool.GetManager<UStVASecondBuchungManager>().ExistsUStVABuchungenManuelleKorrekturen(m.Id, abJahr, this.cancellationToken);
			}
			this.cancellationToken.ThrowIfCancellationRequested();

			foreach (var korr in correction)
			{
				this.cancellationToken.ThrowIfCancellationRequested();
				UStVASecondBuchung buchung = new UStVASecondBuchung()
				{
					MandantId = m.Id,
					IstMigrationAltePgUStVA = true,
					Datum = korr.Datum,
					IstGemeldetUStVA = korr.ZeitraumKorrektur != 0,
					AbgabeNaechsteZeitraum = UStVASecondBuchung.IsNaechsteZeitraum(korr.Korrekturstatus),
					Zusaetze = new List<UStVASecondBuchungZusatz>()
				};
				// Zeitraum packs year and month as yyyymm, so 202305 gives VAMonat 5 and VAJahr
				// 2023.
				buchung.VAMonat = (short)(korr.Zeitraum % 100);
				buchung.VAJahr = (short)(korr.Zeitraum / 100);

				UStVARhythmus rhythmus = this.GetAktuellenUStVAZMRhytmus(m.Id, UStVAFormularArt.LeistungsUndZahlungsmeldung, buchung.VAJahr, buchung.VAMonat);
				// Under a quarterly rhythm the month is moved to the last month of its quarter,
				// for example 5 becomes 6 and 11 becomes 12. A month outside 1 to 12 is left as it
				// is.
				if (rhythmus == UStVARhythmus.Quartal)
				{
					if (buchung.VAMonat >= 1 && buchung.VAMonat <= 3)
					{
						buchung.VAMonat = 3;
					}
					else if (buchung.VAMonat >= 4 && buchung.VAMonat <= 6)
					{
						buchung.VAMonat = 6;
					}
					else if (buchung.VAMonat >= 7 && buchung.VAMonat <= 9)
					{
						buchung.VAMonat = 9;
					}
					else if (buchung.VAMonat >= 10 && buchung.VAMonat <= 12)
					{
						buchung.VAMonat = 12;
					}
				}

				// The lookup uses the month after the quarter mapping. If a quarter already
				// exists, every correction falling into it is skipped.
				if (!existing.Contains((buchung.VAJahr, buchung.VAMonat)))
				{
					// Kz13B is set only when the correction carries a nonzero Zaehler that
					// TryGetPg13B recognises.
					if (korr.Zaehler != 0 && UStVA13BSachverhalt.TryGetPg13B(korr.Zaehler, out var pg13b))
					{
						buchung.Kz13B = pg13b.NummerPg;
					}

					// Zusatz erzeugen
					var zusatz = buchung.CreateZusatz(BuchungBilZusatzBetraege.Z1);
					// A nonzero Bemessungsgrundlage is used in preference to Betrag, and Haben
					// flips the sign. For example, Haben with 100.00 is stored as -100.00.
					if (korr.BetragBemessung != 0.0M)
					{
						zusatz.Bemessungsgrundlage = korr.BetragBemessung * (korr.SollHaben == SollHabenKennzeichen.Haben ? -1.0M : 1.0M);
					}
					else
					{
						zusatz.Betrag = korr.Betrag * (korr.SollHaben == SollHabenKennzeichen.Haben ? -1.0M : 1.0M);
					}
					zusatz.KontoId = korr.KontoId;
					// Without a direct account, the Kennziffernwechsel is looked up in the year's
					// Kontenzuordnung and the first account id found is taken. If nothing is
					// found, KontoId stays 0.
					if (zusatz.KontoId == 0 && korr.Kennziffernwechsel != 0)
					{
						var kv = this.GetKontenzuordnungUStVA(m, buchung.VAJahr)?.FindKontenzuordnung(korr.Kennziffernwechsel);
						zusatz.KontoId = kv?.KontenIds?.Keys?.FirstOrDefault() ?? 0;
					}

					// Bemessungsgrundlage anhand des Steuersatzes annehmen, falls keine Bemessungsgrundlage vorhanden
					if (!onlyCheckIsPossible && zusatz.KontoId != 0 && zusatz.Betrag != 0.0M)
					{
						var kz = this.GetKontenzuordnungUStVA(m, buchung.VAJahr)?.FindKennziffer(zusatz.KontoId, buchung.Kz13B);
						if (kz != null)
						{
							decimal steuersatz = this.GetSteuersatz(kz);
							if (steuersatz != 0.0M)
							{
								zusatz.Bemessungsgrundlage = Math.Round(zusatz.Betrag / steuersatz * 100.0M, 2, MidpointRounding.AwayFromZero);
							}
						}
					}

					// Check mode never saves anything. It only needs to find out whether every
					// correction resolves to an account.
					if (zusatz.KontoId != 0)
					{
						if (!onlyCheckIsPossible)
						{
							this.Pool.GetManager<UStVASecondBuchungManager>().SaveUStVABuchung(buchung);
						}
					}
					else
					{
						// In check mode the first unresolved correction ends the method with a
						// reason text. In a real run it throws, which aborts the whole migration.
						if (onlyCheckIsPossible)
						{
							whyNot = string.Format("Manuelle Korrektur des Mandanten {0} für {1:00}.{2:0000} kann nicht übernommen werden. Konto wurde nicht gefunden.",
								m.Nummer, buchung.VAMonat, buchung.VAJahr);
							return false;
						}
						else
						{
							throw new InvalidOperationException(string.Format("Manuelle Korrektur des Mandanten {0} (Korrektur-Id {1}) für {2:00}.{3:0000} konnte nicht übernommen werden.",
								m.Nummer, korr.Id, buchung.VAMonat, buchung.VAJahr));
						}
					}
				}
			}

			whyNot = null;
			return true;
		}

		/// <summary>
		/// Migriert die gelöschten Buchungen eines Mandanten und eines Wirtschaftsjahres.<para />
		/// Muss in einer Transaktion aufgerufen werden.
		/// </summary>
		/// <param name="m">Der Mandant.</param>
		/// <param name="wj">Das Wirtschaftsjahr.</param>
		/// <param name="jahr">Das Jahr, welches migriert werden soll.</param>
		/// <param name="aktivierungAbJahr">Das aktivierte Jahr der UStVA.</param>
		private void MigrateMandantJahrGeloeschte(Mandant m, Wirtschaftsjahr wj, int jahr, int aktivierungAbJahr)
		{
			if (m == null)
			{
				throw new ArgumentNullException(nameof(m));
			}
            
            if (wj == null)
            {
                throw new ArgumentNullException(nameof(wj));
            }

			this.cancellationToken.ThrowIfCancellationRequested();
			var akFibuManager = this.Pool.GetManager<UStVAKorrekturenManager>();

			// Corrections taken from deleted bookings are grouped per BuchungId, so one booking id
			// maps to all of its corrections.
			var korrekturenDict = akFibuManager.LoadUStVAKorrekturenFromDeletedBuchungen(m.Id, jahr)
				.GroupBy(x => x.BuchungId, x => x)
				.ToDictionary(x => x.Key, x => x.ToList());
			if (korrekturenDict.Count == 0)
			{
				return;
			}

			this.cancellationToken.ThrowIfCancellationRequested();
			// Contains the booking ids that already have migrated records; it stays empty when
			// CheckExisting is off.
			HashSet<long> existing = new HashSet<long>();
			if (this.CheckExisting)
			{
				existing = this.Pool.GetManager<UStVASecondBuchungManager>().ExistsUStVABuchungen(korrekturenDict.Keys, this.cancellationToken);
			}
			this.cancellationToken.ThrowIfCancellationRequested();

			// Die Datenbankabfragen werden in Blöcke von höchstens 50.000 Ids geteilt:
			var ids = korrekturenDict.Keys.ToList();
			do
			{
				this.cancellationToken.ThrowIfCancellationRequested();
				// The ids are taken from the front in blocks. For example, 120,000 ids are loaded
				// as 50,000, 50,000 and 20,000. The early return above ensures that the do-while
				// starts with at least one id.
				int anzChunk = Math.Min(ids.Count, 50000);
				var idChunk = ids.GetRange(0, anzChunk);
				ids.RemoveRange(0, anzChunk);

				Dictionary<long, BuchungBilanz> buchungDict = new Dictionary<long, BuchungBilanz>();
				// A new BuchungBilanzManager is created for each block and disposed right after
				// loading.
				using (BuchungBilanzManager bbMan = new BuchungBilanzManager(this.Pool))
				{
					buchungDict = bbMan.LoadBuchungenBilanz<BuchungBilanz>(idChunk);
				}
				foreach (long id in idChunk)
				{
					this.cancellationToken.ThrowIfCancellationRequested();
					if (!existing.Contains(id))
					{
						// A deleted booking may be missing from buchungDict. In that case buchung
						// is null and only the id and the corrections reach
						// CreateUStVASecondBuchungForKorrekturen.
						buchungDict.TryGetValue(id, out var buchung);
						var uSecBuchungenBuchung = this.CreateUStVASecondBuchungForKorrekturen(m, wj, (id, buchung), null, korrekturenDict[id], aktivierungAbJahr);
						// Zaehler numbers the records created for one booking as 0, 1, 2 and so
						// on.
						for (int i = 0; i < uSecBuchungenBuchung.Count; i++)
						{
							uSecBuchungenBuchung[i].Zaehler = i;
						}
						if (uSecBuchungenBuchung.Count > 0)
						{
							this.Pool.GetManager<UStVASecondBuchungManager>().SaveUStVABuchungen(uSecBuchungenBuchung);
						}
					}
				}
			}
			while (ids.Count > 0);
		}

		/// <summary>
		/// Migriert die Buchungen eines Mandanten und eines Wirtschaftsjahres.<para />
		/// Muss in einer Transaktion aufgerufen werden.
		/// </summary>
		/// <param name="m">Der Mandant.</param>
		/// <param name="wj">Das Wirtschaftsjahr.</param>
		/// <param name="beginn">Das erste Datum.</param>
		/// <param name="ende">Das letzte Datum.</param>
		/// <param name="aktivierungAbJahr">Das aktivierte Jahr der UStVA.</param>
		private void MigrateMandantJahr(Mandant m, Wirtschaftsjahr wj, DateTime beginn, DateTime ende, string statusTitleMdAndDates, int aktivierungAbJahr)
		{
			if (m == null)
			{
				throw new ArgumentNullException(nameof(m));
			}

			if (wj == null)
			{
				throw new ArgumentNullException(nameof(wj));
			}

			this.cancellationToken.ThrowIfCancellationRequested();
			long skipped = 0;
			// Bookings in the period are read page by page, with skipped as the offset. Paging
			// stops when a page returns fewer than chunkSize rows.
			long chunkSize = 100000;
			long count;
			int anzBuchungenAllMigrated = 0;
			do
			{
				this.cancellationToken.ThrowIfCancellationRequested();
				var buchungenAndTeilbuchungen = new List<BuchungBilanzBase>();
				var buchungen = this.LoadFibuBuchungenGestueckelt(m.Id, beginn, ende, skipped, chunkSize, out count);
				foreach (var b in buchungen.Values)
				{
					// A booking with Teilbuchungen is replaced by its parts, so corrections,
					// Minderungen and existing checks below use the ids of the parts.
					if (b.Teilbuchungen.Count == 0)
					{
						buchungenAndTeilbuchungen.Add(b);
					}
					else
					{
						buchungenAndTeilbuchungen.AddRange(b.Teilbuchungen);
					}
				}
				// The offset moves on by the count reported by the loader, not by the number of
				// parts added to the list.
				skipped += count;

				if (buchungenAndTeilbuchungen.Count == 0)
				{
					// Inside a do-while, continue still evaluates the loop condition, so a full
					// page with nothing to process still leads to the next page.
					continue;
				}

				this.cancellationToken.ThrowIfCancellationRequested();
				var akFibuManager = this.Pool.GetManager<UStVAKorrekturenManager>();
				var korrekturenDict = akFibuManager.LoadUStVAKorrekturenByBuchungIds(buchungenAndTeilbuchungen.Select(x => x.Id));
				this.cancellationToken.ThrowIfCancellationRequested();
				var minderungenManager = this.Pool.GetManager<UStVAMinderungenManager>();
				// ToDictionary throws if two Minderungen share a BuchungId, so each booking may
				// have at most one.
				var minderungenDict = minderungenManager.LoadUStVAMinderungenByBuchungIds(buchungenAndTeilbuchungen.Select(x => x.Id))
					.ToDictionary(x => x.BuchungId, x => x);
				this.cancellationToken.ThrowIfCancellationRequested();

				HashSet<long> existing = new HashSet<long>();
				if (this.CheckExisting)
				{
					existing = this.Pool.GetManager<UStVASecondBuchungManager>().ExistsUStVABuchungen(buchungenAndTeilbuchungen.Select(x => x.Id), this.cancellationToken);
				}

				this.cancellationToken.ThrowIfCancellationRequested();
				int anzBuchungenMigrateProzent = 0;
				for (int i = 0; i < buchungenAndTeilbuchungen.Count; i++)
				{
					this.cancellationToken.ThrowIfCancellationRequested();
					// This running total covers all pages and also counts bookings skipped as
					// existing. It is the number shown in the status text.
					anzBuchungenAllMigrated++;
					var buchung = buchungenAndTeilbuchungen[i];
					if (!existing.Contains(buchung.Id))
					{
						korrekturenDict.TryGetValue(buchung.Id, out var korrekturen);
						minderungenDict.TryGetValue(buchung.Id, out var minderung);
						this.MigrateMandantJahrBuchungen(m, wj, buchung, korrekturen, minderung, aktivierungAbJahr);
						// The percentage refers to the position within the current page, and the
						// status is refreshed each time it reaches a new 2-percent step. For
						// example, with 1,000 bookings, i = 20 gives 2 percent, step 1, and
						// triggers an update.
						int perc = (int)((double)i / buchungenAndTeilbuchungen.Count * 100);
						if (perc / 2 != anzBuchungenMigrateProzent)
						{
							SetStatus(statusTitleMdAndDates + Environment.NewLine + String.Format("{0} verarbeitete Buchungen", anzBuchungenAllMigrated), true);
							anzBuchungenMigrateProzent = perc / 2;
						}
					}
				}
			}
			while (count >= chunkSize);
		}

		/// <summary>
		/// Migriert eine Buchung.
		/// </summary>
		/// <param name="m">Der Mandant.</param>
		/// <param name="wj">Das Wirtschaftsjahr.</param>
		/// <param name="buchung">Die Buchung.</param>
		/// <param name="korrekturen">Die Korrekturen.</param>
		/// <param name="minderung">Die Minderung.</param>
		/// <param name="aktivierungAbJahr">Das aktivierte Jahr der UStVA.</param>
		private void MigrateMandantJahrBuchungen(Mandant m, Wirtschaftsjahr wj, BuchungBilanzBase buchung, List<UStVAKorrekturen> korrekturen, UStVAMinderungen minderung, int aktivierungAbJahr)
		{
			if (m == null)
			{
				throw new ArgumentNullException(nameof(m));
			}

            if (wj == null)
            {
                throw new ArgumentNullException(nameof(wj));
            }

			if (buchung == null)
			{
				throw new ArgumentNullException(nameof(buchung));
			}

			// Rejects a booking that belongs to another Mandant, so records are never written
			// under the wrong MandantId.
			if (buchung.MandantId != m.Id)
			{
				throw new ArgumentException(string.Format("Buchung mit der Id {0} passt nicht zum Mandanten mit der Id {1}", buchung.Id, m.Id));
			}

			this.cancellationToken.ThrowIfCancellationRequested();

			// A booking without corrections yields at most one record built from the booking and
			// its Minderung. Nothing is saved when that record is null.
			if (korrekturen == null || !korrekturen.Any())
			{
				var uStVASecBuchungBuchung = this.CreateUStVASecondBuchungForBuchung(m, buchung, minderung);
				if (uStVASecBuchungBuchung != null)
				{
					this.Pool.GetManager<UStVASecondBuchungManager>().SaveUStVABuchung(uStVASecBuchungBuchung);
				}
			}
			else
			{
				// A booking with corrections can yield several records. Each is numbered by
				// Zaehler in list order before they are saved together.
				var uStVASecBuchungenBuchung = this.CreateUStVASecondBuchungForKorrekturen(m, wj, (buchung.Id, buchung), minderung, korrekturen, aktivierungAbJahr);
				for (int i = 0; i < uStVASecBuchungenBuchung.Count; i++)
				{
					uStVASecBuchungenBuchung[i].Zaehler = i;
				}
				if (uStVASecBuchungenBuchung.Count > 0)
				{
					this.Pool.GetManager<UStVASecondBuchungManager>().SaveUStVABuchungen(uStVASecBuchungenBuchung);
				}
			}
		}
	}
}
