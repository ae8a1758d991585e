/*
 * Serializable business object that links a stored DokBase document and a
 * NachdigalBelegNachreichung under a NachdigalState status, and exposes the document as an
 * attachment. Each reference keeps an id field in step with its object: setting the object updates
 * the id, and setting an id that differs from the attached object's Id detaches the object. Public
 * setters set Changed and raise PropertyChanged, while the Set methods write the fields quietly.
 * File name, date and size come from the document when one is attached, otherwise from a local
 * file path.
 */
using Vallalia.ComponentModel;
using Vallalia.Kanzlei;
using System;
using System.ComponentModel;
using System.IO;

namespace Vallalia.Steuern
{
	[Serializable]
	public class NachdigalDok : BaseObject, IAttachment, IDokumentContainer
	{
		public NachdigalDok()
		{
		}

		#region "Dokument"

		DokBase _dokument;

		/// <summary>
		/// Gets/sets the child object (of type DokBase).
		/// </summary>
		[FullDisplayName("Nachdigal-Dokument")]
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[OnReferrerDeleted(DeleteReferredAction.CascadeOrphaned)]
		[DefaultValue(null)]
		public virtual DokBase Dokument
		{
			get
			{
				return this._dokument;
			}
			set
			{
				// Comparison is by reference, so assigning an equal but distinct instance still
				// counts as a change.
				if (!object.ReferenceEquals(this._dokument, value))
				{
					this._dokument = value;
					Changed = true;
					// _dokument is assigned first so the DokumentId setter sees the new object,
					// finds its Id matching and does not detach it; null gives id 0.
					DokumentId = (value != null) ? value.Id : 0;

					OnPropertyChanged("Dokument");
				}
			}
		}

		#endregion

		#region "Status"

		NachdigalState _status;

		/// <summary>
		/// Gets or sets status (enum NachdigalState).
		/// </summary>
		[Required(true)]
		public virtual NachdigalState Status
        {
			get
			{
                return this._status;
			}
			set
			{
                if (this._status != value)
				{
                    this._status = value;
					Changed = true;

					OnPropertyChanged("Status");
				}
			}
		}

		#endregion

		#region "Belegnachreichung"

		NachdigalBelegNachreichung _belegnachreichung;

		/// <summary>
		/// Gets/sets the child object (of type NachdigalBelegNachreichung).
		/// </summary>
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual NachdigalBelegNachreichung Belegnachreichung
		{
			get
			{
				return this._belegnachreichung;
			}
			set
			{
				if (!object.ReferenceEquals(this._belegnachreichung, value))
				{
					this._belegnachreichung = value;
					Changed = true;
					BelegnachreichungId = (value != null) ? value.Id : 0;

					OnPropertyChanged("Belegnachreichung");
				}
			}
		}

		#endregion


		#region "Properties"

		// DokBase Dokument
		bool _dokumentLoaded;
		[Browsable(false)]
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

		long _dokumentId;
		public virtual long DokumentId
		{
			get
			{
				// The attached object's Id wins over the cached field, which only matters when no
				// document is attached.
				if (Dokument != null)
					return Dokument.Id;
				else
					return this._dokumentId;
			}
			set
			{
				if (_dokumentId != value)
				{
					_dokumentId = value;

					OnPropertyChanged("DokumentId");
					Changed = true;

					// Tell child object that its container has been assigned another key value
					if (_dokument != null && _dokument.Id != value)
					{
						Dokument = null;
						_dokumentLoaded = false;
						_dokumentId = value;
						OnPropertyChanged("DokumentId");
					}
				}
			}
		}

		/// <summary>
		/// SetDokument
		/// </summary>
		/// <remarks>
		/// This method was added to support the "disconnected DataSet" models. Don't use
		/// </remarks>
		protected internal void SetDokument(DokBase value, bool raisePropertyChanged)
		{
			// Writes the fields directly: no Changed flag, no detach logic, and the loaded flag is
			// left as it is.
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
				OnPropertyChanged("Dokument");
		}

		// NachdigalBelegNachreichung Belegnachreichung
		bool _belegnachreichungLoaded;
		[Browsable(false)]
		public bool BelegnachreichungLoaded
		{
			get
			{
				return _belegnachreichungLoaded;
			}
			set
			{
				_belegnachreichungLoaded = value;
			}
		}

		long _belegnachreichungId;
		public virtual long BelegnachreichungId
		{
			get
			{
				if (Belegnachreichung != null)
					return Belegnachreichung.Id;
				else
					return this._belegnachreichungId;
			}
			set
			{
				if (_belegnachreichungId != value)
				{
					_belegnachreichungId = value;

					OnPropertyChanged("BelegnachreichungId");
					Changed = true;

					// Tell child object that its container has been assigned another key value
					if (_belegnachreichung != null && _belegnachreichung.Id != value)
					{
						Belegnachreichung = null;
						_belegnachreichungLoaded = false;
						_belegnachreichungId = value;
						OnPropertyChanged("BelegnachreichungId");
					}
				}
			}
		}

		/// <summary>
		/// SetBelegnachreichung
		/// </summary>
		/// <remarks>
		/// This method was added to support the "disconnected DataSet" models. Don't use
		/// </remarks>
		protected internal void SetBelegnachreichung(NachdigalBelegNachreichung value, bool raisePropertyChanged)
		{
			_belegnachreichung = value;

			if (value == null)
			{
				_belegnachreichungId = 0;
			}
			else
			{
				_belegnachreichungId = value.Id;
			}

			if (raisePropertyChanged)
				OnPropertyChanged("Belegnachreichung");
		}

		#endregion "Properties"

		#region "Equals"

		public static bool BaseObjectEquals(NachdigalDok x, NachdigalDok y)
		{
			return BaseObjectEquals(x, y, true);
		}

		/// <summary>
		/// Compares only DokumentId, Status and BelegnachreichungId through their getters, so
		/// attached objects' Ids are used. ignoreProperty receives each of these names and skips
		/// that comparison when it returns true. Two nulls count as equal.
		/// </summary>
		public static bool BaseObjectEquals(NachdigalDok x, NachdigalDok y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// If both are null, or both are same instance, return true.
			if (object.ReferenceEquals(x, y))
			{
				return true;
			}
			// If one is null, but not both, return false.
			if ((x == null) || (y == null))
			{
				return false;
			}
			// Compare non-array fields
			if ((ignoreProperty == null || !ignoreProperty("DokumentId")) && x.DokumentId != y.DokumentId)
				return false;

			if ((ignoreProperty == null || !ignoreProperty("Status")) && x.Status != y.Status)
				return false;

			if ((ignoreProperty == null || !ignoreProperty("BelegnachreichungId")) && x.BelegnachreichungId != y.BelegnachreichungId)
				return false;

			return true;
		}

		#endregion "Equals"

		#region "Other"

		public bool InDatabase
		{
			get
			{
				// A document id of 0, the value used when no document is attached, reads as not
				// stored.
				return DokumentId > 0;
			}
		}

		[Description("Letztes Änderungsdatum des Dokumentes")]
		public virtual DateTime Datum {
            get {
				// Falls back in order: the document's change date unless it is DateTime.MinValue,
				// then its creation date, then the local file's last write time, then the value
				// set through the protected setter.
				if (Dokument != null && Dokument.GeaendertAm != DateTime.MinValue)
					return Dokument.GeaendertAm;
				else if (Dokument != null)
					return Dokument.ErstelltAm;
				else if (fileInfo != null && fileInfo.Exists)
					return fileInfo.LastWriteTime;
				else
					return dateiDatum;
			}
            protected set {
				dateiDatum = value;
            }
        }

		private DateTime dateiDatum;

		private string filename;
		private FileInfo fileInfo;

		public virtual string FileName
		{
			get
			{
				// With a document attached, both reading and writing go to its Dateiname.
				// Otherwise only the local name field is used, and setting it changes neither the
				// full path, the file info nor Changed.
				if (Dokument != null)
					return Dokument.Dateiname;
				else
					return filename;
			}
			set
			{
				if (Dokument == null)
					filename = value;
				else
					Dokument.Dateiname = value; 
			}
		}

		private string fullFilename;
		public string FullFileName {
            get {
				// When a document is attached the getter returns its Dateiname, but the setter
				// below still only updates the local path fields.
				if (this.Dokument == null)
					return this.fullFilename;
				else
					return this.Dokument.Dateiname;
			}
            set {
				if (!string.Equals(value, this.fullFilename))
                {
					// The FileInfo is built before any field is assigned, so if its constructor
					// throws for a malformed path the object stays unchanged; null or empty clears
					// path, file info and short name.
					FileInfo info = string.IsNullOrEmpty(value) ? null : new FileInfo(value);
					this.fullFilename = value;
					fileInfo = info;
					filename = (info != null) ? info.Name : null;
					Changed = true;
				}
			}
        }

		bool IAttachment.DeleteAllowed
		{
			get
			{
				return true;
			}
		}

		bool IAttachment.IsDeleted
		{
			get
			{
				return this.Geloescht;
			}
			set
			{
				this.Geloescht = value;
			}
		}

		string IAttachment.LocalFileName
		{
			get
			{
				return null;
			}
		}


		int IAttachment.Size
		{
			get
			{
				// Size comes from the document, else from the existing local file, else -1.
				if (Dokument != null)
					return Dokument.Groesse;
				else if (fileInfo != null && fileInfo.Exists)
					return (int)fileInfo.Length;
				else
					return -1;
			}
		}

		long IAttachment.Id
		{
			get
			{
				return DokumentId;
			}
		}

		bool IAttachment.RenameAllowed
		{
			get
			{
				return true;
			}
		}

		Dokument IDokumentContainer.Dokument
		{
			get
            {
				// The as-cast yields null when the attached DokBase is not a Dokument.
				return Dokument as Dokument;
            }
		}

        #endregion
    }
}
