/*
 * Wraps a Gesellschafter read from a CSV import so that columns, each described by a PropertyBase,
 * can be written to and shown from the object that really holds them. GetInstance finds that
 * object from the property's declaring type: the person, its data or address record, or the bank
 * account and capital objects kept beside the Gesellschafter. SetValue first reads the previous
 * value for an existing record, then writes the new one through that mapping or through special
 * cases. When something was written, it passes both values to SetOldValueComparison.
 * GetValueDisplay builds the text shown for a property, with fixed formats for dates and bank
 * codes.
 */
using Vallalia.AuthLib;
using Vallalia.BusinessObjects;
using Vallalia.Common.Controls;
using Vallalia.Connector;
using Vallalia.DALC;
using Vallalia.Import;
using Vallalia.Import.Csv.Gesellschafter.GenData;
using Vallalia.Stamm;
using DrariRia;
using System;
using System.ComponentModel;
using System.Reflection;
using Bankverbindung = DrariRia.Bankverbindung;

namespace Vallalia.Import.Csv.Gesellschafter
{
    /// <summary>
    /// Import wrapper around the Gesellschafter passed to the constructor, with related side
    /// objects held as fields next to it and assigned through the internal setters.
    /// </summary>
    public sealed class ImportGesellschafter : ImportObject
    {

        private Anschrift anschrift = null;

        /// <summary>
        /// GetInstance resolves properties declared on Bankverbindung to this field, and
        /// GetValueDisplay reads BIC and BLZ from it; while it is null, those properties are
        /// neither set nor shown.
        /// </summary>
        private Bankverbindung bankverbindung = null;

        /// <summary>
        /// Target for properties declared on GesellschafterKapital; while it is null, SetValue
        /// skips them and GetValueDisplay shows them as empty.
        /// </summary>
        private GesellschafterKapital kapital = null;

        /// <summary>
        /// Source of the previous address code for an existing record; only a link with Id &gt; 0
        /// is used.
        /// </summary>
        private AdresseToPerson adresseToPerson = null;
        
        /// <summary>
        /// SetValue assigns this only from trimmed, non-blank input, so a blank cell keeps an
        /// earlier code.
        /// </summary>
        private string adresscodeVorprogramm = null;

        /// <summary>
        /// Zero means no value, and SetValue ignores zero input.
        /// </summary>
        private int adressartVorprogramm = 0;

        /// <summary>
        /// Optional text shown instead of the number; it is cleared each time AdressartVorprogramm
        /// is assigned.
        /// </summary>
        private string adressartVorprogrammDisplay = null;

        internal ImportGesellschafter(DrariRia.Gesellschafter gesellschafter) : base(gesellschafter)
        {

        }

        public DrariRia.Gesellschafter Gesellschafter
        {
            get { return (DrariRia.Gesellschafter)this.BaseObject; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public DrariRia.Anschrift Anschrift
        {
            get => anschrift;
            internal set => anschrift = value;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public DrariRia.Bankverbindung Bankverbindung
        {
            get => bankverbindung;
            internal set => bankverbindung = value;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public DrariRia.GesellschafterKapital Kapital
        {
            get => kapital;
            set => kapital = value;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public DrariRia.AdresseToPerson AdresseToPerson
        {
            get => adresseToPerson;
            internal set => adresseToPerson = value;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public string AdresscodeVorprogramm
        {
            get => adresscodeVorprogramm;
            internal set => adresscodeVorprogramm = value;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int AdressartVorprogramm
        {
            get => adressartVorprogramm;
            internal set
            {
                adressartVorprogramm = value;
                // Because of this, display text must be assigned after the number, or
                // GetValueDisplay falls back to the number, e.g. 3 shows as "3".
                AdressartVorprogrammDisplay = string.Empty;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal string AdressartVorprogrammDisplay { get => adressartVorprogrammDisplay; set => adressartVorprogrammDisplay = value; }

        /// <summary>
        /// Applies one imported value to the Gesellschafter graph. For a saved record (Id &gt; 0)
        /// the current value is captured before the write; for a new record oldValue stays null.
        /// Any exception, including a cast failure when the value has the wrong type, is rethrown
        /// wrapped, with the property in the message and the cause kept as inner exception.
        /// </summary>
        internal void SetValue(PropertyBase property, object value)
        {
            try
            {
                Object obj = GetInstance(Gesellschafter, property);

                object oldValue = null;

                bool setOldValue = false;

                // This must run before the write below; otherwise the captured old value would
                // equal the new one.
                if(Gesellschafter.Id > 0)
                {
                    if (property == GesellschafterProperty.PropertyVorprogrammAdresscode)
                    {
                        // An unsaved link (Id 0) has no stored code, so the old value stays null.
                        if (AdresseToPerson != null && AdresseToPerson.Id > 0)
                        {
                            oldValue = this.AdresseToPerson.Adresscode;
                        }
                    }
                    else if (property == GesellschafterProperty.PropertyPersonGeburtGruendung
                        || property == GesellschafterProperty.PropertyBankBic
                        || property == GesellschafterProperty.PropertyBankBlz)
                    {
                        // These three are compared by their display text, e.g. a date as
                        // "01.02.1970", not by their raw value.
                        oldValue = GetValueDisplay(property);
                    }
                    else
                    {
                        if (property.PropertyInfo != null)
                        {
                            if (obj != null)
                            {
                                oldValue = property.PropertyInfo.GetValue(obj);
                            }
                        }
                    }
                }
                
                //natuerliche oder juristische Person
                if (property == GesellschafterProperty.PropertyPersonGeburtGruendung)
                {
                    // This unboxing cast throws for anything that is not a DateTime. Dates not
                    // after NullDate.Value are ignored, which leaves the stored date unchanged and
                    // records no comparison.
                    DateTime date = (DateTime)value;
                    if(date > NullDate.Value)
                    {

                        // A NatuerlichePerson gets Geburtsdatum and a JuristischePerson gets
                        // Gruendungsdatum; any other person type leaves setOldValue false.
                        if (Gesellschafter.Person is NatuerlichePerson p)
                        {
                            p.Geburtsdatum = date;
                            setOldValue = true;
                        }
                        else if (Gesellschafter.Person is JuristischePerson p1)
                        {
                            p1.Gruendungsdatum = date;
                            setOldValue = true;
                        }

                    }
                    
                }
                else if(property == GesellschafterProperty.PropertyVorprogrammAdresscode)
                {
                    // Convert.ToString turns null into an empty string, so null and
                    // whitespace-only cells are skipped and an earlier code is kept.
                    string s = Convert.ToString(value).Trim();
                    if (!string.IsNullOrEmpty(s))
                    {
                        AdresscodeVorprogramm = s;
                        setOldValue = true;
                    }
                }
                else if(property == GesellschafterProperty.PropertyVorprogrammAdressart)
                {
                    // Zero counts as empty; a value that is not a boxed int throws in this cast.
                    if ((int)value != 0)
                    {
                        AdressartVorprogramm = (int)value;
                        setOldValue = true;
                    }
                }
                else if (property.PropertyInfo != null)
                {
                    // A null target, e.g. no Bankverbindung yet, drops the value without error and
                    // records no comparison.
                    if (obj != null)
                    {
                        property.PropertyInfo.SetValue(obj, value);
                        setOldValue = true;
                    }
                }
                // Only values that were actually written are passed on, as the raw new value
                // together with the old value captured above.
                if (setOldValue)
                {
                    SetOldValueComparison(property, value, oldValue);
                }
            }
            catch(Exception ex)
            {
                throw new Exception("Fehler bei Eigenschaft: " + property, ex);
            }
        }

        /// <summary>
        /// Returns string.Empty when no branch yields text. The Adresscode branch instead returns
        /// the field as it is, which is null if it was never set.
        /// </summary>
        public override string GetValueDisplay(PropertyBase property)
        {
            
            if(property == GesellschafterProperty.PropertyPersonGeburtGruendung)
            {                
                // DateTime.MinValue counts as unset here, so an unset date falls through to the
                // empty result.
                if (Gesellschafter.Person is NatuerlichePerson p && p.Geburtsdatum > DateTime.MinValue)
                {
                    return p.Geburtsdatum.ToString("dd.MM.yyyy");
                }
                else if (Gesellschafter.Person is JuristischePerson p1 && p1.Gruendungsdatum > DateTime.MinValue)
                {
                    return p1.Gruendungsdatum.ToString("dd.MM.yyyy");
                }
            }
            else if(property == GesellschafterProperty.PropertyBankBic)
            {
                if (Bankverbindung != null && Bankverbindung.Bank != null)
                {
                    return Bankverbindung.Bank.BIC;
                }
            }
            else if(property == GesellschafterProperty.PropertyBankBlz)
            {
                if (Bankverbindung != null && Bankverbindung.Bank != null)
                {
                    return Bankverbindung.Bank.BLZ.ToString();
                }
            }
            else if(property == GesellschafterProperty.PropertyVorprogrammAdresscode)
            {
                return AdresscodeVorprogramm;
            }
            else if (property == GesellschafterProperty.PropertyVorprogrammAdressart)
            {
                // The text, when present, takes precedence over the number.
                if (!string.IsNullOrEmpty(AdressartVorprogrammDisplay))
                {
                    return AdressartVorprogrammDisplay;
                }
                return AdressartVorprogramm.ToString();
            }
            else
            {
                if (property.PropertyInfo != null)
                {
                    // General case: find the owning object and format its value with the shared
                    // helper; a null owner gives an empty string.
                    Object obj = this.GetInstance(this.Gesellschafter, property);
                    if (obj != null)
                    {
                        object value = property.PropertyInfo.GetValue(obj);
                        return ImportObject.GetPropertyDisplayValue(value);
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Maps a property to the object that declares it. Without PropertyInfo, or when no branch
        /// matches, baseObject itself is returned. Bank and capital come from this wrapper's fields
        /// rather than from baseObject, so they depend on what the import assigned before.
        /// </summary>
        public override object GetInstance(BaseObject baseObject, PropertyBase property)
        {
            object obj = baseObject;
            if (property.PropertyInfo != null)
            {
                DrariRia.Gesellschafter g = obj as DrariRia.Gesellschafter;
                // Order matters: IsAssignableFrom is true for base types too, so a property
                // declared on Person is checked first and resolves to the person itself,
                // whether natural or juristic.
                if (property.PropertyInfo.DeclaringType.IsAssignableFrom(typeof(Person)))
                {
                    obj = g.Person;
                }
                else if (property.PropertyInfo.DeclaringType.IsAssignableFrom(typeof(NatuerlichePerson)))
                {
                    obj = (g.Person as NatuerlichePerson);
                }
                else if (property.PropertyInfo.DeclaringType.IsAssignableFrom(typeof(JuristischePerson)))
                {
                    obj = (g.Person as JuristischePerson);
                }
                else if (property.PropertyInfo.DeclaringType.IsAssignableFrom(typeof(NatPersDaten)) ||
                    property.PropertyInfo.DeclaringType.IsAssignableFrom(typeof(JurPersDaten)) ||
                    property.PropertyInfo.DeclaringType.IsAssignableFrom(typeof(Personendaten)))
                {
                    // Data properties resolve to the Eigenschaft of the person's Daten; a person
                    // of neither type gives null, which SetValue and GetValueDisplay skip.
                    if (g.Person is NatuerlichePerson)
                    {
                        obj = (g.Person as NatuerlichePerson).Daten.Eigenschaft;
                    }
                    else if (g.Person is JuristischePerson)
                    {
                        obj = (g.Person as JuristischePerson).Daten.Eigenschaft;
                    }
                    else
                        obj = null;
                }
                else if (property.PropertyInfo.DeclaringType.IsAssignableFrom(typeof(StrassenAnschrift)) ||
                    property.PropertyInfo.DeclaringType.IsAssignableFrom(typeof(Anschrift)))
                {
                    // Address properties resolve to AnschriftWohnort for a NatuerlichePerson and
                    // AnschriftUntern for a JuristischePerson, each through its Eigenschaft.
                    if (g.Person is NatuerlichePerson)
                    {
                        obj = (g.Person as NatuerlichePerson).AnschriftWohnort.Eigenschaft;
                    }
                    else if (g.Person is JuristischePerson)
                    {
                        obj = (g.Person as JuristischePerson).AnschriftUntern.Eigenschaft;
                    }
                    else
                        obj = null;
                }
                else if (property.PropertyInfo.DeclaringType.IsAssignableFrom(typeof(Bankverbindung)))
                {
                    // Through the alias at the top of the file, Bankverbindung here means
                    // DrariRia.Bankverbindung.
                    obj = Bankverbindung;
                }
                else if (property.PropertyInfo.DeclaringType.IsAssignableFrom(typeof(GesellschafterKapital)))
                {
                    obj = Kapital;
                }
            }
            return obj;
        }
    }
}
