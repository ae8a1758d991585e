namespace Vallalia.Data.Online.WebFibu
{
    public partial class FibuServiceClient : System.ServiceModel.ClientBase<IFibuService>, IFibuService, IOnlineService {
        
        private void OnGetKostenstellengruppeCompleted(object state) {
            if ((this.GetKostenstellengruppeCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetKostenstellengruppeCompleted(this, new GetKostenstellengruppeCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetKostenstellengruppeAsync(long id) {
            this.GetKostenstellengruppeAsync(id, null);
        }

        public void GetKostenstellengruppeAsync(long id, object userState) {
            if ((this.onBeginGetKostenstellengruppeDelegate == null)) {
                this.onBeginGetKostenstellengruppeDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginGetKostenstellengruppe);
            }
            if ((this.onEndGetKostenstellengruppeDelegate == null)) {
                this.onEndGetKostenstellengruppeDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndGetKostenstellengruppe);
            }
            if ((this.onGetKostenstellengruppeCompletedDelegate == null)) {
                this.onGetKostenstellengruppeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetKostenstellengruppeCompleted);
            }
            base.InvokeAsync(this.onBeginGetKostenstellengruppeDelegate, new object[] {
                        id}, this.onEndGetKostenstellengruppeDelegate, this.onGetKostenstellengruppeCompletedDelegate, userState);
        }
        
        public TransportBox SaveKostenstellengruppe(TransportBox gruppe) {
            return base.Channel.SaveKostenstellengruppe(gruppe);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSaveKostenstellengruppe(TransportBox gruppe, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSaveKostenstellengruppe(gruppe, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndSaveKostenstellengruppe(System.IAsyncResult result) {
            return base.Channel.EndSaveKostenstellengruppe(result);
        }
        
        private System.IAsyncResult OnBeginSaveKostenstellengruppe(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TransportBox gruppe = ((TransportBox)(inValues[0]));
            return this.BeginSaveKostenstellengruppe(gruppe, callback, asyncState);
        }
        
        private object[] OnEndSaveKostenstellengruppe(System.IAsyncResult result) {
            TransportBox retVal = this.EndSaveKostenstellengruppe(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSaveKostenstellengruppeCompleted(object state) {
            if ((this.SaveKostenstellengruppeCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.SaveKostenstellengruppeCompleted(this, new SaveKostenstellengruppeCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SaveKostenstellengruppeAsync(TransportBox gruppe) {
            this.SaveKostenstellengruppeAsync(gruppe, null);
        }
        
        public void SaveKostenstellengruppeAsync(TransportBox gruppe, object userState) {
            if ((this.onBeginSaveKostenstellengruppeDelegate == null)) {
                this.onBeginSaveKostenstellengruppeDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginSaveKostenstellengruppe);
            }
            if ((this.onEndSaveKostenstellengruppeDelegate == null)) {
                this.onEndSaveKostenstellengruppeDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndSaveKostenstellengruppe);
            }
            if ((this.onSaveKostenstellengruppeCompletedDelegate == null)) {
                this.onSaveKostenstellengruppeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveKostenstellengruppeCompleted);
            }
            base.InvokeAsync(this.onBeginSaveKostenstellengruppeDelegate, new object[] {
                        gruppe}, this.onEndSaveKostenstellengruppeDelegate, this.onSaveKostenstellengruppeCompletedDelegate, userState);
        }
        
        public TransportBox GetKostenstellengruppen(long mandantId) {
            return base.Channel.GetKostenstellengruppen(mandantId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetKostenstellengruppen(long mandantId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetKostenstellengruppen(mandantId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndGetKostenstellengruppen(System.IAsyncResult result) {
            return base.Channel.EndGetKostenstellengruppen(result);
        }
        
        private System.IAsyncResult OnBeginGetKostenstellengruppen(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            return this.BeginGetKostenstellengruppen(mandantId, callback, asyncState);
        }
        
        private object[] OnEndGetKostenstellengruppen(System.IAsyncResult result) {
            TransportBox retVal = this.EndGetKostenstellengruppen(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetKostenstellengruppenCompleted(object state) {
            if ((this.GetKostenstellengruppenCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetKostenstellengruppenCompleted(this, new GetKostenstellengruppenCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetKostenstellengruppenAsync(long mandantId) {
            this.GetKostenstellengruppenAsync(mandantId, null);
        }
        
        public void GetKostenstellengruppenAsync(long mandantId, object userState) {
            if ((this.onBeginGetKostenstellengruppenDelegate == null)) {
                this.onBeginGetKostenstellengruppenDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginGetKostenstellengruppen);
            }
            if ((this.onEndGetKostenstellengruppenDelegate == null)) {
                this.onEndGetKostenstellengruppenDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndGetKostenstellengruppen);
            }
            if ((this.onGetKostenstellengruppenCompletedDelegate == null)) {
                this.onGetKostenstellengruppenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetKostenstellengruppenCompleted);
            }
            base.InvokeAsync(this.onBeginGetKostenstellengruppenDelegate, new object[] {
                        mandantId}, this.onEndGetKostenstellengruppenDelegate, this.onGetKostenstellengruppenCompletedDelegate, userState);
        }
        
        public TransportBox GetKostentraegergruppen(long mandantId) {
            return base.Channel.GetKostentraegergruppen(mandantId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetKostentraegergruppen(long mandantId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetKostentraegergruppen(mandantId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndGetKostentraegergruppen(System.IAsyncResult result) {
            return base.Channel.EndGetKostentraegergruppen(result);
        }
        
        private System.IAsyncResult OnBeginGetKostentraegergruppen(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            return this.BeginGetKostentraegergruppen(mandantId, callback, asyncState);
        }
        
        private object[] OnEndGetKostentraegergruppen(System.IAsyncResult result) {
            TransportBox retVal = this.EndGetKostentraegergruppen(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetKostentraegergruppenCompleted(object state) {
            if ((this.GetKostentraegergruppenCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetKostentraegergruppenCompleted(this, new GetKostentraegergruppenCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetKostentraegergruppenAsync(long mandantId) {
            this.GetKostentraegergruppenAsync(mandantId, null);
        }
        
        public void GetKostentraegergruppenAsync(long mandantId, object userState) {
            if ((this.onBeginGetKostentraegergruppenDelegate == null)) {
                this.onBeginGetKostentraegergruppenDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginGetKostentraegergruppen);
            }
            if ((this.onEndGetKostentraegergruppenDelegate == null)) {
                this.onEndGetKostentraegergruppenDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndGetKostentraegergruppen);
            }
            if ((this.onGetKostentraegergruppenCompletedDelegate == null)) {
                this.onGetKostentraegergruppenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetKostentraegergruppenCompleted);
            }
            base.InvokeAsync(this.onBeginGetKostentraegergruppenDelegate, new object[] {
                        mandantId}, this.onEndGetKostentraegergruppenDelegate, this.onGetKostentraegergruppenCompletedDelegate, userState);
        }
        
        public TransportBox SearchKostenstellen(long mandantId, string searchText, int maxResult, Vallalia.Rechnungswesen.KostenstelleSearchParameters parameters) {
            return base.Channel.SearchKostenstellen(mandantId, searchText, maxResult, parameters);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSearchKostenstellen(long mandantId, string searchText, int maxResult, Vallalia.Rechnungswesen.KostenstelleSearchParameters parameters, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSearchKostenstellen(mandantId, searchText, maxResult, parameters, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndSearchKostenstellen(System.IAsyncResult result) {
            return base.Channel.EndSearchKostenstellen(result);
        }
        
        private System.IAsyncResult OnBeginSearchKostenstellen(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            string searchText = ((string)(inValues[1]));
            int maxResult = ((int)(inValues[2]));
            Vallalia.Rechnungswesen.KostenstelleSearchParameters parameters = ((Vallalia.Rechnungswesen.KostenstelleSearchParameters)(inValues[3]));
            return this.BeginSearchKostenstellen(mandantId, searchText, maxResult, parameters, callback, asyncState);
        }
        
        private object[] OnEndSearchKostenstellen(System.IAsyncResult result) {
            TransportBox retVal = this.EndSearchKostenstellen(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSearchKostenstellenCompleted(object state) {
            if ((this.SearchKostenstellenCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.SearchKostenstellenCompleted(this, new SearchKostenstellenCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SearchKostenstellenAsync(long mandantId, string searchText, int maxResult, Vallalia.Rechnungswesen.KostenstelleSearchParameters parameters) {
            this.SearchKostenstellenAsync(mandantId, searchText, maxResult, parameters, null);
        }
        
        public void SearchKostenstellenAsync(long mandantId, string searchText, int maxResult, Vallalia.Rechnungswesen.KostenstelleSearchParameters parameters, object userState) {
            if ((this.onBeginSearchKostenstellenDelegate == null)) {
                this.onBeginSearchKostenstellenDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginSearchKostenstellen);
            }
            if ((this.onEndSearchKostenstellenDelegate == null)) {
                this.onEndSearchKostenstellenDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndSearchKostenstellen);
            }
            if ((this.onSearchKostenstellenCompletedDelegate == null)) {
                this.onSearchKostenstellenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSearchKostenstellenCompleted);
            }
            base.InvokeAsync(this.onBeginSearchKostenstellenDelegate, new object[] {
                        mandantId,
                        searchText,
                        maxResult,
                        parameters}, this.onEndSearchKostenstellenDelegate, this.onSearchKostenstellenCompletedDelegate, userState);
        }
        
        public TransportBox SearchKostentraeger(long mandantId, string searchText, int maxResult, Vallalia.Rechnungswesen.KostenstelleSearchParameters parameters) {
            return base.Channel.SearchKostentraeger(mandantId, searchText, maxResult, parameters);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSearchKostentraeger(long mandantId, string searchText, int maxResult, Vallalia.Rechnungswesen.KostenstelleSearchParameters parameters, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSearchKostentraeger(mandantId, searchText, maxResult, parameters, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndSearchKostentraeger(System.IAsyncResult result) {
            return base.Channel.EndSearchKostentraeger(result);
        }
        
        private System.IAsyncResult OnBeginSearchKostentraeger(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            string searchText = ((string)(inValues[1]));
            int maxResult = ((int)(inValues[2]));
            Vallalia.Rechnungswesen.KostenstelleSearchParameters parameters = ((Vallalia.Rechnungswesen.KostenstelleSearchParameters)(inValues[3]));
            return this.BeginSearchKostentraeger(mandantId, searchText, maxResult, parameters, callback, asyncState);
        }
        
        private object[] OnEndSearchKostentraeger(System.IAsyncResult result) {
            TransportBox retVal = this.EndSearchKostentraeger(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSearchKostentraegerCompleted(object state) {
            if ((this.SearchKostentraegerCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.SearchKostentraegerCompleted(this, new SearchKostentraegerCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SearchKostentraegerAsync(long mandantId, string searchText, int maxResult, Vallalia.Rechnungswesen.KostenstelleSearchParameters parameters) {
            this.SearchKostentraegerAsync(mandantId, searchText, maxResult, parameters, null);
        }
        
        public void SearchKostentraegerAsync(long mandantId, string searchText, int maxResult, Vallalia.Rechnungswesen.KostenstelleSearchParameters parameters, object userState) {
            if ((this.onBeginSearchKostentraegerDelegate == null)) {
                this.onBeginSearchKostentraegerDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginSearchKostentraeger);
            }
            if ((this.onEndSearchKostentraegerDelegate == null)) {
                this.onEndSearchKostentraegerDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndSearchKostentraeger);
            }
            if ((this.onSearchKostentraegerCompletedDelegate == null)) {
                this.onSearchKostentraegerCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSearchKostentraegerCompleted);
            }
            base.InvokeAsync(this.onBeginSearchKostentraegerDelegate, new object[] {
                        mandantId,
                        searchText,
                        maxResult,
                        parameters}, this.onEndSearchKostentraegerDelegate, this.onSearchKostentraegerCompletedDelegate, userState);
        }
        
        public TransportBox SearchKostenstellenGruppen(long mandantId, string searchText, int maxResult, Vallalia.Rechnungswesen.KostenstellenGruppeSearchParameters parameters) {
            return base.Channel.SearchKostenstellenGruppen(mandantId, searchText, maxResult, parameters);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSearchKostenstellenGruppen(long mandantId, string searchText, int maxResult, Vallalia.Rechnungswesen.KostenstellenGruppeSearchParameters parameters, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSearchKostenstellenGruppen(mandantId, searchText, maxResult, parameters, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndSearchKostenstellenGruppen(System.IAsyncResult result) {
            return base.Channel.EndSearchKostenstellenGruppen(result);
        }
        
        private System.IAsyncResult OnBeginSearchKostenstellenGruppen(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            string searchText = ((string)(inValues[1]));
            int maxResult = ((int)(inValues[2]));
            Vallalia.Rechnungswesen.KostenstellenGruppeSearchParameters parameters = ((Vallalia.Rechnungswesen.KostenstellenGruppeSearchParameters)(inValues[3]));
            return this.BeginSearchKostenstellenGruppen(mandantId, searchText, maxResult, parameters, callback, asyncState);
        }
        
        private object[] OnEndSearchKostenstellenGruppen(System.IAsyncResult result) {
            TransportBox retVal = this.EndSearchKostenstellenGruppen(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSearchKostenstellenGruppenCompleted(object state) {
            if ((this.SearchKostenstellenGruppenCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.SearchKostenstellenGruppenCompleted(this, new SearchKostenstellenGruppenCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SearchKostenstellenGruppenAsync(long mandantId, string searchText, int maxResult, Vallalia.Rechnungswesen.KostenstellenGruppeSearchParameters parameters) {
            this.SearchKostenstellenGruppenAsync(mandantId, searchText, maxResult, parameters, null);
        }
        
        public void SearchKostenstellenGruppenAsync(long mandantId, string searchText, int maxResult, Vallalia.Rechnungswesen.KostenstellenGruppeSearchParameters parameters, object userState) {
            if ((this.onBeginSearchKostenstellenGruppenDelegate == null)) {
                this.onBeginSearchKostenstellenGruppenDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginSearchKostenstellenGruppen);
            }
            if ((this.onEndSearchKostenstellenGruppenDelegate == null)) {
                this.onEndSearchKostenstellenGruppenDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndSearchKostenstellenGruppen);
            }
            if ((this.onSearchKostenstellenGruppenCompletedDelegate == null)) {
                this.onSearchKostenstellenGruppenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSearchKostenstellenGruppenCompleted);
            }
            base.InvokeAsync(this.onBeginSearchKostenstellenGruppenDelegate, new object[] {
                        mandantId,
                        searchText,
                        maxResult,
                        parameters}, this.onEndSearchKostenstellenGruppenDelegate, this.onSearchKostenstellenGruppenCompletedDelegate, userState);
        }
        
        public TransportBox SearchKostentraegerGruppen(long mandantId, string searchText, int maxResult, Vallalia.Rechnungswesen.KostenstellenGruppeSearchParameters parameters) {
            return base.Channel.SearchKostentraegerGruppen(mandantId, searchText, maxResult, parameters);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSearchKostentraegerGruppen(long mandantId, string searchText, int maxResult, Vallalia.Rechnungswesen.KostenstellenGruppeSearchParameters parameters, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSearchKostentraegerGruppen(mandantId, searchText, maxResult, parameters, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndSearchKostentraegerGruppen(System.IAsyncResult result) {
            return base.Channel.EndSearchKostentraegerGruppen(result);
        }
        
        private System.IAsyncResult OnBeginSearchKostentraegerGruppen(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            string searchText = ((string)(inValues[1]));
            int maxResult = ((int)(inValues[2]));
            Vallalia.Rechnungswesen.KostenstellenGruppeSearchParameters parameters = ((Vallalia.Rechnungswesen.KostenstellenGruppeSearchParameters)(inValues[3]));
            return this.BeginSearchKostentraegerGruppen(mandantId, searchText, maxResult, parameters, callback, asyncState);
        }
        
        private object[] OnEndSearchKostentraegerGruppen(System.IAsyncResult result) {
            TransportBox retVal = this.EndSearchKostentraegerGruppen(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSearchKostentraegerGruppenCompleted(object state) {
            if ((this.SearchKostentraegerGruppenCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.SearchKostentraegerGruppenCompleted(this, new SearchKostentraegerGruppenCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SearchKostentraegerGruppenAsync(long mandantId, string searchText, int maxResult, Vallalia.Rechnungswesen.KostenstellenGruppeSearchParameters parameters) {
            this.SearchKostentraegerGruppenAsync(mandantId, searchText, maxResult, parameters, null);
        }
        
        public void SearchKostentraegerGruppenAsync(long mandantId, string searchText, int maxResult, Vallalia.Rechnungswesen.KostenstellenGruppeSearchParameters parameters, object userState) {
            if ((this.onBeginSearchKostentraegerGruppenDelegate == null)) {
                this.onBeginSearchKostentraegerGruppenDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginSearchKostentraegerGruppen);
            }
            if ((this.onEndSearchKostentraegerGruppenDelegate == null)) {
                this.onEndSearchKostentraegerGruppenDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndSearchKostentraegerGruppen);
            }
            if ((this.onSearchKostentraegerGruppenCompletedDelegate == null)) {
                this.onSearchKostentraegerGruppenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSearchKostentraegerGruppenCompleted);
            }
            base.InvokeAsync(this.onBeginSearchKostentraegerGruppenDelegate, new object[] {
                        mandantId,
                        searchText,
                        maxResult,
                        parameters}, this.onEndSearchKostentraegerGruppenDelegate, this.onSearchKostentraegerGruppenCompletedDelegate, userState);
        }
        
        public bool DeleteKostenstellenGruppe(out string message, long id) {
            return base.Channel.DeleteKostenstellenGruppe(out message, id);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginDeleteKostenstellenGruppe(long id, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteKostenstellenGruppe(id, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndDeleteKostenstellenGruppe(out string message, System.IAsyncResult result) {
            return base.Channel.EndDeleteKostenstellenGruppe(out message, result);
        }
        
        private System.IAsyncResult OnBeginDeleteKostenstellenGruppe(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long id = ((long)(inValues[0]));
            return this.BeginDeleteKostenstellenGruppe(id, callback, asyncState);
        }
        
        private object[] OnEndDeleteKostenstellenGruppe(System.IAsyncResult result) {
            string message = this.GetDefaultValueForInitialization<string>();
            bool retVal = this.EndDeleteKostenstellenGruppe(out message, result);
            return new object[] {
                    message,
                    retVal};
        }
        
        private void OnDeleteKostenstellenGruppeCompleted(object state) {
            if ((this.DeleteKostenstellenGruppeCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.DeleteKostenstellenGruppeCompleted(this, new DeleteKostenstellenGruppeCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void DeleteKostenstellenGruppeAsync(long id) {
            this.DeleteKostenstellenGruppeAsync(id, null);
        }
        
        public void DeleteKostenstellenGruppeAsync(long id, object userState) {
            if ((this.onBeginDeleteKostenstellenGruppeDelegate == null)) {
                this.onBeginDeleteKostenstellenGruppeDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginDeleteKostenstellenGruppe);
            }
            if ((this.onEndDeleteKostenstellenGruppeDelegate == null)) {
                this.onEndDeleteKostenstellenGruppeDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndDeleteKostenstellenGruppe);
            }
            if ((this.onDeleteKostenstellenGruppeCompletedDelegate == null)) {
                this.onDeleteKostenstellenGruppeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteKostenstellenGruppeCompleted);
            }
            base.InvokeAsync(this.onBeginDeleteKostenstellenGruppeDelegate, new object[] {
                        id}, this.onEndDeleteKostenstellenGruppeDelegate, this.onDeleteKostenstellenGruppeCompletedDelegate, userState);
        }
        
        public bool HasFibuKostenstellenLizenz(long mandantId) {
            return base.Channel.HasFibuKostenstellenLizenz(mandantId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginHasFibuKostenstellenLizenz(long mandantId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginHasFibuKostenstellenLizenz(mandantId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public bool EndHasFibuKostenstellenLizenz(System.IAsyncResult result) {
            return base.Channel.EndHasFibuKostenstellenLizenz(result);
        }
        
        private System.IAsyncResult OnBeginHasFibuKostenstellenLizenz(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            return this.BeginHasFibuKostenstellenLizenz(mandantId, callback, asyncState);
        }
        
        private object[] OnEndHasFibuKostenstellenLizenz(System.IAsyncResult result) {
            bool retVal = this.EndHasFibuKostenstellenLizenz(result);
            return new object[] {
                    retVal};
        }
        
        private void OnHasFibuKostenstellenLizenzCompleted(object state) {
            if ((this.HasFibuKostenstellenLizenzCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.HasFibuKostenstellenLizenzCompleted(this, new HasFibuKostenstellenLizenzCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void HasFibuKostenstellenLizenzAsync(long mandantId) {
            this.HasFibuKostenstellenLizenzAsync(mandantId, null);
        }
        
        public void HasFibuKostenstellenLizenzAsync(long mandantId, object userState) {
            if ((this.onBeginHasFibuKostenstellenLizenzDelegate == null)) {
                this.onBeginHasFibuKostenstellenLizenzDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginHasFibuKostenstellenLizenz);
            }
            if ((this.onEndHasFibuKostenstellenLizenzDelegate == null)) {
                this.onEndHasFibuKostenstellenLizenzDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndHasFibuKostenstellenLizenz);
            }
            if ((this.onHasFibuKostenstellenLizenzCompletedDelegate == null)) {
                this.onHasFibuKostenstellenLizenzCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnHasFibuKostenstellenLizenzCompleted);
            }
            base.InvokeAsync(this.onBeginHasFibuKostenstellenLizenzDelegate, new object[] {
                        mandantId}, this.onEndHasFibuKostenstellenLizenzDelegate, this.onHasFibuKostenstellenLizenzCompletedDelegate, userState);
        }
        
        public string[] GetCulturesUsable(string[] culturesNames) {
            return base.Channel.GetCulturesUsable(culturesNames);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetCulturesUsable(string[] culturesNames, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetCulturesUsable(culturesNames, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string[] EndGetCulturesUsable(System.IAsyncResult result) {
            return base.Channel.EndGetCulturesUsable(result);
        }
        
        private System.IAsyncResult OnBeginGetCulturesUsable(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string[] culturesNames = ((string[])(inValues[0]));
            return this.BeginGetCulturesUsable(culturesNames, callback, asyncState);
        }
        
        private object[] OnEndGetCulturesUsable(System.IAsyncResult result) {
            string[] retVal = this.EndGetCulturesUsable(result);
            return new object[] {
                    retVal};
        }
    }
}
