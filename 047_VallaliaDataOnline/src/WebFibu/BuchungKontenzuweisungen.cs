namespace Vallalia.Data.Online.WebFibu {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="BuchungKontenzuweisungen", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Rechnungswesen")]
    [System.FlagsAttribute()]
    public enum BuchungKontenzuweisungen {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        None = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        KontoRechnung = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        KontoZahlung = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        GKontoRechnung = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        GKontoZahlung = 8,
    }
}
