/*
 * Holds a list of asset positions and answers questions about the accounts, assets, ESt areas and
 * bookings inside them. It flattens that tree through the lazy Konten, Wirtschaftsgueter and
 * AfaWgEstBereiche enumerators, and every search and sum walks them again on each call. Loading
 * code fills shared state through internal members: load flags, duplicate numbers, the HB and SB
 * booking pools through FillAllBuchungenHb/Sb, and the E-Bilanz tables. Later calls read that
 * state, among them FindBuchungSb/Hb, the Jvz counter-booking searches and the Umbuchung deletion
 * checks, so the fills must run first. Other methods compute IAB, special AfA and depreciation
 * totals for reports and tax forms, hand out new asset numbers, run one-off data corrections
 * through a ManagerPool, and forward Begin, Commit and Rollback to each position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.Rechnungswesen;
using Vallalia.Stamm;
using Vallalia.DAL;
using Vallalia.Common;
using Vallalia.Rechnungswesen.Xbrl.Anlagenspiegel;

namespace Vallalia.Anlag.Lib
{
  /// <summary>
  /// Klasse zur Verwaltung mehrerer AfaWgPosition Objekte.
  /// </summary>
  [Serializable]
  public class AfaWgPositionCollection : List<AfaWgPosition>, ITransactableObject
  {
    /// <summary>
    /// Load-state flags. KontenLoaded and WirtschaftsgueterLoaded have only internal setters, and
    /// abschreibungskontengesetzt turns true once SetKontenAbschreibungsKonto has run. Nothing in
    /// this class resets any of them.
    /// </summary>
    private bool kontenLoaded = false;
    private bool wirtschaftsgueterLoaded = false;
    private bool abschreibungskontengesetzt = false;
    /// <summary>
    /// Asset numbers reported as duplicates through AddDoppelteWgNr. Each number is stored once, so
    /// the list behaves as a set.
    /// </summary>
    private readonly List<long> doppelteWgNrs;
    /// <summary>
    /// Client set explicitly through SetMandant. While it is null, the Mandant property falls back
    /// to the StammMandant of the first asset.
    /// </summary>
    private AfaMandant mandant;
    /// <summary>
    /// IAB assignment objects, not asset objects. The IAB reports, number generation and IAB sums
    /// read them. The constructor creates this collection and the class never replaces it.
    /// </summary>
    private readonly AfaAfaWirtschaftsgutIabCollection iabCollection;
    private AfaWirtschaftsgutCollection zugewieseneIab;
    /// <summary>
    /// Accounts keyed by Id that have no match in the chart of accounts. ExistsKontoOhneZuordnung
    /// only checks whether it is non-empty.
    /// </summary>
    private Dictionary<long, AfaWgKonto> kontosOhneZuordnungImKontoplanDict;
    private bool isUebernahmeCollection = false;
    /// <summary>
    /// E-Bilanz tables for the commercial (Hb) and tax (Sb) balance. SetQuerrechnungsFehler skips a
    /// side whose table is null.
    /// </summary>
    private XbrlAnlagenspiegelTabelleBrutto ebilanzAnlagespiegelHb;
    private XbrlAnlagenspiegelTabelleBrutto ebilanzAnlagespiegelSb;
    /// <summary>
    /// Sticky error flags. Once SetQuerrechnungsFehler finds an error text for any asset, the flag
    /// stays true, including across later calls.
    /// </summary>
    private bool hasEbilanzFehlerHb = false;
    private bool hasEbilanzFehlerSb = false;

    //Felder für die Anlagenklasse 1 - 4
    private AfaBuchungHbCollection allBuchungenHb = null;
    /// <summary>
    /// Pools of all HB and SB bookings of all assets, created lazily by FillAllBuchungenHb/Sb. They
    /// stay null until the first fill, and FindBuchungHb/Sb and the Jvz searches iterate them
    /// directly.
    /// </summary>
    private AfaBuchungSbCollection allBuchungenSb = null;

    //Erlaubte Sonder-AfA's.
    private Dictionary<long, AfaAfaArtErlaubteSAfa> afaAfaArtErlaubteSAfasDict;
    /// <summary>
    /// Konstruktor.
    /// </summary>
    public AfaWgPositionCollection()
      :
      base()
    {
      // Creates every collection field here, so the search and sum members can rely on them being
      // non-null. The booking pools and E-Bilanz tables are left null until loading code sets
      // them.
      doppelteWgNrs = new List<long>();
      iabCollection = new AfaAfaWirtschaftsgutIabCollection();
      zugewieseneIab = new AfaWirtschaftsgutCollection();
      kontosOhneZuordnungImKontoplanDict = new Dictionary<long, AfaWgKonto>();
      afaAfaArtErlaubteSAfasDict = new Dictionary<long, AfaAfaArtErlaubteSAfa>();
    }

    /// <summary>
    /// Konstruktor.
    /// </summary>
    /// <param name="positionen">AfaWgPosition Objects, die dem Aufbau der Anlagenübersicht zugrunde liegen.</param>
    public AfaWgPositionCollection(IEnumerable<AfaWgPosition> positionen)
      :
      this()
    {
      // Chains to the parameterless constructor first, so the fields exist before the positions
      // are added.
      AddRange(positionen);
    }

    /// <summary>
    /// Liste der AfaWirtschaftsgueter der ausgeschiedenen IAB aus alten Wirtschaftsjahren.
    /// </summary>
    public AfaWirtschaftsgutCollection ZugewieseneAlteIab
    {
      // Returns the field itself, so anything a caller adds to it is what GetSortedIabs and
      // GetSortedWirtschaftsgutIabs pass to each AfaIabBerichtsObject.
      get { return zugewieseneIab; }
    }

    /// <summary>
    /// Exposes the shared IAB assignment collection. GetSortedIabs, the Minderungs- and
    /// Hinzurechnungs sums, GetNexWgXIabNummer and GetAbschreibungsbetrag all read this same
    /// object.
    /// </summary>
    public AfaAfaWirtschaftsgutIabCollection IabCollection
    {
      get { return iabCollection; }
    }

    /// <summary>
    /// Wird nur für den E-Bilanz-Abgleich benötigt.
    /// Dient nur intern.
    /// </summary>
    public XbrlAnlagenspiegelTabelleBrutto EBilanzAnlagespiegelHb
    {
      get { return ebilanzAnlagespiegelHb; }
      // Only code in this assembly can set the tables; SetQuerrechnungsFehler reads them
      // afterwards.
      internal set { ebilanzAnlagespiegelHb = value; }
    }

    /// <summary>
    /// Wird nur für den E-Bilanz-Abgleich benötigt.
    /// Dient nur intern. 
    /// </summary>
    public XbrlAnlagenspiegelTabelleBrutto EBilanzAnlagespiegelSb
    {
      get { return ebilanzAnlagespiegelSb; }
      internal set { ebilanzAnlagespiegelSb = value; }
    }

    /// <summary>
    /// Reflects only what SetQuerrechnungsFehler has found. It stays false until that method has
    /// processed a Hb table containing an asset error.
    /// </summary>
    public bool HasEbilanzFehlerHb
    {
      get { return hasEbilanzFehlerHb; }
    }

    public bool HasEbilanzFehlerSb
    {
      get { return hasEbilanzFehlerSb; }
    }

    /// <summary>
    /// Erlaubte Sonder-AfA's dieser Collection.
    /// </summary>
    public Dictionary<long, AfaAfaArtErlaubteSAfa> ErlaubteSonderafas
    {
      get { return afaAfaArtErlaubteSAfasDict; }
    }

    /// <summary>
    /// Erlaubte Sonder-AfA's dieser Collection.
    /// </summary>
    public List<AfaAfaArtErlaubteSAfa> GetErlaubteSonderafas(AfaArt afaArt = null)
    {
      // Builds a new list on each call. Without an afaArt it returns every allowed special AfA.
      // With one, it keeps only entries whose AfaArtId equals afaArt.Id. A null dictionary yields
      // an empty list.
      List<AfaAfaArtErlaubteSAfa> liste = new List<AfaAfaArtErlaubteSAfa>();
      if (afaAfaArtErlaubteSAfasDict == null)
      {
        return liste;
      }
      foreach (AfaAfaArtErlaubteSAfa asAfa in afaAfaArtErlaubteSAfasDict.Values)
      {
        if (afaArt == null)
        {
          liste.Add(asAfa);
        }
        else
        {
          if (asAfa.AfaArtId == afaArt.Id)
          {
            liste.Add(asAfa);
          }
        }
      }
      return liste;
    }

    /// <summary>
    /// Cross-checks the E-Bilanz tables against the assets. For each asset row of the first table
    /// position, the asset is found by Id and every development row is asked for its error texts.
    /// Each error is attached to the asset field it concerns, and all texts are joined with line
    /// breaks into the asset's error text. Hb and Sb run through two identical passes.
    /// </summary>
    public void SetQuerrechnungsFehler()
    {
      // handelsbilanz
      AfaWirtschaftsgut wg = null;
      string fehlertext = string.Empty;
      if (ebilanzAnlagespiegelHb != null)
      {
        // Reads only Positionen[0], so the table needs at least one position. Rows whose WgId
        // matches no asset in this collection are skipped and change neither the asset nor the
        // flag.
        foreach (XbrlAnlagenspiegelPositionWg xwg in ebilanzAnlagespiegelHb.Positionen[0].Wirtschaftsgueter)
        {
          wg = FindWirtschaftsgut(xwg.WgId);

          if (wg != null)
          {
            // Reset per asset, so each asset receives only its own errors. Because the assignment
            // below always overwrites, an asset without errors ends up with an empty text.
            fehlertext = string.Empty;
            foreach (XbrlAnlagenspiegelEntwicklung entw in ebilanzAnlagespiegelHb.Positionen[0].Tabelle.Entwicklungen)
            {
              List<string> errorList = xwg.GetErrorText(entw);
              foreach (string err in errorList)
              {
                if (!string.IsNullOrEmpty(err))
                {
                  // Maps each error to a field. If TryAddQuerrechnungsfehlerHb knows no field for
                  // the development row, the error still goes into the text but creates no field
                  // entry.
                  this.TryAddQuerrechnungsfehlerHb(wg, entw, err);
                  fehlertext += err + Environment.NewLine;
                }
              }
            }

            // Updates the flag only while it is false, so a single asset with errors keeps it true
            // whatever later assets show.
            if (!hasEbilanzFehlerHb)
            {
              hasEbilanzFehlerHb = !string.IsNullOrEmpty(fehlertext);
            }

            wg.EBilanzErrortextHb = fehlertext;
          }
        }
      }

      // steuerbilanz
      if (ebilanzAnlagespiegelSb != null)
      {
        // Same pass for the tax balance, again limited to the first table position.
        foreach (XbrlAnlagenspiegelPositionWg xwg in ebilanzAnlagespiegelSb.Positionen[0].Wirtschaftsgueter)
        {
          wg = FindWirtschaftsgut(xwg.WgId);

          if (wg != null)
          {
            fehlertext = string.Empty;
            foreach (XbrlAnlagenspiegelEntwicklung entw in ebilanzAnlagespiegelSb.Positionen[0].Tabelle.Entwicklungen)
            {
              List<string> errorList = xwg.GetErrorText(entw);
              foreach (string err in errorList)
              {
                if (!string.IsNullOrEmpty(err))
                {
                  this.TryAddQuerrechnungsfehlerSb(wg, entw, err);
                  fehlertext += err + Environment.NewLine;
                }
              }
            }
            // Same sticky rule as on the Hb side: one asset with errors is enough.
            if (!hasEbilanzFehlerSb)
            {
              hasEbilanzFehlerSb = !string.IsNullOrEmpty(fehlertext);
            }

            wg.EBilanzErrortextSb = fehlertext;
          }
        }
      }
    }

    /// <summary>
    /// Maps a development row to the asset property it is shown on by comparing entw with each row
    /// property of the Hb table. Several rows share a property name: AHK at start and end,
    /// cumulative AfA at start and end, and book value at year end and previous year end. Each
    /// matching row adds its own Querrechnungsfehler.
    /// </summary>
    private void TryAddQuerrechnungsfehlerHb(AfaWirtschaftsgut wg, XbrlAnlagenspiegelEntwicklung entw, string fehlertext)
    {
      // Restbuchwert ende wj.
      if (ebilanzAnlagespiegelHb.EntwBuchwertEnde == entw)
      {
        wg.AddQuerrechnungsFehler(new AfaEBilanzAnlagespiegel.Querrechnungsfehler(wg, entw, "RestbuchwertAktuell", fehlertext, BetrachtungBilanz.Handelsbilanz));
      }

      // AHK ende wj.
      if (ebilanzAnlagespiegelHb.EntwAKHKEnde == entw)
      {
        wg.AddQuerrechnungsFehler(new AfaEBilanzAnlagespiegel.Querrechnungsfehler(wg, entw, "AHK", fehlertext, BetrachtungBilanz.Handelsbilanz));
      }

      // AHK anfang wj.
      if (ebilanzAnlagespiegelHb.EntwAKHKAnfang == entw)
      {
        wg.AddQuerrechnungsFehler(new AfaEBilanzAnlagespiegel.Querrechnungsfehler(wg, entw, "AHK", fehlertext, BetrachtungBilanz.Handelsbilanz));
      }

      // AHK zugang
      if (ebilanzAnlagespiegelHb.EntwAKHKZugang == entw)
      {
        wg.AddQuerrechnungsFehler(new AfaEBilanzAnlagespiegel.Querrechnungsfehler(wg, entw, "ZugangWjDisplay", fehlertext, BetrachtungBilanz.Handelsbilanz));
      }

      // AHK abgang
      if (ebilanzAnlagespiegelHb.EntwAKHKAbgang == entw)
      {
        wg.AddQuerrechnungsFehler(new AfaEBilanzAnlagespiegel.Querrechnungsfehler(wg, entw, "AbgangWj", fehlertext, BetrachtungBilanz.Handelsbilanz));
      }

      // AHK umbuchung
      if (ebilanzAnlagespiegelHb.EntwAKHKUmbuchung == entw)
      {
        wg.AddQuerrechnungsFehler(new AfaEBilanzAnlagespiegel.Querrechnungsfehler(wg, entw, "UmbuchungWj", fehlertext, BetrachtungBilanz.Handelsbilanz));
      }

      // AfA komuliert ende wj.
      if (ebilanzAnlagespiegelHb.EntwKumAfaEnde == entw)
      {
        wg.AddQuerrechnungsFehler(new AfaEBilanzAnlagespiegel.Querrechnungsfehler(wg, entw, "AfaKumuliertDisplay", fehlertext, BetrachtungBilanz.Handelsbilanz));
      }

      // AfA komuliert anfang wj.
      if (ebilanzAnlagespiegelHb.EntwKumAfaAnfang == entw)
      {
        wg.AddQuerrechnungsFehler(new AfaEBilanzAnlagespiegel.Querrechnungsfehler(wg, entw, "AfaKumuliertDisplay", fehlertext, BetrachtungBilanz.Handelsbilanz));
      }

      // planmäßige Afa absch.
      if (ebilanzAnlagespiegelHb.EntwAfaSAfaSonstPlanmaessigAbsch == entw)
      {
        wg.AddQuerrechnungsFehler(new AfaEBilanzAnlagespiegel.Querrechnungsfehler(wg, entw, "AfaLfdDisplay", fehlertext, BetrachtungBilanz.Handelsbilanz));
      }

      // ausserplanmäßige Afa absch.
      if (ebilanzAnlagespiegelHb.EntwAfaSAfaSonstAusserplanmaessigAbsch == entw)
      {
        wg.AddQuerrechnungsFehler(new AfaEBilanzAnlagespiegel.Querrechnungsfehler(wg, entw, "AusserPlanAfA", fehlertext, BetrachtungBilanz.Handelsbilanz));
      }

      // Sonder afa absch.
      if (ebilanzAnlagespiegelHb.EntwAfaSAfaSonstSonderAbsch == entw)
      {
        wg.AddQuerrechnungsFehler(new AfaEBilanzAnlagespiegel.Querrechnungsfehler(wg, entw, "SonderAfaGebucht", fehlertext, BetrachtungBilanz.Handelsbilanz));
      }

      // Zugang
      if (ebilanzAnlagespiegelHb.EntwKumAfaZugang == entw)
      {
        wg.AddQuerrechnungsFehler(new AfaEBilanzAnlagespiegel.Querrechnungsfehler(wg, entw, "DavonLfdAfaZugang", fehlertext, BetrachtungBilanz.Handelsbilanz));
      }

      // Abgang
      if (ebilanzAnlagespiegelHb.EntwKumAfaAbgang == entw)
      {
        wg.AddQuerrechnungsFehler(new AfaEBilanzAnlagespiegel.Querrechnungsfehler(wg, entw, "AfaAbgaengeWj", fehlertext, BetrachtungBilanz.Handelsbilanz));
      }

      // Umbuchung
      if (ebilanzAnlagespiegelHb.EntwKumAfaUmbuchung == entw)
      {
        wg.AddQuerrechnungsFehler(new AfaEBilanzAnlagespiegel.Querrechnungsfehler(wg, entw, "AfaKumUmbuchung", fehlertext, BetrachtungBilanz.Handelsbilanz));
      }

      // Zuschreibung
      if (ebilanzAnlagespiegelHb.EntwZuschreibungen == entw)
      {
        wg.AddQuerrechnungsFehler(new AfaEBilanzAnlagespiegel.Querrechnungsfehler(wg, entw, "ZuschreibungWj", fehlertext, BetrachtungBilanz.Handelsbilanz));
      }

      // Restbuchwert vorjahr.
      if (ebilanzAnlagespiegelHb.EntwBuchwertEndeVj == entw)
      {
        // The previous year's book value is also attached to RestbuchwertAktuell, so one asset can
        // receive two entries for that field.
        wg.AddQuerrechnungsFehler(new AfaEBilanzAnlagespiegel.Querrechnungsfehler(wg, entw, "RestbuchwertAktuell", fehlertext, BetrachtungBilanz.Handelsbilanz));
      }

    }

    /// <summary>
    /// Mirror of TryAddQuerrechnungsfehlerHb for the Sb table. The property names are identical and
    /// only the balance marker differs, so the two must be changed together.
    /// </summary>
    private void TryAddQuerrechnungsfehlerSb(AfaWirtschaftsgut wg, XbrlAnlagenspiegelEntwicklung entw, string fehlertext)
    {
      // Restbuchwert ende wj.
      if (ebilanzAnlagespiegelSb.EntwBuchwertEnde == entw)
      {
        wg.AddQuerrechnungsFehler(new AfaEBilanzAnlagespiegel.Querrechnungsfehler(wg, entw, "RestbuchwertAktuell", fehlertext, BetrachtungBilanz.Steuerbilanz));
      }

      // AHK ende wj.
      if (ebilanzAnlagespiegelSb.EntwAKHKEnde == entw)
      {
        wg.AddQuerrechnungsFehler(new AfaEBilanzAnlagespiegel.Querrechnungsfehler(wg, entw, "AHK", fehlertext, BetrachtungBilanz.Steuerbilanz));
      }

      // AHK anfang wj.
      if (ebilanzAnlagespiegelSb.EntwAKHKAnfang == entw)
      {
        wg.AddQuerrechnungsFehler(new AfaEBilanzAnlagespiegel.Querrechnungsfehler(wg, entw, "AHK", fehlertext, BetrachtungBilanz.Steuerbilanz));
      }

      // AHK zugang
      if (ebilanzAnlagespiegelSb.EntwAKHKZugang == entw)
      {
        wg.AddQuerrechnungsFehler(new AfaEBilanzAnlagespiegel.Querrechnungsfehler(wg, entw, "ZugangWjDisplay", fehlertext, BetrachtungBilanz.Steuerbilanz));
      }

      // AHK abgang
      if (ebilanzAnlagespiegelSb.EntwAKHKAbgang == entw)
      {
        wg.AddQuerrechnungsFehler(new AfaEBilanzAnlagespiegel.Querrechnungsfehler(wg, entw, "AbgangWj", fehlertext, BetrachtungBilanz.Steuerbilanz));
      }

      // AHK umbuchung
      if (ebilanzAnlagespiegelSb.EntwAKHKUmbuchung == entw)
      {
        wg.AddQuerrechnungsFehler(new AfaEBilanzAnlagespiegel.Querrechnungsfehler(wg, entw, "UmbuchungWj", fehlertext, BetrachtungBilanz.Steuerbilanz));
      }

      // AfA komuliert ende wj.
      if (ebilanzAnlagespiegelSb.EntwKumAfaEnde == entw)
      {
        wg.AddQuerrechnungsFehler(new AfaEBilanzAnlagespiegel.Querrechnungsfehler(wg, entw, "AfaKumuliertDisplay", fehlertext, BetrachtungBilanz.Steuerbilanz));
      }

      // AfA komuliert anfang wj.
      if (ebilanzAnlagespiegelSb.EntwKumAfaAnfang == entw)
      {
        wg.AddQuerrechnungsFehler(new AfaEBilanzAnlagespiegel.Querrechnungsfehler(wg, entw, "AfaKumuliertDisplay", fehlertext, BetrachtungBilanz.Steuerbilanz));
      }

      // planmäßige Afa absch.
      if (ebilanzAnlagespiegelSb.EntwAfaSAfaSonstPlanmaessigAbsch == entw)
      {
        wg.AddQuerrechnungsFehler(new AfaEBilanzAnlagespiegel.Querrechnungsfehler(wg, entw, "AfaLfdDisplay", fehlertext, BetrachtungBilanz.Steuerbilanz));
      }

      // ausserplanmäßige Afa absch.
      if (ebilanzAnlagespiegelSb.EntwAfaSAfaSonstAusserplanmaessigAbsch == entw)
      {
        wg.AddQuerrechnungsFehler(new AfaEBilanzAnlagespiegel.Querrechnungsfehler(wg, entw, "AusserPlanAfA", fehlertext, BetrachtungBilanz.Steuerbilanz));
      }

      // Sonder afa absch.
      if (ebilanzAnlagespiegelSb.EntwAfaSAfaSonstSonderAbsch == entw)
      {
        wg.AddQuerrechnungsFehler(new AfaEBilanzAnlagespiegel.Querrechnungsfehler(wg, entw, "SonderAfaGebucht", fehlertext, BetrachtungBilanz.Steuerbilanz));
      }

      // Zugang
      if (ebilanzAnlagespiegelSb.EntwKumAfaZugang == entw)
      {
        wg.AddQuerrechnungsFehler(new AfaEBilanzAnlagespiegel.Querrechnungsfehler(wg, entw, "DavonLfdAfaZugang", fehlertext, BetrachtungBilanz.Steuerbilanz));
      }

      // Abgang
      if (ebilanzAnlagespiegelSb.EntwKumAfaAbgang == entw)
      {
        wg.AddQuerrechnungsFehler(new AfaEBilanzAnlagespiegel.Querrechnungsfehler(wg, entw, "AfaAbgaengeWj", fehlertext, BetrachtungBilanz.Steuerbilanz));
      }

      // Umbuchung
      if (ebilanzAnlagespiegelSb.EntwKumAfaUmbuchung == entw)
      {
        wg.AddQuerrechnungsFehler(new AfaEBilanzAnlagespiegel.Querrechnungsfehler(wg, entw, "AfaKumUmbuchung", fehlertext, BetrachtungBilanz.Steuerbilanz));
      }

      // Zuschreibung
      if (ebilanzAnlagespiegelSb.EntwZuschreibungen == entw)
      {
        wg.AddQuerrechnungsFehler(new AfaEBilanzAnlagespiegel.Querrechnungsfehler(wg, entw, "ZuschreibungWj", fehlertext, BetrachtungBilanz.Steuerbilanz));
      }

      // Restbuchwert vorjahr.
      if (ebilanzAnlagespiegelSb.EntwBuchwertEndeVj == entw)
      {
        wg.AddQuerrechnungsFehler(new AfaEBilanzAnlagespiegel.Querrechnungsfehler(wg, entw, "RestbuchwertAktuell", fehlertext, BetrachtungBilanz.Steuerbilanz));
      }
    }

    public bool IsUebernahmeCollection
    {
      get { return isUebernahmeCollection; }
      set { isUebernahmeCollection = value; }
    }

    /// <summary>
    /// Builds the IAB report list in two passes: one report object per unique IAB assignment from
    /// GetUnique, then one per account asset flagged IAB. Sort then orders the list in the
    /// direction asc gives, using sortByNumber to choose the key.
    /// </summary>
    public AfaIabBerichtsObjectCollection GetSortedIabs(bool asc, bool sortByNumber)
    {
      AfaIabBerichtsObjectCollection col = new AfaIabBerichtsObjectCollection();

      AfaIabBerichtsObject berObj = null;
      foreach (AfaAfaWirtschaftsgutAfaIab i in this.iabCollection.GetUnique().Values)
      {
        berObj = new AfaIabBerichtsObject(i, null, ZugewieseneAlteIab);
        col.Add(berObj);
      }

      foreach (AfaWirtschaftsgut wg in IabWirtschaftsgueter)
      {
        berObj = new AfaIabBerichtsObject(null, wg, ZugewieseneAlteIab);
        if (berObj.ShowNumber)
        {
          // ExistsNumber sees only entries added so far. An assignment from the first pass
          // therefore always keeps its number visible, and a later asset with the same number has
          // its number hidden.
          berObj.ShowNumber = !col.ExistsNumber(berObj.Nummer);
        }
        col.Add(berObj);
      }
      col.Sort(asc, sortByNumber);
      return col;
    }

    /// <summary>
    /// Same two-pass build as GetSortedIabs, but the first pass uses GetUniqueWirtschaftsgut and
    /// Sort gets a third argument of false.
    /// </summary>
    public AfaIabBerichtsObjectCollection GetSortedWirtschaftsgutIabs(bool asc, bool sortByNumber)
    {
      AfaIabBerichtsObjectCollection col = new AfaIabBerichtsObjectCollection();

      AfaIabBerichtsObject berObj = null;
      foreach (AfaAfaWirtschaftsgutAfaIab i in this.iabCollection.GetUniqueWirtschaftsgut().Values)
      {
        berObj = new AfaIabBerichtsObject(i, null, ZugewieseneAlteIab);
        col.Add(berObj);
      }

      foreach (AfaWirtschaftsgut wg in IabWirtschaftsgueter)
      {
        berObj = new AfaIabBerichtsObject(null, wg, ZugewieseneAlteIab);
        if (berObj.ShowNumber)
        {
          berObj.ShowNumber = !col.ExistsNumber(berObj.Nummer);
        }
        col.Add(berObj);
      }
      col.Sort(asc, sortByNumber, false);
      return col;
    }

    /// <summary>
    /// Returns false, blocking depreciation, when all of these hold: the client has cost centres,
    /// the required-field setting exists and is true, and at least one asset outside any
    /// parent/child group has VbKostenstellenNr 0. Every other case returns true.
    /// </summary>
    public bool CheckKostenstellenAbschreibungErlaubt(AfaWerteSpeicher kostenstellenPflichfeld, AfaAccessMandant accessmandant)
    {
      if (!accessmandant.HasKostenstellen)
      {
        return true;
      }

      // The right side of the or is reached only for a non-null setting, so a missing setting and
      // a false one both allow depreciation.
      if (kostenstellenPflichfeld == null ||
          (kostenstellenPflichfeld != null && kostenstellenPflichfeld.WertBool == false))
      {
        return true;
      }

      //wenn a) die Kostenstellenpflichtige Wirtschaftsgüter abgeschrieben werden sollen
      //      b) und Kostenstellen im Parameter aktiviert sind
      //      c) aber keine SOLMEREX hinterlegt ist
      //      dann wird die Abschreibung verhindert.

      foreach (AfaWirtschaftsgut wg in Wirtschaftsgueter)
      {
        // Parents and children are skipped, so assets in a group never block depreciation here.
        if (wg.HasParent || wg.IsParent)
        {
          continue;
        }

        if (wg.VbKostenstellenNr == 0)
        {
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Same rule for the master client, but it tests HasPgKostenstellen and checks KostenstelleId
    /// instead of VbKostenstellenNr.
    /// </summary>
    public bool CheckKostenstellenAbschreibungErlaubt(AfaWerteSpeicher kostenstellenPflichfeld, AfaMandant stammMandant)
    {
      if (!stammMandant.HasPgKostenstellen)
      {
        return true;
      }

      if (kostenstellenPflichfeld == null ||
          (kostenstellenPflichfeld != null && kostenstellenPflichfeld.WertBool == false))
      {
        return true;
      }


      //wenn a) die Kostenstellenpflichtige Wirtschaftsgüter abgeschrieben werden sollen
      //      b) und Kostenstellen im Parameter aktiviert sind
      //      c) aber keine SOLMEREX hinterlegt ist
      //      dann wird die Abschreibung verhindert.

      foreach (AfaWirtschaftsgut wg in Wirtschaftsgueter)
      {
        if (wg.HasParent || wg.IsParent)
        {
          continue;
        }

        if (wg.KostenstelleId == 0)
        {
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Does not depend on this collection's content. It only asks the given account whether it
    /// holds valid assets between von and bis for the combined commercial and tax view. A null
    /// account throws.
    /// </summary>
    public bool IsKontoBebucht(DateTime von, DateTime bis, AfaWgKonto konto)
    {
      if (konto == null)
      {
        throw new ArgumentNullException("konto");
      }

      return konto.HasValidWirtschaftsgueter(von, bis, BetrachtungBilanz.HandelsSteueBilanz);
    }

    /// <summary>
    /// Finds the period containing stichtag in the client's period list. If that period has a base
    /// fiscal year, the client's current fiscal year is set by date; if it is a VB period, the
    /// current VB period is set by its number. Without a client or a matching period nothing
    /// changes.
    /// </summary>
    [Obsolete("Nur nach Rücksprache verwenden", false)]
    public void SetAktuellenZeitraum(DateTime stichtag)
    {
      if (this.Mandant != null)
      {
        AfaZeitraum zr = this.Mandant.ZeitraumCollection.GetZeitraumByDate(stichtag);
        if (zr != null)
        {
          if (zr.BasisWirtschaftsjahr != null)
          {
            this.Mandant.SetAktuellesWirtschafsjahr(stichtag);
          }
          if (zr.IsVbZeitaum)
          {
            this.Mandant.SetAktuellerVbZeitraum(zr.Nummer);
          }
        }
      }
    }

    /// <summary>
    /// Takes precedence over the first-asset fallback in Mandant; passing null brings that fallback
    /// back.
    /// </summary>
    public void SetMandant(AfaMandant mandant)
    {
      this.mandant = mandant;
    }

    public AfaMandant Mandant
    {
      get
      {
        if (mandant != null)
        {
          return mandant;
        }
        // Returns on the first element, so the result is the StammMandant of the first asset of
        // the first account. With no assets it is null.
        foreach (AfaWirtschaftsgut wg in this.Wirtschaftsgueter)
        {
          return wg.StammMandant;
        }
        return null;
      }
    }

    /// <summary>
    /// Keeps each number once, so ExistsDoppelteWgNummer and IsDoppelteWgNummer work on a set.
    /// </summary>
    internal void AddDoppelteWgNr(long wgNr)
    {
      if (!doppelteWgNrs.Contains(wgNr))
      {
        doppelteWgNrs.Add(wgNr);
      }
    }

    public bool ExistsDoppelteWgNummer
    {
      get { return (doppelteWgNrs.Count > 0); }
    }

    /// <summary>
    /// Compares by asset number, so every asset sharing a recorded number counts as a duplicate. A
    /// null asset throws.
    /// </summary>
    public bool IsDoppelteWgNummer(AfaWirtschaftsgut wg)
    {
      if (wg == null)
      {
        throw new ArgumentNullException("wg");
      }
      return doppelteWgNrs.Contains(wg.Nummer);
    }

    /// <summary>
    /// Setzt den Zeitstempel der Wirtschaftsgüter dieser Collection auf den gegebenen Wert.
    /// </summary>
    /// <param name="timestamp">Neuer Zeitstempel</param>
    public void SetTimeStamp(DateTime timestamp)
    {
      // Assigns TimeStamp on each position object of the list.
      this.ForEach(delegate(AfaWgPosition item)
      {
        item.TimeStamp = timestamp;
      });
    }

    /// <summary>
    /// Liste der Wirtschaftsgüter in allen Positionen und Konten.
    /// </summary>
    public IEnumerable<AfaWirtschaftsgut> Wirtschaftsgueter
    {
      // Lazy iterator over the assets of all accounts of all positions, in position order. Assets
      // held only in ESt areas are not included. Each enumeration walks the tree again, and
      // changing the list of positions while enumerating makes List's enumerator throw.
      get
      {
        foreach (AfaWgKonto konto in this.Konten)
        {
          foreach (AfaWirtschaftsgut wg in konto.Wirtschaftsgueter)
            yield return wg;
        }
      }
    }

    /// <summary>
    /// Liste der Wirtschaftsgüter in allen EstBereichen
    /// </summary>
    public IEnumerable<AfaWirtschaftsgut> EStWirtschaftsgueter
    {
      // ESt counterpart of Wirtschaftsgueter: yields the assets of all ESt areas and none of the
      // account assets.
      get
      {
        foreach (AfaWgEstBereich est in this.AfaWgEstBereiche)
        {
          foreach (AfaWirtschaftsgut wg in est.Wirtschaftsgueter)
            yield return wg;
        }
      }
    }

    /// <summary>
    /// Liste der Ids in allen Positionen und Konten.
    /// </summary>
    public IEnumerable<long> WirtschaftsgueterIds
    {
      // Unlike Wirtschaftsgueter, this yields Ids from both accounts and ESt areas, accounts
      // first. An asset present in both places appears twice.
      get
      {
        foreach (AfaWgKonto konto in this.Konten)
        {
          foreach (AfaWirtschaftsgut wg in konto.Wirtschaftsgueter)
            yield return wg.Id;
        }
        foreach (AfaWgEstBereich bereich in this.AfaWgEstBereiche)
        {
          foreach (AfaWirtschaftsgut wg in bereich.Wirtschaftsgueter)
            yield return wg.Id;
        }
      }
    }

    /// <summary>
    /// Liste der Wirtschaftsgüter in allen Positionen und Konten, 
    /// wobei das Anschaffungsdatum kleiner/gleich des angegebenen <i>Eingabedatum</i>.
    /// </summary>
    /// <param name="bis">Letztes abzuschreibendes Datum</param>
    public IEnumerable<AfaWirtschaftsgut> GetWirtschaftsgueter(DateTime bis)
    {
      // Temporary assets are skipped. The date test ignores time of day, so an asset acquired on
      // the day of bis is included.
      foreach (AfaWgKonto konto in this.Konten)
      {
        foreach (AfaWirtschaftsgut wg in konto.Wirtschaftsgueter)
        {
          if (!wg.IsTemporaeresWg)
          {
            if (wg.Anschaffungsdatum.Date <= bis.Date)
            {
              yield return wg;
            }
          }
        }
      }
    }


    /// <summary>
    /// Tax-law selection: account assets that are not income-tax assets and for which
    /// CheckIsAbzuschreibenSB reports that a depreciation for fibuZr is still missing.
    /// </summary>
    public IEnumerable<AfaWirtschaftsgut> GetAbzuschreibendeWgSteuerrecht(Zeitraum fibuZr)
    {
      foreach (AfaWgKonto konto in this.Konten)
      {
        foreach (AfaWirtschaftsgut wg in konto.Wirtschaftsgueter)
        {
          if (!wg.IsEinkommensteuer)
          {
            if (this.CheckIsAbzuschreibenSB(wg, fibuZr))
            {
              yield return wg;
            }
          }
        }
      }
    }


    /// <summary>
    /// Commercial-law counterpart, checked against the HB bookings through CheckIsAbzuschreibenHB.
    /// </summary>
    public IEnumerable<AfaWirtschaftsgut> GetAbzuschreibendeWgHandelsrecht(Zeitraum fibuZr)
    {
      foreach (AfaWgKonto konto in this.Konten)
      {
        foreach (AfaWirtschaftsgut wg in konto.Wirtschaftsgueter)
        {
          if (!wg.IsEinkommensteuer)
          {
            if (this.CheckIsAbzuschreibenHB(wg, fibuZr))
            {
              yield return wg;
            }
          }
        }
      }
    }

    /// <summary>
    /// Liste der Wirtschaftsgüter in allen Positionen und Konten, die als Investitionsabzugsbetrag markiert sind.
    /// </summary>
    public IEnumerable<AfaWirtschaftsgut> IabWirtschaftsgueter
    {
      // Filters the account assets by their IAB flag. IAB assets of ESt areas come from
      // IabEStWirtschaftsgueter instead.
      get
      {
        foreach (AfaWgKonto konto in this.Konten)
        {
          foreach (AfaWirtschaftsgut wg in konto.Wirtschaftsgueter)
          {
            if (wg.IAB)
            {
              yield return wg;
            }
          }
        }
      }
    }

    /// <summary>
    /// Takes the assets of each ESt area for the given tax kind through
    /// GetWirtschaftsgueter(steuerart) and keeps those flagged IAB.
    /// </summary>
    public IEnumerable<AfaWirtschaftsgut> IabEStWirtschaftsgueter(Steuerarten steuerart)
    {
      foreach (AfaWgEstBereich est in this.AfaWgEstBereiche)
      {
        foreach (AfaWirtschaftsgut wg in est.GetWirtschaftsgueter(steuerart))
        {
          if (wg.IAB)
          {
            yield return wg;
          }
        }
      }
    }


    /// <summary>
    /// Sucht ein AfaWirtschaftsgut Object in allen Positionen.
    /// </summary>
    /// <param name="id">Gesuchte Id</param>
    public AfaWirtschaftsgut FindWirtschaftsgut(long id)
    {
      // Searches accounts first, then ESt areas. break leaves only the inner loop, so the search
      // continues through later accounts and areas and the last asset with the id is returned. A
      // match in an ESt area therefore replaces an account match. Returns null when nothing
      // matches.
      AfaWirtschaftsgut wg = null;
      foreach (AfaWgKonto konto in this.Konten)
      {
        foreach (AfaWirtschaftsgut waWg in konto.Wirtschaftsgueter)
        {
          if (waWg.Id == id)
          {
            wg = waWg;
            break;
          }
        }
      }
      foreach (AfaWgEstBereich bereich in this.AfaWgEstBereiche)
      {
        foreach (AfaWirtschaftsgut bereiWg in bereich.GetWirtschaftsgueter(0))
        {
          if (bereiWg.Id == id)
          {
            wg = bereiWg;
            break;
          }
        }
      }
      return wg;
    }

    /// <summary>
    /// Sucht ein AfaWirtschaftsgut Object in allen Positionen.
    /// </summary>
    /// <param name="nummer">Gesuchte Wirtschaftsgutnummer</param>
    [Obsolete("FindWirtschaftsgutPerNummer verwenden")]
    public AfaWirtschaftsgut FindWirtschaftsgut(int nummer)
    {
      // Same account-only search by number as FindWirtschaftsgutPerNummer, taking an int. As
      // there, the last match across accounts is returned.
      AfaWirtschaftsgut wg = null;
      foreach (AfaWgKonto konto in this.Konten)
      {
        foreach (AfaWirtschaftsgut waWg in konto.Wirtschaftsgueter)
        {
          if (waWg.Nummer == nummer)
          {
            wg = waWg;
            break;
          }
        }
      }
      return wg;
    }

    /// <summary>
    /// Sucht ein AfaWirtschaftsgut Object in allen Positionen.
    /// </summary>
    /// <param name="nummer">Gesuchte Wirtschaftsgutnummer</param>
    public AfaWirtschaftsgut FindWirtschaftsgutPerNummer(long nummer)
    {
      // Searches account assets only, not ESt areas. When numbers are duplicated (see
      // ExistsDoppelteWgNummer), the last account holding the number decides the result.
      AfaWirtschaftsgut wg = null;
      foreach (AfaWgKonto konto in this.Konten)
      {
        foreach (AfaWirtschaftsgut waWg in konto.Wirtschaftsgueter)
        {
          if (waWg.Nummer == nummer)
          {
            wg = waWg;
            break;
          }
        }
      }
      return wg;
    }

    public AfaWirtschaftsgut FindWirtschaftsgutPerNummer(long wgNummer, int kontoNummer)
    {
      // Both the asset number and the account number must match. The account test sits inside the
      // asset loop, so the assets of non-matching accounts are still walked.
      AfaWirtschaftsgut wg = null;
      foreach (AfaWgKonto konto in this.Konten)
      {
        foreach (AfaWirtschaftsgut waWg in konto.Wirtschaftsgueter)
        {
          if (waWg.Nummer == wgNummer && konto.Kontonummer == kontoNummer)
          {
            wg = waWg;
            break;
          }
        }
      }
      return wg;
    }

    //Aufruf beim Datenimport, innerhalb CheckDefStruk, die key eigenschaften kontoNummer und wgNr werden noch nicht gesetzt! deshalb nicht bei FindWirtschaftsgut reinziehen.
    internal bool ExistWirtschaftsgutPerUebernahmeWgId(long id)
    {
      // Stops at the first asset whose transfer source Id equals id.
      foreach (AfaWirtschaftsgut wg in this.Wirtschaftsgueter)
      {
        if (wg.UebergabeQuellWirtschaftsgutId == id)
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Prüft ob eine AfaWirtschaftsgut Object in allen Positionen vorhandenen ist
    /// </summary>
    /// <param name="nummer">Gesuchte Wirtschaftsgutnummer</param>
    public bool ExistsWirtschaftsgut(long nummer)
    {
      // Checks account assets only. GetNexWgNummer and GetNexWgXIabNummer use it to skip numbers
      // that are already taken.
      bool exists = false;
      foreach (AfaWgKonto konto in this.Konten)
      {
        foreach (AfaWirtschaftsgut waWg in konto.Wirtschaftsgueter)
        {
          if (waWg.Nummer == nummer)
          {
            exists = true;
            break;
          }
        }
      }
      return exists;
    }

    /// <summary>
    /// Anzahl der Wirtschaftsgüter in allen Positionen und Konten.
    /// </summary>
    /// <returns>Anzahl</returns>
    public int WirtschaftgueterCount
    {
      get
      {
        // Counts by walking the whole tree each time; there is no cached count.
        int count = 0;
        foreach (AfaWirtschaftsgut wg in this.Wirtschaftsgueter)
        {
          count++;
        }
        return count;
      }
    }

    public int GetAktiveWirtschaftsgueterCount(AfaZeitraum zr)
    {
      // Default view: hides assets fully disposed of before the period start and keeps written-off
      // pools.
      return this.GetAktiveWirtschaftsgueterCount(zr, true, false);
    }

    /// <summary>
    /// Anzahl der Wirtschaftsgüter in allen Positionen und Konten,
    /// wobei die Wirtschaftsgüter die keine gültigen abschreibbare Zeiträume mehr haben, nicht in die Ergebnismenge gezählt werden.
    /// </summary>
    public int GetAktiveWirtschaftsgueterCount(AfaZeitraum zr, bool hideVollabgangVorjahre, bool hideAbgeschriebenePools)
    {
      // The two switches give four cases. hideVollabgangVorjahre alone drops assets fully disposed
      // of before zr.Beginn. Both together also drop pool assets. hideAbgeschriebenePools alone
      // drops pool assets without the disposal test. Neither counts every asset. The single & on
      // bools gives the same result as &&, only without short-circuiting.
      int count = 0;
      GwgPoolStatus statushb = GwgPoolStatus.Kein;
      GwgPoolStatus statussb = GwgPoolStatus.Kein;
      foreach (AfaWirtschaftsgut wg in this.Wirtschaftsgueter)
      {
        if (hideVollabgangVorjahre && !hideAbgeschriebenePools)
        {
          if (!wg.CheckIsVollabgangVorDatum(zr.Beginn))
          {
            count++;
          }
        }
        else if (hideVollabgangVorjahre & hideAbgeschriebenePools)
        {
          // An asset passes the pool test when, for Hb and for Sb, its pool is active in the
          // period, or it is not a pool GWG and has no pool status. A pool marked
          // PoolAbgeschrieben in either balance therefore removes the asset from the count.
          statushb = wg.CheckIsPoolAktiv(BetrachtungBilanz.Handelsbilanz, zr.Beginn, zr.Ende);
          statussb = wg.CheckIsPoolAktiv(BetrachtungBilanz.Steuerbilanz, zr.Beginn, zr.Ende);
          if (!wg.CheckIsVollabgangVorDatum(zr.Beginn) &&
              (statushb == GwgPoolStatus.PoolAktiv || (!wg.CheckIsPoolGwg(BetrachtungBilanz.Handelsbilanz) && statushb == GwgPoolStatus.Kein)) &&
              (statussb == GwgPoolStatus.PoolAktiv || (!wg.CheckIsPoolGwg(BetrachtungBilanz.Steuerbilanz) && statussb == GwgPoolStatus.Kein)))
          {
            count++;
          }
        }
        else if (!hideVollabgangVorjahre & hideAbgeschriebenePools)
        {
          statushb = wg.CheckIsPoolAktiv(BetrachtungBilanz.Handelsbilanz, zr.Beginn, zr.Ende);
          statussb = wg.CheckIsPoolAktiv(BetrachtungBilanz.Steuerbilanz, zr.Beginn, zr.Ende);
          if ((statushb == GwgPoolStatus.PoolAktiv || (!wg.CheckIsPoolGwg(BetrachtungBilanz.Handelsbilanz) && statushb == GwgPoolStatus.Kein)) &&
              (statussb == GwgPoolStatus.PoolAktiv || (!wg.CheckIsPoolGwg(BetrachtungBilanz.Steuerbilanz) && statussb == GwgPoolStatus.Kein)))
          {
            count++;
          }
        }
        else
        {
          count++;
        }
      }
      return count;
    }

    /// <summary>
    /// Counts the assets the disposal filter above hides: those fully disposed of before the period
    /// start.
    /// </summary>
    public int GetAbgegangeneWirtschaftsgueterCount(AfaZeitraum zr)
    {
      int count = 0;
      foreach (AfaWirtschaftsgut wg in this.Wirtschaftsgueter)
      {
        if (wg.CheckIsVollabgangVorDatum(zr.Beginn))
        {
          count++;
        }
      }
      return count;
    }

    /// <summary>
    /// Counts assets whose GWG pool is written off in the period in Hb or, failing that, in Sb. The
    /// Sb branch consults addedWgIds, so an Id already counted is not counted again through Sb.
    /// </summary>
    public int GetAbgeschriebeneGwgPoolsCount(AfaZeitraum zr)
    {
      List<long> addedWgIds = new List<long>();
      int count = 0;
      foreach (AfaWirtschaftsgut wg in this.Wirtschaftsgueter)
      {
        if (wg.CheckIsPoolAktiv(BetrachtungBilanz.Handelsbilanz, zr.Beginn, zr.Ende) == GwgPoolStatus.PoolAbgeschrieben)
        {
          count++;
          addedWgIds.Add(wg.Id);
        }
        else if (wg.CheckIsPoolAktiv(BetrachtungBilanz.Steuerbilanz, zr.Beginn, zr.Ende) == GwgPoolStatus.PoolAbgeschrieben)
        {
          if (!addedWgIds.Contains(wg.Id))
          {
            count++;
            addedWgIds.Add(wg.Id);
          }
        }
      }
      return count;
    }

    /// <summary>
    /// Ermittelt die nächste Wirtschaftgutnummer.
    /// </summary>
    /// <param name="kontonummer">Kontonummer des Kontos, zu dem die nächste Nummer ermittelt werden soll.</param>
    public long GetNexWgNummer(long kontonummer)
    {

      // Rejects account number 0, because the new number is built from the account number.
      if (kontonummer == 0)
      {
        throw new ArgumentException("Kontonummer darf nicht 0 sein!");
      }
      List<long> nummern = new List<long>();
      // Starts at the account number itself, so the maximum found below is never smaller than
      // kontonummer.
      long newNummer = kontonummer;
      foreach (AfaWgKonto konto in this.Konten)
      {
        if (konto.Kontonummer == kontonummer)
        {
          foreach (AfaWirtschaftsgut wg in konto.Wirtschaftsgueter)
          {
            if (!wg.IsTemporaeresWg)
            {
              nummern.Add(wg.Nummer);
            }
          }
        }
      }
      // Example with account 420: existing non-temporary numbers 420001 and 420005 give a maximum
      // of 420005, so the candidate is 420006. The loop below moves on while any account already
      // holds the candidate. With no such assets, three zeros are appended, giving 420000.
      // Temporary assets, which GetNexIABNummer numbers, are left out.
      if (nummern.Count > 0)
      {
        foreach (long nr in nummern)
        {
          if (nr > newNummer)
          {
            newNummer = nr;
          }
        }
        newNummer++;
        // ExistsWirtschaftsgut checks every account, not just this one, so a number used anywhere
        // is skipped.
        for (; ExistsWirtschaftsgut(newNummer); newNummer++) { }
      }
      else
      {
        // If the text does not fit in a long, TryParse leaves 0 in newNummer, which can happen
        // with very long account numbers.
        long.TryParse(newNummer.ToString() + "000", out newNummer);
      }
      return newNummer;
    }

    public bool WirtschaftsgueterLoaded
    {
      get { return wirtschaftsgueterLoaded; }
      internal set { wirtschaftsgueterLoaded = value; }
    }

    /// <summary>
    /// Prüft ob Wirtschaftsgüter aus der Firmenübergabe vorhanden sind.
    /// </summary>
    public bool ExistsWgsAusFirmenUebergabe
    {
      // A transferred asset counts as coming from a company hand-over when WgTransfer is false.
      // ExistsWgsAusWgTransfer below uses the same test with WgTransfer true.
      get
      {
        foreach (AfaWirtschaftsgut wg in this.Wirtschaftsgueter)
        {
          if (wg.IsFirmenUebergabeWgTransfer && !wg.WgTransfer)
          {
            return true;
          }
        }
        return false;
      }
    }

    /// <summary>
    /// Prüft ob Wirtschaftsgüter aus der Wirtschaftsgutübertragung vorhanden sind.
    /// </summary>
    public bool ExistsWgsAusWgTransfer
    {
      get
      {
        foreach (AfaWirtschaftsgut wg in this.Wirtschaftsgueter)
        {
          if (wg.IsFirmenUebergabeWgTransfer && wg.WgTransfer)
          {
            return true;
          }
        }
        return false;
      }
    }

    /// <summary>
    /// Anzahl der Wirtschaftsgüter, die freigestellt sind.
    /// </summary>
    public int FreigestellteWirtschaftsgueterCount
    {
      get
      {
        // Counts every account asset flagged IsFreigestellt, whatever its dates.
        int count = 0;
        foreach (AfaWirtschaftsgut wg in this.Wirtschaftsgueter)
        {
          if (wg.IsFreigestellt)
          {
            count++;
          }
        }
        return count;
      }
    }

    /// <summary>
    /// Prüft ob freigestellte Wirtschaftsgüter finden, die passende Daten noch nach dem übergebenen Datum.
    /// </summary>
    /// <param name="dt">Gegebenes Datum</param>
    /// <returns>Existieren die Wirtschaftsgüter?</returns>
    public bool ExistFreigestellteWirtschaftsgueter(DateTime dt)
    {
      // True when an exempted asset was acquired on or before dt. The comparison includes time of
      // day.
      foreach (AfaWirtschaftsgut wg in this.Wirtschaftsgueter)
      {
        if (wg.IsFreigestellt && dt >= wg.Anschaffungsdatum)
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Anzahl der Wirtschaftsgüter, bei denen ein RGM gebildet ist.
    /// </summary>
    public int RgmIabCount
    {
      get
      {
        // Counts only assets whose IAB is flagged IsVollstaendigRgmIab.
        int count = 0;
        foreach (AfaWirtschaftsgut wg in this.Wirtschaftsgueter)
        {
          if (wg.IsVollstaendigRgmIab)
          {
            count++;
          }
        }
        return count;
      }
    }

    /// <summary>
    /// Anzahl der Konten in allen Positionen.
    /// </summary>
    /// <returns>Anzahl</returns>
    public int KontoCount
    {
      get
      {
        // Includes accounts marked as deleted, because Konten does not filter them.
        int count = 0;
        foreach (AfaWgKonto konto in this.Konten)
        {
          count++;
        }
        return count;
      }
    }

    /// <summary>
    /// Liste der Konten in allen Positionen.
    /// </summary>
    public IEnumerable<AfaWgKonto> Konten
    {
      // Flattens the accounts of all positions in list order, deleted ones included. FindKonto and
      // FindKontoPerSachkontoId skip deleted accounts; ExistsKonto, FindKontoPerId and
      // FindWirtschaftsgutKonto do not.
      get
      {
        foreach (AfaWgPosition pos in this)
        {
          foreach (AfaWgKonto konto in pos.Konten)
          {
            yield return konto;
          }
        }
      }
    }

    /// <summary>
    /// Prüft ein Wirtschaftsgutkonto für die eine Kontonummer vorhanden ist
    /// </summary>
    /// <param name="ktonummer">Gesuchte Kontonummer</param>
    /// <returns>Ist das Konto vorhanden?</returns>
    public bool ExistsKonto(long ktonummer)
    {
      foreach (AfaWgKonto konto in this.Konten)
      {
        if (konto.Kontonummer == ktonummer)
        {
          return true;
        }
      }
      return false;
    }

    public bool ExistPgSachkonto(long sachkontoId)
    {
      // An account whose PgSachkonto is null never matches.
      foreach (AfaWgKonto konto in this.Konten)
      {
        if (konto.PgSachkonto != null && konto.PgSachkonto.Id == sachkontoId)
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Sucht einen Wirtschaftsgutkonto Object in allen Positionen und gibt es bei Treffer zurück.
    /// </summary>
    /// <param name="ktoNummer">Gesuchte Kontonummer</param>
    public AfaWgKonto FindKonto(long ktoNummer)
    {
      // Returns the first non-deleted account with the number; null if none.
      AfaWgKonto konto = null;
      foreach (AfaWgKonto waKonto in this.Konten)
      {
        if (waKonto.Geloescht)
        {
          continue;
        }
        if (waKonto.Kontonummer == ktoNummer)
        {
          konto = waKonto;
          break;
        }
      }
      return konto;
    }


    public AfaWgKonto FindKonto(Sachkonto sachkonto)
    {
      // Compares by the Sachkonto's Id and skips deleted accounts. A null argument throws.
      if (sachkonto == null)
      {
        throw new ArgumentNullException("sachkonto");
      }
      AfaWgKonto konto = null;
      foreach (AfaWgKonto waKonto in this.Konten)
      {
        if (waKonto.Geloescht)
        {
          continue;
        }
        if (waKonto.SachkontoId == sachkonto.Id)
        {
          konto = waKonto;
          break;
        }
      }
      return konto;
    }

    public AfaWgKonto FindKontoPerSachkontoId(long sachkontoId)
    {
      AfaWgKonto konto = null;
      foreach (AfaWgKonto waKonto in this.Konten)
      {

        if (waKonto.Geloescht)
        {
          continue;
        }
        if (waKonto.SachkontoId == sachkontoId)
        {
          konto = waKonto;
          break;
        }
      }
      return konto;
    }

    /// <summary>
    /// Sucht einen Wirtschaftsgutkonto Object in allen Positionen und gibt es bei Treffer zurück.
    /// </summary>
    /// <param name="ktoNummer">Gesuchte Kontonummer</param>
    public AfaWgKonto FindKonto(string ktoNummer)
    {
      // A string that is not a whole number returns null without searching. Otherwise this behaves
      // like FindKonto(long).
      long konto = 0;
      if (long.TryParse(ktoNummer, out konto))
      {
        AfaWgKonto erg = null;
        foreach (AfaWgKonto waKonto in this.Konten)
        {
          if (waKonto.Geloescht)
          {
            continue;
          }
          if (waKonto.Kontonummer == konto)
          {
            erg = waKonto;
            break;
          }
        }
        return erg;
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Sucht einen Wirtschaftsgutkonto Object in allen Positionen.
    /// Da eine Liste in der Wirtschaftsgüter weitergefiltert werden können, kann der gesuchte Id kostenstellenabhängig sein.
    /// </summary>
    /// <param name="id">Gesuchte Id</param>
    public AfaWgKonto FindKontoPerId(long id)
    {
      // Unlike the FindKonto overloads, this also finds deleted accounts.
      AfaWgKonto konto = null;
      foreach (AfaWgKonto waKonto in this.Konten)
      {
        if (waKonto.Id == id)
        {
          konto = waKonto;
          break;
        }
      }
      return konto;
    }

    public AfaWgKonto FindWirtschaftsgutKonto(long wgId)
    {
      // Returns the first account that reports the asset Id. ESt areas are not searched;
      // FindWirtschaftsgutEStBereich covers them.
      AfaWgKonto konto = null;
      foreach (AfaWgKonto waKonto in this.Konten)
      {
        if (waKonto.ExistWirtschaftsgut(wgId))
        {
          konto = waKonto;
          break;
        }
      }
      return konto;
    }

    /// <summary>
    /// Liste der Ids in allen Konten.
    /// </summary>
    public IEnumerable<long> KontoIds
    {
      get
      {
        foreach (AfaWgKonto konto in this.Konten)
          yield return konto.Id;
      }
    }

    public bool KontenLoaded
    {
      get { return kontenLoaded; }
      internal set { kontenLoaded = value; }
    }

    public bool AbschreibungskontenGesetzt
    {
      get { return abschreibungskontengesetzt; }
    }

    /// <summary>
    /// Sets the depreciation account on every account that holds assets; empty accounts keep
    /// theirs. With direkt, an account whose Sachkonto has a non-zero KontolfdAfa uses that value
    /// instead. Example: given 4830, KontolfdAfa 4831 gives 4831 and KontolfdAfa 0 keeps 4830. With
    /// direkt, every such account therefore needs a Sachkonto. The flag is set even when no account
    /// changed.
    /// </summary>
    public void SetKontenAbschreibungsKonto(long abschreibungskonto, bool direkt)
    {
      foreach (AfaWgKonto konto in this.Konten)
      {
        if (konto.CountWirtschaftsgueter > 0)
        {
          konto.Abschreibungskonto = abschreibungskonto;
          if (direkt && konto.Sachkonto.KontolfdAfa != 0)
          {
            konto.Abschreibungskonto = (long)konto.Sachkonto.KontolfdAfa;
          }
        }
      }
      this.abschreibungskontengesetzt = true;
    }

    public void AddKontoOhneZuordnungImKontoplan(AfaWgKonto konto)
    {
      // Keyed by account Id. A second call for the same Id is ignored and the first object stays.
      if (!kontosOhneZuordnungImKontoplanDict.ContainsKey(konto.Id))
      {
        kontosOhneZuordnungImKontoplanDict.Add(konto.Id, konto);
      }
    }

    public void AddErlaubteSonderafas(Dictionary<long, AfaAfaArtErlaubteSAfa> afaAfaArtErlaubteSAfas)
    {
      // Merges into the existing dictionary: the first entry for a key is kept, and deleted
      // entries are never added.
      foreach (KeyValuePair<long, AfaAfaArtErlaubteSAfa> kvp in afaAfaArtErlaubteSAfas)
      {
        if (!afaAfaArtErlaubteSAfasDict.ContainsKey(kvp.Key) && !kvp.Value.Geloescht)
        {
          this.afaAfaArtErlaubteSAfasDict.Add(kvp.Key, kvp.Value);
        }
      }
    }

    public bool ExistsKontoOhneZuordnung
    {
      get
      {
        return kontosOhneZuordnungImKontoplanDict.Count > 0;
      }
    }

    /// <summary>
    /// Liste der ESt-Bereiche in allen Positionen.
    /// </summary>
    public IEnumerable<AfaWgEstBereich> AfaWgEstBereiche
    {
      get
      {
        // Same flattening as Konten, but over the ESt areas of each position.
        foreach (AfaWgPosition pos in this)
        {
          foreach (AfaWgEstBereich est in pos.EStGBereiche)
          {
            yield return est;
          }
        }
      }
    }

    /// <summary>
    /// Prüft ob eine bestimmte Anlage hier schon existiert
    /// </summary>
    /// <param name="anlage">Anlagen</param>
    /// <returns>Ist die Anlage schon vorhanden?</returns>
    public bool ExistEStAnlage(Anlagen anlage)
    {
      // Maps the requested form to a position GUID. For AnlageNSpfl and AnlageNEp, the N position
      // must also contain the taxpayer or spouse ESt area. For AnlageVV, G, S and L the position
      // alone is enough. Any other form returns false.
      foreach (AfaWgPosition pos in this)
      {
        if (anlage == Anlagen.AnlageNSpfl &&
             pos.PosGuid == AfaPositionenManager.AnlageNGuid)
        {
          foreach (AfaWgEstBereich est in pos.EStGBereiche)
          {
            if (est.EStPosGuid == AfaPositionenManager.Steuerpflichtiger)
            {
              return true;
            }
          }
        }

        if (anlage == Anlagen.AnlageNEp &&
            pos.PosGuid == AfaPositionenManager.AnlageNGuid)
        {
          foreach (AfaWgEstBereich est in pos.EStGBereiche)
          {
            if (est.EStPosGuid == AfaPositionenManager.Ehepartner)
            {
              return true;
            }
          }
        }

        if (anlage == Anlagen.AnlageVV &&
            pos.PosGuid == AfaPositionenManager.AnlageVVGuid)
        {
          return true;
        }

        if (anlage == Anlagen.AnlageG &&
            pos.PosGuid == AfaPositionenManager.AnlageG)
        {
          return true;
        }

        if (anlage == Anlagen.AnlageS &&
            pos.PosGuid == AfaPositionenManager.AnlageS)
        {
          return true;
        }

        if (anlage == Anlagen.AnlageL &&
            pos.PosGuid == AfaPositionenManager.AnlageL)
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Prüft ob eine bestimmte Anlage hier schon existiert
    /// </summary>
    /// <param name="anlagenGuid">GUID der Anlage</param>
    /// <returns>Ist die Anlage schon vorhanden?</returns>
    public bool ExistEStAnlage(Guid anlagenGuid)
    {
      // True when any position has the given GUID.
      foreach (AfaWgPosition pos in this)
      {
        if (pos.PosGuid == anlagenGuid)
        {
          return true;
        }

        if (pos.PosGuid == anlagenGuid)
        {
          return true;
        }

        if (pos.PosGuid == anlagenGuid)
        {
          return true;
        }

        if (pos.PosGuid == anlagenGuid)
        {
          return true;
        }

        if (pos.PosGuid == anlagenGuid)
        {
          return true;
        }
      }
      return false;
    }

    public long GetNextEStWgNummer()
    {
      // Returns the largest number among non-deleted ESt assets plus one, or 1 when there are
      // none. Account assets are not considered, so ESt and account numbers are counted
      // separately.
      long nummer = 0;

      foreach (AfaWirtschaftsgut wg in EStWirtschaftsgueter)
      {
        if (!wg.Geloescht && wg.Nummer > nummer)
        {
          nummer = wg.Nummer;
        }
      }
      nummer++;
      return nummer;
    }

    public AfaWgEstBereich FindEStBereich(Guid guid)
    {
      // Returns the first ESt area with the GUID across all positions, or null.
      foreach (AfaWgEstBereich bereich in this.AfaWgEstBereiche)
      {
        if (bereich.EStPosGuid == guid)
        {
          return bereich;
        }
      }
      return null;
    }

    /// <summary>
    /// Sucht einen Wirtschaftsgutbereich Object in allen Positionen
    /// </summary>
    public AfaWgEstBereich FindBereichPerId(long id)
    {
      AfaWgEstBereich bereich = null;
      foreach (AfaWgEstBereich waBereich in this.AfaWgEstBereiche)
      {
        if (waBereich.Id == id)
        {
          bereich = waBereich;
          break;
        }
      }
      return bereich;
    }

    public int GetAbzuschreibendeWgEStCount(AfaZeitraum zr, AfaMandant mandant)
    {
      // Taxpayer and spouse areas always count. Any other area counts only when
      // mandant.CheckExistInESt accepts it, so mandant must be non-null once such an area exists.
      // Each counted area contributes its assets due for depreciation up to zr.Ende.
      int count = 0;
      foreach (AfaWgEstBereich bereich in this.AfaWgEstBereiche)
      {
        if (bereich.EStPosGuid == AfaPositionenManager.Steuerpflichtiger ||
            bereich.EStPosGuid == AfaPositionenManager.Ehepartner)
        {
          foreach (AfaWirtschaftsgut wg in bereich.GetAbzuschreibendeWgESt(zr.Ende))
          {
            count++;
          }
        }
        else if (mandant.CheckExistInESt(bereich))
        {
          foreach (AfaWirtschaftsgut wg in bereich.GetAbzuschreibendeWgESt(zr.Ende))
          {
            count++;
          }
        }
      }
      return count;
    }

    public AfaWgEstBereich FindWirtschaftsgutEStBereich(long wgId)
    {
      AfaWgEstBereich bereich = null;
      // Returns the first ESt area that reports the asset Id; accounts are not searched.
      foreach (AfaWgEstBereich waBereich in this.AfaWgEstBereiche)
      {
        if (waBereich.ExistWirtschaftsgut(wgId))
        {
          bereich = waBereich;
          break;
        }
      }
      return bereich;
    }

    /// <summary>
    /// Liste der Ids in allen Steuergbereichen.
    /// </summary>
    public IEnumerable<long> BereichsIds
    {
      get
      {
        foreach (AfaWgEstBereich bereich in this.AfaWgEstBereiche)
          yield return bereich.Id;
      }
    }

    /// <summary>
    /// Sucht ein AfaWgPosition Object in der Collection.
    /// </summary>
    /// <param name="id">Gesuchte Id</param>
    public AfaWgPosition FindPositionPerId(long id)
    {
      // Checks the direct Ids of all positions before any merged Id. A position whose own Id
      // matches therefore wins over one that absorbed that Id in MergePositions.
      foreach (AfaWgPosition pos in this)
      {
        if (pos.Id == id)
        {
          return pos;
        }
      }
      foreach (AfaWgPosition pos in this)
      {
        foreach (long mergeid in pos.MergedPosIds)
        {
          if (mergeid == id)
          {
            return pos;
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Sucht ein AfaWgPosition Object in der Collection, die das angegebene Konto enthält.
    /// </summary>
    /// <param name="kontoNummer">Gesuchte Kontokummer</param>
    /// <returns>Position, ansonsten <i>null</i>.</returns>
    public AfaWgPosition FindPosition(long kontoNummer)
    {
      // Returns the first position holding an account with the number, deleted accounts included.
      foreach (AfaWgPosition pos in this)
      {
        foreach (AfaWgKonto konto in pos.Konten)
        {
          if (konto.Kontonummer == kontoNummer)
          {
            return pos;
          }
        }
      }
      return null;
    }
    /// <summary>
    /// Sucht ein AfaWgPosition Object in der Collection, die das angegebene Konto enthält.
    /// </summary>
    /// <param name="sachkontoId">Gesuchte Sachkonto-Id</param>
    /// <returns>Position, ansonsten <i>null</i>.</returns>    
    public AfaWgPosition FindPositionPerSachkontoId(long sachkontoId)
    {
      foreach (AfaWgPosition pos in this)
      {
        foreach (AfaWgKonto konto in pos.Konten)
        {
          if (konto.SachkontoId == sachkontoId)
          {
            return pos;
          }
        }
      }
      return null;
    }


    /// <summary>
    /// Sucht ein AfaWgPosition Object in der Collection, die das angegebene Wirtschaftsgut enthält.
    /// </summary>
    /// <param name="wirtschaftsgut">Gesuchtes Wirtschaftsgut</param>
    /// <returns>Position, ansonsten <i>null</i>.</returns>
    public AfaWgPosition FindPosition(AfaWirtschaftsgut wirtschaftsgut)
    {
      // A null asset gives null. Matching is by Id: each position's account assets are checked,
      // then its ESt areas, before moving to the next position.
      if (wirtschaftsgut == null)
      {
        return null;
      }
      foreach (AfaWgPosition pos in this)
      {
        foreach (AfaWgKonto konto in pos.Konten)
        {
          foreach (AfaWirtschaftsgut wg in konto.Wirtschaftsgueter)
          {
            if (wg.Id == wirtschaftsgut.Id)
            {
              return pos;
            }
          }
        }
        foreach (AfaWgEstBereich est in pos.EStGBereiche)
        {
          foreach (AfaWirtschaftsgut wg in est.GetWirtschaftsgueter(0))
          {
            if (wg.Id == wirtschaftsgut.Id)
            {
              return pos;
            }
          }
        }
      }
      return null;
    }


    /// <summary>
    /// Sucht ein Position Object in allen Positionen und gibt es bei Treffer zurück.
    /// </summary>
    /// <param name="posGuid">Gesuchte GUID</param>
    public AfaWgPosition FindPosition(Guid posGuid)
    {
      foreach (AfaWgPosition pos in this)
      {
        if (pos.PosGuid.Equals(posGuid))
        {
          return pos;
        }
      }
      return null;
    }

    /// <summary>
    /// Sucht ein Position Object in allen Positionen und gibt es bei Treffer zurück.
    /// </summary>
    /// <param name="typ">Gesuchter Positionstyp</param>
    public AfaWgPosition FindPositionPerType(AfaPositionsTyp typ)
    {
      foreach (AfaWgPosition pos in this)
      {
        if (pos.PositionsTyp == typ)
        {
          return pos;
        }
      }
      return null;
    }

    /// <summary>
    /// Sucht den Gwg Pool Object in allen Positionen und gibt es bei Treffer zurück.
    /// </summary>
    public AfaWgPosition FindGwgPosition()
    {
      // Returns only the first position of type GWGPool.
      foreach (AfaWgPosition pos in this)
      {
        if (pos.PositionsTyp == AfaPositionsTyp.GWGPool)
        {
          return pos;
        }
      }
      return null;
    }
    /// <summary>
    /// Prüft ob eine AfaWgPosition mit angegebener Eigenschaft in der Collection enthalten ist.
    /// </summary>
    /// <param name="posGuid">Gesuchte GUID</param>
    public bool ExistsPosition(Guid posGuid)
    {
      foreach (AfaWgPosition pos in this)
      {
        if (pos.PosGuid.Equals(posGuid))
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Liste der Ids in allen Positionen.
    /// </summary>
    public IEnumerable<long> PositionIds
    {
      get
      {
        // Yields each position's Id followed by the Ids merged into it, so absorbed positions are
        // still reported.
        foreach (AfaWgPosition pos in this)
        {
          yield return pos.Id;
          foreach (long mergedId in pos.MergedPosIds)
          {
            yield return mergedId;
          }
        }
      }
    }

    /// <summary>
    /// Gibt den letzten Sortierindex in dieser Collection zurück + 1.
    /// </summary>
    /// <returns>Nächster Sortierindex</returns>
    public short GetMaxPositionenSortIndex()
    {
      // Returns the highest SortierIndex plus one, or 1 for an empty list.
      int maxIndex = 0;
      foreach (AfaWgPosition pos in this)
      {
        if (pos.SortierIndex > maxIndex)
        {
          maxIndex = pos.SortierIndex;
        }
      }
      maxIndex++;
      return (short)maxIndex;
    }

    /// <summary>
    /// Null until FillAllBuchungenSb has run once.
    /// </summary>
    public AfaBuchungSbCollection BuchungenSb
    {
      get { return this.allBuchungenSb; }
    }


    /// <summary>
    /// Scans each asset's Sb bookings for a correction or transfer booking with the same origin,
    /// entry number and period that belongs to an asset other than wgId. The first such booking is
    /// returned as the counter booking.
    /// </summary>
    [Obsolete("Läuft aus", false)]
    public AfaBuchungEStG FindGegenUmbuchungSb(int erfassungsnummer, int zeitraumNummer, Buchungsarten betrachtung, long wgId)
    {
      foreach (AfaWirtschaftsgut wg in Wirtschaftsgueter)
      {
        foreach (AfaBuchungEStG buchung in wg.BuchungSbCollection)
        {
          if (buchung.AfaBuchungsart == AfaWgBuchungsart.Korrektur ||
               buchung.AfaBuchungsart == AfaWgBuchungsart.Umbuchung)
          {
            if (buchung.Buchungsherkunft == betrachtung &&
                 buchung.Erfassungsnummer == erfassungsnummer &&
                 buchung.ZeitraumNummer == zeitraumNummer &&
                 buchung.WirtschaftsgutId != wgId)
            {
              return buchung;
            }
          } 
        }
      }
      return null;
    }

    /// <summary>
    /// Finds the other side of a transfer in the Sb pool. The pool must have been filled; with
    /// BuchungenSb null the loop throws. A null argument throws.
    /// </summary>
    public AfaBuchungEStG FindGegenUmbuchungSbJvz(AfaBuchungEStG ausgangsbuchung)
    {
      if (ausgangsbuchung == null)
      {
        throw new ArgumentNullException("ausgangsbuchung");
      }
      if (ausgangsbuchung.UmbuchungIdId == 0) //wenn die ausgangsbuchung zielbuchung der umbuchung ist.
      {
        foreach (AfaBuchungEStG buchung in BuchungenSb)
        {
          if (buchung.UmbuchungIdId == ausgangsbuchung.Id)
          {
            return buchung;
          }
        }
      }
      else //wenn die ausgangsbuchung quellbuchung der umbuchung ist.
      {
        foreach (AfaBuchungEStG buchung in BuchungenSb)
        {
          if (buchung.Id == ausgangsbuchung.UmbuchungIdId)
          {
            return buchung;
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Linear search in the Sb pool; FillAllBuchungenSb must have run first.
    /// </summary>
    public AfaBuchungEStG FindBuchungSb(long id)
    {
      foreach (AfaBuchungEStG buchung in BuchungenSb)
      {
        if (buchung.Id == id)
        {
          return buchung;
        }
      }
      return null;
    }

    /// <summary>
    /// Decides whether a transfer booking on wg may be deleted in the tax balance. msg gives the
    /// reason when false: RTF with the asset in bold when useRrtfMsg is set, plain text otherwise.
    /// The source booking is the one umbuchung.UmbuchungIdId points to. If that booking or its
    /// asset is not in this collection, deletion is allowed.
    /// </summary>
    public bool IsUmbuchungDeleteableSb(AfaWirtschaftsgut wg, AfaBuchungEStG umbuchung, out string msg, bool useRrtfMsg)
    {
      if (wg == null)
      {
        throw new ArgumentNullException("wg");
      }

      if (umbuchung == null)
      {
        throw new ArgumentNullException("umbuchung");
      }

      // Throws when wg has no AfA validity. Its EStG calculation, together with the source's,
      // decides which branch applies below.
      AfaArtGueltigkeit artGueltigkeit = wg.GetGueltigkeit();
      if (artGueltigkeit == null)
      {
        throw new Exception("Keine Gültigkeit der AfA des Quellwirtschaftsguts gefunden");
      }
      AfaBerechnungEStG wgAfaBerechnung = artGueltigkeit.BerechnungEStG;

      msg = string.Empty;

      AfaBuchungEStG quellBuchung = FindBuchungSb(umbuchung.UmbuchungIdId);
      if (quellBuchung == null)
      {
        return true;
      }

      AfaWirtschaftsgut quellWirgu = FindWirtschaftsgut(quellBuchung.WirtschaftsgutId);
      if (quellWirgu == null) //das kommt ausschließlich beim abgrennen vor, sehe Wrapper.AbgrenzenSynchronisieren
      {
        return true;
      }

      //wj holen (erstmal einkommensteuer)
      AfaZeitraum zr = wg.StammMandant.ZeitraumCollection.GetWirtschaftsjahrByDate(umbuchung.Buchungsdatum);
      // The fiscal year of the booking date is needed for the full-transfer test on the incoming
      // side; if there is none, the method throws.
      if (zr == null)
      {
        throw new Exception(String.Format("Kein gültiger Zeitraum zum Datum {0} gefunden", umbuchung.Buchungsdatum));
      }

      AfaArtGueltigkeit quellArtGueltigkeit = quellWirgu.GetGueltigkeit();
      if (quellArtGueltigkeit == null)
      {
        throw new Exception("Keine Gültigkeit der AfA des Quellwirtschaftsguts gefunden");
      }
      AfaBerechnungEStG quellAfaBerechnung = quellArtGueltigkeit.BerechnungEStG;

      // Any Folgejahre method other than TorderelWieVorjahr counts as continuing the asset's own AfA
      // after the transfer.
      bool quelleAktAfaFortfuehren = quellAfaBerechnung.Folgejahre != ArtenAfa.TorderelWieVorjahr;
      // A negative transfer amount marks the outgoing side.
      bool umbu = (umbuchung.Umbuchung < 0);
      bool aktAfaFortfuehren = wgAfaBerechnung.Folgejahre != ArtenAfa.TorderelWieVorjahr;
      if (umbu) //ausgang
      {
        // Outgoing, and wg continues its own AfA. A full transfer (source booking of type
        // Umbuchung) is blocked as soon as the source asset holds more than one Sb booking. A
        // partial transfer returns nothing in this block and ends with true at the bottom.
        if (aktAfaFortfuehren)
        {
          if (quellBuchung.AfaBuchungsart == AfaWgBuchungsart.Umbuchung)//volle umbuchung
          {
            if (quellWirgu.BuchungSbCollection.Count > 1)
            {
              if (useRrtfMsg)
              {
                msg = @"Buchung kann nicht gelöscht werden, da im Wirtschaftsgut {\b " + quellWirgu.Nummer + " - "
                                                                           + quellWirgu.Bezeichnung + @"} bereits Buchungen vorhanden sind.  \par ";
              }
              else
              {
                msg = string.Format("Buchung kann nicht gelöscht werden, da im Wirtschaftsgut {0} - {1} bereits Buchungen vorhanden sind."
                                                                          , quellWirgu.Nummer, quellWirgu.Bezeichnung);
              }
              return false;
            }
            else
            {
              return true;
            }
          }
        }
        else
        {
          // Outgoing, and wg continues as in the previous year. A full transfer follows the same
          // one-booking rule on the source.
          if (quellBuchung.AfaBuchungsart == AfaWgBuchungsart.Umbuchung)//volle umbuchung
          {
            if (quellWirgu.BuchungSbCollection.Count > 1)
            {
              if (useRrtfMsg)
              {
                msg = @"Buchung kann nicht gelöscht werden, da im Wirtschaftsgut {\b " + quellWirgu.Nummer + " - "
                                                                + quellWirgu.Bezeichnung + @"} bereits Buchungen vorhanden sind.  \par ";
              }
              else
              {
                msg = string.Format("Buchung kann nicht gelöscht werden, da im Wirtschaftsgut {0} - {1} bereits Buchungen vorhanden sind."
                                                                         , quellWirgu.Nummer, quellWirgu.Bezeichnung);
              }
              return false;
            }
            else
            {
              return true;
            }
          }
          else
          {
            // Partial transfer: wg with more than one booking is blocked only when one of its
            // bookings is dated after the source booking. Example: a source booking at a year's
            // end plus a later depreciation of wg blocks deletion. A wg holding only this booking
            // can always be deleted.
            if (wg.BuchungSbCollection.Count > 1)
            {
              if (!wg.ExistBuchungNachDatumSb(quellBuchung.Buchungsdatum))
              {
                return true;
              }

              if (useRrtfMsg)
              {
                msg = @"Buchung kann nicht gelöscht werden, da im Wirtschaftsgut {\b " + wg.Nummer + " - "
                                                                           + wg.Bezeichnung + @"} bereits Buchungen vorhanden sind.  \par ";
              }
              else
              {
                msg = string.Format("Buchung kann nicht gelöscht werden, da im Wirtschaftsgut {0} - {1} bereits Buchungen vorhanden sind."
                                                                        , wg.Nummer, wg.Bezeichnung);
              }
              return false;
            }
            else
            {
              return true;
            }
          }
        }
      }
      else //eingang
      {
        // For an incoming transfer only the source asset's AfA method matters. A full Umbuchung
        // that moved the whole source asset within the fiscal year of the booking may always be
        // deleted. Otherwise the source must hold no more than its one booking. A source that
        // continues with TorderelWieVorjahr allows deletion.
        if (quelleAktAfaFortfuehren)
        {
          //only vollumbuchung
          if (umbuchung.AfaBuchungsart == AfaWgBuchungsart.Umbuchung && quellWirgu.IsVollUmbuchung(zr.Beginn, zr.Ende, BetrachtungBilanz.Steuerbilanz))
          {
            return true;
          }
          else
          {
            // Covers a partial transfer, or a full one whose source was not fully moved within the
            // year. It is blocked when the source holds more than one Sb booking; otherwise the
            // method falls through to true.
            if (quellWirgu.BuchungSbCollection.Count > 1)
            {
              if (useRrtfMsg)
              {
                msg = @"Buchung kann nicht gelöscht werden, da im Wirtschaftsgut {\b " + quellWirgu.Nummer + " - "
                                                                           + quellWirgu.Bezeichnung + @"} bereits Buchungen vorhanden sind.  \par ";
              }
              else
              {
                msg = string.Format("Buchung kann nicht gelöscht werden, da im Wirtschaftsgut {0} - {1} bereits Buchungen vorhanden sind."
                                                                        , quellWirgu.Nummer, quellWirgu.Bezeichnung);
              }
              return false;
            }
          }
        }
        return true;
      }
      return true;
    }

    public AfaBuchungHbCollection BuchungenHb
    {
      get { return allBuchungenHb; }
    }

    /// <summary>
    /// Called per asset while loading. The first call creates the pool with the collection's client
    /// and that asset, and later calls append through AddRangeNoCheck. If no client was known at
    /// creation, the asset's StammMandant is filled in.
    /// </summary>
    internal void FillAllBuchungenHb(AfaWirtschaftsgut wg, IEnumerable<AfaBuchung> buchungen)
    {
      if (allBuchungenHb == null)
      {
        allBuchungenHb = new AfaBuchungHbCollection(this.Mandant, wg);
      }
      if (allBuchungenHb.AfaMandant == null)
      {
        allBuchungenHb.AfaMandant = wg.StammMandant;
      }
      allBuchungenHb.AddRangeNoCheck(buchungen);
    }

    /// <summary>
    /// Sb counterpart of FillAllBuchungenHb, with the same lazy creation and client fallback.
    /// </summary>
    internal void FillAllBuchungenSb(AfaWirtschaftsgut wg, IEnumerable<AfaBuchungEStG> buchungen)
    {
      if (allBuchungenSb == null)
      {
        allBuchungenSb = new AfaBuchungSbCollection(this.Mandant, wg);
      }
      if (allBuchungenSb.AfaMandant == null)
      {
        allBuchungenSb.AfaMandant = wg.StammMandant;
      }
      allBuchungenSb.AddRangeNoCheck(buchungen);
    }

    /// <summary>
    /// Hb copy of FindGegenUmbuchungSb, scanning BuchungHbCollection.
    /// </summary>
    [Obsolete("Läuft aus", false)]
    public AfaBuchung FindGegenUmbuchungHb(int erfassungsnummer, int zeitraumNummer, Buchungsarten betrachtung, long wgId)
    {
      foreach (AfaWirtschaftsgut wg in Wirtschaftsgueter)
      {
        foreach (AfaBuchung buchung in wg.BuchungHbCollection)
        {
          if (buchung.AfaBuchungsart == AfaWgBuchungsart.Korrektur ||
               buchung.AfaBuchungsart == AfaWgBuchungsart.Umbuchung)
          {
            if (buchung.Buchungsherkunft == betrachtung &&
                 buchung.Erfassungsnummer == erfassungsnummer &&
                 buchung.ZeitraumNummer == zeitraumNummer &&
                 buchung.WirtschaftsgutId != wgId)
            {
              return buchung;
            }
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Hb counterpart of FindGegenUmbuchungSbJvz. It needs a filled BuchungenHb pool, and a null
    /// argument throws.
    /// </summary>
    public AfaBuchung FindGegenUmbuchungHbJvz(AfaBuchung ausgangsbuchung)
    {
      if (ausgangsbuchung == null)
      {
        throw new ArgumentNullException("ausgangsbuchung");
      }
      if (ausgangsbuchung.UmbuchungIdId == 0) //wenn die ausgangsbuchung zielbuchung der umbuchung ist.
      {
        foreach (AfaBuchung buchung in BuchungenHb)
        {
          if (buchung.UmbuchungIdId == ausgangsbuchung.Id)
          {
            return buchung;
          }
        }
      }
      else   //wenn die ausgangsbuchung quellbuchung der umbuchung ist.
      {
        foreach (AfaBuchung buchung in BuchungenHb)
        {
          if (buchung.Id == ausgangsbuchung.UmbuchungIdId)
          {
            return buchung;
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Linear search in the Hb pool; FillAllBuchungenHb must have run first.
    /// </summary>
    public AfaBuchung FindBuchungHb(long id)
    {
      foreach (AfaBuchung buchung in BuchungenHb)
      {
        if (buchung.Id == id)
        {
          return buchung;
        }
      }
      return null;
    }

    /// <summary>
    /// Same rules as IsUmbuchungDeleteableSb on the Handelsbilanz side, with one more case. For an
    /// incoming transfer whose source uses TorderelWieVorjahr, a full Umbuchung is blocked by further
    /// source bookings. Any other transfer is blocked by bookings of wg dated after the source
    /// booking.
    /// </summary>
    public bool IsUmbuchungDeleteableHb(AfaWirtschaftsgut wg, AfaBuchung umbuchung, out string msg, bool useRrtfMsg)
    {
      if (wg == null)
      {
        throw new ArgumentNullException("wg");
      }

      if (umbuchung == null)
      {
        throw new ArgumentNullException("umbuchung");
      }

      // Uses the HGB calculation of the validity, where the Sb check uses the EStG one.
      AfaArtGueltigkeit artGueltigkeit = wg.GetGueltigkeitHB();
      if (artGueltigkeit == null)
      {
        throw new Exception("Keine Gültigkeit der AfA des Quellwirtschaftsguts gefunden");
      }
      AfaBerechnungHGB wgAfaBerechnung = artGueltigkeit.BerechnungHGB;

      msg = string.Empty;

      AfaBuchung quellBuchung = FindBuchungHb(umbuchung.UmbuchungIdId);
      if (quellBuchung == null)
      {
        return true;
      }

      AfaWirtschaftsgut quellWirgu = FindWirtschaftsgut(quellBuchung.WirtschaftsgutId);
      if (quellWirgu == null) //das kommt ausschließlich beim abgrennen vor, sehe Wrapper.AbgrenzenSynchronisieren
      {
        return true;
      }

      //wj holen (erstmal einkommensteuer)
      AfaZeitraum zr = wg.StammMandant.ZeitraumCollection.GetWirtschaftsjahrByDate(umbuchung.Buchungsdatum);
      if (zr == null)
      {
        throw new Exception(String.Format("Kein gültiger Zeitraum zum Datum {0} gefunden", umbuchung.Buchungsdatum));
      }

      AfaArtGueltigkeit quellArtGueltigkeit = quellWirgu.GetGueltigkeitHB();
      if (quellArtGueltigkeit == null)
      {
        throw new Exception("Keine Gültigkeit der AfA des Quellwirtschaftsguts gefunden");
      }
      AfaBerechnungHGB quellAfaBerechnung = quellArtGueltigkeit.BerechnungHGB;

      bool quelleAktAfaFortfuehren = quellAfaBerechnung.Folgejahre != ArtenAfa.TorderelWieVorjahr;
      bool umbu = (umbuchung.Umbuchung < 0);
      bool aktAfaFortfuehren = wgAfaBerechnung.Folgejahre != ArtenAfa.TorderelWieVorjahr;
      // A negative transfer amount marks the outgoing side, as in the Sb check.
      if (umbu) //ausgang
      {
        if (aktAfaFortfuehren)
        {
          if (quellBuchung.AfaBuchungsart == AfaWgBuchungsart.Umbuchung)//volle umbuchung
          {
            if (quellWirgu.BuchungHbCollection.Count > 1)
            {
              if (useRrtfMsg)
              {
                msg = @"Buchung kann nicht gelöscht werden, da im Wirtschaftsgut {\b " + quellWirgu.Nummer + " - "
                                                                         + quellWirgu.Bezeichnung + @"} bereits Buchungen vorhanden sind.  \par ";
              }
              else
              {
                msg = string.Format("Buchung kann nicht gelöscht werden, da im Wirtschaftsgut {0} - {1} bereits Buchungen vorhanden sind."
                                                                       , quellWirgu.Nummer, quellWirgu.Bezeichnung);
              }
              return false;
            }
            else
            {
              return true;
            }
          }
        }
        else
        {
          // Outgoing, and wg continues as in the previous year. Only full transfers are checked
          // here; a partial one ends with true, while the Sb variant also tests later bookings of
          // wg.
          if (quellBuchung.AfaBuchungsart == AfaWgBuchungsart.Umbuchung)//volle umbuchung
          {
            if (quellWirgu.BuchungHbCollection.Count > 1)
            {
              if (useRrtfMsg)
              {
                msg = @"Buchung kann nicht gelöscht werden, da im Wirtschaftsgut {\b " + quellWirgu.Nummer + " - "
                                                                        + quellWirgu.Bezeichnung + @"} bereits Buchungen vorhanden sind.  \par ";
              }
              else
              {
                msg = string.Format("Buchung kann nicht gelöscht werden, da im Wirtschaftsgut {0} - {1} bereits Buchungen vorhanden sind."
                                                                      , quellWirgu.Nummer, quellWirgu.Bezeichnung);
              }
              return false;
            }
            else
            {
              return true;
            }
          }
        }
      }
      else //eingang
      {
        // Incoming with a continuing source: same as the Sb check, but the full-move test runs on
        // the Handelsbilanz.
        if (quelleAktAfaFortfuehren)
        {
          //only vollumbuchung
          if (umbuchung.AfaBuchungsart == AfaWgBuchungsart.Umbuchung && quellWirgu.IsVollUmbuchung(zr.Beginn, zr.Ende, BetrachtungBilanz.Handelsbilanz))
          {
            return true;
          }
          else
          {
            if (quellWirgu.BuchungHbCollection.Count > 1)
            {
              if (useRrtfMsg)
              {
                msg = @"Buchung kann nicht gelöscht werden, da im Wirtschaftsgut {\b " + quellWirgu.Nummer + " - "
                                                                      + quellWirgu.Bezeichnung + @"} bereits Buchungen vorhanden sind.  \par ";
              }
              else
              {
                msg = string.Format("Buchung kann nicht gelöscht werden, da im Wirtschaftsgut {0} - {1} bereits Buchungen vorhanden sind."
                                                                     , quellWirgu.Nummer, quellWirgu.Bezeichnung);
              }
              return false;
            }
          }
        }
        else
        {
          // This branch tests the kind of the source booking, while the continuing branch above
          // tests the kind of umbuchung itself.
          if (quellBuchung.AfaBuchungsart == AfaWgBuchungsart.Umbuchung)//volle umbuchung
          {
            if (quellWirgu.BuchungHbCollection.Count > 1)
            {
              if (useRrtfMsg)
              {
                msg = @"Buchung kann nicht gelöscht werden, da im Wirtschaftsgut {\b " + quellWirgu.Nummer + " - "
                                                                        + quellWirgu.Bezeichnung + @"} bereits Buchungen vorhanden sind.  \par ";
              }
              else
              {
                msg = string.Format("Buchung kann nicht gelöscht werden, da im Wirtschaftsgut {0} - {1} bereits Buchungen vorhanden sind."
                                                                        , quellWirgu.Nummer, quellWirgu.Bezeichnung);
              }
              return false;
            }
            else
            {
              return true;
            }
          }
          else
          {
            // Example: wg holding its incoming transfer and one later depreciation has two
            // bookings, one of them after the source date. Deletion is refused and msg names wg.
            if (wg.BuchungHbCollection.Count > 1)
            {
              if (!wg.ExistBuchungNachDatumHb(quellBuchung.Buchungsdatum))
              {
                return true;
              }

              if (useRrtfMsg)
              {
                msg = @"Buchung kann nicht gelöscht werden, da im Wirtschaftsgut {\b " + wg.Nummer + " - "
                                                                         + wg.Bezeichnung + @"} bereits Buchungen vorhanden sind.  \par ";
              }
              else
              {
                msg = string.Format("Buchung kann nicht gelöscht werden, da im Wirtschaftsgut {0} - {1} bereits Buchungen vorhanden sind."
                                                                        , wg.Nummer, wg.Bezeichnung);
              }
              return false;
            }
            else
            {
              return true;
            }
          }
        }
      }
      return true;
    }

    /// <summary>
    /// Finds, in each pool, the latest FiBu depreciation or season-AfA booking dated strictly
    /// before zeitpunkt. The Hb date is returned whenever one exists, even if the Sb date is later;
    /// otherwise the Sb date is returned. DateTime.MinValue means neither pool has such a booking
    /// or both pools are still null. On equal dates the first booking found is kept.
    /// </summary>
    public DateTime GetLetztesAbschreibungsDatumFibuVor(DateTime zeitpunkt)
    {
      AfaBuchungEStG steuerBuchung = null;
      AfaBuchung handelsbuchung = null;

      if (this.BuchungenSb != null)
      {
        foreach (AfaBuchungEStG buchung in BuchungenSb)
        {
          if (buchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung ||
               buchung.AfaBuchungsart == AfaWgBuchungsart.JahreszeitAfa)
          {
            if (buchung.Buchungsherkunft == Buchungsarten.Fibu)
            {
              if (buchung.Buchungsdatum < zeitpunkt)
              {
                if (steuerBuchung == null)
                {
                  steuerBuchung = buchung;
                }
                else
                {
                  if (steuerBuchung.Buchungsdatum < buchung.Buchungsdatum)
                  {
                    steuerBuchung = buchung;
                  }
                }
              }
            }
          }
        }
      }

      if (this.BuchungenHb != null)
      {
        foreach (AfaBuchung buchung in BuchungenHb)
        {
          if (buchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung ||
               buchung.AfaBuchungsart == AfaWgBuchungsart.JahreszeitAfa)
          {
            if (buchung.Buchungsherkunft == Buchungsarten.Fibu)
            {
              if (buchung.Buchungsdatum < zeitpunkt)
              {
                if (handelsbuchung == null)
                {
                  handelsbuchung = buchung;
                }
                else
                {
                  if (handelsbuchung.Buchungsdatum < buchung.Buchungsdatum)
                  {
                    handelsbuchung = buchung;
                  }
                }
              }
            }
          }
        }
      }

      if (handelsbuchung != null)
      {
        return handelsbuchung.Buchungsdatum;
      }

      if (steuerBuchung != null)
      {
        return steuerBuchung.Buchungsdatum;
      }

      return DateTime.MinValue;
    }


    /// <summary>
    /// Returns the latest FiBu depreciation or season-AfA date of any asset within beginn..ende
    /// across both balances, or DateTime.MinValue if there is none. It reads each asset through
    /// GetBuchungenSB/HB rather than the pools, so it does not depend on FillAllBuchungen having
    /// run.
    /// </summary>
    public DateTime GetMaxAbschreibungsDatumFibuImZeitraum(DateTime beginn, DateTime ende)
    {
      DateTime maxDatum = DateTime.MinValue;
      foreach (AfaWirtschaftsgut wg in Wirtschaftsgueter)
      {
        foreach (AfaBuchungEStG zuschreibung in wg.GetBuchungenSB(AfaWgBuchungsart.Abschreibung, Buchungsarten.Fibu, beginn, ende))
        {
          if (maxDatum < zuschreibung.Buchungsdatum)
          {
            maxDatum = zuschreibung.Buchungsdatum;
          }
        }

        foreach (AfaBuchungEStG zuschreibung in wg.GetBuchungenSB(AfaWgBuchungsart.JahreszeitAfa, Buchungsarten.Fibu, beginn, ende))
        {
          if (maxDatum < zuschreibung.Buchungsdatum)
          {
            maxDatum = zuschreibung.Buchungsdatum;
          }
        }



        foreach (AfaBuchung zuschreibung in wg.GetBuchungenHB(AfaWgBuchungsart.Abschreibung, Buchungsarten.Fibu, beginn, ende))
        {
          if (maxDatum < zuschreibung.Buchungsdatum)
          {
            maxDatum = zuschreibung.Buchungsdatum;
          }
        }
        foreach (AfaBuchung zuschreibung in wg.GetBuchungenHB(AfaWgBuchungsart.JahreszeitAfa, Buchungsarten.Fibu, beginn, ende))
        {
          if (maxDatum < zuschreibung.Buchungsdatum)
          {
            maxDatum = zuschreibung.Buchungsdatum;
          }
        }
      }
      return maxDatum;
    }

    /// <summary>
    /// Looks only at assets with a taken-over AfA booking or a previous program set. It returns
    /// true at once when such an asset has a depreciation booking on any date.
    /// </summary>
    public bool ExistsUebernahmeAbschreibungen()
    {
      bool exists = false;
      foreach (AfaWirtschaftsgut wg in Wirtschaftsgueter)
      {
        if (wg.CheckHasBuchung(DateTime.MinValue, DateTime.MaxValue, AfaWgBuchungsart.UebernommeneAfa) ||
            wg.Vorprogramm != AfaVorprogramm.Keine)
        {
          exists = wg.CheckHasBuchung(DateTime.MinValue, DateTime.MaxValue, AfaWgBuchungsart.Abschreibung);
          if (exists)
          {
            return exists;
          }
          exists = wg.CheckHasBuchung(DateTime.MinValue, DateTime.MaxValue, AfaWgBuchungsart.JahreszeitAfa);
        }
      }

      return exists;
    }

    /// <summary>
    /// Same check for assets from a company hand-over: transfer flag set, WgTransfer false.
    /// </summary>
    public bool ExistsFirmenUebergabeAbschreibungen()
    {
      bool exists = false;
      foreach (AfaWirtschaftsgut wg in Wirtschaftsgueter)
      {
        if (wg.IsFirmenUebergabeWgTransfer && !wg.WgTransfer)
        {
          exists = wg.CheckHasBuchung(DateTime.MinValue, DateTime.MaxValue, AfaWgBuchungsart.Abschreibung);
          if (exists)
          {
            return exists;
          }
          exists = wg.CheckHasBuchung(DateTime.MinValue, DateTime.MaxValue, AfaWgBuchungsart.JahreszeitAfa);
        }
      }

      return exists;
    }

    /// <summary>
    /// Same check for assets from an asset transfer: WgTransfer true.
    /// </summary>
    public bool ExistsWGTransferAbschreibungen()
    {
      bool exists = false;
      foreach (AfaWirtschaftsgut wg in Wirtschaftsgueter)
      {
        if (wg.IsFirmenUebergabeWgTransfer && wg.WgTransfer)
        {
          exists = wg.CheckHasBuchung(DateTime.MinValue, DateTime.MaxValue, AfaWgBuchungsart.Abschreibung);
          if (exists)
          {
            return exists;
          }
          exists = wg.CheckHasBuchung(DateTime.MinValue, DateTime.MaxValue, AfaWgBuchungsart.JahreszeitAfa);
        }
      }

      return exists;
    }

    /// <summary>
    /// Both bounds are inclusive and compared with time of day. Origin and booking kind must both
    /// match.
    /// </summary>
    public bool ExistsBuchungsartHbBetween(AfaWgBuchungsart buchart, Buchungsarten herkunft, DateTime von, DateTime bis)
    {
      foreach (AfaWirtschaftsgut wg in Wirtschaftsgueter)
      {
        foreach (AfaBuchung buchung in wg.BuchungHbCollection)
        {
          if (buchung.Buchungsdatum >= von && buchung.Buchungsdatum <= bis &&
              buchung.Buchungsherkunft == herkunft && buchung.AfaBuchungsart == buchart)
          {
            return true;
          }
        }
      }
      return false;
    }

    public bool ExistsBuchungsartSbBetween(AfaWgBuchungsart buchart, Buchungsarten herkunft, DateTime von, DateTime bis)
    {
      foreach (AfaWirtschaftsgut wg in Wirtschaftsgueter)
      {
        foreach (AfaBuchungEStG buchung in wg.BuchungSbCollection)
        {
          if (buchung.Buchungsdatum >= von && buchung.Buchungsdatum <= bis &&
            buchung.Buchungsherkunft == herkunft && buchung.AfaBuchungsart == buchart)
          {
            return true;
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Fügt den Wirtschaftsgütern die Dokumente ihrer Bilanzbuchungen hinzu.
    /// </summary>
    [Obsolete("Keine Verwendung? Bitte prüfen", false)]
    public void AddBuchungsDokumente(AfaWgDokumentCollection buchungsdokumente)
    {
      // A null collection does nothing. For every Hb and Sb booking with a non-zero
      // balance-booking Id, the documents found for that Id are added to the asset.
      if (buchungsdokumente == null)
      {
        return;
      }
      foreach (AfaWirtschaftsgut wg in Wirtschaftsgueter)
      {
        foreach (AfaBuchung buchung in wg.BuchungHbCollection)
        {
          if (buchung.BilanzBuchungId != 0)
          {
            wg.AddDokumenteRange(buchungsdokumente.FindBuchungsdokumente(buchung.BilanzBuchungId));
          }
        }
        foreach (AfaBuchungEStG buchung in wg.BuchungSbCollection)
        {
          if (buchung.BilanzBuchungId != 0)
          {
            wg.AddDokumenteRange(buchungsdokumente.FindBuchungsdokumente(buchung.BilanzBuchungId));
          }
        }
      }
    }

    /// <summary>
    /// True when any account asset is a parent with at least one child.
    /// </summary>
    public bool ContainsChildWirtschaftsgueter()
    {
      foreach (AfaWirtschaftsgut wg in Wirtschaftsgueter)
      {
        if (wg.IsParent && wg.ChildsCount > 0)
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// An asset still needs a tax depreciation for fibuZr when three things hold: it was acquired
    /// by the period end, it has at least one Sb booking, and no depreciation or AfA correction
    /// with the period's number is dated on the period end (time ignored). Example: a depreciation
    /// booked for the period but on an earlier day does not count, so the asset is still selected.
    /// </summary>
    private bool CheckIsAbzuschreibenSB(AfaWirtschaftsgut wg, Zeitraum fibuZr)
    {
      if (wg.Anschaffungsdatum.Date > fibuZr.Ende.Date)
      {
        return false;
      }

      if (wg.BuchungenSb == null || wg.BuchungenSbCount == 0)
      {
        return false;
      }

      // Copied into a List so that List.Exists can be used.
      List<AfaBuchungEStG> buchungen = new List<AfaBuchungEStG>();
      foreach (AfaBuchungEStG buchung in wg.BuchungenSb)
      {
        buchungen.Add(buchung);
      }

      if (buchungen.Exists(delegate (AfaBuchungEStG item)
      {
        if (item.AfaBuchungsart == AfaWgBuchungsart.Abschreibung || item.AfaBuchungsart == AfaWgBuchungsart.AfaKorrektur)
        {
          if (item.ZeitraumNummer == fibuZr.Nummer && item.Buchungsdatum.Date.Equals(fibuZr.Ende.Date))
          {
            return true;
          }
        }
        return false;
      }) == false)
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Hb counterpart of CheckIsAbzuschreibenSB with the same three conditions.
    /// </summary>
    private bool CheckIsAbzuschreibenHB(AfaWirtschaftsgut wg, Zeitraum fibuZr)
    {
      if (wg.Anschaffungsdatum.Date > fibuZr.Ende.Date)
      {
        return false;
      }
      if (wg.BuchungenHb == null || wg.BuchungenHbCount == 0)
      {
        return false;
      }

      List<AfaBuchung> buchungen = new List<AfaBuchung>();
      foreach (AfaBuchung buchung in wg.BuchungenHb)
      {
        buchungen.Add(buchung);
      }

      if (buchungen.Exists(delegate (AfaBuchung item)
      {
        if (item.AfaBuchungsart == AfaWgBuchungsart.Abschreibung || item.AfaBuchungsart == AfaWgBuchungsart.AfaKorrektur)
        {
          if (item.ZeitraumNummer == fibuZr.Nummer && item.Buchungsdatum.Date.Equals(fibuZr.Ende.Date))
          {
            return true;
          }
        }
        return false;
      }) == false)
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Numbers the temporary assets of an account by appending a 9 to the account number. Example
    /// with account 420: no temporary assets gives 4209000. Temporary numbers 4209003 and 4209010
    /// start from 4209, reach a maximum of 4209010 and give 4209011. Unlike GetNexWgNummer, the
    /// result is not checked against other accounts.
    /// </summary>
    public long GetNexIABNummer(int kontonummer)
    {
      if (kontonummer == 0)
      {
        throw new ArgumentException("Kontonummer darf nicht 0 sein!");
      }
      List<long> nummern = new List<long>();
      long newNummer = kontonummer;
      string nummer = kontonummer.ToString();
      foreach (AfaWgKonto konto in this.Konten)
      {
        if (konto.Kontonummer == kontonummer)
        {
          foreach (AfaWirtschaftsgut wg in konto.Wirtschaftsgueter)
          {
            if (wg.IsTemporaeresWg)
            {
              nummern.Add(wg.Nummer);
            }
          }
        }
      }
      if (nummern.Count > 0)
      {
        nummer += "9";
        long.TryParse(nummer, out newNummer);
        foreach (long nr in nummern)
        {
          if (nr > newNummer)
          {
            newNummer = nr;
          }
        }
        newNummer++;
      }
      else
      {
        long.TryParse(newNummer.ToString() + "9000", out newNummer);
      }
      return newNummer;
    }

    /// <summary>
    /// Looks for a temporary asset that is not fully reversed and whose IAB year, amount and
    /// percentage equal the given values. The decimals must match exactly.
    /// </summary>
    internal bool ExistTemporaeresWg(int fuerWj, decimal iabBetrag, decimal iabProzent)
    {
      bool exists = false;
      foreach (AfaWgKonto konto in this.Konten)
      {
        foreach (AfaWirtschaftsgut wg in konto.Wirtschaftsgueter)
        {
          if (wg.IsTemporaeresWg && !wg.IsVollstaendigRgmIab)
          {
            if (wg.IABDatum.Year == fuerWj && wg.IABBetrag == iabBetrag && wg.IAPProzent == iabProzent)
            {
              exists = true;
              break;
            }
          }
        }
      }
      return exists;
    }

    /// <summary>
    /// True when any temporary asset is not fully reversed.
    /// </summary>
    public bool ExistAlteIab()
    {
      bool exists = false;
      foreach (AfaWgKonto konto in Konten)
      {
        foreach (AfaWirtschaftsgut wg in konto.Wirtschaftsgueter)
        {
          if (wg.IsTemporaeresWg && !wg.IsVollstaendigRgmIab)
          {
            exists = true;
            break;
          }
        }
      }
      return exists;
    }

    /// <summary>
    /// Open IAB amount formed in jahr. For each IAB asset from that year: the amount before
    /// reversal, minus the full reversal, minus the partial reversal when a partial-reversal year
    /// is set. Example: 10000 before, 2000 full and a set partial year with 1000 gives 7000;
    /// without a partial year it gives 8000.
    /// </summary>
    public decimal GetBetragRGM(int jahr)
    {
      decimal erg = 0;
      foreach (AfaWirtschaftsgut wg in this.IabWirtschaftsgueter)
      {
        if (wg.IABDatumJahr == jahr)
        {
          erg += wg.BetragVorRgm - wg.IABBetragVollRGM - (wg.IABJahrTeilwRGM > 0 ? wg.IABBetragTeilRGM : 0);
        }
      }
      return erg;
    }

    /// <summary>
    /// Adds the manual IAB reductions of IAB assets that are additions in von..bis for the given
    /// balance, plus the reductions held by the IAB assignments in the same range.
    /// </summary>
    public decimal GetMinderungsbetrag(DateTime von, DateTime bis, BetrachtungBilanz betrachtung)
    {
      decimal erg = 0;
      foreach (AfaWirtschaftsgut wg in this.IabWirtschaftsgueter)
      {
        if (wg.IsZugang(von, bis, betrachtung))
        {
          erg += wg.IABMinderungsbetragManuell;
        }
      }
      erg += this.iabCollection.GetSummeMinderungssbetragImZeitraum(von, bis);
      return erg;
    }

    /// <summary>
    /// Sums the AHK deduction amounts of the IAB reduction bookings of assets added in the range.
    /// Only bookings with a positive entry number count.
    /// </summary>
    public decimal GetMinderungsbetragGebucht(DateTime von, DateTime bis, BetrachtungBilanz betrachtung)
    {
      decimal erg = 0;
      foreach (AfaWirtschaftsgut wg in this.IabWirtschaftsgueter)
      {
        if (wg.IsZugang(von, bis, betrachtung))
        {
          foreach (AfaBuchungEStG afaBuch in wg.AHKMinderungenIAB)
          {
            if (afaBuch.Erfassungsnummer > 0)
            {
              erg += afaBuch.AHKAbzugsbetrag;
            }
          }
        }
      }
      return erg;
    }

    /// <summary>
    /// Adds the Hinzurechnung of added IAB assets and that of the assignments in the range.
    /// </summary>
    public decimal GetAhkHinzurechnungsbetrag(DateTime von, DateTime bis, BetrachtungBilanz betrachtung)
    {
      decimal erg = 0;
      foreach (AfaWirtschaftsgut wg in this.IabWirtschaftsgueter)
      {
        if (wg.IsZugang(von, bis, betrachtung))
        {
          erg += wg.IabHinzurechnungsbetrag;
        }
      }
      erg += this.iabCollection.GetSummeHinzurechnungsbetragImZeitraum(von, bis);
      return erg;
    }

    /// <summary>
    /// Same formula as GetBetragRGM, applied to IAB assets formed before jahr.
    /// </summary>
    public decimal GetBetragRGMAbgelaufen(int jahr)
    {
      decimal erg = 0;
      foreach (AfaWirtschaftsgut wg in this.IabWirtschaftsgueter)
      {
        if (wg.IABDatumJahr < jahr)
        {
          erg += wg.BetragVorRgm - wg.IABBetragVollRGM - (wg.IABJahrTeilwRGM > 0 ? wg.IABBetragTeilRGM : 0);
        }
      }
      return erg;
    }

    /// <summary>
    /// Amounts reversed in jahr. An asset whose full or partial reversal falls in jahr adds both
    /// its full and its partial amount. Example: full 2000 in jahr and partial 1000 in another year
    /// still adds 3000.
    /// </summary>
    public decimal GetBetragZurRGM(int jahr)
    {
      decimal erg = 0;
      foreach (AfaWirtschaftsgut wg in this.IabWirtschaftsgueter)
      {
        if (wg.IABJahrVollRGM == jahr || wg.IABJahrTeilwRGM == jahr)
        {
          erg += wg.IABBetragVollRGM + wg.IABBetragTeilRGM;
        }
      }
      return erg;
    }

    /// <summary>
    /// ESt version of GetBetragRGM: sums BetragVorRgm of the ESt IAB assets formed in jahr with no
    /// reversal subtracted, passing 0 as the tax kind.
    /// </summary>
    internal decimal GetBetragRGMESt(int jahr)
    {
      decimal erg = 0;
      foreach (AfaWirtschaftsgut wg in this.IabEStWirtschaftsgueter(0))
      {
        if (wg.IABDatumJahr == jahr)
        {
          erg += wg.BetragVorRgm;
        }
      }
      return erg;
    }

    /// <summary>
    /// Same ESt sum for IAB assets formed before jahr.
    /// </summary>
    public decimal GetBetragRGMAbgelaufenESt(int jahr)
    {
      decimal erg = 0;
      foreach (AfaWirtschaftsgut wg in this.IabEStWirtschaftsgueter(0))
      {
        if (wg.IABDatumJahr < jahr)
        {
          erg += wg.BetragVorRgm;
        }
      }
      return erg;
    }

    /// <summary>
    /// enthält alle Jahre, für die in dieser PWgCollection schon IAB gebildet worden sind.
    /// </summary>
    public List<int> GetJahreMitIabGebildetImJahr
    {
      // Distinct IAB years of the account IAB assets in ascending order, rebuilt on every read.
      get
      {
        List<int> liste = new List<int>();
        foreach (AfaWirtschaftsgut wg in this.IabWirtschaftsgueter)
        {
          if (!liste.Contains(wg.IABDatumJahr))
          {
            liste.Add(wg.IABDatumJahr);
          }
        }
        liste.Sort();
        return liste;
      }
    }

    /// <summary>
    /// Takes the highest number among the IAB assignments, adds one, then moves past any number an
    /// account asset already holds. Example: assignments up to 12 and an asset numbered 13 give 14.
    /// </summary>
    public long GetNexWgXIabNummer()
    {
      long nummer = 0;
      foreach (AfaAfaWirtschaftsgutAfaIab wg in this.iabCollection)
      {
        if (wg.Nummer > nummer)
        {
          nummer = wg.Nummer;
        }
      }
      nummer++;
      for (; ExistsWirtschaftsgut(nummer); nummer++) { };
      return nummer;
    }

    public bool ExistsWgXIabNummer(AfaAfaWirtschaftsgutAfaIab wgiab)
    {
      //prüfen, ob die nummer im aktuellen IAB collection schon vorhanden ist.
      bool exists = this.IabCollection.ExistNummer(wgiab);
      if (exists)
      {
        return exists;
      }

      //wenn die nummer noch nicht vorhanden ist, dann weiter bei der wg-liste schauen.
      foreach (AfaWirtschaftsgut wg in this.IabWirtschaftsgueter)
      {
        if (wg.Nummer == wgiab.Nummer)
        {
          exists = true;
          break;
        }
      }
      return exists;
    }

    /// <summary>
    /// Sums open IAB amounts over the periods in which IABs were formed. Periods ending four years
    /// or more before the end of the period containing datumAbzug are left out. Example: if that
    /// period ends at the close of year 5, periods ending at the close of year 1 or earlier are
    /// skipped and years 2 to 5 count. If datumAbzug lies in no such period, every period counts.
    /// </summary>
    public decimal GetSummeBeteragRgmOverAll(DateTime datumAbzug, AfaZeitraum aktuellerZeitraum)
    {
      decimal erg = 0;
      AfaZeitraumCollection zeitraeume = this.iabCollection.GetAllGebildetInZeitraeume();
      AfaZeitraum zeitraum = zeitraeume.GetZeitraumByDate(datumAbzug);
      DateTime gueltigkeitsEnde = (zeitraum != null ? zeitraum.Ende.AddYears(-4) : DateTime.MinValue);
      foreach (AfaZeitraum zr in zeitraeume)
      {
        if (zr.Ende <= gueltigkeitsEnde)
        {
          continue;
        }
        erg += this.iabCollection.GetSummeBetragRgmImZeitraum(zr.Beginn, zr.Ende, aktuellerZeitraum);
      }
      return erg;
    }

    /// <summary>
    /// The result comes from the first asset flagged IsWgXiab; later assets are not consulted. With
    /// no such asset the result is false.
    /// </summary>
    public bool ExistsInWirtschaftsgut(AfaAfaWirtschaftsgutAfaIab wgiab)
    {
      foreach (AfaWirtschaftsgut wg in Wirtschaftsgueter)
      {
        if (wg.IsWgXiab)
        {
          return wg.IabXwgCollection.Exist(wgiab);
        }
      }
      return false;
    }

    /// <summary>
    /// True only when exactly one assignment exists for the IAB; none, several or a null list give
    /// false.
    /// </summary>
    public bool IsLastZuordnung(AfaAfaIab iab)
    {
      List<AfaAfaWirtschaftsgutAfaIab> lst = this.IabCollection.FindAllZuordnungen(iab);
      if (lst == null || lst.Count != 1)
      {
        return false;
      }
      return true;
    }
    /// <summary>
    /// Open special AfA of the tax balance. For assets with a special AfA type, each
    /// special-depreciation booking dated on or after von whose cutoff date is on or before bis
    /// adds total minus current special AfA minus booked. Example: 5000 total, 1000 current and
    /// 2000 booked add 2000.
    /// </summary>
    public decimal GetSonderAfaOffen(DateTime von, DateTime bis)
    {
      decimal erg = 0;
      foreach (AfaWirtschaftsgut wg in Wirtschaftsgueter)
      {
        if (wg.AktuelleAfaArtSonder != null)
        {
          foreach (AfaBuchungEStG afo in wg.BuchungSbCollection)
          {
            if (afo.AfaBuchungsart == AfaWgBuchungsart.SonderAbschreibung)
            {
              if (von.Date <= afo.Buchungsdatum.Date)
              {
                if (bis.Date >= afo.SonderafaStichtag.Date)
                {
                  erg += afo.SonderafaGesamt - afo.SAfaLfd - afo.SonderafaGebucht;
                }
              }
            }
          }
        }
      }
      return erg;
    }

    /// <summary>
    /// Summe der offenen (zu gb) Sonder-AfA von WGs, die in diesem Zeitraum zugegangen sind.
    /// </summary>
    public decimal GetSonderAfaOffenZugaenge(DateTime von, DateTime bis, BetrachtungBilanz betrachtung)
    {
      // Always reads the tax-balance summary; betrachtung only decides whether the asset counts as
      // an addition. Assets with a parent are summarised through the child variant.
      decimal erg = 0;
      AfaBerichtsBuchung bericht = null;
      foreach (AfaWirtschaftsgut wg in Wirtschaftsgueter)
      {
        if (wg.IsZugang(von, bis, betrachtung) && wg.AktuelleAfaArtSonder != null)
        {
          if (!wg.HasParent)
          {
            bericht = wg.GetVerdichteteBuchung(von, bis, BetrachtungBilanz.Steuerbilanz, true, false, AuswertungMonatlichEnum.NichtMonatlich);
          }
          else
          {
            bericht = wg.GetVerdichteteBuchungChildWg(von, bis, BetrachtungBilanz.Steuerbilanz, true, AuswertungMonatlichEnum.NichtMonatlich);
          }
          if (bericht != null)
          {
            erg += bericht.SonderafaRest;
          }
        }
      }
      return erg;
    }

    /// <summary>
    /// Summe der bereits verbrauchten Sonder-AfA von WGs, die in diesem Zeitraum zugegangen sind.
    /// </summary>
    public decimal GetSonderAfaVerbrauchtZugaenge(DateTime von, DateTime bis, BetrachtungBilanz betrachtung)
    {
      // Same selection as GetSonderAfaOffenZugaenge, but it sums the booked special AfA instead of
      // the remainder.
      decimal erg = 0;
      AfaBerichtsBuchung bericht = null;
      foreach (AfaWirtschaftsgut wg in Wirtschaftsgueter)
      {
        if (wg.IsZugang(von, bis, betrachtung) && wg.AktuelleAfaArtSonder != null)
        {
          if (!wg.HasParent)
          {
            bericht = wg.GetVerdichteteBuchung(von, bis, BetrachtungBilanz.Steuerbilanz, true, false, AuswertungMonatlichEnum.NichtMonatlich);
          }
          else
          {
            bericht = wg.GetVerdichteteBuchungChildWg(von, bis, BetrachtungBilanz.Steuerbilanz, true, AuswertungMonatlichEnum.NichtMonatlich);
          }

          if (bericht != null)
          {
            erg += bericht.SonderafaGebucht;
          }
        }
      }
      return erg;
    }

    /// <summary>
    /// Sums the booked special AfA of special-depreciation bookings dated within von..bis, both
    /// ends inclusive by date.
    /// </summary>
    public decimal SonderAfaGebucht(DateTime von, DateTime bis)
    {
      decimal erg = 0;
      foreach (AfaWirtschaftsgut wg in Wirtschaftsgueter)
      {
        if (wg.AktuelleAfaArtSonder != null)
        {
          foreach (AfaBuchungEStG afo in wg.BuchungSbCollection)
          {
            if (afo.AfaBuchungsart == AfaWgBuchungsart.SonderAbschreibung)
            {
              if (von.Date <= afo.Buchungsdatum.Date)
              {
                if (bis.Date >= afo.Buchungsdatum.Date)
                {
                  erg += afo.SonderafaGebucht;
                }
              }
            }
          }
        }
      }
      return erg;
    }

    /// <summary>
    /// True when a GWG pool position holds an asset acquired between von and bis. The bounds are
    /// taken as dates while the acquisition date keeps its time.
    /// </summary>
    public bool CheckExistingPool(DateTime von, DateTime bis)
    {
      foreach (AfaWgPosition position in this)
      {
        foreach (AfaWgKonto konto in position.Konten)
        {
          foreach (AfaWirtschaftsgut wg in konto.Wirtschaftsgueter)
          {
            if (position.PositionsTyp == AfaPositionsTyp.GWGPool)
            {
              if (von.Date <= wg.Anschaffungsdatum && wg.Anschaffungsdatum <= bis.Date)
              {
                return true;
              }
            }
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Restricted to accounts with konto's number, in any position. Child assets are ignored.
    /// </summary>
    public bool CheckExistingPool(DateTime von, DateTime bis, AfaWgKonto konto)
    {
      foreach (AfaWgPosition position in this)
      {
        foreach (AfaWgKonto eineKonto in position.Konten)
        {
          if (konto.Kontonummer == eineKonto.Kontonummer)
          {
            foreach (AfaWirtschaftsgut wg in eineKonto.Wirtschaftsgueter)
            {
              if (!wg.HasParent && position.PositionsTyp == AfaPositionsTyp.GWGPool)
              {
                if (von.Date <= wg.Anschaffungsdatum && wg.Anschaffungsdatum <= bis.Date)
                {
                  return true;
                }
              }
            }
          }
        }
      }
      return false;
    }

    #region ITransactableObject Members
    /// <summary>
    /// Forwards to every position in list order; the collection holds no transaction state of its
    /// own.
    /// </summary>
    void ITransactableObject.Begin()
    {
      foreach (AfaWgPosition pos in this)
      {
        ((ITransactableObject)pos).Begin();
      }
    }

    void ITransactableObject.Commit()
    {
      foreach (AfaWgPosition pos in this)
      {
        ((ITransactableObject)pos).Commit();
      }
    }

    void ITransactableObject.Rollback()
    {
      foreach (AfaWgPosition pos in this)
      {
        ((ITransactableObject)pos).Rollback();
      }
    }
    #endregion

    /// <summary>
    /// True when any account asset reports bookings marked for deletion.
    /// </summary>
    public bool ExistBuchungenToDelete
    {
      get
      {
        foreach (AfaWirtschaftsgut wg in this.Wirtschaftsgueter)
        {
          if (wg.ExistsBuchungenToDelete)
          {
            return true;
          }
        }
        return false;
      }
    }

    /// <summary>
    /// Prüft ob Datum geändert worden ist und ob Abschreibungsbuchung vorhanden sind und ob die Buchungsdaten
    /// außehalb des neuen Geschäftsjahres sind.
    /// </summary>
    public bool ExistAbschreibungsbuchungChanged(DateTime start, DateTime ende)
    {
      // Asks both booking collections of each asset; the first hit ends the search.
      foreach (AfaWirtschaftsgut wg in Wirtschaftsgueter)
      {
        if (wg.BuchungHbCollection.ExistsAbsschreibungBuchungenChanged(start, ende))
        {
          return true;
        }
        if (wg.BuchungSbCollection.ExistsAbsschreibungBuchungenChanged(start, ende))
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Examines only Handelsbilanz and Steuerbilanz; any other value returns false. Dates are
    /// inclusive.
    /// </summary>
    public bool ExistsAbschreibungen(BetrachtungBilanz quelle, Buchungsarten gebuchtIn, DateTime start, DateTime ende)
    {
      foreach (AfaWirtschaftsgut wg in Wirtschaftsgueter)
      {
        if (quelle == BetrachtungBilanz.Handelsbilanz)
        {
          foreach (AfaBuchung buchung in wg.BuchungHbCollection)
          {
            if (buchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung ||
                buchung.AfaBuchungsart == AfaWgBuchungsart.JahreszeitAfa)
            {
              if (buchung.Buchungsdatum >= start && buchung.Buchungsdatum <= ende &&
                   buchung.Buchungsherkunft == gebuchtIn)
              {
                return true;
              }
            }
          }
        }
        else if (quelle == BetrachtungBilanz.Steuerbilanz)
        {
          foreach (AfaBuchungEStG buchung in wg.BuchungSbCollection)
          {
            if (buchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung ||
                buchung.AfaBuchungsart == AfaWgBuchungsart.JahreszeitAfa)
            {
              if (buchung.Buchungsdatum >= start && buchung.Buchungsdatum <= ende &&
                   buchung.Buchungsherkunft == gebuchtIn)
              {
                return true;
              }
            }
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Startet die Korrektur des AfA-MINIMAL Datenbestandes in Abhängigkeit zu bestimmten Werten.
    /// </summary>
    /// <param name="pool">ManagerPool</param>
    /// <param name="werteSpeicher">Korrektur-Parameter.</param>
    public void StartKorrektur(ManagerPool pool, AfaWerteSpeicher werteSpeicher)
    {
      // Runs without progress reporting or a cancel hook.
      this.StartKorrektur(pool, werteSpeicher, null, null);
    }

    /// <summary>
    /// Startet die Korrektur des AfA-MINIMAL Datenbestandes in Abhängigkeit zu bestimmten Werten.
    /// </summary>
    /// <param name="pool">ManagerPool</param>
    /// <param name="werteSpeicher">Korrektur-Parameter.</param>
    /// <param name="progressChanged">Status-Delegate für Fortschritt.</param>
    /// <param name="cancel">Abbruch-Delegate</param>
    public void StartKorrektur(ManagerPool pool, AfaWerteSpeicher werteSpeicher,
                                ProgressChangedDelegate progressChanged, CancelDelegate cancel)
    {
      // Runs the one correction selected by werteSpeicher.WertTyp. Each branch changes the loaded
      // bookings or assets and writes them through managers taken from pool. Any other WertTyp
      // does nothing. Null pool or settings throw.
      if (pool == null)
      {
        throw new ArgumentNullException("pool");
      }
      if (werteSpeicher == null)
      {
        throw new ArgumentNullException("werteSpeicher");
      }

      // Wraps the caller's delegate so the code below can report progress even when none was
      // given.
      ProgressChangedDelegate pcd =
        new ProgressChangedDelegate(delegate (string statusText, int percentComplete)
        {
          if (progressChanged != null)
          {
            progressChanged(statusText, percentComplete);
          }
        });

      // Sets AHKUrspruenglich from the previous booking. Walking each asset's bookings in
      // collection order, a non-deleted booking in a different period from the previous booking
      // gets that booking's AHK whenever they differ. An addition, taken-over AfA, cumulated,
      // transfer or capitalisation booking first takes its own period and AHK, so it is never
      // changed. Example: an addition in period 1 with AHK 1000, followed by a period-2
      // depreciation with original AHK 0, sets 1000.
      if (werteSpeicher.WertTyp == 5)
      {
        int letzterZeitraum = 0;
        decimal letzterAhk = 0;
        AfaBuchungManager buchungHbMgr = pool.GetManager<AfaBuchungManager>();
        AfaBuchungEStGManager buchuungSbMgr = pool.GetManager<AfaBuchungEStGManager>();
        foreach (AfaWirtschaftsgut wg in Wirtschaftsgueter)
        {
          // Trackers are reset per asset; the Sb walk below starts from the values the Hb walk
          // left.
          letzterZeitraum = 0;
          letzterAhk = 0;
          foreach (AfaBuchung buchung in wg.BuchungHbCollection)
          {
            if (!buchung.Geloescht)
            {
              if (buchung.AfaBuchungsart == AfaWgBuchungsart.Zugang ||
                   buchung.AfaBuchungsart == AfaWgBuchungsart.UebernommeneAfa ||
                   buchung.AfaBuchungsart == AfaWgBuchungsart.Kumuliert ||
                   buchung.AfaBuchungsart == AfaWgBuchungsart.Umbuchung ||
                   buchung.AfaBuchungsart == AfaWgBuchungsart.Nachaktivierung)
              {
                letzterZeitraum = buchung.ZeitraumNummer;
                letzterAhk = buchung.AHK;
              }
              if (buchung.ZeitraumNummer != letzterZeitraum &&
                   buchung.AHKUrspruenglich != letzterAhk)
              {
                buchung.AHKUrspruenglich = letzterAhk;
              }
              // Only changed bookings are written, and the Changed flag is cleared after the
              // update.
              if (buchung.Changed)
              {
                buchungHbMgr.UpdateExisting(buchung);
                buchung.Changed = false;
              }
            }
            // Also set for deleted bookings, so a deleted booking still acts as the previous
            // booking for the next one.
            letzterZeitraum = buchung.ZeitraumNummer;
            letzterAhk = buchung.AHK;
          }
          foreach (AfaBuchungEStG buchung in wg.BuchungSbCollection)
          {
            if (!buchung.Geloescht)
            {
              if (buchung.AfaBuchungsart == AfaWgBuchungsart.Zugang ||
                   buchung.AfaBuchungsart == AfaWgBuchungsart.UebernommeneAfa ||
                   buchung.AfaBuchungsart == AfaWgBuchungsart.Kumuliert ||
                   buchung.AfaBuchungsart == AfaWgBuchungsart.Umbuchung ||
                   buchung.AfaBuchungsart == AfaWgBuchungsart.Nachaktivierung)
              {
                letzterZeitraum = buchung.ZeitraumNummer;
                letzterAhk = buchung.AHK;
              }
              if (buchung.ZeitraumNummer != letzterZeitraum &&
                   buchung.AHKUrspruenglich != letzterAhk)
              {
                buchung.AHKUrspruenglich = letzterAhk;
              }
              if (buchung.Changed)
              {
                buchuungSbMgr.UpdateExisting(buchung);
                buchung.Changed = false;
              }
            }
            letzterZeitraum = buchung.ZeitraumNummer;
            letzterAhk = buchung.AHK;
          }
        }
      }
      else if (werteSpeicher.WertTyp == 6)
      {
        // Disposal bookings in both balances get their AHK as the disposal amount and a cumulated
        // AfA of 0.
        AfaBuchungManager buchungHbMgr = pool.GetManager<AfaBuchungManager>();
        AfaBuchungEStGManager buchuungSbMgr = pool.GetManager<AfaBuchungEStGManager>();
        foreach (AfaWirtschaftsgut wg in Wirtschaftsgueter)
        {
          foreach (AfaBuchung buchung in wg.BuchungHbCollection)
          {
            if (!buchung.Geloescht)
            {
              if (buchung.AfaBuchungsart == AfaWgBuchungsart.Abgang)
              {
                buchung.Abgang = buchung.AHK;
                buchung.AfaKum = 0;
              }
              if (buchung.Changed)
              {
                buchungHbMgr.UpdateExisting(buchung);
                buchung.Changed = false;
              }
            }
          }
          foreach (AfaBuchungEStG buchung in wg.BuchungSbCollection)
          {
            if (!buchung.Geloescht)
            {
              if (buchung.AfaBuchungsart == AfaWgBuchungsart.Abgang)
              {
                buchung.Abgang = buchung.AHK;
                buchung.AfaKum = 0;
              }
              if (buchung.Changed)
              {
                buchuungSbMgr.UpdateExisting(buchung);
                buchung.Changed = false;
              }
            }
          }
        }
      }
      else if (werteSpeicher.WertTyp == 11)
      {
        // Rebuilds the book values of ESt assets in booking order with a running value. An
        // addition in the acquisition year starts at AHK. An addition in a later year is turned
        // into a cumulated booking worth AHK minus deductions, AfA and special AfA. Each
        // depreciation lowers the running value by its current AfA. Example: AHK 10000 and AfaKum
        // 3000 give 7000, and a following 1000 depreciation gives 6000.
        decimal buchwertHb = 0;
        AfaBuchungEStGManager buchuungSbMgr = pool.GetManager<AfaBuchungEStGManager>();
        foreach (AfaWirtschaftsgut wg in this.EStWirtschaftsgueter)
        {
          buchwertHb = 0;
          foreach (AfaBuchungEStG buchung in wg.BuchungSbCollection)
          {
            if (buchung.AfaBuchungsart == AfaWgBuchungsart.Zugang)
            {
              // ZeitraumEst is compared with the calendar year of the acquisition date.
              if (buchung.ZeitraumEst == wg.Anschaffungsdatum.Year)
              {
                buchung.BuchwertAktuell = buchung.AHK;
                buchwertHb = buchung.BuchwertAktuell;
                // These bookings are written whether or not they changed, and deleted bookings are
                // not skipped.
                buchuungSbMgr.UpdateExisting(buchung);
                buchung.Changed = false;
              }
              else
              {
                buchung.AfaBuchungsart = AfaWgBuchungsart.Kumuliert;
                buchung.BuchwertAktuell = buchung.AHK - buchung.AHKAbzugsbetrag - buchung.AfaKum - buchung.SAfaKum;
                buchung.AfaLaufend = 0;
                buchuungSbMgr.UpdateExisting(buchung);
                buchung.Changed = false;
                buchwertHb = buchung.BuchwertAktuell;
              }
            }
            else if (buchung.AfaBuchungsart == AfaWgBuchungsart.Kumuliert)
            {
              // Cumulated bookings lose their current AfA; their book value and the running value
              // stay as they are.
              buchung.AfaLaufend = 0;
              buchuungSbMgr.UpdateExisting(buchung);
              buchung.Changed = false;
            }
            else if (buchung.AfaBuchungsart == AfaWgBuchungsart.Zuschreibung)
            {
              buchung.BuchwertAktuell = buchwertHb - buchung.Zugang;
              buchuungSbMgr.UpdateExisting(buchung);
              buchung.Changed = false;
              buchwertHb = buchung.BuchwertAktuell;
            }
            else if (buchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung)
            {
              buchung.BuchwertAktuell = buchwertHb - buchung.AfaLaufend;
              buchuungSbMgr.UpdateExisting(buchung);
              buchung.Changed = false;
              buchwertHb = buchung.BuchwertAktuell;
            }
          }
        }
      }
      else if (werteSpeicher.WertTyp == 12)
      {
        // For each account asset, the Sb bookings are converted into Hb bookings and saved as
        // BilMoG takeover bookings.
        AfaAfaBuchungManager afaBuchungHbMgr = pool.GetManager<AfaAfaBuchungManager>();
        foreach (AfaWirtschaftsgut wg in this.Wirtschaftsgueter)
        {
          wg.ConvertSbBuchungColToHbBuchungCol();
          afaBuchungHbMgr.SaveBilMoGUebernahmeBuchungen(this, wg);
        }
      }
      else if (werteSpeicher.WertTyp == 25)
      {

        #region einmal im monat pro DB ausfuehren
        // Runs at most once within a 30-day span; see IsTimeToStart.
        if (!IsTimeToStart(werteSpeicher))
        {
          return;
        }
        #endregion

        // The negative values, -3 here and -2 at the end, are passed to the progress delegate as
        // they stand.
        pcd.Invoke("Bereitstellung der Werte für den E-Bilanz-Anlagespiegel...", -3);
        AfaWirtschaftsgutManager wgMgr = pool.GetManager<AfaWirtschaftsgutManager>();
        AfaPositionenManager posMgr = pool.GetManager<AfaPositionenManager>();

        // Recalculates cumulated AfA for both balances of every account asset before all positions
        // are saved with progress reporting.
        foreach (AfaWirtschaftsgut awg in this.Wirtschaftsgueter)
        {
          wgMgr.RecalculateKumAfAHb(awg);
          wgMgr.RecalculateKumAfASb(awg);
        }

        posMgr.SaveAfaWgPosition(this, pcd, null);
        var now = DateTime.Now;
        // The run time is stored only on werteSpeicher; persisting it is up to the caller.
        werteSpeicher.WertDateTime = now;

        pcd.Invoke("", -2);
      }
    }

    /// <summary>
    /// A never-set value (MinValue) always starts. Otherwise today's date minus the stored value
    /// must exceed 30 days: stored exactly 30 days ago at midnight gives 30 and no start, 31 days
    /// ago gives a start. Because today is taken at midnight, a stored time of day shortens the
    /// span slightly.
    /// </summary>
    private bool IsTimeToStart(AfaWerteSpeicher werteSpeicher)
    {
      DateTime last = werteSpeicher.WertDateTime;
      if (last == DateTime.MinValue)
      {
        return true;
      }

      TimeSpan diff = (DateTime.Now.Date - last);

      if (diff.TotalDays > 30)
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Startet die Korrektur des AfA-MINIMAL Datenbestandes bzgl. Kostenstelle etc. Korrektur Code SOLMEREX_KTR  in Abhängigkeit zu bestimmten Werten.
    /// </summary>
    /// <param name="pool">ManagerPool</param>
    /// <param name="afamand">Mandant mit Kostenstellen und Kostenträgern.</param>
    public void StartKorrekturSolmerexKtr(ManagerPool pool, AfaMandant afamand)
    {
      // Nothing to do when the client has neither cost centres nor cost carriers.
      if (afamand.Kostenstellen.Count == 0 && afamand.Kostentraeger.Count == 0)
      {
        return;
      }

      AfaWirtschaftsgutManager wgMgr = pool.GetManager<AfaWirtschaftsgutManager>();
      AfaKostenstelle solmeRex = null;
      AfaKostenstelle kTr = null;
      foreach (AfaWirtschaftsgut wg in this.Wirtschaftsgueter)
      {
        // Fills a missing cost centre from the VB cost-centre number through the client's
        // dictionary. An asset is left as it is if it already has a KostenstelleId, its number is
        // 0, or the number is not in the dictionary. The cost carrier is handled the same way.
        if (wg.KostenstelleId == 0 && wg.VbKostenstellenNr > 0 &&
            afamand.Kostenstellen.TryGetValue(wg.VbKostenstellenNr, out solmeRex))
        {
          wg.Kostenstelle = solmeRex;
        }
        if (wg.KostentraegerId == 0 && wg.VbKostentraegerNr > 0 &&
            afamand.Kostentraeger.TryGetValue(wg.VbKostentraegerNr, out kTr))
        {
          wg.Kostentraeger = kTr;
        }
        // Only changed assets are written, then marked unchanged.
        if (wg.Changed)
        {
          wgMgr.UpdateExisting(wg);
          wg.Changed = false;
        }
      }
    }


    /// <summary>
    /// Gibt die beiden AfA-Beträge in der Reihenfolge:
    ///   [0] Normale AfA
    ///   [1] Sonder AfA
    /// für den angegebenen Wirtschaftsjahres- oder Veranlagungszeitaum zurück.
    /// </summary>
    public decimal[] GetAbschreibungsbetrag(int buchungsart, DrariRia.Wirtschaftsjahr wj)
    {
      // Returns five amounts, not the two the summary names: [0] regular AfA, [1] special AfA, [2]
      // IAB deduction, [3] IAB addition, [4] IAB reduction. Kind 3 works on the Handelsbilanz and
      // 5 on the Steuerbilanz; kind 3 with Para4Abs3 profit determination is switched to 5. Other
      // kinds return zeros, and a null wj throws.
      if (wj == null)
      {
        throw new ArgumentNullException("wj");
      }

      decimal[] wert = new decimal[5];
      decimal afaBetrag = 0;
      decimal afaSAfaBetrag = 0;
      decimal abzugsbetrag = 0;
      decimal hinzurechnungsbetrag = 0;
      decimal minderungsbetrag = 0;
      AfaBerichtsBuchung afaBuchung = null;
      if (buchungsart == 3 && wj.Gewinnermittlung == RechtsformGewinnermittlung.Para4Abs3)
      {
        buchungsart = 5;
      }

      if (buchungsart == 3)
      {
        // Per account, the summarised current AfA is added, then each asset's booked Hb amount is
        // subtracted while the running total is above zero; the total carries across accounts.
        // Example: 1000 summarised with assets booked 300 and 800 gives 700, then -100. A negative
        // total is not reduced further until a later account raises it.
        foreach (AfaWgKonto konto in Konten)
        {
          afaBuchung = konto.GetVerdichteteKontoBuchung(wj.Beginndatum, wj.Endedatum, BetrachtungBilanz.Handelsbilanz);
          if (afaBuchung != null)
          {
            afaBetrag += afaBuchung.AfaLaufend;
          }
          foreach (AfaWirtschaftsgut wg in konto.Wirtschaftsgueter)
          {
            if (afaBetrag > 0)
            {
              afaBetrag -= wg.AbschreibungsBetragHbGebucht(wj.Beginndatum, wj.Endedatum);
            }
          }
        }
      }
      else if (buchungsart == 5)
      {
        foreach (AfaWgKonto konto in Konten)
        {
          // IAB deductions count for assets whose IAB date lies in the year, using the manual
          // amount when it is flagged. Addition and reduction amounts count for assets acquired in
          // the year.
          foreach (AfaWirtschaftsgut wg in konto.IabWirtschaftsgueter)
          {
            if (wg.IABDatum.Date >= wj.Beginndatum.Date)
            {
              if (wg.IABDatum.Date <= wj.Endedatum)
              {
                abzugsbetrag += (wg.IsIabAbzugsbetragManuell ? wg.IABAbzugsBetragManuell : wg.IabAbzugsbetrag);
              }
            }

            if (wg.Anschaffungsdatum.Date >= wj.Beginndatum.Date && wg.Anschaffungsdatum <= wj.Endedatum)
            {
              hinzurechnungsbetrag += wg.IabHinzurechnungsbetrag;
              minderungsbetrag += wg.IABMinderungsbetragManuell;
            }
          }

          afaBuchung = konto.GetVerdichteteKontoBuchung(wj.Beginndatum, wj.Endedatum, BetrachtungBilanz.Steuerbilanz);
          if (afaBuchung != null)
          {
            afaBetrag += afaBuchung.AfaLaufend;
            afaSAfaBetrag += afaBuchung.SAfaLfd;
          }

          foreach (AfaWirtschaftsgut wg in konto.Wirtschaftsgueter)
          {
            if (afaBetrag > 0)
            {
              afaBetrag -= wg.AbschreibungsBetragSbGebucht(wj.Beginndatum, wj.Endedatum);
            }
          }
        }

        // The IAB assignments add their own sums for the same year.
        abzugsbetrag += this.IabCollection.GetSummeAbzusgsbetragImZeitraum(wj.Beginndatum, wj.Endedatum);
        hinzurechnungsbetrag += this.IabCollection.GetSummeHinzurechnungsbetragImZeitraum(wj.Beginndatum, wj.Endedatum);
        minderungsbetrag += this.IabCollection.GetSummeMinderungssbetragImZeitraum(wj.Beginndatum, wj.Endedatum);
      }
      wert[0] = afaBetrag;
      wert[1] = afaSAfaBetrag;
      wert[2] = abzugsbetrag;
      wert[3] = hinzurechnungsbetrag;
      wert[4] = minderungsbetrag;
      return wert;
    }

    /// <summary>
    /// Gibt die beiden AfA-Beträge in der Reihenfolge:
    ///   [0] Normale AfA
    ///   [1] Sonder AfA
    /// für den angegebenen Wirtschaftsjahres- oder Veranlagungszeitaum zurück.
    /// </summary>
    public double[] GetAbschreibungsbetrag(BetrachtungBilanz betrachtung, AfaZeitraum zr)
    {
      // Two amounts: [0] regular AfA and [1] special AfA, the latter for Sb only. Per account, the
      // summarised current AfA is added; if the running total is then positive, all booked amounts
      // of the account's assets are subtracted. Other balances give zeros.
      double[] wert = new double[2];
      decimal afaBetrag = 0;
      decimal afaSAfaBetrag = 0;
      AfaBerichtsBuchung afaBuchung = null;
      if (betrachtung == BetrachtungBilanz.Handelsbilanz)
      {
        foreach (AfaWgKonto konto in Konten)
        {
          afaBuchung = konto.GetVerdichteteKontoBuchung(zr.Beginn, zr.Ende, betrachtung);
          if (afaBuchung != null)
          {
            afaBetrag += afaBuchung.AfaLaufend;
          }
          if (afaBetrag > 0)
          {
            foreach (AfaWirtschaftsgut wg in konto.Wirtschaftsgueter)
            {
              afaBetrag -= wg.AbschreibungsBetragHbGebucht(zr.Beginn, zr.Ende);
            }
          }
        }
      }
      else if (betrachtung == BetrachtungBilanz.Steuerbilanz)
      {
        // In Sb, booked amounts are subtracted only for accounts that have a summary.
        foreach (AfaWgKonto konto in Konten)
        {
          afaBuchung = konto.GetVerdichteteKontoBuchung(zr.Beginn, zr.Ende, betrachtung);
          if (afaBuchung != null)
          {
            afaBetrag += afaBuchung.AfaLaufend;
            afaSAfaBetrag += afaBuchung.SAfaLfd;
            if (afaBetrag > 0)
            {
              foreach (AfaWirtschaftsgut wg in konto.Wirtschaftsgueter)
              {
                afaBetrag -= wg.AbschreibungsBetragSbGebucht(zr.Beginn, zr.Ende);
              }
            }
          }
        }
      }
      wert[0] = (double)afaBetrag;
      wert[1] = (double)afaSAfaBetrag;
      return wert;
    }

    /// <summary>
    /// Gibt die beiden AfA-Beträge in der Reihenfolge für Wirtschaftsgüte, die im angegebenen Zeitraum zugegangen sind:
    ///   [0] Normale AfA
    ///   [1] Sonder AfA
    /// für den angegebenen Wirtschaftsjahres- oder Veranlagungszeitaum zurück.
    /// </summary>
    public double[] GetAbschreibungsbetragZugaenge(BetrachtungBilanz betrachtung, AfaZeitraum zr, AfaZeitraum zugangsZr)
    {

      // Only movable assets that are additions in zugangsZr count, with their AfA taken for zr.
      // Parent and child assets use the child summary.
      double[] wert = new double[2];
      decimal afaBetrag = 0;
      decimal afaSAfaBetrag = 0;
      AfaBerichtsBuchung afaBuchung = null;
      if (betrachtung == BetrachtungBilanz.Handelsbilanz)
      {
        foreach (AfaWirtschaftsgut wg in Wirtschaftsgueter)
        {
          if (wg.WgBeweglichkeit == AfaWgBeweglichkeit.beweglich)
          {
            if (wg.IsZugang(zugangsZr.Beginn, zugangsZr.Ende, betrachtung))
            {
              if (!wg.HasParent && !wg.IsParent)
              {
                afaBuchung = wg.GetVerdichteteBuchung(zr.Beginn, zr.Ende, BetrachtungBilanz.Handelsbilanz, true, false, AuswertungMonatlichEnum.NichtMonatlich);
              }
              else
              {
                afaBuchung = wg.GetVerdichteteBuchungChildWg(zr.Beginn, zr.Ende, BetrachtungBilanz.Handelsbilanz, true, AuswertungMonatlichEnum.NichtMonatlich);
              }
              if (afaBuchung != null)
              {
                afaBetrag += afaBuchung.AfaLaufend;
              }
            }
          }
        }
      }
      else if (betrachtung == BetrachtungBilanz.Steuerbilanz)
      {
        foreach (AfaWirtschaftsgut wg in Wirtschaftsgueter)
        {
          if (wg.WgBeweglichkeit == AfaWgBeweglichkeit.beweglich)
          {
            if (wg.IsZugang(zugangsZr.Beginn, zugangsZr.Ende, betrachtung))
            {
              if (!wg.HasParent && !wg.IsParent)
              {
                afaBuchung = wg.GetVerdichteteBuchung(zr.Beginn, zr.Ende, BetrachtungBilanz.Steuerbilanz, true, false, AuswertungMonatlichEnum.NichtMonatlich);
              }
              else
              {
                afaBuchung = wg.GetVerdichteteBuchungChildWg(zr.Beginn, zr.Ende, BetrachtungBilanz.Steuerbilanz, true, AuswertungMonatlichEnum.NichtMonatlich);
              }
              if (afaBuchung != null)
              {
                afaBetrag += afaBuchung.AfaLaufend;
                afaSAfaBetrag += afaBuchung.SAfaLfd;
              }
            }
          }
        }
      }
      wert[0] = (double)afaBetrag;
      wert[1] = (double)afaSAfaBetrag;
      return wert;
    }

    /// <summary>
    /// Gibt die beiden (<i>bzw. drei</i>) Anlagespiegel-Beträge in der Reihenfolge:
    ///   [0] Normale AfA
    ///   [1] Sonder AfA
    /// für den angegebenen Wirtschaftsjahres- oder Veranlagungszeitaum zurück.
    /// </summary>
    public double[] GetAbschreibungsbetrag(BetrachtungBilanz betrachtung, AfaZeitraum zr, AfaWgBeweglichkeit beweglichkeit, bool reloadChildBuchungen)
    {
      // With AfaWgBeweglichkeit.Alle every asset counts; otherwise only assets of that kind. Slot
      // [1] stays 0 in this overload.
      double[] wert = new double[2];
      decimal afaBetrag = 0;
      decimal afaSAfaBetrag = 0;
      AfaBerichtsBuchung afaBuchung = null;
      if (betrachtung == BetrachtungBilanz.Handelsbilanz)
      {
        foreach (AfaWirtschaftsgut wg in Wirtschaftsgueter)
        {
          if (beweglichkeit == AfaWgBeweglichkeit.Alle)
          {
            afaBuchung = wg.GetVerdichteteBuchung(zr.Beginn, zr.Ende, BetrachtungBilanz.Steuerbilanz, true, false, reloadChildBuchungen);
            if (afaBuchung != null)
            {
              afaBetrag += afaBuchung.AfaLaufend;
            }
          }
          else if (wg.WgBeweglichkeit == beweglichkeit)
          {
            afaBuchung = wg.GetVerdichteteBuchung(zr.Beginn, zr.Ende, BetrachtungBilanz.Handelsbilanz, true, false, reloadChildBuchungen);
            if (afaBuchung != null)
            {
              afaBetrag += afaBuchung.AfaLaufend;
            }
          }
        }
      }
      else if (betrachtung == BetrachtungBilanz.Steuerbilanz)
      {
        foreach (AfaWirtschaftsgut wg in Wirtschaftsgueter)
        {
          if (beweglichkeit == AfaWgBeweglichkeit.Alle)
          {
            afaBuchung = wg.GetVerdichteteBuchung(zr.Beginn, zr.Ende, BetrachtungBilanz.Steuerbilanz, true, false, false);
            if (afaBuchung != null)
            {
              afaBetrag += afaBuchung.AfaLaufend;
            }
          }
          else if (wg.WgBeweglichkeit == beweglichkeit)
          {
            afaBuchung = wg.GetVerdichteteBuchung(zr.Beginn, zr.Ende, BetrachtungBilanz.Steuerbilanz);
            if (afaBuchung != null)
            {
              afaBetrag += afaBuchung.AfaLaufend;
            }
          }
        }
      }
      wert[0] = (double)afaBetrag;
      wert[1] = (double)afaSAfaBetrag;
      return wert;
    }

    /// <summary>
    /// Gibt den bereits gebuchten (kumulierten) AfA-Betrag bis zum Ende des angegebenen Zeitraums zurück.
    /// </summary>
    /// <param name="betrachtung">Handels- oder Steuerbilanz</param>
    /// <param name="zr">Zeitraum</param>
    public decimal GetAbschreibungsbetragGebucht(BetrachtungBilanz betrachtung, AfaZeitraum zr)
    {
      // Sums each asset's booked AfA up to zr.Ende. zr.Beginn is not used, so earlier periods
      // count too.
      decimal wert = 0;
      if (betrachtung == BetrachtungBilanz.Handelsbilanz)
      {
        foreach (AfaWirtschaftsgut wg in Wirtschaftsgueter)
        {
          wert += wg.AbschreibungsBetragHb(zr.Ende);
        }
      }
      else if (betrachtung == BetrachtungBilanz.Steuerbilanz)
      {
        foreach (AfaWirtschaftsgut wg in Wirtschaftsgueter)
        {
          wert += wg.AbschreibungsBetragSb(zr.Ende);
        }
      }
      return wert;
    }

    /// <summary>
    /// Sums the out-of-plan AfA of all account assets within zr for the chosen balance.
    /// </summary>
    public decimal GetAusserplanmaessigeAfa(BetrachtungBilanz betrachtung, AfaZeitraum zr)
    {
      decimal wert = 0;
      if (betrachtung == BetrachtungBilanz.Handelsbilanz)
      {
        foreach (AfaWirtschaftsgut wg in Wirtschaftsgueter)
        {
          wert += wg.GetAusserPlanAfaBetragHb(zr.Beginn, zr.Ende);
        }
      }
      else if (betrachtung == BetrachtungBilanz.Steuerbilanz)
      {
        foreach (AfaWirtschaftsgut wg in Wirtschaftsgueter)
        {
          wert += wg.GetAusserPlanAfaBetragSb(zr.Beginn, zr.Ende);
        }
      }
      return wert;
    }

    /// <summary>
    /// Sums the out-of-plan AfA within zr of assets that are additions in zugangsZr.
    /// </summary>
    public decimal GetAusserplanmaessigeAfaZugaenge(BetrachtungBilanz betrachtung, AfaZeitraum zr, AfaZeitraum zugangsZr)
    {
      decimal wert = 0;
      if (betrachtung == BetrachtungBilanz.Handelsbilanz)
      {
        foreach (AfaWirtschaftsgut wg in Wirtschaftsgueter)
        {
          if (wg.IsZugang(zugangsZr.Beginn, zugangsZr.Ende, betrachtung))
          {
            wert += wg.GetAusserPlanAfaBetragHb(zr.Beginn, zr.Ende);
          }
        }
      }
      else if (betrachtung == BetrachtungBilanz.Steuerbilanz)
      {
        foreach (AfaWirtschaftsgut wg in Wirtschaftsgueter)
        {
          if (wg.IsZugang(zugangsZr.Beginn, zugangsZr.Ende, betrachtung))
          {
            wert += wg.GetAusserPlanAfaBetragSb(zr.Beginn, zr.Ende);
          }
        }
      }
      return wert;
    }

    /// <summary>
    /// Gibt den bereits gebuchten (kumulierten) AfA-Betrag für bewegliche Wirtschaftsgüter zurück,
    /// die im angegebenen Zeitraum zugegangen sind.
    /// </summary>
    /// <param name="betrachtung">Handels- oder Steuerbilanz</param>
    /// <param name="zr">Zeitraum</param>
    /// <param name="zugangsZr">Zugangszeitraum</param>
    public decimal GetAbschreibungsbetragZugaengeGebucht(BetrachtungBilanz betrachtung, AfaZeitraum zr, AfaZeitraum zugangsZr)
    {
      // Only movable assets count, and the booked amount runs up to zr.Ende, as in
      // GetAbschreibungsbetragGebucht.
      decimal wert = 0;
      if (betrachtung == BetrachtungBilanz.Handelsbilanz)
      {
        foreach (AfaWirtschaftsgut wg in Wirtschaftsgueter)
        {
          if (wg.WgBeweglichkeit == AfaWgBeweglichkeit.beweglich)
          {
            if (wg.IsZugang(zugangsZr.Beginn, zugangsZr.Ende, betrachtung))
            {
              wert += wg.AbschreibungsBetragHb(zr.Ende);
            }
          }
        }
      }
      else if (betrachtung == BetrachtungBilanz.Steuerbilanz)
      {
        foreach (AfaWirtschaftsgut wg in Wirtschaftsgueter)
        {
          if (wg.WgBeweglichkeit == AfaWgBeweglichkeit.beweglich)
          {
            if (wg.IsZugang(zugangsZr.Beginn, zugangsZr.Ende, betrachtung))
            {
              wert += wg.AbschreibungsBetragSb(zr.Ende);
            }
          }
        }
      }
      return wert;
    }

    /// <summary>
    /// Funktion prüft, ob man die Wg in der HB editieren oder gar löschen darf, wie in der SB.
    //  Das ist dann nicht zu erlauben, wenn im Jahr der VOLLERFASSUNG noch keine ANDEREN Buchungen als die der Sonder AfA passiert sind.
    /// </summary>
    /// <returns>True wenn in der HB noch nichts passiert ist, ausser die Buchungen der Sonder AfA im Jahr der Vollerfassung</returns>
    public bool CheckAllowEditHrWieSteuerrecht()
    {
      // Checks only assets that have a taken-over AfA Hb booking dated on or before its
      // special-AfA cutoff, with the special AfA fully booked. Such an asset with any Hb booking
      // of another kind returns false; every other asset passes.
      foreach (AfaWirtschaftsgut wg in this.Wirtschaftsgueter)
      {
        AfaBuchung buchung = wg.FindBuchungHb(DateTime.MinValue, DateTime.MaxValue, AfaWgBuchungsart.UebernommeneAfa);
        if (buchung != null)
        {
          if (buchung.Buchungsdatum.Date <= buchung.SonderafaStichtag.Date)
          {
            if (buchung.SonderafaGebucht == buchung.SonderafaGesamt)
            {
              foreach (AfaBuchung buch in wg.BuchungHbCollection)
              {
                if (buch.AfaBuchungsart != AfaWgBuchungsart.UebernommeneAfa)
                {
                  return false;
                }
              }
            }
          }
        }
      }
      return true;
    }

    /// <summary>
    /// Calls the full overload with a local special-AfA sum that is then discarded.
    /// </summary>
    [Obsolete("Bitte Überladung mit sonderafa verwenden")]
    public decimal GetAbschreibungsBetragEst(Anlagen anlageToLoad, AfaZeitraum zeitraum, Guid bereichsGuid,
                                             Steuerarten steuerart, ref ArtenAfa folgejahr, ref decimal prozent)
    {
      decimal sonderafa = 0;

      return this.GetAbschreibungsBetragEst(anlageToLoad, zeitraum, bereichsGuid, steuerart, ref folgejahr, ref prozent, ref sonderafa);
    }



    public decimal GetAbschreibungsBetragEst(Anlagen anlageToLoad, AfaZeitraum zeitraum, Guid bereichsGuid,
                                             Steuerarten steuerart, ref ArtenAfa folgejahr, ref decimal prozent, ref decimal sonderafa)
    {
      // Sums the tax-balance AfA of the ESt assets for the form in anlageToLoad and the given tax
      // kind. The ref arguments are extra outputs: sonderafa accumulates, while folgejahr and
      // prozent are overwritten by each matching asset in the AnlageVV case, so the last one
      // decides. Forms not listed return 0.
      decimal wert = 0;
      AfaBuchungEStG buchung = null;
      switch (anlageToLoad)
      {
        case Anlagen.AnlageNSpfl:
          foreach (AfaWgPosition pos in this)
          {
            if (pos.PosGuid == AfaPositionenManager.AnlageNGuid)
            {
              foreach (AfaWgEstBereich bereich in pos.EStGBereiche)
              {
                if (bereich.EStPosGuid == AfaPositionenManager.Steuerpflichtiger)
                {
                  foreach (AfaWirtschaftsgut wg in bereich.GetWirtschaftsgueter(steuerart))
                  {
                    // The asset's AfA is scaled by its ESt share in percent: 1200 with a share of
                    // 50 gives 600.
                    wert += wg.AbschreibungsBetragSb(zeitraum.Beginn, zeitraum.Ende) / 100 * wg.EstAnteil;
                  }
                }
              }
            }
          }
          break;
        case Anlagen.AnlageNEp:
          foreach (AfaWgPosition pos in this)
          {
            if (pos.PosGuid == AfaPositionenManager.AnlageNGuid)
            {
              foreach (AfaWgEstBereich bereich in pos.EStGBereiche)
              {
                if (bereich.EStPosGuid == AfaPositionenManager.Ehepartner)
                {
                  foreach (AfaWirtschaftsgut wg in bereich.GetWirtschaftsgueter(steuerart))
                  {
                    wert += wg.AbschreibungsBetragSb(zeitraum.Beginn, zeitraum.Ende) / 100 * wg.EstAnteil;
                  }
                }
              }
            }
          }
          break;
        // Assets with raised or subsidy AfA are left out of this regular sum; the AnlageVVErhoeht
        // and AnlageVVFoerder cases sum those.
        case Anlagen.AnlageVV:
          foreach (AfaWgPosition pos in this)
          {
            if (pos.PosGuid == AfaPositionenManager.AnlageVVGuid)
            {
              foreach (AfaWgEstBereich bereich in pos.EStGBereiche)
              {
                if (bereich.EStPosGuid == bereichsGuid)
                {
                  foreach (AfaWirtschaftsgut wg in bereich.GetWirtschaftsgueter(steuerart))
                  {
                    //erhöhte AfA und Förder-AfA werden hier nicht berücksichtigt.
                    if (!wg.AfaArt.ErhoehteAfa && !wg.AfaArt.FoerderMittelAfa)
                    {
                      // For assessment years after 2010, only movable assets or assets of kind
                      // Alle add their AfA and special AfA. Up to 2010, every such asset adds its
                      // AfA.
                      if (zeitraum.Veranlagungsjahr > 2010)
                      {
                        //die DIV AfA darf nur bei Beweglichen und in den Dateifeldern AfaArt14, AfaArt15 (Grenzw. 2006+2007) keine = 0 Werte enthalten.
                        //d.h. es war ein Grenzwert angegeben worden.
                        if (wg.WgBeweglichkeit == AfaWgBeweglichkeit.beweglich ||
                            wg.WgBeweglichkeit == AfaWgBeweglichkeit.Alle)//ist null
                        {
                          wert += wg.AbschreibungsBetragSb(zeitraum.Beginn, zeitraum.Ende);

                          //sonderafa kein abzug (oder dazurechnen) der somderafa.
                          buchung = wg.SonderAbschreibungSb(zeitraum.Ende);
                          // Special AfA goes into sonderafa and is not added to wert.
                          sonderafa = sonderafa + (buchung != null ? buchung.SAfaLfd : 0);

                          AfaBuchungEStG currBuchung = wg.AbschreibungSb(zeitraum);
                          AfaArtGueltigkeit gultigkeit = wg.GetGueltigkeit();
                          // folgejahr reports the asset's follow-year method. For building AfA,
                          // the percentage comes from the current cycle, or, for declining
                          // balance, from the maximum declining rate.
                          folgejahr = gultigkeit.BerechnungEStG.Folgejahre;
                          if (currBuchung != null && wg.AfaArt.GebaeudeAfa && gultigkeit.BerechnungEStG.Folgejahre == ArtenAfa.Zyklen)
                          {
                            // Months used equal the total months (AfaMonate, or the calculation's
                            // duration when that is 0) minus the remaining months of the current
                            // booking. An addition or taken-over booking of an asset from a
                            // previous program counts 12 months less. Example: 600 months with 540
                            // remaining gives 60, and GetZyklus maps that to the cycle covering
                            // month 60.
                            int restMonate = (wg.AfaMonate == 0 ? gultigkeit.BerechnungEStG.Abschreibungsdauer : wg.AfaMonate) - currBuchung.MonateRestnutzung;
                            if (currBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang ||
                                 currBuchung.AfaBuchungsart == AfaWgBuchungsart.UebernommeneAfa)
                            {
                              if (wg.AusVorprogramm)
                              {
                                restMonate -= 12;
                              }
                            }
                            AfaBerechnungZyklus zyklus = null;
                            zyklus = this.GetZyklus(gultigkeit.BerechnungEStG.Zyklen, restMonate);
                            if (zyklus != null)
                            {
                              prozent = zyklus.ZyklusProzent;
                            }
                          }
                          else if (wg.AfaArt.GebaeudeAfa && gultigkeit.BerechnungEStG.Folgejahre == ArtenAfa.Fallend)
                          {
                            prozent = gultigkeit.BerechnungEStG.DegAfaMaxProzent;
                          }
                        }
                      }
                      else
                      {
                        wert += wg.AbschreibungsBetragSb(zeitraum.Beginn, zeitraum.Ende);
                        AfaBuchungEStG currBuchung = wg.AbschreibungSb(zeitraum);
                        AfaArtGueltigkeit gultigkeit = wg.GetGueltigkeit();
                        folgejahr = gultigkeit.BerechnungEStG.Folgejahre;
                        if (currBuchung != null && wg.AfaArt.GebaeudeAfa && gultigkeit.BerechnungEStG.Folgejahre == ArtenAfa.Zyklen)
                        {
                          int restMonate = (wg.AfaMonate == 0 ? gultigkeit.BerechnungEStG.Abschreibungsdauer : wg.AfaMonate) - currBuchung.MonateRestnutzung;
                          if (currBuchung.AfaBuchungsart == AfaWgBuchungsart.Zugang ||
                               currBuchung.AfaBuchungsart == AfaWgBuchungsart.UebernommeneAfa)
                          {
                            if (wg.AusVorprogramm)
                            {
                              restMonate -= 12;
                            }
                          }

                          AfaBerechnungZyklus zyklus = null;
                          zyklus = this.GetZyklus(gultigkeit.BerechnungEStG.Zyklen, restMonate);
                          if (zyklus != null)
                          {
                            prozent = zyklus.ZyklusProzent;
                          }

                        }
                        else if (wg.AfaArt.GebaeudeAfa && gultigkeit.BerechnungEStG.Folgejahre == ArtenAfa.Fallend)
                        {
                          prozent = gultigkeit.BerechnungEStG.DegAfaMaxProzent;
                        }
                      }
                    }
                    // Out-of-plan AfA adds and value recoveries subtract for every asset of the
                    // area, including those with raised or subsidy AfA.
                    buchung = wg.FindBuchungSb(zeitraum.Beginn, zeitraum.Ende, AfaWgBuchungsart.AusserplanmaessigeAfa);
                    if (buchung != null)
                    {
                      wert += buchung.AusserPlanAfA;
                    }
                    buchung = wg.FindBuchungSb(zeitraum.Beginn, zeitraum.Ende, AfaWgBuchungsart.Wertaufholung);
                    if (buchung != null)
                    {
                      wert -= buchung.ZuschreibungenWj;
                    }
                  }
                }
              }
            }
          }
          break;
        // Counts movable assets only, with no special or out-of-plan handling.
        case Anlagen.AnlageVVBeweglich:
          foreach (AfaWgPosition pos in this)
          {
            if (pos.PosGuid == AfaPositionenManager.AnlageVVGuid)
            {
              foreach (AfaWgEstBereich bereich in pos.EStGBereiche)
              {
                if (bereich.EStPosGuid == bereichsGuid)
                {
                  foreach (AfaWirtschaftsgut wg in bereich.GetWirtschaftsgueter(steuerart))
                  {
                    if (wg.WgBeweglichkeit == AfaWgBeweglichkeit.beweglich)
                    {
                      wert += wg.AbschreibungsBetragSb(zeitraum.Beginn, zeitraum.Ende);
                    }
                  }
                }
              }
            }
          }
          break;
        // This case and AnlageVVFoerder look at every position and match only the area GUID.
        case Anlagen.AnlageVVErhoeht:
          foreach (AfaWgPosition pos in this)
          {
            foreach (AfaWgEstBereich bereich in pos.EStGBereiche)
            {
              if (bereich.EStPosGuid == bereichsGuid)
              {
                foreach (AfaWirtschaftsgut wg in bereich.GetWirtschaftsgueter(steuerart))
                {
                  if (wg.AfaArt.ErhoehteAfa)
                  {
                    wert += wg.AbschreibungsBetragSb(zeitraum.Beginn, zeitraum.Ende);
                  }
                }
              }
            }
          }
          break;
        case Anlagen.AnlageVVFoerder:
          foreach (AfaWgPosition pos in this)
          {
            foreach (AfaWgEstBereich bereich in pos.EStGBereiche)
            {
              if (bereich.EStPosGuid == bereichsGuid)
              {
                foreach (AfaWirtschaftsgut wg in bereich.GetWirtschaftsgueter(steuerart))
                {
                  if (wg.AfaArt.FoerderMittelAfa)
                  {
                    wert += wg.AbschreibungsBetragSb(zeitraum.Beginn, zeitraum.Ende);
                  }
                }
              }
            }
          }
          break;
        case Anlagen.AnlageG:
          foreach (AfaWgPosition pos in this)
          {

            if (pos.PosGuid == AfaPositionenManager.AnlageG)
            {
              foreach (AfaWgEstBereich bereich in pos.EStGBereiche)
              {
                if (bereich.EStPosGuid == bereichsGuid)
                {
                  foreach (AfaWirtschaftsgut wg in bereich.GetWirtschaftsgueter(steuerart))
                  {
                    wert += wg.AbschreibungsBetragSb(zeitraum.Beginn, zeitraum.Ende);
                  }
                }
              }
            }
          }
          break;
        case Anlagen.AnlageS:
          foreach (AfaWgPosition pos in this)
          {
            if (pos.PosGuid == AfaPositionenManager.AnlageS)
            {
              foreach (AfaWgEstBereich bereich in pos.EStGBereiche)
              {
                if (bereich.EStPosGuid == bereichsGuid)
                {
                  foreach (AfaWirtschaftsgut wg in bereich.GetWirtschaftsgueter(steuerart))
                  {
                    wert += wg.AbschreibungsBetragSb(zeitraum.Beginn, zeitraum.Ende);
                  }
                }
              }
            }
          }
          break;
        case Anlagen.AnlageL:
          foreach (AfaWgPosition pos in this)
          {
            if (pos.PosGuid == AfaPositionenManager.AnlageL)
            {
              foreach (AfaWgEstBereich bereich in pos.EStGBereiche)
              {
                if (bereich.EStPosGuid == bereichsGuid)
                {
                  foreach (AfaWirtschaftsgut wg in bereich.GetWirtschaftsgueter(steuerart))
                  {
                    wert += wg.AbschreibungsBetragSb(zeitraum.Beginn, zeitraum.Ende);
                  }
                }
              }
            }
          }
          break;
        default:
          wert = 0;
          break;
      }
      return wert;
    }

    /// <summary>
    /// Sorts the cycles by ZyklusIndex, in place on the passed collection. It then adds up their
    /// months and returns the first cycle at which the sum reaches abgeschriebeneMonate. Example:
    /// cycles of 48, 72 and 120 months with 60 months give the second cycle (48 &lt; 60, 120 ≥ 60).
    /// Returns null when all cycles together are shorter.
    /// </summary>
    private AfaBerechnungZyklus GetZyklus(StichtagZuordnungCollection<AfaBerechnungZyklus> zyklen, int abgeschriebeneMonate)
    {
      AfaBerechnungZyklus zyklus = null;
      int monatProZeitraum = 0;
      Comparison<StichtagZuordnung<AfaBerechnungZyklus>> sortComparer =
          new Comparison<StichtagZuordnung<AfaBerechnungZyklus>>(delegate (StichtagZuordnung<AfaBerechnungZyklus> x
                                                         , StichtagZuordnung<AfaBerechnungZyklus> y
                                                         )
                                                         {
                                                           return x.Eigenschaft.ZyklusIndex.CompareTo(y.Eigenschaft.ZyklusIndex);
                                                         });
      zyklen.Sort(sortComparer);
      foreach (StichtagZuordnung<AfaBerechnungZyklus> val in zyklen)
      {
        monatProZeitraum += val.Eigenschaft.ZyklusMonat;
        if (monatProZeitraum >= abgeschriebeneMonate)
        {
          zyklus = val.Eigenschaft;
          break;
        }
      }
      return zyklus;
    }

    /// <summary>
    /// Folds incoming positions into the ones here with the same PosGuid, recording the incoming Id
    /// as merged. An account is added when the position has none with that number; otherwise its Id
    /// is recorded and its content merged into the existing account. Incoming positions with no
    /// GUID match here are dropped, not added.
    /// </summary>
    internal void MergePositions(IEnumerable<AfaWgPosition> positionen)
    {
      AfaWgPosition addPos = null;
      AfaWgKonto addKonto = null;
      foreach (AfaWgPosition pos in positionen)
      {
        addPos = this.FindPosition(pos.PosGuid);
        if (addPos != null)
        {
          addPos.AddMergedPosId(pos.Id);
          foreach (AfaWgKonto newKonto in pos.Konten)
          {
            addKonto = addPos.FindAfaWgKonto(newKonto.Kontonummer);
            if (addKonto == null)
            {
              // New accounts are wrapped in a StichtagZuordnung with only Eigenschaft set.
              StichtagZuordnung<AfaWgKonto> newKontoZuordnung = new StichtagZuordnung<AfaWgKonto>();

              newKontoZuordnung.Eigenschaft = newKonto;

              addPos.AddAfaWgKonto(newKontoZuordnung);
            }
            else
            {
              addKonto.AddMergedKontoId(newKonto.Id);
              addKonto.Merge(newKonto);
            }
          }
        }
      }
    }

    /// <summary>
    /// Returns false when any Hb depreciation, season-AfA, partial-disposal or disposal booking
    /// falls in start..ende, inclusive. A null Hb pool returns true. Sb bookings are not checked.
    /// </summary>
    public bool IsChangeingTaggenauAllowed(DateTime start, DateTime ende)
    {
      if (BuchungenHb == null)
      {
        return true;
      }
      foreach (AfaBuchung buchung in BuchungenHb)
      {
        if (buchung.AfaBuchungsart == AfaWgBuchungsart.Abschreibung ||
             buchung.AfaBuchungsart == AfaWgBuchungsart.JahreszeitAfa ||
             buchung.AfaBuchungsart == AfaWgBuchungsart.Teilabgang ||
             buchung.AfaBuchungsart == AfaWgBuchungsart.Abgang)
        {
          if (start <= buchung.Buchungsdatum && buchung.Buchungsdatum <= ende)
          {
            return false;
          }
        }
      }
      return true;
    }
  }
}
