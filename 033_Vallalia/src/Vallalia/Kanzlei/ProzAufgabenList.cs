/*
 * Represents one persisted task-list definition on top of BaseObject. Each mapped property setter
 * writes its field, sets Changed and raises OnPropertyChanged only when the new value differs, so
 * reassigning an equal value leaves the object unchanged. The one object reference, ArchivAufgabe,
 * points to another ProzAufgabenList and is kept in step with the numeric ArchivAufgabeId:
 * assigning the reference pushes its Id into the id, and setting an id that disagrees with a held
 * reference drops that reference. SetArchivAufgabe writes both without touching Changed, and the
 * static BaseObjectEquals overloads compare two instances property by property, seeing the
 * reference only through its id.
 */
using System;
using System.ComponentModel;
using Vallalia;
using Vallalia.Common;
using Vallalia.ComponentModel;
using Vallalia.ApplicationServices;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Implementationsklasse für die Geschäftsobjektdefinition der Aufgabenlistendefinition
    /// im Kanzleiauswertungsbereich.
    /// </summary>
    [global::System.Serializable]
    public class ProzAufgabenList : BaseObject
    {
        private System.Guid _aufgabenGuid;
        /// <summary>
        /// Held reference to another instance of this class; while it is set, the ArchivAufgabeId
        /// getter reports its Id instead of _archivAufgabeId.
        /// </summary>
        private ProzAufgabenList _archivAufgabe;
        /// <summary>
        /// Written by its own property and cleared by the ArchivAufgabeId setter when that setter
        /// drops a reference whose Id no longer matches; SetArchivAufgabe leaves it alone.
        /// </summary>
        private bool _archivAufgabeLoaded;
        /// <summary>
        /// Stored id, returned only while no reference is held; the ArchivAufgabe setter and
        /// SetArchivAufgabe both write 0 here for a null reference.
        /// </summary>
        private long _archivAufgabeId;
        private System.Guid _kategorieGuid;
        private short _aufgabenTyp;
        private string _bezeichnung;
        private string _wertespalten;
        private string _wertespalteGruppen;
        private bool _checkStatusHidden;
        private int _pseudoMandant;
        private bool _zuordnungArchiv;
        private string _gruppe;

        public ProzAufgabenList() 
        { 

        }

        [Required(true)]
        public virtual System.Guid AufgabenGuid
        {
            get 
            { 
                return _aufgabenGuid;
            }
            set
            {
                // Guid comparison is by value, so assigning a Guid equal to the current one
                // neither sets Changed nor raises an event.
                if (_aufgabenGuid != value)
                {
                    _aufgabenGuid = value;
                    this.Changed = true;
                    this.OnPropertyChanged("AufgabenGuid");
                }
            }
        }

        [OnReferredDeleted(DeleteReferrerAction.SetNull)]
        [DefaultValue(null)]
        public virtual ProzAufgabenList ArchivAufgabe
        {
            get { return _archivAufgabe; }
            set
            {
                // Compared by reference, so assigning a different instance that carries the same
                // Id still counts as a change and raises both events.
                if (!object.ReferenceEquals(_archivAufgabe, value))
                {
                    _archivAufgabe = value;
                    this.Changed = true;
                    // The reference is stored before the id is pushed, so the ArchivAufgabeId
                    // setter finds a reference whose Id matches and keeps it; e.g. assigning an
                    // object with Id 5 sets the id to 5, and assigning null sets it to 0.
                    this.ArchivAufgabeId = value?.Id ?? 0;
                    this.OnPropertyChanged("ArchivAufgabe");
                }
            }
        }

        public virtual System.Guid KategorieGuid
        {
            get 
            { 
                return _kategorieGuid;
            }
            set
            {
                if (_kategorieGuid != value)
                {
                    _kategorieGuid = value;
                    this.Changed = true;
                    this.OnPropertyChanged("KategorieGuid");
                }
            }
        }

        [Required(true)]
        [DisplayFormat("0.")]
        public virtual short AufgabenTyp
        {
            get 
            { 
                return _aufgabenTyp;
            }
            set
            {
                if (_aufgabenTyp != value)
                {
                    _aufgabenTyp = value;
                    this.Changed = true;
                    this.OnPropertyChanged("AufgabenTyp");
                }
            }
        }

        [Required(true)]
        public virtual string Bezeichnung
        {
            get 
            { 
                return _bezeichnung;
            }
            set
            {
                // String != compares content ordinally, and null differs from an empty string, so
                // switching between the two marks the object changed.
                if (_bezeichnung != value)
                {
                    _bezeichnung = value;
                    this.Changed = true;
                    this.OnPropertyChanged("Bezeichnung");
                }
            }
        }

        public virtual string Wertespalten
        {
            get 
            { 
                return _wertespalten;
            }
            set
            {
                if (_wertespalten != value)
                {
                    _wertespalten = value;
                    this.Changed = true;
                    this.OnPropertyChanged("Wertespalten");
                }
            }
        }

        public virtual string WertespalteGruppen
        {
            get 
            { 
                return _wertespalteGruppen;
            }
            set
            {
                if (_wertespalteGruppen != value)
                {
                    _wertespalteGruppen = value;
                    this.Changed = true;
                    this.OnPropertyChanged("WertespalteGruppen");
                }
            }
        }

        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool CheckStatusHidden
        {
            get 
            { 
                return _checkStatusHidden;
            }
            set
            {
                if (_checkStatusHidden != value)
                {
                    _checkStatusHidden = value;
                    this.Changed = true;
                    this.OnPropertyChanged("CheckStatusHidden");
                }
            }
        }

        [DisplayFormat("0.")]
        public virtual int PseudoMandant
        {
            get 
            { 
                return _pseudoMandant;
            }
            set
            {
                if (_pseudoMandant != value)
                {
                    _pseudoMandant = value;
                    this.Changed = true;
                    this.OnPropertyChanged("PseudoMandant");
                }
            }
        }

        [TypeConverter(typeof(JaNeinConverter))]
        public virtual bool ZuordnungArchiv
        {
            get 
            { 
                return _zuordnungArchiv;
            }
            set
            {
                if (_zuordnungArchiv != value)
                {
                    _zuordnungArchiv = value;
                    this.Changed = true;
                    this.OnPropertyChanged("ZuordnungArchiv");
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
                if (_gruppe != value)
                {
                    _gruppe = value;
                    this.Changed = true;
                    this.OnPropertyChanged("Gruppe");
                }
            }
        }

        /// <summary>
        /// Hidden from property browsing by Browsable(false); unlike the mapped properties, its
        /// setter neither sets Changed nor raises an event.
        /// </summary>
        [Browsable(false)]
        public bool ArchivAufgabeLoaded
        {
            get { return _archivAufgabeLoaded; }
            set { _archivAufgabeLoaded = value; }
        }

        public virtual long ArchivAufgabeId
        {
            get
            {
                // With a reference held, the getter reports that reference's Id whatever the
                // stored number is; only without a reference does it return _archivAufgabeId.
                return this.ArchivAufgabe?.Id ?? _archivAufgabeId;
            }

            set
            {
                if (_archivAufgabeId != value)
                {
                    _archivAufgabeId = value;

                    this.OnPropertyChanged("ArchivAufgabeId");
                    this.Changed = true;
                    // A held reference whose Id differs from the new id no longer matches and is
                    // dropped; a matching one, as left by the ArchivAufgabe setter, stays.
                    if (_archivAufgabe != null && _archivAufgabe.Id != value)
                    {
                        // Clearing through the property re-enters this setter with 0, which
                        // overwrites the stored id, so the next two lines restore the requested
                        // value. Example: reference with Id 5, id set to 7: the field goes 7, then
                        // 0, then back to 7, ArchivAufgabeLoaded becomes false, and
                        // ArchivAufgabeId is announced three times.
                        this.ArchivAufgabe = null;
                        _archivAufgabeLoaded = false;
                        _archivAufgabeId = value; 
                        this.OnPropertyChanged("ArchivAufgabeId");
                    }
                }
            }
        }

       
        /// <summary>
        /// Writes the reference and its id straight to the fields, bypassing the setters: Changed
        /// is not touched, ArchivAufgabeLoaded keeps its value, no ArchivAufgabeId event is raised,
        /// and ArchivAufgabe is announced only when raisePropertyChanged is true.
        /// </summary>
        protected internal void SetArchivAufgabe(ProzAufgabenList value, bool raisePropertyChanged)
        {
            _archivAufgabe = value;
            if (value == null)
            {
                _archivAufgabeId = 0;
            }
            else
            {
                _archivAufgabeId = value.Id;
            }

            if (raisePropertyChanged)
            {
                this.OnPropertyChanged("ArchivAufgabe");
            }
        }

        /// <summary>
        /// Shortcut that passes treatNullAndEmptyArrayAsEqual as true and ignores no property.
        /// </summary>
        public static bool BaseObjectEquals(ProzAufgabenList x, ProzAufgabenList y)
        {
            return BaseObjectEquals(x, y, true, null);
        }

        public static bool BaseObjectEquals(ProzAufgabenList x, ProzAufgabenList y, bool treatNullAndEmptyArrayAsEqual, 
                                            global::System.Predicate<string> ignoreProperty = null)
        {
            // The same instance, or two nulls, is equal; exactly one null is unequal.
            if (object.ReferenceEquals(x, y)) return true;
            if (x == null || y == null) return false;
            // Each clause passes when ignoreProperty returns true for that name or the two values
            // match, and && stops at the first failing clause. ArchivAufgabe is compared through
            // the ArchivAufgabeId getter, so instances pointing at different objects with the same
            // Id are equal. Example: ignoreProperty = n => n == "Gruppe" makes instances that
            // differ only in Gruppe equal.
            return (((ignoreProperty != null && ignoreProperty("AufgabenGuid")) || x.AufgabenGuid == y.AufgabenGuid) &&
                    ((ignoreProperty != null && ignoreProperty("ArchivAufgabeId")) || x.ArchivAufgabeId == y.ArchivAufgabeId) &&
                    ((ignoreProperty != null && ignoreProperty("KategorieGuid")) || x.KategorieGuid == y.KategorieGuid) &&
                    ((ignoreProperty != null && ignoreProperty("AufgabenTyp")) || x.AufgabenTyp == y.AufgabenTyp) &&
                    ((ignoreProperty != null && ignoreProperty("Bezeichnung")) || x.Bezeichnung == y.Bezeichnung) &&
                    ((ignoreProperty != null && ignoreProperty("Wertespalten")) || x.Wertespalten == y.Wertespalten) &&
                    ((ignoreProperty != null && ignoreProperty("WertespalteGruppen")) || x.WertespalteGruppen == y.WertespalteGruppen) &&
                    ((ignoreProperty != null && ignoreProperty("CheckStatusHidden")) || x.CheckStatusHidden == y.CheckStatusHidden) &&
                    ((ignoreProperty != null && ignoreProperty("PseudoMandant")) || x.PseudoMandant == y.PseudoMandant) &&
                    ((ignoreProperty != null && ignoreProperty("ZuordnungArchiv")) || x.ZuordnungArchiv == y.ZuordnungArchiv) &&
                    ((ignoreProperty != null && ignoreProperty("Gruppe")) || x.Gruppe == y.Gruppe));
        }
    }
}
