/*
 * Holds a bindable list of MandantAuftrag items together with the standard-order and
 * field-definition collections passed at construction. Both collections must be non-null and are
 * exposed read-only.
 */
using System;

using Vallalia.ComponentModel;
using DrariRia;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Stellt die Mandantenaufträge einer Kanzlei dar.
    /// </summary>
    [Serializable]
    public class MandantAuftragCollection : BindingListView<MandantAuftrag>
    {
        private readonly StandardAuftragCollection stdAuftragCol;
        private readonly AuftragFieldDefCollection fields;

        public MandantAuftragCollection(StandardAuftragCollection standardAuftraege, AuftragFieldDefCollection fields)
        {
            // A null argument throws ArgumentNullException, so both references are set once
            // construction succeeds.
            this.stdAuftragCol = standardAuftraege ?? throw new ArgumentNullException(nameof(standardAuftraege));
            this.fields = fields ?? throw new ArgumentNullException(nameof(fields));
        }

        public StandardAuftragCollection Standardauftraege
        {
            get { return this.stdAuftragCol; }
        }

        public AuftragFieldDefCollection Fields
        {
            get { return this.fields; }
        }
    }
}
