/*
 * Holds one special repayment for a MdBestandBase, made of a key date and an amount, with the base
 * reference kept both as a loaded object and as a long id. Setters change state only on a
 * differing value, setting Changed and raising a notification. The id setter drops a loaded object
 * whose Id no longer matches, while SetBestandBase assigns both without Changed. BaseObjectEquals
 * compares the id, Stichtag and Betrag, and the column check requires a Stichtag.
 */
using System;
using Vallalia;

namespace DrariRia {
	[Serializable()]
	public class MdBestandSondertilgung : BaseObject {
		private MdBestandBase _bestandBase;
		private System.DateTime _stichtag;
		private decimal _betrag;
		private bool _bestandBaseLoaded;
		private long _bestandBaseId;
		
		public MdBestandSondertilgung() {
		}
		
		[Vallalia.ComponentModel.Required(true)]
		[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
		[System.ComponentModel.DefaultValue(null)]
		public virtual MdBestandBase BestandBase {
			get {
				return _bestandBase;
			}
			set {
				if ((_bestandBase != value)) {
					_bestandBase = value;
					Changed = true;
					// The field is set first and the id second, so the id setter sees a matching
					// object and keeps it.
					this.BestandBaseId = ((value == null) 
								? 0L
								: value.Id);
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("BestandBase"));
				}
			}
		}
		
		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
		[Vallalia.ComponentModel.DisplayFormat("dd.MM.yyyy")]
		public virtual System.DateTime Stichtag {
			get {
				return _stichtag;
			}
			set {
				if ((_stichtag != value)) {
					_stichtag = value;
					Changed = true;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Stichtag"));
				}
			}
		}
		
		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual decimal Betrag {
			get {
				return _betrag;
			}
			set {
				if ((_betrag != value)) {
					_betrag = value;
					Changed = true;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Betrag"));
				}
			}
		}
		
		#region ZR Methoden und Eigenschaften
		
		[System.ComponentModel.Browsable(false)]
		public bool BestandBaseLoaded {
			get {
				return _bestandBaseLoaded;
			}
			set {
				_bestandBaseLoaded = value;
			}
		}
		
		/// <summary>
		/// Gibt die Id der referierten <see cref="BestandBase" />-Entität zurück.
		/// </summary>
		public virtual long BestandBaseId {
			get {
				// The loaded object's Id wins; the stored id is used only when no object is
				// loaded.
				return this.BestandBase?.Id ?? _bestandBaseId;
			}
			set {
				if ((_bestandBaseId == value)) {
					return;
				}
				// Zuerst die Id setzen
				_bestandBaseId = value;
				OnPropertyChanged("BestandBaseId");
				Changed = true;
				// Wenn Id nicht mehr zum Objekt passt, dann Objekt löschen
				if ((_bestandBase != null) && (_bestandBase.Id != value)) {
					// Setter benutzen, um ggf. abgeleitete Funktionalität auszulösen
					this.BestandBase = null;
					// Und Ladezustand aktualisieren
					_bestandBaseLoaded = false;
					// Wir müssen hier nochmal die Id setzen, da der alte Wert eben noch
					// die alte Id war, oder ?
					_bestandBaseId = value;
					// Restores the requested id, because clearing the object through its setter
					// wrote 0 through this setter a moment earlier.
					OnPropertyChanged("BestandBaseId");
				}
			}
		}
		
		/// <summary>
		/// Direct assignment without Changed or an id notification; null stores id 0.
		/// </summary>
		protected internal void SetBestandBase(MdBestandBase value, bool raisePropertyChanged) {
			_bestandBase = value;
			if ((value == null)) {
				_bestandBaseId = 0L;
			}
			else {
				_bestandBaseId = value.Id;
			}
			if (raisePropertyChanged) {
				OnPropertyChanged("BestandBase");
			}
		}

		public static bool BaseObjectEquals(MdBestandSondertilgung x, MdBestandSondertilgung y) {
			return BaseObjectEquals(x: x, y: y, treatNullAndEmptyArrayAsEqual: true, ignoreProperty: null);
		}
		
		/// <summary>
		/// Stops at the first differing property that ignoreProperty does not excuse;
		/// ErfassungsnummerVp is not compared.
		/// </summary>
		public static bool BaseObjectEquals(MdBestandSondertilgung x, MdBestandSondertilgung y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null) {
			if ((x == y)) {
				return true;
			}
			else if (((x == null) 
						|| (y == null))) {
				return false;
			}
			if ((((ignoreProperty != null) 
							&& ignoreProperty("BestandBaseId")) 
						|| (x.BestandBaseId == y.BestandBaseId))) {
				if ((((ignoreProperty != null) 
								&& ignoreProperty("Stichtag")) 
							|| (x.Stichtag == y.Stichtag))) {
					if ((((ignoreProperty != null) 
									&& ignoreProperty("Betrag")) 
								|| (x.Betrag == y.Betrag))) {
						return true;
					}
				}
			}
			return false;
		}
		
		#endregion
		
		
		/// <summary>
		/// Plain auto-property: setting it neither marks the object changed nor raises a
		/// notification.
		/// </summary>
		public int ErfassungsnummerVp { get; set; }

		/// <summary>
		/// Only Stichtag is checked, so Error is either empty or the single Stichtag message.
		/// </summary>
		public override string Error {
			get {
				System.Text.StringBuilder error = new System.Text.StringBuilder();
				foreach (string name in new string[] {
					"Stichtag"}) {
					string msg = ((System.ComponentModel.IDataErrorInfo)this)[name];
					if ((!string.IsNullOrEmpty(msg))) {
						error.AppendLine(msg);
					}
				}
				return error.ToString().Trim();
			}
		}

		protected override string GetColumnError(string columnName) {
			switch (columnName) {
				case "Stichtag":
					// Both the unset default MinValue and MaxValue count as missing; any other
					// date passes.
					if (this.Stichtag == DateTime.MinValue || this.Stichtag == DateTime.MaxValue)
					{
						return "Angabe \"Stichtag\" fehlt.";
					}
					break;
 			}

			return string.Empty;
		}
	}
}
