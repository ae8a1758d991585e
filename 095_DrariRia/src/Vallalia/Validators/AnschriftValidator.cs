/*
 * Checks an address's postal code against its country's format, but only when the country is
 * Germany or no country is set; other countries and an empty code return ValidationResult.Empty.
 * Regex.Replace turns the format string into a regular expression, calling PatternEvaluator for
 * each placeholder. PatternEvaluator reads the country code from the currentIsoLand field, so that
 * field must be set before the replace runs. The pattern is anchored at both ends, and a mismatch
 * gives one error on PLZ. Any exception becomes an error result carrying its message.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.RegularExpressions;
using Vallalia.ComponentModel;
using DrariRia;

namespace Vallalia.Validators
{
	internal class AnschriftValidator : BaseObjectValidator
	{
		private const string germanPlzFormat = "NNNNN";
		private const string germanIsoCode = "DE";

		private string currentIsoLand;

		internal AnschriftValidator(IServiceProvider provider)
			: base(provider) {}

		public override IEnumerable<ValidationResult> Validate(BaseObject instance, PropertyDescriptor parentProperty)
		{
			Anschrift anschrift = instance as Anschrift;
			if (anschrift == null || String.IsNullOrEmpty(anschrift.PLZ)) return ValidationResult.Empty;

			List<ValidationResult> results = new List<ValidationResult>();

			try
			{
				string plzFormat = String.Empty;
				// LandId 0 means no country is set, and the address is then checked against the
				// fixed German five-digit format.
				if (anschrift.LandId == 0)
				{
					plzFormat = germanPlzFormat;
				}
				else
				{
					if (!anschrift.LandLoaded)
					{
						if (DataService == null) return ValidationResult.Empty;
						DataService.LoadPropertyValue(anschrift, "Land");
					}

					if (anschrift.Land.Kennung == KnownLand.Deutschland || String.Equals(anschrift.Land.ISOCode2, "de", StringComparison.OrdinalIgnoreCase))
					{
						plzFormat = anschrift.Land.PLZFormat;
					}
					else
					{
						plzFormat = String.Empty;
					}
				}

				if (String.IsNullOrEmpty(plzFormat)) return ValidationResult.Empty;
				currentIsoLand = anschrift.Land != null ? anschrift.Land.ISOCode2 : germanIsoCode;
				// Each placeholder becomes a character class followed by an optional space, so
				// "NNNNN" turns into five "[0-9] ?" and accepts both 12345 and 1 2 3 4 5.
				// Characters that are not placeholders stay in the pattern as written.
				String plzPattern = Regex.Replace(plzFormat, "(?'ISO'CC)?(?'Num'N)?(?'Letter'A)?",
				                                  PatternEvaluator,
				                                  RegexOptions.IgnoreCase | RegexOptions.Singleline);

				if (!Regex.IsMatch(anschrift.PLZ, "^" + plzPattern + "$", RegexOptions.IgnoreCase | RegexOptions.Singleline))
				{
					results.Add(new ValidationResult(anschrift, GetProperty(anschrift, "PLZ"), ValidationResult.Results.Error,
					                                 String.Format(Vallalia.Properties.Resources.AnschriftPLZInvalid, anschrift)));
				}
			}
			catch (Exception ex)
			{
				results.Add(new ValidationResult(instance, ValidationResult.Results.Error, ex.Message));
			}

			return results;
		}

		private string PatternEvaluator(Match match)
		{
			string result = String.Empty;
			if (match.Groups["ISO"].Success) result += currentIsoLand + " ?";
			if (match.Groups["Num"].Success) result += "[0-9] ?";
			if (match.Groups["Letter"].Success) result += "[a-zA-Z] ?";

			return result;
		}
	}
}
