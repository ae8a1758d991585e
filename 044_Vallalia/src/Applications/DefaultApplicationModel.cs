/*
 * Keeps one process-wide DefaultApplicationModel, built by Register for a scenario and stored both
 * in RegisteredScenarios and as CurrentInstance. ChangeScenario only accepts the scenario that is
 * already current.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Applications
{

	/// <summary>
	/// Modell fuer alle Standardapplikationen
	/// </summary>
	public sealed class DefaultApplicationModel : ApplicationModelBase<DefaultApplicationModel>
	{
		#region Konstruktoren

		/// <summary>
		/// Initializes a new instance of the <see cref="DefaultApplicationModel"/>-Klasse
		/// </summary>
		public DefaultApplicationModel(ApplicationScenario scenario) : base(scenario)
		{
		}

		#endregion

		#region Methoden

		public static DefaultApplicationModel Register(ApplicationScenario scenario)
		{
			// If a model is already current, the stored entry is returned unchanged. Otherwise the
			// stale pair is removed so a new model can be added under the same scenario.
			if (RegisteredScenarios.TryGetValue(scenario, out var result))
			{
				if (CurrentInstance != null)
					return result;

				((ICollection<KeyValuePair<ApplicationScenario, DefaultApplicationModel>>)RegisteredScenarios).Remove(new KeyValuePair<ApplicationScenario, DefaultApplicationModel>(scenario, result));
			}

			// This is reached when the scenario has no usable entry. For example, Register(Asp)
			// after Register(Kanzlei) throws here.
			if (CurrentInstance != null)
				throw new InvalidOperationException("Es wurde bereits eine Instanz registriert.");

			result = new DefaultApplicationModel(scenario);
			((ICollection<KeyValuePair<ApplicationScenario, DefaultApplicationModel>>)RegisteredScenarios).Add(new KeyValuePair<ApplicationScenario, DefaultApplicationModel>(scenario, result));

			if (CurrentInstance == null)
				CurrentInstance = result;

			return result;
		}

		public static void ChangeScenario(ApplicationScenario scenario)
		{
			// With no current instance, the null-propagated comparison is false, so this throws.
			if (CurrentInstance?.ApplicationScenario == scenario)
				return;

			throw new System.NotSupportedException($"Das Ändern des aktuellen Szenarios ist nur in der Debug-Konfiguration zulässig");
		}

		#endregion
	}
}
