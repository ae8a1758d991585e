/*
 * Validates "GB" identifiers of 5, 9 or 12 characters after the prefix, with two rule sets chosen
 * by total length.
 */
namespace Vallalia.Steuern
{
	internal class VereinigtesKoenigreichChecker : CountryChecker
	{
		public override string Prefix
		{
			get
			{
				return "GB";
			}
		}

		public override bool Check(string id, out string error)
		{
			error = null;
			if (!CheckLength(id, ref error, 5, 9, 12))
				return false;
			// Totals of 11 and 14 must be all digits. The remaining accepted total, 7, must start
			// with "GD" or "HA" after the prefix, followed by three uppercase letters or digits.
			if (id.Length == 11 || id.Length == 14)
			{
				if (!CheckDigitsOnly(id, ref error))
					return false;
			}
			else
			{
				if (!(id[2] == 'G' && id[3] == 'D') && !(id[2] == 'H' && id[3] == 'A'))
				{
					error = "Ein Block mit 5 Zeichen, die mit 'GD' oder 'HA' beginnen.";
					return false;
				}
				for (int i = 4; i < id.Length; ++i)
				{
					if (!IsAlphaNumeric(id, i))
					{
						error = "Ein Block mit 5 Zeichen, die mit 'GD' oder 'HA' beginnen.";
						return false;
					}
				}
			}
			return true;
		}

		public override string Name
		{
			get
			{
				return "Vereinigtes Königreich";
			}
		}

		public override string[] ISOs
		{ 
			get
			{
				return new string[] { "GB" };
			}
		}

		public override KnownLand Kennung
		{
			get
			{
				return KnownLand.VereinigtesKoenigreichGrossbritannien;
			}
		}
	}
}
