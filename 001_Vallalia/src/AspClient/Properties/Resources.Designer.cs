namespace Vallalia.AspClient.Properties {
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Vallalia.AspClient.Properties.Resources", typeof(Resources).Assembly);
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
        
        internal static string AccessDenied {
            get {
                return ResourceManager.GetString("AccessDenied", resourceCulture);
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
        
        internal static string DataAndDocTransfer {
            get {
                return ResourceManager.GetString("DataAndDocTransfer", resourceCulture);
            }
        }
        
        internal static string DocumentProcessing {
            get {
                return ResourceManager.GetString("DocumentProcessing", resourceCulture);
            }
        }
        
        internal static string FollowingApps {
            get {
                return ResourceManager.GetString("FollowingApps", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap Next_16x {
            get {
                return new global::System.Drawing.Bitmap(16, 16);
            }
        }
        
        internal static global::System.Drawing.Bitmap OpenWeb_16x {
            get {
                return new global::System.Drawing.Bitmap(16, 16);
            }
        }
        
        internal static global::System.Drawing.Bitmap Pause_16x {
            get {
                return new global::System.Drawing.Bitmap(16, 16);
            }
        }
        
        internal static global::System.Drawing.Bitmap PlayVideo_16x {
            get {
                return new global::System.Drawing.Bitmap(16, 16);
            }
        }
        
        internal static global::System.Drawing.Bitmap Previous_16x {
            get {
                return new global::System.Drawing.Bitmap(16, 16);
            }
        }
        
        internal static string ReadWritePermission {
            get {
                return ResourceManager.GetString("ReadWritePermission", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap Scanner_24 {
            get {
                return new global::System.Drawing.Bitmap(24, 24);
            }
        }
        
        internal static string StackTrace {
            get {
                return ResourceManager.GetString("StackTrace", resourceCulture);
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
        
        internal static global::System.Drawing.Bitmap autoList16 {
            get {
                return new global::System.Drawing.Bitmap(16, 16);
            }
        }
        
        internal static global::System.Drawing.Bitmap clock16x16 {
            get {
                return new global::System.Drawing.Bitmap(16, 16);
            }
        }
        
        internal static global::System.Drawing.Bitmap faktura16x16 {
            get {
                return new global::System.Drawing.Bitmap(16, 16);
            }
        }
        
        internal static global::System.Drawing.Bitmap landiscon16x16 {
            get {
                return new global::System.Drawing.Bitmap(16, 16);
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
        
        internal static global::System.Drawing.Bitmap vallalia16x16 {
            get {
                return new global::System.Drawing.Bitmap(16, 16);
            }
        }
        
        internal static global::System.Drawing.Icon vallaliaIcon {
            get {
                using (var bitmap = new global::System.Drawing.Bitmap(32, 32)) {
                    return global::System.Drawing.Icon.FromHandle(bitmap.GetHicon());
                }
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
    }
}
