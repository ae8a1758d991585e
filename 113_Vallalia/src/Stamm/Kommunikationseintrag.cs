/*
 * Kommunikationseintrag holds one communication entry: its Art, the entered Nummer, a Phonenumber
 * that keeps only digits, and who created and last changed it and when. Art decides whether the
 * entry counts as a phone or fax number, and that result is cached in a field that the Art setter
 * clears. SetNummer stores a new Nummer and then, based on IsPhoneOrFaxNumber, either refills
 * Phonenumber through FilterNumber or clears it. The static helpers map Art names to Kontaktarten
 * values and back.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Text;

namespace Vallalia.Stamm {
    #region class Kommunikationseintrag
    [Serializable()]
    public class Kommunikationseintrag
    {
        public Kommunikationseintrag()
        {
        }

        /// <summary>
        /// This writes the fields directly, skipping the Adresscode and Nummer setter checks, so a
        /// null or over-long Adresscode or an empty nummer is accepted here. Phonenumber is filled
        /// only if Kommunikationsdaten.IsPhoneNumber accepts the medium. SetNummer uses
        /// IsPhoneOrFaxNumber for the same decision instead.
        /// </summary>
        public Kommunikationseintrag( string bemerkung, string adresscode, string kopiertvon, string medium, string nummer, string erstanlageSachbearbeiter, DateTime erstanlage, string changedVon, DateTime letzteÄnderung, bool rundschreiben)
            :this()
        {
            this.adresscode=adresscode;
            this.art=medium;
            this.bemerkung=bemerkung;
            this.erstanlage=erstanlage;
            this.erstanlageSachbearbeiter=erstanlageSachbearbeiter;
            this.kopiertvon=kopiertvon;
            this.letzteÄnderung= letzteÄnderung;
            this.letzteÄnderungSachbearbeiter=changedVon;
            this.nummer=nummer;
            if(Vallalia.Stamm.Kommunikationsdaten.IsPhoneNumber(medium))
                 this.phonenumber=Kommunikationseintrag.FilterNumber( nummer );
            this.rundschreiben=rundschreiben;
        }

        #region Member
        private string bemerkung;
        private string adresscode;
        private string kopiertvon;
        private string art;
        private string nummer;
        /// <summary>
        /// This stays null for entries that are not phone-type, and ToString then shows an empty
        /// Wählnummer.
        /// </summary>
        private string phonenumber = null;
        private string erstanlageSachbearbeiter;
        private System.DateTime erstanlage;
        private string letzteÄnderungSachbearbeiter;
        private System.DateTime letzteÄnderung;
        private bool rundschreiben;
        /// <summary>
        /// This caches the IsPhoneOrFaxNumber result: 0 means not yet computed, 1 means yes, -1
        /// means no. Being non-serialized, it comes back as 0 after deserialization and is computed
        /// again on first use.
        /// </summary>
        [NonSerialized]
        private int isPhoneOrFaxNumber = 0;
        #endregion

        #region Properties
        public string Adresscode
        {
            get
            {
                return adresscode;
            }
            set
            {
                if ( value == null )
                    throw new ArgumentNullException( "value", "Der Adresscode eines Kommunikationseintrags darf nicht null sein" );
                // Valid lengths are 1 to 15 characters, so "" and a 16-character code both throw.
                if ( value.Length == 0 || value.Length > 15 )
                    throw new ArgumentException( "Der Adresscode darf weder leer noch länger als 15 Zeichen sein.", "value" );
                adresscode = value;
            }
        }

        public string Art 
            {
                get 
                {
                    return art;
                }
                set 
                {
                    art = value;
                    // Clearing the cache makes IsPhoneOrFaxNumber check the new Art again.
                    // Phonenumber is not recalculated here; only SetNummer does that.
                    isPhoneOrFaxNumber = 0;
                }
            }

        /// <summary>
        /// Because Obsolete is set with error true, any code that references ArtLower fails to
        /// compile. The other attributes hide it from the editor and from data binding.
        /// </summary>
        [System.ComponentModel.Bindable(false), EditorBrowsable(EditorBrowsableState.Never), Browsable(false), Obsolete("Eigenschaft Art verwenden.", true)]
        public string ArtLower
        {
            get { return Art?.ToLowerInvariant(); }
        }
        public string Bemerkung { 

            get
            {
                return bemerkung;
            }
            set
            {
                bemerkung = value;
            }
        }
        public string Kopiertvon { 
            get
            {
                return kopiertvon;
            }
            set
            {
                kopiertvon = value;
            }
        }
        public string Nummer 
        {
            get 
            {
                return nummer;
            }
            set 
            {
                // Both null and "" throw. SetNummer therefore fails before it touches Phonenumber.
                if ( string.IsNullOrEmpty( value ) )
                    throw new ArgumentException( "Anschlusseintrag darf nicht leer sein.", "value" );
                nummer = value;
            }
        }
        public bool Rundschreiben
        {
            get
            {
                return rundschreiben;
            }
            set
            {
                rundschreiben = value;
            }
        }
        public string ErstanlageSachbearbeiter
        {
            get
            {
                return erstanlageSachbearbeiter;
            }
            set
            {
                erstanlageSachbearbeiter = value;
            }
        }
        public System.DateTime Erstanlage { 
            get
            {
                return erstanlage;
            }
            set
            {
                erstanlage = value;
            }
        }
        public string LetzteÄnderungSachbearbeiter
        {
            get
            {
                return letzteÄnderungSachbearbeiter;
            }
            set
            {
                letzteÄnderungSachbearbeiter = value;
            }
        }
        public System.DateTime LetzteÄnderung { 
            get
            {
                return letzteÄnderung;
            }
            set
            {
                letzteÄnderung = value;
            }
        }


        [ReadOnly(true)]
        public string Phonenumber { get { return phonenumber; } protected set { phonenumber = value; } }
        /// <summary>
        /// The comparison ignores case, so the "eMail" spelling in BekannteArten and in GetArt also
        /// counts as e-mail.
        /// </summary>
        [ReadOnly( true )]
        public bool IsEMail { get { return string.Equals( "email", Art, StringComparison.OrdinalIgnoreCase ); } }
        [ReadOnly( true )]
        public bool IsInternet { get { return string.Equals( "Internet", Art, StringComparison.OrdinalIgnoreCase ); } }

        public bool IsPhoneOrFaxNumber 
        {
            get 
            {
                // Matches exact names only, ignoring case. "Telefon 3" counts as other here, but
                // ToKontaktart maps it to Telefon by prefix. A null Art falls to default.
                if ( isPhoneOrFaxNumber == 0 )
                {
                    switch ( Art?.ToLowerInvariant() )
                    {
                        case "telefon":
                        case "telefon 1":
                        case "telefon 2":
                        case "telefax":
                        case "telefax 1":
                        case "handy":
                        case "handy 1":
                        case "analog":
                        case "isdn":
                        case "pager":
                            isPhoneOrFaxNumber = 1;
                            break;
                        default:
                            isPhoneOrFaxNumber = -1;
                            break;
                    }
                }
                // A cached -1 and a cached 1 both skip the switch on later calls until Art is set
                // again.
                return isPhoneOrFaxNumber==1;
            }
        }
        #endregion

        #region Functions
        /// <summary>
        /// The names are separated by "|", and each numbered name comes before its shorter
        /// unnumbered form, for example "Telefon 1" before "Telefon". Being internal, the list is
        /// visible only inside this assembly.
        /// </summary>
        internal const string BekannteArten = "Telefon 1|Telefon 2|Telefon|Telefax 1|Telefax|Handy 1|Handy|eMail|Internet|Analog|ISDN|Pager";

        public override string ToString()
        {
            return string.Format( "Nummer: {0} Wählnummer: {1}", nummer, phonenumber );
        }

        /// <summary>
        /// Nummer is set first so that its validation can throw before Phonenumber changes. The old
        /// Phonenumber is dropped when IsPhoneOrFaxNumber is false.
        /// </summary>
        public void SetNummer( string value )
        {
            Nummer=value;
            if ( IsPhoneOrFaxNumber )
                Phonenumber=FilterNumber( value );
            else
                Phonenumber=null;
        }

        /// <summary>
        /// Entfernt alle Zeichen die nicht 0-9 und / oder + entsprechen
        /// </summary>
        public static string FilterNumber( string formatted )
        {
            // Null and empty input both return an empty string, never null.
            if ( string.IsNullOrEmpty( formatted ) )
                return string.Empty;
            // A "+" becomes "00", one character longer, and only the first plus is converted, so
            // the output is at most one character longer than the input. For example, "+49
            // (0)30/123" gives "0049030123"; the slash is dropped like every other non-digit.
            StringBuilder sb = new System.Text.StringBuilder( formatted.Length + 1 );
            bool plus = false;
            for ( int i = 0;i < formatted.Length;i++ )
            {
                char c = formatted[i];
                if ( c == '+' )
                {
                    // A later "+" is dropped, so "++49" gives "0049".
                    if ( !plus )
                    {
                        sb.Append( "00" );
                        plus = true;
                    }
                }
                else if ( c >= '0' && c <= '9' )
                {
                    sb.Append( c );
                }
            }


            return sb.ToString();
        }
        #endregion
        /// <summary>
        /// Null or unknown names give Undefiniert. Telefon, Telefax and Handy match by prefix, so "Telefon
        /// 2" maps to Telefon. "Pager" gives Undefiniert, although IsPhoneOrFaxNumber counts it as a
        /// number.
        /// </summary>
        public static Vallalia.Kontaktarten ToKontaktart( string art )
        {
            if ( art == null )
                return Vallalia.Kontaktarten.Undefiniert;
            else if (   art.StartsWith( "Telefon", StringComparison.OrdinalIgnoreCase ) 
                     || art.Equals("Analog", StringComparison.OrdinalIgnoreCase)
                     || art.Equals( "ISDN", StringComparison.OrdinalIgnoreCase ) )

                return Vallalia.Kontaktarten.Telefon;
            else if ( art.StartsWith( "Telefax", StringComparison.OrdinalIgnoreCase ) )
                return Vallalia.Kontaktarten.Fax;
            else if ( art.StartsWith( "Handy", StringComparison.OrdinalIgnoreCase ) )
                return Vallalia.Kontaktarten.Mobil;
            else if ( art.Equals( "eMail", StringComparison.OrdinalIgnoreCase ) )
                return Vallalia.Kontaktarten.EMail;
            else if ( art.Equals( "Internet", StringComparison.OrdinalIgnoreCase ) )
                return Vallalia.Kontaktarten.HomePage;
            return Vallalia.Kontaktarten.Undefiniert;
        }

        /// <summary>
        /// isStandard picks the numbered form for phone, fax and mobile, and EMail and HomePage
        /// ignore it. So GetArt(Telefon, true) gives "Telefon 1", which ToKontaktart maps back to
        /// Telefon. Any other value gives an empty string.
        /// </summary>
        public static string GetArt(Vallalia.Kontaktarten art, bool isStandard)
        {
            switch ( art )
            {
                case Vallalia.Kontaktarten.EMail: return "eMail";
                case Vallalia.Kontaktarten.Mobil: return isStandard ? "Handy 1" : "Handy";
                case Vallalia.Kontaktarten.Fax: return isStandard ? "Telefax 1" : "Telefax";
                case Vallalia.Kontaktarten.Telefon: return isStandard ? "Telefon 1" : "Telefon";
                case Vallalia.Kontaktarten.HomePage: return "Internet";
                default:
                    return string.Empty;
            }
        }
    }
    #endregion
}
