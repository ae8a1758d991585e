/*
 * Reads records from a textbaustein table into Textbaustein objects. Each of the two entry points
 * checks its arguments and opens a VallaliaDbConnection, either to a Mandant database by number or
 * to the Archiv database on the given drive. It then hands that connection to LoadTextbausteine,
 * which does the reading. A database without the table yields an empty list rather than an error.
 */
namespace Vallalia.Stamm
{
	using System;
	using System.Collections.Generic;
	using System.Data.Common;
	using Vallalia.Data;

	/// <summary>
	/// Stellt einen Textbaustein.
	/// </summary>
	[System.Diagnostics.DebuggerDisplay("{Id} - {Suchname} - {Text}")]
	public class Textbaustein
	{
		private int id;
        private int gruppe;
        private int anzahlAktivierungen;
        private DateTime beginn;
        private DateTime ende;
		private String suchname;
		private String text;

		public int Id {
			get { return this.id; }
			set { this.id = value; }
		}

		public int Gruppe {
			get { return this.gruppe; }
			set { this.gruppe = value; }
		}

		public int AnzahlAktivierungen {
			get { return this.anzahlAktivierungen; }
			set { this.anzahlAktivierungen = value; }
		}

		public DateTime Beginn {
			get { return this.beginn; }
			set { this.beginn = value; }
		}

		public DateTime Ende {
			get { return this.ende; }
			set { this.ende = value; }
		}

		public String Suchname {
			get { return this.suchname; }
			set { this.suchname = value; }
		}

		public String Text {
			get { return this.text; }
			set { this.text = value; }
		}
	}

	/// <summary>
	/// Liest Textbausteine aus Mandanten- und Archivdatenbanken.
	/// </summary>
	public static class TextbausteinManager
	{
		[CLSCompliant(false)]
		public static List<Textbaustein> LoadMandantTextbausteine(string laufwerk, uint mandantNr)
		{
			if (string.IsNullOrEmpty(laufwerk))
			{
				throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");
			}
			// Because mandantNr is unsigned it cannot be negative, so 0 is the only value rejected
			// here.
			if (mandantNr == 0)
			{
				throw new ArgumentException("Keine Mandantennummer angegeben.", "mandantNr");
			}

			using (VallaliaDbConnection con = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Mandant, mandantNr, true))
			{
				// Returning inside the using block is fine: the list is fully built before the
				// connection is disposed.
				return LoadTextbausteine(con);
			}
		}

		public static List<Textbaustein> LoadArchivTextbausteine(string laufwerk)
		{
			if (string.IsNullOrEmpty(laufwerk))
			{
				throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");
			}

			using (VallaliaDbConnection con = new VallaliaDbConnection(laufwerk, VallaliaDbTypEnum.Archiv, true))
			{
				return LoadTextbausteine(con);
			}
		}

		/// <summary>
		/// The caller keeps ownership of con; this method neither opens nor disposes it.
		/// </summary>
		public static List<Textbaustein> LoadTextbausteine(VallaliaDbConnection con)
		{
			if (con == null)
			{
				throw new ArgumentNullException("con");
			}

			var items = new List<Textbaustein>();

			// Checking for the table first keeps a missing table from surfacing as a query
			// failure.
			bool tableExists = VallaliaDbUtils.IsTableInDatabase(con, "textbaustein");
			if (tableExists == false)
			{
				return items;
			}

			// The query has no ORDER BY, so list order follows whatever order the reader returns.
			// The column textbaustein ends up in Text.
			using (var reader = VallaliaDataConnector.ExecuteReader(con, "SELECT id, gruppe, anzahlaktivierungen, beginn, ende, suchname, textbaustein FROM textbaustein"))
			{
				while (reader.Read())
				{
					items.Add(new Textbaustein()
					{
						Id = VallaliaSQLValues.GetInt(reader, "id"),
						Gruppe = VallaliaSQLValues.GetInt(reader, "gruppe"),
						AnzahlAktivierungen = VallaliaSQLValues.GetInt(reader, "anzahlaktivierungen"),
						Beginn = VallaliaSQLValues.GetDateTime(reader, "beginn"),
						Ende = VallaliaSQLValues.GetDateTime(reader, "ende"),
						Suchname = VallaliaSQLValues.GetString(reader, "suchname"),
						Text = VallaliaSQLValues.GetString(reader, "textbaustein"),
					});
				}
			}
			// The list is empty when the table exists but has no rows.
			return items;
		}
	}
}
