using System;
using System.CodeDom.Compiler;
using System.IO;
using System.ServiceModel;
using Vallalia.Lizenzen;

namespace Vallalia.Kanzlei.Web
{
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [ServiceContract(ConfigurationName = "Web.IWebSearchService")]
    public interface IWebSearchService
    {
        [OperationContract(Action = "http://tempuri.org/IOnlineService/RegisterSession", ReplyAction = "http://tempuri.org/IOnlineService/RegisterSessionResponse")]
        [FaultContract(typeof(UnauthorizedAccessDetails), Action = "http://tempuri.org/IOnlineService/RegisterSessionUnauthorizedAccessDetailsFault", Name = "UnauthorizedAccessDetails", Namespace = "http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        bool RegisterSession(Guid sessionId);

        [OperationContract(AsyncPattern = true, Action = "http://tempuri.org/IOnlineService/RegisterSession", ReplyAction = "http://tempuri.org/IOnlineService/RegisterSessionResponse")]
        IAsyncResult BeginRegisterSession(Guid sessionId, AsyncCallback callback, object asyncState);

        bool EndRegisterSession(IAsyncResult result);

        [OperationContract(IsOneWay = true, Action = "http://tempuri.org/IOnlineService/KeepAlive")]
        void KeepAlive(Guid sessionId);

        [OperationContract(IsOneWay = true, AsyncPattern = true, Action = "http://tempuri.org/IOnlineService/KeepAlive")]
        IAsyncResult BeginKeepAlive(Guid sessionId, AsyncCallback callback, object asyncState);

        void EndKeepAlive(IAsyncResult result);

        [OperationContract(IsOneWay = true, Action = "http://tempuri.org/IOnlineService/DestroySession")]
        void DestroySession(Guid sessionId);

        [OperationContract(IsOneWay = true, AsyncPattern = true, Action = "http://tempuri.org/IOnlineService/DestroySession")]
        IAsyncResult BeginDestroySession(Guid sessionId, AsyncCallback callback, object asyncState);

        void EndDestroySession(IAsyncResult result);

        [OperationContract(IsOneWay = true, Action = "http://tempuri.org/IOnlineService/Logout")]
        void Logout();

        [OperationContract(IsOneWay = true, AsyncPattern = true, Action = "http://tempuri.org/IOnlineService/Logout")]
        IAsyncResult BeginLogout(AsyncCallback callback, object asyncState);

        void EndLogout(IAsyncResult result);

        [OperationContract(Action = "http://tempuri.org/IOnlineService/CreateLock", ReplyAction = "http://tempuri.org/IOnlineService/CreateLockResponse")]
        [FaultContract(typeof(UnauthorizedAccessDetails), Action = "http://tempuri.org/IOnlineService/CreateLockUnauthorizedAccessDetailsFault", Name = "UnauthorizedAccessDetails", Namespace = "http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Tuple<bool, string> CreateLock(string fileName, string programName);

        [OperationContract(AsyncPattern = true, Action = "http://tempuri.org/IOnlineService/CreateLock", ReplyAction = "http://tempuri.org/IOnlineService/CreateLockResponse")]
        IAsyncResult BeginCreateLock(string fileName, string programName, AsyncCallback callback, object asyncState);

        Tuple<bool, string> EndCreateLock(IAsyncResult result);

        [OperationContract(IsOneWay = true, Action = "http://tempuri.org/IOnlineService/RemoveLock")]
        void RemoveLock(string fileName);

        [OperationContract(IsOneWay = true, AsyncPattern = true, Action = "http://tempuri.org/IOnlineService/RemoveLock")]
        IAsyncResult BeginRemoveLock(string fileName, AsyncCallback callback, object asyncState);

        void EndRemoveLock(IAsyncResult result);

        [OperationContract(Action = "http://tempuri.org/IOnlineService/GetLizenzen", ReplyAction = "http://tempuri.org/IOnlineService/GetLizenzenResponse")]
        UserLizenzCollection GetLizenzen();

        [OperationContract(AsyncPattern = true, Action = "http://tempuri.org/IOnlineService/GetLizenzen", ReplyAction = "http://tempuri.org/IOnlineService/GetLizenzenResponse")]
        IAsyncResult BeginGetLizenzen(AsyncCallback callback, object asyncState);

        UserLizenzCollection EndGetLizenzen(IAsyncResult result);

        [OperationContract(Action = "http://tempuri.org/IWebSearchService/Hello", ReplyAction = "http://tempuri.org/IWebSearchService/HelloResponse")]
        int Hello();

        [OperationContract(AsyncPattern = true, Action = "http://tempuri.org/IWebSearchService/Hello", ReplyAction = "http://tempuri.org/IWebSearchService/HelloResponse")]
        IAsyncResult BeginHello(AsyncCallback callback, object asyncState);

        int EndHello(IAsyncResult result);

        [OperationContract(Action = "http://tempuri.org/IWebSearchService/Find", ReplyAction = "http://tempuri.org/IWebSearchService/FindResponse")]
        string[][] Find(string name, string inhalt);

        [OperationContract(AsyncPattern = true, Action = "http://tempuri.org/IWebSearchService/Find", ReplyAction = "http://tempuri.org/IWebSearchService/FindResponse")]
        IAsyncResult BeginFind(string name, string inhalt, AsyncCallback callback, object asyncState);

        string[][] EndFind(IAsyncResult result);

        [OperationContract(Action = "http://tempuri.org/IWebSearchService/Search", ReplyAction = "http://tempuri.org/IWebSearchService/SearchResponse")]
        [FaultContract(typeof(SyntaxErrorDetail), Action = "http://tempuri.org/IWebSearchService/SearchSyntaxErrorDetailFault", Name = "SyntaxErrorDetail", Namespace = "http://schemas.datacontract.org/2004/07/Vallalia.Web")]
        SearchResult[] Search(string name, string inhalt, long[] mandantIds);

        [OperationContract(AsyncPattern = true, Action = "http://tempuri.org/IWebSearchService/Search", ReplyAction = "http://tempuri.org/IWebSearchService/SearchResponse")]
        IAsyncResult BeginSearch(string name, string inhalt, long[] mandantIds, AsyncCallback callback, object asyncState);

        SearchResult[] EndSearch(IAsyncResult result);

        [OperationContract(Action = "http://tempuri.org/IWebSearchService/GetDocContent", ReplyAction = "http://tempuri.org/IWebSearchService/GetDocContentResponse")]
        [FaultContract(typeof(string), Action = "http://tempuri.org/IWebSearchService/GetDocContentStringFault", Name = "string", Namespace = "http://schemas.microsoft.com/2003/10/Serialization/")]
        Stream GetDocContent(int resultId);

        [OperationContract(AsyncPattern = true, Action = "http://tempuri.org/IWebSearchService/GetDocContent", ReplyAction = "http://tempuri.org/IWebSearchService/GetDocContentResponse")]
        IAsyncResult BeginGetDocContent(int resultId, AsyncCallback callback, object asyncState);

        Stream EndGetDocContent(IAsyncResult result);

        [OperationContract(Action = "http://tempuri.org/IWebSearchService/GetAllowedMandanten", ReplyAction = "http://tempuri.org/IWebSearchService/GetAllowedMandantenResponse")]
        WebMandant[] GetAllowedMandanten();

        [OperationContract(AsyncPattern = true, Action = "http://tempuri.org/IWebSearchService/GetAllowedMandanten", ReplyAction = "http://tempuri.org/IWebSearchService/GetAllowedMandantenResponse")]
        IAsyncResult BeginGetAllowedMandanten(AsyncCallback callback, object asyncState);

        WebMandant[] EndGetAllowedMandanten(IAsyncResult result);
    }
}
