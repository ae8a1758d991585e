/*
 * Holds the data of one account used for synchronization: an optional Sachbearbeiter and
 * KalRessource reference, each paired with a stored id, plus login name, password, calendar Uri,
 * last sync anchor, VBSachbearbeiterNr and three sync switches. Every property setter raises
 * PropertyChanged and sets Changed only when the value differs. For each reference, the reference
 * setter writes the id property, the id setter drops a loaded object whose Id disagrees, and the
 * Set methods assign both without setting Changed. BaseObjectEquals compares the stored values one
 * by one, with references compared by id.
 */
using System;
using System.ComponentModel;

namespace Vallalia.Kanzlei
{
    using Vallalia.ComponentModel;

[Serializable]
public class KaliCalAccount : Vallalia.BaseObject
{
		#region Member

		/// <summary>
		/// Loaded Sachbearbeiter object; null while only _sachbearbeiterId is known.
		/// </summary>
		private DrariRia.SbBase _sachbearbeiter;
		private KalRessource _kalRessource;
		private string _benutzername;
		private string _passwort;
		private string _calenderUri;
		private DateTime _lastSyncAncor;
		private int _vBSachbearbeiterNr;
		private bool _syncTermine;
		private bool _syncAufgaben;
		private bool _syncAdressen;
		private bool _sachbearbeiterLoaded;
		/// <summary>
		/// Id used while _sachbearbeiter is null; the SachbearbeiterId getter prefers the loaded
		/// object's Id.
		/// </summary>
		private long _sachbearbeiterId;
		private bool _kalRessourceLoaded;
		private long _kalRessourceId;

		#endregion

		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		public KaliCalAccount()
		{
		}

		#endregion

	#region Public Properties

	/// <summary>
	/// Zugeordneter Sachbearbeiter
	/// </summary>
	[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.SetNull)]	[DefaultValue(null)]
	public virtual DrariRia.SbBase Sachbearbeiter
	{
		get
		{
			return _sachbearbeiter;
		}
		set
		{
			// Reference comparison; a different instance counts as a change even with the same Id.
			if (!Object.ReferenceEquals(_sachbearbeiter, value))
			{
				_sachbearbeiter = value;
				Changed = true;
				
				// Assigning null sets the id to 0 through SachbearbeiterId.
				SachbearbeiterId = (value != null ? value.Id : 0);
				OnPropertyChanged(new PropertyChangedEventArgs("Sachbearbeiter"));
			}
		}
	}

	/// <summary>
	/// Zugeordnete Kalender-Ressource
	/// </summary>
	[DefaultValue(null)]
	public virtual KalRessource KalRessource
	{
		get
		{
			return _kalRessource;
		}
		set
		{
			if (!Object.ReferenceEquals(_kalRessource, value))
			{
				_kalRessource = value;
				Changed = true;
				
				KalRessourceId = (value != null ? value.Id : 0);
				OnPropertyChanged(new PropertyChangedEventArgs("KalRessource"));
			}
		}
	}

	/// <summary>
	/// Benutzername für dieses Konto
	/// </summary>
	public virtual string Benutzername
	{
		get
		{
			return _benutzername;
		}
		set
		{
			if (!Object.Equals(_benutzername, value))
			{
				_benutzername = value;
				Changed = true;
				OnPropertyChanged(new PropertyChangedEventArgs("Benutzername"));
			}
		}
	}

	/// <summary>
	/// Passwort für dieses Konto
	/// </summary>
	public virtual string Passwort
	{
		get
		{
			return _passwort;
		}
		set
		{
			// Object.Equals compares strings by value and treats two nulls as equal, so an
			// unchanged value raises no event and leaves Changed as it was.
			if (!Object.Equals(_passwort, value))
			{
				_passwort = value;
				Changed = true;
				OnPropertyChanged(new PropertyChangedEventArgs("Passwort"));
			}
		}
	}

	/// <summary>
	/// Uri des Calenders
	/// </summary>
	public virtual string CalenderUri
	{
		get
		{
			return _calenderUri;
		}
		set
		{
			if (!Object.Equals(_calenderUri, value))
			{
				_calenderUri = value;
				Changed = true;
				OnPropertyChanged(new PropertyChangedEventArgs("CalenderUri"));
			}
		}
	}

	/// <summary>
	/// Datum der letzten Synchronisation
	/// </summary>
	public virtual DateTime LastSyncAncor
	{
		get
		{
			return _lastSyncAncor;
		}
		set
		{
			if (!Object.Equals(_lastSyncAncor, value))
			{
				_lastSyncAncor = value;
				Changed = true;
				OnPropertyChanged(new PropertyChangedEventArgs("LastSyncAncor"));
			}
		}
	}

	/// <summary>
	/// VB-Sachbearbeitlernr diese Accounts
	/// </summary>
	[Vallalia.ComponentModel.DisplayFormat("0.")]	
	public virtual int VBSachbearbeiterNr
	{
		get
		{
			return _vBSachbearbeiterNr;
		}
		set
		{
			if (!Object.Equals(_vBSachbearbeiterNr, value))
			{
				_vBSachbearbeiterNr = value;
				Changed = true;
				OnPropertyChanged(new PropertyChangedEventArgs("VBSachbearbeiterNr"));
			}
		}
	}

	/// <summary>
	/// Soll synbronisiert werden?
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(JaNeinConverter))]
	public virtual bool SyncTermine
	{
		get
		{
			return _syncTermine;
		}
		set
		{
			if (!Object.Equals(_syncTermine, value))
			{
				_syncTermine = value;
				Changed = true;
				OnPropertyChanged(new PropertyChangedEventArgs("SyncTermine"));
			}
		}
	}

	/// <summary>
	/// Soll synbronisiert werden?
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(JaNeinConverter))]
	public virtual bool SyncAufgaben
	{
		get
		{
			return _syncAufgaben;
		}
		set
		{
			if (!Object.Equals(_syncAufgaben, value))
			{
				_syncAufgaben = value;
				Changed = true;
				OnPropertyChanged(new PropertyChangedEventArgs("SyncAufgaben"));
			}
		}
	}

	/// <summary>
	/// Soll synbronisiert werden?
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(JaNeinConverter))]
	public virtual bool SyncAdressen
	{
		get
		{
			return _syncAdressen;
		}
		set
		{
			if (!Object.Equals(_syncAdressen, value))
			{
				_syncAdressen = value;
				Changed = true;
				OnPropertyChanged(new PropertyChangedEventArgs("SyncAdressen"));
			}
		}
	}

		#endregion

		#region for bom-core internal use only

		/// <summary>
		/// Ist das Sachbearbeiter-Objekt geladen?
		/// ist der Fall wenn ein anderes Objekt, das mit 
		/// this verknüpft ist, direkt geladen wird.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool SachbearbeiterLoaded
		{
			get
			{
				return _sachbearbeiterLoaded;
			}
			set
			{
				_sachbearbeiterLoaded = value;
			}
		}

        /// <summary>
		/// Id of Sachbearbeiter
		/// </summary>
		public virtual long SachbearbeiterId
		{
			get
			{
                // WICHTIG: nicht die Richtung umdrehen, sonst führt 
                // das zur endlosen Rekursion!
                return (this.Sachbearbeiter != null)?(this.Sachbearbeiter.Id):(_sachbearbeiterId);
			}
			set
			{
				// Equal ids return at once; this also stops the nested call made by the
				// Sachbearbeiter setter below.
				if (_sachbearbeiterId != value)
				{
					_sachbearbeiterId = value;
					OnPropertyChanged("SachbearbeiterId");
					Changed = true;

					// Example: Sachbearbeiter with Id 3 is loaded and SachbearbeiterId is set to
					// 9; _sachbearbeiterId becomes 9, Sachbearbeiter = null re-enters this setter
					// with 0 and stores 0, so the next lines store 9 again and mark the object as
					// not loaded.
					if (_sachbearbeiter != null && _sachbearbeiter.Id != value)
					{
					    this.Sachbearbeiter = null;
						_sachbearbeiterLoaded = false;
						_sachbearbeiterId = value;
						OnPropertyChanged("SachbearbeiterId");
					}
				}
			}
		}

        /// <summary>
        /// Assigns reference and id together without setting Changed or raising the id event; the
        /// Sachbearbeiter event is raised only on request.
        /// </summary>
        protected internal void SetSachbearbeiter(DrariRia.SbBase value, bool raisePropertyChanged)
        {
            _sachbearbeiter = value;

            if (value == null)
            {
                _sachbearbeiterId = 0;
            }
            else
            {
                _sachbearbeiterId = value.Id;
            }

            if (raisePropertyChanged)
            {
                OnPropertyChanged("Sachbearbeiter");
            }
        }
		#endregion

		#region for bom-core internal use only

		/// <summary>
		/// Ist das KalRessource-Objekt geladen?
		/// ist der Fall wenn ein anderes Objekt, das mit 
		/// this verknüpft ist, direkt geladen wird.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool KalRessourceLoaded
		{
			get
			{
				return _kalRessourceLoaded;
			}
			set
			{
				_kalRessourceLoaded = value;
			}
		}

        /// <summary>
		/// Id of KalRessource
		/// </summary>
		public virtual long KalRessourceId
		{
			get
			{
                // A loaded KalRessource's Id wins over the stored id, as for SachbearbeiterId.
                return (this.KalRessource != null)?(this.KalRessource.Id):(_kalRessourceId);
			}
			set
			{
				if (_kalRessourceId != value)
				{
					_kalRessourceId = value;
					OnPropertyChanged("KalRessourceId");
					Changed = true;

					// Setting KalRessource to null re-enters this setter with 0, so
					// _kalRessourceId is written back to value afterwards.
					if (_kalRessource != null && _kalRessource.Id != value)
					{
					    this.KalRessource = null;
						_kalRessourceLoaded = false;
						_kalRessourceId = value;
						OnPropertyChanged("KalRessourceId");
					}
				}
			}
		}

        /// <summary>
        /// Same as SetSachbearbeiter: the id follows the reference, 0 for null, and Changed stays
        /// untouched.
        /// </summary>
        protected internal void SetKalRessource(KalRessource value, bool raisePropertyChanged)
        {
            _kalRessource = value;

            if (value == null)
            {
                _kalRessourceId = 0;
            }
            else
            {
                _kalRessourceId = value.Id;
            }

            if (raisePropertyChanged)
            {
                OnPropertyChanged("KalRessource");
            }
        }
		#endregion
		
#region IObject Implementation

		public static bool BaseObjectEquals(KaliCalAccount x, KaliCalAccount y)
		{
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Compares ten properties in a fixed order and returns false at the first mismatch; a name
		/// for which ignoreProperty returns true is skipped, e.g. ignoring LastSyncAncor makes two
		/// accounts that differ only in sync time equal.
		/// </summary>
		public static bool BaseObjectEquals(KaliCalAccount x, KaliCalAccount y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// The same reference, including both null, is equal; exactly one null is not.
			if (Object.ReferenceEquals(x, y))
			{
				return true;
			}

			if (x == null || y == null)
			{
				return false;
			}

			// References are compared by id, so two accounts pointing at the same Sachbearbeiter
			// id are equal even if one has no loaded object.
			if ((ignoreProperty != null && ignoreProperty("SachbearbeiterId")) || x.SachbearbeiterId == y.SachbearbeiterId)
			{
				if ((ignoreProperty != null && ignoreProperty("KalRessourceId")) || x.KalRessourceId == y.KalRessourceId)
				{
					if ((ignoreProperty != null && ignoreProperty("Benutzername")) || String.Equals(x.Benutzername, y.Benutzername))
					{
						// For strings == is the same ordinal, case-sensitive comparison as
						// String.Equals.
						if ((ignoreProperty != null && ignoreProperty("Passwort")) || x.Passwort == y.Passwort)
						{
							if ((ignoreProperty != null && ignoreProperty("CalenderUri")) || String.Equals(x.CalenderUri, y.CalenderUri))
							{
								if ((ignoreProperty != null && ignoreProperty("LastSyncAncor")) || x.LastSyncAncor == y.LastSyncAncor)
								{
									if ((ignoreProperty != null && ignoreProperty("VBSachbearbeiterNr")) || x.VBSachbearbeiterNr == y.VBSachbearbeiterNr)
									{
										if ((ignoreProperty != null && ignoreProperty("SyncTermine")) || x.SyncTermine == y.SyncTermine)
										{
											if ((ignoreProperty != null && ignoreProperty("SyncAufgaben")) || x.SyncAufgaben == y.SyncAufgaben)
											{
												if ((ignoreProperty != null && ignoreProperty("SyncAdressen")) || x.SyncAdressen == y.SyncAdressen)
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

			// Reached as soon as any compared value differs.
			return false;
		}

		#endregion IObject Implementation
}
}
