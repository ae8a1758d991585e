/*
 * Compares booking records between the PG side (BuchungBilanz) and the VB side (AccessBuchung,
 * reached through BuchenExternManager and the psqlid mapping table), then writes the differences
 * back. LoadExportableBuchungen loads both sides for each selected Wirtschaftsjahr and Herkunft
 * and collects the results in an ExportDatas: bookings to post, bookings to delete, part bookings,
 * Gewinnverbuchungen, mapping status changes and warnings. Export must be called afterwards with
 * that object. It resolves part bookings, posts and deletes on the VB side, updates the psqlid
 * rows in one transaction, and finally runs the automatic Gewinnverteilung for the periods the
 * manager reports as adapted. An ExportDatas can be exported only once.
 */
using Vallalia.ComponentModel;
using Vallalia.Data;
using Vallalia.Stamm;
using Vallalia.Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// Enthält Funktionen zum Importieren und Exportieren von Buchungsdatensätzen 
	/// zwischen VB und PG
	/// </summary>
	public sealed partial class AccessBuchungManager : BuchungBilanzManager
	{
		#region Export
		/// <summary>
		/// Importiert gefundene Veränderungen in die Verbindungsdateien.
		/// </summary>
		/// <param name="export">Vorher geladene Buchungsdaten <see cref="LoadExportableBuchungen"/>.</param>
		[ReadWriteDbAccess]
		public void Export(VallaliaConnectionPool conPool, ExportDatas export)
		{
			// Export rejects data whose load ended with an abort error, and data already exported;
			// IsImportedExported is set at the end of this method, so a second call with the same
			// object throws.
			if (conPool == null)
				throw new ArgumentNullException(nameof(conPool));
			if (export == null)
				throw new ArgumentNullException(nameof(export));
			if (export.ErrorAbort != ImportExportAbortErrors.None)
				throw new ArgumentException("Das übergebene Exportobjekt beinhaltet einen Abbruchfehler.", nameof(export));
			if (export.IsImportedExported)
				throw new InvalidOperationException("Die Daten wurden bereits exportiert.");
			// Filled from the manager just before it is disposed, and used after the OleDb pool is
			// released for the automatic Gewinnverteilung step.
			Dictionary<Buchungsarten, List<uint>> adaptedBuchZrs;
			// VbConnector erzeugen.
			using (BuchenExternManager manager = new BuchenExternManager(Laufwerk, export.Settings.VbMandant.Nummer))
			{
				// psqlid row ids queued for the batched DELETE further down; they come from
				// deletable bookings and deletable Zuordnungen.
				List<int> idstoDelete = new List<int>();

				// Teilbuchungen aufheben
				var parts = export.GetPartsToBase();
				if (parts.Count > 0)
				{
					this.OnStatusChanged(new StatusChangedEventArgs("Teilbuchungen werden aufgehoben...", -2));
					List<BuchungBilanz> dynamics = new List<BuchungBilanz>();
					// Saving the parts and removing the bases share one transaction; the
					// null-conditional Commit also covers StartTransaction returning null.
					using (VallaliaDbTransaction trans = StartTransaction())
					{
						foreach (var key in parts.Keys)
						{
							// Saved with CalculationActions.None; the recalculation runs once
							// below for all affected bookings instead of once per call.
							this.SaveBuchungBilanz(parts[key], CalculationActions.None);
							dynamics.AddRange(parts[key]);
						}

						this.RemoveBuchungBilanz(parts.Keys, CalculationActions.None);
						// dynamics holds both the saved parts and the removed bases, so account
						// values and automatic Gewinnverbuchung are recalculated for every
						// affected booking together.
						dynamics.AddRange(parts.Keys);
						if (dynamics.Count > 0)
						{
							this.CheckDoCalculateKontenwerte(dynamics, null, null);
							this.CheckDoCalculateAutoGewinnverbuchung(dynamics);
						}

						trans?.Commit();
					}
				}

				// VB mandant connection; used to reload ErfNrs and for all psqlid table updates
				// below.
				VallaliaDbConnection pConPg = conPool.GetMand(export.Settings.VbMandant.Nummer, true);
				// Gewinnverbuchungen zuerst behandeln wg. möglicher Fehlermeldung bei durch ausgeschl. Buchungen fehlerhafter autom. Gewinnverbuchung
				this.OnStatusChanged(new StatusChangedEventArgs("Setzt die Gewinnverbuchungen für das Vorprogramm...", -2));
				// GetGewinnverbuchungen(false) returns the Gewinnverbuchungen to post; only those
				// flagged Changed during loading are passed to Buchen, in the order of
				// AccessBuchungComparerDesc.
				List<AccessBuchung> gewinns = new List<AccessBuchung>(export.GetGewinnverbuchungen(false));
				if (gewinns.Count > 0)
				{
					gewinns.Sort(new AccessBuchungComparerDesc());
					foreach (AccessBuchung buchung in gewinns)
					{
						if (buchung.Changed)
						{
							List<string> errors;
							manager.Buchen(buchung, false, export.Settings.FibuActivationLockId != 0, out errors);
						}
					}
				}
				// GetGewinnverbuchungen(true) holds VB Gewinnverbuchungen that had no matching PG
				// counterpart during loading; they are deleted in the same descending order.
				gewinns = new List<AccessBuchung>(export.GetGewinnverbuchungen(true));
				if (gewinns.Count > 0)
				{
					gewinns.Sort(new AccessBuchungComparerDesc());
					foreach (AccessBuchung buchung in gewinns)
						manager.Loeschen(buchung);
				}

				IDictionary<AccessBuchung, PsqlIdObject> toExport;

				this.OnStatusChanged(new StatusChangedEventArgs("Übergibt die Buchungen an das Vorprogramm...", -2));

				// Each exportable VB booking is paired with its psqlid object.
				toExport = export.GetExportable();
				if (toExport.Count > 0)
				{
					// Each OrderBy re-sorts the whole sequence, and LINQ OrderBy is stable, so the
					// final order is by PgBuchung.Nummer (0 when PgBuchung is null), then
					// Buchungsart, then Zeitraum. Example: two bookings with Nummer 5 and the same
					// Buchungsart but Zeitraum 2 and 1 come out with Zeitraum 1 first.
					foreach (KeyValuePair<AccessBuchung, PsqlIdObject> buchung in
						toExport.OrderBy(x => x.Key.Zeitraum).OrderBy(x => x.Key.Buchungsart).OrderBy(x => x.Key.PgBuchung?.Nummer ?? 0))
					{
						// Bei Teilbuchungen wird die ErfassungsNr in diesem Schritt noch nicht gesetzt, daher hier neu laden
						if (buchung.Key.ErfNr != 0)
							ReLoadPsqlIdsErfNrs(pConPg, new[] { buchung });

						// Unchanged bookings only get their ErfNr reloaded and are not posted.
						if (buchung.Key.Changed)
						{
							List<string> errors;
							manager.Buchen(buchung.Key, false, export.Settings.FibuActivationLockId != 0, out errors);
						}
					}
				}

				this.OnStatusChanged(new StatusChangedEventArgs("Entfernt die ungültigen Buchungen aus dem Vorprogramm...", -2));
				// Mal separat behandeln wegen Abfolge aktualiserner Verbindungsnr und nötiger Neuladung der PsqlIds
				toExport = export.GetDeletable();
				// Deletions are collected here but executed in the psqlid transaction below, after
				// all posting is done.
				if ((toExport.Count > 0) || (export.DeletableZuordnungen.Count > 0))
				{
					if (toExport.Count > 0)
					{
						foreach (KeyValuePair<AccessBuchung, PsqlIdObject> buchung in toExport)
						{
							// Beim Löschen ist ErfassungsNr noch nicht korrekt gesetzt, daher hier neu laden
							ReLoadPsqlIdsErfNrs(pConPg, new[] { buchung });
							// The VB booking is deleted first, then its psqlid row id is queued.
							manager.Loeschen(buchung.Key);
							idstoDelete.Add(buchung.Value.Id);
						}
					}
					// These rows already have Deleted status and no VB booking left, so only the
					// mapping row is removed.
					foreach (PsqlIdObject delZPid in export.DeletableZuordnungen)
					{
						idstoDelete.Add(delZPid.Id);
					}
				}

				// Psql Tabelle für neue Zuordnungen mit entsprechendem Status behandeln
				this.OnStatusChanged(new StatusChangedEventArgs("Verbindungszuordnungen werden angepasst...", -2));
				// Status updates for processed and failed Zuordnungen and all row deletions are
				// committed together on the VB connection.
				using (VallaliaDbTransaction trans = pConPg.StartTransaction())
				{
					if (export.ProcessedZuordnungen.Count > 0)
					{
						List<int> ptIds = new List<int>();
						foreach (PsqlIdObject zPId in export.ProcessedZuordnungen)
						{
							ptIds.Add(zPId.Id);
							// Ids are flushed once the list exceeds 500, so each statement carries
							// at most 501 ids; e.g. 1200 ids give batches of 501, 501 and 198.
							if (ptIds.Count > 500)
							{
								VallaliaDataConnector.ExecuteNonQuery(pConPg,
									"UPDATE psqlid SET [status] = " + (int)PsqlIdStatus.Processed + ", psqldatum = NOW() WHERE [id] IN(" + VallaliaDbUtils.JoinCollection(ptIds, pConPg.ServerType) + ")");
								ptIds.Clear();
							}
						}
						// Flushes the remainder left after the last full batch.
						if (ptIds.Count > 0)
						{
							VallaliaDataConnector.ExecuteNonQuery(pConPg,
								"UPDATE psqlid SET [status] = " + (int)PsqlIdStatus.Processed + ", psqldatum = NOW() WHERE [id] IN(" + VallaliaDbUtils.JoinCollection(ptIds, pConPg.ServerType) + ")");
							ptIds.Clear();
						}
					}
					// Failed Zuordnungen are marked SysError with the same 501-id batching.
					if (export.ErrorZuordnungen.Count > 0)
					{
						List<int> ptIds = new List<int>();
						foreach (PsqlIdObject zPId in export.ErrorZuordnungen)
						{
							ptIds.Add(zPId.Id);
							if (ptIds.Count > 500)
							{
								VallaliaDataConnector.ExecuteNonQuery(pConPg,
									"UPDATE psqlid SET [status] = " + (int)PsqlIdStatus.SysError + ", psqldatum = NOW() WHERE [id] IN(" + VallaliaDbUtils.JoinCollection(ptIds, pConPg.ServerType) + ")");
								ptIds.Clear();
							}
						}
						if (ptIds.Count > 0)
						{
							VallaliaDataConnector.ExecuteNonQuery(pConPg,
								"UPDATE psqlid SET [status] = " + (int)PsqlIdStatus.SysError + ", psqldatum = NOW() WHERE [id] IN(" + VallaliaDbUtils.JoinCollection(ptIds, pConPg.ServerType) + ")");
							ptIds.Clear();
						}
					}
					// Same batching applied to the DELETE of queued psqlid rows.
					if (idstoDelete.Count > 0)
					{
						List<int> ids = new List<int>();
						foreach (int idToDel in idstoDelete)
						{
							ids.Add(idToDel);
							if (ids.Count > 500)
							{
								VallaliaDataConnector.ExecuteNonQuery(pConPg,
									"DELETE FROM psqlid WHERE [id] IN(" + VallaliaDbUtils.JoinCollection(ids, pConPg.ServerType) + ")");
								ids.Clear();
							}
						}
						if (ids.Count > 0)
						{
							VallaliaDataConnector.ExecuteNonQuery(pConPg,
								"DELETE FROM psqlid WHERE [id] IN(" + VallaliaDbUtils.JoinCollection(ids, pConPg.ServerType) + ")");
							ids.Clear();
						}
					}

					trans?.Commit();
				}

				// Read before the manager is disposed; maps each Buchungsart to the Zeitraum
				// numbers the manager adapted.
				adaptedBuchZrs = manager.GetAdaptedBuchungsartZr();
			}

			// OleDbConnectionPool freigeben?? dann kann AccessProgram starten							
			VallaliaConnectionPool.ReleaseOleDbPool();

			this.OnStatusChanged(new StatusChangedEventArgs("Automatische Gewinnverbuchung...", -2));
			// Runs only after the manager has been disposed and the OleDb pool released.
			ExportCalcAutoGewinnVb(export.Settings.VbMandant, adaptedBuchZrs, export.Settings.FibuActivationLockId != 0);

			// Marks the data as exported, so the check at the top rejects any repeat call.
			export.IsImportedExported = true;
			// A null text with -1 ends the progress status, as at the end of loading.
			this.OnStatusChanged(new StatusChangedEventArgs(null, -1));
		}

		/// <summary>
		/// Returns at once when automatic Gewinnverteilung is off. Each ZrGz period is run with
		/// ZrtmpGzIst and remembered; unless the Abschluss is Konzern, each ZrPr period is run with
		/// ZrtmpPrIst, and remembered ZrGz periods not in ZrPr are also run with ZrtmpPrIst.
		/// Example: ZrGz {1,2}, ZrPr {2} gives Gz for 1 and 2, Pr for 2, then Pr for 1.
		/// </summary>
		private void ExportCalcAutoGewinnVb(Mandant vbMandant, Dictionary<Buchungsarten, List<uint>> adaptedBuchZrs, bool isFibuActivationRun)
		{
			if (!vbMandant.Rechnungswesen.AutomatischeGewinnverteilung)
				return;

			// Periods already run as ZrGz; the ZrPr branch removes entries from it, and whatever
			// is left gets a ZrtmpPrIst run.
			List<uint> calcedEnZrs = new List<uint>();

			// Aktiv (ZrGz)
			{
				List<uint> abZrs;
				if (adaptedBuchZrs.TryGetValue(Buchungsarten.ZrGz, out abZrs) && abZrs.Count > 0)
				{
					foreach (uint zrIst in abZrs)
					{
						// Buchung der Gewinnverteilung ermitteln und ggfalls buchen
						using (Interop.Auswertungen.Fibu fibu = new Interop.Auswertungen.Fibu())
						{
							// A non-zero FibuActivationLockId in the caller makes each Fibu
							// instance ignore the Fibu run.
							if (isFibuActivationRun)
								fibu.IgnoreFibuRun = true;

							fibu.CheckBuchenGewinnverteilung(this.Laufwerk, vbMandant.Nummer, Interop.Auswertungen.Fibu.Buchungsbereiche.ZrtmpGzIst, (int)zrIst);
						}
						calcedEnZrs.Add(zrIst);
						// The OleDb pool is released after every period, not only once at the end.
						VallaliaConnectionPool.ReleaseOleDbPool();
					}
				}
			}

			// Kein Konzernabschluss dann Passiv (ZrPr)...
			if (vbMandant.Rechnungswesen.Abschluss != MandantAbschluss.Konzern)
			{
				// Aktiv (ZrPr)
				{
					List<uint> abZrs;
					if (adaptedBuchZrs.TryGetValue(Buchungsarten.ZrPr, out abZrs) && abZrs.Count > 0)
					{
						foreach (uint zrIst in abZrs)
						{
							// entfallene pt-Buchungen Typ ZrGz aus entsprechendem Zeitraum löschen,
							// falls berechnet wurde; denn jetzt wird Passiv gebucht
							calcedEnZrs.Remove(zrIst);

							// Buchung der Gewinnverteilung ermitteln und ggfalls buchen
							using (Interop.Auswertungen.Fibu fibu = new Interop.Auswertungen.Fibu())
							{
								if (isFibuActivationRun)
									fibu.IgnoreFibuRun = true;

								fibu.CheckBuchenGewinnverteilung(this.Laufwerk, vbMandant.Nummer, Interop.Auswertungen.Fibu.Buchungsbereiche.ZrtmpPrIst, (int)zrIst);
							}
							VallaliaConnectionPool.ReleaseOleDbPool();
						}
					}
				}

				// Gelöschte automatische Gewinneverteilungen für aktive Zeiträume anlegen, die nun Passiv sind
				foreach (uint calcedZr in calcedEnZrs)
				{
					// Buchung der Gewinnverteilung ermitteln und ggfalls buchen
					using (Interop.Auswertungen.Fibu fibu = new Interop.Auswertungen.Fibu())
					{
						// Reached only for ZrGz periods that had no ZrPr entry, so each of them is
						// also run with ZrtmpPrIst.
						if (isFibuActivationRun)
							fibu.IgnoreFibuRun = true;

						fibu.CheckBuchenGewinnverteilung(this.Laufwerk, vbMandant.Nummer, Interop.Auswertungen.Fibu.Buchungsbereiche.ZrtmpPrIst, (int)calcedZr);
					}
					VallaliaConnectionPool.ReleaseOleDbPool();
				}
			}
		}
		#endregion

		#region Import
		/// <summary>
		/// Ermittelt die Buchungen für archivierte und nicht archivierte Wirtschaftsjahre samt den Hauptmandantennamen, die bis einschließlich <see cref="Wjm.ExportSettings.Vorjahre"/>
		/// vor <see cref="Wjm.ExportSettings.WirtschaftsjahrId"/> liegen. 
		/// Hierbei werden nur die Wirtschaftsjahre berücksichtigt, die heruntergeladen sind.
		/// </summary>
		/// <param name="settings"></param>
		/// <returns></returns>
		/// <exception cref="System.ArgumentNullException">Wenn <see cref="Wjm.ExportSettings.WirtschaftsjahrId"/> &lt;= 0.</exception>
		/// <exception cref="System.ArgumentNullException">Wenn <see cref="Wjm.ExportSettings.Autosync"/> = <see cref="Vallalia.Stamm.MandantAutoSync.Off"/>.</exception>
		public AccessBuchungManager.ExportDatas LoadExportableBuchungen(ExportSettings settings)
		{
			// This overload opens its own pool and disposes it after loading; Export needs a pool
			// passed to it separately.
			if (settings == null)
				throw new ArgumentNullException(nameof(settings));

			using (VallaliaConnectionPool conPool = new VallaliaConnectionPool(Laufwerk))
			{
				return this.LoadExportableBuchungen(conPool, settings);
			}
		}

		/// <summary>
		/// Returns every Buchungscodes value whose integer is outside 3..7 and is neither 9 nor 36;
		/// e.g. 2 and 8 are kept, 5 and 9 are dropped.
		/// </summary>
		private static List<Buchungscodes> ExportableCodes()
		{
			List<Buchungscodes> codes = new List<Buchungscodes>();
			foreach (Buchungscodes item in Enum.GetValues(typeof(Buchungscodes)))
			{
				int code = (int)item;
				if ((code < 3 || code > 7) && code != 9 && code != 36)
					codes.Add(item);
			}
			return codes;
		}

		

		/// <summary>
		/// Ermittelt die Buchungen für archivierte und nicht archivierte Wirtschaftsjahre samt den Hauptmandantennamen, die bis einschließlich <see cref="Wjm.ExportSettings.Vorjahre"/> 
		/// vor <see cref="Wjm.ExportSettings.WirtschaftsjahrId"/> liegen. 
		/// Hierbei werden nur die Wirtschaftsjahre berücksichtigt, die heruntergeladen sind.
		/// </summary>
		/// <param name="settings"></param>
		/// <returns></returns>
		/// <exception cref="System.ArgumentNullException">Wenn <see cref="Wjm.ExportSettings.WirtschaftsjahrId"/> &lt;= 0.</exception>
		/// <exception cref="System.ArgumentNullException">Wenn <see cref="Wjm.ExportSettings.Autosync"/> = <see cref="Vallalia.Stamm.MandantAutoSync.Off"/>.</exception>
		[ReadWriteDbAccess]
		public AccessBuchungManager.ExportDatas LoadExportableBuchungen(VallaliaConnectionPool conPool, ExportSettings settings)
		{
			// Both arguments are required; settings is also filled with mandants and accounts
			// before any booking is loaded.
			if (conPool == null)
				throw new ArgumentNullException(nameof(conPool));
			if (settings == null)
				throw new ArgumentNullException(nameof(settings));

			// Adds the exportable codes to every BeforeLoadBuchungswerte event; attached below and
			// detached in finally, so only loads made during this call are filtered.
			void beforeLoadBuchungswerte(object sender, BeforeLoadBuchungswerteEventArgs zr)
			{
				zr.Buchungscodes.AddRange(ExportableCodes());
			}
			this.OnStatusChanged(new StatusChangedEventArgs("Lädt Mandanten...", -2));
			// On an abort the status is ended and an ExportDatas carrying the abort code is
			// returned; Export throws on such data.
			ImportExportAbortErrors abort = LoadSettingsMandanten(conPool, settings); // Mandanten Laden
			if (abort != ImportExportAbortErrors.None)
			{
				this.OnStatusChanged(new StatusChangedEventArgs(null, -1));
				return new AccessBuchungManager.ExportDatas(settings, abort);
			}
			// Without permission the ExportDatas is returned before anything is added to it.
			if (!IsImportExportMandant(settings))
				return new AccessBuchungManager.ExportDatas(settings, ImportExportAbortErrors.None); // Nicht berechtigt

			this.OnStatusChanged(new StatusChangedEventArgs("Lädt Mandantenstammdaten...", -2));
			LoadSettingsKonten(conPool, settings); // Kontenplan laden zu benötigten Mandanten			

			this.OnStatusChanged(new StatusChangedEventArgs("Lädt Buchungsstammdaten...", -2));
			AccessBuchungManager.ExportDatas export = new AccessBuchungManager.ExportDatas(settings, ImportExportAbortErrors.None);
			List<KeyValuePair<Stammdaten.Wirtschaftsjahr, Zeitraum>> wjs = new List<KeyValuePair<Stammdaten.Wirtschaftsjahr, Zeitraum>>(GetWirtschaftsjahre(settings, settings.WirtschaftsjahrId, settings.Vorjahre));
			// The psqlid objects are loaded once and reused for every Wirtschaftsjahr and
			// Herkunft.
			PsqlIdObjects psqlids = this.LoadPsqlIds(conPool, settings);
			try
			{
				this.BeforeLoadBuchungswerte += beforeLoadBuchungswerte;
				foreach (KeyValuePair<Stammdaten.Wirtschaftsjahr, Zeitraum> wj in wjs) //Wj und Zr). 
				{
					Stammdaten.Wirtschaftsjahr wjPg = wj.Key;
					Zeitraum zr = wj.Value;
					// Herkunft is used as a flag set: every value except None whose bit is set in
					// settings.Herkunft is processed.
					foreach (ExportHerkunft herk in Enum.GetValues(typeof(ExportHerkunft)))
					{
						if (herk != ExportHerkunft.None && (settings.Herkunft & herk) != 0)
						{
							BuchungBilanzTypen pgBuchungenTyp;
							BuchungswertKennzeichen kennzeichen;
							Buchungsarten buchArt;
							string herkText;
							// When GetExportHerkunftsDatas returns false, this Herkunft is skipped
							// without a warning.
							if (this.GetExportHerkunftsDatas(settings, herk, wj, out pgBuchungenTyp, out kennzeichen, out buchArt, out herkText))
							{
								// An unusable year adds a warning and skips only this Herkunft for
								// this year.
								if (!UseableExportWj(buchArt, wj))
								{
									export.AddWarning(ImportExportWarnings.Unidentified, null, "Zeitraum " + wj.Value.Nummer + " für " + pgBuchungenTyp.ToString() + " ist gesperrt " +
										"oder abweichende Beginn-/Endedatümer gegenüber dem vallalia.abschluss Wirtschaftsjahr.");
									continue;
								}
								BuchungswertKennzeichen[] kennzeichens = new BuchungswertKennzeichen[] { kennzeichen };
								// Berechnet and Pruefsaldo are always loaded together, whichever
								// of the two was requested.
								if (kennzeichen == BuchungswertKennzeichen.Berechnet || kennzeichen == BuchungswertKennzeichen.Pruefsaldo)
									kennzeichens = new BuchungswertKennzeichen[] { BuchungswertKennzeichen.Berechnet, BuchungswertKennzeichen.Pruefsaldo };

								this.OnStatusChanged(new StatusChangedEventArgs("Ermittelt für " + herkText + " für " + wjPg.Beginndatum.ToString("dd.MM.yyyy") + " - " +
									wjPg.Endedatum.ToString("dd.MM.yyyy") + " die Zuordnungen ...", -2));

								Dictionary<long, Dictionary<long, PsqlIdObject>> pgBuchungenPidObjects = psqlids.GetPgGueltige(zr.Nummer, buchArt);
								// For PL the ZrGz mappings are merged in; Dictionary.Add throws if
								// a key exists in both sets.
								if (buchArt == Buchungsarten.PL)
								{ // Hier alle ursprüngliche Buchungen laden(also auch die ZrTmp), damit nicht aufgehobene Buchungen auch aufgehoben werden
									Dictionary<long, Dictionary<long, PsqlIdObject>> zrtmps = psqlids.GetPgGueltige(zr.Nummer, Buchungsarten.ZrGz);
									foreach (long sate in zrtmps.Keys)
									{
										pgBuchungenPidObjects.Add(sate, zrtmps[sate]);
									}
								}

								this.OnStatusChanged(new StatusChangedEventArgs("Lädt die " + herkText + " für " + wjPg.Beginndatum.ToString("dd.MM.yyyy") + " - " +
									wjPg.Endedatum.ToString("dd.MM.yyyy") + " ...", -2));
								Dictionary<long, BuchungBilanz> pgBuchungen = this.LoadBuchungenBilanz<BuchungBilanz>(settings.PgMandant.Id, new long[] { wjPg.Id },
									DateTime.MinValue, DateTime.MinValue,
									pgBuchungenTyp, kennzeichens, true, false, null, System.Threading.CancellationToken.None);
								// Deleted PG bookings, keyed by the id that psqlid objects store
								// as PsqlId.
								Dictionary<long, BuchungBilanzBase> deleted = this.LoadExportDeletedBuchungen(settings.PgMandant.Id, wj, pgBuchungenTyp, kennzeichens);

								this.OnStatusChanged(new StatusChangedEventArgs("Lädt die " + herkText + " für " + wjPg.Beginndatum.ToString("dd.MM.yyyy") + " - " +
									wjPg.Endedatum.ToString("dd.MM.yyyy") + " (Vorprogramm) ...", -2));
								// Keyed by Buchungsart, then by the VB Erfassung number used in
								// the lookup below; for PL the ZrGz bookings are loaded as well.
								Dictionary<Buchungsarten, SortedDictionary<int, AccessBuchung>> vbBuchungen = new Dictionary<Buchungsarten, SortedDictionary<int, AccessBuchung>>
								{
									{ buchArt, LoadAccessBuchungen(conPool.GetMand(settings.VbMandant.Nummer, true), zr.Nummer, buchArt, false) }
								};
								if (buchArt == Buchungsarten.PL)
									vbBuchungen.Add(Buchungsarten.ZrGz, LoadAccessBuchungen(conPool.GetMand(settings.VbMandant.Nummer, true), zr.Nummer, Buchungsarten.ZrGz, false));

								if (deleted.Count > 0)
								{ // PsqlIds mit nicht vorhandenen PG-Buchungen können gelöscht werden.
									foreach (PsqlIdObject psqlidObj in psqlids.GetPsqlIdObjects(zr.Nummer, buchArt))
									{
										BuchungBilanzBase delB;
										// Mapping rows with PsqlId or Erfassung 0 are ignored. If
										// the VB booking still exists it becomes deletable with
										// its row; otherwise only rows already marked Deleted are
										// queued for removal.
										if (psqlidObj.PsqlId != 0 && psqlidObj.Erfassung != 0 && deleted.TryGetValue(psqlidObj.PsqlId, out delB))
										{
											SortedDictionary<int, AccessBuchung> buchs;
											AccessBuchung b;
											if (vbBuchungen.TryGetValue(psqlidObj.Buchungsart, out buchs) && buchs.TryGetValue(psqlidObj.Erfassung, out b))
											{
												export.AddDeletable(b, psqlidObj);
											}
											else if (psqlidObj.Status == PsqlIdStatus.Deleted) // Bei denen, die bereits als Deleted markiert wurden, ihre PsqlIds löschen
											{
												export.AddDeletableZuordnung(psqlidObj);
											}
										}
									}
								}

								this.OnStatusChanged(new StatusChangedEventArgs("Gleicht die " + herkText + " Buchungen für " + wjPg.Beginndatum.ToString("dd.MM.yyyy") + " - " +
									wjPg.Endedatum.ToString("dd.MM.yyyy") + " ab ...", -2));
								// A separate manager is opened for the comparison and passed to
								// every CheckExportable call.
								using (var manager = new BuchenExternManager(Laufwerk, settings.VbMandant.Nummer))
								{
									foreach (BuchungBilanz pgBuchung in pgBuchungen.Values)
									{
										// Bookings without parts are compared directly; otherwise
										// every part is turned into a main booking and calculated
										// first.
										if (pgBuchung.Teilbuchungen.Count == 0)
										{
											CheckExportable(conPool, pgBuchung, export, wj, buchArt, pgBuchungenPidObjects, vbBuchungen, manager);
										}
										else
										{
											List<BuchungBilanz>  pgBuchungParts = new List<BuchungBilanz>();
											bool errorParts = false;
											foreach (BuchungBilanzTeil teil in pgBuchung.Teilbuchungen)
											{
												BuchungBilanz iExportHBuchung = this.CreateExportHauptbuchung(teil);
												BuchungBilanzManager.BerechnungResults result;
												// The first failed part calculation adds a warning
												// and stops the loop, so none of that booking's
												// parts are linked or compared.
												if ((result = this.Berechnung(iExportHBuchung, wjPg.Endedatum)) != BuchungBilanzManager.BerechnungResults.Success)
												{
													var eco = new DescriptiveEnumConverter(typeof(BuchungBilanzManager.BerechnungResults));
													export.AddWarning(ImportExportWarnings.Calculation, pgBuchung, "Es ist ein Fehler bei der Berechnung der Teilbuchung aufgetreten: '" +
														eco.ConvertToString(result) + "' (WJ: " + wjPg.Beginndatum.ToString("dd.MM.yyyy") + " - " +
														wjPg.Endedatum.ToString("dd.MM.yyyy") + " Nr: " + pgBuchung.Nummer + ":" + teil.Nummer + ").");
													errorParts = true;
													break;
												}
												pgBuchungParts.Add(iExportHBuchung);
											}
											if (!errorParts)
											{
												foreach (BuchungBilanz iBch in pgBuchungParts)
												{
													//Hauptbuchung mit verlinken, damit dies mit geprüfft wird
													export.AddPartsToBase(pgBuchung, iBch);
													// Each part is compared like a normal booking, with
													// its base booking linked so Export can resolve it
													// later.
													CheckExportable(conPool, iBch, export, wj, buchArt, pgBuchungenPidObjects, vbBuchungen, manager);
												}
											}
										}
									}
									if (export.Settings.CanSyncGewinnverbuchung)
									{
										// Any CalculationGewinnverb warning in the whole export
										// clears all collected Gewinnverbuchungen, and continue
										// moves on to the next Herkunft.
										if (export.GetWarnings().ContainsKey(ImportExportWarnings.CalculationGewinnverb))
										{
											export.ClearGewinnverbuchungen();
											continue;//Einen Berechnungsfehler und Automatische Gewinnverbuchung -> resultiert in Fehlbuchung in VB
										}

										foreach (AccessBuchung owlBuchung in vbBuchungen[buchArt].Values)
										{
											if (owlBuchung.IsGewinnverbuchung)
											{
												AccessBuchung owlGewinnvbBuchung = null;
												// The first pending Gewinnverbuchung with the same
												// Buchungsart, Zeitraum and KontoNr takes over ErfNr
												// and Text. It counts as Changed when Betrag or
												// SollHaben differ, e.g. 100 Soll against 100 Haben.
												foreach (AccessBuchung owlBch in export.GetGewinnverbuchungen(false))
												{
													if (owlBch.Buchungsart == owlBuchung.Buchungsart &&
														owlBch.Zeitraum == owlBuchung.Zeitraum &&
														owlBch.KontoNr == owlBuchung.KontoNr)
													{
														owlBch.ErfNr = owlBuchung.ErfNr;
														owlBch.Text = owlBuchung.Text;
														owlBch.Changed = (owlBch.Betrag != owlBuchung.Betrag || owlBch.SollHaben != owlBuchung.SollHaben);
														owlGewinnvbBuchung = owlBch;
														break;
													}
												}
												string f;
												// A match that cannot sync back is removed, an
												// unchanged match is removed, and a VB
												// Gewinnverbuchung without a match is queued for
												// deletion in Export.
												if (owlGewinnvbBuchung != null && (!owlBuchung.CanSyncBackToVb(owlGewinnvbBuchung.PgBuchung, out f)))
												{
													// Fehlerhafte Gewinnverbuchungen VB auch löschen, damit mehrere Sync Ansätze dies auch dann beheben.
													export.RemoveGewinnverbuchung(false, owlGewinnvbBuchung);
												}
												else if (owlGewinnvbBuchung != null && !owlGewinnvbBuchung.Changed)
												{
													export.RemoveGewinnverbuchung(false, owlGewinnvbBuchung);
												}
												else if (owlGewinnvbBuchung == null)
												{
													export.AddGewinnverbuchung(true, owlBuchung);
												}
											}
										}
									}
								}
							}
						}
					}
				}

				// Ends the progress status after all years and Herkunft values.
				this.OnStatusChanged(new StatusChangedEventArgs(null, -1));
				return export;
			}
			finally
			{
				// Detaching in finally removes the code filter even when loading throws.
				this.BeforeLoadBuchungswerte -= beforeLoadBuchungswerte;
			}
		}
		#endregion
	}

}
