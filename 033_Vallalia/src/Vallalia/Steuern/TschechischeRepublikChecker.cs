/*
 * Validates "CZ" identifiers as 8, 9 or 10 digits after the prefix.
 */
namespace Vallalia.Steuern
{
	internal class TschechischeRepublikChecker : CountryChecker
	{
		public override string Prefix
		{
			get
			{
				return "CZ";
			}
		}

		public override bool Check(string id, out string error)
		{
			error = null;
			// Accepted totals are 10, 11 or 12 characters; the message reads "8, 9 oder 10".
			if (!CheckLength(id, ref error, 8, 9, 10))
				return false;
			if (!CheckDigitsOnly(id, ref error))
				return false;
			return true;
		}

		public override string Name
		{
			get
			{
				return "Tschechische Republik";
			}
		}

		public override string[] ISOs
		{ 
			get
			{
				return new string[] { "CZ" };
			}
        }

		public override KnownLand Kennung
		{
			get
			{
				return KnownLand.Tschechien;
			}
		}
	}
}
