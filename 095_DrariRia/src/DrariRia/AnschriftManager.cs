using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Anschriften (Straßen- und Postfachanschriften, beide in der Tabelle <c>anschrift</c>).
    /// </summary>
    public class AnschriftManager : ManagerBase<Anschrift>
    {
        public AnschriftManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public AnschriftManager(ManagerPool pool)
            : base(pool)
        {
        }

        public AnschriftManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Eine Postfachanschrift für Zeilen mit Postfach, sonst eine Straßenanschrift.
        /// </summary>
        protected override Anschrift CreateObject(DbDataReader reader)
        {
            for (int i = 0; i < reader.FieldCount; i++)
            {
                if (string.Equals(reader.GetName(i), "postfach", StringComparison.OrdinalIgnoreCase))
                    return reader.IsDBNull(i) ? (Anschrift)new StrassenAnschrift() : new PostfachAnschrift();
            }
            return new StrassenAnschrift();
        }

        /// <summary>
        /// Die Orte der gespeicherten, nicht gelöschten Anschriften mit der Postleitzahl <paramref name="plz"/>, ohne
        /// Doppelte und nach Namen sortiert.
        /// </summary>
        public List<string> FindOrt(string plz)
        {
            var result = new List<string>();
            if (string.IsNullOrWhiteSpace(plz))
                return result;
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, "SELECT DISTINCT ort FROM " + TableName
                + " WHERE geloescht = FALSE AND plz = @Plz AND ort IS NOT NULL AND ort <> '' ORDER BY ort", plz.Trim()))
            {
                while (reader.Read())
                    result.Add(reader.GetString(0));
            }
            return result;
        }

        /// <summary>Die Postleitzahlen der gespeicherten, nicht gelöschten Anschriften, ohne Doppelte und sortiert.</summary>
        public List<string> LoadPostleitzahlen()
        {
            var result = new List<string>();
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, "SELECT DISTINCT plz FROM " + TableName
                + " WHERE geloescht = FALSE AND plz IS NOT NULL AND plz <> '' ORDER BY plz"))
            {
                while (reader.Read())
                    result.Add(reader.GetString(0));
            }
            return result;
        }

        /// <summary>Lädt das Land der Anschrift; ein schon geladenes nur mit <paramref name="reload"/>.</summary>
        public void LoadLand(Anschrift anschrift, bool reload)
        {
            if (anschrift == null)
                throw new ArgumentNullException(nameof(anschrift));
            if (!anschrift.LandLoaded || reload)
                LoadLand<Land>(new[] { anschrift });
        }

        /// <summary>Lädt die Gemeinde der Anschrift; eine schon geladene nur mit <paramref name="reload"/>. Der Änderungsstand bleibt.</summary>
        public void LoadGemeinde(Anschrift anschrift, bool reload)
        {
            if (anschrift == null)
                throw new ArgumentNullException(nameof(anschrift));
            if ((anschrift.GemeindeLoaded && !reload) || anschrift.GemeindeId == 0)
                return;
            Dictionary<long, Gemeinde> gemeinden = GetManager<GemeindeManager>().LoadList<Gemeinde>(new[] { anschrift.GemeindeId }, null, false);
            bool changed = anschrift.Changed;
            if (gemeinden.TryGetValue(anschrift.GemeindeId, out Gemeinde gemeinde))
                anschrift.Gemeinde = gemeinde;
            anschrift.GemeindeLoaded = true;
            anschrift.Changed = changed;
        }

        /// <summary>
        /// Lädt das Land der Anschriften. Länder haben keine Daten zum Stichtag; <paramref name="stichtag"/> ändert nichts am
        /// Ergebnis.
        /// </summary>
        public void LoadLand(IEnumerable<Anschrift> anschriften, DateTime stichtag)
        {
            LoadLand<Land>(anschriften, null);
        }

        /// <summary>
        /// Lädt das Land der Anschriften als <typeparamref name="TLand"/>; <paramref name="instanceCreated"/> erhält jedes
        /// geladene Land. Der Änderungsstand der Anschriften bleibt.
        /// </summary>
        public void LoadLand<TLand>(IEnumerable<Anschrift> anschriften, InstanceCreatedDelegate<TLand> instanceCreated = null) where TLand : Land, new()
        {
            if (anschriften == null)
                throw new ArgumentNullException(nameof(anschriften));
            List<Anschrift> list = anschriften.Where(a => a != null).ToList();
            long[] ids = list.Select(a => a.LandId).Where(id => id != 0).Distinct().ToArray();
            Dictionary<long, TLand> laender = ids.Length == 0 ? new Dictionary<long, TLand>() : GetManager<LandManager>().LoadList<TLand>(ids, instanceCreated, false);
            foreach (Anschrift anschrift in list)
            {
                bool changed = anschrift.Changed;
                if (laender.TryGetValue(anschrift.LandId, out TLand land))
                    anschrift.Land = land;
                anschrift.LandLoaded = true;
                anschrift.Changed = changed;
            }
        }
    }
}
