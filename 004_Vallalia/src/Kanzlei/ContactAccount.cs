using System;
using System.Collections.Generic;
using Galvira.FinTS;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Ein Konto eines FinTS-Zugangs (Kontakt), wie es die Bankparameter des Benutzers (UPD) melden,
	/// und ob es für SEPA-Überweisungen freigegeben ist.
	/// </summary>
	public class ContactAccount
	{
		public ContactAccount(FinContact contact, FinAcctInfo acctInfo)
		{
			Contact = contact ?? throw new ArgumentNullException(nameof(contact));
			AcctInfo = acctInfo ?? throw new ArgumentNullException(nameof(acctInfo));
		}

		/// <summary>
		/// Ein Konto je Konto der Benutzerparameter des Zugangs; keines, solange der Zugang nicht synchronisiert ist.
		/// </summary>
		public static IEnumerable<ContactAccount> FromContact(FinContact contact)
		{
			if (contact == null)
				throw new ArgumentNullException(nameof(contact));
			var result = new List<ContactAccount>();
			if (contact.UPD != null)
			{
				foreach (FinAcctInfo info in contact.UPD)
				{
					result.Add(new ContactAccount(contact, info));
				}
			}
			return result;
		}

		public FinContact Contact { get; }

		public FinAcctInfo AcctInfo { get; }

		/// <summary>Name des Zugangs.</summary>
		public string Zugang { get { return Contact.ContactName; } }

		public string AcctNo { get { return AcctInfo.AcctNo; } }

		public string BankCode { get { return AcctInfo.BankCode ?? Contact.BankCode; } }

		public FinAcctTypeClass AcctTypeClass { get { return AcctInfo.AcctTypeClass; } }

		/// <summary>Kontoart, wie die Bank das Produkt nennt.</summary>
		public string AccountType { get { return AcctInfo.ProductName; } }

		/// <summary>
		/// Schlüssel des Kontos innerhalb des Zugangs: Bankleitzahl, Kontonummer und Unterkontomerkmal.
		/// </summary>
		public string KeyName
		{
			get { return BankCode + "_" + AcctNo + (string.IsNullOrEmpty(AcctInfo.SubAcctCharacteristic) ? string.Empty : "_" + AcctInfo.SubAcctCharacteristic); }
		}

		/// <summary>Das Konto ist für SEPA-Überweisungen freigegeben.</summary>
		public bool AvailableForSepa { get; set; }

		public override string ToString()
		{
			return Zugang + ": " + AcctNo + " " + AccountType;
		}
	}
}
