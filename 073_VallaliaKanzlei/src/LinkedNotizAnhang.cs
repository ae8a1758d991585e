// Aus den Aufrufern (NotizAnhangCollection, LinkedNotizen) geschrieben.
using System;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Ein Anhang, der auf ein Dokument außerhalb des Vorgangs verweist (Postbuch, Termin).
	/// Name und Datum kommen vom verknüpften Anhang.
	/// </summary>
	[Serializable]
	public abstract class LinkedNotizAnhang : NotizAnhang
	{
		protected LinkedNotizAnhang(Notiz notiz, IAttachment attachment)
			: base(notiz)
		{
			this.Attachment = attachment ?? throw new ArgumentNullException(nameof(attachment));
		}

		/// <summary>
		/// Der verknüpfte Anhang.
		/// </summary>
		public IAttachment Attachment { get; private set; }

		public override string FileName
		{
			get { return this.Attachment.FileName; }
			set { this.Attachment.FileName = value; }
		}

		public override DateTime Datum
		{
			get { return this.Attachment.Datum; }
		}
	}
}
