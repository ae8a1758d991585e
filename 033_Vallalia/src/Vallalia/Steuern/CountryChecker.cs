/*
 * Base for the per-country checkers, where each subclass reports its prefix, names and land key.
 * Each subclass's Check combines the shared length and character helpers. All of these helpers
 * treat the first two characters as the prefix and inspect only what follows, and none of them
 * compares those two characters with Prefix.
 */
using System;

namespace Vallalia.Steuern
{
	internal abstract class CountryChecker
	{
		public abstract string Prefix { get; }
		public abstract bool Check(string id, out string error);
		public abstract string Name { get; }
		public abstract string[] ISOs { get; }
		public abstract KnownLand Kennung { get; }
		/// <summary>
		/// Accepts when id.Length equals 2 plus any listed count; otherwise it builds the list for
		/// the message, e.g. counts 8, 9, 10 give "8, 9 oder 10". id must not be null.
		/// </summary>
		protected bool CheckLength(string id, ref string error, params int[] len)
		{
			string expected = string.Empty;
			for (int i = 0; i < len.Length; i++)
			{
				if (id.Length == 2 + len[i])
				{
					return true;
				}
				expected += (i == 0 ? "" : (i == len.Length - 1 ? " oder " : ", ")) + len[i];
			}
			error = "Auf das Präfix müssen " + expected + " weitere Zeichen folgen.";
			return false;
		}

		protected bool CheckDigitsOnly(string id, ref string error)
		{
			for (int i = 2; i < id.Length; ++i)
			{
				if (id[i] < '0' || id[i] > '9')
				{
					error = "Auf das Präfix dürfen nur Ziffern folgen.";
					return false;
				}
			}
			return true;
		}

		public virtual string Format(string id)
		{
			return id.Replace(" ", "");
		}

		protected static bool IsDigit(string id, int i)
		{
			return id[i] >= '0' && id[i] <= '9';
		}

		protected static bool IsLetter(string id, int i)
		{
			// Only uppercase ASCII letters count, so lowercase input fails every letter rule.
			return id[i] >= 'A' && id[i] <= 'Z';
		}

		protected static bool IsAlphaNumeric(string id, int i)
		{
			return IsLetter(id, i) || IsDigit(id, i);
		}
	}
}
