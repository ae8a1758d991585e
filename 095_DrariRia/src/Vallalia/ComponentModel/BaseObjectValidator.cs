using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;

namespace Vallalia.ComponentModel
{
	/// <summary>
	/// Basis der Prüfer für die Geschäftslogik von BaseObjects: prüft nichts, bis ein abgeleiteter Prüfer
	/// <see cref="Validate(BaseObject, PropertyDescriptor)"/> oder die Prüfung einer Eigenschaft überschreibt.
	/// </summary>
	public abstract class BaseObjectValidator : IBaseObjectValidator
	{
		private readonly DateTime stichtag;

		protected BaseObjectValidator()
			: this(null, DateTime.MinValue)
		{
		}

		protected BaseObjectValidator(IServiceProvider serviceProvider)
			: this(serviceProvider, DateTime.MinValue)
		{
		}

		/// <param name="serviceProvider">Liefert den <see cref="DataLayerService"/> des Editors.</param>
		/// <param name="stichtag">Der Stichtag, zu dem geprüft wird.</param>
		protected BaseObjectValidator(IServiceProvider serviceProvider, DateTime stichtag)
		{
			ServiceProvider = serviceProvider;
			this.stichtag = stichtag;
		}

		/// <summary>Der Stichtag, zu dem geprüft wird (<see cref="DateTime.MinValue"/>: keiner angegeben).</summary>
		protected DateTime Stichtag
		{
			get { return stichtag; }
		}

		/// <summary>Der Datendienst des Editors, der den Prüfer verwendet; <c>null</c> ohne Editor.</summary>
		protected DataLayerService DataService
		{
			get { return ServiceProvider == null ? null : ServiceProvider.GetService(typeof(DataLayerService)) as DataLayerService; }
		}

		public IServiceProvider ServiceProvider { get; set; }

		public virtual ValidationResult Validate(BaseObject instance, PropertyDescriptor parentProperty, PropertyDescriptor propertyDescriptor)
		{
			return ValidationResult.Ok;
		}

		public virtual IEnumerable<ValidationResult> Validate(BaseObject instance, PropertyDescriptor parentProperty)
		{
			return ValidationResult.Empty;
		}

		public virtual bool IsRequiredField(BaseObject instance, PropertyDescriptor property)
		{
			return false;
		}

		public virtual void OnUIItemDoubleClick(ITypeDescriptorContext context, PropertyDescriptor descriptor, PropertyValueUIItem invokedItem)
		{
		}
	}
}
