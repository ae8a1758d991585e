/*
 * Holds one set of report and closing options tied to a DrariRia.Mandant, with change tracking for
 * persistence. Every setter compares the new value with the stored one and, only on a real change,
 * stores it, sets the inherited Changed flag and calls OnPropertyChanged with the property name.
 * The Mandant reference is kept twice, as the object in _mandant and as the id in _mandantId. The
 * Mandant setter, the MandantId setter and SetMandant keep the two in step, and the MandantId
 * getter prefers the object's Id. BaseObjectEquals compares two instances property by property and
 * can skip properties by name.
 */
using System;
using System.ComponentModel;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// OR-Mapping AbschlussSettings
    /// </summary>
    [Serializable]
    public class AbschlussSettings : BaseObject
    {
        /// <summary>
        /// Object side of the Mandant reference, paired with _mandantId further down; the Mandant
        /// setter, the MandantId setter and SetMandant are what keep the two halves consistent.
        /// </summary>
        private DrariRia.Mandant _mandant;
        /// <summary>
        /// The constructor sets nothing, so on a new instance every Boolean field starts false, the
        /// Int32 fields start at 0, and the reference and string fields start null.
        /// </summary>
        private Boolean _berichtStaffelform;
        private Boolean _berichtVorjahre;
        private Boolean _hgbGitternetz;
        private Boolean _hgbKonsolidiert;
        /// <summary>
        /// Nothing in this class enforces a range here; HgbView accepts any Int32, including
        /// negative numbers.
        /// </summary>
        private Int32 _hgbView;
        private Int32 _hgbVorjahre;
        private Boolean _hgbVorspalte;
        private Boolean _hgbLeerzeilen;
        private Boolean _hgbWirtschaftsgueter;
        private Boolean _hgbPersonenkonten;
        private Boolean _hgbKonten;
        private Boolean _hgbUmbuchungen;
        /// <summary>
        /// Its setter compares with != and BaseObjectEquals with ==, so two values count as equal
        /// exactly when those operators say so.
        /// </summary>
        private GliederungNumerierung _hgbVerdichtung;
        private Boolean _hgbDiffProzent;
        private Boolean _hgbDiffEuro;
        private Boolean _hgbDiffSumme;
        private Boolean _hgbDiffGruppe;
        /// <summary>
        /// Stored, tracked and compared like every other flag; this class does not act on the value
        /// itself.
        /// </summary>
        private Boolean _hideStammdatenAbgleich;
        private Boolean _hideStammdatenAbgleichFibu;
        private Boolean _hgbDavonPos;
        private Boolean _hgbKonsWerteHauptmandant;
        private Boolean _hgbKonsKontenGruppiert;
        private Boolean _hgbKonsDifferenz;
        private Boolean _hgbInfotext;
        private Boolean _hgbEbWerte;
        /// <summary>
        /// Its setter uses the same != guard as the scalar flags, so reassigning an equal value
        /// triggers nothing.
        /// </summary>
        private BerichtInhaltsverzeichnis _berichtInhaltsverzeichnis;
        private Boolean _hgbVjBisStichtag;
        private Boolean _datenuebernahmeDokumente;
        /// <summary>
        /// Stays null until assigned; BaseObjectEquals compares it with ==, so null and an empty
        /// string count as different.
        /// </summary>
        private String _languageCultureName;
        private Boolean _useVerdichtungskonto;
        private Boolean _kontenFremdbezeichnung;
        private Boolean _berichtLikeFibuAktiv;

        #region constructors

        /// <summary>
        /// Initializes a new instance of class <see cref="AbschlussSettings" />
        /// </summary>
        public AbschlussSettings() { }

        #endregion

        /// <summary>
        /// Abgeleitete Einstellungen
        ///
        /// </summary>
        [global::Vallalia.ComponentModel.RequiredAttribute(true)]
        [global::Vallalia.ComponentModel.OnReferredDeletedAttribute(global::Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
        [DefaultValue(null)]
        public virtual DrariRia.Mandant Mandant
        {
            // Returns only what was stored. Nothing here loads the referenced object, so it stays
            // null until the setter or SetMandant assigns it, even while MandantId is non-zero.
            get { return _mandant; }
            set
            {
                // Compares identity, not Id: assigning a different instance that carries the same
                // Id still counts as a change, marks the object Changed and sends a notification.
                if (!ReferenceEquals(_mandant, value))
                {
                    // Must come before the MandantId assignment below. If _mandant still held the
                    // old object, the MandantId setter would see an Id mismatch and clear the
                    // reference that is being assigned.
                    _mandant = value;
                    // Set before the id update, which sets Changed again on its own whenever the
                    // id actually differs.
                    Changed = true;
                    // Routed through the MandantId setter to keep the cached id in step. Example:
                    // with cached id 5 and a new object with Id 7, that setter stores 7, notifies
                    // "MandantId", and leaves _mandant alone because its Id already equals 7. If
                    // the new Id equals the cached id, that setter returns early and no
                    // "MandantId" notification is sent. Assigning null drives the id to 0.
                    MandantId = value == null ? 0 : value.Id;
                    // The reference is announced last, after both the object and its id are
                    // updated, so a listener reading MandantId at this point sees the new value.
                    OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
                }
            }
        }

        /// <summary>
        /// Zusammenfassen der Bilanz-/GuV-Gruppen
        /// </summary>
        [global::System.ComponentModel.TypeConverter(typeof(global::Vallalia.ComponentModel.JaNeinConverter))]
        public virtual Boolean BerichtStaffelform
        {
            get { return _berichtStaffelform; }
            set
            {
                // Because of this guard, assigning the current value again does nothing: Changed
                // is neither set nor reset and no notification fires. Every scalar setter in this
                // class follows the same pattern.
                if (_berichtStaffelform != value)
                {
                    _berichtStaffelform = value;
                    // Setters only ever set Changed to true; nothing in this class clears it
                    // again.
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("BerichtStaffelform"));
                }
            }
        }

        /// <summary>
        /// Vorjahreswerte anlegen
        /// </summary>
        [global::System.ComponentModel.TypeConverter(typeof(global::Vallalia.ComponentModel.JaNeinConverter))]
        public virtual Boolean BerichtVorjahre
        {
            get { return _berichtVorjahre; }
            set
            {
                if (_berichtVorjahre != value)
                {
                    _berichtVorjahre = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("BerichtVorjahre"));
                }
            }
        }

        /// <summary>
        /// Darstellung mit Gitternetzlinien
        /// </summary>
        [global::System.ComponentModel.TypeConverter(typeof(global::Vallalia.ComponentModel.JaNeinConverter))]
        public virtual Boolean HgbGitternetz
        {
            get { return _hgbGitternetz; }
            set
            {
                if (_hgbGitternetz != value)
                {
                    _hgbGitternetz = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("HgbGitternetz"));
                }
            }
        }

        /// <summary>
        /// Drucke konsolidierte Werte
        /// </summary>
        [global::System.ComponentModel.TypeConverter(typeof(global::Vallalia.ComponentModel.JaNeinConverter))]
        public virtual Boolean HgbKonsolidiert
        {
            get { return _hgbKonsolidiert; }
            set
            {
                if (_hgbKonsolidiert != value)
                {
                    _hgbKonsolidiert = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("HgbKonsolidiert"));
                }
            }
        }

        /// <summary>
        /// Anzahl Nachkommastellen
        /// </summary>
        [global::Vallalia.ComponentModel.DisplayFormat("0.")]
        public virtual Int32 HgbView
        {
            // Any Int32 is stored as given; there is no check on the number of decimal places.
            get { return _hgbView; }
            set
            {
                if (_hgbView != value)
                {
                    _hgbView = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("HgbView"));
                }
            }
        }

        /// <summary>
        /// Anzahl Vorjahresspalten
        /// </summary>
        [global::Vallalia.ComponentModel.DisplayFormat("0.")]
        public virtual Int32 HgbVorjahre
        {
            // Likewise unchecked, so zero or negative column counts are stored unchanged.
            get { return _hgbVorjahre; }
            set
            {
                if (_hgbVorjahre != value)
                {
                    _hgbVorjahre = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("HgbVorjahre"));
                }
            }
        }

        /// <summary>
        /// Vorspalte für HGB-Gliederungsnummern
        /// </summary>
        [global::System.ComponentModel.TypeConverter(typeof(global::Vallalia.ComponentModel.JaNeinConverter))]
        public virtual Boolean HgbVorspalte
        {
            get { return _hgbVorspalte; }
            set
            {
                if (_hgbVorspalte != value)
                {
                    _hgbVorspalte = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("HgbVorspalte"));
                }
            }
        }

        /// <summary>
        /// nicht bebuchte Konten ignorieren
        /// </summary>
        [global::System.ComponentModel.TypeConverter(typeof(global::Vallalia.ComponentModel.JaNeinConverter))]
        public virtual Boolean HgbLeerzeilen
        {
            get { return _hgbLeerzeilen; }
            set
            {
                if (_hgbLeerzeilen != value)
                {
                    _hgbLeerzeilen = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("HgbLeerzeilen"));
                }
            }
        }

        /// <summary>
        /// WG-Bewegungen darstellen
        /// </summary>
        [global::System.ComponentModel.TypeConverter(typeof(global::Vallalia.ComponentModel.JaNeinConverter))]
        public virtual Boolean HgbWirtschaftsgueter
        {
            get { return _hgbWirtschaftsgueter; }
            set
            {
                if (_hgbWirtschaftsgueter != value)
                {
                    _hgbWirtschaftsgueter = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("HgbWirtschaftsgueter"));
                }
            }
        }

        /// <summary>
        /// Personenkonten drucken
        /// </summary>
        [global::System.ComponentModel.TypeConverter(typeof(global::Vallalia.ComponentModel.JaNeinConverter))]
        public virtual Boolean HgbPersonenkonten
        {
            get { return _hgbPersonenkonten; }
            set
            {
                if (_hgbPersonenkonten != value)
                {
                    _hgbPersonenkonten = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("HgbPersonenkonten"));
                }
            }
        }

        /// <summary>
        /// Konten darstellen
        /// </summary>
        [global::System.ComponentModel.TypeConverter(typeof(global::Vallalia.ComponentModel.JaNeinConverter))]
        public virtual Boolean HgbKonten
        {
            get { return _hgbKonten; }
            set
            {
                if (_hgbKonten != value)
                {
                    _hgbKonten = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("HgbKonten"));
                }
            }
        }

        /// <summary>
        /// Umbuchungen drucken
        /// </summary>
        [global::System.ComponentModel.TypeConverter(typeof(global::Vallalia.ComponentModel.JaNeinConverter))]
        public virtual Boolean HgbUmbuchungen
        {
            get { return _hgbUmbuchungen; }
            set
            {
                if (_hgbUmbuchungen != value)
                {
                    _hgbUmbuchungen = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("HgbUmbuchungen"));
                }
            }
        }

        /// <summary>
        /// Bei Ganzzahlen ergänzen mit
        /// 0: nichts
        /// -1: .0 bzw ,0
        /// </summary>
        public virtual GliederungNumerierung HgbVerdichtung
        {
            get { return _hgbVerdichtung; }
            set
            {
                // Whatever GliederungNumerierung value is passed is stored without further
                // validation.
                if (_hgbVerdichtung != value)
                {
                    _hgbVerdichtung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("HgbVerdichtung"));
                }
            }
        }

        /// <summary>
        /// Differenz in Prozent
        /// </summary>
        [global::System.ComponentModel.TypeConverter(typeof(global::Vallalia.ComponentModel.JaNeinConverter))]
        public virtual Boolean HgbDiffProzent
        {
            get { return _hgbDiffProzent; }
            set
            {
                if (_hgbDiffProzent != value)
                {
                    _hgbDiffProzent = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("HgbDiffProzent"));
                }
            }
        }

        /// <summary>
        /// Differenz in Euro
        /// </summary>
        [global::System.ComponentModel.TypeConverter(typeof(global::Vallalia.ComponentModel.JaNeinConverter))]
        public virtual Boolean HgbDiffEuro
        {
            get { return _hgbDiffEuro; }
            set
            {
                if (_hgbDiffEuro != value)
                {
                    _hgbDiffEuro = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("HgbDiffEuro"));
                }
            }
        }

        /// <summary>
        /// Zusammenfassung "Differenzen"
        /// </summary>
        [global::System.ComponentModel.TypeConverter(typeof(global::Vallalia.ComponentModel.JaNeinConverter))]
        public virtual Boolean HgbDiffSumme
        {
            get { return _hgbDiffSumme; }
            set
            {
                if (_hgbDiffSumme != value)
                {
                    _hgbDiffSumme = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("HgbDiffSumme"));
                }
            }
        }

        /// <summary>
        /// Gruppensummen ausweisen
        /// </summary>
        [global::System.ComponentModel.TypeConverter(typeof(global::Vallalia.ComponentModel.JaNeinConverter))]
        public virtual Boolean HgbDiffGruppe
        {
            get { return _hgbDiffGruppe; }
            set
            {
                if (_hgbDiffGruppe != value)
                {
                    _hgbDiffGruppe = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("HgbDiffGruppe"));
                }
            }
        }

        /// <summary>
        /// Stammdatenabgleich ausblenden wenn == 1
        /// </summary>
        [global::System.ComponentModel.TypeConverter(typeof(global::Vallalia.ComponentModel.JaNeinConverter))]
        public virtual Boolean HideStammdatenAbgleich
        {
            get { return _hideStammdatenAbgleich; }
            set
            {
                if (_hideStammdatenAbgleich != value)
                {
                    _hideStammdatenAbgleich = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("HideStammdatenAbgleich"));
                }
            }
        }

        /// <summary>
        /// Stammdatenabgleich-Fibu ausblenden wenn == 1
        /// </summary>
        [global::System.ComponentModel.TypeConverter(typeof(global::Vallalia.ComponentModel.JaNeinConverter))]
        public virtual Boolean HideStammdatenAbgleichFibu
        {
            get { return _hideStammdatenAbgleichFibu; }
            set
            {
                if (_hideStammdatenAbgleichFibu != value)
                {
                    _hideStammdatenAbgleichFibu = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("HideStammdatenAbgleichFibu"));
                }
            }
        }

        /// <summary>
        /// Davon[erste] zum Gesamtsaldo für RKB drucken/Balanken verwenden
        /// </summary>
        [global::System.ComponentModel.TypeConverter(typeof(global::Vallalia.ComponentModel.JaNeinConverter))]
        public virtual Boolean HgbDavonPos
        {
            get { return _hgbDavonPos; }
            set
            {
                if (_hgbDavonPos != value)
                {
                    _hgbDavonPos = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("HgbDavonPos"));
                }
            }
        }

        /// <summary>
        /// Bei Konsolidierung Muttermandant bevorzugen
        /// </summary>
        [global::System.ComponentModel.TypeConverter(typeof(global::Vallalia.ComponentModel.JaNeinConverter))]
        public virtual Boolean HgbKonsWerteHauptmandant
        {
            get { return _hgbKonsWerteHauptmandant; }
            set
            {
                if (_hgbKonsWerteHauptmandant != value)
                {
                    _hgbKonsWerteHauptmandant = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("HgbKonsWerteHauptmandant"));
                }
            }
        }

        /// <summary>
        /// (DEPRECATED) Konten beim Buchungsjournal pro Konsmandant gruppieren
        /// </summary>
        [global::System.ComponentModel.TypeConverter(typeof(global::Vallalia.ComponentModel.JaNeinConverter))]
        public virtual Boolean HgbKonsKontenGruppiert
        {
            get { return _hgbKonsKontenGruppiert; }
            set
            {
                // Still stored, tracked and compared in BaseObjectEquals like every other flag.
                if (_hgbKonsKontenGruppiert != value)
                {
                    _hgbKonsKontenGruppiert = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("HgbKonsKontenGruppiert"));
                }
            }
        }

        /// <summary>
        /// Differenz der Konsolidierungswerte anzeigen
        /// </summary>
        [global::System.ComponentModel.TypeConverter(typeof(global::Vallalia.ComponentModel.JaNeinConverter))]
        public virtual Boolean HgbKonsDifferenz
        {
            get { return _hgbKonsDifferenz; }
            set
            {
                if (_hgbKonsDifferenz != value)
                {
                    _hgbKonsDifferenz = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("HgbKonsDifferenz"));
                }
            }
        }

        /// <summary>
        /// Infotext im Kopf drucken
        /// </summary>
        [global::System.ComponentModel.TypeConverter(typeof(global::Vallalia.ComponentModel.JaNeinConverter))]
        public virtual Boolean HgbInfotext
        {
            get { return _hgbInfotext; }
            set
            {
                if (_hgbInfotext != value)
                {
                    _hgbInfotext = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("HgbInfotext"));
                }
            }
        }

        /// <summary>
        /// EB-Werte anstelle Anfangssalden
        /// </summary>
        [global::System.ComponentModel.TypeConverter(typeof(global::Vallalia.ComponentModel.JaNeinConverter))]
        public virtual Boolean HgbEbWerte
        {
            get { return _hgbEbWerte; }
            set
            {
                if (_hgbEbWerte != value)
                {
                    _hgbEbWerte = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("HgbEbWerte"));
                }
            }
        }

        /// <summary>
        /// Inhaltsverzeichnis
        /// </summary>
        public virtual BerichtInhaltsverzeichnis BerichtInhaltsverzeichnis
        {
            get { return _berichtInhaltsverzeichnis; }
            set
            {
                if (_berichtInhaltsverzeichnis != value)
                {
                    _berichtInhaltsverzeichnis = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("BerichtInhaltsverzeichnis"));
                }
            }
        }

        /// <summary>
        /// [Vallalia.VALLALIA18.Abschluss.HGBReport.HgbVjBisStichtag] Vorjahresbuchung Einträge bis Stichtag
        /// </summary>
        [global::System.ComponentModel.TypeConverter(typeof(global::Vallalia.ComponentModel.JaNeinConverter))]
        public virtual Boolean HgbVjBisStichtag
        {
            get { return _hgbVjBisStichtag; }
            set
            {
                if (_hgbVjBisStichtag != value)
                {
                    _hgbVjBisStichtag = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("HgbVjBisStichtag"));
                }
            }
        }

        /// <summary>
        /// Bei Mandantenkopie auch Dokumente übernehmen
        /// </summary>
        [global::System.ComponentModel.TypeConverter(typeof(global::Vallalia.ComponentModel.JaNeinConverter))]
        public virtual Boolean DatenuebernahmeDokumente
        {
            get { return _datenuebernahmeDokumente; }
            set
            {
                if (_datenuebernahmeDokumente != value)
                {
                    _datenuebernahmeDokumente = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("DatenuebernahmeDokumente"));
                }
            }
        }

        /// <summary>
        /// Sprache für die Oberfläche
        /// </summary>
        [global::System.ComponentModel.DisplayName("Sprache")]
        public virtual String LanguageCultureName
        {
            get { return _languageCultureName; }
            set
            {
                // String inequality in C# compares contents ordinally and case-sensitively: a new
                // string instance with the same text is no change, while "de-DE" versus "de-de",
                // or null versus an empty string, is a change.
                if (_languageCultureName != value)
                {
                    _languageCultureName = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("LanguageCultureName"));
                }
            }
        }

        /// <summary>
        /// [Vallalia.VALLALIA18.StammdatenService.KontenService.ChangeGliederung] Verdichtungskonto
        /// </summary>
        [global::System.ComponentModel.TypeConverter(typeof(global::Vallalia.ComponentModel.JaNeinConverter))]
        public virtual Boolean UseVerdichtungskonto
        {
            get { return _useVerdichtungskonto; }
            set
            {
                if (_useVerdichtungskonto != value)
                {
                    _useVerdichtungskonto = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("UseVerdichtungskonto"));
                }
            }
        }

        /// <summary>
        /// Ist Verwenden der Bezeichnung in einer Fremdsprache für Stammdaten und auch Drucke eingeschaltet
        /// </summary>
        [global::System.ComponentModel.TypeConverter(typeof(global::Vallalia.ComponentModel.JaNeinConverter))]
        public virtual Boolean KontenFremdbezeichnung
        {
            get { return _kontenFremdbezeichnung; }
            set
            {
                if (_kontenFremdbezeichnung != value)
                {
                    _kontenFremdbezeichnung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("KontenFremdbezeichnung"));
                }
            }
        }

        /// <summary>
        /// Bericht like Fibu-Konfiguration
        /// </summary>
        [global::System.ComponentModel.TypeConverter(typeof(global::Vallalia.ComponentModel.JaNeinConverter))]
        public virtual Boolean BerichtLikeFibuAktiv
        {
            get { return _berichtLikeFibuAktiv; }
            set
            {
                if (_berichtLikeFibuAktiv != value)
                {
                    _berichtLikeFibuAktiv = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("BerichtLikeFibuAktiv"));
                }
            }
        }


        /// <summary>
        /// <see cref="DrariRia.Mandant" />-Referenz wurde vollständig geladen
        /// </summary>
        [global::System.ComponentModel.Browsable(false)]
        public bool MandantLoaded { get; set; }

        /// <summary>
        /// Cached id of the referenced Mandant. It is the only source for MandantId while _mandant
        /// is null, for instance when just the id is known and the object has not been assigned.
        /// </summary>
        private Int64 _mandantId;

        /// <summary>
        /// Database persistent identifier of referenced <see cref="DrariRia.Mandant" />
        /// </summary>
        public virtual Int64 MandantId
        {
            get
            {
                // A referenced object takes precedence over the cache. If the object's Id changes
                // after it was assigned, say from 0 to 12, this getter returns 12 while _mandantId
                // still holds 0.
                if (Mandant != null)
                {
                    return Mandant.Id;
                }
            
                // With no object present the cached id is returned; 0 is what the setters and
                // SetMandant store for a cleared reference.
                return _mandantId;
            }
            set
            {
                // Compares against the cached field rather than the getter, so an object whose Id
                // drifted since assignment does not influence this check.
                if (_mandantId == value)
                {
                    // id already set, nothing to do
                    return;
                }
        
                // update db id
                _mandantId = value;            
                // The new id is announced and the object marked changed before deciding whether
                // the currently held object still matches.
                OnPropertyChanged("MandantId");
                Changed = true;
        
                // A held object whose Id differs from the new id is stale and is dropped; when the
                // Ids match, the object is kept as it is.
                if (_mandant != null && _mandant.Id != value)
                {
                    // remove outdated referenced object when the new Id is not the Id of the referenced object
                    Mandant = null;
                    // The reference is now unloaded, so the loaded flag goes back to false;
                    // nothing in this class sets it to true.
                    MandantLoaded = false;
            
                    // Needed because Mandant = null above runs the Mandant setter, which sets
                    // MandantId to 0 and overwrites the cache. Trace: cache 5, object Id 5, then
                    // MandantId = 9; the cache becomes 9, clearing the object drives it to 0, and
                    // this line restores 9 and notifies again. End state: no object, id 9, Changed
                    // true.
                    _mandantId = value;
                    OnPropertyChanged("MandantId");
                }
            }
        }
        
        /// <summary>
        /// sets referenced object <see cref="DrariRia.Mandant" />.<br/>
        /// This method is normally only used by code from within Vallalia.BusinessObjects
        /// </summary>
        protected internal void SetMandant(DrariRia.Mandant value, bool raisePropertyChanged)
        {
            // Unlike the Mandant setter, this assigns the field directly: it does not compare old
            // and new values, does not set Changed, does not touch MandantLoaded and does not go
            // through the MandantId setter, so the object is not marked as modified.
            _mandant = value;
                
            // A null reference clears the cached id to 0, so the getter then reports no reference.
            if (value == null)
            {
                // ensure to set db id to empty when reference is cleared
                _mandantId = 0;
            }
            else
            {
                // Caches the Id as of this call; if the object's Id changes later, the MandantId
                // getter still reports the current one because _mandant is set.
                _mandantId = value.Id;
            }
        
            // Only "Mandant" is announced, never "MandantId", even though the cached id may have
            // changed as well.
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Mandant");
            }
        }

        /// <summary>
        /// Shorthand for the full overload with treatNullAndEmptyArrayAsEqual true and no
        /// properties ignored.
        /// </summary>
        public static bool BaseObjectEquals(AbschlussSettings x, AbschlussSettings y)
        {
            return BaseObjectEquals(x, y, true, null);
        }

        public static bool BaseObjectEquals(AbschlussSettings x, AbschlussSettings y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
        {
            // The same instance, or two nulls, are equal without looking at any property.
            if (ReferenceEquals(x, y)) return true;

            // At this point exactly one side is null, so the two differ.
            if (x is null || y is null) return false;

            // Compares every persisted property through its getter, and the reference by MandantId
            // rather than by instance, so two objects pointing to different Mandant instances with
            // the same Id are equal. A property is skipped when ignoreProperty returns true for
            // its name; with a null predicate nothing is skipped. The && chain stops at the first
            // mismatch, so the predicate is not asked about later names. Example: with n => n ==
            // "HgbView", objects differing only in HgbView compare equal. MandantLoaded and
            // Changed take no part.
            if (((ignoreProperty?.Invoke("MandantId") ?? false) || x.MandantId == y.MandantId)
              && ((ignoreProperty?.Invoke("BerichtStaffelform") ?? false) || x.BerichtStaffelform == y.BerichtStaffelform)
              && ((ignoreProperty?.Invoke("BerichtVorjahre") ?? false) || x.BerichtVorjahre == y.BerichtVorjahre)
              && ((ignoreProperty?.Invoke("HgbGitternetz") ?? false) || x.HgbGitternetz == y.HgbGitternetz)
              && ((ignoreProperty?.Invoke("HgbKonsolidiert") ?? false) || x.HgbKonsolidiert == y.HgbKonsolidiert)
              && ((ignoreProperty?.Invoke("HgbView") ?? false) || x.HgbView == y.HgbView)
              && ((ignoreProperty?.Invoke("HgbVorjahre") ?? false) || x.HgbVorjahre == y.HgbVorjahre)
              && ((ignoreProperty?.Invoke("HgbVorspalte") ?? false) || x.HgbVorspalte == y.HgbVorspalte)
              && ((ignoreProperty?.Invoke("HgbLeerzeilen") ?? false) || x.HgbLeerzeilen == y.HgbLeerzeilen)
              && ((ignoreProperty?.Invoke("HgbWirtschaftsgueter") ?? false) || x.HgbWirtschaftsgueter == y.HgbWirtschaftsgueter)
              && ((ignoreProperty?.Invoke("HgbPersonenkonten") ?? false) || x.HgbPersonenkonten == y.HgbPersonenkonten)
              && ((ignoreProperty?.Invoke("HgbKonten") ?? false) || x.HgbKonten == y.HgbKonten)
              && ((ignoreProperty?.Invoke("HgbUmbuchungen") ?? false) || x.HgbUmbuchungen == y.HgbUmbuchungen)
              && ((ignoreProperty?.Invoke("HgbVerdichtung") ?? false) || x.HgbVerdichtung == y.HgbVerdichtung)
              && ((ignoreProperty?.Invoke("HgbDiffProzent") ?? false) || x.HgbDiffProzent == y.HgbDiffProzent)
              && ((ignoreProperty?.Invoke("HgbDiffEuro") ?? false) || x.HgbDiffEuro == y.HgbDiffEuro)
              && ((ignoreProperty?.Invoke("HgbDiffSumme") ?? false) || x.HgbDiffSumme == y.HgbDiffSumme)
              && ((ignoreProperty?.Invoke("HgbDiffGruppe") ?? false) || x.HgbDiffGruppe == y.HgbDiffGruppe)
              && ((ignoreProperty?.Invoke("HideStammdatenAbgleich") ?? false) || x.HideStammdatenAbgleich == y.HideStammdatenAbgleich)
              && ((ignoreProperty?.Invoke("HideStammdatenAbgleichFibu") ?? false) || x.HideStammdatenAbgleichFibu == y.HideStammdatenAbgleichFibu)
              && ((ignoreProperty?.Invoke("HgbDavonPos") ?? false) || x.HgbDavonPos == y.HgbDavonPos)
              && ((ignoreProperty?.Invoke("HgbKonsWerteHauptmandant") ?? false) || x.HgbKonsWerteHauptmandant == y.HgbKonsWerteHauptmandant)
              && ((ignoreProperty?.Invoke("HgbKonsKontenGruppiert") ?? false) || x.HgbKonsKontenGruppiert == y.HgbKonsKontenGruppiert)
              && ((ignoreProperty?.Invoke("HgbKonsDifferenz") ?? false) || x.HgbKonsDifferenz == y.HgbKonsDifferenz)
              && ((ignoreProperty?.Invoke("HgbInfotext") ?? false) || x.HgbInfotext == y.HgbInfotext)
              && ((ignoreProperty?.Invoke("HgbEbWerte") ?? false) || x.HgbEbWerte == y.HgbEbWerte)
              && ((ignoreProperty?.Invoke("BerichtInhaltsverzeichnis") ?? false) || x.BerichtInhaltsverzeichnis == y.BerichtInhaltsverzeichnis)
              && ((ignoreProperty?.Invoke("HgbVjBisStichtag") ?? false) || x.HgbVjBisStichtag == y.HgbVjBisStichtag)
              && ((ignoreProperty?.Invoke("DatenuebernahmeDokumente") ?? false) || x.DatenuebernahmeDokumente == y.DatenuebernahmeDokumente)
              && ((ignoreProperty?.Invoke("LanguageCultureName") ?? false) || x.LanguageCultureName == y.LanguageCultureName)
              && ((ignoreProperty?.Invoke("UseVerdichtungskonto") ?? false) || x.UseVerdichtungskonto == y.UseVerdichtungskonto)
              && ((ignoreProperty?.Invoke("KontenFremdbezeichnung") ?? false) || x.KontenFremdbezeichnung == y.KontenFremdbezeichnung)
              && ((ignoreProperty?.Invoke("BerichtLikeFibuAktiv") ?? false) || x.BerichtLikeFibuAktiv == y.BerichtLikeFibuAktiv))
            {
              // Reached only when every property either matched or was ignored by the predicate.
              return true;
            }
            // Any single property that differed and was not ignored ends up here.
            return false;
        }
    }
}
