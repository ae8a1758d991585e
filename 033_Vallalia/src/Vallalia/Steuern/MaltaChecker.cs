/*
 * Validates "MT" identifiers as exactly 8 digits after the prefix.
 */
namespace Vallalia.Steuern
{
	internal class MaltaChecker : CountryChecker
	{
		public override string Prefix
		{
			get
			{
				return "MT";
			}
		}

		public override bool Check(string id, out string error)
		{
			error = null;
			if (!CheckLength(id, ref error, 8))
				return false;
			// Returns false at the first non-digit after the prefix, with the shared digits-only
			// message.
			if (!CheckDigitsOnly(id, ref error))
				return false;
			return true;
		}

		public override string Name
		{
			get
			{
				return "Malta";
			}
		}

		public override string[] ISOs
		{ 
			get
			{
				return new string[] { "MT" };
			}
        }

		public override KnownLand Kennung
		{
			get
			{
				return KnownLand.Malta;
			}
		}
	}
}
