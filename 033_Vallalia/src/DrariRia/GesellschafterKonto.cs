/*
 * Holds one account record that ties a Gesellschafter object to a Sachkonto and a Kontoart. Each
 * reference is kept both as an attached object and as a numeric foreign key. The object setters
 * push the new Id into the matching key property, and the key setters drop an attached object
 * whose Id no longer matches, so the two views stay in step. Every real change sets Changed and
 * raises PropertyChanged, while SetGesellschafter and SetSachkonto assign both views without
 * setting Changed. The static BaseObjectEquals compares records by their keys and Kontoart.
 */
using System;

using System.Security.Permissions;
using System.Xml.Serialization;

using System.ComponentModel;
using Vallalia;

namespace DrariRia
{
	/// <summary>
	/// Repräsentiert ein Gesellschafterverrechnungskonto.
	/// </summary>
	[Serializable()]
	public class GesellschafterKonto : BaseObject
	{
		/// <summary>
		/// Attached Gesellschafter object; while it is set, GesellschafterId reads its Id instead
		/// of _gesellschafterId.
		/// </summary>
		private GesellschafterBase _gesellschafter;
		private GesellschafterKontoart _kontoart;
		private Vallalia.Rechnungswesen.Sachkonto _sachkonto;
		
		public GesellschafterKonto() : base()
		{
		}
		
		#region Properties

		[Vallalia.ComponentModel.OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual DrariRia.GesellschafterBase Gesellschafter
		{
			get {return _gesellschafter;}
			set
			{
				// Skipping equal values stops a repeated assignment from marking the record as
				// changed or raising events.
				if(_gesellschafter != value)
				{
					_gesellschafter = value;
					this.Changed = true;
					
					// Runs after the field is assigned, so inside the GesellschafterId setter the
					// attached Id already matches and the object is not dropped again; null maps
					// to key 0.
					GesellschafterId = (value != null) ? value.Id : 0;

					OnPropertyChanged("Gesellschafter");
				}
			}
		}
		
		public virtual Vallalia.GesellschafterKontoart Kontoart
		{
			get {return _kontoart;}
			set
			{
				if(_kontoart != value)
				{
					_kontoart = value;
					this.Changed = true;
					
					OnPropertyChanged("Kontoart");
				}
			}
		}
		
		[Vallalia.ComponentModel.OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual Vallalia.Rechnungswesen.Sachkonto Sachkonto
		{
			get {return _sachkonto;}
			set
			{
				if(_sachkonto != value)
				{
					_sachkonto = value;
					this.Changed = true;
					
					SachkontoId = (value != null) ? value.Id : 0;

					OnPropertyChanged("Sachkonto");
				}
			}
		}
		
		#endregion Properties

	#region LazyReferrers

		///<summary>
		/// A true/false indicator of whether the object State is actually attached to the associated field or just a
		///  concept. Needed for our recursive read and write capabilities.
		///</summary>
		[System.ComponentModel.Browsable(false)]
		public bool GesellschafterLoaded
		{
			get {return _gesellschafterLoaded;}
			set
			{
				_gesellschafterLoaded = value;
			}
		}
		
		private bool _gesellschafterLoaded;
		
		/// <summary>
		/// ForeignKeyProperty
		/// </summary>
		public virtual long GesellschafterId
		{
			get {
				// An attached object wins over the stored key, so an Id the object receives later
				// still shows here.
				if(_gesellschafter != null)
				{
					return _gesellschafter.Id;
				}
				else
				{
					return _gesellschafterId;
				}
			}
			set {
				if(_gesellschafterId == value)
				{
					return;
				}
				
				_gesellschafterId = value;
				OnPropertyChanged("GesellschafterId");
				this.Changed = true;
				
				// Example: the attached Gesellschafter has Id 5 and 7 is assigned. Setting
				// Gesellschafter to null re-enters this setter with 0 and overwrites
				// _gesellschafterId, so the next lines put 7 back, clear the Loaded flag and raise
				// the event again.
				if(_gesellschafter != null && _gesellschafter.Id != value)
				{
                    Gesellschafter = null;

					_gesellschafterLoaded = false;
					_gesellschafterId = value;
					OnPropertyChanged("GesellschafterId");
				}
			}
		}
		
		private long _gesellschafterId;
		
		/// <summary>
		/// ReadOnly, Internal setter for _gesellschafter
		/// </summary>
		protected internal void SetGesellschafter(DrariRia.GesellschafterBase value, bool raisePropertyChanged)
		{
			// Unlike the Gesellschafter property, there is no equality check and no Changed flag,
			// and GesellschafterLoaded keeps its value.
			_gesellschafter = value;

			if(value == null)
			{
				_gesellschafterId = 0;
			}
			else
			{
				_gesellschafterId = value.Id;
			}
	
			if(raisePropertyChanged)
			{
				OnPropertyChanged("Gesellschafter");
			}
		}

		///<summary>
		/// A true/false indicator of whether the object State is actually attached to the associated field or just a
		///  concept. Needed for our recursive read and write capabilities.
		///</summary>
		[System.ComponentModel.Browsable(false)]
		public bool SachkontoLoaded
		{
			get {return _sachkontoLoaded;}
			set
			{
				_sachkontoLoaded = value;
			}
		}
		
		private bool _sachkontoLoaded;
		
		/// <summary>
		/// ForeignKeyProperty
		/// </summary>
		public virtual long SachkontoId
		{
			// Same rule as GesellschafterId: the attached Sachkonto's Id beats the stored key.
			get {return (_sachkonto != null) ? _sachkonto.Id : _sachkontoId;}
			set {
				if(_sachkontoId == value)
				{
					return;
				}
				
				_sachkontoId = value;
				OnPropertyChanged("SachkontoId");
				this.Changed = true;
				
				// Same round trip as for GesellschafterId: nulling Sachkonto resets the key to 0,
				// which is then restored to value.
				if(_sachkonto != null && _sachkonto.Id != value)
				{
                    Sachkonto = null;

					_sachkontoLoaded = false;
					_sachkontoId = value;
					OnPropertyChanged("SachkontoId");
				}
			}
		}
		
		private long _sachkontoId;
		
		/// <summary>
		/// ReadOnly, Internal setter for _sachkonto
		/// </summary>
		protected internal void SetSachkonto(Vallalia.Rechnungswesen.Sachkonto value, bool raisePropertyChanged)
		{
			// Sets the object and key together without marking the record changed; the event is
			// raised only on request.
			_sachkonto = value;

			if(value == null)
			{
				_sachkontoId = 0;
			}
			else
			{
				_sachkontoId = value.Id;
			}
	
			if(raisePropertyChanged)
			{
				OnPropertyChanged("Sachkonto");
			}
		}

	#endregion LazyReferrers

	#region StaticEqualsMethod

		/// <summary>
		/// Equals-Methdoe für diesen Stammsatz
		/// </summary>
		public new static bool BaseObjectEquals(GesellschafterKonto x, GesellschafterKonto y)
		{
			return BaseObjectEquals(x, y, true);
		}
		
		/// <summary>
		/// Equals logic for this object
		/// </summary>
		public new static bool BaseObjectEquals(GesellschafterKonto x, GesellschafterKonto y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// Covers the same instance and two nulls; after this, a single null side means
			// unequal.
			if (Object.ReferenceEquals(x, y))
			{	
				return true;
			}
			if (((object)x == null) || ((object)y == null))
			{
				return false;
			}
			
			// Compares keys, not object references, so records pointing at different instances
			// with equal Ids count as equal; any name for which ignoreProperty returns true is
			// skipped.
			return (((ignoreProperty != null) && ignoreProperty("GesellschafterId")) || (x.GesellschafterId == y.GesellschafterId)) 
				&& (((ignoreProperty != null) && ignoreProperty("Kontoart")) || (x.Kontoart == y.Kontoart)) 
				&& (((ignoreProperty != null) && ignoreProperty("SachkontoId")) || (x.SachkontoId == y.SachkontoId)) 
			;
		}
	#endregion StaticEqualsMethod

	}
}
