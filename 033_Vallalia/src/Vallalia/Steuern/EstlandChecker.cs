/*
 * Validates "EE" identifiers as exactly 9 digits after the prefix.
 */
namespace Vallalia.Steuern
{
	internal class EstlandChecker : CountryChecker
	{
		public override string Prefix
		{
			get
			{
				return "EE";
			}
		}

		public override bool Check(string id, out string error)
		{
			error = null;
			// An input of 11 characters passes the length check, e.g. "EE123456789"; any other
			// length fails with a message naming 9.
			if (!CheckLength(id, ref error, 9))
				return false;
			if (!CheckDigitsOnly(id, ref error))
				return false;
			return true;
		}

		public override string Name
		{
			get
			{
				return "Estland";
			}
		}

		public override string[] ISOs
		{
			get
			{
				return new string[] { "EE" };
			}
		}

		public override KnownLand Kennung
		{
			get
			{
				return KnownLand.Estland;
			}
		}
	}
}
