/*
 * Validates identifiers with prefix "BG": the two prefix characters must be followed by 9 or 10
 * characters, all digits.
 */
namespace Vallalia.Steuern
{
	internal class BulgarienChecker : CountryChecker
	{
		public override string Prefix
		{
			get
			{
				return "BG";
			}
		}

		public override bool Check(string id, out string error)
		{
			error = null;
			// Each helper sets error and returns false on failure, so the first failed rule
			// supplies the message.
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
				return "Bulgarien";
			}
		}

		public override string[] ISOs
		{
			get
			{
				return new string[] { "BG" };
			}
		}

		public override KnownLand Kennung
		{
			get
			{
				return KnownLand.Bulgarien;
			}
		}
	}
}
