using Vallalia.Common;
using Vallalia.Data;
using Vallalia.Stamm;
using DrariRia;
using Vallalia.Util;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.ComponentModel;

namespace Vallalia.Kanzlei.Laufzettel
{
	/// <summary>
	/// Manager-Klasse für Objekte mit der Abstraktion <see cref="LaufzettelBase"/>.
	/// </summary>
	public class LaufzettelManager : LaufzettelBaseManager
	{
		/// <summary>
		/// Parametrisierter Konstruktor.
		/// </summary>
		/// <param name="laufwerk">Laufwerksbuchstabe des Laufwerks, auf dem der Kanzleimanager laufen soll.</param>
		public LaufzettelManager(string laufwerk) :
			base(laufwerk)
		{
		}

		/// <summary>
		/// Initialisiert eine neue Instanz der <see cref="LaufzettelManager"/> Klasse.
		/// </summary>
		/// <param name="pool"><see cref="ManagerPool"/>, mit der <see cref="Manager"/> ihre Verbindung teilt.</param>
		public LaufzettelManager(ManagerPool pool) :
			base(pool)
		{
		}

		/// <summary>
		/// Initialisiert eine neue Instanz der <see cref="LaufzettelManager"/> Klasse.
		/// </summary>
		/// <param name="laufwerk">Laufwerksbuchstabe des Laufwerks, auf dem der Kanzleimanager laufen soll.</param>
		/// <param name="connection">Datenbankverbindung, welche die Objekte der Manager-Klasse verwenden sollen.</param>
		[Obsolete("Wenn möglich, den Konstruktor mit ManagerPool oder Laufwerk verwenden.")]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public LaufzettelManager(string laufwerk, VallaliaDbConnection connection) :
			base(laufwerk, connection)
		{
		}

		/// <summary>
		/// Lädt eine Liste von Laufzetteln, die mit den angegebenen IDs der SB-Gruppen übereinstimmen.
		/// </summary>
		/// <typeparam name="T">Typ, in den die geladenen Nachbildungsobjekte konvertiert werden. Kann <see cref="LaufzettelBase"/> oder eine ableitende Klasse sein.</typeparam>
		/// <param name="sbIds"><see cref="IEnumerable{T}"/> der Sachbearbeiter, für welche die SB-Gruppen-Berechtigungen gelten sollen.</param>
		/// <param name="status"><see cref="IEnumerable{T}"/> der Status, die gelten sollen.</param>
		/// <returns>Ein <see cref="Dictionary{T}"/> aus der ID des Objektes und dem Objekt.</returns>
		public Dictionary<long, T> LoadListLaufzettel<T>(IEnumerable<long> sbIds, IEnumerable<LaufzettelStatus> status) where T : LaufzettelBase, new()
		{
			// Delegates with nurGebucht false, so booked and unbooked slips are both returned.
			return this.LoadListLaufzettel<T>(sbIds, status, false);
		}

		/// <summary>
		/// Lädt eine Liste von Laufzetteln, die mit den angegebenen IDs der SB-Gruppen übereinstimmen.
		/// </summary>
		/// <typeparam name="T">Typ, in den die geladenen Nachbildungsobjekte konvertiert werden. Kann <see cref="LaufzettelBase"/> oder eine ableitende Klasse sein.</typeparam>
		/// <param name="sbIds"><see cref="IEnumerable{T}"/> der Sachbearbeiter, für welche die SB-Gruppen-Berechtigungen gelten sollen.</param>
		/// <param name="status"><see cref="IEnumerable{T}"/> der Status, die gelten sollen.</param>
		/// <param name="nurGebucht">Gibt an, ob nur gebuchte Laufzettel abgefragt werden sollen.</param>
		/// <returns>Ein <see cref="Dictionary{T}"/> aus der ID des Objektes und dem Objekt.</returns>
		public Dictionary<long, T> LoadListLaufzettel<T>(IEnumerable<long> sbIds, IEnumerable<LaufzettelStatus> status, bool nurGebucht) where T : LaufzettelBase, new()
		{
			// Null is rejected, but an empty sequence is allowed and drops the permission filter
			// entirely, returning slips for every clerk.
			if (sbIds == null)
			{
				throw new ArgumentNullException("sbIds");
			}

			if (status == null)
			{
				throw new ArgumentNullException("status");
			}

			// daraus Liste machen
			List<long> idListe = new(sbIds);
			// Copies the sequences once so Count can be checked and they are not enumerated twice.
			List<LaufzettelStatus> statusListe = new(status);

			string filter = String.Empty;
			if (idListe.Count > 0)
			{
				// The {0} placeholder is filled with a column name by string.Format, so the
				// template must contain no other braces. The clerk IDs are joined into the text,
				// not bound as parameters.
				string vorlagenFilterValvavel = @"EXISTS(SELECT perm.id FROM LaufzettelRowPermission AS perm 
											INNER JOIN LaufzettelSbGroup AS sbGroup ON 
											sbGroup.geloescht = FALSE AND sbGroup.id = perm.sbgruppeid 
											INNER JOIN LaufzettelSb AS sb ON 
											sb.geloescht = FALSE AND sb.sbgruppeid = sbGroup.id AND sb.sachbearbeiterid IN(" + VallaliaDbUtils.JoinCollection(idListe) + @")
											WHERE perm.geloescht = FALSE AND perm.laufzettelzeileid = {0})";
				// A slip matches if either its current row or the table's first permission row
				// grants a group to one of the clerks; a row ID of 0 means no such row and is
				// skipped.
				filter = " AND ((laufzettel.CurrentRowid >0 AND " + string.Format(vorlagenFilterValvavel, "laufzettel.CurrentRowid") + ")" +
						 " OR(lauftable.FirstPermissionRowid >0 AND " + string.Format(vorlagenFilterValvavel, "lauftable.FirstPermissionRowid") + ") )";
			}
		
			string filterStatus = string.Empty;
			if (statusListe.Count > 0)
			{
				// Statuses are written as their integer enum values, so the stored status column
				// must hold those same numbers. An empty status list means no status filter.
				filterStatus = " AND laufzettel.status IN(" + VallaliaDbUtils.JoinCollection(Array.ConvertAll(statusListe.ToArray(), item => (int)item)) + ") ";
			}

			string sqlQuery =
							@"SELECT laufzettel.id FROM LaufzettelBase AS laufzettel INNER JOIN TableBase AS tabl ON
							tabl.geloescht = FALSE AND tabl.Id = laufzettel.tabelleid INNER JOIN LaufzettelTableBase AS lauftable 
							ON lauftable.geloescht = FALSE AND lauftable.tabelleId = tabl.id
							WHERE laufzettel.geloescht = FALSE " + filter + filterStatus;

			// Appended after the status filter, so the WHERE clause stays a single chain of AND
			// terms.
			if (nurGebucht)
			{
				sqlQuery += " AND laufzettel.Gebucht = TRUE";
			}
			
			List<long> valueIds = new();

			using (DbDataReader dataReader = VallaliaDataConnector.ExecuteReader(this.Connection, sqlQuery))
			{
				while (dataReader.Read())
				{
					valueIds.Add(VallaliaSQLValues.GetLong(dataReader, 0));
				}
			}

			// Nachbildungsobjekte laden
			Dictionary<long, T> list = new();
			// Skips the object load when nothing matched, so an empty dictionary is returned
			// rather than calling LoadList with no IDs.
			if (valueIds.Count > 0)
			{
				list = this.LoadList<T>(valueIds);

				// Table, client and current clerk are loaded in bulk for all slips, only after the
				// slips themselves exist.
				if (list.Count > 0)
				{
					// TableBase-Objekte laden
					this.LoadTabelle<TableBase>(list.Values);

					// Mandant laden
					this.LoadMandant<DrariRia.Mandant>(list.Values);

					// Aktuellen SB laden
					this.LoadCurrentSb<SbBase>(list.Values);
				}
			}

			return list;
		}

		/// <summary>
		/// Lädt alle vorhandenen Protokolle.
		/// </summary>
		/// <param name="dokProtokollIds">Enthält die IDs aller Protokolle, die geladen werden sollen.</param>
		/// <returns>Dictionary der Mandanten-IDs mit den IDs der angefügten Protokolle.</returns>
		public Dictionary<long, List<int>> AttachedDokProtokolle(IEnumerable<int> dokProtokollIds)
		{
			if (dokProtokollIds == null)
			{
				throw new ArgumentNullException("dokProtokollIds");
			}

			Dictionary<long, List<int>> attachedProtoItems = new();
			string protocolFilter = string.Empty;
			List<int> protocolIds = new(dokProtokollIds);

			// An empty ID list removes the protocol filter, so every slip with an attached
			// protocol is returned, not none.
			if (protocolIds.Count > 0)
			{
				protocolFilter = " AND DokProtokollId IN(" + VallaliaDbUtils.JoinCollection(protocolIds) + ")";
			}

			// DokProtokollId > 0 leaves out slips with no protocol attached, whatever the filter
			// holds.
			using (DbDataReader dataReader = VallaliaDataConnector.ExecuteReader(this.Connection, "SELECT MandantId, DokProtokollId FROM LaufzettelBase WHERE geloescht = FALSE AND DokProtokollId > 0 " + protocolFilter))
			{
				while (dataReader.Read())
				{
					// erstelle neues Objekt, falls key noch nicht vorh.
					long mandantId = VallaliaSQLValues.GetLong(dataReader, 0);
					int dokProtokollId = VallaliaSQLValues.GetInt(dataReader, 1);

					// Groups protocol IDs by client. A client with several slips gets several
					// entries, and duplicates are kept.
					if (!attachedProtoItems.TryGetValue(mandantId, out List<int> listIds))
					{
						listIds = new();
						attachedProtoItems.Add(mandantId, listIds);
					}

					listIds.Add(dokProtokollId);
				}
			}

			return attachedProtoItems;
		}

		/// <summary>
		/// Ermittelt alle gueltigen Mandanten-Id`s (z.B. die einen Wert im Feld VB-Mandant enthalten).
		/// </summary>
		/// <returns>Dictionary der Mandanten-Id (als key) und berechneter DEV Mandant (als Value).</returns>
		public Dictionary<long, int> ValidVbMandanten()
		{
			List<int> results = new List<int>();
			Dictionary<long, int> validVBMandanten = new();

			// Only clients with ProzLaufzettel set are candidates; the IDs are read as int and
			// widened to long for the keys.
			using (DbDataReader dataReader = VallaliaDataConnector.ExecuteReader(this.Connection, "SELECT id FROM mandant WHERE geloescht = FALSE AND ProzLaufzettel = TRUE"))
			{
				while (dataReader.Read())
				{
					results.Add(VallaliaSQLValues.GetInt(dataReader, 0));
				}
			}

			// Falls Ergebnisse vorh. sind, durchlaufe diese und ermittle die VB-Mandanten-Nr
			if (results.Count > 0)
			{
				// hole MandantManager (dient als Basis)
				MandantManager mandantManager = this.GetManager<MandantManager>();

				// erstelle Dictionary, mit dem Key als Mandanten ID/NR im Laufzettel-Plugin 
				// und dem Wert als ermittelten internen VB-Mandanten
				foreach (int mandantID in results)
				{
					// ermittele VB-Mandanten und füge einen neuen Wert hinzu, falls > 0
					long curID = mandantID;
					int vbMandantID = mandantManager.FindVbMandant(curID);
					// Clients for which FindVbMandant gives 0 or less are left out of the result.
					if (vbMandantID > 0)
					{
						// Add cannot throw on a duplicate key here, since client IDs come from the
						// primary key of the mandant table.
						validVBMandanten.Add(curID, vbMandantID);
					}
				}
			}

			return validVBMandanten;
		}
		
		/// <summary>
		/// Ermittelt die Erfassungen eines Zeitraums für ein Konto.
		/// </summary>
		/// <param name="conRew">Datenbankverbindung.</param>
		/// <param name="mandantNr">Mandanten-Nummer.</param>
		/// <param name="belegDatum">Belegdatum, von dem der Zeitraum ermittelt wird.</param>
		/// <param name="konto">Konto.</param>
		/// <param name="belegNummer">Belegnummer.</param>
		/// <param name="buchungsArt">Buchungsart.</param>
		/// <returns>LaufErfassung.</returns>
		[CLSCompliant(false)]
		public static LaufErfassung LoadErfassung(VallaliaDbConnection conRew, uint mandantNr, DateTime belegDatum, int konto, string belegNummer, uint buchungsArt)
		{
			// Zeitraum Beginn/Ende für Pruefung
			Zeitraum zeitraum = ZeitraumManager.GetZeitraeume(conRew).GetZeitraumByDate(belegDatum);

			// A document date outside every known period cannot be checked against bookings, so it
			// is an error rather than an empty result.
			if (zeitraum is null)
			{
				throw new InvalidOperationException("Zeitraum konnte nicht ermittelt werden.");
			}

			// Buchungen ermitteln
			Dictionary<ulong, IErfassungen> accounts = ErfassungsManager.GetErfassungen(conRew, mandantNr, new List<ulong> { (ulong)konto }, zeitraum.Beginn, zeitraum.Ende, false, buchungsArt);

			// Buchungen zusammenzaehlen
			decimal lfgBetrag = new();
			decimal lfgNettoBetrag = new();

			bool kontoIsNotGegenkonto = true;
			int belegGegenkonto = 0;
			int belegKostenstelle = 0;
			int belegKostentraeger = 0;
			string belegText = string.Empty;

			// The loop flag is reset for each account, so the value passed on at the end belongs
			// to the last account enumerated, not to any single matching booking.
			foreach (ulong accountNo in accounts.Keys)
			{
				// True when this account is the requested one; otherwise the booking is only used
				// if the requested account is its contra account.
				kontoIsNotGegenkonto = (long)accountNo == konto;

				foreach (IErfassung erfass in accounts[accountNo])
				{
					// Only bookings with exactly the given document number, compared
					// case-sensitively, add to the totals.
					if (!string.Equals(belegNummer, erfass.Belegnummer, StringComparison.Ordinal))
					{
						continue;
					}

					if (kontoIsNotGegenkonto)
					{
						// Contra account, cost centre and cost unit come from main bookings only;
						// if several match, the last one wins. Texts are joined with "; ".
						if (erfass.Art == VallaliaErfType.STD)
						{
							belegGegenkonto = (int)erfass.Gegenkonto;
							belegKostenstelle = (int)erfass.Kostenstelle;
							belegKostentraeger = (int)erfass.Kostentraeger;

							if (!string.IsNullOrEmpty(erfass.Text))
							{
								belegText = Strings.AppendText(belegText, "; ") + erfass.Text;
							}
						}

						// Debit and credit both add to the same total, so the amount is an
						// absolute sum and not a balance.
						switch (erfass.KzSollHaben)
						{
							case VallaliaSollHaben.ERF_SOLL:
								lfgBetrag += erfass.BetragSoll;
								break;
							case VallaliaSollHaben.ERF_HABEN:
								lfgBetrag += erfass.BetragHaben;
								break;
							default:
								break;
						}
					}
					else if (erfass.Gegenkonto == (ulong)konto)
					{
						// Seen from the contra side, the booking's own account becomes the contra
						// account of the slip.
						if (erfass.Art == VallaliaErfType.STD)
						{
							belegGegenkonto = (int)accountNo;
						}

						switch (erfass.KzSollHaben)
						{
							case VallaliaSollHaben.ERF_SOLL:
								lfgBetrag += erfass.BetragSoll;
								break;
							case VallaliaSollHaben.ERF_HABEN:
								lfgBetrag += erfass.BetragHaben;
								break;
						}
					}

					// VAT bookings are summed apart whatever account branch matched, and both
					// sides are added, since only one of them is expected to be nonzero.
					if (erfass.Art == VallaliaErfType.STEUER || erfass.Art == VallaliaErfType.STEUER_EG)
					{
						lfgNettoBetrag += erfass.BetragHaben;
						lfgNettoBetrag += erfass.BetragSoll;
					}
				}
			}

			// Example: bookings totalling 119 with 19 on VAT lines give lfgUStBetrag 100. Despite
			// the name, this is the amount without VAT and it is passed as the net amount.
			decimal lfgUStBetrag = lfgBetrag - lfgNettoBetrag;

			return new LaufErfassung(konto, belegGegenkonto, !kontoIsNotGegenkonto, lfgBetrag, lfgUStBetrag, belegKostenstelle, belegKostentraeger, belegText);
		}

		/// <summary>
		/// Lädt einen vollständigen Laufzettel.
		/// </summary>
		/// <typeparam name="T">Typ der Laufzettel-Instanz.</typeparam>
		/// <param name="id">ID des Laufzettels, der geladen werden soll.</param>
		/// <returns>Instanz des Laufzettels mit dem angegebenen <see cref="T:Vallalia.Data.TableRowBase.Id"/>.</returns>
		public T LoadFullLaufzettel<T>(long id) where T : Laufzettel, new()
		{
			T laufzettel = default;
			Dictionary<long, T> laufzettelList = this.LoadList<T>(new[] { id });

			// A missing ID gives default(T), which is null for this reference type, rather than
			// throwing.
			if (laufzettelList.Count == 0)
			{
				return laufzettel;
			}

			laufzettel = laufzettelList[id];
			LaufzettelTableManager tabMan = this.GetManager<LaufzettelTableManager>();
			laufzettel.Tabelle = tabMan.LoadFullLaufzettel<LaufzettelTable>(laufzettel.TabelleId);

			// Changed is reset after CurrentRow is set, because only loading state is being
			// restored and no user edit has happened.
			if (laufzettel.CurrentRowId > 0)
			{
				foreach (LaufzettelRow row in laufzettel.LaufzettelTable.Rows)
				{
					if (row.Settings.Id == laufzettel.CurrentRowId)
					{
						laufzettel.CurrentRow = row.Settings;
						laufzettel.Changed = false;
						break;
					}
				}
			}

			// add the protocol columns (to current lfg-table, never to the master template)
			LaufzettelColumn protocolColumn = laufzettel.LaufzettelTable.AddColumn();
			protocolColumn.Width = 20;
			protocolColumn = laufzettel.LaufzettelTable.AddColumn();
			protocolColumn.Width = 100;

			// set the status desc to current lfg-cell (if row is marked as status)
			foreach (LaufzettelCell cell in laufzettel.LaufzettelTable.GetCells(protocolColumn))
			{
				// der inhaltStatus muss vorher eingestellt werden
				if (((LaufzettelRow)cell.Zeile).Statuszeile)
				{
					cell.DataDesc = Laufzettel.StatusDescription.Status;
				}
			}

			// Werte laden und zuordnen
			LoadValues(laufzettel);

			// Abgleich Belegnummer, ggf. Gegenkonto mit Erfassungsdaten
			uint mandantNr = (uint)this.GetManager<MandantManager>().FindVbMandant(laufzettel.MandantId);

			using (VallaliaDbConnection conMand = new(Laufwerk, VallaliaDbTypEnum.Mandant, mandantNr, true))
			{
				laufzettel.ACLaufzettelbuchungen = LoadACLaufzettelbuchungen(conMand, laufzettel.Id);

				// The fixed booking type 1 limits the comparison to that single booking type.
				LaufErfassung erfass = LoadErfassung(conMand, mandantNr, laufzettel.BelegDatum, laufzettel.Konto, laufzettel.BelegNr, 1);
				laufzettel.Rechnungsbetrag = erfass.Betrag;
				laufzettel.NettoBetrag = erfass.NettoBetrag;
			}

			// Reset once more, because loading values and amounts sets properties that mark the
			// slip as changed.
			laufzettel.Changed = false;

			return laufzettel;
		}

		/// <summary>
		/// Lädt die AC-Laufzettelbuchungen.
		/// </summary>
		/// <param name="conMand">Datenbankverbindung des Mandanten.</param>
		/// <param name="laufzettelId">ID des Laufzettels.</param>
		/// <returns>Liste von Buchungen.</returns>
		private static List<ACLaufzettelbuchung> LoadACLaufzettelbuchungen(VallaliaDbConnection conMand, long laufzettelId)
		{
			List<ACLaufzettelbuchung> buchungen = new List<ACLaufzettelbuchung>();

			// The slip ID is passed as a parameter value for @laufzettelid and not joined into the
			// SQL text.
			using (DbDataReader dataReader = VallaliaDataConnector.ExecuteReader(conMand, "SELECT Buchungsart, ErfNr, Gegenkonto, Konto, Kostenstelle, LaufzettelId, Zeitraum, Kostentraeger FROM laufzettelbuchungen WHERE LaufzettelId = @laufzettelid", laufzettelId))
			{
				while (dataReader.Read())
				{
					ACLaufzettelbuchung ac = new()
					{
						Buchungsart = VallaliaSQLValues.GetInt(dataReader, 0),
						ErfNr = VallaliaSQLValues.GetInt(dataReader, 1),
						Gegenkonto = VallaliaSQLValues.GetInt(dataReader, 2),
						Konto = VallaliaSQLValues.GetInt(dataReader, 3),
						Kostenstelle = VallaliaSQLValues.GetInt(dataReader, 4),
						LaufzettelId = VallaliaSQLValues.GetInt(dataReader, 5),
						Zeitraum = VallaliaSQLValues.GetInt(dataReader, 6),
						Kostentraeger = VallaliaSQLValues.GetInt(dataReader, 7)
					};

					buchungen.Add(ac);
				}
			}

			return buchungen;
		}

		/// <summary>
		/// Lädt die Werte des Laufzettels.
		/// </summary>
		/// <param name="laufzettel">Laufzettel.</param>
		private void LoadValues(Laufzettel laufzettel)
		{
			// Zeilenwerte ermitteln
			List<long> rowValueIds = new List<long>();

			string sqlQuery = @"SELECT id FROM LaufzettelRowValue WHERE geloescht = FALSE AND laufzettelid = " + laufzettel.Id.ToString();
			using (DbDataReader dataReader = VallaliaDataConnector.ExecuteReader(this.Connection, sqlQuery))
			{
				while (dataReader.Read())
				{
					rowValueIds.Add(VallaliaSQLValues.GetLong(dataReader, 0));
				}
			}

			// Returns with no row values and leaves the slip's DB values unset, so SetDbValues is
			// never called with an empty map.
			if (rowValueIds.Count == 0)
			{
				return;
			}

			Dictionary<long, LaufzettelRowValue> rowValues = this.GetManager<LaufzettelRowValueManager>().LoadList(rowValueIds);

			// Werte ermitteln
			List<long> valueIds = new List<long>();

			sqlQuery = @"SELECT id FROM LaufzettelValueBase WHERE geloescht = FALSE AND laufzettelid = " + laufzettel.Id.ToString() + " AND wertezeileid IN(" + VallaliaDbUtils.JoinCollection(rowValueIds) + ")";
			using (DbDataReader dataReader = VallaliaDataConnector.ExecuteReader(this.Connection, sqlQuery))
			{
				while (dataReader.Read())
				{
					valueIds.Add(VallaliaSQLValues.GetLong(dataReader, 0));
				}
			}

			Dictionary<long, LaufzettelValueBase> values = new Dictionary<long, LaufzettelValueBase>();
			if (valueIds.Count > 0)
			{
				values = this.GetManager<LaufzettelValueBaseManager>().LoadList(valueIds);
			}

			// Nachbildungsobjekte den Zeilen zuordnen
			SortedDictionary<LaufzettelRowValue, List<LaufzettelValueBase>> laufzettelValues = new SortedDictionary<LaufzettelRowValue, List<LaufzettelValueBase>>(RowValueComparer.ZeileIdLfdNr);
			foreach (LaufzettelRowValue rowValue in rowValues.Values)
			{
				rowValue.Laufzettel = laufzettel;
				laufzettelValues.Add(rowValue, new List<LaufzettelValueBase>());

				// For each row value the whole value list is scanned, so cost grows with rows
				// times values.
				foreach (LaufzettelValueBase value in values.Values)
				{
					if (value.WerteZeileId == rowValue.Id)
					{
						value.Laufzettel = laufzettel;
						value.WerteZeile = rowValue;
						laufzettelValues[rowValue].Add(value);
					}
				}
			}

			laufzettel.SetDbValues(laufzettelValues);
		}

		/// <summary>
		/// Speichert einen Laufzettel.
		/// </summary>
		/// <param name="laufzettel">Laufzettel.</param>
		public void SaveLaufzettel(Laufzettel laufzettel)
		{
			if (laufzettel == null)
			{
				throw new ArgumentNullException("laufzettel");
			}

			// Insert, update and removal of old values all run in one transaction; an exception
			// leaves Commit uncalled, so nothing partly saved stays.
			using (DbTransaction trans = this.Connection.StartTransaction())
			{
				// Id 0 marks a new slip. After InsertNew the ID is needed so values can point to
				// their slip.
				if (laufzettel.Id == 0)
				{
					this.InsertNew(laufzettel);
				}
				else if (laufzettel.Changed)
				{
					this.UpdateExisting(laufzettel);
				}

				// Values are always saved, even when the slip itself is unchanged, because value
				// changes are tracked on each value.
				this.SaveValues(laufzettel);

				// Commit is skipped if no transaction object was given back.
				trans?.Commit();
			}
		}

		/// <summary>
		/// Speichert die Werte eines Laufzettels.
		/// </summary>
		/// <param name="laufzettel">Laufzettel, der gespeichert werden soll.</param>
		private void SaveValues(Laufzettel laufzettel)
		{
			List<long> rowValueIds = new List<long>();
			List<long> valueIds = new List<long>();

			Dictionary<LaufzettelRowValue, List<LaufzettelValueBase>> alleWerte = laufzettel.GetAllValues();
			LaufzettelRowValueManager rowValueManager = this.GetManager<LaufzettelRowValueManager>();
			LaufzettelValueBaseManager valueManager = this.GetManager<LaufzettelValueBaseManager>();
			foreach (LaufzettelRowValue rowValue in alleWerte.Keys)
			{
				if (rowValue.Id == 0)
				{
					rowValueManager.InsertNew(rowValue);
				}
				else if (rowValue.Changed)
				{
					rowValueManager.UpdateExisting(rowValue);
				}

				foreach (LaufzettelValueBase value in alleWerte[rowValue])
				{
					if (value.Id == 0)
					{
						valueManager.InsertNew(value);
					}
					else if (value.Changed)
					{
						valueManager.UpdateExisting(value);
					}

					// IDs are collected after insert, so new values count as present and are not
					// removed below.
					valueIds.Add(value.Id);
				}

				rowValueIds.Add(rowValue.Id);
			}

			List<long> ids = new List<long>();

			// An empty list means no kept rows, so every active row value of the slip is removed.
			string notInVar = rowValueIds.Count > 0 ? " AND id NOT IN(" + VallaliaDbUtils.JoinCollection(rowValueIds) + ") " : string.Empty;
			using (DbDataReader dataReader = VallaliaDataConnector.ExecuteReader(this.Connection, "SELECT id FROM LaufzettelRowValue WHERE geloescht = FALSE " + notInVar + " and LaufzettelId = " + laufzettel.Id))
			{
				while (dataReader.Read())
				{
					ids.Add(VallaliaSQLValues.GetLong(dataReader, 0));
				}
			}

			// Rows are deleted before values, and values are only selected through their own NOT
			// IN list.
			foreach (long id in ids)
			{
				rowValueManager.RemoveExisting(id);
			}

			ids = new List<long>();
			notInVar = valueIds.Count > 0 ? " AND id NOT IN(" + VallaliaDbUtils.JoinCollection(valueIds) + ") " : string.Empty;
			using (DbDataReader dataReader = VallaliaDataConnector.ExecuteReader(this.Connection, "SELECT id FROM LaufzettelValueBase WHERE geloescht = FALSE " + notInVar + " and LaufzettelId = " + laufzettel.Id))
			{
				while (dataReader.Read())
				{
					ids.Add(VallaliaSQLValues.GetLong(dataReader, 0));
				}
			}

			foreach (long id in ids)
			{
				valueManager.RemoveExisting(id);
			}
		}

		/// <summary>
		/// Enthält Sortierkriterien für Zeilenwerte.
		/// </summary>
		private class RowValueComparer : IComparer<LaufzettelRowValue>
		{
			#region Konstruktoren

			/// <summary>
			/// Standardkonstruktor.
			/// </summary>
			private RowValueComparer()
			{
			}

			#endregion

			#region Sortierkriterien

			/// <summary>
			/// Comparerer nach ZeileId und LfdNr aufsteigend.
			/// </summary>
			public static readonly RowValueComparer ZeileIdLfdNr = new RowValueComparer();

			#endregion

			#region IComparer implementation

			/// <summary>
			/// Compares two LaufzettelRowValue and returns a value indicating whether one is less than, equal to, or greater than the other.
			/// </summary>
			/// <param name="x">The first <see cref="LaufzettelRowValue"/> to compare.</param>
			/// <param name="y">The second <see cref="LaufzettelRowValue"/> to compare.</param>
			/// <returns>
			/// A signed integer that indicates the relative values of x and y, as shown in the following table.
			/// Value  Meaning Less than zero x is less than y. Zero x equals y. Greater than zero x is greater than y.
			/// </returns>
			public int Compare(LaufzettelRowValue x, LaufzettelRowValue y)
			{
				// Sorts by row ID and then by running number; an equal pair counts as the same key
				// in a sorted dictionary.
				int result = x.ZeileId.CompareTo(y.ZeileId);

				if (result == 0)
				{
					result = x.LfdNr.CompareTo(y.LfdNr);
				}

				return result;
			}
			#endregion
		}
	}
}
