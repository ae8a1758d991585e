/*
 * Names the kind of record a bank account was taken from; Undefined, value 0, is the default.
 */
using System;

namespace Vallalia.Data.Rechnungswesen.Models
{

    [Serializable]
    public enum OposBankAccountSourceType
    {
        Undefined,
        OposKonto,
        Person,
        OposBeleg
    }
}
