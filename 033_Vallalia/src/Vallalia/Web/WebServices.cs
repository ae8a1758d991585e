/*
 * Flag set of web services; All is 0x7f, the sum of all seven service bits, and None is hidden
 * from browsing.
 */
using Vallalia.Base;
using Vallalia.ComponentModel;
using Vallalia.Serialization;
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Vallalia.Web
{
    [Flags()]
    public enum WebServices
    {
        [Browsable(false)]
        [Description("Kein")]
        None = 0,
        Search = 1,
        Fibu = 2,
        Workflow = 4,
        Stammdaten = 8,
        Opos = 0x10,
        Faktura = 0x20,
        Document = 0x40,
        All = 0x7f
    }
}
