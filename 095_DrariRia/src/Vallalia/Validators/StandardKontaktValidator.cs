/*
 * Reports an error for each contact kind on a person that has more than one non-deleted contact
 * flagged as standard, and lists those contacts in the message. One pass groups the contacts into
 * a dictionary keyed by Art, and each group is then checked. A person without contacts gets
 * ValidationResult.Empty. The single instance is exposed through Default.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using Vallalia.ComponentModel;
using DrariRia;

namespace Vallalia.Validators
{
	internal class StandardKontaktValidator : BaseObjectValidator
	{
		private StandardKontaktValidator() {}

		public override IEnumerable<ValidationResult> Validate(BaseObject instance, PropertyDescriptor parentProperty)
		{
			Person person = instance as Person;
			if (person == null) return ValidationResult.Empty;
			if (person.Kontakte.Count == 0) return ValidationResult.Empty;

			List<ValidationResult> result = new List<ValidationResult>();
			Dictionary<Kontaktarten, List<Kontakt>> kontakte = new Dictionary<Kontaktarten, List<Kontakt>>(person.Kontakte.Count);
			foreach(Kontakt k in (IEnumerable<Kontakt>)person.Kontakte)
			{
				// Deleted and non-standard contacts are ignored, so two standard contacts where
				// one is deleted pass.
				if (k.Standard && !k.Geloescht)
				{
					List<Kontakt> arten;
					if (!kontakte.TryGetValue(k.Art, out arten))
					{
						kontakte.Add(k.Art, arten = new List<Kontakt>());
					}
					
					arten.Add(k);
				}
			}

			foreach(KeyValuePair<Kontaktarten, List<Kontakt>> kvp in kontakte)
			{
				if (kvp.Value.Count > 1)
				{
					StringBuilder sb = new StringBuilder();
					sb.AppendFormat("Für die Kommunikationsart {0} wurde mehr als eine Verbindung als Standard festgelegt:", kvp.Key);
					sb.AppendLine();
					foreach(Kontakt duplName in kvp.Value)
					{
						sb.AppendLine(duplName.ToString());
					}

					ValidationResult toAdd = new ValidationResult(instance, ValidationResult.Results.Error,sb.ToString());
					result.Add(toAdd);
				}
			}

			return result;
		}

		public static readonly StandardKontaktValidator Default = new StandardKontaktValidator();
	}
}
