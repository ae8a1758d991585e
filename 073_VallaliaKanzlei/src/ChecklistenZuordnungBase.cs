using System;

namespace Vallalia.Kanzlei
{
	/// <summary>
	/// Bindung einer Checkliste an einen Auftrag (kann sein: Standardauftrag, Mandantenauftrag)
	/// </summary>
	[Serializable]
	public abstract class ChecklistenZuordnungBase
	{
		#region Felder

		/// <summary>
		/// Plain value holder without validation. Id and PlanZeit are virtual so derived bindings
		/// can pin them to fixed values.
		/// </summary>
		private int id;
		private string bezeichnung;
		private TimeSpan planZeit;
		private int checkListId;

		#endregion

		#region Eigenschaften

		/// <summary>
		/// Ermittelt oder setzt den ID-Wert der Zuordnung
		/// </summary>
		public virtual int Id
		{
			get { return id; }
			set { id = value; }
		}

		/// <summary>
		/// Ermittelt oder setzt den Wert der ID der Checkliste, auf die sich die Zuordnung bezieht
		/// </summary>
		public int CheckListId
		{
			get { return checkListId; }
			set { checkListId = value; }
		}

		/// <summary>
		/// Ermittelt oder setzt die geplante Zeit für die Bearbeitung
		/// </summary>
		public virtual TimeSpan PlanZeit
		{
			get { return planZeit; }
			set { planZeit = value; }
		}

		/// <summary>
		/// Ermittelt oder setzt einen speziellen Namen für die gebundene Checkliste
		/// </summary>
		public virtual string Bezeichnung
		{
			get { return bezeichnung; }
			set { bezeichnung = value; }
		}

		#endregion
	}
}
