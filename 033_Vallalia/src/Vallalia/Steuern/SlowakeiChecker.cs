/*
 * Validates "SK" identifiers as exactly 10 digits after the prefix.
 */
namespace Vallalia.Steuern
{
	internal class SlowakeiChecker : CountryChecker
	{
		public override string Prefix
		{
			get
			{
				return "SK";
			}
		}

		public override bool Check(string id, out string error)
		{
			error = null;
			// Only strings of 12 characters pass; the digit check then starts at index 2.
			if (!CheckLength(id, ref error, 10))
				return false;
			if (!CheckDigitsOnly(id, ref error))
				return false;
			return true;
		}

		public override string Name
		{
			get
			{
				return "Slowakei";
			}
		}

		public override string[] ISOs
		{ 
			get
			{
				return new string[] { "SK" };
			}
        }

		public override KnownLand Kennung
		{
			get
			{
				return KnownLand.Slowakei;
			}
		}
	}
}
