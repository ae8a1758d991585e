/*
 * A view model for the filter panel of a booking list. The constructor builds one item model per
 * filter criterion and registers each in an identifier dictionary and an ordered list. Init or
 * InitWithFibuRep must run before use: they create the auto-complete providers and decide which
 * filters are visible for the chosen module. AssignTo turns the visible filter values into a
 * BuchungListFilter, and GetPlaintextSettings renders the changed ones as text pairs. AssignFrom,
 * Reset and Visible change every item in bulk while property-change events are held back. When
 * they finish, they can raise a single IsValueChangedVisibleFilter notification.
 */
using Vallalia.Data;
using Vallalia.Data.Rechnungswesen.Repositories;
using Vallalia.PdfToolbar.UsercontrolEx;
using DrariRia;
using DrariRia.UI.Providers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace Vallalia.Rechnungswesen.Wpf.ViewModels
{
	public sealed class FilterBuchungenModel : INotifyPropertyChanged
	{
		#region Props

		/// <summary>
		/// Holds every value of BuchungListeQuellen, in the order Enum.GetValues returns them.
		/// </summary>
		public ObservableCollection<BuchungListeQuellen> ListBuchungsherkuenfte
		{
			get;
		} = new ObservableCollection<BuchungListeQuellen>((BuchungListeQuellen[])Enum.GetValues(typeof(BuchungListeQuellen)));

		public ObservableCollection<BuchungListeOrderBy> ListBuchungOrderBy
		{
			get;
		} = new ObservableCollection<BuchungListeOrderBy>((BuchungListeOrderBy[])Enum.GetValues(typeof(BuchungListeOrderBy)));
		/// <summary>
		/// Holds every BuchungSearchDates value except Unbenutzt_None, so that value never appears
		/// as a choice.
		/// </summary>
		public ObservableCollection<BuchungSearchDates> ListZeitraumLaut
		{
			get;
		} = new ObservableCollection<BuchungSearchDates>(((BuchungSearchDates[])Enum.GetValues(typeof(BuchungSearchDates))).Where(x => x != BuchungSearchDates.Unbenutzt_None));


		/// <summary>
		/// Keyed by each item's Identifier; AssignFrom uses it to pair items between two instances
		/// of this class.
		/// </summary>
		private readonly ReadOnlyDictionary<string, IFilterBuchungenItemModel> identifierDict;
		/// <summary>
		/// Keeps the items in the order of the constructor array, so GetPlaintextSettings emits
		/// them in a stable order.
		/// </summary>
		private readonly ReadOnlyCollection<IFilterBuchungenItemModel> modelList;

		private string nummerTitle;
		private string datumTitle;

		/// <summary>
		/// A nesting counter rather than a flag: every "true" assignment to
		/// DontRaisePropertyChanged adds one, and every "false" removes one.
		/// </summary>
		private int dontRaisePropertyChanged;
		private KontoAutoCompleteProvider kontenAutoCompleteProvider;
		private SteuerschluesselAutoCompleteProvider steuerschluesselAutoCompleteProvider;
		private KostenstellenAutoCompleteProvider kostenstellenAutoCompleteProvider;
		private KostenstellenAutoCompleteProvider kostentraegerAutoCompleteProvider;

		public string NummerTitle
		{
			get { return this.nummerTitle; }
			set
			{
				// Raises PropertyChanged only on a real change; the constructor's initial
				// assignment goes through the same path.
				if(this.nummerTitle != value)
				{
					this.nummerTitle = value;
					this.OnPropertyChanged(nameof(NummerTitle));
				}
			}
		}

		public string DatumTitle
		{
			get { return this.datumTitle; }
			set
			{
				if(this.datumTitle != value)
				{
					this.datumTitle = value;
					this.OnPropertyChanged(nameof(DatumTitle));
				}
			}
		}

		public FilterBuchungenItemModel<long> NummerVon
		{
			get;
		}

		public FilterBuchungenItemModel<long> NummerBis
		{
			get;
		}

		public FilterBuchungenItemModel<DateTime> DatumVon
		{
			get;

		}

		public FilterBuchungenItemModel<DateTime> DatumBis
		{
			get;

		}

		public FilterBuchungenItemModel<BuchungSearchDates> ZeitraumLaut
		{
			get;
		}

		public FilterBuchungenItemModel<ISearchResult> Konto
		{
			get;
		}

		public FilterBuchungenItemModel<bool> KontoDirect
		{
			get;
		}

		public FilterBuchungenItemModel<ISearchResult> Steuerschluessel
		{
			get;
		}

		public FilterBuchungenItemModel<string> Belegnummer
		{
			get;
		}

		public FilterBuchungenItemModel<string> Buchungstext
		{
			get;
		}

		public FilterBuchungenItemModel<ISearchResult> Kostenstelle
		{
			get;
		}

		public FilterBuchungenItemModel<ISearchResult> Kostentraeger
		{
			get;
		}

		public FilterBuchungenItemModel<decimal> Betrag
		{
			get;
		}

		public FilterBuchungenItemModel<BooleanDefaultable> BetragEqual
		{
			get;
		}

		public FilterBuchungenItemModel<SollHabenKennzeichen> BetragSHKz
		{
			get;
		}

		public FilterBuchungenItemModel<BuchungListeQuellen> Herkunft
		{
			get;
		}

		public FilterBuchungenItemModel<BuchungListeOrderBy> OrderBy
		{
			get;
		}

		public FilterBuchungenItemModel<bool> OrderByDescending
		{
			get;
		}

		public FilterBuchungenItemModel<BooleanDefaultable> HasKommentare
		{
			get;
		}

		public FilterBuchungenItemModel<string> UStIdNummer
		{
			get;
		}


		public FilterBuchungenItemModel<bool?> UStVAKorrekturen
		{
			get;
		}

		public FilterBuchungenItemModel<int?> UStVAKorrekturenZeitraum
		{
			get;
		}

		public FilterBuchungenItemModel<bool?> UStVAKorrekturenStatusOriginal
		{
			get;
		}

		public FilterBuchungenItemModel<int?> UStVAMinderungKz
		{
			get;
		}

		public FilterBuchungenItemModel<bool> OnlyWithKorrektur
		{
			get;
		}


		#endregion

		#region Daten + ctor

		public FilterBuchungenModel()
		{
			// Both read-only views wrap the live local collections, so the items added by the loop
			// below show up in them.
			var identifierDict = new Dictionary<string, IFilterBuchungenItemModel>();
			this.identifierDict = new ReadOnlyDictionary<string, IFilterBuchungenItemModel>(identifierDict);

			var list = new List<IFilterBuchungenItemModel>();
			this.modelList = new ReadOnlyCollection<IFilterBuchungenItemModel>(list);

			this.NummerTitle = "Nummer";
			this.DatumTitle = "Datum";

			// The property assignments inside the array initializer both set the get-only
			// properties and feed each new item to the loop.
			foreach(var item in new IFilterBuchungenItemModel[]
			{
				NummerVon = new FilterBuchungenItemModel<long>("nrVon", true, "von", "ab welcher Buchungsnummer die Ergebnisse geliefert werden sollen", 0),
				NummerBis = new FilterBuchungenItemModel<long>("nrBis", true, "bis", "bis zu welcher Buchungsnummer die Ergebnisse geliefert werden sollen", 0),

				DatumVon = new FilterBuchungenItemModel<DateTime>("datVon", true, "von", "ab welchem Datum die Ergebnisse geliefert werden sollen", DateTime.MinValue),
				DatumBis = new FilterBuchungenItemModel<DateTime>("datBis", true, "bis", "bis zu welchem Datum die Ergebnisse geliefert werden sollen", DateTime.MinValue),

				ZeitraumLaut = new FilterBuchungenItemModel<BuchungSearchDates>("zeitLaut", false, "Zeitraum laut", "Soll für die Suche nach den Buchungen z.B. das Leistungsdatum mit einbezogen werden.", BuchungSearchDates.Default),

				Konto = new FilterBuchungenItemModel<ISearchResult>("kto", true, "Konto", "Alle Buchungen in dem angegebenes Konto zum tragen kommt", null),
				KontoDirect = new FilterBuchungenItemModel<bool>("ktoDir", true, null, "Bestimmt ob das Konto nur im Konto und Gegenkonto der Buchung direkt gesucht werden soll, ohne Beachtung von Steuerkonto, Skontokonto etc", false),
				Steuerschluessel = new FilterBuchungenItemModel<ISearchResult>("sts", true, "Steuerschlüssel", "Alle Buchungen in dem angegebener Steuerschlüssel zum tragen kommt", null),

				Belegnummer = new FilterBuchungenItemModel<string>("bel", true, "Belegnummer", "Sucht in der Belegnummer der Buchungen nach angegebener Angabe", string.Empty),
				Buchungstext = new FilterBuchungenItemModel<string>("txt", true, "Buchungstext", "Sucht im Buchungstext der Buchungen nach angegebener Angabe", string.Empty),

				Kostenstelle = new FilterBuchungenItemModel<ISearchResult>("solmerex", true, "Kostenstelle", "Alle Buchungen in denen angegebene Kostenstelle gesetzt wurde", null),
				Kostentraeger = new FilterBuchungenItemModel<ISearchResult>("ktr", true, "Kostenträger", "Alle Buchungen in denen angegebene Kostenträger gesetzt wurde", null),

				Betrag = new FilterBuchungenItemModel<decimal>("betr", true, "Betrag", "Sucht nach angegebenem Buchungsbetrag",-0),
				BetragEqual = new FilterBuchungenItemModel<BooleanDefaultable>("betrEq", true, null, "Soll genau nach dem Betrag gesucht werden oder größere/kleinere Beträge", BooleanDefaultable.Default),
				BetragSHKz = new FilterBuchungenItemModel<SollHabenKennzeichen>("betrSh", true, null, "Explizite Suche des Betrages als Soll oder Haben Angabe in der Buchung.", SollHabenKennzeichen.Unbekannt),

				Herkunft = new FilterBuchungenItemModel<BuchungListeQuellen>("herk", true, "Herkunft",null,BuchungListeQuellen.None),

				OrderBy = new FilterBuchungenItemModel<BuchungListeOrderBy>("order", true, "Sortierung", null, BuchungListeOrderBy.Nummer),
				OrderByDescending = new FilterBuchungenItemModel<bool>("orderDesc", true, null, null, true),
				HasKommentare = new FilterBuchungenItemModel<BooleanDefaultable>("kom", true, "Kommentare", null,BooleanDefaultable.Default),

				UStIdNummer = new FilterBuchungenItemModel<string>("ustid", true, "USt-Id", "Sucht in den Buchungen ob die angegebene USt-Id Nummer dort angegeben wurde.", string.Empty),
				UStVAKorrekturen = new FilterBuchungenItemModel<bool?>("ustkorr", true, "UStVA Korrektur",null,null),
				UStVAKorrekturenZeitraum = new FilterBuchungenItemModel<int?>("ustkorrzr", true, "gemeldet", null, null),
				UStVAKorrekturenStatusOriginal = new FilterBuchungenItemModel <bool?> ("ustkorrstatorg", true, "Abgabe", null, null),

				UStVAMinderungKz = new FilterBuchungenItemModel<int?>("ustvaminkz", true, "UStVA-Mind.", "UST-VA Minderung", null),
				OnlyWithKorrektur = new FilterBuchungenItemModel<bool>("korr", true, "Korrekturen", "Legt fest ob nur korrigierte Buchungen angezeigt werden sollen", false),
			})
			{
				// Any PropertyChanged from an item makes this model re-announce
				// IsValueChangedVisibleFilter, unless notifications are suppressed.
				item.PropertyChanged += this.filterItem_PropertyChanged;

				// Dictionary.Add throws on a duplicate identifier, so every identifier in the
				// array above must be unique.
				identifierDict.Add(item.Identifier, item);
				list.Add(item);
			}

		}

		private void filterItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			this.OnPropertyChanged("IsValueChangedVisibleFilter");
		}


		#endregion

		#region Methods

		public bool IsValueChangedVisibleFilter
		{
			get
			{
				// True when at least one visible item reports a changed value; hidden items never
				// count, whatever their value.
				return identifierDict.Values.Any(x => x.Visible && x.IsValueChanged);
			}
		}

		public bool DontRaisePropertyChanged
		{
			get
			{
				return this.dontRaisePropertyChanged > 0;
			}
			set
			{
				// A "false" on a zero counter is ignored, so the count never goes below zero.
				// Example: Visible sets true (count 1); if a caller had already set true, the
				// count goes to 2, and Visible's "false" brings it back to 1, so suppression holds
				// until the outer caller also sets false.
				if(value || this.dontRaisePropertyChanged > 0)
				{
					this.dontRaisePropertyChanged += value ? 1 : -1;
				}
			}
		}

		/// <summary>
		/// The four provider setters are private and only Init assigns them. OnPropertyChanged
		/// raises their names even while notifications are suppressed.
		/// </summary>
		public KontoAutoCompleteProvider KontenAutoCompleteProvider
		{
			private set
			{
				if(this.kontenAutoCompleteProvider != value)
				{
					this.kontenAutoCompleteProvider = value;
					this.OnPropertyChanged(nameof(KontenAutoCompleteProvider));
				}
			}
			get
			{
				return this.kontenAutoCompleteProvider;
			}
		}

		public SteuerschluesselAutoCompleteProvider SteuerschluesselAutoCompleteProvider
		{
			private set
			{
				if(this.steuerschluesselAutoCompleteProvider != value)
				{
					this.steuerschluesselAutoCompleteProvider = value;
					this.OnPropertyChanged(nameof(SteuerschluesselAutoCompleteProvider));
				}
			}
			get
			{
				return this.steuerschluesselAutoCompleteProvider;
			}
		}

		public KostenstellenAutoCompleteProvider KostenstellenAutoCompleteProvider
		{
			private set
			{
				if(this.kostenstellenAutoCompleteProvider != value)
				{
					this.kostenstellenAutoCompleteProvider = value;
					this.OnPropertyChanged(nameof(KostenstellenAutoCompleteProvider));
				}
			}
			get
			{
				return this.kostenstellenAutoCompleteProvider;
			}
		}

		public KostenstellenAutoCompleteProvider KostentraegerAutoCompleteProvider
		{
			private set
			{
				if(this.kostentraegerAutoCompleteProvider != value)
				{
					this.kostentraegerAutoCompleteProvider = value;
					this.OnPropertyChanged(nameof(KostentraegerAutoCompleteProvider));
				}
			}
			get
			{
				return this.kostentraegerAutoCompleteProvider;
			}
		}

		public void Init(BuchungenListModelVisibility modul, Mandant mandant, Wirtschaftsjahr wirtschaftsjahr)
		{
			// Passing null makes LoadInfos resolve and dispose a repository of its own.
			this.InitWithFibuRep(modul, mandant, wirtschaftsjahr, null);
		}

		public void InitWithFibuRep(BuchungenListModelVisibility modul, Mandant mandant, Wirtschaftsjahr wirtschaftsjahr, IFibuDatenRepository fibu)
		{
			if(mandant == null)
			{
				throw new ArgumentNullException("mandant");
			}

			if(wirtschaftsjahr == null)
			{
				throw new ArgumentNullException("wirtschaftsjahr");
			}

			// Accounts are looked up through the fiscal year, with debtors and creditors included.
			this.KontenAutoCompleteProvider = new KontoAutoCompleteProvider(wirtschaftsjahr)
			{
				IncludeDebitoren = true,
				IncludeKreditoren = true
			};

			this.SteuerschluesselAutoCompleteProvider = new SteuerschluesselAutoCompleteProvider(wirtschaftsjahr.KontenplanId);

			// Both providers share one type and one Mandant; only the boolean argument tells the
			// Kostenstellen instance apart from the Kostentraeger instance.
			this.KostenstellenAutoCompleteProvider = new KostenstellenAutoCompleteProvider(wirtschaftsjahr.MandantId, false);
			this.KostentraegerAutoCompleteProvider = new KostenstellenAutoCompleteProvider(wirtschaftsjahr.MandantId, true);

			// Starts with every filter visible and without a notification. Each case below then
			// hides items; a module value with no case leaves all of them visible.
			this.Visible(true, false);

			bool? isFibuAktiv;
			bool? hasKommentarPrivileg;
			switch(modul)
			{
				case BuchungenListModelVisibility.BuchungenFibu:
					// isFibuAktiv and hasKommentarPrivileg come back null when they could not be
					// determined, and the ?? defaults below decide the result in that case.
					this.LoadInfos(wirtschaftsjahr, fibu, out isFibuAktiv, out hasKommentarPrivileg);

					// An unknown permission shows the comment filter (?? true), while an unknown
					// Fibu state hides the Fibu-only filters (?? false).
					this.HasKommentare.Visible = hasKommentarPrivileg ?? true;
					this.Kostenstelle.Visible = wirtschaftsjahr?.Kostenstellen ?? false;
					this.Kostentraeger.Visible = wirtschaftsjahr?.Kostentraeger ?? false;

					this.UStIdNummer.Visible = isFibuAktiv ?? false;

					this.UStVAKorrekturen.Visible = isFibuAktiv ?? false;
					this.UStVAKorrekturenZeitraum.Visible = isFibuAktiv ?? false;
					this.UStVAKorrekturenStatusOriginal.Visible = isFibuAktiv ?? false;
					this.UStVAMinderungKz.Visible = isFibuAktiv ?? false;
					this.OnlyWithKorrektur.Visible = isFibuAktiv ?? false;

					// Needs both an active Fibu mask and an active Leistungsdatum for the Mandant;
					// if either is false or null, the filter stays hidden.
					this.ZeitraumLaut.Visible = (isFibuAktiv ?? false) && (mandant?.LeistungsdatumAktiv ?? false);

					break;

				// Handelsbilanz and Steuerbilanz hide the same set of USt, correction and period
				// filters.
				case BuchungenListModelVisibility.BuchungenHandelsbilanz:
					this.LoadInfos(wirtschaftsjahr, fibu, out isFibuAktiv, out hasKommentarPrivileg);

					this.HasKommentare.Visible = hasKommentarPrivileg ?? true;
					this.Kostenstelle.Visible = wirtschaftsjahr?.Kostenstellen ?? false;
					this.Kostentraeger.Visible = wirtschaftsjahr?.Kostentraeger ?? false;
					this.UStIdNummer.Visible = false;

					this.UStVAKorrekturen.Visible = false;
					this.UStVAKorrekturenZeitraum.Visible = false;
					this.UStVAKorrekturenStatusOriginal.Visible = false;
					this.UStVAMinderungKz.Visible = false;
					this.OnlyWithKorrektur.Visible = false;

					this.ZeitraumLaut.Visible = false;
					break;

				case BuchungenListModelVisibility.BuchungenSteuerbilanz:
					this.LoadInfos(wirtschaftsjahr, fibu, out isFibuAktiv, out hasKommentarPrivileg);

					this.HasKommentare.Visible = hasKommentarPrivileg ?? true;
					this.Kostenstelle.Visible = wirtschaftsjahr?.Kostenstellen ?? false;
					this.Kostentraeger.Visible = wirtschaftsjahr?.Kostentraeger ?? false;
					this.UStIdNummer.Visible = false;

					this.UStVAKorrekturen.Visible = false;
					this.UStVAKorrekturenZeitraum.Visible = false;
					this.UStVAKorrekturenStatusOriginal.Visible = false;
					this.UStVAMinderungKz.Visible = false;
					this.OnlyWithKorrektur.Visible = false;

					this.ZeitraumLaut.Visible = false;
					break;
			}

		}

		private void LoadInfos(Wirtschaftsjahr wirtschaftsjahr, IFibuDatenRepository fibuOpt, out bool? isFibuAktiv, out bool? hasKommentarPrivileg)
		{
			isFibuAktiv = null;
			hasKommentarPrivileg = null;

			if(wirtschaftsjahr == null)
			{
				return;
			}

			// A repository is created only when the caller supplied none. using on a null
			// reference disposes nothing, so a repository passed in by the caller is left open.
			using(IFibuDatenRepository repoCreated = ((fibuOpt == null) ? DataFactoryRegistrar.ResolveRepository<IFibuDatenRepository>(null) : null))
			{
				IFibuDatenRepository repo = fibuOpt ?? repoCreated;
				isFibuAktiv = repo.IsFibuMaskeAktiv(wirtschaftsjahr.MandantId, wirtschaftsjahr.Endedatum);

				string msg;
				// Only the boolean result is used; the message returned through msg is discarded.
				hasKommentarPrivileg = repo.CheckPermissionRewe(wirtschaftsjahr.MandantId, RewePermissionTypes.ReweKommentareBearbeiten, out msg);
			}
		}

		/// <summary>
		/// Copies each item's state from the matching item of another model. Both instances come
		/// from the same constructor, so every identifier lookup finds a partner.
		/// </summary>
		public void AssignFrom(FilterBuchungenModel model, bool atFinishRaisePropertyChanged)
		{
			if(model == null)
			{
				throw new ArgumentNullException("model");
			}

			this.DontRaisePropertyChanged = true;

			try
			{
				// ToList takes a snapshot before the per-item AssignFrom calls run.
				this.identifierDict.Values.ToList().ForEach(x => x.AssignFrom(model.identifierDict[x.Identifier]));
			}
			finally
			{
				this.DontRaisePropertyChanged = false;
				if(atFinishRaisePropertyChanged)
				{
					this.OnPropertyChanged(nameof(this.IsValueChangedVisibleFilter));
				}
			}
		}

		/// <summary>
		/// Writes most criteria into filter. The date range and the account id are returned through
		/// out parameters and are not written into filter.
		/// </summary>
		public void AssignTo(BuchungListFilter filter, out DateTime? datumVon, out DateTime? datumBis, out long? kontoId)
		{

			if(filter == null)
			{
				throw new ArgumentNullException("filter");
			}

			// A hidden filter maps to null, whatever value it holds.
			datumVon = this.DatumVon.Visible ? (DateTime?)this.DatumVon.FilterValue : null;
			datumBis = this.DatumBis.Visible ? (DateTime?)this.DatumBis.FilterValue : null;

			long? nrFrom = this.NummerVon.Visible ? (long?)this.NummerVon.FilterValue : null;
			long? nrTo = this.NummerBis.Visible ? (long?)this.NummerBis.FilterValue : null;
			filter.ListeBuchungStartNr = nrFrom;
			filter.ListeBuchungEndNr = nrTo;

			// A visible account filter with no selection yields 0 rather than null; null means the
			// account filter is hidden.
			kontoId = this.Konto.Visible ? (long?)(this.Konto.FilterValue?.Id ?? 0) : null;
			filter.ListeBuchungSearchDirectKontoGKonto = this.KontoDirect.Visible ? (bool?)this.KontoDirect.FilterValue : null;

			filter.BuchungSearchDate = this.ZeitraumLaut.Visible ? (BuchungSearchDates?)this.ZeitraumLaut.FilterValue : null;

			// Produces an empty array when the filter is hidden, has no selection or the
			// selection's Id is 0. Example: a visible selection with Id 42 becomes { 42 }.
			filter.ListeSteuerschluesselIds = !this.Steuerschluessel.Visible || (this.Steuerschluessel.FilterValue?.Id ?? 0) == 0 ? new long[] { } : new[] { this.Steuerschluessel.FilterValue.Id };

			filter.ListeBuchungSearchBeleg = this.Belegnummer.Visible ? this.Belegnummer.FilterValue : null;
			filter.ListeBuchungSearchText = this.Buchungstext.Visible ? this.Buchungstext.FilterValue : null;

			filter.ListeKostenstellenIds = !this.Kostenstelle.Visible || (this.Kostenstelle.FilterValue?.Id ?? 0) == 0 ? new long[] { } : new[] { this.Kostenstelle.FilterValue.Id };
			filter.ListeKostentraegerIds = !this.Kostentraeger.Visible || (this.Kostentraeger.FilterValue?.Id ?? 0) == 0 ? new long[] { } : new[] { this.Kostentraeger.FilterValue.Id };
			filter.ListeBuchungSearchBetrag = this.Betrag.Visible ? (decimal?)this.Betrag.FilterValue : null;
			// The equality mode and the Soll/Haben flag count only when Betrag itself is visible
			// too.
			filter.ListeBuchungSearchBetragEqual = this.Betrag.Visible && this.BetragEqual.Visible ? (BooleanDefaultable?)this.BetragEqual.FilterValue : null;
			filter.ListeBuchungSearchBetragSHKz = this.Betrag.Visible && this.BetragSHKz.Visible ? (SollHabenKennzeichen?)this.BetragSHKz.FilterValue : null;

			filter.ListeBuchungQuellen = this.Herkunft.Visible ? (BuchungListeQuellen?)this.Herkunft.FilterValue : null;

			filter.ListeBuchungOrderBy = this.OrderBy.Visible ? (BuchungListeOrderBy?)this.OrderBy.FilterValue : null;

			// The sort direction is passed only when the sort field is also passed.
			filter.ListeBuchungOrderByDescending = this.OrderBy.Visible && this.OrderByDescending.Visible ? (bool?)this.OrderByDescending.FilterValue : null;
			// One three-way value drives two flags: True gives (true, false), False gives (false,
			// true), and Default gives (false, false) for the Kommentar and InfoBrief-Kommentar
			// flags.
			filter.ListeBuchungOnlyWithKommentar = this.HasKommentare.Visible ? (bool?)(this.HasKommentare.FilterValue == BooleanDefaultable.True) : null;
			filter.ListeBuchungOnlyWithInfoBriefKommentar = this.HasKommentare.Visible ? (bool?)(this.HasKommentare.FilterValue == BooleanDefaultable.False) : null;

			filter.ListeBuchungSearchUStIdNummer = this.UStIdNummer.Visible ? this.UStIdNummer.FilterValue : null;

			filter.ListeBuchungSearchUStVAKorrekturen = this.UStVAKorrekturen.Visible ? this.UStVAKorrekturen.FilterValue : null;
			// The period and original-status criteria depend on the UStVAKorrekturen filter being
			// visible.
			filter.ListeBuchungSearchUStVAKorrekturenZeitraum = this.UStVAKorrekturen.Visible && this.UStVAKorrekturenZeitraum.Visible ? this.UStVAKorrekturenZeitraum.FilterValue : null;
			filter.ListeBuchungSearchUStVAKorrekturenStatusOriginal = this.UStVAKorrekturen.Visible && this.UStVAKorrekturenStatusOriginal.Visible ? this.UStVAKorrekturenStatusOriginal.FilterValue : null;

			filter.ListeBuchungSearchUStVAMinderungKz = this.UStVAMinderungKz.Visible ? this.UStVAMinderungKz.FilterValue : null;
			filter.ListeBuchungOnlyWithKorrektur = this.OnlyWithKorrektur.Visible ? (bool?)this.OnlyWithKorrektur.FilterValue : null;
		}

		/// <summary>
		/// Calls Reset on every item, with the same suppression and finally handling as AssignFrom.
		/// </summary>
		public void Reset(bool atFinishRaisePropertyChanged)
		{
			this.DontRaisePropertyChanged = true;

			try
			{
				this.identifierDict.Values.ToList().ForEach(x => x.Reset());
			}
			finally
			{
				this.DontRaisePropertyChanged = false;
				if(atFinishRaisePropertyChanged)
				{
					this.OnPropertyChanged(nameof(this.IsValueChangedVisibleFilter));
				}
			}
		}

		/// <summary>
		/// Sets the Visible flag of every item to the same value. InitWithFibuRep calls it with
		/// false for the second argument, so no IsValueChangedVisibleFilter notification is raised
		/// there.
		/// </summary>
		public void Visible(bool visible, bool atFinishRaisePropertyChanged)
		{
			this.DontRaisePropertyChanged = true;

			try
			{
				this.identifierDict.Values.ToList().ForEach(x => x.Visible = visible);
			}
			finally
			{
				this.DontRaisePropertyChanged = false;
				if(atFinishRaisePropertyChanged)
				{
					this.OnPropertyChanged(nameof(this.IsValueChangedVisibleFilter));
				}
			}
		}

		#endregion
		/// <summary>
		/// Builds (Text, value) pairs for display and skips hidden, unchanged or null-valued items.
		/// Items created with a null text give a null first element.
		/// </summary>
		internal List<(string, string)> GetPlaintextSettings()
		{
			var list = new List<(string, string)>();

			foreach(var item in this.modelList)
			{
				if(item.Visible && item.IsValueChanged && item.FilterValue != null)
				{
					// Checked first, so a selected search result is shown by its Number, or by its
					// Name when Number is null or empty.
					var searchResult = item.FilterValue as ISearchResult;
					if(searchResult != null)
					{
						list.Add((item.Text, !string.IsNullOrEmpty(searchResult.Number) ? searchResult.Number : searchResult.Name));
					}
					else if(item.FilterValue is decimal)
					{
						var val = (decimal)item.FilterValue;
						list.Add((item.Text, val.ToString()));
					}
					else if(item.FilterValue is long)
					{
						var val = (long)item.FilterValue;
						list.Add((item.Text, val.ToString()));
					}
					else if(item.FilterValue is int)
					{
						var val = (int)item.FilterValue;
						list.Add((item.Text, val.ToString()));
					}
					else if(item.FilterValue is bool)
					{
						var val = (bool)item.FilterValue;
						// Booleans become "Ja" or "Nein".
						list.Add((item.Text, val ? "Ja" : "Nein"));

					}
					else if(item.FilterValue is string)
					{
						var val = (string)item.FilterValue;
						list.Add((item.Text, val));
					}
					else if(item.FilterValue is Enum)
					{
						var enumVal = (Enum)item.FilterValue;
						// Enum values use DescriptiveEnumConverter for their displayed text.
						list.Add((item.Text, new Vallalia.ComponentModel.DescriptiveEnumConverter(enumVal.GetType()).ConvertToString(enumVal)));
					}
					else
					{
						// Any other type, such as the DateTime range, falls back to ToString.
						list.Add((item.Text, item.FilterValue.ToString()));
					}
				}
			}
			return list;
		}

		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged(string propertyName)
		{
			// The four provider names bypass suppression; every other name is raised only while
			// the counter is zero.
			if(propertyName == nameof(this.KontenAutoCompleteProvider) || propertyName == nameof(this.SteuerschluesselAutoCompleteProvider) || propertyName == nameof(this.KostenstellenAutoCompleteProvider) || propertyName == nameof(this.KostentraegerAutoCompleteProvider) || !this.DontRaisePropertyChanged)
			{
				this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
			}
		}

	}
}
