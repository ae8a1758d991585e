using System;
using System.ComponentModel;
using Vallalia.Collections;
using Vallalia.ComponentModel;
using Vallalia.Utility;

using System.ComponentModel.Design;
using System.Linq.Expressions;

namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// SondermeldungSumme
	/// </summary>
	[Serializable]
	public class SondermeldungSumme : BaseObject
	{
		#region Constructors
		/// <summary>
		/// SondermeldungSumme
		/// </summary>
		public SondermeldungSumme() : base()
		{
		}
		#endregion Constructors
		#region Properties
		#region Sondermeldung
		/// <summary>
		/// Sondermeldung
		/// </summary>
		private Sondermeldung _sondermeldung;
		/// <summary>
		/// Gets or sets <b>Sondermeldung</b>.
		/// <para>Property must be set. Insert before saving.</para>
		/// </summary>
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual Sondermeldung Sondermeldung
		{
			get { return _sondermeldung; }
			set
			{
				if (!ReferenceEquals(_sondermeldung, value))
				{
					_sondermeldung = value;
					Changed = true;
					// Keeps SondermeldungId in step with the reference; null gives 0.
					SondermeldungId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs(nameof(Sondermeldung)));
				}
			}
		}
		#endregion Sondermeldung
		#region Land
		/// <summary>
		/// Land
		/// </summary>
		private string _land;
		/// <summary>
		/// Gets or sets <b>Land</b>.
		/// <para>Property must be set. Insert before saving.</para>
		/// </summary>
		[Required(true)]
		public virtual string Land
		{
			get { return _land; }
			set
			{
				if (_land != value)
				{
					_land = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs(nameof(Land)));
				}
			}
		}
		#endregion Land
		#region Umsatzsteuersatz
		/// <summary>
		/// Umsatzsteuersatz
		/// </summary>
		private decimal _umsatzsteuersatz;
		/// <summary>
		/// Gets or sets <b>Umsatzsteuersatz</b>.
		/// <para>Property must be set. Insert before saving.</para>
		/// </summary>
		[Required(true)]
		[DisplayFormat("0.")]
		public virtual decimal Umsatzsteuersatz
		{
			get { return _umsatzsteuersatz; }
			set
			{
				if (_umsatzsteuersatz != value)
				{
					_umsatzsteuersatz = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs(nameof(Umsatzsteuersatz)));
				}
			}
		}
		#endregion Umsatzsteuersatz
		#region Rechnungsbetraege
		/// <summary>
		/// Rechnungsbetraege
		/// </summary>
		private decimal _rechnungsbetraege;
		/// <summary>
		/// Gets or sets <b>Rechnungsbetraege</b>.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual decimal Rechnungsbetraege
		{
			get { return _rechnungsbetraege; }
			set
			{
				if (_rechnungsbetraege != value)
				{
					_rechnungsbetraege = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs(nameof(Rechnungsbetraege)));
				}
			}
		}
		#endregion Rechnungsbetraege
		#region Steuerbetraege
		/// <summary>
		/// Steuerbetraege
		/// </summary>
		private decimal _steuerbetraege;
		/// <summary>
		/// Gets or sets <b>Steuerbetraege</b>.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual decimal Steuerbetraege
		{
			get { return _steuerbetraege; }
			set
			{
				if (_steuerbetraege != value)
				{
					_steuerbetraege = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs(nameof(Steuerbetraege)));
				}
			}
		}
		#endregion Steuerbetraege
		#region UmsatzSteuerTyp
		/// <summary>
		/// UmsatzSteuerTyp
		/// </summary>
		private short _umsatzSteuerTyp;
		/// <summary>
		/// Gets or sets <b>UmsatzSteuerTyp</b>.
		/// <para>Property must be set. Insert before saving.</para>
		/// </summary>
		[Required(true)]
		[DisplayFormat("0.")]
		public virtual short UmsatzSteuerTyp
		{
			get { return _umsatzSteuerTyp; }
			set
			{
				if (_umsatzSteuerTyp != value)
				{
					_umsatzSteuerTyp = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs(nameof(UmsatzSteuerTyp)));
				}
			}
		}
		#endregion UmsatzSteuerTyp

		#endregion Properties
		#region LoadState
		/// <summary>
		/// see ReferentialIntegration comment -> Denormalized
		/// </summary>
		private bool _sondermeldungLoaded = false;
		/// <summary>
		/// see ReferentialIntegration comment -> Denormalized
		/// </summary>
		private long _sondermeldungId = 0;
		/// <summary>
		/// Gets or sets <b>SondermeldungLoaded</b> (Load State of referred Sondermeldung).
		/// </summary>
		[Browsable(false)]
		public bool SondermeldungLoaded
		{
			get { return _sondermeldungLoaded; }
			set { _sondermeldungLoaded = value; }
		}
		/// <summary>
		/// Gets or sets <b>SondermeldungId</b>.
		/// Referenced Sondermeldung should not be propagated with null value.
		/// The FK-id may only be changed when the referenced ref-instance is not loaded.
		/// (That is the case when the id of the ref-instance is different to the FK-id.)
		/// </summary>
		public virtual long SondermeldungId
		{
			// A loaded Sondermeldung wins over the stored id.
			get => Sondermeldung?.Id ?? _sondermeldungId;
			set
			{
				// Checks against the stored field, so the id can still be written when it matches
				// only the loaded reference's id.
				if (_sondermeldungId == value)
				{
					return;
				}
				_sondermeldungId = value;
				OnPropertyChanged("SondermeldungId");
				Changed = true;
				// The reference stays when none is loaded or when its id matches.
				if (_sondermeldung == null || _sondermeldung.Id == value)
				{
					return;
				}
				// The Sondermeldung setter resets the id to 0, so the requested id is restored
				// below and the load flag is cleared.
				Sondermeldung = null;
				_sondermeldungLoaded = false;
				_sondermeldungId = value;
				OnPropertyChanged("SondermeldungId");
			}
		}
		/// <summary>
		/// Protected method [auto generated]
		/// </summary>
		/// <param name="value">Typed instance of <see cref="Sondermeldung"/></param>
		/// <param name="raisePropertyChanged">If true property changed will be raised, otherwise not.</param>
		internal protected void SetSondermeldung(Sondermeldung value, bool raisePropertyChanged)
		{
			_sondermeldung = value;
			if (value == null)
				_sondermeldungId = 0;
			else
				_sondermeldungId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("Sondermeldung");
		}
		#endregion LoadState

		#region BaseObjectEquals
		/// <summary>
		/// Determines if the instance values are equal.
		/// </summary>
		/// <param name="x">first instance of SondermeldungSumme</param>
		/// <param name="y">second instance of SondermeldungSumme</param>
		/// <returns>true if values are equal, otherwise false</returns>
		public static bool BaseObjectEquals(SondermeldungSumme x, SondermeldungSumme y)
		{
			return BaseObjectEquals(x, y, true, null);
		}
		/// <summary>
		/// Determines if the instance values are equal.
		/// </summary>
		/// <param name="x">first instance of SondermeldungSumme</param>
		/// <param name="y">second instance of SondermeldungSumme</param>
		/// <param name="treatNullAndEmptyArrayAsEqual">if <i>true</i> [null] or empty array is treated as equal, otherwise not</param>
		/// <param name="ignoreProperty">ignore the given property, if true</param>
		/// <returns></returns>
		public static bool BaseObjectEquals(SondermeldungSumme x, SondermeldungSumme y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// Two nulls, or the same instance, are equal; one null is not.
			if (ReferenceEquals(x, y))
				return true;
			if (x == null || y == null)
				return false;
			// Any field that ignoreProperty returns true for is skipped; the first mismatch
			// returns false.
			if ((ignoreProperty != null && ignoreProperty.Invoke(nameof(SondermeldungId))) || (x.SondermeldungId == y.SondermeldungId))
				if ((ignoreProperty != null && ignoreProperty.Invoke(nameof(Land))) || (x.Land == y.Land))
					if ((ignoreProperty != null && ignoreProperty.Invoke(nameof(Umsatzsteuersatz))) || (x.Umsatzsteuersatz == y.Umsatzsteuersatz))
						if ((ignoreProperty != null && ignoreProperty.Invoke(nameof(Rechnungsbetraege))) || (x.Rechnungsbetraege == y.Rechnungsbetraege))
							if ((ignoreProperty != null && ignoreProperty.Invoke(nameof(Steuerbetraege))) || (x.Steuerbetraege == y.Steuerbetraege))
								if ((ignoreProperty != null && ignoreProperty.Invoke(nameof(UmsatzSteuerTyp))) || (x.UmsatzSteuerTyp == y.UmsatzSteuerTyp))
									return true;
			return false;
		}
		#endregion BaseObjectEquals
	}
}
