using System;
using System.ComponentModel;
using Vallalia.ApplicationServices;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Ein Anhang einer Rechnung.
	/// </summary>
	[Serializable]
	public sealed class RechnungAttachment : AttachmentBase
	{
		/// <summary>Erzeugt einen leeren Anhang.</summary>
		public RechnungAttachment()
		{
		}

		/// <summary>Der Ort des Anhangs in der Datenbank.</summary>
		public RechnungAttachmentLocation Location { get; set; }

		/// <summary>Der Bereich, zu dem der Anhang gehört.</summary>
		public int BereichNr { get; set; }

		/// <summary>Informiert über die im Anhang gehaltenen Daten.</summary>
		/// <returns>Eine Zeichenfolge, die den Anhang beschreibt.</returns>
		public override String ToString()
		{
			// Example: ID 5 in Bereich 2 named "a.pdf" gives "Rechnungsanhang ID 5 im Bereich 2,
			// Name: 'a.pdf'".
			return String.Format("Rechnungsanhang ID {0} im Bereich {1}, Name: '{2}'", Id, BereichNr, Name);
		}

		/// <summary>
		/// Gibt an, ob der Anhang im Psql gespeichert ist. (Die Property ist hier <see langword="true"/>, wenn
		/// <see cref="Location"/> <see cref="RechnungAttachmentLocation"/>.<see cref="RechnungAttachmentLocation.PostgreSql"/> ist.)
		/// </summary>
		public override Boolean IsInPsql
		{
			get
			{
				// Depends only on Location; no other field is consulted.
				return Location == RechnungAttachmentLocation.PostgreSql;
			}
		}

		/// <summary>Die Servertabellennummer des Anhangs. Für diese Klasse nicht relevant.</summary>
		[Obsolete("Nicht relevant für diese Klasse. Eigenschaft Location verwenden.", true)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override Int32 ServerTableNr
		{
			get
			{
				// Marked obsolete as an error, so direct use on this type does not compile.
				// Through the base type the getter returns 0 and the setter discards the value.
				return 0;
			}
			set
			{
			}
		}
	}
}
