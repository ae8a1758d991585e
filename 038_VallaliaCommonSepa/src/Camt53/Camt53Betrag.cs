/*
 * A parsed amount, plus the currency from its Ccy attribute, which is set after construction.
 */
namespace Vallalia.Common.Sepa.Camt53 {
	public sealed class Camt53Betrag {
		internal Camt53Betrag(decimal betrag) {
			Betrag = betrag;
		}

		public decimal Betrag { get; }

		public string Waehrung { get; internal set; }

	}
}
