using System;

namespace Vallalia.ApplicationServices
{
	/// <summary>
	/// What every attachment (of a Vorgang, the Postbuch, a client's bookkeeping or an invoice)
	/// has: its id, name, sizes, checksum and where it is stored.
	/// </summary>
	[Serializable]
	public abstract class AttachmentBase : Vallalia.Kanzlei.IAttachment
	{
		public virtual int Id { get; set; }

		/// <summary>The file name of the attachment.</summary>
		public virtual string Name { get; set; }

		/// <summary>The size of the content in bytes.</summary>
		public virtual int Size { get; set; }

		/// <summary>The size of the stored (compressed) content in bytes.</summary>
		public virtual int CompressedSize { get; set; }

		/// <summary>The compression ratio in percent, 0 for content stored uncompressed.</summary>
		public virtual int Ratio { get; set; }

		/// <summary>The CRC32 checksum of the content, 0 when none is stored.</summary>
		public virtual int CRC32 { get; set; }

		public virtual DateTime ErstelltAm { get; set; }

		/// <summary>The number of the clerk who created the attachment.</summary>
		public virtual int ErstelltVon { get; set; }

		/// <summary>The number of the archive server table holding the content, 0 for the local database.</summary>
		public virtual int ServerTableNr { get; set; }

		/// <summary>True when the content is kept in PostgreSQL (through the document managers).</summary>
		public virtual bool IsInPsql { get; set; }

		// As an IAttachment (TempAttachmentCollection keys its copies by it): the name is the file
		// name and the creation time the date. The content lies in the database, so there is no
		// local file; renaming and deleting go through the owner, not the attachment (guess).
		long Vallalia.Kanzlei.IAttachment.Id => Id;

		string Vallalia.Kanzlei.IAttachment.FileName
		{
			get => Name;
			set => Name = value;
		}

		DateTime Vallalia.Kanzlei.IAttachment.Datum => ErstelltAm;

		string Vallalia.Kanzlei.IAttachment.LocalFileName => null;

		private bool isDeleted;

		bool Vallalia.Kanzlei.IAttachment.IsDeleted
		{
			get => isDeleted;
			set => isDeleted = value;
		}

		bool Vallalia.Kanzlei.IAttachment.RenameAllowed => false;

		bool Vallalia.Kanzlei.IAttachment.DeleteAllowed => false;
	}
}
