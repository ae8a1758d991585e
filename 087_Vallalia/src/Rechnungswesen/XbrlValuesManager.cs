/*
 * Reads report header data from an XbrlValues instance and writes its values and account balances
 * as an XBRL instance document; it also writes a CSV of account balances. The header data covers
 * the tax office numbers, the balance date, the fiscal periods, the chosen sections, the industry
 * category and legal-form checks. CreateXml builds one XbrlHelpWriter holding the writer, the
 * values, the balance date, the category and the collected errors. It then writes namespaces and
 * schema references, the unit and contexts (SetXbrli), the facts (CreateXmlValues and the
 * recursive WriteXmlValue), account rows and footnotes, in that order. Facts point at contexts
 * only through ids, so GetXmlContextRef, GetContextIdWGB, entw.ContextId and pos.XmlContextId must
 * produce the same strings in SetXbrli and in the fact writers. Almost every lookup goes through
 * GetFirstValue, which yields null when a key has no entry, and the getters turn that into an
 * empty string or MinValue.
 */
using Vallalia.Common;
using Vallalia.Common.OsTools.Io;
using Vallalia.Rechnungswesen.Xbrl;
using Vallalia.Rechnungswesen.Xbrl.Anlagenspiegel;
using Vallalia.Rechnungswesen.Xbrl.BVV;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace Vallalia.Rechnungswesen
{
  /// <summary>Stellt Methoden zum Verwalten von <see cref="XbrlValues"/>-Klassen bereit.</summary>
  public static class XbrlValuesManager
  {
    #region - Eigenschaften ohne Rechtsform-, Finanzinstitutions- und Branchbezug
    /// <summary>Gibt die eingegebene Steuernummer des Finanzamtes zurück, das mit der Bearbeitung der Erklärung zur Körperschaftsteuer betraut ist.</summary>
    /// <param name="managerPool"><see cref="ManagerPool"/>-Instanz</param>
    /// <param name="values"><see cref="XbrlValues"/>-Instanz, für die die Informationen geschrieben werden sollen</param>
    /// <returns>Eingegebene Steuernummer des Finanzamtes</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static String GetHeaderEBilanzSteuernummer(ManagerPool managerPool, XbrlValues values)
    {
      if (managerPool == null) { throw new ArgumentNullException("managerPool"); }
      if (values == null) { throw new ArgumentNullException("values"); }

      // Only a taxonomy version above zero combined with a special or supplementary balance reads
      // the dedicated BerichtGehoertZuSteuernummer entry. Every other case uses the company tax
      // number from GetEmpfaengerGehoertZuElsterSteuernummer. A missing key or value yields
      // String.Empty, never null.
      if ((int)values.XbrlNames.Version > 0 && XbrlValuesManager.IsSonderErgaenzungsbilanz(managerPool, values))
      {
        XBRLName key = values.XbrlNames.GetXbrlKeyGcd(XbrlKeyGcd.BerichtGehoertZuSteuernummer);
        XbrlValues.XbrlValue value = key == null ? null : XbrlValuesManager.GetFirstValue(values, key);
        return value == null ? String.Empty : value.Wert;
      }
      else
      {
        return XbrlValuesManager.GetEmpfaengerGehoertZuElsterSteuernummer(values);
      }
    }
    /// <summary>Gibt die eingegebene Bundesfinanzamtsnummer des Finanzamtes zurück, das mit der Bearbeitung der Erklärung zur Körperschaftsteuer betraut ist.</summary>
    /// <param name="managerPool"><see cref="ManagerPool"/>-Instanz</param>
    /// <param name="values"><see cref="XbrlValues"/>-Instanz, für die die Informationen geschrieben werden sollen</param>
    /// <returns>Eingegebene Bundesfinanzamtsnummer des Finanzamtes</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static String GetHeaderEBilanzFinanzamt(ManagerPool managerPool, XbrlValues values)
    {
      if (managerPool == null) { throw new ArgumentNullException("managerPool"); }
      if (values == null) { throw new ArgumentNullException("values"); }

      // Same split as GetHeaderEBilanzSteuernummer: the special or supplementary balance reads
      // BerichtGehoertZuBundesfinanzamtnummer, and any other report reads
      // UnternehmenskennummernBundesfinanzamtnummer. A missing key or value yields String.Empty.
      if ((int)values.XbrlNames.Version > 0 && XbrlValuesManager.IsSonderErgaenzungsbilanz(managerPool, values))
      {
        XBRLName key = values.XbrlNames.GetXbrlKeyGcd(XbrlKeyGcd.BerichtGehoertZuBundesfinanzamtnummer);
        XbrlValues.XbrlValue value = key == null ? null : XbrlValuesManager.GetFirstValue(values, key);
        return value == null ? String.Empty : value.Wert;
      }
      else
      {
        XBRLName key = values.XbrlNames.GetXbrlKeyGcd(XbrlKeyGcd.UnternehmenskennummernBundesfinanzamtnummer);
        XbrlValues.XbrlValue value = key == null ? null : XbrlValuesManager.GetFirstValue(values, key);
        return value == null ? String.Empty : value.Wert;
      }
    }
    /// <summary>Gibt die Steuernummer zurück, die bei maschineller Mitteilung angegeben werden kann.</summary>
    /// <param name="values"><see cref="XbrlValues"/>-Instanz, für die die Informationen geschrieben werden sollen</param>
    /// <returns>Eingegebene maschinelle Steuernummer des Empfängers</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static String GetEmpfaengerGehoertZuElsterSteuernummer(XbrlValues values)
    {
      if (values == null) { throw new ArgumentNullException("values"); }

      // The result becomes the entity identifier of every context written in SetXbrli, so an empty
      // entry produces contexts with an empty identifier text rather than an exception.
      XBRLName key = values.XbrlNames.GetXbrlKeyGcd(XbrlKeyGcd.UnternehmenskennummernSteuernummer);
      XbrlValues.XbrlValue value = key == null ? null : XbrlValuesManager.GetFirstValue(values, key);
      return value == null ? String.Empty : value.Wert;
    }
    /// <summary>Gibt das Datum zurück, auf das sich die Daten im Abschluss beziehen.</summary>
    /// <param name="values"><see cref="XbrlValues"/>-Instanz, für die die Informationen geschrieben werden sollen</param>
    /// <returns>Datum, auf das sich die Daten im Abschluss beziehen</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static DateTime GetStichtag(XbrlValues values)
    {
      if (values == null) { throw new ArgumentNullException("values"); }

      // Starts from values.Stichtag and replaces it only when the BerichtsperiodeBilanzstichtag
      // entry exists and parses. Example: with a German current culture, an entry "31.12.2023"
      // gives that date, while "abc" keeps values.Stichtag.
      DateTime stichtag = values.Stichtag;
      XBRLName key = values.XbrlNames.GetXbrlKeyGcd(XbrlKeyGcd.BerichtsperiodeBilanzstichtag);
      XbrlValues.XbrlValue value = key == null ? null : XbrlValuesManager.GetFirstValue(values, key);
      // The reassignment is needed because DateTime.TryParse writes DateTime.MinValue into the out
      // variable when parsing fails.
      if (value != null && !DateTime.TryParse(value.Wert, out stichtag)) { stichtag = values.Stichtag; }
      return stichtag;
    }
    /// <summary>Gibt das Wirtschaftsjahr zurück.</summary>
    /// <param name="values"><see cref="XbrlValues"/>-Instanz, für die die Informationen geschrieben werden sollen</param>
    public static void GetBerichtsperiode(XbrlValues values, Boolean forVorjahr, out DateTime stichtag, out DateTime beginn, out DateTime ende)
    {
      // All three outputs start at DateTime.MinValue, and SetXbrli and IsMussfeld read that value
      // as "not entered". Only a key that exists with a filled, parsable value replaces it.
      stichtag = DateTime.MinValue;
      beginn = DateTime.MinValue;
      ende = DateTime.MinValue;

      // forVorjahr switches all three keys to their previous-year counterparts, so one routine
      // serves both the current-year and the previous-year contexts.
      XbrlKeyGcd keyGcdStichtag = forVorjahr ? XbrlKeyGcd.BerichtsperiodeBilanzstichtagVj : XbrlKeyGcd.BerichtsperiodeBilanzstichtag;
      XbrlKeyGcd keyGcdWirtschJahrVon = forVorjahr ? XbrlKeyGcd.BerichtsperiodeBeginnDesWirtschaftsjahresVj : XbrlKeyGcd.BerichtsperiodeBeginnDesWirtschaftsjahres;
      XbrlKeyGcd keyGcdWirtschJahrVonBis = forVorjahr ? XbrlKeyGcd.BerichtsperiodeEndeDesWirtschaftsjahresVj : XbrlKeyGcd.BerichtsperiodeEndeDesWirtschaftsjahres;

      XBRLName name = values.XbrlNames.GetXbrlKeyGcd(keyGcdStichtag);
      XbrlValues.XbrlValue value = name == null ? null : XbrlValuesManager.GetFirstValue(values, name);
      // Only the formats "dd.MM.yyyy" and "yyyy-MM-dd" are accepted. Example: "2023-12-31" parses,
      // while "31/12/2023" leaves MinValue. An empty entry also leaves MinValue, because
      // TryParseExact is not even called.
      if (value != null && !String.IsNullOrEmpty(value.Wert) && !DateTime.TryParseExact(value.Wert, new string[] { "dd.MM.yyyy", "yyyy-MM-dd" }, null, DateTimeStyles.None, out stichtag)) { stichtag = DateTime.MinValue; }

      name = values.XbrlNames.GetXbrlKeyGcd(keyGcdWirtschJahrVon);
      value = name == null ? null : XbrlValuesManager.GetFirstValue(values, name);
      if (value != null && !String.IsNullOrEmpty(value.Wert) && !DateTime.TryParseExact(value.Wert, new string[] { "dd.MM.yyyy", "yyyy-MM-dd" }, null, DateTimeStyles.None, out beginn)) { beginn = DateTime.MinValue; }

      name = values.XbrlNames.GetXbrlKeyGcd(keyGcdWirtschJahrVonBis);
      value = name == null ? null : XbrlValuesManager.GetFirstValue(values, name);
      if (value != null && !String.IsNullOrEmpty(value.Wert) && !DateTime.TryParseExact(value.Wert, new string[] { "dd.MM.yyyy", "yyyy-MM-dd" }, null, DateTimeStyles.None, out ende)) { ende = DateTime.MinValue; }
    }
    /// <summary>Gibt die Art der Kontenwerte zurück, die in die Buchungen eingelesen werden sollen.</summary>
    /// <inheritdoc cref="XbrlValuesManager.GetStichtag(XbrlValues)" path="/param[@name='values']"/>
    /// <returns>Art der Kontenwerte</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static KontenwertArt GetKontenwertArt(XbrlValues values)
    {
      if (values == null) { throw new ArgumentNullException("values"); }

      // Anfangsbestand maps to EBWert, Bilanz maps to Saldo, and every other BilanzWerte value
      // falls through to Fibu.
      return values.BilanzWerte == BuchungBilanzTypen.Anfangsbestand ? KontenwertArt.EBWert : values.BilanzWerte == BuchungBilanzTypen.Bilanz ? KontenwertArt.Saldo : KontenwertArt.Fibu;
    }
    #endregion
    #region - Eigenschaften mit Rechtsform-, Finanzinstitutions- und Branchbezug
    /// <summary>Gibt die eingegebenen Abschnitte zurück, die Bestandteil des Berichtes sind.</summary>
    /// <inheritdoc cref="XbrlValuesManager.GetStichtag(XbrlValues)" path="/param[@name='values']"/>
    /// <returns>Eingegebene Abschnitte</returns>
    public static List<XBRLSections> GetSections(XbrlValues values)
    {
      if (values == null) { throw new ArgumentNullException("values"); }

      // An absent key, a missing value or an empty Berichtsbestandteile entry returns an empty
      // list. ValidXmlElementBerichtsbestandteil treats an empty list as "no section restriction".
      var sections = new List<XBRLSections>();

      XBRLName name = values.XbrlNames.GetXbrlKeyGcd(XbrlKeyGcd.Berichtsbestandteile);
      XbrlValues.XbrlValue value = name == null ? null : XbrlValuesManager.GetFirstValue(values, name);
      if (value == null || String.IsNullOrEmpty(value.Wert)) { return sections; }

      // The lookup maps each section to the names of the report components linked to it. It is
      // chosen by the category that GetCategory derives from the entered industries, so a change
      // to the industries changes which sections a component maps to.
      var lstBerichtsbetandteile = values.XbrlNames.GetSectionBerichtsbetandteile(XbrlValuesManager.GetCategory(values));

      // For every chosen component that resolves to an XBRLName, each section whose list contains
      // that component's NameOriginal is added once. Example: choices A and B both linking to
      // section X give [X]. Unresolvable keys are skipped, and the list order follows the first
      // match.
      foreach (var key in value.GetChoiceEntries())
      {
        XBRLName nBerichtsbetandteil;
        if (!values.XbrlNames.TryGetXbrl(key, out nBerichtsbetandteil)) { continue; }

        foreach (var keySection in lstBerichtsbetandteile.Keys)
        {
          // A section already collected is skipped before its link list is searched again.
          if (sections.Contains(keySection)) { continue; }
          foreach (var linkBerichtsbestandteil in lstBerichtsbetandteile[keySection])
          {
            if (String.Equals(nBerichtsbetandteil.NameOriginal, linkBerichtsbestandteil))
            {
              if (sections.Contains(keySection)) { break; }
              sections.Add(keySection);
              break;
            }
          }
        }
      }
      return sections;
    }
    /// <summary>Gibt die eingegebenen Branchen zurück, die Bestandteil des Berichtes sind.</summary>
    /// <param name="values"><see cref="XbrlValues"/>-Instanz, für die die Informationen geschrieben werden sollen</param>
    /// <returns>Eingegebene Branchen</returns>
    private static List<XBRLBranchen> GetBranchen(XbrlValues values)
    {
      if (values == null) { throw new ArgumentNullException("values"); }

      // Each industry choice is resolved to an XBRLName and mapped through GetXbrlBranche.
      // Undefiniert and repeats are dropped, and the order of first appearance is kept. That order
      // matters, because GetCategory(values) returns the first remaining category.
      XBRLName name = values.XbrlNames.GetXbrlKeyGcd(XbrlKeyGcd.Branchen);
      XbrlValues.XbrlValue value = name == null ? null : XbrlValuesManager.GetFirstValue(values, name);

      var ret = new List<XBRLBranchen>();
      if (value != null && !String.IsNullOrEmpty(value.Wert))
      {
        XBRLName n;
        foreach (string s in value.GetChoiceEntries())
        {
          if (!values.XbrlNames.TryGetXbrl(s, out n)) { continue; }
          var eins = values.XbrlNames.GetXbrlBranche(n.NameOriginal);
          if (eins != XBRLBranchen.Undefiniert && !ret.Contains(eins))
          {
            ret.Add(eins);
          }
        }
      }
      return ret;
    }

    /// <summary>Gibt an, dass ein Element für diesen Berichtstyp nicht zulässig ist. Das kann auch sein, weil es laut XBRL Taxonomie überflüssig ist.</summary>
    /// <param name="values"><see cref="XbrlValues"/>-Instanz, für die die Informationen geschrieben werden sollen</param>
    /// <param name="xn"><see cref="XBRLName"/>-Instanz</param>
    /// <returns>Indikator zur Angabe, ob das Element für diesen Berichtstyp nicht zulässig ist</returns>
    public static Boolean IsNotPermittedFor(XbrlValues values, XBRLName xn, out Boolean mussfeldIsNoMussfeld)
    {
      // Each flag is tested by masking, so an element can carry several of the three restrictions
      // at once.
      Boolean notAsDnRequirement = (xn.NotPermittedFor & XBRLNotPermittedForFlags.Steuerlich) == XBRLNotPermittedForFlags.Steuerlich;
      Boolean notSonstigeUnt = (xn.NotPermittedFor & XBRLNotPermittedForFlags.Handelsrechtlich) == XBRLNotPermittedForFlags.Handelsrechtlich;
      Boolean notInterneMitteilung = (xn.NotPermittedFor & XBRLNotPermittedForFlags.EinreichungAnFinanzverwaltung) == XBRLNotPermittedForFlags.EinreichungAnFinanzverwaltung;

      // The out flag is set to true in one case only: the EinreichungAnFinanzverwaltung
      // restriction inside the EBilanz program.
      mussfeldIsNoMussfeld = false;

      // The standard entry (Bilanzierungsstandard) is read only when the element carries at least one restriction
      // flag. An empty standard means no restriction applies.
      if (notAsDnRequirement || notSonstigeUnt || notInterneMitteilung)
      {
        XBRLName name = values.XbrlNames.GetXbrlKeyGcd(XbrlKeyGcd.Bilanzierungsstandard);
        XbrlValues.XbrlValue value = name == null ? null : XbrlValuesManager.GetFirstValue(values, name);

        if (value != null && !String.IsNullOrEmpty(value.Wert))
        {
          // The tax-law check runs before the commercial-law check and returns on the first hit,
          // so the out flag stays false in both cases. A standard entry that names neither
          // standard falls through to the submission check.
          if (notAsDnRequirement)
          {
            name = values.XbrlNames.GetXbrlKeyGcd(XbrlKeyGcd.BilanzierungsstandardDeutschesSteuerrecht);
            if (name != null && value.GetChoiceEntries().Contains(name.NameOriginal)) { return true; }
          }
          if (notSonstigeUnt)
          {
            name = values.XbrlNames.GetXbrlKeyGcd(XbrlKeyGcd.BilanzierungsstandardDeutschesHandelsrecht);
            if (name != null && value.GetChoiceEntries().Contains(name.NameOriginal)) { return true; }
          }
          // With a filled standard of any kind, the submission restriction marks the element as
          // not permitted in the EBilanz program only. It also reports that its mandatory status
          // is void, and HasMussfeldOrValues then clears bMussfeld.
          if (notInterneMitteilung && values.Program == XbrlPrograms.EBilanz)
          {
            mussfeldIsNoMussfeld = true;
            return true;
          }
        }
      }
      return false;
    }
    /// <summary>Gibt an, ob die eingegebenen Abschnitte ein Anlagen- bzw. Abschreibungsspiegel erfordern.</summary>
    /// <param name="values"><see cref="XbrlValues"/>-Instanz, für die die Informationen geschrieben werden sollen</param>
    /// <returns>Anzeiger, ob die eingegebenen Abschnitte ein Anlagen- bzw. Abschreibungsspiegel erfordern</returns>
    public static Boolean IsMitAnlagenspiegel(XbrlValues values)
    {
      if (values == null) { throw new ArgumentNullException("values"); }
      // Both the Anlagenspiegel object and a Berichtsbestandteile entry are required. Then the
      // entry's choices must contain the name keyed BerichtsbestandteileAnlagenspiegelBrutto.
      if (values.Anlagenspiegel == null) { return false; }

      XBRLName name = values.XbrlNames.GetXbrlKeyGcd(XbrlKeyGcd.Berichtsbestandteile);
      XbrlValues.XbrlValue value = name == null ? null : XbrlValuesManager.GetFirstValue(values, name);
      if (value == null) { return false; }

      // A taxonomy without the Anlagenspiegel component key always yields false, whatever was
      // chosen.
      XBRLName mitAnlagenspiegel = values.XbrlNames.GetXbrlKeyGcd(XbrlKeyGcd.BerichtsbestandteileAnlagenspiegelBrutto);
      return mitAnlagenspiegel == null ? false : value.GetChoiceEntries().Contains(mitAnlagenspiegel.NameOriginal);
    }
    /// <summary>Gibt an, ob die eingegebenen Abschnitte den Anhang mit den Berichtsbestandteilen und dem Berichtsbestandteil Angaben nach § 315b HGB im Konzernanhang erfordern.</summary>
    /// <param name="values"><see cref="XbrlValues"/>-Instanz, für die die Informationen geschrieben werden sollen</param>
    /// <returns>Anzeiger, ob die eingegebenen Abschnitte den Anhang mit den Berichtsbestandteilen und dem Berichtsbestandteil Angaben nach § 315b HGB im Konzernanhang erfordern</returns>
    public static Boolean IsMitBVV(XbrlValues values)
    {
      if (values == null) { throw new ArgumentNullException("values"); }
      // Same pattern as IsMitAnlagenspiegel: the BVV object must exist and the component choices
      // must contain the name keyed BerichtsbestandteileSteuerlicherBetriebsvermoegensvergleich.
      if (values.BVV == null) { return false; }

      XBRLName name = values.XbrlNames.GetXbrlKeyGcd(XbrlKeyGcd.Berichtsbestandteile);
      XbrlValues.XbrlValue value = name == null ? null : XbrlValuesManager.GetFirstValue(values, name);
      if (value == null) { return false; }

      XBRLName mitAnhang = values.XbrlNames.GetXbrlKeyGcd(XbrlKeyGcd.BerichtsbestandteileSteuerlicherBetriebsvermoegensvergleich);
      return mitAnhang == null ? false : value.GetChoiceEntries().Contains(mitAnhang.NameOriginal);
    }
    /// <summary>Gibt an, ob die eingegebenen Abschnitte dem Abschnitt Eröffnungsbilanz zugeordnet werden können.</summary>
    /// <param name="xbrlValues"><see cref="XbrlValues"/>-Instanz, für die die Informationen geschrieben werden sollen</param>
    /// <returns>Anzeiger, ob die eingegebenen Abschnitte dem Abschnitt Eröffnungsbilanz zugeordnet werden können</returns>
    public static Boolean IsEroeffnungsbilanz(XbrlValues xbrlValues)
    {
      if (xbrlValues == null) { throw new ArgumentNullException("xbrlValues"); }

      XBRLName name = xbrlValues.XbrlNames.GetXbrlKeyGcd(XbrlKeyGcd.Bilanzart);
      if (name != null)
      {
        // Every stored value of the Bilanzart field is scanned, not just the first one returned by
        // GetFirstValue.
        var lst = new List<XbrlValues.XbrlValue>(xbrlValues.FindValues(name));
        var eoe = xbrlValues.XbrlNames.GetXbrlKeyGcd(XbrlKeyGcd.BilanzartEroeffnungsbilanz);
        foreach (var itm in lst)
        {
          // The test is a substring search in the raw Wert text, unlike the exact choice-entry
          // comparison used in IsEroeffnungsbilanzOrLiquiAnfangOrLiquiEroeffnung.
          if (eoe != null && itm.Wert.Contains(eoe.NameOriginal)) { return true; }
        }
      }
      return false;
    }
    /// <summary>Gibt an, ob die eingegebenen Abschnitte den Abschnitt Eröffnungsbilanz, Liquidationsanfangsbilanz oder Liquidationseröffnungsbilanz zugeordnet werden kann.</summary>
    /// <param name="xbrlValues"><see cref="XbrlValues"/>-Instanz, für die die Informationen geschrieben werden sollen</param>
    /// <returns>Anzeiger, ob die eingegebenen Abschnitte den Abschnitt Eröffnungsbilanz, Liquidationsanfangsbilanz oder Liquidationseröffnungsbilanz zugeordnet werden kann</returns>
    public static Boolean IsEroeffnungsbilanzOrLiquiAnfangOrLiquiEroeffnung(XbrlValues xbrlValues)
    {
      if (xbrlValues == null) { throw new ArgumentNullException("xbrlValues"); }

      XBRLName name = xbrlValues.XbrlNames.GetXbrlKeyGcd(XbrlKeyGcd.Bilanzart);
      if (name != null)
      {
        var lst = new List<XbrlValues.XbrlValue>(xbrlValues.FindValues(name));
        var eoe = xbrlValues.XbrlNames.GetXbrlKeyGcd(XbrlKeyGcd.BilanzartEroeffnungsbilanz);
        var liquiAnfang = xbrlValues.XbrlNames.GetXbrlKeyGcd(XbrlKeyGcd.BilanzartLiquidationsanfangsbilanz);
        var liquiEroeffnung = xbrlValues.XbrlNames.GetXbrlKeyGcd(XbrlKeyGcd.BilanzartLiquidationseroeffnungsbilanz);
        foreach (var itm in lst)
        {
          // The entry's choices are compared exactly against three balance kinds, and any one
          // match on any stored value returns true.
          var names = itm.GetChoiceEntries();
          if (eoe != null && names.Contains(eoe.NameOriginal)) { return true; }
          if (liquiAnfang != null && names.Contains(liquiAnfang.NameOriginal)) { return true; }
          if (liquiEroeffnung != null && names.Contains(liquiEroeffnung.NameOriginal)) { return true; }
        }
      }

      return false;
    }
    /// <summary>Gibt an, ob die eingegebenen Abschnitte zulässig als Sonderergänzungsbilanz zu buchen sind.</summary>
    /// <param name="managerPool"><see cref="ManagerPool"/>-Instanz</param>
    /// <param name="xbrlValues"><see cref="XbrlValues"/>-Instanz, für die die Informationen geschrieben werden sollen</param>
    /// <returns>Indikator zur Angabe, dass die eingegebenen Abschnitte zulässig als Sonderergänzungsbilanz zu buchen sind</returns>
    public static Boolean IsSonderErgaenzungsbilanz(ManagerPool managerPool, XbrlValues xbrlValues)
    {
      if (managerPool == null) { throw new ArgumentNullException("managerPool"); }
      if (xbrlValues == null) { throw new ArgumentNullException("xbrlValues"); }

      // Two conditions must both hold. First, a value of the partnership balance-type field must
      // contain the name keyed BilanzartSteuerlBeiPersGMitunternSonderbilanz or
      // BilanzartSteuerlBeiPersGMitunternErgänzungsbilanz. Second, the entered legal form must
      // include GmbH, Aktiengesellschaft or Einzelunternehmen.
      Boolean onlySEBErlaubt = false;

      XBRLName name = xbrlValues.XbrlNames.GetXbrlKeyGcd(XbrlKeyGcd.BilanzartSteuerlBeiPersGMituntern);
      if (name != null)
      {
        var lst = new List<XbrlValues.XbrlValue>(xbrlValues.FindValues(name));
        var ergaenzungsbilanz = xbrlValues.XbrlNames.GetXbrlKeyGcd(XbrlKeyGcd.BilanzartSteuerlBeiPersGMitunternSonderbilanz);
        var ergaenzungsbilanzGuV = xbrlValues.XbrlNames.GetXbrlKeyGcd(XbrlKeyGcd.BilanzartSteuerlBeiPersGMitunternErgänzungsbilanz);
        foreach (var itm in lst)
        {
          // Like IsEroeffnungsbilanz, this is a substring search in the Wert text. The first
          // matching value ends the scan.
          if ((ergaenzungsbilanz != null && itm.Wert.Contains(ergaenzungsbilanz.NameOriginal)) || (ergaenzungsbilanzGuV != null && itm.Wert.Contains(ergaenzungsbilanzGuV.NameOriginal)))
          {
            onlySEBErlaubt = true;
            break;
          }
        }
      }

      // The legal-form stage runs only after a special or supplementary balance was found, so the
      // legal form alone never makes this true.
      if (onlySEBErlaubt)
      {
        name = xbrlValues.XbrlNames.GetXbrlKeyGcd(XbrlKeyGcd.UnternehmensinformationRechtsform);
        if (name != null)
        {
          var lstRechtsformen = new List<string>();
          // GetXbrlRechtsform can return null for a form the loaded taxonomy lacks. Such a form is
          // left out, which can leave the list empty and make the method return false.
          foreach (Rechtsformen form in new Rechtsformen[] { Rechtsformen.GmbH, Rechtsformen.Aktiengesellschaft, Rechtsformen.Einzelunternehmen })
          {
            XBRLName x;
            if ((x = xbrlValues.XbrlNames.GetXbrlRechtsform(form, false)) != null) { lstRechtsformen.Add(x.NameOriginal); }
          }

          // Any stored legal-form value that lists any of the collected form names decides the
          // result.
          var lst = new List<XbrlValues.XbrlValue>(xbrlValues.FindValues(name));
          foreach (var itm in lst)
          {
            var lstRechtsformenBerichtstyp = itm.GetChoiceEntries();
            foreach (var nameRechtsform in lstRechtsformen)
            {
              if (lstRechtsformenBerichtstyp.Contains(nameRechtsform))
              {
                return true;
              }
            }
          }
        }
      }
      return false;
    }
    /// <summary>Gibt an, ob die eingegebenen Abschnitte die Rechtsformen Wirtschaftsgesellschaft und/oder Betrieb gewerblicher Art angeben.</summary>
    /// <param name="values"><see cref="XbrlValues"/>-Instanz, für die die Informationen geschrieben werden sollen</param>
    /// <returns>Anzeiger, ob die eingegebenen Abschnitte die Rechtsformen Wirtschaftsgesellschaft und/oder Betrieb gewerblicher Art angeben</returns>
    public static Boolean IsWirtschGeschOderBetriebGewerblArt(XbrlValues values)
    {
      if (values == null) { throw new ArgumentNullException("values"); }
      // Taxonomy versions below 2 never qualify, whatever legal form was entered.
      if ((int)values.XbrlNames.Version < 2) { return false; }

      XBRLName name = values.XbrlNames.GetXbrlKeyGcd(XbrlKeyGcd.UnternehmensinformationRechtsform);
      XbrlValues.XbrlValue value = name == null ? null : XbrlValuesManager.GetFirstValue(values, name);
      if (value == null || String.IsNullOrEmpty(value.Wert)) { return false; }

      foreach (var key in value.GetChoiceEntries())
      {
        XBRLName n;
        if (!values.XbrlNames.TryGetXbrl(key, out n)) { continue; }

        // An entry qualifies either through the legal-form mapping WirtschaftsgesellschaftAnstalt
        // or by being the exact name returned for Rechtsformen.BetriebGewerblicherArt.
        if(values.XbrlNames.GetRechtsformLegalForm(n.NameOriginal) == XBRLLegalForms.WirtschaftsgesellschaftAnstalt) { return true; }

        // The BetriebGewerblicherArt name is looked up again for each choice entry. The lookup
        // does not depend on the loop variable.
        XBRLName sekundär = values.XbrlNames.GetXbrlRechtsform(Rechtsformen.BetriebGewerblicherArt, false);
        if (sekundär != null && sekundär.NameOriginal == n.NameOriginal) { return true; }
      }
      return false;
    }
    /// <summary>Gibt an, ob die eingegebenen Abschnitte eine Bilanz für Wirtschaftsgesellschaft und/oder Betrieb gewerblicher Art angeben.</summary>
    /// <param name="values"><see cref="XbrlValues"/>-Instanz, für die die Informationen geschrieben werden sollen</param>
    /// <returns>Anzeiger, ob die eingegebenen Abschnitte eine Bilanz für Wirtschaftsgesellschaft und/oder Betrieb gewerblicher Art angeben</returns>
    public static Boolean IsBilanzFuerWirtschGeschOderBetriebGewerblArt(XbrlValues values)
    {
      if (values == null) { throw new ArgumentNullException("values"); }

      // Three gates run in order: the legal-form test, the SteuerlicheGewinnBesondereFaelle
      // section among the chosen sections, and a filled
      // UnternWirtschaftlGeschOderBetriebGewerblArt entry. Each call recomputes GetSections, and
      // SetXbrli and WriteXmlValue call this repeatedly during one export.
      if(!XbrlValuesManager.IsWirtschGeschOderBetriebGewerblArt(values)){ return false;}
      if (!XbrlValuesManager.GetSections(values).Contains(XBRLSections.SteuerlicheGewinnBesondereFaelle)) { return false; }

      XBRLName name = values.XbrlNames.GetXbrlKeyGcd(XbrlKeyGcd.UnternWirtschaftlGeschOderBetriebGewerblArt);
      XbrlValues.XbrlValue value = name == null ? null : XbrlValuesManager.GetFirstValue(values, name);
      if (value == null || String.IsNullOrEmpty(value.Wert)) { return false; }

      // Every choice entry must resolve to a known name. A single unknown entry makes the whole
      // check false.
      foreach (var key in value.GetChoiceEntries())
      {
        XBRLName n;
        if (!values.XbrlNames.TryGetXbrl(key, out n)) { return false; }
      }
      return true;
    }
    /// <summary>Gibt die Art der Taxonomie für die angegebene Branche zurück.</summary>
    /// <param name="branche"><see cref="XBRLBranchen"/>-Instanz</param>
    /// <returns>Geeignete Art </returns>
    private static XBRLCategoryTypes GetCategory(XBRLBranchen branche)
    {
      // BM maps to GAAP, the six financial industries map to FI, ÖRB maps to IDER, and every other
      // value, including Undefiniert, maps to Unknown.
      switch (branche)
      {
        case XBRLBranchen.BM:
          return XBRLCategoryTypes.GAAP;
        case XBRLBranchen.GP: case XBRLBranchen.WF: case XBRLBranchen.FI: case XBRLBranchen.VU: case XBRLBranchen.PEF: case XBRLBranchen.VGW:
          return XBRLCategoryTypes.FI;
        case XBRLBranchen.ÖRB:
          return XBRLCategoryTypes.IDER;
        default:
          return XBRLCategoryTypes.Unknown;
      }
    }
    /// <summary>Gibt die entsprechend der Eingaben geeignete Art der Werte der zu buchenden Konten zu.</summary>
    /// <param name="values"><see cref="XbrlValues"/>-Instanz, für die die Informationen geschrieben werden sollen</param>
    /// <returns>Anzeiger, der die Art der Werte der zu buchenden Konten angibt</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static XBRLCategoryTypes GetCategory(this XbrlValues values)
    {
      if (values == null) { throw new ArgumentNullException("values"); }

      // Collects the distinct categories of the entered industries in their order. The DiFin
      // program may add IDStatisik. When more than one category is left, GAAP is dropped and the
      // first remaining one wins. Examples: [BM] gives GAAP; [BM, FI] gives FI; no industries give
      // Unknown; BM plus a statistics component gives IDStatisik.
      var l = new List<XBRLCategoryTypes>();
      foreach (var branche in XbrlValuesManager.GetBranchen(values))
      {
        XBRLCategoryTypes c = XbrlValuesManager.GetCategory(branche);
        if (c != XBRLCategoryTypes.Unknown && !l.Contains(c)) { l.Add(c); }
      }

      // The statistics category is only considered for the DiFin program, and the else-if adds it
      // at most once even when both statistics components are chosen.
      if (values.Program == XbrlPrograms.DiFin)
      {
        XBRLName nStatistik = values.XbrlNames.GetXbrlKeyGcd(XbrlKeyGcd.BerichtsbestandteileEUEB);
        XBRLName nStatistikDatV = values.XbrlNames.GetXbrlKeyGcd(XbrlKeyGcd.BerichtsbestandteileEUES);
        if (nStatistik != null || nStatistikDatV != null)
        {
          XBRLName n = values.XbrlNames.GetXbrlKeyGcd(XbrlKeyGcd.Berichtsbestandteile);
          XbrlValues.XbrlValue value = n == null ? null : XbrlValuesManager.GetFirstValue(values, n);
          // A missing component entry becomes an empty list, so neither statistics name can match.
          var lst = value?.GetChoiceEntries() ?? new List<string>();
          if (nStatistik != null && lst.Contains(nStatistik.NameOriginal))
          {
            l.Add(XBRLCategoryTypes.IDStatisik);
          }
          else if (nStatistikDatV != null && lst.Contains(nStatistikDatV.NameOriginal))
          {
            l.Add(XBRLCategoryTypes.IDStatisik);
          }
        }
      }

      // The industry categories were added without repeats, so this single Remove takes out the
      // only GAAP entry. Example: [FI, IDStatisik] keeps FI as the first element.
      if (l.Count > 1){ l.Remove(XBRLCategoryTypes.GAAP);}

      return l.Count > 0 ? l[0] : XBRLCategoryTypes.Unknown;
    }
    #endregion

    /// <summary>Gibt den ersten gefunden <see cref="XbrlValues.XbrlValue"/> für das angegebene Feld zurück.</summary>
    /// <param name="values"><see cref="XbrlValues"/>-Instanz, für die die Informationen geschrieben werden sollen</param>
    /// <param name="name"><see cref="XBRLName"/>-Instanz</param>
    /// <returns>Ersten gefunden <see cref="XbrlValues.XbrlValue"/> für das angegebene Feld</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static XbrlValues.XbrlValue GetFirstValue(XbrlValues values, XBRLName name)
    {
      if (values == null) { throw new ArgumentNullException("values"); }
      if (name == null) { throw new ArgumentNullException("name"); }

      // Instanz der ersten XbrlValues.XbrlValue im Enumerable zurückgeben oder null wenn gar nix drin ist.
      foreach (XbrlValues.XbrlValue value in values.FindValues(name)) { return value; }
      return null;
    }
    /// <summary>Erstellt eine XML Datei des <see cref="XbrlValues"/>.</summary>
    /// <param name="values"><see cref="XbrlValues"/>-Instanz, für die die Informationen geschrieben werden sollen</param>
    /// <param name="konten">Aufzuzählende Bestandskonten und deren Wert.</param> 
    /// <param name="encoding">Encoding-Art, die zum Schreiben des Textes verwendet werden soll.</param>
    /// <param name="errors">Im Ergebnis enthaltene Fehlermeldungen.</param>
    /// <returns>String der erstellten XML.</returns>
    public static String CreateXml(XbrlValues values, IEnumerable<XbrlValues.XbrlValueKonto> konten, Encoding encoding, out IDictionary<XBRLName, String> errors)
    {
      if (values == null) { throw new ArgumentNullException("values"); }
      if (konten == null) { throw new ArgumentNullException("konten"); }

      String x;
      using (MemoryStream stream = new MemoryStream())
      {
        using (XmlTextWriter xtw = new XmlTextWriter(stream, encoding))
        {
          // The balance date and the category are computed once here. Every later step reads them
          // from the helper, so the namespaces, schema references and fact filters all agree on
          // one category.
          var helper = new XbrlHelpWriter(encoding, xtw, values, XbrlValuesManager.GetStichtag(values), XbrlValuesManager.GetCategory(values));
          xtw.Formatting = Formatting.Indented;
          xtw.WriteStartDocument();

          // DiFin writes the bare xbrli root. EBilanz wraps it in the ebilanz envelope with a
          // version attribute and a stichtag element in "yyyyMMdd" form, so 31 Dec 2023 becomes
          // "20231231". Any other program gets only the XML declaration.
          if(values.Program == XbrlPrograms.DiFin)
          {
            XbrlValuesManager.CreateXml(helper, konten);
          }
          else if (values.Program == XbrlPrograms.EBilanz)
          {
            xtw.WriteStartElement("ebilanz", "EBilanz", "xmlns:http://rzf.fin-nrw.de/RMS/EBilanz/2016/XMLSchema");
            xtw.WriteAttributeString(null, "version", null, "000002");
            xtw.WriteAttributeString("xmlns", "ebilanz", null, "http://rzf.fin-nrw.de/RMS/EBilanz/2016/XMLSchema");
            xtw.WriteElementString("ebilanz", "stichtag", null, helper.Stichtag.ToString("yyyyMMdd"));

            XbrlValuesManager.CreateXml(helper, konten);

            xtw.WriteEndElement();
          }
          xtw.WriteEndDocument();

          // Flushing pushes the buffered XML into the MemoryStream before it is read back. Without
          // it the string could be cut off.
          xtw.Flush();

          // errors is the helper's read-only view over its dictionary, so it holds every message
          // added during the writing above, keyed by field.
          errors = helper.Errors;

          // Rewinding is required because the writer left the stream position at the end. The
          // StreamReader decodes with the same encoding and, by default, consumes a byte order
          // mark instead of returning it in the string.
          stream.Position = 0;
          using (StreamReader sr = new StreamReader(stream, encoding))
          {
            x = sr.ReadToEnd();
          }
        }
      }
      return x;
    }
    /// <summary>Erstellt eine XML Datei des <see cref="XbrlValues"/>.</summary>
    /// <param name="helper"><see cref="XbrlHelpWriter"/>-Instanz</param> 
    /// <param name="konten">Aufzuzählende Bestandskonten und deren Wert.</param> 
    private static void CreateXml(XbrlHelpWriter helper, IEnumerable<XbrlValues.XbrlValueKonto> konten)
    {
      // The root element declares every prefix used later: xbrli, iso4217, xsi, link, xlink and
      // ref. The later explicitMember and typedMember elements use the xbrldi prefix, which is
      // declared only from taxonomy version 2 on.
      helper.Writer.WriteStartElement("xbrli", "xbrl", "xmlns:http://www.xbrl.org/2003/instance");
      helper.Writer.WriteAttributeString("xmlns", "xbrli", null, "http://www.xbrl.org/2003/instance");
      helper.Writer.WriteAttributeString("xmlns", "iso4217", null, "http://www.xbrl.org/2003/iso4217");
      helper.Writer.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
      helper.Writer.WriteAttributeString("xmlns", "link", null, "http://www.xbrl.org/2003/linkbase");
      helper.Writer.WriteAttributeString("xmlns", "xlink", null, "http://www.w3.org/1999/xlink");
      helper.Writer.WriteAttributeString("xmlns", "ref", null, "http://www.xbrl.org/2024/ref");
      if ((int)helper.Values.XbrlNames.Version >= 2)
      {
        helper.Writer.WriteAttributeString("xmlns", "xbrldi", null, "http://xbrl.org/2006/xbrldi");
      }

      // The GCD namespace is declared for every report. GAAP is declared unless the category is
      // IDStatisik, and FI, IDER and IDStatisik reports add their own namespace. Example: category
      // FI declares GCD, GAAP and FI.
      helper.Writer.WriteAttributeString("xmlns", helper.Values.XbrlNames.GetXmlXmlNsName(XBRLCategoryTypes.GCD, helper.OnlyGaap), null, helper.Values.XbrlNames.GetXmlXmlNs(XBRLCategoryTypes.GCD, true));

      if (helper.Category != XBRLCategoryTypes.IDStatisik){ helper.Writer.WriteAttributeString("xmlns", helper.Values.XbrlNames.GetXmlXmlNsName(XBRLCategoryTypes.GAAP, helper.OnlyGaap), null, helper.Values.XbrlNames.GetXmlXmlNs(XBRLCategoryTypes.GAAP, true));}
      switch (helper.Category)
      {
        case XBRLCategoryTypes.FI:
        case XBRLCategoryTypes.IDER:
        case XBRLCategoryTypes.IDStatisik:
          helper.Writer.WriteAttributeString("xmlns", helper.Values.XbrlNames.GetXmlXmlNsName(helper.Category, helper.OnlyGaap), null, helper.Values.XbrlNames.GetXmlXmlNs(helper.Category, true));
          break;
      }

      // Two schemaRef elements follow, one for the GCD taxonomy and one for helper.Category. For a
      // GAAP report the second one points at the GAAP schema.
      helper.Writer.WriteStartElement("link", "schemaRef", null);
      helper.Writer.WriteAttributeString("xlink:type", "simple");
      helper.Writer.WriteAttributeString("xlink:href", helper.Values.XbrlNames.GetXmlXLink(XBRLCategoryTypes.GCD));
      helper.Writer.WriteEndElement();

      helper.Writer.WriteStartElement("link", "schemaRef", null);
      helper.Writer.WriteAttributeString("xlink:type", "simple");
      helper.Writer.WriteAttributeString("xlink:href", helper.Values.XbrlNames.GetXmlXLink(helper.Category));
      helper.Writer.WriteEndElement();

      // Order matters: contexts and the unit come before the facts that reference them, and
      // footnotes come last because their locators point at fact ids written in StartXmlElement.
      XbrlValuesManager.SetXbrli(helper);
      XbrlValuesManager.CreateXmlValues(helper);
      XbrlValuesManager.CreateXmlKontenwerte(helper, konten);
      XbrlValuesManager.CreateXmlFootnotes(helper);

      helper.Writer.WriteEndElement();
    }
    /// <summary>Erstellt eine XML Datei des <see cref="XbrlValues"/>.</summary>
    /// <param name="helper"><see cref="XbrlHelpWriter"/>-Instanz</param> 
    private static void CreateXmlValues(XbrlHelpWriter helper)
    {
      // Walks every known name rather than only the entered values, so mandatory fields without
      // input can still produce nil facts.
      foreach (var name in helper.Values.XbrlNames)
      {
        // GCD names are always kept. Other names must belong to the report's category, so a FI
        // report never writes GAAP-only facts here.
        if (name.CategoryType != XBRLCategoryTypes.GCD && helper.Category != name.CategoryType) { continue; }
        if (name.XmlParent != null) { continue; }
        if (XbrlValuesManager.IgnoreField(name)) { continue; }

        // Child names were skipped above because WriteXmlValue writes them recursively from their
        // parent. A name with several stored values produces one fact per value.
        Boolean bWritten = false;
        foreach (XbrlValues.XbrlValue value in helper.Values.FindValues(name))
        {
          XbrlValuesManager.WriteXmlValue(helper, name, value);
          bWritten = true;
        }

        // With no stored value the name is still passed on with null, so WriteXmlValue can decide
        // whether a mandatory element needs a nil fact.
        if (!bWritten)
        {
          XbrlValuesManager.WriteXmlValue(helper, name, null);
        }
      }
    }
    /// <summary>Erstellt eine XML Datei des <see cref="XbrlValues"/>.</summary>
    /// <param name="helper"><see cref="XbrlHelpWriter"/>-Instanz</param> 
    /// <param name="konten">Auszuzählende Bestandskonten und deren Wert.</param>
    private static void CreateXmlKontenwerte(XbrlHelpWriter helper, IEnumerable<XbrlValues.XbrlValueKonto> konten)
    {
      // All five account-balance names must exist in the taxonomy, otherwise no account rows are
      // written at all.
      XBRLName nItem; XBRLName nNumber; XBRLName nFip; XBRLName nFin; XBRLName nFia; 
      helper.Values.XbrlNames.KeyKontensaldenPosition(out nItem, out nNumber, out nFip, out nFin, out nFia);
      if (nItem != null && nNumber != null && nFip != null && nFin != null && nFia != null)
      {
        // checkForXml is false here, so the rows are written only when the item's section is among
        // the chosen sections, or when no section was chosen.
        if (XbrlValuesManager.ValidXmlElementBerichtsbestandteil(helper.Values, nItem, false))
        {
          foreach (var konto in konten)
          {
            // Each account yields up to two item blocks, one for the current balance and one for
            // the previous year. The previous year is skipped when no value in the report has
            // previous-year data or when SaldoVj is null. Each block carries the position path,
            // the account number, the account name and the balance.
            foreach (var tuple in new (Boolean isVorjahr, Decimal? saldo)[] { (false, konto.Saldo), (true, helper.HasValueVorjahr ? konto.SaldoVj : null) })
            {
              Boolean isVorjahr = tuple.isVorjahr;
              if (!tuple.saldo.HasValue) { continue; }

              XbrlValuesManager.StartXmlElement(helper, nItem, null, isVorjahr);
              XbrlValuesManager.StartXmlElement(helper, nNumber, null, isVorjahr);
              XbrlValuesManager.WriteValue(helper, nNumber, konto.Position.Xbrl.Path, isVorjahr);
              XbrlValuesManager.EndXmlElement(helper.Writer);
              XbrlValuesManager.StartXmlElement(helper, nFip, null, isVorjahr);
              XbrlValuesManager.WriteValue(helper, nFip, konto.Kontonummer, isVorjahr);
              XbrlValuesManager.EndXmlElement(helper.Writer);
              XbrlValuesManager.StartXmlElement(helper, nFin, null, isVorjahr);
              XbrlValuesManager.WriteValue(helper, nFin, konto.Kontobezeichnung, isVorjahr);
              XbrlValuesManager.EndXmlElement(helper.Writer);
              XbrlValuesManager.StartXmlElement(helper, nFia, null, isVorjahr);
              // The interpolation formats the decimal with the current culture. Example: 1234.5
              // under German settings becomes "1234,5", and WriteValue then handles it according
              // to nFia's data type.
              XbrlValuesManager.WriteValue(helper, nFia, $"{tuple.saldo}", isVorjahr);
              XbrlValuesManager.EndXmlElement(helper.Writer);

              XbrlValuesManager.EndXmlElement(helper.Writer);
            }
          }
        }
      }
    }
    /// <summary>Erstellt eine XML Datei des <see cref="XbrlValues"/>.</summary>
    /// <param name="helper"><see cref="XbrlHelpWriter"/>-Instanz</param> 
    private static void CreateXmlFootnotes(XbrlHelpWriter helper)
    {
      // Fußnoten nach dem Berichtsbestandteil-/-abschnitt-Dings schreiben.
      foreach (var xbrlValue in helper.Values.GetFlatValues())
      {
        // Every flat value with a footnote produces one footnoteLink made of a locator, a footnote
        // resource and an arc joining them.
        if (String.IsNullOrEmpty(xbrlValue.Footnote)) { continue; }

        // The locator's "#key" target must equal the id that StartXmlElement wrote on the fact
        // from the same TemporaryFootnoteXmlKey. Example: key "fn3" gives the labels "loc_fn3" and
        // "res_fn3".
        var sXmlKey = xbrlValue.TemporaryFootnoteXmlKey;
        var sXmlLocFrom = ("loc_" + sXmlKey);
        var sXmlResTo = ("res_" + sXmlKey);

        helper.Writer.WriteStartElement("link", "footnoteLink", null);
        helper.Writer.WriteAttributeString("xlink:type", "extended");
        helper.Writer.WriteAttributeString("xlink:role", "http://www.xbrl.org/2003/role/link");

        helper.Writer.WriteStartElement("link", "loc", null);
        helper.Writer.WriteAttributeString("xlink:type", "locator");
        helper.Writer.WriteAttributeString("xlink:href", "#" + sXmlKey);
        helper.Writer.WriteAttributeString("xlink:label", sXmlLocFrom);
        helper.Writer.WriteEndElement();

        helper.Writer.WriteStartElement("link", "footnote", null);
        helper.Writer.WriteAttributeString("xlink:type", "resource");
        helper.Writer.WriteAttributeString("xlink:label", sXmlResTo);
        helper.Writer.WriteAttributeString("xlink:role", "http://www.xbrl.org/2003/role/footnote");
        helper.Writer.WriteAttributeString("xml:lang", "de");
        helper.Writer.WriteAttributeString("xmlns", string.Empty, null, "http://www.w3.org/1999/xhtml");

        var s = xbrlValue.Footnote;
        // A leading XML declaration is stripped only when the text starts with "<?xml " and a "?>"
        // exists. Example: "<?xml version=\"1.0\"?><p>x</p>" becomes "<p>x</p>". A declaration
        // further inside the text is kept.
        var indexXmlStart = s.IndexOf("<?xml ");
        var indexXmlStartEnd = indexXmlStart == 0 ? s.IndexOf("?>") : -1;
        if(indexXmlStart == 0 && indexXmlStartEnd > -1) { s = s.Substring(indexXmlStartEnd + 2); }

        // text exists only for the character check below. The numeric entities are decoded so the
        // check sees real characters, while s, with its entities unchanged, is what gets written.
        var text = s.Replace("&#196;", "Ä").Replace("&#228;", "ä").Replace("&#214;", "Ö").Replace("&#246;", "ö").Replace("&#220;", "Ü").Replace("&#252;", "ü").Replace("&#167;", "§").Replace("&#8364;", "€").Replace("&#38;", "&").Replace("&#223;", "ß");
        // For each character listed in InvalidXbrlChars, up to 50 characters of surrounding text
        // are collected for the message. The collection stops at the nearest '>' before and '<'
        // after, so it shows the text content around the character but not the character itself.
        for (int i1 = 0; i1 < text.Length; i1++)
        {
          if (XbrlValuesManager.InvalidXbrlChars.Contains(text[i1]))
          {
            String sFehler = String.Empty;
            for (int i2 = i1 - 1; i2 >= 0; i2--)
            {
              // i1 - i2 > 50 stops the backward walk after 50 characters. Example: an invalid
              // character at index 100 collects at most indices 50 to 99.
              if (text[i2] == '>' || i1 - i2 > 50) { break; }
              sFehler = text[i2].ToString() + sFehler;
            }
            for (int i2 = i1 + 1; i2 < text.Length; i2++)
            {
              if (text[i2] == '<' || i2 - i1 > 50) { break; }
              sFehler += text[i2].ToString();
            }
            // A character with no neighbouring text inside its tag adds no error. Several invalid
            // characters in one footnote add several messages, which AddError joins under the same
            // field.
            if (!String.IsNullOrEmpty(sFehler)) { helper.AddError(xbrlValue.Xbrl, "Ungültige Zeichen im Text '" + sFehler + "'"); }
          }
        }

        // WriteRaw emits the footnote unescaped, so it must already be well-formed markup. The
        // default XHTML namespace declared on the footnote element applies to it.
        helper.Writer.WriteRaw(s);
        helper.Writer.WriteEndElement();

        // The arc joins the labels defined above with the fact-footnote arcrole. Changing a label
        // on one side without the other breaks the link.
        helper.Writer.WriteStartElement("link", "footnoteArc", null);
        helper.Writer.WriteAttributeString("xlink:type", "arc");
        helper.Writer.WriteAttributeString("xlink:arcrole", "http://www.xbrl.org/2003/arcrole/fact-footnote");
        helper.Writer.WriteAttributeString("xlink:from", sXmlLocFrom);
        helper.Writer.WriteAttributeString("xlink:to", sXmlResTo);
        helper.Writer.WriteAttributeString("order", "1.0");
        helper.Writer.WriteEndElement();

        helper.Writer.WriteEndElement();
      }
    }
    /// <summary>Erstellt eine XML Datei des <see cref="XbrlValues"/>.</summary>
    /// <param name="helper"><see cref="XbrlHelpWriter"/>-Instanz</param> 
    private static void SetXbrli(XbrlHelpWriter helper)
    {
      // The current period is checked before it is written. Example: start 2023-01-01, end
      // 2023-12-31 and balance date 2024-03-31 add an error. A missing end date (MinValue) with a
      // set balance date also fails wjEnde < stichtag. The error is keyed by the BilanzStichtag
      // name, and AddError throws ArgumentNullException if that key is missing from the taxonomy.
      XbrlValuesManager.GetBerichtsperiode(helper.Values, false, out DateTime stichtag, out DateTime wjBeginn, out DateTime wjEnde);
      if (stichtag > DateTime.MinValue)
      {
        if (wjBeginn > stichtag || wjEnde < stichtag) { helper.AddError(helper.Values.XbrlNames.GetXbrlKeyGcd(XbrlKeyGcd.BerichtsperiodeBilanzstichtag), "Der Stichtag liegt außerhalb des Wirtschaftsjahres."); }
      }else if (stichtag == DateTime.MinValue){
        // With no balance date, any entered start or end date adds the "year without balance date"
        // message.
        if (wjBeginn > DateTime.MinValue || wjEnde > DateTime.MinValue) { helper.AddError(helper.Values.XbrlNames.GetXbrlKeyGcd(XbrlKeyGcd.BerichtsperiodeBilanzstichtag), "Es wurde Wirtschaftsjahr angegeben aber ohne Stichtag."); }
      }

      // The tax number is read once and used as the identifier of every context below.
      String elster = XbrlValuesManager.GetEmpfaengerGehoertZuElsterSteuernummer(helper.Values);

      // A single EUR unit is written. Facts whose data type is Duration, DateTime, ID or IDREF
      // reference it through unitRef "EUR" in CheckSetXmlUnitRefAttribute.
      helper.Writer.WriteStartElement("xbrli", "unit", null);
      helper.Writer.WriteAttributeString("id", "EUR");
      helper.Writer.WriteElementString("xbrli", "measure", null, "iso4217:EUR");
      helper.Writer.WriteEndElement();

      // The current-year instant and duration contexts are always written. If the dates were not
      // entered they carry MinValue, formatted as "0001-01-01".
      helper.Writer.WriteStartElement("xbrli", "context", null);
      XbrlValuesManager.SetXbrliContextIdentifier(helper.Writer, helper.Values.XbrlNames.GetXmlContextRef(XBRLPeriodTypes.Instant, false), elster);
      XbrlValuesManager.SetXbrliContextInstant(helper.Writer, stichtag);
      helper.Writer.WriteEndElement();

      helper.Writer.WriteStartElement("xbrli", "context", null);
      XbrlValuesManager.SetXbrliContextIdentifier(helper.Writer, helper.Values.XbrlNames.GetXmlContextRef(XBRLPeriodTypes.Duration, false), elster);
      XbrlValuesManager.SetXbrliContextPeriod(helper.Writer, wjBeginn, wjEnde);
      helper.Writer.WriteEndElement();

      // The previous-year dates are validated even when no previous-year contexts follow.
      XbrlValuesManager.GetBerichtsperiode(helper.Values, true, out DateTime stichtagVj, out DateTime wjBeginnVj, out DateTime wjEndeVj);
      if (stichtagVj > DateTime.MinValue)
      {
        if (wjBeginnVj > stichtagVj || wjEndeVj < stichtagVj) { helper.AddError(helper.Values.XbrlNames.GetXbrlKeyGcd(XbrlKeyGcd.BerichtsperiodeBilanzstichtagVj), "Der Stichtag liegt außerhalb des Wirtschaftsjahres."); }
      }
      else if (stichtagVj == DateTime.MinValue)
      {
        if (wjBeginnVj > DateTime.MinValue || wjEndeVj > DateTime.MinValue) { helper.AddError(helper.Values.XbrlNames.GetXbrlKeyGcd(XbrlKeyGcd.BerichtsperiodeBilanzstichtagVj), "Es wurde Wirtschaftsjahr angegeben aber ohne Stichtag."); }
      }

      // Previous-year contexts exist only when some value has previous-year data, which matches
      // the other places that use HasValueVorjahr to decide whether to write previous-year facts.
      if (helper.HasValueVorjahr)
      {
        helper.Writer.WriteStartElement("xbrli", "context", null);
        XbrlValuesManager.SetXbrliContextIdentifier(helper.Writer, helper.Values.XbrlNames.GetXmlContextRef(XBRLPeriodTypes.Instant, true), elster);
        XbrlValuesManager.SetXbrliContextInstant(helper.Writer, stichtagVj);
        helper.Writer.WriteEndElement();

        helper.Writer.WriteStartElement("xbrli", "context", null);
        XbrlValuesManager.SetXbrliContextIdentifier(helper.Writer, helper.Values.XbrlNames.GetXmlContextRef(XBRLPeriodTypes.Duration, true), elster);
        XbrlValuesManager.SetXbrliContextPeriod(helper.Writer, wjBeginnVj, wjEndeVj);
        helper.Writer.WriteEndElement();
      }

      // Each capital-account development of each partner gets its own duration context over the
      // current fiscal year. Its id is entw.ContextId, the same id WriteKapitalkontenentwicklung
      // puts on the facts.
      foreach (XbrlValues.XbrlValueKkeGes gesellschafter in helper.Values.Kapitalkontenentwicklung.Gesellschafter)
      {
        foreach (XbrlValues.XbrlValueKkeGesKtoEntw entw in gesellschafter.GetAlleEntwicklung())
        {
          XBRLName keyKontenart = null;
          XBRLName keyArtDeskatProp = null;
          XBRLName keySpezWirtschEigenart = null;
          XBRLName dimension = null;
          // The equity flag selects the Eigenkapital or the Fremdkapital dimension keys. All four
          // keys must resolve, otherwise the context for this development is skipped.
          if (entw.IsEigenkapital)
          {
            keyKontenart = helper.Values.XbrlNames.GetXbrlKeyKke(XbrlKeyKke.EigenkapitalDimKontenarten);
            keyArtDeskatProp = helper.Values.XbrlNames.GetXbrlKeyKke(XbrlKeyKke.EigenkapitalDimSteuerlicheUeberleitung);
            keySpezWirtschEigenart = helper.Values.XbrlNames.GetXbrlKeyKke(XbrlKeyKke.EigenkapitalDimSteuerbilanzwert);
            dimension = helper.Values.XbrlNames.GetXbrlKeyKke(XbrlKeyKke.EigenkapitalDimGesellschafterschluessel);
          }
          else
          {
            keyKontenart = helper.Values.XbrlNames.GetXbrlKeyKke(XbrlKeyKke.FremdkapitalDimKontenarten);
            keyArtDeskatProp = helper.Values.XbrlNames.GetXbrlKeyKke(XbrlKeyKke.FremdkapitalDimSteuerlicheUeberleitung);
            keySpezWirtschEigenart = helper.Values.XbrlNames.GetXbrlKeyKke(XbrlKeyKke.FremdkapitalDimSteuerbilanzwert);
            dimension = helper.Values.XbrlNames.GetXbrlKeyKke(XbrlKeyKke.FremdkapitalDimGesellschafterschluessel);
          }
          if (keyKontenart == null || keyArtDeskatProp == null || keySpezWirtschEigenart == null || dimension == null) { continue; }

          helper.Writer.WriteStartElement("xbrli", "context", null);
          XbrlValuesManager.SetXbrliContextIdentifier(helper.Writer, entw.ContextId, elster);
          XbrlValuesManager.SetXbrliContextPeriod(helper.Writer, wjBeginn, wjEnde);

          // The scenario has two explicit members: the development's account type on the
          // Kontenarten dimension, and the Steuerbilanzwert member on the SteuerlicheUeberleitung
          // dimension. A typed member carries the partner key.
          helper.Writer.WriteStartElement("xbrli", "scenario", null);
          helper.Writer.WriteStartElement("xbrldi", "explicitMember", null);
          helper.Writer.WriteAttributeString("dimension", XbrlValuesManager.GetXmlPraefix(helper.Values, keyKontenart, helper.OnlyGaap) + ":" + keyKontenart.NameOriginal);
          helper.Writer.WriteString(XbrlValuesManager.GetXmlPraefix(helper.Values, entw.XbrlKontenart, helper.OnlyGaap) + ":" + entw.XbrlKontenart.NameOriginal);
          helper.Writer.WriteEndElement();
          helper.Writer.WriteStartElement("xbrldi", "explicitMember", null);
          helper.Writer.WriteAttributeString("dimension", XbrlValuesManager.GetXmlPraefix(helper.Values, keyArtDeskatProp, helper.OnlyGaap) + ":" + keyArtDeskatProp.NameOriginal);
          helper.Writer.WriteString(XbrlValuesManager.GetXmlPraefix(helper.Values, keySpezWirtschEigenart, helper.OnlyGaap) + ":" + keySpezWirtschEigenart.NameOriginal);
          helper.Writer.WriteEndElement();
          helper.Writer.WriteStartElement("xbrldi", "typedMember", null);
          helper.Writer.WriteAttributeString("dimension", XbrlValuesManager.GetXmlPraefix(helper.Values, dimension, helper.OnlyGaap) + ":" + dimension.NameOriginal);
          // The typed member's element is written with the fixed prefix "de-gaap-ci" rather than
          // one taken from GetXmlPraefix.
          helper.Writer.WriteElementString("de-gaap-ci", "dim_keyType", null, gesellschafter.PartnerKey);
          helper.Writer.WriteEndElement();
          helper.Writer.WriteEndElement();

          helper.Writer.WriteEndElement();
        }
      }

      // Contexts for the special-profit section are written only for the same elements that
      // WriteXmlValue will later emit as facts, so the filters below copy the ones used on the
      // fact side.
      if (XbrlValuesManager.IsBilanzFuerWirtschGeschOderBetriebGewerblArt(helper.Values))
      {
        // Only the first section of this kind in the current category is walked. A missing section
        // writes no such contexts.
        var berichtsbestandteil = helper.Values.XbrlNames.GetFirstSection(helper.Category, XBRLSections.SteuerlicheGewinnBesondereFaelle);
        if (berichtsbestandteil != null)
        {
          XBRLName key = null;
          XBRLName keyContext = helper.Values.XbrlNames.GetXbrlKeyStGewBes(XbrlKeyStGewBes.Name);
          // Abstract elements and item types other than DateOrDuration and Monetary never become
          // facts, so they get no context either.
          foreach (var xbrlValue in berichtsbestandteil.GetFlatChilds())
          {
            if (xbrlValue.IsAbstract) { continue; }
            if (xbrlValue.ItemType != XBRLItemTypes.DateOrDuration && xbrlValue.ItemType != XBRLItemTypes.Monetary) { continue; }

            // Balance-sheet areas use the BilanzPosition typed dimension and profit-and-loss areas
            // use GuVPosition. Any other area gets no context.
            switch (xbrlValue.Bereich)
            {
              case GliederungBereich.Aktiv: case GliederungBereich.Passiv:
                key = helper.Values.XbrlNames.GetXbrlKeyStGewBes(XbrlKeyStGewBes.BilanzPosition);
                break;
              case GliederungBereich.Aufwand: case GliederungBereich.Ertrag: case GliederungBereich.Ergebnis:
                key = helper.Values.XbrlNames.GetXbrlKeyStGewBes(XbrlKeyStGewBes.GuVPosition);
                break;
              default:
                continue;
            }
            // The same skip rules apply as in WriteXmlValue, followed by the mandatory-or-value
            // test from HasMussfeldOrValues. Example: an optional Monetary element without input
            // gets no context.
            if (key == null || keyContext == null) { continue; }
            if (xbrlValue.NamesList.SpecialXmlHandling(xbrlValue, helper.Writer, stichtag.Year, helper.OnlyGaap)) { continue; }
            if (IgnoreField(xbrlValue)) { continue; }
            if (XbrlValuesManager.IgnoreElement(helper.Values, xbrlValue)) { continue; }

            XbrlValues.XbrlValue xv = XbrlValuesManager.GetFirstValue(helper.Values, xbrlValue);
            XbrlValuesManager.HasMussfeldOrValues(helper, xbrlValue, xv, out Boolean mussfeld, out Boolean bvalue, out Boolean? bvaluevj);
            if (!mussfeld && !bvalue) { continue; }

            helper.Writer.WriteStartElement("xbrli", "context", null);
            // GetContextIdWGB yields the same id that StartXmlElement writes as contextRef for
            // this element.
            XbrlValuesManager.SetXbrliContextIdentifier(helper.Writer, XbrlValuesManager.GetContextIdWGB(xbrlValue), elster);

            // Duration elements get the fiscal-year period and Instant elements get the balance
            // date. Any other period type leaves the context without a period element.
            if (xbrlValue.PeriodType == XBRLPeriodTypes.Duration) { XbrlValuesManager.SetXbrliContextPeriod(helper.Writer, wjBeginn, wjEnde); }
            else if (xbrlValue.PeriodType == XBRLPeriodTypes.Instant) { XbrlValuesManager.SetXbrliContextInstant(helper.Writer, stichtag); }

            helper.Writer.WriteStartElement("xbrli", "scenario", null);
            helper.Writer.WriteStartElement("xbrldi", "explicitMember", null);
            helper.Writer.WriteAttributeString("dimension", XbrlValuesManager.GetXmlPraefix(helper.Values, keyContext, helper.OnlyGaap) + ":" + keyContext.NameOriginal);
            helper.Writer.WriteString(XbrlValuesManager.GetXmlPraefix(helper.Values, xbrlValue, helper.OnlyGaap) + ":" + xbrlValue.NameOriginal);
            helper.Writer.WriteEndElement();
            helper.Writer.WriteStartElement("xbrldi", "typedMember", null);
            helper.Writer.WriteAttributeString("dimension", XbrlValuesManager.GetXmlPraefix(helper.Values, key, helper.OnlyGaap) + ":" + key.NameOriginal);
            helper.Writer.WriteElementString("de-gaap-ci", "dim_keyType", null, "Betrieb gewerblicher Art");
            helper.Writer.WriteEndElement();
            helper.Writer.WriteEndElement();

            helper.Writer.WriteEndElement();
          }
        }
      }

      // One context is written per fixed-asset schedule position. Its id pos.XmlContextId is the
      // contextRef that WriteAnhangAnlagenspiegel puts on the schedule facts.
      if (XbrlValuesManager.IsMitAnlagenspiegel(helper.Values))
      {
        // Both members are explicit: the position on the schedule's KeyPositionen dimension, and
        // the tax-balance value member on the KeyWert dimension.
        foreach (var pos in helper.Values.Anlagenspiegel.GetXmlValuePositions(true))
        {
          helper.Writer.WriteStartElement("xbrli", "context", null);
          XbrlValuesManager.SetXbrliContextIdentifier(helper.Writer, pos.XmlContextId, elster);
          XbrlValuesManager.SetXbrliContextPeriod(helper.Writer, wjBeginn, wjEnde);

          helper.Writer.WriteStartElement("xbrli", "scenario", null);
          helper.Writer.WriteStartElement("xbrldi", "explicitMember", null);
          helper.Writer.WriteAttributeString("dimension", XbrlValuesManager.GetXmlPraefix(helper.Values, helper.Values.Anlagenspiegel.KeyPositionen, helper.OnlyGaap) + ":" + helper.Values.Anlagenspiegel.KeyPositionen.NameOriginal);
          helper.Writer.WriteString(XbrlValuesManager.GetXmlPraefix(helper.Values, pos.KeyAnlagenspiegel, helper.OnlyGaap) + ":" + pos.KeyAnlagenspiegel.NameOriginal);
          helper.Writer.WriteEndElement();
          helper.Writer.WriteStartElement("xbrldi", "explicitMember", null);
          helper.Writer.WriteAttributeString("dimension", XbrlValuesManager.GetXmlPraefix(helper.Values, helper.Values.Anlagenspiegel.KeyWert, helper.OnlyGaap) + ":" + helper.Values.Anlagenspiegel.KeyWert.NameOriginal);
          helper.Writer.WriteString(XbrlValuesManager.GetXmlPraefix(helper.Values, helper.Values.Anlagenspiegel.KeyWertSteuerbilanz, helper.OnlyGaap) + ":" + helper.Values.Anlagenspiegel.KeyWertSteuerbilanz.NameOriginal);
          helper.Writer.WriteEndElement();
          helper.Writer.WriteEndElement();

          helper.Writer.WriteEndElement();
        }
      }
    }
    /// <summary>Erstellt eine XML Datei des <see cref="XbrlValues"/>.</summary>
    /// <param name="xtw">xtw</param>
    /// <param name="contextId">contextId</param>
    /// <param name="steuernummer">steuernummer</param>
    private static void SetXbrliContextIdentifier(XmlTextWriter xtw, String contextId, String steuernummer)
    {
      // The id attribute must be written straight after the context start tag, before any child
      // element, so callers call this first. The identifier uses a fixed scheme and the tax number
      // passed in.
      xtw.WriteAttributeString("id", contextId);
      xtw.WriteStartElement("xbrli", "entity", null);
      xtw.WriteStartElement("xbrli", "identifier", null);
      xtw.WriteAttributeString("scheme", "http://www.rzf-nrw.de/Steuernummer");
      xtw.WriteString(steuernummer);
      xtw.WriteEndElement();
      xtw.WriteEndElement();
    }
    /// <summary>Erstellt eine XML Datei des <see cref="XbrlValues"/>.</summary>
    /// <param name="xtw">xtw</param>
    /// <param name="wjBeginn">wjBeginn</param>
    /// <param name="wjEnde">wjEnde</param>
    private static void SetXbrliContextPeriod(XmlTextWriter xtw, DateTime wjBeginn, DateTime wjEnde)
    {
      xtw.WriteStartElement("xbrli", "period", null);
      // Both dates are written as "yyyy-MM-dd". Example: 1 Jan 2023 becomes "2023-01-01", and
      // MinValue becomes "0001-01-01".
      xtw.WriteElementString("xbrli", "startDate", null, wjBeginn.ToString("yyyy-MM-dd"));
      xtw.WriteElementString("xbrli", "endDate", null, wjEnde.ToString("yyyy-MM-dd"));
      xtw.WriteEndElement();
    }
    /// <summary>Erstellt eine XML Datei des <see cref="XbrlValues"/>.</summary>
    /// <param name="xtw">xtw</param>
    /// <param name="stichtag">stichtag</param>
    private static void SetXbrliContextInstant(XmlTextWriter xtw, DateTime stichtag)
    {
      xtw.WriteStartElement("xbrli", "period", null);
      // An instant period holds one date, in the same "yyyy-MM-dd" form as the duration dates.
      xtw.WriteElementString("xbrli", "instant", null, stichtag.ToString("yyyy-MM-dd"));
      xtw.WriteEndElement();
    }


    #region - Sonstige Methoden mit Berücksichtigung der Formel beim Schreiben
    /// <summary>Gibt an, ob das Feld zulässig geschrieben werden kann.</summary>
    /// <param name="values"><see cref="XbrlValues"/>-Instanz, für die die Informationen geschrieben werden sollen</param>
    /// <param name="xn"><see cref="XBRLName"/>-Instanz</param>
    /// <returns>Anzeiger, ob das Feld zulässig geschrieben werden kann</returns>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static Boolean ValidElement(this XbrlValues values, XBRLName xn)
    {
      if (values == null) { throw new ArgumentNullException("values"); }
      if (xn == null) { throw new ArgumentNullException("xn"); }

      // The public overload checks against the entered choices (checkForXml false). The XML writer
      // uses checkForXml true, where only IgnoreElement and the category match in
      // ValidXmlElementBranchen can reject an element.
      return XbrlValuesManager.ValidElement(values, xn, false);
    }
    /// <summary>Gibt an, ob das Feld zulässig geschrieben werden kann.</summary>
    /// <param name="values"><see cref="XbrlValues"/>-Instanz, für die die Informationen geschrieben werden sollen</param>
    /// <param name="xn"><see cref="XBRLName"/>-Instanz</param>
    /// <param name="checkForXml">Indikator zur Angabe, dass der Export in XML vorgenommen wird</param>
    /// <returns>Anzeiger, ob das Feld zulässig geschrieben werden kann</returns>
    private static Boolean ValidElement(XbrlValues values, XBRLName xn, Boolean checkForXml)
    {
      if (values == null) { throw new ArgumentNullException("values"); }
      if (xn == null) { throw new ArgumentNullException("xn"); }

      // The checks run in this order and the first failure decides. IgnoreElement runs first
      // because it does not depend on any entered choice.
      if (XbrlValuesManager.IgnoreElement(values, xn)) { return false; }
      if (!XbrlValuesManager.ValidXmlElementBerichtsbestandteil(values, xn, checkForXml)) { return false; }
      if (!XbrlValuesManager.ValidXmlElementLegalform(values, xn, checkForXml)) { return false; }
      if (!XbrlValuesManager.ValidXmlElementKindOfFinancial(values, xn, checkForXml)) { return false; }
      if (!XbrlValuesManager.ValidXmlElementTypeOperationResult(values, xn, checkForXml)) { return false; }
      if (!XbrlValuesManager.ValidXmlElementBranchen(values, xn, checkForXml)) { return false; }
      return true;
    }
    /// <summary>Gibt an, ob das Element für diesen Berichtstyp nicht zulässig ist. Das kann auch sein, weil es laut XBRL Taxonomie überflüssig ist.</summary>
    /// <param name="values"><see cref="XbrlValues"/>-Instanz, für die die Informationen geschrieben werden sollen</param>
    /// <param name="xn"><see cref="XBRLName"/>-Instanz</param>
    /// <returns>Anzeiger, ob das Element für diesen Berichtstyp nicht zulässig ist</returns>
    private static Boolean IgnoreElement(XbrlValues values, XBRLName xn)
    {
      if (values == null) { throw new ArgumentNullException("values"); }
      if (xn == null) { throw new ArgumentNullException("xn"); }

      // These two profit-change elements are never written, for any version.
      if (xn.NameOriginal == "is.netIncome.collItemChangeProfitHbst" || xn.NameOriginal == "isBanks.netIncome.collItemChangeProfitHbst") { return true; }
      
      // From taxonomy version 2 on, the special-section comment element and the
      // consolidation-surplus element are also suppressed.
      if ((int)xn.NamesList.Version >= 2)
      {
        if (xn.SectionType == XBRLSections.SteuerlicheGewinnBesondereFaelle)
        {
          if (xn.NameOriginal == "bs.eqLiab.equity.revenueRes.special.comment") { return true; }
        }

        if (xn.NameOriginal == "bs.eqLiab.otherSpecRes.consolSurplus") { return true; }
      }

      // The names list can still reject the element based on values.Stichtag.
      if (xn.NamesList.IgnoreField(xn, values.Stichtag)) { return true; }

      return false;
    }
    /// <summary>Gibt an, ob das Element für diesen Berichtstyp nicht zulässig ist. Das kann auch sein, weil es laut XBRL Taxonomie überflüssig ist.</summary>
    /// <param name="values"><see cref="XbrlValues"/>-Instanz, für die die Informationen geschrieben werden sollen</param>
    /// <param name="xn"><see cref="XBRLName"/>-Instanz</param>
    /// <param name="checkForXml">Indikator zur Angabe, dass der Export in XML vorgenommen wird</param>
    /// <returns>Anzeiger, ob das Element für diesen Berichtstyp nicht zulässig ist</returns>
    private static Boolean ValidXmlElementBerichtsbestandteil(XbrlValues values, XBRLName xn, Boolean checkForXml)
    {
      if (values == null) { throw new ArgumentNullException("values"); }
      if (xn == null) { throw new ArgumentNullException("xn"); }

      // GCD elements pass every section check, and the XML export skips this check entirely.
      if (xn.CategoryType == XBRLCategoryTypes.GCD) { return true; }
      if (checkForXml) { return true; }

      // Elements with fiscal key AnhangAnlageverzeichnis are valid only when the report-component choice (Berichtsbestandteile)
      // contains the element keyed BerichtsbestandteileAnlagenverzeichnis. An empty choice rejects them.
      if (xn.NamesList.GetXbrlKeyFiscal(xn) == XbrlKeyFiscal.AnhangAnlageverzeichnis)
      {
        XBRLName b= values.XbrlNames.GetXbrlKeyGcd(XbrlKeyGcd.Berichtsbestandteile);
        XBRLName m= values.XbrlNames.GetXbrlKeyGcd(XbrlKeyGcd.BerichtsbestandteileAnlagenverzeichnis);
        XbrlValues.XbrlValue valueB = b == null ? null : XbrlValuesManager.GetFirstValue(values, b);
        return (valueB != null && m != null && !String.IsNullOrEmpty(valueB.Wert) && valueB.GetChoiceEntries().Contains(m.NameOriginal));
      }
      else
      {
        // No chosen section means no restriction. Otherwise the element's section must be one of
        // the chosen ones.
        var lst = XbrlValuesManager.GetSections(values);
        return lst.Count > 0 ? lst.Contains(xn.SectionType) : true;
      }
    }
    /// <summary>Gibt an, ob das Element für diesen Berichtstyp nicht zulässig ist. Das kann auch sein, weil es laut XBRL Taxonomie überflüssig ist.</summary>
    /// <param name="values"><see cref="XbrlValues"/>-Instanz, für die die Informationen geschrieben werden sollen</param>
    /// <param name="xn"><see cref="XBRLName"/>-Instanz</param>
    /// <param name="checkForXml">Indikator zur Angabe, dass der Export in XML vorgenommen wird</param>
    /// <returns>Anzeiger, ob das Element für diesen Berichtstyp nicht zulässig ist</returns>
    private static Boolean ValidXmlElementLegalform(XbrlValues values, XBRLName xn, Boolean checkForXml)
    {
      if (values == null) { throw new ArgumentNullException("values"); }
      if (xn == null) { throw new ArgumentNullException("xn"); }

      // The element passes when it is a GCD element, has no legal-form restriction, or is checked
      // for XML, and also when no legal form was entered.
      if (xn.CategoryType == XBRLCategoryTypes.GCD) { return true; }
      if (xn.LegalForms == XBRLLegalForms.None) { return true; }
      if (checkForXml) { return true; }

      XBRLName n = values.XbrlNames.GetXbrlKeyGcd(XbrlKeyGcd.UnternehmensinformationRechtsform);
      XbrlValues.XbrlValue value = n == null ? null : XbrlValuesManager.GetFirstValue(values, n);
      if (value != null && !String.IsNullOrEmpty(value.Wert))
      {
        XBRLLegalForms rechtsformValue = XBRLLegalForms.None;

        // Valid when any entered legal form shares at least one flag with the element's
        // LegalForms. Example: an element allowing A|B with an entry mapping to B passes, and one
        // mapping only to C fails.
        foreach (var chc in value.GetChoiceEntries())
        {
          XBRLName c;
          if (!values.XbrlNames.TryGetXbrl(chc, out c)) { continue; }

          rechtsformValue = values.XbrlNames.GetRechtsformLegalForm(c.NameOriginal);

          foreach (var rc in Enum.GetValues(typeof(XBRLLegalForms)).Cast<XBRLLegalForms>())
          {
            if (rc == XBRLLegalForms.None) { continue; }
            // Testing flag by flag, with None skipped, is how two masks are checked for a common
            // bit.
            if ((xn.LegalForms & rc) != XBRLLegalForms.None && (rechtsformValue & rc) != XBRLLegalForms.None) { return true; }
          }
        }
        return false;
      }
      return true;
    }
    /// <summary>Gibt an, ob das Element für diesen Berichtstyp nicht zulässig ist. Das kann auch sein, weil es laut XBRL Taxonomie überflüssig ist.</summary>
    /// <param name="values"><see cref="XbrlValues"/>-Instanz, für die die Informationen geschrieben werden sollen</param>
    /// <param name="xn"><see cref="XBRLName"/>-Instanz</param>
    /// <param name="checkForXml">Indikator zur Angabe, dass der Export in XML vorgenommen wird</param>
    /// <returns>Anzeiger, ob das Element für diesen Berichtstyp nicht zulässig ist</returns>
    private static Boolean ValidXmlElementKindOfFinancial(XbrlValues values, XBRLName xn, Boolean checkForXml)
    {
      if (values == null) { throw new ArgumentNullException("values"); }
      if (xn == null) { throw new ArgumentNullException("xn"); }

      // Same structure as ValidXmlElementLegalform, but the masks come from the
      // financial-institution kinds of the InstitutsschluesselKreditinstitute entry.
      if (xn.CategoryType == XBRLCategoryTypes.GCD) { return true; }
      if (xn.KindOfFinancialInstitutions == XBRLKindOfFinancialInstitutions.None) { return true; }
      if (checkForXml) { return true; }

      // No entered institution key means no restriction, and the element passes.
      XBRLName n = values.XbrlNames.GetXbrlKeyGcd(XbrlKeyGcd.InstitutsschluesselKreditinstitute);
      XbrlValues.XbrlValue value = n == null ? null : XbrlValuesManager.GetFirstValue(values, n);
      if (value != null && !String.IsNullOrEmpty(value.Wert))
      {
        XBRLKindOfFinancialInstitutions ginanzinstitutionenanzeigenValue = XBRLKindOfFinancialInstitutions.None;

        foreach (var chc in value.GetChoiceEntries())
        {
          XBRLName c;
          if (!values.XbrlNames.TryGetXbrl(chc, out c)) { continue; }

          ginanzinstitutionenanzeigenValue = values.XbrlNames.GetKindOfFinancialInstitutions(c.NameOriginal);

          foreach (var rc in Enum.GetValues(typeof(XBRLKindOfFinancialInstitutions)).Cast<XBRLKindOfFinancialInstitutions>())
          {
            if (rc == XBRLKindOfFinancialInstitutions.None) { continue; }
            if ((xn.KindOfFinancialInstitutions & rc) != XBRLKindOfFinancialInstitutions.None && (ginanzinstitutionenanzeigenValue & rc) != XBRLKindOfFinancialInstitutions.None) { return true; }
          }
        }
        return false;
      }
      return true;
    }
    /// <summary>Gibt an, ob das Element für diesen Berichtstyp nicht zulässig ist. Das kann auch sein, weil es laut XBRL Taxonomie überflüssig ist.</summary>
    /// <param name="values"><see cref="XbrlValues"/>-Instanz, für die die Informationen geschrieben werden sollen</param>
    /// <param name="xn"><see cref="XBRLName"/>-Instanz</param>
    /// <param name="checkForXml">Indikator zur Angabe, dass der Export in XML vorgenommen wird</param>
    /// <returns>Anzeiger, ob das Element für diesen Berichtstyp nicht zulässig ist</returns>
    private static Boolean ValidXmlElementTypeOperationResult(XbrlValues values, XBRLName xn, Boolean checkForXml)
    {
      if (values == null) { throw new ArgumentNullException("values"); }
      if (xn == null) { throw new ArgumentNullException("xn"); }

      if (xn.CategoryType == XBRLCategoryTypes.GCD) { return true; }
      // Unknown and Neutral elements are independent of the GuV format and always pass.
      if (xn.TypeOperatingResult == XBRLTypeOperatingResults.Unknown || xn.TypeOperatingResult == XBRLTypeOperatingResults.Neutral) { return true; }
      if (checkForXml) { return true; }

      XBRLName n = values.XbrlNames.GetXbrlKeyGcd(XbrlKeyGcd.GuVFormat);
      XbrlValues.XbrlValue value = n == null ? null : XbrlValuesManager.GetFirstValue(values, n);
      if (value != null && !String.IsNullOrEmpty(value.Wert))
      {
        foreach (var chc in value.GetChoiceEntries())
        {
          XBRLName c;
          if (!values.XbrlNames.TryGetXbrl(chc, out c)) { continue; }

          var key = values.XbrlNames.GetXbrlKeyGcd(c);

          // The first recognised operating-result choice decides the outcome. The GKV format accepts only
          // comparative elements, the UKV format only period-based ones, and a later entry is never
          // looked at.
          if (key == XbrlKeyGcd.GuVFormatGesamtkostenverfahren) { return xn.TypeOperatingResult == XBRLTypeOperatingResults.GKV; }
          if (key == XbrlKeyGcd.GuVFormatUmsatzkostenverfahren) { return xn.TypeOperatingResult == XBRLTypeOperatingResults.UKV; }
        }
        // A filled entry that names neither format excludes every element that
        // depends on the operating-result type.
        return false;
      }
      // A missing or empty GuV format keeps every element, so both the GKV and the UKV elements
      // stay eligible.
      return true;
    }
    /// <summary>Gibt an, ob das Element für diesen Berichtstyp nicht zulässig ist. Das kann auch sein, weil es laut XBRL Taxonomie überflüssig ist.</summary>
    /// <param name="values"><see cref="XbrlValues"/>-Instanz, für die die Informationen geschrieben werden sollen</param>
    /// <param name="xn"><see cref="XBRLName"/>-Instanz</param>
    /// <param name="checkForXml">Indikator zur Angabe, dass der Export in XML vorgenommen wird</param>
    /// <returns>Anzeiger, ob das Element für diesen Berichtstyp nicht zulässig ist</returns>
    private static Boolean ValidXmlElementBranchen(XbrlValues values, XBRLName xn, Boolean checkForXml)
    {
      if (values == null) { throw new ArgumentNullException("values"); }
      if (xn == null) { throw new ArgumentNullException("xn"); }

      // GCD elements pass. For XML export only the exact category match with the report counts,
      // and industry masks are ignored.
      if (xn.CategoryType == XBRLCategoryTypes.GCD) { return true; }

      XBRLCategoryTypes berichtstypBranche = XbrlValuesManager.GetCategory(values);
      if (checkForXml) { return berichtstypBranche == xn.CategoryType; }

      // An element of the report's own category without any industry restriction passes without
      // looking at the entered industries.
      if (berichtstypBranche == xn.CategoryType && xn.Branchen == XBRLBranchen.Undefiniert) { return true; }

      XBRLName nebenBerichtstyp = null;
      Boolean hasNebenBerichtstyp = false;

      // The first entered industry that overlaps the element's industry mask makes it valid.
      foreach (var xbrlBranche in XbrlValuesManager.GetBranchen(values)) // mehrere Branchen erlaubt
      {
        if ((xn.Branchen & xbrlBranche) != XBRLBranchen.Undefiniert) { return true; }

        var berichtstypBrancheEins = XbrlValuesManager.GetCategory(xbrlBranche);

        if (berichtstypBranche == berichtstypBrancheEins && xn.Branchen == XBRLBranchen.Undefiniert)
        {
          if (berichtstypBranche == xn.CategoryType) { return true; }
          // An element that also belongs to the report's category is looked up by path in that
          // category once. hasNebenBerichtstyp caches the lookup even when it returns null.
          if (xn.CategoriesToo.Contains(berichtstypBranche))
          {
            if (!hasNebenBerichtstyp)
            {
              hasNebenBerichtstyp = true;
              // Example: a FI report with the industry FI and a GAAP element whose CategoriesToo
              // holds FI is valid when its FI counterpart has no industry restriction or includes
              // FI.
              nebenBerichtstyp = values.XbrlNames.FindXbrl(xn.Path, berichtstypBranche);
            }
            if (nebenBerichtstyp != null)
            {
              if (nebenBerichtstyp.Branchen == XBRLBranchen.Undefiniert || (nebenBerichtstyp.Branchen & xbrlBranche) != XBRLBranchen.Undefiniert) { return true; }
            }
          }
        }
      }
      return false;
    }
    #endregion
    #region - Helper-Methoden
    /// <summary>Schreibt das Element mit dem angegebenen Wert in den <see cref="XbrlHelpWriter"/>.</summary>
    /// <param name="helper"><see cref="XbrlHelpWriter"/>-Instanz</param>
    /// <param name="xn"><see cref="XBRLName"/>-Instanz</param>
    /// <param name="xv"><inheritdoc cref="XbrlValues.XbrlValue" path="*"/><br/><see cref="XbrlValues.XbrlValue"/>-Instanz oder <c>null</c>, wenn nur ein Tag ohne Eingabe gesetzt werden soll (z.B. Summe-Felder von Vorjahren)</param>
    private static void WriteXmlValue(XbrlHelpWriter helper, XBRLName xn, XbrlValues.XbrlValue xv)
    {
      // Children of a choice are written through the choice's own NMTOKEN value in WriteValue, not
      // here. Only DateOrDuration containers and Monetary items go any further.
      if (xn.XmlParent != null && xn.XmlParent.IsChoice) { return; }
      if (xn.ItemType != XBRLItemTypes.DateOrDuration && xn.ItemType != XBRLItemTypes.Monetary) { return; }

      // SpecialXmlHandling may write the element itself, and a true result means nothing more is
      // done.
      if (xn.NamesList.SpecialXmlHandling(xn, helper.Writer, helper.Stichtag.Year, helper.OnlyGaap)) { return; }
      if (XbrlValuesManager.IgnoreField(xn)) { return; }
      // checkForXml true means only IgnoreElement and the category test of ValidXmlElementBranchen
      // can stop the fact here.
      if (!XbrlValuesManager.ValidElement(helper.Values, xn, true)) { return; }

      // When the capital account development is active, the whole section is replaced by the
      // per-partner output. Only the element keyed Kapitalkontenentwicklung triggers it, so the output is written
      // exactly once, and every other element of the section is dropped.
      if (xn.SectionType == XBRLSections.KapitalkontenentwicklungPersonenhandelsgesellschaften && helper.Values.Kapitalkontenentwicklung.IsActive)
      {
        if (helper.Values.XbrlNames.GetXbrlKeyKke(xn) == XbrlKeyKke.Kapitalkontenentwicklung) // Kapitalkontenentwicklung_xx
        {
          XbrlValuesManager.WriteKapitalkontenentwicklung(helper);
        }
        return;
      }

      // WriteAnhang writes the fixed-asset schedule facts when it meets the table's parent. From
      // taxonomy version 4 on it claims every element of these sections except the
      // Anlageverzeichnis ones, so for those elements the generic writing below never runs.
      if (xn.SectionType == XBRLSections.Anhang || xn.SectionType == XBRLSections.AusgewählteKennzahlen)
      {
        if (XbrlValuesManager.WriteAnhang(helper, xn)) { return; }
      }

      // With BVV active, every element of this section is taken over. Only the element at KeyBVV's
      // path writes the BVV facts, and all others are dropped.
      if (xn.SectionType == XBRLSections.ErgaenzendeAngaben && XbrlValuesManager.WriteBVV(helper, xn)) { return; }

      // In the special-profit section, nothing is written unless the report is a balance for a
      // public-sector or municipal business. For such reports an abstract element is not written
      // itself, but each of its XmlChilds is written with the child values whose Xbrl matches it.
      if (xn.SectionType == XBRLSections.SteuerlicheGewinnBesondereFaelle)
      {
        if (xn.IsAbstract || !XbrlValuesManager.IsBilanzFuerWirtschGeschOderBetriebGewerblArt(helper.Values))
        {
          if (!XbrlValuesManager.IsBilanzFuerWirtschGeschOderBetriebGewerblArt(helper.Values)){ return; }
          foreach (var child in xn.XmlChilds)
          {
            if (xv == null){XbrlValuesManager.WriteXmlValue(helper, child, null);}
            else
            {
              foreach (var xvChild in xv.ChildValues)
              {
                if (xvChild.Xbrl != child) { continue; }
                XbrlValuesManager.WriteXmlValue(helper, child, xvChild);
              }
            }
          }
          return;
        }
      }

      // A non-choice DateOrDuration element is a container. It is opened only when CheckChilds
      // finds its own value, a mandatory child or a filled child value, and it is written in the
      // current-year context only.
      if (xn.ItemType == XBRLItemTypes.DateOrDuration && !xn.IsChoice)
      {
        if (XbrlValuesManager.CheckChilds(helper.Values, xn, xv))
        {
          XbrlValuesManager.StartXmlElement(helper, xn, xv, false);

          // Each child receives its matching stored values. A child without a value is still
          // passed null, so its own mandatory nil fact can be written.
          foreach (var child in xn.XmlChilds)
          {
            Boolean bChildHandled = false;

            if (xv != null)
            {
              foreach (var xvChild in xv.ChildValues)
              {
                if (xvChild.Xbrl != child) { continue; }
                XbrlValuesManager.WriteXmlValue(helper, child, xvChild);
                bChildHandled = true;
              }
            }

            if (!bChildHandled)
            {
              XbrlValuesManager.WriteXmlValue(helper, child, null);
            }
          }
          XbrlValuesManager.EndXmlElement(helper.Writer);
        }
      }
      else
      {
        // bExistsValueVj is null when previous-year output does not apply, and that year is then
        // skipped entirely in the loop below.
        XbrlValuesManager.HasMussfeldOrValues(helper, xn, xv, out Boolean bMussfeld, out Boolean bExistsValue, out Boolean? bExistsValueVj);
        // One entry per year. A null value object gives empty texts, which means "no value" for
        // the year decisions below.
        var aValueData = new (Boolean isVorjahr, String value, Boolean? existsValue)[] { (false, xv?.Wert ?? String.Empty, bExistsValue), (true, xv?.WertVorjahr ?? String.Empty, bExistsValueVj) }; 
        foreach ((Boolean isVorjahr, String value, Boolean? bExists) in aValueData)
        {
          if (!bExists.HasValue) { continue; }
          // A filled value is always written. A choice without input is written only when it is
          // mandatory or when at least one of its children is mandatory.
          if (bExists.Value || xn.IsChoice)
          {
            Boolean bWrite = true;
            if (xn.IsChoice && !bMussfeld && !bExists.Value)
            {
              bWrite = xn.XmlChilds.Any(x => XbrlValuesManager.IsMussfeld(helper.Values, x));
            }
            if (bWrite)
            {
              XbrlValuesManager.StartXmlElement(helper, xn, xv, isVorjahr);
              XbrlValuesManager.WriteValue(helper, xn, value, isVorjahr);
              XbrlValuesManager.EndXmlElement(helper.Writer);
            }
          }
          else if (bMussfeld && xn.Nillable)
          {
            // A mandatory, nillable element without input becomes an empty fact with xsi:nil.
            // Example: with previous-year data present it produces two nil facts, one per year
            // context.
            XbrlValuesManager.StartXmlElement(helper, xn, xv, isVorjahr);
            XbrlValuesManager.CheckSetXmlUnitRefAttribute(helper.Writer, xn);
            XbrlValuesManager.SetXmlNilAttribute(helper.Writer);
            XbrlValuesManager.EndXmlElement(helper.Writer);
          }
        }
      }
    }
    /// <summary>Schreibt das Element mit dem angegebenen Wert in den <see cref="XbrlHelpWriter"/>.</summary>
    /// <param name="helper"><see cref="XbrlHelpWriter"/>-Instanz</param>
    /// <param name="xn"><see cref="XBRLName"/>-Instanz</param>
    /// <param name="xv"><inheritdoc cref="XbrlValues.XbrlValue" path="*"/><br/><see cref="XbrlValues.XbrlValue"/>-Instanz oder <c>null</c>, wenn nur ein Tag ohne Eingabe gesetzt werden soll (z.B. Summe-Felder von Vorjahren)</param>
    private static void HasMussfeldOrValues(XbrlHelpWriter helper, XBRLName xn, XbrlValues.XbrlValue xv, out Boolean bMussfeld, out Boolean bExistsValue, out Boolean? bExistsValueVj)
    {
      // Mandatory status and value presence are computed for the current year, and for the
      // previous year only when some value has previous-year data.
      bMussfeld = XbrlValuesManager.IsMussfeld(helper.Values, xn);

      bExistsValue = !String.IsNullOrEmpty(xv?.Wert);
      bExistsValueVj = helper.HasValueVorjahr ? new Boolean?(!String.IsNullOrEmpty(xv?.WertVorjahr)) : null;

      // An empty, optional non-container returns early unless it is a "davon" candidate with
      // qualifying children. The early return also skips the permission and table-of-contents
      // adjustments below.
      if (!bExistsValue && xn.ItemType != XBRLItemTypes.DateOrDuration && !bMussfeld)
      {
        if (!bExistsValue && !bMussfeld && XbrlValuesManager.CheckAsDavon(xn))
        {
          bMussfeld = XbrlValuesManager.CheckChilds(helper.Values, xn, xv);
        }
        if (!bMussfeld) { return; }
      }

      // For an element not permitted in this report, its mandatory status may be cleared, and a
      // value that parses to zero counts as absent. Example: "0" makes bExistsValue false, so the
      // fact is not written. Parsing uses the current culture.
      if (xv != null && XbrlValuesManager.IsNotPermittedFor(helper.Values, xn, out var bNMussfeldIsNoMussfeld))
      {
        if (bNMussfeldIsNoMussfeld) { bMussfeld = false; }

        if (!String.IsNullOrEmpty(xv.Wert) && Decimal.TryParse(xv.Wert, out var d) && d == decimal.Zero) { bExistsValue = false; }
        if (helper.HasValueVorjahr && !String.IsNullOrEmpty(xv.WertVorjahr) && Decimal.TryParse(xv.WertVorjahr, out var dVorjahr) && dVorjahr == decimal.Zero) { bExistsValueVj = false; }
      }

      // Table-of-contents elements never get a previous-year fact.
      if (xn.SectionType == XBRLSections.Inhaltsverzeichnis) { bExistsValueVj = null; }
    }
    /// <summary>Schreibt das Element mit dem angegebenen Wert in den <see cref="XbrlHelpWriter"/>.</summary>
    /// <param name="helper"><see cref="XbrlHelpWriter"/>-Instanz</param>
    /// <param name="xn"><see cref="XBRLName"/>-Instanz</param>
    /// <returns>Anzeiger, ob dass Abschnitt Anhang gefunden wurde</returns>
    private static Boolean WriteAnhang(XbrlHelpWriter helper, XBRLName xn)
    {
      // Anlageverzeichnis elements are left to the generic writer in WriteXmlValue.
      if (xn.NamesList.GetXbrlKeyFiscal(xn) == XbrlKeyFiscal.AnhangAnlageverzeichnis) { return false; }

      // The schedule facts are written only for the element that is the parent of the schedule
      // table. For every other element this call writes nothing.
      XbrlValuesManager.WriteAnhangAnlagenspiegel(helper, xn);

      // Below version 4 the result is false, so the generic writing in WriteXmlValue also runs for
      // the element.
      if ((int)helper.Values.XbrlNames.Version < 4) { return false; }

      return true;
    }
    /// <summary>Schreibt das Element mit dem angegebenen Wert in den <see cref="XbrlHelpWriter"/>.</summary>
    /// <param name="helper"><see cref="XbrlHelpWriter"/>-Instanz</param>
    /// <param name="xn"><see cref="XBRLName"/>-Instanz</param>
    private static void WriteAnhangAnlagenspiegel(XbrlHelpWriter helper, XBRLName xn)
    {
      // The fixed-asset schedule must be active, and xn must be the parent of KeyTabelle, so the
      // schedule is written exactly once.
      if (!XbrlValuesManager.IsMitAnlagenspiegel(helper.Values)) { return; }
      if (xn.Path != helper.Values.Anlagenspiegel.KeyTabelle.Parent.Path) { return; }

      // Each value becomes an element named after its development key, with the contextRef of its
      // position context written in SetXbrli.
      foreach (var value in helper.Values.Anlagenspiegel.GetXmlValueValues(true, out bool bWriteUnknown))
      {
        helper.Writer.WriteStartElement(XbrlValuesManager.GetXmlPraefix(helper.Values, value.Entwicklung.Key, helper.OnlyGaap), value.Entwicklung.Key.NameOriginal, null);
        helper.Writer.WriteAttributeString("contextRef", value.Position.XmlContextId);

        XbrlValuesManager.CheckSetXmlUnitRefAttribute(helper.Writer, value.Entwicklung.Key);

        // Numbers get two decimals. A missing number becomes xsi:nil, unless bWriteUnknown asks
        // for an explicit 0.00. Texts are written as they are, and an empty text is either nil or
        // an empty element in the same way.
        if (!value.Entwicklung.IsText)
        {
          if (!value.ValueNum.HasValue)
          {
            if (!bWriteUnknown) { helper.Writer.WriteAttributeString("xsi", "nil", null, "true"); }
            else
            {
              helper.Writer.WriteAttributeString("decimals", "2");
              // The figure is formatted in the current culture and normalised by
              // ConvertNumberDeToEn. Example: under German settings "0,00" becomes "0.00".
              helper.Writer.WriteString(XbrlValuesManager.ConvertNumberDeToEn(0.ToString("N2")));
            }
          }
          else
          {
            helper.Writer.WriteAttributeString("decimals", "2");
            // Example under German settings: 1234.5 formats as "1.234,50" and is written as
            // "1234.50".
            helper.Writer.WriteString(XbrlValuesManager.ConvertNumberDeToEn(value.ValueNum.Value.ToString("N2")));
          }
        }
        else
        {
          if (String.IsNullOrEmpty(value.ValueText))
          {
            if (!bWriteUnknown) { helper.Writer.WriteAttributeString("xsi", "nil", null, "true"); }
            else { helper.Writer.WriteString(String.Empty); }
          }
          else
          {
            helper.Writer.WriteString(value.ValueText);
          }
        }

        helper.Writer.WriteEndElement();
      }
    }
    /// <summary>Schreibt das Element mit dem angegebenen Wert in den <see cref="XbrlHelpWriter"/>.</summary>
    /// <param name="helper"><see cref="XbrlHelpWriter"/>-Instanz</param>
    /// <param name="xn"><see cref="XBRLName"/>-Instanz</param>
    /// <returns>Anzeiger, ob dass Abschnitt BVV gefunden wurde</returns>
    private static Boolean WriteBVV(XbrlHelpWriter helper, XBRLName xn)
    {
      // Returns false only when BVV is inactive, which lets WriteXmlValue fall back to generic
      // writing. Otherwise every element of the section counts as handled.
      if (!XbrlValuesManager.IsMitBVV(helper.Values)) { return false; }

      // Only the KeyBVV element writes output, one fact per flat child in the current-year
      // context.
      if (xn.Path == helper.Values.BVV.KeyBVV.Path)
      {
        foreach (var xbrl in helper.Values.BVV.KeyBVV.GetFlatChilds())
        {
          XbrlBVVPosition pos = helper.Values.BVV.FindPosition(xbrl);
          // A position without a value is written as nil only when its element is required.
          // Otherwise it is left out.
          if (pos == null || !pos.ValueNum.HasValue)
          {
            if (xbrl.Required != XBRLRequirements.None)
            {
              XbrlValuesManager.StartXmlElement(helper, xbrl, null, false);
              XbrlValuesManager.CheckSetXmlUnitRefAttribute(helper.Writer, xbrl);
              helper.Writer.WriteAttributeString("xsi", "nil", null, "true");
              XbrlValuesManager.EndXmlElement(helper.Writer);
            }
          }
          else
          {
            XbrlValuesManager.StartXmlElement(helper, xbrl, null, false);
            XbrlValuesManager.CheckSetXmlUnitRefAttribute(helper.Writer, xbrl);
            helper.Writer.WriteAttributeString("decimals", "2");
            helper.Writer.WriteString(XbrlValuesManager.ConvertNumberDeToEn(pos.ValueNum.Value.ToString("N2")));
            XbrlValuesManager.EndXmlElement(helper.Writer);
          }
        }
      }
      return true;
    }
    /// <summary>Schreibt das Element mit dem angegebenen Wert in den <see cref="XbrlHelpWriter"/>.</summary>
    /// <param name="helper"><see cref="XbrlHelpWriter"/>-Instanz</param>
    private static void WriteKapitalkontenentwicklung(XbrlHelpWriter helper)
    {
      // The Kapitalkontenentwicklung element itself is written as nil whenever it is non-abstract
      // and required, even when partner data follows.
      XBRLName nillMöglich = helper.Values.XbrlNames.GetXbrlKeyKke(XbrlKeyKke.Kapitalkontenentwicklung);
      if (nillMöglich != null && !nillMöglich.IsAbstract && nillMöglich.Required != XBRLRequirements.None)
      {
        XbrlValuesManager.StartXmlElement(helper, nillMöglich, null, false);
        XbrlValuesManager.CheckSetXmlUnitRefAttribute(helper.Writer, nillMöglich);
        helper.Writer.WriteAttributeString("xsi", "nil", null, "true");
        XbrlValuesManager.EndXmlElement(helper.Writer);
      }

      // Without partners only that nil fact is written.
      if (helper.Values.Kapitalkontenentwicklung.Gesellschafter.Count == 0) { return; }

      foreach (XbrlValues.XbrlValueKkeGes gesellschafter in helper.Values.Kapitalkontenentwicklung.Gesellschafter)
      {
        foreach (XbrlValues.XbrlValueKkeGesKtoEntw entw in gesellschafter.GetAlleEntwicklung())
        {
          // Each development starts at its own root key and writes the whole subtree beneath it.
          XBRLName n = helper.Values.XbrlNames.GetXbrlKeyKke(entw.StartKey);
          if (n == null) { continue; }
          XbrlValuesManager.WriteKapitalkontenentwicklung(helper, n, entw);
        }
      }
    }
    /// <summary>Schreibt das Element mit dem angegebenen Wert in den <see cref="XbrlHelpWriter"/>.</summary>
    /// <param name="helper"><see cref="XbrlHelpWriter"/>-Instanz</param>
    /// <param name="xnKke"><see cref="XBRLName"/>-Instanz í KapitalkontenentwicklungsElement</param>
    /// <param name="entw"><see cref="XbrlValues.XbrlValueKkeGesKtoEntw"/>-Instanz</param>
    private static void WriteKapitalkontenentwicklung(XbrlHelpWriter helper, XBRLName xnKke, XbrlValues.XbrlValueKkeGesKtoEntw entw)
    {
      // An unknown key stops this node and its whole subtree.
      XbrlKeyKke xbrlKeyKke = helper.Values.XbrlNames.GetXbrlKeyKke(xnKke);
      if (xbrlKeyKke == XbrlKeyKke.Unbekannt) { return; }

      Boolean writeElement = false;
      // Abstract nodes write nothing themselves but still pass on to their children.
      if (!xnKke.IsAbstract)
      {
        // A value is written with two decimals. A missing value becomes nil only when the element
        // is required. The contextRef entw.ContextId matches the partner context written in
        // SetXbrli.
        Decimal? d = entw.GetValue(xbrlKeyKke);
        if (d.HasValue){writeElement = true;}
        else { writeElement = xnKke.Required != XBRLRequirements.None; }

        if (writeElement) 
        {
          helper.Writer.WriteStartElement(XbrlValuesManager.GetXmlPraefix(helper.Values, xnKke, helper.OnlyGaap), xnKke.NameOriginal, null);
          helper.Writer.WriteAttributeString("contextRef", entw.ContextId);
          XbrlValuesManager.CheckSetXmlUnitRefAttribute(helper.Writer, xnKke);

          if (!d.HasValue)
          {
            helper.Writer.WriteAttributeString("xsi", "nil", null, "true");
          }
          else
          {
            helper.Writer.WriteAttributeString("decimals", "2");
            helper.Writer.WriteString(XbrlValuesManager.ConvertNumberDeToEn(d.Value.ToString("N2")));
          }

          helper.Writer.WriteEndElement();
        }
      }

      // Children are visited whether or not this node wrote anything.
      foreach (var child in xnKke.Childs)
      {
        XbrlValuesManager.WriteKapitalkontenentwicklung(helper, child, entw);
      }
    }




    /// <summary>Gibt an, ob dass Feld ignoriert werden soll, weil es für den Export keine Funktion hat.</summary>
    /// <param name="xn"><see cref="XBRLName"/>-Instanz</param>
    /// <returns>Anzeiger, ob dass Feld ignoriert werden soll, weil es für den Export keine Funktion hat</returns>
    private static Boolean IgnoreField(XBRLName xn)
    {
      if (xn == null) { throw new ArgumentNullException("xn"); }
      // Internal fields never reach the XBRL output.
      if (xn.VallaliaIntern != XbrlKeyIntern.None) { return true; }
      // Outside the special-profit section, an element is ignored when it or any ancestor has the
      // item type NonNumbers or Enumeration, found by walking the Parent chain. Inside that
      // section only the internal flag counts.
      if (xn.SectionType != XBRLSections.SteuerlicheGewinnBesondereFaelle)
      {
        for (var x = xn; x != null; x = x.Parent)
        {
          if (x.ItemType == XBRLItemTypes.NonNumbers || x.ItemType == XBRLItemTypes.Enumeration) { return true; }
        }
      }
      return false;
    }
    /// <summary>Gibt an, ob der Wert ein Mussfeld ist</summary>
    /// <param name="values"><see cref="XbrlValues"/>-Instanz, für die die Informationen geschrieben werden sollen</param>
    /// <param name="xn"><see cref="XBRLName"/>-Instanz</param>
    /// <returns>Anzeiger, ob der Wert ein Mussfeld ist</returns>
    private static Boolean IsMussfeld(XbrlValues values, XBRLName xn)
    {
      // Mandatory fields exist only for the EBilanz program. Every other program treats all fields
      // as optional.
      if (values.Program != XbrlPrograms.EBilanz) { return false; }

      // Any of the four "required" kinds makes the element a candidate. The fiscal validity window
      // can still rule it out.
      if (xn.Required == XBRLRequirements.Required || xn.Required == XBRLRequirements.RequiredIfOnlySonstigeUnt || 
        xn.Required == XBRLRequirements.RequiredIfOnlyAsDnForm || xn.Required == XBRLRequirements.RequiredIfInterneMitteilung)
      {
        // The validity window is checked only when at least one bound is set.
        if (xn.FiscalValidSince != DateTime.MinValue || xn.FiscalValidThrough != DateTime.MinValue)
        {
          // Only the fiscal-year start is used: e is overwritten with b right after the call, so
          // both comparisons below test the start date.
          XbrlValuesManager.GetBerichtsperiode(values, false, out _, out DateTime b, out DateTime e); e = b;
          // The start is exclusive and the end inclusive. Example: a window from 2020-01-01
          // through 2022-12-31 accepts a start of 2021-01-01 but not 2020-01-01. With no fiscal
          // year entered (MinValue), a set lower bound gives false.
          if (xn.FiscalValidSince != DateTime.MinValue && xn.FiscalValidThrough != DateTime.MinValue) { return (b > xn.FiscalValidSince && b <= xn.FiscalValidThrough) || (e > xn.FiscalValidSince && e <= xn.FiscalValidThrough); }
          else if (xn.FiscalValidSince != DateTime.MinValue) { return b > xn.FiscalValidSince; }
          else { return e <= xn.FiscalValidThrough; } 
        }
        
        return true;
      }
      else if(xn.XmlParent != null)
      {
        // An optional element under a required parent is mandatory only when MinOccurences is set
        // and above zero.
        if (xn.XmlParent.Required == XBRLRequirements.Required || xn.XmlParent.Required == XBRLRequirements.RequiredIfOnlySonstigeUnt || xn.XmlParent.Required == XBRLRequirements.RequiredIfOnlyAsDnForm || xn.XmlParent.Required == XBRLRequirements.RequiredIfInterneMitteilung)
        {
          return xn.MinOccurences.HasValue ? xn.MinOccurences.Value > 0 : false;
        }
      }
      return false;
    }
    /// <summary>Gibt an, ob der Wert kein Werteingabefeld direkt selber ist und bei einer Eingabe, falsche Werte zugeordnet werden könnten in der XBRL Common Database.</summary>
    /// <param name="xn"><see cref="XBRLName"/>-Instanz</param>
    /// <returns>Anzeiger, ob der Wert kein Werteingabefeld direkt selber ist und bei einer Eingabe, falsche Werte zugeordnet werden könnten in der XBRL Common Database</returns>
    private static Boolean CheckAsDavon(XBRLName xn)
    {
      // True for non-GCD, non-abstract elements that are not containers. Their children are
      // "davon" parts and are checked through Childs rather than XmlChilds.
      return xn.CategoryType != XBRLCategoryTypes.GCD && xn.ItemType != XBRLItemTypes.DateOrDuration && !xn.IsAbstract;
    }
    /// <summary>Gibt an, ob der Wert auch ohne Wert in den Untermenüpunkten übergeben werden kann.</summary>
    /// <param name="values"><see cref="XbrlValues"/>-Instanz, für die die Informationen geschrieben werden sollen</param>
    /// <param name="xn"><see cref="XBRLName"/>-Instanz</param>
    /// <param name="xv"><inheritdoc cref="XbrlValues.XbrlValue" path="*"/></param>
    /// <returns>Anzeiger, ob der Wert auch ohne Wert in den Untermenüpunkten übergeben werden kann</returns>
    private static Boolean CheckChilds(XbrlValues values, XBRLName xn, XbrlValues.XbrlValue xv)
    {
      // A filled own value settles it at once.
      if (xv != null && !String.IsNullOrEmpty(xv.Wert)) { return true; }

      IEnumerable<XBRLName> childs = xn.XmlChilds;
      // Containers are checked through XmlChilds. "Davon" candidates are checked through their
      // taxonomy Childs.
      if (XbrlValuesManager.CheckAsDavon(xn)) { childs = xn.Childs; }

      foreach (var child in childs)
      {
        if (XbrlValuesManager.IsMussfeld(values, child)) { return true; }

        if (xv != null)
        {
          foreach (var chv in xv.ChildValues)
          {
            if (chv.Xbrl == child && !String.IsNullOrEmpty(chv.Wert))
            {
              return true;
            }
          }
        }

        // Container children are searched recursively, with their matching child values or with
        // null when none exists. Example: a container whose grandchild is mandatory returns true
        // without any input.
        if (child.ItemType == XBRLItemTypes.DateOrDuration)
        {
          Boolean bCheckedWithChildValue = false;
          if (xv != null)
          {
            foreach (var chv in xv.ChildValues)
            {
              if (chv.Xbrl == child)
              {
                if (XbrlValuesManager.CheckChilds(values, child, chv)) { return true; }
                bCheckedWithChildValue = true;
              }
            }
          }
          if (!bCheckedWithChildValue && XbrlValuesManager.CheckChilds(values, child, null)) { return true; }
        }
      }
      return false;
    }
    /// <summary>Schreibt das Element mit dem angegebenen Wert in den <see cref="XbrlHelpWriter"/>.</summary>
    /// <param name="helper"><see cref="XbrlHelpWriter"/>-Instanz</param>
    /// <param name="name"><see cref="XBRLName"/>-Instanz</param>
    /// <returns>Anzeiger, ob der Wert geschrieben werden konnte</returns>
    private static Boolean WriteValue(XbrlHelpWriter helper, XBRLName name, string value, Boolean isVorjahr)
    {
      // The names list may first convert the raw input. unitRef is written before any text,
      // because attributes cannot follow content.
      if (name.NamesList.ConvertXmlValue(name, value, out String sConvertedValue)) { value = sConvertedValue; }

      XbrlValuesManager.CheckSetXmlUnitRefAttribute(helper.Writer, name);

      switch (name.DataType)
      {
        case XBRLTypes.Boolean:
          // Accepts "ja", "true", "nein" and "false" in any case. Any other text writes nothing
          // and leaves the element empty.
          if (String.Equals(value, "ja", StringComparison.OrdinalIgnoreCase) || String.Equals(value, "true", StringComparison.OrdinalIgnoreCase)) { helper.Writer.WriteString("true"); return true; }
          else if (String.Equals(value, "nein", StringComparison.OrdinalIgnoreCase) || String.Equals(value, "false", StringComparison.OrdinalIgnoreCase)) { helper.Writer.WriteString("false"); return true; }
          else { return false; }
        case XBRLTypes.Decimal:
          // Writes text only when the value parses as Int32. Example: "12" is written as "12",
          // while "12,5" writes no text.
          if (Int32.TryParse(value, out Int32 iDecimal)) { helper.Writer.WriteString($"{iDecimal}"); return true; }
          else { return false; }
        case XBRLTypes.Duration:
        case XBRLTypes.DateTime:
          // These types get decimals="0" and an integer value, and unitRef EUR was already added
          // above.
          helper.Writer.WriteAttributeString("decimals", "0");
          if (Int32.TryParse(value, out Int32 iDuration)) { helper.Writer.WriteString($"{iDuration}"); return true; }
          else { return false; }
        case XBRLTypes.String:
          // Tax-number fields replace an empty value, "0" or "neu" with thirteen zeros.
          if (name.NamesList.IsKeySteuernummer(name))
          {
            if (String.IsNullOrEmpty(value) || String.Equals(value, "0") || String.Equals(value, "neu", StringComparison.OrdinalIgnoreCase))
            { value = "0000000000000"; }
          }
          else if (name.CategoryType == XBRLCategoryTypes.GCD || name.SectionType == XBRLSections.Kommentierung)
          {
            // GCD and comment texts are checked but always written. In DiFin more than one line
            // adds an error. The first invalid character adds one error carrying the full text.
            if (!String.IsNullOrEmpty(value))
            {
              if (helper.Values.Program == XbrlPrograms.DiFin)
              {
                var v = 0;
                using (var sr = new StringReader(value))
                {
                  while (sr.ReadLine() != null) { v++; }
                }
                if (v > 1) { helper.AddError(name, $"Für den digitalen Finanzbericht nur Text ohne Zeilenumbrüche angeben."); }
              }
              try
              {
                foreach (var c in value)
                {
                  if (XbrlValuesManager.InvalidXbrlChars.Contains(c))
                  {
                    helper.AddError(name, "Ungültige Zeichen im Text '" + value + "'");
                    break;
                  }
                }
              }
              catch (Exception ex){ helper.AddError(name, "Encoding Prüfung: " + ex.GetType().Name); }
            }
          }
          helper.Writer.WriteString(value);
          return true;
        case XBRLTypes.NMTOKEN:
        case XBRLTypes.NMTOKENS:
          // The value is split at spaces into names. Required children not among the names become
          // nil elements, and each name that resolves becomes an empty element.
          var lst = new List<string>(value.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries));
          Boolean hasValue = false;

          foreach (var xn in name.Childs)
          {
            if (xn.Required != XBRLRequirements.None && !lst.Contains(xn.Name) && !lst.Contains(xn.NameOriginal))
            {
              XbrlValuesManager.StartXmlElement(helper, xn, null, isVorjahr);
              helper.Writer.WriteAttributeString("xsi", "nil", null, "true");
              XbrlValuesManager.EndXmlElement(helper.Writer);
              hasValue = true;
            }
          }

          foreach (var key in lst)
          {
            XBRLName xn;
            if (helper.Values.XbrlNames.TryGetXbrl(key, out xn))
            {
              XbrlValuesManager.StartXmlElement(helper, xn, null, isVorjahr);
              XbrlValuesManager.EndXmlElement(helper.Writer);
              hasValue = true;
            }
          }

          // When nothing was written, a nil element for the first child is emitted, so a NMTOKEN
          // value always produces at least one element.
          if (!hasValue)
          {
            XbrlValuesManager.StartXmlElement(helper, name.Childs[0], null, isVorjahr);
            helper.Writer.WriteAttributeString("xsi", "nil", null, "true");
            XbrlValuesManager.EndXmlElement(helper.Writer);
            hasValue = true;
          }
          return hasValue;                                                                                                                              
        case XBRLTypes.ID:
        case XBRLTypes.IDREF:
          // These types carry unitRef EUR and decimals="2", and the German-formatted number is
          // converted to the invariant form.
          helper.Writer.WriteAttributeString("decimals", "2");
          helper.Writer.WriteString(XbrlValuesManager.ConvertNumberDeToEn(value));
          return true;
        case XBRLTypes.Date:
          // The date is parsed in the current culture and written as "yyyy-MM-dd".
          if (DateTime.TryParse(value, out DateTime date))
          {
            helper.Writer.WriteString(date.ToString("yyyy-MM-dd"));
            return true;
          }
          else { return false; }
        case XBRLTypes.Xbrl:
          // The value must name a known element. It is written as a prefix-qualified reference,
          // and an unknown name writes nothing.
          if (helper.Values.XbrlNames.TryGetXbrl(value, out var xbrl))
          {
            helper.Writer.WriteString(Strings.AppendText(XbrlValuesManager.GetXmlPraefix(helper.Values, xbrl, helper.OnlyGaap), ":") + xbrl.NameOriginal);
            return true;
          }
          else { return false; }
        case XBRLTypes.AnyURI:
          helper.Writer.WriteString(value);
          return true;
        case XBRLTypes.Time:
          helper.Writer.WriteString(value);
          return true;
        // None and QName write nothing. Any other unhandled type throws, so a new data type must
        // get a case here.
        case XBRLTypes.None: case XBRLTypes.QName:
          return false;
        default:
          throw new InvalidOperationException(String.Format("Xbrl->WriteValue: '{0}' noch unbehandelt.", name.DataType));
      }
    }
    /// <summary>Gibt das XML-Namespace-Präfix für ein Xbrl-Feld.</summary>
    /// <param name="values"><see cref="XbrlValues"/>-Instanz, für die die Informationen geschrieben werden sollen</param>
    /// <param name="xn"><see cref="XBRLName"/>-Instanz</param>
    /// <param name="onlyGaap">Indikator zur Angabe, dass die Letztverantwortlichkeit nur nach GAAP vorgenommen wird, weil IFRS nicht zwingend eine Bilanz erfordert</param>
    /// <returns>XML-Namespace-Präfix für ein Xbrl-Feld</returns>
    private static String GetXmlPraefix(XbrlValues values, XBRLName xn, Boolean onlyGaap)
    {
      // With onlyGaap set, or for a GAAP or GCD element, the element's own category decides the
      // prefix. Otherwise the GAAP prefix is used when the element also belongs to GAAP, else the
      // category of the element found by path.
      var xcat = xn.CategoryType;
      if (!onlyGaap && xcat != XBRLCategoryTypes.GAAP && xcat != XBRLCategoryTypes.GCD)
      {
        if (xn.CategoriesToo.Contains(XBRLCategoryTypes.GAAP)){xcat = XBRLCategoryTypes.GAAP;}
        else if (values.XbrlNames.TryGetXbrl(xn.Path, out xn)) { xcat = xn.CategoryType; } 
      }
      return values.XbrlNames.GetXmlXmlNsName(xcat, onlyGaap);
    }
    /// <summary>Gibt den Wert des Attributes "id" für die XBRL-Kapitalkontenentwicklung.</summary>
    /// <param name="xn"><see cref="XBRLName"/>-Instanz mit XBRLSections.SteuerlicheGewinnBesondereFaelle</param>
    /// <returns>Wert des Attributes "id"</returns>
    private static String GetContextIdWGB(XBRLName xn)
    {
      if (xn == null) { throw new ArgumentNullException("xn"); }
      if (xn.SectionType != XBRLSections.SteuerlicheGewinnBesondereFaelle) { throw new ArgumentException("'" + xn.Path + "' ist kein Feld der steuerlichen Gewinnermittlung für besondere Fälle."); }

      String val;
      // Example: an element "abc" gives "D-WGB-abc" for Duration, "I-WGB-abc" for Instant and
      // "WGB-abc" otherwise. The same id is used for the context in SetXbrli and for the fact in
      // StartXmlElement.
      switch (xn.PeriodType)
      {
        case XBRLPeriodTypes.Duration: val = "D-WGB-" + xn.NameOriginal; break;
        case XBRLPeriodTypes.Instant: val = "I-WGB-" + xn.NameOriginal; break;
        default: val = "WGB-" + xn.NameOriginal; break;
      }
      return val;
    }
    /// <summary>Startet das Schreiben des XML-Elementes.</summary>
    /// <param name="helper"><see cref="XbrlHelpWriter"/>-Instanz</param>
    /// <param name="xn"><see cref="XBRLName"/>-Instanz</param>
    /// <param name="xv"><inheritdoc cref="XbrlValues.XbrlValue" path="*"/></param>
    private static void StartXmlElement(XbrlHelpWriter helper, XBRLName xn, XbrlValues.XbrlValue xv, Boolean isVorjahr)
    {
      // A special-profit fact is written under the dimension element for a balance-sheet or
      // profit-and-loss value, with the prefix of xn and the element's own WGB context.
      if (xn.SectionType == XBRLSections.SteuerlicheGewinnBesondereFaelle)
      {
        XBRLName duration = null;
        switch (xn.Bereich)
        {
          case GliederungBereich.Aktiv: case GliederungBereich.Passiv:
            duration = helper.Values.XbrlNames.GetXbrlKeyStGewBes(XbrlKeyStGewBes.WertDerBilanzPosition);
            break;
          case GliederungBereich.Aufwand: case GliederungBereich.Ertrag: case GliederungBereich.Ergebnis:
            duration = helper.Values.XbrlNames.GetXbrlKeyStGewBes(XbrlKeyStGewBes.WertDerGuVPosition);
            break;
        }

        // Areas other than the five listed leave no dimension element and throw.
        if (duration == null) { throw new ArgumentException("Steuerliche Gewinnermittlung für besondere Fälle konnte kein Dimeneionselement für '" + xn.Path + "' gefunden werden"); }
        helper.Writer.WriteStartElement(XbrlValuesManager.GetXmlPraefix(helper.Values, xn, helper.OnlyGaap), duration.NameOriginal, null);
        helper.Writer.WriteAttributeString("contextRef", XbrlValuesManager.GetContextIdWGB(xn));
      }
      else
      {
        // Other facts use their own name. contextRef is written only for Duration and Instant,
        // choosing the current-year or previous-year context.
        helper.Writer.WriteStartElement(XbrlValuesManager.GetXmlPraefix(helper.Values, xn, helper.OnlyGaap), xn.NameOriginal, null);
        switch (xn.PeriodType)
        {
          case XBRLPeriodTypes.Duration: case XBRLPeriodTypes.Instant:
            helper.Writer.WriteAttributeString("contextRef", helper.Values.XbrlNames.GetXmlContextRef(xn.PeriodType, isVorjahr));
            break;
        }
      }

      // The id lets the footnote locator in CreateXmlFootnotes point at this fact. Callers add
      // unitRef, nil or decimals after this call and before writing any text.
      if (xv != null && !String.IsNullOrEmpty(xv.Footnote))
      {
        helper.Writer.WriteAttributeString("id", xv.TemporaryFootnoteXmlKey);
      }
    }
    /// <summary>Beendet das Schreiben des XML-Elementes.</summary>
    /// <param name="xtw"><inheritdoc cref="XbrlHelpWriter.Writer" path="*"/></param>
    private static void EndXmlElement(XmlTextWriter xtw)
    {
      xtw.WriteEndElement();
    }
    /// <summary>Setzt bei Nils das Attribut NIL.</summary>
    /// <param name="xtw"><inheritdoc cref="XbrlHelpWriter.Writer" path="*"/></param>
    private static void SetXmlNilAttribute(XmlTextWriter xtw)
    {
      xtw.WriteAttributeString("xsi", "nil", null, "true");
    }
    /// <summary>Setzt bei das Attribut UnitRef gemäß des Types.</summary>
    /// <param name="xtw"><inheritdoc cref="XbrlHelpWriter.Writer" path="*"/></param>
    /// <param name="name"><see cref="XBRLName"/>-Instanz</param>
    private static void CheckSetXmlUnitRefAttribute(XmlTextWriter xtw, XBRLName name)
    {
      // Only these four data types carry a currency unit, and it always refers to the single EUR
      // unit from SetXbrli.
      switch (name.DataType)
      {
        case XBRLTypes.Duration: case XBRLTypes.DateTime: case XBRLTypes.ID: case XBRLTypes.IDREF:
          xtw.WriteAttributeString("unitRef", "EUR");
          break;
      }
    }


    #endregion

    #region - Idea Konto Csv 
    /// <summary>Erstellt eine CSV-Datei einer übergebenen Liste an Konten im <see cref="Stream"/>.</summary>
    /// <param name="stream">Stream an den der Inhalt geschrieben werden soll.</param>
    /// <param name="konten">Aufzuzählende Bestandskonten und deren Wert.</param>
    /// <param name="isUeberleiungsrechnung">Übergeben der Spalten für die Überleitungsrechnung</param>
    public static void CreateCsvIdeaEBil(Stream stream, IEnumerable<XbrlValues.XbrlValueKonto> konten, Boolean isUeberleiungsrechnung)
    {
      // Count() enumerates the whole sequence and FirstOrDefault starts it again. An empty
      // sequence throws ArgumentException.
      if (stream == null) { throw new ArgumentNullException("stream"); }
      if (konten == null) { throw new ArgumentNullException("konten"); }
      if (konten.Count() == 0) { throw new ArgumentException("Keine Konten angegeben.","konten"); }
      var xvFirst = konten.FirstOrDefault();

      // The balancing standard comes from the first account's ParentValues and is written on every
      // row. It must exist, be filled and resolve, otherwise InvalidOperationException is thrown.
      var par = xvFirst.Position.ParentValues;
      var bilstandInt = par.XbrlNames.GetXbrlKeyGcd(XbrlKeyGcd.Bilanzierungsstandard);
      if (bilstandInt == null) { throw new InvalidOperationException("Bilanzierungsstandard wurde nicht gefunden."); }
      var bilstandExt = GetFirstValue(par, bilstandInt)?.Wert ?? String.Empty;
      if (String.IsNullOrEmpty(bilstandExt)) { throw new InvalidOperationException("Keinen Bilanzierungsstandard angegeben."); }
      if (!par.XbrlNames.TryGetXbrl(bilstandExt, out XBRLName nBilstand)) { throw new InvalidOperationException("Ungültigen Bilanzierungsstandard angegeben."); }

      // The CSV text uses Encoding.Default, so the bytes depend on the platform's default
      // encoding. The writer is given the German culture and ";" as separator.
      var sw = new StreamWriter(stream, Encoding.Default);
      using (var csv = new CsvWriter(sw, XbrlValuesManager.GetCultureDE(), ";", null, null, null, true))
      {
        // Nine columns are written in this fixed order, and each row below must supply its values
        // in the same order.
        csv.WriteHeader(new string[] { "KONTO_NR", "KONTO_BEZ", "E_BIL_TAX", "E_BIL_BILSTAN", "TAX_POS", "TAX_POS_BEZ", "TAX_POS_SALDO", "TAX_UEBERL", "TAX_UEBERL_VORJ" });

        foreach (XbrlValues.XbrlValueKonto konto in konten)
        {
          // Account numbers that parse as UInt32 are written as numbers, for example "1200"
          // becomes 1200, and others such as "12A" stay text. The two reconciliation columns stay
          // empty unless isUeberleiungsrechnung is set.
          var numeric = UInt32.TryParse(konto.Kontonummer, out uint iNum);
          csv.WriteValues(new Object[] { numeric? iNum: (Object)konto.Kontonummer, konto.Kontobezeichnung, konto.Position.Xbrl.NamesList.GetXmlXmlNs(konto.Position.Xbrl.CategoryType, false), nBilstand.NameOriginal, konto.Position.Xbrl.NameOriginal, konto.Position.Xbrl.BezeichnungDEstandard, konto.Saldo.HasValue ? csv.ToCsv(konto.Saldo.Value, null) : csv.ToCsv(String.Empty, false), (isUeberleiungsrechnung && konto.Ueberleitung.HasValue) ? csv.ToCsv(konto.Ueberleitung.Value, null) : csv.ToCsv(String.Empty, false), (isUeberleiungsrechnung && konto.UeberleitungVj.HasValue) ? csv.ToCsv(konto.UeberleitungVj.Value, null) : csv.ToCsv(String.Empty, false) }, null);
        }
      }
      // The StreamWriter is flushed so that the buffered CSV text reaches the caller's stream.
      sw.Flush();
    }    
    #endregion

    private static String ConvertNumberDeToEn(String text)
    {
      // The text is parsed with German separators and written with exactly two decimals and a
      // point. Example: "1.234,50" becomes "1234.50". Text that does not parse is returned
      // unchanged.
      if(Decimal.TryParse(text, NumberStyles.Number, System.Globalization.CultureInfo.GetCultureInfo("de-DE").NumberFormat, out decimal d))
      {
        return d.ToString("0.00", System.Globalization.CultureInfo.GetCultureInfo("en-US").NumberFormat);
      }
      return text;
    }

    #region - Hilfsmethoden für Extensions
    /// <summary>
    /// One shared German culture is used for the CSV writer.
    /// </summary>
    private static CultureInfo GetCultureDE() { return CultureInfo.GetCultureInfo("de-DE");}
    #endregion

    #region - XBRL Felder die nicht im Fließtext vorkommen aber als Fußnote schon. Check auf Fehler
    /// <summary>
    /// The same characters are checked in footnotes and in GCD or comment strings, and a hit adds
    /// an error but does not stop the writing.
    /// </summary>
    private static readonly ReadOnlyCollection<Char> InvalidXbrlChars = new List<char>() { '\x81', '\xA0', '„', '\x1E' }.AsReadOnly();
    #endregion

    #region - Helper-Klasse für XML-Generation
    /// <summary>Stellt Methoden zum Schreiben bereit.</summary>
    private sealed class XbrlHelpWriter
    {
      /// <summary>
      /// Errors are collected per field for one export run.
      /// </summary>
      private readonly Dictionary<XBRLName, String> errors;

      internal XbrlHelpWriter(Encoding encoding, XmlTextWriter writer, XbrlValues values, DateTime stichtag, XBRLCategoryTypes category)
      {
        this.Encoding = encoding;
        this.Writer = writer ?? throw new ArgumentNullException("writer");
        this.Values = values ?? throw new ArgumentNullException("values");
        this.Stichtag = stichtag;
        this.Category = category;
        // This single flag decides whether previous-year contexts, account rows and facts are
        // produced anywhere in the export.
        this.HasValueVorjahr = values.Values.Any(x => x.HasValueVorjahr);

        this.errors = new Dictionary<XBRLName, String>();
        // Errors is a live read-only view over the same dictionary, so messages added after
        // construction still show up in CreateXml's out parameter.
        this.Errors = new ReadOnlyDictionary<XBRLName, String>(this.errors);
      }

      public Encoding Encoding { get; }
      public XmlTextWriter Writer { get; }
      public XbrlValues Values { get; }
      public DateTime Stichtag { get; }
      public XBRLCategoryTypes Category { get; }
      public Boolean HasValueVorjahr { get; }
      /// <summary>
      /// A GAAP report counts as GAAP-only, and GetXmlPraefix then keeps every element's own
      /// category prefix.
      /// </summary>
      public Boolean OnlyGaap { get { return this.Category == XBRLCategoryTypes.GAAP; } }

      internal ReadOnlyDictionary<XBRLName, String> Errors { get; }
      internal void AddError(XBRLName name, String error)
      {
        // The first message for a field creates the entry. Later messages for the same field are
        // appended after a line break.
        if (name == null) { throw new ArgumentNullException("name"); }
        if (!this.errors.ContainsKey(name))
        {
          this.errors[name] = error;
        }
        else
        {
          this.errors[name] = Strings.AppendText(this.errors[name], Environment.NewLine) + error;
        }
      }
    }
    #endregion
  }
}
