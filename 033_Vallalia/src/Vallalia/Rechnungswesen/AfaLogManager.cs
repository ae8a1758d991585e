using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DrariRia;
using Vallalia.Data;
using Vallalia.Kanzlei;

namespace Vallalia.Rechnungswesen
{
    /// <summary>
    /// Verwaltungsklasse der Tabelle <see cref="AfaLog"/> (Basis der Verwaltungsklasse der Anlagenbuchhaltung).
    /// </summary>
    public class AfaLogManager : ManagerBase<AfaLog>
    {
        public AfaLogManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public AfaLogManager(ManagerPool pool)
            : base(pool)
        {
        }

        public AfaLogManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>Lädt das Log-Dokument (nach <see cref="AfaLog.AfaDokId"/>); ein schon geladenes nur mit <paramref name="reload"/>.</summary>
        public void LoadAfaDok(AfaLog log, bool reload = false, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (log == null || (log.AfaDokLoaded && !reload))
                return;
            long id = log.AfaDokId;
            bool changed = log.Changed;
            log.AfaDok = id != 0 && GetManager<DokBaseManager>().LoadList<Dokument>(new[] { id }, null, false, cancellationToken).TryGetValue(id, out Dokument dok) ? dok : null;
            log.Changed = changed;
            log.AfaDokLoaded = true;
        }

        /// <summary>Lädt die Quelldatei (nach <see cref="AfaLog.QuellDateiId"/>); eine schon geladene nur mit <paramref name="reload"/>.</summary>
        public void LoadQuellDatei(AfaLog log, bool reload = false, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (log == null || (log.QuellDateiLoaded && !reload))
                return;
            long id = log.QuellDateiId;
            bool changed = log.Changed;
            log.QuellDatei = id != 0 && GetManager<DokBaseManager>().LoadList<Dokument>(new[] { id }, null, false, cancellationToken).TryGetValue(id, out Dokument dok) ? dok : null;
            log.Changed = changed;
            log.QuellDateiLoaded = true;
        }

        /// <summary>
        /// Lädt die Mandanten der Logs in einem Zug als <typeparamref name="T"/>, soweit sie noch nicht geladen sind; Logs ohne
        /// Mandant bleiben ohne. Der Änderungsstand der Logs bleibt.
        /// </summary>
        public void LoadMandant<T>(IEnumerable<AfaLog> logs) where T : Mandant, new()
        {
            List<AfaLog> open = logs.Where(log => log != null && !log.MandantLoaded && log.MandantId > 0).ToList();
            if (open.Count == 0)
                return;
            Dictionary<long, T> loaded = GetManager<MandantManager>().LoadList<T>(open.Select(log => log.MandantId));
            foreach (AfaLog log in open)
            {
                if (loaded.TryGetValue(log.MandantId, out T mandant))
                {
                    log.SetMandant(mandant, false);
                    log.MandantLoaded = true;
                }
            }
        }
    }
}
