/*
 * Holds one record's data: a required OposBeleg reference, the dates Rechnungsdatum,
 * Faelligkeitsdatum, Skontoziel and Zahlplandatum, the counter Mahnzaehler, IgnoreSkonto,
 * SkontoInProzent, and four amount sums, with SummeOffen derived from three of them. The OposBeleg
 * reference is stored as a loaded object plus a long Id, kept in step the same way as the
 * references of OposBeleg itself. Public setters set Changed and call OnPropertyChanged only on a
 * real change, while SetOposBeleg fills object and Id without setting Changed. BaseObjectEquals
 * compares every stored value.
 */
using System;
using System.ComponentModel;
using Util = Vallalia.Utility;

namespace Vallalia.Rechnungswesen
{
	#region OposZahlungsplan

	[Serializable]
	public class OposZahlungsplan : BaseObject
	{
		public OposZahlungsplan()
			: base()
		{
		}

		OposBeleg _oposBeleg;

		[Vallalia.ComponentModel.Required(true)]
		[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual OposBeleg OposBeleg
		{
			get { return _oposBeleg; }
			set
			{
				if (!object.ReferenceEquals(_oposBeleg, value))
				{
					// The field is set before OposBelegId so that the Id setter finds a matching
					// Id and does not detach the new object again.
					_oposBeleg = value;
					Changed = true;
					OposBelegId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("OposBeleg"));
				}
			}
		}

		DateTime _rechnungsdatum;

		[TypeConverterAttribute(typeof(Vallalia.ComponentModel.DateConverter))]
		[Vallalia.ComponentModel.DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime Rechnungsdatum
		{
			get { return _rechnungsdatum; }
			set
			{
				// DateTime inequality compares ticks only, so the same moment with a different
				// Kind counts as no change.
				if (_rechnungsdatum != value)
				{
					_rechnungsdatum = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Rechnungsdatum"));
				}
			}
		}

		DateTime _faelligkeitsdatum;

		[TypeConverterAttribute(typeof(Vallalia.ComponentModel.DateConverter))]
		[Vallalia.ComponentModel.DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime Faelligkeitsdatum
		{
			get { return _faelligkeitsdatum; }
			set
			{
				if (_faelligkeitsdatum != value)
				{
					_faelligkeitsdatum = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Faelligkeitsdatum"));
				}
			}
		}

		/// <summary>
		/// A short holds -32768 to 32767; the setter applies no range check.
		/// </summary>
		short _mahnzaehler;

		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual short Mahnzaehler
		{
			get { return _mahnzaehler; }
			set
			{
				if (_mahnzaehler != value)
				{
					_mahnzaehler = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Mahnzaehler"));
				}
			}
		}

		/// <summary>
		/// Only stored and compared here; SummeOffen subtracts SummeSkontobetrag whatever this flag
		/// says.
		/// </summary>
		bool _ignoreSkonto;

		[TypeConverterAttribute(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool IgnoreSkonto
		{
			get { return _ignoreSkonto; }
			set
			{
				if (_ignoreSkonto != value)
				{
					_ignoreSkonto = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("IgnoreSkonto"));
				}
			}
		}

		DateTime _skontoziel;

		[TypeConverterAttribute(typeof(Vallalia.ComponentModel.DateConverter))]
		[Vallalia.ComponentModel.DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime Skontoziel
		{
			get { return _skontoziel; }
			set
			{
				if (_skontoziel != value)
				{
					_skontoziel = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Skontoziel"));
				}
			}
		}

		decimal _summeRechnungsbetrag;

		[Vallalia.ComponentModel.DisplayFormat("0.")]
		[System.ComponentModel.ReadOnly(true)]
		public virtual decimal SummeRechnungsbetrag
		{
			get { return _summeRechnungsbetrag; }
			// Only code in the same assembly can write this sum; this class does not compute it.
			internal set
			{
				if (_summeRechnungsbetrag != value)
				{
					_summeRechnungsbetrag = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("SummeRechnungsbetrag"));
				}
			}
		}

		decimal _summeZahlungsbetrag;

		[Vallalia.ComponentModel.DisplayFormat("0.")]
		[System.ComponentModel.ReadOnly(true)]
		public virtual decimal SummeZahlungsbetrag
		{
			get { return _summeZahlungsbetrag; }
			internal set
			{
				if (_summeZahlungsbetrag != value)
				{
					_summeZahlungsbetrag = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("SummeZahlungsbetrag"));
				}
			}
		}

		decimal _summeSkontobetrag;

		[Vallalia.ComponentModel.DisplayFormat("0.")]
		[System.ComponentModel.ReadOnly(true)]
		public virtual decimal SummeSkontobetrag
		{
			get { return _summeSkontobetrag; }
			internal set
			{
				if (_summeSkontobetrag != value)
				{
					_summeSkontobetrag = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("SummeSkontobetrag"));
				}
			}
		}

		DateTime _zahlplandatum;

		[TypeConverterAttribute(typeof(Vallalia.ComponentModel.DateConverter))]
		[Vallalia.ComponentModel.DisplayFormat("dd.MM.yyyy")]
		public virtual DateTime Zahlplandatum
		{
			get { return _zahlplandatum; }
			set
			{
				if (_zahlplandatum != value)
				{
					_zahlplandatum = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Zahlplandatum"));
				}
			}
		}

		decimal _skontoInProzent;

		/// <summary>
		/// Stored as given, with no range check, and nothing in this class applies it to the sums.
		/// </summary>
		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual decimal SkontoInProzent
		{
			get { return _skontoInProzent; }
			set
			{
				if (_skontoInProzent != value)
				{
					_skontoInProzent = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("SkontoInProzent"));
				}
			}
		}

		decimal _summeSkontoMaxBetrag;

		[Vallalia.ComponentModel.DisplayFormat("0.")]
		[System.ComponentModel.ReadOnly(true)]
		public virtual decimal SummeSkontoMaxBetrag
		{
			get { return _summeSkontoMaxBetrag; }
			// Writable only inside the assembly, and not part of SummeOffen.
			internal set
			{
				if (_summeSkontoMaxBetrag != value)
				{
					_summeSkontoMaxBetrag = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("SummeSkontoMaxBetrag"));
				}
			}
		}

		/// <summary>
		/// Cleared by the OposBelegId setter when it detaches an object; nothing here sets it to
		/// true.
		/// </summary>
		bool _oposBelegLoaded;

		[Browsable(false)]
		public bool OposBelegLoaded
		{
			get { return _oposBelegLoaded; }
			set
			{
				_oposBelegLoaded = value;
			}
		}

		long _oposBelegId;

		public virtual long OposBelegId
		{
			// An attached OposBeleg's Id takes precedence; with none attached, the stored Id may
			// name an object that is not loaded.
			get { return OposBeleg == null ? _oposBelegId : OposBeleg.Id; }
			set
			{
				if (_oposBelegId != value)
				{
					_oposBelegId = value;
					OnPropertyChanged("OposBelegId");
					Changed = true;

					// With OposBeleg.Id 4 and OposBelegId set to 9, _oposBelegId becomes 9.
					// OposBeleg = null then writes 0 through this setter, so 9 is restored and
					// OposBelegId is announced three times in all.
					if (_oposBeleg != null && _oposBeleg.Id != value)
					{
						OposBeleg = null;
						_oposBelegLoaded = false;
						_oposBelegId = value; // war in der Zeile vorher auf 0 gesetzt worden
						OnPropertyChanged("OposBelegId");
					}
				}
			}
		}

		/// <summary>
		/// Fills object and Id without the public setters, so Changed and OposBelegLoaded stay as
		/// they were; only "OposBeleg" can be announced.
		/// </summary>
		protected internal void SetOposBeleg(OposBeleg value, bool raisePropertyChanged)
		{
			_oposBeleg = value;

			if (value == null)
			{
				_oposBelegId = 0;
			}
			else
			{
				_oposBelegId = value.Id;
			}

			if (raisePropertyChanged)
			{
				OnPropertyChanged("OposBeleg");
			}
		}

		public static bool BaseObjectEquals(OposZahlungsplan x, OposZahlungsplan y)
		{
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Returns true for the same reference and false when only one side is null. Otherwise each
		/// value must match unless ignoreProperty returns true for its name. The OposBeleg
		/// reference is compared by Id, and SummeOffen is not compared.
		/// </summary>
		public static bool BaseObjectEquals(OposZahlungsplan x, OposZahlungsplan y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (object.ReferenceEquals(x, y))
			{
				return true;
			}

			if (x == null || y == null)
			{
				return false;
			}

			if ((ignoreProperty != null && ignoreProperty("OposBelegId")) ||
				x.OposBelegId == y.OposBelegId)
			{
				// DateTime == compares ticks and ignores Kind.
				if ((ignoreProperty != null && ignoreProperty("Rechnungsdatum")) ||
					x.Rechnungsdatum == y.Rechnungsdatum)
				{
					if ((ignoreProperty != null && ignoreProperty("Faelligkeitsdatum")) ||
						x.Faelligkeitsdatum == y.Faelligkeitsdatum)
					{
						if ((ignoreProperty != null && ignoreProperty("Mahnzaehler")) ||
							x.Mahnzaehler == y.Mahnzaehler)
						{
							if ((ignoreProperty != null && ignoreProperty("IgnoreSkonto")) ||
								x.IgnoreSkonto == y.IgnoreSkonto)
							{
								if ((ignoreProperty != null && ignoreProperty("Skontoziel")) ||
									x.Skontoziel == y.Skontoziel)
								{
									if ((ignoreProperty != null && ignoreProperty("SummeRechnungsbetrag")) ||
										x.SummeRechnungsbetrag == y.SummeRechnungsbetrag)
									{
										if ((ignoreProperty != null && ignoreProperty("SummeZahlungsbetrag")) ||
											x.SummeZahlungsbetrag == y.SummeZahlungsbetrag)
										{
											if ((ignoreProperty != null && ignoreProperty("SummeSkontobetrag")) ||
												x.SummeSkontobetrag == y.SummeSkontobetrag)
											{
												if ((ignoreProperty != null && ignoreProperty("Zahlplandatum")) ||
													x.Zahlplandatum == y.Zahlplandatum)
												{
													// Decimal == compares numeric value, so 2.0m and
													// 2.00m count as equal.
													if ((ignoreProperty != null && ignoreProperty("SkontoInProzent")) ||
														x.SkontoInProzent == y.SkontoInProzent)
													{
														if ((ignoreProperty != null && ignoreProperty("SummeSkontoMaxBetrag")) ||
															x.SummeSkontoMaxBetrag == y.SummeSkontoMaxBetrag)
														{
															return true;
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Computed on each read from the stored sums. SummeSkontoMaxBetrag and IgnoreSkonto play
		/// no part, so sums of 500, 200 and 10 give 290.
		/// </summary>
		public decimal SummeOffen { get { return SummeRechnungsbetrag - SummeZahlungsbetrag - SummeSkontobetrag; } }
	}

	#endregion
}
