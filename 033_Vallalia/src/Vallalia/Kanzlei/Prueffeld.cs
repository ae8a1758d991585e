/*
 * Check field extending PrueffeldBase with a bindable list of Sachbearbeiter. The constructor
 * subscribes to the list's ListChanged event. From then on, any change to the list sets
 * ChangedSachbearbeiter, and nothing here resets it. SachbearbeiterLoaded is a plain flag set from
 * outside.
 */
using System;
using System.ComponentModel;

using Vallalia.ComponentModel;

namespace Vallalia.Kanzlei {
    [Serializable]
    public class Prueffeld: PrueffeldBase {
        private readonly Vallalia.ComponentModel.BindingListView<DrariRia.Sachbearbeiter> sachbearbeiter;

        private bool sachbearbeiterLoaded;
        private bool changedSachbearbeiter;

        public Prueffeld() {
            this.sachbearbeiter = new BindingListView<Stammdaten.Sachbearbeiter>();
            // The subscription is made before any item is added, so filling the list during
            // loading also marks it as changed.
            this.sachbearbeiter.ListChanged += this.sachbearbeiter_ListChanged;
        }

        [ReadOnly(true)]
        [Browsable(false)]
        public bool SachbearbeiterLoaded {
            get { return this.sachbearbeiterLoaded; }
            set { this.sachbearbeiterLoaded = value; }
        }
        [ReadOnly(true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public bool ChangedSachbearbeiter {
            get { return this.changedSachbearbeiter; }
            set { this.changedSachbearbeiter = value; }
        }
        public BindingListView<Stammdaten.Sachbearbeiter> Sachbearbeiter { get { return this.sachbearbeiter; } }

        private void sachbearbeiter_ListChanged(object sender, ListChangedEventArgs e) {
            // This fires for every kind of list change, including item edits and resets, and not
            // only for adds and removals.
            this.ChangedSachbearbeiter = true;
        }
    }
}
