/*
 * Links two Mandant references, Hauptmandant and Nebenmandant, with a date range, a
 * UStVAFormularArt and a second date range for ZM. Each reference is paired with a numeric Id that
 * the setters keep in step, so the Id stays readable without the object. Every setter acts only on
 * a real change, then sets Changed and raises a property-change event. IstZMKonsolidierungZeitraum
 * tests a YYYYMM period against the ZM range, and BaseObjectEquals compares instances by Ids and
 * plain values.
 */
namespace DrariRia
{
	using System;
	using System.ComponentModel;
	using Vallalia.ComponentModel;
	using Vallalia;

	/// <summary>
	/// Mandantenverbindungen zur Konsolidierung von UStVA-Daten
	/// </summary>
	[Serializable]
	[Description("Mandantenverbindungen zur Konsolidierung von UStVA-Daten")]
	public class UStVAKonslidierung : BaseObject
	{
		private Mandant _hauptmandant;
		private Mandant _nebenmandant;
		private DateTime _vonDatum;
		private DateTime _bisDatum;
		private UStVAFormularArt _art;
		private DateTime _vonDatumZM;
		private DateTime _bisDatumZM;
		private bool _hauptmandantLoaded;
		private long _hauptmandantId;
		private bool _nebenmandantLoaded;
		private long _nebenmandantId;

		/// <summary>
		/// Geprüft, ob der angegebene Zeitraum für ZM-Konsolidierung gültig ist.
		/// </summary>
		/// <param name="zeitraum">zu prüfender Zeitraum vollständig kodiert in YYYYMM</param>
		/// <returns>true, wenn Zeitraum für Konsolidierung nach ZM gültig ist.</returns>
		public bool IstZMKonsolidierungZeitraum(Int32 zeitraum)
		{
			// DateTime.MinValue marks an unset date, so with both ZM dates unset every period is
			// accepted.
			if (VonDatumZM == DateTime.MinValue && BisDatumZM == DateTime.MinValue) return true;

			if (VonDatumZM != DateTime.MinValue)
			{
				// Dates are reduced to year*100+month, so only the month counts. For example,
				// VonDatumZM 15.03.2020 gives 202003, and 202003 itself passes even though the day
				// is later.
				if (zeitraum >= (VonDatumZM.Year * 100 + VonDatumZM.Month))
				{
					// An unset end leaves the range open. Otherwise BisDatumZM 10.06.2020 gives
					// 202006, so 202006 still passes and 202007 does not.
					if (BisDatumZM == DateTime.MinValue || zeitraum <= (BisDatumZM.Year * 100 + BisDatumZM.Month)) return true;
				}
			}

			// Reached before the start month or after the end month. It is also reached when only
			// BisDatumZM is set, because an unset start then rejects every period.
			return false;
		}

		public UStVAKonslidierung()
		{
		}

		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[OnReferrerDeleted(DeleteReferredAction.CascadeOrphaned)]
		[DefaultValue((string)null)]
		public virtual Mandant Hauptmandant
		{
			get { return _hauptmandant; }
			set
			{
				if (!ReferenceEquals(_hauptmandant, value))
				{
					// Stored before HauptmandantId is set, so the Id setter compares against the
					// new object and keeps it.
					_hauptmandant = value;
					Changed = true;
					HauptmandantId = value != null ? value.Id : 0L;
					OnPropertyChanged(new PropertyChangedEventArgs("Hauptmandant"));
				}
			}
		}

		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[OnReferrerDeleted(DeleteReferredAction.CascadeOrphaned)]
		[DefaultValue((string)null)]
		public virtual Mandant Nebenmandant
		{
			get { return _nebenmandant; }
			set
			{
				if (!ReferenceEquals(_nebenmandant, value))
				{
					_nebenmandant = value;
					Changed = true;
					NebenmandantId = value != null ? value.Id : 0L;
					OnPropertyChanged(new PropertyChangedEventArgs("Nebenmandant"));
				}
			}
		}

		[TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime VonDatum
		{
			get { return _vonDatum; }
			set
			{
				if (_vonDatum != value)
				{
					_vonDatum = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("VonDatum"));
				}
			}
		}

		[TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime BisDatum
		{
			get { return _bisDatum; }
			set
			{
				if (_bisDatum != value)
				{
					_bisDatum = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("BisDatum"));
				}
			}
		}

		public virtual UStVAFormularArt Art
		{
			get { return _art; }
			set
			{
				if (_art != value)
				{
					_art = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Art"));
				}
			}
		}

		[TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime VonDatumZM
		{
			get { return _vonDatumZM; }
			set
			{
				if (_vonDatumZM != value)
				{
					_vonDatumZM = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("VonDatumZM"));
				}
			}
		}

		[TypeConverter(typeof(DateConverter))]
		[DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime BisDatumZM
		{
			get { return _bisDatumZM; }
			set
			{
				if (_bisDatumZM != value)
				{
					_bisDatumZM = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("BisDatumZM"));
				}
			}
		}

		[Browsable(false)]
		public bool HauptmandantLoaded
		{
			get { return _hauptmandantLoaded; }
			set { _hauptmandantLoaded = value; }
		}

		public virtual long HauptmandantId
		{
			// A held Hauptmandant supplies the Id; otherwise the stored field is returned.
			get { return Hauptmandant?.Id ?? _hauptmandantId; }
			set
			{
				if (_hauptmandantId == value) return;

				_hauptmandantId = value;
				OnPropertyChanged("HauptmandantId");
				Changed = true;
				// Example: a Hauptmandant with Id 3 is held and HauptmandantId is set to 8.
				// Clearing the reference runs the Hauptmandant setter, which sets HauptmandantId
				// to 0. The following assignment restores 8 and raises the event again.
				if (_hauptmandant != null && _hauptmandant.Id != value)
				{
					Hauptmandant = null;
					_hauptmandantLoaded = false;
					_hauptmandantId = value;
					OnPropertyChanged("HauptmandantId");
				}
			}
		}

		/// <summary>
		/// Bypasses the Id setter, so Changed stays untouched, no HauptmandantId event fires and
		/// the loaded flag keeps its value.
		/// </summary>
		protected internal void SetHauptmandant(Mandant value, bool raisePropertyChanged)
		{
			_hauptmandant = value;
			_hauptmandantId = value == null ? 0L : value.Id;
			if (raisePropertyChanged) OnPropertyChanged("Hauptmandant");
		}

		[Browsable(false)]
		public bool NebenmandantLoaded
		{
			get { return _nebenmandantLoaded; }
			set { _nebenmandantLoaded = value; }
		}

		public virtual long NebenmandantId
		{
			get { return Nebenmandant?.Id ?? _nebenmandantId; }
			set
			{
				if (_nebenmandantId == value) return;

				_nebenmandantId = value;
				OnPropertyChanged("NebenmandantId");
				Changed = true;
				// Mirrors HauptmandantId: a mismatching held Nebenmandant is dropped, and the
				// requested Id is restored after the nested reset to 0.
				if (_nebenmandant != null && _nebenmandant.Id != value)
				{
					Nebenmandant = null;
					_nebenmandantLoaded = false;
					_nebenmandantId = value;
					OnPropertyChanged("NebenmandantId");
				}
			}
		}

		protected internal void SetNebenmandant(Mandant value, bool raisePropertyChanged)
		{
			_nebenmandant = value;
			_nebenmandantId = value == null ? 0L : value.Id;
			if (raisePropertyChanged) OnPropertyChanged("Nebenmandant");
		}

		public static bool BaseObjectEquals(UStVAKonslidierung x, UStVAKonslidierung y)
		{
			return BaseObjectEquals(x, y, true, null);
		}

		public static bool BaseObjectEquals(UStVAKonslidierung x, UStVAKonslidierung y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (ReferenceEquals(x, y)) return true;
			if (x == null || y == null) return false;

			Func<string, bool> ignored = name => ignoreProperty != null && ignoreProperty(name);

			// Compares Ids rather than the referenced objects, and compares DateTime values with
			// ==, which looks at ticks only. A field whose name ignoreProperty accepts is skipped.
			return (ignored("HauptmandantId") || x.HauptmandantId == y.HauptmandantId)
				&& (ignored("NebenmandantId") || x.NebenmandantId == y.NebenmandantId)
				&& (ignored("VonDatum") || x.VonDatum == y.VonDatum)
				&& (ignored("BisDatum") || x.BisDatum == y.BisDatum)
				&& (ignored("Art") || x.Art == y.Art)
				&& (ignored("VonDatumZM") || x.VonDatumZM == y.VonDatumZM)
				&& (ignored("BisDatumZM") || x.BisDatumZM == y.BisDatumZM);
		}
	}
}
