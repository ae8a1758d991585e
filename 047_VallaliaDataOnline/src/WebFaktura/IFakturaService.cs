namespace Vallalia.Data.Online.WebFaktura {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="WebFaktura.IFakturaService")]
    public interface IFakturaService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOnlineService/RegisterSession", ReplyAction="http://tempuri.org/IOnlineService/RegisterSessionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IOnlineService/RegisterSessionUnauthorizedAccessDetailsFault" +
            "", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        bool RegisterSession(System.Guid sessionId);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IOnlineService/KeepAlive")]
        void KeepAlive(System.Guid sessionId);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IOnlineService/DestroySession")]
        void DestroySession(System.Guid sessionId);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IOnlineService/Logout")]
        void Logout();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOnlineService/CreateLock", ReplyAction="http://tempuri.org/IOnlineService/CreateLockResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IOnlineService/CreateLockUnauthorizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        System.Tuple<bool, string> CreateLock(string fileName, string programName);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IOnlineService/RemoveLock")]
        void RemoveLock(string fileName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOnlineService/GetLizenzen", ReplyAction="http://tempuri.org/IOnlineService/GetLizenzenResponse")]
        Vallalia.Lizenzen.UserLizenzCollection GetLizenzen();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/UpdateDxso", ReplyAction="http://tempuri.org/IFakturaService/UpdateDxsoResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/UpdateDxsoUnauthorizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        TransportBox UpdateDxso(TransportBox dxso);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/SetActiveFirma", ReplyAction="http://tempuri.org/IFakturaService/SetActiveFirmaResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/SetActiveFirmaUnauthorizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        void SetActiveFirma(long id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/LoadAllowedFirmen", ReplyAction="http://tempuri.org/IFakturaService/LoadAllowedFirmenResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/LoadAllowedFirmenUnauthorizedAccessDetailsFault" +
            "", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        TransportBox LoadAllowedFirmen();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/LoadAllowedMandanten", ReplyAction="http://tempuri.org/IFakturaService/LoadAllowedMandantenResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/LoadAllowedMandantenUnauthorizedAccessDetailsFau" +
            "lt", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        TransportBox LoadAllowedMandanten();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/LoadKunden", ReplyAction="http://tempuri.org/IFakturaService/LoadKundenResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/LoadKundenUnauthorizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        TransportBox LoadKunden(long mandantId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/RemoveInteressent", ReplyAction="http://tempuri.org/IFakturaService/RemoveInteressentResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/RemoveInteressentUnauthorizedAccessDetailsFault" +
            "", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        void RemoveInteressent(TransportBox kundeTb);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/CreateNewNpInteressent", ReplyAction="http://tempuri.org/IFakturaService/CreateNewNpInteressentResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/CreateNewNpInteressentUnauthorizedAccessDetai" +
            "lsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        TransportBox CreateNewNpInteressent(long mandantId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/CreateNewJpInteressent", ReplyAction="http://tempuri.org/IFakturaService/CreateNewJpInteressentResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/CreateNewJpInteressentUnauthorizedAccessDetai" +
            "lsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        TransportBox CreateNewJpInteressent(long mandantId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/SaveKunde", ReplyAction="http://tempuri.org/IFakturaService/SaveKundeResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/SaveKundeUnauthorizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        TransportBox SaveKunde(TransportBox kundeTb);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/LoadArtikelgruppen", ReplyAction="http://tempuri.org/IFakturaService/LoadArtikelgruppenResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/LoadArtikelgruppenUnauthorizedAccessDetailsFault" +
            "", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        TransportBox LoadArtikelgruppen(long mandantid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/LoadArtikelgruppe", ReplyAction="http://tempuri.org/IFakturaService/LoadArtikelgruppeResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/LoadArtikelgruppeUnauthorizedAccessDetailsF" +
            "ault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        TransportBox LoadArtikelgruppe(long artikelgruppeId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/SaveArtikelgruppe", ReplyAction="http://tempuri.org/IFakturaService/SaveArtikelgruppeResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/SaveArtikelgruppeUnauthorizedAccessDetailsF" +
            "ault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        TransportBox SaveArtikelgruppe(TransportBox artikelgruppeBase);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/IsArtikelgruppennummerVerfuegbar", ReplyAction="http://tempuri.org/IFakturaService/IsArtikelgruppennummerVerfuegbarResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/IsArtikelgruppennummerVerfuegbarUnauthorize" +
            "dAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        bool IsArtikelgruppennummerVerfuegbar(TransportBox artikelgruppeBase, long mandantid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/RemoveArtikelgruppe", ReplyAction="http://tempuri.org/IFakturaService/RemoveArtikelgruppeResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/RemoveArtikelgruppeUnauthorizedAccessDetails" +
            "Fault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        void RemoveArtikelgruppe(TransportBox artikelgruppe);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/FakturaArtikelgruppeBaseUpdateExisting", ReplyAction="http://tempuri.org/IFakturaService/FakturaArtikelgruppeBaseUpdateExistingRespon" +
            "se")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/FakturaArtikelgruppeBaseUpdateExistingUnauthoriz" +
            "edAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        void FakturaArtikelgruppeBaseUpdateExisting(TransportBox artikelgruppen);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/LoadArtikelCollection", ReplyAction="http://tempuri.org/IFakturaService/LoadArtikelCollectionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/LoadArtikelCollectionUnauthorizedAccessDetai" +
            "lsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        TransportBox LoadArtikelCollection(long firmaId, System.Nullable<long> artikelgruppeId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/LoadArtikelpreise", ReplyAction="http://tempuri.org/IFakturaService/LoadArtikelpreiseResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/LoadArtikelpreiseUnauthorizedAccessDetail" +
            "sFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        void LoadArtikelpreise(TransportBox artikelCollection);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/FindArtikel", ReplyAction="http://tempuri.org/IFakturaService/FindArtikelResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/FindArtikelUnauthorizedAccessDetailsF" +
            "ault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        TransportBox FindArtikel(string artikelnummer, long firmaId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/SaveArtikel", ReplyAction="http://tempuri.org/IFakturaService/SaveArtikelResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/SaveArtikelUnauthorizedAccessDetailsFa" +
            "ult", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        TransportBox SaveArtikel(TransportBox artikelBase);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/IsArtikelnummerVerfuegbar", ReplyAction="http://tempuri.org/IFakturaService/IsArtikelnummerVerfuegbarResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/IsArtikelnummerVerfuegbarUnauthorizedAcc" +
            "essDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        bool IsArtikelnummerVerfuegbar(TransportBox artikelBase, long firmaId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/RemoveArtikel", ReplyAction="http://tempuri.org/IFakturaService/RemoveArtikelResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/RemoveArtikelUnauthorizedAccessDetails" +
            "Fault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        void RemoveArtikel(TransportBox artikelBase);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/ChangeArtikelart", ReplyAction="http://tempuri.org/IFakturaService/ChangeArtikelartResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/ChangeArtikelartUnauthorizedAccessDetails" +
            "Fault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        TransportBox ChangeArtikelart(TransportBox artikel, Vallalia.ArtikelArt newArtikelart);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/CreateNewRechnung", ReplyAction="http://tempuri.org/IFakturaService/CreateNewRechnungResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/CreateNewRechnungUnauthorizedAccessDet" +
            "ailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        TransportBox CreateNewRechnung(long mandantId, TransportBox kunde, TransportBox wirtschaftsjahr);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/CreateCopyNewRechnung", ReplyAction="http://tempuri.org/IFakturaService/CreateCopyNewRechnungResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/CreateCopyNewRechnungUnauthorizedAcces" +
            "sDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        TransportBox CreateCopyNewRechnung(long mandantId, TransportBox kunde, TransportBox wirtschaftsjahr, TransportBox origRechnungBase);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/SetRechnungEndgueltig", ReplyAction="http://tempuri.org/IFakturaService/SetRechnungEndgueltigResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/SetRechnungEndgueltigUnauthorizedAcces" +
            "sDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        TransportBox SetRechnungEndgueltig(TransportBox rechnung, TransportBox wirtschaftsjahr, TransportBox allgemeineEinstellungen);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/LoadArchivSachkontenSimple", ReplyAction="http://tempuri.org/IFakturaService/LoadArchivSachkontenSimpleResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/LoadArchivSachkontenSimpleUnauthorizedAc" +
            "cessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        TransportBox LoadArchivSachkontenSimple(long kontenplanNr, System.DateTime stichtag, string searchFromNumber, int count, bool forward);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/LoadSachkonto", ReplyAction="http://tempuri.org/IFakturaService/LoadSachkontoResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/LoadSachkontoUnauthorizedAccessDetailsF" +
            "ault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        TransportBox LoadSachkonto(long sachkontoId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/LoadSteuerschluessel", ReplyAction="http://tempuri.org/IFakturaService/LoadSteuerschluesselResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/LoadSteuerschluesselUnauthorizedAcce" +
            "ssDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        TransportBox LoadSteuerschluessel(long[] stsIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/LoadSingleSteuerschluessel", ReplyAction="http://tempuri.org/IFakturaService/LoadSingleSteuerschluesselResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/LoadSingleSteuerschluesselUnauthorize" +
            "dAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        TransportBox LoadSingleSteuerschluessel(long steuerschluesselId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/LoadMandant", ReplyAction="http://tempuri.org/IFakturaService/LoadMandantResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/LoadMandantUnauthorizedAccessDetails" +
            "Fault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        TransportBox LoadMandant(long mandantId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/LoadMandantRequiredProperties", ReplyAction="http://tempuri.org/IFakturaService/LoadMandantRequiredPropertiesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/LoadMandantRequiredPropertiesUnauthorized" +
            "AccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        TransportBox LoadMandantRequiredProperties(TransportBox mandant);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/SaveRechnung", ReplyAction="http://tempuri.org/IFakturaService/SaveRechnungResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/SaveRechnungUnauthorizedAccessDetails" +
            "Fault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        TransportBox SaveRechnung(TransportBox rechnungBase, TransportBox wirtschaftsjahr);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/LoadRechnungen", ReplyAction="http://tempuri.org/IFakturaService/LoadRechnungenResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/LoadRechnungenUnauthorizedAccessDeta" +
            "ilsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        TransportBox LoadRechnungen(long mandantId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/LoadRechnungenEx", ReplyAction="http://tempuri.org/IFakturaService/LoadRechnungenExResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/LoadRechnungenExUnauthorizedAccessDe" +
            "tailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        TransportBox LoadRechnungenEx(long mandantId, bool loadRechnungspositionen, bool loadDokument, System.DateTime rechnungsdatumVon, System.DateTime rechnungsdatumBis, System.Nullable<bool> bereitsVerbucht, System.Nullable<bool> onlyEndgueltig, System.Nullable<bool> bereitsTorderelExportiert);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/LoadArtikel", ReplyAction="http://tempuri.org/IFakturaService/LoadArtikelResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/LoadArtikelUnauthorizedAccessDetai" +
            "lsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        TransportBox LoadArtikel(long artikelId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/LoadRechnungspositionen", ReplyAction="http://tempuri.org/IFakturaService/LoadRechnungspositionenResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/LoadRechnungspositionenUnauthor" +
            "izedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        TransportBox LoadRechnungspositionen(TransportBox rechnungBase);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/LoadArtikelRequiredProperties", ReplyAction="http://tempuri.org/IFakturaService/LoadArtikelRequiredPropertiesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/LoadArtikelRequiredPropertiesUnaut" +
            "horizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        TransportBox LoadArtikelRequiredProperties(TransportBox artikelBase);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/LoadLaender", ReplyAction="http://tempuri.org/IFakturaService/LoadLaenderResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/LoadLaenderUnauthorizedAccessDetail" +
            "sFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        TransportBox LoadLaender(System.DateTime stichtag);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/LoadMengenbezeichnungen", ReplyAction="http://tempuri.org/IFakturaService/LoadMengenbezeichnungenResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/LoadMengenbezeichnungenUnauthoriz" +
            "edAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        TransportBox LoadMengenbezeichnungen(long firmaId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/SaveMengenbezeichnungen", ReplyAction="http://tempuri.org/IFakturaService/SaveMengenbezeichnungenResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/SaveMengenbezeichnungenUnauthori" +
            "zedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        TransportBox SaveMengenbezeichnungen(TransportBox mengenbezeichnung);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/RemoveMengenbezeichnung", ReplyAction="http://tempuri.org/IFakturaService/RemoveMengenbezeichnungResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/RemoveMengenbezeichnungUnautho" +
            "rizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        TransportBox RemoveMengenbezeichnung(TransportBox mengenbezeichnung);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/LoadMandantPrivilegesOnline", ReplyAction="http://tempuri.org/IFakturaService/LoadMandantPrivilegesOnlineResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/LoadMandantPrivilegesOnlineUna" +
            "uthorizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        TransportBox LoadMandantPrivilegesOnline(long mandantId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/LoadConfig", ReplyAction="http://tempuri.org/IFakturaService/LoadConfigResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/LoadConfigUnauthorizedAccessDetails" +
            "Fault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        TransportBox LoadConfig(TransportBox mandant, string user);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/SaveConfig", ReplyAction="http://tempuri.org/IFakturaService/SaveConfigResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/SaveConfigUnauthorizedAccessDetails" +
            "Fault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        TransportBox SaveConfig(TransportBox ini);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/LoadKundeFromPersonenkontoId", ReplyAction="http://tempuri.org/IFakturaService/LoadKundeFromPersonenkontoIdResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/LoadKundeFromPersonenkontoIdUn" +
            "authorizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        TransportBox LoadKundeFromPersonenkontoId(long persktoId, short standardnettotage);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/LoadKundeFromInteressentId", ReplyAction="http://tempuri.org/IFakturaService/LoadKundeFromInteressentIdResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/LoadKundeFromInteressentIdUnau" +
            "thorizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        TransportBox LoadKundeFromInteressentId(long interessentId, short standardnettotage);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/RemoveRechnung", ReplyAction="http://tempuri.org/IFakturaService/RemoveRechnungResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/RemoveRechnungUnauthorizedAcc" +
            "essDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        TransportBox RemoveRechnung(TransportBox rechnungBase, TransportBox wirtschaftsjahr);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/LoadStandardNettotage", ReplyAction="http://tempuri.org/IFakturaService/LoadStandardNettotageResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/LoadStandardNettotageUnauthori" +
            "zedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        short LoadStandardNettotage(long mandantId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/SaveUserConfig", ReplyAction="http://tempuri.org/IFakturaService/SaveUserConfigResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/SaveUserConfigUnauthorizedAcce" +
            "ssDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        void SaveUserConfig(long mandantId, TransportBox userConfig);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/GetUser", ReplyAction="http://tempuri.org/IFakturaService/GetUserResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/GetUserUnauthorizedAccessDetailsFau" +
            "lt", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        string GetUser();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/LoadPropertiesForTorderelTransfer", ReplyAction="http://tempuri.org/IFakturaService/LoadPropertiesForTorderelTransferResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/LoadPropertiesForTorderelTransferU" +
            "nauthorizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        TransportBox LoadPropertiesForTorderelTransfer(TransportBox rechnungen);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/LicenceCheckNewRechnung", ReplyAction="http://tempuri.org/IFakturaService/LicenceCheckNewRechnungResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/LicenceCheckNewRechnungUnaut" +
            "horizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Lizenzen.LicenseCheckResult LicenceCheckNewRechnung(long mandantId, System.DateTime belegdatum);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/CountRechnungen", ReplyAction="http://tempuri.org/IFakturaService/CountRechnungenResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/CountRechnungenUnauthorizedAccessD" +
            "etailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        int CountRechnungen(long mandantId, System.DateTime von, System.DateTime bis);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/CreateTorderelExtfZip", ReplyAction="http://tempuri.org/IFakturaService/CreateTorderelExtfZipResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/CreateTorderelExtfZipUnauthorizedA" +
            "ccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        System.IO.Stream CreateTorderelExtfZip(TransportBox mandant, int datevberaternummer, int datevmandantennummer, System.DateTime belegdatumVon, System.DateTime belegdatumBis, TransportBox wirtschaftsjahr, TransportBox rechnungen);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/CreateTorderelDebitorenExport", ReplyAction="http://tempuri.org/IFakturaService/CreateTorderelDebitorenExportResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/CreateTorderelDebitorenExportUna" +
            "uthorizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        System.IO.Stream CreateTorderelDebitorenExport(TransportBox mandant, int datevberaternummer, int datevmandantennummer, TransportBox wirtschaftsjahr);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/ValidateRechnungenFuerExport", ReplyAction="http://tempuri.org/IFakturaService/ValidateRechnungenFuerExportResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/ValidateRechnungenFuerExpor" +
            "tUnauthorizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        TransportBox ValidateRechnungenFuerExport(TransportBox rechnungen);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/VerbucheRechnungen", ReplyAction="http://tempuri.org/IFakturaService/VerbucheRechnungenResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/VerbucheRechnungenUnauthorize" +
            "dAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        TransportBox VerbucheRechnungen(TransportBox mandant, TransportBox rechnungen, TransportBox wirtschaftsjahr);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/LoadExportprotokolle", ReplyAction="http://tempuri.org/IFakturaService/LoadExportprotokolleResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/LoadExportprotokolleUnauthori" +
            "zedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        TransportBox LoadExportprotokolle(long mandantId, System.Nullable<long> rechnungBaseId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/LoadFibuUebergabeprotokolle", ReplyAction="http://tempuri.org/IFakturaService/LoadFibuUebergabeprotokolleResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/LoadFibuUebergabeprotokolleUna" +
            "uthorizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        TransportBox LoadFibuUebergabeprotokolle(long mandantId, System.Nullable<long> rechnungBaseId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/MarkAsExported", ReplyAction="http://tempuri.org/IFakturaService/MarkAsExportedResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/MarkAsExportedUnauthorizedAc" +
            "cessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        void MarkAsExported(TransportBox rechnungen);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/CreateProtokoll", ReplyAction="http://tempuri.org/IFakturaService/CreateProtokollResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/CreateProtokollUnauthorizedAc" +
            "cessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        void CreateProtokoll(TransportBox mandant, int datevberaternummer, int datevmandantennummer, System.DateTime belegdatumVon, System.DateTime belegdatumBis, TransportBox wirtschaftsjahr, Vallalia.FakturaExportart exportart, TransportBox rechnungen, TransportBox dxso);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/C1PrinterCheck", ReplyAction="http://tempuri.org/IFakturaService/C1PrinterCheckResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/C1PrinterCheckUnauthorizedAcce" +
            "ssDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        TransportBox C1PrinterCheck(short measurementDevice, bool usePrinterForDefaultPageSettings);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/LoadAllgemeineEinstellungen", ReplyAction="http://tempuri.org/IFakturaService/LoadAllgemeineEinstellungenResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/LoadAllgemeineEinstellungenUna" +
            "uthorizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        TransportBox LoadAllgemeineEinstellungen(long mandantId, bool withRechnungslogo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/LoadAllgemeineEinstellungenEx", ReplyAction="http://tempuri.org/IFakturaService/LoadAllgemeineEinstellungenExResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/LoadAllgemeineEinstellungenEx" +
            "UnauthorizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        TransportBox LoadAllgemeineEinstellungenEx(TransportBox mandant, bool withRechnungslogo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFakturaService/SearchAutoCompleteArtikels", ReplyAction="http://tempuri.org/IFakturaService/SearchAutoCompleteArtikelsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IFakturaService/SearchAutoCompleteArtikelsUna" +
            "uthorizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        TransportBox SearchAutoCompleteArtikels(long mandantid, string searchTxt);
    }
}
