using System;
using System.Collections.Generic;
using System.Linq;
using Vallalia.ComponentModel;
using Vallalia.Common.Ui.Interfaces;
using Vallalia.Workflow;

namespace vallalia.workflow3.ui.Models.Projekte
{
    /// <summary>
    /// A cockpit offered beside the reviewer groups: the document takes its reviewers from one of
    /// the cockpit's groups by the amount, and "Dokument im Cockpit anspringen" opens the process
    /// at the cockpit's host position.
    /// </summary>
    internal sealed class Cockpit : PropertyChangedNotifierObject, IMasterItem
    {
        private bool _isSelected;

        public Cockpit(string name, Guid hostPositionGuid, IEnumerable<PrueferGruppe> prueferGruppen)
        {
            Name = name;
            HostPositionGuid = hostPositionGuid;
            PrueferGruppen = (prueferGruppen ?? Enumerable.Empty<PrueferGruppe>()).ToList();
        }

        public string Name { get; }

        /// <summary>
        /// The position of the cockpit in its process; the process manager jumps to it.
        /// </summary>
        public Guid HostPositionGuid { get; }

        /// <summary>
        /// The reviewer groups the cockpit chooses from.
        /// </summary>
        public IReadOnlyList<PrueferGruppe> PrueferGruppen { get; }

        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        public bool IsHidden => false;

        public bool HasData => PrueferGruppen.Count > 0;

        public bool IsStatic => false;

        public override string ToString() => Name;
    }
}
