/*
 * Holds one of four kinds of address source, or none, and exposes it through a single set of
 * properties for Baustein fields. The constructor that runs fixes the kind: a Vb Mandant with an
 * optional Vb address, a Vb Adresse, a Pg Mandant with its Wirtschaftsjahr data, or a Pg Person.
 * Each constructor fills only its own fields, so at most one family, Vb or Pg, is ever set. The
 * getters pick their source by testing which fields are non-null, and Pg person data is reached
 * through GetPgPerson, which turns a Pg Mandant into its Person. Equality and the cached hash code
 * use one key per kind, while IsSameAdresse compares those keys across kinds more loosely.
 */
using System;
using Vallalia.ComponentModel;
using Vallalia.Common;

using DrariRia;


namespace Vallalia.Beratung
{
    /// <summary>
    /// Entthält Informationen zu einem Baustein Adressenfeld.
    /// </summary>
    public sealed class BausteinAdresse : IEquatable<BausteinAdresse>
    {
        #region Members

        /// <summary>
        /// Set once by the constructor that ran and never changed; Equals switches on it and the
        /// Is* flags derive from it.
        /// </summary>
        private readonly BausteinAdresseTyp typ;
        private readonly Vallalia.Stamm.Mandant vbMandant;
        /// <summary>
        /// Filled only by the internal Vb Mandant constructor and not null-checked, so a Vb Mandant
        /// instance may have no address; the Person* getters then fall through to the Pg side,
        /// which is empty for Vb kinds.
        /// </summary>
        private readonly Vallalia.Stamm.Adresse vbMandantAdresse;
        private readonly Vallalia.Stamm.Adresse vbAdresse;
        private readonly DrariRia.Mandant pgMandant;
        /// <summary>
        /// Stored as passed by the Pg Mandant constructor; every other kind leaves it at the
        /// default 0.
        /// </summary>
        private readonly int pgMandantVbNummer;
        private readonly DrariRia.Person pgPerson;
        private readonly bool isPgFibuMaskeActive;
        /// <summary>
        /// Source of the Kontenplan, closing kind and cost flags for Pg Mandant instances; it is
        /// not null-checked, and the getters fall back to 0, false or undefiniert when it is
        /// missing.
        /// </summary>
        private readonly DrariRia.Wirtschaftsjahr pgWirtschaftsjahr;
        /// <summary>
        /// Computed once from the kind plus the same key that Equals compares, so equal instances
        /// share a hash. Example: enum hash codes yield the underlying value, so a Vb Mandant with
        /// Nummer 42 gives 1 + 42 = 43.
        /// </summary>
        private readonly int hashCode;

        #endregion //Members

        #region Constructors

        /// <summary>
        /// No source field is set, so every getter returns its empty, zero or null default. Equals
        /// has no None case, so two separate None instances compare as unequal.
        /// </summary>
        internal BausteinAdresse()
        {
            this.typ = BausteinAdresseTyp.None;
            hashCode = typ.GetHashCode().GetHashCode();
        }

        /// <summary>
        /// Only the Mandant is checked for null. The hash and equality use its Nummer alone, so two
        /// instances for the same Mandant but different addresses are equal.
        /// </summary>
        internal BausteinAdresse(Vallalia.Stamm.Mandant vbMandant, Vallalia.Stamm.Adresse vbMandantAdresse)
        {
            if (vbMandant == null)
                throw new ArgumentNullException("vbMandant");

            this.typ = BausteinAdresseTyp.VbMandant;
            this.vbMandant = vbMandant;
            this.vbMandantAdresse = vbMandantAdresse;
            hashCode = (typ.GetHashCode() + vbMandant.Nummer.GetHashCode()).GetHashCode();
        }

        /// <summary>
        /// Definiert Baustein-Adressendaten aus einer Vbmaster Adresse.
        /// </summary>
        public BausteinAdresse(Vallalia.Stamm.Adresse vbAdresse)
        {
            if (vbAdresse == null)
                throw new ArgumentNullException("vbAdresse");
            typ = BausteinAdresseTyp.VbAdresse;
            this.vbAdresse = vbAdresse;
            // Hashes the Adresscode with OrdinalIgnoreCase to match the comparison in Equals, so
            // "ABC" and "abc" give the same hash. A null Adresscode makes the comparer throw
            // ArgumentNullException.
            hashCode = (typ.GetHashCode() + StringComparer.OrdinalIgnoreCase.GetHashCode(vbAdresse.Adresscode)).GetHashCode();
        }

        /// <summary>
        /// The Wirtschaftsjahr and the VbNummer are kept for the accounting getters and
        /// Mandantennummer, but identity rests on pgMandant.Id alone.
        /// </summary>
        internal BausteinAdresse(DrariRia.Mandant pgMandant, int pgMandantVbNummer,
            DrariRia.Wirtschaftsjahr pgWirtschaftsjahr, bool isPgFibuMaskeActive)
        {
            if (pgMandant == null)
                throw new ArgumentNullException("pgMandant");

            typ = BausteinAdresseTyp.PgMandant;
            this.pgMandant = pgMandant;
            this.pgMandantVbNummer = pgMandantVbNummer;
            this.pgWirtschaftsjahr = pgWirtschaftsjahr;
            this.isPgFibuMaskeActive = isPgFibuMaskeActive;
            hashCode = (typ.GetHashCode() + pgMandant.Id.GetHashCode()).GetHashCode();
        }

        /// <summary>
        /// Definiert Baustein-Adressendaten aus einer Pg Person.
        /// </summary>
        public BausteinAdresse(DrariRia.Person pgPerson)
        {
            if (pgPerson == null)
                throw new ArgumentNullException("pgPerson");
            typ = BausteinAdresseTyp.PgPerson;
            this.pgPerson = pgPerson;
            // Keyed by the Person Id only. A Pg Mandant whose Person has the same Id is not Equal
            // to this instance, but IsSameAdresse treats the two as the same.
            hashCode = (typ.GetHashCode() + pgPerson.Id.GetHashCode()).GetHashCode();
        }
        #endregion //Constructors

        #region Properties

        public BausteinAdresseTyp Typ
        {
            get { return typ; }
        }

        public bool IsVb
        {
            // None belongs to neither IsVb nor IsPg.
            get { return Typ == BausteinAdresse.BausteinAdresseTyp.VbMandant || Typ == BausteinAdresse.BausteinAdresseTyp.VbAdresse; }
        }

        public bool IsPg
        {
            get { return Typ == BausteinAdresse.BausteinAdresseTyp.PgMandant || Typ == BausteinAdresse.BausteinAdresseTyp.PgPerson; }
        }

        public bool IsMandant
        {
            // True for both Mandant kinds. Mandantennummer uses it to decide whether there is any
            // number to report.
            get { return Typ == BausteinAdresseTyp.VbMandant || Typ == BausteinAdresseTyp.PgMandant; }
        }

        /// <summary>
        /// Gets the Nummer of this Adressee. If this is VbMandant or PgMandant it returns its Nummer or VbNummer respectively.
        /// Otherwise 0 is returned.
        /// </summary>
        internal int Mandantennummer
        {
            get
            {
                // The two Mandant kinds report different sources: Vb returns its own Nummer cast
                // from uint to int, while Pg returns the stored VbNummer rather than
                // pgMandant.Nummer. Compare MandantNummer, which returns pgMandant.Nummer for the
                // Pg case.
                if (!IsMandant)
                    return 0;
                else if (Typ == BausteinAdresseTyp.VbMandant)
                    return (int)this.VbMandantNummer;
                else if (Typ == BausteinAdresseTyp.PgMandant)
                    return this.PgMandantVbNummer;
                else return 0;
            }
        }

        public long KontenplanNr
        {
            get
            {
                // vbMandant wins whenever it is set. Only the two Mandant kinds can yield a
                // number, so Vb Adresse, Pg Person and None instances return 0.
                if (vbMandant != null)
                    return vbMandant.Rechnungswesen.Kontenrahmen;
                else if (pgWirtschaftsjahr != null && pgWirtschaftsjahr.Kontenplan != null)
                    return pgWirtschaftsjahr.Kontenplan.Nummer;
                else return 0; ;
            }
        }

        public int KontenplanStellenSachkonten
        {
            get
            {
                // Uses the same source order as KontenplanNr and also returns 0 when no Kontenplan
                // can be reached.
                if (vbMandant != null)
                    return (int)vbMandant.Rechnungswesen.StellenSachkonten;
                else if (pgWirtschaftsjahr != null && pgWirtschaftsjahr.Kontenplan != null)
                    return pgWirtschaftsjahr.Kontenplan.Stellen;
                else return 0;
            }
        }

        public Abschlussarten AbschlussArt
        {
            get
            {
                // A Vb closing kind outside the two mapped cases falls through to undefiniert
                // instead of the Pg branch, because the else-if is skipped once vbMandant is set.
                if (vbMandant != null)
                {
                    // Only Bilanzierer and GuV are translated; any other value leaves the switch
                    // and reaches the final return.
                    switch (vbMandant.Rechnungswesen.Abschluss)
                    {
                        case Stamm.MandantAbschluss.Bilanzierer:
                            return Abschlussarten.Bilanz;
                        case Stamm.MandantAbschluss.GuV:
                            return Abschlussarten.Guv;
                    }
                }
                else if (pgWirtschaftsjahr != null) return pgWirtschaftsjahr.Abschlussart;
                // Reached for None, Vb Adresse and Pg Person instances, for a Pg Mandant without a
                // Wirtschaftsjahr, and for an unmapped Vb closing kind.
                return Abschlussarten.undefiniert;
            }
        }

        public bool MitKostenstellen
        {
            get
            {
                // Follows the same order as the accounting getters above: Vb Mandant settings
                // first, then the Pg Wirtschaftsjahr, and otherwise false. MitKostentraeger works
                // the same way.
                if (vbMandant != null)
                    return vbMandant.Rechnungswesen.Kostenstellen;
                else if (pgWirtschaftsjahr != null)
                    return pgWirtschaftsjahr.Kostenstellen;
                else return false;
            }
        }

        public bool MitKostentraeger
        {
            get
            {
                if (vbMandant != null)
                    return vbMandant.Rechnungswesen.Kostentraeger;
                else if (pgWirtschaftsjahr != null)
                    return pgWirtschaftsjahr.Kostentraeger;
                else return false;
            }
        }

        /// <summary>
        /// Vb Mandant der Adresse. Kann null sein.
        /// </summary>
        public Vallalia.Stamm.Mandant VbMandant
        {
            get { return vbMandant; }
        }

        /// <summary>
        /// Vb Adresse des Mandanten. Kann null sein.
        /// </summary>
        internal Vallalia.Stamm.Adresse VbMandantAdresse
        {
            get { return vbMandantAdresse; }
        }

        /// <summary>
        /// Vb Mandant-Nummer der Adresse. Meldet 0 wenn die Adresse keine Mandant-Adresse ist.
        /// </summary>
        public uint VbMandantNummer
        {
            // Returns 0 for Pg Mandant instances even though they carry a VbNummer; read that
            // value through PgMandantVbNummer or Mandantennummer instead.
            get { return vbMandant != null ? vbMandant.Nummer : 0; }
        }

        /// <summary>
        /// Vb Adresse der Person. Kann null sein.
        /// </summary>
        public Vallalia.Stamm.Adresse VbAdresse
        {
            get { return vbAdresse; }
        }

        /// <summary>
        /// Pg Mandant der Adresse. Kann null sein.
        /// </summary>
        public DrariRia.Mandant PgMandant
        {
            get { return pgMandant; }
        }
        
        /// <summary>
        /// Pg Mandant VbNummer der Adresse. 0 if it is no PgMandant.
        /// </summary>
        public int PgMandantVbNummer
        {
            get { return pgMandantVbNummer; }
        }

        /// <summary>
        /// Pg Person der Adresse. Kann null sein.
        /// </summary>
        public DrariRia.Person PgPerson
        {
            get { return pgPerson; }
        }

        /// <summary>
        /// Pg Kontenplan of the current WJ. Can be null.
        /// </summary>
        public Vallalia.Rechnungswesen.Kontenplan PgKontenplan
        {
            // The null-conditional yields null when no Wirtschaftsjahr was given, as well as when
            // it has no Kontenplan.
            get { return pgWirtschaftsjahr?.Kontenplan; }
        }

        public bool IsPgFibuMaskeActive
        {
            get { return isPgFibuMaskeActive; }
        }

        internal string PersonBranche
        {
            get
            {
                // Order is the Vb address, then the Vb Mandant address, then the Pg person. Since
                // only one family is ever set, a Vb value is returned as stored with no Pg
                // fallback. On the Pg side a natural person supplies BerufTaetig in place of a
                // Branche.
                if (vbAdresse != null) return vbAdresse.Branche;
                else if (vbMandantAdresse != null) return vbMandantAdresse.Branche;
                if (GetPgPerson() is JuristischePerson)
                    return (GetPgPerson() as JuristischePerson).Branche;
                if (GetPgPerson() is NatuerlichePerson)
                    return (GetPgPerson() as NatuerlichePerson).BerufTaetig;
                return string.Empty;
            }
        }

        internal string PersonAnrede
        {
            get
            {
                if (vbAdresse != null) return vbAdresse.Anrede;
                else if (vbMandantAdresse != null) return vbMandantAdresse.Anrede;
                if (GetPgPerson() is NatuerlichePerson)
                {
                    NatuerlichePerson person = (GetPgPerson() as NatuerlichePerson);
                    // Unbekannt produces an empty Anrede. Other values are turned into their
                    // descriptive text through DescriptiveEnumConverter rather than the enum
                    // member name.
                    if (person.Geschlecht != Geschlechter.Unbekannt)
                    {
                        DescriptiveEnumConverter conv = new DescriptiveEnumConverter(typeof(Geschlechter));
                        return conv.ConvertToString(person.Geschlecht);
                    }
                }
                return string.Empty;
            }
        }

        internal string PersonBriefanrede
        {
            get
            {
                // A Briefanrede stored on the Pg person takes precedence. Only when it is empty is
                // a fixed fragment chosen by gender or by JuristischePerson. A natural person
                // whose gender is neither case gets an empty string.
                if (vbAdresse != null) return vbAdresse.Briefanrede;
                else if (vbMandantAdresse != null) return vbMandantAdresse.Briefanrede;
                if (GetPgPerson() != null)
                {
                    if (!string.IsNullOrEmpty(GetPgPerson().Briefanrede))
                        return GetPgPerson().Briefanrede;
                    if (GetPgPerson() is NatuerlichePerson)
                    {
                        NatuerlichePerson person = (GetPgPerson() as NatuerlichePerson);
                        switch (person.Geschlecht)
                        {
                            case Geschlechter.Maennlich:
                                return "r *";
                            case Geschlechter.Weiblich:
                                return " *";
                        }
                    }
                    if (GetPgPerson() is JuristischePerson)
                        return " *";
                }
                return string.Empty;
            }
        }

        internal string PersonBriefanrede2
        {
            get
            {
                // Mirrors PersonBriefanrede but reads Briefanrede2, falling back to the same fixed
                // fragments for the same cases.
                if (vbAdresse != null) return vbAdresse.Briefanrede2;
                else if (vbMandantAdresse != null) return vbMandantAdresse.Briefanrede2;
                if (GetPgPerson() != null)
                {
                    if (!string.IsNullOrEmpty(GetPgPerson().Briefanrede2))
                        return GetPgPerson().Briefanrede2;
                    if (GetPgPerson() is NatuerlichePerson)
                    {
                        NatuerlichePerson person = (GetPgPerson() as NatuerlichePerson);
                        switch (person.Geschlecht)
                        {
                            case Geschlechter.Maennlich:
                                return "r *";
                            case Geschlechter.Weiblich:
                                return " *";
                        }
                    }
                    if (GetPgPerson() is JuristischePerson)
                        return " *";
                }
                return string.Empty;
            }
        }

        internal string PersonTitel1
        {
            get
            {
                // The Vb Titel feeds Titel1. On the Pg side only natural persons carry titles, so
                // a JuristischePerson gets an empty string, and the same holds for Titel2 to
                // Titel4.
                if (vbAdresse != null) return vbAdresse.Titel;
                else if (vbMandantAdresse != null) return vbMandantAdresse.Titel;
                if (GetPgPerson() is NatuerlichePerson)
                    return (GetPgPerson() as NatuerlichePerson).Titel1;
                return string.Empty;
            }
        }

        internal string PersonTitel2
        {
            get
            {
                if (vbAdresse != null) return vbAdresse.Titel2;
                else if (vbMandantAdresse != null) return vbMandantAdresse.Titel2;
                if (GetPgPerson() is NatuerlichePerson)
                    return (GetPgPerson() as NatuerlichePerson).Titel2;
                return string.Empty;
            }
        }

        internal string PersonTitel3
        {
            get
            {
                if (vbAdresse != null) return vbAdresse.Titel3;
                else if (vbMandantAdresse != null) return vbMandantAdresse.Titel3;
                if (GetPgPerson() is NatuerlichePerson)
                    return (GetPgPerson() as NatuerlichePerson).Titel3;
                return string.Empty;
            }
        }

        internal string PersonTitel4
        {
            get
            {
                if (vbAdresse != null) return vbAdresse.Titel4;
                else if (vbMandantAdresse != null) return vbMandantAdresse.Titel4;
                if (GetPgPerson() is NatuerlichePerson)
                    return (GetPgPerson() as NatuerlichePerson).Titel4;
                return string.Empty;
            }
        }

        public string PersonName
        {
            get
            {
                // Both Pg person kinds expose Name1, so juristic persons get a name here even
                // though they have no Vorname.
                if (vbAdresse != null) return vbAdresse.Name;
                else if (vbMandantAdresse != null) return vbMandantAdresse.Name;
                if (GetPgPerson() is NatuerlichePerson)
                    return (GetPgPerson() as NatuerlichePerson).Name1;
                if (GetPgPerson() is JuristischePerson)
                    return (GetPgPerson() as JuristischePerson).Name1;
                return string.Empty;
            }
        }

        public string PersonName2
        {
            get
            {
                // Only the Pg side has a second name. Vb instances never have a Pg person, so they
                // always get an empty string.
                if (GetPgPerson() is NatuerlichePerson)
                    return (GetPgPerson() as NatuerlichePerson).Name2;
                if (GetPgPerson() is JuristischePerson)
                    return (GetPgPerson() as JuristischePerson).Name2;
                return string.Empty;
            }
        }

        public int MandantNummer
        {
            get
            {
                // For a Pg Mandant this returns pgMandant.Nummer, not the VbNummer that
                // Mandantennummer reports, so the two properties can differ for the same instance.
                if (vbMandant != null)
                    return (int)vbMandant.Nummer;
                if (pgMandant != null)
                    return pgMandant.Nummer;
                return 0;
            }
        }

        public string MandantName
        {
            get
            {
                // A Pg Mandant supplies its Bezeichnung as the name. Person kinds and None give an
                // empty string.
                if (vbMandant != null) 
                    return vbMandant.Name;
                if (pgMandant != null)
                    return pgMandant.Bezeichnung;
                return string.Empty;
            }
        }

        internal string PersonVorname
        {
            get
            {
                if (vbAdresse != null) return vbAdresse.Vorname;
                else if (vbMandantAdresse != null) return vbMandantAdresse.Vorname;
                if (GetPgPerson() is NatuerlichePerson)
                    return (GetPgPerson() as NatuerlichePerson).Vorname1;
                return string.Empty;
            }
        }

        internal string PersonVorname2
        {
            get
            {
                // Only Pg natural persons have a second Vorname; every other kind gets an empty
                // string.
                if (GetPgPerson() is NatuerlichePerson)
                    return (GetPgPerson() as NatuerlichePerson).Vorname2;
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns true with the first matching entry, and otherwise false with both outputs set to
        /// empty strings; every return path assigns both out parameters. The Vb lookup uses
        /// vbAdresse if present, otherwise the Vb Mandant address. When it finds nothing, the
        /// method falls through to the Pg lookup, which yields nothing for Vb kinds.
        /// </summary>
        internal bool GetKommunikation(KommunikationsWerte komWerte,
            out string nummer, out string bemerkung)
        {
            Vallalia.Stamm.Adresse vbAdr = vbAdresse != null ? vbAdresse : vbMandantAdresse;
            if (vbAdr != null)
            {
                string[] searchArts = new string[0];
                // Each kind maps to candidate Art names tried in order. Example: for Telefon with
                // entries "Telefon 2" and "TELEFON 1", no "telefon" entry exists, so "TELEFON 1"
                // is returned because case is ignored and it is tried before "telefon 2". Values
                // not listed leave the array empty and skip the search.
                switch (komWerte)
                {
                    case KommunikationsWerte.Telefon:
                        searchArts = new string[] { "telefon", "telefon 1", "telefon 2" };
                        break;
                    case KommunikationsWerte.Fax:
                        searchArts = new string[] { "telefax", "telefax 1", "telefax 2" };
                        break;
                    case KommunikationsWerte.EMail:
                        searchArts = new string[] { "email" };
                        break;
                    case KommunikationsWerte.Webadresse:
                        searchArts = new string[] { "internet" };
                        break;
                }
                if (searchArts.Length > 0)
                {
                    Vallalia.Stamm.Kommunikationseintrag found = null;
                    foreach (string art in searchArts)
                    {
                        if ((found = FindVbKontakt(vbAdr, art)) != null)
                            break;
                    }
                    if (found != null)
                    {
                        nummer = found.Nummer;
                        bemerkung = found.Bemerkung;
                        return true;
                    }
                }
            }

            DrariRia.Person pgPerson = GetPgPerson();
            if (pgPerson != null)
            {
                Kontaktarten kontaktArt = Kontaktarten.Undefiniert;
                // Maps the requested kind onto the Pg Kontaktarten; Webadresse becomes HomePage.
                // Unlisted values stay Undefiniert and skip the lookup.
                switch (komWerte)
                {
                    case KommunikationsWerte.Telefon:
                        kontaktArt = Kontaktarten.Telefon;
                        break;

                    case KommunikationsWerte.Fax:
                        kontaktArt = Kontaktarten.Fax;
                        break;
                    case KommunikationsWerte.EMail:
                        kontaktArt = Kontaktarten.EMail;
                        break;
                    case KommunikationsWerte.Webadresse:
                        kontaktArt = Kontaktarten.HomePage;
                        break;
                }
                if (kontaktArt != Kontaktarten.Undefiniert)
                {
                    DrariRia.Kontakt kontakt = FindPgKontakt(pgPerson, kontaktArt);
                    if (kontakt != null)
                    {
                        nummer = kontakt.Nummer;
                        bemerkung = kontakt.Bemerkung;
                        return true;
                    }
                }
            }

            nummer = string.Empty;
            bemerkung = string.Empty;
            return false;
        }
        /// <summary>
        /// Ignores deleted date assignments and deleted contacts of another Art. A Standard contact
        /// is returned at once, and otherwise the last matching one wins. Example: non-standard A,
        /// non-standard B and standard C give C; A and B alone give B; no match gives null.
        /// </summary>
        private DrariRia.Kontakt FindPgKontakt(DrariRia.Person pers, Kontaktarten art)
        {
            DrariRia.Kontakt erg = null;
            foreach (StichtagZuordnung<DrariRia.Kontakt> item in pers.Kontakte)
            {
                if (!item.Geloescht && !item.Eigenschaft.Geloescht &&
                    item.Eigenschaft.Art == art)
                {
                    if (item.Eigenschaft.Standard)
                        return item.Eigenschaft;
                    else
                        erg = item.Eigenschaft;
                }
            }
            return erg;
        }

        /// <summary>
        /// Returns the first entry whose Art equals the name ignoring case, or null; the caller
        /// relies on that null to try its next candidate.
        /// </summary>
        private Vallalia.Stamm.Kommunikationseintrag FindVbKontakt(Vallalia.Stamm.Adresse adr, string art)
        {
            foreach (Vallalia.Stamm.Kommunikationseintrag item in adr.Kommunikationsdaten)
            {
                if (string.Equals(item.Art, art, StringComparison.OrdinalIgnoreCase))
                    return item;
            }
            return null;
        }
        #endregion //Properties

        #region Functions

        internal string PersonFullName(bool vornameFirst)
        {
            // Uses a single space as the separator.
            return PersonFullName(vornameFirst, " ");
        }

        internal string PersonFullName(bool vornameFirst, string separator)
        {
            // vornameFirst chooses whether the Vorname goes before or after PersonName. The
            // Strings helpers attach the separator to the Vorname side only.
            if (vornameFirst)
                return Vallalia.Common.Strings.AppendText(this.PersonVorname, separator) + this.PersonName;
            else
                return this.PersonName + Vallalia.Common.Strings.PrependText(PersonVorname, separator);
        }

        /// <summary>
        /// Vergleicht Adressobjekte miteinander, und stellt fest obs sich um dieselbe Adresse handelt.
        /// </summary>
        public bool IsSameAdresse(BausteinAdresse adr)
        {
            // Looser than Equals because it compares keys across kinds and stops at the first
            // match. Example: a Pg Person and a Pg Mandant whose Person has the same Id match,
            // because GetPgPerson resolves the Mandant to its Person. No key links a Vb instance
            // to a Pg one, and two separate None instances do not match.
            if (adr == null)
                return false;
            if (object.ReferenceEquals(adr, this))
                return true;

            // Pg- und PgMandanten Adressen
            if (this.GetPgPerson() != null && adr.GetPgPerson() != null && this.GetPgPerson().Id == adr.GetPgPerson().Id)
                return true;
            if (this.PgMandant != null && adr.PgMandant != null && this.PgMandant.Id == adr.PgMandant.Id)
                return true;

            // VbMandanten/VbAdressen
            if (VbMandant != null && adr.VbMandant != null && VbMandant.Nummer == adr.VbMandant.Nummer)
                return true;
            if (VbAdresse != null && adr.VbAdresse != null &&
                string.Equals(VbAdresse.Adresscode, adr.VbAdresse.Adresscode, StringComparison.OrdinalIgnoreCase))
                return true;
            return false;
        }

        /// <summary>
        /// A Pg Person instance returns its own person, and a Pg Mandant returns the Mandant's
        /// Person. Vb kinds and None get null, which is why every Person* getter ends in its empty
        /// default for them.
        /// </summary>
        internal DrariRia.Person GetPgPerson()
        {
            if (PgPerson != null) return PgPerson;
            else if (PgMandant != null) return PgMandant.Person;
            return null;
        }

        public override string ToString()
        {
            // Checks the sources in a fixed order. A None instance falls back to the default
            // object text.
            if (VbMandant != null)
                return VbMandant.ToString();
            if (VbAdresse != null)
                return VbAdresse.ToString();
            if (PgMandant != null)
                return PgMandant.ToString();
            if (PgPerson != null)
                return PgPerson.ToString();
            return base.ToString();
        }
        #endregion //Functions

        #region Enum

        /// <summary>
        /// None is the first member and so has the underlying value 0; the underlying values feed
        /// into the cached hash codes.
        /// </summary>
        public enum BausteinAdresseTyp { None, VbMandant, VbAdresse, PgMandant, PgPerson }
        #endregion //Enum

        #region IEquatable Members

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        public override int GetHashCode()
        {
            // Returns the value fixed at construction, so the key fields it came from are not read
            // again here.
            return hashCode;
        }

        public override bool Equals(object obj)
        {
            // null and objects of any other type compare as unequal.
            if (obj is BausteinAdresse)
                return this.Equals((BausteinAdresse)obj);
            return false;
        }

        public bool Equals(BausteinAdresse other)
        {
            // Instances of different kinds are never equal, even when IsSameAdresse would report
            // them as the same address. Within a kind, only the key also used for the hash is
            // compared, with Adresscode compared ignoring case.
            if (object.ReferenceEquals(other, null))
                return false;
            if (this.typ == other.typ)
            {
                switch (this.typ)
                {
                    case BausteinAdresseTyp.VbMandant:
                        return this.vbMandant.Nummer == other.vbMandant.Nummer;
                    case BausteinAdresseTyp.VbAdresse:
                        return string.Equals(this.vbAdresse.Adresscode, other.vbAdresse.Adresscode,StringComparison.OrdinalIgnoreCase);
                    case BausteinAdresseTyp.PgMandant:
                        return this.pgMandant.Id == other.pgMandant.Id;
                    case BausteinAdresseTyp.PgPerson:
                        return this.pgPerson.Id == other.pgPerson.Id;
                }
            }
            return false;
        }

        #endregion //IEquatable members

    }
}
