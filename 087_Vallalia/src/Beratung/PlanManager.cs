/*
 * Reads, imports, saves and deletes plan target values kept per account, year and month, and per
 * cost centre for plans marked MitSolmeRex. Most public methods come in pairs: one takes a drive
 * and mandant, opens a Cashreport VallaliaDbConnection, passes it to the twin that takes an open
 * connection, and disposes it afterwards. Reads build plan headers from TabellenPlanwerte through
 * FromReaderPlanwert and then fill the account tree in LoadPlanwertdaten. SavePlanwert and
 * DeletePlanwerte do all their statements in one new TransactionScope. ImportPlanwerte merges
 * three source tables into new plans and uses the static fPlanNummer with FindPlannummer, while
 * the Set methods overwrite values of an in-memory plan from booked or budget figures.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Transactions;
using System.Text;

using Vallalia.Data;
using Vallalia.Stamm;
using Vallalia.Stamm.Gliederungen;

namespace Vallalia.Beratung
{
	/// <summary>
	/// Stateless apart from fPlanNummer, which only the import path and FindPlannummer touch.
	/// </summary>
	public static class PlanManager
	{
#region "Attribute"
		/// <summary>
		/// ID of the import row being processed; FindPlannummer compares against it, so it must be
		/// set before each plans.Find call, and being static it is shared by every concurrent
		/// caller.
		/// </summary>
		private static uint fPlanNummer = 0;
#endregion

#region "Konstanten"
		/// <summary>
		/// Column list shared by GetPlanwerte and GetPlanwert; FromReaderPlanwert reads PlanNummer,
		/// Bezeichnung, MitSolmeRex and Einstellungen from it by name.
		/// </summary>
		private const string SqlColumnsTabellenPlanwert = " PlanNummer, Bezeichnung, MitSolmeRex, Einstellungen, solmerex ";
#endregion

#region "Importmethoden"
		/// <summary>
		/// Opens the mandant's Cashreport connection only for the length of the import and disposes
		/// it before the array is returned.
		/// </summary>
		public static Planwerte[] ImportPlanwerte(string laufwerk, UInt32 Mandant, UInt32 Auswertung, Boolean IsBWA)
		{
			using (var netcr = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Cashreport, Mandant, true))
			{
				return ImportPlanwerte(laufwerk, netcr, Auswertung, IsBWA);
			}
		}

		/// <summary>
		/// Runs three passes, over Planwerte, planwertekst and PlanwerteRating, each joined to
		/// Planrechnungen; rows of all passes merge into the same Planwerte objects keyed by
		/// Planrechnungen.ID, so a plan found in several tables ends up as one entry.
		/// </summary>
		public static Planwerte[] ImportPlanwerte(string laufwerk, VallaliaDbConnection netcr, UInt32 auswertung, Boolean isBWA)
		{
			// progBarGesamt is advanced once after each of the three passes, and the form is
			// closed before returning.
			FormStatus f = new FormStatus("Lade Planrechnungen", 3, 3);
			f.Show();
			UInt64 LPBTonto = 0;
			// Only the BWA branches assign this flag, so for a balance-sheet import it stays false
			// and values keep their stored sign.
			Boolean dreheVorzeichen = false;
			//Es wird angenommen, dass es nur BWA oder BIL gibt
			var myMandant = MandantenManager.GetMandant(laufwerk, netcr.MandantVorgangsNummer);
			// Both evaluations start as fresh objects so neither is null; only the one matching
			// isBWA is replaced by the loaded evaluation.
			var myBWA = new AuswertungBWA();
			var myBIL = new AuswertungBilanz();
			var PosBase = new PositionBilanzCollection(myBIL);

			if (isBWA) {
				myBWA = AuswertungManager.GetBWAAuswertung(laufwerk, netcr, auswertung);
			}
			else {
				myBIL = AuswertungManager.GetBilanzAuswertung(laufwerk, netcr, auswertung);
				PosBase = new PositionBilanzCollection(myBIL);
			}

			var plans = new List<Planwerte>();
			Planwerte plan;

			// GetColumnsImport aliases Planwert as Sollwert and adds a constant Typ, giving all
			// three passes the column names FillKontenImport reads.
			string sql = "SELECT " + GetColumnsImport("planwerte") + " FROM Planrechnungen INNER JOIN Planwerte ON Planrechnungen.ID=Planwerte.PlanRechnung ORDER BY Planrechnungen.Bezeichnung, Jahr, Monat";
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(netcr, sql, ""))
			{
				// The maximum is the row count of the whole Planwerte table, while the joined
				// query may return a different number; the check before each increment keeps Value
				// from passing Maximum, which a ProgressBar rejects with an exception.
				var records = (int)VallaliaDbUtils.RecordCount(netcr, "Planwerte");
				// With no rows the previous maximum is kept; Value is still reset to 0 below.
				if (reader.HasRows) {
					f.progBarDetails.Maximum = records;
				}
				f.progBarDetails.Value = 0;
				while (reader.Read()) {
					// The field must hold this row's ID before Find, because the predicate reads
					// it; with two rows for ID 7, the first creates plan 7 and the second finds
					// it.
					fPlanNummer = VallaliaSQLValues.GetUInt(reader, "ID");
					if ((plan = plans.Find(FindPlannummer)) == null) {
						plan = new Planwerte(fPlanNummer, VallaliaSQLValues.GetString(reader, "Bezeichnung"));
						plans.Add(plan);
					}
					// For a BWA the first BWA position whose criteria contain the account decides
					// whether the value is negated; a row that throws while reading the account or
					// filling is skipped and the loop goes on.
					if (isBWA) {
						try {
							LPBTonto = VallaliaSQLValues.GetULong(reader, "KontoNummer");
							dreheVorzeichen = CheckBWAZuordnung(LPBTonto, myBWA);
							FillKontenImport(reader, plan, dreheVorzeichen);
						}
						catch {
						}
					}
					else {
						FillKontenImport(reader, plan, dreheVorzeichen);
					}
					if (f.progBarDetails.Value < f.progBarDetails.Maximum) {
						f.progBarDetails.Value++;
					}
					f.Refresh();
				}
			}
			f.progBarGesamt.Value++;

			//Kostenstellen
			sql = "SELECT " + GetColumnsImportSOLMEREX("planwertekst") + " FROM Planrechnungen INNER JOIN planwertekst ON Planrechnungen.ID=planwertekst.PlanRechnung GROUP BY planrechnungen.Bezeichnung, planrechnungen.ID, planwertekst.Jahr, planwertekst.Kontonummer, planwertekst.Monat ORDER BY Planrechnungen.Bezeichnung, Jahr, Monat";
			// The cost centre pass sums Planwert over all cost centres per plan, account, year and
			// month, so each account month gets one total rather than one row per cost centre.
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(netcr, sql, ""))
			{
				var records = (int)VallaliaDbUtils.RecordCount(netcr, "planwertekst");
				if (reader.HasRows) {
					f.progBarDetails.Maximum = records;
				}
				f.progBarDetails.Value = 0;
				while (reader.Read()) {
					fPlanNummer = VallaliaSQLValues.GetUInt(reader, "ID");
					if ((plan = plans.Find(FindPlannummer)) == null) {
						plan = new Planwerte(fPlanNummer, VallaliaSQLValues.GetString(reader, "Bezeichnung"));
						plans.Add(plan);
					}
					if (isBWA) {
						try {
							LPBTonto = VallaliaSQLValues.GetULong(reader, "KontoNummer");
							dreheVorzeichen = CheckBWAZuordnung(LPBTonto, myBWA);
							FillKontenImport(reader, plan, dreheVorzeichen);
						}
						catch {
						}
					}
					else {
						FillKontenImport(reader, plan, dreheVorzeichen);
					}
					if (f.progBarDetails.Value < f.progBarDetails.Maximum) {
						f.progBarDetails.Value++;
					}
					f.Refresh();
				}
			}
			f.progBarGesamt.Value++;

			//Kostenträger
			sql = "SELECT " + GetColumnsImport("planwerterating") + " FROM Planrechnungen INNER JOIN PlanwerteRating ON Planrechnungen.ID=PlanwerteRating.PlanRechnung ORDER BY Planrechnungen.Bezeichnung, Jahr, Monat";
			// The PlanwerteRating pass has the same column shape as the first pass and merges into
			// the same plans.
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(netcr, sql, ""))
			{
				var records = (int)VallaliaDbUtils.RecordCount(netcr, "planwerterating");
				if (reader.HasRows) {
					f.progBarDetails.Maximum = records;
				}
				f.progBarDetails.Value = 0;
				while (reader.Read()) {
					fPlanNummer = VallaliaSQLValues.GetUInt(reader, "ID");
					if ((plan = plans.Find(FindPlannummer)) == null) {
						plan = new Planwerte(fPlanNummer, VallaliaSQLValues.GetString(reader, "Bezeichnung"));
						plans.Add(plan);
					}
					if (isBWA) {
						try {
							LPBTonto = VallaliaSQLValues.GetULong(reader, "KontoNummer");
							dreheVorzeichen = CheckBWAZuordnung(LPBTonto, myBWA);

							FillKontenImport(reader, plan, dreheVorzeichen);
						}
						catch {

						}
					}
					else {
						FillKontenImport(reader, plan, dreheVorzeichen);
					}
					if (f.progBarDetails.Value < f.progBarDetails.Maximum) {
						f.progBarDetails.Value++;
					}
					f.Refresh();
				}
				plan = null;
				sql = null;
			}
			f.progBarGesamt.Value++;
			f.Close();

			return plans.ToArray();
		}

		/// <summary>
		/// Walks the positions in order and takes the sign-change flag of the first match; Konten
		/// positions test the account through ExistsKontoByID, Zuordnung positions through their
		/// criteria string, and positions of any other kind never match. Returns false when nothing
		/// matches.
		/// </summary>
		private static Boolean CheckBILZuordnung(UInt64 kto, AuswertungBilanz myBIL)
		{
			Boolean dreheVorzeichen = false;

			PositionBilanz myPosBil = new PositionBilanz();
			List<PositionBase> ListPosBil = new List<PositionBase>();
			PositionBaseCollection<PositionBase> myPosBil2 = new PositionBaseCollection<PositionBase>(myBIL);

			for (int i = 0; i < myBIL.Positionen.Count; i++) {
				if ((myBIL.Positionen[i]).Zuordnungsart == ZuordnungsArt.Konten) {
					if (myPosBil2.ExistsKontoByID((myBIL.Positionen[i]).ID, kto)) {
						dreheVorzeichen = myBIL.Positionen[i].Vorzeichenwechsel;
						break;
					}
				}
				else if ((myBIL.Positionen[i]).Zuordnungsart == ZuordnungsArt.Zuordnung) {
					if (IsInZuordnung(kto, myBIL.Positionen[i].ZuordnungKrit)) {
						dreheVorzeichen = myBIL.Positionen[i].Vorzeichenwechsel;
						break;
					}
				}
			}
			return dreheVorzeichen;
		}

		/// <summary>
		/// Order of positions matters: with "4000-4999" (sign change true) before "4500" (false),
		/// account 4500 matches the range first and the result is true.
		/// </summary>
		private static Boolean CheckBWAZuordnung(UInt64 kto, AuswertungBWA bwa)
		{
			Boolean dreheVorzeichen = false;

			for (int i = 0; i < bwa.Positionen.Count; i++) {
				if (IsInZuordnung(kto, bwa.Positionen[i].ZuordnungKrit)) {
					dreheVorzeichen = bwa.Positionen[i].Vorzeichenwechsel;
					break;
				}
			}
			return dreheVorzeichen;
		}


		/// <summary>
		/// The assignment string is a ';'-separated list. An empty string never matches. If the
		/// account number equals one of the list entries or range bounds, that counts as a match
		/// before any ranges are checked.
		/// </summary>
		private static Boolean IsInZuordnung(UInt64 kto, String zuordnung)
		{
			// A null string passes this test and then fails in Split with a
			// NullReferenceException.
			if (zuordnung == "") {
				return false;
			}
			// Splitting on both separators compares every entry and every range bound as trimmed
			// text with the account's decimal form; for "4000-4999;1200", account 1200 and account
			// 4999 both match. The comparison is textual, so an entry "01200" does not match 1200.
			if (Array.Exists(zuordnung.Split(';', '-'), s => s.Trim() == kto.ToString())) {
				return true;
			}
			string[] arrayZuordnung = zuordnung.Split(';');
			for (int i = 0; i < arrayZuordnung.Length; i++) {
				// Accounts between the bounds match here; the bounds themselves matched above.
				// With "4000-4999", account 4500 matches. A range whose bound is not a number is
				// ignored.
				if (arrayZuordnung[i].IndexOf('-') > -1) {
					// An entry with two dashes splits into three pieces and is skipped;
					// UInt64.TryParse accepts surrounding blanks, so " 4000 - 4999 " still counts
					// as a range.
					string[] arrayString2 = arrayZuordnung[i].Split('-');
					UInt64 von, bis;
					if ((arrayString2.Length == 2) && UInt64.TryParse(arrayString2[0], out von) && UInt64.TryParse(arrayString2[1], out bis) && (von < kto) && (kto < bis)) {
						return true;
					}
				}
			}
			return false;
		}
#endregion

		/// <summary>
		/// Opens a connection, loads every plan with its values, and disposes the connection.
		/// </summary>
		public static List<Planwerte> GetPlanwerte(String vallaliaLw, UInt32 Mandant)
		{
			using (var netcr = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.Cashreport, Mandant, true))
			{
				return GetPlanwerte(netcr);
			}
		}

		/// <summary>
		/// The header query has no ORDER BY, so list order is whatever the database returns; the
		/// header reader is closed before LoadPlanwertdaten issues its own queries on the same
		/// connection.
		/// </summary>
		public static List<Planwerte> GetPlanwerte(VallaliaDbConnection netcr)
		{
			List<Planwerte> planwerte = new List<Planwerte>();
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(netcr,
				"SELECT " + SqlColumnsTabellenPlanwert + " FROM TabellenPlanwerte"))
			{
				while (reader.Read()) {
					planwerte.Add(FromReaderPlanwert(reader));
				}
			}
			foreach (Planwerte plan in planwerte) {
				LoadPlanwertdaten(netcr, plan);
			}

			return planwerte;
		}

		public static List<PlanBase> GetPlanbereiche(String vallaliaLw, UInt32 mandant)
		{
			using (var netcr = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.Cashreport, mandant, true))
			{
				return GetPlanbereiche(netcr);
			}
		}

		/// <summary>
		/// Returns plan headers without account values, each with the list of years that have month
		/// rows; plans are sorted by Bezeichnung in the query.
		/// </summary>
		public static List<PlanBase> GetPlanbereiche(VallaliaDbConnection netcr)
		{
			var plans = new Dictionary<UInt32, PlanBase>();
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(netcr,
				"SELECT PlanNummer, Bezeichnung, Einstellungen FROM TabellenPlanwerte ORDER BY TabellenPlanwerte.Bezeichnung"))
			{
				while (reader.Read()) {
					var temp = new PlanBase(VallaliaSQLValues.GetUInt(reader, 0), VallaliaSQLValues.GetString(reader, 1));
					// Einstellungen goes into Password as a byte array; any other value, including
					// DBNull, becomes null through the as cast.
					temp.Password = VallaliaSQLValues.GetValue(reader, 2) as byte[];
					// Dictionary.Add throws an ArgumentException if TabellenPlanwerte holds the
					// same PlanNummer twice.
					plans.Add(temp.PlanNummer, temp);
				}
			}
			var jahrePerPlan = new Dictionary<UInt32, List<UInt16>>();
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(netcr,
				"SELECT DISTINCT PlanNummer, Jahr FROM TabellenPlanwerteMonate GROUP BY PlanNummer, Jahr ORDER BY Jahr"))
			{
				while (reader.Read()) {
					UInt32 nummer = VallaliaSQLValues.GetUInt(reader, 0);
					List<UInt16> jahre;
					if (!jahrePerPlan.TryGetValue(nummer, out jahre)) {
						jahre = new List<UInt16>();
						jahrePerPlan.Add(nummer, jahre);
					}
					jahre.Add(VallaliaSQLValues.GetUShort(reader, 1));
				}
			}
			// A plan with no month rows gets no SetJahre call and keeps whatever year list
			// PlanBase starts with.
			foreach (UInt32 nummer in plans.Keys) {
				List<UInt16> jahre;
				if (jahrePerPlan.TryGetValue(nummer, out jahre)) {
					plans[nummer].SetJahre(jahre);
				}
			}
			return new List<PlanBase>(plans.Values);
		}

		public static Boolean ExistsBezeichnung(String vallaliaLw, UInt32 mandant, String bezeichnung)
		{
			using (var netcr = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.Cashreport, mandant, true))
			{
				return ExistsBezeichnung(netcr, bezeichnung);
			}
		}

		/// <summary>
		/// The search value is always lowercased with the current culture; on MySQL the column is
		/// lowercased too, so "Plan A" finds "plan a", while on other servers the raw column is
		/// compared with the lowercased value and the outcome depends on the column's collation. A
		/// null bezeichnung throws in ToLower.
		/// </summary>
		public static Boolean ExistsBezeichnung(VallaliaDbConnection netcr, string bezeichnung)
		{
			string sqlbez = "SELECT PlanNummer FROM tabellenplanwerte WHERE ";
			if (netcr.ServerType == ServerTypes.MySql) {
				sqlbez += " LOWER(Bezeichnung)=@Bezeichnung";
			}
			else {
				sqlbez += " Bezeichnung=@Bezeichnung";
			}
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(netcr, sqlbez, bezeichnung.ToLower()))
			{
				return reader.HasRows;
			}
		}

		public static Planwerte GetPlanwert(String vallaliaLw, UInt32 Mandant, UInt32 PlanNummer)
		{
			using (var netcr = new VallaliaDbConnection(vallaliaLw, VallaliaDbTypEnum.Cashreport, Mandant, true))
			{
				return GetPlanwert(netcr, PlanNummer);
			}
		}

		/// <summary>
		/// Returns null when no header exists for the number, and only loads account values when a
		/// header was found.
		/// </summary>
		public static Planwerte GetPlanwert(VallaliaDbConnection netcr, UInt32 PlanNummer)
		{
			Planwerte planwerte = null;
			string sql = "SELECT " + SqlColumnsTabellenPlanwert + " FROM TabellenPlanwerte WHERE PlanNummer=" + PlanNummer;
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(netcr, sql)) {
				if (reader.Read()) {
					planwerte = FromReaderPlanwert(reader);
				}
			}
			if (planwerte != null) {
				LoadPlanwertdaten(netcr, planwerte);
			}
			return planwerte;
		}

		/// <summary>
		/// Maps one header row; the tree of accounts and months is filled separately by
		/// LoadPlanwertdaten.
		/// </summary>
		private static Planwerte FromReaderPlanwert(DbDataReader reader)
		{
			return new Planwerte(VallaliaSQLValues.GetUInt(reader, "PlanNummer"), VallaliaSQLValues.GetString(reader, "Bezeichnung")) {
				MitSolmeRex = VallaliaSQLValues.GetBoolean(reader, "MitSolmeRex"),
				Password = VallaliaSQLValues.GetValue(reader, "Einstellungen") as byte[]
			};
		}

		/// <summary>
		/// Builds the tree account, year, month from TabellenPlanwerteMonate; an account takes the
		/// Typ of its first row, and rows with account 0 or year 0 are skipped.
		/// </summary>
		private static void LoadPlanwertdaten(VallaliaDbConnection netcr, Planwerte plan)
		{
			string sqlKtoMonate = "SELECT KontoNummer, Jahr, Monat, Sollwert, Typ FROM TabellenPlanwerteMonate WHERE PlanNummer=" + plan.PlanNummer + " ORDER BY Jahr, Monat";
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(netcr, sqlKtoMonate)) {
				while (reader.Read()) {
					UInt64 konto = VallaliaSQLValues.GetULong(reader, "KontoNummer");
					// Convert.ToUInt16 throws an OverflowException for a negative year or month,
					// which ends the whole load.
					UInt16 jahr = Convert.ToUInt16(VallaliaSQLValues.GetShort(reader, "Jahr"));
					if (konto > 0 && jahr > 0) {
						var konTyp = (PlanKontoTypEnum)VallaliaSQLValues.GetShort(reader, "Typ");
						PlanKonto pk = plan.GetKonto(konto);
						if (pk == null) {
							pk = plan.Add(konto, konTyp);
						}
						PlanJahre pj = pk.GetJahr(jahr);
						if (pj == null) {
							pj = pk.AddJahr(jahr);
						}
						PlanMonate pm = pj.AddMonat(Convert.ToUInt16(VallaliaSQLValues.GetShort(reader, "Monat")));
						pm.SollWert = VallaliaSQLValues.GetDecimal(reader, "Sollwert");
						// Clearing HasChanged marks loaded values as unchanged for the change
						// tracking used when saving.
						pm.HasChanged = false;
					}
				}
			}

			// Cost centre values are only loaded for plans marked MitSolmeRex. They are attached only
			// to accounts that already came from TabellenPlanwerteMonate, so a cost centre row
			// whose account has no month row is dropped.
			if (plan.MitSolmeRex) {
				// Only rows with IsKTr false are read; cost centre numbers are kept as Int32.
				string sqlSolmerexMonate = "SELECT KontoNummer, SolmeRexKTrNummer, Jahr, Monat, Sollwert FROM TabellenPlanwerteMonateSolmeRex WHERE IsKTr = false AND PlanNummer=" + plan.PlanNummer + " ORDER BY Jahr, Monat";
				using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(netcr, sqlSolmerexMonate)) {
					while (reader.Read()) {
						UInt64 konto = VallaliaSQLValues.GetULong(reader, "KontoNummer");
						UInt16 jahr = Convert.ToUInt16(VallaliaSQLValues.GetShort(reader, "Jahr"));
						if (konto > 0 && jahr > 0) {
							PlanKonto pk = plan.GetKonto(konto);
							if (pk != null) {
								int ktrNr = VallaliaSQLValues.GetInt(reader, "SolmeRexKTrNummer");
								PlanKostenstelle pkst = pk.GetKostenstelle(ktrNr);
								if (pkst == null) {
									pkst = pk.AddKostenstelle(ktrNr);
								}
								PlanJahre pj = pkst.GetJahr(jahr);
								if (pj == null) {
									pj = pkst.AddJahr(jahr);
								}
								PlanMonate pm = pj.AddMonat(Convert.ToUInt16(VallaliaSQLValues.GetShort(reader, "Monat")));
								pm.SollWert = VallaliaSQLValues.GetDecimal(reader, "Sollwert");
								pm.HasChanged = false;
							}
						}
					}
				}
			}
		}

		public static void DeletePlanwerte(String laufwerk, uint mandant, uint planNummer)
		{
			using (var netcr = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Cashreport, mandant))
			{
				DeletePlanwerte(netcr, planNummer);
			}
		}

		public static void DeletePlanwerte(VallaliaDbConnection netcr, uint planNummer)
		{
			// RequiresNew gives the statements their own transaction independent of any ambient
			// one, with a timeout of 360 seconds (six minutes).
			using (var tscope = new TransactionScope(TransactionScopeOption.RequiresNew, new TimeSpan(360 * TimeSpan.TicksPerSecond)))
			{
				// Enlisting the connection puts the statements into the scope's transaction; if
				// any statement throws, Complete is not reached and disposing the scope rolls all
				// three deletes back.
				netcr.EnlistTransaction(System.Transactions.Transaction.Current);
				VallaliaDataConnector.ExecuteNonQuery(netcr, "DELETE FROM TabellenPlanwerte WHERE PlanNummer=" + planNummer);
				VallaliaDataConnector.ExecuteNonQuery(netcr, "DELETE FROM TabellenPlanwerteMonate WHERE PlanNummer=" + planNummer);
				VallaliaDataConnector.ExecuteNonQuery(netcr, "DELETE FROM TabellenPlanwerteMonateSolmeRex WHERE PlanNummer=" + planNummer);
				tscope.Complete();
			}
		}

		public static uint SavePlanwert(String laufwerk, uint Mandant, Planwerte plan, Boolean newPlan)
		{
			using (var netcr = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Cashreport, Mandant))
			{
				return SavePlanwert(netcr, plan, newPlan);
			}
		}

		/// <summary>
		/// Returns the plan number the rows were written under; the PlanNummer of the passed object
		/// is not changed here, so callers must use the returned value.
		/// </summary>
		public static uint SavePlanwert(VallaliaDbConnection netcr, Planwerte plan, Boolean newPlan)
		{
			uint nummer = 0;
			string sql;

			using (var tscope = new TransactionScope(TransactionScopeOption.RequiresNew, new TimeSpan(360 * TimeSpan.TicksPerSecond)))
			{
				netcr.EnlistTransaction(System.Transactions.Transaction.Current);

				sql = "UPDATE TabellenPlanwerte SET Bezeichnung=@Bezeichnung, MitSolmeRex=@MitSolmeRex, Einstellungen=@Einstellungen, solmerex=@solmerex WHERE PlanNummer=@PlanNummer";
				// With newPlan true the UPDATE is skipped by short-circuit; otherwise an UPDATE
				// that touches no row also leads to inserting a new header. Arguments are passed
				// in the order the @ names appear in the statement.
				if (newPlan || VallaliaDataConnector.ExecuteNonQuery(netcr, sql, plan.Bezeichnung, plan.MitSolmeRex, plan.Password, plan.KostenstellenString, plan.PlanNummer) == 0) {
					using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(netcr, "SELECT MAX(PlanNummer) FROM TabellenPlanwerte", ""))
					{
						if (reader.Read()) {
							nummer = VallaliaSQLValues.GetUInt(reader, 0);
						}
					}
					// The new number is the highest existing one plus one: with plans 1 to 4
					// present, the new plan gets 5.
					nummer++;
					sql = "INSERT INTO TabellenPlanwerte(PlanNummer, Bezeichnung, MitSolmeRex, Einstellungen, solmerex)VALUES(@PlanNummer, @Bezeichnung, @MitSolmeRex, @Einstellungen, @solmerex)";
					VallaliaDataConnector.ExecuteNonQuery(netcr, sql, nummer, plan.Bezeichnung, plan.MitSolmeRex, plan.Password, plan.KostenstellenString);
				}
				else {
					nummer = plan.PlanNummer;
				}

				// Account and cost centre rows are written under nummer, which for a new header
				// differs from plan.PlanNummer.
				foreach (PlanKonto planKonto in plan) {
					SavePlanwertKonto(netcr, nummer, newPlan, plan, planKonto);
					if (plan.MitSolmeRex) {
						foreach (PlanKostenstelle planKost in planKonto.Kostenstellen) {
							SavePlanwertKostenstelle(netcr, nummer, newPlan, planKonto, planKost);
						}
					}
				}

				// Removes this plan's cost centre rows whose cost centre is not in
				// plan.Kostenstellen; when that list is empty, no cost centre row is deleted.
				if (plan.MitSolmeRex && plan.Kostenstellen.Count > 0) {
					sql = "DELETE FROM TabellenPlanwerteMonateSolmeRex WHERE Isktr=FALSE AND PlanNummer=" + nummer +
						" AND SolmeRexKTrNummer NOT IN(" + VallaliaDbUtils.JoinCollection(plan.Kostenstellen, netcr.ServerType) + ")";
					VallaliaDataConnector.ExecuteNonQuery(netcr, sql);
				}

				tscope.Complete();
			}
			return nummer;
		}

		/// <summary>
		/// Loops over the plan-wide years from plan.GetJahre and months 1 to 12, not only the
		/// months the account holds; a non-zero value, or a value of 0 that has cost centre values,
		/// is updated or else inserted, while a value of 0 with no cost centre values deletes the
		/// row, so zero is stored as absence. Typ is written only on insert.
		/// </summary>
		private static void SavePlanwertKonto(VallaliaDbConnection netcr, uint planNummer, Boolean newPlan, Planwerte plan, PlanKonto pk)
		{
			string sql;
			int typ = (int)pk.Typ;
			foreach (UInt16 jahr in plan.GetJahre()) {
				for (UInt16 monat = 1; monat <= 12; monat++) {
					if (newPlan || pk.HasChanged(jahr, monat)) {
						decimal wert = pk.GetSollwert(jahr, monat);
						if (wert != 0 || pk.ExistsKostenstellenwert(jahr, monat)) {
							sql = "UPDATE TabellenPlanwerteMonate SET Sollwert = @Sollwert" +
								" WHERE PlanNummer = " + planNummer + " AND KontoNummer = " + pk.Nummer + " AND Jahr = " + jahr + " AND Monat = " + monat;
							// Zero affected rows means no row exists yet for this plan, account,
							// year and month, so it is inserted.
							if (VallaliaDataConnector.ExecuteNonQuery(netcr, sql, wert) == 0) {
								sql = "INSERT INTO TabellenPlanwerteMonate(PlanNummer, KontoNummer, Jahr, Monat, Sollwert, Typ) " +
									" VALUES(" + planNummer + ", " + pk.Nummer + ", " + jahr + ", " + monat + ", @Sollwert, " + typ + ")";
								VallaliaDataConnector.ExecuteNonQuery(netcr, sql, wert);
							}
						}
						else {
							sql = "DELETE FROM TabellenPlanwerteMonate " +
								"WHERE PlanNummer=" + planNummer + " AND KontoNummer=" + pk.Nummer + " AND Jahr=" + jahr + " AND Monat=" + monat;
							VallaliaDataConnector.ExecuteNonQuery(netcr, sql);
						}
					}
				}
			}
		}

		/// <summary>
		/// Unlike SavePlanwertKonto, walks only the years and months held by the cost centre; a
		/// non-zero value is updated or inserted and a zero deletes the row, always with Isktr
		/// FALSE.
		/// </summary>
		private static void SavePlanwertKostenstelle(VallaliaDbConnection netcr, uint planNummer, Boolean newPlan, PlanKonto pk, PlanKostenstelle pkst)
		{
			string sql;

			foreach (PlanJahre pte in pkst.Jahre) {
				foreach (PlanMonate ptm in pte.Monate) {
					if (newPlan || ptm.HasChanged) {
						if (ptm.SollWert != 0) {
							sql =
								"UPDATE TabellenPlanwerteMonateSolmeRex SET Sollwert = @Sollwert" +
								" WHERE Isktr=FALSE AND PlanNummer = " + planNummer + " AND KontoNummer = " + pk.Nummer + " AND Jahr = " + pte.Jahr + " AND Monat = " + ptm.Monat + " AND SolmeRexKTrNummer=" + pkst.Kostenstellennummer;
							if (VallaliaDataConnector.ExecuteNonQuery(netcr, sql, ptm.SollWert) == 0) {
								sql = "INSERT INTO TabellenPlanwerteMonateSolmeRex(PlanNummer, KontoNummer, Jahr, Monat, SolmeRexKTrNummer, Isktr, Sollwert) " +
									" VALUES(" + planNummer + ", " + pk.Nummer + ", " + pte.Jahr + ", " + ptm.Monat + ", " + pkst.Kostenstellennummer + ", FALSE, @Sollwert)";
								VallaliaDataConnector.ExecuteNonQuery(netcr, sql, ptm.SollWert);
							}
						}
						else {
							sql = "DELETE FROM TabellenPlanwerteMonateSolmeRex " +
								"WHERE Isktr=FALSE AND PlanNummer=" + planNummer + " AND KontoNummer=" + pk.Nummer + " AND Jahr=" + pte.Jahr + " AND Monat=" + ptm.Monat + " AND SolmeRexKTrNummer=" + pkst.Kostenstellennummer;
							VallaliaDataConnector.ExecuteNonQuery(netcr, sql);
						}
					}
				}
			}
		}

		private static string GetColumnsImport(String prefix)
		{
			// The prefix is the source table name; Typ is the constant 1, which FillKontenImport
			// casts to PlanKontoTypEnum.
			return " Planrechnungen.ID, Planrechnungen.Bezeichnung, " + prefix + ".KontoNummer, " + prefix + ".Jahr, " + prefix + ".Monat, " + prefix + ".Planwert AS [Sollwert], 1 AS [Typ] ";
		}

		private static string GetColumnsImportSOLMEREX(String prefix)
		{
			// The non-aggregated columns match the GROUP BY of the cost centre pass, so only
			// Planwert is summed.
			return " Planrechnungen.ID, Planrechnungen.Bezeichnung, " + prefix + ".KontoNummer, " + prefix + ".Jahr, " + prefix + ".Monat, 1 AS [Typ], Sum(" + prefix + ".Planwert) AS [Sollwert]"; ;
		}

		/// <summary>
		/// Gets or creates the account and year, then adds the month with the value, negated when
		/// the flag is set: a Planwert of 1500 becomes -1500. Any exception drops the row; an
		/// account or year created before the failure stays in the plan without that month.
		/// </summary>
		private static void FillKontenImport(DbDataReader reader, Planwerte plan, Boolean vorzeichenDrehen)
		{
			PlanKonto planKonto;
			PlanJahre planJahre;
			PlanMonate planMonate;
			try {
				UInt64 ktoNr = VallaliaSQLValues.GetULong(reader, "KontoNummer");
				UInt16 jahr = Convert.ToUInt16(VallaliaSQLValues.GetShort(reader, "Jahr"));

				var konTyp = (PlanKontoTypEnum)VallaliaSQLValues.GetShort(reader, "Typ");
				if (plan.Exists(ktoNr)) {
					planKonto = plan.GetKonto(ktoNr);
				}
				else {
					planKonto = plan.Add(ktoNr, konTyp);
				}

				if (planKonto.ExistsJahr(jahr)) {
					planJahre = planKonto.GetJahr(jahr);
				}
				else {
					planJahre = planKonto.AddJahr(jahr);
				}
				planMonate = planJahre.AddMonat(Convert.ToUInt16(VallaliaSQLValues.GetShort(reader, "Monat")));
				if (vorzeichenDrehen) {
					planMonate.SollWert = -VallaliaSQLValues.GetDecimal(reader, "Sollwert");
				}
				else {
					planMonate.SollWert = VallaliaSQLValues.GetDecimal(reader, "Sollwert");
				}
			}
			catch {

			}
			planKonto = null;
			planJahre = null;
			planMonate = null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static void SetKontenwerte(String laufwerk, UInt32 Mandant, Planwerte plan, List<UInt64> konten, Dictionary<UInt16, List<UInt16>> jahre, Zeitraum Zeit, PlanValueTypEnum typ)
		{
			// Empty inputs return before a connection is opened.
			if (jahre.Count == 0 || konten.Count == 0) {
				return;
			}

			// Distinct months over all target years, used to narrow the query; jahre maps each
			// target plan year to the months to fill.
			var nums = new List<UInt64>();
			foreach (List<UInt16> monate in jahre.Values) {
				foreach (UInt16 monat in monate) {
					if (!nums.Contains(monat)) {
						nums.Add(monat);
					}
				}
			}

			string sql;
			sql = "SELECT Wirtschaftsjahr, Monat, Kontonummer, SUM(EBWert), SUM(PVZSoll), SUM(PVZHaben) ";
			if (typ == PlanValueTypEnum.KontenwerteBilanz) {
				sql += ", SUM(UmbuchungSoll), SUM(UmbuchungHaben) FROM KontenwerteBilanz ";
			}
			else {
				sql += "FROM Kontenwerte ";
			}
			// The period is compared as year*100+month, inclusive at both ends: March 2023 to
			// February 2024 becomes 202303 to 202402.
			sql += "WHERE Kontonummer IN (" + VallaliaDbUtils.JoinCollection(konten, ServerTypes.MSSQL) + ") " +
				"AND (((Wirtschaftsjahr*100) + Monat)>=" + (Zeit.Beginn.Year * 100 + Zeit.Beginn.Month).ToString() + ") AND (((Wirtschaftsjahr*100) + Monat)<=" + (Zeit.Ende.Year * 100 + Zeit.Ende.Month).ToString() + ") " +
				"AND Monat IN(" + VallaliaDbUtils.JoinCollection(nums, ServerTypes.MSSQL) + ") " +
				"GROUP BY Wirtschaftsjahr, Monat, Kontonummer";

			using (var netcr = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Cashreport, Mandant, true))
			{
				using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(netcr, sql))
				{
					// Each source row goes to every target year whose month list contains its
					// month; the row's own fiscal year is not used for that, and accounts not in
					// the plan are skipped.
					while (reader.Read()) {
						PlanKonto pk = plan.GetKonto(VallaliaSQLValues.GetULong(reader, "Kontonummer"));
						if (pk != null) {
							UInt16 reader4 = (UInt16)VallaliaSQLValues.GetShort(reader, "Monat");
							foreach (UInt16 jahr in jahre.Keys) {
								if (jahre[jahr].Contains(reader4)) {
									decimal value;
									// With EBWert 100, PVZSoll 50 and PVZHaben 30 the value is 100
									// + 50 - 30 = 120; the balance-sheet variant also adds
									// UmbuchungSoll and subtracts UmbuchungHaben.
									if (typ == PlanValueTypEnum.KontenwerteBilanz) {
										value = VallaliaSQLValues.GetDecimal(reader, 3) + //EBWert 
											VallaliaSQLValues.GetDecimal(reader, 4) - //PVZSoll
											VallaliaSQLValues.GetDecimal(reader, 5) + //PVZHaben 
											VallaliaSQLValues.GetDecimal(reader, 6) - // Umbuchung Soll
											VallaliaSQLValues.GetDecimal(reader, 7); // Umbuchung Haben
									}
									else {
										value = VallaliaSQLValues.GetDecimal(reader, 3) + //EBWert 
											VallaliaSQLValues.GetDecimal(reader, 4) - //PVZSoll
											VallaliaSQLValues.GetDecimal(reader, 5);//PVZHaben 
									}
									pk.SetSollwert(jahr, (UInt16)reader4, value);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Same mapping as SetKontenwerte but copies the Budget column; the query has no grouping,
		/// so several rows for one account and month each call SetSollwert.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static void SetBudgetValues(String laufwerk, UInt32 Mandant, Planwerte plan, List<UInt64> konten, Dictionary<UInt16, List<UInt16>> jahre, Zeitraum Zeit)
		{
			if (jahre.Count == 0 || konten.Count == 0) {
				return;
			}

			var nums = new List<UInt64>();
			foreach (List<UInt16> monate in jahre.Values) {
				foreach (UInt16 monat in monate) {
					if (!nums.Contains(monat)) {
						nums.Add(monat);
					}
				}
			}

			string sql;
			sql = "SELECT Budget, Wirtschaftsjahr, Monat, Kontonummer " +
				"FROM Kontenwerte " +
				"WHERE Kontonummer IN (" + VallaliaDbUtils.JoinCollection(konten, ServerTypes.MSSQL) + ") " +
				"AND (((Wirtschaftsjahr*100) + Monat)>=" + (Zeit.Beginn.Year * 100 + Zeit.Beginn.Month).ToString() + ") AND (((Wirtschaftsjahr*100) + Monat)<=" + (Zeit.Ende.Year * 100 + Zeit.Ende.Month).ToString() + ") " +
				"AND Monat IN(" + VallaliaDbUtils.JoinCollection(nums, ServerTypes.MSSQL) + ") ";

			using (var netcr = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Cashreport, Mandant, true))
			{
				using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(netcr, sql))
				{
					while (reader.Read()) {
						PlanKonto pk = plan.GetKonto(VallaliaSQLValues.GetULong(reader, "Kontonummer"));
						if (pk != null) {
							UInt16 monat = (UInt16)VallaliaSQLValues.GetShort(reader, "Monat");
							foreach (UInt16 jahr in jahre.Keys) {
								if (jahre[jahr].Contains(monat)) {
									pk.SetSollwert(jahr, monat, VallaliaSQLValues.GetDecimal(reader, "Budget"));
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// kontenKostenstellen maps accounts to cost centre numbers; the query filters on the union
		/// of all cost centres, so a cost centre listed for one account is also read for every
		/// other listed account.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static void SetKostenstellenwerte(String laufwerk, UInt32 Mandant, Planwerte plan, Dictionary<UInt64, List<Int32>> kontenKostenstellen, Dictionary<UInt16, List<UInt16>> jahre, Zeitraum Zeit)
		{
			if (jahre.Count == 0 || kontenKostenstellen.Count == 0) {
				return;
			}

			var nums = new List<UInt64>();
			foreach (List<UInt16> monate in jahre.Values) {
				foreach (UInt16 monat in monate) {
					if (!nums.Contains(monat)) {
						nums.Add(monat);
					}
				}
			}

			var solmerexNums = new List<Int32>();
			foreach (List<Int32> stellen in kontenKostenstellen.Values) {
				foreach (Int32 stelle in stellen) {
					if (!solmerexNums.Contains(stelle)) {
						solmerexNums.Add(stelle);
					}
				}
			}

			string sql = "SELECT Wirtschaftsjahr, Monat, Kontonummer, kostenstellennummer, SUM(PVZSoll), SUM(PVZHaben) " +
				"FROM kostenstellenwerte " +
				"WHERE Kontonummer IN (" + VallaliaDbUtils.JoinCollection(kontenKostenstellen.Keys, ServerTypes.MSSQL) + ") " +
				"AND kostenstellennummer IN (" + VallaliaDbUtils.JoinCollection(solmerexNums, ServerTypes.MSSQL) + ") " +
				"AND (((Wirtschaftsjahr*100) + Monat)>=" + (Zeit.Beginn.Year * 100 + Zeit.Beginn.Month).ToString() + ") AND (((Wirtschaftsjahr*100) + Monat)<=" + (Zeit.Ende.Year * 100 + Zeit.Ende.Month).ToString() + ") " +
				"AND Monat IN(" + VallaliaDbUtils.JoinCollection(nums, ServerTypes.MSSQL) + ") " +
				"GROUP BY Wirtschaftsjahr, Monat, Kontonummer, kostenstellennummer";

			using (var netcr = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Cashreport, Mandant, true))
			{
				using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(netcr, sql))
				{
					while (reader.Read()) {
						PlanKonto pk = plan.GetKonto(VallaliaSQLValues.GetULong(reader, "Kontonummer"));
						if (pk != null) {
							Int32 solmerex = VallaliaSQLValues.GetInt(reader, "kostenstellennummer");
							// A cost centre missing from the account is created before its value
							// is set.
							if (pk.GetKostenstelle(solmerex) == null) {
								pk.AddKostenstelle(solmerex);
							}
							UInt16 monat = (UInt16)VallaliaSQLValues.GetShort(reader, "Monat");
							foreach (UInt16 jahr in jahre.Keys) {
								if (jahre[jahr].Contains(monat)) {
									// The value is PVZSoll minus PVZHaben, columns 4 and 5: 80 and
									// 20 give 60.
									pk.SetSollwertKostenstellen(jahr, monat, new Int32[] { solmerex }, VallaliaSQLValues.GetDecimal(reader, 4) - VallaliaSQLValues.GetDecimal(reader, 5));
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Predicate for List.Find; it compares with the static fPlanNummer instead of a captured
		/// value, so it is only correct right after that field was set.
		/// </summary>
		private static Boolean FindPlannummer(Planwerte plan)
		{
			return fPlanNummer == plan.PlanNummer;
		}
	}
}
