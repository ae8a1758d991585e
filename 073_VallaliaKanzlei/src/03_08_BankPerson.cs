/*
 * Two WeiterePerson subclasses, each built from a parent and an address, that attach one required
 * record (a Bank or a Finanzamt) and report a fixed Art text for their kind.
 */
using System;
using Vallalia.Stamm;
using Vallalia.IndexingLib;


namespace Vallalia.Kanzlei
{
	[Serializable()]
	public class BankPerson : WeiterePerson
	{
		public BankPerson(UnknownPerson parent, BereichAdresse adresse, Bank bank) : base(parent, adresse)
		{
			// A null record is rejected before assignment, and the private setter keeps it fixed,
			// so Bank is never null after construction.
			if (bank == null)
				throw new ArgumentNullException("bank");

			this.Bank = bank;
		}

		#region Properties

		public Bank Bank
		{
			get; private set;
		}

		#endregion

		#region Base Overrides

		public override string Art
		{
			get
			{
				return "Bank";
			}
		}

		#endregion
	}

	[Serializable()]
	public class FinanzamtPerson : WeiterePerson
	{
		public FinanzamtPerson(UnknownPerson parent, BereichAdresse adresse, Finanzamt finanzamt)
			: base(parent, adresse)
		{
			if (finanzamt == null)
				throw new ArgumentNullException("finanzamt");

			this.Finanzamt = finanzamt;
		}

		#region Properties

		public Finanzamt Finanzamt
		{
			get; private set;
		}

		#endregion

		#region Base Overrides

		public override string Art
		{
			get
			{
				return "Finanzamt";
			}
		}

		#endregion
	}
}
