namespace Vallalia.Data.Online.WebStamm {
    using System;
    using System.Linq.Expressions;
    using System.ServiceModel;
    using Vallalia;
    using Vallalia.Data;
    using Vallalia.Lizenzen;
    using Vallalia.Security;
    using DrariRia;

    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="WebStamm.IStammdatenService")]
    public interface IStammdatenService {

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOnlineService/RegisterSession", ReplyAction="http://tempuri.org/IOnlineService/RegisterSessionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IOnlineService/RegisterSessionUnauthorizedAccessDetailsFau" +
            "lt", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        bool RegisterSession(System.Guid sessionId);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IOnlineService/RegisterSession", ReplyAction="http://tempuri.org/IOnlineService/RegisterSessionResponse")]
        System.IAsyncResult BeginRegisterSession(System.Guid sessionId, System.AsyncCallback callback, object asyncState);
        
        bool EndRegisterSession(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IOnlineService/KeepAlive")]
        void KeepAlive(System.Guid sessionId);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, AsyncPattern=true, Action="http://tempuri.org/IOnlineService/KeepAlive")]
        System.IAsyncResult BeginKeepAlive(System.Guid sessionId, System.AsyncCallback callback, object asyncState);
        
        void EndKeepAlive(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IOnlineService/DestroySession")]
        void DestroySession(System.Guid sessionId);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, AsyncPattern=true, Action="http://tempuri.org/IOnlineService/DestroySession")]
        System.IAsyncResult BeginDestroySession(System.Guid sessionId, System.AsyncCallback callback, object asyncState);
        
        void EndDestroySession(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IOnlineService/Logout")]
        void Logout();
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, AsyncPattern=true, Action="http://tempuri.org/IOnlineService/Logout")]
        System.IAsyncResult BeginLogout(System.AsyncCallback callback, object asyncState);
        
        void EndLogout(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOnlineService/CreateLock", ReplyAction="http://tempuri.org/IOnlineService/CreateLockResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IOnlineService/CreateLockUnauthorizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        System.Tuple<bool, string> CreateLock(string fileName, string programName);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IOnlineService/CreateLock", ReplyAction="http://tempuri.org/IOnlineService/CreateLockResponse")]
        System.IAsyncResult BeginCreateLock(string fileName, string programName, System.AsyncCallback callback, object asyncState);
        
        System.Tuple<bool, string> EndCreateLock(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IOnlineService/RemoveLock")]
        void RemoveLock(string fileName);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, AsyncPattern=true, Action="http://tempuri.org/IOnlineService/RemoveLock")]
        System.IAsyncResult BeginRemoveLock(string fileName, System.AsyncCallback callback, object asyncState);
        
        void EndRemoveLock(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOnlineService/GetLizenzen", ReplyAction="http://tempuri.org/IOnlineService/GetLizenzenResponse")]
        Vallalia.Lizenzen.UserLizenzCollection GetLizenzen();
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IOnlineService/GetLizenzen", ReplyAction="http://tempuri.org/IOnlineService/GetLizenzenResponse")]
        System.IAsyncResult BeginGetLizenzen(System.AsyncCallback callback, object asyncState);
        
        Vallalia.Lizenzen.UserLizenzCollection EndGetLizenzen(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStammdatenService/GetBankverbindung", ReplyAction="http://tempuri.org/IStammdatenService/GetBankverbindungResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IStammdatenService/GetBankverbindungUnauthorizedAccessDeta" +
            "ilsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox GetBankverbindung(long id);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IStammdatenService/GetBankverbindung", ReplyAction="http://tempuri.org/IStammdatenService/GetBankverbindungResponse")]
        System.IAsyncResult BeginGetBankverbindung(long id, System.AsyncCallback callback, object asyncState);
        
        Vallalia.Data.TransportBox EndGetBankverbindung(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStammdatenService/LoadSepaMandat", ReplyAction="http://tempuri.org/IStammdatenService/LoadSepaMandatResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IStammdatenService/LoadSepaMandatUnauthorizedAccessDetai" +
            "lsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox LoadSepaMandat(Vallalia.Data.TransportBox bv);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IStammdatenService/LoadSepaMandat", ReplyAction="http://tempuri.org/IStammdatenService/LoadSepaMandatResponse")]
        System.IAsyncResult BeginLoadSepaMandat(Vallalia.Data.TransportBox bv, System.AsyncCallback callback, object asyncState);
        
        Vallalia.Data.TransportBox EndLoadSepaMandat(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStammdatenService/SaveBankverbindung", ReplyAction="http://tempuri.org/IStammdatenService/SaveBankverbindungResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IStammdatenService/SaveBankverbindungUnauthorizedAccessDetai" +
            "lsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox SaveBankverbindung(Vallalia.Data.TransportBox item);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IStammdatenService/SaveBankverbindung", ReplyAction="http://tempuri.org/IStammdatenService/SaveBankverbindungResponse")]
        System.IAsyncResult BeginSaveBankverbindung(Vallalia.Data.TransportBox item, System.AsyncCallback callback, object asyncState);
        
        Vallalia.Data.TransportBox EndSaveBankverbindung(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStammdatenService/GetBanken", ReplyAction="http://tempuri.org/IStammdatenService/GetBankenResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IStammdatenService/GetBankenUnauthorizedAccessDetailsFaul" +
            "t", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox GetBanken();
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IStammdatenService/GetBanken", ReplyAction="http://tempuri.org/IStammdatenService/GetBankenResponse")]
        System.IAsyncResult BeginGetBanken(System.AsyncCallback callback, object asyncState);
        
        Vallalia.Data.TransportBox EndGetBanken(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStammdatenService/GetBankenByBIC", ReplyAction="http://tempuri.org/IStammdatenService/GetBankenByBICResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IStammdatenService/GetBankenByBICUnauthorizedAccessDetailsFa" +
            "ult", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox GetBankenByBIC(string bic);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IStammdatenService/GetBankenByBIC", ReplyAction="http://tempuri.org/IStammdatenService/GetBankenByBICResponse")]
        System.IAsyncResult BeginGetBankenByBIC(string bic, System.AsyncCallback callback, object asyncState);
        
        Vallalia.Data.TransportBox EndGetBankenByBIC(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStammdatenService/SaveSepaMandat", ReplyAction="http://tempuri.org/IStammdatenService/SaveSepaMandatResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IStammdatenService/SaveSepaMandatUnauthorizedAccessDetai" +
            "lsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox SaveSepaMandat(Vallalia.Data.TransportBox mandats);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IStammdatenService/SaveSepaMandat", ReplyAction="http://tempuri.org/IStammdatenService/SaveSepaMandatResponse")]
        System.IAsyncResult BeginSaveSepaMandat(Vallalia.Data.TransportBox mandats, System.AsyncCallback callback, object asyncState);
        
        Vallalia.Data.TransportBox EndSaveSepaMandat(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStammdatenService/SearchBanken", ReplyAction="http://tempuri.org/IStammdatenService/SearchBankenResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IStammdatenService/SearchBankenUnauthorizedAccessDetails" +
            "Fault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox SearchBanken(string searchText, int maxResult, DrariRia.BankSearchParameters parameters);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IStammdatenService/SearchBanken", ReplyAction="http://tempuri.org/IStammdatenService/SearchBankenResponse")]
        System.IAsyncResult BeginSearchBanken(string searchText, int maxResult, DrariRia.BankSearchParameters parameters, System.AsyncCallback callback, object asyncState);
        
        Vallalia.Data.TransportBox EndSearchBanken(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStammdatenService/GetSearchResultCount", ReplyAction="http://tempuri.org/IStammdatenService/GetSearchResultCountResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IStammdatenService/GetSearchResultCountUnauthorizedAccessD" +
            "etailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        int GetSearchResultCount(string searchText, Vallalia.Data.TransportBox parameters);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IStammdatenService/GetSearchResultCount", ReplyAction="http://tempuri.org/IStammdatenService/GetSearchResultCountResponse")]
        System.IAsyncResult BeginGetSearchResultCount(string searchText, Vallalia.Data.TransportBox parameters, System.AsyncCallback callback, object asyncState);
        
        int EndGetSearchResultCount(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStammdatenService/GetSepaMandate", ReplyAction="http://tempuri.org/IStammdatenService/GetSepaMandateResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IStammdatenService/GetSepaMandateUnauthorizedAccessDetai" +
            "lsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox GetSepaMandate(long bankverbindungId, bool ignoreDeleted);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IStammdatenService/GetSepaMandate", ReplyAction="http://tempuri.org/IStammdatenService/GetSepaMandateResponse")]
        System.IAsyncResult BeginGetSepaMandate(long bankverbindungId, bool ignoreDeleted, System.AsyncCallback callback, object asyncState);
        
        Vallalia.Data.TransportBox EndGetSepaMandate(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStammdatenService/GetSepaMandateByIds", ReplyAction="http://tempuri.org/IStammdatenService/GetSepaMandateByIdsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IStammdatenService/GetSepaMandateByIdsUnauthorizedAccess" +
            "DetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox GetSepaMandateByIds(Vallalia.Data.TransportBox ids);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IStammdatenService/GetSepaMandateByIds", ReplyAction="http://tempuri.org/IStammdatenService/GetSepaMandateByIdsResponse")]
        System.IAsyncResult BeginGetSepaMandateByIds(Vallalia.Data.TransportBox ids, System.AsyncCallback callback, object asyncState);
        
        Vallalia.Data.TransportBox EndGetSepaMandateByIds(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStammdatenService/GetBankverbindungen", ReplyAction="http://tempuri.org/IStammdatenService/GetBankverbindungenResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IStammdatenService/GetBankverbindungenUnauthorizedAccessDet" +
            "ailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox GetBankverbindungen(Vallalia.Data.TransportBox ids);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IStammdatenService/GetBankverbindungen", ReplyAction="http://tempuri.org/IStammdatenService/GetBankverbindungenResponse")]
        System.IAsyncResult BeginGetBankverbindungen(Vallalia.Data.TransportBox ids, System.AsyncCallback callback, object asyncState);
        
        Vallalia.Data.TransportBox EndGetBankverbindungen(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStammdatenService/GetSepaMandat", ReplyAction="http://tempuri.org/IStammdatenService/GetSepaMandatResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IStammdatenService/GetSepaMandatUnauthorizedAccessDetai" +
            "lsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox GetSepaMandat(long id, bool loadBankverbindung);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IStammdatenService/GetSepaMandat", ReplyAction="http://tempuri.org/IStammdatenService/GetSepaMandatResponse")]
        System.IAsyncResult BeginGetSepaMandat(long id, bool loadBankverbindung, System.AsyncCallback callback, object asyncState);
        
        Vallalia.Data.TransportBox EndGetSepaMandat(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStammdatenService/GetLaender", ReplyAction="http://tempuri.org/IStammdatenService/GetLaenderResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IStammdatenService/GetLaenderUnauthorizedAccessDetails" +
            "Fault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox GetLaender();
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IStammdatenService/GetLaender", ReplyAction="http://tempuri.org/IStammdatenService/GetLaenderResponse")]
        System.IAsyncResult BeginGetLaender(System.AsyncCallback callback, object asyncState);
        
        Vallalia.Data.TransportBox EndGetLaender(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStammdatenService/GetLaenderRewe", ReplyAction="http://tempuri.org/IStammdatenService/GetLaenderReweResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IStammdatenService/GetLaenderReweUnauthorizedAccessDetai" +
            "lsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox GetLaenderRewe();
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IStammdatenService/GetLaenderRewe", ReplyAction="http://tempuri.org/IStammdatenService/GetLaenderReweResponse")]
        System.IAsyncResult BeginGetLaenderRewe(System.AsyncCallback callback, object asyncState);
        
        Vallalia.Data.TransportBox EndGetLaenderRewe(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStammdatenService/GetWaehrungen", ReplyAction="http://tempuri.org/IStammdatenService/GetWaehrungenResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IStammdatenService/GetWaehrungenUnauthorizedAccessDetai" +
            "lsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox GetWaehrungen();
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IStammdatenService/GetWaehrungen", ReplyAction="http://tempuri.org/IStammdatenService/GetWaehrungenResponse")]
        System.IAsyncResult BeginGetWaehrungen(System.AsyncCallback callback, object asyncState);
        
        Vallalia.Data.TransportBox EndGetWaehrungen(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStammdatenService/FindMandantRechtsform", ReplyAction="http://tempuri.org/IStammdatenService/FindMandantRechtsformResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IStammdatenService/FindMandantRechtsformUnauthorizedAccess" +
            "DetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox FindMandantRechtsform(long mandantId, System.DateTime stichtag);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IStammdatenService/FindMandantRechtsform", ReplyAction="http://tempuri.org/IStammdatenService/FindMandantRechtsformResponse")]
        System.IAsyncResult BeginFindMandantRechtsform(long mandantId, System.DateTime stichtag, System.AsyncCallback callback, object asyncState);
        
        Vallalia.Data.TransportBox EndFindMandantRechtsform(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStammdatenService/GetMandant", ReplyAction="http://tempuri.org/IStammdatenService/GetMandantResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IStammdatenService/GetMandantUnauthorizedAccessDetails" +
            "Fault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox GetMandant(long id);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IStammdatenService/GetMandant", ReplyAction="http://tempuri.org/IStammdatenService/GetMandantResponse")]
        System.IAsyncResult BeginGetMandant(long id, System.AsyncCallback callback, object asyncState);
        
        Vallalia.Data.TransportBox EndGetMandant(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStammdatenService/GetIdByNumber", ReplyAction="http://tempuri.org/IStammdatenService/GetIdByNumberResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IStammdatenService/GetIdByNumberUnauthorizedAccessD" +
            "etailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        long GetIdByNumber(long number);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IStammdatenService/GetIdByNumber", ReplyAction="http://tempuri.org/IStammdatenService/GetIdByNumberResponse")]
        System.IAsyncResult BeginGetIdByNumber(long number, System.AsyncCallback callback, object asyncState);
        
        long EndGetIdByNumber(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStammdatenService/GetMandantName", ReplyAction="http://tempuri.org/IStammdatenService/GetMandantNameResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IStammdatenService/GetMandantNameUnauthorizedAccessD" +
            "etailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        string GetMandantName(long id, bool includeNumber);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IStammdatenService/GetMandantName", ReplyAction="http://tempuri.org/IStammdatenService/GetMandantNameResponse")]
        System.IAsyncResult BeginGetMandantName(long id, bool includeNumber, System.AsyncCallback callback, object asyncState);
        
        string EndGetMandantName(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStammdatenService/SavePerson", ReplyAction="http://tempuri.org/IStammdatenService/SavePersonResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IStammdatenService/SavePersonUnauthorizedAccessDetails" +
            "Fault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox SavePerson(Vallalia.Data.TransportBox person);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IStammdatenService/SavePerson", ReplyAction="http://tempuri.org/IStammdatenService/SavePersonResponse")]
        System.IAsyncResult BeginSavePerson(Vallalia.Data.TransportBox person, System.AsyncCallback callback, object asyncState);
        
        Vallalia.Data.TransportBox EndSavePerson(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStammdatenService/GetPerson", ReplyAction="http://tempuri.org/IStammdatenService/GetPersonResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IStammdatenService/GetPersonUnauthorizedAccessDetails" +
            "Fault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox GetPerson(long id);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IStammdatenService/GetPerson", ReplyAction="http://tempuri.org/IStammdatenService/GetPersonResponse")]
        System.IAsyncResult BeginGetPerson(long id, System.AsyncCallback callback, object asyncState);
        
        Vallalia.Data.TransportBox EndGetPerson(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStammdatenService/GetEditablePerson", ReplyAction="http://tempuri.org/IStammdatenService/GetEditablePersonResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IStammdatenService/GetEditablePersonUnauthorizedAccess" +
            "DetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox GetEditablePerson(long id);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IStammdatenService/GetEditablePerson", ReplyAction="http://tempuri.org/IStammdatenService/GetEditablePersonResponse")]
        System.IAsyncResult BeginGetEditablePerson(long id, System.AsyncCallback callback, object asyncState);
        
        Vallalia.Data.TransportBox EndGetEditablePerson(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStammdatenService/SearchPersonen", ReplyAction="http://tempuri.org/IStammdatenService/SearchPersonenResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IStammdatenService/SearchPersonenUnauthorizedAccess" +
            "DetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox SearchPersonen(string searchText, int maxResult, Vallalia.Data.TransportBox parameters);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IStammdatenService/SearchPersonen", ReplyAction="http://tempuri.org/IStammdatenService/SearchPersonenResponse")]
        System.IAsyncResult BeginSearchPersonen(string searchText, int maxResult, Vallalia.Data.TransportBox parameters, System.AsyncCallback callback, object asyncState);
        
        Vallalia.Data.TransportBox EndSearchPersonen(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStammdatenService/LoadSteuerschluessel", ReplyAction="http://tempuri.org/IStammdatenService/LoadSteuerschluesselResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IStammdatenService/LoadSteuerschluesselUnauthorizedAcces" +
            "sDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox LoadSteuerschluessel(long id);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IStammdatenService/LoadSteuerschluessel", ReplyAction="http://tempuri.org/IStammdatenService/LoadSteuerschluesselResponse")]
        System.IAsyncResult BeginLoadSteuerschluessel(long id, System.AsyncCallback callback, object asyncState);
        
        Vallalia.Data.TransportBox EndLoadSteuerschluessel(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStammdatenService/GetSteuerschluessels", ReplyAction="http://tempuri.org/IStammdatenService/GetSteuerschluesselsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IStammdatenService/GetSteuerschluesselsUnauthorizedA" +
            "ccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox GetSteuerschluessels(Vallalia.ArchivKennzeichnen archivKz);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IStammdatenService/GetSteuerschluessels", ReplyAction="http://tempuri.org/IStammdatenService/GetSteuerschluesselsResponse")]
        System.IAsyncResult BeginGetSteuerschluessels(Vallalia.ArchivKennzeichnen archivKz, System.AsyncCallback callback, object asyncState);
        
        Vallalia.Data.TransportBox EndGetSteuerschluessels(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStammdatenService/GetSteuerschluesselsForSelection", ReplyAction="http://tempuri.org/IStammdatenService/GetSteuerschluesselsForSelectionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IStammdatenService/GetSteuerschluesselsForSelectionUna" +
            "uthorizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox GetSteuerschluesselsForSelection(Vallalia.ArchivKennzeichnen archivKz, System.DateTime stichtag, long kontenplanId, bool onlyIsAllowedSts);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IStammdatenService/GetSteuerschluesselsForSelection", ReplyAction="http://tempuri.org/IStammdatenService/GetSteuerschluesselsForSelectionResponse")]
        System.IAsyncResult BeginGetSteuerschluesselsForSelection(Vallalia.ArchivKennzeichnen archivKz, System.DateTime stichtag, long kontenplanId, bool onlyIsAllowedSts, System.AsyncCallback callback, object asyncState);
        
        Vallalia.Data.TransportBox EndGetSteuerschluesselsForSelection(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IStammdatenService/SearchSteuerschluessels", ReplyAction="http://tempuri.org/IStammdatenService/SearchSteuerschluesselsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IStammdatenService/SearchSteuerschluesselsUnauthori" +
            "zedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox SearchSteuerschluessels(long kontenplanid, string searchText, int maxResult, Vallalia.Rechnungswesen.SteuerschluesselSearchParameters parameters);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IStammdatenService/SearchSteuerschluessels", ReplyAction="http://tempuri.org/IStammdatenService/SearchSteuerschluesselsResponse")]
        System.IAsyncResult BeginSearchSteuerschluessels(long kontenplanid, string searchText, int maxResult, Vallalia.Rechnungswesen.SteuerschluesselSearchParameters parameters, System.AsyncCallback callback, object asyncState);
        
        Vallalia.Data.TransportBox EndSearchSteuerschluessels(System.IAsyncResult result);
    }
}
