using System;

namespace Vallalia.Rechnungswesen.Corona {
	/// <summary>
	/// Static holder for the stimulus-period checks. The private constructor prevents instances.
	/// </summary>
	public sealed class KonjunkturPaket {
		private KonjunkturPaket() { }

		/// <summary>Beginn des Konjunkturpakets.</summary>
		public static DateTime BeginnPaket { get { return new DateTime(2020, 7, 1); } }
		/// <summary>Ende des Konjunkturpakets.</summary>
		public static DateTime EndePaket { get { return new DateTime(2020, 12, 31); } }

		/// <summary>Prüft ein Datum auf Gültigkeit im Konjunkturpaket.</summary>
		public static Boolean IsDatumKonjunkturpaket(DateTime datum) { return datum.Date >= BeginnPaket && datum.Date <= EndePaket; }

		/// <summary>Prüft einen Steuerbereich auf Gültigkeit im Konjunkturpaket.</summary>
		public static Boolean IsSteuerbereichKonjunkturpaket(Steuerbereiche steuerbereich) {
			// Only the three listed tax areas are excluded. Every other value, including any enum
			// member added later, counts as valid.
			switch(steuerbereich) {
				case Steuerbereiche.Undefiniert: return false;
				case Steuerbereiche.Steuersperre: return false;
				case Steuerbereiche.Sondermeldung: return false;
				default:
					return true;
			}
		}
	}
}
