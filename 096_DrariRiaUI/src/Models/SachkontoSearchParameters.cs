/*
 * Carries search options as settable properties, with no validation; the nullable ones may stay
 * unset.
 */
using System;

namespace DrariRia.UI.Models
{
    public class SachkontoSearchParameters
    {
        public long? SelectedKontoId { get; set; }
        public bool OnlyFakturaRelevant { get; set; }
        public bool AllowArchivKontoSelection { get; set; }
        public DateTime? Stichtag { get; set; }
    }
}
