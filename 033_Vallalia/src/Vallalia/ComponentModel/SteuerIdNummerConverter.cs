using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Globalization;
using System.Diagnostics;

namespace Vallalia.ComponentModel
{
	public class SteuerIdNummerConverter : StringConverter
	{

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return (sourceType == typeof(string));
		}


		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return (destinationType == typeof(string));
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			string s = value as string;
			if (destinationType == typeof(string))
			{
				if (string.IsNullOrEmpty(s))
					return s;
				// Capacity 14 is 11 digits plus 3 separators.
				StringBuilder sb = new StringBuilder(14);
				for (int i = 0; i < s.Length; i++)
				{
					sb.Append(s[i]);
					// Inserts spaces after positions 1, 4 and 7, e.g. "12345678901" becomes "12
					// 345 678 901".
					switch (i)
					{
						case 1:
						case 4:
						case 7:
							sb.Append(" ");
							break;
						default:
							break;
					}
				}
				return sb.ToString();
			}
			return base.ConvertTo(context, culture, value, destinationType);

		}

		[DebuggerHidden]
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string idnr = value as string;
			if (string.IsNullOrEmpty(idnr))
			{
				return idnr;
			}
			// Spaces and other separators are stripped, so the formatted display form parses back.
			idnr = RemoveNonNumerics(idnr);
			if (string.IsNullOrEmpty(idnr))
			{
				return idnr;
			}
			if (idnr.Length != 11)
				throw new FormatException("Eine Identifikationsnummer muss aus genau 11 numerische Zeichen bestehen.");
			// Safe because only ASCII digits remain after RemoveNonNumerics.
			int pfz = int.Parse(idnr[10].ToString());
			int cpfz = GetCheckCipher(idnr);
			if (pfz != cpfz)
			{
				// -1 means the digit-frequency rule failed, so no correct check digit exists to
				// report.
				if (cpfz != -1)
				{
					Trace.TraceInformation("Prüfziffer {0} stimmt nicht. Richtige Ziffer wäre: {1}", pfz, cpfz);
					Trace.Flush();
				}
				throw new FormatException("Die Zeichenfolge '" + idnr + "' ist keine gültige Identifikationsnummer.");
			}
			return idnr;
		}

		private static string RemoveNonNumerics(string s)
		{
			if (string.IsNullOrEmpty(s))
				return s;
			StringBuilder sb = new StringBuilder(s.Length);
			foreach (char c in s)
			{
				if (c >= '0' && c <= '9')
					sb.Append(c);
			}
			return sb.ToString();
		}


		private static int GetCheckCipher(string idnr)
		{
			if (string.IsNullOrEmpty(idnr))
			{
				throw new ArgumentException("Die Zeichenfolge '{0}' ist keine gültige Identifikationsnummer");
			}

			int n = 11;
			int k = 10;
			/*
			 * Man berechnet die Zwischensumme
			   Z0 = k = 10.
			   Für jedes Folgezeichen gilt:
			   Zi = ((ai + Z{i-1}) modulo k)
			   Wenn Zi = 0, dann ist Z{i} = k
			   Z{i+1} = ((Z{i} * 2) modulo n)
             */
			int z = k;
			int i;
			// Iterative product check over the first ten digits with moduli 10 and 11.
			for (i = 0; i < 10; i++)
			{
				int a = int.Parse(idnr[i].ToString());
				z = (a + z) % k;
				if (z == 0)
					z = k;
				z = (2 * z) % n;
			}

			/*
			 * Die Prüfziffer erhält man durch Subtraktion der Zwischensumme von 11. 
			 * Wenn sich ein Ergebnis größer als 9 ergibt, wird auf Null gesetzt  
			 */

			int r = n - z;
			// r is between 1 and 10; 10 maps to 0 so the check digit is always one decimal digit.
			if (r == 10) r = 0;

			/*
			 * Die numerische Gesamtlänge der Identifikationsnummer besteht aus 11 numerischen Zeichen, 
			 * wovon 10 in beliebiger Reihenfolge, mit Ausnahme des letzten Zeichens, jeweils nur einmal, 
			 * ein Zeichen entweder doppelt oder dreifach vorkommen darf. 
			 * Das letzte Zeichen der Ziffernfolge der Identifikationsnummer ist die Prüfziffer.
			 */
			Dictionary<int, int> dict = new Dictionary<int, int>(10);
			for (i = 0; i < 10; i++)
			{
				int a = int.Parse(idnr[i].ToString());
				int cnt;
				if (dict.TryGetValue(a, out cnt))
				{
					dict[a] = cnt + 1;
				}
				else
				{
					dict[a] = 1;
				}
			}
			/*
			 * Von den ersten 10 Ziffern darf höchstens eine Ziffer doppelt 
			 * und höchstens eine Ziffer dreifach vorkommen, mindestens eines davon muss zutreffen. 
			 * Die übrigen Ziffern müssen verschieden sein.
			 */
			bool dblFnd = false;
			bool tplFnd = false;
			bool errInd = false;
			foreach (var pair in dict)
			{
				switch (pair.Value)
				{
					case 2:
						if (dblFnd)
						{
							errInd = true;
						}
						else
						{
							dblFnd = true;
						}
						break;
					case 3:
						if (tplFnd)
						{
							errInd = true;
						}
						else
						{
							tplFnd = true;
						}
						break;
					case 1:
						// OK.
						break;
					default:
						errInd = true;
						break;
				}
				if (errInd)
					break;
			}
			// At least one digit must repeat; ten distinct digits are rejected.
			if (!dblFnd && !tplFnd)
				errInd = true;
			if (errInd)
				return -1;
			// realy valid cipher
			return r;
		}
	}
}
