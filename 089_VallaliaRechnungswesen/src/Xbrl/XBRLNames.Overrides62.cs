/*
 * Specializes the taxonomy name list for one taxonomy release. It fills the financial-institution
 * and income-classification lookups and decides per key which taxonomy entries are read. It
 * rewrites lookup names before they reach the base TryGetXbrl and supplies the namespace prefix,
 * namespace and schema location for each category. Most Get methods are single TryGetValue lookups
 * into dictionaries this class holds, returning null or the type's default value when nothing
 * matches. The conversion and Überleitung helpers chain these lookups to produce a replacement
 * value or a set of related keys. The Init methods only add entries for names TryGetXbrl can
 * already resolve, so they need the names to be loaded first.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Rechnungswesen.Xbrl
{
	/// <summary>
	/// Liste der zulässigen XBRL-Taxonomie-Bezeichnungen
	/// </summary>
	public abstract partial class XBRLNames : IEnumerable<XBRLName>
	{
		private partial class XBRLNames62 : XBRLNames
		{
			/// <summary>
			/// Initialisierung der XBRL-Kennziffern zu den Finanzinstituten aus der GCD-Liste heraus.
			/// </summary>
			/// <remarks>
			/// Historie:
			///   29.12.2019  Neuanlage.
			/// </remarks>
			protected virtual void InitXBRLKindOfFinancialInstitutions()
			{
				// The single xbrl variable is reused as the out target of every lookup. An entry
				// is added only when its name resolves, so a name absent from the loaded taxonomy
				// leaves that institution kind unmapped instead of failing. The map is keyed by
				// the original taxonomy name and yields the enum value.
				XBRLName xbrl;
				if (TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.Bauspar", out xbrl))
					xbrlKindOfFinancialInstitutions.Add(xbrl.NameOriginal, XBRLKindOfFinancialInstitutions.Bauspar);
				if (TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.Finanzdienstl", out xbrl))
					xbrlKindOfFinancialInstitutions.Add(xbrl.NameOriginal, XBRLKindOfFinancialInstitutions.Finanzdienstl);
				// The lookup name here starts in lower case while the enum member is capitalized;
				// the string is passed exactly as written.
				if(TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.genossZentrB", out xbrl))
					xbrlKindOfFinancialInstitutions.Add(xbrl.NameOriginal, XBRLKindOfFinancialInstitutions.GenossZentrB);
				if (TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.Girozentralen", out xbrl))
					xbrlKindOfFinancialInstitutions.Add(xbrl.NameOriginal, XBRLKindOfFinancialInstitutions.Girozentralen);
				if (TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.Kapitalanlagegesellschaften", out xbrl))
					xbrlKindOfFinancialInstitutions.Add(xbrl.NameOriginal, XBRLKindOfFinancialInstitutions.Kapitalanlagegesellschaften);
				if (TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.Kreditgenossensch", out xbrl))
					xbrlKindOfFinancialInstitutions.Add(xbrl.NameOriginal, XBRLKindOfFinancialInstitutions.Kreditgenossensch);
				if (TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.KreditgenossenschWarengeschaeft", out xbrl))
					xbrlKindOfFinancialInstitutions.Add(xbrl.NameOriginal, XBRLKindOfFinancialInstitutions.KreditgenossenschWarengeschaeft);
				if (TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.PfandBG", out xbrl))
					xbrlKindOfFinancialInstitutions.Add(xbrl.NameOriginal, XBRLKindOfFinancialInstitutions.PfandBG);
				if (TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.Pfandbriefbanken", out xbrl))
					xbrlKindOfFinancialInstitutions.Add(xbrl.NameOriginal, XBRLKindOfFinancialInstitutions.Pfandbriefbanken);
				if (TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.PfandbriefbankenOERA", out xbrl))
					xbrlKindOfFinancialInstitutions.Add(xbrl.NameOriginal, XBRLKindOfFinancialInstitutions.PfandbriefbankenOERA);
				if (TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.Skontrofuehrer", out xbrl))
					xbrlKindOfFinancialInstitutions.Add(xbrl.NameOriginal, XBRLKindOfFinancialInstitutions.Skontrofuehrer);
				if (TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.Sparkassen", out xbrl))
					xbrlKindOfFinancialInstitutions.Add(xbrl.NameOriginal, XBRLKindOfFinancialInstitutions.Sparkassen);
				if (TryGetXbrl("genInfo.report.id.kindOfFinancialInstitution.Universalinstitute", out xbrl))
					xbrlKindOfFinancialInstitutions.Add(xbrl.NameOriginal, XBRLKindOfFinancialInstitutions.Universalinstitute);
			}

			/// <summary>
			/// Initialisierung der Zu-Ordnung zur Einkunftsart.
			/// </summary>
			/// <remarks>
			/// Historie:
			///   06.05.2020  Neuanlage.
			/// </remarks>
			protected virtual void InitXBRLZuordnungZurEinkunftsart()
			{
				// Fills the enum-to-name direction first; the reverse map below is derived from
				// it.
				XBRLName xbrl;
				if (TryGetXbrl("genInfo.company.id.incomeClassification.forestryAndAgriculture", out xbrl))
					xbrlZuordnungZurEinkunftsartEnum.Add(ZuordnungZurEinkunftsart.EinkuenfteAusLandUndForstwirtschaft, xbrl);
				if (TryGetXbrl("genInfo.company.id.incomeClassification.trade", out xbrl))
					xbrlZuordnungZurEinkunftsartEnum.Add(ZuordnungZurEinkunftsart.EinkuenfteAusGewerbebetrieb, xbrl);
				if (TryGetXbrl("genInfo.company.id.incomeClassification.selfEmployment", out xbrl))
					xbrlZuordnungZurEinkunftsartEnum.Add(ZuordnungZurEinkunftsart.EinkuenfteAusSelbststaendigerArbeit, xbrl);
				if (TryGetXbrl("genInfo.company.id.incomeClassification.other", out xbrl))
					xbrlZuordnungZurEinkunftsartEnum.Add(ZuordnungZurEinkunftsart.SonstigeFaelle, xbrl);

				// The reverse map is built from the keys that actually resolved above. For
				// example, if only the trade name resolves, the reverse map gets exactly one
				// entry, mapping that name's NameOriginal to EinkuenfteAusGewerbebetrieb.
				foreach (var key in xbrlZuordnungZurEinkunftsartEnum.Keys)
					xbrlZuordnungZurEinkunftsartString.Add(xbrlZuordnungZurEinkunftsartEnum[key].NameOriginal, key);
			}

			/// <summary>
			/// Einlesen der XBRL-Section.
			/// </summary>
			/// <param name="sectionTyp">Section-Typ</param>
			/// <returns>Wird der Datenkey verwendet?</returns>
			protected override bool ReadFileSection(XBRLSections sectionTyp)
			{
				// Every section is accepted, so all filtering of read entries happens per key in
				// ReadFileKey.
				return true;
			}

			/// <summary>
			/// Einlesen des XBRL-Datenkeys.
			/// </summary>
			/// <param name="xbrl">XBRL-Schlüssel</param>
			/// <returns>Wird der Datenkey verwendet?</returns>
			protected override bool ReadFileKey(XBRLName xbrl)
			{
				// Returning false drops the key from what is read, and returning true keeps it.
				// Cases stacked without a body fall through to the next return false, so every
				// name listed in this outer switch is excluded.
				switch(xbrl.NameOriginal)
				{
					// These capital-adjustment variants of the deficit and subscribed-capital
					// positions are all excluded together.
					case "bs.ass.deficitNotCoveredByCapital.lossUnlimitedLiablePartnerS.capAdjustBILMOG":
					case "bs.ass.deficitNotCoveredByCapital.lossLimitedLiablePartnerS.capAdjustBILMOG":
					case "bs.ass.deficitNotCoveredByCapital.withdrawalsUnlimitedLiablePartner.capAdjustBILMOG":
					case "bs.ass.deficitNotCoveredByCapital.withdrawalLimitedLiablePartner.capAdjustBILMOG":
					case "bs.eqLiab.equity.subscribed.privateAccountSP.capAdjustBILMOG":
					case "bs.eqLiab.equity.subscribed.unlimitedLiablePartners.capAdjustBILMOG":
					case "bs.eqLiab.equity.subscribed.limitedLiablePartners.beginYear.capAdjustBILMOG":
						// OLD specail BilMoG Adjustment
						return false;
					// A single intangible-asset sub-position is excluded on its own.
					case "bs.ass.fixAss.intan.concessionBrands.MilkTradeLicenses":
						// Remove Milk and Trade Licenses from XBRL Taxonomy
						return false;
					// Both variants of the adjustment choice under the special-case profit
					// determination option are excluded.
					case "genInfo.company.id.transmissionOptionCorporateEntitySpecialCaseProfitDetermination.umbrellaBodyAdjustments":
					case "genInfo.company.id.transmissionOptionCorporateEntitySpecialCaseProfitDetermination.AdjustmentsWithoutUmbrellaBody":
						// OLD specail Adjustment Columns
						return false;
					// Excluded because of the spelling of this key, as the inline note says.
					case "bs.eqLiab.equity.revenueRes.forOwnShares":
						// Falsche (rote) Schreibweise
						return false;
					case "bs.eqLiab.equity.revenueRes.startUpCost":
						// OLD
						return false;
					case "bs.eqLiab.pretaxRes.res.spec":
						// OLD
						return false;
					case "bs.eqLiab.otherSpecRes.accountingConvenience":
						// OLD
						return false;
					case "bs.ass.currAss.securities.ownShares":
						// OLD
						return false;
					// GuV
					case "is.netIncome.regular.operatingTC.otherOpRevenue.releasePreTaxRes.EStG7g_7":
					// Four income-statement positions are excluded: two in the total-cost layout
					// and two in the cost-of-sales layout.
					case "is.netIncome.regular.operatingTC.deprAmort.fixAss.startUpCost":
					case "is.netIncome.regular.operatingCOGS.grossOpProfit.otherRevenue.releasePreTaxRes.EStG7g_7":
					case "is.netIncome.regular.operatingCOGS.deprAm.fixAss.startUpCost":
						// OLD
						return false;
					case "is.netIncome.regular.operatingCOGS.otherCost.amortGoodwillEtc":
						// OLD
						return false;
					// Both the release and the addition of the own-shares reserve in the income
					// use are excluded.
					case "incomeUse.gainLoss.releaseRevenReserves.ownSharesRes":
					case "incomeUse.gainLoss.additionRevenReserves.ownSharesRes":
						// OLD
						return false;
					case "fpl.deductions.jobConditChildcareCosts":
						// OLD
						return false;

					// Bank-Taxonomie
					case "bsBanks.ass.publDebtRefCentralBanks.bills.BuBaRef":
					// Bank-taxonomy balance and income positions grouped here are excluded without
					// a per-line reason.
					case "bsBanks.ass.ownShares":
					case "bsBanks.ass.ownShares.parValue":
					case "bsBanks.ass.unpaidCap":
					case "bsBanks.ass.unpaidCap.called":
					case "bsBanks.ass.surplusFromOffsetting":
					case "bsBanks.ass.defTaxHGB274_2":
					case "bsBanks.eqLiab.accruals.pensions.ast":
					case "bsBanks.eqLiab.accruals.pensions.ast.name":
					case "bsBanks.eqLiab.equity.subscribed":
					case "bsBanks.eqLiab.equity.subscribed.finalPrev":
					case "bsBanks.eqLiab.equity.subscribed.changes":
					case "bsBanks.eqLiab.equity.subscribed.adjustments":
					case "bsBanks.eqLiab.equity.subscribed.reclassifications":
					case "bsBanks.eqLiab.equity.revenueRes.ownSharesRes":
					case "isBanks.releaseRevenReserves.ownSharesRes":
					case "isBanks.additionRevenReserves.ownSharesRes":
						return false;
					// Income-Taxonomie
					case "is.netIncome.regular.operatingTC.grossTradingProfit.materialServices.material.additPurchCost":
					case "is.netIncome.regular.operatingCOGS.materialServices.material.additPurchCost":
					// The whole extraordinary-result subtree is listed name by name because the
					// match is exact, so each child needs its own case. Some regular and tax
					// positions are also listed.
					case "is.netIncome.extraord":
					case "is.netIncome.extraord.income":
					case "is.netIncome.extraord.income.group":
					case "is.netIncome.extraord.income.discontOperation":
					case "is.netIncome.extraord.income.other":
					case "is.netIncome.extraord.income.misc":
					case "is.netIncome.extraord.income.comment":
					case "is.netIncome.extraord.expenses":
					case "is.netIncome.extraord.expenses.group":
					case "is.netIncome.extraord.expenses.discontOperation":
					case "is.netIncome.extraord.expenses.damages":
					case "is.netIncome.extraord.expenses.other":
					case "is.netIncome.extraord.expenses.comment":
					case "is.netIncome.taxes":
					case "is.netIncome.regular":
					case "is.netIncome.regular.operatingTC.otherOpRevenue.other":
					case "is.netIncome.regular.operatingTC.otherOpRevenue.reimboursmtPriorPeriods":
					case "is.netIncome.extraord.additional":
					case "is.netIncome.extraord.additional.disposalFixedAssets":
					case "is.netIncome.extraord.additional.reversalProvisions":
					case "is.netIncome.extraord.additional.misc":
						return false;
					// GCD
					case "genInfo.report.id.reportElement.allocation.ntAss":
					// These report-element allocation entries of the general company data are
					// excluded.
					case "genInfo.report.id.reportElement.allocation.reportElementsLayout.AB":
					case "genInfo.report.id.reportElement.allocation.reportElementsLayout.AA":
						return false;
					// A single financial-result position is excluded on its own.
					case "is.netIncome.regular.fin.netParticipation.amortFinanc.financials":
						return false;
					// NonEKT-Taxonomie
					case "fpl.fiscalCorrectionsEStG4f":
						return false;

					// The tax-balance deposit and withdrawal corrections, in both the general and
					// the bank taxonomy, are excluded from reading. The note marks them as
					// internal-only variables.
					case "bs.eqLiab.equity.netIncome.taxBalanceGenerally.corrDeposit":
					case "bs.eqLiab.equity.netIncome.taxBalanceGenerally.corrWithdrawal":

					case "bsBanks.eqLiab.equity.taxbalanceGenerally.contribCorrection":
					case "bsBanks.eqLiab.equity.taxbalanceGenerally.withdrawalCorrection":
						// Sondervariablen (nur intern)
						return false;
					// Every name not listed above is read. Two of them first get their Bezeichnung
					// overwritten with fixed German text, so callers see that text instead of the
					// label the entry was loaded with.
					default:
						// The inner switch only changes labels and never rejects a key, so the
						// return true below is reached for all default names.
						switch (xbrl.NameOriginal)
						{
							case "genInfo.company.id.transmissionOptionofCorpWithSpecialCaseProfitDetermination.umbrellaBodyTable":
								xbrl.Bezeichnung = "Bilanz/GuV der Gesamtkörperschaft und Bilanz und/oder GuV für den wirtschaftlichen Geschäftsbetrieb / Betrieb gewerblicher Art";
								break;
							case "genInfo.company.id.transmissionOptionofCorpWithSpecialCaseProfitDetermination.taxablePurposeBusinessTable":
								xbrl.Bezeichnung = "Bilanz und/oder GuV für den wirtschaftlichen Geschäftsbetrieb / Betrieb gewerblicher Art";
								break;
						}
						return true;
				}
			}

			/// <summary>
			/// XLink-Pfad der Taxonomie zum Versuch die Themengebiete im Arbeitsverzeichnis zu hinterlegen ...
			/// </summary>
			public override string GetXmlXLink(XBRLCategoryTypes category)
			{
				// Gives the schema location for each of the five supported categories. Unknown or
				// any other category throws InvalidOperationException, so callers must pass a
				// concrete category.
				if (category == XBRLCategoryTypes.GCD)
					return "http://www.xbrl.de/taxonomies/de-gcd-2018-04-01/de-gcd-2018-04-01-shell.xsd";
				else if (category == XBRLCategoryTypes.GAAP)
					return "http://www.xbrl.de/taxonomies/de-gaap-ci-2018-04-01/de-gaap-ci-2018-04-01-shell-fiscal.xsd";
				else if (category == XBRLCategoryTypes.BRA)
					return "http://www.xbrl.de/taxonomies/de-bra-2018-04-01/de-bra-2018-04-01-shell-fiscal.xsd";
				else if (category == XBRLCategoryTypes.FI)
					return "http://www.xbrl.de/taxonomies/de-fi-2018-04-01/de-fi-2018-04-01-shell-staffelform-fiscal.xsd";
				else if (category == XBRLCategoryTypes.EUER)
					return "http://www.xbrl.de/taxonomies/de-euer-2018-08-22/de-euer-2018-08-22-shell.xsd";
				else
					throw new InvalidOperationException("Categorie " + category + " noch ohne xlink.");
			}

			/// <summary>
			/// XBRL NameSpace Prefix der Taxonomie
			/// </summary>
			/// <param name="category">XBRL-Kategorie ohne Typ Unknown</param>
			/// <param name="onlyGaap">Wird nur das Gaap verwendet?</param>
			/// <returns>XBRL NameSpace Prefix der Taxonomie</returns>
			public override string GetXmlXmlNsName(XBRLCategoryTypes category, bool onlyGaap)
			{
				// The prefix depends only on the category; onlyGaap is not read. Any other
				// category throws ArgumentException naming the category parameter.
				switch(category)
				{
					case XBRLCategoryTypes.GCD:
						return "de-gcd";
					case XBRLCategoryTypes.GAAP:
						return "de-gaap-ci";
					case XBRLCategoryTypes.BRA:
						return "de-bra";
					case XBRLCategoryTypes.FI:
						return "de-fi";
					case XBRLCategoryTypes.EUER:
						return "de-euer";
					default:
						throw new ArgumentException("Kategorie " + category + " noch unbehandelt.", "category");
				}
			}

			/// <summary>
			/// XBRL NameSpace Prefix der Taxonomie
			/// </summary>
			/// <param name="category">XBRL-Kategorie ohne Typ Unknown</param>
			/// <param name="fullname">Wird der lange XBRL-NameSpace-Name benutzt</param>
			/// <returns>XBRL NameSpace Prefix der Taxonomie</returns>
			public override string GetXmlXmlNs(XBRLCategoryTypes category, bool fullname)
			{
				// With fullname set, the namespace URI is returned; otherwise the short
				// identifier, which is the last path segment of that URI. Both carry the same
				// release suffix as the schema locations above.
				if (category == XBRLCategoryTypes.GCD)
					return fullname ? "http://www.xbrl.de/taxonomies/de-gcd-2018-04-01" : "de-gcd-2018-04-01";
				else if (category == XBRLCategoryTypes.GAAP)
					return fullname ? "http://www.xbrl.de/taxonomies/de-gaap-ci-2018-04-01" : "de-gaap-ci-2018-04-01";
				else if (category == XBRLCategoryTypes.BRA)
					return fullname ? "http://www.xbrl.de/taxonomies/de-bra-2018-04-01" : "de-bra-2018-04-01";
				else if (category == XBRLCategoryTypes.FI)
					return fullname ? "http://www.xbrl.de/taxonomies/de-fi-2018-04-01" : "de-fi-2018-04-01";
				else if (category == XBRLCategoryTypes.EUER)
					return fullname ? "http://www.xbrl.de/taxonomies/de-euer-2018-08-22" : "de-euer-2018-08-22";
				else
					throw new InvalidOperationException("Categorie " + category + " noch ohne xmlns.");
			}

			/// <summary>
			/// Versuch einen XBRL-Schlüssel zu ermitteln.
			/// </summary>
			/// <param name="name">Gesuchter XBRL-Name</param>
			/// <param name="category">XBRL-Kategorie </param>
			/// <param name="result">Gefundener XBRL-Name</param>
			/// <returns>XBRL gefunden?</returns>
			protected override bool TryGetXbrl(string name, XBRLCategoryTypes category, out XBRLName result)
			{
				// A null or empty name skips every rewrite and is passed unchanged to the base
				// lookup.
				if(!string.IsNullOrEmpty(name))
				{
					// ok records that the name has already been rewritten, so later blocks leave
					// it alone.
					bool ok = false;
					// Company-identification and legal-form rewrites apply only when the category
					// is Unknown or GCD.
					if(category == XBRLCategoryTypes.Unknown || category == XBRLCategoryTypes.GCD)
					{
						// Besonderheiten generell statt
						if(!ok && name.EndsWith("genInfo.company.id.idNo.type.companyId.HRN_____2") || name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.HRN"))
						{
							// An identifier-type name, either in suffixed form or under the parent
							// idNo node, is redirected to the parent idNo type path for the same
							// identifier. For example, a name ending in companyId.UID_____2
							// becomes the parent path ending in parent.idNo.type.companyId.UID.
							name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.HRN";
							ok = true;
						}
						else if(!ok && name.EndsWith("genInfo.company.id.idNo.type.companyId.UID_____2") || name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.UID"))
						{
							name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.UID";
							ok = true;
						}
						else if(!ok && name.EndsWith("genInfo.company.id.idNo.type.companyId.ST13_____2") || name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.ST13"))
						{
							name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.ST13";
							ok = true;
						}
						else if(!ok && name.EndsWith("genInfo.company.id.idNo.type.companyId.STID_____1") || name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.STID"))
						{
							name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.STID";
							ok = true;
						}
						else if(!ok && name.EndsWith("genInfo.company.id.idNo.type.companyId.STWID_____2") || name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.STWID"))
						{
							name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.STWID";
							ok = true;
						}
						else if(!ok && name.EndsWith("genInfo.company.id.idNo.type.companyId.BF4_____2") || name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.BF4"))
						{
							name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.BF4";
							ok = true;
						}
						else if(!ok && name.EndsWith("genInfo.company.id.idNo.type.companyId.BKN_____2") || name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.BKN"))
						{
							name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.BKN";
							ok = true;
						}
						else if(!ok && name.EndsWith("genInfo.company.id.idNo.type.companyId.BUN_____2") || name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.BUN"))
						{
							name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.BUN";
							ok = true;
						}
						else if(!ok && name.EndsWith("genInfo.company.id.idNo.type.companyId.IN_____2") || name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.IN"))
						{
							name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.IN";
							ok = true;
						}
						else if(!ok && name.EndsWith("genInfo.company.id.idNo.type.companyId.EN_____2") || name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.EN"))
						{
							name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.EN";
							ok = true;
						}
						else if(!ok && name.EndsWith("genInfo.company.id.idNo.type.companyId.SN_____2") || name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.SN"))
						{
							name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.SN";
							ok = true;
						}
						else if(!ok && name.EndsWith("genInfo.company.id.idNo.type.companyId.S_____2") || name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.S"))
						{
							name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.S";
							ok = true;
						}
						// Achtung: Hier nicht auf "name" setzen da Fragen bei IsInitializing genutzt wird
						if(!IsInitializing)
						{
							// indentifizierung der Mitunternehmung FI
							if(!ok)
							{
								// Outside initialization, all three partnership legal-status
								// variants collapse into the single name held in
								// rfMitunternehmerLegalStatus.
								if(name.EndsWith("genInfo.company.id.legalStatus.legalStatus.MUnP") ||
									name.EndsWith("genInfo.company.id.legalStatus.legalStatus.MUKapG") ||
									name.EndsWith("genInfo.company.id.legalStatus.legalStatus.MUPersG")
									)
								{
									name = rfMitunternehmerLegalStatus;
									ok = true;
								}
							}
							// indentifizierung der Mitunternehmung FI
							if(!ok)
							{
								// The same collapse is applied to the former-status variants,
								// which go to rfMitunternehmerFormerStatus. ConvertXmlValue and
								// GetXbrlRechtsform rely on these two names.
								if(name.EndsWith("genInfo.company.id.legalStatus.formerStatus.MUnP") ||
									name.EndsWith("genInfo.company.id.legalStatus.formerStatus.MUKapG") ||
									name.EndsWith("genInfo.company.id.legalStatus.formerStatus.MUPersG")
									)
								{
									name = rfMitunternehmerFormerStatus;
									ok = true;
								}
							}
						}
					}
					// Balance and income-statement rewrites apply for Unknown, GAAP and BRA. With
					// Unknown, a rewrite already made in the GCD block sets ok and suppresses
					// these.
					if(category == XBRLCategoryTypes.Unknown || category == XBRLCategoryTypes.GAAP || category == XBRLCategoryTypes.BRA)
					{
						// Besonderheiten generell statt
						if(!ok && name.EndsWith("bs.ass.unpaidCap/bs.ass.unpaidCap.dueCapOfCoop"))
						{
							// The due-capital entry of a cooperative is moved from under unpaidCap
							// to directly under bs.ass.
							name = "bs.ass/bs.ass.unpaidCap.dueCapOfCoop";
							ok = true;
						}
						else if(!ok && name.EndsWith("is.netIncome.regular.operatingCOGS.staff.salaries.other"))
						{
							// The other-salaries position is redirected to the non-allocable
							// salaries position.
							name = "is.netIncome.regular.operatingCOGS.staff.salaries.nonAllocable";
							ok = true;
						}

						// Sonderbehandlung der G+V für Banken
						if (!ok && name == "is/is.netIncome/is.netIncome.regular")
						{
							// The exact regular-net-income path is mapped to the eat node. This
							// needs its own test because the path is shorter than the prefix below
							// and would not match it.
							name = "is/is.netIncome/is.netIncome.eat";
							ok = true;
						}

						var isRegularPrefix = "is/is.netIncome/is.netIncome.regular/is";
						if(!ok && name.StartsWith(isRegularPrefix))
						{
							name = "is/is.netIncome/is.netIncome.eat/is" + name.Substring(isRegularPrefix.Length);
							ok = true;
						}
					}
				}
				// The possibly rewritten name, not the caller's, goes to the base lookup, which
				// alone decides the result.
				return base.TryGetXbrl(name, category, out result);
			}

			/// <summary>
			/// Versuch ob XBRL-Wert als Special-XML ohne interne Verarbeitung auszugeben ist.
			/// </summary>
			/// <param name="name">Gesuchter XBRL-Name</param>
			/// <param name="xmlWriter">XMLWriter für Ausgabe</param>
			/// <param name="year">Geschäftsjahr</param>
			/// <param name="onlyGaap">Nur GAAP-Ausgabe</param>
			/// <returns>wurde spezieller XML-Wert ausgegeben?</returns>
			public override bool SpecialXmlHandling(XBRLName name, System.Xml.XmlTextWriter xmlWriter, int year, bool onlyGaap)
			{
				// No special XML is ever written here, so callers always take the normal output
				// path.
				return false;
			}

			/// <summary>
			/// Sollen XBRL-Werte konvertiert werden (z.B. weil Konvertierungstabelle geänder wurde)
			/// </summary>
			/// <param name="xbrl">XBRL-Schlüssel</param>
			/// <param name="currentValue">bisheriger XBRL-Wert (i.d.R. der XML-Wert, i.S.v. vad-Wert)</param>
			/// <param name="newValue">neuer XBRL-Wert (i.d.R. der XML-Wert, i.S.v. VallaliaValueDefinition)</param>
			/// <returns>wird der XML-Wert umgesetzt?</returns>
			public override bool ConvertXmlValue(XBRLName xbrl, string currentValue, out string newValue)
			{
				// A value is converted only for the former-legal-form GCD key, and only when the
				// current value is non-empty and resolves to a taxonomy name.
				XBRLName XbrlNew;
				if(GetXbrlKeyGcd(xbrl) == XbrlKeyGcd.UnternehmensinformationFruehereRechtsform && !string.IsNullOrEmpty(currentValue) && TryGetXbrl(currentValue, out XbrlNew))
				{
					Rechtsformen rechtsform;
					// The resolved name must map to a known legal form. The form is then looked up
					// again with the former-status flag set, which swaps a current-status name for
					// its former-status counterpart.
					if((rechtsform = GetXbrlRechtsform(XbrlNew)) != Rechtsformen.Unknown)
					{
						// spezieller Wert für die frühere Rechtsform
						XbrlNew = GetXbrlRechtsform(rechtsform, true);
						// If no former-status name exists for that form, execution falls through
						// and nothing is converted.
						if(XbrlNew != null)
						{
							newValue = XbrlNew.NameOriginal;
							return true;
						}
					}
				}
				// newValue is null on every path that returns false.
				newValue = null;
				return false;
			}

			/// <summary>
			/// Sollen XBRL-Werte ignoriert werden.
			///   Retirement provision (special taxes)
			/// </summary>
			/// <param name="xbrl">XBRL-Schlüssel</param>
			/// <param name="stichtag">Geschäftsjahresstichtag</param>
			/// <returns>wird die Daten ignoriert?</returns>
			public override bool IgnoreField(XBRLName xbrl, DateTime stichtag)
			{
				// MinValue means no cutoff. Only the one name below gets a cutoff, so every other
				// field is kept.
				var start = DateTime.MinValue;

				// Retirement provision (special taxes)
				if(xbrl.NameOriginal == "bs.eqLiab.pretaxRes.res.taxRelifAct")
					start = new DateTime(2018, 12, 31);

				// Wenn Start gesetzt und älter dann Feld ignorieren
				if(start > DateTime.MinValue && start < stichtag)
					return true;

				return false;
			}

			/// <summary>
			/// XBRL-Name zum Schlüssel aus XBRL-GCD liefern.
			/// </summary>
			/// <param name="key">Kode zum gesuchten XBRL-Namen</param>
			/// <returns>Name zum Schlüssel</returns>
			public override XBRLName GetXbrlKeyGcd(XbrlKeyGcd key)
			{
				// TryGetValue leaves retvalue null when the key is missing, so a missing key
				// returns null without throwing.
				XBRLName retvalue;
				gcdKeysEnum.TryGetValue(key, out retvalue);
				return retvalue;
			}

			/// <summary>
			/// XBRL-GCD-Schlüssel zum XBRL-Namen liefern.
			/// </summary>
			/// <param name="name">XBRL-Name zum gesuchten Schlüssel</param>
			/// <returns>XBRL-GCD-Schlüssel des XBRL-Namen</returns>
			public override XbrlKeyGcd GetXbrlKeyGcd(XBRLName name)
			{
				// The reverse lookups below all start with this null check, then key by Path
				// rather than NameOriginal.
				if(name == null)
					throw new ArgumentNullException("name");
				XbrlKeyGcd retvalue;
				// A name without an entry yields the default value of XbrlKeyGcd.
				gcdKeysString.TryGetValue(name.Path, out retvalue);
				return retvalue;
			}

			/// <summary>
			/// XBRL-Name zum Schlüssel aus KKE liefern.
			/// </summary>
			/// <param name="key">Kode zum gesuchten XBRL-Namen</param>
			/// <returns>Name zum Schlüssel</returns>
			public override XBRLName GetXbrlKeyKke(XbrlKeyKke key)
			{
				// Works like the GCD lookup but on the KKE maps.
				XBRLName retvalue;
				kkeKeysEnum.TryGetValue(key, out retvalue);
				return retvalue;
			}

			/// <summary>
			/// XBRL-KKE-Schlüssel zum XBRL-Namen liefern.
			/// </summary>
			/// <param name="name">XBRL-Name zum gesuchten Schlüssel</param>
			/// <returns>XBRL-KKE-Schlüssel des XBRL-Namen</returns>
			public override XbrlKeyKke GetXbrlKeyKke(XBRLName name)
			{
				if(name == null)
					throw new ArgumentNullException("name");
				XbrlKeyKke retvalue;
				// A path without an entry yields the default value of XbrlKeyKke.
				kkeKeysString.TryGetValue(name.Path, out retvalue);
				return retvalue;
			}

			/// <summary>
			/// XBRL-Name zum Schlüssel aus GesBes liefern.
			/// </summary>
			/// <param name="key">XbrlKeyGwb zum gesuchten XBRL-Namen</param>
			/// <returns>Name zum Schlüssel</returns>
			public override XBRLName GetXbrlKeyStGewBes(XbrlKeyStGewBes key)
			{
				XBRLName retvalue;
				// Works like the GCD lookup but on the StGewBes maps.
				stGewBesKeysEnum.TryGetValue(key, out retvalue);
				return retvalue;
			}

			/// <summary>
			/// XBRL-StGewBes-Schlüssel zum XBRL-Namen liefern.
			/// </summary>
			/// <param name="name">XBRL-Name zum gesuchten Schlüssel</param>
			/// <returns>XBRL-StGewBes-Schlüssel des XBRL-Namen</returns>
			public override XbrlKeyStGewBes GetXbrlKeyStGewBes(XBRLName name)
			{
				if (name == null)
					throw new ArgumentNullException("name");
				XbrlKeyStGewBes retvalue;
				// Works like the other reverse lookups and is keyed by Path.
				stGewBesKeysString.TryGetValue(name.Path, out retvalue);
				return retvalue;
			}

			/// <summary>
			/// XBRL-Name zum Schlüssel aus fiskalischen Mapping liefern.
			/// </summary>
			/// <param name="key">key zum gesuchten XBRL-Namen</param>
			/// <param name="cat">Kategorie eines fiskalischen XBRLs</param>
			/// <returns>Name zum Schlüssel</returns>
			public override XBRLName GetXbrlKeyFiscal(XbrlKeyFiscal key, XBRLCategoryTypes cat)
			{
				XBRLName retvalue;
				Dictionary<XbrlKeyFiscal, XBRLName> fiscal;
				// The lookup has two levels, category first and then key. A category without a map
				// returns null early, and a missing key inside it also returns null.
				if(!fiscalKeysEnum.TryGetValue(cat, out fiscal))
					return null;
				fiscal.TryGetValue(key, out retvalue);
				return retvalue;
			}

			/// <summary>
			/// XBRL-Case zum XBRL-Namen liefern.
			/// </summary>
			/// <param name="name">XBRL-Name zum gesuchten Schlüssel</param>
			/// <returns>XBRL-Case des XBRL-Namen</returns>
			public override XbrlKeyFiscal GetXbrlKeyFiscal(XBRLName name)
			{
				if (name == null)
					throw new ArgumentNullException("name");
				XbrlKeyFiscal retvalue;
				// There is only one reverse map for all categories, keyed by Path.
				fiscalKeysString.TryGetValue(name.Path, out retvalue);
				return retvalue;
			}

			/// <summary>
			/// XBRL-Name zur Rechtsform aus Taxonomie liefern.
			/// </summary>
			/// <param name="rechtsform">XBRL-Rechtsform</param>
			/// <param name="fuerFruehereRechtsform">Melden der vorherigen Rechtsform (die vor einem Formwechsel)</param>
			/// <returns>Name der Rechtsform</returns>
			public override XBRLName GetXbrlRechtsform(Rechtsformen rechtsform, bool fuerFruehereRechtsform)
			{
				XBRLName retvalue;

				// For these three partnership-like forms, the collapsed names from TryGetXbrl are
				// tried first, choosing the former-status name when the flag is set.
				if(rechtsform == Rechtsformen.MitunternehmerschaftGmbHundCoKG || rechtsform == Rechtsformen.MitunternehmerschaftAGundCoKG || rechtsform == Rechtsformen.sonstigePersonenmehrheit)
				{
					XBRLName result = null;
					if (!fuerFruehereRechtsform)
						TryGetXbrl(rfMitunternehmerLegalStatus, out result);
					else
						TryGetXbrl(rfMitunternehmerFormerStatus, out result);
					// Only a resolved name returns early; otherwise the generic table below is
					// used for these forms too.
					if(result != null)
						return result;
				}

				// The outer map is selected by the flag, so current and former legal forms are
				// kept in separate tables.
				xbrlRechtsformenEnum[fuerFruehereRechtsform].TryGetValue(rechtsform, out retvalue);
				return retvalue;
			}

			/// <summary>
			/// XBRL-Rechtsform zum XBRL-Namen Name liefern.
			/// </summary>
			/// <param name="name">XBRL-Name der Rechtsform</param>
			/// <returns>Rechtsform von XBRL-Name</returns>
			public override Rechtsformen GetXbrlRechtsform(XBRLName name)
			{
				if (name == null)
					throw new ArgumentNullException("name");
				Rechtsformen Ret;
				// Unlike the other reverse lookups, this one is keyed by NameOriginal and returns
				// Unknown explicitly when there is no match. ConvertXmlValue tests for that value.
				if(xbrlRechtsformenString.TryGetValue(name.NameOriginal, out Ret))
					return Ret;
				return Rechtsformen.Unknown;
			}

			/// <summary>
			/// XBRL-Name zur Branche aus Taxonomie liefern.
			/// </summary>
			/// <param name="key">Branche</param>
			/// <returns>Name der Branche (Original)</returns>
			public override string GetXbrlBranche(XBRLBranchen key)
			{
				string retvalue;
				// Returns the original taxonomy name as a string, or null when the sector has no
				// entry.
				xbrlBranchenEnum.TryGetValue(key, out retvalue);
				return retvalue;
			}

			/// <summary>
			/// XBRL-Branche zum XBRL-Namen Name liefern.
			/// </summary>
			/// <param name="nameOriginal">Branche Original-XBRL-Name</param>
			/// <returns>XBRL-Branche zum Eintrag in der Eingabe</returns>
			public override XBRLBranchen GetXbrlBranche(string nameOriginal)
			{
				XBRLBranchen retvalue;
				// The reverse direction takes the original name string directly; an unknown name
				// gives the default value of XBRLBranchen.
				xbrlBranchenString.TryGetValue(nameOriginal, out retvalue);
				return retvalue;
			}

			/// <summary>
			/// XBRL-Name-Zuordnung zur Einkunftsart liefern.
			/// </summary>
			/// <param name="art">Zuordnung zur Einkunftsart</param>
			/// <returns>XBRL-Name der Einkunftsart</returns>
			/// <remarks>
			/// Historie:
			///   06.05.2020  Neuanlage.
			/// </remarks>
			public override XBRLName GetXbrlZuordnungEinkunftsart(ZuordnungZurEinkunftsart art)
			{
				XBRLName retvalue;
				// Reads the map filled by InitXBRLZuordnungZurEinkunftsart, so only
				// classifications whose names resolved there are found.
				xbrlZuordnungZurEinkunftsartEnum.TryGetValue(art, out retvalue);
				return retvalue;
			}

			/// <summary>
			/// XBRL-Zuordnung zur Einkunftsart zum XBRL-Namen Name liefern.
			/// </summary>
			/// <param name="name">XBRL-Name der Einkunftsart</param>
			/// <returns>Zuordnung Einkunftsart von XBRL-Name</returns>
			/// <remarks>
			/// Historie:
			///   06.05.2020  Neuanlage.
			/// </remarks>
			public override ZuordnungZurEinkunftsart GetXbrlZuordnungEinkunftsart(XBRLName name)
			{
				ZuordnungZurEinkunftsart Ret;
				// Uses the reverse map built at the end of InitXBRLZuordnungZurEinkunftsart and is
				// keyed by NameOriginal; an unmatched name gives the default value.
				xbrlZuordnungZurEinkunftsartString.TryGetValue(name.NameOriginal, out Ret);
				return Ret;
			}

			/// <summary>
			/// Versuch XBRL-Schlüssel der Bereiche für Überleitungsrechnung zu liefern.
			/// </summary>
			/// <param name="xn">XBRL-Schlüssel des Bereichs</param>
			/// <param name="keySeqBeginn">XBRL-Schlüssel für Sequence</param>
			/// <param name="keyPosName">XBRL-Schlüssel für Position Name</param>
			/// <param name="keyValueAkt">XBRL-Schlüssel für aktuelle Buchungsperiode</param>
			/// <param name="keyValueVj">XBRL-Schlüssel für Vorjahr</param>
			/// <returns>Kennung für XBRL-Satz gefunden?</returns>
			public override bool KeysUeberleitungBereich(XBRLName xn, out XBRLName keySeqBeginn, out XBRLName keyPosName, out XBRLName keyValueAkt, out XBRLName keyValueVj)
			{
				// The method is driven by the area of the given name. A success requires the
				// sequence, position-name and current-period keys, while the previous-year key may
				// still be null on success.
				switch(xn.Bereich)
				{
					// Assets and liabilities each have their own four transfer keys, including a
					// previous-period value.
					case GliederungBereich.BilanzAktiva:
						TryGetXbrl("hbst.transfer.bsAss", out keySeqBeginn);
						TryGetXbrl("hbst.transfer.bsAss.name", out keyPosName);
						TryGetXbrl("hbst.transfer.bsAss.changeValueActualPeriod", out keyValueAkt);
						TryGetXbrl("hbst.transfer.bsAss.changeValuePreviousPeriod", out keyValueVj);
						return keySeqBeginn != null && keyPosName != null && keyValueAkt != null;
					case GliederungBereich.BilanzPassiva:
						TryGetXbrl("hbst.transfer.bsEqLiab", out keySeqBeginn);
						TryGetXbrl("hbst.transfer.bsEqLiab.name", out keyPosName);
						TryGetXbrl("hbst.transfer.bsEqLiab.changeValueActualPeriod", out keyValueAkt);
						TryGetXbrl("hbst.transfer.bsEqLiab.changeValuePreviousPeriod", out keyValueVj);
						return keySeqBeginn != null && keyPosName != null && keyValueAkt != null;
					// All three income-statement areas share one key set and have no previous-year
					// key, so keyValueVj is set to null explicitly.
					case GliederungBereich.gewinnUndVerlust:
					case GliederungBereich.gewinnUndVerlust_ohneErgebnisVorSteuern:
					case GliederungBereich.gewinnErmittlungVor_48AStG:
						TryGetXbrl("hbst.transfer.isChangeNetIncome", out keySeqBeginn);
						TryGetXbrl("hbst.transfer.isChangeNetIncome.name", out keyPosName);
						TryGetXbrl("hbst.transfer.isChangeNetIncome.changeValueActualPeriod", out keyValueAkt);
						keyValueVj = null;
						return keySeqBeginn != null && keyPosName != null && keyValueAkt != null;
					default:
						// Areas not listed above are only handled when the name belongs to the
						// Ergebnisverwendung section. That key set uses position instead of name
						// for the label key.
						if(xn.SectionType == XBRLSections.Ergebnisverwendung)
						{
							TryGetXbrl("hbst.transfer.netProfitUseRecogInTheIncomeStatement", out keySeqBeginn);
							TryGetXbrl("hbst.transfer.netProfitUseRecogInTheIncomeStatement.position", out keyPosName);
							TryGetXbrl("hbst.transfer.netProfitUseRecogInTheIncomeStatement.changeValueActualPeriod", out keyValueAkt);
							keyValueVj = null;
							return keySeqBeginn != null && keyPosName != null && keyValueAkt != null;
						}
						break;
				}
				// Every other combination clears all four outputs and reports failure.
				keySeqBeginn = null;
				keyPosName = null;
				keyValueAkt = null;
				keyValueVj = null;
				return false;
			}

			/// <summary>
			/// XBRL-Schlüssel der Überleitungsart der Überleitungsrechnung liefern.
			/// </summary>
			/// <param name="art">Überleitunsart mit XBRL-Schlüssel</param>
			/// <param name="keyArt">XBRL-Schlüssel für Art</param>
			/// <param name="keyArtChoice">XBRL-Schlüssel für Art-Choice</param>
			/// <returns>gefunden?</returns>
			public override bool KeysUeberleitungsart(BuchungUeberleitungsarten art, out XBRLName keyArt, out XBRLName keyArtChoice)
			{
				// The kind key is resolved whatever the art, so it can be non-null even when the
				// method returns false.
				TryGetXbrl("hbst.transfer.kind", out keyArt);
				switch(art)
				{
					case BuchungUeberleitungsarten.Wertanpassung:
						TryGetXbrl("hbst.transfer.kind.changeValue", out keyArtChoice);
						break;
					case BuchungUeberleitungsarten.Umgliederung:
						TryGetXbrl("hbst.transfer.kind.reclassification", out keyArtChoice);
						break;
					case BuchungUeberleitungsarten.WertanUmgl:
						TryGetXbrl("hbst.transfer.kind.reclassificationChangeValue", out keyArtChoice);
						break;
					// An art without a mapped choice gives a null choice key, which makes the
					// result false.
					default:
						keyArtChoice = null;
						break;
				}
				// Success needs both the kind key and the choice key to have resolved.
				return keyArt != null && keyArtChoice != null;
			}

		}
	}
}
