/*
 * Bundles four id collections as load parameters for Kostenstellen bookings; nothing is defaulted,
 * so each stays null until assigned.
 */
namespace Vallalia.Rechnungswesen
{
	using System;
	using System.Collections.Generic;
	using System.Collections;
	using Vallalia.ComponentModel;
	using Vallalia.Framework;
	using System.Xml.Serialization;

    [Serializable()]
    public sealed class KostenstellenBuchungLoadParameters
    {
        public IEnumerable<Int64> TabellenIds { get; set; }
        public IEnumerable<Int64> KostenstellenIds { get; set; }
        public IEnumerable<Int64> KostentraegerIds { get; set; }
        public IEnumerable<Int64> KontenIds { get; set; }
    }
}
