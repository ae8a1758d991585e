/*
 * Validates "HU" identifiers as exactly 8 digits after the prefix.
 */
namespace Vallalia.Steuern
{
	internal class UngarnChecker : CountryChecker
	{
		public override string Prefix
		{
			get
			{
				return "HU";
			}
		}

		public override bool Check(string id, out string error)
		{
			error = null;
			// Only strings of 10 characters pass the length check.
			if (!CheckLength(id, ref error, 8))
				return false;
			if (!CheckDigitsOnly(id, ref error))
				return false;
			return true;
		}

		public override string Name
		{
			get
			{
				return "Ungarn";
			}
		}

		public override string[] ISOs
		{ 
			get
			{
				return new string[] { "HU" };
			}
        }

		public override KnownLand Kennung
		{
			get
			{
				return KnownLand.Ungarn;
			}
		}
	}
}
