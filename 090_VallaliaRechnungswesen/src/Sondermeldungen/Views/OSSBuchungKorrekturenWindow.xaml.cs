/*
 * Shows the stored OSS report entries of one booking as a read-only list of corrections. When the
 * window loads, a background task reads the entries for the booking's id, the country list and
 * both kinds of establishment or warehouse records, then adds one row per entry, highest Zaehler
 * first, on the UI thread. If anything fails, the error is shown and the window closes; in every
 * case the busy flag is cleared and the window is fitted to its content within the screen height.
 * Escape closes the window.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Vallalia.Common;
using Vallalia.Common.Ui;
using Vallalia.Common.Ui.Utils;
using Vallalia.ComponentModel;
using Vallalia.Data;
using Vallalia.Data.Rechnungswesen.Repositories;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Rechnungswesen.Sondermeldungen.ViewModels;

namespace Vallalia.Rechnungswesen.Sondermeldungen.Views
{
    /// <summary>
    /// Interaction logic for OSSBuchungKorrekturenWindow.xaml
    /// </summary>
    internal partial class OSSBuchungKorrekturenWindow : WindowBaseExt
    {
        #region Constructors (1) 

        /// <summary>
        /// InitializeComponent runs before the null check, so a null booking throws only after the
        /// XAML has been built. DataContext and the Buchung property hold the same model instance,
        /// so the bindings and WindowLoaded both work on the rows added later.
        /// </summary>
        public OSSBuchungKorrekturenWindow(BuchungBilanzBase buchung)
        {
            InitializeComponent();

            if (buchung == null)
            {
                throw new ArgumentNullException(nameof(buchung));
            }

            DataContext = Buchung = new OSSBuchungKorrekturModel(buchung);
        }

        #endregion Constructors 
        #region Properties (1) 

        internal OSSBuchungKorrekturModel Buchung { get; }

        #endregion Properties 
        #region Methods (5) 

        // Protected Methods (1) 

        /// <inheritdoc />
        protected override void WindowLoaded()
        {
            base.WindowLoaded();

            // Loading runs on a task so the window can appear first; IsBusy is set from this
            // background thread, while row changes go through the Dispatcher.
            Task.Factory.StartNew(() =>
            {
                Buchung.IsBusy = true;
                try
                {
                    // The repositories are disposed at the end of the try block, including on the
                    // early return when there are no entries.
                    using var landRepo = DataFactoryRegistrar.ResolveRepository<ILandRepository>();
                    using var kontoRepo = DataFactoryRegistrar.ResolveRepository<IKontoRepository>();
                    using var fibuStammRepo = DataFactoryRegistrar.ResolveRepository<IFibuStammRepository>();
                    using var fibuDatenRepo = DataFactoryRegistrar.ResolveRepository<IFibuDatenRepository>();

                    // A missing key and an empty list are handled the same way; the return then
                    // skips all row building, but the finally block still clears IsBusy and
                    // resizes the window.
                    if (!fibuDatenRepo.LoadListSondermeldungOSS(new[] { Buchung.Buchung.Id }).TryGetValue(Buchung.Buchung.Id, out var ossListe))
                    {
                        ossListe = new System.Collections.Generic.List<BuchungSondermeldungOSS>();
                    }

                    if (ossListe.Count == 0)
                    {
                        return;
                    }

                    fibuStammRepo.GetWirtschaftsjahr(Buchung.Buchung.MandantId, Buchung.Buchung.WirtschaftsjahrId, true);
                    var laender = landRepo.GetLaenderRewe().ToDictionary(x => x.Id, x => x);
                    // The entries of both kinds (fixed establishment, other facility) are merged by id. The first entry for each id
                    // wins and later duplicates are dropped.
                    var niederWarenl = fibuDatenRepo.LoadSondermeldungOSSMandantNiederlWarenl(Buchung.Buchung.MandantId, SonderMeldungOSSArtNiederWarenl.FesteNiederlassung)
                        .Values.Union(fibuDatenRepo.LoadSondermeldungOSSMandantNiederlWarenl(Buchung.Buchung.MandantId, SonderMeldungOSSArtNiederWarenl.AndereEinrichtung).Values).GroupBy(x => x.Id, x => x).ToDictionary(x => x.Key, x => x.First()); //die Ids sind nur innerhalb des Mandanten bzw. Lieferant/Kunde eindeutig. First() bedeutet hier die Dubletten zu ignorieren.

                    //im Dispatcher weiterarbeiten der UI-Thread, nur der darf meist UI-Controls ändern.
                    foreach (var oss in ossListe.OrderByDescending(x => x.Zaehler))
                    {
                        // Each entry is passed to the UI thread by its own synchronous Invoke, so
                        // rows are added one at a time in descending Zaehler order. The shown
                        // Zaehler is the stored value plus one, so a stored 0 appears as 1.
                        Dispatcher.Invoke(() =>
                        {
                            // Each amount group is null when its tax, discount and discount tax
                            // amounts are all zero, and a country id of 0 leaves the country name
                            // null.
                            Buchung.AddKorrektur(new OSSBuchungKorrekturItemModel
                            {
                                ErstelltAm = oss.ErstelltAm,
                                Datum = oss.Datum,
                                UmsatzNetto = oss.UmsatzNetto,
                                FuerLand = oss.FuerLand,
                                Bestimmungsland = BestimmungslandFromId(oss.BestimmungslandId)?.Name,
                                BestimmungslandSteuersatz = oss.BestimmungslandSteuersatz,
                                BestimmungslandBetraege = CalcOssBetraegeOrNull(oss.BestimmungslandSteuerbetrag, oss.BestimmungslandSkontobetrag, oss.BestimmungslandSkontosteuerbetrag),
                                Ursprungsland = BestimmungslandFromId(oss.UrsprungslandId)?.Name,
                                UrsprungslandSteuersatz = oss.UrsprungslandSteuersatz,
                                UrsprungslandBetraege = CalcOssBetraegeOrNull(oss.UrsprungslandSteuerbetrag, oss.UrsprungslandSkontobetrag, oss.UrsrpungslandSkontosteuerbetrag),
                                Umsatzart = oss.Umsatzart,
                                NiederlWarenl = NiederWarenlFromOss(oss),
                                NiederlWarenlTitle = BuchungZusatzInfoSondermeldungOSS.GetNiederlWarenlTitle(oss.Umsatzart),
                                Status = GetStatusFromOss(oss),
                                Zaehler = oss.Zaehler + 1
                            });
                        });
                    }

                    #region Local-Functions3
                    string GetStatusFromOss(BuchungSondermeldungOSS oss)
                    {
                        // Parts are joined with " - ", for example "<correction status> - Ist
                        // gemeldet.". When the correction status is None, only the reporting
                        // part is shown.
                        string status = string.Empty;
                        if (oss.Korrekturstatus != SondermeldungOSSKorrekturstatuse.None)
                        {
                            status = Strings.AppendText(status, " - ") + new DescriptiveEnumConverter(typeof(SondermeldungOSSKorrekturstatuse) ).ConvertToString(oss.Korrekturstatus);
                        }

                        if (oss.IstGemeldet)
                        {
                            status = Strings.AppendText(status, " - ") + "Ist gemeldet.";
                        }
                        else
                        {
                            status = Strings.AppendText(status, " - ") + "Noch nicht gemeldet.";
                        }

                        return status;
                    }
                    #endregion Local-Functions3
                    #region Local-Functions
                    // Only ids found in the loaded country list give real names. An unknown id
                    // still gets a placeholder Land whose name carries the id, for example 42
                    // becomes "Land mit Id 42 unbekannt", so the row is not left blank.
                    Stammdaten.Land BestimmungslandFromId(long landId)
                    {
                        if (landId == 0)
                        {
                            return null;
                        }

                        if (!laender.TryGetValue(landId, out var land))
                        {
                            land = new Stammdaten.Land { Name = $"Land mit Id {landId} unbekannt" };
                        }

                        return land;
                    }
                    #endregion Local-Functions
                    #region Local-Functions2
                    // A positive object id is looked up in the merged dictionary, and its country
                    // trade name is shown. An id with no match is shown between markers, for
                    // example 17 becomes "!!! 17 !!!". An id of 0 or below falls back to the free
                    // text stored on the entry.
                    string NiederWarenlFromOss(BuchungSondermeldungOSS oss)
                    {
                        if (oss.NiederWarenlObjId > 0)
                        {
                            if (!niederWarenl.TryGetValue(oss.NiederWarenlObjId, out var niederWarenlObj))
                            {
                                return $"!!! {oss.NiederWarenlObjId} !!!";
                            }

                            return niederWarenlObj.HandelsnameLand;
                        }
                        else
                        {
                            return oss.NiederlWarenl;
                        }
                    }
                    #endregion Local-Functions2
                }
                catch (Exception ex)
                {
                    // The error is shown with no owner window, and the window is closed on the UI
                    // thread. The finally block below still runs afterwards.
                    Dispatcher.Invoke(() =>
                    {
                        ClientExceptionHelper.ShowError(null, ex);
                        Buchung.IsBusy = false;
                        Close();
                    });
                }
                finally
                {
                    // IsBusy is cleared on every path, again from the background thread.
                    Buchung.IsBusy = false;
                    Dispatcher.Invoke(() =>
                    {
                        // This runs only when the window does not already size to its content.
                        // MaxHeight is set to the screen's working area and SizeToContent is
                        // switched to WidthAndHeight, so WPF fits the window to the loaded rows
                        // without growing past the screen. Both settings are then restored. If no
                        // screen is found, or its working area is 100 or less high, the window is
                        // left as it is.
                        if (SizeToContent != SizeToContent.WidthAndHeight)
                        {
                            var currentScreen = WpfScreen.GetScreenFrom(this);
                            if (currentScreen != null && currentScreen.WorkingArea.Height > 100)
                            {
                                var maxH = MaxHeight;
                                MaxHeight = currentScreen.WorkingArea.Height;

                                var stC = SizeToContent;
                                SizeToContent = SizeToContent.WidthAndHeight;
                                MaxHeight = maxH;
                                SizeToContent = stC;
                            }
                        }
                    });
                }
            });
        }

        /// <summary>
        /// Only Escape is acted on; other keys pass through, since e.Handled is never set.
        /// </summary>
        private void window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != System.Windows.Input.Key.Escape)
            {
                return;
            }

            Close();
        }

        /// <summary>
        /// Returns null only when all three amounts are exactly zero, so the row shows no amount
        /// group. For example, (0, 0, 0) gives null, while (19.00, 0, 0) gives a model.
        /// </summary>
        internal static OSSCalcLandBetraegeModel CalcOssBetraegeOrNull(decimal steuerbetrag, decimal skontobetrag, decimal skontosteuerbetrag)
        {
            return steuerbetrag == decimal.Zero && skontobetrag == decimal.Zero && skontosteuerbetrag == decimal.Zero
                ? null
                : new OSSCalcLandBetraegeModel(steuerbetrag, skontobetrag, skontosteuerbetrag);
        }
        #endregion Methods 
    }
}
