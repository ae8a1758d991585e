/*
 * Period with settable GueltigAb and GueltigBis, an IsGueltig test for a stichtag, IComparable
 * ordering, and validation.
 */
using System;
using System.Runtime.CompilerServices;
using Vallalia.Core.UI.Validations.Entities;

namespace Vallalia.Core.UI.Entities
{
    public interface IValidityZeitraumangabe : IPresentationEntity, IValidationBindable, IComparable
    {
        DateTime GueltigAb { get; set; }

        DateTime GueltigBis { get; set; }

        bool IsGueltig(DateTime stichtag);
    }
}
