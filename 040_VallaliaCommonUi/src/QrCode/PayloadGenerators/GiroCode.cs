/*
 * Builds the text payload for a SEPA credit transfer QR code. The constructor cleans each input,
 * checks its length or range and throws ArgumentException on bad values, so every stored field is
 * valid. ToString then writes the fields one per line.
 */
using System;
using System.Globalization;

namespace Vallalia.Common.Ui.QrCode.PayloadGenerators
{
	/// <summary>
	///     GiroZahl
	/// </summary>
	/// <remarks>
	///     Offizielle Seite:
	///     http://www.europeanepc-forum.eu/fileadmin/user_upload/EPS-Geraeteabdeckung.pdf
	///     http://www.europeanpaymentscouncil.eu/knowledge_bank_detail.cfm?documents_id=751
	/// </remarks>
	public sealed class GiroCode : GeneratorBase
	{
		private readonly string _nameOfBeneficiary;
		private readonly string _iban;
		private readonly decimal _amount;
		private readonly string _remittanceText;
		private readonly string _bic;
		private readonly SepaPurposeCode _sepaPurposeCode;

		public GiroCode(
			string nameOfBeneficiary,
			string iban,
			decimal amount,
			string remittanceText,
			string bic = null,
			SepaPurposeCode sepaPurposeCode = null)
		{
			// Line breaks become spaces so the name stays on one payload line; for example
			// "A\r\nB" becomes "A B". The value is trimmed before the empty and length checks.
			nameOfBeneficiary = (nameOfBeneficiary ?? "").Replace("\r\n", " ").Replace("\r", " ").Replace("\n", " ")
				.Trim();
			if (string.IsNullOrEmpty(nameOfBeneficiary))
				throw new ArgumentException("Darf nicht leer sein", nameof(nameOfBeneficiary));
			if (nameOfBeneficiary.Length > 70)
				throw new ArgumentException("Darf maximal 70 Zeichen lang sein", nameof(nameOfBeneficiary));
			_nameOfBeneficiary = nameOfBeneficiary;

			// Spaces are removed everywhere, not just at the ends, so "DE12 3456" is stored as
			// "DE123456".
			iban = (iban ?? "").Replace(" ", "").Trim();
			if (string.IsNullOrEmpty(iban))
				throw new ArgumentException("Darf nicht leer sein", nameof(iban));
			if (iban.Length > 34)
				throw new ArgumentException("Darf maximal 34 Zeichen lang sein", nameof(iban));
			_iban = iban;

			if (amount < 0.01M)
				throw new ArgumentException("Mindestbetrag 0,01", nameof(amount));
			if (amount > 999999999.99M)
				throw new ArgumentException("Maximalbetrag 999999999,99", nameof(amount));
			_amount = amount;

			remittanceText = (remittanceText ?? "").Replace("\r\n", " ").Replace("\r", " ").Replace("\n", " ")
				.Trim();
			if (string.IsNullOrEmpty(remittanceText))
				throw new ArgumentException("Darf nicht leer sein", nameof(remittanceText));
			if (remittanceText.Length > 140)
				throw new ArgumentException("Darf maximal 140 Zeichen lang sein", nameof(remittanceText));
			_remittanceText = remittanceText;

			// The BIC is optional; an empty value is stored as "" and prints as an empty line.
			bic = (bic ?? "").Trim();
			if (!string.IsNullOrEmpty(bic) && bic.Length != 8 && bic.Length != 11)
				throw new ArgumentException("Muss leer sein oder 8 oder 11 Zeichen lang sein", nameof(bic));
			_bic = bic;

			// A null purpose code is allowed and prints as an empty line, because ?.Code yields
			// null.
			_sepaPurposeCode = sepaPurposeCode;
		}

		public override string ToString()
		{
			// Invariant culture keeps a dot as the decimal separator, so 12.5 prints as
			// "EUR12.50". The empty line before the remittance text has no argument.
			return string.Format(
				CultureInfo.InvariantCulture,
				"BCD\r\n" +
				"002\r\n" +
				"1\r\n" +
				"SCT\r\n" +
				"{0}\r\n" +
				"{1}\r\n" +
				"{2}\r\n" +
				"EUR{3:F2}\r\n" +
				"{4}\r\n" +
				"\r\n" +
				"{5}\r\n" +
				"\r\n",
				_bic, _nameOfBeneficiary, _iban, _amount, _sepaPurposeCode?.Code, _remittanceText);
		}
	}
}
