/*
 * Line kinds for a clearing listing, numbered one to six in declared order.
 */
using Vallalia.Rechnungswesen;

namespace Vallalia.Fibu
{
    internal enum ClearingLineTyp
    {
        Konto = 1,
        AnfangSaldo,
        AnfangSaldoZwischen,
        Umsatzzeile,
        EndSaldoZwischen,
        EndSaldo
    }
}
