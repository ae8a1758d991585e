using System;
using System.Collections.Generic;
using System.Linq;
using DrariRia;
using Vallalia.Data;

namespace Vallalia.Steuern
{
    /// <summary>
    /// Verwaltet die Steuerpflichten (Steuerart, Steuernummer, Finanzamt, Gemeinde) und lädt ihre Finanzämter und Gemeinden.
    /// Die Zuordnung zu Personen liegt beim <c>PersonManager</c>.
    /// </summary>
    public class SteuerpflichtManager : ManagerBase<Steuerpflicht>
    {
        public SteuerpflichtManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public SteuerpflichtManager(ManagerPool pool)
            : base(pool)
        {
        }

        public SteuerpflichtManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>Lädt das Finanzamt der Steuerpflicht; ein schon geladenes nur mit <paramref name="reload"/>.</summary>
        public void LoadFA(Steuerpflicht steuerpflicht, bool reload)
        {
            if (steuerpflicht == null)
                throw new ArgumentNullException(nameof(steuerpflicht));
            if (!steuerpflicht.FALoaded || reload)
                LoadFA<Finanzamt>(new[] { steuerpflicht });
        }

        /// <summary>Lädt die Gemeinde der Steuerpflicht; eine schon geladene nur mit <paramref name="reload"/>.</summary>
        public void LoadGemeinde(Steuerpflicht steuerpflicht, bool reload)
        {
            if (steuerpflicht == null)
                throw new ArgumentNullException(nameof(steuerpflicht));
            if (!steuerpflicht.GemeindeLoaded || reload)
                LoadGemeinde<Gemeinde>(new[] { steuerpflicht });
        }

        /// <summary>Lädt die Finanzämter der Steuerpflichten zum Stichtag (Finanzämter haben keine datierten Daten).</summary>
        public void LoadFA(IEnumerable<Steuerpflicht> steuerpflichten, DateTime stichtag)
        {
            LoadFA<Finanzamt>(steuerpflichten);
        }

        /// <summary>Lädt die Gemeinden der Steuerpflichten zum Stichtag (Gemeinden haben keine datierten Daten).</summary>
        public void LoadGemeinde(IEnumerable<Steuerpflicht> steuerpflichten, DateTime stichtag)
        {
            LoadGemeinde<Gemeinde>(steuerpflichten);
        }

        /// <summary>
        /// Lädt die Finanzämter der Steuerpflichten als <typeparamref name="TFa"/>; <paramref name="instanceCreated"/> erhält
        /// jedes geladene. Der Änderungsstand der Steuerpflichten bleibt.
        /// </summary>
        public void LoadFA<TFa>(IEnumerable<Steuerpflicht> steuerpflichten, InstanceCreatedDelegate<TFa> instanceCreated = null) where TFa : Finanzamt, new()
        {
            List<Steuerpflicht> liste = Liste(steuerpflichten, s => s.FAId);
            if (liste.Count == 0)
                return;
            Dictionary<long, TFa> aemter = GetManager<FinanzamtManager>().LoadList(liste.Select(s => s.FAId), instanceCreated, false);
            foreach (Steuerpflicht s in liste)
            {
                bool changed = s.Changed;
                if (aemter.TryGetValue(s.FAId, out TFa fa))
                    s.FA = fa;
                s.FALoaded = true;
                s.Changed = changed;
            }
        }

        /// <summary>
        /// Lädt die Gemeinden der Steuerpflichten als <typeparamref name="TGemeinde"/>; <paramref name="instanceCreated"/>
        /// erhält jede geladene. Der Änderungsstand der Steuerpflichten bleibt.
        /// </summary>
        public void LoadGemeinde<TGemeinde>(IEnumerable<Steuerpflicht> steuerpflichten, InstanceCreatedDelegate<TGemeinde> instanceCreated = null) where TGemeinde : Gemeinde, new()
        {
            List<Steuerpflicht> liste = Liste(steuerpflichten, s => s.GemeindeId);
            if (liste.Count == 0)
                return;
            Dictionary<long, TGemeinde> gemeinden = GetManager<GemeindeManager>().LoadList(liste.Select(s => s.GemeindeId), instanceCreated, false);
            foreach (Steuerpflicht s in liste)
            {
                bool changed = s.Changed;
                if (gemeinden.TryGetValue(s.GemeindeId, out TGemeinde gemeinde))
                    s.Gemeinde = gemeinde;
                s.GemeindeLoaded = true;
                s.Changed = changed;
            }
        }

        private static List<Steuerpflicht> Liste(IEnumerable<Steuerpflicht> steuerpflichten, Func<Steuerpflicht, long> id)
        {
            if (steuerpflichten == null)
                throw new ArgumentNullException(nameof(steuerpflichten));
            return steuerpflichten.Where(s => s != null && id(s) > 0).ToList();
        }
    }
}
