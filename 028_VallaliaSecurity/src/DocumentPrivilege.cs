using System;

namespace Vallalia.Security
{
	/// <summary>
	/// Berechtigung auf Dokumente.
	/// </summary>
	[Serializable]
	public sealed class DocumentPrivilege : Privilege
	{
		#region Enumerations / Konstanten
		/// <summary>
		/// Berechtigung auf Dokumente öffnen.
		/// </summary>
		public static readonly DocumentPrivilege Open = new DocumentPrivilege( null, PrivilegeId.OpenDocument, "Dokument öffnen", "Gibt an, ob der Benutzer den Inhalt eines Dokumentes ansehen darf." );
		/// <summary>
		/// Berechtigung auf Dokumente bearbeiten (verändern, löschen).
		/// </summary>
		public static readonly DocumentPrivilege Change = new DocumentPrivilege( null, PrivilegeId.ChangeDocument, "Dokument verändern oder löschen", "Gibt an, ob der Benutzer den Inhalt eines Dokumentes verändern oder das Dokument löschen darf." );
		/// <summary>
		/// Array der Berechtigungen für Dokumente.
		/// </summary>
		public static readonly DocumentPrivilege[] All = new DocumentPrivilege[] { Open, Change };
		#endregion

		/// <summary>
		/// Both document privileges are roots with no parent, so granting Change does not imply
		/// Open through the tree; each has to be granted separately.
		/// </summary>
		DocumentPrivilege( Privilege parent, PrivilegeId id, string bezeichnung, string beschreibung ) : base( parent, id, bezeichnung, beschreibung ) { }

		/// <inheritdoc />
		public override bool SupportsBereichNr
		{
			get { return false; }
		}

		/// <inheritdoc />
		public override bool SupportsFirmaId
		{
			get { return false; }
		}

		/// <inheritdoc />
		public override bool SupportsObjectId
		{
			// Unlike central privileges, document rights can be bound to a single object id, that
			// is, granted per document.
			get { return true; }
		}
	}
}
