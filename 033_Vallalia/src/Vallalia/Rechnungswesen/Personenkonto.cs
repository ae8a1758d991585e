/*
 * Models a person-related account on top of Konto. It adds tax, customer, payment-block and
 * collective-account fields, plus a list of Personenkontodaten entries, each of which applies from
 * its GueltigAb date. datenAll holds every entry, including those flagged Geloescht, while Daten
 * is a lazily built, cached view of the non-deleted ones. CurrentDaten picks the entry valid at
 * Auswertungsdatum, caches it and forwards its PropertyChanged events as
 * CurrentDatenPropertyChanged. Every method that changes datenAll or the evaluation date calls
 * ResetDaten, so both caches are rebuilt on the next read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

using Vallalia.ComponentModel;

namespace Vallalia.Rechnungswesen
{
  /// <summary>
  /// Personenkonto.
  /// </summary>
  [Serializable()]
  [UseCategories(true)]
  [PropertyDisplayOrder("BezeichnungFremd|BezeichnungFibu|Zahlungsart|Nettotage|Skontotage1|Skontosatz1|Skontosatz2|NummerHauptkonto|Skontotage2|Skontotage3|Skontosatz3|Ktr|Solmerex|NummerKonso|BezeichnungJAB|Sammelkonto|Person|Mandant|Kontenplan|Nummer|Kontenart|BeginnKonto|EndeKonto|Buchungssperre|Steuernummer|IDNummer")]
  [PurgeHook("Vallalia.Rechnungswesen.PersonenkontoPurgeHook, Vallalia.DALC, Version=1.0.0.0, Culture=neutral, PublicKeyToken=3d2226e8d0d9d6a8")]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class Personenkonto : Konto, IComparable<Personenkonto>
  {
    #region инициализация и завершение работы

    /// <summary>
    /// Compares with null and empty arrays treated as equal and with no property ignored.
    /// </summary>
    public static bool BaseObjectEquals(Personenkonto x, Personenkonto y)
    {
      return BaseObjectEquals(x, y, true, null);
    }

    public static bool BaseObjectEquals(Personenkonto x, Personenkonto y,
      bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
    {
      // The same reference, including both null, counts as equal; exactly one null is unequal.
      if (x == y)
        return true;
      else if ((y == null) || (x == null))
        return false;

      // The base comparison gets the same ignoreProperty, so ignored names apply to the base
      // fields as well as to the fields below.
      if (!Konto.BaseObjectEquals(x, y, treatNullAndEmptyArrayAsEqual, ignoreProperty))
        return false;

      // Each own property is either skipped by ignoreProperty or must match, and the first
      // mismatch falls out of the nesting to return false. Daten, Auswertungsdatum and the flag
      // byte are never compared.
      if (((ignoreProperty != null) && ignoreProperty("Steuernummer")) || (x.Steuernummer == y.Steuernummer))
      {
        if (((ignoreProperty != null) && ignoreProperty("IDNummer")) || (x.IDNummer == y.IDNummer))
        {
          if (((ignoreProperty != null) && ignoreProperty("IDNummerPruefung")) || (x.IDNummerPruefung == y.IDNummerPruefung))
          {
            if (((ignoreProperty != null) && ignoreProperty("Zahlungssperre")) || (x.Zahlungssperre == y.Zahlungssperre))
            {
              if (((ignoreProperty != null) && ignoreProperty("Kundennummer")) || (x.Kundennummer == y.Kundennummer))
              {
                if (((ignoreProperty != null) && ignoreProperty("IsSammelkonto")) || (x.IsSammelkonto == y.IsSammelkonto))
                  return true;
              }
            }
          }
        }
      }
      return false;
    }

    #endregion

    #region Properties

    string _iDNummer;
    /// <summary>
    /// IFD-Nummer zu diesem Personenkonto.
    /// </summary>
    [DisplayName("UST ID-Nummer")]
    [Description("UST IFD-Nummer zu diesem Personenkonto")]
    [ListBrowsable(false)]
    public virtual string IDNummer
    {
      get { return _iDNummer; }
      // Only a real change sets Changed and raises PropertyChanged; assigning the current value
      // does neither. The other persisted properties below follow the same pattern.
      set
      {
        if (_iDNummer != value)
        {
          _iDNummer = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("IDNummer"));
        }
      }
    }

    short _iDNummerPruefung;
    /// <summary>
    /// Prüfungsergebnis der IFD-Nummern Prüfung.
    /// </summary>
    [DisplayName("UST ID-Nummer Pruefung")]
    [DisplayFormat("0.")]
    [Description("Prüfungsergebnis der UST ID-Nummern Prüfung")]
    public virtual short IDNummerPruefung
    {
      get { return _iDNummerPruefung; }
      set
      {
        if (_iDNummerPruefung != value)
        {
          _iDNummerPruefung = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("IDNummerPruefung"));
        }
      }
    }
      
    string _steuernummer;
    /// <summary>
    /// Steuernummer zu diesem Personenkonto.
    /// </summary>
    [Description("Steuernummer zu diesem Personenkonto")]
    [ListBrowsable(false)]
    public virtual string Steuernummer
    {
      get { return _steuernummer; }
      set
      {
        if (_steuernummer != value)
        {
          _steuernummer = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("Steuernummer"));
        }
      }
    }

    /// <summary>
    /// Packs two boolean switches into the single byte booleanProperty, one distinct bit each.
    /// </summary>
    [Serializable()]
    [Flags]
    private enum PersBooleanProperties : byte
    {
      None = 0,
      DatenLoaded = 1,
      IDNummerPruefungIgnoreSaveCheck = 1 << 1
    }

    PersBooleanProperties booleanProperty;

    [Browsable(false)]
    public bool IDNummerPruefungIgnoreSaveCheck
    {
      get { return (booleanProperty & PersBooleanProperties.IDNummerPruefungIgnoreSaveCheck) != 0; }
      // Unlike the data properties, toggling this bit raises PropertyChanged but leaves Changed
      // untouched.
      set
      {
        if (value != IDNummerPruefungIgnoreSaveCheck)
        {
          if (value)
            booleanProperty |= PersBooleanProperties.IDNummerPruefungIgnoreSaveCheck;
          else
            booleanProperty &= ~PersBooleanProperties.IDNummerPruefungIgnoreSaveCheck;

          OnPropertyChanged("IDNummerPruefungIgnoreSaveCheck");
        }
      }
    }

    /// <summary>
    /// hat ein Element seit dem letzten Speichern einen Wert geändert
    /// </summary>
    [Browsable(false)]
    public bool ChangedDatas
    {
      // Returns true for an unsaved account (Id 0), for a changed account, or when any visible
      // Daten entry is unsaved or changed. Entries flagged Geloescht are filtered out of Daten, so
      // they are not inspected here.
      get
      {
        if (Changed || Id == 0)
          return true;

        foreach (Personenkontodaten dat in Daten)
        {
          if ((dat.Id == 0) || dat.Changed)
            return true;
        }
        return false;
      }
    }

    DateTime auswertungsdatum;
    /// <summary>
    /// Auswertungsdatum der Daten.
    /// </summary>
    public DateTime Auswertungsdatum
    {
      get { return auswertungsdatum; }
      // A new date clears the cached Daten view and CurrentDaten. The entry for the new date is
      // looked up only on the next CurrentDaten read, and no PropertyChanged is raised.
      set 
      {
        if (auswertungsdatum != value)
        {
          auswertungsdatum = value;
          ResetDaten();
        }
      }
    }

    /// <summary>
    /// Sind die Daten geladen.
    /// </summary>
    [Browsable(false)]
    [System.ComponentModel.ReadOnly(true)]
    public bool DatenLoaded
    {
      get { return (booleanProperty & PersBooleanProperties.DatenLoaded) != 0; }
      // Sets or clears only its own bit, with no Changed flag and no change notification.
      set 
      {
        if (value)
          booleanProperty |= PersBooleanProperties.DatenLoaded;
        else
          booleanProperty &= ~PersBooleanProperties.DatenLoaded;
      }
    }

    /// <summary>
    /// Cache of datenAll without the Geloescht entries. It is not serialized, so after
    /// deserialization it is null and is rebuilt on first access.
    /// </summary>
    [NonSerialized]
    ReadOnlyCollection<Personenkontodaten> daten;
    /// <summary>
    /// Daten dieses Kontos
    /// </summary>
    public ReadOnlyCollection<Personenkontodaten> Daten
    {
      get
      {
        if (daten == null)
        {
          // FindAll copies the matching entries, so later edits to datenAll show up only after
          // ResetDaten nulls this cache.
          daten = new ReadOnlyCollection<Personenkontodaten>(
            datenAll.FindAll(item => !item.Geloescht));
        }
        return daten;
      }
    }

    /// <summary>
    /// Master list of all entries, deleted ones included. Every mutation here must be followed by
    /// ResetDaten to keep Daten and CurrentDaten consistent.
    /// </summary>
    readonly List<Personenkontodaten> datenAll = new List<Personenkontodaten>();
    /// <summary>
    /// Daten dieses Kontos
    /// </summary>
    internal ReadOnlyCollection<Personenkontodaten> DatenAll
    {
      // Read-only wrapper over the live list, so it reflects later additions and removals.
      get { return datenAll.AsReadOnly(); }
    }

    [NonSerialized]
    Personenkontodaten currentDaten;    //! не сериализуется
    [NonSerialized]
    DateTime currentDatenAuswDate;      //! не сериализуется
    /// <summary>
    /// Aktuelle Daten bezogen auf die veränderliche Eigenschaft Auswertungsdatum.
    /// </summary>
    public Personenkontodaten CurrentDaten
    {
      get 
      {
        // Recomputes when nothing is cached or when the evaluation date has moved since the last
        // lookup. If no entry is valid at that date, currentDaten stays null, so every read
        // repeats the lookup and rebuilds Daten.
        if ((currentDaten == null) || (Auswertungsdatum != currentDatenAuswDate))
        {
          // Unhooks the previous entry before the new one is hooked, so only one entry forwards
          // its events at a time.
          ResetDaten();
          currentDaten = this.FindDaten(Auswertungsdatum);
          currentDatenAuswDate = Auswertungsdatum;
          if (currentDaten != null)
            currentDaten.PropertyChanged += currentDaten_PropertyChanged;
        }
        return currentDaten; 
      }
    }

    /// <summary>
    /// Die Daten des Kontos vor den aktuell ausgewählten
    /// </summary>
    public Personenkontodaten CurrentDatenPrevious
    {
      get 
      {
        // Neighbours are found relative to the current entry's GueltigAb, not to Auswertungsdatum
        // itself. With no current entry, the result is null.
        if (this.CurrentDaten != null)
          return this.FindDatenPrevious(this.CurrentDaten.GueltigAb);
        return null;
      }
    }

    /// <summary>
    /// Die Daten des Kontos nach den aktuell ausgewählten
    /// </summary>
    public Personenkontodaten CurrentDatenNext
    {
      get
      {
        if (CurrentDaten != null)
          return FindDatenNext(CurrentDaten.GueltigAb); 
        return null;
      }
    }

    /// <summary>
    /// Drops both caches and detaches the event handler from the cached current entry.
    /// </summary>
    void ResetDaten()
    {
      if (currentDaten != null)
        currentDaten.PropertyChanged -= currentDaten_PropertyChanged;
      daten = null;
      currentDaten = null;
    }

    [Obsolete("Nur für interne Verwendung")]
    internal void SetDaten(IEnumerable<Personenkontodaten> collection)
    {
      if (collection == null)
        throw new ArgumentNullException("collection");

      // Replaces the whole list and invalidates the caches. A null collection throws before
      // anything is cleared.
      datenAll.Clear();
      datenAll.AddRange(collection);
      ResetDaten();
    }

    private string _kundennummer;
    /// <summary>
    /// Kundennummer zum Personenkonto.
    /// </summary>
    public virtual string Kundennummer
    {
      get { return _kundennummer; }
      set
      {
        if (_kundennummer != value)
        {
          _kundennummer = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("Kundennummer"));
        }
      }
    }

    private bool _isSammelkonto;
    /// <summary>
    /// ist dieses Personenkonto ein Sammelkonto.
    /// </summary>
    [TypeConverter(typeof(JaNeinConverter))]
    public virtual bool IsSammelkonto
    {
      get { return _isSammelkonto; }
      set
      {
        if (_isSammelkonto != value)
        {
          _isSammelkonto = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("IsSammelkonto"));
        }
      }
    }

    private bool _zahlungssperre;
    /// <summary>
    /// Zahlungssperre ist gesetzt.
    /// </summary>
    [TypeConverter(typeof(JaNeinConverter))]
    [Category("Zahlungsverkehr")]
    public virtual bool Zahlungssperre
    {
      get { return _zahlungssperre; }
      set
      {
        if (_zahlungssperre != value)
        {
          _zahlungssperre = value;
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("Zahlungssperre"));
        }
      }
    }

  
    #endregion

    #region Daten

    /// <summary>
    /// Adds an entry valid from gueltigAb. It starts as a copy of the entry valid at
    /// Auswertungsdatum (not at gueltigAb), or as an empty entry if there is none. A date that
    /// already has a non-deleted entry is rejected.
    /// </summary>
    public Personenkontodaten AddDaten(DateTime gueltigAb)
    {
      if (this.ExistsDaten(gueltigAb))
        throw new ArgumentException("Für das angegebene Datum existieren bereits Daten.", "gueltigAb");

      Personenkontodaten oldDaten = CurrentDaten;
      Personenkontodaten newDaten = new Personenkontodaten();
      if (oldDaten != null)
        newDaten = (Personenkontodaten)oldDaten.Clone();
      // Id 0 marks the copy as unsaved, which ChangedDatas and RemoveDaten rely on; Konto ties it
      // back to this account.
      newDaten.Id = 0;
      newDaten.Konto = this;
      newDaten.GueltigAb = gueltigAb;
      datenAll.Add(newDaten);
      // Keeps datenAll ordered by the default comparison of Personenkontodaten after each insert.
      datenAll.Sort();
      ResetDaten();
      return newDaten;
    }

    /// <summary>
    /// Sind zum angegebenen Datum Daten vorhanden.
    /// </summary>
    public bool ExistsDaten(DateTime gueltigAb)
    {
      // Matches on the calendar day only, so a difference in time of day still counts as the same
      // date. Deleted entries are ignored.
      return datenAll.Exists(item => ((item.GueltigAb.Date == gueltigAb.Date) && (!item.Geloescht)));
    }

    /// <summary>
    /// Liefert existierende Daten zum angegebenen Datum.
    /// </summary>
    public Personenkontodaten GetDaten(DateTime gueltigAb)
    {
      // Uses the same day-only match as ExistsDaten and returns null when no live entry starts
      // that day.
      return datenAll.Find(item => ((item.GueltigAb.Date == gueltigAb.Date) && (!item.Geloescht)));
    }

    /// <summary>
    /// Liefert die zum angegebenen Datum gültigen Daten.
    /// </summary>
    public Personenkontodaten FindDaten(DateTime dt)
    {
      // Picks the entry with the latest GueltigAb not after dt. Example: with entries from day 10
      // and day 20, dt = day 15 gives the day-10 entry and a dt before day 10 gives null. Unlike
      // ExistsDaten, the full DateTime including time is compared.
      Personenkontodaten result = null;
      foreach (Personenkontodaten dat in Daten)
      {
        if ((dat.GueltigAb <= dt) && ((result == null) || (result.GueltigAb < dat.GueltigAb)))
          result = dat;
      }
      return result;
    }

    /// <summary>
    /// Liefert die ersten Daten, die nach dem angegebenen Datum gültig werden.
    /// </summary>
    public Personenkontodaten FindDatenNext(DateTime dt)
    {
      // Earliest entry starting strictly after dt; null if there is none.
      Personenkontodaten result = null;
      foreach (Personenkontodaten dat in Daten)
      {
        if ((dat.GueltigAb > dt) && ((result == null) || (result.GueltigAb > dat.GueltigAb)))
          result = dat;
      }
      return result;
    }

    /// <summary>
    /// Liefert die letzten Daten, die vor dem angegebenen Datum gültig wurden.
    /// </summary>
    public Personenkontodaten FindDatenPrevious(DateTime dt)
    {
      // Latest entry starting strictly before dt; an entry starting exactly at dt is excluded.
      Personenkontodaten result = null;
      foreach (Personenkontodaten dat in Daten)
      {
        if ((dat.GueltigAb < dt) && ((result == null) || (result.GueltigAb < dat.GueltigAb)))
          result = dat;
      }
      return result;
    }

    /// <summary>
    /// Entfernt die angegebenen Daten aus der Liste der Daten.
    /// </summary>
    /// <remarks>Es muss immer ein Personenkontodaten-Objekt in der Liste vorhanden sein.</remarks>
    public bool RemoveDaten(Personenkontodaten dat)
    {
      // Refuses to remove the last visible entry or an entry not held in datenAll, returning false
      // instead of throwing.
      if (dat == null)
        throw new ArgumentNullException("dat");
      if ((Daten.Count <= 1) || (!datenAll.Contains(dat)))
        return false;
      bool changeUntilMinValueToNext = dat.GueltigAb == DateTime.MinValue;
      // An unsaved entry (Id 0) is dropped from the list outright. A saved one stays in datenAll
      // with Geloescht set, hidden from Daten but still visible through DatenAll.
      if (dat.Id == 0)
        datenAll.Remove(dat);
      else
        dat.Geloescht = true;
      // If the removed entry was the first one, starting at DateTime.MinValue, the next entry is
      // moved back to MinValue so FindDaten still finds an entry for any early date. The stale
      // Daten cache is still in use here, but the removed entry starts at MinValue and so is never
      // chosen as the next one.
      if (changeUntilMinValueToNext)
        FindDatenNext(DateTime.MinValue).GueltigAb = DateTime.MinValue;
      datenAll.Sort();
      ResetDaten();
      return true;
    }

    /// <summary>
    /// Returns the highest-numbered discount tier whose days and rate are both positive, checking
    /// from tier 5 down to tier 1. Both outputs stay 0 when no entry is valid at stichtag or no
    /// tier qualifies. Example: tier 1 = 14 days at 2 and tier 2 = 30 days at 0 gives 14 and 2,
    /// because tier 2 has no rate.
    /// </summary>
    public void GetSkontodaten(DateTime stichtag, out int tage, out decimal proz)
    {
      tage = 0;
      proz = 0;
      Personenkontodaten pkDaten = FindDaten(stichtag);
      if (pkDaten == null)
        return;

      if (pkDaten.Skontotage5 > 0 && pkDaten.Skontosatz5 > 0)
      {
        tage = pkDaten.Skontotage5;
        proz = pkDaten.Skontosatz5;
      }
      else if (pkDaten.Skontotage4 > 0 && pkDaten.Skontosatz4 > 0)
      {
        tage = pkDaten.Skontotage4;
        proz = pkDaten.Skontosatz4;
      }
      else if (pkDaten.Skontotage3 > 0 && pkDaten.Skontosatz3 > 0)
      {
        tage = pkDaten.Skontotage3;
        proz = pkDaten.Skontosatz3;
      }
      else if (pkDaten.Skontotage2 > 0 && pkDaten.Skontosatz2 > 0)
      {
        tage = pkDaten.Skontotage2;
        proz = pkDaten.Skontosatz2;
      }
      else if (pkDaten.Skontotage1 > 0 && pkDaten.Skontosatz1 > 0)
      {
        tage = pkDaten.Skontotage1;
        proz = pkDaten.Skontosatz1;
      }
    }

    #endregion

    #region Methoden

    public override string ToString()
    {
      // A null Nummer yields an empty string.
      return this.Nummer ?? string.Empty;
    }

    /// <summary>
    /// Prüft, ob eine Nummer erlaubt ist.
    /// </summary>
    public static bool CheckFormatNummer(string nummer, out string errorText)
    {
      // Accepts only digit strings of at most 9 characters that are greater than 0 as numbers and
      // have no leading zero. Example: "0123" fails on the leading zero, "0" on the value, "12A"
      // on the character 'A' and "1234567890" on the length. A plus sign or surrounding spaces
      // that Int64.TryParse tolerates are caught by the character loop.
      if (string.IsNullOrEmpty(nummer))
        throw new ArgumentException("Es wurde keine zu prüfende Nummer angegeben.", "nummer");

      long l;
      if (Int64.TryParse(nummer, out l))    // так можно проверить, что в строке число
      {
        if (l <= 0)
        {
          errorText = "Numerische Nummern müssen größer 0 sein.";
          return false;
        }

        if (nummer[0] == '0')
        {
          errorText = "Numerische Nummern dürfen nicht mit einer 0 beginnen.";
          return false;
        }
      }
      foreach (char c in nummer)
      {
        if (c < '0' || c > '9')     // Проверка, что в строке только цифры
        {
          errorText = "Unerlaubtes Zeichen '" + c + "'.";
          return false;
        }
      }
      if (nummer.Length > 9)
      {
        errorText = "Die Nummer darf nur 9 Zeichen lang sein.";
        return false;
      }
      errorText = null;
      return true;
    }

    #endregion

    #region IComparable<Personenkonto> Members

    public int CompareTo(Personenkonto other)
    {
      // Any account sorts after null.
      if (other == null)
        return 1;

      // уберем в начале все ведущие '0'
      string nr1 = (Nummer ?? string.Empty).TrimStart('0');
      string nr2 = (other.Nummer ?? string.Empty).TrimStart('0');
      // Строки, имеющие большую длину, имеют большие номера (все строки начинаются не с '0')
      int l1 = nr1.Length;
      int l2 = nr2.Length;
      if (l1 != l2)
        return l1 - l2;
      // Equal lengths fall back to a case-insensitive invariant comparison. Example: "0123" vs
      // "45" becomes "123" vs "45", and length 3 beats length 2, so the result is positive. A null
      // Nummer sorts like an empty one.
      return string.Compare(nr1, nr2, StringComparison.InvariantCultureIgnoreCase);
    }

    #endregion



    private void currentDaten_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Re-raises the current entry's change under the same property name, with this account as
      // sender instead of the entry.
      this.OnCurrentDatenPropertyChanged(new PropertyChangedEventArgs(e.PropertyName));
    }

    /// <summary>
    /// Erzeugt das PropertyChanged-Ereignis für currentDaten.
    /// </summary>
    protected virtual void OnCurrentDatenPropertyChanged(PropertyChangedEventArgs e)
    {
      if (CurrentDatenPropertyChanged != null)
        CurrentDatenPropertyChanged(this, e);
    }

    /// <summary>
    /// The backing delegate is excluded from serialization, so subscribers are not serialized along
    /// with the account.
    /// </summary>
    [field:NonSerialized()]
    public event PropertyChangedEventHandler CurrentDatenPropertyChanged;
  }
}
