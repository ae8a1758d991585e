#pragma warning disable 1591
namespace Vallalia.Data.Online.WebStamm {
    using System;
    using System.Linq.Expressions;
    using System.ServiceModel;
    using Vallalia;
    using Vallalia.Data;
    using Vallalia.Lizenzen;
    using Vallalia.Security;
    using DrariRia;


    /// <summary>
    /// Client of the IStammdatenService contract: each member hands its call on to the channel.
    /// </summary>
    public partial class StammdatenServiceClient : System.ServiceModel.ClientBase<IStammdatenService>, IStammdatenService, Vallalia.Data.Online.IOnlineService {

        public StammdatenServiceClient() {
        }

        public StammdatenServiceClient(string endpointConfigurationName) :
                base(endpointConfigurationName) {
        }

        public StammdatenServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
                base(binding, remoteAddress) {
        }

        public bool RegisterSession(System.Guid sessionId) {
            return base.Channel.RegisterSession(sessionId);
        }

        public System.IAsyncResult BeginRegisterSession(System.Guid sessionId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRegisterSession(sessionId, callback, asyncState);
        }

        public bool EndRegisterSession(System.IAsyncResult result) {
            return base.Channel.EndRegisterSession(result);
        }

        public void KeepAlive(System.Guid sessionId) {
            base.Channel.KeepAlive(sessionId);
        }

        public System.IAsyncResult BeginKeepAlive(System.Guid sessionId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginKeepAlive(sessionId, callback, asyncState);
        }

        public void EndKeepAlive(System.IAsyncResult result) {
            base.Channel.EndKeepAlive(result);
        }

        public void DestroySession(System.Guid sessionId) {
            base.Channel.DestroySession(sessionId);
        }

        public System.IAsyncResult BeginDestroySession(System.Guid sessionId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDestroySession(sessionId, callback, asyncState);
        }

        public void EndDestroySession(System.IAsyncResult result) {
            base.Channel.EndDestroySession(result);
        }

        public void Logout() {
            base.Channel.Logout();
        }

        public System.IAsyncResult BeginLogout(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLogout(callback, asyncState);
        }

        public void EndLogout(System.IAsyncResult result) {
            base.Channel.EndLogout(result);
        }

        public System.Tuple<bool, string> CreateLock(string fileName, string programName) {
            return base.Channel.CreateLock(fileName, programName);
        }

        public System.IAsyncResult BeginCreateLock(string fileName, string programName, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateLock(fileName, programName, callback, asyncState);
        }

        public System.Tuple<bool, string> EndCreateLock(System.IAsyncResult result) {
            return base.Channel.EndCreateLock(result);
        }

        public void RemoveLock(string fileName) {
            base.Channel.RemoveLock(fileName);
        }

        public System.IAsyncResult BeginRemoveLock(string fileName, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRemoveLock(fileName, callback, asyncState);
        }

        public void EndRemoveLock(System.IAsyncResult result) {
            base.Channel.EndRemoveLock(result);
        }

        public Vallalia.Lizenzen.UserLizenzCollection GetLizenzen() {
            return base.Channel.GetLizenzen();
        }

        public System.IAsyncResult BeginGetLizenzen(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetLizenzen(callback, asyncState);
        }

        public Vallalia.Lizenzen.UserLizenzCollection EndGetLizenzen(System.IAsyncResult result) {
            return base.Channel.EndGetLizenzen(result);
        }

        public Vallalia.Data.TransportBox GetBankverbindung(long id) {
            return base.Channel.GetBankverbindung(id);
        }

        public System.IAsyncResult BeginGetBankverbindung(long id, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetBankverbindung(id, callback, asyncState);
        }

        public Vallalia.Data.TransportBox EndGetBankverbindung(System.IAsyncResult result) {
            return base.Channel.EndGetBankverbindung(result);
        }

        public Vallalia.Data.TransportBox LoadSepaMandat(Vallalia.Data.TransportBox bv) {
            return base.Channel.LoadSepaMandat(bv);
        }

        public System.IAsyncResult BeginLoadSepaMandat(Vallalia.Data.TransportBox bv, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadSepaMandat(bv, callback, asyncState);
        }

        public Vallalia.Data.TransportBox EndLoadSepaMandat(System.IAsyncResult result) {
            return base.Channel.EndLoadSepaMandat(result);
        }

        public Vallalia.Data.TransportBox SaveBankverbindung(Vallalia.Data.TransportBox item) {
            return base.Channel.SaveBankverbindung(item);
        }

        public System.IAsyncResult BeginSaveBankverbindung(Vallalia.Data.TransportBox item, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSaveBankverbindung(item, callback, asyncState);
        }

        public Vallalia.Data.TransportBox EndSaveBankverbindung(System.IAsyncResult result) {
            return base.Channel.EndSaveBankverbindung(result);
        }

        public Vallalia.Data.TransportBox GetBanken() {
            return base.Channel.GetBanken();
        }

        public System.IAsyncResult BeginGetBanken(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetBanken(callback, asyncState);
        }

        public Vallalia.Data.TransportBox EndGetBanken(System.IAsyncResult result) {
            return base.Channel.EndGetBanken(result);
        }

        public Vallalia.Data.TransportBox GetBankenByBIC(string bic) {
            return base.Channel.GetBankenByBIC(bic);
        }

        public System.IAsyncResult BeginGetBankenByBIC(string bic, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetBankenByBIC(bic, callback, asyncState);
        }

        public Vallalia.Data.TransportBox EndGetBankenByBIC(System.IAsyncResult result) {
            return base.Channel.EndGetBankenByBIC(result);
        }

        public Vallalia.Data.TransportBox SaveSepaMandat(Vallalia.Data.TransportBox mandats) {
            return base.Channel.SaveSepaMandat(mandats);
        }

        public System.IAsyncResult BeginSaveSepaMandat(Vallalia.Data.TransportBox mandats, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSaveSepaMandat(mandats, callback, asyncState);
        }

        public Vallalia.Data.TransportBox EndSaveSepaMandat(System.IAsyncResult result) {
            return base.Channel.EndSaveSepaMandat(result);
        }

        public Vallalia.Data.TransportBox SearchBanken(string searchText, int maxResult, DrariRia.BankSearchParameters parameters) {
            return base.Channel.SearchBanken(searchText, maxResult, parameters);
        }

        public System.IAsyncResult BeginSearchBanken(string searchText, int maxResult, DrariRia.BankSearchParameters parameters, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSearchBanken(searchText, maxResult, parameters, callback, asyncState);
        }

        public Vallalia.Data.TransportBox EndSearchBanken(System.IAsyncResult result) {
            return base.Channel.EndSearchBanken(result);
        }

        public int GetSearchResultCount(string searchText, Vallalia.Data.TransportBox parameters) {
            return base.Channel.GetSearchResultCount(searchText, parameters);
        }

        public System.IAsyncResult BeginGetSearchResultCount(string searchText, Vallalia.Data.TransportBox parameters, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetSearchResultCount(searchText, parameters, callback, asyncState);
        }

        public int EndGetSearchResultCount(System.IAsyncResult result) {
            return base.Channel.EndGetSearchResultCount(result);
        }

        public Vallalia.Data.TransportBox GetSepaMandate(long bankverbindungId, bool ignoreDeleted) {
            return base.Channel.GetSepaMandate(bankverbindungId, ignoreDeleted);
        }

        public System.IAsyncResult BeginGetSepaMandate(long bankverbindungId, bool ignoreDeleted, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetSepaMandate(bankverbindungId, ignoreDeleted, callback, asyncState);
        }

        public Vallalia.Data.TransportBox EndGetSepaMandate(System.IAsyncResult result) {
            return base.Channel.EndGetSepaMandate(result);
        }

        public Vallalia.Data.TransportBox GetSepaMandateByIds(Vallalia.Data.TransportBox ids) {
            return base.Channel.GetSepaMandateByIds(ids);
        }

        public System.IAsyncResult BeginGetSepaMandateByIds(Vallalia.Data.TransportBox ids, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetSepaMandateByIds(ids, callback, asyncState);
        }

        public Vallalia.Data.TransportBox EndGetSepaMandateByIds(System.IAsyncResult result) {
            return base.Channel.EndGetSepaMandateByIds(result);
        }

        public Vallalia.Data.TransportBox GetBankverbindungen(Vallalia.Data.TransportBox ids) {
            return base.Channel.GetBankverbindungen(ids);
        }

        public System.IAsyncResult BeginGetBankverbindungen(Vallalia.Data.TransportBox ids, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetBankverbindungen(ids, callback, asyncState);
        }

        public Vallalia.Data.TransportBox EndGetBankverbindungen(System.IAsyncResult result) {
            return base.Channel.EndGetBankverbindungen(result);
        }

        public Vallalia.Data.TransportBox GetSepaMandat(long id, bool loadBankverbindung) {
            return base.Channel.GetSepaMandat(id, loadBankverbindung);
        }

        public System.IAsyncResult BeginGetSepaMandat(long id, bool loadBankverbindung, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetSepaMandat(id, loadBankverbindung, callback, asyncState);
        }

        public Vallalia.Data.TransportBox EndGetSepaMandat(System.IAsyncResult result) {
            return base.Channel.EndGetSepaMandat(result);
        }

        public Vallalia.Data.TransportBox GetLaender() {
            return base.Channel.GetLaender();
        }

        public System.IAsyncResult BeginGetLaender(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetLaender(callback, asyncState);
        }

        public Vallalia.Data.TransportBox EndGetLaender(System.IAsyncResult result) {
            return base.Channel.EndGetLaender(result);
        }

        public Vallalia.Data.TransportBox GetLaenderRewe() {
            return base.Channel.GetLaenderRewe();
        }

        public System.IAsyncResult BeginGetLaenderRewe(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetLaenderRewe(callback, asyncState);
        }

        public Vallalia.Data.TransportBox EndGetLaenderRewe(System.IAsyncResult result) {
            return base.Channel.EndGetLaenderRewe(result);
        }

        public Vallalia.Data.TransportBox GetWaehrungen() {
            return base.Channel.GetWaehrungen();
        }

        public System.IAsyncResult BeginGetWaehrungen(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetWaehrungen(callback, asyncState);
        }

        public Vallalia.Data.TransportBox EndGetWaehrungen(System.IAsyncResult result) {
            return base.Channel.EndGetWaehrungen(result);
        }

        public Vallalia.Data.TransportBox FindMandantRechtsform(long mandantId, System.DateTime stichtag) {
            return base.Channel.FindMandantRechtsform(mandantId, stichtag);
        }

        public System.IAsyncResult BeginFindMandantRechtsform(long mandantId, System.DateTime stichtag, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginFindMandantRechtsform(mandantId, stichtag, callback, asyncState);
        }

        public Vallalia.Data.TransportBox EndFindMandantRechtsform(System.IAsyncResult result) {
            return base.Channel.EndFindMandantRechtsform(result);
        }

        public Vallalia.Data.TransportBox GetMandant(long id) {
            return base.Channel.GetMandant(id);
        }

        public System.IAsyncResult BeginGetMandant(long id, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetMandant(id, callback, asyncState);
        }

        public Vallalia.Data.TransportBox EndGetMandant(System.IAsyncResult result) {
            return base.Channel.EndGetMandant(result);
        }

        public long GetIdByNumber(long number) {
            return base.Channel.GetIdByNumber(number);
        }

        public System.IAsyncResult BeginGetIdByNumber(long number, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetIdByNumber(number, callback, asyncState);
        }

        public long EndGetIdByNumber(System.IAsyncResult result) {
            return base.Channel.EndGetIdByNumber(result);
        }

        public string GetMandantName(long id, bool includeNumber) {
            return base.Channel.GetMandantName(id, includeNumber);
        }

        public System.IAsyncResult BeginGetMandantName(long id, bool includeNumber, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetMandantName(id, includeNumber, callback, asyncState);
        }

        public string EndGetMandantName(System.IAsyncResult result) {
            return base.Channel.EndGetMandantName(result);
        }

        public Vallalia.Data.TransportBox SavePerson(Vallalia.Data.TransportBox person) {
            return base.Channel.SavePerson(person);
        }

        public System.IAsyncResult BeginSavePerson(Vallalia.Data.TransportBox person, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSavePerson(person, callback, asyncState);
        }

        public Vallalia.Data.TransportBox EndSavePerson(System.IAsyncResult result) {
            return base.Channel.EndSavePerson(result);
        }

        public Vallalia.Data.TransportBox GetPerson(long id) {
            return base.Channel.GetPerson(id);
        }

        public System.IAsyncResult BeginGetPerson(long id, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetPerson(id, callback, asyncState);
        }

        public Vallalia.Data.TransportBox EndGetPerson(System.IAsyncResult result) {
            return base.Channel.EndGetPerson(result);
        }

        public Vallalia.Data.TransportBox GetEditablePerson(long id) {
            return base.Channel.GetEditablePerson(id);
        }

        public System.IAsyncResult BeginGetEditablePerson(long id, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetEditablePerson(id, callback, asyncState);
        }

        public Vallalia.Data.TransportBox EndGetEditablePerson(System.IAsyncResult result) {
            return base.Channel.EndGetEditablePerson(result);
        }

        public Vallalia.Data.TransportBox SearchPersonen(string searchText, int maxResult, Vallalia.Data.TransportBox parameters) {
            return base.Channel.SearchPersonen(searchText, maxResult, parameters);
        }

        public System.IAsyncResult BeginSearchPersonen(string searchText, int maxResult, Vallalia.Data.TransportBox parameters, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSearchPersonen(searchText, maxResult, parameters, callback, asyncState);
        }

        public Vallalia.Data.TransportBox EndSearchPersonen(System.IAsyncResult result) {
            return base.Channel.EndSearchPersonen(result);
        }

        public Vallalia.Data.TransportBox LoadSteuerschluessel(long id) {
            return base.Channel.LoadSteuerschluessel(id);
        }

        public System.IAsyncResult BeginLoadSteuerschluessel(long id, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadSteuerschluessel(id, callback, asyncState);
        }

        public Vallalia.Data.TransportBox EndLoadSteuerschluessel(System.IAsyncResult result) {
            return base.Channel.EndLoadSteuerschluessel(result);
        }

        public Vallalia.Data.TransportBox GetSteuerschluessels(Vallalia.ArchivKennzeichnen archivKz) {
            return base.Channel.GetSteuerschluessels(archivKz);
        }

        public System.IAsyncResult BeginGetSteuerschluessels(Vallalia.ArchivKennzeichnen archivKz, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetSteuerschluessels(archivKz, callback, asyncState);
        }

        public Vallalia.Data.TransportBox EndGetSteuerschluessels(System.IAsyncResult result) {
            return base.Channel.EndGetSteuerschluessels(result);
        }

        public Vallalia.Data.TransportBox GetSteuerschluesselsForSelection(Vallalia.ArchivKennzeichnen archivKz, System.DateTime stichtag, long kontenplanId, bool onlyIsAllowedSts) {
            return base.Channel.GetSteuerschluesselsForSelection(archivKz, stichtag, kontenplanId, onlyIsAllowedSts);
        }

        public System.IAsyncResult BeginGetSteuerschluesselsForSelection(Vallalia.ArchivKennzeichnen archivKz, System.DateTime stichtag, long kontenplanId, bool onlyIsAllowedSts, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetSteuerschluesselsForSelection(archivKz, stichtag, kontenplanId, onlyIsAllowedSts, callback, asyncState);
        }

        public Vallalia.Data.TransportBox EndGetSteuerschluesselsForSelection(System.IAsyncResult result) {
            return base.Channel.EndGetSteuerschluesselsForSelection(result);
        }

        public Vallalia.Data.TransportBox SearchSteuerschluessels(long kontenplanid, string searchText, int maxResult, Vallalia.Rechnungswesen.SteuerschluesselSearchParameters parameters) {
            return base.Channel.SearchSteuerschluessels(kontenplanid, searchText, maxResult, parameters);
        }

        public System.IAsyncResult BeginSearchSteuerschluessels(long kontenplanid, string searchText, int maxResult, Vallalia.Rechnungswesen.SteuerschluesselSearchParameters parameters, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSearchSteuerschluessels(kontenplanid, searchText, maxResult, parameters, callback, asyncState);
        }

        public Vallalia.Data.TransportBox EndSearchSteuerschluessels(System.IAsyncResult result) {
            return base.Channel.EndSearchSteuerschluessels(result);
        }
    }
}
