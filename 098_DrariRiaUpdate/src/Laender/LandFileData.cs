/*
 * Serializable carrier for one country's exported data. The scalar fields are fixed in the
 * constructor, while the Bundeslaender dictionary and the UmsatzsteuerList start empty and are
 * filled afterwards by LaenderExporter. LaenderImporter copies every property back into a Land.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace DrariRia.Update.Laender
{
	/// <summary>
	/// BinaryFormatter stores these private fields by name, so renaming, removing or retyping one
	/// breaks reading files saved with the current layout.
	/// </summary>
	[Serializable, EditorBrowsable(EditorBrowsableState.Never), System.Diagnostics.DebuggerDisplay("{ISO2} - {Name}")]
	public class LandFileData
	{
		/// <summary>
		/// Keyed by Bundesland Kuerzel, so two entries with the same Kuerzel in one country make
		/// the exporter's Add throw. The key comparison is case-sensitive, while the importer
		/// matches Kuerzel case-insensitively.
		/// </summary>
		private readonly Dictionary<string, LandFileDataBl> bundeslaender;

		private readonly string iso2;
		private readonly string name;
		private readonly bool euland;
		private readonly string vorwahl;
		private readonly string plzFormat;
		private readonly string waehrung;
		/// <summary>
		/// Holds a KnownLand value as an int; the importer casts it back and skips the laender
		/// table for KnownLand.Unbekannt.
		/// </summary>
		private readonly int kennung;
		private readonly string bezeichnungStaatsangehoerigkeit;
		private readonly string waehrungsbezeichnung;
		private readonly int isonum;
		private readonly string ustidLaenderkennung;
		private readonly DateTime euLandAb;
		private readonly DateTime euLandBis;
		private readonly List<UmsatzsteuerLandFileData> umsatzsteuerList;

		internal LandFileData(string iso2, string name, bool euland, string vorwahl, string plzFormat, string waehrung, int kennung,
			string bezeichnungStaatsangehoerigkeit, string waehrungsbezeichnung, int isonum, string ustidlaenderkennung, DateTime euLandAb, DateTime euLandBis)
		{
			this.iso2 = iso2;
			this.name = name;
			this.euland = euland;
			this.vorwahl = vorwahl;
			this.plzFormat = plzFormat;
			this.waehrung = waehrung;
			this.kennung = kennung;
			this.bezeichnungStaatsangehoerigkeit = bezeichnungStaatsangehoerigkeit;
			this.waehrungsbezeichnung = waehrungsbezeichnung;
			this.isonum = isonum;
			this.ustidLaenderkennung = ustidlaenderkennung;
			this.bundeslaender = new Dictionary<string, LandFileDataBl>();
			this.euLandAb = euLandAb;
			this.euLandBis = euLandBis;
			// Only the two collections are created here; both stay mutable even though their
			// fields are readonly.
			this.umsatzsteuerList = new List<UmsatzsteuerLandFileData>();
		}

		public List<UmsatzsteuerLandFileData> UmsatzsteuerList { get { return this.umsatzsteuerList; } }
		public DateTime EULandAb { get { return this.euLandAb; } }
		public DateTime EULandBis { get { return this.euLandBis; } }
		internal Dictionary<string, LandFileDataBl> Bundeslaender { get { return this.bundeslaender; } }
		public string ISO2 { get { return this.iso2; } }
		public string Name { get { return this.name; } }
		public bool EULand { get { return this.euland; } }
		public string Vorwahl { get { return this.vorwahl; } }
		public string PLZFormat { get { return this.plzFormat; } }
		public string Waehrung { get { return this.waehrung; } }
		public int Kennung { get { return this.kennung; } }
		public string BezeichnungStaatsangehoerigkeit { get { return this.bezeichnungStaatsangehoerigkeit; } }
		public string Waehrungsbezeichnung { get { return this.waehrungsbezeichnung; } }
		public int ISONum { get { return this.isonum; } }
		public string UStIdLaenderkennung { get { return this.ustidLaenderkennung; } }
	}
}
