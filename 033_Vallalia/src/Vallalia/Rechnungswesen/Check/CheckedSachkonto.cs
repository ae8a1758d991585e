using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Vallalia.Rechnungswesen.Check {
	/// <summary>Ein geprüftes Konto., Speicher für die vollständigen Daten und die möglichen Abweichungen dazu.</summary>
	[Serializable()]
	public sealed class CheckedSachkonto {
		#region Felder

		#region Felder für die Abweichungsliste innerhalb des Kontos

		private readonly List<CheckedSachkontoProperty> listProperties;
		private readonly Dictionary<CheckedSachkontoPropertyTypes, CheckedSachkontoProperty> dictProperties;
		#endregion // Felder für die Abweichungsliste innerhalb des Kontos

		#endregion // Felder

		#region Konstruktoren

		/// <summary>
		/// Only the public constructor chains to this one. It creates the difference collections,
		/// whose read-only views reflect later changes.
		/// </summary>
		private CheckedSachkonto() {
			this.listProperties = new List<CheckedSachkontoProperty>();
			this.ListProperties = new ReadOnlyCollection<CheckedSachkontoProperty>(this.listProperties);
			this.dictProperties = new Dictionary<CheckedSachkontoPropertyTypes, CheckedSachkontoProperty>();
			this.DictProperties = new ReadOnlyDictionary<CheckedSachkontoPropertyTypes, CheckedSachkontoProperty>(this.dictProperties);
		}

		/// <summary>
		/// Creating an account does not register it with its parent; only
		/// CheckedSachkonten.CreateKonto adds it to the parent's collections.
		/// </summary>
		internal CheckedSachkonto(CheckedSachkonten parent, Int64 currentKontoId, String currentKontoNr, String currentKontoBez, Int64 compareKontoId, String compareKontoNr, String compareKontoBez) : this() {
			if(null == parent) throw new ArgumentNullException("parent");
			this.Parent = parent;
			this.CurrentKontoId = currentKontoId;
			this.CurrentKontoNr = currentKontoNr;
			this.CurrentKontoBez = currentKontoBez;
			this.CompareKontoId = compareKontoId;
			this.CompareKontoNr = compareKontoNr;
			this.CompareKontoBez = compareKontoBez;
		}
		#endregion // Konstruktoren
		/// <summary>Referenz auf den aktuellen Vergleich.</summary>
		public CheckedSachkonten Parent { get; private set; }
		/// <summary>SachkontoID des verglichenen Kontos.</summary>
		public Int64 CurrentKontoId { get; private set; }
		/// <summary>KontoNr des verglichenen Kontos.</summary>
		public String CurrentKontoNr { get; private set; }
		/// <summary>KontoBez des verglichenen Kontos.</summary>
		public String CurrentKontoBez { get; private set; }

		/// <summary>Kennzeichnet, ob es im Vergleichsarchiv Daten gibt.</summary>
		public Boolean HasCompareKonto { get { return 0 != this.CompareKontoId; } }
		/// <summary>SachkontoID des verglichenen Kontos.</summary>
		public Int64 CompareKontoId { get; private set; }
		/// <summary>KontoNr des verglichenen Kontos.</summary>
		public String CompareKontoNr { get; private set; }
		/// <summary>KontoBez des verglichenen Kontos.</summary>
		public String CompareKontoBez { get; private set; }

		/// <summary>Gibt an, ob die Kontonummern unterschiedlich sind und man deshalb bei den Konten zusätzlich auf Abweichungen prüfen sollte.</summary>
		public Boolean IsKontoNrDifferentToTheArchiv {
			// A missing compare account (CompareKontoId 0) is never reported as differing, even
			// when the account numbers differ.
			get {
				if(ArchivKennzeichnen.None == this.Parent.CompareArchiv) return false; // Ohne Vergleichsarchiv gibt es keine Unterschiede in der Kontonummer.
				if(!this.HasCompareKonto) return false; // Nicht im Vergleich vorhanden kann auch keine Verglichen werden.
				// Plain ordinal comparison, so two null numbers count as equal and leading zeros
				// or spacing count as a difference.
				return !String.Equals(this.CurrentKontoNr, this.CompareKontoNr);
			}
		}
		/// <summary>Auflistung der Unterschiede.</summary>
		public ReadOnlyCollection<CheckedSachkontoProperty> ListProperties { get; }

		/// <summary>Auflistung der Unterschiede.</summary>
		public ReadOnlyDictionary<CheckedSachkontoPropertyTypes, CheckedSachkontoProperty> DictProperties { get; }

		/// <summary>Fügt der Auflistung der Unterschiede einen neuen Eintrag hinzu.</summary>
		internal CheckedSachkontoProperty CreateProperty(CheckedSachkontoPropertyTypes propertyType, String currentValueDisplay, String compareValueDisplay, String infoText) {
			// The dictionary is updated first, so a second difference of the same type throws
			// before the list changes.
			var result = new CheckedSachkontoProperty(this, propertyType, currentValueDisplay, compareValueDisplay, infoText);
			this.dictProperties.Add(result.PropertyType, result);
			this.listProperties.Add(result);
			return result;
		}

		/// <summary>Löscht einen Unterschied aus der Auflistung.</summary>
		internal Boolean RemoveProperty(CheckedSachkontoProperty property) {
			if(null == property) throw new ArgumentNullException("property");
			// The dictionary entry is removed only when the list actually held this exact
			// instance.
			if(this.listProperties.Remove(property)) {
				this.dictProperties.Remove(property.PropertyType);
				return true;
			}
			return false;
		}
		#region Überschriebene Methoden

		/// <summary>Überschriebene Methoden und Eigenschaften.</summary>
		public override string ToString() {
			// Null parts are treated as empty text by string concatenation.
			return this.CurrentKontoNr + " - " + this.CurrentKontoBez + " / " + this.CompareKontoNr + " - " + this.CompareKontoBez;
		}
		#endregion // Überschriebene Methoden und Eigenschaften
	}
}
