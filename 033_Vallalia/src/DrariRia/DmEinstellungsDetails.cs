namespace DrariRia
{
    using System;
    using System.ComponentModel;
    using Vallalia.ApplicationServices;
    using Vallalia.ComponentModel;
    using Vallalia.Kanzlei;

    /// <summary>
    /// Printer settings for one template within a group; the base-class fields are compared first
    /// in BaseObjectEquals.
    /// </summary>
    [Serializable]
    public class DmEinstellungsDetails : DruckerEinstellungBase
    {
        private DmDruckVorlage _vorlage;

        private DmEinstellungsGruppe _gruppe;

        private bool _konsolidiert;

        private bool _handelsbilanz;

        private bool _steuerbilanz;

        private int _druckansicht;

        private bool _hilfslinien;

        private int _zusatztext;

        private int _wgVon;

        private int _wgBis;

        private string _kontoVon;

        private string _kontoBis;

        private int _buchungen;

        private bool _gwgVerdichtung;

        private bool _gwgPoolVerdichtung;

        private int _seitenzahl;

        private int _seitenzahlAnsicht;

        /// <summary>
        /// Set from outside through VorlageLoaded; the VorlageId setter clears it when the Id no
        /// longer matches the loaded Vorlage.
        /// </summary>
        private bool _vorlageLoaded;

        /// <summary>
        /// Holds the key when no Vorlage object is attached; while one is attached, VorlageId reads
        /// the object's Id instead.
        /// </summary>
        private long _vorlageId;

        /// <summary>
        /// Set from outside through GruppeLoaded; the GruppeId setter clears it when the Id no
        /// longer matches the loaded Gruppe.
        /// </summary>
        private bool _gruppeLoaded;

        /// <summary>
        /// Holds the key when no Gruppe object is attached; while one is attached, GruppeId reads
        /// the object's Id instead.
        /// </summary>
        private long _gruppeId;

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="DmEinstellungsDetails"/>-Klasse.
        /// </summary>
        public DmEinstellungsDetails()
        {
            ;
        }


        #region Properties

        /// <summary>
        /// Setzt oder ruft die Vorlage ab.
        /// </summary>
        /// <value>
        /// Die Vorlage.
        /// </value>
        [DefaultValue(null)]
        public virtual DmDruckVorlage Vorlage
        {
            get
            {
                return _vorlage;
            }
            set
            {
                // Casting to object compares references, so an equal but distinct instance still
                // counts as a change and any == overload on DmDruckVorlage is bypassed.
                if ((object)_vorlage != (object)value)
                {
                    // Assigned before VorlageId so that, inside that setter, _vorlage.Id already
                    // equals the new value and the reference is not cleared again.
                    _vorlage = value;
                    Changed = true;
                    // A null Vorlage maps to Id 0, so 0 means no template is linked.
                    VorlageId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Vorlage"));
                }
            }
        }

        /// <summary>
        /// Setzt oder ruft die Gruppe ab.
        /// </summary>
        /// <value>
        /// Die Gruppe.
        /// </value>
        [DefaultValue(null)]
        public virtual DmEinstellungsGruppe Gruppe
        {
            get
            {
                return _gruppe;
            }
            set
            {
                // Casting to object compares references, so an equal but distinct instance still
                // counts as a change and any == overload on DmEinstellungsGruppe is bypassed.
                if ((object)_gruppe != (object)value)
                {
                    // Assigned before GruppeId so that, inside that setter, _gruppe.Id already
                    // equals the new value and the reference is not cleared again.
                    _gruppe = value;
                    Changed = true;
                    // A null Gruppe maps to Id 0, so 0 means no group is linked.
                    GruppeId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Gruppe"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the konsolidiert.
        /// </summary>
        /// <value>
        /// The konsolidiert.
        /// </value>
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool Konsolidiert
        {
            get
            {
                return _konsolidiert;
            }
            set
            {
                if (_konsolidiert != value)
                {
                    _konsolidiert = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Konsolidiert"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the handelsbilanz.
        /// </summary>
        /// <value>
        /// The handelsbilanz.
        /// </value>
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool Handelsbilanz
        {
            get
            {
                return _handelsbilanz;
            }
            set
            {
                if (_handelsbilanz != value)
                {
                    _handelsbilanz = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Handelsbilanz"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the steuerbilanz.
        /// </summary>
        /// <value>
        /// The steuerbilanz.
        /// </value>
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool Steuerbilanz
        {
            get
            {
                return _steuerbilanz;
            }
            set
            {
                if (_steuerbilanz != value)
                {
                    _steuerbilanz = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Steuerbilanz"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the druckansicht.
        /// </summary>
        /// <value>
        /// The druckansicht.
        /// </value>
        [DisplayFormat("0.")]
        public virtual int Druckansicht
        {
            get
            {
                return _druckansicht;
            }
            set
            {
                if (_druckansicht != value)
                {
                    _druckansicht = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Druckansicht"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the hilfslinien.
        /// </summary>
        /// <value>
        /// The hilfslinien.
        /// </value>
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool Hilfslinien
        {
            get
            {
                return _hilfslinien;
            }
            set
            {
                if (_hilfslinien != value)
                {
                    _hilfslinien = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Hilfslinien"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the zusatztext.
        /// </summary>
        /// <value>
        /// The zusatztext.
        /// </value>
        [DisplayFormat("0.")]
        public virtual int Zusatztext
        {
            get
            {
                return _zusatztext;
            }
            set
            {
                if (_zusatztext != value)
                {
                    _zusatztext = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Zusatztext"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the wg von.
        /// </summary>
        /// <value>
        /// The wg von.
        /// </value>
        [DisplayFormat("0.")]
        public virtual int WgVon
        {
            get
            {
                return _wgVon;
            }
            set
            {
                if (_wgVon != value)
                {
                    _wgVon = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("WgVon"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the wg bis.
        /// </summary>
        /// <value>
        /// The wg bis.
        /// </value>
        [DisplayFormat("0.")]
        public virtual int WgBis
        {
            get
            {
                return _wgBis;
            }
            set
            {
                if (_wgBis != value)
                {
                    _wgBis = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("WgBis"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the konto von.
        /// </summary>
        /// <value>
        /// The konto von.
        /// </value>
        public virtual string KontoVon
        {
            get
            {
                return _kontoVon;
            }
            set
            {
                // Uses string equality by value, so null and an empty string count as different
                // and a switch between them marks the object changed.
                if (_kontoVon != value)
                {
                    _kontoVon = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("KontoVon"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the konto bis.
        /// </summary>
        /// <value>
        /// The konto bis.
        /// </value>
        public virtual string KontoBis
        {
            get
            {
                return _kontoBis;
            }
            set
            {
                // Uses string equality by value, so null and an empty string count as different
                // and a switch between them marks the object changed.
                if (_kontoBis != value)
                {
                    _kontoBis = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("KontoBis"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the buchungen.
        /// </summary>
        /// <value>
        /// The buchungen.
        /// </value>
        [DisplayFormat("0.")]
        public virtual int Buchungen
        {
            get
            {
                return _buchungen;
            }
            set
            {
                if (_buchungen != value)
                {
                    _buchungen = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Buchungen"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the gwg verdichtung.
        /// </summary>
        /// <value>
        /// The gwg verdichtung.
        /// </value>
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool GwgVerdichtung
        {
            get
            {
                return _gwgVerdichtung;
            }
            set
            {
                if (_gwgVerdichtung != value)
                {
                    _gwgVerdichtung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("GwgVerdichtung"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the gwg pool verdichtung.
        /// </summary>
        /// <value>
        /// The gwg pool verdichtung.
        /// </value>
        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool GwgPoolVerdichtung
        {
            get
            {
                return _gwgPoolVerdichtung;
            }
            set
            {
                if (_gwgPoolVerdichtung != value)
                {
                    _gwgPoolVerdichtung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("GwgPoolVerdichtung"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the seitenzahl.
        /// </summary>
        /// <value>
        /// The seitenzahl.
        /// </value>
        [DisplayFormat("0.")]
        public virtual int Seitenzahl
        {
            get
            {
                return _seitenzahl;
            }
            set
            {
                if (_seitenzahl != value)
                {
                    _seitenzahl = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Seitenzahl"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the seitenzahl ansicht.
        /// </summary>
        /// <value>
        /// The seitenzahl ansicht.
        /// </value>
        [DisplayFormat("0.")]
        public virtual int SeitenzahlAnsicht
        {
            get
            {
                return _seitenzahlAnsicht;
            }
            set
            {
                if (_seitenzahlAnsicht != value)
                {
                    _seitenzahlAnsicht = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("SeitenzahlAnsicht"));
                }
            }
        }


        /// <summary>
        /// Gets or sets a value indicating whether <see cref="Vorlage"/> is loaded.
        /// </summary>
        /// <value>
        /// <see langword="true" /> if <see cref="Vorlage"/> is loaded; otherwise, <see langword="false" />.
        /// </value>
        [Browsable(false)]
        public bool VorlageLoaded
        {
            get
            {
                return _vorlageLoaded;
            }
            set
            {
                _vorlageLoaded = value;
            }
        }

        /// <summary>
        /// Gets or sets the value of the underlying <see cref="Vorlage"/>.
        /// This is for NHibernate mapping only, use Vorlage.Id instead!
        /// </summary>
        /// <value>
        /// The Id for the Vorlage.
        /// </value>
        public virtual long VorlageId
        {
            get
            {
                // A loaded Vorlage wins over the stored key, so the two values cannot drift apart
                // while the object is attached.
                if (Vorlage != null)
                {
                    return Vorlage.Id;
                }
                else
                {
                    return _vorlageId;
                }
            }
            set
            {
                // Compares against the stored key, not the getter, so setting the attached
                // Vorlage's own Id still runs when the field lags behind.
                if (_vorlageId != value)
                {
                    _vorlageId = value;
                    OnPropertyChanged("VorlageId");

                    Changed = true;

                    // A different Id detaches the loaded Vorlage, so the object and its key never
                    // point at different records.
                    if (_vorlage != null)
                    {
                        if (_vorlage.Id != value)
                        {
                            // Setting Vorlage to null goes through the property setter, which
                            // resets _vorlageId to 0 through this setter; the next line restores
                            // the requested Id.
                            Vorlage = null;
                            _vorlageLoaded = false;
                            // Restored because clearing Vorlage reset the key to 0; without this
                            // line the new Id would be lost.
                            _vorlageId = value;
                            OnPropertyChanged("VorlageId");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the Vorlage.
        /// </summary>
        /// <param name="value">The Vorlage.</param>
        /// <param name="raisePropertyChanged">
        /// A value indicating whether an event should be raised if the setting of the Vorlage 
        /// results in other values also changed (such as the VorlageID), but the Vorlage's value
        /// is not changed. This parameter exists to support idempotent operations within NHibernate:
        /// such operations avoid dirtying the log objects unless there is an actual change in the database.
        /// </param>
        protected internal void SetVorlage(DmDruckVorlage value, bool raisePropertyChanged)
        {
            // Writes the fields directly, so Changed is not set and no VorlageId event is raised;
            // only the optional Vorlage event fires.
            _vorlage = value;
            if (value == null)
            {
                // A null Vorlage maps to Id 0, the same rule as the public setter.
                _vorlageId = 0;
            }
            else
            {
                _vorlageId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Vorlage");
            }
        }


        /// <summary>
        /// Gets or sets a value indicating whether <see cref="Gruppe"/> is loaded.
        /// </summary>
        /// <value>
        /// <see langword="true" /> if <see cref="Gruppe"/> is loaded; otherwise, <see langword="false" />.
        /// </value>
        [Browsable(false)]
        public bool GruppeLoaded
        {
            get
            {
                return _gruppeLoaded;
            }
            set
            {
                _gruppeLoaded = value;
            }
        }

        /// <summary>
        /// Gets or sets the value of the underlying <see cref="Gruppe"/>.
        /// This is for NHibernate mapping only, use Gruppe.Id instead!
        /// </summary>
        /// <value>
        /// The Id for the Gruppe.
        /// </value>
        public virtual long GruppeId
        {
            get
            {
                // A loaded Gruppe wins over the stored key, so the two values cannot drift apart
                // while the object is attached.
                if (Gruppe != null)
                {
                    return Gruppe.Id;
                }
                else
                {
                    return _gruppeId;
                }
            }
            set
            {
                if (_gruppeId != value)
                {
                    _gruppeId = value;
                    OnPropertyChanged("GruppeId");

                    Changed = true;

                    // A different Id detaches the loaded Gruppe, so the object and its key never
                    // point at different records.
                    if (_gruppe != null)
                    {
                        if (_gruppe.Id != value)
                        {
                            // Setting Gruppe to null goes through the property setter, which
                            // resets _gruppeId to 0 through this setter; the next line restores
                            // the requested Id.
                            Gruppe = null;
                            _gruppeLoaded = false;
                            // Restored because clearing Gruppe reset the key to 0; without this
                            // line the new Id would be lost.
                            _gruppeId = value;
                            OnPropertyChanged("GruppeId");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the Gruppe.
        /// </summary>
        /// <param name="value">The Gruppe.</param>
        /// <param name="raisePropertyChanged">
        /// A value indicating whether an event should be raised if the setting of the Gruppe 
        /// results in other values also changed (such as the GruppeID), but the Gruppe's value
        /// is not changed. This parameter exists to support idempotent operations within NHibernate:
        /// such operations avoid dirtying the log objects unless there is an actual change in the database.
        /// </param>
        protected internal void SetGruppe(DmEinstellungsGruppe value, bool raisePropertyChanged)
        {
            // Writes the fields directly, so Changed is not set and no GruppeId event is raised;
            // only the optional Gruppe event fires.
            _gruppe = value;
            if (value == null)
            {
                _gruppeId = 0;
            }
            else
            {
                _gruppeId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Gruppe");
            }
        }

        #endregion

        /// <inheritdoc/>
        public static bool BaseObjectEquals(DmEinstellungsDetails x, DmEinstellungsDetails y)
        {
            // Treats null and empty arrays as equal and ignores no property.
            return BaseObjectEquals(x, y, true);
        }

        /// <summary>
        /// Compares two <see cref="DmEinstellungsDetails"/> objects for equality on a per property base.
        /// </summary>
        /// <param name="x">The first <see cref="DmEinstellungsDetails"/> to compare.</param>
        /// <param name="y">The second <see cref="DmEinstellungsDetails"/> to compare.</param>
        /// <param name="treatNullAndEmptyArrayAsEqual">Indicator if objects of type <see cref="Array"/> should be treated as equal if one of them is <see langword="null"/> or <see cref="Array.Length"/> is <c>0</c>.</param>
        /// <param name="ignoreProperty">A function to determine whether to ignore a property for a comparison (inside this 
        /// function the string will be compared using <see cref="StringComparison.OrdinalIgnoreCase"/>).</param>
        /// <returns><see langword="true"/> if all of the between <paramref name="x"/> and <paramref name="y"/> compared property values are equal (determined by <see cref="object.Equals(object)"/>, except for
        /// <see cref="Array"/>-types handling) or both objects are <see langword="null"/>; otherwise <see langword="false"/>.</returns>
        /// <devdoc>Will never use <see cref="object.ReferenceEquals(object, object)"/> inside.</devdoc>
        /// <seealso cref="object.Equals(object)"/>
        public static bool BaseObjectEquals(DmEinstellungsDetails x, DmEinstellungsDetails y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // Same instance, or both null, counts as equal.
            if (ReferenceEquals(x, y))
            {
                return true;
            }
            if (x == null || y == null)
            {
                return false;
            }

            // The casts select the base-class overload, so the printer fields are compared there
            // before the fields of this class.
            if (BaseObjectEquals(x as DruckerEinstellungBase, y as DruckerEinstellungBase, treatNullAndEmptyArrayAsEqual))
            {
                // Linked objects are compared by Id only, so two instances of the same template
                // count as equal. A property is skipped when ignoreProperty returns true for its
                // name.
                if (ignoreProperty != null && ignoreProperty("VorlageId") || x.VorlageId == y.VorlageId)
                {
                    if (ignoreProperty != null && ignoreProperty("GruppeId") || x.GruppeId == y.GruppeId)
                    {
                        if (ignoreProperty != null && ignoreProperty("Konsolidiert") || x.Konsolidiert == y.Konsolidiert)
                        {
                            if (ignoreProperty != null && ignoreProperty("Handelsbilanz") || x.Handelsbilanz == y.Handelsbilanz)
                            {
                                if (ignoreProperty != null && ignoreProperty("Steuerbilanz") || x.Steuerbilanz == y.Steuerbilanz)
                                {
                                    if (ignoreProperty != null && ignoreProperty("Druckansicht") || x.Druckansicht == y.Druckansicht)
                                    {
                                        if (ignoreProperty != null && ignoreProperty("Hilfslinien") || x.Hilfslinien == y.Hilfslinien)
                                        {
                                            if (ignoreProperty != null && ignoreProperty("Zusatztext") || x.Zusatztext == y.Zusatztext)
                                            {
                                                if (ignoreProperty != null && ignoreProperty("WgVon") || x.WgVon == y.WgVon)
                                                {
                                                    if (ignoreProperty != null && ignoreProperty("WgBis") || x.WgBis == y.WgBis)
                                                    {
                                                        // Account bounds are compared as strings by value,
                                                        // so null and an empty string differ.
                                                        if (ignoreProperty != null && ignoreProperty("KontoVon") || x.KontoVon == y.KontoVon)
                                                        {
                                                            if (ignoreProperty != null && ignoreProperty("KontoBis") || x.KontoBis == y.KontoBis)
                                                            {
                                                                if (ignoreProperty != null && ignoreProperty("Buchungen") || x.Buchungen == y.Buchungen)
                                                                {
                                                                    if (ignoreProperty != null && ignoreProperty("GwgVerdichtung") || x.GwgVerdichtung == y.GwgVerdichtung)
                                                                    {
                                                                        if (ignoreProperty != null && ignoreProperty("GwgPoolVerdichtung") || x.GwgPoolVerdichtung == y.GwgPoolVerdichtung)
                                                                        {
                                                                            if (ignoreProperty != null && ignoreProperty("Seitenzahl") || x.Seitenzahl == y.Seitenzahl)
                                                                            {
                                                                                if (ignoreProperty != null && ignoreProperty("SeitenzahlAnsicht") || x.SeitenzahlAnsicht == y.SeitenzahlAnsicht)
                                                                                {
                                                                                    return true;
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
                            }
                        }
                    }
                }
            }

            return false;
        }
    }
}
