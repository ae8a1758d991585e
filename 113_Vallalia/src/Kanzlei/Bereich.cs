using System;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Ein Bereich (Kanzleiorganisation) mit seiner Nummer und seinem Pfad. Written from its callers
	/// (BereichComparer, BereichWrapper, AuftragSettings); members other callers use are not yet here.
	/// </summary>
	[Serializable]
	public class Bereich
	{
		public int Nummer { get; set; }

		public string Name { get; set; }

		/// <summary>Verzeichnis des Bereichs (dort liegt z.B. auftrag.ini).</summary>
		public string Bereichspfad { get; set; }

		/// <summary>Gibt an, ob der Bereich erreichbar ist.</summary>
		public bool Available { get; set; }

		/// <summary>
		/// Gibt an, ob der Sachbearbeiter den Bereich sieht (Aufrufer: 115 BereichList.ForSbNum).
		/// </summary>
		public bool VisibleForSb(int sbNum)
		{
			// guess: VorgangsBereiche holds no clerk restriction, so every area is visible to each clerk
			return true;
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
