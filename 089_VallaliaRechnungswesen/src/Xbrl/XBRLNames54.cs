using System.Collections;
using System.Collections.Generic;


namespace Vallalia.Rechnungswesen.Xbrl
{
    public abstract partial class XBRLNames: System.Collections.Generic.IEnumerable<XBRLName> 
    {
        private partial class XBRLNames54 : XBRLNames
        {
   

            /// <summary>
            /// Hier werden die XBRLRechtform 'vollständig' genutzt, d.h. die Vergangenheit ist auch vorhanden
            /// Trotzdem drückt sich auf der obersten Ebene die Rechtsform zunächst aus
            /// </summary>
            protected virtual void InitXBRLRechtformLegalForms()
            {
                // The same out variable is reused for every lookup. Each TryGetXbrl call
                // overwrites it, so its value only means something inside the block whose test
                // just succeeded.
                XBRLName xn;
                // When the taxonomy has no element with this name, the block is skipped silently.
                // The legal form is then missing from all three lookups instead of raising an
                // error. That is how a taxonomy with fewer codes ends up with a smaller set of
                // legal forms.
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.AG", out xn)) // in current Year .. currrent legal form
                {
                    // Only the current-year (legalStatus) code gets a tax-group entry. The
                    // matching formerStatus code below is recorded in xbrlRechtsformenEnum[true]
                    // only. A lookup of a former-year name in xbrlRechtformLegalForms therefore
                    // finds nothing, and callers have to go through the Rechtsformen value to
                    // reach its group. The same split holds for every pair in this method.
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.SolmeRex);
                    // The bool key separates the two halves. false holds current-year codes and
                    // true holds former-year codes. Each half is keyed by Rechtsformen, so one
                    // enum value can appear only once per half. Mapping a second taxonomy code to
                    // the same Rechtsformen in the same half would make Add fail.
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.Aktiengesellschaft, xn);
                }
                // The former-year element is looked up separately from the current-year one.
                // Either can exist without the other, so a legal form may appear in only one half
                // of xbrlRechtsformenEnum.
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.AG", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.Aktiengesellschaft, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.AGKG", out xn)) // in current Year .. currrent legal form -> PersG
                {
                    // The trailing note on the lookup marks this as a partnership. The PG flag
                    // stores that as the only group, and the same holds for AGOHG and GOHG below.
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.PG);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.AGKG, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.AGKG", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.AGKG, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.AGOHG", out xn)) // in current Year .. currrent legal form -> PersG
                {
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.PG);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.AGOHG, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.AGOHG", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.AGOHG, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.GOHG", out xn)) // in current Year .. currrent legal form -> PersG
                {
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.PG);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.GOHG, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.GOHG", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.GOHG, xn);
                }



                // The blank lines above only separate the listing. Every block is independent, and
                // the order of the blocks affects nothing except which duplicate Add would fail
                // first.
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.AOER", out xn)) // in current Year .. currrent legal form
                {
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.AOeR, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.AOER", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.AOeR, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.ASG", out xn)) // in current Year .. currrent legal form
                {
                    // Several forms are put into more than one group by combining XBRLLegalForms
                    // values with |. For these, a test that compares the stored value for equality
                    // with a single group fails. Only a bit test, such as HasFlag or a mask, finds
                    // each group. Here the value carries EU, SolmeRex and PG at once.
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.ASG, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.ASG", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.ASG, xn);
                }

                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.EG", out xn)) // in current Year .. currrent legal form
                {
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.EG, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.EG", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.EG, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.EV", out xn)) // in current Year .. currrent legal form
                {
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.EV, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.EV", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.EV, xn);
                }
                // The EU-only entries here (EU, EUF, EUN, EUNasHGT, LFW) carry no SolmeRex or PG bit. A
                // SolmeRex or PG test on them is false.
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.EU", out xn)) // in current Year .. currrent legal form
                {
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.EU);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.EU, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.EU", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.EU, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.EUF", out xn)) // in current Year .. currrent legal form
                {
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.EU);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.EUF, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.EUF", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.EUF, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.EUN", out xn)) // in current Year .. currrent legal form
                {
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.EU);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.EUN, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.EUN", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.EUN, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.EUNasHGT", out xn)) // in current Year .. currrent legal form
                {
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.EU);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.EUNasHGT, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.EUNasHGT", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.EUNasHGT, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.LFW", out xn)) // in current Year .. currrent legal form
                {
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.EU);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.LFW, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.LFW", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.LFW, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.LANDWG", out xn)) // in current Year .. currrent legal form
                {
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.LANDWG, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.LANDWG", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.LANDWG, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.EWG", out xn)) // in current Year .. currrent legal form
                {
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.EWG, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.EWG", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.EWG, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.EWI", out xn)) // in current Year .. currrent legal form
                {
                    // The taxonomy code ends in EWI, while the enum value is Rechtsformen.EWI.
                    // The enum name therefore cannot be built from the code by string matching,
                    // and the mapping has to stay explicit here.
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.PG);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.EWI, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.EWI", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.EWI, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.GBR", out xn)) // in current Year .. currrent legal form
                {
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.PG);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.GbR, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.GBR", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.GbR, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.GMBH", out xn)) // in current Year .. currrent legal form
                {
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.GmbH, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.GMBH", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.GmbH, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.GKG", out xn)) // in current Year .. currrent legal form
                {
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.PG);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.GKG, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.GKG", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.GKG, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.HAJP", out xn)) // in current Year .. currrent legal form
                {
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.HaJP, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.HAJP", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.HaJP, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.KG", out xn)) // in current Year .. currrent legal form
                {
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.PG);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.KG, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.KG", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.KG, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.KGAA", out xn)) // in current Year .. currrent legal form
                {
                    // KGaA belongs to two groups at once, SolmeRex and PG. It is the only entry in this
                    // method with exactly this pair, so it passes both a SolmeRex and a PG bit test.
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.KGaA, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.KGAA", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.KGaA, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.KOG", out xn)) // in current Year .. currrent legal form
                {
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.KOG, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.KOG", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.KOG, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.KOER", out xn)) // in current Year .. currrent legal form
                {
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.KOeR, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.KOER", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.KOeR, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.NRV", out xn)) // in current Year .. currrent legal form
                {
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.NRV, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.NRV", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.NRV, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.OERREL", out xn)) // in current Year .. currrent legal form
                {
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.OERREL, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.OERREL", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.OERREL, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.OERVERS", out xn)) // in current Year .. currrent legal form
                {
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.OERVERS, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.OERVERS", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.OERVERS, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.OEFSP", out xn)) // in current Year .. currrent legal form
                {
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.OEFSP, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.OEFSP", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.OEFSP, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.MUKapG", out xn)) // in current Year .. currrent legal form
                {
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.MUKapG, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.MUKapG", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.MUKapG, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.MUnP", out xn)) // in current Year .. currrent legal form
                {
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.MUnP, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.MUnP", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.MUnP, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.MUPersG", out xn)) // in current Year .. currrent legal form
                {
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.MUPersG, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.MUPersG", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.MUPersG, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.OHG", out xn)) // in current Year .. currrent legal form
                {
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.PG);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.OHG, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.OHG", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.OHG, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.VOER", out xn)) // in current Year .. currrent legal form
                {
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.VOeR, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.VOER", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.VOeR, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.RG", out xn)) // in current Year .. currrent legal form
                {
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.RG, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.RG", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.RG, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.REIT", out xn)) // in current Year .. currrent legal form
                {
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.REIT, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.REIT", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.REIT, xn);
                }
                // The code PG maps to Rechtsformen.PG and to the group XBRLLegalForms.PG. These
                // are two different types that share a name. The first is the legal form and the
                // second is the tax group.
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.PG", out xn)) // in current Year .. currrent legal form
                {
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.PG);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.PG, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.PG", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.PG, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.SCE", out xn)) // in current Year .. currrent legal form
                {
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.SCE, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.SCE", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.SCE, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.SE", out xn)) // in current Year .. currrent legal form
                {
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.SE, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.SE", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.SE, xn);
                }
                // Codes under legalStatus.Other are separate taxonomy elements. This one maps to
                // Rechtsformen.OtherEUN, which is a different enum value from Rechtsformen.EUN
                // used for the plain EUN code above. The two therefore take separate slots in
                // every lookup.
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.Other.EUN", out xn)) // in current Year .. currrent legal form
                {
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.EU);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.OtherEUN, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.Other.EUN", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.OtherEUN, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.Other.KOER", out xn)) // in current Year .. currrent legal form
                {
                    // legalStatus.Other.KOER maps to Rechtsformen.KOER. That is a different enum
                    // member from Rechtsformen.KOeR, which the plain KOER code uses earlier. Both
                    // can coexist only because the two enum values are distinct keys in
                    // xbrlRechtsformenEnum.
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.KOER, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.Other.KOER", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.KOER, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.Other.MUN", out xn)) // in current Year .. currrent legal form
                {
                    // Other.MUN is grouped as PG only. The MU codes above (MUKapG, MUnP, MUPersG)
                    // carry all three groups, so the similar prefix says nothing about the group.
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.PG);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.MUN, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.Other.MUN", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.MUN, xn);
                }
                // soPG is grouped as PG. soSB further down is grouped as EU. The shared "so"
                // prefix does not imply a common group.
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.soPG", out xn)) // in current Year .. currrent legal form
                {
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.PG);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.soPG, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.soPG", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.soPG, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.SJPR", out xn)) // in current Year .. currrent legal form
                {
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.SJPR, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.SJPR", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.SJPR, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.ST", out xn)) // in current Year .. currrent legal form
                {
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.ST, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.ST", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.ST, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.VVAG", out xn)) // in current Year .. currrent legal form
                {
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.VVaG, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.VVAG", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.VVaG, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.KAOER", out xn)) // in current Year .. currrent legal form
                {
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.KAOER, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.KAOER", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.KAOER, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.UG", out xn)) // in current Year .. currrent legal form
                {
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.UG, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.UG", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.UG, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.ZK", out xn)) // in current Year .. currrent legal form
                {
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.ZK, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.ZK", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.ZK, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.EUNotherThanHGT", out xn)) // in current Year .. currrent legal form
                {
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.EU);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.EUNotherThanHGT, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.EUNotherThanHGT", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.EUNotherThanHGT, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.soSB", out xn)) // in current Year .. currrent legal form
                {
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.EU);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.soSB, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.soSB", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.soSB, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.GK", out xn)) // in current Year .. currrent legal form
                {
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.GK, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.GK", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.GK, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.KREDITG", out xn)) // in current Year .. currrent legal form
                {
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.SolmeRex);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.KREDITG, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.KREDITG", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.KREDITG, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.FB", out xn)) // in current Year .. currrent legal form
                {
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.EU);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.FB, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.FB", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.FB, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.FB43", out xn)) // in current Year .. currrent legal form
                {
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.EU);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.FB43, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.FB43", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.FB43, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.G43", out xn)) // in current Year .. currrent legal form
                {
                    // G43 combines EU and PG without SolmeRex. It is the only entry with that pair, so
                    // a SolmeRex bit test on it is false even though it is a mixed entry.
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.EU | XBRLLegalForms.PG);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.G43, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.G43", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.G43, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.BNVA", out xn)) // in current Year .. currrent legal form
                {
                    // This block and the ones that follow, down to SR, all carry EU, SolmeRex and PG
                    // together. That puts these forms into every group test at the same time.
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.BNVA, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.BNVA", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.BNVA, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.PA", out xn)) // in current Year .. currrent legal form
                {
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.PA, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.PA", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.PA, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.SG", out xn)) // in current Year .. currrent legal form
                {
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.SG, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.SG", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.SG, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.LTD", out xn)) // in current Year .. currrent legal form
                {
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.Limited, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.LTD", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.Limited, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.RHRA", out xn)) // in current Year .. currrent legal form
                {
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.RHRA, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.RHRA", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.RHRA, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.RHRB", out xn)) // in current Year .. currrent legal form
                {
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.RHRB, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.RHRB", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.RHRB, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.RAG", out xn)) // in current Year .. currrent legal form
                {
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.RAG, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.RAG", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.RAG, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.RAP", out xn)) // in current Year .. currrent legal form
                {
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.RAP, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.RAP", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.RAP, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.legalStatus.SR", out xn)) // in current Year .. currrent legal form
                {
                    xbrlRechtformLegalForms.Add(xn.NameOriginal, XBRLLegalForms.EU | XBRLLegalForms.SolmeRex | XBRLLegalForms.PG);
                    xbrlRechtsformenEnum[false].Add(Rechtsformen.SR, xn);
                }
                if (TryGetXbrl("genInfo.company.id.legalStatus.formerStatus.SR", out xn)) // in former Year .. currrent legal form
                {
                    xbrlRechtsformenEnum[true].Add(Rechtsformen.SR, xn);
                }



                // This merges both tables into one reverse lookup from the taxonomy name to
                // Rechtsformen. Both loops Add into the same collection, so a current-year name
                // must never equal a former-year name. Within each table, each name must also
                // belong to one legal form only. Keyed collections of this kind reject a duplicate
                // key on Add, and that would abort the whole initialisation. Former-year entries
                // go in first, then current-year ones.
                foreach (Rechtsformen rf in xbrlRechtsformenEnum[true].Keys)
                    xbrlRechtsformenString.Add(xbrlRechtsformenEnum[true][rf].NameOriginal, rf);
                // Current-year names are added after the former-year ones. Each current-year
                // NameOriginal is already a key in xbrlRechtformLegalForms, and these are the same
                // names. They must therefore also stay distinct from every former-year name added
                // by the loop above.
                foreach (Rechtsformen rf in xbrlRechtsformenEnum[false].Keys)
                    xbrlRechtsformenString.Add(xbrlRechtsformenEnum[false][rf].NameOriginal, rf);
            }

        }

    }

}
