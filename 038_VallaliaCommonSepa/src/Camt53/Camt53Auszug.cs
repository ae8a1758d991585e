/*
 * One parsed account statement: the account, header and statement references, creation date, and
 * the chosen opening and closing balances, all fixed at construction. The importer adds entries to
 * Umsaetze afterwards and sets Nummer and Seitennummer, which stay 0 when the source gives no
 * value.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Common.Sepa.Camt53 {
	public sealed class Camt53Auszug {
		internal Camt53Auszug(Camt53Konto konto,
							  string absenderreferenz, string transaktionsreferenz, DateTime erstellungsdatum,
							  Camt53Saldo beginnSaldo, Camt53Saldo endeSaldo) {
			Umsaetze = new List<Camt53Umsatz>();

			Konto = konto;
			Absenderreferenz = absenderreferenz;
			Transaktionsreferenz = transaktionsreferenz;
			Erstellungsdatum = erstellungsdatum;
			BeginnSaldo = beginnSaldo;
			EndeSaldo = endeSaldo;
		}

		/// <summary>
		/// Created empty in the constructor, so the importer can fill it once the statement object
		/// exists.
		/// </summary>
		public List<Camt53Umsatz> Umsaetze { get; }

		public Camt53Konto Konto { get; }

		public string Absenderreferenz { get; }

		public string Transaktionsreferenz { get; }

		public DateTime Erstellungsdatum { get; }

		public Camt53Saldo BeginnSaldo { get; }

		public Camt53Saldo EndeSaldo { get; }

		public int Nummer { get; internal set; }

		public int Seitennummer { get; internal set; }

	}
}
