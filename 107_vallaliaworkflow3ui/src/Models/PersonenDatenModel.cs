/*
 * Holds a person's tax ids, linked Sachkonto id, net payment days, five Skonto day and rate pairs
 * and an optional payment kind; setters are protected, so only this class or subclasses assign
 * them.
 */
using Vallalia;
using Vallalia.Interfaces;
using Vallalia.Rechnungswesen;

namespace vallalia.workflow3.ui.Models
{
    public class PersonenDatenModel
    {
        public string UstId { get; protected set; }
        public string SteuerId { get; protected set; }
        public long SachkontoId { get; protected set; }
        public int NettoTage { get; protected set; }
        /// <summary>
        /// Days are ints and rates are decimals, and the same digit pairs a SkontoTage value with
        /// its SkontoSatz.
        /// </summary>
        public int SkontoTage1 { get; protected set; }
        public decimal SkontoSatz1 { get; protected set; }
        public int SkontoTage2 { get; protected set; }
        public decimal SkontoSatz2 { get; protected set; }
        public int SkontoTage3 { get; protected set; }
        public decimal SkontoSatz3 { get; protected set; }
        public int SkontoTage4 { get; protected set; }
        public decimal SkontoSatz4 { get; protected set; }
        public int SkontoTage5 { get; protected set; }
        public decimal SkontoSatz5 { get; protected set; }
        /// <summary>
        /// Zahlungsart is nullable, so an absent payment kind is kept distinct from every enum
        /// value.
        /// </summary>
        public Zahlungskennzeichen? Zahlungsart { get; protected set; }
    }
}
