using Vallalia.Data;
using Vallalia.Stamm.Kanzlei;
using Vallalia.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Data;
using System.Globalization;
using System.Diagnostics;
using Vallalia.Common;
using System.Data.Common;
using System.Collections;

namespace Vallalia.Fibu
{
  /// <summary>
  /// Diese Klasse kapselt alle wichtigen Operationen für Konten und Kontenlisten in SQLServer-DB-Mandanten
  /// </summary>
  [CLSCompliant(false)]
  public class KontenManager
  {
    /// <summary>
    /// Selects how SaldoForKontenSQL narrows the accounts: Kontentyp joins the matching master
    /// table, while Kontenart and Kontennummer join Sachkonten and may add an IN filter.
    /// </summary>
    private enum SaldoKontenZuordnungTypes
    {
      Kontentyp = 1,
      Kontenart = 2,
      Kontennummer = 3
    }

    /// <summary>
    /// Fragt den Saldo (Summe EBWert + PVZ Soll - PVZ Haben) für alle Konten eines bestimmten Kontentyps in einem bestimmten
    /// Zeitraum und Erfassungsbereich ab und liefert ihn als Dictionary mit Kontonummer und Wert zurück.
    /// </summary>
    /// <param name="mand">MandantenDB, aus der der aktive Mandant entnommen wird</param>
    /// <param name="kontenTyp">Kontentyp, für den die Salden abgefragt werden sollen</param>
    /// <param name="erfBereich">der Erfassungsbereich, in dem der Zeitraum liegt</param>
    /// <param name="datumVon">das Datum des frühesten Monats, für den die Salden abgefragt werden sollen</param>
    /// <param name="datumBis">das Datum des letzten Monats, für den die Salden abgefragt werden sollen</param>
    /// <exception cref="ArgumentNullException"><paramref name="mand"/> ist <c>null</c></exception>
    /// <exception cref="InvalidEnumArgumentException"><paramref name="kontenTyp"/> oder <paramref name="erfBereich"/> haben keinen definierten Wert</exception>
    /// <exception cref="ArgumentException"><paramref name="erfBereich"/> ist in diesem Zusammenhang ungültig</exception>
    /// <returns>ein <see cref="Dictionary{K, V}"/> mit den einzelnen gefundenen Konten (Key: Kontonummer) und deren Saldo (Value: Saldo im Zeitraum)</returns>
    public static Dictionary<ulong, decimal> GetSaldoForKonten(VallaliaDbConnection mand, VallaliaKontenTyp kontenTyp, VallaliaErfBereich erfBereich, DateTime datumVon, DateTime datumBis)
    {
      if (!Enum.IsDefined(typeof(VallaliaKontenTyp), kontenTyp))
        throw new InvalidEnumArgumentException("kontenTyp", (int)kontenTyp, typeof(VallaliaKontenTyp));
      if (!Enum.IsDefined(typeof(VallaliaErfBereich), erfBereich))
        throw new InvalidEnumArgumentException("erfBereich", (int)erfBereich, typeof(VallaliaErfBereich));
      // Zero is only a placeholder for definite assignment. Every path of the switch either sets
      // the fields or throws.
      VallaliaKontenwerteFelder validFelder = (VallaliaKontenwerteFelder)0;
      // Other-version areas pointed at the built ones: Planung -> Fibu (guess: both read Kontenwerte
      // without reclassifications), Buchhaltung -> Bilanz, SapBuchhaltung -> Steuerbilanz.
      switch (erfBereich)
      {
        case VallaliaErfBereich.Fibu:
          validFelder = VallaliaKontenwerteFelder.EbWert | VallaliaKontenwerteFelder.Soll | VallaliaKontenwerteFelder.Haben;
          break;
        case VallaliaErfBereich.Bilanz:
        // In this overload DocBase reads the same fields as Bilanz. The Kontenart and
        // Kontennummer overloads reject it.
        case VallaliaErfBereich.DocBase:
          validFelder = VallaliaKontenwerteFelder.EbWert | VallaliaKontenwerteFelder.Soll | VallaliaKontenwerteFelder.Haben | VallaliaKontenwerteFelder.UmbHaben | VallaliaKontenwerteFelder.UmbSoll;
          break;
        default:
          throw new ArgumentException(string.Format("Erfassungsbereich {0} unbekannt.", erfBereich));
      }
      VallaliaKontenwerteFelder felder;
      // The Kontentyp mode uses only kontenTyp. The type and number lists are passed as null.
      string sql = SaldoForKontenSQL(SaldoKontenZuordnungTypes.Kontentyp, erfBereich, validFelder, datumVon, datumBis, kontenTyp, null, null, out felder);
      var result = new Dictionary<ulong, decimal>();
      using (var rd = VallaliaDataConnector.ExecuteReader(mand, sql))
        SaldoForKontenReader(rd, felder, result);
      return result;
    }

    /// <summary>
    /// Fragt den Saldo (Summe EBWert + PVZ Soll - PVZ Haben) für alle Konten einer bestimmte Kontenart in einem bestimmten
    /// Zeitraum und Erfassungsbereich ab und liefert ihn als Dictionary mit Kontonummer und Wert zurück.
    /// </summary>
    /// <param name="mand">MandantenDB, aus der der aktive Mandant entnommen wird</param>
    /// <param name="kontenArten">Liste von Kontenarten, für die die Saldos ermittelt werden soll; oder <c>null</c> um nach allen Kontenarten zu suchen</param>
    /// <param name="erfBereich">der Erfassungsbereich, in dem der Zeitraum liegt</param>
    /// <param name="datumVon">das Datum des frühesten Monats, für den die Salden abgefragt werden sollen</param>
    /// <param name="datumBis">das Datum des letzten Monats, für den die Salden abgefragt werden sollen</param>
    /// <exception cref="ArgumentNullException"><paramref name="mand"/> ist <c>null</c></exception>
    /// <exception cref="InvalidEnumArgumentException"><paramref name="erfBereich"/> hat keinen definierten Wert</exception>
    /// <exception cref="ArgumentException"><paramref name="erfBereich"/> ist in diesem Zusammenhang ungültig</exception>
    /// <returns>ein <see cref="SortedDictionary{K, V}"/> mit den einzelnen gefundenen Konten (Key: Kontonummer) und deren Saldo (Value: Saldo im Zeitraum)</returns>
    public static SortedDictionary<ulong, decimal> GetSaldoForKonten(VallaliaDbConnection mand, IEnumerable<VallaliaKontenArt> kontenArten, VallaliaErfBereich erfBereich, DateTime datumVon, DateTime datumBis)
    {
      if (!Enum.IsDefined(typeof(VallaliaErfBereich), erfBereich))
        throw new InvalidEnumArgumentException("erfBereich", (int)erfBereich, typeof(VallaliaErfBereich));
      VallaliaKontenwerteFelder validFelder = (VallaliaKontenwerteFelder)0;
      switch (erfBereich)
      {
        case VallaliaErfBereich.Fibu:
          validFelder = VallaliaKontenwerteFelder.EbWert | VallaliaKontenwerteFelder.Soll | VallaliaKontenwerteFelder.Haben;
          break;
        case VallaliaErfBereich.Bilanz:
          validFelder = VallaliaKontenwerteFelder.EbWert | VallaliaKontenwerteFelder.Soll | VallaliaKontenwerteFelder.Haben | VallaliaKontenwerteFelder.UmbHaben | VallaliaKontenwerteFelder.UmbSoll;
          break;
        default:
          throw new ArgumentException(string.Format("Erfassungsbereich {0} unbekannt oder in diesem Zusammenhang ungültig.", erfBereich));
      }
      VallaliaKontenwerteFelder felder;
      // The Kontenart mode ignores kontenTyp, so its default value is passed.
      string sql = SaldoForKontenSQL(SaldoKontenZuordnungTypes.Kontenart, erfBereich, validFelder, datumVon, datumBis, default(VallaliaKontenTyp), kontenArten, null, out felder);
      var result = new SortedDictionary<ulong, decimal>();
      using (var rd = VallaliaDataConnector.ExecuteReader(mand, sql))
        SaldoForKontenReader(rd, felder, result);
      return result;
    }

    /// <summary>
    /// Fragt den Saldo (Summe EBWert + PVZ Soll - PVZ Haben) für eine Liste von Konten in einem bestimmten
    /// Zeitraum und Erfassungsbereich ab und liefert ihn als Dictionary mit Kontonummer und Wert zurück.
    /// </summary>
    /// <param name="mand">MandantenDB, aus der der aktive Mandant entnommen wird</param>
    /// <param name="kontoNummern">Liste der zu berücksichtigenden Kontonummern, für die im gesamten Zeitraum ein Saldo ermittelt werden soll; wenn <c>null</c> wird in allen Konten des Kontenrahmens gesucht</param>
    /// <param name="erfBereich">der Erfassungsbereich, in dem der Zeitraum liegt</param>
    /// <param name="datumVon">das Datum des frühesten Monats, für den die Salden abgefragt werden sollen</param>
    /// <param name="datumBis">das Datum des letzten Monats, für den die Salden abgefragt werden sollen</param>
    /// <exception cref="ArgumentNullException"><paramref name="mand"/> ist <c>null</c></exception>
    /// <exception cref="InvalidEnumArgumentException"><paramref name="erfBereich"/> hat keinen definierten Wert</exception>
    /// <exception cref="ArgumentException"><paramref name="erfBereich"/> ist in diesem Zusammenhang ungültig</exception>
    /// <returns>ein <see cref="SortedDictionary{K, V}"/> mit den einzelnen gefundenen Konten (Key: Kontonummer) und deren Saldo (Value: Saldo im Zeitraum)</returns>
    public static SortedDictionary<ulong, decimal> GetSaldoForKonten(VallaliaDbConnection mand, IEnumerable<ulong> kontoNummern, VallaliaErfBereich erfBereich, DateTime datumVon, DateTime datumBis)
    {
      if (!Enum.IsDefined(typeof(VallaliaErfBereich), erfBereich))
        throw new InvalidEnumArgumentException("erfBereich", (int)erfBereich, typeof(VallaliaErfBereich));
      VallaliaKontenwerteFelder validFelder = (VallaliaKontenwerteFelder)0;
      switch (erfBereich)
      {
        case VallaliaErfBereich.Fibu:
          validFelder = VallaliaKontenwerteFelder.EbWert | VallaliaKontenwerteFelder.Soll | VallaliaKontenwerteFelder.Haben;
          break;
        case VallaliaErfBereich.Bilanz:
          validFelder = VallaliaKontenwerteFelder.EbWert | VallaliaKontenwerteFelder.Soll | VallaliaKontenwerteFelder.Haben | VallaliaKontenwerteFelder.UmbHaben | VallaliaKontenwerteFelder.UmbSoll;
          break;
        default:
          throw new ArgumentException(string.Format("Erfassungsbereich {0} unbekannt oder in diesem Zusammenhang ungültig.", erfBereich));
      }
      VallaliaKontenwerteFelder felder;
      // The Kontennummer mode ignores kontenTyp and the type list.
      string sql = SaldoForKontenSQL(SaldoKontenZuordnungTypes.Kontennummer, erfBereich, validFelder, datumVon, datumBis, default(VallaliaKontenTyp), null, kontoNummern, out felder);
      var result = new SortedDictionary<ulong, decimal>();
      using (var rd = VallaliaDataConnector.ExecuteReader(mand, sql))
        SaldoForKontenReader(rd, felder, result);
      return result;
    }

    /// <summary>
    /// Ermittelt den Saldo (Summe EBWert + PVZ Soll - PVZ Haben) für alle Konten aus einem Kontenfilter während des gesamten 
    /// verfügbaren Wirtschaftsjahres.
    /// </summary>
    /// <param name="mand">MandantenDB, aus der der aktive Mandant entnommen wird</param>
    /// <param name="konten">der Kontenfilter, der Auskunft über die Kontonummer gibt, für die der Saldo ermittelt werden soll</param>
    /// <exception cref="ArgumentNullException"><paramref name="mand"/> oder <paramref name="konten"/>ist <c>null</c></exception>
    /// <exception cref="ArgumentException"><paramref name="konten"/> enthält nicht numerische Kontennummern</exception>
    /// <returns>ein <see cref="SortedDictionary{K, V}"/> mit den einzelnen gefundenen Monaten (Key) und deren Saldo (Value)</returns>
    public static SortedDictionary<MonatJahr, decimal> GetSaldoForKonten(VallaliaDbConnection mand, ISelection konten)
    {
      if (mand == null)
        throw new ArgumentNullException("mand");
      if (konten == null)
        throw new ArgumentNullException("konten");
      if (!konten.IsNumeric)
        throw new ArgumentException("Die Kontenauswahl muss eine numerische Auswahl sein.", "konten");


      // vorgeben eines leeren results
      SortedDictionary<MonatJahr, decimal> result = new SortedDictionary<MonatJahr, decimal>();
      // An empty selection would leave a bare "WHERE " in the SQL, so it returns early with an
      // empty result.
      if (konten.IsEmpty) 
        return result; // leerer Kontenfilter: nichts zu tun

      // Aufbau SQL-Query
      StringBuilder query = new StringBuilder("SELECT Wirtschaftsjahr, Monat, SUM(EbWert) + SUM(PVZSoll) - SUM(PVZHaben) " +
        "FROM Kontenwerte");
      query.AppendLine();
      query.Append("WHERE ");
      foreach (ISelectionInterval intervall in konten.GetBereiche())
        query.AppendFormat(CultureInfo.InvariantCulture, "(Kontonummer BETWEEN {0:G} AND {1:G}) OR ", intervall.First, intervall.Last);
      foreach (var singleValue in konten.GetSingleValues())
        query.AppendFormat(CultureInfo.InvariantCulture, "(Kontonummer = {0:G}) OR ", singleValue);
      // Strips the trailing " OR " (four characters) left by the last condition. The IsEmpty check
      // above ensures at least one condition was written, so a real condition always precedes it.
      query.Remove(query.Length - 4, 4);
      query.AppendLine();
      query.AppendLine("GROUP BY Wirtschaftsjahr, Monat");

      // Daten holen / Results
      using (DbDataReader rd = VallaliaDataConnector.ExecuteReader(mand, CommandBehavior.SingleResult | CommandBehavior.SequentialAccess, query.ToString()))
        while (rd.Read())
        {
          short jahr = VallaliaSQLValues.GetShort(rd, 0);
          // Rows with a year outside 1900..2100 are logged and skipped instead of failing the
          // whole result. A caller therefore sees such months as simply missing.
          if (jahr < 1900 || jahr > 2100)
          {
            Trace.TraceError("Ungültige Jahreszahl {0} in der Tabelle Kontenwerte des Mandanten {1}.", jahr, mand.MandantVorgangsNummer);
            continue;
          }
          short monat = VallaliaSQLValues.GetShort(rd, 1);
          // Months outside 1..12 are logged and skipped, so no invalid MonatJahr is created.
          if (monat < 1 || monat > 12)
          {
            Trace.TraceError("Ungültige Monatszahl {0} in der Tabelle Kontenwerte des Mandanten {1}.", monat, mand.MandantVorgangsNummer);
            continue;
          }
          MonatJahr mj = new MonatJahr(jahr, monat);
          decimal saldo = VallaliaSQLValues.GetDecimal(rd, 2);
          // Add throws on a duplicate key. GROUP BY Wirtschaftsjahr, Monat yields one row per
          // pair, so each MonatJahr arrives only once.
          result.Add(mj, saldo);
        }

      // Fertig
      return result;
    }


    /// <summary>
    /// Ermittelt den PVZ Habenwert für alle Konten aus einem Kontenfilter während des gesamten 
    /// verfügbaren Wirtschaftsjahres.
    /// </summary>
    /// <param name="mand">MandantenDB, aus der der aktive Mandant entnommen wird</param>
    /// <param name="konten">der Kontenfilter, der Auskunft über die Kontonummer gibt, für die der Saldo ermittelt werden soll</param>
    /// <exception cref="ArgumentNullException"><paramref name="mand"/> oder <paramref name="konten"/>ist <c>null</c></exception>
    /// <exception cref="ArgumentException"><paramref name="konten"/> enthält nicht numerische Kontennummern</exception>
    /// <returns>ein <see cref="SortedDictionary{K, V}"/> mit den einzelnen gefundenen Monaten (Key) und dem PVZ Habenwert im Monat (Value)</returns>
    public static SortedDictionary<MonatJahr, decimal> GetPVZHabenForKonten(VallaliaDbConnection mand, ISelection konten)
    {
      if (mand == null)
        throw new ArgumentNullException("mand");
      if (konten == null)
        throw new ArgumentNullException("konten");
      if (!konten.IsNumeric)
        throw new ArgumentException("Die Kontenauswahl muss eine numerische Auswahl sein.", "konten");


      // vorgeben eines leeren results
      SortedDictionary<MonatJahr, decimal> result = new SortedDictionary<MonatJahr, decimal>();
      // An empty selection would leave a bare "WHERE " in the SQL, so it returns early with an
      // empty result.
      if (konten.IsEmpty)
        return result; // leerer Kontenfilter: nichts zu tun

      // Aufbau SQL-Query
      StringBuilder query = new StringBuilder("SELECT Wirtschaftsjahr, Monat, SUM(PVZHaben) " +
        "FROM Kontenwerte");
      query.AppendLine();
      query.Append("WHERE ");
      foreach (ISelectionInterval intervall in konten.GetBereiche())
        query.AppendFormat(CultureInfo.InvariantCulture, "(Kontonummer BETWEEN {0:G} AND {1:G}) OR ", intervall.First, intervall.Last);
      // Single values go into one IN list instead of one OR term each. Intervals still use
      // BETWEEN.
      var list = konten.GetSingleValues();
      if (list.Length > 0)
      {
        query.Append("(Kontonummer IN (");
        for (int i = 0; i < list.Length; i++)
        {
          query.AppendFormat(CultureInfo.InvariantCulture, "{0:G}", list[i]);
          if (i < list.Length - 1)
            query.Append(", ");
        }
        query.Append(")) OR ");
      }
      // Strips the trailing " OR " (four characters) left by the last condition. The IsEmpty check
      // above ensures at least one interval or single value was written.
      query.Remove(query.Length - 4, 4);
      query.AppendLine();
      query.AppendLine("GROUP BY Wirtschaftsjahr, Monat");

      // Daten holen / Results
      using (DbDataReader rd = VallaliaDataConnector.ExecuteReader(mand, CommandBehavior.SingleResult | CommandBehavior.SequentialAccess, query.ToString()))
        while (rd.Read())
        {
          short jahr = VallaliaSQLValues.GetShort(rd, 0);
          // Rows with a year outside 1900..2100 are logged and skipped instead of failing the
          // whole result.
          if (jahr < 1900 || jahr > 2100)
          {
            Trace.TraceError("Ungültige Jahreszahl {0} in der Tabelle Kontenwerte des Mandanten {1}.", jahr, mand.MandantVorgangsNummer);
            continue;
          }
          short monat = VallaliaSQLValues.GetShort(rd, 1);
          // Months outside 1..12 are logged and skipped, so no invalid MonatJahr is created.
          if (monat < 1 || monat > 12)
          {
            Trace.TraceError("Ungültige Monatszahl {0} in der Tabelle Kontenwerte des Mandanten {1}.", monat, mand.MandantVorgangsNummer);
            continue;
          }
          MonatJahr mj = new MonatJahr(jahr, monat);
          decimal pvzhaben = VallaliaSQLValues.GetDecimal(rd, 2);
          // Add throws on a duplicate key. GROUP BY Wirtschaftsjahr, Monat yields one row per
          // pair, so each MonatJahr arrives only once.
          result.Add(mj, pvzhaben);
        }

      // Fertig
      return result;
    }

    private static string SaldoForKontenSQL(SaldoKontenZuordnungTypes zuordnung, VallaliaErfBereich erfBereich, VallaliaKontenwerteFelder validFelder, DateTime datumVon, DateTime datumBis, VallaliaKontenTyp kontenTyp, IEnumerable<VallaliaKontenArt> kontenArten, IEnumerable<ulong> kontenNummern, out VallaliaKontenwerteFelder nFelder)
    {
      string betragsFelder = "Kontonummer";
      // nFelder reports back exactly which SUM columns were put into the SELECT.
      // SaldoForKontenReader must read only those aliases, or it would ask for columns that do not
      // exist.
      nFelder = 0;
      if ((validFelder & VallaliaKontenwerteFelder.EbWert) == VallaliaKontenwerteFelder.EbWert)
      {
        betragsFelder += ", Sum(EbWert) As SumEb";
        nFelder |= VallaliaKontenwerteFelder.EbWert;
      }

      if ((validFelder & VallaliaKontenwerteFelder.Soll) == VallaliaKontenwerteFelder.Soll)
      {
        betragsFelder += ", Sum(PVZSoll) AS SumSoll";
        nFelder |= VallaliaKontenwerteFelder.Soll;
      }
      if ((validFelder & VallaliaKontenwerteFelder.Haben) == VallaliaKontenwerteFelder.Haben)
      {
        betragsFelder += ", Sum(PVZHaben) AS SumHaben";
        nFelder |= VallaliaKontenwerteFelder.Haben;
      }
      string from;
      // Planning values live in Kontenwerte and have no reclassification columns. Every other area
      // reads KontenwerteBilanz and may add the Umbuchung sums.
      if (erfBereich == VallaliaErfBereich.Fibu)
      {
        from = "Kontenwerte";
      }
      else
      {
        from = "KontenwerteBilanz";
        // The reclassification sums are added only in the non-planning branch. In Planung they
        // stay out even when the caller set those flags.
        if ((validFelder & VallaliaKontenwerteFelder.UmbSoll) == VallaliaKontenwerteFelder.UmbSoll)
        {
          betragsFelder += ", Sum(UmbuchungSoll) AS SumUmbSoll";
          nFelder |= VallaliaKontenwerteFelder.UmbSoll;
        }
        if ((validFelder & VallaliaKontenwerteFelder.UmbHaben) == VallaliaKontenwerteFelder.UmbHaben)
        {
          betragsFelder += ", Sum(UmbuchungHaben) AS SumUmbHaben";
          nFelder |= VallaliaKontenwerteFelder.UmbHaben;
        }

      }
      // Only the first column, Kontonummer, is qualified with the table name. The joined
      // Debitoren/Kreditoren/Sachkonten tables may also carry a Kontonummer column. The SUM
      // columns are left unqualified.
      string sql = string.Format("SELECT {0}.{1} FROM {0}", from, betragsFelder);

      string filter = string.Empty;
      if (zuordnung == SaldoKontenZuordnungTypes.Kontentyp)
      {
        // Debitor and Kreditor restrict the rows to numbers present in their master tables. Any
        // other type falls back to joining Sachkonten.
        switch (kontenTyp)
        {
          case VallaliaKontenTyp.Debitor:
            sql += " INNER JOIN Debitoren ON " + from + ".Kontonummer = Debitoren.Debitorennummer ";
            break;
          case VallaliaKontenTyp.Kreditor:
            sql += " INNER JOIN Kreditoren ON " + from + ".Kontonummer = Kreditoren.Kreditorennummer ";
            break;
          default:
            sql += " INNER JOIN Sachkonten ON " + from + ".Kontonummer = Sachkonten.Kontonummer";
            break;
        }
      }
      else if (zuordnung == SaldoKontenZuordnungTypes.Kontenart || zuordnung == SaldoKontenZuordnungTypes.Kontennummer)
      {
        sql += string.Format(" INNER JOIN Sachkonten ON {0}.Kontonummer = Sachkonten.Kontonummer ", from);
        if (zuordnung == SaldoKontenZuordnungTypes.Kontenart)
        {
          var liste = new List<string>();
          if (kontenArten != null)
            foreach (VallaliaKontenArt kontenArt in kontenArten)
            {
              string kArt = KontenArtConverter.ToString(kontenArt);
              // An account type with no string form stops the query instead of being silently
              // dropped from the filter.
              if (string.IsNullOrEmpty(kArt))
                throw new ArgumentException(string.Format("Kontenart {0} unbekannt.", kontenArt));
              // Duplicate account types are collapsed so each converted value appears once in the
              // IN list.
              if (!liste.Contains(kArt))
                liste.Add(kArt);
            }
          // With null or only an empty sequence of types, no filter is added and every Sachkonto
          // in the period is returned.
          if (liste.Count > 0)
            filter = " AND Sachkonten.Kontenart IN (" + VallaliaDbUtils.JoinCollection(liste, ServerTypes.MSSQL) + ")";
        }
        else if (zuordnung == SaldoKontenZuordnungTypes.Kontennummer)
        {
          var liste = new List<ulong>();
          if (kontenNummern != null)
            liste.AddRange(kontenNummern);
          // With null or an empty list of numbers, no filter is added and every Sachkonto in the
          // period is returned.
          if (liste.Count > 0)
            filter = " AND Sachkonten.Kontonummer IN (" + VallaliaDbUtils.JoinCollection(liste, ServerTypes.MSSQL) + ")";
        }
      }
      // The period is compared as a yyyyMM number. For example, March 2023 to February 2024 gives
      // BETWEEN 202303 AND 202402, which matches Wirtschaftsjahr*100+Monat. The day part of both
      // dates is ignored.
      sql += string.Format(" WHERE Wirtschaftsjahr*100+Monat BETWEEN {0:yyyyMM} AND {1:yyyyMM}", datumVon, datumBis);
      // The filter starts with " AND ", so it must follow the WHERE clause built on the previous
      // line. An empty filter leaves all accounts of the joined table in the result.
      sql += filter;
      // Grouping by the qualified Kontonummer gives one row per account, which is what lets the
      // reader use Add without duplicate keys.
      sql += " GROUP BY " + from + ".Kontonummer";
      return sql;
    }

    /// <summary>
    /// Fills result with the balance EB + Soll - Haben + UmbSoll - UmbHaben, counting only the
    /// columns flagged in nFelder. For example, EB 100, Soll 50, Haben 30, UmbSoll 5 and UmbHaben 2
    /// give 123.
    /// </summary>
    private static void SaldoForKontenReader(DbDataReader rd, VallaliaKontenwerteFelder nFelder, IDictionary<ulong, decimal> result)
    {
      while (rd.Read())
      {
        // Starts at zero, so a column that was not selected contributes nothing.
        decimal betrag = 0;
        ulong konto = VallaliaSQLValues.GetULong(rd, 0);
        if ((nFelder & VallaliaKontenwerteFelder.EbWert) == VallaliaKontenwerteFelder.EbWert)
          betrag += VallaliaSQLValues.GetDecimal(rd, "SumEb");
        if ((nFelder & VallaliaKontenwerteFelder.Soll) == VallaliaKontenwerteFelder.Soll)
          betrag += VallaliaSQLValues.GetDecimal(rd, "SumSoll");
        if ((nFelder & VallaliaKontenwerteFelder.Haben) == VallaliaKontenwerteFelder.Haben)
          betrag -= VallaliaSQLValues.GetDecimal(rd, "SumHaben");
        if ((nFelder & VallaliaKontenwerteFelder.UmbSoll) == VallaliaKontenwerteFelder.UmbSoll)
          betrag += VallaliaSQLValues.GetDecimal(rd, "SumUmbSoll");
        if ((nFelder & VallaliaKontenwerteFelder.UmbHaben) == VallaliaKontenwerteFelder.UmbHaben)
          betrag -= VallaliaSQLValues.GetDecimal(rd, "SumUmbHaben");

        // Account number 0 is left out of the result. Add throws if an account repeats, which
        // GROUP BY on Kontonummer prevents.
        if (konto>0)
          result.Add(konto, betrag);
      }
    }

    /// <summary>
    /// Liefert ein <see cref="SortedDictionary{K, V}"/> mit <see cref="KontoWert"/>en 
    /// für definierte Konten aus einem bestimmten Wirtschaftsjahr-Zeitraum
    /// </summary>
    /// <typeparam name="T">Der Typ, der zur Erfassung der Werte verwendet wird. Muss von 
    /// <see cref="KontoWert"/> abgeleitet sein.</typeparam>
    /// <param name="mandCon">Die Datenbankverbindung des Mandanten</param>
    /// <param name="erfbereich">Der Erfassungsbereich, auf den sich die Kontenwerte
    /// beziehen (able Planung oder Buchhaltung)</param>
    /// <param name="beginn">Beginnt Monat des zu untersuchenden Zeitwinkels</param>
    /// <param name="ende">Ende des zu untersuchenden Zeitwinkels</param>
    /// <param name="konten">Kontenliste, die untersucht werden soll</param>
    /// <returns>das ermittelte <see cref="SortedDictionary{K,V}"/> mit  Keys 
    /// vom Typ ulong und KontoWert bzw abgeleiteten Typen als <see cref="VallaliaValue"/>'s</returns>
    /// <exception cref="ArgumentException"> <paramref name="erfbereich"/> ist keine gültige Auswahl für den
    /// Erfassungsbereich oder <paramref name="konten"/> enthält keine gültigen Kontennummern</exception>
    /// <exception cref="InvalidOperationException">Die Verbindung <paramref name="mandCon"/> ist
    /// null oder nicht geöffnet.</exception>
    static public SortedDictionary<ulong, T> GetKontenwerte<T>(VallaliaDbConnection mandCon, VallaliaErfBereich erfbereich, DateTime beginn, DateTime ende, IEnumerable<ulong> konten) where T : KontoWert, new()
    {
      SortedDictionary<ulong, T> result = new SortedDictionary<ulong, T>();
      // Only Buchhaltung, Planung and SapBuchhaltung are accepted. The final else in the table
      // choice below is never reached after this check.
      if (erfbereich != VallaliaErfBereich.Bilanz && erfbereich != VallaliaErfBereich.Fibu && erfbereich != VallaliaErfBereich.Steuerbilanz)
        throw new ArgumentException(string.Format("Ungültiger Bereich {0}.", erfbereich));

      string betragsFelder;
      // Column positions are fixed: 0 account, 1 Soll, 2 Haben, 3 EB, and 4/5 reclassifications
      // only for the bookkeeping areas. The reader below depends on this order.
      betragsFelder = "Kontonummer, SUM(PVZSoll), SUM(PVZHaben), SUM(EBWert)" +
        ((erfbereich == VallaliaErfBereich.Bilanz || erfbereich == VallaliaErfBereich.Steuerbilanz) ? ", SUM(UmbuchungSoll), SUM(UmbuchungHaben)" : "");
      string tabelle;
      if (erfbereich == VallaliaErfBereich.Bilanz)
      {
        tabelle = "KontenwerteBilanz";
      }
      else if (erfbereich == VallaliaErfBereich.Fibu)
        tabelle = "Kontenwerte";
      else if (erfbereich == VallaliaErfBereich.Steuerbilanz)
        tabelle = "kontenwertebilanzst";
      else
        tabelle = "Kontenwerte";

      // Builds the same yyyyMM bound as the period filter. For example, July 2024 gives 100*2024+7
      // = 202407.
      string query = "Wirtschaftsjahr * 100 + Monat BETWEEN " + (100*beginn.Year + beginn.Month).ToString() +
        " AND " + (100*ende.Year + ende.Month).ToString();
      // A null konten means no account restriction: all accounts in the period are returned.
      if (konten != null)
        query += " AND Kontonummer IN (" + VallaliaDbUtils.JoinCollection(konten, mandCon.ServerType) + ") ";

      using (var rd = VallaliaDataConnector.ExecuteReader(mandCon, "SELECT " + betragsFelder + " FROM " + tabelle +
              " WHERE " + query +
              " GROUP BY Kontonummer having Kontonummer >=0"))
        while (rd.Read())
        {
          T kw = new T();
          kw.Konto = VallaliaSQLValues.GetULong(rd, 0);
          kw.Soll = VallaliaSQLValues.GetDecimal(rd, 1);
          kw.Haben = VallaliaSQLValues.GetDecimal(rd, 2);
          kw.EBWert = VallaliaSQLValues.GetDecimal(rd, 3);
          if (erfbereich == VallaliaErfBereich.Bilanz || erfbereich == VallaliaErfBereich.Steuerbilanz)
          {
            kw.UmbuchungSoll = VallaliaSQLValues.GetDecimal(rd, 4);
            kw.UmbuchungHaben = VallaliaSQLValues.GetDecimal(rd, 5);
          }
          // Add throws on a duplicate account. GROUP BY Kontonummer yields one row per account.
          result.Add(kw.Konto, kw);
        }
      return result;
    }

    /// <summary>
    /// Liefert ein <see cref="SortedDictionary{K, V}"/> mit den <see cref="KontoWert"/>en eines bestimmten
    /// Kontos aus einem bestimmten Wirtschaftsjahr-Zeitraum
    /// </summary>
    /// <typeparam name="T">Der Typ, der zur Erfassung der Werte verwendet wird. Muss von 
    /// <see cref="KontoWert"/> abgeleitet sein.</typeparam>
    /// <param name="mandCon">Die Datenbankverbindung des Mandanten</param>
    /// <param name="erfbereich">Der Erfassungsbereich, auf den sich die Kontenwerte
    /// beziehen (Planung oder Buchhaltung)</param>
    /// <param name="beginn">Erster Monat des zu berücksichtigenden Zeitwinkels</param>
    /// <param name="ende">letzter Monat des zu berücksichtigenden Zeitwinkels</param>
    /// <param name="konto">Die Kontonummer, die untersucht werden soll</param>
    /// <returns>die ermittelten Kontenwertobjekte</returns>
    /// <exception cref="ArgumentNullException">Die Verbindung <paramref name="mandCon"/> ist
    /// <c>null</c>.</exception>
    static public SortedDictionary<ulong, T> GetKontowerte<T>(VallaliaDbConnection mandCon, VallaliaErfBereich erfbereich, DateTime beginn, DateTime ende, ulong konto)where T : KontoWert, new()
    {
      return GetKontowerte<T>(mandCon, erfbereich, beginn, ende, konto, 0L, 0L);
    }

    /// <summary>
    /// Liefert ein <see cref="SortedDictionary{K, V}"/> mit den <see cref="KontoWert"/>en eines bestimmten
    /// Kontos aus einem bestimmten Wirtschaftsjahr-Zeitraum
    /// </summary>
    /// <typeparam name="T">Der Typ, der zur Erfassung der Werte verwendet wird. Muss von 
    /// <see cref="KontoWert"/> abgeleitet sein.</typeparam>
    /// <param name="mandCon">Die Datenbankverbindung des Mandanten</param>
    /// <param name="erfbereich">Der Erfassungsbereich, auf den sich die Kontenwerte
    /// beziehen (Planung oder Buchhaltung)</param>
    /// <param name="beginn">Erster Monat des zu berücksichtigenden Zeitwinkels</param>
    /// <param name="ende">letzter Monat des zu berücksichtigenden Zeitwinkels</param>
    /// <param name="konto">Die Kontonummer, die untersucht werden soll</param>
    /// <param name="kostenstelle">Die Kostenstellennummer, die untersucht werden soll
    /// oder <c>0</c> falls keine Kostenstelle 
    /// berücksichtigt werden soll</param>
    /// <param name="kostentraeger">Die Kostentraegernummer, die untersucht werden soll
    /// oder <c>0</c> falls kein Kostenträger 
    /// berücksichtigt werden soll</param>
    /// <returns>die ermittelten Kontenwertobjekte</returns>
    /// <exception cref="ArgumentNullException">Die Verbindung <paramref name="mandCon"/> ist
    /// <c>null</c>.</exception>
    static public SortedDictionary<ulong, T> GetKontowerte<T>(VallaliaDbConnection mandCon, VallaliaErfBereich erfbereich, DateTime beginn, DateTime ende, ulong konto, long kostenstelle, long kostentraeger) where T : KontoWert, new()
    {
      // This check throws the documented ArgumentNullException before mandCon is used.
      if (mandCon == null)
        throw new ArgumentNullException("mandCon");
      SortedDictionary<ulong, T> result = new SortedDictionary<ulong, T>();

      string tabelle = "";
      string betragsFelder = "";
      switch (erfbereich)
      {
        case VallaliaErfBereich.Fibu:
          // If either a cost centre or a cost unit is given, planning values come from
          // Kostenstellenwerte. That table's fourth column is a constant 0, so EBWert is always 0
          // there.
          if (kostenstelle > 0L || kostentraeger > 0L)
          {
            tabelle = "Kostenstellenwerte";
            betragsFelder = "Kontonummer, SUM(PVZSoll), SUM(PVZHaben), 0";
          }
          else
          {
            tabelle = "Kontenwerte";
            betragsFelder = "Kontonummer, SUM(PVZSoll), SUM(PVZHaben), SUM(EBWert)";
          }
          break;
        case VallaliaErfBereich.Bilanz:
          tabelle = "KontenwerteBilanz";
          betragsFelder = "Kontonummer, SUM(PVZSoll), SUM(PVZHaben), SUM(EBWert)," +
                          "SUM(UmbuchungSoll), SUM(UmbuchungHaben)";
          break;
        // DocBase has no table or field list here, so it is rejected before a SELECT is built.
        case VallaliaErfBereich.DocBase:
          tabelle = "";
          throw new ArgumentException(string.Format("Ungültiger Bereich {0}.", erfbereich), "erfbereich");
        case VallaliaErfBereich.Steuerbilanz:
          tabelle = "KontenwerteBilanzSt";
          betragsFelder = "Kontonummer, SUM(PVZSoll), SUM(PVZHaben), SUM(EBWert)," +
                          "SUM(UmbuchungSoll), SUM(UmbuchungHaben)";
          break;
      }

      string query = "Wirtschaftsjahr * 100 + Monat BETWEEN " + (100 * beginn.Year + beginn.Month).ToString() +
        " AND " + (100 * ende.Year + ende.Month).ToString();
      // konto 0 means no account filter. The same applies to cost centre and cost unit values of 0
      // or less.
      if (konto > 0)
        query += " AND Kontonummer = " + konto.ToString();
      if (kostenstelle > 0L)
        query += " AND Kostenstellennummer = " + kostenstelle.ToString();
      if (kostentraeger > 0L)
        query += " AND Kostentraegernummer = " + kostentraeger.ToString();

      using (var rd = VallaliaDataConnector.ExecuteReader(mandCon, "SELECT " + betragsFelder + " FROM " + tabelle +
              " WHERE " + query + " GROUP BY Kontonummer"))
        while (rd.Read())
        {
          T kw = new T();
          kw.Konto = VallaliaSQLValues.GetULong(rd, 0);
          kw.Soll = VallaliaSQLValues.GetDecimal(rd, 1);
          kw.Haben = VallaliaSQLValues.GetDecimal(rd, 2);
          kw.EBWert = VallaliaSQLValues.GetDecimal(rd, 3);
          // Reclassification columns exist only for Buchhaltung and SapBuchhaltung. Planung never
          // reads indices 4 and 5.
          if (erfbereich == VallaliaErfBereich.Bilanz || erfbereich == VallaliaErfBereich.Steuerbilanz)
          {
            kw.UmbuchungSoll = VallaliaSQLValues.GetDecimal(rd, 4);
            kw.UmbuchungHaben = VallaliaSQLValues.GetDecimal(rd, 5);
          }
          result.Add(kw.Konto, kw);
        }
      return result;
    }

    /// <summary>
    /// Returns values per account and per month: the outer key is the account number and the inner
    /// key the month of the fiscal year.
    /// </summary>
    static public SortedDictionary<ulong, SortedDictionary<MonatJahr, T>> GetKontenMonatswerte<T>(VallaliaDbConnection mandCon, VallaliaErfBereich erfbereich, DateTime beginn, DateTime ende, IEnumerable<ulong> konten) where T : KontoWert, new()
    {
      SortedDictionary<ulong, SortedDictionary<MonatJahr, T>> result = new SortedDictionary<ulong, SortedDictionary<MonatJahr, T>>();
      if (erfbereich != VallaliaErfBereich.Bilanz && erfbereich != VallaliaErfBereich.Fibu && erfbereich != VallaliaErfBereich.Steuerbilanz)
        throw new ArgumentException(string.Format("Ungültiger Bereich {0}.", erfbereich));

      string betragsFelder;
      // The column order is year, month, account, Soll, Haben, EB, and then reclassifications for
      // the bookkeeping areas. The reader uses these fixed indices.
      betragsFelder = "Wirtschaftsjahr, Monat, Kontonummer, SUM(PVZSoll), SUM(PVZHaben), SUM(EBWert)" +
        ((erfbereich == VallaliaErfBereich.Bilanz || erfbereich == VallaliaErfBereich.Steuerbilanz) ? ", SUM(UmbuchungSoll), SUM(UmbuchungHaben)" : "");
      string tabelle;
      if (erfbereich == VallaliaErfBereich.Bilanz)
      {
        tabelle = "KontenwerteBilanz";
      }
      else if (erfbereich == VallaliaErfBereich.Fibu)
        tabelle = "Kontenwerte";
      else if (erfbereich == VallaliaErfBereich.Steuerbilanz)
        tabelle = "kontenwertebilanzst";
      else
        tabelle = "Kontenwerte";

      string query = "Wirtschaftsjahr * 100 + Monat BETWEEN " + (100 * beginn.Year + beginn.Month).ToString() +
        " AND " + (100 * ende.Year + ende.Month).ToString();
      // A null konten means no account restriction.
      if (konten != null)
        query += " AND Kontonummer IN (" + VallaliaDbUtils.JoinCollection(konten, mandCon.ServerType) + ") ";

      using (var rd = VallaliaDataConnector.ExecuteReader(mandCon, "SELECT " + betragsFelder + " FROM " + tabelle +
              " WHERE " + query +
              " GROUP BY Kontonummer, Wirtschaftsjahr, Monat  having Kontonummer >=0"))
        while (rd.Read())
        {
          MonatJahr mj = new MonatJahr(VallaliaSQLValues.GetInt(rd, 0), VallaliaSQLValues.GetInt(rd, 1));
          T kw = new T();
          kw.Konto = VallaliaSQLValues.GetULong(rd, 2);
          kw.Soll = VallaliaSQLValues.GetDecimal(rd, 3);
          kw.Haben = VallaliaSQLValues.GetDecimal(rd, 4);
          kw.EBWert = VallaliaSQLValues.GetDecimal(rd, 5);
          if (erfbereich == VallaliaErfBereich.Bilanz || erfbereich == VallaliaErfBereich.Steuerbilanz)
          {
            kw.UmbuchungSoll = VallaliaSQLValues.GetDecimal(rd, 6);
            kw.UmbuchungHaben = VallaliaSQLValues.GetDecimal(rd, 7);
          }
          SortedDictionary<MonatJahr, T> dict;
          // An account's inner dictionary is created on its first row. Later rows for the same
          // account are added to it.
          if (!result.TryGetValue(kw.Konto, out dict))
          {
            dict = new SortedDictionary<MonatJahr, T>();
            result.Add(kw.Konto, dict);
          }
          dict.Add(mj, kw);
        }
      return result;
    }

  }
}
