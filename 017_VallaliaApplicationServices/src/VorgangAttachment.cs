using System;

namespace Vallalia.ApplicationServices
{
	/// <summary>
	/// An attachment of a Vorgang, a file or a shortcut to one.
	/// </summary>
	[Serializable]
	public class VorgangAttachment : AttachmentBase
	{
		public int BereichNr { get; set; }

		public int VorgangId { get; set; }

		/// <summary>True when the attachment is a shortcut to a file rather than the file itself.</summary>
		public bool IsShortcut { get; set; }

		/// <summary>True when the content is stored compressed.</summary>
		public bool Compressed { get; set; }

		public DateTime GeaendertAm { get; set; }

		public override string ToString()
		{
			return string.Format("Vorganganhang ID {0}, Vorgang {1} im Bereich {2}, Name: '{3}'", Id, VorgangId, BereichNr, Name);
		}
	}
}
