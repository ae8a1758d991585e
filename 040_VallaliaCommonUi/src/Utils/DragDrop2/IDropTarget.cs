namespace Vallalia.Common.Ui.Utils.DragDrop2
{
    /// <summary>
    /// A control that decides whether and where a drag may drop on it (BausteineVerwaltenDialog).
    /// Written from its caller.
    /// </summary>
    public interface IDropTarget
    {
        /// <summary>
        /// Sets Effects (None refuses) and the adorner that shows the drop position.
        /// </summary>
        void DragOver(DropInfo dropInfo);

        void Drop(DropInfo dropInfo);
    }
}
