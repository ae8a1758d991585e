using System;

namespace Vallalia.Stamm.Kanzlei
{
	/// <summary>
	/// Wird ausgelöst, wenn der Sachbearbeiter dem Mandantenauftrag nicht zugeordnet ist.
	/// </summary>
	[Serializable]
	public class SbNotInAuftragException : Exception
	{
		public SbNotInAuftragException(uint sbNummer, MandantenAuftrag auftrag)
			: base(string.Format("Der Sachbearbeiter {0} ist dem Mandantenauftrag {1}/{2} für {3} nicht zugeordnet.", sbNummer, auftrag?.Auftragscode, auftrag?.VZR, auftrag?.Adresscode))
		{
			SbNummer = sbNummer;
			Auftrag = auftrag;
		}

		public uint SbNummer { get; }

		public MandantenAuftrag Auftrag { get; }
	}
}
