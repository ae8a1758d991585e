namespace Vallalia.Kanzlei.Scan.Portal.Connection.Properties {
    
    /// <summary>
    /// Settings of the portal connection: the address of the portal's client scripts.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.10.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://www.portal-server.example/asp.client/1.0.0.9.6")]
        public string PortalServer {
            get {
                return ((string)(this["PortalServer"]));
            }
            set {
                this["PortalServer"] = value;
            }
        }
    }
}
