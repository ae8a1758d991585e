/*
 * Exposes the statistics recorder to COM and .NET callers. Overloads that take laufwerk open a
 * fresh connection through Init for each call and close it afterwards. Overloads without laufwerk
 * write through the connection kept by the Statistics(string) constructor, which Dispose releases.
 * Each overload turns the person number into text and delegates to the private Collect or Maximum.
 * Failures are traced rather than thrown, except that the Maximum overloads without laufwerk throw
 * when no kept connection exists.
 */
using System;
using System.Runtime.InteropServices;
using Vallalia.Common.Code;
using ThirdParty = Vallalia.Common.Code.ThirdParty;

namespace vallalia.appstatistics
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("1A794F92-3D04-434E-B38B-1D3231B9D0F8")]
    [ProgId("vallaliaAppstatistics.Statistics")]
    public sealed partial class Statistics : IStatisticsInterface
    {
        /// <summary>
        /// Versionsnummer der Datenbank
        /// </summary>
        private const int DbVersion = 10000013;

        /// <summary>
        /// Versionsnummer der Datenbank, die <see cref="TableVersions"/> eingeführt hat
        /// </summary>
        private const int DbVersionVersionsNew = 10000007;

        /// <summary>
        /// Versionsnummer der Datenbank, die die neue <see cref="TablePcs"/> eingeführt hat
        /// </summary>
        private const int DbVersionPcsNew = 10000012;

        /// <summary>
        /// Upgrade records this value, so it must equal DbVersion; otherwise the stored version
        /// would stay below DbVersion and Init would call Upgrade on every open.
        /// </summary>
        private const int DbVersionPcsAddedNet = 10000013;

        /// <summary>
        /// Namen der Tabelle für Programm-/Funktionsnutzung
        /// </summary>
        private const string TableFeatureUsage = "FeatureUsage";
        
        /// <summary>
        /// Name der Tabelle für PCs
        /// </summary>
        private const string TablePcs = "Pcs";
        
        /// <summary>
        /// Name der Tabelle für die Datenbankversion
        /// </summary>
        private const string TableVersions = "Versions";

        /// <summary>
        /// Fourteen-digit local timestamps whose text order equals their time order.
        /// </summary>
        private const string DateTimeFormat = "yyyyMMddHHmmss";

        /// <summary>
        /// Per instance, so once the Pcs refresh in Collect or Maximum has completed, it is not
        /// attempted again by this instance.
        /// </summary>
        bool _firstTime = true;

        public Statistics()
        {
            // Read once per instance and used as the Pc key of every per-PC row written.
            _macAdress = ThirdParty.GetMacAddress();
        }

        public Statistics(string laufwerk) : this()
        {
            // If Init fails, _cn stays null and the overloads without laufwerk refuse to write.
            Init(laufwerk, true);
        }
        
        /// <summary>
        /// Singleton-Instanz dieser Klasse
        /// </summary>
        public static Statistics Instance
        {
            get
            {
                // Shares CreationLocker with the path setup in Init; the singleton is built with
                // the parameterless constructor, so it holds no kept connection and only the
                // laufwerk overloads write through it.
                lock (CreationLocker)
                {
                    return _instance ?? (_instance = new Statistics());
                }
            }
        }

        public void Collect(string laufwerk, int feature, uint sachbearbeiter, int menge)
        {
            try
            {
                // Each call gets a connection of its own, and the using block disposes it even on
                // the early return.
                using (var cn = Init(laufwerk, false))
                {
                    if (cn == null) return;
                    // The uint and int overloads produce the same Sb text for the same
                    // non-negative number; for example, 42 becomes '42'.
                    Collect(cn, feature, sachbearbeiter.ToString(), menge);
                    cn.Close();
                    cn.Dispose();
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.TraceError("Fehler beim Speichern der Statistik: " + e.Message);
            }
        }
        
        public void Collect(string laufwerk, int feature, int sachbearbeiter, int menge)
        {
            try
            {
                using (var cn = Init(laufwerk, false))
                {
                    if (cn == null) return;
                    Collect(cn, feature, sachbearbeiter.ToString(), menge);
                    cn.Close();
                    cn.Dispose();
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.TraceError("Fehler beim Speichern der Statistik: " + e.Message);
            }
        }

        public void Collect(int feature, uint sachbearbeiter, int menge)
        {
            // Without a kept connection, the call is traced and ignored.
            if (_cn == null)
            {
                System.Diagnostics.Trace.TraceError("Constructor Statistics(string laufwerk) muss verwendet werden");
                return;
            }
            try
            {
                Collect(_cn, feature, sachbearbeiter.ToString(), menge);
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.TraceError("Fehler beim Speichern der Statistik: " + e.Message);
            }
        }

        public void Collect(int feature, int sachbearbeiter, int menge)
        {
            if (_cn == null)
            {
                System.Diagnostics.Trace.TraceError("Constructor Statistics(string laufwerk) muss verwendet werden");
                return;
            }
            try
            {
                Collect(_cn, feature, sachbearbeiter.ToString(), menge);
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.TraceError("Fehler beim Speichern der Statistik: " + e.Message);
            }
        }

        /// <summary>
        /// Same flow as the Collect overloads above, but keeping the maximum instead of adding.
        /// </summary>
        public void Maximum(string laufwerk, int feature, uint sachbearbeiter, int menge)
        {
            try
            {
                using (var cn = Init(laufwerk, false))
                {
                    if (cn == null) return;
                    Maximum(cn, feature, sachbearbeiter.ToString(), menge);
                    cn.Close();
                    cn.Dispose();
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.TraceError("Fehler beim Speichern der Statistik: " + e.Message);
            }
        }
        
        public void Maximum(string laufwerk, int feature, int sachbearbeiter, int menge)
        {
            try
            {
                using (var cn = Init(laufwerk, false))
                {
                    if (cn == null) return;
                    Maximum(cn, feature, sachbearbeiter.ToString(), menge);
                    cn.Close();
                    cn.Dispose();
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.TraceError("Fehler beim Speichern der Statistik: " + e.Message);
            }
        }

        public void Maximum(int feature, uint sachbearbeiter, int menge)
        {
            if (_cn == null)
            {
                // Unlike Collect, this check throws, and does so before the try block, so the
                // exception reaches the caller.
                throw new InvalidOperationException("Constructor Statistics(string laufwerk) muss verwendet werden");
            }
            try
            {
                Maximum(_cn, feature, sachbearbeiter.ToString(), menge);
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.TraceError("Fehler beim Speichern der Statistik: " + e.Message);
            }
        }

        public void Maximum(int feature, int sachbearbeiter, int menge)
        {
            if (_cn == null)
            {
                throw new InvalidOperationException("Constructor Statistics(string laufwerk) muss verwendet werden");
            }
            try
            {
                Maximum(_cn, feature, sachbearbeiter.ToString(), menge);
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.TraceError("Fehler beim Speichern der Statistik: " + e.Message);
            }
        }

        public void Dispose()
        {
            // A second call returns here, because _cn is reset to null below.
            if (_cn == null) return;
            _cn.Close();
            _cn.Dispose();
            _cn = null;
        }

        /// <summary>
        /// Forwards to the laufwerk overload taking int, so each interface call opens and closes
        /// its own connection.
        /// </summary>
        void IStatisticsInterface.CollectStatistics(string laufwerk, int feature, int sachbearbeiter, int menge)
        {
            Collect(laufwerk, feature, sachbearbeiter, menge);
        }

        void IStatisticsInterface.Dispose()
        {
            Dispose();
        }
    }
}
