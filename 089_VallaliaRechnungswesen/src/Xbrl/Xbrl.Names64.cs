/*
 * Adapts the generic key handling in XBRLNames to one taxonomy version. While the taxonomy is
 * read, ReadFileKey drops listed keys and relabels two others. At lookup time, the TryGetXbrl
 * override rewrites renamed or merged key paths before handing them to the base lookup. The class
 * also supplies per-category schema locations and namespaces, and translates in both directions
 * between enums and XBRLName objects. Those translations use dictionaries shared with the base
 * class. InitXBRLZuordnungZurEinkunftsart depends on keys already being resolvable through
 * TryGetXbrl, because it fills its two maps from them.
 */
using System.Collections.Generic;


namespace Vallalia.Rechnungswesen.Xbrl
{

	public abstract partial class XBRLNames
	{

		/// <summary>
		/// Für den zu verwendenden Datentyp dieser Dateiversion erstellte XBRLX-Umsetztabelle
		/// </summary>
		private partial class XBRLNames64 : XBRLNames
		{
			/// <summary>
			/// Builds the map from each income classification to its key for the four
			/// classifications. A classification whose key the taxonomy lacks is skipped silently,
			/// so the map can hold fewer than four entries and lookups for the missing ones return
			/// null.
			/// </summary>
			protected virtual void InitXBRLZuordnungZurEinkunftsart()
			{
				XBRLName xbrl;
				if (TryGetXbrl("genInfo.company.id.incomeClassification.forestryAndAgriculture", out xbrl))
				{
					xbrlZuordnungZurEinkunftsartEnum.Add(ZuordnungZurEinkunftsart.EinkuenfteAusLandUndForstwirtschaft, xbrl);
				}

				if (TryGetXbrl("genInfo.company.id.incomeClassification.trade", out xbrl))
				{
					xbrlZuordnungZurEinkunftsartEnum.Add(ZuordnungZurEinkunftsart.EinkuenfteAusGewerbebetrieb, xbrl);
				}

				if (TryGetXbrl("genInfo.company.id.incomeClassification.selfEmployment", out xbrl))
				{
					xbrlZuordnungZurEinkunftsartEnum.Add(ZuordnungZurEinkunftsart.EinkuenfteAusSelbststaendigerArbeit, xbrl);
				}

				if (TryGetXbrl("genInfo.company.id.incomeClassification.other", out xbrl))
				{
					xbrlZuordnungZurEinkunftsartEnum.Add(ZuordnungZurEinkunftsart.SonstigeFaelle, xbrl);
				}

				// The reverse map is filled only after all four additions and only from entries
				// that were found. Its key is NameOriginal, so it matches the raw element name and
				// not the Path used by the GCD and fiscal lookups.
				foreach (var itm in xbrlZuordnungZurEinkunftsartEnum.Keys)
				{
					xbrlZuordnungZurEinkunftsartString.Add(xbrlZuordnungZurEinkunftsartEnum[itm].NameOriginal, itm);
				}
			}
			/// <summary>
			/// überprüft ob Schluesselpositionen gefuellt werden muessen
			/// </summary>
			protected override bool ReadFileSection(XBRLSections sectionTyp)
			{
				// Every section is accepted, so section filtering plays no part for this version
				// and only ReadFileKey decides what is kept.
				return true;
			}
			/// <summary>
			/// Prüft ob ein Fehler im ursprünglichem XBRL Schlüssel vorlag und ändert diesen ggf.
			/// </summary>
			protected override bool ReadFileKey(XBRLName xbrl)
			{

				#region Codeliste nach TX 2019 überflüssig
				// Returning false drops the key from the read taxonomy. The first switch lists
				// every key dropped for this version. The second switch only relabels keys, and
				// any key not matched by either switch is kept unchanged. Because dropped keys
				// return here, they never reach the relabeling step.
				switch (xbrl.NameOriginal)
				{
					// Concatenating string literals yields a compile-time constant, so the split
					// string is a valid case label and matches only the joined full name.
					case "bs.ass.fixAss.intan" +
						".concessionBrands" +
						".MilkTradeLicenses":
						return false;

					//Codeliste nach TX 2019 überflüssig
					case "genInfo.company.id.transmissionOptionCorporateEntitySpecialCaseProfitDetermination.umbrellaBodyAdjustments":
					// Both transmission-option variants in this group are dropped together with
					// the preceding case label.
					case "genInfo.company.id.transmissionOptionCorporateEntitySpecialCaseProfitDetermination.AdjustmentsWithoutUmbrellaBody":
						return false;
					//Schlüssel cGoodwill in Periodenabrechnungsdeklaration bereits definiert und in AO_1.30 (2019) existent
					case "is.netIncome.regular.operatingCOGS.otherCost.amortGoodwillEtc":
						return false;

					//Schlüssel in Banken-Periodenabschlussdeklaration bereits definiert
					case "bsBanks.ass.unpaidCap":
					case "bsBanks.ass.surplusFromOffsetting":
						return false;

					//BMF Bezeichnungen geaendert Januar 2019
					case "is.netIncome.regular.operatingTC.grossTradingProfit.materialServices.material.additPurchCost":
					// This group is matched on the exact NameOriginal only, so child keys below
					// these names that are not listed stay in the taxonomy.
					case "is.netIncome.regular.operatingCOGS.materialServices.material.additPurchCost":
					case "is.netIncome.extraord":
					case "is.netIncome.extraord.income":
					case "is.netIncome.extraord.income.group":
					case "is.netIncome.extraord.income.discontOperation":
					case "is.netIncome.extraord.income.other":
					case "is.netIncome.extraord.income.misc":
					case "is.netIncome.extraord.expenses":
					case "is.netIncome.extraord.expenses.group":
					case "is.netIncome.extraord.expenses.discontOperation":
					case "is.netIncome.extraord.expenses.damages":
					case "is.netIncome.extraord.expenses.other":
					case "is.netIncome.taxes":
					case "is.netIncome.regular":
					case "is.netIncome.regular.operatingTC.otherOpRevenue.other":
					case "is.netIncome.regular.operatingTC.otherOpRevenue.reimboursmtPriorPeriods":
					case "is.netIncome.extraord.additional":
					case "is.netIncome.extraord.additional.disposalFixedAssets":
					case "is.netIncome.extraord.additional.reversalProvisions":
					case "is.netIncome.extraord.additional.misc":

					case "genInfo.report.id.reportElement.allocation.ntAss":
					case "genInfo.report.id.reportElement.allocation.reportElementsLayout.AB":
					case "genInfo.report.id.reportElement.allocation.reportElementsLayout.AA":
						return false;

					case "is.netIncome.regular.fin.netParticipation.amortFinanc.financials"://gelöscht für 2020
						return false;

					//nach TX 2019 an anderer Stelle abgebildet
					case "fpl.fiscalCorrectionsEStG4f":
						return false;

					// Deposit and withdrawal corrections are dropped for both the general balance
					// sheet tree and the banks tree.
					case "bs.eqLiab.equity.netIncome.taxBalanceGenerally.corrDeposit":
					case "bs.eqLiab.equity.netIncome.taxBalanceGenerally.corrWithdrawal":
					case "bsBanks.eqLiab.equity.taxbalanceGenerally.contribCorrection":
					case "bsBanks.eqLiab.equity.taxbalanceGenerally.withdrawalCorrection":
						return false;
					case "is.netIncome.regular.operatingCOGS.grossOpProfit.otherRevenue.other":
					case "is.netIncome.regular.operatingCOGS.grossOpProfit.otherRevenue.reimboursmtPriorPeriods":
						return false;

					#region TaxAuditTypes dynamisch gefüllt an den Bezeichnungen erkannt um welchen Typen (GuV, bilanz,...) es sich handelt, bzw. ob für Mutter- oder Tochterunternehmen
					// The audit certificate heading and opinion keys are all rejected here, so
					// none of them enter the key set for this version.
					case "genInfo.report.audit.certificateText2017"://gelöscht für 2020
					case "genInfo.report.audit.certificateText.heading":
					case "genInfo.report.audit.certificateText.heading.BV":
					case "genInfo.report.audit.certificateText.heading.BVA":
					case "genInfo.report.audit.certificateText.heading.BVKA":
					case "genInfo.report.audit.certificateText.heading.VV":
					case "genInfo.report.audit.certificateText.heading.VVA":
					case "genInfo.report.audit.certificateText.heading.VVKA":
					case "genInfo.report.audit.certificateText.heading.BT":
					case "genInfo.report.audit.certificateText":
					case "genInfo.report.audit.certificateText.pre":
					case "genInfo.report.audit.certificateText.desc":
					case "genInfo.report.audit.certificateText.opin":
					case "genInfo.report.audit.certificateText.comm":
					case "genInfo.report.audit.certificateText.hardcoment":
					case "genInfo.report.audit.certificateOpinion":
					case "genInfo.report.audit.certificateOpinion.certificate.BVU":
					case "genInfo.report.audit.certificateOpinion.certificate.BVV":
					case "genInfo.report.audit.certificateOpinion.certificate.BVE":
					case "genInfo.report.audit.certificateOpinion.certificate.VS":
					case "genInfo.report.audit.certificateOpinion.certificate.DU":
						return false;
					#endregion

					#region in Basisschema bereits enthalten -> unterschiedliche Restsemantik in BRA/FI/ESt Schema
					// These pretax reserve keys are rejected by exact name, so other keys beneath
					// the same reserve node remain.
					case "bs.eqLiab.pretaxRes.equityShare":
					case "bs.eqLiab.pretaxRes.liabShare":
					case "bs.eqLiab.pretaxRes.res":
					case "bs.eqLiab.pretaxRes.res.gainAssetSale":
					case "bs.eqLiab.pretaxRes.res.subsidies":
					case "bs.eqLiab.pretaxRes.res.replacement":
					case "bs.eqLiab.pretaxRes.res.other":
					case "bs.eqLiab.pretaxRes.specAmort.currAss":
						return false;
					#endregion
					//gelöschtes Element
					case "bs.ass.deficitNotCoveredByCapital.lastrange":
					case "bs.eqLiab.equity.lastrangecapital":
					case "is.netIncome.incomeSharing.gain.incomeStatement":
					case "table.kke.allKindsOfEquityAccounts.unlimitedPartners.subordimatedCapital":
					case "table.kke.allKindsOfEquityAccounts.unlimitedPartners.subordinatedCapitalDeficitItem":
					case "table.kke.allKindsOfEquityAccounts.limitedPartners.subordimatedCapital":
					case "table.kke.allKindsOfEquityAccounts.limitedPartners.subordinatedCapitalDeficitItem":
						return false;
				}
				#endregion
				#region Codeliste nach TX 2019
				// Only the display text Bezeichnung changes here. The key name and path stay the
				// same, and execution falls through to the final return true.
				switch (xbrl.NameOriginal)
				{
					case "genInfo.company.id.transmissionOptionofCorpWithSpecialCaseProfitDetermination.umbrellaBodyTable":
						xbrl.Bezeichnung = "Bilanz/GuV der Gesamtkörperschaft und Bilanz und/oder GuV für den wirtschaftlichen Geschäftsbetrieb / Betrieb gewerblicher Art";
						break;
					case "genInfo.company.id.transmissionOptionofCorpWithSpecialCaseProfitDetermination.taxablePurposeBusinessTable":
						xbrl.Bezeichnung = "Bilanz und/oder GuV für den wirtschaftlichen Geschäftsbetrieb / Betrieb gewerblicher Art";
						break;
				}
				#endregion

				return true;
			}
			/// <summary>
			/// X.Link
			/// </summary>
			public override string GetXmlXLink(XBRLCategoryTypes category)
			{
				// Returns the schema location for the chosen category. GAAP and BRA use the fiscal
				// shell variant, FI uses the fiscal staged-form shell, and GCD and EUER use the
				// plain shell. Unknown and any other category throw InvalidOperationException.
				if (category == XBRLCategoryTypes.GCD)
				{
					return "http://www.xbrl.de/taxonomies/de-gcd-2020-04-01/de-gcd-2020-04-01-shell.xsd";
				}

				if (category == XBRLCategoryTypes.GAAP)
				{
					return "http://www.xbrl.de/taxonomies/de-gaap-ci-2020-04-01/de-gaap-ci-2020-04-01-shell-fiscal.xsd";
				}

				if (category == XBRLCategoryTypes.BRA)
				{
					return "http://www.xbrl.de/taxonomies/de-bra-2020-04-01/de-bra-2020-04-01-shell-fiscal.xsd";
				}

				if (category == XBRLCategoryTypes.FI)
				{
					return "http://www.xbrl.de/taxonomies/de-fi-2020-04-01/de-fi-2020-04-01-shell-staffelform-fiscal.xsd";
				}
				if (category == XBRLCategoryTypes.EUER)
				{
					return "http://www.xbrl.de/taxonomies/de-euer-2020-09-11/de-euer-2020-09-11-shell.xsd";
				}

				throw new System.InvalidOperationException("Categorie " + category + " noch ohne xlink.");
			}
			/// <summary>
			/// Xmlns-XmlNs-Typ
			/// </summary>
			public override string GetXmlXmlNsName(XBRLCategoryTypes category, bool onlyGaap)
			{
				// Returns the namespace prefix for a category. onlyGaap has no effect here.
				// Unhandled categories throw ArgumentException naming the category parameter, not
				// the InvalidOperationException thrown by the two sibling methods.
				switch (category)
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
						throw new System.ArgumentException("Kategorie " + category + " noch unbehandelt.", "category");
				}
			}
			/// <summary>
			/// XMLNs Xml.Namespace
			/// </summary>
			public override string GetXmlXmlNs(XBRLCategoryTypes category, bool fullname)
			{
				// With fullname true this returns the full namespace URI. With fullname false it
				// returns only the URI's last path segment, which is the same text after the final
				// slash. Categories without a mapping throw InvalidOperationException.
				if (category == XBRLCategoryTypes.GCD)
				{
					return fullname ? "http://www.xbrl.de/taxonomies/de-gcd-2020-04-01" : "de-gcd-2020-04-01";
				}

				if (category == XBRLCategoryTypes.GAAP)
				{
					return fullname ? "http://www.xbrl.de/taxonomies/de-gaap-ci-2020-04-01" : "de-gaap-ci-2020-04-01";
				}

				if (category == XBRLCategoryTypes.BRA)
				{
					return fullname ? "http://www.xbrl.de/taxonomies/de-bra-2020-04-01" : "de-bra-2020-04-01";
				}

				if (category == XBRLCategoryTypes.FI)
				{
					return fullname ? "http://www.xbrl.de/taxonomies/de-fi-2020-04-01" : "de-fi-2020-04-01";
				}
				if (category == XBRLCategoryTypes.EUER)
				{
					return fullname ? "http://www.xbrl.de/taxonomies/de-euer-2020-09-11" : "de-euer-2020-09-11";
				}

				throw new System.InvalidOperationException("Categorie " + category + " noch ohne xmlns.");
			}
			/// <summary>
			/// Nach dem Einlesen eines validen Schlüssels wird dieser vor dem Erstellen einer XBRL Instanz noch 
			/// über diese Funktion geleitet. So ist es möglich noch eine nötige Änderung des Schlüssels vorzunehmen.
			/// </summary>
			/// <param name="name">XBRL Name</param>
			/// <param name="category">Vorhandene Kategorie der XBRL Schlüssel</param>
			/// <returns>True wenn Schlüssel identifiziert wurde, False wenn nicht</returns>
			protected override bool TryGetXbrl(string name, XBRLCategoryTypes category, out XBRLName result)
			{
				// Null or empty names skip all rewriting and go straight to the base lookup.
				if (!string.IsNullOrEmpty(name))
				{
					// jetztBehandelt records that the name was already rewritten, so the later
					// legal-status, renaming and EAT checks leave it alone.
					bool jetztBehandelt = false;
					// GCD rewriting runs for GCD and for Unknown. Names ending in a company id
					// type with a numbered suffix, or a parent path that points at the company's
					// own id type, are replaced as a whole by the parent id type path. For
					// example, anything ending in companyId.HRN_____2 becomes the parent HRN path,
					// and any prefix before the match is discarded.
					if (category == XBRLCategoryTypes.Unknown || category == XBRLCategoryTypes.GCD)
					{
						if (!jetztBehandelt && name.EndsWith("genInfo.company.id.idNo.type.companyId.HRN_____2") ||
							name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.HRN"))
						{
							name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.HRN";
							jetztBehandelt = true;
						}
						else if (!jetztBehandelt && name.EndsWith("genInfo.company.id.idNo.type.companyId.UID_____2") ||
							name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.UID"))
						{
							name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.UID";
							jetztBehandelt = true;
						}
						else if (!jetztBehandelt && name.EndsWith("genInfo.company.id.idNo.type.companyId.ST13_____2") ||
							name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.ST13"))
						{
							name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.ST13";
							jetztBehandelt = true;
						}
						else if (!jetztBehandelt && name.EndsWith("genInfo.company.id.idNo.type.companyId.STID_____1") ||
							name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.STID"))
						{
							name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.STID";
							jetztBehandelt = true;
						}
						else if (!jetztBehandelt && name.EndsWith("genInfo.company.id.idNo.type.companyId.STWID_____2") ||
							name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.STWID"))
						{
							name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.STWID";
							jetztBehandelt = true;
						}
						else if (!jetztBehandelt && name.EndsWith("genInfo.company.id.idNo.type.companyId.BF4_____2") ||
							name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.BF4"))
						{
							name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.BF4";
							jetztBehandelt = true;
						}
						else if (!jetztBehandelt && name.EndsWith("genInfo.company.id.idNo.type.companyId.BKN_____2") ||
							name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.BKN"))
						{
							name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.BKN";
							jetztBehandelt = true;
						}
						else if (!jetztBehandelt && name.EndsWith("genInfo.company.id.idNo.type.companyId.BUN_____2") ||
							name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.BUN"))
						{
							name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.BUN";
							jetztBehandelt = true;
						}
						else if (!jetztBehandelt && name.EndsWith("genInfo.company.id.idNo.type.companyId.IN_____2") ||
							name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.IN"))
						{
							name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.IN";
							jetztBehandelt = true;
						}
						else if (!jetztBehandelt && name.EndsWith("genInfo.company.id.idNo.type.companyId.EN_____2") ||
							name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.EN"))
						{
							name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.EN";
							jetztBehandelt = true;
						}
						else if (!jetztBehandelt && name.EndsWith("genInfo.company.id.idNo.type.companyId.SN_____2") ||
							name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.SN"))
						{
							name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.SN";
							jetztBehandelt = true;
						}
						else if (!jetztBehandelt && name.EndsWith("genInfo.company.id.idNo.type.companyId.S_____2") ||
							name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.S"))
						{
							name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.S";
							jetztBehandelt = true;
						}
						// During initialization the three partner legal-status variants stay
						// separate keys so each can still be loaded. After initialization, any of
						// them resolves to the single name stored in rfMitunternehmerLegalStatus
						// or rfMitunternehmerFormerStatus.
						if (!IsInitializing)
						{
							if (!jetztBehandelt)
							{
								if (name.EndsWith("genInfo.company.id.legalStatus.legalStatus.MUnP") ||
									name.EndsWith("genInfo.company.id.legalStatus.legalStatus.MUKapG") ||
									name.EndsWith("genInfo.company.id.legalStatus.legalStatus.MUPersG"))
								{
									name = rfMitunternehmerLegalStatus;
									jetztBehandelt = true;
								}
							}
							if (!jetztBehandelt)
							{
								if (name.EndsWith("genInfo.company.id.legalStatus.formerStatus.MUnP") ||
									name.EndsWith("genInfo.company.id.legalStatus.formerStatus.MUKapG") ||
									name.EndsWith("genInfo.company.id.legalStatus.formerStatus.MUPersG"))
								{
									name = rfMitunternehmerFormerStatus;
									jetztBehandelt = true;
								}
							}
						}
					}
					// The GAAP and BRA rewriting also runs for Unknown. For an Unknown category
					// both this block and the GCD block apply, but jetztBehandelt keeps a name
					// rewritten above from being changed again.
					if (category == XBRLCategoryTypes.Unknown || category == XBRLCategoryTypes.GAAP || category == XBRLCategoryTypes.BRA)
					{
						#region Codeliste nach TX 2019 umbenannte Schlüssel anpassen
						// The cooperative capital due entry moved from below unpaidCap directly
						// under bs.ass, so old paths ending in the nested form are mapped to the
						// new position.
						if (!jetztBehandelt && name.EndsWith("bs.ass.unpaidCap/bs.ass.unpaidCap.dueCapOfCoop"))
						{
							name = "bs.ass/bs.ass.unpaidCap.dueCapOfCoop";
							jetztBehandelt = true;
						}
						//umbenannte Pathes
						else if (!jetztBehandelt && name.EndsWith("is.netIncome.regular.operatingCOGS.staff.salaries.other"))
						{
							name = "is.netIncome.regular.operatingCOGS.staff.salaries.nonAllocable";
							jetztBehandelt = true;
						}
						#endregion
						#region Codeliste nach TX 2019 neues EAT
						// The regular result node was moved to the eat node. An exact match is
						// renamed, and any longer path keeps its tail after the prefix. For
						// example, is/is.netIncome/is.netIncome.regular/is.x becomes
						// is/is.netIncome/is.netIncome.eat/is.x.
						if (!jetztBehandelt)
						{
							if (name == @"is/is.netIncome/is.netIncome.regular")
							{
								name = @"is/is.netIncome/is.netIncome.eat";
								jetztBehandelt = true;
							}

							// The prefix ends in /is rather than a slash, so Substring keeps
							// everything after that point, including the dot that follows it.
							const string startsWith = @"is/is.netIncome/is.netIncome.regular/is";
							if (!jetztBehandelt && name.StartsWith(startsWith))
							{
								name = @"is/is.netIncome/is.netIncome.eat/is" + name.Substring(startsWith.Length);
								jetztBehandelt = true;
							}
						}
						#endregion
					}
				}

				// The possibly rewritten name is resolved by the base class, which decides the
				// result and the returned flag.
				return base.TryGetXbrl(name, category, out result);
			}
			public override bool SpecialXmlHandling(XBRLName name, System.Xml.XmlTextWriter xmlWriter, int year, bool onlyGaap)
			{
				// Reports that no name needs special XML output in this version, for any year or
				// GAAP setting.
				return false;
			}
			/// <summary>
			/// Only the former-legal-form GCD key is converted. Its current value is itself a key
			/// name: it is resolved, mapped to a Rechtsformen, and mapped back through the
			/// former-status table. For the three partnership forms this yields the name in
			/// rfMitunternehmerFormerStatus. Any failed step leaves newValue null and returns
			/// false, so the caller keeps the original value.
			/// </summary>
			public override bool ConvertXmlValue(XBRLName xbrl, string currentValue, out string newValue)
			{
				XBRLName neu;
				if (GetXbrlKeyGcd(xbrl) == XbrlKeyGcd.UnternehmensinformationFruehereRechtsform &&
					!string.IsNullOrEmpty(currentValue) &&
					TryGetXbrl(currentValue, out neu))
				{
					Rechtsformen rf = GetXbrlRechtsform(neu);
					if (rf != Rechtsformen.Unbenannt)
					{
						neu = GetXbrlRechtsform(rf, true);
						if (neu != null)
						{
							newValue = neu.NameOriginal;
							return true;
						}
					}
				}
				newValue = null;
				return false;
			}
			/// <summary>
			/// Prüft, ob ein einzelner XBRL Schlüssel nicht mehr für einen Stichtag genutzt werden darf und ggf.
			/// durch einen anderen ersetzt werden muss.
			/// </summary>
			public override bool IgnoreField(XBRLName xbrl, System.DateTime stichtag)
			{
				// MinValue means the key has no cutoff. The single listed key gets a cutoff, and
				// the field is ignored only when stichtag is strictly later than it. A stichtag
				// equal to or before the cutoff still allows the field.
				System.DateTime istElementAbhaengigVonStichtag = System.DateTime.MinValue;
				switch (xbrl.NameOriginal)
				{
					case "bs.eqLiab.pretaxRes.res.taxRelifAct":
						istElementAbhaengigVonStichtag = new System.DateTime(2018, 12, 31);
						break;
				}
				if (istElementAbhaengigVonStichtag > System.DateTime.MinValue)
				{
					if (istElementAbhaengigVonStichtag < stichtag)
					{
						//darf wegen Stichtag nicht befüllt werden, da die Zahlen in einen anderen Tag gehören
						return true;
					}
				}
				return false;
			}
			#region GCD
			/// <summary>
			/// An unknown enum key yields null rather than throwing.
			/// </summary>
			public override XBRLName GetXbrlKeyGcd(XbrlKeyGcd key)
			{
				XBRLName result;
				gcdKeysEnum.TryGetValue(key, out result);
				return result;
			}

			/// <summary>
			/// The reverse lookup goes through Path. A path that is not registered yields
			/// default(XbrlKeyGcd), the enum's zero value. A null name throws.
			/// </summary>
			public override XbrlKeyGcd GetXbrlKeyGcd(XBRLName name)
			{
				if (name == null)
				{
					throw new System.ArgumentNullException("name");
				}
				XbrlKeyGcd result;
				gcdKeysString.TryGetValue(name.Path, out result);
				return result;
			}
			#endregion

			#region KKE
			/// <summary>
			/// Same pattern as the GCD lookups: a missing key returns null, and the reverse lookup
			/// by Path returns the enum's default value.
			/// </summary>
			public override XBRLName GetXbrlKeyKke(XbrlKeyKke key)
			{
				XBRLName result;
				kkeKeysEnum.TryGetValue(key, out result);
				return result;
			}

			public override XbrlKeyKke GetXbrlKeyKke(XBRLName name)
			{
				if (name == null)
				{
					throw new System.ArgumentNullException("name");
				}
				XbrlKeyKke result;
				kkeKeysString.TryGetValue(name.Path, out result);
				return result;
			}
			#endregion

			#region StGewBes
			/// <summary>
			/// Same pattern as the GCD lookups, using the StGewBes maps: null for a missing key and
			/// the default enum value for an unknown path.
			/// </summary>
			public override XBRLName GetXbrlKeyStGewBes(XbrlKeyStGewBes key)
			{
				XBRLName result;
				stGewBesKeysEnum.TryGetValue(key, out result);
				return result;
			}

			public override XbrlKeyStGewBes GetXbrlKeyStGewBes(XBRLName name)
			{
				if (name == null)
				{
					throw new System.ArgumentNullException("name");
				}
				XbrlKeyStGewBes result;
				stGewBesKeysString.TryGetValue(name.Path, out result);
				return result;
			}
			#endregion

			#region Fiscal
			/// <summary>
			/// Two-level lookup, first by category and then by key. A category with no map or a key
			/// missing from that map both return null.
			/// </summary>
			public override XBRLName GetXbrlKeyFiscal(XbrlKeyFiscal key, XBRLCategoryTypes cat)
			{
				Dictionary<XbrlKeyFiscal, XBRLName> enmApp;

				if (!fiscalKeysEnum.TryGetValue(cat, out enmApp))
				{
					return null;
				}
				XBRLName result;
				enmApp.TryGetValue(key, out result);
				return result;
			}

			/// <summary>
			/// The reverse fiscal lookup ignores the category and searches one flat map by Path.
			/// Unknown paths give the default enum value.
			/// </summary>
			public override XbrlKeyFiscal GetXbrlKeyFiscal(XBRLName name)
			{
				if (name == null)
				{
					throw new System.ArgumentNullException("name");
				}
				XbrlKeyFiscal result;
				fiscalKeysString.TryGetValue(name.Path, out result);
				return result;
			}
			#endregion

			/// <summary>
			/// The three "&amp; Co" forms first try the shared partner key for current or former
			/// status. Only if that key cannot be resolved does the lookup fall back to the
			/// per-status table selected by fuerFruehereRechtsform.
			/// </summary>
			public override XBRLName GetXbrlRechtsform(Rechtsformen rechtsform, bool fuerFruehereRechtsform)
			{
				XBRLName result;
				if (rechtsform == Rechtsformen.GmbhUndCoKG ||
					rechtsform == Rechtsformen.AgUndCoKGaA ||
					rechtsform == Rechtsformen.SonstigeUndCoKG)
				{
					XBRLName mitunternehmer = null;
					if (!fuerFruehereRechtsform)
					{
						TryGetXbrl(rfMitunternehmerLegalStatus, out mitunternehmer);
					}
					else
					{
						TryGetXbrl(rfMitunternehmerFormerStatus, out mitunternehmer);
					}
					if (mitunternehmer != null)
					{
						return mitunternehmer;
					}
				}
				xbrlRechtsformenEnum[fuerFruehereRechtsform].TryGetValue(rechtsform, out result);
				return result;
			}

			/// <summary>
			/// Matches on NameOriginal. Any name not in the table, including the shared partner
			/// keys unless they are registered there, maps to Unbenannt.
			/// </summary>
			public override Rechtsformen GetXbrlRechtsform(XBRLName name)
			{
				if (name == null)
				{
					throw new System.ArgumentNullException("name");
				}
				Rechtsformen result;
				if (xbrlRechtsformenString.TryGetValue(name.NameOriginal, out result))
				{
					return result;
				}
				return Rechtsformen.Unbenannt;
			}

			/// <summary>
			/// Returns the element name string for an industry, or null when it has no entry. The
			/// reverse lookup gives the enum's default value for unknown names.
			/// </summary>
			public override string GetXbrlBranche(XBRLBranchen key)
			{
				string result;
				xbrlBranchenEnum.TryGetValue(key, out result);
				return result;
			}

			public override XBRLBranchen GetXbrlBranche(string nameOriginal)
			{
				XBRLBranchen result;
				xbrlBranchenString.TryGetValue(nameOriginal, out result);
				return result;
			}
			/// <summary>
			/// Reads the map built by InitXBRLZuordnungZurEinkunftsart, so this returns null until
			/// that method has run or when the classification's key was missing.
			/// </summary>
			public override XBRLName GetXbrlZuordnungEinkunftsart(ZuordnungZurEinkunftsart art)
			{
				XBRLName result;
				xbrlZuordnungZurEinkunftsartEnum.TryGetValue(art, out result);
				return result;
			}

			/// <summary>
			/// The lookup uses NameOriginal and returns default(ZuordnungZurEinkunftsart) for names
			/// that are not mapped.
			/// </summary>
			public override ZuordnungZurEinkunftsart GetXbrlZuordnungEinkunftsart(XBRLName name)
			{
				ZuordnungZurEinkunftsart result;
				xbrlZuordnungZurEinkunftsartString.TryGetValue(name.NameOriginal, out result);
				return result;
			}

			/// <summary>
			/// Selects the reconciliation key set from the area of xn. The two balance sheet sides
			/// also return a previous-period value key, while all P&amp;L variants return null for
			/// it. Success needs only the sequence start, name and current-value keys, so a missing
			/// previous-period key does not fail the call. The area switch runs first, so the
			/// profit-use section check is reached only for areas not listed.
			/// </summary>
			public override bool KeysUeberleitungBereich(XBRLName xn, out XBRLName keySeqBeginn, out XBRLName keyPosName, out XBRLName keyValueAkt, out XBRLName keyValueVj)
			{
				switch (xn.Bereich)
				{
					case GliederungBereich.AktivseitederBilanz:
						TryGetXbrl("hbst.transfer.bsAss", out keySeqBeginn);
						TryGetXbrl("hbst.transfer.bsAss.name", out keyPosName);
						TryGetXbrl("hbst.transfer.bsAss.changeValueActualPeriod", out keyValueAkt);
						TryGetXbrl("hbst.transfer.bsAss.changeValuePreviousPeriod", out keyValueVj);
						return keySeqBeginn != null && keyPosName != null && keyValueAkt != null;
					case GliederungBereich.PassivseitederBilanz:
						TryGetXbrl("hbst.transfer.bsEqLiab", out keySeqBeginn);
						TryGetXbrl("hbst.transfer.bsEqLiab.name", out keyPosName);
						TryGetXbrl("hbst.transfer.bsEqLiab.changeValueActualPeriod", out keyValueAkt);
						TryGetXbrl("hbst.transfer.bsEqLiab.changeValuePreviousPeriod", out keyValueVj);
						return keySeqBeginn != null && keyPosName != null && keyValueAkt != null;
					case GliederungBereich.GuVGesamtkostenverfahrenGuVGKV:
					case GliederungBereich.GuVUmsatzkostenverfahrenGuVUKV:
					case GliederungBereich.GuVSonderfall:
						TryGetXbrl("hbst.transfer.isChangeNetIncome", out keySeqBeginn);
						TryGetXbrl("hbst.transfer.isChangeNetIncome.name", out keyPosName);
						TryGetXbrl("hbst.transfer.isChangeNetIncome.changeValueActualPeriod", out keyValueAkt);
						keyValueVj = null;
						return keySeqBeginn != null && keyPosName != null && keyValueAkt != null;
				}
				// Profit use is selected by section type rather than area and has no
				// previous-period key, like the P&L case.
				if (xn.SectionType == XBRLSections.Ergebnisverwendung)
				{
					TryGetXbrl("hbst.transfer.netProfitUseRecogInTheIncomeStatement", out keySeqBeginn);
					TryGetXbrl("hbst.transfer.netProfitUseRecogInTheIncomeStatement.position", out keyPosName);
					TryGetXbrl("hbst.transfer.netProfitUseRecogInTheIncomeStatement.changeValueActualPeriod", out keyValueAkt);
					keyValueVj = null;
					return keySeqBeginn != null && keyPosName != null && keyValueAkt != null;
				}
				// Anything else clears all four outputs and reports failure.
				keySeqBeginn = null;
				keyPosName = null;
				keyValueAkt = null;
				keyValueVj = null;
				return false;
			}

			/// <summary>
			/// The kind key is always looked up. The choice key depends on the posting kind, and an
			/// unlisted kind gives a null choice and a false result even when the kind key exists.
			/// </summary>
			public override bool KeysUeberleitungsart(BuchungUeberleitungsarten art, out XBRLName keyArt, out XBRLName keyArtChoice)
			{
				TryGetXbrl("hbst.transfer.kind", out keyArt);
				switch (art)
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
					default:
						keyArtChoice = null;
						break;
				}
				return keyArt != null && keyArtChoice != null;
			}
		}
	}
}
