/*
 * Stores one change-tracked entity that links a Bundesanzeiger record to a BundesanzeigerPosition,
 * an optional Gliederung and Berichtsposition, and text, flag and sort fields. Bundesanzeiger,
 * Gliederung and Berichtsposition are each kept as an object plus a long Id with a Loaded flag,
 * and their setters keep the pair in step as in Bundesanzeiger. BaPosition has no Id, so it is
 * stored and compared as a plain value. BaseObjectEquals compares field by field, using keys for
 * the paired references.
 */
using System;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Drawing.Design;
using System.Runtime.CompilerServices;

using Vallalia.ComponentModel;

using Vallalia.Rechnungswesen;
using DrariRia;

namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// Class BundesanzeigerMandantGliederung
	/// 
	/// Entity: BundesanzeigerMandantGliederung
	/// </summary>
	[Serializable]
	public class BundesanzeigerMandantGliederung : BaseObject
	{ 
		#region private members

		private Bundesanzeiger _bundesanzeiger;

		/// <summary>
		/// Has no Id or Loaded companion. Its setter neither syncs a key nor detaches anything.
		/// </summary>
		private BundesanzeigerPosition _baPosition;

		private GliederungBase _gliederung;

		private GliederungPosBase _berichtsposition;

		private String _freitextelement;

		private Boolean _berichtet;

		private Int16 _sortIndex;

		private String _berichtsteilueberschrift;

		/// <summary>
		/// Backing keys for the three paired references. A key stands in for its object when none
		/// is attached and is 0 when the reference is null.
		/// </summary>
		private bool _bundesanzeigerLoaded; 
		private long _bundesanzeigerId;
		private bool _gliederungLoaded; 
		private long _gliederungId;
		private bool _berichtspositionLoaded; 
		private long _berichtspositionId;

		#endregion
	    
        #region public members


		/// <summary>
		/// All references start null, keys 0, Berichtet false and SortIndex 0.
		/// </summary>
		public BundesanzeigerMandantGliederung()
		{
		}

		[@RequiredAttribute(true)]
		[OnReferredDeletedAttribute(DeleteReferrerAction.Cascade)]
		[DefaultValue((String)null)]
		public virtual Bundesanzeiger Bundesanzeiger
		{
			get { return _bundesanzeiger; } 
			set
			{
				// Equal values are ignored. Otherwise the field is written before the key sync, so
				// the BundesanzeigerId setter sees the new object and does not detach it.
				if (_bundesanzeiger != value)
				{
					_bundesanzeiger = value;
					
					this.Changed = true;
					
					// Null maps to key 0, so clearing the reference also clears the key.
					this.BundesanzeigerId = value != null ? value.Id : 0;
					
					OnPropertyChanged(new PropertyChangedEventArgs("Bundesanzeiger"));
					
				}
			}
		}

		/// <summary>
		/// Unlike the other references, this one only marks Changed and raises its own event.
		/// </summary>
		[@RequiredAttribute(true)]
		public virtual BundesanzeigerPosition BaPosition
		{
			get { return _baPosition; } 
			set
			{
				if (_baPosition != value)
				{
					_baPosition = value;
					
					this.Changed = true;
					
					OnPropertyChanged(new PropertyChangedEventArgs("BaPosition"));
					
				}
			}
		}

		/// <summary>
		/// No Required attribute, so null is a normal state here; it maps to GliederungId 0.
		/// </summary>
		[OnReferredDeletedAttribute(DeleteReferrerAction.SetNull)]
		[DefaultValue((String)null)]
		public virtual GliederungBase Gliederung
		{
			get { return _gliederung; } 
			set
			{
				if (_gliederung != value)
				{
					_gliederung = value;
					
					this.Changed = true;
					
					this.GliederungId = value != null ? value.Id : 0;
					
					OnPropertyChanged(new PropertyChangedEventArgs("Gliederung"));
					
				}
			}
		}

		[OnReferredDeletedAttribute(DeleteReferrerAction.SetNull)]
		[DefaultValue((String)null)]
		public virtual GliederungPosBase Berichtsposition
		{
			get { return _berichtsposition; } 
			set
			{
				if (_berichtsposition != value)
				{
					_berichtsposition = value;
					
					this.Changed = true;
					
					this.BerichtspositionId = value != null ? value.Id : 0;
					
					OnPropertyChanged(new PropertyChangedEventArgs("Berichtsposition"));
					
				}
			}
		}

		public virtual String Freitextelement
		{
			get { return _freitextelement; } 
			set
			{
				if (_freitextelement != value)
				{
					_freitextelement = value;
					
					this.Changed = true;
					
					OnPropertyChanged(new PropertyChangedEventArgs("Freitextelement"));
					
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual Boolean Berichtet
		{
			get { return _berichtet; } 
			set
			{
				if (_berichtet != value)
				{
					_berichtet = value;
					
					this.Changed = true;
					
					OnPropertyChanged(new PropertyChangedEventArgs("Berichtet"));
					
				}
			}
		}

		/// <summary>
		/// Any Int16 from -32768 to 32767 is accepted. Equal values are ignored by the guard.
		/// </summary>
		[DisplayFormatAttribute("0.")]
		public virtual Int16 SortIndex
		{
			get { return _sortIndex; } 
			set
			{
				if (_sortIndex != value)
				{
					_sortIndex = value;
					
					this.Changed = true;
					
					OnPropertyChanged(new PropertyChangedEventArgs("SortIndex"));
					
				}
			}
		}

		public virtual String Berichtsteilueberschrift
		{
			get { return _berichtsteilueberschrift; } 
			set
			{
				if (_berichtsteilueberschrift != value)
				{
					_berichtsteilueberschrift = value;
					
					this.Changed = true;
					
					OnPropertyChanged(new PropertyChangedEventArgs("Berichtsteilueberschrift"));
					
				}
			}
		}

		[System.ComponentModel.Browsable(false)]
		public Boolean BundesanzeigerLoaded
		{
			get { return _bundesanzeigerLoaded; }
			set { _bundesanzeigerLoaded = value; }
		}

		public virtual long BundesanzeigerId
		{
			// Returns the attached record's Id when one is set, otherwise the stored key.
			get { return this.Bundesanzeiger?.Id ?? _bundesanzeigerId; }
			set
			{
				if (_bundesanzeigerId == value)
				{
					return;
				}

				_bundesanzeigerId = value;
				OnPropertyChanged("BundesanzeigerId");
				
				this.Changed = true;
				
				// A new key that differs from the attached record's Id detaches it. Example:
				// record Id 3 attached, key set to 8. The nested Bundesanzeiger = null zeroes the
				// key, and the next line puts 8 back.
				if (_bundesanzeiger != null && _bundesanzeiger.Id != value)
				{
					this.Bundesanzeiger = null;
					this._bundesanzeigerLoaded = false;
					_bundesanzeigerId = value;
					OnPropertyChanged("BundesanzeigerId");
				}
			}
		}
		
		/// <summary>
		/// Writes object and key directly (null gives 0), leaves Changed and BundesanzeigerLoaded
		/// untouched, and raises "Bundesanzeiger" only on request.
		/// </summary>
		protected internal void SetBundesanzeiger(Bundesanzeiger value, bool raisePropertyChanged)
		{
			_bundesanzeiger= value;
			if (value == null)
			{	
				_bundesanzeigerId = 0;
			}
			else
			{
				
				_bundesanzeigerId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("Bundesanzeiger");
			}
		}

		[System.ComponentModel.Browsable(false)]
		public Boolean GliederungLoaded
		{
			get { return _gliederungLoaded; }
			set { _gliederungLoaded = value; }
		}

		/// <summary>
		/// Same object/key scheme as BundesanzeigerId, applied to Gliederung.
		/// </summary>
		public virtual long GliederungId
		{
			get { return this.Gliederung?.Id ?? _gliederungId; }
			set
			{
				if (_gliederungId == value)
				{
					return;
				}

				_gliederungId = value;
				OnPropertyChanged("GliederungId");
				
				this.Changed = true;
				
				if (_gliederung != null && _gliederung.Id != value)
				{
					this.Gliederung = null;
					this._gliederungLoaded = false;
					_gliederungId = value;
					OnPropertyChanged("GliederungId");
				}
			}
		}
		
		/// <summary>
		/// Direct write of Gliederung and its key, without the equality guard or Changed.
		/// </summary>
		protected internal void SetGliederung(GliederungBase value, bool raisePropertyChanged)
		{
			_gliederung= value;
			if (value == null)
			{	
				_gliederungId = 0;
			}
			else
			{
				
				_gliederungId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("Gliederung");
			}
		}

		[System.ComponentModel.Browsable(false)]
		public Boolean BerichtspositionLoaded
		{
			get { return _berichtspositionLoaded; }
			set { _berichtspositionLoaded = value; }
		}

		/// <summary>
		/// Same object/key scheme as BundesanzeigerId, applied to Berichtsposition.
		/// </summary>
		public virtual long BerichtspositionId
		{
			get { return Berichtsposition?.Id ?? _berichtspositionId; }
			set
			{
				if (_berichtspositionId == value)
				{
					return;
				}

				_berichtspositionId = value;
				OnPropertyChanged("BerichtspositionId");
				
				this.Changed = true;
				
				if (_berichtsposition != null && _berichtsposition.Id != value)
				{
					this.Berichtsposition = null;
					this._berichtspositionLoaded = false;
					_berichtspositionId = value;
					OnPropertyChanged("BerichtspositionId");
				}
			}
		}
		
		/// <summary>
		/// Direct write of Berichtsposition and its key, without the equality guard or Changed.
		/// </summary>
		protected internal void SetBerichtsposition(GliederungPosBase value, bool raisePropertyChanged)
		{
			_berichtsposition= value;
			if (value == null)
			{	
				_berichtspositionId = 0;
			}
			else
			{
				
				_berichtspositionId = value.Id;
			}
			if (raisePropertyChanged)
			{
				OnPropertyChanged("Berichtsposition");
			}
		}
	

		/// <summary>
		/// Returns true if the two given instances of BundesanzeigerMandantGliederung
		/// are semantically equal.
		/// </summary>
		/// <param name="x">first BundesanzeigerMandantGliederung instance</param>
		/// <param name="y">second BundesanzeigerMandantGliederung instance</param>
		public static bool BaseObjectEquals(BundesanzeigerMandantGliederung x, BundesanzeigerMandantGliederung y)
		{
			// Compares every listed property, with no ignore predicate.
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Returns true if the two given instances of BundesanzeigerMandantGliederung
		/// are semantically equal.
		/// If the parameter ignoreProperty is specified, the values of each property
		/// it accepts will not be compared and will be assumed as "equal".
		/// </summary>
		/// <param name="x">first BundesanzeigerMandantGliederung instance</param>
		/// <param name="y">second BundesanzeigerMandantGliederung instance</param>
		/// <param name="treatNullAndEmptyArrayAsEqual">
		/// Default is <b>true</b>.
		/// </param>
		/// <param name="ignoreProperty">selects the properties that are not compared</param>
		public static bool BaseObjectEquals(BundesanzeigerMandantGliederung x, BundesanzeigerMandantGliederung y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// The same instance or two nulls is equal; exactly one null is unequal.
			if (object.ReferenceEquals(x, y))
				return true;
			if ((null == x) || (null == y))
				return false;
			// Compared by key, so an attached record and a bare key with the same value match.
			if ((null == ignoreProperty || !ignoreProperty("BundesanzeigerId")) && (x.BundesanzeigerId != y.BundesanzeigerId))
				return false;
			// Compared with != on the value itself, since there is no key for this reference.
			if ((null == ignoreProperty || !ignoreProperty("BaPosition")) && (x.BaPosition != y.BaPosition))
				return false;
			if ((null == ignoreProperty || !ignoreProperty("GliederungId")) && (x.GliederungId != y.GliederungId))
				return false;
			if ((null == ignoreProperty || !ignoreProperty("BerichtspositionId")) && (x.BerichtspositionId != y.BerichtspositionId))
				return false;
			// Ordinal string comparison: null and "" are unequal.
			if ((null == ignoreProperty || !ignoreProperty("Freitextelement")) && (x.Freitextelement != y.Freitextelement))
				return false;
			if ((null == ignoreProperty || !ignoreProperty("Berichtet")) && (x.Berichtet != y.Berichtet))
				return false;
			if ((null == ignoreProperty || !ignoreProperty("SortIndex")) && (x.SortIndex != y.SortIndex))
				return false;
			if ((null == ignoreProperty || !ignoreProperty("Berichtsteilueberschrift")) && (x.Berichtsteilueberschrift != y.Berichtsteilueberschrift))
				return false;
			// Reached only when all compared fields matched. The instances' own Id, Changed and
			// the Loaded flags are never checked.
			return true;
		}
		#endregion
	}
}
