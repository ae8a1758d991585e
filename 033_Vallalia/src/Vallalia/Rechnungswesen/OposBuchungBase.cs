/*
 * Views one booking from the side of a given personal account. The constructor finds whether the
 * account is the booking's account or its counter account, then sets amount, debit/credit side and
 * the other account id to match. The document fields are read straight from the wrapped booking.
 */
using System;

namespace Vallalia.Rechnungswesen {
	[Serializable()]
	[Obsolete("Nicht mehr verwenden, Opos läuft dann neu/anders")]
	public class OposBuchungBase<T> where T : BuchungBilanzBase {
		private readonly T buchungOriginal;
		private readonly Personenkonto personenkonto;
		private readonly long gegenkontoId;
		private readonly decimal betrag;
		private readonly SollHabenKennzeichen sollHaben;

		/// <summary>
		/// personenkonto must not be null, since its Id is read below. A booking that names the
		/// account on neither side throws InvalidOperationException.
		/// </summary>
		public OposBuchungBase(Personenkonto personenkonto, T buchungOriginal) {
			if (buchungOriginal == null) {
				throw new ArgumentNullException("buchungOriginal");
			}
			this.personenkonto = personenkonto;
			this.buchungOriginal = buchungOriginal;

			// The counter-account case is checked first, so a booking with the account on both
			// sides counts as a counter booking. A Soll booking on account 5 against account 7
			// becomes Haben with counter account 5 when seen from account 7.
			if (buchungOriginal.GKontoId == personenkonto.Id) {
				betrag = buchungOriginal.Betrag;
				sollHaben = (buchungOriginal.SollHaben == SollHabenKennzeichen.Soll
					? SollHabenKennzeichen.Haben : SollHabenKennzeichen.Soll);
				gegenkontoId = buchungOriginal.KontoId;
			}
			else if (buchungOriginal.KontoId == personenkonto.Id) {
				betrag = buchungOriginal.Betrag;
				sollHaben = buchungOriginal.SollHaben;
				gegenkontoId = buchungOriginal.GKontoId;
			}
			else {
				throw new InvalidOperationException("Das Konto wird in der angegebenen Buchungen nicht verwendet.");
			}
		}
		#region Eigenschaften

		public Personenkonto Personenkonto {
			get { return personenkonto; }
		}
		public long GegenkontoId {
			get { return gegenkontoId; }
		}

		public decimal Betrag {
			get { return betrag; }
		}
		public SollHabenKennzeichen SollHaben {
			get { return sollHaben; }
		}

		public long Nummer {
			get { return buchungOriginal.Nummer; }
		}
		public string Belegnummer {
			get { return buchungOriginal.Belegnummer; }
		}
		public string Belegnummer2 {
			get { return buchungOriginal.Belegnummer2; }
		}
		public DateTime Belegdatum {
			get { return buchungOriginal.Belegdatum; }
		}
		public T BuchungOriginal {
			get { return buchungOriginal; }
		}
		#endregion
	}	//class
}	//namespace
