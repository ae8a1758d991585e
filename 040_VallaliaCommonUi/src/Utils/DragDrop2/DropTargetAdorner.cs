namespace Vallalia.Common.Ui.Utils.DragDrop2
{
    #region Using
    using System.Windows;
    using System.Windows.Documents;
    #endregion

    /// <summary>
    /// Base of the adorners that show where a drop would land. Written from its only subclass
    /// (DropTargetInsertionAdorner); the drag handler that places it is not in the first commit.
    /// </summary>
    public abstract class DropTargetAdorner : Adorner
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        protected DropTargetAdorner(UIElement adornedElement) : base(adornedElement)
        {
            // The feedback must not take the drag events from the element below.
            IsHitTestVisible = false;
        }

        /// <summary>
        /// Where the current drag would drop; the adorner renders from it.
        /// </summary>
        public DropInfo DropInfo { get; set; }
    }
}
