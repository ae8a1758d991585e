/*
 * One booked entry: amount, credit/debit indicator and value date are fixed at construction.
 * Booking date, references and short text are set later, and Details receives one item per usable
 * transaction detail.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Common.Sepa.Camt53 {
	public sealed class Camt53Umsatz {
		internal Camt53Umsatz(Camt53Betrag betrag, Camt53CreditDebitIndicator sollHaben, DateTime valutadatum) {
			Details = new List<Camt53UmsatzDetails>(1);

			Betrag = betrag;
			SollHaben = sollHaben;
			Valutadatum = valutadatum;
		}

		public List<Camt53UmsatzDetails> Details { get; }

		public Camt53Betrag Betrag { get; }

		public Camt53CreditDebitIndicator SollHaben { get; }

		public DateTime Valutadatum { get; }

		/// <summary>
		/// Keeps the default DateTime value when the entry has no usable booking date.
		/// </summary>
		public DateTime Buchungsdatum { get; internal set; }

		public string Referenz { get; internal set; }

		public string Bankreferenz { get; internal set; }

		public string Kurztext { get; internal set; }

	}
}
