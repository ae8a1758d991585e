namespace Vallalia.Data.Online.WebFibu {
    public partial class FibuServiceClient : System.ServiceModel.ClientBase<IFibuService>, IFibuService, IOnlineService {
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndGetSachkontenForSelection(System.IAsyncResult result) {
            return base.Channel.EndGetSachkontenForSelection(result);
        }
        
        private System.IAsyncResult OnBeginGetSachkontenForSelection(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            return this.BeginGetSachkontenForSelection(mandantId, callback, asyncState);
        }
        
        private object[] OnEndGetSachkontenForSelection(System.IAsyncResult result) {
            TransportBox retVal = this.EndGetSachkontenForSelection(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetSachkontenForSelectionCompleted(object state) {
            if ((this.GetSachkontenForSelectionCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetSachkontenForSelectionCompleted(this, new GetSachkontenForSelectionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetSachkontenForSelectionAsync(long mandantId) {
            this.GetSachkontenForSelectionAsync(mandantId, null);
        }
        
        public void GetSachkontenForSelectionAsync(long mandantId, object userState) {
            if ((this.onBeginGetSachkontenForSelectionDelegate == null)) {
                this.onBeginGetSachkontenForSelectionDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginGetSachkontenForSelection);
            }
            if ((this.onEndGetSachkontenForSelectionDelegate == null)) {
                this.onEndGetSachkontenForSelectionDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndGetSachkontenForSelection);
            }
            if ((this.onGetSachkontenForSelectionCompletedDelegate == null)) {
                this.onGetSachkontenForSelectionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetSachkontenForSelectionCompleted);
            }
            base.InvokeAsync(this.onBeginGetSachkontenForSelectionDelegate, new object[] {
                        mandantId}, this.onEndGetSachkontenForSelectionDelegate, this.onGetSachkontenForSelectionCompletedDelegate, userState);
        }
        
        public TransportBox GetSachkontenForSelectionByKontenplanNummer(long mandantId, long kontenplanNummer) {
            return base.Channel.GetSachkontenForSelectionByKontenplanNummer(mandantId, kontenplanNummer);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetSachkontenForSelectionByKontenplanNummer(long mandantId, long kontenplanNummer, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetSachkontenForSelectionByKontenplanNummer(mandantId, kontenplanNummer, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndGetSachkontenForSelectionByKontenplanNummer(System.IAsyncResult result) {
            return base.Channel.EndGetSachkontenForSelectionByKontenplanNummer(result);
        }
        
        private System.IAsyncResult OnBeginGetSachkontenForSelectionByKontenplanNummer(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            long kontenplanNummer = ((long)(inValues[1]));
            return this.BeginGetSachkontenForSelectionByKontenplanNummer(mandantId, kontenplanNummer, callback, asyncState);
        }
        
        private object[] OnEndGetSachkontenForSelectionByKontenplanNummer(System.IAsyncResult result) {
            TransportBox retVal = this.EndGetSachkontenForSelectionByKontenplanNummer(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetSachkontenForSelectionByKontenplanNummerCompleted(object state) {
            if ((this.GetSachkontenForSelectionByKontenplanNummerCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetSachkontenForSelectionByKontenplanNummerCompleted(this, new GetSachkontenForSelectionByKontenplanNummerCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetSachkontenForSelectionByKontenplanNummerAsync(long mandantId, long kontenplanNummer) {
            this.GetSachkontenForSelectionByKontenplanNummerAsync(mandantId, kontenplanNummer, null);
        }
        
        public void GetSachkontenForSelectionByKontenplanNummerAsync(long mandantId, long kontenplanNummer, object userState) {
            if ((this.onBeginGetSachkontenForSelectionByKontenplanNummerDelegate == null)) {
                this.onBeginGetSachkontenForSelectionByKontenplanNummerDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginGetSachkontenForSelectionByKontenplanNummer);
            }
            if ((this.onEndGetSachkontenForSelectionByKontenplanNummerDelegate == null)) {
                this.onEndGetSachkontenForSelectionByKontenplanNummerDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndGetSachkontenForSelectionByKontenplanNummer);
            }
            if ((this.onGetSachkontenForSelectionByKontenplanNummerCompletedDelegate == null)) {
                this.onGetSachkontenForSelectionByKontenplanNummerCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetSachkontenForSelectionByKontenplanNummerCompleted);
            }
            base.InvokeAsync(this.onBeginGetSachkontenForSelectionByKontenplanNummerDelegate, new object[] {
                        mandantId,
                        kontenplanNummer}, this.onEndGetSachkontenForSelectionByKontenplanNummerDelegate, this.onGetSachkontenForSelectionByKontenplanNummerCompletedDelegate, userState);
        }
        
        public TransportBox GetPersonenkontenForSelection(long mandantId, bool loadDebitoren) {
            return base.Channel.GetPersonenkontenForSelection(mandantId, loadDebitoren);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetPersonenkontenForSelection(long mandantId, bool loadDebitoren, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetPersonenkontenForSelection(mandantId, loadDebitoren, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndGetPersonenkontenForSelection(System.IAsyncResult result) {
            return base.Channel.EndGetPersonenkontenForSelection(result);
        }
        
        private System.IAsyncResult OnBeginGetPersonenkontenForSelection(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            bool loadDebitoren = ((bool)(inValues[1]));
            return this.BeginGetPersonenkontenForSelection(mandantId, loadDebitoren, callback, asyncState);
        }
        
        private object[] OnEndGetPersonenkontenForSelection(System.IAsyncResult result) {
            TransportBox retVal = this.EndGetPersonenkontenForSelection(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetPersonenkontenForSelectionCompleted(object state) {
            if ((this.GetPersonenkontenForSelectionCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetPersonenkontenForSelectionCompleted(this, new GetPersonenkontenForSelectionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetPersonenkontenForSelectionAsync(long mandantId, bool loadDebitoren) {
            this.GetPersonenkontenForSelectionAsync(mandantId, loadDebitoren, null);
        }
        
        public void GetPersonenkontenForSelectionAsync(long mandantId, bool loadDebitoren, object userState) {
            if ((this.onBeginGetPersonenkontenForSelectionDelegate == null)) {
                this.onBeginGetPersonenkontenForSelectionDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginGetPersonenkontenForSelection);
            }
            if ((this.onEndGetPersonenkontenForSelectionDelegate == null)) {
                this.onEndGetPersonenkontenForSelectionDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndGetPersonenkontenForSelection);
            }
            if ((this.onGetPersonenkontenForSelectionCompletedDelegate == null)) {
                this.onGetPersonenkontenForSelectionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetPersonenkontenForSelectionCompleted);
            }
            base.InvokeAsync(this.onBeginGetPersonenkontenForSelectionDelegate, new object[] {
                        mandantId,
                        loadDebitoren}, this.onEndGetPersonenkontenForSelectionDelegate, this.onGetPersonenkontenForSelectionCompletedDelegate, userState);
        }
        
        public TransportBox GetKonto(long id) {
            return base.Channel.GetKonto(id);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetKonto(long id, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetKonto(id, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndGetKonto(System.IAsyncResult result) {
            return base.Channel.EndGetKonto(result);
        }
        
        private System.IAsyncResult OnBeginGetKonto(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long id = ((long)(inValues[0]));
            return this.BeginGetKonto(id, callback, asyncState);
        }
        
        private object[] OnEndGetKonto(System.IAsyncResult result) {
            TransportBox retVal = this.EndGetKonto(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetKontoCompleted(object state) {
            if ((this.GetKontoCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetKontoCompleted(this, new GetKontoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetKontoAsync(long id) {
            this.GetKontoAsync(id, null);
        }
        
        public void GetKontoAsync(long id, object userState) {
            if ((this.onBeginGetKontoDelegate == null)) {
                this.onBeginGetKontoDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginGetKonto);
            }
            if ((this.onEndGetKontoDelegate == null)) {
                this.onEndGetKontoDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndGetKonto);
            }
            if ((this.onGetKontoCompletedDelegate == null)) {
                this.onGetKontoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetKontoCompleted);
            }
            base.InvokeAsync(this.onBeginGetKontoDelegate, new object[] {
                        id}, this.onEndGetKontoDelegate, this.onGetKontoCompletedDelegate, userState);
        }
        
        public TransportBox GetKontoBefore(long id, bool onlyOpos, bool ignoreEmpty) {
            return base.Channel.GetKontoBefore(id, onlyOpos, ignoreEmpty);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetKontoBefore(long id, bool onlyOpos, bool ignoreEmpty, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetKontoBefore(id, onlyOpos, ignoreEmpty, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndGetKontoBefore(System.IAsyncResult result) {
            return base.Channel.EndGetKontoBefore(result);
        }
        
        private System.IAsyncResult OnBeginGetKontoBefore(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long id = ((long)(inValues[0]));
            bool onlyOpos = ((bool)(inValues[1]));
            bool ignoreEmpty = ((bool)(inValues[2]));
            return this.BeginGetKontoBefore(id, onlyOpos, ignoreEmpty, callback, asyncState);
        }
        
        private object[] OnEndGetKontoBefore(System.IAsyncResult result) {
            TransportBox retVal = this.EndGetKontoBefore(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetKontoBeforeCompleted(object state) {
            if ((this.GetKontoBeforeCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetKontoBeforeCompleted(this, new GetKontoBeforeCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetKontoBeforeAsync(long id, bool onlyOpos, bool ignoreEmpty) {
            this.GetKontoBeforeAsync(id, onlyOpos, ignoreEmpty, null);
        }
        
        public void GetKontoBeforeAsync(long id, bool onlyOpos, bool ignoreEmpty, object userState) {
            if ((this.onBeginGetKontoBeforeDelegate == null)) {
                this.onBeginGetKontoBeforeDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginGetKontoBefore);
            }
            if ((this.onEndGetKontoBeforeDelegate == null)) {
                this.onEndGetKontoBeforeDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndGetKontoBefore);
            }
            if ((this.onGetKontoBeforeCompletedDelegate == null)) {
                this.onGetKontoBeforeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetKontoBeforeCompleted);
            }
            base.InvokeAsync(this.onBeginGetKontoBeforeDelegate, new object[] {
                        id,
                        onlyOpos,
                        ignoreEmpty}, this.onEndGetKontoBeforeDelegate, this.onGetKontoBeforeCompletedDelegate, userState);
        }
        
        public TransportBox GetKontoAfter(long id, bool onlyOpos, bool ignoreEmpty) {
            return base.Channel.GetKontoAfter(id, onlyOpos, ignoreEmpty);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetKontoAfter(long id, bool onlyOpos, bool ignoreEmpty, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetKontoAfter(id, onlyOpos, ignoreEmpty, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndGetKontoAfter(System.IAsyncResult result) {
            return base.Channel.EndGetKontoAfter(result);
        }
        
        private System.IAsyncResult OnBeginGetKontoAfter(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long id = ((long)(inValues[0]));
            bool onlyOpos = ((bool)(inValues[1]));
            bool ignoreEmpty = ((bool)(inValues[2]));
            return this.BeginGetKontoAfter(id, onlyOpos, ignoreEmpty, callback, asyncState);
        }
        
        private object[] OnEndGetKontoAfter(System.IAsyncResult result) {
            TransportBox retVal = this.EndGetKontoAfter(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetKontoAfterCompleted(object state) {
            if ((this.GetKontoAfterCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetKontoAfterCompleted(this, new GetKontoAfterCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetKontoAfterAsync(long id, bool onlyOpos, bool ignoreEmpty) {
            this.GetKontoAfterAsync(id, onlyOpos, ignoreEmpty, null);
        }
        
        public void GetKontoAfterAsync(long id, bool onlyOpos, bool ignoreEmpty, object userState) {
            if ((this.onBeginGetKontoAfterDelegate == null)) {
                this.onBeginGetKontoAfterDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginGetKontoAfter);
            }
            if ((this.onEndGetKontoAfterDelegate == null)) {
                this.onEndGetKontoAfterDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndGetKontoAfter);
            }
            if ((this.onGetKontoAfterCompletedDelegate == null)) {
                this.onGetKontoAfterCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetKontoAfterCompleted);
            }
            base.InvokeAsync(this.onBeginGetKontoAfterDelegate, new object[] {
                        id,
                        onlyOpos,
                        ignoreEmpty}, this.onEndGetKontoAfterDelegate, this.onGetKontoAfterCompletedDelegate, userState);
        }
        
        public string GetKontoName(long kontoId, bool includeNumber) {
            return base.Channel.GetKontoName(kontoId, includeNumber);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetKontoName(long kontoId, bool includeNumber, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetKontoName(kontoId, includeNumber, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string EndGetKontoName(System.IAsyncResult result) {
            return base.Channel.EndGetKontoName(result);
        }
        
        private System.IAsyncResult OnBeginGetKontoName(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long kontoId = ((long)(inValues[0]));
            bool includeNumber = ((bool)(inValues[1]));
            return this.BeginGetKontoName(kontoId, includeNumber, callback, asyncState);
        }
        
        private object[] OnEndGetKontoName(System.IAsyncResult result) {
            string retVal = this.EndGetKontoName(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetKontoNameCompleted(object state) {
            if ((this.GetKontoNameCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetKontoNameCompleted(this, new GetKontoNameCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetKontoNameAsync(long kontoId, bool includeNumber) {
            this.GetKontoNameAsync(kontoId, includeNumber, null);
        }
        
        public void GetKontoNameAsync(long kontoId, bool includeNumber, object userState) {
            if ((this.onBeginGetKontoNameDelegate == null)) {
                this.onBeginGetKontoNameDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginGetKontoName);
            }
            if ((this.onEndGetKontoNameDelegate == null)) {
                this.onEndGetKontoNameDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndGetKontoName);
            }
            if ((this.onGetKontoNameCompletedDelegate == null)) {
                this.onGetKontoNameCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetKontoNameCompleted);
            }
            base.InvokeAsync(this.onBeginGetKontoNameDelegate, new object[] {
                        kontoId,
                        includeNumber}, this.onEndGetKontoNameDelegate, this.onGetKontoNameCompletedDelegate, userState);
        }
        
        public System.Nullable<long> GetSkontoKontoIdByStsId(long mandantId, long stsId, System.DateTime stichtag, long kontenplanId) {
            return base.Channel.GetSkontoKontoIdByStsId(mandantId, stsId, stichtag, kontenplanId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetSkontoKontoIdByStsId(long mandantId, long stsId, System.DateTime stichtag, long kontenplanId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetSkontoKontoIdByStsId(mandantId, stsId, stichtag, kontenplanId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.Nullable<long> EndGetSkontoKontoIdByStsId(System.IAsyncResult result) {
            return base.Channel.EndGetSkontoKontoIdByStsId(result);
        }
        
        private System.IAsyncResult OnBeginGetSkontoKontoIdByStsId(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            long stsId = ((long)(inValues[1]));
            System.DateTime stichtag = ((System.DateTime)(inValues[2]));
            long kontenplanId = ((long)(inValues[3]));
            return this.BeginGetSkontoKontoIdByStsId(mandantId, stsId, stichtag, kontenplanId, callback, asyncState);
        }
        
        private object[] OnEndGetSkontoKontoIdByStsId(System.IAsyncResult result) {
            System.Nullable<long> retVal = this.EndGetSkontoKontoIdByStsId(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetSkontoKontoIdByStsIdCompleted(object state) {
            if ((this.GetSkontoKontoIdByStsIdCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetSkontoKontoIdByStsIdCompleted(this, new GetSkontoKontoIdByStsIdCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetSkontoKontoIdByStsIdAsync(long mandantId, long stsId, System.DateTime stichtag, long kontenplanId) {
            this.GetSkontoKontoIdByStsIdAsync(mandantId, stsId, stichtag, kontenplanId, null);
        }
        
        public void GetSkontoKontoIdByStsIdAsync(long mandantId, long stsId, System.DateTime stichtag, long kontenplanId, object userState) {
            if ((this.onBeginGetSkontoKontoIdByStsIdDelegate == null)) {
                this.onBeginGetSkontoKontoIdByStsIdDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginGetSkontoKontoIdByStsId);
            }
            if ((this.onEndGetSkontoKontoIdByStsIdDelegate == null)) {
                this.onEndGetSkontoKontoIdByStsIdDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndGetSkontoKontoIdByStsId);
            }
            if ((this.onGetSkontoKontoIdByStsIdCompletedDelegate == null)) {
                this.onGetSkontoKontoIdByStsIdCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetSkontoKontoIdByStsIdCompleted);
            }
            base.InvokeAsync(this.onBeginGetSkontoKontoIdByStsIdDelegate, new object[] {
                        mandantId,
                        stsId,
                        stichtag,
                        kontenplanId}, this.onEndGetSkontoKontoIdByStsIdDelegate, this.onGetSkontoKontoIdByStsIdCompletedDelegate, userState);
        }
        
        public TransportBox SaveSachkonto(TransportBox konto) {
            return base.Channel.SaveSachkonto(konto);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSaveSachkonto(TransportBox konto, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSaveSachkonto(konto, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndSaveSachkonto(System.IAsyncResult result) {
            return base.Channel.EndSaveSachkonto(result);
        }
        
        private System.IAsyncResult OnBeginSaveSachkonto(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TransportBox konto = ((TransportBox)(inValues[0]));
            return this.BeginSaveSachkonto(konto, callback, asyncState);
        }
        
        private object[] OnEndSaveSachkonto(System.IAsyncResult result) {
            TransportBox retVal = this.EndSaveSachkonto(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSaveSachkontoCompleted(object state) {
            if ((this.SaveSachkontoCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.SaveSachkontoCompleted(this, new SaveSachkontoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SaveSachkontoAsync(TransportBox konto) {
            this.SaveSachkontoAsync(konto, null);
        }
        
        public void SaveSachkontoAsync(TransportBox konto, object userState) {
            if ((this.onBeginSaveSachkontoDelegate == null)) {
                this.onBeginSaveSachkontoDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginSaveSachkonto);
            }
            if ((this.onEndSaveSachkontoDelegate == null)) {
                this.onEndSaveSachkontoDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndSaveSachkonto);
            }
            if ((this.onSaveSachkontoCompletedDelegate == null)) {
                this.onSaveSachkontoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveSachkontoCompleted);
            }
            base.InvokeAsync(this.onBeginSaveSachkontoDelegate, new object[] {
                        konto}, this.onEndSaveSachkontoDelegate, this.onSaveSachkontoCompletedDelegate, userState);
        }
        
        public bool DeleteSachkonto(out string message, long kontoId) {
            return base.Channel.DeleteSachkonto(out message, kontoId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginDeleteSachkonto(long kontoId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteSachkonto(kontoId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndDeleteSachkonto(out string message, System.IAsyncResult result) {
            return base.Channel.EndDeleteSachkonto(out message, result);
        }
        
        private System.IAsyncResult OnBeginDeleteSachkonto(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long kontoId = ((long)(inValues[0]));
            return this.BeginDeleteSachkonto(kontoId, callback, asyncState);
        }
        
        private object[] OnEndDeleteSachkonto(System.IAsyncResult result) {
            string message = this.GetDefaultValueForInitialization<string>();
            bool retVal = this.EndDeleteSachkonto(out message, result);
            return new object[] {
                    message,
                    retVal};
        }
        
        private void OnDeleteSachkontoCompleted(object state) {
            if ((this.DeleteSachkontoCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.DeleteSachkontoCompleted(this, new DeleteSachkontoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void DeleteSachkontoAsync(long kontoId) {
            this.DeleteSachkontoAsync(kontoId, null);
        }
        
        public void DeleteSachkontoAsync(long kontoId, object userState) {
            if ((this.onBeginDeleteSachkontoDelegate == null)) {
                this.onBeginDeleteSachkontoDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginDeleteSachkonto);
            }
            if ((this.onEndDeleteSachkontoDelegate == null)) {
                this.onEndDeleteSachkontoDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndDeleteSachkonto);
            }
            if ((this.onDeleteSachkontoCompletedDelegate == null)) {
                this.onDeleteSachkontoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteSachkontoCompleted);
            }
            base.InvokeAsync(this.onBeginDeleteSachkontoDelegate, new object[] {
                        kontoId}, this.onEndDeleteSachkontoDelegate, this.onDeleteSachkontoCompletedDelegate, userState);
        }
        
        public bool DeleteSachkonten(out string message, long[] kontoIds) {
            return base.Channel.DeleteSachkonten(out message, kontoIds);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginDeleteSachkonten(long[] kontoIds, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteSachkonten(kontoIds, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndDeleteSachkonten(out string message, System.IAsyncResult result) {
            return base.Channel.EndDeleteSachkonten(out message, result);
        }
        
        private System.IAsyncResult OnBeginDeleteSachkonten(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long[] kontoIds = ((long[])(inValues[0]));
            return this.BeginDeleteSachkonten(kontoIds, callback, asyncState);
        }
        
        private object[] OnEndDeleteSachkonten(System.IAsyncResult result) {
            string message = this.GetDefaultValueForInitialization<string>();
            bool retVal = this.EndDeleteSachkonten(out message, result);
            return new object[] {
                    message,
                    retVal};
        }
        
        private void OnDeleteSachkontenCompleted(object state) {
            if ((this.DeleteSachkontenCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.DeleteSachkontenCompleted(this, new DeleteSachkontenCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void DeleteSachkontenAsync(long[] kontoIds) {
            this.DeleteSachkontenAsync(kontoIds, null);
        }
        
        public void DeleteSachkontenAsync(long[] kontoIds, object userState) {
            if ((this.onBeginDeleteSachkontenDelegate == null)) {
                this.onBeginDeleteSachkontenDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginDeleteSachkonten);
            }
            if ((this.onEndDeleteSachkontenDelegate == null)) {
                this.onEndDeleteSachkontenDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndDeleteSachkonten);
            }
            if ((this.onDeleteSachkontenCompletedDelegate == null)) {
                this.onDeleteSachkontenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteSachkontenCompleted);
            }
            base.InvokeAsync(this.onBeginDeleteSachkontenDelegate, new object[] {
                        kontoIds}, this.onEndDeleteSachkontenDelegate, this.onDeleteSachkontenCompletedDelegate, userState);
        }
    }
}
