using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace Vallalia.Data
{
    /// <summary>
    /// Placeholders are matched to arguments by position, not by name. Only strings and byte arrays
    /// become DbParameters; every other value is written into the SQL text.
    /// </summary>
    internal static class QueryParser
    {
        // finds all possible Parameters
        // then we loop around the matches and work out if they are valid ie within quotes etc
        private readonly static Regex pattern = new Regex(@"([\@]{1,2}[\w\.]+)", RegexOptions.Singleline);

        /// <summary>Erstellt aus der übergebenen SQL-Anweisung einen Befehl, in dem Zeichenfolgen und Byte-Arrays als Parameter und alle übrigen Werte als Konstanten enthalten sind.</summary>
        /// <param name="sql">Eine SQL-Anweisung mit Parametern.</param>
        /// <param name="connection">Die Datenbankverbindung in Bezug auf die der neue Befehl gilt.</param>
        /// <param name="transaction">Sofern vorhanden, die Transaktion in Bezug auf die der neue Befehl gilt. Kann null sein.</param>
        /// <param name="serverType">Die Datenbankdriver abhängigen Formate für Wahrheitswerte, Datum- und Zeitangaben.</param>
        /// <param name="parameters">Die aktuellen Werte/Konstanten für die an die SQL-Anweisung übergebenen Parameter.</param>
        /// <returns>Der neue Befehl.</returns>
        internal static DbCommand BuildCommand(string sql, DbConnection connection, DbTransaction transaction, ServerTypes serverType, params object[] parameters)
        {
            var command = connection.CreateCommand();
            command.Transaction = transaction;
            var expandedParameters = Flatten(parameters);
            var parameterCount = expandedParameters.Length;

            /* command parameters will either consist of strings, which don't need changing and contain separators which 
             * are processed exactly as they were, or parameters with their enclosing quotes, which are broken apart when
             * a replacement parameter is found.
             */
            string[] commandParts = pattern.Split(sql);
            // The regex has a capture group, so Split keeps placeholders as separate pieces. "a =
            // @x AND b = '@y'" gives "a = ", "@x", " AND b = '", "@y", "'". A piece with an odd
            // number of single quotes flips lastWasQuoted, so "@y" stays literal text.
            bool lastWasQuoted = false;
            var parts = new List<SqlStringPart>(commandParts.Length);
            int parameterCountFound = 0;
            foreach (var commandPart in commandParts)
            {
                if (!string.IsNullOrEmpty(commandPart))
                {
                    // "@@name" tokens pass through as text and never use up an argument.
                    if (commandPart.StartsWith("@") && !commandPart.StartsWith("@@"))
                    {
                        if (lastWasQuoted)
                        {
                            // we found a Paramter but it is quoted. i.e. 'Dave' so the return should be exactly the same as we got in
                            parts.Add(new SqlStringPart(commandPart, false));
                        }
                        else
                        {
                            // parameter was not quoted, so reaplace it appropriately for the parameter type supplied
                            parts.Add(new SqlStringPart(commandPart, true));
                            parameterCountFound++;
                        }
                    }
                    else
                    {
                        // normal SQL string so add it unaltered
                        parts.Add(new SqlStringPart(commandPart, false));
                    }
                    lastWasQuoted = (Count(commandPart, '\'') % 2 == 0) ? lastWasQuoted : !lastWasQuoted;
                }
            }
            // This check runs before any text is built, so expandedParameters is never read past
            // its end. It counts after flattening, so an int[] of three elements fills three
            // placeholders.
            if (parameterCountFound != parameterCount) { throw new VallaliaDbException(string.Format("Die Anzahl der übergebener Parameter ({0}) stimmt nicht mit der Anzahl Parameter ({1}) in der Abfrage \r\n{2}\r\nüberein.", parameterCount, parameterCountFound, sql)); }
            var builder = new StringBuilder(sql.Length);
            int parameterIndex = 0;
            foreach (var part in parts)
            {
                if (part.IsParameterName)
                {
                    // A string or byte[] keeps the placeholder text and adds a parameter. Anything
                    // else, null included, replaces the placeholder with a literal.
                    object param = expandedParameters[parameterIndex];
                    byte[] bytes = param as byte[];
                    if (bytes != null)
                    {
                        DbParameter parameter = command.CreateParameter();
                        parameter.DbType = DbType.Binary;
                        parameter.Direction = ParameterDirection.Input;
                        parameter.Value = bytes;
                        // The name is the placeholder without its leading '@'.
                        parameter.ParameterName = part.CleanParamName;
                        command.Parameters.Add(parameter);
                        builder.Append(part.Text);
                    }
                    else
                    {
                        string s = param as string;
                        if (s != null)
                        {
                            DbParameter parameter = command.CreateParameter();
                            parameter.DbType = DbType.String;
                            parameter.Direction = ParameterDirection.Input;
                            parameter.Value = s;
                            parameter.ParameterName = part.CleanParamName;
                            command.Parameters.Add(parameter);
                            builder.Append(part.Text);
                        }
                        else
                        {
                            builder.Append(ToString(serverType, param));
                        }
                    }
                    parameterIndex++;
                }
                else
                {
                    builder.Append(part.Text);
                }
            }
            command.CommandText = builder.ToString();
            return command;
        }

        [DebuggerDisplay("{IsParameterName ? \"Parameter: \" + CleanParamName : \"Text: \" + Text}")]
        private readonly struct SqlStringPart
        {
            /// <summary>
            /// CleanParamName is set only when IsParameterName is true.
            /// </summary>
            internal readonly string Text;
            internal readonly bool IsParameterName;
            internal readonly string CleanParamName;

            internal SqlStringPart(string text, bool isParameterName)
            {
                CleanParamName = null;
                Text = text;
                IsParameterName = isParameterName;
                if (isParameterName)
                {
                    CleanParamName = text.Substring(1);
                }
            }
        }

        private const char ParamToken = '@';

        private static int Count(string s, char find)
        {
            int index = -1;
            int count = 0;
            for (; ; )
            {
                index = s.IndexOf(find, index + 1);
                if (index <= -1)
                {
                    break;
                }
                ++count;
            }
            return count;
        }

        /// <summary>Übersetzt einen Parameter in eine zu verwendende SQL-Zeichenfolge.</summary>
        /// <param name="parameter">Ein Parameterwert, dessen Zeichenfolgendarstellung bestimmt werden soll.</param>
        /// <returns>Eine Zeichenfolgendarstellung des Parameters zur Verwendung in einer SQL-Anweisung.</returns>
        internal static string ToString(ServerTypes serverType, object parameter)
        {
            // Null becomes the keyword NULL for every server type.
            if (parameter == null) { return "NULL"; }
            var paramType = parameter.GetType();
            var paramTypeCode = Type.GetTypeCode(paramType);
            switch (paramTypeCode)
            {
                case TypeCode.String:
                    return VallaliaDbUtils.StringToSQL((string)parameter, serverType);
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.Decimal:
                    // Invariant culture keeps the decimal point, so 1234.5m is written "1234.5"
                    // even under German culture. SByte, UInt64 and Char are not listed and reach
                    // the default branch, which throws.
                    return string.Format(CultureInfo.InvariantCulture, "{0:g}", parameter);
                case TypeCode.Single:
                case TypeCode.Double:
                    throw new NotSupportedException(string.Format("Datenbankfelder vom Typ {0} werden nicht unterstützt.", paramType.Name));
                case TypeCode.Boolean:
                    var paramBool = (bool)parameter;
                    switch (serverType)
                    {
                        case ServerTypes.MSSQL:
                            return paramBool ? "1" : "0";
                        default:
                            return paramBool ? "TRUE" : "FALSE";
                    }
                case TypeCode.DateTime:
                    var paramDateTime = (DateTime)parameter;
                    // For Access, DateTime.MinValue is replaced by the OLE Automation date zero
                    // before formatting.
                    if (serverType == ServerTypes.Access && paramDateTime == DateTime.MinValue) { paramDateTime = DateTime.FromOADate(0); }
                    return VallaliaDbUtils.DateToSQL(paramDateTime, serverType);
                default:
                    // A Guid is written as a quoted string, with a uuid cast for PostgreSQL only.
                    if (paramType == typeof(Guid)) { return "'" + ((Guid)parameter).ToString() + "'" + (serverType == ServerTypes.PostgreSQL ? "::uuid" : ""); }
                    if (paramType == typeof(byte[])) { throw new ArgumentException("Ein Byte-Array kann nicht in eine Zeichenfolge umgewandelt werden."); }
                    throw new NotImplementedException("Parametertyp noch unbekannt: " + paramType.Name);
            }
        }

        /// <summary>
        /// Nested arrays are expanded depth-first into one list, so every element fills its own
        /// placeholder. A byte[] stays whole as one value, an empty array adds nothing, and null
        /// elements stay as single null arguments.
        /// </summary>
        internal static object[] Flatten(params object[] parameters)
        {
            var temp = new ArrayList(parameters.Length);
            foreach (var o in parameters)
            {
                if (o is Array a)
                {
                    if (o is byte[]) { temp.Add(o); }
                    else
                    {
                        foreach (object o2 in a)
                        {
                            temp.AddRange(Flatten(o2));
                        }
                    }
                }
                else
                {
                    temp.Add(o);
                }
            }
            return temp.ToArray();
        }
    }
}
