/*
 * Shows the correction history of one booking in a window. When the window loads, a background
 * task fetches the UStVA records for the booking's Id and looks up tax keys and account numbers
 * through caches that live for that one run. Records are handled highest Zaehler first, and each
 * becomes an item model with its account rows, built and added to the Buchung model on the UI
 * thread. IsBusy is set while this runs. A failure shows the error and closes the window.
 */
using Vallalia.Common.Ui;
using Vallalia.ComponentModel;
using Vallalia.Data;
using Vallalia.Data.Rechnungswesen.Repositories;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Rechnungswesen.UStVA.ViewModels;
using DrariRia;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Vallalia.Rechnungswesen.UStVA.Views
{
    /// <summary>
    /// Interaction logic for UStVASecond_BuchungKorrekturWindow.xaml
    /// </summary>
    internal partial class UStVASecond_BuchungKorrekturWindow : WindowBaseExt
    {
        /// <summary>
        /// InitializeComponent runs before the null check, so a null booking throws only after the
        /// XAML has been built. DataContext and Buchung then refer to the same model instance.
        /// </summary>
        public UStVASecond_BuchungKorrekturWindow(BuchungBilanzBase buchung)
        {
            InitializeComponent();

            if (buchung == null)
            {
                throw new ArgumentNullException("buchung");
            }

            this.DataContext = this.Buchung = new UStVASecond_BuchungKorrekturModel(buchung);
        }

        protected override void WindowLoaded()
        {
            base.WindowLoaded();

            // Loading runs on a thread-pool task so the window can appear first. Changes to the
            // Buchung model's collection are marshalled back through Dispatcher.Invoke.
            Task.Factory.StartNew(() =>
            {
                this.Buchung.IsBusy = true;

                try
                {
                    using (var rep = DataFactoryRegistrar.ResolveRepository<IUStVARepository>())
                    {
                        // These caches and repositories stay null until the inner using block
                        // assigns them. loadSts and loadKto dereference them without checks, so
                        // neither function may be called before that point.
                        Dictionary<long, Steuerschluessel>? stss = null;
                        Dictionary<long, IKontoSimple>? ktos = null;
                        Wirtschaftsjahr? wj = null;
                        IKontoRepository? kontoRep = null;
                        ISteuerschluesselRepository? stsStamRep = null;
                        // An id of 0 means no tax key and yields null. Any other id hits the
                        // repository once, and whatever comes back is stored in stss and reused
                        // for later calls with the same id.
                        Steuerschluessel? loadSts(long stsId)
                        {
                            if (stsId == 0)
                            {
                                return null;
                            }

                            if (!stss.TryGetValue(stsId, out var sts))
                            {
                                stss.Add(stsId, sts = stsStamRep.LoadSteuerschluessel(stsId));
                            }

                            return sts;
                        };
                        // Returns the display number of an account, or null for id 0. A Sachkonto
                        // is formatted with the chart number of the loaded year, which is 0 when
                        // the year or chart is missing. A Personenkonto is formatted directly. Any
                        // other result is cached as null and shown as a marker, so id 4711 gives
                        // "!!! 4711 !!!".
                        string? loadKto(long ktoId)
                        {
                            if (ktoId == 0)
                            {
                                return null;
                            }

                            if (!ktos.TryGetValue(ktoId, out var kto))
                            {
                                var k = kontoRep.GetKonto(ktoId);

                                if (k is Sachkonto sk)
                                {
                                    ktos.Add(ktoId, kto = SachkontoSimple.CreateSimple(sk, wj?.Kontenplan?.Nummer ?? 0));
                                }
                                else if (k is Personenkonto pk)
                                {
                                    ktos.Add(ktoId, kto = PersonenkontoSimple.CreateSimple(pk));
                                }
                                else
                                {
                                    ktos.Add(ktoId, null);
                                }
                            }

                            return kto?.DisplayNummer ?? $"!!! {ktoId} !!!";
                        }

                        // kontoRep and stsStamRep are assigned by these using statements
                        // themselves, so the local functions only work while these repositories
                        // are open.
                        using (kontoRep = DataFactoryRegistrar.ResolveRepository<IKontoRepository>())
                        using (var stammRep = DataFactoryRegistrar.ResolveRepository<IFibuStammRepository>())
                        using (stsStamRep = DataFactoryRegistrar.ResolveRepository<ISteuerschluesselRepository>())
                        {
                            // The lookup takes a one-element id array and returns a dictionary
                            // keyed by booking id. A missing key is treated like an empty list.
                            var usvBuchungen = rep.UStVASecond_LoadUStVABuchungen(new[] { this.Buchung.Buchung.Id });

                            if (!usvBuchungen.TryGetValue(this.Buchung.Buchung.Id, out var buchungen))
                            {
                                buchungen = new List<UStVASecondBuchung>();
                            }

                            if (buchungen.Count == 0)
                            {
                                // Returning here still runs the finally block, which clears
                                // IsBusy, and the window stays open with no entries.
                                return;
                            }

                            stss = new Dictionary<long, Steuerschluessel>();
                            ktos = new Dictionary<long, IKontoSimple>();
                            // The year is loaded with its chart of accounts, whose number formats
                            // the account numbers; a missing year leaves wj null (chart number 0).
                            wj = stammRep.GetWirtschaftsjahr(this.Buchung.Buchung.MandantId, this.Buchung.Buchung.WirtschaftsjahrId, loadKontenplan: true);

                            foreach (var usb in buchungen.OrderByDescending(x => x.Zaehler))
                            {
                                // A record that carries only a tax key id gets the key from the
                                // cache, marked as loaded between BeginInit and EndInit.
                                if (usb.Steuerschluessel == null && usb.SteuerschluesselId > 0)
                                {
                                    usb.BeginInit();
                                    usb.Steuerschluessel = loadSts(usb.SteuerschluesselId);
                                    usb.SteuerschluesselLoaded = true;
                                    usb.EndInit();
                                }

                                // Invoke is synchronous, so the background task waits here. The
                                // repositories therefore stay open while loadSts and loadKto run
                                // on the UI thread.
                                base.Dispatcher.Invoke(() =>
                                {
                                    // VAMonatJahr pads the month to two digits and the year to
                                    // four, so month 3 starts as "03.". Kz13B shows the shortened
                                    // paragraph or null, and a UStVAMinderungKz of 0 becomes null.
                                    var buB = new UStVASecond_BuchungKorrekturItemModel
                                    {
                                        ErstelltAm = usb.ErstelltAm,
                                        VAMonatJahr = $"{usb.VAMonat:00}.{usb.VAJahr:0000}",
                                        Datum = usb.Datum,
                                        Kz13B = UStVA13BSachverhalt.TryGetPg13B(usb.Kz13B, out var s) ? s.ShortedParagraph : null,
                                        IstGemeldetZM = usb.IstGemeldetZM,
                                        IstGemeldetUStVA = usb.IstGemeldetUStVA,
                                        Korrekturstatus = usb.Korrekturstatus,
                                        IdNummerBinnenmarkt = usb.IdNummerBinnenmarkt,
                                        UStVAMinderungKz = usb.UStVAMinderungKz == 0 ? default(int?) : usb.UStVAMinderungKz,
                                        StsNr = loadSts(usb.SteuerschluesselId)?.Nummer
                                    };
                                    var typDec = new DescriptiveEnumConverter(typeof(BuchungBilZusatzBetraege));

                                    // Konto and Gegenkonto both use usb.Betrag as the base, each
                                    // with its own amount and no tax key (0L). They are followed
                                    // by the additional amounts ordered by Typ and labelled by the
                                    // enum converter. Union drops tuples equal in all five values,
                                    // so identical rows appear once.
                                    foreach (var (kontoId, typStr, bg, betr, stsId) in new[]
                                    {
                                        (usb.KontoId, "Konto", usb.Betrag, usb.BetragKonto, 0L),
                                        (usb.GKontoId, "Gegenkonto", usb.Betrag, usb.BetragGegenkonto, 0L)
                                    }.Union(
                                        usb.Zusaetze.OrderBy(x => x.Typ).Select(x => (x.KontoId, typDec.ConvertToString(x.Typ), x.Bemessungsgrundlage, x.Betrag, x.SteuerschluesselId))))
                                    {
                                        // Rows whose account id is 0 add no account line.
                                        if (kontoId != 0)
                                        {
                                            buB.AddKonto(new UStVASecond_BuchungKorrekturItemKontoModel
                                            {
                                                KontoNr = loadKto(kontoId),
                                                Bemessungsgrundlage = bg,
                                                Betrag = betr,
                                                Typ = typStr,
                                                StsNr = loadSts(stsId)?.Nummer
                                            });
                                        }
                                    }

                                    this.Buchung.AddKorrektur(buB);
                                });
                            }
                        }
                    }
                }
                catch (Exception exc)
                {
                    // The error is shown on the UI thread, then busy is cleared and the window
                    // closed. The finally block also clears IsBusy from the background thread.
                    base.Dispatcher.Invoke(() =>
                    {
                        ClientExceptionHelper.ShowError(null, exc);

                        this.Buchung.IsBusy = false;
                        this.Close();
                    });
                }
                finally
                {
                    this.Buchung.IsBusy = false;
                }
            });
        }

        private void window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.Close();
            }
        }

        internal UStVASecond_BuchungKorrekturModel Buchung { get; }
    }
}
