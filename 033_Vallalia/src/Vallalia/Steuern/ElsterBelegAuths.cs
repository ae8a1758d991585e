/*
 * Holds one Sachbearbeiter's credentials for requesting and fetching receipts: signature type and
 * name, retrieval code, password and a Vollmachtsdatenbank flag. Each setter writes its field only
 * when the value differs, then sets Changed and raises PropertyChanged. The linked Sachbearbeiter
 * is kept twice, as an object reference and as its numeric key. The Sachbearbeiter setter, the
 * SachbearbeiterId setter and SetSachbearbeiter keep these two in step. BaseObjectEquals compares
 * two instances value by value, using the key rather than the referenced object.
 */
using System; using System.Collections.Generic; using System.Linq; using System.Text; using System.ComponentModel; using System.Runtime.Serialization; using Vallalia.ComponentModel;using DrariRia;

namespace Vallalia.Steuern
{
    /// <summary>
    /// Zugangsdaten eines Sachbearbeiters für Beleganforderung und -abholung, speziell Signatur, Abrufcode, Passwort.
    /// </summary>
    [Serializable()]
    public class ElsterBelegAuths: BaseObject
    {
        /// <summary>
        /// Leaves every field at its default: a null reference and null strings, key 0, SignaturArt
        /// at its type's default, and both flags false.
        /// </summary>
        public ElsterBelegAuths()
        {
        }

        /// <summary>
        /// Referenced Sachbearbeiter, paired with _sachbearbeiterId. The SachbearbeiterId getter
        /// falls back to that key whenever this reference is null.
        /// </summary>
        private DrariRia.SbBase _sachbearbeiter;

        /// <summary>
        /// verknüpfter Sachbearbeiter
        /// </summary>
        [Vallalia.ComponentModel.Required(true)]
        [Vallalia.ComponentModel.OnReferredDeleted(DeleteReferrerAction.Cascade)]
        [DefaultValue((string)null)]
        public virtual DrariRia.SbBase Sachbearbeiter
        {
            get
            {
                return _sachbearbeiter;
            }
            set
            {
                // Compared by reference, so assigning a different instance with the same Id still
                // counts as a change and sets Changed.
                if (!object.ReferenceEquals(_sachbearbeiter, value))
                {
                    _sachbearbeiter = value;
                    Changed = true;
                    // Goes through the SachbearbeiterId setter, so the key follows the reference
                    // (null gives 0). If the key actually changes, the SachbearbeiterId event
                    // fires before the Sachbearbeiter event below. Because _sachbearbeiter already
                    // holds value, that setter's reset branch does not run.
                    SachbearbeiterId = value == null ? 0 : value.Id;
                    OnPropertyChanged(new PropertyChangedEventArgs("Sachbearbeiter"));
                }
            }
        }

        private SignaturTyp _signaturArt;

        /// <summary>
        /// Art der Signatur (siehe außerdem Passwort)
        /// </summary>
        [Vallalia.ComponentModel.Required(true)]
        public virtual SignaturTyp SignaturArt
        {
            get
            {
                return _signaturArt;
            }
            set
            {
                // A SignaturArt change alone never touches the credential strings; they are
                // independent fields.
                if (_signaturArt != value)
                {
                    _signaturArt = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("SignaturArt"));
                }
            }
        }

        private string _signaturName;

        /// <summary>
        /// \~german
        /// Name der Signatur (siehe außerdem Passwort)
        /// \~english
        /// Name der Signatur (siehe außerdem Passwort)
        /// </summary>
        [Vallalia.ComponentModel.Required(true)]
        public virtual string SignaturName
        {
            get
            {
                return _signaturName;
            }
            set
            {
                // String != compares by ordinal value, so null to empty, or a change of letter
                // case, counts as a change.
                if (_signaturName != value)
                {
                    _signaturName = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("SignaturName"));
                }
            }
        }

        private string _abrufCode;

        /// <summary>
        /// \~german
        /// Abrufcode für Steuerbelege
        /// 
        /// \~english
        /// Abrufcode für Steuerbelege
        /// </summary>
        public virtual string AbrufCode
        {
            get
            {
                return _abrufCode;
            }
            set
            {
                if (_abrufCode != value)
                {
                    _abrufCode = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("AbrufCode"));
                }
            }
        }

        private string _passwort;

        /// <summary>
        /// \~german
        /// Authentifizierung/Signatur für Beleganforderung/Belegabholung
        /// 
        /// \~english
        /// Authentifizierung/Signatur für Beleganforderung/Belegabholung
        /// </summary>
        public virtual string Passwort
        {
            get
            {
                return _passwort;
            }
            set
            {
                if (_passwort != value)
                {
                    _passwort = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("Passwort"));
                }
            }
        }

        /// <summary>
        /// Plain yes/no flag; its converter affects only how it is shown and parsed, not the stored
        /// bool.
        /// </summary>
        private bool _vollmachtsDatenbank;

        /// <summary>
        /// \~german
        /// Kennzeichen Vollmachtsdatenbank
        /// 
        /// \~english
        /// Kennzeichen Vollmachtsdatenbank
        /// </summary>
        [Vallalia.ComponentModel.Required(true)]
        [TypeConverter(typeof(Vallalia.ComponentModel.JaNeinConverter))]
        public virtual bool VollmachtsDatenbank
        {
            get
            {
                return _vollmachtsDatenbank;
            }
            set
            {
                if (_vollmachtsDatenbank != value)
                {
                    _vollmachtsDatenbank = value;
                    Changed = true;
                    OnPropertyChanged(new PropertyChangedEventArgs("VollmachtsDatenbank"));
                }
            }
        }

        /// <summary>
        /// Written only through its property or cleared by the SachbearbeiterId setter;
        /// SetSachbearbeiter and the Sachbearbeiter setter leave it as it is.
        /// </summary>
        private bool _sachbearbeiterLoaded = false;

        /// <summary ><remarks>Gibt an, ob der Sachbearbeiter bereits geladen wurde.</remarks></summary>
        [Browsable(false)]
        public bool SachbearbeiterLoaded
        {
            get
            {
                return _sachbearbeiterLoaded;
            }
            set
            {
                _sachbearbeiterLoaded = value;
            }
        }
        


        /// <summary>
        /// Stored key of the Sachbearbeiter. It is what the getter returns only while
        /// _sachbearbeiter is null.
        /// </summary>
        private long _sachbearbeiterId;

        /// <summary ><remarks>Schlüssel des verknüpften Sachbearbeiters.</remarks></summary>
        
        public virtual long SachbearbeiterId
        {
            get
            {
                // With a reference present, its Id wins. Otherwise the stored key is returned, or
                // 0 if none was ever set.
                return Sachbearbeiter?.Id ?? _sachbearbeiterId;
            }
            set
            {
                // Compares the stored field, not the getter; an unchanged key returns with no
                // event and no Changed.
                if (_sachbearbeiterId == value)
                {
                    return;
                }
                _sachbearbeiterId = value;
                // Unlike the other setters, this raises the event before setting Changed, so
                // handlers may still see the earlier Changed value.
                OnPropertyChanged("SachbearbeiterId");
                Changed = true;
                // A key that no longer matches the current reference drops the reference and
                // clears SachbearbeiterLoaded, leaving only the new key.
                if (_sachbearbeiter != null && _sachbearbeiter.Id != value)
                {
                    // The Sachbearbeiter setter re-enters this setter with 0 and overwrites the
                    // field. Example: setting 9 while the reference has Id 4 stores 9, then 0,
                    // then the lines below restore 9 and raise the event once more.
                    Sachbearbeiter = null;
                    _sachbearbeiterLoaded = false;
                    // Restores the requested key that the nested call reset to 0.
                    _sachbearbeiterId = value;
                    OnPropertyChanged("SachbearbeiterId");
                }
            }
        }

        /// <summary>
        /// Assigns reference and key directly, with no equality check and no Changed, so the object
        /// stays unmodified. Only the Sachbearbeiter event is raised, and only on request;
        /// SachbearbeiterLoaded is untouched.
        /// </summary>
        protected internal void SetSachbearbeiter(DrariRia.SbBase value, bool raisePropertyChanged)
        {
            _sachbearbeiter = value;
            if (value == null)
            {
                _sachbearbeiterId = 0;
            }
            else
            {
                _sachbearbeiterId = value.Id;
            }
            if (raisePropertyChanged)
            {
                OnPropertyChanged("Sachbearbeiter");
            }
        }

        /// <summary ><remarks>Vergleich zweier Objekte nach gemeinsamen Eigenschaften.</remarks></summary>
        
        /// <param name="x">
        /// erstes Vergleichsobjekt
        /// </param>
        /// <param name="y">
        /// zweites Vergleichsobjekt
        /// </param>
        /// <returns>
        /// Gleichheit?
        /// </returns>
        public static bool BaseObjectEquals(Vallalia.Steuern.ElsterBelegAuths x, Vallalia.Steuern.ElsterBelegAuths y)
        {
            // Passes true and no ignore predicate, so all six values are compared.
            return BaseObjectEquals(x, y, true);
        }

        /// <summary ><remarks>Vergleich zweier Objekte nach gemeinsamen Eigenschaften. </remarks></summary>
        
        /// <param name="x">
        /// erstes Vergleichsobjekt
        /// </param>
        /// <param name="y">
        /// zweites Vergleichsobjekt
        /// </param>
        /// <param name="treatNullAndEmptyArrayAsEqual">
        /// null == Empty?
        /// </param>
        /// <returns>
        /// Gleichheit?
        /// </returns>
        public static bool BaseObjectEquals(Vallalia.Steuern.ElsterBelegAuths x, Vallalia.Steuern.ElsterBelegAuths y, bool treatNullAndEmptyArrayAsEqual, System.Predicate<string> ignoreProperty = null)
        {
            // The same instance, or two nulls, is equal before any property is read.
            if (ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;
            // Because && binds tighter than ||, each clause means "ignored by name, or equal". The
            // chain stops at the first failing clause, so the predicate is not asked about later
            // names. Strings compare by ordinal value, so null and empty differ. The
            // Sachbearbeiter reference itself is never compared; the SachbearbeiterId getter
            // stands in for it.
            if ((ignoreProperty != null && ignoreProperty("SachbearbeiterId") || x.SachbearbeiterId == y.SachbearbeiterId) 
                && (ignoreProperty != null && ignoreProperty("SignaturArt") || x.SignaturArt == y.SignaturArt) 
                && (ignoreProperty != null && ignoreProperty("SignaturName") || x.SignaturName == y.SignaturName) 
                && (ignoreProperty != null && ignoreProperty("AbrufCode") || x.AbrufCode == y.AbrufCode) 
                && (ignoreProperty != null && ignoreProperty("Passwort") || x.Passwort == y.Passwort) 
                && (ignoreProperty != null && ignoreProperty("VollmachtsDatenbank") || x.VollmachtsDatenbank == y.VollmachtsDatenbank))
                return true;
            else
                return false;
        }
    }
}
