/*
 * Validates "LT" identifiers as 9 or 12 digits after the prefix.
 */
namespace Vallalia.Steuern
{
	internal class LitauenChecker : CountryChecker
	{
		public override string Prefix
		{
			get
			{
				return "LT";
			}
		}

		public override bool Check(string id, out string error)
		{
			error = null;
			// Totals of 11 or 14 characters pass; other lengths get a message naming "9 oder 12".
			if (!CheckLength(id, ref error, 9, 12))
				return false;
			if (!CheckDigitsOnly(id, ref error))
				return false;
			return true;
		}

		public override string Name
		{
			get
			{
				return "Litauen";
			}
		}

		public override string[] ISOs
		{ 
			get
			{
				return new string[] { "LT" };
			}
        }

		public override KnownLand Kennung
		{
			get
			{
				return KnownLand.Litauen;
			}
		}
	}
}
