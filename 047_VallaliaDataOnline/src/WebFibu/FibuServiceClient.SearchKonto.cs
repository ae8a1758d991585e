/*
 * Runs the SearchKonto service operation asynchronously, raising an event when it finishes, on top
 * of the BeginSearchKonto/EndSearchKonto pair. SearchKontoAsync packs the six arguments into an
 * object array and hands three delegates to ClientBase.InvokeAsync. OnBeginSearchKonto unpacks
 * them in the same order, OnEndSearchKonto wraps the TransportBox result in a one-element array,
 * and OnSearchKontoCompleted raises SearchKontoCompleted with that result, any error and the
 * caller's state. The delegate fields are shared by all calls and created on first use.
 */
namespace Vallalia.Data.Online.WebFibu {
    
    
    public partial class FibuServiceClient : System.ServiceModel.ClientBase<Vallalia.Data.Online.WebFibu.IFibuService>, Vallalia.Data.Online.WebFibu.IFibuService, Vallalia.Data.Online.IOnlineService {
        
        private System.IAsyncResult OnBeginSearchKonto(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // The indices must match the order of the array built in SearchKontoAsync; reordering
            // either side would cast the wrong value and throw InvalidCastException.
            long wirtschaftsjahrId = ((long)(inValues[0]));
            string searchText = ((string)(inValues[1]));
            int maxResults = ((int)(inValues[2]));
            bool sachkonten = ((bool)(inValues[3]));
            bool debitoren = ((bool)(inValues[4]));
            bool kreditoren = ((bool)(inValues[5]));
            return this.BeginSearchKonto(wirtschaftsjahrId, searchText, maxResults, sachkonten, debitoren, kreditoren, callback, asyncState);
        }
        
        private object[] OnEndSearchKonto(System.IAsyncResult result) {
            Vallalia.Data.TransportBox retVal = this.EndSearchKonto(result);
            // InvokeAsync carries results as an object array, so the single TransportBox is
            // wrapped as element 0.
            return new object[] {
                    retVal};
        }
        
        private void OnSearchKontoCompleted(object state) {
            // With no subscriber the result and any error are dropped silently.
            if ((this.SearchKontoCompleted != null)) {
                System.ServiceModel.ClientBase<Vallalia.Data.Online.WebFibu.IFibuService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<Vallalia.Data.Online.WebFibu.IFibuService>.InvokeAsyncCompletedEventArgs)(state));
                this.SearchKontoCompleted(this, new SearchKontoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SearchKontoAsync(long wirtschaftsjahrId, string searchText, int maxResults, bool sachkonten, bool debitoren, bool kreditoren) {
            this.SearchKontoAsync(wirtschaftsjahrId, searchText, maxResults, sachkonten, debitoren, kreditoren, null);
        }
        
        public void SearchKontoAsync(long wirtschaftsjahrId, string searchText, int maxResults, bool sachkonten, bool debitoren, bool kreditoren, object userState) {
            // Each delegate is created once and reused on later calls.
            if ((this.onBeginSearchKontoDelegate == null)) {
                this.onBeginSearchKontoDelegate = new System.ServiceModel.ClientBase<Vallalia.Data.Online.WebFibu.IFibuService>.BeginOperationDelegate(this.OnBeginSearchKonto);
            }
            if ((this.onEndSearchKontoDelegate == null)) {
                this.onEndSearchKontoDelegate = new System.ServiceModel.ClientBase<Vallalia.Data.Online.WebFibu.IFibuService>.EndOperationDelegate(this.OnEndSearchKonto);
            }
            if ((this.onSearchKontoCompletedDelegate == null)) {
                this.onSearchKontoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSearchKontoCompleted);
            }
            base.InvokeAsync(this.onBeginSearchKontoDelegate, new object[] {
                        wirtschaftsjahrId,
                        searchText,
                        maxResults,
                        sachkonten,
                        debitoren,
                        kreditoren}, this.onEndSearchKontoDelegate, this.onSearchKontoCompletedDelegate, userState);
        }
    }
}
