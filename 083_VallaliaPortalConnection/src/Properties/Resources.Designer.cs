namespace Vallalia.Portal.Connection.Properties {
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Vallalia.Portal.Connection.Properties.Resources", typeof(Resources).Assembly);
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
        
        internal static string AllDocsSucDownloaded {
            get {
                return ResourceManager.GetString("AllDocsSucDownloaded", resourceCulture);
            }
        }
        
        internal static string AllDocsUploaded {
            get {
                return ResourceManager.GetString("AllDocsUploaded", resourceCulture);
            }
        }
        
        internal static string CategorieNameFibuDTAUS {
            get {
                return ResourceManager.GetString("CategorieNameFibuDTAUS", resourceCulture);
            }
        }
        
        internal static string CategorieNameFibuImportdateien {
            get {
                return ResourceManager.GetString("CategorieNameFibuImportdateien", resourceCulture);
            }
        }
        
        internal static string CategorieNameFibuKontoauszuege {
            get {
                return ResourceManager.GetString("CategorieNameFibuKontoauszuege", resourceCulture);
            }
        }
        
        internal static string CategorieNameKanzleidokumente {
            get {
                return ResourceManager.GetString("CategorieNameKanzleidokumente", resourceCulture);
            }
        }
        
        internal static string CategorieNameLohnUndGehalt {
            get {
                return ResourceManager.GetString("CategorieNameLohnUndGehalt", resourceCulture);
            }
        }
        
        internal static string CategorieNameRechnungswesen {
            get {
                return ResourceManager.GetString("CategorieNameRechnungswesen", resourceCulture);
            }
        }
        
        internal static string CategorieNameSteuerbescheide {
            get {
                return ResourceManager.GetString("CategorieNameSteuerbescheide", resourceCulture);
            }
        }
        
        internal static string CategorieNameUnknown {
            get {
                return ResourceManager.GetString("CategorieNameUnknown", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap CopyLongTextToClipboard_16x {
            get {
                return new global::System.Drawing.Bitmap(16, 16);
            }
        }
        
        internal static string DatenUndDokumenteTransfer {
            get {
                return ResourceManager.GetString("DatenUndDokumenteTransfer", resourceCulture);
            }
        }
        
        internal static string EnterLogin {
            get {
                return ResourceManager.GetString("EnterLogin", resourceCulture);
            }
        }
        
        internal static string FailedToPortalConnect {
            get {
                return ResourceManager.GetString("FailedToPortalConnect", resourceCulture);
            }
        }
        
        internal static string FailedToUpdate {
            get {
                return ResourceManager.GetString("FailedToUpdate", resourceCulture);
            }
        }
        
        internal static string FailedToUpdateTryLater {
            get {
                return ResourceManager.GetString("FailedToUpdateTryLater", resourceCulture);
            }
        }
        
        internal static string FehlerBeimAbrufen {
            get {
                return ResourceManager.GetString("FehlerBeimAbrufen", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap info {
            get {
                return new global::System.Drawing.Bitmap(32, 32);
            }
        }
        
        internal static string Information {
            get {
                return ResourceManager.GetString("Information", resourceCulture);
            }
        }
        
        internal static string InQueue {
            get {
                return ResourceManager.GetString("InQueue", resourceCulture);
            }
        }
        
        internal static string LogIn {
            get {
                return ResourceManager.GetString("LogIn", resourceCulture);
            }
        }
        
        internal static string mykanzlei {
            get {
                return ResourceManager.GetString("mykanzlei", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap NewDocumentHS {
            get {
                return new global::System.Drawing.Bitmap(16, 16);
            }
        }
        
        internal static string NoDocsForDownloading {
            get {
                return ResourceManager.GetString("NoDocsForDownloading", resourceCulture);
            }
        }
        
        internal static string NoDocsForDownloadShowArchiv {
            get {
                return ResourceManager.GetString("NoDocsForDownloadShowArchiv", resourceCulture);
            }
        }
        
        internal static string ObserverStateEnumDefault {
            get {
                return ResourceManager.GetString("ObserverStateEnumDefault", resourceCulture);
            }
        }
        
        internal static string ObserverStateEnumDeleted {
            get {
                return ResourceManager.GetString("ObserverStateEnumDeleted", resourceCulture);
            }
        }
        
        internal static string ObserverStateEnumError {
            get {
                return ResourceManager.GetString("ObserverStateEnumError", resourceCulture);
            }
        }
        
        internal static string ObserverStateEnumErrorDelete {
            get {
                return ResourceManager.GetString("ObserverStateEnumErrorDelete", resourceCulture);
            }
        }
        
        internal static string ObserverStateEnumErrorExportWriting {
            get {
                return ResourceManager.GetString("ObserverStateEnumErrorExportWriting", resourceCulture);
            }
        }
        
        internal static string ObserverStateEnumErrorFinalize {
            get {
                return ResourceManager.GetString("ObserverStateEnumErrorFinalize", resourceCulture);
            }
        }
        
        internal static string ObserverStateEnumErrorImportReading {
            get {
                return ResourceManager.GetString("ObserverStateEnumErrorImportReading", resourceCulture);
            }
        }
        
        internal static string ObserverStateEnumFinalize {
            get {
                return ResourceManager.GetString("ObserverStateEnumFinalize", resourceCulture);
            }
        }
        
        internal static string ObserverStateEnumFinished {
            get {
                return ResourceManager.GetString("ObserverStateEnumFinished", resourceCulture);
            }
        }
        
        internal static string ObserverStateEnumFinishedPortal {
            get {
                return ResourceManager.GetString("ObserverStateEnumFinishedPortal", resourceCulture);
            }
        }
        
        internal static string ObserverStateEnumLoadedToPortal {
            get {
                return ResourceManager.GetString("ObserverStateEnumLoadedToPortal", resourceCulture);
            }
        }
        
        internal static string ObserverStateEnumLoadedToSmartFix {
            get {
                return ResourceManager.GetString("ObserverStateEnumLoadedToSmartFix", resourceCulture);
            }
        }
        
        internal static string ObserverStateEnumMarkedForDelete {
            get {
                return ResourceManager.GetString("ObserverStateEnumMarkedForDelete", resourceCulture);
            }
        }
        
        internal static string ObserverStateEnumPreparedForProcessing {
            get {
                return ResourceManager.GetString("ObserverStateEnumPreparedForProcessing", resourceCulture);
            }
        }
        
        internal static string ObserverStateEnumProcessing {
            get {
                return ResourceManager.GetString("ObserverStateEnumProcessing", resourceCulture);
            }
        }
        
        internal static string ObserverStateEnumProcessingFinished {
            get {
                return ResourceManager.GetString("ObserverStateEnumProcessingFinished", resourceCulture);
            }
        }
        
        internal static string ObserverStateEnumUnknown {
            get {
                return ResourceManager.GetString("ObserverStateEnumUnknown", resourceCulture);
            }
        }
        
        internal static string ObserverStateEnumVerifying {
            get {
                return ResourceManager.GetString("ObserverStateEnumVerifying", resourceCulture);
            }
        }
        
        internal static string ObserverStateEnumVerifyingFinished {
            get {
                return ResourceManager.GetString("ObserverStateEnumVerifyingFinished", resourceCulture);
            }
        }
        
        internal static string ObserverStateEnumWaitForStammdaten {
            get {
                return ResourceManager.GetString("ObserverStateEnumWaitForStammdaten", resourceCulture);
            }
        }
        
        internal static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap server_connect {
            get {
                return new global::System.Drawing.Bitmap(16, 16);
            }
        }
        
        internal static global::System.Drawing.Bitmap Standardlogo {
            get {
                return new global::System.Drawing.Bitmap(150, 50);
            }
        }
        
        internal static string Transfer {
            get {
                return ResourceManager.GetString("Transfer", resourceCulture);
            }
        }
        
        internal static string TransferNotComplete {
            get {
                return ResourceManager.GetString("TransferNotComplete", resourceCulture);
            }
        }
        
        internal static string TransferRate {
            get {
                return ResourceManager.GetString("TransferRate", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap underConstruction {
            get {
                return new global::System.Drawing.Bitmap(48, 48);
            }
        }
        
        internal static global::System.Drawing.Icon vallaliaIcon {
            get {
                using (var bitmap = new global::System.Drawing.Bitmap(32, 32)) {
                    return global::System.Drawing.Icon.FromHandle(bitmap.GetHicon());
                }
            }
        }
        
        internal static string Version {
            get {
                return ResourceManager.GetString("Version", resourceCulture);
            }
        }
    }
}
