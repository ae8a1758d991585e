/*
 * Carries one entered OPOS posting for display: its numbers, dates, amounts, dunning level, author
 * and linked documents, plus the cost centre and cost unit objects it refers to.
 */
using System;
using System.Collections.Generic;
using Vallalia.Kanzlei;
using Vallalia.Rechnungswesen;

namespace Vallalia.Data.Rechnungswesen.Models
{
    [Serializable]
    public class OposErfassungDetail
    {
        public long Id { get; set; }
        public long BuchungId { get; set; }
        public bool IsBuchungDeleted { get; set; }
        public string ErfassungsNumber { get; set; }
        public DateTime BelegDate { get; set; }
        public string BelegNumber { get; set; }
        public string BelegNumber2 { get; set; }
        public string Gegenkonto { get; set; }
        public int? SteuerschluesselNumber { get; set; }
        public int? SkontoSteuerschluesselNumber { get; set; }
        /// <summary>
        /// Both numbers come from the linked objects and are null when no object is attached.
        /// </summary>
        public long? KostenstellenNummer => Kostenstelle?.Nummer;
        public long? KostentraegerNummer => KostenTraeger?.Nummer;
        /// <summary>
        /// These amounts are nullable, so a missing value stays distinct from 0.
        /// </summary>
        public decimal? BelegAmount { get; set; }
        public decimal? PaymentAmount { get; set; }
        public decimal? DiscountAmount { get; set; }
        public decimal PaymentTrend { get; set; }
        public int Mahnstufe { get; set; }
        public bool HasDocument { get; set; }
        public string Erfassungstext { get; set; }
        public OposBuchungType Type { get; set; }
        public DateTime ErstelltAm { get; set; }
        public string ErstelltVon { get; set; }
        public BuchungBilanz BuchungBilanz { get; set; }
        public OposManuelleVerrechnung ManuelleVerrechnung { get; set; }
        public List<Dokument> Dokumente { get; set; }
        public Kostenstelle Kostenstelle { get; set; }
        /// <summary>
        /// The cost unit is also held as a Kostenstelle and supplies KostentraegerNummer.
        /// </summary>
        public Kostenstelle KostenTraeger { get; set; }
    }
}
