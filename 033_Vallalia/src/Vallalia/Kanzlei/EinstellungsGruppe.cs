/*
 * Represents a settings group that owns its detail collection, which is created in the constructor
 * and bound to this group. It also exposes display texts for who created and last changed the
 * group, and when.
 */
using System;
using DrariRia;
using Vallalia.Utilities;

namespace Vallalia.Kanzlei
{
	/// <inheritdoc />
	[Serializable]
	public class EinstellungsGruppe : DmEinstellungsGruppe
	{
		#region declarations for private fields

		private readonly EinstellungsDetailsCollection details;
		private Sachbearbeiter erstelltVonSB;
		private Sachbearbeiter geaendertVonSB;

		#endregion

		/// <inheritdoc />
		public EinstellungsGruppe()
		{
			details = new EinstellungsDetailsCollection(this);
		}

		public EinstellungsDetailsCollection Details => details;

		#region Custom Properties

		public Sachbearbeiter ErstelltVonSB
		{
			get => erstelltVonSB;
			protected internal set => erstelltVonSB = value;
		}

		public Sachbearbeiter GeaendertVonSB
		{
			get => geaendertVonSB;
			protected internal set => geaendertVonSB = value;
		}

		/// <summary>
		/// Shows number and initials, or an empty string when no clerk is set.
		/// </summary>
		public string ErstelltVonSBText => erstelltVonSB != null
			? erstelltVonSB.SBNummer + " - " + erstelltVonSB.Initialen
			: "";

		public string GeaendertVonSBText => geaendertVonSB != null
			? geaendertVonSB.SBNummer + " - " + geaendertVonSB.Initialen
			: "";

		/// <summary>
		/// Unset dates (DateTime.MinValue) show as empty; other dates show as two-digit day, month
		/// and year followed by 24-hour time.
		/// </summary>
		public string GeaendertAmText => GeaendertAm != DateTime.MinValue ? GeaendertAm.ToString("dd.MM.yy HH:mm") : "";

		public string ErstelltAmText => ErstelltAm != DateTime.MinValue ? ErstelltAm.ToString("dd.MM.yy HH:mm") : "";

		#endregion
	}
}
