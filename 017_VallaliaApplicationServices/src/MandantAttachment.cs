using System;
using System.ComponentModel;

namespace Vallalia.ApplicationServices
{
	/// <summary>
	/// An attachment on the level of a client (Mandant): what it belongs to is told by ProgId
	/// (a kind of entry or a negative process id) and the account and entry fields.
	/// </summary>
	[Serializable]
	public class MandantAttachment : AttachmentBase
	{
		[CLSCompliant(false)]
		public uint MdNummer { get; set; }

		/// <summary>The kind of entry or the (negative) <see cref="Prozesse.ProzessBase.ProzessId"/> the attachment belongs to.</summary>
		public int ProgId { get; set; }

		public MandantAttachmentHerkunft Herkunft { get; set; }

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public virtual int Zeitraumsnummer { get; set; }

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		[CLSCompliant(false)]
		public virtual ulong Kontonummer { get; set; }

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		[CLSCompliant(false)]
		public virtual ulong Gegenkonto { get; set; }

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		[CLSCompliant(false)]
		public virtual ulong Wirtschaftsgut { get; set; }

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public virtual long Erfassungsnummer { get; set; }

		public override string ToString()
		{
			return string.Format("Mandantenanhang Id {0}, Mandant {1}, Herkunft: {2}, Prog: {3}, ZR: {4}, Konto: {5}, Name: '{6}'", Id, MdNummer, Herkunft, ProgId, Zeitraumsnummer, Kontonummer, Name);
		}
	}
}
