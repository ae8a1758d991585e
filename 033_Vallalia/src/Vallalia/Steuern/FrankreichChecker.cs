/*
 * Validates "FR" identifiers: exactly 11 characters after the prefix, 13 in total.
 */
namespace Vallalia.Steuern
{
	internal class FrankreichChecker : CountryChecker
	{
		public override string Prefix
		{
			get
			{
				return "FR";
			}
		}

		public override bool Check(string id, out string error)
		{
			error = null;
			if (!CheckLength(id, ref error, 11))
				return false;
			// 11 characters. Positions 2 and 3 accept a digit or letter, and
			// the rest must be digits.
			for (int i = 2; i < id.Length; ++i)
			{
				// The loop stops at the first bad character; since IsLetter accepts only 'A' to
				// 'Z', "FRab123456789" fails at index 2 while "FRAB123456789" passes.
				if ((i == 2 && IsAlphaNumeric(id, i))
					|| (i == 3 && IsAlphaNumeric(id, i))
					|| IsDigit(id, i))
				{
					// ok
				}
				else
				{
					error = "Auf das Präfix dürfen nur zwei alphanumerische Zeichen und dann nur noch Ziffern folgen.";
					return false;
				}
			}
			return true;
		}

		public override string Name
		{
			get
			{
				return "Frankreich";
			}
		}

		public override string[] ISOs
		{ 
			get
			{
				return new string[] { "FR" };
			}
        }

		public override KnownLand Kennung
		{
			get
			{
				return KnownLand.Frankreich;
			}
		}
	}
}
