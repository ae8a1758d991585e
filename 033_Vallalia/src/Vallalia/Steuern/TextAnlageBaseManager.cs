using Vallalia.Data;

namespace Vallalia.Steuern
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="TextAnlageBase"/> (die Textanlagen der Steuerberechnungen).
    /// </summary>
    /// <remarks>Für diesen Build aus den Aufrufern geschrieben (073 DokumentReflector).</remarks>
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
