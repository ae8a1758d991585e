/*
 * Reads the Sachgebiet definitions from a key=value text file under the given drive root. It keeps
 * them as a list plus an ID-to-position dictionary for lookups by ID. Lines that cannot be parsed
 * are skipped, and both the uint indexer and Bezeichnung return null for an unknown ID.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace Vallalia.Stamm.Kanzlei
{
	[DebuggerDisplay("{ID} {Bezeichnung}")]
	public class PruefungSachgebiet
	{
		private readonly uint id;
		private readonly string bezeichnung;

		internal PruefungSachgebiet(uint id, string bezeichnung)
		{
			this.id = id;
			this.bezeichnung = bezeichnung;
		}

		/// <summary>
		/// Sachgebietsnummer gem. DB-Spalte.
		/// </summary>
		[CLSCompliant(false)]
		public uint ID { get { return this.id; } }

		/// <summary>
		/// Bezeichnung aus effektiver prsgeb.csv.
		/// </summary>
		public string Bezeichnung { get { return this.bezeichnung; } }
	}

	/// <summary>
	/// Liste der Sachgebiete aus prsgeb.csv; unten in Methode FromTextRow(string row) findet man das Format.
	/// </summary>
	public class PruefungSachgebiete : List<PruefungSachgebiet>
	{
		/// <summary>
		/// Maps each Sachgebiet ID to its position in the list; the private Add keeps it in step
		/// with the list.
		/// </summary>
		private readonly Dictionary<uint, int> indexes;
		private const string csv = "winhmd\\daten\\kan\\prsgeb.csv";

		PruefungSachgebiete()
		{
			this.indexes = new Dictionary<uint, int>();
		}

		/// <summary>
		/// Lade Definitionen aus $(WMDRIVE)/winhmd/daten/kan/prsgeb.csv.
		/// </summary>
		/// <param name="wmDrive">WMDRIVE</param>
		public PruefungSachgebiete(string wmDrive) : this()
		{
			string path = Path.Combine(wmDrive, csv);
			if (!File.Exists(path))
				throw new ApplicationException("Definitionsdatei der Sachgebiete fehlt. Installation unvollständig.");

			// If the file contains the same ID twice, Dictionary.Add throws inside Add, which
			// aborts the constructor.
			string[] lines = File.ReadAllLines(path, Encoding.Default);
			foreach (string line in lines)
			{
				PruefungSachgebiet sg = FromTextRow(line);
				if (sg != null)
					Add(sg);
			}
		}

		/// <summary>
		/// Sachgebietsdefinition mit der angegebenen ID oder null.
		/// </summary>
		[CLSCompliant(false)]
		public PruefungSachgebiet this[uint id]
		{
			get
			{
				if (this.indexes.TryGetValue(id, out int idx))
					return base[idx];
				else
					return null;
			}
		}

		private new void Add(PruefungSachgebiet item)
		{
			base.Add(item);
			// Count - 1 is the position that base.Add has just filled.
			this.indexes.Add(item.ID, this.Count - 1);
		}

		[CLSCompliant(false)]
		public string Bezeichnung(uint id)
		{
			PruefungSachgebiet sg = this[id];
			if (sg != null)
				return sg.Bezeichnung;
			else
				return null;
		}

		private static PruefungSachgebiet FromTextRow(string row)
		{
			if (string.IsNullOrEmpty(row))
				return null;

			// Splits only at the first '=', so "12=a=b" gives ID 12 and the name "a=b". Because of
			// RemoveEmptyEntries, "12=" yields a single part and the line is rejected.
			string[] spl = row.Split(new char[] { '=' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (spl.Length == 2)
			{
				// An ID that is zero or not an unsigned integer is rejected, for example "0=X" or
				// "x=Y".
				if (uint.TryParse(spl[0], out uint id) && id > 0)
					return new PruefungSachgebiet(id, spl[1]);
				else
					return null;
			}

			return null;
		}
	}
}
