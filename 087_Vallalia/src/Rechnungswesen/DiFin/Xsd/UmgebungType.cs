namespace Vallalia.Rechnungswesen.DiFin.Xsd {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.18020")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ifpev.de/namespace/mappings")]
    [System.Xml.Serialization.XmlRootAttribute("Umgebung", Namespace="http://www.ifpev.de/namespace/mappings", IsNullable=false)]
    public enum UmgebungType {
        
        /// <remarks/>
        test,
        
        /// <remarks/>
        prod,
    }
    
}
