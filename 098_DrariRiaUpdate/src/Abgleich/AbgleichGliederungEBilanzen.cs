using System;
using System.Collections.Generic;
using System.Diagnostics;
using Vallalia.BusinessObjects;
using Vallalia.Rechnungswesen;
using DrariRia.Update.Abgleich.Objects;

namespace DrariRia.Update.Abgleich
{
  /// <summary>
  /// Abgleich von E-Bilanz Gliederungen mit 7 und 8 stelligen Positionsnummern.
  /// </summary>
  static class AbgleichGliederungEBilanzen
  {
    /// <summary>
    /// Konstante für die Multiplikation zur Generierung der benötigten 8stelligen Position zu einer 7 stelligen Positionsnummer.
    /// </summary>
    static readonly int multiplikator = 10;
    /// <summary>
    /// Unterstützte E-Bilanztypen.
    /// </summary>
    enum EBilanzTypes { None, EBilanz, StGew, Ergaenzung, SpezialBank }

    /// <summary>
    /// Positionen ohne Archivpartner und ohne Inhalt aus der Gliederung entfernen.
    /// Die Positionen werden von unten nach oben verarbeitet.
    /// </summary>
    /// <param name="package">Update package.</param>
    static internal void RemovePositionWithoutArchiv(PackageGliederung package)
    {
      if (package == null) throw new ArgumentNullException("package");

      // E-Bilanz Gliederung?
      if (GetEBilanzType(package) == EBilanzTypes.None) return;
      // 7 und 8 stellige Gliederung?
      if(package.Has7Und8StelligeNummern == true) return;

      // Entfernung von Gliederungspositionen gesammelt durchführen.
      var remove = new Dictionary<PackageGliederungPosition, object>();

      // Von unten nach oben durchlaufen.
      var positionen = package.Positionen;
      // Walking from the end lets a parent see whether its direct successor, a deeper child, is
      // already marked for removal before the parent itself is judged.
      for (int i = positionen.Count - 1; i >= 0; i--)
      {
        var p = positionen[i];

        // Nur Positionen ohne Archivpartner untersuchen.
        if (p.PositionArchiv != null) continue;

        // Falls nicht letzte Position, nächste Ebene tiefer und die nächste Position
        // wird nicht entfernt, Position überspringen.
        if (i < (positionen.Count - 1) && positionen[i + 1].Ebene > p.Ebene && remove.ContainsKey(positionen[i + 1]) == false) continue;

        // Inhalt feststellen -> Datenwerte.
        bool hasValue = true;
        // hasValue stays true only when no data entry carries accounts or formula text; one
        // non-empty entry keeps the position.
        foreach (var pd in p.GetPropertiesDatenAll())
        {
          var pdk = pd as PropertyGliederungPositionDatenKonten;
          if (pdk != null)
          {
            // Accounts on either the current or the archive side count as content.
            if (pdk.Konten.Count > 0 || pdk.KontenArchiv.Count > 0)
            {
              hasValue = false;
              break;
            }
          }

          var pdf = pd as PropertyGliederungPositionDatenFormel;
          if (pdf != null)
          {
            // A formula counts as content if either its old or its new display text is set.
            if (string.IsNullOrEmpty(pdf.ValueOldCompleteDisplay) == false ||
              string.IsNullOrEmpty(pdf.ValueNewCompleteDisplay) == false)
            {
              hasValue = false;
              break;
            }
          }
        }

        // Leere Position zum Entfernen vormerken.
        if (hasValue == true)
        {
          // Dictionary keys give constant-time lookup for the successor check above; the value is
          // unused.
          remove.Add(p, null);
        }
      }

      // Sicherheit einbauen - Max 20 Positionen entfernen.
      if (remove.Count > 20 || remove.Count > positionen.Count / 4) return;

      // Zu entfernende Positionen aus der Gliederung entfernen.
      foreach (var p in remove.Keys)
      {
        // Number and text are read before RemovePosition, so the log entry still shows them after
        // the position is gone.
        int nr = p.Nummer;
        string gt = p.GliederungstextProtokoll;
        if (package.RemovePosition(p) == true)
          package.Protokoll.AddProtokoll(ProtokollGliederung.Areas.RemovePositionWithoutArchiv,
            " - " + nr + " (" + gt + ")", false);
      }
    }

    /// <summary>
    /// Nummerncheck für die 7 und 8stellige Nummernstruktur.
    /// </summary>
    /// <param name="package">Gliederungspaket.</param>
    /// <param name="onlyCheckIsDoubleNrGlied">Soll nur gecheckt werden, ob sowohl 7 als auch 8 Stellige in der Gliederung enthalten sind. Wie bei einer doppelten Nummernstruktur (z.b. 11100000 und 1210020).</param>
    internal static bool Check7Und8Stellig(PackageGliederung package, bool onlyCheckIsDoubleNrGlied)
    {
      // Returns false without changing anything for every type except EBilanz and StGew, and
      // whenever any of the ranges or the count cannot be set.
      if (package == null) throw new System.ArgumentNullException("package");

      var ebtype = GetEBilanzType(package);
      if (ebtype == EBilanzTypes.None || ebtype == EBilanzTypes.Ergaenzung || ebtype == EBilanzTypes.SpezialBank)
        return false;

      // Minimum und Maximum der 7 stelligen Nummern ermitteln.
      int min7;
      int max7;
      if (GetMinMax7StelligNummern(package, out min7, out max7) == false)
        return false;

      // Minimum und Maximum der 8 stelligen Nummern ermitteln.
      int min8;
      int max8;
      if (GetMinMax8StelligNummern(package, out min8, out max8) == false)
        return false;

      // Minimum an 7 stelligen Nummern ermitteln.
      int minCount;
      if (GetMinCount7Stellige(package, out minCount) == false)
        return false;

      // Eigentlich nur lesend auf die Positionen zugreifen, aber vollständig ist sicherer.
      package.Gliederung.ClearPositionCaches();

      // From here on every failed check only writes a trace line and returns false, so the
      // positions stay untouched until the final removal.
      Trace.TraceInformation($"Check7Und8Stellig: Gliederung {package.Gliederung.Nummer} ({package.Gliederung.Id}) mit Archiv {package.GliederungArchiv.Nummer} ({package.GliederungArchiv.Id}) .");


      // Die Standard E-Bilanz Positionen müssen alle vorhanden sein.
      if (CheckDefaultPositions(package, false) == false)
      {
        Trace.TraceInformation($"Check7Und8Stellig: Mindestens eine E-Bilanzposition hat keine standard Beschreibung.");
        return false;
      }

      // Prüfung der 7 und 8 stelligen Nummern.
      // - Alle 7 stelligen Nummern liegen in einem bestimmten Bereich.
      // - Die 8 stelligen Nummern liegen in einem bestimmten Bereich.
      // - Die 7 und 8 stelligen Nummernarchivvarianten sind vorhanden.
      var missNumbers = false;
      // Positions inside the 7-digit range are checked for both variants; they cause no failure by
      // themselves, but a missing partner does.
      var list7 = new List<GliederungPosition>(minCount);
      var list8 = new List<GliederungPosition>();
      foreach (var p in package.Gliederung.GetPositionen())
      {
        var nr7 = p.Nummer;

        // 7 stellige Nummern - Bereichsprüfung.
        if ((nr7 >= min7 && nr7 <= max7) == true)
        {
          // Existiert die alte Position conform zum Archiv, kann sie nicht alleine ersetzt werden
          if (package.GliederungArchiv.FindPosition(nr7) != null)
          {
            // A 7-digit number still present in the archive would keep its own archive partner, so
            // it cannot be replaced by the 8-digit one.
            Trace.TraceInformation($"Check7Und8Stellig: Alte Nummer {nr7} existiert im Archiv.");
            missNumbers = true;
          }

          if (Ignore7Stellige(package, nr7) == false)
          {
            // For example 1210020 maps to 12100110 through the alternative table, while 1000000
            // simply becomes 10000000.
            var nr8 = Get8StelligeNummer(package, nr7);
            // Muss vorhanden sein.
            if (package.Gliederung.FindPosition(nr8) == null)
            {
              Trace.TraceInformation($"Check7Und8Stellig: Zur Nummer {nr7} keine {nr8} gefunden.");
              missNumbers = true;
            }
            // Muss auch im Archiv vorkommen.
            if (package.GliederungArchiv.FindPosition(nr8) == null)
            {
              Trace.TraceInformation($"Check7Und8Stellig: Neue Nummer {nr8} existiert nicht im Archiv.");
              missNumbers = true;
            }

            // Ignored 7-digit numbers are left out of list7, so they do not count toward minCount.
            list7.Add(p);
          }
        }
        else if ((nr7 >= min8 && nr7 <= max8) == true)
        {
          // For EBilanz, min8 (10000000) lies above max7 (8100000), so the else branch only
          // catches numbers that are not 7-digit.
          list8.Add(p);
        }
      }

      if (missNumbers == true) return false;

      // Guter minimum check.
      if (list7.Count == 0 || list7.Count < minCount) return false;

      // Es sind noch doppelte 7 bzw. 8 stellige Nummern vorhanden.
      if (onlyCheckIsDoubleNrGlied == true)
      {
        // In check-only mode nothing is removed; the result just reports whether both numbering
        // variants are present.
        return (list8.Count > 0);
      }

      // Alle 8 stelligen Nummern entfernen.
      // Damit werden die 7 stelligen Nummern aktiv wegen des Archivpartners.
      if (list8.Count == 0) return false;

      package.Gliederung.RemovePositionen(list8);
      package.Gliederung.ClearPositionCaches();
      // The removal changes the positions, so the caches are cleared again before returning true.
      return true;
    }

    /// <summary>
    /// Nummerncheck für 7 stellige Nummernstruktur.
    /// </summary>
    /// <param name="package">Gliederungspaket.</param>
    internal static void Check7Stellig(PackageGliederung package)
    {
      // All checks run before any number is changed, so an early return leaves the outline as it
      // was.
      if (package == null) throw new System.ArgumentNullException("package");

      var ebtype = GetEBilanzType(package);
      if (ebtype == EBilanzTypes.None || ebtype == EBilanzTypes.Ergaenzung || ebtype == EBilanzTypes.SpezialBank)
          return;

      // Minimum und Maximum der 7 stelligen Nummern ermitteln.
      int min7;
      int max7;
      if (GetMinMax7StelligNummern(package, out min7, out max7) == false)
        return;

      // Eigentlich nur lesend auf die Positionen zugreifen, aber vollständig ist sicherer.
      package.Gliederung.ClearPositionCaches();

      Trace.TraceInformation($"Check7Stellig: Gliederung {package.Gliederung.Nummer} ({package.Gliederung.Id}) mit Archiv {package.GliederungArchiv.Nummer} ({package.GliederungArchiv.Id}) .");


      // Die Standard E-Bilanz Positionen müssen alle vorhanden sein.
      if (CheckDefaultPositions(package, true) == false)
      {
        Trace.TraceInformation($"Check7Stellig: Mindestens eine E-Bilanzposition hat keine standard Beschreibung.");
        return;
      }

      // Prüfung der 7 und 8 stelligen Nummern.
      foreach (var p in package.Gliederung.GetPositionen())
      {
        var nr7 = p.Nummer;
        // Only numbers outside the range that are also not explicitly ignored stop the conversion.
        if ((nr7 >= min7 && nr7 <= max7) == false)
        {
          if (Ignore7Stellige(package, nr7) == false)
          {
            Trace.TraceInformation($"Check7Stellig: Nummer {nr7} außerhalb des erlaubten Bereiches.");
            return;
          }
        }

        // Every position, including ignored ones, must have no 8-digit duplicate and no 7-digit
        // archive entry.
        var nr8 = Get8StelligeNummer(package, nr7);

        // 8 stellige Nummer darf in der Gliederung noch nicht vorhanden sein.
        if (package.Gliederung.FindPosition(nr8) != null)
        {
          Trace.TraceInformation($"Check7Stellig: Neue Nummer {nr8} existiert ebenfalls in der Gliederung.");
          return;
        }

        // Alte 7 stellige Nummer darf im Archiv nicht mehr vorhanden sein.
        if (package.GliederungArchiv.FindPosition(nr7) != null)
        {
          Trace.TraceInformation($"Check7Stellig: Alte Nummer {nr7} existiert im Archiv.");
          return;
        }

        // Archivpartner 8 stellig muss vorhanden sein.
        // Ausgenommen sind explizit ignorierte 7 stellige Nummern.
        if (Ignore7Stellige(package, nr7) == false &&
            package.GliederungArchiv.FindPosition(nr8) == null)
        {
          Trace.TraceInformation($"Check7Stellig: Neue Nummer {nr8} existiert nicht im Archiv.");
          return;
        }

        // Eine verknüpfte Archivposition muss die neue Nummer haben.
        if (package.Gliederung.ArchivabgleichV2 == true && p.ArchivPositionId > 0)
        {
          // With ArchivabgleichV2 an existing link must already point to the future 8-digit
          // number, or it would break after renumbering.
          var pa = package.GliederungArchiv.FindPosition(p.ArchivPositionId);
          if (pa != null && pa.Nummer != nr8)
          {
            Trace.TraceInformation($"Check7Stellig: Alte Nummer {nr7} mit Archivposition verknüpft, aber Archivnummer {pa.Nummer} passt nicht laut neuer Nummer {nr8}.");
            return;
          }
        }
      }

      // Nummernerweiterung auf 8 Stellen durchführen.
      foreach (var p in package.Gliederung.GetPositionen())
      {
        // Only positions with an 8-digit archive partner get renumbered; the rest keep their
        // number.
        var nr8 = Get8StelligeNummer(package, p.Nummer);
        if (package.GliederungArchiv.FindPosition(nr8) != null)
        {
          package.Protokoll.AddProtokoll(ProtokollGliederung.Areas.Nummernerweiterung,
            $" - Position {p.Nummer} neue Nummer {nr8} ({(ProtokollGliederung.GetProtokollGliederungstext(p.Gliederungstext))} )", false);

          // UserEdit on every data entry marks them as changed, and
          // AddForSetDisconnectedProperties queues the position for later handling.
          p.Nummer = nr8;

          // Positionsdaten als geändert markieren.
          foreach (var pd in p.Daten)
            pd.UserEdit = true;

          // Position muss später gesetzt werden.
          package.AddForSetDisconnectedProperties(p);
        }
      }

      // Letztes Konsistenz nachbereiten.
      package.Gliederung.ClearPositionCaches();
    }

    /// <summary>
    /// Pflichtcheck, dass alle E-Bilanzpositionen vorhanden sind. 
    /// </summary>
    /// <param name="package">Gliederungspaket.</param>
    /// <param name="only7StelligAllowed">Flag, dass nur 7 stellige Nummern zugelassen sind.</param>
    /// <returns>Gesamtergebnis.</returns>
    static bool CheckDefaultPositions(PackageGliederung package, bool only7StelligAllowed)
    {
      if (package == null) throw new System.ArgumentNullException("package");

      // The Auswertungsdatum of both outlines is reset to MinValue for the checks, and the finally
      // block always restores it, even on an early return or an exception.
      bool ret = false;
      DateTime auswertungsdatumOrg = package.Gliederung.Auswertungsdatum;
      DateTime archivAuswertungsdatumOrg = package.GliederungArchiv.Auswertungsdatum;

      // Auswertungsdatum für die Prüfung zurücksetzen.
      if (package.Gliederung.Auswertungsdatum != DateTime.MinValue) package.Gliederung.Auswertungsdatum = DateTime.MinValue;
      if (package.GliederungArchiv.Auswertungsdatum != DateTime.MinValue) package.GliederungArchiv.Auswertungsdatum = DateTime.MinValue;

      try
      {
        var ebtype = GetEBilanzType(package);

        // Standardpositionen müssen existieren.
        if (ebtype == EBilanzTypes.EBilanz)
        {
          // Alle Standardpositionen
          foreach (var c in new KeyValuePair<int, GliederungPositionstyp>[]
          {
            new KeyValuePair<int, GliederungPositionstyp>(1000000, Vallalia.GliederungPositionstyp.BilanzAktiva),
            new KeyValuePair<int, GliederungPositionstyp>(1999900, Vallalia.GliederungPositionstyp.SummeAktiva),
            new KeyValuePair<int, GliederungPositionstyp>(2000000, Vallalia.GliederungPositionstyp.BilanzPassiva),
            new KeyValuePair<int, GliederungPositionstyp>(2999900, Vallalia.GliederungPositionstyp.SummePassiva),
            new KeyValuePair<int, GliederungPositionstyp>(3000000, Vallalia.GliederungPositionstyp.GuV),
            new KeyValuePair<int, GliederungPositionstyp>(7100000, Vallalia.GliederungPositionstyp.Ergebnisverwendung),
          })
          {
            // For EBilanz each fixed top-level position must exist with its expected type in the
            // outline and in the archive under its 8-digit number.
            var pos = package.Gliederung.FindPosition(c.Key);
            if (pos == null || pos.CurrentDaten.Positionstyp != c.Value)
            {
              Trace.TraceInformation($"CheckDefaultPositions: Nummer {c.Key} nicht in der Gliederung oder nicht vom Typ {c.Value} .");
              return false;
            }
            int nr8 = Get8StelligeNummer(package, c.Key);

            var pos8 = package.Gliederung.FindPosition(nr8);
            // In the 7-digit-only mode the 8-digit number must not yet exist; in the mixed mode it
            // must exist.
            if (only7StelligAllowed == true && pos8 != null)
            {
              Trace.TraceInformation($"CheckDefaultPositions: Neue Nummer {nr8} für {c.Key} existiert schon in der Gliederung.");
              return false;
            }
            if (only7StelligAllowed == false && pos8 == null)
            {
              Trace.TraceInformation($"CheckDefaultPositions: Nummer {nr8} für {c.Key} nicht in der Gliederung gefunden.");
              return false;
            }

            var posArchiv = package.GliederungArchiv.FindPosition(nr8);
            if (posArchiv == null || posArchiv.CurrentDaten.Positionstyp != c.Value)
            {
              Trace.TraceInformation($"CheckDefaultPositions: Neue Nummer {nr8} für {c.Key} nicht in der Archiv Gliederung oder nicht vom Typ {c.Value} im Archiv.");
              return false;
            }
          }
        }

        // E-Bilanz-Verknüpfung der 7 stelligen Position und ihrer 8 stelligen Archivvariante müssen konform sein.
        foreach (var p in package.Gliederung.GetPositionen())
        {
          var nr8 = Get8StelligeNummer(package, p.Nummer);
          var posA = package.GliederungArchiv.FindPosition(nr8);
          if (posA != null)
          {
            // XBRL keys of both variants are compared by the text after the last "/", so keys that
            // differ only in their prefix still match.
            var pk = p.CurrentDaten.XbrlKeys[EBilanzVersionen.Version41];

            var pk8 = posA.CurrentDaten.XbrlKeys[EBilanzVersionen.Version41];
            // If either key is empty the pair is not compared and does not fail.
            if (pk != pk8 && string.IsNullOrEmpty(pk) == false && string.IsNullOrEmpty(pk8) == false)
            {
              int pos = pk.LastIndexOf("/");
              // pos > 0 leaves a key that starts with "/" unchanged.
              if (pos > 0)
              {
                pk = pk.Remove(0, pos + 1);
              }
              pos = pk8.LastIndexOf("/");
              if (pos > 0)
              {
                pk8 = pk8.Remove(0, pos + 1);
              }

              if (pk != pk8)
              {
                Trace.TraceInformation($"CheckDefaultPositions: Unterschiedliche E-Bilanzzuordnungen von {nr8} und {p.Nummer}.");
                return false;
              }
            }
          }
        }

        ret = true;
      }
      finally
      {
        // Ursprüngliches Auswertungsdatum wiederherstellen.
        if (package.Gliederung.Auswertungsdatum != auswertungsdatumOrg) package.Gliederung.Auswertungsdatum = auswertungsdatumOrg;
        if (package.GliederungArchiv.Auswertungsdatum != archivAuswertungsdatumOrg) package.GliederungArchiv.Auswertungsdatum = archivAuswertungsdatumOrg;
      }

      return ret;
    }

    /// <summary>
    /// Minimum und Maximum der 7 stelligen Nummern.
    /// </summary>
    /// <param name="package">Gliederungspaket.</param>
    /// <param name="min">Minimum.</param>
    /// <param name="max">Maximum.</param>
    /// <returns>Gesamtergebnis.</returns>
    static bool GetMinMax7StelligNummern(PackageGliederung package, out int min, out int max)
    {
      if (package == null) throw new System.ArgumentNullException("package");

      var ebtype = GetEBilanzType(package);
      if (ebtype == EBilanzTypes.EBilanz)
      {
        // The code only shows the comparisons with the numbers, not what lies behind them; the
        // trailing comments read the values with the last five digits dropped.
        min = 1000000; // 1.0
        max = 8100000; // 8.1
        return true;
      }

      if (ebtype == EBilanzTypes.StGew)
      {
        min = 8900000; // 89.0
        max = 9100000; // 91.0
        return true;
      }

      min = max = 0;
      return false;
    }

    /// <summary>
    /// Minimum und Maximum der 8 stelligen Nummern.
    /// </summary>
    /// <param name="package">Gliederungspaket.</param>
    /// <param name="min">Minimum.</param>
    /// <param name="max">Maximum.</param>
    /// <returns>Gesamtergebnis.</returns>
    static bool GetMinMax8StelligNummern(PackageGliederung package, out int min, out int max)
    {
      if (package == null) throw new System.ArgumentNullException("package");

      var ebtype = GetEBilanzType(package);
      if (ebtype == EBilanzTypes.EBilanz)
      {
        min = 10000000; // 10.0
        max = 81000000; // 81.0
        return true;
      }

      if (ebtype == EBilanzTypes.StGew)
      {
        // For StGew the 8-digit range starts at 10000000 and overlaps with the 7-digit range,
        // since both end at 91.
        min = 10000000;  // 10.0
        max = 91000000;  // 91.0
        return true;
      }

      min = max = 0;
      return false;
    }

    /// <summary>
    /// Minimale Anzahl an 7 stelligen Positionen.
    /// </summary>
    /// <param name="package">Gliederungspacket.</param>
    /// <param name="minCount">Minimum.</param>
    /// <returns>Gesamtergebnis.</returns>
    static bool GetMinCount7Stellige(PackageGliederung package, out int minCount)
    {
      if (package == null) throw new System.ArgumentNullException("package");

      var ebtype = GetEBilanzType(package);
      if (ebtype == EBilanzTypes.EBilanz)
      {
        // A lower bound for list7 in Check7Und8Stellig.
        minCount = 800;
        return true;
      }

      if (ebtype == EBilanzTypes.StGew)
      {
        minCount = 40;
        return true;
      }

      minCount = 0;
      return false;
    }

    /// <summary>
    /// Ignoriere diese 7 stellige Nummer explizit.
    /// </summary>
    /// <param name="package">Gliederungspaket.</param>
    /// <param name="nr7Stellig">7 Stellige Nummer.</param>
    /// <returns>Ignoriere 7 stellige Position.</returns>
    static bool Ignore7Stellige(PackageGliederung package, int nr7Stellig)
    {
      if (package == null) throw new System.ArgumentNullException("package");

      var ebtype = GetEBilanzType(package);
      if (ebtype == EBilanzTypes.StGew)
      {
        switch (nr7Stellig)
        {
          // Only six digits, so it can never lie inside the StGew 7-digit range.
          case 800000:
          case 8920800:
          case 8931200:
          case 8990110:
          case 8990120:
            return true;
        }
      }
      else if (ebtype == EBilanzTypes.EBilanz)
      {
        switch (nr7Stellig)
        {
          case 1456010:
            return true;

          case 3120600:
            return true;

          case 6108000:
            return true;

          case 6208000:
            return true;

        }
      }

      return false;
    }

    /// <summary>
    /// Errechnet die 8 stellige Nummer zu einer 7 stelligen.
    /// </summary>
    /// <param name="package">Gliederungspackage.</param>
    /// <param name="nr7Stellig">7 stellige Positionsnummer.</param>
    /// <returns>8 stellige Positionsnummer.</returns>
    static int Get8StelligeNummer(PackageGliederung package, int nr7Stellig)
    {
      if (package == null) throw new System.ArgumentNullException("package");

      int nr8;
      if (GetAlternative8Stellige(package, nr7Stellig, out nr8) == true)
      {
        return nr8;
      }

      // Default rule: append a zero digit, so 1999900 becomes 19999000.
      return nr7Stellig * multiplikator;
    }

    /// <summary>
    /// Manche Gliederungpositionen erhalten eine abweichende 8 stellige Nummer.
    /// </summary>
    /// <param name="package">Gliederungspackage.</param>
    /// <param name="nr7Stellig">7 stellige Nummer.</param>
    /// <param name="nr8Stellig">8 stellige Nummer.</param>
    /// <returns>Liefert die alternative 8 stellige Nummer, falls true verwendet werden soll.</returns>
    static bool GetAlternative8Stellige(PackageGliederung package, int nr7Stellig, out int nr8Stellig)
    {
      if (package == null) throw new System.ArgumentNullException("package");

      if (GetEBilanzType(package) == EBilanzTypes.EBilanz)
      {
        switch (nr7Stellig)
        {
          // These numbers do not follow the multiply-by-10 rule; the mapping applies only to
          // EBilanz.
          case 1210020:
            nr8Stellig = 12100110;
            return true;
          case 1210030:
            nr8Stellig = 12100120;
            return true;
          case 1220160:
            nr8Stellig = 12201510;
            return true;
          case 1220840:
            nr8Stellig = 12209500;
            return true;
          case 1220850:
            nr8Stellig = 12209510;
            return true;
          case 1220860:
            nr8Stellig = 12209520;
            return true;
          case 2610520:
            nr8Stellig = 26105160;
            return true;
        }
      }

      nr8Stellig = 0;
      return false;
    }

    /// <summary>
    /// Ermittelt den E-Bilanz-Typ der beiden Gliederungennummern. Bei ungültigen Nummern
    /// oder unterschiedlichen E-Bilanz-Typen wird None zurückgegeben.
    /// </summary>
    /// <param name="package">Gliederungspackage.</param>
    /// <returns>E-Bilanz-Typ der Gliederung.</returns>
    static EBilanzTypes GetEBilanzType(PackageGliederung package)
    {
      var ret = EBilanzTypes.None;
      // If either outline has an unknown number, the result is None.
      foreach (var nr in new int[] { package.Gliederung.Nummer, package.GliederungArchiv.Nummer })
      {
        var t = EBilanzTypes.None;
        switch (nr)
        {
          case 90100:
            t = EBilanzTypes.EBilanz;
            break;
          case 90500:
            t = EBilanzTypes.StGew;
            break;
          case 90300:
            t = EBilanzTypes.Ergaenzung;
            break;
          case 90400:
            t = EBilanzTypes.SpezialBank;
            break;
        }

        if (t == EBilanzTypes.None) return EBilanzTypes.None;

        // Only two different known types lead to None here.
        if (ret != EBilanzTypes.None && t != EBilanzTypes.None && ret != t)
        {
          Trace.TraceInformation($"GetEBilanzType: Unterschiedliche E-Bilanzgliederungen: {package.Gliederung.Nummer} ({package.Gliederung.Id}) mit Archiv {package.GliederungArchiv.Nummer} ({package.GliederungArchiv.Id}).");
          return EBilanzTypes.None;
        }
        ret = t;
      }

      return ret;
    }
  }
}
