namespace Vallalia.Data.Online.WebOpos {
    using System;
    using System.ServiceModel;
    using Vallalia.Data.Online.Services;
    using System.IO;
    using Vallalia.Lizenzen;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class OposServiceClient : System.ServiceModel.ClientBase<IOposService>, IOposService, Vallalia.Data.Online.IOnlineService {
        
        public OposServiceClient() {
        }
        
        public OposServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public OposServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public OposServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public OposServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        public bool RegisterSession(System.Guid sessionId) {
            return base.Channel.RegisterSession(sessionId);
        }

        public void KeepAlive(System.Guid sessionId) {
            base.Channel.KeepAlive(sessionId);
        }
        
        public void DestroySession(System.Guid sessionId) {
            base.Channel.DestroySession(sessionId);
        }
        
        public void Logout() {
            base.Channel.Logout();
        }
        
        public System.Tuple<bool, string> CreateLock(string fileName, string programName) {
            return base.Channel.CreateLock(fileName, programName);
        }
        
        public void RemoveLock(string fileName) {
            base.Channel.RemoveLock(fileName);
        }
        
        public Vallalia.Lizenzen.UserLizenzCollection GetLizenzen() {
            return base.Channel.GetLizenzen();
        }

        public int CountOposBuchungen(long mandantid, long kontoid, string belegnummer, System.DateTime belegdatum, bool belegdatumDifferent) {
            return base.Channel.CountOposBuchungen(mandantid, kontoid, belegnummer, belegdatum, belegdatumDifferent);
        }

        public TransportBox LoadOposBelegByKontenIds(long mandantId, TransportBox kontenIds) {
            return base.Channel.LoadOposBelegByKontenIds(mandantId, kontenIds);
        }

        public TransportBox LoadOposKontoSumByKontenIds(long mandantId, Vallalia.KontenTypen? kontentyp, System.DateTime stichtag, TransportBox ktoIdsWithBelege, bool onlyOffen, long kontenplanId) {
            return base.Channel.LoadOposKontoSumByKontenIds(mandantId, kontentyp, stichtag, ktoIdsWithBelege, onlyOffen, kontenplanId);
        }

        public void SaveMahnungSelection(long mandantId, TransportBox oposBelegId, bool isSaldoBestaetigung) {
            base.Channel.SaveMahnungSelection(mandantId, oposBelegId, isSaldoBestaetigung);
        }

        public TransportBox LoadMahnungSelection(long mandantId, bool isSaldoBestaetigung) {
            return base.Channel.LoadMahnungSelection(mandantId, isSaldoBestaetigung);
        }

        public void SaveMahnungConfig(long mandantId, string abschnitt, string schluessel, string value) {
            base.Channel.SaveMahnungConfig(mandantId, abschnitt, schluessel, value);
        }

        public string LoadMahnungConfig(long mandantId, string abschnitt, string schluessel, string defaultValue) {
            return base.Channel.LoadMahnungConfig(mandantId, abschnitt, schluessel, defaultValue);
        }

        public TransportBox LoadMahnParameter(long mandantId, bool createIfNotExists) {
            return base.Channel.LoadMahnParameter(mandantId, createIfNotExists);
        }

        public TransportBox SaveMahnParameter(TransportBox mahnParameter) {
            return base.Channel.SaveMahnParameter(mahnParameter);
        }

        public TransportBox LoadMahnungenByKontenIds(TransportBox parameter, System.DateTime stichtag, TransportBox ktoIdsWithBelege, string kontoVon, string kontoBis, string kontoSelektion) {
            return base.Channel.LoadMahnungenByKontenIds(parameter, stichtag, ktoIdsWithBelege, kontoVon, kontoBis, kontoSelektion);
        }

        public TransportBox LoadMahnungsdrucke(long mandantId, TransportBox kontenIds, string kontoVon, string kontoBis, string kontoSelektion) {
            return base.Channel.LoadMahnungsdrucke(mandantId, kontenIds, kontoVon, kontoBis, kontoSelektion);
        }

        public TransportBox SaveMahnungsdrucke(TransportBox belegeWithDokId) {
            return base.Channel.SaveMahnungsdrucke(belegeWithDokId);
        }


        public void ResetMahnungsdrucke(long mandantId, TransportBox drucke) {
            base.Channel.ResetMahnungsdrucke(mandantId, drucke);
        }
        public System.IO.Stream CalculateMahnbrief(TransportBox mahnParameter, TransportBox konto, System.DateTime stichtag, System.DateTime beruecksichtigtBis, System.DateTime zahlbarBis, long vorlageId, int? mahnstufe) {
            return base.Channel.CalculateMahnbrief(mahnParameter, konto, stichtag, beruecksichtigtBis, zahlbarBis, vorlageId, mahnstufe);
        }

        public System.IO.Stream CalculateSaldenbrief(TransportBox mahnParameter, TransportBox konto, System.DateTime stichtag, long vorlageId) {
            return base.Channel.CalculateSaldenbrief(mahnParameter, konto, stichtag, vorlageId);
        }
        
        public TransportBox GetClearings(long mandantId, System.DateTime? from, System.DateTime? to) {
            return base.Channel.GetClearings(mandantId, from, to);
        }
        
        public TransportBox GetTransactionsByClearingId(long clearingBankId) {
            return base.Channel.GetTransactionsByClearingId(clearingBankId);
        }
        
        public TransportBox GetOpos(long mandantId, Vallalia.Data.Rechnungswesen.Models.OposListType type, Vallalia.Rechnungswesen.OposPaymentState paymentState) {
            return base.Channel.GetOpos(mandantId, type, paymentState);
        }
        
        public TransportBox GetOposByKonto(long mandantId, long kontoId, TransportBox buchungIds, Vallalia.Rechnungswesen.OposPaymentState paymentState) {
            return base.Channel.GetOposByKonto(mandantId, kontoId, buchungIds, paymentState);
        }
        
        public TransportBox GetOposForPayment(long mandantId, Vallalia.Fibu.Payments.Sepa.SepaPaymentType paymentType, System.DateTime stichtag, Vallalia.Data.Rechnungswesen.Models.OposFilterModel filter) {
            return base.Channel.GetOposForPayment(mandantId, paymentType, stichtag, filter);
        }

        public TransportBox GetOposBelegSteuerInfo(long[] zahlungsplanIds)
        {
            return base.Channel.GetOposBelegSteuerInfo(zahlungsplanIds);
        }
        
        public TransportBox GetBankAccounts(long mandantId) {
            return base.Channel.GetBankAccounts(mandantId);
        }
        
        public TransportBox GetSteuerschluessel(long mandantId) {
            return base.Channel.GetSteuerschluessel(mandantId);
        }
        
        public TransportBox GetDetailedOposBookings(long mandantId, long kontoId, string oposBelegNumber, bool loadDocuments) {
            return base.Channel.GetDetailedOposBookings(mandantId, kontoId, oposBelegNumber, loadDocuments);
        }

        public TransportBox GetDetailedExportOposBookings(long mandantId, long[] zahlungsplanIds)
        {
            return base.Channel.GetDetailedExportOposBookings(mandantId, zahlungsplanIds);
        }

        
        public TransportBox SaveClearing(TransportBox clearings) {
            return base.Channel.SaveClearing(clearings);
        }
        
        public TransportBox SaveOposBookings(TransportBox bookings) {
            return base.Channel.SaveOposBookings(bookings);
        }
        
        public TransportBox GetOposBelegBookingSummary(long mandantId, long[] oposBelegIds) {
            return base.Channel.GetOposBelegBookingSummary(mandantId, oposBelegIds);
        }
        
        public TransportBox GetZahlungsbelege(long mandantId, long kontenplanId, Vallalia.Rechnungswesen.ZahlungsbelegSearchParameters parameters) {
            return base.Channel.GetZahlungsbelege(mandantId, kontenplanId, parameters);
        }
        
        public TransportBox GetBeleg(long id) {
            return base.Channel.GetBeleg(id);
        }

        public TransportBox GetZahlungsplan(long id) {
            return base.Channel.GetZahlungsplan(id);
        }
        
        public TransportBox SaveBeleg(TransportBox beleg) {
            return base.Channel.SaveBeleg(beleg);
        }

        public TransportBox SaveZahlungsplan(TransportBox plan) {
            return base.Channel.SaveZahlungsplan(plan);
        }
        
        public TransportBox ExistsOposBelegnummer(long oposId, long ignoreBelegId, string belegNummer) {
            return base.Channel.ExistsOposBelegnummer(oposId, ignoreBelegId, belegNummer);
        }
        
        public TransportBox GetOposPaymentPlanForMandant(long mandantId) {
            return base.Channel.GetOposPaymentPlanForMandant(mandantId);
        }
        
        public TransportBox GetOposPaymentPlan(long mandantId, long kontoId) {
            return base.Channel.GetOposPaymentPlan(mandantId, kontoId);
        }
        
        public TransportBox GetZahlungsbelegeForReporting(long mandantId, long kontenplanId, Vallalia.Rechnungswesen.ZahlungsbelegSearchParameters parameters, bool loadBelege, bool loadBuchungen) {
            return base.Channel.GetZahlungsbelegeForReporting(mandantId, kontenplanId, parameters, loadBelege, loadBuchungen);
        }
        
        public TransportBox GetOposBelegErfassungsInfo(long mandantId, long planId) {
            return base.Channel.GetOposBelegErfassungsInfo(mandantId, planId);
        }

        public TransportBox GetExistingOposIdsByBuchungBilanzIds(long[] buchungBilanzIds)
        {
            return base.Channel.GetExistingOposIdsByBuchungBilanzIds(buchungBilanzIds);
        }

        public bool BalanceZahlungsplaene(long mandantId, long[] zahlungsplanIds, long? zahlungsplanRestId, DateTime? belegdatum, string bemerkung)
        {
            return base.Channel.BalanceZahlungsplaene(mandantId, zahlungsplanIds, zahlungsplanRestId, belegdatum, bemerkung);
        }

        public void DeleteManuelleVerrechnung(long mandantId, long manuelleVerrechnungId)
        {
             base.Channel.DeleteManuelleVerrechnung(mandantId, manuelleVerrechnungId);
        }

        public TransportBox FindPossibleBalances(long mandantId, long kontenplanId, DateTime stichtag)
        {
            return base.Channel.FindPossibleBalances(mandantId, kontenplanId, stichtag);
        }

        public TransportBox LoadPossibleBalances(long mandantId, long kontenplanId, DateTime stichtag)
        {
            return base.Channel.LoadPossibleBalances(mandantId, kontenplanId, stichtag);
        }

        public TransportBox GetOposBankAccounts(long mandantId, long oposKontoId, long? oposBelegId)
        {
            return base.Channel.GetOposBankAccounts(mandantId, oposKontoId, oposBelegId);
        }

        public string GetOposName(long mandantId, long oposId, bool includeNumber)
        {
            return base.Channel.GetOposName(mandantId, oposId, includeNumber);
        }

        public TransportBox RefreshOposKonto(TransportBox konto)
        {
            return base.Channel.RefreshOposKonto(konto);
        }

        public long GetOposIdByBuchung(TransportBox buchung)
        {
            return base.Channel.GetOposIdByBuchung(buchung);
        }

        public (bool, string) SaveSepaBookings(Stream model)
        {
            return base.Channel.SaveSepaBookings(model);
        }
    }
}
