using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.ComponentModel;
using Vallalia.Stamm;
using DrariRia;
using Vallalia.Stamm.Geschaeftspartner;
using Vallalia.Stamm.InfoSystem;
using Vallalia.Offline;
using Vallalia.ComponentModel;
using Vallalia.Offline.Kanzlei;
using Bank = Vallalia.Stamm.Bank;
using Finanzamt = Vallalia.Stamm.Finanzamt;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Repräsentiert eine Person bei der keine OID (OnlineId) vorhanden ist.
    /// </summary>
    [Serializable]
    [DebuggerDisplay( "{Person == null ? \"Adresse\" : Person.GetType().Name} {Name} {Vorname}" )]
    public class UnknownPerson
    {

        /// <summary>
        /// Erstellt eine neue unbekannte Person.
        /// </summary>
        protected internal UnknownPerson( NotizPerson person )
            : this() {
            // Only natural and legal persons are supported. Another type is accepted only if the
            // person is explicitly marked invalid, and then both typed fields stay null.
            if( person == null ) {
                throw new ArgumentNullException( "person" );
            }
            natPerson = person.Person as NatuerlichePerson;
            jurPerson = person.Person as JuristischePerson;
            if( natPerson == null && jurPerson == null ) {
                if( person.Person == null || person.Person.IsInvalid != true ) {
                    // When the person is null, the message shows an empty type name.
                    throw new ArgumentException( String.Format( "Personentyp {0} nicht unterstützt.", person.Person == null ? null : person.Person.GetType().Name ) );
                }
            }
            np = person;
        }

        /// <summary>
        /// Erstell eine neue unbekannte Person mit einer Adresse.
        /// </summary>
        protected internal UnknownPerson( BereichAdresse adresse, NotizAdresse zuordnung )
            : this() {
            // An address entry needs both the address and its note assignment. It then has no
            // NotizPerson, and Person returns null.
            if( adresse == null ) {
                throw new ArgumentNullException( "adresse" );
            }
            this.adresse = adresse;
            if( zuordnung == null ) {
                throw new ArgumentNullException( "zuordnung" );
            }
            this.na = zuordnung;
        }

        private UnknownPerson() {
            // Every constructor chains to this one, so WeiterePersonen is never null.
            weiterePersonen = new UnknownPersonCollection();
        }

        /// <summary>
        /// Cached on first read and not serialized, so it is rebuilt from the person or address
        /// after deserialization.
        /// </summary>
        [NonSerialized]
        private String name;
        /// <summary>
        /// Gibt den Namen zurück.
        /// </summary>
        public String Name
        {
            get {
                if( name == null ) {
                    if( natPerson != null ) {
                        // Joins the two name parts with a space and trims, so a missing second
                        // part leaves no trailing blank.
                        name = (natPerson.Name1 + " " + natPerson.Name2).Trim();
                    } else if( jurPerson != null ) {
                        name = (jurPerson.Name1 + " " + jurPerson.Name2).Trim();
                    } else if( this.adresse != null ) {
                        name = ((Adresse)this.adresse).Name;
                    }
                    // Never returns null: with no source at all, the name is an empty string.
                    if( name == null ) {
                        name = String.Empty;
                    }
                }
                return name;
            }
        }

        [NonSerialized]
        private String vorname;
        /// <summary>
        /// Gibt den Vornamen zurück.
        /// </summary>
        public String Vorname
        {
            get {
                if( vorname == null ) {
                    if( natPerson != null ) {
                        // Legal persons have no first name, so they fall through to the empty
                        // string.
                        vorname = (natPerson.Vorname1 + " " + natPerson.Vorname2).Trim();
                    } else if( this.adresse != null ) {
                        vorname = ((Adresse)this.adresse).Vorname;
                    }
                    if( vorname == null ) {
                        vorname = String.Empty;
                    }
                }
                return vorname;
            }
        }

        /// <summary>
        /// Gibt die Bereichsnummer zurück.
        /// </summary>
        public Int32 BereichNr
        {
            get
            {
                if( this.adresse == null ) {
                    // 0 means no address. Entries built from a person always return 0.
                    return 0;
                }
                return this.adresse.BereichNr;
            }
        }

        private readonly NatuerlichePerson natPerson;
        private readonly JuristischePerson jurPerson;
        private readonly BereichAdresse adresse;

        /// <summary>
        /// Gibt die Person zurück, entweder <see cref="NatuerlichePerson"/> oder <see cref="JuristischePerson"/>.
        /// Kann auch null sein, wenn der Personentyp nicht unterstützt wird.
        /// </summary>
        [Browsable( false )]
        public Person Person
        {
            get
            {
                // The typed fields win. For an invalid person of an unsupported type, the raw
                // person from the NotizPerson link is returned.
                if( natPerson != null ) {
                    return natPerson;
                }
                if( jurPerson != null ) {
                    return jurPerson;
                }
                if( np != null ) {
                    return np.Person;
                }
                return null;
            }
        }

        private readonly NotizPerson np;
        /// <summary>
        ///  Gibt den verknüpfte <see cref="NotizPerson"/> zurück. Ist null, wenn das nicht unterstützte Personen sind
        ///  oder es eine Adresse ist.
        /// </summary>
        [Browsable( false ), EditorBrowsable( EditorBrowsableState.Advanced )]
        public NotizPerson NotizPerson
        {
            get { return np; }
        }

        /// <summary>
        /// Gibt die Adresse, zurück, wenn diese Person eine Adresse ist. 
        /// </summary>
        [Browsable( false )]
        public BereichAdresse Adresse
        {
            get { return adresse; }
        }

        private readonly NotizAdresse na;
        /// <summary>
        /// Gibt die verknüpfte <see cref="NotizAdresse"/> zurück. 
        /// </summary>
        [Browsable( false ), EditorBrowsable( EditorBrowsableState.Advanced )]
        public NotizAdresse NotizAdresse
        {
            get { return na; }
        }

        /// <summary>
        /// Gibt `true` zurück, wenn die Notizen schon aus der Datenbank geladen wurden.
        /// </summary>
        public Boolean NotizenLoaded { get; set; }

        /// <summary>
        /// Setzt die Liste der Notizen und löst das <see cref="BindingList.ListChanged"/> Ereignis aus.
        /// </summary>
        /// <param name="notizen">Die Notizen die gesetzt werden sollen.</param>
        public void SetNotizen( IEnumerable<Notiz> notizen ) {
            // Events are suppressed during the bulk replace, and a single ResetBindings at the end
            // tells bound controls to refresh once.
            Notizen.RaiseListChangedEvents = false;
            Notizen.Clear();
            Notizen.AddRange( notizen );
            Notizen.RaiseListChangedEvents = true;
            // Set before the reset, so handlers of the reset event already see the list as loaded.
            NotizenLoaded = true;
            Notizen.ResetBindings();
        }

        private VorgangList notizen;
        /// <summary>
        /// Gibt die Notizen zurück.
        /// </summary>
        public BindingListView<Notiz> Notizen
        {
            get
            {
                if( notizen == null ) {
                    notizen = new VorgangList();
                }
                return notizen;
            }
        }

        /// <summary>
        /// Gibt `true` zurück, wenn <see cref="Adresscode"/> gesetzt ist.
        /// </summary>
        public Boolean AdresscodeLoaded
        {
            get
            {
                // An address entry always counts as loaded, because its code comes directly from
                // the address.
                if( this.adresse != null ) {
                    return true;
                }
                return adresscodeLoaded;
            }
            set
            {
                adresscodeLoaded = value;
            }
        }
        private String adresscode;
        /// <summary>
        /// Gibt den Adresscode zurück. 
        /// </summary>
        public String Adresscode
        {
            get 
            {
                // The stored field is used only when there is no address. A set value is ignored
                // for address entries.
                if( this.adresse == null ) {
                    return adresscode;
                }
                return ((Adresse)this.adresse).Adresscode;
            }
            protected internal set
            {
                adresscode = value;
            }
        }
        private Boolean adresscodeLoaded;

        /// <summary>
        /// Gibt die PersonenId zurück.
        /// </summary>
        public Int64 PersonId
        {
            get
            {
                // 0 stands for "no person", for example for address entries.
                if( Person == null ) {
                    return 0;
                }
                return Person.Id;
            }
        }

        /// <summary>
        /// Gibt zurück, ob die verknüpfte Person/Adresse standardmäßige verknüpft ist.
        /// </summary>
        public Boolean IsStandard
        {
            get 
            {
                // Forwards to the linked assignment. With neither link, reading returns false and
                // writing does nothing.
                if( np != null ) {
                    return np.IsStandard;
                } else if( na != null ) {
                    return na.IsStandard;
                }
                return false;
            }
            protected internal set
            {
                if( np != null ) {
                    np.IsStandard = value;
                } else if( this.na != null ) {
                    this.na.IsStandard = value;
                }
            }
        }

        /// <summary>
        /// Gibt `true` zurück, wenn die Kunden-Infos schon aus der Datenbank geladen wurde.
        /// </summary>
        public Boolean KundenInfoLoaded { get; set; }

        private KundenInfoWerte kundenInfo;
        [Browsable( false )]
        public KundenInfoWerte KundenInfo
        {
            get
            {
                if( kundenInfo == null ) {
                    kundenInfo = new KundenInfoWerte();
                }
                return kundenInfo;
            }
        }

        /// <summary>
        /// Setzt die KundenInfo-Werte und setzt die Eigenschaft <see cref="KundenInfoLoaded"/> auf `true`.
        /// </summary>
        /// <param name="werte">Die KundenInfo-Werte.</param>
        public void SetKundenInfo( IEnumerable<KundenInfoDisplayItem> werte ) {
            if( werte == null ) {
                throw new ArgumentNullException( "werte" );
            }
            // Reuses the existing instance so that callers holding a reference to KundenInfo see
            // the new values.
            if( kundenInfo == null ) {
                kundenInfo = new KundenInfoWerte();
            } else {
                kundenInfo.Clear();
            }
            kundenInfo.AddRange( werte );
            KundenInfoLoaded = true;
        }

        /// <summary>
        /// Gibt die zugeordneten Mandaten zurück.
        /// </summary>
        [Browsable( false )]
        public IEnumerable<Stammdaten.Mandant> Mandaten
        {
            get
            {
                // Empty for address entries and persons that cannot be resolved.
                if( Person != null ) {
                    foreach( Stammdaten.Mandant man in Person.Mandanten ) {
                        yield return man;
                    }
                }
            }
        }

        private readonly UnknownPersonCollection weiterePersonen;
        /// <summary>
        /// Gibt die Liste der zugeordneten Personen zurück.
        /// </summary>
        public UnknownPersonCollection WeiterePersonen
        {
            get { return weiterePersonen; }
        }
        /// <summary>
        /// Gibt an ob die <see cref="WeiterePersonen">Liste der zugeordneten Personen</see> geladen wurde.
        /// </summary>
        public bool WeiterePersonenLoaded {
            get; set;
        }

        /// <summary>
        /// Fügt eine neue Bank zu <see cref="WeiterePersonen">Liste der zugeordneten Personen</see> hinzu.
        /// </summary>
        /// <param name="adresse">Die Bank-Adresse.</param>
        /// <param name="bank">Die <see cref="Bank"/>.</param>
        /// <returns><see cref="BankPerson"/></returns>
        public BankPerson AddBank( BereichAdresse adresse, Bank bank ) {
            if( adresse == null ) {
                // The parameter name reported here differs from the actual parameter name
                // "adresse".
                throw new ArgumentNullException( "bankAdresse" );
            }
            if( bank == null ) {
                throw new ArgumentNullException( "bank" );
            }
            // Duplicate check by address. An address that is already present returns null instead
            // of a second entry, so callers must check for null.
            if( weiterePersonen.Contains( adresse ) ) {
                return null;
            }
            BankPerson bp = new BankPerson( this, adresse, bank );
            weiterePersonen.Add( bp );
            return bp;
        }

        /// <summary>
        /// Fügt eine neue Gemeinde der <see cref="WeiterePersonen">Liste der zugeordneten Personen</see> hinzu.
        /// </summary>
        /// <param name="adresse">Die Adresse der Gemeinde.</param>
        /// <param name="kassenzeichen">Das <see cref="MandantenKassenzeichen"/>.</param>
        /// <returns><see cref="GemeindePerson"/></returns>
        public GemeindePerson AddGemeinde( BereichAdresse adresse, MandantenKassenzeichen kassenzeichen ) {
            if( adresse == null ) {
                throw new ArgumentNullException( "adresse" );
            }
            if( kassenzeichen == null ) {
                throw new ArgumentNullException( "kassenzeichen" );
            }
            if( weiterePersonen.Contains( adresse ) ) {
                return null;
            }
            GemeindePerson gp = new GemeindePerson( this, adresse, kassenzeichen );
            weiterePersonen.Add( gp );
            return gp;
        }

        /// <summary>
        /// Fügt ein neues Finanzamt der <see cref="WeiterePersonen">Liste der zugeordneten Personen</see> hinzu.
        /// </summary>
        /// <param name="adresse">Die Adresse des Finanzamtes.</param>
        /// <param name="finanzamt">Die <see cref="Finanzamt"/>.</param>
        /// <returns><see cref="FinanzamtPerson"/></returns>
        public FinanzamtPerson AddFinanzamt( BereichAdresse adresse, Finanzamt finanzamt ) {
            if( adresse == null ) {
                throw new ArgumentNullException( "adresse" );
            }
            if( finanzamt == null ) {
                throw new ArgumentNullException( "finanzamt" );
            }
            if( weiterePersonen.Contains( adresse ) ) {
                return null;
            }
            FinanzamtPerson fp = new FinanzamtPerson( this, adresse, finanzamt );
            weiterePersonen.Add( fp );
            return fp;
        }

        /// <summary>
        /// Fügt eine neue verknüpfte Person der  <see cref="WeiterePersonen">Liste der zugeordneten Personen</see> hinzu .
        /// </summary>
        /// <param name="adresse">Die Adresse der verknpften Person.</param>
        /// <param name="verknuepfung"><see cref="AdressenVerknuepfung"/></param>
        /// <returns><see cref="VerknuepftePerson"/></returns>
        public VerknuepftePerson AddVerknuepftePerson( BereichAdresse adresse, AdressenVerknuepfung verknuepfung ) {
            if( adresse == null ) {
                throw new ArgumentNullException( "adresse" );
            }
            if( verknuepfung == null ) {
                throw new ArgumentNullException( "verknuepfung" );
            }
            if( weiterePersonen.Contains( adresse ) ) {
                return null;
            }
            VerknuepftePerson vp = new VerknuepftePerson( this, adresse, verknuepfung );
            weiterePersonen.Add( vp );
            return vp;
        }

        /// <summary>
        /// Gibt die Banken aus der <see cref="WeiterePersonen">Liste der zugeordneten Personen</see> zurück.
        /// </summary>
        public IEnumerable<BankPerson> Banken
        {
            get
            {
                // Filters the shared list by runtime type. Each of these properties is a lazy
                // view, so later additions show up.
                foreach( UnknownPerson person in weiterePersonen ) {
                    BankPerson bank = person as BankPerson;
                    if( bank != null ) {
                        yield return bank;
                    }
                }
            }
        }

        /// <summary>
        /// Gibt die Finanzämter aus der <see cref="WeiterePersonen">Liste der zugeordneten Personen</see> zurück.
        /// </summary>
        public IEnumerable<FinanzamtPerson> Finanzaemter
        {
            get
            {
                foreach( UnknownPerson person in weiterePersonen ) {
                    FinanzamtPerson finanzamt = person as FinanzamtPerson;
                    if( finanzamt != null ) {
                        yield return finanzamt;
                    }
                }
            }
        }

        /// <summary>
        /// Gibt die Gemeinden aus der <see cref="WeiterePersonen">Liste der zugeordneten Personen</see> zurück.
        /// </summary>
        public IEnumerable<GemeindePerson> Gemeinden
        {
            get
            {
                foreach( UnknownPerson person in weiterePersonen ) {
                    GemeindePerson gemeinde = person as GemeindePerson;
                    if( gemeinde != null ) {
                       yield return gemeinde;
                    }
                }
            }
        }

        /// <summary>
        /// Gibt die verknüpften Personen aus der <see cref="WeiterePersonen">Liste der zugeordneten Personen</see> zurück
        /// </summary>
        public IEnumerable<VerknuepftePerson> VerknuepftePersonen
        {
            get
            {
                foreach( UnknownPerson person in weiterePersonen ) {
                    VerknuepftePerson verknp = person as VerknuepftePerson;
                    if( verknp != null ) {
                        yield return verknp;
                    }
                }
            }
        }
    }
}
