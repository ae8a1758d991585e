namespace Vallalia.Data.Online.WebFibu {
    
    
    public partial class FibuServiceClient : System.ServiceModel.ClientBase<IFibuService>, IFibuService, IOnlineService {
        
        public void SearchKostentraeger1Async(long wirtschaftsjahrid, System.DateTime stichtag, string searchText, int maxResults, object userState) {
            if ((this.onBeginSearchKostentraeger1Delegate == null)) {
                this.onBeginSearchKostentraeger1Delegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginSearchKostentraeger1);
            }
            if ((this.onEndSearchKostentraeger1Delegate == null)) {
                this.onEndSearchKostentraeger1Delegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndSearchKostentraeger1);
            }
            if ((this.onSearchKostentraeger1CompletedDelegate == null)) {
                this.onSearchKostentraeger1CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSearchKostentraeger1Completed);
            }
            this.InvokeAsync(this.onBeginSearchKostentraeger1Delegate, new object[] {
                        wirtschaftsjahrid,
                        stichtag,
                        searchText,
                        maxResults}, this.onEndSearchKostentraeger1Delegate, this.onSearchKostentraeger1CompletedDelegate, userState);
        }
        
        public TransportBox SearchKostentraeger2(long wirtschaftsjahrid, System.DateTime stichtag, long id) {
            return base.Channel.SearchKostentraeger2(wirtschaftsjahrid, stichtag, id);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSearchKostentraeger2(long wirtschaftsjahrid, System.DateTime stichtag, long id, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSearchKostentraeger2(wirtschaftsjahrid, stichtag, id, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndSearchKostentraeger2(System.IAsyncResult result) {
            return base.Channel.EndSearchKostentraeger2(result);
        }
        
        private System.IAsyncResult OnBeginSearchKostentraeger2(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long wirtschaftsjahrid = ((long)(inValues[0]));
            System.DateTime stichtag = ((System.DateTime)(inValues[1]));
            long id = ((long)(inValues[2]));
            return this.BeginSearchKostentraeger2(wirtschaftsjahrid, stichtag, id, callback, asyncState);
        }
        
        private object[] OnEndSearchKostentraeger2(System.IAsyncResult result) {
            TransportBox retVal = this.EndSearchKostentraeger2(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSearchKostentraeger2Completed(object state) {
            if ((this.SearchKostentraeger2Completed != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.SearchKostentraeger2Completed(this, new SearchKostentraeger2CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SearchKostentraeger2Async(long wirtschaftsjahrid, System.DateTime stichtag, long id) {
            this.SearchKostentraeger2Async(wirtschaftsjahrid, stichtag, id, null);
        }
        
        public void SearchKostentraeger2Async(long wirtschaftsjahrid, System.DateTime stichtag, long id, object userState) {
            if ((this.onBeginSearchKostentraeger2Delegate == null)) {
                this.onBeginSearchKostentraeger2Delegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginSearchKostentraeger2);
            }
            if ((this.onEndSearchKostentraeger2Delegate == null)) {
                this.onEndSearchKostentraeger2Delegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndSearchKostentraeger2);
            }
            if ((this.onSearchKostentraeger2CompletedDelegate == null)) {
                this.onSearchKostentraeger2CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSearchKostentraeger2Completed);
            }
            this.InvokeAsync(this.onBeginSearchKostentraeger2Delegate, new object[] {
                        wirtschaftsjahrid,
                        stichtag,
                        id}, this.onEndSearchKostentraeger2Delegate, this.onSearchKostentraeger2CompletedDelegate, userState);
        }
        
        public TransportBox SearchKostentraeger3(long wirtschaftsjahrid, System.DateTime stichtag, string uniqueNameOrId) {
            return base.Channel.SearchKostentraeger3(wirtschaftsjahrid, stichtag, uniqueNameOrId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSearchKostentraeger3(long wirtschaftsjahrid, System.DateTime stichtag, string uniqueNameOrId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSearchKostentraeger3(wirtschaftsjahrid, stichtag, uniqueNameOrId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndSearchKostentraeger3(System.IAsyncResult result) {
            return base.Channel.EndSearchKostentraeger3(result);
        }
        
        private System.IAsyncResult OnBeginSearchKostentraeger3(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long wirtschaftsjahrid = ((long)(inValues[0]));
            System.DateTime stichtag = ((System.DateTime)(inValues[1]));
            string uniqueNameOrId = ((string)(inValues[2]));
            return this.BeginSearchKostentraeger3(wirtschaftsjahrid, stichtag, uniqueNameOrId, callback, asyncState);
        }
        
        private object[] OnEndSearchKostentraeger3(System.IAsyncResult result) {
            TransportBox retVal = this.EndSearchKostentraeger3(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSearchKostentraeger3Completed(object state) {
            if ((this.SearchKostentraeger3Completed != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.SearchKostentraeger3Completed(this, new SearchKostentraeger3CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SearchKostentraeger3Async(long wirtschaftsjahrid, System.DateTime stichtag, string uniqueNameOrId) {
            this.SearchKostentraeger3Async(wirtschaftsjahrid, stichtag, uniqueNameOrId, null);
        }
        
        public void SearchKostentraeger3Async(long wirtschaftsjahrid, System.DateTime stichtag, string uniqueNameOrId, object userState) {
            if ((this.onBeginSearchKostentraeger3Delegate == null)) {
                this.onBeginSearchKostentraeger3Delegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginSearchKostentraeger3);
            }
            if ((this.onEndSearchKostentraeger3Delegate == null)) {
                this.onEndSearchKostentraeger3Delegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndSearchKostentraeger3);
            }
            if ((this.onSearchKostentraeger3CompletedDelegate == null)) {
                this.onSearchKostentraeger3CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSearchKostentraeger3Completed);
            }
            this.InvokeAsync(this.onBeginSearchKostentraeger3Delegate, new object[] {
                        wirtschaftsjahrid,
                        stichtag,
                        uniqueNameOrId}, this.onEndSearchKostentraeger3Delegate, this.onSearchKostentraeger3CompletedDelegate, userState);
        }
        
        public TransportBox SearchKostenstelle1(long wirtschaftsjahrid, System.DateTime stichtag, string searchText, int maxResults) {
            return base.Channel.SearchKostenstelle1(wirtschaftsjahrid, stichtag, searchText, maxResults);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSearchKostenstelle1(long wirtschaftsjahrid, System.DateTime stichtag, string searchText, int maxResults, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSearchKostenstelle1(wirtschaftsjahrid, stichtag, searchText, maxResults, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndSearchKostenstelle1(System.IAsyncResult result) {
            return base.Channel.EndSearchKostenstelle1(result);
        }
        
        private System.IAsyncResult OnBeginSearchKostenstelle1(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long wirtschaftsjahrid = ((long)(inValues[0]));
            System.DateTime stichtag = ((System.DateTime)(inValues[1]));
            string searchText = ((string)(inValues[2]));
            int maxResults = ((int)(inValues[3]));
            return this.BeginSearchKostenstelle1(wirtschaftsjahrid, stichtag, searchText, maxResults, callback, asyncState);
        }
        
        private object[] OnEndSearchKostenstelle1(System.IAsyncResult result) {
            TransportBox retVal = this.EndSearchKostenstelle1(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSearchKostenstelle1Completed(object state) {
            if ((this.SearchKostenstelle1Completed != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.SearchKostenstelle1Completed(this, new SearchKostenstelle1CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SearchKostenstelle1Async(long wirtschaftsjahrid, System.DateTime stichtag, string searchText, int maxResults) {
            this.SearchKostenstelle1Async(wirtschaftsjahrid, stichtag, searchText, maxResults, null);
        }
        
        public void SearchKostenstelle1Async(long wirtschaftsjahrid, System.DateTime stichtag, string searchText, int maxResults, object userState) {
            if ((this.onBeginSearchKostenstelle1Delegate == null)) {
                this.onBeginSearchKostenstelle1Delegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginSearchKostenstelle1);
            }
            if ((this.onEndSearchKostenstelle1Delegate == null)) {
                this.onEndSearchKostenstelle1Delegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndSearchKostenstelle1);
            }
            if ((this.onSearchKostenstelle1CompletedDelegate == null)) {
                this.onSearchKostenstelle1CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSearchKostenstelle1Completed);
            }
            this.InvokeAsync(this.onBeginSearchKostenstelle1Delegate, new object[] {
                        wirtschaftsjahrid,
                        stichtag,
                        searchText,
                        maxResults}, this.onEndSearchKostenstelle1Delegate, this.onSearchKostenstelle1CompletedDelegate, userState);
        }
        
        public TransportBox SearchKostenstelle2(long wirtschaftsjahrid, System.DateTime stichtag, long id) {
            return base.Channel.SearchKostenstelle2(wirtschaftsjahrid, stichtag, id);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSearchKostenstelle2(long wirtschaftsjahrid, System.DateTime stichtag, long id, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSearchKostenstelle2(wirtschaftsjahrid, stichtag, id, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndSearchKostenstelle2(System.IAsyncResult result) {
            return base.Channel.EndSearchKostenstelle2(result);
        }
        
        private System.IAsyncResult OnBeginSearchKostenstelle2(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long wirtschaftsjahrid = ((long)(inValues[0]));
            System.DateTime stichtag = ((System.DateTime)(inValues[1]));
            long id = ((long)(inValues[2]));
            return this.BeginSearchKostenstelle2(wirtschaftsjahrid, stichtag, id, callback, asyncState);
        }
        
        private object[] OnEndSearchKostenstelle2(System.IAsyncResult result) {
            TransportBox retVal = this.EndSearchKostenstelle2(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSearchKostenstelle2Completed(object state) {
            if ((this.SearchKostenstelle2Completed != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.SearchKostenstelle2Completed(this, new SearchKostenstelle2CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SearchKostenstelle2Async(long wirtschaftsjahrid, System.DateTime stichtag, long id) {
            this.SearchKostenstelle2Async(wirtschaftsjahrid, stichtag, id, null);
        }
        
        public void SearchKostenstelle2Async(long wirtschaftsjahrid, System.DateTime stichtag, long id, object userState) {
            if ((this.onBeginSearchKostenstelle2Delegate == null)) {
                this.onBeginSearchKostenstelle2Delegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginSearchKostenstelle2);
            }
            if ((this.onEndSearchKostenstelle2Delegate == null)) {
                this.onEndSearchKostenstelle2Delegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndSearchKostenstelle2);
            }
            if ((this.onSearchKostenstelle2CompletedDelegate == null)) {
                this.onSearchKostenstelle2CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSearchKostenstelle2Completed);
            }
            this.InvokeAsync(this.onBeginSearchKostenstelle2Delegate, new object[] {
                        wirtschaftsjahrid,
                        stichtag,
                        id}, this.onEndSearchKostenstelle2Delegate, this.onSearchKostenstelle2CompletedDelegate, userState);
        }
        
        public TransportBox SearchKostenstelle3(long wirtschaftsjahrid, System.DateTime stichtag, string uniqueNameOrId) {
            return base.Channel.SearchKostenstelle3(wirtschaftsjahrid, stichtag, uniqueNameOrId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSearchKostenstelle3(long wirtschaftsjahrid, System.DateTime stichtag, string uniqueNameOrId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSearchKostenstelle3(wirtschaftsjahrid, stichtag, uniqueNameOrId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndSearchKostenstelle3(System.IAsyncResult result) {
            return base.Channel.EndSearchKostenstelle3(result);
        }
        
        private System.IAsyncResult OnBeginSearchKostenstelle3(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long wirtschaftsjahrid = ((long)(inValues[0]));
            System.DateTime stichtag = ((System.DateTime)(inValues[1]));
            string uniqueNameOrId = ((string)(inValues[2]));
            return this.BeginSearchKostenstelle3(wirtschaftsjahrid, stichtag, uniqueNameOrId, callback, asyncState);
        }
        
        private object[] OnEndSearchKostenstelle3(System.IAsyncResult result) {
            TransportBox retVal = this.EndSearchKostenstelle3(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSearchKostenstelle3Completed(object state) {
            if ((this.SearchKostenstelle3Completed != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.SearchKostenstelle3Completed(this, new SearchKostenstelle3CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SearchKostenstelle3Async(long wirtschaftsjahrid, System.DateTime stichtag, string uniqueNameOrId) {
            this.SearchKostenstelle3Async(wirtschaftsjahrid, stichtag, uniqueNameOrId, null);
        }
        
        public void SearchKostenstelle3Async(long wirtschaftsjahrid, System.DateTime stichtag, string uniqueNameOrId, object userState) {
            if ((this.onBeginSearchKostenstelle3Delegate == null)) {
                this.onBeginSearchKostenstelle3Delegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginSearchKostenstelle3);
            }
            if ((this.onEndSearchKostenstelle3Delegate == null)) {
                this.onEndSearchKostenstelle3Delegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndSearchKostenstelle3);
            }
            if ((this.onSearchKostenstelle3CompletedDelegate == null)) {
                this.onSearchKostenstelle3CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSearchKostenstelle3Completed);
            }
            this.InvokeAsync(this.onBeginSearchKostenstelle3Delegate, new object[] {
                        wirtschaftsjahrid,
                        stichtag,
                        uniqueNameOrId}, this.onEndSearchKostenstelle3Delegate, this.onSearchKostenstelle3CompletedDelegate, userState);
        }
        
        public TransportBox SearchSteuerschluessel1(long wirtschaftsjahrid, System.DateTime stichtag, string searchText, int maxResults) {
            return base.Channel.SearchSteuerschluessel1(wirtschaftsjahrid, stichtag, searchText, maxResults);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSearchSteuerschluessel1(long wirtschaftsjahrid, System.DateTime stichtag, string searchText, int maxResults, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSearchSteuerschluessel1(wirtschaftsjahrid, stichtag, searchText, maxResults, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndSearchSteuerschluessel1(System.IAsyncResult result) {
            return base.Channel.EndSearchSteuerschluessel1(result);
        }
        
        private System.IAsyncResult OnBeginSearchSteuerschluessel1(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long wirtschaftsjahrid = ((long)(inValues[0]));
            System.DateTime stichtag = ((System.DateTime)(inValues[1]));
            string searchText = ((string)(inValues[2]));
            int maxResults = ((int)(inValues[3]));
            return this.BeginSearchSteuerschluessel1(wirtschaftsjahrid, stichtag, searchText, maxResults, callback, asyncState);
        }
        
        private object[] OnEndSearchSteuerschluessel1(System.IAsyncResult result) {
            TransportBox retVal = this.EndSearchSteuerschluessel1(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSearchSteuerschluessel1Completed(object state) {
            if ((this.SearchSteuerschluessel1Completed != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.SearchSteuerschluessel1Completed(this, new SearchSteuerschluessel1CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SearchSteuerschluessel1Async(long wirtschaftsjahrid, System.DateTime stichtag, string searchText, int maxResults) {
            this.SearchSteuerschluessel1Async(wirtschaftsjahrid, stichtag, searchText, maxResults, null);
        }
        
        public void SearchSteuerschluessel1Async(long wirtschaftsjahrid, System.DateTime stichtag, string searchText, int maxResults, object userState) {
            if ((this.onBeginSearchSteuerschluessel1Delegate == null)) {
                this.onBeginSearchSteuerschluessel1Delegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginSearchSteuerschluessel1);
            }
            if ((this.onEndSearchSteuerschluessel1Delegate == null)) {
                this.onEndSearchSteuerschluessel1Delegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndSearchSteuerschluessel1);
            }
            if ((this.onSearchSteuerschluessel1CompletedDelegate == null)) {
                this.onSearchSteuerschluessel1CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSearchSteuerschluessel1Completed);
            }
            this.InvokeAsync(this.onBeginSearchSteuerschluessel1Delegate, new object[] {
                        wirtschaftsjahrid,
                        stichtag,
                        searchText,
                        maxResults}, this.onEndSearchSteuerschluessel1Delegate, this.onSearchSteuerschluessel1CompletedDelegate, userState);
        }
        
        public TransportBox SearchSteuerschluessel2(long wirtschaftsjahrid, System.DateTime stichtag, long id) {
            return base.Channel.SearchSteuerschluessel2(wirtschaftsjahrid, stichtag, id);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSearchSteuerschluessel2(long wirtschaftsjahrid, System.DateTime stichtag, long id, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSearchSteuerschluessel2(wirtschaftsjahrid, stichtag, id, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndSearchSteuerschluessel2(System.IAsyncResult result) {
            return base.Channel.EndSearchSteuerschluessel2(result);
        }
        
        private System.IAsyncResult OnBeginSearchSteuerschluessel2(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long wirtschaftsjahrid = ((long)(inValues[0]));
            System.DateTime stichtag = ((System.DateTime)(inValues[1]));
            long id = ((long)(inValues[2]));
            return this.BeginSearchSteuerschluessel2(wirtschaftsjahrid, stichtag, id, callback, asyncState);
        }
        
        private object[] OnEndSearchSteuerschluessel2(System.IAsyncResult result) {
            TransportBox retVal = this.EndSearchSteuerschluessel2(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSearchSteuerschluessel2Completed(object state) {
            if ((this.SearchSteuerschluessel2Completed != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.SearchSteuerschluessel2Completed(this, new SearchSteuerschluessel2CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SearchSteuerschluessel2Async(long wirtschaftsjahrid, System.DateTime stichtag, long id) {
            this.SearchSteuerschluessel2Async(wirtschaftsjahrid, stichtag, id, null);
        }
        
        public void SearchSteuerschluessel2Async(long wirtschaftsjahrid, System.DateTime stichtag, long id, object userState) {
            if ((this.onBeginSearchSteuerschluessel2Delegate == null)) {
                this.onBeginSearchSteuerschluessel2Delegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginSearchSteuerschluessel2);
            }
            if ((this.onEndSearchSteuerschluessel2Delegate == null)) {
                this.onEndSearchSteuerschluessel2Delegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndSearchSteuerschluessel2);
            }
            if ((this.onSearchSteuerschluessel2CompletedDelegate == null)) {
                this.onSearchSteuerschluessel2CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSearchSteuerschluessel2Completed);
            }
            this.InvokeAsync(this.onBeginSearchSteuerschluessel2Delegate, new object[] {
                        wirtschaftsjahrid,
                        stichtag,
                        id}, this.onEndSearchSteuerschluessel2Delegate, this.onSearchSteuerschluessel2CompletedDelegate, userState);
        }
        
        public TransportBox SearchSteuerschluessel3(long wirtschaftsjahrid, System.DateTime stichtag, string uniqueNameOrId) {
            return base.Channel.SearchSteuerschluessel3(wirtschaftsjahrid, stichtag, uniqueNameOrId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSearchSteuerschluessel3(long wirtschaftsjahrid, System.DateTime stichtag, string uniqueNameOrId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSearchSteuerschluessel3(wirtschaftsjahrid, stichtag, uniqueNameOrId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public TransportBox EndSearchSteuerschluessel3(System.IAsyncResult result) {
            return base.Channel.EndSearchSteuerschluessel3(result);
        }
        
        private System.IAsyncResult OnBeginSearchSteuerschluessel3(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long wirtschaftsjahrid = ((long)(inValues[0]));
            System.DateTime stichtag = ((System.DateTime)(inValues[1]));
            string uniqueNameOrId = ((string)(inValues[2]));
            return this.BeginSearchSteuerschluessel3(wirtschaftsjahrid, stichtag, uniqueNameOrId, callback, asyncState);
        }
        
        private object[] OnEndSearchSteuerschluessel3(System.IAsyncResult result) {
            TransportBox retVal = this.EndSearchSteuerschluessel3(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSearchSteuerschluessel3Completed(object state) {
            if ((this.SearchSteuerschluessel3Completed != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.SearchSteuerschluessel3Completed(this, new SearchSteuerschluessel3CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SearchSteuerschluessel3Async(long wirtschaftsjahrid, System.DateTime stichtag, string uniqueNameOrId) {
            this.SearchSteuerschluessel3Async(wirtschaftsjahrid, stichtag, uniqueNameOrId, null);
        }
        
        public void SearchSteuerschluessel3Async(long wirtschaftsjahrid, System.DateTime stichtag, string uniqueNameOrId, object userState) {
            if ((this.onBeginSearchSteuerschluessel3Delegate == null)) {
                this.onBeginSearchSteuerschluessel3Delegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginSearchSteuerschluessel3);
            }
            if ((this.onEndSearchSteuerschluessel3Delegate == null)) {
                this.onEndSearchSteuerschluessel3Delegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndSearchSteuerschluessel3);
            }
            if ((this.onSearchSteuerschluessel3CompletedDelegate == null)) {
                this.onSearchSteuerschluessel3CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSearchSteuerschluessel3Completed);
            }
            this.InvokeAsync(this.onBeginSearchSteuerschluessel3Delegate, new object[] {
                        wirtschaftsjahrid,
                        stichtag,
                        uniqueNameOrId}, this.onEndSearchSteuerschluessel3Delegate, this.onSearchSteuerschluessel3CompletedDelegate, userState);
        }
        
        public string LockKonto(long mandantId, long kontoId) {
            return base.Channel.LockKonto(mandantId, kontoId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginLockKonto(long mandantId, long kontoId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLockKonto(mandantId, kontoId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string EndLockKonto(System.IAsyncResult result) {
            return base.Channel.EndLockKonto(result);
        }
        
        private System.IAsyncResult OnBeginLockKonto(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            long kontoId = ((long)(inValues[1]));
            return this.BeginLockKonto(mandantId, kontoId, callback, asyncState);
        }
        
        private object[] OnEndLockKonto(System.IAsyncResult result) {
            string retVal = this.EndLockKonto(result);
            return new object[] {
                    retVal};
        }
        
        private void OnLockKontoCompleted(object state) {
            if ((this.LockKontoCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.LockKontoCompleted(this, new LockKontoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void LockKontoAsync(long mandantId, long kontoId) {
            this.LockKontoAsync(mandantId, kontoId, null);
        }
        
        public void LockKontoAsync(long mandantId, long kontoId, object userState) {
            if ((this.onBeginLockKontoDelegate == null)) {
                this.onBeginLockKontoDelegate = new System.ServiceModel.ClientBase<IFibuService>.BeginOperationDelegate(this.OnBeginLockKonto);
            }
            if ((this.onEndLockKontoDelegate == null)) {
                this.onEndLockKontoDelegate = new System.ServiceModel.ClientBase<IFibuService>.EndOperationDelegate(this.OnEndLockKonto);
            }
            if ((this.onLockKontoCompletedDelegate == null)) {
                this.onLockKontoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLockKontoCompleted);
            }
            this.InvokeAsync(this.onBeginLockKontoDelegate, new object[] {
                        mandantId,
                        kontoId}, this.onEndLockKontoDelegate, this.onLockKontoCompletedDelegate, userState);
        }
        
        public void UnlockKonto(long mandantId, long kontoId) {
            base.Channel.UnlockKonto(mandantId, kontoId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginUnlockKonto(long mandantId, long kontoId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUnlockKonto(mandantId, kontoId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public void EndUnlockKonto(System.IAsyncResult result) {
            base.Channel.EndUnlockKonto(result);
        }
        
        private System.IAsyncResult OnBeginUnlockKonto(object[] inValues, System.AsyncCallback callback, object asyncState) {
            long mandantId = ((long)(inValues[0]));
            long kontoId = ((long)(inValues[1]));
            return this.BeginUnlockKonto(mandantId, kontoId, callback, asyncState);
        }
        
        private object[] OnEndUnlockKonto(System.IAsyncResult result) {
            this.EndUnlockKonto(result);
            return null;
        }
        
        private void OnUnlockKontoCompleted(object state) {
            if ((this.UnlockKontoCompleted != null)) {
                System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.UnlockKontoCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void UnlockKontoAsync(long mandantId, long kontoId) {
            this.UnlockKontoAsync(mandantId, kontoId, null);
        }
    }
}
