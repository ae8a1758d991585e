/*
 * Keeps settings in a store reached through IWorkflowService.ReadIni and WriteIni, addressed by
 * mandant id, user, program, section and key, with values passed as invariant-culture strings from
 * a TypeConverter. The public overloads fill in what the caller leaves out: a null or absent
 * mandant becomes id 0 and an absent user becomes null. The internal Read and Write use AppName as
 * the program, and send types that implement ICollection through JSON instead of a converter.
 */
using DrariRia;
using Vallalia.Workflow.Web;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;

namespace vallalia.workflow3online.Models
{
    public abstract class IniConfig
    {
        private readonly IWorkflowService _workflowService;

        /// <summary>
        /// A null or empty appname throws ArgumentException; workflowService is stored without a
        /// check.
        /// </summary>
        protected IniConfig(IWorkflowService workflowService, string appname)
        {
            if (string.IsNullOrEmpty(appname))
            {
                throw new ArgumentException("Kein Dateiname angegeben.");
            }

            AppName = appname;
            _workflowService = workflowService;
        }

        public string AppName { get; }

        /// <summary>
        /// Collections are read as a JSON string with an empty default: an empty or absent entry
        /// gives defaultValue, otherwise the text is deserialized into T. Errors are traced and
        /// rethrown, whereas Write traces and continues.
        /// </summary>
        internal virtual T Read<T>(string section, string key, T defaultValue)
        {
            try
            {
                if (!typeof(ICollection).IsAssignableFrom(typeof(T)))
                {
                    // Resolves to the four-argument public overload, so the program is AppName,
                    // the mandant id 0 and the user null.
                    return Read(AppName, section, key, defaultValue);
                }
                var value = Read(AppName, section, key, string.Empty);
                return string.IsNullOrEmpty(value) ? defaultValue : JsonConvert.DeserializeObject<T>(value);
            }
            catch (Exception ex)
            {
                Trace.TraceError("IniConfig:Read failed: " + ex.Message);
                throw;
            }
        }

        internal virtual void Write<T>(string section, string key, T value)
        {
            try
            {
                if (typeof(ICollection).IsAssignableFrom(typeof(T)))
                {
                    // A List<long> holding 1 and 2 is stored as the text [1,2].
                    var json = JsonConvert.SerializeObject(value);
                    Write(AppName, section, key, json);
                }
                else
                {
                    Write(AppName, section, key, value);
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError("IniConfig:Write failed: " + ex.Message);
            }
        }

        /// <summary>
        /// The default goes to the service as text, so it can come back when nothing is stored. A
        /// failed conversion yields defaultValue, but an empty or null reply yields default(T),
        /// e.g. 0 for int even when defaultValue is 5; a T whose converter cannot parse strings
        /// throws NotSupportedException.
        /// </summary>
        public T Read<T>(long mandantId, string anwender, string programm, string abschnitt, string schluessel,
            T defaultValue)
        {
            return !ConvertFromString(_workflowService.ReadIni(mandantId, anwender, programm, abschnitt, schluessel,
                    ConvertToString(defaultValue)), out T value)
                ? defaultValue
                : value;
        }

        public T Read<T>(Mandant mandant, string anwender, string programm, string abschnitt, string schluessel,
            T defaultValue)
        {
            return Read(mandant?.Id ?? 0, anwender, programm, abschnitt, schluessel, defaultValue);
        }

        public T Read<T>(string anwender, string programm, string abschnitt, string schluessel, T defaultValue)
        {
            return Read(0, anwender, programm, abschnitt, schluessel, defaultValue);
        }

        /// <summary>
        /// The overloads without a user pass null for it.
        /// </summary>
        public T Read<T>(long mandantId, string programm, string abschnitt, string schluessel, T defaultValue)
        {
            return Read<T>(mandantId, null, programm, abschnitt, schluessel, defaultValue);
        }

        public T Read<T>(Mandant mandant, string programm, string abschnitt, string schluessel, T defaultValue)
        {
            return Read(mandant?.Id ?? 0, null, programm, abschnitt, schluessel, defaultValue);
        }

        public T Read<T>(string programm, string abschnitt, string schluessel, T defaultValue)
        {
            // Casting null to Mandant selects the Mandant overload, which maps it to id 0.
            return Read(null as Mandant, null, programm, abschnitt, schluessel, defaultValue);
        }

        /// <summary>
        /// Converts value with the converter for its static type T; only the internal Write stores
        /// collections as JSON.
        /// </summary>
        public void Write<T>(long mandantId, string anwender, string programm, string abschnitt, string schluessel,
            T value)
        {
            _workflowService.WriteIni(mandantId, anwender, programm, abschnitt, schluessel, ConvertToString(value));
        }

        public void Write<T>(Mandant mandant, string anwender, string programm, string abschnitt, string schluessel,
            T value)
        {
            Write(mandant?.Id ?? 0, anwender, programm, abschnitt, schluessel, value);
        }

        public void Write<T>(string anwender, string programm, string abschnitt, string schluessel, T value)
        {
            Write(0, anwender, programm, abschnitt, schluessel, value);
        }

        public void Write<T>(long mandantId, string programm, string abschnitt, string schluessel, T value)
        {
            Write(mandantId, null, programm, abschnitt, schluessel, value);
        }

        public void Write<T>(string programm, string abschnitt, string schluessel, T value)
        {
            Write(0, null, programm, abschnitt, schluessel, value);
        }

        private static TypeConverter GetConverter<T>()
        {
            var c = TypeDescriptor.GetConverter(typeof(T));
            if (!c.CanConvertFrom(typeof(string)))
            {
                throw new NotSupportedException(string.Format(
                    "Der TypeConverter {0} von {1} kann nicht von String konvertieren.", c.GetType(), typeof(T)));
            }

            return c;
        }

        private static bool ConvertFromString<T>(string s, out T value)
        {
            return ConvertFromString(s, GetConverter<T>(), out value);
        }

        /// <summary>
        /// Null or empty input counts as success with default(T); only a converter exception
        /// returns false.
        /// </summary>
        private static bool ConvertFromString<T>(string s, TypeConverter cnv, out T value)
        {
            if (string.IsNullOrEmpty(s))
            {
                value = default;
                return true;
            }

            try
            {
                value = (T)cnv.ConvertFromInvariantString(s);
                return true;
            }
            catch (Exception)
            {
                value = default;
                return false;
            }
        }

        /// <summary>
        /// Uses the converter of the static type T, so a value typed as object is converted as
        /// object.
        /// </summary>
        private static string ConvertToString<T>(T value)
        {
            var cnv = TypeDescriptor.GetConverter(typeof(T));
            return cnv.ConvertToInvariantString(value);
        }
    }
}
