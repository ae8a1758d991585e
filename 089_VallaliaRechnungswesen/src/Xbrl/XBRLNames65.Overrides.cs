/*
 * Adjusts how taxonomy names are resolved and mapped to and from the program's enums for taxonomy
 * 6.5 and later. TryGetXbrl first rewrites certain legacy or alternate element names to the paths
 * this taxonomy uses, then hands the result to the base lookup, which the other methods use for
 * their fixed-name lookups. The key getters translate in both directions through pairs of
 * dictionaries held on the instance, one keyed by enum and one keyed by path or original name.
 * ConvertXmlValue chains these lookups to rewrite a stored former legal form, and the section
 * method builds a fresh mapping from report sections to report element codes.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Vallalia.Rechnungswesen.Xbrl
{
	public abstract partial class XBRLNames
	{
		/// <summary>
		/// Für Taxonomie >= 6.5
		/// </summary>
		private partial class XBRLNames65 : XBRLNames
		{
			/// <summary>
			/// Rewrites at most one name per call, chosen by category and suffix or prefix, then
			/// always delegates to base.TryGetXbrl. A null or empty name skips every rewrite and is
			/// passed through unchanged.
			/// </summary>
			protected override bool TryGetXbrl(string name, XBRLCategoryTypes category, out XBRLName result)
			{
				if ((!string.IsNullOrEmpty(name)))
				{
					// Set once a rule has matched so that no later rule can rewrite the already
					// rewritten name; every rule below tests it first.
					bool achtung = false;
					// Company identifier and legal status rules apply only to the Unknown and GCD
					// categories.
					if (category == XBRLCategoryTypes.Unknown || category == XBRLCategoryTypes.GCD)
					{
						// Example: a name ending in "companyId.HRN_____2" or in
						// "parent.idNo/genInfo.company.id.idNo.type.companyId.HRN" becomes the
						// full parent idNo HRN path. The whole name is replaced, so any prefix
						// before the matched suffix is dropped. The same pattern repeats for each
						// identifier type below.
						if (!achtung && (name.EndsWith("genInfo.company.id.idNo.type.companyId.HRN_____2")
							|| name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.HRN")))
						{
							name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.HRN";
							achtung = true;
						}
						else if (!achtung && (name.EndsWith("genInfo.company.id.idNo.type.companyId.UID_____2")
							|| name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.UID")))
						{
							name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.UID";
							achtung = true;
						}
						else if (!achtung && (name.EndsWith("genInfo.company.id.idNo.type.companyId.ST13_____2")
							|| name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.ST13")))
						{
							name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.ST13";
							achtung = true;
						}
						else if (!achtung && (name.EndsWith("genInfo.company.id.idNo.type.companyId.STID_____1")
							|| name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.STID")))
						{
							name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.STID";
							achtung = true;
						}
						else if (!achtung && (name.EndsWith("genInfo.company.id.idNo.type.companyId.STWID_____2")
							|| name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.STWID")))
						{
							name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.STWID";
							achtung = true;
						}
						else if (!achtung && (name.EndsWith("genInfo.company.id.idNo.type.companyId.BF4_____2")
							|| name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.BF4")))
						{
							name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.BF4";
							achtung = true;
						}
						else if (!achtung && (name.EndsWith("genInfo.company.id.idNo.type.companyId.BKN_____2")
							|| name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.BKN")))
						{
							name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.BKN";
							achtung = true;
						}
						else if (!achtung && (name.EndsWith("genInfo.company.id.idNo.type.companyId.BUN_____2")
							|| name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.BUN")))
						{
							name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.BUN";
							achtung = true;
						}
						else if (!achtung && (name.EndsWith("genInfo.company.id.idNo.type.companyId.IN_____2")
							|| name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.IN")))
						{
							name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.IN";
							achtung = true;
						}
						else if (!achtung && (name.EndsWith("genInfo.company.id.idNo.type.companyId.EN_____2")
							|| name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.EN")))
						{
							name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.EN";
							achtung = true;
						}
						else if (!achtung && (name.EndsWith("genInfo.company.id.idNo.type.companyId.SN_____2")
							|| name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.SN")))
						{
							name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.SN";
							achtung = true;
						}
						else if (!achtung && (name.EndsWith("genInfo.company.id.idNo.type.companyId.S_____2")
							|| name.EndsWith("genInfo.company.id.parent.idNo/genInfo.company.id.idNo.type.companyId.S")))
						{
							name = "genInfo.company.id.parent.idNo/genInfo.company.id.parent.idNo.type.companyId.S";
							achtung = true;
						}
						// While IsInitializing is true the legal status names resolve as given;
						// only afterwards are they collapsed onto the shared names stored in the
						// rf fields.
						if (!IsInitializing)
						{
							// All three variants MUnP, MUKapG and MUPersG resolve to the single
							// name in rfMitunternehmerLegalStatus, so each variant yields the same
							// XBRLName.
							if (!achtung && (name.EndsWith("genInfo.company.id.legalStatus.legalStatus.MUnP")
									|| name.EndsWith("genInfo.company.id.legalStatus.legalStatus.MUKapG")
									|| name.EndsWith("genInfo.company.id.legalStatus.legalStatus.MUPersG")))
							{
								name = rfMitunternehmerLegalStatus;
								achtung = true;
							}
							// Same collapse for the former status variants; the suffixes differ
							// from the block above, so at most one of the two can match.
							if (!achtung && (name.EndsWith("genInfo.company.id.legalStatus.formerStatus.MUnP")
									|| name.EndsWith("genInfo.company.id.legalStatus.formerStatus.MUKapG")
									|| name.EndsWith("genInfo.company.id.legalStatus.formerStatus.MUPersG")))
							{
								name = rfMitunternehmerFormerStatus;
								achtung = true;
							}
						}
					}

					// The Unknown category also reaches this block, but if a company rule has
					// already matched, the achtung flag blocks any second rewrite.
					if (category == XBRLCategoryTypes.Unknown
						|| category == XBRLCategoryTypes.GAAP
						|| category == XBRLCategoryTypes.BRA)
					{
						// Suffix match, so the prefix of the name is not checked here; the
						// replacement is an absolute path.
						if (!achtung && name.EndsWith("bs.ass.unpaidCap/bs.ass.unpaidCap.dueCapOfCoop"))
						{
							name = "bs.ass/bs.ass.unpaidCap.dueCapOfCoop";
							achtung = true;
						}
						else if (!achtung && name.EndsWith("is.netIncome.regular.operatingCOGS.staff.salaries.other"))
						{
							name = "is.netIncome.regular.operatingCOGS.staff.salaries.nonAllocable";
							achtung = true;
						}

						// Exact match for the "regular" node itself; its children are handled by
						// the prefix rule below, because this name lacks the trailing "/is".
						if (!achtung && name == "is/is.netIncome/is.netIncome.regular")
						{
							name = "is/is.netIncome/is.netIncome.eat";
							achtung = true;
						}
						// Example: "is/is.netIncome/is.netIncome.regular/is.netIncome.regular.x"
						// becomes "is/is.netIncome/is.netIncome.eat/is" + ".netIncome.regular.x".
						// Only the leading segments are replaced, and the rest of the path keeps
						// its original text.
						string baseName = "is/is.netIncome/is.netIncome.regular/is";
						if (!achtung && name.StartsWith(baseName))
						{
							name = "is/is.netIncome/is.netIncome.eat/is" + name.Substring(baseName.Length);
							achtung = true;
						}
					}
				}
				// Delegates with the possibly rewritten name, so callers get the entry of the
				// replacement path, and the base call decides the return value.
				return base.TryGetXbrl(name, category, out result);
			}

			/// <summary>
			/// No element needs special XML writing in this taxonomy, so this always returns false.
			/// </summary>
			public override bool SpecialXmlHandling(XBRLName name, XmlTextWriter xmlWriter,
				int year, bool onlyGaap)
			{
				return false;
			}

			/// <summary>
			/// Converts only values of the former legal form field: the stored value is resolved to
			/// an XBRLName, then to a Rechtsformen value, and that value is mapped back to the
			/// former status entry of this taxonomy. Its NameOriginal becomes the new value.
			/// </summary>
			public override bool ConvertXmlValue(XBRLName xbrl, string currentValue, out string newValue)
			{
				XBRLName xn;
				Rechtsformen recht;
				// The conditions short-circuit in order, so each lookup runs only if the one
				// before it succeeded, and recht is assigned within the condition. GetXbrlKeyGcd
				// throws when xbrl is null.
				if (GetXbrlKeyGcd(xbrl) == XbrlKeyGcd.UnternehmensinformationFruehereRechtsform
					&& !string.IsNullOrEmpty(currentValue)
					&& TryGetXbrl(currentValue, out xn)
					&& (recht = GetXbrlRechtsform(xn)) != Rechtsformen.Unbekannt)
				{
					// Passing true selects the former status table; for the MuPersG forms this
					// returns the entry named by rfMitunternehmerFormerStatus when it resolves.
					var xbrl65 = GetXbrlRechtsform(recht, true);
					if (xbrl65 != null)
					{
						newValue = xbrl65.NameOriginal;
						return true;
					}
				}
				// Every path without a conversion leaves newValue null and returns false, so the
				// caller keeps the current value.
				newValue = null;
				return false;
			}

			/// <summary>
			/// No field is skipped for any key date in this taxonomy.
			/// </summary>
			public override bool IgnoreField(XBRLName xbrl, DateTime stichtag)
			{
				return false;
			}

			/// <summary>
			/// Returns null when the key has no entry, because TryGetValue leaves the out value at
			/// its default.
			/// </summary>
			public override XBRLName GetXbrlKeyGcd(XbrlKeyGcd key)
			{
				XBRLName name;
				this.gcdKeysEnum.TryGetValue(key, out name);
				return name;
			}

			/// <summary>
			/// Reverse lookup by Path; an unknown path yields the zero value of XbrlKeyGcd rather
			/// than an error.
			/// </summary>
			public override XbrlKeyGcd GetXbrlKeyGcd(XBRLName name)
			{
				if (name == null)
				{
					throw new ArgumentNullException("name");
				}

				XbrlKeyGcd key;
				this.gcdKeysString.TryGetValue(name.Path, out key);
				return key;
			}

			/// <summary>
			/// Same pattern as the GCD lookup, using the KKE dictionaries.
			/// </summary>
			public override XBRLName GetXbrlKeyKke(XbrlKeyKke key)
			{
				XBRLName name;
				this.kkeKeysEnum.TryGetValue(key, out name);
				return name;
			}

			/// <summary>
			/// Keyed by Path; an unknown path gives the enum's zero value.
			/// </summary>
			public override XbrlKeyKke GetXbrlKeyKke(XBRLName name)
			{
				if (name == null)
				{
					throw new ArgumentNullException("name");
				}

				XbrlKeyKke key;
				this.kkeKeysString.TryGetValue(name.Path, out key);
				return key;
			}

			/// <summary>
			/// Same pattern, using the StGewBes dictionaries.
			/// </summary>
			public override XBRLName GetXbrlKeyStGewBes(XbrlKeyStGewBes key)
			{
				XBRLName name;
				this.stGewBesKeysEnum.TryGetValue(key, out name);
				return name;
			}

			/// <summary>
			/// Keyed by Path; an unknown path gives the enum's zero value.
			/// </summary>
			public override XbrlKeyStGewBes GetXbrlKeyStGewBes(XBRLName name)
			{
				if (name == null)
				{
					throw new ArgumentNullException("name");
				}

				XbrlKeyStGewBes key;
				this.stGewBesKeysString.TryGetValue(name.Path, out key);
				return key;
			}

			/// <summary>
			/// Two-level lookup: category first, then key. A missing category or key both give
			/// null.
			/// </summary>
			public override XBRLName GetXbrlKeyFiscal(XbrlKeyFiscal key, XBRLCategoryTypes cat)
			{
				Dictionary<XbrlKeyFiscal, XBRLName> dicKeys;
				if (!this.fiscalKeysEnum.TryGetValue(cat, out dicKeys))
				{
					return null;
				}
				XBRLName name;
				dicKeys.TryGetValue(key, out name);
				return name;
			}

			/// <summary>
			/// Fiscal keys map back from Path without a category, so this dictionary holds one key
			/// per path.
			/// </summary>
			public override XbrlKeyFiscal GetXbrlKeyFiscal(XBRLName name)
			{
				if (name == null)
				{
					throw new ArgumentNullException("name");
				}

				XbrlKeyFiscal key;
				this.fiscalKeysString.TryGetValue(name.Path, out key);
				return key;
			}

			/// <summary>
			/// For the three MuPersG forms the shared Mitunternehmer name is tried first; if it
			/// does not resolve, the normal table is used like for every other form.
			/// </summary>
			public override XBRLName GetXbrlRechtsform(Rechtsformen rechtsform, bool fuerFruehereRechtsform)
			{
				XBRLName name;
				if (rechtsform == Rechtsformen.MuPersG1
					|| rechtsform == Rechtsformen.MuPersG2
					|| rechtsform == Rechtsformen.MuPersG3)
				{
					XBRLName mitunternehmer = null;
					if (!fuerFruehereRechtsform)
					{
						this.TryGetXbrl(rfMitunternehmerLegalStatus, out mitunternehmer);
					}
					else
					{
						this.TryGetXbrl(rfMitunternehmerFormerStatus, out mitunternehmer);
					}

					if (mitunternehmer != null)
					{
						return mitunternehmer;
					}
				}

				// The outer table is indexed by the bool flag, separating current legal status
				// entries from former status entries; a missing form yields null.
				this.xbrlRechtsformenEnum[fuerFruehereRechtsform].TryGetValue(rechtsform, out name);
				return name;
			}

			/// <summary>
			/// Keyed by NameOriginal, not Path, unlike the key lookups above; a missing name gives
			/// Rechtsformen.Unbekannt.
			/// </summary>
			public override Rechtsformen GetXbrlRechtsform(XBRLName name)
			{
				if (name == null)
				{
					throw new ArgumentNullException("name");
				}

				Rechtsformen rechtsform;
				if (this.xbrlRechtsformenString.TryGetValue(name.NameOriginal, out rechtsform))
				{
					return rechtsform;
				}
				return Rechtsformen.Unbekannt;
			}

			/// <summary>
			/// Returns null for an industry key without an entry.
			/// </summary>
			public override string GetXbrlBranche(XBRLBranchen key)
			{
				string name;
				this.xbrlBranchenEnum.TryGetValue(key, out name);
				return name;
			}

			/// <summary>
			/// Looks up by original name; an unknown name gives the zero value of XBRLBranchen.
			/// </summary>
			public override XBRLBranchen GetXbrlBranche(string nameOriginal)
			{
				XBRLBranchen branche;
				this.xbrlBranchenString.TryGetValue(nameOriginal, out branche);
				return branche;
			}

			/// <summary>
			/// Returns null when the income type has no entry.
			/// </summary>
			public override XBRLName GetXbrlZuordnungEinkunftsart(ZuordnungZurEinkunftsart art)
			{
				XBRLName zuordnung;
				this.xbrlZuordnungZurEinkunftsartEnum.TryGetValue(art, out zuordnung);
				return zuordnung;
			}

			/// <summary>
			/// Keyed by NameOriginal; an unknown name gives the enum's zero value.
			/// </summary>
			public override ZuordnungZurEinkunftsart GetXbrlZuordnungEinkunftsart(XBRLName name)
			{
				ZuordnungZurEinkunftsart zuordnung;
				this.xbrlZuordnungZurEinkunftsartString.TryGetValue(name.NameOriginal, out zuordnung);
				return zuordnung;
			}

			/// <summary>
			/// Chooses the four transfer keys by the area of xn. Success needs the sequence start,
			/// position name and current period value keys; the previous period key is optional and
			/// is looked up only for the asset and liability sides.
			/// </summary>
			public override bool KeysUeberleitungBereich(XBRLName xn,
				out XBRLName keySeqBeginn, out XBRLName keyPosName,
				out XBRLName keyValueAkt, out XBRLName keyValueVj)
			{
				switch (xn.Bereich)
				{
					// Example: an asset side item gets the four "hbst.transfer.bsAss" keys; if
					// only the previous period key fails to resolve, the method still returns
					// true.
					case GliederungBereich.UeberleitungAktivseite:
						this.TryGetXbrl("hbst.transfer.bsAss", out keySeqBeginn);
						this.TryGetXbrl("hbst.transfer.bsAss.name", out keyPosName);
						this.TryGetXbrl("hbst.transfer.bsAss.changeValueActualPeriod", out keyValueAkt);
						this.TryGetXbrl("hbst.transfer.bsAss.changeValuePreviousPeriod", out keyValueVj);
						return keySeqBeginn != null && keyPosName != null && keyValueAkt != null;
					case GliederungBereich.UeberleitungPassivseite:
						this.TryGetXbrl("hbst.transfer.bsEqLiab", out keySeqBeginn);
						this.TryGetXbrl("hbst.transfer.bsEqLiab.name", out keyPosName);
						this.TryGetXbrl("hbst.transfer.bsEqLiab.changeValueActualPeriod", out keyValueAkt);
						this.TryGetXbrl("hbst.transfer.bsEqLiab.changeValuePreviousPeriod", out keyValueVj);
						return keySeqBeginn != null && keyPosName != null && keyValueAkt != null;
					// Income statement, other details and KKE areas share the net income change
					// keys and have no previous period value.
					case GliederungBereich.UeberleitungGuV:
					case GliederungBereich.UeberleitungSonstigeAngaben:
					case GliederungBereich.UeberleitungKKE:
						this.TryGetXbrl("hbst.transfer.isChangeNetIncome", out keySeqBeginn);
						this.TryGetXbrl("hbst.transfer.isChangeNetIncome.name", out keyPosName);
						this.TryGetXbrl("hbst.transfer.isChangeNetIncome.changeValueActualPeriod", out keyValueAkt);
						keyValueVj = null;
						return keySeqBeginn != null && keyPosName != null && keyValueAkt != null;
					// Outside the listed areas, only items in the Ergebnisverwendung section have
					// transfer keys; every other item falls through to the reset below.
					default:
						if (xn.SectionType == XBRLSections.Ergebnisverwendung)
						{
							this.TryGetXbrl("hbst.transfer.netProfitUseRecogInTheIncomeStatement", out keySeqBeginn);
							this.TryGetXbrl("hbst.transfer.netProfitUseRecogInTheIncomeStatement.position", out keyPosName);
							this.TryGetXbrl("hbst.transfer.netProfitUseRecogInTheIncomeStatement.changeValueActualPeriod", out keyValueAkt);
							keyValueVj = null;
							return keySeqBeginn != null && keyPosName != null && keyValueAkt != null;
						}
						break;
				}

				// All out parameters must be assigned before returning, so the unmatched case
				// clears them and reports false.
				keySeqBeginn = null;
				keyPosName = null;
				keyValueAkt = null;
				keyValueVj = null;
				return false;
			}

			public override bool KeysUeberleitungsart(BuchungUeberleitungsarten art,
				out XBRLName keyArt, out XBRLName keyArtChoice)
			{
				// The kind key is looked up for every art, so it is set even when the art has no
				// choice key.
				this.TryGetXbrl("hbst.transfer.kind", out keyArt);
				switch (art)
				{
					case BuchungUeberleitungsarten.Wertanpassung:
						this.TryGetXbrl("hbst.transfer.kind.changeValue", out keyArtChoice);
						break;
					case BuchungUeberleitungsarten.Umgliederung:
						this.TryGetXbrl("hbst.transfer.kind.reclassification", out keyArtChoice);
						break;
					case BuchungUeberleitungsarten.WertanUmgl:
						this.TryGetXbrl("hbst.transfer.kind.reclassificationChangeValue", out keyArtChoice);
						break;
					// Arts other than the three listed get no choice key, so the method returns
					// false for them.
					default:
						keyArtChoice = null;
						break;
				}
				// True only when both the kind key and the choice key resolved.
				return keyArt != null && keyArtChoice != null;
			}

			/// <summary>
			/// Builds a new dictionary on each call, so callers may change it freely; categories
			/// other than GAAP, BRA, FI and EUER get an empty one.
			/// </summary>
			public override Dictionary<XBRLSections, string[]> GetSectionBerichtsbetandteile(XBRLCategoryTypes category)
			{
				Dictionary<XBRLSections, string[]> dic = new Dictionary<XBRLSections, string[]>();
				if (category == XBRLCategoryTypes.GAAP || category == XBRLCategoryTypes.BRA)
				{
					// Several sections share a code: Haftungsverhaeltnis and AngabenUnterDerBilanz
					// both map to "H", and AndereBerichtsbestandteile and
					// ZusatzinformationKreditwuerdigkeitspruefung both map to "S".
					dic.Add(XBRLSections.KapitalkontenentwicklungPersonenhandelsgesellschaften, new string[] { "genInfo.report.id.reportElement.reportElements.KKE" });
					dic.Add(XBRLSections.AndereBerichtsbestandteile, new string[] { "genInfo.report.id.reportElement.reportElements.S" });
					dic.Add(XBRLSections.DetailinfoPosition, new string[] { "genInfo.report.id.reportElement.reportElements.KS" });
					dic.Add(XBRLSections.Lagebericht, new string[] { "genInfo.report.id.reportElement.reportElements.L" });
					dic.Add(XBRLSections.SteuerlicheModifikation, new string[] { "genInfo.report.id.reportElement.reportElements.STU" });
					dic.Add(XBRLSections.SteuerlicheGewinn, new string[] { "genInfo.report.id.reportElement.reportElements.SGE" });
					dic.Add(XBRLSections.SteuerlicheGewinnPersonngesellschaften, new string[] { "genInfo.report.id.reportElement.reportElements.SGEP" });
					dic.Add(XBRLSections.SteuerlicheGewinnBesondereFaelle, new string[] { "genInfo.report.id.reportElement.reportElements.SGEB" });
					dic.Add(XBRLSections.BerichtigungGewinnBeiWechselGewinnermittlungsart, new string[] { "genInfo.report.id.reportElement.reportElements.BGWG" });
					dic.Add(XBRLSections.Haftungsverhaeltnis, new string[] { "genInfo.report.id.reportElement.reportElements.H" });
					dic.Add(XBRLSections.AngabenUnterDerBilanz, new string[] { "genInfo.report.id.reportElement.reportElements.H" });
					dic.Add(XBRLSections.Ergebnisverwendung, new string[] { "genInfo.report.id.reportElement.reportElements.EV" });
					// Anhang maps to four report element codes and Bilanz to two, so one section
					// can require several report elements.
					dic.Add(XBRLSections.Anhang, new string[] { "genInfo.report.id.reportElement.reportElements.NA", "genInfo.report.id.reportElement.reportElements.BAL", "genInfo.report.id.reportElement.reportElements.BAK", "genInfo.report.id.reportElement.reportElements.SA" });
					dic.Add(XBRLSections.Bilanz, new string[] { "genInfo.report.id.reportElement.reportElements.B", "genInfo.report.id.reportElement.reportElements.EB" });
					dic.Add(XBRLSections.GewinnUndVerlustrechnung, new string[] { "genInfo.report.id.reportElement.reportElements.GuV" });
					dic.Add(XBRLSections.Eigenkapitalspiegel, new string[] { "genInfo.report.id.reportElement.reportElements.EKE" });
					dic.Add(XBRLSections.KapitalflussrechnungDRS21, new string[] { "genInfo.report.id.reportElement.reportElements.CFS" });
					dic.Add(XBRLSections.ZusatzinformationKreditwuerdigkeitspruefung, new string[] { "genInfo.report.id.reportElement.reportElements.S" });
					dic.Add(XBRLSections.SteuerlicherBetriebsvermoegensvergleich, new string[] { "genInfo.report.id.reportElement.reportElements.BVV" });
				}
				else if (category == XBRLCategoryTypes.FI)
				{
					// The FI set matches the GAAP set except that the notes, balance sheet and
					// income statement use their RechKredV sections and AnhangInstKWG is added
					// with "SA" alone.
					dic.Add(XBRLSections.KapitalkontenentwicklungPersonenhandelsgesellschaften, new string[] { "genInfo.report.id.reportElement.reportElements.KKE" });
					dic.Add(XBRLSections.AndereBerichtsbestandteile, new string[] { "genInfo.report.id.reportElement.reportElements.S" });
					dic.Add(XBRLSections.DetailinfoPosition, new string[] { "genInfo.report.id.reportElement.reportElements.KS" });
					dic.Add(XBRLSections.Lagebericht, new string[] { "genInfo.report.id.reportElement.reportElements.L" });
					dic.Add(XBRLSections.SteuerlicheModifikation, new string[] { "genInfo.report.id.reportElement.reportElements.STU" });
					dic.Add(XBRLSections.SteuerlicheGewinn, new string[] { "genInfo.report.id.reportElement.reportElements.SGE" });
					dic.Add(XBRLSections.SteuerlicheGewinnPersonngesellschaften, new string[] { "genInfo.report.id.reportElement.reportElements.SGEP" });
					dic.Add(XBRLSections.SteuerlicheGewinnBesondereFaelle, new string[] { "genInfo.report.id.reportElement.reportElements.SGEB" });
					dic.Add(XBRLSections.BerichtigungGewinnBeiWechselGewinnermittlungsart, new string[] { "genInfo.report.id.reportElement.reportElements.BGWG" });
					dic.Add(XBRLSections.Haftungsverhaeltnis, new string[] { "genInfo.report.id.reportElement.reportElements.H" });
					dic.Add(XBRLSections.AngabenUnterDerBilanz, new string[] { "genInfo.report.id.reportElement.reportElements.H" });
					dic.Add(XBRLSections.Ergebnisverwendung, new string[] { "genInfo.report.id.reportElement.reportElements.EV" });
					dic.Add(XBRLSections.Eigenkapitalspiegel, new string[] { "genInfo.report.id.reportElement.reportElements.EKE" });
					dic.Add(XBRLSections.KapitalflussrechnungDRS21, new string[] { "genInfo.report.id.reportElement.reportElements.CFS" });
					dic.Add(XBRLSections.AnhangRechKredV, new string[] { "genInfo.report.id.reportElement.reportElements.NA", "genInfo.report.id.reportElement.reportElements.BAL", "genInfo.report.id.reportElement.reportElements.BAK", "genInfo.report.id.reportElement.reportElements.SA" });
					dic.Add(XBRLSections.BilanzRechKredV, new string[] { "genInfo.report.id.reportElement.reportElements.B", "genInfo.report.id.reportElement.reportElements.EB" });
					dic.Add(XBRLSections.GewinnUndVerlustrechnungRechKredV, new string[] { "genInfo.report.id.reportElement.reportElements.GuV" });
					dic.Add(XBRLSections.AnhangInstKWG, new string[] { "genInfo.report.id.reportElement.reportElements.SA" });
					dic.Add(XBRLSections.SteuerlicherBetriebsvermoegensvergleich, new string[] { "genInfo.report.id.reportElement.reportElements.BVV" });
				}
				else if (category == XBRLCategoryTypes.EUER)
				{
					// For EUER, SteuerlicheGewinn maps to "EUES" rather than the "SGE" code used
					// by the other categories.
					dic.Add(XBRLSections.SteuerlicheGewinn, new string[] { "genInfo.report.id.reportElement.reportElements.EUES" });
					dic.Add(XBRLSections.BetrieblicherGewinnVerlust, new string[] { "genInfo.report.id.reportElement.reportElements.EUEB" });
					dic.Add(XBRLSections.ErgaenzendeAngaben, new string[] { "genInfo.report.id.reportElement.reportElements.S" });
				}

				return dic;
			}

			/// <summary>
			/// Resolves the original name through TryGetXbrl, including its rewrites, and returns
			/// that entry's legal forms; an unknown name gives XBRLLegalForms.None.
			/// </summary>
			public override XBRLLegalForms GetRechtsformLegalForm(string rechtsformNameOriginal)
			{
				XBRLName xn;
				if (this.TryGetXbrl(rechtsformNameOriginal, out xn))
				{
					return xn.LegalForms;
				}
				return XBRLLegalForms.None;
			}

			/// <summary>
			/// Looks up by original name; an unknown name gives the enum's zero value.
			/// </summary>
			public override XBRLKindOfFinancialInstitutions GetKindOfFinancialInstitutions(string kindOfFinancialNameOriginal)
			{
				XBRLKindOfFinancialInstitutions xn;
				this.xbrlKindOfFinancialInstitutions.TryGetValue(kindOfFinancialNameOriginal, out xn);
				return xn;
			}

			/// <summary>
			/// Exact Path comparison, so only the net income node itself matches, not its children.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public override bool IsStGewJahresfehlbetrag(XBRLName xn)
			{
				if (xn == null)
				{
					throw new ArgumentNullException("xn");
				}

				return xn.Path == "fpl/fpl.netIncome";
			}

			/// <summary>
			/// Exact Path comparison against the net method node.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public override bool IsStGewBruttoVerlustNachNetto(XBRLName xn)
			{
				if (xn == null)
				{
					throw new ArgumentNullException("xn");
				}

				return xn.Path == "fplgm.netmethod/fplgm.net";
			}

			/// <summary>
			/// Decides whether an item's sign is flipped. EUER items flip only in the
			/// SteuerlicheGewinn section within the position-based additions and deductions area;
			/// all other categories use the fixed path list below.
			/// </summary>
			[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
			public override bool StGewVorzeichenwechsel(XBRLName xn)
			{
				if (xn == null)
				{
					throw new ArgumentNullException("xn");
				}

				if (xn.CategoryType == XBRLCategoryTypes.EUER)
				{
					if (xn.SectionType == XBRLSections.SteuerlicheGewinn
						&& xn.Bereich == GliederungBereich.EuerSteuerlichePositionsbezogeneHinzurechnungenUndKuerzungen)
					{
						return true;
					}
					return false;
				}

				// Paths are compared exactly, so a child is included only when it is listed
				// itself; for example, both InvestmentDeductionEStG7g and its currYear child
				// appear.
				string path = xn.Path;
				switch (path)
				{
					case "fpl/fpl.additions/fpl.additions.EStG4_4a":
					case "fpl/fpl.additions/fpl.additions.EarningsStrippingRuleEStG4h":
					case "fpl/fpl.additions/fpl.additions.SolmeRexG8b":
					case "fpl/fpl.additions/fpl.additions.OtherEgAO160":
					case "fpl/fpl.additions/fpl.additions.nonDeductableDeductionsESTG3c":
					case "fpl/fpl.additions/fpl.additions.nonDeductableDeductionsESTG3c/fpl.additions.nonDeductableDeductionsESTG3c.sub2":
					case "fpl/fpl.additions/fpl.additions.nonDeductableExpEStG4_5EStG4_7":
					case "fpl/fpl.additions/fpl.additions.releaseBalancePosEStG4g":
					case "fpl/fpl.additions/fpl.additions.profitMarkupEStG6b_10":
					case "fpl/fpl.additions/fpl.additions.profitMarkupEStG6b_7":
					case "fpl/fpl.additions/fpl.additions.releaseInvestmentDeductionEStG7g_2":
					case "fpl/fpl.additions/fpl.additions.tradeTaxEStG4_5b":
					case "fpl/fpl.fiscalCorrectonsTaxGroup/fpl.fiscalCorrectonsTaxGroup.ProfitRecordedWithParent":
					case "fpl/fpl.fiscalCorrectonsTaxGroup/fpl.fiscalCorrectonsTaxGroup.LossCompensationByParent":
					case "fpl/fpl.deductions/fpl.deductions.EarningsStrippingRuleEStG4h":
					case "fpl/fpl.deductions/fpl.deductions.InvestmentDeductionEStG7g":
					case "fpl/fpl.deductions/fpl.deductions.InvestmentDeductionEStG7g/fpl.deductions.InvestmentDeductionEStG7g.currYear":
					case "fpl/fpl.deductions/fpl.deductions.Other":
					case "fpl/fpl.deductions/fpl.deductions.nonTaxableProfitsIncomeTax":
					case "fpl/fpl.deductions/fpl.deductions.nonTaxableProfitsIncomeTax/fpl.deductions.nonTaxableProfitsIncomeTax.investmentGrants":
					case "fpl/fpl.deductions/fpl.deductions.taxFreeProfitsDBA":
					case "fpl/fpl.deductions/fpl.deductions.taxFreeProfitsEStG3_40":
					case "fpl/fpl.deductions/fpl.deductions.taxFreeProfitsSolmeRexG8b":
					case "fpl/fpl.deductions/fpl.deductions.taxFreeProfitsSolmeRexG8b/fpl.deductions.taxFreeProfitsSolmeRexG8b.sub1_2":
					case "fpl/fpl.deductions/fpl.deductions.taxFrerProfitsOther":
					case "fpl/fpl.deductions/fpl.deductions.jobConditChildcareCosts":
					case "fplgm.netmethod/fplgm.addPartnerships":
					case "fplgm.netmethod/fplgm.dedPartnerships":
					case "fplgm.netmethod/fplgm.correctionsEStG3_40EStG3c_2SolmeRexG8b":

						return true;

					// Any path not listed keeps its sign.
					default:
						return false;
				}
			}
		}
	}
}
