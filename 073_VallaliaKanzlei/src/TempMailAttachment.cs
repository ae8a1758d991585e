using System;
using System.Net.Mail;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Ein temporärer Anhang, der beim Dispose auch die Mail mit löscht.
	/// </summary>
	public class TempMailAttachment : TempAttachment
	{
		private MailMessage mail;

		/// <summary>Ctor</summary>
		/// <param name="attachment">Der zugrundeliegende Anhang.</param>
		/// <param name="tempFileName">Der Pfad zur temporären Datei.</param>
		/// <param name="mail">Das zugehörige E-Mail-Objekt.</param>
		public TempMailAttachment(IAttachment attachment, string tempFileName, MailMessage mail)
			: base(attachment, tempFileName)
		{
			this.mail = mail ?? throw new ArgumentNullException("mail");
		}

		/// <summary>
		/// Das E-Mail-Objekt.
		/// </summary>
		public MailMessage Mail
		{
			get
			{
				return mail;
			}
		}

		/// <summary>
		/// Gibt die von dieser Instanz belegten Ressourcen wieder frei (im Falle dieser Klasse auch das E-Mail-Objekt).
		/// </summary>
		/// <param name="disposing">Wenn disposing wahr ist , werden die von diesem Objekt und allen Objekten, auf die dieses Objekt verweist, gehaltenen Ressourcen freigegeben. Wenn diese Option auf falsch festgelegt ist, dann werden verwaltete Ressourcen von Objekten, auf die dieses Objekt verweist, nicht freigegeben, aber nicht verwaltete Ressourcen für dieses Objekt werden freigegeben.</param>
		/// <seealso cref="TempAttachment.Dispose(Boolean)"/>
		protected override void Dispose(bool disposing)
		{
			// The file is deleted first. If that fails, the base re-registers for finalization,
			// but the mail is still disposed here. Later finalizer runs pass false and only retry
			// the file.
			base.Dispose(disposing);
			if (disposing && mail != null) {
				mail.Dispose();
				// Mail returns null from here on.
				mail = null;
			}
		}
	}
}
