using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using Vallalia.Data;

namespace Vallalia.Stamm.Kanzlei
{
	/// <summary>
	/// Lädt Standardaufträge (Tabelle Auftrag) und Mandantenaufträge (Tabellen MandantAuftrag und AuftragSB) aus der
	/// Vorgangsdatenbank eines Bereichs. Geschrieben nach den Aufrufern (073 AuftragManager, VorgangManager,
	/// ProgramController, 113 FachbereichManager).
	/// Codes werden wie dort klein geschrieben übergeben; Jet vergleicht ohne Groß-/Kleinschreibung, die anderen Server
	/// vergleichen mit LOWER().
	/// </summary>
	[CLSCompliant(false)]
	public static class AuftragManager
	{
		// Geraten: die Spaltennamen außer Auftragscode und Halbfertigerlaubt (die der Aufrufer 073 AuftragManager liest).
		private const string StandardauftragSelect =
			"SELECT Auftragscode, Bezeichnung, Halbfertigerlaubt, Siegelliste, AutoToDos, VorgStatusAbgerechnet FROM Auftrag";

		/// <summary>
		/// Lädt alle Standardaufträge, nach Code sortiert.
		/// </summary>
		public static StandardauftragList LoadStandardAuftraege(VallaliaDbConnection vorg)
		{
			if (vorg == null) throw new ArgumentNullException(nameof(vorg));

			var result = new StandardauftragList();
			using (DbDataReader rd = VallaliaDataConnector.ExecuteReader(vorg, StandardauftragSelect))
			{
				while (rd.Read())
				{
					result.Add(ReadStandardauftrag(rd));
				}
			}
			return result;
		}

		/// <summary>
		/// Lädt den Standardauftrag mit dem angegebenen Code; <see langword="null"/>, wenn es ihn nicht gibt.
		/// </summary>
		public static Standardauftrag LoadStandardAuftrag(VallaliaDbConnection vorg, string auftragscode)
		{
			if (vorg == null) throw new ArgumentNullException(nameof(vorg));
			if (string.IsNullOrEmpty(auftragscode)) return null;

			string sql = StandardauftragSelect + " WHERE " + Code(vorg, "Auftragscode") + " = @Code";
			using (DbDataReader rd = VallaliaDataConnector.ExecuteReader(vorg, sql, auftragscode.ToLower()))
			{
				return rd.Read() ? ReadStandardauftrag(rd) : null;
			}
		}

		/// <summary>
		/// Lädt einen Mandantenauftrag mit seinem Standardauftrag und den zugeordneten Sachbearbeitern.
		/// </summary>
		/// <returns>Der Auftrag oder <see langword="null"/>, wenn der Mandantenauftrag oder sein Standardauftrag fehlt.</returns>
		public static T LoadMandantenAuftrag<T>(VallaliaDbConnection vorg, string adresscode, string auftragscode, MonatJahr vzr)
			where T : MandantenAuftrag
		{
			if (vorg == null) throw new ArgumentNullException(nameof(vorg));
			if (string.IsNullOrEmpty(adresscode) || string.IsNullOrEmpty(auftragscode)) return null;

			Standardauftrag standardauftrag = LoadStandardAuftrag(vorg, auftragscode);
			if (standardauftrag == null) return null;

			string sql = "SELECT Adresscode, Status, Halbfertig FROM MandantAuftrag WHERE " + Code(vorg, "Adresscode") + " = @Adresscode AND "
				+ Code(vorg, "Auftrag") + " = @Auftrag AND VZR = @VZR";
			T auftrag;
			using (DbDataReader rd = VallaliaDataConnector.ExecuteReader(vorg, sql, adresscode.ToLower(), auftragscode.ToLower(), vzr.ToFloat))
			{
				if (!rd.Read()) return null;

				// Beide Klassen (MandantenAuftrag, Kanzlei.Mandantenauftrag) haben einen parameterlosen Konstruktor.
				auftrag = (T)Activator.CreateInstance(typeof(T), true);
				auftrag.Standardauftrag = standardauftrag;
				auftrag.Adresscode = VallaliaSQLValues.GetString(rd, 0);
				auftrag.VZR = vzr;
				auftrag.Halbfertig = VallaliaSQLValues.GetBoolean(rd, 2);
				auftrag.DefinedStatus = ToVorgangStatus(VallaliaSQLValues.GetString(rd, 1));
			}

			LoadSachbearbeiter(vorg, auftrag);
			return auftrag;
		}

		/// <summary>
		/// Setzt den Status eines Mandantenauftrags (gleiche Auswahl wie <see cref="LoadMandantenAuftrag{T}"/>) und am Objekt.
		/// </summary>
		public static void ChangeAuftragStatus(VallaliaDbConnection vorg, MandantenAuftrag auftrag, VorgangStatus status)
		{
			if (vorg == null) throw new ArgumentNullException(nameof(vorg));
			if (auftrag == null) throw new ArgumentNullException(nameof(auftrag));

			string sql = "UPDATE MandantAuftrag SET Status = @Status WHERE " + Code(vorg, "Adresscode") + " = @Adresscode AND "
				+ Code(vorg, "Auftrag") + " = @Auftrag AND VZR = @VZR";
			string statusText = status == VorgangStatus.Undefiniert ? string.Empty : ((char)status).ToString();
			VallaliaDataConnector.ExecuteNonQuery(vorg, sql, statusText, auftrag.Adresscode.ToLower(), auftrag.Auftragscode.ToLower(), auftrag.VZR.ToFloat);
			auftrag.DefinedStatus = status;
		}

		private static void LoadSachbearbeiter(VallaliaDbConnection vorg, MandantenAuftrag auftrag)
		{
			string sql = "SELECT SB, Stunden, PlanBeginn FROM AuftragSB WHERE " + Code(vorg, "Auftrag") + " = @Code AND "
				+ Code(vorg, "Adresscode") + " = @AdrCode AND VZR = @VZR";
			using (DbDataReader rd = VallaliaDataConnector.ExecuteReader(vorg, sql,
				auftrag.Auftragscode.ToLower(), auftrag.Adresscode.ToLower(), auftrag.VZR.ToFloat))
			{
				while (rd.Read())
				{
					uint nummer = VallaliaSQLValues.GetUInt(rd, 0);
					if (auftrag.IsSachbearbeiterZugeordnet(nummer)) continue;
					auftrag.AddSachbearbeiter(new AuftragSachbearbeiter(auftrag)
					{
						Nummer = nummer,
						Planstunden = VallaliaSQLValues.GetDecimal(rd, 1),
						PlanBeginn = VallaliaSQLValues.GetDateTime(rd, 2)
					});
				}
			}
		}

		private static Standardauftrag ReadStandardauftrag(DbDataReader rd)
		{
			string vorgStatus = VallaliaSQLValues.GetString(rd, 5);
			// Der Setter nimmt nur "F" oder "A" (leer wird "F"); anderes steht für den Vorgabewert.
			if (!string.Equals(vorgStatus, "A", StringComparison.OrdinalIgnoreCase)) vorgStatus = "F";
			return new Standardauftrag(VallaliaSQLValues.GetString(rd, 0), VallaliaSQLValues.GetString(rd, 1),
				VallaliaSQLValues.GetBoolean(rd, 2), VallaliaSQLValues.GetBoolean(rd, 3), VallaliaSQLValues.GetBoolean(rd, 4), vorgStatus);
		}

		/// <summary>
		/// Die Statusspalte enthält den Buchstaben des Status ('F' fertig, 'A' abgerechnet, ...); leer oder unbekannt ist Undefiniert.
		/// </summary>
		private static VorgangStatus ToVorgangStatus(string status)
		{
			if (string.IsNullOrEmpty(status)) return VorgangStatus.Undefiniert;
			var value = (VorgangStatus)char.ToUpperInvariant(status[0]);
			return Enum.IsDefined(typeof(VorgangStatus), value) ? value : VorgangStatus.Undefiniert;
		}

		private static string Code(VallaliaDbConnection con, string column)
		{
			return con.ServerType == ServerTypes.Access ? column : "LOWER(" + column + ")";
		}

		/// <summary>
		/// Counts the flat fees due today of the client's orders (all of one client). Taken over unchanged from the 073
		/// AuftragManager of another version (out) for its caller AuftragSelection.
		/// </summary>
		public static int GetAnzahlPauschalen(VallaliaDbConnection vorg, IEnumerable<IMandantenAuftrag> auftraege, out string sqlCritString)
		{
			if (auftraege == null)
			{
				throw new ArgumentNullException("auftraege");
			}

			// Counts flat fees due by the end of today whose end date is not before the next due
			// date, or that have no end date.
			string sql = "SELECT COUNT (*) FROM Pauschale WHERE ((Pauschale.EndeDatum >= Pauschale.NaechsterTermin)" +
					" OR (Pauschale.EndeDatum IS NULL)) AND (Pauschale.NaechsterTermin <= @FaelligDate) AND ";
			string joinFrag = "((Pauschale.EndeDatum >= Pauschale.NaechsterTermin) OR (Pauschale.EndeDatum IS NULL)) " +
				  "AND (Pauschale.NaechsterTermin <= {0}) AND ";
			string whereFrag1, whereFrag2;
			if (vorg.ServerType == ServerTypes.MySQL)
			{
				joinFrag += "(LOWER(Pauschale.Adresscode) = {1}) AND (";
				sql += "(LOWER(Pauschale.Adresscode) = @Adresscode) AND (";
				whereFrag1 = "(LOWER(Pauschale.Auftrag) = @Auftrag{0})";
				whereFrag2 = "(LOWER(Pauschale.Auftrag) = {0})";
			}
			else
			{
				joinFrag += "(Pauschale.Adresscode = {1}) AND (";
				sql += "(Pauschale.Adresscode = @Adresscode) AND (";
				whereFrag1 = "(Pauschale.Auftrag = @Auftrag{0})";
				whereFrag2 = "(Pauschale.Auftrag = {0})";
			}

			ArrayList paras = new ArrayList();
			string teilnehmer = null;
			int auftrCount = 0;
			foreach (var auftrag in auftraege)
			{
				if (teilnehmer == null)
				{
					teilnehmer = auftrag.Adresscode;
				}
				else if (!teilnehmer.Equals(auftrag.Adresscode, StringComparison.InvariantCultureIgnoreCase))
				{
					// All orders must belong to one client, because the address appears only once
					// in the statement.
					throw new ArgumentException("Es wurden Aufträge von mehreren Mandanten angegeben.");
				}

				sql += String.Format(whereFrag1, auftrCount) + " OR ";
				joinFrag += String.Format(whereFrag2, VallaliaDbUtils.StringToSQL(auftrag.Auftragscode, vorg.ServerType, true)) + " OR ";

				paras.Add(auftrag.Auftragscode.ToLower());
				auftrCount++;
			}

			// At least one order is required, otherwise the OR list would be empty.
			if (auftrCount == 0)
			{
				throw new ArgumentException("Keine Aufträge angegeben.");
			}

			// The address parameter goes first because @Adresscode comes before the @Auftrag
			// placeholders in the statement. The due date is passed separately, before the list.
			paras.Insert(0, teilnehmer.ToLower());
			sql = sql.Substring(0, sql.Length - 4) + ")";
			// Fills in the same criteria as literals for sqlCritString, with the end of today
			// (23:59:59) as the due date.
			joinFrag = String.Format(joinFrag,
									 VallaliaDbUtils.DateToSQL(DateTime.Today + new TimeSpan(23, 59, 59), vorg.ServerType),
									 VallaliaDbUtils.StringToSQL(teilnehmer, vorg.ServerType, true));

			joinFrag = joinFrag.Substring(0, joinFrag.Length - 4) + ")";
			sqlCritString = joinFrag;

			return VallaliaDataConnector.ExecuteScalarInt(vorg, sql,
													 DateTime.Today + new TimeSpan(23, 59, 59), paras.ToArray());
		}
	}
}
