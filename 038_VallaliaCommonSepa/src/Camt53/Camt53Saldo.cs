/*
 * One balance: type code, amount, credit/debit indicator and date, all fixed at construction. The
 * importer compares Datum to pick opening and closing balances.
 */
using System;

namespace Vallalia.Common.Sepa.Camt53 {
	public sealed class Camt53Saldo {
		internal Camt53Saldo(Camt53BalanceCode typ, Camt53Betrag betrag, Camt53CreditDebitIndicator sollHaben, DateTime datum) {
			Typ = typ;
			Betrag = betrag;
			SollHaben = sollHaben;
			Datum = datum;
		}

		public Camt53BalanceCode Typ { get; }

		public Camt53Betrag Betrag { get; }

		public Camt53CreditDebitIndicator SollHaben { get; }

		public DateTime Datum { get; }

	}
}
