/*
 * Holds one print template as a change-tracked object: page layout numbers, yes/no flags, texts, a
 * Guid and links to a header block, a footer block, a category and a Mandant. Every property
 * setter writes only when the new value differs, then sets Changed and raises PropertyChanged for
 * that property. Each link is kept twice, as an object and as a long Id. The object setter, the Id
 * setter and the internal Set… method each keep that pair in step in their own way.
 * BaseObjectEquals compares two templates property by property, compares the links by Id only, and
 * lets the caller skip named properties.
 */
using Vallalia.Kanzlei;
using System;
using System.Collections.Generic;
using Vallalia;
using System.ComponentModel;
using Vallalia.Interfaces;

using System.Drawing.Design;
using System.Security.Cryptography;


namespace Vallalia.Kanzlei
{
    #region DocuAction Classes

    /// <summary>
    /// Type: Druckvorlagen
    /// </summary>
    [Serializable]
    public class DmDruckVorlage : BaseObject
    {

        #region Members
        /// <summary>
        /// Plain values of the template; each is written only through its property setter below,
        /// which also handles change tracking.
        /// </summary>
        private int _vorlagenNummerLfd;
        private DmArchivKennzeichen _archivKennzeichen;
        private Bereichszuordnung _bereich;
        private string _gruppe;
        private string _bezeichnung;
        private bool _querformat;
        private Int16 _papierFormat;
        private bool _bereitstellungASP;
        private bool _blockausgabe;
        private Int16 _seitenrandOben;
        private Int16 _seitenrandUnten;
        private Int16 _seitenrandLinks;
        private Int16 _seitenrandRechts;
        private bool _summenspalte;
        private bool _konsolidieren;
        private bool _handelsbilanz;
        private bool _steuerbilanz;
        private WirtschaftsgutHerkunft _wirtschaftsgutHerkunft;
        /// <summary>
        /// Link objects; each may be null while the matching Id field further down still names the
        /// linked record, which is the state after only the Id has been set.
        /// </summary>
        private KorrBaustein _vorlagenKopfbaustein;
        private KorrBaustein _vorlagenFussbaustein;
        private DmKategorie _vorlagenKategorie;
        private DrariRia.Mandant _mandant;
        private string _drucktitel;
        private Guid _vorlageGuid;
        /// <summary>
        /// Loaded flags change only through their public properties, or when an Id setter drops an
        /// object whose Id no longer matches; in that case the flag is cleared.
        /// </summary>
        private bool _vorlagenKopfbausteinLoaded;
        private Int64 _vorlagenKopfbausteinId;
        private bool _vorlagenFussbausteinLoaded;
        private Int64 _vorlagenFussbausteinId;
        private bool _vorlagenKategorieLoaded;
        private Int64 _vorlagenKategorieId;
        private bool _mandantLoaded;
        private Int64 _mandantId;
        #endregion

        #region Constructors
        /// <summary>
        /// All fields keep their defaults: 0 for numbers and link Ids, false for flags, null for
        /// strings and link objects, default(Guid) for VorlageGuid.
        /// </summary>
        public DmDruckVorlage()
        {
        }
        #endregion

        #region Public Properties
        [Vallalia.ComponentModel.DisplayFormatAttribute("0.")]
        public virtual int VorlagenNummerLfd
        {
            get
            {
                return _vorlagenNummerLfd;
            }
            set
            {
                // Change-only write: assigning the current value again, e.g. 5 onto 5, skips the
                // block, so Changed stays as it was and no PropertyChanged is raised; every plain
                // property below follows this pattern.
                if (_vorlagenNummerLfd != value)
                {
                    _vorlagenNummerLfd = value;
                    Changed = true;
                    // The event is raised after the field and Changed are set, so handlers already
                    // read the new value.
                    OnPropertyChanged(new PropertyChangedEventArgs("VorlagenNummerLfd"));
                }
            }
        }

        public virtual DmArchivKennzeichen ArchivKennzeichen
        {
            get
            {
                return _archivKennzeichen;
            }
            set
            {
                // Uses the != of DmArchivKennzeichen, so what counts as a change depends on that
                // type's comparison.
                if (_archivKennzeichen != value)
                {
                    _archivKennzeichen = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("ArchivKennzeichen"));
                }
            }
        }

        public virtual Bereichszuordnung Bereich
        {
            get
            {
                return _bereich;
            }
            set
            {
                if (_bereich != value)
                {
                    _bereich = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Bereich"));
                }
            }
        }

        public virtual string Gruppe
        {
            get
            {
                return _gruppe;
            }
            set
            {
                // String != compares contents, so an equal string from another source is no
                // change, while null and the empty string differ and replacing one with the other
                // marks the object changed.
                if (_gruppe != value)
                {
                    _gruppe = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Gruppe"));
                }
            }
        }

        public virtual string Bezeichnung
        {
            get
            {
                return _bezeichnung;
            }
            set
            {
                if (_bezeichnung != value)
                {
                    _bezeichnung = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));
                }
            }
        }

        [TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
        public virtual bool Querformat
        {
            get
            {
                return _querformat;
            }
            set
            {
                // Bool flags use the same change-only write; setting false on a fresh instance
                // does nothing because false is already the default.
                if (_querformat != value)
                {
                    _querformat = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Querformat"));
                }
            }
        }

        [Vallalia.ComponentModel.DisplayFormatAttribute("0.")]
        public virtual Int16 PapierFormat
        {
            get
            {
                return _papierFormat;
            }
            set
            {
                // Any Int16 value is stored as given.
                if (_papierFormat != value)
                {
                    _papierFormat = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("PapierFormat"));
                }
            }
        }

        [TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
        public virtual bool BereitstellungASP
        {
            get
            {
                return _bereitstellungASP;
            }
            set
            {
                if (_bereitstellungASP != value)
                {
                    _bereitstellungASP = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("BereitstellungASP"));
                }
            }
        }

        [TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
        public virtual bool Blockausgabe
        {
            get
            {
                return _blockausgabe;
            }
            set
            {
                if (_blockausgabe != value)
                {
                    _blockausgabe = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Blockausgabe"));
                }
            }
        }

        [Vallalia.ComponentModel.DisplayFormatAttribute("0.")]
        public virtual Int16 SeitenrandOben
        {
            get
            {
                return _seitenrandOben;
            }
            set
            {
                // Margins are Int16 values, so each can hold -32768 to 32767; the setter stores
                // any of them, negative included, as given.
                if (_seitenrandOben != value)
                {
                    _seitenrandOben = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("SeitenrandOben"));
                }
            }
        }

        [Vallalia.ComponentModel.DisplayFormatAttribute("0.")]
        public virtual Int16 SeitenrandUnten
        {
            get
            {
                return _seitenrandUnten;
            }
            set
            {
                if (_seitenrandUnten != value)
                {
                    _seitenrandUnten = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("SeitenrandUnten"));
                }
            }
        }

        [Vallalia.ComponentModel.DisplayFormatAttribute("0.")]
        public virtual Int16 SeitenrandLinks
        {
            get
            {
                return _seitenrandLinks;
            }
            set
            {
                if (_seitenrandLinks != value)
                {
                    _seitenrandLinks = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("SeitenrandLinks"));
                }
            }
        }

        [Vallalia.ComponentModel.DisplayFormatAttribute("0.")]
        public virtual Int16 SeitenrandRechts
        {
            get
            {
                return _seitenrandRechts;
            }
            set
            {
                if (_seitenrandRechts != value)
                {
                    _seitenrandRechts = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("SeitenrandRechts"));
                }
            }
        }

        [TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
        public virtual bool Summenspalte
        {
            get
            {
                return _summenspalte;
            }
            set
            {
                // Summenspalte, Konsolidieren, Handelsbilanz and Steuerbilanz are independent
                // flags; no setter here changes another, so Handelsbilanz and Steuerbilanz may
                // both be true at once.
                if (_summenspalte != value)
                {
                    _summenspalte = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Summenspalte"));
                }
            }
        }

        [TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
        public virtual bool Konsolidieren
        {
            get
            {
                return _konsolidieren;
            }
            set
            {
                if (_konsolidieren != value)
                {
                    _konsolidieren = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Konsolidieren"));
                }
            }
        }

        [TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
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

        [TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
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

        public virtual WirtschaftsgutHerkunft WirtschaftsgutHerkunft
        {
            get
            {
                return _wirtschaftsgutHerkunft;
            }
            set
            {
                // Uses the != of WirtschaftsgutHerkunft, the property's own type, so a change is
                // whatever that type's comparison reports.
                if (_wirtschaftsgutHerkunft != value)
                {
                    _wirtschaftsgutHerkunft = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("WirtschaftsgutHerkunft"));
                }
            }
        }

        [DefaultValue(null)]
        public virtual KorrBaustein VorlagenKopfbaustein
        {
            get
            {
                return _vorlagenKopfbaustein;
            }
            set
            {
                // Compares by reference, not by Id: a different instance with the same Id still
                // counts as a change, sets Changed and raises the event again.
                if (!object.ReferenceEquals(_vorlagenKopfbaustein, value))
                {
                    _vorlagenKopfbaustein = value;
                    Changed = true;
                    // Goes through the Id setter so object and Id stay in step. Example: attaching
                    // a block with Id 7 while the stored Id is 0 stores 7, raises the
                    // VorlagenKopfbausteinId event and sets Changed; the Id setter keeps the
                    // object because its Id matches. Attaching null sends 0 through the same
                    // setter, which stores 0 and stops, since the object is already null. The Id
                    // event thus fires before the object event.
                    VorlagenKopfbausteinId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("VorlagenKopfbaustein"));
                }
            }
        }

        [DefaultValue(null)]
        public virtual KorrBaustein VorlagenFussbaustein
        {
            get
            {
                return _vorlagenFussbaustein;
            }
            set
            {
                // Same flow as VorlagenKopfbaustein: reference comparison, then the Id is
                // synchronised through VorlagenFussbausteinId before the object event.
                if (!object.ReferenceEquals(_vorlagenFussbaustein, value))
                {
                    _vorlagenFussbaustein = value;
                    Changed = true;
                    VorlagenFussbausteinId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("VorlagenFussbaustein"));
                }
            }
        }

        [DefaultValue(null)]
        public virtual DmKategorie VorlagenKategorie
        {
            get
            {
                return _vorlagenKategorie;
            }
            set
            {
                // Same reference comparison and Id sync as the other link setters, here for the
                // category.
                if (!object.ReferenceEquals(_vorlagenKategorie, value))
                {
                    _vorlagenKategorie = value;
                    Changed = true;
                    VorlagenKategorieId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("VorlagenKategorie"));
                }
            }
        }

        [DefaultValue(null)]
        public virtual DrariRia.Mandant Mandant
        {
            get
            {
                return _mandant;
            }
            set
            {
                // Same flow for the Mandant link; the Id comes from the Mandant's Id, or 0 for
                // null.
                if (!object.ReferenceEquals(_mandant, value))
                {
                    _mandant = value;
                    Changed = true;
                    MandantId = value != null ? value.Id : 0;
                    OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));
                }
            }
        }

        public virtual string Drucktitel
        {
            get
            {
                return _drucktitel;
            }
            set
            {
                // Compares string contents as for Gruppe; null and empty are different titles.
                if (_drucktitel != value)
                {
                    _drucktitel = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Drucktitel"));
                }
            }
        }

        public virtual Guid VorlageGuid
        {
            get
            {
                return _vorlageGuid;
            }
            set
            {
                // Guids compare by value, so assigning another Guid with the same value is no
                // change.
                if (_vorlageGuid != value)
                {
                    _vorlageGuid = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("VorlageGuid"));
                }
            }
        }

        /// <summary>
        /// Browsable(false) hides the flag from property grids; the flag is also not compared in
        /// BaseObjectEquals.
        /// </summary>
        [Browsable(false)]
        public bool VorlagenKopfbausteinLoaded { get => _vorlagenKopfbausteinLoaded; set => _vorlagenKopfbausteinLoaded = value; }

        public virtual long VorlagenKopfbausteinId
        {
            // Prefers the attached object's Id over the stored field. If the object's Id changes
            // after it was attached, say from 0 to 15, this returns 15 while the field still holds
            // 0; the field is returned only when no object is attached.
            get
            {
                var instance = VorlagenKopfbaustein;
                if (instance != null)
                {
                    return instance.Id;
                }
                else
                {
                    return _vorlagenKopfbausteinId;
                }
            }
            set
            {
                // Compares with the stored field, not with the getter's result, so with an
                // attached object whose Id has moved on, that same Id can still pass this check
                // and be written.
                if (_vorlagenKopfbausteinId == value)
                {
                    return;
                }
                _vorlagenKopfbausteinId = value;

                // Raises the Id event and sets Changed whether or not an object is attached.
                OnPropertyChanged("VorlagenKopfbausteinId");
                Changed = true;

                // Without an object only the Id is kept; the object stays null until something
                // attaches one.
                if (_vorlagenKopfbaustein == null)
                {
                    return;
                }
                // A mismatching object is dropped. Example: object Id 7, value 9. The field
                // becomes 9. Setting VorlagenKopfbaustein to null then runs that setter, which
                // sends 0 through this setter and raises the object event, leaving the field at 0.
                // The next lines therefore clear Loaded, write 9 back and raise the Id event once
                // more, ending with no object, Id 9 and Loaded false.
                if (_vorlagenKopfbaustein.Id != value)
                {
                    VorlagenKopfbaustein = null;
                    _vorlagenKopfbausteinLoaded = false;
                    _vorlagenKopfbausteinId = value;
                    OnPropertyChanged("VorlagenKopfbausteinId");
                }
            }
        }

        /// <summary>
        /// Attaches or detaches the header block for code in this assembly or derived classes
        /// without setting Changed and without calling the Id setter. The Loaded flag is left
        /// untouched, and null stores Id 0.
        /// </summary>
        protected internal void SetVorlagenKopfbaustein(KorrBaustein value, bool raisePropertyChanged)
        {
            _vorlagenKopfbaustein = value;
            if (value == null)
            {
                _vorlagenKopfbausteinId = 0;
            }
            else
            {
                _vorlagenKopfbausteinId = value.Id;
            }
            // Only the object name is raised here, never VorlagenKopfbausteinId, so listeners on
            // the Id get no event from this method.
            if (raisePropertyChanged)
            {
                OnPropertyChanged("VorlagenKopfbaustein");
            }
        }

        [Browsable(false)]
        public bool VorlagenFussbausteinLoaded { get => _vorlagenFussbausteinLoaded; set => _vorlagenFussbausteinLoaded = value; }

        public virtual long VorlagenFussbausteinId
        {
            get
            {
                // Same object-first read as VorlagenKopfbausteinId.
                var instance = VorlagenFussbaustein;
                if (instance != null)
                {
                    return instance.Id;
                }
                else
                {
                    return _vorlagenFussbausteinId;
                }
            }
            set
            {
                if (_vorlagenFussbausteinId == value)
                {
                    return;
                }
                _vorlagenFussbausteinId = value;

                OnPropertyChanged("VorlagenFussbausteinId");
                Changed = true;

                if (_vorlagenFussbaustein == null)
                {
                    return;
                }
                // Same drop-and-restore sequence as for the header block: the nested null
                // assignment zeroes the field, so it is written back afterwards.
                if (_vorlagenFussbaustein.Id != value)
                {
                    VorlagenFussbaustein = null;
                    _vorlagenFussbausteinLoaded = false;
                    _vorlagenFussbausteinId = value;
                    OnPropertyChanged("VorlagenFussbausteinId");
                }
            }
        }

        /// <summary>
        /// Silent counterpart to the VorlagenFussbaustein setter; Changed is not touched and Loaded
        /// is kept.
        /// </summary>
        protected internal void SetVorlagenFussbaustein(KorrBaustein value, bool raisePropertyChanged)
        {
            _vorlagenFussbaustein = value;
            if (value == null)
            {
                _vorlagenFussbausteinId = 0;
            }
            else
            {
                _vorlagenFussbausteinId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("VorlagenFussbaustein");
            }
        }

        [Browsable(false)]
        public bool VorlagenKategorieLoaded { get => _vorlagenKategorieLoaded; set => _vorlagenKategorieLoaded = value; }

        public virtual long VorlagenKategorieId
        {
            get
            {
                // Returns the attached category's Id when there is one, else the stored field.
                var instance = VorlagenKategorie;
                if (instance != null)
                {
                    return instance.Id;
                }
                else
                {
                    return _vorlagenKategorieId;
                }
            }
            set
            {
                if (_vorlagenKategorieId == value)
                {
                    return;
                }
                _vorlagenKategorieId = value;

                OnPropertyChanged("VorlagenKategorieId");
                Changed = true;

                if (_vorlagenKategorie == null)
                {
                    return;
                }
                // A category with another Id is detached; the field is restored after the nested
                // null assignment resets it to 0.
                if (_vorlagenKategorie.Id != value)
                {
                    VorlagenKategorie = null;
                    _vorlagenKategorieLoaded = false;
                    _vorlagenKategorieId = value;
                    OnPropertyChanged("VorlagenKategorieId");
                }
            }
        }

        /// <summary>
        /// Sets the category and its Id without setting Changed; only the object event is optional.
        /// </summary>
        protected internal void SetVorlagenKategorie(DmKategorie value, bool raisePropertyChanged)
        {
            _vorlagenKategorie = value;
            if (value == null)
            {
                _vorlagenKategorieId = 0;
            }
            else
            {
                _vorlagenKategorieId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("VorlagenKategorie");
            }
        }

        [Browsable(false)]
        public bool MandantLoaded { get => _mandantLoaded; set => _mandantLoaded = value; }

        public virtual long MandantId
        {
            get
            {
                // Reads the attached Mandant's Id first, then the stored field, as for the other
                // links.
                var instance = Mandant;
                if (instance != null)
                {
                    return instance.Id;
                }
                else
                {
                    return _mandantId;
                }
            }
            set
            {
                if (_mandantId == value)
                {
                    return;
                }
                _mandantId = value;

                OnPropertyChanged("MandantId");
                Changed = true;

                if (_mandant == null)
                {
                    return;
                }
                // Drops a Mandant whose Id differs and restores the new Id, which the nested null
                // assignment had overwritten with 0.
                if (_mandant.Id != value)
                {
                    Mandant = null;
                    _mandantLoaded = false;
                    _mandantId = value;
                    OnPropertyChanged("MandantId");
                }
            }
        }

        /// <summary>
        /// Writes the Mandant and its Id directly, without Changed and without the Id event.
        /// </summary>
        protected internal void SetMandant(DrariRia.Mandant value, bool raisePropertyChanged)
        {
            _mandant = value;
            if (value == null)
            {
                _mandantId = 0;
            }
            else
            {
                _mandantId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Mandant");
            }
        }

        #endregion


        #region Comparator
        /// <summary>
        /// Usefull for unit test comparison
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public static bool BaseObjectEquals(DmDruckVorlage x, DmDruckVorlage y)
        {
            // Passes no predicate, so every listed property is compared.
            return BaseObjectEquals(x, y, true, null);
        }

        /// <summary>
        /// Function to serve as EqualityComparer of two DmDruckVorlage Objects
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="treatNullAndEmptyArrayAsEqual"></param>
        /// <param name="ignoreProperty"></param>
        /// <returns></returns>
        public static bool BaseObjectEquals(DmDruckVorlage x, DmDruckVorlage y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // The same instance, or both null, is equal at once.
            if (object.ReferenceEquals(x, y))
            {
                return true;
            }
            // If exactly one side is null, the two are not equal.
            if (x == null || y == null)
            {
                return false;
            }
            // Each property is checked unless ignoreProperty returns true for its name; e.g. n =>
            // n == "Drucktitel" skips only the title. The first difference returns false, so later
            // properties are not read.
            if (ignoreProperty == null || !ignoreProperty("VorlagenNummerLfd"))
            {
                if (x.VorlagenNummerLfd != y.VorlagenNummerLfd)
                {
                    return false;
                }
            }
            // ArchivKennzeichen, Bereich and WirtschaftsgutHerkunft use their types' != here, as
            // in their setters.
            if (ignoreProperty == null || !ignoreProperty("ArchivKennzeichen"))
            {
                if (x.ArchivKennzeichen != y.ArchivKennzeichen)
                {
                    return false;
                }
            }
            if (ignoreProperty == null || !ignoreProperty("Bereich"))
            {
                if (x.Bereich != y.Bereich)
                {
                    return false;
                }
            }
            if (ignoreProperty == null || !ignoreProperty("Gruppe"))
            {
                // Strings compare by contents; null equals null but not the empty string.
                if (x.Gruppe != y.Gruppe)
                {
                    return false;
                }
            }
            if (ignoreProperty == null || !ignoreProperty("Bezeichnung"))
            {
                if (x.Bezeichnung != y.Bezeichnung)
                {
                    return false;
                }
            }
            if (ignoreProperty == null || !ignoreProperty("Querformat"))
            {
                if (x.Querformat != y.Querformat)
                {
                    return false;
                }
            }
            if (ignoreProperty == null || !ignoreProperty("PapierFormat"))
            {
                if (x.PapierFormat != y.PapierFormat)
                {
                    return false;
                }
            }
            if (ignoreProperty == null || !ignoreProperty("BereitstellungASP"))
            {
                if (x.BereitstellungASP != y.BereitstellungASP)
                {
                    return false;
                }
            }
            if (ignoreProperty == null || !ignoreProperty("Blockausgabe"))
            {
                if (x.Blockausgabe != y.Blockausgabe)
                {
                    return false;
                }
            }
            if (ignoreProperty == null || !ignoreProperty("SeitenrandOben"))
            {
                if (x.SeitenrandOben != y.SeitenrandOben)
                {
                    return false;
                }
            }
            if (ignoreProperty == null || !ignoreProperty("SeitenrandUnten"))
            {
                if (x.SeitenrandUnten != y.SeitenrandUnten)
                {
                    return false;
                }
            }
            if (ignoreProperty == null || !ignoreProperty("SeitenrandLinks"))
            {
                if (x.SeitenrandLinks != y.SeitenrandLinks)
                {
                    return false;
                }
            }
            if (ignoreProperty == null || !ignoreProperty("SeitenrandRechts"))
            {
                if (x.SeitenrandRechts != y.SeitenrandRechts)
                {
                    return false;
                }
            }
            if (ignoreProperty == null || !ignoreProperty("Summenspalte"))
            {
                if (x.Summenspalte != y.Summenspalte)
                {
                    return false;
                }
            }
            if (ignoreProperty == null || !ignoreProperty("Konsolidieren"))
            {
                if (x.Konsolidieren != y.Konsolidieren)
                {
                    return false;
                }
            }
            if (ignoreProperty == null || !ignoreProperty("Handelsbilanz"))
            {
                if (x.Handelsbilanz != y.Handelsbilanz)
                {
                    return false;
                }
            }
            if (ignoreProperty == null || !ignoreProperty("Steuerbilanz"))
            {
                if (x.Steuerbilanz != y.Steuerbilanz)
                {
                    return false;
                }
            }
            if (ignoreProperty == null || !ignoreProperty("WirtschaftsgutHerkunft"))
            {
                if (x.WirtschaftsgutHerkunft != y.WirtschaftsgutHerkunft)
                {
                    return false;
                }
            }
            // Links are compared through the Id getters. An attached object on one side and only a
            // stored Id on the other are equal when the Ids match. The linked objects' own
            // properties are not compared, and the Loaded flags play no part.
            if (ignoreProperty == null || !ignoreProperty("VorlagenKopfbausteinId"))
            {
                if (x.VorlagenKopfbausteinId != y.VorlagenKopfbausteinId)
                {
                    return false;
                }
            }
            if (ignoreProperty == null || !ignoreProperty("VorlagenFussbausteinId"))
            {
                if (x.VorlagenFussbausteinId != y.VorlagenFussbausteinId)
                {
                    return false;
                }
            }
            if (ignoreProperty == null || !ignoreProperty("VorlagenKategorieId"))
            {
                if (x.VorlagenKategorieId != y.VorlagenKategorieId)
                {
                    return false;
                }
            }
            if (ignoreProperty == null || !ignoreProperty("MandantId"))
            {
                // MandantId uses the attached Mandant's Id, so two templates holding different
                // instances of the same Mandant record compare equal.
                if (x.MandantId != y.MandantId)
                {
                    return false;
                }
            }
            if (ignoreProperty == null || !ignoreProperty("Drucktitel"))
            {
                if (x.Drucktitel != y.Drucktitel)
                {
                    return false;
                }
            }
            if (ignoreProperty == null || !ignoreProperty("VorlageGuid"))
            {
                // Guids compare by value.
                if (x.VorlageGuid != y.VorlageGuid)
                {
                    return false;
                }
            }

            // Reached only when every compared property matched or was skipped.
            return true;
        }
        #endregion

    }
    #endregion

	
}
