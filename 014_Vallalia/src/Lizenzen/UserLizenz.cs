using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace Vallalia.Lizenzen
{
    /// <summary>
    /// Repräsentiert eine Lizenz für einen Online-Service. Die Lizenz ist für einen gewissen
    /// Zeitraum (<see cref="BeginntAm" />, <see cref="EndetAm" />) an den Mandanten (<see cref="Mandant" />) 
    /// für den Benutzer (<see cref="User"/>) gültig. Es kann zusätzlich je Mandant-Benutzer-Datenbank 
    /// nur eine Benutzer-Lizenz (<see cref="MaxCount"/> = 1) für den Service vorhanden sein.
    /// </summary>
    [DataContract(IsReference = true)]
    [Serializable]
    [DebuggerDisplay("{FeatureName} für {MandCat.ToString()} {MandNummer} {MandName} von {beginntAm} bis {endetAm} max {MaxCount}")]
    public class UserLizenz : INotifyPropertyChanged
    {
        #region Felder (und Eigenschaften)
        /// <summary>
        /// Ruft das Startdatum ab oder legt es fest.
        /// </summary>
        [DataMember]
        private System.DateTime beginntAm;
        /// <summary>
        /// Ruft das Enddatum ab oder legt es fest.
        /// </summary>
        [DataMember]
        private System.DateTime endetAm;
        /// <summary>
        /// Ruft die Id ab, die der Benutzer laut Lizenzdatei trägt.
        /// </summary>
        [DataMember]
        private int userId;
        /// <summary>
        /// Ruft die Id des Features ab, das direkt von der Lizenz zugeordnet ist oder setzt sie.
        /// <see cref="Feature"/> ist vorrangig.
        /// </summary>
        [DataMember]
        private int featureId;

        /// <summary>
        /// Ruft die Id des Mandanten ab, für den das Feature zugeordnet ist.
        /// <see cref="Mandant"/> ist vorranging.
        /// </summary>
        [DataMember]
        private int mandantId;

        /// <summary>
        /// Ruft die Id des Mandanten in der Remote-Datenbank ab.
        /// </summary>
        [IgnoreDataMember]
        private long remoteMandId;

        /// <summary>
        /// Ruft den Featurenamen ab, falls das Feature nicht abgerufen werden kann.
        /// </summary>
        [IgnoreDataMember]
        private string featureName;
        #endregion

        #region Eigenschaften
        /// <summary>
        /// Ruft die Id des ASP-Benutzers ab, für den die Lizenz verwendet wird bzw. legt sie fest.
        /// </summary>
        [ReadOnly(true)]
        public int UserId
        {
            get
            {
                // The object reference takes precedence over the stored id. The setter writes only
                // the fallback, which has no visible effect while User is set. FeatureId and
                // MandantId follow the same rule.
                if (this.User != null)
                {
                    return this.User.Id;
                }
                return this.userId;
            }
            set { this.userId = value; }
        }

        /// <summary>
        /// Ruft den Benutzer ab, für den die Lizenz gilt, oder legt ihn fest.
        /// </summary>
        [ReadOnly(true)]
        [DataMember]
        public LizenzUser User
        {
            get;
            set;
        }

        /// <summary>
        /// Ruft die Feature-Id ab, für das die Lizenz gilt bzw. legt sie fest.
        /// </summary>
        [ReadOnly(true)]
        public int FeatureId
        {
            get
            {
                if (this.Feature != null)
                {
                    return this.Feature.Id;
                }
                return featureId;
            }
            set { this.featureId = value; }
        }

        /// <summary>
        /// Ruft das Feature (Dienstleistung) ab, das der Lizenz zugrunde liegt.
        /// </summary>
        [ReadOnly(true)]
        [DataMember]
        public WebFeature Feature
        {
            get;
            set;
        }

        /// <summary>
        /// Mandanten-Id mit der die Lizenz verbunden ist bzw. legt sie fest.
        /// </summary>
        [ReadOnly(true)]
        public int MandantId
        {
            get
            {
                if (this.Mandant != null)
                {
                    return this.Mandant.Id;
                }
                return this.mandantId;
            }
            set { this.mandantId = value; }
        }

        /// <summary>
        /// Ruft den Mandanten ab, für den die Lizenz gilt, oder legt ihn fest.
        /// </summary>
        [ReadOnly(true)]
        [DataMember]
        public LizenzMandant Mandant
        {
            get;
            set;
        }

        /// <summary>
        /// Ruft das Datum ab, an dem die Lizenz erstellt wurde. Die Eigenschaft kann nach der Erstellung nicht verändert werden.
        /// </summary>
        [ReadOnly(true)]
        [DataMember]
        public System.DateTime ErstelltAm
        {
            get;
            set;
        }

        /// <summary>
        /// Ruft den Namen des Benutzer-Accounts ab, von dem die Lizenz erstellt wurde. Die Eigenschaft kann nach der Erstellung nicht verändert werden.
        /// </summary>
        [ReadOnly(true)]
        [DataMember]
        public string ErstelltVon
        {
            get;
            set;
        }

        /// <summary>
        /// Ruft die IP-Adresse ab, von der die Lizenz erstellt wurde. Die Eigenschaft kann nach der Erstellung nicht verändert werden.
        /// </summary>
        [ReadOnly(true)]
        public string ErstelltVonIp
        {
            get;
            set;
        }

        /// <summary>
        /// Ruft das Datum ab, an dem die Lizenz zuletzt geändert wurde.
        /// </summary>
        [ReadOnly(true)]
        [DataMember]
        public System.DateTime GeaendertAm
        {
            get;
            set;
        }

        /// <summary>
        /// Ruft den Namen des Benutzer-Accounts ab, von dem die Lizenz zuletzt geändert wurde
        /// </summary>
        [ReadOnly(true)]
        [DataMember]
        public string GeaendertVon
        {
            get;
            set;
        }

        /// <summary>
        /// Ruft die IP-Adresse ab, von der die Lizenz zuletzt geändert wurde.
        /// </summary>
        [ReadOnly(true)]
        [DataMember]
        public string GeaendertVonIp
        {
            get;
            set;
        }

        /// <summary>
        /// Ruft denn Namen (Anzeigenamen) des Features ab.
        /// </summary>
        [DisplayName("Programm")]
        [ReadOnly(true)]
        public string FeatureName
        {
            get
            {
                if (this.Feature != null)
                {
                    return Feature.Name;
                }
                // Without a Feature, the stored name is used, and without that the raw featureId.
                return featureName == null ? this.featureId.ToString() : featureName;
            }
            internal set { this.featureName = value; }
        }

        /// <summary>
        /// Ruft den Namen des Mandanten ab.
        /// </summary>
        [DisplayName("Mandant")]
        public string MandName
        {
            get
            {
                if (this.Mandant != null)
                {
                    return this.Mandant.Name;
                }
                // Without a Mandant, the name falls back to the id as text and MandNummer falls
                // back to 0.
                return this.MandantId.ToString();
            }
        }

        /// <summary>
        /// Ruft die Mandantennummer ab.
        /// </summary>
        [DisplayName("Mandant")]
        public int MandNummer
        {
            get
            {
                if (this.Mandant != null)
                {
                    return this.Mandant.Nummer;
                }
                return 0;
            }
        }

        /// <summary>
        /// Ruft ab, wann die Lizenz zuletzt geändert wurde.
        /// </summary>
        [DisplayName("Letzte Änderung")]
        [Description("Datum und Uhrzeit der letzten Änderung und Name des Sachbearbeiters")]
        [TypeConverter(typeof(Vallalia.ComponentModel.LizenzDateConverter))]
        public System.DateTime LetzteAenderung
        {
            get
            {
                // GeaendertAm at MinValue means the licence was never changed, so the creation
                // data is shown. The next two properties use the same rule.
                return (this.GeaendertAm > System.DateTime.MinValue) ? this.GeaendertAm : this.ErstelltAm;
            }
        }
        /// <summary>
        /// Ruft ab, welcher Support-Benutzer die Lizenzen zuletzt geändert hatte (Account-Name)
        /// </summary>
        [DisplayName("Letzte Änderung")]
        [Description("Datum und Uhrzeit der letzten Änderung und Name des Sachbearbeiters")]
        public string LetzteAenderungVon
        {
            get
            {
                return (this.GeaendertAm > System.DateTime.MinValue) ? this.GeaendertVon : this.ErstelltVon;
            }
        }
        [DisplayName("IP-Adresse")]
        [Description("Die IP-Adresse, über die die letzte Änderung vorgenommen wurde")]
        public string LetzteAenderungIp
        {
            get
            {
                return (this.GeaendertAm > System.DateTime.MinValue) ? this.GeaendertVonIp : this.ErstelltVonIp;
            }
        }
        /// <summary>
        /// Ruft die Kategorie des Mandanten ab.
        /// </summary>
        [DisplayName("Kategorie")]
        public char MandCat
        {
            get
            {
                // '?' is returned when there is no Mandant. The setter writes through to the
                // Mandant and does nothing without one.
                return (this.Mandant != null) ? this.Mandant.Category : '?';
            }
            set
            {
                if (this.Mandant != null)
                    this.Mandant.Category = value;
            }
        }

        /// <summary>
        /// Ruft den Startzeitpunkt der Liecenz ab oder legt diesen fest.
        /// </summary>
        [DisplayName("Beginnt am")]
        [Description("Die Lizenz ist ab diesem Datum verwendbar")]
        [TypeConverter(typeof(Vallalia.ComponentModel.LizenzDateConverter))]
        public System.DateTime BeginntAm
        {
            get
            {
                // An unset start (MinValue) reads as today, so it moves with the calendar until it
                // is set. The end-date check compares against this value.
                return (this.beginntAm > System.DateTime.MinValue) ? this.beginntAm : System.DateTime.Today;
            }
            set
            {
                // The raw field is compared with the value before its time is cut off. Assigning
                // the stored day with a time of day therefore still marks Changed.
                if (this.beginntAm != value)
                {
                    this.beginntAm = value.Date;
                    this.Changed = true;
                    this.OnPropertyChanged("BeginntAm");
                }
            }
        }
        /// <summary>
        /// Ruft den Endebenzeitpunkt der Lizenz ab.
        /// </summary>
        [DisplayName("Endet am")]
        [Description("Der letzte Tag, an dem die Lizenz noch gültig ist.")]
        [TypeConverter(typeof(Vallalia.ComponentModel.LizenzDateConverter))]
        [DefaultValue(typeof(System.DateTime), "12/31/9999 12:59:59.99999999")]
        public System.DateTime EndetAm
        {
            get
            {
                return this.endetAm;
            }
            set
            {
                if (this.endetAm != value)
                {
                    // Both DateTime.MaxValue and its Date part mean no end, and both are stored as
                    // DateTime.MaxValue.
                    if (value == System.DateTime.MaxValue || value == System.DateTime.MaxValue.Date)
                    {
                        this.endetAm = System.DateTime.MaxValue;
                        this.Changed = true;
                    }
                    else if (value < this.endetAm)
                    {
                        // The stored end is the date AGBHelper allows, which may differ from the
                        // one requested. The start check uses this adjusted date. If the check
                        // throws, the field is left unchanged.
                        System.DateTime adjusted = AGBHelper.GetAllowedEndDate(value);
                        if (adjusted != this.endetAm)
                        {
                            if (adjusted < this.BeginntAm)
                                throw new System.ArgumentOutOfRangeException("value", value, "Eine Lizenz kann nicht vor der Aktivierung beendet werden.");
                            this.endetAm = adjusted;
                            this.Changed = true;
                        }
                    }
                    this.OnPropertyChanged("EndetAm");
                    // This runs after the field is written, so dependent licences are ended
                    // against the new date.
                    if (this.User != null)
                        this.User.EndDependentLicenses(this);
                }
            }
        }

        /// <summary>
        /// Ruft die Id in der Mandanten-Remote-Datenbank ab. Kann nur innerhalb des Assemblies gesetzt werden.
        /// </summary>
        [Browsable(false)]
        [ReadOnly(true)]
        internal long RemoteMandId
        {
            get
            {
                // Mandant takes precedence. The stored id counts only when there is no Mandant.
                if (Mandant != null)
                    return Mandant.RemoteId;
                return remoteMandId;
            }
            set
            {
                remoteMandId = value;
            }
        }
        /// <summary>
        /// Ruft die maximale Anzahl der zeitgleichen Lizenzen ab, die der Mandanten-Anwender-Datenbank-Feature-Kombination verwendet
        /// werden können. Wird die Anzahl überschritten, sollen die Lizenzen mit dem spätesten Ende-Datum deaktiviert werden.
        /// </summary>
        [Browsable(false)]
        [ReadOnly(true)]
        [IgnoreDataMember]
        internal int MaxCount
        {
            // MaxCount is not serialized, so it is 0 after a DataContract round trip.
            get;
            set;
        }
        #endregion

        /// <summary>
        /// Übergibt den übergebenen Wert an das nicht änderungsverfolgende <see cref="endetAm"/>.
        /// </summary>
        /// <param name="value"></param>
        public void SetEndetAm(System.DateTime value)
        {
            // The value is taken as it is. There is no normalisation and no Changed flag, no
            // PropertyChanged and no handling of dependent licences.
            this.endetAm = value;
        }

        /// <summary>
        /// Initialisiert eine neue Instanz der UserLizenz-Klasse.
        /// </summary>
        public UserLizenz()
        {
            // New licences have an open end.
            this.endetAm = System.DateTime.MaxValue;
        }

        #region INotifyPropertyChanged
        /// <summary>
        /// Tritt ein, wenn Eigenschaften sich ändern.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Änderungsverfolgung
        /// <summary>
        /// Ruft einen boolschen Wert ab, der bestimmt, ob im Lizenztransaktionscontainer Änderungen vorliegen, die gespeichert werden müssen bzw. legt diesen fest.
        /// </summary>
        [Browsable(false)]
        public bool Changed { get; internal set; }

        /// <summary>
        /// Löst bei der Änderung einer Eigenschaft das <see cref="PropertyChanged"/> -Ereignis aus.
        /// </summary>
        /// <param name="propertyName">Der Name der geänderten Eigenschaft</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The handler is copied first, so the null check and the call use the same delegate
            // even if a subscriber detaches in between.
            PropertyChangedEventHandler ev = this.PropertyChanged;
            if (ev != null)
                ev(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

    }
}
