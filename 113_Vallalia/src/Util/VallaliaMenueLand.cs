namespace Vallalia.Util
{
	/// <summary>
	/// Ein Land des Ländermenüs (<see cref="VallaliaMenueLaender"/>). Geschrieben nach dem Aufrufer.
	/// </summary>
	public class VallaliaMenueLand
	{
		/// <summary>Name des Landes im Ländermenü.</summary>
		public string Bezeichnung { get; set; }

		/// <summary>Länderkennung (ISO), z.B. "DE".</summary>
		public string Kennung { get; set; }

		/// <summary>Kürzel der Landeswährung, z.B. "EUR".</summary>
		public string WaehrungKuerzel { get; set; }

		/// <summary>Name der Landeswährung.</summary>
		public string WaehrungBezeichnung { get; set; }

		/// <summary>Gibt an, ob das Land zur EG gehört.</summary>
		public bool EGLand { get; set; }

		/// <summary>Internationale Vorwahl, z.B. "+49".</summary>
		public string Vorwahl { get; set; }

		/// <summary>Gibt an, ob das Land den Euro hat.</summary>
		public bool HatEuro { get; set; }

		/// <summary>Landesnummer im vallalia Standard.</summary>
		public uint NummerIntern { get; set; }

		/// <summary>Name der Steuernummer des Landes (leer, wenn keiner hinterlegt ist).</summary>
		public string OrdnungsMerkmalBesteuerung { get; set; }

		/// <summary>Kurzform des Namens der Steuernummer.</summary>
		public string KurzFormOrdnungsMerkmal { get; set; }
	}
}
