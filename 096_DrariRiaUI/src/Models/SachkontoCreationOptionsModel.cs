/*
 * A serializable set of inputs for creating a Sachkonto: an index and account number, a reference
 * account, the main account id, the opening tab and the fiscal year.
 */
using System;
using Vallalia.Rechnungswesen;

namespace DrariRia.UI.Models
{
    [Serializable]
    public sealed class SachkontoCreationOptionsModel
    {
        public string IndexNummer { get; set; }
        public string KontoNummer { get; set; }
        public Sachkonto ReferenzKonto { get; set; }
        public long HauptKontoId { get; set; }
        public bool StartOnTabKontenzuordnung { get; set; }

        public Wirtschaftsjahr Wirtschaftsjahr { get; set; }
    }
}
