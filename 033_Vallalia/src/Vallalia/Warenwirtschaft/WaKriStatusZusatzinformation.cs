/*
 * Stores one additional-information text for a WaKriStatus. The setters act only on a real change,
 * then set Changed and raise PropertyChanged. Unlike references in the other entities, Status has
 * no Id field or Set method, so BaseObjectEquals compares the Status values themselves. ToString
 * returns the text, or an empty string when it is null.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using Vallalia.ComponentModel;
using Vallalia.Interfaces;
using Vallalia.Kanzlei;
using Vallalia.Rechnungswesen;
using Vallalia.Reporting;
using Vallalia.Scripting;
using DrariRia;
using Vallalia.Warenwirtschaft;

namespace Vallalia.Warenwirtschaft {
	#region Zusatzinformationsmöglichkeiten für die Statusarten eines Auftrags

	[Serializable]
	public class WaKriStatusZusatzinformation : BaseObject {

		#region Private Fields

		private WaKriStatus _status;
		private string _zusatzinformation;

		#endregion Private Fields

		#region Constructor

		public WaKriStatusZusatzinformation() {
		}
		#endregion
		
		#region Public Properties

		/// <summary>
		/// Held only as an object, so there is no Id to keep in sync and no way to assign it
		/// without marking the entry as changed.
		/// </summary>
		public virtual WaKriStatus Status {
			get { return this._status; }
			set {
				if(this._status != value) {
					this._status = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Status"));
				}
			}
		}
		
		public virtual string Zusatzinformation {
			get { return this._zusatzinformation; }
			set {
				if(this._zusatzinformation != value) {
					this._zusatzinformation = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Zusatzinformation"));
				}
			}
		}
		
		#endregion
		
		
		public override string ToString() {
			return this.Zusatzinformation ?? string.Empty;
		}

		public static bool BaseObjectEquals(WaKriStatusZusatzinformation x, WaKriStatusZusatzinformation y) {
			return BaseObjectEquals(x, y, true, null);
		}

		public static bool BaseObjectEquals(WaKriStatusZusatzinformation x, WaKriStatusZusatzinformation y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null) {
			if(ReferenceEquals(x, y))
				return true;
			if(x is null || y is null)
				return false;
			// The Status values are compared with == on the objects rather than through an Id. A
			// property is skipped when ignoreProperty returns true for its name, and a null
			// predicate compares both.
			return ((ignoreProperty?.Invoke(nameof(WaKriStatusZusatzinformation.Status)) ?? false) || x.Status == y.Status)
				&& ((ignoreProperty?.Invoke(nameof(WaKriStatusZusatzinformation.Zusatzinformation)) ?? false) || x.Zusatzinformation == y.Zusatzinformation);
		}

	} // WaKriStatusZusatzinformation

	#endregion // WaKriStatusZusatzinformation
    
}
