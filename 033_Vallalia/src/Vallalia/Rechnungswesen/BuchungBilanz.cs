/*
 * Models a balance-sheet booking that owns a list of partial bookings, keeps that list in step
 * with its own fields, and computes tax-date rules for bookings. Each property notification on the
 * main booking, except BetragTeilbuchungen and Changed, copies shared fields such as Mandant,
 * Wirtschaftsjahr, Konto and the dates onto every non-deleted partial booking. Edits to the list
 * raise a BetragTeilbuchungen notification instead. Partial bookings that are already saved (Id
 * not 0) are only flagged Geloescht on removal, so TeilbuchungenAll keeps them while the cached
 * Teilbuchungen view hides them. Eight boolean states share one byte of flags, and static helpers
 * decide counter use, sort order, asset-account validity, date-range matches and the UStVA date a
 * booking is reported under.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;

using Vallalia.ComponentModel;
using Vallalia.Common;

namespace Vallalia.Rechnungswesen
{
  /// <summary>
  /// Serializable, so the constructor does not run when an instance is deserialized;
  /// OnDeSerialized2 redoes the event wiring the constructor would have done.
  /// </summary>
  [Serializable]
  public class BuchungBilanz : BuchungBilanzBase, IHauptBuchung
  {
    #region private Felder

    /// <summary>
    /// Holds both Wirtschaftsgut ids, at the slots given by IdxWirtschaftsgutHbId and
    /// IdxWirtschaftsgutSbId. It is touched only through the base-class helpers GetArrayValue and
    /// SetArrayValue.
    /// </summary>
    private long[] wirtschaftsgutIds;
    /// <summary>
    /// Id and loaded object of the Multi booking, kept as one pair; null stands for id 0 with no
    /// object, which the getters report as 0 and null.
    /// </summary>
    private Tuple<long, BuchungMulti> multiBuchungVerrechnungTuple;
    /// <summary>
    /// Created in the constructor with this booking as owner; ChangedDatas and GetAllKontenIds read
    /// the additional amounts from here.
    /// </summary>
    private readonly BuchungBilanzZusatzBetraege zusatzBetraege;
    private readonly BuchungZusatzinfo zusatzInfo;
    /// <summary>
    /// Every partial booking, including those flagged Geloescht; its ListChanged event drives the
    /// BetragTeilbuchungen notification.
    /// </summary>
    private readonly Vallalia.ComponentModel.BindingListView<BuchungBilanzTeil> teilbuchungenAll;
    /// <summary>
    /// Read-only wrapper over teilbuchungenAll, created once in the constructor, so it reflects
    /// later adds and removes without being rebuilt.
    /// </summary>
    private readonly ReadOnlyCollection<BuchungBilanzTeil> teilbuchungenAllReadOnly;
    /// <summary>
    /// Cached view of the non-deleted partial bookings, built on the first read of Teilbuchungen.
    /// SetTeilbuchungen, CreateTeilbuchung, RemoveTeilbuchung and ClearTeilbuchungen reset it to
    /// null after changing the list. It is not serialized, so it is rebuilt after deserialization.
    /// </summary>
    [NonSerialized]
    private ReadOnlyCollection<BuchungBilanzTeil> teilbuchungenReadOnly;
    /// <summary>
    /// Value behind VorprogrammKorrekturZaehler; it counts as set only while the
    /// IsDefinedVorprogrammKorrekturZaehler flag is on, otherwise the property reports null.
    /// </summary>
    [Obsolete("Nicht direkt verwenden, über Eigenschaft gehen")]
    private int vorprogrammKorrekturZaehler;
    /// <summary>
    /// Eight independent flags packed into one byte (see HauptBooleanProperties): seven loaded or
    /// has markers, plus the marker that says whether the nullable counter holds a value.
    /// </summary>
    private HauptBooleanProperties booleanProperty;
    private Guid temporaryGuid;

    /// <summary>
    /// Slot positions of the two Wirtschaftsgut ids inside wirtschaftsgutIds: slot 0 for HB, slot 1
    /// for SB.
    /// </summary>
    private const int IdxWirtschaftsgutHbId = 0;
    private const int IdxWirtschaftsgutSbId = 1;

    #endregion

    #region ctor

    /// <summary>
    /// Subscribes to ListChanged before any partial booking exists, so item changes raise
    /// BetragTeilbuchungen from the start. Each instance also gets its own new TemporaryGuid.
    /// </summary>
    public BuchungBilanz()
    {
      this.zusatzBetraege = new BuchungBilanzZusatzBetraege(this);
      this.zusatzInfo = new BuchungZusatzinfo(this);
      this.teilbuchungenAll = new Vallalia.ComponentModel.BindingListView<BuchungBilanzTeil>();
      this.teilbuchungenAll.ListChanged += this.teilbuchungenAll_ListChanged;
      this.teilbuchungenAllReadOnly = new ReadOnlyCollection<BuchungBilanzTeil>(this.teilbuchungenAll);
      this.temporaryGuid = Guid.NewGuid();
    }

    #endregion

    #region Properties

    public Guid TemporaryGuid
    {
      get { return this.temporaryGuid; }
      set { this.temporaryGuid = value; }
    }

    /// <summary>
    /// Returns true at the first pending item it finds: this booking's Changed flag,
    /// ZusatzInfo.SaveIt, or any additional amount or partial booking that is new (Id 0) or
    /// changed, including the additional amounts of each partial booking. It walks
    /// TeilbuchungenAll, so partial bookings flagged Geloescht are checked as well.
    /// </summary>
    public bool ChangedDatas
    {
      get
      {
        if (this.Changed)
          return true;

        if (this.ZusatzInfo.SaveIt)
          return true;

        foreach (BuchungBilanzZusatzBetr zb in this.ZusatzBetraege.GetAllZusaetze())
        {
          if (zb.Id == 0 || zb.Changed)
            return true;
        }

        foreach (BuchungBilanzTeil teil in this.TeilbuchungenAll)
        {
          if (teil.Id == 0 || teil.Changed)
            return true;

          foreach (BuchungBilanzZusatzBetr zb in teil.ZusatzBetraege.GetAllZusaetze())
          {
            if (zb.Id == 0 || zb.Changed)
              return true;
          }
        }

        return false;
      }
    }

    /// <summary>
    /// Net amount of the visible partial bookings, seen from this booking's side. A partial booking
    /// on the same SollHaben side adds its amount, one on the other side subtracts it. Items with
    /// Buchungscode TeilbuchungAbwKonto count only when their KontoId equals this booking's.
    /// Example: main booking Soll, partial bookings Soll 100 and Haben 30 give 70; an empty list
    /// gives 0.
    /// </summary>
    public decimal BetragTeilbuchungen
    {
      get
      {
        decimal result = 0;
        foreach (BuchungBilanzTeil teil in this.Teilbuchungen)
        {
          if (teil.Buchungscode != Buchungscodes.TeilbuchungAbwKonto || teil.KontoId == this.KontoId)
            result = teil.SollHaben != this.SollHaben ? result - teil.Betrag : result + teil.Betrag; 
        }

        return result;
      }
    }

    public BuchungBilanzZusatzBetraege ZusatzBetraege
    {
      get { return this.zusatzBetraege; }
    }

    public BuchungZusatzinfo ZusatzInfo
    {
      get { return this.zusatzInfo; }
    }

    /// <summary>
    /// Setting the current value does nothing. A real change raises HasDokumente, which through
    /// OnPropertyChanged also recopies the shared fields onto the partial bookings.
    /// </summary>
    public bool HasDokumente
    {
      get { return (this.booleanProperty & HauptBooleanProperties.HasDokumente) != 0; }
      set
      {
        if (this.HasDokumente != value)
        {
          if (value)
            this.booleanProperty |= HauptBooleanProperties.HasDokumente;
          else
          {
            // Clearing ANDs with the mask of the other seven flags, so only HasDokumente drops and
            // every other flag keeps its state.
            this.booleanProperty &=
              HauptBooleanProperties.TeilbuchungenLoaded |
              HauptBooleanProperties.HasKommentare |
              HauptBooleanProperties.HasInfoBriefKommentare |
              HauptBooleanProperties.MultiBuchungVerrechnungLoaded |
              HauptBooleanProperties.UStVAMinderungLoaded |
              HauptBooleanProperties.SondermeldungOSSLoaded |
              HauptBooleanProperties.IsDefinedVorprogrammKorrekturZaehler;
          }

          this.OnPropertyChanged(new PropertyChangedEventArgs("HasDokumente"));
        }
      }
    }

    /// <summary>
    /// Same pattern as HasDokumente: a real change flips only this flag, then notifies and so
    /// recopies the shared fields to the partial bookings.
    /// </summary>
    public bool HasKommentare
    {
      get { return (this.booleanProperty & HauptBooleanProperties.HasKommentare) != 0; }
      set
      {
        if (this.HasKommentare != value)
        {
          if (value)
            this.booleanProperty |= HauptBooleanProperties.HasKommentare;
          else
          {
            // The mask lists every flag except HasKommentare, so only that bit is cleared.
            this.booleanProperty &=
              HauptBooleanProperties.TeilbuchungenLoaded |
              HauptBooleanProperties.HasDokumente |
              HauptBooleanProperties.HasInfoBriefKommentare |
              HauptBooleanProperties.MultiBuchungVerrechnungLoaded |
              HauptBooleanProperties.UStVAMinderungLoaded |
              HauptBooleanProperties.SondermeldungOSSLoaded |
              HauptBooleanProperties.IsDefinedVorprogrammKorrekturZaehler;
          }

          this.OnPropertyChanged(new PropertyChangedEventArgs("HasKommentare"));
        }
      }
    }

    /// <summary>
    /// Same pattern as HasDokumente; a change notifies, and the notification recopies the shared
    /// fields to the partial bookings.
    /// </summary>
    public bool HasInfoBriefKommentare
    {
      get { return (this.booleanProperty & HauptBooleanProperties.HasInfoBriefKommentare) != 0; }
      set
      {
        if (this.HasInfoBriefKommentare != value)
        {
          if (value)
            this.booleanProperty |= HauptBooleanProperties.HasInfoBriefKommentare;
          else
          {
            // The mask lists every flag except HasInfoBriefKommentare, so only that bit is
            // cleared.
            this.booleanProperty &=
              HauptBooleanProperties.TeilbuchungenLoaded |
              HauptBooleanProperties.HasDokumente |
              HauptBooleanProperties.HasKommentare |
              HauptBooleanProperties.MultiBuchungVerrechnungLoaded |
              HauptBooleanProperties.UStVAMinderungLoaded |
              HauptBooleanProperties.SondermeldungOSSLoaded |
              HauptBooleanProperties.IsDefinedVorprogrammKorrekturZaehler;
          }

          this.OnPropertyChanged(new PropertyChangedEventArgs("HasInfoBriefKommentare"));
        }
      }
    }

    /// <summary>
    /// Both Wirtschaftsgut ids live in the shared wirtschaftsgutIds array; this one uses slot 0 and
    /// WirtschaftsgutSbId uses slot 1.
    /// </summary>
    public long WirtschaftsgutHbId
    {
      get { return GetArrayValue(IdxWirtschaftsgutHbId, this.wirtschaftsgutIds); }
      set { SetArrayValue(IdxWirtschaftsgutHbId, value, ref this.wirtschaftsgutIds); }
    }

    public long WirtschaftsgutSbId
    {
      get { return GetArrayValue(IdxWirtschaftsgutSbId, this.wirtschaftsgutIds); }
      set { SetArrayValue(IdxWirtschaftsgutSbId, value, ref this.wirtschaftsgutIds); }
    }

    /// <summary>
    /// Setting the id keeps the current object, and setting the object keeps the current id.
    /// Setting id 0 while no object is held drops the pair entirely.
    /// </summary>
    public long MultiBuchungVerrechnungId
    {
      get { return (this.multiBuchungVerrechnungTuple != null) ? this.multiBuchungVerrechnungTuple.Item1 : 0; }
      set { this.SetMultiBuchungVerrechnungTuple(value, this.MultiBuchungVerrechnung); }
    }

    public BuchungMulti MultiBuchungVerrechnung
    {
      get { return (this.multiBuchungVerrechnungTuple != null) ? this.multiBuchungVerrechnungTuple.Item2 : null; }
      set { this.SetMultiBuchungVerrechnungTuple(this.MultiBuchungVerrechnungId, value); }
    }

    /// <summary>
    /// Unlike the Has properties, the Loaded setters raise no change notification and write even
    /// when the value is unchanged.
    /// </summary>
    public bool MultiBuchungVerrechnungLoaded
    {
      get { return (this.booleanProperty & HauptBooleanProperties.MultiBuchungVerrechnungLoaded) != 0; }
      set
      {
        if (value)
        {
          this.booleanProperty |= HauptBooleanProperties.MultiBuchungVerrechnungLoaded;
        }
        else
        {
          // The mask lists every flag except MultiBuchungVerrechnungLoaded, so only that bit is
          // cleared.
          this.booleanProperty &=
            HauptBooleanProperties.TeilbuchungenLoaded |
            HauptBooleanProperties.HasDokumente |
            HauptBooleanProperties.HasKommentare |
            HauptBooleanProperties.HasInfoBriefKommentare |
            HauptBooleanProperties.UStVAMinderungLoaded |
            HauptBooleanProperties.SondermeldungOSSLoaded |
            HauptBooleanProperties.IsDefinedVorprogrammKorrekturZaehler;
        }
      }
    }

    public BuchungInfoUStVAMinderung UStVAMinderung { get; set; }

    /// <summary>
    /// Marks whether UStVAMinderung has been loaded; it works like the other Loaded flags, with no
    /// notification.
    /// </summary>
    public bool UStVAMinderungLoaded
    {
      get { return (this.booleanProperty & HauptBooleanProperties.UStVAMinderungLoaded) != 0; }
      set
      {
        if (value)
        {
          this.booleanProperty |= HauptBooleanProperties.UStVAMinderungLoaded;
        }
        else
        {
          // The mask lists every flag except UStVAMinderungLoaded, so only that bit is cleared.
          this.booleanProperty &=
            HauptBooleanProperties.TeilbuchungenLoaded |
            HauptBooleanProperties.HasDokumente |
            HauptBooleanProperties.HasKommentare |
            HauptBooleanProperties.HasInfoBriefKommentare |
            HauptBooleanProperties.MultiBuchungVerrechnungLoaded |
            HauptBooleanProperties.SondermeldungOSSLoaded |
            HauptBooleanProperties.IsDefinedVorprogrammKorrekturZaehler;
        }
      }
    }

    public BuchungSondermeldungOSSSimple SondermeldungOSS { get; set; }

    /// <summary>
    /// Marks whether SondermeldungOSS has been loaded; it works like the other Loaded flags, with
    /// no notification.
    /// </summary>
    public bool SondermeldungOSSLoaded
    {
      get { return (this.booleanProperty & HauptBooleanProperties.SondermeldungOSSLoaded) != 0; }
      set
      {
        if (value)
        {
          this.booleanProperty |= HauptBooleanProperties.SondermeldungOSSLoaded;
        }
        else
        {
          // The mask lists every flag except SondermeldungOSSLoaded, so only that bit is cleared.
          this.booleanProperty &=
            HauptBooleanProperties.TeilbuchungenLoaded |
            HauptBooleanProperties.HasDokumente |
            HauptBooleanProperties.HasKommentare |
            HauptBooleanProperties.HasInfoBriefKommentare |
            HauptBooleanProperties.MultiBuchungVerrechnungLoaded |
            HauptBooleanProperties.UStVAMinderungLoaded |
            HauptBooleanProperties.IsDefinedVorprogrammKorrekturZaehler;
        }
      }
    }

    public List<int> UStVAKorrekturZeitraumKorrektur { get; set; }

    /// <summary>
    /// Nullable view of vorprogrammKorrekturZaehler: it reads null while flag 128 is clear. Setting
    /// null clears the flag and stores 0 in the field.
    /// </summary>
    public int? VorprogrammKorrekturZaehler
    {
      get { return this.GetFieldValue(HauptBooleanProperties.IsDefinedVorprogrammKorrekturZaehler, this.vorprogrammKorrekturZaehler); }
      set { this.SetFieldValue(HauptBooleanProperties.IsDefinedVorprogrammKorrekturZaehler, ref this.vorprogrammKorrekturZaehler, value); }
    }

    /// <summary>
    /// Only partial bookings not flagged Geloescht; use TeilbuchungenAll to reach deleted ones as
    /// well.
    /// </summary>
    public ReadOnlyCollection<BuchungBilanzTeil> Teilbuchungen
    {
      get
      {
        // Rebuilt only while the cache is null, so repeated reads return the same instance until a
        // list-changing method resets it.
        if (this.teilbuchungenReadOnly == null)
        {
          this.teilbuchungenReadOnly = new ReadOnlyCollection<BuchungBilanzTeil>
            (this.teilbuchungenAll.FindAll((BuchungBilanzTeil item) => !item.Geloescht));
        }

        return this.teilbuchungenReadOnly;
      }
    }

    /// <summary>
    /// Includes partial bookings flagged Geloescht; the same wrapper instance is returned on every
    /// call.
    /// </summary>
    public ReadOnlyCollection<BuchungBilanzTeil> TeilbuchungenAll
    {
      get { return this.teilbuchungenAllReadOnly; }
    }

    /// <summary>
    /// Browsable(false) hides the flag from property grids. Clearing it keeps the other seven
    /// flags.
    /// </summary>
    [Browsable(false)]
    public virtual bool TeilbuchungenLoaded
    {
      get { return (this.booleanProperty & HauptBooleanProperties.TeilbuchungenLoaded) != 0; }
      set
      {
        if (value)
        {
          this.booleanProperty |= HauptBooleanProperties.TeilbuchungenLoaded;
        }
        else
        {
          this.booleanProperty &=
            HauptBooleanProperties.HasDokumente |
            HauptBooleanProperties.HasKommentare |
            HauptBooleanProperties.HasInfoBriefKommentare |
            HauptBooleanProperties.MultiBuchungVerrechnungLoaded |
            HauptBooleanProperties.UStVAMinderungLoaded |
            HauptBooleanProperties.SondermeldungOSSLoaded |
            HauptBooleanProperties.IsDefinedVorprogrammKorrekturZaehler;
        }
      }
    }

    #endregion

    #region instance methods

    /// <summary>
    /// Diese Methode ist nur für interne Verwendungszwecke vorgesehen
    /// </summary>
    [Obsolete("Nur für interne Verwendung")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void SetTeilbuchungen(IEnumerable<BuchungBilanzTeil> collecion)
    {
      // Replaces the whole list with the given partial bookings, each of which must already have
      // this booking as HauptBuchung. List events are switched off during the refill, and a single
      // ResetBindings is raised at the end instead of one event per item.
      if (collecion == null)
        throw new ArgumentNullException("collecion");

      this.teilbuchungenAll.RaiseListChangedEvents = false;
      this.teilbuchungenAll.Clear();
      try
      {
        foreach (BuchungBilanzTeil teilu in collecion)
        {
          // An item owned by another booking aborts with ArgumentException. Items added before it
          // stay in the list, and the finally block still re-enables events and resets the
          // bindings.
          if (teilu.HauptBuchung != this)
            throw new ArgumentException("Mindestens eine der Teilbuchungen in der Auflistung gehört nicht zu dieser Hauptbuchung", "collecion");

          this.teilbuchungenAll.Add(teilu);
        }
      }
      finally
      {
        this.teilbuchungenAll.RaiseListChangedEvents = true;
        this.teilbuchungenAll.ResetBindings();
      }

      // Forces Teilbuchungen to refilter on its next read.
      this.teilbuchungenReadOnly = null;
    }

    /// <summary>
    /// Diese Methode soll nur aufgerufen werden wenn explizit eine Teilbuchung erstellt werden soll.
    /// </summary>
    public virtual BuchungBilanzTeil CreateTeilbuchung()
    {
      // Only a main booking may create partial bookings: a HauptBuchungId above 0 or a set
      // HauptBuchung marks this object as a partial booking itself.
      if (this.HauptBuchungId > 0 || this.HauptBuchung != null)
        throw new InvalidOperationException("Eine Teilbuchung kann keine Teilbuchung erstellen.");

      BuchungBilanzTeil result = new BuchungBilanzTeil();
      result.HauptBuchung = this;
      // With all=true every shared field is copied, including SollHaben, the Belegnummern,
      // Buchungscode, Steuerschluessel and the cost objects.
      this.AssignTeilbuchungProperties(result, true);
      // Resetting Changed means the copied values do not count as an edit; ChangedDatas still
      // reports the new partial booking through its Id of 0.
      result.Changed = false;
      // The ListChanged handler reacts only to ItemChanged and PropertyDescriptorChanged entries,
      // so this add itself does not raise BetragTeilbuchungen.
      this.teilbuchungenAll.Add(result);

      this.teilbuchungenReadOnly = null;
      return result;
    }

    /// <summary>
    /// Returns false for a booking that is not in the list.
    /// </summary>
    public virtual bool RemoveTeilbuchung(BuchungBilanzTeil teilu)
    {
      if (teilu == null)
        throw new ArgumentNullException("teilu");

      // Unsaved items (Id 0) are removed outright. Saved ones stay in TeilbuchungenAll with
      // Geloescht set and only leave the Teilbuchungen view.
      if (this.teilbuchungenAll.Contains(teilu))
      {
        if (teilu.Id == 0)
          this.teilbuchungenAll.Remove(teilu);
        else
          teilu.Geloescht = true;

        this.teilbuchungenReadOnly = null;
        // The visible set, and so the sum, has changed, so BetragTeilbuchungen is announced.
        this.RaiseTeilbuchungenEvents();
        return true;
      }
      return false;
    }

    public virtual void ClearTeilbuchungen()
    {
      // An empty list raises no notification.
      if (this.teilbuchungenAll.Count > 0)
      {
        // Runs from the end so RemoveAt does not shift the indexes still to be visited. Example:
        // with items [new, saved, new], index 2 is removed, index 1 is flagged and index 0 is
        // removed, leaving only the flagged saved item.
        for (int i = this.teilbuchungenAll.Count - 1; i >= 0; i--)
        {
          if (this.teilbuchungenAll[i].Id == 0)
            this.teilbuchungenAll.RemoveAt(i);
          else
            this.teilbuchungenAll[i].Geloescht = true;
        }

        this.teilbuchungenReadOnly = null;
        this.RaiseTeilbuchungenEvents();
      }
    }

    /// <summary>
    /// ändert die Eigenschaften aller Teilbuchungen
    /// </summary>
    public void AssignTeilbuchungenProperties()
    {
      // Light copy (all=false) of the fields that always follow the main booking: Mandant,
      // Wirtschaftsjahr, Konto (except on TeilbuchungAbwKonto items), the dates, BetragTyp, Typ,
      // Ueberleitungsart, SbExport and Quelle. Only non-deleted items are visited.
      // OnPropertyChanged calls this after each relevant notification.
      foreach (BuchungBilanzTeil ube in this.Teilbuchungen)
      {
        AssignTeilbuchungProperties(ube, false);
      }
    }

    /// <summary>
    /// Copies values from this booking onto one partial booking. With all=true it also copies
    /// SollHaben, Belegnummer, Belegnummer2, Buchungscode, Steuerschluessel, Kostenstelle,
    /// Kostentraeger, Menge and Faelligdatum.
    /// </summary>
    private void AssignTeilbuchungProperties(BuchungBilanzTeil teil, bool all)
    {
      if (teil == null)
        throw new ArgumentNullException("teil");

      // Each reference is copied as the loaded object when there is one, otherwise as the bare id.
      // Changed is captured before the copy and restored after it, so it ends up true only if it
      // already was or the id actually differs, whatever the setter did. Example: MandantId 7 on
      // both sides leaves an unchanged partial booking unchanged.
      bool wasChanged = (teil.Changed || teil.MandantId != this.MandantId);
      if (this.Mandant == null)
        teil.MandantId = this.MandantId;
      else
        teil.Mandant = this.Mandant;
      teil.Changed = wasChanged;

      wasChanged = (teil.Changed || teil.WirtschaftsjahrId != this.WirtschaftsjahrId);
      if (this.Wirtschaftsjahr == null)
        teil.WirtschaftsjahrId = this.WirtschaftsjahrId;
      else
        teil.Wirtschaftsjahr = this.Wirtschaftsjahr;
      teil.Changed = wasChanged;

      // With all=false a TeilbuchungAbwKonto item keeps its own Konto; when a partial booking is
      // created (all=true), it still starts with the main Konto.
      if (all || teil.Buchungscode != Buchungscodes.TeilbuchungAbwKonto)
      {
        wasChanged = (teil.Changed || teil.KontoId != this.KontoId);
        if (this.Konto == null)
          teil.KontoId = this.KontoId;
        else
          teil.Konto = this.Konto;
        teil.Changed = wasChanged;
      }

      // These plain copies are not wrapped in the Changed capture, so their effect on Changed is
      // left to the setters.
      teil.Belegdatum = this.Belegdatum;
      teil.Periodendatum = this.Periodendatum;
      teil.BetragTyp = this.BetragTyp;
      teil.Typ = this.Typ;
      teil.Ueberleitungsart = this.Ueberleitungsart;
      teil.SbExport = this.SbExport;
      teil.Quelle = this.Quelle;

      if (all)
      {
        teil.SollHaben = this.SollHaben;
        teil.Belegnummer = this.Belegnummer;
        teil.Belegnummer2 = this.Belegnummer2;

        teil.Buchungscode = this.Buchungscode;

        // Same capture-and-restore of Changed as above, for Steuerschluessel, Kostenstelle and
        // Kostentraeger.
        wasChanged = (teil.Changed || teil.SteuerschluesselId != this.SteuerschluesselId);
        if (this.Steuerschluessel == null)
          teil.SteuerschluesselId = this.SteuerschluesselId;
        else
          teil.Steuerschluessel = this.Steuerschluessel;
        teil.Changed = wasChanged;

        wasChanged = (teil.Changed || teil.KostenstelleId != this.KostenstelleId);
        if (this.Kostenstelle == null)
          teil.KostenstelleId = this.KostenstelleId;
        else
          teil.Kostenstelle = this.Kostenstelle;
        teil.Changed = wasChanged;

        wasChanged = (teil.Changed || teil.KostentraegerId != this.KostentraegerId);
        if (this.Kostentraeger == null)
          teil.KostentraegerId = this.KostentraegerId;
        else
          teil.Kostentraeger = this.Kostentraeger;
        teil.Changed = wasChanged;

        teil.Menge = this.Menge;
        teil.Faelligdatum = this.Faelligdatum;
      }
    }

    /// <summary>
    /// A zero id together with a null object collapses to a null tuple, which the getters read back
    /// as 0 and null.
    /// </summary>
    private void SetMultiBuchungVerrechnungTuple(long multiBuchungVerrechnungId, BuchungMulti multiBuchungVerrechnung)
    {
      if (multiBuchungVerrechnungId == 0 && multiBuchungVerrechnung == null)
        this.multiBuchungVerrechnungTuple = null;
      else
        this.multiBuchungVerrechnungTuple = new Tuple<long, BuchungMulti>(multiBuchungVerrechnungId, multiBuchungVerrechnung);
    }

    /// <summary>
    /// After the base notification, every property except BetragTeilbuchungen and Changed recopies
    /// the shared fields to the visible partial bookings. Excluding those two names keeps Changed
    /// notifications, and the BetragTeilbuchungen notification raised on list changes, from
    /// starting another copy.
    /// </summary>
    protected override void OnPropertyChanged(PropertyChangedEventArgs e)
    {
      base.OnPropertyChanged(e);

      if (!string.Equals("BetragTeilbuchungen", e.PropertyName) &&
        !string.Equals("Changed", e.PropertyName))
      {
        this.AssignTeilbuchungenProperties();
      }
    }

    /// <summary>
    /// The sum notification goes through OnPropertyChanged, where the name check skips the recopy.
    /// </summary>
    private void RaiseTeilbuchungenEvents()
    {
      this.OnPropertyChanged(new PropertyChangedEventArgs("BetragTeilbuchungen"));
    }

    #endregion

    #region private Methoden

    /// <summary>
    /// Runs after deserialization, when the constructor has not run. The list content is copied
    /// out, cleared and re-added, and only then is the ListChanged handler attached again, so the
    /// re-adds themselves do not reach it.
    /// </summary>
    [OnDeserialized]
    internal void OnDeSerialized2(StreamingContext context)
    {
      List<BuchungBilanzTeil> teilu = new List<BuchungBilanzTeil>(this.teilbuchungenAll);
      this.teilbuchungenAll.Clear();
      this.teilbuchungenAll.AddRange(teilu);
      this.teilbuchungenAll.ListChanged += this.teilbuchungenAll_ListChanged;
    }

    /// <summary>
    /// Only item edits and descriptor changes raise BetragTeilbuchungen here; RemoveTeilbuchung and
    /// ClearTeilbuchungen raise it themselves.
    /// </summary>
    private void teilbuchungenAll_ListChanged(object sender, ListChangedEventArgs e)
    {
      if (e.ListChangedType == ListChangedType.ItemChanged || e.ListChangedType == ListChangedType.PropertyDescriptorChanged)
      {
        this.RaiseTeilbuchungenEvents();
      }
    }

    #endregion

    /// <summary>
    /// Collects distinct positive account ids, in first-seen order, from this booking and every
    /// partial booking, including deleted ones. For each ZusatzBetraege object it takes the Konto,
    /// GKonto, SammelKonto and SammelGKonto ids of the booking it reports through Buchung, plus the
    /// KontoId of each additional amount. Example: main Konto 10 and GKonto 20, and a partial
    /// booking on Konto 10 with an additional amount on 30, give [10, 20, 30].
    /// </summary>
    public List<long> GetAllKontenIds()
    {
      List<long> result = new List<long>();
      List<BuchungBilanzZusatzBetraege> allBetraege = new List<BuchungBilanzZusatzBetraege>() { this.ZusatzBetraege };

      if (this.TeilbuchungenAll.Count > 0)
      {
        allBetraege.AddRange(new List<BuchungBilanzTeil>(this.TeilbuchungenAll).
          ConvertAll(delegate(BuchungBilanzTeil x) { return x.ZusatzBetraege; }));
      }

      foreach (BuchungBilanzZusatzBetraege zb in allBetraege)
      {
        foreach (long id in new long[] { zb.Buchung.KontoId, zb.Buchung.GKontoId, zb.Buchung.SammelKontoId, zb.Buchung.SammelGKontoId })
        {
          // Ids of 0 or less are skipped; Contains keeps each id once.
          if (id > 0 && !result.Contains(id))
            result.Add(id);
        }

        foreach (BuchungBilanzZusatzBetr zb2 in zb.GetAllZusaetze())
        {
          if (zb2.KontoId > 0 && !result.Contains(zb2.KontoId))
            result.Add(zb2.KontoId);
        }
      }

      return result;
    }

    #region statische Methoden

    /// <summary>
    /// Decides whether a counter applies and returns its type and key through the out parameters,
    /// which start as None and 0. An undefined type, an unknown amount type, a Wirtschaftsjahr id
    /// of 0, any type other than Finanzbuchhaltung, or inactive Fibu all return false.
    /// </summary>
    public static bool ObjectCounterIsUseable(BuchungBilanzTypen typ, BuchungswertKennzeichen betragTyp, long wirtschaftsjahrId, bool isFibuAktiv,
      out ObjectCounterType counterType, out long counterKey1)
    {
      counterKey1 = 0;
      counterType = ObjectCounterType.None;
      if (typ == BuchungBilanzTypen.Undefiniert || betragTyp == BuchungswertKennzeichen.Unbekannt || wirtschaftsjahrId == 0)
        return false;

      if (typ != BuchungBilanzTypen.Finanzbuchhaltung)
        return false;

      if (!isFibuAktiv)
        return false;

      // A Finanzbuchhaltung booking with Fibu active gets FibuEBJVZ, keyed by the Wirtschaftsjahr
      // id, whatever its betragTyp.
      if (typ == BuchungBilanzTypen.Finanzbuchhaltung)
      {
        counterKey1 = wirtschaftsjahrId;
        counterType = ObjectCounterType.FibuEBJVZ;
      }
      else
      {
        switch (betragTyp)
        {
          case BuchungswertKennzeichen.UMB:
            if (typ == BuchungBilanzTypen.Handelsbilanz)
            {
              counterKey1 = wirtschaftsjahrId;
              counterType = ObjectCounterType.HBUmb;
            }
            else if (typ == BuchungBilanzTypen.Steuerbilanz)
            {
              counterKey1 = wirtschaftsjahrId;
              counterType = ObjectCounterType.SBUmb;
            }
            break;

          case BuchungswertKennzeichen.BP:
            if (typ == BuchungBilanzTypen.Handelsbilanz)
            {
              counterKey1 = wirtschaftsjahrId;
              counterType = ObjectCounterType.HBBPUmb;
            }
            else if (typ == BuchungBilanzTypen.Steuerbilanz)
            {
              counterKey1 = wirtschaftsjahrId;
              counterType = ObjectCounterType.SBBPUmb;
            }
            break;

          case BuchungswertKennzeichen.EB:
          case BuchungswertKennzeichen.JVZ:
            if (typ == BuchungBilanzTypen.Handelsbilanz)
            {
              counterKey1 = wirtschaftsjahrId;
              counterType = ObjectCounterType.HBEBJVZ;
            }
            else if (typ == BuchungBilanzTypen.Steuerbilanz)
            {
              counterKey1 = wirtschaftsjahrId;
              counterType = ObjectCounterType.SBEBJVZ;
            }
            break;
        }
      }

      // True exactly when a counter type other than None was chosen.
      return counterType != ObjectCounterType.None;
    }

    /// <summary>
    /// Returns a materialized list sorted by the chosen column, with ties broken by Nummer in the
    /// same direction; Default sorts by Nummer alone. Example: [(Betrag 5, Nummer 3), (5, 1), (2,
    /// 4)] ascending by Betrag gives Nummer 4, 1, 3. Any value not listed returns the input
    /// unsorted, as a list.
    /// </summary>
    public static IEnumerable<T> SortBuchungsliste<T>(IEnumerable<T> liste, BuchungListeOrderBy orderBy, bool descending, Func<T, BuchungListeOrderBy, object> orderByValue) where T : BuchungBilanz
    {
      if (liste == null)
        throw new ArgumentNullException("liste");

      // orderByValue must be non-null even for columns that do not use it.
      if (orderByValue == null)
        throw new ArgumentNullException("orderByValue");

      switch (orderBy)
      {
        case BuchungListeOrderBy.Default:
        case BuchungListeOrderBy.Nummer:
          return
            (descending ?
              liste.OrderByDescending(x => x.Nummer) :
              liste.OrderBy(x => x.Nummer)).ToList<T>();

        case BuchungListeOrderBy.Betrag:
          return
            (descending ?
              liste.OrderByDescending(x => x.Betrag).ThenByDescending(x => x.Nummer) :
              liste.OrderBy(x => x.Betrag).ThenBy(x => x.Nummer)).ToList<T>();

        case BuchungListeOrderBy.Belegnummer:
          return
            (descending ?
              liste.OrderByDescending(x => x.Belegnummer).ThenByDescending(x => x.Nummer) :
              liste.OrderBy(x => x.Belegnummer).ThenBy(x => x.Nummer)).ToList<T>();

        case BuchungListeOrderBy.Belegdatum:
          return
            (descending ?
            liste.OrderByDescending(x => x.Belegdatum).ThenByDescending(x => x.Nummer) :
            liste.OrderBy(x => x.Belegdatum).ThenBy(x => x.Nummer)).ToList<T>();

        case BuchungListeOrderBy.Buchungstext:
          return
            (descending ?
              liste.OrderByDescending(x => x.Zusatztext).ThenByDescending(x => x.Nummer) :
              liste.OrderBy(x => x.Zusatztext).ThenBy(x => x.Nummer)).ToList<T>();

        case BuchungListeOrderBy.UStId:
          return
            (descending ?
              liste.OrderByDescending(x => x.IdNummerBinnenmarkt).ThenByDescending(x => x.Nummer) :
              liste.OrderBy(x => x.IdNummerBinnenmarkt).ThenBy(x => x.Nummer)).ToList<T>();

        // The key is the display ISO from GetSondermeldungOSSDisplayIso, which is empty for
        // bookings with no OSS entry or a storno entry.
        case BuchungListeOrderBy.OSS:
          return
            (descending ?
              liste.OrderByDescending(x => GetSondermeldungOSSDisplayIso<T>(x.SondermeldungOSS)).ThenByDescending(x => x.Nummer) :
              liste.OrderBy(x => GetSondermeldungOSSDisplayIso<T>(x.SondermeldungOSS)).ThenBy(x => x.Nummer)).ToList<T>();

        // These three columns take their key from the caller's orderByValue.
        case BuchungListeOrderBy.Steuerschluessel:
        case BuchungListeOrderBy.Kostenstelle:
        case BuchungListeOrderBy.Kostentraeger:
          return
            (descending ?
              liste.OrderByDescending(x => orderByValue(x, orderBy)).ThenByDescending(x => x.Nummer) :
              liste.OrderBy(x => orderByValue(x, orderBy)).ThenBy(x => x.Nummer)).ToList<T>();

        default:
          return liste.ToList<T>();
      }
    }

    /// <summary>
    /// Checks an account pair for asset postings. The pair passes when an account has an
    /// asset-related function (Anlagevermoegen, PoolGWG, the disposal, proceeds and write-off
    /// functions listed), or when LeistungsAfaKonto and LeistungsAfaGKonto are paired with each
    /// other. The result is false when both accounts are null, when both have only first-group
    /// functions, or when their functions are not listed.
    /// </summary>
    public static bool IsAnlagValidBuchungskonten(Sachkonto skKto, Sachkonto skGKto)
    {
      bool result = false;
      if (skKto != null)
      {
        switch (skKto.Funktion)
        {
              // keine Kontrolle  
          case Kontenfunktionen.GSt_neue_Fassung:
          case Kontenfunktionen.HinzurechnungIABSoll:
          case Kontenfunktionen.HinzurechnungIABHaben:
          case Kontenfunktionen.RueckgaengigmachungIABKonto:
          case Kontenfunktionen.RueckgaengigmachungIABGKonto:
          case Kontenfunktionen.IABKonto:
          case Kontenfunktionen.IABGKonto:
          case Kontenfunktionen.Darlehenskonto:
          case Kontenfunktionen.AktiveLatenteSteuer:
          case Kontenfunktionen.PassiveLatenteSteuer:
          case Kontenfunktionen.ErtragLatenteSteuer:
          case Kontenfunktionen.AufwandLatenteSteuer:
          case Kontenfunktionen.PassiveLatenteSteuerRST:
          case Kontenfunktionen.AufwandLatenteSteuerRST:
          case Kontenfunktionen.AHKMinderungMitKfz:
          case Kontenfunktionen.AHKMinderungOhneKfz:
          case Kontenfunktionen.Privatkonto:
          case Kontenfunktionen.Kapitalkonto:
            break;

          // Keine Kontrolle bzw. alles OK außer LA
          case Kontenfunktionen.Anlagevermoegen:
          case Kontenfunktionen.PoolGWG:
          case Kontenfunktionen.ErloesAnlagenVerkauf:
          case Kontenfunktionen.ErloesAnlagenVerkaufBuchverlust:
          case Kontenfunktionen.AbgangBuchGewinn:
          case Kontenfunktionen.AbgangBuchVerlust:
          case Kontenfunktionen.Zuschreibung:
          case Kontenfunktionen.KorrekturBilMoG:
          case Kontenfunktionen.UebertragWGAusserplanmAfA:
          case Kontenfunktionen.IabBildungAhkKonto:
          case Kontenfunktionen.IabBildungAhkGKonto:
          case Kontenfunktionen.AhkAlternativ:
          case Kontenfunktionen.BpAnpassung:
          case Kontenfunktionen.ManuelleAbschreibung:
          case Kontenfunktionen.AbgangIvgBv:
          case Kontenfunktionen.AbgangIvgBg:
          case Kontenfunktionen.AbgangFaBv:
          case Kontenfunktionen.AbgangFaBg:
          case Kontenfunktionen.ErloeseIvgVerkaufBv:
          case Kontenfunktionen.ErloeseIvgVerkaufBg:
          case Kontenfunktionen.ErloeseFaVerkaufBv:
          case Kontenfunktionen.ErloeseFaVerkaufBg:
          case Kontenfunktionen.EgErloesStFreiSaVerkaufBg:
          case Kontenfunktionen.EgErloesStFreiSaVerkaufBv:
            result = true;
            break;

          // Gegenkonten müssen zusammenpassen
          case Kontenfunktionen.LeistungsAfaKonto:
            // A LeistungsAfa account passes only opposite its counterpart function on the other
            // account.
            result = (skGKto != null && skGKto.Funktion == Kontenfunktionen.LeistungsAfaGKonto);
            break;
          case Kontenfunktionen.LeistungsAfaGKonto:
            result = (skGKto != null && skGKto.Funktion == Kontenfunktionen.LeistungsAfaKonto);
            break;
        }
      }

      // The GKonto check runs second and overwrites the Konto verdict whenever the GKonto's
      // function is in the asset group or is one of the two LeistungsAfa functions; first-group
      // and unlisted functions leave it untouched. Example: Konto Anlagevermoegen with GKonto
      // LeistungsAfaKonto gives false, because that GKonto needs a Konto with LeistungsAfaGKonto.
      if (skGKto != null)
      {
        switch (skGKto.Funktion)
        {
          // keine Kontrolle  
          case Kontenfunktionen.GSt_neue_Fassung:
          case Kontenfunktionen.HinzurechnungIABSoll:
          case Kontenfunktionen.HinzurechnungIABHaben:
          case Kontenfunktionen.RueckgaengigmachungIABKonto:
          case Kontenfunktionen.RueckgaengigmachungIABGKonto:
          case Kontenfunktionen.IABKonto:
          case Kontenfunktionen.IABGKonto:
          case Kontenfunktionen.Darlehenskonto:
          case Kontenfunktionen.AktiveLatenteSteuer:
          case Kontenfunktionen.PassiveLatenteSteuer:
          case Kontenfunktionen.ErtragLatenteSteuer:
          case Kontenfunktionen.AufwandLatenteSteuer:
          case Kontenfunktionen.PassiveLatenteSteuerRST:
          case Kontenfunktionen.AufwandLatenteSteuerRST:
          case Kontenfunktionen.AHKMinderungMitKfz:
          case Kontenfunktionen.AHKMinderungOhneKfz:
          case Kontenfunktionen.Privatkonto:
          case Kontenfunktionen.Kapitalkonto:
            break;

          // Keine Kontrolle bzw. alles OK außer LA
          case Kontenfunktionen.Anlagevermoegen:
          case Kontenfunktionen.PoolGWG:
          case Kontenfunktionen.ErloesAnlagenVerkauf:
          case Kontenfunktionen.ErloesAnlagenVerkaufBuchverlust:
          case Kontenfunktionen.AbgangBuchGewinn:
          case Kontenfunktionen.AbgangBuchVerlust:
          case Kontenfunktionen.Zuschreibung:
          case Kontenfunktionen.KorrekturBilMoG:
          case Kontenfunktionen.UebertragWGAusserplanmAfA:
          case Kontenfunktionen.IabBildungAhkKonto:
          case Kontenfunktionen.IabBildungAhkGKonto:
          case Kontenfunktionen.AhkAlternativ:
          case Kontenfunktionen.BpAnpassung:
          case Kontenfunktionen.ManuelleAbschreibung:
          case Kontenfunktionen.AbgangIvgBv:
          case Kontenfunktionen.AbgangIvgBg:
          case Kontenfunktionen.AbgangFaBv:
          case Kontenfunktionen.AbgangFaBg:
          case Kontenfunktionen.ErloeseIvgVerkaufBv:
          case Kontenfunktionen.ErloeseIvgVerkaufBg:
          case Kontenfunktionen.ErloeseFaVerkaufBv:
          case Kontenfunktionen.ErloeseFaVerkaufBg:
          case Kontenfunktionen.EgErloesStFreiSaVerkaufBg:
          case Kontenfunktionen.EgErloesStFreiSaVerkaufBv:
            result = true;
            break;

          // Gegenkonten müssen zusammenpassen
          case Kontenfunktionen.LeistungsAfaKonto:
            result = (skKto != null && skKto.Funktion == Kontenfunktionen.LeistungsAfaGKonto);
            break;

          case Kontenfunktionen.LeistungsAfaGKonto:
            result = (skKto != null && skKto.Funktion == Kontenfunktionen.LeistungsAfaKonto);
            break;
        }
      }

      return result;
    }

    /// <summary>
    /// Tests whether a booking falls into the date range for the chosen search-date type; both
    /// bounds are inclusive.
    /// </summary>
    public static bool HasBuchungValidSearchDate(BuchungSearchDates buchungSearchDate, IBuchungSearchDate umbbase, DateTime beginn, DateTime ende, bool ifPossibleUsePeriodenbuchhaltung)
    {
      if (umbbase == null)
        throw new ArgumentNullException("umbbase");

      // Both bounds at DateTime.MinValue means no filter, so every booking matches.
      if (beginn == DateTime.MinValue && ende == DateTime.MinValue)
        return true;

      DateTime belegdatum = umbbase.Belegdatum;
      // When the caller asks for it, a Fibu booking with a Periodendatum after NullDate.Value is
      // tested on that period date instead of Belegdatum.
      if (ifPossibleUsePeriodenbuchhaltung && umbbase.Typ == BuchungBilanzTypen.Finanzbuchhaltung && umbbase.Periodendatum > NullDate.Value)
        belegdatum = umbbase.Periodendatum;
      bool belegdatumCorrect = (belegdatum < beginn) || (belegdatum > ende) ? false : true;
      // Leistungsdatum and Rechnungseingang count only for Fibu bookings, and only when they are
      // set and inside the range.
      bool leistungsdatum = (umbbase.Typ != BuchungBilanzTypen.Finanzbuchhaltung) || (umbbase.Leistungsdatum == DateTime.MinValue) || (umbbase.Leistungsdatum < beginn) || (umbbase.Leistungsdatum > ende) ? false : true;
      bool rechnungseingang = (umbbase.Typ != BuchungBilanzTypen.Finanzbuchhaltung) || (umbbase.Rechnungseingang == DateTime.MinValue) || (umbbase.Rechnungseingang < beginn) || (umbbase.Rechnungseingang > ende) ? false : true;

      switch (buchungSearchDate)
      {
        case BuchungSearchDates.Default:
          // Default: non-Fibu bookings match on Belegdatum. Fibu bookings match on Leistungsdatum
          // when it is set, or on Belegdatum when no Leistungsdatum exists; a set Leistungsdatum
          // outside the range therefore fails even when Belegdatum is inside.
          return (umbbase.Typ != BuchungBilanzTypen.Finanzbuchhaltung && belegdatumCorrect) ||
            ((belegdatumCorrect && umbbase.Leistungsdatum == DateTime.MinValue) || leistungsdatum);
        case BuchungSearchDates.OnlyBelegdatum:
          return belegdatumCorrect;
        case BuchungSearchDates.OnlyLeistungsdatum:
          return leistungsdatum;
        case BuchungSearchDates.OnlyRechnungseingang:
          return rechnungseingang;
        case BuchungSearchDates.LeistungsdatumRechnungseingang:
          return leistungsdatum || rechnungseingang;
        case BuchungSearchDates.BelegdatumLeistungsdatum:
          return belegdatumCorrect || leistungsdatum;
        case BuchungSearchDates.BelegdatumRechnungseingang:
          return belegdatumCorrect || rechnungseingang;
        case BuchungSearchDates.BelegdatumLeistungsdatumRechnungseingang:
          return belegdatumCorrect || leistungsdatum || rechnungseingang;
        // Uses the date the booking reports under according to its own UStVAPreferredDate;
        // bookings marked NoUStVA never match.
        case BuchungSearchDates.UStVA:
          bool notForUStVA;
          DateTime ustvaDate = GetDatumBuchungUStVAWert(umbbase, out notForUStVA);
          if (notForUStVA)
            return false;

          return !(ustvaDate < beginn) && !(ustvaDate > ende);
        default:
          throw new ArgumentException(string.Format("Suchdatumstyp '{0}' unbekannt.", buchungSearchDate));
      }
    }

    /// <summary>
    /// Last day of the month after the given date. AddMonths moves first, then the day is replaced
    /// by that month's length: any day in March gives 30 April, and 31 January gives the end of
    /// February (28 or 29).
    /// </summary>
    public static DateTime CreateUStVALeistungsmonatPlus1(DateTime leistungsdatum)
    {
      leistungsdatum = leistungsdatum.AddMonths(1);
      return new DateTime(leistungsdatum.Year, leistungsdatum.Month, DateTime.DaysInMonth(leistungsdatum.Year, leistungsdatum.Month));
    }

    /// <summary>
    /// Uses the preferred date stored on the booking itself.
    /// </summary>
    public static DateTime GetDatumBuchungUStVAWert(IBuchungSearchDate buchung, out bool isNotForUStVA)
    {
      return GetDatumBuchungUStVAWert(buchung, buchung.UStVAPreferredDate, out isNotForUStVA);
    }

    /// <summary>
    /// The Belegdatum choice prefers Periodendatum for Fibu bookings when it is after
    /// NullDate.Value. NoUStVA and any unlisted value fall back to that same date, but only NoUStVA
    /// sets isNotForUStVA.
    /// </summary>
    public static DateTime GetDatumBuchungUStVAWert(IBuchungSearchDate buchung, BuchungUStVAPreferredDate preferredDate, out bool isNotForUStVA)
    {
      if (buchung == null)
        throw new ArgumentNullException("buchung");

      switch (preferredDate)
      {
        case BuchungUStVAPreferredDate.Belegdatum:
          isNotForUStVA = false;
          return (buchung.Typ == BuchungBilanzTypen.Finanzbuchhaltung && buchung.Periodendatum > NullDate.Value) ? buchung.Periodendatum : buchung.Belegdatum;

        case BuchungUStVAPreferredDate.Leistungsdatum:
          isNotForUStVA = false;
          return buchung.Leistungsdatum;

        case BuchungUStVAPreferredDate.Rechnungseingang:
          isNotForUStVA = false;
          return buchung.Rechnungseingang;

        case BuchungUStVAPreferredDate.LeistungsmonatPlus1:
          isNotForUStVA = false;
          return CreateUStVALeistungsmonatPlus1(buchung.Leistungsdatum);

        case BuchungUStVAPreferredDate.NoUStVA:
        default:
          isNotForUStVA = (preferredDate == BuchungUStVAPreferredDate.NoUStVA);
          return (buchung.Typ == BuchungBilanzTypen.Finanzbuchhaltung && buchung.Periodendatum > NullDate.Value) ? buchung.Periodendatum : buchung.Belegdatum;
      }
    }

    /// <summary>
    /// Works out which UStVA date a booking should use, writes it to umb.UStVAPreferredDate, and
    /// returns the tax removal and entry dates plus the dates a user could switch to. It requires a
    /// loaded Wirtschaftsjahr and, when a Steuerschluessel id is set, the loaded key with its
    /// period data; otherwise it throws ArgumentException. The removal and entry dates stay
    /// MinValue unless the tax actually shifts between months.
    /// </summary>
    public static void InvestigateUStVAPreferredDate(BuchungBilanzBase umb, out DateTime ausbuchungSteuer, out DateTime einbuchungSteuer, out List<BuchungUStVAPreferredDate> potentialChangeableDates)
    {
      if (umb == null)
        throw new ArgumentNullException("umb");

      if (umb.Wirtschaftsjahr == null)
        throw new ArgumentException(string.Format("Bei der Buchung (Id: {0}) ist das Wirtschaftsjahr nicht geladen.", umb.Id), "umb");

      if (umb.SteuerschluesselId > 0 && umb.Steuerschluessel == null)
        throw new ArgumentException(string.Format("Bei der Buchung (Id: {0}) ist eine SteuerschluesselId angegeben aber der Steuerschluessel ist null", umb.Id), "umb");

      if (umb.Steuerschluessel != null && !umb.Steuerschluessel.DatenLoaded)
        throw new ArgumentException(string.Format("Bei der Buchung (Id: {0}) sind die Zeitraumsdaten des angegebenen Steuerschluessels nicht geladen.", umb.Id), "umb");

      // Starting choice: Leistungsdatum when set, otherwise Belegdatum; the early returns below
      // keep it.
      BuchungUStVAPreferredDate result = umb.Leistungsdatum > DateTime.MinValue ?
        BuchungUStVAPreferredDate.Leistungsdatum : BuchungUStVAPreferredDate.Belegdatum;
      ausbuchungSteuer = DateTime.MinValue;
      einbuchungSteuer = DateTime.MinValue;

      potentialChangeableDates = new List<BuchungUStVAPreferredDate>();
      try
      {
        // Tax accrual bookings themselves get NoUStVA.
        if (umb.Buchungscode == Buchungscodes.SteuerabgrenzungEinbuchung || umb.Buchungscode == Buchungscodes.SteuerabgrenzungAusbuchung)
        {
          result = BuchungUStVAPreferredDate.NoUStVA;
          return;
        }

        // A NoUStVA setting on a booking with Quelle UebergabeUmbAusJAB is kept.
        if (umb.Quelle == Buchungsquellen.UebergabeUmbAusJAB && umb.UStVAPreferredDate == BuchungUStVAPreferredDate.NoUStVA)
        {
          result = BuchungUStVAPreferredDate.NoUStVA;
          return;
        }

        // Without both account ids, a tax key, or key data valid on the tax date, the starting
        // choice stands and both dates stay MinValue.
        if (umb.KontoId == 0 || umb.GKontoId == 0)
          return;

        Steuerschluessel steuerschluessel = umb.Steuerschluessel;
        if (steuerschluessel == null)
          return;

        // Key data is looked up for the date from GetDatumBuchungSteuer (Leistungsdatum, otherwise
        // Belegdatum) in the chart of accounts of the Wirtschaftsjahr.
        ISteuerschluesseldaten steuerschluesselDaten =
          steuerschluessel.FindDatenWithPlanId(BuchungBilanz.GetDatumBuchungSteuer(umb), umb.Wirtschaftsjahr.KontenplanId);
        if (steuerschluesselDaten == null)
          return;

        // Input tax: removal on Leistungsdatum (otherwise Belegdatum); entry and reported date on
        // Rechnungseingang when set (otherwise Belegdatum).
        if (steuerschluesselDaten.Steuerbereich == Steuerbereiche.VST) // vSt
        {
          ausbuchungSteuer = (umb.Leistungsdatum > DateTime.MinValue) ? umb.Leistungsdatum : umb.Belegdatum;
          einbuchungSteuer = (umb.Rechnungseingang > DateTime.MinValue) ? umb.Rechnungseingang : umb.Belegdatum;
          result = (umb.Rechnungseingang > DateTime.MinValue) ? BuchungUStVAPreferredDate.Rechnungseingang : BuchungUStVAPreferredDate.Belegdatum;
        }

        else if (steuerschluesselDaten.Steuerbereich == Steuerbereiche.UST)
        {
          // Output tax: both dates and the choice follow Leistungsdatum, otherwise Belegdatum.
          ausbuchungSteuer = (umb.Leistungsdatum > DateTime.MinValue) ? umb.Leistungsdatum : umb.Belegdatum;
          einbuchungSteuer = (umb.Leistungsdatum > DateTime.MinValue) ? umb.Leistungsdatum : umb.Belegdatum;
          result = (umb.Leistungsdatum > DateTime.MinValue) ? BuchungUStVAPreferredDate.Leistungsdatum : BuchungUStVAPreferredDate.Belegdatum;
        }

        else if (steuerschluesselDaten.Steuerbereich == Steuerbereiche.B13mVST ||
          steuerschluesselDaten.Steuerbereich == Steuerbereiche.B13oVST)
        {
          // Belegdatum ist immer möglich
          if (!potentialChangeableDates.Contains(BuchungUStVAPreferredDate.Belegdatum))
            potentialChangeableDates.Add(BuchungUStVAPreferredDate.Belegdatum);

          // Offers every date that any 13b case could use, limited to dates the booking actually
          // has; duplicates are skipped.
          foreach (UStVA13BSachverhalt sachverhalt in UStVA13BSachverhalt.GetSachverhalte())
          {
            switch (sachverhalt.AbgrenzungsbuchungDate)
            {
              case UStVA13BSachverhaltAbgrenzungsbuchungDate.Rechnungseingang:
                if (umb.Rechnungseingang > DateTime.MinValue && !potentialChangeableDates.Contains(BuchungUStVAPreferredDate.Rechnungseingang))
                  potentialChangeableDates.Add(BuchungUStVAPreferredDate.Rechnungseingang);
                break;
              case UStVA13BSachverhaltAbgrenzungsbuchungDate.LeistungsmonatPlus1:
                if (umb.Leistungsdatum > DateTime.MinValue && !potentialChangeableDates.Contains(BuchungUStVAPreferredDate.LeistungsmonatPlus1))
                  potentialChangeableDates.Add(BuchungUStVAPreferredDate.LeistungsmonatPlus1);
                break;
              case UStVA13BSachverhaltAbgrenzungsbuchungDate.Default:
              default:
                if (umb.Leistungsdatum > DateTime.MinValue && !potentialChangeableDates.Contains(BuchungUStVAPreferredDate.Leistungsdatum))
                  potentialChangeableDates.Add(BuchungUStVAPreferredDate.Leistungsdatum);
                break;
            }
          }

          UStVA13BSachverhalt sachverhaltpg13B;
          // The case selected by umb.UStVA13B decides the dates, using the input-tax rule, the
          // month-plus-one rule or the output-tax rule. Without a match, the starting choice stays
          // and the dates remain MinValue.
          if (UStVA13BSachverhalt.TryGetPg13B(umb.UStVA13B, out sachverhaltpg13B))
          {
            switch (sachverhaltpg13B.AbgrenzungsbuchungDate)
            {
              case UStVA13BSachverhaltAbgrenzungsbuchungDate.Rechnungseingang:
                ausbuchungSteuer = (umb.Leistungsdatum > DateTime.MinValue) ? umb.Leistungsdatum : umb.Belegdatum;
                einbuchungSteuer = (umb.Rechnungseingang > DateTime.MinValue) ? umb.Rechnungseingang : umb.Belegdatum;
                result = (umb.Rechnungseingang > DateTime.MinValue) ? BuchungUStVAPreferredDate.Rechnungseingang : BuchungUStVAPreferredDate.Belegdatum;
                break;

              case UStVA13BSachverhaltAbgrenzungsbuchungDate.LeistungsmonatPlus1:
                if (umb.Leistungsdatum == DateTime.MinValue)
                {
                  ausbuchungSteuer = umb.Belegdatum;
                  einbuchungSteuer = umb.Belegdatum;
                  result = BuchungUStVAPreferredDate.Belegdatum;
                }
                else
                {
                  // Entry moves to the last day of the month after Leistungsdatum only if that day
                  // is earlier than Belegdatum. Example: Leistungsdatum 10 May with Belegdatum 20
                  // July gives entry on 30 June and LeistungsmonatPlus1; with Belegdatum 15 June
                  // the entry stays on the Belegdatum.
                  DateTime einbu = CreateUStVALeistungsmonatPlus1(umb.Leistungsdatum);
                  ausbuchungSteuer = umb.Leistungsdatum > DateTime.MinValue ? umb.Leistungsdatum : umb.Belegdatum;
                  einbuchungSteuer = einbu < umb.Belegdatum ? einbu : umb.Belegdatum;
                  result = einbu < umb.Belegdatum ? BuchungUStVAPreferredDate.LeistungsmonatPlus1 : BuchungUStVAPreferredDate.Belegdatum;
                }
                break;

              case UStVA13BSachverhaltAbgrenzungsbuchungDate.Default:
              default:
                ausbuchungSteuer = (umb.Leistungsdatum > DateTime.MinValue) ? umb.Leistungsdatum : umb.Belegdatum;
                einbuchungSteuer = (umb.Leistungsdatum > DateTime.MinValue) ? umb.Leistungsdatum : umb.Belegdatum;
                result = (umb.Leistungsdatum > DateTime.MinValue) ? BuchungUStVAPreferredDate.Leistungsdatum : BuchungUStVAPreferredDate.Belegdatum;
                break;
            }
          }
        }
        else if (steuerschluesselDaten.Steuerbereich == Steuerbereiche.EUmVST || steuerschluesselDaten.Steuerbereich == Steuerbereiche.EUoVST)
        {
          // Same month-plus-one rule as the 13b case; without a Leistungsdatum everything stays on
          // Belegdatum.
          if (umb.Leistungsdatum == DateTime.MinValue)
          {
            ausbuchungSteuer = umb.Belegdatum;
            einbuchungSteuer = umb.Belegdatum;
            result = BuchungUStVAPreferredDate.Belegdatum;
          }
          else
          {
            DateTime einbuchung = CreateUStVALeistungsmonatPlus1(umb.Leistungsdatum);
            ausbuchungSteuer = umb.Leistungsdatum > DateTime.MinValue ? umb.Leistungsdatum : umb.Belegdatum;
            einbuchungSteuer = einbuchung < umb.Belegdatum ? einbuchung : umb.Belegdatum;
            result = einbuchung < umb.Belegdatum ? BuchungUStVAPreferredDate.LeistungsmonatPlus1 : BuchungUStVAPreferredDate.Belegdatum;
          }
        }

        else if (steuerschluesselDaten.Steuerbereich == Steuerbereiche.A13)
        {
          // A13 follows the output-tax rule: Leistungsdatum, otherwise Belegdatum.
          ausbuchungSteuer = (umb.Leistungsdatum > DateTime.MinValue) ? umb.Leistungsdatum : umb.Belegdatum;
          einbuchungSteuer = (umb.Leistungsdatum > DateTime.MinValue) ? umb.Leistungsdatum : umb.Belegdatum;
          result = (umb.Leistungsdatum > DateTime.MinValue) ? BuchungUStVAPreferredDate.Leistungsdatum : BuchungUStVAPreferredDate.Belegdatum;
        }

        // A half-set pair is treated as no shift.
        if (ausbuchungSteuer == DateTime.MinValue || einbuchungSteuer == DateTime.MinValue)
        {
          ausbuchungSteuer = DateTime.MinValue;
          einbuchungSteuer = DateTime.MinValue;
        }

        // Months are compared as year*100+month, so month 3 of year Y gives Y*100+3. When removal
        // and entry both fall in the Belegdatum's month, nothing shifts and both dates are
        // cleared.
        int belegdatum = umb.Belegdatum.Year * 100 + umb.Belegdatum.Month;
        if (belegdatum == ausbuchungSteuer.Year * 100 + ausbuchungSteuer.Month
          && belegdatum == einbuchungSteuer.Year * 100 + einbuchungSteuer.Month)
        {
          ausbuchungSteuer = DateTime.MinValue;
          einbuchungSteuer = DateTime.MinValue;
        }

        // Equal dates mean no shift either; two MinValue values stay as they are.
        if (ausbuchungSteuer == einbuchungSteuer)
        {
          ausbuchungSteuer = DateTime.MinValue;
          einbuchungSteuer = DateTime.MinValue;
        }
      }
      finally
      {
        // The finally block runs on every return, including the early ones, so
        // umb.UStVAPreferredDate is always written and the chosen value always ends up among the
        // options.
        umb.UStVAPreferredDate = result;
        if (!potentialChangeableDates.Contains(result))
          potentialChangeableDates.Add(result);
      }
    }

    /// <summary>
    /// Leistungsdatum wird verwendet wenn vorhanden, ansonsten Belegdatum
    /// </summary>
    public static DateTime GetDatumBuchungSteuer(IBuchungSearchDate buchung)
    {
      // This is the date GetDatumBuchungSteuer returns for looking up tax key data; a
      // Leistungsdatum counts only when it is after NullDate.Value.
      if (buchung == null)
        throw new ArgumentNullException("buchung");

      return buchung.Leistungsdatum > NullDate.Value ? buchung.Leistungsdatum : buchung.Belegdatum;
    }


    #endregion

    #region private classes und structs

    /// <summary>
    /// Helfer Structur um die jeweiligen Felder mit den Booleanflags zu synchronisieren
    /// </summary>
    [Serializable]
    [Flags()]
    private enum HauptBooleanProperties : byte
    {
      /// <summary>
      /// The values are distinct single bits that fill all eight bits of the byte, so each flag can
      /// be set or cleared on its own.
      /// </summary>
      None = 0,
      TeilbuchungenLoaded = 1,
      HasDokumente = 2,
      HasKommentare = 4,
      HasInfoBriefKommentare = 8,
      MultiBuchungVerrechnungLoaded = 16,
      UStVAMinderungLoaded = 32,
      SondermeldungOSSLoaded = 64,
      IsDefinedVorprogrammKorrekturZaehler = 128
    }

    /// <summary>
    /// Reads a nullable field: null while its flag is clear, otherwise the stored value.
    /// </summary>
    private Nullable<T> GetFieldValue<T>(HauptBooleanProperties fieldFlag, T fieldValue) where T : struct
    {
      return ((this.booleanProperty & fieldFlag) == 0) ? (Nullable<T>)null : fieldValue;
    }

    /// <summary>
    /// Writing null clears the flag and stores default(T), which is 0 for int; any other value sets
    /// the flag and stores the value.
    /// </summary>
    private void SetFieldValue<T>(HauptBooleanProperties fieldFlag, ref T fieldValue, T? value) where T : struct
    {
      if (value == null)
        this.booleanProperty &= ~fieldFlag;
      else
        this.booleanProperty |= fieldFlag;

      fieldValue = value ?? default(T);
    }

    /// <summary>
    /// Country code used when sorting by OSS: empty for no entry or a storno entry, otherwise the
    /// origin country when it is set, else the destination country, formatted by GetDisplayIso.
    /// </summary>
    internal static string GetSondermeldungOSSDisplayIso<T>(BuchungSondermeldungOSSSimple oss) where T : BuchungBilanz
    {
      if (oss == null || oss.IsStorno)
        return string.Empty;

      if (string.IsNullOrEmpty(oss.UrsprungslandISO))
        return BuchungSondermeldungOSSSimple.GetDisplayIso(oss.BestimmungslandISO, oss.BestimmungslandKennung);
      else
        return BuchungSondermeldungOSSSimple.GetDisplayIso(oss.UrsprungslandISO, oss.UrsprungslandKennung);
    }

    #endregion

  }
}
