/*
 * Interest day-count conventions; Deutsch carries help text, a method name and a duration, while
 * Ist carries no attributes.
 */
using System.ComponentModel;
using System.IO.Compression;
using System.Runtime.InteropServices.ComTypes;
using Vallalia.Common.OsTools.Annotations;
using Vallalia.Common.OsTools.Attributes;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Zinsrechnung
{
    [PublicAPI]
    internal enum VerzinsungsTyp
    {
        /// <summary>
        /// Duration(360) matches the 360-day year given in the help text.
        /// </summary>
        [Description("30/360 (Standard)")]
        [ShortHelp("Deutsche Methode (30 Tage/Monat, 360 Tage/Jahr)")]
        [Method("VzGerman")]
        [Duration(360)]
        Deutsch = 0,

        Ist = 1, // guess: appended for 074 ZinsSatz (no Method/Duration: exact days, 365/366 a year)
    }
}
