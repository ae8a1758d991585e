using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using Vallalia;
using Vallalia.Data;

namespace DrariRia
{
    /// <summary>
    /// Verwaltet die Konfigurationseinträge (<see cref="Config"/>) je Mandant, Anwender, Programm und Abschnitt.
    /// </summary>
    /// <remarks>Aus den Aufrufern abgeleitet (BuchungBilanzManager).</remarks>
    public class ConfigManager : ManagerBase<Config>
    {
        public ConfigManager(string laufwerk)
            : base(laufwerk)
        {
        }

        public ConfigManager(ManagerPool pool)
            : base(pool)
        {
        }

        public ConfigManager(string laufwerk, VallaliaDbConnection connection)
            : base(laufwerk, connection)
        {
        }

        /// <summary>
        /// Lädt die nicht gelöschten Einträge des Mandanten und Anwenders für Programm und Abschnitt; ein leerer Anwender
        /// steht für die Einträge, die für alle Anwender gelten.
        /// </summary>
        /// <returns>Die Einträge nach ihrer Id.</returns>
        public Dictionary<long, TConfig> LoadConfigs<TConfig>(long mandantId, string anwender, string programm, string abschnitt)
            where TConfig : Config
        {
            string condition = "mandantid = @MandantId AND programm = @Programm AND abschnitt = @Abschnitt AND "
                + (string.IsNullOrEmpty(anwender) ? "(anwender IS NULL OR anwender = '')" : "anwender = @Anwender");
            Dictionary<long, Config> loaded = string.IsNullOrEmpty(anwender)
                ? LoadWhere(condition, mandantId, programm, abschnitt)
                : LoadWhere(condition, mandantId, programm, abschnitt, anwender);
            return loaded.Values.OfType<TConfig>().ToDictionary(c => c.Id);
        }

        /// <summary>
        /// Der Wert des Schlüssels, der für alle Mandanten und Anwender gilt, als <typeparamref name="T"/>;
        /// <paramref name="defaultValue"/>, wenn er fehlt (aus dem Aufrufer KontaktgruppenImport).
        /// </summary>
        public T Read<T>(string programm, string abschnitt, string schluessel, T defaultValue)
        {
            Config config = Find(programm, abschnitt, schluessel);
            if (config == null || config.Wert == null)
                return defaultValue;
            return (T)Convert.ChangeType(config.Wert, typeof(T), CultureInfo.InvariantCulture);
        }

        /// <summary>Speichert den Wert des Schlüssels, der für alle Mandanten und Anwender gilt (neu oder geändert).</summary>
        public void Write(string programm, string abschnitt, string schluessel, object value)
        {
            Config config = Find(programm, abschnitt, schluessel)
                ?? new Config { MandantId = 0, Programm = programm, Abschnitt = abschnitt, Schluessel = schluessel };
            config.Wert = Convert.ToString(value, CultureInfo.InvariantCulture);
            Save(config);
        }

        /// <summary>
        /// Der Wert des Schlüssels des Mandanten und Anwenders; <paramref name="defaultValue"/>, wenn er fehlt (aus dem
        /// Aufrufer Mahnwesen.MahnungManager).
        /// </summary>
        public T Read<T>(long mandantId, string anwender, string programm, string abschnitt, string schluessel, T defaultValue)
        {
            Config config = Find(mandantId, anwender, programm, abschnitt, schluessel);
            if (config == null || config.Wert == null)
                return defaultValue;
            return (T)Convert.ChangeType(config.Wert, typeof(T), CultureInfo.InvariantCulture);
        }

        /// <summary>Speichert den Wert des Schlüssels des Mandanten und Anwenders (neu oder geändert).</summary>
        public void Write(long mandantId, string anwender, string programm, string abschnitt, string schluessel, object value)
        {
            Config config = Find(mandantId, anwender, programm, abschnitt, schluessel)
                ?? new Config { MandantId = mandantId, Anwender = anwender, Programm = programm, Abschnitt = abschnitt, Schluessel = schluessel };
            config.Wert = Convert.ToString(value, CultureInfo.InvariantCulture);
            Save(config);
        }

        private Config Find(long mandantId, string anwender, string programm, string abschnitt, string schluessel)
        {
            return LoadConfigs<Config>(mandantId, anwender, programm, abschnitt).Values.OrderBy(c => c.Id).FirstOrDefault(c => c.Schluessel == schluessel);
        }

        private Config Find(string programm, string abschnitt, string schluessel)
        {
            return LoadConfigs<Config>(0, null, programm, abschnitt).Values.OrderBy(c => c.Id).FirstOrDefault(c => c.Schluessel == schluessel);
        }
    }
}
