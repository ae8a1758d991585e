namespace Vallalia.Common.Ui.Utils.DragDrop2
{
    #region Using
    using System.Windows;
    #endregion

    /// <summary>
    /// A drag that starts: the item under the pointer, the control it comes from, and what the
    /// source lets it carry. Written from its caller (BausteineVerwaltenDialog).
    /// </summary>
    public class DragInfo
    {
        /// <summary>
        /// The data item the drag started on.
        /// </summary>
        public object SourceItem { get; set; }

        /// <summary>
        /// The control the drag comes from (a TreeView or a ListBox).
        /// </summary>
        public UIElement VisualSource { get; set; }

        /// <summary>
        /// What the drag carries; set by the source.
        /// </summary>
        public object Data { get; set; }

        /// <summary>
        /// The allowed effects; None cancels the drag.
        /// </summary>
        public DragDropEffects Effects { get; set; }
    }
}
