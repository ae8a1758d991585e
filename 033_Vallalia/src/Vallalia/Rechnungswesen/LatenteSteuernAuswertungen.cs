/*
 * Serializable choice of deferred tax report, numbered from 0; Differenzenspiegel has no
 * Description attribute, unlike the other two.
 */
using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Rechnungswesen
{
    [Serializable()]
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    public enum LatenteSteuernAuswertungen
    {
        [Description("Ausweis latenter Steuern")]
        Ausweis = 0,
        [Description("Ausschüttungssperre")]
        Ausschuettungssperre = 1,
        Differenzenspiegel = 2
    }
}
