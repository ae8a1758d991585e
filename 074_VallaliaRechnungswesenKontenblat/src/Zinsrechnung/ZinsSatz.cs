/*
 * Holds one interest-rate entry whose nullable fields are read and written through JSON and edited
 * through property setters. Each setter ignores an unchanged value. Otherwise it clears the cached
 * debugger text, raises PropertyChanged and, while the entry is a dummy, clears the dummy flag
 * once IsValid holds. GueltigAb and Satz are the non-null views of the edited date and rate, and
 * they throw until those are set. Equality and hashing look only at the date part and the rate.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Vallalia.Common.OsTools.Annotations;
using Vallalia.Interfaces;
using Newtonsoft.Json;

// ReSharper disable ExplicitCallerInfoArgument

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Zinsrechnung
{
	[PublicAPI]
	[DebuggerDisplay("{ToDebugger}")]
	internal sealed class ZinsSatz : INotifyPropertyChanged, IEqualityComparer<ZinsSatz>
	{
		/// <summary>
		/// Wird beim Serialisieren / Deserialisieren verwendet.
		/// Default: <see cref="GueltigAb"/>.
		/// </summary>
		[JsonProperty("date")]
		public DateTime? EditGueltigAb
		{
			get => _editGueltigAb;
			set
			{
				if (Equals(value, _editGueltigAb))
				{
					return;
				}
				_editGueltigAb = value;
				_toDebugger = null;
				OnPropertyChanged();
				// The dummy flag is only ever cleared here, never set back to true, so an entry
				// stays non-dummy even if a field later becomes null again.
				if (IsDummy)
				{
					IsDummy = !IsValid;
				}
			}
		}

		/// <summary>
		/// Wird beim Serialisieren / Deserialisieren verwendet.
		/// Default: <see cref="Satz"/>.
		/// </summary>
		[JsonProperty("val")]
		public decimal? EditSatz
		{
			get => _editSatz;
			set
			{
				decimal? v = value;
				// Nullable decimal equality compares values, not scale, so changing 1.0m to 1.00m
				// counts as no change and raises no event.
				if (v == _editSatz)
				{
					return;
				}
				_editSatz = value;
				_toDebugger = null;
				OnPropertyChanged();
				if (IsDummy)
				{
					IsDummy = !IsValid;
				}
			}
		}

		private DateTime? _editGueltigAb;
		private decimal? _editSatz;
		private string _toDebugger;


		/// <summary>
		/// Default: <see cref="Vallalia.Interfaces.BerechnungsMethoden.Kollektiv"/>.
		/// </summary>
		[JsonProperty("methode")]
		public BerechnungsMethoden? BerechnungsMethode
		{
			get => _berechnungsMethode;
			set
			{
				if (Equals(value, _berechnungsMethode))
				{
					return;
				}
				_berechnungsMethode = value;
				_toDebugger = null;
				OnPropertyChanged();
				if (IsDummy)
				{
					IsDummy = !IsValid;
				}
			}
		}

		/// <summary>
		/// Default: <see cref="Vallalia.Interfaces.ZinsPeriodenTyp.Monatlich"/>.
		/// </summary>
		[JsonProperty("periodentyp")]
		public ZinsPeriodenTyp? ZinsPeriodenTyp
		{
			get => _zinsPeriodenTyp;
			set
			{
				if (Equals(value, _zinsPeriodenTyp))
				{
					return;
				}
				_zinsPeriodenTyp = value;
				_toDebugger = null;
				OnPropertyChanged();
				if (IsDummy)
				{
					IsDummy = !IsValid;
				}
			}
		}


		/// <summary>
		/// Muss gesetzt sein bevor ein Zinssatz verwendet werden kann.
		/// </summary>
		[JsonProperty("verzinsungstyp")]
		public VerzinsungsTyp? VerzinsungsTyp
		{
			get => _verzinsungsTyp;
			set
			{
				if (Equals(value, _verzinsungsTyp))
				{
					return;
				}
				_verzinsungsTyp = value;
				_toDebugger = null;
				OnPropertyChanged();
				if (IsDummy)
				{
					IsDummy = !IsValid;
				}
			}
		}



		[JsonIgnore]
		public DateTime GueltigAb
		{
			get
			{
				DateTime? temp = _editGueltigAb;
				if (temp == null)
				{
					throw new InvalidOperationException();
				}
				// Drops any time of day, so an entry set to 14:30 still reports midnight of that
				// day.
				return temp.Value.Date;
			}
		}

		private BerechnungsMethoden? _berechnungsMethode;
		private ZinsPeriodenTyp? _zinsPeriodenTyp;
		private VerzinsungsTyp? _verzinsungsTyp;

        [JsonIgnore]
		public decimal Satz
		{
			get
			{
				decimal? temp = _editSatz;
				if (temp == null)
				{
					throw new InvalidOperationException();
				}
				return temp.Value;
			}
		}

		[JsonIgnore]
		public bool IsValid => VerzinsungsTyp != null && EditGueltigAb != null && ZinsPeriodenTyp != null && BerechnungsMethode != null;

		/// <summary>
		/// Gilt nicht als valider <see cref="ZinsSatz"/>. <see cref="ZinsSatz"/> dient dann als Borderobjekt und wird via ClosedXMl angelegt.
		/// </summary>
		[JsonIgnore]
		public bool IsDummy { get => _isDummy;
			set
			{
				if (Equals(value, _isDummy))
				{
					return;
				}
				_isDummy = value;
				OnPropertyChanged();
			}
		}

		public ZinsSatz()
        {
			// Only this constructor marks the entry as a dummy. The parameterised constructor
			// leaves the flag at false, so its setters never touch it.
			IsDummy = true; // Dummy ist bereits beim Instanzieren True
        }

        /// <param name="ab">Der erste Tag der im aufgeführten Zinssatzes gilt.</param>
        /// <param name="berechnungsMethode">Default: <see cref="Vallalia.Interfaces.BerechnungsMethoden.Kollektiv"/>.</param>
        /// <param name="periodenTyp">Default: <see cref="Vallalia.Interfaces.ZinsPeriodenTyp.Monatlich"/>.</param>
        public ZinsSatz(DateTime ab, decimal satz, VerzinsungsTyp? verzinsungsTyp, BerechnungsMethoden? berechnungsMethode, ZinsPeriodenTyp? periodenTyp)
		{
			// Since a null argument falls back to Ist, the HasValue check below always passes.
			VerzinsungsTyp = verzinsungsTyp ?? Zinsrechnung.VerzinsungsTyp.Ist;

			if (VerzinsungsTyp.HasValue)
			{
                // Moves the start day forward while the month's last bookkeeping day falls before
                // it. For example, if that call returns the 30th for a date on the 31st, the date
                // moves to the 1st of the next month, where 30 < 1 ends the loop.
                while (ZinsRechner.LetzterBuchhalterischerImMonat(ab.Date, VerzinsungsTyp.Value).Day < ab.Date.Day)
				{
					ab = ab.AddDays(1);
				}
			}
			EditGueltigAb = ab.Date;
			EditSatz = satz;
			BerechnungsMethode = berechnungsMethode ?? Zinsrechnung.BerechnungsMethoden.Kollektiv;
			ZinsPeriodenTyp = periodenTyp ?? Zinsrechnung.ZinsPeriodenTyp.Monatlich;
		}

		public event PropertyChangedEventHandler PropertyChanged;

		[NotifyPropertyChangedInvocator]
		private void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		[JsonIgnore]
		public string ToDebugger => _toDebugger ?? (_toDebugger = $@"{EditGueltigAb:d} : {EditSatz:N2}");


		public bool Equals(ZinsSatz x, ZinsSatz y)
		{
			if (x == null && y == null)
			{
				return true;
			}
			if (x == null || y == null)
			{
				return false;
			}
			// Two entries on the same day but at different times compare equal. The method, period
			// type and interest type are ignored.
			return x.EditGueltigAb?.Date == y.EditGueltigAb?.Date
				   && x.EditSatz == y.EditSatz;
		}

		private bool _isDummy;

		public int GetHashCode(ZinsSatz obj)
		{
			// The date hash is shifted left by 12 bits and OR-ed with the rate hash. A null rate
			// makes the whole lifted expression null, so every entry without a rate hashes to 0.
			return (((obj.EditGueltigAb?.Date.GetHashCode() ?? 0) << 12) | obj.EditSatz?.GetHashCode()).GetValueOrDefault();
		}
	}
}
