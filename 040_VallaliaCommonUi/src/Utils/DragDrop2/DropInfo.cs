namespace Vallalia.Common.Ui.Utils.DragDrop2
{
    #region Using
    using System.Windows;
    using System.Windows.Controls;
    #endregion

    /// <summary>
    /// Where a drag would drop: the target control, the item container under the pointer and the insert position.
    /// Written for this build from its reader (DropTargetInsertionAdorner).
    /// </summary>
    public class DropInfo
    {
        /// <summary>
        /// The control the drop goes into (an ItemsControl for lists).
        /// </summary>
        public UIElement VisualTarget { get; set; }

        /// <summary>
        /// The item container under the pointer, or null over the empty part of the list.
        /// </summary>
        public UIElement VisualTargetItem { get; set; }

        /// <summary>
        /// Index the dropped item gets; equal to the item count for a drop after the last item.
        /// </summary>
        public int InsertIndex { get; set; }

        /// <summary>
        /// How the target list lays out its items.
        /// </summary>
        public Orientation VisualTargetOrientation { get; set; }
    }
}
