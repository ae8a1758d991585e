#pragma warning disable 1591
namespace Vallalia.Data.Online.WebFibu {
    
    public partial class FibuServiceClient : System.ServiceModel.ClientBase<IFibuService>, IFibuService, IOnlineService {
        
        /// <summary>
        /// Leaves the endpoint choice wholly to the application configuration. ClientBase looks up
        /// the endpoint element configured for the IFibuService contract and throws
        /// InvalidOperationException when it finds none or more than one. An application that
        /// configures several endpoints for this contract must therefore use one of the named
        /// overloads below.
        /// </summary>
        public FibuServiceClient() {
        }
        
        /// <summary>
        /// Selects one endpoint element by its name in configuration and takes the binding, address
        /// and behaviors all from it. This is the overload to use when the configuration holds
        /// several endpoints for the same contract.
        /// </summary>
        public FibuServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        /// <summary>
        /// Keeps the binding and behaviors of the named endpoint element but swaps in another
        /// address, given as a string. ClientBase turns the string into an EndpointAddress, so it
        /// has to be an absolute URI, and a malformed one raises UriFormatException during that
        /// conversion, before any channel exists.
        /// </summary>
        public FibuServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <summary>
        /// Works like the string overload, but the caller builds the EndpointAddress itself, so the
        /// address can also carry an endpoint identity or address headers, which a bare URI string
        /// cannot express.
        /// </summary>
        public FibuServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <summary>
        /// Reads no configuration at all: the caller supplies the complete binding and address, so
        /// settings built in code reach the channel unchanged. The binding's transport scheme has
        /// to match the address scheme, for example an http binding for an http URI, or creating
        /// the channel fails.
        /// </summary>
        public FibuServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        /// <summary>
        /// Handlers receive a RegisterSessionCompletedEventArgs, a type of its own, while the next
        /// three events hand over only the bare System.ComponentModel.AsyncCompletedEventArgs.
        /// There, Error, Cancelled and UserState are all a handler gets. Whatever the type, a
        /// handler should check Error before it uses anything else from the arguments.
        /// </summary>
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.RegisterSessionCompletedEventArgs> RegisterSessionCompleted;
        
        /// <summary>
        /// With plain AsyncCompletedEventArgs, a handler can only learn success, failure through
        /// Error, or cancellation through Cancelled. UserState hands back whatever object was
        /// supplied as user state, so one handler can tell overlapping completions on the same
        /// client apart by comparing that reference.
        /// </summary>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> KeepAliveCompleted;
        
        /// <summary>
        /// As with any field-like event, adding the same handler twice puts it twice into the
        /// invocation list, so it runs twice per completion. Removing it once leaves one copy, and
        /// removing a handler that was never added does nothing.
        /// </summary>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DestroySessionCompleted;
        
        /// <summary>
        /// A delegate instance is immutable, so handlers added or removed while this event is being
        /// raised do not change the list already being invoked; they take effect only from the next
        /// raising on.
        /// </summary>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> LogoutCompleted;
        
        /// <summary>
        /// CreateLock with RemoveLock, and LockKonto with UnlockKonto further down, form pairs in
        /// which only the first event has an arguments type of its own. The releasing half reports
        /// through bare AsyncCompletedEventArgs, so its handler sees nothing beyond success, error
        /// or cancellation.
        /// </summary>
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.CreateLockCompletedEventArgs> CreateLockCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> RemoveLockCompleted;
        
        /// <summary>
        /// The add and remove accessors the compiler generates for field-like events swap the
        /// delegate with an interlocked compare-and-exchange loop, so handlers subscribed from
        /// several threads at once are not lost.
        /// </summary>
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.GetLizenzenCompletedEventArgs> GetLizenzenCompleted;
        
        /// <summary>
        /// LoadReportSettingsGroup here and LoadReportSettingsGroupsArchiv and
        /// LoadReportSettingsGroupsMandant further down are three separate events with three
        /// different arguments types. A handler on one of them never sees completions reported
        /// through the others.
        /// </summary>
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LoadReportSettingsGroupCompletedEventArgs> LoadReportSettingsGroupCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LoadReportHeadersCompletedEventArgs> LoadReportHeadersCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LoadReportFootersCompletedEventArgs> LoadReportFootersCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LoadMandantIABJahreCompletedEventArgs> LoadMandantIABJahreCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LoadKostenstelleCompletedEventArgs> LoadKostenstelleCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LoadKamDataCompletedEventArgs> LoadKamDataCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LoadOposBelegeByZahlungsplanIdsCompletedEventArgs> LoadOposBelegeByZahlungsplanIdsCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LoadOffeneOposBelegeCompletedEventArgs> LoadOffeneOposBelegeCompleted;
        
        /// <summary>
        /// LoadMandantSettings here and SaveMandantSettings further down both have arguments types
        /// of their own, unlike several other load and save pairs in this class, where only the
        /// load side does.
        /// </summary>
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LoadMandantSettingsCompletedEventArgs> LoadMandantSettingsCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.FindOposBelegByBetragCompletedEventArgs> FindOposBelegByBetragCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LoadNamedKontenCompletedEventArgs> LoadNamedKontenCompleted;
        
        /// <summary>
        /// A name starting with Save says nothing about the arguments type. SaveUmsatz,
        /// SaveKamSuche, SaveCsvImportSettings and SaveSachkonto have types of their own, while
        /// SaveMatchScore, SaveBausteine, SaveConfig and SaveGlobalOptions use bare
        /// AsyncCompletedEventArgs. Check the declared type before writing a handler that expects
        /// more than Error and Cancelled.
        /// </summary>
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.SaveUmsatzCompletedEventArgs> SaveUmsatzCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.OffeneKamBuchungenCompletedEventArgs> OffeneKamBuchungenCompleted;
        
        /// <summary>
        /// Of the three KamSuche events, LoadKamSuchen and SaveKamSuche carry their own arguments
        /// types, and DeleteKamSuche reports only through AsyncCompletedEventArgs.
        /// </summary>
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LoadKamSuchenCompletedEventArgs> LoadKamSuchenCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.SaveKamSucheCompletedEventArgs> SaveKamSucheCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteKamSucheCompleted;
        
        /// <summary>
        /// LoadMatchScore has its own arguments type, while SaveMatchScore and
        /// ClearMandantScoreSettings both use AsyncCompletedEventArgs, so one handler method taking
        /// that type can serve both of those.
        /// </summary>
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LoadMatchScoreCompletedEventArgs> LoadMatchScoreCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SaveMatchScoreCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> ClearMandantScoreSettingsCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteKamBuchungCompleted;
        
        /// <summary>
        /// The Bausteine events follow the same split: the load event has its own arguments type,
        /// and SaveBausteine and ClearMandantBausteine share the bare AsyncCompletedEventArgs.
        /// </summary>
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LoadBausteineCompletedEventArgs> LoadBausteineCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SaveBausteineCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> ClearMandantBausteineCompleted;
        
        /// <summary>
        /// Both the event and its arguments type are spelled LoadLoadDbtKrdKndNrPattern, and
        /// subscribing code must match that spelling exactly. The Save and Clear events that follow
        /// use the shorter stem and bare AsyncCompletedEventArgs.
        /// </summary>
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LoadLoadDbtKrdKndNrPatternCompletedEventArgs> LoadLoadDbtKrdKndNrPatternCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SaveDbtKrdKndNrPatternCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> ClearDbtKrdKndNrPatternCompleted;
        
        /// <summary>
        /// LoadAuszuege and LoadAuszuegeAndOrdneZu are two independent events, each with its own
        /// arguments type. Subscribing to one does not catch completions of the other.
        /// </summary>
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LoadAuszuegeCompletedEventArgs> LoadAuszuegeCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LoadAuszuegeAndOrdneZuCompletedEventArgs> LoadAuszuegeAndOrdneZuCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.UploadStaFileCompletedEventArgs> UploadStaFileCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.SachKontoIdFromKamAuszugIdCompletedEventArgs> SachKontoIdFromKamAuszugIdCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LoadAuszugCompletedEventArgs> LoadAuszugCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LoadKamAuszugCompletedEventArgs> LoadKamAuszugCompleted;
        
        /// <summary>
        /// All nine numbered search events, for Kostentraeger, Kostenstelle and Steuerschluessel
        /// with suffixes 1 to 3, declare separate arguments types. A handler written for one
        /// numbered event can be attached to a sibling only if its parameter type is one that both
        /// arguments types convert to, for example a shared base type.
        /// </summary>
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.SearchKostentraeger1CompletedEventArgs> SearchKostentraeger1Completed;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.SearchKostentraeger2CompletedEventArgs> SearchKostentraeger2Completed;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.SearchKostentraeger3CompletedEventArgs> SearchKostentraeger3Completed;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.SearchKostenstelle1CompletedEventArgs> SearchKostenstelle1Completed;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.SearchKostenstelle2CompletedEventArgs> SearchKostenstelle2Completed;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.SearchKostenstelle3CompletedEventArgs> SearchKostenstelle3Completed;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.SearchSteuerschluessel1CompletedEventArgs> SearchSteuerschluessel1Completed;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.SearchSteuerschluessel2CompletedEventArgs> SearchSteuerschluessel2Completed;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.SearchSteuerschluessel3CompletedEventArgs> SearchSteuerschluessel3Completed;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LockKontoCompletedEventArgs> LockKontoCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> UnlockKontoCompleted;
        
        /// <summary>
        /// An attached handler's delegate holds a reference to its target object, so that object
        /// stays reachable for as long as the client is. Long-lived clients should have handlers
        /// removed when their owners go away, or those owners cannot be collected.
        /// </summary>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SaveImportedDataCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SaveBuchungBilanzDumpsCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteBuchungBilanzDumpsCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SaveUserBuchungPreselectCompleted;
        
        /// <summary>
        /// LoadUserBuchungFilter has its own arguments type, while SaveUserBuchungPreselect above
        /// uses bare AsyncCompletedEventArgs. The two names do not share a stem, so any pairing
        /// between them has to be found by exact name.
        /// </summary>
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LoadUserBuchungFilterCompletedEventArgs> LoadUserBuchungFilterCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LoadCsvImportSettingsCompletedEventArgs> LoadCsvImportSettingsCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.SaveCsvImportSettingsCompletedEventArgs> SaveCsvImportSettingsCompleted;
        
        /// <summary>
        /// Both config load events carry arguments types of their own, and both config save events
        /// use bare AsyncCompletedEventArgs, with or without the AuthenticatedUser suffix.
        /// </summary>
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LoadConfigCompletedEventArgs> LoadConfigCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LoadConfigAuthenticatedUserCompletedEventArgs> LoadConfigAuthenticatedUserCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SaveConfigCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SaveConfigAuthenticatedUserCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.SaveMandantSettingsCompletedEventArgs> SaveMandantSettingsCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LoadGlobalOptionsCompletedEventArgs> LoadGlobalOptionsCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SaveGlobalOptionsCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> MoveDtsKontoauszuegeCompleted;
        
        /// <summary>
        /// If one handler of an event throws, delegate invocation stops there and the handlers
        /// after it in the invocation list do not run for that completion. Handlers on these and
        /// other events should catch their own exceptions when several subscribers depend on being
        /// called.
        /// </summary>
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.ValidateKamBuchungCompletedEventArgs> ValidateKamBuchungCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.FinishKamBuchungCompletedEventArgs> FinishKamBuchungCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.BookKamBuchungenCompletedEventArgs> BookKamBuchungenCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.GetPersonenkontenSimpleCompletedEventArgs> GetPersonenkontenSimpleCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.GetPersonenkontenCompletedEventArgs> GetPersonenkontenCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.GetSachkontenForSelectionCompletedEventArgs> GetSachkontenForSelectionCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.GetSachkontenForSelectionByKontenplanNummerCompletedEventArgs> GetSachkontenForSelectionByKontenplanNummerCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.GetPersonenkontenForSelectionCompletedEventArgs> GetPersonenkontenForSelectionCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.GetKontoCompletedEventArgs> GetKontoCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.GetKontoBeforeCompletedEventArgs> GetKontoBeforeCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.GetKontoAfterCompletedEventArgs> GetKontoAfterCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.GetKontoNameCompletedEventArgs> GetKontoNameCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.GetSkontoKontoIdByStsIdCompletedEventArgs> GetSkontoKontoIdByStsIdCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.SaveSachkontoCompletedEventArgs> SaveSachkontoCompleted;
        
        /// <summary>
        /// Singular and plural forms are separate events: DeleteSachkonto and DeleteSachkonten,
        /// like DeletePersonenkonto and DeletePersonenkonten below, each have their own arguments
        /// type. Code that must react to both has to subscribe to both.
        /// </summary>
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.DeleteSachkontoCompletedEventArgs> DeleteSachkontoCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.DeleteSachkontenCompletedEventArgs> DeleteSachkontenCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.CopySachkontoCompletedEventArgs> CopySachkontoCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.CreateKontoIndexCompletedEventArgs> CreateKontoIndexCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.DeletePersonenkontoCompletedEventArgs> DeletePersonenkontoCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.DeletePersonenkontenCompletedEventArgs> DeletePersonenkontenCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.SynchronizePersonenkontoWithAccessCompletedEventArgs> SynchronizePersonenkontoWithAccessCompleted;
        
        /// <summary>
        /// CopyArchivKontoToMandantWithFunction and CopyArchivKontoToMandant are distinct events
        /// with distinct arguments types. A handler on one is not called when the other completes.
        /// </summary>
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.CopyArchivKontoToMandantWithFunctionCompletedEventArgs> CopyArchivKontoToMandantWithFunctionCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.CopyArchivKontoToMandantCompletedEventArgs> CopyArchivKontoToMandantCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.ExistsSachkontoKontonummerCompletedEventArgs> ExistsSachkontoKontonummerCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.IsKontoVerdichtbarCompletedEventArgs> IsKontoVerdichtbarCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.IsKontoVerdichtetCompletedEventArgs> IsKontoVerdichtetCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.CountKamBuchungenCompletedEventArgs> CountKamBuchungenCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.ExternBuchenCompletedEventArgs> ExternBuchenCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.ExternBuchenWithSpecialTransactionCompletedEventArgs> ExternBuchenWithSpecialTransactionCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.CalculateBuchungCompletedEventArgs> CalculateBuchungCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.ValidateBuchungCompletedEventArgs> ValidateBuchungCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.GetCurrentFibuWirtschaftsjahrCompletedEventArgs> GetCurrentFibuWirtschaftsjahrCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.GetWirtschaftsjahrCompletedEventArgs> GetWirtschaftsjahrCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.GetWirtschaftsjahrByDateCompletedEventArgs> GetWirtschaftsjahrByDateCompleted;
        
        /// <summary>
        /// GetKontenplan and GetKontenplaene are two events that differ only by the plural ending,
        /// each with its own arguments type, so the exact name decides which completions a handler
        /// receives.
        /// </summary>
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.GetKontenplanCompletedEventArgs> GetKontenplanCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.GetDavonPositionenCompletedEventArgs> GetDavonPositionenCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.GetKontenplaeneCompletedEventArgs> GetKontenplaeneCompleted;
        
        /// <summary>
        /// GetTextbausteineArchiv and GetTextbausteineMandant here are separate from
        /// LoadTextbausteineMandant and LoadTextbausteineArchiv further down. The Get and Load
        /// forms are four independent events with four arguments types.
        /// </summary>
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.GetTextbausteineArchivCompletedEventArgs> GetTextbausteineArchivCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.GetTextbausteineMandantCompletedEventArgs> GetTextbausteineMandantCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.ExistsKostenstellenNumberCompletedEventArgs> ExistsKostenstellenNumberCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.ExistsKostentraegerNumberCompletedEventArgs> ExistsKostentraegerNumberCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.GetKostenstelleCompletedEventArgs> GetKostenstelleCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.SaveKostenstelleCompletedEventArgs> SaveKostenstelleCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.GetKostenstellenCompletedEventArgs> GetKostenstellenCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.GetKostentraegersCompletedEventArgs> GetKostentraegersCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.ExistsKostenstellengruppeNumberCompletedEventArgs> ExistsKostenstellengruppeNumberCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.ExistsKostentraegergruppeNumberCompletedEventArgs> ExistsKostentraegergruppeNumberCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.GetKostenstellengruppeCompletedEventArgs> GetKostenstellengruppeCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.SaveKostenstellengruppeCompletedEventArgs> SaveKostenstellengruppeCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.GetKostenstellengruppenCompletedEventArgs> GetKostenstellengruppenCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.GetKostentraegergruppenCompletedEventArgs> GetKostentraegergruppenCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.SearchKostenstellenCompletedEventArgs> SearchKostenstellenCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.SearchKostentraegerCompletedEventArgs> SearchKostentraegerCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.SearchKostenstellenGruppenCompletedEventArgs> SearchKostenstellenGruppenCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.SearchKostentraegerGruppenCompletedEventArgs> SearchKostentraegerGruppenCompleted;
        
        /// <summary>
        /// DeleteKostenstellenGruppe has an arguments type of its own, as do the Sachkonto and
        /// Personenkonto delete events. DeleteKamSuche, DeleteKasseBuchungen and most other delete
        /// events report only through AsyncCompletedEventArgs.
        /// </summary>
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.DeleteKostenstellenGruppeCompletedEventArgs> DeleteKostenstellenGruppeCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.HasFibuKostenstellenLizenzCompletedEventArgs> HasFibuKostenstellenLizenzCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.GetCulturesUsableCompletedEventArgs> GetCulturesUsableCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LoadSolmerexBwaSimpleCompletedEventArgs> LoadSolmerexBwaSimpleCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LoadGliederungListMandantCompletedEventArgs> LoadGliederungListMandantCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LoadGliederungMultiLingCulturesCompletedEventArgs> LoadGliederungMultiLingCulturesCompleted;
        
        /// <summary>
        /// GenerateReportDokumentName and GenerateReportDokumentName2 are unrelated as far as the
        /// type system goes: the suffix gives a different event and a different arguments type.
        /// </summary>
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.GenerateReportDokumentNameCompletedEventArgs> GenerateReportDokumentNameCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.GenerateReportDokumentName2CompletedEventArgs> GenerateReportDokumentName2Completed;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LoadReportsCompletedEventArgs> LoadReportsCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LoadReportFilesSimpleCompletedEventArgs> LoadReportFilesSimpleCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LoadReportSettingsGroupsArchivCompletedEventArgs> LoadReportSettingsGroupsArchivCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LoadReportSettingsGroupsMandantCompletedEventArgs> LoadReportSettingsGroupsMandantCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.CalculateReportC1CompletedEventArgs> CalculateReportC1Completed;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.CalculateReportXlsCompletedEventArgs> CalculateReportXlsCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LoadDokumentContentCompletedEventArgs> LoadDokumentContentCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.GetAfaBuchungBilanzContainerCompletedEventArgs> GetAfaBuchungBilanzContainerCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.NeedAnlagValidWizardCompletedEventArgs> NeedAnlagValidWizardCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.FindImportableArchivKontoForMandantCompletedEventArgs> FindImportableArchivKontoForMandantCompleted;
        
        /// <summary>
        /// SearchKonten, SearchKontenEx and GetSearchResultCount each raise through their own
        /// event, so a caller waiting for results and for a count has to subscribe to each of them.
        /// </summary>
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.SearchKontenCompletedEventArgs> SearchKontenCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.SearchKontenExCompletedEventArgs> SearchKontenExCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.GetSearchResultCountCompletedEventArgs> GetSearchResultCountCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.CheckSachkontenMandantKanzleiCompletedEventArgs> CheckSachkontenMandantKanzleiCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.CheckSachkontenMandantMandantCompletedEventArgs> CheckSachkontenMandantMandantCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.CheckSachkontenArchivKanzleiVallaliaCompletedEventArgs> CheckSachkontenArchivKanzleiVallaliaCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LoadKommentarHistoryCompletedEventArgs> LoadKommentarHistoryCompleted;
        
        /// <summary>
        /// SaveKommentare has its own arguments type, while SaveKommentareSettings further down
        /// reports only through AsyncCompletedEventArgs, although LoadKommentareSettings has a type
        /// of its own.
        /// </summary>
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.SaveKommentareCompletedEventArgs> SaveKommentareCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LoadKommentareCompletedEventArgs> LoadKommentareCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LoadKommentareSettingsCompletedEventArgs> LoadKommentareSettingsCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SaveKommentareSettingsCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LoadKommentarObjectCompletedEventArgs> LoadKommentarObjectCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LoadKasseEinstellungenCompletedEventArgs> LoadKasseEinstellungenCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.SaveKasseEinstellungenCompletedEventArgs> SaveKasseEinstellungenCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LoadKasseZeitraumdatenCompletedEventArgs> LoadKasseZeitraumdatenCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.SaveKasseZeitraumdatenCompletedEventArgs> SaveKasseZeitraumdatenCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LoadKasseBuchungenCompletedEventArgs> LoadKasseBuchungenCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LoadKasseBuchungenExCompletedEventArgs> LoadKasseBuchungenExCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LoadKasseBuchungHistoryCompletedEventArgs> LoadKasseBuchungHistoryCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LoadKasseBuchungstexteCompletedEventArgs> LoadKasseBuchungstexteCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.SaveKasseBuchungenCompletedEventArgs> SaveKasseBuchungenCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteKasseBuchungenCompleted;
        
        /// <summary>
        /// The event and its arguments type contain the letter ü. C# accepts Unicode letters in
        /// identifiers, but the source has to be stored in an encoding that keeps that character,
        /// or the identifier changes and code subscribing to it no longer compiles.
        /// </summary>
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.GetKasseEndgültigFibuBisCompletedEventArgs> GetKasseEndgültigFibuBisCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.GetKasseEinnahmenAusgabenCompletedEventArgs> GetKasseEinnahmenAusgabenCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.GetKasseLetzteBelegnummerCompletedEventArgs> GetKasseLetzteBelegnummerCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.GetKasseLetztesBuchungsdatumCompletedEventArgs> GetKasseLetztesBuchungsdatumCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> UpdateBelegnummernCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.GetKasseBebuchteTageCompletedEventArgs> GetKasseBebuchteTageCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LoadKassenBerichteCompletedEventArgs> LoadKassenBerichteCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LoadKassenBerichtHistoryCompletedEventArgs> LoadKassenBerichtHistoryCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.SaveKassenBerichteCompletedEventArgs> SaveKassenBerichteCompleted;
        
        /// <summary>
        /// C# identifiers are case-sensitive. DeleteKassenberichteCompleted is written with a
        /// lower-case b, unlike LoadKassenBerichte and SaveKassenBerichte, so subscribing code must
        /// use exactly this casing.
        /// </summary>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteKassenberichteCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LoadKassenBerichtBewegungenCompletedEventArgs> LoadKassenBerichtBewegungenCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.SaveKassenBerichtBewegungenCompletedEventArgs> SaveKassenBerichtBewegungenCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteKassenBerichtBewegungenCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.GetKassePrivilegeCompletedEventArgs> GetKassePrivilegeCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LoadKasseDokumenteCompletedEventArgs> LoadKasseDokumenteCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LoadKasseBuchungDokumenteCompletedEventArgs> LoadKasseBuchungDokumenteCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SaveKasseBuchungDokumentCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteKasseBuchungDokumentCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.ExportKasseBuchungenCompletedEventArgs> ExportKasseBuchungenCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.SaveKasseDxsoExportCompletedEventArgs> SaveKasseDxsoExportCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LoadKasseDxsoCompletedEventArgs> LoadKasseDxsoCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LoadPersonCompletedEventArgs> LoadPersonCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.GetCurrentWebUserNameCompletedEventArgs> GetCurrentWebUserNameCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.GetKontoIdByFunctionCompletedEventArgs> GetKontoIdByFunctionCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.GetKontoIdByNumberCompletedEventArgs> GetKontoIdByNumberCompleted;
        
        /// <summary>
        /// CreateDebitor, CreateKreditor, CreateKreditorByModel and the two Number variants each
        /// have their own event and arguments type. A handler for CreateKreditor does not fire for
        /// CreateKreditorByModel.
        /// </summary>
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.CreateDebitorCompletedEventArgs> CreateDebitorCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.CreateKreditorCompletedEventArgs> CreateKreditorCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.CreateKreditorByModelCompletedEventArgs> CreateKreditorByModelCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.CreateDebitorNumberCompletedEventArgs> CreateDebitorNumberCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.CreateKreditorNumberCompletedEventArgs> CreateKreditorNumberCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.GetPersonenkontoCompletedEventArgs> GetPersonenkontoCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.SavePersonenkontoCompletedEventArgs> SavePersonenkontoCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.GetSachkontenCompletedEventArgs> GetSachkontenCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.GetSachkontoCompletedEventArgs> GetSachkontoCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.GetSachkontenByFunktionCompletedEventArgs> GetSachkontenByFunktionCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.GetSachkontenSimpleCompletedEventArgs> GetSachkontenSimpleCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LoadTemplateCompletedEventArgs> LoadTemplateCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.UserNameFromCompletedEventArgs> UserNameFromCompleted;
        
        /// <summary>
        /// GetMandantOptions has its own arguments type, and SetMandantOptions reports only through
        /// AsyncCompletedEventArgs, so only the first can hand its handler anything beyond success
        /// or failure.
        /// </summary>
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.GetMandantOptionsCompletedEventArgs> GetMandantOptionsCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetMandantOptionsCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LoadKontenByWjRangeAndNummerRangeCompletedEventArgs> LoadKontenByWjRangeAndNummerRangeCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.GetKontenZuweisungCompletedEventArgs> GetKontenZuweisungCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.BerechnungBruttoCompletedEventArgs> BerechnungBruttoCompleted;
        
        /// <summary>
        /// The three ParseBuchungTextbausteinText events, with the BySuchname suffix, the
        /// ByBausteinId suffix or no suffix, are independent and each has its own arguments type.
        /// </summary>
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.ParseBuchungTextbausteinTextBySuchnameCompletedEventArgs> ParseBuchungTextbausteinTextBySuchnameCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.ParseBuchungTextbausteinTextByBausteinIdCompletedEventArgs> ParseBuchungTextbausteinTextByBausteinIdCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.ParseBuchungTextbausteinTextCompletedEventArgs> ParseBuchungTextbausteinTextCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.SaveTextbausteinCompletedEventArgs> SaveTextbausteinCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LoadTextbausteineMandantCompletedEventArgs> LoadTextbausteineMandantCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LoadTextbausteineArchivCompletedEventArgs> LoadTextbausteineArchivCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.CheckMultiBuchungVerrechnungKontenCompletedEventArgs> CheckMultiBuchungVerrechnungKontenCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.SaveBuchungCompletedEventArgs> SaveBuchungCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.SaveBuchungenCompletedEventArgs> SaveBuchungenCompleted;
        
        /// <summary>
        /// SaveBuchungen has its own arguments type, and RemoveBuchungen and the
        /// BuchungBilanzDokument save and remove events use bare AsyncCompletedEventArgs.
        /// </summary>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> RemoveBuchungenCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SaveBuchungBilanzDokumentCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> RemoveBuchungBilanzDokumentCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> RemoveBuchungBilanzByIdsNoticeDocAndUStVaCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.IsUStVASecondActivationRunningCompletedEventArgs> IsUStVASecondActivationRunningCompleted;
        
        /// <summary>
        /// IsBuchungZM and IsBuchungZM2, like IsUStVAInPool and IsUStVAInPool2 or LoadLastMeldung
        /// and LoadLastMeldung2 below, are separate events. A handler on the unnumbered form never
        /// receives completions of the numbered one.
        /// </summary>
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.IsBuchungZMCompletedEventArgs> IsBuchungZMCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.IsBuchungZM2CompletedEventArgs> IsBuchungZM2Completed;
        
        /// <summary>
        /// The underscore in the UStVASecond_ and UStVAFirst_ names is part of each identifier.
        /// Subscribing code has to include it, and it creates no nested member or namespace.
        /// </summary>
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.UStVASecond_LoadUStVABuchungenCompletedEventArgs> UStVASecond_LoadUStVABuchungenCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.UStVASecond_IsMigrationAltePgUStVACompletedEventArgs> UStVASecond_IsMigrationAltePgUStVACompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.UStVASecond_LoadLastUStVABuchungenCompletedEventArgs> UStVASecond_LoadLastUStVABuchungenCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.UStVASecond_IdentifyMonatJahrCompletedEventArgs> UStVASecond_IdentifyMonatJahrCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.UStVASecond_IsUStVAInPoolCompletedEventArgs> UStVASecond_IsUStVAInPoolCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.UStVASecond_IsUStVAInPool2CompletedEventArgs> UStVASecond_IsUStVAInPool2Completed;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.UStVASecond_LoadUStVAInPool2CompletedEventArgs> UStVASecond_LoadUStVAInPool2Completed;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.UStVASecond_CheckVAIsSentCompletedEventArgs> UStVASecond_CheckVAIsSentCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.UStVASecond_ResetMeldungMitStornoBuchungCompletedEventArgs> UStVASecond_ResetMeldungMitStornoBuchungCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.UStVASecond_LoadListMeldungenCompletedEventArgs> UStVASecond_LoadListMeldungenCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.UStVASecond_LoadLastMeldungCompletedEventArgs> UStVASecond_LoadLastMeldungCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.UStVASecond_LoadLastMeldung2CompletedEventArgs> UStVASecond_LoadLastMeldung2Completed;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.UStVAFirst_LoeschenUStVAAbgabeMitStornoBuchungCompletedEventArgs> UStVAFirst_LoeschenUStVAAbgabeMitStornoBuchungCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LoadUStVARhytmenCompletedEventArgs> LoadUStVARhytmenCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.RecalculationBuchungenCompletedEventArgs> RecalculationBuchungenCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.RecalculationBuchungenCanRecalculateCompletedEventArgs> RecalculationBuchungenCanRecalculateCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.RecalculationBuchungenCanRecalculateAbDatumCompletedEventArgs> RecalculationBuchungenCanRecalculateAbDatumCompleted;
        
        /// <summary>
        /// UStVAFirst_WriteUSTVAKorrektur spells USTVA in capitals, unlike the UStVA spelling in
        /// the neighbouring names, and C# treats the two spellings as different identifiers.
        /// </summary>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> UStVAFirst_WriteUSTVAKorrekturCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.IstUStVAMinderungMoeglichCompletedEventArgs> IstUStVAMinderungMoeglichCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.IstUStVAMinderungGesetztCompletedEventArgs> IstUStVAMinderungGesetztCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SpeichernUStVAMinderungCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> LoeschenUStVAMinderungCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.IsRapUrsprungsbuchungCompletedEventArgs> IsRapUrsprungsbuchungCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.IsActiveUStVASecondCompletedEventArgs> IsActiveUStVASecondCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.UStVAFirst_CheckUStVACompletedEventArgs> UStVAFirst_CheckUStVACompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.UStVASecond_CheckUStVADialogeCompletedEventArgs> UStVASecond_CheckUStVADialogeCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.UStVAFirst_CheckUStVAInPoolCompletedEventArgs> UStVAFirst_CheckUStVAInPoolCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.GetLetzteUStVAAbgabeDateTimeCompletedEventArgs> GetLetzteUStVAAbgabeDateTimeCompleted;
        
        /// <summary>
        /// LoadLastSondermeldungOSS, LoadListSondermeldungOSS and the two
        /// LoadSondermeldungOSSMandantNiederlWarenl events each have their own arguments type,
        /// including the ByIds variant.
        /// </summary>
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LoadLastSondermeldungOSSCompletedEventArgs> LoadLastSondermeldungOSSCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LoadListSondermeldungOSSCompletedEventArgs> LoadListSondermeldungOSSCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LoadSondermeldungOSSMandantNiederlWarenlCompletedEventArgs> LoadSondermeldungOSSMandantNiederlWarenlCompleted;
        
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.LoadSondermeldungOSSMandantNiederlWarenlByIdsCompletedEventArgs> LoadSondermeldungOSSMandantNiederlWarenlByIdsCompleted;
        
        /// <summary>
        /// Outside FibuServiceClient, code can only add or remove handlers on this or any other
        /// event declared here, because a field-like event exposes only its add and remove
        /// accessors beyond its own class. Raising the event is possible only from inside the
        /// class.
        /// </summary>
        public event System.EventHandler<Vallalia.Data.Online.WebFibu.PruefenUStIdNummerAuslaendischCompletedEventArgs> PruefenUStIdNummerAuslaendischCompleted;
    }
}

#pragma warning restore 1591
