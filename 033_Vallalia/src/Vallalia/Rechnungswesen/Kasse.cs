/*
 * Holds the settings of one Kasse record as change-tracked properties: ten object references
 * (Mandant, Wirtschaftsjahr and eight Sachkonto accounts), yes/no flags, an interval enum and two
 * decimal shares. Every setter except those of the Loaded flags stores a new value only when it
 * differs from the old one, sets the inherited Changed flag and raises PropertyChanged. Each
 * reference is paired with a long Id field and a Loaded flag, and the reference setter and the Id
 * setter call each other, so that the Id follows the attached object and an Id that conflicts with
 * it detaches the object. The protected internal Set methods assign a reference and its Id without
 * marking the record changed. BaseObjectEquals compares two instances field by field, using Ids
 * for the references rather than object identity.
 */
namespace Vallalia.Rechnungswesen
{
  using Vallalia.Foundation;
  using Vallalia.Interfaces;
  using DrariRia;
  using System;
  using System.ComponentModel;
  using Vallalia.ComponentModel;
  using Vallalia.Framework.Data;
  using Vallalia.Framework.Utils;
  using System.Diagnostics.CodeAnalysis;
  using Vallalia.Utility;

  /// <summary>
  /// Kassenbuch
  /// </summary>
  [Serializable]
  public class Kasse : BaseObject
  {
    /// <summary>
    /// Backing fields for the three top-level references; each one is kept in step with its Id
    /// field below by the property setters and the Set methods.
    /// </summary>
    DrariRia.Mandant _mandant;
    Sachkonto _konto;
    DrariRia.Wirtschaftsjahr _wirtschaftsjahr;
    bool _mitKonten;
    bool _mitKostenstellen;
    bool _mitPersonenkonten;
    /// <summary>
    /// Backing fields for the further Sachkonto references used by the cash settings and the
    /// Kassenbericht; each has a matching Id and Loaded field further down.
    /// </summary>
    Sachkonto _kontoDurchlaufendePosten;
    bool _kontenAnlegen;
    bool _belegnummerNeu;
    /// <summary>
    /// The interval is an enum, so its setter compares values, not references.
    /// </summary>
    KassenZaehlprotokollIntervall _intervallZaehlprotokoll;
    bool _kassenbericht;
    Sachkonto _kassenberichtUmsaetze;
    Sachkonto _kassenberichtUmsaetze1;
    Sachkonto _kassenberichtBetriebsausgaben;
    Sachkonto _kassenberichtBarentnahmen;
    Sachkonto _kassenberichtBareinlagen;
    Sachkonto _kassenberichtRechnungen;
    /// <summary>
    /// The two shares are decimals and are compared with decimal ==, which goes by numeric value,
    /// so 5m and 5.00m count as equal and assigning one over the other changes nothing.
    /// </summary>
    decimal _kassenberichtUmsaetzteAnteil;
    decimal _kassenberichtUmsaetzeAnteil1;
    bool _eAManuell;
    bool _eXTFExport;
    /// <summary>
    /// Each reference has a Loaded flag and an Id field. The Id field keeps the key when no object
    /// is attached, and the Id getters give it back only in that case. Because the class is
    /// [Serializable], these fields are serialized along with the references.
    /// </summary>
    bool _mandantLoaded;
    long _mandantId;
    bool _kontoLoaded;
    long _kontoId;
    bool _wirtschaftsjahrLoaded;
    long _wirtschaftsjahrId;
    bool _kontoDurchlaufendePostenLoaded;
    long _kontoDurchlaufendePostenId;
    bool _kassenberichtUmsaetzeLoaded;
    long _kassenberichtUmsaetzeId;
    bool _kassenberichtUmsaetze1Loaded;
    long _kassenberichtUmsaetze1Id;
    bool _kassenberichtBetriebsausgabenLoaded;
    long _kassenberichtBetriebsausgabenId;
    bool _kassenberichtBarentnahmenLoaded;
    long _kassenberichtBarentnahmenId;
    bool _kassenberichtBareinlagenLoaded;
    long _kassenberichtBareinlagenId;
    bool _kassenberichtRechnungenLoaded;
    long _kassenberichtRechnungenId;


    /// <summary>
    /// Mandant
    /// </summary>
    [Vallalia.ComponentModel.Required(true)]
    [Vallalia.ComponentModel.OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
    [DefaultValue(null)]
    public virtual DrariRia.Mandant Mandant
    {
      // Returns only the attached object; when just an Id has been set, this stays null while
      // MandantId still reports the stored key.
      get
      {
        return this._mandant;
      }
      set
      {
        // Uses the != operator of DrariRia.Mandant, so assigning the same object again (or null
        // over null) does not mark the record changed or raise any event.
        if (this._mandant != value)
        {
          // The field must be assigned before MandantId is set: the Id setter checks _mandant
          // against the new Id, and with the new object already in place the Ids match and nothing
          // is detached. If the Id were set first, the old object with its different Id would be
          // cleared, and that would call back into this setter.
          this._mandant = value;
          this.Changed = true;
          // Null becomes Id 0. Setting the Id can raise its own MandantId change event before the
          // Mandant event below is raised.
          this.MandantId = (value == null) ? 0 : value.Id;
          this.OnPropertyChanged(new PropertyChangedEventArgs("Mandant"));

        }
      }
    }

    /// <summary>
    /// Kassenkonto
    /// </summary>
    [Vallalia.ComponentModel.Required(true)]
    [Vallalia.ComponentModel.OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
    [DefaultValue(null)]
    public virtual Sachkonto Konto
    {
      get
      {
        return this._konto;
      }
      // Same pattern as Mandant: the field is assigned first, then KontoId is updated from it (0
      // for null), then the Konto event is raised.
      set
      {
        if (this._konto != value)
        {
          this._konto = value;
          this.Changed = true;
          this.KontoId = (value == null) ? 0 : value.Id;
          this.OnPropertyChanged(new PropertyChangedEventArgs("Konto"));

        }
      }
    }

    /// <summary>
    /// Wirtschaftsjahr
    /// </summary>
    [Vallalia.ComponentModel.OnReferredDeletedAttribute(Vallalia.ComponentModel.DeleteReferrerAction.Cascade)]
    [DefaultValue(null)]
    public virtual DrariRia.Wirtschaftsjahr Wirtschaftsjahr
    {
      get
      {
        return this._wirtschaftsjahr;
      }
      // Same pattern as Mandant; unlike Mandant and Konto this reference has no Required
      // attribute, so a null value here carries Id 0 through WirtschaftsjahrId.
      set
      {
        if (this._wirtschaftsjahr != value)
        {
          this._wirtschaftsjahr = value;
          this.Changed = true;
          this.WirtschaftsjahrId = (value == null) ? 0 : value.Id;
          this.OnPropertyChanged(new PropertyChangedEventArgs("Wirtschaftsjahr"));

        }
      }
    }

    /// <summary>
    /// Konten?
    /// </summary>
    [TypeConverter(typeof(JaNeinConverter))]
    public virtual bool MitKonten
    {
      get
      {
        return this._mitKonten;
      }
      set
      {
        // Flag setters raise the change and set Changed only on a real flip, so writing the
        // current value again is a no-op.
        if (this._mitKonten != value)
        {
          this._mitKonten = value;
          this.Changed = true;

          this.OnPropertyChanged(new PropertyChangedEventArgs("MitKonten"));

        }
      }
    }

    /// <summary>
    /// Kostenstellen?
    /// </summary>
    [TypeConverter(typeof(JaNeinConverter))]
    public virtual bool MitKostenstellen
    {
      get
      {
        return this._mitKostenstellen;
      }
      set
      {
        if (this._mitKostenstellen != value)
        {
          this._mitKostenstellen = value;
          this.Changed = true;

          this.OnPropertyChanged(new PropertyChangedEventArgs("MitKostenstellen"));

        }
      }
    }

    /// <summary>
    /// Personenkonten?
    /// </summary>
    [TypeConverter(typeof(JaNeinConverter))]
    public virtual bool MitPersonenkonten
    {
      get
      {
        return this._mitPersonenkonten;
      }
      set
      {
        if (this._mitPersonenkonten != value)
        {
          this._mitPersonenkonten = value;
          this.Changed = true;

          this.OnPropertyChanged(new PropertyChangedEventArgs("MitPersonenkonten"));

        }
      }
    }

    /// <summary>
    /// Konto: Durchlaufende Posten
    /// </summary>
    [DefaultValue(null)]
    public virtual Sachkonto KontoDurchlaufendePosten
    {
      get
      {
        return this._kontoDurchlaufendePosten;
      }
      // Same reference pattern as Mandant: the field is assigned before KontoDurchlaufendePostenId
      // so the Id setter sees matching Ids and keeps the new object.
      set
      {
        if (this._kontoDurchlaufendePosten != value)
        {
          this._kontoDurchlaufendePosten = value;
          this.Changed = true;
          this.KontoDurchlaufendePostenId = (value == null) ? 0 : value.Id;
          this.OnPropertyChanged(new PropertyChangedEventArgs("KontoDurchlaufendePosten"));

        }
      }
    }

    /// <summary>
    /// Nicht existierende Konten automatisch anlegen?
    /// </summary>
    [TypeConverter(typeof(JaNeinConverter))]
    public virtual bool KontenAnlegen
    {
      get
      {
        return this._kontenAnlegen;
      }
      set
      {
        if (this._kontenAnlegen != value)
        {
          this._kontenAnlegen = value;
          this.Changed = true;

          this.OnPropertyChanged(new PropertyChangedEventArgs("KontenAnlegen"));

        }
      }
    }

    /// <summary>
    /// Belegnummer pro Tag neu zählen?
    /// </summary>
    [TypeConverter(typeof(JaNeinConverter))]
    public virtual bool BelegnummerNeu
    {
      get
      {
        return this._belegnummerNeu;
      }
      set
      {
        if (this._belegnummerNeu != value)
        {
          this._belegnummerNeu = value;
          this.Changed = true;

          this.OnPropertyChanged(new PropertyChangedEventArgs("BelegnummerNeu"));

        }
      }
    }

    /// <summary>
    /// Intervall für Zählprotokoll
    /// </summary>
    public virtual KassenZaehlprotokollIntervall IntervallZaehlprotokoll
    {
      get
      {
        return this._intervallZaehlprotokoll;
      }
      set
      {
        // Enum guard: only a different interval member marks the record changed.
        if (this._intervallZaehlprotokoll != value)
        {
          this._intervallZaehlprotokoll = value;
          this.Changed = true;

          this.OnPropertyChanged(new PropertyChangedEventArgs("IntervallZaehlprotokoll"));

        }
      }
    }

    /// <summary>
    /// Kassenbericht?
    /// </summary>
    [TypeConverter(typeof(JaNeinConverter))]
    public virtual bool Kassenbericht
    {
      get
      {
        return this._kassenbericht;
      }
      set
      {
        if (this._kassenbericht != value)
        {
          this._kassenbericht = value;
          this.Changed = true;

          this.OnPropertyChanged(new PropertyChangedEventArgs("Kassenbericht"));

        }
      }
    }

    /// <summary>
    /// Sachkonto: Sonstiger Umsatz
    /// </summary>
    [DefaultValue(null)]
    public virtual Sachkonto KassenberichtUmsaetze
    {
      get
      {
        return this._kassenberichtUmsaetze;
      }
      // Assigns the object, then mirrors its Id into KassenberichtUmsaetzeId (0 for null); the
      // order keeps the Id setter from detaching the object just assigned.
      set
      {
        if (this._kassenberichtUmsaetze != value)
        {
          this._kassenberichtUmsaetze = value;
          this.Changed = true;
          this.KassenberichtUmsaetzeId = (value == null) ? 0 : value.Id;
          this.OnPropertyChanged(new PropertyChangedEventArgs("KassenberichtUmsaetze"));

        }
      }
    }

    /// <summary>
    /// Sachkonto: Privatentnahme / Abhebung
    /// </summary>
    [DefaultValue(null)]
    public virtual Sachkonto KassenberichtUmsaetze1
    {
      get
      {
        return this._kassenberichtUmsaetze1;
      }
      // Same reference-then-Id order as KassenberichtUmsaetze, for the second Umsaetze account.
      set
      {
        if (this._kassenberichtUmsaetze1 != value)
        {
          this._kassenberichtUmsaetze1 = value;
          this.Changed = true;
          this.KassenberichtUmsaetze1Id = (value == null) ? 0 : value.Id;
          this.OnPropertyChanged(new PropertyChangedEventArgs("KassenberichtUmsaetze1"));

        }
      }
    }

    /// <summary>
    /// Sachkonto: Betriebsausgaben
    /// </summary>
    [DefaultValue(null)]
    public virtual Sachkonto KassenberichtBetriebsausgaben
    {
      get
      {
        return this._kassenberichtBetriebsausgaben;
      }
      // Same reference-then-Id order, for the Betriebsausgaben account.
      set
      {
        if (this._kassenberichtBetriebsausgaben != value)
        {
          this._kassenberichtBetriebsausgaben = value;
          this.Changed = true;
          this.KassenberichtBetriebsausgabenId = (value == null) ? 0 : value.Id;
          this.OnPropertyChanged(new PropertyChangedEventArgs("KassenberichtBetriebsausgaben"));

        }
      }
    }

    /// <summary>
    /// Sachkonto: Privateinlagen
    /// </summary>
    [DefaultValue(null)]
    public virtual Sachkonto KassenberichtBarentnahmen
    {
      get
      {
        return this._kassenberichtBarentnahmen;
      }
      // Same reference-then-Id order; the property name and its summary text differ, and the Id
      // property pairs with the name KassenberichtBarentnahmen.
      set
      {
        if (this._kassenberichtBarentnahmen != value)
        {
          this._kassenberichtBarentnahmen = value;
          this.Changed = true;
          this.KassenberichtBarentnahmenId = (value == null) ? 0 : value.Id;
          this.OnPropertyChanged(new PropertyChangedEventArgs("KassenberichtBarentnahmen"));

        }
      }
    }

    /// <summary>
    /// Sachkonto: Kreditaufnahme, Kapitalwerte
    /// </summary>
    [DefaultValue(null)]
    public virtual Sachkonto KassenberichtBareinlagen
    {
      get
      {
        return this._kassenberichtBareinlagen;
      }
      // Same reference-then-Id order, for the Bareinlagen account.
      set
      {
        if (this._kassenberichtBareinlagen != value)
        {
          this._kassenberichtBareinlagen = value;
          this.Changed = true;
          this.KassenberichtBareinlagenId = (value == null) ? 0 : value.Id;
          this.OnPropertyChanged(new PropertyChangedEventArgs("KassenberichtBareinlagen"));

        }
      }
    }

    /// <summary>
    /// Sachkonto: Kosten der Kreditaufnahme, Kredittilgungen
    /// </summary>
    [DefaultValue(null)]
    public virtual Sachkonto KassenberichtRechnungen
    {
      get
      {
        return this._kassenberichtRechnungen;
      }
      // Same reference-then-Id order, for the Rechnungen account.
      set
      {
        if (this._kassenberichtRechnungen != value)
        {
          this._kassenberichtRechnungen = value;
          this.Changed = true;
          this.KassenberichtRechnungenId = (value == null) ? 0 : value.Id;
          this.OnPropertyChanged(new PropertyChangedEventArgs("KassenberichtRechnungen"));

        }
      }
    }

    /// <summary>
    /// Anteil der Umsätze
    /// </summary>
    [Vallalia.ComponentModel.DisplayFormat("0.")]
    public virtual decimal KassenberichtUmsaetzteAnteil
    {
      get
      {
        return this._kassenberichtUmsaetzteAnteil;
      }
      set
      {
        // Decimal comparison by value: assigning 10.0m when 10m is stored is not treated as a
        // change.
        if (this._kassenberichtUmsaetzteAnteil != value)
        {
          this._kassenberichtUmsaetzteAnteil = value;
          this.Changed = true;

          this.OnPropertyChanged(new PropertyChangedEventArgs("KassenberichtUmsaetzteAnteil"));

        }
      }
    }

    /// <summary>
    /// Anteil der Umsätze (2)
    /// </summary>
    [Vallalia.ComponentModel.DisplayFormat("0.")]
    public virtual decimal KassenberichtUmsaetzeAnteil1
    {
      get
      {
        return this._kassenberichtUmsaetzeAnteil1;
      }
      set
      {
        // Same value guard as the first share; the two shares are stored separately, and this
        // setter does not check them against each other.
        if (this._kassenberichtUmsaetzeAnteil1 != value)
        {
          this._kassenberichtUmsaetzeAnteil1 = value;
          this.Changed = true;

          this.OnPropertyChanged(new PropertyChangedEventArgs("KassenberichtUmsaetzeAnteil1"));

        }
      }
    }

    /// <summary>
    /// E/A manuell?
    /// </summary>
    [TypeConverter(typeof(JaNeinConverter))]
    public virtual bool EAManuell
    {
      get
      {
        return this._eAManuell;
      }
      set
      {
        // Flag guard as for the other yes/no settings.
        if (this._eAManuell != value)
        {
          this._eAManuell = value;
          this.Changed = true;

          this.OnPropertyChanged(new PropertyChangedEventArgs("EAManuell"));

        }
      }
    }

    /// <summary>
    /// EXTF-Export?
    /// </summary>
    [TypeConverter(typeof(JaNeinConverter))]
    public virtual bool EXTFExport
    {
      get
      {
        return this._eXTFExport;
      }
      set
      {
        // Flag guard as for the other yes/no settings.
        if (this._eXTFExport != value)
        {
          this._eXTFExport = value;
          this.Changed = true;

          this.OnPropertyChanged(new PropertyChangedEventArgs("EXTFExport"));

        }
      }
    }

    /// <summary>
    /// Mandant Loaded
    /// </summary>
    [Browsable(false)]
    public bool MandantLoaded
    {
      get
      {
        return this._mandantLoaded;
      }
      // Plain storage with no Changed flag and no event. Apart from this setter, only the
      // MandantId setter writes the field, and it always writes false when it detaches the object.
      set
      {
        _mandantLoaded = value;
      }
    }

    /// <summary>
    /// Mandant Id
    /// </summary>
    public virtual long MandantId
    {
      get
      {
        // An attached object wins over the stored key. Example: _mandantId is 4 and Mandant is an
        // object with Id 9, so the getter returns 9. Without an object it returns the stored 4, or
        // 0 when nothing was ever set.
        return Mandant == null ? _mandantId : Mandant.Id;
      }
      set
      {
        // The guard compares against the stored field, not the getter, so it looks at the last key
        // written rather than at the attached object's Id.
        if (_mandantId == value)
        {
          return;
        }
        // The new key is stored and announced, and the record marked changed, before any conflict
        // with the attached object is checked.
        _mandantId = value;
        OnPropertyChanged("MandantId");
        Changed = true;

        // An attached object whose Id differs from the new key no longer matches, so it is
        // dropped. When the Mandant setter itself calls here, the Ids match and this branch is
        // skipped.
        if (_mandant != null
          && _mandant.Id != value)
        {
          // Clearing through the property re-enters this setter with 0 through the Mandant setter.
          // Trace with object Id 5 and new key 9: _mandantId becomes 9, then Mandant = null sets
          // _mandantId to 0 and raises MandantId and Mandant.
          this.Mandant = null;
          // Marks the reference as not loaded, since only the key remains.
          _mandantLoaded = false;
          // Restores the requested key that the nested call just overwrote with 0; without this
          // line the example would end with MandantId 0 instead of 9.
          _mandantId = value;

          // Raised again because the last event from the nested call reported 0. In the example
          // MandantId is announced three times: 9, 0, then 9.
          OnPropertyChanged("MandantId");
        }
      }
    }

    /// <summary>
    /// SetMandant
    /// </summary>
    protected internal void SetMandant(DrariRia.Mandant value, bool raisePropertyChanged)
    {
      // Unlike the Mandant setter, this has no equality check, does not set Changed, does not
      // touch MandantLoaded and never raises MandantId. It writes the object and its key directly,
      // so the two agree without going through the Id setter's detach logic.
      _mandant = value;

      // Null maps to key 0, as in the Mandant setter.
      if (value == null)
      {
        _mandantId = 0;
      }
      else
      {
        _mandantId = value.Id;
      }

      // Only the Mandant event is optional; callers pass false to update the reference without any
      // notification.
      if (raisePropertyChanged)
      {
        OnPropertyChanged("Mandant");
      }
    }

    /// <summary>
    /// Konto Loaded
    /// </summary>
    [Browsable(false)]
    public bool KontoLoaded
    {
      // Plain storage; only this setter and the KontoId setter write the flag, the latter always
      // to false.
      get
      {
        return this._kontoLoaded;
      }
      set
      {
        _kontoLoaded = value;
      }
    }

    /// <summary>
    /// Konto Id
    /// </summary>
    public virtual long KontoId
    {
      get
      {
        // The attached Konto's Id takes precedence over the stored key, as for MandantId.
        return Konto == null ? _kontoId : Konto.Id;
      }
      set
      {
        // The guard compares against the stored key, not the getter.
        if (_kontoId == value)
        {
          return;
        }
        _kontoId = value;
        OnPropertyChanged("KontoId");
        Changed = true;

        // A conflicting attached Konto is dropped. The nested Konto = null sets _kontoId to 0 and
        // raises KontoId and Konto before control returns here.
        if (_konto != null
          && _konto.Id != value)
        {
          this.Konto = null;
          _kontoLoaded = false;
          // Puts back the requested key that the nested null assignment replaced with 0, then
          // announces it again.
          _kontoId = value;

          OnPropertyChanged("KontoId");
        }
      }
    }

    /// <summary>
    /// SetKonto
    /// </summary>
    protected internal void SetKonto(Sachkonto value, bool raisePropertyChanged)
    {
      // Direct assignment of object and key, without Changed, without the equality check and
      // without touching KontoLoaded.
      _konto = value;

      if (value == null)
      {
        _kontoId = 0;
      }
      else
      {
        _kontoId = value.Id;
      }

      if (raisePropertyChanged)
      {
        OnPropertyChanged("Konto");
      }
    }

    /// <summary>
    /// Wirtschaftsjahr Loaded
    /// </summary>
    [Browsable(false)]
    public bool WirtschaftsjahrLoaded
    {
      // Plain storage; only this setter and the WirtschaftsjahrId setter write the flag, the
      // latter to false.
      get
      {
        return this._wirtschaftsjahrLoaded;
      }
      set
      {
        _wirtschaftsjahrLoaded = value;
      }
    }

    /// <summary>
    /// Wirtschaftsjahr Id
    /// </summary>
    public virtual long WirtschaftsjahrId
    {
      get
      {
        // The attached object's Id takes precedence; when no Wirtschaftsjahr is attached, the
        // stored key (0 by default) is returned.
        return Wirtschaftsjahr == null ? _wirtschaftsjahrId : Wirtschaftsjahr.Id;
      }
      set
      {
        // The guard compares against the stored key, not the getter.
        if (_wirtschaftsjahrId == value)
        {
          return;
        }
        _wirtschaftsjahrId = value;
        OnPropertyChanged("WirtschaftsjahrId");
        Changed = true;

        // A conflicting object is dropped through the property, which re-enters this setter with
        // 0.
        if (_wirtschaftsjahr != null
          && _wirtschaftsjahr.Id != value)
        {
          this.Wirtschaftsjahr = null;
          _wirtschaftsjahrLoaded = false;
          // Restores the requested key overwritten with 0 by the nested call, then announces it
          // once more.
          _wirtschaftsjahrId = value;

          OnPropertyChanged("WirtschaftsjahrId");
        }
      }
    }

    /// <summary>
    /// SetWirtschaftsjahr
    /// </summary>
    protected internal void SetWirtschaftsjahr(DrariRia.Wirtschaftsjahr value, bool raisePropertyChanged)
    {
      // Writes object and key directly, without Changed and without the Id event; passing null
      // leaves key 0.
      _wirtschaftsjahr = value;

      if (value == null)
      {
        _wirtschaftsjahrId = 0;
      }
      else
      {
        _wirtschaftsjahrId = value.Id;
      }

      if (raisePropertyChanged)
      {
        OnPropertyChanged("Wirtschaftsjahr");
      }
    }

    /// <summary>
    /// Konto: Durchlaufende Posten Loaded
    /// </summary>
    [Browsable(false)]
    public bool KontoDurchlaufendePostenLoaded
    {
      // Plain storage, written to false by the KontoDurchlaufendePostenId setter when it detaches
      // the object.
      get
      {
        return this._kontoDurchlaufendePostenLoaded;
      }
      set
      {
        _kontoDurchlaufendePostenLoaded = value;
      }
    }

    /// <summary>
    /// Konto: Durchlaufende Posten Id
    /// </summary>
    public virtual long KontoDurchlaufendePostenId
    {
      get
      {
        // The attached account's Id takes precedence over the stored key.
        return KontoDurchlaufendePosten == null ? _kontoDurchlaufendePostenId : KontoDurchlaufendePosten.Id;
      }
      set
      {
        // The guard compares against the stored key, not the getter.
        if (_kontoDurchlaufendePostenId == value)
        {
          return;
        }
        _kontoDurchlaufendePostenId = value;
        OnPropertyChanged("KontoDurchlaufendePostenId");
        Changed = true;

        // Detaches an account whose Id no longer matches; the nested null assignment zeroes the
        // key, so it is written back afterwards.
        if (_kontoDurchlaufendePosten != null
          && _kontoDurchlaufendePosten.Id != value)
        {
          this.KontoDurchlaufendePosten = null;
          _kontoDurchlaufendePostenLoaded = false;
          // Puts back the requested key after the nested call set it to 0.
          _kontoDurchlaufendePostenId = value;

          OnPropertyChanged("KontoDurchlaufendePostenId");
        }
      }
    }

    /// <summary>
    /// SetKontoDurchlaufendePosten
    /// </summary>
    protected internal void SetKontoDurchlaufendePosten(Sachkonto value, bool raisePropertyChanged)
    {
      // Direct assignment without Changed or the equality check, as for the other Set methods.
      _kontoDurchlaufendePosten = value;

      if (value == null)
      {
        _kontoDurchlaufendePostenId = 0;
      }
      else
      {
        _kontoDurchlaufendePostenId = value.Id;
      }

      if (raisePropertyChanged)
      {
        OnPropertyChanged("KontoDurchlaufendePosten");
      }
    }

    /// <summary>
    /// Sachkonto: Sonstiger Umsatz Loaded
    /// </summary>
    [Browsable(false)]
    public bool KassenberichtUmsaetzeLoaded
    {
      // Plain storage, written to false by the KassenberichtUmsaetzeId setter on detach.
      get
      {
        return this._kassenberichtUmsaetzeLoaded;
      }
      set
      {
        _kassenberichtUmsaetzeLoaded = value;
      }
    }

    /// <summary>
    /// Sachkonto: Sonstiger Umsatz Id
    /// </summary>
    public virtual long KassenberichtUmsaetzeId
    {
      get
      {
        // The attached account's Id takes precedence over the stored key.
        return KassenberichtUmsaetze == null ? _kassenberichtUmsaetzeId : KassenberichtUmsaetze.Id;
      }
      set
      {
        // The guard compares against the stored key, not the getter.
        if (_kassenberichtUmsaetzeId == value)
        {
          return;
        }
        _kassenberichtUmsaetzeId = value;
        OnPropertyChanged("KassenberichtUmsaetzeId");
        Changed = true;

        // Same detach-and-restore sequence as MandantId: clear the object (which zeroes the key),
        // mark it not loaded, write the key back, announce again.
        if (_kassenberichtUmsaetze != null
          && _kassenberichtUmsaetze.Id != value)
        {
          this.KassenberichtUmsaetze = null;
          _kassenberichtUmsaetzeLoaded = false;
          _kassenberichtUmsaetzeId = value;

          OnPropertyChanged("KassenberichtUmsaetzeId");
        }
      }
    }

    /// <summary>
    /// SetKassenberichtUmsaetze
    /// </summary>
    protected internal void SetKassenberichtUmsaetze(Sachkonto value, bool raisePropertyChanged)
    {
      // Direct assignment without Changed or the equality check.
      _kassenberichtUmsaetze = value;

      if (value == null)
      {
        _kassenberichtUmsaetzeId = 0;
      }
      else
      {
        _kassenberichtUmsaetzeId = value.Id;
      }

      if (raisePropertyChanged)
      {
        OnPropertyChanged("KassenberichtUmsaetze");
      }
    }

    /// <summary>
    /// Sachkonto: Privatentnahme / Abhebung Loaded
    /// </summary>
    [Browsable(false)]
    public bool KassenberichtUmsaetze1Loaded
    {
      // Plain storage, written to false by the KassenberichtUmsaetze1Id setter on detach.
      get
      {
        return this._kassenberichtUmsaetze1Loaded;
      }
      set
      {
        _kassenberichtUmsaetze1Loaded = value;
      }
    }

    /// <summary>
    /// Sachkonto: Privatentnahme / Abhebung Id
    /// </summary>
    public virtual long KassenberichtUmsaetze1Id
    {
      get
      {
        // The attached account's Id takes precedence over the stored key.
        return KassenberichtUmsaetze1 == null ? _kassenberichtUmsaetze1Id : KassenberichtUmsaetze1.Id;
      }
      set
      {
        // The guard compares against the stored key, not the getter.
        if (_kassenberichtUmsaetze1Id == value)
        {
          return;
        }
        _kassenberichtUmsaetze1Id = value;
        OnPropertyChanged("KassenberichtUmsaetze1Id");
        Changed = true;

        // Same detach-and-restore sequence as MandantId for the second Umsaetze account.
        if (_kassenberichtUmsaetze1 != null
          && _kassenberichtUmsaetze1.Id != value)
        {
          this.KassenberichtUmsaetze1 = null;
          _kassenberichtUmsaetze1Loaded = false;
          _kassenberichtUmsaetze1Id = value;

          OnPropertyChanged("KassenberichtUmsaetze1Id");
        }
      }
    }

    /// <summary>
    /// SetKassenberichtUmsaetze1
    /// </summary>
    protected internal void SetKassenberichtUmsaetze1(Sachkonto value, bool raisePropertyChanged)
    {
      // Direct assignment without Changed or the equality check.
      _kassenberichtUmsaetze1 = value;

      if (value == null)
      {
        _kassenberichtUmsaetze1Id = 0;
      }
      else
      {
        _kassenberichtUmsaetze1Id = value.Id;
      }

      if (raisePropertyChanged)
      {
        OnPropertyChanged("KassenberichtUmsaetze1");
      }
    }

    /// <summary>
    /// Sachkonto: Betriebsausgaben Loaded
    /// </summary>
    [Browsable(false)]
    public bool KassenberichtBetriebsausgabenLoaded
    {
      // Plain storage, written to false by the KassenberichtBetriebsausgabenId setter on detach.
      get
      {
        return this._kassenberichtBetriebsausgabenLoaded;
      }
      set
      {
        _kassenberichtBetriebsausgabenLoaded = value;
      }
    }

    /// <summary>
    /// Sachkonto: Betriebsausgaben Id
    /// </summary>
    public virtual long KassenberichtBetriebsausgabenId
    {
      get
      {
        // The attached account's Id takes precedence over the stored key.
        return KassenberichtBetriebsausgaben == null ? _kassenberichtBetriebsausgabenId : KassenberichtBetriebsausgaben.Id;
      }
      set
      {
        // The guard compares against the stored key, not the getter.
        if (_kassenberichtBetriebsausgabenId == value)
        {
          return;
        }
        _kassenberichtBetriebsausgabenId = value;
        OnPropertyChanged("KassenberichtBetriebsausgabenId");
        Changed = true;

        // Same detach-and-restore sequence as MandantId for the Betriebsausgaben account.
        if (_kassenberichtBetriebsausgaben != null
          && _kassenberichtBetriebsausgaben.Id != value)
        {
          this.KassenberichtBetriebsausgaben = null;
          _kassenberichtBetriebsausgabenLoaded = false;
          _kassenberichtBetriebsausgabenId = value;

          OnPropertyChanged("KassenberichtBetriebsausgabenId");
        }
      }
    }

    /// <summary>
    /// SetKassenberichtBetriebsausgaben
    /// </summary>
    protected internal void SetKassenberichtBetriebsausgaben(Sachkonto value, bool raisePropertyChanged)
    {
      // Direct assignment without Changed or the equality check.
      _kassenberichtBetriebsausgaben = value;

      if (value == null)
      {
        _kassenberichtBetriebsausgabenId = 0;
      }
      else
      {
        _kassenberichtBetriebsausgabenId = value.Id;
      }

      if (raisePropertyChanged)
      {
        OnPropertyChanged("KassenberichtBetriebsausgaben");
      }
    }

    /// <summary>
    /// Sachkonto: Privateinlagen Loaded
    /// </summary>
    [Browsable(false)]
    public bool KassenberichtBarentnahmenLoaded
    {
      // Plain storage, written to false by the KassenberichtBarentnahmenId setter on detach.
      get
      {
        return this._kassenberichtBarentnahmenLoaded;
      }
      set
      {
        _kassenberichtBarentnahmenLoaded = value;
      }
    }

    /// <summary>
    /// Sachkonto: Privateinlagen Id
    /// </summary>
    public virtual long KassenberichtBarentnahmenId
    {
      get
      {
        // The attached account's Id takes precedence over the stored key.
        return KassenberichtBarentnahmen == null ? _kassenberichtBarentnahmenId : KassenberichtBarentnahmen.Id;
      }
      set
      {
        // The guard compares against the stored key, not the getter.
        if (_kassenberichtBarentnahmenId == value)
        {
          return;
        }
        _kassenberichtBarentnahmenId = value;
        OnPropertyChanged("KassenberichtBarentnahmenId");
        Changed = true;

        // Same detach-and-restore sequence as MandantId for the Barentnahmen account.
        if (_kassenberichtBarentnahmen != null
          && _kassenberichtBarentnahmen.Id != value)
        {
          this.KassenberichtBarentnahmen = null;
          _kassenberichtBarentnahmenLoaded = false;
          _kassenberichtBarentnahmenId = value;

          OnPropertyChanged("KassenberichtBarentnahmenId");
        }
      }
    }

    /// <summary>
    /// SetKassenberichtBarentnahmen
    /// </summary>
    protected internal void SetKassenberichtBarentnahmen(Sachkonto value, bool raisePropertyChanged)
    {
      // Direct assignment without Changed or the equality check.
      _kassenberichtBarentnahmen = value;

      if (value == null)
      {
        _kassenberichtBarentnahmenId = 0;
      }
      else
      {
        _kassenberichtBarentnahmenId = value.Id;
      }

      if (raisePropertyChanged)
      {
        OnPropertyChanged("KassenberichtBarentnahmen");
      }
    }

    /// <summary>
    /// Sachkonto: Kreditaufnahme, Kapitalwerte Loaded
    /// </summary>
    [Browsable(false)]
    public bool KassenberichtBareinlagenLoaded
    {
      // Plain storage, written to false by the KassenberichtBareinlagenId setter on detach.
      get
      {
        return this._kassenberichtBareinlagenLoaded;
      }
      set
      {
        _kassenberichtBareinlagenLoaded = value;
      }
    }

    /// <summary>
    /// Sachkonto: Kreditaufnahme, Kapitalwerte Id
    /// </summary>
    public virtual long KassenberichtBareinlagenId
    {
      get
      {
        // The attached account's Id takes precedence over the stored key.
        return KassenberichtBareinlagen == null ? _kassenberichtBareinlagenId : KassenberichtBareinlagen.Id;
      }
      set
      {
        // The guard compares against the stored key, not the getter.
        if (_kassenberichtBareinlagenId == value)
        {
          return;
        }
        _kassenberichtBareinlagenId = value;
        OnPropertyChanged("KassenberichtBareinlagenId");
        Changed = true;

        // Same detach-and-restore sequence as MandantId for the Bareinlagen account.
        if (_kassenberichtBareinlagen != null
          && _kassenberichtBareinlagen.Id != value)
        {
          this.KassenberichtBareinlagen = null;
          _kassenberichtBareinlagenLoaded = false;
          _kassenberichtBareinlagenId = value;

          OnPropertyChanged("KassenberichtBareinlagenId");
        }
      }
    }

    /// <summary>
    /// SetKassenberichtBareinlagen
    /// </summary>
    protected internal void SetKassenberichtBareinlagen(Sachkonto value, bool raisePropertyChanged)
    {
      // Direct assignment without Changed or the equality check.
      _kassenberichtBareinlagen = value;

      if (value == null)
      {
        _kassenberichtBareinlagenId = 0;
      }
      else
      {
        _kassenberichtBareinlagenId = value.Id;
      }

      if (raisePropertyChanged)
      {
        OnPropertyChanged("KassenberichtBareinlagen");
      }
    }

    /// <summary>
    /// Sachkonto: Kosten der Kreditaufnahme, Kredittilgungen Loaded
    /// </summary>
    [Browsable(false)]
    public bool KassenberichtRechnungenLoaded
    {
      // Plain storage, written to false by the KassenberichtRechnungenId setter on detach.
      get
      {
        return this._kassenberichtRechnungenLoaded;
      }
      set
      {
        _kassenberichtRechnungenLoaded = value;
      }
    }

    /// <summary>
    /// Sachkonto: Kosten der Kreditaufnahme, Kredittilgungen Id
    /// </summary>
    public virtual long KassenberichtRechnungenId
    {
      get
      {
        // The attached account's Id takes precedence over the stored key.
        return KassenberichtRechnungen == null ? _kassenberichtRechnungenId : KassenberichtRechnungen.Id;
      }
      set
      {
        // The guard compares against the stored key, not the getter.
        if (_kassenberichtRechnungenId == value)
        {
          return;
        }
        _kassenberichtRechnungenId = value;
        OnPropertyChanged("KassenberichtRechnungenId");
        Changed = true;

        // Same detach-and-restore sequence as MandantId for the Rechnungen account.
        if (_kassenberichtRechnungen != null
          && _kassenberichtRechnungen.Id != value)
        {
          this.KassenberichtRechnungen = null;
          _kassenberichtRechnungenLoaded = false;
          _kassenberichtRechnungenId = value;

          OnPropertyChanged("KassenberichtRechnungenId");
        }
      }
    }

    /// <summary>
    /// SetKassenberichtRechnungen
    /// </summary>
    protected internal void SetKassenberichtRechnungen(Sachkonto value, bool raisePropertyChanged)
    {
      // Direct assignment without Changed or the equality check.
      _kassenberichtRechnungen = value;

      if (value == null)
      {
        _kassenberichtRechnungenId = 0;
      }
      else
      {
        _kassenberichtRechnungenId = value.Id;
      }

      if (raisePropertyChanged)
      {
        OnPropertyChanged("KassenberichtRechnungen");
      }
    }

    /// <summary>
    /// BaseObjectEquals
    /// </summary>
    public static bool BaseObjectEquals(Kasse x, Kasse y)
    {
      // Shorthand that passes true for the third argument and ignores no property.
      return BaseObjectEquals(x, y, true);
    }

    /// <summary>
    /// BaseObjectEquals
    /// </summary>
    public static bool BaseObjectEquals(Kasse x, Kasse y, bool treatNullAndEmptyArrayAsEqual, Predicate<string> ignoreProperty = null)
    {
      // Covers the same instance and also two nulls, which count as equal.
      if (ReferenceEquals(x, y))
      {
        return true;
      }

      // Exactly one null cannot equal a real instance.
      if ((x == null) || (y == null))
      {
        return false;
      }

      // Each test passes when the named property is ignored or the values match; the first failing
      // test falls through to false. Names are matched as plain strings, so a predicate must use
      // the exact property names written here. References are compared through their Id getters,
      // so two records pointing at different Sachkonto instances with the same Id, or one with an
      // attached object and one with only the stored key, are equal. The Loaded flags and Changed
      // are not compared.
      if ((ignoreProperty != null && ignoreProperty("MandantId")) || x.MandantId == y.MandantId)
      {
        if ((ignoreProperty != null && ignoreProperty("KontoId")) || x.KontoId == y.KontoId)
        {
          if ((ignoreProperty != null && ignoreProperty("WirtschaftsjahrId")) || x.WirtschaftsjahrId == y.WirtschaftsjahrId)
          {
            if ((ignoreProperty != null && ignoreProperty("MitKonten")) || x.MitKonten == y.MitKonten)
            {
              if ((ignoreProperty != null && ignoreProperty("MitKostenstellen")) || x.MitKostenstellen == y.MitKostenstellen)
              {
                if ((ignoreProperty != null && ignoreProperty("MitPersonenkonten")) || x.MitPersonenkonten == y.MitPersonenkonten)
                {
                  if ((ignoreProperty != null && ignoreProperty("KontoDurchlaufendePostenId")) || x.KontoDurchlaufendePostenId == y.KontoDurchlaufendePostenId)
                  {
                    if ((ignoreProperty != null && ignoreProperty("KontenAnlegen")) || x.KontenAnlegen == y.KontenAnlegen)
                    {
                      if ((ignoreProperty != null && ignoreProperty("BelegnummerNeu")) || x.BelegnummerNeu == y.BelegnummerNeu)
                      {
                        if ((ignoreProperty != null && ignoreProperty("IntervallZaehlprotokoll")) || x.IntervallZaehlprotokoll == y.IntervallZaehlprotokoll)
                        {
                          if ((ignoreProperty != null && ignoreProperty("Kassenbericht")) || x.Kassenbericht == y.Kassenbericht)
                          {
                            if ((ignoreProperty != null && ignoreProperty("KassenberichtUmsaetzeId")) || x.KassenberichtUmsaetzeId == y.KassenberichtUmsaetzeId)
                            {
                              if ((ignoreProperty != null && ignoreProperty("KassenberichtUmsaetze1Id")) || x.KassenberichtUmsaetze1Id == y.KassenberichtUmsaetze1Id)
                              {
                                if ((ignoreProperty != null && ignoreProperty("KassenberichtBetriebsausgabenId")) || x.KassenberichtBetriebsausgabenId == y.KassenberichtBetriebsausgabenId)
                                {
                                  if ((ignoreProperty != null && ignoreProperty("KassenberichtBarentnahmenId")) || x.KassenberichtBarentnahmenId == y.KassenberichtBarentnahmenId)
                                  {
                                    if ((ignoreProperty != null && ignoreProperty("KassenberichtBareinlagenId")) || x.KassenberichtBareinlagenId == y.KassenberichtBareinlagenId)
                                    {
                                      if ((ignoreProperty != null && ignoreProperty("KassenberichtRechnungenId")) || x.KassenberichtRechnungenId == y.KassenberichtRechnungenId)
                                      {
                                        // Decimal equality by value: shares 20m and 20.00m compare
                                        // equal here.
                                        if ((ignoreProperty != null && ignoreProperty("KassenberichtUmsaetzteAnteil")) || x.KassenberichtUmsaetzteAnteil == y.KassenberichtUmsaetzteAnteil)
                                        {
                                          if ((ignoreProperty != null && ignoreProperty("KassenberichtUmsaetzeAnteil1")) || x.KassenberichtUmsaetzeAnteil1 == y.KassenberichtUmsaetzeAnteil1)
                                          {
                                            if ((ignoreProperty != null && ignoreProperty("EAManuell")) || x.EAManuell == y.EAManuell)
                                            {
                                              if ((ignoreProperty != null && ignoreProperty("EXTFExport")) || x.EXTFExport == y.EXTFExport)
                                              {
                                                // Reached only when every one of the twenty
                                                // properties either matched or was ignored; a
                                                // predicate that ignores all of them makes any two
                                                // non-null instances equal.
                                                return true;
                                              }
                                            }
                                          }
                                        }
                                      }
                                    }
                                  }
                                }
                              }
                            }
                          }
                        }
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }

      // Reached as soon as one compared property differs; no later property is examined.
      return false;
    }

  }
}
