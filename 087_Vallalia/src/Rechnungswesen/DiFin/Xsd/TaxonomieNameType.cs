namespace Vallalia.Rechnungswesen.DiFin.Xsd {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ifpev.de/namespace/mappings")]
    [System.Xml.Serialization.XmlRootAttribute("TaxonomieName", Namespace="http://www.ifpev.de/namespace/mappings", IsNullable=false)]
    public enum TaxonomieNameType {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("EÜR_1.0")]
        EÜR_10,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("EÜR_1.1")]
        EÜR_11,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("EÜR_1.2")]
        EÜR_12,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("EÜR_1.3")]
        EÜR_13,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("EÜR_1.4")]
        EÜR_14,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("HGB_5.4")]
        HGB_54,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("HGB_6.0")]
        HGB_60,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("HGB_6.1")]
        HGB_61,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("HGB_6.2")]
        HGB_62,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("HGB_6.3")]
        HGB_63,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("HGB_6.4")]
        HGB_64,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("HGB_6.5")]
        HGB_65,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("HGB_6.6")]
        HGB_66,
    }
    
}
