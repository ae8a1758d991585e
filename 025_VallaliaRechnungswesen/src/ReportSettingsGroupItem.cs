using System;

namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// Gruppeninhalt für Einstellungen.
	/// </summary>
	[Serializable]
	public class ReportSettingsGroupItem : ReportSettingsGroupItemBase
	{
		/// <summary>
		/// Initialisiert den Gruppeninhalt für Einstellungen.
		/// </summary>
		internal ReportSettingsGroupItem(ReportSettingsGroup group)
		{
			if (group == null)
				throw new ArgumentNullException("group");
			// Sets the base Group, which this typed property casts back to ReportSettingsGroup on
			// read.
			this.Group = group;
			// A new item starts unchanged; ChangedDatas still reports it because its Id is 0.
			this.Changed = false;
		}


		/// <summary>
		/// Ruft die übergeordnete Gruppe ab.
		/// </summary>
		public new ReportSettingsGroup Group
		{
			get
			{
				return (ReportSettingsGroup)base.Group;
			}

			set
			{
				base.Group = value;
			}
		}


		/// <summary>
		/// Wenn True dann besteht die die gespeicherten Einstellungen zu den Originaleinstellungen,
		/// wenn False dann sind die Einstellungen von den Originaleinstellungen Abweichend; null/Nothing es wird nicht geprüft.
		/// </summary>
		public bool? IsChangedToTheOriginal
		{
			// Three states: true and false are results of a comparison, null means no comparison
			// is made.
			get;
			set;
		}

	}
}
