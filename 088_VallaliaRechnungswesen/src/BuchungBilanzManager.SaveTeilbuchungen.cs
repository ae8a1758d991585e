using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using Vallalia.ComponentModel;
using Vallalia.DALC;
using Vallalia.Data;
using Vallalia.BusinessObjects;
using System.Threading;
using System.Runtime;
using Vallalia.Fibu.Voranmeldung.Models;
using Vallalia.Portal.Communicator;
using System.Text.Json;

namespace Vallalia.Rechnungswesen
{
	public partial class BuchungBilanzManager : BuchungBilanzBaseManager, INotifyStatusChanged
	{
		internal void BuchungCheckStateUStVAPreferredDate(BuchungBilanzBase umb)
		{
			if (umb == null) throw new ArgumentNullException(nameof(umb));
			InvestigateUStVAPreferredDate(new BuchungBilanzBase[] { umb });
		}
		private long LoadMaxNummerForInsertTeilbuchung(BuchungBilanz hauptbuchung)
		{
			if (hauptbuchung == null) throw new ArgumentNullException(nameof(hauptbuchung));

			string strSql = string.Format("SELECT MAX(nummer) FROM {0} WHERE hauptbuchungid = {1} AND mandantid = {2} AND wirtschaftsjahrid = {3} AND typ = {4}",
				StandardFromList,
				hauptbuchung.Id, 
				hauptbuchung.MandantId,
				hauptbuchung.WirtschaftsjahrId,
				System.Convert.ToInt32(hauptbuchung.Typ));

			// Only Splittung postings count deleted rows toward the maximum. For every other type
			// deleted parts are ignored, so their numbers can be handed out again.
			if (hauptbuchung.Typ != BuchungBilanzTypen.Splittung) strSql += " AND geloescht = FALSE ";
			
			using DbDataReader rdr = Vallalia.Data.VallaliaDataConnector.ExecuteReader(Connection, strSql);
			// The maximum is read with GetLong, so the case where no matching part exists depends
			// on how GetLong handles a NULL aggregate. The 0 fallback covers only the case where
			// no row is returned at all.
			if (rdr.Read()) return rdr.GetLong(0);
			return 0;
		}

		/// <summary>
		/// Ermittelt das maximale erstelldatum oder geanaeddert Datum in den Buchungen
		/// </summary>
		/// <param name="mandantId">Die Id des Mandanten</param>
		/// <param name="wirtschaftsjahrId">Die Id des Wirtschaftsjahres</param>
		/// <returns>Maximales Datum von erstellt und geaendert in den Buchungen oder DateTime.MinValue, wenn es keine Buchungen gibt</returns>
		public DateTime LoadLastChangedDate(long mandantId, long wirtschaftsjahrId)
		{
			if (mandantId <= 0) throw new ArgumentException("Keine oder ungültige Mandanten-Id angegeben.", nameof(mandantId));
			if (wirtschaftsjahrId <= 0) throw new ArgumentException("Keine oder ungültige Wirtschaftsjahr-Id angegeben.", nameof(wirtschaftsjahrId));

			DateTime erg = DateTime.MinValue;

			string strSql = "SELECT MAX(erstelltam), MAX(geaendertam) FROM " + StandardFromList + " WHERE mandantid = " + mandantId +
				" AND wirtschaftsjahrid = " + wirtschaftsjahrId;
			using (DbDataReader rdr = Vallalia.Data.VallaliaDataConnector.ExecuteReader(Connection, strSql))
			{
				if (rdr.Read())
				{
					// A NULL in either MAX column counts as DateTime.MinValue.
					// DateTime.MinValue is also returned when no row is read.
					DateTime erst = rdr.IsDBNull(0) ? DateTime.MinValue : rdr.GetDateTime(0);
					DateTime aend = rdr.IsDBNull(1) ? DateTime.MinValue : rdr.GetDateTime(1);
					erg = erst > aend ? erst : aend;
				}
			}
			return erg;
		}

		/// <summary>
		/// Liefert das letzte Änderungsdatum und den Benutzer der die Daten zuletzt geändert/erstellt hat
		/// </summary>
		/// <param name="wirtschaftsjahrId">Die Id des Wirtschaftsjahres</param>
		/// <param name="typ">Die Art der Buchungen (Normal/Original/Splittung)</param>
		/// <param name="bis">Optionales Datum bis wann die letzte Änderung von Interesse ist (Letzte vorheriger Monat)</param>
		/// <param name="cancellationToken">Cancel-Objekt</param>
		/// <returns>Letztes Datum und der Benutzer oder NULL wenn keine Daten vorhanden sind.</returns>
		[Obsolete("Überladung ohne mandantid verwenden")]
		public (DateTime am, string von)? LoadLastChanged(long mandantId, long wirtschaftsjahrId, BuchungBilanzTypen typ, DateTime? bis, CancellationToken cancellationToken = default)
			=> LoadLastChanged(wirtschaftsjahrId, typ, bis, cancellationToken);

		/// <summary>
		/// Liefert das letzte Änderungsdatum und den Benutzer der die Daten zuletzt geändert/erstellt hat
		/// </summary>
		/// <param name="wirtschaftsjahrId">Die Id des Wirtschaftsjahres</param>
		/// <param name="typ">Die Art der Buchungen (Normal/Original/Splittung)</param>
		/// <param name="bis">Optionales Datum bis wann die letzte Änderung von Interesse ist (Letzte vorheriger Monat)</param>
		/// <param name="cancellationToken">Cancel-Objekt</param>
		/// <returns>Letztes Datum und der Benutzer oder NULL wenn keine Daten vorhanden sind.</returns>
		public (DateTime am, string von)? LoadLastChanged(long wirtschaftsjahrId, BuchungBilanzTypen typ, DateTime? bis, CancellationToken cancellationToken = default)
		{
			if (wirtschaftsjahrId <= 0) throw new ArgumentException("Keine oder ungültige Wirtschaftsjahr-Id angegeben.", nameof(wirtschaftsjahrId));

			(DateTime am, string von)? ret = null;

			const string sqlTemplate = @"
SELECT 
(CASE WHEN geaendertam > erstelltam THEN geaendertam ELSE erstelltam END) AS am,
(CASE WHEN geaendertam > erstelltam THEN geaendertvon ELSE erstelltvon END) AS von
FROM buchungbilanzbase
WHERE  {0} AND typ = {1}
ORDER BY (CASE WHEN geaendertam > erstelltam THEN geaendertam ELSE erstelltam END) DESC
LIMIT 1";
			// The template already names buchungbilanzbase and adds a type filter. The Zeitraum
			// clause restricts to the fiscal year and to changes up to bis, with MinValue passed
			// when bis is not given.
			string sql = string.Format(sqlTemplate, SqlBuchungZeitraum(Connection.ServerType, "", BuchungSearchDates.GeanderetOderErstelltAm, new[] { wirtschaftsjahrId },
				default(SqlBuchungZeitraumParamFlags), DateTime.MinValue, bis ?? DateTime.MinValue), (int)typ);

			try
			{
				using (DbCommand cmd = CreateCommand(sql, cancellationToken))
				using (DbDataReader rdr = cmd.ExecuteReader())
				{
					if (rdr.Read())
					{
						// The newest row wins by the later of its created and changed times,
						// together with the user belonging to that same time.
						ret = (rdr.GetDateTime(0), rdr.GetString(1));
					}
				}

				//ggf. Username ermitteln
				if (ret != null)
				{
					// The user Id is shown by display name when a user is found, otherwise the raw
					// stored value is kept.
					ret = (ret.Value.am, Pool.GetUserFromUserId(ret.Value.von)?.DisplayName ?? ret.Value.von);
				}
			}
			catch when (cancellationToken.IsCancellationRequested)
			{
				throw new OperationCanceledException(cancellationToken);
			}

			return ret;
		}

		/// <summary>
		/// Speichert die Teilbuchungen einer Teilung
		/// </summary>
		/// <param name="umb">Die Buchung</param>
		/// <param name="optionalIsActiveUStVASecondCallback">Optionaler Callback, um den Zustand von completed of UStVA-Second prüfen zu können.</param>
		/// <param name="newTeile">Die neu eingefügten Teile</param>
		/// <param name="deletedTeile">Die neu gelöschten Teile</param>
		private void SaveBuchungBilanzTeilbuchungen(BuchungBilanz umb, Func<long, short, bool> optionalIsActiveUStVASecondCallback,
			out HashSet<BuchungBilanzTeil> newTeile, out HashSet<BuchungBilanzTeil> deletedTeile, CancellationToken cancellationToken)
		{
			if (umb == null) throw new ArgumentNullException(nameof(umb));

			newTeile = new HashSet<BuchungBilanzTeil>();
			deletedTeile = new HashSet<BuchungBilanzTeil>();
			var existingIds = new List<long>();
			var oposRemovings = new Dictionary<long, BuchungBilanzBase>();

			foreach (BuchungBilanzTeil teil in umb.TeilbuchungenAll)
			{
				cancellationToken.ThrowIfCancellationRequested();

				if (teil.Geloescht)
				{
					if (teil.Id > 0)
					{
						deletedTeile.Add(teil);
						base.UpdateExisting(teil);

						// Open-item entries are removed only for deleted parts that do not have
						// IgnoreOpos set. Dictionary.Add throws if the same part Id appears twice
						// among the deleted parts.
						if (!teil.ZusatzInfo.IgnoreOpos) // wenn die Teilbuchung bereits offen war, nicht löschen
						{
							oposRemovings.Add(teil.Id, teil);
						}
					}
				}
				else
				{
					if (teil.Id > 0)
					{
						existingIds.Add(teil.Id);
					}
				}
			}

			if (oposRemovings.Count > 0)
			{
				// Open items for all deleted parts are handled in one call before any insert or
				// update of the remaining parts.
				SaveBuchungOpos(umb.MandantId, umb.WirtschaftsjahrId, oposRemovings, false, true, null, cancellationToken);
			}

			Dictionary<long, Dictionary<BuchungBilZusatzBetraege, BuchungBilanzZusatzBetr>> allZusaetze = new Dictionary<long, Dictionary<BuchungBilZusatzBetraege, BuchungBilanzZusatzBetr>>();
			// Extra amounts are loaded in one batch only for parts that already exist. New parts
			// pass bNew = true and never look them up.
			if (existingIds.Count > 0)
			{
				allZusaetze = LoadBilanzZusatzbetraege(existingIds, cancellationToken);
			}

			long? nextNummer = null;
			foreach (BuchungBilanzTeil teil in umb.TeilbuchungenAll)
			{
				cancellationToken.ThrowIfCancellationRequested();

				if (teil.Geloescht) continue;

				// A new part must not bring its own number, because the number is assigned below
				// from the database maximum.
				if ((teil.Id == 0) && (teil.Nummer != 0))
					throw new ArgumentException("Eine neue Teilbuchung kann noch keine Nummer haben.", nameof(umb));
				if ((teil.Id == 0) && (teil.HauptbuchungSplittId > 0) && (teil.HauptbuchungSplittId == teil.HauptBuchungId))
					throw new ArgumentException("Die Teilbuchung hat die gleiche Haupt-Id und Splitt-Id gesetzt.", nameof(umb));
				SaveBuchungBilanzCheckStates(teil, optionalIsActiveUStVASecondCallback, cancellationToken);
				bool newBuchung = false;
				if (teil.Id == 0)
				{
					newTeile.Add(teil);

					if (nextNummer == null)
						nextNummer = LoadMaxNummerForInsertTeilbuchung(umb);

					// Numbering starts one past the highest existing number for this main posting,
					// read once and then counted up locally, so several new parts in one save get
					// consecutive numbers. Example: stored maximum 4, three new parts get 5, 6 and
					// 7.
					nextNummer = nextNummer.Value + 1; // erstmal vorsorglich auf die nächste Nummer gehen
					teil.Nummer = nextNummer.Value;

					try
					{
						base.InsertNew(teil);
					}
					catch
					{
						// vielleicht eine falsche Nummer gehabt, dann noch einmal LaodMaxNummer, wenn trotzdem Fehler entsteht, dann raduz
						nextNummer = LoadMaxNummerForInsertTeilbuchung(umb) + 1; // wenn das schon wieder schief geht, dann eben nicht
						teil.Nummer = nextNummer.Value;
						base.InsertNew(teil);
					}
					newBuchung = true;
				}
				else if (teil.ChangedDatas)
				{
					// The correction counter is raised before the update.
					// SaveBuchungBilanzZusatzbetraege copies it onto every extra amount of this
					// part, so amounts written in this pass carry the new counter.
					teil.KorrekturZaehler++; // neuen Offset füer die ZusatzBetraege erzeugen
					base.UpdateExisting(teil);
				}

				SaveBuchungBilanzZusatzbetraege(teil.ZusatzBetraege, newBuchung, allZusaetze, cancellationToken);
			}

			// Except for Splittung, part numbers are rewritten to run gap-free from 1 in their
			// current order. Example: parts numbered 2, 5 and 7 become 1, 2 and 3, and only parts
			// whose number changed are updated.
			if (umb.Typ != BuchungBilanzTypen.Splittung)
			{ // Nummerierung im Nachhinein prüfen
				List<BuchungBilanzTeil> teilArr = new List<BuchungBilanzTeil>(umb.Teilbuchungen);
				teilArr.Sort((x, y) => x.Nummer.CompareTo(y.Nummer));
				int i = 1;
				foreach (BuchungBilanzTeil teil in teilArr)
				{
					if (teil.Nummer != i)
					{
						teil.Nummer = i;
						base.UpdateExisting(teil);
					}
					i++;
				}
			}
		}


		private void SaveMultiBuchungen(IEnumerable<BuchungMulti> multis, CancellationToken cancellationToken)
		{
			if (multis == null) throw new ArgumentNullException(nameof(multis));

			List<BuchungBilanz> buchungen = new List<BuchungBilanz>();
			Dictionary<BuchungMulti, object> changedMultis = new Dictionary<BuchungMulti, object>();
			foreach (BuchungMulti multi in multis)
			{
				// A group is saved when its main or sub posting has changed. Both postings are
				// checked on their own, and changedMultis only ensures each group is written once.
				if (multi.BuchungHaupt != null)
				{ // Die eigentlichen Buchungen immer prüfen. Wenn Sie von selbst geändert wurden, Stellvertreter nehmen (ein neuer Codedurchlauf oder Duplizierung)
					if (multi.BuchungHaupt.Changed)
					{
						buchungen.Add(multi.BuchungHaupt);
						if (!changedMultis.ContainsKey(multi))
						{ // eigene Daten immer sichern, auch wenn nur Haupt/Unter geändert wurden
							changedMultis.Add(multi, null);
						}
					}
				}

				if (multi.BuchungUnter != null)
				{ // Die eigentlichen Buchungen immer prüfen. Wenn Sie von selbst geändert wurden, Stellvertreter nehmen (ein neuer Codedurchlauf oder Duplizierung)
					if (multi.BuchungUnter.Changed)
					{
						buchungen.Add(multi.BuchungUnter);
						if (!changedMultis.ContainsKey(multi))
						{ // eigene Daten immer sichern, auch wenn nur Haupt/Unter geändert wurden
							changedMultis.Add(multi, null);
						}
					}
				}
			}

			if (buchungen.Count == 0) return;


			BuchungMultiBaseManager multiManager = Pool.GetManager<BuchungMultiBaseManager>();
			// The postings are saved and calculated before the groups, so new group rows can refer
			// to posting Ids that were assigned in this transaction. Commit is skipped when
			// StartTransaction returns null.
			using (DbTransaction? trans = StartTransaction())
			{
				SaveBuchungBilanz(buchungen, CalculationActions.None, false, cancellationToken);
				cancellationToken.ThrowIfCancellationRequested();
				CheckDoCalculation(buchungen, CalculationActions.None);
				cancellationToken.ThrowIfCancellationRequested();

				foreach (BuchungMulti multi in changedMultis.Keys)
				{
					cancellationToken.ThrowIfCancellationRequested();

					if (multi.Id == 0)
					{
						multiManager.InsertNew(multi);
					}
					else if (multi.Changed)
					{
						multiManager.UpdateExisting(multi);
					}
				}

				if(trans != null) trans.Commit();
			}
		}

		/// <summary>
		/// Lädt alle Zusatzbeträge passend zu den Buchungsids
		/// </summary>
		/// <param name="buchungsIds">Die IDs der Buchungen</param>
		/// <param name="cancellationToken">Cancel-Objekt</param>
		/// <returns>(BuchungsId, (ZusatzBetrId, Zusatzbetrag))</returns>
		private Dictionary<long, Dictionary<BuchungBilZusatzBetraege, BuchungBilanzZusatzBetr>> LoadBilanzZusatzbetraege(IEnumerable<long> buchungsIds, CancellationToken cancellationToken)
		{
			try
			{
				Dictionary<long, Dictionary<BuchungBilZusatzBetraege, BuchungBilanzZusatzBetr>> ret = new Dictionary<long, Dictionary<BuchungBilZusatzBetraege, BuchungBilanzZusatzBetr>>();

				List<long> buchungIdList = new List<long>(buchungsIds ?? Array.Empty<long>());

				if (buchungIdList.Count == 0) return ret;

				do
				{
					cancellationToken.ThrowIfCancellationRequested();

					// Ids are queried in blocks of at most 2000 per ANY(@ids) array. Example: 4500
					// Ids take three queries of 2000, 2000 and 500.
					int count = Math.Min(2000, buchungIdList.Count);
					List<long> holeIds = buchungIdList.GetRange(0, count);
					buchungIdList.RemoveRange(0, count);

					string strSql = "SELECT " + BuchungBilanzZusatzBetrManager.StandardFieldList + " FROM " +
						BuchungBilanzZusatzBetrManager.StandardFromList + " WHERE buchungid = ANY(@ids) ";

					using DbCommand cmd = CreateCommand(strSql, cancellationToken);
					cmd.AddArrayParameter(DbType.Int64, "@ids", ParameterDirection.Input).Value = holeIds.ToArray();
					using DbDataReader rdr = cmd.ExecuteReader();

					while (rdr.Read())
					{
						BuchungBilanzZusatzBetr zusatzBetr = new BuchungBilanzZusatzBetr();
						BuchungBilanzZusatzBetrManager.LoadFromReader(rdr, zusatzBetr, 0);
						zusatzBetr.Changed = false;

						if (!ret.TryGetValue(zusatzBetr.BuchungId, out var dic))
						{
							dic = new Dictionary<BuchungBilZusatzBetraege, BuchungBilanzZusatzBetr>();
							ret.Add(zusatzBetr.BuchungId, dic);
						}
						// If several stored rows share a posting and type, only the first one read
						// is kept. Which one that is follows the reader's row order.
						if (!dic.ContainsKey(zusatzBetr.Typ))
						{
							dic.Add(zusatzBetr.Typ, zusatzBetr);
						}
					}
				} while (buchungIdList.Count > 0);

				return ret;
			}
			catch when (cancellationToken.IsCancellationRequested)
			{
				throw new OperationCanceledException(cancellationToken);
			}
		}

		/// <summary>
		/// Speichert die Zusatzbeträge einer Buchung
		/// </summary>
		/// <param name="betraege">Die Zusatzbeträge</param>
		/// <param name="existingZusaetze">Liste der bereits existierenden Zusätze</param>
		private void SaveBuchungBilanzZusatzbetraege(BuchungBilanzZusatzBetraege betraege, bool bNew, Dictionary<long, Dictionary<BuchungBilZusatzBetraege, BuchungBilanzZusatzBetr>> existingZusaetze, CancellationToken cancellationToken)
		{
			if (betraege == null) throw new ArgumentNullException(nameof(betraege));

			var saveIds = new List<long>(); // ids der gespeicherte ZusatzBetr's
			Dictionary<BuchungBilZusatzBetraege, BuchungBilanzZusatzBetr> dbZusaetze = new Dictionary<BuchungBilZusatzBetraege, BuchungBilanzZusatzBetr>();
			if (!bNew)
			{
				if (existingZusaetze == null)
				{
					existingZusaetze = LoadBilanzZusatzbetraege(new[] { betraege.Buchung.Id }, cancellationToken);
				}

				// A posting with no stored extra amounts gets an empty map, so every amount in the
				// loop counts as unmatched.
				if (!existingZusaetze.TryGetValue(betraege.Buchung.Id, out dbZusaetze))
				{
					dbZusaetze = new Dictionary<BuchungBilZusatzBetraege, BuchungBilanzZusatzBetr>();
				}
			}

			BuchungBilanzZusatzBetrManager zusatzBetrMan = GetManager<BuchungBilanzZusatzBetrManager>();
			foreach (BuchungBilanzZusatzBetr zusatz in betraege.GetAllZusaetze())
			{
				cancellationToken.ThrowIfCancellationRequested();
				// Every extra amount takes over the posting's current correction counter,
				// including ones that are being deleted.
				zusatz.KorrekturZaehlerBuchung = betraege.Buchung.KorrekturZaehler;
				if (zusatz.Geloescht)
				{
					if (zusatz.Id > 0)
					{
						// A deleted extra amount whose type already exists in the database marks
						// that stored row as deleted with the new counter instead of removing it.
						// Only when no stored row of that type exists is the row removed outright.
						if (dbZusaetze.TryGetValue(zusatz.Typ, out var data))
						{ // wenn die Id geloescht wird, muss noch der gleiche ZusatzBetrag mit Typ besorgt werden
							data.Geloescht = true;
							data.KorrekturZaehlerBuchung = zusatz.KorrekturZaehlerBuchung;
							zusatzBetrMan.UpdateExisting(data);
						}
						else
						{
							zusatzBetrMan.RemoveExisting(zusatz);
						}
					}
				}
				else if (zusatz.Id == 0)
				{
					// A new extra amount whose type is already stored reuses the stored Id. It is
					// only written when the stored row is marked deleted or its values differ, and
					// the type is taken out of dbZusaetze so the cleanup below leaves it alone.
					if (!dbZusaetze.TryGetValue(zusatz.Typ, out var data))
					{
						zusatzBetrMan.InsertNew(zusatz);
					}
					else
					{
						dbZusaetze.Remove(zusatz.Typ);
						zusatz.Id = data.Id;
						if (data.Geloescht || !BuchungBilanzZusatzBetr.BaseObjectEquals(zusatz, data))
						{
							zusatzBetrMan.UpdateExisting(zusatz);
						}
					}
				}
				else if (zusatz.Changed)
				{
					zusatzBetrMan.UpdateExisting(zusatz);
				}
				saveIds.Add(zusatz.Id);
				zusatz.Changed = false;
			}

			// Stored, not-deleted extra amounts of this posting that were neither saved nor
			// matched in this pass are removed. This covers rows the caller never loaded but that
			// share the posting.
			foreach (BuchungBilanzZusatzBetr zusatz in dbZusaetze.Values)
			{ // Müssen wir noch die nicht geladenen Ids mit dem gleichen Typ löschen
				if (zusatz.Geloescht) continue;

				if (!saveIds.Contains(zusatz.Id))
				{
					zusatzBetrMan.RemoveExisting(zusatz);
				}
			}
		}

		private void RemoveBuchungAbstimmkennzeichen(IEnumerable<BuchungBilanz> buchungen, bool removingBuchungen)
		{
			if (buchungen == null) throw new ArgumentNullException(nameof(buchungen));

			Dictionary<long, Dictionary<long, Dictionary<long, BuchungBilanzBase>>> allBuchungen = new Dictionary<long, Dictionary<long, Dictionary<long, BuchungBilanzBase>>>(); // (buchungsids (BuchungId, BuchungBase)) pro JahrId pro MandantId

			foreach (BuchungBilanz buchung in buchungen)
			{
				Dictionary<long, Dictionary<long, BuchungBilanzBase>> dicJahr;
				if (!allBuchungen.TryGetValue(buchung.MandantId, out dicJahr))
				{
					dicJahr = new Dictionary<long, Dictionary<long, BuchungBilanzBase>>();
					allBuchungen.Add(buchung.MandantId, dicJahr);
				}

				Dictionary<long, BuchungBilanzBase> dicBuchungsids;
				if (!dicJahr.TryGetValue(buchung.WirtschaftsjahrId, out dicBuchungsids))
				{
					dicBuchungsids = new Dictionary<long, BuchungBilanzBase>();
					dicJahr.Add(buchung.WirtschaftsjahrId, dicBuchungsids);
				}

				// When postings are being removed, their reconciliation marks are always dropped.
				// Otherwise IgnoreAbstimmkennzeichen keeps the marks. A duplicate Id within one
				// client and year makes Add throw.
				if (removingBuchungen || !buchung.ZusatzInfo.IgnoreAbstimmkennzeichen)
				{
					dicBuchungsids.Add(buchung.Id, buchung);
				}

				foreach (BuchungBilanzTeil teil in buchung.TeilbuchungenAll)
				{
					// Parts without an Id have never been stored, so they cannot have
					// reconciliation marks yet.
					if (teil.Id == 0) continue;

					if (removingBuchungen || !teil.ZusatzInfo.IgnoreAbstimmkennzeichen)
					{
						dicBuchungsids.Add(teil.Id, teil);
					}
				}
			}

			if (allBuchungen.Count == 0) return;

			foreach (long mandId in allBuchungen.Keys)
			{
				foreach (long wjId in allBuchungen[mandId].Keys)
				{
					if (allBuchungen[mandId][wjId].Count > 0)
					{
						RemoveBuchungAbstimmkennzeichen(mandId, wjId, allBuchungen[mandId][wjId]);
					}
				}
			}
		}

		private void RemoveBuchungAbstimmkennzeichen(long mandId, long wjId, Dictionary<long, BuchungBilanzBase> buchungen)
		{
			if (buchungen == null) throw new ArgumentNullException(nameof(buchungen));

			Dictionary<long, KontenAbstimmung> abst = GetManager<KontenAbstimmungManager>().LoadAbstimmungen<KontenAbstimmung>(mandId, wjId, buchungen.Keys);

			List<KontenAbstimmung> delAbsts = new List<KontenAbstimmung>();
			foreach (KontenAbstimmung absti in abst.Values)
			{
				// Only reconciliations whose BuchungId is one of the given postings are deleted,
				// whatever the loader returns beyond that.
				if (buchungen.ContainsKey(absti.BuchungId))
				{
					delAbsts.Add(absti);
				}
			}

			if (delAbsts.Count > 0)
			{
				GetManager<KontenAbstimmungManager>().DeleteAbstimmungen(delAbsts);
			}
		}

		private void SaveBuchungSteuerabgrenzungsbuchungverbund(IEnumerable<BuchungBilanz> buchungen, bool removingBuchungen, CancellationToken cancellationToken)
		{
			if (buchungen == null) throw new ArgumentNullException(nameof(buchungen));

			Dictionary<(long, long, bool), Dictionary<long, BuchungBilanzBase>> allBuchungen = new Dictionary<(long, long, bool), Dictionary<long, BuchungBilanzBase>>(); // (buchungsids (BuchungId, BuchungBase)) pro JahrId pro MandantId

			foreach (BuchungBilanz buchung in buchungen)
			{
				// Only bookkeeping postings take part in the tax deferral groups. Parts are grouped
				// by client, year and a removal flag, so a deleted part of a saved posting takes
				// the removal path on its own.
				if (buchung.Typ == BuchungBilanzTypen.Finanzbuchhaltung)
				{
					if (!allBuchungen.TryGetValue((buchung.MandantId, buchung.WirtschaftsjahrId, removingBuchungen), out var dicBuchungen))
					{
						allBuchungen.Add((buchung.MandantId, buchung.WirtschaftsjahrId, removingBuchungen), dicBuchungen = new Dictionary<long, BuchungBilanzBase>());
					}

					dicBuchungen.Add(buchung.Id, buchung);

					foreach (BuchungBilanzTeil teil in buchung.TeilbuchungenAll)
					{
						if (teil.Id == 0) continue;

						if (!allBuchungen.TryGetValue((teil.MandantId, teil.WirtschaftsjahrId, removingBuchungen || teil.Geloescht), out var dicBuchungenTeil))
						{
							allBuchungen.Add((teil.MandantId, teil.WirtschaftsjahrId, removingBuchungen || teil.Geloescht), dicBuchungenTeil = new Dictionary<long, BuchungBilanzBase>());
						}

						dicBuchungenTeil.Add(teil.Id, teil);
					}
				}
			}

			if (allBuchungen.Count == 0) return;

			foreach (var t in allBuchungen.Keys)
			{
				if (allBuchungen[t].Count > 0)
				{
					SaveBuchungSteuerabgrenzungsbuchungverbund(allBuchungen[t], t.Item3, cancellationToken);
				}
			}
		}

		private void SaveBuchungSteuerabgrenzungsbuchungverbund(Dictionary<long, BuchungBilanzBase> buchungen, bool removingBuchungen, CancellationToken cancellationToken)
		{
			if (buchungen == null) throw new ArgumentNullException(nameof(buchungen));
			if (buchungen.Count == 0) return;

			try
			{
				if (removingBuchungen)
				{ // Die dazugehörigen Einträge löschen
					List<long> bIdsList = new List<long>(buchungen.Keys);

					// Ids are queried in blocks of 2000, and each block searches both the
					// main-posting side and the sub-posting side of a link.
					do
					{ // MultiBase hat nur zwei Überladungen des IN(), daher muss hier gesplittet werden
						cancellationToken.ThrowIfCancellationRequested();

						int count = Math.Min(bIdsList.Count, 2000);
						List<long> holeIds = bIdsList.GetRange(0, count);
						bIdsList.RemoveRange(0, count);

						HashSet<long> delIds = new HashSet<long>();
						string strSqlAbgren = $@" 
SELECT id FROM {BuchungMultiBaseManager.StandardFromList} WHERE geloescht = FALSE AND art = {(int)BuchungMultiArt.Steuerabgrenzung} AND buchunghauptid IN ({VallaliaDbUtils.JoinCollection(holeIds)})
UNION
SELECT id FROM {BuchungMultiBaseManager.StandardFromList} WHERE geloescht = FALSE AND art = {(int)BuchungMultiArt.Steuerabgrenzung} AND buchungunterid IN ({VallaliaDbUtils.JoinCollection(holeIds)}) 
";
						using (DbCommand cmd = CreateCommand(strSqlAbgren, cancellationToken))
						using (DbDataReader rdr = cmd.ExecuteReader())
						{
							while (rdr.Read())
							{
								long delId = rdr.GetLong(0);
								if (!delIds.Contains(delId)) delIds.Add(delId);
							}
						}

						delIds.ToList().ForEach(delId => GetManager<BuchungMultiBaseManager>().RemoveExisting(delId));
					} while (bIdsList.Count > 0);
				}
				else
				{ // Bei Inserts/Updates schauen, ob eine Splittung vorliegt, die gespeichert werden muss (wenn der Anwender zwei Buchungen auswählt, auseinander legt, zusammenführt und speichert geht das über das einfache WENN nicht)
					foreach (IBuchung buch in buchungen.Values.OfType<IBuchung>())
					{
						cancellationToken.ThrowIfCancellationRequested();

						// Only deferral postings (tax taken out and put back in) with a triggering
						// posting set are linked. The triggering posting must already have a
						// database Id, because it is stored as the main posting of the link.
						if (buch.Buchungscode == Buchungscodes.SteuerabgrenzungAusbuchung || buch.Buchungscode == Buchungscodes.SteuerabgrenzungEinbuchung)
						{
							if (buch.ZusatzInfo.IsSteuerabgrenzungFor != null)
							{
								if (buch.ZusatzInfo.IsSteuerabgrenzungFor.Id == 0)
									throw new ArgumentException("Setzen des Abgrenzungsverbundes nicht möglich, auslösende Buchung hat noch keine Db-Id");

								BuchungMultiBase? buchungMult = null;
								string strSqlBuchungMulti = $@"SELECT {BuchungMultiBaseManager.StandardFieldList} FROM {BuchungMultiBaseManager.StandardFromList} WHERE geloescht = FALSE AND art = {(int)BuchungMultiArt.Steuerabgrenzung} AND buchungunterid = {buch.Id}";
								using (DbCommand cmd = CreateCommand(strSqlBuchungMulti, cancellationToken))
								using (DbDataReader rdr = cmd.ExecuteReader())
								{
									if (rdr.Read())
									{
										buchungMult = new BuchungMultiBase();
										((System.ComponentModel.ISupportInitialize)buchungMult).BeginInit();
										BuchungMultiBaseManager.LoadFromReader(rdr, buchungMult);
										((System.ComponentModel.ISupportInitialize)buchungMult).EndInit();
									}
								}

								// When this sub posting has no active deferral link yet, a new
								// link is inserted. An existing link is updated only if changing
								// the main Id marks it as changed.
								if (buchungMult == null)
								{
									buchungMult = new BuchungMultiBase();
								}

								buchungMult.Art = BuchungMultiArt.Steuerabgrenzung;
								buchungMult.BuchungHauptId = buch.ZusatzInfo.IsSteuerabgrenzungFor.Id;
								buchungMult.BuchungUnterId = buch.Id;
								if (buchungMult.Id == 0)
									GetManager<BuchungMultiBaseManager>().InsertNew(buchungMult);
								else if (buchungMult.Changed)
									GetManager<BuchungMultiBaseManager>().UpdateExisting(buchungMult);
							}
						}
					}
				}
			}
			catch when (cancellationToken.IsCancellationRequested)
			{
				throw new OperationCanceledException(cancellationToken);
			}
		}
	}
}
