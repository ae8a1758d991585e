/*
 * Serializable business object linking an FBVorlagenGruppe to a KorrBaustein, together with a
 * Rechtsform string. Both links follow one scheme: a reference property, a numeric Id property, a
 * Loaded flag and a Set method that links without marking a change. Setters store only differing
 * values, set Changed and raise PropertyChanged. Setting an Id that disagrees with the held
 * reference drops the reference but keeps the Id. BaseObjectEquals compares the two Ids and
 * Rechtsform.
 */
using System;
using Vallalia.Utils;
using System.ComponentModel;
using System.Data.Common;
using IBase.ComponentModel;
using IBase.BusinessObjects;
using Vallalia.DataDictionary;
using Vallalia.ComponentModel;
using Vallalia.Framework.BusinessObjects.DataDictionary;
using IBase.BusinessObjects.Acl;
using Vallalia.BusinessObjects;
using Vallalia.Framework.BusinessObjects;
using Vallalia.Kanzlei;
using Vallalia;

namespace DrariRia
{	
	[Serializable()]
	[ArchivStammsatz()]
	public class FBKorrBaustein : Vallalia.BaseObject
	{	
		
		#region Members
		
		private DrariRia.FBVorlagenGruppe _gruppe;
		private Vallalia.Kanzlei.KorrBaustein _baustein;
		private string _rechtsform ;

		private bool _gruppeLoaded;
		private long _gruppeId;
		private bool _bausteinLoaded;
		/// <summary>
		/// Baustein Id answered while no reference is held; it is 0 after Baustein or SetBaustein
		/// received null.
		/// </summary>
		private long _bausteinId;

		#endregion //Members
		#region Constructor
		
		public FBKorrBaustein() : base()
		{
		}
		
	
		#endregion //Constructor

		#region Declarations
		[RequiredAttribute(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual DrariRia.FBVorlagenGruppe Gruppe
		{
			get { return _gruppe; }
			set 
			{
				if(! Object.ReferenceEquals(_gruppe , value))
				{
					_gruppe = value;

					this.Changed = true;
					this.GruppeId = (value == null) ? 0 : value.Id;

					this.OnPropertyChanged(new PropertyChangedEventArgs("Gruppe"));
				}
			}
		}

		[RequiredAttribute(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual Vallalia.Kanzlei.KorrBaustein Baustein
		{
			get { return _baustein; }
			set 
			{
				// Assigning the same instance again does nothing. A new instance always sets
				// Changed, but BausteinId raises its own event only if the new Id differs from the
				// stored one.
				if(! Object.ReferenceEquals(_baustein , value))
				{
					_baustein = value;

					this.Changed = true;
					this.BausteinId = (value == null) ? 0 : value.Id;

					this.OnPropertyChanged(new PropertyChangedEventArgs("Baustein"));
				}
			}
		}

		public virtual string Rechtsform
		{
			get { return this._rechtsform; }
			set
			{
				if (this._rechtsform != value)
				{
					this._rechtsform= value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Rechtsform"));
				}
			}
		}

		[BrowsableAttribute(false)]
		public bool GruppeLoaded
		{
			get { return _gruppeLoaded; }
			set { _gruppeLoaded = value; }
		}

		public virtual long GruppeId
		{
			get { return ( this.Gruppe != null) ? this.Gruppe.Id : _gruppeId; }
			set {
				if (_gruppeId != value)
				{
					_gruppeId = value;
					this.OnPropertyChanged("GruppeId");
					this.Changed = true;
					if(_gruppe!=null && _gruppe.Id != value)
					{
						Gruppe = null;
						_gruppeLoaded = false;
						_gruppeId = value;
						this.OnPropertyChanged("GruppeId");
					}
				}
			}
		}

		protected internal void SetGruppe(DrariRia.FBVorlagenGruppe value, bool raisePropertyChanged)
		{
			_gruppe = value;
			if(value==null)
				_gruppeId = 0;
			else
				_gruppeId = value.Id;

			if(raisePropertyChanged)
				this.OnPropertyChanged("Gruppe");

		}

		[BrowsableAttribute(false)]
		public bool BausteinLoaded
		{
			get { return _bausteinLoaded; }
			set { _bausteinLoaded = value; }
		}

		public virtual long BausteinId
		{
			// Prefers the held KorrBaustein's current Id over the stored field, so
			// BaseObjectEquals sees the live value.
			get { return ( this.Baustein != null) ? this.Baustein.Id : _bausteinId; }
			set {
				if (_bausteinId != value)
				{
					_bausteinId = value;
					this.OnPropertyChanged("BausteinId");
					this.Changed = true;
					// Mismatch case: clearing Baustein through its setter re-enters this setter
					// with 0 and zeroes _bausteinId. The next lines therefore restore the
					// requested Id, and BausteinLoaded becomes false.
					if(_baustein!=null && _baustein.Id != value)
					{
						Baustein = null;
						_bausteinLoaded = false;
						_bausteinId = value;
						this.OnPropertyChanged("BausteinId");
					}
				}
			}
		}

		/// <summary>
		/// Writes both fields directly. Changed and BausteinLoaded stay as they were, and
		/// "Baustein" is raised only when raisePropertyChanged is true.
		/// </summary>
		protected internal void SetBaustein(Vallalia.Kanzlei.KorrBaustein value, bool raisePropertyChanged)
		{
			_baustein = value;
			if(value==null)
				_bausteinId = 0;
			else
				_bausteinId = value.Id;

			if(raisePropertyChanged)
				this.OnPropertyChanged("Baustein");

		}
		#endregion //Declarations

		#region Eigene Methoden

		public  static  bool BaseObjectEquals(FBKorrBaustein x, FBKorrBaustein y) 
		{
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Returns false at the first of GruppeId, BausteinId and Rechtsform that differs and is
		/// not skipped by ignoreProperty. Rechtsform uses ordinal string equality, with null equal
		/// to null.
		/// </summary>
		public static bool BaseObjectEquals(FBKorrBaustein x, FBKorrBaustein y, bool treatNullAndEmptyArrayAsEqual,
            System.Predicate<string> ignoreProperty = null)
		{
			if(Object.ReferenceEquals(x, y)) 
				return true;
			if((x == null) || (y == null)) 
				return false;
			if((ignoreProperty != null && ignoreProperty("GruppeId")) || (x.GruppeId == y.GruppeId))
			{
				if((ignoreProperty != null && ignoreProperty("BausteinId")) || (x.BausteinId == y.BausteinId))
				{
					return ((ignoreProperty != null && ignoreProperty("Rechtsform")) || (x.Rechtsform == y.Rechtsform));
				}
			}			
			return false;
		}

        #endregion // Eigene Methoden

	}
}
