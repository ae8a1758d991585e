namespace Vallalia.Core.UI.Resources {
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder
    // automatisch generiert (erstellt von einem Tool wie ResGen oder Visual Studio).
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class VectorTextResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal VectorTextResource() {
        }
        
        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Vallalia.Core.UI.Resources.VectorTextResource", typeof(VectorTextResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Überschreibt die CurrentUICulture-Eigenschaft des aktuellen Threads für alle
        ///   Ressourcenzuordnungen, die diese stark typisierte Ressourcenklasse verwenden.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string AccessDenied {
            get {
                return ResourceManager.GetString("AccessDenied", resourceCulture);
            }
        }

        public static string AccessDeniedFilled {
            get {
                return ResourceManager.GetString("AccessDeniedFilled", resourceCulture);
            }
        }

        public static string Add {
            get {
                return ResourceManager.GetString("Add", resourceCulture);
            }
        }

        public static string AddDevEntry {
            get {
                return ResourceManager.GetString("AddDevEntry", resourceCulture);
            }
        }

        public static string AddLink {
            get {
                return ResourceManager.GetString("AddLink", resourceCulture);
            }
        }

        public static string Admin {
            get {
                return ResourceManager.GetString("Admin", resourceCulture);
            }
        }

        public static string Archiv {
            get {
                return ResourceManager.GetString("Archiv", resourceCulture);
            }
        }

        public static string AssignmentGroup {
            get {
                return ResourceManager.GetString("AssignmentGroup", resourceCulture);
            }
        }

        public static string Attach {
            get {
                return ResourceManager.GetString("Attach", resourceCulture);
            }
        }

        public static string Bank {
            get {
                return ResourceManager.GetString("Bank", resourceCulture);
            }
        }

        public static string Berater {
            get {
                return ResourceManager.GetString("Berater", resourceCulture);
            }
        }

        public static string BoolType {
            get {
                return ResourceManager.GetString("BoolType", resourceCulture);
            }
        }

        public static string Browser {
            get {
                return ResourceManager.GetString("Browser", resourceCulture);
            }
        }

        public static string Bug {
            get {
                return ResourceManager.GetString("Bug", resourceCulture);
            }
        }

        public static string Calculate {
            get {
                return ResourceManager.GetString("Calculate", resourceCulture);
            }
        }

        public static string Calendar {
            get {
                return ResourceManager.GetString("Calendar", resourceCulture);
            }
        }

        public static string Change {
            get {
                return ResourceManager.GetString("Change", resourceCulture);
            }
        }

        public static string Check {
            get {
                return ResourceManager.GetString("Check", resourceCulture);
            }
        }

        public static string CheckBoxUnchecked {
            get {
                return ResourceManager.GetString("CheckBoxUnchecked", resourceCulture);
            }
        }

        public static string Circle {
            get {
                return ResourceManager.GetString("Circle", resourceCulture);
            }
        }

        public static string CircleCheck {
            get {
                return ResourceManager.GetString("CircleCheck", resourceCulture);
            }
        }

        public static string CircleDotted {
            get {
                return ResourceManager.GetString("CircleDotted", resourceCulture);
            }
        }

        public static string ClearFilters {
            get {
                return ResourceManager.GetString("ClearFilters", resourceCulture);
            }
        }

        public static string CloseTab {
            get {
                return ResourceManager.GetString("CloseTab", resourceCulture);
            }
        }

        public static string CloseWindow {
            get {
                return ResourceManager.GetString("CloseWindow", resourceCulture);
            }
        }

        public static string CollapseAll {
            get {
                return ResourceManager.GetString("CollapseAll", resourceCulture);
            }
        }

        public static string CollapseHorizontal {
            get {
                return ResourceManager.GetString("CollapseHorizontal", resourceCulture);
            }
        }

        public static string Copy {
            get {
                return ResourceManager.GetString("Copy", resourceCulture);
            }
        }

        public static string CopyToClipboard {
            get {
                return ResourceManager.GetString("CopyToClipboard", resourceCulture);
            }
        }

        public static string Countries {
            get {
                return ResourceManager.GetString("Countries", resourceCulture);
            }
        }

        public static string DateType {
            get {
                return ResourceManager.GetString("DateType", resourceCulture);
            }
        }

        public static string Delete {
            get {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }

        public static string DiscardChanges {
            get {
                return ResourceManager.GetString("DiscardChanges", resourceCulture);
            }
        }

        public static string DocumentCalculation {
            get {
                return ResourceManager.GetString("DocumentCalculation", resourceCulture);
            }
        }

        public static string Down {
            get {
                return ResourceManager.GetString("Down", resourceCulture);
            }
        }

        public static string Download {
            get {
                return ResourceManager.GetString("Download", resourceCulture);
            }
        }

        public static string DownloadFromTheCloud {
            get {
                return ResourceManager.GetString("DownloadFromTheCloud", resourceCulture);
            }
        }

        public static string Edit {
            get {
                return ResourceManager.GetString("Edit", resourceCulture);
            }
        }

        public static string Einspruch {
            get {
                return ResourceManager.GetString("Einspruch", resourceCulture);
            }
        }

        public static string Email {
            get {
                return ResourceManager.GetString("Email", resourceCulture);
            }
        }

        public static string Empty {
            get {
                return ResourceManager.GetString("Empty", resourceCulture);
            }
        }

        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }

        public static string ExpandAll {
            get {
                return ResourceManager.GetString("ExpandAll", resourceCulture);
            }
        }

        public static string Export {
            get {
                return ResourceManager.GetString("Export", resourceCulture);
            }
        }

        public static string ExportPdf {
            get {
                return ResourceManager.GetString("ExportPdf", resourceCulture);
            }
        }

        public static string Eye {
            get {
                return ResourceManager.GetString("Eye", resourceCulture);
            }
        }

        public static string Facebook {
            get {
                return ResourceManager.GetString("Facebook", resourceCulture);
            }
        }

        public static string FastForward {
            get {
                return ResourceManager.GetString("FastForward", resourceCulture);
            }
        }

        public static string Favorite {
            get {
                return ResourceManager.GetString("Favorite", resourceCulture);
            }
        }

        public static string Filter {
            get {
                return ResourceManager.GetString("Filter", resourceCulture);
            }
        }

        public static string Folder {
            get {
                return ResourceManager.GetString("Folder", resourceCulture);
            }
        }

        public static string Formular {
            get {
                return ResourceManager.GetString("Formular", resourceCulture);
            }
        }

        public static string Function {
            get {
                return ResourceManager.GetString("Function", resourceCulture);
            }
        }

        public static string GridSplitterHorizontal {
            get {
                return ResourceManager.GetString("GridSplitterHorizontal", resourceCulture);
            }
        }

        public static string GridSplitterVertical {
            get {
                return ResourceManager.GetString("GridSplitterVertical", resourceCulture);
            }
        }

        public static string Height {
            get {
                return ResourceManager.GetString("Height", resourceCulture);
            }
        }

        public static string History {
            get {
                return ResourceManager.GetString("History", resourceCulture);
            }
        }

        public static string DrariRiaAngelegenheiten {
            get {
                return ResourceManager.GetString("DrariRiaAngelegenheiten", resourceCulture);
            }
        }

        public static string DrariRiaArtikel {
            get {
                return ResourceManager.GetString("DrariRiaArtikel", resourceCulture);
            }
        }

        public static string DrariRiaArtikelgruppen {
            get {
                return ResourceManager.GetString("DrariRiaArtikelgruppen", resourceCulture);
            }
        }

        public static string DrariRiaBank {
            get {
                return ResourceManager.GetString("DrariRiaBank", resourceCulture);
            }
        }

        public static string DrariRiaBehoerde {
            get {
                return ResourceManager.GetString("DrariRiaBehoerde", resourceCulture);
            }
        }

        public static string DrariRiaFakturierung {
            get {
                return ResourceManager.GetString("DrariRiaFakturierung", resourceCulture);
            }
        }

        public static string DrariRiaFinanzamt {
            get {
                return ResourceManager.GetString("DrariRiaFinanzamt", resourceCulture);
            }
        }

        public static string DrariRiaFirma {
            get {
                return ResourceManager.GetString("DrariRiaFirma", resourceCulture);
            }
        }

        public static string DrariRiaFirmaArtSteuerkanzlei {
            get {
                return ResourceManager.GetString("DrariRiaFirmaArtSteuerkanzlei", resourceCulture);
            }
        }

        public static string DrariRiaFirmaArtUnternehmen {
            get {
                return ResourceManager.GetString("DrariRiaFirmaArtUnternehmen", resourceCulture);
            }
        }

        public static string DrariRiaGemeinde {
            get {
                return ResourceManager.GetString("DrariRiaGemeinde", resourceCulture);
            }
        }

        public static string DrariRiaVallaliaArchiv {
            get {
                return ResourceManager.GetString("DrariRiaVallaliaArchiv", resourceCulture);
            }
        }

        public static string DrariRiaInstitution {
            get {
                return ResourceManager.GetString("DrariRiaInstitution", resourceCulture);
            }
        }

        public static string DrariRiaKanzleiArchiv {
            get {
                return ResourceManager.GetString("DrariRiaKanzleiArchiv", resourceCulture);
            }
        }

        public static string DrariRiaKontakt {
            get {
                return ResourceManager.GetString("DrariRiaKontakt", resourceCulture);
            }
        }

        public static string DrariRiaKontaktArtPerson {
            get {
                return ResourceManager.GetString("DrariRiaKontaktArtPerson", resourceCulture);
            }
        }

        public static string DrariRiaKontaktArtUnternehmen {
            get {
                return ResourceManager.GetString("DrariRiaKontaktArtUnternehmen", resourceCulture);
            }
        }

        public static string DrariRiaKontakte {
            get {
                return ResourceManager.GetString("DrariRiaKontakte", resourceCulture);
            }
        }

        public static string DrariRiaKontaktgruppen {
            get {
                return ResourceManager.GetString("DrariRiaKontaktgruppen", resourceCulture);
            }
        }

        public static string DrariRiaKontenplan {
            get {
                return ResourceManager.GetString("DrariRiaKontenplan", resourceCulture);
            }
        }

        public static string DrariRiaLeistungen {
            get {
                return ResourceManager.GetString("DrariRiaLeistungen", resourceCulture);
            }
        }

        public static string DrariRiaMandant {
            get {
                return ResourceManager.GetString("DrariRiaMandant", resourceCulture);
            }
        }

        public static string DrariRiaMandantArtEinzelunternehmen {
            get {
                return ResourceManager.GetString("DrariRiaMandantArtEinzelunternehmen", resourceCulture);
            }
        }

        public static string DrariRiaOrganisation {
            get {
                return ResourceManager.GetString("DrariRiaOrganisation", resourceCulture);
            }
        }

        public static string DrariRiaPrueffelder {
            get {
                return ResourceManager.GetString("DrariRiaPrueffelder", resourceCulture);
            }
        }

        public static string DrariRiaRechnungswesen {
            get {
                return ResourceManager.GetString("DrariRiaRechnungswesen", resourceCulture);
            }
        }

        public static string DrariRiaSachbearbeiter {
            get {
                return ResourceManager.GetString("DrariRiaSachbearbeiter", resourceCulture);
            }
        }

        public static string DrariRiaVerwaltung {
            get {
                return ResourceManager.GetString("DrariRiaVerwaltung", resourceCulture);
            }
        }

        public static string DrariRiaZIS {
            get {
                return ResourceManager.GetString("DrariRiaZIS", resourceCulture);
            }
        }

        public static string VallaliaVollmachtsdatenbank {
            get {
                return ResourceManager.GetString("VallaliaVollmachtsdatenbank", resourceCulture);
            }
        }

        public static string Home {
            get {
                return ResourceManager.GetString("Home", resourceCulture);
            }
        }

        public static string Hotline {
            get {
                return ResourceManager.GetString("Hotline", resourceCulture);
            }
        }

        public static string Icons {
            get {
                return ResourceManager.GetString("Icons", resourceCulture);
            }
        }

        public static string Import {
            get {
                return ResourceManager.GetString("Import", resourceCulture);
            }
        }

        public static string ImportPdf {
            get {
                return ResourceManager.GetString("ImportPdf", resourceCulture);
            }
        }

        public static string Info {
            get {
                return ResourceManager.GetString("Info", resourceCulture);
            }
        }

        public static string InstallUpdates {
            get {
                return ResourceManager.GetString("InstallUpdates", resourceCulture);
            }
        }

        public static string LeftArrow {
            get {
                return ResourceManager.GetString("LeftArrow", resourceCulture);
            }
        }

        public static string LetterF {
            get {
                return ResourceManager.GetString("LetterF", resourceCulture);
            }
        }

        public static string LetterW {
            get {
                return ResourceManager.GetString("LetterW", resourceCulture);
            }
        }

        public static string Link {
            get {
                return ResourceManager.GetString("Link", resourceCulture);
            }
        }

        public static string LinkedIn {
            get {
                return ResourceManager.GetString("LinkedIn", resourceCulture);
            }
        }

        public static string Lock {
            get {
                return ResourceManager.GetString("Lock", resourceCulture);
            }
        }

        public static string Login {
            get {
                return ResourceManager.GetString("Login", resourceCulture);
            }
        }

        public static string Logout {
            get {
                return ResourceManager.GetString("Logout", resourceCulture);
            }
        }

        public static string MaximizeWindow {
            get {
                return ResourceManager.GetString("MaximizeWindow", resourceCulture);
            }
        }

        public static string MessageBoxErrorOrHandOrStop {
            get {
                return ResourceManager.GetString("MessageBoxErrorOrHandOrStop", resourceCulture);
            }
        }

        public static string MessageBoxExclamationOrWarning {
            get {
                return ResourceManager.GetString("MessageBoxExclamationOrWarning", resourceCulture);
            }
        }

        public static string MessageBoxInformationOrAsterix {
            get {
                return ResourceManager.GetString("MessageBoxInformationOrAsterix", resourceCulture);
            }
        }

        public static string MessageBoxQuestion {
            get {
                return ResourceManager.GetString("MessageBoxQuestion", resourceCulture);
            }
        }

        public static string MicrosoftAccess {
            get {
                return ResourceManager.GetString("MicrosoftAccess", resourceCulture);
            }
        }

        public static string MicrosoftExcel {
            get {
                return ResourceManager.GetString("MicrosoftExcel", resourceCulture);
            }
        }

        public static string MicrosoftWord {
            get {
                return ResourceManager.GetString("MicrosoftWord", resourceCulture);
            }
        }

        public static string MinimizeWindow {
            get {
                return ResourceManager.GetString("MinimizeWindow", resourceCulture);
            }
        }

        public static string MobilePhone {
            get {
                return ResourceManager.GetString("MobilePhone", resourceCulture);
            }
        }

        public static string More {
            get {
                return ResourceManager.GetString("More", resourceCulture);
            }
        }

        public static string MySql {
            get {
                return ResourceManager.GetString("MySql", resourceCulture);
            }
        }

        public static string New {
            get {
                return ResourceManager.GetString("New", resourceCulture);
            }
        }

        public static string NoLicens {
            get {
                return ResourceManager.GetString("NoLicens", resourceCulture);
            }
        }

        public static string NoLicensFilled {
            get {
                return ResourceManager.GetString("NoLicensFilled", resourceCulture);
            }
        }

        public static string NoneType {
            get {
                return ResourceManager.GetString("NoneType", resourceCulture);
            }
        }

        public static string Note {
            get {
                return ResourceManager.GetString("Note", resourceCulture);
            }
        }

        public static string Notes {
            get {
                return ResourceManager.GetString("Notes", resourceCulture);
            }
        }

        public static string Notification {
            get {
                return ResourceManager.GetString("Notification", resourceCulture);
            }
        }

        public static string NotificationOff {
            get {
                return ResourceManager.GetString("NotificationOff", resourceCulture);
            }
        }

        public static string NumberType {
            get {
                return ResourceManager.GetString("NumberType", resourceCulture);
            }
        }

        public static string OpenDialog {
            get {
                return ResourceManager.GetString("OpenDialog", resourceCulture);
            }
        }

        public static string OpenedFolder {
            get {
                return ResourceManager.GetString("OpenedFolder", resourceCulture);
            }
        }

        public static string Outbox {
            get {
                return ResourceManager.GetString("Outbox", resourceCulture);
            }
        }

        public static string PaintPalette {
            get {
                return ResourceManager.GetString("PaintPalette", resourceCulture);
            }
        }

        public static string Paragraph {
            get {
                return ResourceManager.GetString("Paragraph", resourceCulture);
            }
        }

        public static string Paste {
            get {
                return ResourceManager.GetString("Paste", resourceCulture);
            }
        }

        public static string Pause {
            get {
                return ResourceManager.GetString("Pause", resourceCulture);
            }
        }

        public static string Paypal {
            get {
                return ResourceManager.GetString("Paypal", resourceCulture);
            }
        }

        public static string Pdf {
            get {
                return ResourceManager.GetString("Pdf", resourceCulture);
            }
        }

        public static string People {
            get {
                return ResourceManager.GetString("People", resourceCulture);
            }
        }

        public static string Percentage {
            get {
                return ResourceManager.GetString("Percentage", resourceCulture);
            }
        }

        public static string Phone {
            get {
                return ResourceManager.GetString("Phone", resourceCulture);
            }
        }

        public static string Pin {
            get {
                return ResourceManager.GetString("Pin", resourceCulture);
            }
        }

        public static string Play {
            get {
                return ResourceManager.GetString("Play", resourceCulture);
            }
        }

        public static string PossibleFavorite {
            get {
                return ResourceManager.GetString("PossibleFavorite", resourceCulture);
            }
        }

        public static string PostgreSql {
            get {
                return ResourceManager.GetString("PostgreSql", resourceCulture);
            }
        }

        public static string ProgrammVallaliaEinspruch {
            get {
                return ResourceManager.GetString("ProgrammVallaliaEinspruch", resourceCulture);
            }
        }

        public static string ProgrammDrariRia {
            get {
                return ResourceManager.GetString("ProgrammDrariRia", resourceCulture);
            }
        }

        public static string Project {
            get {
                return ResourceManager.GetString("Project", resourceCulture);
            }
        }

        public static string QuestionMark {
            get {
                return ResourceManager.GetString("QuestionMark", resourceCulture);
            }
        }

        public static string Rechtsform {
            get {
                return ResourceManager.GetString("Rechtsform", resourceCulture);
            }
        }

        public static string Refresh {
            get {
                return ResourceManager.GetString("Refresh", resourceCulture);
            }
        }

        public static string Remove {
            get {
                return ResourceManager.GetString("Remove", resourceCulture);
            }
        }

        public static string Restore {
            get {
                return ResourceManager.GetString("Restore", resourceCulture);
            }
        }

        public static string RestoreWindow {
            get {
                return ResourceManager.GetString("RestoreWindow", resourceCulture);
            }
        }

        public static string Rewind {
            get {
                return ResourceManager.GetString("Rewind", resourceCulture);
            }
        }

        public static string RightArrow {
            get {
                return ResourceManager.GetString("RightArrow", resourceCulture);
            }
        }

        public static string Save {
            get {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }

        public static string Scanner {
            get {
                return ResourceManager.GetString("Scanner", resourceCulture);
            }
        }

        public static string Search {
            get {
                return ResourceManager.GetString("Search", resourceCulture);
            }
        }

        public static string SelectionConstantValue {
            get {
                return ResourceManager.GetString("SelectionConstantValue", resourceCulture);
            }
        }

        public static string SelectionType {
            get {
                return ResourceManager.GetString("SelectionType", resourceCulture);
            }
        }

        public static string Sent {
            get {
                return ResourceManager.GetString("Sent", resourceCulture);
            }
        }

        public static string Settings {
            get {
                return ResourceManager.GetString("Settings", resourceCulture);
            }
        }

        public static string SkipToEnd {
            get {
                return ResourceManager.GetString("SkipToEnd", resourceCulture);
            }
        }

        public static string SkipToStart {
            get {
                return ResourceManager.GetString("SkipToStart", resourceCulture);
            }
        }

        public static string Standard {
            get {
                return ResourceManager.GetString("Standard", resourceCulture);
            }
        }

        public static string StartSearch {
            get {
                return ResourceManager.GetString("StartSearch", resourceCulture);
            }
        }

        public static string StringType {
            get {
                return ResourceManager.GetString("StringType", resourceCulture);
            }
        }

        public static string SubmitForApproval {
            get {
                return ResourceManager.GetString("SubmitForApproval", resourceCulture);
            }
        }

        public static string Success {
            get {
                return ResourceManager.GetString("Success", resourceCulture);
            }
        }

        public static string Tasks {
            get {
                return ResourceManager.GetString("Tasks", resourceCulture);
            }
        }

        public static string TodoReplaceIcon {
            get {
                return ResourceManager.GetString("TodoReplaceIcon", resourceCulture);
            }
        }

        public static string TreeStructure {
            get {
                return ResourceManager.GetString("TreeStructure", resourceCulture);
            }
        }

        public static string Unavailable {
            get {
                return ResourceManager.GetString("Unavailable", resourceCulture);
            }
        }

        public static string UnavailableFilled {
            get {
                return ResourceManager.GetString("UnavailableFilled", resourceCulture);
            }
        }

        public static string Undo {
            get {
                return ResourceManager.GetString("Undo", resourceCulture);
            }
        }

        public static string UnfoldHorizontal {
            get {
                return ResourceManager.GetString("UnfoldHorizontal", resourceCulture);
            }
        }

        public static string Unpin {
            get {
                return ResourceManager.GetString("Unpin", resourceCulture);
            }
        }

        public static string Up {
            get {
                return ResourceManager.GetString("Up", resourceCulture);
            }
        }

        public static string Upload {
            get {
                return ResourceManager.GetString("Upload", resourceCulture);
            }
        }

        public static string UploadToCloud {
            get {
                return ResourceManager.GetString("UploadToCloud", resourceCulture);
            }
        }

        public static string User {
            get {
                return ResourceManager.GetString("User", resourceCulture);
            }
        }

        public static string UserGroups {
            get {
                return ResourceManager.GetString("UserGroups", resourceCulture);
            }
        }

        public static string ValidityRange {
            get {
                return ResourceManager.GetString("ValidityRange", resourceCulture);
            }
        }

        public static string Width {
            get {
                return ResourceManager.GetString("Width", resourceCulture);
            }
        }

        public static string Wirtschaftsjahr {
            get {
                return ResourceManager.GetString("Wirtschaftsjahr", resourceCulture);
            }
        }

        public static string YouTube {
            get {
                return ResourceManager.GetString("YouTube", resourceCulture);
            }
        }

        public static string Zeiterfassung {
            get {
                return ResourceManager.GetString("Zeiterfassung", resourceCulture);
            }
        }

        public static string ZoomIn {
            get {
                return ResourceManager.GetString("ZoomIn", resourceCulture);
            }
        }

        public static string ZoomOut {
            get {
                return ResourceManager.GetString("ZoomOut", resourceCulture);
            }
        }

        public static string ZoomToActualSize {
            get {
                return ResourceManager.GetString("ZoomToActualSize", resourceCulture);
            }
        }
    }
}
