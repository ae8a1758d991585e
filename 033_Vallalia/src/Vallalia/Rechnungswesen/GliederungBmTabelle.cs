/*
 * Models a Gliederung BM table, identified by a table number plus either an archive flag or a
 * client number. It also converts lists of these tables to and from a text definition of
 * "TabelleNr:Code" entries joined by ";". In that definition a positive code is the archive value
 * and a negative code is the negated Mandant.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Rechnungswesen
{
	[Serializable]
	[System.Diagnostics.DebuggerDisplay("{TabelleNr}")]
	public class GliederungBmTabelle
	{
		private readonly int tabelleNr;
		private readonly ArchivKennzeichnen archiv;
		private readonly int mandant;
		private string bezeichnung;

		public GliederungBmTabelle(int tabelleNr, ArchivKennzeichnen archiv)
		{
			// Table number zero is rejected, so ParseDefinition throws on an entry such as "0:2"
			// rather than skipping it.
			if (tabelleNr == 0)
				throw new ArgumentException("Keine Tabellennummer angegeben");
			
			if (archiv == ArchivKennzeichnen.None)
				throw new ArgumentException("Kein Archiv angegeben");

			this.tabelleNr = tabelleNr;
			this.archiv = archiv;
		}

		/// <summary>
		/// Leaves archiv at its default value; CreateDefinition writes -Mandant only when Archiv
		/// equals ArchivKennzeichnen.None.
		/// </summary>
		public GliederungBmTabelle(int tabelleNr, int mandant)
		{
			if (tabelleNr == 0)
				throw new ArgumentException("Keine Tabellennummer angegeben");

			if (mandant == 0)
				throw new ArgumentException("Keinen Mandanten angegeben");

			this.tabelleNr = tabelleNr;
			this.mandant = mandant;
		}

		public int TabelleNr
		{
			get { return this.tabelleNr; }
		}

		public ArchivKennzeichnen Archiv
		{
			get { return this.archiv; }
		}

		public int Mandant
		{
			get { return this.mandant; }
		}

		public string Bezeichnung
		{
			get { return this.bezeichnung; }
			set { this.bezeichnung = value; }
		}

		public override string ToString()
		{
			// Archives other than Vallalia and Kanzlei get no tag, so the label then starts with a
			// space, e.g. " 12".
			string aKz = string.Empty;
			switch (this.archiv)
			{
				case ArchivKennzeichnen.Vallalia:
					aKz = "(H)";
					break;
				case ArchivKennzeichnen.Kanzlei:
					aKz = "(K)";
					break;
			}

			if (String.IsNullOrEmpty(this.Bezeichnung))
			{
				return aKz + " " + this.TabelleNr;
			}
			else
			{
				return aKz + " " + this.Bezeichnung;
			}
		}

		public static List<GliederungBmTabelle> ParseDefinition(string definition)
		{
			List<GliederungBmTabelle> list = new List<GliederungBmTabelle>();

			if (String.IsNullOrEmpty(definition))
			{
				return list;
			}

			string[] defs = definition.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);

			foreach(string def in defs)
			{
				// Fields after the second are ignored, so "5:2:9" reads as table 5, code 2;
				// entries without a colon or with non-numeric parts are dropped silently.
				string[] tada = def.Split(new string[] { ":" }, StringSplitOptions.None);
				
				int tabNr;
				int arch;

				if (tada.Length > 1
					&& Int32.TryParse(tada[0].Trim(), out tabNr)
					&& Int32.TryParse(tada[1].Trim(), out arch))
				{
					// Code zero fits neither constructor and is skipped; e.g. "12:2;7:-5" yields
					// table 12 with archive value 2 and table 7 with Mandant 5.
					if (arch > 0)
					{
						list.Add(new GliederungBmTabelle(tabNr, (ArchivKennzeichnen)arch));
					}
					else if (arch < 0)
					{
						list.Add(new GliederungBmTabelle(tabNr, (-arch)));
					}
				}
			}

			return list;
		}

		public static string CreateDefinition(IEnumerable<GliederungBmTabelle> collection)
		{
			if (collection == null)
			{
				throw new ArgumentNullException("collection");
			}

			string def = string.Empty;

			foreach (GliederungBmTabelle bmTab in collection)
			{
				int a = bmTab.Archiv == ArchivKennzeichnen.None
					? -bmTab.Mandant : ((int)bmTab.Archiv);
				def += bmTab.TabelleNr + ":" + a + ";";
			}

			if (!String.IsNullOrEmpty(def))
			{
				// Drops the trailing ";"; an empty collection gives an empty string.
				def = def.Remove(def.Length - 1);
			}

			return def;
		}
	}
}
