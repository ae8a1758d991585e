namespace Vallalia.Rechnungswesen.DiFin.Xsd {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.ifpev.de/namespace/mappings")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.ifpev.de/namespace/mappings", IsNullable=false)]
    public class Taxonomie {
        
        private System.DateTime gueltig_abField;
        
        private System.DateTime gueltig_bisField;
        
        private bool gueltig_bisFieldSpecified;
        
        private TaxonomieNameType nameField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime Gueltig_ab {
            get {
                return this.gueltig_abField;
            }
            set {
                this.gueltig_abField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime Gueltig_bis {
            get {
                return this.gueltig_bisField;
            }
            set {
                this.gueltig_bisField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Gueltig_bisSpecified {
            get {
                return this.gueltig_bisFieldSpecified;
            }
            set {
                this.gueltig_bisFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public TaxonomieNameType name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
    }
}
