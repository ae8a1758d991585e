/*
 * Validates "IE" identifiers of 8 or 9 characters after the prefix. The total length picks one of
 * two layouts, and either layout's failure records the same single error message.
 */
namespace Vallalia.Steuern
{
	internal class IrlandChecker : CountryChecker
	{
		public override string Prefix
		{
			get
			{
				return "IE";
			}
		}

		public override bool Check(string id, out string error)
		{
			error = null;
			if (!CheckLength(id, ref error, 8, 9))
				return false;
			bool bWrong = false;
			// A total of 10 means 8 characters after the prefix: index 3 may be a letter, the last
			// (index 9) must be a letter, and all others must be digits.
			if (id.Length == 10)
			{
				for (int i = 2; i < id.Length; ++i)
				{
					if (i == id.Length - 1 && !IsLetter(id, i))
					{
						bWrong = true;
						break;
					}
					else if ((i == 3 && IsLetter(id, i)) || IsDigit(id, i) || (i == 9 && IsLetter(id, i))) // ok
					{
						continue;
					}
					else
					{
						bWrong = true;
						break;
					}
				}
			}
			else
			{
				// A total of 11 requires digits at indices 2 to 8, a letter 'A' to 'W' at index 9
				// and a letter 'A' to 'I' at index 10; e.g. "IE1234567WA" passes.
				for (int i = 2; i < id.Length; ++i)
				{
					if (i == id.Length - 1)
					{
						if (id[i] >= 'A' && id[i] <= 'I')
							continue;
						bWrong = true;
						break;
					}
					else if (i == id.Length - 2)
					{
						if (id[i] >= 'A' && id[i] <= 'W')
							continue;
						bWrong = true;
						break;
					}
					else if (IsDigit(id, i))
					{
						continue;
					}
					else
					{
						bWrong = true;
						break;
					}
				}
			}
			if (bWrong)
			{
				error = "Auf das Präfix folgt ein Block mit 8 Zeichen, die zweite Stelle kann und die letzte Stelle muss ein Buchstabe sein, oder ein Block mit 7 Ziffern gefolgt von einem Buchstaben von A bis W und einem Buchstaben von A bis I";
			}
			return !bWrong;
		}

		public override string Name
		{
			get
			{
				return "Irland";
			}
		}

		public override string[] ISOs
		{
			get
			{
				return new string[] { "IE" };
			}
		}

		public override KnownLand Kennung
		{
			get
			{
				return KnownLand.Irland;
			}
		}
	}
}
