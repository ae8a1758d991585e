namespace Vallalia.Rechnungswesen.DiFin.Xsd {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ifpev.de/namespace/mappings")]
    public enum VersionNameType {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("2017_1_001")]
        Item2017_1_001,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("2019_1_001")]
        Item2019_1_001,
    }
}
