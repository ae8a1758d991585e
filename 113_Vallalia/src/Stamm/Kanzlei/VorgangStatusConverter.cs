/*
 * Converts between VorgangStatus values and text for the ComponentModel type-conversion system.
 * ConvertFrom accepts one-letter codes and full names, ignoring case, and maps an empty string to
 * Undefiniert. ConvertTo always writes the full name, so a letter code that is read in comes back
 * out as a word.
 */
using System;
using System.Globalization;
using System.ComponentModel;

namespace Vallalia.Stamm.Kanzlei
{
	#region VorgangStatusConverter class
	class VorgangStatusConverter : EnumConverter
	{
		public VorgangStatusConverter()
			: base(typeof(VorgangStatus))
		{ }

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
			{
				string status = (string)value;
				// Letter codes are checked before full names, e.g. "f" gives Fertig. "N" gives
				// OhneBerechnung, whose full form is written with a space.
				if (status.Length == 0)
					return VorgangStatus.Undefiniert;
				else if (string.Equals(status, "F", StringComparison.OrdinalIgnoreCase))
					return VorgangStatus.Fertig;
				else if (string.Equals(status, "O", StringComparison.OrdinalIgnoreCase))
					return VorgangStatus.Offen;
				else if (string.Equals(status, "A", StringComparison.OrdinalIgnoreCase))
					return VorgangStatus.Abgerechnet;
				else if (string.Equals(status, "I", StringComparison.OrdinalIgnoreCase))
					return VorgangStatus.Intern;
				else if (string.Equals(status, "U", StringComparison.OrdinalIgnoreCase))
					return VorgangStatus.Unterbrochen;
				else if (string.Equals(status, "N", StringComparison.OrdinalIgnoreCase))
					return VorgangStatus.OhneBerechnung;

				else if (string.Equals(status, "Fertig", StringComparison.OrdinalIgnoreCase))
					return VorgangStatus.Fertig;
				else if (string.Equals(status, "Offen", StringComparison.OrdinalIgnoreCase))
					return VorgangStatus.Offen;
				else if (string.Equals(status, "Abgerechnet", StringComparison.OrdinalIgnoreCase))
					return VorgangStatus.Abgerechnet;
				else if (string.Equals(status, "Intern", StringComparison.OrdinalIgnoreCase))
					return VorgangStatus.Intern;
				else if (string.Equals(status, "Unterbrochen", StringComparison.OrdinalIgnoreCase))
					return VorgangStatus.Unterbrochen;
				else if (string.Equals(status, "Ohne Berechnung", StringComparison.OrdinalIgnoreCase))
					return VorgangStatus.OhneBerechnung;
			}
			// Non-string values and unmatched strings, such as "X" or "OhneBerechnung" without the
			// space, are passed to EnumConverter, which parses enum member names.
			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context,	CultureInfo culture, object value, Type destinationType)
		{
			if (value is VorgangStatus)
			{
				VorgangStatus status = (VorgangStatus)value;
				if (destinationType == typeof(string))
				{
					switch (status)
					{
						// Undefiniert becomes an empty string, which matches ConvertFrom's
						// empty-string case, so it round-trips.
						case VorgangStatus.Undefiniert:
							return string.Empty;
						case VorgangStatus.Offen:
							return "Offen";
						case VorgangStatus.Abgerechnet:
							return "Abgerechnet";
						case VorgangStatus.Intern:
							return "Intern";
						case VorgangStatus.OhneBerechnung:
							return "Ohne Berechnung";
						case VorgangStatus.Fertig:
							return "Fertig";
						case VorgangStatus.Unterbrochen:
							return "Unterbrochen";
					}
				}
			}
			// Other destination types, and statuses the switch does not list, fall back to the
			// EnumConverter output.
			return base.ConvertTo( context, culture,	value, destinationType);
		}
	}
	#endregion
}
