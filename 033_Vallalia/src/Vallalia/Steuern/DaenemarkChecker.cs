/*
 * Validates "DK" identifiers as exactly 8 digits after the prefix.
 */
namespace Vallalia.Steuern
{
	internal class DaenemarkChecker : CountryChecker
	{
		public override string Prefix
		{
			get
			{
				return "DK";
			}
		}

		public override bool Check(string id, out string error)
		{
			error = null;
			// The length counts the prefix too, so only strings of 10 characters pass; the error
			// text then names 8.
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
				return "Dänemark";
			}
		}

		public override string[] ISOs
		{
			get
			{
				return new string[] { "DK"};
			}
		}

		public override KnownLand Kennung
		{
			get
			{
				return KnownLand.Daenemark;
			}
		}
	}
}
