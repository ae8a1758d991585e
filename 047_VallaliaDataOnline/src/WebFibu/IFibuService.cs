#pragma warning disable 1591
namespace Vallalia.Data.Online.WebFibu
{
    /// <summary>
    /// Contract of the Fibu web service, as the FibuServiceClient parts call it through base.Channel.
    /// </summary>
    [System.ServiceModel.ServiceContract(ConfigurationName = "WebFibu.IFibuService")]
    public interface IFibuService
    {
        System.Nullable<decimal> EndBerechnungBrutto(System.IAsyncResult result);

        Vallalia.Data.TransportBox EndBookKamBuchungen(out Vallalia.Data.TransportBox fehler, global::System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        bool CalculateBuchung(out TransportBox result, TransportBox buchung);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginCalculateBuchung(TransportBox buchung, System.AsyncCallback callback, object asyncState);

        bool EndCalculateBuchung(out TransportBox result1, System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        System.IO.Stream CalculateReportC1(TransportBox viewReport, long mandantId, System.DateTime stichtag, System.DateTime druckdatum, float dpi);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginCalculateReportC1(TransportBox viewReport, long mandantId, System.DateTime stichtag, System.DateTime druckdatum, float dpi, System.AsyncCallback callback, object asyncState);

        System.IO.Stream EndCalculateReportC1(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        System.IO.Stream CalculateReportXls(TransportBox viewReport, long mandantId, System.DateTime stichtag, System.DateTime druckdatum, float dpi);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginCalculateReportXls(TransportBox viewReport, long mandantId, System.DateTime stichtag, System.DateTime druckdatum, float dpi, System.AsyncCallback callback, object asyncState);

        System.IO.Stream EndCalculateReportXls(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Lizenzen.LicenseCheckResult CheckLicenceNewErfassung(long mandantId, System.DateTime belegdatum);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginCheckLicenceNewErfassung(long mandantId, System.DateTime belegdatum, System.AsyncCallback callback, object asyncState);

        Vallalia.Lizenzen.LicenseCheckResult EndCheckLicenceNewErfassung(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Lizenzen.LicenseCheckResult CheckLicenceNewKassenkonto(long mandantId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginCheckLicenceNewKassenkonto(long mandantId, System.AsyncCallback callback, object asyncState);

        Vallalia.Lizenzen.LicenseCheckResult EndCheckLicenceNewKassenkonto(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox CheckMultiBuchungVerrechnungKonten(TransportBox buchung);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginCheckMultiBuchungVerrechnungKonten(TransportBox buchung, System.AsyncCallback callback, object asyncState);

        TransportBox EndCheckMultiBuchungVerrechnungKonten(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        void CheckPermission(Vallalia.Security.MandantPrivilege privilege, long mandantId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginCheckPermission(Vallalia.Security.MandantPrivilege privilege, long mandantId, System.AsyncCallback callback, object asyncState);

        void EndCheckPermission(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        bool CheckPermissionRewe(out string deniedText, long mandantId, Vallalia.Rechnungswesen.RewePermissionTypes permission);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginCheckPermissionRewe(long mandantId, Vallalia.Rechnungswesen.RewePermissionTypes permission, System.AsyncCallback callback, object asyncState);

        bool EndCheckPermissionRewe(out string deniedText, System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Data.TransportBox CheckSachkontenArchivKanzleiVallalia(System.DateTime auswertungsdatum, Vallalia.Abschlussarten abschluss, long kontenplanId, long[] currentKontenIds, Vallalia.Rechnungswesen.Check.CheckedSachkontoPropertyTypes[] currentProperties, Vallalia.Rechnungswesen.Check.CheckedSachkontenGlobalTypes[] currentGlobals);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginCheckSachkontenArchivKanzleiVallalia(System.DateTime auswertungsdatum, Vallalia.Abschlussarten abschluss, long kontenplanId, long[] currentKontenIds, Vallalia.Rechnungswesen.Check.CheckedSachkontoPropertyTypes[] currentProperties, Vallalia.Rechnungswesen.Check.CheckedSachkontenGlobalTypes[] currentGlobals, System.AsyncCallback callback, object asyncState);

        Vallalia.Data.TransportBox EndCheckSachkontenArchivKanzleiVallalia(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox CheckSachkontenMandantKanzlei(System.DateTime auswertungsdatum, Vallalia.Abschlussarten abschluss, long kontenplanId, long currentMandantId, long[] currentKontenIds, Vallalia.Rechnungswesen.Check.CheckedSachkontoPropertyTypes[] currentProperties, Vallalia.Rechnungswesen.Check.CheckedSachkontenGlobalTypes[] currentGlobals);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginCheckSachkontenMandantKanzlei(System.DateTime auswertungsdatum, Vallalia.Abschlussarten abschluss, long kontenplanId, long currentMandantId, long[] currentKontenIds, Vallalia.Rechnungswesen.Check.CheckedSachkontoPropertyTypes[] currentProperties, Vallalia.Rechnungswesen.Check.CheckedSachkontenGlobalTypes[] currentGlobals, System.AsyncCallback callback, object asyncState);

        TransportBox EndCheckSachkontenMandantKanzlei(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Data.TransportBox CheckSachkontenMandantMandant(System.DateTime auswertungsdatum, Vallalia.Abschlussarten abschluss, long kontenplanId, long currentMandantId, long[] currentKontenIds, Vallalia.Rechnungswesen.Check.CheckedSachkontoPropertyTypes[] currentProperties, Vallalia.Rechnungswesen.Check.CheckedSachkontenGlobalTypes[] currentGlobals, long compareMandantId, int compareMandantKontoStellenerweiterung, bool compareMandantKontoStellenerweiterungTruncate);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginCheckSachkontenMandantMandant(System.DateTime auswertungsdatum, Vallalia.Abschlussarten abschluss, long kontenplanId, long currentMandantId, long[] currentKontenIds, Vallalia.Rechnungswesen.Check.CheckedSachkontoPropertyTypes[] currentProperties, Vallalia.Rechnungswesen.Check.CheckedSachkontenGlobalTypes[] currentGlobals, long compareMandantId, int compareMandantKontoStellenerweiterung, bool compareMandantKontoStellenerweiterungTruncate, System.AsyncCallback callback, object asyncState);

        Vallalia.Data.TransportBox EndCheckSachkontenMandantMandant(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        void ClearDbtKrdKndNrPattern(long mandantId, bool everyOne);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginClearDbtKrdKndNrPattern(long mandantId, bool everyOne, System.AsyncCallback callback, object asyncState);

        void EndClearDbtKrdKndNrPattern(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        void ClearMandantBausteine(long mandantId, string verwendung);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginClearMandantBausteine(long mandantId, string verwendung, System.AsyncCallback callback, object asyncState);

        void EndClearMandantBausteine(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        void ClearMandantScoreSettings(long mandantId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginClearMandantScoreSettings(long mandantId, System.AsyncCallback callback, object asyncState);

        void EndClearMandantScoreSettings(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        long CopyArchivKontoToMandant(long mandantId, long archivKontoId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginCopyArchivKontoToMandant(long mandantId, long archivKontoId, System.AsyncCallback callback, object asyncState);

        long EndCopyArchivKontoToMandant(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        long[] CopyArchivKontoToMandantWithFunction(long mandantId, Vallalia.Kontenfunktionen kontenfunktion, long ktoPlanNr);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginCopyArchivKontoToMandantWithFunction(long mandantId, Vallalia.Kontenfunktionen kontenfunktion, long ktoPlanNr, System.AsyncCallback callback, object asyncState);

        long[] EndCopyArchivKontoToMandantWithFunction(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox CopySachkonto(out string message, TransportBox konto, TransportBox kontenplan, string newNumber, bool clearKontonummern);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginCopySachkonto(TransportBox konto, TransportBox kontenplan, string newNumber, bool clearKontonummern, System.AsyncCallback callback, object asyncState);

        TransportBox EndCopySachkonto(out string message, System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        int CountKamBuchungen(long kontoId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginCountKamBuchungen(long kontoId, System.AsyncCallback callback, object asyncState);

        int EndCountKamBuchungen(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Data.TransportBox CreateDebitor(long mandantId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginCreateDebitor(long mandantId, System.AsyncCallback callback, object asyncState);

        Vallalia.Data.TransportBox EndCreateDebitor(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        bool CreateDebitorNumber(Vallalia.Data.TransportBox debitor);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginCreateDebitorNumber(Vallalia.Data.TransportBox debitor, System.AsyncCallback callback, object asyncState);

        bool EndCreateDebitorNumber(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        string CreateKontoIndex(TransportBox konto, long kontenplanId, string kontoNummer);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginCreateKontoIndex(TransportBox konto, long kontenplanId, string kontoNummer, System.AsyncCallback callback, object asyncState);

        string EndCreateKontoIndex(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Data.TransportBox CreateKreditor(long mandantId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginCreateKreditor(long mandantId, System.AsyncCallback callback, object asyncState);

        Vallalia.Data.TransportBox EndCreateKreditor(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Data.TransportBox CreateKreditorByModel(long mandantId, Vallalia.Data.Stammdaten.Models.KreditorCreationModel model);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginCreateKreditorByModel(long mandantId, Vallalia.Data.Stammdaten.Models.KreditorCreationModel model, System.AsyncCallback callback, object asyncState);

        Vallalia.Data.TransportBox EndCreateKreditorByModel(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        bool CreateKreditorNumber(Vallalia.Data.TransportBox kreditor);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginCreateKreditorNumber(Vallalia.Data.TransportBox kreditor, System.AsyncCallback callback, object asyncState);

        bool EndCreateKreditorNumber(System.IAsyncResult result);

        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/IOnlineService/CreateLock", ReplyAction = "http://tempuri.org/IOnlineService/CreateLockResponse")]
        System.Tuple<bool, string> CreateLock(string fileName, string programName);

        [System.ServiceModel.OperationContract(AsyncPattern = true, Action = "http://tempuri.org/IOnlineService/CreateLock", ReplyAction = "http://tempuri.org/IOnlineService/CreateLockResponse")]
        System.IAsyncResult BeginCreateLock(string fileName, string programName, System.AsyncCallback callback, object asyncState);

        System.Tuple<bool, string> EndCreateLock(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        void DeleteAbstimmStatus(long mandantId, long abstimmstatusId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginDeleteAbstimmStatus(long mandantId, long abstimmstatusId, System.AsyncCallback callback, object asyncState);

        void EndDeleteAbstimmStatus(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        void DeleteAbstimmungen(long mandantId, TransportBox abstimmungen);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginDeleteAbstimmungen(long mandantId, TransportBox abstimmungen, System.AsyncCallback callback, object asyncState);

        void EndDeleteAbstimmungen(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        void DeleteBuchungBilanzDumps(long mandantId, TransportBox kamBuchungIds);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginDeleteBuchungBilanzDumps(long mandantId, TransportBox kamBuchungIds, System.AsyncCallback callback, object asyncState);

        void EndDeleteBuchungBilanzDumps(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        void DeleteKamBuchung(long wirtschaftsjahrId, TransportBox kamBuchung);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginDeleteKamBuchung(long wirtschaftsjahrId, TransportBox kamBuchung, System.AsyncCallback callback, object asyncState);

        void EndDeleteKamBuchung(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        void DeleteKamSuche(long wirtschaftsjahrId, TransportBox kamSuche);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginDeleteKamSuche(long wirtschaftsjahrId, TransportBox kamSuche, System.AsyncCallback callback, object asyncState);

        void EndDeleteKamSuche(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        void DeleteKasseBuchungDokument(Vallalia.Data.TransportBox buchung, long dokumentId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginDeleteKasseBuchungDokument(Vallalia.Data.TransportBox buchung, long dokumentId, System.AsyncCallback callback, object asyncState);

        void EndDeleteKasseBuchungDokument(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        void DeleteKasseBuchungen(Vallalia.Data.TransportBox buchungen);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginDeleteKasseBuchungen(Vallalia.Data.TransportBox buchungen, System.AsyncCallback callback, object asyncState);

        void EndDeleteKasseBuchungen(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        void DeleteKassenBerichtBewegungen(long mandantId, Vallalia.Data.TransportBox bewegungen);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginDeleteKassenBerichtBewegungen(long mandantId, Vallalia.Data.TransportBox bewegungen, System.AsyncCallback callback, object asyncState);

        void EndDeleteKassenBerichtBewegungen(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        void DeleteKassenberichte(Vallalia.Data.TransportBox kassenberichte);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginDeleteKassenberichte(Vallalia.Data.TransportBox kassenberichte, System.AsyncCallback callback, object asyncState);

        void EndDeleteKassenberichte(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        bool DeleteKostenstellenGruppe(out string message, long id);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginDeleteKostenstellenGruppe(long id, System.AsyncCallback callback, object asyncState);

        bool EndDeleteKostenstellenGruppe(out string message, System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        bool DeletePersonenkonten(out string message, long[] kontoIds);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginDeletePersonenkonten(long[] kontoIds, System.AsyncCallback callback, object asyncState);

        bool EndDeletePersonenkonten(out string message, System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        bool DeletePersonenkonto(out string message, long kontoId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginDeletePersonenkonto(long kontoId, System.AsyncCallback callback, object asyncState);

        bool EndDeletePersonenkonto(out string message, System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        bool DeleteSachkonten(out string message, long[] kontoIds);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginDeleteSachkonten(long[] kontoIds, System.AsyncCallback callback, object asyncState);

        bool EndDeleteSachkonten(out string message, System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        bool DeleteSachkonto(out string message, long kontoId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginDeleteSachkonto(long kontoId, System.AsyncCallback callback, object asyncState);

        bool EndDeleteSachkonto(out string message, System.IAsyncResult result);

        [System.ServiceModel.OperationContract(IsOneWay = true, Action = "http://tempuri.org/IOnlineService/DestroySession")]
        void DestroySession(System.Guid sessionId);

        [System.ServiceModel.OperationContract(IsOneWay = true, AsyncPattern = true, Action = "http://tempuri.org/IOnlineService/DestroySession")]
        System.IAsyncResult BeginDestroySession(System.Guid sessionId, System.AsyncCallback callback, object asyncState);

        void EndDestroySession(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        bool DoFibuJahreswechsel(out string errorText, Vallalia.Data.TransportBox settings);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginDoFibuJahreswechsel(Vallalia.Data.TransportBox settings, System.AsyncCallback callback, object asyncState);

        bool EndDoFibuJahreswechsel(out string errorText, System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        long FindImportableArchivKontoForMandant(out bool isHauptKonto, long mandantId, TransportBox kontenplan, string ktoNr);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginFindImportableArchivKontoForMandant(long mandantId, TransportBox kontenplan, string ktoNr, System.AsyncCallback callback, object asyncState);

        long EndFindImportableArchivKontoForMandant(out bool isHauptKonto, System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox FindOposBelegByBetrag(long wirtschaftsjahrId, decimal betrag);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginFindOposBelegByBetrag(long wirtschaftsjahrId, decimal betrag, System.AsyncCallback callback, object asyncState);

        TransportBox EndFindOposBelegByBetrag(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Rechnungswesen.KamBuchungFinished FinishKamBuchung(long wirtschaftsjahrId, long kamBuchungId, long buchungBilanzId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        global::System.IAsyncResult BeginFinishKamBuchung(long wirtschaftsjahrId, long kamBuchungId, long buchungBilanzId, global::System.AsyncCallback callback, object asyncState);

        Vallalia.Rechnungswesen.KamBuchungFinished EndFinishKamBuchung(global::System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        string GenerateReportDokumentName(TransportBox report, TransportBox settings, long mandantId, long wirtschaftsjahrId, System.DateTime stichtag, string alternateDokName);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginGenerateReportDokumentName(TransportBox report, TransportBox settings, long mandantId, long wirtschaftsjahrId, System.DateTime stichtag, string alternateDokName, System.AsyncCallback callback, object asyncState);

        string EndGenerateReportDokumentName(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        string GenerateReportDokumentName2(TransportBox fileReport, TransportBox settings, long mandantId, long wirtschaftsjahrId, System.DateTime stichtag, string alternateDokName);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginGenerateReportDokumentName2(TransportBox fileReport, TransportBox settings, long mandantId, long wirtschaftsjahrId, System.DateTime stichtag, string alternateDokName, System.AsyncCallback callback, object asyncState);

        string EndGenerateReportDokumentName2(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        System.IO.Stream GetAfaBuchungBilanzContainer(System.IO.Stream container);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginGetAfaBuchungBilanzContainer(System.IO.Stream container, System.AsyncCallback callback, object asyncState);

        System.IO.Stream EndGetAfaBuchungBilanzContainer(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        string[] GetCulturesUsable(string[] culturesNames);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginGetCulturesUsable(string[] culturesNames, System.AsyncCallback callback, object asyncState);

        string[] EndGetCulturesUsable(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox GetCurrentFibuWirtschaftsjahr(long mandantId, bool fallbackBilanz, bool loadKontenplan);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginGetCurrentFibuWirtschaftsjahr(long mandantId, bool fallbackBilanz, bool loadKontenplan, System.AsyncCallback callback, object asyncState);

        TransportBox EndGetCurrentFibuWirtschaftsjahr(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        string GetCurrentWebUserName();

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginGetCurrentWebUserName(System.AsyncCallback callback, object asyncState);

        string EndGetCurrentWebUserName(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox GetDavonPositionen();

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginGetDavonPositionen(System.AsyncCallback callback, object asyncState);

        TransportBox EndGetDavonPositionen(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Data.TransportBox GetKasseBebuchteTage(long mandantId, long kontoId, long wjId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginGetKasseBebuchteTage(long mandantId, long kontoId, long wjId, System.AsyncCallback callback, object asyncState);

        Vallalia.Data.TransportBox EndGetKasseBebuchteTage(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Data.TransportBox GetKasseEinnahmenAusgaben(long mandantId, long kontoId, System.DateTime vonDatum, System.DateTime bisDatum);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginGetKasseEinnahmenAusgaben(long mandantId, long kontoId, System.DateTime vonDatum, System.DateTime bisDatum, System.AsyncCallback callback, object asyncState);

        Vallalia.Data.TransportBox EndGetKasseEinnahmenAusgaben(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Data.TransportBox GetKasseEndgültigFibuBis(long mandantId, long kontoId, long wjId, bool inFibu);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginGetKasseEndgültigFibuBis(long mandantId, long kontoId, long wjId, bool inFibu, System.AsyncCallback callback, object asyncState);

        Vallalia.Data.TransportBox EndGetKasseEndgültigFibuBis(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Data.TransportBox GetKasseLetzteBelegnummer(long mandantId, long wirtschaftsjahrId, long kontoId, System.DateTime datum);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginGetKasseLetzteBelegnummer(long mandantId, long wirtschaftsjahrId, long kontoId, System.DateTime datum, System.AsyncCallback callback, object asyncState);

        Vallalia.Data.TransportBox EndGetKasseLetzteBelegnummer(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Data.TransportBox GetKasseLetztesBuchungsdatum(long mandantId, long kontoId, System.DateTime datum, bool geloeschte);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginGetKasseLetztesBuchungsdatum(long mandantId, long kontoId, System.DateTime datum, bool geloeschte, System.AsyncCallback callback, object asyncState);

        Vallalia.Data.TransportBox EndGetKasseLetztesBuchungsdatum(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        int GetKassePrivilege(long mandantId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginGetKassePrivilege(long mandantId, System.AsyncCallback callback, object asyncState);

        int EndGetKassePrivilege(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        BuchungKontenzuweisungen GetKontenZuweisung(TransportBox buchung, bool mitEb, bool trueOposFalseSkonto);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginGetKontenZuweisung(TransportBox buchung, bool mitEb, bool trueOposFalseSkonto, System.AsyncCallback callback, object asyncState);

        BuchungKontenzuweisungen EndGetKontenZuweisung(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox GetKontenplaene(System.Nullable<long> mandantId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginGetKontenplaene(System.Nullable<long> mandantId, System.AsyncCallback callback, object asyncState);

        TransportBox EndGetKontenplaene(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox GetKontenplan(long id);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginGetKontenplan(long id, System.AsyncCallback callback, object asyncState);

        TransportBox EndGetKontenplan(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox GetKonto(long id);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginGetKonto(long id, System.AsyncCallback callback, object asyncState);

        TransportBox EndGetKonto(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox GetKontoAfter(long id, bool onlyOpos, bool ignoreEmpty);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginGetKontoAfter(long id, bool onlyOpos, bool ignoreEmpty, System.AsyncCallback callback, object asyncState);

        TransportBox EndGetKontoAfter(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox GetKontoBefore(long id, bool onlyOpos, bool ignoreEmpty);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginGetKontoBefore(long id, bool onlyOpos, bool ignoreEmpty, System.AsyncCallback callback, object asyncState);

        TransportBox EndGetKontoBefore(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        long[] GetKontoIdByFunction(long mandantId, Vallalia.Kontenfunktionen funktion, long kontenplanNr, Vallalia.ArchivKennzeichnen kz);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginGetKontoIdByFunction(long mandantId, Vallalia.Kontenfunktionen funktion, long kontenplanNr, Vallalia.ArchivKennzeichnen kz, System.AsyncCallback callback, object asyncState);

        long[] EndGetKontoIdByFunction(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        long GetKontoIdByNumber(long mandantId, string number);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginGetKontoIdByNumber(long mandantId, string number, System.AsyncCallback callback, object asyncState);

        long EndGetKontoIdByNumber(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        string GetKontoName(long kontoId, bool includeNumber);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginGetKontoName(long kontoId, bool includeNumber, System.AsyncCallback callback, object asyncState);

        string EndGetKontoName(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Data.TransportBox GetKostenstelle(long id);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginGetKostenstelle(long id, System.AsyncCallback callback, object asyncState);

        Vallalia.Data.TransportBox EndGetKostenstelle(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Data.TransportBox GetKostenstellen(long mandantId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginGetKostenstellen(long mandantId, System.AsyncCallback callback, object asyncState);

        Vallalia.Data.TransportBox EndGetKostenstellen(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Data.TransportBox GetKostenstellengruppe(long id);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginGetKostenstellengruppe(long id, System.AsyncCallback callback, object asyncState);

        Vallalia.Data.TransportBox EndGetKostenstellengruppe(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox GetKostenstellengruppen(long mandantId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginGetKostenstellengruppen(long mandantId, System.AsyncCallback callback, object asyncState);

        TransportBox EndGetKostenstellengruppen(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox GetKostentraegergruppen(long mandantId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginGetKostentraegergruppen(long mandantId, System.AsyncCallback callback, object asyncState);

        TransportBox EndGetKostentraegergruppen(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Data.TransportBox GetKostentraegers(long mandantId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginGetKostentraegers(long mandantId, System.AsyncCallback callback, object asyncState);

        Vallalia.Data.TransportBox EndGetKostentraegers(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        System.DateTime GetLetzteUStVAAbgabeDateTime(long mandantId, int year);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginGetLetzteUStVAAbgabeDateTime(long mandantId, int year, System.AsyncCallback callback, object asyncState);

        System.DateTime EndGetLetzteUStVAAbgabeDateTime(System.IAsyncResult result);

        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/IOnlineService/GetLizenzen", ReplyAction = "http://tempuri.org/IOnlineService/GetLizenzenResponse")]
        Vallalia.Lizenzen.UserLizenzCollection GetLizenzen();

        [System.ServiceModel.OperationContract(AsyncPattern = true, Action = "http://tempuri.org/IOnlineService/GetLizenzen", ReplyAction = "http://tempuri.org/IOnlineService/GetLizenzenResponse")]
        System.IAsyncResult BeginGetLizenzen(System.AsyncCallback callback, object asyncState);

        Vallalia.Lizenzen.UserLizenzCollection EndGetLizenzen(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        string GetLizenznehmer(long mandantId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginGetLizenznehmer(long mandantId, System.AsyncCallback callback, object asyncState);

        string EndGetLizenznehmer(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        string GetMandantOptions(long mandantId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginGetMandantOptions(long mandantId, System.AsyncCallback callback, object asyncState);

        string EndGetMandantOptions(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Data.TransportBox GetPersonenkonten(long mandantId, bool loadDebitoren);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        global::System.IAsyncResult BeginGetPersonenkonten(long mandantId, bool loadDebitoren, global::System.AsyncCallback callback, object asyncState);

        Vallalia.Data.TransportBox EndGetPersonenkonten(global::System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox GetPersonenkontenForSelection(long mandantId, bool loadDebitoren);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginGetPersonenkontenForSelection(long mandantId, bool loadDebitoren, System.AsyncCallback callback, object asyncState);

        TransportBox EndGetPersonenkontenForSelection(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Data.TransportBox GetPersonenkontenSimple(long mandantId, bool loadDebitoren, global::System.DateTime stichtag);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        global::System.IAsyncResult BeginGetPersonenkontenSimple(long mandantId, bool loadDebitoren, global::System.DateTime stichtag, global::System.AsyncCallback callback, object asyncState);

        Vallalia.Data.TransportBox EndGetPersonenkontenSimple(global::System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox GetPersonenkonto(long kontoId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginGetPersonenkonto(long kontoId, System.AsyncCallback callback, object asyncState);

        TransportBox EndGetPersonenkonto(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox GetSachkonten(long mandantId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginGetSachkonten(long mandantId, System.AsyncCallback callback, object asyncState);

        TransportBox EndGetSachkonten(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox GetSachkontenByFunktion(long mandantId, Vallalia.Kontenfunktionen funktion);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginGetSachkontenByFunktion(long mandantId, Vallalia.Kontenfunktionen funktion, System.AsyncCallback callback, object asyncState);

        TransportBox EndGetSachkontenByFunktion(System.IAsyncResult result);

        TransportBox EndGetSachkontenForSelection(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Data.TransportBox GetSachkontenForSelection(long mandantId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        global::System.IAsyncResult BeginGetSachkontenForSelection(long mandantId, global::System.AsyncCallback callback, object asyncState);

        [System.ServiceModel.OperationContract]
        TransportBox GetSachkontenForSelectionByKontenplanNummer(long mandantId, long kontenplanNummer);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginGetSachkontenForSelectionByKontenplanNummer(long mandantId, long kontenplanNummer, System.AsyncCallback callback, object asyncState);

        TransportBox EndGetSachkontenForSelectionByKontenplanNummer(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox GetSachkontenSimple(long mandantId, long kontenplanNr, System.DateTime stichtag);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginGetSachkontenSimple(long mandantId, long kontenplanNr, System.DateTime stichtag, System.AsyncCallback callback, object asyncState);

        TransportBox EndGetSachkontenSimple(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox GetSachkonto(long id);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginGetSachkonto(long id, System.AsyncCallback callback, object asyncState);

        TransportBox EndGetSachkonto(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        int GetSearchResultCount(long mandantId, long kontenplanId, string searchText, TransportBox parameters);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginGetSearchResultCount(long mandantId, long kontenplanId, string searchText, TransportBox parameters, System.AsyncCallback callback, object asyncState);

        int EndGetSearchResultCount(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        System.Nullable<long> GetSkontoKontoIdByStsId(long mandantId, long stsId, System.DateTime stichtag, long kontenplanId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginGetSkontoKontoIdByStsId(long mandantId, long stsId, System.DateTime stichtag, long kontenplanId, System.AsyncCallback callback, object asyncState);

        System.Nullable<long> EndGetSkontoKontoIdByStsId(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Data.TransportBox GetTextbausteineArchiv(Vallalia.ArchivKennzeichnen archivKz);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginGetTextbausteineArchiv(Vallalia.ArchivKennzeichnen archivKz, System.AsyncCallback callback, object asyncState);

        Vallalia.Data.TransportBox EndGetTextbausteineArchiv(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Data.TransportBox GetTextbausteineMandant(long mandantId, bool includeArchiv);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginGetTextbausteineMandant(long mandantId, bool includeArchiv, System.AsyncCallback callback, object asyncState);

        Vallalia.Data.TransportBox EndGetTextbausteineMandant(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        string GetUserDisplayName();

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginGetUserDisplayName(System.AsyncCallback callback, object asyncState);

        string EndGetUserDisplayName(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox GetWirtschaftsjahr(long mandantId, long id, bool loadKontenplan);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginGetWirtschaftsjahr(long mandantId, long id, bool loadKontenplan, System.AsyncCallback callback, object asyncState);

        TransportBox EndGetWirtschaftsjahr(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox GetWirtschaftsjahrByDate(long mandantId, System.DateTime date, bool loadKontenplan);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginGetWirtschaftsjahrByDate(long mandantId, System.DateTime date, bool loadKontenplan, System.AsyncCallback callback, object asyncState);

        TransportBox EndGetWirtschaftsjahrByDate(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        bool HasAdminPrivilege(long mandantId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginHasAdminPrivilege(long mandantId, System.AsyncCallback callback, object asyncState);

        bool EndHasAdminPrivilege(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        bool HasExportAbschlussRight(long mandantId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginHasExportAbschlussRight(long mandantId, System.AsyncCallback callback, object asyncState);

        bool EndHasExportAbschlussRight(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        bool HasExportFibuRight(long mandantId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginHasExportFibuRight(long mandantId, System.AsyncCallback callback, object asyncState);

        bool EndHasExportFibuRight(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        bool HasFibuKostenstellenLizenz(long mandantId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginHasFibuKostenstellenLizenz(long mandantId, System.AsyncCallback callback, object asyncState);

        bool EndHasFibuKostenstellenLizenz(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        bool HasVerrechnungskontenzuordnung(long mandantId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginHasVerrechnungskontenzuordnung(long mandantId, System.AsyncCallback callback, object asyncState);

        bool EndHasVerrechnungskontenzuordnung(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        bool IsActiveUStVASecond(long mandantId, short year);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginIsActiveUStVASecond(long mandantId, short year, System.AsyncCallback callback, object asyncState);

        bool EndIsActiveUStVASecond(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        bool IsBuchungZM(TransportBox buchung);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginIsBuchungZM(TransportBox buchung, System.AsyncCallback callback, object asyncState);

        bool EndIsBuchungZM(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        bool IsBuchungZM2(TransportBox buchung);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginIsBuchungZM2(TransportBox buchung, System.AsyncCallback callback, object asyncState);

        bool EndIsBuchungZM2(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        bool IsFibuMaskeAktiv(long wirtschaftsjahrid);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginIsFibuMaskeAktiv(long wirtschaftsjahrid, System.AsyncCallback callback, object asyncState);

        bool EndIsFibuMaskeAktiv(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        bool IsFibuMaskeAktiv2(long mandantId, System.DateTime stichtag);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginIsFibuMaskeAktiv2(long mandantId, System.DateTime stichtag, System.AsyncCallback callback, object asyncState);

        bool EndIsFibuMaskeAktiv2(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        bool IsFibuMaskeAktivActiveVersion(out string whyNot, long mandantId, int version);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginIsFibuMaskeAktivActiveVersion(long mandantId, int version, System.AsyncCallback callback, object asyncState);

        bool EndIsFibuMaskeAktivActiveVersion(out string whyNot, System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        bool IsKontoVerdichtbar(long kontoId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginIsKontoVerdichtbar(long kontoId, System.AsyncCallback callback, object asyncState);

        bool EndIsKontoVerdichtbar(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        bool IsKontoVerdichtet(long kontoId, System.DateTime stichtag);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginIsKontoVerdichtet(long kontoId, System.DateTime stichtag, System.AsyncCallback callback, object asyncState);

        bool EndIsKontoVerdichtet(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        bool IsRapUrsprungsbuchung(long buchungId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginIsRapUrsprungsbuchung(long buchungId, System.AsyncCallback callback, object asyncState);

        bool EndIsRapUrsprungsbuchung(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        bool IsSplittVerbund(out TransportBox hauptAndSplitts, TransportBox buchung);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginIsSplittVerbund(TransportBox buchung, System.AsyncCallback callback, object asyncState);

        bool EndIsSplittVerbund(out TransportBox hauptAndSplitts, System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox IsSplittVerbundSimple(long mandantId, long wirtschaftsjahrId, Vallalia.BuchungBilanzTypen typ, Vallalia.BuchungswertKennzeichen betragTyp, TransportBox buchungIds);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginIsSplittVerbundSimple(long mandantId, long wirtschaftsjahrId, Vallalia.BuchungBilanzTypen typ, Vallalia.BuchungswertKennzeichen betragTyp, TransportBox buchungIds, System.AsyncCallback callback, object asyncState);

        TransportBox EndIsSplittVerbundSimple(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox IsSteuerabgrenzungVerbund(TransportBox buchungIds, bool searchOnlyASAusloeser);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginIsSteuerabgrenzungVerbund(TransportBox buchungIds, bool searchOnlyASAusloeser, System.AsyncCallback callback, object asyncState);

        TransportBox EndIsSteuerabgrenzungVerbund(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        bool IsUStVASecondActivationRunning(out string text, long mandantid);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginIsUStVASecondActivationRunning(long mandantid, System.AsyncCallback callback, object asyncState);

        bool EndIsUStVASecondActivationRunning(out string text, System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        bool IstTHLizenz();

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginIstTHLizenz(System.AsyncCallback callback, object asyncState);

        bool EndIstTHLizenz(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        int IstUStVAMinderungGesetzt(long buchungId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginIstUStVAMinderungGesetzt(long buchungId, System.AsyncCallback callback, object asyncState);

        int EndIstUStVAMinderungGesetzt(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        int IstUStVAMinderungMoeglich(out Vallalia.UStVAMinderungKonten minderungFuer, TransportBox buchung);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginIstUStVAMinderungMoeglich(TransportBox buchung, System.AsyncCallback callback, object asyncState);

        int EndIstUStVAMinderungMoeglich(out Vallalia.UStVAMinderungKonten minderungFuer, System.IAsyncResult result);

        [System.ServiceModel.OperationContract(IsOneWay = true, Action = "http://tempuri.org/IOnlineService/KeepAlive")]
        void KeepAlive(System.Guid sessionId);

        [System.ServiceModel.OperationContract(IsOneWay = true, AsyncPattern = true, Action = "http://tempuri.org/IOnlineService/KeepAlive")]
        System.IAsyncResult BeginKeepAlive(System.Guid sessionId, System.AsyncCallback callback, object asyncState);

        void EndKeepAlive(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox LoadAbstimmStatusse(long wirtschaftsjahrId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadAbstimmStatusse(long wirtschaftsjahrId, System.AsyncCallback callback, object asyncState);

        TransportBox EndLoadAbstimmStatusse(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox LoadAbstimmungen(long wirtschaftsjahrId, long[] buchungIds);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadAbstimmungen(long wirtschaftsjahrId, long[] buchungIds, System.AsyncCallback callback, object asyncState);

        TransportBox EndLoadAbstimmungen(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox LoadAbstimmungenFuerKonto(long kontoId, long wirtschaftsjahrId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadAbstimmungenFuerKonto(long kontoId, long wirtschaftsjahrId, System.AsyncCallback callback, object asyncState);

        TransportBox EndLoadAbstimmungenFuerKonto(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox LoadAllowedFirmen();

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadAllowedFirmen(System.AsyncCallback callback, object asyncState);

        TransportBox EndLoadAllowedFirmen(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox LoadAllowedMandanten();

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadAllowedMandanten(System.AsyncCallback callback, object asyncState);

        TransportBox EndLoadAllowedMandanten(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        System.IO.Stream LoadAuszuege(long wirtschaftsjahrId, System.DateTime stichtag, long kamSachKontoId, long kamClearingKontoId, bool buchungsStattValutaDatum);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadAuszuege(long wirtschaftsjahrId, System.DateTime stichtag, long kamSachKontoId, long kamClearingKontoId, bool buchungsStattValutaDatum, System.AsyncCallback callback, object asyncState);

        System.IO.Stream EndLoadAuszuege(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        System.IO.Stream LoadAuszuegeAndOrdneZu(long wirtschaftsjahrId, System.DateTime stichtag, long kamSachKontoId, long kamClearingKontoId, bool readOnly, bool buchungsStattValutaDatum);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadAuszuegeAndOrdneZu(long wirtschaftsjahrId, System.DateTime stichtag, long kamSachKontoId, long kamClearingKontoId, bool readOnly, bool buchungsStattValutaDatum, System.AsyncCallback callback, object asyncState);

        System.IO.Stream EndLoadAuszuegeAndOrdneZu(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        System.IO.Stream LoadAuszug(long wirtschaftsjahrId, long kamAuszugId, bool inclGeloeschteKamBuchungen);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadAuszug(long wirtschaftsjahrId, long kamAuszugId, bool inclGeloeschteKamBuchungen, System.AsyncCallback callback, object asyncState);

        System.IO.Stream EndLoadAuszug(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        string LoadBausteine(long mandantId, long loadForMandant, string verwendung);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadBausteine(long mandantId, long loadForMandant, string verwendung, System.AsyncCallback callback, object asyncState);

        string EndLoadBausteine(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox LoadBebuchteKonten(long mandantId, long wirtschaftsjahrId, bool sachkonten, bool debitoren, bool kreditoren);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadBebuchteKonten(long mandantId, long wirtschaftsjahrId, bool sachkonten, bool debitoren, bool kreditoren, System.AsyncCallback callback, object asyncState);

        TransportBox EndLoadBebuchteKonten(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox LoadBuchung(long buchungId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadBuchung(long buchungId, System.AsyncCallback callback, object asyncState);

        TransportBox EndLoadBuchung(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox LoadBuchungByNr(long mandantId, long wirtschaftsjahrId, long nr, Vallalia.BuchungBilanzTypen typ, Vallalia.BuchungswertKennzeichen art);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadBuchungByNr(long mandantId, long wirtschaftsjahrId, long nr, Vallalia.BuchungBilanzTypen typ, Vallalia.BuchungswertKennzeichen art, System.AsyncCallback callback, object asyncState);

        TransportBox EndLoadBuchungByNr(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox LoadBuchungDetail(long buchungId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadBuchungDetail(long buchungId, System.AsyncCallback callback, object asyncState);

        TransportBox EndLoadBuchungDetail(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox LoadBuchungDokumente(long buchungId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadBuchungDokumente(long buchungId, System.AsyncCallback callback, object asyncState);

        TransportBox EndLoadBuchungDokumente(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox LoadBuchungKorrekturen(long mandantId, Vallalia.BuchungBilanzTypen typ, long[] buchIds, bool mitTeilbuchungen);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadBuchungKorrekturen(long mandantId, Vallalia.BuchungBilanzTypen typ, long[] buchIds, bool mitTeilbuchungen, System.AsyncCallback callback, object asyncState);

        TransportBox EndLoadBuchungKorrekturen(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox LoadBuchungTKonten(long buchungId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadBuchungTKonten(long buchungId, System.AsyncCallback callback, object asyncState);

        TransportBox EndLoadBuchungTKonten(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        System.IO.Stream LoadBuchungen(long[] buchungIds, bool loadTeilbuchungenForHauptbuchung, bool loadHauptbuchungForTeilbuchungen);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadBuchungen(long[] buchungIds, bool loadTeilbuchungenForHauptbuchung, bool loadHauptbuchungForTeilbuchungen, System.AsyncCallback callback, object asyncState);

        System.IO.Stream EndLoadBuchungen(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox LoadBuchungenBilanz(long[] buchungsIds);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadBuchungenBilanz(long[] buchungsIds, System.AsyncCallback callback, object asyncState);

        TransportBox EndLoadBuchungenBilanz(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox LoadBuchungenErstelltVon(long mandantId, long wirtschaftsjahrId, Vallalia.BuchungBilanzTypen typ, Vallalia.BuchungswertKennzeichen[] arten, System.Nullable<bool> includeDeleted);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadBuchungenErstelltVon(long mandantId, long wirtschaftsjahrId, Vallalia.BuchungBilanzTypen typ, Vallalia.BuchungswertKennzeichen[] arten, System.Nullable<bool> includeDeleted, System.AsyncCallback callback, object asyncState);

        TransportBox EndLoadBuchungenErstelltVon(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox LoadBuchungenSeparat(long mandantId, System.DateTime beginn, System.DateTime ende, Vallalia.BuchungBilanzTypen typ, Vallalia.BuchungswertKennzeichen[] buchungsarten, long[] kontenIds, bool loadWithFibuToHbOrHbToSb, bool teilBuchungenMitHauptbuchungen);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadBuchungenSeparat(long mandantId, System.DateTime beginn, System.DateTime ende, Vallalia.BuchungBilanzTypen typ, Vallalia.BuchungswertKennzeichen[] buchungsarten, long[] kontenIds, bool loadWithFibuToHbOrHbToSb, bool teilBuchungenMitHauptbuchungen, System.AsyncCallback callback, object asyncState);

        TransportBox EndLoadBuchungenSeparat(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        System.IO.Stream LoadBuchungenWithDates(long mandantId, System.DateTime beginn, System.DateTime ende, Vallalia.BuchungBilanzTypen typ, Vallalia.BuchungswertKennzeichen[] buchungsarten, bool loadTeilBuchungen, long[] kontenIds, TransportBox filter);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadBuchungenWithDates(long mandantId, System.DateTime beginn, System.DateTime ende, Vallalia.BuchungBilanzTypen typ, Vallalia.BuchungswertKennzeichen[] buchungsarten, bool loadTeilBuchungen, long[] kontenIds, TransportBox filter, System.AsyncCallback callback, object asyncState);

        System.IO.Stream EndLoadBuchungenWithDates(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        System.IO.Stream LoadBuchungenWithWj(long mandantId, long wirtschaftsjahrId, Vallalia.BuchungBilanzTypen typ, Vallalia.BuchungswertKennzeichen[] buchungsarten, bool loadTeilBuchungen, long[] kontenIds, TransportBox filter);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadBuchungenWithWj(long mandantId, long wirtschaftsjahrId, Vallalia.BuchungBilanzTypen typ, Vallalia.BuchungswertKennzeichen[] buchungsarten, bool loadTeilBuchungen, long[] kontenIds, TransportBox filter, System.AsyncCallback callback, object asyncState);

        System.IO.Stream EndLoadBuchungenWithWj(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        bool LoadConfig(System.Nullable<long> mandantId, string userName, string programName, string sectionName, string keyName, bool defaultValue);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadConfig(System.Nullable<long> mandantId, string userName, string programName, string sectionName, string keyName, bool defaultValue, System.AsyncCallback callback, object asyncState);

        bool EndLoadConfig(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        bool LoadConfigAuthenticatedUser(System.Nullable<long> mandantId, string programName, string sectionName, string keyName, bool defaultValue);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadConfigAuthenticatedUser(System.Nullable<long> mandantId, string programName, string sectionName, string keyName, bool defaultValue, System.AsyncCallback callback, object asyncState);

        bool EndLoadConfigAuthenticatedUser(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox LoadCsvImportSettings(System.Nullable<long> mandantId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadCsvImportSettings(System.Nullable<long> mandantId, System.AsyncCallback callback, object asyncState);

        TransportBox EndLoadCsvImportSettings(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        System.IO.Stream LoadDeletedFibuBuchungenSimple(long mandantId, long wirtschaftsjahrId, TransportBox filter);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadDeletedFibuBuchungenSimple(long mandantId, long wirtschaftsjahrId, TransportBox filter, System.AsyncCallback callback, object asyncState);

        System.IO.Stream EndLoadDeletedFibuBuchungenSimple(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        System.IO.Stream LoadDokumentContent(long dokumentId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadDokumentContent(long dokumentId, System.AsyncCallback callback, object asyncState);

        System.IO.Stream EndLoadDokumentContent(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox LoadEuroUmrechnungskurse(string isoWaehrung);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadEuroUmrechnungskurse(string isoWaehrung, System.AsyncCallback callback, object asyncState);

        TransportBox EndLoadEuroUmrechnungskurse(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        bool LoadFibuJahreswechselInfos(out TransportBox box, long wirtschaftsjahrId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadFibuJahreswechselInfos(long wirtschaftsjahrId, System.AsyncCallback callback, object asyncState);

        bool EndLoadFibuJahreswechselInfos(out TransportBox box, System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox LoadGliederungListMandant(long mandantId, bool ohneHilfsgliederungen, Vallalia.Gliederungstyp[] typen);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadGliederungListMandant(long mandantId, bool ohneHilfsgliederungen, Vallalia.Gliederungstyp[] typen, System.AsyncCallback callback, object asyncState);

        TransportBox EndLoadGliederungListMandant(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox LoadGliederungMultiLingCultures(long[] gliederungIds);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadGliederungMultiLingCultures(long[] gliederungIds, System.AsyncCallback callback, object asyncState);

        TransportBox EndLoadGliederungMultiLingCultures(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Data.TransportBox LoadGlobalOptions();

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        global::System.IAsyncResult BeginLoadGlobalOptions(global::System.AsyncCallback callback, object asyncState);

        Vallalia.Data.TransportBox EndLoadGlobalOptions(global::System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Data.TransportBox LoadKamAuszug(long mandantId, long kamAuszugId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadKamAuszug(long mandantId, long kamAuszugId, System.AsyncCallback callback, object asyncState);

        Vallalia.Data.TransportBox EndLoadKamAuszug(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox LoadKamData(long wirtschaftsjahrId, System.DateTime stichtag, long kontoId, bool buchungsDatumStattValutaDatum);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadKamData(long wirtschaftsjahrId, System.DateTime stichtag, long kontoId, bool buchungsDatumStattValutaDatum, System.AsyncCallback callback, object asyncState);

        TransportBox EndLoadKamData(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox LoadKamSuchen(long wirtschaftsjahrId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadKamSuchen(long wirtschaftsjahrId, System.AsyncCallback callback, object asyncState);

        TransportBox EndLoadKamSuchen(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Data.TransportBox LoadKasseBuchungDokumente(long mandantId, long buchungId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadKasseBuchungDokumente(long mandantId, long buchungId, System.AsyncCallback callback, object asyncState);

        Vallalia.Data.TransportBox EndLoadKasseBuchungDokumente(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Data.TransportBox LoadKasseBuchungHistory(long mandantId, long buchungId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadKasseBuchungHistory(long mandantId, long buchungId, System.AsyncCallback callback, object asyncState);

        Vallalia.Data.TransportBox EndLoadKasseBuchungHistory(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Data.TransportBox LoadKasseBuchungen(long mandantId, long kontoId, System.DateTime vonDatum, System.DateTime bisDatum);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadKasseBuchungen(long mandantId, long kontoId, System.DateTime vonDatum, System.DateTime bisDatum, System.AsyncCallback callback, object asyncState);

        Vallalia.Data.TransportBox EndLoadKasseBuchungen(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Data.TransportBox LoadKasseBuchungenEx(long mandantId, long kontoId, string fuerTage);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadKasseBuchungenEx(long mandantId, long kontoId, string fuerTage, System.AsyncCallback callback, object asyncState);

        Vallalia.Data.TransportBox EndLoadKasseBuchungenEx(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Data.TransportBox LoadKasseBuchungstexte(long mandantId, long kontoId, System.DateTime bisDatum, int limit);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadKasseBuchungstexte(long mandantId, long kontoId, System.DateTime bisDatum, int limit, System.AsyncCallback callback, object asyncState);

        Vallalia.Data.TransportBox EndLoadKasseBuchungstexte(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Data.TransportBox LoadKasseDokumente(long mandantId, long kontoId, System.DateTime vonDatum, System.DateTime bisDatum);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadKasseDokumente(long mandantId, long kontoId, System.DateTime vonDatum, System.DateTime bisDatum, System.AsyncCallback callback, object asyncState);

        Vallalia.Data.TransportBox EndLoadKasseDokumente(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Data.TransportBox LoadKasseDxso(long mandantId, long dxsoId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadKasseDxso(long mandantId, long dxsoId, System.AsyncCallback callback, object asyncState);

        Vallalia.Data.TransportBox EndLoadKasseDxso(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Data.TransportBox LoadKasseEinstellungen(long mandantId, long kontoId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadKasseEinstellungen(long mandantId, long kontoId, System.AsyncCallback callback, object asyncState);

        Vallalia.Data.TransportBox EndLoadKasseEinstellungen(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Data.TransportBox LoadKasseZeitraumdaten(long mandantId, long kontoId, long wId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadKasseZeitraumdaten(long mandantId, long kontoId, long wId, System.AsyncCallback callback, object asyncState);

        Vallalia.Data.TransportBox EndLoadKasseZeitraumdaten(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Data.TransportBox LoadKassenBerichtBewegungen(long mandantId, long kassenberichtId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadKassenBerichtBewegungen(long mandantId, long kassenberichtId, System.AsyncCallback callback, object asyncState);

        Vallalia.Data.TransportBox EndLoadKassenBerichtBewegungen(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Data.TransportBox LoadKassenBerichtHistory(long mandantId, long kassenberichtId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadKassenBerichtHistory(long mandantId, long kassenberichtId, System.AsyncCallback callback, object asyncState);

        Vallalia.Data.TransportBox EndLoadKassenBerichtHistory(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Data.TransportBox LoadKassenBerichte(long mandantId, long kontoId, System.DateTime vonDatum, System.DateTime bisDatum);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadKassenBerichte(long mandantId, long kontoId, System.DateTime vonDatum, System.DateTime bisDatum, System.AsyncCallback callback, object asyncState);

        Vallalia.Data.TransportBox EndLoadKassenBerichte(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Data.TransportBox LoadKommentarHistory(long mandantId, long kommentarId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadKommentarHistory(long mandantId, long kommentarId, System.AsyncCallback callback, object asyncState);

        Vallalia.Data.TransportBox EndLoadKommentarHistory(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Data.TransportBox LoadKommentarObject(Vallalia.Rechnungswesen.GliederungKontoKommentar.ReweKommentarZuordnung zuordnung, long zuordnungObjektId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadKommentarObject(Vallalia.Rechnungswesen.GliederungKontoKommentar.ReweKommentarZuordnung zuordnung, long zuordnungObjektId, System.AsyncCallback callback, object asyncState);

        Vallalia.Data.TransportBox EndLoadKommentarObject(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Data.TransportBox LoadKommentare(long mandantId, long wirtschaftsjahrId, Vallalia.Rechnungswesen.BuchungSearchDates buchungSearchDate, Vallalia.Rechnungswesen.GliederungKontoKommentar.ReweKommentarZuordnung zuordnung, Vallalia.Data.TransportBox zuordnungObjektIds);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadKommentare(long mandantId, long wirtschaftsjahrId, Vallalia.Rechnungswesen.BuchungSearchDates buchungSearchDate, Vallalia.Rechnungswesen.GliederungKontoKommentar.ReweKommentarZuordnung zuordnung, Vallalia.Data.TransportBox zuordnungObjektIds, System.AsyncCallback callback, object asyncState);

        Vallalia.Data.TransportBox EndLoadKommentare(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Data.TransportBox LoadKommentareSettings(long mandantId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadKommentareSettings(long mandantId, System.AsyncCallback callback, object asyncState);

        Vallalia.Data.TransportBox EndLoadKommentareSettings(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        System.IO.Stream LoadKonten(long mandantId, long[] kontenIds, bool loadSachkontenKtoNrZuordnungen);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadKonten(long mandantId, long[] kontenIds, bool loadSachkontenKtoNrZuordnungen, System.AsyncCallback callback, object asyncState);

        System.IO.Stream EndLoadKonten(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox LoadKontenByWjRangeAndNummerRange(long mandantId, long kontoVon, long kontoBis, System.DateTime datumVon, System.DateTime datumBis, Vallalia.BuchungBilanzTypen buchungBilanzTyp, bool loadWithFibuToHbOrHbToSb);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadKontenByWjRangeAndNummerRange(long mandantId, long kontoVon, long kontoBis, System.DateTime datumVon, System.DateTime datumBis, Vallalia.BuchungBilanzTypen buchungBilanzTyp, bool loadWithFibuToHbOrHbToSb, System.AsyncCallback callback, object asyncState);

        TransportBox EndLoadKontenByWjRangeAndNummerRange(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox LoadKontenwerteKumuliert(long[] kontenIds, long mandantId, long wirtschaftsjahrId, Vallalia.KontenwertArt art);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadKontenwerteKumuliert(long[] kontenIds, long mandantId, long wirtschaftsjahrId, Vallalia.KontenwertArt art, System.AsyncCallback callback, object asyncState);

        TransportBox EndLoadKontenwerteKumuliert(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox LoadKontenwerteStichtag(long[] kontenIds, long mandantId, System.DateTime beginn, System.DateTime ende, Vallalia.BuchungBilanzTypen typ);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadKontenwerteStichtag(long[] kontenIds, long mandantId, System.DateTime beginn, System.DateTime ende, Vallalia.BuchungBilanzTypen typ, System.AsyncCallback callback, object asyncState);

        TransportBox EndLoadKontenwerteStichtag(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox LoadKontenwerteWirtschaftsjahr(long[] kontenIds, long wirtschaftsjahrId, Vallalia.BuchungBilanzTypen typ);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadKontenwerteWirtschaftsjahr(long[] kontenIds, long wirtschaftsjahrId, Vallalia.BuchungBilanzTypen typ, System.AsyncCallback callback, object asyncState);

        TransportBox EndLoadKontenwerteWirtschaftsjahr(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox LoadKostenstelle(long wirtschaftsjahrId, long kostenstellenId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadKostenstelle(long wirtschaftsjahrId, long kostenstellenId, System.AsyncCallback callback, object asyncState);

        TransportBox EndLoadKostenstelle(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox LoadLaender(long[] landIds);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadLaender(long[] landIds, System.AsyncCallback callback, object asyncState);

        TransportBox EndLoadLaender(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox LoadLastBuchungstexte(System.DateTime belegDatum, Vallalia.BuchungBilanzTypen typ, Vallalia.BuchungswertKennzeichen kennzeichen, long kontoId, uint limit);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadLastBuchungstexte(System.DateTime belegDatum, Vallalia.BuchungBilanzTypen typ, Vallalia.BuchungswertKennzeichen kennzeichen, long kontoId, uint limit, System.AsyncCallback callback, object asyncState);

        TransportBox EndLoadLastBuchungstexte(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox LoadLastSondermeldungOSS(long[] buchungIds);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadLastSondermeldungOSS(long[] buchungIds, System.AsyncCallback callback, object asyncState);

        TransportBox EndLoadLastSondermeldungOSS(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox LoadListSondermeldungOSS(long[] buchungIds);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadListSondermeldungOSS(long[] buchungIds, System.AsyncCallback callback, object asyncState);

        TransportBox EndLoadListSondermeldungOSS(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        string LoadLoadDbtKrdKndNrPattern(long mandantId, long loadForMandant);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadLoadDbtKrdKndNrPattern(long mandantId, long loadForMandant, System.AsyncCallback callback, object asyncState);

        string EndLoadLoadDbtKrdKndNrPattern(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        System.IO.Stream LoadMandantAndWirtschaftsjahr(long mandantId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadMandantAndWirtschaftsjahr(long mandantId, System.AsyncCallback callback, object asyncState);

        System.IO.Stream EndLoadMandantAndWirtschaftsjahr(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        int[] LoadMandantIABJahre(long mandantId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadMandantIABJahre(long mandantId, System.AsyncCallback callback, object asyncState);

        int[] EndLoadMandantIABJahre(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        System.IO.Stream LoadMandantKostenstellenTraegerNrBez(long mandantId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadMandantKostenstellenTraegerNrBez(long mandantId, System.AsyncCallback callback, object asyncState);

        System.IO.Stream EndLoadMandantKostenstellenTraegerNrBez(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        System.IO.Stream LoadMandantPersonenkontenSimple(long mandantId, Vallalia.KontenTypen kontotyp, System.DateTime stichtag, string searchFromNumber, int count, bool forward);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadMandantPersonenkontenSimple(long mandantId, Vallalia.KontenTypen kontotyp, System.DateTime stichtag, string searchFromNumber, int count, bool forward, System.AsyncCallback callback, object asyncState);

        System.IO.Stream EndLoadMandantPersonenkontenSimple(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        FibuPrivilege LoadMandantPrivileges(long mandantId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadMandantPrivileges(long mandantId, System.AsyncCallback callback, object asyncState);

        FibuPrivilege EndLoadMandantPrivileges(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        System.IO.Stream LoadMandantSachkontenSimple(long mandantId, long kontenplanNr, System.DateTime stichtag, string searchFromNumber, int count, bool forward);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadMandantSachkontenSimple(long mandantId, long kontenplanNr, System.DateTime stichtag, string searchFromNumber, int count, bool forward, System.AsyncCallback callback, object asyncState);

        System.IO.Stream EndLoadMandantSachkontenSimple(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox LoadMandantSettings(long wirtschaftsjahrId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadMandantSettings(long wirtschaftsjahrId, System.AsyncCallback callback, object asyncState);

        TransportBox EndLoadMandantSettings(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        System.IO.Stream LoadMandantWirtschaftsgueterNrBez(long mandantId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadMandantWirtschaftsgueterNrBez(long mandantId, System.AsyncCallback callback, object asyncState);

        System.IO.Stream EndLoadMandantWirtschaftsgueterNrBez(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Data.TransportBox LoadMandantWirtschaftsjahre(long mandantId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadMandantWirtschaftsjahre(long mandantId, System.AsyncCallback callback, object asyncState);

        Vallalia.Data.TransportBox EndLoadMandantWirtschaftsjahre(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Data.TransportBox LoadMandantenDict(long[] mandantIds);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadMandantenDict(long[] mandantIds, System.AsyncCallback callback, object asyncState);

        Vallalia.Data.TransportBox EndLoadMandantenDict(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Data.TransportBox LoadMaskeSettings(long mandantId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadMaskeSettings(long mandantId, System.AsyncCallback callback, object asyncState);

        Vallalia.Data.TransportBox EndLoadMaskeSettings(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        string LoadMatchScore(long mandantId, bool everyOne, string defaultValue);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadMatchScore(long mandantId, bool everyOne, string defaultValue, System.AsyncCallback callback, object asyncState);

        string EndLoadMatchScore(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox LoadMinMaxCountBuchungen(long mandantId, long wirtschaftsjahrId, Vallalia.BuchungBilanzTypen typ, Vallalia.BuchungswertKennzeichen[] typKzs, long[] kontenIds, System.DateTime beginn, System.DateTime ende, TransportBox filter);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadMinMaxCountBuchungen(long mandantId, long wirtschaftsjahrId, Vallalia.BuchungBilanzTypen typ, Vallalia.BuchungswertKennzeichen[] typKzs, long[] kontenIds, System.DateTime beginn, System.DateTime ende, TransportBox filter, System.AsyncCallback callback, object asyncState);

        TransportBox EndLoadMinMaxCountBuchungen(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox LoadNamedKonten(long wirtschaftsjahrId, TransportBox kontoIds);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadNamedKonten(long wirtschaftsjahrId, TransportBox kontoIds, System.AsyncCallback callback, object asyncState);

        TransportBox EndLoadNamedKonten(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox LoadOffeneOposBelege(long wirtschaftsjahrId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadOffeneOposBelege(long wirtschaftsjahrId, System.AsyncCallback callback, object asyncState);

        TransportBox EndLoadOffeneOposBelege(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox LoadOposBelegeByZahlungsplanIds(long wirtschaftsjahrId, TransportBox oposZahlungsPlanIds);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadOposBelegeByZahlungsplanIds(long wirtschaftsjahrId, TransportBox oposZahlungsPlanIds, System.AsyncCallback callback, object asyncState);

        TransportBox EndLoadOposBelegeByZahlungsplanIds(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Data.TransportBox LoadPerson(long personId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadPerson(long personId, System.AsyncCallback callback, object asyncState);

        Vallalia.Data.TransportBox EndLoadPerson(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox LoadReportFilesSimple(Vallalia.ArchivKennzeichnen archiv);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadReportFilesSimple(Vallalia.ArchivKennzeichnen archiv, System.AsyncCallback callback, object asyncState);

        TransportBox EndLoadReportFilesSimple(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox LoadReportFooters(Vallalia.ReportTypes[] types);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadReportFooters(Vallalia.ReportTypes[] types, System.AsyncCallback callback, object asyncState);

        TransportBox EndLoadReportFooters(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox LoadReportHeaders(Vallalia.ReportTypes[] types);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadReportHeaders(Vallalia.ReportTypes[] types, System.AsyncCallback callback, object asyncState);

        TransportBox EndLoadReportHeaders(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox LoadReportSettingsGroup(long groupId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadReportSettingsGroup(long groupId, System.AsyncCallback callback, object asyncState);

        TransportBox EndLoadReportSettingsGroup(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox LoadReportSettingsGroupsArchiv(Vallalia.ArchivKennzeichnen archivKz, bool fuerESt);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadReportSettingsGroupsArchiv(Vallalia.ArchivKennzeichnen archivKz, bool fuerESt, System.AsyncCallback callback, object asyncState);

        TransportBox EndLoadReportSettingsGroupsArchiv(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox LoadReportSettingsGroupsMandant(long mandantId, bool fuerESt);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadReportSettingsGroupsMandant(long mandantId, bool fuerESt, System.AsyncCallback callback, object asyncState);

        TransportBox EndLoadReportSettingsGroupsMandant(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox LoadReports(Vallalia.ArchivKennzeichnen archiv, Vallalia.ReportTypes[] types, TransportBox parameters);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadReports(Vallalia.ArchivKennzeichnen archiv, Vallalia.ReportTypes[] types, TransportBox parameters, System.AsyncCallback callback, object asyncState);

        TransportBox EndLoadReports(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        System.IO.Stream LoadSachkonten(long[] kontenIds, bool loadKtoNrZuordnungen, bool loadReferencedKonten, bool loadDavonPos, bool loadStS);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadSachkonten(long[] kontenIds, bool loadKtoNrZuordnungen, bool loadReferencedKonten, bool loadDavonPos, bool loadStS, System.AsyncCallback callback, object asyncState);

        System.IO.Stream EndLoadSachkonten(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox LoadSolmerexBwaSimple(long gliederungId, long kontenplanNr, bool loadKonten, System.DateTime stichtag);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadSolmerexBwaSimple(long gliederungId, long kontenplanNr, bool loadKonten, System.DateTime stichtag, System.AsyncCallback callback, object asyncState);

        TransportBox EndLoadSolmerexBwaSimple(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox LoadSondermeldungOSSMandantNiederlWarenl(long mandantid, Vallalia.SonderMeldungOSSArtNiederWarenl art);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadSondermeldungOSSMandantNiederlWarenl(long mandantid, Vallalia.SonderMeldungOSSArtNiederWarenl art, System.AsyncCallback callback, object asyncState);

        TransportBox EndLoadSondermeldungOSSMandantNiederlWarenl(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox LoadSondermeldungOSSMandantNiederlWarenlByIds(long[] ossNiederlWarenIds);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadSondermeldungOSSMandantNiederlWarenlByIds(long[] ossNiederlWarenIds, System.AsyncCallback callback, object asyncState);

        TransportBox EndLoadSondermeldungOSSMandantNiederlWarenlByIds(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox LoadSteuerschluessel(long[] stsIds);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadSteuerschluessel(long[] stsIds, System.AsyncCallback callback, object asyncState);

        TransportBox EndLoadSteuerschluessel(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox LoadSummeBuchungsart(long mandantId, long wirtschaftsjahrId, Vallalia.BuchungBilanzTypen[] typen, Vallalia.BuchungswertKennzeichen[] arten);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadSummeBuchungsart(long mandantId, long wirtschaftsjahrId, Vallalia.BuchungBilanzTypen[] typen, Vallalia.BuchungswertKennzeichen[] arten, System.AsyncCallback callback, object asyncState);

        TransportBox EndLoadSummeBuchungsart(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox LoadSummeErgebnis(long mandantId, long wirtschaftsjahrId, Vallalia.BuchungBilanzTypen[] typen);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadSummeErgebnis(long mandantId, long wirtschaftsjahrId, Vallalia.BuchungBilanzTypen[] typen, System.AsyncCallback callback, object asyncState);

        TransportBox EndLoadSummeErgebnis(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox LoadTemplate(long mandantId, string fileName);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadTemplate(long mandantId, string fileName, System.AsyncCallback callback, object asyncState);

        TransportBox EndLoadTemplate(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox LoadTextbausteineArchiv();

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadTextbausteineArchiv(System.AsyncCallback callback, object asyncState);

        TransportBox EndLoadTextbausteineArchiv(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox LoadTextbausteineMandant(long mandantId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadTextbausteineMandant(long mandantId, System.AsyncCallback callback, object asyncState);

        TransportBox EndLoadTextbausteineMandant(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox LoadUStVARhytmen(long mandantId, int year);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadUStVARhytmen(long mandantId, int year, System.AsyncCallback callback, object asyncState);

        TransportBox EndLoadUStVARhytmen(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox LoadUserBuchungFilter(long mandantId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadUserBuchungFilter(long mandantId, System.AsyncCallback callback, object asyncState);

        TransportBox EndLoadUserBuchungFilter(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Data.TransportBox LoadVorlagenArchiv(Vallalia.ArchivKennzeichnen archiv, Vallalia.ReweVorlagenTypen typ, bool loadDokBase);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadVorlagenArchiv(Vallalia.ArchivKennzeichnen archiv, Vallalia.ReweVorlagenTypen typ, bool loadDokBase, System.AsyncCallback callback, object asyncState);

        Vallalia.Data.TransportBox EndLoadVorlagenArchiv(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Data.TransportBox LoadVorlagenMandant(long mandantId, Vallalia.ReweVorlagenTypen typ, bool loadDokBase);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoadVorlagenMandant(long mandantId, Vallalia.ReweVorlagenTypen typ, bool loadDokBase, System.AsyncCallback callback, object asyncState);

        Vallalia.Data.TransportBox EndLoadVorlagenMandant(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        string LockKonto(long mandantId, long kontoId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLockKonto(long mandantId, long kontoId, System.AsyncCallback callback, object asyncState);

        string EndLockKonto(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        void LoeschenUStVAMinderung(long buchungId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginLoeschenUStVAMinderung(long buchungId, System.AsyncCallback callback, object asyncState);

        void EndLoeschenUStVAMinderung(System.IAsyncResult result);

        [System.ServiceModel.OperationContract(IsOneWay = true, Action = "http://tempuri.org/IOnlineService/Logout")]
        void Logout();

        [System.ServiceModel.OperationContract(IsOneWay = true, AsyncPattern = true, Action = "http://tempuri.org/IOnlineService/Logout")]
        System.IAsyncResult BeginLogout(System.AsyncCallback callback, object asyncState);

        void EndLogout(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        void MoveDtsKontoauszuege(long mandantId, Vallalia.Data.TransportBox auszuege, bool remove);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        global::System.IAsyncResult BeginMoveDtsKontoauszuege(long mandantId, Vallalia.Data.TransportBox auszuege, bool remove, global::System.AsyncCallback callback, object asyncState);

        void EndMoveDtsKontoauszuege(global::System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        bool NeedAnlagValidWizard(TransportBox buchung, bool remove);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginNeedAnlagValidWizard(TransportBox buchung, bool remove, System.AsyncCallback callback, object asyncState);

        bool EndNeedAnlagValidWizard(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        long OffeneKamBuchungen(out TransportBox invalidKamDts, long wirtschaftsjahrId, System.DateTime stichtag);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginOffeneKamBuchungen(long wirtschaftsjahrId, System.DateTime stichtag, System.AsyncCallback callback, object asyncState);

        long EndOffeneKamBuchungen(out TransportBox invalidKamDts, System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        string ParseBuchungTextbausteinText(TransportBox buchung, string toParseTextbausteinText, bool ifNoDataKeepKuerzel);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginParseBuchungTextbausteinText(TransportBox buchung, string toParseTextbausteinText, bool ifNoDataKeepKuerzel, System.AsyncCallback callback, object asyncState);

        string EndParseBuchungTextbausteinText(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        bool ParseBuchungTextbausteinTextByBausteinId(out string parsedText, TransportBox buchung, long textbausteinId, bool ifNoDataKeepKuerzel);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginParseBuchungTextbausteinTextByBausteinId(TransportBox buchung, long textbausteinId, bool ifNoDataKeepKuerzel, System.AsyncCallback callback, object asyncState);

        bool EndParseBuchungTextbausteinTextByBausteinId(out string parsedText, System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        bool ParseBuchungTextbausteinTextBySuchname(out TransportBox parsedTextAndTextbausteinId, TransportBox buchung, string textbausteinSuchname, bool ifNoDataKeepKuerzel);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginParseBuchungTextbausteinTextBySuchname(TransportBox buchung, string textbausteinSuchname, bool ifNoDataKeepKuerzel, System.AsyncCallback callback, object asyncState);

        bool EndParseBuchungTextbausteinTextBySuchname(out TransportBox parsedTextAndTextbausteinId, System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        bool PruefenUStIdNummerAuslaendisch(out TransportBox box, long mandantId, string idNummer, long idNummerPersonId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginPruefenUStIdNummerAuslaendisch(long mandantId, string idNummer, long idNummerPersonId, System.AsyncCallback callback, object asyncState);

        bool EndPruefenUStIdNummerAuslaendisch(out TransportBox box, System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        void ReOrderBuchungenListRange(long mandantId, Vallalia.BuchungBilanzTypen typ, long wirtschaftsjahrId, Vallalia.BuchungswertKennzeichen betragTyp, TransportBox buchungIds);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginReOrderBuchungenListRange(long mandantId, Vallalia.BuchungBilanzTypen typ, long wirtschaftsjahrId, Vallalia.BuchungswertKennzeichen betragTyp, TransportBox buchungIds, System.AsyncCallback callback, object asyncState);

        void EndReOrderBuchungenListRange(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox RecalculationBuchungen(long wirtschaftsjahrId, Vallalia.BuchungBilanzTypen[] typen, System.DateTime beginn, System.DateTime ende, long[] kontenIds, TransportBox listFilter);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginRecalculationBuchungen(long wirtschaftsjahrId, Vallalia.BuchungBilanzTypen[] typen, System.DateTime beginn, System.DateTime ende, long[] kontenIds, TransportBox listFilter, System.AsyncCallback callback, object asyncState);

        TransportBox EndRecalculationBuchungen(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        bool RecalculationBuchungenCanRecalculate(out string whyNotOrWarning, TransportBox wirtschaftsjahr, Vallalia.BuchungBilanzTypen typ);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginRecalculationBuchungenCanRecalculate(TransportBox wirtschaftsjahr, Vallalia.BuchungBilanzTypen typ, System.AsyncCallback callback, object asyncState);

        bool EndRecalculationBuchungenCanRecalculate(out string whyNotOrWarning, System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        bool RecalculationBuchungenCanRecalculateAbDatum(out TransportBox abAndWhy, TransportBox wirtschaftsjahr, Vallalia.BuchungBilanzTypen typ);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginRecalculationBuchungenCanRecalculateAbDatum(TransportBox wirtschaftsjahr, Vallalia.BuchungBilanzTypen typ, System.AsyncCallback callback, object asyncState);

        bool EndRecalculationBuchungenCanRecalculateAbDatum(out TransportBox abAndWhy, System.IAsyncResult result);

        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/IOnlineService/RegisterSession", ReplyAction = "http://tempuri.org/IOnlineService/RegisterSessionResponse")]
        bool RegisterSession(System.Guid sessionId);

        [System.ServiceModel.OperationContract(AsyncPattern = true, Action = "http://tempuri.org/IOnlineService/RegisterSession", ReplyAction = "http://tempuri.org/IOnlineService/RegisterSessionResponse")]
        System.IAsyncResult BeginRegisterSession(System.Guid sessionId, System.AsyncCallback callback, object asyncState);

        bool EndRegisterSession(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        void RemoveBuchungBilanzByIdsNoticeDocAndUStVa(long[] buchungHauptIds, long[] buchungIdsIgnoreOnDeleteDocumentsToPool, TransportBox buchungIdsUstVa);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginRemoveBuchungBilanzByIdsNoticeDocAndUStVa(long[] buchungHauptIds, long[] buchungIdsIgnoreOnDeleteDocumentsToPool, TransportBox buchungIdsUstVa, System.AsyncCallback callback, object asyncState);

        void EndRemoveBuchungBilanzByIdsNoticeDocAndUStVa(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        void RemoveBuchungBilanzDokument(long buchungBilanzId, long dokBaseId, string deleteComment);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginRemoveBuchungBilanzDokument(long buchungBilanzId, long dokBaseId, string deleteComment, System.AsyncCallback callback, object asyncState);

        void EndRemoveBuchungBilanzDokument(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        void RemoveBuchungen(TransportBox buchungen, bool dekrementObjectCounterIfPossible);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginRemoveBuchungen(TransportBox buchungen, bool dekrementObjectCounterIfPossible, System.AsyncCallback callback, object asyncState);

        void EndRemoveBuchungen(System.IAsyncResult result);

        [System.ServiceModel.OperationContract(IsOneWay = true, Action = "http://tempuri.org/IOnlineService/RemoveLock")]
        void RemoveLock(string fileName);

        [System.ServiceModel.OperationContract(IsOneWay = true, AsyncPattern = true, Action = "http://tempuri.org/IOnlineService/RemoveLock")]
        System.IAsyncResult BeginRemoveLock(string fileName, System.AsyncCallback callback, object asyncState);

        void EndRemoveLock(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        long SachKontoIdFromKamAuszugId(long mandantId, long kontoAuszugId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginSachKontoIdFromKamAuszugId(long mandantId, long kontoAuszugId, System.AsyncCallback callback, object asyncState);

        long EndSachKontoIdFromKamAuszugId(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox SaveAbstimmStatus(TransportBox abstimmstatus);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginSaveAbstimmStatus(TransportBox abstimmstatus, System.AsyncCallback callback, object asyncState);

        TransportBox EndSaveAbstimmStatus(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox SaveAbstimmungen(long mandantId, TransportBox abstimmungen);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginSaveAbstimmungen(long mandantId, TransportBox abstimmungen, System.AsyncCallback callback, object asyncState);

        TransportBox EndSaveAbstimmungen(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        void SaveBausteine(long mandantId, string bausteine, long loadForMandant, string verwendung);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginSaveBausteine(long mandantId, string bausteine, long loadForMandant, string verwendung, System.AsyncCallback callback, object asyncState);

        void EndSaveBausteine(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox SaveBuchung(TransportBox buchung);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginSaveBuchung(TransportBox buchung, System.AsyncCallback callback, object asyncState);

        TransportBox EndSaveBuchung(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        void SaveBuchungBilanzDokument(TransportBox umb, long dokId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginSaveBuchungBilanzDokument(TransportBox umb, long dokId, System.AsyncCallback callback, object asyncState);

        void EndSaveBuchungBilanzDokument(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        void SaveBuchungBilanzDumps(long mandantId, TransportBox dumps);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginSaveBuchungBilanzDumps(long mandantId, TransportBox dumps, System.AsyncCallback callback, object asyncState);

        void EndSaveBuchungBilanzDumps(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox SaveBuchungen(TransportBox buchungen);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginSaveBuchungen(TransportBox buchungen, System.AsyncCallback callback, object asyncState);

        TransportBox EndSaveBuchungen(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        void SaveConfig(System.Nullable<long> mandantId, string userName, string programName, string sectionName, string keyName, bool value);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginSaveConfig(System.Nullable<long> mandantId, string userName, string programName, string sectionName, string keyName, bool value, System.AsyncCallback callback, object asyncState);

        void EndSaveConfig(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        void SaveConfigAuthenticatedUser(global::System.Nullable<long> mandantId, string programName, string sectionName, string keyName, bool value);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        global::System.IAsyncResult BeginSaveConfigAuthenticatedUser(global::System.Nullable<long> mandantId, string programName, string sectionName, string keyName, bool value, global::System.AsyncCallback callback, object asyncState);

        void EndSaveConfigAuthenticatedUser(global::System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox SaveCsvImportSettings(TransportBox settings);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginSaveCsvImportSettings(TransportBox settings, System.AsyncCallback callback, object asyncState);

        TransportBox EndSaveCsvImportSettings(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        void SaveDbtKrdKndNrPattern(long mandantId, string dbtKrdKndNrPattern, long loadForMandant);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginSaveDbtKrdKndNrPattern(long mandantId, string dbtKrdKndNrPattern, long loadForMandant, System.AsyncCallback callback, object asyncState);

        void EndSaveDbtKrdKndNrPattern(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        void SaveFibuJahreswechselKontenSelection(long mandantId, System.DateTime stichtag, Vallalia.Data.TransportBox kontenIdSelection);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginSaveFibuJahreswechselKontenSelection(long mandantId, System.DateTime stichtag, Vallalia.Data.TransportBox kontenIdSelection, System.AsyncCallback callback, object asyncState);

        void EndSaveFibuJahreswechselKontenSelection(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        void SaveGlobalOptions(Vallalia.Data.TransportBox options);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        global::System.IAsyncResult BeginSaveGlobalOptions(Vallalia.Data.TransportBox options, global::System.AsyncCallback callback, object asyncState);

        void EndSaveGlobalOptions(global::System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        void SaveImportedData(long wirtschaftsjahrId, TransportBox data, string importedFileName, System.DateTime importedFileDatum, TransportBox importedFileContent);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginSaveImportedData(long wirtschaftsjahrId, TransportBox data, string importedFileName, System.DateTime importedFileDatum, TransportBox importedFileContent, System.AsyncCallback callback, object asyncState);

        void EndSaveImportedData(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox SaveKamSuche(long wirtschaftsjahrId, TransportBox kamSuche);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginSaveKamSuche(long wirtschaftsjahrId, TransportBox kamSuche, System.AsyncCallback callback, object asyncState);

        TransportBox EndSaveKamSuche(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        void SaveKasseBuchungDokument(Vallalia.Data.TransportBox buchung, long dokumentId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginSaveKasseBuchungDokument(Vallalia.Data.TransportBox buchung, long dokumentId, System.AsyncCallback callback, object asyncState);

        void EndSaveKasseBuchungDokument(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Data.TransportBox SaveKasseBuchungen(Vallalia.Data.TransportBox buchungen);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginSaveKasseBuchungen(Vallalia.Data.TransportBox buchungen, System.AsyncCallback callback, object asyncState);

        Vallalia.Data.TransportBox EndSaveKasseBuchungen(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Data.TransportBox SaveKasseDxsoExport(Vallalia.Data.TransportBox buchungen, Vallalia.Data.TransportBox dxso);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginSaveKasseDxsoExport(Vallalia.Data.TransportBox buchungen, Vallalia.Data.TransportBox dxso, System.AsyncCallback callback, object asyncState);

        Vallalia.Data.TransportBox EndSaveKasseDxsoExport(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Data.TransportBox SaveKasseEinstellungen(Vallalia.Data.TransportBox einstellungen);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginSaveKasseEinstellungen(Vallalia.Data.TransportBox einstellungen, System.AsyncCallback callback, object asyncState);

        Vallalia.Data.TransportBox EndSaveKasseEinstellungen(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Data.TransportBox SaveKasseZeitraumdaten(Vallalia.Data.TransportBox zrdata);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginSaveKasseZeitraumdaten(Vallalia.Data.TransportBox zrdata, System.AsyncCallback callback, object asyncState);

        Vallalia.Data.TransportBox EndSaveKasseZeitraumdaten(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Data.TransportBox SaveKassenBerichtBewegungen(long mandantId, Vallalia.Data.TransportBox bewegungen);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginSaveKassenBerichtBewegungen(long mandantId, Vallalia.Data.TransportBox bewegungen, System.AsyncCallback callback, object asyncState);

        Vallalia.Data.TransportBox EndSaveKassenBerichtBewegungen(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Data.TransportBox SaveKassenBerichte(Vallalia.Data.TransportBox kassenberichte);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginSaveKassenBerichte(Vallalia.Data.TransportBox kassenberichte, System.AsyncCallback callback, object asyncState);

        Vallalia.Data.TransportBox EndSaveKassenBerichte(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Data.TransportBox SaveKommentare(long mandantId, Vallalia.Data.TransportBox kommentare);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginSaveKommentare(long mandantId, Vallalia.Data.TransportBox kommentare, System.AsyncCallback callback, object asyncState);

        Vallalia.Data.TransportBox EndSaveKommentare(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        void SaveKommentareSettings(long mandantId, Vallalia.Data.TransportBox settings);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginSaveKommentareSettings(long mandantId, Vallalia.Data.TransportBox settings, System.AsyncCallback callback, object asyncState);

        void EndSaveKommentareSettings(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Data.TransportBox SaveKostenstelle(Vallalia.Data.TransportBox kostenstelle);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginSaveKostenstelle(Vallalia.Data.TransportBox kostenstelle, System.AsyncCallback callback, object asyncState);

        Vallalia.Data.TransportBox EndSaveKostenstelle(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox SaveKostenstellengruppe(TransportBox gruppe);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginSaveKostenstellengruppe(TransportBox gruppe, System.AsyncCallback callback, object asyncState);

        TransportBox EndSaveKostenstellengruppe(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Data.TransportBox SaveMandantSettings(Vallalia.Data.TransportBox mandantSettings);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        global::System.IAsyncResult BeginSaveMandantSettings(Vallalia.Data.TransportBox mandantSettings, global::System.AsyncCallback callback, object asyncState);

        Vallalia.Data.TransportBox EndSaveMandantSettings(global::System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        void SaveMaskeSettings(Vallalia.Data.TransportBox settings);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginSaveMaskeSettings(Vallalia.Data.TransportBox settings, System.AsyncCallback callback, object asyncState);

        void EndSaveMaskeSettings(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        void SaveMatchScore(long mandantId, bool everyOne, string value);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginSaveMatchScore(long mandantId, bool everyOne, string value, System.AsyncCallback callback, object asyncState);

        void EndSaveMatchScore(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox SavePersonenkonto(TransportBox konto, bool createNumberIfRequired);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginSavePersonenkonto(TransportBox konto, bool createNumberIfRequired, System.AsyncCallback callback, object asyncState);

        TransportBox EndSavePersonenkonto(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox SaveSachkonto(TransportBox konto);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginSaveSachkonto(TransportBox konto, System.AsyncCallback callback, object asyncState);

        TransportBox EndSaveSachkonto(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox SaveTextbaustein(TransportBox baustein);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginSaveTextbaustein(TransportBox baustein, System.AsyncCallback callback, object asyncState);

        TransportBox EndSaveTextbaustein(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox SaveUmsatz(long wirtschaftsjahrId, TransportBox umsatzKamBuchung);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginSaveUmsatz(long wirtschaftsjahrId, TransportBox umsatzKamBuchung, System.AsyncCallback callback, object asyncState);

        TransportBox EndSaveUmsatz(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        void SaveUserBuchungPreselect(long mandantId, long kamBuchungId, int filterMode, string filterText);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginSaveUserBuchungPreselect(long mandantId, long kamBuchungId, int filterMode, string filterText, System.AsyncCallback callback, object asyncState);

        void EndSaveUserBuchungPreselect(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox Search(long mandantId, long wirtschaftsjahrId, string dateMode, System.DateTime startDate, System.DateTime endeDate, string betragMode, decimal startBetrag, decimal endeBetrag, string belegnummerMode, string belegnummer, string belegnummer2Mode, string belegnummer2, string erfassungstextMode, string erfassungstext);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginSearch(long mandantId, long wirtschaftsjahrId, string dateMode, System.DateTime startDate, System.DateTime endeDate, string betragMode, decimal startBetrag, decimal endeBetrag, string belegnummerMode, string belegnummer, string belegnummer2Mode, string belegnummer2, string erfassungstextMode, string erfassungstext, System.AsyncCallback callback, object asyncState);

        TransportBox EndSearch(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox SearchKonten(long wirtschaftsjahrId, string searchText, int maxResults, TransportBox kontoSearchParameters);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginSearchKonten(long wirtschaftsjahrId, string searchText, int maxResults, TransportBox kontoSearchParameters, System.AsyncCallback callback, object asyncState);

        TransportBox EndSearchKonten(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox SearchKontenEx(long mandantId, long kontenplanId, string searchText, int maxResults, TransportBox kontoSearchParameters);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginSearchKontenEx(long mandantId, long kontenplanId, string searchText, int maxResults, TransportBox kontoSearchParameters, System.AsyncCallback callback, object asyncState);

        TransportBox EndSearchKontenEx(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox SearchKonto(long wirtschaftsjahrId, string searchText, int maxResults, bool sachkonten, bool debitoren, bool kreditoren);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginSearchKonto(long wirtschaftsjahrId, string searchText, int maxResults, bool sachkonten, bool debitoren, bool kreditoren, System.AsyncCallback callback, object asyncState);

        TransportBox EndSearchKonto(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox SearchKostenstelle1(long wirtschaftsjahrid, System.DateTime stichtag, string searchText, int maxResults);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginSearchKostenstelle1(long wirtschaftsjahrid, System.DateTime stichtag, string searchText, int maxResults, System.AsyncCallback callback, object asyncState);

        TransportBox EndSearchKostenstelle1(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox SearchKostenstelle2(long wirtschaftsjahrid, System.DateTime stichtag, long id);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginSearchKostenstelle2(long wirtschaftsjahrid, System.DateTime stichtag, long id, System.AsyncCallback callback, object asyncState);

        TransportBox EndSearchKostenstelle2(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox SearchKostenstelle3(long wirtschaftsjahrid, System.DateTime stichtag, string uniqueNameOrId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginSearchKostenstelle3(long wirtschaftsjahrid, System.DateTime stichtag, string uniqueNameOrId, System.AsyncCallback callback, object asyncState);

        TransportBox EndSearchKostenstelle3(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox SearchKostenstellen(long mandantId, string searchText, int maxResult, Vallalia.Rechnungswesen.KostenstelleSearchParameters parameters);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginSearchKostenstellen(long mandantId, string searchText, int maxResult, Vallalia.Rechnungswesen.KostenstelleSearchParameters parameters, System.AsyncCallback callback, object asyncState);

        TransportBox EndSearchKostenstellen(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox SearchKostenstellenGruppen(long mandantId, string searchText, int maxResult, Vallalia.Rechnungswesen.KostenstellenGruppeSearchParameters parameters);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginSearchKostenstellenGruppen(long mandantId, string searchText, int maxResult, Vallalia.Rechnungswesen.KostenstellenGruppeSearchParameters parameters, System.AsyncCallback callback, object asyncState);

        TransportBox EndSearchKostenstellenGruppen(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox SearchKostentraeger(long mandantId, string searchText, int maxResult, Vallalia.Rechnungswesen.KostenstelleSearchParameters parameters);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginSearchKostentraeger(long mandantId, string searchText, int maxResult, Vallalia.Rechnungswesen.KostenstelleSearchParameters parameters, System.AsyncCallback callback, object asyncState);

        TransportBox EndSearchKostentraeger(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Data.TransportBox SearchKostentraeger1(long wirtschaftsjahrid, System.DateTime stichtag, string searchText, int maxResults);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginSearchKostentraeger1(long wirtschaftsjahrid, System.DateTime stichtag, string searchText, int maxResults, System.AsyncCallback callback, object asyncState);

        Vallalia.Data.TransportBox EndSearchKostentraeger1(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox SearchKostentraeger2(long wirtschaftsjahrid, System.DateTime stichtag, long id);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginSearchKostentraeger2(long wirtschaftsjahrid, System.DateTime stichtag, long id, System.AsyncCallback callback, object asyncState);

        TransportBox EndSearchKostentraeger2(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox SearchKostentraeger3(long wirtschaftsjahrid, System.DateTime stichtag, string uniqueNameOrId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginSearchKostentraeger3(long wirtschaftsjahrid, System.DateTime stichtag, string uniqueNameOrId, System.AsyncCallback callback, object asyncState);

        TransportBox EndSearchKostentraeger3(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox SearchKostentraegerGruppen(long mandantId, string searchText, int maxResult, Vallalia.Rechnungswesen.KostenstellenGruppeSearchParameters parameters);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginSearchKostentraegerGruppen(long mandantId, string searchText, int maxResult, Vallalia.Rechnungswesen.KostenstellenGruppeSearchParameters parameters, System.AsyncCallback callback, object asyncState);

        TransportBox EndSearchKostentraegerGruppen(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox SearchSteuerschluessel1(long wirtschaftsjahrid, System.DateTime stichtag, string searchText, int maxResults);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginSearchSteuerschluessel1(long wirtschaftsjahrid, System.DateTime stichtag, string searchText, int maxResults, System.AsyncCallback callback, object asyncState);

        TransportBox EndSearchSteuerschluessel1(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox SearchSteuerschluessel2(long wirtschaftsjahrid, System.DateTime stichtag, long id);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginSearchSteuerschluessel2(long wirtschaftsjahrid, System.DateTime stichtag, long id, System.AsyncCallback callback, object asyncState);

        TransportBox EndSearchSteuerschluessel2(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox SearchSteuerschluessel3(long wirtschaftsjahrid, System.DateTime stichtag, string uniqueNameOrId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginSearchSteuerschluessel3(long wirtschaftsjahrid, System.DateTime stichtag, string uniqueNameOrId, System.AsyncCallback callback, object asyncState);

        TransportBox EndSearchSteuerschluessel3(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        void SetActiveFirma(long id);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginSetActiveFirma(long id, System.AsyncCallback callback, object asyncState);

        void EndSetActiveFirma(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        void SetMandantOptions(long mandantId, string value);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginSetMandantOptions(long mandantId, string value, System.AsyncCallback callback, object asyncState);

        void EndSetMandantOptions(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        void SetStatusAktuell(long mandantId, long wjIdForFibu, long wjIdForBilanz);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginSetStatusAktuell(long mandantId, long wjIdForFibu, long wjIdForBilanz, System.AsyncCallback callback, object asyncState);

        void EndSetStatusAktuell(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        void SpeichernUStVAMinderung(TransportBox buchung, int kennziffer, Vallalia.UStVAMinderungKonten minderungFuer, long stornierteBuchungId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginSpeichernUStVAMinderung(TransportBox buchung, int kennziffer, Vallalia.UStVAMinderungKonten minderungFuer, long stornierteBuchungId, System.AsyncCallback callback, object asyncState);

        void EndSpeichernUStVAMinderung(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        bool SynchronizePersonenkontoWithAccess(out string message, long mandantId, long[] kontenIds);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginSynchronizePersonenkontoWithAccess(long mandantId, long[] kontenIds, System.AsyncCallback callback, object asyncState);

        bool EndSynchronizePersonenkontoWithAccess(out string message, System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox UStVAFirst_CheckUStVA(TransportBox buchungenMitOriginal);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginUStVAFirst_CheckUStVA(TransportBox buchungenMitOriginal, System.AsyncCallback callback, object asyncState);

        TransportBox EndUStVAFirst_CheckUStVA(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        bool UStVAFirst_CheckUStVAInPool(long[] buchungIds, bool isRemoving);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginUStVAFirst_CheckUStVAInPool(long[] buchungIds, bool isRemoving, System.AsyncCallback callback, object asyncState);

        bool EndUStVAFirst_CheckUStVAInPool(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        bool UStVAFirst_LoeschenUStVAAbgabeMitStornoBuchung(out string[] stornoFehler, long mandantId, int zeitraum, Vallalia.UStVAFormularArt art);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginUStVAFirst_LoeschenUStVAAbgabeMitStornoBuchung(long mandantId, int zeitraum, Vallalia.UStVAFormularArt art, System.AsyncCallback callback, object asyncState);

        bool EndUStVAFirst_LoeschenUStVAAbgabeMitStornoBuchung(out string[] stornoFehler, System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        void UStVAFirst_WriteUSTVAKorrektur(TransportBox buchungBilanzSavedOrRemoved, TransportBox buchungBilanzOriginal, Vallalia.UStVAKorrektur korrekturstatus);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginUStVAFirst_WriteUSTVAKorrektur(TransportBox buchungBilanzSavedOrRemoved, TransportBox buchungBilanzOriginal, Vallalia.UStVAKorrektur korrekturstatus, System.AsyncCallback callback, object asyncState);

        void EndUStVAFirst_WriteUSTVAKorrektur(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox UStVASecond_CheckUStVADialoge(TransportBox buchungen);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginUStVASecond_CheckUStVADialoge(TransportBox buchungen, System.AsyncCallback callback, object asyncState);

        TransportBox EndUStVASecond_CheckUStVADialoge(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        bool UStVASecond_CheckVAIsSent(long mandantId, int jahr, int monat, bool checkHauptmandant);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginUStVASecond_CheckVAIsSent(long mandantId, int jahr, int monat, bool checkHauptmandant, System.AsyncCallback callback, object asyncState);

        bool EndUStVASecond_CheckVAIsSent(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        System.ValueTuple<short, short> UStVASecond_IdentifyMonatJahr(long mandantId, bool isUStVAWithZM, System.DateTime datum, bool naechsteZeitraum, long buchungId, Vallalia.UStVAFormularArt formular);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginUStVASecond_IdentifyMonatJahr(long mandantId, bool isUStVAWithZM, System.DateTime datum, bool naechsteZeitraum, long buchungId, Vallalia.UStVAFormularArt formular, System.AsyncCallback callback, object asyncState);

        System.ValueTuple<short, short> EndUStVASecond_IdentifyMonatJahr(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        long[] UStVASecond_IsMigrationAltePgUStVA(long[] buchungIds);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginUStVASecond_IsMigrationAltePgUStVA(long[] buchungIds, System.AsyncCallback callback, object asyncState);

        long[] EndUStVASecond_IsMigrationAltePgUStVA(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        bool UStVASecond_IsUStVAInPool(long mandantId, long[] buchungIds);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginUStVASecond_IsUStVAInPool(long mandantId, long[] buchungIds, System.AsyncCallback callback, object asyncState);

        bool EndUStVASecond_IsUStVAInPool(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        bool UStVASecond_IsUStVAInPool2(long mandantId, int jahr, int monat);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginUStVASecond_IsUStVAInPool2(long mandantId, int jahr, int monat, System.AsyncCallback callback, object asyncState);

        bool EndUStVASecond_IsUStVAInPool2(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox UStVASecond_LoadLastMeldung(long mandantId, int year, Vallalia.UStVAFormularArt formular);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginUStVASecond_LoadLastMeldung(long mandantId, int year, Vallalia.UStVAFormularArt formular, System.AsyncCallback callback, object asyncState);

        TransportBox EndUStVASecond_LoadLastMeldung(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox UStVASecond_LoadLastMeldung2(long buchungId, Vallalia.UStVAFormularArt formular);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginUStVASecond_LoadLastMeldung2(long buchungId, Vallalia.UStVAFormularArt formular, System.AsyncCallback callback, object asyncState);

        TransportBox EndUStVASecond_LoadLastMeldung2(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox UStVASecond_LoadLastUStVABuchungen(long[] buchungIds);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginUStVASecond_LoadLastUStVABuchungen(long[] buchungIds, System.AsyncCallback callback, object asyncState);

        TransportBox EndUStVASecond_LoadLastUStVABuchungen(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox UStVASecond_LoadListMeldungen(long mandantId, int year, Vallalia.UStVAFormularArt formular);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginUStVASecond_LoadListMeldungen(long mandantId, int year, Vallalia.UStVAFormularArt formular, System.AsyncCallback callback, object asyncState);

        TransportBox EndUStVASecond_LoadListMeldungen(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox UStVASecond_LoadUStVABuchungen(long[] buchungIds);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginUStVASecond_LoadUStVABuchungen(long[] buchungIds, System.AsyncCallback callback, object asyncState);

        TransportBox EndUStVASecond_LoadUStVABuchungen(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox UStVASecond_LoadUStVAInPool2(long mandantId, int jahr, int monat);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginUStVASecond_LoadUStVAInPool2(long mandantId, int jahr, int monat, System.AsyncCallback callback, object asyncState);

        TransportBox EndUStVASecond_LoadUStVAInPool2(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        bool UStVASecond_ResetMeldungMitStornoBuchung(out TransportBox fehler, long[] meldungIds);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginUStVASecond_ResetMeldungMitStornoBuchung(long[] meldungIds, System.AsyncCallback callback, object asyncState);

        bool EndUStVASecond_ResetMeldungMitStornoBuchung(out TransportBox fehler, System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        void UnlockKonto(long mandantId, long kontoId);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginUnlockKonto(long mandantId, long kontoId, System.AsyncCallback callback, object asyncState);

        void EndUnlockKonto(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        void UpdateBelegnummern(long mandantId, long kontoId, System.DateTime bisDatum, long belegNr, int wert);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginUpdateBelegnummern(long mandantId, long kontoId, System.DateTime bisDatum, long belegNr, int wert, System.AsyncCallback callback, object asyncState);

        void EndUpdateBelegnummern(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        bool UploadStaFile(long mandantId, string fileName, Vallalia.Data.TransportBox fileContent);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginUploadStaFile(long mandantId, string fileName, Vallalia.Data.TransportBox fileContent, System.AsyncCallback callback, object asyncState);

        bool EndUploadStaFile(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        string UserNameFrom(long mandantId, string kuerzel);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginUserNameFrom(long mandantId, string kuerzel, System.AsyncCallback callback, object asyncState);

        string EndUserNameFrom(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox ValidateBuchung(TransportBox buchung, TransportBox maskeSettings, bool checkUStId, bool checkUStIdSts);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginValidateBuchung(TransportBox buchung, TransportBox maskeSettings, bool checkUStId, bool checkUStIdSts, System.AsyncCallback callback, object asyncState);

        TransportBox EndValidateBuchung(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Data.TransportBox ValidateKamBuchung(Vallalia.Data.TransportBox buchung, global::System.DateTime stichtag);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        global::System.IAsyncResult BeginValidateKamBuchung(Vallalia.Data.TransportBox buchung, global::System.DateTime stichtag, global::System.AsyncCallback callback, object asyncState);

        Vallalia.Data.TransportBox EndValidateKamBuchung(global::System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        Vallalia.Data.TransportBox BookKamBuchungen(out Vallalia.Data.TransportBox fehler, long mandantId, Vallalia.Data.TransportBox buchungen);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        global::System.IAsyncResult BeginBookKamBuchungen(long mandantId, Vallalia.Data.TransportBox buchungen, global::System.AsyncCallback callback, object asyncState);

        [System.ServiceModel.OperationContract]
        System.Nullable<decimal> BerechnungBrutto(decimal netto, TransportBox buchung);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginBerechnungBrutto(decimal netto, TransportBox buchung, System.AsyncCallback callback, object asyncState);

        [System.ServiceModel.OperationContract]
        bool ExistsKostenstellenNumber(long mandantId, long number);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginExistsKostenstellenNumber(long mandantId, long number, System.AsyncCallback callback, object asyncState);

        bool EndExistsKostenstellenNumber(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        bool ExistsKostenstellengruppeNumber(long mandantId, long number);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginExistsKostenstellengruppeNumber(long mandantId, long number, System.AsyncCallback callback, object asyncState);

        bool EndExistsKostenstellengruppeNumber(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        bool ExistsKostentraegerNumber(long mandantId, long number);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginExistsKostentraegerNumber(long mandantId, long number, System.AsyncCallback callback, object asyncState);

        bool EndExistsKostentraegerNumber(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        bool ExistsKostentraegergruppeNumber(long mandantId, long number);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginExistsKostentraegergruppeNumber(long mandantId, long number, System.AsyncCallback callback, object asyncState);

        bool EndExistsKostentraegergruppeNumber(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        bool ExistsSachkontoKontonummer(TransportBox konto, long kontenplanId, string nummer);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginExistsSachkontoKontonummer(TransportBox konto, long kontenplanId, string nummer, System.AsyncCallback callback, object asyncState);

        bool EndExistsSachkontoKontonummer(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        System.IO.Stream ExportKasseBuchungen(long mandantId, Vallalia.Data.TransportBox buchungIds, int torderelBerater, int torderelMandant, bool copyToVbMandant);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginExportKasseBuchungen(long mandantId, Vallalia.Data.TransportBox buchungIds, int torderelBerater, int torderelMandant, bool copyToVbMandant, System.AsyncCallback callback, object asyncState);

        System.IO.Stream EndExportKasseBuchungen(System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox ExternBuchen(out TransportBox buchenErrors, long mandantId, Vallalia.Buchungsquellen quelle, TransportBox buchenArgs, bool onlyCheck);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginExternBuchen(long mandantId, Vallalia.Buchungsquellen quelle, TransportBox buchenArgs, bool onlyCheck, System.AsyncCallback callback, object asyncState);

        TransportBox EndExternBuchen(out TransportBox buchenErrors, System.IAsyncResult result);

        [System.ServiceModel.OperationContract]
        TransportBox ExternBuchenWithSpecialTransaction(out TransportBox buchenErrorsExceptionTransactionKontenwerte, long mandantId, Vallalia.Buchungsquellen quelle, TransportBox buchenArgs, bool onlyCheck);

        [System.ServiceModel.OperationContract(AsyncPattern = true)]
        System.IAsyncResult BeginExternBuchenWithSpecialTransaction(long mandantId, Vallalia.Buchungsquellen quelle, TransportBox buchenArgs, bool onlyCheck, System.AsyncCallback callback, object asyncState);

        TransportBox EndExternBuchenWithSpecialTransaction(out TransportBox buchenErrorsExceptionTransactionKontenwerte, System.IAsyncResult result);

    }
}
