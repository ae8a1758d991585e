/*
 * Enforces properties marked RequiredAttribute.Yes on a BaseObject through one shared instance.
 * The collection overload selects the browsable required properties that match
 * ParentPropertyAttribute.Default. It runs the per-property overload on each one and yields only
 * the results that are not Ok. Because it is an iterator, nothing runs until the results are
 * enumerated, and that includes the null check.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Validators
{
	public class RequiredPropertyValidator : BaseObjectValidator
	{
		private static RequiredPropertyValidator instance;

		public static RequiredPropertyValidator Default
		{
			get
			{
				// The instance is created on first access and reused afterwards.
				if (instance == null)
				{
					instance = new RequiredPropertyValidator();
				}

				return instance;
			}
		}

		protected RequiredPropertyValidator()
		{
		}

		public override IEnumerable<ValidationResult> Validate(BaseObject instance,
		                                                       PropertyDescriptor parentProperty)
		{
			if (instance == null) throw new ArgumentNullException("instance");
			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(instance, new Attribute[]
			                                                                                 {
			                                                                                 	BrowsableAttribute.Yes,
			                                                                                 	RequiredAttribute.Yes,
			                                                                                 	ParentPropertyAttribute.Default
			                                                                                 });

			foreach (PropertyDescriptor descriptor in properties)
			{
				ValidationResult result = Validate(instance, parentProperty, descriptor);
				if (result.Result != ValidationResult.Results.Ok) yield return result;
			}
		}

		public override ValidationResult Validate(BaseObject instance, PropertyDescriptor parentProperty, PropertyDescriptor propertyDescriptor)
		{
			// A property without the required attribute gets ValidationResult.None, which is
			// distinct from Ok.
			if (propertyDescriptor != null && instance != null && propertyDescriptor.Attributes.Contains(RequiredAttribute.Yes))
			{
				bool valid = true;
				object value = propertyDescriptor.GetValue(instance);
				if (propertyDescriptor.PropertyType == typeof (String))
				{
					valid = !String.IsNullOrEmpty(value as String);
				}
				else if (typeof (IStichtagZuordnungCollection).IsAssignableFrom(propertyDescriptor.PropertyType))
				{
					IStichtagZuordnungCollection coll = value as IStichtagZuordnungCollection;
					valid = coll != null && coll.Count > 0;
				}
				else if (typeof (IStichtagZuordnung).IsAssignableFrom(propertyDescriptor.PropertyType))
				{
					IStichtagZuordnung zuo = value as IStichtagZuordnung;
					valid = zuo != null && zuo.Eigenschaft != null;
				}
				else if (typeof (BaseObject).IsAssignableFrom(propertyDescriptor.PropertyType))
				{
					valid = value is BaseObject;
				}
				else if (propertyDescriptor.PropertyType != typeof (Boolean))
				{
					DefaultValueAttribute defV = (DefaultValueAttribute) propertyDescriptor.Attributes[typeof (DefaultValueAttribute)];
					object defVal = null;
					if (defV == null)
					{
						if (!propertyDescriptor.PropertyType.IsAbstract)
						{
							try
							{
								// Types without a public parameterless constructor throw here. The
								// exception is swallowed and defVal stays null, so any non-null
								// value passes.
								defVal = Activator.CreateInstance(propertyDescriptor.PropertyType);
							}
							catch
							{}
						}
					}
					else
					{
						defVal = defV.Value;
					}

					valid = !Object.Equals(defVal, value);
				}

				if (valid) return ValidationResult.Ok;

				return new ValidationResult(instance, propertyDescriptor, ValidationResult.Results.Error,
				                            BaseObjectConverter.GetDisplayName(instance.GetType()) + ": " + propertyDescriptor.DisplayName +
				                            " muss angegeben werden.");
			}

			return ValidationResult.None;
		}

		/// <summary>
		/// Looks only at the attribute and, unlike Validate, throws on a null descriptor.
		/// </summary>
		public virtual bool IsRequiredField(PropertyDescriptor propertyDescriptor)
		{
			if (propertyDescriptor == null) throw new ArgumentNullException("propertyDescriptor");
			return propertyDescriptor.Attributes.Contains(RequiredAttribute.Yes);
		}
	}
}
