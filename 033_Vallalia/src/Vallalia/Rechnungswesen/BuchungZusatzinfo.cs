using System;
using System.Collections.Generic;

namespace Vallalia.Rechnungswesen
{
  /// <summary>
  /// Buchung Zusatzinfo. Wenn angelegt, dann enthält diese auch spezifische Informationen zur Buchung.
  /// </summary>
  [Serializable]
  public class BuchungZusatzinfo
  {
    public bool IgnoreUStVAKorrektur
    {
      // All Ignore and Is flags share one short bitfield; each property reads or writes only its
      // own bit.
      get { return (this.booleanProperty & BuchZusatzBooleanProperties.IgnoreUStVAKorrektur) != 0; }
      set
      {
        if (value)
          this.booleanProperty |= BuchZusatzBooleanProperties.IgnoreUStVAKorrektur;
        else
          this.booleanProperty &= ~BuchZusatzBooleanProperties.IgnoreUStVAKorrektur;
      }
    }

    public bool IgnoreOpos
    {
      get { return (this.booleanProperty & BuchZusatzBooleanProperties.IgnoreOpos) != 0; }
      set
      {
        if (value)
          this.booleanProperty |= BuchZusatzBooleanProperties.IgnoreOpos;
        else
          this.booleanProperty &= ~BuchZusatzBooleanProperties.IgnoreOpos;
      }
    }

    public bool IgnoreKz13b
    {
      get { return (this.booleanProperty & BuchZusatzBooleanProperties.IgnoreKz13b) != 0; }
      set
      {
        if (value)
          this.booleanProperty |= BuchZusatzBooleanProperties.IgnoreKz13b;
        else
          this.booleanProperty &= ~BuchZusatzBooleanProperties.IgnoreKz13b;
      }
    }

    public bool IgnoreOnDeleteDocumentsToPool
    {
      get { return (this.booleanProperty & BuchZusatzBooleanProperties.IgnoreOnDeleteDocumentsToPool) != 0; }
      set
      {
        if (value)
          this.booleanProperty |= BuchZusatzBooleanProperties.IgnoreOnDeleteDocumentsToPool;
        else
          this.booleanProperty &= ~BuchZusatzBooleanProperties.IgnoreOnDeleteDocumentsToPool;
      }
    }

    public bool IgnoreAbstimmkennzeichen
    {
      get { return (this.booleanProperty & BuchZusatzBooleanProperties.IgnoreAbstimmkennzeichen) != 0; }
      set
      {
        if (value)
          this.booleanProperty |= BuchZusatzBooleanProperties.IgnoreAbstimmkennzeichen;
        else
          this.booleanProperty &= ~BuchZusatzBooleanProperties.IgnoreAbstimmkennzeichen;
      }
    }


    /// <summary>
    /// Plain auto-properties such as this one are copied by reference in Assign, not cloned.
    /// </summary>
    public BuchungZusatzInfoSondermeldungOSS SondermeldungOSS { get; set; }

    /// <summary>Ob zur Buchung eine gespeicherte OSS-Sondermeldung bestehen kann: ihre letzte Meldung ist geladen und vorhanden oder nicht geladen (BuchungBilanzManager.LoadSondermeldungOSS).</summary>
    public bool HatSondermeldungOSS => !(_buchung is IBuchung buchung) || !buchung.SondermeldungOSSLoaded || buchung.SondermeldungOSS != null;


    /// <summary>
    /// Storniert eine UStVA Minderung bzw. ersetzt das reguläre Kennzeichen mit dem angegebenen
    /// Der Int32 muss grösser als 0 sein
    /// Der 1. Int32 vom Tupel gibt das Jahr der Meldung an
    /// Der 2. Int32 vom Tupel gibt den wieder zurückzunehmenden Betrag an (immer positiv!)
    /// </summary>
    public System.Tuple<int, UStVAMinderungKonten, long, int> IsUStVAMinderungStorno { get; set; }


    /// <summary>
    /// Assign copies this reference as well, so source and target point to the same booking.
    /// </summary>
    public BuchungBilanzBase IsSteuerabgrenzungFor { get; set; }


    public BuchungDontCheckOnSteuerberechnungTypes DontCheckOnSteuerberechnung { get; set; }


    [Serializable]
    [Flags]
    private enum BuchZusatzBooleanProperties : short
    {
      None = 0x0,
      /// <summary>
      /// Speziellen UStVAKorrektur bzw. Steuerverprobung ignorieren
      /// </summary>
      IgnoreUStVAKorrektur = 0x1,
      /// <summary>
      /// Speziellen Opos schlüsselung ignorieren
      /// </summary>
      IgnoreOpos = 0x2,
      /// <summary>
      /// Kz13b ignorieren, wird aus anderen Daten berechnet (Kennzeichen13bSettings)
      /// </summary>
      IgnoreKz13b = 0x4,
      /// <summary>
      /// OnDelete der Dokumnete ignorieren
      /// </summary>
      IgnoreOnDeleteDocumentsToPool = 0x8,
      /// <summary>
      /// Bei einer automatischen Abstimmkontoerstellung wird das hinterlegte Abstimmkonto
      /// bzw. der Abstimmkennschlüssel ignoriert
      /// Das AbLageplan Element (DST) des Bilanzpostens wird ausgewertet (wenn vorhanden) 
      /// bzw. oder versucht AbEintrag aus dem definierten Kontoplan zu lesen
      /// Der Benutzer wird aufgefordert, das automatisch generierte Buchungskonto zu bestätigen
      /// </summary>
      IgnoreAbstimmkennzeichen = 0x10,
      /// <summary>
      /// Bits 0x40 to 0x2000 do not hold data. They mark whether the matching nullable property has
      /// a value, so false or 0 stays distinct from "not set".
      /// </summary>
      IsOposAusgleichGenerated = 0x20,
      IsDefinedMaxSkontodatum = 0x40,
      IsDefinedMaxSkontobetrag = 0x80,
      IsDefinedMaxSkontoInProzent = 0x100,
      IsDefinedMahnsperre = 0x200,
      IsDefinedAbwBankverbindungId = 0x400,
      IsDefinedAbwSepaMandatid = 0x800,
      IsDefinedLastschriftart = 0x1000,
      IsDefinedZahlungsperre = 0x2000
    }


    #region DATEN


    private readonly Vallalia.Rechnungswesen.BuchungBilanzBase _buchung;


    public bool SaveIt
    {
      // Only Opos entries, documents or a changed OSS report make the info worth saving. Flags,
      // Skonto limits and blocks on their own do not count.
      get	{	return this._oposList.Count > 0 || this.Dokumente.Count > 0 || (this.SondermeldungOSS?.Changed ?? false);	}
    }

    #region additionalFields


    private readonly List<BuchungZusatzinfoOpos> _oposList;

    private BuchZusatzBooleanProperties booleanProperty;

    /// <summary>
    /// Reading this field directly skips its IsDefined bit and returns default values for unset
    /// properties.
    /// </summary>
    [Obsolete("Nicht direkt verwenden, über Eigenschaft gehen")]
    private System.DateTime maxSkontodatum;

    [Obsolete("Nicht direkt verwenden, über Eigenschaft gehen")]
    private decimal maxSkontobetrag;

    [Obsolete("Nicht direkt verwenden, über Eigenschaft gehen")]
    private decimal maxSkontoInProzent;

    [Obsolete("Nicht direkt verwenden, über Eigenschaft gehen")]
    private bool mahnsperre;
    [Obsolete("Nicht direkt verwenden, über Eigenschaft gehen")]
    private bool zahlungsperre;
    [Obsolete("Nicht direkt verwenden, über Eigenschaft gehen")]
    private long abwBankverbindungId;
    [Obsolete("Nicht direkt verwenden, über Eigenschaft gehen")]
    private long abwSepaMandatid;
    [Obsolete("Nicht direkt verwenden, über Eigenschaft gehen")]
    private LastschriftArten lastschriftart;

    private string selektionOpos;

    #endregion

    #region Dokumente


    public List<BuchungZusatzinfoDokument> Dokumente
    {
      get;
    }


    #endregion

    #region Kommentare

    public List<Vallalia.Rechnungswesen.GliederungKontoKommentar> Kommentare { get; }

    #endregion

    /// <summary>
    /// Holt die definierte Opos Informationen
    /// </summary>
    public IEnumerable<BuchungZusatzinfoOpos> OposList
    {
      // The getter exposes the list itself. Callers that cast it back to a list and modify it
      // bypass the OposList change notification.
      get	{	return this._oposList;	}
    }


    #endregion

    #region Properties

    #region generated Opos AusgleichBuchung

    public bool IsOposAusgleichGenerated
    {
      get { return (this.booleanProperty & BuchZusatzBooleanProperties.IsOposAusgleichGenerated) != 0; }
      set
      {
        if (value)
          this.booleanProperty |= BuchZusatzBooleanProperties.IsOposAusgleichGenerated;
        else
          this.booleanProperty &= ~BuchZusatzBooleanProperties.IsOposAusgleichGenerated;
      }
    }

    #endregion

    public int OposListCount
    {
      get	{	return this._oposList.Count;	}
    }


    public System.Nullable<System.DateTime> MaxSkontodatum
    {
      get { return this.GetFieldValue<DateTime>(BuchZusatzBooleanProperties.IsDefinedMaxSkontodatum, this.maxSkontodatum); }
      set { this.SetFieldValue<DateTime>(BuchZusatzBooleanProperties.IsDefinedMaxSkontodatum, ref this.maxSkontodatum, value); }
    }

    public System.Nullable<decimal> MaxSkontobetrag
    {
      get { return this.GetFieldValue<decimal>(BuchZusatzBooleanProperties.IsDefinedMaxSkontobetrag, this.maxSkontobetrag); }
      // The amount is rounded to 2 decimals away from zero before storing, for example 1.005
      // becomes 1.01 and -1.005 becomes -1.01. Null clears the IsDefined bit.
      set { this.SetFieldValue<decimal>(BuchZusatzBooleanProperties.IsDefinedMaxSkontobetrag, ref this.maxSkontobetrag, value.HasValue ? System.Math.Round(value.Value, 2, MidpointRounding.AwayFromZero) : default(System.Nullable<decimal>)); }
    }

    public System.Nullable<decimal> MaxSkontoInProzent
    {
      get { return this.GetFieldValue<decimal>(BuchZusatzBooleanProperties.IsDefinedMaxSkontoInProzent, this.maxSkontoInProzent); }
      set { this.SetFieldValue<decimal>(BuchZusatzBooleanProperties.IsDefinedMaxSkontoInProzent, ref this.maxSkontoInProzent, value); }
    }

    /// <summary>
    /// Diese Rechnung ist gesperrt, wird also nicht bei Mahnungsvorschlag berücksichtigt
    /// </summary>
    public System.Nullable<bool> Mahnsperre
    {
      get { return this.GetFieldValue<bool>(BuchZusatzBooleanProperties.IsDefinedMahnsperre, this.mahnsperre); }
      set { this.SetFieldValue<bool>(BuchZusatzBooleanProperties.IsDefinedMahnsperre, ref this.mahnsperre, value); }
    }

    /// <summary>
    /// Diese Rechnung ist gesperrt, wird also nicht bei Zahlungslauf berücksichtigt
    /// </summary>
    public System.Nullable<bool> Zahlungsperre
    {
      get { return this.GetFieldValue<bool>(BuchZusatzBooleanProperties.IsDefinedZahlungsperre, this.zahlungsperre); }
      set { this.SetFieldValue<bool>(BuchZusatzBooleanProperties.IsDefinedZahlungsperre, ref this.zahlungsperre, value); }
    }

    /// <summary>
    /// Abweichende Bankverbindung 
    /// UNDEFINIER ist nur bei SEPAART gültig und wird auf die SepaArt umgesetzt.
    /// </summary>
    public System.Nullable<long> AbwBankverbindungId
    {
      get { return this.GetFieldValue<long>(BuchZusatzBooleanProperties.IsDefinedAbwBankverbindungId, this.abwBankverbindungId); }
      set { this.SetFieldValue<long>(BuchZusatzBooleanProperties.IsDefinedAbwBankverbindungId, ref this.abwBankverbindungId, value); }
    }

    /// <summary>
    /// Abweichendes SepaMandat
    /// </summary>
    public System.Nullable<long> AbwSepaMandatid
    {
      get { return this.GetFieldValue<long>(BuchZusatzBooleanProperties.IsDefinedAbwSepaMandatid, this.abwSepaMandatid); }
      set { this.SetFieldValue<long>(BuchZusatzBooleanProperties.IsDefinedAbwSepaMandatid, ref this.abwSepaMandatid, value); }
    }

    /// <summary>
    /// Die gewünschte Lastschriftart für diesen Opos-Posten - verwendet nur SEPA (elektr. LS)
    /// </summary>
    public System.Nullable<LastschriftArten> Lastschriftart
    {
      get { return this.GetFieldValue<LastschriftArten>(BuchZusatzBooleanProperties.IsDefinedLastschriftart, this.lastschriftart); }
      set { this.SetFieldValue<LastschriftArten>(BuchZusatzBooleanProperties.IsDefinedLastschriftart, ref this.lastschriftart, value); }
    }


    /// <summary>
    /// Diese Eigenschaft beschreibt die Selektionskriterien für die Opos-Saldo-Ermittlung
    /// Es kann der System.Int32 Wert der OposSelektionsArt genommen werden
    /// </summary>
    public string SelektionOpos
    {
      get { return this.selektionOpos; }
      set { this.selektionOpos = value; }
    }

    #endregion


    #region MEMBER


    /// <summary>
    /// Gibt an, dass ggf. vorhandene Opos-Informationen verworfen werden sollen
    /// </summary>
    public void CleanupOposInformations()
    {
      // Each nullable property set to null clears its IsDefined bit. The raw field resets to its
      // default value.
      this.AbwBankverbindungId = null;
      this.AbwSepaMandatid = null;
      this.IgnoreOpos = false;
      this.Lastschriftart = null;
      this.Mahnsperre = null;
      this.Zahlungsperre = null;
      this.MaxSkontobetrag = null;
      this.MaxSkontoInProzent = null;
      this.MaxSkontodatum = null;
      this.SelektionOpos = null;
      // Clearing the list raises a PropertyChanged for OposList even when the list was already
      // empty.
      this.OposListClear();
    }

    /// <summary>
    /// Fügt eine Opos Information hinzu
    /// </summary>
    public void OposListAdd(BuchungZusatzinfoOpos bzo)
    {
      this._oposList.Add(bzo);
      // Every change to the Opos list is reported through the owning booking, so listeners there
      // see OposList changes.
      this._buchung.RaisePropertyChanged("OposList");
    }

    /// <summary>
    /// Fügt Opos Informationen hinzu
    /// </summary>
    public void OposListAddRange(IEnumerable<BuchungZusatzinfoOpos> infoFromOposList)
    {
      // AddRange throws when the sequence is null, before any change notification is raised.
      this._oposList.AddRange(infoFromOposList);
      this._buchung.RaisePropertyChanged("OposList");
    }

    /// <summary>
    /// Löscht die Opos Informationen
    /// </summary>
    public void OposListClear()
    {
      this._oposList.Clear();
      this._buchung.RaisePropertyChanged("OposList");
    }


    #endregion


    #region CONSTRUCTOR


    internal BuchungZusatzinfo(Vallalia.Rechnungswesen.BuchungBilanzBase buchung)
    {
      // The owning booking is required, because every Opos list change raises its PropertyChanged.
      if (buchung == null)
        throw new System.ArgumentNullException("buchung");

      this._buchung = buchung;

      this._oposList = new List<BuchungZusatzinfoOpos>();

      this.Dokumente = new List<BuchungZusatzinfoDokument>();
      this.Kommentare = new List<GliederungKontoKommentar>();
    }


    #endregion


    #region STATIC


    /// <exception cref="System.ArgumentNullException" />
    /// <exception cref="System.Runtime.Serialization.SerializationException" />
    public static void Assign(BuchungZusatzinfo infoFrom, BuchungZusatzinfo infoTo)
    {
      if (infoFrom == null)
        throw new System.ArgumentNullException("infoFrom");
      if (infoTo == null)
        throw new System.ArgumentNullException("infoTo");

      // The Tuple, OSS report, Opos entries, documents and comments are shared by reference. Only
      // the lists themselves are separate.
      infoTo.IsUStVAMinderungStorno = infoFrom.IsUStVAMinderungStorno;
      infoTo.IsSteuerabgrenzungFor = infoFrom.IsSteuerabgrenzungFor;
      infoTo.SondermeldungOSS = infoFrom.SondermeldungOSS;

      infoTo.AbwBankverbindungId = infoFrom.AbwBankverbindungId;
      infoTo.AbwSepaMandatid = infoFrom.AbwSepaMandatid;

      infoTo.IgnoreUStVAKorrektur = infoFrom.IgnoreUStVAKorrektur;
      infoTo.IgnoreOpos = infoFrom.IgnoreOpos;
      infoTo.IgnoreKz13b = infoFrom.IgnoreKz13b;
      // IgnoreOnDeleteDocumentsToPool and IsOposAusgleichGenerated are not copied, so the target
      // keeps its own values for these.
      infoTo.IgnoreAbstimmkennzeichen = infoFrom.IgnoreAbstimmkennzeichen;
      infoTo.DontCheckOnSteuerberechnung = infoFrom.DontCheckOnSteuerberechnung;

      infoTo.Lastschriftart = infoFrom.Lastschriftart;
      infoTo.SelektionOpos = infoFrom.SelektionOpos;

      infoTo.Mahnsperre = infoFrom.Mahnsperre;
      infoTo.Zahlungsperre = infoFrom.Zahlungsperre;
      infoTo.MaxSkontobetrag = infoFrom.MaxSkontobetrag;
      infoTo.MaxSkontodatum = infoFrom.MaxSkontodatum;
      infoTo.MaxSkontoInProzent = infoFrom.MaxSkontoInProzent;

      // Clearing and then adding the range raises two OposList notifications on the target's
      // booking.
      infoTo.OposListClear();
      infoTo.OposListAddRange(infoFrom.OposList);

      infoTo.Dokumente.Clear();
      infoTo.Dokumente.AddRange(infoFrom.Dokumente);

      infoTo.Kommentare.Clear();
      infoTo.Kommentare.AddRange(infoFrom.Kommentare);
    }

    #endregion

    /// <summary>
    /// Hilfsfunktion holte einen Wert wenn dieser gesetzt war
    /// </summary>
    private System.Nullable<T> GetFieldValue<T>(BuchZusatzBooleanProperties fieldFlag, T fieldValue) where T : struct
    {
      // An unset flag yields null no matter what value is left in the field.
      return (this.booleanProperty & fieldFlag) != 0 ? fieldValue : default(System.Nullable<T>);
    }

    /// <summary>
    /// Hilfsfunktion setzt einen Wert bzw. markiert diesen als nicht gesetzt
    /// </summary>
    private void SetFieldValue<T>(BuchZusatzBooleanProperties fieldFlag, ref T fieldValue, System.Nullable<T> value) where T : struct
    {
      if (value != null)
        this.booleanProperty |= fieldFlag;
      else
        this.booleanProperty &= ~fieldFlag;

      // On null the field is reset to default(T), so a later direct read sees 0, false or
      // DateTime.MinValue rather than the old value.
      fieldValue = value.GetValueOrDefault();
    }
  }
}
