using System;

namespace Vallalia.Common
{
	/// <summary>
	/// Rechenhilfen für Brüche und Zeitanteile (Gesellschafterbeteiligungen).
	/// </summary>
	public static class VallaliaMath
	{
		/// <summary>
		/// Tage zwischen zwei Daten nach der 360-Tage-Methode (jeder Monat 30 Tage; ein 31. zählt als 30.):
		/// vom 1.1. bis zum 1.1. des Folgejahres sind es 360 Tage.
		/// </summary>
		public static long Days360(DateTime von, DateTime bis)
		{
			int d1 = Math.Min(von.Day, 30);
			int d2 = Math.Min(bis.Day, 30);
			return (bis.Year - von.Year) * 360L + (bis.Month - von.Month) * 30L + (d2 - d1);
		}

		/// <summary>
		/// Größter gemeinsamer Teiler (immer positiv; 0 nur, wenn beide Zahlen 0 sind).
		/// </summary>
		public static long GetGCD(long a, long b)
		{
			a = Math.Abs(a);
			b = Math.Abs(b);
			while (b != 0)
			{
				long r = a % b;
				a = b;
				b = r;
			}
			return a;
		}

		/// <summary>
		/// Kleinstes gemeinsames Vielfaches; 0, wenn eine der Zahlen 0 ist.
		/// </summary>
		public static long GetSCM(long a, long b)
		{
			if (a == 0 || b == 0)
				return 0;
			return Math.Abs(a / GetGCD(a, b) * b);
		}
	}
}
