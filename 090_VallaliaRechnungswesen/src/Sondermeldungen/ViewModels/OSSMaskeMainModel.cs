/*
 * Builds the view model for the OSS entry mask. The constructor creates one booking model per
 * booking taken from both the booking list and the error dictionary. It gives each booking model
 * lookup delegates that turn tax-key and account ids into display text through the OSSGenerator.
 * Initialize must run afterwards: it fills the country list, primes the shared branch/warehouse
 * helper for each (MandantId, Umsatzart) pair, initializes every booking model and then chooses
 * which field receives focus. Dispose detaches the event handlers of the booking models.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Vallalia.Data;
using Vallalia.Data.Rechnungswesen.Repositories;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Rechnungswesen.Wpf.ViewModels;
using DrariRia;


namespace Vallalia.Rechnungswesen.Sondermeldungen.ViewModels
{
    internal sealed class OSSMaskeMainModel : INotifyPropertyChanged, IDisposable
    {
        #region Fields
        /// <summary>
        /// Depth of nested busy requests; IsBusy is true while this is above zero.
        /// </summary>
        private int isBusy;

        /// <summary>
        /// Shared by every booking model and filled in Initialize, so lookups made before
        /// Initialize find no primed data.
        /// </summary>
        private readonly OSSMaskeNiederlWarenlHelper niederlWarenlHelper;

        private readonly ObservableCollection<Land> laender;
        #endregion


        #region Constructors
        public OSSMaskeMainModel(OSSGenerator oSSGenerator, List<BuchungBilanzBase> ossBuchungen, long kontenplanId, Dictionary<BuchungBilanzBase, string> ossErrors)
        {
            this.OSSGenerator = oSSGenerator ?? throw new ArgumentNullException(nameof(oSSGenerator));

            // Null inputs become empty collections; with both empty the mask has no bookings.
            ossBuchungen = ossBuchungen ?? new List<BuchungBilanzBase>();
            ossErrors = ossErrors ?? new Dictionary<BuchungBilanzBase, string>();

            this.Laender = new ReadOnlyObservableCollection<Land>(this.laender = new ObservableCollection<Land>());
            this.niederlWarenlHelper = new OSSMaskeNiederlWarenlHelper();

            var buchungen = new ObservableCollection<OSSMaskeBuchungModel>();
            // Union drops duplicates, so a booking that is both in the list and in the errors
            // appears once. Bookings that exist only in the error dictionary are included as well.
            foreach (var b in ossBuchungen.Union(ossErrors.Keys))
            {
                // When the booking has no entry, error stays null, which the booking model
                // receives as "no error".
                ossErrors.TryGetValue(b, out var error);

                buchungen.Add(new OSSMaskeBuchungModel(
                        this,
                        this.niederlWarenlHelper,
                        (stsId, bezeichnung, stichtag, kPlanId) =>
                        {
                            // Nummer im Kontenplan ist total egal :-( wir verwenden immer den aktuellen!
                            var sts = oSSGenerator.CheckLoadSteuerschluessel(ArchivKennzeichnen.Kanzlei).FirstOrDefault(s => s.Id == stsId) ?? oSSGenerator.CheckLoadSteuerschluessel(ArchivKennzeichnen.Vallalia).FirstOrDefault(s => s.Id == stsId);
                            // The Kanzlei archive is searched before the Vallalia one. Without the
                            // designation flag the key number is returned; with it, the
                            // designation of the tax data valid at the stichtag for the given plan
                            // is returned.
                            if (sts != null)
                            {
                                if (!bezeichnung) return sts.Nummer.ToString();

                                var steuerart = sts.FindDatenWithPlanId(stichtag, kPlanId);
                                return steuerart.Bezeichnung;
                            }
                            // An unknown id is shown as a marked placeholder and does not throw,
                            // so the mask still opens.
                            return $"! {stsId} !";
                        },
                        (kontoId, bezeichnung) =>
                        {
                            // The designation flag returns BezeichnungFibu. Otherwise a Sachkonto
                            // uses its number in this chart of accounts and falls back to the
                            // general number when that is empty; other account types always use
                            // Nummer.
                            if (oSSGenerator.CheckLoadKonten(new[] { kontoId }).TryGetValue(kontoId, out Konto konto))
                            {
                                if (bezeichnung) return konto.BezeichnungFibu;

                                var x = konto is Sachkonto sk
                                    ? sk.GetKontonummerById(kontenplanId)
                                    : konto.Nummer;
                                return !string.IsNullOrEmpty(x) ? x : konto.Nummer;
                            }
                            return $"! {kontoId} !";
                        },
                        b,
                        kontenplanId,
                        error
                    ));
            }

            this.Buchungen = new ReadOnlyObservableCollection<OSSMaskeBuchungModel>(buchungen);
        }
        #endregion


        internal OSSGenerator OSSGenerator { get; }


        #region Busy
        public bool IsBusy
        {
            get => this.isBusy > 0;

            // Only Initialize toggles busy here, always paired in try/finally.
            private set
            {
                if (value || (this.isBusy > 0))
                {
                    this.isBusy += value ? 1 : -1;
                    this.OnPropertyChanged(nameof(this.IsBusy));
                }
            }
        }
        #endregion


        /// <summary>
        /// Computed on every read with no change notification, so bindings must re-query it
        /// themselves.
        /// </summary>
        public bool HasErrors => this.Buchungen.Any(x => x.HasError || x.HasErrorDuringCheck || x.HasErrorValidation);


        public ReadOnlyObservableCollection<OSSMaskeBuchungModel> Buchungen { get; }

        public ReadOnlyObservableCollection<Land> Laender { get; }


        internal void Initialize()
        {
            this.IsBusy = true;
            try
            {
                // A blank entry with Id 0 comes first, matching the 0 value that means "no
                // destination country" in the focus checks below; the real countries follow in
                // name order.
                this.laender.Add(new Land { Id = 0, Name = " " });
                using (var laenderDao = DataFactoryRegistrar.ResolveRepository<ILandRepository>())
                {
                    foreach (var l in laenderDao.GetLaenderRewe().OrderBy(x => x.Name))
                    {
                        this.laender.Add(l);
                    }
                }

                using (var fibuDao = DataFactoryRegistrar.ResolveRepository<IFibuDatenRepository>())
                {
                    // Grouping by the tuple ensures the helper is initialized only once for each
                    // client and sales-type pair; the grouped elements themselves are not used.
                    foreach (var m in this.Buchungen.GroupBy(x => (x.MandantId, x.Umsatzart), x => x))
                    {
                        this.niederlWarenlHelper.Initialize(fibuDao, m.Key.MandantId, m.Key.Umsatzart);
                    }
                }

                this.Buchungen.ToList().ForEach(x => x.Initialize());
                // This branch is taken when every booking is new (Id 0), already has a destination
                // country and has an editable tax rate. For an empty list All is true, so
                // FirstOrDefault returns null, hence the check.
                if (this.Buchungen.All(x => x.BuchungBilanz != null && x.BuchungBilanz.Id == 0L && x.BestimmungslandId != 0L && x.IsEnabledBestimmungslandSteuersatz))
                {
                    // ->Upps: wir importieren die(se) -> Focus auf erste Steuersatz-Feld werfen!
                    var bsSatzFocus = this.Buchungen.FirstOrDefault(x => x.IsEnabledBestimmungslandSteuersatz);
                    if (bsSatzFocus != null)
                    {
                        bsSatzFocus.FocusField = nameof(OSSMaskeBuchungModel.BestimmungslandSteuersatz);
                    }
                }
                else
                {
                    // Bookings are checked in order and each one's fields in a fixed priority;
                    // break stops at the first missing value, so at most one field in the whole
                    // mask gets focus.
                    foreach (var buchung in this.Buchungen)
                    {
                        if (buchung.IsEnabledFuerLand && buchung.IsVisibleFuerLand && buchung.FuerLand == Vallalia.SonderMeldungOSSFor.Unknown)
                        {
                            buchung.FocusField = nameof(OSSMaskeBuchungModel.FuerLand);
                            break;
                        }

                        if (buchung.IsEnabledBestimmungsland && buchung.BestimmungslandId == 0)
                        {
                            buchung.FocusField = nameof(OSSMaskeBuchungModel.BestimmungslandId);
                            break;
                        }

                        if (buchung.IsEnabledBestimmungslandSteuersatz && buchung.BestimmungslandSteuersatz is null)
                        {
                            buchung.FocusField = nameof(OSSMaskeBuchungModel.BestimmungslandSteuersatz);
                            break;
                        }

                        if (buchung.IsVisibleNiederWarenlObjId && (buchung.NiederlWarenlObjId == 0))
                        {
                            buchung.FocusField = nameof(OSSMaskeBuchungModel.NiederlWarenlObjId);
                            break;
                        }

                        if (buchung.IsVisibleNiederlWarenl_Old && string.IsNullOrWhiteSpace(buchung.NiederlWarenl_Old))
                        {
                            buchung.FocusField = nameof(OSSMaskeBuchungModel.NiederlWarenl_Old);
                            break;
                        }
                    }

                    // When nothing is missing and all bookings are cross-border or other sales,
                    // focus goes to the first booking whose destination country can be edited.
                    if (this.Buchungen.All(x => string.IsNullOrEmpty(x.FocusField)))
                    {
                        if (this.Buchungen.All(x => x.Umsatzart == SondermeldungOSSUmsatzArten.Grenzueberschreitend || x.Umsatzart == SondermeldungOSSUmsatzArten.Sonstiges))
                        {
                            var b = this.Buchungen.FirstOrDefault(x => x.IsEnabledBestimmungsland);
                            if (b != null)
                            {
                                b.FocusField = nameof(OSSMaskeBuchungModel.BestimmungslandId);
                            }
                        }
                    }
                }
            }
            finally
            {
                // Runs even if loading throws, so the busy counter returns to its earlier value.
                this.IsBusy = false;
            }
        }


        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion


        public void Dispose()
        {
            // A copy of the list is iterated, and RemoveEvents is called on each booking model so
            // its event handlers are detached.
            this.Buchungen.ToList().ForEach(x => x.RemoveEvents());
        }
    }
}
