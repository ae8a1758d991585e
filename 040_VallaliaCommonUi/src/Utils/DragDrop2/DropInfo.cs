namespace Vallalia.Common.Ui.Utils.DragDrop2
{
    #region Using
    using System;
    using System.Collections;
    using System.Windows;
    using System.Windows.Controls;
    #endregion

    /// <summary>
    /// Where a drag would drop: the target control, the item container under the pointer and the insert position.
    /// Written from its readers (DropTargetInsertionAdorner, BausteineVerwaltenDialog).
    /// </summary>
    public class DropInfo
    {
        /// <summary>
        /// The drag that is over the target.
        /// </summary>
        public DragInfo DragInfo { get; set; }

        /// <summary>
        /// The items source of the target list, or null where the target has none.
        /// </summary>
        public IEnumerable TargetCollection { get; set; }

        /// <summary>
        /// Set by the drop target: the adorner type that shows the drop position (DropTargetAdorners).
        /// </summary>
        public Type DropTargetAdorner { get; set; }

        /// <summary>
        /// Set by the drop target: the effect of the drop; None refuses it.
        /// </summary>
        public DragDropEffects Effects { get; set; }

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
