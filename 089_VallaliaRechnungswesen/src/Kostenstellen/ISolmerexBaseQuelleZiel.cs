/*
 * Contract pairing a source and a target for account, Solmerex and KTr: six read-only ids, plus a
 * settable display number string for each.
 */
using DrariRia;



namespace Vallalia.Rechnungswesen.Kostenstellen
{

    #region ISolmerexBaseQuelleZiel

    public interface ISolmerexBaseQuelleZiel
    {
        long ZielKontoId { get; }
        long QuelleKontoId { get; }
        long ZielSolmeRexId { get; }
        long QuelleSolmeRexId { get; }
        long ZielKTrId { get; }
        long QuelleKTrId { get; }

        string DisplayZielKontoNr { get; set; }
        string DisplayQuelleKontoNr { get; set; }
        string DisplayZielSolmeRexNr { get; set; }
        string DisplayQuelleSolmeRexNr { get; set; }
        string DisplayZielKTrNr { get; set; }
        string DisplayQuelleKTrNr { get; set; }
    }

    #endregion

}
