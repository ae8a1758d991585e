/*
 * Defines the fixed set of per-Mandant permissions as static readonly instances of a sealed
 * Privilege subclass. Each one is built through a private constructor from a parent instance, a
 * PrivilegeId member, a short label and a German description. Apart from Access, which passes
 * null, every instance names an earlier field as its parent, so the fields form a tree under
 * Access with the four branches Rewe, Steuern, Hausverwaltung and Orga. C# runs static field
 * initializers in declaration order, so a parent must be declared above its children and the All
 * array below every field it lists; otherwise those references would still be null when read.
 */
using System;

namespace Vallalia.Security {
    /// <summary>
    /// Static fields are never written as part of a serialized instance, and this subclass declares
    /// no instance fields of its own, so whatever gets serialized is state held by the base class.
    /// </summary>
    [Serializable]
    public sealed class MandantPrivilege : Privilege {

        /// <summary>
        /// Outside code cannot call this private constructor, and because the class is sealed no
        /// subclass can either, so new privileges of this kind are added only as static fields in
        /// this class; every argument is handed unchanged to the base constructor.
        /// </summary>
        private MandantPrivilege(Privilege parent, PrivilegeId id, string bezeichnung, string beschreibung) : base(parent, id, bezeichnung, beschreibung) {
        }

        /// <summary>
        /// Returns false for every field below, since no instance can override it; changing this
        /// value changes the answer for the whole tree at once.
        /// </summary>
        public override bool SupportsBereichNr {
            get { return false; }
        }

        /// <summary>
        /// Constant false for every instance, like SupportsBereichNr.
        /// </summary>
        public override bool SupportsFirmaId {
            get { return false; }
        }

        /// <summary>
        /// The only one of the three Supports flags that returns true in this class, and it holds
        /// for every field declared here.
        /// </summary>
        public override bool SupportsObjectId {
            get { return true; }
        }

        /// <summary>
        /// Protected, so only this class and its base see it; returns the same plural label no
        /// matter which field's instance asks.
        /// </summary>
        protected override string ObjectNamePlural {
            get { return "Mandanten"; }
        }

        /// <summary>
        /// Root of the tree and the only field built with a null parent. Every other field reaches
        /// Access by following parent arguments, for example BuchungLoeschen to BuchungKorrigieren
        /// to FibuErfassen to StartFibu to Rewe to Access. The CheckedBy argument here is free
        /// text, not a program name.
        /// </summary>
        [CheckedBy("Statt allgemeines Mandantenkennwort")]
        public static readonly MandantPrivilege Access = new MandantPrivilege(null, PrivilegeId.MandantAccess, "Mandantenzugriff", "Gibt an, ob ein Benutzer allgemeinen Zugriff auf einen Mandanten hat. Ohne diese Berechtigung kann ein Benutzer keinerlei Daten (bis auf den Namen) eines Mandanten sehen.");

        /// <summary>
        /// First branch under Access; every field declared from StartFibu down to
        /// OnlineSearchViewAllDocs sits beneath it, directly or through a Start field. Rewe itself
        /// carries no CheckedBy attribute.
        /// </summary>
        public static readonly MandantPrivilege Rewe = new MandantPrivilege(Access, PrivilegeId.MandantRewe, "vallalia.rewe", "Gibt an, ob ein Benutzer Programme aus vallalia.rewe verwenden darf.");

        /// <summary>
        /// Direct parent of FibuErfassen, FibuDokumente, FibuAuswertung, Kontoblatt, StartUStVAZM,
        /// Kontoauszugmanager, FibuZuPostgresUmschalten and OposSuche, so it heads most of the Fibu
        /// fields.
        /// </summary>
        [CheckedBy("vallalia.fibu")]
        public static readonly MandantPrivilege StartFibu = new MandantPrivilege(Rewe, PrivilegeId.StartFibu, "vallalia.fibu starten", "Gibt an, ob ein Benutzer die Finanzbuchhaltung eines Mandanten öffnen darf.");

        /// <summary>
        /// Declared with two CheckedBy attributes; repeating an attribute on one member compiles
        /// only if CheckedByAttribute allows multiple uses. Its parent is Rewe, not StartFibu, so
        /// it sits beside StartFibu rather than under it, and its PrivilegeId member is
        /// Zahlungsverkehr without the Start prefix.
        /// </summary>
        [CheckedBy("vallalia.fibu")]
        [CheckedBy("vallalia.zahlungsverkehr")]
        public static readonly MandantPrivilege StartZahlungsverkehr = new MandantPrivilege(Rewe, PrivilegeId.Zahlungsverkehr, "vallalia.zahlungsverkehr starten", "Gibt an, ob ein Benutzer den Zahlungsverkehr verwenden darf.");

        /// <summary>
        /// Head of a three-level chain: BuchungKorrigieren names FibuErfassen as parent and
        /// BuchungLoeschen names BuchungKorrigieren, so correcting and deleting sit one and two
        /// levels below entry.
        /// </summary>
        [CheckedBy("vallalia.abschluss - Datenübernahme")]
        [CheckedBy("vallalia.fibu - Datenübernahme")]
        public static readonly MandantPrivilege FibuErfassen = new MandantPrivilege(StartFibu, PrivilegeId.FibuErfassen, "Erfassen", "Gibt an, ob ein Benutzer in der Finanzbuchhaltung erfassen darf.");

        /// <summary>
        /// Parent is FibuErfassen rather than StartFibu, which puts correcting one level below
        /// entry; it shares the same CheckedBy pair used across the Fibu and Abschluss data-import
        /// fields.
        /// </summary>
        [CheckedBy("vallalia.abschluss - Datenübernahme")]
        [CheckedBy("vallalia.fibu - Datenübernahme")]
        public static readonly MandantPrivilege BuchungKorrigieren = new MandantPrivilege(FibuErfassen, PrivilegeId.BuchungKorrigieren, "Buchung korrigieren", "Gibt an, ob ein Benutzer eine Buchung korrigieren darf.");

        /// <summary>
        /// Parent is BuchungKorrigieren, making this the deepest Fibu booking field: five parent
        /// steps from Access (BuchungKorrigieren, FibuErfassen, StartFibu, Rewe, Access).
        /// </summary>
        [CheckedBy("vallalia.abschluss - Datenübernahme")]
        [CheckedBy("vallalia.fibu - Datenübernahme")]
        public static readonly MandantPrivilege BuchungLoeschen = new MandantPrivilege(BuchungKorrigieren, PrivilegeId.BuchungLoeschen, "Buchung löschen", "Gibt an, ob ein Benutzer eine Buchung löschen darf.");

        
        /// <summary>
        /// Parent of two attach fields, each of which in turn parents a delete field:
        /// BuchungAnhaegen then BuchungLoeschen, GliederungAnhaegen then GliederungLoeschen.
        /// AbschlussDokumente repeats the same shape under StartAbschluss.
        /// </summary>
        [CheckedBy("vallalia.abschluss - Datenübernahme")]
        [CheckedBy("vallalia.fibu - Datenübernahme")]
        public static readonly MandantPrivilege FibuDokumente = new MandantPrivilege(StartFibu, PrivilegeId.FibuDokumente, "Dokumente", "Der Anwender darf in der Fibu Dokument-Anhänge bearbeiten");

        /// <summary>
        /// Direct child of FibuDokumente and parent of FibuDokumenteBuchungLoeschen.
        /// </summary>
        [CheckedBy("vallalia.abschluss - Datenübernahme")]
        [CheckedBy("vallalia.fibu - Datenübernahme")]
        public static readonly MandantPrivilege FibuDokumenteBuchungAnhaegen = new MandantPrivilege(FibuDokumente, PrivilegeId.FibuDokumenteBuchungAnhaegen, "Dokumente an Buchung anhängen", "Der Anwender darf in der Fibu Dokumente an Buchungen anhängen");

        /// <summary>
        /// Parent is the attach field, not FibuDokumente, so deleting documents from a booking sits
        /// one level below attaching them.
        /// </summary>
        [CheckedBy("vallalia.abschluss - Datenübernahme")]
        [CheckedBy("vallalia.fibu - Datenübernahme")]
        public static readonly MandantPrivilege FibuDokumenteBuchungLoeschen = new MandantPrivilege(FibuDokumenteBuchungAnhaegen, PrivilegeId.FibuDokumenteBuchungLoeschen, "Dokumente an Buchung löschen", "Der Anwender darf in der Fibu Dokumente von Buchungen löschen");

        /// <summary>
        /// Sibling of FibuDokumenteBuchungAnhaegen under FibuDokumente; neither is the parent of
        /// the other.
        /// </summary>
        [CheckedBy("vallalia.abschluss - Datenübernahme")]
        [CheckedBy("vallalia.fibu - Datenübernahme")]
        public static readonly MandantPrivilege FibuDokumenteGliederungAnhaegen = new MandantPrivilege(FibuDokumente, PrivilegeId.FibuDokumenteGliederungAnhaegen, "Dokumente an Gliederung anhängen", "Der Anwender darf in der Fibu Dokumente an Gliederungen anhängen");

        /// <summary>
        /// Parent is FibuDokumenteGliederungAnhaegen, mirroring the booking pair above.
        /// </summary>
        [CheckedBy("vallalia.abschluss - Datenübernahme")]
        [CheckedBy("vallalia.fibu - Datenübernahme")]
        public static readonly MandantPrivilege FibuDokumenteGliederungLoeschen = new MandantPrivilege(FibuDokumenteGliederungAnhaegen, PrivilegeId.FibuDokumenteGliederungLoeschen, "Dokumente an Gliederung löschen", "Der Anwender darf in der Fibu Dokumente von Gliederungen löschen");


        /// <summary>
        /// The first CheckedBy argument is a free description rather than a program name; the
        /// attribute takes plain strings, so nothing ties them to any other code.
        /// </summary>
        [CheckedBy("Statt Kennwort für die Fibuauswertungen")]
        [CheckedBy("vallalia.auswertungen")]
        public static readonly MandantPrivilege FibuAuswertung = new MandantPrivilege(StartFibu, PrivilegeId.FibuAuswertung, "Auswertungen öffnen", "Gibt an, ob ein Benutzer die Auswertungen in der Finanzbuchhaltung öffnen darf.");

        /// <summary>
        /// Leaf at declaration time but later gains a child: KontoAbstimmen, declared further down,
        /// names Kontoblatt as parent.
        /// </summary>
        [CheckedBy("vallalia.kontoblatt")]
        public static readonly MandantPrivilege Kontoblatt = new MandantPrivilege(StartFibu, PrivilegeId.Kontoblatt, "Kontoblatt öffnen", "Gibt an, ob ein Benutzer das Kontoblatt öffnen darf.");

        /// <summary>
        /// Direct child of Rewe; AnlagAuswertung is its only child.
        /// </summary>
        [CheckedBy("Vallalia.anlag")]
        public static readonly MandantPrivilege StartAnlag = new MandantPrivilege(Rewe, PrivilegeId.StartAnlag, "vallalia.anlag starten", "Gibt an, ob ein Benutzer die vallalia.anlag eines Mandanten öffnen darf.");

        /// <summary>
        /// Carries the same label as FibuAuswertung and AbschlussAuswertungen; only the parent and
        /// the PrivilegeId member tell the three apart.
        /// </summary>
        [CheckedBy("vallalia.auswertungen")]
        public static readonly MandantPrivilege AnlagAuswertung = new MandantPrivilege(StartAnlag, PrivilegeId.AnlagAuswertung, "Auswertungen öffnen", "Gibt an, ob ein Benutzer die Auswertungen aus vallalia.anlag öffnen darf.");

        /// <summary>
        /// Declared after the Anlag fields, yet its parent is Kontoblatt, which is already
        /// initialized by then; a field may be declared anywhere, as long as it comes after its
        /// parent.
        /// </summary>
        [CheckedBy("vallalia.kontoblatt")]
        public static readonly MandantPrivilege KontoAbstimmen = new MandantPrivilege(Kontoblatt, PrivilegeId.KontoAbstimmen, "Konto abstimmen", "Gibt an, ob der Benutzer Konten abstimmen darf.");

        
        /// <summary>
        /// Neither this field nor its two children carry a CheckedBy attribute; a field is built
        /// and listed in All without one.
        /// </summary>
        public static readonly MandantPrivilege StartUStVAZM = new MandantPrivilege(StartFibu, PrivilegeId.StartUStVaZM, "UStVA/ZM starten", "Gibt an, ob der Benutzer UStVa und ZM verwenden darf.");

        /// <summary>
        /// Direct child of StartUStVAZM.
        /// </summary>
        public static readonly MandantPrivilege UStVAZMBereitstellen = new MandantPrivilege(StartUStVAZM, PrivilegeId.UStVAZMBereitstellen, "Bereitstellen", "Gibt an, ob der Benutzer UStVa und ZM bereitstellen darf.");

        /// <summary>
        /// Sibling of UStVAZMBereitstellen, both directly under StartUStVAZM, so neither is the
        /// parent of the other.
        /// </summary>
        public static readonly MandantPrivilege UStVAZMElster = new MandantPrivilege(StartUStVAZM, PrivilegeId.UStVAZMElster, "Elster-Versand", "Gibt an, ob der Benutzer UStVa und ZM per Elster an die Finanzverwaltung übertragen darf.");



        /// <summary>
        /// Parent is Rewe, so comments sit beside the Rewe programs rather than under any single
        /// one of them.
        /// </summary>
        [CheckedBy("vallalia.abschluss")]
        [CheckedBy("vallalia.fibu")]
        public static readonly MandantPrivilege ReweKommentare = new MandantPrivilege(Rewe, PrivilegeId.ReweKommentare, "Kommentare verwenden", "Gibt an, ob der Benutzer in vallalia.rewe Kommentare verwenden (sehen) darf.");

        /// <summary>
        /// Editing comments hangs under ReweKommentare, one level below seeing them.
        /// </summary>
        [CheckedBy("vallalia.abschluss")]
        [CheckedBy("vallalia.fibu")]
        public static readonly MandantPrivilege ReweKommentareBearbeiten = new MandantPrivilege(ReweKommentare, PrivilegeId.ReweKommentareBearbeiten, "Kommentare bearbeiten", "Gibt an, ob der Benutzer in vallalia.rewe Kommentare bearbeiten darf.");

        /// <summary>
        /// Direct child of Rewe and parent of EditMahnvorlage.
        /// </summary>
        [CheckedBy("vallalia.mahnwesen")]
        public static readonly MandantPrivilege StartMahnwesen = new MandantPrivilege(Rewe, PrivilegeId.StartMahnwesen, "vallalia.mahnwesen starten", "Gibt an, ob der Benutzer vallalia.mahnwesen öffnen darf.");

        /// <summary>
        /// The field name and the PrivilegeId member differ (EditMahnvorlage against
        /// EditMahnbrief); callers name the field, and the id is what goes to the base constructor.
        /// </summary>
        [CheckedBy("vallalia.mahnwesen")]
        public static readonly MandantPrivilege EditMahnvorlage = new MandantPrivilege(StartMahnwesen, PrivilegeId.EditMahnbrief, "Mahnbrief bearbeiten", "Gibt an, ob der Benutzer in vallalia.mahnwesen die Mahnbriefe anlegen, bearbeiten bzw. löschen darf.");


        /// <summary>
        /// Direct child of StartFibu and parent of three siblings: InFibu, Standalone and
        /// OnlineLocalfiles.
        /// </summary>
        [CheckedBy("vallalia.fibu")]
        [CheckedBy("vallalia.kontoauszumanager")]
        public static readonly MandantPrivilege Kontoauszugmanager = new MandantPrivilege(StartFibu, PrivilegeId.Kontoauszugmanager, "vallalia.kontoauszugmanager verwenden", "Gibt an, ob ein Benutzer den Kontoauszugmanager öffnen darf.");

        /// <summary>
        /// Sibling of the standalone and online-local-files fields, all under Kontoauszugmanager.
        /// </summary>
        [CheckedBy("vallalia.fibu")]
        [CheckedBy("vallalia.kontoauszumanager")]
        public static readonly MandantPrivilege KontoauszugmanagerInFibu = new MandantPrivilege(Kontoauszugmanager, PrivilegeId.KontoauszugmanagerInFibu, "Kontoauszugmanager in der Fibu verwenden", "Gibt an, ob ein Benutzer den Kontoauszugmanager in der Finanzbuchhaltung verwenden darf.");

        /// <summary>
        /// Same parent as KontoauszugmanagerInFibu; neither is the parent of the other.
        /// </summary>
        [CheckedBy("vallalia.fibu")]
        [CheckedBy("vallalia.kontoauszumanager")]
        public static readonly MandantPrivilege KontoauszugmanagerStandalone = new MandantPrivilege(Kontoauszugmanager, PrivilegeId.KontoauszugmanagerStandalone, "Kontoauszugmanager als eigenständiges Programm starten", "Gibt an, ob ein Benutzer den Kontoauszugmanager als eigenes Programm verwenden darf.");

        /// <summary>
        /// Third child of Kontoauszugmanager, with the same CheckedBy pair as its siblings.
        /// </summary>
        [CheckedBy("vallalia.fibu")]
        [CheckedBy("vallalia.kontoauszumanager")]
        public static readonly MandantPrivilege KontoauszugmanagerOnlineLocalfiles = new MandantPrivilege(Kontoauszugmanager, PrivilegeId.KontoauszugmanagerOnlineLocalfiles, "Lokale Kontoauszüge im Online-Kontoauszugmanager laden", "Gibt an, ob ein Benutzer im Kontoauszugmanager-online lokale (clientseitige) Kontoauszüge einlesen darf.");

        /// <summary>
        /// Leaf directly under StartFibu, with a single CheckedBy attribute.
        /// </summary>
        [CheckedBy("vallalia.fibu")]
        public static readonly MandantPrivilege FibuZuPostgresUmschalten = new MandantPrivilege(StartFibu, PrivilegeId.FibuZuPostgresUmschalten, "Mandanten auf neue vallalia.fibu umstellen", "Gibt an, ob ein Benutzer einen Mandanten auf die neue vallalia.fibu umstellen darf.");

        /// <summary>
        /// Parent is Rewe, so despite the Fibu prefix this field does not sit under StartFibu; it
        /// parents the Anfangsbestaende and Einstellungen fields below.
        /// </summary>
        [CheckedBy("vallalia.fibu")]
        [CheckedBy("vallalia.kontoauszumanager")]
        public static readonly MandantPrivilege FibuStartKassenbuch = new MandantPrivilege(Rewe, PrivilegeId.FibuStartKassenbuch, "vallalia.kassenbuch starten", "Gibt an, ob ein Benutzer das vallalia.kassenbuch verwenden darf.");

        /// <summary>
        /// Carries three CheckedBy attributes; its parent is FibuStartKassenbuch.
        /// </summary>
        [CheckedBy("vallalia.fibu")]
        [CheckedBy("vallalia.kasse")]
        [CheckedBy("vallalia.kontoauszumanager")]
        public static readonly MandantPrivilege FibuStartKassenbuchAnfangsbestaende = new MandantPrivilege(FibuStartKassenbuch, PrivilegeId.FibuStartKassenbuchAnfangsbestaende, "vallalia.kassenbuch Anfangsbestände starten", "Gibt an, ob der Benutzer in vallalia.kasse Anfangsbestände erfassen darf.");

        /// <summary>
        /// Sibling of FibuStartKassenbuchAnfangsbestaende under FibuStartKassenbuch, with the same
        /// three CheckedBy attributes.
        /// </summary>
        [CheckedBy("vallalia.fibu")]
        [CheckedBy("vallalia.kasse")]
        [CheckedBy("vallalia.kontoauszumanager")]
        public static readonly MandantPrivilege FibuStartKassenbuchEinstellungen = new MandantPrivilege(FibuStartKassenbuch, PrivilegeId.FibuStartKassenbuchEinstellungen, "vallalia.kassenbuch Einstellungen starten", "Gibt an, ob der Benutzer in vallalia.kasse Einstellungen verändern darf.");

    
        /// <summary>
        /// All seven Faktura fields below name StartFaktura directly, so this branch is flat: no
        /// Faktura field is the parent of another.
        /// </summary>
        [CheckedBy("vallalia.personalcockpit")]
        [CheckedBy("aspclient")]
        public static readonly MandantPrivilege StartFaktura = new MandantPrivilege(Rewe, PrivilegeId.StartFaktura, "vallalia.faktura starten", "Gibt an, ob ein Benutzer die vallalia.faktura verwenden darf.");

        /// <summary>
        /// Leaf under StartFaktura.
        /// </summary>
        [CheckedBy("vallalia.faktura")]
        public static readonly MandantPrivilege FakturaArtikelanlage = new MandantPrivilege(StartFaktura, PrivilegeId.FakturaArtikelanlage, "Artikel anlegen", "Gibt an, ob ein Benutzer in vallalia.faktura Artikel anlegen darf.");

        /// <summary>
        /// Leaf under StartFaktura, sibling of the article field.
        /// </summary>
        [CheckedBy("vallalia.faktura")]
        public static readonly MandantPrivilege FakturaMengenbezeichnung = new MandantPrivilege(StartFaktura, PrivilegeId.FakturaMengenbezeichnung, "Mengenbezeichnung anlegen/bearbeiten", "Gibt an, ob ein Benutzer in vallalia.faktura Mengenbezeichnungen anlegen oder bearbeiten darf.");

        /// <summary>
        /// Leaf under StartFaktura.
        /// </summary>
        [CheckedBy("vallalia.faktura")]
        public static readonly MandantPrivilege FakturaKundeBearbeiten = new MandantPrivilege(StartFaktura, PrivilegeId.FakturaKundeBearbeiten, "Kunde anlegen/bearbeiten", "Gibt an, ob ein Benutzer in vallalia.faktura Kunden anlegen oder bearbeiten darf.");

        /// <summary>
        /// Leaf under StartFaktura; setting an invoice final and cancelling it are separate
        /// siblings, not children of this field.
        /// </summary>
        [CheckedBy("vallalia.faktura")]
        public static readonly MandantPrivilege FakturaRechnungBearbeiten = new MandantPrivilege(StartFaktura, PrivilegeId.FakturaRechnungBearbeiten, "Rechnung anlegen/bearbeiten", "Gibt an, ob ein Benutzer in vallalia.faktura Rechnung anlegen oder bearbeiten darf.");

        /// <summary>
        /// Sibling of FakturaRechnungBearbeiten, not its child.
        /// </summary>
        [CheckedBy("vallalia.faktura")]
        public static readonly MandantPrivilege FakturaRechnungAufEndgueltigSetzen = new MandantPrivilege(StartFaktura, PrivilegeId.FakturaRechnungAufEndgueltigSetzen, "Rechnung auf endgültig setzen", "Gibt an, ob ein Benutzer in vallalia.faktura eine Rechnung auf endgültig setzen darf.");

        /// <summary>
        /// Leaf under StartFaktura.
        /// </summary>
        [CheckedBy("vallalia.faktura")]
        public static readonly MandantPrivilege FakturaRechnungStornieren = new MandantPrivilege(StartFaktura, PrivilegeId.FakturaRechnungStornieren, "Rechnung stornieren/löschen", "Gibt an, ob ein Benutzer in vallalia.faktura Rechnung stornieren darf.");

        /// <summary>
        /// Last Faktura field; like the others, its parent is StartFaktura.
        /// </summary>
        [CheckedBy("vallalia.faktura")]
        public static readonly MandantPrivilege FakturaVerbuchenExportieren = new MandantPrivilege(StartFaktura, PrivilegeId.FakturaVerbuchenExportieren, "Rechnung verbuchen/exportieren", "Gibt an, ob ein Benutzer in vallalia.faktura Rechnung verbuchen bzw exportieren darf.");

        /// <summary>
        /// Direct child of Rewe; parent of every Abschluss field and also of Bundesanzeiger and
        /// Bericht.
        /// </summary>
        [CheckedBy("vallalia.abschluss")]
        public static readonly MandantPrivilege StartAbschluss = new MandantPrivilege(Rewe, PrivilegeId.StartAbschluss, "vallalia.abschluss starten", "Gibt an, ob der Benutzer vallalia.abschluss öffnen darf.");

        /// <summary>
        /// Leaf under StartAbschluss.
        /// </summary>
        [CheckedBy("vallalia.abschluss - Handelsbilanz")]
        public static readonly MandantPrivilege AbschlussHandelsbilanz = new MandantPrivilege(StartAbschluss, PrivilegeId.AbschlussHandelsbilanz, "Handelsbilanz öffnen", "Gibt an, ob der Benutzer die Handelsbilanz öffnen darf.");

        /// <summary>
        /// Leaf under StartAbschluss, sibling of AbschlussHandelsbilanz.
        /// </summary>
        [CheckedBy("vallalia.abschluss - Steuerbilanz")]
        public static readonly MandantPrivilege AbschlussSteuerbilanz = new MandantPrivilege(StartAbschluss, PrivilegeId.AbschlussSteuerbilanz, "Steuerbilanz öffnen", "Gibt an, ob der Benutzer die Steuerbilanz öffnen darf.");

        /// <summary>
        /// Carries two CheckedBy attributes; leaf under StartAbschluss.
        /// </summary>
        [CheckedBy("vallalia.abschluss - Steuerliche Gewinnermittlung")]
        [CheckedBy("vallalia.auswertungen")]
        public static readonly MandantPrivilege AbschlussStGewErm = new MandantPrivilege(StartAbschluss, PrivilegeId.AbschlussStGewErm, "Steuerliche Gewinnermittlung öffnen", "Gibt an, ob der Benutzer die Steuerliche Gewinnermittlung öffnen darf.");

        /// <summary>
        /// Leaf under StartAbschluss.
        /// </summary>
        [CheckedBy("vallalia.abschluss - Schuldzinsen")]
        public static readonly MandantPrivilege AbschlussSchuldzinsen = new MandantPrivilege(StartAbschluss, PrivilegeId.AbschlussSchuldzinsen, "Schuldzinsen öffnen", "Gibt an, ob der Benutzer die Schuldzinsen öffnen darf.");

        /// <summary>
        /// Leaf under StartAbschluss.
        /// </summary>
        [CheckedBy("vallalia.abschluss - Ergebnisverwendung")]
        public static readonly MandantPrivilege AbschlussErgebnisverwendung = new MandantPrivilege(StartAbschluss, PrivilegeId.AbschlussErgebnisverwendung, "Ergebnisverwendung öffnen", "Gibt an, ob der Benutzer die Ergbenisverwendung öffnen darf.");

        /// <summary>
        /// Leaf under StartAbschluss.
        /// </summary>
        [CheckedBy("vallalia.abschluss - Kapitalkontenentwicklung")]
        public static readonly MandantPrivilege AbschlussKapitalkontenentwicklung = new MandantPrivilege(StartAbschluss, PrivilegeId.AbschlussKapitalkontenentwicklung, "Kapitalkontenentwicklung öffnen", "Gibt an, ob der Benutzer die Kapitalkontenentwicklung öffnen darf.");

        /// <summary>
        /// Carries two CheckedBy attributes and is the parent of AbschlussEBilanzElster.
        /// </summary>
        [CheckedBy("vallalia.abschluss - E-Bilanz")]
        [CheckedBy("vallalia.abschluss - Überleitungsrechnung")]
        public static readonly MandantPrivilege AbschlussEBilanz = new MandantPrivilege(StartAbschluss, PrivilegeId.AbschlussEBilanz, "E-Bilanz öffnen", "Gibt an, ob der Benutzer die E-Bilanz öffnen darf.");

        /// <summary>
        /// Elster transfer of the E-Bilanz hangs under AbschlussEBilanz, one level below opening
        /// it.
        /// </summary>
        [CheckedBy("vallalia.abschluss - E-Bilanz")]
        public static readonly MandantPrivilege AbschlussEBilanzElster = new MandantPrivilege(AbschlussEBilanz, PrivilegeId.AbschlussEBilanzElster, "Elster Versand", "Gibt an, ob der Benutzer die E-Bilanz per Elster an die Finanzverwaltung übermitteln darf.");

        /// <summary>
        /// Leaf under StartAbschluss.
        /// </summary>
        [CheckedBy("vallalia.abschluss - Latente Steuern")]
        public static readonly MandantPrivilege AbschlussLatenteSteuern = new MandantPrivilege(StartAbschluss, PrivilegeId.AbschlussLatenteSteuern, "Latente Steuern öffnen", "Gibt an, ob der Benutzer in vallalia.abschluss latente Steuern öffnen darf.");

        /// <summary>
        /// Parent of AbschlussKorrigieren, which is declared after the document fields; together
        /// with AbschlussLoeschen it forms the same three-level chain as the Fibu booking fields.
        /// </summary>
        [CheckedBy("vallalia.abschluss - Datenübernahme")]
        [CheckedBy("vallalia.fibu - Datenübernahme")]
        public static readonly MandantPrivilege AbschlussUmbuchen = new MandantPrivilege(StartAbschluss, PrivilegeId.AbschlussUmbuchen, "Umbuchen", "Gibt an, ob der Benutzer in vallalia.abschluss umbuchen darf.");

        /// <summary>
        /// Mirrors FibuDokumente: two attach children, each with its own delete child.
        /// </summary>
        [CheckedBy("vallalia.abschluss - Datenübernahme")]
        [CheckedBy("vallalia.fibu - Datenübernahme")]
        public static readonly MandantPrivilege AbschlussDokumente = new MandantPrivilege(StartAbschluss, PrivilegeId.AbschlussDokumente, "Dokumente", "Der Anwender darf im Abschluss Dokument-Anhänge bearbeiten");

        /// <summary>
        /// Direct child of AbschlussDokumente and parent of AbschlussDokumenteBuchungLoeschen.
        /// </summary>
        [CheckedBy("vallalia.abschluss - Datenübernahme")]
        [CheckedBy("vallalia.fibu - Datenübernahme")]
        public static readonly MandantPrivilege AbschlussDokumenteBuchungAnhaegen = new MandantPrivilege(AbschlussDokumente, PrivilegeId.AbschlussDokumenteBuchungAnhaegen, "Dokumente an Buchung anhängen", "Der Anwender darf im Abschluss Dokumente an Buchungen anhängen");

        /// <summary>
        /// Parent is the attach field, so deleting sits one level below attaching.
        /// </summary>
        [CheckedBy("vallalia.abschluss - Datenübernahme")]
        [CheckedBy("vallalia.fibu - Datenübernahme")]
        public static readonly MandantPrivilege AbschlussDokumenteBuchungLoeschen = new MandantPrivilege(AbschlussDokumenteBuchungAnhaegen, PrivilegeId.AbschlussDokumenteBuchungLoeschen, "Dokumente an Buchung löschen", "Der Anwender darf im Abschluss Dokumente von Buchungen löschen");

        /// <summary>
        /// Sibling of AbschlussDokumenteBuchungAnhaegen under AbschlussDokumente.
        /// </summary>
        [CheckedBy("vallalia.abschluss - Datenübernahme")]
        [CheckedBy("vallalia.fibu - Datenübernahme")]
        public static readonly MandantPrivilege AbschlussDokumenteGliederungAnhaegen = new MandantPrivilege(AbschlussDokumente, PrivilegeId.AbschlussDokumenteGliederungAnhaegen, "Dokumente an Gliederung anhängen", "Der Anwender darf im Abschluss Dokumente an Gliederungen anhängen");

        /// <summary>
        /// Parent is AbschlussDokumenteGliederungAnhaegen.
        /// </summary>
        [CheckedBy("vallalia.abschluss - Datenübernahme")]
        [CheckedBy("vallalia.fibu - Datenübernahme")]
        public static readonly MandantPrivilege AbschlussDokumenteGliederungLoeschen = new MandantPrivilege(AbschlussDokumenteGliederungAnhaegen, PrivilegeId.AbschlussDokumenteGliederungLoeschen, "Dokumente an Gliederung löschen", "Der Anwender darf im Abschluss Dokumente von Gliederungen löschen");

        /// <summary>
        /// Declared after the document fields but parented by AbschlussUmbuchen, which is
        /// initialized earlier, giving the chain Umbuchen, Korrigieren, Loeschen.
        /// </summary>
        [CheckedBy("vallalia.abschluss - Datenübernahme")]
        [CheckedBy("vallalia.fibu - Datenübernahme")]
        public static readonly MandantPrivilege AbschlussKorrigieren = new MandantPrivilege(AbschlussUmbuchen, PrivilegeId.AbschlussKorrigieren, "Umbuchungen korrigieren", "Gibt an, ob der Benutzer in vallalia.abschluss Umbuchungen korrigieren darf.");

        /// <summary>
        /// Deepest field of the Umbuchen chain: parent AbschlussKorrigieren.
        /// </summary>
        [CheckedBy("vallalia.abschluss - Datenübernahme")]
        [CheckedBy("vallalia.fibu - Datenübernahme")]
        public static readonly MandantPrivilege AbschlussLoeschen = new MandantPrivilege(AbschlussKorrigieren, PrivilegeId.AbschlussLoeschen, "Umbuchungen löschen", "Gibt an, ob der Benutzer in vallalia.abschluss Umbuchungen löschen darf.");

        /// <summary>
        /// The first CheckedBy argument is a free description; shares its label with the Fibu and
        /// Anlag evaluation fields.
        /// </summary>
        [CheckedBy("Statt Kennwort für die Bilanzauswertungen")]
        [CheckedBy("vallalia.auswertungen")]
        public static readonly MandantPrivilege AbschlussAuswertungen = new MandantPrivilege(StartAbschluss, PrivilegeId.AbschlussAuswertungen, "Auswertungen öffnen", "Gibt an, ob der Benutzer in vallalia.abschluss Auswertungen erstellen darf.");

        /// <summary>
        /// The field is named Bundesanzeiger, while its PrivilegeId member is StartBundesanzeiger;
        /// its parent is StartAbschluss, not Rewe.
        /// </summary>
        [CheckedBy("vallalia.abschluss - Bundesanzeiger")]
        public static readonly MandantPrivilege Bundesanzeiger = new MandantPrivilege(StartAbschluss, PrivilegeId.StartBundesanzeiger, "Bundesanzeiger starten", "Gibt an, ob der Benutzer den Bundesanzeiger öffnen darf.");

        /// <summary>
        /// Parent is StartAbschluss, so it sits inside the Abschluss branch like Bundesanzeiger.
        /// </summary>
        [CheckedBy("vallalia.bericht")]
        public static readonly MandantPrivilege Bericht = new MandantPrivilege(StartAbschluss, PrivilegeId.StartBericht, "vallalia.bericht starten", "Gibt an, ob der Benutzer vallalia.bericht starten darf.");

        /// <summary>
        /// Direct child of Rewe with no CheckedBy attribute; parent of OnlineSearchViewAllDocs.
        /// </summary>
        public static readonly MandantPrivilege OnlineSearch = new MandantPrivilege(Rewe, PrivilegeId.OnlineSearch, "vallalia.onlinesearch verwenden", "Gibt an, ob der Benutzer vallalia.onlinesearch verwenden darf.");

        /// <summary>
        /// This class only stores the description; nothing here applies the narrowing to booking
        /// documents that it describes.
        /// </summary>
        public static readonly MandantPrivilege OnlineSearchViewAllDocs = new MandantPrivilege(OnlineSearch, PrivilegeId.OnlineSearchViewAllDocs, "Alle Rewe Dokumente sehen", "Gibt an, ob der Benutzer in vallalia.onlinesearch alle Rewe Dokumente sehen darf. Wird diese Berechtigung entzogen, darf der Benutzer nur die Fibu-Buchungsbelege sehen.");



        /// <summary>
        /// Second branch under Access; every tax field below names Steuern or one of Steuern's
        /// Start children as its parent.
        /// </summary>
        public static readonly MandantPrivilege Steuern = new MandantPrivilege(Access, PrivilegeId.MandantSteuern, "vallalia.steuern", "Gibt an, ob der Benutzer Programme aus vallalia.steuern verwenden darf.");
        
        /// <summary>
        /// Leaf directly under Steuern.
        /// </summary>
        [CheckedBy("vallalia.steuercontrol")]
        public static readonly MandantPrivilege SteuerControl = new MandantPrivilege(Steuern, PrivilegeId.SteuerControl, "vallalia.steuercontrol starten", "Gibt an, ob der Benutzer den Mandanten in vallalia.steuercontrol bearbeiten darf.");
        
        /// <summary>
        /// Head of the first Drucken/Elster pair; StartESt, StartGStSolmeRex, StartUSt, StartFSt
        /// and StartKapSt follow the same shape, while StartLSE has only a Drucken child.
        /// </summary>
        [CheckedBy("vallalia.euer")]
        public static readonly MandantPrivilege StartEUER = new MandantPrivilege(Steuern, PrivilegeId.StartEUER, "vallalia.eür starten", "Gibt an, ob der Benutzer den Mandanten in vallalia.eür bearbeiten darf.");
        
        /// <summary>
        /// The label and description repeat word for word in every tax Drucken field; only the
        /// parent and the PrivilegeId member tell them apart.
        /// </summary>
        [CheckedBy("vallalia.euer")]
        public static readonly MandantPrivilege EUERDrucken = new MandantPrivilege(StartEUER, PrivilegeId.EUERDrucken, "Drucken", "Gibt an, ob der Steuerfall des Mandanten gedruckt und als endgültig gekennzeichnet werden darf.");
        
        /// <summary>
        /// Sibling of EUERDrucken under StartEUER, with the shared Elster label and description.
        /// </summary>
        [CheckedBy("vallalia.euer")]
        public static readonly MandantPrivilege EUERElster = new MandantPrivilege(StartEUER, PrivilegeId.EUERElster, "Elster-Versand", "Gibt an, ob der Steuerfall des Mandanten via Elster an die Finanzverwaltung übermittelt werden darf.");
        
        /// <summary>
        /// Direct child of Steuern and parent of EStDrucken and EStElster.
        /// </summary>
        [CheckedBy("vallalia.est")]
        public static readonly MandantPrivilege StartESt = new MandantPrivilege(Steuern, PrivilegeId.StartESt, "vallalia.est starten", "Gibt an, ob der Benutzer die Einkommensteuer des Mandanten bearbeiten darf.");
        
        /// <summary>
        /// Same shared text as the other tax Drucken fields; its parent is StartESt.
        /// </summary>
        [CheckedBy("vallalia.est")]
        public static readonly MandantPrivilege EStDrucken = new MandantPrivilege(StartESt, PrivilegeId.EStDrucken, "Drucken", "Gibt an, ob der Steuerfall des Mandanten gedruckt und als endgültig gekennzeichnet werden darf.");
        
        /// <summary>
        /// Sibling of EStDrucken under StartESt.
        /// </summary>
        [CheckedBy("vallalia.est")]
        public static readonly MandantPrivilege EStElster = new MandantPrivilege(StartESt, PrivilegeId.EStElster, "Elster-Versand", "Gibt an, ob der Steuerfall des Mandanten via Elster an die Finanzverwaltung übermittelt werden darf.");
        
        /// <summary>
        /// A leaf whose parent is Steuern, not StartESt, even though its label and description
        /// speak of importing from vallalia.est.
        /// </summary>
        [CheckedBy("vallalia.taxplanner")]
        public static readonly MandantPrivilege StartTaxPlanner = new MandantPrivilege(Steuern, PrivilegeId.StartTaxPlanner, "Import der Werte aus vallalia.est", "Gibt an, ob für diesen Mandanten Werte aus vallalia.est importiert werden dürfen.");
        
        /// <summary>
        /// Direct child of Steuern and parent of the Drucken and Elster fields that follow.
        /// </summary>
        [CheckedBy("Körperschaftssteuer/Gewerbesteuer")]
        public static readonly MandantPrivilege StartGStSolmeRex = new MandantPrivilege(Steuern, PrivilegeId.StartGStSolmeRex, "Gewerbesteuer/Körperschaftssteuer starten", "Gibt an, ob der Benutzer die Gewerbesteuer und Körperschaftssteuer des Mandanten bearbeiten darf.");
        
        /// <summary>
        /// Parent is StartGStSolmeRex.
        /// </summary>
        [CheckedBy("Körperschaftssteuer/Gewerbesteuer")]
        public static readonly MandantPrivilege GStSolmeRexDrucken = new MandantPrivilege(StartGStSolmeRex, PrivilegeId.GStSolmeRexDrucken, "Drucken", "Gibt an, ob der Steuerfall des Mandanten gedruckt und als endgültig gekennzeichnet werden darf.");

        /// <summary>
        /// Sibling of GStSolmeRexDrucken.
        /// </summary>
        [CheckedBy("Körperschaftssteuer/Gewerbesteuer")]
        public static readonly MandantPrivilege GStSolmeRexElster = new MandantPrivilege(StartGStSolmeRex, PrivilegeId.GStSolmeRexElster, "Elster-Versand", "Gibt an, ob der Steuerfall des Mandanten via Elster an die Finanzverwaltung übermittelt werden darf.");

        /// <summary>
        /// Direct child of Steuern; parent of UStDrucken and UStElster.
        /// </summary>
        [CheckedBy("Umsatzsteuerjahreserklärung")]
        public static readonly MandantPrivilege StartUSt = new MandantPrivilege(Steuern, PrivilegeId.StartUSt, "Umsatzsteuer starten", "Gibt an, ob der Benutzer die Umsatzsteuer des Mandanten bearbeiten darf.");

        /// <summary>
        /// Parent is StartUSt.
        /// </summary>
        [CheckedBy("Umsatzsteuerjahreserklärung")]
        public static readonly MandantPrivilege UStDrucken = new MandantPrivilege(StartUSt, PrivilegeId.UStDrucken, "Drucken", "Gibt an, ob der Steuerfall des Mandanten gedruckt und als endgültig gekennzeichnet werden darf.");

        /// <summary>
        /// Sibling of UStDrucken under StartUSt.
        /// </summary>
        [CheckedBy("Umsatzsteuerjahreserklärung")]
        public static readonly MandantPrivilege UStElster = new MandantPrivilege(StartUSt, PrivilegeId.UStElster, "Elster-Versand", "Gibt an, ob der Steuerfall des Mandanten via Elster an die Finanzverwaltung übermittelt werden darf.");

        /// <summary>
        /// Direct child of Steuern; parent of FStDrucken and FStElster.
        /// </summary>
        [CheckedBy("Feststellungserklärung")]
        public static readonly MandantPrivilege StartFSt = new MandantPrivilege(Steuern, PrivilegeId.StartFSt, "Feststellungserklärung starten", "Gibt an, ob der Benutzer die Feststellungserklärung des Mandanten bearbeiten darf.");

        /// <summary>
        /// Parent is StartFSt.
        /// </summary>
        [CheckedBy("Feststellungserklärung")]
        public static readonly MandantPrivilege FStDrucken = new MandantPrivilege(StartFSt, PrivilegeId.FStDrucken, "Drucken", "Gibt an, ob der Steuerfall des Mandanten gedruckt und als endgültig gekennzeichnet werden darf.");

        /// <summary>
        /// Sibling of FStDrucken under StartFSt.
        /// </summary>
        [CheckedBy("Feststellungserklärung")]
        public static readonly MandantPrivilege FStElster = new MandantPrivilege(StartFSt, PrivilegeId.FStElster, "Elster-Versand", "Gibt an, ob der Steuerfall des Mandanten via Elster an die Finanzverwaltung übermittelt werden darf.");
       
        /// <summary>
        /// Direct child of Steuern; parent of KapStDrucken and KapStElster.
        /// </summary>
        [CheckedBy("Kapitalertragssteuer")]
        public static readonly MandantPrivilege StartKapSt = new MandantPrivilege(Steuern, PrivilegeId.StartKapSt, "Kapitalertragssteuer starten", "Gibt an, ob der Benutzer die Kapitalertragssteuer des Mandanten bearbeiten darf.");

        /// <summary>
        /// Parent is StartKapSt.
        /// </summary>
        [CheckedBy("Kapitalertragssteuer")]
        public static readonly MandantPrivilege KapStDrucken = new MandantPrivilege(StartKapSt, PrivilegeId.KapStDrucken, "Drucken", "Gibt an, ob der Steuerfall des Mandanten gedruckt und als endgültig gekennzeichnet werden darf.");

        /// <summary>
        /// Sibling of KapStDrucken under StartKapSt.
        /// </summary>
        [CheckedBy("Kapitalertragssteuer")]
        public static readonly MandantPrivilege KapStElster = new MandantPrivilege(StartKapSt, PrivilegeId.KapStElster, "Elster-Versand", "Gibt an, ob der Steuerfall des Mandanten via Elster an die Finanzverwaltung übermittelt werden darf.");

        /// <summary>
        /// Unlike the other tax Start fields, its only child is LSEDrucken; there is no Elster
        /// field for it.
        /// </summary>
        [CheckedBy("Lohnsteuerermäßigungsantrag")]
        public static readonly MandantPrivilege StartLSE = new MandantPrivilege(Steuern, PrivilegeId.StartLSE, "Lohnsteuerermäßigungsantrag starten", "Gibt an, ob der Benutzer den Lohnsteuerermäßigungsantrag des Mandanten bearbeiten darf.");

        /// <summary>
        /// Only child of StartLSE.
        /// </summary>
        [CheckedBy("Lohnsteuerermäßigungsantrag")]
        public static readonly MandantPrivilege LSEDrucken = new MandantPrivilege(StartLSE, PrivilegeId.LSEDrucken, "Drucken", "Gibt an, ob der Steuerfall des Mandanten gedruckt und als endgültig gekennzeichnet werden darf.");

        /// <summary>
        /// Third child of Access: a leaf with no CheckedBy attribute.
        /// </summary>
        public static readonly MandantPrivilege Hausverwaltung = new MandantPrivilege(Access, PrivilegeId.Hausverwaltung, "Hausverwaltung starten", "Gibt an, ob ein Benutzer die Hausverwaltung verwenden darf.");

        /// <summary>
        /// Fourth child of Access. It holds the workflow tree, NetArchivPersonalCockpit and
        /// VallaliaMandantMandantStarten.
        /// </summary>
        public static readonly MandantPrivilege Orga = new MandantPrivilege(Access, PrivilegeId.MandantOrga, "vallalia.orga", "Gibt an, ob der Benutzer Programme aus vallalia.orga verwenden darf.");

        /// <summary>
        /// Parent of three sub-branches: Erfassen, EigeneBearbeiten and AlleBearbeiten. None of the
        /// MandantWorkflow fields carries a CheckedBy attribute.
        /// </summary>
        public static readonly MandantPrivilege MandantWorkflow = new MandantPrivilege(Orga, PrivilegeId.MandantWorkflow, "vallalia.workflow verwenden", "Der Anwender sieht diesen Mandanten in vallalia.workflow und kann für ihn Belege erfassen.");

        /// <summary>
        /// Parent of the Dokumente, Rechnungen and Gutschriften entry fields.
        /// </summary>
        public static readonly MandantPrivilege MandantWorkflowErfassen = new MandantPrivilege(MandantWorkflow, PrivilegeId.MandantWorkflowErfassen, "Erfassen", "Der Anwender darf für diesen Mandanten Dokumente und Belege erfassen.");

        /// <summary>
        /// Leaf under MandantWorkflowErfassen.
        /// </summary>
        public static readonly MandantPrivilege MandantWorkflowDokumente = new MandantPrivilege(MandantWorkflowErfassen, PrivilegeId.MandantWorkflowDokumente, "Dokumente", "Der Anwender darf für diesen Mandanten Dokumente für das Postbuch erfassen.");

        /// <summary>
        /// Parent of MandantWorkflowWeiterberechnung, the only Erfassen child that has a child of
        /// its own.
        /// </summary>
        public static readonly MandantPrivilege MandantWorkflowRechnungen = new MandantPrivilege(MandantWorkflowErfassen, PrivilegeId.MandantWorkflowRechnungen, "Rechnungen", "Der Anwender darf für diesen Mandanten Rechnungsbelege erfassen.");

        /// <summary>
        /// Four parent steps below Orga: Rechnungen, Erfassen, MandantWorkflow, Orga.
        /// </summary>
        public static readonly MandantPrivilege MandantWorkflowWeiterberechnung = new MandantPrivilege(MandantWorkflowRechnungen, PrivilegeId.MandantWorkflowWeiterberechnung, "Weiterberechnung", "Der Anwender darf für diesen Mandanten Rechnungen zu Weiterberechnung markieren.");

        /// <summary>
        /// Leaf under MandantWorkflowErfassen, sibling of Rechnungen.
        /// </summary>
        public static readonly MandantPrivilege MandantWorkflowGutschriften = new MandantPrivilege(MandantWorkflowErfassen, PrivilegeId.MandantWorkflowGutschriften, "Gutschriften", "Der Anwender darf für diesen Mandanten Gutschriftbelege erfassen.");

        /// <summary>
        /// Parent of Dokumente and Rechnungen, each with Aendern, Pruefen and Stornieren children;
        /// the Alle branch below mirrors this with different leaves.
        /// </summary>
        public static readonly MandantPrivilege MandantWorkflowEigeneBearbeiten = new MandantPrivilege(MandantWorkflow, PrivilegeId.MandantWorkflowEigeneBearbeiten, "Eigene bearbeiten", "Der Anwender darf in diesem Mandanten Dokumente und Belege, die ihm zugewiesen wurden, bearbeiten.");

        /// <summary>
        /// Parent of the Aendern, Pruefen and Stornieren fields for assigned documents.
        /// </summary>
        public static readonly MandantPrivilege MandantWorkflowEigeneDokumente = new MandantPrivilege(MandantWorkflowEigeneBearbeiten, PrivilegeId.MandantWorkflowEigeneDokumente, "Dokumente", "Der Anwender darf in diesem Mandanten Dokumente für das Postbuch, die ihm zugewiesen wurden, bearbeiten.");

        /// <summary>
        /// Leaf under MandantWorkflowEigeneDokumente.
        /// </summary>
        public static readonly MandantPrivilege MandantWorkflowEigeneDokumenteAendern = new MandantPrivilege(MandantWorkflowEigeneDokumente, PrivilegeId.MandantWorkflowEigeneDokumenteAendern, "Ändern", "Der Anwender darf in diesem Mandanten Dokumente für das Postbuch, die ihm zugewiesen wurden, ändern.");

        /// <summary>
        /// Leaf under MandantWorkflowEigeneDokumente.
        /// </summary>
        public static readonly MandantPrivilege MandantWorkflowEigeneDokumentePruefen = new MandantPrivilege(MandantWorkflowEigeneDokumente, PrivilegeId.MandantWorkflowEigeneDokumentePruefen, "Prüfen", "Der Anwender darf in diesem Mandanten Dokumente für das Postbuch, die ihm zugewiesen wurden, prüfen.");

        /// <summary>
        /// Leaf under MandantWorkflowEigeneDokumente.
        /// </summary>
        public static readonly MandantPrivilege MandantWorkflowEigeneDokumenteStornieren = new MandantPrivilege(MandantWorkflowEigeneDokumente, PrivilegeId.MandantWorkflowEigeneDokumenteStornieren, "Stornieren", "Der Anwender darf in diesem Mandanten Dokumente für das Postbuch, die ihm zugewiesen wurden, stornieren.");

        /// <summary>
        /// Parent of the Aendern, Pruefen and Stornieren fields for assigned invoices and credit
        /// notes.
        /// </summary>
        public static readonly MandantPrivilege MandantWorkflowEigeneRechnungen = new MandantPrivilege(MandantWorkflowEigeneBearbeiten, PrivilegeId.MandantWorkflowEigeneRechnungen, "Rechnungen/Gutschriften", "Der Anwender darf in diesem Mandanten Rechnungen und Gutschriften, die ihm zugewiesen wurden, bearbeiten.");

        /// <summary>
        /// Leaf under MandantWorkflowEigeneRechnungen.
        /// </summary>
        public static readonly MandantPrivilege MandantWorkflowEigeneRechnungenAendern = new MandantPrivilege(MandantWorkflowEigeneRechnungen, PrivilegeId.MandantWorkflowEigeneRechnungenAendern, "Ändern", "Der Anwender darf in diesem Mandanten Rechnungen und Gutschriften, die ihm zugewiesen wurden, ändern.");

        /// <summary>
        /// Leaf under MandantWorkflowEigeneRechnungen.
        /// </summary>
        public static readonly MandantPrivilege MandantWorkflowEigeneRechnungenPruefen = new MandantPrivilege(MandantWorkflowEigeneRechnungen, PrivilegeId.MandantWorkflowEigeneRechnungenPruefen, "Prüfen", "Der Anwender darf in diesem Mandanten Rechnungen und Gutschriften, die ihm zugewiesen wurden, prüfen.");

        /// <summary>
        /// Leaf under MandantWorkflowEigeneRechnungen.
        /// </summary>
        public static readonly MandantPrivilege MandantWorkflowEigeneRechnungenStornieren = new MandantPrivilege(MandantWorkflowEigeneRechnungen, PrivilegeId.MandantWorkflowEigeneRechnungenStornieren, "Stornieren", "Der Anwender darf in diesem Mandanten Rechnungen und Gutschriften, die ihm zugewiesen wurden, stornieren.");

        /// <summary>
        /// The Alle documents leaves are Aendern, InsPostbuch, Stornieren and Archiv; the Alle
        /// invoices leaves are Aendern, Buchen, Bezahlen, Stornieren and Archiv. Pruefen appears
        /// only in the Eigene branch.
        /// </summary>
        public static readonly MandantPrivilege MandantWorkflowAlleBearbeiten = new MandantPrivilege(MandantWorkflow, PrivilegeId.MandantWorkflowAlleBearbeiten, "Alle bearbeiten", "Der Anwender darf in diesem Mandanten alle Dokumente und Belege bearbeiten.");

        /// <summary>
        /// Parent of four leaves: Aendern, InsPostbuch, Stornieren and Archiv.
        /// </summary>
        public static readonly MandantPrivilege MandantWorkflowAlleDokumente = new MandantPrivilege(MandantWorkflowAlleBearbeiten, PrivilegeId.MandantWorkflowAlleDokumente, "Dokumente", "Der Anwender darf in diesem Mandanten alle Dokumente für das Postbuch bearbeiten.");

        public static readonly MandantPrivilege MandantWorkflowAlleDokumenteAendern = new MandantPrivilege(MandantWorkflowAlleDokumente, PrivilegeId.MandantWorkflowAlleDokumenteAendern, "Ändern", "Der Anwender darf in diesem Mandanten alle Dokumente für das Postbuch ändern.");

        public static readonly MandantPrivilege MandantWorkflowAlleDokumenteInsPostbuch = new MandantPrivilege(MandantWorkflowAlleDokumente, PrivilegeId.MandantWorkflowAlleDokumenteInsPostbuch, "Ins Postbuch", "Der Anwender darf in diesem Mandanten alle Dokumente für das Postbuch im Postbuch ablegen.");

        public static readonly MandantPrivilege MandantWorkflowAlleDokumenteStornieren = new MandantPrivilege(MandantWorkflowAlleDokumente, PrivilegeId.MandantWorkflowAlleDokumenteStornieren, "Stornieren", "Der Anwender darf in diesem Mandanten alle Dokumente für das Postbuch stornieren.");

        /// <summary>
        /// Archive viewing is a leaf under MandantWorkflowAlleDokumente.
        /// </summary>
        public static readonly MandantPrivilege MandantWorkflowAlleDokumenteArchiv = new MandantPrivilege(MandantWorkflowAlleDokumente, PrivilegeId.MandantWorkflowAlleDokumenteArchiv, "Archiv", "Der Anwender darf in diesem Mandanten alle Dokumente auch im Archiv ansehen.");

        /// <summary>
        /// Parent of five leaves: Aendern, Buchen, Bezahlen, Stornieren and Archiv.
        /// </summary>
        public static readonly MandantPrivilege MandantWorkflowAlleRechnungen = new MandantPrivilege(MandantWorkflowAlleBearbeiten, PrivilegeId.MandantWorkflowAlleRechnungen, "Rechnungen/Gutschriften", "Der Anwender darf in diesem Mandanten alle Rechnungen und Gutschriften bearbeiten.");

        public static readonly MandantPrivilege MandantWorkflowAlleRechnungenAendern = new MandantPrivilege(MandantWorkflowAlleRechnungen, PrivilegeId.MandantWorkflowAlleRechnungenAendern, "Ändern", "Der Anwender darf in diesem Mandanten alle Rechnungen und Gutschriften ändern.");

        /// <summary>
        /// Leaf under MandantWorkflowAlleRechnungen.
        /// </summary>
        public static readonly MandantPrivilege MandantWorkflowAlleRechnungenBuchen = new MandantPrivilege(MandantWorkflowAlleRechnungen, PrivilegeId.MandantWorkflowAlleRechnungenBuchen, "Buchen", "Der Anwender darf in diesem Mandanten alle Rechnungen und Gutschriften buchen.");

        /// <summary>
        /// Leaf under MandantWorkflowAlleRechnungen.
        /// </summary>
        public static readonly MandantPrivilege MandantWorkflowAlleRechnungenBezahlen = new MandantPrivilege(MandantWorkflowAlleRechnungen, PrivilegeId.MandantWorkflowAlleRechnungenBezahlen, "Bezahlen", "Der Anwender darf in diesem Mandanten alle Rechnungen bezahlen.");

        public static readonly MandantPrivilege MandantWorkflowAlleRechnungenStornieren = new MandantPrivilege(MandantWorkflowAlleRechnungen, PrivilegeId.MandantWorkflowAlleRechnungenStornieren, "Stornieren", "Der Anwender darf in diesem Mandanten alle Rechnungen und Gutschriften stornieren.");

        /// <summary>
        /// Last workflow leaf, under MandantWorkflowAlleRechnungen.
        /// </summary>
        public static readonly MandantPrivilege MandantWorkflowAlleRechnungenArchiv = new MandantPrivilege(MandantWorkflowAlleRechnungen, PrivilegeId.MandantWorkflowAlleRechnungenArchiv, "Archiv", "Der Anwender darf in diesem Mandanten alle Rechnungen und Gutschriften im Archiv ansehen.");

        /// <summary>
        /// Direct child of Orga, beside MandantWorkflow rather than under it.
        /// </summary>
        [CheckedBy("Personal Cockpit")]
        public static readonly MandantPrivilege NetArchivPersonalCockpit = new MandantPrivilege(Orga, PrivilegeId.NetArchivPersonalCockpit, "NetArchiv Personal Cockpit", "Gibt an, ob ein Benutzer das NetArchiv im Personal Cockpit verwenden darf.");

        /// <summary>
        /// Carries four CheckedBy attributes, more than any other field here; its parent is Orga.
        /// </summary>
        [CheckedBy("vallalia.mandant")]
        [CheckedBy("vallalia.mandant Projekte")]
        [CheckedBy("vallalia.mandant Auswertungen")]
        [CheckedBy("vallalia.workflow")]
        public static readonly MandantPrivilege VallaliaMandantMandantStarten = new MandantPrivilege(Orga, PrivilegeId.VallaliaMandantMandantStarten, "vallalia.mandant starten", "Gibt an, ob ein Benutzer vallalia.mandant verwenden darf.");

        // guess: written for 066 OposBelegSearchViewModel (PrivilegeId.OposSuche; not listed in All, which the first commit
        // keeps by hand).
        public static readonly MandantPrivilege OposSuche = new MandantPrivilege(StartFibu, PrivilegeId.OposSuche, "OPOS-Suche", "Gibt an, ob ein Benutzer in den offenen Posten eines Mandanten suchen darf.");

        /// <summary>
        /// Because field initializers run top to bottom, this array must stay below every field it
        /// names, or those entries would be null. Entries are grouped by branch rather than by
        /// declaration order; StartZahlungsverkehr, for example, comes after the Abschluss group.
        /// Every entry whose parent is also listed appears after that parent.
        /// </summary>
        public static readonly MandantPrivilege[] All = {
            Access,
            Rewe,
            StartFibu, FibuErfassen, BuchungKorrigieren, BuchungLoeschen, FibuDokumente, FibuDokumenteBuchungAnhaegen, FibuDokumenteBuchungLoeschen, FibuDokumenteGliederungAnhaegen, FibuDokumenteGliederungLoeschen, FibuAuswertung, Kontoblatt, KontoAbstimmen, StartUStVAZM, UStVAZMBereitstellen, UStVAZMElster, Kontoauszugmanager, KontoauszugmanagerInFibu, KontoauszugmanagerStandalone, KontoauszugmanagerOnlineLocalfiles, FibuZuPostgresUmschalten, FibuStartKassenbuch, FibuStartKassenbuchAnfangsbestaende, FibuStartKassenbuchEinstellungen,
            StartFaktura, FakturaArtikelanlage, FakturaMengenbezeichnung, FakturaKundeBearbeiten, FakturaRechnungBearbeiten, FakturaRechnungAufEndgueltigSetzen, FakturaRechnungStornieren, FakturaVerbuchenExportieren,
            StartAnlag, AnlagAuswertung,
            StartAbschluss, AbschlussHandelsbilanz, AbschlussSteuerbilanz, AbschlussUmbuchen, AbschlussDokumente, AbschlussDokumenteBuchungAnhaegen, AbschlussDokumenteBuchungLoeschen, AbschlussDokumenteGliederungAnhaegen, AbschlussDokumenteGliederungLoeschen, AbschlussKorrigieren, AbschlussLoeschen, AbschlussStGewErm, AbschlussLatenteSteuern, AbschlussSchuldzinsen, AbschlussErgebnisverwendung, AbschlussKapitalkontenentwicklung, AbschlussEBilanz, AbschlussEBilanzElster, Bundesanzeiger, Bericht, AbschlussAuswertungen,
            ReweKommentare, ReweKommentareBearbeiten,
            StartZahlungsverkehr,
            StartMahnwesen, EditMahnvorlage,
            OnlineSearch, OnlineSearchViewAllDocs,
            Orga, VallaliaMandantMandantStarten, 
            MandantWorkflow, MandantWorkflowErfassen, MandantWorkflowDokumente, MandantWorkflowRechnungen, MandantWorkflowWeiterberechnung, MandantWorkflowGutschriften, MandantWorkflowEigeneBearbeiten, MandantWorkflowEigeneDokumente, MandantWorkflowEigeneDokumenteAendern, MandantWorkflowEigeneDokumentePruefen, MandantWorkflowEigeneDokumenteStornieren, MandantWorkflowEigeneRechnungen, MandantWorkflowEigeneRechnungenAendern, MandantWorkflowEigeneRechnungenPruefen, MandantWorkflowEigeneRechnungenStornieren, MandantWorkflowAlleBearbeiten, MandantWorkflowAlleDokumente, MandantWorkflowAlleDokumenteAendern, MandantWorkflowAlleDokumenteInsPostbuch, MandantWorkflowAlleDokumenteStornieren, MandantWorkflowAlleDokumenteArchiv, MandantWorkflowAlleRechnungen, MandantWorkflowAlleRechnungenAendern, MandantWorkflowAlleRechnungenBuchen, MandantWorkflowAlleRechnungenBezahlen, MandantWorkflowAlleRechnungenStornieren, MandantWorkflowAlleRechnungenArchiv, NetArchivPersonalCockpit,
            Steuern, StartESt, EStDrucken, EStElster, StartEUER, EUERDrucken, EUERElster, StartFSt, FStDrucken, FStElster, StartGStSolmeRex, GStSolmeRexDrucken, GStSolmeRexElster, StartKapSt, KapStDrucken, KapStElster, StartLSE, LSEDrucken, StartUSt, UStDrucken, UStElster, SteuerControl, StartTaxPlanner,
            Hausverwaltung
        };

    }
}
