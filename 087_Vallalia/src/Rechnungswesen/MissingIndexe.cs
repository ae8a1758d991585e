/*
 * Collects the account numbers an evaluation task needs, for a chart of accounts with a given
 * number of account digits. The set belongs either to a client, given by number and id, or to an
 * archive. The two internal constructors chain to the private one, and every identifying value
 * passed in must be non-zero. The fields of the variant that is not used stay 0. AddKonto adds
 * only new numbers and clears the cached read-only wrapper, and Konten sorts and wraps the list
 * again on its next read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// Beschreibt die Kontenindexe oder Monatsindexe, die zur Ausführung eines Auswertungs-Tasks benötigt werden.
	/// </summary>
	public sealed class MissingIndexe
	{
		//--> Variables.
		#region

		#region fields

		private readonly ArchivKennzeichnen archiv = 0;
		private readonly int mandantNr = 0;
		private readonly long mandantId = 0;
		private readonly long kontenplan = 0;
		private readonly int stellensachkonten = 0;
		private readonly List<long> konten = null;

		#endregion fields
		#region readonly wrappers

		/// <summary>
		/// Cached wrapper for Konten. Null means the list changed since the last read and must be
		/// sorted and wrapped again.
		/// </summary>
		private ReadOnlyCollection<long> kontenReadOnly = null;

		#endregion readonly wrappers

		#endregion

		#region Properties.
		#region Archiv

		public ArchivKennzeichnen Archiv
		{
			get { return (this.archiv); }
		}

		#endregion Archiv
		#region MandantNr

		public int MandantNr
		{
			get { return (this.mandantNr); }
		}

		#endregion MandantNr
		#region MandantId

		public long MandantId
		{
			get { return (this.mandantId); }
		}

		#endregion MandantId

		#region Kontenplan

		public long Kontenplan
		{
			get { return (this.kontenplan); }
		}

		#endregion Kontenplan
		#region Stellensachkonten

		public int Stellensachkonten
		{
			get { return (this.stellensachkonten); }
		}

		#endregion Stellensachkonten

		#region Konten

		public ReadOnlyCollection<long> Konten
		{
			get
			{
				if (this.kontenReadOnly == null)
				{
					// Sorts the list in place, so AddKonto(300), AddKonto(100) and AddKonto(200)
					// read back as 100, 200, 300.
					this.konten.Sort();
					this.kontenReadOnly = this.konten.AsReadOnly();
				}
				return (this.kontenReadOnly);
			}
		}

		#endregion Konten

		#endregion

		//--> Constructors.
		#region

		private MissingIndexe(long kontenplan, int stellensachkonten)
		{
			// Only 0 is rejected, so negative values pass these checks.
			if (kontenplan == 0) { throw (new ArgumentException("Keinen Kontenplan angegeben.", "kontenplan")); }
			if (stellensachkonten == 0) { throw (new ArgumentException("Keine Anzahl Sachkontenstellen angegeben.", "stellensachkonten")); }

			this.kontenplan = kontenplan;
			this.stellensachkonten = stellensachkonten;
			this.konten = new List<long>();
		}

		internal MissingIndexe(int mandantNr, long mandantId, long kontenplan, int stellensachkonten)
			: this(kontenplan, stellensachkonten)
		{
			// This client variant leaves archiv at its default of 0.
			if (mandantNr == 0) { throw (new ArgumentException("Keine VB Mandantennummer angegeben.", "mandantNr")); }
			if (mandantId == 0) { throw (new ArgumentException("Keine Postgre Mandanten-Id angegeben.", "mandantId")); }

			this.mandantNr = mandantNr;
			this.mandantId = mandantId;
		}

		internal MissingIndexe(ArchivKennzeichnen archiv, long kontenplan, int stellensachkonten)
			: this(kontenplan, stellensachkonten)
		{
			// This archive variant leaves mandantNr and mandantId at 0.
			if (archiv == 0) { throw (new ArgumentException("Kein Archiv angegeben.", "archiv")); }

			this.archiv = archiv;
		}

		#endregion

		//--> Methods.
		#region

		#region AddKonto

		internal void AddKonto(long kontonummer)
		{
			// Duplicates are ignored, and the cache is cleared only when a number is actually
			// added.
			if (!this.konten.Contains(kontonummer))
			{
				this.konten.Add(kontonummer);
				this.kontenReadOnly = null;
			}
		}

		#endregion AddKonto

		#endregion
	}
}
