using System;

using Vallalia.ComponentModel;
using DrariRia;

namespace Vallalia.Kanzlei
{
    /// <summary>
    /// Die Standardaufträge einer Kanzlei, zusammen mit den Sachbearbeitern (für die Namen der Bearbeiter)
    /// und den Auftragsstatus, die die Aufträge verwenden.
    /// </summary>
    [Serializable]
    public class StandardAuftragCollection : BindingListView<StandardAuftrag>
    {
        private readonly SachbearbeiterCollection sachbearbeiter;
        private readonly BindingListView<AuftragStatusBase> statusCollection;

        /// <summary>
        /// Sachbearbeiter und Status sind erforderlich; <see langword="null"/> löst eine
        /// <see cref="ArgumentNullException"/> aus, die Eigenschaften sind also nie <see langword="null"/>.
        /// </summary>
        public StandardAuftragCollection(SachbearbeiterCollection sachbearbeiter, BindingListView<AuftragStatusBase> statusCollection)
            : base(true)
        {
            this.sachbearbeiter = sachbearbeiter ?? throw new ArgumentNullException(nameof(sachbearbeiter));
            this.statusCollection = statusCollection ?? throw new ArgumentNullException(nameof(statusCollection));
        }

        public SachbearbeiterCollection Sachbearbeiter
        {
            get { return this.sachbearbeiter; }
        }

        public BindingListView<AuftragStatusBase> StatusCollection
        {
            get { return this.statusCollection; }
        }
    }
}
