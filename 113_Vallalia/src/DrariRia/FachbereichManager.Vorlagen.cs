using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Vallalia;
using Vallalia.Data;
using Vallalia.Kanzlei;

namespace DrariRia
{
    /// <summary>
    /// Die beiden Lader der Vorlagengruppen, die FachbereichManager aufruft und keine Datei des Projekts enthält.
    /// Geschrieben aus ihren Aufrufern (LoadVorlagenBM, LoadVorlagenDokumente, LoadVorlagenKorrBausteine,
    /// LoadVorlagenBerBausteine) und nach dem Muster von SaveVorlagenGruppen und LoadVorlagenBM.
    /// </summary>
    public partial class FachbereichManager
    {
        /// <summary>
        /// Lädt die nicht gelöschten Vorlagengruppen einer Art zum Fachbereich (<c>null</c>: die Gruppen ohne Fachbereich, die
        /// als 0 oder NULL gespeichert sind), flach und nach ihrem Sortierindex; Haupt- und Untergruppen ordnet der Aufrufer.
        /// </summary>
        private List<T> LoadVorlagenGruppe<T>(long? fachbereichId, FBVorlagenArt vorlagenArt) where T : FBVorlagenGruppe, new()
        {
            string table = FBVorlagenGruppeManager.StandardFromList;
            string sqlCommand = "SELECT " + FBVorlagenGruppeManager.StandardFieldList + " FROM " + table
                                + " WHERE " + table + ".geloescht = FALSE AND " + table + ".vorlagenart = @VorlagenArt";
            var values = new List<object> { (int)vorlagenArt };
            if (fachbereichId.HasValue)
            {
                sqlCommand += " AND " + table + ".fachbereichid = @FachbereichId";
                values.Add(fachbereichId.Value);
            }
            else
                sqlCommand += " AND (" + table + ".fachbereichid = 0 OR " + table + ".fachbereichid IS NULL)";
            sqlCommand += " ORDER BY " + table + ".sortindex";

            var groups = new List<T>();
            using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, sqlCommand, values.ToArray()))
            {
                while (reader.Read())
                {
                    var group = new T();
                    FBVorlagenGruppeManager.LoadFromReader(reader, group, 0);
                    group.Changed = false;
                    groups.Add(group);
                }
            }
            return groups;
        }

        /// <summary>
        /// Hängt an die Gruppen ihre gespeicherten Bausteinvorlagen (mit den Korrespondenzbausteinen, die
        /// <paramref name="savedKorrBausteine"/> über die Fachbereiche hinweg nur einmal lädt), ordnet die Untergruppen
        /// ihren Hauptgruppen zu (Untergruppen ohne geladene Hauptgruppe entfallen, wie in LoadVorlagenBM) und gibt die
        /// Hauptgruppen zurück.
        /// </summary>
        private List<IFBVorlagenGruppeBausteine> LoadVorlagenBausteine(Fachbereich fachbereich, FBVorlagenArt vorlagenArt,
            List<IFBVorlagenGruppeBausteine> allGroups, Dictionary<long, IFBVorlagenGruppeBausteine> groupById,
            Dictionary<long, KorrBaustein> savedKorrBausteine)
        {
            string table = FBKorrBausteinManager.StandardFromList;
            string sqlCommand = "SELECT " + FBKorrBausteinManager.StandardFieldList + " FROM " + table
                                + " WHERE " + table + ".geloescht = FALSE AND " + table + ".gruppeid = @GruppeId";
            var vorlagen = new List<FBKorrBaustein>();
            foreach (IFBVorlagenGruppeBausteine group in allGroups)
            {
                if (group.Geloescht)
                    continue;
                using (DbDataReader reader = VallaliaDataConnector.ExecuteReader(Connection, sqlCommand, group.Id))
                {
                    while (reader.Read())
                    {
                        var vorlage = new FBKorrBaustein();
                        FBKorrBausteinManager.LoadFromReader(reader, vorlage, 0);
                        vorlagen.Add(vorlage);
                    }
                }
            }

            long[] missing = vorlagen.Select(v => v.BausteinId).Where(id => id > 0 && !savedKorrBausteine.ContainsKey(id)).Distinct().ToArray();
            if (missing.Length > 0)
            {
                foreach (KeyValuePair<long, KorrBaustein> baustein in GetManager<KorrBausteinManager>().LoadList(missing))
                    savedKorrBausteine[baustein.Key] = baustein.Value;
            }

            foreach (FBKorrBaustein vorlage in vorlagen)
            {
                var group = groupById[vorlage.GruppeId];
                vorlage.Gruppe = (FBVorlagenGruppe)group;
                if (savedKorrBausteine.TryGetValue(vorlage.BausteinId, out KorrBaustein baustein))
                    vorlage.Baustein = baustein;
                vorlage.Changed = false;
                group.VorlagenBausteine.Add(vorlage);
            }

            var hauptgruppen = new List<IFBVorlagenGruppeBausteine>();
            foreach (IFBVorlagenGruppeBausteine group in allGroups)
            {
                if (group.Geloescht)
                    continue;
                var gruppe = (FBVorlagenGruppe)group;
                gruppe.Fachbereich = fachbereich;
                if (gruppe.HauptgruppeId == 0)
                {
                    hauptgruppen.Add(group);
                }
                else if (groupById.TryGetValue(gruppe.HauptgruppeId, out IFBVorlagenGruppeBausteine hauptgruppe))
                {
                    group.Hauptgruppe = (FBVorlagenGruppe)hauptgruppe;
                    hauptgruppe.Untergruppen.Add(group);
                    ((FBVorlagenGruppe)hauptgruppe).Changed = false;
                }
                gruppe.Changed = false;
            }
            return hauptgruppen;
        }
    }
}
