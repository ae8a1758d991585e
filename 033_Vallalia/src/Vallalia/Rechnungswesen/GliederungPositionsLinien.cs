/*
 * Serializable choice of rule lines for a structure position: none, single or double, each
 * spanning text and values or values only.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Rechnungswesen
{
    [Serializable()]
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    public enum GliederungPositionsLinien
    {
        [Description("keine")]
        Keine = 0,
        [Description("einfach inkl.Text")]
        EinfachInklText = 1,
        [Description("doppelt inkl. Text")]
        DoppeltInklText = 2,
        [Description("einfach nur Werte")]
        EinfachNurWerte = 3,
        [Description("doppelt nur Werte")]
        DoppeltNurWerte = 4
    }
}
