using System;

namespace Vallalia.Security
{
	/// <summary>
	/// Berechtigung auf die Werte einer Kundeninfo-Gruppe (ZIS), je Gruppe vergeben.
	/// </summary>
	/// <remarks>Written from its callers (095 ZisGruppenPersonForm, EditKundeninfoPersonControl); the ids are PrivilegeId's ZIS group values.</remarks>
	[Serializable]
	public sealed class ZisGroupPrivilege : Privilege
	{
		/// <summary>
		/// Berechtigung, die Werte der Gruppe zu lesen.
		/// </summary>
		public static readonly ZisGroupPrivilege ReadZis = new ZisGroupPrivilege(null, PrivilegeId.ReadZisGruppenwerte, "Gruppenwerte lesen", "Gibt an, ob der Benutzer die Werte der Kundeninfo-Gruppe lesen darf.");
		/// <summary>
		/// Berechtigung, die Werte der Gruppe zu ändern.
		/// </summary>
		public static readonly ZisGroupPrivilege EditZis = new ZisGroupPrivilege(null, PrivilegeId.EditZisGruppenwerte, "Gruppenwerte ändern", "Gibt an, ob der Benutzer die Werte der Kundeninfo-Gruppe ändern darf.");

		ZisGroupPrivilege(Privilege parent, PrivilegeId id, string bezeichnung, string beschreibung) : base(parent, id, bezeichnung, beschreibung) { }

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
			// The callers pass the group id as the object id.
			get { return true; }
		}
	}
}
