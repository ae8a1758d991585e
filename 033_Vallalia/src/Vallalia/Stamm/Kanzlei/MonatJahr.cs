using Vallalia.ComponentModel;
using Vallalia.Kanzlei;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;

namespace Vallalia.Stamm.Kanzlei
{
  /// <summary>
  /// Struktur für den Abrechnnungszeitraum.
  /// </summary>
  /// <remarks>
  /// Der Zeitraum der Abrechnung setzt sich aus der Angabe der Abrechnung als Jahr oder Monat/Jahr zusammen. Die Angabe des Jahres ist immer zwingend notwendig.
  /// Die Minimaländerung ist +/-1. Mit der Monatsangabe ist ein Zeitraum anhängig von der Anzahl der Tage in diesem Monat verbunden.
  /// <br></br>
  /// Die Speicherung als Int32 in der Datenbank so, dass die letzten 2 Stellen den Monat angibt und die restlichen Stellen das Jahr z.B. Jahr = 2016 Monat = 1 ergibt 201601.
  /// Somit kann über größer/kleiner direkt in der Datenbank verglichen werden welche Abrechnnungszeiträume berücksichtigt werden müssen.
  /// </remarks>
  [Serializable]
  [TypeConverter(typeof(MonatJahrConverter))]
  [DebuggerDisplay("Monat = {Monat} Jahr = {Jahr}")]
  public struct MonatJahr : IComparable, IComparable<MonatJahr>, IEquatable<MonatJahr>, IVeranlagungszeitraum, IEquatable<IVeranlagungszeitraum>
  {
    #region Defaultwert

    /// <summary>
    /// Defaultwert, wenn kein Zeitraum angegeben wird.
    /// </summary>
    public static MonatJahr Empty;

    #endregion Defaultwert

    #region Felder

    private int monat;
    private readonly int jahr;

    [NonSerialized]
    private DateTime firstDay;
    [NonSerialized]
    private DateTime lastDay;

    [NonSerialized]
    private string toString;

    #endregion Felder

    #region Konstruktoren

    /// <summary>
    /// Erzeugt ein Abrechnnungszeitraum mit Angabe des Jahres.
    /// </summary>
    /// <exception cref="ArgumentOutOfRangeException">Das Jahr muss zwischen 1900 und 2100 liegen.</exception>
    public MonatJahr(int jahr) : this(jahr, 0)
    {
    }

    /// <summary>
    /// Erzeugt ein Abrechnnungszeitraum mit Angabe des Jahres und Monatsangabe. 0 für den Monat gibt keinen Monat an.
    /// </summary>
    /// <exception cref="ArgumentOutOfRangeException">Das Jahr muss zwischen 1900 und 2100 liegen.</exception>
    /// <exception cref="ArgumentOutOfRangeException">Der Monat muss zwischen 0 und 12 liegen.</exception>
    public MonatJahr(int jahr, int monat)
    {
      this.jahr = 0;
      this.monat = 0;

      // DateTime.MinValue marks the cached first and last day as not yet computed.
      firstDay = DateTime.MinValue;
      lastDay = DateTime.MinValue;
      toString = null;

      // Year 0 is allowed only with month 0, and that pair is Empty.
      if (jahr != 0)
      {
        if(jahr < 1900 || jahr > 2100)
          throw new ArgumentOutOfRangeException("Jahr", jahr, "Jahr muss zwischen 1900 und 2100 liegen");
      }
      if(monat < 0 || monat > 12)
        throw new ArgumentOutOfRangeException("Monat", monat, "Monat muss zwischen 0 und 12 liegen.");
      if(monat != 0 && jahr == 0)
        throw new ArgumentException("Für ein Zeitraum kann nicht ein Monat ohne Jahr angegeben werden.");

      this.jahr = jahr;
      this.monat = monat;
    }

    #endregion Konstruktoren

    #region Operatoren

    /// <summary>
    /// Prüft ob zwei Zeiträume das gleiche Jahr und den gleichen Monat besitzen.
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns>true</returns>
    public static bool operator ==(MonatJahr a, MonatJahr b)
    {
      return (a.jahr == b.jahr) && (a.monat == b.monat);
    }
    /// <summary>
    /// Prüft, ob zwei Zeiträume nicht gleich sind.
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns>true, wenn nicht gleich</returns>
    public static bool operator !=(MonatJahr a, MonatJahr b)
    {
      return !(a == b);
    }
    /// <summary>
    /// Prüft, ob der erste Zeitraum vorher beginnt als der zweite.
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns>true wenn der erste Zeitraum vorher beginnt</returns>
    public static bool operator <(MonatJahr a, MonatJahr b)
    {
      if (a.jahr < b.jahr)
        return true;

      if (a.jahr == b.jahr)
      {
        // A year-only period never sorts before another period of the same year, and a month of
        // that year sorts before it, so 04.2000 < 2000 and 12.2000 < 2000.
        if (a.monat == 0)
        {
          // Jahr Vergleich 2000 < 2001 result true
          // 2000 < 2000 result false
          // 2001 < 2000 result false
          return false;
        }
        else
        {
          if (b.monat == 0)
          {
            // Jahr Monat Vergleich 2000.04 < 2000 result true
            return true;
          }
          else
          {
            // 2000.xx < 2000.xx
            return a.monat < b.monat;
          }
        }
      }
      else
        return false;
    }
    /// <summary>
    /// Prüft, ob der erste Zeitraum nach dem zweiten beginnt.
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    public static bool operator >(MonatJahr a, MonatJahr b)
    {
      return b < a;
    }
    /// <summary>
    /// Prüft, ob der erste Zeitraum vorher plus jetzt beginnt.
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns>true wenn der erste Zeitraum vorher beginnt oder gerade jetz beginnt</returns>
    public static bool operator <=(MonatJahr a, MonatJahr b)
    {
      return a == b || a < b;
    }
    /// <summary>
    /// Prüft, ob der erste Zeitraum nach dem zweiten oder gleichzeitig beginnt.
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    public static bool operator >=(MonatJahr a, MonatJahr b)
    {
      return a == b || a > b;
    }

    /// <summary>
    /// Es werden anzahl Monate addiert. Wenn der Zeitraum nur Jahresgenau angegeben ist, werden entsprechend dem Berechnungsweg die Monate als Anzahl des
    /// Zeitraumes = 12 Monate berechnet.
    /// </summary>
    public static MonatJahr operator +(MonatJahr a, int monate)
    {
      // Returning before the Empty check lets Empty + 0 and Empty - 0 pass without an exception.
      if (monate == 0)
      {
        return a;
      }
      if (a.IsEmpty)
        throw new InvalidOperationException("Auf MonatJahr.Empty kann kein Monat addiert werden.");

      // A year-only period starts from 1 January and the result always carries a month, so 2012 +
      // 3 gives 04.2012. A result outside 1900..2100 throws ArgumentException from FromDateTime.
      return MonatJahr.FromDateTime(a.FirstDay.AddMonths(monate));
    }

    /// <summary>
    /// Es werden anzahl Monate subtrahiert. Wenn der Zeitraum nur Jahresgenau angegeben ist, werden entsprechend dem Berechnungsweg die Monate als Anzahl des
    /// Zeitraumes = 12 Monate berechnet.
    /// </summary>
    public static MonatJahr operator -(MonatJahr a, int monate)
    {
      if (monate == 0)
      {
        return a;
      }
      if (a.IsEmpty)
        throw new InvalidOperationException("Aus MonatJahr.Empty kann kein Monat substrahiert werden.");

      // 03.2012 - 3 gives 12.2011, and a year-only 2012 - 1 gives 12.2011.
      return MonatJahr.FromDateTime(a.FirstDay.AddMonths(-monate));
    }

    /// <summary>
    /// Fügt ein Monat hinzu. Wenn nur Jahr angegeben ist, wird zum Jahr bitte der operator+(int) benutzt.
    /// </summary>
    /// <param name="a">Zeitraum</param>
    public static MonatJahr operator ++(MonatJahr a)
    {
      // A year-only 2012 becomes 02.2012.
      return a + 1;
    }

    #endregion Operatoren

    #region Eigenschaften

    /// <summary>
    /// Lesen des Jahres.
    /// </summary>
    /// <value>Jahr</value>
    /// <seealso cref="Monat"/>
    public int Jahr
    {
      get
      {
        return jahr;
      }
    }

    /// <summary>
    /// Lesen und schreiben des Monats.
    /// </summary>
    /// <remarks>
    /// Wird 0 zugewiesen oder enthält der Zeitraum einen leeren Wert wird der Abrechnnungszeitraum nur durch Jahresangabe geführt.
    /// <para></para>
    /// Wenn abhängig von der jeweiligen Laufzeit des Monats in 30 oder 31 Tagen gerechnet werden soll, ist bei der Definition dieser Monat anzugeben.
    /// </remarks>
    /// <seealso cref="Jahr"/>
    public int Monat
    {
      get
      {
        return monat;
      }
      set
      {
        if (value < 0 || value > 12)
          throw new ArgumentOutOfRangeException("Monat", value, "Monat muss zwischen 0 und 12 liegen.");
        // A month cannot be set on Empty. Because equality and hash use the month, setting it
        // changes how the value compares.
        if (value > 0 && jahr == 0)
          throw new ArgumentException("Ein Zeitraum kann nicht durch eine Monatszahl ohne Jahr definiert werden.", nameof(value));

        monat = value;
        // The cached days and text depend on the month and are cleared so they are rebuilt on next
        // use.
        firstDay = DateTime.MinValue;
        lastDay = DateTime.MinValue;

        toString = null;
      }
    }

    /// <summary>
    /// Liefert true wenn der Zeitraum nicht gesetzt ist.
    /// </summary>
    /// <seealso cref="Empty"/>
    public bool IsEmpty
    {
      get
      {
        return this.jahr == 0 && this.monat == 0;
      }
    }

    [Obsolete("Warnung: In Datenbankabfragen muss ToFloat verwendet werden, wenn das zugrunde liegendes Feld Single ist.", false)]
    public decimal ToDecimal
    {
      get
      {
        // 2016 with month 1 gives 2016.01 and a year-only period gives 2016.00.
        return jahr + (decimal)monat / 100;
      }
    }

    public float ToFloat
    {
      get
      {
        // The float holds the month fraction only approximately. FromFloat rounds it back to a
        // whole month.
        return jahr + monat / 100f;
      }
    }

    #endregion Eigenschaften

    #region Funktionen

    /// <summary>
    /// 2016 with month 1 gives 201601, a year-only 2016 gives 201600 and Empty gives 0. In integer
    /// order a year-only period therefore comes before its months.
    /// </summary>
    public int ToJahrMonat()
    {
      return (jahr * 100) + monat;
    }

    /// <summary>
    /// Der erste Tag des Abrechnungszeitraums.
    /// <br>Beispiel: 01.01.2012 wenn nur das Jahr 2012 angeben wurde oder der Monat Januar wurde kein Monat angegeben</br>
    /// </summary>
    /// <value>DateTime.MinValue wenn kein Wert ist.</value>
    /// <remarks>Wird nur im Property get verwendet, da der Index das Jahr/Monat ist und somit bei Änderung der Monat weitergeschrieben
    /// werden muss. Somit sind Monat = 1, 01.2012 == 1.2012 aber beim Set des Monat = 012... Folge sind falsche Daten.</remarks>
    public DateTime FirstDay
    {
      get
      {
        if (IsEmpty)
          return DateTime.MinValue;

        // The day is cached in this struct instance, so a copy keeps its own cache.
        if (firstDay == DateTime.MinValue)
        {
          if (monat == 0)
            firstDay = new DateTime(jahr, 1, 1);
          else
            firstDay = new DateTime(jahr, monat, 1);
        }

        return firstDay;
      }
    }

    /// <summary>
    /// Der letzte Tag des Abrechnungszeitraums.
    /// <br>Beispiel: 31.12.2012 wenn nur das Jahr 2012 angeben wurde oder der Monat Dezember</br>
    /// </summary>
    /// <value>DateTime.MinValue wenn kein Wert ist.</value>
    /// <remarks>Wird nur im Property get verwendet, da der Index das Jahr/Monat ist und somit bei Änderung der Monat weitergeschrieben
    /// werden muss. Somit sind Monat = 1, 01.2012 == 1.2012 aber beim Set des Monat = 012... Folge sind falsche Daten.</remarks>
    public DateTime LastDay
    {
      get
      {
        if (IsEmpty)
          return DateTime.MinValue;

        if (lastDay == DateTime.MinValue)
        {
          if (monat == 0)
            lastDay = new DateTime(jahr, 12, 31);
          else
            lastDay = new DateTime(jahr, monat, 1).AddMonths(1).AddDays(-1);
        }

        return lastDay;
      }
    }

    /// <summary>
    /// Prüft ob das angebene Datum in dem Zeitraum liegt.
    /// <res>Gibt false zurück wenn 01.01.2012 im Zeitraum 2013 liegt. Gibt true zurück wenn 31.12.2012 im Zeitraum 2012 liegt.</res>
    /// </summary>
    /// <param name="date">Wenn die Zeit in dem Datum ungleich 0 ist, wird die Zeit nicht berücksichtigt.</param>
    /// <returns>true, wenn Datum von FirstDay bis LastDay liegt.</returns>
    /// <remarks>Die Zeit (hh:mm:ss) von date werden nicht berücksichtigt.</remarks>
    /// <seealso cref="MonatJahr.FirstDay"/>
    /// <seealso cref="MonatJahr.LastDay"/>
    /// <seealso cref="DateTime.TimeOfDay"/>
    public bool ContainsDate(DateTime date)
    {
      DateTime dateDateOnly = date.Date;
      // Only the date part is compared, so 31.12.2012 23:59 lies in 2012. For Empty both bounds
      // are DateTime.MinValue.
      return (dateDateOnly >= FirstDay) && (dateDateOnly <= LastDay);
    }

    #endregion Funktionen

    #region Zuweisung

    /// <summary>
    /// Erzeugt MonatJahr aus übergebenen Datum.
    /// </summary>
    /// <param name="dateTime">Jahr und Monat fließen in den Zeitraum ein.</param>
    /// <returns>Zeitraum aus dem Datum</returns>
    /// <exception cref="System.ArgumentOutOfRangeException">Wenn Einschränkungen von MonatJahr nicht passen wird diese Exception geworfen.</exception>
    public static MonatJahr FromDateTime(DateTime dateTime)
    {
      // Dates at or before NullDate.Value give Empty instead of a period.
      if(dateTime <= NullDate.Value)
        return Empty;

      try
      {
        return new MonatJahr(dateTime.Year, dateTime.Month);
      }
      catch (ArgumentException)
      {
        // This also catches ArgumentOutOfRangeException, since it derives from ArgumentException.
        throw new ArgumentException($"Aus dem Datum {dateTime} kann kein Zeitraum erstellt werden.", nameof(dateTime));
      }
    }

    /// <summary>
    /// Erzeugt MonatJahr aus float.
    /// </summary>
    /// <param name="value">Vor dem Komma ist das Jahr, nach dem Komma ist der Monat</param>
    /// <returns>Zeitraum aus float</returns>
    /// <exception cref="System.ArgumentOutOfRangeException">Wenn Einschränkungen von MonatJahr nicht passen wird diese Exception geworfen.</exception>
    public static MonatJahr FromFloat(float value)
    {
      try
      {
        int jahr = (int)value;
        // A float cannot hold hundredths exactly, so the month is rounded here instead of
        // truncated. 2016.01f therefore still gives month 1.
        int monat = Convert.ToInt32(100 * (value - jahr));
        return new MonatJahr(jahr, monat);
      }
      catch (ArgumentException)
      {
        throw new ArgumentException($"Aus float {value:N2} kann kein Zeitraum erstellt werden.");
      }
    }

    /// <summary>
    /// Erzeugt MonatJahr aus decimal.
    /// </summary>
    /// <param name="value">Vor dem Komma ist das Jahr, nach dem Komma ist der Monat</param>
    /// <returns>Zeitraum aus decimal</returns>
    /// <exception cref="System.ArgumentOutOfRangeException">Wenn Einschränkungen von MonatJahr nicht passen wird diese Exception geworfen.</exception>
    public static MonatJahr FromDecimal(decimal value)
    {
      try
      {
        int jahr = (int)value;
        // Decimal holds the fraction exactly, so truncation is enough here. 2016.1 and 2016.10
        // both give month 10.
        int monat = (int)(100 * (value - jahr));
        return new MonatJahr(jahr, monat);
      }
      catch (ArgumentException)
      {
        throw new ArgumentException($"Aus decimal {value:N2} kann kein Zeitraum erstellt werden.");
      }
    }

    /// <summary>
    /// Erzeugt MonatJahr aus mit der Jahr Monat Darstellung.
    /// </summary>
    /// <param name="jahrmonat">Jahr als JJJJ * 100 + Monat (1..12) oder 0 für MonatJahr.Empty</param>
    /// <returns>Zeitraum aus Jahr und Monat Darstellungsart als int.</returns>
    /// <exception cref="System.ArgumentOutOfRangeException">Wenn Einschränkungen von MonatJahr nicht passen wird diese Exception geworfen.</exception>
    /// <remarks>Bei einem falschen Parameterwert wird intern eine ArgumentOutOfRangeException geworfen.</remarks>
    public static MonatJahr FromJahrMonat(int jahrmonat)
    {
      if(jahrmonat < 0)
        throw new ArgumentOutOfRangeException(nameof(jahrmonat), jahrmonat, "Die Zahl aus Monat und Jahr kann nicht negativ sein.");
      // 0 is the integer form of Empty and is handled before splitting.
      if(jahrmonat == 0)
        return MonatJahr.Empty;

      try
      {
        int jahr = jahrmonat / 100;
        // 201613 gives month 13 and ends in the ArgumentException below.
        int monat = jahrmonat % 100;
        return new MonatJahr(jahr, monat);
      }
      catch (ArgumentException)
      {
        throw new ArgumentException($"Aus int {jahrmonat} kann kein Zeitraum erstellt werden.", nameof(jahrmonat));
      }
    }

    /// <summary>
    /// Erzeugt MonatJahr aus einem Text in den folgenden Darstellungsarten.
    /// </summary>
    /// <param name="s">JJ, JJJJ, MMJJ, MM.JJ, MMJJJ, MM.JJJJ</param>
    /// <returns>Zeitraum</returns>
    /// <exception cref="FormatException">Wenn der Text nicht geparsed werden konnte.</exception>
    public static MonatJahr Parse(string s)
    {
      // Null or empty text gives Empty without an exception, so TryParse returns true for it.
      if (string.IsNullOrEmpty(s))
        return Empty;

      // 99 2099 09.99 09.2099 09999 092099
      try
      {
        switch (s.Length)
        {

          // Minimaldarstellung Jahr
          // "99"
          case 2:
            {
              // With a null provider the current culture's two-digit-year rule decides the
              // century, so "99" usually gives 1999 and "29" gives 2029.
              var date = DateTime.ParseExact(s, "yy", null);
              return new MonatJahr(date.Year);
            }

          // Jahr Quatro oder Monat Jahr Double
          // "2099"
          case 4:
            // Four digits starting with 19 or 20 are read as a year, so "2001" is the year 2001.
            // Other four-digit text is read as MMJJ in the 2000s, so "0399" gives 03.2099.
            if (s.StartsWith("19") || s.StartsWith("20"))
            {
              return new MonatJahr(int.Parse(s));
            }
            else
            {
              // "0099"
              return new MonatJahr(2000 + int.Parse(s.Substring(2, 2)), int.Parse(s.Substring(0, 2)));
            }

        // 0x.99
        case 5:
            // The character at position 2 is not checked, so "03.16" and "03/16" both give
            // 03.2016.
            return new MonatJahr(2000 + int.Parse(s.Substring(3, 2)), int.Parse(s.Substring(0, 2)));

        // 0x.9999
        case 7:
            return new MonatJahr(int.Parse(s.Substring(3, 4)), int.Parse(s.Substring(0, 2)));

          // 090099
        case 6:
            // "032016" gives 03.2016.
            return new MonatJahr(int.Parse(s.Substring(2, 4)), int.Parse(s.Substring(0, 2)));

        default:
          throw new FormatException();
        }

      }
      catch
      {
        // Every failure, including an out-of-range month or year, reaches the caller only as
        // FormatException.
        throw new FormatException("Das Eingabezeichenfolge hat einen ungültigen Format. Möglich sind: JJ, JJJJ, MMJJ, MM.JJ, MMJJJ, MM.JJJJ");
      }
    }

    /// <summary>
    /// Erzeugt MonatJahr aus einem Text, wenn das Datum aus einem String erzeugbar ist, ansonsten false.
    /// </summary>
    /// <param name="s"></param>
    /// <param name="result"></param>
    /// <returns>true, wenn der String geparsed wurde.</returns>
    /// <remarks>Im Fehlerfall wird MonatJahr.Empty als result zurckgegeben.</remarks>
    /// <seealso cref="Parse"/>
    public static bool TryParse(string s, out MonatJahr result)
    {
      // Parse reports every failure as FormatException, so any unparsable text makes this return
      // false with result left as Empty.
      result = Empty;

      try
      {
        result = Parse(s);
      }
      catch (FormatException)
      {
        return false;
      }

      return true;
    }

    #endregion Zuweisung

    #region IHasToString Members

    public override string ToString()
    {
      // The text is cached until Monat is set again. For example 03.2016 gives "03.2016", 2016
      // gives "2016" and Empty gives "".
      if (this.toString == null)
      {
        if (this.IsEmpty)
        {
          this.toString = string.Empty;
        }
        else
        {
          if (this.monat == 0)
            this.toString = this.jahr.ToString("0000");
          else
            this.toString = $"{this.monat.ToString("00")}.{this.jahr}";
        }
      }

      return this.toString;
    }

    /// <summary>
    /// Wandelt den Zeitraum in eine Zeichenfolge in Jahr.Monat um - Darstellung im Access System (Int).
    /// </summary>
    /// <returns>z.B.: 2009.03 , 2008</returns>
    public string ToAccessString()
    {
      // The output uses the invariant culture with a point, for example "2009.03" or "2009" for a
      // year-only period.
      if(this.monat <= 0 )
        return jahr.ToString(CultureInfo.InvariantCulture);
      return $"{jahr.ToString(CultureInfo.InvariantCulture)}.{this.monat:00}";
    }

    #endregion

    #region Ist Gleich

    public override bool Equals(object obj)
    {
      // Only a boxed MonatJahr can be equal. Any other type, or null, gives false.
      if (obj is MonatJahr)
      {
        var item = (MonatJahr) obj;
        return this.Equals(item);
      }
      return false;
    }

    public override int GetHashCode()
    {
      // This is the same number as ToJahrMonat. Since the month stays below 100, equal periods
      // always give equal hashes.
      return (100 * jahr + monat).GetHashCode();
    }

    /// <summary>
    /// Vergleich des Zeitraumes.
    /// </summary>
    /// <param name="other"></param>
    /// <returns></returns>
    public int CompareTo(MonatJahr other)
    {
      // Ordering comes from the operators, so a year-only period sorts after all of its own
      // months.
      if (this == other)
        return 0;
      if (this < other)
        return -1;
      return 1;
    }

    public int CompareTo(object obj)
    {
      MonatJahr item;
      // Null and other types throw instead of sorting first.
      if (obj is MonatJahr)
        item = (MonatJahr)obj;
      else
        throw new ArgumentException("MonatJahr kann nur mit MonatJahr verglichen werden.", nameof(obj));

      return this.CompareTo(item);
    }

    public bool Equals(MonatJahr other)
    {
      return (this.jahr == other.jahr) && (this.monat == other.monat);
    }

    /// <summary>
    /// Only another MonatJahr can be equal, and other IVeranlagungszeitraum types give false.
    /// </summary>
    bool IEquatable<IVeranlagungszeitraum>.Equals(IVeranlagungszeitraum other)
    {
      if (other is MonatJahr)
      {
        var item = (MonatJahr)other;
        return this.Equals(item);
      }
      return false;
    }

    #endregion Ist Gleich



  }
}
