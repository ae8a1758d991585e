/*
 * Validates "EL" identifiers as exactly 9 digits after the prefix.
 */
namespace Vallalia.Steuern
{
	internal class GriechenlandChecker : CountryChecker
	{
		public override string Prefix
		{
			get
			{
				return "EL";
			}
		}

		public override bool Check(string id, out string error)
		{
			error = null;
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
				return "Griechenland";
			}
		}

		public override string[] ISOs
		{
			get
			{
				// ISOs lists two codes, "GR" and "EL", while Prefix is "EL".
				return new string[] { "GR", "EL" };
			}
		}

		public override KnownLand Kennung
		{
			get
			{
				return KnownLand.Griechenland;
			}
		}
	}
}
