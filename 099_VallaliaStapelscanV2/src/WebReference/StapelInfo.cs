namespace Vallalia.Stapelscan.V2.WebReference {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Fibu.SmartFixV2.Service")]
    public partial class StapelInfo {
        private System.DateTime analysedTimeField;
        private bool analysedTimeFieldSpecified;
        private System.DateTime creationTimeField;
        private bool creationTimeFieldSpecified;
        private System.DateTime downloadTimeField;
        private bool downloadTimeFieldSpecified;
        private int kanzleiField;
        private bool kanzleiFieldSpecified;
        private DocumentCategories kategorieField;
        private bool kategorieFieldSpecified;
        private string kennungField;
        private int mandantField;
        private bool mandantFieldSpecified;
        private int pagesField;
        private bool pagesFieldSpecified;
        private int pagesProcessedField;
        private bool pagesProcessedFieldSpecified;
        private int pagesSkippedField;
        private bool pagesSkippedFieldSpecified;
        private VallaliaStackStates statusField;
        private bool statusFieldSpecified;

        public System.DateTime AnalysedTime {
            get {
                return this.analysedTimeField;
            }
            set {
                this.analysedTimeField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AnalysedTimeSpecified {
            get {
                return this.analysedTimeFieldSpecified;
            }
            set {
                this.analysedTimeFieldSpecified = value;
            }
        }

        public System.DateTime CreationTime {
            get {
                return this.creationTimeField;
            }
            set {
                this.creationTimeField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CreationTimeSpecified {
            get {
                return this.creationTimeFieldSpecified;
            }
            set {
                this.creationTimeFieldSpecified = value;
            }
        }

        public System.DateTime DownloadTime {
            get {
                return this.downloadTimeField;
            }
            set {
                this.downloadTimeField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DownloadTimeSpecified {
            get {
                return this.downloadTimeFieldSpecified;
            }
            set {
                this.downloadTimeFieldSpecified = value;
            }
        }

        public int Kanzlei {
            get {
                return this.kanzleiField;
            }
            set {
                this.kanzleiField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool KanzleiSpecified {
            get {
                return this.kanzleiFieldSpecified;
            }
            set {
                this.kanzleiFieldSpecified = value;
            }
        }

        public DocumentCategories Kategorie {
            get {
                return this.kategorieField;
            }
            set {
                this.kategorieField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool KategorieSpecified {
            get {
                return this.kategorieFieldSpecified;
            }
            set {
                this.kategorieFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string Kennung {
            get {
                return this.kennungField;
            }
            set {
                this.kennungField = value;
            }
        }

        public int Mandant {
            get {
                return this.mandantField;
            }
            set {
                this.mandantField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MandantSpecified {
            get {
                return this.mandantFieldSpecified;
            }
            set {
                this.mandantFieldSpecified = value;
            }
        }

        public int Pages {
            get {
                return this.pagesField;
            }
            set {
                this.pagesField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PagesSpecified {
            get {
                return this.pagesFieldSpecified;
            }
            set {
                this.pagesFieldSpecified = value;
            }
        }

        public int PagesProcessed {
            get {
                return this.pagesProcessedField;
            }
            set {
                this.pagesProcessedField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PagesProcessedSpecified {
            get {
                return this.pagesProcessedFieldSpecified;
            }
            set {
                this.pagesProcessedFieldSpecified = value;
            }
        }

        public int PagesSkipped {
            get {
                return this.pagesSkippedField;
            }
            set {
                this.pagesSkippedField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PagesSkippedSpecified {
            get {
                return this.pagesSkippedFieldSpecified;
            }
            set {
                this.pagesSkippedFieldSpecified = value;
            }
        }

        public VallaliaStackStates Status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StatusSpecified {
            get {
                return this.statusFieldSpecified;
            }
            set {
                this.statusFieldSpecified = value;
            }
        }
    }
}
