/*
 * Serializable link between a document and a process, optionally attached to a process position or
 * an owner plugin position, with file name, description, archive status, billing numbers and
 * flags. Plain properties set Changed and raise PropertyChanged only when their value changes.
 * Four references (Position, OwnerPluginPosition, Dokument, LohnAuswertung) each pair an object
 * field with an Id field and a Loaded flag. Setting the object writes its Id through the Id
 * property. Setting a diverging Id drops the loaded object and resets Loaded. The protected
 * internal Set methods assign both fields without setting Changed. BaseObjectEquals compares these
 * references by Id, so a loaded and an unloaded reference with the same Id compare as equal.
 */
namespace Vallalia.Kanzlei
{
	using System;
	using System.ComponentModel;

	using Vallalia;
	using Vallalia.ComponentModel;

	/// <summary>
	/// Diese Klasse repräsentiert einen ProzDok..
	/// </summary>
	[Serializable]
	[DokumentActivator("Vallalia.Kanzlei.CockpitProDokumentActivator, Vallalia.KanzleiLib, Version=1.0.0.0, Culture=neutral, PublicKeyToken=3d2226e8d0d9d6a8")]
	public class ProzDok : BaseObject
	{
		/// <summary>
		/// Type _prozessInstanz
		/// </summary>
		private System.Guid _prozessGuid;

		/// <summary>
		/// Type _prozessInstanzPos
		/// </summary>
		private System.Guid _positionGuid;

		/// <summary>
		/// Type _dokument
		/// </summary>
		private System.Guid _dokumentGuid;

		/// <summary>
		/// Type _dateiname
		/// </summary>
		private string _dateiname;

		/// <summary>
		/// Type _bezeichnung
		/// </summary>
		private string _bezeichnung;

		/// <summary>
		/// Type _zeitpunkt
		/// </summary>
		private System.DateTime _lastChanges;

		/// <summary>
		/// Type _position
		/// </summary>
		private ProzPositionBase _position;

		/// <summary>
		/// Type _ownerPluginPosition
		/// </summary>
		private ProzPositionBase _ownerPluginPosition;

		/// <summary>
		/// Type _dokument
		/// </summary>
		private DokBase _dokument;

		/// <summary>
		/// Type _netArchiv
		/// </summary>
		private NetArchivStatus _netArchiv;

		/// <summary>
		/// Type _netArchivNotiz
		/// </summary>
		private string _netArchivNotiz;

		/// <summary>
		/// Type _portal
		/// </summary>
		private bool _portal;

		/// <summary>
		/// Type _sortOrder
		/// </summary>
		private int _sortOrder;

		/// <summary>
		/// Type _rgNummer
		/// </summary>
		private int _rgNummer;

		/// <summary>
		/// Type _rgBereich
		/// </summary>
		private int _rgBereich;

		/// <summary>
		/// Type _rgFirma
		/// </summary>
		private int _rgFirma;

		/// <summary>
		/// Type _rgAblage
		/// </summary>
		private short _rgAblage;

		/// <summary>
		/// Type _stRelevant
		/// </summary>
		private bool _stRelevant;

		/// <summary>
		/// Type _lohnAuswertung
		/// </summary>
		private EdlohnAuswertung _lohnAuswertung;

		/// <summary>
		/// Position is loaded when this is set. Only outside code sets it to true. PositionId
		/// resets it to false when a different Id drops the loaded object.
		/// </summary>
		private bool _positionLoaded;

		/// <summary>
		/// Stored Id of Position. It is used by the PositionId getter while no Position object is
		/// present.
		/// </summary>
		private long _positionId;

		private bool _ownerPluginPositionLoaded;

		private long _ownerPluginPositionId;

		/// <summary>
		/// The Loaded/Id field pairs below follow the same scheme for OwnerPluginPosition, Dokument
		/// and LohnAuswertung.
		/// </summary>
		private bool _dokumentLoaded;

		private long _dokumentId;

		private bool _lohnAuswertungLoaded;

		private long _lohnAuswertungId;

		/// <summary>
		/// Diese Eigenschaft bestimmt, ob das Dokument im Pool ist.
		/// </summary>
		public bool InPool { get { return this.PositionGuid == Guid.Empty; } }

		public ProzDok()
			: base()
		{
		}

		/// <summary>
		/// Typ prozessInstanz
		/// </summary>
		[Required]
		public virtual System.Guid ProzessGuid
		{
			set
			{
				if(_prozessGuid != value)
				{
					_prozessGuid = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("ProzessGuid"));
				}
			}
			get { return _prozessGuid; }
		}

		/// <summary>
		/// Typ prozessInstanzPos
		/// </summary>
		[Required]
		public virtual System.Guid PositionGuid
		{
			set
			{
				if(_positionGuid != value)
				{
					_positionGuid = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("PositionGuid"));
				}
			}
			get { return _positionGuid; }
		}

		/// <summary>
		/// Typ dokument
		/// </summary>
		[Required]
		public virtual System.Guid DokumentGuid 
		{
			set
			{
				if(_dokumentGuid != value)
				{
					_dokumentGuid = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("DokumentGuid"));
				}
			}
			get { return _dokumentGuid; }
		}

		/// <summary>
		/// Typ dateiname
		/// </summary>
		[Required]
		public virtual string Dateiname
		{
			set
			{
				if(_dateiname != value)
				{
					_dateiname = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Dateiname"));
				}
			}
			get { return _dateiname; }
		}

		/// <summary>
		/// Typ bezeichnung
		/// </summary>
		public virtual string Bezeichnung
		{
			set
			{
				if(_bezeichnung != value)
				{
					_bezeichnung = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
				}
			}
			get { return _bezeichnung; }
		}

		/// <summary>
		/// Typ zeitpunkt
		/// </summary>
		public virtual System.DateTime LastChanges 
		{
			set
			{
				if(_lastChanges != value)
				{
					_lastChanges = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("LastChanges"));
				}
			}
			get { return _lastChanges; }
		}

		/// <summary>
		/// Typ prozessPosition
		/// </summary>
		[DefaultValue(null)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		public virtual ProzPositionBase Position
		{
			set
			{
				// The check is by reference, so assigning another instance with the same Id still
				// counts as a change.
				if(!object.ReferenceEquals(_position, value))
				{
					_position = value;
					this.Changed = true;
					// This re-enters the PositionId setter. Because _position is already the new
					// object, that setter only stores the Id. For example, p with Id 7 stores 7,
					// and null stores 0.
					this.PositionId = value != null ? value.Id : 0;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Position"));
				}
			}
			get { return _position; }
		}

		/// <summary>
		/// Typ prozessPosition
		/// </summary>
		[DefaultValue(null)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		public virtual ProzPositionBase OwnerPluginPosition
		{
			set
			{
				if(!object.ReferenceEquals(_ownerPluginPosition, value))
				{
					_ownerPluginPosition = value;
					this.Changed = true;
					this.OwnerPluginPositionId = value != null ? value.Id : 0;
					this.OnPropertyChanged(new PropertyChangedEventArgs("OwnerPluginPosition"));
				}
			}
			get { return _ownerPluginPosition; }
		}

		/// <summary>
		/// Typ dokument
		/// </summary>
		[DefaultValue(null)]
		[FullDisplayName("vallalia.mandant-Dokument")]
		[Required]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[OnReferrerDeleted(DeleteReferredAction.CascadeOrphaned)]
		public virtual DokBase Dokument 
		{
			set
			{
				if(!object.ReferenceEquals(_dokument, value))
				{
					_dokument = value;
					this.Changed = true;
					this.DokumentId = value != null ? value.Id : 0;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Dokument"));
				}
			}
			get { return _dokument; }
		}

		/// <summary>
		/// Typ netArchiv
		/// </summary>
		public virtual Vallalia.NetArchivStatus NetArchiv
		{
			set
			{
				if(_netArchiv != value)
				{
					_netArchiv = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("NetArchiv"));
				}
			}
			get { return _netArchiv; }
		}

		/// <summary>
		/// Typ netArchivNotiz
		/// </summary>
		public virtual string NetArchivNotiz
		{
			set
			{
				if(_netArchivNotiz != value)
				{
					_netArchivNotiz = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("NetArchivNotiz"));
				}
			}
			get { return _netArchivNotiz; }
		}

		/// <summary>
		/// Typ portal
		/// </summary>
		[TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool Portal
		{
			set
			{
				if(_portal != value)
				{
					_portal = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Portal"));
				}
			}
			get { return _portal; }
		}

		/// <summary>
		/// Typ sortOrder
		/// </summary>
		[DisplayFormat("0.")]
		public virtual int SortOrder
		{
			set
			{
				if(_sortOrder != value)
				{
					_sortOrder = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("SortOrder"));
				}
			}
			get { return _sortOrder; }
		}

		/// <summary>
		/// Typ rgNummer
		/// </summary>
		[DisplayFormat("0.")]
		public virtual int RgNummer
		{
			set
			{
				if(_rgNummer != value)
				{
					_rgNummer = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("RgNummer"));
				}
			}
			get { return _rgNummer; }
		}

		/// <summary>
		/// Typ rgBereich
		/// </summary>
		[DisplayFormat("0.")]
		public virtual int RgBereich
		{
			set
			{
				if(_rgBereich != value)
				{
					_rgBereich = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("RgBereich"));
				}
			}
			get { return _rgBereich; }
		}

		/// <summary>
		/// Typ rgFirma
		/// </summary>
		[DisplayFormat("0.")]
		public virtual int RgFirma
		{
			set
			{
				if(_rgFirma != value)
				{
					_rgFirma = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("RgFirma"));
				}
			}
			get { return _rgFirma; }
		}

		/// <summary>
		/// Typ rgAblage
		/// </summary>
		[DisplayFormat("0.")]
		public virtual short RgAblage
		{
			set
			{
				if(_rgAblage != value)
				{
					_rgAblage = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("RgAblage"));
				}
			}
			get { return _rgAblage; }
		}

		/// <summary>
		/// Typ stRelevant
		/// </summary>
		[TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool StRelevant
		{
			set
			{
				if(_stRelevant != value)
				{
					_stRelevant = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("StRelevant"));
				}
			}
			get { return _stRelevant; }
		}

		/// <summary>
		/// Typ edlohnAuswertung
		/// </summary>
		[DefaultValue(null)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		public virtual EdlohnAuswertung LohnAuswertung
		{
			set
			{
				if(!object.ReferenceEquals(_lohnAuswertung, value))
				{
					_lohnAuswertung = value;
					this.Changed = true;
					this.LohnAuswertungId = value != null ? value.Id : 0;
					this.OnPropertyChanged(new PropertyChangedEventArgs("LohnAuswertung"));
				}
			}
			get { return _lohnAuswertung; }
		}

		[Browsable(false)]
		public bool PositionLoaded { get { return _positionLoaded; } set { _positionLoaded = value; } }

		public virtual long PositionId
		{
			// A loaded Position takes precedence over the stored Id, so the value reflects the
			// object's current Id.
			get { return this.Position != null ? this.Position.Id : _positionId; }
			set
			{
				// Equal Ids return immediately without setting Changed or raising an event.
				if(_positionId == value) return;

				_positionId = value;
				this.OnPropertyChanged("PositionId");
				this.Changed = true;

				// The loaded object no longer matches the Id, so it is dropped and must be loaded
				// again.
				if(_position != null && _position.Id != value)
				{
					// Clearing the reference runs the Position setter. That setter writes
					// PositionId = 0 back through this setter, which overwrites _positionId with
					// 0.
					Position = null;

					_positionLoaded = false;
					// Restores the requested Id after it was overwritten with 0 above. For
					// example, with Position Id 5 loaded and PositionId set to 9: 9, then 0, then
					// 9 again, with Position null and not loaded.
					_positionId = value;
					this.OnPropertyChanged("PositionId");
				}
			}
		}
		
		/// <summary>
		/// Assigns the object and its Id together without setting Changed, without raising
		/// "PositionId", and without touching _positionLoaded. Optionally only "Position" is
		/// announced.
		/// </summary>
		protected internal void SetPosition(ProzPositionBase value, bool raisePropertyChanged)
		{
			_position = value;
			if(value == null)
				_positionId = 0;
			else
				_positionId = value.Id;

			if(raisePropertyChanged)
				this.OnPropertyChanged("Position");
		}

		[Browsable(false)]
		public bool OwnerPluginPositionLoaded { get { return _ownerPluginPositionLoaded; } set { _ownerPluginPositionLoaded = value; } }

		public virtual long OwnerPluginPositionId
		{
			// Same precedence as PositionId: the Id of the loaded object comes first, then the
			// stored Id.
			get { return this.OwnerPluginPosition != null ? this.OwnerPluginPosition.Id : _ownerPluginPositionId; }
			set
			{
				if(_ownerPluginPositionId == value) return;

				_ownerPluginPositionId = value;
				this.OnPropertyChanged("OwnerPluginPositionId");
				this.Changed = true;

				if(_ownerPluginPosition != null && _ownerPluginPosition.Id != value)
				{
					// As with Position, clearing the reference writes 0 into the Id, and the
					// following line restores the requested value.
					OwnerPluginPosition = null;

					_ownerPluginPositionLoaded = false;
					_ownerPluginPositionId = value;
					this.OnPropertyChanged("OwnerPluginPositionId");
				}
			}
		}
		
		/// <summary>
		/// Counterpart to SetPosition for the owner plugin position, with no Changed flag and no Id
		/// event.
		/// </summary>
		protected internal void SetOwnerPluginPosition(ProzPositionBase value, bool raisePropertyChanged)
		{
			_ownerPluginPosition = value;
			if(value == null)
				_ownerPluginPositionId = 0;
			else
				_ownerPluginPositionId = value.Id;

			if(raisePropertyChanged)
				this.OnPropertyChanged("OwnerPluginPosition");
		}

		[Browsable(false)]
		public bool DokumentLoaded { get { return _dokumentLoaded; } set { _dokumentLoaded = value; } }

		public virtual long DokumentId
		{
			// Returns the Id of the loaded document, or otherwise the stored Id.
			get { return this.Dokument != null ? this.Dokument.Id : _dokumentId; }
			set
			{
				if(_dokumentId == value) return;

				_dokumentId = value;
				this.OnPropertyChanged("DokumentId");
				this.Changed = true;

				if(_dokument != null && _dokument.Id != value)
				{
					// Dropping the document writes 0 into the Id through the Dokument setter, and
					// the value is then set again.
					Dokument = null;

					_dokumentLoaded = false;
					_dokumentId = value;
					this.OnPropertyChanged("DokumentId");
				}
			}
		}
		
		/// <summary>
		/// Assigns the document and its Id without marking the object as changed.
		/// </summary>
		protected internal void SetDokument(DokBase value, bool raisePropertyChanged)
		{
			_dokument = value;
			if(value == null)
				_dokumentId = 0;
			else
				_dokumentId = value.Id;

			if(raisePropertyChanged)
				this.OnPropertyChanged("Dokument");
		}

		[Browsable(false)]
		public bool LohnAuswertungLoaded { get { return _lohnAuswertungLoaded; } set { _lohnAuswertungLoaded = value; } }

		public virtual long LohnAuswertungId
		{
			// Returns the Id of the loaded evaluation, or otherwise the stored Id.
			get { return this.LohnAuswertung != null ? this.LohnAuswertung.Id : _lohnAuswertungId; }
			set
			{
				if(_lohnAuswertungId == value) return;

				_lohnAuswertungId = value;
				this.OnPropertyChanged("LohnAuswertungId");
				this.Changed = true;

				if(_lohnAuswertung != null && _lohnAuswertung.Id != value)
				{
					// Clearing the reference resets the Id to 0 through the LohnAuswertung setter,
					// and the next lines restore the requested value.
					LohnAuswertung = null;

					_lohnAuswertungLoaded = false;
					_lohnAuswertungId = value;
					this.OnPropertyChanged("LohnAuswertungId");
				}
			}
		}
		
		/// <summary>
		/// Assigns the evaluation and its Id together without setting Changed. Optionally only
		/// "LohnAuswertung" is raised.
		/// </summary>
		protected internal void SetLohnAuswertung(EdlohnAuswertung value, bool raisePropertyChanged)
		{
			_lohnAuswertung = value;
			if(value == null)
				_lohnAuswertungId = 0;
			else
				_lohnAuswertungId = value.Id;

			if(raisePropertyChanged)
				this.OnPropertyChanged("LohnAuswertung");
		}

		/// <summary>
		/// Compares all nineteen listed properties with none ignored.
		/// </summary>
		public static bool BaseObjectEquals(ProzDok x, ProzDok y)
		{ 
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Ends on the first difference. The predicate receives property names, and true skips the
		/// comparison. References are compared only through their Id properties, not through the
		/// objects.
		/// </summary>
		public static bool BaseObjectEquals(ProzDok x, ProzDok y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{ 
			// Covers identical instances and the case where both arguments are null.
			if(object.ReferenceEquals(x, y)) return true;
			if(x == null || y == null) return false;

			if(ignoreProperty == null || !ignoreProperty("ProzessGuid"))
			   if(x.ProzessGuid != y.ProzessGuid) return false;

			if(ignoreProperty == null || !ignoreProperty("PositionGuid"))
			   if(x.PositionGuid != y.PositionGuid) return false;

			if(ignoreProperty == null || !ignoreProperty("DokumentGuid"))
			   if(x.DokumentGuid != y.DokumentGuid) return false;

			if(ignoreProperty == null || !ignoreProperty("Dateiname"))
			   if(x.Dateiname != y.Dateiname) return false;

			if(ignoreProperty == null || !ignoreProperty("Bezeichnung"))
			   if(x.Bezeichnung != y.Bezeichnung) return false;

			if(ignoreProperty == null || !ignoreProperty("LastChanges"))
			   if(x.LastChanges != y.LastChanges) return false;

			// Uses the getter, which prefers the loaded object's Id and otherwise the stored Id,
			// so the load state does not affect the result.
			if(ignoreProperty == null || !ignoreProperty("PositionId"))
			   if(x.PositionId != y.PositionId) return false;

			if(ignoreProperty == null || !ignoreProperty("OwnerPluginPositionId"))
			   if(x.OwnerPluginPositionId != y.OwnerPluginPositionId) return false;

			if(ignoreProperty == null || !ignoreProperty("DokumentId"))
			   if(x.DokumentId != y.DokumentId) return false;

			if(ignoreProperty == null || !ignoreProperty("NetArchiv"))
			   if(x.NetArchiv != y.NetArchiv) return false;

			if(ignoreProperty == null || !ignoreProperty("NetArchivNotiz"))
			   if(x.NetArchivNotiz != y.NetArchivNotiz) return false;

			if(ignoreProperty == null || !ignoreProperty("Portal"))
			   if(x.Portal != y.Portal) return false;

			if(ignoreProperty == null || !ignoreProperty("SortOrder"))
			   if(x.SortOrder != y.SortOrder) return false;

			if(ignoreProperty == null || !ignoreProperty("RgNummer"))
			   if(x.RgNummer != y.RgNummer) return false;

			if(ignoreProperty == null || !ignoreProperty("RgBereich"))
			   if(x.RgBereich != y.RgBereich) return false;

			if(ignoreProperty == null || !ignoreProperty("RgFirma"))
			   if(x.RgFirma != y.RgFirma) return false;

			if(ignoreProperty == null || !ignoreProperty("RgAblage"))
			   if(x.RgAblage != y.RgAblage) return false;

			if(ignoreProperty == null || !ignoreProperty("StRelevant"))
			   if(x.StRelevant != y.StRelevant) return false;

			if(ignoreProperty == null || !ignoreProperty("LohnAuswertungId"))
			   if(x.LohnAuswertungId != y.LohnAuswertungId) return false;

			return true; 
		}
	}
}
