using System;
using Vallalia.ApplicationServices;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Ausnahme: Anhang nicht gefunden.
	/// </summary>
	[Serializable]
	public class AttachmentNotFoundException : Exception
	{
		private readonly AttachmentBase attachment;

		/// <summary>
		/// Initialisiert eine neue Instanz von <see cref="AttachmentNotFoundException"/>.
		/// </summary>
		public AttachmentNotFoundException()
		{
		}

		/// <summary>
		/// Initialisiert eine neue Instanz von <see cref="AttachmentNotFoundException"/>.
		/// </summary>
		/// <param name="attachment">Anhangsobjekt.</param>
		public AttachmentNotFoundException(AttachmentBase attachment)
			: base($"{attachment} wurde nicht gefunden.")
		{
			// This check runs after the base message has already been built from the attachment.
			this.attachment = attachment ?? throw new ArgumentNullException(nameof(attachment));
		}

		/// <summary>
		/// Initialisiert eine neue Instanz von <see cref="AttachmentNotFoundException"/> mit eigener Meldung.
		/// </summary>
		/// <param name="attachment">Anhangsobjekt.</param>
		/// <param name="message">Die Meldung.</param>
		/// <param name="innerException">Die auslösende Ausnahme oder <see langword="null"/>.</param>
		public AttachmentNotFoundException(AttachmentBase attachment, string message, Exception innerException)
			: base(message, innerException)
		{
			this.attachment = attachment ?? throw new ArgumentNullException(nameof(attachment));
		}

		/// <summary>
		/// Anhang-Objekt.
		/// </summary>
		public AttachmentBase Attachment => attachment;
	}
}
