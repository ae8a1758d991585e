using Vallalia.Common;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Beschreibt eine temporäre Datei.
	/// </summary>
	public class TempAttachmentDescriptor : LocalFileDescriptor
	{
		private readonly TempAttachment tempAttachment;

		/// <summary>
		/// Ctor.
		/// </summary>
		/// <param name="attachment">Ein temporärer Anhang.</param>
		public TempAttachmentDescriptor(TempAttachment attachment)
			: base(attachment.TempFileName)
		{
			// The base receives the temporary path. A disposed TempAttachment throws
			// ObjectDisposedException there.
			tempAttachment = attachment;
		}

		/// <summary>
		/// Der Originaldateiname.
		/// </summary>
		public override string FileName
		{
			get
			{
				// Gives the attachment's own name, not the name of the temporary file.
				return tempAttachment.Name;
			}
		}
	}
}
