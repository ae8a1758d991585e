/*
 * Holds one read-only record of country data: ISO2 code, name, EU flag, Vorwahl, PLZ format,
 * Waehrung, an integer Kennung and a BezeichnungStaatsangehoerigkeit. The internal constructor
 * sets all fields once, so only code in this assembly can fill an instance, and the get-only
 * properties read them back.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace DrariRia.Update.Banken
{
	/// <summary>
	/// Serializable lets the readonly fields be serialized as they are; EditorBrowsable Never hides
	/// the type from editor completion lists.
	/// </summary>
	[Serializable, EditorBrowsable(EditorBrowsableState.Never), DebuggerDisplay("{BLZ} - {Name}")]
	public struct BankFileData
	{
		/// <summary>
		/// Copies each argument into its field unchanged, with no checks, so null strings stay
		/// null.
		/// </summary>
		internal BankFileData(string iso2, string name, bool euLand, string vorwahl, string plzFormat, string waehrung,
			int kennung, string bezeichnungStaatsangehoerigkeit)
		{
			this.iso2 = iso2;
			this.name = name;
			this.euLand = euLand;
			this.vorwahl = vorwahl;
			this.plzFormat = plzFormat;
			this.waehrung = waehrung;
			this.kennung = kennung;
			this.bezeichnungStaatsangehoerigkeit = bezeichnungStaatsangehoerigkeit;
		}

		/// <summary>
		/// A default instance bypasses the constructor, leaving every string null, euLand false and
		/// kennung 0.
		/// </summary>
		private readonly string iso2;

		private readonly string name;

		private readonly bool euLand;

		private readonly string vorwahl;

		private readonly string plzFormat;

		private readonly string waehrung;

		private readonly int kennung;

		private readonly string bezeichnungStaatsangehoerigkeit;

		public string ISO2
		{
			get { return iso2; }
		}

		public string Name
		{
			get { return name; }
		}

		public bool EULand
		{
			get { return euLand; }
		}

		public string Vorwahl
		{
			get { return vorwahl; }
		}

		public string PLZFormat
		{
			get { return plzFormat; }
		}

		public string Waehrung
		{
			get { return waehrung; }
		}

		public int Kennung
		{
			get { return kennung; }
		}

		public string BezeichnungStaatsangehoerigkeit
		{
			get { return bezeichnungStaatsangehoerigkeit; }
		}
	}
}
