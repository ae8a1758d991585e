/*
 * StandardAuftragBase holds seven editable values for a standard order, and each setter follows
 * the same pattern. It writes the value only when it differs from the stored one, sets the
 * inherited Changed flag, and then raises a property-changed notification carrying the property's
 * name. The static BaseObjectEquals overloads compare two instances property by property. Callers
 * can skip individual properties by name and choose how the byte array is compared. Apart from
 * what BaseObject provides, the class shares no state.
 */
using System;
using Vallalia.ComponentModel;
using System.ComponentModel;


using Vallalia.Common;


namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Businessobjekt für einen StandardAuftragBase
    /// baseklass: BaseObject
    /// </summary>
    [Serializable()]
    [FirmenbezogenAttribute()]
    public class 
        StandardAuftragBase : BaseObject
    {	
        /// <summary>
        /// Konstruktor eines StandardAuftragBase-Objektes
        /// </summary>
        public 
            StandardAuftragBase()
            : base()
        {
                            
        }	
        #region INTERNALS	
        ///<summary>Lokale Variable für die Eigenschaft Auftragscode.</summary>
        private String _auftragscode = null;
        ///<summary>Lokale Variable für die Eigenschaft Bezeichnung.</summary>
        private String _bezeichnung = null;
        ///<summary>Lokale Variable für die Eigenschaft StandardStatusId.</summary>
        private Int64 _standardStatusId = 0;
        ///<summary>Lokale Variable für die Eigenschaft ZeitraumTyp.</summary>
        private AuftragZRType _zeitraumTyp;
        ///<summary>Lokale Variable für die Eigenschaft MultipleAllowed.</summary>
        private Boolean _multipleAllowed = false;
        ///<summary>Lokale Variable für die Eigenschaft AllowedStates.</summary>
        private Byte[] _allowedStates =  null;
        ///<summary>Lokale Variable für die Eigenschaft Fortschreibung.</summary>
        private AuftragFortschreibung _fortschreibung = AuftragFortschreibung.Keine;

        #endregion
		#region CONSTANTS
		#endregion 
            /// <summary>
            /// #D#<code>Auftragscode</code> für den StandardAuftragBase-Auftrag.
            /// </summary>
            [RequiredAttribute(true)]	
            public virtual 
                String 
                Auftragscode
            { 
                get
                {
                    return _auftragscode;
                }
                // As in every setter here, Changed is set before OnPropertyChanged runs, so a
                // handler reacting to the notification already sees the object marked as changed.
                set
                {
                    // String inequality compares contents, not references, so assigning an equal
                    // string from elsewhere is a no-op: no flag, no event. Null and the empty
                    // string still count as different values.
                    if(_auftragscode != value)
                    {
                        _auftragscode = value;
                        this.Changed = true;
                        // The name passed in the event arguments must match the property name
                        // exactly, because listeners receive only this string.
                        OnPropertyChanged(new PropertyChangedEventArgs("Auftragscode"));                        
                    }
                }
            }
            /// <summary>
            /// #D#<code>Bezeichnung</code> für den StandardAuftragBase-Auftrag.
            /// </summary>
             
            public virtual 
                String 
                Bezeichnung
            { 
                get
                {
                    return _bezeichnung;
                }
                set
                {
                    // Same content-based string comparison as for Auftragscode; null to "" is a
                    // change, "abc" to a separate "abc" is not.
                    if(_bezeichnung != value)
                    {
                        _bezeichnung = value;
                        this.Changed = true;
                        OnPropertyChanged(new PropertyChangedEventArgs("Bezeichnung"));                        
                    }
                }
            }
            /// <summary>
            /// #D#ID vom Status, der nach Auftragsanleitung automatisch zugeordnet wird.
            /// </summary>
            [DisplayNameAttribute("Standard-Status")]	
            [DisplayFormat("0.")]	
            public virtual 
                Int64 
                StandardStatusId
            { 
                // Returns the stored status id, which starts at 0 until something assigns it.
                get
                {
                    return _standardStatusId;
                }
                set
                {
                    // Plain Int64 comparison; setting 0 on a fresh instance raises nothing because
                    // the field already holds 0.
                    if(_standardStatusId != value)
                    {
                        _standardStatusId = value;
                        this.Changed = true;
                        OnPropertyChanged(new PropertyChangedEventArgs("StandardStatusId"));                        
                    }
                }
            }
            /// <summary>
            /// #D#<code>ZeitraumTyp</code> für den StandardAuftragBase-Auftrag.
            /// </summary>
             
            public virtual 
                AuftragZRType 
                ZeitraumTyp
            { 
                // The field has no initializer, so until set this returns the enum's zero value.
                get
                {
                    return _zeitraumTyp;
                }
                set
                {
                    // Enum values compare by their underlying value, so only a genuinely different
                    // member triggers Changed and the event.
                    if(_zeitraumTyp != value)
                    {
                        _zeitraumTyp = value;
                        this.Changed = true;
                        OnPropertyChanged(new PropertyChangedEventArgs("ZeitraumTyp"));                        
                    }
                }
            }

            /// <summary>
            /// #D#<code>MultipleAllowed</code> für den StandardAuftragBase-Auftrag.
            /// </summary>
            [RequiredAttribute(true)]	
            [TypeConverter(typeof(JaNeinConverter))]
            public virtual 
                Boolean 
                MultipleAllowed
            { 
                get
                {
                    return _multipleAllowed;
                }
                // Boolean setter; assigning false on a fresh instance changes nothing because the
                // field starts as false.
                set
                {
                    if(_multipleAllowed != value)
                    {
                        _multipleAllowed = value;
                        this.Changed = true;
                        OnPropertyChanged(new PropertyChangedEventArgs("MultipleAllowed"));                        
                    }
                }
            }
            /// <summary>
            /// #D#<code>AllowedStates</code> für den StandardAuftragBase-Auftrag.
            /// </summary>
             
            public virtual 
                Byte[] 
                AllowedStates
            { 
                get
                {
                    return _allowedStates;
                }
                set
                {
                    // For a Byte[] this is a reference comparison. Assigning a new array with
                    // identical bytes still counts as a change, while editing the current array in
                    // place raises no event and leaves Changed untouched.
                    if(_allowedStates != value)
                    {
                        _allowedStates = value;
                        this.Changed = true;
                        OnPropertyChanged(new PropertyChangedEventArgs("AllowedStates"));                        
                    }
                }
            }
            /// <summary>
            /// #D#<code>Fortschreibung</code> für den StandardAuftragBase-Auftrag.
            /// </summary>
            [RequiredAttribute(true)]	
             
            public virtual 
                AuftragFortschreibung 
                Fortschreibung
            { 
                get
                {
                    // Defaults to AuftragFortschreibung.Keine via the field initializer, not the
                    // enum's zero value.
                    return _fortschreibung;
                }
                set
                {
                    if(_fortschreibung != value)
                    {
                        _fortschreibung = value;
                        this.Changed = true;
                        OnPropertyChanged(new PropertyChangedEventArgs("Fortschreibung"));                        
                    }
                }
            }

        #region BaseObjectEquals


        /// <summary>
        /// Vergleicht zwei StandardAuftragBase Objekte auf Gleichheit. 
        /// </summary>
        /// <remarks>Wird von der Standard BaseObject Compare implementation genutzt</remarks>
        /// <param name="x">Erstes Objekt</param>
        /// <param name="y">Zweites Objekt</param>
        /// <returns>True, wenn Objekte identisch</returns>
        public static bool BaseObjectEquals(StandardAuftragBase x, StandardAuftragBase y)
        {
            // Passes true for treatNullAndEmptyArrayAsEqual and no predicate, so all seven
            // properties are compared and a null AllowedStates matches an empty one.
            return BaseObjectEquals(x, y, true, null);
        }


        /// <summary>
        /// Vergleicht zwei StandardAuftragBase Objekte auf Gleichheit. 
        /// </summary>
        /// <remarks>Wird von der Standard BaseObject Compare implementation genutzt</remarks>
        /// <param name="x">Erstes Objekt</param>
        /// <param name="y">Zweites Objekt</param>
        /// <param name="treatNullAndEmptyArrayAsEqual">
        ///     Wenn <c>true</c>, werden null und leere Arrays als identisch eingestuft
        /// </param>
        /// <param name="ignoreProperty">Dynamische Prüfung, welche Eigenschaft nicht verglichen werden soll.</param>
        /// <returns>True, wenn Objekte identisch</returns>
        public static bool BaseObjectEquals(StandardAuftragBase x, StandardAuftragBase y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
        {
            // Catches both the same instance and the case where both arguments are null, returning
            // true before any property is read.
            if(object.ReferenceEquals(x, y))
            {
                return true;
            }

            // Reached only when exactly one side is null, since both-null already returned; this
            // prevents a null dereference below.
            if(x == null || y == null)
            {
                return false;
            }

            // Each nested check passes if the predicate names that property for skipping or if the
            // values are equal. The first failing check falls through to the final false. For
            // example, with ignoreProperty = n => n == "Bezeichnung", two instances differing only
            // in Bezeichnung compare as equal.
            if
            (
                    (ignoreProperty != null && ignoreProperty("Auftragscode"))
                ||  x.Auftragscode == y.Auftragscode
            )
            {
                // The string == compares contents, matching the setter's notion of a change.
                if
                (
                        (ignoreProperty != null && ignoreProperty("Bezeichnung"))
                    ||  x.Bezeichnung == y.Bezeichnung
                )
                {
                    if
                    (
                            (ignoreProperty != null && ignoreProperty("StandardStatusId"))
                        ||  x.StandardStatusId == y.StandardStatusId
                    )
                    {
                        if
                        (
                                (ignoreProperty != null && ignoreProperty("ZeitraumTyp"))
                            ||  x.ZeitraumTyp == y.ZeitraumTyp
                        )
                        {
                            if
                            (
                                    (ignoreProperty != null && ignoreProperty("MultipleAllowed"))
                                ||  x.MultipleAllowed == y.MultipleAllowed
                            )
                            {
                                // The comparison is delegated to ArrayHelper.Equals, the only
                                // place where treatNullAndEmptyArrayAsEqual is used. The predicate
                                // is checked first, so a skipped AllowedStates is never passed to
                                // the helper.
                                if
                                (
                                        (ignoreProperty != null && ignoreProperty("AllowedStates"))
                                    ||  Vallalia.Common.ArrayHelper.Equals(x.AllowedStates, y.AllowedStates,treatNullAndEmptyArrayAsEqual)
                                )
                                {
                                    // Fortschreibung is the last property; a predicate that skips
                                    // every name makes any two non-null instances equal.
                                    if
                                    (
                                            (ignoreProperty != null && ignoreProperty("Fortschreibung"))
                                        ||  x.Fortschreibung == y.Fortschreibung
                                    )
                                    {
                                        // Every property either matched or was skipped by the
                                        // predicate.
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Reached when any non-skipped property differed.
            return false;
        }

        #endregion
    }
}
