/*
 * Validates "SE" identifiers as exactly 12 digits after the prefix.
 */
namespace Vallalia.Steuern
{
	internal class SchwedenChecker : CountryChecker
	{
		public override string Prefix
		{
			get
			{
				return "SE";
			}
		}

		public override bool Check(string id, out string error)
		{
			error = null;
			if (!CheckLength(id, ref error, 12))
				return false;
			if (!CheckDigitsOnly(id, ref error))
				return false;
			// With 14 characters in total, indices 12 and 13 are the last two digits, which must
			// read "01".
			if (id[12] == '0' && id[13] == '1')
				return true;
			error = "Die Ziffernfolge muss mit '01' enden.";
			return false;
		}

		public override string Name
		{
			get
			{
				return "Schweden";
			}
		}

		public override string[] ISOs
		{ 
			get
			{
				return new string[] { "SE" };
			}
        }

		public override KnownLand Kennung
		{
			get
			{
				return KnownLand.Schweden;
			}
		}
	}
}
