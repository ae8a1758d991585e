/*
 * Lists the standing bookings of the current client in the shared bookings grid of the base class.
 * LoadAndDisplay reloads all standing bookings through the management object into a local list,
 * including deleted ones, and then calls FilterGrid. FilterGrid copies the base-class filter
 * settings into a private filter object, applies it to the list, gathers deleted bookings for
 * date-ordered lists, and passes the sorted non-deleted bookings to Display. Init must be called
 * before LoadAndDisplay, or it throws. ReplaceBuchung keeps the local list in step with the grid
 * after a booking changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Linq;
using Vallalia.Common;
using Vallalia.ComponentModel;
using C1.Win.C1FlexGrid;

namespace Vallalia.Rechnungswesen.Dauerbuchungen
{
    /// <summary>
    /// Erzeugt ein Steuerungselement, das ein Dauerbuchungsliste anzeigt.
    /// </summary>
    public sealed class DauerbuchungenListControl : BuchungenListControl
    {
        /// <summary>
        /// Holds every loaded standing booking, deleted ones included. The deleted ones are hidden
        /// from the rows but used for the deleted-bookings dictionary in FilterGrid.
        /// </summary>
        private readonly Vallalia.ComponentModel.BindingListView<DauerbuchungBilanz> dauerbuchungen;
        private readonly DauerbuchungenFilter dauerbuchungenFilter;

        #region Constructor // used with Designer
        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="DauerbuchungenListControl"/> Klasse.
        /// </summary>
        public DauerbuchungenListControl()
        {
            dauerbuchungen = new Vallalia.ComponentModel.BindingListView<DauerbuchungBilanz>();
            dauerbuchungenFilter = new DauerbuchungenFilter();

            // The check column of the base grid is made visible for this list.
            colCheck.Visible = true;
        }
        #endregion						

        #region Public Methods
        /// <summary>
        /// Initialisiert das Steuerungselement.
        /// </summary>
        /// <param name="management">
		/// Das Verwaltungsobjekt für die Dauerbuchungen.
		/// </param>
        public void Init(BuchungBaseManagement management)
        {
            Init(management, BuchungenListTyp.Dauerbuchungen, true);
        }

        /// <summary>
        /// Ermittelt die verfügbaren Gruppen aus den geladenen Buchungen.
        /// </summary>
        /// <returns>
        /// Die Liste der verwendeten Gruppen.
        /// </returns>
		public IEnumerable<string> GetDauerbuchungGruppen()
        {
            // Deleted bookings and empty group names are skipped, and Distinct lists each name
            // once. The query runs lazily, so it reflects the list at the time it is enumerated.
            // It is not sorted here.
            return  dauerbuchungen.Where(i => !i.Geloescht && !string.IsNullOrEmpty(i.Gruppe)).Select(i => i.Gruppe).Distinct();
        }

        public void LoadAndDisplay()
        {
            // Management is null both before Init and when the object passed to Init is not a
            // BuchungBaseManagement.
            if (Management == null)
            {
                throw new InvalidOperationException("Das Steuerungselement wurde noch nicht initialisiert.");
            }

            ShowLoadingInfo("Dauerbuchungen werden geladen...");

            // The filter is removed and the list emptied before loading, so nothing from a
            // previous load remains. If loading fails, the error is shown, the list stays empty
            // and FilterGrid still shows an empty grid.
            dauerbuchungen.RemoveFilter();
            dauerbuchungen.Clear();
            try
            {
                dauerbuchungen.AddRange(Management.LoadDauerbuchungen(Management.Mandant.Id, true).Values);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(this, ex);
            }
            finally
            {
                // The loading message is cleared in every case, even after an error.
                ShowLoadingInfo(string.Empty);
            }
            FilterGrid();
        }

        public void MergeToolStrip(ToolStrip strip)
        {
            if (strip == null)
            {
                throw new ArgumentNullException("strip");
            }
            // The given strip's items are merged into this control's own ToolStrip.
            ToolStripManager.Merge(strip, ToolStrip);
        }
        #endregion

        #region BuchungenListControl overrides
        /// <summary>
        /// Blendet die für Dauerbuchungen nicht benötigten Spalten aus.
        /// </summary>
        protected override void CheckDynamicColumns()
        {
            // The base class decides its columns first; afterwards the columns that do not apply
            // to standing bookings are hidden again.
            base.CheckDynamicColumns();
            colSondermeldungOSS.Visible = false;
            colUStVAKorrektur.Visible = false;
            colUStVAMinderung.Visible = false;
            colUStIdNummer.Visible = false;
            colUStVA13B.Visible = false;
            colLeistungsdatum.Visible = false;
            colRechnungseingang.Visible = false;
        }

        /// <summary>
        /// Filtert die geladenen Buchungen und zeigt die gefilterten Daten im Datagrid.
        /// </summary>
		protected override void FilterGrid()
        {
            // filter base class conditions
            base.FilterGrid();

            // rem: dauerbuchung fields will always be filtered in this class, base class only filters standard booking fields.
            dauerbuchungen.RemoveFilter();
			// The filter object is reused, so every criterion is copied from the base-class
			// properties on each call. When no filter is active, the list stays unfiltered.
			if (IsFilterActive)
            {
				dauerbuchungenFilter.FilterDatumVon = FilterDatumVon;
				dauerbuchungenFilter.FilterDatumBis = FilterDatumBis;
				dauerbuchungenFilter.FilterNummerVon = FilterNummerVon;
				dauerbuchungenFilter.FilterNummerBis = FilterNummerBis;
				dauerbuchungenFilter.FilterStsId = FilterStsId;
				dauerbuchungenFilter.FilterKostenstelleId = FilterKostenstelleId;
				dauerbuchungenFilter.FilterKostentraegerId = FilterKostentraegerId;
				dauerbuchungenFilter.FilterSearchText = FilterSearchText;
                dauerbuchungenFilter.FilterSearchBeleg = FilterSearchBeleg;
				dauerbuchungenFilter.FilterKonten = FilterKonten;
                dauerbuchungenFilter.FilterOnlyKorrigiert = FilterOnlyKorrigiert;
                dauerbuchungen.ApplyCustomFilter(dauerbuchungenFilter);
            }

            // The dictionary stays empty unless the list is ordered by document date or due date.
            // It is keyed by Nummer, so Add throws if two deleted bookings share a number.
            Dictionary<long, BuchungGeloeschtSimple> geloeschte = new Dictionary<long, BuchungGeloeschtSimple>(dauerbuchungen.Count);
            // rem: nur die Datumslisten brauchen die "geloeschten" Buchungen
            if (FilterOrderBy == BuchungListeOrderBy.Belegdatum || FilterOrderBy == BuchungListeOrderBy.Faelligdatum)
            {
                //Get deleted buchungen from deleted view
                foreach (var geloeschteBuchung in dauerbuchungen.Where(i => i.Geloescht))
                {
                    geloeschte.Add(geloeschteBuchung.Nummer, new DauerbuchungGeloeschtSimple
                        {
                            Nummer = geloeschteBuchung.Nummer,
                            DauerbuchungId = geloeschteBuchung.DauerbuchungId,
                        });
                }
            }

            // Only non-deleted bookings are sorted and shown, in the base filter's order and
            // direction.
            Display(BuchungBilanzTypen.Dauerbuchung, BuchungSearchDates.Unbenutzt_None, false, BuchungUtils.SortBuchungsliste(Management, dauerbuchungen.Where(i => !i.Geloescht), 
                FilterOrderBy, FilterOrderByDescending), geloeschte, false, FilterOrderByDescending);
        }

        /// <summary>
        /// Tauscht eine dargestellte Dauerbuchung gegen eine im Parameter enthaltene.
        /// </summary>
		/// <param name="buchung">Die neue Dauerbuchung, die getauscht werdern soll.</param>
        /// <returns>
        /// True, wenn die Buchung getauscht wurde, sonst false.
        /// </returns>
        public override bool ReplaceBuchung(BuchungBilanz buchung)
        {
            // The local list is updated only when the argument is a standing booking and the base
            // grid accepted the swap. The match is by DauerbuchungId, and Insert at the same index
            // keeps the position. If no match is found, the local list stays as it is, but true is
            // still returned.
            if (buchung is DauerbuchungBilanz db && base.ReplaceBuchung(buchung))
			{
                // update der dauerbuchungsliste mit remove und add
                int index = dauerbuchungen.FindIndex(i => i.DauerbuchungId == db.DauerbuchungId);
                if (index >= 0)
                {
                    dauerbuchungen.RemoveAt(index);
                    dauerbuchungen.Insert(index, db);
                }

                return true;
			}
			return false;
		}
		#endregion

        #region Properties
        /// <summary>
        /// This hides the base property with a cast, and returns null when the base management is
        /// of another type.
        /// </summary>
        private BuchungBaseManagement Management => base.Management as BuchungBaseManagement;
        #endregion

        #region DauerbuchungenFilter
        /// <summary>
        /// Decides per booking whether it stays in the filtered view. For almost every criterion, a
        /// field left at 0, DateTime.MinValue or an empty string means there is no restriction.
        /// </summary>
        private class DauerbuchungenFilter : Vallalia.ComponentModel.BindingListView<DauerbuchungBilanz>.ICustomFilter
        {
			/// <summary>
			/// These converters let the search text also match the display text of the interval and
			/// execution day, not just the enum names.
			/// </summary>
			private readonly DescriptiveEnumConverter intervallConverter;
			private readonly DescriptiveEnumConverter ausfuehrungstagConverter;

			#region Conctructor
			/// <summary>
			/// Initialisiert eine neue Instanz der DauerbuchungenListControl.DauerbuchungenFilter Klasse.
			/// </summary>
			public DauerbuchungenFilter()
			{
				intervallConverter = new DescriptiveEnumConverter(typeof(DauerbuchungIntervall));
				ausfuehrungstagConverter = new DescriptiveEnumConverter(typeof(DauerbuchungAusfuehrungstag));
			}
			#endregion

			#region Public Fields
			public DateTime FilterDatumVon;
			public DateTime FilterDatumBis;
			public long FilterNummerVon;
			public long FilterNummerBis;
			public long FilterStsId;
			public long FilterKostenstelleId;
			public long FilterKostentraegerId;
			public System.Collections.ObjectModel.ReadOnlyCollection<long> FilterKonten;
			public string FilterSearchText;
            public string FilterSearchBeleg;
			public bool FilterOnlyKorrigiert;
			#endregion
            
            #region ICustomFilter Members
            /// <summary>
			/// Eine Beschreibung der Filterkriterien, die in der Verwenden-Eigenschaft implementiert sind.
			/// </summary>
			public string Description
			{
				get { return string.Empty; }
			}

			/// <summary>
			/// Ermittelt ob eine Dauerbuchung der Filter-Liste hinzugefügt werden soll.
			/// </summary>
			/// <param name="item"></param>
			/// <returns>
			/// True bei positiver Prüfung, sonst false.
			/// </returns>
			public bool Include(DauerbuchungBilanz item)
			{
				// The lower date bound is checked against Belegdatum, but the upper bound against
				// Faelligdatum. Once an upper bound is set, a booking whose Faelligdatum is
				// DateTime.MinValue is always excluded.
				if (FilterDatumVon != DateTime.MinValue && item.Belegdatum < FilterDatumVon)
                {
					return false;
                }

				if (FilterDatumBis != DateTime.MinValue && (item.Faelligdatum == DateTime.MinValue || item.Faelligdatum > FilterDatumBis))
                {
					return false;
                }

				// This check has no guard for a value greater than 0. With 0 it lets every Nummer
				// of 0 or more pass, and with 100 it drops numbers 1..99.
				if (FilterNummerVon > item.Nummer)
                {
					return false;
                }

				if (FilterNummerBis > 0 && FilterNummerBis < item.Nummer)
                {
					return false;
                }

				if (FilterStsId > 0 && item.SteuerschluesselId != FilterStsId)
                {
					return false;
                }

				if (FilterKostenstelleId > 0 && item.KostenstelleId != FilterKostenstelleId)
                {
					return false;
                }

				if (FilterKostentraegerId > 0 && item.KostentraegerId != FilterKostentraegerId)
                {
					return false;
                }

				// A booking passes if either its account or its offset account is in the list.
				if (FilterKonten.Count > 0 && !FilterKonten.Contains(item.KontoId) && !FilterKonten.Contains(item.GKontoId))
                {
					return false;
                }

                // A set document search excludes bookings that have no document number. Otherwise
                // it is a case-insensitive substring match.
                if (!string.IsNullOrEmpty(FilterSearchBeleg))
                {
                    if (string.IsNullOrEmpty(item.Belegnummer)
                        || item.Belegnummer.IndexOf(FilterSearchBeleg, StringComparison.OrdinalIgnoreCase) == -1)
                    {
                        return false;
                    }
                }

                // The search text only has to occur, ignoring case, in one of four places: the
                // additional text, the group, or the display text of the interval or of the
                // execution day.
                if (!string.IsNullOrEmpty(FilterSearchText))
				{
					bool zusatztextFound = !string.IsNullOrEmpty(item.Zusatztext)
						&& item.Zusatztext.IndexOf(FilterSearchText, StringComparison.OrdinalIgnoreCase) != -1;
					bool gruppeFound = !string.IsNullOrEmpty(item.Gruppe)
						&& item.Gruppe.IndexOf(FilterSearchText, StringComparison.OrdinalIgnoreCase) != -1;
					if (!zusatztextFound
						&& !gruppeFound
						&& intervallConverter.ConvertToString(item.Intervall).IndexOf(FilterSearchText, StringComparison.OrdinalIgnoreCase) == -1
						&& ausfuehrungstagConverter.ConvertToString(item.Ausfuehrungstag).IndexOf(FilterSearchText, StringComparison.OrdinalIgnoreCase) == -1)
					{
						return false;
					}
				}

				// When only corrected bookings are wanted, bookings with a correction counter of 0
				// are left out.
				if (FilterOnlyKorrigiert && item.KorrekturZaehler == 0)
                {
					return false;
                }

				return true;
			}
			#endregion
        }
        #endregion
    }
}
