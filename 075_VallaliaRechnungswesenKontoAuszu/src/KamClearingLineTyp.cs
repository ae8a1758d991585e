/*
 * Internal line kinds of a clearing statement; numbering starts at 1, so the value 0 matches no
 * member.
 */
namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data
{
    internal enum KamClearingLineTyp
    {
        Konto = 1,
        AnfangSaldo,
        Umsatzzeile,
        EndSaldo,
        Kontoauszugsnummer,
        Textzeile,
        Transaktionsreferenz,
        AnfangZwischenSaldo,
        EndZwischenSaldo
    }
}
