/*
 * Loads a list of bookings into a sorted collection view and builds the filter choices shown for
 * it. Cost centre options and reconciliation-mark options each carry a count of matching bookings.
 * The filters are then reset and applied, and totals are recalculated. Afterwards the current
 * booking is selected by id or by capture number, and three prior-year-end balances are loaded.
 * The public wrappers run this load and then clear the busy flag on Kontoblatt.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using Vallalia.Common.OsTools.Text;
using Vallalia.Data;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Drucken;
using Vallalia.Rechnungswesen.Lib;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Models {
    internal sealed partial class KontoDisplayModel : KontoHistoryModel, INotifyPropertyChanged, IAmParsing, ISortedBuchungenContainer, IDigestKeyboard, IAutoCompleteProvider {

        /// <summary>
        /// True when k's number, read through ToLong(0), is at least the selected counter-account's
        /// number. With no FilterGegenkonto the right side is a null long?, so the comparison is
        /// false.
        /// </summary>
        private bool lt(KontoSearchResult k) {
            return k.Number.ToLong(0) >= FilterGegenkonto?.Number.ToLong(0);
        }

        private void LoadErfassungen(List<Buchung> allBuchungen, bool ignoreThreading) {
            // Stays true while the filter properties below are reassigned, and is cleared before
            // ApplyFilter is called explicitly.
            _ignoreChange = true;
            BuchungenRaw = new ListCollectionView(allBuchungen) {
                CustomSort = new BuchungComparer(this)
            };

            _loaded = true;
            // Options are the item built with true, then "<leer>" and "<any>" with their counts,
            // then one item per distinct KostenstellenNr. Each per-number item takes its id and
            // name from the first booking in its group. For example, numbers "10", "10" and ""
            // give "<leer>" 1, "<any>" 2 and "10" 2, sorted logically by Nummer. When
            // HasKostenstelle is false, Kostenstellen is left as it was.
            if (HasKostenstelle) {
                Kostenstellen = new List<FilterContentItem>(
                    new List<FilterContentItem>() {
                        new FilterContentItem(true),
                        new FilterContentItem(0, "<leer>", "ist leer", BuchungenRaw.OfType<Buchung>().Count(k => string.IsNullOrEmpty(k.KostenstellenNr))),
                        new FilterContentItem(-1, "<any>", "irgendeine", BuchungenRaw.OfType<Buchung>().Count(k => !string.IsNullOrEmpty(k.KostenstellenNr))),
                    }
                    .Union(BuchungenRaw.OfType<Buchung>()
                        .Where(k => !string.IsNullOrEmpty(k.KostenstellenNr)).GroupBy(k => k.KostenstellenNr)
                        .Select(g => {
                            var b = g.First();
                            return new FilterContentItem(b.KostenstellenId, b.KostenstellenNr, b.KostenstellenName, g.Count());
                        })
                    ).OrderBy(i => i.Nummer, LogicalStringComparer.Instance));
            }
            FilterGegenkonto = null;
            FilterKostenstelle = Kostenstellen?.FirstOrDefault();
            _ignoreChange = false;
            ApplyFilter();
            CalcBuchungen();
            if (!ignoreThreading) OnPropertyChanged("Buchungen");

            // The pattern matches only non-null, nonzero values. The id takes precedence, and the
            // capture number is used only when no id is set.
            if (_erfassungsId is { } id and not 0) {
                AktuelleBuchung = BuchungenRaw.OfType<Buchung>().FirstOrDefault(b => b.Id == id);
            }
            else if (_erfassungsNummer is { } nummer and not 0) {
                AktuelleBuchung = BuchungenRaw.OfType<Buchung>().FirstOrDefault(b => b.ErfassungsNummer == nummer);
            }
            // The offsets -1, -2 and -3 select the three prior-year-end balances.
            ObenVorjahrEnde = LoadKontoWerteSaldo(-1);
            ObenVorVorjahrEnde = LoadKontoWerteSaldo(-2);
            ObenVorVorVorjahrEnde = LoadKontoWerteSaldo(-3);

            // Marks load unless preloading is switched off, though they still load if the
            // reconciliation circles are already loaded. The callback marshals the list rebuild
            // onto the UI dispatcher.
            if (!Kontoblatt.Options.AbstimmkennzeichenNichtVorladen || AbstimmModel is { AbstimmKreiseLoaded: true }) {
                AbstimmModel.LoadAbstimmKreise(() => {
                    Kontoblatt.SystemModel.Dispatcher.Invoke(() => {
                        // Bookings without a mark, or whose circle is not even, are grouped by
                        // AbstimmKreisEven. This yields up to two "<nicht abg.>" items with id -1,
                        // one per flag value, followed by one item per distinct mark.
                        Abstimmkennzeichen = new ObservableCollection<FilterContentItem>(
                            new List<FilterContentItem>() {
                                new FilterContentItem(true),
                                new FilterContentItem(0, "<leer>", "ist leer", BuchungenRaw.OfType<Buchung>().Count(k => !k.AbstimmKennzeichen.HasValue)),
                            }
                            .Union(BuchungenRaw.OfType<Buchung>()
                                .Where(k => !k.AbstimmKennzeichen.HasValue || !k.AbstimmKreisEven).GroupBy(k => k.AbstimmKreisEven).Select(g => {
                                    var b = g.First();
                                    return new FilterContentItem(-1, "<nicht abg.>", string.Empty, g.Count(), b.AbstimmKreisEven);
                                })
                            )
                            .Union(BuchungenRaw.OfType<Buchung>()
                                .Where(k => k.AbstimmKennzeichen.HasValue).GroupBy(k => k.AbstimmKennzeichen).Select(g => {
                                    var b = g.First();
                                    return new FilterContentItem(b.AbstimmKennzeichen.Value, b.AbstimmKennzeichen.Value.ToString(),"", g.Count(),b.AbstimmKreisEven);
                                })
                            ).OrderBy(i => i.Nummer, LogicalStringComparer.Instance));
                        // When reconciled bookings are hidden, the first id -1 item is
                        // preselected; otherwise the first item is.
                        FilterAbstimmkennzeichen = !AbgestimmteErfassungenAusblenden ? Abstimmkennzeichen.FirstOrDefault():Abstimmkennzeichen?.FirstOrDefault(x => x.Id == -1);
                    });
                });
            }
        }

        internal void LoadErfassungenElse() {
            Kontoblatt.IsBusy = false;
        }

        internal void LoadErfassungenIgnoreThread(List<Buchung> list, bool ignoreThreading) {
            LoadErfassungen(list, ignoreThreading);
            Kontoblatt.IsBusy = false;
        }
    }
}
