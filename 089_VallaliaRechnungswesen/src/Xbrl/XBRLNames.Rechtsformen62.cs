/*
 * Builds the lookup tables that link legalStatus and formerStatus taxonomy elements to
 * Rechtsformen values. For current-status elements, it also links them to XBRLLegalForms category
 * flags. InitXBRLRechtformLegalForms probes each element code with TryGetXbrl. Every hit is
 * written with Add into xbrlRechtformLegalForms and into one of the two maps in
 * xbrlRechtsformenEnum: key false for legalStatus, key true for formerStatus. Codes that the
 * loaded names lack are passed over without error, so the tables hold only what that taxonomy
 * defines. A final pass inverts both xbrlRechtsformenEnum maps into xbrlRechtsformenString, which
 * turns an element name back into its Rechtsformen value.
 */
using Vallalia.BusinessObjects.Reports;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Schema;

#pragma warning disable CS0618 // Typ oder Element ist veraltet
namespace Vallalia.Rechnungswesen.Xbrl
{
    public abstract partial class XBRLNames : IEnumerable<XBRLName>
    {
        private partial class XBRLNames62 : XBRLNames
        {
            #region Private Methods

            /// <summary>
            /// Works only by side effects on four collections held by the instance:
            /// xbrlRechtformLegalForms, xbrlRechtsformenEnum[false], xbrlRechtsformenEnum[true] and
            /// xbrlRechtsformenString. All must exist before the call, and xbrlRechtsformenEnum
            /// must already hold both the true and the false entry, because the body indexes them
            /// directly. Nothing is cleared or checked first, so a second run would Add every found
            /// key again. The method is virtual, so a subclass can replace the whole table for
            /// another taxonomy.
            /// </summary>
            protected virtual void InitXBRLRechtformLegalForms()
            {
                // Each legal form follows the same two-step shape. The legalStatus element, if
                // found, writes a category and a current-status link. The formerStatus element, if
                // found, writes only a former-status link. Either element may be missing on its
                // own, and the other step still runs.
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.AG", out XBRLName xbrlName))
                {
                    // The key is xbrlName.NameOriginal as TryGetXbrl returns it, not the literal
                    // passed in. Any later lookup in this map must use that same returned name.
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal,
                            XBRLLegalForms.SolmeRex);
                    // Under key false, each Rechtsformen value gets at most one current-status
                    // element in this method. Checked over all the blocks below, no value is added
                    // twice under the same key.
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.Aktiengesellschaft, xbrlName);
                }
                // Former-status elements are only linked to their Rechtsformen value under the
                // true key. They never get a tax-category entry in xbrlRechtformLegalForms, so
                // only current-status names can be resolved to EU, SolmeRex or PG. If a taxonomy
                // version has only the former element of a form, the form is still linked under
                // true but has no category.
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.AG", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.Aktiengesellschaft, xbrlName);
                }
                // AGKG is linked to a partnership category, PG, not SolmeRex, although its code begins
                // like the AG element above.
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.AGKG", out xbrlName))
                {
                    // The lookup path holds the form code, while the category argument is a flag.
                    // Here the code AGKG gets PG, so its type is decided per element, not by any
                    // prefix of the code.
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal,
                            XBRLLegalForms.PG);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.AGKG, xbrlName);
                }
                // The xbrlName out variable is reused by every check. A failed TryGetXbrl leaves
                // its branch untouched, so an earlier hit is never written twice.
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.AGKG", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.AGKG, xbrlName);
                }
                // AGOHG here and GOHG next are both flagged PG alone, the same as AGKG above.
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.AGOHG", out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal, XBRLLegalForms.PG);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.AGOHG, xbrlName);
                }
                // Only the Rechtsformen link is written for a former element. If just this one
                // exists, AGOHG appears under true but gets no category.
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.AGOHG", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.AGOHG, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.GOHG", out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal, XBRLLegalForms.PG);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.GOHG, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.GOHG", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.GOHG, xbrlName);
                }
                // Public-law bodies such as this one get SolmeRex. The same holds for KOER, KOG, SJPR
                // and KAOER below.
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.AOER", out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal,
                            XBRLLegalForms.SolmeRex);
                    // The element code is written AOER, but the Rechtsformen member is spelled
                    // AÖR. The connection between the two exists only through these Add calls.
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.AÖR, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.AOER", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.AÖR, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.ASG", out xbrlName))
                {
                    // The categories are bit flags combined with |, so one element can belong to
                    // several at once. This one is EU | SolmeRex | PG, which makes a check for any one
                    // of the three categories succeed.
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal,
                            XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
                    // The current ASG element is linked to Rechtsformen.ASG even though it carries
                    // all three flags. Category and Rechtsformen value are independent of each
                    // other.
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.ASG, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.ASG", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.ASG, xbrlName);
                }
                // EG gets SolmeRex alone, so a test for EU or PG on this element fails.
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.EG", out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal,
                            XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.EG, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.EG", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.EG, xbrlName);
                }
                // The element code EV maps to the lowercase member eV. Matching by spelling would
                // miss it, so callers need the maps.
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.EV", out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal,
                            XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.eV, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.EV", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.eV, xbrlName);
                }
                // Rechtsformen.EU and XBRLLegalForms.EU share a spelling but belong to different
                // types. The first is the Rechtsformen key, the second is the category flag.
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.EU", out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal,
                            XBRLLegalForms.EU);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.EU, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.EU", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.EU, xbrlName);
                }
                // EUF, EUN, EUNasHGT and LFW form a run in which every current element is flagged
                // EU only.
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.EUF", out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal, XBRLLegalForms.EU);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.EUF, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.EUF", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.EUF, xbrlName);
                }
                // The plain EUN code is separate from the Other.EUN element further down. Each
                // maps to its own Rechtsformen value, Rechtsformen.EUN here and
                // Sonstige_Einzelunternehmen there.
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.EUN", out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal,
                            XBRLLegalForms.EU);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.EUN, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.EUN", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.EUN, xbrlName);
                }
                // EUNasHGT and the EUNotherThanHGT element later in the method are two distinct
                // codes. Both are flagged EU and linked to Rechtsformen members of the same names.
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.EUNasHGT", out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal,
                            XBRLLegalForms.EU);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.EUNasHGT, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.EUNasHGT", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.EUNasHGT, xbrlName);
                }
                // LFW closes the EU-only run. The next two codes switch back to SolmeRex.
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.LFW", out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal, XBRLLegalForms.EU);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.LFW, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.LFW", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.LFW, xbrlName);
                }
                // LANDWG and EWG below both get SolmeRex alone. EWI right after them is the PG
                // exception.
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.LANDWG", out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal,
                            XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.LANDWG, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.LANDWG", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.LANDWG, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.EWG", out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal,
                            XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.EWG, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.EWG", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.EWG, xbrlName);
                }
                // EWI maps to Rechtsformen.EWI and is flagged PG only.
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.EWI", out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal,
                            XBRLLegalForms.PG);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.EWI, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.EWI", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.EWI, xbrlName);
                }
                // GBR maps to the member GbR and is flagged PG, like KG and OHG further down.
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.GBR", out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal,
                            XBRLLegalForms.PG);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.GbR, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.GBR", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.GbR, xbrlName);
                }
                // GMBH and UG below are both SolmeRex only.
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.GMBH", out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal,
                            XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.GmbH, xbrlName);
                }
                // Example: with both GMBH elements present, this map holds one SolmeRex entry for
                // the current name. Under false and true, GmbH holds one element each. Once the
                // final loops run, xbrlRechtsformenString maps both names to GmbH.
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.GMBH", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.GmbH, xbrlName);
                }
                // GKG maps to GmbH_Co_KG and is flagged PG, not SolmeRex like the GMBH element above.
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.GKG", out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal, XBRLLegalForms.PG);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.GmbH_Co_KG, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.GKG", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.GmbH_Co_KG, xbrlName);
                }
                // Kept as the member is spelled, it maps HAJP to a SolmeRex-flagged value.
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.HAJP", out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal, XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.HörperschaftDesÖffentlichenRechtsMitEinrichtung, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.HAJP", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.HörperschaftDesÖffentlichenRechtsMitEinrichtung, xbrlName);
                }
                // KG is flagged PG alone, unlike KGAA right after it, which also carries SolmeRex.
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.KG", out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal,
                            XBRLLegalForms.PG);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.KG, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.KG", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.KG, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.KGAA", out xbrlName))
                {
                    // Two categories are combined here: SolmeRex | PG. The element counts as a
                    // corporation and also as a partnership, but not as a sole proprietorship.
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal,
                            XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.KGaA, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.KGAA", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.KGaA, xbrlName);
                }
                // KOG and KOER are different codes with different targets: KOG goes to KdöR, KOER
                // to KöR. Both carry SolmeRex.
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.KOG", out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal,
                            XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.KdöR, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.KOG", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.KdöR, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.KOER", out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal,
                            XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.KöR, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.KOER", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.KöR, xbrlName);
                }
                // NRV, OERREL, OERVERS and OEFSP form a run in which every current element is
                // flagged SolmeRex only.
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.NRV", out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal,
                            XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.NRV, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.NRV", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.NRV, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.OERREL", out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal,
                            XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.OERREL, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.OERREL", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.OERREL, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.OERVERS", out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal,
                            XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.OERVERS, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.OERVERS", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.OERVERS, xbrlName);
                }
                // OEFSP is the last of that SolmeRex run. OHG next returns to PG.
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.OEFSP", out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal,
                            XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.OEFSP, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.OEFSP", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.OEFSP, xbrlName);
                }
                // OHG gets PG, the same as GOHG and AGOHG earlier.
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.OHG", out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal,
                            XBRLLegalForms.PG);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.OHG, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.OHG", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.OHG, xbrlName);
                }
                // The element code VOER leads to TeilrechtsfähigerVerein. Code and member name
                // share no spelling, so only this mapping connects them.
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.VOER", out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal,
                            XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.TeilrechtsfähigerVerein, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.VOER", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.TeilrechtsfähigerVerein, xbrlName);
                }
                // RG maps to Rentengesellschaft with SolmeRex. Its code is distinct from the REIT
                // code that follows.
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.RG", out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal,
                            XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.Rentengesellschaft, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.RG", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.Rentengesellschaft, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.REIT", out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal,
                            XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.REIT, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.REIT", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.REIT, xbrlName);
                }
                // Here PG is the element code in the lookup path, not only the flag. The element
                // maps to Rechtsformen.PartG and is itself flagged PG.
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.PG", out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal, XBRLLegalForms.PG);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.PartG, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.PG", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.PartG, xbrlName);
                }
                // SCE and SE are both flagged SolmeRex alone. Each is linked to the Rechtsformen
                // member of the same name.
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.SCE", out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal,
                            XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.SCE, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.SCE", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.SCE, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.SE", out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal,
                            XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.SE, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.SE", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.SE, xbrlName);
                }
                // The Other.* codes carry an extra path segment. This one is kept apart from the
                // plain EUN element and is linked to Sonstige_Einzelunternehmen with EU.
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.Other.EUN", out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal,
                           XBRLLegalForms.EU);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.Sonstige_Einzelunternehmen, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.Other.EUN", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.Sonstige_Einzelunternehmen, xbrlName);
                }
                // Other.KOER is separate from the plain KOER element. It maps to
                // Sonstige_KörperschaftÖR, not KöR, and carries SolmeRex.
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.Other.KOER", out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal, XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.Sonstige_KörperschaftÖR, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.Other.KOER", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.Sonstige_KörperschaftÖR, xbrlName);
                }
                // Other.MUN maps to Sonstige_PersonenGesellschaft with PG. soPG below is another
                // PG element with a Rechtsformen value of its own.
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.Other.MUN", out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal, XBRLLegalForms.PG);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.Sonstige_PersonenGesellschaft, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.Other.MUN", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.Sonstige_PersonenGesellschaft, xbrlName);
                }
                // soPG and Other.MUN are two codes for two distinct Rechtsformen members, and both
                // are flagged PG only.
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.soPG", out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal, XBRLLegalForms.PG);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.sonstigeRechtsform_PG, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.soPG", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.sonstigeRechtsform_PG, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.SJPR", out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal, XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.SonstigeJPöffentlichenRechts, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.SJPR", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.SonstigeJPöffentlichenRechts, xbrlName);
                }
                // Plain Stiftung is SolmeRex, while FB, FB43 and SR further down use other category
                // sets.
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.ST", out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal, XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.Stiftung, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.ST", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.Stiftung, xbrlName);
                }
                // VVAG is flagged SolmeRex only and maps to the member VVaG, whose casing differs
                // from the code.
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.VVAG", out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal,
                            XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.VVaG, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.VVAG", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.VVaG, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.KAOER", out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal,
                            XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.KAOER, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.KAOER", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.KAOER, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.UG", out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal,
                            XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.UG, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.UG", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.UG, xbrlName);
                }
                // ZK gets SolmeRex alone, the last single-flag SolmeRex entry before the EU codes
                // that follow.
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.ZK", out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal,
                            XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.ZK, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.ZK", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.ZK, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.EUNotherThanHGT", out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal,
                            XBRLLegalForms.EU);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.EUNotherThanHGT, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.EUNotherThanHGT", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.EUNotherThanHGT, xbrlName);
                }
                // soSB is flagged EU only and links to Sonstige_SondermögenBzw_Betriebsvermögen.
                // This differs from the other so* code, soPG, which is PG.
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.soSB", out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal,
                            XBRLLegalForms.EU);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.Sonstige_SondermögenBzw_Betriebsvermögen, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.soSB", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.Sonstige_SondermögenBzw_Betriebsvermögen, xbrlName);
                }
                // GK is flagged SolmeRex only.
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.GK", out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal,
                            XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.Gemeinschaftskonto, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.GK", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.Gemeinschaftskonto, xbrlName);
                }
                // KREDITG is flagged SolmeRex only, the same as GK just above it.
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.KREDITG", out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal,
                            XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.KREDITG, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.KREDITG", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.KREDITG, xbrlName);
                }
                // Both family foundation elements, FB here and FB43 below, are flagged EU only,
                // unlike the plain Stiftung element, which is SolmeRex.
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.FB", out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal,
                            XBRLLegalForms.EU);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.FB, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.FB", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.FB, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.FB43", out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal,
                            XBRLLegalForms.EU);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.Familienstiftung43, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.FB43", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.Familienstiftung43, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.G43", out xbrlName))
                {
                    // EU | PG without SolmeRex. A test for SolmeRex on this element fails even though the
                    // other two succeed.
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal,
                            XBRLLegalForms.EU | XBRLLegalForms.PG);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.Gemeinschaft43, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.G43", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.Gemeinschaft43, xbrlName);
                }
                // From BNVA through SR, every current element carries all three flags, EU |
                // SolmeRex | PG. Any single-category test on these elements therefore succeeds.
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.BNVA", out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal,
                            XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.BNVA, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.BNVA", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.BNVA, xbrlName);
                }
                // PA maps to the member PublicPartnership. The short code and the member name are
                // linked only here.
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.PA", out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal,
                            XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.PublicPartnership, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.PA", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.PublicPartnership, xbrlName);
                }
                // SG leads to SGLandwirtschaftliche__Alterskasse. The double underscore is part of
                // the member name as declared.
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.SG", out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal,
                            XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.SGLandwirtschaftliche__Alterskasse, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.SG", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.SGLandwirtschaftliche__Alterskasse, xbrlName);
                }
                // LTD is flagged with all three categories, not with SolmeRex alone like GMBH.
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.LTD", out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal,
                            XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.Limited, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.LTD", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.Limited, xbrlName);
                }
                // RHRA and RHRB are a pair that differ only in the final letter. They map to the
                // members ending AbtA and AbtB, both with all three flags.
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.RHRA", out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal,
                            XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.RelevanteHandelsstätteAbtA, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.RHRA", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.RelevanteHandelsstätteAbtA, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.RHRB", out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal,
                            XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.RelevanteHandelsstätteAbtB, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.RHRB", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.RelevanteHandelsstätteAbtB, xbrlName);
                }
                // RAG and RAP form another pair with all three flags. They map to the
                // Genossenschaften and Partnerschaftsregister members.
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.RAG", out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal,
                            XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.RelevanteHandelsRegistereinheitAbtGenossenschaften, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.RAG", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.RelevanteHandelsRegistereinheitAbtGenossenschaften, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.RAP", out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal,
                            XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.RelevanteHandelsregistereinheitAbtPartnerschaftsregister, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.RAP", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.RelevanteHandelsregistereinheitAbtPartnerschaftsregister, xbrlName);
                }
                // SR is the last literal code. It maps to StiftungRras with all three flags, while
                // plain ST earlier is SolmeRex alone.
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.SR", out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal,
                            XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
                    xbrlRechtsformenEnum[/*bisher*/ false].Add(Rechtsformen.StiftungRras, xbrlName);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.SR", out xbrlName))
                {
                    xbrlRechtsformenEnum[/*bisher*/ true].Add(Rechtsformen.StiftungRras, xbrlName);
                }
                // rfMitunternehmerLegalStatus is a field, not a literal, and gets categories only.
                // It is never added to either xbrlRechtsformenEnum map and has no former-status
                // check. Its name is therefore absent from xbrlRechtsformenString, so a reverse
                // lookup of it finds no Rechtsformen value.
                if (TryGetXbrl(rfMitunternehmerLegalStatus, out xbrlName))
                {
                    xbrlRechtformLegalForms.Add(xbrlName.NameOriginal,
                            XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
                }

                // Runs only after every Add above, so the reverse map reflects the complete
                // former-status table. The loop reads xbrlRechtsformenEnum and writes only
                // xbrlRechtsformenString, so the collection being enumerated is never changed
                // during the loop.
                foreach (Rechtsformen e in xbrlRechtsformenEnum[true].Keys)
                {
                    // Each former element name becomes a key whose value is its Rechtsformen. For
                    // example, the formerStatus.AG name leads to Aktiengesellschaft. A form whose
                    // former element is missing adds nothing here.
                    xbrlRechtsformenString.Add(xbrlRechtsformenEnum[true][e].NameOriginal, e);
                }
                // The current-status names are added here and become reverse keys next to the
                // former-status names. Both elements of one legal form map to the same
                // Rechtsformen value, for example the current and former AG names both lead back
                // to Rechtsformen.Aktiengesellschaft.
                foreach (Rechtsformen e in xbrlRechtsformenEnum[false].Keys)
                {
                    // Reading xbrlRechtsformenEnum[false][e] inside a loop over the same map's
                    // Keys is only a read, so enumeration stays valid. The
                    // rfMitunternehmerLegalStatus element is absent from this map and is never
                    // added.
                    xbrlRechtsformenString.Add(xbrlRechtsformenEnum[false][e].NameOriginal, e);
                }
            }
            #endregion
        }
    }
}
