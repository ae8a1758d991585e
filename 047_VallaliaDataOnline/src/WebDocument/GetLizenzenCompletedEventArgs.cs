#pragma warning disable 1591
namespace Vallalia.Data.Online.WebDocument {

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
}
