#pragma warning disable 1591
namespace Vallalia.Data.Online.WebDocument {

    // The completed-event arguments of the WebDocument service client: each hands on the values
    // that the matching OnEnd method packs into its results array, in that order.

    public partial class CreateDokumentCheckedCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public CreateDokumentCheckedCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TransportBox)(this.results[0]));
            }
        }
    }

    public partial class CreateDokumentCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public CreateDokumentCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TransportBox)(this.results[0]));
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

    public partial class CreateMandantDokumentCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public CreateMandantDokumentCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TransportBox)(this.results[0]));
            }
        }
    }

    public partial class LoadDokumentCheckedCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadDokumentCheckedCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TransportBox)(this.results[0]));
            }
        }
    }

    public partial class LoadDokumentCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadDokumentCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TransportBox)(this.results[0]));
            }
        }
    }

    public partial class LoadDokumentContentCheckedCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadDokumentContentCheckedCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadDokumentContentCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadDokumentContentCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadMandantDokumenteCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadMandantDokumenteCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TransportBox)(this.results[0]));
            }
        }
    }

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
}
