namespace Vallalia.Steuern
{
    public enum RueckstellungTyp
    {
        /// <summary>
        /// Values after Unbekannt are implicit, numbered from 1 in declaration order.
        /// </summary>
        Unbekannt = 0,
        Körperschaftsteuer,
        Gewerbesteuer,
        Soli,
        Tantieme,
        SolmeRexForderung,
        SolmeRexForderungSolz
    }
}
