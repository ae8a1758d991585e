namespace Vallalia.Rechnungswesen.DiFin.Xsd {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.ifpev.de/namespace/mappings")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.ifpev.de/namespace/mappings", IsNullable=false)]
    public class Mapping {
        
        private UmgebungType umgebungField;
        
        private System.DateTime gueltig_abField;
        
        private System.DateTime gueltig_bisField;
        
        private bool gueltig_bisFieldSpecified;
        
        private string bLZField;
        
        private string bICField;
        
        private Kontakt kontaktField;
        
        private string iFPIDField;
        
        private Version[] versionField;
        
        private System.DateTime dateField;
        
        /// <remarks/>
        public UmgebungType Umgebung {
            get {
                return this.umgebungField;
            }
            set {
                this.umgebungField = value;
            }
        }
        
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
        public string BLZ {
            get {
                return this.bLZField;
            }
            set {
                this.bLZField = value;
            }
        }
        
        /// <remarks/>
        public string BIC {
            get {
                return this.bICField;
            }
            set {
                this.bICField = value;
            }
        }
        
        /// <remarks/>
        public Kontakt Kontakt {
            get {
                return this.kontaktField;
            }
            set {
                this.kontaktField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("IFP-ID")]
        public string IFPID {
            get {
                return this.iFPIDField;
            }
            set {
                this.iFPIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Version")]
        public Version[] Version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime date {
            get {
                return this.dateField;
            }
            set {
                this.dateField = value;
            }
        }
    }
}
