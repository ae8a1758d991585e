/*
 * Holds eight change-tracked values of a BaseObject: MandantNr, PersonalNr, AuswertungTyp, Jahr,
 * Monat, Kennung, Bezeichnung and Beschreibung. Each setter writes its field only when the new
 * value differs, then sets Changed and raises PropertyChanged with the property's name. Assigning
 * an equal value therefore neither marks the object dirty nor notifies listeners. The two static
 * BaseObjectEquals overloads compare two instances property by property, and the longer one lets a
 * caller exclude properties by name through a predicate.
 */
using System;
using System.ComponentModel;
using System.Design;
using System.Drawing.Design;
using Vallalia.ComponentModel;
using DrariRia;
using System.Security.Principal;
using Vallalia.Authentication;
using Vallalia.Enums;
using Vallalia.ApplicationServices;
using Vallalia.Common;

namespace Vallalia.Kanzlei
{
    [PurgeHook("Vallalia.Kanzlei.ProzPluginPositionPurgeHook, Vallalia.DALC, Version=1.0.0.0, Culture=neutral, PublicKeyToken=3d2226e8d0d9d6a8")]
    [Serializable]
    public class ProzLohnPosition : BaseObject
    {

        private int _mandantNr;
        private int _personalNr;
        private string _auswertungTyp;
        private short _jahr;
        private short _monat;
        private System.Guid _kennung;
        private string _bezeichnung;
        private string _beschreibung;

        public ProzLohnPosition() { }

        [RequiredAttribute(true)]
        [DisplayFormat("0.")]
        public virtual int MandantNr
        {
            get
            {
                return _mandantNr;
            }
            set
            {
                // Every setter here uses the same guard. The field is written and Changed is set
                // before PropertyChanged fires, so a handler that reads the object already sees
                // the new value and the dirty flag.
                if ((this._mandantNr != value))
                {
                    _mandantNr = value;
                    this.Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("MandantNr"));
                }
            }
        }

        [RequiredAttribute(true)]
        [DisplayFormat("0.")]
        public virtual int PersonalNr
        {
            get
            {
                return _personalNr;
            }
            set
            {
                if ((this._personalNr != value))
                {
                    _personalNr = value;
                    this.Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PersonalNr"));
                }
            }
        }

        [RequiredAttribute(true)]
        public virtual string AuswertungTyp
        {
            get
            {
                return _auswertungTyp;
            }
            set
            {
                // String inequality compares contents, not references; null and an empty string
                // differ, so switching between them counts as a change.
                if ((this._auswertungTyp != value))
                {
                    _auswertungTyp = value;
                    this.Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AuswertungTyp"));
                }
            }
        }

        [RequiredAttribute(true)]
        [DisplayFormat("0.")]
        public virtual short Jahr
        {
            get
            {
                return _jahr;
            }
            set
            {
                if ((this._jahr != value))
                {
                    _jahr = value;
                    this.Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Jahr"));
                }
            }
        }

        [RequiredAttribute(true)]
        [DisplayFormat("0.")]
        public virtual short Monat
        {
            get
            {
                return _monat;
            }
            set
            {
                // No range check is made: any short, such as 0 or 13, is stored and marks the
                // object changed.
                if ((this._monat != value))
                {
                    _monat = value;
                    this.Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Monat"));
                }
            }
        }

        [RequiredAttribute(true)]
        public virtual System.Guid Kennung
        {
            get
            {
                return _kennung;
            }
            set
            {
                // Guid comparison is by value, so assigning a different Guid instance with the
                // same 16 bytes is not a change.
                if ((this._kennung != value))
                {
                    _kennung = value;
                    this.Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Kennung"));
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
                if ((this._bezeichnung != value))
                {
                    _bezeichnung = value;
                    this.Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Bezeichnung"));
                }
            }
        }

        public virtual string Beschreibung
        {
            get
            {
                return _beschreibung;
            }
            set
            {
                if ((this._beschreibung != value))
                {
                    _beschreibung = value;
                    this.Changed = true;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Beschreibung"));
                }
            }
        }

        public static bool BaseObjectEquals(ProzLohnPosition x, ProzLohnPosition y)
        {
            // Passes true for treatNullAndEmptyArrayAsEqual and no ignore predicate, so every
            // property takes part in the comparison.
            return BaseObjectEquals(x, y, true, null);
        }
        /// <summary>
        /// Each clause reads (predicate result ?? false) ? true : comparison, because ?? binds
        /// tighter than ?:. A property the predicate accepts counts as equal, and with a null
        /// predicate every property is compared. The clauses are joined with &amp;&amp;, so
        /// evaluation stops at the first differing property and the predicate is not called for
        /// later ones. For example, ignoring "Jahr" makes two positions that differ only in Jahr
        /// equal.
        /// </summary>
        public static bool BaseObjectEquals(ProzLohnPosition x, ProzLohnPosition y, bool treatNullAndEmptyArrayAsEqual, Predicate<String> ignoreProperty = null)
        {
            // The same reference, including two nulls, is equal without calling the predicate.
            if (object.ReferenceEquals(x, y)) return true;
            // Exactly one null argument makes the pair unequal.
            if (x == null || y == null) return false;
            return
                (ignoreProperty?.Invoke("MandantNr") ?? false ? true : x.MandantNr == y.MandantNr) &&
                (ignoreProperty?.Invoke("PersonalNr") ?? false ? true : x.PersonalNr == y.PersonalNr) &&
                (ignoreProperty?.Invoke("AuswertungTyp") ?? false ? true : x.AuswertungTyp == y.AuswertungTyp) &&
                (ignoreProperty?.Invoke("Jahr") ?? false ? true : x.Jahr == y.Jahr) &&
                (ignoreProperty?.Invoke("Monat") ?? false ? true : x.Monat == y.Monat) &&
                (ignoreProperty?.Invoke("Kennung") ?? false ? true : x.Kennung == y.Kennung) &&
                (ignoreProperty?.Invoke("Bezeichnung") ?? false ? true : x.Bezeichnung == y.Bezeichnung) &&
                (ignoreProperty?.Invoke("Beschreibung") ?? false ? true : x.Beschreibung == y.Beschreibung);
        }
    }
}
