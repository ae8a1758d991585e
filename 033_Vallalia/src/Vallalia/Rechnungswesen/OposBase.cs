/*
 * Collects the bookings of one personal account that share a document number into an open item and
 * sums them with a sign. The constructor wraps each booking through OposHelper into a TOposBuchung
 * seen from the account's side and stores these in a read-only list. It counts debits as positive
 * and credits as negative, so BetragSum is the balance of the item.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Vallalia.Rechnungswesen {
	[Serializable()]
	[Obsolete("Nicht mehr verwenden, Opos läuft dann neu/anders")]
	public class OposBase<TOposBuchung, TBuchung> where TOposBuchung : OposBuchungBase<TBuchung> where TBuchung : BuchungBilanzBase {
		private readonly Personenkonto konto;
		private readonly string belegnummer;
		private readonly ReadOnlyCollection<TOposBuchung> buchungenOpos;
		private readonly decimal betragSum;

		private readonly decimal betragRechnung;
		private readonly decimal betragZahlung;

		public OposBase(Personenkonto konto, string belegnummer, IEnumerable<TBuchung> buchungen) {
			if (konto == null) {
				throw new ArgumentNullException("konto");
			}
			if (string.IsNullOrEmpty(belegnummer)) {
				throw new ArgumentException("Keine Belegnummer angegeben.", "belegnummer");
			}
			if (buchungen == null) {
				throw new ArgumentNullException("buchungen");
			}

			this.konto = konto;
			this.belegnummer = belegnummer;
			
			List<TOposBuchung> buchungenOpos = new List<TOposBuchung>();
			// The read-only view wraps this same list, so items added in the loop below show up
			// through BuchungenOpos.
			this.buchungenOpos = new ReadOnlyCollection<TOposBuchung>(buchungenOpos);

			betragSum = 0m;
			betragRechnung = 0m;
			betragZahlung = 0m;
			
			foreach (TBuchung bb in buchungen) {
				TOposBuchung ob = (TOposBuchung) OposHelper.CreateOposBuchung(typeof (TOposBuchung), konto, bb);
				buchungenOpos.Add(ob);
				decimal betrag = ob.Betrag;
				// Soll 100 and Haben 40 on the account give BetragSum 100 - 40 = 60.
				if (ob.SollHaben == SollHabenKennzeichen.Haben) {
					betrag = -betrag;
				}
				betragSum += betrag;
				// For accounts that are neither Debitor nor Kreditor, only the signed sum is kept.
				if (konto.Typ == KontenTypen.Debitor) {
					if (ob.SollHaben == SollHabenKennzeichen.Soll) {
						betragRechnung += betrag;
					}
					else {
						betragZahlung += betrag;
					}
				}
				else if (konto.Typ == KontenTypen.Kreditor) {
					if (ob.SollHaben == SollHabenKennzeichen.Haben) {
						betragRechnung += betrag;
					}
					else {
						betragZahlung += betrag;
					}
				}
			}
		}
		#region Eigenschaften
		public Personenkonto Konto {
			get { return konto; }
		}
		public string Belegnummer {
			get { return belegnummer; }
		}
		public decimal BetragSum {
			get { return betragSum; }
		}
		public ReadOnlyCollection<TOposBuchung> BuchungenOpos {
			get { return buchungenOpos; }
		}
		#endregion
	}	//class
}	//namespace
