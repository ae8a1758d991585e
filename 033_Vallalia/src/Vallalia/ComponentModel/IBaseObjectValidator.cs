/*
 * Contract for validating BaseObject instances, either one property at a time or all properties
 * under a parent property. It also reports required fields and offers a hook for double-clicks on
 * property UI items.
 */
using Vallalia.ComponentModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;

namespace Vallalia.ComponentModel {
    public interface IBaseObjectValidator {
        /// <summary>
        /// Returns a single result for one property descriptor.
        /// </summary>
        ValidationResult Validate(BaseObject instance, PropertyDescriptor parentProperty, PropertyDescriptor propertyDescriptor);

        /// <summary>
        /// Returns a sequence, so several results can be reported for one instance.
        /// </summary>
        IEnumerable<ValidationResult> Validate(BaseObject instance, PropertyDescriptor parentProperty);

        bool IsRequiredField(BaseObject instance, PropertyDescriptor property);

        void OnUIItemDoubleClick(ITypeDescriptorContext context, PropertyDescriptor descriptor, PropertyValueUIItem invokedItem);

        /// <summary>
        /// The provider is settable, so a caller can assign it after creating the validator.
        /// </summary>
        IServiceProvider ServiceProvider { get; set; }
    }
}
