/*
 * Treats two validation results as equal when their error messages match and their member names
 * form the same sequence.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Vallalia.Core.UI.ViewModels
{
    class ValidationResultEqualityComparer : IEqualityComparer<ValidationResult>
    {
        public bool Equals(ValidationResult x, ValidationResult y) {
            return x.ErrorMessage.Equals(y.ErrorMessage) && x.MemberNames.SequenceEqual(y.MemberNames);
        }

        public int GetHashCode(ValidationResult obj) {
            // XOR over distinct member names ignores order, so equal results always hash alike.
            return obj.ErrorMessage.GetHashCode() ^ obj.MemberNames.Distinct().Aggregate(0, (x, y) => x.GetHashCode() ^ y.GetHashCode());
        }
    }
}
