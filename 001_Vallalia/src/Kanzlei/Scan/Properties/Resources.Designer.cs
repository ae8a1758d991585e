namespace Vallalia.Kanzlei.Scan.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    ///   The texts stand in the .resx beside it (each placeholder is its own name: the original texts are not part of the
    ///   first commit); the images are blank placeholders of the size the code uses.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Vallalia.Kanzlei.Scan.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string ASPClient {
            get {
                return ResourceManager.GetString("ASPClient", resourceCulture);
            }
        }
        
        internal static string AccessDenied {
            get {
                return ResourceManager.GetString("AccessDenied", resourceCulture);
            }
        }
        
        internal static string AllDocsSucDownloaded {
            get {
                return ResourceManager.GetString("AllDocsSucDownloaded", resourceCulture);
            }
        }
        
        internal static string AlrdyASPconnections {
            get {
                return ResourceManager.GetString("AlrdyASPconnections", resourceCulture);
            }
        }
        
        internal static string AppRestart {
            get {
                return ResourceManager.GetString("AppRestart", resourceCulture);
            }
        }
        
        internal static string ChangeDirectory {
            get {
                return ResourceManager.GetString("ChangeDirectory", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap ClosePreviewHS {
            get {
                return new global::System.Drawing.Bitmap(16, 16);
            }
        }
        
        internal static string DataAndDocTransfer {
            get {
                return ResourceManager.GetString("DataAndDocTransfer", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap DataContainer_MoveNextHS {
            get {
                return new global::System.Drawing.Bitmap(16, 16);
            }
        }
        
        internal static global::System.Drawing.Bitmap DataContainer_MovePreviousHS {
            get {
                return new global::System.Drawing.Bitmap(16, 16);
            }
        }
        
        internal static string DatenUndDokumenteTransfer {
            get {
                return ResourceManager.GetString("DatenUndDokumenteTransfer", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap DocumentGreen {
            get {
                return new global::System.Drawing.Bitmap(16, 16);
            }
        }
        
        internal static global::System.Drawing.Bitmap DocumentImport_16 {
            get {
                return new global::System.Drawing.Bitmap(16, 16);
            }
        }
        
        internal static global::System.Drawing.Bitmap DocumentImport_48 {
            get {
                return new global::System.Drawing.Bitmap(48, 48);
            }
        }
        
        internal static string DocumentProcessing {
            get {
                return ResourceManager.GetString("DocumentProcessing", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap DocumentRed {
            get {
                return new global::System.Drawing.Bitmap(16, 16);
            }
        }
        
        internal static global::System.Drawing.Bitmap DocumentRefresh_16 {
            get {
                return new global::System.Drawing.Bitmap(16, 16);
            }
        }
        
        internal static global::System.Drawing.Bitmap DocumentTransfer_16 {
            get {
                return new global::System.Drawing.Bitmap(16, 16);
            }
        }
        
        internal static global::System.Drawing.Bitmap DocumentTransfer_48 {
            get {
                return new global::System.Drawing.Bitmap(48, 48);
            }
        }
        
        internal static global::System.Drawing.Bitmap DocumentTransfer_moved_48 {
            get {
                return new global::System.Drawing.Bitmap(48, 48);
            }
        }
        
        internal static global::System.Drawing.Bitmap DocumentYellow {
            get {
                return new global::System.Drawing.Bitmap(16, 16);
            }
        }
        
        internal static global::System.Drawing.Bitmap Edit_48 {
            get {
                return new global::System.Drawing.Bitmap(48, 48);
            }
        }
        
        internal static global::System.Drawing.Bitmap Edit_48_sort {
            get {
                return new global::System.Drawing.Bitmap(48, 48);
            }
        }
        
        internal static string ErrorOnConnection {
            get {
                return ResourceManager.GetString("ErrorOnConnection", resourceCulture);
            }
        }
        
        internal static string ExistingASPcon {
            get {
                return ResourceManager.GetString("ExistingASPcon", resourceCulture);
            }
        }
        
        internal static string FailedToParseTheResponse {
            get {
                return ResourceManager.GetString("FailedToParseTheResponse", resourceCulture);
            }
        }
        
        internal static string FehlerBeimAbrufen {
            get {
                return ResourceManager.GetString("FehlerBeimAbrufen", resourceCulture);
            }
        }
        
        internal static string FollowingApps {
            get {
                return ResourceManager.GetString("FollowingApps", resourceCulture);
            }
        }
        
        internal static string FollowingExistingASPcon {
            get {
                return ResourceManager.GetString("FollowingExistingASPcon", resourceCulture);
            }
        }
        
        internal static string FollowingSrv {
            get {
                return ResourceManager.GetString("FollowingSrv", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap HTMLPasswordHS {
            get {
                return new global::System.Drawing.Bitmap(16, 16);
            }
        }
        
        internal static global::System.Drawing.Bitmap HomeHS {
            get {
                return new global::System.Drawing.Bitmap(16, 16);
            }
        }
        
        internal static string InQueue {
            get {
                return ResourceManager.GetString("InQueue", resourceCulture);
            }
        }
        
        internal static string Information {
            get {
                return ResourceManager.GetString("Information", resourceCulture);
            }
        }
        
        internal static string LoadingList {
            get {
                return ResourceManager.GetString("LoadingList", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap Monitor_48x48 {
            get {
                return new global::System.Drawing.Bitmap(48, 48);
            }
        }
        
        internal static string NewDocAvailable {
            get {
                return ResourceManager.GetString("NewDocAvailable", resourceCulture);
            }
        }
        
        internal static string NewDocAvailableNum {
            get {
                return ResourceManager.GetString("NewDocAvailableNum", resourceCulture);
            }
        }
        
        internal static string NewDocs {
            get {
                return ResourceManager.GetString("NewDocs", resourceCulture);
            }
        }
        
        internal static string NoDocsForDownloading {
            get {
                return ResourceManager.GetString("NoDocsForDownloading", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap None {
            get {
                return new global::System.Drawing.Bitmap(16, 16);
            }
        }
        
        internal static global::System.Drawing.Bitmap OpenFolder {
            get {
                return new global::System.Drawing.Bitmap(16, 16);
            }
        }
        
        internal static global::System.Drawing.Bitmap PDF {
            get {
                return new global::System.Drawing.Bitmap(120, 160);
            }
        }
        
        internal static global::System.Drawing.Bitmap Properties {
            get {
                return new global::System.Drawing.Bitmap(16, 16);
            }
        }
        
        internal static string ReadWritePermission {
            get {
                return ResourceManager.GetString("ReadWritePermission", resourceCulture);
            }
        }
        
        internal static string Ready {
            get {
                return ResourceManager.GetString("Ready", resourceCulture);
            }
        }
        
        internal static string RealyClose {
            get {
                return ResourceManager.GetString("RealyClose", resourceCulture);
            }
        }
        
        internal static string RegistrationExpired {
            get {
                return ResourceManager.GetString("RegistrationExpired", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap Scanner_16 {
            get {
                return new global::System.Drawing.Bitmap(16, 16);
            }
        }
        
        internal static global::System.Drawing.Bitmap Scanner_24 {
            get {
                return new global::System.Drawing.Bitmap(24, 24);
            }
        }
        
        internal static global::System.Drawing.Bitmap Scanner_48 {
            get {
                return new global::System.Drawing.Bitmap(48, 48);
            }
        }
        
        internal static global::System.Drawing.Bitmap Scanner_48x48 {
            get {
                return new global::System.Drawing.Bitmap(48, 48);
            }
        }
        
        internal static string StackTrace {
            get {
                return ResourceManager.GetString("StackTrace", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap StatusDunkelblau {
            get {
                return new global::System.Drawing.Bitmap(16, 16);
            }
        }
        
        internal static global::System.Drawing.Bitmap StatusGruen {
            get {
                return new global::System.Drawing.Bitmap(16, 16);
            }
        }
        
        internal static global::System.Drawing.Bitmap StatusHellblau {
            get {
                return new global::System.Drawing.Bitmap(16, 16);
            }
        }
        
        internal static global::System.Drawing.Bitmap StatusRot {
            get {
                return new global::System.Drawing.Bitmap(16, 16);
            }
        }
        
        internal static string TerminalSrv {
            get {
                return ResourceManager.GetString("TerminalSrv", resourceCulture);
            }
        }
        
        internal static string TerminalSrvAlreadyConnected {
            get {
                return ResourceManager.GetString("TerminalSrvAlreadyConnected", resourceCulture);
            }
        }
        
        internal static string TerminalSrvAlreadyConnectedNum {
            get {
                return ResourceManager.GetString("TerminalSrvAlreadyConnectedNum", resourceCulture);
            }
        }
        
        internal static string TerminalSrvRetrieve {
            get {
                return ResourceManager.GetString("TerminalSrvRetrieve", resourceCulture);
            }
        }
        
        internal static string TopicNameFibuDTAUS {
            get {
                return ResourceManager.GetString("TopicNameFibuDTAUS", resourceCulture);
            }
        }
        
        internal static string TopicNameFibuImportdateien {
            get {
                return ResourceManager.GetString("TopicNameFibuImportdateien", resourceCulture);
            }
        }
        
        internal static string TopicNameFibuKontoauszuege {
            get {
                return ResourceManager.GetString("TopicNameFibuKontoauszuege", resourceCulture);
            }
        }
        
        internal static string TopicNameKanzleidokumente {
            get {
                return ResourceManager.GetString("TopicNameKanzleidokumente", resourceCulture);
            }
        }
        
        internal static string TopicNameLohnUndGehalt {
            get {
                return ResourceManager.GetString("TopicNameLohnUndGehalt", resourceCulture);
            }
        }
        
        internal static string TopicNameRechnungswesen {
            get {
                return ResourceManager.GetString("TopicNameRechnungswesen", resourceCulture);
            }
        }
        
        internal static string TopicNameSteuerbescheide {
            get {
                return ResourceManager.GetString("TopicNameSteuerbescheide", resourceCulture);
            }
        }
        
        internal static string TopicNameUnknown {
            get {
                return ResourceManager.GetString("TopicNameUnknown", resourceCulture);
            }
        }
        
        internal static string TopicNameUnsortierte {
            get {
                return ResourceManager.GetString("TopicNameUnsortierte", resourceCulture);
            }
        }
        
        internal static string UserInfoNotStartup {
            get {
                return ResourceManager.GetString("UserInfoNotStartup", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap Warning {
            get {
                return new global::System.Drawing.Bitmap(16, 16);
            }
        }
        
        internal static string WinPdfLicKey {
            get {
                return ResourceManager.GetString("WinPdfLicKey", resourceCulture);
            }
        }
        
        internal static string WorkingDirectory {
            get {
                return ResourceManager.GetString("WorkingDirectory", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap _109_AllAnnotations_Error_16x16_72 {
            get {
                return new global::System.Drawing.Bitmap(16, 16);
            }
        }
        
        internal static global::System.Drawing.Bitmap _112_RefreshArrow_Blue_16x16_72 {
            get {
                return new global::System.Drawing.Bitmap(16, 16);
            }
        }
        
        internal static global::System.Drawing.Bitmap anwendung {
            get {
                return new global::System.Drawing.Bitmap(16, 16);
            }
        }
        
        internal static global::System.Drawing.Bitmap archiv {
            get {
                return new global::System.Drawing.Bitmap(16, 16);
            }
        }
        
        internal static global::System.Drawing.Bitmap autoList16 {
            get {
                return new global::System.Drawing.Bitmap(16, 16);
            }
        }
        
        internal static global::System.Drawing.Bitmap belegmaster {
            get {
                return new global::System.Drawing.Bitmap(48, 48);
            }
        }
        
        internal static global::System.Drawing.Bitmap clock16x16 {
            get {
                return new global::System.Drawing.Bitmap(16, 16);
            }
        }
        
        internal static global::System.Drawing.Bitmap download_arrow {
            get {
                return new global::System.Drawing.Bitmap(16, 16);
            }
        }
        
        internal static global::System.Drawing.Bitmap faktura16x16 {
            get {
                return new global::System.Drawing.Bitmap(16, 16);
            }
        }
        
        internal static global::System.Drawing.Bitmap inetconection {
            get {
                return new global::System.Drawing.Bitmap(16, 16);
            }
        }
        
        internal static global::System.Drawing.Bitmap landiscon16x16 {
            get {
                return new global::System.Drawing.Bitmap(16, 16);
            }
        }
        
        internal static global::System.Drawing.Bitmap leer {
            get {
                return new global::System.Drawing.Bitmap(120, 160);
            }
        }
        
        internal static global::System.Drawing.Bitmap myhmd {
            get {
                return new global::System.Drawing.Bitmap(32, 32);
            }
        }
        
        internal static global::System.Drawing.Bitmap netarchiv {
            get {
                return new global::System.Drawing.Bitmap(32, 32);
            }
        }
        
        internal static global::System.Drawing.Icon notifyIcon {
            get {
                using (var bitmap = new global::System.Drawing.Bitmap(16, 16)) {
                    return global::System.Drawing.Icon.FromHandle(bitmap.GetHicon());
                }
            }
        }
        
        internal static global::System.Drawing.Bitmap phone {
            get {
                return new global::System.Drawing.Bitmap(16, 16);
            }
        }
        
        internal static global::System.Drawing.Bitmap rausZommen {
            get {
                return new global::System.Drawing.Bitmap(16, 16);
            }
        }
        
        internal static global::System.Drawing.Bitmap reinZommen {
            get {
                return new global::System.Drawing.Bitmap(16, 16);
            }
        }
        
        internal static global::System.Drawing.Bitmap remote_on {
            get {
                return new global::System.Drawing.Bitmap(32, 32);
            }
        }
        
        internal static global::System.Drawing.Bitmap shape_rotate_anticlockwise {
            get {
                return new global::System.Drawing.Bitmap(16, 16);
            }
        }
        
        internal static global::System.Drawing.Bitmap shape_rotate_clockwise {
            get {
                return new global::System.Drawing.Bitmap(16, 16);
            }
        }
        
        internal static global::System.Drawing.Bitmap synchronize_32x32 {
            get {
                return new global::System.Drawing.Bitmap(32, 32);
            }
        }
        
        internal static global::System.Drawing.Bitmap torderel_upload_green_icon {
            get {
                return new global::System.Drawing.Bitmap(32, 32);
            }
        }
        
        internal static global::System.Drawing.Bitmap user {
            get {
                return new global::System.Drawing.Bitmap(16, 16);
            }
        }
        
        internal static global::System.Drawing.Bitmap vallalia16x16 {
            get {
                return new global::System.Drawing.Bitmap(16, 16);
            }
        }
        
        internal static global::System.Drawing.Bitmap vallalia_fibu {
            get {
                return new global::System.Drawing.Bitmap(32, 32);
            }
        }
        
        internal static global::System.Drawing.Bitmap vallalia_search {
            get {
                return new global::System.Drawing.Bitmap(32, 32);
            }
        }
        
        internal static global::System.Drawing.Bitmap workflow16x16 {
            get {
                return new global::System.Drawing.Bitmap(16, 16);
            }
        }
        
        internal static global::System.Drawing.Bitmap world48 {
            get {
                return new global::System.Drawing.Bitmap(48, 48);
            }
        }
    }
}
