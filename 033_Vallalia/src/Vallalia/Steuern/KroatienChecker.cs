/*
 * Validates "HR" identifiers as exactly 11 digits after the prefix.
 */
namespace Vallalia.Steuern
{
	internal class KroatienChecker : CountryChecker
	{
		public override string Prefix
		{
			get
			{
				return "HR";
			}
		}

		public override bool Check(string id, out string error)
		{
			error = null;
			if (!CheckLength(id, ref error, 11))
				return false;
			// The digit test is plain ASCII '0' to '9'; other Unicode digits are rejected.
			if (!CheckDigitsOnly(id, ref error))
				return false;
			return true;
		}

		public override string Name
		{
			get
			{
				return "Kroatien";
			}
		}

		public override string[] ISOs
		{ 
			get
			{
				return new string[] { "HR" };
			}
        }

		public override KnownLand Kennung
		{
			get
			{
				return KnownLand.Kroatien;
			}
		}
	}
}
