using System;
using System.Collections.Concurrent;
using System.Data.Common;
using System.Text.RegularExpressions;
using System.Threading;

namespace Vallalia.Data
{
    /// <summary>
    /// Werte der SQL-Bruchstücke, die Aufrufer in ihre eigenen Anweisungen einfügen (z. B.
    /// BuchungBilanzBaseManager.SqlBuchungZeitraum): das Bruchstück schreibt eindeutig benannte
    /// Platzhalter (@szr17_wj) und meldet ihre Werte hier an. Kurz vor der Ausführung bindet der
    /// Befehlsweg (AutoCancelCommand, VallaliaConnection.CreateCommand) jeden angemeldeten
    /// Platzhalter, dessen Name im Befehlstext steht.
    /// Aus den Aufrufern abgeleitet.
    /// </summary>
    public static class SqlFragmentParameters
    {
        // Ein Bruchstück kann in mehrere Befehle eingehen; die Werte bleiben daher angemeldet, bis
        // die Zahl der Anmeldungen diese Grenze überschreitet (dann fallen die ältesten heraus).
        private const int MaxEntries = 20000;

        private static readonly ConcurrentDictionary<string, (long Nr, object Value)> values =
            new ConcurrentDictionary<string, (long, object)>(StringComparer.OrdinalIgnoreCase);

        private static readonly Regex placeholder = new Regex(@"@\w+", RegexOptions.Compiled);

        private static long counter;

        /// <summary>
        /// Liefert einen neuen, eindeutigen Namensstamm, z. B. "@szr17" für <paramref name="kuerzel"/> "szr".
        /// </summary>
        public static string NewPrefix(string kuerzel)
        {
            return "@" + kuerzel + Interlocked.Increment(ref counter);
        }

        /// <summary>
        /// Meldet den Wert des Platzhalters <paramref name="name"/> (mit @) an und gibt den Namen zurück.
        /// </summary>
        public static string Register(string name, object value)
        {
            if (string.IsNullOrEmpty(name) || name[0] != '@')
                throw new ArgumentException("Der Name muss mit @ beginnen.", nameof(name));
            long nr = Interlocked.Increment(ref counter);
            values[name] = (nr, value ?? DBNull.Value);
            if (values.Count > MaxEntries)
            {
                foreach (var item in values)
                {
                    if (item.Value.Nr < nr - MaxEntries / 2)
                        values.TryRemove(item.Key, out _);
                }
            }
            return name;
        }

        /// <summary>
        /// Ist <paramref name="name"/> (mit @) ein angemeldeter Platzhalter?
        /// </summary>
        public static bool IsRegistered(string name)
        {
            return !values.IsEmpty && name != null && values.ContainsKey(name);
        }

        /// <summary>
        /// Bindet an <paramref name="command"/> jeden angemeldeten Platzhalter, dessen Name im Befehlstext
        /// steht und der noch nicht gebunden ist.
        /// </summary>
        public static DbCommand Bind(DbCommand command)
        {
            if (command == null || values.IsEmpty)
                return command;
            string text = command.CommandText;
            if (string.IsNullOrEmpty(text) || text.IndexOf('@') < 0)
                return command;
            foreach (Match match in placeholder.Matches(text))
            {
                if (!values.TryGetValue(match.Value, out var entry))
                    continue;
                string name = match.Value.Substring(1);
                if (command.Parameters.Contains(name) || command.Parameters.Contains(match.Value))
                    continue;
                DbParameter parameter = command.CreateParameter();
                parameter.ParameterName = name;
                parameter.Value = entry.Value;
                command.Parameters.Add(parameter);
            }
            return command;
        }
    }
}
