/*
 * A WakriAnStelle record links a Person as Annahmestelle, an optional parent WakriAnStelle, a
 * Personenkonto, an ArtikelPreisgruppe and a WaKriTour. It also carries discount and commission
 * rates, a running number and four yes/no switches. Each of the five references is stored as an
 * object plus a long Id. The object setter pushes its Id into the Id property, and the Id setter
 * drops a loaded object whose Id no longer matches, so callers may set either side. The Set...
 * methods fill a pair without touching Changed. BaseObjectEquals compares fifteen values and
 * matches references by Id.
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
	#region Annahmestellen für WAKRI

	/// <summary>
	/// Because the class is serializable, the referenced objects held in the fields are serialized
	/// along with their Id fields.
	/// </summary>
	[Serializable]
	public class WakriAnStelle : BaseObject {

		#region Private Fields

		private Person _annahmestelle;
		/// <summary>
		/// Refers to another record of this same type; equality compares only its Id, so a chain of
		/// parents is never walked.
		/// </summary>
		private WakriAnStelle _hauptannahmestelle;
		private Personenkonto _personenkonto;
		/// <summary>
		/// No range is enforced on these rates: any decimal, including a negative one, is stored
		/// and marks the record as changed.
		/// </summary>
		private decimal _rabattTeppichwaesche;
		private decimal _rabattLederreinigung;
		private decimal _provisionTeppichwaesche;
		private decimal _provisionAussendienst;
		private decimal _provisionReparatur;
		private ArtikelPreisgruppe _preisgruppe;
		private WaKriTour _tour;
		private int _laufendeNummer;
		private bool _auftrPosReferenznummerAktiv;
		private bool _preisAufEtiketteDruck;
		private bool _abrechnungMonatlich;
		private bool _inaktiv;

		#endregion Private Fields

		#region Constructor

		public WakriAnStelle() {
		}
		#endregion
		
		#region Public Properties

		/// <summary>
		/// The setter itself does not reject null; null stores AnnahmestelleId 0.
		/// </summary>
		[Required(true)]
		[OnReferredDeleted(DeleteReferrerAction.Cascade)]
		[DefaultValue(null)]
		public virtual Person Annahmestelle {
			get { return this._annahmestelle; }
			set {
				if(this._annahmestelle != value) {
					this._annahmestelle = value;
					this.Changed = true;
					// Must follow the field assignment: the AnnahmestelleId setter then finds a
					// Person whose Id equals the new value and keeps it. If the order were
					// reversed, the old Person's different Id would trigger a nested clear.
					this.AnnahmestelleId = value == null ? 0 : value.Id;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Annahmestelle"));
				}
			}
		}
		
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual WakriAnStelle Hauptannahmestelle {
			get { return this._hauptannahmestelle; }
			set {
				if(this._hauptannahmestelle != value) {
					this._hauptannahmestelle = value;
					this.Changed = true;
					this.HauptannahmestelleId = value == null ? 0 : value.Id;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Hauptannahmestelle"));
				}
			}
		}
		
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual Personenkonto Personenkonto {
			get { return this._personenkonto; }
			set {
				if(this._personenkonto != value) {
					this._personenkonto = value;
					this.Changed = true;
					this.PersonenkontoId = value == null ? 0 : value.Id;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Personenkonto"));
				}
			}
		}
		
		[DisplayFormat("0.")]
		public virtual decimal RabattTeppichwaesche {
			get { return this._rabattTeppichwaesche; }
			set {
				if(this._rabattTeppichwaesche != value) {
					this._rabattTeppichwaesche = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("RabattTeppichwaesche"));
				}
			}
		}
		
		[DisplayFormat("0.")]
		public virtual decimal RabattLederreinigung {
			get { return this._rabattLederreinigung; }
			set {
				if(this._rabattLederreinigung != value) {
					this._rabattLederreinigung = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("RabattLederreinigung"));
				}
			}
		}
		
		[DisplayFormat("0.")]
		public virtual decimal ProvisionTeppichwaesche {
			get { return this._provisionTeppichwaesche; }
			set {
				if(this._provisionTeppichwaesche != value) {
					this._provisionTeppichwaesche = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("ProvisionTeppichwaesche"));
				}
			}
		}
		
		[DisplayFormat("0.")]
		public virtual decimal ProvisionAussendienst {
			get { return this._provisionAussendienst; }
			set {
				if(this._provisionAussendienst != value) {
					this._provisionAussendienst = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("ProvisionAussendienst"));
				}
			}
		}
		
		[DisplayFormat("0.")]
		public virtual decimal ProvisionReparatur {
			get { return this._provisionReparatur; }
			set {
				if(this._provisionReparatur != value) {
					this._provisionReparatur = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("ProvisionReparatur"));
				}
			}
		}
		
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual ArtikelPreisgruppe Preisgruppe {
			get { return this._preisgruppe; }
			set {
				if(this._preisgruppe != value) {
					this._preisgruppe = value;
					this.Changed = true;
					this.PreisgruppeId = value == null ? 0 : value.Id;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Preisgruppe"));
				}
			}
		}
		
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual WaKriTour Tour {
			get { return this._tour; }
			set {
				if(this._tour != value) {
					this._tour = value;
					this.Changed = true;
					this.TourId = value == null ? 0 : value.Id;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Tour"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual int LaufendeNummer {
			get { return this._laufendeNummer; }
			set {
				if(this._laufendeNummer != value) {
					this._laufendeNummer = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("LaufendeNummer"));
				}
			}
		}
		
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool AuftrPosReferenznummerAktiv {
			get { return this._auftrPosReferenznummerAktiv; }
			set {
				if(this._auftrPosReferenznummerAktiv != value) {
					this._auftrPosReferenznummerAktiv = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("AuftrPosReferenznummerAktiv"));
				}
			}
		}
		
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool PreisAufEtiketteDruck {
			get { return this._preisAufEtiketteDruck; }
			set {
				if(this._preisAufEtiketteDruck != value) {
					this._preisAufEtiketteDruck = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("PreisAufEtiketteDruck"));
				}
			}
		}
		
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool AbrechnungMonatlich {
			get { return this._abrechnungMonatlich; }
			set {
				if(this._abrechnungMonatlich != value) {
					this._abrechnungMonatlich = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("AbrechnungMonatlich"));
				}
			}
		}
		
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool Inaktiv {
			get { return this._inaktiv; }
			set {
				if(this._inaktiv != value) {
					this._inaktiv = value;
					this.Changed = true;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Inaktiv"));
				}
			}
		}
		
		/// <summary>
		/// The AnnahmestelleId setter resets this to false when it drops a mismatched Person;
		/// nothing in this class sets it to true.
		/// </summary>
		[Browsable(false)]
		public bool AnnahmestelleLoaded { get; set; }

		private long _annahmestelleId;
		/// <summary>
		/// Will set the referenced object (and an ID) to null
		/// </summary>
		public virtual long AnnahmestelleId {
			// Returns the live Id of a loaded Person, so an Id the Person receives after
			// assignment shows through; otherwise the stored Id is returned.
			get => this.Annahmestelle?.Id ?? this._annahmestelleId;
			set {
				if(this._annahmestelleId != value) {
					this._annahmestelleId = value;
					this.OnPropertyChanged(nameof(this.AnnahmestelleId));
					this.Changed = true;

					// The Id wins over a loaded Person whose Id differs. Example: Person 12 is
					// loaded and AnnahmestelleId is set to 15. Annahmestelle = null calls back
					// here with 0 and resets the field, so 15 is restored and raised again.
					if(this._annahmestelle != null && this._annahmestelle.Id != value) {
						this.Annahmestelle = null;
						this.AnnahmestelleLoaded = false;
						this._annahmestelleId = value;
						this.OnPropertyChanged(nameof(this.AnnahmestelleId));
					}
				}
			}
		}

		/// <summary>
		/// sets the referenced object without marking the object as changed
		/// </summary>
		protected internal void SetAnnahmestelle(Person value, bool raisePropertyChanged) {
			// Fills object and Id without the setters, so Changed stays as it was, no Id event
			// fires and AnnahmestelleLoaded is not touched.
			this._annahmestelle = value;
			if(value == null)
				this._annahmestelleId = 0;
			else
				this._annahmestelleId = value.Id;
			if(raisePropertyChanged)
				this.OnPropertyChanged(nameof(this.Annahmestelle));
		}

		[Browsable(false)]
		public bool HauptannahmestelleLoaded { get; set; }

		private long _hauptannahmestelleId;
		/// <summary>
		/// Will set the referenced object (and an ID) to null
		/// </summary>
		public virtual long HauptannahmestelleId {
			// Falls back to the stored Id only when no parent object is loaded.
			get => this.Hauptannahmestelle?.Id ?? this._hauptannahmestelleId;
			set {
				if(this._hauptannahmestelleId != value) {
					this._hauptannahmestelleId = value;
					this.OnPropertyChanged(nameof(this.HauptannahmestelleId));
					this.Changed = true;

					// Events arrive in the order HauptannahmestelleId with the new value,
					// HauptannahmestelleId with 0 from the nested clear, Hauptannahmestelle, then
					// HauptannahmestelleId with the new value again.
					if(this._hauptannahmestelle != null && this._hauptannahmestelle.Id != value) {
						this.Hauptannahmestelle = null;
						this.HauptannahmestelleLoaded = false;
						this._hauptannahmestelleId = value;
						this.OnPropertyChanged(nameof(this.HauptannahmestelleId));
					}
				}
			}
		}

		/// <summary>
		/// sets the referenced object without marking the object as changed
		/// </summary>
		protected internal void SetHauptannahmestelle(WakriAnStelle value, bool raisePropertyChanged) {
			// Leaves HauptannahmestelleLoaded unchanged; a null value stores Id 0.
			this._hauptannahmestelle = value;
			if(value == null)
				this._hauptannahmestelleId = 0;
			else
				this._hauptannahmestelleId = value.Id;
			if(raisePropertyChanged)
				this.OnPropertyChanged(nameof(this.Hauptannahmestelle));
		}

		[Browsable(false)]
		public bool PersonenkontoLoaded { get; set; }

		private long _personenkontoId;
		/// <summary>
		/// Will set the referenced object (and an ID) to null
		/// </summary>
		public virtual long PersonenkontoId {
			get => this.Personenkonto?.Id ?? this._personenkontoId;
			set {
				if(this._personenkontoId != value) {
					this._personenkontoId = value;
					this.OnPropertyChanged(nameof(this.PersonenkontoId));
					this.Changed = true;

					// Setting 0 while a Personenkonto with a non-zero Id is loaded drops it. The
					// nested call finds the field already 0 and does nothing, so this clears the
					// reference by Id.
					if(this._personenkonto != null && this._personenkonto.Id != value) {
						this.Personenkonto = null;
						this.PersonenkontoLoaded = false;
						this._personenkontoId = value;
						this.OnPropertyChanged(nameof(this.PersonenkontoId));
					}
				}
			}
		}

		/// <summary>
		/// sets the referenced object without marking the object as changed
		/// </summary>
		protected internal void SetPersonenkonto(Personenkonto value, bool raisePropertyChanged) {
			// With raisePropertyChanged false no event fires at all; with true only the
			// Personenkonto event is raised.
			this._personenkonto = value;
			if(value == null)
				this._personenkontoId = 0;
			else
				this._personenkontoId = value.Id;
			if(raisePropertyChanged)
				this.OnPropertyChanged(nameof(this.Personenkonto));
		}

		[Browsable(false)]
		public bool PreisgruppeLoaded { get; set; }

		private long _preisgruppeId;
		/// <summary>
		/// Will set the referenced object (and an ID) to null
		/// </summary>
		public virtual long PreisgruppeId {
			get => this.Preisgruppe?.Id ?? this._preisgruppeId;
			set {
				// Compares against the stored field, not the getter. Example: a Preisgruppe
				// assigned while its Id was 0 later gets Id 9. Setting PreisgruppeId to 9 then
				// stores 9 and sets Changed, and keeps the object because its Id now matches.
				if(this._preisgruppeId != value) {
					this._preisgruppeId = value;
					this.OnPropertyChanged(nameof(this.PreisgruppeId));
					this.Changed = true;

					if(this._preisgruppe != null && this._preisgruppe.Id != value) {
						this.Preisgruppe = null;
						this.PreisgruppeLoaded = false;
						this._preisgruppeId = value;
						this.OnPropertyChanged(nameof(this.PreisgruppeId));
					}
				}
			}
		}

		/// <summary>
		/// sets the referenced object without marking the object as changed
		/// </summary>
		protected internal void SetPreisgruppe(ArtikelPreisgruppe value, bool raisePropertyChanged) {
			// Same direct write as the other Set... methods; PreisgruppeLoaded is not changed.
			this._preisgruppe = value;
			if(value == null)
				this._preisgruppeId = 0;
			else
				this._preisgruppeId = value.Id;
			if(raisePropertyChanged)
				this.OnPropertyChanged(nameof(this.Preisgruppe));
		}

		[Browsable(false)]
		public bool TourLoaded { get; set; }

		private long _tourId;
		/// <summary>
		/// Will set the referenced object (and an ID) to null
		/// </summary>
		public virtual long TourId {
			get => this.Tour?.Id ?? this._tourId;
			set {
				if(this._tourId != value) {
					this._tourId = value;
					this.OnPropertyChanged(nameof(this.TourId));
					this.Changed = true;

					// Setting the same Tour Id again does nothing because the stored field already
					// equals it.
					if(this._tour != null && this._tour.Id != value) {
						this.Tour = null;
						this.TourLoaded = false;
						this._tourId = value;
						this.OnPropertyChanged(nameof(this.TourId));
					}
				}
			}
		}

		/// <summary>
		/// sets the referenced object without marking the object as changed
		/// </summary>
		protected internal void SetTour(WaKriTour value, bool raisePropertyChanged) {
			// Null stores TourId 0; no Changed flag is set.
			this._tour = value;
			if(value == null)
				this._tourId = 0;
			else
				this._tourId = value.Id;
			if(raisePropertyChanged)
				this.OnPropertyChanged(nameof(this.Tour));
		}

		#endregion

		public override string ToString() {
			// Shows the linked Person's text, or an empty string when no Person is set or its
			// ToString yields null.
			return this.Annahmestelle?.ToString() ?? string.Empty;
		}

		public static bool BaseObjectEquals(WakriAnStelle x, WakriAnStelle y) {
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Returns true for the same instance and false if exactly one side is null. A property is
		/// skipped when ignoreProperty returns true for its name. References are compared through
		/// the Id getters, so two records pointing at different Tour instances with equal Ids match
		/// in that field. Decimal == ignores scale, so a rate of 5 equals 5.00.
		/// </summary>
		public static bool BaseObjectEquals(WakriAnStelle x, WakriAnStelle y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null) {
			if(ReferenceEquals(x, y))
				return true;
			if(x is null || y is null)
				return false;
			return ((ignoreProperty?.Invoke(nameof(WakriAnStelle.AnnahmestelleId)) ?? false) || x.AnnahmestelleId == y.AnnahmestelleId)
				&& ((ignoreProperty?.Invoke(nameof(WakriAnStelle.HauptannahmestelleId)) ?? false) || x.HauptannahmestelleId == y.HauptannahmestelleId)
				&& ((ignoreProperty?.Invoke(nameof(WakriAnStelle.PersonenkontoId)) ?? false) || x.PersonenkontoId == y.PersonenkontoId)
				&& ((ignoreProperty?.Invoke(nameof(WakriAnStelle.RabattTeppichwaesche)) ?? false) || x.RabattTeppichwaesche == y.RabattTeppichwaesche)
				&& ((ignoreProperty?.Invoke(nameof(WakriAnStelle.RabattLederreinigung)) ?? false) || x.RabattLederreinigung == y.RabattLederreinigung)
				&& ((ignoreProperty?.Invoke(nameof(WakriAnStelle.ProvisionTeppichwaesche)) ?? false) || x.ProvisionTeppichwaesche == y.ProvisionTeppichwaesche)
				&& ((ignoreProperty?.Invoke(nameof(WakriAnStelle.ProvisionAussendienst)) ?? false) || x.ProvisionAussendienst == y.ProvisionAussendienst)
				&& ((ignoreProperty?.Invoke(nameof(WakriAnStelle.ProvisionReparatur)) ?? false) || x.ProvisionReparatur == y.ProvisionReparatur)
				&& ((ignoreProperty?.Invoke(nameof(WakriAnStelle.PreisgruppeId)) ?? false) || x.PreisgruppeId == y.PreisgruppeId)
				&& ((ignoreProperty?.Invoke(nameof(WakriAnStelle.TourId)) ?? false) || x.TourId == y.TourId)
				&& ((ignoreProperty?.Invoke(nameof(WakriAnStelle.LaufendeNummer)) ?? false) || x.LaufendeNummer == y.LaufendeNummer)
				&& ((ignoreProperty?.Invoke(nameof(WakriAnStelle.AuftrPosReferenznummerAktiv)) ?? false) || x.AuftrPosReferenznummerAktiv == y.AuftrPosReferenznummerAktiv)
				&& ((ignoreProperty?.Invoke(nameof(WakriAnStelle.PreisAufEtiketteDruck)) ?? false) || x.PreisAufEtiketteDruck == y.PreisAufEtiketteDruck)
				&& ((ignoreProperty?.Invoke(nameof(WakriAnStelle.AbrechnungMonatlich)) ?? false) || x.AbrechnungMonatlich == y.AbrechnungMonatlich)
				&& ((ignoreProperty?.Invoke(nameof(WakriAnStelle.Inaktiv)) ?? false) || x.Inaktiv == y.Inaktiv);
		}

	} // WakriAnStelle

	#endregion // WakriAnStelle
    
}
