/*
 * Holds one interest interval for a MdBestandBase: a from date, a to date and a percentage rate.
 * The base reference is kept as a loaded object plus a long id. The object setter, the id setter
 * and SetBestandBase keep the two in step. The other setters store only differing values, set
 * Changed and raise a notification. BaseObjectEquals compares the id, the dates and the rate, and
 * the column check validates DatumAb against DatumBis.
 */
using System;
using Vallalia;

namespace DrariRia {
	[Serializable()]
	public class MdBestandZinsintervall : BaseObject {
		private MdBestandBase _bestandBase;
		private System.DateTime _datumAb;
		private System.DateTime _datumBis;
		private decimal _prozentsatz;
		private bool _bestandBaseLoaded;
		private long _bestandBaseId;
		
		public MdBestandZinsintervall() {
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
					// The field is already assigned when the id is written, so the id setter finds
					// a matching object and keeps it.
					Changed = true;
					this.BestandBaseId = ((value == null) 
								? 0L
								: value.Id);
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("BestandBase"));
				}
			}
		}
		
		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
		[Vallalia.ComponentModel.DisplayFormat("dd.MM.yyyy")]
		public virtual System.DateTime DatumAb {
			get {
				return _datumAb;
			}
			set {
				if ((_datumAb != value)) {
					_datumAb = value;
					Changed = true;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("DatumAb"));
				}
			}
		}
		
		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
		[Vallalia.ComponentModel.DisplayFormat("dd.MM.yyyy")]
		public virtual System.DateTime DatumBis {
			get {
				return _datumBis;
			}
			set {
				if ((_datumBis != value)) {
					_datumBis = value;
					Changed = true;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("DatumBis"));
				}
			}
		}
		
		/// <summary>
		/// Der Prozentsatz kann auch negativ sein, so sind die Formulierungen in der FFW eben,
		/// 1,00 (minus 0,2381)
		/// </summary>
		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual decimal Prozentsatz {
			get {
				return _prozentsatz;
			}
			set {
				// Negative values are stored like any other; no column check limits the rate.
				if ((_prozentsatz != value)) {
					_prozentsatz = value;
					Changed = true;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Prozentsatz"));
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
				// The loaded object's Id takes precedence over the stored id.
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
					// Clearing the mismatching object ran the BestandBase setter, which wrote 0
					// through this setter, so the requested id is stored again here.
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

		public static bool BaseObjectEquals(MdBestandZinsintervall x, MdBestandZinsintervall y) {
			return BaseObjectEquals(x: x, y: y, treatNullAndEmptyArrayAsEqual: true, ignoreProperty: null);
		}
		
		/// <summary>
		/// Returns false at the first differing property that ignoreProperty does not excuse; the
		/// rate compares as a decimal value, so 1.5 and 1.50 match.
		/// </summary>
		public static bool BaseObjectEquals(MdBestandZinsintervall x, MdBestandZinsintervall y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null) {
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
								&& ignoreProperty("DatumAb")) 
							|| (x.DatumAb == y.DatumAb))) {
					if ((((ignoreProperty != null) 
									&& ignoreProperty("DatumBis")) 
								|| (x.DatumBis == y.DatumBis))) {
						if ((((ignoreProperty != null) 
										&& ignoreProperty("Prozentsatz")) 
									|| (x.Prozentsatz == y.Prozentsatz))) {
							return true;
						}
					}
				}
			}
			return false;
		}
		
		#endregion
		
		/// <summary>
		/// Only DatumAb is checked, so DatumBis shows up in Error solely through the ordering
		/// check.
		/// </summary>
		public override string Error {
			get {
				System.Text.StringBuilder error = new System.Text.StringBuilder();
				foreach (string name in new string[] {
					"DatumAb"}) {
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
				case "DatumAb":
					// Only the default MinValue counts as missing; unlike the security record,
					// MaxValue is accepted.
					if (this.DatumAb == DateTime.MinValue)
					{
						return "Angabe \"Datum ab\" fehlt.";
					}
					// With DatumBis unset (MinValue), any set DatumAb is larger and fails here;
					// equal dates pass.
					if (DatumAb > DatumBis)
					{
						return "\"Datum ab\" darf nicht größer sein, als \"Datum bis\".";
					}
					break;
 			}

			// Any other column name yields an empty string.
			return string.Empty;
		}
	}
}
