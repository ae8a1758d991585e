using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Data
{
	/// <summary>
	/// Represents a '<see cref="DeletedDataLog">DeletedDataLog</see>' object.
	/// </summary>
	[Serializable]
	public class DeletedDataLog : Vallalia.BaseObject
	{
		/// <summary>
		/// Represents a private field.
		/// </summary>
		private Vallalia.Kanzlei.DokBase _dokument = default(Vallalia.Kanzlei.DokBase);
		/// <summary>
		/// Represents a private field.
		/// </summary>
		private string _sqlQueries = default(string);
		/// <summary>
		/// Represents a private field.
		/// </summary>
		private Vallalia.DeletedDataLogStatus _runStatus = default(Vallalia.DeletedDataLogStatus);
		/// <summary>
		/// Represents a private field.
		/// </summary>
		private string _progVer = default(string);
		/// <summary>
		/// Represents a private field.
		/// </summary>
		private Vallalia.DeletedDataLogType _logType = default(Vallalia.DeletedDataLogType);


		/// <summary>
		/// Initializes a new instance of the <see cref="DeletedDataLog">DeletedDataLog</see> class.
		/// </summary>
		public DeletedDataLog()
		{
		}

		/// <summary>
		/// Gets or sets the '<see cref="Vallalia.Kanzlei.DokBase">Vallalia.Kanzlei.DokBase</see>' value.
		/// </summary>
		[FullDisplayName("Protokoll gelöschte Daten")]
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[OnReferrerDeleted(DeleteReferredAction.Cascade)]
		[DefaultValue(default(Vallalia.Kanzlei.DokBase))]
		public virtual Vallalia.Kanzlei.DokBase Dokument
		{
			// Dokument is required for this log, so a null here marks an incomplete entry but is
			// not rejected by the setter.
			get { return this._dokument; }
			set
			{
				if (this._dokument != value)
				{
					this._dokument = value;
					this.Changed = true;
					// Keeps the foreign key in step with the related object; clearing Dokument
					// resets the id to 0, which the DokumentId setter then sees as a change.
					this.DokumentId = (value == null) ? default(long) : value.Id;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Dokument"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the 'SqlQueries' value.
		/// </summary>
		public virtual string SqlQueries
		{
			get { return this._sqlQueries; }
			set
			{
				if (this._sqlQueries != value)
				{
					this._sqlQueries = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("SqlQueries"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the 'RunStatus' value.
		/// </summary>
		public virtual Vallalia.DeletedDataLogStatus RunStatus
		{
			get { return this._runStatus; }
			set
			{
				if (this._runStatus != value)
				{
					this._runStatus = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("RunStatus"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the 'ProgVer' value.
		/// </summary>
		public virtual string ProgVer
		{
			get { return this._progVer; }
			set
			{
				if (this._progVer != value)
				{
					this._progVer = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("ProgVer"));
				}
			}
		}

		/// <summary>
		/// Gets or sets the 'LogType' value.
		/// </summary>
		public virtual Vallalia.DeletedDataLogType LogType
		{
			get { return this._logType; }
			set
			{
				if (this._logType != value)
				{
					this._logType = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("LogType"));
				}
			}
		}

		/// <summary>
		/// Represents a private field.
		/// </summary>
		private bool _dokumentLoaded;
		/// <summary>
		/// Represents a private field.
		/// </summary>
		private long _dokumentId;

		/// <summary>
		/// Gets or sets a value to indicate whether the '<see cref="Dokument">Dokument</see>' object was already loaded or not.
		/// </summary>
		[Browsable(false)]
		public bool DokumentLoaded
		{
			get { return this._dokumentLoaded; }
			set { _dokumentLoaded = value; }
		}

		/// <summary>
		/// Gets or sets the 'DokumentId' value.
		/// </summary>
		/// <remarks>
		/// <para>Use the property to access or modify the database column '<c>dokumentId</c>'.</para>
		///
		/// <para>This property is used to get or set the primary key value of the '<see cref="Dokument">Dokument</see>' related object. Use <see cref="Dokument">Dokument</see> to access and
		/// work with the associated object itself.</para>
		///
		/// <para>If the '<see cref="Dokument">Dokument</see>' related object is already loaded, the value returned by this property and the one returned by the
		/// <see cref="Dokument">Dokument</see> property can differ! The <see cref="Dokument">Dokument</see> property could be <c>null</c>, but this property could
		/// nevertheless return a non-null value.</para>
		/// </remarks>
		public virtual long DokumentId
		{
			get
			{
				// A loaded related object wins over the stored id, so the returned id follows
				// Dokument.Id even if that object's id changes after assignment.
				if (this.Dokument == null)
				{
					// return value from the internal (ID) value
					return this._dokumentId;
				}
				else
				{
					// return value from the related object's Id property
					return this.Dokument.Id;
				}
			}
			set
			{
				if (this._dokumentId != value)
				{
					// set internal (ID) value
					this._dokumentId = value;
					this.OnPropertyChanged("DokumentId");
					this.Changed = true;

					// Assigning an id that no longer matches the loaded object drops that object,
					// so Dokument and DokumentId never point at different records.
					if (this._dokument != null && this._dokument.Id != value)
					{
						// if there is already an related object, set it to null to clear it out...
						this.Dokument = null;
						// Setting Dokument to null ran the Dokument setter, which wrote 0 into the
						// id; the stored id must be put back afterwards or the new value is lost.
						this._dokumentLoaded = false;

						// restore the ID value, because setting 'Dokument' to null clears it out here
						this._dokumentId = value;
						this.OnPropertyChanged("DokumentId");
					}
				}
			}
		}

		/// <summary>
		/// Directly sets the 'Dokument' handled by the object to a value, without invoking any logic like relationship handling, etc.
		/// </summary>
		/// <param name="value">The value to set.</param>
		/// <param name="raisePropertyChanged"></param>
		/// <remarks>
		/// <para>This method must only be used from within derived classes! It is only used to implement some things internal and should not be used from the outside.</para>
		/// </remarks>
		protected internal void SetDokument(Vallalia.Kanzlei.DokBase value, bool raisePropertyChanged)
		{
			// Bypasses the Dokument setter, so Changed stays as it was and no DokumentId
			// notification is raised; used when loading, not when editing.
			this._dokument = value;

			if (value == null)
			{
				this._dokumentId = 0;
			}
			else
			{
				// just to be safe, store the Id too
				this._dokumentId = value.Id;
			}

			if (raisePropertyChanged)
			{
				this.OnPropertyChanged("Dokument");
			}
		}

		/// <summary>
		/// Compares two '<see cref="DeletedDataLog">DeletedDataLog</see>' objects for equality.
		/// </summary>
		/// <param name="x">The first object to compare.</param>
		/// <param name="y">The second object to compare.</param>
		/// <returns><c>true</c> if the objects are considered equal, otherwise <c>false</c>.</returns>
		public static bool BaseObjectEquals(DeletedDataLog x, DeletedDataLog y)
		{
			// Ignores no property; the array flag is passed on but the field comparison never
			// reads it.
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Compares two '<see cref="DeletedDataLog">DeletedDataLog</see>' objects for equality.
		/// </summary>
		/// <param name="x">The first object to compare.</param>
		/// <param name="y">The second object to compare.</param>
		/// <param name="treatNullAndEmptyArrayAsEqual">
		///   <c>true</c> if empty arrays and NULL references are considered to be equal,
		///   otherwise <c>false</c>.
		/// </param>
		/// <returns><c>true</c> if the objects are considered equal, otherwise <c>false</c>.</returns>
		public static bool BaseObjectEquals(DeletedDataLog x, DeletedDataLog y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
		{
			if (object.ReferenceEquals(x, y))
			{
				return true;
			}
			if (x == null || y == null)
			{
				return false;
			}

			// The chained ifs act as a logical AND over all five properties; the relation is
			// compared by DokumentId, and SqlQueries and ProgVer by ordinal string equality.
			if ((ignoreProperty != null && ignoreProperty("DokumentId")) || x.DokumentId == y.DokumentId)
			if ((ignoreProperty != null && ignoreProperty("SqlQueries")) || x.SqlQueries == y.SqlQueries)
			if ((ignoreProperty != null && ignoreProperty("RunStatus")) || x.RunStatus == y.RunStatus)
			if ((ignoreProperty != null && ignoreProperty("ProgVer")) || x.ProgVer == y.ProgVer)
			if ((ignoreProperty != null && ignoreProperty("LogType")) || x.LogType == y.LogType)
			{
				return true;
			}
			return false;
		}
	}
}
