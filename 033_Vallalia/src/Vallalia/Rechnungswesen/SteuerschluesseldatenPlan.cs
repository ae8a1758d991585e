/*
 * Holds one record that links a Steuerschluesseldaten entry and a Kontenplan with a Steuerbereich,
 * a label, two decimal rates and five optional Konto references. Each reference is kept twice, as
 * the loaded object and as a long id, and paired setters keep the two in step. Setting an object
 * writes its Id through the id property, and setting an id that differs from the loaded object's
 * Id drops the object but keeps the id. The value and reference setters act only on a changed
 * value, then set Changed and raise PropertyChanged. The SetX helpers write both fields directly,
 * and BaseObjectEquals compares two records property by property, with references compared by id.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using Vallalia.Rechnungswesen;

namespace Vallalia.Rechnungswesen
{
	[Serializable()]
	[ArchivStammsatz]
	public class SteuerschluesseldatenPlan : BaseObject, ISteuerschluesseldaten
	{
		/// <summary>
		/// Loaded Daten object; while it is null, DatenId falls back to _datenId.
		/// </summary>
		private Steuerschluesseldaten _daten;
		private Kontenplan _kontenplan;
		private Steuerbereiche _steuerbereich;
		private string _bezeichnung;
		private decimal _steuersatz;
		private decimal _steuersatzRed;
		private Konto _kontoFaellig;
		private Konto _kontoNichtFaellig;
		private Konto _kontoVST;
		private Konto _kontoUST;
		private Konto _kontoSkonti;
		/// <summary>
		/// The Loaded flags are only stored here; the id setters reset them to false when they drop
		/// a mismatching object, and nothing in this class sets them to true.
		/// </summary>
		private bool _datenLoaded;
		/// <summary>
		/// Stored id of the Daten record, 0 when none is assigned; it is kept even when the object
		/// itself is not loaded.
		/// </summary>
		private long _datenId;
		private bool _kontenplanLoaded;
		private long _kontenplanId;
		private bool _kontoFaelligLoaded;
		private long _kontoFaelligId;
		private bool _kontoNichtFaelligLoaded;
		private long _kontoNichtFaelligId;
		private bool _kontoVSTLoaded;
		private long _kontoVSTId;
		private bool _kontoUSTLoaded;
		private long _kontoUSTId;
		private bool _kontoSkontiLoaded;
		private long _kontoSkontiId;

		#region Constructors

		public SteuerschluesseldatenPlan()
		{
		}

		#endregion

		#region Public Properties

		[Required(true), OnReferredDeleted(DeleteReferrerAction.Cascade), DefaultValue(null)]
		public virtual Steuerschluesseldaten Daten
		{
			get
			{
				return _daten;
			}
			set
			{
				// Reference comparison, so assigning a different instance with the same Id still
				// counts as a change.
				if(!object.ReferenceEquals(this._daten, value))
				{
					// The field must be assigned before DatenId is set, because the id setter
					// checks _daten. With the new object already in place its Id matches and
					// nothing is dropped. With the old object still there, the id setter would see
					// a mismatch and clear the reference again.
					_daten = value;
					Changed = true;
					// Goes through the DatenId setter, which sets Changed and raises "DatenId"
					// when the id differs; null maps to id 0.
					DatenId = ((value != null)?value.Id:0);
					OnPropertyChanged(new PropertyChangedEventArgs("Daten"));
				}
			}
		}

		[Required(true), OnReferredDeleted(DeleteReferrerAction.Cascade), DefaultValue(null)]
		public virtual Kontenplan Kontenplan
		{
			get
			{
				return _kontenplan;
			}
			set
			{
				if(!object.ReferenceEquals(this._kontenplan, value))
				{
					_kontenplan = value;
					Changed = true;
					KontenplanId = ((value != null)?value.Id:0);
					OnPropertyChanged(new PropertyChangedEventArgs("Kontenplan"));
				}
			}
		}

		[Required(true)]
		public virtual Steuerbereiche Steuerbereich
		{
			get
			{
				return _steuerbereich;
			}
			set
			{
				if(this._steuerbereich != value)
				{
					_steuerbereich = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Steuerbereich"));
				}
			}
		}

		public virtual string Bezeichnung
		{
			get
			{
				return _bezeichnung;
			}
			set
			{
				// String inequality compares content, so assigning an equal string from another
				// instance raises nothing.
				if(this._bezeichnung != value)
				{
					_bezeichnung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
				}
			}
		}

		[DisplayFormat("N2")]
		public virtual decimal Steuersatz
		{
			get
			{
				return _steuersatz;
			}
			set
			{
				// Decimal comparison is numeric, so 19.0 and 19.00 count as equal; nothing is
				// raised and the old scale stays stored.
				if(this._steuersatz != value)
				{
					_steuersatz = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Steuersatz"));
				}
			}
		}

		[DisplayName("Steuersatz Reduzierung")]
		[DisplayFormat("N2")]
		public virtual decimal SteuersatzRed
		{
			get
			{
				return _steuersatzRed;
			}
			set
			{
				if(this._steuersatzRed != value)
				{
					_steuersatzRed = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("SteuersatzRed"));
				}
			}
		}

		[DisplayName("Konto fällige Steuer")]
		[OnReferredDeleted(DeleteReferrerAction.SetNull), DefaultValue(null)]
		public virtual Konto KontoFaellig
		{
			get
			{
				return _kontoFaellig;
			}
			set
			{
				// Same ordering as in Daten: the field is set before KontoFaelligId so that the id
				// setter finds a matching object.
				if(!object.ReferenceEquals(this._kontoFaellig, value))
				{
					_kontoFaellig = value;
					Changed = true;
					KontoFaelligId = ((value != null)?value.Id:0);
					OnPropertyChanged(new PropertyChangedEventArgs("KontoFaellig"));
				}
			}
		}

		[DisplayName("Konto nicht fällige Steuer")]
		[OnReferredDeleted(DeleteReferrerAction.SetNull), DefaultValue(null)]
		public virtual Konto KontoNichtFaellig
		{
			get
			{
				return _kontoNichtFaellig;
			}
			set
			{
				if(!object.ReferenceEquals(this._kontoNichtFaellig, value))
				{
					_kontoNichtFaellig = value;
					Changed = true;
					KontoNichtFaelligId = ((value != null)?value.Id:0);
					OnPropertyChanged(new PropertyChangedEventArgs("KontoNichtFaellig"));
				}
			}
		}

		[DisplayName("Konto EU Vorsteuer")]
		[OnReferredDeleted(DeleteReferrerAction.SetNull), DefaultValue(null)]
		public virtual Konto KontoVST
		{
			get
			{
				return _kontoVST;
			}
			set
			{
				if(!object.ReferenceEquals(this._kontoVST, value))
				{
					_kontoVST = value;
					Changed = true;
					KontoVSTId = ((value != null)?value.Id:0);
					OnPropertyChanged(new PropertyChangedEventArgs("KontoVST"));
				}
			}
		}

		[DisplayName("Konto EU Umsatzsteuer")]
		[OnReferredDeleted(DeleteReferrerAction.SetNull), DefaultValue(null)]
		public virtual Konto KontoUST
		{
			get
			{
				return _kontoUST;
			}
			set
			{
				if(!object.ReferenceEquals(this._kontoUST, value))
				{
					_kontoUST = value;
					Changed = true;
					KontoUSTId = ((value != null)?value.Id:0);
					OnPropertyChanged(new PropertyChangedEventArgs("KontoUST"));
				}
			}
		}

		[DisplayName("Konto Skonti")]
		[OnReferredDeleted(DeleteReferrerAction.SetNull), DefaultValue(null)]
		public virtual Konto KontoSkonti
		{
			get
			{
				return _kontoSkonti;
			}
			set
			{
				if(!object.ReferenceEquals(this._kontoSkonti, value))
				{
					_kontoSkonti = value;
					Changed = true;
					KontoSkontiId = ((value != null)?value.Id:0);
					OnPropertyChanged(new PropertyChangedEventArgs("KontoSkonti"));
				}
			}
		}

		/// <summary>
		/// Browsable(false) hides this flag from property browsers that honour
		/// System.ComponentModel attributes.
		/// </summary>
		[Browsable(false)]
		public bool DatenLoaded
		{
			get
			{
				return _datenLoaded;
			}
			set
			{
				_datenLoaded = value;
			}
		}

		public virtual long DatenId
		{
			get
			{
				// A loaded object's own Id wins over _datenId, so a change of that object's Id
				// shows here without any setter in this class running.
				return ((Daten == null)?_datenId:Daten.Id);
			}
			set
			{
				// Compares against the stored field, not the getter, so the set is skipped only
				// when _datenId already holds the value.
				if(_datenId != value)
				{
					_datenId = value;
					OnPropertyChanged("DatenId");
					Changed = true;
					// Example: Daten has Id 5 and DatenId is set to 7. _datenId becomes 7, and
					// since 5 differs, Daten = null runs; its nested DatenId = 0 resets _datenId
					// to 0. The following lines therefore mark the object unloaded, write 7 back
					// and raise "DatenId" a second time.
					if(_daten != null && _daten.Id != value)
					{
						this.Daten = null;
						_datenLoaded = false;
						_datenId = value;
						OnPropertyChanged("DatenId");
					}
				}
			}
		}

		/// <summary>
		/// Writes object and id directly, with no change check. It does not set Changed or touch
		/// DatenLoaded, and the optional event names only "Daten", never "DatenId".
		/// </summary>
		protected internal void SetDaten(Steuerschluesseldaten value, bool raisePropertyChanged)
		{
			_daten = value;
			if(value == null)
			{
				_datenId = 0;
			}
			else
			{
				_datenId = value.Id;
			}
			if(raisePropertyChanged)
			{
				OnPropertyChanged("Daten");
			}
		}

		[Browsable(false)]
		public bool KontenplanLoaded
		{
			get
			{
				return _kontenplanLoaded;
			}
			set
			{
				_kontenplanLoaded = value;
			}
		}

		public virtual long KontenplanId
		{
			get
			{
				// Same pattern as DatenId: a loaded Kontenplan's Id takes precedence over the
				// stored id.
				return ((this.Kontenplan == null)?_kontenplanId:this.Kontenplan.Id);
			}
			set
			{
				if(_kontenplanId != value)
				{
					_kontenplanId = value;
					OnPropertyChanged("KontenplanId");
					Changed = true;
					// A mismatch clears Kontenplan, whose setter zeroes the id, so the requested
					// id is written back afterwards.
					if(_kontenplan != null && _kontenplan.Id != value)
					{
						this.Kontenplan = null;
						_kontenplanLoaded = false;
						_kontenplanId = value;
						OnPropertyChanged("KontenplanId");
					}
				}
			}
		}

		/// <summary>
		/// Like SetDaten, this skips Changed and the loaded flag.
		/// </summary>
		protected internal void SetKontenplan(Kontenplan value, bool raisePropertyChanged)
		{
			_kontenplan = value;
			if(value == null)
			{
				_kontenplanId = 0;
			}
			else
			{
				_kontenplanId = value.Id;
			}
			if(raisePropertyChanged)
			{
				OnPropertyChanged("Kontenplan");
			}
		}

		[Browsable(false)]
		public bool KontoFaelligLoaded
		{
			get
			{
				return _kontoFaelligLoaded;
			}
			set
			{
				_kontoFaelligLoaded = value;
			}
		}

		public virtual long KontoFaelligId
		{
			get
			{
				// When KontoFaellig is loaded with Id 12 and the stored id is already 12, setting
				// 12 does nothing; setting 13 drops the object as traced for DatenId.
				return ((KontoFaellig == null)?_kontoFaelligId:KontoFaellig.Id);
			}
			set
			{
				if(_kontoFaelligId != value)
				{
					_kontoFaelligId = value;
					OnPropertyChanged("KontoFaelligId");
					Changed = true;
					if(_kontoFaellig != null && _kontoFaellig.Id != value)
					{
						KontoFaellig = null;
						_kontoFaelligLoaded = false;
						_kontoFaelligId = value;
						OnPropertyChanged("KontoFaelligId");
					}
				}
			}
		}

		/// <summary>
		/// Direct write of object and id without Changed; null stores id 0.
		/// </summary>
		protected internal void SetKontoFaellig(Konto value, bool raisePropertyChanged)
		{
			_kontoFaellig = value;
			if(value == null)
			{
				_kontoFaelligId = 0;
			}
			else
			{
				_kontoFaelligId = value.Id;
			}
			if(raisePropertyChanged)
			{
				OnPropertyChanged("KontoFaellig");
			}
		}

		[Browsable(false)]
		public bool KontoNichtFaelligLoaded
		{
			get
			{
				return _kontoNichtFaelligLoaded;
			}
			set
			{
				_kontoNichtFaelligLoaded = value;
			}
		}

		public virtual long KontoNichtFaelligId
		{
			get
			{
				return ((KontoNichtFaellig == null)?_kontoNichtFaelligId:KontoNichtFaellig.Id);
			}
			set
			{
				if(_kontoNichtFaelligId != value)
				{
					_kontoNichtFaelligId = value;
					OnPropertyChanged("KontoNichtFaelligId");
					Changed = true;
					if(_kontoNichtFaellig != null && _kontoNichtFaellig.Id != value)
					{
						// Goes through the property setter, so KontoNichtFaelligId is briefly set
						// to 0 before the next lines restore the requested value.
						KontoNichtFaellig = null;
						_kontoNichtFaelligLoaded = false;
						_kontoNichtFaelligId = value;
						OnPropertyChanged("KontoNichtFaelligId");
					}
				}
			}
		}

		protected internal void SetKontoNichtFaellig(Konto value, bool raisePropertyChanged)
		{
			_kontoNichtFaellig = value;
			if(value == null)
			{
				_kontoNichtFaelligId = 0;
			}
			else
			{
				_kontoNichtFaelligId = value.Id;
			}
			if(raisePropertyChanged)
			{
				OnPropertyChanged("KontoNichtFaellig");
			}
		}

		[Browsable(false)]
		public bool KontoVSTLoaded
		{
			get
			{
				return _kontoVSTLoaded;
			}
			set
			{
				_kontoVSTLoaded = value;
			}
		}

		public virtual long KontoVSTId
		{
			get
			{
				return ((KontoVST == null)?_kontoVSTId:KontoVST.Id);
			}
			set
			{
				if(_kontoVSTId != value)
				{
					_kontoVSTId = value;
					OnPropertyChanged("KontoVSTId");
					Changed = true;
					if(_kontoVST != null && _kontoVST.Id != value)
					{
						// Same drop-and-restore sequence as for Daten, applied to the EU Vorsteuer
						// account.
						KontoVST = null;
						_kontoVSTLoaded = false;
						_kontoVSTId = value;
						OnPropertyChanged("KontoVSTId");
					}
				}
			}
		}

		protected internal void SetKontoVST(Konto value, bool raisePropertyChanged)
		{
			_kontoVST = value;
			if(value == null)
			{
				_kontoVSTId = 0;
			}
			else
			{
				_kontoVSTId = value.Id;
			}
			if(raisePropertyChanged)
			{
				OnPropertyChanged("KontoVST");
			}
		}

		[Browsable(false)]
		public bool KontoUSTLoaded
		{
			get
			{
				return _kontoUSTLoaded;
			}
			set
			{
				_kontoUSTLoaded = value;
			}
		}

		public virtual long KontoUSTId
		{
			get
			{
				return ((KontoUST == null)?_kontoUSTId:KontoUST.Id);
			}
			set
			{
				if(_kontoUSTId != value)
				{
					_kontoUSTId = value;
					OnPropertyChanged("KontoUSTId");
					Changed = true;
					if(_kontoUST != null && _kontoUST.Id != value)
					{
						// Same drop-and-restore sequence, applied to the EU Umsatzsteuer account.
						KontoUST = null;
						_kontoUSTLoaded = false;
						_kontoUSTId = value;
						OnPropertyChanged("KontoUSTId");
					}
				}
			}
		}

		protected internal void SetKontoUST(Konto value, bool raisePropertyChanged)
		{
			_kontoUST = value;
			if(value == null)
			{
				_kontoUSTId = 0;
			}
			else
			{
				_kontoUSTId = value.Id;
			}
			if(raisePropertyChanged)
			{
				OnPropertyChanged("KontoUST");
			}
		}

		[Browsable(false)]
		public bool KontoSkontiLoaded
		{
			get
			{
				return _kontoSkontiLoaded;
			}
			set
			{
				_kontoSkontiLoaded = value;
			}
		}

		public virtual long KontoSkontiId
		{
			get
			{
				return ((KontoSkonti == null)?_kontoSkontiId:KontoSkonti.Id);
			}
			set
			{
				if(_kontoSkontiId != value)
				{
					_kontoSkontiId = value;
					OnPropertyChanged("KontoSkontiId");
					Changed = true;
					if(_kontoSkonti != null && _kontoSkonti.Id != value)
					{
						// Same drop-and-restore sequence, applied to the Skonti account.
						KontoSkonti = null;
						_kontoSkontiLoaded = false;
						_kontoSkontiId = value;
						OnPropertyChanged("KontoSkontiId");
					}
				}
			}
		}

		/// <summary>
		/// Direct write like the other SetX helpers, raising only "KontoSkonti" on request.
		/// </summary>
		protected internal void SetKontoSkonti(Konto value, bool raisePropertyChanged)
		{
			_kontoSkonti = value;
			if(value == null)
			{
				_kontoSkontiId = 0;
			}
			else
			{
				_kontoSkontiId = value.Id;
			}
			if(raisePropertyChanged)
			{
				OnPropertyChanged("KontoSkonti");
			}
		}

		public static bool BaseObjectEquals(SteuerschluesseldatenPlan x, SteuerschluesseldatenPlan y)
		{
			// Passes true and no predicate, so every one of the compared properties counts.
			return BaseObjectEquals(x, y, true);
		}
		public static bool BaseObjectEquals(SteuerschluesseldatenPlan x, SteuerschluesseldatenPlan y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
		{
			// This is true for the same instance and also when both arguments are null.
			if (object.ReferenceEquals(x, y))
			{
				return true;
			}
			if (x == null || y == null)
			{
				return false;
			}
			// && binds tighter than ||, so each test reads as "ignored, or equal". References are
			// compared through their ids: x with a loaded Daten of Id 5 equals y that holds only
			// _datenId 5. The first failing test falls through to false.
			if ((ignoreProperty != null && ignoreProperty("DatenId") || x.DatenId == y.DatenId))
			{
				if ((ignoreProperty != null && ignoreProperty("KontenplanId") || x.KontenplanId == y.KontenplanId))
				{
					if ((ignoreProperty != null && ignoreProperty("Steuerbereich") || x.Steuerbereich == y.Steuerbereich))
					{
						// String == compares content; two nulls are equal, but null and an empty
						// string are not.
						if ((ignoreProperty != null && ignoreProperty("Bezeichnung") || x.Bezeichnung == y.Bezeichnung))
						{
							// Numeric decimal comparison, so differing scales such as 7.0 and 7.00
							// still match.
							if ((ignoreProperty != null && ignoreProperty("Steuersatz") || x.Steuersatz == y.Steuersatz))
							{
								if ((ignoreProperty != null && ignoreProperty("SteuersatzRed") || x.SteuersatzRed == y.SteuersatzRed))
								{
									if ((ignoreProperty != null && ignoreProperty("KontoFaelligId") || x.KontoFaelligId == y.KontoFaelligId))
									{
										if ((ignoreProperty != null && ignoreProperty("KontoNichtFaelligId") || x.KontoNichtFaelligId == y.KontoNichtFaelligId))
										{
											if ((ignoreProperty != null && ignoreProperty("KontoVSTId") || x.KontoVSTId == y.KontoVSTId))
											{
												if ((ignoreProperty != null && ignoreProperty("KontoUSTId") || x.KontoUSTId == y.KontoUSTId))
												{
													if ((ignoreProperty != null && ignoreProperty("KontoSkontiId") || x.KontoSkontiId == y.KontoSkontiId))
													{
														// Reached only after all eleven properties were
														// equal or ignored.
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
			return false;
		}
		#endregion
	}
}
