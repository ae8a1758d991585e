namespace Vallalia.Data.Online.WebOpos {
    /// <summary>
    /// OPOS Cross-Client Service.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="WebOpos.IOposService")]
    public interface IOposService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOnlineService/RegisterSession", ReplyAction="http://tempuri.org/IOnlineService/RegisterSessionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IOnlineService/RegisterSessionUnauthorizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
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
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOposService/CountOposBuchungen", ReplyAction="http://tempuri.org/IOposService/CountOposBuchungenResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IOposService/CountOposBuchungenUnauthorizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.ServiceModel.OperationCanceledDetail), Action="http://tempuri.org/IOposService/CountOposBuchungenOperationCanceledDetailFault", Name="OperationCanceledDetail", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.ServiceModel")]
        int CountOposBuchungen(long mandantid, long kontoid, string belegnummer, System.DateTime belegdatum, bool belegdatumDifferent);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOposService/LoadOposBelegByKontenIds", ReplyAction="http://tempuri.org/IOposService/LoadOposBelegByKontenIdsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IOposService/LoadOposBelegByKontenIdsUnauthorizedAccessDetailsFault" +
            "", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.ServiceModel.OperationCanceledDetail), Action="http://tempuri.org/IOposService/LoadOposBelegByKontenIdsOperationCanceledDetailFa" +
            "ult", Name="OperationCanceledDetail", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.ServiceModel")]
        Vallalia.Data.TransportBox LoadOposBelegByKontenIds(long mandantId, Vallalia.Data.TransportBox kontenIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOposService/LoadOposKontoSumByKontenIds", ReplyAction="http://tempuri.org/IOposService/LoadOposKontoSumByKontenIdsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IOposService/LoadOposKontoSumByKontenIdsUnauthorizedAccessDetailsFa" +
            "ult", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.ServiceModel.OperationCanceledDetail), Action="http://tempuri.org/IOposService/LoadOposKontoSumByKontenIdsOperationCanceledDetailFau" +
            "lt", Name="OperationCanceledDetail", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.ServiceModel")]
        Vallalia.Data.TransportBox LoadOposKontoSumByKontenIds(long mandantId, Vallalia.KontenTypen? kontentyp, System.DateTime stichtag, Vallalia.Data.TransportBox ktoIdsWithBelege, bool onlyOffen, long kontenplanId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOposService/SaveMahnungSelection", ReplyAction="http://tempuri.org/IOposService/SaveMahnungSelectionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IOposService/SaveMahnungSelectionUnauthorizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.ServiceModel.OperationCanceledDetail), Action="http://tempuri.org/IOposService/SaveMahnungSelectionOperationCanceledDetailFault", Name="OperationCanceledDetail", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.ServiceModel")]
        void SaveMahnungSelection(long mandantId, Vallalia.Data.TransportBox oposBelegId, bool isSaldoBestaetigung);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOposService/LoadMahnungSelection", ReplyAction="http://tempuri.org/IOposService/LoadMahnungSelectionResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IOposService/LoadMahnungSelectionUnauthorizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.ServiceModel.OperationCanceledDetail), Action="http://tempuri.org/IOposService/LoadMahnungSelectionOperationCanceledDetailFault" +
            "", Name="OperationCanceledDetail", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.ServiceModel")]
        Vallalia.Data.TransportBox LoadMahnungSelection(long mandantId, bool isSaldoBestaetigung);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOposService/SaveMahnungConfig", ReplyAction="http://tempuri.org/IOposService/SaveMahnungConfigResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IOposService/SaveMahnungConfigUnauthorizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.ServiceModel.OperationCanceledDetail), Action="http://tempuri.org/IOposService/SaveMahnungConfigOperationCanceledDetailFault", Name="OperationCanceledDetail", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.ServiceModel")]
        void SaveMahnungConfig(long mandantId, string abschnitt, string schluessel, string value);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOposService/LoadMahnungConfig", ReplyAction="http://tempuri.org/IOposService/LoadMahnungConfigResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IOposService/LoadMahnungConfigUnauthorizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.ServiceModel.OperationCanceledDetail), Action="http://tempuri.org/IOposService/LoadMahnungConfigOperationCanceledDetailFault", Name="OperationCanceledDetail", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.ServiceModel")]
        string LoadMahnungConfig(long mandantId, string abschnitt, string schluessel, string defaultValue);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOposService/LoadMahnParameter", ReplyAction="http://tempuri.org/IOposService/LoadMahnParameterResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IOposService/LoadMahnParameterUnauthorizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.ServiceModel.OperationCanceledDetail), Action="http://tempuri.org/IOposService/LoadMahnParameterOperationCanceledDetailFault", Name="OperationCanceledDetail", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.ServiceModel")]
        Vallalia.Data.TransportBox LoadMahnParameter(long mandantId, bool createIfNotExists);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOposService/SaveMahnParameter", ReplyAction="http://tempuri.org/IOposService/SaveMahnParameterResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IOposService/SaveMahnParameterUnauthorizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.ServiceModel.OperationCanceledDetail), Action="http://tempuri.org/IOposService/SaveMahnParameterOperationCanceledDetailFault", Name="OperationCanceledDetail", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.ServiceModel")]
        Vallalia.Data.TransportBox SaveMahnParameter(Vallalia.Data.TransportBox mahnParameter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOposService/LoadMahnungenByKontenIds", ReplyAction="http://tempuri.org/IOposService/LoadMahnungenByKontenIdsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IOposService/LoadMahnungenByKontenIdsUnauthorizedAccessDetails" +
            "Fault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.ServiceModel.OperationCanceledDetail), Action="http://tempuri.org/IOposService/LoadMahnungenByKontenIdsOperationCanceledDetailF" +
            "ault", Name="OperationCanceledDetail", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.ServiceModel")]
        Vallalia.Data.TransportBox LoadMahnungenByKontenIds(Vallalia.Data.TransportBox parameter, System.DateTime stichtag, Vallalia.Data.TransportBox ktoIdsWithBelege, string kontoVon, string kontoBis, string kontoSelektion);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOposService/LoadMahnungsdrucke", ReplyAction="http://tempuri.org/IOposService/LoadMahnungsdruckeResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IOposService/LoadMahnungsdruckeUnauthorizedAccessDetailsFault" +
            "", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.ServiceModel.OperationCanceledDetail), Action="http://tempuri.org/IOposService/LoadMahnungsdruckeOperationCanceledDetailFault", Name="OperationCanceledDetail", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.ServiceModel")]
        Vallalia.Data.TransportBox LoadMahnungsdrucke(long mandantId, Vallalia.Data.TransportBox kontenIds, string kontoVon, string kontoBis, string kontoSelektion);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOposService/SaveMahnungsdrucke", ReplyAction="http://tempuri.org/IOposService/SaveMahnungsdruckeResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IOposService/SaveMahnungsdruckeUnauthorizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.ServiceModel.OperationCanceledDetail), Action="http://tempuri.org/IOposService/SaveMahnungsdruckeOperationCanceledDetailFault", Name="OperationCanceledDetail", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.ServiceModel")]
        Vallalia.Data.TransportBox SaveMahnungsdrucke(Vallalia.Data.TransportBox belegeWithDokId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOposService/ResetMahnungsdrucke", ReplyAction="http://tempuri.org/IOposService/ResetMahnungsdruckeResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IOposService/ResetMahnungsdruckeUnauthorizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.ServiceModel.OperationCanceledDetail), Action="http://tempuri.org/IOposService/ResetMahnungsdruckeOperationCanceledDetailFault", Name="OperationCanceledDetail", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.ServiceModel")]
        void ResetMahnungsdrucke(long mandantId, Vallalia.Data.TransportBox drucke);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOposService/CalculateMahnbrief", ReplyAction="http://tempuri.org/IOposService/CalculateMahnbriefResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IOposService/CalculateMahnbriefUnauthorizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.ServiceModel.OperationCanceledDetail), Action="http://tempuri.org/IOposService/CalculateMahnbriefOperationCanceledDetailFault", Name="OperationCanceledDetail", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.ServiceModel")]
        System.IO.Stream CalculateMahnbrief(Vallalia.Data.TransportBox mahnParameter, Vallalia.Data.TransportBox konto, System.DateTime stichtag, System.DateTime beruecksichtigtBis, System.DateTime zahlbarBis, long vorlageId, int? mahnstufe);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOposService/CalculateSaldenbrief", ReplyAction="http://tempuri.org/IOposService/CalculateSaldenbriefResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IOposService/CalculateSaldenbriefUnauthorizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.ServiceModel.OperationCanceledDetail), Action="http://tempuri.org/IOposService/CalculateSaldenbriefOperationCanceledDetailFault", Name="OperationCanceledDetail", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.ServiceModel")]
        System.IO.Stream CalculateSaldenbrief(Vallalia.Data.TransportBox mahnParameter, Vallalia.Data.TransportBox konto, System.DateTime stichtag, long vorlageId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOposService/GetClearings", ReplyAction="http://tempuri.org/IOposService/GetClearingsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IOposService/GetClearingsUnauthorizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.ServiceModel.OperationCanceledDetail), Action="http://tempuri.org/IOposService/GetClearingsOperationCanceledDetailFault", Name="OperationCanceledDetail", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.ServiceModel")]
        Vallalia.Data.TransportBox GetClearings(long mandantId, System.Nullable<System.DateTime> from, System.Nullable<System.DateTime> to);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOposService/GetTransactionsByClearingId", ReplyAction="http://tempuri.org/IOposService/GetTransactionsByClearingIdResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IOposService/GetTransactionsByClearingIdUnauthorizedAccessDetailsF" +
            "ault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.ServiceModel.OperationCanceledDetail), Action="http://tempuri.org/IOposService/GetTransactionsByClearingIdOperationCanceledDetailFa" +
            "ult", Name="OperationCanceledDetail", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.ServiceModel")]
        Vallalia.Data.TransportBox GetTransactionsByClearingId(long clearingBankId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOposService/GetOpos", ReplyAction="http://tempuri.org/IOposService/GetOposResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IOposService/GetOposUnauthorizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.ServiceModel.OperationCanceledDetail), Action="http://tempuri.org/IOposService/GetOposOperationCanceledDetailFault", Name="OperationCanceledDetail", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.ServiceModel")]
        Vallalia.Data.TransportBox GetOpos(long mandantId, Vallalia.Data.Rechnungswesen.Models.OposListType type, Vallalia.Rechnungswesen.OposPaymentState paymentState);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOposService/GetOposByKonto", ReplyAction="http://tempuri.org/IOposService/GetOposByKontoResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IOposService/GetOposByKontoUnauthorizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.ServiceModel.OperationCanceledDetail), Action="http://tempuri.org/IOposService/GetOposByKontoOperationCanceledDetailFault", Name="OperationCanceledDetail", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.ServiceModel")]
        Vallalia.Data.TransportBox GetOposByKonto(long mandantId, long kontoId, Vallalia.Data.TransportBox buchungIds, Vallalia.Rechnungswesen.OposPaymentState paymentState);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOposService/GetOposForPayment", ReplyAction="http://tempuri.org/IOposService/GetOposForPaymentResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IOposService/GetOposForPaymentUnauthorizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.ServiceModel.OperationCanceledDetail), Action="http://tempuri.org/IOposService/GetOposForPaymentOperationCanceledDetailFault", Name="OperationCanceledDetail", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.ServiceModel")]
        Vallalia.Data.TransportBox GetOposForPayment(long mandantId, Vallalia.Fibu.Payments.Sepa.SepaPaymentType paymentType, System.DateTime stichtag, Vallalia.Data.Rechnungswesen.Models.OposFilterModel filter);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOposService/GetOposBelegSteuerInfo", ReplyAction="http://tempuri.org/IOposService/GetOposBelegSteuerInfoResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IOposService/GetOposBelegSteuerInfoUnauthorizedAccessDetailsFau" +
            "lt", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.ServiceModel.OperationCanceledDetail), Action="http://tempuri.org/IOposService/GetOposBelegSteuerInfoOperationCanceledDetailFault" +
            "", Name="OperationCanceledDetail", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.ServiceModel")]
        Vallalia.Data.TransportBox GetOposBelegSteuerInfo(long[] zahlungsplanIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOposService/GetBankAccounts", ReplyAction="http://tempuri.org/IOposService/GetBankAccountsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IOposService/GetBankAccountsUnauthorizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.ServiceModel.OperationCanceledDetail), Action="http://tempuri.org/IOposService/GetBankAccountsOperationCanceledDetailFault", Name="OperationCanceledDetail", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.ServiceModel")]
        Vallalia.Data.TransportBox GetBankAccounts(long mandantId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOposService/GetSteuerschluessel", ReplyAction="http://tempuri.org/IOposService/GetSteuerschluesselResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IOposService/GetSteuerschluesselUnauthorizedAccessDetailsF" +
            "ault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.ServiceModel.OperationCanceledDetail), Action="http://tempuri.org/IOposService/GetSteuerschluesselOperationCanceledDetailFaul" +
            "t", Name="OperationCanceledDetail", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.ServiceModel")]
        Vallalia.Data.TransportBox GetSteuerschluessel(long mandantId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOposService/GetDetailedOposBookings", ReplyAction="http://tempuri.org/IOposService/GetDetailedOposBookingsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IOposService/GetDetailedOposBookingsUnauthorizedAccessDetai" +
            "lsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.ServiceModel.OperationCanceledDetail), Action="http://tempuri.org/IOposService/GetDetailedOposBookingsOperationCanceledDetailF" +
            "ault", Name="OperationCanceledDetail", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.ServiceModel")]
        Vallalia.Data.TransportBox GetDetailedOposBookings(long mandantId, long kontoId, string oposBelegNumber, bool loadDocuments);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOposService/GetDetailedExportOposBookings", ReplyAction="http://tempuri.org/IOposService/GetDetailedExportOposBookingsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IOposService/GetDetailedExportOposBookingsUnauthorizedAcces" +
            "sDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.ServiceModel.OperationCanceledDetail), Action="http://tempuri.org/IOposService/GetDetailedExportOposBookingsOperationCancele" +
            "dDetailFault", Name="OperationCanceledDetail", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.ServiceModel")]
        Vallalia.Data.TransportBox GetDetailedExportOposBookings(long mandantId, long[] zahlungsplanIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOposService/SaveClearing", ReplyAction="http://tempuri.org/IOposService/SaveClearingResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IOposService/SaveClearingUnauthorizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.ServiceModel.OperationCanceledDetail), Action="http://tempuri.org/IOposService/SaveClearingOperationCanceledDetailFault", Name="OperationCanceledDetail", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.ServiceModel")]
        Vallalia.Data.TransportBox SaveClearing(Vallalia.Data.TransportBox clearings);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOposService/SaveOposBookings", ReplyAction="http://tempuri.org/IOposService/SaveOposBookingsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IOposService/SaveOposBookingsUnauthorizedAccessDetailsFault" +
            "", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.ServiceModel.OperationCanceledDetail), Action="http://tempuri.org/IOposService/SaveOposBookingsOperationCanceledDetailFault", Name="OperationCanceledDetail", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.ServiceModel")]
        Vallalia.Data.TransportBox SaveOposBookings(Vallalia.Data.TransportBox bookings);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOposService/GetOposBelegBookingSummary", ReplyAction="http://tempuri.org/IOposService/GetOposBelegBookingSummaryResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IOposService/GetOposBelegBookingSummaryUnauthorizedAccessD" +
            "etailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.ServiceModel.OperationCanceledDetail), Action="http://tempuri.org/IOposService/GetOposBelegBookingSummaryOperationCanceled" +
            "DetailFault", Name="OperationCanceledDetail", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.ServiceModel")]
        Vallalia.Data.TransportBox GetOposBelegBookingSummary(long mandantId, long[] oposBelegIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOposService/GetZahlungsbelege", ReplyAction="http://tempuri.org/IOposService/GetZahlungsbelegeResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IOposService/GetZahlungsbelegeUnauthorizedAccessDetailsFault" +
            "", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.ServiceModel.OperationCanceledDetail), Action="http://tempuri.org/IOposService/GetZahlungsbelegeOperationCanceledDetailFault", Name="OperationCanceledDetail", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.ServiceModel")]
        Vallalia.Data.TransportBox GetZahlungsbelege(long mandantId, long kontenplanId, Vallalia.Rechnungswesen.ZahlungsbelegSearchParameters parameters);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOposService/GetBeleg", ReplyAction="http://tempuri.org/IOposService/GetBelegResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IOposService/GetBelegUnauthorizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.ServiceModel.OperationCanceledDetail), Action="http://tempuri.org/IOposService/GetBelegOperationCanceledDetailFault", Name="OperationCanceledDetail", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.ServiceModel")]
        Vallalia.Data.TransportBox GetBeleg(long id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOposService/GetZahlungsplan", ReplyAction="http://tempuri.org/IOposService/GetZahlungsplanResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IOposService/GetZahlungsplanUnauthorizedAccessDetailsFau" +
            "lt", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.ServiceModel.OperationCanceledDetail), Action="http://tempuri.org/IOposService/GetZahlungsplanOperationCanceledDetailFaul" +
            "t", Name="OperationCanceledDetail", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.ServiceModel")]
        Vallalia.Data.TransportBox GetZahlungsplan(long id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOposService/SaveBeleg", ReplyAction="http://tempuri.org/IOposService/SaveBelegResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IOposService/SaveBelegUnauthorizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.ServiceModel.OperationCanceledDetail), Action="http://tempuri.org/IOposService/SaveBelegOperationCanceledDetailFault", Name="OperationCanceledDetail", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.ServiceModel")]
        Vallalia.Data.TransportBox SaveBeleg(Vallalia.Data.TransportBox beleg);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOposService/SaveZahlungsplan", ReplyAction="http://tempuri.org/IOposService/SaveZahlungsplanResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IOposService/SaveZahlungsplanUnauthorizedAccessDetails" +
            "Fault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.ServiceModel.OperationCanceledDetail), Action="http://tempuri.org/IOposService/SaveZahlungsplanOperationCanceledDetailFault" +
            "", Name="OperationCanceledDetail", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.ServiceModel")]
        Vallalia.Data.TransportBox SaveZahlungsplan(Vallalia.Data.TransportBox plan);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOposService/ExistsOposBelegnummer", ReplyAction="http://tempuri.org/IOposService/ExistsOposBelegnummerResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IOposService/ExistsOposBelegnummerUnauthorizedAccessDeta" +
            "ilsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.ServiceModel.OperationCanceledDetail), Action="http://tempuri.org/IOposService/ExistsOposBelegnummerOperationCanceledDetailFa" +
            "ult", Name="OperationCanceledDetail", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.ServiceModel")]
        Vallalia.Data.TransportBox ExistsOposBelegnummer(long oposId, long ignoreBelegId, string belegNummer);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOposService/GetOposPaymentPlanForMandant", ReplyAction="http://tempuri.org/IOposService/GetOposPaymentPlanForMandantResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IOposService/GetOposPaymentPlanForMandantUnauthorized" +
            "AccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.ServiceModel.OperationCanceledDetail), Action="http://tempuri.org/IOposService/GetOposPaymentPlanForMandantOperationCanceled" +
            "DetailFault", Name="OperationCanceledDetail", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.ServiceModel")]
        Vallalia.Data.TransportBox GetOposPaymentPlanForMandant(long mandantId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOposService/GetOposPaymentPlan", ReplyAction="http://tempuri.org/IOposService/GetOposPaymentPlanResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IOposService/GetOposPaymentPlanUnauthorizedAccessDet" +
            "ailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.ServiceModel.OperationCanceledDetail), Action="http://tempuri.org/IOposService/GetOposPaymentPlanOperationCanceledDetai" +
            "lFault", Name="OperationCanceledDetail", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.ServiceModel")]
        Vallalia.Data.TransportBox GetOposPaymentPlan(long mandantId, long kontoId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOposService/GetZahlungsbelegeForReporting", ReplyAction="http://tempuri.org/IOposService/GetZahlungsbelegeForReportingResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IOposService/GetZahlungsbelegeForReportingUnauthorized" +
            "AccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.ServiceModel.OperationCanceledDetail), Action="http://tempuri.org/IOposService/GetZahlungsbelegeForReportingOperationCanceled" +
            "DetailFault", Name="OperationCanceledDetail", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.ServiceModel")]
        Vallalia.Data.TransportBox GetZahlungsbelegeForReporting(long mandantId, long kontenplanId, Vallalia.Rechnungswesen.ZahlungsbelegSearchParameters parameters, bool loadBelege, bool loadBuchungen);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOposService/GetOposBelegErfassungsInfo", ReplyAction="http://tempuri.org/IOposService/GetOposBelegErfassungsInfoResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IOposService/GetOposBelegErfassungsInfoUnauthorizedAccess" +
            "DetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.ServiceModel.OperationCanceledDetail), Action="http://tempuri.org/IOposService/GetOposBelegErfassungsInfoOperationCanceled" +
            "DetailFault", Name="OperationCanceledDetail", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.ServiceModel")]
        Vallalia.Data.TransportBox GetOposBelegErfassungsInfo(long mandantId, long planId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOposService/GetExistingOposIdsByBuchungBilanzIds", ReplyAction="http://tempuri.org/IOposService/GetExistingOposIdsByBuchungBilanzIdsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IOposService/GetExistingOposIdsByBuchungBilanzIdsUnaut" +
            "horizedAccessDetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.ServiceModel.OperationCanceledDetail), Action="http://tempuri.org/IOposService/GetExistingOposIdsByBuchungBilanzIdsOpera" +
            "tionCanceledDetailFault", Name="OperationCanceledDetail", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.ServiceModel")]
        Vallalia.Data.TransportBox GetExistingOposIdsByBuchungBilanzIds(long[] buchungBilanzIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOposService/BalanceZahlungsplaene", ReplyAction="http://tempuri.org/IOposService/BalanceZahlungsplaeneResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IOposService/BalanceZahlungsplaeneUnauthorizedAccessD" +
            "etailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.ServiceModel.OperationCanceledDetail), Action="http://tempuri.org/IOposService/BalanceZahlungsplaeneOperationCanceled" +
            "DetailFault", Name="OperationCanceledDetail", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.ServiceModel")]
        bool BalanceZahlungsplaene(long mandantId, long[] zahlungsplanIds, long? zahlungsplanRestId, System.Nullable<System.DateTime> belegdatum, string bemerkung);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOposService/DeleteManuelleVerrechnung", ReplyAction="http://tempuri.org/IOposService/DeleteManuelleVerrechnungResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IOposService/DeleteManuelleVerrechnungUnauthorizedAccess" +
            "DetailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.ServiceModel.OperationCanceledDetail), Action="http://tempuri.org/IOposService/DeleteManuelleVerrechnungOperationCanceled" +
            "DetailFault", Name="OperationCanceledDetail", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.ServiceModel")]
        void DeleteManuelleVerrechnung(long mandantId, long manuelleVerrechnungId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOposService/FindPossibleBalances", ReplyAction="http://tempuri.org/IOposService/FindPossibleBalancesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IOposService/FindPossibleBalancesUnauthorizedAccessDeta" +
            "ilsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.ServiceModel.OperationCanceledDetail), Action="http://tempuri.org/IOposService/FindPossibleBalancesOperationCanceledDetailFa" +
            "ult", Name="OperationCanceledDetail", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.ServiceModel")]
        Vallalia.Data.TransportBox FindPossibleBalances(long mandantId, long kontenplanId, System.DateTime stichtag);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOposService/LoadPossibleBalances", ReplyAction="http://tempuri.org/IOposService/LoadPossibleBalancesResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IOposService/LoadPossibleBalancesUnauthorizedAccessDe" +
            "tailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.ServiceModel.OperationCanceledDetail), Action="http://tempuri.org/IOposService/LoadPossibleBalancesOperationCanceledDetai" +
            "lFault", Name="OperationCanceledDetail", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.ServiceModel")]
        Vallalia.Data.TransportBox LoadPossibleBalances(long mandantId, long kontenplanId, System.DateTime stichtag);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOposService/GetOposBankAccounts", ReplyAction="http://tempuri.org/IOposService/GetOposBankAccountsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IOposService/GetOposBankAccountsUnauthorizedAccessD" +
            "etailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.ServiceModel.OperationCanceledDetail), Action="http://tempuri.org/IOposService/GetOposBankAccountsOperationCanceled" +
            "DetailFault", Name="OperationCanceledDetail", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.ServiceModel")]
        Vallalia.Data.TransportBox GetOposBankAccounts(long mandantId, long oposKontoId, System.Nullable<long> oposBelegId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOposService/GetOposName", ReplyAction="http://tempuri.org/IOposService/GetOposNameResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IOposService/GetOposNameUnauthorizedAccessDetailsF" +
            "ault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.ServiceModel.OperationCanceledDetail), Action="http://tempuri.org/IOposService/GetOposNameOperationCanceledDetailFaul" +
            "t", Name="OperationCanceledDetail", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.ServiceModel")]
        string GetOposName(long mandantId, long oposId, bool includeNumber);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOposService/RefreshOposKonto", ReplyAction="http://tempuri.org/IOposService/RefreshOposKontoResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IOposService/RefreshOposKontoUnauthorizedAccessDetails" +
            "Fault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.ServiceModel.OperationCanceledDetail), Action="http://tempuri.org/IOposService/RefreshOposKontoOperationCanceledDetailF" +
            "ault", Name="OperationCanceledDetail", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.ServiceModel")]
        Vallalia.Data.TransportBox RefreshOposKonto(Vallalia.Data.TransportBox konto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOposService/GetOposIdByBuchung", ReplyAction="http://tempuri.org/IOposService/GetOposIdByBuchungResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IOposService/GetOposIdByBuchungUnauthorizedAccessD" +
            "etailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.ServiceModel.OperationCanceledDetail), Action="http://tempuri.org/IOposService/GetOposIdByBuchungOperationCanceled" +
            "DetailFault", Name="OperationCanceledDetail", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.ServiceModel")]
        long GetOposIdByBuchung(Vallalia.Data.TransportBox buchung);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IOposService/SaveSepaBookings", ReplyAction="http://tempuri.org/IOposService/SaveSepaBookingsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.Security.UnauthorizedAccessDetails), Action="http://tempuri.org/IOposService/SaveSepaBookingsUnauthorizedAccessDe" +
            "tailsFault", Name="UnauthorizedAccessDetails", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.Security")]
        [System.ServiceModel.FaultContractAttribute(typeof(Vallalia.ServiceModel.OperationCanceledDetail), Action="http://tempuri.org/IOposService/SaveSepaBookingsOperationCanceled" +
            "DetailFault", Name="OperationCanceledDetail", Namespace="http://schemas.datacontract.org/2004/07/Vallalia.ServiceModel")]
        System.ValueTuple<bool, string> SaveSepaBookings(System.IO.Stream model);
    }
}
