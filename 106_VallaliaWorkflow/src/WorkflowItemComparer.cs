/*
 * Builds a readable German list of differences between two versions of a workflow item. Simple
 * properties are found by reflection over WorkflowObjekt. References are compared by Id and
 * printed through the related objects. Positions are matched by Id and new comments are counted,
 * with entries added in that order. An empty list means no tracked value differs.
 */
using Vallalia.Common;
using Vallalia.Rechnungswesen;
using System.Collections.Generic;
using System.ComponentModel;
using System;
using DrariRia;
using System.Reflection;
using System.Linq;
using StringComparison = System.StringComparison;

namespace Vallalia.Workflow { 
	public static class WorkflowItemComparer {

		public static List<string> GetChanges(WorkflowItem oldVersion, WorkflowItem newVersion) {
			List<string> changes = new List<string>();

			// Keeps readable and writable value-type or string properties declared on
			// WorkflowObjekt itself. Long properties ending in Id and bool properties ending in
			// Loaded are dropped; several such Ids are compared by hand below.
			Dictionary<string, PropertyInfo> workflowObjektProperties = typeof(WorkflowObjekt).GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty | BindingFlags.SetProperty)
				.Where(x => (x.PropertyType.IsValueType || x.PropertyType == typeof(string)) && x.CanRead && x.CanWrite && x.DeclaringType == typeof(WorkflowObjekt) && (x.PropertyType != typeof(long) || !x.Name.EndsWith("Id")) && (x.PropertyType != typeof(bool) || !x.Name.EndsWith("Loaded")))
				.ToDictionary(x => x.Name);

			// These four are never reported; Remove does nothing for a name the filter already
			// dropped.
			workflowObjektProperties.Remove(nameof(WorkflowObjekt.EmpfaengerCockpitProzessGuid));
			workflowObjektProperties.Remove(nameof(WorkflowObjekt.EmpfaengerCockpitAufgabenGuid));
			workflowObjektProperties.Remove(nameof(WorkflowObjekt.EmpfaengerProzessId));
			workflowObjektProperties.Remove(nameof(WorkflowObjekt.DokumentBereich));

			foreach (PropertyInfo property in workflowObjektProperties.Values) {
				// Without a DisplayName attribute, or with an empty one, the property name labels
				// the entry.
				string displayName = property.GetCustomAttribute<DisplayNameAttribute>()?.DisplayName;
				if (string.IsNullOrEmpty(displayName)) {
					displayName = property.Name;
				}

				object oldValue = property.GetValue(oldVersion);
				object newValue = property.GetValue(newVersion);
				// object.Equals compares the boxed values. Strings are quoted so empty values stay
				// visible; other types are formatted by their TypeConverter.
				if (!Equals(oldValue, newValue)) {
					if (property.PropertyType == typeof(string)) {
						changes.Add($"{displayName}: '{oldValue}' => '{newValue}'");
					} else {
						TypeConverter c = TypeDescriptor.GetConverter(property.PropertyType);
						changes.Add(displayName + ": " + c.ConvertToString(oldValue) + " => " + c.ConvertToString(newValue));
					}
				}
			}

			// Compared by Id but printed through the related objects, so an object that is null
			// prints as empty text.
			if (oldVersion.MandantId != newVersion.MandantId) {
				changes.Add($"Mandant: {oldVersion.Mandant?.Nummer} - {oldVersion.Mandant?.Bezeichnung} => {newVersion.Mandant?.Nummer} - {newVersion.Mandant?.Bezeichnung}");
			}

			if (oldVersion.AbsenderKontoId != newVersion.AbsenderKontoId) {
				changes.Add($"Absenderkonto: {oldVersion.AbsenderKonto?.Nummer} - {oldVersion.AbsenderKonto?.BezeichnungFibu} => {newVersion.AbsenderKonto?.Nummer} - {newVersion.AbsenderKonto?.BezeichnungFibu}");
			}

			if (oldVersion.AbsenderPersonId != newVersion.AbsenderPersonId) {
				changes.Add($"Absender: {oldVersion.AbsenderPerson?.GetFullName()} => {newVersion.AbsenderPerson?.GetFullName()}");
			}

			if (oldVersion.PrueferGruppeId != newVersion.PrueferGruppeId) {
				changes.Add($"Prüfergruppe: {oldVersion.PrueferGruppe?.Name} => {newVersion.PrueferGruppe?.Name}");
			}

			if (oldVersion.PrueferAnzahl != newVersion.PrueferAnzahl) {
				changes.Add($"Anzahl benötigter Zustimmungen: {oldVersion.PrueferAnzahl} => {newVersion.PrueferAnzahl}");
			}

			if (oldVersion.BelegGegenkontoId != newVersion.BelegGegenkontoId) {
				changes.Add($"Gegenkonto: {oldVersion.BelegGegenkonto?.Nummer} - {oldVersion.BelegGegenkonto?.BezeichnungFibu} => {newVersion.BelegGegenkonto?.Nummer} - {newVersion.BelegGegenkonto?.BezeichnungFibu}");
			}

			if (oldVersion.SteuerschluesselId != newVersion.SteuerschluesselId) {
				changes.Add(WorkflowItemComparer.ToString(oldVersion.Steuerschluessel, newVersion.Steuerschluessel));
			}

			if (oldVersion.BelegKostenstelleId != newVersion.BelegKostenstelleId) {
				changes.Add(ToString(true, oldVersion.BelegKostenstelle, newVersion.BelegKostenstelle));
			}

			if (oldVersion.BelegKostentraegerId != newVersion.BelegKostentraegerId) {
				changes.Add(ToString(false, oldVersion.BelegKostentraeger, newVersion.BelegKostentraeger));
			}

			// Each matched position is removed from this copy, so whatever remains exists only in
			// the new version.
			List<WorkflowPosition> openNewPositions = newVersion.Positionen.ToList();

			int position = 0;
			foreach (WorkflowPosition oldPos in oldVersion.Positionen) {
				// Numbering follows the old list and starts at 1.
				position++;
				WorkflowPosition newPos = openNewPositions.FirstOrDefault(x => x.Id == oldPos.Id);
				if (newPos != null) {
					openNewPositions.Remove(newPos);
				}

				// A position missing from the new version or flagged Geloescht is reported as
				// deleted, and its fields are not compared.
				if (newPos == null || newPos.Geloescht) {
					changes.Add($"Position {position} gelöscht: {oldPos}");
					continue;
				}

				if (oldPos.Betrag != newPos.Betrag) {
					changes.Add($"  Position {position} Betrag: {oldPos.Betrag} => {newPos.Betrag}");
				}
				if (oldPos.GegenkontoId != newPos.GegenkontoId) {
					changes.Add($"  Position {position} Gegenkonto: {oldPos.Gegenkonto?.Nummer} - {oldPos.Gegenkonto?.BezeichnungFibu} => {newPos.Gegenkonto?.Nummer} - {newPos.Gegenkonto?.BezeichnungFibu}");
				}
				if (oldPos.SteuerschluesselId != newPos.SteuerschluesselId) {
					changes.Add($"  Position {position} {WorkflowItemComparer.ToString(oldPos.Steuerschluessel, newPos.Steuerschluessel)}");
				}
				if (oldPos.KostenstelleId != newPos.KostenstelleId) {
					changes.Add($"  Position {position} {ToString(true, oldPos.Kostenstelle, newPos.Kostenstelle)}");
				}
				if (oldPos.KostentraegerId != newPos.KostentraegerId) {
					changes.Add($"  Position {position} {ToString(false, oldPos.Kostentraeger, newPos.Kostentraeger)}");
				}

				if (!Strings.Equals(oldPos.ErfassungsText, newPos.ErfassungsText, StringComparison.Ordinal, true)) {
					changes.Add($"  Position {position} Erfassungsstext: '{oldPos.ErfassungsText}' => '{newPos.ErfassungsText}'");
				}
				if (!Strings.Equals(oldPos.Text, newPos.Text, StringComparison.Ordinal, true)) {
					changes.Add($"  Position {position} Buchungstext: '{oldPos.Text}' => '{newPos.Text}'");
				}
			}

			// Leftover new positions must be unsaved (Id 0); any other Id throws. Example: old Ids
			// 5 and 7 against new Ids 5 and 0 give "Position 2 gelöscht" and "1 Positionen neu
			// angelegt".
			if (openNewPositions.Count > 0) {
				if (openNewPositions.Any(x => x.Id != 0)) {
					throw new InvalidOperationException("Es ist eine unbekannte Belegposition im Workflowobjekt aufgetaucht.");
				}
				changes.Add($"{openNewPositions.Count} Positionen neu angelegt");
				foreach (WorkflowPosition pos in openNewPositions) {
					changes.Add($"  Position {pos} angelegt");
				}
			}

			// Only comment lines with Id 0 count; edits to existing comments are not reported.
			int newCommentsCount = newVersion.Textzeilen.Count(x => x.TextzeilenTyp == WorkflowTextzeilenTyp.Kommentar && x.Id == 0);
			if (newCommentsCount > 0) {
				if (newCommentsCount == 1) {
					changes.Add("Ein neuer Kommentar");
				} else {
					changes.Add($"{newCommentsCount} neue Kommentare");
				}
			}

			return changes;
		}

		/// <summary>
		/// Bezeichnung comes from the tax key data valid today, not from the date of the change.
		/// </summary>
		private static string ToString(Steuerschluessel oldValue, Steuerschluessel newValue)
			=> string.Format("Steuerschlüssel: {0} - {1} => {2} - {3}", oldValue?.Nummer, oldValue?.GetDaten(DateTime.Today)?.Bezeichnung, newValue?.Nummer, newValue?.GetDaten(DateTime.Today)?.Bezeichnung);

		/// <summary>
		/// Cost centre and cost unit share this formatter; isSolmeRex only picks the label.
		/// </summary>
		private static string ToString(bool isSolmeRex, Kostenstelle oldValue, Kostenstelle newValue)
			=> string.Format("{0}: {1} - {2} => {3} - {4}", isSolmeRex ? "Kostenstelle" : "Kostenträger", oldValue?.Nummer, oldValue?.Bezeichnung, newValue?.Nummer, newValue?.Bezeichnung);
	}
}
