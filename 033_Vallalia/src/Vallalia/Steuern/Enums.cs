using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Vallalia.Steuern
{
	#region VoranmeldungZeitraum

	/// <summary>
	/// Zeitraum einer Umsatzsteuervoranmeldung in Monaten oder Quartalen.
	/// </summary>
	[Serializable]
	[DebuggerDisplay("{ToString()}")]
	public struct VoranmeldungZeitraum : IComparable<VoranmeldungZeitraum>, IComparer<VoranmeldungZeitraum>, IEquatable<VoranmeldungZeitraum>
	{
		/// <summary>
		/// Leerer Zeitraum.
		/// </summary>
		public static VoranmeldungZeitraum Empty;

		/// <summary>
		/// The default value (all fields zero or false) is Empty. Every constructor sets a year
		/// from 1900 to 2100, so no constructed value can equal Empty.
		/// </summary>
		private readonly bool isQuartal;

		/// <summary>
		/// When true, the value stands for the special period of the given year. Monat and quartal
		/// are then -1, and isQuartal is false.
		/// </summary>
		private readonly bool isSonderVAZDauerFVL;

		private readonly int jahr;

		private readonly int monat;

		/// <summary>
		/// Exactly one of monat and quartal holds the period number; the other is -1. Equals
		/// compares all fields, so this rule keeps equality consistent.
		/// </summary>
		private readonly int quartal;

		/// <summary>
		/// Erzeugt eine neue Instanz.
		/// </summary>
		/// <param name="jahr">Veranlagungsjahr.</param>
		public VoranmeldungZeitraum(int jahr)
		{
			CheckJahr(jahr);

			this.jahr = jahr;

			// Year-only instance: the special period used with a permanent deadline extension.
			isSonderVAZDauerFVL = true;

			monat = -1;

			quartal = -1;

			isQuartal = false;
		}

		/// <summary>
		/// Erzeugt eine neue Instanz.
		/// </summary>
		/// <param name="jahr">Veranlagungsjahr.</param>
		/// <param name="monatOrQuartal">Monat (1 - 12) oder Quartal (1 - 4) als Zahl.</param>
		/// <param name="isQuartal">Die Zahl entspricht einem Quartal.</param>
		public VoranmeldungZeitraum(int jahr, int monatOrQuartal, bool isQuartal)
		{
			CheckJahr(jahr);

			this.jahr = jahr;
			this.isQuartal = isQuartal;

			isSonderVAZDauerFVL = false;

			if (isQuartal)
			{
				if ((monatOrQuartal < 1) || (monatOrQuartal > 4))
				{
					throw new ArgumentOutOfRangeException("monatOrQuartal", monatOrQuartal, string.Format("Ungültige Quartalszahl: {0}.", monatOrQuartal));
				}

				this.monat = -1;
				this.quartal = monatOrQuartal;
			}
			else
			{
				if ((monatOrQuartal < 1) || (monatOrQuartal > 12))
				{
					throw new ArgumentOutOfRangeException("monatOrQuartal", monatOrQuartal, string.Format("Ungültige Monatszahl: {0}.", monatOrQuartal));
				}

				this.monat = monatOrQuartal;
				this.quartal = -1;
			}
		}

		#region Operatoren

		/// <summary>
		/// Erzeugt den nachfolgenden Zeitraum.
		/// </summary>
		/// <param name="zeitraum">Zeitraum.</param>
		public static VoranmeldungZeitraum operator ++(VoranmeldungZeitraum zeitraum)
		{
			// Empty stays Empty, so repeated ++ on an unset period never throws.
			if (zeitraum.IsEmpty)
			{
				return zeitraum;
			}

			// The special period exists once per year, so its successor is the next year's special
			// period.
			if (zeitraum.isSonderVAZDauerFVL)
			{
				return new VoranmeldungZeitraum(zeitraum.jahr + 1);
			}

			if (zeitraum.isQuartal)
			{
				// Quarter 4 rolls over to quarter 1 of the next year, and month 12 rolls over to
				// month 1, so a year above 2099 makes CheckJahr throw.
				if (zeitraum.quartal == 4)
				{
					return new VoranmeldungZeitraum(zeitraum.jahr + 1, 1, true);
				}
				else
				{
					return new VoranmeldungZeitraum(zeitraum.jahr, zeitraum.quartal + 1, true);
				}
			}

			if (zeitraum.monat < 12)
			{
				return new VoranmeldungZeitraum(zeitraum.jahr, zeitraum.monat + 1, false);
			}
			else
			{
				return new VoranmeldungZeitraum(zeitraum.jahr + 1, 1, false);
			}
		}

		/// <summary>
		/// Überprüft, ob <paramref name="z1"/> eher oder gleich <paramref name="z2"/>.
		/// </summary>
		/// <param name="z1">Vergleichszeitraum 1.</param>
		/// <param name="z2">Vergleichszeitraum 2.</param>
		public static bool operator <=(VoranmeldungZeitraum z1, VoranmeldungZeitraum z2)
		{
			return Compare(z1, z2) <= 0;
		}

		/// <summary>
		/// Überprüft, ob <paramref name="z1"/> gleich oder später <paramref name="z2"/>.
		/// </summary>
		/// <param name="z1">Vergleichszeitraum 1.</param>
		/// <param name="z2">Vergleichszeitraum 2.</param>
		public static bool operator >=(VoranmeldungZeitraum z1, VoranmeldungZeitraum z2)
		{
			return Compare(z1, z2) >= 0;
		}

		#endregion Operatoren

		#region statische Methoden

		/// <summary>
		/// Überprüft, ob ein Monat in einem Quartals enthalten ist.
		/// </summary>
		/// <param name="quartal">Der Monat muss in diesem Quartal enthalten sein.</param>
		/// <param name="monat">Monatsangabe.</param>
		/// <returns>TRUE, wenn der Monat im Quartals enthalten ist, sonst FALSE.</returns>
		public static bool Contains(VoranmeldungZeitraum quartal, VoranmeldungZeitraum monat)
		{
			// Empty on either side gives false before the kind checks, so an unset period never
			// throws here.
			if (quartal.IsEmpty || monat.IsEmpty)
			{
				return false;
			}

			if (quartal.isSonderVAZDauerFVL || !quartal.isQuartal)
			{
				throw new ArgumentException(string.Format("{0} ist kein Quartalszeitraum.", quartal));
			}

			if (monat.isSonderVAZDauerFVL || monat.isQuartal)
			{
				throw new ArgumentException(string.Format("{0} ist kein Monatszeitraum.", monat));
			}

			// Example: Q2 holds months 4 to 6 (2*3-2 to 2*3) of the same year.
			return (quartal.jahr == monat.jahr) && (monat.monat >= quartal.GetFirstMonat().monat) && (monat.monat <= quartal.GetLastMonat().monat);
		}

		#endregion statische Methoden

		#region Properties

		/// <summary>
		/// Gibt das Jahr des Zeitraums zurück.
		/// </summary>
		public int Jahr
		{
			get
			{
				return jahr;
			}
		}

		/// <summary>
		/// Gibt an, ob der aktuelle Zeitraum ein Quartal ist.
		/// </summary>
		public bool IsQuartal
		{
			get
			{
				return isQuartal;
			}
		}

		/// <summary>
		/// Gibt den Quartalszahl des aktuellen Zeitraums oder 0, falls der Zeitraum kein Quartal ist zurück.
		/// </summary>
		public int Quartal
		{
			get
			{
				if (isQuartal)
				{
					return quartal;
				}
				else
				{
					return 0;
				}
			}
		}

		/// <summary>
		/// Gibt den Monat des aktuellen Zeitraums oder 0, falls der Zeitraum ein Quartal ist zurück.
		/// </summary>
		public int Monat
		{
			get
			{
				// The special period stores -1 in monat, so it is reported as 0 here.
				if (isQuartal || isSonderVAZDauerFVL)
				{
					return 0;
				}
				else
				{
					return monat;
				}
			}
		}

		/// <summary>
		/// Prüft, ob es der Spezial-Zeitraum bei Dauerfristverlängerung ist.
		/// </summary>
		public bool IsSonderVAZDauerFVL
		{
			get
			{
				return isSonderVAZDauerFVL;
			}
		}

		/// <summary>
		/// Gibt an, ob der aktuelle Zeitraum nicht gesetzt, also leer ist.
		/// </summary>
		public bool IsEmpty
		{
			get
			{
				// Compares against the all-zero default. Constructed values always have a year of
				// at least 1900, so only default(VoranmeldungZeitraum) is empty.
				return this.Equals(VoranmeldungZeitraum.Empty);
			}
		}

		#endregion Properties

		/// <summary>
		/// Gibt die reguläre Fälligkeit des Zeitraums zurück.
		/// </summary>
		/// <param name="hasFristverlaengerung">Gibt an, ob der Voranmeldende zur Dauerfristverlängerung angemeldet ist.</param>
		/// <returns>Datum der Fälligkeit.</returns>
		public DateTime GetFaelligkeit(bool hasFristverlaengerung)
		{
			// An unset period yields DateTime.MinValue instead of throwing.
			if (IsEmpty)
			{
				return DateTime.MinValue;
			}

			DateTime result;
			if (isSonderVAZDauerFVL)
			{
				// Due the 10th of January of the period's year, or the 10th of February with the
				// extension.
				result = new DateTime(jahr, 1, 10);
			}
			else if (isQuartal)
			{
				// The quarter's last month is quartal * 3, and the due date is the 10th of the
				// following month. Example: Q2 2024 gives 10 June plus one month, which is 10 July
				// 2024, or 10 August with the extension.
				result = new DateTime(jahr, quartal * 3, 10).AddMonths(1);
			}
			else
			{
				// Example: month 12 of 2024 gives 10 January 2025, because AddMonths crosses the
				// year.
				result = new DateTime(jahr, monat, 10).AddMonths(1);
			}

			if (hasFristverlaengerung)
			{
				return result.AddMonths(1);
			}
			else
			{
				return result;
			}
		}

		/// <summary>
		/// Erzeugt eine Darstellung des aktuellen Zeitraums.
		/// </summary>
		public override string ToString()
		{
			if (IsEmpty)
			{
				return string.Empty;
			}

			if (isSonderVAZDauerFVL)
			{
				// This text form is read back by TryParse(text, false, ...): "2024/SV", "2024/III"
				// or "2024/03".
				return jahr.ToString("0000") + "/SV";
			}
			else if (isQuartal)
			{
				return jahr.ToString("0000") + @"/" + RomanNumber(quartal);
			}
			else
			{
				return jahr.ToString("0000") + @"/" + monat.ToString("00");
			}
		}

		/// <summary>
		/// Vergleicht zwei Zeiträume.
		/// </summary>
		/// <param name="v1">Vergleichszeitraum 1.</param>
		/// <param name="v2">Vergleichszeitraum 2.</param>
		/// <remarks>
		/// Die Zeiträume werden zunächst nach Jahr verglichen. Besteht bei Jahren Gleichstand, so ist derjenige kleiner, der den kleineren Monat oder den kleineren Beginn eines Quartals hat.
		/// </remarks>
		public static int Compare(VoranmeldungZeitraum v1, VoranmeldungZeitraum v2)
		{
			// Empty has year 0, so it sorts before every constructed period.
			int diff = v1.jahr.CompareTo(v2.jahr);
			if (diff != 0)
			{
				return diff;
			}

			// Within a year, the special period sorts before every month and quarter.
			if (v1.isSonderVAZDauerFVL)
			{
				if (v2.isSonderVAZDauerFVL)
				{
					return 0;
				}
				else
				{
					return -1;
				}
			}
			else
			{
				if (v2.isSonderVAZDauerFVL)
				{
					return 1;
				}
			}

			// A quarter ranks by its last month (quartal * 3). Example: Q1 compared with month 3
			// gives 0, and Q1 compared with month 2 gives 1. So Compare can return 0 for values
			// that Equals treats as different.
			if (v1.isQuartal)
			{
				if (v2.isQuartal)
				{
					return v1.quartal.CompareTo(v2.quartal);
				}
				else
				{
					// Quartal mit Monat: Quartal * 3 - Monat vergleichen
					return (v1.quartal * 3).CompareTo(v2.monat);
				}
			}
			else
			{
				if (v2.isQuartal)
				{
					return v1.monat.CompareTo(v2.quartal * 3);
				}
				else
				{
					return v1.monat.CompareTo(v2.monat);
				}
			}
		}

		/// <summary>
		/// Überprüft, ob zwei Zeiträume gleich sind.
		/// </summary>
		/// <param name="v1">Zeitraum 1.</param>
		/// <param name="v2">Zeitraum 2.</param>
		public static bool Equals(VoranmeldungZeitraum v1, VoranmeldungZeitraum v2)
		{
			return (v1.isQuartal == v2.isQuartal) && (v1.isSonderVAZDauerFVL == v2.isSonderVAZDauerFVL) && (v1.jahr == v2.jahr) && (v1.monat == v2.monat) && (v1.quartal == v2.quartal);
		}

		/// <summary>
		/// Überprüft, ob zwei Zeiträume sich überschneiden.
		/// </summary>
		/// <param name="v1">Vergleichszeitraum 1.</param>
		/// <param name="v2">Vergleichszeitraum 2.</param>
		/// <remarks>
		/// Ein leerer Zeitraum überschneidet sich nur mit einem anderen leeren Zeitraum.
		/// Ein Zeitraum für Sondervorauzahlung bei Dauerfristverlängerung überschneidet sich nur mit einem anderen Zeitraum für Sondervorauzahlung bei Dauerfristverlängerung.
		/// Ein Monatszeitraum überschneidet sich mit einem Quartalszeitraum, wenn der Monat im Quartal enthalten ist.
		/// </remarks>
		public static bool Intersecting(VoranmeldungZeitraum v1, VoranmeldungZeitraum v2)
		{
			if (v1.IsEmpty || v2.IsEmpty)
			{
				return Equals(v1, v2);
			}
			// The special period overlaps nothing except an equal special period, which has the
			// same year.
			if (v1.isSonderVAZDauerFVL || v2.isSonderVAZDauerFVL)
			{
				return Equals(v1, v2);
			}

			if (Equals(v1, v2))
			{
				return true;
			}

			// Two different quarters, or two different months, never overlap. Equal values were
			// already handled above.
			if (v1.isQuartal)
			{
				if (v2.isQuartal)
				{
					return false;
				}
				else
				{
					return Contains(v1, v2);
				}
			}
			else
			{
				if (v2.isQuartal)
				{
					//v1 und v2 vertauschen
					return Contains(v2, v1);
				}
				else
				{
					return false;
				}
			}
		}

		/// <summary>
		/// Erzeugt eine Zeichenkette für das Feld 6 in der UStVA.
		/// </summary>
		internal string ToField6()
		{
			if (IsEmpty)
			{
				throw new InvalidOperationException("Die Voranmeldungszeitraum ist nicht angegeben.");
			}

			// Uses only the last two digits of the year. Example: 2024 in Q3 gives "2443", 2024
			// month 7 gives "2407", and the 2024 special period gives "2400". The "4" prefix sets
			// quarters apart from months, because month codes only reach "12".
			string s = jahr.ToString().Substring(2, 2);

			if (isSonderVAZDauerFVL)
			{
				return s + @"00";
			}
			else
			{
				if (isQuartal)
				{
					return s + @"4" + quartal.ToString();
				}
				else
				{
					return s + monat.ToString("00");
				}
			}
		}

		/// <summary>
		/// Gibt den ersten Monat bei einem Quartalszeitraum zurück.
		/// </summary>
		internal VoranmeldungZeitraum GetFirstMonat()
		{
			if (IsEmpty || !isQuartal)
			{
				throw new InvalidOperationException(@"Aktueller Zeitraum ist kein Quartal.");
			}

			// Example: Q3 gives months 7 to 9.
			return new VoranmeldungZeitraum(jahr, quartal * 3 - 2, false);
		}

		/// <summary>
		/// Gibt den letzten Monat bei einem Quartalszeitraum zurück.
		/// </summary>
		internal VoranmeldungZeitraum GetLastMonat()
		{
			if (IsEmpty || !isQuartal)
			{
				throw new InvalidOperationException(@"Aktueller Zeitraum ist kein Quartal.");
			}

			return new VoranmeldungZeitraum(jahr, quartal * 3, false);
		}

		/// <summary>
		/// Gibt das Quartal bei einem Monatszeitraum zurück.
		/// </summary>
		internal VoranmeldungZeitraum GetQuartal()
		{
			if (IsEmpty || isQuartal)
			{
				throw new InvalidOperationException(@"Aktueller Zeitraum ist kein Monat.");
			}

			int monatOrQuartal;
			// Maps months to quarters. Example: month 5 gives 5/3+1 = 2, and month 6 gives 6/3 =
			// 2.
			if ((monat % 3) == 0)
			{
				monatOrQuartal = monat / 3;
			}
			else
			{
				monatOrQuartal = monat / 3 + 1;
			}

			return new VoranmeldungZeitraum(jahr, monatOrQuartal, true);
		}

		/// <summary>
		/// Gibt einen Veranlagungszeitraum zurück.
		/// </summary>
		/// <param name="Jahr">Veranlagungsjahr</param>
		/// <param name="MonatOrQuartal">Monat oder Quartal.</param>
		/// <param name="IsQuartal">Gibt an, ob der Zeitraum ein Quartal ist.</param>
		public static VoranmeldungZeitraum GetInteropZeitraum(int Jahr, int MonatOrQuartal, bool IsQuartal)
		{
			// A period number of 0 means the year-only special period. Any other number is
			// validated by the constructor.
			if (MonatOrQuartal != 0)
			{
				return new VoranmeldungZeitraum(Jahr, MonatOrQuartal, IsQuartal);
			}
			else
			{
				return new VoranmeldungZeitraum(Jahr);
			}
		}

		/// <summary>
		/// Wandelt eine Zeichenkette in einen Voranmeldungszeitraum um.
		/// </summary>
		/// <param name="dbString">Umzuwandelnde Zeichenkette.</param>
		/// <remarks>
		/// Der Umwandlung liegt ein streng festgelegtes Format zugrunde.
		/// </remarks>
		internal static VoranmeldungZeitraum Parse(string dbString)
		{
			VoranmeldungZeitraum result;

			if (TryParse(dbString, out result))
			{
				return result;
			}

			throw new FormatException(string.Format("Die Zeichenfolge {0} kann nicht als Voranmeldungszeitraum interpretiert werden.", dbString));
		}

		/// <summary>
		/// Wandelt eine Zeichenkette in einen Voranmeldungszeitraum um.
		/// </summary>
		/// <param name="dbString">Umzuwandelnde Zeichenkette.</param>
		/// <param name="zeitraum">Voranmeldungszeitraum.</param>
		/// <remarks>
		/// Der Umwandlung liegt ein streng festgelegtes Format zugrunde.
		/// </remarks>
		public static bool TryParse(string dbString, out VoranmeldungZeitraum zeitraum)
		{
			// Null throws, but an empty string is a valid encoding of Empty and returns true.
			if (dbString == null)
			{
				throw new ArgumentNullException("dbString");
			}

			if (dbString.Length == 0)
			{
				zeitraum = VoranmeldungZeitraum.Empty;
				return true;
			}
			else
			{
				if (dbString.Length != 4)
				{
					zeitraum = VoranmeldungZeitraum.Empty;
					return false;
				}
			}

			// The two-digit year is always read as 20xx, so years outside 2000 to 2099 cannot
			// round-trip through this format.
			string s = "20" + dbString.Substring(0, 2);

			int jahr;
			if (int.TryParse(s, out jahr))
			{
				s = dbString.Substring(2, 2);

				if (string.Equals(s, @"00"))
				{
					zeitraum = new VoranmeldungZeitraum(jahr);
					return true;
				}

				// A "4" prefix marks a quarter, so "41" to "44" give Q1 to Q4. "40" and "45" to
				// "49" fail, and months 40 to 49 never reach the month branch.
				if (s.StartsWith(@"4"))
				{
					s = s.Substring(1, 1);

					int quartal;
					if (int.TryParse(s, out quartal))
					{
						if ((quartal > 0) && (quartal < 5))
						{
							zeitraum = new VoranmeldungZeitraum(jahr, quartal, true);
							return true;
						}
					}
				}
				else
				{
					int monat;
					if (int.TryParse(s, out monat))
					{
						if ((monat > 0) && (monat < 13))
						{
							zeitraum = new VoranmeldungZeitraum(jahr, monat, false);
							return true;
						}
					}
				}
			}

			zeitraum = VoranmeldungZeitraum.Empty;
			return false;
		}

		/// <summary>
		/// Wandelt eine Zeichenkette in einen Voranmeldungszeitraum um.
		/// </summary>
		/// <param name="text">Umzuwandelnde Zeichenkette.</param>
		/// <param name="isField6">Gibt an, ob der Zeitraum von Feld 6 kommt.</param>
		/// <param name="value">Voranmeldungszeitraum.</param>
		/// <remarks>
		/// Der Umwandlung liegt ein streng festgelegtes Format zugrunde.
		/// </remarks>
		public static bool TryParse(string text, bool isField6, out VoranmeldungZeitraum value)
		{
			// Field 6 text uses the four-character format handled by the other overload.
			if (isField6)
			{
				return TryParse(text, out value);
			}

			if (string.IsNullOrEmpty(text))
			{
				value = Empty;
				return true;
			}

			// Expects exactly one '/'. The year must have four digits and lie from 1900 to 2100,
			// matching CheckJahr, so the constructors below cannot throw.
			string[] yearAndMonth = text.Split(new char[] {'/'});

			int jahr;
			if ((yearAndMonth.Length != 2) || (yearAndMonth[0].Length != 4) || (!int.TryParse(yearAndMonth[0], out jahr)) || (jahr < 1900) || (jahr > 2100))
			{
				value = Empty;
				return false;
			}

			int monat;
			// Any integer is accepted here, so "2024/3" and "2024/03" both give month 3.
			// Out-of-range numbers fall through to false and never reach the Roman numeral names.
			if (int.TryParse(yearAndMonth[1], out monat))
			{
				if ((monat > 0) && (monat < 13))
				{
					value = new VoranmeldungZeitraum(jahr, monat, false);
					return true;
				}
			}
			else
			{
				// Compares case-insensitively, so "2024/iv" and "2024/sv" also parse.
				switch (yearAndMonth[1].ToUpperInvariant())
				{
					case @"SV":
						value = new VoranmeldungZeitraum(jahr);
						return true;
					case @"I":
						value = new VoranmeldungZeitraum(jahr, 1, true);
						return true;
					case @"II":
						value = new VoranmeldungZeitraum(jahr, 2, true);
						return true;
					case @"III":
						value = new VoranmeldungZeitraum(jahr, 3, true);
						return true;
					case @"IV":
						value = new VoranmeldungZeitraum(jahr, 4, true);
						return true;
				}
			}

			value = Empty;
			return false;
		}

		/// <summary>
		/// Überprüft die Zulässigkeit der Jahreszahl.
		/// </summary>
		/// <param name="jahr">Jahreszahl</param>
		private static void CheckJahr(int jahr)
		{
			if ((jahr < 1900) || (jahr > 2100))
			{
				throw new ArgumentOutOfRangeException("jahr", string.Format("Jahreszahl {0} ungültig.", jahr));
			}
		}

		/// <summary>
		/// Wandelt eine Zahl in eine Römische Zahl um.
		/// </summary>
		/// <param name="quartal">Quartalszahl.</param>
		private static string RomanNumber(int quartal)
		{
			switch (quartal)
			{
				case 1:
					return @"I";

				case 2:
					return @"II";

				case 3:
					return @"III";

				case 4:
					return @"IV";

				default:
					// Only quarters 1 to 4 exist, and the constructor guarantees this for quarter
					// values.
					throw new ArgumentOutOfRangeException("quartal", quartal, "Eine Quartalszahl muss zwischen 1 und 4 liegen.");
			}
		}

		#region Interfaces

		/// <summary>
		/// Lets an instance serve as the comparer for sorting, with the same order as the static
		/// Compare.
		/// </summary>
		int IComparer<VoranmeldungZeitraum>.Compare(VoranmeldungZeitraum x, VoranmeldungZeitraum y)
		{
			return VoranmeldungZeitraum.Compare(x, y);
		}

		int IComparable<VoranmeldungZeitraum>.CompareTo(VoranmeldungZeitraum other)
		{
			return VoranmeldungZeitraum.Compare(this, other);
		}

		/// <summary>
		/// Überprüft, ob der andere Zeitraum gleich ist.
		/// </summary>
		/// <param name="other">Anderer Zeitraum.</param>
		public bool Equals(VoranmeldungZeitraum other)
		{
			return VoranmeldungZeitraum.Equals(this, other);
		}

		#endregion Interfaces
	}

	#endregion VoranmeldungZeitraum

	#region ZMZeitraum

	/// <summary>
	/// Zeitraum einer ZM in Monaten oder Quartale.
	/// </summary>

	[Serializable]

	public struct ZMZeitraum : IComparable<ZMZeitraum>, IComparer<ZMZeitraum>, IEquatable<ZMZeitraum>
	{
		/// <summary>
		/// Leerer Zeitraum.
		/// </summary>
		public static ZMZeitraum Empty;

		/// <summary>
		/// The default value (year 0, code 0) is Empty. Constructors always set a year from 1900 to
		/// 2100.
		/// </summary>
		private readonly int jahr;

		/// <summary>
		/// Valid codes are 1 to 5, 11 to 14 and 21 to 32. The year-only constructor stores -1.
		/// </summary>
		private readonly int monatOrQuartalOrSonstigerZeitraum;

		/// <summary>
		/// Erzeugt eine neue Instanz.
		/// </summary>
		/// <param name="jahr">Veranlagungsjahr.</param>
		public ZMZeitraum(int jahr)
		{
			CheckJahr(jahr);

			this.jahr = jahr;

			monatOrQuartalOrSonstigerZeitraum = -1;
		}

		/// <summary>
		/// Erzeugt eine neue Instanz.
		/// </summary>
		/// <param name="jahr">Veranlagungsjahr.</param>
		/// <param name="monatOrQuartal">Monat (1 - 12) oder Quartal (1 - 4, 11 - 14). Sonstige 5, 21 und 22-32.</param>
		public ZMZeitraum(int jahr, int monatOrQuartal)
		{
			CheckJahr(jahr);

			this.jahr = jahr;

			if ((monatOrQuartal < 1) || (monatOrQuartal > 32))
			{
				throw new ArgumentOutOfRangeException("monatOrQuartal", monatOrQuartal, string.Format("Ungültige Monatszahl: {0}.", monatOrQuartal));
			}
			// Rejects the gaps 6 to 10 and 15 to 20 between the code blocks.
			if ((monatOrQuartal < 11) && (monatOrQuartal > 5))
			{
				throw new ArgumentOutOfRangeException("monatOrQuartal", monatOrQuartal, string.Format("Ungültige Monatszahl: {0}.", monatOrQuartal));
			}
			if ((monatOrQuartal < 21) && (monatOrQuartal > 14))
			{
				throw new ArgumentOutOfRangeException("monatOrQuartal", monatOrQuartal, string.Format("Ungültige Monatszahl: {0}.", monatOrQuartal));
			}

			this.monatOrQuartalOrSonstigerZeitraum = monatOrQuartal;
		}

		#region Operatoren

		/// <summary>
		/// Erzeugt den nachfolgenden Zeitraum.
		/// </summary>
		/// <param name="zeitraum">Zeitraum.</param>
		public static ZMZeitraum operator ++(ZMZeitraum zeitraum)
		{
			if (zeitraum.IsEmpty)
			{
				return zeitraum;
			}

			// Each block cycles within itself: 21 to 32 wraps to 21, and 11 to 14 wraps to 11.
			// Quarters 1 to 4 reach 4 and then fall through to code 1 of the next year.
			if ((zeitraum.monatOrQuartalOrSonstigerZeitraum > 20) && (zeitraum.monatOrQuartalOrSonstigerZeitraum < 32))
			{
				return new ZMZeitraum(zeitraum.jahr, zeitraum.monatOrQuartalOrSonstigerZeitraum + 1);
			}
			else if ((zeitraum.monatOrQuartalOrSonstigerZeitraum > 10) && (zeitraum.monatOrQuartalOrSonstigerZeitraum < 14))
			{
				return new ZMZeitraum(zeitraum.jahr, zeitraum.monatOrQuartalOrSonstigerZeitraum + 1);
			}
			else if ((zeitraum.monatOrQuartalOrSonstigerZeitraum > 0) && (zeitraum.monatOrQuartalOrSonstigerZeitraum < 4))
			{
				return new ZMZeitraum(zeitraum.jahr, zeitraum.monatOrQuartalOrSonstigerZeitraum + 1);
			}
			else if (zeitraum.monatOrQuartalOrSonstigerZeitraum == 32)
			{
				return new ZMZeitraum(zeitraum.jahr + 1, 21);
			}
			else if (zeitraum.monatOrQuartalOrSonstigerZeitraum == 14)
			{
				return new ZMZeitraum(zeitraum.jahr + 1, 11);
			}
			else if (zeitraum.monatOrQuartalOrSonstigerZeitraum == 5)
			{
				return new ZMZeitraum(zeitraum.jahr + 1, zeitraum.monatOrQuartalOrSonstigerZeitraum);
			}

			// Quarter 4 and the year-only value (-1) both continue with code 1 of the next year.
			return new ZMZeitraum(zeitraum.jahr + 1, 1);
		}

		/// <summary>
		/// Überprüft, ob <paramref name="z1"/> eher oder gleich <paramref name="z2"/>.
		/// </summary>
		/// <param name="z1">Vergleichszeitraum 1.</param>
		/// <param name="z2">Vergleichszeitraum 2.</param>
		public static bool operator <=(ZMZeitraum z1, ZMZeitraum z2)
		{
			return Compare(z1, z2) <= 0;
		}

		/// <summary>
		/// Überprüft, ob <paramref name="z1"/> gleich oder später <paramref name="z2"/>.
		/// </summary>
		/// <param name="z1">Vergleichszeitraum 1.</param>
		/// <param name="z2">Vergleichszeitraum 2.</param>
		public static bool operator >=(ZMZeitraum z1, ZMZeitraum z2)
		{
			return Compare(z1, z2) >= 0;
		}

		#endregion Operatoren

		#region Properties

		/// <summary>
		/// Gibt das Jahr des Zeitraums zurück.
		/// </summary>
		public int Jahr
		{
			get
			{
				return jahr;
			}
		}

		/// <summary>
		/// Der Wert des Zeitraums zurück.
		/// </summary>
		/// <remarks>
		/// Monat 01-12
		/// Q I - IV 11 - 14
		/// Sonstige 5
		/// Q und Monate 21 - 32
		/// </remarks>
		public int MonatOrQuartalOrSonstigerZeitraum
		{
			get
			{
				return monatOrQuartalOrSonstigerZeitraum;
			}
		}

		/// <summary>
		/// Das (End-)Datum des letzten Monats für Ein-/Abgänge im aktuellen Meldungszeitraum, mit dem die Eingabemaske eröffnet wird.
		/// </summary>
		public DateTime EndeMonatFuerMeldeZeitraum
		{
			get
			{
				// Maps a code to the last month it covers. Codes 21 to 32 give months 1 to 12,
				// codes 1 to 4 give 3, 6, 9, 12, codes 11 to 14 give 2, 5, 8, 11, and code 5 gives
				// 12. Any other code, including -1 and Empty, leaves monat at 0, and the DateTime
				// constructor then throws ArgumentOutOfRangeException.
				int monat = 0;
				if (MonatOrQuartalOrSonstigerZeitraum == 21)
				{
					monat = 1;
				}
				else if (MonatOrQuartalOrSonstigerZeitraum == 11 || MonatOrQuartalOrSonstigerZeitraum == 22)
				{
					monat = 2;
				}
				else if (MonatOrQuartalOrSonstigerZeitraum == 1 || MonatOrQuartalOrSonstigerZeitraum == 23)
				{
					monat = 3;
				}
				if (MonatOrQuartalOrSonstigerZeitraum == 24)
				{
					monat = 4;
				}
				else if (MonatOrQuartalOrSonstigerZeitraum == 12 || MonatOrQuartalOrSonstigerZeitraum == 25)
				{
					monat = 5;
				}
				else if (MonatOrQuartalOrSonstigerZeitraum == 2 || MonatOrQuartalOrSonstigerZeitraum == 26)
				{
					monat = 6;
				}
				if (MonatOrQuartalOrSonstigerZeitraum == 27)
				{
					monat = 7;
				}
				else if (MonatOrQuartalOrSonstigerZeitraum == 13 || MonatOrQuartalOrSonstigerZeitraum == 28)
				{
					monat = 8;
				}
				else if (MonatOrQuartalOrSonstigerZeitraum == 3 || MonatOrQuartalOrSonstigerZeitraum == 29)
				{
					monat = 9;
				}
				if (MonatOrQuartalOrSonstigerZeitraum == 30)
				{
					monat = 10;
				}
				else if (MonatOrQuartalOrSonstigerZeitraum == 14 || MonatOrQuartalOrSonstigerZeitraum == 31 )
				{
					monat = 11;
				}
				else if (MonatOrQuartalOrSonstigerZeitraum == 4 || MonatOrQuartalOrSonstigerZeitraum == 32 || MonatOrQuartalOrSonstigerZeitraum == 5)
				{
					monat = 12;
				}

				// Returns the first day of that month, not its last day.
				return new DateTime(Jahr, monat, 1);
			}
		}

		/// <summary>
		/// Gibt an, ob der aktuelle Zeitraum nicht gesetzt, also leer ist.
		/// </summary>
		public bool IsEmpty
		{
			get
			{
				return this.Equals(ZMZeitraum.Empty);
			}
		}

		#endregion Properties

		/// <summary>
		/// Erzeugt eine Darstellung des aktuellen Zeitraums.
		/// </summary>
		public override string ToString()
		{
			if (IsEmpty)
			{
				return string.Empty;
			}

			return jahr.ToString("0000") + @"/" + monatOrQuartalOrSonstigerZeitraum.ToString("00");
		}

		/// <summary>
		/// Vergleicht zwei Zeiträume.
		/// </summary>
		/// <param name="v1">Vergleichszeitraum 1.</param>
		/// <param name="v2">Vergleichszeitraum 2.</param>
		/// <remarks>
		/// Die Zeiträume werden zunächst nach Jahr verglichen. Besteht bei Jahren Gleichstand, so entscheidet der Wert des Zeitraums.
		/// </remarks>
		public static int Compare(ZMZeitraum v1, ZMZeitraum v2)
		{
			int diff = v1.jahr.CompareTo(v2.jahr);
			if (diff != 0)
			{
				return diff;
			}

			// Compares by raw code, so within a year the order is year-only (-1), then 1 to 5,
			// then 11 to 14, then 21 to 32, regardless of which months each code covers.
			return v1.monatOrQuartalOrSonstigerZeitraum.CompareTo(v2.monatOrQuartalOrSonstigerZeitraum);
		}

		/// <summary>
		/// Überprüft, ob zwei Zeiträume gleich sind.
		/// </summary>
		/// <param name="v1">Zeitraum 1.</param>
		/// <param name="v2">Zeitraum 2.</param>
		public static bool Equals(ZMZeitraum v1, ZMZeitraum v2)
		{
			return v1.jahr == v2.jahr && v1.monatOrQuartalOrSonstigerZeitraum == v2.monatOrQuartalOrSonstigerZeitraum;
		}

		/// <summary>
		/// Erzeugt eine Zeichenkette für das Feld 6.
		/// </summary>
		internal string ToField6()
		{
			if (IsEmpty)
			{
				throw new InvalidOperationException("Der ZM-Zeitraum ist nicht angegeben.");
			}

			// Uses the full four-digit year. Example: 2024 with code 12 gives "202412".
			if (monatOrQuartalOrSonstigerZeitraum == -1)
			{
				return jahr.ToString() + @"00";
			}

			return jahr.ToString() + monatOrQuartalOrSonstigerZeitraum.ToString("00");
		}

		/// <summary>
		/// Wandelt eine Zeichenkette in einen ZM-Zeitraum um.
		/// </summary>
		/// <param name="dbString">Umzuwandelnde Zeichenkette.</param>
		/// <remarks>
		/// Der Umwandlung liegt ein streng festgelegtes Format zugrunde.
		/// </remarks>
		public static ZMZeitraum Parse(string dbString)
		{
			ZMZeitraum result;

			if (TryParse(dbString, out result))
			{
				return result;
			}

			throw new FormatException(string.Format("Die Zeichenfolge {0} kann nicht als ZM-Zeitraum interpretiert werden.", dbString));
		}

		/// <summary>
		/// Wandelt eine Zeichenkette in einen ZM-Zeitraum um.
		/// </summary>
		/// <param name="dbString">Umzuwandelnde Zeichenkette.</param>
		/// <param name="zeitraum">ZM-Zeitraum.</param>
		/// <remarks>
		/// Der Umwandlung liegt ein streng festgelegtes Format zugrunde.
		/// </remarks>
		public static bool TryParse(string dbString, out ZMZeitraum zeitraum)
		{
			if (dbString == null)
			{
				throw new ArgumentNullException("dbString");
			}

			// At least five characters are required: four for the year and one or more for the
			// code. An empty string returns false here, unlike VoranmeldungZeitraum.
			if (dbString.Length < 5)
			{
				zeitraum = Empty;
				return false;
			}

			string s = dbString.Substring(0, 4);

			int jahr;
			if (int.TryParse(s, out jahr) && (jahr >= 1900) && (jahr <= 2100))
			{
				s = dbString.Substring(4);

				// "00" after the year stands for the year-only value.
				if (string.Equals(s, @"00"))
				{
					zeitraum = new ZMZeitraum(jahr);
					return true;
				}

				int monatOrQuartal;

				// A numeric code outside the allowed ranges makes the ZMZeitraum constructor throw
				// ArgumentOutOfRangeException, and false is returned. Example: "202407" gives
				// false.
				if (int.TryParse(s, out monatOrQuartal))
				{
					try
					{
						zeitraum = new ZMZeitraum(jahr, monatOrQuartal);
						return true;
					}
					catch (ArgumentOutOfRangeException)
					{
					}
				}
			}

			zeitraum = Empty;
			return false;
		}

		/// <summary>
		/// Überprüft die Zulässigkeit der Jahreszahl.
		/// </summary>
		/// <param name="jahr">Jahreszahl</param>
		private static void CheckJahr(int jahr)
		{
			if ((jahr < 1900) || (jahr > 2100))
			{
				throw new ArgumentOutOfRangeException("jahr", jahr, @"Jahreszahl " + jahr + @" ungültig.");
			}
		}

		#region Interfaces

		int IComparer<ZMZeitraum>.Compare(ZMZeitraum x, ZMZeitraum y)
		{
			return ZMZeitraum.Compare(x, y);
		}

		int IComparable<ZMZeitraum>.CompareTo(ZMZeitraum other)
		{
			return ZMZeitraum.Compare(this, other);
		}

		/// <summary>
		/// Überprüft, ob der andere Zeitraum gleich ist.
		/// </summary>
		/// <param name="other">Anderer Zeitraum.</param>
		public bool Equals(ZMZeitraum other)
		{
			return ZMZeitraum.Equals(this, other);
		}

		#endregion Interfaces
	}

	#endregion ZMZeitraum
}
