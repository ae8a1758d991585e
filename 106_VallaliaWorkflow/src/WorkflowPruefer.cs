using System;
using System.Windows.Media;
using Vallalia.ComponentModel;
using Vallalia.Security;

namespace Vallalia.Workflow
{
    /// <summary>
    /// Model für das PruefungPopup
    /// </summary>
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("{User,nq} pflicht: {PflichtPruefer}")]
    public class WorkflowPruefer : PropertyChangedNotifierObject, IWorkflowPruefung
    {
        private bool pflichtPruefer;

        private string fachgruppe;

        /// <summary>
        /// The user is required and checked here; the group and the mandatory flag can still change
        /// later and notify bindings.
        /// </summary>
        public WorkflowPruefer(IWorkflowUser user, bool pflichtPruefer, string fachgruppe)
        {
            this.User = user ?? throw new ArgumentNullException("user");
            this.PflichtPruefer = pflichtPruefer;
            this.Fachgruppe = fachgruppe;
        }

        /// <summary>
        /// Der <seealso cref="IWorkflowUser">IWorkflowUser</seealso>.
        /// </summary>
        public IWorkflowUser User { get; }

        /// <summary>
        /// Die Fachgruppe in der die Prüfung erforderlich ist
        /// </summary>
        public string Fachgruppe
        { get => this.fachgruppe;
            set
            {
                this.SetProperty(ref fachgruppe, value);
            } }

        /// <summary>
        /// Gibt an, ob die Prüfung durch diesen Prüfer verpflichtend ist.
        /// </summary>
        public bool PflichtPruefer
        {
            get => pflichtPruefer;
            set
            {
                this.SetProperty(ref pflichtPruefer, value);
            }
        }

        /// <summary>
        /// Someone listed only as a reviewer has no result yet, so this always reports null, the
        /// same as an unprocessed review.
        /// </summary>
        public bool? Status => null;

        /// <summary>
        /// Die Beschreibung der Prüfung
        /// </summary>
        public string StatusText => null;

        /// <summary>
        /// Tells the view that this entry carries no review outcome, unlike the review model.
        /// </summary>
        bool IWorkflowPruefung.HasStatus => false;

        /// <summary>
        /// A reviewer without a result always shows the neutral colour.
        /// </summary>
        Brush IWorkflowPruefung.BackgroundBrush => Brushes.White;
    }
}
