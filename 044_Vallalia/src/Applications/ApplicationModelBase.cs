using System;
using System.Collections.Generic;

namespace Vallalia.Applications {
    /// <summary>
    /// Beschreibt ein Anwendungsmodell.
    /// </summary>
    public abstract class ApplicationModelBase<T> : IApplicationModel, IDisposable where T : class, IApplicationModel {

        /// <summary>
        /// Die im Hintergrund verwalteten Szenarien (Szenario -> Instanz).
        /// </summary>
        protected static IDictionary<ApplicationScenario, T> RegisteredScenarios { get; } = new Dictionary<ApplicationScenario, T>();


        /// <summary>
        /// Konstruktor.
        /// </summary>
        /// <param name="scenario">Das zu verwendende Szenario.</param>
        protected ApplicationModelBase(ApplicationScenario scenario) {
            // The scenario is fixed for the instance's lifetime. CurrentInstance is not set here;
            // derived classes assign it.
            ApplicationScenario = scenario;
        }


        /// <summary>
        /// Das Anwendungsszenario.
        /// </summary>
        public ApplicationScenario ApplicationScenario { get; }

        /// <summary>
        /// Liefert die aktuell verwendete Instanz abhängig vom <see cref="ApplicationScenario"/> oder <c>null</c>.
        /// </summary>
        public static T CurrentInstance { get; protected set; }


        #region IDisposable
        /// <summary>
        /// Beschreibt den Destruktor.
        /// </summary>
        ~ApplicationModelBase() {
            Dispose(false);
        }

        /// <summary>
        /// Gibt Ressourcen frei.
        /// </summary>
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Gibt Ressourcen frei.
        /// </summary>
        /// <param name="disposing">Ein Wert, der angibt, ob die verwalteten Ressourcen freigegeben werden sollen (entfernte Implementierung). </param>
        protected virtual void Dispose(bool disposing) {
            // Only the instance that is current clears CurrentInstance. The finalizer path can
            // skip this because a static reference to this instance would keep it from being
            // finalized. CurrentInstance is static per closed type T, so each model type keeps its
            // own.
            if (disposing && ReferenceEquals(CurrentInstance, this)) {
                CurrentInstance = null;
            }
        }
        #endregion
    }
}
