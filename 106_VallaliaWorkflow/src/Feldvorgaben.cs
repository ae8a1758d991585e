/*
 * Models which booking-document fields are used and mandatory, and in which column order they
 * appear. BelegFeldCollection creates one BelegFeldModel per entry of a fixed standard order. It
 * reads the display name, the read-only flag and the fixed-mandatory flag from attributes on the
 * BelegFeld members. After construction, items can only be moved and reflagged through the
 * collection's own methods, never added, removed or replaced. Each model keeps a mandatory field
 * used and marks itself dirty on change, and the collection reports dirty when it or any model is.
 * GetKopfFields and IsPositionField then sort the used fields into header and position fields by
 * booking mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Reflection;
using Vallalia.ComponentModel;

namespace Vallalia.Workflow { 
	[DebuggerDisplay("{Id} used: {IsUsed} Pflicht: {IsPflicht}")]
	public sealed class BelegFeldModel : PropertyChangedNotifierObject {
		private readonly BelegFeld id;
		private readonly string name;
		private readonly bool isFixesPflichtFeld;
		private readonly bool isReadOnly;

		private bool isPflicht;
		private bool isUsed;
		private bool isDirty;

		/// <summary>
		/// A fixed mandatory field starts used and mandatory; every other field starts unused and
		/// optional. Read-only combined with fixed mandatory is rejected, because IsPflicht would
		/// have to be false and true at once.
		/// </summary>
		internal BelegFeldModel(BelegFeld feld, string name, bool isFixesPflichtFeld, bool isReadOnly) {
			this.id = feld;
			this.name = name;

			if ((isReadOnly) && (isFixesPflichtFeld)) {
				throw new ArgumentException("Ein Feld kann nicht gleichzeitig Pflichtfeld und schreibgeschützt sein.");
			}

			isUsed = isPflicht = this.isFixesPflichtFeld = isFixesPflichtFeld;
			this.isReadOnly = isReadOnly;
		}

		internal void CopyTo(BelegFeldModel destination) {
			if (destination == null) {
				throw new ArgumentNullException("destination");
			}

			// IsUsed is copied first: clearing it also clears IsPflicht, so copying IsPflicht
			// afterwards keeps the source's value.
			destination.IsUsed = this.IsUsed;
			destination.IsPflicht = this.IsPflicht;
		}

		public BelegFeld Id {
			get {
				return id;
			}
		}

		public string Name {
			get {
				return name;
			}
		}

		public bool IsFixesPflichtFeld {
			get {
				return isFixesPflichtFeld;
			}
		}

		public bool IsReadOnly {
			get {
				return isReadOnly;
			}
		}

		public bool CanChangePflicht {
			get {
				return (!IsFixesPflichtFeld) && (!IsReadOnly);
			}
		}

		public bool IsUsed {
			get {
				return isUsed || IsFixesPflichtFeld;
			}
			// A fixed mandatory field can't be switched off. Switching a field off also clears
			// IsPflicht, which keeps every mandatory field used.
			set {
				if (IsFixesPflichtFeld) {
					value = true;
				}

				if (SetProperty(ref isUsed, value)) {
					IsDirty = true;
				}

				if (!value) {
					IsPflicht = false;
				}
			}
		}

		public bool IsPflicht {
			get {
				return (isPflicht || IsFixesPflichtFeld) && (!IsReadOnly);
			}
			// Read-only fields are forced optional and fixed mandatory fields forced mandatory;
			// making a field mandatory also switches IsUsed on.
			set {
				if (IsReadOnly) {
					value = false;
				} else if (IsFixesPflichtFeld) {
					value = true;
				}

				if (SetProperty(ref isPflicht, value)) {
					IsDirty = true;
				}

				if (value) {
					IsUsed = true;
				}
			}
		}

		/// <summary>
		/// True when both flags equal the fixed flag, e.g. a non-fixed field that is unused and
		/// optional.
		/// </summary>
		public bool IsDefault {
			get {
				if (IsPflicht != IsFixesPflichtFeld) {
					return false;
				}

				if (IsUsed != IsFixesPflichtFeld) {
					return false;
				}

				return true;
			}
		}

		public bool IsDirty {
			get {
				return isDirty;
			}
			internal set {
				SetProperty(ref isDirty, value);
			}
		}
	}

	[Serializable]
	public class BelegFeldCollection : ObservableCollection<BelegFeldModel> {
		// Reihenfolge der Spalten; Standardreihenfolge
		private static readonly BelegFeld[] standardReihenfolge = new BelegFeld[] {
			BelegFeld.Gutschrift, 
			BelegFeld.Datum, 
			BelegFeld.Betrag, 
			BelegFeld.BelegNr1, 
			BelegFeld.BelegNr2, 
			BelegFeld.Steuerschluessel, 
			BelegFeld.Gkonto, 
			BelegFeld.Erfassungstext, 
			BelegFeld.Konto, 
			BelegFeld.Skonto, 
			BelegFeld.Skonto2, 
			BelegFeld.Faellig, 
			BelegFeld.Solmerex, 
			BelegFeld.Ktr, 
			BelegFeld.Weiterberechnet, 
			BelegFeld.ZurWeiterberechnung
		}; 

		private bool isDirty;

		/// <summary>
		/// Reflection over BelegFeld's public static fields yields its enum members and their
		/// attributes. A missing attribute means not read-only, not mandatory, and the member name
		/// as label. base.InsertItem is called because this class's InsertItem override throws.
		/// </summary>
		public BelegFeldCollection() {
			FieldInfo[] fields = typeof(BelegFeld).GetFields(BindingFlags.Public | BindingFlags.Static);

			foreach (BelegFeld feld in standardReihenfolge) {
				FieldInfo fieldInfo = fields.First(x => Object.Equals(x.GetValue(null), feld));
				object[] attribs = fieldInfo.GetCustomAttributes(false);
				bool isReadOnly = attribs.OfType<ReadOnlyAttribute>().FirstOrDefault()?.IsReadOnly ?? false;
				bool isPflicht = attribs.OfType<PflichtFeldAttribute>().FirstOrDefault()?.IsPflicht ?? false;
				string displayName = attribs.OfType<DescriptionAttribute>().FirstOrDefault()?.Description ?? fieldInfo.Name;

				base.InsertItem(Count, new BelegFeldModel(feld, displayName, isPflicht, isReadOnly));
			}
		}

		/// <summary>
		/// Copies only the used and mandatory flags, matched by Id, not the column order; a field
		/// absent from destination raises KeyNotFoundException from the indexer.
		/// </summary>
		public void CopyTo(BelegFeldCollection destination) {
			foreach (BelegFeldModel model in this) {
				model.CopyTo(destination[model.Id]);
			}
		}

		public bool IsDefault {
			get {
				foreach (BelegFeldModel model in this) {
					if (!model.IsDefault) {
						return false;
					}
				}

				if (!IsStandardReihenfolge) {
					return false;
				}

				return true;
			}
		}

		public bool IsStandardReihenfolge {
			get {
				for (int i = 0; i < standardReihenfolge.Length; i++) {
					if (i != IndexOf(standardReihenfolge[i])) {
						return false;
					}
				}
				return true;
			}
		}

		/// <summary>
		/// Checks IsUsed only; IsPflicht and column order are ignored.
		/// </summary>
		public bool IsStandardVerwendung {
			get {
				foreach (BelegFeldModel feld in this) {
					if (feld.IsUsed != feld.IsFixesPflichtFeld) {
						return false;
					}
				}
				return true;
			}
		}

		public bool IsDirty {
			get {
				return isDirty || this.Any(x => x.IsDirty);
			}
			// Propagates to every model, so false clears all dirty marks at once.
			set {
				isDirty = value;
				foreach (BelegFeldModel model in this) {
					model.IsDirty = value;
				}
			}
		}

		/// <summary>
		/// Linear search by Id; the InvalidOperationException that First throws for an unknown id
		/// surfaces as KeyNotFoundException.
		/// </summary>
		public BelegFeldModel this[BelegFeld id] {
			get {
				try {
					return this.First(x => x.Id == id);
				} catch (InvalidOperationException) {
					throw new KeyNotFoundException();
				}
			}
		}

		/// <summary>
		/// Inserting, clearing, removing and replacing are blocked, so the collection keeps exactly
		/// the fields added by the constructor.
		/// </summary>
		protected override void InsertItem(int index, BelegFeldModel item) {
			throw new NotSupportedException();
		}

		protected override void ClearItems() {
			throw new NotSupportedException();
		}

		protected override void RemoveItem(int index) {
			throw new NotSupportedException();
		}

		protected override void SetItem(int index, BelegFeldModel item) {
			throw new NotSupportedException();
		}

		/// <summary>
		/// A move to the same index does nothing and leaves the dirty flag alone.
		/// </summary>
		protected override void MoveItem(int oldIndex, int newIndex) {
			if (oldIndex != newIndex) {
				base.MoveItem(oldIndex, newIndex);
				this.IsDirty = true;
			}
		}

		public bool IsUsed(BelegFeld feld) {
			return this[feld].IsUsed;
		}

		public bool IsPflicht(BelegFeld feld) {
			return this[feld].IsPflicht;
		}

		// werden nur Bestimmte Felder benötigt, kann so direkt auf das Feld zugegriffen werden
		// egal ob mit, Kopfzeilen- oder Positionszeilenwerten Gearbeitet wird
		public IEnumerable<BelegFeld> GetKopfFields(BelegPositionenVerwendung modus) {
			foreach (BelegFeldModel field in this) {
				// Unused fields are skipped. Gkonto and Steuerschluessel are header fields only
				// for NurEineBuchung; Solmerex and Ktr are header fields except for
				// EineBuchungProPosition.
				if (!field.IsUsed) {
					continue;
				}

				switch (field.Id) {
					case BelegFeld.Gkonto:
					case BelegFeld.Steuerschluessel:
						if (modus != BelegPositionenVerwendung.NurEineBuchung) {
							continue;
						}
						break;
					case BelegFeld.Solmerex:
					case BelegFeld.Ktr:
						if (modus == BelegPositionenVerwendung.EineBuchungProPosition) {
							continue;
						}
						break;
				}
				yield return field.Id;
			}
		}

		/// <summary>
		/// An unused field is never a position field. Example: Gkonto is a position field in every
		/// mode except NurEineBuchung, while Solmerex and Ktr are position fields only in
		/// EineBuchungProPosition.
		/// </summary>
		public bool IsPositionField(BelegFeld feld, BelegPositionenVerwendung modus) {
			if (!IsUsed(feld)) {
				return false;
			}

			switch (feld) {
				case BelegFeld.Betrag:
				case BelegFeld.Gkonto:
				case BelegFeld.Erfassungstext:
				case BelegFeld.Steuerschluessel:
					return modus != BelegPositionenVerwendung.NurEineBuchung;
				case BelegFeld.Solmerex:
				case BelegFeld.Ktr:
					return modus == BelegPositionenVerwendung.EineBuchungProPosition;
				default:
					return false;
			}
		}

		/// <summary>
		/// Moves each listed field into the next slot from the front. Unknown ids are skipped, and
		/// unlisted fields keep their relative order behind the listed ones; null restores the
		/// standard order. Example: [Konto, Datum] gives Konto, Datum, Gutschrift, Betrag and so
		/// on.
		/// </summary>
		public void SetReihenfolge(IEnumerable<BelegFeld> ids) {
			int position = 0;

			IEnumerable<BelegFeld> sortierung = ids ?? standardReihenfolge;

			foreach (BelegFeld id in sortierung) {
				int eigenPosition = IndexOf(id);
				if (eigenPosition == -1) {
					continue;
				}

				if (eigenPosition != position) {
					MoveItem(eigenPosition, position);
				}

				position++;
			}
		}

		/// <summary>
		/// Listed fields become mandatory and therefore used; all others become optional but keep
		/// IsUsed. The setter still forces fixed fields mandatory and read-only fields optional.
		/// </summary>
		public void SetPflichtFelder(IEnumerable<BelegFeld> ids) {
			HashSet<BelegFeld> felder = ids?.ToHashSet() ?? new HashSet<BelegFeld>(0);

			foreach (BelegFeldModel model in this) {
				model.IsPflicht = felder.Contains(model.Id);
			}
		}

		/// <summary>
		/// Unlisted fields are switched off, which also clears their IsPflicht, so calling this
		/// after SetPflichtFelder drops any mandatory field not listed here.
		/// </summary>
		public void SetUsedFelder(IEnumerable<BelegFeld> ids) {
			HashSet<BelegFeld> felder = ids?.ToHashSet() ?? new HashSet<BelegFeld>(0);

			foreach (BelegFeldModel model in this) {
				model.IsUsed = felder.Contains(model.Id);
			}
		}

		/// <summary>
		/// Uses the inherited int indexer; returns -1 when the field is absent.
		/// </summary>
		public int IndexOf(BelegFeld feld) {
			for (int i = 0; i < Count; i++) {
				if (this[i].Id == feld) {
					return i;
				}
			}

			return -1;
		}

		/// <summary>
		/// Every standard field is present, so eigenIndex is never -1, and each Move marks the
		/// collection dirty. The flags then return to the fixed value, leaving non-fixed fields
		/// unused and optional.
		/// </summary>
		public void Reset() {
			for (int i = 0; i < standardReihenfolge.Length; i++) {
				int eigenIndex = IndexOf(standardReihenfolge[i]);

				if (i != eigenIndex) {
					Move(eigenIndex, i);
				}
			}

			foreach (BelegFeldModel model in this) {
				model.IsUsed = model.IsFixesPflichtFeld;
				model.IsPflicht = model.IsFixesPflichtFeld;
			}
		}
	}
}
