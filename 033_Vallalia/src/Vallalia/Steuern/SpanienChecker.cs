/*
 * Validates "ES" identifiers as 9 uppercase letters or digits after the prefix.
 */
namespace Vallalia.Steuern
{
	internal class SpanienChecker : CountryChecker
	{
		public override string Prefix
		{
			get
			{
				return "ES";
			}
		}

		public override bool Check(string id, out string error)
		{
			error = null;
			if (!CheckLength(id, ref error, 9))
				return false;
			for (int i = 2; i < id.Length; ++i)
			{
				if (!IsAlphaNumeric(id, i))
				{
					error = "Nur Buchstaben und Zeichen. Das erste und letzte Zeichen können entweder numerisch oder alphanumerisch sein, aber sie dürfen nicht beide numerisch sein.";
					return false;
				}
			}
			// After the character pass, index 2 and the last index 10 may not both be digits;
			// "ES12345678Z" passes, "ES123456789" fails.
			if (IsDigit(id, 2) && IsDigit(id, id.Length - 1))
			{
				error = "Nur Buchstaben und Zeichen. Das erste und letzte Zeichen können entweder numerisch oder alphanumerisch sein, aber sie dürfen nicht beide numerisch sein.";
				return false;
			}
			return true;
		}

		public override string Name
		{
			get
			{
				return "Spanien";
			}
		}

		public override string[] ISOs
		{ 
			get
			{
				return new string[] { "ES" };
			}
        }

		public override KnownLand Kennung
		{
			get
			{
				return KnownLand.Spanien;
			}
		}
	}
}
