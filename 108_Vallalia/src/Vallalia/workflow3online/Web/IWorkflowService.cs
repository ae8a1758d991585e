namespace vallalia.workflow3online.Web {
    using System.ServiceModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="Web.IWorkflowService")]
    public interface IWorkflowService
    {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOnlineService/RegisterSession", ReplyAction="http://tempuri.org/IOnlineService/RegisterSessionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IOnlineService/RegisterSessionUnauthorizedAccessDetailsFault" +
            "", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        bool RegisterSession(System.Guid sessionId);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOnlineService/KeepAlive", IsOneWay=true)]
        void KeepAlive(System.Guid sessionId);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOnlineService/DestroySession", IsOneWay=true)]
        void DestroySession(System.Guid sessionId);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOnlineService/Logout", IsOneWay=true)]
        void Logout();

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOnlineService/CreateLock", ReplyAction="http://tempuri.org/IOnlineService/CreateLockResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IOnlineService/CreateLockUnauthorizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        System.Tuple<bool, string> CreateLock(string fileName, string programName);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOnlineService/RemoveLock", IsOneWay=true)]
        void RemoveLock(string fileName);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOnlineService/GetLizenzen", ReplyAction="http://tempuri.org/IOnlineService/GetLizenzenResponse")]
        Vallalia.Lizenzen.UserLizenzCollection GetLizenzen();

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/GetLoginInfo", ReplyAction="http://tempuri.org/IWorkflowService/GetLoginInfoResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/GetLoginInfoUnauthorizedAccessDetailsFault" +
            "", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox GetLoginInfo();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/SetActiveFirma", ReplyAction="http://tempuri.org/IWorkflowService/SetActiveFirmaResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/SetActiveFirmaUnauthorizedAccessDetailsFaul" +
            "t", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        void SetActiveFirma(long id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/LoadAllowedFirmen", ReplyAction="http://tempuri.org/IWorkflowService/LoadAllowedFirmenResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/LoadAllowedFirmenUnauthorizedAccessDetail" +
            "sFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox LoadAllowedFirmen();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/LoadAllowedMandanten", ReplyAction="http://tempuri.org/IWorkflowService/LoadAllowedMandantenResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/LoadAllowedMandantenUnauthorized" +
            "AccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox LoadAllowedMandanten();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/LoadMandantPrivileges", ReplyAction="http://tempuri.org/IWorkflowService/LoadMandantPrivilegesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/LoadMandantPrivilegesUnauthorizedAccessD" +
            "etailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        WorkflowPrivilege LoadMandantPrivileges(long mandantId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/LoadLaender", ReplyAction="http://tempuri.org/IWorkflowService/LoadLaenderResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/LoadLaenderUnauthorizedAccessDetailsFa" +
            "ult", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox LoadLaender(long[] landIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/LoadMandantenDict", ReplyAction="http://tempuri.org/IWorkflowService/LoadMandantenDictResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/LoadMandantenDictUnauthorizedAccessDe" +
            "tailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox LoadMandantenDict(long[] mandantIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/LoadMandantWirtschaftsjahre", ReplyAction="http://tempuri.org/IWorkflowService/LoadMandantWirtschaftsjahreResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/LoadMandantWirtschaftsjahreUnauthor" +
            "izedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox LoadMandantWirtschaftsjahre(long mandantId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/LoadMandantAndWirtschaftsjahr", ReplyAction="http://tempuri.org/IWorkflowService/LoadMandantAndWirtschaftsjahrResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/LoadMandantAndWirtschaftsjahrUnau" +
            "thorizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox LoadMandantAndWirtschaftsjahr(long mandantId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/LoadMandantKostenstellenTraegerNrBez", ReplyAction="http://tempuri.org/IWorkflowService/LoadMandantKostenstellenTraegerNrBezResponse" +
            "")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/LoadMandantKostenstellenTra" +
            "egerNrBezUnauthorizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox LoadMandantKostenstellenTraegerNrBez(long mandantId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/LoadMandantPersonenkontenSimple", ReplyAction="http://tempuri.org/IWorkflowService/LoadMandantPersonenkontenSimpleResponse" +
            "")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/LoadMandantPersonenkonten" +
            "SimpleUnauthorizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox LoadMandantPersonenkontenSimple(long mandantId, Vallalia.KontenTypen kontotyp, System.DateTime stichtag, string searchFromNumber, int count, bool forward);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/LoadSteuerschluessels", ReplyAction="http://tempuri.org/IWorkflowService/LoadSteuerschluesselsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/LoadSteuerschluesselsUnauthor" +
            "izedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox LoadSteuerschluessels(Vallalia.ArchivKennzeichnen archiv);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/LoadMandantSachkontenSimple", ReplyAction="http://tempuri.org/IWorkflowService/LoadMandantSachkontenSimpleResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/LoadMandantSachkontenSimpl" +
            "eUnauthorizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox LoadMandantSachkontenSimple(long mandantId, long kontenplanNr, System.DateTime stichtag, string searchFromNumber, int count, bool forward);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/LoadKonten", ReplyAction="http://tempuri.org/IWorkflowService/LoadKontenResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/LoadKontenUnauthorizedAcc" +
            "essDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox LoadKonten(long[] kontenIds, bool loadSachkontenKtoNrZuordnungen);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/UserNameFrom", ReplyAction="http://tempuri.org/IWorkflowService/UserNameFromResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/UserNameFromUnauthorized" +
            "AccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        string UserNameFrom(string kuerzel);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/ReadIni", ReplyAction="http://tempuri.org/IWorkflowService/ReadIniResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/ReadIniUnauthorizedAccess" +
            "DetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        string ReadIni(long mandantId, string anwender, string appName, string section, string key, string defaultValue);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/WriteIni", ReplyAction="http://tempuri.org/IWorkflowService/WriteIniResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/WriteIniUnauthorizedAcces" +
            "sDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        void WriteIni(long mandantId, string anwender, string appName, string section, string key, string value);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/CheckPermission", ReplyAction="http://tempuri.org/IWorkflowService/CheckPermissionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/CheckPermissionUnauthorize" +
            "dAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Vallalia.Security.PrivilegeId[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Vallalia.Security.PrivilegeId))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.Tuple<bool, string>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Vallalia.Lizenzen.UserLizenzCollection))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Vallalia.Lizenzen.LicenseState))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Vallalia.Lizenzen.UserLizenz))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Vallalia.Lizenzen.WebFeature))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Vallalia.Lizenzen.WebFeature[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Vallalia.Lizenzen.WebFeatureCollection))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Vallalia.Lizenzen.ProgrammdefinitionCollection))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Vallalia.Lizenzen.Programmdefinition))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Vallalia.Lizenzen.Programmdefinition[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Vallalia.Lizenzen.LizenzMandant))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Vallalia.Lizenzen.Kunde))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Vallalia.Lizenzen.Lizenznehmer[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Vallalia.Lizenzen.Lizenznehmer))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Vallalia.Lizenzen.Lizenzart))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Vallalia.Lizenzen.Lizenz[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Vallalia.Lizenzen.Lizenz))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Vallalia.Lizenzen.LizenzPauschale))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Vallalia.Lizenzen.KundeFeaturePriceCollection))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Vallalia.Lizenzen.KundeFeaturePrice))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Vallalia.Lizenzen.LizenzUser))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Vallalia.Lizenzen.UserLizenz[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Vallalia.Lizenzen.LicenseCheckResult))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<long, Vallalia.Lizenzen.UserLizenz>>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.Collections.Generic.Dictionary<long, Vallalia.Lizenzen.UserLizenz>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.Collections.Generic.Dictionary<int, Vallalia.Lizenzen.Programmdefinition>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.Collections.Generic.Dictionary<int, Vallalia.Lizenzen.KundeFeaturePrice>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(long[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Vallalia.Data.TransportBox))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(WorkflowPrivilege))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Vallalia.KontenTypen))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Vallalia.ArchivKennzeichnen))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(byte[]))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Vallalia.Workflow.WorkflowLicence))]
        bool CheckPermission(object user, Vallalia.Security.PrivilegeId mandantPrivilegeId, long mandantId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/FilterByPermission", ReplyAction="http://tempuri.org/IWorkflowService/FilterByPermissionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/FilterByPermissionUnauthor" +
            "izedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="permittedSbIds")]
        long[] FilterByPermission(out long[] permittedWebUserIds, Vallalia.Security.PrivilegeId mandantPrivilegeId, long mandantId, long[] sbIds, long[] webUserIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/LoadZisHauptGruppen", ReplyAction="http://tempuri.org/IWorkflowService/LoadZisHauptGruppenResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/LoadZisHauptGruppenUnauthor" +
            "izedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox LoadZisHauptGruppen();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/LoadZisVorlageWerte", ReplyAction="http://tempuri.org/IWorkflowService/LoadZisVorlageWerteResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/LoadZisVorlageWerteUnauth" +
            "orizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox LoadZisVorlageWerte(Vallalia.Data.TransportBox ids);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/CheckBelegnummer", ReplyAction="http://tempuri.org/IWorkflowService/CheckBelegnummerResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/CheckBelegnummerUnautho" +
            "rizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        bool CheckBelegnummer(long mandantId, long lieferantId, string belegNummer);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/LoadKostenstellenMandant", ReplyAction="http://tempuri.org/IWorkflowService/LoadKostenstellenMandantResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/LoadKostenstellenManda" +
            "ntUnauthorizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox LoadKostenstellenMandant(long mandantId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/LoadKostentraegerMandant", ReplyAction="http://tempuri.org/IWorkflowService/LoadKostentraegerMandantResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/LoadKostentraegerMandan" +
            "tUnauthorizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox LoadKostentraegerMandant(long mandantId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/LoadSachkontenMandant", ReplyAction="http://tempuri.org/IWorkflowService/LoadSachkontenMandantResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/LoadSachkontenMandantUn" +
            "authorizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox LoadSachkontenMandant(Vallalia.Data.TransportBox wirtschaftsjahr);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/LoadKreditoren", ReplyAction="http://tempuri.org/IWorkflowService/LoadKreditorenResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/LoadKreditorenUnauthor" +
            "izedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox LoadKreditoren(long mandantId, System.DateTime stichtag);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/LoadDebitoren", ReplyAction="http://tempuri.org/IWorkflowService/LoadDebitorenResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/LoadDebitorenUnauthori" +
            "zedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox LoadDebitoren(long mandantId, System.DateTime stichtag);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/AktuellesWirtschaftsJahrFibu", ReplyAction="http://tempuri.org/IWorkflowService/AktuellesWirtschaftsJahrFibuResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/AktuellesWirtschaftsJahr" +
            "FibuUnauthorizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox AktuellesWirtschaftsJahrFibu(long mandantId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/LoadBanken", ReplyAction="http://tempuri.org/IWorkflowService/LoadBankenResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/LoadBankenUnauthorized" +
            "AccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox LoadBanken();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/LoadKostenstelle", ReplyAction="http://tempuri.org/IWorkflowService/LoadKostenstelleResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/LoadKostenstelleUnauth" +
            "orizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox LoadKostenstelle(long kostenStellenId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/LoadKostentraeger", ReplyAction="http://tempuri.org/IWorkflowService/LoadKostentraegerResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/LoadKostentraegerUnaut" +
            "horizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox LoadKostentraeger(long kostenTraegerId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/GetCities", ReplyAction="http://tempuri.org/IWorkflowService/GetCitiesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/GetCitiesUnauthoriz" +
            "edAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox GetCities(string laenderKennung, string postleitzahl);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/LoadTextzeilen", ReplyAction="http://tempuri.org/IWorkflowService/LoadTextzeilenResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/LoadTextzeilenUnauthor" +
            "izedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox LoadTextzeilen(long workflowObjektId, int typ);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/LoadMandantenMitAktuellemFibuWirtschaftsjahrZumStichtag", ReplyAction="http://tempuri.org/IWorkflowService/LoadMandantenMitAktuellemFibuWirtsc" +
            "haftsjahrZumStichtagResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/LoadMandantenMitAktuelle" +
            "mFibuWirtschaftsjahrZumStichtagUnauthorizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox LoadMandantenMitAktuellemFibuWirtschaftsjahrZumStichtag(System.DateTime suchzeitraumstart, System.DateTime suchzeitraumende);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/LoadPrueferGruppen", ReplyAction="http://tempuri.org/IWorkflowService/LoadPrueferGruppenResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/LoadPrueferGruppenUna" +
            "uthorizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox LoadPrueferGruppen(long workflowPrueferGruppeId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/LoadPrueferGruppenPruefer", ReplyAction="http://tempuri.org/IWorkflowService/LoadPrueferGruppenPrueferResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/LoadPrueferGruppenPru" +
            "eferUnauthorizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox LoadPrueferGruppenPruefer(long workflowPrueferGruppeId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/SavePruefungen", ReplyAction="http://tempuri.org/IWorkflowService/SavePruefungenResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/SavePruefungenUnautho" +
            "rizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox SavePruefungen(long workflowObjektId, Vallalia.Data.TransportBox workflowPruefungs, Vallalia.Data.TransportBox deletedPruefungsIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/DeletePrueferGruppe", ReplyAction="http://tempuri.org/IWorkflowService/DeletePrueferGruppeResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/DeletePrueferGruppeUnaut" +
            "horizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        void DeletePrueferGruppe(long workflowPrueferGruppeId, Vallalia.Data.TransportBox workflowPrueferGruppenPruefersIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/Transfer", ReplyAction="http://tempuri.org/IWorkflowService/TransferResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/TransferUnauthorizedAc" +
            "cessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox Transfer(long mandantId, Vallalia.Data.TransportBox buchenArgs);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/CreateTorderelExtfZip", ReplyAction="http://tempuri.org/IWorkflowService/CreateTorderelExtfZipResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/CreateTorderelExtfZipUnauth" +
            "orizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        System.IO.Stream CreateTorderelExtfZip(long mandantId, int TorderelBeraterNummer, int TorderelMandantenNummer, Vallalia.Data.TransportBox buchenArgs);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/LoadPruefungen", ReplyAction="http://tempuri.org/IWorkflowService/LoadPruefungenResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/LoadPruefungenUnautho" +
            "rizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox LoadPruefungen(long workflowObjektId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/AlleSachbearbeiter", ReplyAction="http://tempuri.org/IWorkflowService/AlleSachbearbeiterResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/AlleSachbearbeiterUna" +
            "uthorizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox AlleSachbearbeiter();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/AlleWebUser", ReplyAction="http://tempuri.org/IWorkflowService/AlleWebUserResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/AlleWebUserUnautho" +
            "rizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox AlleWebUser();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/LoadPersonen", ReplyAction="http://tempuri.org/IWorkflowService/LoadPersonenResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/LoadPersonenUnautho" +
            "rizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox LoadPersonen(System.DateTime stichtag);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/LoadJurPersonDaten", ReplyAction="http://tempuri.org/IWorkflowService/LoadJurPersonDatenResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/LoadJurPersonDatenUnaut" +
            "horizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox LoadJurPersonDaten(Vallalia.Data.TransportBox person, System.DateTime stichtag);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/LoadNatPersonDaten", ReplyAction="http://tempuri.org/IWorkflowService/LoadNatPersonDatenResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/LoadNatPersonDatenUna" +
            "uthorizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox LoadNatPersonDaten(Vallalia.Data.TransportBox person, System.DateTime stichtag);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/LoadPerson", ReplyAction="http://tempuri.org/IWorkflowService/LoadPersonResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/LoadPersonUnauthoriz" +
            "edAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox LoadPerson(Vallalia.Data.TransportBox personenKontoDaten);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/SaveTextzeilen", ReplyAction="http://tempuri.org/IWorkflowService/SaveTextzeilenResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/SaveTextzeilenUnauth" +
            "orizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox SaveTextzeilen(long workflowObjektId, Vallalia.Data.TransportBox workflowTextzeilen);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/DeleteTextzeilen", ReplyAction="http://tempuri.org/IWorkflowService/DeleteTextzeilenResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/DeleteTextzeilenUnaut" +
            "horizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        void DeleteTextzeilen(Vallalia.Data.TransportBox workflowTextzeilenIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/SavePrueferGruppe", ReplyAction="http://tempuri.org/IWorkflowService/SavePrueferGruppeResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/SavePrueferGruppeUna" +
            "uthorizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox SavePrueferGruppe(Vallalia.Data.TransportBox workflowPrueferGruppe, Vallalia.Data.TransportBox workflowPrueferGruppenPruefers, Vallalia.Data.TransportBox workflowPrueferGruppenPruefersDeletedIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/LoadAll", ReplyAction="http://tempuri.org/IWorkflowService/LoadAllResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/LoadAllUnauthorizedAcce" +
            "ssDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox LoadAll(int status, System.DateTime maxAge);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/Load", ReplyAction="http://tempuri.org/IWorkflowService/LoadResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/LoadUnauthorizedAccess" +
            "DetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox Load(long workflowObjektId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/Insert", ReplyAction="http://tempuri.org/IWorkflowService/InsertResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/InsertUnauthorizedAc" +
            "cessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox Insert(Vallalia.Data.TransportBox workflowObjekt);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/Update", ReplyAction="http://tempuri.org/IWorkflowService/UpdateResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/UpdateUnauthorizedAcc" +
            "essDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox Update(Vallalia.Data.TransportBox workflowObjekt);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/FindMandantProzess", ReplyAction="http://tempuri.org/IWorkflowService/FindMandantProzessResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/FindMandantProzessUnaut" +
            "horizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        long FindMandantProzess(long mandantId);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/CheckWebLicence", ReplyAction="http://tempuri.org/IWorkflowService/CheckWebLicenceResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/CheckWebLicenceUnauthor" +
            "izedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Lizenzen.LicenseCheckResult CheckWebLicence(long mandantId, Vallalia.Workflow.WorkflowLicence workflowLicenceType);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/SavePositions", ReplyAction="http://tempuri.org/IWorkflowService/SavePositionsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/SavePositionsUnauthori" +
            "zedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        void SavePositions(Vallalia.Data.TransportBox positions);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWorkflowService/DeletePositions", ReplyAction="http://tempuri.org/IWorkflowService/DeletePositionsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IWorkflowService/DeletePositionsUnautho" +
            "rizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        void DeletePositions(Vallalia.Data.TransportBox positions);
    }
}
