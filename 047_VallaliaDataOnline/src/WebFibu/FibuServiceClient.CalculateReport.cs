namespace Vallalia.Data.Online.WebFibu
{
    using Vallalia.BusinessObjects;
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.ServiceModel;
    using System.Threading;
    
    
    public partial class FibuServiceClient : System.ServiceModel.ClientBase<IFibuService>, IFibuService, IOnlineService
    {
        public void LoadReportSettingsGroupsMandantAsync(
            long mandantId,
            bool fuerESt,
            object userState)
        {
            if ((this.onBeginLoadReportSettingsGroupsMandantDelegate == null))
            {
                this.onBeginLoadReportSettingsGroupsMandantDelegate = new BeginOperationDelegate(this.OnBeginLoadReportSettingsGroupsMandant);
            }
            if ((this.onEndLoadReportSettingsGroupsMandantDelegate == null))
            {
                this.onEndLoadReportSettingsGroupsMandantDelegate = new EndOperationDelegate(this.OnEndLoadReportSettingsGroupsMandant);
            }
            if ((this.onLoadReportSettingsGroupsMandantCompletedDelegate == null))
            {
                this.onLoadReportSettingsGroupsMandantCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadReportSettingsGroupsMandantCompleted);
            }
            base.InvokeAsync(this.onBeginLoadReportSettingsGroupsMandantDelegate, new object[] {
                        mandantId,
                        fuerESt}, this.onEndLoadReportSettingsGroupsMandantDelegate, this.onLoadReportSettingsGroupsMandantCompletedDelegate, userState);
        }
        
        public System.IO.Stream CalculateReportC1(TransportBox viewReport, long mandantId, System.DateTime stichtag, System.DateTime druckdatum, float dpi)
        {
            return base.Channel.CalculateReportC1(viewReport, mandantId, stichtag, druckdatum, dpi);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCalculateReportC1(TransportBox viewReport, long mandantId, System.DateTime stichtag, System.DateTime druckdatum, float dpi, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginCalculateReportC1(viewReport, mandantId, stichtag, druckdatum, dpi, callback, asyncState);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IO.Stream EndCalculateReportC1(System.IAsyncResult result)
        {
            return base.Channel.EndCalculateReportC1(result);
        }
        
        private System.IAsyncResult OnBeginCalculateReportC1(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            TransportBox viewReport = ((TransportBox)(inValues[0]));
            long mandantId = ((long)(inValues[1]));
            System.DateTime stichtag = ((System.DateTime)(inValues[2]));
            System.DateTime druckdatum = ((System.DateTime)(inValues[3]));
            float dpi = ((float)(inValues[4]));
            return this.BeginCalculateReportC1(viewReport, mandantId, stichtag, druckdatum, dpi, callback, asyncState);
        }
        
        private object[] OnEndCalculateReportC1(System.IAsyncResult result)
        {
            System.IO.Stream retVal = this.EndCalculateReportC1(result);
            return new object[] {
                    retVal};
        }
        
        private void OnCalculateReportC1Completed(object state)
        {
            if ((this.CalculateReportC1Completed != null))
            {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.CalculateReportC1Completed(this, new CalculateReportC1CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CalculateReportC1Async(TransportBox viewReport, long mandantId, System.DateTime stichtag, System.DateTime druckdatum, float dpi)
        {
            this.CalculateReportC1Async(viewReport, mandantId, stichtag, druckdatum, dpi, null);
        }
        
        public void CalculateReportC1Async(TransportBox viewReport, long mandantId, System.DateTime stichtag, System.DateTime druckdatum, float dpi, object userState)
        {
            if ((this.onBeginCalculateReportC1Delegate == null))
            {
                this.onBeginCalculateReportC1Delegate = new BeginOperationDelegate(this.OnBeginCalculateReportC1);
            }
            if ((this.onEndCalculateReportC1Delegate == null))
            {
                this.onEndCalculateReportC1Delegate = new EndOperationDelegate(this.OnEndCalculateReportC1);
            }
            if ((this.onCalculateReportC1CompletedDelegate == null))
            {
                this.onCalculateReportC1CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCalculateReportC1Completed);
            }
            base.InvokeAsync(this.onBeginCalculateReportC1Delegate, new object[] {
                        viewReport,
                        mandantId,
                        stichtag,
                        druckdatum,
                        dpi}, this.onEndCalculateReportC1Delegate, this.onCalculateReportC1CompletedDelegate, userState);
        }
        
        public System.IO.Stream CalculateReportXls(TransportBox viewReport, long mandantId, System.DateTime stichtag, System.DateTime druckdatum, float dpi)
        {
            return base.Channel.CalculateReportXls(viewReport, mandantId, stichtag, druckdatum, dpi);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCalculateReportXls(TransportBox viewReport, long mandantId, System.DateTime stichtag, System.DateTime druckdatum, float dpi, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginCalculateReportXls(viewReport, mandantId, stichtag, druckdatum, dpi, callback, asyncState);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IO.Stream EndCalculateReportXls(System.IAsyncResult result)
        {
            return base.Channel.EndCalculateReportXls(result);
        }
        
        private System.IAsyncResult OnBeginCalculateReportXls(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            TransportBox viewReport = ((TransportBox)(inValues[0]));
            long mandantId = ((long)(inValues[1]));
            System.DateTime stichtag = ((System.DateTime)(inValues[2]));
            System.DateTime druckdatum = ((System.DateTime)(inValues[3]));
            float dpi = ((float)(inValues[4]));
            return this.BeginCalculateReportXls(viewReport, mandantId, stichtag, druckdatum, dpi, callback, asyncState);
        }
        
        private object[] OnEndCalculateReportXls(System.IAsyncResult result)
        {
            System.IO.Stream retVal = this.EndCalculateReportXls(result);
            return new object[] {
                    retVal};
        }
        
        private void OnCalculateReportXlsCompleted(object state)
        {
            if ((this.CalculateReportXlsCompleted != null))
            {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.CalculateReportXlsCompleted(this, new CalculateReportXlsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CalculateReportXlsAsync(TransportBox viewReport, long mandantId, System.DateTime stichtag, System.DateTime druckdatum, float dpi)
        {
            this.CalculateReportXlsAsync(viewReport, mandantId, stichtag, druckdatum, dpi, null);
        }
        
        public void CalculateReportXlsAsync(TransportBox viewReport, long mandantId, System.DateTime stichtag, System.DateTime druckdatum, float dpi, object userState)
        {
            if ((this.onBeginCalculateReportXlsDelegate == null))
            {
                this.onBeginCalculateReportXlsDelegate = new BeginOperationDelegate(this.OnBeginCalculateReportXls);
            }
            if ((this.onEndCalculateReportXlsDelegate == null))
            {
                this.onEndCalculateReportXlsDelegate = new EndOperationDelegate(this.OnEndCalculateReportXls);
            }
            if ((this.onCalculateReportXlsCompletedDelegate == null))
            {
                this.onCalculateReportXlsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCalculateReportXlsCompleted);
            }
            base.InvokeAsync(this.onBeginCalculateReportXlsDelegate, new object[] {
                        viewReport,
                        mandantId,
                        stichtag,
                        druckdatum,
                        dpi}, this.onEndCalculateReportXlsDelegate, this.onCalculateReportXlsCompletedDelegate, userState);
        }
        
        public System.IO.Stream LoadDokumentContent(long dokumentId)
        {
            return base.Channel.LoadDokumentContent(dokumentId);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadDokumentContent(long dokumentId, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginLoadDokumentContent(dokumentId, callback, asyncState);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IO.Stream EndLoadDokumentContent(System.IAsyncResult result)
        {
            return base.Channel.EndLoadDokumentContent(result);
        }
        
        private System.IAsyncResult OnBeginLoadDokumentContent(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            long dokumentId = ((long)(inValues[0]));
            return this.BeginLoadDokumentContent(dokumentId, callback, asyncState);
        }
        
        private object[] OnEndLoadDokumentContent(System.IAsyncResult result)
        {
            System.IO.Stream retVal = this.EndLoadDokumentContent(result);
            return new object[] {
                    retVal};
        }
        
        private void OnLoadDokumentContentCompleted(object state)
        {
            if ((this.LoadDokumentContentCompleted != null))
            {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.LoadDokumentContentCompleted(this, new LoadDokumentContentCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void LoadDokumentContentAsync(long dokumentId)
        {
            this.LoadDokumentContentAsync(dokumentId, null);
        }
        
        public void LoadDokumentContentAsync(long dokumentId, object userState)
        {
            if ((this.onBeginLoadDokumentContentDelegate == null))
            {
                this.onBeginLoadDokumentContentDelegate = new BeginOperationDelegate(this.OnBeginLoadDokumentContent);
            }
            if ((this.onEndLoadDokumentContentDelegate == null))
            {
                this.onEndLoadDokumentContentDelegate = new EndOperationDelegate(this.OnEndLoadDokumentContent);
            }
            if ((this.onLoadDokumentContentCompletedDelegate == null))
            {
                this.onLoadDokumentContentCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadDokumentContentCompleted);
            }
            base.InvokeAsync(this.onBeginLoadDokumentContentDelegate, new object[] {
                        dokumentId}, this.onEndLoadDokumentContentDelegate, this.onLoadDokumentContentCompletedDelegate, userState);
        }
        
        public System.IO.Stream GetAfaBuchungBilanzContainer(System.IO.Stream container)
        {
            return base.Channel.GetAfaBuchungBilanzContainer(container);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetAfaBuchungBilanzContainer(System.IO.Stream container, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginGetAfaBuchungBilanzContainer(container, callback, asyncState);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IO.Stream EndGetAfaBuchungBilanzContainer(System.IAsyncResult result)
        {
            return base.Channel.EndGetAfaBuchungBilanzContainer(result);
        }
        
        private System.IAsyncResult OnBeginGetAfaBuchungBilanzContainer(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            System.IO.Stream container = ((System.IO.Stream)(inValues[0]));
            return this.BeginGetAfaBuchungBilanzContainer(container, callback, asyncState);
        }
        
        private object[] OnEndGetAfaBuchungBilanzContainer(System.IAsyncResult result)
        {
            System.IO.Stream retVal = this.EndGetAfaBuchungBilanzContainer(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetAfaBuchungBilanzContainerCompleted(object state)
        {
            if ((this.GetAfaBuchungBilanzContainerCompleted != null))
            {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetAfaBuchungBilanzContainerCompleted(this, new GetAfaBuchungBilanzContainerCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetAfaBuchungBilanzContainerAsync(System.IO.Stream container)
        {
            this.GetAfaBuchungBilanzContainerAsync(container, null);
        }
        
        public void GetAfaBuchungBilanzContainerAsync(System.IO.Stream container, object userState)
        {
            if ((this.onBeginGetAfaBuchungBilanzContainerDelegate == null))
            {
                this.onBeginGetAfaBuchungBilanzContainerDelegate = new BeginOperationDelegate(this.OnBeginGetAfaBuchungBilanzContainer);
            }
            if ((this.onEndGetAfaBuchungBilanzContainerDelegate == null))
            {
                this.onEndGetAfaBuchungBilanzContainerDelegate = new EndOperationDelegate(this.OnEndGetAfaBuchungBilanzContainer);
            }
            if ((this.onGetAfaBuchungBilanzContainerCompletedDelegate == null))
            {
                this.onGetAfaBuchungBilanzContainerCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAfaBuchungBilanzContainerCompleted);
            }
            base.InvokeAsync(this.onBeginGetAfaBuchungBilanzContainerDelegate, new object[] {
                        container}, this.onEndGetAfaBuchungBilanzContainerDelegate, this.onGetAfaBuchungBilanzContainerCompletedDelegate, userState);
        }
        
        public bool NeedAnlagValidWizard(TransportBox buchung, bool remove)
        {
            return base.Channel.NeedAnlagValidWizard(buchung, remove);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginNeedAnlagValidWizard(TransportBox buchung, bool remove, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginNeedAnlagValidWizard(buchung, remove, callback, asyncState);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public bool EndNeedAnlagValidWizard(System.IAsyncResult result)
        {
            return base.Channel.EndNeedAnlagValidWizard(result);
        }
        
        private System.IAsyncResult OnBeginNeedAnlagValidWizard(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            TransportBox buchung = ((TransportBox)(inValues[0]));
            bool remove = ((bool)(inValues[1]));
            return this.BeginNeedAnlagValidWizard(buchung, remove, callback, asyncState);
        }
        
        private object[] OnEndNeedAnlagValidWizard(System.IAsyncResult result)
        {
            bool retVal = this.EndNeedAnlagValidWizard(result);
            return new object[] {
                    retVal};
        }
        
        private void OnNeedAnlagValidWizardCompleted(object state)
        {
            if ((this.NeedAnlagValidWizardCompleted != null))
            {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.NeedAnlagValidWizardCompleted(this, new NeedAnlagValidWizardCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void NeedAnlagValidWizardAsync(TransportBox buchung, bool remove)
        {
            this.NeedAnlagValidWizardAsync(buchung, remove, null);
        }
        
        public void NeedAnlagValidWizardAsync(TransportBox buchung, bool remove, object userState)
        {
            if ((this.onBeginNeedAnlagValidWizardDelegate == null))
            {
                this.onBeginNeedAnlagValidWizardDelegate = new BeginOperationDelegate(this.OnBeginNeedAnlagValidWizard);
            }
            if ((this.onEndNeedAnlagValidWizardDelegate == null))
            {
                this.onEndNeedAnlagValidWizardDelegate = new EndOperationDelegate(this.OnEndNeedAnlagValidWizard);
            }
            if ((this.onNeedAnlagValidWizardCompletedDelegate == null))
            {
                this.onNeedAnlagValidWizardCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnNeedAnlagValidWizardCompleted);
            }
            base.InvokeAsync(this.onBeginNeedAnlagValidWizardDelegate, new object[] {
                        buchung,
                        remove}, this.onEndNeedAnlagValidWizardDelegate, this.onNeedAnlagValidWizardCompletedDelegate, userState);
        }
        
        public long FindImportableArchivKontoForMandant(out bool isHauptKonto, long mandantId, TransportBox kontenplan, string ktoNr)
        {
            return base.Channel.FindImportableArchivKontoForMandant(out isHauptKonto, mandantId, kontenplan, ktoNr);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginFindImportableArchivKontoForMandant(long mandantId, TransportBox kontenplan, string ktoNr, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginFindImportableArchivKontoForMandant(mandantId, kontenplan, ktoNr, callback, asyncState);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public long EndFindImportableArchivKontoForMandant(out bool isHauptKonto, System.IAsyncResult result)
        {
            return base.Channel.EndFindImportableArchivKontoForMandant(out isHauptKonto, result);
        }
        
        private System.IAsyncResult OnBeginFindImportableArchivKontoForMandant(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            long mandantId = ((long)(inValues[0]));
            TransportBox kontenplan = ((TransportBox)(inValues[1]));
            string ktoNr = ((string)(inValues[2]));
            return this.BeginFindImportableArchivKontoForMandant(mandantId, kontenplan, ktoNr, callback, asyncState);
        }
        
        private object[] OnEndFindImportableArchivKontoForMandant(System.IAsyncResult result)
        {
            bool isHauptKonto = this.GetDefaultValueForInitialization<bool>();
            long retVal = this.EndFindImportableArchivKontoForMandant(out isHauptKonto, result);
            return new object[] {
                    isHauptKonto,
                    retVal};
        }
        
        private void OnFindImportableArchivKontoForMandantCompleted(object state)
        {
            if ((this.FindImportableArchivKontoForMandantCompleted != null))
            {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.FindImportableArchivKontoForMandantCompleted(this, new FindImportableArchivKontoForMandantCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void FindImportableArchivKontoForMandantAsync(long mandantId, TransportBox kontenplan, string ktoNr)
        {
            this.FindImportableArchivKontoForMandantAsync(mandantId, kontenplan, ktoNr, null);
        }
        
        public void FindImportableArchivKontoForMandantAsync(long mandantId, TransportBox kontenplan, string ktoNr, object userState)
        {
            if ((this.onBeginFindImportableArchivKontoForMandantDelegate == null))
            {
                this.onBeginFindImportableArchivKontoForMandantDelegate = new BeginOperationDelegate(this.OnBeginFindImportableArchivKontoForMandant);
            }
            if ((this.onEndFindImportableArchivKontoForMandantDelegate == null))
            {
                this.onEndFindImportableArchivKontoForMandantDelegate = new EndOperationDelegate(this.OnEndFindImportableArchivKontoForMandant);
            }
            if ((this.onFindImportableArchivKontoForMandantCompletedDelegate == null))
            {
                this.onFindImportableArchivKontoForMandantCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnFindImportableArchivKontoForMandantCompleted);
            }
            base.InvokeAsync(this.onBeginFindImportableArchivKontoForMandantDelegate, new object[] {
                        mandantId,
                        kontenplan,
                        ktoNr}, this.onEndFindImportableArchivKontoForMandantDelegate, this.onFindImportableArchivKontoForMandantCompletedDelegate, userState);
        }
        
        public TransportBox SearchKonten(long wirtschaftsjahrId, string searchText, int maxResults, TransportBox kontoSearchParameters)
        {
            return base.Channel.SearchKonten(wirtschaftsjahrId, searchText, maxResults, kontoSearchParameters);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSearchKonten(long wirtschaftsjahrId, string searchText, int maxResults, TransportBox kontoSearchParameters, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginSearchKonten(wirtschaftsjahrId, searchText, maxResults, kontoSearchParameters, callback, asyncState);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public TransportBox EndSearchKonten(System.IAsyncResult result)
        {
            return base.Channel.EndSearchKonten(result);
        }
        
        private System.IAsyncResult OnBeginSearchKonten(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            long wirtschaftsjahrId = ((long)(inValues[0]));
            string searchText = ((string)(inValues[1]));
            int maxResults = ((int)(inValues[2]));
            TransportBox kontoSearchParameters = ((TransportBox)(inValues[3]));
            return this.BeginSearchKonten(wirtschaftsjahrId, searchText, maxResults, kontoSearchParameters, callback, asyncState);
        }
        
        private object[] OnEndSearchKonten(System.IAsyncResult result)
        {
            TransportBox retVal = this.EndSearchKonten(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSearchKontenCompleted(object state)
        {
            if ((this.SearchKontenCompleted != null))
            {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SearchKontenCompleted(this, new SearchKontenCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void SearchKontenAsync(long wirtschaftsjahrId, string searchText, int maxResults, TransportBox kontoSearchParameters)
        {
            this.SearchKontenAsync(wirtschaftsjahrId, searchText, maxResults, kontoSearchParameters, null);
        }
        
        public void SearchKontenAsync(long wirtschaftsjahrId, string searchText, int maxResults, TransportBox kontoSearchParameters, object userState)
        {
            if ((this.onBeginSearchKontenDelegate == null))
            {
                this.onBeginSearchKontenDelegate = new BeginOperationDelegate(this.OnBeginSearchKonten);
            }
            if ((this.onEndSearchKontenDelegate == null))
            {
                this.onEndSearchKontenDelegate = new EndOperationDelegate(this.OnEndSearchKonten);
            }
            if ((this.onSearchKontenCompletedDelegate == null))
            {
                this.onSearchKontenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSearchKontenCompleted);
            }
            base.InvokeAsync(this.onBeginSearchKontenDelegate, new object[] {
                        wirtschaftsjahrId,
                        searchText,
                        maxResults,
                        kontoSearchParameters}, this.onEndSearchKontenDelegate, this.onSearchKontenCompletedDelegate, userState);
        }
        
        public TransportBox SearchKontenEx(long mandantId, long kontenplanId, string searchText, int maxResults, TransportBox kontoSearchParameters)
        {
            return base.Channel.SearchKontenEx(mandantId, kontenplanId, searchText, maxResults, kontoSearchParameters);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSearchKontenEx(long mandantId, long kontenplanId, string searchText, int maxResults, TransportBox kontoSearchParameters, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginSearchKontenEx(mandantId, kontenplanId, searchText, maxResults, kontoSearchParameters, callback, asyncState);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public TransportBox EndSearchKontenEx(System.IAsyncResult result)
        {
            return base.Channel.EndSearchKontenEx(result);
        }
        
        private System.IAsyncResult OnBeginSearchKontenEx(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            long mandantId = ((long)(inValues[0]));
            long kontenplanId = ((long)(inValues[1]));
            string searchText = ((string)(inValues[2]));
            int maxResults = ((int)(inValues[3]));
            TransportBox kontoSearchParameters = ((TransportBox)(inValues[4]));
            return this.BeginSearchKontenEx(mandantId, kontenplanId, searchText, maxResults, kontoSearchParameters, callback, asyncState);
        }
        
        private object[] OnEndSearchKontenEx(System.IAsyncResult result)
        {
            TransportBox retVal = this.EndSearchKontenEx(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSearchKontenExCompleted(object state)
        {
            if ((this.SearchKontenExCompleted != null))
            {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SearchKontenExCompleted(this, new SearchKontenExCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SearchKontenExAsync(long mandantId, long kontenplanId, string searchText, int maxResults, TransportBox kontoSearchParameters)
        {
            this.SearchKontenExAsync(mandantId, kontenplanId, searchText, maxResults, kontoSearchParameters, null);
        }
        
        public void SearchKontenExAsync(long mandantId, long kontenplanId, string searchText, int maxResults, TransportBox kontoSearchParameters, object userState)
        {
            if ((this.onBeginSearchKontenExDelegate == null))
            {
                this.onBeginSearchKontenExDelegate = new BeginOperationDelegate(this.OnBeginSearchKontenEx);
            }
            if ((this.onEndSearchKontenExDelegate == null))
            {
                this.onEndSearchKontenExDelegate = new EndOperationDelegate(this.OnEndSearchKontenEx);
            }
            if ((this.onSearchKontenExCompletedDelegate == null))
            {
                this.onSearchKontenExCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSearchKontenExCompleted);
            }
            base.InvokeAsync(this.onBeginSearchKontenExDelegate, new object[] {
                        mandantId,
                        kontenplanId,
                        searchText,
                        maxResults,
                        kontoSearchParameters}, this.onEndSearchKontenExDelegate, this.onSearchKontenExCompletedDelegate, userState);
        }
        
        public int GetSearchResultCount(long mandantId, long kontenplanId, string searchText, TransportBox parameters)
        {
            return base.Channel.GetSearchResultCount(mandantId, kontenplanId, searchText, parameters);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetSearchResultCount(long mandantId, long kontenplanId, string searchText, TransportBox parameters, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginGetSearchResultCount(mandantId, kontenplanId, searchText, parameters, callback, asyncState);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public int EndGetSearchResultCount(System.IAsyncResult result)
        {
            return base.Channel.EndGetSearchResultCount(result);
        }
        
        private System.IAsyncResult OnBeginGetSearchResultCount(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            long mandantId = ((long)(inValues[0]));
            long kontenplanId = ((long)(inValues[1]));
            string searchText = ((string)(inValues[2]));
            TransportBox parameters = ((TransportBox)(inValues[3]));
            return this.BeginGetSearchResultCount(mandantId, kontenplanId, searchText, parameters, callback, asyncState);
        }
        
        private object[] OnEndGetSearchResultCount(System.IAsyncResult result)
        {
            int retVal = this.EndGetSearchResultCount(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetSearchResultCountCompleted(object state)
        {
            if ((this.GetSearchResultCountCompleted != null))
            {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetSearchResultCountCompleted(this, new GetSearchResultCountCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetSearchResultCountAsync(long mandantId, long kontenplanId, string searchText, TransportBox parameters)
        {
            this.GetSearchResultCountAsync(mandantId, kontenplanId, searchText, parameters, null);
        }
        
        public void GetSearchResultCountAsync(long mandantId, long kontenplanId, string searchText, TransportBox parameters, object userState)
        {
            if ((this.onBeginGetSearchResultCountDelegate == null))
            {
                this.onBeginGetSearchResultCountDelegate = new BeginOperationDelegate(this.OnBeginGetSearchResultCount);
            }
            if ((this.onEndGetSearchResultCountDelegate == null))
            {
                this.onEndGetSearchResultCountDelegate = new EndOperationDelegate(this.OnEndGetSearchResultCount);
            }
            if ((this.onGetSearchResultCountCompletedDelegate == null))
            {
                this.onGetSearchResultCountCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetSearchResultCountCompleted);
            }
            base.InvokeAsync(this.onBeginGetSearchResultCountDelegate, new object[] {
                        mandantId,
                        kontenplanId,
                        searchText,
                        parameters}, this.onEndGetSearchResultCountDelegate, this.onGetSearchResultCountCompletedDelegate, userState);
        }
        
        public TransportBox CheckSachkontenMandantKanzlei(System.DateTime auswertungsdatum, Vallalia.Abschlussarten abschluss, long kontenplanId, long currentMandantId, long[] currentKontenIds, Vallalia.Rechnungswesen.Check.CheckedSachkontoPropertyTypes[] currentProperties, Vallalia.Rechnungswesen.Check.CheckedSachkontenGlobalTypes[] currentGlobals)
        {
            return base.Channel.CheckSachkontenMandantKanzlei(auswertungsdatum, abschluss, kontenplanId, currentMandantId, currentKontenIds, currentProperties, currentGlobals);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCheckSachkontenMandantKanzlei(System.DateTime auswertungsdatum, Vallalia.Abschlussarten abschluss, long kontenplanId, long currentMandantId, long[] currentKontenIds, Vallalia.Rechnungswesen.Check.CheckedSachkontoPropertyTypes[] currentProperties, Vallalia.Rechnungswesen.Check.CheckedSachkontenGlobalTypes[] currentGlobals, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginCheckSachkontenMandantKanzlei(auswertungsdatum, abschluss, kontenplanId, currentMandantId, currentKontenIds, currentProperties, currentGlobals, callback, asyncState);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public TransportBox EndCheckSachkontenMandantKanzlei(System.IAsyncResult result)
        {
            return base.Channel.EndCheckSachkontenMandantKanzlei(result);
        }
    }
}
