namespace Vallalia.Common
{
    /// <summary>
    /// allgemeine Schnittstelle für Bundesländer aller Länder
    /// </summary>
    public interface IBundesland
    {
        /// <summary>
        /// Shared by the state types of every country, so callers can handle them without knowing
        /// which country they belong to.
        /// </summary>
        int Id
        {
            get;
        }
        string Kuerzel
        {
            get;
        }
        string Name
        {
            get;
        }
        string Hauptstadt
        {
            get;
        }
    } // IBundesland
}
