/*
 * Holds one insurance entry for a MdBestandBase: kind, start and end date, insurer as a Person,
 * contract text, sum insured and yearly premium. The base and insurer references each keep a
 * loaded object next to a long id. The object setter, the id setter and the direct Set... methods
 * keep the two in step. Other setters only store a differing value, set Changed and raise a
 * notification. BaseObjectEquals compares ids and values, and the column checks reject negative
 * amounts and a start after a set end.
 */
using System;
using Vallalia;

namespace DrariRia {
	[Serializable()]
	public class MdBestandVersicherung : BaseObject {
		private MdBestandBase _bestandBase;
		private MdBestandVersicherungsart _art;
		private System.DateTime _beginn;
		private System.DateTime _ende;
		private Person _gesellschaft;
		private string _vertrag;
		private decimal _versicherungssumme;
		private decimal _jahrespraemie;
		private bool _bestandBaseLoaded;
		private long _bestandBaseId;
		private bool _gesellschaftLoaded;
		private long _gesellschaftId;
		
		public MdBestandVersicherung() {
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
					// The field is stored before the id is written, so the BestandBaseId setter
					// does not treat the new object as mismatching.
					Changed = true;
					this.BestandBaseId = ((value == null) 
								? 0L
								: value.Id);
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("BestandBase"));
				}
			}
		}
		
		public virtual MdBestandVersicherungsart Art {
			get {
				return _art;
			}
			set {
				if ((_art != value)) {
					_art = value;
					Changed = true;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Art"));
				}
			}
		}
		
		[Vallalia.ComponentModel.Required(true)]
		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
		[Vallalia.ComponentModel.DisplayFormat("dd.MM.yyyy")]
		public virtual System.DateTime Beginn {
			get {
				return _beginn;
			}
			set {
				if ((_beginn != value)) {
					_beginn = value;
					Changed = true;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Beginn"));
				}
			}
		}
		
		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.DateConverter))]
		[Vallalia.ComponentModel.DisplayFormat("dd.MM.yyyy")]
		public virtual System.DateTime Ende {
			get {
				return _ende;
			}
			set {
				if ((_ende != value)) {
					_ende = value;
					Changed = true;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Ende"));
				}
			}
		}
		
		[Vallalia.ComponentModel.OnReferredDeleted(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
		[System.ComponentModel.DefaultValue(null)]
		public virtual Person Gesellschaft {
			get {
				return _gesellschaft;
			}
			set {
				if ((_gesellschaft != value)) {
					_gesellschaft = value;
					Changed = true;
					// Writes 0 for null; the id setter then drops nothing, because the field
					// already holds the new value.
					this.GesellschaftId = ((value == null) 
								? 0L
								: value.Id);
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Gesellschaft"));
				}
			}
		}
		
		public virtual string Vertrag {
			get {
				return _vertrag;
			}
			set {
				// Uses string inequality, so changing null to empty text counts as a change and
				// sets Changed.
				if ((_vertrag != value)) {
					_vertrag = value;
					Changed = true;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Vertrag"));
				}
			}
		}
		
		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual decimal Versicherungssumme {
			get {
				return _versicherungssumme;
			}
			set {
				if ((_versicherungssumme != value)) {
					_versicherungssumme = value;
					Changed = true;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Versicherungssumme"));
				}
			}
		}
		
		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual decimal Jahrespraemie {
			get {
				return _jahrespraemie;
			}
			set {
				if ((_jahrespraemie != value)) {
					_jahrespraemie = value;
					Changed = true;
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Jahrespraemie"));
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
				// Returns the loaded object's Id when one is present, otherwise the stored id.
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
					// With a loaded base of Id 3 and value 4, clearing the object wrote 0 through
					// this setter. The field is set back to 4 here and the change is raised again.
					OnPropertyChanged("BestandBaseId");
				}
			}
		}
		
		/// <summary>
		/// Sets object and id without Changed or a BestandBaseId notification; the loaded flag is
		/// left untouched.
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
		
		[System.ComponentModel.Browsable(false)]
		public bool GesellschaftLoaded {
			get {
				return _gesellschaftLoaded;
			}
			set {
				_gesellschaftLoaded = value;
			}
		}
		
		/// <summary>
		/// Gibt die Id der referierten <see cref="Gesellschaft" />-Entität zurück.
		/// </summary>
		public virtual long GesellschaftId {
			get {
				// The loaded insurer's Id takes precedence over the stored id.
				return this.Gesellschaft?.Id ?? _gesellschaftId;
			}
			set {
				if ((_gesellschaftId == value)) {
					return;
				}
				// Zuerst die Id setzen
				_gesellschaftId = value;
				OnPropertyChanged("GesellschaftId");
				Changed = true;
				// Wenn Id nicht mehr zum Objekt passt, dann Objekt löschen
				if ((_gesellschaft != null) && (_gesellschaft.Id != value)) {
					// Setter benutzen, um ggf. abgeleitete Funktionalität auszulösen
					this.Gesellschaft = null;
					// Und Ladezustand aktualisieren
					_gesellschaftLoaded = false;
					// Wir müssen hier nochmal die Id setzen, da der alte Wert eben noch
					// die alte Id war, oder ?
					_gesellschaftId = value;
					// Same restoration as for BestandBaseId after the insurer object was cleared
					// through its setter.
					OnPropertyChanged("GesellschaftId");
				}
			}
		}
		
		/// <summary>
		/// Direct assignment for the insurer, with id 0 for null and no Changed flag.
		/// </summary>
		protected internal void SetGesellschaft(Person value, bool raisePropertyChanged) {
			_gesellschaft = value;
			if ((value == null)) {
				_gesellschaftId = 0L;
			}
			else {
				_gesellschaftId = value.Id;
			}
			if (raisePropertyChanged) {
				OnPropertyChanged("Gesellschaft");
			}
		}

		public static bool BaseObjectEquals(MdBestandVersicherung x, MdBestandVersicherung y) {
			return BaseObjectEquals(x: x, y: y, treatNullAndEmptyArrayAsEqual: true, ignoreProperty: null);
		}
		
		/// <summary>
		/// Returns true when x == y holds and false when only one side is null. Otherwise it
		/// returns true only if every property not named by ignoreProperty matches. References
		/// compare by id. Vertrag uses string equality, so null and empty text differ. The amounts
		/// compare as decimal values.
		/// </summary>
		public static bool BaseObjectEquals(MdBestandVersicherung x, MdBestandVersicherung y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null) {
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
								&& ignoreProperty("Art")) 
							|| (x.Art == y.Art))) {
					if ((((ignoreProperty != null) 
									&& ignoreProperty("Beginn")) 
								|| (x.Beginn == y.Beginn))) {
						if ((((ignoreProperty != null) 
										&& ignoreProperty("Ende")) 
									|| (x.Ende == y.Ende))) {
							if ((((ignoreProperty != null) 
											&& ignoreProperty("GesellschaftId")) 
										|| (x.GesellschaftId == y.GesellschaftId))) {
								if ((((ignoreProperty != null) 
												&& ignoreProperty("Vertrag")) 
											|| (x.Vertrag == y.Vertrag))) {
									if ((((ignoreProperty != null) 
													&& ignoreProperty("Versicherungssumme")) 
												|| (x.Versicherungssumme == y.Versicherungssumme))) {
										if ((((ignoreProperty != null) 
														&& ignoreProperty("Jahrespraemie")) 
													|| (x.Jahrespraemie == y.Jahrespraemie))) {
											return true;
										}
									}
								}
							}
						}
					}
				}
			}
			return false;
		}
		
		#endregion
		
		/// <summary>
		/// Collects the messages of the column checks for the listed properties through the
		/// per-column indexer.
		/// </summary>
		public override string Error {
			get {
				System.Text.StringBuilder error = new System.Text.StringBuilder();
				foreach (string name in new string[] {
						"Jahrespraemie",
						"Versicherungssumme",
						"Beginn"
				}) {
					// Messages are collected in the order Jahrespraemie, Versicherungssumme,
					// Beginn, one per line, and the final Trim removes the trailing line break.
					string msg = ((System.ComponentModel.IDataErrorInfo)this)[name];
					if ((!string.IsNullOrEmpty(msg))) {
						error.AppendLine(msg);
					}
				}
				return error.ToString().Trim();
			}
		}

		/// <summary>
		/// Names other than the three checked ones, and values that pass, yield an empty string.
		/// </summary>
		protected override string GetColumnError(string columnName) {
			switch (columnName) {
				case "Jahrespraemie":
					// Zero is accepted; only a value below zero yields the message.
					if (Jahrespraemie < 0)
					{
						return "Jahrespraemie kann nicht negativ sein.";
					}
					break;

				case "Versicherungssumme":
					// Same rule as for the premium: 0 passes and -1 fails.
					if (Versicherungssumme < 0)
					{
						return "Versicherungssumme kann nicht negativ sein.";
					}
					break;

				case "Beginn":
					// An unset Ende is MinValue and is not compared. An unset Beginn is never
					// reported, although the property is marked required.
					if ((Ende != System.DateTime.MinValue) && (Beginn > Ende))
					{
						// Example: Beginn one day after Ende gives this message, while equal dates
						// pass.
						return "Das Biginn-Datum kann nicht älter als das Ende-Datum sein.";
					}
					break;
 			}

			return string.Empty;
		}
	}
}
