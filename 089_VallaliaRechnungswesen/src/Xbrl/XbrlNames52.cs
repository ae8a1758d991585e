/*
 * Adapts the XBRL name handling to the 2013-04-30 German taxonomies (GCD, GAAP, BRA, FI) by
 * overriding four lookups and one output hook of its base. The legal-form initializer looks up
 * each legal-status element through TryGetXbrl and fills three shared maps: element name to group
 * flags, enum value to XBRLName, and, built last from the second map, element name back to enum
 * value. The schema-location and namespace methods turn a category into fixed strings and throw
 * for any category they do not list. SpecialXmlHandling takes over output for the
 * capital-account-development section and, from report year 2015 on, writes a ready-made block of
 * nil-valued mandatory elements straight into the XML writer.
 */
using System;
using System.Text;
using System.Xml;

namespace Vallalia.Rechnungswesen.Xbrl
{
    public abstract partial class XBRLNames
    {
        /// <summary>
        /// für Taxonomy <i>de-gaap-ci-2013-04-30-shell</i>
        /// </summary>
        private partial class XBRLNames52 : XBRLNames51
        {
            #region enum Rechtform

            /// <summary>
            /// Fills the legal-form maps from the taxonomy loaded for this class. Every block
            /// follows one pattern: look up the element, and only if it exists enter it in both
            /// xbrlRechtformLegalForms and xbrlRechtsformenEnum. An element missing from the
            /// taxonomy is skipped with no error, so the maps hold only the forms this taxonomy
            /// actually defines.
            /// </summary>
            protected override void InitXBRLRechtformLegalForms()
            {
                // Reused as the out target of every TryGetXbrl call below; its value is read only
                // inside a block whose lookup returned true.
                XBRLName name;
                // The lookup key is the full dotted element name; the part after
                // "legalStatus.legalStatus." picks the legal form.
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.AG", out name))
                {
                    // The first map is keyed by NameOriginal, the name as it appears in the
                    // taxonomy, and stores the group flags used to classify the form.
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.SolmeRex); // Aktiengesellschaft
                    // The second map is keyed by the internal Rechtsformen value, so the program
                    // can go from its own enum to the taxonomy element to write.
                    xbrlRechtsformenEnum.Add(Rechtsformen.Aktiengesellschaft, name);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.AGKG", out name))
                {
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.PG); // Aktiengesellschaft & Kommanditgesellschaft
                    xbrlRechtsformenEnum.Add(Rechtsformen.AGKG, name);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.AGOHG", out name))
                {
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.PG); // Aktiengesellschaft & Offene Handelsgesellschaft
                    xbrlRechtsformenEnum.Add(Rechtsformen.AGOHG, name);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.GOHG", out name))
                {
                    // GOHG gets the PG flag alone, the same grouping as AGOHG above.
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.PG);
                    xbrlRechtsformenEnum.Add(Rechtsformen.GOHG, name);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.AOER", out name))
                {
                    // Public-law bodies such as AOER are grouped under SolmeRex, like the
                    // corporations above.
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.SolmeRex); // Anstalt des öffentlichen Rechts
                    xbrlRechtsformenEnum.Add(Rechtsformen.AOER, name);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.ASG", out name))
                {
                    // ASG is grouped with PG alone.
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.PG);
                    xbrlRechtsformenEnum.Add(Rechtsformen.ASG, name);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.EG", out name))
                {
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.SolmeRex); // eingetragene Genossenschaft
                    xbrlRechtsformenEnum.Add(Rechtsformen.EG, name);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.EV", out name))
                {
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.SolmeRex); // eingetragener Verein
                    // The element suffix is EV, but the enum member it maps to is EV_; both names
                    // must stay as written for the two maps to line up.
                    xbrlRechtsformenEnum.Add(Rechtsformen.EV_, name);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.EU", out name))
                {
                    // EU is used here as a flag of its own, separate from SolmeRex and PG; EUF,
                    // EUN, EUNasHGT and LFW below get the same single flag.
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.EU);
                    xbrlRechtsformenEnum.Add(Rechtsformen.EU, name);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.EUF", out name))
                {
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.EU);
                    xbrlRechtsformenEnum.Add(Rechtsformen.EUF, name);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.EUN", out name))
                {
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.EU);
                    xbrlRechtsformenEnum.Add(Rechtsformen.EUN, name);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.EUNasHGT", out name))
                {
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.EU);
                    xbrlRechtsformenEnum.Add(Rechtsformen.EUNasHGT, name);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.LFW", out name))
                {
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.EU);
                    xbrlRechtsformenEnum.Add(Rechtsformen.LFW, name);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.LANDWG", out name))
                {
                    // LANDWG and EWG below both carry SolmeRex alone, like EG.
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.SolmeRex); // landwirtschaftliche Genossenschaft
                    xbrlRechtsformenEnum.Add(Rechtsformen.LANDWG, name);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.EWG", out name))
                {
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum.Add(Rechtsformen.EWG, name);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.EWI", out name))
                {
                    // EWI is grouped with the partnerships (PG), not with the European forms
                    // flagged EU.
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.PG); // Europäische Wirtschaftliche Interessenvereinigung
                    xbrlRechtsformenEnum.Add(Rechtsformen.EWI, name);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.GBR", out name))
                {
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.PG); // Gesellschaft bürgerlichen Rechts
                    // The element suffix is GBR, while the enum member is spelled GbR.
                    xbrlRechtsformenEnum.Add(Rechtsformen.GbR, name);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.GMBH", out name))
                {
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.SolmeRex); // Gesellschaft mit beschränkter Haftung
                    xbrlRechtsformenEnum.Add(Rechtsformen.GmbH, name);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.GKG", out name))
                {
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.PG); // GmbH & Co. KG
                    // GKG carries only PG, even though its comment names a form that contains a
                    // limited company.
                    xbrlRechtsformenEnum.Add(Rechtsformen.GKG, name);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.HAJP", out name))
                {
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum.Add(Rechtsformen.HAJP, name);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.KG", out name))
                {
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.PG); // Kommanditgesellschaft
                    xbrlRechtsformenEnum.Add(Rechtsformen.KG, name);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.KGAA", out name))
                {
                    // Combined flags place the form in both the SolmeRex and PG groups, so a check
                    // against either flag matches it.
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.SolmeRex | XBRLLegalForms.PG); // Kommanditgesellschaft auf Aktien
                    // The enum member is spelled KGaA, while the element suffix is KGAA.
                    xbrlRechtsformenEnum.Add(Rechtsformen.KGaA, name);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.KOG", out name))
                {
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum.Add(Rechtsformen.KOG, name);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.KOER", out name))
                {
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum.Add(Rechtsformen.KOER, name);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.NRV", out name))
                {
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.SolmeRex); // nichtrechtsfähiger Verein
                    xbrlRechtsformenEnum.Add(Rechtsformen.NRV, name);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.OERREL", out name))
                {
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum.Add(Rechtsformen.OERREL, name);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.OERVERS", out name))
                {
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum.Add(Rechtsformen.OERVERS, name);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.OEFSP", out name))
                {
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum.Add(Rechtsformen.OEFSP, name);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.MUKapG", out name))
                {
                    // Carries all three flags EU, SolmeRex and PG, so the form matches a test for any
                    // single group.
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
                    xbrlRechtsformenEnum.Add(Rechtsformen.MUKapG, name);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.MUnP", out name))
                {
                    // MUnP and MUPersG repeat the three-flag combination used for MUKapG.
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
                    xbrlRechtsformenEnum.Add(Rechtsformen.MUnP, name);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.MUPersG", out name))
                {
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
                    xbrlRechtsformenEnum.Add(Rechtsformen.MUPersG, name);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.OHG", out name))
                {
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.PG); // offene Handelgesellschaft
                    xbrlRechtsformenEnum.Add(Rechtsformen.OHG, name);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.VOER", out name))
                {
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum.Add(Rechtsformen.VOER, name);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.RG", out name))
                {
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum.Add(Rechtsformen.RG, name);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.REIT", out name))
                {
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum.Add(Rechtsformen.REIT, name);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.PG", out name))
                {
                    // The element PG is a legal form and maps to Rechtsformen.PG; the
                    // XBRLLegalForms.PG flag used as its value is a separate type that only shares
                    // the name.
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.PG); // Partnerschaftsgesellschaft
                    xbrlRechtsformenEnum.Add(Rechtsformen.PG, name);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.SCE", out name))
                {
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.SolmeRex); // Societas Cooperativa Europeae
                    xbrlRechtsformenEnum.Add(Rechtsformen.SCE, name);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.SE", out name))
                {
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.SolmeRex); // Societas Europeae - Europäisch
                    xbrlRechtsformenEnum.Add(Rechtsformen.SE, name);
                }
                // The Other.* elements sit one level deeper in the element path and map to enum
                // members with an Other prefix.
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.Other.EUN", out name))
                {
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.EU);
                    xbrlRechtsformenEnum.Add(Rechtsformen.OtherEUN, name);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.Other.KOER", out name))
                {
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum.Add(Rechtsformen.OtherKOER, name);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.Other.MUN", out name))
                {
                    // Other.MUN is grouped with PG alone, unlike the MU* forms above, which carry
                    // all three flags.
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.PG);
                    xbrlRechtsformenEnum.Add(Rechtsformen.OtherMUN, name);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.soPG", out name))
                {
                    // soPG, with its lower-case prefix, is matched exactly as written in both the
                    // element name and the enum member.
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.PG);
                    xbrlRechtsformenEnum.Add(Rechtsformen.soPG, name);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.SJPR", out name))
                {
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum.Add(Rechtsformen.SJPR, name);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.ST", out name))
                {
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.SolmeRex); // Stiftung
                    xbrlRechtsformenEnum.Add(Rechtsformen.ST, name);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.VVAG", out name))
                {
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.SolmeRex); // "Versicherungsverein auf Gegenseitigkeit"
                    xbrlRechtsformenEnum.Add(Rechtsformen.VVaG, name);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.KAOER", out name))
                {
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum.Add(Rechtsformen.KAOER, name);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.UG", out name))
                {
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.SolmeRex); // Unternehmergesellschaft (haftungsbeschränkt)
                    xbrlRechtsformenEnum.Add(Rechtsformen.UG, name);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.ZK", out name))
                {
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum.Add(Rechtsformen.ZK, name);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.FB43", out name))
                {
                    // FB43 carries only EU, while G43 below adds PG.
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.EU);
                    xbrlRechtsformenEnum.Add(Rechtsformen.FB43, name);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.G43", out name))
                {
                    // Carries EU and PG but not SolmeRex.
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.EU | XBRLLegalForms.PG);
                    xbrlRechtsformenEnum.Add(Rechtsformen.G43, name);
                }

                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.BNVA", out name))
                {
                    // From BNVA through SR every form carries all three flags, so a test for any
                    // one group matches each of them.
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
                    xbrlRechtsformenEnum.Add(Rechtsformen.BNVA, name);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.PA", out name))
                {
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
                    xbrlRechtsformenEnum.Add(Rechtsformen.PA, name);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.SG", out name))
                {
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
                    xbrlRechtsformenEnum.Add(Rechtsformen.SG, name);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.LTD", out name))
                {
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
                    // The element suffix LTD maps to the enum member Limited, so the two names
                    // differ here.
                    xbrlRechtsformenEnum.Add(Rechtsformen.Limited, name);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.RHRA", out name))
                {
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
                    xbrlRechtsformenEnum.Add(Rechtsformen.RHRA, name);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.RHRB", out name))
                {
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
                    xbrlRechtsformenEnum.Add(Rechtsformen.RHRB, name);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.RAG", out name))
                {
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
                    xbrlRechtsformenEnum.Add(Rechtsformen.RAG, name);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.RAP", out name))
                {
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
                    xbrlRechtsformenEnum.Add(Rechtsformen.RAP, name);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.SR", out name))
                {
                    xbrlRechtformLegalForms.Add(name.NameOriginal, XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
                    // SR is the last lookup; the reverse map below must be built only after this
                    // point so it covers every entry made above.
                    xbrlRechtsformenEnum.Add(Rechtsformen.SR, name);
                }
                // Builds xbrlRechtsformenString as the inverse of xbrlRechtsformenEnum, with one
                // entry per enum key that was found; forms skipped above have no entry either way.
                foreach (var item in xbrlRechtsformenEnum.Keys)
                {
                    // Example: the entry added for Rechtsformen.GmbH yields its NameOriginal as
                    // the key and Rechtsformen.GmbH as the value, so a name read from a filing
                    // resolves back to the enum.
                    xbrlRechtsformenString.Add(xbrlRechtsformenEnum[item].NameOriginal, item);
                }
            }
            #endregion enum Rechtform

            #region public virtual string GetXmlXLink(XBRLCategoryTypes category)

            /// <summary>
            /// Liefert den XLink für ein Kategorie zurück.
            /// </summary>
            /// <param name="category">Kategorie zu der die Metadaten angelegt werden</param>
            /// <returns>XLink für die Kategorie.</returns>
            public override string GetXmlXLink(XBRLCategoryTypes category)
            {
                // Only GCD, GAAP, BRA and FI have a schema location; every other category ends in
                // the exception at the end.
                if (category == XBRLCategoryTypes.GCD)
                {
                    // Each URL points to the 2013-04-30 shell schema of its taxonomy and is
                    // returned as a fixed string, not assembled from GetXmlXmlNs.
                    return "http://www.xbrl.de/taxonomies/de-gcd-2013-04-30/de-gcd-2013-04-30-shell.xsd";
                }
                else if (category == XBRLCategoryTypes.GAAP)
                {
                    // The GAAP and BRA locations use the "-shell-fiscal" schema variant.
                    return "http://www.xbrl.de/taxonomies/de-gaap-ci-2013-04-30/de-gaap-ci-2013-04-30-shell-fiscal.xsd";
                }
                else if (category == XBRLCategoryTypes.BRA)
                {
                    return "http://www.xbrl.de/taxonomies/de-bra-2013-04-30/de-bra-2013-04-30-shell-fiscal.xsd";
                }
                else if (category == XBRLCategoryTypes.FI)
                {
                    // FI points to the "-shell-staffelform-fiscal" schema variant.
                    return "http://www.xbrl.de/taxonomies/de-fi-2013-04-30/de-fi-2013-04-30-shell-staffelform-fiscal.xsd";
                }
                else
                {
                    // Unknown categories throw InvalidOperationException here, while
                    // GetXmlXmlNsName throws ArgumentException for the same case, so callers
                    // handling both need to catch both types.
                    throw new InvalidOperationException("Categorie " + category + " noch ohne xlink.");
                }
            }
            #endregion public virtual string GetXmlXLink(XBRLCategoryTypes category)

            #region public virtual string GetXmlXmlNsName(XBRLCategoryTypes category)
            /// <summary>
            /// Liefert den XmlNS-Namen für ein Kategorie zurück.
            /// </summary>
            /// <param name="category">Zu bestimmende Kategorie</param>
            /// <param name="onlyGaap">Ob nur der Gaap gesucht werden soll.</param>
            /// <returns>Schema-Name</returns>
            public override string GetXmlXmlNsName(XBRLCategoryTypes category, bool onlyGaap)
            {
                // Returns the bare prefix without a date, for example GAAP gives "de-gaap-ci",
                // which matches the element prefix written as literal text in SpecialXmlHandling.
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
                    default:
                        // The second ArgumentException argument names the offending parameter,
                        // "category".
                        throw new ArgumentException("Kategorie " + category + " noch unbehandelt.", "category");
                }
            }
            #endregion public virtual string GetXmlXmlNsName(XBRLCategoryTypes category)

            #region public virtual string GetXmlXmlNs(XBRLCategoryTypes category)
            /// <summary>
            /// Liefert den XmlNS für ein Kategorie zurück.
            /// </summary>
            /// <param name="category">Kategorie zu der die Metadaten angelegt werden</param>
            /// <param name="fullname">ggf. Vollständiger Name</param>
            /// <returns>XmlNS für die Kategorie.</returns>
            public override string GetXmlXmlNs(XBRLCategoryTypes category, bool fullname)
            {
                // For each category the fullname flag picks between the short taxonomy id and the
                // full namespace URI; only the four listed categories are handled.
                if (category == XBRLCategoryTypes.GCD)
                {
                    if (!fullname)
                        return "de-gcd-2013-04-30";
                    return "http://www.xbrl.de/taxonomies/de-gcd-2013-04-30";
                }
                else if (category == XBRLCategoryTypes.GAAP)
                {
                    // GAAP keeps the "-ci" part in both forms, giving "de-gaap-ci-2013-04-30" or
                    // the URI ending in that id.
                    if (!fullname)
                        return "de-gaap-ci-2013-04-30";
                    return "http://www.xbrl.de/taxonomies/de-gaap-ci-2013-04-30";
                }
                else if (category == XBRLCategoryTypes.BRA)
                {
                    // BRA follows the same pattern: short id "de-bra-2013-04-30", URI built from
                    // the same base path.
                    if (!fullname)
                        return "de-bra-2013-04-30";
                    return "http://www.xbrl.de/taxonomies/de-bra-2013-04-30";
                }
                else if (category == XBRLCategoryTypes.FI)
                {
                    // FI returns "de-fi-2013-04-30" or its URI form.
                    if (!fullname)
                        return "de-fi-2013-04-30";
                    return "http://www.xbrl.de/taxonomies/de-fi-2013-04-30";
                }
                else
                {
                    // Reached for any category other than the four above, whatever the value of
                    // fullname.
                    throw new InvalidOperationException("Categorie " + category + " noch ohne xmlns.");
                }
            }
            #endregion public virtual string GetXmlXmlNs(XBRLCategoryTypes category)

            /// <summary>
            /// Ausgaben der Pflichtfelder
            /// </summary>
            /// <param name="name">XBRLName</param>
            /// <param name="xmlWriter">XmlWriter</param>
            /// <param name="year">Berichtsjahr</param>
            /// <param name="onlyGaap">Nur Gaap</param>
            /// <returns>Kein Prüfung erfolgen <i>true</i>, sonst <i>false</i>.</returns>
            public override bool SpecialXmlHandling(XBRLName name, XmlTextWriter xmlWriter, int year, bool onlyGaap)
            {
                // Only items of the capital-account-development section of partnerships are taken
                // over here; for every other section the method returns false and writes nothing.
                if (name.SectionType == XBRLSections.KapitalkontenentwicklungPersonenhandelsgesellschaften)
                {
                    // Pflichtfelder
                    if (year >= 2015)
                    {
                        // Besonderheit KKE-Mussfelder => Alle KKE-Mussfelder und zugehörige Oberpositionen MÜSSEN mit "nil='true'" berichtet werden. Für andere Felder gilt selbstverständlich die Null-Regelung: "Wenn der Wert Null ist, dann das Feld aussparen!".

                        // erzwungene
                        StringBuilder sb = new StringBuilder();

                        // The block is built as plain text in a StringBuilder and written in one
                        // go at the end; the leading XML comment marks it in the output file.
                        sb.AppendLine("<!-- Alle KKE-Mussfelder und zugehörige Oberpositionen mit \"nil='true'\" berichtet. -->");
                        // Every element with a contextRef gets the same value from
                        // GetXmlContextRef for an instant period, so the whole block refers to one
                        // reporting-date context.
                        sb.AppendLine("<de-gaap-ci:kke xsi:nil=\"true\" contextRef=\"" + GetXmlContextRef(XBRLPeriodTypes.Instant, false) + "\"/>");
                        // Container elements such as kke.limitedPartners are written as open and
                        // close tags without xsi:nil or contextRef; only their child elements are
                        // nil.
                        sb.AppendLine("<de-gaap-ci:kke.limitedPartners>");
                        sb.AppendLine("\t<de-gaap-ci:kke.limitedPartners.name xsi:nil=\"true\" contextRef=\"" + GetXmlContextRef(XBRLPeriodTypes.Instant, false) + "\"/>");
                        sb.AppendLine("\t<de-gaap-ci:kke.limitedPartners.name.group xsi:nil=\"true\" contextRef=\"" + GetXmlContextRef(XBRLPeriodTypes.Instant, false) + "\"/>");
                        sb.AppendLine("\t<de-gaap-ci:kke.limitedPartners.name.number xsi:nil=\"true\" contextRef=\"" + GetXmlContextRef(XBRLPeriodTypes.Instant, false) + "\"/>");
                        // Amount elements carry unitRef="EUR" as well as contextRef, while name,
                        // group and number elements carry contextRef only.
                        sb.AppendLine("\t<de-gaap-ci:kke.limitedPartners.sumEquityAccounts xsi:nil=\"true\" contextRef=\"" + GetXmlContextRef(XBRLPeriodTypes.Instant, false) + "\" unitRef=\"EUR\"/>");
                        sb.AppendLine("\t<de-gaap-ci:kke.limitedPartners.sumEquityAccounts.kinds>");
                        // The kinds.name element is written with xsi:nil but no contextRef or
                        // unitRef.
                        sb.AppendLine("\t\t<de-gaap-ci:kke.limitedPartners.sumEquityAccounts.kinds.name xsi:nil=\"true\"/>");
                        sb.AppendLine("\t\t<de-gaap-ci:kke.limitedPartners.sumEquityAccounts.kinds.sumYearEnd xsi:nil=\"true\" contextRef=\"" + GetXmlContextRef(XBRLPeriodTypes.Instant, false) + "\" unitRef=\"EUR\"/>");
                        sb.AppendLine("\t\t<de-gaap-ci:kke.limitedPartners.sumEquityAccounts.kinds.sumYearEnd.begin xsi:nil=\"true\" contextRef=\"" + GetXmlContextRef(XBRLPeriodTypes.Instant, false) + "\" unitRef=\"EUR\"/>");
                        // The sumYearEnd breakdown (begin, deposits, withdrawals, capAdjust6bRes,
                        // icomeShare, Capitalmovements, CapitaladjustmentOther) is written as
                        // listed; element names such as icomeShare must match the taxonomy
                        // spelling exactly.
                        sb.AppendLine("\t\t<de-gaap-ci:kke.limitedPartners.sumEquityAccounts.kinds.sumYearEnd.deposits xsi:nil=\"true\" contextRef=\"" + GetXmlContextRef(XBRLPeriodTypes.Instant, false) + "\" unitRef=\"EUR\"/>");
                        sb.AppendLine("\t\t<de-gaap-ci:kke.limitedPartners.sumEquityAccounts.kinds.sumYearEnd.withdrawals xsi:nil=\"true\" contextRef=\"" + GetXmlContextRef(XBRLPeriodTypes.Instant, false) + "\" unitRef=\"EUR\"/>");
                        sb.AppendLine("\t\t<de-gaap-ci:kke.limitedPartners.sumEquityAccounts.kinds.sumYearEnd.capAdjust6bRes xsi:nil=\"true\" contextRef=\"" + GetXmlContextRef(XBRLPeriodTypes.Instant, false) + "\" unitRef=\"EUR\"/>");
                        sb.AppendLine("\t\t<de-gaap-ci:kke.limitedPartners.sumEquityAccounts.kinds.sumYearEnd.icomeShare xsi:nil=\"true\" contextRef=\"" + GetXmlContextRef(XBRLPeriodTypes.Instant, false) + "\" unitRef=\"EUR\"/>");
                        sb.AppendLine("\t\t<de-gaap-ci:kke.limitedPartners.sumEquityAccounts.kinds.sumYearEnd.Capitalmovements xsi:nil=\"true\" contextRef=\"" + GetXmlContextRef(XBRLPeriodTypes.Instant, false) + "\" unitRef=\"EUR\"/>");
                        sb.AppendLine("\t\t<de-gaap-ci:kke.limitedPartners.sumEquityAccounts.kinds.sumYearEnd.CapitaladjustmentOther xsi:nil=\"true\" contextRef=\"" + GetXmlContextRef(XBRLPeriodTypes.Instant, false) + "\" unitRef=\"EUR\"/>");
                        sb.AppendLine("\t</de-gaap-ci:kke.limitedPartners.sumEquityAccounts.kinds>");
                        // Closing tags must stay paired with the opening ones above, because
                        // WriteRaw passes the text on unchecked.
                        sb.AppendLine("</de-gaap-ci:kke.limitedPartners>");
                        // The name.key element sits after the closing limitedPartners tag, at the
                        // same level as the container rather than inside it.
                        sb.AppendLine("<de-gaap-ci:kke.limitedPartners.name.key xsi:nil=\"true\" contextRef=\"" + GetXmlContextRef(XBRLPeriodTypes.Instant, false) + "\"/>");
                        // The unlimitedPartners part repeats the limitedPartners structure element
                        // by element, with only the partner-type segment of each name changed.
                        sb.AppendLine("<de-gaap-ci:kke.unlimitedPartners>");
                        sb.AppendLine("\t<de-gaap-ci:kke.unlimitedPartners.name xsi:nil=\"true\" contextRef=\"" + GetXmlContextRef(XBRLPeriodTypes.Instant, false) + "\"/>");
                        sb.AppendLine("\t<de-gaap-ci:kke.unlimitedPartners.name.group xsi:nil=\"true\" contextRef=\"" + GetXmlContextRef(XBRLPeriodTypes.Instant, false) + "\"/>");
                        sb.AppendLine("\t<de-gaap-ci:kke.unlimitedPartners.name.number xsi:nil=\"true\" contextRef=\"" + GetXmlContextRef(XBRLPeriodTypes.Instant, false) + "\"/>");
                        sb.AppendLine("\t<de-gaap-ci:kke.unlimitedPartners.sumEquityAccounts xsi:nil=\"true\" contextRef=\"" + GetXmlContextRef(XBRLPeriodTypes.Instant, false) + "\" unitRef=\"EUR\"/>");
                        sb.AppendLine("\t<de-gaap-ci:kke.unlimitedPartners.sumEquityAccounts.kinds>");
                        sb.AppendLine("\t\t<de-gaap-ci:kke.unlimitedPartners.sumEquityAccounts.kinds.name xsi:nil=\"true\"/>");
                        sb.AppendLine("\t\t<de-gaap-ci:kke.unlimitedPartners.sumEquityAccounts.kinds.sumYearEnd xsi:nil=\"true\" contextRef=\"" + GetXmlContextRef(XBRLPeriodTypes.Instant, false) + "\" unitRef=\"EUR\"/>");
                        sb.AppendLine("\t\t<de-gaap-ci:kke.unlimitedPartners.sumEquityAccounts.kinds.sumYearEnd.begin xsi:nil=\"true\" contextRef=\"" + GetXmlContextRef(XBRLPeriodTypes.Instant, false) + "\" unitRef=\"EUR\"/>");
                        sb.AppendLine("\t\t<de-gaap-ci:kke.unlimitedPartners.sumEquityAccounts.kinds.sumYearEnd.deposits xsi:nil=\"true\" contextRef=\"" + GetXmlContextRef(XBRLPeriodTypes.Instant, false) + "\" unitRef=\"EUR\"/>");
                        sb.AppendLine("\t\t<de-gaap-ci:kke.unlimitedPartners.sumEquityAccounts.kinds.sumYearEnd.withdrawals xsi:nil=\"true\" contextRef=\"" + GetXmlContextRef(XBRLPeriodTypes.Instant, false) + "\" unitRef=\"EUR\"/>");
                        sb.AppendLine("\t\t<de-gaap-ci:kke.unlimitedPartners.sumEquityAccounts.kinds.sumYearEnd.capAdjust6bRes xsi:nil=\"true\" contextRef=\"" + GetXmlContextRef(XBRLPeriodTypes.Instant, false) + "\" unitRef=\"EUR\"/>");
                        sb.AppendLine("\t\t<de-gaap-ci:kke.unlimitedPartners.sumEquityAccounts.kinds.sumYearEnd.icomeShare xsi:nil=\"true\" contextRef=\"" + GetXmlContextRef(XBRLPeriodTypes.Instant, false) + "\" unitRef=\"EUR\"/>");
                        sb.AppendLine("\t\t<de-gaap-ci:kke.unlimitedPartners.sumEquityAccounts.kinds.sumYearEnd.Capitalmovements xsi:nil=\"true\" contextRef=\"" + GetXmlContextRef(XBRLPeriodTypes.Instant, false) + "\" unitRef=\"EUR\"/>");
                        sb.AppendLine("\t\t<de-gaap-ci:kke.unlimitedPartners.sumEquityAccounts.kinds.sumYearEnd.CapitaladjustmentOther xsi:nil=\"true\" contextRef=\"" + GetXmlContextRef(XBRLPeriodTypes.Instant, false) + "\" unitRef=\"EUR\"/>");
                        sb.AppendLine("\t</de-gaap-ci:kke.unlimitedPartners.sumEquityAccounts.kinds>");
                        sb.AppendLine("</de-gaap-ci:kke.unlimitedPartners>");
                        // As on the limited side, name.key is written outside its container.
                        sb.AppendLine("<de-gaap-ci:kke.unlimitedPartners.name.key xsi:nil=\"true\" contextRef=\"" + GetXmlContextRef(XBRLPeriodTypes.Instant, false) + "\"/>");

                        // WriteRaw emits the text as is, without escaping or tracking by the
                        // writer, so the text must already be well-formed and the xsi and
                        // de-gaap-ci prefixes must be declared on an enclosing element.
                        xmlWriter.WriteRaw(sb.ToString());
                    }
                    // True is returned for this section in every year; for years before 2015
                    // nothing is written, yet the item is still reported to the caller as handled.
                    return true;
                }
                // False leaves the item to the caller's normal output path.
                return false;
            }
        }
    }
}
