/*
 * Checks a closing statement's values against the values of an XBRL data set for the current and
 * the prior year, and collects each difference as a German message plus the XBRL paths involved.
 * The method first builds pairs of an XBRL key and a closing-statement position. Which pairs it
 * builds depends on whether the category is GAAP and on whether the two outlines share the same
 * base. It then compares each pair for both periods, and finally checks that the net-profit and
 * net-loss XBRL values agree with each other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia;
using Vallalia.Schulden;
using Vallalia.Geldanlagen;
using Vallalia.Anlag;
using Vallalia.ExportToXml.Anlage;
using Vallalia.Rechnungswesen.Xbrl;
using Vallalia.Rechnungswesen.Buchen;

namespace Vallalia.Rechnungswesen {
	public partial class GliederungCalculator : IDisposable {

		/// <summary>
		/// In checkTime, the key false selects the current-year period and the key true the
		/// prior-year period. A missing or invalid entry leaves that side of the comparison without
		/// a position value. The returned list is empty when no discrepancy was found.
		/// </summary>
		public static List<Tuple<string, List<string>>> MateriellePruefungXbrlHgb(string laufwerk, XbrlValues xbrlValues, Gliederungswerte hgbWerte, Dictionary<bool, CalcZeitraum> checkTime) {
			if (string.IsNullOrEmpty(laufwerk)) { throw new ArgumentException("Kein Zentrallaufwerk angegeben.", nameof(laufwerk)); }
			if (xbrlValues == null) { throw new ArgumentNullException(nameof(xbrlValues)); }
			if (hgbWerte == null) { throw new ArgumentNullException(nameof(hgbWerte)); }
			if (checkTime == null) { throw new ArgumentNullException(nameof(checkTime)); }

			var errorMessages = new List<Tuple<string, List<string>>>();

			var category = xbrlValues.GetCategory();

			// Only visible positions that carry a Position are used, so the FirstOrDefault lookups
			// below yield null when no position of the wanted type exists.
			var allPositions = hgbWerte.GetFlatPositions().Where(x => x.Position != null && x.IsVisible).ToList();

			// The ManagerPool is used only for Init and is disposed when the using block ends.
			var xps = new XbrlPositionen(xbrlValues.XbrlNames, hgbWerte.BaseGliederung);
			using (var mp = new ManagerPool(laufwerk)) {
				xps.Init(mp);
			}

			// Each tuple holds a key and a position, either of which may be null.
			// manuallyCalculated makes the later comparison ignore the sign. containsChoice
			// suppresses the messages for a missing counterpart.
			var idList = new List<(Rechnungswesen.Xbrl.XBRLName key, IPositionwert pos, bool manuallyCalculated, bool containsChoice)>() {
				{ (xbrlValues.XbrlNames.GetXbrlKeyFiscal(XbrlKeyFiscal.FiscalPositiveNetIncome, category), allPositions.FirstOrDefault(x => x.Position.CurrentDaten.Positionstyp == GliederungPositionstyp.JahresueberschussPosition), false, false) },
				{ (xbrlValues.XbrlNames.GetXbrlKeyFiscal(XbrlKeyFiscal.FiscalNegativeNetIncome, category), allPositions.FirstOrDefault(x => x.Position.CurrentDaten.Positionstyp == GliederungPositionstyp.JahresfehlbetragPosition), false, false) }
			};
			// GAAP data is checked against the HGB outline; any other category takes the GCD-key
			// path below.
			if (category == XBRLCategoryTypes.GAAP) {
				// 20211108: Im GCD gibt es keine entsprechenden Einträge,
				//           ergo die Prüfung für HGB durchführen.
				if (hgbWerte.IsXbrl && hgbWerte.BaseGliederung.Id == xbrlValues.BaseGliederung.Id) {
					// When the HGB outline is itself the XBRL outline with the same base, each
					// position already names its XBRL element, and the sign-sensitive comparison
					// is used.
					var xbrlPositions = hgbWerte.GetFlatXbrlPositions().Where(x => x.HasXbrlPosition && x.IsVisible).ToList();
					idList.AddRange(xbrlPositions.Where(x => x.HasXbrlPosition && xbrlValues.ValidElement(x.XbrlPosition.Xbrl)).Select(x => (x.XbrlPosition.Xbrl, (IPositionwert)x, false, false)));
				} else {
					// Otherwise each position is mapped through xps.FindPosition, and the first
					// value's element becomes the key. Pairs without a mapping or without a valid
					// element are dropped. These pairs compare absolute values.
					idList.AddRange(allPositions.Where(x => x.HasPosition).Select(x => (Position: x, FindPosition: xps.FindPosition(x.Position))).Where(x => x.FindPosition != null).Select(x => (Xbrl: xbrlValues.GetFirstValue(x.FindPosition.Xbrl)?.Xbrl, (IPositionwert)x.Position, true, false)).Where(x => x.Xbrl != null && xbrlValues.ValidElement(x.Xbrl)));
					// The carry-over entries are added only when neither outline is XBRL and the
					// bases differ. The third entry takes the first of three position types that
					// exists.
					if (!hgbWerte.IsXbrl && hgbWerte.BaseGliederung.Id != xbrlValues.BaseGliederung.Id) {
						idList.AddRange(new[] {
							(xbrlValues.XbrlNames.GetXbrlKeyFiscal(XbrlKeyFiscal.FiscalCarryOverIncomeStatementBalanceNetIncome, category), (IPositionwert)allPositions.FirstOrDefault(x => x.Position.CurrentDaten.Positionstyp == GliederungPositionstyp.BilVermoegensrechnungBilanzgewinnPosition), true, true),
							(xbrlValues.XbrlNames.GetXbrlKeyFiscal(XbrlKeyFiscal.FiscalCarryOverIncomeStatementBalanceNetLoss, category), (IPositionwert)allPositions.FirstOrDefault(x => x.Position.CurrentDaten.Positionstyp == GliederungPositionstyp.BilVermoegensrechnungBilanzverlustPosition), true, true),
							(xbrlValues.XbrlNames.GetXbrlKeyFiscal(XbrlKeyFiscal.FiscalCarryOverInStatementOfChangesEquityBalance, category), (IPositionwert)(allPositions.FirstOrDefault(x => x.Position.CurrentDaten.Positionstyp == GliederungPositionstyp.GBfortVerbindlichkeitenRueckstellungenRechnungsabgrenzungPosition) ?? allPositions.FirstOrDefault(x => x.Position.CurrentDaten.Positionstyp == GliederungPositionstyp.GBfortEigenkapitalSonstigePosition) ?? allPositions.FirstOrDefault(x => x.Position.CurrentDaten.Positionstyp == GliederungPositionstyp.GBfortVerbindlichkeitenLangfristigPosition)), true, false)
						});
					}
				}
			} else {
				// The balance key is looked up only when the net-income GCD key exists; otherwise
				// both stay null.
				var key = xbrlValues.XbrlNames.GetXbrlKeyGcd(XbrlKeyGcd.GcdJahresueberschuss);
				var keyBalance = key == null ? null : xbrlValues.XbrlNames.GetXbrlKeyGcd(XbrlKeyGcd.GcdBilanzgewinn);
				var values = new List<XbrlValues.XbrlValue>(key != null ? xbrlValues.FindValues(key) : Array.Empty<XbrlValues.XbrlValue>());
				// If the first net-income value offers the balance-sheet-profit name as a choice
				// entry, balance-sheet profit maps to the Bilanzgewinn position, and profit
				// carried forward maps to the fallback chain. Otherwise balance-sheet profit
				// itself maps to that chain.
				if (keyBalance != null && values.Count > 0 && values[0].GetChoiceEntries().Contains(keyBalance.NameOriginal)) {
					idList.AddRange(new[] {
						(xbrlValues.XbrlNames.GetXbrlKeyFiscal(XbrlKeyFiscal.FiscalBalanceSheetProfit, category), (IPositionwert)allPositions.FirstOrDefault(x => x.Position.CurrentDaten.Positionstyp == GliederungPositionstyp.BilanzgewinnPosition), false, false),
						(xbrlValues.XbrlNames.GetXbrlKeyFiscal(XbrlKeyFiscal.FiscalProfitCarriedForward, category), (IPositionwert)(allPositions.FirstOrDefault(x => x.Position.CurrentDaten.Positionstyp == GliederungPositionstyp.GBfortVerbindlichkeitenRueckstellungenRechnungsabgrenzungPosition) ?? allPositions.FirstOrDefault(x => x.Position.CurrentDaten.Positionstyp == GliederungPositionstyp.GBfortEigenkapitalSonstigePosition) ?? allPositions.FirstOrDefault(x => x.Position.CurrentDaten.Positionstyp == GliederungPositionstyp.GBfortVerbindlichkeitenLangfristigPosition)), false, false)
					});
				} else {
					idList.AddRange(new[] {
						(xbrlValues.XbrlNames.GetXbrlKeyFiscal(XbrlKeyFiscal.FiscalBalanceSheetProfit, category), (IPositionwert)(allPositions.FirstOrDefault(x => x.Position.CurrentDaten.Positionstyp == GliederungPositionstyp.GBfortVerbindlichkeitenRueckstellungenRechnungsabgrenzungPosition) ?? allPositions.FirstOrDefault(x => x.Position.CurrentDaten.Positionstyp == GliederungPositionstyp.GBfortEigenkapitalSonstigePosition) ?? allPositions.FirstOrDefault(x => x.Position.CurrentDaten.Positionstyp == GliederungPositionstyp.GBfortVerbindlichkeitenLangfristigPosition)), false, false)
					});
				}

				// This is the same position-to-XBRL mapping as in the GAAP branch; it is applied
				// after the key-specific pairs.
				idList.AddRange(allPositions.Where(x => x.HasPosition).Select(x => (Position: x, FindPosition: xps.FindPosition(x.Position))).Where(x => x.FindPosition != null).Select(x => (Xbrl: xbrlValues.GetFirstValue(x.FindPosition.Xbrl)?.Xbrl, (IPositionwert)x.Position, true, false)).Where(x => x.Xbrl != null && xbrlValues.ValidElement(x.Xbrl)));
			}

			// Each pair names two XBRL keys whose values are compared with each other in the final
			// loop.
			var dup = new List<(Rechnungswesen.Xbrl.XBRLName NetProfit, Rechnungswesen.Xbrl.XBRLName NetLoss)>() {
				(xbrlValues.XbrlNames.GetXbrlKeyFiscal(XbrlKeyFiscal.FiscalPositiveNetIncome, category), xbrlValues.XbrlNames.GetXbrlKeyFiscal(XbrlKeyFiscal.FiscalNegativeNetIncome, category))
			};

			// This text is appended to each message of the first loop so that both outline numbers
			// appear in it.
			var gapDescription = $"{Environment.NewLine}(HGB Gliederung {hgbWerte.BaseGliederung.Nummer} gegen XBRL Gliederung {xbrlValues.BaseGliederung.Nummer})";
			foreach (var (Key, Pos, manuallyCalculated, containsChoice) in idList) {
				// xv is null when the key is null or the data set holds no value for it; a pair is
				// checked only if it has an XBRL value or a position.
				var xv = Key == null ? null : xbrlValues.GetFirstValue(Key);
				if (xv != null || Pos != null) {
					// Each pair is checked twice. The first run pairs the current-year position
					// value with Wert, and the second pairs the prior-year value with WertVorjahr.
					// A missing XBRL value becomes an empty string.
					foreach (var (Wert, WertStr, Vorjahr) in new[] { (checkTime.ContainsKey(false) && checkTime[false].IsValid ? Pos?.GetWertEx(checkTime[false]) : default(decimal?), xv?.Wert ?? string.Empty, false),
													(checkTime.ContainsKey(true) && checkTime[true].IsValid ? Pos?.GetWertEx(checkTime[true]) : default(decimal?), xv?.WertVorjahr ?? string.Empty, true) }) {
						if (!Wert.HasValue && string.IsNullOrEmpty(WertStr)) { continue; }
						if (Pos != null) {
							// A position that is invisible in this period is skipped when another
							// pair with the same key has a position visible in it, so only the
							// visible one is reported.
							if (checkTime.ContainsKey(Vorjahr) && checkTime[Vorjahr].IsValid && !Pos.IsVisibleBy(new[] { checkTime[Vorjahr] }, null) && idList.Any(x => x.pos != null && x.pos != Pos && x.key == Key && x.pos.IsVisibleBy(new[] { checkTime[Vorjahr] }, null))) { continue; }
						}
						var infoText = Vorjahr ? "Vorjahr" : "Geschäftsjahr";
						// A non-zero position value with no XBRL value is reported. A zero value
						// with no XBRL value falls through to the else branch, where it counts as
						// 0 and passes.
						if (Wert.HasValue && Wert.Value != decimal.Zero && string.IsNullOrEmpty(WertStr)) {
							if (!containsChoice) {
								errorMessages.Add(new Tuple<string, List<string>>(string.Format("{0}: Abschluss Position '{1}' hat den Wert {2:N2} gesetzt es existiert aber keine gültige XBRL Position dazu.{3}", infoText, Pos.Bezeichnung, Wert.Value, gapDescription), new List<string>()));
							}
						} else if (!Wert.HasValue && !string.IsNullOrEmpty(WertStr)) {
							// Wert can lack a value only when Pos is null or the period is
							// invalid; a non-empty WertStr guarantees that xv is set here.
							if (!containsChoice) {
								errorMessages.Add(new Tuple<string, List<string>>(infoText + ": XBRL Position '" + xv.Xbrl.Bezeichnung + "' hat den Wert " + WertStr + " gesetzt, es existiert aber keine gültige Abschluss Position." + gapDescription, new List<string>() { xv.Xbrl.Path }));
							}
						} else {
							// Wert always has a value in this branch: either both sides are set,
							// or the position is zero and the XBRL value is empty.
							decimal decXv;
							// decimal.TryParse uses the current culture, so the decimal separator
							// in WertStr must match it.
							if (!decimal.TryParse(WertStr, out decXv)) {
								if (string.IsNullOrEmpty(WertStr)) {
									decXv = 0;
								} else {
									// continue skips only this period; the prior-year check still
									// runs.
									errorMessages.Add(new Tuple<string, List<string>>(infoText + ": XBRL Position '" + xv.Xbrl.Bezeichnung + "' hat einen nicht numerischen Wert (" + WertStr + ") gesetzt." + gapDescription, new List<string>() { xv.Xbrl.Path }));
									continue;
								}
							}
							// This is an exact comparison, so 1500 against -1500 is reported.
							if (!manuallyCalculated) {
								if (Wert.Value != decXv) {
									errorMessages.Add(new Tuple<string, List<string>>(string.Format("{0}: Der Wert der Abschluss Position '{1}' ({2:N2}) weicht vom Wert der XBRL Position '{3}' ({4}) ab.{5}", infoText, Pos.Bezeichnung, Wert.Value, xv.Xbrl.Bezeichnung, WertStr, gapDescription), new List<string>() { xv.Xbrl.Path }));
								}

							} else {
								// Only magnitudes are compared for mapped pairs, so 1500 against
								// -1500 passes, while 1500 against 1400 is reported.
								if (Math.Abs(Wert.Value) != Math.Abs(decXv)) {
									errorMessages.Add(new Tuple<string, List<string>>(string.Format("{0}: Der Wert der Abschluss Position '{1}' ({2:N2}) weicht vom Wert der XBRL Position '{3}' ({4}) ab.{5}", infoText, Pos.Bezeichnung, Wert.Value, xv.Xbrl.Bezeichnung, WertStr, gapDescription), new List<string>() { xv.Xbrl.Path }));
								}
							}
						}
					}
				}
			}

			// Both values are parsed, and a failure on either side reports that value as
			// non-numeric. When only one of the two is set, there is nothing to compare and the
			// period is skipped.
			foreach (var (NetProfit, NetLoss) in dup) {
				var xvNetProfit = NetProfit == null ? null : xbrlValues.GetFirstValue(NetProfit);
				var xvNetLoss = NetLoss == null ? null : xbrlValues.GetFirstValue(NetLoss);
				if (xvNetProfit != null || xvNetLoss != null) {
					// The two tuples pair both keys' current-year values and then their prior-year
					// values.
					foreach (var (NetProfit_, NetLoss_, Vorjahr) in new[] { (xvNetProfit?.Wert ?? string.Empty, xvNetLoss?.Wert ?? string.Empty, false),
													(xvNetProfit?.WertVorjahr ?? string.Empty, xvNetLoss?.WertVorjahr ?? string.Empty, true) }) {
						if (string.IsNullOrEmpty(NetProfit_) || string.IsNullOrEmpty(NetLoss_)) { continue; }
						var infoText = Vorjahr ? "Vorjahr" : "Geschäftsjahr";
						decimal decNetProfit;
						if (!decimal.TryParse(NetProfit_, out decNetProfit)) {
								errorMessages.Add(new Tuple<string, List<string>>(infoText + ": Xbrl Position '" + xvNetProfit.Xbrl.Bezeichnung + "' hat einen nicht numerischen Wert (" + NetProfit_ + ") gesetzt.", new List<string>() { xvNetProfit.Xbrl.Path }));
						} else {
							decimal decNetLoss;
							if (!decimal.TryParse(NetLoss_, out decNetLoss)) {
								errorMessages.Add(new Tuple<string, List<string>>(infoText + ": Xbrl Position '" + xvNetLoss.Xbrl.Bezeichnung + "' hat einen nicht numerischen Wert (" + NetLoss_ + ") gesetzt.", new List<string>() { xvNetLoss.Xbrl.Path }));
							} else {
								// When both values parse, they must be equal: 100 against 100
								// passes, and 100 against 0 is reported with both paths.
								if (decNetProfit != decNetLoss) {
									errorMessages.Add(new Tuple<string, List<string>>(string.Format("{0}: Der Wert der Xbrl Position '{1}' ({2:N2}) weicht vom Wert der Xbrl Position '{3}' ({4}) ab.", infoText, xvNetProfit.Xbrl.Bezeichnung, decNetProfit, xvNetLoss.Xbrl.Bezeichnung, NetLoss_), new List<string>() { xvNetProfit.Xbrl.Path, xvNetLoss.Xbrl.Path }));
								}
							}
						}
					}
				}
			}
			// Messages keep their order: the position checks in idList order, current year before
			// prior year, then the pair checks.
			return errorMessages;
		}
	}
}
