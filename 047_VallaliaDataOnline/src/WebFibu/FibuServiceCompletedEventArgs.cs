#pragma warning disable 1591
namespace Vallalia.Data.Online.WebFibu {

    // The completed-event arguments of the WebFibu service client: each hands on the values
    // that the matching OnEnd method packs into its results array, in that order.

    public partial class BerechnungBruttoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public BerechnungBruttoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public System.Nullable<decimal> Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((System.Nullable<decimal>)(this.results[0]));
            }
        }
    }

    public partial class BookKamBuchungenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public BookKamBuchungenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox fehler {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[1]));
            }
        }
    }

    public partial class CalculateBuchungCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public CalculateBuchungCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public TransportBox result1 {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TransportBox)(this.results[0]));
            }
        }

        public bool Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((bool)(this.results[1]));
            }
        }
    }

    public partial class CalculateReportC1CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public CalculateReportC1CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class CalculateReportXlsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public CalculateReportXlsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class CheckLicenceNewErfassungCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public CheckLicenceNewErfassungCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Lizenzen.LicenseCheckResult Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Lizenzen.LicenseCheckResult)(this.results[0]));
            }
        }
    }

    public partial class CheckLicenceNewKassenkontoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public CheckLicenceNewKassenkontoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Lizenzen.LicenseCheckResult Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Lizenzen.LicenseCheckResult)(this.results[0]));
            }
        }
    }

    public partial class CheckMultiBuchungVerrechnungKontenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public CheckMultiBuchungVerrechnungKontenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class CheckPermissionReweCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public CheckPermissionReweCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string deniedText {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }

        public bool Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((bool)(this.results[1]));
            }
        }
    }

    public partial class CheckSachkontenArchivKanzleiVallaliaCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public CheckSachkontenArchivKanzleiVallaliaCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class CheckSachkontenMandantKanzleiCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public CheckSachkontenMandantKanzleiCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class CheckSachkontenMandantMandantCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public CheckSachkontenMandantMandantCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class CopyArchivKontoToMandantCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public CopyArchivKontoToMandantCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public long Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((long)(this.results[0]));
            }
        }
    }

    public partial class CopyArchivKontoToMandantWithFunctionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public CopyArchivKontoToMandantWithFunctionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public long[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((long[])(this.results[0]));
            }
        }
    }

    public partial class CopySachkontoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public CopySachkontoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string message {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }

        public TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TransportBox)(this.results[1]));
            }
        }
    }

    public partial class CountKamBuchungenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public CountKamBuchungenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class CreateDebitorCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public CreateDebitorCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class CreateDebitorNumberCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public CreateDebitorNumberCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class CreateKontoIndexCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public CreateKontoIndexCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }

    public partial class CreateKreditorByModelCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public CreateKreditorByModelCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class CreateKreditorCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public CreateKreditorCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class CreateKreditorNumberCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public CreateKreditorNumberCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class DeleteKostenstellenGruppeCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public DeleteKostenstellenGruppeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string message {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }

        public bool Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((bool)(this.results[1]));
            }
        }
    }

    public partial class DeletePersonenkontenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public DeletePersonenkontenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string message {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }

        public bool Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((bool)(this.results[1]));
            }
        }
    }

    public partial class DeletePersonenkontoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public DeletePersonenkontoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string message {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }

        public bool Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((bool)(this.results[1]));
            }
        }
    }

    public partial class DeleteSachkontenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public DeleteSachkontenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string message {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }

        public bool Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((bool)(this.results[1]));
            }
        }
    }

    public partial class DeleteSachkontoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public DeleteSachkontoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string message {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }

        public bool Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((bool)(this.results[1]));
            }
        }
    }

    public partial class DoFibuJahreswechselCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public DoFibuJahreswechselCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string errorText {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }

        public bool Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((bool)(this.results[1]));
            }
        }
    }

    public partial class ExistsKostenstellenNumberCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public ExistsKostenstellenNumberCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class ExistsKostenstellengruppeNumberCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public ExistsKostenstellengruppeNumberCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class ExistsKostentraegerNumberCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public ExistsKostentraegerNumberCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class ExistsKostentraegergruppeNumberCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public ExistsKostentraegergruppeNumberCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class ExistsSachkontoKontonummerCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public ExistsSachkontoKontonummerCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class ExportKasseBuchungenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public ExportKasseBuchungenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class ExternBuchenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public ExternBuchenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public TransportBox buchenErrors {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TransportBox)(this.results[0]));
            }
        }

        public TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TransportBox)(this.results[1]));
            }
        }
    }

    public partial class ExternBuchenWithSpecialTransactionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public ExternBuchenWithSpecialTransactionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public TransportBox buchenErrorsExceptionTransactionKontenwerte {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TransportBox)(this.results[0]));
            }
        }

        public TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TransportBox)(this.results[1]));
            }
        }
    }

    public partial class FindImportableArchivKontoForMandantCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public FindImportableArchivKontoForMandantCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public bool isHauptKonto {
            get {
                base.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }

        public long Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((long)(this.results[1]));
            }
        }
    }

    public partial class FindOposBelegByBetragCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public FindOposBelegByBetragCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class FinishKamBuchungCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public FinishKamBuchungCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Rechnungswesen.KamBuchungFinished Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Rechnungswesen.KamBuchungFinished)(this.results[0]));
            }
        }
    }

    public partial class GenerateReportDokumentName2CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GenerateReportDokumentName2CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }

    public partial class GenerateReportDokumentNameCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GenerateReportDokumentNameCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }

    public partial class GetAfaBuchungBilanzContainerCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetAfaBuchungBilanzContainerCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class GetCulturesUsableCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetCulturesUsableCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string[])(this.results[0]));
            }
        }
    }

    public partial class GetCurrentFibuWirtschaftsjahrCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetCurrentFibuWirtschaftsjahrCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class GetCurrentWebUserNameCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetCurrentWebUserNameCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }

    public partial class GetDavonPositionenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetDavonPositionenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class GetKasseBebuchteTageCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetKasseBebuchteTageCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class GetKasseEinnahmenAusgabenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetKasseEinnahmenAusgabenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class GetKasseEndgültigFibuBisCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetKasseEndgültigFibuBisCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class GetKasseLetzteBelegnummerCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetKasseLetzteBelegnummerCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class GetKasseLetztesBuchungsdatumCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetKasseLetztesBuchungsdatumCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class GetKassePrivilegeCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetKassePrivilegeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class GetKontenZuweisungCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetKontenZuweisungCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public BuchungKontenzuweisungen Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((BuchungKontenzuweisungen)(this.results[0]));
            }
        }
    }

    public partial class GetKontenplaeneCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetKontenplaeneCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class GetKontenplanCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetKontenplanCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class GetKontoAfterCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetKontoAfterCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class GetKontoBeforeCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetKontoBeforeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class GetKontoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetKontoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class GetKontoIdByFunctionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetKontoIdByFunctionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public long[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((long[])(this.results[0]));
            }
        }
    }

    public partial class GetKontoIdByNumberCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetKontoIdByNumberCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public long Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((long)(this.results[0]));
            }
        }
    }

    public partial class GetKontoNameCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetKontoNameCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }

    public partial class GetKostenstelleCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetKostenstelleCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class GetKostenstellenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetKostenstellenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class GetKostenstellengruppeCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetKostenstellengruppeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class GetKostenstellengruppenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetKostenstellengruppenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class GetKostentraegergruppenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetKostentraegergruppenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class GetKostentraegersCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetKostentraegersCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class GetLetzteUStVAAbgabeDateTimeCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetLetzteUStVAAbgabeDateTimeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public System.DateTime Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((System.DateTime)(this.results[0]));
            }
        }
    }

    public partial class GetLizenznehmerCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetLizenznehmerCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }

    public partial class GetMandantOptionsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetMandantOptionsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }

    public partial class GetPersonenkontenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetPersonenkontenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class GetPersonenkontenForSelectionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetPersonenkontenForSelectionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class GetPersonenkontenSimpleCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetPersonenkontenSimpleCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class GetPersonenkontoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetPersonenkontoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class GetSachkontenByFunktionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetSachkontenByFunktionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class GetSachkontenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetSachkontenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class GetSachkontenForSelectionByKontenplanNummerCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetSachkontenForSelectionByKontenplanNummerCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class GetSachkontenForSelectionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetSachkontenForSelectionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class GetSachkontenSimpleCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetSachkontenSimpleCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class GetSachkontoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetSachkontoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class GetSearchResultCountCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetSearchResultCountCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class GetSkontoKontoIdByStsIdCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetSkontoKontoIdByStsIdCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public System.Nullable<long> Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((System.Nullable<long>)(this.results[0]));
            }
        }
    }

    public partial class GetTextbausteineArchivCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetTextbausteineArchivCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class GetTextbausteineMandantCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetTextbausteineMandantCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class GetUserDisplayNameCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetUserDisplayNameCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }

    public partial class GetWirtschaftsjahrByDateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetWirtschaftsjahrByDateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class GetWirtschaftsjahrCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public GetWirtschaftsjahrCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class HasAdminPrivilegeCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public HasAdminPrivilegeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class HasExportAbschlussRightCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public HasExportAbschlussRightCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class HasExportFibuRightCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public HasExportFibuRightCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class HasFibuKostenstellenLizenzCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public HasFibuKostenstellenLizenzCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class HasVerrechnungskontenzuordnungCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public HasVerrechnungskontenzuordnungCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class IsActiveUStVASecondCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public IsActiveUStVASecondCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class IsBuchungZM2CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public IsBuchungZM2CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class IsBuchungZMCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public IsBuchungZMCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class IsFibuMaskeAktiv2CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public IsFibuMaskeAktiv2CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class IsFibuMaskeAktivActiveVersionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public IsFibuMaskeAktivActiveVersionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string whyNot {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }

        public bool Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((bool)(this.results[1]));
            }
        }
    }

    public partial class IsFibuMaskeAktivCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public IsFibuMaskeAktivCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class IsKontoVerdichtbarCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public IsKontoVerdichtbarCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class IsKontoVerdichtetCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public IsKontoVerdichtetCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class IsRapUrsprungsbuchungCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public IsRapUrsprungsbuchungCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class IsSplittVerbundCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public IsSplittVerbundCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public TransportBox hauptAndSplitts {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TransportBox)(this.results[0]));
            }
        }

        public bool Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((bool)(this.results[1]));
            }
        }
    }

    public partial class IsSplittVerbundSimpleCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public IsSplittVerbundSimpleCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class IsSteuerabgrenzungVerbundCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public IsSteuerabgrenzungVerbundCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class IsUStVASecondActivationRunningCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public IsUStVASecondActivationRunningCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string text {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }

        public bool Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((bool)(this.results[1]));
            }
        }
    }

    public partial class IstTHLizenzCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public IstTHLizenzCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class IstUStVAMinderungGesetztCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public IstUStVAMinderungGesetztCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class IstUStVAMinderungMoeglichCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public IstUStVAMinderungMoeglichCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.UStVAMinderungKonten minderungFuer {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.UStVAMinderungKonten)(this.results[0]));
            }
        }

        public int Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((int)(this.results[1]));
            }
        }
    }

    public partial class LoadAbstimmStatusseCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadAbstimmStatusseCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadAbstimmungenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadAbstimmungenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadAbstimmungenFuerKontoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadAbstimmungenFuerKontoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadAllowedFirmenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadAllowedFirmenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadAllowedMandantenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadAllowedMandantenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadAuszuegeAndOrdneZuCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadAuszuegeAndOrdneZuCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadAuszuegeCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadAuszuegeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadAuszugCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadAuszugCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadBausteineCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadBausteineCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }

    public partial class LoadBebuchteKontenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadBebuchteKontenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadBuchungByNrCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadBuchungByNrCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadBuchungCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadBuchungCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadBuchungDetailCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadBuchungDetailCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadBuchungDokumenteCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadBuchungDokumenteCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadBuchungKorrekturenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadBuchungKorrekturenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadBuchungTKontenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadBuchungTKontenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadBuchungenBilanzCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadBuchungenBilanzCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadBuchungenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadBuchungenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadBuchungenErstelltVonCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadBuchungenErstelltVonCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadBuchungenSeparatCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadBuchungenSeparatCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadBuchungenWithDatesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadBuchungenWithDatesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadBuchungenWithWjCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadBuchungenWithWjCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadConfigAuthenticatedUserCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadConfigAuthenticatedUserCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadConfigCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadConfigCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadCsvImportSettingsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadCsvImportSettingsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadDeletedFibuBuchungenSimpleCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadDeletedFibuBuchungenSimpleCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadEuroUmrechnungskurseCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadEuroUmrechnungskurseCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadFibuJahreswechselInfosCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadFibuJahreswechselInfosCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public TransportBox box {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TransportBox)(this.results[0]));
            }
        }

        public bool Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((bool)(this.results[1]));
            }
        }
    }

    public partial class LoadGliederungListMandantCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadGliederungListMandantCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadGliederungMultiLingCulturesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadGliederungMultiLingCulturesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadGlobalOptionsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadGlobalOptionsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class LoadKamAuszugCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadKamAuszugCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class LoadKamDataCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadKamDataCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadKamSuchenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadKamSuchenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadKasseBuchungDokumenteCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadKasseBuchungDokumenteCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class LoadKasseBuchungHistoryCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadKasseBuchungHistoryCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class LoadKasseBuchungenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadKasseBuchungenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class LoadKasseBuchungenExCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadKasseBuchungenExCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class LoadKasseBuchungstexteCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadKasseBuchungstexteCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class LoadKasseDokumenteCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadKasseDokumenteCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class LoadKasseDxsoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadKasseDxsoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class LoadKasseEinstellungenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadKasseEinstellungenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class LoadKasseZeitraumdatenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadKasseZeitraumdatenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class LoadKassenBerichtBewegungenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadKassenBerichtBewegungenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class LoadKassenBerichtHistoryCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadKassenBerichtHistoryCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class LoadKassenBerichteCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadKassenBerichteCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class LoadKommentarHistoryCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadKommentarHistoryCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class LoadKommentarObjectCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadKommentarObjectCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class LoadKommentareCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadKommentareCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class LoadKommentareSettingsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadKommentareSettingsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class LoadKontenByWjRangeAndNummerRangeCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadKontenByWjRangeAndNummerRangeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadKontenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadKontenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadKontenwerteKumuliertCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadKontenwerteKumuliertCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class LoadKontenwerteStichtagCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadKontenwerteStichtagCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class LoadKontenwerteWirtschaftsjahrCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadKontenwerteWirtschaftsjahrCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class LoadKostenstelleCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadKostenstelleCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadLaenderCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadLaenderCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadLastBuchungstexteCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadLastBuchungstexteCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadLastSondermeldungOSSCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadLastSondermeldungOSSCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadListSondermeldungOSSCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadListSondermeldungOSSCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadLoadDbtKrdKndNrPatternCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadLoadDbtKrdKndNrPatternCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }

    public partial class LoadMandantAndWirtschaftsjahrCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadMandantAndWirtschaftsjahrCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadMandantIABJahreCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadMandantIABJahreCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public int[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((int[])(this.results[0]));
            }
        }
    }

    public partial class LoadMandantKostenstellenTraegerNrBezCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadMandantKostenstellenTraegerNrBezCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadMandantPersonenkontenSimpleCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadMandantPersonenkontenSimpleCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadMandantPrivilegesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadMandantPrivilegesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public FibuPrivilege Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((FibuPrivilege)(this.results[0]));
            }
        }
    }

    public partial class LoadMandantSachkontenSimpleCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadMandantSachkontenSimpleCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadMandantSettingsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadMandantSettingsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadMandantWirtschaftsgueterNrBezCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadMandantWirtschaftsgueterNrBezCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadMandantWirtschaftsjahreCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadMandantWirtschaftsjahreCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class LoadMandantenDictCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadMandantenDictCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class LoadMaskeSettingsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadMaskeSettingsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class LoadMatchScoreCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadMatchScoreCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }

    public partial class LoadMinMaxCountBuchungenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadMinMaxCountBuchungenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadNamedKontenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadNamedKontenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadOffeneOposBelegeCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadOffeneOposBelegeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadOposBelegeByZahlungsplanIdsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadOposBelegeByZahlungsplanIdsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadPersonCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadPersonCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class LoadReportFilesSimpleCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadReportFilesSimpleCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadReportFootersCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadReportFootersCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadReportHeadersCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadReportHeadersCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadReportSettingsGroupCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadReportSettingsGroupCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadReportSettingsGroupsArchivCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadReportSettingsGroupsArchivCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadReportSettingsGroupsMandantCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadReportSettingsGroupsMandantCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadReportsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadReportsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadSachkontenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadSachkontenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadSolmerexBwaSimpleCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadSolmerexBwaSimpleCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadSondermeldungOSSMandantNiederlWarenlByIdsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadSondermeldungOSSMandantNiederlWarenlByIdsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadSondermeldungOSSMandantNiederlWarenlCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadSondermeldungOSSMandantNiederlWarenlCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadSteuerschluesselCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadSteuerschluesselCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadSummeBuchungsartCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadSummeBuchungsartCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadSummeErgebnisCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadSummeErgebnisCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadTemplateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadTemplateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadTextbausteineArchivCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadTextbausteineArchivCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadTextbausteineMandantCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadTextbausteineMandantCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadUStVARhytmenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadUStVARhytmenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadUserBuchungFilterCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadUserBuchungFilterCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class LoadVorlagenArchivCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadVorlagenArchivCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class LoadVorlagenMandantCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LoadVorlagenMandantCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class LockKontoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public LockKontoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }

    public partial class NeedAnlagValidWizardCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public NeedAnlagValidWizardCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class OffeneKamBuchungenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public OffeneKamBuchungenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public TransportBox invalidKamDts {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TransportBox)(this.results[0]));
            }
        }

        public long Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((long)(this.results[1]));
            }
        }
    }

    public partial class ParseBuchungTextbausteinTextByBausteinIdCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public ParseBuchungTextbausteinTextByBausteinIdCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string parsedText {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }

        public bool Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((bool)(this.results[1]));
            }
        }
    }

    public partial class ParseBuchungTextbausteinTextBySuchnameCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public ParseBuchungTextbausteinTextBySuchnameCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public TransportBox parsedTextAndTextbausteinId {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TransportBox)(this.results[0]));
            }
        }

        public bool Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((bool)(this.results[1]));
            }
        }
    }

    public partial class ParseBuchungTextbausteinTextCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public ParseBuchungTextbausteinTextCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }

    public partial class PruefenUStIdNummerAuslaendischCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public PruefenUStIdNummerAuslaendischCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public TransportBox box {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TransportBox)(this.results[0]));
            }
        }

        public bool Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((bool)(this.results[1]));
            }
        }
    }

    public partial class RecalculationBuchungenCanRecalculateAbDatumCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public RecalculationBuchungenCanRecalculateAbDatumCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public TransportBox abAndWhy {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TransportBox)(this.results[0]));
            }
        }

        public bool Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((bool)(this.results[1]));
            }
        }
    }

    public partial class RecalculationBuchungenCanRecalculateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public RecalculationBuchungenCanRecalculateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string whyNotOrWarning {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }

        public bool Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((bool)(this.results[1]));
            }
        }
    }

    public partial class RecalculationBuchungenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public RecalculationBuchungenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class SachKontoIdFromKamAuszugIdCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public SachKontoIdFromKamAuszugIdCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public long Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((long)(this.results[0]));
            }
        }
    }

    public partial class SaveAbstimmStatusCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public SaveAbstimmStatusCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class SaveAbstimmungenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public SaveAbstimmungenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class SaveBuchungCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public SaveBuchungCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class SaveBuchungenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public SaveBuchungenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class SaveCsvImportSettingsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public SaveCsvImportSettingsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class SaveKamSucheCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public SaveKamSucheCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class SaveKasseBuchungenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public SaveKasseBuchungenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class SaveKasseDxsoExportCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public SaveKasseDxsoExportCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class SaveKasseEinstellungenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public SaveKasseEinstellungenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class SaveKasseZeitraumdatenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public SaveKasseZeitraumdatenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class SaveKassenBerichtBewegungenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public SaveKassenBerichtBewegungenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class SaveKassenBerichteCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public SaveKassenBerichteCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class SaveKommentareCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public SaveKommentareCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class SaveKostenstelleCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public SaveKostenstelleCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class SaveKostenstellengruppeCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public SaveKostenstellengruppeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class SaveMandantSettingsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public SaveMandantSettingsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class SavePersonenkontoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public SavePersonenkontoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class SaveSachkontoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public SaveSachkontoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class SaveTextbausteinCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public SaveTextbausteinCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class SaveUmsatzCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public SaveUmsatzCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class SearchCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public SearchCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class SearchKontenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public SearchKontenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class SearchKontenExCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public SearchKontenExCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class SearchKontoCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public SearchKontoCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class SearchKostenstelle1CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public SearchKostenstelle1CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class SearchKostenstelle2CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public SearchKostenstelle2CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class SearchKostenstelle3CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public SearchKostenstelle3CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class SearchKostenstellenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public SearchKostenstellenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class SearchKostenstellenGruppenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public SearchKostenstellenGruppenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class SearchKostentraeger1CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public SearchKostentraeger1CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }

    public partial class SearchKostentraeger2CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public SearchKostentraeger2CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class SearchKostentraeger3CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public SearchKostentraeger3CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class SearchKostentraegerCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public SearchKostentraegerCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class SearchKostentraegerGruppenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public SearchKostentraegerGruppenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class SearchSteuerschluessel1CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public SearchSteuerschluessel1CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class SearchSteuerschluessel2CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public SearchSteuerschluessel2CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class SearchSteuerschluessel3CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public SearchSteuerschluessel3CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class SynchronizePersonenkontoWithAccessCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public SynchronizePersonenkontoWithAccessCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string message {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }

        public bool Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((bool)(this.results[1]));
            }
        }
    }

    public partial class UStVAFirst_CheckUStVACompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public UStVAFirst_CheckUStVACompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class UStVAFirst_CheckUStVAInPoolCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public UStVAFirst_CheckUStVAInPoolCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class UStVAFirst_LoeschenUStVAAbgabeMitStornoBuchungCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public UStVAFirst_LoeschenUStVAAbgabeMitStornoBuchungCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string[] stornoFehler {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string[])(this.results[0]));
            }
        }

        public bool Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((bool)(this.results[1]));
            }
        }
    }

    public partial class UStVASecond_CheckUStVADialogeCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public UStVASecond_CheckUStVADialogeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class UStVASecond_CheckVAIsSentCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public UStVASecond_CheckVAIsSentCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class UStVASecond_IdentifyMonatJahrCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public UStVASecond_IdentifyMonatJahrCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public System.ValueTuple<short, short> Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((System.ValueTuple<short, short>)(this.results[0]));
            }
        }
    }

    public partial class UStVASecond_IsMigrationAltePgUStVACompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public UStVASecond_IsMigrationAltePgUStVACompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public long[] Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((long[])(this.results[0]));
            }
        }
    }

    public partial class UStVASecond_IsUStVAInPool2CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public UStVASecond_IsUStVAInPool2CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class UStVASecond_IsUStVAInPoolCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public UStVASecond_IsUStVAInPoolCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class UStVASecond_LoadLastMeldung2CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public UStVASecond_LoadLastMeldung2CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class UStVASecond_LoadLastMeldungCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public UStVASecond_LoadLastMeldungCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class UStVASecond_LoadLastUStVABuchungenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public UStVASecond_LoadLastUStVABuchungenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class UStVASecond_LoadListMeldungenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public UStVASecond_LoadListMeldungenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class UStVASecond_LoadUStVABuchungenCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public UStVASecond_LoadUStVABuchungenCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class UStVASecond_LoadUStVAInPool2CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public UStVASecond_LoadUStVAInPool2CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class UStVASecond_ResetMeldungMitStornoBuchungCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public UStVASecond_ResetMeldungMitStornoBuchungCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public TransportBox fehler {
            get {
                base.RaiseExceptionIfNecessary();
                return ((TransportBox)(this.results[0]));
            }
        }

        public bool Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((bool)(this.results[1]));
            }
        }
    }

    public partial class UploadStaFileCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public UploadStaFileCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class UserNameFromCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public UserNameFromCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public string Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }

    public partial class ValidateBuchungCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public ValidateBuchungCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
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

    public partial class ValidateKamBuchungCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {

        private object[] results;

        public ValidateKamBuchungCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState) {
            this.results = results;
        }

        public Vallalia.Data.TransportBox Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((Vallalia.Data.TransportBox)(this.results[0]));
            }
        }
    }
}
