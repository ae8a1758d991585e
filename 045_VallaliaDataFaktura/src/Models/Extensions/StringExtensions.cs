using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;

namespace Vallalia.Data.Faktura.Models.Extensions
{
	public static class StringExtensions
	{
		/// <summary>
		/// Wandelt from string in eine TimeSpan-Format (wandelt z.B. von "1:30" zu new TimeSpan(1, 30, 0)) um (Format: Tage:Stunden:Minuten:Sekunden).
		/// Arbeits- oder Zeiteinheiten können auch auf Basis von Dezimalzahlen angegeben werden (z.b. 1,5 = 1 Stunde und 30 Minuten).
		/// Gibt new TimeSpan(0,0,0) zurück wenn nicht umwandelbar.
		/// </summary>
		/// <param name="s">Den zur wandelnden String.</param>
		public static TimeSpan ParseToTimeSpan(this string s)
		{
			// Null or empty gives a zero duration.
			if (string.IsNullOrEmpty(s))
			{
				return new TimeSpan(0,0,0);
			}
			
			// A comma or dot means decimal hours, e.g. "1,5" gives 1:30:00. Both characters count
			// as the decimal separator, whatever the current culture.
			if (s.Contains(",") || s.Contains("."))
			{
				if (!Double.TryParse(s.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out var dblwert))
				{
					return new TimeSpan(0, 0, 0);
				}

				return TimeSpan.FromHours(dblwert);
			}

			var anz = s.Count(f => f == ':');

			// The colon count picks the format. One colon is hours:minutes, two is
			// days:hours:minutes, three adds seconds. Empty parts count as zero, so ":45" is 45
			// minutes. Non-numeric parts make Int32.Parse throw rather than return zero.
			switch (anz)
			{
				case 1:
					var subs = s.Split(':');
					var h = string.IsNullOrEmpty(subs[0]) ? 0 : Int32.Parse(subs[0]);
					var min = string.IsNullOrEmpty(subs[1]) ? 0 : Int32.Parse(subs[1]);
					var sec = 0;

					return new TimeSpan(h, min, sec);
				case 2:
					var subs2 = s.Split(':');
					var d2 = string.IsNullOrEmpty(subs2[0]) ? 0 : Int32.Parse(subs2[0]);
					var h2 = string.IsNullOrEmpty(subs2[1]) ? 0 : Int32.Parse(subs2[1]);
					var min2 = string.IsNullOrEmpty(subs2[2]) ? 0 : Int32.Parse(subs2[2]);
					var sec2 = 0;

					return new TimeSpan(d2, h2, min2, sec2);
				case 3:
					var subs3 = s.Split(':');
					var d3 = string.IsNullOrEmpty(subs3[0]) ? 0 : Int32.Parse(subs3[0]);
					var h3 = string.IsNullOrEmpty(subs3[1]) ? 0 : Int32.Parse(subs3[1]);
					var min3 = string.IsNullOrEmpty(subs3[2]) ? 0 : Int32.Parse(subs3[2]);
					var sec3 = string.IsNullOrEmpty(subs3[3]) ? 0 : Int32.Parse(subs3[3]);

					return new TimeSpan(d3, h3, min3, sec3);
			}

			// A plain integer is read as hours, e.g. "2" gives 2:00:00.
			if (Int32.TryParse(s, out var wert))
			{
				return new TimeSpan(wert, 0, 0);
			}

			Trace.TraceWarning("Das Umwandeln von einem String '" + s + "' zu einem TimeSpan-Format war nicht möglich.");

			return new TimeSpan(0, 0, 0);
		}
	}
}
