/*
 * Validates "XI" identifiers as 9 or 12 digits after the prefix.
 */
namespace Vallalia.Steuern
{
	internal class NordirlandChecker : CountryChecker
	{
		public override string Prefix
		{
			get
			{
				return "XI";
			}
		}

		public override bool Check(string id, out string error)
		{
			error = null;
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
				return "Nordirland";
			}
		}

		public override string[] ISOs
		{
			get
			{
				// Unlike the other checkers, ISOs returns an empty array, and Kennung is
				// SpecialNordirland.
				return new string[] { };
			}
		}

		public override KnownLand Kennung
		{
			get
			{
				return KnownLand.SpecialNordirland;
			}
		}
	}
}
