using System;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Ein Kundeninfo-Typ (Zeile der Tabelle KundenInfoTyp).
	/// </summary>
	[Serializable]
	public class KundenInfoType
	{
		internal KundenInfoType(int id, string bezeichnung)
		{
			Id = id;
			Bezeichnung = bezeichnung;
		}

		public int Id { get; }

		public string Bezeichnung { get; }

		public override string ToString() => Bezeichnung;
	}
}
