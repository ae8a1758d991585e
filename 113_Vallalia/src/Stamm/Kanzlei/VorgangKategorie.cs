/*
 * Describes a category with an id, a name and display colors, and loads categories from the
 * Vorgangskategorien table. Both load methods extend one shared SELECT with their own WHERE or
 * ORDER BY and map each row through FromReader. FromReader reads columns by position, so it
 * depends on the column order of that SELECT.
 */
using System;
using System.Data.Common;
using System.Drawing;

using Vallalia.Data;

namespace Vallalia.Stamm.Kanzlei
{
	[Serializable]
	[System.Diagnostics.DebuggerDisplay("{Id} {Bezeichnung}")]
	public class VorgangKategorie
	{
		int id;
		Color backColor;
		Color foregroundColor;
		string bezeichnung;

		/// <summary>
		/// Colors start at the system window text and window colors, so a category whose stored
		/// color is 0 keeps these defaults.
		/// </summary>
		public VorgangKategorie()
		{
			this.foregroundColor = SystemColors.WindowText;
			this.backColor = SystemColors.Window;
		}

		public int Id
		{
			get { return id; }
			set { id = value; }
		}

		public string Bezeichnung
		{
			get { return bezeichnung; }
			set { bezeichnung = value; }
		}


		public Color ForegroundColor
		{
			get { return foregroundColor; }
			set { foregroundColor = value; }
		}

		public Color BackColor
		{
			get { return backColor; }
			set { backColor = value; }
		}
	}

	public static class VorgangKategorieManager
	{
		#region SELECT Statements
		/// <summary>Datenbankabfrage für alle Kategorien.</summary>
		const string sql = "SELECT ID, Bezeichnung, ForeColor, BackColor FROM Vorgangskategorien";
		#endregion

		#region Laden von Kategorien
		/// <summary>
		/// Loads a vorgangKategorie.
		/// </summary>
		public static VorgangKategorie LoadKategorie(VallaliaDbConnection vorg, int id)
		{
			// If no row matches, the method returns null instead of throwing.
			string my_sql = sql + " WHERE ID = @ID";
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(vorg, my_sql, id))
			{
				if (reader.Read())
					return FromReader(reader);
				return null;
			}
		}

		/// <summary>
		/// Loads all vorgangKategorien.
		/// </summary>
		public static System.Collections.Generic.List<VorgangKategorie> LoadKategorien(VallaliaDbConnection vorg)
		{
			// Results are sorted by ID; an empty table gives an empty list, not null.
			string my_sql = sql + " ORDER BY ID";
			using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(vorg, my_sql))
			{
				System.Collections.Generic.List<VorgangKategorie> results =
					new System.Collections.Generic.List<VorgangKategorie>();

				while (reader.Read())
					results.Add(FromReader(reader));
				return results;
			}
		}
		#endregion

		#region Interne Object Access Layer Methoden
		/// <summary>
		/// Initialisiert ein VorgangKategorie Objekt mit Daten aus einem DbDataReader.
		/// </summary>
		private static VorgangKategorie FromReader(System.Data.Common.DbDataReader reader)
		{
			VorgangKategorie kategorie = new VorgangKategorie();

			kategorie.Id = VallaliaSQLValues.GetInt(reader, 0);
			kategorie.Bezeichnung = VallaliaSQLValues.GetString(reader, 1);

			// Stored colors are OLE color integers converted with ColorTranslator.FromOle. A value
			// of 0 counts as unset and keeps the default set in the constructor.
			int color = VallaliaSQLValues.GetInt(reader, 2);
			if (color != 0)	kategorie.ForegroundColor = ColorTranslator.FromOle(color);

			color = VallaliaSQLValues.GetInt(reader, 3);
			if (color != 0)	kategorie.BackColor = ColorTranslator.FromOle(color);
			return kategorie;
		}
		#endregion
	}
}
