/*
 * Links two GliederungBase objects and two Vallalia.Kanzlei.DokBase documents into one record,
 * each held both as an object reference and as an Int64 id. Each object setter marks Changed,
 * pushes the new id through its id setter, and raises PropertyChanged. Each id setter clears a
 * loaded object whose Id no longer matches and resets that object's Loaded flag. BaseObjectEquals
 * compares two records by their four ids only.
 */
namespace Vallalia.Rechnungswesen
{
	using System;
	[Serializable]
	public class GliederungAbgleichDokument : BaseObject
	{
		/// <summary>
		/// Four linked objects, each paired with an id field in the ILoadable region. Only
		/// Sicherung lacks the Required attribute.
		/// </summary>
		private GliederungBase _gliederung;
		private GliederungBase _gliederungArchiv;
		private Vallalia.Kanzlei.DokBase _protokoll;
		private Vallalia.Kanzlei.DokBase _sicherung;

		#region Properties

		[Vallalia.ComponentModel.Required(true)]
		[Vallalia.ComponentModel.OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
		[System.ComponentModel.DefaultValue(null)]
		public virtual GliederungBase Gliederung
		{
			get
			{
				return _gliederung;
			}
			set
			{
				// The reference comparison means a different instance with the same Id still marks
				// Changed and raises both events.
				if (!object.ReferenceEquals(_gliederung, value))
				{
					_gliederung = value;
					this.Changed = true;
					// Routing through GliederungId keeps the id in step: a null value gives 0,
					// otherwise the object's Id.
					this.GliederungId = value == null ? 0 : value.Id;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Gliederung"));
				}
			}
		}

		[Vallalia.ComponentModel.Required(true)]
		[Vallalia.ComponentModel.OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
		[System.ComponentModel.DefaultValue(null)]
		public virtual GliederungBase GliederungArchiv
		{
			get
			{
				return _gliederungArchiv;
			}
			set
			{
				if (!object.ReferenceEquals(_gliederungArchiv, value))
				{
					_gliederungArchiv = value;
					this.Changed = true;
					this.GliederungArchivId = value == null ? 0 : value.Id;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("GliederungArchiv"));
				}
			}
		}

		[Vallalia.ComponentModel.FullDisplayNameAttribute("Gliederungenabgleichprotokoll")]
		[Vallalia.ComponentModel.Required(true)]
		[Vallalia.ComponentModel.OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
		[Vallalia.ComponentModel.OnReferrerDeletedAttribute(Vallalia.ComponentModel.DeleteReferredAction.Cascade)]
		[System.ComponentModel.DefaultValue(null)]
		public virtual Vallalia.Kanzlei.DokBase Protokoll
		{
			get
			{
				return _protokoll;
			}
			set
			{
				if (!object.ReferenceEquals(_protokoll, value))
				{
					_protokoll = value;
					this.Changed = true;
					// Same id synchronisation as above, here for the protocol document.
					this.ProtokollId = value == null ? 0 : value.Id;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Protokoll"));
				}
			}
		}

		[Vallalia.ComponentModel.FullDisplayNameAttribute("Gliederungabgleich Sicherung (binär)")]
		[Vallalia.ComponentModel.OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
		[Vallalia.ComponentModel.OnReferrerDeletedAttribute(Vallalia.ComponentModel.DeleteReferredAction.Cascade)]
		[System.ComponentModel.DefaultValue(null)]
		public virtual Vallalia.Kanzlei.DokBase Sicherung
		{
			get
			{
				return _sicherung;
			}
			set
			{
				if (!object.ReferenceEquals(_sicherung, value))
				{
					_sicherung = value;
					this.Changed = true;
					// A null Sicherung sets SicherungId to 0 through the id setter.
					this.SicherungId = value == null ? 0 : value.Id;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Sicherung"));
				}
			}
		}

		#endregion

		#region ILoadable propertys


		private bool _gliederungLoaded = false;
		/// <summary>
		/// Hidden from property grids. It is cleared only by the GliederungId setter when it drops
		/// a mismatched object.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool GliederungLoaded
		{ 
			get { return _gliederungLoaded; }
			set { _gliederungLoaded = value; }
		}

		private Int64 _gliederungId = 0;
		public virtual Int64 GliederungId
		{
			get
			{
				// An attached object's Id takes precedence over the stored _gliederungId.
				if (this.Gliederung != null)
				{
					return this.Gliederung.Id;
				}
				else
				{
					return _gliederungId;
				}
			}
			set
			{
				// Only the stored id is checked here. If it already equals value, a loaded object
				// with another Id is kept.
				if (_gliederungId == value)
				{
					return;
				}
				_gliederungId = value;
				this.OnPropertyChanged("GliederungId");
				Changed = true;
				
                // The object is dropped when its Id differs from the new id. Assigning Gliederung
                // = null re-enters this setter with 0 and zeroes _gliederungId.
                if (_gliederung != null && _gliederung.Id != value)
                    {
                    Gliederung = null;
                    _gliederungLoaded = false;
                    // Puts back the id that the nested null assignment reset to 0. For example,
                    // object Id 4 and new id 6 end with no object, id 6 and the Loaded flag false.
                    ;_gliederungId = value;
                    this.OnPropertyChanged("GliederungId");
                    };                
			}
		}

		/// <summary>
		/// Sets object and id directly, without Changed and without touching GliederungLoaded.
		/// "Gliederung" is raised only on request.
		/// </summary>
		protected internal void SetGliederung(GliederungBase value, Boolean raisePropertyChanged)
		{
			_gliederung = value;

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
				this.OnPropertyChanged("Gliederung");
			}
		}
		private bool _gliederungArchivLoaded = false;
		[System.ComponentModel.Browsable(false)]
		public bool GliederungArchivLoaded
		{ 
			get { return _gliederungArchivLoaded; }
			set { _gliederungArchivLoaded = value; }
		}

		private Int64 _gliederungArchivId = 0;
		public virtual Int64 GliederungArchivId
		{
			get
			{
				if (this.GliederungArchiv != null)
				{
					return this.GliederungArchiv.Id;
				}
				else
				{
					return _gliederungArchivId;
				}
			}
			set
			{
				if (_gliederungArchivId == value)
				{
					return;
				}
				_gliederungArchivId = value;
				this.OnPropertyChanged("GliederungArchivId");
				Changed = true;
				
                // Same clearing and id-restore sequence as for Gliederung, applied to the archive
                // reference.
                if (_gliederungArchiv != null && _gliederungArchiv.Id != value)
                    {
                    GliederungArchiv = null;
                    _gliederungArchivLoaded = false;
                    ;_gliederungArchivId = value;
                    this.OnPropertyChanged("GliederungArchivId");
                    };                
			}
		}

		protected internal void SetGliederungArchiv(GliederungBase value, Boolean raisePropertyChanged)
		{
			_gliederungArchiv = value;

			if (value == null)
			{
				_gliederungArchivId = 0;
			}
			else
			{
				_gliederungArchivId = value.Id;
			}


			if (raisePropertyChanged)
			{
				this.OnPropertyChanged("GliederungArchiv");
			}
		}
		private bool _protokollLoaded = false;
		[System.ComponentModel.Browsable(false)]
		public bool ProtokollLoaded
		{ 
			get { return _protokollLoaded; }
			set { _protokollLoaded = value; }
		}

		private Int64 _protokollId = 0;
		public virtual Int64 ProtokollId
		{
			get
			{
				if (this.Protokoll != null)
				{
					return this.Protokoll.Id;
				}
				else
				{
					return _protokollId;
				}
			}
			set
			{
				if (_protokollId == value)
				{
					return;
				}
				_protokollId = value;
				this.OnPropertyChanged("ProtokollId");
				Changed = true;
				
                // Drops a protocol document whose Id no longer matches. The write-back below then
                // restores the id that was zeroed during clearing.
                if (_protokoll != null && _protokoll.Id != value)
                    {
                    Protokoll = null;
                    _protokollLoaded = false;
                    ;_protokollId = value;
                    this.OnPropertyChanged("ProtokollId");
                    };                
			}
		}

		/// <summary>
		/// Like SetGliederung: no Changed flag, the Loaded flag untouched, and only "Protokoll"
		/// raised, if requested.
		/// </summary>
		protected internal void SetProtokoll(Vallalia.Kanzlei.DokBase value, Boolean raisePropertyChanged)
		{
			_protokoll = value;

			if (value == null)
			{
				_protokollId = 0;
			}
			else
			{
				_protokollId = value.Id;
			}


			if (raisePropertyChanged)
			{
				this.OnPropertyChanged("Protokoll");
			}
		}
		private bool _sicherungLoaded = false;
		[System.ComponentModel.Browsable(false)]
		public bool SicherungLoaded
		{ 
			get { return _sicherungLoaded; }
			set { _sicherungLoaded = value; }
		}

		private Int64 _sicherungId = 0;
		public virtual Int64 SicherungId
		{
			get
			{
				if (this.Sicherung != null)
				{
					return this.Sicherung.Id;
				}
				else
				{
					return _sicherungId;
				}
			}
			set
			{
				if (_sicherungId == value)
				{
					return;
				}
				_sicherungId = value;
				this.OnPropertyChanged("SicherungId");
				Changed = true;
				
                // The clearing sequence again. After it, SicherungId holds the new value while
                // Sicherung is null.
                if (_sicherung != null && _sicherung.Id != value)
                    {
                    Sicherung = null;
                    _sicherungLoaded = false;
                    ;_sicherungId = value;
                    this.OnPropertyChanged("SicherungId");
                    };                
			}
		}

		protected internal void SetSicherung(Vallalia.Kanzlei.DokBase value, Boolean raisePropertyChanged)
		{
			_sicherung = value;

			if (value == null)
			{
				_sicherungId = 0;
			}
			else
			{
				_sicherungId = value.Id;
			}


			if (raisePropertyChanged)
			{
				this.OnPropertyChanged("Sicherung");
			}
		}
			

		#endregion
		
		#region Equals operators

        /// <summary>
        /// Compares with no property skipped, passing true for treatNullAndEmptyArrayAsEqual.
        /// </summary>
        public static bool BaseObjectEquals(GliederungAbgleichDokument x, GliederungAbgleichDokument y)
        {
			return BaseObjectEquals(x, y, true);
		}
		/// <summary>
		/// Compares only the four ids, in declaration order, and returns false at the first
		/// mismatch. A name for which ignoreProperty returns true is skipped.
		/// </summary>
		public static bool BaseObjectEquals(GliederungAbgleichDokument x, GliederungAbgleichDokument y, bool treatNullAndEmptyArrayAsEqual,Predicate<String> ignoreProperty = null)
		{

			// The same instance or two nulls are equal. Exactly one null is unequal.
			if (ReferenceEquals(x, y))
			{
				return true;
			}
			
			
			if (x == null || y==null )
				return false;
			
			
			if(ignoreProperty == null || !ignoreProperty("GliederungId"))
            {
				// Uses the id getters, so a record with a loaded Gliederung equals one that holds
				// only the same id.
				if (!(x.GliederungId == y.GliederungId))
				{
					return false;
				}

			}
			if(ignoreProperty == null || !ignoreProperty("GliederungArchivId"))
            {
				if (!(x.GliederungArchivId == y.GliederungArchivId))
				{
					return false;
				}

			}
			if(ignoreProperty == null || !ignoreProperty("ProtokollId"))
            {
				if (!(x.ProtokollId == y.ProtokollId))
				{
					return false;
				}

			}
			if(ignoreProperty == null || !ignoreProperty("SicherungId"))
            {
				if (!(x.SicherungId == y.SicherungId))
				{
					return false;
				}

			}
			// Every id that was not skipped matched. With all four skipped, any two non-null
			// records are equal.
			return true;
		}

        #endregion
    }
}
