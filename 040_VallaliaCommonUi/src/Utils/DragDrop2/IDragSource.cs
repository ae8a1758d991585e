namespace Vallalia.Common.Ui.Utils.DragDrop2
{
    /// <summary>
    /// A control that decides what a drag from it carries (BausteineVerwaltenDialog). Written for this
    /// build from its caller; the drag handler that calls it is not in the first commit.
    /// </summary>
    public interface IDragSource
    {
        /// <summary>
        /// Sets Data and Effects of the drag that starts; Effects None refuses it.
        /// </summary>
        void StartDrag(DragInfo dragInfo);
    }
}
