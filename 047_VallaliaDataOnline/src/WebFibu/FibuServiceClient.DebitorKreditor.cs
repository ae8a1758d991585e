namespace Vallalia.Data.Online.WebFibu {
    using System.Diagnostics;
    using System.ServiceModel;
    using System;
    
    
    public partial class FibuServiceClient : System.ServiceModel.ClientBase<Vallalia.Data.Online.WebFibu.IFibuService>, Vallalia.Data.Online.WebFibu.IFibuService, Vallalia.Data.Online.IOnlineService {
    
        public void ExportKasseBuchungenAsync(long mandantId, Vallalia.Data.TransportBox buchungIds, int torderelBerater, int torderelMandant, bool copyToVbMandant, object userState) {
            if ((this.onBeginExportKasseBuchungenDelegate == null)) {
                this.onBeginExportKasseBuchungenDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginExportKasseBuchungen);
            }
            if ((this.onEndExportKasseBuchungenDelegate == null)) {
                this.onEndExportKasseBuchungenDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndExportKasseBuchungen);
            }
            if ((this.onExportKasseBuchungenCompletedDelegate == null)) {
                this.onExportKasseBuchungenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnExportKasseBuchungenCompleted);
            }
            base.InvokeAsync(this.onBeginExportKasseBuchungenDelegate, new object[] {
                        mandantId,
                        buchungIds,
                        torderelBerater,
                        torderelMandant,
                        copyToVbMandant}, this.onEndExportKasseBuchungenDelegate, this.onExportKasseBuchungenCompletedDelegate, userState);
        }
        
        public Vallalia.Data.TransportBox SaveKasseDxsoExport(Vallalia.Data.TransportBox buchungen, Vallalia.Data.TransportBox dxso) {
            return base.Channel.SaveKasseDxsoExport(buchungen, dxso);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSaveKasseDxsoExport(Vallalia.Data.TransportBox buchungen, Vallalia.Data.TransportBox dxso, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSaveKasseDxsoExport(buchungen, dxso, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Data.TransportBox EndSaveKasseDxsoExport(System.IAsyncResult result) {
            return base.Channel.EndSaveKasseDxsoExport(result);
        }
        
        private System.IAsyncResult OnBeginSaveKasseDxsoExport(object[] inValues, System.AsyncCallback callback, object asyncState) {
            Vallalia.Data.TransportBox buchungen = ((Vallalia.Data.TransportBox)(inValues[0]));
            Vallalia.Data.TransportBox dxso = ((Vallalia.Data.TransportBox)(inValues[1]));
            return this.BeginSaveKasseDxsoExport(buchungen, dxso, callback, asyncState);
        }
        
        private object[] OnEndSaveKasseDxsoExport(System.IAsyncResult result) {
            Vallalia.Data.TransportBox retVal = this.EndSaveKasseDxsoExport(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSaveKasseDxsoExportCompleted(object state) {
            if ((this.SaveKasseDxsoExportCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.SaveKasseDxsoExportCompleted(this, new SaveKasseDxsoExportCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SaveKasseDxsoExportAsync(Vallalia.Data.TransportBox buchungen, Vallalia.Data.TransportBox dxso) {
            this.SaveKasseDxsoExportAsync(buchungen, dxso, null);
        }
        
        public void SaveKasseDxsoExportAsync(Vallalia.Data.TransportBox buchungen, Vallalia.Data.TransportBox dxso, object userState) {
            if ((this.onBeginSaveKasseDxsoExportDelegate == null)) {
                this.onBeginSaveKasseDxsoExportDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginSaveKasseDxsoExport);
            }
            if ((this.onEndSaveKasseDxsoExportDelegate == null)) {
                this.onEndSaveKasseDxsoExportDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndSaveKasseDxsoExport);
            }
            if ((this.onSaveKasseDxsoExportCompletedDelegate == null)) {
                this.onSaveKasseDxsoExportCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveKasseDxsoExportCompleted);
            }
            base.InvokeAsync(this.onBeginSaveKasseDxsoExportDelegate, new object[] {
                        buchungen,
                        dxso}, this.onEndSaveKasseDxsoExportDelegate, this.onSaveKasseDxsoExportCompletedDelegate, userState);
        }
        
        public Vallalia.Data.TransportBox LoadKasseDxso(long mandantId, long dxsoId) {
            return base.Channel.LoadKasseDxso(mandantId, dxsoId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadKasseDxso(long mandantId, long dxsoId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadKasseDxso(mandantId, dxsoId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Data.TransportBox EndLoadKasseDxso(System.IAsyncResult result) {
            return base.Channel.EndLoadKasseDxso(result);
        }
        
        private System.IAsyncResult OnBeginLoadKasseDxso(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            long dxsoId = ((long)(inValues[1]));
            return this.BeginLoadKasseDxso(mandantId, dxsoId, callback, asyncState);
        }
        
        private object[] OnEndLoadKasseDxso(System.IAsyncResult result) {
            Vallalia.Data.TransportBox retVal = this.EndLoadKasseDxso(result);
            return new object[] {
                    retVal};
        }
        
        private void OnLoadKasseDxsoCompleted(object state) {
            if ((this.LoadKasseDxsoCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadKasseDxsoCompleted(this, new LoadKasseDxsoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void LoadKasseDxsoAsync(long mandantId, long dxsoId) {
            this.LoadKasseDxsoAsync(mandantId, dxsoId, null);
        }
        
        public void LoadKasseDxsoAsync(long mandantId, long dxsoId, object userState) {
            if ((this.onBeginLoadKasseDxsoDelegate == null)) {
                this.onBeginLoadKasseDxsoDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadKasseDxso);
            }
            if ((this.onEndLoadKasseDxsoDelegate == null)) {
                this.onEndLoadKasseDxsoDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadKasseDxso);
            }
            if ((this.onLoadKasseDxsoCompletedDelegate == null)) {
                this.onLoadKasseDxsoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadKasseDxsoCompleted);
            }
            base.InvokeAsync(this.onBeginLoadKasseDxsoDelegate, new object[] {
                        mandantId,
                        dxsoId}, this.onEndLoadKasseDxsoDelegate, this.onLoadKasseDxsoCompletedDelegate, userState);
        }
        
        public Vallalia.Data.TransportBox LoadPerson(long personId) {
            return base.Channel.LoadPerson(personId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadPerson(long personId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadPerson(personId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Data.TransportBox EndLoadPerson(System.IAsyncResult result) {
            return base.Channel.EndLoadPerson(result);
        }
        
        private System.IAsyncResult OnBeginLoadPerson(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long personId = ((long)(inValues[0]));
            return this.BeginLoadPerson(personId, callback, asyncState);
        }
        
        private object[] OnEndLoadPerson(System.IAsyncResult result) {
            Vallalia.Data.TransportBox retVal = this.EndLoadPerson(result);
            return new object[] {
                    retVal};
        }
        
        private void OnLoadPersonCompleted(object state) {
            if ((this.LoadPersonCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadPersonCompleted(this, new LoadPersonCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void LoadPersonAsync(long personId) {
            this.LoadPersonAsync(personId, null);
        }
        
        public void LoadPersonAsync(long personId, object userState) {
            if ((this.onBeginLoadPersonDelegate == null)) {
                this.onBeginLoadPersonDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadPerson);
            }
            if ((this.onEndLoadPersonDelegate == null)) {
                this.onEndLoadPersonDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadPerson);
            }
            if ((this.onLoadPersonCompletedDelegate == null)) {
                this.onLoadPersonCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadPersonCompleted);
            }
            base.InvokeAsync(this.onBeginLoadPersonDelegate, new object[] {
                        personId}, this.onEndLoadPersonDelegate, this.onLoadPersonCompletedDelegate, userState);
        }
        
        public string GetCurrentWebUserName() {
            return base.Channel.GetCurrentWebUserName();
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetCurrentWebUserName(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetCurrentWebUserName(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string EndGetCurrentWebUserName(System.IAsyncResult result) {
            return base.Channel.EndGetCurrentWebUserName(result);
        }
        
        private System.IAsyncResult OnBeginGetCurrentWebUserName(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetCurrentWebUserName(callback, asyncState);
        }
        
        private object[] OnEndGetCurrentWebUserName(System.IAsyncResult result) {
            string retVal = this.EndGetCurrentWebUserName(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetCurrentWebUserNameCompleted(object state) {
            if ((this.GetCurrentWebUserNameCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetCurrentWebUserNameCompleted(this, new GetCurrentWebUserNameCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetCurrentWebUserNameAsync() {
            this.GetCurrentWebUserNameAsync(null);
        }
        
        public void GetCurrentWebUserNameAsync(object userState) {
            if ((this.onBeginGetCurrentWebUserNameDelegate == null)) {
                this.onBeginGetCurrentWebUserNameDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginGetCurrentWebUserName);
            }
            if ((this.onEndGetCurrentWebUserNameDelegate == null)) {
                this.onEndGetCurrentWebUserNameDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndGetCurrentWebUserName);
            }
            if ((this.onGetCurrentWebUserNameCompletedDelegate == null)) {
                this.onGetCurrentWebUserNameCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetCurrentWebUserNameCompleted);
            }
            base.InvokeAsync(this.onBeginGetCurrentWebUserNameDelegate, null, this.onEndGetCurrentWebUserNameDelegate, this.onGetCurrentWebUserNameCompletedDelegate, userState);
        }
        
        public long[] GetKontoIdByFunction(long mandantId, Vallalia.Kontenfunktionen funktion, long kontenplanNr, Vallalia.ArchivKennzeichnen kz) {
            return base.Channel.GetKontoIdByFunction(mandantId, funktion, kontenplanNr, kz);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetKontoIdByFunction(long mandantId, Vallalia.Kontenfunktionen funktion, long kontenplanNr, Vallalia.ArchivKennzeichnen kz, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetKontoIdByFunction(mandantId, funktion, kontenplanNr, kz, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public long[] EndGetKontoIdByFunction(System.IAsyncResult result) {
            return base.Channel.EndGetKontoIdByFunction(result);
        }
        
        private System.IAsyncResult OnBeginGetKontoIdByFunction(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            Vallalia.Kontenfunktionen funktion = ((Vallalia.Kontenfunktionen)(inValues[1]));
            long kontenplanNr = ((long)(inValues[2]));
            Vallalia.ArchivKennzeichnen kz = ((Vallalia.ArchivKennzeichnen)(inValues[3]));
            return this.BeginGetKontoIdByFunction(mandantId, funktion, kontenplanNr, kz, callback, asyncState);
        }
        
        private object[] OnEndGetKontoIdByFunction(System.IAsyncResult result) {
            long[] retVal = this.EndGetKontoIdByFunction(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetKontoIdByFunctionCompleted(object state) {
            if ((this.GetKontoIdByFunctionCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetKontoIdByFunctionCompleted(this, new GetKontoIdByFunctionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetKontoIdByFunctionAsync(long mandantId, Vallalia.Kontenfunktionen funktion, long kontenplanNr, Vallalia.ArchivKennzeichnen kz) {
            this.GetKontoIdByFunctionAsync(mandantId, funktion, kontenplanNr, kz, null);
        }
        
        public void GetKontoIdByFunctionAsync(long mandantId, Vallalia.Kontenfunktionen funktion, long kontenplanNr, Vallalia.ArchivKennzeichnen kz, object userState) {
            if ((this.onBeginGetKontoIdByFunctionDelegate == null)) {
                this.onBeginGetKontoIdByFunctionDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginGetKontoIdByFunction);
            }
            if ((this.onEndGetKontoIdByFunctionDelegate == null)) {
                this.onEndGetKontoIdByFunctionDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndGetKontoIdByFunction);
            }
            if ((this.onGetKontoIdByFunctionCompletedDelegate == null)) {
                this.onGetKontoIdByFunctionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetKontoIdByFunctionCompleted);
            }
            base.InvokeAsync(this.onBeginGetKontoIdByFunctionDelegate, new object[] {
                        mandantId,
                        funktion,
                        kontenplanNr,
                        kz}, this.onEndGetKontoIdByFunctionDelegate, this.onGetKontoIdByFunctionCompletedDelegate, userState);
        }
        
        public long GetKontoIdByNumber(long mandantId, string number) {
            return base.Channel.GetKontoIdByNumber(mandantId, number);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetKontoIdByNumber(long mandantId, string number, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetKontoIdByNumber(mandantId, number, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public long EndGetKontoIdByNumber(System.IAsyncResult result) {
            return base.Channel.EndGetKontoIdByNumber(result);
        }
        
        private System.IAsyncResult OnBeginGetKontoIdByNumber(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            string number = ((string)(inValues[1]));
            return this.BeginGetKontoIdByNumber(mandantId, number, callback, asyncState);
        }
        
        private object[] OnEndGetKontoIdByNumber(System.IAsyncResult result) {
            long retVal = this.EndGetKontoIdByNumber(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetKontoIdByNumberCompleted(object state) {
            if ((this.GetKontoIdByNumberCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetKontoIdByNumberCompleted(this, new GetKontoIdByNumberCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetKontoIdByNumberAsync(long mandantId, string number) {
            this.GetKontoIdByNumberAsync(mandantId, number, null);
        }
        
        public void GetKontoIdByNumberAsync(long mandantId, string number, object userState) {
            if ((this.onBeginGetKontoIdByNumberDelegate == null)) {
                this.onBeginGetKontoIdByNumberDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginGetKontoIdByNumber);
            }
            if ((this.onEndGetKontoIdByNumberDelegate == null)) {
                this.onEndGetKontoIdByNumberDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndGetKontoIdByNumber);
            }
            if ((this.onGetKontoIdByNumberCompletedDelegate == null)) {
                this.onGetKontoIdByNumberCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetKontoIdByNumberCompleted);
            }
            base.InvokeAsync(this.onBeginGetKontoIdByNumberDelegate, new object[] {
                        mandantId,
                        number}, this.onEndGetKontoIdByNumberDelegate, this.onGetKontoIdByNumberCompletedDelegate, userState);
        }
        
        public Vallalia.Data.TransportBox CreateDebitor(long mandantId) {
            return base.Channel.CreateDebitor(mandantId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCreateDebitor(long mandantId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateDebitor(mandantId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Data.TransportBox EndCreateDebitor(System.IAsyncResult result) {
            return base.Channel.EndCreateDebitor(result);
        }
        
        private System.IAsyncResult OnBeginCreateDebitor(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            return this.BeginCreateDebitor(mandantId, callback, asyncState);
        }
        
        private object[] OnEndCreateDebitor(System.IAsyncResult result) {
            Vallalia.Data.TransportBox retVal = this.EndCreateDebitor(result);
            return new object[] {
                    retVal};
        }
        
        private void OnCreateDebitorCompleted(object state) {
            if ((this.CreateDebitorCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.CreateDebitorCompleted(this, new CreateDebitorCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CreateDebitorAsync(long mandantId) {
            this.CreateDebitorAsync(mandantId, null);
        }
        
        public void CreateDebitorAsync(long mandantId, object userState) {
            if ((this.onBeginCreateDebitorDelegate == null)) {
                this.onBeginCreateDebitorDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginCreateDebitor);
            }
            if ((this.onEndCreateDebitorDelegate == null)) {
                this.onEndCreateDebitorDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndCreateDebitor);
            }
            if ((this.onCreateDebitorCompletedDelegate == null)) {
                this.onCreateDebitorCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateDebitorCompleted);
            }
            base.InvokeAsync(this.onBeginCreateDebitorDelegate, new object[] {
                        mandantId}, this.onEndCreateDebitorDelegate, this.onCreateDebitorCompletedDelegate, userState);
        }
        
        public Vallalia.Data.TransportBox CreateKreditor(long mandantId) {
            return base.Channel.CreateKreditor(mandantId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCreateKreditor(long mandantId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateKreditor(mandantId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Data.TransportBox EndCreateKreditor(System.IAsyncResult result) {
            return base.Channel.EndCreateKreditor(result);
        }
        
        private System.IAsyncResult OnBeginCreateKreditor(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            return this.BeginCreateKreditor(mandantId, callback, asyncState);
        }
        
        private object[] OnEndCreateKreditor(System.IAsyncResult result) {
            Vallalia.Data.TransportBox retVal = this.EndCreateKreditor(result);
            return new object[] {
                    retVal};
        }
        
        private void OnCreateKreditorCompleted(object state) {
            if ((this.CreateKreditorCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.CreateKreditorCompleted(this, new CreateKreditorCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CreateKreditorAsync(long mandantId) {
            this.CreateKreditorAsync(mandantId, null);
        }
        
        public void CreateKreditorAsync(long mandantId, object userState) {
            if ((this.onBeginCreateKreditorDelegate == null)) {
                this.onBeginCreateKreditorDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginCreateKreditor);
            }
            if ((this.onEndCreateKreditorDelegate == null)) {
                this.onEndCreateKreditorDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndCreateKreditor);
            }
            if ((this.onCreateKreditorCompletedDelegate == null)) {
                this.onCreateKreditorCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateKreditorCompleted);
            }
            base.InvokeAsync(this.onBeginCreateKreditorDelegate, new object[] {
                        mandantId}, this.onEndCreateKreditorDelegate, this.onCreateKreditorCompletedDelegate, userState);
        }
        
        public Vallalia.Data.TransportBox CreateKreditorByModel(long mandantId, Vallalia.Data.Stammdaten.Models.KreditorCreationModel model) {
            return base.Channel.CreateKreditorByModel(mandantId, model);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCreateKreditorByModel(long mandantId, Vallalia.Data.Stammdaten.Models.KreditorCreationModel model, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateKreditorByModel(mandantId, model, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Data.TransportBox EndCreateKreditorByModel(System.IAsyncResult result) {
            return base.Channel.EndCreateKreditorByModel(result);
        }
        
        private System.IAsyncResult OnBeginCreateKreditorByModel(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            Vallalia.Data.Stammdaten.Models.KreditorCreationModel model = ((Vallalia.Data.Stammdaten.Models.KreditorCreationModel)(inValues[1]));
            return this.BeginCreateKreditorByModel(mandantId, model, callback, asyncState);
        }
        
        private object[] OnEndCreateKreditorByModel(System.IAsyncResult result) {
            Vallalia.Data.TransportBox retVal = this.EndCreateKreditorByModel(result);
            return new object[] {
                    retVal};
        }
        
        private void OnCreateKreditorByModelCompleted(object state) {
            if ((this.CreateKreditorByModelCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.CreateKreditorByModelCompleted(this, new CreateKreditorByModelCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CreateKreditorByModelAsync(long mandantId, Vallalia.Data.Stammdaten.Models.KreditorCreationModel model) {
            this.CreateKreditorByModelAsync(mandantId, model, null);
        }
        
        public void CreateKreditorByModelAsync(long mandantId, Vallalia.Data.Stammdaten.Models.KreditorCreationModel model, object userState) {
            if ((this.onBeginCreateKreditorByModelDelegate == null)) {
                this.onBeginCreateKreditorByModelDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginCreateKreditorByModel);
            }
            if ((this.onEndCreateKreditorByModelDelegate == null)) {
                this.onEndCreateKreditorByModelDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndCreateKreditorByModel);
            }
            if ((this.onCreateKreditorByModelCompletedDelegate == null)) {
                this.onCreateKreditorByModelCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateKreditorByModelCompleted);
            }
            base.InvokeAsync(this.onBeginCreateKreditorByModelDelegate, new object[] {
                        mandantId,
                        model}, this.onEndCreateKreditorByModelDelegate, this.onCreateKreditorByModelCompletedDelegate, userState);
        }
        
        public bool CreateDebitorNumber(Vallalia.Data.TransportBox debitor) {
            return base.Channel.CreateDebitorNumber(debitor);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCreateDebitorNumber(Vallalia.Data.TransportBox debitor, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateDebitorNumber(debitor, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndCreateDebitorNumber(System.IAsyncResult result) {
            return base.Channel.EndCreateDebitorNumber(result);
        }
        
        private System.IAsyncResult OnBeginCreateDebitorNumber(object[] inValues, System.AsyncCallback callback, object asyncState) {
            Vallalia.Data.TransportBox debitor = ((Vallalia.Data.TransportBox)(inValues[0]));
            return this.BeginCreateDebitorNumber(debitor, callback, asyncState);
        }
        
        private object[] OnEndCreateDebitorNumber(System.IAsyncResult result) {
            bool retVal = this.EndCreateDebitorNumber(result);
            return new object[] {
                    retVal};
        }
        
        private void OnCreateDebitorNumberCompleted(object state) {
            if ((this.CreateDebitorNumberCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.CreateDebitorNumberCompleted(this, new CreateDebitorNumberCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CreateDebitorNumberAsync(Vallalia.Data.TransportBox debitor) {
            this.CreateDebitorNumberAsync(debitor, null);
        }
        
        public void CreateDebitorNumberAsync(Vallalia.Data.TransportBox debitor, object userState) {
            if ((this.onBeginCreateDebitorNumberDelegate == null)) {
                this.onBeginCreateDebitorNumberDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginCreateDebitorNumber);
            }
            if ((this.onEndCreateDebitorNumberDelegate == null)) {
                this.onEndCreateDebitorNumberDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndCreateDebitorNumber);
            }
            if ((this.onCreateDebitorNumberCompletedDelegate == null)) {
                this.onCreateDebitorNumberCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCreateDebitorNumberCompleted);
            }
            base.InvokeAsync(this.onBeginCreateDebitorNumberDelegate, new object[] {
                        debitor}, this.onEndCreateDebitorNumberDelegate, this.onCreateDebitorNumberCompletedDelegate, userState);
        }
        
        public bool CreateKreditorNumber(Vallalia.Data.TransportBox kreditor) {
            return base.Channel.CreateKreditorNumber(kreditor);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginCreateKreditorNumber(Vallalia.Data.TransportBox kreditor, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCreateKreditorNumber(kreditor, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndCreateKreditorNumber(System.IAsyncResult result) {
            return base.Channel.EndCreateKreditorNumber(result);
        }
        
        private System.IAsyncResult OnBeginCreateKreditorNumber(object[] inValues, System.AsyncCallback callback, object asyncState) {
            Vallalia.Data.TransportBox kreditor = ((Vallalia.Data.TransportBox)(inValues[0]));
            return this.BeginCreateKreditorNumber(kreditor, callback, asyncState);
        }
        
        private object[] OnEndCreateKreditorNumber(System.IAsyncResult result) {
            bool retVal = this.EndCreateKreditorNumber(result);
            return new object[] {
                    retVal};
        }
        
        private void OnCreateKreditorNumberCompleted(object state) {
            if ((this.CreateKreditorNumberCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.CreateKreditorNumberCompleted(this, new CreateKreditorNumberCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CreateKreditorNumberAsync(Vallalia.Data.TransportBox kreditor) {
            this.CreateKreditorNumberAsync(kreditor, null);
        }
    }
}
