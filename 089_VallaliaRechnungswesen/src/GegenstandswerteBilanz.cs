/*
 * Holds the inputs and the results of a Gegenstandswert calculation for one Mandant,
 * Wirtschaftsjahr and Stichtag. The constructor checks the inputs, stores them in get-only
 * properties and creates an empty per-Sachkonto dictionary for each amount category. Callers set
 * the decimal totals and the result properties after construction. The class is marked
 * Serializable.
 */
using System;
using System.Collections.Generic;
using DrariRia;

namespace Vallalia.Rechnungswesen {
    [Serializable]
    public sealed class GegenstandswerteBilanz {
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentException"></exception>
        public GegenstandswerteBilanz(
        Mandant mandant, 
        Wirtschaftsjahr wirtschaftsjahr, 
        Abschlussarten abschlussart,
        DateTime stichtag,
        BuchungBilanzTypen typ,
        bool eroeffnungsbilanz) {

      // Every check runs before any property is assigned, so a failing argument leaves no partly
      // built instance.
      if (mandant == null) {
        throw new ArgumentNullException(nameof(mandant));
      }

      if (wirtschaftsjahr == null) {
        throw new ArgumentNullException(nameof(wirtschaftsjahr));
      }

      // Only Handelsbilanz and Steuerbilanz pass. Any other BuchungBilanzTypen value throws an
      // ArgumentException naming typ.
      if (typ != BuchungBilanzTypen.Handelsbilanz 
        && typ != BuchungBilanzTypen.Steuerbilanz
        ) {
        throw new ArgumentException("Nur Handels- oder Steuerbilanz erlaubt.", nameof(typ));
      }

      // Only the value undefiniert is rejected; every other Abschlussarten value is accepted.
      if (abschlussart == Abschlussarten.undefiniert) {
        throw new ArgumentException("Keine Abschlussart angegeben.", nameof(abschlussart));
      }

      Mandant = mandant;
      Wirtschaftsjahr = wirtschaftsjahr;
      Abschlussart = abschlussart;
      // Stichtag is not checked, so default(DateTime) is stored as given.
      Stichtag = stichtag;
      Typ = typ;
      Eroeffnungsbilanz = eroeffnungsbilanz;

      // Each dictionary starts empty and sits behind a get-only property. The reference cannot be
      // replaced, but callers can add, change and remove entries.
      EntnahmenKonten=new Dictionary<Sachkonto, decimal>();
      EinlagenKonten = new Dictionary<Sachkonto, decimal>();
      WertberichtigungKonten = new Dictionary<Sachkonto, decimal>();
      UmsatzKonten = new Dictionary<Sachkonto, decimal>();
      BetriebsausgabenKonten = new Dictionary<Sachkonto, decimal>();
      AbschreibungenKonten = new Dictionary<Sachkonto, decimal>();
      BestandsveraenderungenKonten = new Dictionary<Sachkonto, decimal>();
      AktivierteEigenleistungenKonten = new Dictionary<Sachkonto, decimal>();


    }

    //Eingabe
    
    public Mandant Mandant {
      get;
    }

    
    public Wirtschaftsjahr Wirtschaftsjahr {
      get;
    }
    
    
    public Abschlussarten Abschlussart {
      get;
    }

    public DateTime Stichtag {
      get;
    }
    
    
    public BuchungBilanzTypen Typ {
      get;
    }
    
    
    public bool Eroeffnungsbilanz {
      get;
    }
   
    /// <summary>
    /// Entnahmen
    /// </summary>
    public decimal Entnahmen { get; set; }

    /// <summary>
    /// Entnahmen
    /// </summary>
    public Dictionary<Sachkonto, decimal> EntnahmenKonten { get; }

    /// <summary>
    /// Einlagen 
    /// </summary>
    public decimal Einlagen { get; set; }

    /// <summary>
    /// Einlagen
    /// </summary>
    public Dictionary<Sachkonto, decimal> EinlagenKonten { get; }

    /// <summary>
    /// Wertberichtigung
    /// </summary>
    public decimal Wertberichtigung { get; set; }

    /// <summary>
    /// Wertberichtigung
    /// </summary>
    public Dictionary<Sachkonto, decimal> WertberichtigungKonten { get; }

    /// <summary>
    /// Umsatz
    /// </summary>
    public decimal Umsatz { get; set; }

    /// <summary>
    /// Umsatz
    /// </summary>
    public Dictionary<Sachkonto, decimal> UmsatzKonten { get; }

    /// <summary>
    /// Each decimal total is stored apart from its dictionary. Nothing in this class keeps a total
    /// equal to the sum of its dictionary's values.
    /// </summary>
    public decimal Betriebsausgaben { get; set; }

    public Dictionary<Sachkonto, decimal> BetriebsausgabenKonten { get; }

    public decimal Abschreibungen { get; set; }

    public Dictionary<Sachkonto,decimal> AbschreibungenKonten { get; }

    public decimal Bestandsveraenderungen { get; set; }

    public Dictionary<Sachkonto, decimal> BestandsveraenderungenKonten { get; }

    public decimal AktivierteEigenleistungen { get; set; }

    public Dictionary<Sachkonto, decimal> AktivierteEigenleistungenKonten { get; }
    // Berechnungs-Ergebnis

    // Bilanzsumme
    public decimal BilanzSumme { get; set; }

    /// <summary>
    /// The result properties start at zero and change only when assigned from outside the class.
    /// </summary>
    public decimal Jahresleistung { get; set; }

    public decimal Jahresaufwand { get; set; } 

    public decimal BilanzSummeBerichtigt { get; set; }

    /// <summary>
    /// BesondereBilanz is false until it is set.
    /// </summary>
    public bool BesondereBilanz { get; set; }

    public decimal JahresleistungAnzusetzen { get; set; } 

    public decimal JahresaufwandAnzusetzen { get; set; }

    public decimal BilanzSummeBerichtigtAnzusetzen { get; set; }

    public decimal HoehererWert { get; set; }

    /// <summary>
    /// Gegenstandswert reads 0 until a caller assigns it, so reading it early gives zero rather
    /// than an error.
    /// </summary>
    public decimal Gegenstandswert { get; set; }
  }
}
