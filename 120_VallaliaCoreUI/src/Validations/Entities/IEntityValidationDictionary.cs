/*
 * Holds a settable map from string keys to Type, named EntityValidations.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Vallalia.Core.UI.Validations.Entities
{
    public interface IEntityValidationDictionary
    {
        Dictionary<string, Type> EntityValidations { get; set; }
    }
}
