/*
 * Read-only display wrapper around a clearing statement entry for grid binding. Amounts are always
 * shown as absolute values, and the debit or credit side is given separately as "S" or "H".
 */
using System;
using Vallalia.Common.OsTools.Annotations;
using Vallalia.Rechnungswesen.KontoAuszugManager.Data;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Models;

public sealed class Auszug
{
    public Auszug(KamClearingAuszug kamClearingAuszug)
    {
        ClearingAuszug = kamClearingAuszug;
    }

    [UsedImplicitly]
    public KamClearingAuszug ClearingAuszug { get; }
    /// <summary>
    /// Id, KontoauszugsNummer and the saldo values come from the inner Auszug, while Nummer and
    /// Seite come from the clearing entry itself.
    /// </summary>
    public long Id => ClearingAuszug.Auszug.Id;
    public string KontoauszugsNummer => ClearingAuszug.Auszug.KontoauszugsNummer;
    public long Nummer => ClearingAuszug.KontoauszugsNummer;
    public long Seite => ClearingAuszug.KontoauszugsSeite;
    public DateTime BeginnSaldoDatum => ClearingAuszug.Auszug.BeginnSaldoDatum;
    /// <summary>
    /// Example: a start balance of -250 with BeginnSaldoSoll false is shown as 250 and "H".
    /// </summary>
    public decimal BeginnSaldoBetrag => Math.Abs(ClearingAuszug.Auszug.BeginnSaldo);
    public string BeginnSaldoSollHaben => ClearingAuszug.Auszug.BeginnSaldoSoll ? "S" : "H";
    public DateTime EndeSaldoDatum => ClearingAuszug.Auszug.EndeSaldoDatum;
    public decimal EndeSaldoBetrag => Math.Abs(ClearingAuszug.Auszug.EndeSaldo);
    public string EndeSaldoSollHaben => ClearingAuszug.Auszug.EndeSaldoSoll ? "S" : "H";
    [UsedImplicitly]
    public bool HasCurrent { get; set; }
    [UsedImplicitly]
    public bool HasBogusEndeSaldo { get; set; }
    [UsedImplicitly]
    public bool HasBogusStartSaldo { get; set; }
}
