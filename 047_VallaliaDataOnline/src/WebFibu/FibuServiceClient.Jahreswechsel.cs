namespace Vallalia.Data.Online.WebFibu {
    public partial class FibuServiceClient : System.ServiceModel.ClientBase<IFibuService>, IFibuService, IOnlineService {
        private void OnLoadFibuJahreswechselInfosCompleted(object state) {
            if ((this.LoadFibuJahreswechselInfosCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadFibuJahreswechselInfosCompleted(this, new LoadFibuJahreswechselInfosCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void LoadFibuJahreswechselInfosAsync(long wirtschaftsjahrId) {
            this.LoadFibuJahreswechselInfosAsync(wirtschaftsjahrId, null);
        }

        public void LoadFibuJahreswechselInfosAsync(long wirtschaftsjahrId, object userState) {
            if ((this.onBeginLoadFibuJahreswechselInfosDelegate == null)) {
                this.onBeginLoadFibuJahreswechselInfosDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadFibuJahreswechselInfos);
            }
            if ((this.onEndLoadFibuJahreswechselInfosDelegate == null)) {
                this.onEndLoadFibuJahreswechselInfosDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadFibuJahreswechselInfos);
            }
            if ((this.onLoadFibuJahreswechselInfosCompletedDelegate == null)) {
                this.onLoadFibuJahreswechselInfosCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadFibuJahreswechselInfosCompleted);
            }
            base.InvokeAsync(this.onBeginLoadFibuJahreswechselInfosDelegate, new object[] {
                        wirtschaftsjahrId}, this.onEndLoadFibuJahreswechselInfosDelegate, this.onLoadFibuJahreswechselInfosCompletedDelegate, userState);
        }

        public bool DoFibuJahreswechsel(out string errorText, Vallalia.Data.TransportBox settings) {
            return base.Channel.DoFibuJahreswechsel(out errorText, settings);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginDoFibuJahreswechsel(Vallalia.Data.TransportBox settings, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDoFibuJahreswechsel(settings, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndDoFibuJahreswechsel(out string errorText, System.IAsyncResult result) {
            return base.Channel.EndDoFibuJahreswechsel(out errorText, result);
        }

        private System.IAsyncResult OnBeginDoFibuJahreswechsel(object[] inValues, System.AsyncCallback callback, object asyncState) {
            Vallalia.Data.TransportBox settings = ((Vallalia.Data.TransportBox)(inValues[0]));
            return this.BeginDoFibuJahreswechsel(settings, callback, asyncState);
        }

        private object[] OnEndDoFibuJahreswechsel(System.IAsyncResult result) {
            string errorText = this.GetDefaultValueForInitialization<string>();
            bool retVal = this.EndDoFibuJahreswechsel(out errorText, result);
            return new object[] {
                    errorText,
                    retVal};
        }

        private void OnDoFibuJahreswechselCompleted(object state) {
            if ((this.DoFibuJahreswechselCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.DoFibuJahreswechselCompleted(this, new DoFibuJahreswechselCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void DoFibuJahreswechselAsync(Vallalia.Data.TransportBox settings) {
            this.DoFibuJahreswechselAsync(settings, null);
        }

        public void DoFibuJahreswechselAsync(Vallalia.Data.TransportBox settings, object userState) {
            if ((this.onBeginDoFibuJahreswechselDelegate == null)) {
                this.onBeginDoFibuJahreswechselDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginDoFibuJahreswechsel);
            }
            if ((this.onEndDoFibuJahreswechselDelegate == null)) {
                this.onEndDoFibuJahreswechselDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndDoFibuJahreswechsel);
            }
            if ((this.onDoFibuJahreswechselCompletedDelegate == null)) {
                this.onDoFibuJahreswechselCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDoFibuJahreswechselCompleted);
            }
            base.InvokeAsync(this.onBeginDoFibuJahreswechselDelegate, new object[] {
                        settings}, this.onEndDoFibuJahreswechselDelegate, this.onDoFibuJahreswechselCompletedDelegate, userState);
        }

        public void SaveFibuJahreswechselKontenSelection(long mandantId, System.DateTime stichtag, Vallalia.Data.TransportBox kontenIdSelection) {
            base.Channel.SaveFibuJahreswechselKontenSelection(mandantId, stichtag, kontenIdSelection);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSaveFibuJahreswechselKontenSelection(long mandantId, System.DateTime stichtag, Vallalia.Data.TransportBox kontenIdSelection, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSaveFibuJahreswechselKontenSelection(mandantId, stichtag, kontenIdSelection, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndSaveFibuJahreswechselKontenSelection(System.IAsyncResult result) {
            base.Channel.EndSaveFibuJahreswechselKontenSelection(result);
        }

        private System.IAsyncResult OnBeginSaveFibuJahreswechselKontenSelection(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            System.DateTime stichtag = ((System.DateTime)(inValues[1]));
            Vallalia.Data.TransportBox kontenIdSelection = ((Vallalia.Data.TransportBox)(inValues[2]));
            return this.BeginSaveFibuJahreswechselKontenSelection(mandantId, stichtag, kontenIdSelection, callback, asyncState);
        }

        private object[] OnEndSaveFibuJahreswechselKontenSelection(System.IAsyncResult result) {
            this.EndSaveFibuJahreswechselKontenSelection(result);
            return null;
        }

        private void OnSaveFibuJahreswechselKontenSelectionCompleted(object state) {
            if ((this.SaveFibuJahreswechselKontenSelectionCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.SaveFibuJahreswechselKontenSelectionCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void SaveFibuJahreswechselKontenSelectionAsync(long mandantId, System.DateTime stichtag, Vallalia.Data.TransportBox kontenIdSelection) {
            this.SaveFibuJahreswechselKontenSelectionAsync(mandantId, stichtag, kontenIdSelection, null);
        }

        public void SaveFibuJahreswechselKontenSelectionAsync(long mandantId, System.DateTime stichtag, Vallalia.Data.TransportBox kontenIdSelection, object userState) {
            if ((this.onBeginSaveFibuJahreswechselKontenSelectionDelegate == null)) {
                this.onBeginSaveFibuJahreswechselKontenSelectionDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginSaveFibuJahreswechselKontenSelection);
            }
            if ((this.onEndSaveFibuJahreswechselKontenSelectionDelegate == null)) {
                this.onEndSaveFibuJahreswechselKontenSelectionDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndSaveFibuJahreswechselKontenSelection);
            }
            if ((this.onSaveFibuJahreswechselKontenSelectionCompletedDelegate == null)) {
                this.onSaveFibuJahreswechselKontenSelectionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveFibuJahreswechselKontenSelectionCompleted);
            }
            base.InvokeAsync(this.onBeginSaveFibuJahreswechselKontenSelectionDelegate, new object[] {
                        mandantId,
                        stichtag,
                        kontenIdSelection}, this.onEndSaveFibuJahreswechselKontenSelectionDelegate, this.onSaveFibuJahreswechselKontenSelectionCompletedDelegate, userState);
        }

        public Vallalia.Data.TransportBox LoadVorlagenMandant(long mandantId, Vallalia.ReweVorlagenTypen typ, bool loadDokBase) {
            return base.Channel.LoadVorlagenMandant(mandantId, typ, loadDokBase);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadVorlagenMandant(long mandantId, Vallalia.ReweVorlagenTypen typ, bool loadDokBase, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadVorlagenMandant(mandantId, typ, loadDokBase, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Data.TransportBox EndLoadVorlagenMandant(System.IAsyncResult result) {
            return base.Channel.EndLoadVorlagenMandant(result);
        }

        private System.IAsyncResult OnBeginLoadVorlagenMandant(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            Vallalia.ReweVorlagenTypen typ = ((Vallalia.ReweVorlagenTypen)(inValues[1]));
            bool loadDokBase = ((bool)(inValues[2]));
            return this.BeginLoadVorlagenMandant(mandantId, typ, loadDokBase, callback, asyncState);
        }

        private object[] OnEndLoadVorlagenMandant(System.IAsyncResult result) {
            Vallalia.Data.TransportBox retVal = this.EndLoadVorlagenMandant(result);
            return new object[] {
                    retVal};
        }

        private void OnLoadVorlagenMandantCompleted(object state) {
            if ((this.LoadVorlagenMandantCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadVorlagenMandantCompleted(this, new LoadVorlagenMandantCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void LoadVorlagenMandantAsync(long mandantId, Vallalia.ReweVorlagenTypen typ, bool loadDokBase) {
            this.LoadVorlagenMandantAsync(mandantId, typ, loadDokBase, null);
        }

        public void LoadVorlagenMandantAsync(long mandantId, Vallalia.ReweVorlagenTypen typ, bool loadDokBase, object userState) {
            if ((this.onBeginLoadVorlagenMandantDelegate == null)) {
                this.onBeginLoadVorlagenMandantDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadVorlagenMandant);
            }
            if ((this.onEndLoadVorlagenMandantDelegate == null)) {
                this.onEndLoadVorlagenMandantDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadVorlagenMandant);
            }
            if ((this.onLoadVorlagenMandantCompletedDelegate == null)) {
                this.onLoadVorlagenMandantCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadVorlagenMandantCompleted);
            }
            base.InvokeAsync(this.onBeginLoadVorlagenMandantDelegate, new object[] {
                        mandantId,
                        typ,
                        loadDokBase}, this.onEndLoadVorlagenMandantDelegate, this.onLoadVorlagenMandantCompletedDelegate, userState);
        }

        public Vallalia.Data.TransportBox LoadVorlagenArchiv(Vallalia.ArchivKennzeichnen archiv, Vallalia.ReweVorlagenTypen typ, bool loadDokBase) {
            return base.Channel.LoadVorlagenArchiv(archiv, typ, loadDokBase);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadVorlagenArchiv(Vallalia.ArchivKennzeichnen archiv, Vallalia.ReweVorlagenTypen typ, bool loadDokBase, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadVorlagenArchiv(archiv, typ, loadDokBase, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Data.TransportBox EndLoadVorlagenArchiv(System.IAsyncResult result) {
            return base.Channel.EndLoadVorlagenArchiv(result);
        }

        private System.IAsyncResult OnBeginLoadVorlagenArchiv(object[] inValues, System.AsyncCallback callback, object asyncState) {
            Vallalia.ArchivKennzeichnen archiv = ((Vallalia.ArchivKennzeichnen)(inValues[0]));
            Vallalia.ReweVorlagenTypen typ = ((Vallalia.ReweVorlagenTypen)(inValues[1]));
            bool loadDokBase = ((bool)(inValues[2]));
            return this.BeginLoadVorlagenArchiv(archiv, typ, loadDokBase, callback, asyncState);
        }

        private object[] OnEndLoadVorlagenArchiv(System.IAsyncResult result) {
            Vallalia.Data.TransportBox retVal = this.EndLoadVorlagenArchiv(result);
            return new object[] {
                    retVal};
        }

        private void OnLoadVorlagenArchivCompleted(object state) {
            if ((this.LoadVorlagenArchivCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadVorlagenArchivCompleted(this, new LoadVorlagenArchivCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void LoadVorlagenArchivAsync(Vallalia.ArchivKennzeichnen archiv, Vallalia.ReweVorlagenTypen typ, bool loadDokBase) {
            this.LoadVorlagenArchivAsync(archiv, typ, loadDokBase, null);
        }

        public void LoadVorlagenArchivAsync(Vallalia.ArchivKennzeichnen archiv, Vallalia.ReweVorlagenTypen typ, bool loadDokBase, object userState) {
            if ((this.onBeginLoadVorlagenArchivDelegate == null)) {
                this.onBeginLoadVorlagenArchivDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadVorlagenArchiv);
            }
            if ((this.onEndLoadVorlagenArchivDelegate == null)) {
                this.onEndLoadVorlagenArchivDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadVorlagenArchiv);
            }
            if ((this.onLoadVorlagenArchivCompletedDelegate == null)) {
                this.onLoadVorlagenArchivCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadVorlagenArchivCompleted);
            }
            base.InvokeAsync(this.onBeginLoadVorlagenArchivDelegate, new object[] {
                        archiv,
                        typ,
                        loadDokBase}, this.onEndLoadVorlagenArchivDelegate, this.onLoadVorlagenArchivCompletedDelegate, userState);
        }

        public Vallalia.Data.TransportBox LoadMaskeSettings(long mandantId) {
            return base.Channel.LoadMaskeSettings(mandantId);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadMaskeSettings(long mandantId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadMaskeSettings(mandantId, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Data.TransportBox EndLoadMaskeSettings(System.IAsyncResult result) {
            return base.Channel.EndLoadMaskeSettings(result);
        }

        private System.IAsyncResult OnBeginLoadMaskeSettings(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            return this.BeginLoadMaskeSettings(mandantId, callback, asyncState);
        }

        private object[] OnEndLoadMaskeSettings(System.IAsyncResult result) {
            Vallalia.Data.TransportBox retVal = this.EndLoadMaskeSettings(result);
            return new object[] {
                    retVal};
        }

        private void OnLoadMaskeSettingsCompleted(object state) {
            if ((this.LoadMaskeSettingsCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadMaskeSettingsCompleted(this, new LoadMaskeSettingsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void LoadMaskeSettingsAsync(long mandantId) {
            this.LoadMaskeSettingsAsync(mandantId, null);
        }

        public void LoadMaskeSettingsAsync(long mandantId, object userState) {
            if ((this.onBeginLoadMaskeSettingsDelegate == null)) {
                this.onBeginLoadMaskeSettingsDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadMaskeSettings);
            }
            if ((this.onEndLoadMaskeSettingsDelegate == null)) {
                this.onEndLoadMaskeSettingsDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadMaskeSettings);
            }
            if ((this.onLoadMaskeSettingsCompletedDelegate == null)) {
                this.onLoadMaskeSettingsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadMaskeSettingsCompleted);
            }
            base.InvokeAsync(this.onBeginLoadMaskeSettingsDelegate, new object[] {
                        mandantId}, this.onEndLoadMaskeSettingsDelegate, this.onLoadMaskeSettingsCompletedDelegate, userState);
        }

        public void SaveMaskeSettings(Vallalia.Data.TransportBox settings) {
            base.Channel.SaveMaskeSettings(settings);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSaveMaskeSettings(Vallalia.Data.TransportBox settings, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSaveMaskeSettings(settings, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndSaveMaskeSettings(System.IAsyncResult result) {
            base.Channel.EndSaveMaskeSettings(result);
        }

        private System.IAsyncResult OnBeginSaveMaskeSettings(object[] inValues, System.AsyncCallback callback, object asyncState) {
            Vallalia.Data.TransportBox settings = ((Vallalia.Data.TransportBox)(inValues[0]));
            return this.BeginSaveMaskeSettings(settings, callback, asyncState);
        }

        private object[] OnEndSaveMaskeSettings(System.IAsyncResult result) {
            this.EndSaveMaskeSettings(result);
            return null;
        }

        private void OnSaveMaskeSettingsCompleted(object state) {
            if ((this.SaveMaskeSettingsCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.SaveMaskeSettingsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        public void SaveMaskeSettingsAsync(Vallalia.Data.TransportBox settings) {
            this.SaveMaskeSettingsAsync(settings, null);
        }

        public void SaveMaskeSettingsAsync(Vallalia.Data.TransportBox settings, object userState) {
            if ((this.onBeginSaveMaskeSettingsDelegate == null)) {
                this.onBeginSaveMaskeSettingsDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginSaveMaskeSettings);
            }
            if ((this.onEndSaveMaskeSettingsDelegate == null)) {
                this.onEndSaveMaskeSettingsDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndSaveMaskeSettings);
            }
            if ((this.onSaveMaskeSettingsCompletedDelegate == null)) {
                this.onSaveMaskeSettingsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveMaskeSettingsCompleted);
            }
            base.InvokeAsync(this.onBeginSaveMaskeSettingsDelegate, new object[] {
                        settings}, this.onEndSaveMaskeSettingsDelegate, this.onSaveMaskeSettingsCompletedDelegate, userState);
        }

        public Vallalia.Data.TransportBox LoadMandantenDict(long[] mandantIds) {
            return base.Channel.LoadMandantenDict(mandantIds);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadMandantenDict(long[] mandantIds, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadMandantenDict(mandantIds, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Data.TransportBox EndLoadMandantenDict(System.IAsyncResult result) {
            return base.Channel.EndLoadMandantenDict(result);
        }

        private System.IAsyncResult OnBeginLoadMandantenDict(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long[] mandantIds = ((long[])(inValues[0]));
            return this.BeginLoadMandantenDict(mandantIds, callback, asyncState);
        }

        private object[] OnEndLoadMandantenDict(System.IAsyncResult result) {
            Vallalia.Data.TransportBox retVal = this.EndLoadMandantenDict(result);
            return new object[] {
                    retVal};
        }

        private void OnLoadMandantenDictCompleted(object state) {
            if ((this.LoadMandantenDictCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadMandantenDictCompleted(this, new LoadMandantenDictCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void LoadMandantenDictAsync(long[] mandantIds) {
            this.LoadMandantenDictAsync(mandantIds, null);
        }

        public void LoadMandantenDictAsync(long[] mandantIds, object userState) {
            if ((this.onBeginLoadMandantenDictDelegate == null)) {
                this.onBeginLoadMandantenDictDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadMandantenDict);
            }
            if ((this.onEndLoadMandantenDictDelegate == null)) {
                this.onEndLoadMandantenDictDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadMandantenDict);
            }
            if ((this.onLoadMandantenDictCompletedDelegate == null)) {
                this.onLoadMandantenDictCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadMandantenDictCompleted);
            }
            base.InvokeAsync(this.onBeginLoadMandantenDictDelegate, new object[] {
                        mandantIds}, this.onEndLoadMandantenDictDelegate, this.onLoadMandantenDictCompletedDelegate, userState);
        }

        public Vallalia.Data.TransportBox LoadMandantWirtschaftsjahre(long mandantId) {
            return base.Channel.LoadMandantWirtschaftsjahre(mandantId);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadMandantWirtschaftsjahre(long mandantId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadMandantWirtschaftsjahre(mandantId, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public Vallalia.Data.TransportBox EndLoadMandantWirtschaftsjahre(System.IAsyncResult result) {
            return base.Channel.EndLoadMandantWirtschaftsjahre(result);
        }

        private System.IAsyncResult OnBeginLoadMandantWirtschaftsjahre(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            return this.BeginLoadMandantWirtschaftsjahre(mandantId, callback, asyncState);
        }

        private object[] OnEndLoadMandantWirtschaftsjahre(System.IAsyncResult result) {
            Vallalia.Data.TransportBox retVal = this.EndLoadMandantWirtschaftsjahre(result);
            return new object[] {
                    retVal};
        }

        private void OnLoadMandantWirtschaftsjahreCompleted(object state) {
            if ((this.LoadMandantWirtschaftsjahreCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadMandantWirtschaftsjahreCompleted(this, new LoadMandantWirtschaftsjahreCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void LoadMandantWirtschaftsjahreAsync(long mandantId) {
            this.LoadMandantWirtschaftsjahreAsync(mandantId, null);
        }

        public void LoadMandantWirtschaftsjahreAsync(long mandantId, object userState) {
            if ((this.onBeginLoadMandantWirtschaftsjahreDelegate == null)) {
                this.onBeginLoadMandantWirtschaftsjahreDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadMandantWirtschaftsjahre);
            }
            if ((this.onEndLoadMandantWirtschaftsjahreDelegate == null)) {
                this.onEndLoadMandantWirtschaftsjahreDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadMandantWirtschaftsjahre);
            }
            if ((this.onLoadMandantWirtschaftsjahreCompletedDelegate == null)) {
                this.onLoadMandantWirtschaftsjahreCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadMandantWirtschaftsjahreCompleted);
            }
            base.InvokeAsync(this.onBeginLoadMandantWirtschaftsjahreDelegate, new object[] {
                        mandantId}, this.onEndLoadMandantWirtschaftsjahreDelegate, this.onLoadMandantWirtschaftsjahreCompletedDelegate, userState);
        }

        public System.IO.Stream LoadMandantAndWirtschaftsjahr(long mandantId) {
            return base.Channel.LoadMandantAndWirtschaftsjahr(mandantId);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadMandantAndWirtschaftsjahr(long mandantId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadMandantAndWirtschaftsjahr(mandantId, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IO.Stream EndLoadMandantAndWirtschaftsjahr(System.IAsyncResult result) {
            return base.Channel.EndLoadMandantAndWirtschaftsjahr(result);
        }

        private System.IAsyncResult OnBeginLoadMandantAndWirtschaftsjahr(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            return this.BeginLoadMandantAndWirtschaftsjahr(mandantId, callback, asyncState);
        }

        private object[] OnEndLoadMandantAndWirtschaftsjahr(System.IAsyncResult result) {
            System.IO.Stream retVal = this.EndLoadMandantAndWirtschaftsjahr(result);
            return new object[] {
                    retVal};
        }

        private void OnLoadMandantAndWirtschaftsjahrCompleted(object state) {
            if ((this.LoadMandantAndWirtschaftsjahrCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LoadMandantAndWirtschaftsjahrCompleted(this, new LoadMandantAndWirtschaftsjahrCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void LoadMandantAndWirtschaftsjahrAsync(long mandantId) {
            this.LoadMandantAndWirtschaftsjahrAsync(mandantId, null);
        }

        public void LoadMandantAndWirtschaftsjahrAsync(long mandantId, object userState) {
            if ((this.onBeginLoadMandantAndWirtschaftsjahrDelegate == null)) {
                this.onBeginLoadMandantAndWirtschaftsjahrDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLoadMandantAndWirtschaftsjahr);
            }
            if ((this.onEndLoadMandantAndWirtschaftsjahrDelegate == null)) {
                this.onEndLoadMandantAndWirtschaftsjahrDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLoadMandantAndWirtschaftsjahr);
            }
            if ((this.onLoadMandantAndWirtschaftsjahrCompletedDelegate == null)) {
                this.onLoadMandantAndWirtschaftsjahrCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoadMandantAndWirtschaftsjahrCompleted);
            }
            base.InvokeAsync(this.onBeginLoadMandantAndWirtschaftsjahrDelegate, new object[] {
                        mandantId}, this.onEndLoadMandantAndWirtschaftsjahrDelegate, this.onLoadMandantAndWirtschaftsjahrCompletedDelegate, userState);
        }

        public System.IO.Stream LoadMandantKostenstellenTraegerNrBez(long mandantId) {
            return base.Channel.LoadMandantKostenstellenTraegerNrBez(mandantId);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLoadMandantKostenstellenTraegerNrBez(long mandantId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoadMandantKostenstellenTraegerNrBez(mandantId, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IO.Stream EndLoadMandantKostenstellenTraegerNrBez(System.IAsyncResult result) {
            return base.Channel.EndLoadMandantKostenstellenTraegerNrBez(result);
        }

        private System.IAsyncResult OnBeginLoadMandantKostenstellenTraegerNrBez(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            return this.BeginLoadMandantKostenstellenTraegerNrBez(mandantId, callback, asyncState);
        }

        private object[] OnEndLoadMandantKostenstellenTraegerNrBez(System.IAsyncResult result) {
            System.IO.Stream retVal = this.EndLoadMandantKostenstellenTraegerNrBez(result);
            return new object[] {
                    retVal};
        }
    }
}
