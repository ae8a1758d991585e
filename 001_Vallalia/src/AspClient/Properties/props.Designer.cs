namespace Vallalia.AspClient.Properties {
    
    /// <summary>
    /// The scan client's user settings (login data, language, working folder, window and sync options); the
    /// defaults stand in place of the missing .settings file.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.10.0.0")]
    internal sealed partial class props : global::System.Configuration.ApplicationSettingsBase {
        
        private static props defaultInstance = ((props)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new props())));
        
        public static props Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DokPrefix {
            get {
                return ((string)(this["DokPrefix"]));
            }
            set {
                this["DokPrefix"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string WorkingDirectory {
            get {
                return ((string)(this["WorkingDirectory"]));
            }
            set {
                this["WorkingDirectory"] = value;
            }
        }
    }
}
