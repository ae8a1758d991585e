/*
 * Validates "NL" identifiers as 12 characters after the prefix, 14 in total.
 */
namespace Vallalia.Steuern
{
	internal class NiederlandeChecker : CountryChecker
	{
		public override string Prefix
		{
			get
			{
				return "NL";
			}
		}

		public override bool Check(string id, out string error)
		{
			error = null;
			if (!CheckLength(id, ref error, 12))
				return false;
			for (int i = 2; i < id.Length; ++i)
			{
				// Index 11 (third from last) must be 'B'. Before it, '+' and '*' are allowed
				// besides uppercase letters and digits, and the last two characters must be
				// alphanumeric; e.g. "NL123456789B01" passes.
				if (i == id.Length - 3 && id[i] != 'B')
				{
					error = "Nur Ziffern und Buchstaben, für Einzelunternehmer sind noch '+' und '*' zulässig, die drittletzte Stelle muss ein 'B' sein";
					return false;
				}
				if (!IsAlphaNumeric(id, i) && !(i < id.Length - 3 && (id[i] == '+' || id[i] == '*')))
				{
					error = "Nur Ziffern und Buchstaben, für Einzelunternehmer sind noch '+' und '*' zulässig, die drittletzte Stelle muss ein 'B' sein";
					return false;
				}
			}
			return true;
		}

		public override string Name
		{
			get
			{
				return "Niederlande";
			}
		}

		public override string[] ISOs
		{ 
			get
			{
				return new string[] { "NL" };
			}
        }

		public override KnownLand Kennung
		{
			get
			{
				return KnownLand.Niederlande;
			}
		}
	}
}
