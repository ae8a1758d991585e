/*
 * Holds the internal key strings of the XBRL name catalogue and the lookups that turn application
 * enums into catalogue entries: legal form, register type, income statement format, size class,
 * shareholder form and tax-number kind. Most lookups go through GetXbrlKeyGcd and pass on a null
 * result when the loaded catalogue has no entry for a key, so callers must expect null rather than
 * an exception. XbrlNameAllowedInLegal and NotAllowedLegalKeys check the same two legal-form
 * conditions, one as a yes/no test for a single name and the other as a list of names. The nested
 * XBRLNames51 builds its lookup dictionaries in its constructor while IsInitializing is true, and
 * enumerating the catalogue walks the items collection.
 */
using DrariRia;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Vallalia.Rechnungswesen.Xbrl
{
    public abstract partial class XBRLNames : IEnumerable<XBRLName>
    {
        /// <summary>
        /// The internal keys all start with the vallalia.intern prefix, so they differ from
        /// taxonomy names such as is.netIncome used below. Only the first two rebooking keys are
        /// public; the other two are internal.
        /// </summary>
        public static readonly string KeyVallaliaInternRebookingBilanz = "vallalia.intern.bs.rebook";
        public static readonly string KeyVallaliaInternRebookingGuV = "vallalia.intern.is.rebook";
        internal static readonly string KeyVallaliaInternRebookingEUERbetrieblich = "vallalia.intern.cbaE.rebook";
        internal static readonly string KeyVallaliaInternRebookingEUERsteuerlich = "vallalia.intern.cbaF.rebook";

        //Stammdaten
        public static readonly string KeyVallaliaInternNoEBilanz = "vallalia.intern.noEBilanz";

        //Angaben
        internal static readonly string KeyVallaliaInternAnlagenspiegelCalcType = "vallalia.intern.genInfo.anlagenspiegel.calctype";
        internal static readonly string KeyVallaliaInternAnlagenspiegelColumnViewType = "vallalia.intern.genInfo.anlagenspiegel.columnviewtype";
        internal static readonly string KeyVallaliaInternAnlagenspiegelColumnViewTypeManual = "vallalia.intern.genInfo.anlagenspiegel.columnviewtypemanual";
        internal static readonly string KeyVallaliaInternAnlagenspiegelRowViewType = "vallalia.intern.genInfo.anlagenspiegel.rowviewtype";
        internal static readonly string KeyVallaliaInternAnlagenspiegelValuesOtherMandant = "vallalia.intern.genInfo.anlagenspiegel.valuesOtherMandant";
        internal static readonly string KeyVallaliaInternDokumenterstellerVorname = "vallalia.intern.genInfo.doc.author.name.firstName";
        internal static readonly string KeyVallaliaInternDokumenterstellerNachname = "vallalia.intern.genInfo.doc.author.name.lastName";
        internal static readonly string KeyVallaliaInternDokumenterstellerLandIsoNum = "vallalia.intern.genInfo.doc.author.country.isoCodeNum";
        internal static readonly string KeyVallaliaInternUnternehmensbankverbindungBankSachbearbeiterAnrede = "vallalia.intern.genInfo.company.id.bankAcct.sb.title";
        internal static readonly string KeyVallaliaInternUnternehmensbankverbindungBankSachbearbeiterVorname = "vallalia.intern.genInfo.company.id.bankAcct.sb.firstName";
        internal static readonly string KeyVallaliaInternUnternehmensbankverbindungBankSachbearbeiterNachname = "vallalia.intern.genInfo.company.id.bankAcct.sb.lastName";
        internal static readonly string KeyVallaliaInternUnternehmensbankverbindungBankHausanschriftStrNr = "vallalia.intern.genInfo.company.id.bankAcct.hausanschrift.strHnr";
        internal static readonly string KeyVallaliaInternUnternehmensbankverbindungBankHausanschriftPLZ = "vallalia.intern.genInfo.company.id.bankAcct.hausanschrift.plz";
        internal static readonly string KeyVallaliaInternUnternehmensbankverbindungBankHausanschriftOrt = "vallalia.intern.genInfo.company.id.bankAcct.hausanschrift.ort";
        internal static readonly string KeyVallaliaInternFirmaKontaktadressePersonVorname = "vallalia.intern.genInfo.company.id.contactAddress.person.name.firstName";
        internal static readonly string KeyVallaliaInternFirmaKontaktadressePersonNachname = "vallalia.intern.genInfo.company.id.contactAddress.person.name.lastName";
        internal static readonly string KeyVallaliaInternFirmensitzLandIsoNum = "vallalia.intern.genInfo.company.id.location.country.isoCodeNum";

        internal static readonly string KeyVallaliaInternSaving = "vallalia.intern.save";

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsGuVJahresuberschussFehlbetrag(XBRLName xn)
        {
            // A null argument throws instead of returning false.
            if (xn == null) { throw new ArgumentNullException(nameof(xn)); }
            // This compares NameOriginal with both the standard and the FI net-income name, so
            // either one is recognised whatever category the caller works in.
            return xn.NameOriginal == "is.netIncome" || xn.NameOriginal == "isBanks.netIncome";
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public XBRLName GetGuVJahresuberschussFehlbetrag(XBRLCategoryTypes category)
        {
            XBRLName result;
            // Only XBRLCategoryTypes.FI selects isBanks.netIncome, and every other category
            // selects is.netIncome. If TryGetXbrl finds nothing, the method returns null.
            return TryGetXbrl(category == XBRLCategoryTypes.FI ? "isBanks.netIncome" : "is.netIncome", out result) ? result : null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public XBRLName GetBeginnStGew(XBRLCategoryTypes category)
        {
            XBRLName result;
            // This always looks up the fixed name "fpl" and returns the out value directly, so the
            // result of TryGetXbrl decides nothing here.
            TryGetXbrl("fpl", out result);
            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool XbrlNameAllowedInLegal(MandantRechtsform rechtsform, XBRLName name)
        {
            if (name == null) { throw new ArgumentNullException("key"); }
            // Each check below compares this key classification, so the name's own fields are not
            // read again.
            XbrlKeyGcd gcd = GetXbrlKeyGcd(name);
            // A null rechtsform or a null Rechtsform inside it gives the enum's default value,
            // which is then tested like any real legal form.
            Vallalia.RechtsformArten rechtsformArt = rechtsform?.Rechtsform?.Art ?? default(Vallalia.RechtsformArten);
            Vallalia.Rechtsformen rf = rechtsform?.Rechtsform?.RF ?? default(Vallalia.Rechtsformen);

            // Rule one: BilanzartSteuerlBeiPersGMituntern is allowed only for the form types
            // Kapitalgesellschaft or Genossenschaft, or for the concrete forms GmbH_Ltd, UG_GmbH
            // or AG_Plc. For example, an Einzelunternehmen whose RF is none of those three gets
            // false here.
            if (rechtsformArt != Vallalia.RechtsformArten.Kapitalgesellschaft && rechtsformArt != Vallalia.RechtsformArten.Genossenschaft
                && rf != Vallalia.Rechtsformen.GmbH_Ltd && rf != Vallalia.Rechtsformen.UG_GmbH && rf != Vallalia.Rechtsformen.AG_Plc
                && gcd == XbrlKeyGcd.BilanzartSteuerlBeiPersGMituntern
                )
            {
                return false;
            }
            else
            {
                // Rule two blocks only the tax ID key, and only for Einzelunternehmen. It is
                // reached only when rule one did not return.
                if (rechtsformArt == Vallalia.RechtsformArten.Einzelunternehmen && gcd == XbrlKeyGcd.UnternehmensinformationenSteuerlIdNr)
                {
                    return false;
                }
            }
            // Rule three covers the fourteen BerichtGehoertZu keys. Genossenschaft is missing from
            // this condition, so a cooperative that is not one of the three named forms is refused
            // these keys even though rule one allows it its key.
            if (rechtsformArt != Vallalia.RechtsformArten.Kapitalgesellschaft
                && rf != Vallalia.Rechtsformen.GmbH_Ltd && rf != Vallalia.Rechtsformen.UG_GmbH && rf != Vallalia.Rechtsformen.AG_Plc
                && (gcd == XbrlKeyGcd.BerichtGehoertZuNameGesamthand
                || gcd == XbrlKeyGcd.BerichtGehoertZuHandelsregisternummer
                || gcd == XbrlKeyGcd.BerichtGehoertUStIdNr
                || gcd == XbrlKeyGcd.BerichtGehoertZuSteuernummer
                || gcd == XbrlKeyGcd.BerichtGehoertZuSteuerlicheWIdNr
                || gcd == XbrlKeyGcd.BerichtGehoertZuBundesfinanzamtnummer
                || gcd == XbrlKeyGcd.BerichtGehoertZuBundesbankKonzernnummer
                || gcd == XbrlKeyGcd.BerichtGehoertZuBundesbankKreditnehmernummer
                || gcd == XbrlKeyGcd.BerichtGehoertZuIndividuelleKennnumer
                || gcd == XbrlKeyGcd.BerichtGehoertZuKennnumerEmpfaenger
                || gcd == XbrlKeyGcd.BerichtGehoertZuKennnumerSender
                || gcd == XbrlKeyGcd.BerichtGehoertZuAndereKennnummer
                || gcd == XbrlKeyGcd.BerichtGehoertZuErlZuAndereKennnummer
                || gcd == XbrlKeyGcd.BerichtGehoertZuAbschlussstichtagGesamthand)
            )
            {
                return false;
            }
            // A key that none of the three rules rejects is allowed, and this includes every key
            // outside the listed classifications.
            return true;
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual List<XBRLName> NotAllowedLegalKeys(MandantRechtsform rechtsform)
        {
            // The list is built from the same conditions as rule one and rule three of
            // XbrlNameAllowedInLegal, and both blocks may add entries for one legal form.
            List<XBRLName> result = new List<XBRLName>();
            Vallalia.RechtsformArten rechtsformArt = rechtsform?.Rechtsform?.Art ?? default(Vallalia.RechtsformArten);
            Vallalia.Rechtsformen rf = rechtsform?.Rechtsform?.RF ?? default(Vallalia.Rechtsformen);
            if (rechtsformArt != Vallalia.RechtsformArten.Kapitalgesellschaft && rechtsformArt != Vallalia.RechtsformArten.Genossenschaft
                && rf != Vallalia.Rechtsformen.GmbH_Ltd && rf != Vallalia.Rechtsformen.UG_GmbH && rf != Vallalia.Rechtsformen.AG_Plc)
            {
                // GetXbrlKeyGcd can return null when the catalogue has no entry for a
                // classification, which is the reason for the clean-up loop below.
                result.Add(GetXbrlKeyGcd(XbrlKeyGcd.BilanzartSteuerlBeiPersGMituntern));
            }
            if (rechtsformArt != Vallalia.RechtsformArten.Kapitalgesellschaft
                && rf != Vallalia.Rechtsformen.GmbH_Ltd && rf != Vallalia.Rechtsformen.UG_GmbH && rf != Vallalia.Rechtsformen.AG_Plc)
            {
                result.Add(GetXbrlKeyGcd(XbrlKeyGcd.BerichtGehoertZuNameGesamthand));
                result.Add(GetXbrlKeyGcd(XbrlKeyGcd.BerichtGehoertZuHandelsregisternummer));
                result.Add(GetXbrlKeyGcd(XbrlKeyGcd.BerichtGehoertUStIdNr));
                result.Add(GetXbrlKeyGcd(XbrlKeyGcd.BerichtGehoertZuSteuernummer));
                result.Add(GetXbrlKeyGcd(XbrlKeyGcd.BerichtGehoertZuSteuerlicheWIdNr));
                result.Add(GetXbrlKeyGcd(XbrlKeyGcd.BerichtGehoertZuBundesfinanzamtnummer));
                result.Add(GetXbrlKeyGcd(XbrlKeyGcd.BerichtGehoertZuBundesbankKonzernnummer));
                result.Add(GetXbrlKeyGcd(XbrlKeyGcd.BerichtGehoertZuBundesbankKreditnehmernummer));
                result.Add(GetXbrlKeyGcd(XbrlKeyGcd.BerichtGehoertZuIndividuelleKennnumer));
                result.Add(GetXbrlKeyGcd(XbrlKeyGcd.BerichtGehoertZuKennnumerEmpfaenger));
                result.Add(GetXbrlKeyGcd(XbrlKeyGcd.BerichtGehoertZuKennnumerSender));
                result.Add(GetXbrlKeyGcd(XbrlKeyGcd.BerichtGehoertZuAndereKennnummer));
                result.Add(GetXbrlKeyGcd(XbrlKeyGcd.BerichtGehoertZuErlZuAndereKennnummer));
                result.Add(GetXbrlKeyGcd(XbrlKeyGcd.BerichtGehoertZuAbschlussstichtagGesamthand));
            }
            // The loop runs backwards so that RemoveAt never shifts an index that has not been
            // checked yet. For example, with nulls at indices 3 and 4, index 4 is removed first
            // and index 3 still points at the right entry.
            for (int i = result.Count - 1; i >= 0; --i)
            {
                if (result[i] == null)
                {
                    result.RemoveAt(i);
                }
            }
            return result;
        }

        /// <summary>
        /// HRA and HRB both map to the single commercial-register key. Any Registerart without a
        /// case returns null.
        /// </summary>
        public virtual XBRLName KeyRegisterart(Vallalia.Registerart registerart)
        {
            switch (registerart)
            {
                // Both register types deliberately share this one key, so the later lookup cannot
                // tell HRA and HRB apart.
                case Vallalia.Registerart.HRA: case Vallalia.Registerart.HRB: return GetXbrlKeyGcd(XbrlKeyGcd.RegistereintragRegisterartHandelsregister);
                case Vallalia.Registerart.GenR: return GetXbrlKeyGcd(XbrlKeyGcd.RegistereintragRegisterartGenossenschaftsregister);
                case Vallalia.Registerart.VR: return GetXbrlKeyGcd(XbrlKeyGcd.RegistereintragRegisterartVereinsregister);
                case Vallalia.Registerart.PR: return GetXbrlKeyGcd(XbrlKeyGcd.RegistereintragRegisterartPartnerschaftsregister);
            }
            return null;
        }

        public virtual XBRLName KeyGuVFormat(RechtsformGewinnVerlustRechnung guvFormat)
        {
            // A format value without a case falls through to the null return below.
            switch (guvFormat)
            {
                case RechtsformGewinnVerlustRechnung.GKV: return GetXbrlKeyGcd(XbrlKeyGcd.GuVFormatGesamtkostenverfahren);
                case RechtsformGewinnVerlustRechnung.UKV: return GetXbrlKeyGcd(XbrlKeyGcd.GuVFormatUmsatzkostenverfahren);
                case RechtsformGewinnVerlustRechnung.Anderes: return GetXbrlKeyGcd(XbrlKeyGcd.GuVFormatAndere);
            }
            return null;
        }

        public virtual XBRLName KeyGroessenklasse(RechtsformGroessenklassen groessenklasse)
        {
            switch (groessenklasse)
            {
                case RechtsformGroessenklassen.Keine:
                    return GetXbrlKeyGcd(XbrlKeyGcd.UnternehmensinformationGroessenklasseKeine);
                case RechtsformGroessenklassen.Kleinst:
                    // If the catalogue has no separate Kleinst entry, the Kleine key is used
                    // instead. For example, a catalogue without
                    // UnternehmensinformationGroessenklasseKleinst reports a Kleinst company as
                    // Kleine.
                    XBRLName kleinst = GetXbrlKeyGcd(XbrlKeyGcd.UnternehmensinformationGroessenklasseKleinst);
                    return kleinst == null ? GetXbrlKeyGcd(XbrlKeyGcd.UnternehmensinformationGroessenklasseKleine) : kleinst;
                case RechtsformGroessenklassen.Klein:
                    return GetXbrlKeyGcd(XbrlKeyGcd.UnternehmensinformationGroessenklasseKleine);
                case RechtsformGroessenklassen.Mittel:
                    return GetXbrlKeyGcd(XbrlKeyGcd.UnternehmensinformationGroessenklasseMittel);
                case RechtsformGroessenklassen.Gross:
                    return GetXbrlKeyGcd(XbrlKeyGcd.UnternehmensinformationGroessenklasseGross);
            }
            return null;
        }

        public virtual XBRLName KeyGesellschafterRechtsform(GesellschafterRechtsform rechtsform, Vermoegensart vermoegensart)
        {
            switch (rechtsform)
            {
                case GesellschafterRechtsform.NatuerlichePerson:
                    // Only a natural person needs vermoegensart to choose between the private and
                    // the business key. The other two forms ignore it.
                    switch (vermoegensart)
                    {
                        case Vermoegensart.Privatvermoegen:
                            return GetXbrlKeyGcd(XbrlKeyGcd.GesellschafterRechtsformNatPrivat);
                        case Vermoegensart.Betriebsvermoegen:
                            return GetXbrlKeyGcd(XbrlKeyGcd.GesellschafterRechtsformNatBetrieb);
                    }
                    // A natural person with a Vermoegensart other than the two handled ones
                    // returns null, not the default for the outer switch.
                    return null;
                case GesellschafterRechtsform.Personengesellschaft:
                    return GetXbrlKeyGcd(XbrlKeyGcd.GesellschafterRechtsformPersonengesellschaft);
                case GesellschafterRechtsform.Koerperschaft:
                    return GetXbrlKeyGcd(XbrlKeyGcd.GesellschafterRechtsformKoerperschaft);
            }
            return null;
        }

        public virtual bool IsKeySteuernummer(XBRLName xn)
        {
            if (xn == null) { throw new ArgumentNullException(nameof(xn)); }
            // This overload throws away the Bundesfinanzamt key and only reports whether xn is a
            // tax-number key.
            return IsKeySteuernummer(xn, out _);
        }

        /// <summary>
        /// Four classifications count as tax numbers. Three of them return their matching
        /// Bundesfinanzamtnummer key in bf4Name, which is still null if the catalogue lacks that
        /// key. GesellschafterTaxnumber returns true with bf4Name null, so callers must check
        /// bf4Name for null even after a true result.
        /// </summary>
        public virtual bool IsKeySteuernummer(XBRLName xn, out XBRLName bf4Name)
        {
            if (xn == null) { throw new ArgumentNullException(nameof(xn)); }
            XbrlKeyGcd key = GetXbrlKeyGcd(xn);
            if (key == XbrlKeyGcd.BerichtGehoertZuSteuernummer)
            {
                bf4Name = GetXbrlKeyGcd(XbrlKeyGcd.BerichtGehoertZuBundesfinanzamtnummer);
                return true;
            }
            if (key == XbrlKeyGcd.UnternehmenskennummernSteuernummer)
            {
                bf4Name = GetXbrlKeyGcd(XbrlKeyGcd.UnternehmenskennummernBundesfinanzamtnummer);
                return true;
            }
            if (key == XbrlKeyGcd.UnternehmenskennummernMutterSteuernummer)
            {
                bf4Name = GetXbrlKeyGcd(XbrlKeyGcd.UnternehmenskennummernMutterBundesfinanzamtnummer);
                return true;
            }
            if (key == XbrlKeyGcd.GesellschafterTaxnumber)
            {
                bf4Name = null;
                return true;
            }
            bf4Name = null;
            return false;
        }

        public virtual IEnumerable<XBRLName> GetChoiceItems(XBRLName xn, XbrlPrograms program, Abschlussarten abschluss)
        {
            if (xn == null) { throw new ArgumentNullException(nameof(xn)); }
            // Only single-choice and multiple-choice elements are accepted, and any other data
            // type throws ArgumentException. Here the options are the element's Childs, and
            // program and abschluss do not change the result.
            if (xn.DataType != XBRLTypes.SingleChoice && xn.DataType != XBRLTypes.MultipleChoice)
            {
                throw new ArgumentException("Es wurde kein Auswahlelement angegeben.", nameof(xn));
            }
            return xn.Childs;
        }

        public List<XBRLName> GetInternRebookings(XBRLCategoryTypes category)
        {
            // The caller gets a new list, so adding to it or removing from it leaves
            // internRebookings unchanged. A category that is not known gives an empty list, never
            // null.
            return internRebookings.TryGetValue(category, out List<XBRLName> rebookings) ? new List<XBRLName>(rebookings) : new List<XBRLName>();
        }

        public XBRLName GetFirstSection(XBRLCategoryTypes category, XBRLSections section)
        {
            // The lookup goes first by category and then by section. A miss at either level
            // returns null.
            return firstSectionKeys.TryGetValue(category, out Dictionary<XBRLSections, XBRLName> dict) && dict.TryGetValue(section, out XBRLName result) ? result : null;
        }

        public XBRLName GetXbrlKeyInternSingle(XbrlKeyIntern key)
        {
            // A key missing from internSingleKeys returns null instead of throwing.
            return internSingleKeys.TryGetValue(key, out XBRLName result) ? result : null;
        }

        internal bool IsAggregationTarget(string nameOriginal)
        {
            // Membership is tested on the NameOriginal string, not on an XBRLName instance.
            return isAggregationTarget.Contains(nameOriginal);
        }

        private void ClearCache()
        {
            // Both cached-name collections are emptied together, so neither one keeps entries the
            // other has dropped.
            tryGetXbrlCachedNames.Clear();
            tryGetXbrlCachedNamesOriginal.Clear();
        }

        [Serializable]
        private partial class XBRLNames51 : XBRLNames
        {
            /// <summary>
            /// The fields come in pairs that map strings to enums and enums to names or strings, so
            /// each classification can be looked up in either direction. Because they are readonly,
            /// only the constructor can assign them.
            /// </summary>
            protected readonly Dictionary<string, XbrlKeyGcd> gcdKeysString;
            protected readonly Dictionary<XbrlKeyGcd, XBRLName> gcdKeysEnum;
            protected readonly Dictionary<string, XBRLBranchen> xbrlBranchenString;
            protected readonly Dictionary<XBRLBranchen, string> xbrlBranchenEnum;
            protected readonly Dictionary<string, XbrlKeyFiscal> fiscalKeysString;
            protected readonly Dictionary<XBRLCategoryTypes, Dictionary<XbrlKeyFiscal, XBRLName>> fiscalKeysEnum;
            protected readonly Dictionary<string, XBRLLegalForms> xbrlRechtformLegalForms;
            protected readonly Dictionary<string, XBRLKindOfFinancialInstitutions> xbrlKindOfFinancialInstitutions;
            protected readonly Dictionary<Rechtsformen, XBRLName> xbrlRechtsformenEnum;
            protected readonly Dictionary<string, Rechtsformen> xbrlRechtsformenString;

            internal XBRLNames51(string path, string fileName) : base(path, fileName)
            {
                // Every dictionary is created before the Init calls below, and those calls run
                // after this point.
                gcdKeysEnum = new Dictionary<XbrlKeyGcd, XBRLName>();
                gcdKeysString = new Dictionary<string, XbrlKeyGcd>();
                xbrlBranchenEnum = new Dictionary<XBRLBranchen, string>();
                xbrlBranchenString = new Dictionary<string, XBRLBranchen>();
                fiscalKeysString = new Dictionary<string, XbrlKeyFiscal>();
                fiscalKeysEnum = new Dictionary<XBRLCategoryTypes, Dictionary<XbrlKeyFiscal, XBRLName>>();
                xbrlRechtformLegalForms = new Dictionary<string, XBRLLegalForms>();
                xbrlKindOfFinancialInstitutions = new Dictionary<string, XBRLKindOfFinancialInstitutions>();
                xbrlRechtsformenEnum = new Dictionary<Rechtsformen, XBRLName>();
                xbrlRechtsformenString = new Dictionary<string, Rechtsformen>();
                // IsInitializing is set to true only around the Init sequence and is set back to
                // false once InitXbrlKeyFiscal has returned.
                IsInitializing = true;
                InitXbrlKeyGcd();
                InitXBRLBranchen();
                InitXBRLRechtformLegalForms();
                InitXBRLKindOfFinancialInstitutions();
                InitXbrlKeyFiscal();
                IsInitializing = false;
            }

            /// <summary>
            /// This version of the catalogue always reports version E507A (the version the factory creates it for).
            /// </summary>
            public override EBilanzVersionen Version
            {
                get
                {
                    return EBilanzVersionen.E507A;
                }
            }
        }

        #region IEnumerable<XBRLName>
        public IEnumerator<XBRLName> GetEnumerator()
        {
            // The generic and the non-generic enumerator both hand out the items enumerator, so
            // foreach and LINQ see the same sequence.
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }
        #endregion
    }
}
