/*
 * Validates identifiers with prefix "BE" as 9 or 10 digits after the two prefix characters, and
 * normalizes them for display.
 */
namespace Vallalia.Steuern
{
	internal class BelgienChecker : CountryChecker
	{
		public override string Prefix
		{
			get
			{
				return "BE";
			}
		}

		public override bool Check(string id, out string error)
		{
			error = null;
			if (!CheckLength(id, ref error, 9, 10))
				return false;
			if (!CheckDigitsOnly(id, ref error))
				return false;
			return true;
		}

		public override string Name
		{
			get
			{
				return "Belgien";
			}
		}

		public override string[] ISOs
		{
			get
			{
				return new string[] {"BE"};
			}
		}

		public override KnownLand Kennung
		{
			get
			{
				return KnownLand.Belgien;
			}
		}

		public override string Format(string id)
		{
			var ret = base.Format(id);

			// Base formatting only removes spaces; a result of 11 characters (prefix plus 9
			// digits) gets a '0' inserted after the prefix, so "BE 123 456 789" becomes
			// "BE0123456789".
			if (ret.Length == 11)
			{
				ret = ret.Insert(2, "0");
			}

			return ret;
		}
	}
}
