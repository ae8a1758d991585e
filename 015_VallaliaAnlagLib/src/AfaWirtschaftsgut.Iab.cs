/*
 * Adds IAB handling to a depreciable asset, along with some unrelated helpers: the IAB date and
 * its three-year window, the IAB amounts, the RGM values, and sums of deduction and disposal
 * bookings read from the Sb and Hb booking collections. Most results are computed on each read
 * from buchungenSbCol and buchungenHbCol, or from the master object stammMand and its current
 * financial year or AfA period. Setting IABGrundRGM immediately recomputes every RGM field through
 * BelegeRGMWerte, so the IAB amounts and the current period should be in place before the reason
 * is assigned. The file also maintains a change history (changesCollection), address presence
 * checks, planning-change flags and a collection of Fk interest entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

using Vallalia.BaseObjects;
using Vallalia.Connector;
using Vallalia.DALC.WObjects;
using Vallalia.DALC;
using Vallalia.RobotDA01;

using Vallalia.KanzleiLib;
using Vallalia.Messaging;

using vallalia.appstatistics;
using Vallalia.BusinessObjects;
using Vallalia.Common.Controls;
using Vallalia.Rechnungswesen.Buchen;
using Vallalia.Rechnungswesen.Lib;
using DrariRia;
using Vallalia.Rechnungswesen;

namespace Vallalia.Anlag.Lib {
  public partial class AfaWirtschaftsgut : Rechnungswesen.Wirtschaftsgut, INotifyPropertyChanged {

    /// <summary>
    /// Gibt an, das es sich hierbei um ein temporäres Wirtschaftsgut handelt,
    /// welches nur für die Dauer der IAB Abbildung im Memory vorbereitet wurde,
    /// auch soll das Wirtschaftsgut nicht lange in eine Collection eingetragen sein.
    /// </summary>
    public bool IsTemporaeresWg => (IAB == true
                && buchungenSbCol.Count == 0
                && buchungenHbCol.Count == 0
                && IABId == 0);

    public int IABDatumJahr => IABDatum.Year;
    /// <summary>
    /// Pass-through override; it adds no behaviour beyond the base property, as do the other plain
    /// overrides below.
    /// </summary>
    public override DateTime IABDatum {
      get => base.IABDatum;
      set => base.IABDatum = value;
    }

    /// <summary>
    /// Keeps the full date three years after IABDatum. An IABDatum in year Y gives a last IAB year
    /// of Y+3, which feeds both year checks below.
    /// </summary>
    public System.DateTime IABLetztesJahr => IABDatum.AddYears(3);

    /// <summary>
    /// True only for exactly the last year (Y+3). Earlier years and later years both return false.
    /// </summary>
    public bool GetIstLetztesJahrIAB(int jahr) {
      if (IABLetztesJahr.Year == jahr)
        return true;
      return false;
    }

    /// <summary>
    /// True only for years strictly after the last year. For IAB year Y, the year Y+3 is still
    /// false and Y+4 is true.
    /// </summary>
    public bool GetIstIabJahrAbgelaufen(int jahr) {
      if (IABLetztesJahr.Year < jahr)
        return true;
      return false;
    }

    public override decimal IABBetrag {
      get => base.IABBetrag;
      set => base.IABBetrag = value;
    }

    public override decimal IAPProzent {
      get => base.IAPProzent;
      set => base.IAPProzent = value;
    }
    [Obsolete("IabAbzugsbetrag verwenden")]
    public decimal Abzugsbetrag => IabAbzugsbetrag;

    /// <summary>
    /// Gibt Jahre Abweichung zum Anschaffungsjahr an.
    /// </summary>
    /// <returns>1 = Anschaffungsjahr liegt im nächsten Jahr nach dem IAB-Jahr</returns>
    public int FolgeJahr {
      // Number of years the acquisition lies after the IAB year. It is clamped to 0 when the
      // acquisition comes first, and it is 0 for assets without IAB.
      get {
        if (IAB) {
          // Example: IAB year Y and acquisition in Y+2 give 2.
          int diff = Anschaffungsdatum.Year - IABDatumJahr;
          if (diff < 0)
            diff = 0;
          return diff;
        }
        return 0;
      }
    }

    /// <summary>
    /// Net Sb booking amount dated in the first year after the IAB year; Hb bookings are not
    /// considered.
    /// </summary>
    public decimal FolgeJahrEinsValue {
      get {
        int jahr = (IABDatumJahr + 1);
        decimal ret = 0;
        foreach (Rechnungswesen.AfaBuchungEStG buchung in buchungenSbCol) {
          if (buchung.Buchungsdatum.Year == jahr) {
            // Zugang, TransferPlus and HinzurechnungIAB add AHK. The three disposal kinds subtract
            // Abgang, and ZugangKorrektur adds Zugang. Example: Zugang AHK 1000 and Abgang 200 in
            // that year give 800.
            switch (buchung.AfaBuchungsart) {
              case AfaWgBuchungsart.Zugang:
              case AfaWgBuchungsart.TransferPlus:
              case AfaWgBuchungsart.HinzurechnungIAB:
                ret = ret + buchung.AHK;
                break;
              case AfaWgBuchungsart.Abgang:
              case AfaWgBuchungsart.Abgangskorrektur:
              case AfaWgBuchungsart.TransferMinus:
                ret = ret - buchung.Abgang;
                break;
              case AfaWgBuchungsart.ZugangKorrektur:
                ret = ret + buchung.Zugang;
                break;
              default:
                break;
            }
          }
        }
        return ret;
      }
    }

    /// <summary>
    /// Same netting as FolgeJahrEinsValue, but for bookings dated two years after the IAB year.
    /// </summary>
    public decimal FolgeJahrZweiValue {
      get {
        decimal ret = 0;
        int jahr = (IABDatumJahr + 2);

        foreach (Rechnungswesen.AfaBuchungEStG buchung in buchungenSbCol) {
          if (buchung.Buchungsdatum.Year == jahr) {
            switch (buchung.AfaBuchungsart) {
              case AfaWgBuchungsart.Zugang:
              case AfaWgBuchungsart.TransferPlus:
              case AfaWgBuchungsart.HinzurechnungIAB:
                ret = ret + buchung.AHK;
                break;
              case AfaWgBuchungsart.Abgang:
              case AfaWgBuchungsart.Abgangskorrektur:
              case AfaWgBuchungsart.TransferMinus:
                ret = ret - buchung.Abgang;
                break;
              case AfaWgBuchungsart.ZugangKorrektur:
                ret = ret + buchung.Zugang;
                break;
              default:
                break;
            }
          }
        }
        return ret;
      }
    }

    /// <summary>
    /// Same netting again, for the third year after the IAB year, which is also the last IAB year.
    /// </summary>
    public decimal FolgeJahrDreiValue {
      get {

        decimal ret = 0;
        int jahr = (IABDatumJahr + 3);

        foreach (Rechnungswesen.AfaBuchungEStG buchung in buchungenSbCol) {
          if (buchung.Buchungsdatum.Year == jahr) {
            switch (buchung.AfaBuchungsart) {
              case AfaWgBuchungsart.Zugang:
              case AfaWgBuchungsart.TransferPlus:
              case AfaWgBuchungsart.HinzurechnungIAB:
                ret = ret + buchung.AHK;
                break;
              case AfaWgBuchungsart.Abgang:
              case AfaWgBuchungsart.Abgangskorrektur:
              case AfaWgBuchungsart.TransferMinus:
                ret = ret - buchung.Abgang;
                break;
              case AfaWgBuchungsart.ZugangKorrektur:
                ret = ret + buchung.Zugang;
                break;
              default:
                break;
            }
          }
        }
        return ret;
      }

    }

    public override decimal IABBetragVollRGM {
      get => base.IABBetragVollRGM;
      set => base.IABBetragVollRGM = value;
    }

    public override decimal IABBetragTeilRGM {
      get => base.IABBetragTeilRGM;
      set => base.IABBetragTeilRGM = value;
    }

    /// <summary>
    /// Ist der Betrag der bis zur RGM abgeschrieben wurde.
    /// </summary>
    public decimal BetragTeilwRueckgaengig {
      // Applies only when the actual AHK fall below IABBetrag; otherwise it returns 0.
      get {
        // Example: IABBetrag 10000, actual AHK 8000, deduction 4000 and Hinzurechnung 3200 give
        // 800. The manual deduction replaces the computed one when IsIabAbzugsbetragManuell is
        // set, and the result is not clamped at zero.
        if (TatsaechlicheAHK < IABBetrag)
          return IsIabAbzugsbetragManuell
            ? IABAbzugsBetragManuell - IabHinzurechnungsbetrag
            : IabAbzugsbetrag - IabHinzurechnungsbetrag;
        else
          return 0;
      }
    }

    /// <summary>
    /// Same year as IABLetztesJahr.Year; it serves as the cutoff in HasIabRueckgaengigmachung.
    /// </summary>
    public int IabEndeBeguenstigungszeitraum => IABDatum.AddYears(3).Year;

    public override short IABJahrTeilwRGM {
      get => base.IABJahrTeilwRGM;
      set => base.IABJahrTeilwRGM = value;
    }

    public override short IABJahrVollRGM {
      get => base.IABJahrVollRGM;
      set => base.IABJahrVollRGM = value;
    }

    public override decimal IABBetragRGMNachAblauf {
      get => base.IABBetragRGMNachAblauf;
      set => base.IABBetragRGMNachAblauf = value;
    }

    public override AfaIABGrundRGM IABGrundRGM {
      get {
        return base.IABGrundRGM;
      }
      // Every assignment reruns BelegeRGMWerte, even when the value is unchanged, so the derived
      // RGM fields always match the reason and the current amounts.
      set {
        base.IABGrundRGM = value;
        BelegeRGMWerte();
      }
    }

    [Obsolete("IABMinderungsbetragManuell verwenden")]
    public decimal Minderungsbetrag => IABMinderungsbetragManuell;
    /// <summary>
    /// The getter has side effects on the stored base value. A value at or below 0 defaults to
    /// IabHinzurechnungsbetrag unless the manual-zero flag is set, and the flag forces it to 0.
    /// </summary>
    public override decimal IABMinderungsbetragManuell {
      get {
        if (IsTemporaeresWg == false) {
          if (base.IABMinderungsbetragManuell <= 0 && iabMinderungManualNull == false)
            base.IABMinderungsbetragManuell = IabHinzurechnungsbetrag;
          else if (iabMinderungManualNull == true)
            base.IABMinderungsbetragManuell = 0;
          // Cutoff for the reductions below. Without stammMand it stays at MaxValue, so no
          // reduction is subtracted.
          DateTime beginn = DateTime.MaxValue;
          if (stammMand != null) {
            // Uses the end of the current financial year when one is set, and otherwise the end of
            // the current AfA period.
            if (stammMand.AktuellesWirtschaftsjahr != null)
              beginn = stammMand.AktuellesWirtschaftsjahr.Ende;
            else
              beginn = stammMand.AktuellerAfaZeitraum.Ende;

          }
          decimal aktuellerMinderungsbetrag = 0;
          //Außerhalb des aktuell geladenen Zeitraumes liegende Minderungsbeträge dürfen nicht doppelt aktuell Berücksichtigt werden
          foreach (Rechnungswesen.AfaBuchungEStG bu in AHKMinderungenIAB) {
            // Only bookings strictly after the cutoff are subtracted. Example: a stored 1000 with
            // 300 booked after the cutoff returns 700.
            if (bu.Buchungsdatum > beginn)
              aktuellerMinderungsbetrag = aktuellerMinderungsbetrag + bu.AHKAbzugsbetrag;
          }
          return Math.Round(base.IABMinderungsbetragManuell - aktuellerMinderungsbetrag, 2);
        } else // wenn es ein temporäres Objekt ist, dann existiert die Eigenschaft base.IABMinderungsbetragManuell noch nicht
        if (this.Id == 0 && this is UebernahmeAfaWirtschaftsgut) {
          // A temporary asset returns the stored value only when it is an unsaved
          // UebernahmeAfaWirtschaftsgut. Every other temporary asset reads 0.
          return base.IABMinderungsbetragManuell;
        } else
          return 0;

      }
      set {
        // The setter has no effect on assets without IAB.
        if (IAB) {
          if (base.IABMinderungsbetragManuell != value) {
            base.IABMinderungsbetragManuell = value;
            // An explicit 0 sets the manual-zero flag so the getter keeps 0 instead of falling
            // back to IabHinzurechnungsbetrag. Any other value clears the flag.
            iabMinderungManualNull = value == 0;

            base.OnPropertyChanged("IABMinderungsbetragManuell");
            return;
          } else
            if (!IsTemporaeresWg)
            {
                // Writing 0 over a stored 0 raises no notification, but it still marks the zero as
                // intended, so the getter's default no longer applies.
                if (value == 0) {
                    iabMinderungManualNull = true;
                }
            }

        }
      }
    }

    /// <summary>
    /// Exposes the manual-zero flag directly. Setting it changes what the
    /// IABMinderungsbetragManuell getter returns without raising a notification.
    /// </summary>
    public bool IabMinderungManualNull {
      get => iabMinderungManualNull;
      set => iabMinderungManualNull = value;
    }

    /// <summary>
    /// Gibt zurück, ob die Information z.B. für Formularzwecke angezeigt werden soll,
    /// ob eine Rückgängigmachung ansteht.
    /// </summary>
    public bool HasIabRueckgaengigmachung {
      get {
        // Without any Sb bookings the answer is always false.
        if (BuchungSbCollection != null && BuchungSbCollection.Count > 0) {
          int jahrAnsch = Anschaffungsdatum.Year;
          if (IsIabAbzugsbetragManuell) {   //mit Vollabzugsbetrag
            // True when the Hinzurechnung stays below the deduction, or when the acquisition lies
            // after the last IAB year. Example: IAB year Y with acquisition in Y+4 is true
            // regardless of the amounts.
            return IabHinzurechnungsbetrag < IABAbzugsBetragManuell
                || jahrAnsch > IabEndeBeguenstigungszeitraum;
          } else {   // Prozentabzugsbetrag
            return IabHinzurechnungsbetrag < IabAbzugsbetrag
                || jahrAnsch > IabEndeBeguenstigungszeitraum;
          }
        } else
          return false;
      }
    }

    public decimal IabGeminderteAHK {
      get {
        // Goes through the IABMinderungsbetragManuell getter, so its defaulting and its
        // subtraction of reductions after the cutoff apply here as well.
        if (IAB)
          return TatsaechlicheAHK - IABMinderungsbetragManuell;
        else
          return 0;
      }
    }

    /// <summary>
    /// Same difference as BetragTeilwRueckgaengig, but without the condition that the actual AHK be
    /// below IABBetrag.
    /// </summary>
    public decimal BetragVorRgm => IsIabAbzugsbetragManuell
        ? IABAbzugsBetragManuell - IabHinzurechnungsbetrag
        : IabAbzugsbetrag - IabHinzurechnungsbetrag;

    /// <summary>
    /// Sums IABAbzugsbetrag Sb bookings whose date lies within the period, with both ends
    /// inclusive.
    /// </summary>
    public decimal GetAbzugsbetrag(AfaZeitraum zr) {
      decimal betrag = 0;
      foreach (Rechnungswesen.AfaBuchungEStG buchung in buchungenSbCol) {
        if (buchung.AfaBuchungsart == AfaWgBuchungsart.IABAbzugsbetrag) {
          if (zr.Beginn <= buchung.Buchungsdatum && zr.Ende >= buchung.Buchungsdatum)
            betrag += Math.Round(buchung.AHKAbzugsbetrag, 2);
        }
      }

      // A parent asset using pool method Methode2 also adds its children's Sb deduction bookings
      // from the same period.
      if (IsParent == true && GwgBerechnungsMethode == GwgPoolBerechnungsMethode.Methode2) {
        foreach (AfaWirtschaftsgut wg in wgChildCollection) {
          foreach (Rechnungswesen.AfaBuchungEStG buchung in wg.BuchungSbCollection) {
            if (buchung.AfaBuchungsart == AfaWgBuchungsart.IABAbzugsbetrag) {
              if (zr.Beginn <= buchung.Buchungsdatum && zr.Ende >= buchung.Buchungsdatum)
                betrag += Math.Round(buchung.AHKAbzugsbetrag, 2);
            }
          }
        }
      }
      return betrag;
    }

    /// <summary>
    /// Gibt die Summe des IAB Abzugsbetrages im angegebenen Zeitraum
    /// </summary>
    /// <param name="start">Beginn des IAB Zeitraumes</param>
    /// <param name="ende">Ende des IAB Zeitraumes</param>
    public decimal GetAbzugsbetrag(DateTime start, DateTime ende) {
      decimal abzugsbetrag = 0.0m;
      foreach (Rechnungswesen.AfaBuchungEStG buchung in buchungenSbCol) {
        if (buchung.AfaBuchungsart == AfaWgBuchungsart.IABAbzugsbetrag) {
          if (start <= buchung.Buchungsdatum && ende >= buchung.Buchungsdatum)
            abzugsbetrag = abzugsbetrag + buchung.AHKAbzugsbetrag;
        }
      }
      return abzugsbetrag;
    }

    /// <summary>
    /// Hb counterpart of GetAbzugsbetrag(DateTime): it counts deductions, subsidies deducted from
    /// book value, investment transfers and investment grants up to and including vorDatum.
    /// </summary>
    public decimal GetAbzugsbetragHb(DateTime vorDatum) {
      decimal ret = 0.0m;
            foreach (Rechnungswesen.AfaBuchung buchung in buchungenHbCol) {
                if (buchung.AfaBuchungsart == AfaWgBuchungsart.IABAbzugsbetrag
                    || buchung.AfaBuchungsart == AfaWgBuchungsart.VomBuchwertAbgezogenerFoerderbetrag
                    || buchung.AfaBuchungsart == AfaWgBuchungsart.Investitionsuebertrag
                    || buchung.AfaBuchungsart == AfaWgBuchungsart.Investitionszulage) {
                    // Compares full DateTime values, so any time of day on vorDatum matters.
                    if (buchung.Buchungsdatum <= vorDatum)
                        ret = ret + buchung.AHKAbzugsbetrag;
        }
      }

      return ret;
    }

    /// <summary>
    /// Gibt die Summe des IAB Abzugsbetrages bis zum bestimmten Datum
    /// </summary>
    /// <param name="vorDatum">alle Buchungen dieses Wirtschaftsgutes bis einschließlich dieses Datums</param>
    public decimal GetAbzugsbetrag(DateTime vorDatum) {
      decimal abzugsbetrag = 0.0m;
      foreach (Rechnungswesen.AfaBuchungEStG buchung in buchungenSbCol) {
        if (buchung.AfaBuchungsart == AfaWgBuchungsart.IABAbzugsbetrag
            || buchung.AfaBuchungsart == AfaWgBuchungsart.VomBuchwertAbgezogenerFoerderbetrag
            || buchung.AfaBuchungsart == AfaWgBuchungsart.Investitionsuebertrag
            || buchung.AfaBuchungsart == AfaWgBuchungsart.Investitionszulage) {
          if (buchung.Buchungsdatum <= vorDatum)
            abzugsbetrag = abzugsbetrag + buchung.AHKAbzugsbetrag;
        }
      }
      return abzugsbetrag;
    }

    /// <summary>
    /// Returns Sb disposal and disposal-correction bookings dated between the dates of von and bis,
    /// both inclusive.
    /// </summary>
    public List<Rechnungswesen.AfaBuchungEStG> GetMinderungsBuchungenRbwSb(ManagerPool pool, DateTime von, DateTime bis) {
      List<Rechnungswesen.AfaBuchungEStG> ret = new List<Rechnungswesen.AfaBuchungEStG>();
      // When either the current financial year or the current AfA period is flagged IsBilmog, the
      // matching bookings are returned directly and pool is not used.
      if (stammMand.AktuellesWirtschaftsjahr != null && stammMand.AktuellesWirtschaftsjahr.IsBilmog ||
          stammMand.AktuellerAfaZeitraum != null && stammMand.AktuellerAfaZeitraum.IsBilmog) {
        foreach (Rechnungswesen.AfaBuchungEStG buchung in buchungenSbCol) {
          if (buchung.AfaBuchungsart == AfaWgBuchungsart.Abgang
              || buchung.AfaBuchungsart == AfaWgBuchungsart.Abgangskorrektur) {
            if (von.Date <= buchung.Buchungsdatum && buchung.Buchungsdatum <= bis.Date) {
              ret.Add(buchung);
            }
          }
        }
        return ret;
      } else {
        // Collects only booking Ids first, so that one load call can check for existing capture
        // records.
        List<long> uebernommeErfIds = null;
        foreach (Rechnungswesen.AfaBuchungEStG buchung in buchungenSbCol) {
          if (buchung.AfaBuchungsart == AfaWgBuchungsart.Abgang
              || buchung.AfaBuchungsart == AfaWgBuchungsart.Abgangskorrektur) {
            if (von.Date <= buchung.Buchungsdatum && buchung.Buchungsdatum <= bis.Date) {
              if (uebernommeErfIds == null) {
                uebernommeErfIds = new List<long>();
              }
              uebernommeErfIds.Add(buchung.Id);
            }
          }
        }
        if (uebernommeErfIds != null && uebernommeErfIds.Count > 0) {
          AfaAfaBuchEStgErfassungManager erfassungManager = pool.GetManager<AfaAfaBuchEStgErfassungManager>();
          List<AfaAfaBuchEStgErfassung> erfassungsList = new List<AfaAfaBuchEStgErfassung>(
                erfassungManager.LoadBuchungsSbrfassung<AfaAfaBuchEStgErfassung>(uebernommeErfIds, false));
          // The bookings are returned only when no capture record exists for any of them. A single
          // match, for example one of three bookings, yields an empty list.
          if (erfassungsList.Count == 0) {
            foreach (long i in uebernommeErfIds) {
              // Resolves each Id back through BuchungSbCollection; Ids that are not found there
              // are skipped.
              Rechnungswesen.AfaBuchungEStG buchung = BuchungSbCollection.GetAfaBuchung(i);
              if (buchung != null) {
                ret.Add(buchung);
              }
            }
          }
        }
        return ret;
      }
    }

    /// <summary>
    /// Hb counterpart of GetMinderungsBuchungenRbwSb without the IsBilmog shortcut, so the
    /// capture-record check always applies.
    /// </summary>
    public List<Rechnungswesen.AfaBuchung> GetMinderungsBuchungenRbwHb(ManagerPool pool,
                                                                        DateTime von, DateTime bis) {
      List<long> uebernommeErfIds = null;
      List<Rechnungswesen.AfaBuchung> ret = new List<Rechnungswesen.AfaBuchung>();
      foreach (Rechnungswesen.AfaBuchung buchung in buchungenHbCol) {
        if (buchung.AfaBuchungsart == AfaWgBuchungsart.Abgang
            || buchung.AfaBuchungsart == AfaWgBuchungsart.Abgangskorrektur) {
          if (von.Date <= buchung.Buchungsdatum && buchung.Buchungsdatum <= bis.Date) {
            if (uebernommeErfIds == null) {
              uebernommeErfIds = new List<long>();
            }
            uebernommeErfIds.Add(buchung.Id);
          }
        }
      }
      if (uebernommeErfIds != null && uebernommeErfIds.Count > 0) {
        AfaAfaBuchErfassungManager erfassungManager = pool.GetManager<AfaAfaBuchErfassungManager>();
        List<AfaAfaBuchErfassung> erfassungsList = new List<AfaAfaBuchErfassung>(
              erfassungManager.LoadBuchungsHbErfassung<AfaAfaBuchErfassung>(uebernommeErfIds, false));
        // As in the Sb version, any capture record for the collected Ids makes the result empty.
        if (erfassungsList.Count == 0) {
          foreach (long i in uebernommeErfIds) {
            Rechnungswesen.AfaBuchung buchung = BuchungHbCollection.GetAfaBuchung(i);
            if (buchung != null) {
              ret.Add(buchung);
            }
          }
        }
      }
      return ret;
    }

    /// <summary>
    /// Resets every IAB field to its default by writing base members directly. This bypasses the
    /// overrides, so, for example, BelegeRGMWerte is not triggered by the IABGrundRGM reset.
    /// </summary>
    public void RemoveIAB() {
      iabWg = null;
      base.IAB = false;
      base.IABBetrag = 0;
      base.IABBetragRGM = 0;
      base.IABBetragRGMNachAblauf = 0;
      base.IABBetragTeilRGM = 0;
      base.IABBetragVollRGM = 0;
      base.IABDatum = DateTime.MinValue;
      base.IABErfNr = 0;
      base.IABFunktion = String.Empty;
      base.IABGrundRGM = AfaIABGrundRGM.Kein;
      base.IABJahrTeilwRGM = 0;
      base.IABJahrVollRGM = 0;
      base.IABMinderungsbetragManuell = 0;
      base.IABZeitraumNr = 0;
      base.IAPProzent = 0;
      // Recorded so that IabRemoved can report the removal afterwards.
      iabRemoved = true;
    }

    /// <summary>
    /// Derives the full and partial RGM amounts and years, and the period reference, from the
    /// current IABGrundRGM.
    /// </summary>
    private void BelegeRGMWerte() {
      switch (IABGrundRGM) {
        // No reason set: clears the full-reversal amount, its year and the period references.
        case AfaIABGrundRGM.Kein:
          IABBetragVollRGM = 0;
          IABJahrVollRGM = 0;
          IABRgmWirtschaftsjahrIdId = 0;
          IABRGMZrNr = 0;
          break;
        case AfaIABGrundRGM.BetriebsvermoegensVergleich:
        case AfaIABGrundRGM.UebersteigenSchwellwerte:
        case AfaIABGrundRGM.UeberNutzungWirtschaftsgut:
        case AfaIABGrundRGM.UeberschreitendenGewinns2320AO:
        case AfaIABGrundRGM.UeberschreitungGewinnSaetze:
        case AfaIABGrundRGM.DurchgefuehrteSBABewertung:
        case AfaIABGrundRGM.GWG:
        case AfaIABGrundRGM.VollGWG:
          // For these reasons the whole deduction is reversed, taking the manual deduction when
          // that is set. The year is the IAB year and the partial values are cleared.
          IABBetragVollRGM = IsIabAbzugsbetragManuell ? IABAbzugsBetragManuell : IabAbzugsbetrag;
          IABJahrTeilwRGM = 0;
          IABBetragTeilRGM = 0;
          IABJahrVollRGM = (short)IABDatumJahr;
          // The period reference comes from the current AfA period: its base financial year Id, or
          // 0 when any link in the chain is missing.
          IABRgmWirtschaftsjahrIdId = (stammMand != null && stammMand != null && stammMand.AktuellerAfaZeitraum != null
                          && stammMand.AktuellerAfaZeitraum.BasisWirtschaftsjahr != null) ? stammMand.AktuellerAfaZeitraum.BasisWirtschaftsjahr.Id : 0;
          IABRGMZrNr = (stammMand != null && stammMand.AktuellerAfaZeitraum != null) ? (int)stammMand.AktuellerAfaZeitraum.Nummer : 0;
          break;
        case AfaIABGrundRGM.RueckgaengigSondReducTatsAnsch:
          // For this reason BetragTeilwRueckgaengig is reversed as the full amount, and no
          // reversal year is recorded.
          IABBetragVollRGM = BetragTeilwRueckgaengig;
          IABJahrTeilwRGM = 0;
          IABBetragTeilRGM = 0;
          IABJahrVollRGM = 0;
          IABRgmWirtschaftsjahrIdId = (stammMand != null && stammMand != null && stammMand.AktuellerAfaZeitraum != null
                          && stammMand.AktuellerAfaZeitraum.BasisWirtschaftsjahr != null) ? stammMand.AktuellerAfaZeitraum.BasisWirtschaftsjahr.Id : 0;
          IABRGMZrNr = (stammMand != null && stammMand.AktuellerAfaZeitraum != null) ? (int)stammMand.AktuellerAfaZeitraum.Nummer : 0;
          break;
        case AfaIABGrundRGM.MindererGewinnTeilwAnschGem:
          IABBetragVollRGM = 0;
          IABJahrVollRGM = 0;
          IABJahrTeilwRGM = (short)IABDatumJahr;
          // Only a non-temporary IAB asset takes BetragTeilwRueckgaengig as the partial amount.
          // Otherwise the partial amount keeps its previous value.
          if (IAB && !IsTemporaeresWg) {
            IABBetragTeilRGM = BetragTeilwRueckgaengig;
          }
          IABRgmWirtschaftsjahrIdId = (stammMand != null && stammMand != null && stammMand.AktuellerAfaZeitraum != null
                          && stammMand.AktuellerAfaZeitraum.BasisWirtschaftsjahr != null) ? stammMand.AktuellerAfaZeitraum.BasisWirtschaftsjahr.Id : 0;
          IABRGMZrNr = (stammMand != null && stammMand.AktuellerAfaZeitraum != null) ? (int)stammMand.AktuellerAfaZeitraum.Nummer : 0;
          break;
        default:
          IABJahrTeilwRGM = (short)0;
          IABJahrTeilwRGM = (short)0;
          break;
      }       

      // Remainder after expiry. Example: with BetragTeilwRueckgaengig 800, a partial amount of 300
      // leaves 500, and a partial amount of 800 leaves 0. Any full reversal above 0 also makes it
      // 0.
      if (IABBetragVollRGM > 0) {
        IABBetragRGMNachAblauf = 0;
      } else if (IABBetragTeilRGM > BetragTeilwRueckgaengig) {
        IABBetragRGMNachAblauf = 0;
      } else if (IABBetragTeilRGM > 0 && IABBetragTeilRGM == BetragTeilwRueckgaengig) {
        IABBetragRGMNachAblauf = 0;
      } else {
        IABBetragRGMNachAblauf = BetragTeilwRueckgaengig - IABBetragTeilRGM;
      }
    }

    public bool IabRemoved => iabRemoved;
    public bool IabAdded {
      get => iabAdded;
      // Only code in the same assembly can mark the IAB as added.
      internal set => iabAdded = value;
    }

    /// <summary>
    /// ProStammdaten "RGM_RRI_WIRTSCHAFTSJAHR" Kennzeichen Wirtschaftsjahr oder Zr Nr "RGM_RRI_WUNIT_JAHR" #2587
    /// </summary>
    public AfaZeitraum ZeitraumDerRgm {
      // Returns null without stammMand, or when neither reference is set.
      get {
        if (stammMand == null)
          return null;
        AfaZeitraum zr = null;
        // A stored financial-year Id takes precedence over the stored period number.
        if (IABRgmWirtschaftsjahrIdId > 0)
          zr = stammMand.ZeitraumCollection.Find(IABRgmWirtschaftsjahrIdId);
        else if (IABRGMZrNr > 0)
          zr = stammMand.ZeitraumCollection.GetZeitraumPerNummer(IABRGMZrNr);
        return zr;
      }
    }
    public List<AfaAccessAfaBuchung> AfaBuchungenUebernahmezeitraum => afaBuchungenUebernahmeZeitraum;

    public void AddAfaBuchungUebernahmezeitraum(AfaAccessAfaBuchung buchung) {
      // A booking counts as a duplicate when it has the same ErfNr, ZrNummer and Buchungsart. A
      // duplicate is ignored, so the first one added stays.
      if (!afaBuchungenUebernahmeZeitraum.Exists(find => buchung.ErfNr == find.ErfNr && buchung.ZrNummer == find.ZrNummer
                                                        && buchung.Buchungsart == find.Buchungsart)) {
        afaBuchungenUebernahmeZeitraum.Add(buchung);
      }
    }


    /// <summary>
    /// Filters the shared changes collection by this asset's Id.
    /// </summary>
    public IEnumerable<AfaWirtschaftsgutChanges> WirtschaftsgutChanges => changesCollection.GetChangesOfWirtschaftsgut(Id);
    public AfaWirtschaftsgutChangesCollection ChangesCollection => changesCollection;

    public void AddWirtschaftsgutChangesRange(IEnumerable<AfaWirtschaftsgutChanges> changesRange) {
      // The collection is created lazily on the first add, which is why the readers below check it
      // for null.
      if (changesCollection == null) {
        changesCollection = new AfaWirtschaftsgutChangesCollection();
      }

      changesCollection.AddRange(changesRange);
    }

    public void AddWirtschaftsgutChange(AfaWirtschaftsgutChanges change) {
      if (changesCollection == null) {
        changesCollection = new AfaWirtschaftsgutChangesCollection();
      }

      changesCollection.Add(change);
    }

    public void RemoveWirtschaftsgutChange(AfaWirtschaftsgutChanges change) {
      changesCollection.Remove(change);
    }

    /// <summary>
    /// Returns the change with the greatest GeaendertAb, or null when there is none. On equal dates
    /// the earlier entry in the collection wins.
    /// </summary>
    public AfaWirtschaftsgutChanges LastChange {
      get {
        AfaWirtschaftsgutChanges old = null;
        DateTime latest = DateTime.MinValue;
        foreach (AfaWirtschaftsgutChanges ch in changesCollection) {
          if (ch.GeaendertAb > latest) {
            latest = ch.GeaendertAb;
            old = ch;
          }
        }
        return old;
      }
    }

    /// <summary>
    /// Picks the last change in collection order whose GeaendertAb is at or before TimeStamp. This
    /// is the latest one only when the collection is ordered by date.
    /// </summary>
    public AfaWirtschaftsgutChanges AktuelleChange {
      get {
        if (changesCollection == null || changesCollection.Count == 0) {
          return null;
        }
        AfaWirtschaftsgutChanges ch = null;
        foreach (AfaWirtschaftsgutChanges c in changesCollection) {
          if (c.GeaendertAb <= TimeStamp) {
            ch = c;
          }
        }
        return ch;
      }
    }

    /// <summary>
    /// Last change in collection order whose GeaendertAb lies in the closed range from von to bis.
    /// </summary>
    public AfaWirtschaftsgutChanges GetChangeAtZeitpunkt(DateTime von, DateTime bis) {
      if (changesCollection == null || changesCollection.Count == 0) {
        return null;
      }
      AfaWirtschaftsgutChanges ch = null;
      foreach (AfaWirtschaftsgutChanges c in changesCollection) {
        if ((von <= c.GeaendertAb) && (c.GeaendertAb <= bis)) {
          ch = c;
        }
      }
      return ch;
    }
    /// <summary>
    /// Last change in collection order that has the given Id, or null when none matches.
    /// </summary>
    public AfaWirtschaftsgutChanges GetChangePerId(long id) {
      if (changesCollection == null || changesCollection.Count == 0) {
        return null;
      }
      AfaWirtschaftsgutChanges ch = null;
      foreach (AfaWirtschaftsgutChanges c in changesCollection) {
        if (c.Id == id) {
          ch = c;
        }
      }
      return ch;
    }

    /// <summary>
    /// True if any Hb booking other than ausserId references a change record. Passing an Id that no
    /// booking has checks every booking.
    /// </summary>
    public bool ExistsBuchungWithChangesHb(long ausserId) {
      foreach (Rechnungswesen.AfaBuchung buchung in BuchungHbCollection) {
        if (buchung.Id != ausserId && buchung.WirtschaftsgutChangeId > 0) {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Sb counterpart of ExistsBuchungWithChangesHb.
    /// </summary>
    public bool ExistsBuchungWithChangesSb(long ausserId) {
      foreach (Rechnungswesen.AfaBuchungEStG buchung in BuchungSbCollection) {
        if (buchung.Id != ausserId && buchung.WirtschaftsgutChangeId > 0) {
          return true;
        }
      }
      return false;
    }

    protected override void OnPropertyChanged(PropertyChangedEventArgs e) {
      base.OnPropertyChanged(e);
    }

    /// <summary>
    /// True when any of the five street-address fields is non-empty.
    /// </summary>
    public bool ExistsGebAdresse => ExistsStrassenAnschrift(GebDaten.Anschrift);

    private bool ExistsStrassenAnschrift(StrassenAnschrift strAnsch) {
      return !string.IsNullOrEmpty(strAnsch.Ort) || !string.IsNullOrEmpty(strAnsch.PLZ) || !string.IsNullOrEmpty(strAnsch.Strasse)
          || !string.IsNullOrEmpty(strAnsch.Zusatz) || !string.IsNullOrEmpty(strAnsch.AbwName);
    }

    public bool ExistsGrAdresse {
      get {
        // Only street and PO-box addresses are checked; any other address type, or no address at
        // all, gives false.
        Anschrift grAdr = GrStueckDaten.Anschrift;
        if (grAdr != null) {
          if (grAdr is StrassenAnschrift) {
            return ExistsStrassenAnschrift((StrassenAnschrift)grAdr);
          }
        }
        if (grAdr != null) {
          if (grAdr is PostfachAnschrift) {
            return ExistsPostfachAnschrift((PostfachAnschrift)grAdr);
          }
        }
        return false;
      }
    }

    /// <summary>
    /// True when any of the four PO-box fields is non-empty.
    /// </summary>
    private bool ExistsPostfachAnschrift(PostfachAnschrift pfAnsch) {
      return !string.IsNullOrEmpty(pfAnsch.Ort) || !string.IsNullOrEmpty(pfAnsch.PLZ) || !string.IsNullOrEmpty(pfAnsch.Postfach)
          || !string.IsNullOrEmpty(pfAnsch.AbwName);
    }

    public AfaPlanungChangesEnum PlanungsChanges {
      get => planungChanges;
      set => planungChanges = value;
    }
    /// <summary>
    /// Counts only the AfaArt, Nutzungsdauer and SAfA flags. Example: AfaArt combined with SAfA
    /// gives 2, and any other bits are ignored.
    /// </summary>
    public int PlanungsChangesCount {
      get {
        int count = 0;
        if (PlanungsChanges == AfaPlanungChangesEnum.Keine) {
          return count;
        }
        if ((PlanungsChanges & AfaPlanungChangesEnum.AfaArt) == AfaPlanungChangesEnum.AfaArt) {
          count++;
        }
        if ((PlanungsChanges & AfaPlanungChangesEnum.Nutzungsdauer) == AfaPlanungChangesEnum.Nutzungsdauer) {
          count++;
        }
        if ((PlanungsChanges & AfaPlanungChangesEnum.SAfA) == AfaPlanungChangesEnum.SAfA) {
          count++;
        }

        return count;
      }
    }

    /// <summary>
    /// True only when every bit of flag is set in PlanungsChanges.
    /// </summary>
    public bool HasFlag(AfaPlanungChangesEnum flag)
            => (PlanungsChanges & flag) == flag;

    /// <summary>
    /// Builds a new dictionary of short display labels on each read, covering the same three flags
    /// that PlanungsChangesCount counts.
    /// </summary>
    public Dictionary<AfaPlanungChangesEnum, string> PlanungsChangesTextDictionary {
      get {
        Dictionary<AfaPlanungChangesEnum, string> dict = new Dictionary<AfaPlanungChangesEnum, string>();

        if ((PlanungsChanges & AfaPlanungChangesEnum.AfaArt) == AfaPlanungChangesEnum.AfaArt) {
          dict.Add(AfaPlanungChangesEnum.AfaArt, "AfA-Art");
        }
        if ((PlanungsChanges & AfaPlanungChangesEnum.Nutzungsdauer) == AfaPlanungChangesEnum.Nutzungsdauer) {
          dict.Add(AfaPlanungChangesEnum.Nutzungsdauer, "Nutzungsd.");
        }
        if ((PlanungsChanges & AfaPlanungChangesEnum.SAfA) == AfaPlanungChangesEnum.SAfA) {
          dict.Add(AfaPlanungChangesEnum.SAfA, "S-AfA");
        }

        return dict;
      }
    }

    public AfaAbschreibungsZeileCollection PlanBuchungenHb => planBuchungenHbCol;
    public AfaAbschreibungsZeileEStGCollection PlanBuchungenSb => planBuchungenSbCol;

    public AfaAfaWgFkZinsenCollection WgFremdkapitalZinsenCol
    {
        get { return wgFkZinsenCol; }
    }
    /// <summary>
    /// A null argument throws, and Changed is set only when the entry was actually in the
    /// collection.
    /// </summary>
    public void RemoveFkZinsen(AfaAfaWgFkZinsen zins)
    {
        if (zins == null)
        {
            throw new ArgumentNullException(nameof(zins));
        }

        bool wasRemoved = wgFkZinsenCol.Remove(zins);
        if (wasRemoved)
        {
            Changed = true;
        }
    }
    /// <summary>
    /// Delegates the summation for the period to the interest collection.
    /// </summary>
    public decimal GetSummeFkZinsenImZeitraum(AfaZeitraum zr)
    {
        decimal summe = wgFkZinsenCol.GetSummeFkZinsenImZeitraum(zr);

        return summe;
    }
  }
}
