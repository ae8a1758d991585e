/*
 * Keeps a lazily created list of business-rule validators for BaseObjects, bound to one designer
 * host. Validators are added and removed through the internal methods, and the public interface
 * members read the list. While the list was never created, the count is 0 and the enumeration is
 * empty. Each validator is handed out only after it has been given the host as service provider,
 * if it has none yet.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Vallalia;

namespace Vallalia.ComponentModel {
	/// <summary>
	/// Verwaltet die zusätzlichen Prüfer für die Geschäftslogik von BaseObjects.
	/// </summary>
	internal class BaseObjectValidatorService : MarshalByRefObject, IBaseObjectValidatorService {
		#region Felder

		private List<IBaseObjectValidator> validators;
		private readonly BaseObjectDesignerHost host;

		#endregion
		
		#region Ctor

		internal BaseObjectValidatorService(BaseObjectDesignerHost host) {
			if (host == null) throw new ArgumentNullException("host");
			
			this.host = host;
		}

		#endregion
		
		internal void AddValidator(IBaseObjectValidator validator) {
			if (validator == null) throw new ArgumentNullException("validator");
			// The first add creates the list. Later adds skip a validator that is already present,
			// so each one appears only once.
			if (validators == null)
				validators = new List<IBaseObjectValidator>();
			else if (validators.Contains(validator)) {
				Trace.TraceWarning("Ignoring validator {0}, already added.", validator);
				return;
			}
			validators.Add(validator);
		}
		
		internal bool RemoveValidator(IBaseObjectValidator validator) {
			if (validator == null) return false;
			if (validators == null) return false;
			return validators.Remove(validator);
		}

		#region IBaseObjectValidatorService Members

		public int ValidatorCount {
			get {
				if (validators == null) return 0;
				return validators.Count;
			}
		}

		public IEnumerable<IBaseObjectValidator> Validators {
			get {
				// The host is assigned as each item is yielded, so validators get wired only when
				// someone enumerates.
				if (validators == null) yield break;
				foreach (IBaseObjectValidator validator in validators) {
					if (validator.ServiceProvider == null)
						validator.ServiceProvider = host;
					yield return validator;
				}
			}
		}

		#endregion
		
	}
}
