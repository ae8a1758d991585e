using System;
using System.ComponentModel;
using System.Diagnostics;
using Vallalia.ComponentModel;

namespace Vallalia
{
	/// <summary>
	/// Base of every persisted business object: the id and the audit fields every table carries
	/// (erstelltvon, erstelltam, geaendertvon, geaendertam, erstelltvonfirmaid, geloescht), the
	/// Changed flag, change notification, initialisation mode while loading and column validation.
	/// </summary>
	[Serializable]
	[DebuggerDisplay("{GetType().Name,nq} Id: {Id} Changed: {Changed}")]
	public abstract class BaseObject : IBaseObject, INotifyPropertyChanged, IDataErrorInfo, ISupportInitialize, ITransactableObject
	{
		private long _id;
		private bool _changed;
		private bool _geloescht;
		private string _erstelltVon;
		private DateTime _erstelltAm;
		private string _geaendertVon;
		private DateTime _geaendertAm;
		private long _erstelltVonFirmaId;
		private bool _isInvalid;
		private DateTime _timeStamp;
		private bool _timeStampSpecified;

		[NonSerialized]
		private int _initializing;

		[NonSerialized]
		private PropertyChangedEventHandler _propertyChanged;

		[NonSerialized]
		private object[] _transactionCopy;

		protected BaseObject()
		{
		}

		/// <summary>Occurs when a property value changes.</summary>
		public event PropertyChangedEventHandler PropertyChanged
		{
			add { _propertyChanged += value; }
			remove { _propertyChanged -= value; }
		}

		/// <summary>The primary key; 0 for an object that was never saved.</summary>
		[Browsable(false)]
		[ListBrowsable(false)]
		public virtual long Id
		{
			get { return _id; }
			set
			{
				if (_id != value)
				{
					_id = value;
					OnPropertyChanged("Id");
				}
			}
		}

		/// <summary>True while the object holds changes that are not yet saved.</summary>
		[Browsable(false)]
		[ListBrowsable(false)]
		public virtual bool Changed
		{
			get { return _changed; }
			set
			{
				// While loading, setters run without marking the object dirty.
				if (value && Initializing)
					return;
				_changed = value;
			}
		}

		/// <summary>Marks the object as deleted; it is removed when it is saved.</summary>
		[Browsable(false)]
		[ListBrowsable(false)]
		public virtual bool Geloescht
		{
			get { return _geloescht; }
			set
			{
				if (_geloescht != value)
				{
					_geloescht = value;
					Changed = true;
					OnPropertyChanged("Geloescht");
				}
			}
		}

		[Browsable(false)]
		[ListBrowsable(false)]
		public virtual string ErstelltVon
		{
			get { return _erstelltVon; }
			set { _erstelltVon = value; }
		}

		[Browsable(false)]
		[ListBrowsable(false)]
		public virtual DateTime ErstelltAm
		{
			get { return _erstelltAm; }
			set { _erstelltAm = value; }
		}

		[Browsable(false)]
		[ListBrowsable(false)]
		public virtual string GeaendertVon
		{
			get { return _geaendertVon; }
			set { _geaendertVon = value; }
		}

		[Browsable(false)]
		[ListBrowsable(false)]
		public virtual DateTime GeaendertAm
		{
			get { return _geaendertAm; }
			set { _geaendertAm = value; }
		}

		/// <summary>The firm that created the object; 0 means it belongs to all firms.</summary>
		[Browsable(false)]
		[ListBrowsable(false)]
		public virtual long ErstelltVonFirmaId
		{
			get { return _erstelltVonFirmaId; }
			set { _erstelltVonFirmaId = value; }
		}

		/// <summary>True for an object that was never saved.</summary>
		[Browsable(false)]
		[ListBrowsable(false)]
		public bool IsNew
		{
			get { return Id == 0; }
		}

		/// <summary>When the object was last saved: the change time, or the creation time if it was never changed.</summary>
		[Browsable(false)]
		[ListBrowsable(false)]
		public DateTime LastSaveTime
		{
			get { return GeaendertAm > ErstelltAm ? GeaendertAm : ErstelltAm; }
		}

		/// <summary>True between BeginInit and the matching EndInit.</summary>
		[Browsable(false)]
		[ListBrowsable(false)]
		public bool Initializing
		{
			get { return _initializing > 0; }
		}

		/// <summary>The first column error; empty when the object is valid.</summary>
		[Browsable(false)]
		[ListBrowsable(false)]
		public virtual string Error
		{
			get
			{
				foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(this))
				{
					string error = GetColumnError(property.Name);
					if (!string.IsNullOrEmpty(error))
						return error;
				}
				return string.Empty;
			}
		}

		public virtual string this[string columnName]
		{
			get { return GetColumnError(columnName); }
		}

		/// <summary>
		/// The error of one column; a null or empty string means the column is valid. A member marked
		/// [Required(true)] that is not validly set (095 EditManager.InvalidRequiredPropertiesEx) is an error;
		/// a reference counts as set when its key (the member's name with "Id", as MandantId) is.
		/// </summary>
		protected virtual string GetColumnError(string columnName)
		{
			System.Reflection.PropertyInfo property;
			if (!DrariRia.Controls.Edit.EditManager.InvalidRequiredPropertiesEx(this).TryGetValue(columnName, out property))
				return string.Empty;
			System.Reflection.PropertyInfo key = property.PropertyType.IsValueType ? null : GetType().GetProperty(columnName + "Id", typeof(long));
			if (key != null && (long)key.GetValue(this, null) != 0)
				return string.Empty;
			return "Fehlende Angaben (" + DrariRia.Controls.Edit.EditManager.GetDisplayName(property) + ")";
		}

		public void BeginInit()
		{
			_initializing++;
			if (_initializing == 1)
				BeginInitialize();
		}

		public void EndInit()
		{
			if (_initializing == 0)
				return;
			if (_initializing == 1)
				EndInitialize();
			_initializing--;
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected virtual void BeginInitialize()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected virtual void EndInitialize()
		{
		}

		/// <summary>Sets a field; when the value differs, marks the object changed and raises PropertyChanged.</summary>
		protected bool SetProperty<T>(ref T field, T value, string propertyName)
		{
			if (Equals(field, value))
				return false;
			field = value;
			Changed = true;
			OnPropertyChanged(propertyName);
			return true;
		}

		protected void OnPropertyChanged(string propertyName)
		{
			OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
		}

		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			_propertyChanged?.Invoke(this, e);
		}

		/// <summary>
		/// Raises PropertyChanged for a property whose value depends on another object, e.g. a posting's
		/// open-item list when its additional info changes.
		/// </summary>
		internal void RaisePropertyChanged(string propertyName)
		{
			OnPropertyChanged(propertyName);
		}

		/// <summary>Starts an edit that can be undone (see BeginTransaction).</summary>
		public void Begin()
		{
			BeginTransaction();
		}

		/// <summary>Sets the firm that created the object, as read from the database.</summary>
		public void SetFirmaId(long firmaId)
		{
			_erstelltVonFirmaId = firmaId;
		}

		void ITransactableObject.Commit()
		{
			CommitTranscation();
		}

		void ITransactableObject.Rollback()
		{
			RollbackTransaction();
		}

		/// <summary>Starts an edit that can be undone: keeps the bookkeeping fields to restore.</summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected virtual void BeginTransaction()
		{
			_transactionCopy = new object[] { _id, _changed, _geloescht, _erstelltVon, _erstelltAm, _geaendertVon, _geaendertAm, _erstelltVonFirmaId };
		}

		/// <summary>Ends the edit and keeps its changes.</summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected virtual void CommitTranscation()
		{
			_transactionCopy = null;
		}

		/// <summary>Ends the edit and restores the bookkeeping fields kept by BeginTransaction.</summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected virtual void RollbackTransaction()
		{
			object[] copy = _transactionCopy;
			if (copy == null)
				return;
			_id = (long)copy[0];
			_changed = (bool)copy[1];
			_geloescht = (bool)copy[2];
			_erstelltVon = (string)copy[3];
			_erstelltAm = (DateTime)copy[4];
			_geaendertVon = (string)copy[5];
			_geaendertAm = (DateTime)copy[6];
			_erstelltVonFirmaId = (long)copy[7];
			_transactionCopy = null;
		}

		/// <summary>
		/// Marks a placeholder that stands for a record that could not be found (the entities'
		/// Invalid objects); only the entity itself sets it.
		/// </summary>
		[Browsable(false)]
		public virtual bool IsInvalid
		{
			get { return _isInvalid; }
			protected set { _isInvalid = value; }
		}

		/// <summary>The row version the record had when it was loaded.</summary>
		[Browsable(false)]
		public virtual DateTime TimeStamp
		{
			get { return _timeStamp; }
			set { _timeStamp = value; }
		}

		/// <summary>Whether TimeStamp holds a row version (the XML serializer writes it only then).</summary>
		[Browsable(false)]
		public virtual bool TimeStampSpecified
		{
			get { return _timeStampSpecified; }
			set { _timeStampSpecified = value; }
		}

		/// <summary>
		/// A shallow copy of the object with the same field values; the copy has no
		/// PropertyChanged listeners and no open transaction.
		/// </summary>
		public virtual object Clone()
		{
			BaseObject copy = (BaseObject)MemberwiseClone();
			copy._propertyChanged = null;
			copy._transactionCopy = null;
			copy._initializing = 0;
			return copy;
		}

		/// <summary>
		/// A copy of the object. With <paramref name="deep"/> the objects and lists it holds are copied as well
		/// (through serialization), so parent and child references point into the copy, and the copy and every
		/// object it holds carry no database id (Id 0), to be saved as new rows or carried to another database;
		/// without, as <see cref="Clone()"/>.
		/// </summary>
		public BaseObject Clone(bool deep)
		{
			if (!deep)
				return (BaseObject)Clone();
			using (var stream = new System.IO.MemoryStream())
			{
				var formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter(null,
					new System.Runtime.Serialization.StreamingContext(System.Runtime.Serialization.StreamingContextStates.Clone));
				formatter.Serialize(stream, this);
				stream.Position = 0;
				return (BaseObject)formatter.Deserialize(stream);
			}
		}

		[System.Runtime.Serialization.OnDeserialized]
		private void ClearIdOfClone(System.Runtime.Serialization.StreamingContext context)
		{
			if (context.State == System.Runtime.Serialization.StreamingContextStates.Clone)
				_id = 0;
		}

		/// <summary>The handlers currently listening to PropertyChanged.</summary>
		protected Delegate[] GetPropertyChangedInvocationList()
		{
			return _propertyChanged?.GetInvocationList() ?? new Delegate[0];
		}

		/// <summary>Sets the audit fields of a save: creation on the first save, change afterwards.</summary>
		public void Stamp(string user, DateTime now)
		{
			if (Id == 0 || ErstelltAm == DateTime.MinValue)
			{
				ErstelltVon = user;
				ErstelltAm = now;
			}
			else
			{
				GeaendertVon = user;
				GeaendertAm = now;
			}
		}
	}
}
