/*
 * Identifies an account either by IBAN or by another id with its issuer, depending on the
 * constructor used. Currency, owner, BIC and bank name are optional and set afterwards.
 */
namespace Vallalia.Common.Sepa.Camt53 {
	public sealed class Camt53Konto {
		internal Camt53Konto(string iban) {
			IBAN = iban;
		}

		internal Camt53Konto(string otherId, string otherName) {
			OtherId = otherId;
			OtherName = otherName;
		}

		public string IBAN { get; }

		public string OtherId { get; }

		public string OtherName { get; }

		public string Waehrung { get; internal set; }

		public string Kontoinhaber { get; internal set; }

		public string BIC { get; internal set; }

		public string Bankname { get; internal set; }

	}
}
