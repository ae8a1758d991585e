/*
 * Represents a document attached to a work item that is either a local file not yet stored,
 * tracked by its path and a FileInfo, or a stored Dokument. Most properties switch source
 * depending on whether Dokument is set, and InDatabase exposes that state to the pending-change
 * classification. IAttachment and IDokumentContainer expose the same data to generic attachment
 * handling.
 */
using System;
using System.ComponentModel;
using Vallalia.Kanzlei.BicConnector;
using System.Diagnostics;
using Vallalia.IO;
using Vallalia.Stamm.Kanzlei;

namespace Vallalia.Kanzlei
{
	[DebuggerDisplay(@"{FileName}; in Db: {InDatabase}")]
	[Serializable]
	public class NotizAnhang : NotizDokument, IAttachment, IDokumentContainer
	{
		private string filename;
		private string fullFileName;
		private readonly System.IO.FileInfo info;

		/// <summary>
		/// FileInfo is built once from the path, and the display name is the path's file-name part.
		/// </summary>
		public NotizAnhang(Notiz notiz, string fullFileName)
			: this(notiz)
		{
			this.fullFileName = fullFileName;
			this.info = new System.IO.FileInfo(fullFileName);
			this.filename = this.info.Name;
		}

		protected NotizAnhang(Notiz notiz)
		{
			this.Notiz = notiz ?? throw new ArgumentNullException(nameof(notiz));
		}

		/// <summary>
		/// Leaves Notiz unset; the obsolete error keeps callers on the other constructors.
		/// </summary>
		[Obsolete("Nur intern verwendet. Andere Überladungen verwenden.", true)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public NotizAnhang()
		{
		}

		public virtual string FileName
		{
			get
			{
				// Once stored, the document's file name takes precedence, and the setter writes to
				// whichever source is active.
				if (this.Dokument != null)
				{
					return this.Dokument.Dateiname;
				}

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

		[Browsable(false)]
		public virtual string FullFileName
		{
			get
			{
				// A stored attachment has no local path.
				if (this.Dokument != null)
				{
					return null;
				}

				return this.fullFileName;
			}
		}

		[Description("Letztes Änderungsdatum des Dokumentes")]
		public virtual DateTime Datum
		{
			get
			{
				if (this.Dokument != null)
				{
					return this.Dokument.ErstelltAm;
				}

				// For a local file, the date is its last write time, and MinValue when the file is
				// missing.
				if (this.info != null && this.info.Exists)
				{
					return this.info.LastWriteTime;
				}

				return DateTime.MinValue;
			}
		}

		public virtual bool InDatabase
		{
			get
			{
				return this.Dokument != null;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[System.Diagnostics.DebuggerHidden]
		public override DokBase Dokument
		{
			get
			{
				return base.Dokument;
			}
			set
			{
				// Only Dokument instances are accepted, which keeps the DbDokument cast valid.
				if (value != null && !(value is Dokument))
				{
					throw new ArgumentException(String.Format("Es sind nur Dokumente vom Typ {0} erlaubt.", typeof(Dokument).Name), nameof(value));
				}

				base.Dokument = value;
			}
		}

		public Dokument DbDokument
		{
			get
			{
				return (Dokument)this.Dokument;
			}
		}

		public override NotizBase Notiz
		{
			get
			{
				return base.Notiz;
			}
			set
			{
				base.Notiz = value ?? throw new ArgumentNullException(nameof(value));
			}
		}

		public virtual bool DokumentChanged
		{
			get
			{
				return this.Dokument != null && this.Dokument.Changed;
			}
			set
			{
				if (this.Dokument != null)
				{
					this.Dokument.Changed = value;
				}
			}
		}

		[Browsable(false)]
		public virtual bool DeleteAfterAdd { get; set; }

		public bool IsUnsent
		{
			get
			{
				// Unsent means an outgoing document without a send date.
				return this.Ausgang && this.VersandAm == DateTime.MinValue;
			}
		}

		protected internal void DeleteSourceFile()
		{
			// Runs only when flagged and a path exists; it clears the path and the flag so a
			// second call does nothing.
			if (this.DeleteAfterAdd && !String.IsNullOrEmpty(this.fullFileName))
			{
				TempFileManager.TryDeleteFile(this.fullFileName);
				this.fullFileName = null;
				this.DeleteAfterAdd = false;
			}
		}

		internal void SetDok(Dokument dok)
		{
			this.SetDokument(dok, false);
		}

		#region Implementation of IAttachment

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
				if (this.Geloescht)
				{
					return true;
				}

				// Counts as deleted if either the attachment or its document is flagged.
				return this.Dokument?.Geloescht ?? false;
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
				return this.FullFileName;
			}
		}

		int IAttachment.Size
		{
			get
			{
				if (this.Dokument != null)
				{
					return this.Dokument.Groesse;
				}

				// Returns -1 when the attachment has neither a stored document nor an existing
				// local file.
				if (this.info == null || !this.info.Exists)
				{
					return -1;
				}

				return (int)this.info.Length;
			}
		}

		long IAttachment.Id
		{
			get
			{
				return this.DokumentId;
			}
		}

		bool IAttachment.RenameAllowed
		{
			get
			{
				// Renaming is refused only for a stored document that is purged.
				return this.Dokument == null || !this.Dokument.IsPurged;
			}
		}

		Dokument IDokumentContainer.Dokument
		{
			get
			{
				return this.DbDokument;
			}
		}

		#endregion
	}
}
