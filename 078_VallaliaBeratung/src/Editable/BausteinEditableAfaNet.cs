/*
 * Presents the AfaNet text-block parameters as typed enum properties, each a cast over one generic
 * base slot. VisibleProperties switches on the Kuerzel object type to choose which properties
 * appear. For the WG table, the account table and the sum types, the account-finding properties
 * appear only when the matching origin is Selection. GetTabellenDefinition returns the table class
 * for the tabular types. Types not handled fall back to the base class in both methods.
 */
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

using Vallalia.Beratung.Design;
using Vallalia.Beratung.Tabellarisch;

namespace Vallalia.Beratung.Editable
{
  [TypeConverter(typeof(BausteinEditableConverter))]
  internal class BausteinEditableAfaNet : BausteinEditableBase
  {
    public BausteinEditableAfaNet(Bausteintext kuerzel, string vallaliaLw)
      : base(kuerzel, vallaliaLw)
    { }

    /// <summary>
    /// Kept in ParaNummer rather than a ParaZahl slot. It is shown only for the plain AfaNet type.
    /// </summary>
    [RefreshProperties(RefreshProperties.All)]
    public AfaNetWerte Werte
    {
      get { return (AfaNetWerte)ParaNummer; }
      set { ParaNummer = (decimal)value; }
    }

    [RefreshProperties(RefreshProperties.All)]
    [Category("Parameter")]
    [DisplayName("Herkunft")]
    [Description("Bestimmt woher/welche WG's herangezogen werden sollen")]
    public AfaNetWgHerkunft WgHerkunft
    {
      // Kept in ParaZahl1. RefreshProperties.All makes the grid reload after a change, so
      // switching to Selection shows or hides the account-finding properties at once.
      get { return (AfaNetWgHerkunft)ParaZahl1; }
      set { ParaZahl1 = (decimal)value; }
    }

    [RefreshProperties(RefreshProperties.All)]
    [Category("Parameter")]
    [DisplayName("Konsolidiert")]
    [Description("Konsolidierte Ansicht Ja/Nein. Standard, laut aufrufende Programm.")]
    public BooleanDefaultable Konsolidiert
    {
      // Kept in ParaZahl6 and shown only for the AfaNetWgTabelle type.
      get { return (BooleanDefaultable)ParaZahl6; }
      set { ParaZahl6 = (decimal)value; }
    }

    [RefreshProperties(RefreshProperties.All)]
    [Category("Parameter")]
    [DisplayName("Werteart")]
    [Description("Bestimmt woher der Wert gezogen werden soll (Standard, laut Korrespondenzmoduleinstellung)")]
    public KontenwertAuswahl WgWertArt
    {
      // Kept in ParaZahl5. It is shared by the WG table, the account table and the Anlagenspiegel
      // types.
      get { return (KontenwertAuswahl)ParaZahl5; }
      set { ParaZahl5 = (decimal)value; }
    }

    
    [RefreshProperties(RefreshProperties.All)]
    [Category("Parameter")]
    [DisplayName("Kontenherkunft")]
    [Description("Bestimmt woher/welche WG Konten herangezogen werden sollen")]
    public AfaNetKtoHerkunft KtoHerkunft
    {
      // Kept in ParaZahl2. For the AfaNetKtoTabelle type it decides whether the account-finding
      // properties are listed.
      get { return (AfaNetKtoHerkunft)ParaZahl2; }
      set { ParaZahl2 = (decimal)value; }
    }

    /// <summary>
    /// Limits the account-finding choices to Empty, Kontenart, Kontenbereich and
    /// BilanzPositionsbereich, combined as flags.
    /// </summary>
    [KontenFindungConverter.KontenFindung(KontenFindungTypes.Empty | KontenFindungTypes.Kontenart | KontenFindungTypes.Kontenbereich | KontenFindungTypes.BilanzPositionsbereich)]
    [RefreshProperties(RefreshProperties.All)]
    public override string ParaKontenFindung
    {
      get { return base.ParaKontenFindung; }
      // Only a real change empties ParaKontenDefinition, so a definition made for the old finding
      // is not kept. Assigning the same value again leaves the definition intact.
      set { if (base.ParaKontenFindung != value) { base.ParaKontenFindung = value; ParaKontenDefinition = string.Empty; } }
    }

    [RefreshProperties(RefreshProperties.All)]
    [Category("Parameter")]
    public AfaNetWgWerte WgWerte
    {
      // Kept in ParaZahl3 and shown only for the AfaNetSum type.
      get { return (AfaNetWgWerte)ParaZahl3; }
      set { ParaZahl3 = (decimal)value; }
    }

    [RefreshProperties(RefreshProperties.All)]
    [Category("Parameter")]
    public AfaNetIabGesWerte IabWerte
    {
      // Kept in ParaZahl4 and shown only for the AfaNetIabGesamt type.
      get { return (AfaNetIabGesWerte)ParaZahl4; }
      set { ParaZahl4 = (decimal)value; }
    }

    /// <summary>
    /// Listed only for the AfaNetAnlagenspiegel type.
    /// </summary>
    [RefreshProperties(RefreshProperties.All)]
    [DisplayName("Gruppenverdichtung")]
    [Description("Anlagenspiegel in der Gruppenverdichtung darstellen.")]
    public override bool ParaBoolean1 { get { return base.ParaBoolean1; } set { base.ParaBoolean1 = value; } }
    /// <summary>
    /// Listed only for the AfaNetIabGesamtAufstockung type.
    /// </summary>
    [RefreshProperties(RefreshProperties.All)]
    [DisplayName("Nur aktuelles Wirtschaftsjahr")]
    [Description("Gibt an, ob der IAB nur mit Bewegung im aktuellen Wirtschaftsjahr angezeigt werden sollen")]
    public override bool ParaBoolean2 { get { return base.ParaBoolean2; } set { base.ParaBoolean2 = value;} }

    /// <summary>
    /// Each branch builds a fresh list from GetAllgemeinProperties and appends the names for its
    /// type.
    /// </summary>
    public override System.Collections.Generic.List<string> VisibleProperties()
    {
      if (Kuerzel.Objekt.Typ == BausteinKuerzelTyp.AfaNet)
      {
        List<string> ret = GetAllgemeinProperties();
        ret.Add("Werte");
        return ret;
      }
      else if (Kuerzel.Objekt.Typ == BausteinKuerzelTyp.AfaNetWgTabelle)
      {
        List<string> ret = GetAllgemeinProperties();
        ret.Add("ParaTabelle");
        ret.Add("WgHerkunft");
        ret.Add("WgWertArt");
        // Example: with WgHerkunft set to Selection, ParaKontenFindung and ParaKontenDefinition
        // are added before Konsolidiert. Otherwise Konsolidiert follows WgWertArt directly.
        if (WgHerkunft == AfaNetWgHerkunft.Selection)
        {
          ret.Add("ParaKontenFindung");
          ret.Add("ParaKontenDefinition");
        }
        ret.Add("Konsolidiert");
        return ret;
      }
      else if (Kuerzel.Objekt.Typ == BausteinKuerzelTyp.AfaNetKtoTabelle)
      {
        List<string> ret = GetAllgemeinProperties();
        ret.Add("ParaTabelle");
        ret.Add("KtoHerkunft");
        ret.Add("WgWertArt");
        // The account table gates the finding properties on KtoHerkunft rather than WgHerkunft.
        if (KtoHerkunft == AfaNetKtoHerkunft.Selection)
        {
          ret.Add("ParaKontenFindung");
          ret.Add("ParaKontenDefinition");
        }
        return ret;
      }
      else if (Kuerzel.Objekt.Typ == BausteinKuerzelTyp.AfaNetSum)
      {
        List<string> ret = GetAllgemeinProperties();
        ret.Add("WgHerkunft");
        ret.Add("WgWerte");
        // Besides the WG table, only the sum types show ParaJahr.
        ret.Add("ParaJahr");
        if (WgHerkunft == AfaNetWgHerkunft.Selection)
        {
          ret.Add("ParaKontenFindung");
          ret.Add("ParaKontenDefinition");
        }
        return ret;
      }
      else if (Kuerzel.Objekt.Typ == BausteinKuerzelTyp.AfaNetIabGesamt)
      {
        List<string> ret = GetAllgemeinProperties();
        ret.Add("IabWerte");
        ret.Add("ParaJahr");
        return ret;
      }
      else if (Kuerzel.Objekt.Typ == BausteinKuerzelTyp.AfaNetAnlagenspiegel)
      {
        List<string> ret = GetAllgemeinProperties();
        ret.Add("ParaTabelle");
        ret.Add("ParaBoolean1");
        ret.Add("WgWertArt");
        return ret;
      }
      else if (Kuerzel.Objekt.Typ == BausteinKuerzelTyp.AfaNetIabGesamtAufstockung)
      {
        List<string> ret = GetAllgemeinProperties();
        ret.Add("ParaTabelle");
        ret.Add("ParaBoolean2");
        return ret;
      }
      else if (Kuerzel.Objekt.Typ == BausteinKuerzelTyp.AfaNetIabGeplanteInvestitionen)
      {
        List<string> ret = GetAllgemeinProperties();
        ret.Add("ParaTabelle");
        return ret;
      }
      else if (Kuerzel.Objekt.Typ == BausteinKuerzelTyp.AfaNetWirtschaftsgutIabs)
      {
        List<string> ret = GetAllgemeinProperties();
        ret.Add("ParaTabelle");
        return ret;
      }
      else
        return base.VisibleProperties();
    }

    /// <summary>
    /// Three IAB types share TabelleAfaNetIabs.
    /// </summary>
    protected internal override TabellenDefinition GetTabellenDefinition()
    {
      if (Kuerzel.Objekt.Typ == BausteinKuerzelTyp.AfaNetWgTabelle)
        return new TabelleAfaNetWGs(this);
      else if (Kuerzel.Objekt.Typ == BausteinKuerzelTyp.AfaNetKtoTabelle)
        return new TabelleAfaNetKtos(this);
      else if (Kuerzel.Objekt.Typ == BausteinKuerzelTyp.AfaNetAnlagenspiegel)
        return new TabelleAfaNetAnlagenspiegel(this);
      else if (Kuerzel.Objekt.Typ == BausteinKuerzelTyp.AfaNetIabGesamtAufstockung)
        return new TabelleAfaNetIabs(this);
      else if (Kuerzel.Objekt.Typ == BausteinKuerzelTyp.AfaNetIabGeplanteInvestitionen)
        return new TabelleAfaNetIabs(this);
      else if (Kuerzel.Objekt.Typ == BausteinKuerzelTyp.AfaNetWirtschaftsgutIabs)
        return new TabelleAfaNetIabs(this);
      // Reached by every type without its own table, including AfaNet, AfaNetSum and
      // AfaNetIabGesamt.
      return base.GetTabellenDefinition();
    }
  }
}
