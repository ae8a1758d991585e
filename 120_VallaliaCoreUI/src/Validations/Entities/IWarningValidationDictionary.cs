/*
 * Settable map from string keys to Type, named WarningValidations, mirroring the entity map.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Vallalia.Core.UI.Validations.Entities
{
    public interface IWarningValidationDictionary
    {
        Dictionary<string, Type> WarningValidations { get; set; }
    }
}
