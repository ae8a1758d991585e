using System;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// The saved settings of one template (by its Guid) in VorlagenEinstellungen.xml, as
	/// <see cref="LoadSaveEinstellungen"/> reads and writes them.
	/// </summary>
	public class SaveVorlagenProperties
	{
		public SaveVorlagenProperties(Guid guid, int anzahl, bool konsolidieren, bool handelsbilanz, bool steuerbilanz,
			bool blockansicht, bool rasterlinien, int zusatztext, int fromWG, int toWG, int fromKonto, int toKonto, int buchungsart)
		{
			Guid = guid;
			Anzahl = anzahl;
			Konsolidieren = konsolidieren;
			Handelsbilanz = handelsbilanz;
			Steuerbilanz = steuerbilanz;
			Blockansicht = blockansicht;
			Rasterlinien = rasterlinien;
			Zusatztext = zusatztext;
			FromWG = fromWG;
			ToWG = toWG;
			FromKonto = fromKonto;
			ToKonto = toKonto;
			Buchungsart = buchungsart;
		}

		public Guid Guid { get; }
		public int Anzahl { get; }
		public bool Konsolidieren { get; }
		public bool Handelsbilanz { get; }
		public bool Steuerbilanz { get; }
		public bool Blockansicht { get; }
		public bool Rasterlinien { get; }
		public int Zusatztext { get; }
		public int FromWG { get; }
		public int ToWG { get; }
		public int FromKonto { get; }
		public int ToKonto { get; }
		public int Buchungsart { get; }
	}
}
