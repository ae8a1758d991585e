using System.Collections.Generic;
using Galvira.FinTS;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Bietet herkömmliche Vergleichsfunktionen für 'ContactAccount' mit Sortierung nach Kontoart-Branche des Kontensystems
	/// </summary>
	internal class ContactAccountComparer : IComparer<ContactAccount>
	{
		/// <summary>
		/// Stellt einen Sortierungsvergleicher bereit, der Kontenlisten nach <see cref="ContactAccount.Contact"/> gruppiert, anschließend nach <see cref="ContactAccount.AcctTypeClass"/>, <see cref="ContactAccount.AcctNo"/>, <see cref="ContactAccount.AccountType"/> sortiert.
		/// </summary>
		public static readonly ContactAccountComparer ContactClassNumberName;

		static ContactAccountComparer()
		{
			ContactClassNumberName = new ContactAccountComparer(Mode.ContactClassNumberName);
		}

		private ContactAccountComparer(Mode mode)
		{
			this.mode = mode;
		}

		public int Compare(ContactAccount x, ContactAccount y)
		{
			if (this.mode == Mode.ContactClassNumberName)
			{
				return CompareByContactClassNumberName(x, y);
			}
			// Unreachable while Mode has its single value; a new mode must be handled above.
			throw new System.InvalidOperationException();
		}

		private enum Mode
		{
			ContactClassNumberName
		}

		private readonly Mode mode;

		/// <summary>
		/// Vergleicht zwei Konten nach <see cref="ContactAccount.Contact"/>, <see cref="ContactAccount.AcctTypeClass"/>, <see cref="ContactAccount.AcctNo"/>.
		/// </summary>
		/// <param name="x">1. zu vergleichendes Objekt</param>
		/// <param name="y">2. zu vergleichendes Objekt</param>
		/// <returns>0 bei equals; -1 wenn x kleiner als y; 1 wenn x größer als y ist.</returns>
		public static int CompareByContactClassNumberName(ContactAccount x, ContactAccount y)
		{
			if (object.ReferenceEquals(x, y))
				return 0;

			// Null sorts before any account.
			if (x == null)
				return -1;

			if (y == null)
				return 1;

			// Two distinct contacts with the same name compare equal here, so their accounts
			// interleave by class and number instead of staying grouped.
			if (!object.ReferenceEquals(x.Contact, y.Contact))
			{
				// Assumes both accounts have a non-null Contact once the references differ.
				int contactCmp = System.StringComparer.CurrentCultureIgnoreCase.Compare(x.Contact.ContactName, y.Contact.ContactName);
				if (contactCmp != 0)
					return contactCmp;
			}

			int GetIndex(ContactAccount account)
			{
				return classOrder.IndexOf(account.AcctTypeClass);
			}
			int xInd = GetIndex(x);
			int yInd = GetIndex(y);
			// Classes not in classOrder sort after all listed ones; two unlisted classes both give
			// -1 and fall through to account number.
			if (xInd == -1)
			{
				if (yInd > -1)
					return +1;
			}
			else
			{
				if (yInd == -1)
					return -1;
			}
			if (xInd != yInd)
			{
				// Position in classOrder decides the order, e.g. a CHECKING_ACCOUNT (0) sorts
				// before a LOAN_ACCOUNT (3).
				return xInd.CompareTo(yInd);
			}

			int numberCmp = System.StringComparer.CurrentCultureIgnoreCase.Compare(x.AcctNo, y.AcctNo);
			if (numberCmp != 0)
				return numberCmp;

			// Account type is only the last tie-breaker, after identical contact, class and
			// account number.
			return System.StringComparer.CurrentCultureIgnoreCase.Compare(x.AccountType, y.AccountType);
		}

		/// <summary>
		/// Order of entries defines the class ranking used by the comparer.
		/// </summary>
		private static readonly List<FinAcctTypeClass> classOrder = new List<FinAcctTypeClass>(10) {
			FinAcctTypeClass.CHECKING_ACCOUNT,
			FinAcctTypeClass.SAVINGS_ACCOUNT,
			FinAcctTypeClass.TIME_DEPOSIT_ACCOUNT,
			FinAcctTypeClass.LOAN_ACCOUNT,
			FinAcctTypeClass.CREDIT_CARD,
			FinAcctTypeClass.BUILDING_SOCIETY_ACCOUNT,
			FinAcctTypeClass.INSURANCE,
			FinAcctTypeClass.SECURITIES_ACCOUNT,
			FinAcctTypeClass.FUND_ACCOUNT,
			FinAcctTypeClass.OTHER
		};

	}
}
