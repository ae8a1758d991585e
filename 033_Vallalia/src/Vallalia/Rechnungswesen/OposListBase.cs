/*
 * Builds all open items of a client from a set of bookings. The constructor first groups the
 * bookings by each personal account they touch and then by document number, ignoring case. It then
 * creates one TOpos per account and number through OposHelper and gathers the items and their
 * bookings into flat read-only lists. GetOpos looks up an item by account id and document number.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Vallalia.Rechnungswesen {
	[Serializable()]
	[Obsolete("Nicht mehr verwenden, Opos läuft dann neu/anders")]
	public class OposListBase<TOpos, TOposBuchung, TBuchung> where TOpos : OposBase<TOposBuchung, TBuchung> where TOposBuchung : OposBuchungBase<TBuchung> where TBuchung : BuchungBilanzBase {
		/// <summary>
		/// Used for every document-number dictionary, so "R1" and "r1" land in the same item.
		/// </summary>
		public static readonly StringComparer ComparerBelegnummern = StringComparer.OrdinalIgnoreCase;

		private readonly long mandantId;
		private readonly DateTime standZum;
		private readonly Dictionary<long, Dictionary<string, TOpos>> opose;
		private readonly Dictionary<long, Personenkonto> personenkonten;
		private readonly ReadOnlyCollection<TOpos> listOpos;
		private readonly ReadOnlyCollection<TOposBuchung> listBuchungen;

		public OposListBase(long mandantId, DateTime standZum, IEnumerable<TBuchung> buchungen, Dictionary<long, Personenkonto> personenkonten) {
			// Only positive client ids are accepted; standZum is stored as given and not checked.
			if (mandantId <= 0) {
				throw new ArgumentException("Ungültige Mandanten-Id angegeben.", "mandantId");
			}
			if (buchungen == null) {
				throw new ArgumentNullException("buchungen");
			}
			if (personenkonten == null) {
				throw new ArgumentNullException("personenkonten");
			}
			this.mandantId = mandantId;
			this.standZum = standZum;

			List<TOpos> listOpos = new List<TOpos>();
			this.listOpos = new ReadOnlyCollection<TOpos>(listOpos);
			List<TOposBuchung> listBuchungen = new List<TOposBuchung>();
			this.listBuchungen = new ReadOnlyCollection<TOposBuchung>(listBuchungen);

			#region alle Debitoren-/Kreditorenkonten und Debitoren-/Kreditorenbuchungen ermitteln
			Dictionary<Personenkonto, Dictionary<string, List<TBuchung>>> konten = new Dictionary<Personenkonto, Dictionary<string, List<TBuchung>>>();
			foreach (TBuchung bb in buchungen) {
				List<Personenkonto> kzl = new List<Personenkonto>();
				Personenkonto k;
				if (personenkonten.TryGetValue(bb.KontoId, out k)) {
					kzl.Add(k);
				}
				if (personenkonten.TryGetValue(bb.GKontoId, out k)) {
					kzl.Add(k);
				}
				// Bookings that touch no account in personenkonten or carry no document number are
				// skipped entirely.
				if ((kzl.Count == 0) || string.IsNullOrEmpty(bb.Belegnummer)) {
					continue;
				}
				// A booking whose account and counter account are both personal accounts is filed
				// under both: account 10 against account 20 with document R1 goes into the R1 list
				// of each account.
				foreach (Personenkonto k1 in kzl) {
					Dictionary<string, List<TBuchung>> beleg;
					if (!konten.TryGetValue(k1, out beleg)) {
						beleg = new Dictionary<string, List<TBuchung>>(ComparerBelegnummern);
						konten.Add(k1, beleg);
					}
					List<TBuchung> buchungenOpos;
					if (!beleg.TryGetValue(bb.Belegnummer, out buchungenOpos)) {
						buchungenOpos = new List<TBuchung>();
						beleg.Add(bb.Belegnummer, buchungenOpos);
					}
					buchungenOpos.Add(bb);
				}
			}
			#endregion
			#region Opose und OposBuchungen erzeugen
			// The field is rebuilt and holds only the accounts that got at least one booking, not
			// the whole dictionary passed in.
			this.personenkonten = new Dictionary<long, Personenkonto>();
			this.opose = new Dictionary<long, Dictionary<string, TOpos>>();
			foreach (Personenkonto konto in konten.Keys) {
				this.personenkonten.Add(konto.Id, konto);
				Dictionary<string, TOpos> belege = new Dictionary<string, TOpos>(ComparerBelegnummern);
				this.opose.Add(konto.Id, belege);
				foreach (string belegnummer in konten[konto].Keys) {
					// Opose erzeugen
					TOpos opos = (TOpos) OposHelper.CreateOpos(typeof (TOpos), konto, belegnummer, konten[konto][belegnummer]);
					belege.Add(belegnummer, opos);
					listOpos.Add(opos);
					// OposBuchungen übernehmen
					foreach (TOposBuchung oposBuchung in opos.BuchungenOpos) {
						listBuchungen.Add(oposBuchung);
					}
				}
			}
			#endregion
		}
		#region Eigenschaften
		public long MandantId {
			get { return mandantId; }
		}
		public DateTime StandZum {
			get { return standZum; }
		}

		public Dictionary<long, Personenkonto> Personenkonten {
			get { return personenkonten; }
		}
		public Dictionary<long, Dictionary<string, TOpos>> Opose {
			get { return opose; }
		}
		public ReadOnlyCollection<TOpos> ListOpos {
			get { return listOpos; }
		}
		public ReadOnlyCollection<TOposBuchung> ListBuchungen {
			get { return listBuchungen; }
		}
		#endregion
		public TOpos GetOpos(long kontoId, string beleg) {
			// Returns null when the document number is empty, the account has no items or the
			// number is unknown; the number lookup ignores case.
			if (string.IsNullOrEmpty(beleg)) {
				return default(TOpos);
			}
			Dictionary<string, TOpos> belege;
			if (!opose.TryGetValue(kontoId, out belege)) {
				return default(TOpos);
			}
			TOpos opos;
			belege.TryGetValue(beleg, out opos);
			return opos;
		}
	}	//class
}	//namespace
