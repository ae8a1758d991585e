using Vallalia.Data;

namespace Vallalia.Steuern
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="TextAnlageBase"/> (die Textanlagen der Steuerberechnungen).
    /// </summary>
    /// <remarks>Aus den Aufrufern abgeleitet (073 DokumentReflector).</remarks>
    public class TextAnlageBaseManager : ManagerBase<TextAnlageBase>
    {
        public TextAnlageBaseManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public TextAnlageBaseManager(ManagerPool pool)
            : base(pool)
        {
        }

        public TextAnlageBaseManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }
    }
}
