/*
 * A view model for one booking in the OSS special-report mask. It copies the booking's OSS extra
 * info into bindable properties: which country the tax is reported for, the origin and destination
 * countries with their rates, and a NiederlWarenl selection. It offers the choice lists for these
 * and shows preview amounts. Initialize fills the model from the booking, and later edits run
 * through setters that rebuild dependent lists and call Calculate. Calculate and Validate both
 * write the model back into the booking before asking the main model's OSS generator to validate
 * and calculate. Two guard flags suppress nested refreshes and calculations during bulk
 * assignments and are restored in finally blocks.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using DrariRia;
using Vallalia.Rechnungswesen;
using Vallalia.ComponentModel;
using Vallalia.BusinessObjects;
using Vallalia.Common.Ui.Utils;
using static Vallalia.Rechnungswesen.Wpf.ViewModels.BuchungenListBuchungModel;

namespace Vallalia.Rechnungswesen.Sondermeldungen.ViewModels
{
	/// <summary>
	/// Extends the bookings-list row model with the OSS fields; the focus interface is served
	/// through FocusField at the end of the class.
	/// </summary>
	internal sealed class OSSMaskeBuchungModel : Vallalia.Rechnungswesen.Wpf.ViewModels.BuchungenListBuchungModel, IFocusHandlerFocusModel
	{
		/// <summary>
		/// Supplies the country list (Laender) and the OSS generator used for validation,
		/// calculation and finding the booking's personal account.
		/// </summary>
		private readonly OSSMaskeMainModel mainModel;
		/// <summary>
		/// Provides the NiederlWarenl entries per Mandant and Umsatzart; its Loaded event makes
		/// this model rebuild its list.
		/// </summary>
		private readonly OSSMaskeNiederlWarenlHelper niederlWarenlHelper;
		private readonly IBuchung buchungInterface;
		private string errorValidation;
		private SonderMeldungOSSFor fuerLand;
		/// <summary>
		/// 0 means no country is selected; the setter clears the rate whenever a non-zero id is
		/// chosen.
		/// </summary>
		private long ursprungslandId;
		private decimal? ursprungslandSteuersatz;
		private readonly ObservableCollection<Land> ursprungslaender;
		private readonly ObservableCollection<OSSMaskeLandSteuersatzModel> ursprungslandSteuersaetze;
		private long bestimmungslandId;
		private decimal? bestimmungslandSteuersatz;
		private readonly ObservableCollection<Land> bestimmungslaender;
		private readonly ObservableCollection<OSSMaskeLandSteuersatzModel> bestimmungslandSteuersaetze;
		/// <summary>
		/// Free-text value kept beside the object id; the two IsVisible properties below decide
		/// which of them the mask shows.
		/// </summary>
		private string niederlWarenl_Old;
		private long niederlWarenlObjId;
		private readonly ObservableCollection<OSSMaskeNiederlWarenlModel> niederlWarenlList;

		/// <summary>
		/// Re-entrancy guard: true while RefreshFuerLandDatas or the OSS-to-model Assign runs, so
		/// FuerLand changes made inside them do not start another refresh.
		/// </summary>
		private bool refreshFuerLandDatasDisabled;
		/// <summary>
		/// While true, Calculate returns at once, so a bulk assignment calculates only once at its
		/// end instead of after every setter.
		/// </summary>
		private bool calculationDisabled;

		#region Create

		internal OSSMaskeBuchungModel(OSSMaskeMainModel mainModel, OSSMaskeNiederlWarenlHelper niederlWarenlHelper, GetDisplaySteuerschluesselDelegate steuerschluesselCallback, GetDisplayKontoDelegate kontoCallback, BuchungBilanzBase buchung, long kontenplanId, string errors)
			: base(buchung, kontenplanId, true, false, steuerschluesselCallback, kontoCallback, null, null, null, null)
		{
			this.mainModel = mainModel ?? throw new ArgumentNullException("mainModel");
			this.niederlWarenlHelper = niederlWarenlHelper ?? throw new ArgumentNullException("niederlWarenlHelper");
			this.niederlWarenlHelper.Loaded += (os, oe) => RefreshNiederlWarenlList();

			// Explicit cast, so construction throws InvalidCastException if the booking does not
			// implement IBuchung.
			this.buchungInterface = (IBuchung)buchung;
			// Errors from an earlier check are fixed for the model's lifetime and shown from the
			// start; while they are non-empty, Validate fails immediately.
			this.ErrorDuringCheck = errors;
			this.Error = this.ErrorDuringCheck;

			var decFuer = new DescriptiveEnumConverter(typeof(SonderMeldungOSSFor));
			// One entry per SonderMeldungOSSFor value, in Enum.GetValues order (sorted by
			// underlying value), each paired with its display text from DescriptiveEnumConverter.
			this.FuerLandList = new ReadOnlyObservableCollection<KeyValuePair<SonderMeldungOSSFor, string>>(new ObservableCollection<KeyValuePair<SonderMeldungOSSFor, string>>(Enum.GetValues(typeof(SonderMeldungOSSFor)).OfType<SonderMeldungOSSFor>().Select(x => new KeyValuePair<SonderMeldungOSSFor, string>(x, (string)decFuer.ConvertToString(x)))));
			// Each private collection is created inside the assignment, so the class can mutate it
			// while bindings see only the read-only wrapper, which forwards change notifications.
			this.Ursprungslaender = new ReadOnlyObservableCollection<Land>(this.ursprungslaender = new ObservableCollection<Land>());
			this.UrsprungslandSteuersaetze = new ReadOnlyObservableCollection<OSSMaskeLandSteuersatzModel>(this.ursprungslandSteuersaetze = new ObservableCollection<OSSMaskeLandSteuersatzModel>());
			this.Bestimmungslaender = new ReadOnlyObservableCollection<Land>(this.bestimmungslaender = new ObservableCollection<Land>());
			this.BestimmungslandSteuersaetze = new ReadOnlyObservableCollection<OSSMaskeLandSteuersatzModel>(this.bestimmungslandSteuersaetze = new ObservableCollection<OSSMaskeLandSteuersatzModel>());
			this.NiederlWarenlList = new ReadOnlyObservableCollection<OSSMaskeNiederlWarenlModel>(this.niederlWarenlList = new ObservableCollection<OSSMaskeNiederlWarenlModel>());
		}

		#endregion

		public bool HasErrorDuringCheck { get { return !string.IsNullOrEmpty(this.ErrorDuringCheck); } }
		public string ErrorDuringCheck { get; }

		public bool HasErrorValidation { get { return !string.IsNullOrEmpty(this.ErrorValidation); } }
		/// <summary>
		/// HasErrorValidation is raised as well because it is derived from this value.
		/// </summary>
		public string ErrorValidation { get => this.errorValidation; set { if (this.errorValidation != value) { this.errorValidation = value; this.OnPropertyChanged(nameof(this.ErrorValidation)); this.OnPropertyChanged(nameof(this.HasErrorValidation)); } } }

		/// <summary>
		/// Reads the FuerLand stored in the booking's OSS info, not this model's FuerLand, so it
		/// follows the model only after a write-back.
		/// </summary>
		public bool IsEnabledFuerLand { get { var oss = this.buchungInterface.ZusatzInfo.SondermeldungOSS; return oss == null ? true : oss.FuerLand != SonderMeldungOSSFor.Online; } }

		public bool IsVisibleFuerLand { get { return this.IsEnabledFuerLand; } }

		/// <summary>The origin country is shown where the booking's OSS info allows one.</summary>
		public bool IsVisibleUrsprungsland { get { var oss = this.buchungInterface.ZusatzInfo.SondermeldungOSS; return oss != null && oss.IsPossibleUrsprungsland != BuchungZusatzInfoSondermeldungOSS.UrsprungslandPossibles.None; } }

		/// <summary>The origin country is edited when it is the tax country, or beside the destination where both may differ.</summary>
		public bool IsEnabledUrsprungsland { get { return this.IsVisibleUrsprungsland && (this.FuerLand == SonderMeldungOSSFor.Ursprungsland || this.buchungInterface.ZusatzInfo.SondermeldungOSS.IsPossibleUrsprungsland == BuchungZusatzInfoSondermeldungOSS.UrsprungslandPossibles.Beide); } }

		/// <summary>The destination country is edited when it is the tax country or the booking is an online one.</summary>
		public bool IsEnabledBestimmungsland { get { return this.FuerLand == SonderMeldungOSSFor.Bestimmungsland || this.FuerLand == SonderMeldungOSSFor.Online; } }

		/// <summary>
		/// Example: FuerLand Bestimmungsland with IsPossibleUrsprungsland Beide leaves the origin
		/// country editable but not its rate.
		/// </summary>
		public bool IsEnabledUrsprungslandSteuersatz { get { return this.FuerLand == SonderMeldungOSSFor.Ursprungsland && this.IsEnabledUrsprungsland; } }

		public bool IsEnabledBestimmungslandSteuersatz { get { return this.FuerLand == SonderMeldungOSSFor.Bestimmungsland && this.IsEnabledBestimmungsland; } }

		/// <summary>
		/// The old text is shown only if it is non-empty and no object id is set. Example: text
		/// present and id 0 shows the text field; id 5 shows the object selector instead.
		/// </summary>
		public bool IsVisibleNiederlWarenl_Old { get { return this.buchungInterface?.ZusatzInfo?.SondermeldungOSS != null && this.buchungInterface.ZusatzInfo.SondermeldungOSS.IsAllowedNiederlWarenl && !string.IsNullOrEmpty(this.buchungInterface.ZusatzInfo.SondermeldungOSS.NiederlWarenl_Old) && this.buchungInterface.ZusatzInfo.SondermeldungOSS.NiederWarenlObjId == 0; } }

		/// <summary>
		/// The complement of the previous property among allowed cases: an empty text or any
		/// non-zero id shows the object selector.
		/// </summary>
		public bool IsVisibleNiederWarenlObjId { get { return this.buchungInterface?.ZusatzInfo?.SondermeldungOSS != null && this.buchungInterface.ZusatzInfo.SondermeldungOSS.IsAllowedNiederlWarenl && (string.IsNullOrEmpty(this.buchungInterface.ZusatzInfo.SondermeldungOSS.NiederlWarenl_Old) || this.buchungInterface.ZusatzInfo.SondermeldungOSS.NiederWarenlObjId != 0); } }

		internal long MandantId { get => this.buchungInterface.MandantId; }

		/// <summary>
		/// Falls back to Versandhandelsregelung_3_1b_UStG when the booking has no OSS info; the
		/// value filters the NiederlWarenl list.
		/// </summary>
		public SondermeldungOSSUmsatzArten Umsatzart { get => this.buchungInterface.ZusatzInfo.SondermeldungOSS?.Umsatzart ?? SondermeldungOSSUmsatzArten.Versandhandelsregelung_3_1b_UStG; }

		/// <summary>
		/// Raises every dependent enabled and visible flag. It then resets the countries for the
		/// new mode and recalculates; both steps do nothing while their guard flag is set.
		/// </summary>
		public SonderMeldungOSSFor FuerLand { get => this.fuerLand; set { if (this.fuerLand != value) { this.fuerLand = value; this.OnPropertyChanged(nameof(this.FuerLand)); this.OnPropertyChanged(nameof(this.IsEnabledUrsprungsland)); this.OnPropertyChanged(nameof(this.IsEnabledUrsprungslandSteuersatz)); this.OnPropertyChanged(nameof(this.IsVisibleUrsprungsland)); this.OnPropertyChanged(nameof(this.IsEnabledBestimmungsland)); this.OnPropertyChanged(nameof(this.IsEnabledBestimmungslandSteuersatz)); this.OnPropertyChanged(nameof(this.IsVisibleNiederlWarenl_Old)); this.OnPropertyChanged(nameof(this.IsVisibleNiederWarenlObjId)); this.RefreshFuerLandDatas(false); this.Calculate(); } } }
		public ReadOnlyCollection<KeyValuePair<SonderMeldungOSSFor, string>> FuerLandList { get; }

		public long UrsprungslandId
		{
			get => this.ursprungslandId;
			set
			{
				if (this.ursprungslandId != value)
				{
					// The rate is dropped without notification, so SetSteuersaetze sees no current
					// rate and offers only the new country's rates. Setting 0 keeps the old rate,
					// which is then appended as an unnamed choice.
					if (value != 0)
						this.ursprungslandSteuersatz = null;

					this.ursprungslandId = value;
					this.OnPropertyChanged(nameof(this.UrsprungslandId));

					// Must follow the id assignment because SetSteuersaetze reads UrsprungslandId.
					this.SetSteuersaetze(true);
					this.Calculate();
				}
			}
		}
		public ReadOnlyObservableCollection<Land> Ursprungslaender { get; }

		public decimal? UrsprungslandSteuersatz { get => this.ursprungslandSteuersatz; set { if (this.ursprungslandSteuersatz != value) { this.ursprungslandSteuersatz = value; this.OnPropertyChanged(nameof(this.UrsprungslandSteuersatz)); this.Calculate(); } } }
		public ReadOnlyObservableCollection<OSSMaskeLandSteuersatzModel> UrsprungslandSteuersaetze { get; }

		public long BestimmungslandId
		{
			get => this.bestimmungslandId;
			set
			{
				if (this.bestimmungslandId != value)
				{
					// Same rule as for the origin: a non-zero id silently clears the rate before
					// the rate list is rebuilt.
					if (value != 0)
						this.bestimmungslandSteuersatz = null;

					this.bestimmungslandId = value;
					this.OnPropertyChanged(nameof(this.BestimmungslandId));

					this.SetSteuersaetze(false);
					this.Calculate();
				}
			}
		}
		public ReadOnlyObservableCollection<Land> Bestimmungslaender { get; }

		public decimal? BestimmungslandSteuersatz { get => this.bestimmungslandSteuersatz; set { if (this.bestimmungslandSteuersatz != value) { this.bestimmungslandSteuersatz = value; this.OnPropertyChanged(nameof(this.BestimmungslandSteuersatz)); this.Calculate(); } } }
		public ReadOnlyObservableCollection<OSSMaskeLandSteuersatzModel> BestimmungslandSteuersaetze { get; }

		public string NiederlWarenl_Old { get => this.niederlWarenl_Old; set { if (this.niederlWarenl_Old != value) { this.niederlWarenl_Old = value; this.OnPropertyChanged(nameof(this.NiederlWarenl_Old)); } } }
		public long NiederlWarenlObjId { get => this.niederlWarenlObjId; set { if (this.niederlWarenlObjId != value) { this.niederlWarenlObjId = value; this.OnPropertyChanged(nameof(this.NiederlWarenlObjId)); } } }
		/// <summary>
		/// Uses a fixed title when there is no OSS info or it has no title.
		/// </summary>
		public string NiederlWarenlTitle { get => this.buchungInterface.ZusatzInfo.SondermeldungOSS?.NiederlWarenlTitle ?? "Niederl/Warenl"; }
		public ReadOnlyObservableCollection<OSSMaskeNiederlWarenlModel> NiederlWarenlList { get; }

		/// <summary>
		/// Set only by Calculate; null when there is no OSS info or validation fails.
		/// </summary>
		public decimal? CalcUmsatzNetto { get; private set; }
		public OSSCalcLandBetraegeModel CalcUrsprungsland { get; private set; }
		public OSSCalcLandBetraegeModel CalcBestimmungsland { get; private set; }

		/// <summary>
		/// Rebuilds the rate choices for one side: a blank null entry first, then the rates valid
		/// for the country at the booking's tax date, then the current rate if it is missing.
		/// Example: country rates 20 and 10, current 19 gives null, 20, 10, 19.
		/// </summary>
		private void SetSteuersaetze(bool forUrsprungsland)
		{
			var landId = forUrsprungsland ? this.UrsprungslandId : this.BestimmungslandId;
			var currentSatz = forUrsprungsland ? this.UrsprungslandSteuersatz : this.BestimmungslandSteuersatz;
			var list = forUrsprungsland ? this.ursprungslandSteuersaetze : this.bestimmungslandSteuersaetze;
			list.Clear();
			list.Add(new OSSMaskeLandSteuersatzModel(null, string.Empty));

			// An id of 0 or an unknown id yields no country, so only the blank entry and any
			// current rate remain.
			var land = landId == 0 ? null : this.mainModel.Laender.FirstOrDefault(x => x.Id == landId);
			var satzObj = land?.UmsatzsteuerCollection?.GetUmsatzsteuer(Vallalia.Rechnungswesen.BuchungBilanz.GetDatumBuchungSteuer(this.buchungInterface));
			if (satzObj != null)
			{
				satzObj.GetListSteuersaetze().ForEach(x => list.Add(new OSSMaskeLandSteuersatzModel(x.steuersatz, x.bezeichnung)));
			}

			if (currentSatz != null && !list.Any(x => x.Steuersatz == currentSatz))
				list.Add(new OSSMaskeLandSteuersatzModel(currentSatz, string.Empty));

			if (forUrsprungsland)
			{
				// Assigning the unchanged value is a no-op in the setter. The explicit
				// notifications after it make the bound selector match the value again against the
				// rebuilt list.
				this.UrsprungslandSteuersatz = currentSatz;
				this.OnPropertyChanged(nameof(this.UrsprungslandSteuersaetze));
				this.OnPropertyChanged(nameof(this.UrsprungslandSteuersatz));
			}
			else
			{
				this.BestimmungslandSteuersatz = currentSatz;
				this.OnPropertyChanged(nameof(this.BestimmungslandSteuersaetze));
				this.OnPropertyChanged(nameof(this.BestimmungslandSteuersatz));
			}
		}

		internal void AssignToBuchung()
		{
			// Does nothing when the booking has no OSS info, because Assign returns on null.
			Assign(this, this.buchungInterface.ZusatzInfo.SondermeldungOSS);
		}

		internal void Initialize()
		{
			// Order matters: values are copied under guard first. The country lists are then
			// rebuilt for the loaded FuerLand without resetting the ids, and the result is
			// calculated once.
			Assign(this.buchungInterface.ZusatzInfo.SondermeldungOSS, this);
			this.RefreshFuerLandDatas(true);
			this.OnPropertyChanged(nameof(NiederlWarenlList));
			this.Calculate();
		}

		/// <summary>
		/// Copies the seven editable values; the nullable rates go into the Ex properties on the
		/// OSS side.
		/// </summary>
		private static void Assign(OSSMaskeBuchungModel fromModel, BuchungZusatzInfoSondermeldungOSS toOSS)
		{
			if (fromModel == null || toOSS == null) return;
			toOSS.FuerLand = fromModel.FuerLand;
			toOSS.UrsprungslandId = fromModel.UrsprungslandId;
			toOSS.UrsprungslandSteuersatzEx = fromModel.UrsprungslandSteuersatz;
			toOSS.BestimmungslandId = fromModel.BestimmungslandId;
			toOSS.BestimmungslandSteuersatzEx = fromModel.BestimmungslandSteuersatz;
			toOSS.NiederlWarenl_Old = fromModel.NiederlWarenl_Old;
			toOSS.NiederWarenlObjId = fromModel.NiederlWarenlObjId;
		}

		private static void Assign(BuchungZusatzInfoSondermeldungOSS fromOSS, OSSMaskeBuchungModel toModel)
		{
			if (fromOSS == null || toModel == null) return;

			// The previous flag values are saved and restored rather than cleared, so a call
			// nested inside a refresh keeps the outer suppression.
			var oldRefreshFuerLandDatasDisabled = toModel.refreshFuerLandDatasDisabled;
			toModel.refreshFuerLandDatasDisabled = true;

			var oldCalculationDisabled = toModel.calculationDisabled;
			toModel.calculationDisabled = true;

			try
			{
				// With the refresh guard set, FuerLand no longer resets the countries, so the
				// stored ids survive. Each id setter clears its rate before the stored rate is
				// assigned, and the SetSteuersaetze call after each rate adds that rate to the
				// choices.
				toModel.FuerLand = fromOSS.FuerLand;
				toModel.UrsprungslandId = fromOSS.UrsprungslandId;
				toModel.UrsprungslandSteuersatz = fromOSS.UrsprungslandSteuersatzEx;
				toModel.SetSteuersaetze(true);
				toModel.BestimmungslandId = fromOSS.BestimmungslandId;
				toModel.BestimmungslandSteuersatz = fromOSS.BestimmungslandSteuersatzEx;
				toModel.SetSteuersaetze(false);
				toModel.NiederlWarenl_Old = fromOSS.NiederlWarenl_Old;
				toModel.NiederlWarenlObjId = fromOSS.NiederWarenlObjId;
			}
			finally
			{
				toModel.refreshFuerLandDatasDisabled = oldRefreshFuerLandDatasDisabled;
				toModel.calculationDisabled = oldCalculationDisabled;
			}
		}

		/// <summary>
		/// For the current FuerLand, first optionally moves or clears the country ids and rates
		/// when onlyRefreshLaenderList is false. It then rebuilds both country lists, announcing
		/// the changes and calculating once at the end.
		/// </summary>
		private void RefreshFuerLandDatas(bool onlyRefreshLaenderList)
		{
			// Keeps the placeholder id 0 and the selected country in every case; with eu true all
			// other countries must be EU countries, with eu false every country stays.
			void _setLaender(ObservableCollection<Land> list, bool eu, long selectedId)
			{
				var entities = this.mainModel.Laender.Where(x => x.Id == 0 || x.Id == selectedId || (!eu || x.IstEULand())).ToList();

				//Griechenland hat beim Versand von Kleinsendungen zwei ISO CodES (= EL + GR). Beim bearbeiten einer Buchung muss die Ausgangs- und Endlandliste gefiltert werden.

				//Die Ermittlung nur über die Kontonummer vom OSS-Fakturakonto zu gehen hat den Nachteil, dass es mehr als nur 1 OSS-Fakturakonto geben kann.
				//Daher wird versucht die Person mit Land zu finden und von dort dann zu checken, ob wir ein XX.GR oder XX.EL haben müssen.
				var datumBuchung = Vallalia.Rechnungswesen.BuchungBilanz.GetDatumBuchungSteuer(this.buchungInterface);
				// Finds the personal account's data at the tax date to learn the customer's
				// country; without a country (LandId 0) no customer-based pruning happens.
				var pkDat = this.mainModel.OSSGenerator.FindKontoPersonenkonto((BuchungBilanzBase)this.buchungInterface)?.FindDaten(datumBuchung);
				if (pkDat != null && pkDat.LandId > 0 )
				{
					var land = entities.FirstOrDefault(x => x.Id == pkDat.LandId);
					if (land != null)
					{
						// Removes the other Greek code except when it is the current selection, so
						// an existing selection is never taken out of its list.
						if (land.ISOCode2 == "GR")
						{
							//Person hat Ursprung GR, daher EL nicht in Liste übernehmen.
							entities.RemoveAll(x => (selectedId == 0 || x.Id != selectedId) && x.ISOCode2 == "EL");
						}
						else if (land.ISOCode2 == "EL")
						{
							//Person hat Ursprung EL aka Griechenland, daher GR nicht in Liste übernehmen.
							entities.RemoveAll(x => (selectedId == 0 || x.Id != selectedId) && x.ISOCode2 == "GR");
						}
					}
				}

				// The selection then decides: a selected GR removes every EL, and a selected EL
				// removes every GR. If neither is selected and both appear, GR is removed;
				// example: list with GR and EL, selection 0, leaves only EL.
				if (entities.Any(x => x.Id == selectedId && x.ISOCode2 == "GR"))
				{
					//Wenn GR gewählt ist, dann immer nur GR in der Liste ausgeben.
					entities.RemoveAll(x => x.ISOCode2 == "EL");
				}
				else if (entities.Any(x => x.Id == selectedId && x.ISOCode2 == "EL"))
				{
					//Wenn EL gewählt ist, dann immer nur EL in der Liste ausgeben.
					entities.RemoveAll(x => x.ISOCode2 == "GR");
				}
				else if (entities.Count(x => x.Id != selectedId && (x.ISOCode2 == "GR" || x.ISOCode2 == "EL")) == 2)
				{
					//Wenn nichts gwählt ist und die Liste GR und EL anbietet, dann nur EL anzeigen
					entities.RemoveAll(x => x.ISOCode2 == "GR");
				}

				// Cleared and refilled in place so the bound read-only wrapper stays the same
				// instance.
				list.Clear();
				entities.ForEach(x => list.Add(x));
			}

			// Returns without any notification when nested or when the booking has no OSS info.
			if (this.refreshFuerLandDatasDisabled || this.buchungInterface.ZusatzInfo.SondermeldungOSS == null) return;
			var oldRefreshFuerLandDatasDisabled = this.refreshFuerLandDatasDisabled;
			this.refreshFuerLandDatasDisabled = true;

			// The base's notification flag is set for the whole rebuild, so each list change and
			// each id and rate change is announced only once in the finally block.
			var oldRaisePropertyChangedDisabled = this.RaisePropertyChangedDisabled;
			this.RaisePropertyChangedDisabled = true;

			var oldCalculationDisabled = this.calculationDisabled;
			this.calculationDisabled = true;

			try
			{
				// True only for Beide; otherwise a mode switch moves the single country and rate
				// across instead of clearing them.
				var isPossibleUrsprungsland = this.buchungInterface.ZusatzInfo.SondermeldungOSS.IsPossibleUrsprungsland == BuchungZusatzInfoSondermeldungOSS.UrsprungslandPossibles.Beide;

				switch (this.FuerLand)
				{
					case SonderMeldungOSSFor.Ursprungsland:
						if (!onlyRefreshLaenderList)
						{
							// Example: switching to Ursprungsland without Beide, with destination
							// 7 at rate 19, gives origin 7 at 19 and destination 0 with no rate;
							// with Beide, both sides are cleared.
							if (!isPossibleUrsprungsland)
							{
								this.UrsprungslandId = this.BestimmungslandId;
								this.UrsprungslandSteuersatz = this.BestimmungslandSteuersatz;
							}
							else
							{
								this.UrsprungslandId = 0;
								this.UrsprungslandSteuersatz = null;
							}

							this.BestimmungslandId = 0;
							this.BestimmungslandSteuersatz = null;
						}
						// In origin mode both lists are limited to EU countries.
						_setLaender(this.ursprungslaender, true, this.UrsprungslandId);
						_setLaender(this.bestimmungslaender, true, this.BestimmungslandId);
						break;
					case SonderMeldungOSSFor.Bestimmungsland:
						if (!onlyRefreshLaenderList)
						{
							if (!isPossibleUrsprungsland)
							{
								this.BestimmungslandId = this.UrsprungslandId;
								this.BestimmungslandSteuersatz = this.UrsprungslandSteuersatz;
							}
							else
							{
								this.BestimmungslandId = 0;
								this.BestimmungslandSteuersatz = null;
							}

							this.UrsprungslandId = 0;
							this.UrsprungslandSteuersatz = null;
						}
						_setLaender(this.bestimmungslaender, true, this.BestimmungslandId);
						// In destination and online mode the origin list is not limited to EU
						// countries.
						_setLaender(this.ursprungslaender, false, this.UrsprungslandId);
						break;
					case SonderMeldungOSSFor.Online:
						if (!onlyRefreshLaenderList)
						{
							// Online mode clears all four country and rate values.
							this.UrsprungslandId = 0;
							this.UrsprungslandSteuersatz = null;
							this.BestimmungslandId = 0;
							this.BestimmungslandSteuersatz = null;
						}
						_setLaender(this.bestimmungslaender, true, this.BestimmungslandId);
						_setLaender(this.ursprungslaender, false, this.UrsprungslandId);
						break;
				}
			}
			finally
			{
				// The notification flag is restored first so the following notifications go out.
				// Calculation is re-enabled before Calculate, so it runs unless an outer caller
				// still suppresses it.
				this.RaisePropertyChangedDisabled = oldRaisePropertyChangedDisabled;
				this.OnPropertyChanged(nameof(this.UrsprungslandId));
				this.OnPropertyChanged(nameof(this.UrsprungslandSteuersatz));
				this.OnPropertyChanged(nameof(this.Ursprungslaender));
				this.OnPropertyChanged(nameof(this.BestimmungslandId));
				this.OnPropertyChanged(nameof(this.BestimmungslandSteuersatz));
				this.OnPropertyChanged(nameof(this.Bestimmungslaender));

				this.calculationDisabled = oldCalculationDisabled;
				this.Calculate();

				this.refreshFuerLandDatasDisabled = oldRefreshFuerLandDatasDisabled;
			}
		}

		/// <summary>
		/// Keeps the entry whose id is stored in the booking regardless of dates, plus entries
		/// valid at the tax date. DateTime.MinValue counts as an open start or end.
		/// </summary>
		private void RefreshNiederlWarenlList()
		{
			if (this.buchungInterface == null) return;

			var datumBuchung = Vallalia.Rechnungswesen.BuchungBilanz.GetDatumBuchungSteuer(this.buchungInterface);
			var entities = this.niederlWarenlHelper.GetListReadOnly(this.MandantId, this.Umsatzart).Where(x => x.Id == this.buchungInterface.ZusatzInfo.SondermeldungOSS?.NiederWarenlObjId || ((x.GueltigAb == DateTime.MinValue || x.GueltigAb <= datumBuchung) && (x.GueltigBis == DateTime.MinValue || x.GueltigBis >= datumBuchung))).ToList();

			// Saved before the list changes, since a bound selector may reset the selection while
			// its items are removed.
			var listenId = this.NiederlWarenlObjId;

			var oldCount = this.niederlWarenlList.Count;
			// New entries are appended after the old ones, and the old ones are then removed from
			// the back. Example: 3 old and 2 new entries, inserted at 3 and 4, then 2, 1 and 0
			// removed, leave the new ones at 0 and 1.
			for (int i = 0; i < entities.Count; i++)
			{
				this.niederlWarenlList.Insert(i + oldCount, entities[i]);
			}
			for (int i = oldCount - 1; i >= 0; i--)
			{
				this.niederlWarenlList.RemoveAt(i);
			}
			this.OnPropertyChanged(nameof(this.NiederlWarenlList));

			// The setter ignores an unchanged value, hence the explicit notification so the
			// selector picks the id again.
			this.NiederlWarenlObjId = listenId;
			this.OnPropertyChanged(nameof(this.NiederlWarenlObjId));
		}

		/// <summary>
		/// Returns false with no focus property while pre-check errors exist. Otherwise it clears
		/// the previous message, writes the model into the booking, and runs the generator's
		/// validation, then its calculation. A failure in either step sets the message, and
		/// errorProperty names a model property to focus.
		/// </summary>
		internal bool Validate(out string errorProperty)
		{
			if (this.HasErrorDuringCheck)
			{
				errorProperty = null;
				return false;
			}

			this.ErrorValidation = null;
			this.Error = this.ErrorValidation;

			if (this.buchungInterface.ZusatzInfo.SondermeldungOSS == null)
			{
				this.ErrorValidation = "Keine gültige OSS Buchung.";
				this.Error = this.ErrorValidation;
				errorProperty = null;
				return false;
			}

			Assign(this, this.buchungInterface.ZusatzInfo.SondermeldungOSS);

			if (!this.mainModel.OSSGenerator.ValidateOSSDaten(this.buchungInterface, false, true, out var propErrorsList))
			{
				// Every message of every property, one per line, each prefixed with a dash.
				this.ErrorValidation = string.Join(Environment.NewLine, propErrorsList.SelectMany(x => x.Item2).Select(x => "- " + x));
				this.Error = this.ErrorValidation;

				errorProperty = propErrorsList.FirstOrDefault().Item1;
				// Maps booking OSS property names onto the model names the mask binds to; other
				// names pass through unchanged.
				switch (errorProperty ?? string.Empty)
				{
					case nameof(BuchungZusatzInfoSondermeldungOSS.BestimmungslandSteuersatzEx):
						errorProperty = nameof(OSSMaskeBuchungModel.BestimmungslandSteuersatz);
						break;
					case nameof(BuchungZusatzInfoSondermeldungOSS.UrsprungslandSteuersatzEx):
						errorProperty = nameof(OSSMaskeBuchungModel.UrsprungslandSteuersatz);
						break;
					case nameof(BuchungZusatzInfoSondermeldungOSS.NiederWarenlObjId):
						errorProperty = nameof(OSSMaskeBuchungModel.NiederlWarenlObjId);
						break;
				}
				return false;
			}

			// Passed by reference, so the generator may hand back a different booking object.
			var bb = this.BuchungBilanz;
			if (!this.mainModel.OSSGenerator.CalcBuchung(ref bb, out var propErrorInfos))
			{
				this.ErrorValidation = string.Join(Environment.NewLine, propErrorInfos.Select(x => "- " + x));
				this.Error = this.ErrorValidation;
				errorProperty = null;
				return false;
			}

			errorProperty = null;
			return true;
		}


		/// <summary>
		/// Writes the model into the booking and, only if validation passes (its errors are
		/// discarded), runs the calculation. Results are read from the possibly replaced booking;
		/// otherwise all three results become null and are still announced.
		/// </summary>
		private void Calculate()
		{
			if (this.calculationDisabled || this.buchungInterface.ZusatzInfo.SondermeldungOSS == null) return;

			BuchungZusatzInfoSondermeldungOSS oss = null;

			Assign(this, this.buchungInterface.ZusatzInfo.SondermeldungOSS);
			if (this.mainModel.OSSGenerator.ValidateOSSDaten(this.buchungInterface, true, true, out _))
			{
				var bb = this.BuchungBilanz;
				this.mainModel.OSSGenerator.CalcBuchung(ref bb, out _);
				oss = (bb as IBuchung)?.ZusatzInfo?.SondermeldungOSS;
			}

			this.CalcUmsatzNetto = oss?.CalcUmsatzNetto;
			this.CalcUrsprungsland = oss?.CalcUrsprungsland == null ? null : new OSSCalcLandBetraegeModel(oss.CalcUrsprungsland);
			this.CalcBestimmungsland = oss?.CalcBestimmungsland == null ? null : new OSSCalcLandBetraegeModel(oss.CalcBestimmungsland);

			this.OnPropertyChanged(nameof(this.CalcUmsatzNetto));
			this.OnPropertyChanged(nameof(this.CalcUrsprungsland));
			this.OnPropertyChanged(nameof(this.CalcBestimmungsland));
		}

		private string focusField;
		/// <summary>
		/// The setter notifies even for an unchanged value, so assigning the same field name twice
		/// still raises a notification.
		/// </summary>
		public string FocusField
		{
			get { return this.focusField; }
			set
			{
				this.focusField = value;
				this.OnPropertyChanged(nameof(this.FocusField));
			}
		}


	}

}
