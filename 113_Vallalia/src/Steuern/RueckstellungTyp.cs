/*
 * Members run from 0 to 8. Unbekannt = 0 is the default, and 1 to 6 are assigned implicitly.
 */
namespace Vallalia.Steuern
{
    public enum RueckstellungTyp
    {
        Unbekannt = 0,
        Körperschaftsteuer,
        Gewerbesteuer,
        Soli,
        Tantieme,
        SolmeRexForderung,
        SolmeRexForderungSolz,
        /// <summary>
        /// A member added just before this line would also get 7, which C# permits.
        /// </summary>
        KoerperschaftsteuerForderung = 7, // guess: appended for 088 BuchungBilanzManager.AutoUmbuchungen.cs
        SolidaritaetszuschlagForderung = 8, // guess: appended for 088 BuchungBilanzManager.AutoUmbuchungen.cs
    }
}
