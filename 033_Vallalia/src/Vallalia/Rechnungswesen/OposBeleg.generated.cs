/*
 * Holds one record's data: required Mandant and Konto references, optional AbwBankverbindung and
 * AbwSepaMandat references, two strings, the flags IsMahnsperre and IsZahlungssperre,
 * AbwLastschriftart, Selektion, and three amount sums from which SummeOffen is derived. Each
 * reference is stored as a loaded object plus a long Id. Setting the object writes the Id, and
 * setting an Id the loaded object does not carry detaches that object and clears its Loaded flag.
 * Public setters set Changed and call OnPropertyChanged only on a real change, while the Set
 * methods fill object and Id without setting Changed. The sums can be written only from inside the
 * assembly, and BaseObjectEquals compares every stored value, with Ids standing in for references.
 */
using System;
using System.ComponentModel;
using Util = Vallalia.Utility;

namespace Vallalia.Rechnungswesen
{
	#region OposBeleg

	[Serializable]
	public class OposBeleg : BaseObject
	{
		public OposBeleg()
			: base()
		{
		}

		DrariRia.Mandant _mandant;

		[Vallalia.ComponentModel.Required(true)]
		[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual DrariRia.Mandant Mandant
		{
			get { return _mandant; }
			set
			{
				if (!object.ReferenceEquals(_mandant, value))
				{
					// Assigned before MandantId so that the MandantId setter sees a matching Id
					// and keeps the new object; null writes Id 0.
					_mandant = value;
					Changed = true;
					MandantId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
				}
			}
		}

		Konto _konto;

		[Vallalia.ComponentModel.Required(true)]
		[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual Konto Konto
		{
			get { return _konto; }
			set
			{
				if (!object.ReferenceEquals(_konto, value))
				{
					_konto = value;
					Changed = true;
					KontoId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Konto"));
				}
			}
		}

		string _belegnummer;

		public virtual string Belegnummer
		{
			get { return _belegnummer; }
			set
			{
				// String inequality compares content, so assigning an equal string from another
				// instance does not set Changed, while null and "" count as different values.
				if (_belegnummer != value)
				{
					_belegnummer = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Belegnummer"));
				}
			}
		}

		string _bemerkung;

		public virtual string Bemerkung
		{
			get { return _bemerkung; }
			set
			{
				if (_bemerkung != value)
				{
					_bemerkung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Bemerkung"));
				}
			}
		}

		bool _isMahnsperre;

		[TypeConverterAttribute(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool IsMahnsperre
		{
			get { return _isMahnsperre; }
			set
			{
				if (_isMahnsperre != value)
				{
					_isMahnsperre = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("IsMahnsperre"));
				}
			}
		}

		bool _isZahlungssperre;

		[TypeConverterAttribute(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool IsZahlungssperre
		{
			get { return _isZahlungssperre; }
			set
			{
				if (_isZahlungssperre != value)
				{
					_isZahlungssperre = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("IsZahlungssperre"));
				}
			}
		}

		DrariRia.Bankverbindung _abwBankverbindung;

		[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual DrariRia.Bankverbindung AbwBankverbindung
		{
			get { return _abwBankverbindung; }
			set
			{
				if (!object.ReferenceEquals(_abwBankverbindung, value))
				{
					_abwBankverbindung = value;
					Changed = true;
					AbwBankverbindungId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("AbwBankverbindung"));
				}
			}
		}

		DrariRia.SepaMandat _abwSepaMandat;

		[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual DrariRia.SepaMandat AbwSepaMandat
		{
			get { return _abwSepaMandat; }
			set
			{
				if (!object.ReferenceEquals(_abwSepaMandat, value))
				{
					_abwSepaMandat = value;
					Changed = true;
					AbwSepaMandatId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("AbwSepaMandat"));
				}
			}
		}

		decimal _summeRechnungsbetrag;

		[Vallalia.ComponentModel.DisplayFormat("0.")]
		[System.ComponentModel.ReadOnly(true)]
		public virtual decimal SummeRechnungsbetrag
		{
			get { return _summeRechnungsbetrag; }
			// The internal setter lets only code in the same assembly write the sum; this class
			// does not compute it from any other value.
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

		LastschriftArten _abwLastschriftart;

		public virtual LastschriftArten AbwLastschriftart
		{
			get { return _abwLastschriftart; }
			set
			{
				if (_abwLastschriftart != value)
				{
					_abwLastschriftart = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("AbwLastschriftart"));
				}
			}
		}

		string _selektion;

		public virtual string Selektion
		{
			get { return _selektion; }
			set
			{
				if (_selektion != value)
				{
					_selektion = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Selektion"));
				}
			}
		}

		/// <summary>
		/// Only the MandantId setter clears this flag, when it detaches an object; no setter here
		/// sets it to true.
		/// </summary>
		bool _mandantLoaded;

		[Browsable(false)]
		public bool MandantLoaded
		{
			get { return _mandantLoaded; }
			set
			{
				_mandantLoaded = value;
			}
		}

		long _mandantId;

		public virtual long MandantId
		{
			// An attached object's Id is returned in preference to the stored one, so a stale
			// _mandantId never shows; with nothing attached, the Id may name an object that is not
			// loaded.
			get { return Mandant == null ? _mandantId : Mandant.Id; }
			set
			{
				if (_mandantId != value)
				{
					_mandantId = value;
					OnPropertyChanged("MandantId");
					Changed = true;

					// With Mandant.Id 3 and MandantId set to 8, _mandantId becomes 8. Mandant =
					// null then re-enters this setter with 0, so 8 has to be written back and
					// announced again. Setting the same Id twice does nothing because the outer
					// comparison fails.
					if (_mandant != null && _mandant.Id != value)
					{
						Mandant = null;
						_mandantLoaded = false;
						_mandantId = value; // war in der Zeile vorher auf 0 gesetzt worden
						OnPropertyChanged("MandantId");
					}
				}
			}
		}

		/// <summary>
		/// Fills object and Id directly, so Changed stays as it was and the Loaded flag is not
		/// touched; only "Mandant" can be announced, never "MandantId".
		/// </summary>
		protected internal void SetMandant(DrariRia.Mandant value, bool raisePropertyChanged)
		{
			_mandant = value;

			if (value == null)
			{
				_mandantId = 0;
			}
			else
			{
				_mandantId = value.Id;
			}

			if (raisePropertyChanged)
			{
				OnPropertyChanged("Mandant");
			}
		}

		bool _kontoLoaded;

		[Browsable(false)]
		public bool KontoLoaded
		{
			get { return _kontoLoaded; }
			set
			{
				_kontoLoaded = value;
			}
		}

		long _kontoId;

		public virtual long KontoId
		{
			// Same rule as MandantId: the attached Konto's Id wins over _kontoId.
			get { return Konto == null ? _kontoId : Konto.Id; }
			set
			{
				if (_kontoId != value)
				{
					_kontoId = value;
					OnPropertyChanged("KontoId");
					Changed = true;

					// Konto = null runs the Konto setter, which writes KontoId 0, so the requested
					// Id is restored afterwards and KontoId is announced up to three times.
					if (_konto != null && _konto.Id != value)
					{
						Konto = null;
						_kontoLoaded = false;
						_kontoId = value; // war in der Zeile vorher auf 0 gesetzt worden
						OnPropertyChanged("KontoId");
					}
				}
			}
		}

		protected internal void SetKonto(Konto value, bool raisePropertyChanged)
		{
			_konto = value;

			if (value == null)
			{
				_kontoId = 0;
			}
			else
			{
				_kontoId = value.Id;
			}

			if (raisePropertyChanged)
			{
				OnPropertyChanged("Konto");
			}
		}

		bool _abwBankverbindungLoaded;

		[Browsable(false)]
		public bool AbwBankverbindungLoaded
		{
			get { return _abwBankverbindungLoaded; }
			set
			{
				_abwBankverbindungLoaded = value;
			}
		}

		long _abwBankverbindungId;

		public virtual long AbwBankverbindungId
		{
			get { return AbwBankverbindung == null ? _abwBankverbindungId : AbwBankverbindung.Id; }
			set
			{
				if (_abwBankverbindungId != value)
				{
					_abwBankverbindungId = value;
					OnPropertyChanged("AbwBankverbindungId");
					Changed = true;

					// Clearing the optional reference writes Id 0 through the AbwBankverbindung
					// setter before the requested Id is restored, just as for Mandant.
					if (_abwBankverbindung != null && _abwBankverbindung.Id != value)
					{
						AbwBankverbindung = null;
						_abwBankverbindungLoaded = false;
						_abwBankverbindungId = value; // war in der Zeile vorher auf 0 gesetzt worden
						OnPropertyChanged("AbwBankverbindungId");
					}
				}
			}
		}

		/// <summary>
		/// Loads or detaches AbwBankverbindung without setting Changed; a null value leaves Id 0.
		/// </summary>
		protected internal void SetAbwBankverbindung(DrariRia.Bankverbindung value, bool raisePropertyChanged)
		{
			_abwBankverbindung = value;

			if (value == null)
			{
				_abwBankverbindungId = 0;
			}
			else
			{
				_abwBankverbindungId = value.Id;
			}

			if (raisePropertyChanged)
			{
				OnPropertyChanged("AbwBankverbindung");
			}
		}

		bool _abwSepaMandatLoaded;

		[Browsable(false)]
		public bool AbwSepaMandatLoaded
		{
			get { return _abwSepaMandatLoaded; }
			set
			{
				_abwSepaMandatLoaded = value;
			}
		}

		long _abwSepaMandatId;

		public virtual long AbwSepaMandatId
		{
			get { return AbwSepaMandat == null ? _abwSepaMandatId : AbwSepaMandat.Id; }
			set
			{
				if (_abwSepaMandatId != value)
				{
					_abwSepaMandatId = value;
					OnPropertyChanged("AbwSepaMandatId");
					Changed = true;

					// Same detach-and-restore sequence as for MandantId, applied to the
					// AbwSepaMandat pair.
					if (_abwSepaMandat != null && _abwSepaMandat.Id != value)
					{
						AbwSepaMandat = null;
						_abwSepaMandatLoaded = false;
						_abwSepaMandatId = value; // war in der Zeile vorher auf 0 gesetzt worden
						OnPropertyChanged("AbwSepaMandatId");
					}
				}
			}
		}

		protected internal void SetAbwSepaMandat(DrariRia.SepaMandat value, bool raisePropertyChanged)
		{
			_abwSepaMandat = value;

			if (value == null)
			{
				_abwSepaMandatId = 0;
			}
			else
			{
				_abwSepaMandatId = value.Id;
			}

			if (raisePropertyChanged)
			{
				OnPropertyChanged("AbwSepaMandat");
			}
		}

		public static bool BaseObjectEquals(OposBeleg x, OposBeleg y)
		{
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Returns true for the same reference and false when only one side is null. Otherwise it
		/// returns true only if each value matches or is skipped because ignoreProperty returns
		/// true for its name. The Id properties stand in for the references, and SummeOffen is not
		/// compared.
		/// </summary>
		public static bool BaseObjectEquals(OposBeleg x, OposBeleg y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (object.ReferenceEquals(x, y))
			{
				return true;
			}

			if (x == null || y == null)
			{
				return false;
			}

			if ((ignoreProperty != null && ignoreProperty("MandantId")) ||
				x.MandantId == y.MandantId)
			{
				if ((ignoreProperty != null && ignoreProperty("KontoId")) ||
					x.KontoId == y.KontoId)
				{
					// String == compares content ordinally, so null equals null but not "".
					if ((ignoreProperty != null && ignoreProperty("Belegnummer")) ||
						x.Belegnummer == y.Belegnummer)
					{
						if ((ignoreProperty != null && ignoreProperty("Bemerkung")) ||
							x.Bemerkung == y.Bemerkung)
						{
							if ((ignoreProperty != null && ignoreProperty("IsMahnsperre")) ||
								x.IsMahnsperre == y.IsMahnsperre)
							{
								if ((ignoreProperty != null && ignoreProperty("IsZahlungssperre")) ||
									x.IsZahlungssperre == y.IsZahlungssperre)
								{
									if ((ignoreProperty != null && ignoreProperty("AbwBankverbindungId")) ||
										x.AbwBankverbindungId == y.AbwBankverbindungId)
									{
										if ((ignoreProperty != null && ignoreProperty("AbwSepaMandatId")) ||
											x.AbwSepaMandatId == y.AbwSepaMandatId)
										{
											// Decimal == compares numeric value, so 10.0m and
											// 10.00m are equal here.
											if ((ignoreProperty != null && ignoreProperty("SummeRechnungsbetrag")) ||
												x.SummeRechnungsbetrag == y.SummeRechnungsbetrag)
											{
												if ((ignoreProperty != null && ignoreProperty("SummeZahlungsbetrag")) ||
													x.SummeZahlungsbetrag == y.SummeZahlungsbetrag)
												{
													if ((ignoreProperty != null && ignoreProperty("SummeSkontobetrag")) ||
														x.SummeSkontobetrag == y.SummeSkontobetrag)
													{
														if ((ignoreProperty != null && ignoreProperty("AbwLastschriftart")) ||
															x.AbwLastschriftart == y.AbwLastschriftart)
														{
															if ((ignoreProperty != null && ignoreProperty("Selektion")) ||
																x.Selektion == y.Selektion)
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
			}

			return false;
		}

		/// <summary>
		/// Computed on each read and never stored, so it is not announced, does not set Changed and
		/// is not part of BaseObjectEquals. For example, sums of 100, 60 and 2 give 38; payments
		/// above the Rechnungsbetrag make it negative.
		/// </summary>
		public decimal SummeOffen { get { return SummeRechnungsbetrag - SummeZahlungsbetrag - SummeSkontobetrag; } }
	}

	#endregion
}
