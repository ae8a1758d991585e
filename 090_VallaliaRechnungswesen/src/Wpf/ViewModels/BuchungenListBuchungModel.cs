using Vallalia.BusinessObjects.Database;
using Vallalia.BusinessObjects.Kanzlei;
using Vallalia.BusinessObjects.Report;
using Vallalia.Data;
using Vallalia.FiBu.Buchung;
using Vallalia.FiBu.Payments.Db;
using Vallalia.IE.IGlobal;
using Vallalia.IE.IKanzleiMandant;
using Vallalia.Rechnungswesen.Wpf.ViewModels.Extensions;
using System.ComponentModel;
using System.Windows;
using System.Windows.Interop;

namespace Vallalia.Rechnungswesen.Wpf.ViewModels
{
    /// <summary>
    /// Which booking list is shown: the main ledger or one of the two balance-sheet views.
    /// </summary>
    public enum BuchungenListModelVisibility
    {
        None = 0,
        BuchungenFibu = 1,

        BuchungenHandelsbilanz = 2,
        BuchungenSteuerbilanz = 3,
    }

    public enum BuchungenListBuchungModelKommentare
    {
        /// <summary>
        /// The Description texts are the display labels, and None has an empty label.
        /// </summary>
        [Description("")]
        None = 0,

        [Description("Infobrief Kommentare")]
        InfobriefKommentare = 1,

        [Description("Kommentare")]
        NormaleKommentare = 2
    }

    /// <summary>
    /// Excludes a booking from being passed on to the commercial balance sheet, the tax balance
    /// sheet, or both.
    /// </summary>
    public enum BuchungenListBuchungModelAusschlussHbSb
    {
        [Description("")]
        None = 0,

        [Description("Keine Übergabe an die Handels- und Steuerbilanz")]
        AusschlussHbUndSB = 1,

        [Description("Keine Übergabe an die Steuerbilanz")]
        AusschlussSb = 2
    }
    /// <summary>
    /// One posting row of the WPF booking list (not in the first commit; written from its callers:
    /// the list's cell and drag-and-drop event args carry it, the OSS and UStVA row models derive from it). Only the
    /// display callbacks and the change notification the derived rows use are here.
    /// </summary>
    public class BuchungenListBuchungModel : INotifyPropertyChanged
    {
        /// <summary>Display text of a tax key (number or name), as IBuchungBaseManagement.GetDisplaySteuerschluessel.</summary>
        public delegate string GetDisplaySteuerschluesselDelegate(long stsId, bool bezeichnung, System.DateTime stichtag, long kontenplanId);

        /// <summary>Display text of an account (number or name), as IBuchungBaseManagement.GetDisplayKonto.</summary>
        public delegate string GetDisplayKontoDelegate(long kontoId, bool bezeichnung);

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Row of one posting. The row passes on the posting's changes until RemoveEvents. Every caller passes true,
        /// false and four nulls after the chart id; what they stand for shows in no file, so they are taken and not used.
        /// The two callbacks give the account and tax key texts the WPF booking list shows.
        /// </summary>
        public BuchungenListBuchungModel(BuchungBilanzBase buchung, long kontenplanId, bool flag1, bool flag2, GetDisplaySteuerschluesselDelegate steuerschluesselCallback, GetDisplayKontoDelegate kontoCallback, object arg7, object arg8, object arg9, object arg10)
        {
            this.BuchungBilanz = buchung ?? throw new System.ArgumentNullException(nameof(buchung));
            this.BuchungBilanz.PropertyChanged += this.BuchungBilanz_PropertyChanged;
            this.kontenplanId = kontenplanId;
            this.steuerschluesselCallback = steuerschluesselCallback;
            this.kontoCallback = kontoCallback;
        }

        public BuchungBilanzBase BuchungBilanz { get; }

        private readonly long kontenplanId;
        private readonly GetDisplaySteuerschluesselDelegate steuerschluesselCallback;
        private readonly GetDisplayKontoDelegate kontoCallback;

        /// <summary>Account number as the list shows it (as the WinForms BuchungenListControl: empty without an account).</summary>
        public string Konto => this.BuchungBilanz.KontoId > 0 ? this.kontoCallback?.Invoke(this.BuchungBilanz.KontoId, false) : null;

        public string Gegenkonto => this.BuchungBilanz.GKontoId > 0 ? this.kontoCallback?.Invoke(this.BuchungBilanz.GKontoId, false) : null;

        /// <summary>Tax key number at the posting's tax date in the row's chart of accounts.</summary>
        public string Steuerschluessel => this.BuchungBilanz.SteuerschluesselId > 0
            ? this.steuerschluesselCallback?.Invoke(this.BuchungBilanz.SteuerschluesselId, false, Vallalia.Rechnungswesen.BuchungBilanz.GetDatumBuchungSteuer(this.BuchungBilanz), this.kontenplanId)
            : null;

        /// <summary>Detaches the row from its posting, so the posting no longer holds the row.</summary>
        internal void RemoveEvents()
        {
            this.BuchungBilanz.PropertyChanged -= this.BuchungBilanz_PropertyChanged;
        }

        private void BuchungBilanz_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.OnPropertyChanged(e.PropertyName);
        }

        /// <summary>Error text of the row (the OSS mask sets it from its checks); empty when none.</summary>
        public string Error
        {
            get => this.error;
            set
            {
                if (this.error != value)
                {
                    this.error = value;
                    this.OnPropertyChanged(nameof(this.Error));
                    this.OnPropertyChanged(nameof(this.HasError));
                }
            }
        }

        public bool HasError => !string.IsNullOrEmpty(this.Error);

        /// <summary>While true, change notifications are muted (a derived row raises them together afterwards).</summary>
        protected bool RaisePropertyChangedDisabled { get; set; }

        private string error;

        protected void OnPropertyChanged(string propertyName)
        {
            if (this.RaisePropertyChangedDisabled)
                return;
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
