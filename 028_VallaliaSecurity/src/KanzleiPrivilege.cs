using System;

namespace Vallalia.Security
{
	/// <summary>
	/// Benutzerberechtigung der Kanzleiorganisation (Vorgangsverwaltung). Sie wird je Vorgangsbereich vergeben.
	/// </summary>
	[Serializable]
	public sealed class KanzleiPrivilege : Privilege
	{
		#region Enumerations / Konstanten
		public static readonly KanzleiPrivilege StartVorgangsverwaltung = new KanzleiPrivilege( null, PrivilegeId.Vorgangsverwaltung, "Vorgangsverwaltung starten", "Gibt an, ob ein Benutzer die Vorgangsverwaltung und die LEA-Erfassung starten darf." );
		public static readonly KanzleiPrivilege CreateVorgang = new KanzleiPrivilege( StartVorgangsverwaltung, PrivilegeId.CreateVorgang, "Vorgang erfassen", "Gibt an, ob ein Benutzer einen Vorgang erfassen darf." );
		public static readonly KanzleiPrivilege EditOwnVorgang = new KanzleiPrivilege( StartVorgangsverwaltung, PrivilegeId.EditOwnVorgang, "Eigene Erfassungen ändern", "Gibt an, ob ein Benutzer eigene Vorgänge ändern darf." );
		public static readonly KanzleiPrivilege ViewFremdVorgang = new KanzleiPrivilege( StartVorgangsverwaltung, PrivilegeId.ViewFremdVorgang, "Erfassungen anderer sehen", "Gibt an, ob ein Benutzer Vorgänge anderer Sachbearbeiter sehen darf." );
		public static readonly KanzleiPrivilege CreateFremdVorgang = new KanzleiPrivilege( ViewFremdVorgang, PrivilegeId.CreateFremdVorgang, "Vorgang für andere erfassen", "Gibt an, ob ein Benutzer Vorgänge für andere Sachbearbeiter erfassen darf." );
		public static readonly KanzleiPrivilege EditFremdVorgang = new KanzleiPrivilege( ViewFremdVorgang, PrivilegeId.EditFremdVorgang, "Fremd-Erfassungen ändern", "Gibt an, ob ein Benutzer bestehende Vorgänge anderer Sachbearbeiter ändern darf." );
		#endregion

		KanzleiPrivilege( Privilege parent, PrivilegeId id, string bezeichnung, string beschreibung ) : base( parent, id, bezeichnung, beschreibung ) { }

		/// <inheritdoc />
		public override bool SupportsBereichNr
		{
			// Kanzlei rights are granted per area.
			get { return true; }
		}

		/// <inheritdoc />
		public override bool SupportsFirmaId
		{
			get { return true; }
		}

		/// <inheritdoc />
		public override bool SupportsObjectId
		{
			get { return false; }
		}
	}
}
