using Vallalia.Foundation;
using System;
using System.Collections.Generic;

namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// Ist die Klasse zu einem Sachkonto-Vergleich
	/// </summary>
	public class SachkontoComparer : IComparer<Sachkonto>
	{
		/// <summary>
		/// Um die reinen <see cref="Sachkonto.Nummer"/> zu vergelichen
		/// </summary>
		public static readonly SachkontoComparer Nummer = new SachkontoComparer(CompareMode.Nummer);

		/// <summary>
		/// Ist der Modus bzw. der Vergleich
		/// </summary>
		public enum CompareMode
		{
			/// <summary>
			/// Es wird nicht verglichen
			/// </summary>
			None,

			/// <summary>
			/// Die <see cref="Sachkonto.Nummer"/> ist zu vergleichen
			/// </summary>
			Nummer,

			/// <summary>
			/// Nach dem Kontenplan soll sortiert werden
			/// </summary>
			Kontenplan,


			/// <summary>
			/// Nach dem Kontenplan soll sortiert werden. Haungt von <see cref="KontenplanFormatTypes.Plankonto"/> (Ur-FIBU) ab
			/// </summary>
			KontenplanWithHauptkonto
		}

		/// <summary>
		/// Holt die Einstellung
		/// </summary>
		/// <remarks>Ist sie setzt, soll im Grunde auch ein <see cref="Kontenplan"/> angegeben sein!</remarks>
		public SachkontoComparer.CompareMode Mode
		{
			get
			{
				return this.mode;
			}
		}

		/// <summary>
		/// Holt seinen aktuellen <see cref="Kontenplan">Мanagemen</see> (kann null sein)
		/// </summary>
		public Kontenplan Kontenplan
		{
			get
			{
				return this.kontenplan;
			}
		}

		/// <summary>
		/// Holt, wie ein absteigender Vergleich sein soll 
		/// </summary>
		public bool Descending
		{
			get
			{
				return this.descending;
			}
		}



		/// <summary>
		/// Erstellt ein neues Objekt
		/// </summary>
		/// <param name="descending">Wie ein absteigender Vergleich sein soll</param>
		public SachkontoComparer(bool descending) : this(CompareMode.Nummer)
		{
			this.descending = descending;
		}


		/// <summary>
		/// Erstellt ein neues Objekt. Im Modus <see cref="CompareMode.Kontenplan"/>, wo das <see cref="Sachkonto"/> nur mit einem <see cref="Kontenplan"/> erfasst werden kann .
		/// Im Normalfall ist der <paramref name="comparerOriginalNumber">Mode</paramref> <see cref="CompareMode.Kontenplan"/>. Grund dafür, dass ein <see cref="Sachkonto"/> sehr wohl 2 Nummern haben kann (u.a. Сheckbox in der Umsetzungen), um sie OK vergleichen zu können
		/// </summary>
		/// <param name="kontenplan">Um den <see cref="Kontenplan">Мanagemen</see> zu übergеben</param>
		/// <param name="descending">Wie ein absteigender Vergleich sein soll</param>
		public SachkontoComparer(Kontenplan kontenplan, bool descending) : this(kontenplan, descending, true)
		{
		}
		/// <summary>
		/// Erstellt ein neues Objekt. Im Modus <see cref="CompareMode.Kontenplan"/>, wo das <see cref="Sachkonto"/> nur mit einem <see cref="Kontenplan"/> erfasst werden kann.
		/// </summary>
		/// <param name="kontenplan">Um den <see cref="Kontenplan">Мanagemen</see> zu übergеben</param>
		/// <param name="descending">Wie ein absteigender Vergleich sein soll</param>
		/// <param name="comparerOriginalNumber">west <see langword="false"/>, wird <see cref="CompareMode.KontenplanWithHauptkonto"/>, sonst <see cref="CompareMode.Kontenplan"/>. Liefert der <paramref name="kontenplan">Kontenplan</paramref>Format
		/// <see cref="KontenplanFormatTypes.Standard"/>, so wird der Modus ignoriert, dann soll er auch nicht überschieben werden.</param>
		public SachkontoComparer(Kontenplan kontenplan, bool descending, bool comparerOriginalNumber) : this(comparerOriginalNumber ? CompareMode.Kontenplan : CompareMode.KontenplanWithHauptkonto)
		{
			// Both chart modes read kontenplan.Nummer, so a chart is required here. Only Nummer
			// mode may leave it null.
			if (kontenplan == null)
				throw new ArgumentNullException("kontenplan");
			this.kontenplan = kontenplan;
			this.descending = descending;
		}
		private SachkontoComparer(CompareMode mode)
		{
			this.mode = mode;
		}


		/// <inheritdoc/>
		public int Compare(Sachkonto x, Sachkonto y)
		{
			// Descending order swaps x and y before any rule runs, so every rule flips, including
			// the one that puts accounts without a chart number last. In descending order those
			// accounts come first.
			bool tausch = this.descending;
			if (tausch)
			{
				var help = x;
				x = y;
				y = help;
			}

			if (this.mode == CompareMode.Kontenplan || this.mode == CompareMode.Nummer)
				return this.CompareNummerOrKontenplan(x, y);
			else if (this.mode == CompareMode.KontenplanWithHauptkonto)
				return this.CompareKontenplanWithHauptkonto(x, y);
			// Mode None treats every pair as equal.
			return 0;
		}
		private int CompareNummerOrKontenplan(Sachkonto x, Sachkonto y)
		{
			string comparerOriginal_x = x.Nummer;
			string comparerOriginal_y = y.Nummer;
			bool is_kontenplan_mode = false;
			if (this.mode == CompareMode.Kontenplan)
			{
				comparerOriginal_x = x.GetKontonummer(this.kontenplan.Nummer);
				comparerOriginal_y = y.GetKontonummer(this.kontenplan.Nummer);
				// Beide AKtive Konten nach unten verschieben
				if (!string.IsNullOrEmpty(comparerOriginal_x) && string.IsNullOrEmpty(comparerOriginal_y))
					return -1;
				else if (string.IsNullOrEmpty(comparerOriginal_x) && !string.IsNullOrEmpty(comparerOriginal_y))
					return 1;
				else if (string.IsNullOrEmpty(comparerOriginal_x) && string.IsNullOrEmpty(comparerOriginal_y))
				{
					// Beide AKtive Konten, die nix haben, einfach rückwärts sortieren
					comparerOriginal_x = x.Nummer;
					comparerOriginal_y = y.Nummer;
				}
				is_kontenplan_mode = true;
			}
			if (is_kontenplan_mode || this.mode == CompareMode.Nummer)
			{
				#region Indexnummer erkennen

				// The number is split into index and normal number only when parsing succeeds and
				// gives a non-empty normal part. Otherwise it stays a single part.
				var spiltted_x = new string[] { comparerOriginal_x };
				if (SachkontoFormatNummer.GetIndexnummerNummern(comparerOriginal_x, out string outindex, out string outnormalnummer))
				{
					if (!string.IsNullOrEmpty(outnormalnummer))
						spiltted_x = new string[] { outindex, outnormalnummer };
				}
				var spiltted_y = new string[] { comparerOriginal_y };
				if (SachkontoFormatNummer.GetIndexnummerNummern(comparerOriginal_y, out outindex, out  outnormalnummer))
				{
					if (!string.IsNullOrEmpty(outnormalnummer))
						spiltted_y = new string[] { outindex, outnormalnummer };
				}

				#endregion

				#region Durch splitten durch

				bool is_indexnummer = false;
				// At most two parts are compared. The second is reached only when both first parts
				// are equal numbers or both are non-numeric.
				for (int i = 0; i < 2; i++)
				{

					if (i > 0)
					{
						if (!(spiltted_x.Length <= 1 || spiltted_y.Length <= 1))
						{
							// nix zu trennen
						}
						else
						{
							// If neither first part was numeric, the string comparison decides. If
							// they were equal numbers, the unsplit number sorts before the split
							// one.
							if (!is_indexnummer)
								break;
							else if (spiltted_x.Length <= 1 && spiltted_y.Length > 1)
								return -1;
							else if (spiltted_x.Length > 1 && spiltted_y.Length <= 1)
								return 1;
							break;
						}
					}

					// Numeric parts sort by value, so 9 comes before 10, and they sort before
					// non-numeric parts. Values too large for long fail TryParse and count as
					// non-numeric.
					bool x_is_sotring_number = long.TryParse(spiltted_x[i], out long result_x);
					bool y_is_sotring_number = long.TryParse(spiltted_y[i], out long result_y);

					if (x_is_sotring_number && y_is_sotring_number)
					{
						var comparer_result = result_x.CompareTo(result_y);
						if (comparer_result != 0)
							return comparer_result;
						is_indexnummer = true;
					}
					else if (x_is_sotring_number && y_is_sotring_number == false)
						return -1;
					else if (x_is_sotring_number == false && y_is_sotring_number)
						return 1;

				}
				// This is the final tie-breaker on the full strings. It uses the current culture,
				// not ordinal order.
				return comparerOriginal_x.CompareTo(comparerOriginal_y);
				#endregion
			}
			return 0;
		}
		private int CompareKontenplanWithHauptkonto(Sachkonto x, Sachkonto y)
		{
			bool was_kontenorhnummer = false;
			#region Beide AKtive Konten nach unten verschieben

			string comparerOriginal_x = x.GetKontonummer(this.kontenplan.Nummer);
			string comparerOriginal_y = y.GetKontonummer(this.kontenplan.Nummer);
			if (!string.IsNullOrEmpty(comparerOriginal_x) && string.IsNullOrEmpty(comparerOriginal_y))
				return -1;
			else if (string.IsNullOrEmpty(comparerOriginal_x) && !string.IsNullOrEmpty(comparerOriginal_y))
				return 1;
			else if (string.IsNullOrEmpty(comparerOriginal_x) && string.IsNullOrEmpty(comparerOriginal_y))
			{
				// Beide AKtive Konten, die nix haben, einfach rückwärts sortieren
				comparerOriginal_x = x.Nummer;
				comparerOriginal_y = y.Nummer;
				// Both numbers come from Nummer, so neither is trimmed to the chart's Stellen.
				was_kontenorhnummer = true;
			}
			#endregion

			#region Anhand der Format des Kontenplans (Nur für Ur-FIBU)

			// Only the Plankonto format splits by Stellen. Every other format falls through to the
			// plain string comparison below.
			if (this.kontenplan.Typ == KontenplanTypen.Numerisch)
			{
				bool x_is_sotring_number = long.TryParse(comparerOriginal_x, out long result_x);
				bool has_x_dc_nummer = false;
				long x_dc = 0;
				if (was_kontenorhnummer == false && x_is_sotring_number == true)
				{
					// The full number is split only when it parsed as a whole and did not come
					// from the fallback to Nummer. The main part is compared first, so
					// sub-accounts group under their main account.
					if (SachkontoFormatNummer.TrimKontonummer(comparerOriginal_x, kontenplan.Stellen, out string kontonummer, out string rightstring))
					{
						// This is an assignment, not a comparison. If the trimmed main part is not
						// numeric, x sorts with the non-numeric accounts even though the full
						// string parsed.
						if (x_is_sotring_number = long.TryParse(kontonummer, out result_x)) // bestätigen, ob jetzt Kontonomer wäre
							has_x_dc_nummer = long.TryParse(rightstring, out x_dc);
					}
				}

				bool y_is_sotring_number = long.TryParse(comparerOriginal_y, out long result_y);
				bool has_y_dc_nummer = false;
				long y_dc = 0;
				if (was_kontenorhnummer == false && y_is_sotring_number == true)
				{
					if (SachkontoFormatNummer.TrimKontonummer(comparerOriginal_y, kontenplan.Stellen, out string kontonummer, out string rightstring))
					{
						if (y_is_sotring_number = long.TryParse(kontonummer, out result_y)) // bestätigen, ob jetzt Kontonomer wäre
							has_y_dc_nummer = long.TryParse(rightstring, out y_dc);
					}
				}

				if (x_is_sotring_number && y_is_sotring_number)
				{
					var comparer_result = result_x.CompareTo(result_y);

					if (comparer_result != 0)
					{
						return comparer_result;
					}
					// The main parts are equal. The account without a sub-account number sorts
					// first, so a main account comes before its sub-accounts.
					if (has_x_dc_nummer && has_y_dc_nummer)
						return x_dc.CompareTo(y_dc);
					else if (has_x_dc_nummer)
						return 1;
					else if (has_y_dc_nummer)
						return -1;
					// was first a normal Kontonummer so return comarer for this
					return comparer_result;
				}
				else if (x_is_sotring_number && y_is_sotring_number == false)
					return -1;

				else if (x_is_sotring_number == false && y_is_sotring_number)
					return 1;
			}
			#endregion

			return comparerOriginal_x.CompareTo(comparerOriginal_y);
		}


		/// <summary>
		/// All settings are fixed at construction, so the shared static Nummer instance cannot be
		/// changed by callers.
		/// </summary>
		private readonly CompareMode mode;
		private readonly Kontenplan kontenplan;
		private readonly bool descending;

	}
}
