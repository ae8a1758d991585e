/*
 * Holds a fixed lookup list of tax kinds. Each entry pairs a MandantFinanzamtSteuerArt value with
 * a short Kuerzel and a display Bezeichnung. The constructor fills the list with eleven entries.
 * The string and enum indexers find an entry through GetIndex and return null when nothing
 * matches.
 */
using System;
using System.Collections.Generic;

using Vallalia.Stamm;

namespace Vallalia.Beratung
{
	internal class SteuerArtCollection : List<SteuerArtCollection.SteuerArt>
	{
		internal SteuerArtCollection()
		{
			Add(new SteuerArt(MandantFinanzamtSteuerArt.Betriebssteuernummer, "BSt", "Betriebssteuernummer"));
			Add(new SteuerArt(MandantFinanzamtSteuerArt.Einheit_und_ges_Feststellung, "FSt", "Einheitliche und gesonderte Feststellung"));
			Add(new SteuerArt(MandantFinanzamtSteuerArt.Einkommensteuer, "ESt", "Einkommensteuer"));
			Add(new SteuerArt(MandantFinanzamtSteuerArt.Einkommensteuer_Ehegatte, "EStE", "Einkommensteuer Ehegatte"));
			Add(new SteuerArt(MandantFinanzamtSteuerArt.Erbschafts_Schenkungssteuer, "ESSt", "Erbschafts. und Schenkungssteuer"));
			Add(new SteuerArt(MandantFinanzamtSteuerArt.Gewerbesteuer, "GSt", "Gewerbesteuer"));
			Add(new SteuerArt(MandantFinanzamtSteuerArt.Grund_Gewerbesteuer, "GrdSt", "Grund. Gewerbesteuer"));
			Add(new SteuerArt(MandantFinanzamtSteuerArt.Koerperschaftsteuer, "SolmeRex", "Körperschaftsteuer"));
			Add(new SteuerArt(MandantFinanzamtSteuerArt.Lohnsteuer, "LSt", "Lohnsteuer"));
			Add(new SteuerArt(MandantFinanzamtSteuerArt.Umsatzsteuer, "USt", "Umsatzsteuer"));
			Add(new SteuerArt(MandantFinanzamtSteuerArt.Vermoegensteuer, "VermSt", "Vermögensteuer"));
		}

		/// <summary>
		/// Kuerzel matching is exact and case-sensitive, so 'ust' finds nothing.
		/// </summary>
		public SteuerArtCollection.SteuerArt this[string Kuerzel]
		{
			get
			{
				int i = GetIndex(Kuerzel);
				if (i > -1) return this[i];
				else return null;
			}
		}
		public SteuerArtCollection.SteuerArt this[MandantFinanzamtSteuerArt Art]
		{
			get
			{
				int i = GetIndex(Art);
				if (i > -1) return this[i];
				else return null;
			}
		}

		/// <summary>
		/// FindIndex returns the index of the first match or -1, and the indexers turn -1 into
		/// null.
		/// </summary>
		public int GetIndex(MandantFinanzamtSteuerArt art)
		{
			Predicate<SteuerArtCollection.SteuerArt> match = delegate(SteuerArtCollection.SteuerArt item)
			{
				return item.Art == art;
			};

			return this.FindIndex(match);
		}
		public int GetIndex(string kuerzel)
		{
			Predicate<SteuerArtCollection.SteuerArt> match = delegate(SteuerArtCollection.SteuerArt item)
			{
				return item.Kuerzel == kuerzel;
			};

			return this.FindIndex(match);
		}

		/// <summary>
		/// An immutable entry. ToString returns Bezeichnung, so converting an entry to a string
		/// gives its long name.
		/// </summary>
		public class SteuerArt
		{
			private readonly MandantFinanzamtSteuerArt art;
			private readonly string kuerzel;
			private readonly string bezeichnung;

			internal SteuerArt(MandantFinanzamtSteuerArt art, string kuerzel, string bezeichnung)
			{
				this.art = art;
				this.kuerzel = kuerzel;
				this.bezeichnung = bezeichnung;
			}

			public MandantFinanzamtSteuerArt Art
			{
				get { return art; }
			}
			public string Kuerzel
			{
				get { return kuerzel; }
			}
			public string Bezeichnung
			{
				get { return bezeichnung; }
			}

			public override string ToString()
			{
				return Bezeichnung;
			}
		}
	}
}
