using System;
using Vallalia.Core.UI.Attributes;
using Vallalia.Core.UI.Resources;

namespace Vallalia.Core.UI.ViewModels
{
    /// <summary>
    /// This is the base for one step of a wizard flow; subclasses supply the texts, the forward
    /// rule and Reset. A step starts with its own busy counter, since base(parent) passes
    /// useParentIsBusy as false.
    /// </summary>
    [Serializable]
    public abstract class WizardItemBaseViewModel : ViewModel, IWizardItem
    {
        #region Ctor

        /// <summary>
        /// Erstellt eine neue Instanz von <see cref="WizardItemBaseViewModel"/> mit einem übergeordneten ViewModel.
        /// </summary>
        /// <param name="sortIndex">Der durch den Nutzer sortierbare Index.</param>
        /// <param name="parent">Das übergeordnete ViewModel.</param>
        public WizardItemBaseViewModel(int sortIndex, IViewModel parent)
            : base(parent)
        {
            // SortIndex has a private setter and is assigned only here, so a step's position is
            // fixed at construction.
            SortIndex = sortIndex;
        }

        /// <summary>
        /// Wird aufgerufen, nachdem zu diesem ViewModel navigiert worden ist.
        /// </summary>
        /// <param name="lastVisitedItem">Das zuvor visitierte WizardItem (Kann NULL sein, wenn das Wizard-Flow noch nicht gestartet wurde).</param>
        public virtual void OnWizardItemNavigated(IWizardItem lastVisitedItem)
        {
            // This is stored even when null, so on the first step of a flow LastVisitedWizardItem
            // is null.
            LastVisitedWizardItem = lastVisitedItem;

            if (lastVisitedItem != null)
            {
                // The previous item is marked visited only when moving forward or to the same
                // index; moving back clears its flag. Example: going from SortIndex 2 to 4 sets
                // step 2 to visited, while going from 4 back to 2 sets step 4 to not visited.
                lastVisitedItem.IsVisited = this.SortIndex >= lastVisitedItem.SortIndex;
            }
        }
        #endregion

        #region Fields

        private bool _isSelected;
        private bool _isVisited;

        #endregion

        #region IWizardItem

        /// <summary>
        /// Liefert den Sortierindex für Elemente im Wizard-Flow.
        /// </summary>
        [IsDirtyIgnored]
        public int SortIndex { get; private set; }

        /// <summary>
        /// Liefert die Erklärung zum Element im Wizard-Flow.
        /// </summary>
        [IsDirtyIgnored]
        public abstract string Explanation { get; }

        /// <summary>
        /// Liefert den Z-Index für die Sichtbarkeitspriorisierung eines WizardItems.
        /// </summary>
        [IsDirtyIgnored]
        public int ZIndex { get; } = -500;

        /// <summary>
        /// Liefert das zuletzt visitierte WizardItem.
        /// </summary>
        [IsDirtyIgnored]
        public IWizardItem LastVisitedWizardItem { get; private set; }

        /// <summary>
        /// Liefert oder setzt ob zum diesem WizardItem bereits navigiert worden ist.
        /// </summary>
        [IsDirtyIgnored]
        public bool IsVisited
        {
            get { return _isVisited; }
            set { SetProperty(ref _isVisited, value); }
        }

        /// <summary>
        /// Liefert oder setzt ob dies das zurzeit aktive Element im Wizard-Flow ist.
        /// </summary>
        [IsDirtyIgnored]
        public bool IsSelected
        {
            get { return _isSelected; }
            set { SetProperty(ref _isSelected, value); }
        }

        /// <summary>
        /// Liefert ob zurück auf das WizardItem navigiert werden kann.
        /// </summary>
        [IsDirtyIgnored]
        public virtual bool CanGoToPreviousItem { get; } = true;

        /// <summary>
        /// Liefert ob auf das WizardItem navigiert werden kann.
        /// </summary>
        [IsDirtyIgnored]
        public abstract bool CanGoToNextItem { get; }

        /// <summary>
        /// Liefert das Icon als resourcierte Vektor-Graphik
        /// </summary>
        [IsDirtyIgnored]
        public string HeaderIcon { get; private set; } = VectorTextResource.Circle;

        /// <summary>
        /// Liefert den Header Text für die WizardItems
        /// </summary>
        [IsDirtyIgnored]
        public abstract string HeaderText { get; }

        /// <summary>
        /// Setzt das WizardItem ToggleButton zurück
        /// </summary>
        public abstract void Reset();
        #endregion

    }
}
