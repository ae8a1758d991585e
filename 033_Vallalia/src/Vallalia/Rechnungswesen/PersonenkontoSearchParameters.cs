/*
 * Filter values for searching Personenkonten: a list of numbers, text fields such as Kundennummer,
 * IBAN or tax numbers, and flags named for excluding Debitoren or Kreditoren.
 */
namespace Vallalia.Rechnungswesen
{
	using System;
	using System.Collections.Generic;

	[Serializable]
	public sealed class PersonenkontoSearchParameters
	{
		public List<string> Nummern { get; set; }

		public string Kundennummer { get; set; }

		public string Bezeichnung { get; set; }

		public string UStIdNummer { get; set; }

		public string Steuernummer { get; set; }

		public string IBAN { get; set; }

		public bool ExcludeDebitoren { get; set; }

		public bool ExcludeKreditoren { get; set; }
	}
}
