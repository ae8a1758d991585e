/*
 * Maps version-specific XBRL knowledge onto the shared XBRLNames base through two nested
 * implementations. XBRLNames64 answers category-dependent lookups. These cover which
 * report-component names select each section, legal-form and financial-institution codes from
 * original names, which trade-tax elements count as annual deficit, sign change or the 40 percent
 * set, and which children of a choice element may be offered. Choice filtering runs through
 * GetChoiceItems, which checks the element, picks an E-Bilanz or DiFin helper by program, and
 * falls back to the base whenever the helper returns false. XBRLNames63 fixes its version,
 * excludes some names while reading, and supplies the schema link, namespace prefix and namespace
 * for each category.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Vallalia;
using Vallalia.DataStructs;
using Vallalia.Rechnungswesen.LookUpData;
using Vallalia.Rechnungswesen.Steuerkanzlei;
using Vallalia.Rechnungswesen.Xbrl;

namespace Vallalia.Rechnungswesen.Xbrl
{
	/// <summary>
	/// Verwaltung aller XBRL Elemente
	/// </summary>
	public abstract partial class XBRLNames : IEnumerable<XBRLName>
	{
		/// <summary>
		/// Verwaltung aller XBRL Elemente, Impl. XBRL-Kernstaxonomie 6.4
		/// </summary>
		partial class XBRLNames64 : XBRLNames
		{
			/// <summary>
			/// Gibt die Berichtsbestandteil-XBRLNames, relevant für die Selektion, der jeweiligen <seealso cref="XBRLSections"/>.
			/// Sowie das Dictionary mit der Reihenfolge der Berichtsbestandteile
			/// </summary>
			/// <param name="category"></param>
			/// <returns></returns>
			public override Dictionary<XBRLSections, string[]> GetSectionBerichtsbetandteile(XBRLCategoryTypes category)
			{
				// Each branch fills a fresh dictionary in which a section maps to every
				// report-component name that selects it. Values may repeat across sections: H
				// serves both Haftungsverhaeltnis and AngabenUnterDerBilanz, and S serves
				// AndereBerichtsbestandteile and ZusatzinformationKreditwuerdigkeitspruefung. Each
				// key can be added only once, because Dictionary.Add throws on a duplicate key.
				var dict = new Dictionary<XBRLSections, string[]>();
				// GAAP and BRA share one table. A category handled by no branch, such as GCD,
				// falls through and gets an empty dictionary rather than an error.
				if (category == XBRLCategoryTypes.GAAP || category == XBRLCategoryTypes.BRA)
				{
					dict.Add(XBRLSections.KapitalkontenentwicklungPersonenhandelsgesellschaften, new[] { "genInfo.report.id.reportElement.reportElements.KKE" });
					dict.Add(XBRLSections.AndereBerichtsbestandteile, new[] { "genInfo.report.id.reportElement.reportElements.S" });
					dict.Add(XBRLSections.DetailinfoPosition, new[] { "genInfo.report.id.reportElement.reportElements.KS" });
					dict.Add(XBRLSections.Lagebericht, new[] { "genInfo.report.id.reportElement.reportElements.L" });
					dict.Add(XBRLSections.SteuerlicheModifikation, new[] { "genInfo.report.id.reportElement.reportElements.STU" });
					dict.Add(XBRLSections.SteuerlicheGewinn, new[] { "genInfo.report.id.reportElement.reportElements.SGE" });
					dict.Add(XBRLSections.SteuerlicheGewinnPersonngesellschaften, new[] { "genInfo.report.id.reportElement.reportElements.SGEP" });
					dict.Add(XBRLSections.SteuerlicheGewinnBesondereFaelle, new[] { "genInfo.report.id.reportElement.reportElements.SGEB" });
					dict.Add(XBRLSections.BerichtigungGewinnBeiWechselGewinnermittlungsart, new[] { "genInfo.report.id.reportElement.reportElements.BGWG" });
					dict.Add(XBRLSections.Haftungsverhaeltnis, new[] { "genInfo.report.id.reportElement.reportElements.H" });
					dict.Add(XBRLSections.AngabenUnterDerBilanz, new[] { "genInfo.report.id.reportElement.reportElements.H" });
					dict.Add(XBRLSections.Ergebnisverwendung, new[] { "genInfo.report.id.reportElement.reportElements.EV" });
					// Anhang is selected by any of four names. One of them, SA, is also used by FI
					// for AnhangInstKWG.
					dict.Add(XBRLSections.Anhang, new[] { "genInfo.report.id.reportElement.reportElements.NA", "genInfo.report.id.reportElement.reportElements.BAL", "genInfo.report.id.reportElement.reportElements.BAK", "genInfo.report.id.reportElement.reportElements.SA" });
					dict.Add(XBRLSections.Bilanz, new[] { "genInfo.report.id.reportElement.reportElements.B", "genInfo.report.id.reportElement.reportElements.EB" });
					dict.Add(XBRLSections.GewinnUndVerlustrechnung, new[] { "genInfo.report.id.reportElement.reportElements.GuV", });
					dict.Add(XBRLSections.Eigenkapitalspiegel, new[] { "genInfo.report.id.reportElement.reportElements.EKE" });
					dict.Add(XBRLSections.KapitalflussrechnungDRS21, new[] { "genInfo.report.id.reportElement.reportElements.CFS" });
					dict.Add(XBRLSections.ZusatzinformationKreditwuerdigkeitspruefung, new[] { "genInfo.report.id.reportElement.reportElements.S" });
					dict.Add(XBRLSections.SteuerlicherBetriebsvermoegensvergleich, new[] { "genInfo.report.id.reportElement.reportElements.BVV" });
				}
				else if (category == XBRLCategoryTypes.FI)
				{
					// FI keeps the shared tax and component sections but uses the RechKredV
					// variants of Anhang, Bilanz and GuV with the same names. It adds
					// AnhangInstKWG on SA and has no ZusatzinformationKreditwuerdigkeitspruefung
					// entry.
					dict.Add(XBRLSections.KapitalkontenentwicklungPersonenhandelsgesellschaften, new[] { "genInfo.report.id.reportElement.reportElements.KKE" });
					dict.Add(XBRLSections.AndereBerichtsbestandteile, new[] { "genInfo.report.id.reportElement.reportElements.S" });
					dict.Add(XBRLSections.DetailinfoPosition, new[] { "genInfo.report.id.reportElement.reportElements.KS" });
					dict.Add(XBRLSections.Lagebericht, new[] { "genInfo.report.id.reportElement.reportElements.L" });
					dict.Add(XBRLSections.SteuerlicheModifikation, new[] { "genInfo.report.id.reportElement.reportElements.STU" });
					dict.Add(XBRLSections.SteuerlicheGewinn, new[] { "genInfo.report.id.reportElement.reportElements.SGE" });
					dict.Add(XBRLSections.SteuerlicheGewinnPersonngesellschaften, new[] { "genInfo.report.id.reportElement.reportElements.SGEP" });
					dict.Add(XBRLSections.SteuerlicheGewinnBesondereFaelle, new[] { "genInfo.report.id.reportElement.reportElements.SGEB" });
					dict.Add(XBRLSections.BerichtigungGewinnBeiWechselGewinnermittlungsart, new[] { "genInfo.report.id.reportElement.reportElements.BGWG" });
					dict.Add(XBRLSections.Haftungsverhaeltnis, new[] { "genInfo.report.id.reportElement.reportElements.H" });
					dict.Add(XBRLSections.AngabenUnterDerBilanz, new[] { "genInfo.report.id.reportElement.reportElements.H" });
					dict.Add(XBRLSections.Ergebnisverwendung, new[] { "genInfo.report.id.reportElement.reportElements.EV" });
					dict.Add(XBRLSections.Eigenkapitalspiegel, new[] { "genInfo.report.id.reportElement.reportElements.EKE" });
					dict.Add(XBRLSections.KapitalflussrechnungDRS21, new[] { "genInfo.report.id.reportElement.reportElements.CFS" });
					dict.Add(XBRLSections.AnhangRechKredV, new[] { "genInfo.report.id.reportElement.reportElements.NA", "genInfo.report.id.reportElement.reportElements.BAL", "genInfo.report.id.reportElement.reportElements.BAK", "genInfo.report.id.reportElement.reportElements.SA" });
					dict.Add(XBRLSections.BilanzRechKredV, new[] { "genInfo.report.id.reportElement.reportElements.B", "genInfo.report.id.reportElement.reportElements.EB" });
					dict.Add(XBRLSections.GewinnUndVerlustrechnungRechKredV, new[] { "genInfo.report.id.reportElement.reportElements.GuV", });
					dict.Add(XBRLSections.AnhangInstKWG, new[] { "genInfo.report.id.reportElement.reportElements.SA" });
					dict.Add(XBRLSections.SteuerlicherBetriebsvermoegensvergleich, new[] { "genInfo.report.id.reportElement.reportElements.BVV" });
				}
				else if (category == XBRLCategoryTypes.EUER)
				{
					// EUER has its own component names: SteuerlicheGewinn is selected by EUES here
					// instead of SGE, and only three sections exist.
					dict.Add(XBRLSections.SteuerlicheGewinn, new[] { "genInfo.report.id.reportElement.reportElements.EUES" });
					dict.Add(XBRLSections.BetrieblicherGewinnVerlust, new[] { "genInfo.report.id.reportElement.reportElements.EUEB" });
					dict.Add(XBRLSections.ErgaenzendeAngaben, new[] { "genInfo.report.id.reportElement.reportElements.S" });
				}
				return dict;
			}
			/// <summary>
			/// Impl.: XBRLKapiteln 11.2 Rechtsformen
			/// </summary>
			/// <param name="rechtsformNameOriginal"></param>
			/// <returns></returns>
			public override XBRLLegalForms GetRechtsformLegalForm(string rechtsformNameOriginal)
			{
				// The success flag of TryGetValue is ignored, so an unknown name returns whatever
				// the lookup leaves in the out variable. For a Dictionary that is the enum's
				// default value, which callers cannot tell apart from a real match on that value.
				XBRLLegalForms kzRechtsformCode;
				this.xbrlRechtformLegalForms.TryGetValue(rechtsformNameOriginal, out kzRechtsformCode);
				return kzRechtsformCode;
			}

			/// <summary>
			/// Impl.: XBRLKapiteln 11.2 Kind of financial institutions KindOfFinancialInstitutions
			/// </summary>
			/// <param name="kindOfFinancialNameOriginal"></param>
			/// <returns></returns>
			public override XBRLKindOfFinancialInstitutions GetKindOfFinancialInstitutions(string kindOfFinancialNameOriginal)
			{
				// Same lookup pattern as GetRechtsformLegalForm: an unknown name is not an error
				// and yields the out variable's default.
				XBRLKindOfFinancialInstitutions kzKindOfFinancialInstitutions;
				this.xbrlKindOfFinancialInstitutions.TryGetValue(kindOfFinancialNameOriginal, out kzKindOfFinancialInstitutions);
				return kzKindOfFinancialInstitutions;
			}

			/// <summary>
			/// Impl.: 4.4.3. Ermittlung gewerbesteuerlicher Jahresfehlbetrag
			/// </summary>
			/// <param name="xn"></param>
			/// <returns></returns>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public override bool IsStGewJahresfehlbetrag(XBRLName xn)
			{
				// Null is rejected before the path is read. The match is an exact, case-sensitive
				// comparison of the full path, so the same name under another parent does not
				// match.
				if (xn == null)
					throw new ArgumentNullException("xn");
				return xn.Path == "fpl/fpl.netIncome";
			}

			/// <summary>
			/// Impl.: 4.4.4. Ermittlung gewerbesteuerlicher Bruttoverlust
			/// </summary>
			/// <param name="xn"></param>
			/// <returns></returns>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public override bool IsStGewBruttoVerlustNachNetto(XBRLName xn)
			{
				if (xn == null)
					throw new ArgumentNullException("xn");
				// This path is absent from the StGewVorzeichenwechsel list, so for non-EUER
				// categories an element matching here is not reported as a sign change there.
				return xn.Path == "fplgm.netmethod/fplgm.net";
			}
			/// <summary>
			/// Decides whether an element's value has its sign flipped in the trade-tax
			/// calculation; null throws ArgumentNullException.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public override bool StGewVorzeichenwechsel(XBRLName xn)
			{
				if (xn == null)
					throw new ArgumentNullException("xn");
				// EUER elements are judged by position, not by path. Only elements in the
				// SteuerlicheGewinn section whose Bereich is EUERTransferUndSonderbilanzgewinn
				// qualify, and every other EUER element returns false without reaching the path
				// list.
				if (xn.CategoryType == XBRLCategoryTypes.EUER)
				{
					if (xn.SectionType == XBRLSections.SteuerlicheGewinn && xn.Bereich == GliederungBereich.EUERTransferUndSonderbilanzgewinn)
						return true;
					return false;
				}
				// For all other categories the full path must equal one of the listed deduction,
				// addition, tax-group or partnership entries. Parents and children are separate
				// cases, so a new sub-element needs its own case. Example:
				// fpl/fpl.deductions/fpl.deductions.Other returns true, while fpl/fpl.netIncome
				// falls through to false.
				var path = xn.Path;
				switch (path)
				{
					case "fpl/fpl.deductions/fpl.deductions.nonTaxableProfitsIncomeTax":
					case "fpl/fpl.deductions/fpl.deductions.nonTaxableProfitsIncomeTax/fpl.deductions.nonTaxableProfitsIncomeTax.investmentGrants":
					case "fpl/fpl.deductions/fpl.deductions.taxFreeProfitsDBA":
					case "fpl/fpl.deductions/fpl.deductions.taxFreeProfitsEStG3_40":
					case "fpl/fpl.deductions/fpl.deductions.taxFreeProfitsSolmeRexG8b":
					case "fpl/fpl.deductions/fpl.deductions.taxFreeProfitsSolmeRexG8b/fpl.deductions.taxFreeProfitsSolmeRexG8b.sub1_2":
					case "fpl/fpl.deductions/fpl.deductions.taxFrerProfitsOther":
					case "fpl/fpl.deductions/fpl.deductions.jobConditChildcareCosts":
					case "fpl/fpl.deductions/fpl.deductions.InvestmentDeductionEStG7g":
					case "fpl/fpl.deductions/fpl.deductions.InvestmentDeductionEStG7g/fpl.deductions.InvestmentDeductionEStG7g.currYear":
					case "fpl/fpl.deductions/fpl.deductions.Other":
					case "fpl/fpl.deductions/fpl.deductions.EarningsStrippingRuleEStG4h":
					case "fpl/fpl.additions/fpl.additions.nonDeductableDeductionsESTG3c":
					case "fpl/fpl.additions/fpl.additions.nonDeductableDeductionsESTG3c/fpl.additions.nonDeductableDeductionsESTG3c.sub2":
					case "fpl/fpl.additions/fpl.additions.SolmeRexG8b":
					case "fpl/fpl.additions/fpl.additions.EStG4_4a":
					case "fpl/fpl.additions/fpl.additions.nonDeductableExpEStG4_5EStG4_7":
					case "fpl/fpl.additions/fpl.additions.tradeTaxEStG4_5b":
					case "fpl/fpl.additions/fpl.additions.releaseBalancePosEStG4g":
					case "fpl/fpl.additions/fpl.additions.EarningsStrippingRuleEStG4h":
					case "fpl/fpl.additions/fpl.additions.profitMarkupEStG6b_7":
					case "fpl/fpl.additions/fpl.additions.profitMarkupEStG6b_10":
					case "fpl/fpl.additions/fpl.additions.releaseInvestmentDeductionEStG7g_2":
					case "fpl/fpl.additions/fpl.additions.OtherEgAO160":
					case "fpl/fpl.fiscalCorrectonsTaxGroup/fpl.fiscalCorrectonsTaxGroup.ProfitRecordedWithParent":
					case "fpl/fpl.fiscalCorrectonsTaxGroup/fpl.fiscalCorrectonsTaxGroup.LossCompensationByParent":
					case "fplgm.netmethod/fplgm.addPartnerships":
					case "fplgm.netmethod/fplgm.dedPartnerships":
					case "fplgm.netmethod/fplgm.correctionsEStG3_40EStG3c_2SolmeRexG8b":
						return true;
				}
				return false;
			}

			/// <summary>
			/// Recognises four elements by NameOriginal rather than by Path. Unlike the path checks
			/// above, a listed name therefore matches wherever it sits in the tree; null throws
			/// ArgumentNullException.
			/// </summary>
			[EditorBrowsable(EditorBrowsableState.Never)]
			public override bool StGew40Prozent(XBRLName xn)
			{
				if (xn == null)
					throw new ArgumentNullException("xn");
				return xn.NameOriginal == "fpl.deductions.taxFreeProfitsEStG3_40" ||
					xn.NameOriginal == "fpl.additions.nonDeductableDeductionsESTG3c.sub2" ||
					xn.NameOriginal == "cbaF.deductions.taxFreeProfitsEStG3_40_SolmeRexG8b" ||
					xn.NameOriginal == "cbaF.additions.nonDeductableDeductionsEStG3c_2_SolmeRexG8b";
			}

			/// <summary>
			/// Impl.: 4.1.3.4.2. Auftretezwang für Auskahlelemente
			/// </summary>
			/// <param name="xn"></param>
			/// <param name="program"></param>
			/// <param name="abschluss"></param>
			/// <returns></returns>
			/// <exception cref="ArgumentNullException"></exception>
			/// <exception cref="ArgumentException"></exception>
			public override IEnumerable<XBRLName> GetChoiceItems(XBRLName xn, XbrlPrograms program, Abschlussarten abschluss)
			{
				// Only single- and multiple-choice elements are accepted. Any other data type
				// throws ArgumentException, and null throws ArgumentNullException.
				if (xn == null)
					throw new ArgumentNullException("xn");
				if (xn.DataType != XBRLTypes.SingleChoice && xn.DataType != XBRLTypes.MultipleChoice)
					throw new ArgumentException("Es wurde kein Auswahlelement angegeben.", "xn");
				// A helper that returns true has fully decided the list, even when it is empty.
				// False means the element is not one the helper handles, so the base
				// implementation decides. Programs other than EBilanz and DiFin go straight to the
				// base.
				if (program == XbrlPrograms.EBilanz)
				{
					List<XBRLName> l;
					if (GetChoiceItemsEBilanz(xn, out l))
						return l;
				}
				else if (program == XbrlPrograms.DiFin)
				{
					List<XBRLName> l;
					if (GetChoiceItemsDiFin(xn, abschluss, out l))
						return l;
				}
				return base.GetChoiceItems(xn, program, abschluss);
			}

			/// <summary>
			/// Filters E-Bilanz choices for two groups of elements and returns false for all
			/// others. The out list is always assigned, as C# requires for out parameters, and is
			/// empty on the false path.
			/// </summary>
			private bool GetChoiceItemsEBilanz(XBRLName xn, out List<XBRLName> l)
			{
				// The key of the choice element itself picks the branch. Inside the loop the same
				// variable is reused for each child's key, which works only because every branch
				// returns right after its loop.
				var xxn = GetXbrlKeyGcd(xn);
				if (xxn == XbrlKeyGcd.Berichtsbestandteile)
				{
					l = new List<XBRLName>();
					foreach (var item in xn.Childs)
					{
						// Children flagged as not permitted for filing with the tax administration
						// are dropped before any other test.
						if (((item.NotPermittedFor & XBRLNotPermittedForFlags.EinreichungAnFinanzverwaltung) != 0))
							continue;
						xxn = GetXbrlKeyGcd(item);
						// Items keyed as the micro-entity income statement or as the EUER parts
						// are left out, as in the other taxonomy versions; only the other items
						// pass through the name switch.
						if (xxn != XbrlKeyGcd.BerichtsbestandteileGuVMicroBilG && xxn != XbrlKeyGcd.BerichtsbestandteileEUEB && xxn != XbrlKeyGcd.BerichtsbestandteileEUES)
							switch (item.NameOriginal)
							{
								// These report components are left out of the offer, and all
								// remaining permitted children are kept. Example: with unflagged
								// children B, GuV, L and S, none keyed as micro-entity or EUER,
								// the list holds B and GuV.
								case "genInfo.report.id.reportElement.reportElements.L":
								case "genInfo.report.id.reportElement.reportElements.ZL":
								case "genInfo.report.id.reportElement.reportElements.BAK":
								case "genInfo.report.id.reportElement.reportElements.NA":
								case "genInfo.report.id.reportElement.reportElements.CFS":
								case "genInfo.report.id.reportElement.reportElements.EKE":
								case "genInfo.report.id.reportElement.reportElements.SEF":
								case "genInfo.report.id.reportElement.reportElements.SB":
								case "genInfo.report.id.reportElement.reportElements.ARB":
								case "genInfo.report.id.reportElement.reportElements.S":
									// Wird nicht mehr unterstützt.
									break;
								default:
									l.Add(item);
									break;
							}
					}
					return true;
				}
				// For legal form, former legal form, consolidation scope, income statement format,
				// accounting standard, balance type and report type, every permitted child is
				// offered without further filtering.
				if (xxn == XbrlKeyGcd.UnternehmensinformationRechtsform || xxn == XbrlKeyGcd.UnternehmensinformationFruehereRechtsform
					     || xxn == XbrlKeyGcd.IdentifikationKonsolidierungsumfang || xxn == XbrlKeyGcd.GuVFormat
					     || xxn == XbrlKeyGcd.Bilanzierungsstandard || xxn == XbrlKeyGcd.Bilanzart || xxn == XbrlKeyGcd.IdentifikationArtDesBerichts)
				{
					l = new List<XBRLName>();
					foreach (var item in xn.Childs)
					{
						if ((item.NotPermittedFor & XBRLNotPermittedForFlags.EinreichungAnFinanzverwaltung) != 0)
							continue;
						l.Add(item);
					}
					return true;
				}
				// Any other element is left to the base implementation.
				l = new List<XBRLName>();
				return false;
			}

			/// <summary>
			/// Filters DiFin choices by closing type: Abschlussarten.Guv selects one set and every
			/// other value selects another. Unlike the E-Bilanz helper, no NotPermittedFor flags
			/// are checked here.
			/// </summary>
			private bool GetChoiceItemsDiFin(XBRLName xn, Abschlussarten abschluss, out List<XBRLName> l)
			{
				var xxn = GetXbrlKeyGcd(xn);
				if (xxn == XbrlKeyGcd.IdentifikationArtDesBerichts)
				{
					l = new List<XBRLName>();
					foreach (var item in xn.Childs)
					{
						xxn = GetXbrlKeyGcd(item);
						// Exactly one report kind is offered per closing type: the EUER key for
						// Guv and the JA key otherwise. Children with any other key are never
						// offered.
						if (abschluss == Abschlussarten.Guv)
						{
							if (xxn == XbrlKeyGcd.IdentifikationArtDesBerichtsEUER)
								l.Add(item);
						}
						else if (xxn == XbrlKeyGcd.IdentifikationArtDesBerichtsJA)
							l.Add(item);
					}
					return true;
				}
				if (xxn == XbrlKeyGcd.Berichtsbestandteile)
				{
					l = new List<XBRLName>();
					foreach (var item in xn.Childs)
					{
						xxn = GetXbrlKeyGcd(item);
						// Guv offers EUEB, EUES and Andere. Any other closing type offers Bilanz,
						// EroeffnungsbilanzOhneGuV, Guv, Ergebnisverwendung,
						// KontensaldenZuPosition and Andere.
						if (abschluss == Abschlussarten.Guv)
						{
							if (xxn == XbrlKeyGcd.BerichtsbestandteileEUEB || xxn == XbrlKeyGcd.BerichtsbestandteileEUES || xxn == XbrlKeyGcd.BerichtsbestandteileAndere)
								l.Add(item);
						}
						else if (xxn == XbrlKeyGcd.BerichtsbestandteileBilanz || xxn == XbrlKeyGcd.BerichtsbestandteileEroeffnungsbilanzOhneGuV
								|| xxn == XbrlKeyGcd.BerichtsbestandteileGuv
								|| xxn == XbrlKeyGcd.BerichtsbestandteileErgebnisverwendung || xxn == XbrlKeyGcd.BerichtsbestandteileKontensaldenZuPosition
								|| xxn == XbrlKeyGcd.BerichtsbestandteileAndere)
							// Achtung: BerichtsbestandteileGuVMicroBilG wird nicht unterstützt.
						{
							l.Add(item);
						}
					}
					return true;
				}
				if (xxn == XbrlKeyGcd.Bilanzart)
				{
					l = new List<XBRLName>();
					foreach (XBRLName item in xn.Childs)
					{
						xxn = GetXbrlKeyGcd(item);
						// For Guv nothing is added, so the list stays empty, yet true is returned
						// and the base is not consulted. Other closing types get the annual and
						// opening balance keys plus three statement types matched by original
						// name.
						if (abschluss != Abschlussarten.Guv)
						{
							if (xxn == XbrlKeyGcd.BilanzartJahresabschluss ||
								xxn == XbrlKeyGcd.BilanzartEroeffnungsbilanz ||
								item.NameOriginal == "genInfo.report.id.statementType.statementType.ZW" ||
								item.NameOriginal == "genInfo.report.id.statementType.statementType.UJ" ||
								item.NameOriginal == "genInfo.report.id.statementType.statementType.S")
							{
								l.Add(item);
							}
						}
					}
					return true;
				}
				if (xxn == XbrlKeyGcd.Branchen || xxn == XbrlKeyGcd.BrancheFuehrend)
				{
					// For the leading-branch element under Guv every child is skipped, which gives
					// an empty list with true. Otherwise a child is kept only if its name resolves
					// to the Kerntaxonomie or LUF branch.
					var fuehrend = xxn == XbrlKeyGcd.BrancheFuehrend;
					l = new List<XBRLName>();
					foreach (var item in xn.Childs)
					{
						if (abschluss == Abschlussarten.Guv && fuehrend)
							continue;
						var xb = GetXbrlBranche(item.NameOriginal);
						if (xb == XBRLBranchen.Kerntaxonomie || xb == XBRLBranchen.LUF)
							l.Add(item);
					}
					return true;
				}
				if (xxn == XbrlKeyGcd.GuVFormat)
				{
					l = new List<XBRLName>();
					foreach (XBRLName item in xn.Childs)
					{
						// Both cost methods are offered regardless of the closing type.
						xxn = GetXbrlKeyGcd(item);
						if (xxn == XbrlKeyGcd.GuVFormatGesamtkostenverfahren || xxn == XbrlKeyGcd.GuVFormatUmsatzkostenverfahren)
						{
							l.Add(item);
						}
					}
					return true;
				}
				if (xxn == XbrlKeyGcd.Bilanzierungsstandard)
				{
					l = new List<XBRLName>();
					foreach (XBRLName item in xn.Childs)
					{
						xxn = GetXbrlKeyGcd(item);
						// As with Bilanzart, Guv yields an empty list. Other closing types get the
						// three listed standards and nothing else.
						if (abschluss != Abschlussarten.Guv)
						{
							switch (xxn)
							{
								case XbrlKeyGcd.BilanzierungsstandardDeutschesHandelsrecht:
								case XbrlKeyGcd.BilanzierungsstandardDeutschesHandelsrechtEinheitsbilanz:
								case XbrlKeyGcd.BilanzierungsstandardDeutschesSteuerrecht:
									l.Add(item);
									break;
							}
						}
					}
					return true;
				}
				// Only under Guv is the consolidation scope narrowed to the single non-individual
				// entry, looked up by its key. If that lookup returns null, or the closing type is
				// not Guv, control falls through to false and the base decides.
				if (xxn == XbrlKeyGcd.IdentifikationKonsolidierungsumfang && abschluss == Abschlussarten.Guv)
				{
					var c = GetXbrlKeyGcd(XbrlKeyGcd.IdentifikationKonsolidierungsumfangNichtEinzel);
					if (c != null)
					{
						l = new List<XBRLName>();
						l.Add(c);
						return true;
					}
				}
				l = new List<XBRLName>();
				return false;
			}
		}

		/// <summary>
		/// Verwaltung aller XBRL Elemente, Impl. XBRL-Kernstaxonomie 6.3
		/// </summary>
		[Serializable]
		class XBRLNames63 : XBRLNames62
		{
			/// <summary>
			/// Passes path and file name unchanged to the XBRLNames62 constructor and sets up no
			/// state of its own.
			/// </summary>
			internal XBRLNames63(string path, string fileName)
				: base(path, fileName)
			{
			}

			/// <summary>
			/// Die zulässige Version
			/// </summary>
			public override EBilanzVersionen Version
			{
				// The value is constant for every instance, regardless of the path or file the
				// object was built from.
				get { return EBilanzVersionen.E509R21; }
			}

			/// <summary>
			/// Returns false for the listed income statement and audit certificate names,
			/// overriding the base decision for them. Every other name is decided by
			/// XBRLNames62.ReadFileKey.
			/// </summary>
			protected override bool ReadFileKey(XBRLName xbrl)
			{
				switch (xbrl.NameOriginal)
				{
					case "is.netIncome.regular.operatingCOGS.grossOpProfit.netSales.reductionsFromGrossSales.untaxed":
					case "is.netIncome.regular.operatingCOGS.grossOpProfit.netSales.ownConsumption":
					case "is.netIncome.regular.operatingCOGS.grossOpProfit.otherRevenue.other":
					case "is.netIncome.regular.operatingCOGS.grossOpProfit.otherRevenue.reimboursmtPriorPeriods":
					case "genInfo.report.audit.certificateText2017":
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
					default:
						return base.ReadFileKey(xbrl);
				}
			}

			/// <summary>
			/// Returns the schema reference for GCD, GAAP, BRA, FI or EUER, and any other category
			/// throws InvalidOperationException. The EUER link carries a different date stamp from
			/// the other four, and each link uses the same stamp as GetXmlXmlNs returns for that
			/// category.
			/// </summary>
			public override string GetXmlXLink(XBRLCategoryTypes category)
			{
				if (category == XBRLCategoryTypes.GCD)
					return "http://www.xbrl.de/taxonomies/de-gcd-2019-04-01/de-gcd-2019-04-01-shell.xsd";
				if (category == XBRLCategoryTypes.GAAP)
					return "http://www.xbrl.de/taxonomies/de-gaap-ci-2019-04-01/de-gaap-ci-2019-04-01-shell-fiscal.xsd";
				if (category == XBRLCategoryTypes.BRA)
					return "http://www.xbrl.de/taxonomies/de-bra-2019-04-01/de-bra-2019-04-01-shell-fiscal.xsd";
				if (category == XBRLCategoryTypes.FI)
					return "http://www.xbrl.de/taxonomies/de-fi-2019-04-01/de-fi-2019-04-01-shell-staffelform-fiscal.xsd";
				if (category == XBRLCategoryTypes.EUER)
					return "http://www.xbrl.de/taxonomies/de-euer-2019-12-16/de-euer-2019-12-16-shell.xsd";
				throw new InvalidOperationException("Categorie " + category + " noch ohne xlink.");
			}

			/// <summary>
			/// Maps each category to its namespace prefix, and onlyGaap does not influence the
			/// result. An unknown category throws ArgumentException here, whereas the two sibling
			/// methods throw InvalidOperationException.
			/// </summary>
			public override string GetXmlXmlNsName(XBRLCategoryTypes category, bool onlyGaap)
			{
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
						throw new ArgumentException("Kategorie " + category + " noch unbehandelt.", "category");
				}

			}

			/// <summary>
			/// Returns the short taxonomy identifier when fullname is false and the full namespace
			/// URI when it is true. Both embed the same dated taxonomy name as the schema link; for
			/// example, GAAP with fullname false gives de-gaap-ci followed by its date stamp.
			/// </summary>
			public override string GetXmlXmlNs(XBRLCategoryTypes category, bool fullname)
			{
				if (category == XBRLCategoryTypes.GCD)
				{
					if (!fullname)
						return "de-gcd-2019-04-01";
					return "http://www.xbrl.de/taxonomies/de-gcd-2019-04-01";
				}
				if (category == XBRLCategoryTypes.GAAP)
				{
					if (!fullname)
						return "de-gaap-ci-2019-04-01";
					return "http://www.xbrl.de/taxonomies/de-gaap-ci-2019-04-01";
				}
				if (category == XBRLCategoryTypes.BRA)
				{
					if (!fullname)
						return "de-bra-2019-04-01";
					return "http://www.xbrl.de/taxonomies/de-bra-2019-04-01";
				}
				if (category == XBRLCategoryTypes.FI)
				{
					if (!fullname)
						return "de-fi-2019-04-01";
					return "http://www.xbrl.de/taxonomies/de-fi-2019-04-01";
				}
				if (category == XBRLCategoryTypes.EUER)
				{
					if (!fullname)
						return "de-euer-2019-12-16";
					return "http://www.xbrl.de/taxonomies/de-euer-2019-12-16";
				}
				throw new InvalidOperationException("Categorie " + category + " noch ohne xmlns.");
			}

			/// <summary>
			/// Gibt die Berichtsbestandteil-XBRLNames, relevant für die Selektion, der jeweiligen <seealso cref="XBRLSections"/>
			/// </summary>
			/// <param name="category"></param>
			/// <returns></returns>
			public override Dictionary<XBRLSections, string[]> GetSectionBerichtsbetandteile(XBRLCategoryTypes category)
			{
				// Adds nothing over XBRLNames62, so the result is whatever that base builds for
				// the category.
				return base.GetSectionBerichtsbetandteile(category);
			}
		}

	}
}
