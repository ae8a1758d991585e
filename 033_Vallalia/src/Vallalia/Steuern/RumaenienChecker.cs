/*
 * Validates "RO" identifiers as 2 to 10 digits after the prefix.
 */
namespace Vallalia.Steuern
{
	internal class RumaenienChecker : CountryChecker
	{
		public override string Prefix
		{
			get
			{
				return "RO";
			}
		}

		public override bool Check(string id, out string error)
		{
			error = null;
			if (!CheckLength(id, ref error, 2, 3, 4, 5, 6, 7, 8, 9, 10))
				return false;
			if (!CheckDigitsOnly(id, ref error))
				return false;
			// Reading index 2 is safe because the length check guarantees at least four
			// characters; a leading '0' after the prefix is rejected.
			if (id[2] == '0')
			{
				error = "Die Ziffernfolge darf nicht mit '0' beginnen.";
				return false;
			}
			return true;
		}

		public override string Name
		{
			get
			{
				return "Rumänien";
			}
		}

		public override string[] ISOs
		{ 
			get
			{
				return new string[] { "RO" };
			}
        }

		public override KnownLand Kennung
		{
			get
			{
				return KnownLand.Rumaenien;
			}
		}
	}
}
