namespace Vallalia.ApplicationServices.Prozesse
{
	/// <summary>
	/// The processes of the client workflow that attachments can belong to.
	/// </summary>
	public abstract class ProzessBase
	{
		/// <summary>
		/// The ids of the processes; an attachment of a process stores the id as a negative ProgId.
		/// </summary>
		public enum ProzessId
		{
			Undefiniert = 0,
			Gkto_Gegenkonto = -1,
			Kkto_Kontenplan = -2,
			Deb_Debitoren_t = -3,
			Deb_Debitoren_alle = -4,
			AR_Anlagerechner = -5,
			PostBuch = -6,
			BEN_BenRegister = -7,
			BEN_BenAuswertungen = -8,
			FiB_Fibubelege = -9,
			Ank_Anlagenkartei = -11,
		}
	}
}
