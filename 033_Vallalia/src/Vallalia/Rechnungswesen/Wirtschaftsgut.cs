/*
 * Holds one asset record with descriptive, tax and commercial depreciation, IAB/RGM and transfer
 * data as change-tracked properties. Each setter writes its field only when the value really
 * differs, then sets the inherited Changed flag and raises PropertyChanged under the property's
 * name. Each object reference is paired with a numeric Id property, a Loaded flag and a Set
 * method, and the reference setter and the Id setter keep the two in step. An Id setter that
 * receives a different id drops the cached object. BaseObjectEquals compares two instances member
 * by member, comparing references by their ids, and an optional predicate can skip members by
 * name.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using Vallalia.ComponentModel;
using System.ComponentModel.Design;
using Vallalia.Rechnungswesen;

namespace Vallalia.Rechnungswesen
{
	/// <summary>
	/// Serializable allows runtime serialization of every instance field declared here, including
	/// the cached referenced objects, the numeric ids and the Loaded flags.
	/// </summary>
	[Serializable]
	public class Wirtschaftsgut : BaseObject
	{
		/// <summary>
		/// Starts as null. String inequality treats null and "" as different, so assigning an empty
		/// string to a fresh instance counts as a change and raises the event.
		/// </summary>
		private string _bezeichnung;
		/// <summary>
        /// Bezeichnung des Wirtschaftsgutes
        /// </summary>
		[DisplayName("Bezeichnung")]
		public virtual string Bezeichnung
		{
			get
			{
               return _bezeichnung;
			}
			set
			{
				// This guard keeps Changed and PropertyChanged quiet when a value is assigned
				// again. For strings != compares contents, so an equal string held in a different
				// instance is also ignored.
				if(_bezeichnung != value) 
				{
					_bezeichnung = value;
					// Changed is the inherited dirty flag. The setters only ever set it to true,
					// and no code in this type resets it.
					Changed = true;
					// The event name is a literal that must match the property name exactly.
					// Renaming the property without changing this string would break listeners
					// that filter on the name.
					OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
				}
			}
		}

		/// <summary>
		/// A long field starts at 0, so setting Nummer to 0 on a fresh instance raises nothing and
		/// leaves Changed untouched. ToString puts this number first.
		/// </summary>
		private long _nummer;
		/// <summary>
        /// Wirtschaftsgut Nummer
        /// </summary>
		[DisplayName("Nummer")]
		[Required(true)]
		[DisplayFormat("0.")]
		public virtual long Nummer
		{
			get
			{
               return _nummer;
			}
			set
			{
				if(_nummer != value) 
				{
					_nummer = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Nummer"));
				}
			}
		}

		/// <summary>
		/// An unassigned DateTime field holds DateTime.MinValue, so assigning MinValue to a new
		/// instance is a no-op. DateTime inequality compares ticks only and ignores Kind, so a
		/// value with the same ticks but a different Kind does not count as a change.
		/// </summary>
		private System.DateTime _anschaffungsdatum;
		/// <summary>
        /// Anschaffungsdatum des Wirtschaftsgutes
        /// </summary>
		[DisplayFormat("dd.MM.yyyy")]
		[TypeConverter(typeof(DateConverter))]
		public virtual System.DateTime Anschaffungsdatum
		{
			get
			{
               return _anschaffungsdatum;
			}
			set
			{
				if(_anschaffungsdatum != value) 
				{
					_anschaffungsdatum = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Anschaffungsdatum"));
				}
			}
		}

		/// <summary>
		/// Stored independently of Anschaffungsdatum. No code in this type orders or links the two
		/// dates.
		/// </summary>
		private System.DateTime _beginnAbschreibung;
		/// <summary>
        /// Datum des Beginns der Abschreibung
        /// </summary>
		[DisplayFormat("dd.MM.yyyy")]
		[TypeConverter(typeof(DateConverter))]
		public virtual System.DateTime BeginnAbschreibung
		{
			get
			{
               return _beginnAbschreibung;
			}
			set
			{
				if(_beginnAbschreibung != value) 
				{
					_beginnAbschreibung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("BeginnAbschreibung"));
				}
			}
		}

		/// <summary>
		/// A plain string with no display attributes. It follows the same null-versus-empty rule as
		/// Bezeichnung.
		/// </summary>
		private string _seriennummer;
		/// <summary>
        /// Seriennummer
        /// </summary>
		public virtual string Seriennummer
		{
			get
			{
               return _seriennummer;
			}
			set
			{
				if(_seriennummer != value) 
				{
					_seriennummer = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Seriennummer"));
				}
			}
		}

		/// <summary>
		/// Caches the referenced object. The setter below and SetStandort mirror its Id into
		/// _standortId, so StandortId stays readable while this field is null.
		/// </summary>
		private DrariRia.StrassenAnschrift _standort;
		/// <summary>
		/// Nothing in this type reads OnReferredDeleted or DefaultValue. They only declare metadata
		/// for whatever code inspects the property.
		/// </summary>
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual DrariRia.StrassenAnschrift Standort
		{
			get
			{
               return _standort;
			}
			set
			{
				// Uses the reference inequality operator of the referenced type. Assigning the
				// same instance again therefore neither marks Changed nor touches StandortId.
				if(_standort != value) 
				{
					// The field must be assigned before StandortId is written. The StandortId
					// setter compares _standort.Id with the new id and nulls the reference if they
					// differ, so with the opposite order it would see the old object, clear it and
					// zero the id.
					_standort = value;
					Changed = true;
					// Null becomes id 0. An assigned object whose own Id is still 0 also yields 0,
					// so StandortId and BaseObjectEquals cannot tell it apart from no reference.
					StandortId = value != null ? value.Id : 0;
					// When the id actually changes, the nested StandortId setter has already
					// raised "StandortId", so listeners receive that event before "Standort".
					OnPropertyChanged(new PropertyChangedEventArgs("Standort"));
				}
			}
		}

		/// <summary>
		/// Kostenstelle and Kostentraeger share the type Kostenstelle, but each has its own field,
		/// id, Loaded flag and event name. Setting one never affects the other.
		/// </summary>
		private Kostenstelle _kostenstelle;
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual Kostenstelle Kostenstelle
		{
			get
			{
               return _kostenstelle;
			}
			set
			{
				// This follows the same order as Standort: the field first, then KostenstelleId,
				// so the id setter sees the new object and keeps it.
				if(_kostenstelle != value) 
				{
					_kostenstelle = value;
					Changed = true;
					KostenstelleId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Kostenstelle"));
				}
			}
		}

		/// <summary>
		/// A second Kostenstelle reference, tracked separately through KostentraegerId.
		/// </summary>
		private Kostenstelle _kostentraeger;
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual Kostenstelle Kostentraeger
		{
			get
			{
               return _kostentraeger;
			}
			set
			{
				if(_kostentraeger != value) 
				{
					_kostentraeger = value;
					Changed = true;
					// Null writes 0 into KostentraegerId. A non-null object passes its current Id,
					// which the id setter then stores.
					KostentraegerId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("Kostentraeger"));
				}
			}
		}

		/// <summary>
		/// A plain bool, separate from the WgBeweglichkeit property further down. Setting one does
		/// not update the other.
		/// </summary>
		private bool _beweglichkeit;
		/// <summary>
        /// Beweglichkeit des Wirtschaftsgutes
        /// </summary>
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool Beweglichkeit
		{
			get
			{
               return _beweglichkeit;
			}
			set
			{
				if(_beweglichkeit != value) 
				{
					_beweglichkeit = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Beweglichkeit"));
				}
			}
		}

		/// <summary>
		/// A free-text string, unrelated in code to the AfaArtSonder reference. Nothing keeps the
		/// two consistent.
		/// </summary>
		private string _sonderAfaArt;
		/// <summary>
        /// Ist bei Wirtschaftsgüter die über einen Zeitraum 
        /// degresiv abgeschrieben werden,diese als Sonder-Abschreibung markiert
        /// </summary>
		public virtual string SonderAfaArt
		{
			get
			{
               return _sonderAfaArt;
			}
			set
			{
				if(_sonderAfaArt != value) 
				{
					_sonderAfaArt = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("SonderAfaArt"));
				}
			}
		}

		/// <summary>
		/// Compared with != like every other member. How equality behaves depends on the ArtenAfa
		/// type.
		/// </summary>
		private ArtenAfa _artAfa;
		public virtual ArtenAfa ArtAfa
		{
			get
			{
               return _artAfa;
			}
			set
			{
				if(_artAfa != value) 
				{
					_artAfa = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ArtAfa"));
				}
			}
		}

		/// <summary>
		/// KfzDaten, GebDaten, GrStueckDaten and FoerdermittelDaten are the only references here
		/// that also carry OnReferrerDeleted(Cascade). The other references declare at most the
		/// SetNull direction.
		/// </summary>
		private WgKfzDaten _kfzDaten;
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[OnReferrerDeleted(DeleteReferredAction.Cascade)]
		[DefaultValue(null)]
		public virtual WgKfzDaten KfzDaten
		{
			get
			{
               return _kfzDaten;
			}
			set
			{
				if(_kfzDaten != value) 
				{
					_kfzDaten = value;
					Changed = true;
					// The id is written after the field, so the KfzDatenId setter finds the new
					// object and skips its reset branch.
					KfzDatenId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("KfzDaten"));
				}
			}
		}

		/// <summary>
		/// Same pattern as KfzDaten: a cached object, a mirrored GebDatenId and both delete
		/// attributes.
		/// </summary>
		private WgGebDaten _gebDaten;
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[OnReferrerDeleted(DeleteReferredAction.Cascade)]
		[DefaultValue(null)]
		public virtual WgGebDaten GebDaten
		{
			get
			{
               return _gebDaten;
			}
			set
			{
				if(_gebDaten != value) 
				{
					_gebDaten = value;
					Changed = true;
					GebDatenId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("GebDaten"));
				}
			}
		}

		/// <summary>
		/// Cached GrStueckDaten object, mirrored into GrStueckDatenId by this setter and by
		/// SetGrStueckDaten.
		/// </summary>
		private WgGrStueckDaten _grStueckDaten;
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[OnReferrerDeleted(DeleteReferredAction.Cascade)]
		[DefaultValue(null)]
		public virtual WgGrStueckDaten GrStueckDaten
		{
			get
			{
               return _grStueckDaten;
			}
			set
			{
				if(_grStueckDaten != value) 
				{
					_grStueckDaten = value;
					Changed = true;
					GrStueckDatenId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("GrStueckDaten"));
				}
			}
		}

		/// <summary>
		/// Cached FoerdermittelDaten object. Null writes 0 into FoerdermittelDatenId.
		/// </summary>
		private WgFoerdermittelDaten _foerdermittelDaten;
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[OnReferrerDeleted(DeleteReferredAction.Cascade)]
		[DefaultValue(null)]
		public virtual WgFoerdermittelDaten FoerdermittelDaten
		{
			get
			{
               return _foerdermittelDaten;
			}
			set
			{
				if(_foerdermittelDaten != value) 
				{
					_foerdermittelDaten = value;
					Changed = true;
					FoerdermittelDatenId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("FoerdermittelDaten"));
				}
			}
		}

		/// <summary>
		/// The enum field starts at the AfaWgZustand value backed by 0, so assigning that value to
		/// a new instance raises nothing.
		/// </summary>
		private AfaWgZustand _zustand;
		/// <summary>
        /// Art des Zustandes bei Erwerb (neu/gebraucht)
        /// </summary>
		public virtual AfaWgZustand Zustand
		{
			get
			{
               return _zustand;
			}
			set
			{
				if(_zustand != value) 
				{
					_zustand = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Zustand"));
				}
			}
		}

		/// <summary>
		/// An AfaErinnerungswert value that is distinct from the decimal property Erinnerungwert at
		/// 462. The two names differ by one letter, and each has its own event name and equality
		/// entry.
		/// </summary>
		private AfaErinnerungswert _erinnerungswert;
		/// <summary>
        /// Erinnerungswert bei Abschreibung des WG
        /// </summary>
		public virtual AfaErinnerungswert Erinnerungswert
		{
			get
			{
               return _erinnerungswert;
			}
			set
			{
				if(_erinnerungswert != value) 
				{
					_erinnerungswert = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Erinnerungswert"));
				}
			}
		}

		/// <summary>
		/// Bemerkung and WgBemerkung are two independent strings with separate events.
		/// </summary>
		private string _bemerkung;
		public virtual string Bemerkung
		{
			get
			{
               return _bemerkung;
			}
			set
			{
				if(_bemerkung != value) 
				{
					_bemerkung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Bemerkung"));
				}
			}
		}

		private string _wgBemerkung;
		public virtual string WgBemerkung
		{
			get
			{
               return _wgBemerkung;
			}
			set
			{
				if(_wgBemerkung != value) 
				{
					_wgBemerkung = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("WgBemerkung"));
				}
			}
		}

		/// <summary>
		/// An enum-typed counterpart to the bool Beweglichkeit. The two are neither synchronised
		/// nor cross-checked.
		/// </summary>
		private AfaWgBeweglichkeit _wgBeweglichkeit;
		/// <summary>
        /// Bemerkung für Beweglichkeit
        /// </summary>
		public virtual AfaWgBeweglichkeit WgBeweglichkeit
		{
			get
			{
               return _wgBeweglichkeit;
			}
			set
			{
				if(_wgBeweglichkeit != value) 
				{
					_wgBeweglichkeit = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("WgBeweglichkeit"));
				}
			}
		}

		/// <summary>
		/// AfaArt, AfaArtHGB and AfaArtSonder all reference the AfaArt type. Each has its own id
		/// and Loaded flag, and unlike Standort they carry only DefaultValue(null) and no delete
		/// attribute.
		/// </summary>
		private AfaArt _afaArt;
		/// <summary>
        /// Art der Abschreibung Steuer
        /// </summary>
		[DefaultValue(null)]
		public virtual AfaArt AfaArt
		{
			get
			{
               return _afaArt;
			}
			set
			{
				if(_afaArt != value) 
				{
					_afaArt = value;
					Changed = true;
					// Null writes AfaArtId = 0. Because of the order, the id setter sees the
					// object just stored in _afaArt.
					AfaArtId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("AfaArt"));
				}
			}
		}

		/// <summary>
		/// Decimal equality ignores trailing zeros, so replacing 100m with 100.00m is a no-op. N0
		/// displays the value without decimals, while the stored value keeps them.
		/// </summary>
		private decimal _erinnerungwert;
		/// <summary>
        /// Erinnerungswert bei Abschreibung Steuer
        /// </summary>
		[DisplayFormat("N0")]
		public virtual decimal Erinnerungwert
		{
			get
			{
               return _erinnerungwert;
			}
			set
			{
				if(_erinnerungwert != value) 
				{
					_erinnerungwert = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Erinnerungwert"));
				}
			}
		}

		/// <summary>
		/// Holds the first-year setting for the tax values. ErstesJahrHGB holds the separate
		/// setting for the commercial values.
		/// </summary>
		private AfaErstesJahr _erstesJahr;
		/// <summary>
        /// Angabe bzgl. des ersten Abschreibungsjahres für Steuerwerte
        /// </summary>
		public virtual AfaErstesJahr ErstesJahr
		{
			get
			{
               return _erstesJahr;
			}
			set
			{
				if(_erstesJahr != value) 
				{
					_erstesJahr = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ErstesJahr"));
				}
			}
		}

		/// <summary>
		/// An int with no range check in the setter. Zero or negative month counts are stored as
		/// given.
		/// </summary>
		private int _afaMonate;
		[DisplayFormat("0.")]
		public virtual int AfaMonate
		{
			get
			{
               return _afaMonate;
			}
			set
			{
				if(_afaMonate != value) 
				{
					_afaMonate = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("AfaMonate"));
				}
			}
		}

		/// <summary>
		/// The commercial counterpart of AfaArt, stored under AfaArtHGBId.
		/// </summary>
		private AfaArt _afaArtHGB;
		/// <summary>
        /// Art der Abschreibung HGB
        /// </summary>
		[DefaultValue(null)]
		public virtual AfaArt AfaArtHGB
		{
			get
			{
               return _afaArtHGB;
			}
			set
			{
				if(_afaArtHGB != value) 
				{
					_afaArtHGB = value;
					Changed = true;
					AfaArtHGBId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("AfaArtHGB"));
				}
			}
		}

		/// <summary>
		/// Same AfaErinnerungswert type as Erinnerungswert, but stored and compared separately.
		/// </summary>
		private AfaErinnerungswert _erinnerungswertHGB;
		/// <summary>
        /// Erinnerungswert bei Abschreibung HGB
        /// </summary>
		public virtual AfaErinnerungswert ErinnerungswertHGB
		{
			get
			{
               return _erinnerungswertHGB;
			}
			set
			{
				if(_erinnerungswertHGB != value) 
				{
					_erinnerungswertHGB = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ErinnerungswertHGB"));
				}
			}
		}

		private AfaErstesJahr _erstesJahrHGB;
		/// <summary>
        /// Angabe bzgl. des ersten Abschreibungsjahres für HGB-Werte
        /// </summary>
		public virtual AfaErstesJahr ErstesJahrHGB
		{
			get
			{
               return _erstesJahrHGB;
			}
			set
			{
				if(_erstesJahrHGB != value) 
				{
					_erstesJahrHGB = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ErstesJahrHGB"));
				}
			}
		}

		/// <summary>
		/// Independent of AfaMonate. Changing one month count never adjusts the other.
		/// </summary>
		private int _afaMonateHGB;
		[DisplayFormat("0.")]
		public virtual int AfaMonateHGB
		{
			get
			{
               return _afaMonateHGB;
			}
			set
			{
				if(_afaMonateHGB != value) 
				{
					_afaMonateHGB = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("AfaMonateHGB"));
				}
			}
		}

		/// <summary>
		/// A third AfaArt reference. It appears in BaseObjectEquals only as AfaArtSonderId.
		/// </summary>
		private AfaArt _afaArtSonder;
		[DefaultValue(null)]
		public virtual AfaArt AfaArtSonder
		{
			get
			{
               return _afaArtSonder;
			}
			set
			{
				if(_afaArtSonder != value) 
				{
					_afaArtSonder = value;
					Changed = true;
					AfaArtSonderId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("AfaArtSonder"));
				}
			}
		}

		/// <summary>
		/// DisplayFormat 0.00 shows two decimals. Setting 12.5m after 12.50m raises nothing,
		/// because decimal equality compares numeric value.
		/// </summary>
		private decimal _estAnteil;
		/// <summary>
        /// Anteil der Einkommensteuer am Anlagevermögen bzw. Summe der Sonderabschreibungen,
        /// die nur in der Steuerbilanz und nicht in der Handelsbilanz als steuerliche Korrektur
        /// ausgewiesen werden (steuerfreie Rücklage)
        /// </summary>
		[DisplayFormat("0.00")]
		public virtual decimal EstAnteil
		{
			get
			{
               return _estAnteil;
			}
			set
			{
				if(_estAnteil != value) 
				{
					_estAnteil = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("EstAnteil"));
				}
			}
		}

		/// <summary>
		/// Shown through JaNeinConverter. It does not drive EstAnteil or EstBetrag anywhere in this
		/// type.
		/// </summary>
		private bool _isEinkommensteuer;
		/// <summary>
        /// Ja wenn es sich um Einkommensteuer laut Verprobung handelt 
        /// </summary>
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool IsEinkommensteuer
		{
			get
			{
               return _isEinkommensteuer;
			}
			set
			{
				if(_isEinkommensteuer != value) 
				{
					_isEinkommensteuer = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("IsEinkommensteuer"));
				}
			}
		}

		/// <summary>
		/// Stored as given. It is not derived from EstAnteil here, and the setter performs no
		/// cross-check.
		/// </summary>
		private decimal _estBetrag;
		/// <summary>
        /// Betrag der zugeordnenten Einkommensteuer bzgl.EstAnteil
        /// </summary>
		[DisplayFormat("0.00")]
		public virtual decimal EstBetrag
		{
			get
			{
               return _estBetrag;
			}
			set
			{
				if(_estBetrag != value) 
				{
					_estBetrag = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("EstBetrag"));
				}
			}
		}

		/// <summary>
		/// A flag stored without cross-checks. Setting it neither fills nor clears any of the IAB
		/// amounts, dates or ids that follow.
		/// </summary>
		private bool _iAB;
		/// <summary>
        /// Steuerliche Merker um zu sehen ob Wirtschaftsgut mit IAB gebildet wurde
        /// In Normalfall wurde nur IAB gebildet wenn Afa die Afa-Untergrenze nicht unterschreitet
        /// aber bei GebSonderAfa wirds trotzdem in das Prog Vorprogr. übermittelt, wird zwar angelegt steht aber deaktiviert in der Liste
        /// </summary>
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool IAB
		{
			get
			{
               return _iAB;
			}
			set
			{
				if(_iAB != value) 
				{
					_iAB = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("IAB"));
				}
			}
		}

		/// <summary>
		/// A plain decimal. It is not related in code to IABBetragRGM, IABBetragTeilRGM or
		/// IABBetragVollRGM.
		/// </summary>
		private decimal _iABBetrag;
		/// <summary>
        /// Betrag auf grund dessen IAB bzw. RGM gebildet wird
        /// </summary>
		[DisplayFormat("0.")]
		public virtual decimal IABBetrag
		{
			get
			{
               return _iABBetrag;
			}
			set
			{
				if(_iABBetrag != value) 
				{
					_iABBetrag = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("IABBetrag"));
				}
			}
		}

		/// <summary>
		/// Defaults to DateTime.MinValue like the other dates. The setter accepts any value,
		/// including a time of day.
		/// </summary>
		private System.DateTime _iABDatum;
		/// <summary>
        /// Am welchen Datum IAB,RGM gebildet wird 
        /// DTVon des Zeitraumes bei FormH oder FirmA Datum, 
        /// Meistens wird IAB, RGM im nächsten Jahr gebildet (1.1.Folgejahr)
        /// Somit darf Invest für Bestimmte zweck in diesem Jahr eingesetzt werden ohne Strafen kassieren zu müssen
        /// </summary>
		[DisplayFormat("dd.MM.yyyy")]
		[TypeConverter(typeof(DateConverter))]
		public virtual System.DateTime IABDatum
		{
			get
			{
               return _iABDatum;
			}
			set
			{
				if(_iABDatum != value) 
				{
					_iABDatum = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("IABDatum"));
				}
			}
		}

		/// <summary>
		/// A long number that is compared exactly in BaseObjectEquals.
		/// </summary>
		private long _iABErfNr;
		/// <summary>
        /// Um welche Erfassungsnummer handelt es sich bei der Investitionsabzugsbetrag / Rücklage in den legitim investiert wird
        /// </summary>
		[DisplayFormat("0.")]
		public virtual long IABErfNr
		{
			get
			{
               return _iABErfNr;
			}
			set
			{
				if(_iABErfNr != value) 
				{
					_iABErfNr = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("IABErfNr"));
				}
			}
		}

		/// <summary>
		/// A plain int with no range check.
		/// </summary>
		private int _iABZeitraumNr;
		[DisplayFormat("0.")]
		public virtual int IABZeitraumNr
		{
			get
			{
               return _iABZeitraumNr;
			}
			set
			{
				if(_iABZeitraumNr != value) 
				{
					_iABZeitraumNr = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("IABZeitraumNr"));
				}
			}
		}

		/// <summary>
		/// The name has a P after IA. Both the event and the BaseObjectEquals predicate use
		/// "IAPProzent" exactly.
		/// </summary>
		private decimal _iAPProzent;
		[DisplayFormat("0.")]
		public virtual decimal IAPProzent
		{
			get
			{
               return _iAPProzent;
			}
			set
			{
				if(_iAPProzent != value) 
				{
					_iAPProzent = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("IAPProzent"));
				}
			}
		}

		/// <summary>
		/// Stored as given. Any check against other investments is not made in this setter.
		/// </summary>
		private decimal _iABBetragRGM;
		/// <summary>
        /// Tatsächlicher Betrag in bezug zum RGM, Schon angewandter Betrag, keine Änderung mehr
        /// Wenn nötig alle Investitionen in unterer Tabelle diesem gegenüber stellen, Warnung bei Mehrverbrauch
        /// </summary>
		[DisplayFormat("0.")]
		public virtual decimal IABBetragRGM
		{
			get
			{
               return _iABBetragRGM;
			}
			set
			{
				if(_iABBetragRGM != value) 
				{
					_iABBetragRGM = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("IABBetragRGM"));
				}
			}
		}

		/// <summary>
		/// Compared with !=, and an unset field holds the default of AfaIABGrundRGM.
		/// </summary>
		private AfaIABGrundRGM _iABGrundRGM;
		/// <summary>
        /// Gebildet wegen IAB (dementsprechend kleiner Gewinn kleinere Steuern... RGM höherer Gewinn Investieren!) oder §7 besondere Abschreibung
        /// </summary>
		public virtual AfaIABGrundRGM IABGrundRGM
		{
			get
			{
               return _iABGrundRGM;
			}
			set
			{
				if(_iABGrundRGM != value) 
				{
					_iABGrundRGM = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("IABGrundRGM"));
				}
			}
		}

		/// <summary>
		/// A plain long, not a lazy reference: it has no Loaded flag, no Set method and no cached
		/// object, so changing it loads nothing.
		/// </summary>
		private long _iABId;
		[DisplayFormat("0.")]
		public virtual long IABId
		{
			get
			{
               return _iABId;
			}
			set
			{
				if(_iABId != value) 
				{
					_iABId = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("IABId"));
				}
			}
		}

		/// <summary>
		/// Free text, subject to the same null-versus-empty distinction as the other strings.
		/// </summary>
		private string _iABFunktion;
		/// <summary>
        /// Funktion der IAB-Nummer im Windows Programm
        /// </summary>
		public virtual string IABFunktion
		{
			get
			{
               return _iABFunktion;
			}
			set
			{
				if(_iABFunktion != value) 
				{
					_iABFunktion = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("IABFunktion"));
				}
			}
		}

		/// <summary>
		/// Independent of IABBetragVollRGM. Neither amount is summed into or checked against the
		/// other.
		/// </summary>
		private decimal _iABBetragTeilRGM;
		[DisplayFormat("0.")]
		public virtual decimal IABBetragTeilRGM
		{
			get
			{
               return _iABBetragTeilRGM;
			}
			set
			{
				if(_iABBetragTeilRGM != value) 
				{
					_iABBetragTeilRGM = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("IABBetragTeilRGM"));
				}
			}
		}

		/// <summary>
		/// A short ranges from -32768 to 32767. Callers holding an int must cast explicitly, and an
		/// unchecked cast of a larger value wraps around.
		/// </summary>
		private short _iABJahrTeilwRGM;
		[DisplayFormat("0.")]
		public virtual short IABJahrTeilwRGM
		{
			get
			{
               return _iABJahrTeilwRGM;
			}
			set
			{
				if(_iABJahrTeilwRGM != value) 
				{
					_iABJahrTeilwRGM = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("IABJahrTeilwRGM"));
				}
			}
		}

		/// <summary>
		/// A plain decimal, stored as given.
		/// </summary>
		private decimal _iABBetragVollRGM;
		[DisplayFormat("0.")]
		public virtual decimal IABBetragVollRGM
		{
			get
			{
               return _iABBetragVollRGM;
			}
			set
			{
				if(_iABBetragVollRGM != value) 
				{
					_iABBetragVollRGM = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("IABBetragVollRGM"));
				}
			}
		}

		/// <summary>
		/// Also a short, with the same range and cast rule as IABJahrTeilwRGM.
		/// </summary>
		private short _iABJahrVollRGM;
		/// <summary>
        /// Notweniges Feld für eindeutige Selektierung der DATA Tabelle fürn Vorprogramm Exportieren
        /// </summary>
		[DisplayFormat("0.")]
		public virtual short IABJahrVollRGM
		{
			get
			{
               return _iABJahrVollRGM;
			}
			set
			{
				if(_iABJahrVollRGM != value) 
				{
					_iABJahrVollRGM = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("IABJahrVollRGM"));
				}
			}
		}

		/// <summary>
		/// Stored as given. No code here derives it from IABBetragRGM.
		/// </summary>
		private decimal _iABBetragRGMNachAblauf;
		/// <summary>
        /// Notweniges Feld für eindeutige Selektierung der DATA Tabelle fürn Vorprogramm Exportieren
        /// </summary>
		[DisplayFormat("0.")]
		public virtual decimal IABBetragRGMNachAblauf
		{
			get
			{
               return _iABBetragRGMNachAblauf;
			}
			set
			{
				if(_iABBetragRGMNachAblauf != value) 
				{
					_iABBetragRGMNachAblauf = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("IABBetragRGMNachAblauf"));
				}
			}
		}

		/// <summary>
		/// Compared with != like the enum-typed members, with no further validation.
		/// </summary>
		private Buchungsarten _iABBuchungsherkunft;
		public virtual Buchungsarten IABBuchungsherkunft
		{
			get
			{
               return _iABBuchungsherkunft;
			}
			set
			{
				if(_iABBuchungsherkunft != value) 
				{
					_iABBuchungsherkunft = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("IABBuchungsherkunft"));
				}
			}
		}

		/// <summary>
		/// An int counter that the setter does not increment. Callers set the whole value.
		/// </summary>
		private int _iABAnzahlKorrektur;
		[DisplayFormat("0.")]
		public virtual int IABAnzahlKorrektur
		{
			get
			{
               return _iABAnzahlKorrektur;
			}
			set
			{
				if(_iABAnzahlKorrektur != value) 
				{
					_iABAnzahlKorrektur = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("IABAnzahlKorrektur"));
				}
			}
		}

		/// <summary>
		/// A manual amount stored as given. Nothing in this type applies it to other values.
		/// </summary>
		private decimal _iABAbzugsBetragManuell;
		[DisplayFormat("0.")]
		public virtual decimal IABAbzugsBetragManuell
		{
			get
			{
               return _iABAbzugsBetragManuell;
			}
			set
			{
				if(_iABAbzugsBetragManuell != value) 
				{
					_iABAbzugsBetragManuell = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("IABAbzugsBetragManuell"));
				}
			}
		}

		/// <summary>
		/// AusVorprogramm, VorprogrammWgNr and Vorprogramm are three independent members. Setting
		/// one does not fill the others.
		/// </summary>
		private bool _ausVorprogramm;
		/// <summary>
        /// Ausgabe leichter zu interpretieren
        /// </summary>
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool AusVorprogramm
		{
			get
			{
               return _ausVorprogramm;
			}
			set
			{
				if(_ausVorprogramm != value) 
				{
					_ausVorprogramm = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("AusVorprogramm"));
				}
			}
		}

		/// <summary>
		/// A plain long and not a reference, so unlike ParentWg it has no Loaded flag or id mirror.
		/// </summary>
		private long _vorprogrammWgNr;
		[DisplayFormat("0.")]
		public virtual long VorprogrammWgNr
		{
			get
			{
               return _vorprogrammWgNr;
			}
			set
			{
				if(_vorprogrammWgNr != value) 
				{
					_vorprogrammWgNr = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("VorprogrammWgNr"));
				}
			}
		}

		/// <summary>
		/// The default is the AfaVorprogramm value of a fresh field.
		/// </summary>
		private AfaVorprogramm _vorprogramm;
		public virtual AfaVorprogramm Vorprogramm
		{
			get
			{
               return _vorprogramm;
			}
			set
			{
				if(_vorprogramm != value) 
				{
					_vorprogramm = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Vorprogramm"));
				}
			}
		}

		/// <summary>
		/// Points to another Wirtschaftsgut. BaseObjectEquals compares only ParentWgId, so an
		/// equality check never recurses into the parent object.
		/// </summary>
		private Wirtschaftsgut _parentWg;
		/// <summary>
        /// Grundsätzlich Gebäude als 3% zählt, wenn noch nicht im Programm vorhanden, hernehmen
        /// </summary>
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual Wirtschaftsgut ParentWg
		{
			get
			{
               return _parentWg;
			}
			set
			{
				if(_parentWg != value) 
				{
					_parentWg = value;
					Changed = true;
					// Null writes 0. Otherwise the parent's current Id is stored, and a parent not
					// yet assigned an Id yields 0.
					ParentWgId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("ParentWg"));
				}
			}
		}

		/// <summary>
		/// A plain string that ToString does not use.
		/// </summary>
		private string _suchname;
		public virtual string Suchname
		{
			get
			{
               return _suchname;
			}
			set
			{
				if(_suchname != value) 
				{
					_suchname = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Suchname"));
				}
			}
		}

		/// <summary>
		/// Paired by name with IABMinderungManuellGesetzt, but neither setter updates the other.
		/// </summary>
		private decimal _iABMinderungsbetragManuell;
		[DisplayFormat("0.")]
		public virtual decimal IABMinderungsbetragManuell
		{
			get
			{
               return _iABMinderungsbetragManuell;
			}
			set
			{
				if(_iABMinderungsbetragManuell != value) 
				{
					_iABMinderungsbetragManuell = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("IABMinderungsbetragManuell"));
				}
			}
		}

		/// <summary>
		/// A flag only. Setting it to false leaves IABMinderungsbetragManuell unchanged.
		/// </summary>
		private bool _iABMinderungManuellGesetzt;
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool IABMinderungManuellGesetzt
		{
			get
			{
               return _iABMinderungManuellGesetzt;
			}
			set
			{
				if(_iABMinderungManuellGesetzt != value) 
				{
					_iABMinderungManuellGesetzt = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("IABMinderungManuellGesetzt"));
				}
			}
		}

		/// <summary>
		/// Despite the Id suffix, this property holds a Wirtschaftsjahr object. Its numeric id is
		/// IABRgmWirtschaftsjahrIdId, and that is the name the equality predicate receives.
		/// </summary>
		private DrariRia.Wirtschaftsjahr _iABRgmWirtschaftsjahrId;
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual DrariRia.Wirtschaftsjahr IABRgmWirtschaftsjahrId
		{
			get
			{
               return _iABRgmWirtschaftsjahrId;
			}
			set
			{
				if(_iABRgmWirtschaftsjahrId != value) 
				{
					_iABRgmWirtschaftsjahrId = value;
					Changed = true;
					// The setter writes the doubled-suffix id property IABRgmWirtschaftsjahrIdId,
					// after the object has been stored.
					IABRgmWirtschaftsjahrIdId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("IABRgmWirtschaftsjahrId"));
				}
			}
		}

		/// <summary>
		/// A plain int with no link to IABZeitraumNr.
		/// </summary>
		private int _iABRGMZrNr;
		[DisplayFormat("0.")]
		public virtual int IABRGMZrNr
		{
			get
			{
               return _iABRGMZrNr;
			}
			set
			{
				if(_iABRGMZrNr != value) 
				{
					_iABRGMZrNr = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("IABRGMZrNr"));
				}
			}
		}

		/// <summary>
		/// A plain number, unrelated in code to the Kostenstelle reference or KostenstelleId.
		/// </summary>
		private int _vbKostenstellenNr;
		[DisplayFormat("0.")]
		public virtual int VbKostenstellenNr
		{
			get
			{
               return _vbKostenstellenNr;
			}
			set
			{
				if(_vbKostenstellenNr != value) 
				{
					_vbKostenstellenNr = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("VbKostenstellenNr"));
				}
			}
		}

		/// <summary>
		/// Likewise independent of the Kostentraeger reference.
		/// </summary>
		private int _vbKostentraegerNr;
		[DisplayFormat("0.")]
		public virtual int VbKostentraegerNr
		{
			get
			{
               return _vbKostentraegerNr;
			}
			set
			{
				if(_vbKostentraegerNr != value) 
				{
					_vbKostentraegerNr = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("VbKostentraegerNr"));
				}
			}
		}

		/// <summary>
		/// StandortTxt, Standort and WgStandort are three separate members, and none of them
		/// updates the others.
		/// </summary>
		private string _standortTxt;
		public virtual string StandortTxt
		{
			get
			{
               return _standortTxt;
			}
			set
			{
				if(_standortTxt != value) 
				{
					_standortTxt = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("StandortTxt"));
				}
			}
		}

		/// <summary>
		/// An AfaStandort reference with its own id, WgStandortId, and its own Loaded flag.
		/// </summary>
		private AfaStandort _wgStandort;
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual AfaStandort WgStandort
		{
			get
			{
               return _wgStandort;
			}
			set
			{
				if(_wgStandort != value) 
				{
					_wgStandort = value;
					Changed = true;
					WgStandortId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("WgStandort"));
				}
			}
		}

		/// <summary>
		/// Compared with != in the setter and in BaseObjectEquals.
		/// </summary>
		private Steuerarten _steuerart;
		/// <summary>
        /// Enum
        /// </summary>
		public virtual Steuerarten Steuerart
		{
			get
			{
               return _steuerart;
			}
			set
			{
				if(_steuerart != value) 
				{
					_steuerart = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("Steuerart"));
				}
			}
		}

		/// <summary>
		/// ManuellerRestbuchwertHB and ManuellerRestbuchwertSB are stored independently and
		/// compared exactly, so 0m and 0.00m count as equal.
		/// </summary>
		private decimal _manuellerRestbuchwertHB;
		[DisplayFormat("0.")]
		public virtual decimal ManuellerRestbuchwertHB
		{
			get
			{
               return _manuellerRestbuchwertHB;
			}
			set
			{
				if(_manuellerRestbuchwertHB != value) 
				{
					_manuellerRestbuchwertHB = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ManuellerRestbuchwertHB"));
				}
			}
		}

		private decimal _manuellerRestbuchwertSB;
		[DisplayFormat("0.")]
		public virtual decimal ManuellerRestbuchwertSB
		{
			get
			{
               return _manuellerRestbuchwertSB;
			}
			set
			{
				if(_manuellerRestbuchwertSB != value) 
				{
					_manuellerRestbuchwertSB = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("ManuellerRestbuchwertSB"));
				}
			}
		}

		/// <summary>
		/// A Mandant reference mirrored into UebergabeQuellmandantId, using the same order rule as
		/// the other references.
		/// </summary>
		private DrariRia.Mandant _uebergabeQuellmandant;
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual DrariRia.Mandant UebergabeQuellmandant
		{
			get
			{
               return _uebergabeQuellmandant;
			}
			set
			{
				if(_uebergabeQuellmandant != value) 
				{
					_uebergabeQuellmandant = value;
					Changed = true;
					UebergabeQuellmandantId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("UebergabeQuellmandant"));
				}
			}
		}

		/// <summary>
		/// Defaults to DateTime.MinValue, and equality compares ticks only.
		/// </summary>
		private System.DateTime _uebergabeStichtag;
		[DisplayFormat("dd.MM.yyyy")]
		[TypeConverter(typeof(DateConverter))]
		public virtual System.DateTime UebergabeStichtag
		{
			get
			{
               return _uebergabeStichtag;
			}
			set
			{
				if(_uebergabeStichtag != value) 
				{
					_uebergabeStichtag = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("UebergabeStichtag"));
				}
			}
		}

		/// <summary>
		/// A second self-type reference besides ParentWg. It is compared only through
		/// UebergabeQuellWirtschaftsgutId.
		/// </summary>
		private Wirtschaftsgut _uebergabeQuellWirtschaftsgut;
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual Wirtschaftsgut UebergabeQuellWirtschaftsgut
		{
			get
			{
               return _uebergabeQuellWirtschaftsgut;
			}
			set
			{
				if(_uebergabeQuellWirtschaftsgut != value) 
				{
					_uebergabeQuellWirtschaftsgut = value;
					Changed = true;
					UebergabeQuellWirtschaftsgutId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("UebergabeQuellWirtschaftsgut"));
				}
			}
		}

		/// <summary>
		/// A bool flag. Setting it does not fill the Uebergabe fields.
		/// </summary>
		private bool _wgTransfer;
		[TypeConverter(typeof(JaNeinConverter))]
		public virtual bool WgTransfer
		{
			get
			{
               return _wgTransfer;
			}
			set
			{
				if(_wgTransfer != value) 
				{
					_wgTransfer = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("WgTransfer"));
				}
			}
		}

		/// <summary>
		/// AbgangskontoGewinn and AbgangskontoVerlust are Sachkonto references with separate ids
		/// and Loaded flags.
		/// </summary>
		private Sachkonto _abgangskontoGewinn;
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual Sachkonto AbgangskontoGewinn
		{
			get
			{
               return _abgangskontoGewinn;
			}
			set
			{
				if(_abgangskontoGewinn != value) 
				{
					_abgangskontoGewinn = value;
					Changed = true;
					AbgangskontoGewinnId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("AbgangskontoGewinn"));
				}
			}
		}

		private Sachkonto _abgangskontoVerlust;
		[OnReferredDeleted(DeleteReferrerAction.SetNull)]
		[DefaultValue(null)]
		public virtual Sachkonto AbgangskontoVerlust
		{
			get
			{
               return _abgangskontoVerlust;
			}
			set
			{
				if(_abgangskontoVerlust != value) 
				{
					_abgangskontoVerlust = value;
					Changed = true;
					AbgangskontoVerlustId = value != null ? value.Id : 0;
					OnPropertyChanged(new PropertyChangedEventArgs("AbgangskontoVerlust"));
				}
			}
		}

		/// <summary>
		/// A plain long distinct from AbgangskontoGewinnId. Note the capital K in
		/// AbgangsKontoGewinnVb, which the event name and the predicate key repeat.
		/// </summary>
		private long _abgangsKontoGewinnVb;
		[DisplayFormat("0.")]
		public virtual long AbgangsKontoGewinnVb
		{
			get
			{
               return _abgangsKontoGewinnVb;
			}
			set
			{
				if(_abgangsKontoGewinnVb != value) 
				{
					_abgangsKontoGewinnVb = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("AbgangsKontoGewinnVb"));
				}
			}
		}

		/// <summary>
		/// A plain long distinct from AbgangskontoVerlustId.
		/// </summary>
		private long _abgangsKontoVerlustVb;
		[DisplayFormat("0.")]
		public virtual long AbgangsKontoVerlustVb
		{
			get
			{
               return _abgangsKontoVerlustVb;
			}
			set
			{
				if(_abgangsKontoVerlustVb != value) 
				{
					_abgangsKontoVerlustVb = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("AbgangsKontoVerlustVb"));
				}
			}
		}

		/// <summary>
		/// AhkVorbesitzerHb and AHkVorbesitzerSb differ in capitalisation. Their event names and
		/// predicate keys must be spelled exactly as declared.
		/// </summary>
		private decimal _ahkVorbesitzerHb;
		[DisplayFormat("0.")]
		public virtual decimal AhkVorbesitzerHb
		{
			get
			{
               return _ahkVorbesitzerHb;
			}
			set
			{
				if(_ahkVorbesitzerHb != value) 
				{
					_ahkVorbesitzerHb = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("AhkVorbesitzerHb"));
				}
			}
		}

		private decimal _aHkVorbesitzerSb;
		[DisplayFormat("0.")]
		public virtual decimal AHkVorbesitzerSb
		{
			get
			{
               return _aHkVorbesitzerSb;
			}
			set
			{
				if(_aHkVorbesitzerSb != value) 
				{
					_aHkVorbesitzerSb = value;
					Changed = true;
					OnPropertyChanged(new PropertyChangedEventArgs("AHkVorbesitzerSb"));
				}
			}
		}

		// ==============================================================
		#region implementation of lazy loading relations (read/write)
				
		// reference: Standort.

		private bool _standortLoaded;

		/// <summary>
		/// A plain flag that raises no event and does not touch Changed. Browsable(false) hides it
		/// from property grids. The only code here that writes it is the StandortId setter, which
		/// resets it to false.
		/// </summary>
		[Browsable(false)]
		public bool StandortLoaded
		{
			get { return _standortLoaded; }
			set { _standortLoaded = value; }
		}

		/// <summary>
		/// The stored id. It is authoritative only while _standort is null, because the getter
		/// prefers the loaded object's Id.
		/// </summary>
		private long _standortId;

		public virtual long StandortId
		{
			// Reads the virtual Standort property rather than the field, so a derived type that
			// overrides Standort also determines this id.
			get { return Standort != null ? Standort.Id: _standortId; }
			set
			{
				// Compares against the stored field, not the getter. If the two ever differ, an
				// assignment equal to the field returns early even though the getter reports
				// another id.
				if(_standortId == value) return;
				_standortId = value;
				OnPropertyChanged("StandortId");
				Changed = true;
				// For example, with a loaded Standort whose Id is 5, setting StandortId to 7
				// stores 7 and then takes this branch, because 5 differs from 7.
				if(_standort != null && _standort.Id != value)
				{
					// Going through the Standort setter raises "Standort" and writes StandortId =
					// 0, which re-enters this setter and zeroes _standortId.
					Standort = null;
					_standortLoaded = false;
					// Restores the requested id after the nested call reset it to 0. In the
					// example, the events run StandortId(7), StandortId(0), Standort,
					// StandortId(7), and the final id is 7.
					_standortId = value;
					OnPropertyChanged("StandortId");
				}
			}
		}

		/// <summary>
		/// Populates the reference and its id without setting Changed and without going through
		/// StandortId's setter, so no id event fires. StandortLoaded is left unchanged, and with
		/// raisePropertyChanged false nothing is raised at all.
		/// </summary>
		protected internal  void SetStandort(DrariRia.StrassenAnschrift value, bool raisePropertyChanged)
		{
			_standort = value;
			if(value == null) 
			{
				// Null maps to id 0, matching what the public setter writes.
				_standortId = 0;
			}
			else
			{
				_standortId = value.Id;
			}
			if(raisePropertyChanged) OnPropertyChanged("Standort");
		}

				
		// reference: Kostenstelle.

		private bool _kostenstelleLoaded;

		[Browsable(false)]
		public bool KostenstelleLoaded
		{
			// Plain flag, not tracked. Reset to false only by KostenstelleId's setter.
			get { return _kostenstelleLoaded; }
			set { _kostenstelleLoaded = value; }
		}

		private long _kostenstelleId;

		public virtual long KostenstelleId
		{
			// Prefers the cached object's Id through the virtual Kostenstelle property, and falls
			// back to the stored id.
			get { return Kostenstelle != null ? Kostenstelle.Id: _kostenstelleId; }
			set
			{
				if(_kostenstelleId == value) return;
				_kostenstelleId = value;
				OnPropertyChanged("KostenstelleId");
				Changed = true;
				// Setting KostenstelleId to 3 while a Kostenstelle with Id 8 is cached takes this
				// branch. It clears the object, marks it unloaded and restores 3 after the nested
				// call zeroes the id.
				if(_kostenstelle != null && _kostenstelle.Id != value)
				{
					Kostenstelle = null;
					_kostenstelleLoaded = false;
					_kostenstelleId = value;
					OnPropertyChanged("KostenstelleId");
				}
			}
		}

		/// <summary>
		/// A silent loader for Kostenstelle. It writes the field and id directly and leaves Changed
		/// untouched.
		/// </summary>
		protected internal  void SetKostenstelle(Kostenstelle value, bool raisePropertyChanged)
		{
			_kostenstelle = value;
			if(value == null) 
			{
				_kostenstelleId = 0;
			}
			else
			{
				_kostenstelleId = value.Id;
			}
			if(raisePropertyChanged) OnPropertyChanged("Kostenstelle");
		}

				
		// reference: Kostentraeger.

		private bool _kostentraegerLoaded;

		[Browsable(false)]
		public bool KostentraegerLoaded
		{
			get { return _kostentraegerLoaded; }
			set { _kostentraegerLoaded = value; }
		}

		private long _kostentraegerId;

		public virtual long KostentraegerId
		{
			// Falls back to _kostentraegerId only while no Kostentraeger object is cached.
			get { return Kostentraeger != null ? Kostentraeger.Id: _kostentraegerId; }
			set
			{
				if(_kostentraegerId == value) return;
				_kostentraegerId = value;
				OnPropertyChanged("KostentraegerId");
				Changed = true;
				// The cached object is dropped only when its Id disagrees with the new value.
				// Setting the same id as the loaded object returns at the early check instead.
				if(_kostentraeger != null && _kostentraeger.Id != value)
				{
					Kostentraeger = null;
					_kostentraegerLoaded = false;
					_kostentraegerId = value;
					OnPropertyChanged("KostentraegerId");
				}
			}
		}

		/// <summary>
		/// Assigns both field and id without marking the object changed, and raises "Kostentraeger"
		/// only on request.
		/// </summary>
		protected internal  void SetKostentraeger(Kostenstelle value, bool raisePropertyChanged)
		{
			_kostentraeger = value;
			if(value == null) 
			{
				_kostentraegerId = 0;
			}
			else
			{
				_kostentraegerId = value.Id;
			}
			if(raisePropertyChanged) OnPropertyChanged("Kostentraeger");
		}

				
		// reference: KfzDaten.

		private bool _kfzDatenLoaded;

		[Browsable(false)]
		public bool KfzDatenLoaded
		{
			get { return _kfzDatenLoaded; }
			set { _kfzDatenLoaded = value; }
		}

		private long _kfzDatenId;

		public virtual long KfzDatenId
		{
			// The getter's loaded-object preference means KfzDatenId follows the object's Id even
			// if that Id changes after assignment.
			get { return KfzDaten != null ? KfzDaten.Id: _kfzDatenId; }
			set
			{
				if(_kfzDatenId == value) return;
				_kfzDatenId = value;
				OnPropertyChanged("KfzDatenId");
				Changed = true;
				// Same reset sequence as StandortId. The nested KfzDaten = null call briefly sets
				// the id to 0, and the next lines restore it.
				if(_kfzDaten != null && _kfzDaten.Id != value)
				{
					KfzDaten = null;
					_kfzDatenLoaded = false;
					_kfzDatenId = value;
					OnPropertyChanged("KfzDatenId");
				}
			}
		}

		/// <summary>
		/// Loads KfzDaten silently. A null value stores id 0.
		/// </summary>
		protected internal  void SetKfzDaten(WgKfzDaten value, bool raisePropertyChanged)
		{
			_kfzDaten = value;
			if(value == null) 
			{
				_kfzDatenId = 0;
			}
			else
			{
				_kfzDatenId = value.Id;
			}
			if(raisePropertyChanged) OnPropertyChanged("KfzDaten");
		}

				
		// reference: GebDaten.

		private bool _gebDatenLoaded;

		[Browsable(false)]
		public bool GebDatenLoaded
		{
			get { return _gebDatenLoaded; }
			set { _gebDatenLoaded = value; }
		}

		private long _gebDatenId;

		public virtual long GebDatenId
		{
			// Returns GebDaten.Id when an object is cached, otherwise the stored _gebDatenId.
			get { return GebDaten != null ? GebDaten.Id: _gebDatenId; }
			set
			{
				if(_gebDatenId == value) return;
				_gebDatenId = value;
				OnPropertyChanged("GebDatenId");
				Changed = true;
				// When the ids differ, the reference is cleared through the public setter so that
				// "GebDaten" is raised, and GebDatenLoaded becomes false.
				if(_gebDaten != null && _gebDaten.Id != value)
				{
					GebDaten = null;
					_gebDatenLoaded = false;
					_gebDatenId = value;
					OnPropertyChanged("GebDatenId");
				}
			}
		}

		/// <summary>
		/// Writes field and id directly, bypassing the Changed flag and the GebDatenId setter.
		/// </summary>
		protected internal  void SetGebDaten(WgGebDaten value, bool raisePropertyChanged)
		{
			_gebDaten = value;
			if(value == null) 
			{
				_gebDatenId = 0;
			}
			else
			{
				_gebDatenId = value.Id;
			}
			if(raisePropertyChanged) OnPropertyChanged("GebDaten");
		}

				
		// reference: GrStueckDaten.

		private bool _grStueckDatenLoaded;

		[Browsable(false)]
		public bool GrStueckDatenLoaded
		{
			get { return _grStueckDatenLoaded; }
			set { _grStueckDatenLoaded = value; }
		}

		private long _grStueckDatenId;

		public virtual long GrStueckDatenId
		{
			// Prefers the cached GrStueckDaten object's Id.
			get { return GrStueckDaten != null ? GrStueckDaten.Id: _grStueckDatenId; }
			set
			{
				if(_grStueckDatenId == value) return;
				_grStueckDatenId = value;
				OnPropertyChanged("GrStueckDatenId");
				Changed = true;
				// A mismatch between the cached object and the new id clears the object and
				// restores the requested id afterwards.
				if(_grStueckDaten != null && _grStueckDaten.Id != value)
				{
					GrStueckDaten = null;
					_grStueckDatenLoaded = false;
					_grStueckDatenId = value;
					OnPropertyChanged("GrStueckDatenId");
				}
			}
		}

		/// <summary>
		/// A direct setter for loading. It does not raise "GrStueckDatenId" and does not change
		/// GrStueckDatenLoaded.
		/// </summary>
		protected internal  void SetGrStueckDaten(WgGrStueckDaten value, bool raisePropertyChanged)
		{
			_grStueckDaten = value;
			if(value == null) 
			{
				_grStueckDatenId = 0;
			}
			else
			{
				_grStueckDatenId = value.Id;
			}
			if(raisePropertyChanged) OnPropertyChanged("GrStueckDaten");
		}

				
		// reference: FoerdermittelDaten.

		private bool _foerdermittelDatenLoaded;

		[Browsable(false)]
		public bool FoerdermittelDatenLoaded
		{
			get { return _foerdermittelDatenLoaded; }
			set { _foerdermittelDatenLoaded = value; }
		}

		private long _foerdermittelDatenId;

		public virtual long FoerdermittelDatenId
		{
			// Reads FoerdermittelDaten through its virtual property before falling back to the
			// field.
			get { return FoerdermittelDaten != null ? FoerdermittelDaten.Id: _foerdermittelDatenId; }
			set
			{
				if(_foerdermittelDatenId == value) return;
				_foerdermittelDatenId = value;
				OnPropertyChanged("FoerdermittelDatenId");
				Changed = true;
				// Clears FoerdermittelDaten only if a different object is cached. With nothing
				// cached, only the id changes.
				if(_foerdermittelDaten != null && _foerdermittelDaten.Id != value)
				{
					FoerdermittelDaten = null;
					_foerdermittelDatenLoaded = false;
					_foerdermittelDatenId = value;
					OnPropertyChanged("FoerdermittelDatenId");
				}
			}
		}

		/// <summary>
		/// Silent assignment of FoerdermittelDaten and its id. Null yields 0.
		/// </summary>
		protected internal  void SetFoerdermittelDaten(WgFoerdermittelDaten value, bool raisePropertyChanged)
		{
			_foerdermittelDaten = value;
			if(value == null) 
			{
				_foerdermittelDatenId = 0;
			}
			else
			{
				_foerdermittelDatenId = value.Id;
			}
			if(raisePropertyChanged) OnPropertyChanged("FoerdermittelDaten");
		}

				
		// reference: AfaArt.

		private bool _afaArtLoaded;

		[Browsable(false)]
		public bool AfaArtLoaded
		{
			get { return _afaArtLoaded; }
			set { _afaArtLoaded = value; }
		}

		private long _afaArtId;

		public virtual long AfaArtId
		{
			// Returns AfaArt.Id when the reference is set. Note that the property AfaArt and its
			// type AfaArt share a name.
			get { return AfaArt != null ? AfaArt.Id: _afaArtId; }
			set
			{
				if(_afaArtId == value) return;
				_afaArtId = value;
				OnPropertyChanged("AfaArtId");
				Changed = true;
				// Assigning an id that differs from the loaded AfaArt's Id clears the reference
				// and restores the new id, using the sequence shown for StandortId.
				if(_afaArt != null && _afaArt.Id != value)
				{
					AfaArt = null;
					_afaArtLoaded = false;
					_afaArtId = value;
					OnPropertyChanged("AfaArtId");
				}
			}
		}

		/// <summary>
		/// Loads AfaArt without marking Changed. The AfaArtId setter and its event are bypassed.
		/// </summary>
		protected internal  void SetAfaArt(AfaArt value, bool raisePropertyChanged)
		{
			_afaArt = value;
			if(value == null) 
			{
				_afaArtId = 0;
			}
			else
			{
				_afaArtId = value.Id;
			}
			if(raisePropertyChanged) OnPropertyChanged("AfaArt");
		}

				
		// reference: AfaArtHGB.

		private bool _afaArtHGBLoaded;

		[Browsable(false)]
		public bool AfaArtHGBLoaded
		{
			get { return _afaArtHGBLoaded; }
			set { _afaArtHGBLoaded = value; }
		}

		private long _afaArtHGBId;

		public virtual long AfaArtHGBId
		{
			// Uses AfaArtHGB's Id when loaded, otherwise the stored field.
			get { return AfaArtHGB != null ? AfaArtHGB.Id: _afaArtHGBId; }
			set
			{
				if(_afaArtHGBId == value) return;
				_afaArtHGBId = value;
				OnPropertyChanged("AfaArtHGBId");
				Changed = true;
				// Resets AfaArtHGB only on an id mismatch, and then marks it unloaded.
				if(_afaArtHGB != null && _afaArtHGB.Id != value)
				{
					AfaArtHGB = null;
					_afaArtHGBLoaded = false;
					_afaArtHGBId = value;
					OnPropertyChanged("AfaArtHGBId");
				}
			}
		}

		/// <summary>
		/// A direct loader for AfaArtHGB that keeps field and id in step.
		/// </summary>
		protected internal  void SetAfaArtHGB(AfaArt value, bool raisePropertyChanged)
		{
			_afaArtHGB = value;
			if(value == null) 
			{
				_afaArtHGBId = 0;
			}
			else
			{
				_afaArtHGBId = value.Id;
			}
			if(raisePropertyChanged) OnPropertyChanged("AfaArtHGB");
		}

				
		// reference: AfaArtSonder.

		private bool _afaArtSonderLoaded;

		[Browsable(false)]
		public bool AfaArtSonderLoaded
		{
			get { return _afaArtSonderLoaded; }
			set { _afaArtSonderLoaded = value; }
		}

		private long _afaArtSonderId;

		public virtual long AfaArtSonderId
		{
			// Prefers AfaArtSonder.Id and falls back to the stored id.
			get { return AfaArtSonder != null ? AfaArtSonder.Id: _afaArtSonderId; }
			set
			{
				if(_afaArtSonderId == value) return;
				_afaArtSonderId = value;
				OnPropertyChanged("AfaArtSonderId");
				Changed = true;
				// The reset branch runs only when AfaArtSonder is loaded and its Id differs from
				// the requested one.
				if(_afaArtSonder != null && _afaArtSonder.Id != value)
				{
					AfaArtSonder = null;
					_afaArtSonderLoaded = false;
					_afaArtSonderId = value;
					OnPropertyChanged("AfaArtSonderId");
				}
			}
		}

		/// <summary>
		/// Silent loader for AfaArtSonder. Null stores 0.
		/// </summary>
		protected internal  void SetAfaArtSonder(AfaArt value, bool raisePropertyChanged)
		{
			_afaArtSonder = value;
			if(value == null) 
			{
				_afaArtSonderId = 0;
			}
			else
			{
				_afaArtSonderId = value.Id;
			}
			if(raisePropertyChanged) OnPropertyChanged("AfaArtSonder");
		}

				
		// reference: ParentWg.

		private bool _parentWgLoaded;

		[Browsable(false)]
		public bool ParentWgLoaded
		{
			get { return _parentWgLoaded; }
			set { _parentWgLoaded = value; }
		}

		private long _parentWgId;

		public virtual long ParentWgId
		{
			// With ParentWg loaded, this returns the parent's Id, and that value is what
			// BaseObjectEquals compares.
			get { return ParentWg != null ? ParentWg.Id: _parentWgId; }
			set
			{
				if(_parentWgId == value) return;
				_parentWgId = value;
				OnPropertyChanged("ParentWgId");
				Changed = true;
				// Setting ParentWgId to another parent's id clears the cached parent, marks it
				// unloaded and keeps the new id.
				if(_parentWg != null && _parentWg.Id != value)
				{
					ParentWg = null;
					_parentWgLoaded = false;
					_parentWgId = value;
					OnPropertyChanged("ParentWgId");
				}
			}
		}

		/// <summary>
		/// Writes the parent and its id directly without raising Changed.
		/// </summary>
		protected internal  void SetParentWg(Wirtschaftsgut value, bool raisePropertyChanged)
		{
			_parentWg = value;
			if(value == null) 
			{
				_parentWgId = 0;
			}
			else
			{
				_parentWgId = value.Id;
			}
			if(raisePropertyChanged) OnPropertyChanged("ParentWg");
		}

				
		// reference: IABRgmWirtschaftsjahrId.

		private bool _iABRgmWirtschaftsjahrIdLoaded;

		[Browsable(false)]
		public bool IABRgmWirtschaftsjahrIdLoaded
		{
			get { return _iABRgmWirtschaftsjahrIdLoaded; }
			set { _iABRgmWirtschaftsjahrIdLoaded = value; }
		}

		private long _iABRgmWirtschaftsjahrIdId;

		public virtual long IABRgmWirtschaftsjahrIdId
		{
			// Reads the Wirtschaftsjahr object through the property named IABRgmWirtschaftsjahrId
			// and returns its Id.
			get { return IABRgmWirtschaftsjahrId != null ? IABRgmWirtschaftsjahrId.Id: _iABRgmWirtschaftsjahrIdId; }
			set
			{
				if(_iABRgmWirtschaftsjahrIdId == value) return;
				_iABRgmWirtschaftsjahrIdId = value;
				OnPropertyChanged("IABRgmWirtschaftsjahrIdId");
				Changed = true;
				// Applies the same reset as the other id setters, this time for the
				// Wirtschaftsjahr reference.
				if(_iABRgmWirtschaftsjahrId != null && _iABRgmWirtschaftsjahrId.Id != value)
				{
					IABRgmWirtschaftsjahrId = null;
					_iABRgmWirtschaftsjahrIdLoaded = false;
					_iABRgmWirtschaftsjahrIdId = value;
					OnPropertyChanged("IABRgmWirtschaftsjahrIdId");
				}
			}
		}

		/// <summary>
		/// The method name keeps the single Id suffix of the reference property, while the id field
		/// it writes has the doubled suffix.
		/// </summary>
		protected internal  void SetIABRgmWirtschaftsjahrId(DrariRia.Wirtschaftsjahr value, bool raisePropertyChanged)
		{
			_iABRgmWirtschaftsjahrId = value;
			if(value == null) 
			{
				_iABRgmWirtschaftsjahrIdId = 0;
			}
			else
			{
				_iABRgmWirtschaftsjahrIdId = value.Id;
			}
			if(raisePropertyChanged) OnPropertyChanged("IABRgmWirtschaftsjahrId");
		}

				
		// reference: WgStandort.

		private bool _wgStandortLoaded;

		[Browsable(false)]
		public bool WgStandortLoaded
		{
			get { return _wgStandortLoaded; }
			set { _wgStandortLoaded = value; }
		}

		private long _wgStandortId;

		public virtual long WgStandortId
		{
			// Prefers the cached AfaStandort's Id.
			get { return WgStandort != null ? WgStandort.Id: _wgStandortId; }
			set
			{
				if(_wgStandortId == value) return;
				_wgStandortId = value;
				OnPropertyChanged("WgStandortId");
				Changed = true;
				// A mismatch clears WgStandort, raises its event, sets WgStandortLoaded to false
				// and keeps the requested id.
				if(_wgStandort != null && _wgStandort.Id != value)
				{
					WgStandort = null;
					_wgStandortLoaded = false;
					_wgStandortId = value;
					OnPropertyChanged("WgStandortId");
				}
			}
		}

		/// <summary>
		/// Silent loader for WgStandort and WgStandortId.
		/// </summary>
		protected internal  void SetWgStandort(AfaStandort value, bool raisePropertyChanged)
		{
			_wgStandort = value;
			if(value == null) 
			{
				_wgStandortId = 0;
			}
			else
			{
				_wgStandortId = value.Id;
			}
			if(raisePropertyChanged) OnPropertyChanged("WgStandort");
		}

				
		// reference: UebergabeQuellmandant.

		private bool _uebergabeQuellmandantLoaded;

		[Browsable(false)]
		public bool UebergabeQuellmandantLoaded
		{
			get { return _uebergabeQuellmandantLoaded; }
			set { _uebergabeQuellmandantLoaded = value; }
		}

		private long _uebergabeQuellmandantId;

		public virtual long UebergabeQuellmandantId
		{
			// Falls back to the stored id while no Mandant is cached.
			get { return UebergabeQuellmandant != null ? UebergabeQuellmandant.Id: _uebergabeQuellmandantId; }
			set
			{
				if(_uebergabeQuellmandantId == value) return;
				_uebergabeQuellmandantId = value;
				OnPropertyChanged("UebergabeQuellmandantId");
				Changed = true;
				// Clears the cached Mandant only when its Id differs from the value being set.
				if(_uebergabeQuellmandant != null && _uebergabeQuellmandant.Id != value)
				{
					UebergabeQuellmandant = null;
					_uebergabeQuellmandantLoaded = false;
					_uebergabeQuellmandantId = value;
					OnPropertyChanged("UebergabeQuellmandantId");
				}
			}
		}

		/// <summary>
		/// Direct assignment that leaves Changed and UebergabeQuellmandantLoaded unchanged.
		/// </summary>
		protected internal  void SetUebergabeQuellmandant(DrariRia.Mandant value, bool raisePropertyChanged)
		{
			_uebergabeQuellmandant = value;
			if(value == null) 
			{
				_uebergabeQuellmandantId = 0;
			}
			else
			{
				_uebergabeQuellmandantId = value.Id;
			}
			if(raisePropertyChanged) OnPropertyChanged("UebergabeQuellmandant");
		}

				
		// reference: UebergabeQuellWirtschaftsgut.

		private bool _uebergabeQuellWirtschaftsgutLoaded;

		[Browsable(false)]
		public bool UebergabeQuellWirtschaftsgutLoaded
		{
			get { return _uebergabeQuellWirtschaftsgutLoaded; }
			set { _uebergabeQuellWirtschaftsgutLoaded = value; }
		}

		private long _uebergabeQuellWirtschaftsgutId;

		public virtual long UebergabeQuellWirtschaftsgutId
		{
			// Prefers the cached source asset's Id.
			get { return UebergabeQuellWirtschaftsgut != null ? UebergabeQuellWirtschaftsgut.Id: _uebergabeQuellWirtschaftsgutId; }
			set
			{
				if(_uebergabeQuellWirtschaftsgutId == value) return;
				_uebergabeQuellWirtschaftsgutId = value;
				OnPropertyChanged("UebergabeQuellWirtschaftsgutId");
				Changed = true;
				// When the ids differ, the cached source asset is dropped and the new id is kept.
				if(_uebergabeQuellWirtschaftsgut != null && _uebergabeQuellWirtschaftsgut.Id != value)
				{
					UebergabeQuellWirtschaftsgut = null;
					_uebergabeQuellWirtschaftsgutLoaded = false;
					_uebergabeQuellWirtschaftsgutId = value;
					OnPropertyChanged("UebergabeQuellWirtschaftsgutId");
				}
			}
		}

		/// <summary>
		/// Silent loader for the source asset reference.
		/// </summary>
		protected internal  void SetUebergabeQuellWirtschaftsgut(Wirtschaftsgut value, bool raisePropertyChanged)
		{
			_uebergabeQuellWirtschaftsgut = value;
			if(value == null) 
			{
				_uebergabeQuellWirtschaftsgutId = 0;
			}
			else
			{
				_uebergabeQuellWirtschaftsgutId = value.Id;
			}
			if(raisePropertyChanged) OnPropertyChanged("UebergabeQuellWirtschaftsgut");
		}

				
		// reference: AbgangskontoGewinn.

		private bool _abgangskontoGewinnLoaded;

		[Browsable(false)]
		public bool AbgangskontoGewinnLoaded
		{
			get { return _abgangskontoGewinnLoaded; }
			set { _abgangskontoGewinnLoaded = value; }
		}

		private long _abgangskontoGewinnId;

		public virtual long AbgangskontoGewinnId
		{
			// Returns the Gewinn account's Id when it is loaded.
			get { return AbgangskontoGewinn != null ? AbgangskontoGewinn.Id: _abgangskontoGewinnId; }
			set
			{
				if(_abgangskontoGewinnId == value) return;
				_abgangskontoGewinnId = value;
				OnPropertyChanged("AbgangskontoGewinnId");
				Changed = true;
				// Resets the cached Sachkonto only on an id mismatch.
				if(_abgangskontoGewinn != null && _abgangskontoGewinn.Id != value)
				{
					AbgangskontoGewinn = null;
					_abgangskontoGewinnLoaded = false;
					_abgangskontoGewinnId = value;
					OnPropertyChanged("AbgangskontoGewinnId");
				}
			}
		}

		/// <summary>
		/// Direct setter for AbgangskontoGewinn. It raises "AbgangskontoGewinn" only if asked.
		/// </summary>
		protected internal  void SetAbgangskontoGewinn(Sachkonto value, bool raisePropertyChanged)
		{
			_abgangskontoGewinn = value;
			if(value == null) 
			{
				_abgangskontoGewinnId = 0;
			}
			else
			{
				_abgangskontoGewinnId = value.Id;
			}
			if(raisePropertyChanged) OnPropertyChanged("AbgangskontoGewinn");
		}

				
		// reference: AbgangskontoVerlust.

		private bool _abgangskontoVerlustLoaded;

		[Browsable(false)]
		public bool AbgangskontoVerlustLoaded
		{
			get { return _abgangskontoVerlustLoaded; }
			set { _abgangskontoVerlustLoaded = value; }
		}

		private long _abgangskontoVerlustId;

		public virtual long AbgangskontoVerlustId
		{
			// Returns the Verlust account's Id when it is loaded, otherwise the stored id.
			get { return AbgangskontoVerlust != null ? AbgangskontoVerlust.Id: _abgangskontoVerlustId; }
			set
			{
				if(_abgangskontoVerlustId == value) return;
				_abgangskontoVerlustId = value;
				OnPropertyChanged("AbgangskontoVerlustId");
				Changed = true;
				// On an id mismatch, clears AbgangskontoVerlust, marks it unloaded and restores
				// the requested id.
				if(_abgangskontoVerlust != null && _abgangskontoVerlust.Id != value)
				{
					AbgangskontoVerlust = null;
					_abgangskontoVerlustLoaded = false;
					_abgangskontoVerlustId = value;
					OnPropertyChanged("AbgangskontoVerlustId");
				}
			}
		}

		/// <summary>
		/// Loads AbgangskontoVerlust without marking the object changed.
		/// </summary>
		protected internal  void SetAbgangskontoVerlust(Sachkonto value, bool raisePropertyChanged)
		{
			_abgangskontoVerlust = value;
			if(value == null) 
			{
				_abgangskontoVerlustId = 0;
			}
			else
			{
				_abgangskontoVerlustId = value.Id;
			}
			if(raisePropertyChanged) OnPropertyChanged("AbgangskontoVerlust");
		}

		#endregion

		// ==============================================================
		#region Manual Members
		public override string ToString()
        {
            // String concatenation turns a null Bezeichnung into empty text, so Nummer 42 with no
            // Bezeichnung gives "42 - ", and with Bezeichnung Pkw gives "42 - Pkw".
            return Nummer + " - " + Bezeichnung;
        }

		/// <summary>
		/// Delegates with true for treatNullAndEmptyArrayAsEqual and no predicate, so every listed
		/// member is compared.
		/// </summary>
		public static bool BaseObjectEquals(Wirtschaftsgut x, Wirtschaftsgut y)
		{
			return BaseObjectEquals(x, y, true, null);
		}

		/// <summary>
		/// Compares two business objects for equality. 
		/// Typically used for Unit Tests rather than actual business code.
		/// 
		/// AssemblyName: Vallalia.BusinessObjects
		/// Namespace:  Vallalia.Rechnungswesen
		/// Class: Wirtschaftsgut
		/// </summary>
		/// <param name="x">Business Object 1</param>
		/// <param name="y">Business Object 2</param>
		/// <param name="treatNullAndEmptyArrayAsEqual">True, if empty arrays and null should be treated as equal.</param>
		/// <param name="ignoreProperty">A predicate which is invoked before any other comparison that can return wether a specific
		/// property should be compared or not.
		/// </param>
		public static bool BaseObjectEquals(Wirtschaftsgut x, Wirtschaftsgut y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
		{
			// Two nulls, or the same instance twice, are equal without any member being compared.
			if(ReferenceEquals(x,y)) return true;
			// Exactly one null makes the pair unequal.
			if((x == null || y == null)) return false;
			// Each check is an if without braces whose body is the next if. The comparison runs
			// only when no predicate is given or the predicate does not ask to skip that name, and
			// inserting a statement between the two lines would break that pairing.
			if(ignoreProperty == null || !ignoreProperty("Bezeichnung"))
			if(x.Bezeichnung != y.Bezeichnung) return false;
			if(ignoreProperty == null || !ignoreProperty("Nummer"))
			if(x.Nummer != y.Nummer) return false;
			if(ignoreProperty == null || !ignoreProperty("Anschaffungsdatum"))
			if(x.Anschaffungsdatum != y.Anschaffungsdatum) return false;
			if(ignoreProperty == null || !ignoreProperty("BeginnAbschreibung"))
			if(x.BeginnAbschreibung != y.BeginnAbschreibung) return false;
			if(ignoreProperty == null || !ignoreProperty("Seriennummer"))
			if(x.Seriennummer != y.Seriennummer) return false;
			// References are compared by their Id properties, not by object. Two instances
			// pointing at different objects with the same Id, or one loaded and one holding only
			// the id, compare equal, so the predicate must be given "StandortId" rather than
			// "Standort".
			if(ignoreProperty == null || !ignoreProperty("StandortId"))
			if(x.StandortId != y.StandortId) return false;
			if(ignoreProperty == null || !ignoreProperty("KostenstelleId"))
			if(x.KostenstelleId != y.KostenstelleId) return false;
			if(ignoreProperty == null || !ignoreProperty("KostentraegerId"))
			if(x.KostentraegerId != y.KostentraegerId) return false;
			if(ignoreProperty == null || !ignoreProperty("Beweglichkeit"))
			if(x.Beweglichkeit != y.Beweglichkeit) return false;
			if(ignoreProperty == null || !ignoreProperty("SonderAfaArt"))
			if(x.SonderAfaArt != y.SonderAfaArt) return false;
			if(ignoreProperty == null || !ignoreProperty("ArtAfa"))
			if(x.ArtAfa != y.ArtAfa) return false;
			if(ignoreProperty == null || !ignoreProperty("KfzDatenId"))
			if(x.KfzDatenId != y.KfzDatenId) return false;
			if(ignoreProperty == null || !ignoreProperty("GebDatenId"))
			if(x.GebDatenId != y.GebDatenId) return false;
			if(ignoreProperty == null || !ignoreProperty("GrStueckDatenId"))
			if(x.GrStueckDatenId != y.GrStueckDatenId) return false;
			if(ignoreProperty == null || !ignoreProperty("FoerdermittelDatenId"))
			if(x.FoerdermittelDatenId != y.FoerdermittelDatenId) return false;
			if(ignoreProperty == null || !ignoreProperty("Zustand"))
			if(x.Zustand != y.Zustand) return false;
			if(ignoreProperty == null || !ignoreProperty("Erinnerungswert"))
			if(x.Erinnerungswert != y.Erinnerungswert) return false;
			if(ignoreProperty == null || !ignoreProperty("Bemerkung"))
			if(x.Bemerkung != y.Bemerkung) return false;
			if(ignoreProperty == null || !ignoreProperty("WgBemerkung"))
			if(x.WgBemerkung != y.WgBemerkung) return false;
			if(ignoreProperty == null || !ignoreProperty("WgBeweglichkeit"))
			if(x.WgBeweglichkeit != y.WgBeweglichkeit) return false;
			// The AfaArt references are compared through their ids, under the names AfaArtId,
			// AfaArtHGBId and AfaArtSonderId.
			if(ignoreProperty == null || !ignoreProperty("AfaArtId"))
			if(x.AfaArtId != y.AfaArtId) return false;
			if(ignoreProperty == null || !ignoreProperty("Erinnerungwert"))
			if(x.Erinnerungwert != y.Erinnerungwert) return false;
			if(ignoreProperty == null || !ignoreProperty("ErstesJahr"))
			if(x.ErstesJahr != y.ErstesJahr) return false;
			if(ignoreProperty == null || !ignoreProperty("AfaMonate"))
			if(x.AfaMonate != y.AfaMonate) return false;
			if(ignoreProperty == null || !ignoreProperty("AfaArtHGBId"))
			if(x.AfaArtHGBId != y.AfaArtHGBId) return false;
			if(ignoreProperty == null || !ignoreProperty("ErinnerungswertHGB"))
			if(x.ErinnerungswertHGB != y.ErinnerungswertHGB) return false;
			if(ignoreProperty == null || !ignoreProperty("ErstesJahrHGB"))
			if(x.ErstesJahrHGB != y.ErstesJahrHGB) return false;
			if(ignoreProperty == null || !ignoreProperty("AfaMonateHGB"))
			if(x.AfaMonateHGB != y.AfaMonateHGB) return false;
			if(ignoreProperty == null || !ignoreProperty("AfaArtSonderId"))
			if(x.AfaArtSonderId != y.AfaArtSonderId) return false;
			// Decimal comparison is by numeric value, so EstAnteil 12.5m and 12.50m match.
			if(ignoreProperty == null || !ignoreProperty("EstAnteil"))
			if(x.EstAnteil != y.EstAnteil) return false;
			if(ignoreProperty == null || !ignoreProperty("IsEinkommensteuer"))
			if(x.IsEinkommensteuer != y.IsEinkommensteuer) return false;
			if(ignoreProperty == null || !ignoreProperty("EstBetrag"))
			if(x.EstBetrag != y.EstBetrag) return false;
			if(ignoreProperty == null || !ignoreProperty("IAB"))
			if(x.IAB != y.IAB) return false;
			if(ignoreProperty == null || !ignoreProperty("IABBetrag"))
			if(x.IABBetrag != y.IABBetrag) return false;
			// DateTime comparison uses ticks only, so equal ticks with a different Kind still
			// match.
			if(ignoreProperty == null || !ignoreProperty("IABDatum"))
			if(x.IABDatum != y.IABDatum) return false;
			if(ignoreProperty == null || !ignoreProperty("IABErfNr"))
			if(x.IABErfNr != y.IABErfNr) return false;
			if(ignoreProperty == null || !ignoreProperty("IABZeitraumNr"))
			if(x.IABZeitraumNr != y.IABZeitraumNr) return false;
			if(ignoreProperty == null || !ignoreProperty("IAPProzent"))
			if(x.IAPProzent != y.IAPProzent) return false;
			if(ignoreProperty == null || !ignoreProperty("IABBetragRGM"))
			if(x.IABBetragRGM != y.IABBetragRGM) return false;
			if(ignoreProperty == null || !ignoreProperty("IABGrundRGM"))
			if(x.IABGrundRGM != y.IABGrundRGM) return false;
			if(ignoreProperty == null || !ignoreProperty("IABId"))
			if(x.IABId != y.IABId) return false;
			if(ignoreProperty == null || !ignoreProperty("IABFunktion"))
			if(x.IABFunktion != y.IABFunktion) return false;
			if(ignoreProperty == null || !ignoreProperty("IABBetragTeilRGM"))
			if(x.IABBetragTeilRGM != y.IABBetragTeilRGM) return false;
			if(ignoreProperty == null || !ignoreProperty("IABJahrTeilwRGM"))
			if(x.IABJahrTeilwRGM != y.IABJahrTeilwRGM) return false;
			if(ignoreProperty == null || !ignoreProperty("IABBetragVollRGM"))
			if(x.IABBetragVollRGM != y.IABBetragVollRGM) return false;
			if(ignoreProperty == null || !ignoreProperty("IABJahrVollRGM"))
			if(x.IABJahrVollRGM != y.IABJahrVollRGM) return false;
			if(ignoreProperty == null || !ignoreProperty("IABBetragRGMNachAblauf"))
			if(x.IABBetragRGMNachAblauf != y.IABBetragRGMNachAblauf) return false;
			if(ignoreProperty == null || !ignoreProperty("IABBuchungsherkunft"))
			if(x.IABBuchungsherkunft != y.IABBuchungsherkunft) return false;
			if(ignoreProperty == null || !ignoreProperty("IABAnzahlKorrektur"))
			if(x.IABAnzahlKorrektur != y.IABAnzahlKorrektur) return false;
			if(ignoreProperty == null || !ignoreProperty("IABAbzugsBetragManuell"))
			if(x.IABAbzugsBetragManuell != y.IABAbzugsBetragManuell) return false;
			if(ignoreProperty == null || !ignoreProperty("AusVorprogramm"))
			if(x.AusVorprogramm != y.AusVorprogramm) return false;
			if(ignoreProperty == null || !ignoreProperty("VorprogrammWgNr"))
			if(x.VorprogrammWgNr != y.VorprogrammWgNr) return false;
			if(ignoreProperty == null || !ignoreProperty("Vorprogramm"))
			if(x.Vorprogramm != y.Vorprogramm) return false;
			// Comparing ParentWgId instead of ParentWg keeps the check from walking into the
			// parent instance.
			if(ignoreProperty == null || !ignoreProperty("ParentWgId"))
			if(x.ParentWgId != y.ParentWgId) return false;
			if(ignoreProperty == null || !ignoreProperty("Suchname"))
			if(x.Suchname != y.Suchname) return false;
			if(ignoreProperty == null || !ignoreProperty("IABMinderungsbetragManuell"))
			if(x.IABMinderungsbetragManuell != y.IABMinderungsbetragManuell) return false;
			if(ignoreProperty == null || !ignoreProperty("IABMinderungManuellGesetzt"))
			if(x.IABMinderungManuellGesetzt != y.IABMinderungManuellGesetzt) return false;
			// The predicate key is the doubled-suffix name IABRgmWirtschaftsjahrIdId.
			if(ignoreProperty == null || !ignoreProperty("IABRgmWirtschaftsjahrIdId"))
			if(x.IABRgmWirtschaftsjahrIdId != y.IABRgmWirtschaftsjahrIdId) return false;
			if(ignoreProperty == null || !ignoreProperty("IABRGMZrNr"))
			if(x.IABRGMZrNr != y.IABRGMZrNr) return false;
			if(ignoreProperty == null || !ignoreProperty("VbKostenstellenNr"))
			if(x.VbKostenstellenNr != y.VbKostenstellenNr) return false;
			if(ignoreProperty == null || !ignoreProperty("VbKostentraegerNr"))
			if(x.VbKostentraegerNr != y.VbKostentraegerNr) return false;
			if(ignoreProperty == null || !ignoreProperty("StandortTxt"))
			if(x.StandortTxt != y.StandortTxt) return false;
			if(ignoreProperty == null || !ignoreProperty("WgStandortId"))
			if(x.WgStandortId != y.WgStandortId) return false;
			if(ignoreProperty == null || !ignoreProperty("Steuerart"))
			if(x.Steuerart != y.Steuerart) return false;
			if(ignoreProperty == null || !ignoreProperty("ManuellerRestbuchwertHB"))
			if(x.ManuellerRestbuchwertHB != y.ManuellerRestbuchwertHB) return false;
			if(ignoreProperty == null || !ignoreProperty("ManuellerRestbuchwertSB"))
			if(x.ManuellerRestbuchwertSB != y.ManuellerRestbuchwertSB) return false;
			if(ignoreProperty == null || !ignoreProperty("UebergabeQuellmandantId"))
			if(x.UebergabeQuellmandantId != y.UebergabeQuellmandantId) return false;
			if(ignoreProperty == null || !ignoreProperty("UebergabeStichtag"))
			if(x.UebergabeStichtag != y.UebergabeStichtag) return false;
			if(ignoreProperty == null || !ignoreProperty("UebergabeQuellWirtschaftsgutId"))
			if(x.UebergabeQuellWirtschaftsgutId != y.UebergabeQuellWirtschaftsgutId) return false;
			if(ignoreProperty == null || !ignoreProperty("WgTransfer"))
			if(x.WgTransfer != y.WgTransfer) return false;
			if(ignoreProperty == null || !ignoreProperty("AbgangskontoGewinnId"))
			if(x.AbgangskontoGewinnId != y.AbgangskontoGewinnId) return false;
			if(ignoreProperty == null || !ignoreProperty("AbgangskontoVerlustId"))
			if(x.AbgangskontoVerlustId != y.AbgangskontoVerlustId) return false;
			if(ignoreProperty == null || !ignoreProperty("AbgangsKontoGewinnVb"))
			if(x.AbgangsKontoGewinnVb != y.AbgangsKontoGewinnVb) return false;
			if(ignoreProperty == null || !ignoreProperty("AbgangsKontoVerlustVb"))
			if(x.AbgangsKontoVerlustVb != y.AbgangsKontoVerlustVb) return false;
			if(ignoreProperty == null || !ignoreProperty("AhkVorbesitzerHb"))
			if(x.AhkVorbesitzerHb != y.AhkVorbesitzerHb) return false;
			// The key keeps the AHk capitalisation of the property.
			if(ignoreProperty == null || !ignoreProperty("AHkVorbesitzerSb"))
			if(x.AHkVorbesitzerSb != y.AHkVorbesitzerSb) return false;
			// Reached only when every non-skipped member matched. Members not listed, such as the
			// Loaded flags, Changed and the inherited Id, do not affect the result.
			return true;
		}


		#endregion
	}

}
