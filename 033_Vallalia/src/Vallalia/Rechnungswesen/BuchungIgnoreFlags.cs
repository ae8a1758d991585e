/*
 * A byte-backed flags enum, so options combine bitwise, e.g. IgnoreOpos | IgnoreKz13b = 6; only
 * eight bits are available.
 */
using System;
using System.ComponentModel;

namespace Vallalia.Rechnungswesen
{
    [Serializable]
    [TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    [Flags]    
    public enum BuchungIgnoreFlags : byte
    {
        None = 0,
        IgnoreUStVAKorrektur = 1,
        IgnoreOpos = 2,
        IgnoreKz13b = 4,
        IgnoreOnDeleteDocumentsToPool = 8,
        IgnoreAbstimmkennzeichen = 16,
    }
}
