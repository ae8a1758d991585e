using System;
using System.Collections.Generic;
using System.Data.Common;
using Vallalia;
using Vallalia.Data;
using Vallalia.Steuern;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Gemeinden (Tabelle der öffentlichen Einrichtungen).
    /// </summary>
    public class GemeindeManager : OeffEinrichtungManager
    {
        public GemeindeManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public GemeindeManager(ManagerPool pool)
            : base(pool)
        {
        }

        public GemeindeManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>Die Zeilen dieses Managers sind Objekte vom Typ <see cref="Gemeinde"/>.</summary>
        protected override OeffEinrichtung CreateObject(DbDataReader reader)
        {
            return new Gemeinde();
        }

        /// <summary>
        /// Lädt die Gemeinde-Objekte mit den <paramref name="ids"/> (keine: alle nicht gelöschten).
        /// </summary>
        public new Dictionary<long, Gemeinde> LoadList(IEnumerable<long> ids)
        {
            return LoadList<Gemeinde>(ids);
        }

        /// <summary>
        /// Lädt das Finanzamt der Gemeinde; ist es schon geladen, nur mit <paramref name="reload"/> erneut. Der
        /// Änderungsstand der Gemeinde bleibt.
        /// </summary>
        public void LoadFinanzamt(Gemeinde gemeinde, bool reload)
        {
            if (gemeinde == null)
                throw new ArgumentNullException(nameof(gemeinde));
            if (gemeinde.FinanzamtLoaded && !reload)
                return;
            if (gemeinde.FinanzamtId != 0 && GetManager<FinanzamtManager>().LoadList(new[] { gemeinde.FinanzamtId }).TryGetValue(gemeinde.FinanzamtId, out Finanzamt finanzamt))
                gemeinde.SetFinanzamt(finanzamt, true);
            gemeinde.FinanzamtLoaded = true;
        }

        // Die Zuordnung der Hebesätze wie die übrigen Zuordnungen der Einrichtungen (guess: Tabelle und Spalte nach
        // dem Muster oeffeinrichtung + Eigenschaft).
        private const string HebesaetzeTable = "oeffeinrichtunghebesaetze";
        private const string HebesaetzeColumn = "hebesaetzeid";

        /// <summary>Lädt die Hebesätze der Gemeinden, die am <paramref name="stichtag"/> gelten.</summary>
        public void LoadHebesaetze(IEnumerable<Gemeinde> gemeinden, DateTime stichtag)
        {
            LoadHebesaetze(gemeinden, (DateTime?)stichtag);
        }

        /// <summary>
        /// Alle Hebesätze der Gemeinde mit der Id, die bis zum <paramref name="stichtag"/> beginnen (guess: "alle" als
        /// jeder Zeitraum, der nicht erst danach anfängt); <c>null</c>, wenn es die Gemeinde nicht gibt.
        /// </summary>
        public StichtagZuordnungCollection<Hebesatz> LoadAllHebesaetze(long gemeindeId, DateTime stichtag)
        {
            if (!LoadList(new[] { gemeindeId }).TryGetValue(gemeindeId, out Gemeinde gemeinde))
                return null;
            LoadHebesaetze(new[] { gemeinde }, null);
            for (int i = gemeinde.Hebesaetze.Count - 1; i >= 0; i--)
            {
                if (gemeinde.Hebesaetze[i].GueltigAb > stichtag)
                    gemeinde.Hebesaetze.RemoveAt(i);
            }
            return gemeinde.Hebesaetze;
        }

        /// <summary>
        /// Ordnet der Gemeinde den Hebesatz für den Zeitraum zu; gibt die Id der Zuordnung zurück.
        /// </summary>
        public long AddHebesaetze(DateTime gueltigAb, DateTime gueltigBis, long gemeindeId, long hebesatzId)
        {
            return AddZuordnung(HebesaetzeTable, HebesaetzeColumn, gueltigAb, gueltigBis, gemeindeId, hebesatzId);
        }

        private void LoadHebesaetze(IEnumerable<Gemeinde> gemeinden, DateTime? stichtag)
        {
            LoadZuordnungen(gemeinden, stichtag, HebesaetzeTable, HebesaetzeColumn, ids => GetManager<HebesatzManager>().LoadList(ids),
                o => ((Gemeinde)o).Hebesaetze.Clear(), (o, hebesatz, ab, bis) => ((Gemeinde)o).AddHebesaetze(hebesatz, ab, bis),
                o => ((Gemeinde)o).HebesaetzeLoaded = true);
        }
    }
}
