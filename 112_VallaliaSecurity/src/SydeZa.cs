/*
 * Defines two fixed catalogs of privileges, one for Kanzlei work and one for TicketManager, plus
 * the account objects that hold the rights granted for them. Each account keeps a dictionary from
 * a key of privilege id, Mandant number and Bereich number to a set of RightFlags. A
 * Sachbearbeiter is built from an interop record, and its constructor copies that record's rights
 * into the dictionary through SetPrivileges. Callers then read a right by passing one of the
 * catalog privileges to GetPrivilege. AccountComparer supplies three shared orderings for sorting
 * accounts, and Sachbearbeiter supports edit and cancel for data binding.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using Vallalia.Security.Interop;
using System.Diagnostics;
using System.ComponentModel;

namespace Vallalia.Security
{
    #region Privilegien
    #region KanzleiPrivilege
    /// <summary>
    /// Stellt einen bestimmten Benutzerberechtigungstyp für Kanzleien da.
    /// </summary>
    public sealed class KanzleiPrivilege : Privilege
    {
        /// <summary>
        /// The first constructor argument links each privilege to its parent, and null marks a
        /// root. The four roots are this field, CreateVorgangAnhang, ViewFremdVorgangAnhang and
        /// ViewKundenInfo, and every other privilege descends from one of them. Static fields
        /// initialize in textual order, so a parent must be declared above any child that names it,
        /// or the child would receive null. The All array further down is built after every field
        /// here is set, so none of its entries is null.
        /// </summary>
        public static KanzleiPrivilege StartVorgangsverwaltung = new KanzleiPrivilege(null, PrivilegeIDs.Vorgangsverwaltung, "Vorgangsverwaltung starten", "Gibt an, ob ein Benutzer die Vorgangsverwaltung und die LEA-Erfassung starten darf.");
        public static readonly KanzleiPrivilege EditStammdaten = new KanzleiPrivilege(StartVorgangsverwaltung, PrivilegeIDs.EditStammdaten, "Stammdaten bearbeiten", "Gibt an, ob der Benutzer die Stammdaten der Kanzleiorganisation bearbeiten darf.");
        public static readonly KanzleiPrivilege EditVerrechnungssaetze = new KanzleiPrivilege(EditStammdaten, PrivilegeIDs.EditVerrechnungssaetze, "Verrechnungssätze bearbeiten", "Gibt an, ob der Benutzer die verschiedenen Verrechnungssätze bearbeiten darf.");
        public static readonly KanzleiPrivilege CreateStdAuftrag = new KanzleiPrivilege(EditStammdaten, PrivilegeIDs.CreateStdAuftrag, "Standardaufträge anlegen", "Gibt an, ob der Benutzer Standardaufträge anlegen darf.");
        public static readonly KanzleiPrivilege EditStdAuftrag = new KanzleiPrivilege(EditStammdaten, PrivilegeIDs.EditStdAuftrag, "Standardaufträge verändern", "Gibt an, ob der Benutzer bestehende Standardaufträge verändern darf.");
        /// <summary>
        /// Worked chain: DeleteStdAuftrag has parent EditStdAuftrag, then EditStammdaten, then
        /// StartVorgangsverwaltung, then null, which makes it four levels deep.
        /// </summary>
        public static readonly KanzleiPrivilege DeleteStdAuftrag = new KanzleiPrivilege(EditStdAuftrag, PrivilegeIDs.DeleteStdAuftrag, "Standardaufträge löschen", "Gibt an, ob der Benutzer bestehende Standardaufträge löschen darf.");
        public static readonly KanzleiPrivilege CreateMdAuftrag = new KanzleiPrivilege(EditStammdaten, PrivilegeIDs.CreateMdAuftrag, "Mandantenaufträge anlegen", "Gibt an, ob der Benutzer Mandantenaufträge anlegen darf.");
        public static readonly KanzleiPrivilege EditMdAuftrag = new KanzleiPrivilege(EditStammdaten, PrivilegeIDs.EditMdAuftrag, "Mandantenaufträge verändern", "Gibt an, ob der Benutzer bestehende Mandantenaufträge verändern darf.");
        /// <summary>
        /// Mirrors the Standardauftrag branch: DeleteMdAuftrag goes through EditMdAuftrag and
        /// EditStammdaten up to StartVorgangsverwaltung.
        /// </summary>
        public static readonly KanzleiPrivilege DeleteMdAuftrag = new KanzleiPrivilege(EditMdAuftrag, PrivilegeIDs.DeleteMdAuftrag, "Mandantenaufträge löschen", "Gibt an, ob der Benutzer bestehende Mandantenaufträge löschen darf.");
        public static readonly KanzleiPrivilege CreateVorgang = new KanzleiPrivilege(StartVorgangsverwaltung, PrivilegeIDs.CreateVorgang, "Vorgang erfassen", "Gibt an, ob ein Benutzer einen Vorgang erfassen darf.");
        public static readonly KanzleiPrivilege EditOwnVorgang = new KanzleiPrivilege(StartVorgangsverwaltung, PrivilegeIDs.EditOwnVorgang, "Eigene Erfassungen ändern", "Gibt an, ob ein Benutzer eigene Vorgänge ändern darf.");
        public static readonly KanzleiPrivilege DeleteOwnVorgang = new KanzleiPrivilege(StartVorgangsverwaltung, PrivilegeIDs.DeleteOwnVorgang, "Eigene Erfassungen löschen", "Gibt an, ob ein Benutzer bestehende Vorgänge löschen darf.");
        public static readonly KanzleiPrivilege ViewFremdVorgang = new KanzleiPrivilege(StartVorgangsverwaltung, PrivilegeIDs.ViewFremdVorgang, "Erfassungen anderer sehen", "Gibt an, ob ein Benutzer Vorgänge anderer Sachbearbeiter sehen darf.");
        /// <summary>
        /// Create, edit and delete for other users' Vorgänge all share ViewFremdVorgang as their
        /// parent. Edit and delete hang directly below view and are not nested under create.
        /// </summary>
        public static readonly KanzleiPrivilege CreateFremdVorgang = new KanzleiPrivilege(ViewFremdVorgang, PrivilegeIDs.CreateFremdVorgang, "Vorgang für andere erfassen", "Gibt an, ob ein Benutzer Vorgänge für andere Sachbearbeiter erfassen darf.");
        public static readonly KanzleiPrivilege EditFremdVorgang = new KanzleiPrivilege(ViewFremdVorgang, PrivilegeIDs.EditFremdVorgang, "Fremd-Erfassungen ändern", "Gibt an, ob ein Benutzer bestehende Vorgänge anderer Sachbearbeiter ändern darf.");
        public static readonly KanzleiPrivilege DeleteFremdVorgang = new KanzleiPrivilege(ViewFremdVorgang, PrivilegeIDs.DeleteFremdVorgang, "Erfassungen anderer löschen", "Gibt an, ob ein Benutzer bestehende Vorgänge anderer Sachbearbeiter löschen darf.");
        public static readonly KanzleiPrivilege CreateVorgangAnhang = new KanzleiPrivilege(null, PrivilegeIDs.CreateVorgangAnhang, "Anhänge erstellen", "Gibt an, ob ein Benutzer Vorgang-Anhänge erstellen darf.");
        public static readonly KanzleiPrivilege EditOwnVorgangAnhang = new KanzleiPrivilege(CreateVorgangAnhang, PrivilegeIDs.EditOwnVorgangAnhang, "Eigene Anhänge verändern", "Gibt an, ob ein Benutzer bestehende Vorgang-Anhänge verändern darf (wenn eine Änderung überhaupt möglich ist).");
        /// <summary>
        /// The own-attachment branch is a straight line: DeleteOwnVorgangAnhang, then
        /// EditOwnVorgangAnhang, then the root CreateVorgangAnhang.
        /// </summary>
        public static readonly KanzleiPrivilege DeleteOwnVorgangAnhang = new KanzleiPrivilege(EditOwnVorgangAnhang, PrivilegeIDs.DeleteOwnVorgangAnhang, "Eigene Anhänge löschen", "Gibt an, ob ein Benutzer eigene Vorgang-Anhänge löschen darf (wenn Löschen überhaupt möglich ist).");
        public static readonly KanzleiPrivilege ViewFremdVorgangAnhang = new KanzleiPrivilege(null, PrivilegeIDs.ViewFremdVorgangAnhang, "Fremd-Anhänge sehen", "Gibt an, ob ein Benutzer bestehende Vorgang-Anhänge anderer Sachbearbeiter in der Anhangsliste überhaupt sehen darf.");
        public static readonly KanzleiPrivilege OpenFremdVorgangAnhang = new KanzleiPrivilege(ViewFremdVorgangAnhang, PrivilegeIDs.OpenFremdVorgangAnhang, "Fremd-Anhänge öffnen", "Gibt an, ob ein Benutzer bestehende Anhänge anderer Sachbearbeiter öffnen darf.");
        public static readonly KanzleiPrivilege EditFremdVorgangAnhang = new KanzleiPrivilege(OpenFremdVorgangAnhang, PrivilegeIDs.EditFremdVorgangAnhang, "Fremd-Anhänge verändern", "Gibt an, ob ein Benutzer bestehende Vorgang-Anhänge anderer Sachbearbeiter verändern darf (wenn eine Änderung überhaupt möglich ist).");
        /// <summary>
        /// This one hangs directly on ViewFremdVorgangAnhang. It is therefore a sibling of
        /// OpenFremdVorgangAnhang, not a child of EditFremdVorgangAnhang.
        /// </summary>
        public static readonly KanzleiPrivilege DeleteFremdVorgangAnhang = new KanzleiPrivilege(ViewFremdVorgangAnhang, PrivilegeIDs.DeleteFremdVorgangAnhang, "Fremd-Anhänge löschen", "Gibt an, ob ein Benutzer bestehende Vorgang-Anhänge anderer Sachbearbeiter löschen darf (wenn Löschen überhaupt möglich ist).");
        public static readonly KanzleiPrivilege Auswertungen = new KanzleiPrivilege(StartVorgangsverwaltung, PrivilegeIDs.VorgangAuswertungen, "Auswertungen", "Gibt an, ob der Benutzer verschiedene Auswertungen starten darf.");
        public static readonly KanzleiPrivilege LeaAuswertung = new KanzleiPrivilege(Auswertungen, PrivilegeIDs.LeaAuswertung, "LEA-Auswertung", "Gibt an, ob der Benutzer die LEA-Auswertung starten darf.");
        public static readonly KanzleiPrivilege PauschalenAuswertung = new KanzleiPrivilege(Auswertungen, PrivilegeIDs.PauschalenAuswertung, "Pauschalen-Auswertung", "Gibt an, ob der Benutzer die Pauschalen-Auswertung starten darf.");
        public static readonly KanzleiPrivilege PauschalenZeitAuswertung = new KanzleiPrivilege(Auswertungen, PrivilegeIDs.PauschalenZeitAuswertung, "Pauschalen/Zeit-Auswertung", "Gibt an, ob der Benutzer die Pauschalen/Zeit-Auswertung starten darf.");
        public static readonly KanzleiPrivilege SachbearbeiterZeituebersicht = new KanzleiPrivilege(Auswertungen, PrivilegeIDs.SachbearbeiterZeituebersicht, "Sachbearbeiter Zeitübersicht", "Gibt an, ob der Benutzer die Sachbearbeiter-Zeitübersicht starten darf.");
        public static readonly KanzleiPrivilege StatistikAuswertung = new KanzleiPrivilege(Auswertungen, PrivilegeIDs.StatistikAuswertung, "Statistik-Auswertung", "Gibt an, ob der Benutzer die Statistik-Auswertung starten darf.");
        /// <summary>
        /// StatistikUebernahme sits three levels below the root: StatistikAuswertung, Auswertungen,
        /// then StartVorgangsverwaltung.
        /// </summary>
        public static readonly KanzleiPrivilege StatistikUebernahme = new KanzleiPrivilege(StatistikAuswertung, PrivilegeIDs.StatistikUebernahme, "Statistik-Übernahme", "Gibt an, ob der Benutzer die Statistik-Übernahme starten darf.");
        public static readonly KanzleiPrivilege Rechnungsmodul = new KanzleiPrivilege(StartVorgangsverwaltung, PrivilegeIDs.Rechnungsmodul, "Rechnungsmodul starten", "Gibt an, ob der Benutzer das Rechnungsmodul starten darf.");
        public static readonly KanzleiPrivilege CreateRechnung = new KanzleiPrivilege(Rechnungsmodul, PrivilegeIDs.CreateRechnung, "Rechnungen erstellen", "Gibt an, ob der Benutzer Rechnungen erstellen darf.");
        /// <summary>
        /// Editing and deleting invoices are both children of CreateRechnung. Journal and printing
        /// hang directly on Rechnungsmodul.
        /// </summary>
        public static readonly KanzleiPrivilege EditRechnung = new KanzleiPrivilege(CreateRechnung, PrivilegeIDs.EditRechnung, "Rechnungen verändern", "Gibt an, ob der Benutzer bestehende Rechnungen verändern darf.");
        public static readonly KanzleiPrivilege DeleteRechnung = new KanzleiPrivilege(CreateRechnung, PrivilegeIDs.DeleteRechnung, "Rechnungen löschen", "Gibt an, ob der Benutzer bestehende Rechnungen löschen oder stornieren darf.");
        public static readonly KanzleiPrivilege Rechnungsjournal = new KanzleiPrivilege(Rechnungsmodul, PrivilegeIDs.Rechnungsjournal, "Rechnungsjournal öffnen", "Gibt an, ob der Benutzer das Rechnungsjournal öffnen darf.");
        public static readonly KanzleiPrivilege RechnungDrucken = new KanzleiPrivilege(Rechnungsmodul, PrivilegeIDs.RechnungDrucken, "Rechnungen drucken", "Gibt an, ob der Benutzer Rechnungen drucken darf.");
        public static readonly KanzleiPrivilege ViewKundenInfo = new KanzleiPrivilege(null, PrivilegeIDs.ViewKundenInfo, "Kundeninfo lesen", "Gibt an, ob der Benutzer die Kundeninfo lesen darf.");
        public static readonly KanzleiPrivilege EditKundenInfo = new KanzleiPrivilege(ViewKundenInfo, PrivilegeIDs.EditKundenInfo, "Kundeninfo ändern", "Gibt an, ob der Benutzer die Werte der Kundeninfo ändern darf.");
        /// <summary>
        /// The Kundeninfo branch is a chain of three, from EditKundenInfoStamm through
        /// EditKundenInfo to the root ViewKundenInfo.
        /// </summary>
        public static readonly KanzleiPrivilege EditKundenInfoStamm = new KanzleiPrivilege(EditKundenInfo, PrivilegeIDs.EditKundenInfoStamm, "Kundeninfostruktur ändern", "Gibt an, ob der Benutzer die Struktur der Kundeninfo ändern darf.");

        /// <summary>
        /// The constructor is private, so the only KanzleiPrivilege instances are the static fields
        /// above. The parent is typed as the general Privilege and is handed unchanged to the base
        /// constructor.
        /// </summary>
        private KanzleiPrivilege(Privilege parent, PrivilegeIDs id, string bezeichnung, string beschreibung) : base(parent, id, bezeichnung, beschreibung)
		{ }

        /// <summary>
        /// Gibt an, ob die Privileg die Angabe eines Bereichs unterstützt.
        /// </summary>
        internal override bool SupportsBereichNr
        {
            get
            {
                // Kanzlei privileges report that a Bereich number applies to them.
                return true;
            }
        }

        /// <summary>
        /// Gibt an, ob die Privileg die Angabe eines Mandanten unterstützt.
        /// </summary>
        internal override bool SupportsMandantNr
        {
            get
            {
                // Kanzlei privileges report that a Mandant number does not apply to them.
                return false;
            }
        }

        /// <summary>
        /// Liste aller bekannten Privilegien für Kanzleien.
        /// </summary>
        public static readonly KanzleiPrivilege[] All = new KanzleiPrivilege[] {
            StartVorgangsverwaltung,
            EditStammdaten,
            EditVerrechnungssaetze,
            CreateStdAuftrag,
            EditStdAuftrag,
            DeleteStdAuftrag,
            CreateMdAuftrag,
            EditMdAuftrag,
            DeleteMdAuftrag,
            CreateVorgang,
            EditOwnVorgang,
            DeleteOwnVorgang,
            ViewFremdVorgang,
            CreateFremdVorgang,
            EditFremdVorgang,
            DeleteFremdVorgang,
            CreateVorgangAnhang,
            EditOwnVorgangAnhang,
            DeleteOwnVorgangAnhang,
            ViewFremdVorgangAnhang,
            OpenFremdVorgangAnhang,
            EditFremdVorgangAnhang,
            DeleteFremdVorgangAnhang,
            Auswertungen,
            LeaAuswertung,
            PauschalenAuswertung,
            PauschalenZeitAuswertung,
            SachbearbeiterZeituebersicht,
            StatistikAuswertung,
            StatistikUebernahme,
            Rechnungsmodul,
            CreateRechnung,
            EditRechnung,
            DeleteRechnung,
            Rechnungsjournal,
            RechnungDrucken,
            ViewKundenInfo,
            EditKundenInfo,
            EditKundenInfoStamm
        };
    }
    #endregion

    /// <summary>
    /// Enthält Methoden zum sortieren von <see cref="Account"/>-Instanzen nach verschiedenen Kriterien.
    /// </summary>
    public class AccountComparer<T> : IComparer<T> where T : Account
    {
        /// <summary>
        /// The enum has no member for zero. A mode is only ever assigned through the private
        /// constructor, with one of these three values.
        /// </summary>
        enum CompareModes
        {
            /// <summary>
            /// Sortiere nach Id.
            /// </summary>
            Id = 1,
            /// <summary>
            /// Sortiere nach Name.
            /// </summary>
            Name = 2,
            /// <summary>
            /// Sortiere nach Typ (Benutzer, Gruppe) und Namen.
            /// </summary>
            TypeAndName = 3,
        }

        /// <summary>
        /// The mode is fixed when the instance is constructed and decides which branch Compare
        /// takes.
        /// </summary>
        CompareModes mode;

        /// <summary>
        /// The constructor is private, so only the three static instances ById, ByName and
        /// ByTypeAndName exist. Each closed generic type, such as
        /// AccountComparer&lt;Sachbearbeiter&gt;, gets its own three.
        /// </summary>
        private AccountComparer(CompareModes mode)
        {
            this.mode = mode;
        }

        /// <summary>
        /// The interface is implemented explicitly, so Compare is reachable only through an
        /// IComparer&lt;T&gt; reference. Both arguments are dereferenced without a check, so
        /// neither may be null.
        /// </summary>
        int IComparer<T>.Compare(T x, T y)
        {
            switch (mode)
            {
                case CompareModes.Id:
                    // Ids are ints and sort ascending, for example 3 before 17.
                    return x.Id.CompareTo(y.Id);
                case CompareModes.Name:
                    // The order follows the culture of the calling thread at the moment of
                    // comparison. The same list can therefore sort differently under a different
                    // culture.
                    return String.Compare(x.Name, y.Name, StringComparison.CurrentCulture);
                case CompareModes.TypeAndName:
                    // Accounts of the same kind are ordered by name alone. When they differ, a
                    // group always sorts first. For example, group "Zeta" against user "Alpha"
                    // returns -1, so the group comes first despite its name.
                    if (x.IsGroup == y.IsGroup)
                    {
                        return String.Compare(x.Name, y.Name, StringComparison.CurrentCulture);
                    }
                    else if (x.IsGroup)
                    {
                        return -1;
                    }
                    else
                    {
                        return 1;
                    }
                default:
                    // Only reachable if mode held a value outside the three defined modes.
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Eine Instanz des Comparators, der nach Id sortiert.
        /// </summary>
        public static readonly AccountComparer<T> ById = new AccountComparer<T>(CompareModes.Id);
        /// <summary>
        /// Eine Instanz des Comparators, der nach Name sortiert.
        /// </summary>
        public static readonly AccountComparer<T> ByName = new AccountComparer<T>(CompareModes.Name);
        /// <summary>
        /// Eine Instanz des Comparators, der nach Typ und Name sortiert.
        /// </summary>
        public static readonly AccountComparer<T> ByTypeAndName = new AccountComparer<T>(CompareModes.TypeAndName);
    }

    /// <summary>
    /// Stellt die Basisklasse für die von einem Agenten manipulierbaren Klassen dar.
    /// </summary>
    [Serializable, DebuggerDisplay("{Id} {Name}")]
    public abstract class Account : IDataErrorInfo, INotifyPropertyChanged
    {
        string name;
        int id;
        /// <summary>
        /// Subscribers are not written out when the object is serialized. After deserialization the
        /// field is null until someone subscribes again, which OnPropertyChanged tolerates.
        /// </summary>
        [NonSerialized]
        PropertyChangedEventHandler propertyChanged;
        /// <summary>
        /// Maps a combination of privilege id, Mandant number and Bereich number to its flags.
        /// Entries whose value would be None are removed instead of stored, so the map only ever
        /// holds granted rights.
        /// </summary>
        private readonly Dictionary<PrivilegeKey, RightFlags> privileges;

        /// <summary>
        /// Gibt den Typ des Elements an.
        /// </summary>
        public abstract AccountTypes EntityType { get; internal set; }

        /// <summary>
        /// Gibt an, ob das Element eine Gruppe ist.
        /// </summary>
        internal abstract bool IsGroup { get; }

        /// <summary>
        /// Stellt eine Fehlerbeschreibung für ein Objekt dar.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected abstract string Error { get; }

        /// <summary>
        /// Stellt eine Fehlerbeschreibung für einen bestimmten Spaltennamen dar.
        /// </summary>
        /// <param name="columnName">Der Spaltenname, der den Fehler verursacht.</param>
        /// <returns>Wenn das Objekt gültig ist, gibt diese Eigenschaft den Wert null oder eine leere Zeichenfolge zurück ([Visual Basic]Nothing oder String.Empty). Andernfalls wird mit dieser Eigenschaft eine Fehlermeldung zurückgegeben.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected abstract string ColumnError(string columnName);

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="Account"/>-Klasse.
        /// </summary>
         protected Account()
        {
            // Base constructors run before derived constructor bodies. The map therefore already
            // exists when Sachbearbeiter's constructor loads rights into it.
            this.privileges = new Dictionary<PrivilegeKey, RightFlags>();
        }

        /// <summary>
        /// Ruft den eindeutigen Bezeichner der <see cref="Account"/>-Instanz ab.
        /// </summary>
        public virtual int Id
        {
            get
            {
                return id;
            }
            // The setter is internal and raises no PropertyChanged, unlike Name.
            internal set
            {
                id = value;
            }
        }

        /// <summary>
        /// Ruft den Namen der <see cref="Account"/>-Instanz ab oder legt diesen fest.
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                // String inequality compares values, so assigning an equal name raises no event.
                if (value != name)
                {
                    name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// Ruft den Wert eines bestimmten Privilegs ab, der diesem Element zugeordnet ist.
        /// </summary>
        /// <param name="privilege">Das Privileg.</param>
        /// <param name="bereichNr">Der Bereich, für den der Wert ermittelt werden soll.</param>
        /// <param name="mandantNr">Der Mandant, für den der Wert ermittelt werden soll.</param>
        /// <returns>Eine Kombination von Ausprägungen des <see cref="RightFlags"/>-Typs.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RightFlags GetPrivilege(Privilege privilege, int bereichNr, int mandantNr)
        {
            // The check comes first because the next line reads privilege.Id.
            if (privilege == null)
                throw new ArgumentNullException("privilege");

            // PrivilegeKey takes the Mandant before the Bereich, the reverse of this method's
            // parameter order. Every key built in this class uses that same order, so reads and
            // writes find the same entry.
            PrivilegeKey key = new PrivilegeKey(privilege.Id, mandantNr, bereichNr);
            return GetPrivilege(key);
        }

        /// <summary>
        /// Setzt den Wert eines bestimmten Privilegs, der diesem Element zugeordnet ist.
        /// </summary>
        /// <param name="privilege">Das Privileg, dessen Wert gesetzt werden soll.</param>
        /// <param name="bereichNr">Der Bereich, für den der Wert gesetzt werden soll.</param>
        /// <param name="mandantNr">Der Mandant, für den der Wert gesetzt werden soll.</param>
        /// <param name="value">Eine Kombination von Ausprägungen des <see cref="RightFlags"/>-Typs.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetPrivilege(Privilege privilege, int bereichNr, int mandantNr, RightFlags value)
        {
            if (privilege == null)
                throw new ArgumentNullException("privilege");

            PrivilegeKey key = new PrivilegeKey(privilege.Id, mandantNr, bereichNr);

            // Calls the private overload, so assigning None deletes the entry instead of storing
            // it.
            SetPrivilege(key, value);
        }

        /// <summary>
        /// This internal variant takes a raw id and builds its key the same way as the public
        /// overload.
        /// </summary>
        internal RightFlags GetPrivilege(PrivilegeIDs id, int bereichNr, int mandantNr)
        {
            PrivilegeKey key = new PrivilegeKey(id, mandantNr, bereichNr);
            return GetPrivilege(key);
        }

        /// <summary>
        /// Every GetPrivilege overload funnels into this virtual method, so a derived class can
        /// change the lookup for all of them in one place.
        /// </summary>
        internal virtual RightFlags GetPrivilege(PrivilegeKey key)
        {
            RightFlags result;
            if (privileges.TryGetValue(key, out result))
            {
                return result;
            }
            else
            {
                // A missing key reads as None. A removed entry and one explicitly set to None are
                // therefore indistinguishable to readers, which is what lets the setter delete.
                return RightFlags.None;
            }
        }

        private void SetPrivilege(PrivilegeIDs id, int bereichNr, int mandantNr, RightFlags value)
        {
            PrivilegeKey key = new PrivilegeKey(id, mandantNr, bereichNr);
            SetPrivilege(key, value);
        }

        private void SetPrivilege(PrivilegeKey key, RightFlags value)
        {
            // Example: setting a key to a non-None value stores it. Setting the same key to None
            // afterwards removes it, and a later GetPrivilege returns None from the fallback
            // branch.
            if (value == RightFlags.None)
            {
                this.privileges.Remove(key);
            }
            else
            {
                this.privileges[key] = value;
            }
        }

        /// <summary>
        /// Returns the live dictionary, not a copy. Writes made through it bypass the rule that
        /// None values are removed.
        /// </summary>
        internal IDictionary<PrivilegeKey, RightFlags> Privileges
        {
            get
            {
                return privileges;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected void SetPrivileges(PrivilegeCollection rights)
        {
            // A null or empty collection leaves existing entries untouched. Nothing is cleared
            // before loading, so rights already present stay unless a record with the same key
            // overwrites them.
            if (rights != null && rights.Count > 0)
            {
                foreach (Vallalia.Security.Interop.Privilege r in rights)
                {
                    // The numeric RightID is cast to PrivilegeIDs with no range check. If two
                    // records produce the same key, the later one wins, and a record whose mask is
                    // None removes any earlier entry for that key.
                    SetPrivilege((PrivilegeIDs)r.RightID, r.BereichNr, r.MandNummer, r.Mask);
                }
            }
        }

        /// <summary>
        /// The explicit interface members forward to the protected abstract Error and ColumnError,
        /// which each derived class supplies.
        /// </summary>
        string IDataErrorInfo.Error
        {
            get
            {
                return this.Error;
            }
        }

        string IDataErrorInfo.this[string columnName]
        {
            get
            {
                return this.ColumnError(columnName);
            }
        }

        /// <summary>
        /// These explicit accessors keep handlers in the non-serialized field. A subscriber must go
        /// through an INotifyPropertyChanged reference to attach.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add
            {
                this.propertyChanged += value;
            }
            remove
            {
                this.propertyChanged -= value;
            }
        }

        /// <summary>
        /// Löst das <see cref="INotifyPropertyChanged.PropertyChanged"/>-Ereignis aus.
        /// </summary>
        /// <param name="propertyName">Der Name der geänderten Eigenschaft.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The field is null when there are no subscribers, including right after
            // deserialization, so the check avoids a null call.
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// Stellt eine Benutzerkonto dar.
    /// </summary>
    [Serializable]
    public sealed class Sachbearbeiter : Account, IEditableObject
    {
        /// <summary>
        /// Set by the constructor from the interop record and changed afterwards only through the
        /// internal EntityType setter.
        /// </summary>
        private AccountTypes entityType;
        /// <summary>
        /// Copied once from the interop record and never changed afterwards. It feeds the
        /// validation in Error.
        /// </summary>
        private bool hasPassword;
        /// <summary>
        /// Copied once from the interop record and exposed read-only through Ausgetreten.
        /// </summary>
        private bool ausgetreten;
                
        /// <summary>
        /// Holds the snapshot between BeginEdit and EndEdit or CancelEdit. It is excluded from
        /// serialization, so a deserialized object has no pending edit.
        /// </summary>
        [NonSerialized]
        private Sachbearbeiter origCopy;

        /// <summary>
        /// This private parameterless constructor is never called in the code shown; instances come
        /// from the interop constructor.
        /// </summary>
        private Sachbearbeiter()
        { }

        internal Sachbearbeiter(Vallalia.Security.Interop.Sachbearbeiter sachbearbeiter)
        {
            this.Id = sachbearbeiter.Nummer;
            // Assigning through the Name setter raises PropertyChanged, but no handler can be
            // attached yet during construction.
            this.Name = sachbearbeiter.Name;
            // An interop record flagged as user becomes AccountTypes.User, and every other record
            // becomes AccountTypes.Sachbearbeiter. HasAccount and the password validation depend
            // on this choice.
            if (sachbearbeiter.IsUser)
                this.entityType = AccountTypes.User;
            else
                this.entityType = AccountTypes.Sachbearbeiter;
            this.hasPassword = sachbearbeiter.HasPassword;
            this.ausgetreten = sachbearbeiter.Ausgetreten;
            // The rights dictionary already exists from the base constructor, and SetPrivileges
            // fills it from the record's privilege collection.
            this.SetPrivileges(sachbearbeiter.GetPrivilegies());
        }

        /// <summary>
        /// Gibt an ob dieser Sachbearbeiter ein Benutzerkonto im Repository hat.
        /// 
        /// Ein derartiges Konto ermöglicht ihm sich zu authentifizieren, z.B. bei Anwendungen, die den Security-Agent benutzen.
        /// </summary>
        public bool HasAccount
        {
            get
            {
                // Only the User type counts as having an account. A plain Sachbearbeiter returns
                // false.
                return entityType == AccountTypes.User;
            }
        }

        /// <summary>
        /// Gibt an ob dieser Sachbearbeiter als ausgetreten markiert ist.
        /// </summary>
        public bool Ausgetreten
        {
            get
            {
                return ausgetreten;
            }
        }

        /// <summary>
        /// Ruft den Typ des Elements ab.
        /// </summary>
        public override AccountTypes EntityType
        {
            get
            {
                return entityType;
            }
            internal set
            {
                // The event is raised only on a real change, so CancelEdit restoring an unchanged
                // type stays silent.
                if (entityType != value)
                {
                    entityType = value;
                    OnPropertyChanged("EntityType");
                }
            }
        }

        /// <summary>
        /// Gibt eine Fehlermeldung zurück.
        /// </summary>
        protected override string Error
        {
            get
            {
                // The error applies only to accounts without a password. A Sachbearbeiter that has
                // no account reports an empty string even though it has no password.
                if (HasAccount && !hasPassword)
                {
                    return "Benutzer hat kein Kennwort";
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Gibt eine Fehlermeldung zurück.
        /// </summary>
        protected override string ColumnError(string columnName)
        {
            switch (columnName)
            {
                // The object-level password error is reported on the Name column, so a bound grid
                // marks the name cell. Every other column reports no error.
                case "Name":
                    return Error;
                default:
                    return string.Empty;
            }
        }

        #region Account Members

        internal override bool IsGroup
        {
            // Always false here. Under ByTypeAndName a Sachbearbeiter therefore sorts after any
            // account whose IsGroup is true.
            get { return false; }
        }

        #endregion

        #region IEditableObject Implementations

        void IEditableObject.BeginEdit()
        {
            // Only the first BeginEdit takes a snapshot. Repeated calls from data binding during
            // the same edit keep the original values.
            if (origCopy == null)
            {
                // MemberwiseClone makes a shallow copy. The snapshot shares the privileges
                // dictionary and the handler delegate with this instance, and only fields such as
                // name, id and entityType are copied by value.
                origCopy = (Sachbearbeiter)MemberwiseClone();
            }
        }

        void IEditableObject.CancelEdit()
        {
            // Without a pending snapshot, a cancel does nothing.
            if (origCopy != null)
            {
                // EntityType and Name are restored. The rights keep their edited values after a
                // cancel, and the snapshot is dropped so the next BeginEdit takes a new one.
                EntityType = origCopy.EntityType;
                // Restoring goes through the setters, so PropertyChanged fires only for values
                // that actually differ from the current ones.
                Name = origCopy.Name;
                origCopy = null;
            }
        }

        void IEditableObject.EndEdit()
        {
            // Committing means simply discarding the snapshot, and the current values stay as they
            // are.
            origCopy = null;
        }

        #endregion
    }

    #region TicketManagerPrivileges

    /// <summary>
    /// Stellt einen bestimmten Benutzerberechtigungstyp für TicketManager da.
    /// </summary>
    public sealed class TicketManagerPrivilege : Privilege
    {
        /// <summary>
        /// ReadTickets is the only root here, and each of the other four ticket privileges is its
        /// direct child.
        /// </summary>
        public static readonly TicketManagerPrivilege ReadTickets = new TicketManagerPrivilege(null, PrivilegeIDs.ReadTickets, "Tickets lesen", "Gibt an, ob ein Benutzer die Tickets öffnen darf.");
        public static readonly TicketManagerPrivilege CreateTicket = new TicketManagerPrivilege(ReadTickets, PrivilegeIDs.CreateTickets, "Tickets anlegen", "Gibt an, ob der Benutzer ein neues Ticket anlegen darf.");
        public static readonly TicketManagerPrivilege EditTickets = new TicketManagerPrivilege(ReadTickets, PrivilegeIDs.EditTickets, "Tickets bearbeiten", "Gibt an, ob der Benutzer bestehende Tickets bearbeiten darf.");
        public static readonly TicketManagerPrivilege DeleteTickets = new TicketManagerPrivilege(ReadTickets, PrivilegeIDs.DeleteTickets, "Tickets löschen", "Gibt an, ob der Benutzer bestehende Tickets löschen darf.");
        public static readonly TicketManagerPrivilege Stammdaten = new TicketManagerPrivilege(ReadTickets, PrivilegeIDs.TicketStammdaten, "Stammdaten bearbeiten", "Gibt an, ob der Benutzer die Stammdaten wie Sachgebiete und Lea-Zuodnungen ändern darf.");

        /// <summary>
        /// The parent is typed as TicketManagerPrivilege, so a ticket privilege can only hang below
        /// another ticket privilege, never below a Kanzlei one.
        /// </summary>
        private TicketManagerPrivilege(TicketManagerPrivilege parent, PrivilegeIDs id, string bezeichnung, string beschreibung) : base(parent, id, bezeichnung, beschreibung)
		{ }

        /// <summary>
        /// Gibt an, ob die Privileg die Angabe eines Bereichs unterstützt.
        /// </summary>
        internal override bool SupportsBereichNr
        {
            get
            {
                // Like the Kanzlei privileges, ticket privileges report that a Bereich number
                // applies.
                return true;
            }
        }

        /// <summary>
        /// Gibt an, ob die Privileg die Angabe eines Mandanten unterstützt.
        /// </summary>
        internal override bool SupportsMandantNr
        {
            get
            {
                // Ticket privileges report that a Mandant number does not apply.
                return false;
            }
        }

        /// <summary>
        /// Liste aller bekannten Privilegien für TicketManager.
        /// </summary>
        public static readonly TicketManagerPrivilege[] All = new TicketManagerPrivilege[] {
            ReadTickets,
            CreateTicket,
            EditTickets,
            DeleteTickets,
            Stammdaten
        };
    }

    #endregion
    #endregion

}
