/*
 * Validates "IT" identifiers as exactly 11 digits after the prefix, 13 characters in total.
 */
namespace Vallalia.Steuern
{
	internal class ItalienChecker : CountryChecker
	{
		public override string Prefix
		{
			get
			{
				return "IT";
			}
		}

		public override bool Check(string id, out string error)
		{
			error = null;
			// CheckLength reads id.Length, so id must not be null.
			if (!CheckLength(id, ref error, 11))
				return false;
			if (!CheckDigitsOnly(id, ref error))
				return false;
			return true;
		}

		public override string Name
		{
			get
			{
				return "Italien";
			}
		}

		public override string[] ISOs
		{ 
			get
			{
				return new string[] { "IT" };
			}
        }

		public override KnownLand Kennung
		{
			get
			{
				return KnownLand.Italien;
			}
		}
	}
}
