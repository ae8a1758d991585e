/*
 * Keeps five amounts for one account: opening balance, the year's debit and credit, and
 * reclassification debit and credit. They sit in a lazily grown decimal array addressed by the Idx
 * constants. Saldo combines them.
 */
using System;
using System.Diagnostics;

namespace Vallalia.Rechnungswesen
{
  [Serializable]
  [DebuggerDisplay("EB:{EB} Soll:{JvzSoll} Haben:{JvzHaben} UmbSoll:{UmbSoll} UmbHaben:{UmbHaben}")]
  public class BuchungBilanzKontenwert
  {
    private long kontoId;
    private BuchungBilanzTypen typ;
    /// <summary>
    /// This stays null until a non-zero value is written. It grows only to the highest index
    /// written, so an account holding only zeros allocates nothing.
    /// </summary>
    private decimal[] values;

    private const int IdxEB = 0;

    private const int IdxJvzSoll = 1;

    private const int IdxJvzHaben = 2;

    private const int IdxUmbSoll = 3;

    private const int IdxUmbHaben = 4;

    public long KontoId
    {
      get { return kontoId; }
      set { kontoId = value; }
    }

    public BuchungBilanzTypen Typ
    {
      get { return typ; }
      set { typ = value; }
    }

    public decimal JvzSoll
    {
      get { return this.GetValue(IdxJvzSoll); }
      set { this.SetValue(IdxJvzSoll, value); }
    }

    public decimal JvzHaben
    {
      get { return this.GetValue(IdxJvzHaben); }
      set { this.SetValue(IdxJvzHaben, value); }
    }

    public decimal UmbSoll
    {
      get { return this.GetValue(IdxUmbSoll); }
      set { this.SetValue(IdxUmbSoll, value); }
    }

    public decimal UmbHaben
    {
      get { return this.GetValue(IdxUmbHaben); }
      set { this.SetValue(IdxUmbHaben, value); }
    }

    public decimal EB
    {
      get { return this.GetValue(IdxEB); }
      set { this.SetValue(IdxEB, value); }
    }

    public decimal Saldo
    {
      // Example: EB 100, JvzSoll 50, JvzHaben 20, UmbSoll 0 and UmbHaben 10 give 100 + 30 - 10 =
      // 120.
      get { return EB + (JvzSoll - JvzHaben) + (UmbSoll - UmbHaben); }
    }

    private void SetValue(int idx, decimal value)
    {
      // Writing zero to a slot that does not exist yet is skipped, because GetValue already reads
      // a missing slot as zero.
      if (value == Decimal.Zero)
      {
        if (values == null || values.Length < (idx + 1))
        {
          return;
        }
      }

      if (values == null)
      {
        values = new decimal[idx + 1 ];
      }

      // The array grows to exactly idx + 1 and the old entries are copied. Example: a length-2
      // array written at index 4 becomes length 5, with slots 2 and 3 left zero.
      if (values.Length < (idx + 1))
      {
        var tmp = values;
        values = new decimal[idx + 1];
        for (int i = 0; i < tmp.Length; i++)
        {
          values[i] = tmp[i];
        }
      }

      values[idx] = value;
    }

    private decimal GetValue(int idx)
    {
      if (values == null || values.Length < (idx + 1))
      {
        return Decimal.Zero;
      }

      return values[idx];
    }
  }
}
