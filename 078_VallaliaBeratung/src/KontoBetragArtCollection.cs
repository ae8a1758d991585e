/*
 * Builds an ordered list of KontoBetragArt entries and looks entries up by either key. Each entry
 * pairs a BausteinKontoArten value with a Kuerzel code and a display text. Both indexers call the
 * matching GetIndex overload and turn its -1 miss into null. KontoBetragArt is immutable and
 * prints as its Bezeichnung.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Beratung
{
	class KontoBetragArtCollection : List<KontoBetragArtCollection.KontoBetragArt>
	{
		/// <summary>
		/// Parameterless construction includes the Unknow entry.
		/// </summary>
		internal KontoBetragArtCollection() :this(true) {}

		internal KontoBetragArtCollection(bool withUnknown)
		{
			// When the Unknow entry is added, it sits at index 0 and shifts every later entry by
			// one, so positions differ between the two constructors: EBWert is at index 2 with it
			// and at index 1 without it.
			if (withUnknown)
				this.Add(new KontoBetragArt(BausteinKontoArten.Unknow, "UNK", "Unbekannt"));

			this.Add(new KontoBetragArt(BausteinKontoArten.Default, "", "Standard (Bilanzgliederung)"));
			this.Add(new KontoBetragArt(BausteinKontoArten.EBWert, "EB", "EB - Wert"));
			this.Add(new KontoBetragArt(BausteinKontoArten.Soll, "JS", "JVZ - Soll"));
			this.Add(new KontoBetragArt(BausteinKontoArten.Haben, "JH", "JVZ - Haben"));
			this.Add(new KontoBetragArt(BausteinKontoArten.Umbuchung_Soll, "US", "Umbuchungen - Soll"));
			this.Add(new KontoBetragArt(BausteinKontoArten.Umbuchung_Haben, "UH", "Umbuchungen - Haben"));
			this.Add(new KontoBetragArt(BausteinKontoArten.Saldo_Fibu, "SF", "Saldo - Fibu"));
			this.Add(new KontoBetragArt(BausteinKontoArten.Saldo_Jahr, "SJ", "Saldo - Jahresabschluss"));
			this.Add(new KontoBetragArt(BausteinKontoArten.SaldoClearing, "SC", "Saldo - Clearing"));
		}

		/// <summary>
		/// Returns null rather than throwing when no entry has this code; this[i] here resolves to
		/// List's own int indexer.
		/// </summary>
		public KontoBetragArt this[string Kuerzel]
		{
			get
			{
				int i = this.GetIndex(Kuerzel);
				if (i > -1)
					return this[i];
				else
					return null;
			}
		}

		public KontoBetragArt this[BausteinKontoArten art]
		{
			get
			{
				int i = this.GetIndex(art);
				if (i > -1)
					return this[i];
				else
					return null;
			}
		}

		/// <summary>
		/// FindIndex scans in insertion order, returns the first match, and yields -1 when nothing
		/// matches.
		/// </summary>
		public int GetIndex(BausteinKontoArten art)
		{
			Predicate<KontoBetragArt> match = item => item.Art == art;
			return this.FindIndex(match);
		}

		public int GetIndex(string kuerzel)
		{
			Predicate<KontoBetragArt> match = item => item.Kuerzel == kuerzel;
			return this.FindIndex(match);
		}


		public class KontoBetragArt
		{
			private readonly BausteinKontoArten art;
			private readonly string kuerzel;
			private readonly string bezeichnung;

			internal KontoBetragArt(BausteinKontoArten art, string kuerzel, string bezeichnung)
			{
				this.art = art;
				this.kuerzel = kuerzel;
				this.bezeichnung = bezeichnung;
			}

			public BausteinKontoArten Art { get { return this.art; } }
			public string Kuerzel { get { return kuerzel; }	}
			public string Bezeichnung { get	{ return bezeichnung; } }

			public override string ToString()
			{
				return this.Bezeichnung;
			}
		}
	}
}
