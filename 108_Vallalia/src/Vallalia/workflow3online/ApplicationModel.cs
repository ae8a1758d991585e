namespace vallalia.workflow3online {
    using System;
    using System.Collections.Generic;
    using Vallalia.Applications;

    /// <summary>
    /// Anwendungsmodell des vallalia.onlineworkflow (ein Szenario je Prozess).
    /// </summary>
    internal sealed class ApplicationModel : ApplicationModelBase<ApplicationModel> {

        private ApplicationModel(ApplicationScenario scenario) : base(scenario) {
        }

        internal static ApplicationModel Register(ApplicationScenario scenario) {
            if (RegisteredScenarios.TryGetValue(scenario, out var result)) {
                return result;
            }
            if (CurrentInstance != null) {
                throw new InvalidOperationException("Es wurde bereits eine Instanz registriert.");
            }
            result = new ApplicationModel(scenario);
            RegisteredScenarios.Add(scenario, result);
            CurrentInstance = result;
            return result;
        }
    }
}
