/*
 * Packs a period (a year, month, quarter or single day) into one 32-bit integer, so equality,
 * hashing and the Value/FromInt32 round trip all work on that integer. The factory methods check
 * ranges and fill overlapping fields. FromInt32 reinterprets a stored integer and applies the same
 * checks. TryParse turns typed text into a period, trying separator forms first and then bare
 * digit strings by their length. The properties decode the packed fields back into parts, dates
 * and period boundaries, and ++ steps to the next period of the same kind.
 */
using System;
using System.Runtime.InteropServices;
using System.Globalization;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Zeitraum nach der Abgabeordnung
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Size = 4)]
	[System.Diagnostics.DebuggerDisplay("{ToString(), nq} [{value, h} {value, d}]")]
	public struct Veranlagungszeitraum : IVeranlagungszeitraum, IEquatable<IVeranlagungszeitraum>, IEquatable<Veranlagungszeitraum>
	{


		/// <summary>
		/// Die ZeitraumArt gibt an, ob es sich bei dem Wert um eine Jahres-, Monats-, Quartals- oder Tageszahl handelt.
		/// </summary>
		public enum ZeitraumArt : byte
		{
			None = 0, //unbekannt. Keine weiteren Informationen vorhanden. 
			Tag = 1, //ein Tag
			Jahr = 2, //es handelt sich um ein Jahr
			Monat = 3, //es handelt sich um einen Monat
			Quartal = 4, //es handelt sich um ein Quartal
		}

		/// <summary>
		/// The four fields overlap: jahr fills bytes 0–1, mq byte 2 and art byte 3 of value. On a
		/// little-endian machine value = jahr | mq &lt;&lt; 16 | art &lt;&lt; 24, so March 2024 is
		/// 0x030307E8.
		/// </summary>
		[FieldOffset(3)]
		ZeitraumArt art;

		/// <summary>
		/// Month 1–12 or quarter 1–4, and 0 for years. For days it holds bits 16–23 of the encoded
		/// day count, including the sign flag.
		/// </summary>
		[FieldOffset(2)]
		byte mq;

		[FieldOffset(0)]
		short jahr;

		/// <summary>
		/// Zero only for Empty, since every factory sets art to a nonzero kind.
		/// </summary>
		[FieldOffset(0)]
		int value;

		/// <summary>
		/// Goes through FromInt32, so the conversion throws on an integer that is not a valid
		/// packed period.
		/// </summary>
		public static implicit operator Veranlagungszeitraum(int value)
		{
			return Veranlagungszeitraum.FromInt32(value);
		}

		public static Veranlagungszeitraum FromJahr(int jahr)
		{
			if (jahr < 1900 || jahr > 2100)
				throw new ArgumentOutOfRangeException("jahr", jahr, "Die Jahreszahl muss sich zwischen 1900 und 2100 befinden.");
			// Years 1900–2100 fit in a short, and mq stays 0, which FromInt32 requires for years.
			return new Veranlagungszeitraum() { jahr = (short)jahr, art = ZeitraumArt.Jahr };
		}

		public static Veranlagungszeitraum FromMonat(int jahr, int monat)
		{
			if (jahr < 1900 || jahr > 2100)
				throw new ArgumentOutOfRangeException("jahr", jahr, "Die Jahreszahl muss sich zwischen 1900 und 2100 befinden.");
			if (monat < 1 || monat > 12)
				throw new ArgumentOutOfRangeException("monat", monat, "Die Monatszahl muss sich zwischen 1 und 12 befinden.");
			return new Veranlagungszeitraum() { art = ZeitraumArt.Monat, jahr = (short)jahr, mq = (byte)monat };
		}

		public static Veranlagungszeitraum FromQuartal(int jahr, int quartal)
		{
			if (jahr < 1900 || jahr > 2100)
				throw new ArgumentOutOfRangeException("jahr", jahr, "Die Jahreszahl muss sich zwischen 1900 und 2100 befinden.");
			if (quartal < 1 || quartal > 4)
				throw new ArgumentOutOfRangeException("quartal", quartal, "Die Quartalszahl muss sich zwischen 1 und 4 befinden.");
			return new Veranlagungszeitraum() { art = ZeitraumArt.Quartal, jahr = (short)jahr, mq = (byte)quartal };
		}

		public static Veranlagungszeitraum Empty = new Veranlagungszeitraum();

		/// <summary>
		/// Zero maps to Empty. Days get no check beyond their kind byte. A nonzero value whose kind
		/// byte is 0 passes IsDefined but ends in the default branch with NotImplementedException.
		/// </summary>
		public static Veranlagungszeitraum FromInt32(int value)
		{
			if (value == 0)
				return Veranlagungszeitraum.Empty;
			Veranlagungszeitraum vz = new Veranlagungszeitraum() { value = value };
			// Rejects kind bytes above 4, such as 0x05xxxxxx.
			if (!Enum.IsDefined(typeof(ZeitraumArt), vz.art))
				throw new ArgumentException(string.Format("{0} repräsentiert keinen gültigen Zeitraum.", value));

			switch (vz.art)
			{
				case ZeitraumArt.Jahr:
					if (vz.jahr < 1900 || vz.jahr > 2100)
						throw new ArgumentException(string.Format("{0} repräsentiert keinen gültigen Zeitraum.", value));
					if (vz.mq != 0) throw new ArgumentException(string.Format("{0} repräsentiert keinen gültigen Zeitraum.", value));
					break;
				case ZeitraumArt.Monat:
					if (vz.jahr < 1900 || vz.jahr > 2100)
						throw new ArgumentException(string.Format("{0} repräsentiert keinen gültigen Zeitraum.", value));
					if (vz.mq < 1 || vz.mq > 12)
						throw new ArgumentException(string.Format("{0} repräsentiert keinen gültigen Zeitraum.", value));
					break;
				case ZeitraumArt.Quartal:
					if (vz.jahr < 1900 || vz.jahr > 2100)
						throw new ArgumentException(string.Format("{0} repräsentiert keinen gültigen Zeitraum.", value));
					if (vz.mq < 1 || vz.mq > 4)
						throw new ArgumentException(string.Format("{0} repräsentiert keinen gültigen Zeitraum.", value));
					break;
				case ZeitraumArt.Tag:
					break;
				default:
					throw new NotImplementedException();
			}
			return vz;
		}

		/// <summary>
		/// Day values count days from this date. It encodes as 0 in the low bits, but the Tag kind
		/// byte keeps the whole value nonzero.
		/// </summary>
		static readonly DateTime NullDate = new DateTime(2000, 1, 1);

		public static Veranlagungszeitraum FromDate(DateTime date)
		{
			Veranlagungszeitraum result = new Veranlagungszeitraum();
			// The magnitude must stay within the low 23 bits, because setting art afterwards
			// overwrites byte 3. For 1999-12-31, days is -1, giving 0x800001 and then 0x01800001.
			int days = (int)(date.Date - NullDate).Days;
			if (days < 0)
				result.value = (1 << 23) | -days;
			else
				result.value = days;
			result.art = ZeitraumArt.Tag;
			return result;
		}

		/// <summary>
		/// Month 12 and quarter 4 roll into month or quarter 1 of the next year. Going past 2100
		/// throws from the factory's range check.
		/// </summary>
		public static Veranlagungszeitraum operator ++(Veranlagungszeitraum item)
		{
			Veranlagungszeitraum result;
			switch (item.art)
			{
				case ZeitraumArt.None:
					throw new InvalidOperationException("Der leere Zeitraum kann nicht inkrementiert werden.");
				case ZeitraumArt.Tag:
					result = Veranlagungszeitraum.FromDate(item.Date.AddDays(1));
					break;
				case ZeitraumArt.Jahr:
					result = Veranlagungszeitraum.FromJahr(item.jahr + 1);
					break;
				case ZeitraumArt.Monat:
					if (item.Monat < 12)
						result = Veranlagungszeitraum.FromMonat(item.jahr, item.mq + 1);
					else
						result = Veranlagungszeitraum.FromMonat(item.jahr + 1, 1);
					break;
				case ZeitraumArt.Quartal:
					if (item.Quartal < 4)
						result = Veranlagungszeitraum.FromQuartal(item.jahr, item.mq + 1);
					else
						result = Veranlagungszeitraum.FromQuartal(item.jahr + 1, 1);
					break;
				default:
					throw new NotImplementedException(string.Format("Zeitraumsart {0} ist unbekannt.", item.art));
			}
			return result;
		}

		/// <summary>
		/// Compares only the packed value, so two periods are equal only when their kind and all
		/// parts match.
		/// </summary>
		public static bool operator ==(Veranlagungszeitraum left, Veranlagungszeitraum right)
		{
			return left.Equals(right);
		}

		public static bool operator !=(Veranlagungszeitraum left, Veranlagungszeitraum right)
		{
			return !left.Equals(right);
		}


		public int Jahr
		{
			get { return jahr; }
		}

		public ZeitraumArt Art
		{
			get { return art; }
		}

		/// <summary>
		/// Returns 0 for other kinds, so the mq byte of a quarter or day is never read as a month.
		/// </summary>
		public int Monat
		{
			get
			{
				if (art != ZeitraumArt.Monat)
					return 0;
				return mq;
			}
		}

		public int Quartal
		{
			get
			{
				if (art != ZeitraumArt.Quartal)
					return 0;
				return mq;
			}
		}

		/// <summary>
		/// Decodes the day count through DayDiff.
		/// </summary>
		public DateTime Date
		{
			get
			{
				if (art != ZeitraumArt.Tag)
					return DateTime.MinValue;
				return NullDate.AddDays(DayDiff);
			}
		}

		public int Value
		{
			get { return value; }
		}

		public bool IsEmpty
		{
			get { return (value == 0); }
		}

		/// <summary>
		/// Produces "2024", "03.2024" and "II/2024", which TryParse reads back. Days use the
		/// current culture's short date format.
		/// </summary>
		public override string ToString()
		{
			if (IsEmpty) return string.Empty;

			switch (art)
			{
				case ZeitraumArt.Jahr:
					return jahr.ToString("0000");
				case ZeitraumArt.Monat:
					return mq.ToString("00") + "." + jahr.ToString("0000");
				case ZeitraumArt.Quartal:
					string q;
					switch (mq)
					{
						case 1: q = "I"; break;
						case 2: q = "II"; break;
						case 3: q = "III"; break;
						case 4: q = "IV"; break;
						default: throw new OverflowException(string.Format("Die Quartalszahl {0} ist ungültig.", mq));
					}
					return q + "/" + jahr.ToString("0000");
				case ZeitraumArt.Tag:
					return this.Date.ToShortDateString();
				default:
					throw new NotImplementedException(string.Format("Zeitraumsart {0} ist nicht implementiert.", art));
			}
		}

		public override bool Equals(object obj)
		{
			if (obj is Veranlagungszeitraum)
			{
				Veranlagungszeitraum other = (Veranlagungszeitraum)obj;
				return Equals(other);
			}
			return false;
		}

		/// <summary>
		/// The packed value itself, consistent with Equals.
		/// </summary>
		public override int GetHashCode()
		{
			return value;
		}

		#region IEquatable<IVeranlagungszeitraum>
		public bool Equals(Veranlagungszeitraum other)
		{
			return this.value == other.value;
		}
		/// <summary>
		/// Routes through Equals(object). It is true only when other is a boxed
		/// Veranlagungszeitraum with the same value, and false for null or any other implementation
		/// of the interface.
		/// </summary>
		bool IEquatable<IVeranlagungszeitraum>.Equals(IVeranlagungszeitraum other)
		{
			return Equals((object)other);
		}
		#endregion

		/// <summary>
		/// Undoes FromDate: bit 23 is the sign flag, bits 0–22 the magnitude, and the kind byte is
		/// masked off. 0x01800001 gives -1, which is 1999-12-31.
		/// </summary>
		private int DayDiff
		{
			get
			{
				bool isPast = (value & (1 << 23)) == (1 << 23);
				int val = value & ((1 << 23) - 1);
				return isPast ? -val : val;
			}
		}

		/// <summary>
		/// A quarter starts in month (q − 1) * 3 + 1, so quarter 3 starts in July. Empty gives
		/// DateTime.MinValue.
		/// </summary>
		public DateTime FirstDay
		{
			get
			{
				switch (art)
				{
					case ZeitraumArt.Tag:
						return this.Date;
					case ZeitraumArt.Jahr:
						return new DateTime(Jahr, 1, 1);
					case ZeitraumArt.Monat:
						return new DateTime(Jahr, Monat, 1);
					case ZeitraumArt.Quartal:
						return new DateTime(Jahr, ((Quartal - 1) * 3) + 1, 1);
					default:
						return DateTime.MinValue;
				}
			}
		}

		/// <summary>
		/// Takes the first day of the following period minus one day, so month lengths and leap
		/// years come from DateTime. February 2024 gives 2024-02-29, and quarter 3 of 2024 gives
		/// 2024-09-30.
		/// </summary>
		public DateTime LastDay
		{
			get
			{
				switch (art)
				{
					case ZeitraumArt.Tag:
						return this.Date;
					case ZeitraumArt.Jahr:
						return new DateTime(Jahr, 12, 31);
					case ZeitraumArt.Monat:
						{
							DateTime first = new DateTime(Jahr, Monat, 1);
							first = first.AddMonths(1);
							return first.AddDays(-1);
						}
					case ZeitraumArt.Quartal:
						{
							DateTime first = new DateTime(Jahr, ((Quartal - 1) * 3) + 1, 1);
							first = first.AddMonths(3);
							return first.AddDays(-1);
						}
					default:
						return DateTime.MinValue;
				}
			}
		}

		#region Parser
		/// <summary>
		/// Null or empty text parses successfully to Empty. Every failure leaves value as Empty and
		/// returns false.
		/// </summary>
		public static bool TryParse(string text, out Veranlagungszeitraum value)
		{
			if (string.IsNullOrEmpty(text))
			{
				value = Veranlagungszeitraum.Empty;
				return true;
			}

			DateTime dmin = new DateTime(1900, 1, 1);
			DateTime dmax = new DateTime(2100, 12, 31);

			// Exactly one '/' makes it a quarter, and the result is returned without trying other
			// forms.
			string[] values = text.Split('/');
			if (values.Length == 2)
				return TryParseQuartal(values[0], values[1], out value);

			DateTime d;
			values = text.Split('.');
			if (values.Length == 2)
				return TryParseMonat(values[0], values[1], out value);
			else if (values.Length == 3)
			{
				// A null format provider means the current culture. Dates failing both patterns or
				// lying outside 1900–2100 fall through to the checks below instead of returning.
				if (DateTime.TryParseExact(text, "dd.MM.yyyy", null, DateTimeStyles.None, out d) || DateTime.TryParseExact(text, "dd.MM.yy", null, DateTimeStyles.None, out d))
				{
					if (d >= dmin && d <= dmax)
					{
						value = Veranlagungszeitraum.FromDate(d);
						return true;
					}
				}
			}

			// Every Roman quarter starts with I, so text like "IV2024" or "iii24" is split after
			// its last i or v. For "IV2024", qpos is 1, giving "IV" and "2024".
			if (text.StartsWith("i", StringComparison.OrdinalIgnoreCase) && text.Length > 2)
			{
				int qpos = text.LastIndexOfAny(new char[] { 'i', 'I', 'v', 'V' });
				return TryParseQuartal(text.Substring(0, qpos + 1), text.Substring(qpos + 1), out value);
			}


			int i;
			switch (text.Length)
			{
				case 1:
				case 2:
					// 1–12 is a month of the current year, so "5" is May. 13–99 is the year 2000 +
					// i, so "24" is 2024. When int.TryParse fails, i is 0 and the second test is
					// false too.
					if (int.TryParse(text, out i) && i > 0 && i < 13)
					{
						value = Veranlagungszeitraum.FromMonat(DateTime.Today.Year, i);
						return true;
					}
					else if (i > 12 && i <= 100)
					{
						value = Veranlagungszeitraum.FromJahr(2000 + i);
						return true;
					}
					break;
				case 4:
					// MMYY is tried first, so "0324" is March 2024. Only when that fails, as with
					// "2024" (month 20), is the text read as a year.
					if (TryParseMonat(text.Substring(0, 2), text.Substring(2), out value))
						return true;
					else if (int.TryParse(text, out i) && i >= 1900 && i <= 2100)
					{
						value = Veranlagungszeitraum.FromJahr(i);
						return true;
					}
					break;
				case 5:
					// A one-digit month and a four-digit year: "32024" is March 2024.
					return TryParseMonat(text.Substring(0, 1), text.Substring(1), out value);
				case 6:
					// Six digits may be MMYYYY or ddMMyy. "032024" is March 2024. "010124" fails
					// as a month (year 0124) and becomes a date through the two-digit year
					// pattern. When both readings succeed, the parse fails.
					bool isDatum6 = DateTime.TryParseExact(text, "ddMMyy", null, DateTimeStyles.None, out d) && (d >= dmin && d <= dmax);
					if (TryParseMonat(text.Substring(0, 2), text.Substring(2), out value))
					{
						if (isDatum6) // vieleicht ein Monat/Jahr zuviel
						{
							value = Empty;
							return false;
						}
						return true;
					}
					else if (isDatum6)
					{
						value = Veranlagungszeitraum.FromDate(d);
						return true;
					}

					break;
				case 8:
					// Eight digits are read only as ddMMyyyy within 1900–2100.
					if (DateTime.TryParseExact(text, "ddMMyyyy", null, DateTimeStyles.None, out d))
						if (d >= dmin && d <= dmax)
						{
							value = Veranlagungszeitraum.FromDate(d);
							return true;
						}
					break;
				default:
					break;
			}

			value = Veranlagungszeitraum.Empty;
			return false;
		}

		/// <summary>
		/// The month must be 1–12. A two-digit year means 20yy, a four-digit year must lie in
		/// 1900–2100, and any other length fails, so "3.124" is rejected.
		/// </summary>
		private static bool TryParseMonat(string ms, string js, out Veranlagungszeitraum value)
		{
			int m, j;
			if (int.TryParse(ms, out m) && int.TryParse(js, out j) && m > 0 && m < 13)
			{
				switch (js.Length)
				{
					case 2:
						j = j + 2000;
						goto case 4;
					case 4:
						if (j < 1900 || j > 2100)
						{
							value = Veranlagungszeitraum.Empty;
							return false;
						}
						value = Veranlagungszeitraum.FromMonat(j, m);
						return true;
					default:
						value = Veranlagungszeitraum.Empty;
						return false;
				}
			}
			value = Veranlagungszeitraum.Empty;
			return false;
		}

		/// <summary>
		/// Year rules match TryParseMonat and are checked before the quarter. The quarter is a
		/// Roman numeral I–IV in either case or a digit 1–4, so "ii/24" is quarter 2 of 2024.
		/// </summary>
		private static bool TryParseQuartal(string qs, string js, out Veranlagungszeitraum value)
		{
			int j;
			if (!int.TryParse(js, out j))
			{
				value = Veranlagungszeitraum.Empty;
				return false;
			}

			switch (js.Length)
			{
				case 2:
					j += 2000;
					goto case 4;
				case 4:
					if (j < 1900 || j > 2100)
					{
						value = Veranlagungszeitraum.Empty;
						return false;
					}

					int q;
					switch (qs.ToLowerInvariant())
					{
						case "i":
						case "1":
							q = 1;
							break;
						case "ii":
						case "2":
							q = 2;
							break;
						case "iii":
						case "3":
							q = 3;
							break;
						case "iv":
						case "4":
							q = 4; break;
						default:
							value = Veranlagungszeitraum.Empty;
							return false;
					}
					value = Veranlagungszeitraum.FromQuartal(j, q);
					return true;
				default:
					value = Empty;
					return false;
			}
		}

		#endregion
	}
}
