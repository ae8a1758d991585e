// Completion arguments of the asynchronous calls of WebSearchServiceClient, in the form the client's
// OnXxxCompleted methods build them (results array of the service call, error, cancelled, user state).
namespace Vallalia.Kanzlei.Web {
    
    public partial class RegisterSessionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public RegisterSessionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public bool Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }

    public partial class CreateLockCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public CreateLockCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public System.Tuple<bool, string> Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((System.Tuple<bool, string>)(this.results[0]));
            }
        }
    }

    public partial class GetLizenzenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetLizenzenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Lizenzen.UserLizenzCollection Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Lizenzen.UserLizenzCollection)(this.results[0]));
            }
        }
    }

    public partial class HelloCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public HelloCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public int Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((int)(this.results[0]));
            }
        }
    }

    public partial class FindCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public FindCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string[][] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string[][])(this.results[0]));
            }
        }
    }

    public partial class SearchCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public SearchCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public SearchResult[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((SearchResult[])(this.results[0]));
            }
        }
    }

    public partial class GetDocContentCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetDocContentCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public System.IO.Stream Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((System.IO.Stream)(this.results[0]));
            }
        }
    }

    public partial class GetAllowedMandantenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetAllowedMandantenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public WebMandant[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((WebMandant[])(this.results[0]));
            }
        }
    }

}