/*
 * Holds one kam_kontoauszug record as a change-tracked BaseObject. It stores opening and closing
 * balances with their dates, Soll flags and currencies, plus account identifiers, the raw source
 * text and a link to a KAMSachkonto. Every value setter writes only on a real difference, then
 * sets Changed and raises PropertyChanged. The KAMSachkonto link is kept both as an object and as
 * an Id, and the setters keep the two consistent. BaseObjectEquals compares two records property
 * by property and can skip properties on request.
 */
namespace Vallalia.Rechnungswesen
{
	using System;
	using System.ComponentModel;
    using System.Xml.Serialization;

	using Vallalia.ComponentModel;

	/// <summary>
	/// Objekt für die Tabelle kam_kontoauszug.
    /// </summary>
    [Serializable]
    public class KAMKontoauszug : BaseObject
    {
        #region constants 
        /// <summary>
        /// Das Programm und die Section mit denen die Daten für den Manager
        /// in Config.ini gespeichert werden.
        /// </summary>
        public const string ManagerProgramm = "kammanager";
        /// <summary>
        /// These are the section and key names used with ManagerProgramm. A stored value is found
        /// only under the same program, section and key strings, so changing any literal here
        /// changes where it is looked up in Config.ini.
        /// </summary>
        public const string ManagerMatchSection = "Match";
        public const string ManagerBausteineSection = "Bausteine";
        public const string ManagerNrPatternSectionKey = "DbtKrdKndNrPattern";
        public const string ManagerBuchungenSection = "Buchungen";
        public const string ManagerCsvImportSection = "CsvImport";
        public const string ManagerScoreKey = "Score";
        public const string ManagerBuchungDumpsKey = "Dumps";
        public const string ManagerBuchungPreselectKey = "Preselect";
        public const string ManagerBuchungFilterModeKey = "FilterMode";
        public const string ManagerBuchungFilterText = "FilterText";

        /// <summary>
        /// Das Programm und die Section mit denen die Daten für die KAM-Aktionen
        /// in Config.ini gespeichert werden.
        /// </summary>
        public const string OptionsProgramm = "KAM";
        /// <summary>
        /// OptionsSection is the only section constant paired with OptionsProgramm; the constants
        /// after it are key names used with that pair.
        /// </summary>
        public const string OptionsSection = "Settings";
        public const string OptionsPreloadPersonenKontenKey = "PreloadPersonenKonten";
        public const string OptionsBuchungsStattValutaDatumKey = "BuchungsStattValutaDatum";
        public const string OptionsSearchOposBetragKey = "SearchOposBetrag";
        public const string OptionsAutoAssignAusgangsrechnungen = "AutoAssignAusgangsrechnungen";
        public const string OptionsAutoAssignEingangsrechnungen = "AutoAssignEingangsrechnungen";
        public const string OptionsAutoAssignKostenbelege = "AutoAssignKostenbelege";
        public const string OptionsUseBuchungszeitraum = "UseBuchungszeitraum";
        public const string OptionsDokumentenzuordnungManuell = "DokumentenzuordnungManuell";
        #endregion


        /// <summary>
        /// Standard-Konstruktor.
        /// </summary>
        public KAMKontoauszug()  { }

        #region fields 
        /// <summary>
        /// Fields start at the type defaults until set or loaded: null strings, zero balances,
        /// false flags and DateTime.MinValue dates.
        /// </summary>
        private string _kontoauszugsNummer = default(string);
        private decimal _beginnSaldo = default(decimal);
        private decimal _endeSaldo = default(decimal);
        private DateTime _beginnSaldoDatum = default(DateTime);
        private DateTime _endeSaldoDatum = default(DateTime);
        private string _iBAN = default(string);
        private string _bIC = default(string);
        private string _auftragsreferenzNr = default(string);
        private bool _beginnSaldoSoll = default(bool);
        private bool _endeSaldoSoll = default(bool);
        private string _beginnWaehrung = default(string);
        private string _endeWaehrung = default(string);
        private string _rohDaten = default(string);
        #endregion
        #region members
        /// <summary>
        /// Mit true wird signalisiert, das diese Instanz nicht anhand ihrer Rohdaten erzeugt wurde
        /// (z.B. MT940)
        /// </summary>
        public bool RohdatenIgnored { get; internal set; }
        /// <summary>
        /// Mit true wird signalisiert, das diese Instanz anhand eines MT940-Rohdatenformats erzeugt wurde
        /// </summary>
        public bool IsMT940Auszug { get; internal set; }
        #endregion

        #region properties
        /// <summary>
        /// All value properties below follow this pattern. They compare with the field, and only on
        /// a difference do they store the value, set Changed and raise PropertyChanged with the
        /// property name. Assigning an equal value therefore neither marks the object dirty nor
        /// notifies listeners.
        /// </summary>
        public virtual string KontoauszugsNummer
        {
            get { return _kontoauszugsNummer; }
            set {
                // String != compares by ordinal value, so switching between null and an empty
                // string counts as a change.
                if (_kontoauszugsNummer != value)
                {
                    _kontoauszugsNummer = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("KontoauszugsNummer"));
                }
            }
        }

        /// <summary>
        /// DisplayFormat affects presentation only. Decimal comparison is by value, so assigning
        /// 10.50 when 10.5 is stored is no change, and the stored 10.5 keeps its scale.
        /// </summary>
        [DisplayFormat("0.00")]
        public virtual decimal BeginnSaldo
        {
            get { return _beginnSaldo; }
            set {
                if (_beginnSaldo != value)
                {
                    _beginnSaldo = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("BeginnSaldo"));
                }
            }
        }

        [DisplayFormat("0.00")]
        public virtual decimal EndeSaldo
        {
            get { return _endeSaldo; }
            set {
                if (_endeSaldo != value)
                {
                    _endeSaldo = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("EndeSaldo"));
                }
            }
        }

        /// <summary>
        /// DateTime comparison uses ticks and ignores DateTimeKind, so a value differing only in
        /// Kind is no change. The time of day is kept even though the display format shows only the
        /// date.
        /// </summary>
        [DisplayFormat("dd.MM.yyyy")]
        [TypeConverter(typeof(DateConverter))]
        public virtual DateTime BeginnSaldoDatum
        {
            get { return _beginnSaldoDatum; }
            set {
                if (_beginnSaldoDatum != value)
                {
                    _beginnSaldoDatum = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("BeginnSaldoDatum"));
                }
            }
        }

        [DisplayFormat("dd.MM.yyyy")]
        [TypeConverter(typeof(DateConverter))]
        public virtual DateTime EndeSaldoDatum
        {
            get { return _endeSaldoDatum; }
            set {
                if (_endeSaldoDatum != value)
                {
                    _endeSaldoDatum = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("EndeSaldoDatum"));
                }
            }
        }

        public virtual string IBAN
        {
            get { return _iBAN; }
            set {
                if (_iBAN != value)
                {
                    _iBAN = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("IBAN"));
                }
            }
        }

        public virtual string BIC
        {
            get { return _bIC; }
            set {
                if (_bIC != value)
                {
                    _bIC = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("BIC"));
                }
            }
        }

        public virtual string AuftragsreferenzNr
        {
            get { return _auftragsreferenzNr; }
            set {
                if (_auftragsreferenzNr != value)
                {
                    _auftragsreferenzNr = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AuftragsreferenzNr"));
                }
            }
        }

        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool BeginnSaldoSoll
        {
            get { return _beginnSaldoSoll; }
            set {
                if (_beginnSaldoSoll != value)
                {
                    _beginnSaldoSoll = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("BeginnSaldoSoll"));
                }
            }
        }

        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool EndeSaldoSoll
        {
            get { return _endeSaldoSoll; }
            set {
                if (_endeSaldoSoll != value)
                {
                    _endeSaldoSoll = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("EndeSaldoSoll"));
                }
            }
        }

        public virtual string BeginnWaehrung
        {
            get { return _beginnWaehrung; }
            set {
                if (_beginnWaehrung != value)
                {
                    _beginnWaehrung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("BeginnWaehrung"));
                }
            }
        }

        public virtual string EndeWaehrung
        {
            get { return _endeWaehrung; }
            set {
                if (_endeWaehrung != value)
                {
                    _endeWaehrung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("EndeWaehrung"));
                }
            }
        }

        /// <summary>
        /// The raw text is stored as given. RohdatenIgnored and IsMT940Auszug are not touched by
        /// this setter and are not part of BaseObjectEquals.
        /// </summary>
        public virtual string RohDaten
        {
            get { return _rohDaten; }
            set {
                if (_rohDaten != value)
                {
                    _rohDaten = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("RohDaten"));
                }
            }
        }

        /// <summary>
        /// The link lives in two fields, this object reference and _kamSachkontoId. The
        /// KamSachkontoId getter prefers the object, so the id field only decides while no object
        /// is attached.
        /// </summary>
        private KAMSachkonto _kamSachkonto = default(KAMSachkonto);
        [OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual KAMSachkonto KamSachkonto
        {
            get { return _kamSachkonto; }
            set {
                // Reference identity decides the change: a different instance with the same Id
                // still replaces the object and raises events.
                if (!object.ReferenceEquals(_kamSachkonto, value))
                {
					_kamSachkonto = value;
					Changed = true;
					// This goes through the KamSachkontoId setter so the id field follows the
					// object, and null maps to 0. Example: attaching an object with Id 42 sets the
					// field to 42. Because the new object's Id equals 42, the Id setter's clearing
					// branch is skipped.
					KamSachkontoId = (value != null) ? value.Id : (long) 0;
					OnPropertyChanged(new PropertyChangedEventArgs("KamSachkonto"));
                }
            }
        }
      
        /// <summary>
        /// This is a plain flag with no change tracking: the setter neither raises an event nor
        /// sets Changed. The Id setter resets it to false when it drops a mismatching object.
        /// </summary>
        private bool _kamSachkontoLoaded = default(bool);
        [Browsable(false)]
        public bool KamSachkontoLoaded
        {
            get { return _kamSachkontoLoaded; }
            set { _kamSachkontoLoaded = value; }
        }

        private long _kamSachkontoId;
        public virtual long KamSachkontoId
        {
            // Reading through the KamSachkonto property means an attached object's current Id
            // wins, even if that Id changed after it was attached.
            get { return (KamSachkonto != null) ? KamSachkonto.Id : _kamSachkontoId; }
            set
            {
                // The check is against the stored field, not the getter. It can therefore pass
                // even when the attached object already has this Id but the field lags behind; in
                // that case the object is kept.
                if (_kamSachkontoId != value)
                {
                    _kamSachkontoId = value;
                    OnPropertyChanged("KamSachkontoId");
					Changed = true;
                    // An attached object whose Id differs from the requested one is dropped so
                    // that the Id wins. Setting KamSachkonto to null reenters this setter with 0,
                    // which overwrites the field and raises an extra event. The lines below then
                    // restore the requested Id and notify again. Example: with an object of Id 7
                    // attached, setting 9 stores 9, clears the object, the reentry stores 0, and
                    // the field is set back to 9.
                    if (_kamSachkonto != null && _kamSachkonto.Id != value)
                    {
						// Referenziertes Objekt hat nicht mehr die aktuelle Id, also löschen.
						KamSachkonto = null;
						_kamSachkontoLoaded = false;
						_kamSachkontoId = value;
						OnPropertyChanged("KamSachkontoId");
					}
                }
            }
        }
        /// <summary>
        /// Setzt den Referenzierten KamSachkonto auf den
        /// angegeben Wert. Die KamSachkontoId wird entsprechend angepasst.
        /// 
        /// </summary>
        /// <param name="value"></param>
        /// <param name="raisePropertyChanged">Flag ob Eventhandler benachrichtigt werden sollen.</param>
        protected internal void SetKamSachkonto(KAMSachkonto value, bool raisePropertyChanged)
        {
			// This writes the fields directly, so unlike the property it never sets Changed and
			// bypasses the Id setter's clearing logic. Attaching through it leaves the record
			// unmodified, and null gives Id 0.
			_kamSachkonto = value;
			if (value == null)
			{
				_kamSachkontoId = 0;
			}
			else
			{
				_kamSachkontoId = value.Id;
			}
			// Only the KamSachkonto name is raised, even when the Id changed as well; no
			// KamSachkontoId notification is sent.
			if (raisePropertyChanged)
			{
				OnPropertyChanged("KamSachkonto");
			}
		}
        #endregion


        /// <summary>
        /// Prüft, ob über alle Membervariablen gleiche Werte haben.
        /// (microsoft.net.framework.design.guidelines).
        /// </summary>
        /// <remarks>
        /// Hinweis auf die Beziehungen via Id-Referenzen
        /// werden Ids (Xxx.Id) verwendet. Bei eingebetteten Referenzen (Also Xxx.Yyy)
        /// werden die referenzierten Objekte geprüft, sonst immer die Id-Referenz.
        /// </remarks>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns>Gibt false wenn die Referenzen verschieden sind oder auch nur eines der beiden null ist</returns>
        public static bool BaseObjectEquals(KAMKontoauszug x, KAMKontoauszug y)
        {
            // This passes no skip predicate, so every listed property is compared.
            return BaseObjectEquals(x, y,true, (System.Predicate<string>)null);
        }

        /// <summary>
        /// Prüft, ob über alle Membervariablen gleiche Werte haben.
        /// </summary>
        /// <remarks>
        /// Hinweis auf die Beziehungen via Id-Referenzen
        /// werden Ids (Xxx.Id) verwendet. Bei eingebetteten Referenzen (Also Xxx.Yyy)
        /// werden die referenzierten Objekte geprüft, sonst immer die Id-Referenz.
        /// </remarks>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="treatNullAndEmptyArrayAsEqual">Gibt an, ob ein Null- und ein leeres Array als gleich betrachtet werden sollen.</param>
        /// <param name="ignoreProperty">Ist diese Funktion gesetzt, wird sie bei jedem Vergleich befragt, ob die entsprechende Property ignoriert werden soll. Gibt sie true aus, wird diese Property nicht verglichen.</param>
        /// <returns>Gibt false wenn die Referenzen verschieden sind oder auch nur eines der beiden null ist</returns>
        public static bool BaseObjectEquals(KAMKontoauszug x, KAMKontoauszug y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
        {
			// The same instance, including both arguments being null, is equal before any property
			// is read.
			if (object.ReferenceEquals(x, y)) { return true; }
			// If exactly one argument is null the result is false, so the property reads below
			// never dereference null.
			if (x == null || y == null) { return false; }

			// Each level passes when the predicate asks to skip that exact property name or when
			// the two values are equal. The first mismatch falls through to the final false.
			// Strings compare by ordinal value and decimals by numeric value, so 1.0 equals 1.00.
			if ((ignoreProperty != null && ignoreProperty.Invoke("KontoauszugsNummer")) || x.KontoauszugsNummer == y.KontoauszugsNummer)
			{
				if ((ignoreProperty != null && ignoreProperty.Invoke("BeginnSaldo")) || x.BeginnSaldo == y.BeginnSaldo)
				{
					if ((ignoreProperty != null && ignoreProperty.Invoke("EndeSaldo")) || x.EndeSaldo == y.EndeSaldo)
					{
						if ((ignoreProperty != null && ignoreProperty.Invoke("BeginnSaldoDatum")) || x.BeginnSaldoDatum == y.BeginnSaldoDatum)
						{
							if ((ignoreProperty != null && ignoreProperty.Invoke("EndeSaldoDatum")) || x.EndeSaldoDatum == y.EndeSaldoDatum)
							{
								if ((ignoreProperty != null && ignoreProperty.Invoke("IBAN")) || x.IBAN == y.IBAN)
								{
									if ((ignoreProperty != null && ignoreProperty.Invoke("BIC")) || x.BIC == y.BIC)
									{
										if ((ignoreProperty != null && ignoreProperty.Invoke("AuftragsreferenzNr")) || x.AuftragsreferenzNr == y.AuftragsreferenzNr)
										{
											if ((ignoreProperty != null && ignoreProperty.Invoke("BeginnSaldoSoll")) || x.BeginnSaldoSoll == y.BeginnSaldoSoll)
											{
												if ((ignoreProperty != null && ignoreProperty.Invoke("EndeSaldoSoll")) || x.EndeSaldoSoll == y.EndeSaldoSoll)
												{
													if ((ignoreProperty != null && ignoreProperty.Invoke("BeginnWaehrung")) || x.BeginnWaehrung == y.BeginnWaehrung)
													{
														if ((ignoreProperty != null && ignoreProperty.Invoke("EndeWaehrung")) || x.EndeWaehrung == y.EndeWaehrung)
														{
															if ((ignoreProperty != null && ignoreProperty.Invoke("RohDaten")) || x.RohDaten == y.RohDaten)
															{
																// The link is compared through KamSachkontoId, whose
																// getter prefers the attached object's Id. A record
																// holding the object and one holding only the same
																// Id are therefore equal. KamSachkontoLoaded,
																// RohdatenIgnored and IsMT940Auszug take no part in
																// the comparison.
																if ((ignoreProperty != null && ignoreProperty.Invoke("KamSachkontoId")) || x.KamSachkontoId == y.KamSachkontoId) 
{ return true; }
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			// This is reached when any property that was not skipped differs.
			return false;

        }

	}
}
