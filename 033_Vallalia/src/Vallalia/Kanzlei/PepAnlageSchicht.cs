/*
 * Models a shift of a PepAnlage with its working parts (PepPartie) and the per-day time records
 * (PepZeiterfassung), and also a PepTaetigkeit with its Sachbearbeiter list. Times are minutes
 * since midnight, so a shift whose ZeitBis exceeds 1440 runs past midnight. PepAnlageSchicht holds
 * template partien, per-day partien copied from those templates when a day is first read, and time
 * records nested by Taetigkeit and day. Entries are not removed from these lists; they are flagged
 * Geloescht, and most readers skip flagged ones. Validation messages are recomputed on each read,
 * and setters raise InputErrorMessage notifications except while Initializing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Vallalia.Kanzlei
  {
  #region PepAnlageSchicht
  /// <summary>
  /// Days are DateTime dictionary keys used exactly as passed, so callers must pass the same
  /// DateTime value, including any time part, to reach the same day.
  /// </summary>
  public class PepAnlageSchicht : PepAnlageSchichtBase
    {
    #region master
    /// <summary>
    /// Extra message set through the internal setter; InputErrorMessage returns it only when every
    /// built-in check passes.
    /// </summary>
    private string inputErrorMessage;

    /// <summary>
    /// Template partien of the shift; they get no Datum here and are copied into partienDict when
    /// GetPartien first reads a day.
    /// </summary>
    private readonly List<PepPartie> stammPartien;
    /// <summary>
    /// Partien per day; GetPartien creates a day's list and never removes it, and deleted partien
    /// stay in it with Geloescht set.
    /// </summary>
    private readonly Dictionary<DateTime, List<PepPartie>> partienDict;
    /// <summary>
    /// Time records per Taetigkeit, then per day. AddSbZuordnung flags a day's old records before
    /// adding new ones for one Sachbearbeiter, so within this class the live records of a day list
    /// share one Sachbearbeiter.
    /// </summary>
    private readonly Dictionary<PepTaetigkeit, Dictionary<DateTime, List<PepZeiterfassung>>> zeiterfassungenDict;
    #endregion
    #region constructor
    [EditorBrowsable(EditorBrowsableState.Never)]
    public PepAnlageSchicht()
      {
      // Both constructors run this, so the three collections are never null.
      this.stammPartien = new List<PepPartie>();
      this.partienDict = new Dictionary<DateTime, List<PepPartie>>();
      this.zeiterfassungenDict = new Dictionary<PepTaetigkeit, Dictionary<DateTime, List<PepZeiterfassung>>>();
      }

    public PepAnlageSchicht(PepAnlage anlage)
      : this()
      {
      // An Anlage is required because the day totals and CheckTaetigkeitenBesetzt read
      // Anlage.AlleTaetigkeiten.
      if (anlage == null) throw new ArgumentNullException("anlage");

      this.Anlage = anlage;
      }
    #endregion
    #region properties
    /// <summary>
    /// Narrows the base Anlage to PepAnlage; the cast throws InvalidCastException if the base holds
    /// another type.
    /// </summary>
    public new PepAnlage Anlage
      {
      get
        {
        return (PepAnlage) base.Anlage;
        }
      internal set { base.Anlage = value; }
      }

    public override string Name
      {
      get
        {
        return base.Name;
        }
      set
        {
        // Assigning the current value returns early, so a no-op assignment raises nothing.
        if (base.Name == value) return;

        base.Name = value;

        // InputErrorMessage checks the name, so it is re-announced, except while Initializing.
        if (Initializing) return;

        OnPropertyChanged("InputErrorMessage");
        }
      }

    public override bool ZeitManuell
      {
      get
        {
        return base.ZeitManuell;
        }
      set
        {
        if (base.ZeitManuell == value) return;

        base.ZeitManuell = value;

        if (this.Initializing) return;

        // Switching to manual clears the fixed times to 0, and each assignment raises its own
        // notifications. Switching back flags every live template partie Geloescht. Manual mode
        // skips the fixed-time checks, so the zeros do not fail validation.
        if (value)
          this.ZeitVon = this.ZeitBis = 0;
        else
          foreach (PepPartie stammPartie in this.GetStammPartien())
            stammPartie.Geloescht = true;

        OnPropertyChanged("InputErrorMessage");
        }
      }

    public override int ZeitVon
      {
      get
        {
        return base.ZeitVon;
        }
      set
        {
        if (base.ZeitVon == value) return;
    
        base.ZeitVon = value;

        if (Initializing) return;

        OnPropertyChanged("InputErrorMessage");
        }
      }

    public override int ZeitBis
      {
      get
        {
        return base.ZeitBis;
        }
      set
        {
        if (base.ZeitBis == value) return;

        base.ZeitBis = value;

        if (Initializing) return;

        // Tagesuebergreifend and ZeitBisEingabe are both derived from ZeitBis, so bindings on
        // both must be told to refresh here.
        OnPropertyChanged("Tagesuebergreifend");
        OnPropertyChanged("ZeitBisEingabe");
        OnPropertyChanged("InputErrorMessage");
        }
      }

    public int ZeitBisEingabe
      {
      get
        {
        // Shows the end as a clock time of the next day when the shift crosses midnight: ZeitBis
        // 1800 reads as 360, i.e. 06:00.
        return this.Tagesuebergreifend ? this.ZeitBis - 24 * 60 :
          this.ZeitBis;
        }
      set
        {
        // Adds 1440 only if the shift is already overnight, so the entered clock time keeps the
        // current day flag; entering 300 on an overnight shift stores 1740.
        this.ZeitBis = this.Tagesuebergreifend ?
          value + 24 * 60 : value;
        }
      }

    public bool Tagesuebergreifend
      {
      get
        {
        // Overnight means the end lies strictly after 1440; ZeitBis of exactly 1440 is midnight of
        // the same day.
        return this.ZeitBis > 24*60;
        }
      set
        {
        // Turning the flag off subtracts 1440 only when the shift is overnight, so setting it off
        // twice changes nothing.
        if (value)
          {
          // Turning it on moves the end into the next day. An end of 0 becomes 1441, not 1440,
          // because 1440 would fail the > 1440 test and the flag would read false again.
          if (this.ZeitBis <= 24*60)
            this.ZeitBis += this.ZeitBis == 0 ? 24*60+1 : 24*60;
          }
        else
          if (this.ZeitBis > 24*60)
            this.ZeitBis -= 24*60;
        }
      }

    public bool IsValid
      {
      get
        {
        // Same checks in the same order as InputErrorMessage, but without the stored message, so
        // IsValid can be true while InputError is true. Deleted shifts are not checked.
        if (Geloescht) return true;

        if (string.IsNullOrEmpty(this.Name))
          return false;
        if (this.ZeitManuell)
          {
          // A manual shift needs at least one live template partie; its own ZeitVon and ZeitBis
          // are not checked.
          if (this.GetStammPartienCount() < 1)
            return false;
          }
        else
          {
          // Fixed times: start and displayed end must lie in 0..1440, and start must be strictly
          // before ZeitBis. Example: 1320 to 1800 passes (the end reads 360), and 480 to 480 fails
          // as equal.
          if (this.ZeitVon < 0 || this.ZeitVon > 24*60)
            return false;
          if (this.ZeitBisEingabe < 0 || this.ZeitBisEingabe > 24*60)
            return false;
          if (this.ZeitVon == this.ZeitBis)
            return false;
          if (this.ZeitVon > this.ZeitBis)
            return false;
          }

        return true;
        }
      }

    public string InputErrorMessage
      {
      get
        {
        // Returns the message of the first failing check only, so one problem is shown at a time.
        if (Geloescht) return string.Empty;

        if (string.IsNullOrEmpty(this.Name))
          return "Bitte Name eingeben";
        if (this.ZeitManuell)
          {
          if (this.GetStammPartienCount() < 1)
            return "Bei manueller Schicht muss es mindestens eine Partie (Arbeitsabschnitt) geben";
          }
        else
          {
          if (this.ZeitVon < 0 || this.ZeitVon > 24*60)
            return "Schichtbeginn ist nicht zwischen 00:00 und 24:00";
          if (this.ZeitBisEingabe < 0 || this.ZeitBisEingabe > 24*60)
            return "Schichtende ist nicht zwischen 00:00 und 24:00";
          if (this.ZeitVon == this.ZeitBis)
            return "Schichtbeginn und Schichtende können nicht gleich sein";
          if (this.ZeitVon > this.ZeitBis)
            return "Schichtende kann nicht vor Schichtbeginn sein";
          }
        return this.inputErrorMessage;
        }
      internal set
        {
        // The stored text raises a notification only when it changes, and not while Initializing.
        if (this.inputErrorMessage == value) return;

        this.inputErrorMessage = value;

        if (Initializing) return;

        OnPropertyChanged("InputErrorMessage");
        }
      }

    public bool InputError
      {
      get
        {
        // Includes the externally set message, because it reads InputErrorMessage.
        return !string.IsNullOrEmpty(this.InputErrorMessage);
        }
      }

    public IEnumerable<PepZeiterfassung> AllZeiterfassungen
      {
      get
        {
        // Yields every record, including ones flagged Geloescht, across all Taetigkeiten and days
        // in dictionary order.
        foreach (Dictionary<DateTime, List<PepZeiterfassung>> dDict in this.zeiterfassungenDict.Values)
          foreach (List<PepZeiterfassung> sbList in dDict.Values)
            foreach (PepZeiterfassung zeierf in sbList)
              yield return zeierf;
        }
      }

    public IEnumerable<PepZeiterfassung> AllZuordnungen
      {
      get
        {
        // Yields at most one record per Taetigkeit and day: the first live one in list order,
        // which stands for that day's assignment.
        foreach (Dictionary<DateTime, List<PepZeiterfassung>> dDict in this.zeiterfassungenDict.Values)
          foreach (List<PepZeiterfassung> sbList in dDict.Values)
            foreach (PepZeiterfassung zeierf in sbList)
              if (!zeierf.Geloescht)
                {
                yield return zeierf;
                break;
                }
        }
      }

    public IEnumerable<DrariRia.Sachbearbeiter> AllSachbearbeiter
      {
      get
        {
        // Takes one Sachbearbeiter per Taetigkeit and day, so the same person can appear more than
        // once.
        foreach (PepZeiterfassung zeierf in this.AllZuordnungen)
          yield return zeierf.Sachbearbeiter;
        }
      }

    public IEnumerable<PepPartie> AllPartien
      {
      get
        {
        // Templates first, then the partien of every day; deleted ones are included.
        foreach (PepPartie stammPartie in this.stammPartien)
          yield return stammPartie;
        foreach (List<PepPartie> pList in this.partienDict.Values)
          foreach (PepPartie partie in pList)
            yield return partie;
        }
      }

    public bool ZeitenChanged
      {
      get
        {
        // Checks every record and partie, including deleted ones, and returns on the first Changed
        // flag.
        foreach (PepZeiterfassung zeierf in AllZeiterfassungen)
          if (zeierf.Changed) return true;

        foreach (PepPartie partie in AllPartien)
          if (partie.Changed) return true;

        return false;
        }
      }

    public List<PepPartie> StammPartien
      {
      // The live list is returned, so changes made through it act on this shift directly.
      get { return this.stammPartien; }
      }

    internal Dictionary<DateTime, List<PepPartie>> PartienDict
      {
      get { return this.partienDict; }
      }

    internal Dictionary<PepTaetigkeit, Dictionary<DateTime, List<PepZeiterfassung>>> ZeiterfassungenDict
      {
      get { return this.zeiterfassungenDict; }
      }
    #endregion Properties

    #region methods
    public override string ToString()
      {
      return this.Name;
      }

    public IEnumerable<PepZeiterfassung> GetZuordnungen(DateTime tag)
      {
      // For each Taetigkeit, takes the first live record of the day in insertion order. Unlike
      // GetZeiterfassungen, the list is not sorted first. Taetigkeiten without a list for that day
      // are skipped.
      foreach (Dictionary<DateTime, List<PepZeiterfassung>> dDict in this.zeiterfassungenDict.Values)
        {
        List<PepZeiterfassung> sbList;
        if (!dDict.TryGetValue(tag, out sbList)) continue;

        foreach (PepZeiterfassung zeierf in sbList)
          if (!zeierf.Geloescht)
            {
            yield return zeierf;
            break;
            }
        }
      }

    public IEnumerable<PepZeiterfassung> GetZeiterfassungen(PepTaetigkeit taetigkeit, DateTime tag)
      {
      Dictionary<DateTime, List<PepZeiterfassung>> dDict;
      // A missing Taetigkeit or day yields an empty sequence, not null.
      if (!this.zeiterfassungenDict.TryGetValue(taetigkeit, out dDict))
        yield break;

      List<PepZeiterfassung> sbList;
      if (!dDict.TryGetValue(tag, out sbList))
        yield break;

      // Sorts the stored list in place with the default comparer when enumeration starts, so
      // GetFirstZeiterfassung and GetLastZeiterfassung see this order.
      sbList.Sort();
      foreach (PepZeiterfassung zeierf in sbList)
        if (!zeierf.Geloescht)
          yield return zeierf;
      }

    public int GetSumArbeitZeiterfassungen(PepTaetigkeit taetigkeit, DateTime tag)
      {
      // Worked minutes are the summed lengths of the time-valid live records. Example: records
      // 360–720 and 780–1020 give 360 + 240 = 600.
      int result = 0;
      foreach (PepZeiterfassung zeierf in this.GetZeiterfassungen(taetigkeit, tag))
        if (zeierf.IsZeitValid)
          result += zeierf.ZeitBis - zeierf.ZeitVon;
      return result;
      }

    public int GetSumArbeitZeiterfassungen(PepAnlageGruppe gruppe, DateTime tag)
      {
      int result = 0;
      // Sums the per-Taetigkeit totals over the group's Taetigkeiten.
      foreach (PepTaetigkeit taetigkeit in gruppe.AlleTaetigkeiten)
        result += this.GetSumArbeitZeiterfassungen(taetigkeit, tag);
      return result;
      }
    public int GetSumArbeitZeiterfassungen(DateTime tag)
      {
      int result = 0;
      // Sums the totals over all Taetigkeiten of the Anlage.
      foreach (PepTaetigkeit taetigkeit in this.Anlage.AlleTaetigkeiten)
        result += this.GetSumArbeitZeiterfassungen(taetigkeit, tag);
      return result;
      }

    public int GetSumPauseZeiterfassungen(PepTaetigkeit taetigkeit, DateTime tag)
      {
      int result = 0;
      // bis holds the end of the previous valid record, and each later valid record adds the gap
      // from that end to its own start. With 360–720 and 780–1020, bis becomes 720, the second
      // record adds 780 − 720 = 60, and bis moves to 1020.
      int? bis = null, von = null;
      foreach (PepZeiterfassung zeierf in this.GetZeiterfassungen(taetigkeit, tag))
        {
        if (zeierf.IsZeitValid)
          {
          if (!bis.HasValue)
            bis = zeierf.ZeitBis;
          else 
            von = zeierf.ZeitVon;

          if (bis.HasValue && von.HasValue)
            {
            result += von.Value - bis.Value;
            bis = zeierf.ZeitBis;
            }
          }
        }
      return result;
      }

    public int GetSumPauseZeiterfassungen(PepAnlageGruppe gruppe, DateTime tag)
      {
      int result = 0;
      foreach (PepTaetigkeit taetigkeit in gruppe.AlleTaetigkeiten)
        result += this.GetSumPauseZeiterfassungen(taetigkeit, tag);
      return result;
      }
    public int GetSumPauseZeiterfassungen(DateTime tag)
      {
      int result = 0;
      foreach (PepTaetigkeit taetigkeit in this.Anlage.AlleTaetigkeiten)
        result += this.GetSumPauseZeiterfassungen(taetigkeit, tag);
      return result;
      }

    public PepZeiterfassung GetZeiterfassung(PepTaetigkeit taetigkeit, DateTime tag,
      PepPartie partie, bool createIfNotExists)
      {
      // Returns the live record of this day linked to partie. Failing that, and only if
      // createIfNotExists is set, it reuses a live record without partie or appends a new one for
      // the last live record's Sachbearbeiter. With no day list or no live record, it returns null
      // even when asked to create.
      if (partie == null) throw new ArgumentNullException("partie");

      Dictionary<DateTime, List<PepZeiterfassung>> dDict;
      if (!this.zeiterfassungenDict.TryGetValue(taetigkeit, out dDict))
        return null;

      List<PepZeiterfassung> sbList;
      if (!dDict.TryGetValue(tag, out sbList))
        return null;

      PepZeiterfassung mitPartie = null;
      // Keeps the Sachbearbeiter of the last live record so that a new record can be made for the
      // same person.
      DrariRia.Sachbearbeiter sb = null;
      foreach (PepZeiterfassung zeierf in sbList)
        if (!zeierf.Geloescht)
          {
          if (zeierf.Partie == partie) return zeierf;
          if (zeierf.Partie == null) mitPartie = zeierf; // Falls keine Zeiterfassung mit Partie vorhanden wird diese verwendet. z.B. Partie nachträglich gelöscht.
          sb = zeierf.Sachbearbeiter;
          }

      if (!createIfNotExists) return null;

      PepZeiterfassung result = null;
      if (mitPartie != null)
        {
        result = mitPartie;
        // Linking the partie-less record avoids adding a second record for the same slot.
        result.Partie = partie;
        }
      else if (sb != null)
        {
        result = new PepZeiterfassung(this, tag, taetigkeit, sb, partie);
        sbList.Add(result);
        }
      if (result != null)
        {
        // Times come from the partie on both paths and overwrite whatever the reused record held.
        result.ZeitVon = partie.ZeitVon;
        result.ZeitBis = partie.ZeitBis;
        }
      return result;
      }
    #region ContainsZeiterfassungen
    public bool ContainsZeiterfassungen(PepTaetigkeit taetigkeit, DateTime tag)
      {
      // True when the day has at least one live record for this Taetigkeit; as it goes through
      // GetZeiterfassungen, it also sorts the day list.
      return GetFirstZeiterfassung(taetigkeit, tag) != null;
      }

    public bool ContainsZeiterfassungen(PepAnlageGruppe gruppe, DateTime tag)
      {
      // True as soon as any Taetigkeit of the group has a live record that day.
      foreach (PepTaetigkeit taetigkeit in gruppe.AlleTaetigkeiten)
        if (this.ContainsZeiterfassungen(taetigkeit, tag))
          return true;

      return false;
      }

    public bool ContainsZeiterfassungen(DateTime tag)
      {
      foreach (PepTaetigkeit taetigkeit in this.Anlage.AlleTaetigkeiten)
        if (this.ContainsZeiterfassungen(taetigkeit, tag))
          return true;

      return false;
      }
    #endregion
    #region GetFirst/LastZeiterfassung
    public PepZeiterfassung GetFirstZeiterfassung(PepTaetigkeit taetigkeit, DateTime tag)
      {
      // Returns the first live record in sorted order, or null.
      foreach (PepZeiterfassung zeierf in this.GetZeiterfassungen(taetigkeit, tag))
        return zeierf;
      return null;
      }

    public PepZeiterfassung GetLastZeiterfassung(PepTaetigkeit taetigkeit, DateTime tag)
      {
      // Walks the whole sorted sequence to keep the last live record.
      PepZeiterfassung last = null;
      foreach (PepZeiterfassung zeierf in this.GetZeiterfassungen(taetigkeit, tag))
        last = zeierf;
      return last;
      }
    #endregion
    #region StammPartien
    public IEnumerable<PepPartie> GetStammPartien()
      {
      // As this is an iterator, the in-place sort runs when enumeration starts, not at the call.
      this.stammPartien.Sort();
      foreach (PepPartie stammPartie in this.stammPartien)
        if (!stammPartie.Geloescht)
          yield return stammPartie;
      }

    public int GetStammPartienCount()
      {
      int result = 0;
      // Counts live templates without sorting the list.
      foreach (PepPartie stammPartie in this.stammPartien)
        if (!stammPartie.Geloescht)
          result++;
      return result;
      }

    public PepPartie GetStammPartieBefore(PepPartie stammPartie)
      {
      if (stammPartie == null) throw new ArgumentNullException("partie");

      // A partie that is not a template of this shift gives null. After sorting, the loop walks to
      // earlier entries and returns the nearest live one with valid times.
      if (!this.stammPartien.Contains(stammPartie)) return null;
      this.stammPartien.Sort();
      for (int i = this.stammPartien.IndexOf(stammPartie) - 1; i >= 0; i--)
        {
        PepPartie p = this.stammPartien[i];
        if (!p.Geloescht && p.IsZeitValid)
          return p;
        }
      return null;
      }

    public PepPartie GetStammPartieAfter(PepPartie stammPartie)
      {
      if (stammPartie == null) throw new ArgumentNullException("partie");

      // Same as GetStammPartieBefore, but walks towards later entries.
      if (!this.stammPartien.Contains(stammPartie)) return null;
      this.stammPartien.Sort();
      for (int i = this.stammPartien.IndexOf(stammPartie) + 1; i < this.stammPartien.Count; i++)
        {
        PepPartie p = this.stammPartien[i];
        if (!p.Geloescht && p.IsZeitValid)
          return p;
        }
      return null;
      }

    public PepPartie AddStammPartie()
      {
      // The new template gets no Datum and no times here.
      var partie = new PepPartie(this);
      this.stammPartien.Add(partie);
      return partie;
      }

    public bool RemoveStammPartie(PepPartie partie)
      {
      // Only templates of this shift are flagged. The partie stays in the list, and day partien
      // already copied from it are left unchanged.
      if (!this.stammPartien.Contains(partie)) return false;

      partie.Geloescht = true;

      return true;
      }
    #endregion StammPartien
    #region Partien
    public IEnumerable<PepPartie> GetPartien(DateTime tag)
      {
      List<PepPartie> pList;
      // As this is an iterator, the day list is created and filled only when enumeration starts; a
      // call that is never enumerated changes nothing.
      if (!this.partienDict.TryGetValue(tag, out pList))
        {
        pList = new List<PepPartie>(GetStammPartienCount());
        this.partienDict.Add(tag, pList);
        }
      int count = GetPartienCount(tag);
      // A day with no live partien is seeded with copies of the live templates' times, in template
      // sort order.
      if (count == 0)
        {
        foreach (PepPartie stammPartie in this.GetStammPartien())
          {
          PepPartie partie = new PepPartie(this, tag)
            {
            ZeitVon = stammPartie.ZeitVon,
            ZeitBis = stammPartie.ZeitBis
            };
          pList.Add(partie);
          }
        }
      else
        {
        // A day with fewer live partien than live templates is topped up with blank partien
        // without times. Example: 3 live templates and 1 live day partie add 2 blanks. A day with
        // more live partien is left as it is.
        int refill = GetStammPartienCount() - count;
        if (refill > 0)
          {
          for (int i = 0; i < refill; i++)
            pList.Add(new PepPartie(this, tag));
          }
        }
      // Sorting puts timed partien first, by start then end, and blank ones last (see CompareTo).
      pList.Sort();
      foreach (PepPartie partie in pList)
        if (!partie.Geloescht)
          yield return partie;
      }

    public int GetPartienCount(DateTime tag)
      {
      List<PepPartie> pList;
      // A missing day counts 0 without creating its list, unlike GetPartien.
      if (!this.partienDict.TryGetValue(tag, out pList))
        return 0;

      int result = 0;
      foreach (PepPartie partie in pList)
        if (!partie.Geloescht)
          result++;
      return result;
      }

    public int GetSumArbeitPartien(DateTime tag)
      {
      int result = 0;
      // Reads through GetPartien, so summing a day can seed or top up its partien.
      foreach (PepPartie partie in GetPartien(tag))
        if (partie.IsZeitValid)
          result += partie.ZeitBis - partie.ZeitVon;
      return result;
      }

    public int GetSumPausePartien(DateTime tag)
      {
      int result = 0;
      // Same gap summing as GetSumPauseZeiterfassungen, applied to the day's valid partien in sort
      // order.
      int? bis = null, von = null;
      foreach (PepPartie partie in GetPartien(tag))
        {
        if (partie.IsZeitValid)
          {
          if (!bis.HasValue)
            bis = partie.ZeitBis;
          else
            von = partie.ZeitVon;

          if (bis.HasValue && von.HasValue)
            {
            result += von.Value - bis.Value;
            bis = partie.ZeitBis;
            }
          }
        }
      return result;
      }

    public PepPartie GetPartieBefore(PepPartie partie)
      {
      if (partie == null) throw new ArgumentNullException("partie");

      List<PepPartie> pList;
      // The partie's Datum selects the day list; a partie that is not in that list gives null.
      if (!this.partienDict.TryGetValue(partie.Datum, out pList))
        return null;
      if (!pList.Contains(partie)) return null;
      pList.Sort();
      // Walks to earlier entries and returns the nearest live partie with valid times.
      for (int i = pList.IndexOf(partie) - 1; i >= 0; i--)
        {
        PepPartie p = pList[i];
        if (!p.Geloescht && p.IsZeitValid)
          return p;
        }
      return null;
      }

    public PepPartie GetPartieAfter(PepPartie partie)
      {
      if (partie == null) throw new ArgumentNullException("partie");

      List<PepPartie> pList;
      if (!this.partienDict.TryGetValue(partie.Datum, out pList))
        return null;
      if (!pList.Contains(partie)) return null;
      pList.Sort();
      // Walks to later entries and returns the nearest live partie with valid times.
      for (int i = pList.IndexOf(partie) + 1; i <= pList.Count - 1; i++)
        {
        PepPartie p = pList[i];
        if (!p.Geloescht && p.IsZeitValid)
          return p;
        }
      return null;
      }
    #endregion Partien

    public void AddSbZuordnung(DrariRia.Sachbearbeiter sb, PepTaetigkeit taetigkeit, DateTime tag)
      {
      // Replaces the assignment of taetigkeit on tag with sb. It creates the nested dictionary
      // entries as needed, flags the day's existing records Geloescht, then adds fresh records.
      if (sb == null) throw new ArgumentNullException("sb");
      if (taetigkeit == null) throw new ArgumentNullException("taetigkeit");

      Dictionary<DateTime, List<PepZeiterfassung>> dDict;
      if (!this.zeiterfassungenDict.TryGetValue(taetigkeit, out dDict))
        {
        dDict = new Dictionary<DateTime, List<PepZeiterfassung>>();
        this.zeiterfassungenDict.Add(taetigkeit, dDict);
        }

      List<PepZeiterfassung> sbList;
      if (!dDict.TryGetValue(tag, out sbList))
        {
        sbList = new List<PepZeiterfassung>();
        dDict.Add(tag, sbList);
        }

      // Flagging instead of clearing keeps the old records visible to AllZeiterfassungen and
      // ZeitenChanged.
      foreach (PepZeiterfassung erf in sbList) erf.Geloescht = true;

      if (this.ZeitManuell)
        {
        bool created = false;
        // Manual shift: adds one record per time-valid partie of the day, carrying that partie's
        // times. Enumerating GetPartien here may seed the day from the templates.
        foreach (PepPartie partie in GetPartien(tag))
          if (partie.IsZeitValid)
            {
            PepZeiterfassung zeierf = new PepZeiterfassung(this, tag, taetigkeit, sb, partie)
              {
              ZeitVon = partie.ZeitVon,
              ZeitBis = partie.ZeitBis
              };
            sbList.Add(zeierf);
            created = true;
            }
        // With no valid partie, a single record without partie or times keeps the assignment;
        // GetZeiterfassung can later attach it to a partie.
        if (!created)
          sbList.Add(new PepZeiterfassung(this, tag, taetigkeit, sb, null));
        }
      else
        {
        // Fixed shift: adds one record starting at ZeitVon.
        PepZeiterfassung zeierf1 = new PepZeiterfassung(this, tag, taetigkeit, sb, null);
        sbList.Add(zeierf1);
        zeierf1.ZeitVon = this.ZeitVon;
        // Overnight shifts are split at midnight. With 1320 to 1800, this day gets 1320–1440 and
        // the next day gets 0–360, after that day's existing records are flagged too.
        if (this.Tagesuebergreifend)
          {
          zeierf1.ZeitBis = 24*60;
          DateTime tag2 = tag.AddDays(1);
          if (!dDict.TryGetValue(tag2, out sbList))
            {
            sbList = new List<PepZeiterfassung>();
            dDict.Add(tag2, sbList);
            }
          foreach (PepZeiterfassung erf in sbList) erf.Geloescht = true;
          PepZeiterfassung zeierf2 = new PepZeiterfassung(this, tag2, taetigkeit, sb, null)
            {
            ZeitVon = 0,
            ZeitBis = this.ZeitBis - 24*60
            };
          sbList.Add(zeierf2);
          }
        else
          zeierf1.ZeitBis = this.ZeitBis;
        }
      }

    public bool RemoveSbZuordnung(PepTaetigkeit taetigkeit, DateTime tag)
      {
      Dictionary<DateTime, List<PepZeiterfassung>> dDict;
      // Returns true only if at least one live record was flagged. A missing Taetigkeit or day, or
      // a day with only deleted records, returns false.
      if (!this.zeiterfassungenDict.TryGetValue(taetigkeit, out dDict))
        return false;

      List<PepZeiterfassung> sbList;
      if (!dDict.TryGetValue(tag, out sbList))
        return false;

      bool result = false;
      foreach (PepZeiterfassung zeierf in sbList)
        if (!zeierf.Geloescht)
          {
          zeierf.Geloescht = true;
          result = true;
          }

      return result;
      }

    public bool CheckTaetigkeitenBesetzt(IEnumerable<DateTime> tage, bool onlyMussTaetigkeiten)
      {
      if (tage == null) throw new ArgumentNullException("tage");

      // Each considered Taetigkeit needs a live record on every listed day, and with
      // onlyMussTaetigkeiten only those with Muss set are checked. An empty day list returns true.
      foreach (PepTaetigkeit taet in Anlage.AlleTaetigkeiten)
        {
        if (!onlyMussTaetigkeiten || taet.Muss)
          foreach (DateTime tag in tage)
              if (!this.ContainsZeiterfassungen(taet, tag))
                return false;
        }

      return true;
      }

    public string CheckZeit(PepZeiterfassungBase erfassung)
      {
      if (erfassung == null) throw new ArgumentNullException("erfassung");

      {
      // Dispatches on the runtime type: a time record checks itself, and a partie checks its range
      // and then overlap with its neighbours. Any other type gives an empty string.
      PepZeiterfassung zeierf = erfassung as PepZeiterfassung;
      if (zeierf != null)
        return zeierf.CheckZeit();
      }

      {
      PepPartie partie = erfassung as PepPartie;
      if (partie != null)
        {
        string result = partie.CheckZeit();
        if (!string.IsNullOrEmpty(result))
          return result;

        // A Datum of DateTime.MinValue marks a template, whose neighbours come from the template
        // list; other partien are compared within their day list. Neighbours are the nearest live,
        // time-valid ones in sort order, tested with ZeitOverlapContainerZeit.
        if (partie.Datum == DateTime.MinValue)
          {
          PepPartie pB = GetStammPartieBefore(partie);
          if (pB != null && PepZeiterfassung.ZeitOverlapContainerZeit(partie.ZeitVon, partie.ZeitBis, pB.ZeitVon, pB.ZeitBis))
            return "Die eingegebene Arbeitszeit überschneidet sich mit der vorherigen Partie.";
          PepPartie pA = GetStammPartieAfter(partie);
          if (pA != null && PepZeiterfassung.ZeitOverlapContainerZeit(partie.ZeitVon, partie.ZeitBis, pA.ZeitVon, pA.ZeitBis))
            return "Die eingegebene Arbeitszeit überschneidet sich mit der nächsten Partie.";
          }
        else
          {
          PepPartie pB = GetPartieBefore(partie);
          if (pB != null && PepZeiterfassung.ZeitOverlapContainerZeit(partie.ZeitVon, partie.ZeitBis, pB.ZeitVon, pB.ZeitBis))
            return "Die eingegebene Arbeitszeit überschneidet sich mit der vorherigen Partie.";
          PepPartie pA = GetPartieAfter(partie);
          if (pA != null && PepZeiterfassung.ZeitOverlapContainerZeit(partie.ZeitVon, partie.ZeitBis, pA.ZeitVon, pA.ZeitBis))
            return "Die eingegebene Arbeitszeit überschneidet sich mit der nächsten Partie.";
          }
        }
      }
      return string.Empty;
      }
    #endregion
    }
  #endregion
  #region PepPartie
  /// <summary>
  /// Either a template without day or a copy for one day, with times in minutes within a single
  /// day.
  /// </summary>
  public class PepPartie : PepZeiterfassungBase, IComparable<PepPartie>
    {
    #region constructor
    [EditorBrowsable(EditorBrowsableState.Never)]
    public PepPartie()
      {
      }

    internal PepPartie(PepAnlageSchicht schicht)
      {
      if (schicht == null) throw new ArgumentNullException("schicht");

      // Datum is not set by this constructor.
      this.Schicht = schicht;
      }

    internal PepPartie(PepAnlageSchicht schicht, DateTime tag)
      : this(schicht)
      {
      Datum = tag;
      }
    #endregion
    #region properties
    public new PepAnlageSchicht Schicht
      {
      get
        {
        return (PepAnlageSchicht) base.Schicht;
        }
      internal set { base.Schicht = value; }
      }

    public bool IsZeitValid
      {
      // Valid exactly when CheckZeit returns an empty string.
      get { return string.IsNullOrEmpty(CheckZeit()); }
      }
    #endregion
    #region methods
    public string CheckZeit()
      {
      // Both times must lie in 0..1440 and start must precede end, so a partie cannot cross
      // midnight. Example: 1320–1440 passes, and 1320–60 fails with the end-before-start message.
      int zeit = ZeitVon;
      if (zeit < 0 || zeit > 24 * 60)
        return "Arbeitsbeginn ist nicht zwischen 00:00 und 24:00.";
      zeit = ZeitBis;
      if (zeit < 0 || zeit > 24 * 60)
        return "Arbeitsende ist nicht zwischen 00:00 und 24:00.";
      if (ZeitVon == ZeitBis)
        return "Arbeitsbeginn und Arbeitsende können nicht gleich sein.";
      if (ZeitVon > ZeitBis)
        return "Arbeitsende kann nicht vor Arbeitsbeginn sein.";

      return string.Empty;
      }
    #endregion methods
    #region IComparable<PepPartie> implementation
    public int CompareTo(PepPartie other)
      {
      // Partien with times sort by start, then end. Partien without times sort after them, and two
      // without times compare equal.
      if (IsZeitDefined && other.IsZeitDefined)
        if (ZeitVon == other.ZeitVon)
          return ZeitBis.CompareTo(other.ZeitBis);
        else
          return ZeitVon.CompareTo(other.ZeitVon);

      if (other.IsZeitDefined)
        return 1;

      if (IsZeitDefined)
        return -1;

      return 0;
      }

    private bool IsZeitDefined
      {
      // Counts as defined when either time is above 0, so a partie from 0 to 0 is treated as
      // blank.
      get { return ZeitVon > 0 || ZeitBis > 0; }
      }
    #endregion IComparable<PepPartie> implementation
    }
  #endregion
  #region PepTaetigkeit
  public class PepTaetigkeit : PepTaetigkeitBase
    {
    #region master
    private readonly Stammdaten.SachbearbeiterCollection sachbearbeiter;
    private string inputErrorMessage;
    #endregion
    #region constructor
    public PepTaetigkeit()
      {
      this.sachbearbeiter = new Stammdaten.SachbearbeiterCollection();
      // Later list changes mark the Taetigkeit Changed through this handler, which ignores them
      // while Initializing.
      this.sachbearbeiter.ListChanged += Sachbearbeiter_ListChanged;
      }
    #endregion
    #region properties
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override byte[] SBIDs
      {
      get
        {
        // While Initializing, the stored bytes are returned unchanged; afterwards they are rebuilt
        // from the collection on every read.
        if (Initializing)
          return base.SBIDs;

        if (this.sachbearbeiter.Count == 0)
          return null;
        // Each Id's BitConverter bytes go into one 8-byte slot per Sachbearbeiter, in collection
        // order. Example: three entries give 24 bytes at offsets 0, 8 and 16. An empty collection
        // gives null.
        var result = new byte[this.sachbearbeiter.Count * sizeof(long)];
        int i = 0;
        foreach (Stammdaten.Sachbearbeiter sb in this.sachbearbeiter)
          {
          BitConverter.GetBytes(sb.Id).CopyTo(result, i);
          i += sizeof(long);
          }
        return result;
        }
      set { base.SBIDs = value; }
      }

    public override string Name
      {
      get { return base.Name; }
      set
        {
        if (base.Name == value) return;

        base.Name = value;

        if (Initializing) return;

        // InputErrorMessage checks the name, so it is re-announced, except while Initializing.
        OnPropertyChanged("InputErrorMessage");
        }
      }

    public override int Nummer
      {
      get
        {
        return base.Nummer;
        }
      set
        {
        if (base.Nummer == value) return;

        base.Nummer = value;

        if (Initializing) return;

        // InputErrorMessage checks Nummer, so it is re-announced.
        OnPropertyChanged("InputErrorMessage");
        }
      }

    public Stammdaten.SachbearbeiterCollection Sachbearbeiter
      {
      get { return this.sachbearbeiter; }
      }

    public bool IsValid
      {
      get
        {
        if (Geloescht) return true;

        if (string.IsNullOrEmpty(this.Name))
          return false;
        // Nummer must be positive; deleted Taetigkeiten are not checked.
        if (this.Nummer <= 0)
          return false;

        return true;
        }
      }

    public string InputErrorMessage
      {
      get
        {
        if (Geloescht) return string.Empty;

        if (string.IsNullOrEmpty(this.Name))
          return "Bitte Name eingeben";
        if (this.Nummer <= 0)
          return "Bitte Nummer eingeben";
        // The stored message shows only when name and Nummer pass.
        return this.inputErrorMessage;
        }
      internal set
        {
        if (this.inputErrorMessage == value) return;

        this.inputErrorMessage = value;

        if (Initializing) return;

        OnPropertyChanged("InputErrorMessage");
        }
      }

    public bool InputError
      {
      get
        {
        return !string.IsNullOrEmpty(this.InputErrorMessage);
        }
      }
    #endregion Properties
    #region event handlers
    private void Sachbearbeiter_ListChanged(object sender, ListChangedEventArgs e)
      {
      if (Initializing) return;

      // Only structural list changes mark the Taetigkeit Changed; ItemChanged and the
      // property-descriptor events are ignored.
      switch (e.ListChangedType)
        {
        case ListChangedType.Reset:
        case ListChangedType.ItemAdded:
        case ListChangedType.ItemDeleted:
        case ListChangedType.ItemMoved:
          Changed = true;
          OnPropertyChanged(new PropertyChangedEventArgs("Sachbearbeiter"));
          break;
        }
      }
    #endregion event handlers
    }
  #endregion
  }
