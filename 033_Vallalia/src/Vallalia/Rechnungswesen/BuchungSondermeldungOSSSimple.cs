/*
 * Immutable display record for an OSS special report entry: the revenue type, the origin and
 * destination country as ISO code, name and KnownLand value, and a reversal flag. The two
 * DisplayText properties build short and long labels from whichever countries are filled.
 * GetDisplayIso swaps the ISO code for a special short code when GetSpecialIsos has an entry for
 * that country's KnownLand value.
 */
using System;
using Vallalia.ComponentModel;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
	[Serializable]
	public sealed class BuchungSondermeldungOSSSimple
	{
		[Flags]
		[Serializable]
		private enum OssSimpBooleanProperties : byte
		{
			/// <summary>
			/// Es ist kein boolescher Wert gesetzt.
			/// </summary>
			None = 0,
			/// <summary>
			/// Dieses Objekt wurde als Stornobuchung identifiziert.
			/// </summary>
			IsStorno = 1,
		}

		private OssSimpBooleanProperties booleanProperty;

		public BuchungSondermeldungOSSSimple(SondermeldungOSSUmsatzArten umsatzart, string ursprungslandISO, string ursprungslandName, KnownLand ursprungslandKennung, string bestimmungslandISO, string bestimmungslandName, KnownLand bestimmungslandKennung, bool isStorno)
		{
			Umsatzart = umsatzart;
			UrsprungslandISO = ursprungslandISO;
			UrsprungslandName = ursprungslandName;
			UrsprungslandKennung = ursprungslandKennung;
			BestimmungslandISO = bestimmungslandISO;
			BestimmungslandName = bestimmungslandName;
			BestimmungslandKennung = bestimmungslandKennung;
			IsStorno = isStorno;
		}

		public SondermeldungOSSUmsatzArten Umsatzart { get; }

		public string UrsprungslandISO { get; }

		public string UrsprungslandName { get; }

		public KnownLand UrsprungslandKennung { get; }

		public string BestimmungslandISO { get; }

		public string BestimmungslandName { get; }

		public KnownLand BestimmungslandKennung { get; }

		public string DisplayTextShort
		{
			get
			{
				// Picks the label by which ISO codes are non-empty: both give
				// "origin/destination", one gives that code alone, and none gives an empty string.
				// Example: origin "DE" and a destination whose kennung is SpecialNordirland give
				// "DE/NIR".
				if (!String.IsNullOrEmpty(this.UrsprungslandISO) && !String.IsNullOrEmpty(this.BestimmungslandISO))
				{
					return GetDisplayIso(this.UrsprungslandISO, this.UrsprungslandKennung) + "/" + GetDisplayIso(this.BestimmungslandISO, this.BestimmungslandKennung);
				}
				if (!String.IsNullOrEmpty(this.UrsprungslandISO))
				{
					return GetDisplayIso(this.UrsprungslandISO, this.UrsprungslandKennung);
				}
				if (!String.IsNullOrEmpty(this.BestimmungslandISO))
				{
					return GetDisplayIso(this.BestimmungslandISO, this.BestimmungslandKennung);
				}
				return string.Empty;
			}
		}

		public string DisplayTextLong
		{
			get
			{
				System.Text.StringBuilder result = new System.Text.StringBuilder();
				// The first line is the revenue type's text from DescriptiveEnumConverter. The
				// country line follows the same both/one/none choice as DisplayTextShort but uses
				// names joined by " / ", so with no names the result ends in the line break.
				result.Append(new DescriptiveEnumConverter(typeof(SondermeldungOSSUmsatzArten)).ConvertToString(Umsatzart));
				result.AppendLine();
				if (!String.IsNullOrEmpty(this.UrsprungslandName) && !String.IsNullOrEmpty(this.BestimmungslandName))
				{
					result.Append(this.UrsprungslandName + " / " + this.BestimmungslandName);
				}
				else if (!String.IsNullOrEmpty(this.UrsprungslandName))
				{
					result.Append(this.UrsprungslandName);
				}
				else if (!String.IsNullOrEmpty(this.BestimmungslandName))
				{
					result.Append(this.BestimmungslandName);
				}
				return result.ToString();
			}
		}

		public bool IsStorno
		{
			get { return (this.booleanProperty & OssSimpBooleanProperties.IsStorno) != 0; }
			private set
			{
				if (value)
					this.booleanProperty |= OssSimpBooleanProperties.IsStorno;
				else
					this.booleanProperty &= ~OssSimpBooleanProperties.IsStorno;
			}
		}

		internal static string GetDisplayIso(string iso, KnownLand kennung)
		{
			string val;
			// The kennung decides, not the iso string: a listed KnownLand always yields the
			// special short code, whatever iso was passed.
			if (GetSpecialIsos(false).TryGetValue(kennung, out val))
				return val;
			return iso;
		}

		public static System.Collections.Generic.Dictionary<KnownLand, string> GetSpecialIsos(bool longFormat)
		{
			// Builds a new dictionary on each call, so a caller may modify the result. longFormat
			// only chooses between "GB-NIR" and "NIR".
			return new System.Collections.Generic.Dictionary<KnownLand, string>
			{
				{ KnownLand.SpecialNordirland, (longFormat ? "GB-NIR" : "NIR") }
			};
		}
	}
}
