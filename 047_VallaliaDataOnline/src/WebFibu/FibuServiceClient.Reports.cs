namespace Vallalia.Data.Online.WebFibu {
    using System;
    public partial class FibuServiceClient : System.ServiceModel.ClientBase<IFibuService>, IFibuService, IOnlineService {
        private void OnGetCulturesUsableCompleted(object state) {
            if ((this.GetCulturesUsableCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetCulturesUsableCompleted(this, new GetCulturesUsableCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        /// <remarks/>
        public void GetCulturesUsableAsync(string[] culturesNames) {
            this.GetCulturesUsableAsync(culturesNames, null);
        }
        /// <remarks/>
        public void GetCulturesUsableAsync(string[] culturesNames, object userState) {
            if ((this.onBeginGetCulturesUsableDelegate == null)) {
                this.onBeginGetCulturesUsableDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginGetCulturesUsable);
            }
            if ((this.onEndGetCulturesUsableDelegate == null)) {
                this.onEndGetCulturesUsableDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndGetCulturesUsable);
            }
            if ((this.onGetCulturesUsableCompletedDelegate == null)) {
                this.onGetCulturesUsableCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetCulturesUsableCompleted);
            }
            base.InvokeAsync(this.onBeginGetCulturesUsableDelegate, new object[] {
                        culturesNames}, this.onEndGetCulturesUsableDelegate, this.onGetCulturesUsableCompletedDelegate, userState);
        }
        /// <remarks/>
        public TransportBox LoadSolmerexBwaSimple(long gliederungId, long kontenplanNr, bool loadKonten, System.DateTime stichtag) {
            return base.Channel.LoadSolmerexBwaSimple(gliederungId, kontenplanNr, loadKonten, stichtag);
        }
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadSolmerexBwaSimple(long gliederungId, long kontenplanNr, bool loadKonten, System.DateTime stichtag, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadSolmerexBwaSimple(gliederungId, kontenplanNr, loadKonten, stichtag, callback, asyncState);
        }
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndLoadSolmerexBwaSimple(System.IAsyncResult result) {
            return base.Channel.EndLoadSolmerexBwaSimple(result);
        }

        private System.IAsyncResult OnBeginLoadSolmerexBwaSimple(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long gliederungId = ((long)(inValues[0]));
            long kontenplanNr = ((long)(inValues[1]));
            bool loadKonten = ((bool)(inValues[2]));
            System.DateTime stichtag = ((System.DateTime)(inValues[3]));
            return this.BeginLoadSolmerexBwaSimple(gliederungId, kontenplanNr, loadKonten, stichtag, callback, asyncState);
        }

        private object[] OnEndLoadSolmerexBwaSimple(System.IAsyncResult result) {
            TransportBox retVal = this.EndLoadSolmerexBwaSimple(result);
            return new object[] {
                    retVal};
        }

        private void OnLoadSolmerexBwaSimpleCompleted(object state) {
            if ((this.LoadSolmerexBwaSimpleCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadSolmerexBwaSimpleCompleted(this, new LoadSolmerexBwaSimpleCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <remarks/>
        public void LoadSolmerexBwaSimpleAsync(long gliederungId, long kontenplanNr, bool loadKonten, System.DateTime stichtag) {
            this.LoadSolmerexBwaSimpleAsync(gliederungId, kontenplanNr, loadKonten, stichtag, null);
        }

        /// <remarks/>
        public void LoadSolmerexBwaSimpleAsync(long gliederungId, long kontenplanNr, bool loadKonten, System.DateTime stichtag, object userState) {
            if ((this.onBeginLoadSolmerexBwaSimpleDelegate == null)) {
                this.onBeginLoadSolmerexBwaSimpleDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadSolmerexBwaSimple);
            }
            if ((this.onEndLoadSolmerexBwaSimpleDelegate == null)) {
                this.onEndLoadSolmerexBwaSimpleDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadSolmerexBwaSimple);
            }
            if ((this.onLoadSolmerexBwaSimpleCompletedDelegate == null)) {
                this.onLoadSolmerexBwaSimpleCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadSolmerexBwaSimpleCompleted);
            }
            base.InvokeAsync(this.onBeginLoadSolmerexBwaSimpleDelegate, new object[] {
                        gliederungId,
                        kontenplanNr,
                        loadKonten,
                        stichtag}, this.onEndLoadSolmerexBwaSimpleDelegate, this.onLoadSolmerexBwaSimpleCompletedDelegate, userState);
        }
        /// <remarks/>
        public TransportBox LoadGliederungListMandant(long mandantId, bool ohneHilfsgliederungen, Vallalia.Gliederungstyp[] typen) {
            return base.Channel.LoadGliederungListMandant(mandantId, ohneHilfsgliederungen, typen);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadGliederungListMandant(long mandantId, bool ohneHilfsgliederungen, Vallalia.Gliederungstyp[] typen, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadGliederungListMandant(mandantId, ohneHilfsgliederungen, typen, callback, asyncState);
        }
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndLoadGliederungListMandant(System.IAsyncResult result) {
            return base.Channel.EndLoadGliederungListMandant(result);
        }

        private System.IAsyncResult OnBeginLoadGliederungListMandant(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            bool ohneHilfsgliederungen = ((bool)(inValues[1]));
            Vallalia.Gliederungstyp[] typen = ((Vallalia.Gliederungstyp[])(inValues[2]));
            return this.BeginLoadGliederungListMandant(mandantId, ohneHilfsgliederungen, typen, callback, asyncState);
        }

        private object[] OnEndLoadGliederungListMandant(System.IAsyncResult result) {
            TransportBox retVal = this.EndLoadGliederungListMandant(result);
            return new object[] {
                    retVal};
        }

        private void OnLoadGliederungListMandantCompleted(object state) {
            if ((this.LoadGliederungListMandantCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadGliederungListMandantCompleted(this, new LoadGliederungListMandantCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <remarks/>
        public void LoadGliederungListMandantAsync(long mandantId, bool ohneHilfsgliederungen, Vallalia.Gliederungstyp[] typen) {
            this.LoadGliederungListMandantAsync(mandantId, ohneHilfsgliederungen, typen, null);
        }

        /// <remarks/>
        public void LoadGliederungListMandantAsync(long mandantId, bool ohneHilfsgliederungen, Vallalia.Gliederungstyp[] typen, object userState) {
            if ((this.onBeginLoadGliederungListMandantDelegate == null)) {
                this.onBeginLoadGliederungListMandantDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadGliederungListMandant);
            }
            if ((this.onEndLoadGliederungListMandantDelegate == null)) {
                this.onEndLoadGliederungListMandantDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadGliederungListMandant);
            }
            if ((this.onLoadGliederungListMandantCompletedDelegate == null)) {
                this.onLoadGliederungListMandantCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadGliederungListMandantCompleted);
            }
            base.InvokeAsync(this.onBeginLoadGliederungListMandantDelegate, new object[] {
                        mandantId,
                        ohneHilfsgliederungen,
                        typen}, this.onEndLoadGliederungListMandantDelegate, this.onLoadGliederungListMandantCompletedDelegate, userState);
        }
        /// <remarks/>
        public TransportBox LoadGliederungMultiLingCultures(long[] gliederungIds) {
            return base.Channel.LoadGliederungMultiLingCultures(gliederungIds);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadGliederungMultiLingCultures(long[] gliederungIds, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadGliederungMultiLingCultures(gliederungIds, callback, asyncState);
        }
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndLoadGliederungMultiLingCultures(System.IAsyncResult result) {
            return base.Channel.EndLoadGliederungMultiLingCultures(result);
        }

        private System.IAsyncResult OnBeginLoadGliederungMultiLingCultures(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long[] gliederungIds = ((long[])(inValues[0]));
            return this.BeginLoadGliederungMultiLingCultures(gliederungIds, callback, asyncState);
        }

        private object[] OnEndLoadGliederungMultiLingCultures(System.IAsyncResult result) {
            TransportBox retVal = this.EndLoadGliederungMultiLingCultures(result);
            return new object[] {
                    retVal};
        }

        private void OnLoadGliederungMultiLingCulturesCompleted(object state) {
            if ((this.LoadGliederungMultiLingCulturesCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadGliederungMultiLingCulturesCompleted(this, new LoadGliederungMultiLingCulturesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <remarks/>
        public void LoadGliederungMultiLingCulturesAsync(long[] gliederungIds) {
            this.LoadGliederungMultiLingCulturesAsync(gliederungIds, null);
        }

        /// <remarks/>
        public void LoadGliederungMultiLingCulturesAsync(long[] gliederungIds, object userState) {
            if ((this.onBeginLoadGliederungMultiLingCulturesDelegate == null)) {
                this.onBeginLoadGliederungMultiLingCulturesDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadGliederungMultiLingCultures);
            }
            if ((this.onEndLoadGliederungMultiLingCulturesDelegate == null)) {
                this.onEndLoadGliederungMultiLingCulturesDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadGliederungMultiLingCultures);
            }
            if ((this.onLoadGliederungMultiLingCulturesCompletedDelegate == null)) {
                this.onLoadGliederungMultiLingCulturesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadGliederungMultiLingCulturesCompleted);
            }
            base.InvokeAsync(this.onBeginLoadGliederungMultiLingCulturesDelegate, new object[] {
                        gliederungIds}, this.onEndLoadGliederungMultiLingCulturesDelegate, this.onLoadGliederungMultiLingCulturesCompletedDelegate, userState);
        }

        /// <remarks/>
        public string GenerateReportDokumentName(TransportBox report, TransportBox settings, long mandantId, long wirtschaftsjahrId, System.DateTime stichtag, string alternateDokName) {
            return base.Channel.GenerateReportDokumentName(report, settings, mandantId, wirtschaftsjahrId, stichtag, alternateDokName);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGenerateReportDokumentName(TransportBox report, TransportBox settings, long mandantId, long wirtschaftsjahrId, System.DateTime stichtag, string alternateDokName, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGenerateReportDokumentName(report, settings, mandantId, wirtschaftsjahrId, stichtag, alternateDokName, callback, asyncState);
        }
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string EndGenerateReportDokumentName(System.IAsyncResult result) {
            return base.Channel.EndGenerateReportDokumentName(result);
        }

        private System.IAsyncResult OnBeginGenerateReportDokumentName(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TransportBox report = ((TransportBox)(inValues[0]));
            TransportBox settings = ((TransportBox)(inValues[1]));
            long mandantId = ((long)(inValues[2]));
            long wirtschaftsjahrId = ((long)(inValues[3]));
            System.DateTime stichtag = ((System.DateTime)(inValues[4]));
            string alternateDokName = ((string)(inValues[5]));
            return this.BeginGenerateReportDokumentName(report, settings, mandantId, wirtschaftsjahrId, stichtag, alternateDokName, callback, asyncState);
        }

        private object[] OnEndGenerateReportDokumentName(System.IAsyncResult result) {
            string retVal = this.EndGenerateReportDokumentName(result);
            return new object[] {
                    retVal};
        }

        private void OnGenerateReportDokumentNameCompleted(object state) {
            if ((this.GenerateReportDokumentNameCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.GenerateReportDokumentNameCompleted(this, new GenerateReportDokumentNameCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <remarks/>
        public void GenerateReportDokumentNameAsync(TransportBox report, TransportBox settings, long mandantId, long wirtschaftsjahrId, System.DateTime stichtag, string alternateDokName) {
            this.GenerateReportDokumentNameAsync(report, settings, mandantId, wirtschaftsjahrId, stichtag, alternateDokName, null);
        }

        /// <remarks/>
        public void GenerateReportDokumentNameAsync(TransportBox report, TransportBox settings, long mandantId, long wirtschaftsjahrId, System.DateTime stichtag, string alternateDokName, object userState) {
            if ((this.onBeginGenerateReportDokumentNameDelegate == null)) {
                this.onBeginGenerateReportDokumentNameDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginGenerateReportDokumentName);
            }
            if ((this.onEndGenerateReportDokumentNameDelegate == null)) {
                this.onEndGenerateReportDokumentNameDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndGenerateReportDokumentName);
            }
            if ((this.onGenerateReportDokumentNameCompletedDelegate == null)) {
                this.onGenerateReportDokumentNameCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGenerateReportDokumentNameCompleted);
            }
            base.InvokeAsync(this.onBeginGenerateReportDokumentNameDelegate, new object[] {
                        report,
                        settings,
                        mandantId,
                        wirtschaftsjahrId,
                        stichtag,
                        alternateDokName}, this.onEndGenerateReportDokumentNameDelegate, this.onGenerateReportDokumentNameCompletedDelegate, userState);
        }
        /// <remarks/>
        public string GenerateReportDokumentName2(TransportBox fileReport, TransportBox settings, long mandantId, long wirtschaftsjahrId, System.DateTime stichtag, string alternateDokName) {
            return base.Channel.GenerateReportDokumentName2(fileReport, settings, mandantId, wirtschaftsjahrId, stichtag, alternateDokName);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGenerateReportDokumentName2(TransportBox fileReport, TransportBox settings, long mandantId, long wirtschaftsjahrId, System.DateTime stichtag, string alternateDokName, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGenerateReportDokumentName2(fileReport, settings, mandantId, wirtschaftsjahrId, stichtag, alternateDokName, callback, asyncState);
        }
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string EndGenerateReportDokumentName2(System.IAsyncResult result) {
            return base.Channel.EndGenerateReportDokumentName2(result);
        }

        private System.IAsyncResult OnBeginGenerateReportDokumentName2(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TransportBox fileReport = ((TransportBox)(inValues[0]));
            TransportBox settings = ((TransportBox)(inValues[1]));
            long mandantId = ((long)(inValues[2]));
            long wirtschaftsjahrId = ((long)(inValues[3]));
            System.DateTime stichtag = ((System.DateTime)(inValues[4]));
            string alternateDokName = ((string)(inValues[5]));
            return this.BeginGenerateReportDokumentName2(fileReport, settings, mandantId, wirtschaftsjahrId, stichtag, alternateDokName, callback, asyncState);
        }

        private object[] OnEndGenerateReportDokumentName2(System.IAsyncResult result) {
            string retVal = this.EndGenerateReportDokumentName2(result);
            return new object[] {
                    retVal};
        }

        private void OnGenerateReportDokumentName2Completed(object state) {
            if ((this.GenerateReportDokumentName2Completed != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.GenerateReportDokumentName2Completed(this, new GenerateReportDokumentName2CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <remarks/>
        public void GenerateReportDokumentName2Async(TransportBox fileReport, TransportBox settings, long mandantId, long wirtschaftsjahrId, System.DateTime stichtag, string alternateDokName) {
            this.GenerateReportDokumentName2Async(fileReport, settings, mandantId, wirtschaftsjahrId, stichtag, alternateDokName, null);
        }

        /// <remarks/>
        public void GenerateReportDokumentName2Async(TransportBox fileReport, TransportBox settings, long mandantId, long wirtschaftsjahrId, System.DateTime stichtag, string alternateDokName, object userState) {
            if ((this.onBeginGenerateReportDokumentName2Delegate == null)) {
                this.onBeginGenerateReportDokumentName2Delegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginGenerateReportDokumentName2);
            }
            if ((this.onEndGenerateReportDokumentName2Delegate == null)) {
                this.onEndGenerateReportDokumentName2Delegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndGenerateReportDokumentName2);
            }
            if ((this.onGenerateReportDokumentName2CompletedDelegate == null)) {
                this.onGenerateReportDokumentName2CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGenerateReportDokumentName2Completed);
            }
            base.InvokeAsync(this.onBeginGenerateReportDokumentName2Delegate, new object[] {
                        fileReport,
                        settings,
                        mandantId,
                        wirtschaftsjahrId,
                        stichtag,
                        alternateDokName}, this.onEndGenerateReportDokumentName2Delegate, this.onGenerateReportDokumentName2CompletedDelegate, userState);
        }
        /// <remarks/>
        public TransportBox LoadReports(Vallalia.ArchivKennzeichnen archiv, Vallalia.ReportTypes[] types, TransportBox parameters) {
            return base.Channel.LoadReports(archiv, types, parameters);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadReports(Vallalia.ArchivKennzeichnen archiv, Vallalia.ReportTypes[] types, TransportBox parameters, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadReports(archiv, types, parameters, callback, asyncState);
        }
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndLoadReports(System.IAsyncResult result) {
            return base.Channel.EndLoadReports(result);
        }

        private System.IAsyncResult OnBeginLoadReports(object[] inValues, System.AsyncCallback callback, object asyncState) {
            Vallalia.ArchivKennzeichnen archiv = ((Vallalia.ArchivKennzeichnen)(inValues[0]));
            Vallalia.ReportTypes[] types = ((Vallalia.ReportTypes[])(inValues[1]));
            TransportBox parameters = ((TransportBox)(inValues[2]));
            return this.BeginLoadReports(archiv, types, parameters, callback, asyncState);
        }

        private object[] OnEndLoadReports(System.IAsyncResult result) {
            TransportBox retVal = this.EndLoadReports(result);
            return new object[] {
                    retVal};
        }

        private void OnLoadReportsCompleted(object state) {
            if ((this.LoadReportsCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadReportsCompleted(this, new LoadReportsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <remarks/>
        public void LoadReportsAsync(Vallalia.ArchivKennzeichnen archiv, Vallalia.ReportTypes[] types, TransportBox parameters) {
            this.LoadReportsAsync(archiv, types, parameters, null);
        }

        /// <remarks/>
        public void LoadReportsAsync(Vallalia.ArchivKennzeichnen archiv, Vallalia.ReportTypes[] types, TransportBox parameters, object userState) {
            if ((this.onBeginLoadReportsDelegate == null)) {
                this.onBeginLoadReportsDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadReports);
            }
            if ((this.onEndLoadReportsDelegate == null)) {
                this.onEndLoadReportsDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadReports);
            }
            if ((this.onLoadReportsCompletedDelegate == null)) {
                this.onLoadReportsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadReportsCompleted);
            }
            base.InvokeAsync(this.onBeginLoadReportsDelegate, new object[] {
                        archiv,
                        types,
                        parameters}, this.onEndLoadReportsDelegate, this.onLoadReportsCompletedDelegate, userState);
        }
        /// <remarks/>
        public TransportBox LoadReportFilesSimple(Vallalia.ArchivKennzeichnen archiv) {
            return base.Channel.LoadReportFilesSimple(archiv);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadReportFilesSimple(Vallalia.ArchivKennzeichnen archiv, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadReportFilesSimple(archiv, callback, asyncState);
        }
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndLoadReportFilesSimple(System.IAsyncResult result) {
            return base.Channel.EndLoadReportFilesSimple(result);
        }

        private System.IAsyncResult OnBeginLoadReportFilesSimple(object[] inValues, System.AsyncCallback callback, object asyncState) {
            Vallalia.ArchivKennzeichnen archiv = ((Vallalia.ArchivKennzeichnen)(inValues[0]));
            return this.BeginLoadReportFilesSimple(archiv, callback, asyncState);
        }

        private object[] OnEndLoadReportFilesSimple(System.IAsyncResult result) {
            TransportBox retVal = this.EndLoadReportFilesSimple(result);
            return new object[] {
                    retVal};
        }

        private void OnLoadReportFilesSimpleCompleted(object state) {
            if ((this.LoadReportFilesSimpleCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadReportFilesSimpleCompleted(this, new LoadReportFilesSimpleCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <remarks/>
        public void LoadReportFilesSimpleAsync(Vallalia.ArchivKennzeichnen archiv) {
            this.LoadReportFilesSimpleAsync(archiv, null);
        }

        /// <remarks/>
        public void LoadReportFilesSimpleAsync(Vallalia.ArchivKennzeichnen archiv, object userState) {
            if ((this.onBeginLoadReportFilesSimpleDelegate == null)) {
                this.onBeginLoadReportFilesSimpleDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadReportFilesSimple);
            }
            if ((this.onEndLoadReportFilesSimpleDelegate == null)) {
                this.onEndLoadReportFilesSimpleDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadReportFilesSimple);
            }
            if ((this.onLoadReportFilesSimpleCompletedDelegate == null)) {
                this.onLoadReportFilesSimpleCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadReportFilesSimpleCompleted);
            }
            base.InvokeAsync(this.onBeginLoadReportFilesSimpleDelegate, new object[] {
                        archiv}, this.onEndLoadReportFilesSimpleDelegate, this.onLoadReportFilesSimpleCompletedDelegate, userState);
        }
        /// <remarks/>
        public TransportBox LoadReportSettingsGroupsArchiv(Vallalia.ArchivKennzeichnen archivKz, bool fuerESt) {
            return base.Channel.LoadReportSettingsGroupsArchiv(archivKz, fuerESt);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadReportSettingsGroupsArchiv(Vallalia.ArchivKennzeichnen archivKz, bool fuerESt, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadReportSettingsGroupsArchiv(archivKz, fuerESt, callback, asyncState);
        }
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndLoadReportSettingsGroupsArchiv(System.IAsyncResult result) {
            return base.Channel.EndLoadReportSettingsGroupsArchiv(result);
        }

        private System.IAsyncResult OnBeginLoadReportSettingsGroupsArchiv(object[] inValues, System.AsyncCallback callback, object asyncState) {
            Vallalia.ArchivKennzeichnen archivKz = ((Vallalia.ArchivKennzeichnen)(inValues[0]));
            bool fuerESt = ((bool)(inValues[1]));
            return this.BeginLoadReportSettingsGroupsArchiv(archivKz, fuerESt, callback, asyncState);
        }

        private object[] OnEndLoadReportSettingsGroupsArchiv(System.IAsyncResult result) {
            TransportBox retVal = this.EndLoadReportSettingsGroupsArchiv(result);
            return new object[] {
                    retVal};
        }

        private void OnLoadReportSettingsGroupsArchivCompleted(object state) {
            if ((this.LoadReportSettingsGroupsArchivCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadReportSettingsGroupsArchivCompleted(this, new LoadReportSettingsGroupsArchivCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <remarks/>
        public void LoadReportSettingsGroupsArchivAsync(Vallalia.ArchivKennzeichnen archivKz, bool fuerESt) {
            this.LoadReportSettingsGroupsArchivAsync(archivKz, fuerESt, null);
        }

        /// <remarks/>
        public void LoadReportSettingsGroupsArchivAsync(Vallalia.ArchivKennzeichnen archivKz, bool fuerESt, object userState) {
            if ((this.onBeginLoadReportSettingsGroupsArchivDelegate == null)) {
                this.onBeginLoadReportSettingsGroupsArchivDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadReportSettingsGroupsArchiv);
            }
            if ((this.onEndLoadReportSettingsGroupsArchivDelegate == null)) {
                this.onEndLoadReportSettingsGroupsArchivDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadReportSettingsGroupsArchiv);
            }
            if ((this.onLoadReportSettingsGroupsArchivCompletedDelegate == null)) {
                this.onLoadReportSettingsGroupsArchivCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadReportSettingsGroupsArchivCompleted);
            }
            base.InvokeAsync(this.onBeginLoadReportSettingsGroupsArchivDelegate, new object[] {
                        archivKz,
                        fuerESt}, this.onEndLoadReportSettingsGroupsArchivDelegate, this.onLoadReportSettingsGroupsArchivCompletedDelegate, userState);
        }
        /// <remarks/>
        public TransportBox LoadReportSettingsGroupsMandant(long mandantId, bool fuerESt) {
            return base.Channel.LoadReportSettingsGroupsMandant(mandantId, fuerESt);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadReportSettingsGroupsMandant(long mandantId, bool fuerESt, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadReportSettingsGroupsMandant(mandantId, fuerESt, callback, asyncState);
        }
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndLoadReportSettingsGroupsMandant(System.IAsyncResult result) {
            return base.Channel.EndLoadReportSettingsGroupsMandant(result);
        }

        private System.IAsyncResult OnBeginLoadReportSettingsGroupsMandant(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            bool fuerESt = ((bool)(inValues[1]));
            return this.BeginLoadReportSettingsGroupsMandant(mandantId, fuerESt, callback, asyncState);
        }

        private object[] OnEndLoadReportSettingsGroupsMandant(System.IAsyncResult result) {
            TransportBox retVal = this.EndLoadReportSettingsGroupsMandant(result);
            return new object[] {
                    retVal};
        }

        private void OnLoadReportSettingsGroupsMandantCompleted(object state) {
            if ((this.LoadReportSettingsGroupsMandantCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadReportSettingsGroupsMandantCompleted(this, new LoadReportSettingsGroupsMandantCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <remarks/>
        public void LoadReportSettingsGroupsMandantAsync(long mandantId, bool fuerESt) {
            this.LoadReportSettingsGroupsMandantAsync(mandantId, fuerESt, null);
        }
    }
}
