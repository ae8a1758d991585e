/*
 * Represents one document or text attachment inside a SteuerBereich, with its kind, tax type, year
 * and optional archive element, plus the field assignments made to it. The three references
 * (Bereich, Dokument and ArchivElement) are each held as an object and an Id, kept in step as in
 * the other business objects. File name, size and date come from the attached Dokument when there
 * is one, and otherwise from a local path and its FileInfo; these also serve the IAttachment view.
 * Assignments are SteuerElementZuordnung entries keyed case-insensitively by ModelPath, and saved
 * ones are marked deleted rather than removed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.IO;

using Vallalia.ComponentModel;
using Vallalia.Framework;

using Dokument = Vallalia.Kanzlei.Dokument;
using DokBase = Vallalia.Kanzlei.DokBase;

namespace Vallalia.Steuern
{
	/// <summary>BusinessObject SteuerBereichElement</summary>
	[Serializable]
	public class SteuerBereichElement : BaseObject, Kanzlei.IAttachment, Kanzlei.IDokumentContainer
	{

		// Properties
		private DateTime dateiDatum = DateTime.MinValue;

		private SteuerBereich	_bereich;	//ReferredObject
		private DokBase	_dokument;	//ReferredObject
		private SteuerElementArt	_art;
		private ArchivKennzeichnen	_archivkennzeichen;
		private TextanlageVerwendung _verwendung;
		private Steuerarten _steuerart;
		private int	_jahr;
		private SteuerBereichElement	_archivElement;	//ReferredObject
		private bool	_bereichLoaded;
		private long	_bereichId;
		private bool	_dokumentLoaded;
		private long	_dokumentId;
		private bool	_archivElementLoaded;
		private long	_archivElementId;

		// Serialized
		private string fullFilename;
		/// <summary>
		/// The local name and path are used while no Dokument is attached; the FullFileName setter
		/// fills both.
		/// </summary>
		private string filename;

		/// <summary>
		/// Built from fullFilename and read by Size and Datum to find the file on disk.
		/// </summary>
		private FileInfo fileInfo;

		public SteuerBereichElement()
		{
		}

		/// <summary>: Calculation-Area</summary>
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual SteuerBereich Bereich
		{
			get { return _bereich; }
			set
			{
				if (_bereich != value)
				{
					_bereich = value;
					this.Changed = true;
					// SteuerBereich.AddElement sets this when the element is added to an area.
					this.BereichId = value == null ? 0: value.Id;
					OnPropertyChanged(new PropertyChangedEventArgs("Bereich"));
				}
			}
		}

		/// <summary>Referenced Document</summary>
		[FullDisplayName("Steuerbereich Dokument")]
		[Required(true), OnReferredDeleted(DeleteReferrerAction.Cascade), OnReferrerDeleted(DeleteReferredAction.Cascade)]
		[DefaultValue(null)]
		public virtual DokBase Dokument
		{
			get { return _dokument; }
			set
			{
				if (_dokument != value)
				{
					_dokument = value;
					this.Changed = true;
					this.DokumentId = value == null ? 0: value.Id;
					OnPropertyChanged(new PropertyChangedEventArgs("Dokument"));
				}
			}
		}

		/// <summary>Art des Dokuments</summary>
		[Required(true)]
		public virtual SteuerElementArt Art
		{
			get { return _art; }
			set
			{
				if (_art != value)
				{
					_art = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Art"));
				}
			}
		}

		/// <summary>Reference type name</summary>
		public virtual ArchivKennzeichnen Archivkennzeichen
		{
			get { return _archivkennzeichen; }
			set
			{
				if (_archivkennzeichen != value)
				{
					_archivkennzeichen = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Archivkennzeichen"));
				}
			}
		}

		/// <summary>Reference type name</summary>
		public virtual TextanlageVerwendung Verwendung
		{
			get { return _verwendung; }
			set
			{
				if (_verwendung != value)
				{
					_verwendung = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Verwendung"));
				}
			}
		}

		public virtual Steuerarten Steuerart
		{
			get { return _steuerart; }
			set
			{
				if (_steuerart != value)
				{
					_steuerart = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Steuerart"));
				}
			}
		}

		/// <summary>Steuer-Jahr</summary>
		[DisplayFormat("0.")]
		public virtual int Jahr
		{
			get { return _jahr; }
			set
			{
				if (_jahr != value)
				{
					_jahr = value;
					this.Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Jahr"));
				}
			}
		}

		/// <summary>Für SG Gewinnausweisung wird das vorhandene Dokument als Basis verwendet.</summary>
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual SteuerBereichElement ArchivElement
		{
			get { return _archivElement; }
			set
			{
				if (_archivElement != value)
				{
					_archivElement = value;
					this.Changed = true;
					this.ArchivElementId = value == null ? 0: value.Id;
					OnPropertyChanged(new PropertyChangedEventArgs("ArchivElement"));
				}
			}
		}


		/// <summary>true, wenn zumindest einmal eine SteuerBereich zugewiesen wurde.</summary>
		[Browsable(false)]
		public bool BereichLoaded
		{
			get { return this._bereichLoaded; }
			set { this._bereichLoaded = value; }
		}

		/// <summary>true, wenn zumindest einmal eine Dokument zugewiesen wurde.</summary>
		[Browsable(false)]
		public bool DokumentLoaded
		{
			get { return this._dokumentLoaded; }
			set { this._dokumentLoaded = value; }
		}

		/// <summary>true, wenn zumindest einmal eine SteuerBereichElement zugewiesen wurde.</summary>
		[Browsable(false)]
		public bool ArchivElementLoaded
		{
			get { return this._archivElementLoaded; }
			set { this._archivElementLoaded = value; }
		}

		public virtual long BereichId
		{
			// Each Id getter prefers the loaded object's Id and falls back to the stored one.
			get { return this.Bereich?.Id ?? this._bereichId; }
			set
			{
				if (this._bereichId == value)
					return;
				this._bereichId = value;
				OnPropertyChanged("BereichId");
				this.Changed = true;
				// A loaded Bereich with another Id is dropped; its setter resets the Id to 0, so
				// the requested value is written again: Bereich Id 3 and value 8 end as Id 8 with
				// no object.
				if (this._bereich != null && this._bereich.Id != value)
				{
					this.Bereich = null;
					this._bereichLoaded = false;
					this._bereichId = value;
					OnPropertyChanged("BereichId");
				}
			}
		}

		/// <summary>
		/// Quiet setters for loading: no comparison, no Changed flag, no Loaded flag, and the event
		/// fires only on request.
		/// </summary>
		protected internal void SetBereich(SteuerBereich value, bool raisePropertyChanged)
		{
			this._bereich = value;
			if (value == null)
				this._bereichId = 0;
			else
				this._bereichId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("Bereich");
		}
		public virtual long DokumentId
		{
			get { return this.Dokument?.Id ?? this._dokumentId; }
			set
			{
				if (this._dokumentId == value)
					return;
				this._dokumentId = value;
				OnPropertyChanged("DokumentId");
				this.Changed = true;
				if (this._dokument != null && this._dokument.Id != value)
				{
					this.Dokument = null;
					this._dokumentLoaded = false;
					this._dokumentId = value;
					OnPropertyChanged("DokumentId");
				}
			}
		}

		protected internal void SetDokument(DokBase value, bool raisePropertyChanged)
		{
			this._dokument = value;
			if (value == null)
				this._dokumentId = 0;
			else
				this._dokumentId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("Dokument");
		}
		public virtual long ArchivElementId
		{
			get { return this.ArchivElement?.Id ?? this._archivElementId; }
			set
			{
				if (this._archivElementId == value)
					return;
				this._archivElementId = value;
				OnPropertyChanged("ArchivElementId");
				this.Changed = true;
				if (this._archivElement != null && this._archivElement.Id != value)
				{
					this.ArchivElement = null;
					this._archivElementLoaded = false;
					this._archivElementId = value;
					OnPropertyChanged("ArchivElementId");
				}
			}
		}

		protected internal void SetArchivElement(SteuerBereichElement value, bool raisePropertyChanged)
		{
			this._archivElement = value;
			if (value == null)
				this._archivElementId = 0;
			else
				this._archivElementId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("ArchivElement");
		}

		public static bool BaseObjectEquals(SteuerBereichElement x, SteuerBereichElement y)
		{
			return SteuerBereichElement.BaseObjectEquals(x, y, true);
		}

		/// <summary>
		/// All eight fields must match, with references compared by Id; inherited fields are not
		/// compared here, and names accepted by ignoreProperty are skipped.
		/// </summary>
		public static bool BaseObjectEquals(SteuerBereichElement x, SteuerBereichElement y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			if (object.ReferenceEquals(x, y)) return true;
			if ((object)x == null ||
				(object)y == null)
				return false;

			if (ignoreProperty != null && ignoreProperty("BereichId") || x.BereichId == y.BereichId)
				if (ignoreProperty != null && ignoreProperty("DokumentId") || x.DokumentId == y.DokumentId)
					if (ignoreProperty != null && ignoreProperty("Art") || x.Art == y.Art)
						if (ignoreProperty != null && ignoreProperty("Archivkennzeichen") || x.Archivkennzeichen == y.Archivkennzeichen)
							if (ignoreProperty != null && ignoreProperty("Verwendung") || x.Verwendung == y.Verwendung)
								if (ignoreProperty != null && ignoreProperty("Steuerart") || x.Steuerart == y.Steuerart)
									if (ignoreProperty != null && ignoreProperty("Jahr") || x.Jahr == y.Jahr)
										if (ignoreProperty != null && ignoreProperty("ArchivElementId") || x.ArchivElementId == y.ArchivElementId)
											return true;

			return false;
		}

		/// <summary>
		/// Counts as stored when the element or its document has a positive Id, so a new element
		/// around a saved document already counts.
		/// </summary>
		public bool InDatabase => Id > 0 || (Dokument != null && Dokument.Id > 0);

		#region Dokumentenhandling

		/// <summary>Der Name des Dokument.</summary>
		public virtual string FileName
		{
			// With a document attached, the name lives on the document and the local field is
			// ignored for both reading and writing.
			get
			{
				if (this.Dokument != null)
					return this.Dokument.Dateiname;
				return this.filename;
			}
			set
			{
				if (this.Dokument == null)
				{
					this.filename = value;
				}
				else
				{
					this.Dokument.Dateiname = value;
				}
			}
		}

		public string FullFileName
		{
			// Returns the document's Dateiname when a document is attached, not the local path.
			get
			{
				if (this.Dokument == null)
					return this.fullFilename;

				return this.Dokument.Dateiname;
			}
			set
			{
				// Only the local fields change, even with a document attached. The path is stored,
				// a FileInfo is built for it, and filename becomes its last segment, so a path
				// ending in a.pdf gives a.pdf. Null or empty clears FileInfo and filename. The
				// object is marked Changed, but no PropertyChanged is raised.
				if (string.Equals(value, this.fullFilename) == false)
				{
					this.fullFilename = value;
					this.fileInfo = string.IsNullOrEmpty(value) ? null : new FileInfo(value);
					this.filename = this.fileInfo?.Name;
					this.Changed = true;
				}
			}
		}
		#endregion Dokumentenhandling

		#region IAttachment Implementation

		bool Kanzlei.IAttachment.DeleteAllowed
		{
			get { return true; }
		}

		bool Kanzlei.IAttachment.IsDeleted
		{
			get { return this.Geloescht; }
			set { this.Geloescht = value; }
		}

		string Kanzlei.IAttachment.LocalFileName => null;

		int Kanzlei.IAttachment.Size
        {
            // Returns the document size when a document exists, otherwise the length of the local
            // file if that file exists, otherwise -1 for unknown.
            get
            {
	            if (this.Dokument != null)
		            return (int)this.Dokument.Groesse;
	            else if (this.fileInfo != null && this.fileInfo.Exists)
		            return (int)this.fileInfo.Length;
	            return -1;
            }
        }
		/// <summary>
		/// The attachment is identified by its document's Id, not by this element's Id.
		/// </summary>
		long Kanzlei.IAttachment.Id => this.DokumentId;

		bool Kanzlei.IAttachment.RenameAllowed
		{
			get { return true; }
		}

		/// <summary>
		/// Null when the referenced DokBase is not a Dokument.
		/// </summary>
		Dokument Kanzlei.IDokumentContainer.Dokument => this.Dokument as Dokument;

		#endregion IAttachment Implementation

		[Description("Letztes Änderungsdatum des Dokumentes")]
		public virtual System.DateTime Datum
		{
			get
			{
				// Order of precedence: the document's change date unless it is DateTime.MinValue,
				// then its creation date, then the local file's last write time, then the stored
				// dateiDatum, which starts at MinValue. The protected setter therefore only shows
				// through when there is neither a document nor an existing file.
				if (this.Dokument != null && this.Dokument.GeaendertAm != DateTime.MinValue)
					return this.Dokument.GeaendertAm;
				else if (this.Dokument != null)
					return this.Dokument.ErstelltAm;
				else if (this.fileInfo != null && this.fileInfo.Exists)
					return this.fileInfo.LastWriteTime;
				return this.dateiDatum;
			}
			protected set
			{
				this.dateiDatum = value;
			}
		}

		/// <summary>
		/// Assignments keyed by ModelPath, case-insensitive, created on the first AddZuordnung.
		/// </summary>
		private Dictionary<string, SteuerElementZuordnung> zuordnungen;

		public bool HasChanges
		{
			get
			{
				if (this.Changed)
					return true;
				// True when this element's own Changed flag is set or any assignment has changed,
				// deleted ones included; the document's state is not checked.
				return this.zuordnungen?.Values.Any(o => o.Changed) ?? false;
			}
		}

		/// <summary>Alle Einträge (auch gelöschte)</summary>
		public IEnumerable<SteuerElementZuordnung> GetZuordnungEnumerator
		{
			get
			{
				if (this.zuordnungen == null)
					yield break;
				foreach (var zo in this.zuordnungen.Values) 
					yield return zo;
			}
		}
		/// <summary>Nur noch nicht gelöschte Einträge</summary>
		public IEnumerable<SteuerElementZuordnung> GetValidZuordnungEnumerator
		{
			get
			{
				if (this.zuordnungen == null)
					yield break;
				foreach (var zo in this.zuordnungen.Values)
				{
					if(zo.Geloescht == false)
						yield return zo;
				}
			}
		}

		public bool TryGetZuordnung(string modelPath, out SteuerElementZuordnung zo)
		{
			// Empty paths throw ArgumentNullException too; zo is null whenever false is returned.
			if (string.IsNullOrEmpty(modelPath))
				throw new ArgumentNullException(nameof(modelPath));
			zo = null;
			return this.zuordnungen != null && this.zuordnungen.TryGetValue(modelPath, out zo);
		}

		public void AddZuordnung(SteuerElementZuordnung zo)
		{
			if (zo == null)
				throw new ArgumentNullException(nameof(zo));
			if (this.zuordnungen == null)
				this.zuordnungen = new Dictionary<string, SteuerElementZuordnung>(StringComparer.OrdinalIgnoreCase);
			// Links the assignment to this element before adding it; Dictionary.Add throws
			// ArgumentException when an entry with the same path in any letter case exists, and
			// ArgumentNullException for a null ModelPath.
			zo.Element = this;
			this.zuordnungen.Add(zo.ModelPath, zo);
			Changed = true;
		}

		public bool RemoveZuordnung(string modelPath)
		{
			// Returns false when the path is unknown or already marked deleted. An unsaved entry
			// (Id 0) is removed outright; a saved one stays in the dictionary marked Geloescht. It
			// therefore still shows in GetZuordnungEnumerator, and a later AddZuordnung for the
			// same path throws.
			if (this.zuordnungen != null && this.zuordnungen.TryGetValue(modelPath, out var zo) && zo.Geloescht == false)
			{
				if (zo.Id == 0)
					this.zuordnungen.Remove(modelPath);
				else//wenn in der Datenbank dann als gelöscht markieren damit Datenbank aktualisiert wird.
					zo.Geloescht = true;

				return true;
			}
			return false;
		}
	}
}
