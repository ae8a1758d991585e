namespace Vallalia.Stapelscan.V2.WebReference {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Fibu.SmartFixV2.Service")]
    public partial class Einstellungen {
        private string authHostField;
        private string dBHostField;
        private BelegmasterEnum typField;
        private bool typFieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string AuthHost {
            get {
                return this.authHostField;
            }
            set {
                this.authHostField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string DBHost {
            get {
                return this.dBHostField;
            }
            set {
                this.dBHostField = value;
            }
        }

        public BelegmasterEnum Typ {
            get {
                return this.typField;
            }
            set {
                this.typField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TypSpecified {
            get {
                return this.typFieldSpecified;
            }
            set {
                this.typFieldSpecified = value;
            }
        }
    }
}
