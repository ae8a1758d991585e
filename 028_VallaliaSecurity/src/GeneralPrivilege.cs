/*
 * Declares the fixed catalogue of general privileges. Each public static field is one node of a
 * privilege tree, built through the private constructor from a parent node, a PrivilegeId and two
 * German texts. C# runs static field initializers in textual order, so every parent must be
 * declared above its children, and All, declared last, collects these nodes together with
 * CentralPrivilege nodes into one array. The overrides mark these privileges as scoped by firm id
 * but not by Bereich number or object id, which fits the privilege-plus-firm keys
 * PrivilegeCollection stores. CheckedBy attributes record, as strings, which programs or program
 * areas check a right.
 */
using System;
// ReSharper disable InconsistentNaming 

namespace Vallalia.Security
{
    /// <summary>
    /// Sealed with a private constructor, so the static fields below are the only GeneralPrivilege
    /// instances any constructor creates.
    /// </summary>
    [Serializable]
    public sealed class GeneralPrivilege : Privilege
    {
        /// <summary>
        /// Only field initializers in this class can call this. The parent is typed
        /// GeneralPrivilege, so a general privilege nests either under another general privilege
        /// or, given null, at a root; in this class Admin, FirmaAccess and Lohn are the three
        /// roots.
        /// </summary>
        private GeneralPrivilege(GeneralPrivilege parent, PrivilegeId id, string bezeichnung, string beschreibung)
            : base(parent, id, bezeichnung, beschreibung)
        {
        }

        /// <summary>
        /// Constant false: no GeneralPrivilege is qualified by a Bereich number; what the flag
        /// switches is decided in Privilege.
        /// </summary>
        public override bool SupportsBereichNr
        {
            get { return false; }
        }

        /// <summary>
        /// Constant true for every general privilege, so a grant can be tied to one firm, matching
        /// PrivilegeCollection.Add(PrivilegeId, long firmaId, AccessState); EditSachbearbeiter's
        /// description speaks of the firms for which the right is granted.
        /// </summary>
        public override bool SupportsFirmaId
        {
            get { return true; }
        }

        /// <summary>
        /// Constant false: general privileges are never narrowed to a single object.
        /// </summary>
        public override bool SupportsObjectId
        {
            get { return false; }
        }



        /// <summary>
        /// Administrative Berechtigungen.
        /// </summary>
        public static readonly GeneralPrivilege Admin = new GeneralPrivilege(null,
             PrivilegeId.Admin,
             "Administrative Berechtigungen", 
             "Gibt an, ob ein Benutzer vollständigen Zugriff hat. Nur ein Benutzer mit administrativen Berechtigungen darf die Benutzerrechte verwalten.");

        /// <summary>
        /// Zugriff auf bestimmte Firma.
        /// </summary>
        public static readonly GeneralPrivilege FirmaAccess = new GeneralPrivilege(null,
             PrivilegeId.FirmaAccess,
             "Firmenzugriff", 
             "Gibt an, ob der Benutzer Zugriff auf die Daten einer Firma hat.");

        /// <summary>
        /// Sachbearbeiter bearbeiten.
        /// </summary>
        public static readonly GeneralPrivilege EditSachbearbeiter = new GeneralPrivilege(FirmaAccess,
             PrivilegeId.EditSachbearbeiter,
             "Sachbearbeiter bearbeiten",
             "Gibt an, ob der Benutzer in den Firmen, für die diese Berechtigung besteht, Sachbearbeiter anlegen (übernehmen), bearbeiten oder löschen darf.");

        /// <summary>
        /// Stundensätze einsehen/bearbeiten.
        /// </summary>
        public static readonly GeneralPrivilege EditSbStdSatz = new GeneralPrivilege(EditSachbearbeiter,
             PrivilegeId.EditSbStdSatz,
             "Stundensätze einsehen/bearbeiten",
             "Gibt an, ob der Benutzer die Stundensätze der Sachbearbeiter einsehen und bearbeiten darf.");

        /// <summary>
        /// Web-Benutzer bearbeiten.
        /// </summary>
        public static readonly GeneralPrivilege EditWebUsers = new GeneralPrivilege(FirmaAccess,
             PrivilegeId.EditWebUsers,
             "Web-Benutzer bearbeiten",
             "Gibt an, ob der Benutzer Web-Benutzer anlegen, für diese Online-Lizenzen bestellen und Zugriff auf die Firmen, für die diese Berechtigung besteht, erteilen darf.\r\nZum Anlegen neuer Web-Benutzer werden zusätzlich die administrativen Zugangsdaten für das Portal (und NetArchiv) benötigt.");

        /// <summary>
        /// Group node directly under FirmaAccess with six children: StartElsterPool,
        /// ExportSteuerberater, StartAspOpos, StartGiro, StartFinanzen and
        /// StartFinanzenLiquiditaet. It carries no CheckedBy attribute itself.
        /// </summary>
        public static readonly GeneralPrivilege Rewe = new GeneralPrivilege(FirmaAccess,
             PrivilegeId.Rewe,
             "vallalia.rewe",
             "Gibt an, ob ein Benutzer Programme aus vallalia.rewe verwenden darf.");

        /// <summary>
        /// Must stay below Rewe: if it were declared first, the Rewe field would still be null when
        /// this initializer runs, and this node would quietly become a root instead of Rewe's
        /// child.
        /// </summary>
        public static readonly GeneralPrivilege StartElsterPool = new GeneralPrivilege(Rewe,
             PrivilegeId.StartElsterPool,
             "vallalia.elsterpool starten",
             "Gibt an, ob der Benutzer vallalia.elsterpool verwenden darf.");

        /// <summary>
        /// Deepest Rewe node: the chain ElsterPoolStamm, StartElsterPool, Rewe, FirmaAccess ends at
        /// a null parent after four nodes.
        /// </summary>
        public static readonly GeneralPrivilege ElsterPoolStamm = new GeneralPrivilege(StartElsterPool,
             PrivilegeId.ElsterPoolStamm,
             "Stammdaten bearbeiten",
             "Gibt an, ob der Benutzer die Stammdaten in vallalia.elsterpool bearbeiten darf.");

        /// <summary>
        /// Checked by vallalia.workflow rather than by a program of its own.
        /// WorkflowProgrammeStartenExport under StartWorkflow is a separate id whose description
        /// also names the export, and the parent chains of the two never meet below FirmaAccess.
        /// </summary>
        [CheckedBy("vallalia.workflow")]
        public static readonly GeneralPrivilege ExportSteuerberater = new GeneralPrivilege(Rewe,
             PrivilegeId.ExportSteuerberater,
             "Export Steuerberater verwenden",
             "Gibt an, ob der Benutzer das Programm Export Steuerberater verwenden darf.");

        /// <summary>
        /// Direct child of Rewe whose only CheckedBy entry is vallalia.workflow, the same as
        /// ExportSteuerberater and the Finanzen rights.
        /// </summary>
        [CheckedBy("vallalia.workflow")]
        public static readonly GeneralPrivilege StartAspOpos = new GeneralPrivilege(Rewe,
             PrivilegeId.StartAspOpos,
             "vallalia.asp-opos verwenden",
             "Gibt an, ob der Benutzer vallalia.asp-opos verwenden darf.");

        /// <summary>
        /// Listed with vallalia.workflow as its checking program, like the other Rewe children.
        /// </summary>
        [CheckedBy("vallalia.workflow")]
        public static readonly GeneralPrivilege StartGiro = new GeneralPrivilege(Rewe,
             PrivilegeId.StartGiro,
             "vallalia.giro starten",
             "Gibt an, ob der Benutzer vallalia.giro verwenden darf.");

        /// <summary>
        /// StartFinanzen and StartFinanzenLiquiditaet are siblings under Rewe, not parent and
        /// child, so the Liquidität right does not sit beneath the general Finanzen right. The
        /// workflow launch pair WorkflowProgrammeStartenFinanzen and
        /// WorkflowProgrammeStartenFinanzenLiq is arranged the same way.
        /// </summary>
        [CheckedBy("vallalia.workflow")]
        public static readonly GeneralPrivilege StartFinanzen = new GeneralPrivilege(Rewe,
             PrivilegeId.StartFinanzen,
             "vallalia.finanzen verwenden",
             "Gibt an, ob der Benutzer vallalia.finanzen verwenden darf.");

        [CheckedBy("vallalia.workflow")]
        public static readonly GeneralPrivilege StartFinanzenLiquiditaet = new GeneralPrivilege(Rewe,
             PrivilegeId.StartFinanzenLiquiditaet,
             "vallalia.finanzen Liquidität verwenden",
             "Gibt an, ob der Benutzer vallalia.finanzen Liquidität verwenden darf.");

        /// <summary>
        /// Second group node under FirmaAccess. The Zeitkonto, Kalender, CockpitPro, Workflow, Pep
        /// and VallaliaSearch subtrees all descend from it, so each of their parent chains runs
        /// through Orga and then FirmaAccess.
        /// </summary>
        public static readonly GeneralPrivilege Orga = new GeneralPrivilege(FirmaAccess,
             PrivilegeId.Orga,
             "vallalia.orga",
             "Gibt an, ob der Benutzer Programme aus vallalia.orga verwenden darf.");
        
        /// <summary>
        /// Two CheckedBy entries, one for "Zeitkonto" and one for "vallalia.zeitkonto"; repeating
        /// the attribute compiles only because CheckedBy allows multiple uses on one member.
        /// </summary>
        [CheckedBy("Zeitkonto")]
        [CheckedBy("vallalia.zeitkonto")]
        public static readonly GeneralPrivilege ZeitkontoStarten = new GeneralPrivilege(Orga,
             PrivilegeId.ZeitkontoStarten,
             "Zeitkonto starten",
             "Gibt an, ob ein Benutzer die Zeitkonten bearbeiten darf.");

        /// <summary>
        /// Child of ZeitkontoStarten, so viewing other users' time accounts sits beneath the basic
        /// Zeitkonto right. Only "vallalia.zeitkonto" is listed as its checker, not the shorter
        /// "Zeitkonto".
        /// </summary>
        [CheckedBy("vallalia.zeitkonto")]
        public static readonly GeneralPrivilege ZeitkontoAndererSehen = new GeneralPrivilege(ZeitkontoStarten,
             PrivilegeId.ZeitkontoAndererSehen,
             "Zeitkonto anderer ansehen",
             "Gibt an, ob ein Benutzer die Zeitkonten anderer Sachbearbeiter einsehen darf.");

        /// <summary>
        /// Field and id say Kalender while the title says vallalia.infosystem. It has seven direct
        /// children: the three Stamm rights, the two Krank rights, ViewFremdGroupTermin and
        /// ViewFremdGroupAufgabe, and the two View nodes each parent their own create, edit and
        /// delete rights.
        /// </summary>
        [CheckedBy("vallalia.workflow")]
        [CheckedBy("vallalia.infosystem")]
        public static readonly GeneralPrivilege KalenderStarten = new GeneralPrivilege(Orga,
             PrivilegeId.KalenderStarten,
             "vallalia.infosystem",
             "Gibt an, ob ein Benutzer das vallalia.infosystem verwenden darf.");

        /// <summary>
        /// Field names and ids differ here: KalenderStammAnlegen uses PrivilegeId.KalStammAnlegen,
        /// and the next two fields use KalStammEdit and KalStammDelete, so search for both
        /// spellings when tracing where a right is checked.
        /// </summary>
        [CheckedBy("vallalia.infosystem")]
        public static readonly GeneralPrivilege KalenderStammAnlegen = new GeneralPrivilege(KalenderStarten,
             PrivilegeId.KalStammAnlegen,
             "Stammdaten anlegen",
             "Gibt an, ob ein Benutzer vallalia.infosystem-bezogene Stammdaten (z.B. Terminarten) anlegen darf.");

        [CheckedBy("vallalia.infosystem")]
        public static readonly GeneralPrivilege KalenderStammBearbeiten = new GeneralPrivilege(KalenderStarten,
             PrivilegeId.KalStammEdit,
             "Stammdaten verändern",
             "Gibt an, ob ein Benutzer vallalia.infosystem-bezogene Stammdaten (z.B. Terminarten) verändern darf.");

        [CheckedBy("vallalia.infosystem")]
        public static readonly GeneralPrivilege KalenderStammDelete = new GeneralPrivilege(KalenderStarten,
             PrivilegeId.KalStammDelete,
             "Stammdaten löschen",
             "Gibt an, ob ein Benutzer vallalia.infosystem-bezogene Stammdaten (z.B. Terminarten) löschen darf.");

        /// <summary>
        /// Parent of the create, edit and delete rights for appointments of foreign work groups, so
        /// it must be declared before them. Worked chain: EditFremdGroupTermin,
        /// ViewFremdGroupTermin, KalenderStarten, Orga, FirmaAccess, and then a null parent.
        /// </summary>
        [CheckedBy("vallalia.infosystem")]
        public static readonly GeneralPrivilege ViewFremdGroupTermin = new GeneralPrivilege(KalenderStarten,
             PrivilegeId.ViewFremdGroupTermin,
             "Termine von Sachbearbeitern aus fremden Arbeitsgruppen sehen",
             "Gibt an, ob ein Benutzer Termine aus Arbeitsgruppen, in denen er nicht Mitglied ist, sehen darf.");

        [CheckedBy("vallalia.infosystem")]
        public static readonly GeneralPrivilege CreateFremdGroupTermin = new GeneralPrivilege(ViewFremdGroupTermin,
             PrivilegeId.CreateFremdGroupTermin,
             "Termine für Sachbearbeitern aus fremden Arbeitsgruppen erstellen",
             " Gibt an, ob ein Benutzer Termine aus Arbeitsgruppen, in denen er nicht Mitglied ist, erstellen darf.");

        [CheckedBy("vallalia.infosystem")]
        public static readonly GeneralPrivilege EditFremdGroupTermin = new GeneralPrivilege(ViewFremdGroupTermin,
             PrivilegeId.EditFremdGroupTermin,
             "Termine von Sachbearbeitern aus fremden Arbeitsgruppen ändern",
             "Gibt an, ob ein Benutzer Termine aus Arbeitsgruppen, in denen er nicht Mitglied ist, verändern darf.");

        [CheckedBy("vallalia.infosystem")]
        public static readonly GeneralPrivilege DeleteFremdGroupTermin = new GeneralPrivilege(ViewFremdGroupTermin,
             PrivilegeId.DeleteFremdGroupTermin,
             "Termine von Sachbearbeitern aus fremden Arbeitsgruppen löschen",
             "Gibt an, ob ein Benutzer Termine aus Arbeitsgruppen, in denen er nicht Mitglied ist, löschen darf.");

        /// <summary>
        /// Mirrors the appointment subtree for tasks: the three following fields use the same
        /// create, edit and delete pattern with Aufgabe ids and take this node as their parent.
        /// </summary>
        [CheckedBy("vallalia.infosystem")]
        public static readonly GeneralPrivilege ViewFremdGroupAufgabe = new GeneralPrivilege(KalenderStarten,
             PrivilegeId.ViewFremdGroupAufgabe,
             "Aufgaben von Sachbearbeitern aus fremden Arbeitsgruppen sehen",
             "Gibt an, ob ein Benutzer Aufgaben aus Arbeitsgruppen, in denen er nicht Mitglied ist, sehen darf.");

        [CheckedBy("vallalia.infosystem")]
        public static readonly GeneralPrivilege CreateFremdGroupAufgabe = new GeneralPrivilege(ViewFremdGroupAufgabe,
             PrivilegeId.CreateFremdGroupAufgabe,
             "Aufgaben für Sachbearbeitern aus fremden Arbeitsgruppen erstellen",
             "Gibt an, ob ein Benutzer Aufgaben aus Arbeitsgruppen, in denen er nicht Mitglied ist, erstellen darf.");

        [CheckedBy("vallalia.infosystem")]
        public static readonly GeneralPrivilege EditFremdGroupAufgabe = new GeneralPrivilege(ViewFremdGroupAufgabe,
             PrivilegeId.EditFremdGroupAufgabe,
             "Aufgaben von Sachbearbeitern aus fremden Arbeitsgruppen ändern",
             "Gibt an, ob ein Benutzer Aufgaben aus Arbeitsgruppen, in denen er nicht Mitglied ist, verändern darf.");

        [CheckedBy("vallalia.infosystem")]
        public static readonly GeneralPrivilege DeleteFremdGroupAufgabe = new GeneralPrivilege(ViewFremdGroupAufgabe,
             PrivilegeId.DeleteFremdGroupAufgabe,
             "Aufgaben von Sachbearbeitern aus fremden Arbeitsgruppen löschen",
             "Gibt an, ob ein Benutzer Aufgaben aus Arbeitsgruppen, in denen er nicht Mitglied ist, löschen darf.");

        /// <summary>
        /// Sibling of KrankTermineBearbeiten under KalenderStarten. Neither node lies beneath the
        /// other, so the inclusion of editing rights that the description mentions is not part of
        /// this parent chain.
        /// </summary>
        [CheckedBy("vallalia.infosystem")]
        public static readonly GeneralPrivilege KrankTermineVerwalten = new GeneralPrivilege(KalenderStarten,
             PrivilegeId.KrankTermineVerwalten,
             "Berechtigungen für Krankheitstermine verwalten",
             "Gibt an, ob ein Benutzer die Anzeigeoptionen der Terminart Krank bearbeiten darf. Beinhaltet auch das Recht, Krankheitstermine zu bearbeiten.");

        [CheckedBy("vallalia.infosystem")]
        public static readonly GeneralPrivilege KrankTermineBearbeiten = new GeneralPrivilege(KalenderStarten,
             PrivilegeId.KrankTermineBearbeiten,
             "Krankheitstermine bearbeiten",
             "Gibt an, ob ein Benutzer die Krankheitstermine bearbeiten darf.");

        /// <summary>
        /// Five CheckedBy entries, four for vallalia.mandant areas and one for vallalia.workflow.
        /// Its direct children are VallaliaMandantSupervisor, VallaliaMandantArchivStarten and
        /// NetArchivMandantAnlegen.
        /// </summary>
        [CheckedBy("vallalia.mandant")]
        [CheckedBy("vallalia.mandant Projekte")]
        [CheckedBy("vallalia.mandant Info")]
        [CheckedBy("vallalia.mandant Auswertungen")]
        [CheckedBy("vallalia.workflow")]
        public static readonly GeneralPrivilege CockpitProStarten = new GeneralPrivilege(Orga,
             PrivilegeId.CockpitProStarten,
             "vallalia.mandant starten",
             "Gibt an, ob ein Benutzer vallalia.mandant verwenden darf.");

        /// <summary>
        /// Direct child of CockpitProStarten, not of the archive rights; its description says a
        /// supervisor may use the archive administration regardless of
        /// VallaliaMandantArchivStarten.
        /// </summary>
        [CheckedBy("vallalia.mandant Supervisor Einstellungen")]
        [CheckedBy("vallalia.mandant Prozessvorlagen und Prozesse löschen")]
        [CheckedBy("vallalia.mandant Dokumentvorlagen löschen")]
        [CheckedBy("Laufzettel löschen")]
        [CheckedBy("vallalia.mandant Berechtigungen für Prozessvorlagen, Prozesse und Register vergeben")]
        [CheckedBy("vallalia.mandant Berechtigungen für Wertespalten vergeben")]
        public static readonly GeneralPrivilege VallaliaMandantSupervisor = new GeneralPrivilege(CockpitProStarten,
             PrivilegeId.VallaliaMandantSupervisor,
             "Supervisor Berechtigung",
             "Gibt an, ob ein Benutzer in vallalia.mandant Supervisor ist. Nur Supervisor dürfen Rechte vergeben, Supervisor-Einstellungen öffnen und Archivvorlagen verwalten (erstellen, importieren und löschen).");

        /// <summary>
        /// Parent of VallaliaMandantArchivvorlageBearbeiten and
        /// VallaliaMandantMandantenvorlageLoeschen. All three nodes list the same checker,
        /// "vallalia.mandant Archivverwaltung".
        /// </summary>
        [CheckedBy("vallalia.mandant Archivverwaltung")]
        public static readonly GeneralPrivilege VallaliaMandantArchivStarten = new GeneralPrivilege(CockpitProStarten,
             PrivilegeId.VallaliaMandantArchivStarten,
             "Archivverwaltung starten",
             "Gibt an, ob ein Benutzer die vallalia.mandant Archivverwaltung verwenden darf. Ein Supervisor darf unabhängig von dieser Berechtigung immer die Archivverwaltung verwenden.");

        /// <summary>
        /// Nested under VallaliaMandantArchivStarten.
        /// </summary>
        [CheckedBy("vallalia.mandant Archivverwaltung")]
        public static readonly GeneralPrivilege VallaliaMandantArchivvorlageBearbeiten = new GeneralPrivilege(VallaliaMandantArchivStarten,
             PrivilegeId.VallaliaMandantArchivvorlageBearbeiten,
             "Archivvorlagen bearbeiten",
             "Gibt an, ob ein Benutzer vallalia.mandant Archivvorlagen öffnen und bearbeiten darf.");

        /// <summary>
        /// Sibling of VallaliaMandantArchivvorlageBearbeiten.
        /// </summary>
        [CheckedBy("vallalia.mandant Archivverwaltung")]
        public static readonly GeneralPrivilege VallaliaMandantMandantenvorlageLoeschen = new GeneralPrivilege(VallaliaMandantArchivStarten,
             PrivilegeId.VallaliaMandantMandantenvorlageLoeschen,
             "Mandantenvorlagen löschen",
             "Gibt an, ob ein Benutzer vallalia.mandant Mandantenvorlagen löschen darf.");
        
        /// <summary>
        /// Leaf under CockpitProStarten, checked by the NetArchiv plugin area of vallalia.mandant.
        /// EditWebUsers' description also mentions NetArchiv, but the two nodes lie in separate
        /// branches below FirmaAccess.
        /// </summary>
        [CheckedBy("vallalia.mandant NetArchiv Plugin")]
        public static readonly GeneralPrivilege NetArchivMandantAnlegen = new GeneralPrivilege(CockpitProStarten,
             PrivilegeId.NetArchivMandantAnlegen,
             "NetArchiv Mandanten anlegen",
             "Gibt an, ob ein Benutzer einen NetArchiv Mandanten anlegen darf.");

        /// <summary>
        /// Head of the workflow subtree under Orga, with five direct children: WorkflowExperte,
        /// WorkflowVerwalten, WorkflowPrueferGruppenBearbeiten, WorkflowEditPreviewDoc and
        /// WorkflowProgrammeStarten.
        /// </summary>
        [CheckedBy("vallalia.workflow")]
        public static readonly GeneralPrivilege StartWorkflow = new GeneralPrivilege(Orga,
             PrivilegeId.StartWorkflow,
             "vallalia.workflow starten",
             "Gibt an, ob ein Benutzer vallalia.workflow verwenden darf. Hinweis: es gibt auch mandantenbezogene Berechtigungen für vallalia.workflow.");

        /// <summary>
        /// This node and the next two are leaves directly under StartWorkflow; none of the three is
        /// nested under another.
        /// </summary>
        [CheckedBy("vallalia.workflow")]
        public static readonly GeneralPrivilege WorkflowExperte = new GeneralPrivilege(StartWorkflow,
             PrivilegeId.WorkflowExperte,
             "Experten Optionen",
             "Der Anwender hat zusätzliche fortgeschrittene Bearbeitungsoptionen in vallalia.workflow.");

        [CheckedBy("vallalia.workflow")]
        public static readonly GeneralPrivilege WorkflowVerwalten = new GeneralPrivilege(StartWorkflow,
             PrivilegeId.WorkflowVerwalten,
             "Verwalten",
             "Der Anwender kann systemweite Einstellungen für vallalia.workflow vornehmen.");

        [CheckedBy("vallalia.workflow")]
        public static readonly GeneralPrivilege WorkflowPrueferGruppenBearbeiten = new GeneralPrivilege(StartWorkflow,
             PrivilegeId.WorkflowPrueferGruppenBearbeiten,
             "Prüfergruppen bearbeiten",
             "Der Anwender kann Prüfergruppen erstellen, bearbeiten und löschen.");

        /// <summary>
        /// Parent of the open, save-as and send rights. Worked chain: WorkflowSend,
        /// WorkflowEditPreviewDoc, StartWorkflow, Orga, FirmaAccess, giving five nodes from leaf to
        /// root.
        /// </summary>
        [CheckedBy("vallalia.workflow")]
        public static readonly GeneralPrivilege WorkflowEditPreviewDoc = new GeneralPrivilege(StartWorkflow,
             PrivilegeId.WorkflowEditPreviewDoc,
             "Dokumente aus der Vorschau bearbeiten",
             "Der Anwender darf in der Vorschau zusätzliche Bearbeitungsschritte aufrufen.");

        /// <summary>
        /// Its description says the document opens as a copy and changes are not carried back,
        /// unlike WorkflowSaveAs, which keeps the copy locally.
        /// </summary>
        [CheckedBy("vallalia.workflow")]
        public static readonly GeneralPrivilege WorkflowOpenDoc = new GeneralPrivilege(WorkflowEditPreviewDoc,
             PrivilegeId.WorkflowOpenDoc,
             "Öffnen",
             "Der Anwender darf eine Kopie des Dokuments aus der Vorschau in ihrer Standardanwendung aufrufen (Änderungen werden aber nicht übernommen).");

        [CheckedBy("vallalia.workflow")]
        public static readonly GeneralPrivilege WorkflowSaveAs = new GeneralPrivilege(WorkflowEditPreviewDoc,
             PrivilegeId.WorkflowSaveAs,
             "Speichern unter",
             "Der Anwender darf eine Kopie des Dokuments aus der Vorschau lokal speichern.");

        [CheckedBy("vallalia.workflow")]
        public static readonly GeneralPrivilege WorkflowSend = new GeneralPrivilege(WorkflowEditPreviewDoc,
             PrivilegeId.WorkflowSend,
             "Senden",
             "Der Anwender darf eine Kopie des Dokuments per Mail versenden.");

        /// <summary>
        /// Parent of the per-program launch rights below, each of which names one program started
        /// from vallalia.workflow.
        /// </summary>
        [CheckedBy("vallalia.workflow")]
        public static readonly GeneralPrivilege WorkflowProgrammeStarten = new GeneralPrivilege(StartWorkflow,
             PrivilegeId.WorkflowProgrammeStarten,
             "Programme starten",
             "Der Anwender kann direkt andere Programme aus vallalia.workflow heraus aufrufen.");

        /// <summary>
        /// Field name says CockpitPro while the title says vallalia.mandant; the same naming pair
        /// appears on CockpitProStarten.
        /// </summary>
        [CheckedBy("vallalia.workflow")]
        public static readonly GeneralPrivilege WorkflowProgrammeStartenCockpitPro = new GeneralPrivilege(WorkflowProgrammeStarten,
             PrivilegeId.WorkflowProgrammeStartenCockpitPro,
             "vallalia.mandant",
             "Der Anwender kann vallalia.mandant aus vallalia.workflow heraus aufrufen.");

        /// <summary>
        /// Launch counterpart to ExportSteuerberater under Rewe. It is a distinct PrivilegeId, so a
        /// grant of one does not reach the other through any parent.
        /// </summary>
        [CheckedBy("vallalia.workflow")]
        public static readonly GeneralPrivilege WorkflowProgrammeStartenExport = new GeneralPrivilege(WorkflowProgrammeStarten,
             PrivilegeId.WorkflowProgrammeStartenExport,
             "Export zum Steuerberater",
             "Der Anwender kann den Export zum Steuerberater aus vallalia.workflow heraus aufrufen.");

        /// <summary>
        /// Launch right distinct from StartVallaliaSearch under Orga.
        /// </summary>
        [CheckedBy("vallalia.workflow")]
        public static readonly GeneralPrivilege WorkflowProgrammeStartenVallaliaSearch = new GeneralPrivilege(WorkflowProgrammeStarten,
             PrivilegeId.WorkflowProgrammeStartenVallaliaSearch,
             "vallalia.search",
             "Der Anwender kann vallalia.search aus vallalia.workflow heraus aufrufen.");

        [CheckedBy("vallalia.workflow")]
        public static readonly GeneralPrivilege WorkflowProgrammeStartenOpos = new GeneralPrivilege(WorkflowProgrammeStarten,
             PrivilegeId.WorkflowProgrammeStartenOpos,
             "vallalia.opos",
             "Der Anwender kann vallalia.opos aus vallalia.workflow heraus aufrufen.");

        /// <summary>
        /// Standalone StartGiro lives under Rewe, while this launch right lies under
        /// WorkflowProgrammeStarten, so the two have different parent chains.
        /// </summary>
        [CheckedBy("vallalia.workflow")]
        public static readonly GeneralPrivilege WorkflowProgrammeStartenGiro = new GeneralPrivilege(WorkflowProgrammeStarten,
             PrivilegeId.WorkflowProgrammeStartenGiro,
             "vallalia.giro",
             "Der Anwender kann vallalia.giro aus vallalia.workflow heraus aufrufen.");

        [CheckedBy("vallalia.workflow")]
        public static readonly GeneralPrivilege WorkflowProgrammeStartenFinanzen = new GeneralPrivilege(WorkflowProgrammeStarten,
             PrivilegeId.WorkflowProgrammeStartenFinanzen,
             "vallalia.finanzen",
             "Der Anwender kann vallalia.finanzen aus vallalia.workflow heraus aufrufen.");

        [CheckedBy("vallalia.workflow")]
        public static readonly GeneralPrivilege WorkflowProgrammeStartenFinanzenLiq = new GeneralPrivilege(WorkflowProgrammeStarten,
             PrivilegeId.WorkflowProgrammeStartenFinanzenLiq,
             "vallalia.finanzen Liquidität",
             "Der Anwender kann vallalia.finanzen in der Liquiditätsansicht aus vallalia.workflow heraus aufrufen.");

        /// <summary>
        /// Reaches FirmaAccess through StartWorkflow and Orga, whereas the standalone Lohn right
        /// declared further down is a root with no parent.
        /// </summary>
        [CheckedBy("vallalia.workflow")]
        public static readonly GeneralPrivilege WorkflowProgrammeStartenLohn = new GeneralPrivilege(WorkflowProgrammeStarten,
             PrivilegeId.WorkflowProgrammeStartenLohn,
             "vallalia.lohn",
             "Der Anwender kann vallalia.lohn aus vallalia.workflow heraus aufrufen.");

        /// <summary>
        /// Title vallalia.infosystem, the same as KalenderStarten, whose field also uses the
        /// Kalender name.
        /// </summary>
        [CheckedBy("vallalia.workflow")]
        public static readonly GeneralPrivilege WorkflowProgrammeStartenKalender = new GeneralPrivilege(WorkflowProgrammeStarten,
             PrivilegeId.WorkflowProgrammeStartenKalender,
             "vallalia.infosystem",
             "Der Anwender kann vallalia.infosystem aus vallalia.workflow heraus aufrufen.");

        /// <summary>
        /// Start of a three-level chain: PepStarten, then PepBearbeiten, then
        /// PepStammdatenBearbeiten, all checked by vallalia.pep. Each level must stay declared
        /// after the one above it.
        /// </summary>
        [CheckedBy("vallalia.pep")]
        public static readonly GeneralPrivilege PepStarten = new GeneralPrivilege(Orga,
             PrivilegeId.PepStarten,
             "vallalia.pep starten",
             "Gibt an, ob ein Benutzer vallalia.pep starten darf.");

        [CheckedBy("vallalia.pep")]
        public static readonly GeneralPrivilege PepBearbeiten = new GeneralPrivilege(PepStarten,
             PrivilegeId.PepBearbeiten,
             "vallalia.pep bearbeiten",
             "Gibt an, ob ein Benutzer vallalia.pep bearbeiten darf.");

        [CheckedBy("vallalia.pep")]
        public static readonly GeneralPrivilege PepStammdatenBearbeiten = new GeneralPrivilege(PepBearbeiten,
             PrivilegeId.PepStammdatenBearbeiten,
             "vallalia.pep Stammdaten bearbeiten",
             "Gibt an, ob ein Benutzer die vallalia.pep Stammdaten bearbeiten darf.");

        /// <summary>
        /// Checked by both vallalia.workflow and vallalia.search. Its description ties it to
        /// receiving hits from a given firm, which fits the per-firm scope SupportsFirmaId allows.
        /// </summary>
        [CheckedBy("vallalia.workflow")]
        [CheckedBy("vallalia.search")]
        public static readonly GeneralPrivilege StartVallaliaSearch = new GeneralPrivilege(Orga,
             PrivilegeId.StartVallaliaSearch,
             "vallalia.search verwenden",
             "Gibt an, ob der Benutzer vallalia.search verwenden, beziehungsweise Treffer aus einer bestimmte Firma bekommen darf.");

        /// <summary>
        /// Third group node under FirmaAccess, heading the chain StartSteuerControl, then
        /// SteuerControlSetings.
        /// </summary>
        public static readonly GeneralPrivilege Steuern = new GeneralPrivilege(FirmaAccess,
             PrivilegeId.Steuern,
             "vallalia.steuern",
             "Gibt an, ob der Benutzer Programme aus vallalia.steuern verwenden darf.");

        /// <summary>
        /// The checker strings carry suffixes, " - Programmstart" here and " - Einstellungen" on
        /// the child, to tell apart two areas of vallalia.steuercontrol.
        /// </summary>
        [CheckedBy("vallalia.steuercontrol - Programmstart")]
        public static readonly GeneralPrivilege StartSteuerControl = new GeneralPrivilege(Steuern,
             PrivilegeId.StartSteuerControl,
             "vallalia.steuercontrol starten",
             "Gibt an, ob der Benutzer vallalia.steuercontrol verwenden darf.");

        [CheckedBy("vallalia.steuercontrol - Einstellungen")]
        public static readonly GeneralPrivilege SteuerControlSetings = new GeneralPrivilege(StartSteuerControl,
             PrivilegeId.SteuerControlSetings,
             "Einstellungen bearbeiten",
             "Gibt an, ob der Benutzer die Einstellungen in vallalia.steuercontrol bearbeiten darf.");

        /// <summary>
        /// One of the three roots, alongside Admin and FirmaAccess, so it sits outside the
        /// FirmaAccess tree, although SupportsFirmaId is still true for it.
        /// </summary>
        [CheckedBy("vallalia.workflow")]
        public static readonly GeneralPrivilege Lohn = new GeneralPrivilege(null,
             PrivilegeId.Lohn,
             "vallalia.lohn",
             "Gibt an, ob der Benutzer vallalia.lohn verwenden darf.");

        /// <summary>
        /// Mandanten bearbeiten (MandantListForm). // guess: the parent, from another version's privilege of the same name
        /// </summary>
        public static readonly GeneralPrivilege EditMandanten = new GeneralPrivilege(FirmaAccess,
             PrivilegeId.EditMandanten,
             "Mandanten bearbeiten",
             "Gibt an, ob ein Benutzer Mandanten anlegen, ändern oder löschen darf.");

        /// <summary>
        /// Mandantentyp ändern (MandantListForm). // guess: the parent and the texts
        /// </summary>
        public static readonly GeneralPrivilege EditMandantentyp = new GeneralPrivilege(EditMandanten,
             PrivilegeId.EditMandantentyp,
             "Mandantentyp ändern",
             "Gibt an, ob ein Benutzer den Typ eines Mandanten ändern darf.");


        /// <summary>
        /// Declared after every field it lists, so each entry is already initialized; placed
        /// higher, it would capture nulls. Typed Privilege[] so it can mix fourteen
        /// CentralPrivilege entries, placed between Admin and FirmaAccess, with the general ones.
        /// Among the GeneralPrivilege entries each child comes after its parent, for example
        /// FirmaAccess, Rewe, StartElsterPool, ElsterPoolStamm.
        /// </summary>
        public static readonly Privilege[] All = new Privilege[]
        {
            Admin,
            CentralPrivilege.EditCentralStamm,
            CentralPrivilege.EditArtikel,
            CentralPrivilege.EditBeraterdaten,
            CentralPrivilege.EditFachbereiche,
            CentralPrivilege.EditReweArchiv,
            CentralPrivilege.EditGliederungen,
            CentralPrivilege.EditKontenArchiv,
            CentralPrivilege.EditMahnbriefArchiv,
            CentralPrivilege.EditInfoBriefArchiv,
            CentralPrivilege.EditPersonen,
            CentralPrivilege.EditMandanten,
            CentralPrivilege.DesignZIS,
            CentralPrivilege.EditBankFinaGemLnd,
            CentralPrivilege.AddressTerminator,
            FirmaAccess,
            EditSachbearbeiter,
            EditSbStdSatz,
            EditWebUsers,
            Rewe,
            StartElsterPool,
            ElsterPoolStamm,
            ExportSteuerberater,
            StartAspOpos,
            StartGiro,
            StartFinanzen,
            StartFinanzenLiquiditaet,
            Orga,
            CockpitProStarten,
            VallaliaMandantArchivStarten,
            VallaliaMandantArchivvorlageBearbeiten,
            VallaliaMandantMandantenvorlageLoeschen,
            NetArchivMandantAnlegen,
            VallaliaMandantSupervisor,
            KalenderStarten,
            KalenderStammAnlegen,
            KalenderStammBearbeiten,
            KalenderStammDelete,
            KrankTermineVerwalten,
            KrankTermineBearbeiten,
            ViewFremdGroupTermin,
            CreateFremdGroupTermin,
            EditFremdGroupTermin,
            DeleteFremdGroupTermin,
            ViewFremdGroupAufgabe,
            CreateFremdGroupAufgabe,
            EditFremdGroupAufgabe,
            DeleteFremdGroupAufgabe,
            ZeitkontoStarten,
            ZeitkontoAndererSehen,
            StartVallaliaSearch,
            StartWorkflow,
            WorkflowProgrammeStarten,
            WorkflowProgrammeStartenCockpitPro,
            WorkflowProgrammeStartenExport,
            WorkflowProgrammeStartenVallaliaSearch,
            WorkflowProgrammeStartenOpos,
            WorkflowProgrammeStartenGiro,
            WorkflowProgrammeStartenFinanzen,
            WorkflowProgrammeStartenFinanzenLiq,
            WorkflowProgrammeStartenLohn,
            WorkflowProgrammeStartenKalender,
            WorkflowExperte,
            WorkflowVerwalten,
            WorkflowPrueferGruppenBearbeiten,
            WorkflowEditPreviewDoc,
            WorkflowOpenDoc,
            WorkflowSaveAs,
            WorkflowSend,
            PepStarten,
            PepBearbeiten,
            PepStammdatenBearbeiten,
            Steuern,
            StartSteuerControl,
            SteuerControlSetings,
            Lohn
        };


        
    }
}
