/*
 * Declares the WCF service contract that client programs use to reach the backend's sessions, file
 * locks, licenses and documents. Each operation appears twice: once as a blocking call, and once
 * as a Begin/End pair for the asynchronous pattern. Both forms share one SOAP action, so they put
 * the same message on the wire. Documents travel as TransportBox values, and raw document content
 * travels as a Stream. The ConfigurationName must match the contract name of the client endpoint
 * in the configuration, or the client cannot bind to an endpoint.
 */
namespace Vallalia.Data.Online.WebDocument
{
    /// <summary>
    /// Das Interface, über das die Client-Programme auf die Dokumente des Backends zugreifen können
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ServiceModel.ServiceContractAttribute(ConfigurationName="WebDocument.IDocumentService")]
    public interface IDocumentService
    {
        /// <summary>
        /// RegisterSession returns a bool from the service. On an authorization failure the service
        /// can instead send an UnauthorizedAccessDetails fault, which reaches the client as a typed
        /// FaultException. The action names the IOnlineService contract, so the server must
        /// dispatch that exact action, and editing the string breaks the match.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOnlineService/RegisterSession", ReplyAction="http://tempuri.org/IOnlineService/RegisterSessionResponse")]
        [global::System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IOnlineService/RegisterSessionUnauthorizedAccessDetailsF" +
            "ault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        bool RegisterSession(global::System.Guid sessionId);
        
        /// <summary>
        /// The asynchronous form reuses the same action and reply action as the blocking call, so
        /// the server cannot tell the two apart. The asyncState object comes back through
        /// IAsyncResult.AsyncState in the callback.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IOnlineService/RegisterSession", ReplyAction="http://tempuri.org/IOnlineService/RegisterSessionResponse")]
        global::System.IAsyncResult BeginRegisterSession(global::System.Guid sessionId, global::System.AsyncCallback callback, object asyncState);
        
        /// <summary>
        /// End methods carry no attribute because WCF pairs them with their Begin method by name.
        /// Call this once with the IAsyncResult returned by BeginRegisterSession. The return value,
        /// or any fault, surfaces here and not in Begin.
        /// </summary>
        bool EndRegisterSession(global::System.IAsyncResult result);
        
        /// <summary>
        /// This call is one-way: the client sends the message and does not wait for a reply. It
        /// learns nothing back from the server, and no fault can be declared or received for it.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IOnlineService/KeepAlive")]
        void KeepAlive(global::System.Guid sessionId);
        
        /// <summary>
        /// A one-way Begin/End pair has no reply to read, so EndKeepAlive returns void and only
        /// completes the send.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(IsOneWay=true, AsyncPattern=true, Action="http://tempuri.org/IOnlineService/KeepAlive")]
        global::System.IAsyncResult BeginKeepAlive(global::System.Guid sessionId, global::System.AsyncCallback callback, object asyncState);
        
        void EndKeepAlive(global::System.IAsyncResult result);
        
        /// <summary>
        /// Also one-way, like KeepAlive, Logout and RemoveLock, so a failure on the server side is
        /// not reported to the caller.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IOnlineService/DestroySession")]
        void DestroySession(global::System.Guid sessionId);
        
        [global::System.ServiceModel.OperationContractAttribute(IsOneWay=true, AsyncPattern=true, Action="http://tempuri.org/IOnlineService/DestroySession")]
        global::System.IAsyncResult BeginDestroySession(global::System.Guid sessionId, global::System.AsyncCallback callback, object asyncState);
        
        void EndDestroySession(global::System.IAsyncResult result);
        
        /// <summary>
        /// Unlike the session operations, Logout takes no argument at all. It is one-way and
        /// declares no fault.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IOnlineService/Logout")]
        void Logout();
        
        [global::System.ServiceModel.OperationContractAttribute(IsOneWay=true, AsyncPattern=true, Action="http://tempuri.org/IOnlineService/Logout")]
        global::System.IAsyncResult BeginLogout(global::System.AsyncCallback callback, object asyncState);
        
        void EndLogout(global::System.IAsyncResult result);
        
        /// <summary>
        /// CreateLock is two-way and returns a Tuple of bool and string as sent by the server. It
        /// declares the same UnauthorizedAccessDetails fault as RegisterSession. fileName and
        /// programName travel as named message elements, so renaming a parameter changes the
        /// message.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOnlineService/CreateLock", ReplyAction="http://tempuri.org/IOnlineService/CreateLockResponse")]
        [global::System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IOnlineService/CreateLockUnauthorizedAccessDetailsFault" +
            "", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        global::System.Tuple<bool, string> CreateLock(string fileName, string programName);
        
        [global::System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IOnlineService/CreateLock", ReplyAction="http://tempuri.org/IOnlineService/CreateLockResponse")]
        global::System.IAsyncResult BeginCreateLock(string fileName, string programName, global::System.AsyncCallback callback, object asyncState);
        
        global::System.Tuple<bool, string> EndCreateLock(global::System.IAsyncResult result);
        
        /// <summary>
        /// RemoveLock is one-way, so unlike CreateLock the caller gets neither a result nor a fault
        /// back.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IOnlineService/RemoveLock")]
        void RemoveLock(string fileName);
        
        [global::System.ServiceModel.OperationContractAttribute(IsOneWay=true, AsyncPattern=true, Action="http://tempuri.org/IOnlineService/RemoveLock")]
        global::System.IAsyncResult BeginRemoveLock(string fileName, global::System.AsyncCallback callback, object asyncState);
        
        void EndRemoveLock(global::System.IAsyncResult result);
        
        /// <summary>
        /// GetLizenzen declares no fault contract, so no typed UnauthorizedAccessDetails fault is
        /// expected from it, and it returns a UserLizenzCollection.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOnlineService/GetLizenzen", ReplyAction="http://tempuri.org/IOnlineService/GetLizenzenResponse")]
        Vallalia.Lizenzen.UserLizenzCollection GetLizenzen();
        
        [global::System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IOnlineService/GetLizenzen", ReplyAction="http://tempuri.org/IOnlineService/GetLizenzenResponse")]
        global::System.IAsyncResult BeginGetLizenzen(global::System.AsyncCallback callback, object asyncState);
        
        Vallalia.Lizenzen.UserLizenzCollection EndGetLizenzen(global::System.IAsyncResult result);

        /// <summary>
        /// From here on the actions belong to IDocumentService. LoadDokument fetches a document by
        /// its id and returns it wrapped in a TransportBox, or raises the declared
        /// UnauthorizedAccessDetails fault.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDocumentService/LoadDokument", ReplyAction="http://tempuri.org/IDocumentService/LoadDokumentResponse")]
        [global::System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IDocumentService/LoadDokumentUnauthorizedAccessDetailsFau" +
            "lt", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox LoadDokument(long dokumentId);
        
        [global::System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IDocumentService/LoadDokument", ReplyAction="http://tempuri.org/IDocumentService/LoadDokumentResponse")]
        global::System.IAsyncResult BeginLoadDokument(long dokumentId, global::System.AsyncCallback callback, object asyncState);
        
        Vallalia.Data.TransportBox EndLoadDokument(global::System.IAsyncResult result);
        
        /// <summary>
        /// Same result type as LoadDokument, but with mandantId sent first. The Begin form mirrors
        /// this parameter order with callback and asyncState appended, so the two signatures must
        /// change together.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDocumentService/LoadDokumentChecked", ReplyAction="http://tempuri.org/IDocumentService/LoadDokumentCheckedResponse")]
        [global::System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IDocumentService/LoadDokumentCheckedUnauthorizedAccessDet" +
            "ailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox LoadDokumentChecked(long mandantId, long dokumentId);
        
        [global::System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IDocumentService/LoadDokumentChecked", ReplyAction="http://tempuri.org/IDocumentService/LoadDokumentCheckedResponse")]
        global::System.IAsyncResult BeginLoadDokumentChecked(long mandantId, long dokumentId, global::System.AsyncCallback callback, object asyncState);
        
        Vallalia.Data.TransportBox EndLoadDokumentChecked(global::System.IAsyncResult result);

        /// <summary>
        /// The content comes back as a Stream instead of a TransportBox. Whether it is buffered or
        /// streamed depends on the binding's transfer mode. The caller owns the returned stream and
        /// should dispose it after reading.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDocumentService/LoadDokumentContent", ReplyAction="http://tempuri.org/IDocumentService/LoadDokumentContentResponse")]
        [global::System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IDocumentService/LoadDokumentContentUnauthorizedAccessDet" +
            "ailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        global::System.IO.Stream LoadDokumentContent(long dokumentId);
        
        [global::System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IDocumentService/LoadDokumentContent", ReplyAction="http://tempuri.org/IDocumentService/LoadDokumentContentResponse")]
        global::System.IAsyncResult BeginLoadDokumentContent(long dokumentId, global::System.AsyncCallback callback, object asyncState);
        
        /// <summary>
        /// The Stream returned here is the same reply the blocking call would give, so the caller
        /// must read and dispose it in the same way.
        /// </summary>
        global::System.IO.Stream EndLoadDokumentContent(global::System.IAsyncResult result);
        
        /// <summary>
        /// This is the Checked counterpart of LoadDokumentContent. It takes mandantId before
        /// dokumentId, in the same order as LoadDokumentChecked.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDocumentService/LoadDokumentContentChecked", ReplyAction="http://tempuri.org/IDocumentService/LoadDokumentContentCheckedResponse")]
        [global::System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IDocumentService/LoadDokumentContentCheckedUnauthorized" +
            "AccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        global::System.IO.Stream LoadDokumentContentChecked(long mandantId, long dokumentId);
        
        [global::System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IDocumentService/LoadDokumentContentChecked", ReplyAction="http://tempuri.org/IDocumentService/LoadDokumentContentCheckedResponse")]
        global::System.IAsyncResult BeginLoadDokumentContentChecked(long mandantId, long dokumentId, global::System.AsyncCallback callback, object asyncState);
        
        global::System.IO.Stream EndLoadDokumentContentChecked(global::System.IAsyncResult result);
        
        /// <summary>
        /// CreateDokument sends ten values, with the document itself last as a TransportBox, and
        /// returns a TransportBox. Arguments are matched by position in the Begin method and by
        /// name in the message. Any added or reordered parameter must therefore appear in the
        /// blocking and Begin forms alike.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDocumentService/CreateDokument", ReplyAction="http://tempuri.org/IDocumentService/CreateDokumentResponse")]
        [global::System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IDocumentService/CreateDokumentUnauthorizedAccessDetail" +
            "sFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox CreateDokument(string fileName, System.Guid guid, System.DateTime lastWriteTime, Vallalia.DokumentHerkunft dokumentHerkunft, long personId, long mandantId, long fachbereichId, string bezeichnung, bool readOnly, Vallalia.Data.TransportBox dokument);
        
        [global::System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IDocumentService/CreateDokument", ReplyAction="http://tempuri.org/IDocumentService/CreateDokumentResponse")]
        global::System.IAsyncResult BeginCreateDokument(string fileName, System.Guid guid, System.DateTime lastWriteTime, Vallalia.DokumentHerkunft dokumentHerkunft, long personId, long mandantId, long fachbereichId, string bezeichnung, bool readOnly, Vallalia.Data.TransportBox dokument, global::System.AsyncCallback callback, object asyncState);
        
        Vallalia.Data.TransportBox EndCreateDokument(global::System.IAsyncResult result);
        
        /// <summary>
        /// The Checked form takes two mandant ids. mandantId comes first, like in the other Checked
        /// operations, and dokumentMandantId sits among the document fields. It also adds
        /// wirtschaftsjahrId, which CreateDokument lacks, for twelve arguments in all.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDocumentService/CreateDokumentChecked", ReplyAction="http://tempuri.org/IDocumentService/CreateDokumentCheckedResponse")]
        [global::System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IDocumentService/CreateDokumentCheckedUnauthorizedAcce" +
            "ssDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox CreateDokumentChecked(long mandantId, string fileName, System.Guid guid, System.DateTime lastWriteTime, Vallalia.DokumentHerkunft dokumentHerkunft, long personId, long dokumentMandantId, long wirtschaftsjahrId, long fachbereichId, string bezeichnung, bool readOnly, Vallalia.Data.TransportBox dokument);
        
        [global::System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IDocumentService/CreateDokumentChecked", ReplyAction="http://tempuri.org/IDocumentService/CreateDokumentCheckedResponse")]
        global::System.IAsyncResult BeginCreateDokumentChecked(long mandantId, string fileName, System.Guid guid, System.DateTime lastWriteTime, Vallalia.DokumentHerkunft dokumentHerkunft, long personId, long dokumentMandantId, long wirtschaftsjahrId, long fachbereichId, string bezeichnung, bool readOnly, Vallalia.Data.TransportBox dokument, global::System.AsyncCallback callback, object asyncState);
        
        Vallalia.Data.TransportBox EndCreateDokumentChecked(global::System.IAsyncResult result);
        
        /// <summary>
        /// CreateMandantDokument takes the content right after mandantId, plus one
        /// wirtschaftsjahrId. It has no Guid, person or fachbereich argument, so it cannot be
        /// routed through CreateDokument without those values.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDocumentService/CreateMandantDokument", ReplyAction="http://tempuri.org/IDocumentService/CreateMandantDokumentResponse")]
        [global::System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IDocumentService/CreateMandantDokumentUnauthorizedAcc" +
            "essDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox CreateMandantDokument(long mandantId, Vallalia.Data.TransportBox fileContent, string filename, System.DateTime dateiDatum, Vallalia.DokumentHerkunft herkunft, string dateiBezeichnung, bool readOnly, long wirtschaftsjahrId);
        
        [global::System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IDocumentService/CreateMandantDokument", ReplyAction="http://tempuri.org/IDocumentService/CreateMandantDokumentResponse")]
        global::System.IAsyncResult BeginCreateMandantDokument(long mandantId, Vallalia.Data.TransportBox fileContent, string filename, System.DateTime dateiDatum, Vallalia.DokumentHerkunft herkunft, string dateiBezeichnung, bool readOnly, long wirtschaftsjahrId, global::System.AsyncCallback callback, object asyncState);
        
        Vallalia.Data.TransportBox EndCreateMandantDokument(global::System.IAsyncResult result);
        
        /// <summary>
        /// LoadMandantDokumente sends wirtschaftsjahrIds and herkuenfte as serialized arrays and
        /// passes doksOhneWj and loadDokument as plain flags. The result comes back in a single
        /// TransportBox, and an authorization failure arrives as the declared
        /// UnauthorizedAccessDetails fault.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDocumentService/LoadMandantDokumente", ReplyAction="http://tempuri.org/IDocumentService/LoadMandantDokumenteResponse")]
        [global::System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IDocumentService/LoadMandantDokumenteUnauthorizedAccessD" +
            "etailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        Vallalia.Data.TransportBox LoadMandantDokumente(long mandantId, long[] wirtschaftsjahrIds, bool doksOhneWj, Vallalia.DokumentHerkunft[] herkuenfte, bool loadDokument);
        
        [global::System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IDocumentService/LoadMandantDokumente", ReplyAction="http://tempuri.org/IDocumentService/LoadMandantDokumenteResponse")]
        global::System.IAsyncResult BeginLoadMandantDokumente(long mandantId, long[] wirtschaftsjahrIds, bool doksOhneWj, Vallalia.DokumentHerkunft[] herkuenfte, bool loadDokument, global::System.AsyncCallback callback, object asyncState);
        
        /// <summary>
        /// Like every End method in this contract, it returns the result of, or raises the fault
        /// from, the call started by the matching Begin method.
        /// </summary>
        Vallalia.Data.TransportBox EndLoadMandantDokumente(global::System.IAsyncResult result);
    }
}
