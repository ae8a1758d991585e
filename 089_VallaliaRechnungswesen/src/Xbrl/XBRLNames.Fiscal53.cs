/*
 * Fills the lookup tables of the nested XBRLNames53 subclass by resolving fixed element paths
 * through TryGetXbrl and pairing each hit with a value of one of the program's own enums. The four
 * Init methods share one pattern: look up a path, add an entry only when the lookup succeeds, then
 * derive a reverse map from the element's string back to the enum. What ends up in each map
 * therefore depends on what TryGetXbrl can resolve at call time, and none of these methods clears
 * a map before adding to it. ReadFileSection and ReadFileKey override boolean hooks: every section
 * passes, one element name is refused, and two names get a fixed label.
 */
using Vallalia.Rechnungswesen.Xbrl.Generated.XbrlTds;
using System.Collections;
using System.Collections.Generic;

namespace Vallalia.Rechnungswesen.Xbrl {
	public abstract partial class XBRLNames : IEnumerable<XBRLName> {
		private partial class XBRLNames53 : XBRLNames {
			/// <summary>
			/// Builds one dictionary per category from XbrlKeyFiscal to the resolved XBRLName, plus
			/// one reverse map from element Path to key. GAAP and BRA are resolved from the same
			/// eight paths, FI from three bank paths. So a key may be present in one category and
			/// absent in another: Bank_GuV_BilanzgewinnBilanzverlust can only appear under FI,
			/// while SummeAktiva can appear in all three, backed by different elements.
			/// </summary>
			protected virtual void InitXbrlKeyFiscal() {
				// All three category dictionaries are created before any lookup. Later code can
				// then index fiscalKeysEnum[category] for GAAP, BRA and FI even when nothing in
				// that category resolves and its dictionary stays empty.
				fiscalKeysEnum.Add(XBRLCategoryTypes.GAAP, new Dictionary<XbrlKeyFiscal, XBRLName>());
				fiscalKeysEnum.Add(XBRLCategoryTypes.BRA, new Dictionary<XbrlKeyFiscal, XBRLName>());
				fiscalKeysEnum.Add(XBRLCategoryTypes.FI, new Dictionary<XbrlKeyFiscal, XBRLName>());

				// GAAP and BRA share one loop because they use identical paths. The category is
				// passed to TryGetXbrl, so a lookup can succeed for one category and fail for the
				// other, and the two dictionaries may end up with different members.
				XBRLCategoryTypes[] categoryList = { XBRLCategoryTypes.GAAP, XBRLCategoryTypes.BRA };

				// op is reused as the out target of every lookup and is only read inside a branch
				// whose TryGetXbrl returned true.
				XBRLName op;

				foreach (XBRLCategoryTypes category in categoryList) {
					// A failed lookup adds nothing and raises nothing, so readers of
					// fiscalKeysEnum must treat a missing key as normal. Within one category each
					// key is added at most once here, which keeps the inner Dictionary.Add from
					// throwing on a duplicate key.
					if (TryGetXbrl("bs.eqLiab.equity.retainedEarningsPartnershipsHGBs264c", category, out op)) {
						fiscalKeysEnum[category].Add(XbrlKeyFiscal.Bilanz_EigenkapitalGewinnVerlustvortrag264cAbs2HGBPersonengesell, op);
					}
					if (TryGetXbrl("bs.eqLiab.equity.retainedEarnings", category, out op)) {
						fiscalKeysEnum[category].Add(XbrlKeyFiscal.Bilanz_EigenkapitalGewinnVerlustvortragKapitalgesell, op);
					}
					if (TryGetXbrl("bs.eqLiab.equity.profitLoss", category, out op)) {
						fiscalKeysEnum[category].Add(XbrlKeyFiscal.Bilanz_EigenkapitalBilanzgewinnBilanzverlustKapitalgesell, op);
					}
					// retainedEarnings and profitLoss each come in a plain and a
					// PartnershipsHGBs264c form. These map to separate keys, so both forms can sit
					// side by side in one category.
					if (TryGetXbrl("bs.eqLiab.equity.profitLossPartnershipsHGBs264c", category, out op)) {
						fiscalKeysEnum[category].Add(
							XbrlKeyFiscal.Bilanz_EigenkapitalBilanzgewinnBilanzverlust264cAbs2HGBPersonengesell,
							op);
					}
					if (TryGetXbrl("incomeUse.gainLoss", category, out op)) {
						fiscalKeysEnum[category].Add(XbrlKeyFiscal.ErgebnisVerwendung_BilanzgewinnBilanzverlust, op);
					}
					if (TryGetXbrl("bs.ass", category, out op)) {
						fiscalKeysEnum[category].Add(XbrlKeyFiscal.SummeAktiva, op);
					}
					if (TryGetXbrl("bs.eqLiab", category, out op)) {
						fiscalKeysEnum[category].Add(XbrlKeyFiscal.SummePassiva, op);
					}
					if (TryGetXbrl("is.netIncome", category, out op)) {
						fiscalKeysEnum[category].Add(XbrlKeyFiscal.JahresueberschussFehlbetrag, op);
					}
				}

				// FI uses bank-specific paths but reuses the SummeAktiva and SummePassiva keys.
				// Code that asks for those keys under FI gets the bank totals instead of the
				// bs.ass and bs.eqLiab elements.
				XBRLCategoryTypes[] fiList = { XBRLCategoryTypes.FI };

				foreach (XBRLCategoryTypes category in fiList) {
					if (TryGetXbrl("isBanks.gainLoss", category, out op)) {
						fiscalKeysEnum[category].Add(XbrlKeyFiscal.Bank_GuV_BilanzgewinnBilanzverlust, op);
					}
					if (TryGetXbrl("bsBanks.ass", category, out op)) {
						fiscalKeysEnum[category].Add(XbrlKeyFiscal.SummeAktiva, op);
					}
					if (TryGetXbrl("bsBanks.eqLiab", category, out op)) {
						fiscalKeysEnum[category].Add(XbrlKeyFiscal.SummePassiva, op);
					}
				}
				// Inverts every category into fiscalKeysString, keyed by the element's Path rather
				// than by the lookup string used above. If two entries share a Path, for example
				// the same element resolved under both GAAP and BRA, only the first one enumerated
				// is kept, so each path maps to a single key.
				foreach (XBRLCategoryTypes category in fiscalKeysEnum.Keys) {
					foreach (XbrlKeyFiscal key in fiscalKeysEnum[category].Keys) {
						string path = fiscalKeysEnum[category][key].Path;
						// Keeps the first key seen for a path; a later key with the same Path is
						// dropped silently rather than replacing it.
						if (!fiscalKeysString.ContainsKey(path)) {
							fiscalKeysString.Add(path, key);
						}
					}
				}
			}

			/// <summary>
			/// Maps each XBRLBranchen value to the NameOriginal of its specialAccountingStandard
			/// element, then fills xbrlBranchenString with the inverse. Unlike the fiscal lookups,
			/// TryGetXbrl is called here without a category.
			/// </summary>
			protected virtual void InitXBRLBranchen() {
				XBRLName op;
				if (TryGetXbrl("genInfo.report.id.specialAccountingStandard.K", out op)) {
					xbrlBranchenEnum.Add(XBRLBranchen.Kerntaxonomie, op.NameOriginal);
				}
				if (TryGetXbrl("genInfo.report.id.specialAccountingStandard.RKV", out op)) {
					xbrlBranchenEnum.Add(XBRLBranchen.RKV, op.NameOriginal);
				}
				if (TryGetXbrl("genInfo.report.id.specialAccountingStandard.RVV", out op)) {
					xbrlBranchenEnum.Add(XBRLBranchen.RVV, op.NameOriginal);
				}
				if (TryGetXbrl("genInfo.report.id.specialAccountingStandard.PBV", out op)) {
					xbrlBranchenEnum.Add(XBRLBranchen.PBV, op.NameOriginal);
				}
				if (TryGetXbrl("genInfo.report.id.specialAccountingStandard.KHBV", out op)) {
					xbrlBranchenEnum.Add(XBRLBranchen.KHBV, op.NameOriginal);
				}
				if (TryGetXbrl("genInfo.report.id.specialAccountingStandard.EBV", out op)) {
					xbrlBranchenEnum.Add(XBRLBranchen.EBV, op.NameOriginal);
				}
				if (TryGetXbrl("genInfo.report.id.specialAccountingStandard.WUV", out op)) {
					xbrlBranchenEnum.Add(XBRLBranchen.WUV, op.NameOriginal);
				}
				if (TryGetXbrl("genInfo.report.id.specialAccountingStandard.VUV", out op)) {
					xbrlBranchenEnum.Add(XBRLBranchen.VUV, op.NameOriginal);
				}
				if (TryGetXbrl("genInfo.report.id.specialAccountingStandard.LUF", out op)) {
					xbrlBranchenEnum.Add(XBRLBranchen.LUF, op.NameOriginal);
				}
				// Only Branchen whose element was found get a string entry, so a lookup by string
				// must handle the case where the string is absent.
				foreach (XBRLBranchen key in xbrlBranchenEnum.Keys) {
					xbrlBranchenString.Add(xbrlBranchenEnum[key], key);
				}
			}
			/// <summary>
			/// Resolves each legalStatus element and records it twice: NameOriginal to an
			/// XBRLLegalForms value in xbrlRechtformLegalForms, and Rechtsformen to the XBRLName in
			/// xbrlRechtsformenEnum. xbrlRechtsformenString is then derived from the second map.
			/// Some forms get a bitwise combination instead of one value. For example KGAA gets
			/// SolmeRex | PG, so a bitwise test for either flag matches it, while GMBH carries
			/// SolmeRex alone and fails a PG test.
			/// </summary>
			protected virtual void InitXBRLRechtformLegalForms() {
				XBRLName op;
				// Both maps are written inside the same branch, so a form is either in both maps
				// or in neither.
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.AG", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.SolmeRex);
					xbrlRechtsformenEnum.Add(Rechtsformen.Aktiengesellschaft, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.AGKG", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.PG);
					xbrlRechtsformenEnum.Add(Rechtsformen.AGKG, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.AGOHG", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.PG);
					xbrlRechtsformenEnum.Add(Rechtsformen.AGOHG, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.GOHG", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.PG);
					xbrlRechtsformenEnum.Add(Rechtsformen.GOHG, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.AOER", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.SolmeRex);
					xbrlRechtsformenEnum.Add(Rechtsformen.AOER, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.ASG", out op)) {
					// EU, SolmeRex and PG combined mark a form that may be treated under any of the
					// three groups.
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
					xbrlRechtsformenEnum.Add(Rechtsformen.ASG, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.EG", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.SolmeRex);
					xbrlRechtsformenEnum.Add(Rechtsformen.EG, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.EV", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.SolmeRex);
					xbrlRechtsformenEnum.Add(Rechtsformen.EV, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.EU", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.EU);
					xbrlRechtsformenEnum.Add(Rechtsformen.EU, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.EUF", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.EU);
					xbrlRechtsformenEnum.Add(Rechtsformen.EUF, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.EUN", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.EU);
					xbrlRechtsformenEnum.Add(Rechtsformen.EUN, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.EUNasHGT", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.EU);
					xbrlRechtsformenEnum.Add(Rechtsformen.EUNasHGT, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.LFW", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.EU);
					xbrlRechtsformenEnum.Add(Rechtsformen.LFW, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.LANDWG", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.SolmeRex);
					xbrlRechtsformenEnum.Add(Rechtsformen.LANDWG, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.EWG", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.SolmeRex);
					xbrlRechtsformenEnum.Add(Rechtsformen.EWG, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.EWI", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.PG);
					xbrlRechtsformenEnum.Add(Rechtsformen.EWI, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.GBR", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.PG);
					xbrlRechtsformenEnum.Add(Rechtsformen.GbR, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.GMBH", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.SolmeRex);
					xbrlRechtsformenEnum.Add(Rechtsformen.GmbH, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.GKG", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.PG);
					xbrlRechtsformenEnum.Add(Rechtsformen.GKG, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.HAJP", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.SolmeRex);
					xbrlRechtsformenEnum.Add(Rechtsformen.HAJP, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.KG", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.PG);
					xbrlRechtsformenEnum.Add(Rechtsformen.KG, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.KGAA", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
					xbrlRechtsformenEnum.Add(Rechtsformen.KGaA, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.KOG", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.SolmeRex);
					xbrlRechtsformenEnum.Add(Rechtsformen.KOG, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.KOER", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.SolmeRex);
					xbrlRechtsformenEnum.Add(Rechtsformen.KOER, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.NRV", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.SolmeRex);
					xbrlRechtsformenEnum.Add(Rechtsformen.NRV, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.OERREL", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.SolmeRex);
					xbrlRechtsformenEnum.Add(Rechtsformen.OERREL, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.OERVERS", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.SolmeRex);
					xbrlRechtsformenEnum.Add(Rechtsformen.OERVERS, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.OEFSP", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.SolmeRex);
					xbrlRechtsformenEnum.Add(Rechtsformen.OEFSP, op);
				}
				// The three MU forms get all three flags, the same combination as ASG.
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.MUKapG", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
					xbrlRechtsformenEnum.Add(Rechtsformen.MUKapG, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.MUnP", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
					xbrlRechtsformenEnum.Add(Rechtsformen.MUnP, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.MUPersG", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
					xbrlRechtsformenEnum.Add(Rechtsformen.MUPersG, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.OHG", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.PG);
					xbrlRechtsformenEnum.Add(Rechtsformen.OHG, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.VOER", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.SolmeRex);
					xbrlRechtsformenEnum.Add(Rechtsformen.VOER, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.RG", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.SolmeRex);
					xbrlRechtsformenEnum.Add(Rechtsformen.RG, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.REIT", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.SolmeRex);
					xbrlRechtsformenEnum.Add(Rechtsformen.REIT, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.PG", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.PG);
					xbrlRechtsformenEnum.Add(Rechtsformen.PG, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.SCE", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.SolmeRex);
					xbrlRechtsformenEnum.Add(Rechtsformen.SCE, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.SE", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.SolmeRex);
					xbrlRechtsformenEnum.Add(Rechtsformen.SE, op);
				}
				// Elements under the Other branch map to their own Rechtsformen values (EUN_Other,
				// KOER_Other, MUN_Other), separate from the plain EUN and KOER entries above. The
				// two paths therefore stay distinguishable after mapping.
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.Other.EUN", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.EU);
					xbrlRechtsformenEnum.Add(Rechtsformen.EUN_Other, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.Other.KOER", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.SolmeRex);
					xbrlRechtsformenEnum.Add(Rechtsformen.KOER_Other, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.Other.MUN", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.PG);
					xbrlRechtsformenEnum.Add(Rechtsformen.MUN_Other, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.soPG", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.PG);
					xbrlRechtsformenEnum.Add(Rechtsformen.sonstPG, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.SJPR", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.SolmeRex);
					xbrlRechtsformenEnum.Add(Rechtsformen.SJPR, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.ST", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.SolmeRex);
					xbrlRechtsformenEnum.Add(Rechtsformen.ST, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.VVAG", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.SolmeRex);
					xbrlRechtsformenEnum.Add(Rechtsformen.VVaG, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.KAOER", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.SolmeRex);
					xbrlRechtsformenEnum.Add(Rechtsformen.KAOER, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.UG", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.SolmeRex);
					xbrlRechtsformenEnum.Add(Rechtsformen.UG, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.ZK", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.SolmeRex);
					xbrlRechtsformenEnum.Add(Rechtsformen.ZK, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.EUNotherThanHGT", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.EU);
					xbrlRechtsformenEnum.Add(Rechtsformen.EUNotherThanHGT, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.soSB", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.EU);
					xbrlRechtsformenEnum.Add(Rechtsformen.sonst_SB, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.GK", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.SolmeRex);
					xbrlRechtsformenEnum.Add(Rechtsformen.GK, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.KREDITG", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.SolmeRex);
					xbrlRechtsformenEnum.Add(Rechtsformen.KREDITG, op);
				}
				// Here the Rechtsformen name does not follow the element's last segment: FB43 maps
				// to vKDSreg and G43 to KDSreg, and they carry different flags (EU versus EU |
				// PG).
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.FB43", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.EU);
					xbrlRechtsformenEnum.Add(Rechtsformen.vKDSreg, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.G43", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.EU | XBRLLegalForms.PG);
					xbrlRechtsformenEnum.Add(Rechtsformen.KDSreg, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.BNVA", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
					xbrlRechtsformenEnum.Add(Rechtsformen.BNVA, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.PA", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
					xbrlRechtsformenEnum.Add(Rechtsformen.Partenrschaft, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.SG", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
					xbrlRechtsformenEnum.Add(Rechtsformen.Stiftung, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.LTD", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
					xbrlRechtsformenEnum.Add(Rechtsformen.Limited, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.RHRA", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
					xbrlRechtsformenEnum.Add(Rechtsformen.my_RHRA, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.RHRB", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
					xbrlRechtsformenEnum.Add(Rechtsformen.my_RHRB, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.RAG", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
					xbrlRechtsformenEnum.Add(Rechtsformen.my_RAG, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.RAP", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
					xbrlRechtsformenEnum.Add(Rechtsformen.my_RAP, op);
				}
				if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.SR", out op)) {
					xbrlRechtformLegalForms.Add(op.NameOriginal, XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
					xbrlRechtsformenEnum.Add(Rechtsformen.SchwZGesLandKts, op);
				}
				// Derived from xbrlRechtsformenEnum, so the string side uses the same NameOriginal
				// as the flag map. Any string found here also has an entry in
				// xbrlRechtformLegalForms, because both were added in the same branch.
				foreach (Rechtsformen key in xbrlRechtsformenEnum.Keys) {
					xbrlRechtsformenString.Add(xbrlRechtsformenEnum[key].NameOriginal, key);
				}
			}

			/// <summary>
			/// Fills xbrlKindOfFinancialInstitutions from element NameOriginal to institution kind.
			/// No reverse map is built in this method, so the conversion set up here runs only from
			/// string to enum.
			/// </summary>
			protected virtual void InitXBRLKindOfFinancialInstitutions() {
				XBRLName op;
				if (TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.Bauspar", out op)) {
					xbrlKindOfFinancialInstitutions.Add(op.NameOriginal, XBRLKindOfFinancialInstitutions.Bauspar);
				}
				if (TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.DtGenB", out op)) {
					xbrlKindOfFinancialInstitutions.Add(op.NameOriginal, XBRLKindOfFinancialInstitutions.DtGenB);
				}
				if (TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.Finanzdienstl", out op)) {
					xbrlKindOfFinancialInstitutions.Add(op.NameOriginal, XBRLKindOfFinancialInstitutions.Finanzdienstl);
				}
				// The path segment is spelled genossZentrB and the enum value GenossZentrB. The
				// two are paired by this line, not by matching names.
				if (TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.genossZentrB", out op)) {
					xbrlKindOfFinancialInstitutions.Add(op.NameOriginal, XBRLKindOfFinancialInstitutions.GenossZentrB);
				}
				if (TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.Girozentralen", out op)) {
					xbrlKindOfFinancialInstitutions.Add(op.NameOriginal, XBRLKindOfFinancialInstitutions.Girozentralen);
				}
				if (TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.Kapitalanlagegesellschaften", out op)) {
					xbrlKindOfFinancialInstitutions.Add(op.NameOriginal, XBRLKindOfFinancialInstitutions.Kapitalanlagegesellschaften);
				}
				if (TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.Kreditgenossensch", out op)) {
					xbrlKindOfFinancialInstitutions.Add(op.NameOriginal, XBRLKindOfFinancialInstitutions.Kreditgenossensch);
				}
				if (TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.KreditgenossenschWarengeschaeft", out op)) {
					xbrlKindOfFinancialInstitutions.Add(op.NameOriginal, XBRLKindOfFinancialInstitutions.KreditgenossenschWarengeschaeft);
				}
				if (TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.PfandBG", out op)) {
					xbrlKindOfFinancialInstitutions.Add(op.NameOriginal, XBRLKindOfFinancialInstitutions.PfandBG);
				}
				if (TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.Pfandbriefbanken", out op)) {
					xbrlKindOfFinancialInstitutions.Add(op.NameOriginal, XBRLKindOfFinancialInstitutions.Pfandbriefbanken);
				}
				if (TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.PfandbriefbankenOERA", out op)) {
					xbrlKindOfFinancialInstitutions.Add(op.NameOriginal, XBRLKindOfFinancialInstitutions.PfandbriefbankenOERA);
				}
				if (TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.Skontrofuehrer", out op)) {
					xbrlKindOfFinancialInstitutions.Add(op.NameOriginal, XBRLKindOfFinancialInstitutions.Skontrofuehrer);
				}
				if (TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.Sparkassen", out op)) {
					xbrlKindOfFinancialInstitutions.Add(op.NameOriginal, XBRLKindOfFinancialInstitutions.Sparkassen);
				}
			}

			/// <summary>
			/// Accepts every section: sectionTyp is ignored and the result is always true, so no
			/// section is skipped by this override.
			/// </summary>
			protected override bool ReadFileSection(XBRLSections sectionTyp)
			{
				return true;
			}

			/// <summary>
			/// Returns false only for the umbrellaBodyAdjustments element. Every other key is
			/// accepted, and two of them receive a fixed Bezeichnung first.
			/// </summary>
			protected override bool ReadFileKey(XBRLName xbrl)
			{
				// C# string equality is ordinal and case-sensitive, so only this exact name is
				// refused. Its prefix
				// transmissionOptionCorporateEntitySpecialCaseProfitDetermination differs from the
				// transmissionOptionofCorpWithSpecialCaseProfitDetermination prefix used in the
				// switch, so this early return never pre-empts one of the labelled cases.
				if (xbrl.NameOriginal == "genInfo.company.id.transmissionOptionCorporateEntitySpecialCaseProfitDetermination.umbrellaBodyAdjustments")
				{
					return false;
				}
#pragma warning disable CS0618 // Bezeichnung ist veraltet: 'Wird nur noch für NamesXBRL benutzt'
				// Names that match no case keep their Bezeichnung unchanged.
				switch (xbrl.NameOriginal)
				{

					case "genInfo.company.id.transmissionOptionofCorpWithSpecialCaseProfitDetermination.umbrellaBodyTable":
						xbrl.Bezeichnung = "Bilanz/GuV der Gesamtkörperschaft und Bilanz und/oder GuV für den wirtschaftlichen Geschäftsbetrieb / Betrieb gewerblicher Art";
						break;
					case "genInfo.company.id.transmissionOptionofCorpWithSpecialCaseProfitDetermination.taxablePurposeBusinessTable":
						xbrl.Bezeichnung = "Bilanz und/oder GuV für den wirtschaftlichen Geschäftsbetrieb / Betrieb gewerblicher Art";
						break;
				}
#pragma warning restore CS0618 // Typ oder Element ist veraltet
				// Every key other than the one refused above reaches this point and is accepted,
				// whether or not the switch matched.
				return true;
			}
		}
	}
}
