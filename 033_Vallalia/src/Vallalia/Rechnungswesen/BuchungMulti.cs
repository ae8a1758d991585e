using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using Vallalia.ComponentModel;

namespace Vallalia.Rechnungswesen
{
  /// <summary>
  /// Entspricht einer Buchung mit KontenHaupt/-unter
  /// Für Übersichtbarkeit und um weniger Problembewusstsein bei Änderungen über PropertyChanged Event da zu haben,
  /// wird diese Klasse verwendet
  /// Dabei gibt es für jede Buchung immer eine Haupt- und eine Unterbuchung.
  /// </summary>
  [Serializable]
  public class BuchungMulti : Vallalia.Rechnungswesen.BuchungMultiBase
  {
    public new BuchungBilanz BuchungHaupt
    {
      get { return base.BuchungHaupt as BuchungBilanz; }
      set { base.BuchungHaupt = value; }
    }

    public new BuchungBilanz BuchungUnter
    {
      get { return base.BuchungUnter as BuchungBilanz; }
      set { base.BuchungUnter = value; }
    }

    private readonly List<BuchungBilanz> eventsLogged = new List<BuchungBilanz>();
    private long initBuchungHauptMandantId;
    private long initBuchungUnterMandantId;

    /// <summary>
    /// Mandant-Id der Haupt-Buchung
    /// </summary>
    public long InitBuchungHauptMandantId
    {
      get
      {
        return initBuchungHauptMandantId;
      }
    }

    /// <summary>
    /// Mandant-Id der Unter-Buchung
    /// </summary>
    public long InitBuchungUnterMandantId
    {
      get
      {
        return initBuchungUnterMandantId;
      }
    }

    /// <summary>
    /// Liefert die zugehörigen Buchung
    /// </summary>
    /// <param name="buchungId"></param>
    /// <returns>Gibt null zurück wenn die Id nicht verwendet wird</returns>
    public BuchungBilanz GetLinkedBuchung(long buchungId)
    {
      if (this.BuchungHauptId == buchungId)
        return this.BuchungUnter;
      else if (this.BuchungUnterId == buchungId)
        return this.BuchungHaupt;

      return null;
    }

    /// <summary>
    /// Liefert die zugehörigen Buchung
    /// </summary>
    /// <param name="buchung"></param>
    /// <returns>Gibt null zurück wenn die Id nicht verwendet wird</returns>
    public BuchungBilanz GetLinkedBuchung(BuchungBilanz buchung)
    {
      if (object.ReferenceEquals(this.BuchungHaupt, buchung))
        return this.BuchungUnter;
      else if (object.ReferenceEquals(this.BuchungUnter, buchung))
        return this.BuchungHaupt;

      return null;
    }

    /// <exception cref="System.ArgumentNullException" />
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void AddLogPropertyChangedEvent(BuchungBilanz buchung)
    {
      if (buchung == null)
        throw new System.ArgumentNullException("buchung");

      // Subscribing once per booking keeps a second Add from attaching a duplicate handler, which
      // would copy the same change twice per event.
      if (!this.eventsLogged.Contains(buchung))
      {
        buchung.PropertyChanged += new PropertyChangedEventHandler(this.buchungLogged_PropertyChanged);
        this.eventsLogged.Add(buchung);
      }
    }

    /// <exception cref="System.ArgumentNullException" />
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void RemLogPropertyChangedEvent(BuchungBilanz buchung)
    {
      if (buchung == null)
        throw new System.ArgumentNullException("buchung");

      if (this.eventsLogged.Contains(buchung))
      {
        // The removal uses a fresh delegate on the same instance method; .NET matches delegates by
        // target and method, so this detaches the handler added above.
        buchung.PropertyChanged -= new PropertyChangedEventHandler(this.buchungLogged_PropertyChanged);
        this.eventsLogged.Remove(buchung);
      }
    }

    /// <exception cref="System.ArgumentNullException" />
    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool IsLoggedPropertyChangedEvent(BuchungBilanz buchung)
    {
      if (buchung == null)
        throw new System.ArgumentNullException("buchung");

      return this.eventsLogged.Contains(buchung);
    }

    /// <exception cref="System.ArgumentNullException" />
    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool AssignLinkedBuchung(BuchungBilanz buchung)
    {
      if (buchung == null)
        throw new System.ArgumentNullException("buchung");

      BuchungBilanz linkedParent;
      // Returns false without copying when the booking is neither the Haupt- nor the Unterbuchung
      // of this pair, for example when the sender is not a BuchungBilanz.
      if ((linkedParent = this.GetLinkedBuchung(buchung)) == null)
        return false;

      // Alle die selben Wert
      linkedParent.Typ = buchung.Typ;
      linkedParent.BetragTyp = buchung.BetragTyp;
      linkedParent.Belegnummer = buchung.Belegnummer;
      linkedParent.Belegnummer2 = buchung.Belegnummer2;
      linkedParent.Belegdatum = buchung.Belegdatum;
      linkedParent.Faelligdatum = buchung.Faelligdatum;
      linkedParent.Ueberleitungsart = buchung.Ueberleitungsart;
      linkedParent.SbExport = buchung.SbExport;
      linkedParent.Buchungscode = buchung.Buchungscode;
      // Plain Copy ohne Hintergedanken
      linkedParent.FremdwaehrungBetrag = buchung.FremdwaehrungBetrag;
      linkedParent.FremdwaehrungKurs = buchung.FremdwaehrungKurs;
      if (buchung.FremdwaehrungLand != null)
      {
        // Wenn die verlinkte Buchung eine Änderung am FremdwaehrungLand hat, die Changed zu setzen ist,
        // wir aber nicht mir Id zuweisen (ist nicht enthalten und gibt sonst aus dem angezeigten Verlauf
        // nicht nachvollziebar).
        // In diesem Fall drehen wir den Grund-Merker zurück!
        bool changed = linkedParent.Changed || (buchung.FremdwaehrungLandId != linkedParent.FremdwaehrungLandId);
        linkedParent.FremdwaehrungLand = buchung.FremdwaehrungLand;
        linkedParent.Changed = changed;
      }
      else
        linkedParent.FremdwaehrungLandId = buchung.FremdwaehrungLandId;
      linkedParent.Betrag = buchung.Betrag;

      // Drehe das Soll/Haben auf den Gegenpart
      switch (buchung.SollHaben)
      {
        case SollHabenKennzeichen.Soll:
          linkedParent.SollHaben = SollHabenKennzeichen.Haben;
          break;

        case SollHabenKennzeichen.Haben:
          linkedParent.SollHaben = SollHabenKennzeichen.Soll;
          break;

        case SollHabenKennzeichen.Unbekannt:
          break;

        default:
          break;
      }

      // Wichtig ohne Init auf != 1 zu setzten falls irgendwas berechnen will
      linkedParent.Menge = buchung.Menge;

      return true;
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    protected override void EndInitialize()
    {
      base.EndInitialize();

      // The Mandant ids are captured once, after initialization, and 0 is stored when a booking is
      // missing. Later changes to the bookings' MandantId are not reflected here.
      this.initBuchungHauptMandantId = (this.BuchungHaupt != null) ? this.BuchungHaupt.MandantId : 0;
      this.initBuchungUnterMandantId = (this.BuchungUnter != null) ? this.BuchungUnter.MandantId : 0;
    }

    [OnDeserialized]
    internal void OnDeSerialized2(StreamingContext context)
    {
      // The event handler is not serialized along with the bookings, so after deserialization each
      // logged booking is subscribed again to restore the sync to its paired entry.
      foreach (var bLog in this.eventsLogged)
      {
        bLog.PropertyChanged += new PropertyChangedEventHandler(this.buchungLogged_PropertyChanged);
      }
    }

    private void buchungLogged_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // A sender that is not a BuchungBilanz arrives as null, and AssignLinkedBuchung then throws
      // ArgumentNullException.
      this.AssignLinkedBuchung(sender as BuchungBilanz);
    }
  }
}
