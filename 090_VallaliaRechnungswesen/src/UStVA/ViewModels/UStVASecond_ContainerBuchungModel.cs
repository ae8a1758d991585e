/*
 * Wraps one booking for the UStVA dialog and drives up to two optional steps, the 13b case choice
 * and the correction period choice, according to the flags given to the constructor. Each step is
 * set up once through Initialize, which holds the busy counter during setup and records the step
 * as done. A 13b change that moves the booking's UStVA value date removes Korrektur from that
 * record, so the correction step can be set up again. Correction setup reads period data through
 * an IUStVARepository and the container's cached lookups, fills both period settings, picks a
 * default and builds the year's period list. Choosing a period writes the matching correction
 * status back to the booking.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Data;
using Vallalia.Data.Rechnungswesen.Repositories;
using Vallalia.Rechnungswesen.UStVA.ViewModels;
using Vallalia.Rechnungswesen.Wpf.ViewModels;
using static Vallalia.Rechnungswesen.Wpf.ViewModels.BuchungenListBuchungModel;
using static Vallalia.Rechnungswesen.UStVASecondBuchung;

namespace Vallalia.Rechnungswesen.UStVA.ViewModels
{
	internal sealed class UStVASecond_ContainerBuchungModel : BuchungenListBuchungModel
	{
		/// <summary>
		/// Steps already set up. Initialize refuses any step found here, and the 13b handler
		/// removes Korrektur from it.
		/// </summary>
		private readonly List<UStVABuchungsZusatz> isInitializedStep;
		/// <summary>
		/// Nesting counter behind IsBusy, so overlapping busy sections keep IsBusy true until the
		/// last one ends.
		/// </summary>
		private int isBusy;

		/// <summary>
		/// Steps keeps a fixed order, 13b before Korrektur. A submodel is created only when its
		/// flag is set, so UStVA13B or UStVAKorrektur stays null otherwise. A null container
		/// throws.
		/// </summary>
		internal UStVASecond_ContainerBuchungModel(UStVASecond_ContainerModel container, UStVABuchungsZusatz ustvaDialoge, GetDisplaySteuerschluesselDelegate steuerschluesselCallback, GetDisplayKontoDelegate kontoCallback, BuchungBilanzBase buchung, bool loeschen, long kontenplanId)
			: base(buchung, kontenplanId, true, false, steuerschluesselCallback, kontoCallback, null, null, null, null)
		{
			this.Container = container ?? throw new ArgumentNullException(nameof(container));
			this.Loeschen = loeschen;

			this.isInitializedStep = new List<UStVABuchungsZusatz>();
			var steps = new List<UStVABuchungsZusatz>();

			if (ustvaDialoge.HasFlag(UStVABuchungsZusatz.UStVA13b))
			{
				steps.Add(UStVABuchungsZusatz.UStVA13b);

				this.UStVA13B = new UStVASecond_Container13bModel(buchung.UStVA13B);

				this.UStVA13B.PropertyChanged += (os, oe) =>
				{
					if (oe.PropertyName == nameof(UStVASecond_Container13bModel.Selected13b))
					{
						// A cleared selection maps to 0, and the booking is touched only when that
						// value differs from its current one.
						short newValueUStVA13B = this.UStVA13B?.Selected13b?.NummerPg ?? 0;
						if (this.BuchungBilanz.UStVA13B != newValueUStVA13B)
						{
							// The value date is read before the change and again after
							// InvestigateUStVAPreferredDate has run on the changed booking,
							// because switching the 13b case can move it.
							var currentWert = Vallalia.Rechnungswesen.BuchungBilanz.GetDatumBuchungUStVAWert(this.BuchungBilanz, out var _);
							this.BuchungBilanz.UStVA13B = newValueUStVA13B;

							Vallalia.Rechnungswesen.BuchungBilanz.InvestigateUStVAPreferredDate(this.BuchungBilanz, out var _, out var _, out var _);
							if (currentWert != Vallalia.Rechnungswesen.BuchungBilanz.GetDatumBuchungUStVAWert(this.BuchungBilanz, out var _))
							{
								// The correction settings were derived from the old date, so
								// Korrektur must be passed through Initialize again.
								this.isInitializedStep.Remove(UStVABuchungsZusatz.Korrektur);
							}
						}
					}
				};
			}

			if (ustvaDialoge.HasFlag(UStVABuchungsZusatz.Korrektur))
			{
				steps.Add(UStVABuchungsZusatz.Korrektur);

				this.UStVAKorrektur = new UStVASecond_ContainerKorrekturModel();

				this.UStVAKorrektur.PropertyChanged += (os, oe) =>
				{
					if (oe.PropertyName == nameof(this.UStVAKorrektur.NaechsteZeitraum))
					{
						// Null means no choice has been made yet, so the booking's correction
						// status is left unchanged.
						if (!this.UStVAKorrektur.NaechsteZeitraum.HasValue)
						{
							return;
						}
						else if (this.UStVAKorrektur.NaechsteZeitraum.Value)
						{
							// True selects the next period and false the original one. With
							// Loeschen set, the deleted variant of each status is written instead.
							this.BuchungBilanz.UStVAKorrekturStatus = Loeschen ? Vallalia.UStVAKorrektur.GeloeschtNaechsterMonat : Vallalia.UStVAKorrektur.NaechsterMonat;
						}
						else if (!this.UStVAKorrektur.NaechsteZeitraum.Value)
						{
							this.BuchungBilanz.UStVAKorrekturStatus = Loeschen ? Vallalia.UStVAKorrektur.GeloeschtOriginalMonat : Vallalia.UStVAKorrektur.OriginalMonat;
						}
					}
				};
			}

			this.Steps = steps.AsReadOnly();
		}

		internal UStVASecond_ContainerModel Container { get; }
		public bool Loeschen { get; }

		public UStVASecond_Container13bModel UStVA13B { get; }
		public UStVASecond_ContainerKorrekturModel UStVAKorrektur { get; }

		public System.Collections.ObjectModel.ReadOnlyCollection<UStVABuchungsZusatz> Steps { get; }

		public bool IsBusy
		{
			get => isBusy > 0;
			internal set
			{
				// True always increments the counter. False decrements it only while it is above
				// zero, so an extra false can never drive it negative. A notification follows each
				// counter change.
				if (value || isBusy > 0)
				{
					this.isBusy += value ? 1 : -1;
					OnPropertyChanged(nameof(this.IsBusy));
				}
			}
		}

		internal bool IsInitialized(UStVABuchungsZusatz step) => this.isInitializedStep.Contains(step);

		/// <summary>
		/// A step is recorded only if its setup returns without throwing, because the Add comes
		/// after the setup inside the try. Any step value other than 13b or Korrektur is recorded
		/// without setup.
		/// </summary>
		internal void Initialize(UStVABuchungsZusatz step)
		{
			if (this.IsInitialized(step))
			{
				throw new InvalidOperationException(string.Format("{0} wurde bereits initialisiert.", step));
			}

			this.IsBusy = true;
			try
			{
				if (step == UStVABuchungsZusatz.UStVA13b)
				{
					this.Initialize13b();
				}
				else if (step == UStVABuchungsZusatz.Korrektur)
				{
					this.InitializeKorrektur();
				}
				this.isInitializedStep.Add(step);
			}
			finally
			{
				// Releases the busy count even when setup throws.
				this.IsBusy = false;
			}
		}

		private void Initialize13b()
		{
			if (this.UStVA13B == null)
			{
				return;
			}

			// The container's default case is applied only if the booking started at 0 and nothing
			// is selected yet. A nonzero start value that matched no case stays unselected.
			if (this.UStVA13B.AtStartWas0 && this.UStVA13B.Selected13b == null)
			{
				this.UStVA13B.Selected13b = this.UStVA13B.Sachverhalte.FirstOrDefault(x => x.NummerPg == this.Container.Vorbelegung13b);
			}
		}

		private void InitializeKorrektur()
		{
			if (this.UStVAKorrektur == null)
			{
				return;
			}

			using (IUStVARepository repo = DataFactoryRegistrar.ResolveRepository<IUStVARepository>())
			{
				bool isBuchungZM = repo.IsBuchungZM(this.BuchungBilanz);

				// wert is the booking's UStVA value date. It determines both candidate periods,
				// the month check for the default and the year of the period list.
				var wert = Vallalia.Rechnungswesen.BuchungBilanz.GetDatumBuchungUStVAWert(this.BuchungBilanz, out var _);
				// Fills the next-period setting (true) and the original-period setting (false) in
				// the same way.
				foreach ((UStVASecond_ContainerKorrekturOrgNaeModel, bool) item in new[] { (this.UStVAKorrektur.SettingsNaechste, true), (this.UStVAKorrektur.SettingsOriginal, false) })
				{
					var setting = item.Item1;
					var isNaechste = item.Item2;

					// Enabled at first. In this loop, only a pool entry for a period that has
					// already been sent turns it off.
					setting.IsEnabled = true;
					// VA is (month, year); all following lookups use Item2 as year and Item1 as
					// month. The repository answers (year, month), so the pair is turned round.
					var monatJahr = repo.UStVASecond_IdentifyMonatJahr(this.BuchungBilanz.MandantId, isBuchungZM, wert, isNaechste, this.BuchungBilanz.Id, UStVAFormularArt.UStVADeutschland);
					setting.VA = (monatJahr.monat, monatJahr.jahr);
					setting.MeldungInPool = this.Container.GetCachedLoadUStVAInPool(repo, this.BuchungBilanz.MandantId, setting.VA.Item2, setting.VA.Item1);
					setting.IsVASent = this.Container.GetCachedVAIsSent(repo, this.BuchungBilanz.MandantId, setting.VA.Item2, setting.VA.Item1);
					setting.ErzwingtBerichtigeAbgabe = this.Container.GetCachedVAErzwingtBerichtigeAbgabe(repo, this.BuchungBilanz.MandantId, setting.VA.Item2, setting.VA.Item1);

					var rhythmen = this.Container.GetCachedUStVARhythmen(repo, this.BuchungBilanz.MandantId, setting.VA.Item2);
					// Gives, for example, "im II. Quartal" plus the year for a quarterly period,
					// or the month name plus the year otherwise.
					string value = $"{GetZeitraumBezeichnung(rhythmen, new DateTime(setting.VA.Item2, setting.VA.Item1, 1))} {setting.VA.Item2}";
					setting.Text = $"im {value}";
					setting.TextWarning = null;

					// A period that is in the pool but not sent only gets a warning. A period that
					// is in the pool and sent also gets disabled.
					if (setting.IsInPool && !setting.IsVASent)
					{
						setting.TextWarning = $"Der Zeitraum {value} wurde bereits im ELSTER-Pool bereitgestellt.\r\nDie bereitgestellte UStVA wird zurückgesetzt und muss dann erneut in den ELSTER-Pool gestellt werden.";
					}
					else if (setting.IsInPool && setting.IsVASent)
					{
						setting.TextWarning = $"Da für den Voranmeldungszeitraum {value} bereits eine berichtigte Voranmeldung im ELSTER-Pool bereitsteht bzw. eine Erstabgabe für die Versendung im ELSTER-Pool bereit steht und Voranmeldungen nach diesem Monat bereits VERSENDET wurden, kann die Korrektur nur in den nächsten abzugebenden Zeitraum erfolgen.";
						setting.IsEnabled = false;
					}
				}

				// Replaces the next-period enabled value. The option is offered for a non-ZM
				// booking whose two periods differ, or for any booking whose two periods fall in
				// different years.
				this.UStVAKorrektur.SettingsNaechste.IsEnabled = (!isBuchungZM && this.UStVAKorrektur.SettingsNaechste.VA != this.UStVAKorrektur.SettingsOriginal.VA) || (this.UStVAKorrektur.SettingsNaechste.VA.Item2 != this.UStVAKorrektur.SettingsOriginal.VA.Item2);

				if (this.BuchungBilanz.UStVAZeitraum == 0)
				{
					this.UStVAKorrektur.TextGemeldet = "Der Betrag dieser Buchung wurde noch nicht gemeldet.";
				}
				else
				{
					// A negative UStVAZeitraum is used by its absolute value when it is converted
					// to the reported date kz.
					UStVAKorrekturen.ConvertUStVAZeitraumToDate(Math.Abs(this.BuchungBilanz.UStVAZeitraum), out var kz);

					var rhythmen = this.Container.GetCachedUStVARhythmen(repo, this.BuchungBilanz.MandantId, kz.Year);
					this.UStVAKorrektur.TextGemeldet = string.Format("Der Betrag dieser Buchung wurde im {0} {1} gemeldet.", GetZeitraumBezeichnung(rhythmen, kz), kz.Year);
				}

				// A default is chosen only when no period is set yet, so running the setup again
				// keeps an earlier choice. The checks are tried in order: an existing correction
				// status, a disabled next option, a set ZM period, an unreported ZM booking, and
				// the last reported booking. Otherwise the container's default applies.
				if (!this.UStVAKorrektur.NaechsteZeitraum.HasValue)
				{
					if (this.BuchungBilanz.UStVAKorrekturStatus != Vallalia.UStVAKorrektur.Keine)
					{
						// An existing status yields the next period only if that option is still
						// enabled and the status names the next period.
						this.UStVAKorrektur.NaechsteZeitraum = this.UStVAKorrektur.SettingsNaechste.IsEnabled && IsNaechsteZeitraum(this.BuchungBilanz.UStVAKorrekturStatus);
					}
					else if (!this.UStVAKorrektur.SettingsNaechste.IsEnabled)
					{
						this.UStVAKorrektur.NaechsteZeitraum = false;
					}
					else if (this.BuchungBilanz.ZMZeitraum != 0)
					{
						this.UStVAKorrektur.NaechsteZeitraum = false;
					}
					else if (this.BuchungBilanz.UStVAZeitraum == 0 && isBuchungZM)
					{
						this.UStVAKorrektur.NaechsteZeitraum = false;
					}
					else if (this.BuchungBilanz.Id != 0 && repo.UStVASecond_LoadLastUStVABuchungen(new[] { this.BuchungBilanz.Id }).TryGetValue(this.BuchungBilanz.Id, out var lastBuche))
					{
						// Example: a last reported booking dated in March, with wert in April,
						// gives false, which is the original period.
						if (lastBuche.Datum.Year != wert.Year || lastBuche.Datum.Month != wert.Month)
						{
							this.UStVAKorrektur.NaechsteZeitraum = false;
						}
						else
						{
							this.UStVAKorrektur.NaechsteZeitraum = this.Container.VorbelegungKorrekturNaechsteZeitraum;
						}
					}
					else
					{
						this.UStVAKorrektur.NaechsteZeitraum = this.Container.VorbelegungKorrekturNaechsteZeitraum;
					}
				}

				// The period list covers the calendar year of wert and uses that year's filing
				// rhythms and reports.
				var meldungen = this.Container.GetCachedMeldungen(repo, this.BuchungBilanz.MandantId, wert.Year);
				var jahresRhythmen = this.Container.GetCachedUStVARhythmen(repo, this.BuchungBilanz.MandantId, wert.Year);
				this.UStVAKorrektur.SetZeitraeume(GetKorrekturZeitraeume(jahresRhythmen, meldungen, wert.Year));
			}
		}

		/// <summary>
		/// For a quarterly rhythm at datum, the label is the Roman-numbered quarter of its month.
		/// Any other rhythm gives the full month name in the current culture.
		/// </summary>
		private static string GetZeitraumBezeichnung(IEnumerable<(UStVARhythmus Rhythmus, DateTime Bis)> ustvaRhythmen, DateTime datum)
		{
			var rhythmus = ustvaRhythmen.GetRhythmus(datum);
			if (rhythmus == UStVARhythmus.Quartalsweise)
			{
				if (datum.Month >= 1 && datum.Month <= 3) { return "I. Quartal"; }
				else if (datum.Month >= 4 && datum.Month <= 6) { return "II. Quartal"; }
				else if (datum.Month >= 7 && datum.Month <= 9) { return "III. Quartal"; }
				else if (datum.Month >= 10 && datum.Month <= 12) { return "IV. Quartal"; }
				return string.Empty;
			}
			return datum.ToString("MMMM");
		}

		/// <summary>
		/// Walks the twelve months of the year and groups them by (period number, rhythm).
		/// Quarterly months map to quarters 1 to 4, and other months keep their month number.
		/// Example: quarterly all year gives four models holding months 1-3, 4-6, 7-9 and 10-12.
		/// The items stay in month order.
		/// </summary>
		private static List<UStVASecond_ContainerKorrekturZeitraumModel> GetKorrekturZeitraeume(IEnumerable<(UStVARhythmus Rhythmus, DateTime Bis)> ustvaRhythmen, IEnumerable<UStVASecondMeldung> meldungen, int year)
		{
			var dict = new Dictionary<(int, UStVARhythmus), UStVASecond_ContainerKorrekturZeitraumModel>();
			var items = new List<UStVASecond_ContainerKorrekturZeitraumModel>();
			for (int i = 1; i <= 12; i++)
			{
				var datum = new DateTime(year, i, 1);

				var rhyth = ustvaRhythmen.GetRhythmus(datum);
				var zeitraum = i;
				if (rhyth == UStVARhythmus.Quartalsweise)
				{
					if (i >= 1 && i <= 3) { zeitraum = 1; }
					else if (i >= 4 && i <= 6) { zeitraum = 2; }
					else if (i >= 7 && i <= 9) { zeitraum = 3; }
					else if (i >= 10 && i <= 12) { zeitraum = 4; }
				}

				// A later month of an already seen period is only added to that period's model.
				if (dict.TryGetValue((zeitraum, rhyth), out var model))
				{
					model.IncludedMonths.Add(i);
					continue;
				}
				else
				{
					// The newest report by Meldedatum for this period and rhythm decides the
					// filing kind shown. If no report is found, the result is Undefiniert, which
					// is displayed as "Keine Abgabe".
					var abgabeart = meldungen.OrderByDescending(x => x.Meldedatum).FirstOrDefault(x => x.VAZeitraum == zeitraum && x.VARhythmus == rhyth)?.Abgabeart ?? UStVAAbgabeart.Undefiniert;
					var display = abgabeart switch
					{
						UStVAAbgabeart.ELSTER => "ELSTER",
						UStVAAbgabeart.ELSTER_VP => "Elster (Vorprogramm)",
						UStVAAbgabeart.Formular => "Formular",
						UStVAAbgabeart.Formular_VP => "Formular (Vorprogramm)",
						UStVAAbgabeart.Manuell => "Manuell",
						UStVAAbgabeart.Manuell_RW => "Manuell (Rumpfwirtschafstjahr)",
						UStVAAbgabeart.Manuell_VP => "Manuell (Vorprogramm)",
						_ => "Keine Abgabe",
					};
					// The label is taken from the period's first month, and the model is kept in
					// the dictionary so later months can join it.
					items.Add((model = new UStVASecond_ContainerKorrekturZeitraumModel()
					{
						Zeitraum = zeitraum,
						Rhythmus = rhyth,
						DisplayZeitraum = GetZeitraumBezeichnung(ustvaRhythmen, datum),
						DisplayAbgabe = display
					}));
					model.IncludedMonths.Add(i);
					dict.Add((zeitraum, rhyth), model);
				}
			}
			return items;
		}
	}
}
