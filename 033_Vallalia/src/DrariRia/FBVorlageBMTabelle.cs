/*
 * Serializable business object that assigns a numbered table, with its TabellenHerkunft value, to
 * an FBVorlagenGruppe. The group is linked through a reference plus a numeric Id kept in step by
 * GruppeId. The plain properties store only differing values, set Changed and raise
 * PropertyChanged. BaseObjectEquals compares the group Id, the table number and TabellenHerkunft.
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
	public class FBVorlageBMTabelle : Vallalia.BaseObject
	{	
		
		#region Members
		
		private DrariRia.FBVorlagenGruppe _gruppe;
		private int _tabellenNummer ;
		private Vallalia.BMTabellenHerkunft _tabellenHerkunft;

		private bool _gruppeLoaded;
		private long _gruppeId;

		#endregion //Members
		#region Constructor
		
		public FBVorlageBMTabelle() : base()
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
					// This runs after _gruppe is assigned, so the mismatch branch in GruppeId sees
					// the new group's own Id and never clears the reference just set.
					this.GruppeId = (value == null) ? 0 : value.Id;

					this.OnPropertyChanged(new PropertyChangedEventArgs("Gruppe"));
				}
			}
		}

		[RequiredAttribute(true)]
		[DisplayFormatAttribute("0.")]
		public virtual int TabellenNummer
		{
			get { return this._tabellenNummer; }
			set
			{
				// An unchanged number, including the initial 0, raises nothing and leaves Changed
				// untouched.
				if (this._tabellenNummer != value)
				{
					this._tabellenNummer= value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("TabellenNummer"));
				}
			}
		}

		public virtual Vallalia.BMTabellenHerkunft TabellenHerkunft
		{
			get { return this._tabellenHerkunft; }
			set
			{
				if (this._tabellenHerkunft != value)
				{
					this._tabellenHerkunft= value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("TabellenHerkunft"));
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
					// Drops the held group when the new Id disagrees with it. The Id is written
					// again afterwards because clearing Gruppe through its setter resets it to 0.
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

		/// <summary>
		/// Sets both fields without marking Changed or touching GruppeLoaded; a null group stores
		/// Id 0.
		/// </summary>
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
		#endregion //Declarations

		#region Eigene Methoden

		public  static  bool BaseObjectEquals(FBVorlageBMTabelle x, FBVorlageBMTabelle y) 
		{
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Checks GruppeId, then TabellenNummer, then TabellenHerkunft, each skippable through
		/// ignoreProperty. The same instance or two nulls give true, and exactly one null gives
		/// false.
		/// </summary>
		public static bool BaseObjectEquals(FBVorlageBMTabelle x, FBVorlageBMTabelle y, bool treatNullAndEmptyArrayAsEqual,
            System.Predicate<string> ignoreProperty = null)
		{
			if(Object.ReferenceEquals(x, y)) 
				return true;
			if((x == null) || (y == null)) 
				return false;
			if((ignoreProperty != null && ignoreProperty("GruppeId")) || (x.GruppeId == y.GruppeId))
			{
				if((ignoreProperty != null && ignoreProperty("TabellenNummer")) || (x.TabellenNummer == y.TabellenNummer))
				{
					return ((ignoreProperty != null && ignoreProperty("TabellenHerkunft")) || (x.TabellenHerkunft == y.TabellenHerkunft));
				}
			}			
			return false;
		}

        #endregion // Eigene Methoden

	}
}
