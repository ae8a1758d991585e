/*
 * Models one calendar year of VA and ZM filings, derived from a reference date. SetMeldezeitraeume
 * and SetZMMeldezeitraeume take (rhythm, start date) pairs and cut the year into consecutive
 * reporting periods. CheckEnthalteneWirtschaftsjahre must run after them: it records the fiscal
 * years overlapping the year, picks the one containing the reference date, adds periods for that
 * fiscal year when it spans two calendar years, and gives every period its fiscal years and
 * Kontenplan. SetBearbeitbareKennzeichen then fills each period's editable codes, and the last two
 * methods move the KzAbzugDauerfristverlaengerung selection between periods.
 */
using Vallalia.Rechnungswesen;
using DrariRia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Fibu.Voranmeldung.Models {
	public class VaJahr : IVaJahr {
		/// <summary>
		/// Filled only by SetAbweichendesCallupWjMeldezeitraueme, which appends to it without
		/// clearing it first.
		/// </summary>
		public List<VaMeldezeitraum> MeldeZeitraeumeImAbweichendenCallupWirtschaftsjahr { get; } = new List<VaMeldezeitraum>();
		public List<VaMeldezeitraum> MeldeZeitraeumeImJahr { get; } = new List<VaMeldezeitraum>();
		public List<VaMeldezeitraum> ZMMeldeZeitraeumeImJahr { get; } = new List<VaMeldezeitraum>();
		/// <summary>
		/// Holds fiscal years unique by Id; CheckEnthalteneWirtschaftsjahre only adds, so entries
		/// from repeated calls accumulate.
		/// </summary>
		private readonly List<Wirtschaftsjahr> _enthalteneWirtschaftsjahre;
		private readonly List<(UStVARhythmus rhythmus, DateTime beginn)> _uStVaRhythmen;
		private readonly List<(UStVARhythmus rhythmus, DateTime beginn)> _zmRhythmen;

		public VaJahr(DateTime stichtag) {
			// A default DateTime is rejected. Jahr, Beginn and Ende all derive from the date, so
			// any day in 2024 gives 01.01.2024–31.12.2024.
			if (stichtag == DateTime.MinValue) {
				throw new ArgumentNullException("stichtag");
			}
			CallupStichtag = stichtag;
			Jahr = stichtag.Year;
			Beginn = new DateTime(Jahr, 1, 1);
			Ende = new DateTime(Jahr, 12, 31);
			_enthalteneWirtschaftsjahre = new List<Wirtschaftsjahr>();
			_uStVaRhythmen = new List<(UStVARhythmus rhythmus, DateTime beginn)>();
			_zmRhythmen = new List<(UStVARhythmus rhythmus, DateTime beginn)>();
		}

		public int Jahr { get; set; }

		public DateTime Beginn { get; }

		public DateTime Ende { get; }

		public DateTime CallupStichtag { get; }

		public Wirtschaftsjahr CallUpWirtschaftsjahr { get; private set; }

		/// <summary>
		/// True for a fiscal year such as 01.07.2023–30.06.2024; with no CallUpWirtschaftsjahr both
		/// sides are null, so it is false.
		/// </summary>
		public bool IsCallUpWirtschaftsjahrAbeichend => CallUpWirtschaftsjahr?.Beginndatum.Year != CallUpWirtschaftsjahr?.Endedatum.Year;

		/// <summary>
		/// Renders like "01.01. - 31.12.2024", with the end date in the current culture's short
		/// format.
		/// </summary>
		public string Display => string.Format("{0:dd.MM.} - {1}", Beginn, Ende.ToShortDateString());

		public string DisplayShort => $"Veranlagungsjahr {Jahr}";

		public UStVaKennziffer KzAbzugDauerfristverlaengerung { get; set; }

		public UStVaKennziffer KzErgaenzendeAngaben { get; set; }

		public ZMKennziffer KzMonatlich { get; set; }

		public ZMKennziffer KzWiderruf { get; set; }

		public ZMKennziffer KzBerichtigteAnmeldung { get; set; }

		public List<Wirtschaftsjahr> EnthalteneWirtschaftsjahre => _enthalteneWirtschaftsjahre;

		public List<(UStVARhythmus rhythmus, DateTime beginn)> UStVaRhythmen => _uStVaRhythmen;

		public List<(UStVARhythmus rhythmus, DateTime beginn)> ZMRhythmen => _zmRhythmen;

		/// <summary>
		/// Each rhythm covers a segment from the current position to the day before the first
		/// entry, in list order, that starts later, or to Ende. For 2024 with monthly from 01.01.
		/// and quarterly from 01.04., this gives January to March as months, then 01.04.–30.06.,
		/// 01.07.–30.09. and 01.10.–31.12. An empty list yields no periods.
		/// </summary>
		public void SetMeldezeitraeume(IEnumerable<(UStVARhythmus rhythmus, DateTime beginn)> rhythmen) {
			MeldeZeitraeumeImJahr.Clear();
			// Rhythms are replaced, so a second call discards the earlier entries and the loop
			// walks only the new set.
			_uStVaRhythmen.Clear();
			_uStVaRhythmen.AddRange(rhythmen);

			var ende = DateTime.MinValue;
			var begin = Beginn;
			foreach (var (Rhythmus, Beginn) in _uStVaRhythmen) {
				// With no later entry this is the default tuple, whose MinValue start makes the
				// segment run to Ende.
				var naechster = _uStVaRhythmen.FirstOrDefault(x => x.beginn > begin);
				ende = naechster.beginn == DateTime.MinValue ? Ende : naechster.beginn.AddDays(-1);
				if (ende == DateTime.MinValue) {
					ende = Ende;
				}

				while (begin <= ende) {
					var vollerEnde = GetMeldezeitraumsEnde(begin, Rhythmus);
					VaMeldezeitraum mz = null;
					// If a full period would run past the segment, the period is built with the
					// next rhythm from that rhythm's start. Example: quarterly from 01.01. and
					// monthly from 01.02. give 01.02.–29.02. here, and begin moves to 01.03.
					if (vollerEnde > ende) {
						mz = new VaMeldezeitraum(naechster.rhythmus, naechster.beginn, GetMeldezeitraumsEnde(naechster.beginn, naechster.rhythmus), Jahr, naechster.beginn);
					}
					else {
						mz = new VaMeldezeitraum(Rhythmus, begin, vollerEnde, Jahr, Beginn);
					}
					// Moves to the day after the new period, so the loop ends once it passes the
					// segment end.
					begin = mz.Ende;
					begin = begin.AddDays(1);
					MeldeZeitraeumeImJahr.Add(mz);
				}
			}
		}

		/// <summary>
		/// Uses the same segmentation as SetMeldezeitraeume but never switches to the next rhythm.
		/// A period may therefore overrun its segment, and the next segment then starts the day
		/// after it.
		/// </summary>
		public void SetZMMeldezeitraeume(IEnumerable<(UStVARhythmus rhythmus, DateTime beginn)> rhythmen) {
			ZMMeldeZeitraeumeImJahr.Clear();
			_zmRhythmen.Clear();
			_zmRhythmen.AddRange(rhythmen);

			var ende = DateTime.MinValue;
			var begin = Beginn;
			foreach (var (Rhythmus, Beginn) in _zmRhythmen) {
				var naechster = _zmRhythmen.FirstOrDefault(x => x.beginn > begin);
				ende = naechster.beginn == DateTime.MinValue ? Ende : naechster.beginn.AddDays(-1);
				if (ende == DateTime.MinValue) {
					ende = Ende;
				}

				while (begin <= ende) {
					var closestEnd = GetMeldezeitraumsEnde(begin, Rhythmus);
					VaMeldezeitraum mz = new VaMeldezeitraum(Rhythmus, begin, closestEnd, Jahr, Beginn);
					begin = mz.Ende;
					begin = begin.AddDays(1);
					ZMMeldeZeitraeumeImJahr.Add(mz);
				}
			}
		}

		/// <summary>
		/// Quarterly adds three months less a day and snaps to that month's end, so 01.04. gives
		/// 30.06. and 15.02. gives 31.05. Jaehrlich and Sondervorauszahlung use Ende, and any other
		/// value is treated as monthly.
		/// </summary>
		private DateTime GetMeldezeitraumsEnde(DateTime start, UStVARhythmus uStVARhythmus) {
			switch (uStVARhythmus) {
				case UStVARhythmus.Jaehrlich:
					return Ende;
				case UStVARhythmus.Monatlich:
					return new DateTime(start.Year, start.Month, DateTime.DaysInMonth(start.Year, start.Month));
				case UStVARhythmus.Quartalsweise:
					var quartalsende = start.AddMonths(3).AddDays(-1);
					return new DateTime(quartalsende.Year, quartalsende.Month, DateTime.DaysInMonth(quartalsende.Year, quartalsende.Month));
				case UStVARhythmus.Sondervorauszahlung:
					return Ende;
				default:
					return new DateTime(start.Year, start.Month, DateTime.DaysInMonth(start.Year, start.Month));
			}
		}

		/// <summary>
		/// Reads the rhythms and periods built by the two Set methods, so those must run first.
		/// Only non-deleted years overlapping Beginn–Ende are kept, in start-date order.
		/// </summary>
		public void CheckEnthalteneWirtschaftsjahre(IEnumerable<Wirtschaftsjahr> wirtschaftsjahre) {
			foreach (var wj in wirtschaftsjahre.Where(x => !x.Geloescht && (x.Beginndatum <= Ende && x.Endedatum >= Beginn)).OrderBy(x => x.Beginndatum)) {
				if (!_enthalteneWirtschaftsjahre.Exists(x => x.Id == wj.Id)) {
					_enthalteneWirtschaftsjahre.Add(wj);
				}
			}

			// Like the filter above, this search skips deleted fiscal years and may return
			// null.
			CallUpWirtschaftsjahr = wirtschaftsjahre.FirstOrDefault(x => !x.Geloescht && x.Beginndatum <= CallupStichtag && x.Endedatum >= CallupStichtag);

			// Uses the CallUpWirtschaftsjahr just found, so it must follow that assignment.
			SetAbweichendesCallupWjMeldezeitraueme();

			foreach (var meldezeitraum in MeldeZeitraeumeImJahr) {
				var wjs = EnthalteneWirtschaftsjahre.Where(x => x.Beginndatum <= meldezeitraum.Ende && x.Endedatum >= meldezeitraum.Beginn).OrderBy(x => x.Beginndatum);
				// Takes an Aktuell year among the overlapping ones, else the earliest overlapping
				// one, else the first recorded year; the result may still be null.
				var kontenplan = wjs.FirstOrDefault(x => x.StatusFiBu == WirtschaftsjahrStatus.Aktuell)?.Kontenplan ?? wjs.FirstOrDefault()?.Kontenplan ?? _enthalteneWirtschaftsjahre.FirstOrDefault()?.Kontenplan;
				meldezeitraum.SetEnthalteneWirtschaftsjahre(wjs, kontenplan);
			}
			foreach (var meldezeitraum in ZMMeldeZeitraeumeImJahr) {
				var wjs = EnthalteneWirtschaftsjahre.Where(x => x.Beginndatum <= meldezeitraum.Ende && x.Endedatum >= meldezeitraum.Beginn).OrderBy(x => x.Beginndatum);
				var kontenplan = wjs.FirstOrDefault(x => x.StatusFiBu == WirtschaftsjahrStatus.Aktuell)?.Kontenplan ?? wjs.FirstOrDefault()?.Kontenplan ?? _enthalteneWirtschaftsjahre.FirstOrDefault()?.Kontenplan;
				meldezeitraum.SetEnthalteneWirtschaftsjahre(wjs, kontenplan);
			}

			// Periods of the deviating fiscal year get only that year and its Kontenplan.
			foreach (var mz in MeldeZeitraeumeImAbweichendenCallupWirtschaftsjahr) {
				var kontenplan = CallUpWirtschaftsjahr?.Kontenplan;
				mz.SetEnthalteneWirtschaftsjahre(new Wirtschaftsjahr[] { CallUpWirtschaftsjahr }, kontenplan);
			}
		}

		private void SetAbweichendesCallupWjMeldezeitraueme() {
			if (!IsCallUpWirtschaftsjahrAbeichend) {
				return;
			}

			var ende = DateTime.MinValue;
			var begin = CallUpWirtschaftsjahr.Beginndatum;
			foreach (var (Rhythmus, Beginn) in _uStVaRhythmen) {
				var naechster = _uStVaRhythmen.FirstOrDefault(x => x.beginn > begin);
				// The segment never ends before the fiscal year's end. For 01.07.2023–30.06.2024
				// with monthly from 01.01.2024, the end moves from 31.12.2023 to 30.06.2024,
				// giving twelve months from July 2023.
				ende = naechster.beginn == DateTime.MinValue || naechster.beginn.AddDays(-1) < CallUpWirtschaftsjahr.Endedatum ? CallUpWirtschaftsjahr.Endedatum : naechster.beginn.AddDays(-1);
				if (ende == DateTime.MinValue) {
					ende = CallUpWirtschaftsjahr.Endedatum;
				}

				while (begin <= ende) {
					var vollerEnde = GetMeldezeitraumsEnde(begin, Rhythmus);
					VaMeldezeitraum mz = new VaMeldezeitraum(Rhythmus, begin, vollerEnde, Jahr, Beginn);
					begin = mz.Ende;
					begin = begin.AddDays(1);
					MeldeZeitraeumeImAbweichendenCallupWirtschaftsjahr.Add(mz);
				}
			}
		}

		public VaMeldezeitraum FindMeldezeitraum(DateTime dt) {
			if (dt == DateTime.MinValue) {
				return null;
			}
			return MeldeZeitraeumeImJahr.FirstOrDefault(x => x.Beginn <= dt && x.Ende >= dt);
		}

		public VaMeldezeitraum FindNextMeldezeitraum(VaMeldezeitraum meldezeitraum) {
			// Looks for the period holding the day after the given one ends; after the last period
			// of the year it returns null.
			return MeldeZeitraeumeImJahr.FirstOrDefault(x => x.Beginn <= meldezeitraum.Ende.AddDays(1) && x.Ende >= meldezeitraum.Ende.AddDays(1));
		}

		public void SetBearbeitbareKennzeichen(Dictionary<long, UStVaKennziffer> manuellBearbeitbareKennziffern, bool hasFristverlaengerung) {
			foreach (var mz in MeldeZeitraeumeImJahr) {
				mz.BearbeitbareKz.Clear();
				foreach (var kennziffer in manuellBearbeitbareKennziffern.Values) {
					// The deferral code becomes a selectable entry only if no other period has it
					// selected; otherwise it falls through to the plain editable branch. Periods
					// are rebuilt in list order, so later ones are still checked against entries
					// from the previous call. It is preselected when hasFristverlaengerung holds
					// and Zeitraum is 4 for quarterly periods, or 12 for any other rhythm.
					if (kennziffer.Kennziffer == KzAbzugDauerfristverlaengerung.Kennziffer && GetMeldezeitraumExistsKzAbzugDauerfristverlaengerung(mz) == null) {
						if (mz.Rhythmus == UStVARhythmus.Quartalsweise) {
							mz.BearbeitbareKz.Add(new SelectableUStVaKennzifferAbzugDauerfrist(kennziffer) {
								IsSelected = hasFristverlaengerung && mz.Zeitraum == 4,
							});
						}
						else {
							mz.BearbeitbareKz.Add(new SelectableUStVaKennzifferAbzugDauerfrist(kennziffer) { 
								IsSelected = hasFristverlaengerung && mz.Zeitraum == 12 
							});
						}
					}
					else if (kennziffer.Kennziffer == KzErgaenzendeAngaben.Kennziffer) {
						mz.BearbeitbareKz.Add(new SelectableUStVaKennzifferErgaenzende(kennziffer) { Editable = true });
					}
					else {
						mz.BearbeitbareKz.Add(new SelectableUStVaKennziffer(kennziffer) { Editable = true });
					}
				}
			}
		}

		public void SetBearbeitbareZMKennzeichen(Dictionary<long, ZMKennziffer> manuellBearbeitbareKennziffern) {
			foreach (var mz in ZMMeldeZeitraeumeImJahr) {
				mz.BearbeitbareZMKz.Clear();
				foreach (var kennziffer in manuellBearbeitbareKennziffern.Values) {
					mz.BearbeitbareZMKz.Add(new SelectableZMKennziffer(kennziffer));
				}
			}
		}

		public VaMeldezeitraum GetMeldezeitraumExistsKzAbzugDauerfristverlaengerung(VaMeldezeitraum zielMeldezeitraum) {
			foreach (var meldezeitraum in MeldeZeitraeumeImJahr) {
				// A period with the same Rhythmus and Zeitraum counts as the target itself and is
				// skipped.
				if (meldezeitraum.Rhythmus == zielMeldezeitraum.Rhythmus && meldezeitraum.Zeitraum == zielMeldezeitraum.Zeitraum) {
					continue;
				}
				if(meldezeitraum.BearbeitbareKz.Exists(x => x.Kennziffer.Kennziffer == KzAbzugDauerfristverlaengerung.Kennziffer && x.IsSelected)) {
					return meldezeitraum;
				}
			}
			return null;
		}

		public void MoveMeldezeitraumKzAbzugDauerfristverlaengerung(VaMeldezeitraum zielMeldezeitraum, SelectableUStVaKennziffer skz) {
			GetMeldezeitraumExistsKzAbzugDauerfristverlaengerung(zielMeldezeitraum);

			// When the code is deselected, the last period of the year gets it selected instead.
			// This throws if there are no periods or that period lacks the code.
			if (!skz.IsSelected) {
				MeldeZeitraeumeImJahr.LastOrDefault().BearbeitbareKz.First(x => x.Kennziffer.Kennziffer == KzAbzugDauerfristverlaengerung.Kennziffer).IsSelected = !skz.IsSelected;

				return;
			}

			// Otherwise the code is cleared in every period with a different Zeitraum. First
			// throws if such a period has no entry for it.
			foreach (var meldezeitraum in MeldeZeitraeumeImJahr) {
				if(meldezeitraum.Zeitraum == zielMeldezeitraum.Zeitraum) {
					continue;
				}
				var kzAbzugFrist = meldezeitraum.BearbeitbareKz.First(x => x.Kennziffer.Kennziffer == KzAbzugDauerfristverlaengerung.Kennziffer);
				if (kzAbzugFrist.IsSelected) {
					// IgnoreSelectedChanged is raised only around the assignment and reset
					// straight after it.
					kzAbzugFrist.IgnoreSelectedChanged = true;
					kzAbzugFrist.IsSelected = false;
					kzAbzugFrist.IgnoreSelectedChanged = false;
				}
			}
		}
	}
}
