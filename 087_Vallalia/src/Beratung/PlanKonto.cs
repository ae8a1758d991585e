/*
 * Keeps planned target values (SollWert) for one account, either on the account's own years and
 * months or split across its cost centers, depending on planwert.MitSolmeRex. PlanKonto stores its
 * own PlanJahre and its PlanKostenstelle entries in sorted dictionaries, and each PlanKostenstelle
 * in turn stores its own PlanJahre. When MitSolmeRex is set, the account-level getters and setters
 * forward to the Kostenstellen variants with an empty filter, so reads add up all cost centers and
 * writes divide the value among them. Otherwise they read and write the account's own years. Both
 * classes hand out sorted read-only snapshots that are rebuilt lazily after an add or remove.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;

#pragma warning disable MA0048 // Dateiname muss mit dem enthaltenen Typ übereinstimmen

namespace Vallalia.Beratung
{
	/// <summary>
	/// planwert may be null; then every call behaves as if cost-center planning were off, and the
	/// Kostenstellen variants throw InvalidOperationException.
	/// </summary>
	[Serializable, DebuggerDisplay("Konto: {Nummer}")]
	public class PlanKonto
	{
		private readonly Planwerte planwert;
		private readonly ulong nummer;
		private readonly PlanKontoTypEnum typ;
		/// <summary>
		/// Keyed by year; the SortedDictionary keeps Jahre in ascending year order.
		/// </summary>
		private readonly SortedDictionary<ushort, PlanJahre> jahre = new SortedDictionary<ushort, PlanJahre>();
		/// <summary>
		/// Keyed by cost-center number in ascending order; AddKostenstelle refuses a number that is
		/// already present.
		/// </summary>
		private readonly SortedDictionary<int, PlanKostenstelle> kostenstellen = new SortedDictionary<int, PlanKostenstelle>();

		/// <summary>
		/// Cached snapshots, where null means stale; AddJahr, RemoveJahr and AddKostenstelle reset
		/// them so the next read rebuilds them.
		/// </summary>
		private ReadOnlyCollection<PlanJahre> jahreReadonly;
		private ReadOnlyCollection<PlanKostenstelle> kostenstellenReadonly;

		internal PlanKonto(Planwerte planwert, ulong nummer, PlanKontoTypEnum typ)
		{
			this.planwert = planwert;
			this.nummer = nummer;
			this.typ = typ;
		}

		public ReadOnlyCollection<PlanJahre> Jahre
		{
			get
			{
				if (jahreReadonly == null)
				{
					// The values are copied into a new list, so a collection handed out earlier
					// keeps its old contents after later adds or removes.
					List<PlanJahre> list = new List<PlanJahre>(jahre.Values);
					jahreReadonly = list.AsReadOnly();
				}
				return jahreReadonly;
			}
		}

		public ReadOnlyCollection<PlanKostenstelle> Kostenstellen
		{
			get
			{
				if (kostenstellenReadonly == null)
				{
					List<PlanKostenstelle> list = new List<PlanKostenstelle>(kostenstellen.Values);
					kostenstellenReadonly = list.AsReadOnly();
				}
				return kostenstellenReadonly;
			}
		}

		public ulong Nummer => nummer;

		public PlanKontoTypEnum Typ => typ;

		#region Jahressollwerte von PlanKonto (kein Kostenstellenplan), mit optionaler Filterung nach Kostenstellen

		/// <summary>
		/// With MitSolmeRex this is the sum of every cost center's SollWert; otherwise it is the
		/// sum over the account's own years.
		/// </summary>
		public decimal GetSollwert()
		{
			if (planwert != null && planwert.MitSolmeRex)
			{
				return GetSollwertKostenstellen(Array.Empty<int>());
			}
			else
			{
				Decimal summe = 0.0M;
				for (int i = 0; i < this.Jahre.Count; i++)
				{
					summe = summe + this.Jahre[i].SollWert;
				}
				return summe;
			}
		}

		public decimal GetSollwertKostenstellen(IEnumerable<int> kostenstellen)
		{
			if (kostenstellen == null)
			{
				throw new ArgumentNullException(nameof(kostenstellen));
			}

			if (planwert == null || !planwert.MitSolmeRex)
			{
				throw new InvalidOperationException("Planwert ist nicht als Kostenstellenplanung deklariert");
			}

			// The filter is copied once into a list so the sequence is enumerated a single time;
			// an empty list means no filter, so every cost center counts.
			List<int> l = new List<int>(kostenstellen);
			Decimal summe = 0.0M;
			foreach (var konto in Kostenstellen)
			{
				if (l.Count == 0 || l.Contains(konto.Kostenstellennummer))
				{
					summe += konto.SollWert;
				}
			}
			return summe;
		}

		public decimal GetSollwert(ushort jahr)
		{
			if (planwert != null && planwert.MitSolmeRex)
			{
				return GetSollwertKostenstellen(jahr, Array.Empty<int>());
			}

			var jahre = this.GetJahr(jahr);
			// A year that was never added reads as zero rather than null.
			return (jahre != null) ? jahre.SollWert : Decimal.Zero;
		}

		public decimal GetSollwertKostenstellen(ushort jahr, IEnumerable<int> kostenstellen)
		{
			if (kostenstellen == null)
			{
				throw new ArgumentNullException(nameof(kostenstellen));
			}
			if (planwert == null || !planwert.MitSolmeRex)
			{
				throw new InvalidOperationException("Planwert ist nicht als Kostenstellenplanung deklariert");
			}

			List<int> l = new List<int>(kostenstellen);
			Decimal summe = 0.0M;
			foreach (var konto in Kostenstellen)
			{
				if (l.Count == 0 || l.Contains(konto.Kostenstellennummer))
				{
					// Cost centers that lack the year contribute nothing to the sum.
					var jahre = konto.GetJahr(jahr);
					if (jahre != null)
					{
						summe += jahre.SollWert;
					}
				}
			}
			return summe;
		}

		public void SetSollwert(ushort jahr, decimal value)
		{
			if (planwert != null && planwert.MitSolmeRex)
			{
				SetSollwertKostenstellen(jahr, Array.Empty<int>(), value);
			}
			else
			{
				var jahre = this.GetJahr(jahr);
				if (jahre == null)
				{
					// The year is created on demand, so setting a value never fails because the
					// year is missing.
					jahre = this.AddJahr(jahr);
				}

				jahre.SollWert = value;
			}
		}

		public void SetSollwertKostenstellen(ushort jahr, IEnumerable<int> kostenstellen, decimal value)
		{
			if (kostenstellen == null)
			{
				throw new ArgumentNullException(nameof(kostenstellen));
			}
			if (planwert == null || !planwert.MitSolmeRex)
			{
				throw new InvalidOperationException("Planwert ist nicht als Kostenstellenplanung deklariert");
			}

			List<int> l = new List<int>(kostenstellen);
			Decimal partialValue = 0.0M;
			// The divisor is the number of filter entries, or the number of all cost centers when
			// the filter is empty. Example: value 900 with filter {10, 20, 30} gives 300 to each;
			// an empty filter with four cost centers gives 225 to each.
			int konten = l.Count > 0 ? l.Count : Kostenstellen.Count;
			// With no filter and no cost centers, konten is 0, the division is skipped and the
			// loop has nothing to write.
			if (konten > 0)
			{
				partialValue = value / konten;
			}

			foreach (var konto in Kostenstellen)
			{
				if (l.Count == 0 || l.Contains(konto.Kostenstellennummer))
				{
					var jahre = konto.GetJahr(jahr);
					if (jahre == null)
					{
						jahre = konto.AddJahr(jahr);
					}

					// The share overwrites the year's value; it is not added to what was stored
					// before.
					jahre.SollWert = partialValue;
				}
			}
		}

		#endregion

		#region Monatssollwerte von PlanKonto (kein Kostenstellenplan)

		public decimal GetSollwert(ushort jahr, ushort monat)
		{
			if (planwert != null && planwert.MitSolmeRex)
			{
				return GetSollwertKostenstellen(jahr, monat, Array.Empty<int>());
			}

			// A missing year or month reads as zero.
			var jahre = this.GetJahr(jahr);
			if (jahre != null)
			{
				var monate = jahre.GetMonat(monat);
				if (monate != null)
				{
					return monate.SollWert;
				}
			}

			return Decimal.Zero;
		}

		public decimal GetSollwertKostenstellen(ushort jahr, ushort monat, IEnumerable<int> kostenstellen)
		{
			if (kostenstellen == null)
			{
				throw new ArgumentNullException(nameof(kostenstellen));
			}
			if (planwert == null || !planwert.MitSolmeRex)
			{
				throw new InvalidOperationException("Planwert ist nicht als Kostenstellenplanung deklariert");
			}

			List<int> l = new List<int>(kostenstellen);
			Decimal summe = 0.0M;
			foreach (var konto in Kostenstellen)
			{
				if (l.Count == 0 || l.Contains(konto.Kostenstellennummer))
				{
					var jahre = konto.GetJahr(jahr);
					if (jahre != null)
					{
						var monate = jahre.GetMonat(monat);
						if (monate != null)
						{
							summe += monate.SollWert;
						}
					}
				}
			}
			return summe;
		}

		public void SetSollwert(ushort jahr, ushort monat, decimal value)
		{
			if (planwert != null && planwert.MitSolmeRex)
			{
				SetSollwertKostenstellen(jahr, monat, Array.Empty<int>(), value);
			}
			else
			{
				var jahre = this.GetJahr(jahr);
				if (jahre == null)
				{
					jahre = this.AddJahr(jahr);
				}
				var monate = jahre.GetMonat(monat);
				if (monate == null)
				{
					// The month is created on demand, just like the year above it.
					monate = jahre.AddMonat(monat);
				}

				monate.SollWert = value;
			}
		}

		public void SetSollwertKostenstellen(ushort jahr, ushort monat, IEnumerable<int> kostenstellen, decimal value)
		{
			if (kostenstellen == null)
			{
				throw new ArgumentNullException(nameof(kostenstellen));
			}
			if (planwert == null || !planwert.MitSolmeRex)
			{
				throw new InvalidOperationException("Planwert ist nicht als Kostenstellenplanung deklariert");
			}

			List<int> l = new List<int>(kostenstellen);
			Decimal partialValue = 0.0M;
			// This is the same even split as the yearly setter, applied to one month of each
			// targeted cost center.
			int konten = l.Count > 0 ? l.Count : Kostenstellen.Count;
			if (konten > 0)
			{
				partialValue = value / konten;
			}

			foreach (var konto in Kostenstellen)
			{
				if (l.Count == 0 || l.Contains(konto.Kostenstellennummer))
				{
					var jahre = konto.GetJahr(jahr);
					if (jahre == null)
					{
						jahre = konto.AddJahr(jahr);
					}
					var monate = jahre.GetMonat(monat);
					if (monate == null)
					{
						monate = jahre.AddMonat(monat);
					}

					monate.SollWert = partialValue;
				}
			}
		}

		#endregion

		/// <summary>
		/// Returns true only if some cost center holds a non-zero value for this month. A month
		/// that exists with value zero does not count, and without cost-center planning the result
		/// is false.
		/// </summary>
		internal bool ExistsKostenstellenwert(ushort jahr, ushort monat)
		{
			if (planwert == null || !planwert.MitSolmeRex)
			{
				return false;
			}

			foreach (var konto in Kostenstellen)
			{
				var jahre = konto.GetJahr(jahr);
				if (jahre != null)
				{
					var monate = jahre.GetMonat(monat);
					if (monate != null)
					{
						if (monate.SollWert != Decimal.Zero)
						{
							return true;
						}

					}
				}
			}
			return false;
		}

		/// <summary>
		/// Without cost-center planning, the account's own month is asked; otherwise the result is
		/// true as soon as any cost center's month reports a change. A missing year or month counts
		/// as unchanged.
		/// </summary>
		internal bool HasChanged(ushort jahr, ushort monat)
		{
			if (planwert == null || !planwert.MitSolmeRex)
			{
				var jahre = GetJahr(jahr);
				if (jahre != null)
				{
					var monate = jahre.GetMonat(monat);
					if (monate != null)
					{
						return monate.HasChanged;
					}
				}

				return false;
			}

			foreach (var konto in Kostenstellen)
			{
				var jahre = konto.GetJahr(jahr);
				if (jahre != null)
				{
					var monate = jahre.GetMonat(monat);
					if (monate != null)
					{
						if (monate.HasChanged)
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		#region Methoden für Jahre

		public PlanJahre AddJahr(ushort Jahr)
		{
			// The new object is built before the duplicate check and is only stored and returned
			// when the year is new.
			PlanJahre neu = new PlanJahre(Jahr);
			if (!ExistsJahr(Jahr))
			{
				jahre.Add(Jahr, neu);
				jahreReadonly = null;
			}
			else
			{
				// A duplicate year throws instead of replacing the stored values.
				throw new ArgumentException("Jahr " + Jahr.ToString() + " existiert schon in der Auflistung.", nameof(Jahr));
			}

			return neu;
		}

		public void RemoveJahr(ushort Jahr)
		{
			// Only a removal that actually happened invalidates the snapshot.
			if (jahre.Remove(Jahr))
			{
				jahreReadonly = null;
			}

			// The year is also removed from every cost center, even if the account itself had no
			// such year.
			foreach (var konto in Kostenstellen)
			{
				konto.RemoveJahr(Jahr);
			}
		}

		public bool ExistsJahr(ushort jahr)
		{
			return jahre.ContainsKey(jahr);
		}

		public PlanJahre GetJahr(ushort jahr)
		{
			PlanJahre result;
			jahre.TryGetValue(jahr, out result);
			return result;
		}

		#endregion

		#region Methoden für Kostenstellen

		public PlanKostenstelle AddKostenstelle(int kostenstellennummer)
		{
			// The constructor rejects numbers of zero or below before the duplicate check runs.
			PlanKostenstelle neu = new PlanKostenstelle(this, kostenstellennummer);

			if (!ExistsKostenstelle(kostenstellennummer))
			{
				kostenstellen.Add(kostenstellennummer, neu);
				kostenstellenReadonly = null;

				if (planwert != null)
				{
					// The number is also registered with planwert; this step is skipped when the
					// account has no planwert.
					planwert.AddKostenstelle(kostenstellennummer);
				}
			}
			else
			{
				throw new ArgumentException("Kostenstelle " + kostenstellennummer.ToString() + " existiert schon in der Auflistung.", nameof(kostenstellennummer));
			}

			return neu;
		}

		public bool ExistsKostenstelle(int kostenstellennummer)
		{
			return kostenstellen.ContainsKey(kostenstellennummer);
		}

		public PlanKostenstelle GetKostenstelle(int kostenstellennummer)
		{
			PlanKostenstelle result;
			kostenstellen.TryGetValue(kostenstellennummer, out result);
			return result;
		}

		#endregion
	}

	/// <summary>
	/// One cost center under a PlanKonto, holding its own years and months. It has no cost-center
	/// mode and always works on its own data.
	/// </summary>
	[Serializable]
	public class PlanKostenstelle
	{
		private readonly PlanKonto konto;
		private readonly int kostenstellennummer;
		private readonly SortedDictionary<ushort, PlanJahre> jahre = new SortedDictionary<ushort, PlanJahre>();

		private ReadOnlyCollection<PlanJahre> jahreReadonly = null;

		internal PlanKostenstelle(PlanKonto konto, int kostenstellennummer)
		{
			if (konto == null)
			{
				throw new ArgumentNullException(nameof(konto));
			}
			// Zero and negative numbers are rejected, so every stored cost center has a positive
			// number.
			if (kostenstellennummer <= 0)
			{
				throw new ArgumentException("Ungültige Kostenstellennummer", nameof(kostenstellennummer));
			}

			this.konto = konto;
			this.kostenstellennummer = kostenstellennummer;
		}

		public PlanKonto Konto => konto;

		public int Kostenstellennummer => kostenstellennummer;

		/// <summary>
		/// The getter sums all years. The setter spreads the value evenly over the years that
		/// already exist: 1200 with two years gives 600 to each. With no years the loop does
		/// nothing, so the value is not stored.
		/// </summary>
		public decimal SollWert
		{
			get
			{
				Decimal summe = 0.0M;
				for (int i = 0; i < this.Jahre.Count; i++)
				{
					summe = summe + this.Jahre[i].SollWert;
				}
				return summe;
			}
			set
			{
				Decimal data = value;
				if (Jahre.Count > 0)
				{
					data = data / Jahre.Count;
				}
				for (int i = 0; i < this.Jahre.Count; i++)
				{
					this.Jahre[i].SollWert = data;
				}
			}
		}

		public ReadOnlyCollection<PlanJahre> Jahre
		{
			get
			{
				if (jahreReadonly == null)
				{
					List<PlanJahre> list = new List<PlanJahre>(jahre.Values);
					jahreReadonly = list.AsReadOnly();
				}
				return jahreReadonly;
			}
		}

		#region Methoden für Jahre

		public PlanJahre AddJahr(ushort Jahr)
		{
			PlanJahre neu = new PlanJahre(Jahr);
			if (!ExistsJahr(Jahr))
			{
				jahre.Add(Jahr, neu);
				jahreReadonly = null;
			}
			else
			{
				throw new ArgumentException("Jahr " + Jahr.ToString() + " existiert schon in der Auflistung.", nameof(Jahr));
			}

			return neu;
		}

		/// <summary>
		/// Removing a year that does not exist is silently ignored.
		/// </summary>
		public void RemoveJahr(ushort Jahr)
		{
			if (jahre.Remove(Jahr))
			{
				jahreReadonly = null;
			}
		}

		public bool ExistsJahr(ushort jahr)
		{
			return jahre.ContainsKey(jahr);
		}

		public PlanJahre GetJahr(ushort jahr)
		{
			PlanJahre result;
			jahre.TryGetValue(jahr, out result);
			return result;
		}

		#endregion

		#region Monatssollwerte von PlanKostenstelle

		/// <summary>
		/// The year and month are created if missing before writing, so a later GetSollwert for the
		/// same pair returns this value.
		/// </summary>
		public void SetSollwert(ushort jahr, ushort monat, decimal value)
		{
			var jahre = this.GetJahr(jahr);
			if (jahre == null)
			{
				jahre = this.AddJahr(jahr);
			}
			var monate = jahre.GetMonat(monat);
			if (monate == null)
			{
				monate = jahre.AddMonat(monat);
			}

			monate.SollWert = value;
		}

		/// <summary>
		/// A missing year or month reads as zero.
		/// </summary>
		public decimal GetSollwert(ushort jahr, ushort monat)
		{
			var jahre = this.GetJahr(jahr);
			if (jahre != null)
			{
				var monate = jahre.GetMonat(monat);
				if (monate != null)
				{
					return monate.SollWert;
				}
			}

			return Decimal.Zero;
		}

		#endregion
	}
}
