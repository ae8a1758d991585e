/*
 * Shows accrual and deferral bookings in the inherited booking grid, backed by this control's own
 * bindable list. LoadAndDisplay throws until Management is set, empties the list, reloads it from
 * the management object and then calls FilterGrid. FilterGrid copies the inherited filter settings
 * into a private filter object and applies it to the list. It then passes the non-deleted entries,
 * sorted, plus a map of deleted ones to the base Display. ReplaceBuchung keeps this list in step
 * after the base list replaces a booking.
 */
using Vallalia.ComponentModel;
using Vallalia.Common;
using Vallalia.Common.Controls;
using Vallalia.Fibu;
using Vallalia.Rechnungswesen.Lib;
using Vallalia.Rechnungswesen.UI;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen.Rechnungsabgrenzungen
{
    /// <summary>
    /// Steuerungselement für die Darstellung und Verarbeitung der Rechnungsabgrenzungen als Liste
    /// </summary>
    public sealed class RechnungsabgrenzungenListControl : BuchungenListControl
    {
        #region private Fields

        /// <summary>
        /// Holds deleted entries as well; they are left out only where the list is read, by
        /// FilterGrid and GetRechnungsabgrenzungGruppen.
        /// </summary>
        private readonly Vallalia.ComponentModel.BindingListView<RechnungsabgrenzungBilanz> rechnungsabgrenzungen;
        /// <summary>
        /// A single filter instance is reused; FilterGrid overwrites all of its criteria before
        /// each use.
        /// </summary>
        readonly RechnungsabgrenzungFilter rechnungsabgrenzungFilter;

        #endregion

        /// <summary>
        /// Initialisiert eine neue Instanz.
        /// </summary>
        public RechnungsabgrenzungenListControl()
        {
            rechnungsabgrenzungen = new Vallalia.ComponentModel.BindingListView<RechnungsabgrenzungBilanz>();
            rechnungsabgrenzungFilter = new RechnungsabgrenzungFilter();
            colCheck.Visible = true;
        }

        #region Methods

        /// <summary>Initialisiert das Steuerungselement.</summary>
        /// <param name="management">Das Buchungsmanagement.</param>
        public void Init(BuchungBaseManagement management)
        {
            base.Init(management, BuchungenListTyp.Rechnungsabgrenzungen, true);
        }

        /// <summary>
        /// Prüft die dynamisch einzublendenden Spalten und blendet die für
        /// Rechnungsabgrenzungen nicht benötigten Spalten aus.
        /// </summary>
        protected override void CheckDynamicColumns()
        {
            // The base runs first so that hiding these columns afterwards wins over any visibility
            // the base sets.
            base.CheckDynamicColumns();
            colSondermeldungOSS.Visible = false;
            colUStVAKorrektur.Visible = false;
            colUStVAMinderung.Visible = false;
            colUStIdNummer.Visible = false;
            colUStVA13B.Visible = false;
            colLeistungsdatum.Visible = false;
            colRechnungseingang.Visible = false;
        }

        /// <summary>Gibt alle Gruppenbezeichnungen von Rechnungsabgrenzungen zurück.</summary>
        public IEnumerable<string> GetRechnungsabgrenzungGruppen()
        {
            // Skips deleted entries and entries with a null or empty group. Distinct uses ordinal,
            // case-sensitive comparison, so "Miete" and "miete" are both returned. The query is
            // lazy and reflects the list at enumeration time.
            return rechnungsabgrenzungen
                .Where(i => !i.Geloescht && !String.IsNullOrEmpty(i.Gruppe))
                .Select(i => i.Gruppe)
                .Distinct();
        }

        /// <summary>Lädt die Rechnungsabgrenzungen und zeigt sie an.</summary>
        public void LoadAndDisplay()
        {
            if (Management == null)
            {
                throw new InvalidOperationException("Das Steuerungselement wurde noch nicht initialisiert.");
            }

            ShowLoadingInfo("Rechnungsabgrenzungen werden geladen...");

            // Bereits geladenen Daten leeren.
            rechnungsabgrenzungen.RemoveFilter();
            rechnungsabgrenzungen.Clear();

            try
            {
                // Only the dictionary's values are kept. If loading throws, the error is shown and
                // the list stays empty.
                rechnungsabgrenzungen.AddRange(Management.LoadRechnungsabgrenzungen(Management.Mandant.Id, true).Values);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
            }
            finally
            {
                // In the finally block the loading hint is cleared whether or not the load failed.
                ShowLoadingInfo(string.Empty);
            }

            // Runs after a failed load too, so the grid then shows an empty list.
            FilterGrid();
        }

        /// <summary>Verschmilzt das übergebene <see cref="ToolStrip"/> mit dem von diesem Steuerungselement
        /// genutzten Toolstrip.</summary>
        public void MergeToolStrip(ToolStrip strip)
        {
            if (strip == null)
            {
                throw new ArgumentNullException("strip");
            }

            // Items of the given strip are merged into the control's own ToolStrip.
            ToolStripManager.Merge(strip, ToolStrip);
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Filtert die Rechnungsabgrenzungen und zeigt sie an.
        /// </summary>
        protected override void FilterGrid()
        {
            base.FilterGrid();
            // The previous filter is dropped so that every call filters the full list; with no
            // active filter, all entries remain.
            rechnungsabgrenzungen.RemoveFilter();

            if (IsFilterActive)
            {
                // The filter reads only its own fields, so the current settings must be copied
                // here on every call.
                rechnungsabgrenzungFilter.FilterDatumVon = this.FilterDatumVon;
                rechnungsabgrenzungFilter.FilterDatumBis = this.FilterDatumBis;
                rechnungsabgrenzungFilter.FilterNummerVon = this.FilterNummerVon;
                rechnungsabgrenzungFilter.FilterNummerBis = this.FilterNummerBis;
                rechnungsabgrenzungFilter.FilterStsId = this.FilterStsId;
                rechnungsabgrenzungFilter.FilterKostenstelleId = this.FilterKostenstelleId;
                rechnungsabgrenzungFilter.FilterKostentraegerId = this.FilterKostentraegerId;
                rechnungsabgrenzungFilter.FilterSearchText = this.FilterSearchText;
                rechnungsabgrenzungFilter.FilterSearchBeleg = this.FilterSearchBeleg;
                rechnungsabgrenzungFilter.FilterKonten = this.FilterKonten;
                rechnungsabgrenzungFilter.FilterOnlyKorrigiert = this.FilterOnlyKorrigiert;
                rechnungsabgrenzungen.ApplyCustomFilter(rechnungsabgrenzungFilter);
            }

            // Maps item numbers to deletion info for deleted entries that pass the filter. It is
            // filled only for default or Belegdatum ordering and is otherwise passed empty. Add
            // throws if two deleted entries share a Nummer.
            var deleteInfoOpt = new Dictionary<long, BuchungGeloeschtSimple>(rechnungsabgrenzungen.Count);
            if (FilterOrderBy == BuchungListeOrderBy.Default || FilterOrderBy == BuchungListeOrderBy.Belegdatum)
            {
                foreach (var i in rechnungsabgrenzungen.Where(i => i.Geloescht))
                {
                    deleteInfoOpt.Add(i.Nummer,
                        new RechnungsabgrenzungGeloeschtSimple() { Nummer = i.Nummer, RechnungsabgrenzungId = i.RechnungsabgrenzungId });
                }
            }

            // Only non-deleted entries are sorted and displayed; deleted ones reach Display only
            // through deleteInfoOpt.
            Display(BuchungBilanzTypen.Rechnungsabgrenzung, BuchungSearchDates.Unbenutzt_None, false,
                BuchungUtils.SortBuchungsliste<RechnungsabgrenzungBilanz>(
                                Management,
                                rechnungsabgrenzungen.Where(i => !i.Geloescht),
                                FilterOrderBy,
                                FilterOrderByDescending),
                deleteInfoOpt,
                false,
                FilterOrderByDescending);
        }

        #endregion

        /// <summary>
        /// Ersetzt die Buchung auch in der Liste der Rechnungsabgrenzungen.
        /// </summary>
        /// <returns>Falls true, dann wurde die Rechnungsabgrenzung ersetzt</returns>
        public override bool ReplaceBuchung(BuchungBilanz buchung)
        {
            // Bookings of any other type return false without calling the base.
            var raBilanz = buchung as RechnungsabgrenzungBilanz;
            // The local list is updated only when the base reports a successful replacement; the
            // && skips the base call for non-matching types.
            if (raBilanz != null && base.ReplaceBuchung(buchung))
            {
                // Finds the first entry with the same RechnungsabgrenzungId; the Nummer is not
                // compared.
                var index = rechnungsabgrenzungen.FindIndex(i =>
                {
                    return (i.RechnungsabgrenzungId == raBilanz.RechnungsabgrenzungId);
                });
                // If no local entry matches, the method still returns true and leaves the list
                // unchanged.
                if (index >= 0)
                {
                    // Removing and inserting at the same index keeps the entry's position in the
                    // list.
                    rechnungsabgrenzungen.RemoveAt(index);
                    rechnungsabgrenzungen.Insert(index, raBilanz);
                }

                return true;
            }

            return false;
        }

        /// <summary>Gibt den <see cref="BuchungBaseManagement"/> zurück.</summary>
        private BuchungBaseManagement Management { get { return base.Management as BuchungBaseManagement; } }

        /// <summary>
        /// Include rejects an item at the first criterion it fails. Zero, MinValue, empty and false
        /// mean the criterion is off, except FilterNummerVon, which is always compared.
        /// </summary>
        private class RechnungsabgrenzungFilter : Vallalia.ComponentModel.BindingListView<RechnungsabgrenzungBilanz>.ICustomFilter
        {
            public DateTime FilterDatumVon;
            public DateTime FilterDatumBis;
            public long FilterNummerVon;
            public long FilterNummerBis;
            public long FilterStsId;
            public long FilterKostenstelleId;
            public long FilterKostentraegerId;
            public ReadOnlyCollection<long> FilterKonten;
            public string FilterSearchText;
            public string FilterSearchBeleg;
            public bool FilterOnlyKorrigiert;

            /// <summary>
            /// These converters turn enum values into their descriptive text, so the text search
            /// can match Intervall and Ausfuehrungstag by that text.
            /// </summary>
            readonly DescriptiveEnumConverter intervallConverter;
            readonly DescriptiveEnumConverter ausfuehrungstagConverter;

            public RechnungsabgrenzungFilter()
            {
                intervallConverter = new DescriptiveEnumConverter(typeof(DauerbuchungIntervall));
                ausfuehrungstagConverter = new DescriptiveEnumConverter(typeof(DauerbuchungAusfuehrungstag));
            }

            public string Description { get { return string.Empty; } }

            public bool Include(RechnungsabgrenzungBilanz item)
            {
                // The lower bound applies to Belegdatum, but the upper bound applies to
                // Faelligdatum. For example, with Von 1 Jan and Bis 31 Mar, an item dated 15 Feb
                // that is due 30 Apr is rejected.
                if (FilterDatumVon != DateTime.MinValue && item.Belegdatum < FilterDatumVon) return false;

                // When an upper bound is set, items without a due date (MinValue) are always
                // rejected.
                if (FilterDatumBis != DateTime.MinValue && (item.Faelligdatum == DateTime.MinValue || item.Faelligdatum > FilterDatumBis)) return false;

                // There is no "is set" guard: with 0, every non-negative number passes, and with
                // 100, item 99 is rejected.
                if (FilterNummerVon > item.Nummer) return false;

                // A value of 0 means no upper limit; a value of 50 rejects item 51.
                if (FilterNummerBis > 0 && FilterNummerBis < item.Nummer) return false;

                if (FilterStsId > 0 && item.SteuerschluesselId != FilterStsId) return false;

                if (FilterKostenstelleId > 0 && item.KostenstelleId != FilterKostenstelleId) return false;

                if (FilterKostentraegerId > 0 && item.KostentraegerId != FilterKostentraegerId) return false;

                // FilterKonten must not be null because Count is read. An item passes if either
                // its account or its contra account is in the list.
                if (FilterKonten.Count > 0 && !FilterKonten.Contains(item.KontoId) && !FilterKonten.Contains(item.GKontoId)) return false;

                // Case-insensitive substring match; when a search string is set, items without a
                // Belegnummer are rejected.
                if (!string.IsNullOrEmpty(FilterSearchBeleg) &&
                    (string.IsNullOrEmpty(item.Belegnummer) || item.Belegnummer.IndexOf(FilterSearchBeleg, StringComparison.OrdinalIgnoreCase) == -1))
                {
                    return false;
                }

                // The item passes if the text occurs, ignoring case, in the additional text, the
                // group, the interval text or the execution-day text; it is rejected only if all
                // four miss.
                if (!string.IsNullOrEmpty(FilterSearchText) &&
                    (string.IsNullOrEmpty(item.Zusatztext) || item.Zusatztext.IndexOf(FilterSearchText, StringComparison.OrdinalIgnoreCase) == -1) &&
                    (string.IsNullOrEmpty(item.Gruppe) || item.Gruppe.IndexOf(FilterSearchText, StringComparison.OrdinalIgnoreCase) == -1) &&
                    (intervallConverter.ConvertToString(item.Intervall).IndexOf(FilterSearchText, StringComparison.OrdinalIgnoreCase) == -1) &&
                    (ausfuehrungstagConverter.ConvertToString(item.Ausfuehrungstag).IndexOf(FilterSearchText, StringComparison.OrdinalIgnoreCase)) == -1)
                {
                    return false;
                }

                // When set, only items with a nonzero KorrekturZaehler pass.
                if (FilterOnlyKorrigiert && item.KorrekturZaehler == 0) return false;

                return true;
            }
        }
    }
}
