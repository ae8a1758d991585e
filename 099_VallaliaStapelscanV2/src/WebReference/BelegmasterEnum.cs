namespace Vallalia.Stapelscan.V2.WebReference {
    /// <summary>
    /// Enum of the SmartFixV2 service's data contract, typed by Einstellungen.Typ. The service's schema is not
    /// in the first commit and nothing in the tree reads or sets a value, so no member is known.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Fibu.SmartFixV2.Service")]
    public enum BelegmasterEnum {
    }
}
