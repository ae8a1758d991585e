/*
 * Holds one checked-out document: which document, on which machine and local path, with the CRC,
 * timestamp and chunk bytes taken at checkout, plus a state, lock id and comment. Each property
 * setter raises PropertyChanged and sets Changed only when the value differs. The Dokument
 * reference and DokumentId are kept in step through each other's setters and through SetDokument.
 * Runtime helpers compare the stored machine name and path with the current host, probe the file
 * with exclusive and shared opens, and CheckState joins these probes, a fresh file CRC and a chunk
 * comparison into a German status text. The transaction overrides clone the object on begin and
 * copy selected values back from that clone on rollback.
 */
namespace Vallalia.Kanzlei
{
	using System;
	using System.Linq;
	using System.IO;
	using System.Diagnostics;
	using System.ComponentModel;
	using System.Threading;
	using System.Diagnostics.CodeAnalysis;
	using Vallalia.Common;
	using Vallalia.ComponentModel;
	using Vallalia.Security.Cryptography;

[Serializable]
public class DokCheckout : Vallalia.BaseObject
{
		#region Member

		/// <summary>
		/// Loaded document object; it may be null while only _dokumentId is known.
		/// </summary>
		private DokBase _dokument;
		private long _historyId;
		private string _machineName;
		private string _localPath;
		private DateTime _origTimeStamp;
		/// <summary>
		/// CRC taken at checkout; CheckState compares it with a fresh CRC of the file at LocalPath.
		/// </summary>
		private int _cRC;
		/// <summary>
		/// Chunk bytes taken at checkout; HasChangedSinceCheckout compares them with the document's
		/// current Chunks.
		/// </summary>
		private byte[] _origChunks;
		private Vallalia.DokCheckOutState _state;
		private long _lockId;
		private string _comment;
		private bool _dokumentLoaded;
		/// <summary>
		/// Id used while _dokument is null; the DokumentId getter prefers the loaded object's Id.
		/// </summary>
		private long _dokumentId;

		/// <summary>
		/// nicht mit Nagle-API nutzbar, da ObjectLock in DAL definiert ist
		/// </summary>
		[NonSerialized]
		[SuppressMessage("Performance", "CA1805:Do not initialize unnecessarily",
		Justification = "not used with nagle api")]
		private Vallalia.IObjectLock objectLock = null;

		/// <summary>
		/// ObjectLock wird im BOM vom Typ Vallalia.BusinessLayer verwendet, dort muss ein Wert 
		/// vorhanden sein, um Types herleiten zu können. Aber wenn kein Objekt vorhanden 
		/// ist, können wir nicht entscheiden, ob es per Lazy loading geladen wurde.
		/// </summary>
		[NonSerialized]
		[SuppressMessage("Performance", "CA1805:Do not initialize unnecessarily",
		Justification = "not used with nagle api")]
		private bool lockLoaded = false;

		/// <summary>
		/// Snapshot made by BeginTransaction and read by RollbackTransaction; it is not serialized,
		/// so a deserialized object starts without one.
		/// </summary>
		[NonSerialized]
		[SuppressMessage("Performance", "CA1805:Do not initialize unnecessarily",
		Justification = "not used with nagle api")]
		private DokCheckout trCopy = null;

		#endregion

		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		public DokCheckout()
		{
		}

		#endregion

	#region Public Properties

	/// <summary>
	/// Ausgechecktes Dokument
	/// </summary>
	[Vallalia.ComponentModel.FullDisplayName("Ausgechecktes Dokument")]	[Vallalia.ComponentModel.Required( true )]
	[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]	[DefaultValue(null)]
	public virtual DokBase Dokument
	{
		get
		{
			return _dokument;
		}
		set
		{
			// Reference comparison: assigning a different instance with the same Id still counts
			// as a change.
			if (!Object.ReferenceEquals(_dokument, value))
			{
				_dokument = value;
				Changed = true;
				
				// Keeps the id in step with the reference; assigning null drives DokumentId to 0.
				DokumentId = (value != null ? value.Id : 0);
				OnPropertyChanged(new PropertyChangedEventArgs("Dokument"));
			}
		}
	}

	/// <summary>
	/// Id HistoryEntry
	/// </summary>
	[Vallalia.ComponentModel.DisplayFormat("0.")]	
	public virtual long HistoryId
	{
		get
		{
			return _historyId;
		}
		set
		{
			if (this._historyId != value)
			{
				_historyId = value;
				Changed = true;
				OnPropertyChanged(new PropertyChangedEventArgs("HistoryId"));
			}
		}
	}

	/// <summary>
	/// Name des Rechners
	/// </summary>
	[DisplayName("Rechner")]
	[System.ComponentModel.Description("Name des Rechners")]
	[Vallalia.ComponentModel.Required( true )]
	public virtual string MachineName
	{
		get
		{
			return _machineName;
		}
		set
		{
			// Object.Equals compares strings by value and treats two nulls as equal, so
			// reassigning the same text raises no event and leaves Changed untouched.
			if (!Object.Equals(_machineName, value))
			{
				_machineName = value;
				Changed = true;
				OnPropertyChanged(new PropertyChangedEventArgs("MachineName"));
			}
		}
	}

	/// <summary>
	/// Arbeitskopie auf Rechner
	/// </summary>
	[System.ComponentModel.Description("Arbeitskopie")]
	[Vallalia.ComponentModel.Required( true )]
	public virtual string LocalPath
	{
		get
		{
			return _localPath;
		}
		set
		{
			if (!Object.Equals(_localPath, value))
			{
				_localPath = value;
				Changed = true;
				OnPropertyChanged(new PropertyChangedEventArgs("LocalPath"));
			}
		}
	}

	/// <summary>
    /// OrigTimeStamp
    /// </summary>
	[Vallalia.ComponentModel.Required( true )]
	public virtual DateTime OrigTimeStamp
	{
		get
		{
			return _origTimeStamp;
		}
		set
		{
			if (!Object.Equals(_origTimeStamp, value))
			{
				_origTimeStamp = value;
				Changed = true;
				OnPropertyChanged(new PropertyChangedEventArgs("OrigTimeStamp"));
			}
		}
	}

	/// <summary>
    /// CRC
    /// </summary>
	[Vallalia.ComponentModel.Required( true )]	[Vallalia.ComponentModel.DisplayFormat("0.")]
	public virtual int CRC
	{
		get
		{
			return _cRC;
		}
		set
		{
			if (!Object.Equals(_cRC, value))
			{
				_cRC = value;
				Changed = true;
				OnPropertyChanged(new PropertyChangedEventArgs("CRC"));
			}
		}
	}

	/// <summary>
    /// OrigChunks
    /// </summary>
	[Vallalia.ComponentModel.Required( true )]
	public virtual byte[] OrigChunks
	{
		get
		{
			return _origChunks;
		}
		set
		{
			// Compared by reference, so a new array with identical bytes still marks the object
			// changed.
			if (!Object.ReferenceEquals(_origChunks, value))
			{
				_origChunks = value;
				Changed = true;
				OnPropertyChanged(new PropertyChangedEventArgs("OrigChunks"));
			}
		}
	}

	/// <summary>
    /// State
    /// </summary>
	[System.ComponentModel.DisplayName("Status")]	[Vallalia.ComponentModel.Required( true )]
	public virtual Vallalia.DokCheckOutState State
	{
		get
		{
			return _state;
		}
		set
		{
			if (!Object.Equals(_state, value))
			{
				_state = value;
				Changed = true;
				OnPropertyChanged(new PropertyChangedEventArgs("State"));
			}
		}
	}

	/// <summary>
	/// ObjectLockId
	/// </summary>
	[Vallalia.ComponentModel.DisplayFormat("0.")]
	public virtual long LockId
	{
		get
		{
			return _lockId;
		}
		set
		{
			if (!Object.Equals(_lockId, value))
			{
				_lockId = value;
				Changed = true;
				OnPropertyChanged(new PropertyChangedEventArgs("LockId"));
			}
		}
	}

	/// <summary>
    /// Comment
    /// </summary>
	[DisplayName("Kommentar")]
	public virtual string Comment
	{
		get
		{
			return _comment;
		}
		set
		{
			if (!Object.Equals(_comment, value))
			{
				_comment = value;
				Changed = true;
				OnPropertyChanged(new PropertyChangedEventArgs("Comment"));
			}
		}
	}
		#endregion

		#region for bom-core internal use only

		/// <summary>
		/// Ist das Dokument-Objekt geladen?
		/// ist der Fall wenn ein anderes Objekt, das mit 
		/// this verknüpft ist, direkt geladen wird.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool DokumentLoaded
		{
			get
			{
				return _dokumentLoaded;
			}
			set
			{
				_dokumentLoaded = value;
			}
		}

        /// <summary>
		/// Id of Dokument
		/// </summary>
		public virtual long DokumentId
		{
			get
			{
                // WICHTIG: nicht die Richtung umdrehen, sonst führt 
                // das zur endlosen Rekursion!
                return (this.Dokument != null)?(this.Dokument.Id):(_dokumentId);
			}
			set
			{
				// Equal ids return at once, which also ends the nested call made by the Dokument
				// setter below.
				if (_dokumentId != value)
				{
					_dokumentId = value;
					OnPropertyChanged("DokumentId");
					Changed = true;

					// A loaded document with another Id is dropped. Example: Dokument has Id 5 and
					// DokumentId is set to 7; _dokumentId becomes 7, then Dokument = null
					// re-enters this setter with 0 and overwrites _dokumentId with 0, so the
					// following lines write 7 back and mark the reference as not loaded.
					if (_dokument != null && _dokument.Id != value)
					{
					    this.Dokument = null;
						_dokumentLoaded = false;
						_dokumentId = value;
						OnPropertyChanged("DokumentId");
					}
				}
			}
		}

        /// <summary>
        /// Assigns the reference and its id without setting Changed and without the DokumentId
        /// event, so the object can be filled without looking edited; the Dokument event is raised
        /// only when asked for.
        /// </summary>
        protected internal void SetDokument(DokBase value, bool raisePropertyChanged)
        {
            _dokument = value;

            if (value == null)
            {
                _dokumentId = 0;
            }
            else
            {
                _dokumentId = value.Id;
            }

            if (raisePropertyChanged)
            {
                OnPropertyChanged("Dokument");
            }
        }
		#endregion
		
#region IObject Implementation

		public static bool BaseObjectEquals(DokCheckout x, DokCheckout y)
		{
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Compares the ten stored properties in a fixed order and returns false at the first
		/// mismatch; a property is skipped when ignoreProperty returns true for its name. The
		/// document is compared by DokumentId, not by object, and treatNullAndEmptyArrayAsEqual is
		/// handed to ArrayHelper.Equals for OrigChunks.
		/// </summary>
		public static bool BaseObjectEquals(DokCheckout x, DokCheckout y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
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

			if ((ignoreProperty != null && ignoreProperty("DokumentId")) || x.DokumentId == y.DokumentId)
			{
				if ((ignoreProperty != null && ignoreProperty("HistoryId")) || x.HistoryId == y.HistoryId)
				{
					if ((ignoreProperty != null && ignoreProperty("MachineName")) || String.Equals(x.MachineName, y.MachineName))
					{
						if ((ignoreProperty != null && ignoreProperty("LocalPath")) || String.Equals(x.LocalPath, y.LocalPath))
						{
							if ((ignoreProperty != null && ignoreProperty("OrigTimeStamp")) || x.OrigTimeStamp == y.OrigTimeStamp)
							{
								if ((ignoreProperty != null && ignoreProperty("CRC")) || x.CRC == y.CRC)
								{
									if ((ignoreProperty != null && ignoreProperty("OrigChunks")) || ArrayHelper.Equals(x.OrigChunks, y.OrigChunks, treatNullAndEmptyArrayAsEqual))
									{
										if ((ignoreProperty != null && ignoreProperty("State")) || x.State == y.State)
										{
											if ((ignoreProperty != null && ignoreProperty("LockId")) || x.LockId == y.LockId)
											{
												if ((ignoreProperty != null && ignoreProperty("Comment")) || x.Comment == y.Comment)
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

			return false;
		}

		#endregion IObject Implementation

		public bool HasChangedSinceCheckout
		{
			get
			{
				// Without a loaded document there is nothing to compare, so no change is reported.
				if (Dokument == null)
				{
					return false;
				}

				// SequenceEqual compares element by element, unlike the reference test in the
				// OrigChunks setter.
				return !(Dokument.Chunks.SequenceEqual(OrigChunks)); // für byte[] geht das
			}
		}

		public Vallalia.IObjectLock ObjectLock
		{
			get
			{
				return objectLock;
			}
			set
			{
				objectLock = value;
			}
		}

		public bool LockLoaded
		{
			get
			{
				return lockLoaded;
			}
			protected internal set
			{
				lockLoaded = value;
			}
		}

		public string ErstelltVonName
		{
			get
			{
				return ObjectLock?.UserName; // Liefert Null wenn Checkin nicht geladen ist
			}
		}

		public string RemoteMachineNameInBrackets
		{
			get
			{
				if (!IsRemoteMachine)
				{
					return string.Empty;
				}

				return "[" + MachineName + "]";
			}
		}

		public string FullRemoteName
		{
			get
			{
				// Local or UNC paths are shown unchanged; otherwise the machine is prefixed, e.g.
				// MachineName PC2 and LocalPath C:\a.doc give [PC2]C:\a.doc.
				if (!IsRemoteMachine || IsWorkingCopyUncPath)
				{
					return LocalPath;
				}

				return RemoteMachineNameInBrackets + LocalPath;
			}
		}

		/// <summary>
		/// Prüft, ob der Host im Datenbankobjekt der in der Umgebung ist
		/// </summary>
		public bool IsRemoteMachine
		{
			get
			{
				// Case-insensitive ordinal comparison with the current host; a null MachineName
				// never matches and so counts as remote.
				return !System.String.Equals(MachineName, System.Environment.MachineName, System.StringComparison.OrdinalIgnoreCase);
			}
		}

		public bool IsWorkingCopyUncPath
		{
			get
			{
				// Paths starting with two backslashes count, except the \\?\ extended-length
				// prefix: \\server\share\a.doc gives true, \\?\C:\a.doc gives false.
				return !String.IsNullOrEmpty(LocalPath) && LocalPath.StartsWith(@"\\", StringComparison.Ordinal) && !LocalPath.StartsWith(@"\\?", StringComparison.Ordinal);
			}
		}

		public bool WorkingCopyFound
		{
			get
			{
				try
				{
					// Any exception while checking the path is reported as not found.
					return File.Exists(LocalPath);
				}
				catch
				{
					return false;
				}
			}
		}

		/// <summary>
		/// Prüft, ob die aus der Datenbank ermittelte Arbeitskopie auf dem lokalen Rechnerschreibend geöffnet werden kann
		/// </summary>
		/// <returns></returns>
		public bool IsWorkingCopyWritable()
		{
			if (!WorkingCopyFound)
			{
				return false;
			}

			try
			{
				// FileShare.None fails while any other handle is open on the file, so success
				// means no other program holds it; the stream is closed at once.
				using (FileStream fileStream = new FileStream(LocalPath, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
				{
				}

				return true;
			}
			catch (Exception ex)
			{
				Trace.TraceInformation("Datei " + LocalPath + " kann nicht geöffnet werden: " + ex.Message);
				return false;
			}
		}

		/// <summary>
		/// Prüft, ob die aus der Datenbank ermittelte Arbeitkopie auf dem lokalen Rechner lesend geöffnet werden kann
		/// </summary>
		/// <returns></returns>
		public bool IsWorkingCopyReadable()
		{
			if (!WorkingCopyFound)
			{
				return false;
			}

			try
			{
				// Read, write and delete are shared, so this open succeeds even while another
				// program holds the file for editing; only readability is tested.
				using (FileStream fileStream = new FileStream(LocalPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
				{
				}

				return true;
			}
			catch (Exception ex)
			{
				Trace.TraceInformation("Datei " + LocalPath + " kann nicht geöffnet werden: " + ex.Message);
				return false;
			}
		}

		public string LocalName
		{
			get
			{
				if (!string.IsNullOrEmpty(LocalPath))
				{
					return Path.GetFileName(LocalPath);
				}
				return string.Empty;
			}
		}

		/// <summary>
		/// Zeigt Ordner mit Working copy im Explorer an
		/// </summary>
		/// <returns>True wenn durchgeführt oder Order noch existiert, sonst false</returns>
		public bool NavigateTo()
		{
			// A path on another machine that is not a UNC path cannot be reached from here.
			if (IsRemoteMachine && !IsWorkingCopyUncPath)
			{
				return false;
			}

			try
			{
				string script = LocalPath;
				// When the file is gone, its folder is opened instead if that folder still exists;
				// otherwise Explorer opens with the file selected.
				if (!WorkingCopyFound)
				{
					script = Path.GetDirectoryName(script);
					if (!Directory.Exists(script))
					{
						return false;
					}

					Process.Start("explorer.exe", "/e,\"" + script + "\"");
					return true;
				}

				Process.Start("explorer.exe", "/select,\"" + script + "\"");
				return true;
			}
			catch
			{
				// Any failure reading the path or starting Explorer reports false.
				return false;
			}
		}

		/// <summary>
		/// Overridden to set Browsable(true); get and set pass straight to the base.
		/// </summary>
		[System.ComponentModel.Browsable(true)]
		public override string ErstelltVon
		{
			get
			{
				return base.ErstelltVon;
			}

			set
			{
				base.ErstelltVon = value;
			}
		}

		[System.ComponentModel.Browsable(true)]
		public override string GeaendertVon
		{
			get
			{
				return base.GeaendertVon;
			}

			set
			{
				base.GeaendertVon = value;
			}
		}

		public string CheckState(bool ignoreMachine, out bool changed, out bool isWritable, out bool isReadable, CancellationToken cancellationToken = default)
		{
			isWritable = false;
			isReadable = false;

			string result;
			// The file is probed only when it is local, reachable by UNC, or the caller asks to
			// ignore the machine.
			if (ignoreMachine || !IsRemoteMachine || IsWorkingCopyUncPath)
			{
				if (WorkingCopyFound)
				{
					// Writable is tested first: the exclusive open succeeds only when no one else
					// has the file open, reported as geschlossen; otherwise a shared read gives
					// geöffnet.
					if (IsWorkingCopyWritable())
					{
						// The file CRC is cast to int to match the stored CRC; the cancellation
						// token is passed on to the CRC calculation.
						changed = CRC != (int)CRC32.FileCRC(LocalPath, cancellationToken);
						result = "geschlossen, " + (changed ? "geändert" : "unverändert");
						isReadable = true;
						isWritable = true;
					}
					else if (IsWorkingCopyReadable())
					{
						changed = CRC != (int)CRC32.FileCRC(LocalPath, cancellationToken);
						result = "geöffnet, " + (changed ? "geändert" : "unverändert");
						isReadable = true;
					}
					else
					{
						// Whenever the file cannot be read, changed is reported as true.
						result = "nicht lesbar";
						changed = true;
					}
				}
				else
				{
					result = "nicht gefunden";
					changed = true;
				}
			}
			else
			{
				result = "Die Arbeitskopie befindet sich auf einem anderen Rechner";
				changed = true;
			}

			// The database check is independent of the file check, e.g. an unchanged closed file
			// with edited chunks gives "geschlossen, unverändert, in der Datenbank geändert!".
			if (HasChangedSinceCheckout)
			{
				result += ", in der Datenbank geändert!";
			}

			return result;
		}

#region transaction

		protected override void BeginTransaction()
		{
			base.BeginTransaction();
			// The clone is taken after the base call and holds the values restored on rollback.
			trCopy = (DokCheckout)Clone();
		}

		protected override void CommitTranscation()
		{
			base.CommitTranscation();
			// Dropping the snapshot ends the transaction; a rollback without a new begin finds no
			// copy.
			trCopy = null;
		}

		protected override void RollbackTransaction()
		{
			base.RollbackTransaction();
			// Values go back through the property setters, which raise PropertyChanged and set
			// Changed; Changed is assigned last so it ends with the snapshot's value.
			if (trCopy != null)
			{
                LockId = trCopy.LockId;
                Geloescht = trCopy.Geloescht;
                State = trCopy.State;
                MachineName = trCopy.MachineName;
                Changed = trCopy.Changed;
            }
        }
#endregion
    }
}
