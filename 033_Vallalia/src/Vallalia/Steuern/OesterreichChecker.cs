/*
 * Validates "AT" identifiers: 9 characters after the prefix, 11 in total.
 */
namespace Vallalia.Steuern
{
	internal class OesterreichChecker : CountryChecker
	{
		public override string Prefix
		{
			get
			{
				return "AT";
			}
		}

		public override bool Check(string id, out string error)
		{
			error = null;
			if (!CheckLength(id, ref error, 9))
				return false;
			// Beyond the length, only index 2 is examined; it must be 'U', and the other eight
			// characters are not checked here.
			if (id[2] == 'U')
				return true;
			error = "Auf den Präfix muss ein 'U' folgen.";
			return false;
		}

		public override string Name
		{
			get
			{
				return "Österreich";
			}
		}

		public override string[] ISOs
		{ 
			get
			{
				return new string[] { "AT" };
			}
        }

		public override KnownLand Kennung
		{
			get
			{
				return KnownLand.Oesterreich;
			}
		}
	}
}
