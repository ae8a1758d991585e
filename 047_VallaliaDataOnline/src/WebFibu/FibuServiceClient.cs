namespace Vallalia.Data.Online.WebFibu {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class FibuServiceClient : System.ServiceModel.ClientBase<IFibuService>, IFibuService, IOnlineService {
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginRegisterSessionDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndRegisterSessionDelegate;
        
        private System.Threading.SendOrPostCallback onRegisterSessionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginKeepAliveDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndKeepAliveDelegate;
        
        private System.Threading.SendOrPostCallback onKeepAliveCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginDestroySessionDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndDestroySessionDelegate;
        
        private System.Threading.SendOrPostCallback onDestroySessionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLogoutDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLogoutDelegate;
        
        private System.Threading.SendOrPostCallback onLogoutCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginCreateLockDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndCreateLockDelegate;
        
        private System.Threading.SendOrPostCallback onCreateLockCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginRemoveLockDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndRemoveLockDelegate;
        
        private System.Threading.SendOrPostCallback onRemoveLockCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginGetLizenzenDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndGetLizenzenDelegate;
        
        private System.Threading.SendOrPostCallback onGetLizenzenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadReportSettingsGroupDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadReportSettingsGroupDelegate;
        
        private System.Threading.SendOrPostCallback onLoadReportSettingsGroupCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadReportHeadersDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadReportHeadersDelegate;
        
        private System.Threading.SendOrPostCallback onLoadReportHeadersCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadReportFootersDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadReportFootersDelegate;
        
        private System.Threading.SendOrPostCallback onLoadReportFootersCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadMandantIABJahreDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadMandantIABJahreDelegate;
        
        private System.Threading.SendOrPostCallback onLoadMandantIABJahreCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadKostenstelleDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadKostenstelleDelegate;
        
        private System.Threading.SendOrPostCallback onLoadKostenstelleCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadKamDataDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadKamDataDelegate;
        
        private System.Threading.SendOrPostCallback onLoadKamDataCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadOposBelegeByZahlungsplanIdsDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadOposBelegeByZahlungsplanIdsDelegate;
        
        private System.Threading.SendOrPostCallback onLoadOposBelegeByZahlungsplanIdsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadOffeneOposBelegeDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadOffeneOposBelegeDelegate;
        
        private System.Threading.SendOrPostCallback onLoadOffeneOposBelegeCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadMandantSettingsDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadMandantSettingsDelegate;
        
        private System.Threading.SendOrPostCallback onLoadMandantSettingsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginFindOposBelegByBetragDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndFindOposBelegByBetragDelegate;
        
        private System.Threading.SendOrPostCallback onFindOposBelegByBetragCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadNamedKontenDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadNamedKontenDelegate;
        
        private System.Threading.SendOrPostCallback onLoadNamedKontenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginSaveUmsatzDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndSaveUmsatzDelegate;
        
        private System.Threading.SendOrPostCallback onSaveUmsatzCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginOffeneKamBuchungenDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndOffeneKamBuchungenDelegate;
        
        private System.Threading.SendOrPostCallback onOffeneKamBuchungenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadKamSuchenDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadKamSuchenDelegate;
        
        private System.Threading.SendOrPostCallback onLoadKamSuchenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginSaveKamSucheDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndSaveKamSucheDelegate;
        
        private System.Threading.SendOrPostCallback onSaveKamSucheCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginDeleteKamSucheDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndDeleteKamSucheDelegate;
        
        private System.Threading.SendOrPostCallback onDeleteKamSucheCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadMatchScoreDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadMatchScoreDelegate;
        
        private System.Threading.SendOrPostCallback onLoadMatchScoreCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginSaveMatchScoreDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndSaveMatchScoreDelegate;
        
        private System.Threading.SendOrPostCallback onSaveMatchScoreCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginClearMandantScoreSettingsDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndClearMandantScoreSettingsDelegate;
        
        private System.Threading.SendOrPostCallback onClearMandantScoreSettingsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginDeleteKamBuchungDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndDeleteKamBuchungDelegate;
        
        private System.Threading.SendOrPostCallback onDeleteKamBuchungCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadBausteineDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadBausteineDelegate;
        
        private System.Threading.SendOrPostCallback onLoadBausteineCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginSaveBausteineDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndSaveBausteineDelegate;
        
        private System.Threading.SendOrPostCallback onSaveBausteineCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginClearMandantBausteineDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndClearMandantBausteineDelegate;
        
        private System.Threading.SendOrPostCallback onClearMandantBausteineCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadLoadDbtKrdKndNrPatternDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadLoadDbtKrdKndNrPatternDelegate;
        
        private System.Threading.SendOrPostCallback onLoadLoadDbtKrdKndNrPatternCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginSaveDbtKrdKndNrPatternDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndSaveDbtKrdKndNrPatternDelegate;
        
        private System.Threading.SendOrPostCallback onSaveDbtKrdKndNrPatternCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginClearDbtKrdKndNrPatternDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndClearDbtKrdKndNrPatternDelegate;
        
        private System.Threading.SendOrPostCallback onClearDbtKrdKndNrPatternCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadAuszuegeDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadAuszuegeDelegate;
        
        private System.Threading.SendOrPostCallback onLoadAuszuegeCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadAuszuegeAndOrdneZuDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadAuszuegeAndOrdneZuDelegate;
        
        private System.Threading.SendOrPostCallback onLoadAuszuegeAndOrdneZuCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginUploadStaFileDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndUploadStaFileDelegate;
        
        private System.Threading.SendOrPostCallback onUploadStaFileCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginSachKontoIdFromKamAuszugIdDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndSachKontoIdFromKamAuszugIdDelegate;
        
        private System.Threading.SendOrPostCallback onSachKontoIdFromKamAuszugIdCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadAuszugDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadAuszugDelegate;
        
        private System.Threading.SendOrPostCallback onLoadAuszugCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadKamAuszugDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadKamAuszugDelegate;
        
        private System.Threading.SendOrPostCallback onLoadKamAuszugCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginSearchKostentraeger1Delegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndSearchKostentraeger1Delegate;
        
        private System.Threading.SendOrPostCallback onSearchKostentraeger1CompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginSearchKostentraeger2Delegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndSearchKostentraeger2Delegate;
        
        private System.Threading.SendOrPostCallback onSearchKostentraeger2CompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginSearchKostentraeger3Delegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndSearchKostentraeger3Delegate;
        
        private System.Threading.SendOrPostCallback onSearchKostentraeger3CompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginSearchKostenstelle1Delegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndSearchKostenstelle1Delegate;
        
        private System.Threading.SendOrPostCallback onSearchKostenstelle1CompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginSearchKostenstelle2Delegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndSearchKostenstelle2Delegate;
        
        private System.Threading.SendOrPostCallback onSearchKostenstelle2CompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginSearchKostenstelle3Delegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndSearchKostenstelle3Delegate;
        
        private System.Threading.SendOrPostCallback onSearchKostenstelle3CompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginSearchSteuerschluessel1Delegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndSearchSteuerschluessel1Delegate;
        
        private System.Threading.SendOrPostCallback onSearchSteuerschluessel1CompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginSearchSteuerschluessel2Delegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndSearchSteuerschluessel2Delegate;
        
        private System.Threading.SendOrPostCallback onSearchSteuerschluessel2CompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginSearchSteuerschluessel3Delegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndSearchSteuerschluessel3Delegate;
        
        private System.Threading.SendOrPostCallback onSearchSteuerschluessel3CompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLockKontoDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLockKontoDelegate;
        
        private System.Threading.SendOrPostCallback onLockKontoCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginUnlockKontoDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndUnlockKontoDelegate;
        
        private System.Threading.SendOrPostCallback onUnlockKontoCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginSaveImportedDataDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndSaveImportedDataDelegate;
        
        private System.Threading.SendOrPostCallback onSaveImportedDataCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginSaveBuchungBilanzDumpsDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndSaveBuchungBilanzDumpsDelegate;
        
        private System.Threading.SendOrPostCallback onSaveBuchungBilanzDumpsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginDeleteBuchungBilanzDumpsDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndDeleteBuchungBilanzDumpsDelegate;
        
        private System.Threading.SendOrPostCallback onDeleteBuchungBilanzDumpsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginSaveUserBuchungPreselectDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndSaveUserBuchungPreselectDelegate;
        
        private System.Threading.SendOrPostCallback onSaveUserBuchungPreselectCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadUserBuchungFilterDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadUserBuchungFilterDelegate;
        
        private System.Threading.SendOrPostCallback onLoadUserBuchungFilterCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadCsvImportSettingsDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadCsvImportSettingsDelegate;
        
        private System.Threading.SendOrPostCallback onLoadCsvImportSettingsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginSaveCsvImportSettingsDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndSaveCsvImportSettingsDelegate;
        
        private System.Threading.SendOrPostCallback onSaveCsvImportSettingsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadConfigDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadConfigDelegate;
        
        private System.Threading.SendOrPostCallback onLoadConfigCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadConfigAuthenticatedUserDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadConfigAuthenticatedUserDelegate;
        
        private System.Threading.SendOrPostCallback onLoadConfigAuthenticatedUserCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginSaveConfigDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndSaveConfigDelegate;
        
        private System.Threading.SendOrPostCallback onSaveConfigCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginSaveConfigAuthenticatedUserDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndSaveConfigAuthenticatedUserDelegate;
        
        private System.Threading.SendOrPostCallback onSaveConfigAuthenticatedUserCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginSaveMandantSettingsDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndSaveMandantSettingsDelegate;
        
        private System.Threading.SendOrPostCallback onSaveMandantSettingsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadGlobalOptionsDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadGlobalOptionsDelegate;
        
        private System.Threading.SendOrPostCallback onLoadGlobalOptionsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginSaveGlobalOptionsDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndSaveGlobalOptionsDelegate;
        
        private System.Threading.SendOrPostCallback onSaveGlobalOptionsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginMoveDtsKontoauszuegeDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndMoveDtsKontoauszuegeDelegate;
        
        private System.Threading.SendOrPostCallback onMoveDtsKontoauszuegeCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginValidateKamBuchungDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndValidateKamBuchungDelegate;
        
        private System.Threading.SendOrPostCallback onValidateKamBuchungCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginFinishKamBuchungDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndFinishKamBuchungDelegate;
        
        private System.Threading.SendOrPostCallback onFinishKamBuchungCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginBookKamBuchungenDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndBookKamBuchungenDelegate;
        
        private System.Threading.SendOrPostCallback onBookKamBuchungenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginGetPersonenkontenSimpleDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndGetPersonenkontenSimpleDelegate;
        
        private System.Threading.SendOrPostCallback onGetPersonenkontenSimpleCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginGetPersonenkontenDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndGetPersonenkontenDelegate;
        
        private System.Threading.SendOrPostCallback onGetPersonenkontenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginGetSachkontenForSelectionDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndGetSachkontenForSelectionDelegate;
        
        private System.Threading.SendOrPostCallback onGetSachkontenForSelectionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginGetSachkontenForSelectionByKontenplanNummerDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndGetSachkontenForSelectionByKontenplanNummerDelegate;
        
        private System.Threading.SendOrPostCallback onGetSachkontenForSelectionByKontenplanNummerCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginGetPersonenkontenForSelectionDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndGetPersonenkontenForSelectionDelegate;
        
        private System.Threading.SendOrPostCallback onGetPersonenkontenForSelectionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginGetKontoDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndGetKontoDelegate;
        
        private System.Threading.SendOrPostCallback onGetKontoCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginGetKontoBeforeDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndGetKontoBeforeDelegate;
        
        private System.Threading.SendOrPostCallback onGetKontoBeforeCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginGetKontoAfterDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndGetKontoAfterDelegate;
        
        private System.Threading.SendOrPostCallback onGetKontoAfterCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginGetKontoNameDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndGetKontoNameDelegate;
        
        private System.Threading.SendOrPostCallback onGetKontoNameCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginGetSkontoKontoIdByStsIdDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndGetSkontoKontoIdByStsIdDelegate;
        
        private System.Threading.SendOrPostCallback onGetSkontoKontoIdByStsIdCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginSaveSachkontoDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndSaveSachkontoDelegate;
        
        private System.Threading.SendOrPostCallback onSaveSachkontoCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginDeleteSachkontoDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndDeleteSachkontoDelegate;
        
        private System.Threading.SendOrPostCallback onDeleteSachkontoCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginDeleteSachkontenDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndDeleteSachkontenDelegate;
        
        private System.Threading.SendOrPostCallback onDeleteSachkontenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginCopySachkontoDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndCopySachkontoDelegate;
        
        private System.Threading.SendOrPostCallback onCopySachkontoCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginCreateKontoIndexDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndCreateKontoIndexDelegate;
        
        private System.Threading.SendOrPostCallback onCreateKontoIndexCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginDeletePersonenkontoDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndDeletePersonenkontoDelegate;
        
        private System.Threading.SendOrPostCallback onDeletePersonenkontoCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginDeletePersonenkontenDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndDeletePersonenkontenDelegate;
        
        private System.Threading.SendOrPostCallback onDeletePersonenkontenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginSynchronizePersonenkontoWithAccessDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndSynchronizePersonenkontoWithAccessDelegate;
        
        private System.Threading.SendOrPostCallback onSynchronizePersonenkontoWithAccessCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginCopyArchivKontoToMandantWithFunctionDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndCopyArchivKontoToMandantWithFunctionDelegate;
        
        private System.Threading.SendOrPostCallback onCopyArchivKontoToMandantWithFunctionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginCopyArchivKontoToMandantDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndCopyArchivKontoToMandantDelegate;
        
        private System.Threading.SendOrPostCallback onCopyArchivKontoToMandantCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginExistsSachkontoKontonummerDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndExistsSachkontoKontonummerDelegate;
        
        private System.Threading.SendOrPostCallback onExistsSachkontoKontonummerCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginIsKontoVerdichtbarDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndIsKontoVerdichtbarDelegate;
        
        private System.Threading.SendOrPostCallback onIsKontoVerdichtbarCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginIsKontoVerdichtetDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndIsKontoVerdichtetDelegate;
        
        private System.Threading.SendOrPostCallback onIsKontoVerdichtetCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginCountKamBuchungenDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndCountKamBuchungenDelegate;
        
        private System.Threading.SendOrPostCallback onCountKamBuchungenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginExternBuchenDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndExternBuchenDelegate;
        
        private System.Threading.SendOrPostCallback onExternBuchenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginExternBuchenWithSpecialTransactionDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndExternBuchenWithSpecialTransactionDelegate;
        
        private System.Threading.SendOrPostCallback onExternBuchenWithSpecialTransactionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginCalculateBuchungDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndCalculateBuchungDelegate;
        
        private System.Threading.SendOrPostCallback onCalculateBuchungCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginValidateBuchungDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndValidateBuchungDelegate;
        
        private System.Threading.SendOrPostCallback onValidateBuchungCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginGetCurrentFibuWirtschaftsjahrDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndGetCurrentFibuWirtschaftsjahrDelegate;
        
        private System.Threading.SendOrPostCallback onGetCurrentFibuWirtschaftsjahrCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginGetWirtschaftsjahrDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndGetWirtschaftsjahrDelegate;
        
        private System.Threading.SendOrPostCallback onGetWirtschaftsjahrCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginGetWirtschaftsjahrByDateDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndGetWirtschaftsjahrByDateDelegate;
        
        private System.Threading.SendOrPostCallback onGetWirtschaftsjahrByDateCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginGetKontenplanDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndGetKontenplanDelegate;
        
        private System.Threading.SendOrPostCallback onGetKontenplanCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginGetDavonPositionenDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndGetDavonPositionenDelegate;
        
        private System.Threading.SendOrPostCallback onGetDavonPositionenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginGetKontenplaeneDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndGetKontenplaeneDelegate;
        
        private System.Threading.SendOrPostCallback onGetKontenplaeneCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginGetTextbausteineArchivDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndGetTextbausteineArchivDelegate;
        
        private System.Threading.SendOrPostCallback onGetTextbausteineArchivCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginGetTextbausteineMandantDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndGetTextbausteineMandantDelegate;
        
        private System.Threading.SendOrPostCallback onGetTextbausteineMandantCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginExistsKostenstellenNumberDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndExistsKostenstellenNumberDelegate;
        
        private System.Threading.SendOrPostCallback onExistsKostenstellenNumberCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginExistsKostentraegerNumberDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndExistsKostentraegerNumberDelegate;
        
        private System.Threading.SendOrPostCallback onExistsKostentraegerNumberCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginGetKostenstelleDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndGetKostenstelleDelegate;
        
        private System.Threading.SendOrPostCallback onGetKostenstelleCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginSaveKostenstelleDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndSaveKostenstelleDelegate;
        
        private System.Threading.SendOrPostCallback onSaveKostenstelleCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginGetKostenstellenDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndGetKostenstellenDelegate;
        
        private System.Threading.SendOrPostCallback onGetKostenstellenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginGetKostentraegersDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndGetKostentraegersDelegate;
        
        private System.Threading.SendOrPostCallback onGetKostentraegersCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginExistsKostenstellengruppeNumberDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndExistsKostenstellengruppeNumberDelegate;
        
        private System.Threading.SendOrPostCallback onExistsKostenstellengruppeNumberCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginExistsKostentraegergruppeNumberDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndExistsKostentraegergruppeNumberDelegate;
        
        private System.Threading.SendOrPostCallback onExistsKostentraegergruppeNumberCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginGetKostenstellengruppeDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndGetKostenstellengruppeDelegate;
        
        private System.Threading.SendOrPostCallback onGetKostenstellengruppeCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginSaveKostenstellengruppeDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndSaveKostenstellengruppeDelegate;
        
        private System.Threading.SendOrPostCallback onSaveKostenstellengruppeCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginGetKostenstellengruppenDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndGetKostenstellengruppenDelegate;
        
        private System.Threading.SendOrPostCallback onGetKostenstellengruppenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginGetKostentraegergruppenDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndGetKostentraegergruppenDelegate;
        
        private System.Threading.SendOrPostCallback onGetKostentraegergruppenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginSearchKostenstellenDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndSearchKostenstellenDelegate;
        
        private System.Threading.SendOrPostCallback onSearchKostenstellenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginSearchKostentraegerDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndSearchKostentraegerDelegate;
        
        private System.Threading.SendOrPostCallback onSearchKostentraegerCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginSearchKostenstellenGruppenDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndSearchKostenstellenGruppenDelegate;
        
        private System.Threading.SendOrPostCallback onSearchKostenstellenGruppenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginSearchKostentraegerGruppenDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndSearchKostentraegerGruppenDelegate;
        
        private System.Threading.SendOrPostCallback onSearchKostentraegerGruppenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginDeleteKostenstellenGruppeDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndDeleteKostenstellenGruppeDelegate;
        
        private System.Threading.SendOrPostCallback onDeleteKostenstellenGruppeCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginHasFibuKostenstellenLizenzDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndHasFibuKostenstellenLizenzDelegate;
        
        private System.Threading.SendOrPostCallback onHasFibuKostenstellenLizenzCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginGetCulturesUsableDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndGetCulturesUsableDelegate;
        
        private System.Threading.SendOrPostCallback onGetCulturesUsableCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadSolmerexBwaSimpleDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadSolmerexBwaSimpleDelegate;
        
        private System.Threading.SendOrPostCallback onLoadSolmerexBwaSimpleCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadGliederungListMandantDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadGliederungListMandantDelegate;
        
        private System.Threading.SendOrPostCallback onLoadGliederungListMandantCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadGliederungMultiLingCulturesDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadGliederungMultiLingCulturesDelegate;
        
        private System.Threading.SendOrPostCallback onLoadGliederungMultiLingCulturesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginGenerateReportDokumentNameDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndGenerateReportDokumentNameDelegate;
        
        private System.Threading.SendOrPostCallback onGenerateReportDokumentNameCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginGenerateReportDokumentName2Delegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndGenerateReportDokumentName2Delegate;
        
        private System.Threading.SendOrPostCallback onGenerateReportDokumentName2CompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadReportsDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadReportsDelegate;
        
        private System.Threading.SendOrPostCallback onLoadReportsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadReportFilesSimpleDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadReportFilesSimpleDelegate;
        
        private System.Threading.SendOrPostCallback onLoadReportFilesSimpleCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadReportSettingsGroupsArchivDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadReportSettingsGroupsArchivDelegate;
        
        private System.Threading.SendOrPostCallback onLoadReportSettingsGroupsArchivCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadReportSettingsGroupsMandantDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadReportSettingsGroupsMandantDelegate;
        
        private System.Threading.SendOrPostCallback onLoadReportSettingsGroupsMandantCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginCalculateReportC1Delegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndCalculateReportC1Delegate;
        
        private System.Threading.SendOrPostCallback onCalculateReportC1CompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginCalculateReportXlsDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndCalculateReportXlsDelegate;
        
        private System.Threading.SendOrPostCallback onCalculateReportXlsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadDokumentContentDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadDokumentContentDelegate;
        
        private System.Threading.SendOrPostCallback onLoadDokumentContentCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginGetAfaBuchungBilanzContainerDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndGetAfaBuchungBilanzContainerDelegate;
        
        private System.Threading.SendOrPostCallback onGetAfaBuchungBilanzContainerCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginNeedAnlagValidWizardDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndNeedAnlagValidWizardDelegate;
        
        private System.Threading.SendOrPostCallback onNeedAnlagValidWizardCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginFindImportableArchivKontoForMandantDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndFindImportableArchivKontoForMandantDelegate;
        
        private System.Threading.SendOrPostCallback onFindImportableArchivKontoForMandantCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginSearchKontenDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndSearchKontenDelegate;
        
        private System.Threading.SendOrPostCallback onSearchKontenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginSearchKontenExDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndSearchKontenExDelegate;
        
        private System.Threading.SendOrPostCallback onSearchKontenExCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginGetSearchResultCountDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndGetSearchResultCountDelegate;
        
        private System.Threading.SendOrPostCallback onGetSearchResultCountCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginCheckSachkontenMandantKanzleiDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndCheckSachkontenMandantKanzleiDelegate;
        
        private System.Threading.SendOrPostCallback onCheckSachkontenMandantKanzleiCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginCheckSachkontenMandantMandantDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndCheckSachkontenMandantMandantDelegate;
        
        private System.Threading.SendOrPostCallback onCheckSachkontenMandantMandantCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginCheckSachkontenArchivKanzleiVallaliaDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndCheckSachkontenArchivKanzleiVallaliaDelegate;
        
        private System.Threading.SendOrPostCallback onCheckSachkontenArchivKanzleiVallaliaCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadKommentarHistoryDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadKommentarHistoryDelegate;
        
        private System.Threading.SendOrPostCallback onLoadKommentarHistoryCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginSaveKommentareDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndSaveKommentareDelegate;
        
        private System.Threading.SendOrPostCallback onSaveKommentareCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadKommentareDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadKommentareDelegate;
        
        private System.Threading.SendOrPostCallback onLoadKommentareCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadKommentareSettingsDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadKommentareSettingsDelegate;
        
        private System.Threading.SendOrPostCallback onLoadKommentareSettingsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginSaveKommentareSettingsDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndSaveKommentareSettingsDelegate;
        
        private System.Threading.SendOrPostCallback onSaveKommentareSettingsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadKommentarObjectDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadKommentarObjectDelegate;
        
        private System.Threading.SendOrPostCallback onLoadKommentarObjectCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadKasseEinstellungenDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadKasseEinstellungenDelegate;
        
        private System.Threading.SendOrPostCallback onLoadKasseEinstellungenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginSaveKasseEinstellungenDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndSaveKasseEinstellungenDelegate;
        
        private System.Threading.SendOrPostCallback onSaveKasseEinstellungenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadKasseZeitraumdatenDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadKasseZeitraumdatenDelegate;
        
        private System.Threading.SendOrPostCallback onLoadKasseZeitraumdatenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginSaveKasseZeitraumdatenDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndSaveKasseZeitraumdatenDelegate;
        
        private System.Threading.SendOrPostCallback onSaveKasseZeitraumdatenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadKasseBuchungenDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadKasseBuchungenDelegate;
        
        private System.Threading.SendOrPostCallback onLoadKasseBuchungenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadKasseBuchungenExDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadKasseBuchungenExDelegate;
        
        private System.Threading.SendOrPostCallback onLoadKasseBuchungenExCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadKasseBuchungHistoryDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadKasseBuchungHistoryDelegate;
        
        private System.Threading.SendOrPostCallback onLoadKasseBuchungHistoryCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadKasseBuchungstexteDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadKasseBuchungstexteDelegate;
        
        private System.Threading.SendOrPostCallback onLoadKasseBuchungstexteCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginSaveKasseBuchungenDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndSaveKasseBuchungenDelegate;
        
        private System.Threading.SendOrPostCallback onSaveKasseBuchungenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginDeleteKasseBuchungenDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndDeleteKasseBuchungenDelegate;
        
        private System.Threading.SendOrPostCallback onDeleteKasseBuchungenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginGetKasseEndgültigFibuBisDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndGetKasseEndgültigFibuBisDelegate;
        
        private System.Threading.SendOrPostCallback onGetKasseEndgültigFibuBisCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginGetKasseEinnahmenAusgabenDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndGetKasseEinnahmenAusgabenDelegate;
        
        private System.Threading.SendOrPostCallback onGetKasseEinnahmenAusgabenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginGetKasseLetzteBelegnummerDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndGetKasseLetzteBelegnummerDelegate;
        
        private System.Threading.SendOrPostCallback onGetKasseLetzteBelegnummerCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginGetKasseLetztesBuchungsdatumDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndGetKasseLetztesBuchungsdatumDelegate;
        
        private System.Threading.SendOrPostCallback onGetKasseLetztesBuchungsdatumCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginUpdateBelegnummernDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndUpdateBelegnummernDelegate;
        
        private System.Threading.SendOrPostCallback onUpdateBelegnummernCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginGetKasseBebuchteTageDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndGetKasseBebuchteTageDelegate;
        
        private System.Threading.SendOrPostCallback onGetKasseBebuchteTageCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadKassenBerichteDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadKassenBerichteDelegate;
        
        private System.Threading.SendOrPostCallback onLoadKassenBerichteCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadKassenBerichtHistoryDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadKassenBerichtHistoryDelegate;
        
        private System.Threading.SendOrPostCallback onLoadKassenBerichtHistoryCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginSaveKassenBerichteDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndSaveKassenBerichteDelegate;
        
        private System.Threading.SendOrPostCallback onSaveKassenBerichteCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginDeleteKassenberichteDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndDeleteKassenberichteDelegate;
        
        private System.Threading.SendOrPostCallback onDeleteKassenberichteCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadKassenBerichtBewegungenDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadKassenBerichtBewegungenDelegate;
        
        private System.Threading.SendOrPostCallback onLoadKassenBerichtBewegungenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginSaveKassenBerichtBewegungenDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndSaveKassenBerichtBewegungenDelegate;
        
        private System.Threading.SendOrPostCallback onSaveKassenBerichtBewegungenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginDeleteKassenBerichtBewegungenDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndDeleteKassenBerichtBewegungenDelegate;
        
        private System.Threading.SendOrPostCallback onDeleteKassenBerichtBewegungenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginGetKassePrivilegeDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndGetKassePrivilegeDelegate;
        
        private System.Threading.SendOrPostCallback onGetKassePrivilegeCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadKasseDokumenteDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadKasseDokumenteDelegate;
        
        private System.Threading.SendOrPostCallback onLoadKasseDokumenteCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadKasseBuchungDokumenteDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadKasseBuchungDokumenteDelegate;
        
        private System.Threading.SendOrPostCallback onLoadKasseBuchungDokumenteCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginSaveKasseBuchungDokumentDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndSaveKasseBuchungDokumentDelegate;
        
        private System.Threading.SendOrPostCallback onSaveKasseBuchungDokumentCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginDeleteKasseBuchungDokumentDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndDeleteKasseBuchungDokumentDelegate;
        
        private System.Threading.SendOrPostCallback onDeleteKasseBuchungDokumentCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginExportKasseBuchungenDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndExportKasseBuchungenDelegate;
        
        private System.Threading.SendOrPostCallback onExportKasseBuchungenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginSaveKasseDxsoExportDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndSaveKasseDxsoExportDelegate;
        
        private System.Threading.SendOrPostCallback onSaveKasseDxsoExportCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadKasseDxsoDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadKasseDxsoDelegate;
        
        private System.Threading.SendOrPostCallback onLoadKasseDxsoCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadPersonDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadPersonDelegate;
        
        private System.Threading.SendOrPostCallback onLoadPersonCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginGetCurrentWebUserNameDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndGetCurrentWebUserNameDelegate;
        
        private System.Threading.SendOrPostCallback onGetCurrentWebUserNameCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginGetKontoIdByFunctionDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndGetKontoIdByFunctionDelegate;
        
        private System.Threading.SendOrPostCallback onGetKontoIdByFunctionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginGetKontoIdByNumberDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndGetKontoIdByNumberDelegate;
        
        private System.Threading.SendOrPostCallback onGetKontoIdByNumberCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginCreateDebitorDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndCreateDebitorDelegate;
        
        private System.Threading.SendOrPostCallback onCreateDebitorCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginCreateKreditorDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndCreateKreditorDelegate;
        
        private System.Threading.SendOrPostCallback onCreateKreditorCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginCreateKreditorByModelDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndCreateKreditorByModelDelegate;
        
        private System.Threading.SendOrPostCallback onCreateKreditorByModelCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginCreateDebitorNumberDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndCreateDebitorNumberDelegate;
        
        private System.Threading.SendOrPostCallback onCreateDebitorNumberCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginCreateKreditorNumberDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndCreateKreditorNumberDelegate;
        
        private System.Threading.SendOrPostCallback onCreateKreditorNumberCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginGetPersonenkontoDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndGetPersonenkontoDelegate;
        
        private System.Threading.SendOrPostCallback onGetPersonenkontoCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginSavePersonenkontoDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndSavePersonenkontoDelegate;
        
        private System.Threading.SendOrPostCallback onSavePersonenkontoCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginGetSachkontenDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndGetSachkontenDelegate;
        
        private System.Threading.SendOrPostCallback onGetSachkontenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginGetSachkontoDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndGetSachkontoDelegate;
        
        private System.Threading.SendOrPostCallback onGetSachkontoCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginGetSachkontenByFunktionDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndGetSachkontenByFunktionDelegate;
        
        private System.Threading.SendOrPostCallback onGetSachkontenByFunktionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginGetSachkontenSimpleDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndGetSachkontenSimpleDelegate;
        
        private System.Threading.SendOrPostCallback onGetSachkontenSimpleCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadTemplateDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadTemplateDelegate;
        
        private System.Threading.SendOrPostCallback onLoadTemplateCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginUserNameFromDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndUserNameFromDelegate;
        
        private System.Threading.SendOrPostCallback onUserNameFromCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginGetMandantOptionsDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndGetMandantOptionsDelegate;
        
        private System.Threading.SendOrPostCallback onGetMandantOptionsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginSetMandantOptionsDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndSetMandantOptionsDelegate;
        
        private System.Threading.SendOrPostCallback onSetMandantOptionsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadKontenByWjRangeAndNummerRangeDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadKontenByWjRangeAndNummerRangeDelegate;
        
        private System.Threading.SendOrPostCallback onLoadKontenByWjRangeAndNummerRangeCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginGetKontenZuweisungDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndGetKontenZuweisungDelegate;
        
        private System.Threading.SendOrPostCallback onGetKontenZuweisungCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginBerechnungBruttoDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndBerechnungBruttoDelegate;
        
        private System.Threading.SendOrPostCallback onBerechnungBruttoCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginParseBuchungTextbausteinTextBySuchnameDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndParseBuchungTextbausteinTextBySuchnameDelegate;
        
        private System.Threading.SendOrPostCallback onParseBuchungTextbausteinTextBySuchnameCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginParseBuchungTextbausteinTextByBausteinIdDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndParseBuchungTextbausteinTextByBausteinIdDelegate;
        
        private System.Threading.SendOrPostCallback onParseBuchungTextbausteinTextByBausteinIdCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginParseBuchungTextbausteinTextDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndParseBuchungTextbausteinTextDelegate;
        
        private System.Threading.SendOrPostCallback onParseBuchungTextbausteinTextCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginSaveTextbausteinDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndSaveTextbausteinDelegate;
        
        private System.Threading.SendOrPostCallback onSaveTextbausteinCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadTextbausteineMandantDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadTextbausteineMandantDelegate;
        
        private System.Threading.SendOrPostCallback onLoadTextbausteineMandantCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadTextbausteineArchivDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadTextbausteineArchivDelegate;
        
        private System.Threading.SendOrPostCallback onLoadTextbausteineArchivCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginCheckMultiBuchungVerrechnungKontenDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndCheckMultiBuchungVerrechnungKontenDelegate;
        
        private System.Threading.SendOrPostCallback onCheckMultiBuchungVerrechnungKontenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginSaveBuchungDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndSaveBuchungDelegate;
        
        private System.Threading.SendOrPostCallback onSaveBuchungCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginSaveBuchungenDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndSaveBuchungenDelegate;
        
        private System.Threading.SendOrPostCallback onSaveBuchungenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginRemoveBuchungenDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndRemoveBuchungenDelegate;
        
        private System.Threading.SendOrPostCallback onRemoveBuchungenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginSaveBuchungBilanzDokumentDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndSaveBuchungBilanzDokumentDelegate;
        
        private System.Threading.SendOrPostCallback onSaveBuchungBilanzDokumentCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginRemoveBuchungBilanzDokumentDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndRemoveBuchungBilanzDokumentDelegate;
        
        private System.Threading.SendOrPostCallback onRemoveBuchungBilanzDokumentCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginRemoveBuchungBilanzByIdsNoticeDocAndUStVaDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndRemoveBuchungBilanzByIdsNoticeDocAndUStVaDelegate;
        
        private System.Threading.SendOrPostCallback onRemoveBuchungBilanzByIdsNoticeDocAndUStVaCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginIsUStVASecondActivationRunningDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndIsUStVASecondActivationRunningDelegate;
        
        private System.Threading.SendOrPostCallback onIsUStVASecondActivationRunningCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginIsBuchungZMDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndIsBuchungZMDelegate;
        
        private System.Threading.SendOrPostCallback onIsBuchungZMCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginIsBuchungZM2Delegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndIsBuchungZM2Delegate;
        
        private System.Threading.SendOrPostCallback onIsBuchungZM2CompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginUStVASecond_LoadUStVABuchungenDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndUStVASecond_LoadUStVABuchungenDelegate;
        
        private System.Threading.SendOrPostCallback onUStVASecond_LoadUStVABuchungenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginUStVASecond_IsMigrationAltePgUStVADelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndUStVASecond_IsMigrationAltePgUStVADelegate;
        
        private System.Threading.SendOrPostCallback onUStVASecond_IsMigrationAltePgUStVACompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginUStVASecond_LoadLastUStVABuchungenDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndUStVASecond_LoadLastUStVABuchungenDelegate;
        
        private System.Threading.SendOrPostCallback onUStVASecond_LoadLastUStVABuchungenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginUStVASecond_IdentifyMonatJahrDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndUStVASecond_IdentifyMonatJahrDelegate;
        
        private System.Threading.SendOrPostCallback onUStVASecond_IdentifyMonatJahrCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginUStVASecond_IsUStVAInPoolDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndUStVASecond_IsUStVAInPoolDelegate;
        
        private System.Threading.SendOrPostCallback onUStVASecond_IsUStVAInPoolCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginUStVASecond_IsUStVAInPool2Delegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndUStVASecond_IsUStVAInPool2Delegate;
        
        private System.Threading.SendOrPostCallback onUStVASecond_IsUStVAInPool2CompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginUStVASecond_LoadUStVAInPool2Delegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndUStVASecond_LoadUStVAInPool2Delegate;
        
        private System.Threading.SendOrPostCallback onUStVASecond_LoadUStVAInPool2CompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginUStVASecond_CheckVAIsSentDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndUStVASecond_CheckVAIsSentDelegate;
        
        private System.Threading.SendOrPostCallback onUStVASecond_CheckVAIsSentCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginUStVASecond_ResetMeldungMitStornoBuchungDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndUStVASecond_ResetMeldungMitStornoBuchungDelegate;
        
        private System.Threading.SendOrPostCallback onUStVASecond_ResetMeldungMitStornoBuchungCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginUStVASecond_LoadListMeldungenDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndUStVASecond_LoadListMeldungenDelegate;
        
        private System.Threading.SendOrPostCallback onUStVASecond_LoadListMeldungenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginUStVASecond_LoadLastMeldungDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndUStVASecond_LoadLastMeldungDelegate;
        
        private System.Threading.SendOrPostCallback onUStVASecond_LoadLastMeldungCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginUStVASecond_LoadLastMeldung2Delegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndUStVASecond_LoadLastMeldung2Delegate;
        
        private System.Threading.SendOrPostCallback onUStVASecond_LoadLastMeldung2CompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginUStVAFirst_LoeschenUStVAAbgabeMitStornoBuchungDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndUStVAFirst_LoeschenUStVAAbgabeMitStornoBuchungDelegate;
        
        private System.Threading.SendOrPostCallback onUStVAFirst_LoeschenUStVAAbgabeMitStornoBuchungCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadUStVARhytmenDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadUStVARhytmenDelegate;
        
        private System.Threading.SendOrPostCallback onLoadUStVARhytmenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginRecalculationBuchungenDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndRecalculationBuchungenDelegate;
        
        private System.Threading.SendOrPostCallback onRecalculationBuchungenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginRecalculationBuchungenCanRecalculateDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndRecalculationBuchungenCanRecalculateDelegate;
        
        private System.Threading.SendOrPostCallback onRecalculationBuchungenCanRecalculateCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginRecalculationBuchungenCanRecalculateAbDatumDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndRecalculationBuchungenCanRecalculateAbDatumDelegate;
        
        private System.Threading.SendOrPostCallback onRecalculationBuchungenCanRecalculateAbDatumCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginUStVAFirst_WriteUSTVAKorrekturDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndUStVAFirst_WriteUSTVAKorrekturDelegate;
        
        private System.Threading.SendOrPostCallback onUStVAFirst_WriteUSTVAKorrekturCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginIstUStVAMinderungMoeglichDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndIstUStVAMinderungMoeglichDelegate;
        
        private System.Threading.SendOrPostCallback onIstUStVAMinderungMoeglichCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginIstUStVAMinderungGesetztDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndIstUStVAMinderungGesetztDelegate;
        
        private System.Threading.SendOrPostCallback onIstUStVAMinderungGesetztCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginSpeichernUStVAMinderungDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndSpeichernUStVAMinderungDelegate;
        
        private System.Threading.SendOrPostCallback onSpeichernUStVAMinderungCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoeschenUStVAMinderungDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoeschenUStVAMinderungDelegate;
        
        private System.Threading.SendOrPostCallback onLoeschenUStVAMinderungCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginIsRapUrsprungsbuchungDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndIsRapUrsprungsbuchungDelegate;
        
        private System.Threading.SendOrPostCallback onIsRapUrsprungsbuchungCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginIsActiveUStVASecondDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndIsActiveUStVASecondDelegate;
        
        private System.Threading.SendOrPostCallback onIsActiveUStVASecondCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginUStVAFirst_CheckUStVADelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndUStVAFirst_CheckUStVADelegate;
        
        private System.Threading.SendOrPostCallback onUStVAFirst_CheckUStVACompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginUStVASecond_CheckUStVADialogeDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndUStVASecond_CheckUStVADialogeDelegate;
        
        private System.Threading.SendOrPostCallback onUStVASecond_CheckUStVADialogeCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginUStVAFirst_CheckUStVAInPoolDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndUStVAFirst_CheckUStVAInPoolDelegate;
        
        private System.Threading.SendOrPostCallback onUStVAFirst_CheckUStVAInPoolCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginGetLetzteUStVAAbgabeDateTimeDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndGetLetzteUStVAAbgabeDateTimeDelegate;
        
        private System.Threading.SendOrPostCallback onGetLetzteUStVAAbgabeDateTimeCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadLastSondermeldungOSSDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadLastSondermeldungOSSDelegate;
        
        private System.Threading.SendOrPostCallback onLoadLastSondermeldungOSSCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadListSondermeldungOSSDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadListSondermeldungOSSDelegate;
        
        private System.Threading.SendOrPostCallback onLoadListSondermeldungOSSCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadSondermeldungOSSMandantNiederlWarenlDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadSondermeldungOSSMandantNiederlWarenlDelegate;
        
        private System.Threading.SendOrPostCallback onLoadSondermeldungOSSMandantNiederlWarenlCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadSondermeldungOSSMandantNiederlWarenlByIdsDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadSondermeldungOSSMandantNiederlWarenlByIdsDelegate;
        
        private System.Threading.SendOrPostCallback onLoadSondermeldungOSSMandantNiederlWarenlByIdsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginPruefenUStIdNummerAuslaendischDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndPruefenUStIdNummerAuslaendischDelegate;
        
        private System.Threading.SendOrPostCallback onPruefenUStIdNummerAuslaendischCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginIsSteuerabgrenzungVerbundDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndIsSteuerabgrenzungVerbundDelegate;
        
        private System.Threading.SendOrPostCallback onIsSteuerabgrenzungVerbundCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginIsSplittVerbundDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndIsSplittVerbundDelegate;
        
        private System.Threading.SendOrPostCallback onIsSplittVerbundCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginIsSplittVerbundSimpleDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndIsSplittVerbundSimpleDelegate;
        
        private System.Threading.SendOrPostCallback onIsSplittVerbundSimpleCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginReOrderBuchungenListRangeDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndReOrderBuchungenListRangeDelegate;
        
        private System.Threading.SendOrPostCallback onReOrderBuchungenListRangeCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadBuchungDetailDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadBuchungDetailDelegate;
        
        private System.Threading.SendOrPostCallback onLoadBuchungDetailCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadBuchungTKontenDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadBuchungTKontenDelegate;
        
        private System.Threading.SendOrPostCallback onLoadBuchungTKontenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadSummeErgebnisDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadSummeErgebnisDelegate;
        
        private System.Threading.SendOrPostCallback onLoadSummeErgebnisCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadSummeBuchungsartDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadSummeBuchungsartDelegate;
        
        private System.Threading.SendOrPostCallback onLoadSummeBuchungsartCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginIstTHLizenzDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndIstTHLizenzDelegate;
        
        private System.Threading.SendOrPostCallback onIstTHLizenzCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginCheckPermissionDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndCheckPermissionDelegate;
        
        private System.Threading.SendOrPostCallback onCheckPermissionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginGetUserDisplayNameDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndGetUserDisplayNameDelegate;
        
        private System.Threading.SendOrPostCallback onGetUserDisplayNameCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginGetLizenznehmerDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndGetLizenznehmerDelegate;
        
        private System.Threading.SendOrPostCallback onGetLizenznehmerCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginCheckLicenceNewErfassungDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndCheckLicenceNewErfassungDelegate;
        
        private System.Threading.SendOrPostCallback onCheckLicenceNewErfassungCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginCheckLicenceNewKassenkontoDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndCheckLicenceNewKassenkontoDelegate;
        
        private System.Threading.SendOrPostCallback onCheckLicenceNewKassenkontoCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginSetActiveFirmaDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndSetActiveFirmaDelegate;
        
        private System.Threading.SendOrPostCallback onSetActiveFirmaCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadAllowedFirmenDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadAllowedFirmenDelegate;
        
        private System.Threading.SendOrPostCallback onLoadAllowedFirmenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadAllowedMandantenDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadAllowedMandantenDelegate;
        
        private System.Threading.SendOrPostCallback onLoadAllowedMandantenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadMandantPrivilegesDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadMandantPrivilegesDelegate;
        
        private System.Threading.SendOrPostCallback onLoadMandantPrivilegesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginCheckPermissionReweDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndCheckPermissionReweDelegate;
        
        private System.Threading.SendOrPostCallback onCheckPermissionReweCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadLaenderDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadLaenderDelegate;
        
        private System.Threading.SendOrPostCallback onLoadLaenderCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadSteuerschluesselDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadSteuerschluesselDelegate;
        
        private System.Threading.SendOrPostCallback onLoadSteuerschluesselCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginIsFibuMaskeAktivDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndIsFibuMaskeAktivDelegate;
        
        private System.Threading.SendOrPostCallback onIsFibuMaskeAktivCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginIsFibuMaskeAktiv2Delegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndIsFibuMaskeAktiv2Delegate;
        
        private System.Threading.SendOrPostCallback onIsFibuMaskeAktiv2CompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginIsFibuMaskeAktivActiveVersionDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndIsFibuMaskeAktivActiveVersionDelegate;
        
        private System.Threading.SendOrPostCallback onIsFibuMaskeAktivActiveVersionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginSetStatusAktuellDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndSetStatusAktuellDelegate;
        
        private System.Threading.SendOrPostCallback onSetStatusAktuellCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadFibuJahreswechselInfosDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadFibuJahreswechselInfosDelegate;
        
        private System.Threading.SendOrPostCallback onLoadFibuJahreswechselInfosCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginDoFibuJahreswechselDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndDoFibuJahreswechselDelegate;
        
        private System.Threading.SendOrPostCallback onDoFibuJahreswechselCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginSaveFibuJahreswechselKontenSelectionDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndSaveFibuJahreswechselKontenSelectionDelegate;
        
        private System.Threading.SendOrPostCallback onSaveFibuJahreswechselKontenSelectionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadVorlagenMandantDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadVorlagenMandantDelegate;
        
        private System.Threading.SendOrPostCallback onLoadVorlagenMandantCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadVorlagenArchivDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadVorlagenArchivDelegate;
        
        private System.Threading.SendOrPostCallback onLoadVorlagenArchivCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadMaskeSettingsDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadMaskeSettingsDelegate;
        
        private System.Threading.SendOrPostCallback onLoadMaskeSettingsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginSaveMaskeSettingsDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndSaveMaskeSettingsDelegate;
        
        private System.Threading.SendOrPostCallback onSaveMaskeSettingsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadMandantenDictDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadMandantenDictDelegate;
        
        private System.Threading.SendOrPostCallback onLoadMandantenDictCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadMandantWirtschaftsjahreDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadMandantWirtschaftsjahreDelegate;
        
        private System.Threading.SendOrPostCallback onLoadMandantWirtschaftsjahreCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadMandantAndWirtschaftsjahrDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadMandantAndWirtschaftsjahrDelegate;
        
        private System.Threading.SendOrPostCallback onLoadMandantAndWirtschaftsjahrCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadMandantKostenstellenTraegerNrBezDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadMandantKostenstellenTraegerNrBezDelegate;
        
        private System.Threading.SendOrPostCallback onLoadMandantKostenstellenTraegerNrBezCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadMandantWirtschaftsgueterNrBezDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadMandantWirtschaftsgueterNrBezDelegate;
        
        private System.Threading.SendOrPostCallback onLoadMandantWirtschaftsgueterNrBezCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadMandantPersonenkontenSimpleDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadMandantPersonenkontenSimpleDelegate;
        
        private System.Threading.SendOrPostCallback onLoadMandantPersonenkontenSimpleCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadMandantSachkontenSimpleDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadMandantSachkontenSimpleDelegate;
        
        private System.Threading.SendOrPostCallback onLoadMandantSachkontenSimpleCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadKontenDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadKontenDelegate;
        
        private System.Threading.SendOrPostCallback onLoadKontenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadSachkontenDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadSachkontenDelegate;
        
        private System.Threading.SendOrPostCallback onLoadSachkontenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadKontenwerteKumuliertDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadKontenwerteKumuliertDelegate;
        
        private System.Threading.SendOrPostCallback onLoadKontenwerteKumuliertCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadKontenwerteStichtagDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadKontenwerteStichtagDelegate;
        
        private System.Threading.SendOrPostCallback onLoadKontenwerteStichtagCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadKontenwerteWirtschaftsjahrDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadKontenwerteWirtschaftsjahrDelegate;
        
        private System.Threading.SendOrPostCallback onLoadKontenwerteWirtschaftsjahrCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginHasVerrechnungskontenzuordnungDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndHasVerrechnungskontenzuordnungDelegate;
        
        private System.Threading.SendOrPostCallback onHasVerrechnungskontenzuordnungCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadEuroUmrechnungskurseDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadEuroUmrechnungskurseDelegate;
        
        private System.Threading.SendOrPostCallback onLoadEuroUmrechnungskurseCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadBebuchteKontenDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadBebuchteKontenDelegate;
        
        private System.Threading.SendOrPostCallback onLoadBebuchteKontenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadBuchungDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadBuchungDelegate;
        
        private System.Threading.SendOrPostCallback onLoadBuchungCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadBuchungByNrDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadBuchungByNrDelegate;
        
        private System.Threading.SendOrPostCallback onLoadBuchungByNrCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadMinMaxCountBuchungenDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadMinMaxCountBuchungenDelegate;
        
        private System.Threading.SendOrPostCallback onLoadMinMaxCountBuchungenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadBuchungenWithWjDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadBuchungenWithWjDelegate;
        
        private System.Threading.SendOrPostCallback onLoadBuchungenWithWjCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadBuchungenWithDatesDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadBuchungenWithDatesDelegate;
        
        private System.Threading.SendOrPostCallback onLoadBuchungenWithDatesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadBuchungenErstelltVonDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadBuchungenErstelltVonDelegate;
        
        private System.Threading.SendOrPostCallback onLoadBuchungenErstelltVonCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadDeletedFibuBuchungenSimpleDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadDeletedFibuBuchungenSimpleDelegate;
        
        private System.Threading.SendOrPostCallback onLoadDeletedFibuBuchungenSimpleCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadBuchungenSeparatDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadBuchungenSeparatDelegate;
        
        private System.Threading.SendOrPostCallback onLoadBuchungenSeparatCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadBuchungenDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadBuchungenDelegate;
        
        private System.Threading.SendOrPostCallback onLoadBuchungenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadBuchungenBilanzDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadBuchungenBilanzDelegate;
        
        private System.Threading.SendOrPostCallback onLoadBuchungenBilanzCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadBuchungDokumenteDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadBuchungDokumenteDelegate;
        
        private System.Threading.SendOrPostCallback onLoadBuchungDokumenteCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadLastBuchungstexteDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadLastBuchungstexteDelegate;
        
        private System.Threading.SendOrPostCallback onLoadLastBuchungstexteCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadAbstimmungenDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadAbstimmungenDelegate;
        
        private System.Threading.SendOrPostCallback onLoadAbstimmungenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadAbstimmungenFuerKontoDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadAbstimmungenFuerKontoDelegate;
        
        private System.Threading.SendOrPostCallback onLoadAbstimmungenFuerKontoCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginSaveAbstimmungenDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndSaveAbstimmungenDelegate;
        
        private System.Threading.SendOrPostCallback onSaveAbstimmungenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginDeleteAbstimmungenDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndDeleteAbstimmungenDelegate;
        
        private System.Threading.SendOrPostCallback onDeleteAbstimmungenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadAbstimmStatusseDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadAbstimmStatusseDelegate;
        
        private System.Threading.SendOrPostCallback onLoadAbstimmStatusseCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginDeleteAbstimmStatusDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndDeleteAbstimmStatusDelegate;
        
        private System.Threading.SendOrPostCallback onDeleteAbstimmStatusCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginSaveAbstimmStatusDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndSaveAbstimmStatusDelegate;
        
        private System.Threading.SendOrPostCallback onSaveAbstimmStatusCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginLoadBuchungKorrekturenDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndLoadBuchungKorrekturenDelegate;
        
        private System.Threading.SendOrPostCallback onLoadBuchungKorrekturenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginSearchDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndSearchDelegate;
        
        private System.Threading.SendOrPostCallback onSearchCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginHasAdminPrivilegeDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndHasAdminPrivilegeDelegate;
        
        private System.Threading.SendOrPostCallback onHasAdminPrivilegeCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginHasExportFibuRightDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndHasExportFibuRightDelegate;
        
        private System.Threading.SendOrPostCallback onHasExportFibuRightCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginHasExportAbschlussRightDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndHasExportAbschlussRightDelegate;
        
        private System.Threading.SendOrPostCallback onHasExportAbschlussRightCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate onBeginSearchKontoDelegate;
        
        private System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate onEndSearchKontoDelegate;
        
        private System.Threading.SendOrPostCallback onSearchKontoCompletedDelegate;
    }
}
