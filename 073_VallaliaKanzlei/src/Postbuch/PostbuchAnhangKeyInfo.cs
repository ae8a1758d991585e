using System;
using Vallalia.ApplicationServices;

namespace Vallalia.Kanzlei.Postbuch
{
	/// <summary>
	/// An attachment of a mail book entry with the entry's key data (date, direction, subject, number
	/// of notices), as PostbuchManager loads it for lists of attachments.
	/// </summary>
	[Serializable]
	public class PostbuchAnhangKeyInfo : PostbuchAttachment
	{
		public int GeaendertVon { get; set; }

		/// <summary>The date of the mail book entry.</summary>
		public DateTime EintragDatum { get; set; }

		public string Betreff { get; set; }

		public int AnzahlBescheide { get; set; }
	}
}
