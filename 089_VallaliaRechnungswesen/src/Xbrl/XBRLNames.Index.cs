/*
 * Builds internal XBRL names and finds taxonomy nodes by their text. Two iterator methods create
 * XBRLName entries for internal keys and register each one in internSingleKeys as it is yielded;
 * the second derives its entries from an anchor node, copying its category and section. The
 * protected TryGetXbrl does the lookups: it caches hits and misses per category in
 * tryGetXbrlCachedNames and tryGetXbrlCachedNamesOriginal, and it walks slash-separated paths node
 * by node through child lookups. FindXbrl, IndexOf and the fixed-name helpers for balance sheet,
 * income statement and other start nodes all resolve through it. Two further helpers cross-link
 * GAAP names with same-named names of other categories, and attach a node as an XML child to its
 * choice parent or to its nearest tuple ancestor.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;

namespace Vallalia.Rechnungswesen.Xbrl {
  /// <summary>
  /// Represents an abstract base class for managing collections of XBRL names.
  /// Provides functionality for organizing, retrieving, and managing categorized and
  /// hierarchical XBRL name collections.
  /// </summary>
  public abstract partial class XBRLNames: IEnumerable<Xbrl.XBRLName> {

    #region Creator-Methoden

    /// <summary>
    /// Yields five internal names for the asset schedule settings, all in category VallaliaIntern
    /// and section GCD, with balance Unknown and an empty schema key and name. Because this is an
    /// iterator, nothing runs until enumeration. Each name is built and added to internSingleKeys,
    /// keyed by its VallaliaIntern value, just before it is yielded. A partial enumeration
    /// therefore registers only the names it reached, and enumerating again repeats each Add with
    /// the same key.
    /// </summary>
    private System.Collections.Generic.IEnumerable<Xbrl.XBRLName> CreateKeyVallaliaInternAnlagenspiegel() {
      string nameOriginal;
      string nameGerman;
      // Never changed below, so every entry created here gets depth 0.
      int depth = 0;
      XBRLBalanceTypes balance = XBRLBalanceTypes.Unknown;
      string schemaKey = string.Empty;
      string schemaName = string.Empty;
      XbrlKeyIntern xbrlKeyIntern;
      XBRLTypes xbrlType;
      Xbrl.XBRLName xn;


      // First entry is the calculation setting, typed as a non-negative integer.
      nameOriginal = KeyVallaliaInternAnlagenspiegelCalcType;
      nameGerman = "Anlagenspiegel Berechnungsfestlegung (intern)";
      schemaKey = string.Empty;
      xbrlKeyIntern = XbrlKeyIntern.AnlagenspiegelCalcType;
      xbrlType = XBRLTypes.NonNegativeInteger;
      xn = new Xbrl.XBRLName(this, XBRLCategoryTypes.VallaliaIntern, XBRLSections.GCD, nameOriginal, nameGerman, depth, XBRLRequirements.None, true, XBRLNotPermittedForFlags.None, false, xbrlType, XBRLItemTypes.Item, nameOriginal, null, null, XBRLAggregationRules.None, XBRLPeriodTypes.None, balance, XBRLTypeOperatingResults.Neutral,
                             XBRLLegalForms.None, XBRLBranchen.Undefiniert, DateTime.MinValue, DateTime.MinValue, xbrlKeyIntern
                             , false
                             , XBRLKindOfFinancialInstitutions.None
                             , schemaKey, schemaName
                             , null
                             );
      // Registration happens before the yield, so a consumer that reads internSingleKeys while
      // handling this item already finds it there.
      internSingleKeys.Add(xn.VallaliaIntern, xn);
      yield return xn;


      nameOriginal = KeyVallaliaInternAnlagenspiegelColumnViewType;
      nameGerman = "Anlagenspiegel Spaltenansicht (intern)";
      schemaKey = string.Empty;
      xbrlKeyIntern = XbrlKeyIntern.AnlagenspiegelColumnViewType;
      xbrlType = XBRLTypes.NonNegativeInteger;
      xn = new Xbrl.XBRLName(this, XBRLCategoryTypes.VallaliaIntern, XBRLSections.GCD, nameOriginal, nameGerman, depth, XBRLRequirements.None, true, XBRLNotPermittedForFlags.None, false, xbrlType, XBRLItemTypes.Item, nameOriginal, null, null, XBRLAggregationRules.None, XBRLPeriodTypes.None, balance, XBRLTypeOperatingResults.Neutral,
                             XBRLLegalForms.None, XBRLBranchen.Undefiniert, DateTime.MinValue, DateTime.MinValue, xbrlKeyIntern
                             , false
                             , XBRLKindOfFinancialInstitutions.None
                             , schemaKey, schemaName
                             , null
                             );
      internSingleKeys.Add(xn.VallaliaIntern, xn);
      yield return xn;


      // This is the only one of the five entries typed MultipleChoice; the other four are
      // NonNegativeInteger.
      nameOriginal = KeyVallaliaInternAnlagenspiegelColumnViewTypeManual;
      nameGerman = "Anlagenspiegel Spaltenansicht manuell (intern)";
      schemaKey = string.Empty;
      xbrlKeyIntern = XbrlKeyIntern.AnlagenspiegelColumnViewTypeManual;
      xbrlType = XBRLTypes.MultipleChoice;
      xn = new Xbrl.XBRLName(this, XBRLCategoryTypes.VallaliaIntern, XBRLSections.GCD, nameOriginal, nameGerman, depth, XBRLRequirements.None, true, XBRLNotPermittedForFlags.None, false, xbrlType, XBRLItemTypes.Item, nameOriginal, null, null, XBRLAggregationRules.None, XBRLPeriodTypes.None, balance, XBRLTypeOperatingResults.Neutral,
                             XBRLLegalForms.None, XBRLBranchen.Undefiniert, DateTime.MinValue, DateTime.MinValue, xbrlKeyIntern
                             , false
                             , XBRLKindOfFinancialInstitutions.None
                             , schemaKey, schemaName
                             , null
                             );
      internSingleKeys.Add(xn.VallaliaIntern, xn);
      yield return xn;


      nameOriginal = KeyVallaliaInternAnlagenspiegelRowViewType;
      nameGerman = "Anlagenspiegel Zeilenansicht (intern)";
      schemaKey = string.Empty;
      xbrlKeyIntern = XbrlKeyIntern.AnlagenspiegelRowViewType;
      xbrlType = XBRLTypes.NonNegativeInteger;
      xn = new Xbrl.XBRLName(this, XBRLCategoryTypes.VallaliaIntern, XBRLSections.GCD, nameOriginal, nameGerman, depth, XBRLRequirements.None, true, XBRLNotPermittedForFlags.None, false, xbrlType, XBRLItemTypes.Item, nameOriginal, null, null, XBRLAggregationRules.None, XBRLPeriodTypes.None, balance, XBRLTypeOperatingResults.Neutral,
                             XBRLLegalForms.None, XBRLBranchen.Undefiniert, DateTime.MinValue, DateTime.MinValue, xbrlKeyIntern
                             , false
                             , XBRLKindOfFinancialInstitutions.None
                             , schemaKey, schemaName
                             , null
                             );
      internSingleKeys.Add(xn.VallaliaIntern, xn);
      yield return xn;


      // Last entry; once it has been yielded, the sequence ends.
      nameOriginal = KeyVallaliaInternAnlagenspiegelValuesOtherMandant;
      nameGerman = "Anlagenspiegel Werte von anderem Mandanten (intern)";
      schemaKey = string.Empty;
      xbrlKeyIntern = XbrlKeyIntern.AnlagenspiegelValuesOtherMandant;
      xbrlType = XBRLTypes.NonNegativeInteger;
      xn = new Xbrl.XBRLName(this, XBRLCategoryTypes.VallaliaIntern, XBRLSections.GCD, nameOriginal, nameGerman, depth, XBRLRequirements.None, true, XBRLNotPermittedForFlags.None, false, xbrlType, XBRLItemTypes.Item, nameOriginal, null, null, XBRLAggregationRules.None, XBRLPeriodTypes.None, balance, XBRLTypeOperatingResults.Neutral,
                             XBRLLegalForms.None, XBRLBranchen.Undefiniert, DateTime.MinValue, DateTime.MinValue, xbrlKeyIntern
                             , false
                             , XBRLKindOfFinancialInstitutions.None
                             , schemaKey, schemaName
                             , null
                             );
      internSingleKeys.Add(xn.VallaliaIntern, xn);
      yield return xn;
    }

    /// <summary>
    /// Yields extra internal names that belong next to a given taxonomy node, chosen by that node's
    /// NameOriginal. Every new name copies the anchor's CategoryType and SectionType and is typed
    /// String. The anchor must not be null, because its NameOriginal is read on the first MoveNext.
    /// Author name yields 2 names, author country isoCode 1, company bank account 6, contact person
    /// name 2, company location country isoCode 1, and any other anchor yields nothing. As in the
    /// other creator, each name is added to internSingleKeys just before it is yielded.
    /// </summary>
    private System.Collections.Generic.IEnumerable<Xbrl.XBRLName> CreateVallaliaInternGCdKeys(Xbrl.XBRLName xbrlInsertAfterCheck) {
      string nameOriginal, nameGerman;
      int depth;
      string schemaKey = string.Empty, schemaName = string.Empty;
      XbrlKeyIntern xbrlKeyIntern;
      XBRLBalanceTypes balance = XBRLBalanceTypes.Unknown;
      // Set once and never changed, so every name created in this method is a String item.
      XBRLTypes xbrlType = XBRLTypes.String;
      Xbrl.XBRLName xn;


      // These are children of the anchor: with the anchor at Ebene 3, the author's first and last
      // name both get depth 4.
      if (xbrlInsertAfterCheck.NameOriginal == "genInfo.doc.author.name") {
        depth = xbrlInsertAfterCheck.Ebene + 1;
        nameOriginal = KeyVallaliaInternDokumenterstellerVorname;
        nameGerman = "Vorname";
        schemaKey = string.Empty;
        xbrlKeyIntern = XbrlKeyIntern.DokumenterstellerVorname;
        xn = new Xbrl.XBRLName(this, xbrlInsertAfterCheck.CategoryType, xbrlInsertAfterCheck.SectionType, nameOriginal, nameGerman, depth, XBRLRequirements.None, true, XBRLNotPermittedForFlags.None, false, xbrlType, XBRLItemTypes.Item, nameOriginal, null, null, XBRLAggregationRules.None, XBRLPeriodTypes.None, balance, XBRLTypeOperatingResults.Neutral,
                               XBRLLegalForms.None, XBRLBranchen.Undefiniert, DateTime.MinValue, DateTime.MinValue, xbrlKeyIntern
                               , false
                               , XBRLKindOfFinancialInstitutions.None
                               , schemaKey, schemaName
                               , null
                               );
        internSingleKeys.Add(xn.VallaliaIntern, xn);
        yield return xn;


        depth = xbrlInsertAfterCheck.Ebene + 1;
        nameOriginal = KeyVallaliaInternDokumenterstellerNachname;
        nameGerman = "Nachname";
        schemaKey = string.Empty;
        xbrlKeyIntern = XbrlKeyIntern.DokumenterstellerNachname;
        xn = new Xbrl.XBRLName(this, xbrlInsertAfterCheck.CategoryType, xbrlInsertAfterCheck.SectionType, nameOriginal, nameGerman, depth, XBRLRequirements.None, true, XBRLNotPermittedForFlags.None, false, xbrlType, XBRLItemTypes.Item, nameOriginal, null, null, XBRLAggregationRules.None, XBRLPeriodTypes.None, balance, XBRLTypeOperatingResults.Neutral,
                               XBRLLegalForms.None, XBRLBranchen.Undefiniert, DateTime.MinValue, DateTime.MinValue, xbrlKeyIntern
                               , false
                               , XBRLKindOfFinancialInstitutions.None
                               , schemaKey, schemaName
                               , null
                               );
        internSingleKeys.Add(xn.VallaliaIntern, xn);
        yield return xn;


      } else if (xbrlInsertAfterCheck.NameOriginal == "genInfo.doc.author.country.isoCode") {
        // This entry sits on the anchor's own level, unlike the child entries: an isoCode node at
        // Ebene 3 gives this sibling depth 3.
        depth = xbrlInsertAfterCheck.Ebene;
        nameOriginal = KeyVallaliaInternDokumenterstellerLandIsoNum;
        nameGerman = "ISO Land numerisch";
        schemaKey = string.Empty;
        xbrlKeyIntern = XbrlKeyIntern.DokumenterstellerLandIsoNum;
        xn = new Xbrl.XBRLName(this, xbrlInsertAfterCheck.CategoryType, xbrlInsertAfterCheck.SectionType, nameOriginal, nameGerman, depth, XBRLRequirements.None, true, XBRLNotPermittedForFlags.None, false, xbrlType, XBRLItemTypes.Item, nameOriginal, null, null, XBRLAggregationRules.None, XBRLPeriodTypes.None, balance, XBRLTypeOperatingResults.Neutral,
                               XBRLLegalForms.None, XBRLBranchen.Undefiniert, DateTime.MinValue, DateTime.MinValue, xbrlKeyIntern
                               , false
                               , XBRLKindOfFinancialInstitutions.None
                               , schemaKey, schemaName
                               , null
                               );
        internSingleKeys.Add(xn.VallaliaIntern, xn);
        yield return xn;


      } else if (xbrlInsertAfterCheck.NameOriginal == "genInfo.company.id.bankAcct") {
        // Six children of the bank account node, all at anchor Ebene + 1: three parts of the
        // bank's address, then the salutation, first name and last name of the bank's clerk.
        depth = xbrlInsertAfterCheck.Ebene + 1;
        nameOriginal = KeyVallaliaInternUnternehmensbankverbindungBankHausanschriftStrNr;
        nameGerman = "Bankanschrift Straße + Hausnr.";
        schemaKey = string.Empty;
        xbrlKeyIntern = XbrlKeyIntern.UnternehmensbankverbindungBankHausanschriftStrNr;
        xn = new Xbrl.XBRLName(this, xbrlInsertAfterCheck.CategoryType, xbrlInsertAfterCheck.SectionType, nameOriginal, nameGerman, depth, XBRLRequirements.None, true, XBRLNotPermittedForFlags.None, false, xbrlType, XBRLItemTypes.Item, nameOriginal, null, null, XBRLAggregationRules.None, XBRLPeriodTypes.None, balance, XBRLTypeOperatingResults.Neutral,
                               XBRLLegalForms.None, XBRLBranchen.Undefiniert, DateTime.MinValue, DateTime.MinValue, xbrlKeyIntern
                               , false
                               , XBRLKindOfFinancialInstitutions.None
                               , schemaKey, schemaName
                               , null
                               );
        internSingleKeys.Add(xn.VallaliaIntern, xn);
        yield return xn;


        depth = xbrlInsertAfterCheck.Ebene + 1;
        nameOriginal = KeyVallaliaInternUnternehmensbankverbindungBankHausanschriftPLZ;
        nameGerman = "Bankanschrift Postleitzahl";
        schemaKey = string.Empty;
        xbrlKeyIntern = XbrlKeyIntern.UnternehmensbankverbindungBankHausanschriftPLZ;
        xn = new Xbrl.XBRLName(this, xbrlInsertAfterCheck.CategoryType, xbrlInsertAfterCheck.SectionType, nameOriginal, nameGerman, depth, XBRLRequirements.None, true, XBRLNotPermittedForFlags.None, false, xbrlType, XBRLItemTypes.Item, nameOriginal, null, null, XBRLAggregationRules.None, XBRLPeriodTypes.None, balance, XBRLTypeOperatingResults.Neutral,
                               XBRLLegalForms.None, XBRLBranchen.Undefiniert, DateTime.MinValue, DateTime.MinValue, xbrlKeyIntern
                               , false
                               , XBRLKindOfFinancialInstitutions.None
                               , schemaKey, schemaName
                               , null
                               );
        internSingleKeys.Add(xn.VallaliaIntern, xn);
        yield return xn;


        depth = xbrlInsertAfterCheck.Ebene + 1;
        nameOriginal = KeyVallaliaInternUnternehmensbankverbindungBankHausanschriftOrt;
        nameGerman = "Bankanschrift Ort";
        schemaKey = string.Empty;
        xbrlKeyIntern = XbrlKeyIntern.UnternehmensbankverbindungBankHausanschriftOrt;
        xn = new Xbrl.XBRLName(this, xbrlInsertAfterCheck.CategoryType, xbrlInsertAfterCheck.SectionType, nameOriginal, nameGerman, depth, XBRLRequirements.None, true, XBRLNotPermittedForFlags.None, false, xbrlType, XBRLItemTypes.Item, nameOriginal, null, null, XBRLAggregationRules.None, XBRLPeriodTypes.None, balance, XBRLTypeOperatingResults.Neutral,
                               XBRLLegalForms.None, XBRLBranchen.Undefiniert, DateTime.MinValue, DateTime.MinValue, xbrlKeyIntern
                               , false
                               , XBRLKindOfFinancialInstitutions.None
                               , schemaKey, schemaName
                               , null
                               );
        internSingleKeys.Add(xn.VallaliaIntern, xn);
        yield return xn;


        depth = xbrlInsertAfterCheck.Ebene + 1;
        nameOriginal = KeyVallaliaInternUnternehmensbankverbindungBankSachbearbeiterAnrede;
        nameGerman = "Anrede Bank Sachbearbeiter";
        schemaKey = string.Empty;
        xbrlKeyIntern = XbrlKeyIntern.UnternehmensbankverbindungBankSachbearbeiterAnrede;
        xn = new Xbrl.XBRLName(this, xbrlInsertAfterCheck.CategoryType, xbrlInsertAfterCheck.SectionType, nameOriginal, nameGerman, depth, XBRLRequirements.None, true, XBRLNotPermittedForFlags.None, false, xbrlType, XBRLItemTypes.Item, nameOriginal, null, null, XBRLAggregationRules.None, XBRLPeriodTypes.None, balance, XBRLTypeOperatingResults.Neutral,
                               XBRLLegalForms.None, XBRLBranchen.Undefiniert, DateTime.MinValue, DateTime.MinValue, xbrlKeyIntern
                               , false
                               , XBRLKindOfFinancialInstitutions.None
                               , schemaKey, schemaName
                               , null
                               );
        internSingleKeys.Add(xn.VallaliaIntern, xn);
        yield return xn;


        depth = xbrlInsertAfterCheck.Ebene + 1;
        nameOriginal = KeyVallaliaInternUnternehmensbankverbindungBankSachbearbeiterVorname;
        nameGerman = "Vorname Bank Sachbearbeiter";
        schemaKey = string.Empty;
        xbrlKeyIntern = XbrlKeyIntern.UnternehmensbankverbindungBankSachbearbeiterVorname;
        xn = new Xbrl.XBRLName(this, xbrlInsertAfterCheck.CategoryType, xbrlInsertAfterCheck.SectionType, nameOriginal, nameGerman, depth, XBRLRequirements.None, true, XBRLNotPermittedForFlags.None, false, xbrlType, XBRLItemTypes.Item, nameOriginal, null, null, XBRLAggregationRules.None, XBRLPeriodTypes.None, balance, XBRLTypeOperatingResults.Neutral,
                               XBRLLegalForms.None, XBRLBranchen.Undefiniert, DateTime.MinValue, DateTime.MinValue, xbrlKeyIntern
                               , false
                               , XBRLKindOfFinancialInstitutions.None
                               , schemaKey, schemaName
                               , null
                               );
        internSingleKeys.Add(xn.VallaliaIntern, xn);
        yield return xn;


        depth = xbrlInsertAfterCheck.Ebene + 1;
        nameOriginal = KeyVallaliaInternUnternehmensbankverbindungBankSachbearbeiterNachname;
        nameGerman = "Nachname Bank Sachbearbeiter";
        schemaKey = string.Empty;
        xbrlKeyIntern = XbrlKeyIntern.UnternehmensbankverbindungBankSachbearbeiterNachname;
        xn = new Xbrl.XBRLName(this, xbrlInsertAfterCheck.CategoryType, xbrlInsertAfterCheck.SectionType, nameOriginal, nameGerman, depth, XBRLRequirements.None, true, XBRLNotPermittedForFlags.None, false, xbrlType, XBRLItemTypes.Item, nameOriginal, null, null, XBRLAggregationRules.None, XBRLPeriodTypes.None, balance, XBRLTypeOperatingResults.Neutral,
                               XBRLLegalForms.None, XBRLBranchen.Undefiniert, DateTime.MinValue, DateTime.MinValue, xbrlKeyIntern
                               , false
                               , XBRLKindOfFinancialInstitutions.None
                               , schemaKey, schemaName
                               , null
                               );
        internSingleKeys.Add(xn.VallaliaIntern, xn);
        yield return xn;


      } else if (xbrlInsertAfterCheck.NameOriginal == "genInfo.company.id.contactAddress.person.name") {
        // Splits the contact person's name into first and last name, both one level below the
        // anchor.
        depth = xbrlInsertAfterCheck.Ebene + 1;
        nameOriginal = KeyVallaliaInternFirmaKontaktadressePersonVorname;
        nameGerman = "Vorname Kontaktperson";
        schemaKey = string.Empty;
        xbrlKeyIntern = XbrlKeyIntern.FirmaKontaktadressePersonVorname;
        xn = new Xbrl.XBRLName(this, xbrlInsertAfterCheck.CategoryType, xbrlInsertAfterCheck.SectionType, nameOriginal, nameGerman, depth, XBRLRequirements.None, true, XBRLNotPermittedForFlags.None, false, xbrlType, XBRLItemTypes.Item, nameOriginal, null, null, XBRLAggregationRules.None, XBRLPeriodTypes.None, balance, XBRLTypeOperatingResults.Neutral,
                               XBRLLegalForms.None, XBRLBranchen.Undefiniert, DateTime.MinValue, DateTime.MinValue, xbrlKeyIntern
                               , false
                               , XBRLKindOfFinancialInstitutions.None
                               , schemaKey, schemaName
                               , null
                               );
        internSingleKeys.Add(xn.VallaliaIntern, xn);
        yield return xn;


        depth = xbrlInsertAfterCheck.Ebene + 1;
        nameOriginal = KeyVallaliaInternFirmaKontaktadressePersonNachname;
        nameGerman = "Nachname Kontaktperson";
        schemaKey = string.Empty;
        xbrlKeyIntern = XbrlKeyIntern.FirmaKontaktadressePersonNachname;
        xn = new Xbrl.XBRLName(this, xbrlInsertAfterCheck.CategoryType, xbrlInsertAfterCheck.SectionType, nameOriginal, nameGerman, depth, XBRLRequirements.None, true, XBRLNotPermittedForFlags.None, false, xbrlType, XBRLItemTypes.Item, nameOriginal, null, null, XBRLAggregationRules.None, XBRLPeriodTypes.None, balance, XBRLTypeOperatingResults.Neutral,
                               XBRLLegalForms.None, XBRLBranchen.Undefiniert, DateTime.MinValue, DateTime.MinValue, xbrlKeyIntern
                               , false
                               , XBRLKindOfFinancialInstitutions.None
                               , schemaKey, schemaName
                               , null
                               );
        internSingleKeys.Add(xn.VallaliaIntern, xn);
        yield return xn;


      } else if (xbrlInsertAfterCheck.NameOriginal == "genInfo.company.id.location.country.isoCode") {
        // Company location counterpart of the author country case: a numeric ISO country entry at
        // the anchor's own depth.
        depth = xbrlInsertAfterCheck.Ebene;
        nameOriginal = KeyVallaliaInternFirmensitzLandIsoNum;
        nameGerman = "ISO Land numerisch";
        schemaKey = string.Empty;
        xbrlKeyIntern = XbrlKeyIntern.FirmensitzLandIsoNum;
        xn = new Xbrl.XBRLName(this, xbrlInsertAfterCheck.CategoryType, xbrlInsertAfterCheck.SectionType, nameOriginal, nameGerman, depth, XBRLRequirements.None, true, XBRLNotPermittedForFlags.None, false, xbrlType, XBRLItemTypes.Item, nameOriginal, null, null, XBRLAggregationRules.None, XBRLPeriodTypes.None, balance, XBRLTypeOperatingResults.Neutral,
                               XBRLLegalForms.None, XBRLBranchen.Undefiniert, DateTime.MinValue, DateTime.MinValue, xbrlKeyIntern
                               , false
                               , XBRLKindOfFinancialInstitutions.None
                               , schemaKey, schemaName
                               , null
                               );
        internSingleKeys.Add(xn.VallaliaIntern, xn);
        yield return xn;
      }
    }

    #endregion


    #region Hilfsmethoden

    /// <summary>
    /// Cross-links GAAP names with same-named names of other categories. Only a name whose
    /// CategoryType is GAAP is processed. querCatCheck supplies the names seen so far for each
    /// NameOriginal, and this method only reads it. Each candidate that is not GCD or GAAP, is not
    /// xn itself, and is not of xn's category gets linked in both directions through
    /// AddCategoryToo; FindXbrl later reads these links through CategoriesToo. Example: a GAAP name
    /// and an earlier EUER name with the same NameOriginal each get the other's category added.
    /// </summary>
    private void CheckQuerCategories(Xbrl.XBRLName xn, Dictionary<string, List<Xbrl.XBRLName>> querCatCheck) {
      if (xn == null) throw new ArgumentNullException(nameof(xn));

      if (xn.CategoryType != XBRLCategoryTypes.GAAP) return;
      List<Xbrl.XBRLName> lPrevious;
      // No list for this name means there is nothing to link; the empty list makes the loop below
      // do nothing, and it is not stored in querCatCheck.
      if (!querCatCheck.TryGetValue(xn.NameOriginal, out lPrevious)) {
        lPrevious = new List<Xbrl.XBRLName>();
      }
      foreach (Xbrl.XBRLName xnPrevious in lPrevious) {
        // [GCD], [GAAP], die aktuelle XBRLName nicht prüfen!!!
        if (xnPrevious.CategoryType == XBRLCategoryTypes.GCD || xnPrevious.CategoryType == XBRLCategoryTypes.GAAP) continue;
        if (ReferenceEquals(xnPrevious, xn)) continue;
        if (xnPrevious.CategoryType == xn.CategoryType) continue;
        // Linking happens only on an exact NameOriginal match, whatever list the candidate came
        // from.
        if (xnPrevious.NameOriginal == xn.NameOriginal) {
          xn.AddCategoryToo(xnPrevious.CategoryType);
          xnPrevious.AddCategoryToo(xn.CategoryType);
        }
      }
    }

    /// <summary>
    /// Attaches xn as an XML child to the node that holds it in the XML structure. A parent flagged
    /// IsChoice takes it directly. Otherwise the walk starts at the parent and climbs until it
    /// meets a Tuple, which receives xn. If xn has no parent, or no ancestor is a Tuple, nothing is
    /// attached. Example: an item below another item below a tuple is attached to the tuple,
    /// skipping the middle item.
    /// </summary>
    private void CheckXmlParent(Xbrl.XBRLName xn) {
      if (xn == null) throw new ArgumentNullException(nameof(xn));

      if (xn.Parent == null) return;
      if (xn.Parent.IsChoice) {
        xn.Parent.AddXmlChild(xn);
        return;
      }
      // The parent itself is tested first, so a Tuple parent receives xn directly.
      Xbrl.XBRLName xnCurrent = xn.Parent;
      while (xnCurrent != null) {
        if (xnCurrent.ItemType == XBRLItemTypes.Tuple) break;
        xnCurrent = xnCurrent.Parent;
      }
      if (xnCurrent != null) xnCurrent.AddXmlChild(xn);
    }

    #endregion


    #region Index generieren

    /// <summary>
    /// Versucht den Xbrl-Namen herauszusuchen.
    /// </summary>
    /// <param name="name"></param>
    /// <param name="result"></param>
    /// <returns></returns>
    public bool TryGetXbrl(string name, out XBRLName result) {
      // Searching without a category takes the fast path of the protected overload: the first item
      // in any category whose Name equals the text.
      return TryGetXbrl(name, XBRLCategoryTypes.Unknown, out result);
    }

    /// <summary>
    /// Versucht den Xbrl-Namen herauszusuchen. 
    /// Ein '/' stellt einen neuen Knoten dar.
    /// </summary>
    /// <param name="name">Name im Format z.b. "root/subnode/child"</param>
    /// <param name="category">Kategorie, in der gesucht wird.</param>
    /// <param name="result"></param>
    /// <returns></returns>
    protected virtual bool TryGetXbrl(string name, XBRLCategoryTypes category, out XBRLName result) {
      // A slash marks a path: "root/subnode/child" becomes three segments, and empty segments from
      // doubled or trailing slashes are dropped. The category argument is not used for paths,
      // because the array overload chooses categories itself.
      if (!string.IsNullOrEmpty(name) && name.Contains("/")) {
        return TryGetXbrl(name.Split(new string[] { "/" }, StringSplitOptions.RemoveEmptyEntries), out result);
      }
      // Null or empty text counts as a miss and leaves the caches untouched.
      if (string.IsNullOrEmpty(name)) {
        result = null;
      } else {
        // Each category gets its own pair of caches on first use, one keyed on Name and one on
        // NameOriginal.
        if (!tryGetXbrlCachedNames.ContainsKey(category)) {
          tryGetXbrlCachedNames.Add(category, new Dictionary<string, XBRLName>());
        }
        if (!tryGetXbrlCachedNamesOriginal.ContainsKey(category)) {
          tryGetXbrlCachedNamesOriginal.Add(category, new Dictionary<string, XBRLName>());
        }
        result = null;
        /* Schnellversion, wenn nur nach [GCD] gesucht wird! */
        if (category == XBRLCategoryTypes.Unknown) {
          // Misses are cached too. Find returns null when no item matches, and that null is
          // stored, so the same failed name is not searched again. The TryGetValue guard keeps Add
          // from ever seeing the same key twice.
          if (!tryGetXbrlCachedNames[category].TryGetValue(name, out result)) {
            // Matches Name rather than NameOriginal and ignores CategoryType, so the first match
            // in the order of items wins.
            result = items.Find(item => string.Equals(name, item.Name));
            tryGetXbrlCachedNames[category].Add(name, result);
          }
        } else {
          /* Ein Direkter Namenstreffer ist immer der beste! 
           * - laeuft über alle Zuordnungen, wenn neuer Cache aufgebaut werden muss */
          if (!name.Contains("_____") && !tryGetXbrlCachedNamesOriginal[category].TryGetValue(name, out result)) {
            // Restricted to the requested category and matched on NameOriginal.
            result = items.Find(item => item.CategoryType == category && string.Equals(name, item.NameOriginal));
            tryGetXbrlCachedNamesOriginal[category].Add(name, result);
          }
          /* Direkte Namenstreffer mit einem '_____' in der Mitte, sollen auch bei der Suche berücksichtigt werden
           * - laeuft über alle Zuordnungen (Dictionary-Schlüssel) */
          if (result == null) {
            // Second attempt within the category, matched on Name, with its own cache of hits and
            // misses.
            if (!tryGetXbrlCachedNames[category].TryGetValue(name, out result)) {
              result = items.Find(item => item.CategoryType == category && string.Equals(name, item.Name));
              tryGetXbrlCachedNames[category].Add(name, result);
            }
          }
        }
      }
      // Success means only that result is not null, whichever cache or search produced it.
      return result != null;
    }

    /// <summary>
    /// Resolves a split path. The first segment is found with the category-free Name lookup. Each
    /// later segment is treated as a NameOriginal child of the node found so far, through
    /// TryGetChildByNameOriginal, and the first segment that fails ends the walk. If that leaves no
    /// node, the walk is repeated once per category in enum order, skipping Unknown and GCD. In
    /// that repeat the first segment is searched by NameOriginal within the category.
    /// </summary>
    private bool TryGetXbrl(string[] nameOriginal, out XBRLName result) {
      if (nameOriginal == null) throw new ArgumentNullException("nameOriginal");

      result = null;
      for (int i = 0; i < nameOriginal.Length; i++) {
        // The result guards keep the two kinds of lookup apart: the top-level lookup runs only at
        // index 0, and child lookups run only once a node is in hand.
        if (i == 0 && result == null && !TryGetXbrl(nameOriginal[i], out result)
         || i > 0 && result != null && !result.TryGetChildByNameOriginal(nameOriginal[i], out result)) {
          break;
        }
      }
      // A node found by the category-free walk returns true without trying any category.
      if (result != null) return result != null;
      foreach (XBRLCategoryTypes category in Enum.GetValues(typeof(XBRLCategoryTypes))) {
        // Unknown was already tried by the walk above, and GCD is left out of the per-category
        // walk.
        if (category == XBRLCategoryTypes.Unknown || category == XBRLCategoryTypes.GCD) continue;
        for (int i = 0; i < nameOriginal.Length; i++) {
          if (i == 0 && result == null && !TryGetXbrl(nameOriginal[i], category, out result)
           || i > 0 && result != null && !result.TryGetChildByNameOriginal(nameOriginal[i], out result)) {
            break;
          }
        }
        // Stops at the first category that leaves a node; later categories are not tried.
        if (result != null) break;
      }
      if (result == null) return false;
      return result != null;
    }

    /// <summary>
    /// Versucht den Xbrl-Knoten herauszusuchen.
    /// </summary>
    /// <param name="name"></param>
    /// <param name="category"></param>
    /// <returns></returns>
    public XBRLName FindXbrl(string name, XBRLCategoryTypes category) {
      // A null or empty name finds nothing.
      if (string.IsNullOrEmpty(name)) return null;
      // Unknown is rejected outright, so callers must pass a real category.
      if (category == XBRLCategoryTypes.Unknown) return null; // Hier nicht die [GCD] suchen!!
      XBRLName xn;
      // The node is first found without a category, by Name across all categories; only after that
      // is its category checked.
      if (!TryGetXbrl(name, out xn)) {
        return null;
      }
      // A node that already belongs to the requested category is returned as it is.
      if (xn.CategoryType == category) {
        return xn;
      }
      List<XBRLName> l;
      // Otherwise the node must list the category in CategoriesToo, as set by CheckQuerCategories,
      // and itemsCat must hold a list for that category. The counterpart is the first entry in
      // that list with the same Path; if none matches, the result is null.
      if (xn.CategoriesToo.Contains(category) && itemsCat.TryGetValue(category, out l)) {
        foreach (Xbrl.XBRLName xnCat in l) {
          if (xnCat.Path == xn.Path) return xnCat;
        }
      }
      return null;
    }

    /// <summary>
    /// Gibt den Index der Xbrl zurück.
    /// </summary>
    /// <param name="xbrl"></param>
    /// <returns></returns>
    public int IndexOf(XBRLName xbrl) {
      // Rejects null before the list search.
      if (xbrl == null) throw new ArgumentNullException(nameof(xbrl));

      // Position of this exact node in items, the same order in which the lookups search.
      return items.IndexOf(xbrl);
    }
    /// <summary>
    /// Gibt den Index der Xbrl zurück.
    /// </summary>
    /// <param name="xbrlname"></param>
    /// <returns></returns>
    public int IndexOf(string xbrlname) {
      XBRLName xn;
      // Resolves the text with the category-free lookup first, so a path with slashes works here
      // too; a miss gives -1.
      if (!TryGetXbrl(xbrlname, out xn)) return -1;
      return items.IndexOf(xn);
    }

    /// <summary>
    /// Gibt den Metadaten-Schlüssel zum Lesen des Kontextes zurück.
    /// </summary>
    /// <param name="periodType"></param>
    /// <param name="isVorjahr"></param>
    /// <returns></returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public virtual string GetXmlContextRef(XBRLPeriodTypes periodType, bool isVorjahr) {
      // Builds the context reference from period type and year. Duration for the previous year
      // gives "D-PREVIOUS", and Instant for the current year gives "I-CURRENT". None and any other
      // value give an empty string.
      switch (periodType) {
        case XBRLPeriodTypes.Duration:
          return string.Concat("D-", isVorjahr ? "PREVIOUS" : "CURRENT");
        case XBRLPeriodTypes.Instant:
          return string.Concat("I-", isVorjahr ? "PREVIOUS" : "CURRENT");
        case XBRLPeriodTypes.None:
        default:
          return string.Empty;
      }
    }

    /// <summary>
    /// Gibt den XBRL-Knoten der Rechtsform zurück.
    /// </summary>
    /// <param name="rechtsform"></param>
    /// <param name="fuerFruehereRechtsform"></param>
    /// <returns></returns>
    public XBRLName GetXbrlRechtsform(DrariRia.Rechtsform rechtsform, bool fuerFruehereRechtsform) {
      // ReferenceEquals tests for a real null whatever == overload the type may have.
      if (ReferenceEquals(rechtsform, null)) throw new ArgumentNullException(nameof(rechtsform));

      // First route: map the enumeration value RF directly to a node.
      XBRLName xnRechtsform = GetXbrlRechtsform(rechtsform.RF, fuerFruehereRechtsform);
      if (xnRechtsform != null) return xnRechtsform;
      // Fallback: look up the stored XBRL key as a name. An empty key skips the lookup and keeps
      // the null from the first route.
      if (!string.IsNullOrEmpty(rechtsform.XbrlKey)) {
        TryGetXbrl(rechtsform.XbrlKey, out xnRechtsform);
      }
      if (xnRechtsform == null) return null; // Diese Rechtsform hat keine XBRL-Einordung!
      // A node found by key is not returned itself. It is converted back to the enumeration value
      // and mapped again, so both routes end in the enum-based lookup and fuerFruehereRechtsform
      // is applied the same way.
      Vallalia.Rechtsformen enumRf = GetXbrlRechtsform(xnRechtsform);
      return GetXbrlRechtsform(enumRf, fuerFruehereRechtsform);
    }

    /// <summary>
    /// Ermittelt die XbrlName aus den Schlüsselnamen für den XBRL.
    /// </summary>
    /// <param name="xnKto">Gibt "detailedInformation.accountBalances" zurück.</param>
    /// <param name="xnKtoPos">Gibt "detailedInformation.accountbalances.positionName" zurück.</param>
    /// <param name="xnKtoNr">Gibt "detailedInformation.accountbalances.accountNumber" zurück.</param>
    /// <param name="xnKtoDesc">Gibt "detailedInformation.accountbalances.accountDescription" zurück.</param>
    /// <param name="xnKtoSaldo">Gibt "detailedInformation.accountbalances.amount" zurück.</param>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public virtual void KeyKontensaldenPosition(
      out XBRLName xnKto,
      out XBRLName xnKtoPos,
      out XBRLName xnKtoNr,
      out XBRLName xnKtoDesc,
      out XBRLName xnKtoSaldo) {

      // Each lookup is independent and uses the category-free Name search. Any name that is not
      // found leaves its out parameter null; no exception is raised.
      TryGetXbrl("detailedInformation.accountBalances", out xnKto);
      TryGetXbrl("detailedInformation.accountbalances.positionName", out xnKtoPos);
      TryGetXbrl("detailedInformation.accountbalances.accountNumber", out xnKtoNr);
      TryGetXbrl("detailedInformation.accountbalances.accountDescription", out xnKtoDesc);
      TryGetXbrl("detailedInformation.accountbalances.amount", out xnKtoSaldo);
    }

    /// <summary>
    /// Ermittelt die XbrlName des Start-Knoten der Ueberleitungsrechnung.
    /// </summary>
    /// <returns></returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public XBRLName GetBeginnUeberleitungsrechnung(XBRLCategoryTypes category) {
      XBRLName xnUeberleitungsrechnung;
      // The category argument is not used: every category gets the same node, or null if "hbst" is
      // not found.
      if (!TryGetXbrl("hbst", out xnUeberleitungsrechnung)) return null;
      return xnUeberleitungsrechnung;
    }

    /// <summary>
    /// Gibt wahr zurück, wenn der Startknoten der Aktiva wiedergegeben wird. (In der EURO-Bilanzierung Start "BilanzAktiva",
    /// in der Bank-Bilanzierung dagegen "Aktiva").
    /// </summary>
    /// <param name="xn"></param>
    /// <returns></returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public bool IsBeginnAktiva(XBRLName xn) {
      if (xn == null) throw new ArgumentNullException(nameof(xn));

      // Both the standard and the bank start node count here, compared on NameOriginal; the
      // category is not checked.
      return xn.NameOriginal == "bs.ass" || xn.NameOriginal == "bsBanks.assHeader";
    }
    /// <summary>
    /// Gibt den Start der Aktiva des Bilanz-Zweiges zurück.
    /// </summary>
    /// <param name="category"></param>
    /// <returns></returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public XBRLName GetBeginnAktiva(XBRLCategoryTypes category) {
      XBRLName xnBas;
      // FI selects the bank balance sheet node, and every other category, Unknown included, gets
      // the standard node. The lookup itself ignores category and matches Name.
      if (!TryGetXbrl(category == XBRLCategoryTypes.FI ? "bsBanks.assHeader" : "bs.ass", out xnBas)) return null;
      return xnBas;
    }
    /// <summary>
    /// Gibt wahr zurück, wenn der Startknoten der Passiva wiedergegeben wird. (In der EURO-Bilanzierung Start "BilanzPassiva",
    /// in der Bank-Bilanzierung dagegen "Passiva).
    /// </summary>
    /// <param name="xn"></param>
    /// <returns></returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public bool IsBeginnPassiva(XBRLName xn) {
      if (xn == null) throw new ArgumentNullException(nameof(xn));

      // Passiva counterpart of IsBeginnAktiva: either start node qualifies, compared on
      // NameOriginal alone.
      return xn.NameOriginal == "bs.eqLiab" || xn.NameOriginal == "bsBanks.eqLiabHeader";
    }
    /// <summary>
    /// Gibt den Start der Passiva des Bilanz-Zweiges zurück.
    /// </summary>
    /// <param name="category"></param>
    /// <returns></returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public XBRLName GetBeginnPassiva(XBRLCategoryTypes category) {
      XBRLName xnBepas;
      // Same choice as GetBeginnAktiva: the bank node for FI, the standard node otherwise, and
      // null when it is not found.
      if (!TryGetXbrl(category == XBRLCategoryTypes.FI ? "bsBanks.eqLiabHeader" : "bs.eqLiab", out xnBepas)) return null;
      return xnBepas;
    }
    /// <summary>
    /// Gibt wahr zurück, wenn der Startknoten der die Bilanz (Aktiva oder Passiva) wiedergibt.
    /// (In der EURO-Bilanzierung Start "BilanzPassiva" + "BilanzAktiva", in der Bank-Bilanzierung dagegen "Bilanz").
    /// </summary>
    /// <param name="xn"></param>
    /// <returns></returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public bool IsBeginnBilanz(XBRLName xn) {
      if (xn == null) throw new ArgumentNullException(nameof(xn));

      // True for the root of either balance sheet variant, but not for its Aktiva or Passiva
      // nodes.
      return xn.NameOriginal == "bs" || xn.NameOriginal == "bsBanks";
    }
    /// <summary>
    /// Gibt wahr zurück, wenn der Startknoten die GuV wiedergibt.
    /// </summary>
    /// <param name="xn"></param>
    /// <returns></returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public bool IsBeginnGuv(XBRLName xn) {
      if (xn == null) throw new ArgumentNullException(nameof(xn));

      // Income statement root in either the standard or the bank variant.
      return xn.NameOriginal == "is" || xn.NameOriginal == "isBanks";
    }
    /// <summary>
    /// Gibt wahr zurück, wenn der Startknoten die Zusammenstellung der betrieblichen Erträge
    /// wiedergibt.
    /// </summary>
    /// <param name="xn"></param>
    /// <returns></returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public bool IsBeginnBetrieblichErtrag(XBRLName xn) {
      if (xn == null) throw new ArgumentNullException(nameof(xn));

      // Unlike the balance sheet checks, the EUER tests also require CategoryType EUER, so a node
      // with the same NameOriginal in another category gives false.
      return xn.CategoryType == XBRLCategoryTypes.EUER && xn.NameOriginal == "cbaE.operatingRevenue";
    }
    /// <summary>
    /// Gibt wahr zurück, wenn der Startknoten die Zusammenstellung der betrieblichen Aufwendungen
    /// wiedergibt.
    /// </summary>
    /// <param name="xn"></param>
    /// <returns></returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public bool IsBeginnBetrieblichAufwand(XBRLName xn) {
      if (xn == null) throw new ArgumentNullException(nameof(xn));

      // Same EUER rule as IsBeginnBetrieblichErtrag, applied to the operating expenses node.
      return xn.CategoryType == XBRLCategoryTypes.EUER && xn.NameOriginal == "cbaE.operatingExpenses";
    }
    /// <summary>
    /// Gibt wahr zurück, wenn der Startknoten die Zusammenstellung der 
    /// steuerlichen Kürzungen wiedergibt.
    /// </summary>
    /// <param name="xn"></param>
    /// <returns></returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public bool IsBeginnSteuerlichKuerzungen(XBRLName xn) {
      if (xn == null) throw new ArgumentNullException(nameof(xn));

      // Same EUER rule, applied to the deductions node.
      return xn.CategoryType == XBRLCategoryTypes.EUER && xn.NameOriginal == "cbaF.deductions";
    }
    /// <summary>
    /// Gibt wahr zurück, wenn der Startknoten die Zusammenstellung der 
    /// steuerlichen Zurechnungen wiedergibt.
    /// </summary>
    /// <param name="xn"></param>
    /// <returns></returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public bool IsBeginnSteuerlichZurechnungen(XBRLName xn) {
      if (xn == null) throw new ArgumentNullException(nameof(xn));

      // Same EUER rule, applied to the additions node.
      return xn.CategoryType == XBRLCategoryTypes.EUER && xn.NameOriginal == "cbaF.additions";
    }
    /// <summary>
    /// Gibt wahr zurück, wenn der Startknoten die Zusammenstellung der 
    /// ergänzenden Angaben wiedergibt.
    /// </summary>
    /// <param name="xn"></param>
    /// <returns></returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public bool IsBeginnErgaenzendeAngaben(XBRLName xn) {
      if (xn == null) throw new ArgumentNullException(nameof(xn));

      // Same EUER rule, applied to the supplementary information node.
      return xn.CategoryType == XBRLCategoryTypes.EUER && xn.NameOriginal == "cbaA";
    }
    /// <summary>
    /// Gibt wahr zurück, wenn der Startknoten nach der Kreditwürdigkeitsprüfung wiedergibt.
    /// </summary>
    /// <param name="xn"></param>
    /// <returns></returns>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public bool IsKreditwuerdigkeitspruefung(XBRLName xn) {
      if (xn == null) throw new ArgumentNullException(nameof(xn));

      // Matches on NameOriginal alone, in any category.
      return xn.NameOriginal == "AddInfoCreditScoring";
    }

    /// <summary>
    /// Gibt die Nodes in der Bilanz zurück, die zum Eigenkapitel gehören.
    /// </summary>
    /// <param name="category"></param>
    /// <param name="xnPassivaEigenkapital"></param>
    /// <param name="xnAktivaNichtDurchEigenkapitalGedeckt"></param>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public void GetBilanzEigenkapital(XBRLCategoryTypes category, out XBRLName xnPassivaEigenkapital, out XBRLName xnAktivaNichtDurchEigenkapitalGedeckt) {
      string nameOrignal1, nameOrignal2;
      // FI takes the bank names and every other category the standard ones. Both names then go
      // through the category-free lookup, and a missing node leaves its out parameter null.
      if (category == XBRLCategoryTypes.FI) {
        nameOrignal1 = "bsBanks.eqLiab.equity";
        nameOrignal2 = "bsBanks.ass.deficitNotCoveredByCapital";
      } else {
        nameOrignal1 = "bs.eqLiab.equity";
        nameOrignal2 = "bs.ass.deficitNotCoveredByCapital";
      }
      TryGetXbrl(nameOrignal1, out xnPassivaEigenkapital);
      TryGetXbrl(nameOrignal2, out xnAktivaNichtDurchEigenkapitalGedeckt);
    }
    #endregion
  }
}
