/*
 * Reviewer group built on WorkflowPrueferGruppe. It holds its members in a PrueferCollection,
 * exposes the next and start groups typed as PrueferGruppe, and acts as a selectable, sortable
 * display model for the UI. Anzahl is the number of reviewers needed: UpdateAnzahl raises it to
 * the count of mandatory members, and validation rejects a value above the member count.
 * GetFolgeGruppen walks the chain of follow-up groups lazily.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Vallalia.Common.Ui.Interfaces;
using Vallalia.Rechnungswesen;

namespace Vallalia.Workflow
{
    [Serializable, DebuggerDisplay("{Name}")]
    public class PrueferGruppe : WorkflowPrueferGruppe, IMasterItem, ISortableItem, IPruefersDisplayModel
    {
        private bool _isSelected;
        /// <summary>
        /// Shared placeholder for no group, with Id -1.
        /// </summary>
        public static readonly PrueferGruppe Keine = new PrueferGruppe { Name = "<Keine>", Id = -1 };
        public PrueferGruppe()
        {
            this.Pruefer = new PrueferCollection();
        }

        public new PrueferGruppe FolgePrueferGruppe
        {
            // Explicit cast: a follow-up group of another WorkflowPrueferGruppe type throws
            // InvalidCastException when read here.
            get => (PrueferGruppe)base.FolgePrueferGruppe;
            set => base.FolgePrueferGruppe = value;
        }

        /// <summary>
        /// Negative base ids, such as -1, are reported as 0; the same rule applies to
        /// StartPrueferGruppeId below.
        /// </summary>
        public override long FolgePrueferGruppeId => base.FolgePrueferGruppeId > -1 ? base.FolgePrueferGruppeId : 0;

        public new PrueferGruppe StartPrueferGruppe
        {
            get => (PrueferGruppe)base.StartPrueferGruppe;
            set => base.StartPrueferGruppe = value;
        }

        public override long StartPrueferGruppeId => base.StartPrueferGruppeId > -1 ? base.StartPrueferGruppeId : 0;

        public PrueferCollection Pruefer { get; }

        public void UpdateAnzahl()
        {
            // Only ever raises Anzahl: with Anzahl 1 and three mandatory members it becomes 3, but
            // with Anzahl 4 and two mandatory members it stays 4.
            this.Anzahl = Math.Max(Anzahl, this.Pruefer.Count(x => x.PflichtPruefer));
        }

        bool ISortableItem.IsStatic => false;

        public string PruefStatusDescription => "Anzahl benötigter Prüfer";

        public bool IsSelected
        {
            get => this._isSelected;
            set
            {
                // PropertyChanged is raised only when the value really changes.
                if (value.Equals(this._isSelected)) return;
                this._isSelected = value;
                OnPropertyChanged(nameof(this.IsSelected));
            }
        }

        public bool HasData => false;
        public bool IsHidden => false;
        public int NeededPruefers => this.Anzahl;
        public bool? PruefungOk => null;

        /// <summary>
        /// The start group's own id is not recorded, so a chain A to B to A yields B, then A, and
        /// stops when A's follower B is seen again.
        /// </summary>
        public IEnumerable<PrueferGruppe> GetFolgeGruppen()
        {
            return GetFolgeGruppen(this, new HashSet<long>());
        }

        private static IEnumerable<PrueferGruppe> GetFolgeGruppen(PrueferGruppe parent, HashSet<long> seenIds)
        {
            if (parent.FolgePrueferGruppe == null)
                yield break;
            if (seenIds.Contains(parent.FolgePrueferGruppeId)) //Endlosschleife verhindern
                yield break;
            seenIds.Add(parent.FolgePrueferGruppeId);
            yield return parent.FolgePrueferGruppe;
            foreach (var g in GetFolgeGruppen(parent.FolgePrueferGruppe, seenIds))
                yield return g;
        }

        IEnumerable<IWorkflowPruefung> IPruefersDisplayModel.Items => this.Pruefer;

        protected override string GetColumnError(string columnName)
        {
            switch (columnName)
            {
                case nameof(this.Name):
                    if (string.IsNullOrEmpty(this.Name))
                        return "Die Gruppe muss einen Namen haben";
                    break;
                case nameof(this.Anzahl):
                    // Compared against all members, not only the mandatory ones.
                    if (this.Anzahl > this.Pruefer.Count)
                        return "Die Anzahl benötigter Püfer ist größer als die Anzahl der Mitglieder";
                    break;
            }
            return base.GetColumnError(columnName);
        }
    }
}
