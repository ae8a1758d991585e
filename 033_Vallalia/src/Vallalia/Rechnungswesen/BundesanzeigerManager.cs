using System;
using DrariRia;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="Bundesanzeiger"/> (die Veröffentlichungen im Bundesanzeiger).
    /// </summary>
    /// <remarks>Für diesen Build aus den Aufrufern geschrieben (073 DokumentReflector).</remarks>
    public class BundesanzeigerManager : ManagerBase<Bundesanzeiger>
    {
        public BundesanzeigerManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public BundesanzeigerManager(ManagerPool pool)
            : base(pool)
        {
        }

        public BundesanzeigerManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Lädt den Mandanten nach der Id; einen schon geladenen Verweis nur mit <paramref name="reload"/>. Der Änderungsstand bleibt.
        /// </summary>
        public void LoadMandant(Bundesanzeiger item, bool reload)
            => GetManager<MandantManager>().LoadMandantVerweis(item, item?.MandantId ?? 0, item?.Mandant, reload, value => item.Mandant = value);
    }
}
