/*
 * Holds one record of decimal amounts, yes/no flags and two selection values. Each is exposed as a
 * property whose setter writes only when the value differs, then sets the inherited Changed flag
 * and raises PropertyChanged with the property's name. The record links to a GstBerechnungBase
 * either as a live reference or only by its numeric id. The Berechnung and BerechnungId setters
 * keep those two in step, and SetBerechnung attaches a reference without marking the record
 * changed. BaseObjectEquals compares two records member by member and matches the linked
 * calculation by id rather than by reference, so a record without a loaded reference can still
 * equal one that has it.
 */
namespace Vallalia.Steuern
{
	#region Using

	using System;
	using System.ComponentModel;
	using Vallalia.ComponentModel;

	#endregion

	/// <summary>
	/// [Serializable] lets the runtime serialize every instance field, including _berechnung and
	/// the object it points to when set, so a deserialized record keeps the reference, the stored
	/// id and the loaded flag together.
	/// </summary>
	[Serializable]
	public class GstGewinnermittlungBase : BaseObject
	{

		#region Private Members

		/// <summary>
		/// Live link to the calculation. It can be null while _berechnungId still holds a nonzero
		/// id, which is the state BerechnungId leaves after it is set to a value that does not
		/// match the current reference.
		/// </summary>
		private GstBerechnungBase _berechnung;

		/// <summary>
		/// Like every plain decimal field below, it starts at 0m and changes only through its
		/// property setter or serialization; nothing in this class sums, rounds or derives these
		/// amounts from one another.
		/// </summary>
		private Decimal _gewinnGewerbe;

		/// <summary>
		/// Boolean fields such as this one start false; they are stored next to the amounts, but no
		/// code here lets a flag change, clear or validate any amount.
		/// </summary>
		private Boolean _gewinnKorrErfassung;

		private Decimal _unterschied5aAbs4;

		private Decimal _sonderverg5aAbs4a;

		private Decimal _zurechnung3c;

		private Decimal _zurechnung8b;

		private Decimal _zurechnung4a;

		private Boolean _zurechnungGewStDetail;

		private Decimal _zurechnungGewSt;

		private Decimal _zurechnungAusgleichsposten4g;

		private Decimal _zurechnungZinsschranke4h;

		private Decimal _zurechnungGewinnzuschlag6bAbs7;

		private Decimal _zurechnungGewinnzuschlag6bAbs10;

		private Decimal _zurechnungAufl7gAbs2;

		private Decimal _abrechnungnichtsteuerbareErtraege;

		private Decimal _abrechnungDBAsteuerfrei;

		private Decimal _abrechnungTeileinkuenfte;

		private Decimal _abrechnung8b;

		private Decimal _abrechnungsteuerfreieErtraege;

		private Decimal _abrechnungIAB7gAbs1;

		private Decimal _abrechnungZinsschranke;

		private Decimal _geschenke;

		private Decimal _bewirtung;

		private Decimal _jagd;

		private Decimal _reisekosten;

		private Decimal _wegeWohnungArbeit;

		private Decimal _arbeitszimmer;

		private Decimal _lebensfuehrung;

		private Decimal _ordnungsgeld;

		private Decimal _zinsSteuerhinterziehung;

		private Decimal _bestechungsgeld;

		private Decimal _einlagen5a;

		private Decimal _zuschlag162;

		private Decimal _aufzeichnungspflicht;

		private Decimal _sonstige;

		/// <summary>
		/// A selection value kept alongside the amounts; its setter compares it with != and
		/// BaseObjectEquals with ==, so what counts as a change depends on how GstGewinndefinition
		/// defines those operators.
		/// </summary>
		private GstGewinndefinition _gewinndefinitionBilanz;

		private Boolean _abrechnungenDetail;

		private Decimal _abrechnungenEinzel;

		private Boolean _zurechnung4abs57ErfassDetail;

		private Decimal _zurechnung4abs57Einzel;

		private Decimal _zurechnungSonstigeEinzel;

		private Decimal _zurechnungSolmeRexUndSoliEinzel;

		private Boolean _zurechnungSolmeRexUndSoliDetail;

		private Decimal _abrechnungSonstigeEinzel;

		private Decimal _zurechnungenEinzel;

		private Boolean _zurechnungenDetail;

		private Decimal _zurechnungGewZahlungLfdJahr;

		private Decimal _zurechnungGewZahlungVjLfdJahr;

		private Decimal _zurechnungGewZahlungFolgeJahreLfdJahr;

		private Decimal _zurechnungSolmeRexZahlungLfdJahr;

		private Decimal _zurechnungSolmeRexZahlungVjImLfdJahr;

		private Decimal _zurechnungSolmeRexZahlungFolgeJahreLfdJahr;

		private Decimal _zurechnungSoliZahlungLfdJahr;

		private Decimal _zurechnungSoliZahlungVjLfdJahr;

		private Decimal _zurechnungSoliZahlungFolgeJahreLfdJahr;

		private Decimal _gewinnkorrektur60Abs2EStDVEinzel;

		private Decimal _steuerlicherGewinnHandelsschiffe;

		private Decimal _steuerlicherGewinnRundfunkanstalten;

		private Decimal _weitereAbrechnungenEinzel;

		private Boolean _weitereAbrechnungenDetail;

		private Decimal _weitereKorrekturenBeteiligungPersG;

		private Decimal _weitereKorrekturenUebrige;

		private Decimal _weitereKorrekturenOrganschaftEAVGewinne;

		private Decimal _weitereKorrekturenOrganschaftAusgleichFehlbetrag;

		private Decimal _weitereKorrekturenOrganschaftAufwandAusgleichsposten;

		private Decimal _weitereKorrekturenOrganschaftErtragAusgleichsposten;

		private Decimal _weitereKorrekturenWechselGewinnermittlung;

		/// <summary>
		/// Second selection value; like _gewinndefinitionBilanz it is compared with != and ==, so
		/// change detection follows the equality of GstWechselGewinnermittlung.
		/// </summary>
		private GstWechselGewinnermittlung _weitereKorrekturenAuswahlWechselGewinnermittlung;

		private Decimal _weitereKorrekturenTaetigkeitsverguetungen;

		private Decimal _weitereKorrekturenZinsen;

		private Decimal _weitereKorrekturenUeberlassungWirtschaftsgueter;

		private Decimal _weitereKorrekturenSonderBetriebsausgaben;

		private Decimal _weitereKorrekturenErgebnisErgBilanz;

		private Decimal _vorauszahlungen;

		private Decimal _gstRstBereitsVerbucht;

		/// <summary>
		/// Cleared by BerechnungId when it drops a reference whose Id no longer matches; the only
		/// other writer is the protected internal setter of BerechnungLoaded. SetBerechnung and the
		/// Berechnung setter leave it untouched.
		/// </summary>
		private Boolean _berechnungLoaded;

		/// <summary>
		/// Backing id used when no reference is held. While _berechnung is set, the getter ignores
		/// this field and reads the reference's Id, so the two can differ, for example when the
		/// referenced instance gets its Id after being attached.
		/// </summary>
		private Int64 _berechnungId;

		#endregion

		#region Properties

		[Required(true)]
		[DefaultValue(null)]
		public virtual GstBerechnungBase Berechnung
		{
			get
			{
				return _berechnung;
			}
			// Assigning a different instance marks the record changed, copies the instance's Id
			// into BerechnungId (0 for null) and raises PropertyChanged for Berechnung.
			set
			{
				// This is a reference comparison, not value equality: a different instance with
				// identical contents and the same Id still counts as a change and raises the
				// event, while reassigning the same instance does nothing.
				if (!ReferenceEquals(_berechnung, value))
				{
					// The field must be assigned before BerechnungId below, because that setter
					// drops any held reference whose Id differs from the new id. With old
					// reference A (Id 5) still in place, setting BerechnungId to 7 for new
					// instance B would null the link, clear _berechnungLoaded and raise an extra
					// event before B was stored.
					_berechnung = value;
					// Changed is set before the event is raised, so handlers already see the
					// record as modified.
					Changed = true;
					// This goes through the BerechnungId setter, which sets Changed again only if
					// the id actually differs. For an instance whose Id is still 0, the stored id
					// becomes 0. The getter keeps reading the live Id, though, so it shows the
					// instance's Id once it receives one.
					BerechnungId = value != null ? value.Id : 0;
					// Only Berechnung is named in the event; no separate notification is raised
					// for BerechnungId.
					OnPropertyChanged(new PropertyChangedEventArgs("Berechnung"));
				}
			}
		}

		/// <summary>
		/// Every decimal property in this class follows one pattern: compare, store, set Changed,
		/// then raise PropertyChanged with the name as a string literal. Renaming a property
		/// therefore also means updating that literal, or listeners that filter by name will miss
		/// the change.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual Decimal GewinnGewerbe
		{
			get
			{
				return _gewinnGewerbe;
			}
			set
			{
				// Decimal != compares numeric value, not scale. If 100m is stored and 100.00m is
				// assigned, nothing happens: the field keeps 100m, Changed is not set by this call
				// and no event fires.
				if (_gewinnGewerbe != value)
				{
					_gewinnGewerbe = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("GewinnGewerbe"));
				}
			}
		}

		/// <summary>
		/// JaNeinConverter is the TypeConverter for this flag, as it is for every Boolean property
		/// here except BerechnungLoaded.
		/// </summary>
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual Boolean GewinnKorrErfassung
		{
			get
			{
				return _gewinnKorrErfassung;
			}
			set
			{
				if (_gewinnKorrErfassung != value)
				{
					_gewinnKorrErfassung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("GewinnKorrErfassung"));
				}
			}
		}

		/// <summary>
		/// No range or sign check is made, so negative amounts and fractional cents are stored and
		/// compared exactly as given; any rounding for display is outside the setter.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual Decimal Unterschied5aAbs4
		{
			get
			{
				return _unterschied5aAbs4;
			}
			set
			{
				if (_unterschied5aAbs4 != value)
				{
					_unterschied5aAbs4 = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Unterschied5aAbs4"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal Sonderverg5aAbs4a
		{
			get
			{
				return _sonderverg5aAbs4a;
			}
			set
			{
				if (_sonderverg5aAbs4a != value)
				{
					_sonderverg5aAbs4a = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Sonderverg5aAbs4a"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal Zurechnung3c
		{
			get
			{
				return _zurechnung3c;
			}
			set
			{
				if (_zurechnung3c != value)
				{
					_zurechnung3c = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Zurechnung3c"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal Zurechnung8b
		{
			get
			{
				return _zurechnung8b;
			}
			set
			{
				if (_zurechnung8b != value)
				{
					_zurechnung8b = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Zurechnung8b"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal Zurechnung4a
		{
			get
			{
				return _zurechnung4a;
			}
			set
			{
				if (_zurechnung4a != value)
				{
					_zurechnung4a = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Zurechnung4a"));
				}
			}
		}

		/// <summary>
		/// This flag and ZurechnungGewSt are stored independently. Switching the flag off does not
		/// reset the amount, and BaseObjectEquals compares both, so two records with the flag off
		/// can still differ by the amount.
		/// </summary>
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual Boolean ZurechnungGewStDetail
		{
			get
			{
				return _zurechnungGewStDetail;
			}
			set
			{
				if (_zurechnungGewStDetail != value)
				{
					_zurechnungGewStDetail = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ZurechnungGewStDetail"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal ZurechnungGewSt
		{
			get
			{
				return _zurechnungGewSt;
			}
			set
			{
				if (_zurechnungGewSt != value)
				{
					_zurechnungGewSt = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ZurechnungGewSt"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal ZurechnungAusgleichsposten4g
		{
			get
			{
				return _zurechnungAusgleichsposten4g;
			}
			set
			{
				if (_zurechnungAusgleichsposten4g != value)
				{
					_zurechnungAusgleichsposten4g = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ZurechnungAusgleichsposten4g"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal ZurechnungZinsschranke4h
		{
			get
			{
				return _zurechnungZinsschranke4h;
			}
			set
			{
				if (_zurechnungZinsschranke4h != value)
				{
					_zurechnungZinsschranke4h = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ZurechnungZinsschranke4h"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal ZurechnungGewinnzuschlag6bAbs7
		{
			get
			{
				return _zurechnungGewinnzuschlag6bAbs7;
			}
			set
			{
				if (_zurechnungGewinnzuschlag6bAbs7 != value)
				{
					_zurechnungGewinnzuschlag6bAbs7 = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ZurechnungGewinnzuschlag6bAbs7"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal ZurechnungGewinnzuschlag6bAbs10
		{
			get
			{
				return _zurechnungGewinnzuschlag6bAbs10;
			}
			set
			{
				if (_zurechnungGewinnzuschlag6bAbs10 != value)
				{
					_zurechnungGewinnzuschlag6bAbs10 = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ZurechnungGewinnzuschlag6bAbs10"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal ZurechnungAufl7gAbs2
		{
			get
			{
				return _zurechnungAufl7gAbs2;
			}
			set
			{
				if (_zurechnungAufl7gAbs2 != value)
				{
					_zurechnungAufl7gAbs2 = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ZurechnungAufl7gAbs2"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal AbrechnungnichtsteuerbareErtraege
		{
			get
			{
				return _abrechnungnichtsteuerbareErtraege;
			}
			set
			{
				if (_abrechnungnichtsteuerbareErtraege != value)
				{
					_abrechnungnichtsteuerbareErtraege = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("AbrechnungnichtsteuerbareErtraege"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal AbrechnungDBAsteuerfrei
		{
			get
			{
				return _abrechnungDBAsteuerfrei;
			}
			set
			{
				if (_abrechnungDBAsteuerfrei != value)
				{
					_abrechnungDBAsteuerfrei = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("AbrechnungDBAsteuerfrei"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal AbrechnungTeileinkuenfte
		{
			get
			{
				return _abrechnungTeileinkuenfte;
			}
			set
			{
				if (_abrechnungTeileinkuenfte != value)
				{
					_abrechnungTeileinkuenfte = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("AbrechnungTeileinkuenfte"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal Abrechnung8b
		{
			get
			{
				return _abrechnung8b;
			}
			set
			{
				if (_abrechnung8b != value)
				{
					_abrechnung8b = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Abrechnung8b"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal AbrechnungsteuerfreieErtraege
		{
			get
			{
				return _abrechnungsteuerfreieErtraege;
			}
			set
			{
				if (_abrechnungsteuerfreieErtraege != value)
				{
					_abrechnungsteuerfreieErtraege = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("AbrechnungsteuerfreieErtraege"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal AbrechnungIAB7gAbs1
		{
			get
			{
				return _abrechnungIAB7gAbs1;
			}
			set
			{
				if (_abrechnungIAB7gAbs1 != value)
				{
					_abrechnungIAB7gAbs1 = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("AbrechnungIAB7gAbs1"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal AbrechnungZinsschranke
		{
			get
			{
				return _abrechnungZinsschranke;
			}
			set
			{
				if (_abrechnungZinsschranke != value)
				{
					_abrechnungZinsschranke = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("AbrechnungZinsschranke"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal Geschenke
		{
			get
			{
				return _geschenke;
			}
			set
			{
				if (_geschenke != value)
				{
					_geschenke = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Geschenke"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal Bewirtung
		{
			get
			{
				return _bewirtung;
			}
			set
			{
				if (_bewirtung != value)
				{
					_bewirtung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Bewirtung"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal Jagd
		{
			get
			{
				return _jagd;
			}
			set
			{
				if (_jagd != value)
				{
					_jagd = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Jagd"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal Reisekosten
		{
			get
			{
				return _reisekosten;
			}
			set
			{
				if (_reisekosten != value)
				{
					_reisekosten = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Reisekosten"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal WegeWohnungArbeit
		{
			get
			{
				return _wegeWohnungArbeit;
			}
			set
			{
				if (_wegeWohnungArbeit != value)
				{
					_wegeWohnungArbeit = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("WegeWohnungArbeit"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal Arbeitszimmer
		{
			get
			{
				return _arbeitszimmer;
			}
			set
			{
				if (_arbeitszimmer != value)
				{
					_arbeitszimmer = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Arbeitszimmer"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal Lebensfuehrung
		{
			get
			{
				return _lebensfuehrung;
			}
			set
			{
				if (_lebensfuehrung != value)
				{
					_lebensfuehrung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Lebensfuehrung"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal Ordnungsgeld
		{
			get
			{
				return _ordnungsgeld;
			}
			set
			{
				if (_ordnungsgeld != value)
				{
					_ordnungsgeld = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Ordnungsgeld"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal ZinsSteuerhinterziehung
		{
			get
			{
				return _zinsSteuerhinterziehung;
			}
			set
			{
				if (_zinsSteuerhinterziehung != value)
				{
					_zinsSteuerhinterziehung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ZinsSteuerhinterziehung"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal Bestechungsgeld
		{
			get
			{
				return _bestechungsgeld;
			}
			set
			{
				if (_bestechungsgeld != value)
				{
					_bestechungsgeld = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Bestechungsgeld"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal Einlagen5a
		{
			get
			{
				return _einlagen5a;
			}
			set
			{
				if (_einlagen5a != value)
				{
					_einlagen5a = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Einlagen5a"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal Zuschlag162
		{
			get
			{
				return _zuschlag162;
			}
			set
			{
				if (_zuschlag162 != value)
				{
					_zuschlag162 = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Zuschlag162"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal Aufzeichnungspflicht
		{
			get
			{
				return _aufzeichnungspflicht;
			}
			set
			{
				if (_aufzeichnungspflicht != value)
				{
					_aufzeichnungspflicht = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Aufzeichnungspflicht"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal Sonstige
		{
			get
			{
				return _sonstige;
			}
			set
			{
				if (_sonstige != value)
				{
					_sonstige = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Sonstige"));
				}
			}
		}

		/// <summary>
		/// Besides Berechnung and BerechnungId, this and
		/// WeitereKorrekturenAuswahlWechselGewinnermittlung are the only properties that are
		/// neither decimal nor Boolean; neither carries DisplayFormat.
		/// </summary>
		public virtual GstGewinndefinition GewinndefinitionBilanz
		{
			get
			{
				return _gewinndefinitionBilanz;
			}
			set
			{
				if (_gewinndefinitionBilanz != value)
				{
					_gewinndefinitionBilanz = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("GewinndefinitionBilanz"));
				}
			}
		}

		/// <summary>
		/// AbrechnungenDetail and AbrechnungenEinzel, like the other Detail and Einzel pairs below,
		/// are independent stored values; this class never chooses between them or clears one when
		/// the other is set.
		/// </summary>
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual Boolean AbrechnungenDetail
		{
			get
			{
				return _abrechnungenDetail;
			}
			set
			{
				if (_abrechnungenDetail != value)
				{
					_abrechnungenDetail = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("AbrechnungenDetail"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal AbrechnungenEinzel
		{
			get
			{
				return _abrechnungenEinzel;
			}
			set
			{
				if (_abrechnungenEinzel != value)
				{
					_abrechnungenEinzel = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("AbrechnungenEinzel"));
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual Boolean Zurechnung4abs57ErfassDetail
		{
			get
			{
				return _zurechnung4abs57ErfassDetail;
			}
			set
			{
				if (_zurechnung4abs57ErfassDetail != value)
				{
					_zurechnung4abs57ErfassDetail = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Zurechnung4abs57ErfassDetail"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal Zurechnung4abs57Einzel
		{
			get
			{
				return _zurechnung4abs57Einzel;
			}
			set
			{
				if (_zurechnung4abs57Einzel != value)
				{
					_zurechnung4abs57Einzel = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Zurechnung4abs57Einzel"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal ZurechnungSonstigeEinzel
		{
			get
			{
				return _zurechnungSonstigeEinzel;
			}
			set
			{
				if (_zurechnungSonstigeEinzel != value)
				{
					_zurechnungSonstigeEinzel = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ZurechnungSonstigeEinzel"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal ZurechnungSolmeRexUndSoliEinzel
		{
			get
			{
				return _zurechnungSolmeRexUndSoliEinzel;
			}
			set
			{
				if (_zurechnungSolmeRexUndSoliEinzel != value)
				{
					_zurechnungSolmeRexUndSoliEinzel = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ZurechnungSolmeRexUndSoliEinzel"));
				}
			}
		}

		[TypeConverter(typeof(JaNeinConverter))]
		public virtual Boolean ZurechnungSolmeRexUndSoliDetail
		{
			get
			{
				return _zurechnungSolmeRexUndSoliDetail;
			}
			set
			{
				if (_zurechnungSolmeRexUndSoliDetail != value)
				{
					_zurechnungSolmeRexUndSoliDetail = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ZurechnungSolmeRexUndSoliDetail"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal AbrechnungSonstigeEinzel
		{
			get
			{
				return _abrechnungSonstigeEinzel;
			}
			set
			{
				if (_abrechnungSonstigeEinzel != value)
				{
					_abrechnungSonstigeEinzel = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("AbrechnungSonstigeEinzel"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal ZurechnungenEinzel
		{
			get
			{
				return _zurechnungenEinzel;
			}
			set
			{
				if (_zurechnungenEinzel != value)
				{
					_zurechnungenEinzel = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ZurechnungenEinzel"));
				}
			}
		}

		/// <summary>
		/// ZurechnungenDetail does not gate ZurechnungenEinzel or the other Zurechnung amounts;
		/// each keeps its value whatever the flag is.
		/// </summary>
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual Boolean ZurechnungenDetail
		{
			get
			{
				return _zurechnungenDetail;
			}
			set
			{
				if (_zurechnungenDetail != value)
				{
					_zurechnungenDetail = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ZurechnungenDetail"));
				}
			}
		}

		/// <summary>
		/// The payment amounts for each group (LfdJahr, VjLfdJahr, FolgeJahreLfdJahr) are stored
		/// separately. No total is kept or checked here, so a caller that needs their sum must
		/// compute it.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual Decimal ZurechnungGewZahlungLfdJahr
		{
			get
			{
				return _zurechnungGewZahlungLfdJahr;
			}
			set
			{
				if (_zurechnungGewZahlungLfdJahr != value)
				{
					_zurechnungGewZahlungLfdJahr = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ZurechnungGewZahlungLfdJahr"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal ZurechnungGewZahlungVjLfdJahr
		{
			get
			{
				return _zurechnungGewZahlungVjLfdJahr;
			}
			set
			{
				if (_zurechnungGewZahlungVjLfdJahr != value)
				{
					_zurechnungGewZahlungVjLfdJahr = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ZurechnungGewZahlungVjLfdJahr"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal ZurechnungGewZahlungFolgeJahreLfdJahr
		{
			get
			{
				return _zurechnungGewZahlungFolgeJahreLfdJahr;
			}
			set
			{
				if (_zurechnungGewZahlungFolgeJahreLfdJahr != value)
				{
					_zurechnungGewZahlungFolgeJahreLfdJahr = value;
					Changed = true;
					OnPropertyChanged(
						new PropertyChangedEventArgs("ZurechnungGewZahlungFolgeJahreLfdJahr"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal ZurechnungSolmeRexZahlungLfdJahr
		{
			get
			{
				return _zurechnungSolmeRexZahlungLfdJahr;
			}
			set
			{
				if (_zurechnungSolmeRexZahlungLfdJahr != value)
				{
					_zurechnungSolmeRexZahlungLfdJahr = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ZurechnungSolmeRexZahlungLfdJahr"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal ZurechnungSolmeRexZahlungVjImLfdJahr
		{
			get
			{
				return _zurechnungSolmeRexZahlungVjImLfdJahr;
			}
			set
			{
				if (_zurechnungSolmeRexZahlungVjImLfdJahr != value)
				{
					_zurechnungSolmeRexZahlungVjImLfdJahr = value;
					Changed = true;
					OnPropertyChanged(
						new PropertyChangedEventArgs("ZurechnungSolmeRexZahlungVjImLfdJahr"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal ZurechnungSolmeRexZahlungFolgeJahreLfdJahr
		{
			get
			{
				return _zurechnungSolmeRexZahlungFolgeJahreLfdJahr;
			}
			set
			{
				if (_zurechnungSolmeRexZahlungFolgeJahreLfdJahr != value)
				{
					_zurechnungSolmeRexZahlungFolgeJahreLfdJahr = value;
					Changed = true;
					OnPropertyChanged(
						new PropertyChangedEventArgs("ZurechnungSolmeRexZahlungFolgeJahreLfdJahr"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal ZurechnungSoliZahlungLfdJahr
		{
			get
			{
				return _zurechnungSoliZahlungLfdJahr;
			}
			set
			{
				if (_zurechnungSoliZahlungLfdJahr != value)
				{
					_zurechnungSoliZahlungLfdJahr = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ZurechnungSoliZahlungLfdJahr"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal ZurechnungSoliZahlungVjLfdJahr
		{
			get
			{
				return _zurechnungSoliZahlungVjLfdJahr;
			}
			set
			{
				if (_zurechnungSoliZahlungVjLfdJahr != value)
				{
					_zurechnungSoliZahlungVjLfdJahr = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ZurechnungSoliZahlungVjLfdJahr"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal ZurechnungSoliZahlungFolgeJahreLfdJahr
		{
			get
			{
				return _zurechnungSoliZahlungFolgeJahreLfdJahr;
			}
			set
			{
				if (_zurechnungSoliZahlungFolgeJahreLfdJahr != value)
				{
					_zurechnungSoliZahlungFolgeJahreLfdJahr = value;
					Changed = true;
					OnPropertyChanged(
						new PropertyChangedEventArgs("ZurechnungSoliZahlungFolgeJahreLfdJahr"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal Gewinnkorrektur60Abs2EStDVEinzel
		{
			get
			{
				return _gewinnkorrektur60Abs2EStDVEinzel;
			}
			set
			{
				if (_gewinnkorrektur60Abs2EStDVEinzel != value)
				{
					_gewinnkorrektur60Abs2EStDVEinzel = value;
					Changed = true;
					OnPropertyChanged(
						new PropertyChangedEventArgs("Gewinnkorrektur60Abs2EStDVEinzel"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal SteuerlicherGewinnHandelsschiffe
		{
			get
			{
				return _steuerlicherGewinnHandelsschiffe;
			}
			set
			{
				if (_steuerlicherGewinnHandelsschiffe != value)
				{
					_steuerlicherGewinnHandelsschiffe = value;
					Changed = true;
					OnPropertyChanged(
						new PropertyChangedEventArgs("SteuerlicherGewinnHandelsschiffe"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal SteuerlicherGewinnRundfunkanstalten
		{
			get
			{
				return _steuerlicherGewinnRundfunkanstalten;
			}
			set
			{
				if (_steuerlicherGewinnRundfunkanstalten != value)
				{
					_steuerlicherGewinnRundfunkanstalten = value;
					Changed = true;
					OnPropertyChanged(
						new PropertyChangedEventArgs("SteuerlicherGewinnRundfunkanstalten"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal WeitereAbrechnungenEinzel
		{
			get
			{
				return _weitereAbrechnungenEinzel;
			}
			set
			{
				if (_weitereAbrechnungenEinzel != value)
				{
					_weitereAbrechnungenEinzel = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("WeitereAbrechnungenEinzel"));
				}
			}
		}

		/// <summary>
		/// As with the other Detail flags, setting this one leaves WeitereAbrechnungenEinzel and
		/// the WeitereKorrekturen amounts unchanged.
		/// </summary>
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual Boolean WeitereAbrechnungenDetail
		{
			get
			{
				return _weitereAbrechnungenDetail;
			}
			set
			{
				if (_weitereAbrechnungenDetail != value)
				{
					_weitereAbrechnungenDetail = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("WeitereAbrechnungenDetail"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal WeitereKorrekturenBeteiligungPersG
		{
			get
			{
				return _weitereKorrekturenBeteiligungPersG;
			}
			set
			{
				if (_weitereKorrekturenBeteiligungPersG != value)
				{
					_weitereKorrekturenBeteiligungPersG = value;
					Changed = true;
					OnPropertyChanged(
						new PropertyChangedEventArgs("WeitereKorrekturenBeteiligungPersG"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal WeitereKorrekturenUebrige
		{
			get
			{
				return _weitereKorrekturenUebrige;
			}
			set
			{
				if (_weitereKorrekturenUebrige != value)
				{
					_weitereKorrekturenUebrige = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("WeitereKorrekturenUebrige"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal WeitereKorrekturenOrganschaftEAVGewinne
		{
			get
			{
				return _weitereKorrekturenOrganschaftEAVGewinne;
			}
			set
			{
				if (_weitereKorrekturenOrganschaftEAVGewinne != value)
				{
					_weitereKorrekturenOrganschaftEAVGewinne = value;
					Changed = true;
					OnPropertyChanged(
						new PropertyChangedEventArgs("WeitereKorrekturenOrganschaftEAVGewinne"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal WeitereKorrekturenOrganschaftAusgleichFehlbetrag
		{
			get
			{
				return _weitereKorrekturenOrganschaftAusgleichFehlbetrag;
			}
			set
			{
				if (_weitereKorrekturenOrganschaftAusgleichFehlbetrag != value)
				{
					_weitereKorrekturenOrganschaftAusgleichFehlbetrag = value;
					Changed = true;
					OnPropertyChanged(
						new PropertyChangedEventArgs(
							"WeitereKorrekturenOrganschaftAusgleichFehlbetrag"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal WeitereKorrekturenOrganschaftAufwandAusgleichsposten
		{
			get
			{
				return _weitereKorrekturenOrganschaftAufwandAusgleichsposten;
			}
			set
			{
				if (_weitereKorrekturenOrganschaftAufwandAusgleichsposten != value)
				{
					_weitereKorrekturenOrganschaftAufwandAusgleichsposten = value;
					Changed = true;
					OnPropertyChanged(
						new PropertyChangedEventArgs(
							"WeitereKorrekturenOrganschaftAufwandAusgleichsposten"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal WeitereKorrekturenOrganschaftErtragAusgleichsposten
		{
			get
			{
				return _weitereKorrekturenOrganschaftErtragAusgleichsposten;
			}
			set
			{
				if (_weitereKorrekturenOrganschaftErtragAusgleichsposten != value)
				{
					_weitereKorrekturenOrganschaftErtragAusgleichsposten = value;
					Changed = true;
					OnPropertyChanged(
						new PropertyChangedEventArgs(
							"WeitereKorrekturenOrganschaftErtragAusgleichsposten"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal WeitereKorrekturenWechselGewinnermittlung
		{
			get
			{
				return _weitereKorrekturenWechselGewinnermittlung;
			}
			set
			{
				if (_weitereKorrekturenWechselGewinnermittlung != value)
				{
					_weitereKorrekturenWechselGewinnermittlung = value;
					Changed = true;
					OnPropertyChanged(
						new PropertyChangedEventArgs("WeitereKorrekturenWechselGewinnermittlung"));
				}
			}
		}

		/// <summary>
		/// Selection-typed like GewinndefinitionBilanz; it is independent of
		/// WeitereKorrekturenWechselGewinnermittlung, and changing one does not touch the other.
		/// </summary>
		public virtual GstWechselGewinnermittlung WeitereKorrekturenAuswahlWechselGewinnermittlung
		{
			get
			{
				return _weitereKorrekturenAuswahlWechselGewinnermittlung;
			}
			set
			{
				if (_weitereKorrekturenAuswahlWechselGewinnermittlung != value)
				{
					_weitereKorrekturenAuswahlWechselGewinnermittlung = value;
					Changed = true;
					OnPropertyChanged(
						new PropertyChangedEventArgs("WeitereKorrekturenAuswahlWechselGewinnermittlung"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal WeitereKorrekturenTaetigkeitsverguetungen
		{
			get
			{
				return _weitereKorrekturenTaetigkeitsverguetungen;
			}
			set
			{
				if (_weitereKorrekturenTaetigkeitsverguetungen != value)
				{
					_weitereKorrekturenTaetigkeitsverguetungen = value;
					Changed = true;
					OnPropertyChanged(
						new PropertyChangedEventArgs("WeitereKorrekturenTaetigkeitsverguetungen"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal WeitereKorrekturenZinsen
		{
			get
			{
				return _weitereKorrekturenZinsen;
			}
			set
			{
				if (_weitereKorrekturenZinsen != value)
				{
					_weitereKorrekturenZinsen = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("WeitereKorrekturenZinsen"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal WeitereKorrekturenUeberlassungWirtschaftsgueter
		{
			get
			{
				return _weitereKorrekturenUeberlassungWirtschaftsgueter;
			}
			set
			{
				if (_weitereKorrekturenUeberlassungWirtschaftsgueter != value)
				{
					_weitereKorrekturenUeberlassungWirtschaftsgueter = value;
					Changed = true;
					OnPropertyChanged(
						new PropertyChangedEventArgs(
							"WeitereKorrekturenUeberlassungWirtschaftsgueter"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal WeitereKorrekturenSonderBetriebsausgaben
		{
			get
			{
				return _weitereKorrekturenSonderBetriebsausgaben;
			}
			set
			{
				if (_weitereKorrekturenSonderBetriebsausgaben != value)
				{
					_weitereKorrekturenSonderBetriebsausgaben = value;
					Changed = true;
					OnPropertyChanged(
						new PropertyChangedEventArgs("WeitereKorrekturenSonderBetriebsausgaben"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal WeitereKorrekturenErgebnisErgBilanz
		{
			get
			{
				return _weitereKorrekturenErgebnisErgBilanz;
			}
			set
			{
				if (_weitereKorrekturenErgebnisErgBilanz != value)
				{
					_weitereKorrekturenErgebnisErgBilanz = value;
					Changed = true;
					OnPropertyChanged(
						new PropertyChangedEventArgs("WeitereKorrekturenErgebnisErgBilanz"));
				}
			}
		}

		/// <summary>
		/// Vorauszahlungen and GstRstBereitsVerbucht are plain stored amounts as well; nothing here
		/// reconciles them with the payment amounts above.
		/// </summary>
		[DisplayFormat("0.")]
		public virtual Decimal Vorauszahlungen
		{
			get
			{
				return _vorauszahlungen;
			}
			set
			{
				if (_vorauszahlungen != value)
				{
					_vorauszahlungen = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Vorauszahlungen"));
				}
			}
		}

		[DisplayFormat("0.")]
		public virtual Decimal GstRstBereitsVerbucht
		{
			get
			{
				return _gstRstBereitsVerbucht;
			}
			set
			{
				if (_gstRstBereitsVerbucht != value)
				{
					_gstRstBereitsVerbucht = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("GstRstBereitsVerbucht"));
				}
			}
		}

		/// <summary>
		/// Browsable(false) hides this flag from property browsers. It is outside change tracking:
		/// its setter sets neither Changed nor an event, and BaseObjectEquals ignores it.
		/// </summary>
		[Browsable(false)]
		public Boolean BerechnungLoaded
		{
			get
			{
				return _berechnungLoaded;
			}
			// Writable from this assembly and from derived classes. It does not look at the
			// reference, so it can be set true while Berechnung is null.
			protected internal set
			{
				_berechnungLoaded = value;
			}
		}

		/// <summary>
		/// Id of the linked calculation, readable whether or not the reference is loaded.
		/// </summary>
		public Int64 BerechnungId
		{
			get
			{
				// With no reference held, the stored id answers; this is the state when only the
				// id has been set, or after a mismatching id dropped the reference.
				if (Berechnung == null)
				{
					return _berechnungId;
				}
				// A held reference always wins, so its live Id is reported even when _berechnungId
				// holds a different or zero value.
				return Berechnung.Id;
			}
			set
			{
				// Unlike the Berechnung setter, this raises no PropertyChanged for the id itself;
				// listeners see an id change only when it drops the reference below.
				if (_berechnungId != value)
				{
					_berechnungId = value;
					// Changed is set even when the id only moves from 0 to the already attached
					// reference's Id, as happens when the Berechnung setter forwards a new
					// instance.
					Changed = true;
					// This keeps a held reference consistent with the stored id: a reference with
					// a different Id is discarded rather than kept beside a contradicting id. A
					// reference whose Id equals value, as when called from the Berechnung setter,
					// is kept.
					if ((_berechnung != null) && (_berechnung.Id != value))
					{
						// This goes through the Berechnung setter, which sets BerechnungId to 0
						// and so zeroes _berechnungId, and raises PropertyChanged for Berechnung.
						// Example: with a reference of Id 5 and value 7, _berechnungId is 7, then
						// becomes 0 inside this nested call.
						Berechnung = null;
						// Marks the reference as not loaded, so the flag no longer claims a
						// calculation that was just dropped.
						_berechnungLoaded = false;
						// Restores the requested id that the nested setter overwrote with 0.
						// Without it the example would end with id 0; with it the result is
						// Berechnung null, BerechnungId 7 and Changed true.
						_berechnungId = value;
					}
				}
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Attaches a reference without the change tracking of the Berechnung setter: Changed is
		/// not set, there is no reference comparison, and the event is raised only when the caller
		/// asks. BerechnungLoaded is left as it was, so the caller handles that flag separately.
		/// </summary>
		protected internal void SetBerechnung(
			GstBerechnungBase value,
			Boolean raisePropertyChanged)
		{
			// Written directly to the field, bypassing the BerechnungId setter and its mismatch
			// check, so the previous reference is replaced without any intermediate null step or
			// extra event.
			_berechnung = value;
			// Null clears the id to 0, matching what the Berechnung setter stores for null;
			// otherwise the reference's current Id is copied, which is 0 if the instance has none
			// yet.
			if (value == null)
			{
				_berechnungId = 0;
			}
			else
			{
				_berechnungId = value.Id;
			}
			// With raisePropertyChanged false, listeners are not told about the swap. With it
			// true, the event fires even when the same reference is passed again, since no
			// comparison is made.
			if (raisePropertyChanged)
			{
				OnPropertyChanged(new PropertyChangedEventArgs("Berechnung"));
			}
		}

		/// <summary>
		/// Compares two records by content rather than identity: every property declared in this
		/// class except BerechnungLoaded, with the calculation matched through BerechnungId.
		/// Inherited members such as Changed are not compared.
		/// </summary>
		public static Boolean BaseObjectEquals(GstGewinnermittlungBase x, GstGewinnermittlungBase y)
		{
			// Null arguments throw ArgumentNullException rather than yielding false, including
			// when both are null, so callers that may hold null must check first.
			if (x == null)
			{
				throw new ArgumentNullException("x");
			}
			if (y == null)
			{
				throw new ArgumentNullException("y");
			}
			// The && chain stops at the first differing member. BerechnungId is read through its
			// getter, so a record with a loaded reference of Id 7 equals one holding only id 7.
			// Decimals compare by value, so 100m equals 100.00m. A property added to the class
			// needs a matching line here; otherwise two records that differ only in it compare
			// equal.
			return (x.BerechnungId == y.BerechnungId)
				&& (x.GewinnGewerbe == y.GewinnGewerbe)
				&& (x.GewinnKorrErfassung == y.GewinnKorrErfassung)
				&& (x.Unterschied5aAbs4 == y.Unterschied5aAbs4)
				&& (x.Sonderverg5aAbs4a == y.Sonderverg5aAbs4a)
				&& (x.Zurechnung3c == y.Zurechnung3c)
				&& (x.Zurechnung8b == y.Zurechnung8b)
				&& (x.Zurechnung4a == y.Zurechnung4a)
				&& (x.ZurechnungGewStDetail == y.ZurechnungGewStDetail)
				&& (x.ZurechnungGewSt == y.ZurechnungGewSt)
				&& (x.ZurechnungAusgleichsposten4g == y.ZurechnungAusgleichsposten4g)
				&& (x.ZurechnungZinsschranke4h == y.ZurechnungZinsschranke4h)
				&& (x.ZurechnungGewinnzuschlag6bAbs7 == y.ZurechnungGewinnzuschlag6bAbs7)
				&& (x.ZurechnungGewinnzuschlag6bAbs10 == y.ZurechnungGewinnzuschlag6bAbs10)
				&& (x.ZurechnungAufl7gAbs2 == y.ZurechnungAufl7gAbs2)
				&& (x.AbrechnungnichtsteuerbareErtraege == y.AbrechnungnichtsteuerbareErtraege)
				&& (x.AbrechnungDBAsteuerfrei == y.AbrechnungDBAsteuerfrei)
				&& (x.AbrechnungTeileinkuenfte == y.AbrechnungTeileinkuenfte)
				&& (x.Abrechnung8b == y.Abrechnung8b)
				&& (x.AbrechnungsteuerfreieErtraege == y.AbrechnungsteuerfreieErtraege)
				&& (x.AbrechnungIAB7gAbs1 == y.AbrechnungIAB7gAbs1)
				&& (x.AbrechnungZinsschranke == y.AbrechnungZinsschranke)
				&& (x.Geschenke == y.Geschenke)
				&& (x.Bewirtung == y.Bewirtung)
				&& (x.Jagd == y.Jagd)
				&& (x.Reisekosten == y.Reisekosten)
				&& (x.WegeWohnungArbeit == y.WegeWohnungArbeit)
				&& (x.Arbeitszimmer == y.Arbeitszimmer)
				&& (x.Lebensfuehrung == y.Lebensfuehrung)
				&& (x.Ordnungsgeld == y.Ordnungsgeld)
				&& (x.ZinsSteuerhinterziehung == y.ZinsSteuerhinterziehung)
				&& (x.Bestechungsgeld == y.Bestechungsgeld)
				&& (x.Einlagen5a == y.Einlagen5a)
				&& (x.Zuschlag162 == y.Zuschlag162)
				&& (x.Aufzeichnungspflicht == y.Aufzeichnungspflicht)
				&& (x.Sonstige == y.Sonstige)
				&& (x.GewinndefinitionBilanz == y.GewinndefinitionBilanz)
				&& (x.AbrechnungenDetail == y.AbrechnungenDetail)
				&& (x.AbrechnungenEinzel == y.AbrechnungenEinzel)
				&& (x.Zurechnung4abs57ErfassDetail == y.Zurechnung4abs57ErfassDetail)
				&& (x.Zurechnung4abs57Einzel == y.Zurechnung4abs57Einzel)
				&& (x.ZurechnungSonstigeEinzel == y.ZurechnungSonstigeEinzel)
				&& (x.ZurechnungSolmeRexUndSoliEinzel == y.ZurechnungSolmeRexUndSoliEinzel)
				&& (x.ZurechnungSolmeRexUndSoliDetail == y.ZurechnungSolmeRexUndSoliDetail)
				&& (x.AbrechnungSonstigeEinzel == y.AbrechnungSonstigeEinzel)
				&& (x.ZurechnungenEinzel == y.ZurechnungenEinzel)
				&& (x.ZurechnungenDetail == y.ZurechnungenDetail)
				&& (x.ZurechnungGewZahlungLfdJahr == y.ZurechnungGewZahlungLfdJahr)
				&& (x.ZurechnungGewZahlungVjLfdJahr == y.ZurechnungGewZahlungVjLfdJahr)
				&& (x.ZurechnungGewZahlungFolgeJahreLfdJahr == y.ZurechnungGewZahlungFolgeJahreLfdJahr)
				&& (x.ZurechnungSolmeRexZahlungLfdJahr == y.ZurechnungSolmeRexZahlungLfdJahr)
				&& (x.ZurechnungSolmeRexZahlungVjImLfdJahr == y.ZurechnungSolmeRexZahlungVjImLfdJahr)
				&& (x.ZurechnungSolmeRexZahlungFolgeJahreLfdJahr == y.ZurechnungSolmeRexZahlungFolgeJahreLfdJahr)
				&& (x.ZurechnungSoliZahlungLfdJahr == y.ZurechnungSoliZahlungLfdJahr)
				&& (x.ZurechnungSoliZahlungVjLfdJahr == y.ZurechnungSoliZahlungVjLfdJahr)
				&& (x.ZurechnungSoliZahlungFolgeJahreLfdJahr == y.ZurechnungSoliZahlungFolgeJahreLfdJahr)
				&& (x.Gewinnkorrektur60Abs2EStDVEinzel == y.Gewinnkorrektur60Abs2EStDVEinzel)
				&& (x.SteuerlicherGewinnHandelsschiffe == y.SteuerlicherGewinnHandelsschiffe)
				&& (x.SteuerlicherGewinnRundfunkanstalten == y.SteuerlicherGewinnRundfunkanstalten)
				&& (x.WeitereAbrechnungenEinzel == y.WeitereAbrechnungenEinzel)
				&& (x.WeitereAbrechnungenDetail == y.WeitereAbrechnungenDetail)
				&& (x.WeitereKorrekturenBeteiligungPersG == y.WeitereKorrekturenBeteiligungPersG)
				&& (x.WeitereKorrekturenUebrige == y.WeitereKorrekturenUebrige)
				&& (x.WeitereKorrekturenOrganschaftEAVGewinne == y.WeitereKorrekturenOrganschaftEAVGewinne)
				&& (x.WeitereKorrekturenOrganschaftAusgleichFehlbetrag == y.WeitereKorrekturenOrganschaftAusgleichFehlbetrag)
				&& (x.WeitereKorrekturenOrganschaftAufwandAusgleichsposten == y.WeitereKorrekturenOrganschaftAufwandAusgleichsposten)
				&& (x.WeitereKorrekturenOrganschaftErtragAusgleichsposten == y.WeitereKorrekturenOrganschaftErtragAusgleichsposten)
				&& (x.WeitereKorrekturenWechselGewinnermittlung == y.WeitereKorrekturenWechselGewinnermittlung)
				&& (x.WeitereKorrekturenAuswahlWechselGewinnermittlung == y.WeitereKorrekturenAuswahlWechselGewinnermittlung)
				&& (x.WeitereKorrekturenTaetigkeitsverguetungen == y.WeitereKorrekturenTaetigkeitsverguetungen)
				&& (x.WeitereKorrekturenZinsen == y.WeitereKorrekturenZinsen)
				&& (x.WeitereKorrekturenUeberlassungWirtschaftsgueter == y.WeitereKorrekturenUeberlassungWirtschaftsgueter)
				&& (x.WeitereKorrekturenSonderBetriebsausgaben == y.WeitereKorrekturenSonderBetriebsausgaben)
				&& (x.WeitereKorrekturenErgebnisErgBilanz == y.WeitereKorrekturenErgebnisErgBilanz)
				&& (x.Vorauszahlungen == y.Vorauszahlungen)
				&& (x.GstRstBereitsVerbucht == y.GstRstBereitsVerbucht);
		}

		#endregion
	}
}
