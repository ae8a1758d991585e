/*
 * Holds the options that the AfaNet block reads. Two ID lists are created once in the constructor
 * and filled in place by callers. The remaining members are plain settable values: tax type,
 * assessment year, monthly evaluation type, consolidation, and display and sort flags. Only
 * VerdichteGwg does more than store its value.
 */
using System;
using System.Collections.Generic;
using Vallalia.BusinessObjects;

namespace Vallalia.Beratung.Filter
{
  public sealed class BausteinFilterAfaNet : BausteinFilterBase
  {
    /// <summary>
    /// Both lists are readonly, so the list objects never change; callers add, remove or clear
    /// entries through the getters instead of assigning new lists.
    /// </summary>
    readonly List<Int64> wirtschaftsgutnummern;
    readonly List<Int64> iabIds;
    Int32 estVeranlagungsJahr;
    bool isEinkommensteuer;
    Guid estPositionsGuid;
    Steuerarten steuerart;
    Vallalia.Anlag.Lib.AuswertungMonatlichEnum typMonatlicheAuswertung;
    bool loadKonsolidiert;
    Int32 iabGebildetFuer;
    string iabGebildetFuerBezeichnung;
    bool verdichteGwgPool;
    bool verdichteGwg;
    Vallalia.Anlag.Lib.AfaZeitraum iabGebildetFuerAfazeitraum;
    bool verdichtetIab;
    bool gesamtAnsichtIab;
    bool hinzurechnungAktWj;
    bool geplanteInvestitionenAktWj;
    bool sortIabByNumber;
    bool sortAscending;
    bool showLines;
    bool rgmImAktWj;

    /// <summary>
    /// Fields not set here keep their defaults: false for the flags, 0 for the numbers, null for
    /// the string and Guid.Empty for the position GUID.
    /// </summary>
    internal BausteinFilterAfaNet(BausteinKuerzelTyp kuerzelTyp)
      : base(kuerzelTyp)
    {
      wirtschaftsgutnummern = new List<Int64>();
      iabIds = new List<Int64>();
    }

    /// <summary>
    /// The getter returns the live list, so changes a caller makes are seen by every other holder
    /// of this filter.
    /// </summary>
    public List<Int64> Wirtschaftsgutnummern
    {
      get { return wirtschaftsgutnummern; }
    }

    public List<Int64> IabIds
    {
      get { return iabIds; }
    }

    public Boolean IsEinkommensteuer
    {
      get { return isEinkommensteuer; }
      set { isEinkommensteuer = value; }
    }

    public Guid EstPositionsGuid
    {
      get { return estPositionsGuid; }
      set { estPositionsGuid = value; }
    }

    public Steuerarten Steuerart
    {
      get { return steuerart; }
      set { steuerart = value; }
    }

    public Int32 EstVeranlagungsjahr
    {
      get { return estVeranlagungsJahr; }
      set { estVeranlagungsJahr = value; }
    }

    public Vallalia.Anlag.Lib.AuswertungMonatlichEnum TypMonatlicheAuswertung
    {
      get { return typMonatlicheAuswertung; }
      set { typMonatlicheAuswertung = value; }
    }

    public bool LoadKonsolidiert
    {
      get { return loadKonsolidiert; }
      set { loadKonsolidiert = value; }
    }

    public Int32 IabGebildetFuer
    {
      get { return iabGebildetFuer; }
      set { iabGebildetFuer = value; }
    }
    public Vallalia.Anlag.Lib.AfaZeitraum IabGebildetFuerAfazeitraum
    {
      get { return iabGebildetFuerAfazeitraum; }
      set { iabGebildetFuerAfazeitraum = value; }
    }
    public string IabGebildetFuerBezeichnung
    {
      get { return iabGebildetFuerBezeichnung; }
      set { iabGebildetFuerBezeichnung = value; }
    }
    public bool VerdichteGwgPool
    {
      get { return verdichteGwgPool; }
      set { verdichteGwgPool = value; }
    }

    /// <summary>
    /// Setting true also switches VerdichteGwgPool on, but setting false leaves it alone; for
    /// example, true then false ends with VerdichteGwg false and VerdichteGwgPool still true.
    /// </summary>
    public bool VerdichteGwg
    {
      get { return verdichteGwg; }
      set { verdichteGwg = value;
      if (verdichteGwg) VerdichteGwgPool = verdichteGwg; }
    }
    public bool VerdichtetIab
    {
      get { return verdichtetIab; }
      set { verdichtetIab = value; }
    }

    public bool GesamtansichtIab
    {
      get { return gesamtAnsichtIab; }
      set { gesamtAnsichtIab = value; }
    }

    public bool HinzurechnungAktWj
    {
      get { return hinzurechnungAktWj; }
      set { hinzurechnungAktWj = value; }
    } 

    public bool RgmImAktWj
    {
      get { return rgmImAktWj; }
      set { rgmImAktWj = value; }
    }
    public bool GeplanteInvestitionenAktWj
    {
      get { return geplanteInvestitionenAktWj; }
      set { geplanteInvestitionenAktWj = value; }
    }
    public bool SortIabByNumber
    {
      get { return sortIabByNumber; }
      set { sortIabByNumber = value; }
    }
    public bool SortAscending
    {
      get{return sortAscending;}
      set { sortAscending = value; }
    }
    public bool ShowLines 
    { 
      get { return showLines; }
      set { showLines = value; }
    }
  }
}
