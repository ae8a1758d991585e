using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using Vallalia.Steuern;
using Vallalia.Common;
using System.IO;
using Vallalia.Interfaces;
using Vallalia.Persistence;
using Vallalia.Persistence.Fts.TikaInterface;
namespace Vallalia.Kanzlei
{
	/// <summary>
	/// A stored file with metadata; the content is in Chunks and older states are kept as history
	/// versions.
	/// </summary>
	[Serializable()]
	public class Dokument : DokBase, IAttachment
	{
        [NonSerialized]
		private string extension;
		#region ----- constructors and destructors -----
		public Dokument() : this(Guid.Empty) { }

		/// <summary>
		/// An empty Guid gets a fresh one, so every new document has its own DokumentGuid. The init
		/// block keeps these setup assignments from counting as user changes.
		/// </summary>
		public Dokument(Guid guid)
		{
			((ISupportInitialize)this).BeginInit();
			if (guid == Guid.Empty)
			{
				this.DokumentGuid = Guid.NewGuid();
			}
			else
			{
				this.DokumentGuid = guid;
			}
			this.FTSInfo = new DokumentFTSInfo(this);
			this.StickyNotes = new List<DokumentStickyNote>();
			((ISupportInitialize)this).EndInit();
		}
		#endregion
		public override string Dateiname
		{
			get { return base.Dateiname; }
			set
			{
				if(value != base.Dateiname)
				{
					if(!string.IsNullOrEmpty(value))
					{
						// Only the bare file name is kept, any directory part is cut off before
						// filtering.
						value = System.IO.Path.GetFileName(value);
					}
					base.Dateiname = Vallalia.IO.Path.FilterFileName(value);
					// The cached extension is cleared so the next read of Extension works it out
					// from the new name.
					extension = null;
					OnPropertyChanged("Extension");
				}
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override byte[] Chunks
		{
			get
			{
				return base.Chunks;
			}
			set
			{
				base.Chunks = value;
			}
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override long ParentHistId
		{
			get { return base.ParentHistId; }
			set { base.ParentHistId = value; }
		}

		public virtual DateTime Datum
		{
			get
			{
				// Uses the latest date present: change date, then file date, then creation date;
				// DateTime.MinValue means not set.
				if (this.GeaendertAm > DateTime.MinValue)
				{
					return this.GeaendertAm;
				}
				else if (this.DateiDatum > DateTime.MinValue)
				{
					return this.DateiDatum;
				}
				else
				{
					return this.ErstelltAm;
				}
			}
		}

		/// <summary>
		/// Die Erweiterung des Dateinamens mit Punkt.
		/// </summary>
		[ReadOnly(true)]
		public string Extension
		{
			get
			{
				if(extension == null)
				{
					extension = System.IO.Path.GetExtension(this.Dateiname);
				}
				return extension;
			}
		}

		public override bool Readonly
		{
			get
			{
				// A purged document is always read-only, whatever was stored.
				return base.Readonly || this.IsPurged;
			}
			set
			{
				base.Readonly = value;
			}
		}

		/// <summary>
		/// Die Lock Referenz des Dokumentes.
		/// </summary>
		public IObjectLock Lock { get; set; }

		/// <summary>
		/// Gibt an ob die Lock Referenz geladen ist.
		/// </summary>
		public bool LockLoaded { get; set; }

		/// <summary>
		/// FTSInfo für das aktuelle Dokument
		/// </summary>
		public DokumentFTSInfo FTSInfo { get; private set; }
		public List<DokumentStickyNote> StickyNotes { get; private set; }

        /// <summary>
        /// Gibt an ob die Nachdigal Information geladen sind.
        /// </summary>
        public bool NachdigalInfoLoaded{get; internal set;}

        /// <summary>
        /// Die Nachdigal Information des Dokumentes.
        /// </summary>
        public NachdigalDok NachdigalInfo{get; internal set;}

		/// <summary>
		/// Überträgt alle Properties von das angegebene Dokument.
		/// </summary>
		/// <param name="source"></param>
		public void CopyFrom(Dokument source)
		{
			// The values are copied inside an init block so each setter does not mark the target
			// changed; Changed is then taken from the source.
			if (source == null) throw new ArgumentNullException("source");

			((ISupportInitialize)this).BeginInit();
			this.DokumentGuid = source.DokumentGuid;
			this.Dateiname = source.Dateiname;
			this.Groesse = source.Groesse;
			this.ComprSize = source.ComprSize;
			this.Chunks = source.Chunks;
			this.ParentHistId = source.ParentHistId;
			this.DateiDatum = source.DateiDatum;
			this.Herkunft = source.Herkunft;
			this.Person = source.Person;
			this.PersonId = source.PersonId;
			this.PersonLoaded = source.PersonLoaded;
			this.Mandant = source.Mandant;
			this.MandantId = source.MandantId;
			this.MandantLoaded = source.MandantLoaded;
			this.Wirtschaftsjahr = source.Wirtschaftsjahr;
			this.WirtschaftsjahrId = source.WirtschaftsjahrId;
			this.WirtschaftsjahrLoaded = source.WirtschaftsjahrLoaded;
			this.Fachbereich = source.Fachbereich;
			this.FachbereichId = source.FachbereichId;
			this.FachbereichLoaded = source.FachbereichLoaded;
			this.Dateibezeichnung = source.Dateibezeichnung;
			// Readonly reads true for a purged source, so the copy gets that value stored.
			this.Readonly = source.Readonly;
			this.Absender = source.Absender;
			this.Empfaenger = source.Empfaenger;
			this.Loeschvorschlag = source.Loeschvorschlag;
			this.GeaendertVon = source.GeaendertVon;
			this.GeaendertAm = source.GeaendertAm;
			this.Geloescht = source.Geloescht;
			this.Changed = source.Changed;
			((ISupportInitialize)this).EndInit();

			// An empty property name tells listeners that all properties changed.
			OnPropertyChanged(string.Empty);
		}

		string IAttachment.FileName 
		{
			get { return this.Dateiname; }
			set 
			{
				this.Dateiname = value;
			}
		}

		int IAttachment.Size
		{
			get { return this.Groesse; }
		}

		string IAttachment.LocalFileName
		{
			get { return null; }
		}

		bool IAttachment.DeleteAllowed
		{
			get { return true; }
		}

		bool IAttachment.IsDeleted
		{
			get { return this.Geloescht; }
			set { this.Geloescht = value; }
		}

		bool IAttachment.RenameAllowed
		{
			get { return true; }
		}

		protected override void RollbackTransaction()
		{
			// The change date and user are restored before the base rollback.
			this.GeaendertAm = this.TransactionCopy.GeaendertAm;
			this.GeaendertVon = this.TransactionCopy.GeaendertVon;
			base.RollbackTransaction();
		}
	}

	/// <summary>
	/// Hierarchische Darstellung der History Einträge zu dem Dokument.
	/// </summary>
	[Serializable()]
	public class DokumentHistory
	{
		readonly DokumentVersion origVersion;
		readonly DokumentVersion currentVersion;
		readonly Dictionary<long, DokumentVersion> historyEntries;

		/// <summary>
		/// history is expected oldest first; its first entry becomes the original version, or the
		/// current version when there is no history.
		/// </summary>
		internal DokumentHistory(DokumentVersion currentDokument, List<DokumentVersion> history)
		{
			this.currentVersion = currentDokument;
			if (history.Count == 0)
			{
				this.origVersion = currentDokument;
			}
			else
			{
				this.origVersion = history[0];
			}
            // OrigVersion soll die Basis von allen Entwicklungen sein und auf keinem Fall von einer HistId abhängen.
            if (origVersion.ParentHistId != 0)
            {
                Trace.TraceError("Originalversion des Dokumentes {0} kann kein HistorienId {1} haben!", origVersion.Id, origVersion.ParentHistId);
                // The original is the root of the tree, so a parent id on it is logged and
                // cleared.
                origVersion.ParentHistId = 0;
            }
			this.historyEntries = new Dictionary<long, DokumentVersion>(history.Count);
			if (history.Count > 0) Build(history);
		}

		/// <summary>
		/// Gibt die Originalversion zurück. Die Originalversion muss die HistId 0 haben.
		/// </summary>
		public DokumentVersion OrigVersion 
		{
			get { return this.origVersion; }
		}

		/// <summary>
		/// Gibt die aktuelle Version zurück. Die aktuelle Vesion wird nicht in der History Entries Collection gestendet.
		/// </summary>
		public DokumentVersion CurrentVersion
		{
			get { return this.currentVersion; }
		}

		public DokumentVersion GetVersion(long historyId)
		{
			DokumentVersion dok;
			if (historyEntries.TryGetValue(historyId, out dok))
			{
				return dok;
			}
			return null;
		}

		public IEnumerable<DokumentVersion> GetAllVersions()
		{
			foreach (DokumentVersion dok in GetVersions(this.origVersion))
			{
				yield return dok;
			}
		}

		/// <summary>
		/// Walks the version tree depth first, parent before its children.
		/// </summary>
		static IEnumerable<DokumentVersion> GetVersions(DokumentVersion parent)
		{
			yield return parent;
			foreach (DokumentVersion child in parent.Children)
			{
				foreach (DokumentVersion dok in GetVersions(child))
				{
					yield return dok;
				}
			}
		}

		/// <summary>
		/// Versucht hierarchische DokumentHistory Datenstruktur aufzubauen.
		/// </summary>
		/// <param name="history">HistoryEntries</param>
		void Build(List<DokumentVersion> history)
		{
            // Add throws on two entries with the same HistoryId.
            foreach (DokumentVersion dv in history) historyEntries.Add(dv.HistoryId, dv);

            // Each history row holds the creation data of the version that replaced it, so the
            // values are moved one step down the chain: each version gets the previous row's
            // values and the current version gets the last row's. For three rows h0,h1,h2 and
            // current c: h0 takes c's, h1 takes h0's, h2 takes h1's, c takes h2's.
            DateTime lastModified = this.currentVersion.ErstelltAm;
            string lastModifiedUser = this.currentVersion.ErstelltVon;
			for (int i = 0; i < history.Count; i++)
			{
				DokumentVersion version = history[i];

				DateTime tempModified = version.ErstelltAm;
				string tempModifiedUser = version.ErstelltVon;
				version.ErstelltAm = lastModified;
				version.ErstelltVon = lastModifiedUser;

				lastModified = tempModified;
				lastModifiedUser = tempModifiedUser;
			}

			((ISupportInitialize)this.currentVersion).BeginInit();
			this.currentVersion.ErstelltAm = lastModified;
			this.currentVersion.ErstelltVon = lastModifiedUser;
			((ISupportInitialize)this.currentVersion).EndInit();

// Die ursprüngliche Version des Dokumentes soll hier rein, egal ob noch History Einträge dazukommen.
			DokumentVersion previous = this.origVersion;
			// Starts at 1 because history[0] is the original and the root.
			for (int i = 1; i < history.Count; i++)
			{
				DokumentVersion dok = history[i];
				ProcessDokument(dok, previous);
				previous = dok;
			}
			ProcessDokument(this.currentVersion, previous);
		}

		void ProcessDokument(DokumentVersion dok, DokumentVersion previousHistoryEntry)
		{
			DokumentVersion parent;
			// A parent id of 0 or less, or one not found, attaches the version to the one before
			// it in the list.
			if (dok.ParentHistId > 0)
			{
				parent = GetHistoryEntry(dok.ParentHistId);
				if (parent == null)
				{
					// Der angegebene Parent liegt nicht vor, also muss man diese Entry dazuhängen.
					parent = previousHistoryEntry;
				}
			}
			else
			{
				parent = previousHistoryEntry;
			}
			parent.AddChild(dok);
		}

		/// <summary>
		/// Sucht einen gegebenen History Eintrag.
		/// </summary>
		/// <param name="historyId">Historieneintrag Id</param>
		/// <returns>DokumentVersion mit der angegebenen HistoryId oder null</returns>
		DokumentVersion GetHistoryEntry(long historyId)
		{
			DokumentVersion dok;
			if (historyEntries.TryGetValue(historyId, out dok))
			{
				return dok;
			}
			Trace.TraceError("Ein Historieneintrag mit der Id {0} des Dokumentes {1} wurde nicht gefunden.", historyId, this.origVersion.Id);
			return null;
		}
	}
	/// <summary>
	/// Vergleicht den Inhalt zweier Dokumentversionen.
	/// </summary>
	public static class DokumentVersionComparer
	{
		/// <summary>
		/// Gibt zurück, ob es sich um eine neue Version handelt oder nicht.
		/// </summary>
		/// <param name="a">Version A</param>
		/// <param name="b">Version B</param>
		/// <returns>True, falls es sich hier um keine neue Version handelt, andernfalls false.</returns>
		public static bool SameContent(DokumentVersion a, DokumentVersion b)
		{
			// Content counts as the same when the chunk arrays match; a null version is handled as
			// null chunks.
			return ArrayHelper.Equals(a != null ? a.Chunks : null, b != null ? b.Chunks : null);
		}
	}
}
