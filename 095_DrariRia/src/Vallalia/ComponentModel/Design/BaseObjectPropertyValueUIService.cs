/*
 * Adds small icons to property-grid rows: a calendar glyph for properties flattened from a dated
 * assignment, a required glyph, and one item for each validator warning or error. A property
 * counts as required when BaseObjectConverter says so or when any registered validator reports it
 * as required for a null instance. Flattened properties are validated against the assignment's
 * Eigenschaft, and other properties against the context instance. The handler registration members
 * and the change event do nothing, so items are only produced when GetPropertyUIValueItems is
 * called.
 */
using DrariRia;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;

namespace Vallalia.ComponentModel.Design {
	/// <summary>
	/// Stellt Methoden bereit, um im Designer die Darstellung der
	/// Eigenschaften zu verändern. 
	/// </summary>
	internal class BaseObjectPropertyValueUIService : IPropertyValueUIService {

		/// <summary>
		/// Erstellt eine neue Instanz.
		/// </summary>
		internal BaseObjectPropertyValueUIService() {
		}

		/// <inherits/>
		public PropertyValueUIItem[] GetPropertyUIValueItems(ITypeDescriptorContext context,
			PropertyDescriptor propDesc) {

			// Returns null, not an empty array, when context or descriptor is missing.
			if (context == null || propDesc == null)
				return null;

			FlattenedPropertyDescriptor fpd = propDesc as FlattenedPropertyDescriptor;

			// Both conditions are required for isFlattend, so fpd is never null whenever
			// isFlattend is true.
			Boolean isFlattend = fpd != null && BaseObjectConverter.IsFlattenedProperty(propDesc);
			Boolean isRequired = BaseObjectConverter.IsRequiredProperty(propDesc);

			List<PropertyValueUIItem> items = new List<PropertyValueUIItem>();

			IBaseObjectValidatorService validatorService =
				(IBaseObjectValidatorService)context.GetService(typeof(IBaseObjectValidatorService));
			
			if (validatorService != null && !isRequired) {
				// Jetzt für Pflichtfeld Symbol abfragen für die Aktuelle Instanz
				// (oder wenn Pflicht für alle, auch von anderen)
				foreach (IBaseObjectValidator validator in validatorService.Validators) {
					// A null instance asks whether the field is required at all. The first
					// validator that says yes ends the search.
					if (validator.IsRequiredField(null, propDesc)) {
						isRequired = true;
						break;
					}
				}
			}


			if (isFlattend) {
				// The tooltip shows the validity range taken from the assignment's GueltigAb and
				// GueltigBis.
				items.Add(new PropertyValueUIItem(Properties.Resources.Calendar8x8,
					new PropertyValueUIItemInvokeHandler(EmptyUIItemClicked),
					"Stichtagsbezogene Eigenschaft: " + Gueltigkeit.ToString(fpd.Zuordnung.GueltigAb, fpd.Zuordnung.GueltigBis)));
			}

			if (isRequired) {
				items.Add(new PropertyValueUIItem(Properties.Resources.Required,
					new PropertyValueUIItemInvokeHandler(EmptyUIItemClicked),
					"Erforderliche Eingabe"));
			}

			BaseObject owner;
			if (isFlattend) {
				// For a flattened property, the object validated is the assigned Eigenschaft, not
				// the grid's instance.
				owner = fpd.Zuordnung.Eigenschaft;
			} else {
				owner = context.Instance as BaseObject;
			}
			if (validatorService != null && owner != null) {
				foreach (IBaseObjectValidator validator in validatorService.Validators) {
					try {
						ValidationResult result = validator.Validate(
							owner, context.PropertyDescriptor, propDesc);

						// Only Warning and Error results produce an icon. Double-clicking it is
						// routed to the validator that raised it.
						switch (result.Result) {
							case ValidationResult.Results.Warning:
							case ValidationResult.Results.Error:
								items.Add(new ValidatorUIItem(result,
									new PropertyValueUIItemInvokeHandler(validator.OnUIItemDoubleClick)));
								break;
						}
					} catch {
						// Programmierfehler bei der Implementierung
						//  des Validators
						//   -->  Für den Anwender nicht von Bedeutung.
					}
				}
			}

			return items.ToArray();

		}

		/// <summary>
		/// Click handler that does nothing, for the purely informational calendar and required
		/// icons.
		/// </summary>
		private void EmptyUIItemClicked(ITypeDescriptorContext context,
			PropertyDescriptor descriptor, PropertyValueUIItem invokedItem) {
		}

		#region Event- und MethodenStubs

		void IPropertyValueUIService.AddPropertyValueUIHandler(
			PropertyValueUIHandler newHandler) {
		}

		void IPropertyValueUIService.NotifyPropertyValueUIItemsChanged() {
		}

		event EventHandler IPropertyValueUIService.PropertyUIValueItemsChanged {
			add { }
			remove { }
		}

		void IPropertyValueUIService.RemovePropertyValueUIHandler(
			PropertyValueUIHandler newHandler) {
		}

		#endregion
	}
}
