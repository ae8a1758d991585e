/*
 * Computes the value of each account for the XBRL positions of a Gliederung, and provides helpers
 * for listing accounts, filtering cultures by licence, raising events and disposing.
 * GetKontenInternal builds the map of account ids to XbrlCalcKonto for a stichtag and position,
 * including accounts taken over from Gliederungswechsel targets. The public GetWertKonto looks an
 * account up in that map. The private overload sums saldi through GetKontensaldo, applies
 * Gliederungswechsel and Wechselkonto filtering, the sign flip and the 40 percent scaling, and
 * caches the result per zeitraum. A zeitraum must be loaded before values are requested;
 * cachedWerte and cachedKontenXbrl are used only while CacheInAktiv is false.
 */
using DrariRia;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SpreadsheetGear;
using Vallalia.Common;
using Vallalia.Rechnungswesen.Xbrl;
using System.ComponentModel;
using Vallalia.DALC;


namespace Vallalia.Rechnungswesen {

	/// <summary>
	/// Berechnung der Kontenwerte für XBRL-Positivionen
	/// </summary>
	public partial class GliederungCalculator : IDisposable {

		/// <summary>
		/// Returns true only when the position maps to exactly one GliederungPosition of type
		/// Kapitalfehlbetrag and the Rechtsform valid at stichtag allows a Kapitalfehlbetrag. For
		/// consolidated values of another mandant (KonsoOrgValues, MandantId &gt; 0 and different
		/// from mandantPgId), the Rechtsform comes from mandantenPg; otherwise it comes from
		/// mandantPg. A missing mandant, Rechtsform or flag gives false.
		/// </summary>
		public bool IsPositionKapitalfehlbetrag(XbrlPosition position, DateTime stichtag, CalcZeitraum zeitraum) {
			if (position.Positionen.Count == 1 && position.Positionen[0].CurrentDaten.Positionstyp == GliederungPositionstyp.Kapitalfehlbetrag) {
				MandantRechtsform mandantRechtsform = null;
				if (zeitraum.KonsoOrgValues && zeitraum.MandantId > 0 && zeitraum.MandantId != mandantPgId) {
					Mandant mandant;
					if (mandantenPg.TryGetValue(zeitraum.MandantId, out mandant) && mandant != null) {
						mandantRechtsform = mandant.FindRechtsform(stichtag);
					}
				} else if (mandantPg != null) {
					mandantRechtsform = mandantPg.FindRechtsform(stichtag);
				}
				if (mandantRechtsform == null || mandantRechtsform.Rechtsform == null || !mandantRechtsform.Rechtsform.IsRechtsformForKapitalfehlbetrag) {
					return false;
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Forwards with null xbrlValues, so the EB switch, the tax correction and the zero-to-null
		/// rule for opening values never apply.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("Überladung mit XbrlValues verwenden")]
		public decimal? GetWertKonto(DateTime stichtag, CalcZeitraum zeitraum, XbrlPosition position, long kontoId) {
			return GetWertKonto(stichtag, zeitraum, position, kontoId, null);
		}

		/// <summary>
		/// An account that is not among the position's calculated accounts, for example because the
		/// position is invisible at stichtag, yields null rather than zero.
		/// </summary>
		public decimal? GetWertKonto(DateTime stichtag, CalcZeitraum zeitraum, XbrlPosition position, long kontoId, XbrlValues xbrlValues) {
			if (!zeitraum.IsValid) {
				throw new ArgumentException("Ungültigen Zeitraum angegeben.", nameof(zeitraum));
			}
			if (position == null) {
				throw new ArgumentNullException(nameof(position));
			}
			if (kontoId <= 0) {
				throw new ArgumentException("Ungültige Konto Id angegeben.", nameof(kontoId));
			}
			if (!IsLoaded(zeitraum)) {
				throw new InvalidOperationException("Der angegebene Zeitraum wurde noch nicht berechnet.");
			}

			XbrlCalcKonto value;
			return GetKontenInternal(stichtag, position).TryGetValue(kontoId, out value) ? GetWertKonto(stichtag, zeitraum, value, xbrlValues) : null;
		}

		private decimal? GetWertKonto(DateTime stichtag, CalcZeitraum zeitraum, XbrlCalcKonto calcKonto, XbrlValues xbrlValues) {
			// Multiplier applied when Vorzeichenwechsel reports a sign flip for the position.
			int nr = -1; // Fuer das Vorzeichenwechsel
            if (!zeitraum.IsValid) {
				throw new ArgumentException("Ungültigen Zeitraum angegeben.", nameof(zeitraum));
			}
			if (calcKonto == null) {
				throw new ArgumentNullException(nameof(calcKonto));
			}
			if (!IsLoaded(zeitraum)) {
				throw new InvalidOperationException("Der angegebene Zeitraum wurde noch nicht berechnet.");
			}

			// Opening balance and liquidity start sections with no explicit Kontenwert switch to
			// an EB copy of the zeitraum, which is loaded on demand. The switched zeitraum is also
			// the key used for cachedWerte below.
			bool eroeffUndLiqu = xbrlValues != null && XbrlValuesManager.IsEroeffnungsbilanzOrLiquiAnfangOrLiquiEroeffnung(xbrlValues);
			if (zeitraum.Kontenwert == Kontenwert.None && eroeffUndLiqu) {
				zeitraum = new CalcZeitraum(zeitraum.Beginn, zeitraum.Ende, zeitraum.WertArt, zeitraum.MandantId, zeitraum.MandantNr, Kontenwert.EB, zeitraum.KonsoOrgValues);
				if (!IsLoaded(zeitraum)) {
					Load(zeitraum, stichtag);
				}
			}


			// Resolution order is the zeitraum's Kontenwert, then the account's HGB default, then
			// SaldoMitEB; for example, None and None give SaldoMitEB.
			Kontenwert kontenwert = zeitraum.Kontenwert == 0 ? calcKonto.KontenwertByHgb : zeitraum.Kontenwert;
            if (kontenwert == 0) {
				kontenwert = Kontenwert.SaldoMitEB;
			}

			decimal? cachedResult;
			// The key combines the XBRL name, account id and ignoreFlags. A cached null is
			// returned as well, so "no value" results are cached too.
			if (!CacheInAktiv && cachedWerte[zeitraum].TryGetValue(new CacheKey(calcKonto.Position.Xbrl, calcKonto.Konto.Id, ignoreFlags), out cachedResult)) {
				return cachedResult;
			}

			// The account itself comes first, followed by any Sachkonten that
			// GetKontenFromVerdichtungskonto returns for it when Verdichtungskonto handling is on.
			List<Konto> konten = new List<Konto> { calcKonto.Konto };

			List<Sachkonto> sks;
			if (UseVerdichtungskonto && GetKontenFromVerdichtungskonto(calcKonto.Konto.MandantId, calcKonto.Konto.Id, out sks)) {
				konten.AddRange(sks);
			}
			// Stays null until some saldo has a value, so null means no data, which is distinct
			// from zero. For example, saldi null, 5 and -2 give 3.
			decimal? result = null;
			
			// Applies to positions in the tax profit areas whose original position is not Recon,
			// for Saldo values, and only when xbrlValues contain the SteuerlicherMehrgewinn
			// section.
			bool useStGewKorrektur = calcKonto.Position.Xbrl.IsBereichSteuerlicheGewinne_OneOf && calcKonto.PositionOriginal.Xbrl.CategoryType != XBRLCategoryTypes.Recon 
				&& zeitraum.WertArt == KontenwertArt.Saldo && xbrlValues != null && XbrlValuesManager.GetSections(xbrlValues).Contains(XBRLSections.SteuerlicherMehrgewinn);

            // zeitraum1 is also the zeitraum used later for the Gliederungswechsel group sums, so
            // those sums use BilanzST whenever the correction applies.
            var zeitraum1 = zeitraum;
			if (useStGewKorrektur) {
				// Copy with WertArt BilanzST, loaded on demand if it has not been calculated yet.
				zeitraum1 = new CalcZeitraum(zeitraum.Beginn, zeitraum.Ende, KontenwertArt.BilanzST, zeitraum.MandantId, zeitraum.MandantNr, zeitraum.Kontenwert, zeitraum.KonsoOrgValues);
				if (!IsLoaded(zeitraum1)) {
					Load(zeitraum1, stichtag);
				}
				foreach (Konto konto in konten) {
					decimal? value = GetKontensaldo(stichtag, zeitraum1, konto, calcKonto.PositionOriginal.Bereich, kontenwert, calcKonto.WechselKonto == WechselkontoStatus.Wechselkonto);
					if (value.HasValue) {
						result = (result ?? 0) + value.Value;
					}
				}
				cachedResult = result;
			}
			else {
				foreach (Konto konto in konten) {
					decimal? value = GetKontensaldo(stichtag, zeitraum1, konto, calcKonto.PositionOriginal.Bereich, kontenwert, calcKonto.WechselKonto == WechselkontoStatus.Wechselkonto);
					if (value.HasValue) {
						result = (result ?? 0) + value.Value;
					}
				}
				cachedResult = result;
			}

			// For opening sections, a zero total counts as no value, so it is not reported.
			if (eroeffUndLiqu) {
				if (result.HasValue && result.Value == 0) {
					result = null;
				}
				if (cachedResult.HasValue && cachedResult.Value == 0) {
					cachedResult = null;
				}
			}

			decimal? wert = (result.HasValue ? result : cachedResult);
			if (wert.HasValue) {
				bool ignore = false;
				// For Gliederungswechsel, the saldi of the whole group are summed, and this
				// account's value is dropped when the group total falls on the other side. For
				// example, Aktiv with a total of 150 is ignored, and Passiv with a total of 0 is
				// ignored.
				if (calcKonto.WechselKonto == WechselkontoStatus.Gliederungswechsel) {
					GliederungBereich gliederungBereich = calcKonto.Position.Bereich;
					List<XbrlCalcKonto> konten1 = FindGliederungswechselKontenGruppe(stichtag, calcKonto.PositionOriginal);

					Dictionary<XbrlPosition, bool> visibleXbrlPositions = new Dictionary<XbrlPosition, bool>();
					decimal werte = 0;
					List<long> kontenPgDone = new List<long>();
					foreach (XbrlCalcKonto konto in konten1) {
						bool visible;
						// Visibility is computed once per original position. It stays true unless
						// every GliederungswechselWenn formula it evaluates returns 0. The first
						// nonzero formula makes it visible, and positions without a formula do not
						// change it.
						if (!visibleXbrlPositions.TryGetValue(konto.PositionOriginal, out visible)) {
							visible = true;
							foreach (GliederungPosition pos in konto.PositionOriginal.Positionen) {
								string formel = (pos.CurrentDaten.GliederungswechselWenn + "").Trim();
								if (!string.IsNullOrEmpty(formel)) {
									decimal formelWert = GetFormelWertXbrl(stichtag, zeitraum, pos, konto.PositionOriginal.ParentList, xbrlValues, formel);
									visible = formelWert != 0;
									if (visible) {
										break;
									}
								}
							}
							visibleXbrlPositions.Add(konto.PositionOriginal, visible);
						}
						// kontenPgDone stops an account from being added twice when it appears
						// under several positions of the group.
						if (visible && !kontenPgDone.Contains(konto.Konto.Id)) {
							kontenPgDone.Add(konto.Konto.Id);
							decimal? result1 = GetKontensaldo(stichtag, zeitraum1, konto.Konto, konto.PositionOriginal.Bereich, kontenwert, konto.WechselKonto == WechselkontoStatus.Wechselkonto);
							werte += result1 ?? 0;
						}
					}

					if (gliederungBereich == GliederungBereich.Aktiv && werte > 0) {
						ignore = true;
					} else if (gliederungBereich == GliederungBereich.Passiv && werte <= 0) {
						ignore = true;
					} else if (gliederungBereich == GliederungBereich.GuV_Aufwendungen && werte > 0) {
						ignore = true;
					} else if (gliederungBereich == GliederungBereich.GuV_Ertraege && werte <= 0) {
						ignore = true;
					}
				} else if (calcKonto.WechselKonto == WechselkontoStatus.Wechselkonto) {
					// For a plain Wechselkonto, ValidWechselkontoWert decides from the category,
					// area and value whether the value belongs on this side.
					if (!ValidWechselkontoWert(calcKonto.PositionOriginal.Xbrl.CategoryType, calcKonto.Position.Bereich, wert.GetValueOrDefault())) {
						ignore = true;
					}
				}

				// A zero total on the BilanzsummeVerlustvortrag position is suppressed.
				if (result.HasValue && result.Value == 0 && calcKonto.Position.Xbrl.VallaliaIntern == XbrlKeyIntern.BilanzsummeVerlustvortrag) {
					ignore = true;
				}

				// A value that is not ignored is never null from here on.
				result = (ignore ? (decimal?)null : result ?? 0);

				if (result.HasValue && Vorzeichenwechsel(stichtag, calcKonto.Position, calcKonto.Konto.Id)) {
					result = result * nr;
				}
			}

			// Applied after the sign flip; for example, 1000 becomes 400.
			if (result.HasValue && !IgnoreStGew40Prozent && calcKonto.Position.Xbrl.NamesList.StGew40Prozent(calcKonto.Position.Xbrl)) {
				result = result.Value * 0.4m;
			}
			// Stores the final value, possibly null, under the same key the lookup above uses,
			// replacing any earlier entry.
			if (!CacheInAktiv) {
				CacheKey cacheKey = new CacheKey(calcKonto.Position.Xbrl, calcKonto.Konto.Id, ignoreFlags);
				if (!cachedWerte[zeitraum].ContainsKey(cacheKey)) {
					cachedWerte[zeitraum].Add(cacheKey, result);
				} else {
					cachedWerte[zeitraum][cacheKey] = result;
				}
			}

			return result;
		}

		/// <summary>
		/// Only the Aktiv, Passiv and GuV areas have groups; other areas get an empty list.
		/// </summary>
		private List<XbrlCalcKonto> FindGliederungswechselKontenGruppe(DateTime stichtag, XbrlPosition pos) {
			if (pos.Bereich != GliederungBereich.Passiv && pos.Bereich != GliederungBereich.Aktiv && pos.Bereich != GliederungBereich.GuV_Ertraege && pos.Bereich != GliederungBereich.GuV_Aufwendungen) {
				return new List<XbrlCalcKonto>();
			}

			XbrlPosition gruppe = null;
			int ebene = pos.Xbrl.Ebene;
			// Walks backwards from pos. Each time the level gets shallower, it checks that
			// ancestor for a visible Gliederungswechsel without Wechselkonten. The break leaves
			// only the inner loop, so the outermost matching ancestor wins. For example, with
			// levels [1,2,3,3] and pos at index 3, the ancestors at index 1 and then index 0 are
			// checked.
			for (int index = pos.ParentList.IndexOf(pos); index >= 0; index--) {
				XbrlPosition parent = pos.ParentList[index];
				if (parent.Xbrl.Ebene < ebene) {
					ebene = parent.Xbrl.Ebene;
					foreach (GliederungPosition posItem in parent.Positionen) {
						if (posItem.CurrentDaten.Gliederungswechsel != null && !posItem.CurrentDaten.HasWechselkonten) {
							bool? visible = IsVisible(posItem, stichtag);
							if (!visible.HasValue || visible.Value) {
								gruppe = parent;
								break;
							}
						}
					}
				}
			}
			// With no matching ancestor, the group is pos alone.
			if (gruppe == null) {
				gruppe = pos;
			}

			List<XbrlCalcKonto> konten = new List<XbrlCalcKonto>();
			if (gruppe.Xbrl.AggregationRule != 0) {
				konten.AddRange(GetKontenInternal(stichtag, gruppe).Values);
			}
			// Collects the accounts of the group and of every following entry nested deeper than
			// it, stopping at the first entry on the same or a shallower level. Entries with
			// AggregationRule 0 are skipped.
			for (int index = pos.ParentList.IndexOf(gruppe) + 1; index < pos.ParentList.Count; index++) {
				XbrlPosition child = pos.ParentList[index];
				if (child.Xbrl.Ebene <= gruppe.Xbrl.Ebene) {
					break;
				}
				if (child.Xbrl.AggregationRule != 0) {
					konten.AddRange(GetKontenInternal(stichtag, child).Values);
				}
			}

			return konten;
		}

		/// <summary>
		/// stichtag and kontoId are only validated. The result is true when the credit-based rule
		/// and the names list disagree. For example, a credit, non-Recon position whose list entry
		/// is false is flipped.
		/// </summary>
		public bool Vorzeichenwechsel(DateTime stichtag, XbrlPosition position, long kontoId) {
			if (position == null) {
				throw new ArgumentNullException(nameof(position));
			}
			if (kontoId <= 0) {
				throw new ArgumentException("Ungültige Konto Id angegeben.", nameof(kontoId));
			}

			// Credit positions flip unless they are Recon positions in the
			// StRefOtherLegalValuation section.
			bool vorzeicheDrehen = position.Xbrl.BalanceType == XBRLBalanceTypes.Credit && (position.Xbrl.CategoryType != XBRLCategoryTypes.Recon || !(position.Xbrl.SectionType == XBRLSections.StRefOtherLegalValuation));
			bool vorzeicheDrehenList = position.Xbrl.NamesList.StGewVorzeichenwechsel(position.Xbrl);
			return !(vorzeicheDrehen == vorzeicheDrehenList);
		}

		/// <summary>
		/// True only when the account is among the position's calculated accounts with status
		/// Wechselkonto.
		/// </summary>
		public bool Wechselkonto(DateTime stichtag, XbrlPosition position, long kontoId) {
			if (position == null) {
				throw new ArgumentNullException(nameof(position));
			}
			if (kontoId <= 0) {
				throw new ArgumentException("Ungültige Konto Id angegeben.", nameof(kontoId));
			}

			XbrlCalcKonto calcKonto;
			return ((GetKontenInternal(stichtag, position)).TryGetValue(kontoId, out calcKonto) && calcKonto.WechselKonto == WechselkontoStatus.Wechselkonto);
		}

		private Dictionary<long, XbrlCalcKonto> GetKontenInternal(DateTime stichtag, XbrlPosition position) {
			if (position == null) {
				throw new ArgumentNullException(nameof(position));
			}

			Dictionary<long, XbrlCalcKonto> konten = new Dictionary<long, XbrlCalcKonto>();
			bool? visible = IsVisible(position, stichtag);
			// An invisible position returns a fresh empty map that is not cached.
			if (visible.HasValue && !visible.Value) {
				return konten;
			}

			if (!CacheInAktiv && cachedKontenXbrl.TryGetValue(new KontenKey(stichtag, position), out konten)) {
				return konten;
			}

			konten = new Dictionary<long, XbrlCalcKonto>();

			// First pass: notes whether any assignment is flagged Wechselkonto and derives the
			// default status. The default is reassigned for each matching assignment, so the last
			// one decides.
			bool hasWechselkonten = false;
			WechselkontoStatus wechselkontoStatusUserDefault = WechselkontoStatus.None;
			foreach (GliederungPosition posItem in position.Positionen) {
				visible = IsVisible(posItem, stichtag);
				if (!visible.HasValue || visible.Value) {
					foreach (GliederungKonto gliederungKonten in posItem.CurrentDaten.Kontenzuordnungen) {
						if (position.ContainsKonto(gliederungKonten.Konto.Id)) {
							hasWechselkonten = hasWechselkonten || gliederungKonten.Wechselkonto;
							wechselkontoStatusUserDefault = position.Bereich != 0 && posItem.CurrentDaten.Gliederungswechsel != null && !posItem.CurrentDaten.HasWechselkonten ?
								WechselkontoStatus.Gliederungswechsel : WechselkontoStatus.None;
						}
					}
				}
			}
			// Any Wechselkonto flag cancels the Gliederungswechsel default for the whole position.
			if (hasWechselkonten) {
				wechselkontoStatusUserDefault = WechselkontoStatus.None;
			}
			// Second pass: creates entries for the position's own assignments. The first
			// assignment of an account id wins, and the position serves as both the current and
			// the original position.
			foreach (GliederungPosition posItem in position.Positionen) {
				visible = IsVisible(posItem, stichtag);
				if (!visible.HasValue || visible.Value) {
					foreach (GliederungKonto gliederungKonten in posItem.CurrentDaten.Kontenzuordnungen) {
						if (!konten.ContainsKey(gliederungKonten.Konto.Id) && position.ContainsKonto(gliederungKonten.Konto.Id)) {
							XbrlCalcKonto konto = new XbrlCalcKonto(
								gliederungKonten.Konto, position, position, gliederungKonten.Wechselkonto ? WechselkontoStatus.Wechselkonto : wechselkontoStatusUserDefault, posItem.CurrentDaten.WertUebernahmeKonten);
							konten.Add(gliederungKonten.Konto.Id, konto);
						}
					}
				}
			}

			// Third pass, only without Wechselkonten and with an area set: adds the accounts of
			// each visible Gliederungswechsel target, resolved through its XBRL key for the list
			// version. Position stays this one, while PositionOriginal is the target.
			if (!hasWechselkonten && position.Bereich != 0) {
				foreach (GliederungPosition posItem in position.Positionen) {
					visible = IsVisible(posItem, stichtag);
					if (!visible.HasValue || visible.Value) {
						foreach (GliederungPosition gliederungswechsel in posItem.GliederungswechselList) {
							XBRLName xbrlName;
							if (!string.IsNullOrEmpty(gliederungswechsel.CurrentDaten.XbrlKeys[position.ParentList.Version]) && position.ParentList.Xbrls.TryGetXbrl(gliederungswechsel.CurrentDaten.XbrlKeys[position.ParentList.Version], out xbrlName)) {
								XbrlPosition pos = position.ParentList.FindPosition(xbrlName);
								if (pos != null) {
									visible = IsVisible(gliederungswechsel, stichtag);
									if (!visible.HasValue || visible.Value) {
										foreach (GliederungKonto gliederungKonten in gliederungswechsel.CurrentDaten.Kontenzuordnungen) {
											if (!konten.ContainsKey(gliederungKonten.Konto.Id)) {
												XbrlCalcKonto konto = new XbrlCalcKonto(gliederungKonten.Konto, position, pos, WechselkontoStatus.Gliederungswechsel, gliederungswechsel.CurrentDaten.WertUebernahmeKonten);
												konten.Add(gliederungKonten.Konto.Id, konto);
											}
										}
									}
								}
							}
						}
					}
				}
			}

			// Removes Sachkonten that are compressed into a different Verdichtungskonto. The loop
			// runs over a copy because removing entries while enumerating the dictionary itself
			// would throw.
			if (UseVerdichtungskonto) {
				foreach (var kv in new Dictionary<long, XbrlCalcKonto>(konten)) {
					Sachkonto sk = kv.Value.Konto as Sachkonto;
					if (sk != null && sk.CurrentDaten.VerdichtungskontoId != 0 && sk.Id != sk.CurrentDaten.VerdichtungskontoId) {
						konten.Remove(kv.Key);
					}
				}
			}

			if (!CacheInAktiv) {
				KontenKey cacheKey = new KontenKey(stichtag, position);
				if (!cachedKontenXbrl.ContainsKey(cacheKey)) {
					cachedKontenXbrl.Add(cacheKey, konten);
				} else {
					cachedKontenXbrl[cacheKey] = konten;
				}
			}

			return konten;
		}

		/// <summary>
		/// Copies only ids and Konto objects into a new dictionary, so callers never change the
		/// cached map.
		/// </summary>
		public Dictionary<long, Konto> GetKonten(DateTime stichtag, XbrlPosition position) {
			if (position == null) {
				throw new ArgumentNullException(nameof(position));
			}

			Dictionary<long, Konto> result = new Dictionary<long, Konto>();
			foreach (XbrlCalcKonto konto in GetKontenInternal(stichtag, position).Values) {
				result.Add(konto.Konto.Id, konto.Konto);
			}
			return result;
		}

		/// <summary>
		/// Takes the cultures the Gliederung offers and keeps the ones the licence allows.
		/// </summary>
		public static SortedDictionary<string, CultureInfo> GetCulturesUsable(string laufwerk, Gliederung gliederung) {
			if (gliederung == null) {
				throw new ArgumentNullException(nameof(gliederung));
			}

			return GetCulturesLicensed(laufwerk, Gliederung.GetCulturesUsable(gliederung));
		}

		public static SortedDictionary<string, CultureInfo> GetCulturesUsable(string laufwerk, IEnumerable<string> culturesNames) {
			if (culturesNames == null) {
				throw new ArgumentNullException(nameof(culturesNames));
			}

			return GetCulturesLicensed(laufwerk, Gliederung.GetCulturesUsable(culturesNames));
		}
		/// <summary>
		/// Changes and returns the given dictionary. A Kanzlei licence keeps every culture.
		/// Otherwise only cultures whose names start with "en" survive, and only with the English
		/// licence; without a laufwerk, all are removed. For example, {de-DE, en-US} with the
		/// English licence gives {en-US}.
		/// </summary>
		private static SortedDictionary<string, CultureInfo> GetCulturesLicensed(string laufwerk, SortedDictionary<string, CultureInfo> cultures) {
			if (cultures == null) {
				throw new ArgumentNullException(nameof(cultures));
			}

			if (!string.IsNullOrEmpty(laufwerk) && VallaliaLizenz.IstVallaliaKanzleiLizenz(laufwerk)) {
				return cultures;
			}
			// Iterates over a copy of the keys because entries are removed inside the loop.
			foreach (string cultureName in new List<string>(cultures.Keys)) {
				if (cultureName.StartsWith("en", StringComparison.OrdinalIgnoreCase)) {
					if (string.IsNullOrEmpty(laufwerk) || !VallaliaLizenz.HasKanzleiLizenz(laufwerk, VallaliaLizenzKey.GliederungSpracheEnglisch)) {
						cultures.Remove(cultureName);
					}
				} else {
					cultures.Remove(cultureName);
				}
			}

			return cultures;
		}

		/// <summary>
		/// Returns null for an unknown culture name, and also when the licence filter removes the
		/// culture, since TryGetValue then sets culture to null.
		/// </summary>
		public static CultureInfo GetCultureLicensed(string laufwerk, string cultureName) {
			if (string.IsNullOrEmpty(laufwerk)) {
				throw new ArgumentException("Kein Zentrallaufwerk angegeben.", nameof(laufwerk));
			}
			if (string.IsNullOrEmpty(cultureName)) {
				throw new ArgumentException("Kein CultureName angegeben.", nameof(cultureName));
			}

			CultureInfo culture = Gliederung.GetCulture(cultureName);
			if (culture == null) {
				return null;
			}

			GetCulturesLicensed(laufwerk, new SortedDictionary<string, CultureInfo> { { culture.Name, culture } }).TryGetValue(culture.Name, out culture);
			return culture;
		}

		#region Events

		/// <summary>
		/// The null-conditional call makes raising an event with no subscribers a no-op.
		/// </summary>
		protected virtual void OnFormelError(FormelErrorEventArgs e) {
			FormelError?.Invoke(this, e);
		}

		protected virtual void OnPositionVisibility(PositionVisibilityEventArgs e) {
			PositionVisibility?.Invoke(this, e);
		}

		protected virtual void OnXbrlPositionVisibility(XbrlPositionVisibilityEventArgs e) {
			XbrlPositionVisibility?.Invoke(this, e);
		}

		#endregion Events

		#region IDisposable-Impl
		/// <summary>
		/// Standard dispose pattern; there is no finalizer work, so finalization is suppressed.
		/// </summary>
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Clears every cache and lookup. The workbook is closed and set to null, so a second
		/// Dispose does not close it again.
		/// </summary>
		protected virtual void Dispose(bool disposing) {
			if (disposing) {
				gliederung = null;
				kontenwerteByZeitraum.Clear();
				cachedWerte.Clear();
				cachedKontenHgb.Clear();
				cachedKontenXbrl.Clear();
				debitorenPg.Clear();
				kreditorenPg.Clear();
				mandantenPg.Clear();
				mandantPg = null;
				PerskontenUnterZuHaupt = null;
				sachkontenMandant.Clear();
				sachkontenKonsMandanten.Clear();
				sachkontenVerdichtungskonten.Clear();
				sachkontenKanzlei = null;
				if (workbook != null) {
					workbook.Close();
					workbook = null;
				}
			}
		}
		#endregion IDisposable-Impl

		/// <summary>
		/// Loads the Rechtsform, Wirtschaftsjahre and Kontenplan through the manager pool only if
		/// they are not yet loaded. With no Wirtschaftsjahr at stichtag, or a missing or deleted
		/// Kontenplan, it returns true with an empty list. Otherwise it delegates with the
		/// Kontenplan and the given version, or the Wirtschaftsjahr's version for the program.
		/// </summary>
		public static bool PruefenKontenzuordnungMandant(string laufwerk, ManagerPool managerPool, Mandant mandant, Gliederung gliederung, IEnumerable<Sachkonto> sachkonten,
			DateTime stichtag, bool checkOnlyStichtagWj, XbrlPrograms program, EBilanzVersionen? version, out List<Sachkonto> nichtZugeordnet) {
			if (string.IsNullOrEmpty(laufwerk)) {
				throw new ArgumentException("Kein Zentrallaufwerk angegeben.", nameof(laufwerk));
			}
			if (managerPool == null) {
				throw new ArgumentNullException(nameof(managerPool));
			}
			if (mandant == null) {
				throw new ArgumentNullException(nameof(mandant));
			}
			if (gliederung == null) {
				throw new ArgumentNullException(nameof(gliederung));
			}
			if (sachkonten == null) {
				throw new ArgumentNullException(nameof(sachkonten));
			}

			if (!mandant.MandantRechtsformLoaded) {
				managerPool.GetManager<MandantManager>().LoadRechtsform(mandant);
			}
			MandantRechtsform mandantRechtsform = mandant.FindRechtsform(stichtag);
			if (!mandant.WirtschaftsjahreLoaded) {
				managerPool.GetManager<MandantManager>().LoadWirtschaftsjahre(mandant);
			}
			Wirtschaftsjahr wj = mandant.FindWirtschaftsjahr(stichtag);
			if (wj != null && !wj.KontenplanLoaded && wj.KontenplanId > 0) {
				managerPool.GetManager<WirtschaftsjahrManager>().LoadKontenplan(wj, false);
			}
			if (wj == null || wj.Kontenplan == null || wj.Kontenplan.Geloescht) {
				nichtZugeordnet = new List<Sachkonto>();
				return true;
			}

			return PruefenKontenzuordnungMandant(laufwerk, managerPool, mandant, gliederung, sachkonten, wj.Kontenplan, mandantRechtsform, stichtag, checkOnlyStichtagWj, version ?? wj.GetXbrlVersion(program), out nichtZugeordnet);
		}
	}
}
