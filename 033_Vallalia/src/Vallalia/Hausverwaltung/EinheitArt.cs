/*
 * Holds the data fields of an EinheitArt record: an Objekt reference marked as required, a
 * Bezeichnung, an HvEinheitArtTyp value, a run of integer properties and two flags. Each setter
 * returns early on an equal value. Otherwise it stores the value, sets Changed and raises a
 * notification named after the property. The Objekt reference is paired with a stored ObjektId:
 * the getter prefers the loaded object's Id, and a differing id assigned directly drops a
 * mismatched Objekt. SetObjekt attaches both without marking the record changed, and
 * BaseObjectEquals compares two instances property by property.
 */
using System;
using System.Xml.Serialization;
using System.Data.SqlClient;
using Vallalia.IO;
using Vallalia.Extensions;
using Vallalia.Hausverwaltung;
using Vallalia.Personenverwaltung;
using Vallalia.Buchhaltung;
using Vallalia.Texteverarbeitung;
using Vallalia.Mieteverwaltung;
using Vallalia.Beratung;

namespace Vallalia.Hausverwaltung
{
	/// <summary>
	/// Serializable BaseObject subclass. Objekt is its only reference property and is tracked
	/// together with _objektId in the region further down.
	/// </summary>
	[System.Serializable()]
	public class EinheitArt : BaseObject
	{
		/// <summary>
		/// Loaded Objekt. While it is non-null, the ObjektId getter reports its Id instead of
		/// _objektId.
		/// </summary>
		private Objekt _objekt;
		private string _bezeichnung;
		private HvEinheitArtTyp _einheittyp;
		/// <summary>
		/// The integer fields start at 0, so two freshly constructed instances compare equal on all
		/// of them in BaseObjectEquals.
		/// </summary>
		private int _erloeskontoHausgeld;
		private int _erloeskontoHausgeldAbrechnungGuthaben;
		private int _erloeskontoHausgeldAbrechnungNachzahlung;
		private int _erloeskontoMoeblierung;
		private int _erloeskontoHeizkostenvorschuss;
		private int _erloeskontoStrom;
		private int _erloeskontoWasser;
		private int _erloeskontoIHR;
		private int _erloeskontoMiete;
		private int _aufwandkontoMiete;
		private int _garantiekontoMiete;
		/// <summary>
		/// Both flags start as false.
		/// </summary>
		private bool _verbrauchskosten;
		private bool _umsatzsteuerpflichtig;
		private int _leerstandkontoHausgeld;
		private int _leerstandkontoMiete;
		private int _leerstandkontoGegenkonto;

		#region constructors
		/// <summary>
		/// Starts with a null Objekt, ObjektId 0 and every other field at its type default.
		/// </summary>
		public EinheitArt() : base()
		{
		}
		#endregion

		#region properties
		[Vallalia.ComponentModel.RequiredAttribute(true), Vallalia.ComponentModel.OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.Cascade), System.ComponentModel.DefaultValue(null)]
		public virtual Vallalia.Hausverwaltung.Objekt Objekt
		{
			get 
			{
				return this._objekt;
			}
			// Example: assigning an Objekt with Id 4 while ObjektId is 0 stores the reference and
			// sets Changed. The ObjektId setter then stores 4 and raises ObjektId, and keeps the
			// object because its Id already matches. Finally Objekt is raised. Assigning null sets
			// ObjektId to 0.
			set 
			{
				if (this._objekt != value) 
				{
					this._objekt = value;
					this.Changed = true;
					this.ObjektId = (value != null) ? value.Id : 0;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Objekt"));
				}
			}
		}

		public virtual string Bezeichnung
		{
			get 
			{
				return this._bezeichnung;
			}
			set 
			{
				// String != compares by value, so an equal string is a no-op, while null and the
				// empty string are treated as different values.
				if (this._bezeichnung != value) 
				{
					this._bezeichnung = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Bezeichnung"));
				}
			}
		}

		[Vallalia.ComponentModel.RequiredAttribute(true)]
		public virtual HvEinheitArtTyp Einheittyp
		{
			get 
			{
				return this._einheittyp;
			}
			set 
			{
				if (this._einheittyp != value) 
				{
					this._einheittyp = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Einheittyp"));
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual int ErloeskontoHausgeld
		{
			get 
			{
				return this._erloeskontoHausgeld;
			}
			set 
			{
				// Like every setter here that sets Changed, this one returns early on an equal
				// value. Reassigning the current number raises nothing and leaves Changed as it
				// was, including any earlier true.
				if (this._erloeskontoHausgeld != value) 
				{
					this._erloeskontoHausgeld = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ErloeskontoHausgeld"));
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual int ErloeskontoHausgeldAbrechnungGuthaben
		{
			get 
			{
				return this._erloeskontoHausgeldAbrechnungGuthaben;
			}
			set 
			{
				if (this._erloeskontoHausgeldAbrechnungGuthaben != value) 
				{
					this._erloeskontoHausgeldAbrechnungGuthaben = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ErloeskontoHausgeldAbrechnungGuthaben"));
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual int ErloeskontoHausgeldAbrechnungNachzahlung
		{
			get 
			{
				return this._erloeskontoHausgeldAbrechnungNachzahlung;
			}
			set 
			{
				if (this._erloeskontoHausgeldAbrechnungNachzahlung != value) 
				{
					this._erloeskontoHausgeldAbrechnungNachzahlung = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ErloeskontoHausgeldAbrechnungNachzahlung"));
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual int ErloeskontoMoeblierung
		{
			get 
			{
				return this._erloeskontoMoeblierung;
			}
			set 
			{
				if (this._erloeskontoMoeblierung != value) 
				{
					this._erloeskontoMoeblierung = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ErloeskontoMoeblierung"));
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual int ErloeskontoHeizkostenvorschuss
		{
			get 
			{
				return this._erloeskontoHeizkostenvorschuss;
			}
			set 
			{
				if (this._erloeskontoHeizkostenvorschuss != value) 
				{
					this._erloeskontoHeizkostenvorschuss = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ErloeskontoHeizkostenvorschuss"));
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual int ErloeskontoStrom
		{
			get 
			{
				return this._erloeskontoStrom;
			}
			set 
			{
				if (this._erloeskontoStrom != value) 
				{
					this._erloeskontoStrom = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ErloeskontoStrom"));
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual int ErloeskontoWasser
		{
			get 
			{
				return this._erloeskontoWasser;
			}
			set 
			{
				if (this._erloeskontoWasser != value) 
				{
					this._erloeskontoWasser = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ErloeskontoWasser"));
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual int ErloeskontoIHR
		{
			get 
			{
				return this._erloeskontoIHR;
			}
			set 
			{
				if (this._erloeskontoIHR != value) 
				{
					this._erloeskontoIHR = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ErloeskontoIHR"));
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual int ErloeskontoMiete
		{
			get 
			{
				return this._erloeskontoMiete;
			}
			set 
			{
				if (this._erloeskontoMiete != value) 
				{
					this._erloeskontoMiete = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ErloeskontoMiete"));
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual int AufwandkontoMiete
		{
			get 
			{
				return this._aufwandkontoMiete;
			}
			set 
			{
				if (this._aufwandkontoMiete != value) 
				{
					this._aufwandkontoMiete = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AufwandkontoMiete"));
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual int GarantiekontoMiete
		{
			get 
			{
				return this._garantiekontoMiete;
			}
			set 
			{
				if (this._garantiekontoMiete != value) 
				{
					this._garantiekontoMiete = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("GarantiekontoMiete"));
				}
			}
		}

		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool Verbrauchskosten
		{
			get 
			{
				return this._verbrauchskosten;
			}
			set 
			{
				if (this._verbrauchskosten != value) 
				{
					this._verbrauchskosten = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Verbrauchskosten"));
				}
			}
		}

		[System.ComponentModel.TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
		public virtual bool Umsatzsteuerpflichtig
		{
			get 
			{
				return this._umsatzsteuerpflichtig;
			}
			set 
			{
				if (this._umsatzsteuerpflichtig != value) 
				{
					this._umsatzsteuerpflichtig = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Umsatzsteuerpflichtig"));
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual int LeerstandkontoHausgeld
		{
			get 
			{
				return this._leerstandkontoHausgeld;
			}
			set 
			{
				if (this._leerstandkontoHausgeld != value) 
				{
					this._leerstandkontoHausgeld = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("LeerstandkontoHausgeld"));
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual int LeerstandkontoMiete
		{
			get 
			{
				return this._leerstandkontoMiete;
			}
			set 
			{
				if (this._leerstandkontoMiete != value) 
				{
					this._leerstandkontoMiete = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("LeerstandkontoMiete"));
				}
			}
		}

		[Vallalia.ComponentModel.DisplayFormat("0.")]
		public virtual int LeerstandkontoGegenkonto
		{
			get 
			{
				return this._leerstandkontoGegenkonto;
			}
			set 
			{
				if (this._leerstandkontoGegenkonto != value) 
				{
					this._leerstandkontoGegenkonto = value;
					this.Changed = true;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("LeerstandkontoGegenkonto"));
				}
			}
		}

		#region properties no database
		/// <summary>
		/// Plain flag with no notification and no effect on Changed. Only the ObjektId setter
		/// clears it, when it drops a mismatched Objekt; SetObjekt and the Objekt setter do not
		/// touch it.
		/// </summary>
		private bool _objektLoaded;
		[System.ComponentModel.Browsable(false)]
		public bool ObjektLoaded
		{
			get { return _objektLoaded; }
			set { _objektLoaded = value; }
		}

		private long _objektId;
		public virtual long ObjektId
		{
			// Reads Objekt.Id at call time while an Objekt is attached, and otherwise returns the
			// stored id, which is 0 by default.
			get { return (Objekt != null) ? Objekt.Id : _objektId; }
			set
			{
				// Compares against the stored _objektId, not against the getter's result.
				if (_objektId == value)
					return;
				_objektId = value;
				// The notification is raised before Changed is set here, the reverse of the
				// ordinary setters.
				OnPropertyChanged("ObjektId");

				Changed = true;

				// Example with _objekt.Id 9 and value 2: Objekt = null runs the Objekt setter,
				// which assigns ObjektId = 0, setting _objektId to 0 and raising ObjektId and then
				// Objekt. After that, the flag is cleared, _objektId is put back to 2 and ObjektId
				// is raised again, leaving ObjektId at 2 with no Objekt loaded.
				if (_objekt != null && _objekt.Id != value)
				{
					Objekt = null;
					_objektLoaded = false;
					_objektId = value;
					OnPropertyChanged("ObjektId");
				}
			}
		}

		/// <summary>
		/// Assigns the reference and the id directly without going through either property setter.
		/// Changed is not touched, no ObjektId notification is raised, Objekt is announced only
		/// when raisePropertyChanged is true, and ObjektLoaded keeps its value.
		/// </summary>
		protected internal void SetObjekt(Objekt value, bool raisePropertyChanged)
{
			_objekt = value;
			if (value == null)
				_objektId = 0;
			else
				_objektId = value.Id;
			if (raisePropertyChanged)
				OnPropertyChanged("Objekt");
		}

        #endregion
        #endregion

        #region methods
		/// <summary>
		/// Passes true for the flag and no predicate, so all properties in the chain are compared.
		/// </summary>
		public static bool BaseObjectEquals(EinheitArt x, EinheitArt y)
		{
			return BaseObjectEquals(x, y, true);
		}
		/// <summary>
		/// Returns true for the same reference and false when exactly one side is null. Otherwise
		/// every property in the chain must match or be skipped by ignoreProperty. Objekt is
		/// compared only through ObjektId, so different Objekt instances with equal Ids count as
		/// equal. Two null Bezeichnung values also match.
		/// </summary>
		public static bool BaseObjectEquals(EinheitArt x, EinheitArt y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
		{
			if (ReferenceEquals(x, y))
				return true;
			if (x == null || y == null)
				return false;
			// Each name is passed to the predicate just before its comparison, stopping at the
			// first mismatch. For example, ErloeskontoMiete 8400 against 8410 returns false unless
			// ignoreProperty("ErloeskontoMiete") is true, and the names after it are never asked.
			if ((ignoreProperty != null && ignoreProperty.Invoke("ObjektId")) || x.ObjektId == y.ObjektId)
				if ((ignoreProperty != null && ignoreProperty.Invoke("Bezeichnung")) || x.Bezeichnung == y.Bezeichnung)
					if ((ignoreProperty != null && ignoreProperty.Invoke("Einheittyp")) || x.Einheittyp == y.Einheittyp)
						if ((ignoreProperty != null && ignoreProperty.Invoke("ErloeskontoHausgeld")) || x.ErloeskontoHausgeld == y.ErloeskontoHausgeld)
							if ((ignoreProperty != null && ignoreProperty.Invoke("ErloeskontoHausgeldAbrechnungGuthaben")) || x.ErloeskontoHausgeldAbrechnungGuthaben == y.ErloeskontoHausgeldAbrechnungGuthaben)
								if ((ignoreProperty != null && ignoreProperty.Invoke("ErloeskontoHausgeldAbrechnungNachzahlung")) || x.ErloeskontoHausgeldAbrechnungNachzahlung == y.ErloeskontoHausgeldAbrechnungNachzahlung)
									if ((ignoreProperty != null && ignoreProperty.Invoke("ErloeskontoMoeblierung")) || x.ErloeskontoMoeblierung == y.ErloeskontoMoeblierung)
										if ((ignoreProperty != null && ignoreProperty.Invoke("ErloeskontoHeizkostenvorschuss")) || x.ErloeskontoHeizkostenvorschuss == y.ErloeskontoHeizkostenvorschuss)
											if ((ignoreProperty != null && ignoreProperty.Invoke("ErloeskontoStrom")) || x.ErloeskontoStrom == y.ErloeskontoStrom)
												if ((ignoreProperty != null && ignoreProperty.Invoke("ErloeskontoWasser")) || x.ErloeskontoWasser == y.ErloeskontoWasser)
													if ((ignoreProperty != null && ignoreProperty.Invoke("ErloeskontoIHR")) || x.ErloeskontoIHR == y.ErloeskontoIHR)
														if ((ignoreProperty != null && ignoreProperty.Invoke("ErloeskontoMiete")) || x.ErloeskontoMiete == y.ErloeskontoMiete)
															if ((ignoreProperty != null && ignoreProperty.Invoke("AufwandkontoMiete")) || x.AufwandkontoMiete == y.AufwandkontoMiete)
																if ((ignoreProperty != null && ignoreProperty.Invoke("GarantiekontoMiete")) || x.GarantiekontoMiete == y.GarantiekontoMiete)
																	if ((ignoreProperty != null && ignoreProperty.Invoke("Verbrauchskosten")) || x.Verbrauchskosten == y.Verbrauchskosten)
																		if ((ignoreProperty != null && ignoreProperty.Invoke("Umsatzsteuerpflichtig")) || x.Umsatzsteuerpflichtig == y.Umsatzsteuerpflichtig)
																			if ((ignoreProperty != null && ignoreProperty.Invoke("LeerstandkontoHausgeld")) || x.LeerstandkontoHausgeld == y.LeerstandkontoHausgeld)
																				if ((ignoreProperty != null && ignoreProperty.Invoke("LeerstandkontoMiete")) || x.LeerstandkontoMiete == y.LeerstandkontoMiete)
																					if ((ignoreProperty != null && ignoreProperty.Invoke("LeerstandkontoGegenkonto")) || x.LeerstandkontoGegenkonto == y.LeerstandkontoGegenkonto)
																						return true;
			// Reached once any property that is not ignored differs.
			return false;
		}


		#endregion
	}
}
