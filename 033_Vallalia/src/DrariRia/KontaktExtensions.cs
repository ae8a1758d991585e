namespace DrariRia
{
	using System;
	using System.Collections.Generic;
	using System.Text;
	using Vallalia;

	/// <summary>
	/// Erweiterung von IEnumerable<Kontakt> für Kontakte.
	/// </summary>
	public static class KontaktExtensions
	{
		/// <summary>
		/// Returns the first contact of a given type marked as default.
		/// </summary>
		/// <param name="values">source</param>
		/// <param name="art">requested type</param>
		/// <returns>default address</returns>
		public static Kontakt FindStandard(this IEnumerable<Kontakt> values, Kontaktarten art)
		{
			if (values == null) return null;
			foreach (Kontakt k in values)
			{
				// Deleted entries are skipped; the first match in enumeration order wins even if
				// several are marked standard.
				if (k != null && k.Geloescht == false && k.Standard && k.Art == art) return k;
			}

			return null;
		}

		/// <summary>
		/// Returns the filtered phone number of a given contact.
		/// </summary>
		/// <param name="kontakt"></param>
		/// <returns></returns>
		public static string GetFilteredNumber(this Kontakt kontakt)
		{
			return FilterPhoneNumber(kontakt?.Nummer);
		}

		/// <summary>
		/// Returns a filtered phone number.
		/// </summary>
		/// <param name="number"></param>
		/// <returns></returns>
		public static string FilterPhoneNumber(string number)
		{
			// Null and empty are returned unchanged, so callers may still get null.
			if (string.IsNullOrEmpty(number)) return number;

			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < number.Length; i++)
			{
				char c = number[i];
				// Only a leading plus becomes 00; later plus signs and all non-digits are dropped,
				// e.g. "+49 (30) 12-34" gives "00493012 34" without spaces, i.e. "0049301234".
				if (c == '+')
				{
					if (i == 0) sb.Append("00");
					continue;
				}
				if (c >= '0' && c <= '9') sb.Append(c);
			}

			return sb.ToString();
		}

		/// <summary>
		/// Supplies different flavours of a number to decide which matches.
		/// </summary>
		/// <param name="rufnummer">input, might be ±NL...±CC±NS± or 0CC±NS±</param>
		/// <param name="landesvorwahl">landesvorwahl ±CC±</param>
		/// <returns>hashset containing variations of the passed number</returns>
		public static ICollection<string> GetFlavours(string rufnummer, string landesvorwahl)
		{
			// Ordinal set so duplicate flavours collapse; an empty input yields an empty set.
			HashSet<string> result = new HashSet<string>(4, System.StringComparer.Ordinal);

			if (string.IsNullOrEmpty(rufnummer)) return result;

			string normalized;
			if (rufnummer.StartsWith("+", StringComparison.Ordinal))
			{
				normalized = FilterPhoneNumber(rufnummer);
				result.Add(normalized);
				// For "+49301234" with landesvorwahl "49" the national form "0301234" is added;
				// the 2 skips the 00 prefix.
				if (!string.IsNullOrEmpty(landesvorwahl) && normalized.Length > 2 + landesvorwahl.Length &&
					normalized.StartsWith("00" + landesvorwahl, StringComparison.Ordinal))
				{
					result.Add("0" + FilterPhoneNumber(normalized.Substring(2 + landesvorwahl.Length)));
				}

				return result;
			}

			normalized = FilterPhoneNumber(rufnummer);
			result.Add(normalized);
			if (normalized.StartsWith("00", StringComparison.Ordinal))
			{
				// anoyingly 00 is both an international dialing code and
				// the escaped version of an international national code,
				// so be defensive
				if (!string.IsNullOrEmpty(landesvorwahl) &&
					normalized.Length > 2 + landesvorwahl.Length &&
					normalized.StartsWith("00" + landesvorwahl))
				{
					result.Add("0" + normalized.Substring(2 + landesvorwahl.Length));
				}
			}
			else if (normalized.Length > 1 && normalized.StartsWith("0", StringComparison.Ordinal) && !string.IsNullOrEmpty(landesvorwahl))
			{
				result.Add("00" + landesvorwahl + normalized.Substring(1));
			}

			return result;
		}

		/// <summary>
		/// Calculates the matching subportion of a phone number and its normalized version
		/// </summary>
		/// <param name="canonical">phone number from attachment, usually ±NL...±CC±NS±</param>
		/// <param name="normalized">phone number to be matched, for example, 0CC±NS± or 00CC±NS±</param>
		/// <param name="remainingDigits">supplies the remaining digits that didn't match, so
		/// that you might build a new combination</param>
		/// <remarks>plus signs inside phone nubmer portions are assumed to come from the
		/// canonical, other ones shouldn't be here anyway</remarks>
		/// <returns>the last index in canonical that still matched normalized</returns>
		public static int GetLastMatchingDigitIndex(string canonical, string normalized, out string remainingDigits)
		{
			// With no input nothing matches, so all of normalized is left over.
			if (string.IsNullOrEmpty(canonical) || string.IsNullOrEmpty(normalized))
			{
				remainingDigits = normalized;
				return -1;
			}

			int result = -1;
			int ncursor = -1;

			for (int i = 0; i < canonical.Length; i++)
			{
				char c = canonical[i];

				if (c == '+' && i == 0)
				{
					// A leading plus in canonical matches only a leading 00 in normalized and
					// consumes both digits.
					if (normalized.Length < 2 || !normalized.StartsWith("00"))
					{
						break;
					}

					result = 0;
					ncursor += 2;
					if (ncursor == normalized.Length - 1)
					{
						break;
					}
					continue;
				}

				if (c >= '0' && c <= '9')
				{
					// ncursor + 1 stays in range because the loop breaks as soon as the last
					// normalized digit has matched.
					if (normalized[ncursor + 1] != c)
					{
						break;
					}

					result = i;
					++ncursor;
					if (ncursor == normalized.Length - 1)
					{
						break;
					}
				}
			}

			// E.g. canonical "+4930" and normalized "004931" return 3 with remaining "1".
			remainingDigits = normalized.Substring(ncursor + 1);
			return result;
		}
	}
}
