/*
 * Reads and writes the workflow3 settings through IniConfig, keeping an in-memory cache of values
 * per section and key. Read serves a cached value when present, otherwise asks the base class and
 * keeps the result; every Write goes to the base class and then empties the whole cache.
 */
using System.Collections.Generic;
using vallalia.workflow3.ui.Models;
using Vallalia.Workflow.Web;

namespace vallalia.workflow3online.Models
{
    /// <summary>
    /// Einstellungen für den Anwender und das Programm Workflow
    /// </summary>
    internal sealed class Ini : IniConfig
    {
        /// <summary>
        /// Static, so all instances share one lock, while each instance has its own _cache.
        /// </summary>
        private static readonly object __lock = new object();
        private readonly Dictionary<string, Dictionary<string, object>> _cache = new Dictionary<string, Dictionary<string, object>>();

        #region Konstruktor

        internal Ini(IWorkflowService workflowService) : base(workflowService, "workflow3")
        {
        }

        #endregion

        #region Profil

        #region ExportZiel

        public ExportZiele ExportZiel
        {
            get => Read<ExportZiele>("Profil", "ExportZiel", ExportZiele.CSV_XML);
        }

        /// <summary>
        /// List&lt;long&gt; is an ICollection, so the base class stores it as JSON; the cached list
        /// instance itself is returned, so changes to it show in later reads until the next write.
        /// </summary>
        public List<long> GebuchteMandanten
        {
            get => Read<List<long>>("Runtime", "GebuchteMandanten", new List<long>());
            set => Write<List<long>>("Runtime", "GebuchteMandanten", value);
        }

        #endregion

        #endregion

        #region Funktionen

        internal override T Read<T>(string section, string key, T defaultValue)
        {
            lock (__lock)
            {
                if (!_cache.TryGetValue(section, out var hashtable))
                {
                    hashtable = new Dictionary<string, object>();
                    _cache.Add(section, hashtable);
                }

                if (hashtable.TryGetValue(key, out var obj))
                {
                    return (T)obj;
                }

                // The result is cached even when it is only the default, so later reads of the key
                // skip the service whatever default they pass.
                obj = base.Read<T>(section, key, defaultValue);
                if (hashtable.ContainsKey(key))
                {
                    hashtable[key] = obj;
                }
                else
                {
                    hashtable.Add(key, obj);
                }

                return (T)obj;
            }
        }

        internal override void Write<T>(string section, string key, T value)
        {
            lock (__lock)
            {
                base.Write(section, key, value);
                _cache.Clear();
            }
        }

        #endregion
    }
}
