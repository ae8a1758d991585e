namespace Vallalia.Rechnungswesen.DiFin.Xsd {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.ifpev.de/namespace/mappings")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.ifpev.de/namespace/mappings", IsNullable=false)]
    public class Version {
        
        private string uRLField;
        
        private Taxonomie[] taxonomieField;
        
        private string verarbeitungsartField;
        
        private VersionNameType nameField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="anyURI")]
        public string URL {
            get {
                return this.uRLField;
            }
            set {
                this.uRLField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Taxonomie")]
        public Taxonomie[] Taxonomie {
            get {
                return this.taxonomieField;
            }
            set {
                this.taxonomieField = value;
            }
        }
        
        /// <remarks/>
        public string Verarbeitungsart {
            get {
                return this.verarbeitungsartField;
            }
            set {
                this.verarbeitungsartField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public VersionNameType name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
    }
}
