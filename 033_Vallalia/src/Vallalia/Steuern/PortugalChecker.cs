/*
 * Validates "PT" identifiers as exactly 9 digits after the prefix.
 */
namespace Vallalia.Steuern
{
	internal class PortugalChecker : CountryChecker
	{
		public override string Prefix
		{
			get
			{
				return "PT";
			}
		}

		public override bool Check(string id, out string error)
		{
			error = null;
			// Inputs must be 11 characters long in total; the error text names 9.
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
				return "Portugal";
			}
		}

		public override string[] ISOs
		{ 
			get
			{
				return new string[] { "PT" };
			}
        }

		public override KnownLand Kennung
		{
			get
			{
				return KnownLand.Portugal;
			}
		}
	}
}
