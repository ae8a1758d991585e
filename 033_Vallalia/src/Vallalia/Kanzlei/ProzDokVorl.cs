/*
 * Represents one persisted document-template record of three Guid and three string properties on
 * BaseObject, marked with the ArchivStammsatz attribute. Each setter writes its field, sets
 * Changed and raises OnPropertyChanged only when the value differs. The static BaseObjectEquals
 * overloads compare two records property by property, with an optional predicate that skips
 * properties by name.
 */
using System;
using Vallalia;
using Vallalia.Common;
using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Implementationsklasse für die Dokumentvorlagen des Easyworkflows.
    /// </summary>
    [global::System.Serializable]
    [ArchivStammsatz]
    public class ProzDokVorl : BaseObject
    {
        private System.Guid _vorlagenGuid;
        private System.Guid _dokumentGuid;
        private string _gruppe;
        private System.Guid _gruppenGuid;
        private string _dateiname;
        private string _bezeichnung;

        public ProzDokVorl() 
        { 

        }

        [Required(true)]
        public virtual System.Guid VorlagenGuid
        {
            get 
            { 
                return _vorlagenGuid;
            }
            set
            {
                // Guid comparison is by value, so reassigning the current Guid leaves Changed as
                // it was and raises nothing.
                if (_vorlagenGuid != value)
                {
                    _vorlagenGuid = value;
                    this.Changed = true;
                    this.OnPropertyChanged("VorlagenGuid");
                }
            }
        }

        [Required(true)]
        public virtual System.Guid DokumentGuid
        {
            get 
            { 
                return _dokumentGuid;
            }
            set
            {
                if (_dokumentGuid != value)
                {
                    _dokumentGuid = value;
                    this.Changed = true;
                    this.OnPropertyChanged("DokumentGuid");
                }
            }
        }

        /// <summary>
        /// Gruppe and GruppenGuid are separate fields that no code here keeps in step; setting one
        /// leaves the other unchanged.
        /// </summary>
        [Required(true)]
        public virtual string Gruppe
        {
            get 
            { 
                return _gruppe;
            }
            set
            {
                // String != compares content ordinally and treats null and an empty string as
                // different, so switching between them marks the record changed.
                if (_gruppe != value)
                {
                    _gruppe = value;
                    this.Changed = true;
                    this.OnPropertyChanged("Gruppe");
                }
            }
        }

        public virtual System.Guid GruppenGuid
        {
            get 
            { 
                return _gruppenGuid;
            }
            set
            {
                if (_gruppenGuid != value)
                {
                    _gruppenGuid = value;
                    this.Changed = true;
                    this.OnPropertyChanged("GruppenGuid");
                }
            }
        }

        [Required(true)]
        public virtual string Dateiname
        {
            get 
            { 
                return _dateiname;
            }
            set
            {
                if (_dateiname != value)
                {
                    _dateiname = value;
                    this.Changed = true;
                    this.OnPropertyChanged("Dateiname");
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
                if (_bezeichnung != value)
                {
                    _bezeichnung = value;
                    this.Changed = true;
                    this.OnPropertyChanged("Bezeichnung");
                }
            }
        }

        /// <summary>
        /// Shortcut that passes treatNullAndEmptyArrayAsEqual as true and ignores no property.
        /// </summary>
        public static bool BaseObjectEquals(ProzDokVorl x, ProzDokVorl y)
        {
            return BaseObjectEquals(x, y, true, null);
        }

        public static bool BaseObjectEquals(ProzDokVorl x, ProzDokVorl y, bool treatNullAndEmptyArrayAsEqual, 
                                            global::System.Predicate<string> ignoreProperty = null)
        {
            // The same instance, or two nulls, is equal; exactly one null is unequal.
            if (object.ReferenceEquals(x, y)) return true;
            if (x == null || y == null) return false;
            // Compares all six properties in declaration order and stops at the first mismatch; a
            // property is skipped when ignoreProperty returns true for its exact name, e.g. n => n
            // == "Dateiname" makes two templates that differ only in Dateiname equal.
            return (((ignoreProperty != null && ignoreProperty("VorlagenGuid")) || x.VorlagenGuid == y.VorlagenGuid) &&
                    ((ignoreProperty != null && ignoreProperty("DokumentGuid")) || x.DokumentGuid == y.DokumentGuid) &&
                    ((ignoreProperty != null && ignoreProperty("Gruppe")) || x.Gruppe == y.Gruppe) &&
                    ((ignoreProperty != null && ignoreProperty("GruppenGuid")) || x.GruppenGuid == y.GruppenGuid) &&
                    ((ignoreProperty != null && ignoreProperty("Dateiname")) || x.Dateiname == y.Dateiname) &&
                    ((ignoreProperty != null && ignoreProperty("Bezeichnung")) || x.Bezeichnung == y.Bezeichnung));
        }
    }
}
